// Stand-in for UnityEngine.Transform and RectTransform (Unity engine): the hierarchy with local/world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 up => rotation * Vector3.up;
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        internal Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform is null ? q : parentTransform.TransformPoint(q);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (!(parentTransform is null)) p = parentTransform.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
        }

        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p is null || p.destroyed) p = null;
            if (ReferenceEquals(p, parentTransform)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScale = p is null ? ws : Divide(ws, p.lossyScale);
            }
            Host.Refresh(go);
        }

        public void SetAsLastSibling()
        {
            parentTransform?.children.Remove(this);
            parentTransform?.children.Add(this);
        }

        /// <summary>
        /// Names missing along the path are created as new child objects, so this never returns
        /// null. Unity's Find returns null when no child matches.
        /// </summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
                t = t.children.Find(c => c.name == part) ?? new GameObject(part, t).transform;
            return t;
        }
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        /// <summary>
        /// Here just the x and y of localPosition; Unity measures it from the anchors and pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta { get; set; }
    }
}
