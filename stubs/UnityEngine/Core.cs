// Stand-in for the Unity engine, not Unity itself: objects, components, the messages Unity sends
// them by name and the frame loop that a host drives. A child's position is an offset from its
// parent's, neither scaled nor rotated. It leaves out rendering, scene files, prefabs, coroutines,
// enabled flags, script execution order and deferred destruction.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    public static void Destroy(Object obj)
    {
        obj.destroyed = true;
        if (obj is Component component)
            component.gameObject.components.Remove(component);
        if (obj is GameObject gameObject)
        {
            Engine.objects.Remove(gameObject);
            gameObject.components.ToList().ForEach(Destroy);
        }
    }

    static bool Alive(Object obj) => !ReferenceEquals(obj, null) && !obj.destroyed;
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => this == other as Object;
    public override int GetHashCode() => base.GetHashCode();
}

public class Component : Object
{
    internal bool started;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1f, 1f, 1f);
    readonly List<Transform> children = new List<Transform>();
    public Transform parent { get; private set; }

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public void SetParent(Transform parent)
    {
        var world = position;
        this.parent = parent;
        parent.children.Add(this);
        position = world;
    }

    public Transform GetChild(int index) => children[index];
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    bool active = true;
    internal readonly List<Component> components = new List<Component>();
    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.objects.Add(this);
    }

    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) => active = value;
    public bool CompareTag(string tag) => this.tag == tag;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        Engine.Send(component, "Awake");
        return component;
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute
{
}

/// <summary>
/// The host's side, not a Unity class: the build's scene list and the player loop, one frame at a
/// time with the keys held in it.
/// </summary>
public static class Engine
{
    public static Action[] scenes;
    public static int activeScene;
    public static string label;
    public static bool quit;
    internal static readonly List<GameObject> objects = new List<GameObject>();
    static readonly List<(GameObject, GameObject)> contacts = new List<(GameObject, GameObject)>();

    internal static List<Component> Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();

    static void Broadcast(string message) => Live().ForEach(c => Send(c, message));

    internal static void Send(Component component, string message, params object[] args) =>
        component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(component, args);

    /// <summary>
    /// Runs one frame. With anew, keys held the frame before count as released in between, so they
    /// go down again.
    /// </summary>
    public static void Frame(ICollection<KeyCode> keys, bool anew)
    {
        Input.last = anew ? Input.held.Except(keys).ToHashSet() : Input.held;
        Input.held = keys.ToHashSet();
        foreach (var component in Live().Where(c => !c.started))
        {
            component.started = true;
            Send(component, "Start");
        }
        Broadcast("FixedUpdate");
        Live().OfType<Rigidbody2D>().ToList().ForEach(body => body.Step());
        foreach (var (a, b) in contacts)
        {
            Collide(a, b);
            Collide(b, a);
        }
        contacts.Clear();
        Broadcast("Update");
        label = null;
        Broadcast("OnGUI");
        Time.frameCount++;
    }

    /// <summary>
    /// Reports a contact between two objects to the components of both, in the next physics step.
    /// </summary>
    public static void Contact(GameObject a, GameObject b) => contacts.Add((a, b));

    static void Collide(GameObject gameObject, GameObject other) =>
        gameObject.components.ToList().ForEach(c => Send(c, "OnCollisionEnter2D", new Collision2D(other)));
}
