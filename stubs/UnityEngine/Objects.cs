// Stand-in for part of the Unity engine: Object, GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal int m_Id;
        internal bool m_Destroyed;
        string m_Name = "";

        public Object() { m_Id = ++Engine.nextId; }

        public virtual string name { get => m_Name; set => m_Name = value ?? ""; }
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => o is null || o.m_Destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => m_Id;

        #region Instantiate, Destroy, Find
        /// <summary>A clone at the original's world pose, at the scene root.</summary>
        public static T Instantiate<T>(T original) where T : Object => Serializer.Instantiate(original);

        /// <summary>Destroyed at the end of the current frame (at once when called outside a frame).</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj, false);
        public static void DestroyObject(Object obj) => Engine.Destroy(obj, false);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Given a child object, this marks the child's root to be kept. Unity applies this
            // only to root objects and warns when handed a child.
            if (go) go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.Loaded(type)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object o in Engine.Loaded(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
        #endregion
    }

    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true, m_DontDestroy, m_Prefab;
        string m_Tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Engine.gameObjects.Add(this);
            m_Transform = (Transform)AddRaw(typeof(Transform));
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is taken as a tag here, and null becomes "Untagged". Unity throws when the
        /// tag is not defined in the project.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
        public bool CompareTag(string tag) => m_Tag == tag;

        public bool activeSelf => m_Active;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_Active) return false;
                return true;
            }
        }

        /// <summary>Active in the hierarchy, not destroyed and not part of a prefab: gets messages and is found.</summary>
        internal bool IsLive
        {
            get
            {
                if (m_Destroyed) return false;
                for (Transform t = m_Transform; ; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_Active) return false;
                    if (t.m_Parent is null) return !t.m_GameObject.m_Prefab;
                }
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            Engine.Refresh(this);
        }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Serializer.New(type);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.Register(c);
            return c;
        }

        /// <summary>Swaps the plain Transform for a RectTransform, keeping pose, parent and children.</summary>
        internal RectTransform UseRectTransform()
        {
            if (m_Transform is RectTransform rt0) return rt0;
            Transform old = m_Transform;
            var rt = new RectTransform { m_GameObject = this };
            Engine.Register(rt);
            rt.m_LocalPosition = old.m_LocalPosition; rt.m_LocalRotation = old.m_LocalRotation; rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform c in rt.m_Children) c.m_Parent = rt;
            m_Components[m_Components.IndexOf(old)] = rt;
            old.m_Destroyed = true;
            m_Transform = rt;
            return rt;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        /// <summary>
        /// [RequireComponent] is not acted on here, whereas Unity's AddComponent adds the required
        /// components as well.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return type == typeof(RectTransform) ? UseRectTransform() : m_Transform;
            Component c = AddRaw(type);
            Serializer.FillSerializable(c, 0);
            Engine.Refresh(new List<Component> { c });
            return c;
        }

        #region Component lookups (the type asked or any type derived from it, interfaces too)
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, typeof(T), true, includeInactive, list);
            return list.Count > 0 ? list[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, typeof(T), true, includeInactive, list);
            return list.ToArray();
        }
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                Component c = t.m_GameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default;
        }

        static void Collect<T>(GameObject go, Type type, bool children, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add((T)(object)c);
            if (children)
                foreach (Transform child in go.m_Transform.m_Children)
                    Collect(child.m_GameObject, type, true, includeInactive, list);
        }
        #endregion
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.Refresh(new List<Component> { this });
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_AwakeSent, m_EnableSent, m_StartSent;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
        public void StopAllCoroutines() => Engine.StopCoroutines(this);

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>Unity's serializer, as far as AddComponent and Instantiate need it.</summary>
    static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> s_EngineBases = new HashSet<Type>
            { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };

        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
            && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;

        static bool IsSerializableType(Type t)
        {
            // Every value type passes this test, while Unity serializes primitives, enums and its
            // own structs but skips custom structs not marked [Serializable].
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsSerializableClass(t)) return true;
            // Nested collections such as arrays of arrays or lists of lists pass the recursion
            // here, though Unity does not serialize them.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(t.GetGenericArguments()[0]);
        }

        /// <summary>Public or [SerializeField] instance fields, not [NonSerialized], of types Unity serializes.</summary>
        static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && !s_EngineBases.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType))
                        list.Add(f);
            return s_Fields[type] = list.ToArray();
        }

        internal static void FillSerializable(object obj, int depth)
        {
            // This cut-off for nested serializable instances is shallower than Unity's
            // serialization depth limit of ten.
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(obj.GetType()))
                if (IsSerializableClass(f.FieldType) && f.GetValue(obj) == null)
                {
                    object inst = New(f.FieldType);
                    FillSerializable(inst, depth + 1);
                    f.SetValue(obj, inst);
                }
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)New(v.GetType());
                    foreach (object e in l) nl.Add(CopyValue(e, map, depth));
                    return nl;
            }
            if (v.GetType().IsValueType) return v;
            if (depth > 7) return null;
            object copy = New(v.GetType());
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        internal static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject or a Component can be cloned here. For any other Object the cast
            // gives null and this line throws, while Unity also clones other kinds of Object.
            GameObject src = original as GameObject ?? (original as Component).gameObject;

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, map, 0);
            root.name = src.name + "(Clone)";

            root.transform.m_LocalPosition = src.transform.position;
            root.transform.m_LocalRotation = src.transform.rotation;
            Engine.Refresh(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, m_Active = src.m_Active };
            map[src] = go;
            Transform st = src.transform, t = src.transform is RectTransform ? go.UseRectTransform() : go.transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform srt) ((RectTransform)t).anchoredPosition = srt.anchoredPosition;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component nc = go.AddRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                map[c] = nc;
            }
            foreach (Transform child in st.m_Children)
                CloneTree(child.gameObject, map).transform.SetParentRaw(t, false);
            return go;
        }
    }
}
