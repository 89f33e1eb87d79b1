// Stands in for Unity's UnityEngine: only the members the game's scripts call,
// plus Player, which does what Unity's player does for them (frames, input, scene loading).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class GameObject
    {
        public string name;
        public bool activeSelf = true;
        public List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Player.Objects.Add(this);
        }
        /// <summary>
        /// Only sets the flag: Player.Frame still runs Start, FixedUpdate and Update of scripts on
        /// an inactive object, unlike Unity, which calls none of them there.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
    }

    public class Component
    {
        public GameObject gameObject;
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Animator : Component
    {
        public List<string> triggers = new List<string>(); // set in this frame
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get { return Player.Step * timeScale; } }
    }

    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, R }

    public static class Input
    {
        internal static KeyCode[] keys = new KeyCode[0]; // down in this frame only
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Same as GetKeyDown in this stub, since keys are set for one frame only; Unity's GetKey
        /// stays true for every frame the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only and cleared by Player.Reset, unlike Unity, which saves PlayerPrefs
        /// between runs.
        /// </summary>
        internal static Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out int v) ? v : defaultValue;
        }
        public static void SetInt(string key, int value) { values[key] = value; }
    }

    public static class Application
    {
        public static void Quit() { Player.Running = false; }
    }

    // What Unity's player does: builds scenes, runs frames, hands keys to Input
    public static class Player
    {
        public const float FrameStep = 0.1f;
        public static float Step = FrameStep; // seconds a frame
        public const float FixedStep = 0.02f; // seconds a FixedUpdate
        static float fixedTime; // scaled time not yet run by FixedUpdate
        public static List<GameObject> Objects = new List<GameObject>();
        public static bool Running;
        internal static List<(string name, Action build)> Scenes = new List<(string, Action)>();
        internal static int next = -1; // scene to load at the next frame
        internal static Scene active;

        public static void Register(string name, Action build) { Scenes.Add((name, build)); }

        // start afresh: no saved prefs, timeScale 1, frames of 0.1 s, scene 0 at the next frame
        public static void Reset()
        {
            Step = FrameStep;
            fixedTime = 0;
            PlayerPrefs.values.Clear();
            Time.timeScale = 1;
            Running = true;
            next = 0;
        }

        public static IEnumerable<Component> Components { get { return Objects.SelectMany(o => o.components); } }
        public static T Find<T>() where T : Component { return Components.OfType<T>().FirstOrDefault(); }

        public static void Frame(params KeyCode[] keys)
        {
            if (!Running) return;
            if (next >= 0 && next < Scenes.Count)
            {
                Objects.Clear();
                active = new Scene { name = Scenes[next].name, buildIndex = next };
                Scenes[next].build();
            }
            next = -1;
            Input.keys = keys;
            var all = Components.ToList();
            foreach (var a in all.OfType<Animator>()) a.triggers.Clear();
            var scripts = all.OfType<MonoBehaviour>().ToList();
            foreach (var s in scripts.Where(s => !s.started))
            {
                s.started = true;
                Call(s, "Start");
            }
            // FixedUpdate as often as its step fits the frame's scaled time: none, once or more
            for (fixedTime += Time.deltaTime; fixedTime >= FixedStep; fixedTime -= FixedStep)
                foreach (var s in scripts) Call(s, "FixedUpdate");
            foreach (var s in scripts) Call(s, "Update");
            Input.keys = new KeyCode[0];
        }

        static void Call(MonoBehaviour s, string method)
        {
            var m = s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) m.Invoke(s, null);
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// A plain field with no clamping, unlike Unity's Slider, which keeps value between
        /// minValue and maxValue.
        /// </summary>
        public float value;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Player.next = sceneBuildIndex; }
        public static void LoadScene(string sceneName) { Player.next = Player.Scenes.FindIndex(s => s.name == sceneName); }
        public static Scene GetActiveScene() { return Player.active; }
    }
}
