// Stand-in for the Unity engine's GameObject: plain replacement written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, dontDestroy;

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { go = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for
        /// others.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parentT is null || transform.parentT.go.activeInHierarchy);
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Engine.Refresh(this);
            }
        }

        Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(r.type.IsInstanceOfType))
                {
                    AddComponent(r.type);
                }
            }
            Component c = Attach(type);
            // As Unity's serializer does: no serialized list or array stays null.
            foreach (FieldInfo f in SerializedFields(type).Where(f => f.GetValue(c) == null && (f.FieldType.IsArray || IsList(f.FieldType))))
            {
                f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            }
            (c as Behaviour)?.Sync();
            return c;
        }

        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.components.Add(c);
            return c;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return new T[0];
            }
            return components.OfType<T>().Concat(transform.children.SelectMany(t => t.go.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }

        /// <summary>First active object with that name, by creation order.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        /// <summary>Calls the named method (public or private, taking the argument or nothing) on every behaviour of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // When no behaviour has the method, nothing happens here, while Unity's SendMessage by
            // default logs a no-receiver error.
            foreach (Behaviour b in components.OfType<Behaviour>().ToList())
            {
                for (Type t = b.GetType(); t != null; t = t.BaseType)
                {
                    MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == methodName
                        && (x.GetParameters().Length == 0 || x.GetParameters().Length == 1 && (value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value))));
                    if (m != null)
                    {
                        Engine.Call(b, m, m.GetParameters().Length == 0 ? null : new[] { value });
                        break;
                    }
                }
            }
        }
    }
}
