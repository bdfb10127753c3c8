// Stand-in for Unity's Transform and RectTransform: a parent/child hierarchy whose world position
// and rotation are derived from the parents (scale stays local).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent => parentTransform;

        public Vector3 position
        {
            // Unlike Unity, the parent's scale is not applied here. A child at localPosition (1,
            // 0, 0) under a parent scaled by 2 lies 1 unit from the parent, not 2.
            get => parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        internal void RemoveChild(Transform child) => children.Remove(child);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            Engine.roots.Remove(gameObject);
            if (parent is null)
            {
                if (!gameObject.asset) Engine.roots.Add(gameObject);
            }
            else
            {
                parent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                localRotation = parent is null ? worldRotation : Quaternion.Inverse(parent.rotation) * worldRotation;
            }
        }
    }

    public class RectTransform : Transform
    {
    }
}
