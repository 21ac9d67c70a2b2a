// Stand-in for UnityEngine's Object (Unity is not available here): names, identity, the Unity
// "== null" for destroyed objects, Instantiate (deep clone of a hierarchy) and Destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;

        public virtual string name { get; set; } = "";

        public int GetInstanceID() => id;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public override bool Equals(object other) => other == null ? IsNull(this) : ReferenceEquals(this, other);

        public override int GetHashCode() => id;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, false, default, default);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, false, default, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, true, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Clone(original, parent, true, position, rotation);

        /// <summary>
        /// Destruction takes effect at once, so == null is true right after the call; Unity waits
        /// until the end of the current frame, and only DestroyImmediate acts at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) SceneLoop.DestroyGameObject(go);
            else if (obj is Component c) SceneLoop.DestroyComponent(c);
            else obj.destroyed = true;
        }

        public static void DestroyImmediate(Object obj) => Destroy(obj);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in SceneLoop.SceneObjects)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) return g;
                foreach (var c in go.components)
                    if (c is T t) return t;
            }
            return null;
        }

        static T Clone<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Assets such as ScriptableObjects: a copy of their serialized fields.
                var copy = (Object)Serialization.NewInstance(original.GetType());
                foreach (var f in Serialization.Fields(original.GetType()))
                    f.SetValue(copy, Serialization.Copy(f.GetValue(original), f.FieldType, o => o, 0));
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CloneTree(source, map, pairs);
            foreach (var (from, to) in pairs)
            {
                if (from is Behaviour b) ((Behaviour)to).enabledField = b.enabledField;
                foreach (var f in Serialization.Fields(from.GetType()))
                    f.SetValue(to, Serialization.Copy(f.GetValue(from), f.FieldType, o => map.TryGetValue(o, out var m) ? m : o, 0));
            }
            root.name = source.name + "(Clone)";
            if (parent != null) root.transform.Attach(parent);
            if (placed)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            // A copy with no parent gets Awake and OnEnable only once SceneLoop.Load has run, and
            // one under a parent only if that parent is in the scene; Unity wakes any active copy
            // at once.
            SceneLoop.Join(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, false);
            go.tag = src.tag;
            go.activeSelfField = src.activeSelfField;
            map[src] = go;
            var st = src.transform;
            var t = go.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            ((RectTransform)t).sizeDelta = ((RectTransform)st).sizeDelta;
            map[st] = t;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = go;
                go.components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var child in st.children)
                CloneTree(child.gameObject, map, pairs).transform.Attach(t);
            return go;
        }
    }
}
