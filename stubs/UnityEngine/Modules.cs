// Stand-in for the Unity engine, not Unity itself: vectors, a 2D body with force and drag but no
// gravity, mass or colliders, an animator whose every clip lasts one second, keys that the host
// holds, a clock of 0.02 s a frame, a GUI label, the cursor, Application.Quit and Debug.Log.
// Nothing is drawn, and there are no mouse, axes other than Horizontal, or physics queries that
// find anything.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static Vector2 operator *(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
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
    public static float deltaTime => 0.02f;
    public static float fixedDeltaTime => 0.02f;
    public static float time => frameCount * deltaTime;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float drag;

    public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;

    internal void Step()
    {
        velocity *= 1f - drag * Time.fixedDeltaTime;
        transform.position = (Vector2)transform.position + velocity * Time.fixedDeltaTime;
    }
}

public class Collider2D : Component
{
}

public class Collision2D
{
    public GameObject gameObject { get; }

    internal Collision2D(GameObject gameObject) => this.gameObject = gameObject;
}

public static class Physics2D
{
    // There are no colliders in the stand-in, so no circle overlaps one.
    public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => null;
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
