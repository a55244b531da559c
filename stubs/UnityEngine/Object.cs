// Stand-in for the Unity engine's Object (null once destroyed, Destroy, Instantiate): plain replacement written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // Unity's serializer rules use the [Serializable] / [NonSerialized] marks

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        public HideFlags hideFlags { get; set; }

        internal static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static void Destroy(Object obj, float t = 0f) => Engine.ScheduleDestroy(obj, t);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, position, rotation);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsNull(go))
            {
                // A child's root object is marked here, while Unity applies DontDestroyOnLoad only
                // to root objects or their components and warns for anything else.
                go.transform.root.gameObject.dontDestroy = true;
            }
        }

        // Copies the whole GameObject tree, remaps references into it, then wakes the copy.
        static Object Clone(Object original, Transform parent, Vector3? position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects and components can be copied here, and any other Object, such as a
            // Material, throws, while Unity's Instantiate copies those too.
            if (IsNull(source))
            {
                throw new ArgumentException("Instantiate: the original is null or not a GameObject or Component");
            }
            var map = new Dictionary<Object, Object>();
            var copied = new List<Component>();
            GameObject root = CloneObject(source, map, copied);
            root.name = source.name + "(Clone)";
            copied.ForEach(c => CopyFields(c, map[c], map));
            root.transform.Attach(parent);
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation;
            }
            Engine.Refresh(root);
            return map[original];
        }

        static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map, List<Component> copied)
        {
            var go = new GameObject(source.name) { active = source.active, layer = source.layer };
            Transform st = source.transform, dt = go.transform;
            map[source] = go;
            map[st] = dt;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            ((RectTransform)dt).anchoredPosition = ((RectTransform)st).anchoredPosition;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component copy = go.Attach(c.GetType());
                map[c] = copy;
                if (copy is Behaviour b)
                {
                    b.isEnabled = ((Behaviour)c).isEnabled;
                }
                copied.Add(c);
            }
            st.children.ForEach(child => CloneObject(child.go, map, copied).transform.Attach(dt));
            return go;
        }

        // Public or [SerializeField] fields (every field of the stand-ins' own types) of a serializable type.
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsNotSerialized && CanSerialize(f.FieldType)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == typeof(Object).Assembly))
                    {
                        yield return f;
                    }
                }
            }
        }

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool CanSerialize(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            bool marked = (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly;
            if (t.IsValueType)
            {
                return marked || t.Assembly == typeof(Object).Assembly;
            }
            if (t.IsArray || IsList(t))
            {
                // Nested lists or arrays pass here by recursion, though Unity's serializer does
                // not store a collection of collections.
                return t.IsArray ? t.GetArrayRank() == 1 && CanSerialize(t.GetElementType()) : CanSerialize(t.GetGenericArguments()[0]);
            }
            return marked && !t.IsGenericType && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t);
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
            {
                f.SetValue(target, Copy(f.GetValue(source), f.FieldType, map));
            }
        }

        // Lists and arrays are always new; references into the cloned tree point at the copies.
        static object Copy(object v, Type t, Dictionary<Object, Object> map)
        {
            if (v is Object o)
            {
                return map.TryGetValue(o, out Object c) ? c : o;
            }
            if (t.IsArray || IsList(t))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                object[] items = v == null ? new object[0] : ((IList)v).Cast<object>().Select(x => Copy(x, et, map)).ToArray();
                IList result = t.IsArray ? Array.CreateInstance(et, items.Length) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Length; i++)
                {
                    if (t.IsArray)
                    {
                        result[i] = items[i];
                    }
                    else
                    {
                        result.Add(items[i]);
                    }
                }
                return result;
            }
            // A null plain-class field stays null in the copy here, whereas Unity's serializer
            // gives such a field a fresh instance.
            if (v == null || t.IsValueType || v is string)
            {
                return v;
            }
            object copy = RuntimeHelpers.GetUninitializedObject(v.GetType());
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
