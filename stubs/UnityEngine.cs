// Stand-in for the Unity engine (UnityEngine), which can't run here: only the members that the
// scripts and the start call, doing what Unity does for them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    private static readonly List<Object> toDestroy = new List<Object>();

    private bool destroyed;

    public static implicit operator bool(Object o)
    {
        return o != null && !o.destroyed;
    }

    /// <summary>
    /// Copies the tree with its components and field values; references into the tree point to
    /// the copy's own counterparts. The copy is a child of parent before it wakes.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Transform parent)
    {
        Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
        GameObject copy = original.Copy(copies);
        foreach (KeyValuePair<Object, Object> pair in copies)
        {
            if (pair.Key is Component)
            {
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    if (t == typeof(MonoBehaviour) || t == typeof(Transform))
                    {
                        continue;
                    }
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(pair.Key);
                        f.SetValue(pair.Value, value is Object o && copies.ContainsKey(o) ? copies[o] : value);
                    }
                }
            }
        }
        copy.transform.SetParent(parent);
        copy.Wake();
        return copy;
    }

    /// <summary>
    /// Takes effect at the end of the frame, as in Unity.
    /// </summary>
    public static void Destroy(Object obj)
    {
        toDestroy.Add(obj);
    }

    internal static void DestroyPending()
    {
        foreach (Object obj in toDestroy.ToList())
        {
            if (obj is GameObject go)
            {
                foreach (MonoBehaviour m in go.transform.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    m.Call("OnDestroy");
                }
                foreach (Component c in go.transform.GetComponentsInChildren<Component>(true))
                {
                    c.destroyed = c.gameObject.destroyed = true;
                }
                go.transform.SetParent(null);
            }
            else if (obj is Component c)
            {
                (c as MonoBehaviour)?.Call("OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }
        toDestroy.Clear();
    }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();

    private bool activeSelf = true;

    public Transform transform { get; private set; }

    public GameObject()
    {
        AddComponent<Transform>();
    }

    public bool activeInHierarchy
    {
        get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    /// <summary>
    /// A Transform, such as a RectTransform, takes the place of the object's plain one.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T();
        Attach(c);
        if (activeInHierarchy)
        {
            (c as MonoBehaviour)?.Wake();
        }
        return c;
    }

    public void SetActive(bool value)
    {
        activeSelf = value;
        Wake();
    }

    private void Attach(Component c)
    {
        c.gameObject = this;
        if (c is Transform t)
        {
            components.Remove(transform);
            transform = t;
        }
        components.Add(c);
    }

    internal GameObject Copy(Dictionary<Object, Object> copies)
    {
        GameObject copy = new GameObject { activeSelf = activeSelf };
        copies[this] = copy;
        foreach (Component c in components)
        {
            Component cc = (Component)Activator.CreateInstance(c.GetType());
            copy.Attach(cc);
            copies[c] = cc;
        }
        foreach (Transform child in transform.children)
        {
            child.gameObject.Copy(copies).transform.SetParent(copy.transform);
        }
        return copy;
    }

    internal void Wake()
    {
        if (activeInHierarchy)
        {
            foreach (MonoBehaviour m in transform.GetComponentsInChildren<MonoBehaviour>())
            {
                m.Wake();
            }
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    /// <summary>
    /// This object's components and its descendants', in child order; active ones only unless
    /// includeInactive.
    /// </summary>
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        List<T> found = new List<T>();
        Collect(gameObject.transform, found, includeInactive);
        return found.ToArray();
    }

    private static void Collect<T>(Transform t, List<T> found, bool includeInactive)
    {
        if (includeInactive || t.gameObject.activeInHierarchy)
        {
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children)
            {
                Collect(child, found, includeInactive);
            }
        }
    }
}

public class Transform : Component
{
    internal readonly List<Transform> children = new List<Transform>();

    public Transform parent { get; private set; }

    public int childCount
    {
        get { return children.Count; }
    }

    public void SetParent(Transform value)
    {
        parent?.children.Remove(this);
        parent = value;
        value?.children.Add(this);
    }
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta;
}

public class MonoBehaviour : Component
{
    private static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();

    private bool awake;

    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            routines.Add((this, routine));
        }
    }

    public void StopAllCoroutines()
    {
        routines.RemoveAll(r => r.owner == this);
    }

    /// <summary>
    /// Resumes each routine whose wait is over: one frame for null or WaitForEndOfFrame, the
    /// given seconds of frames for WaitForSeconds.
    /// </summary>
    internal static void RunRoutines()
    {
        foreach ((MonoBehaviour owner, IEnumerator routine) r in routines.ToList())
        {
            // Here WaitForEndOfFrame resumes on the next frame, as null does. Unity resumes it at
            // the end of the same frame.
            if (r.routine.Current is WaitForSeconds wait && (wait.seconds -= Time.deltaTime) > 0)
            {
                continue;
            }
            if (routines.Contains(r) && !r.routine.MoveNext())
            {
                routines.Remove(r);
            }
        }
    }

    internal void Wake()
    {
        if (!awake)
        {
            awake = true;
            Call("Awake");
        }
    }

    internal void Call(string method)
    {
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }
}

public class ParticleSystem : Component
{
    public int particleCount { get; private set; }

    public void Emit(int count)
    {
        // The count only grows in this stub. In Unity, particleCount is the number of live
        // particles and falls as they expire.
        particleCount += count;
    }
}

public struct Vector2
{
    public float x;

    public float y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }
}

public struct Keyframe
{
    public float time, value;

    public Keyframe(float time, float value)
    {
        this.time = time;
        this.value = value;
    }
}

public class AnimationCurve
{
    private readonly Keyframe[] keys;

    public AnimationCurve(params Keyframe[] keys)
    {
        this.keys = keys;
    }

    /// <summary>
    /// Linear between the keys, held flat beyond the first and the last.
    /// </summary>
    public float Evaluate(float time)
    {
        if (time <= keys[0].time)
        {
            return keys[0].value;
        }
        // This stub interpolates in straight lines. Unity interpolates with each key's tangents,
        // so its values between keys differ.
        for (int i = 1; i < keys.Length; i++)
        {
            if (time <= keys[i].time)
            {
                return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
            }
        }
        return keys[keys.Length - 1].value;
    }
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max)
    {
        // Math.Clamp throws when min is greater than max. Unity's Mathf.Clamp does not throw.
        return Math.Clamp(value, min, max);
    }
}

public static class Time
{
    public static float deltaTime { get; private set; }

    /// <summary>
    /// Stand-in only: runs one frame of the given length, then what was destroyed in it goes.
    /// </summary>
    public static void RunFrame(float seconds)
    {
        deltaTime = seconds;
        // Only coroutines and pending destroys run in a frame here. Unity also calls Start, Update
        // and LateUpdate, which this stub never calls.
        MonoBehaviour.RunRoutines();
        Object.DestroyPending();
    }
}

public static class Application
{
    public static event Action quitting;

    public static void Quit()
    {
        // This only raises the event. In a Unity player, Quit also ends the application.
        quitting?.Invoke();
    }
}

public class WaitForEndOfFrame
{
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public class SpaceAttribute : Attribute
{
    public SpaceAttribute(float height)
    {
    }
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}
