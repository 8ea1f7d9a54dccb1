// Stand-in for UnityEngine.Object (Unity engine): plain .NET replacement so the game's scripts run off-engine.
// A destroyed object compares equal to null; Instantiate copies a GameObject tree with its components the way the
// engine's serializer does (public and [SerializeField] fields; references inside the tree point to the copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal bool destroyed;
        string objName = "";
        readonly int id = ++nextId;

        public string name
        {
            get { var c = this as Component; return c != null && c.go != null ? c.go.name : objName; }
            set { var c = this as Component; if (c != null && c.go != null) c.go.name = value; else objName = value; }
        }

        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }

        static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (Alive(obj)) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            // Given a child object, this stub moves its whole root hierarchy with no message,
            // while Unity logs a warning because DontDestroyOnLoad only works on root GameObjects
            // or components on them.
            if (go != null) go.transform.root.gameObject.sceneName = Engine.DontDestroyScene;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in Engine.Each(type)) return o;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.FindAll(type).ToArray(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray(); }

        public static Object Instantiate(Object original) { return Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation); }

        // ---- copying ----
        static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (srcGo == null)
            {
                var copy = (Object)New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.objName = original.objName + "(Clone)";
                return copy;
            }
            Engine.deferAwake++;
            GameObject root;
            try
            {
                root = CopyTree(srcGo, null, map);
                root.name = srcGo.name + "(Clone)";
                root.transform.position = pos ?? srcGo.transform.position;
                root.transform.rotation = rot ?? srcGo.transform.rotation;
                foreach (var pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            finally { Engine.EndDefer(); }
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false);
            go.tag = src.tag; go.layer = src.layer; go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            var st = src.transform;
            if (st.GetType() != typeof(Transform)) go.ReplaceTransform(st.GetType());
            var t = go.transform;
            map[st] = t;
            CopyFields(st, t, map);
            if (parent != null) t.SetParent(parent, false);
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)New(c.GetType());
                var b = c as Behaviour;
                if (b != null) ((Behaviour)nc).enabledFlag = b.enabledFlag;
                go.Attach(nc);
                map[c] = nc;
            }
            go.MakeLive();
            foreach (Transform child in st) CopyTree(child.gameObject, t, map);
            return go;
        }

        internal static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // Engine-made types (this assembly) copy all their state; game types copy what the engine would serialize.
        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
        {
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform)) break;
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engine && !Serialized(f)) continue;
                    object v = CopyValue(f.GetValue(src), engine, map, depth);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        static readonly object Skip = new object();

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) return false;
            var t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            return !typeof(Delegate).IsAssignableFrom(t) && (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (!t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0));
        }

        static object CopyValue(object v, bool engine, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            object m;
            if (v is Object) return map.TryGetValue(v, out m) ? m : v;
            var d = v as Delegate;
            if (d != null)
            {
                Delegate r = null;
                foreach (var p in d.GetInvocationList())
                    r = Delegate.Combine(r, p.Target != null && map.TryGetValue(p.Target, out m) ? Delegate.CreateDelegate(p.GetType(), m, p.Method) : p);
                return r;
            }
            if (depth > 10) return engine ? v : Skip;
            var a = v as Array;
            if (a != null && a.Rank == 1)
            {
                var et = a.GetType().GetElementType();
                if (et.IsValueType || et == typeof(string)) return a.Clone();
                var na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), engine, map, depth + 1), i);
                return na;
            }
            var t = v.GetType();
            if (v is IList && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, engine, map, depth + 1));
                return nl;
            }
            if (engine && v is IDictionary && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in (IDictionary)v) nd[e.Key] = CopyValue(e.Value, true, map, depth + 1);
                return nd;
            }
            if ((t.Attributes & TypeAttributes.Serializable) != 0 && !(v is Array))
            {
                var copy = New(t);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return engine ? v : Skip;
        }
    }
}
