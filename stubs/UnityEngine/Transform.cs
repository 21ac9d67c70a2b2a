// Stand-in for UnityEngine's Transform and RectTransform (Unity is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Mimics Unity's transform hierarchy. Each transform keeps its parent and a list of children,
    /// works out world position, rotation and scale from its ancestors, and reports each
    /// reparenting to SceneLoop.
    /// </summary>
    public enum Space { World, Self }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentField;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentField;
            set => SetParent(value, true);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>
        /// This is internal here, while Unity exposes lossyScale publicly. It multiplies the local
        /// scales up the chain component by component.
        /// </summary>
        internal Vector3 lossyScale
        {
            get
            {
                var s = localScale;
                for (var p = parentField; p != null; p = p.parentField)
                    s = Vector3.Scale(s, p.localScale);
                return s;
            }
        }

        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.position + parentField.rotation * Vector3.Scale(parentField.lossyScale, localPosition);
            set
            {
                if (parentField == null) { localPosition = value; return; }
                var s = parentField.lossyScale;
                var v = Quaternion.Inverse(parentField.rotation) * (value - parentField.position);
                localPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
            }
        }

        public Quaternion rotation
        {
            get => parentField == null ? localRotation : parentField.rotation * localRotation;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var g = gameObject;
            bool was = g.activeInHierarchy;
            var pos = position;
            var rot = rotation;
            var scale = lossyScale;
            Attach(parent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            SceneLoop.Reparented(g, was);
        }

        internal void Attach(Transform parent)
        {
            if (parentField != null) parentField.children.Remove(this);
            else SceneLoop.roots.Remove(gameObject);
            parentField = parent;
            if (parent != null) parent.children.Add(this);
            else if (gameObject.inScene) SceneLoop.roots.Add(gameObject);
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// This maps straight onto the x and y of localPosition and ignores anchors and pivot.
        /// Unity measures anchoredPosition from those.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
