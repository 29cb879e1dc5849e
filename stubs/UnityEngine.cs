// Stand-in for the Unity engine, which is not on these machines: the members that the scripts call,
// and Engine, through which a host loads scenes and feeds frames and key presses. It draws, plays and
// simulates nothing else.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    public static List<GameObject> Objects = new();
    public static string Scene;
    static Action<string> build;
    static Dictionary<IEnumerator, (MonoBehaviour owner, double at)> routines = new();
    static double now;

    // A new run; sceneBuilder makes a scene's objects as it loads.
    public static void Reset(Action<string> sceneBuilder)
    {
        Objects.Clear(); routines.Clear(); SceneManager.pending.Clear(); PlayerPrefs.prefs.Clear();
        now = 0; Time.timeScale = 1f; build = sceneBuilder;
    }

    public static void Load(string scene)
    {
        Objects.RemoveAll(g => !g.kept);
        Scene = scene;
        build(scene);
        Start(Live());
    }

    // Each enabled behaviour of an active object gets Start once, before its first Update.
    static List<MonoBehaviour> Live() => Objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();

    static void Start(List<MonoBehaviour> live)
    {
        foreach (var b in live.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
    }

    // One frame: Start where due, then Update; then the coroutines whose wait has passed; at its
    // end, the scene switch that was allowed, whose new objects start at once.
    public static void Frame(float seconds, KeyCode key = KeyCode.None)
    {
        Time.deltaTime = seconds * Time.timeScale;
        Input.key = key;
        var live = Live();
        Start(live);
        foreach (var b in live) if (Objects.Contains(b.gameObject)) Call(b, "Update");
        now += Time.deltaTime;
        foreach (var r in routines.ToList())
            if (!Objects.Contains(r.Value.owner.gameObject)) routines.Remove(r.Key);
            else if (now + 1e-4 >= r.Value.at) Step(r.Value.owner, r.Key);
        foreach (var op in SceneManager.pending.Where(op => op.allowSceneActivation).ToList())
        {
            SceneManager.pending.Remove(op);
            op.isDone = true;
            Load(op.scene);
        }
    }

    internal static void Call(Component c, string method, params object[] args) =>
        c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(c, args);

    internal static void Step(MonoBehaviour owner, IEnumerator routine)
    {
        routines.Remove(routine);
        if (routine.MoveNext()) routines[routine] = (owner, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0f));
    }
}

public class Object
{
    public string name;

    // Copies the object with its components and their field values.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var clone = new GameObject(original.name + "(Clone)");
        foreach (var c in original.components)
        {
            // Components are copied field by field, so an array field stays shared with the
            // original, whereas Unity gives a clone its own copy.
            var copy = (Component)c.MemberwiseClone();
            copy.gameObject = clone;
            clone.components.Add(copy);
        }
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        return clone;
    }

    /// <summary>
    /// The object is removed at once, unlike Unity, which destroys it only after the current
    /// frame's updates.
    /// </summary>
    public static void Destroy(GameObject obj) => Engine.Objects.Remove(obj);
    public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
    public static T FindObjectOfType<T>() => Engine.Objects.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
}

public class GameObject : Object
{
    internal List<Component> components = new();
    internal bool kept;
    public bool activeSelf { get; private set; } = true;
    public Transform transform = new();

    public GameObject(string name) { this.name = name; Engine.Objects.Add(this); }
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.activeSelf && g.name == name);
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
    public void SetActive(bool value) => activeSelf = value;
    /// <summary>
    /// A component without the method is passed over in silence, while Unity by default logs an
    /// error when nothing receives the message.
    /// </summary>
    public void SendMessage(string methodName, object value) { foreach (var c in components.ToList()) Engine.Call(c, methodName, value); }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component { public bool enabled = true; }
/// <summary>
/// Play does nothing here, where Unity starts the clip.
/// </summary>
public class AudioSource : Behaviour { public void Play() { } }
public class Collider : Component { }
public class Transform { public Vector3 position; public Quaternion rotation; }

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
    public void Invoke(string methodName, float time) => StartCoroutine(CallAfter(methodName, time));

    IEnumerator CallAfter(string methodName, float time)
    {
        yield return new WaitForSeconds(time);
        Engine.Call(this, methodName);
    }
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class AsyncOperation
{
    internal string scene;
    public bool allowSceneActivation = true;
    public bool isDone;
    /// <summary>
    /// Progress reads 0.9 from the start until the switch, while Unity's value climbs towards 0.9
    /// as the scene loads.
    /// </summary>
    public float progress => isDone ? 1f : 0.9f;
}

public static class PlayerPrefs
{
    internal static Dictionary<string, object> prefs = new();
    public static int GetInt(string key) => prefs.TryGetValue(key, out var v) ? (int)v : 0;
    public static float GetFloat(string key) => prefs.TryGetValue(key, out var v) ? (float)v : 0f;
    public static void SetInt(string key, int value) => prefs[key] = value;
    public static void SetFloat(string key, float value) => prefs[key] = value;
    /// <summary>
    /// Save keeps nothing, where Unity writes the values to disk.
    /// </summary>
    public static void Save() { }
}

public static class Time { public static float deltaTime, timeScale = 1f; }

public static class Input
{
    internal static KeyCode key;
    public static bool GetKeyDown(KeyCode k) => k == key;
}

public enum KeyCode { None, Escape }

public static class Mathf { public static float Floor(float f) => (float)Math.Floor(f); }

public struct Color { public static Color black; }

public struct Quaternion { }

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
        float d = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        return d <= maxDistanceDelta ? target : new Vector3(current.x + dx / d * maxDistanceDelta, current.y + dy / d * maxDistanceDelta, current.z + dz / d * maxDistanceDelta);
    }
}
