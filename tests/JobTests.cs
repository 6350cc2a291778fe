/*
 * Drives the example scene through Program.Run exactly as typed lines and checks the player,
 * health, UI and cursor afterwards. Each test starts from a fresh build via Program.Start. Engine,
 * Input, Time and Console are static and shared, so parallel runs are disabled. Time and held keys
 * carry over from earlier tests, so assertions compare against values read during the test rather
 * than fixed times.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job typed as a user types it, into the scene that the example builds.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this rebuild runs before every one.
    /// </summary>
    public JobTests() => Program.Start();

    static Rigidbody2D Body => Program.player.GetComponent<Rigidbody2D>();
    static PlayerController Controller => Program.player.GetComponent<PlayerController>();
    static string State => Program.player.GetComponent<Animator>().state;
    static int Health => GameManager.gameManager.playerHealth.Health;

    static string Capture(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }

    /// <summary>
    /// Each line's status, or its error, is written as one line of the captured output.
    /// </summary>
    static string Type(params string[] lines) => Capture(() => lines.ToList().ForEach(line => Console.WriteLine(Program.Run(line))));

    [Fact]
    public void RunSpeedsUpAndFlipsTheSprite()
    {
        Type("10 D");
        var speed = Body.velocity.x;
        // D also being held on the first frame of this line makes it go down again. The speed
        // measured after 10 frames must keep growing over 20 more.
        Type("20 D");
        Assert.True(speed > 0f && Body.velocity.x > speed);
        Assert.Equal("Player_run", State);
        Type("30 A");
        Assert.True(Program.player.transform.localScale.x < 0f && Body.velocity.x < 0f);
        Type("", "");
        Assert.Equal("Player_idle", State);
    }

    [Fact]
    public void JumpPlaysItsClipThenFallsAndLands()
    {
        Type("W");
        Assert.Equal(16f, Body.velocity.y);
        Type("");
        Assert.Equal(("Player_jump", false, 2f), (State, Controller._isGrounded, Body.drag));
        var rising = Body.velocity.y;
        var frames = 1;
        // Counts frames until the jump clip ends. A one-second clip at 0.02 s a frame is 50
        // frames, and the range allows one frame either side.
        for (Type("W"); State == "Player_jump"; frames++)
        {
            Type("");
        }
        Assert.True(Body.velocity.y < rising);
        Assert.InRange(frames, 49, 51);
        Type("W");
        Assert.Equal(("Player_fall", false, 2f), (State, Controller._isGrounded, Body.drag));
        Assert.True(Body.velocity.y < 0f);
        // Sixty frames without keys are enough to fall and land. The centre then rests at y 0.5 on
        // the ground's top at 0.
        Type("60");
        Assert.Equal(("Player_idle", true, 0.5f), (State, Controller._isGrounded, Program.player.transform.position.y));
    }

    [Fact]
    public void SlideNeedsAHeldDirection()
    {
        Type("S", "");
        Assert.Equal(("Player_idle", 0f), (State, Body.velocity.x));
        Type("2 D S");
        Assert.Equal("Player_slide", State);
        Assert.Equal((2.4f + 1.2f) * 0.98f, Body.velocity.x, 4);
    }

    [Fact]
    public void PunchShowsTheAttackAreaForAQuarterSecond()
    {
        // "F" then "" is two frames. Ten more frames make twelve, or 0.24 s, with the area still
        // on; the thirteenth frame, 0.26 s, passes a quarter second and turns it off.
        Type("F", "");
        Assert.Equal(("Player_punch", true), (State, Program.attackArea.activeSelf));
        Type("10");
        Assert.True(Program.attackArea.activeSelf);
        Type("");
        Assert.False(Program.attackArea.activeSelf);
        Type("D F", "D");
        Assert.Equal(("Player_punch", true), (State, Program.attackArea.activeSelf));
    }

    [Fact]
    public void HealthKeysHurtAndHealTheStoreAndTheBar()
    {
        // Type returns the captured console output. The "90" line comes before the status line
        // because Debug.Log writes to the console during the frame.
        Assert.StartsWith("90" + Environment.NewLine, Type("U"));
        Assert.Equal((90, 90f), (Health, Program.slider.value));
        Type("Y");
        Assert.Equal((95, 95f), (Health, Program.slider.value));
        // Two heals of 5 from 95 stop at the maximum of 100 rather than reaching 105.
        Type("Y", "Y");
        Assert.Equal((100, 100f), (Health, Program.slider.value));
    }

    [Fact]
    public void DeathOrEscapeShowsGameOverOnceAndFreesTheCursor()
    {
        // Ten hurts of 10 take health from 100 to 0. The later "" and "U" check that "Dead" is
        // still printed only once.
        var output = Type(Enumerable.Repeat("U", 10).Concat(new[] { "", "U" }).ToArray());
        Assert.Equal(1, output.Split("Dead").Length - 1);
        Assert.Equal((true, true, CursorLockMode.None), (Program.gameOverUI.activeSelf, Cursor.visible, Cursor.lockState));
        Program.Start();
        Type("Escape");
        Assert.True(Program.gameOverUI.activeSelf);
    }

    [Fact]
    public void RestartBuildsTheSceneAnewOnlyFromTheGameOverScreen()
    {
        Assert.Equal("no restart button is showing", Program.Run("restart"));
        Type("Escape", "U", "restart");
        Assert.Equal((100, 100f, false), (Health, Program.slider.value, Program.gameOverUI.activeSelf));
        Assert.Equal((false, CursorLockMode.Locked), (Cursor.visible, Cursor.lockState));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        // Escape shows the quit button. "quit" runs before its frame, so that line prints a status
        // but runs no frame and ends the loop; "U" is never read, leaving two lines.
        Console.SetIn(new StringReader("Escape\nquit\nU\n"));
        var output = Capture(Program.Main);
        Assert.Equal(2, output.Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
    }

    [Fact]
    public void TouchingTheDeathZoneRespawns()
    {
        // After running right, the contact delivered in the next physics step must put the player
        // exactly back at the spawn point.
        Type("30 D", "touch");
        Assert.Equal(Program.spawnPoint.position, Program.player.transform.position);
    }

    [Fact]
    public void StatusShowsTheLabelDrawnByOnGUI()
    {
        Assert.EndsWith("label \"Speed of State : 1\"", Program.Run(""));
    }

    [Fact]
    public void UnknownWordIsNamedAndRunsNothing()
    {
        // The unknown word returns before any frame, so the clock must not advance.
        var time = Time.time;
        Assert.Equal("unknown word: jump", Program.Run("D jump"));
        Assert.Equal(time, Time.time);
    }
}

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests
{
    public RuleTests() => Program.Start();

    [Fact]
    public void GameManagerKeepsOneHealthStoreAndHandsItOnAtRestart()
    {
        var second = new GameObject("Second").AddComponent<GameManager>();
        // The stub's == treats a destroyed object as null. This shows the second manager destroyed
        // itself and left the first in place.
        Assert.True(second == null);
        Assert.Same(Program.gameManager, GameManager.gameManager);
        Program.Run("");
        var first = Program.gameManager;
        Program.Run("Escape");
        // Restart rebuilds the scene, so the static manager must now be the new scene's manager,
        // not the first one.
        Program.Run("restart");
        Assert.NotSame(first, GameManager.gameManager);
        Assert.Same(Program.gameManager, GameManager.gameManager);
    }

    [Fact]
    public void SetMaxHealthRaisesTheBarWithItsMax()
    {
        Program.Run("");
        Program.slider.GetComponent<Healthbar>().SetMaxHealth(150);
        Assert.Equal((150f, 150f), (Program.slider.maxValue, Program.slider.value));
    }
}
