// Stand-in for the Unity engine's Transform and RectTransform: a parent, children and a local
// position, rotation and scale, from which the world values are worked out.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        internal Transform Root => parentTransform == null ? this : parentTransform.Root;

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                return new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
            }
        }

        /// <summary>
        /// Keeps the world position, rotation and scale, as Unity does by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool wasLive = Engine.Live(gameObject);
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = pos;
            rotation = rot;
            Vector3 p = newParent == null ? Vector3.one : newParent.lossyScale;
            localScl = new Vector3(scale.x / p.x, scale.y / p.y, scale.z / p.z);
            Engine.Refresh(gameObject, wasLive);
        }

        public Vector3 localPosition
        {
            get => localPos;
            set => localPos = value;
        }

        public Quaternion localRotation
        {
            get => localRot;
            set => localRot = value;
        }

        public Vector3 localScale
        {
            get => localScl;
            set => localScl = value;
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null)
                    return localPos;
                Vector3 s = parentTransform.lossyScale;
                return parentTransform.position + parentTransform.rotation * new Vector3(s.x * localPos.x, s.y * localPos.y, s.z * localPos.z);
            }
            set
            {
                if (parentTransform == null)
                {
                    localPos = value;
                    return;
                }
                Vector3 s = parentTransform.lossyScale;
                Vector3 p = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                localPos = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 up => rotation * Vector3.up;

        /// <summary>
        /// This object and those below it, active ones only unless asked.
        /// </summary>
        internal IEnumerable<Transform> Subtree(bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
                return Enumerable.Empty<Transform>();
            return new[] { this }.Concat(children.ToArray().SelectMany(c => c.Subtree(includeInactive)));
        }
    }

    /// <summary>
    /// Only sizeDelta is kept, as a plain field with no effect on layout, while Unity's
    /// RectTransform also has anchors and a pivot and works out its rect from them.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
