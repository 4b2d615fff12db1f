// Stand-in for UnityEngine's Object and GameObject: the engine is not here, so this is a plain
// scene of objects and components that lets the game's scripts run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int ids;
        readonly int id = ++ids;
        internal bool destroyed;

        public virtual string name { get; set; }

        public int GetInstanceID()
        {
            return id;
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || !a && !b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return ReferenceEquals(this, o);
        }

        public override int GetHashCode()
        {
            return id;
        }

        public static void Destroy(Object o)
        {
            // Unity's Destroy also accepts a component and removes only that component; this stub
            // casts to GameObject, so a component throws InvalidCastException.
            Engine.doomed.Add((GameObject)o);
        }

        /// <summary>
        /// Unity also accepts a component here; the cast in this stub throws for one.
        /// </summary>
        public static void DontDestroyOnLoad(Object o)
        {
            ((GameObject)o).kept = true;
        }

        public static Object Instantiate(Object original)
        {
            // Unity copies a component's GameObject and returns the matching component of the
            // copy; this stub accepts only a GameObject.
            return Engine.clone((GameObject)original);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true, asset, kept;
        public int layer;
        public readonly Transform transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (inScene)
            {
                Engine.roots.Add(this);
            }
        }

        internal bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return activeSelf && (parent is null ? !asset : parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.sync(this);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(className);
                if (type != null)
                {
                    return AddComponent(type);
                }
            }
            return null;
        }

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.type) == null)
                {
                    AddComponent(required.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.sync(component);
            return component;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            collect(found);
            return found.ToArray();
        }

        void collect<T>(List<T> found)
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.collect(found);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        /// <summary>
        /// The options argument is never read, whereas Unity logs an error under RequireReceiver
        /// when no component handles the message.
        /// </summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            foreach (Component component in components.ToArray())
            {
                Engine.message(component, methodName);
            }
        }

        /// <summary>
        /// Unity follows a name containing '/' as a path through the hierarchy; this stub compares
        /// whole names only.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.roots)
            {
                GameObject found = root.find(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        GameObject find(string name)
        {
            if (!activeSelf)
            {
                return null;
            }
            if (this.name == name)
            {
                return this;
            }
            foreach (Transform child in transform.children)
            {
                GameObject found = child.gameObject.find(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
