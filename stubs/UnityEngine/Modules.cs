// Stand-in for the Unity engine, not Unity itself: vectors, a 2D body of mass 1 with force, drag
// and gravity that lands on the top of a box collider without a body, circle queries for boxes,
// an animator whose every clip lasts one second, keys that the host holds, a clock of 0.02 s a
// frame, a GUI label, the cursor, Application.Quit and Debug.Log. Nothing is drawn, and there are
// no other shapes or collisions, no mouse and no axes other than Horizontal.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
}

public struct Rect
{
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height) =>
        (this.x, this.y, this.width, this.height) = (x, y, width, height);
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
}

public static class Time
{
    public static int frameCount { get; internal set; }
    /// <summary>
    /// Fixed at 0.02 s every frame here, whereas Unity's deltaTime varies with the real frame time.
    /// </summary>
    public static float deltaTime => 0.02f;
    public static float fixedDeltaTime => 0.02f;
    public static float time => frameCount * deltaTime;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float drag;
    public float gravityScale = 1f;

    public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;

    internal void Step()
    {
        velocity.y -= 9.81f * gravityScale * Time.fixedDeltaTime;
        velocity *= 1f - drag * Time.fixedDeltaTime;
        transform.position = (Vector2)transform.position + velocity * Time.fixedDeltaTime;
        var box = GetComponent<BoxCollider2D>();
        if (box == null || velocity.y > 0f)
            return;
        var feet = new Vector2(transform.position.x, transform.position.y - box.size.y / 2);
        var ground = Engine.Live().OfType<BoxCollider2D>().FirstOrDefault(c => c.GetComponent<Rigidbody2D>() == null && c.Near(feet, 0f));
        if (ground != null)
        {
            transform.position = new Vector2(transform.position.x, ground.transform.position.y + (ground.size.y + box.size.y) / 2);
            velocity.y = 0f;
        }
    }
}

public class Collider2D : Component
{
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1f, 1f);

    internal bool Near(Vector2 point, float radius)
    {
        var dx = Math.Max(Math.Abs(point.x - transform.position.x) - size.x / 2, 0f);
        var dy = Math.Max(Math.Abs(point.y - transform.position.y) - size.y / 2, 0f);
        return dx * dx + dy * dy <= radius * radius;
    }
}

public class Collision2D
{
    public GameObject gameObject { get; }

    internal Collision2D(GameObject gameObject) => this.gameObject = gameObject;
}

public static class Physics2D
{
    public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
        Engine.Live().OfType<BoxCollider2D>().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Near(point, radius));
}

public class Animator : Component
{
    /// <summary>
    /// Not Unity's: the state playing, for the host to show.
    /// </summary>
    public string state;
    float startTime;

    public void Play(string stateName)
    {
        if (stateName != state)
        {
            state = stateName;
            startTime = Time.time;
        }
    }

    /// <summary>
    /// layerIndex is ignored here. normalizedTime is seconds since the last Play of a new state,
    /// while Unity gives a fraction of the clip's length, so every clip acts as one second long.
    /// </summary>
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
        new AnimatorStateInfo(state, Time.time - startTime);
}

public struct AnimatorStateInfo
{
    readonly string name;
    public float speed => 1f;
    public float normalizedTime { get; }

    internal AnimatorStateInfo(string name, float normalizedTime) => (this.name, this.normalizedTime) = (name, normalizedTime);

    public bool IsName(string name) => name == this.name;
}

public enum KeyCode
{
    A, D, F, S, U, W, Y, Escape, LeftArrow, RightArrow
}

public static class Input
{
    internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();

    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
    public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && last.Contains(key);

    /// <summary>
    /// axisName is ignored, so every name reads A/D and the arrow keys. Unity throws for an axis
    /// that is not set up.
    /// </summary>
    public static float GetAxisRaw(string axisName) =>
        (held.Contains(KeyCode.D) || held.Contains(KeyCode.RightArrow) ? 1f : 0f) -
        (held.Contains(KeyCode.A) || held.Contains(KeyCode.LeftArrow) ? 1f : 0f);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class GUI
{
    /// <summary>
    /// Keeps only the text, and the position is ignored. Engine.Frame clears the text before each
    /// OnGUI pass.
    /// </summary>
    public static void Label(Rect position, string text) => Engine.label = text;
}

public enum CursorLockMode
{
    None, Locked
}

public static class Cursor
{
    public static bool visible = true;
    public static CursorLockMode lockState;
}

public static class Application
{
    public static void Quit() => Engine.quit = true;
}
