// A plain stand-in of the Unity engine, not the engine's code: what src/ calls, one open scene (a
// load replaces it), a real clock, no path finding, and Engine.RunFrame for one frame of its loop.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static System.Reflection.BindingFlags;
using UnityEngine.SceneManagement;

namespace UnityEngine;

/// <summary>
/// Each new object adds itself to the active scene, and Engine.RunFrame walks that scene's active
/// objects and queued coroutines once a frame.
/// </summary>
public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static float Distance(Vector3 a, Vector3 b) => new System.Numerics.Vector3(a.x - b.x, a.y - b.y, a.z - b.z).Length();
}

public class GameObject
{
    internal List<Component> components = new();
    public string name;
    public bool activeSelf = true;
    public Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        SceneManager.active.objects.Add(this);
    }

    public static GameObject Find(string name) => SceneManager.active.objects.Find(o => o.activeSelf && o.name == name);

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value) => activeSelf = value;
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
}

public class MonoBehaviour : Component
{
    internal bool started;

    /// <summary>
    /// Unity stops a behaviour's coroutines when its object is deactivated, but here they stay in
    /// the scene's list and keep running.
    /// </summary>
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
            SceneManager.active.routines.Add(routine);
    }
}

public class Animator : Component
{
    Dictionary<string, bool> flags = new();

    /// <summary>
    /// Any name is stored here, while Unity warns about a parameter its controller lacks.
    /// </summary>
    public void SetBool(string name, bool value) => flags[name] = value;

    public bool GetBool(string name) => flags.GetValueOrDefault(name);
}

public class WaitForSecondsRealtime
{
    long until;

    public WaitForSecondsRealtime(float seconds) => until = System.Diagnostics.Stopwatch.GetTimestamp() + (long)(seconds * System.Diagnostics.Stopwatch.Frequency);

    public bool keepWaiting => System.Diagnostics.Stopwatch.GetTimestamp() < until;
}

public static class Debug
{
    public static void Log(object message) => System.Console.WriteLine(message);
}

public static class Engine
{
    // Start before the first Update of each active behaviour; then each coroutine whose wait
    // is over moves on (StartCoroutine runs it up to its first yield), until a scene loads.
    public static void RunFrame()
    {
        Scene scene = SceneManager.active;
        foreach (MonoBehaviour behaviour in scene.objects.Where(o => o.activeSelf)
            .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray())
        {
            if (!behaviour.started)
                Call(behaviour, "Start");
            behaviour.started = true;
            Call(behaviour, "Update");
        }
        foreach (IEnumerator routine in scene.routines.ToArray())
        {
            if (SceneManager.active != scene)
                return;
            if (!(routine.Current is WaitForSecondsRealtime wait && wait.keepWaiting) && !routine.MoveNext())
                scene.routines.Remove(routine);
        }
    }

    static void Call(MonoBehaviour behaviour, string name) => behaviour.GetType()
        .GetMethod(name, Instance | Public | NonPublic)?.Invoke(behaviour, null);
}
