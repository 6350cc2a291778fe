// Plays the engine's part for scene 0: builds the scene as a scene file would hold it, reads typed
// lines, runs their frames and prints a status line after each.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Fields point into the scene that the latest BuildScene call made. Every LoadScene(0) destroys
/// all objects and calls BuildScene again, which replaces these fields, so read them only after
/// Start.
/// </summary>
public static class Program
{
    public static GameManager gameManager;
    public static GameObject gameOverUI, player, attackArea, deathZone;
    public static Transform spawnPoint;
    public static Slider slider;

    public static void Main()
    {
        Start();
        string line;
        // Stops at end of input or once Engine.quit is set, for example by Application.Quit. Lines
        // typed after a quit are never read.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    public static void Start()
    {
        Engine.quit = false;
        // BuildScene is build index 0. LoadScene destroys every live object before calling it, so
        // Start also serves as a full reset of the scene. It does not reset Time or Input.
        Engine.scenes = new Action[] { BuildScene };
        SceneManager.LoadScene(0);
    }

    static void BuildScene()
    {
        gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        gameOverUI = new GameObject("GameOverUI");
        // The game-over object starts inactive. Run accepts "restart" and "quit" only while it is
        // active in the hierarchy.
        gameOverUI.SetActive(false);
        gameManager.gameOverUI = gameOverUI;

        spawnPoint = new GameObject("SpawnPoint").transform;
        spawnPoint.position = new Vector3(-5f, 0.5f, 0f);

        // Layer 8 becomes mask 1 << 8 = 256 for groundLayer, which the stub's OverlapCircle tests
        // against 1 << layer.
        var ground = new GameObject("Ground") { layer = 8 };
        ground.transform.position = new Vector3(0f, -0.5f, 0f);
        // The ground is 200 wide and 1 tall, centred at y -0.5, so its top is at y 0. The player's
        // unit box lands with its centre at 0 + (1 + 1) / 2 = 0.5, the spawn height.
        ground.AddComponent<BoxCollider2D>().size = new Vector2(200f, 1f);

        player = new GameObject("Player") { tag = "Player" };
        player.transform.position = spawnPoint.position;
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        // These components are added before PlayerController, so they already exist when its Awake
        // runs inside AddComponent.
        player.AddComponent<Animator>();
        var controller = player.AddComponent<PlayerController>();
        attackArea = new GameObject("AttackArea");
        attackArea.AddComponent<AttackArea>();
        // While inactive, the attack area's components are left out of Engine.Live, so they get no
        // Start or Update. SetParent keeps its world position, the origin, so it sits at offset
        // (5, -0.5) from the player at spawn.
        attackArea.SetActive(false);
        attackArea.transform.SetParent(player.transform);
        var groundCheck = new GameObject("GroundCheck").transform;
        groundCheck.SetParent(player.transform);
        // Half a unit below the player's centre, at the bottom edge of its unit box.
        groundCheck.localPosition = new Vector3(0f, -0.5f, 0f);
        // Writes private fields that the scene file would fill. GetField with these flags finds
        // only fields declared on the component's own type. An unknown name makes GetField return
        // null, and the call then throws.
        SetField(controller, "groundCheck", groundCheck);
        SetField(controller, "groundLayer", (LayerMask)(1 << ground.layer));

        var healthBar = new GameObject("HealthBar");
        slider = healthBar.AddComponent<Slider>();
        // maxValue must come first because the slider clamps value to its maximum, which starts at
        // 1. Setting value 100 first would store 1, and raising the maximum to 100 would keep 1.
        slider.maxValue = 100;
        slider.value = 100;

        deathZone = new GameObject("DeathZone");
        var behaviour = deathZone.AddComponent<PlayerBehaviour>();
        // Healthbar shares the HealthBar object with the slider, so it can reach the slider
        // through GetComponent.
        SetField(behaviour, "_healthBar", healthBar.AddComponent<Healthbar>());
        behaviour.gameManager = gameManager;
        behaviour.player = player;
        behaviour.SpawnPoint = spawnPoint;
    }

    static void SetField(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Runs one typed line: an optional count of frames, then keys held in them and events that
    /// happen before the first; returns the status line, or what is wrong with the line.
    /// </summary>
    public static string Run(string line)
    {
        // An empty or all-space line gives no words, so it runs one frame with no keys held.
        var words = new List<string>(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        var frames = 1;
        // A leading number sets the frame count, so "30 D" runs 30 frames holding D. With 0 or a
        // negative number no frame runs, but events still do.
        if (words.Count > 0 && int.TryParse(words[0], out var count))
        {
            frames = count;
            words.RemoveAt(0);
        }
        var keys = new List<KeyCode>();
        var events = new List<Action>();
        foreach (var word in words)
        {
            // Words are checked left to right, and a bad word returns before any event or frame
            // runs. Restart and quit also need the game-over object showing.
            if (Enum.IsDefined(typeof(KeyCode), word))
                keys.Add(Enum.Parse<KeyCode>(word));
            else if (word == "touch")
                events.Add(() => Engine.Contact(player, deathZone));
            else if (word != "restart" && word != "quit")
                return "unknown word: " + word;
            else if (!gameOverUI.activeInHierarchy)
                return "no " + word + " button is showing";
            else
                events.Add(word == "restart" ? gameManager.Restart : gameManager.quit);
        }
        // Events run before the first frame. "touch" only queues a contact, which is delivered in
        // that frame's physics step.
        events.ForEach(e => e());
        for (var i = 0; i < frames && !Engine.quit; i++)
        {
            // Only the first frame passes anew, so keys held in the previous line go down again.
            // Within one line only the first frame sees a key-down.
            Engine.Frame(keys, i == 0);
        }
        return Status();
    }

    static string Status()
    {
        // Health is read through the static GameManager.gameManager, while the bar is read from
        // the slider. The two are shown side by side so a mismatch is visible.
        var body = player.GetComponent<Rigidbody2D>();
        var position = player.transform.position;
        var scale = player.transform.localScale;
        return $"time {Time.time:0.00} | position {position.x:0.00}, {position.y:0.00}" +
            $" | velocity {body.velocity.x:0.00}, {body.velocity.y:0.00} | scale {scale.x}, {scale.y}" +
            $" | {player.GetComponent<Animator>().state ?? "no animation"}" +
            $" | {(player.GetComponent<PlayerController>()._isGrounded ? "grounded" : "in the air")}" +
            $" | attack area {(attackArea.activeSelf ? "on" : "off")} | drag {body.drag}" +
            $" | health {GameManager.gameManager.playerHealth.Health} | bar {slider.value}" +
            $" | game over {(gameOverUI.activeSelf ? "shown" : "hidden")}" +
            $" | cursor {(Cursor.visible ? "visible" : "hidden")} {Cursor.lockState} | label \"{Engine.label}\"";
    }
}
