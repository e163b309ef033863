// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject, Transform, Rigidbody, Renderer, Material, Texture2D): only the
// members the scripts call, with the activation order, messages and coroutines they rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Destroyed objects compare equal to null and convert to false, as in Unity, and GameObjects
    /// and Behaviours register with Host when they are created. SetActive and enabled both go
    /// through Refresh, so OnEnable or OnDisable is sent only when a behaviour's running state
    /// flips.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b))
                return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public override bool Equals(object o)
        {
            return o is Object other && this == other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Destruction happens at once: children go first, and OnDestroy is sent during the call.
        /// This is unlike Unity, which delays the actual destroy until the end of the current
        /// frame.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (!Alive(o))
                return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    Destroy(child.gameObject);
                go.transform.parent = null;
                foreach (Component c in go.components.ToArray())
                    Destroy(c);
                Host.objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    b.Refresh(true);
                    if (b.awoken)
                        b.Message("OnDestroy");
                    Host.behaviours.Remove(b);
                }
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object o)
        {
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs, unlike Unity, where CreateInstance also calls the new
        /// object's Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b)
            {
                Host.behaviours.Add(b);
                if (activeInHierarchy)
                    b.Wake();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return new T[0];
            return components.OfType<T>()
                .Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>(includeInactive)))
                .ToArray();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            foreach (Behaviour b in GetComponentsInChildren<Behaviour>(true))
            {
                if (b.gameObject.activeInHierarchy && !b.awoken)
                    b.Wake();
                else
                    b.Refresh(false);
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                received |= b.Message(methodName, value);
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            return Host.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;
        internal bool awoken, running, started;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; Refresh(false); }
        }

        internal void Wake()
        {
            awoken = true;
            Message("Awake");
            Refresh(false);
        }

        // Calls OnEnable or OnDisable when the behaviour starts or stops running.
        internal void Refresh(bool leaving)
        {
            bool now = !leaving && awoken && !destroyed && mEnabled && gameObject.activeInHierarchy;
            if (now == running)
                return;
            running = now;
            Message(now ? "OnEnable" : "OnDisable");
        }

        // Calls a method of any access with 0 or 1 parameter, as Unity's messages do.
        internal bool Message(string methodName, object value = null)
        {
            for (Type t = GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length < 2);
                if (m != null)
                {
                    m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
                    return true;
                }
            }
            return false;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            c.Step();
            if (!c.done)
                Host.coroutines.Add(c);
            return c;
        }
    }

    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform mParent;

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return mParent; }
            set
            {
                if (mParent != null)
                    mParent.children.Remove(this);
                mParent = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }
    }

    public class Rigidbody : Component
    {
        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void MoveRotation(Quaternion rot)
        {
            rotation = rot;
        }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        /// <summary>
        /// True only for names already passed to SetColor, unlike Unity, which checks the
        /// properties of the material's shader.
        /// </summary>
        public bool HasProperty(string propertyName)
        {
            return colors.ContainsKey(propertyName);
        }

        public Color GetColor(string propertyName)
        {
            return colors[propertyName];
        }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }
    }

    public class Texture2D : Object
    {
    }
}
