// Stand-in for Unity's player loop, input, screen and saved data: written from the scripts' calls, not the engine.
// Engine holds what the host (example/, tests/) needs to do Unity's part: scenes by name, prefabs, frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double resume)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        static string pending;
        public static string Scene { get; private set; }

        public static void AddScene(string name, Action build) { scenes[name] = build; }

        // A prefab is kept out of the scene: Find does not see it and it runs no frames.
        public static void Prefab(GameObject go) { Remove(go); }

        // All objects exist, then Awake on each in creation order.
        public static void Load(string name)
        {
            objects.Clear();
            routines.Clear();
            Scene = name;
            scenes[name]();
            foreach (MonoBehaviour b in Behaviours()) Awake(b);
        }

        // One frame, one fixed step: Start where due, FixedUpdate, physics, Update, coroutines, then a level load.
        public static void Step()
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in Behaviours()) Call(b, "FixedUpdate");
            Physics.Step();
            foreach (MonoBehaviour b in Behaviours()) Call(b, "Update");
            foreach (var r in routines.ToList())
            {
                if (!objects.Contains(r.owner.gameObject)) routines.Remove(r);
                else if (Time.time >= r.resume - 1e-4) { routines.Remove(r); Resume(r.owner, r.routine); }
            }
            Time.time += Time.deltaTime;
            if (pending != null) { Load(pending); pending = null; }
        }

        internal static void Request(string level) { pending = level; }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        // Runs to the next yield; a WaitForSeconds resumes once that much game time has passed.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? Time.deltaTime)));
        }

        internal static void Remove(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children) Remove(child.gameObject);
        }

        static List<MonoBehaviour> Behaviours() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        static void Call(MonoBehaviour b, string method)
        {
            if (objects.Contains(b.gameObject))
                b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null);
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Engine.Request(name); }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        internal static double time;
    }

    public static class Screen
    {
        public static int width = 800, height = 480;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // Set by the host: the touches of this frame and the tilt.
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 acceleration;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    // Int and float values by key, kept in a file in the working directory: loaded at first use, written by Save.
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (System.IO.File.Exists(File))
                    foreach (string[] l in System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')))
                        values[l[0]] = l[1] == "i" ? int.Parse(l[2]) : (object)float.Parse(l[2], System.Globalization.CultureInfo.InvariantCulture);
                return values;
            }
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => Values.TryGetValue(key, out object v) && v is float f ? f : 0;
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save() =>
            System.IO.File.WriteAllLines(File, Values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : "f") + "\t" +
                ((IFormattable)kv.Value).ToString(null, System.Globalization.CultureInfo.InvariantCulture)));
    }
}
