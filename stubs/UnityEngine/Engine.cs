// Stand-in for the Unity engine's frame loop and asset loading: the host's part (frame, prefab, clear),
// the lifecycle messages in Unity's order, Resources, and the attributes that the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void frame(int count = 1)
        {
            while (count-- > 0)
            {
                List<Behaviour> running = new List<Behaviour>();
                foreach (GameObject root in roots.ToArray())
                {
                    running.AddRange(root.GetComponentsInChildren<Behaviour>());
                }
                foreach (Behaviour behaviour in running)
                {
                    if (behaviour.on && !behaviour.started)
                    {
                        behaviour.started = true;
                        message(behaviour, "Start");
                    }
                    if (behaviour.on)
                    {
                        message(behaviour, "Update");
                    }
                }
                foreach (GameObject go in doomed.ToArray())
                {
                    kill(go);
                }
                doomed.Clear();
            }
        }

        public static GameObject prefab(string name)
        {
            GameObject go = new GameObject(name, false);
            go.asset = true;
            Resources.assets[name] = go;
            return go;
        }

        public static void clear()
        {
            foreach (GameObject go in roots.ToArray())
            {
                if (!go.kept)
                {
                    kill(go);
                }
            }
            doomed.Clear();
        }

        static void kill(GameObject go)
        {
            go.SetActive(false);
            foreach (Transform child in go.transform.children.ToArray())
            {
                kill(child.gameObject);
            }
            foreach (Component component in go.components)
            {
                component.destroyed = true;
                if (component is Behaviour && ((Behaviour)component).awoken)
                {
                    message(component, "OnDestroy");
                }
            }
            go.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
            roots.Remove(go);
        }

        internal static void sync(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                sync(component);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                sync(child.gameObject);
            }
        }

        internal static void sync(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            bool active = component.gameObject.activeInHierarchy;
            if (behaviour == null || component.destroyed)
            {
                return;
            }
            if (active && !behaviour.awoken)
            {
                behaviour.awoken = true;
                message(behaviour, "Awake");
            }
            bool on = active && behaviour.enabled;
            if (on != behaviour.on && behaviour.awoken)
            {
                behaviour.on = on;
                message(behaviour, on ? "OnEnable" : "OnDisable");
            }
        }

        internal static void message(Component target, string name)
        {
            Type type = target.GetType();
            MethodInfo method;
            if (!methods.TryGetValue((type, name), out method))
            {
                for (Type t = type; method == null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = method;
            }
            if (method != null)
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        internal static GameObject clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component[]> pairs = new List<Component[]>();
            GameObject copy = build(original, null, map, pairs);
            foreach (Component[] pair in pairs)
            {
                for (Type t = pair[0].GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((field.IsPublic && !field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsDefined(typeof(SerializeField), false))
                            && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                        {
                            // Copies each public field not marked NonSerialized, and each
                            // SerializeField field, except delegates, and shares class instances
                            // and dictionaries with the original. Unity's Instantiate copies only
                            // serializable types and leaves other fields, such as a dictionary or
                            // a plain class without Serializable, at their initial values.
                            field.SetValue(pair[1], remap(field.GetValue(pair[0]), map));
                        }
                    }
                }
            }
            roots.Add(copy);
            sync(copy);
            return copy;
        }

        static GameObject build(GameObject original, Transform parent, Dictionary<Object, Object> map, List<Component[]> pairs)
        {
            GameObject copy = new GameObject(original.name, false);
            copy.layer = original.layer;
            copy.activeSelf = original.activeSelf;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            if (!(parent is null))
            {
                copy.transform.attach(parent);
            }
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                if (component != original.transform)
                {
                    Component twin = (Component)Activator.CreateInstance(component.GetType());
                    twin.gameObject = copy;
                    copy.components.Add(twin);
                    map[component] = twin;
                    pairs.Add(new Component[] { component, twin });
                }
            }
            foreach (Transform child in original.transform.children)
            {
                build(child.gameObject, copy.transform, map, pairs);
            }
            return copy;
        }

        static object remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (!ReferenceEquals(o, null))
            {
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Array)
            {
                Array array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(remap(array.GetValue(i), map), i);
                }
                return array;
            }
            if (value is IList)
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    list.Add(remap(item, map));
                }
                return list;
            }
            return value;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            // An unregistered name throws KeyNotFoundException here, where Unity's Resources.Load
            // returns null; only objects registered by Engine.prefab are found.
            return assets[path];
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }
}
