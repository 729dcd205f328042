// Stand-in for Unity (UnityEngine), not the engine: only the members the game calls, the player loop (Engine)
// and a very simple 2D physics. The console is the screen and the speaker.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public record struct Vector2(float x, float y)
{
    public static Vector2 zero => default;
    /// <summary>
    /// A zero vector gives NaN parts here, whereas Unity's normalized returns a zero vector when
    /// the length is too small.
    /// </summary>
    public Vector2 normalized => this / MathF.Sqrt(x * x + y * y);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float k) => new(a.x * k, a.y * k);
    public static Vector2 operator /(Vector2 a, float k) => new(a.x / k, a.y / k);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
    public override string ToString() => $"({x}, {y})";
}

public record struct Vector3(float x, float y, float z = 0)
{
    public static Vector3 zero => default;
    public static Vector3 up => new(0, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float k) => new(a.x * k, a.y * k, a.z * k);
}

public record struct Color(float r, float g, float b, float a = 1);
public struct Quaternion { public static Quaternion identity; }
public struct Bounds { public Vector3 size; }
public enum ForceMode2D { Impulse }
public class HeaderAttribute(string header) : Attribute;
public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }
public class WaitForSeconds(float seconds) { internal float seconds = seconds; }
public class ScriptableObject : Object;
public class AudioClip : Object;

public static class Debug
{
    public static void Log(string message) => Console.WriteLine(message);
    /// <summary>
    /// Prefixes "Warning: " to the console line, whereas Unity logs the message unchanged at
    /// warning level.
    /// </summary>
    public static void LogWarning(string message) => Console.WriteLine("Warning: " + message);
}

public class Object
{
    public string name;
    internal bool destroyed;

    public static GameObject Instantiate(GameObject original) => Engine.Enter(Copy(original, null));

    /// <summary>
    /// The rotation is ignored, and Copy keeps the original's name, whereas Unity applies the
    /// rotation and appends "(Clone)" to the name.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = Instantiate(original);
        copy.transform.position = position;
        return copy;
    }

    static GameObject Copy(GameObject original, Transform parent)
    {
        GameObject copy = new(original.name, true) { tag = original.tag };
        copy.transform.parent = parent;
        copy.transform.local = original.transform.local;
        foreach (Component c in original.components.Where(c => c is not Transform)) copy.Attach((Component)c.MemberwiseClone());
        foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform);
        return copy;
    }

    // Done at the end of the frame.
    public static void Destroy(Object o)
    {
        if (o != null) Engine.doomed.Add(o);
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    internal bool active = true, inScene;
    internal List<Component> components = new();

    // A prefab stays out of the scene: no messages, not found by tag; Instantiate puts copies in.
    public GameObject(string name = "GameObject", bool prefab = false)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        if (!prefab) Engine.Enter(this);
    }

    internal bool Live => !destroyed && active && inScene;
    public bool activeSelf => active;
    /// <summary>
    /// Only flips the flag: no OnEnable or OnDisable is sent, and children stay live under an
    /// inactive parent, unlike Unity.
    /// </summary>
    public void SetActive(bool value) => active = value;
    public bool CompareTag(string t) => tag == t;
    public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());
    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>() where T : Component =>
        GetComponent<T>() ?? transform.children.Select(k => k.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    /// <summary>
    /// An undefined tag gives an empty array here, whereas Unity throws for a tag missing from the
    /// tag manager.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(g => g.Live && g.tag == tag).ToArray();

    internal Component Attach(Component c)
    {
        c.gameObject = this;
        components.Add(c);
        if (inScene) Engine.Wake(c);
        return c;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    internal bool Live => !destroyed && gameObject.Live;
}

public class Transform : Component
{
    internal Vector3 local;
    internal List<Transform> children = new();
    public Vector3 eulerAngles;
    /// <summary>
    /// Setting a parent keeps the local offset, so the world position moves with the new parent,
    /// whereas Unity keeps the world position.
    /// </summary>
    public Transform parent { get; set { field = value; value?.children.Add(this); } }
    public Vector3 position { get => parent == null ? local : parent.position + local; set => local = parent == null ? value : value - parent.position; }
}

public class MonoBehaviour : Component
{
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

    internal void Send(string message, params object[] args)
    {
        if (Live) GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }
}

public class AudioSource : Component
{
    public void PlayOneShot(AudioClip clip) => Debug.Log($"{gameObject.name} plays {clip.name}");
}

public class SpriteRenderer : Component
{
    public Color color = new(1, 1, 1);
    public bool enabled = true;
}

// Mass 1, no gravity: an impulse adds to the velocity.
public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
}

public class BoxCollider2D : Component
{
    public Vector2 size = new(1, 1);
    /// <summary>
    /// Only size is filled and the centre stays zero, whereas Unity gives the collider's
    /// world-space bounds.
    /// </summary>
    public Bounds bounds => new() { size = size };
}

public class Collision2D
{
    public BoxCollider2D collider;
    public GameObject gameObject => collider.gameObject;
    public Transform transform => collider.transform;
}

// The host's side: the scene, the player loop a frame at a time, and emptying the scene.
public static class Engine
{
    class Routine { public Component owner; public IEnumerator body; public float at; }

    public static float time;
    internal static List<GameObject> scene = new();
    internal static List<Object> doomed = new();
    static readonly List<Routine> routines = new();

    internal static GameObject Enter(GameObject g)
    {
        g.inScene = true;
        scene.Add(g);
        foreach (Component c in g.components.ToList()) Wake(c);
        foreach (Transform child in g.transform.children) Enter(child.gameObject);
        return g;
    }

    internal static void Wake(Component c)
    {
        if (c is not MonoBehaviour m) return;
        m.Send("Awake");
        m.Send("OnEnable");
    }

    internal static void Run(Component owner, IEnumerator body)
    {
        Routine r = new() { owner = owner, body = body };
        if (Next(r)) routines.Add(r);
    }

    static bool Next(Routine r)
    {
        if (!r.body.MoveNext()) return false;
        r.at = time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
        return true;
    }

    public static void Frame()
    {
        time += 0.02f;
        List<MonoBehaviour> scripts = scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        foreach (MonoBehaviour m in scripts.Where(m => !m.started && m.Live))
        {
            m.started = true;
            m.Send("Start");
        }
        scripts.ForEach(m => m.Send("FixedUpdate"));
        Physics();
        scripts.ForEach(m => m.Send("Update"));
        foreach (Routine r in routines.ToList())
        {
            if (!r.owner.Live || time >= r.at && !Next(r)) routines.Remove(r);
        }
        scripts.ForEach(m => m.Send("LateUpdate"));
        doomed.ToList().ForEach(Kill);
        doomed.Clear();
    }

    public static void Reset()
    {
        scene.ToList().ForEach(Kill);
        routines.Clear();
        doomed.Clear();
        time = 0;
    }

    static void Kill(Object o)
    {
        if (o.destroyed) return;
        if (o is GameObject g)
        {
            g.components.ToList().ForEach(Kill);
            g.transform.children.ForEach(k => Kill(k.gameObject));
            scene.Remove(g);
        }
        if (o is MonoBehaviour m) m.Send("OnDisable");
        if (o is Component part) part.gameObject.components.Remove(part);
        o.destroyed = true;
    }

    static List<T> Live<T>() where T : Component => scene.Where(g => g.Live).Select(g => g.GetComponent<T>()).Where(c => c != null).ToList();

    // A body moves by its velocity, then out of each box it overlaps along the axis of least overlap, that axis reflected.
    static void Physics()
    {
        List<BoxCollider2D> boxes = Live<BoxCollider2D>();
        foreach (Rigidbody2D body in Live<Rigidbody2D>())
        {
            Transform t = body.transform;
            BoxCollider2D own = body.gameObject.GetComponent<BoxCollider2D>();
            t.position += body.velocity * 0.02f;
            foreach (BoxCollider2D box in boxes.Where(b => b != own))
            {
                Vector3 d = t.position - box.transform.position;
                float ox = (own.size.x + box.size.x) / 2 - MathF.Abs(d.x), oy = (own.size.y + box.size.y) / 2 - MathF.Abs(d.y);
                if (ox <= 0 || oy <= 0) continue;
                Vector2 v = body.velocity;
                if (ox < oy) (t.position, v.x) = (t.position + new Vector3(MathF.Sign(d.x) * ox, 0), MathF.Sign(d.x) * MathF.Abs(v.x));
                else (t.position, v.y) = (t.position + new Vector3(0, MathF.Sign(d.y) * oy), MathF.Sign(d.y) * MathF.Abs(v.y));
                body.velocity = v;
                Hit(body.gameObject, box);
                Hit(box.gameObject, own);
            }
        }
    }

    static void Hit(GameObject g, BoxCollider2D other) =>
        g.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Send("OnCollisionEnter2D", new Collision2D { collider = other }));
}
