// Stand-in for the Unity engine: objects, components and the transform. Nothing is drawn: a
// spawned object prints one line with its name, position and yaw.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject clone = new GameObject(original.name + "(Clone)") { layer = original.layer };
            clone.transform.parent = parent;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Console.WriteLine("spawn " + Engine.Describe(clone.transform));
            // A fresh instance of each component, so that its field initialisers run, with the
            // public and serialized fields copied; arrays and lists are copied, not shared.
            List<MonoBehaviour> awake = new List<MonoBehaviour>();
            // Only the original's own components are copied; unlike Unity's Instantiate, which
            // clones the whole hierarchy, its child objects are not cloned.
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                foreach (FieldInfo f in Engine.Fields(c.GetType()).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
                {
                    object v = f.GetValue(c);
                    f.SetValue(copy, v is Array a ? a.Clone() : v is IList l ? Activator.CreateInstance(v.GetType(), l) : v);
                }
                clone.Attach(copy);
                if (copy is MonoBehaviour b)
                {
                    awake.Add(b);
                }
            }
            awake.ForEach(b => b.Call("Awake"));
            return clone;
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        public static T[] FindObjectsOfType<T>() => Engine.objects.SelectMany(g => g.components).OfType<T>().ToArray();
        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
    }
#pragma warning restore 660, 661

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Calls Awake, Start or Update where the script has one, private ones included.
        internal void Call(string method)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => AddComponent((T)Activator.CreateInstance(typeof(T), true));

        // For a script that has no parameterless constructor: the host makes it, and it is added as it is.
        public T AddComponent<T>(T component) where T : Component
        {
            Attach(component);
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name);

        internal void Destroy()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        Quaternion localRotation = Quaternion.identity;
        public Vector3 localPosition;

        // Keeps the world position and rotation, as the engine's parent setter does.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform = value;
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 up => rotation * new Vector3(0, 1, 0);

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        // Moves along the object's own axes, the engine's default.
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored: AddComponent in this stub adds no required component, while Unity
        /// adds it along with the script that asks for it.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }
}
