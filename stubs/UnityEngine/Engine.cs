// Stand-in for the Unity engine: the frame loop, input, time, scene loads and the log. The frame
// loop and the inspector's part (Engine) are for the host and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // The objects of the loaded scene and those kept across loads; prefab templates are not here.
        internal static readonly List<GameObject> objects = new List<GameObject>();

        // Builds a scene's objects once the scene is loaded: the host's part.
        public static Action<string> BuildScene;

        // Plays one frame: Start once before an object's first Update, then Update, then a
        // requested scene load.
        public static void Frame(float deltaTime, IEnumerable<KeyCode> held, Vector3 mousePosition)
        {
            Time.deltaTime = deltaTime;
            Time.timeSinceLevelLoad += deltaTime;
            Input.NextFrame(held, mousePosition);
            List<MonoBehaviour> behaviours = Object.FindObjectsOfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (MonoBehaviour b in behaviours)
            {
                b.Call("Update");
            }
            EndFrame();
        }

        // Loads the scene asked for during the frame: every object not kept is destroyed.
        public static void EndFrame()
        {
            string scene = SceneManager.requested;
            if (scene == null)
            {
                return;
            }
            SceneManager.requested = null;
            foreach (GameObject g in objects.Where(g => !Root(g).kept).ToList())
            {
                g.Destroy();
                objects.Remove(g);
            }
            SceneManager.active = new Scene { name = scene };
            Time.timeSinceLevelLoad = 0;
            Console.WriteLine("scene " + scene);
            BuildScene?.Invoke(scene);
        }

        // A new run: no objects, no keys held, no scene asked for.
        public static void Reset()
        {
            objects.ForEach(g => g.Destroy());
            objects.Clear();
            SceneManager.requested = null;
            Input.NextFrame(new KeyCode[0], Vector3.zero);
            Time.timeSinceLevelLoad = 0;
        }

        // Takes an object out of the scene, to serve as a template for Instantiate.
        public static void Prefab(GameObject template) => objects.Remove(template);

        // The inspector's part: sets a field, a private serialized one too, by name.
        public static void Set(object target, string field, object value)
        {
            FieldInfo f = null;
            for (Type t = target.GetType(); f == null; t = t.BaseType)
            {
                f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            f.SetValue(target, value);
        }

        public static string Describe(Transform t)
        {
            Vector3 f = t.forward;
            double yaw = (Math.Round(Math.Atan2(f.x, f.z) * 180 / Math.PI) + 360) % 360;
            return t.gameObject.name + " at " + t.position + " yaw " + yaw;
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        static GameObject Root(GameObject g)
        {
            Transform t = g.transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            return t.gameObject;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public enum KeyCode
    {
        Space,
        Escape,
        Alpha1,
        Alpha2,
        Alpha3,
        A,
        D,
        E,
        Q,
        R,
        S,
        W,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        Mouse0,
        Mouse1,
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        internal static void NextFrame(IEnumerable<KeyCode> keys, Vector3 mouse)
        {
            heldBefore = held;
            held = new HashSet<KeyCode>(keys);
            mousePosition = mouse;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && heldBefore.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && GetKeyDown(KeyCode.Space);

        public static float GetAxis(string axisName)
        {
            if (axisName == "Vertical")
            {
                return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
            }
            return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
        }

        static float Axis(KeyCode key, KeyCode arrow) => GetKey(key) || GetKey(arrow) ? 1 : 0;
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene active;
        internal static string requested;

        public static Scene GetActiveScene() => active;

        // The load happens at the end of the frame.
        public static void LoadScene(string sceneName) => requested = sceneName;
    }
}
