// Stand-in for the Unity engine: Transform and RectTransform, with parent, ordered children and local/world poses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] internal Vector3 localPos;
        [SerializeField] internal Quaternion localRot = Quaternion.identity;
        [SerializeField] internal Vector3 localScl = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        /// <summary>
        /// Enumerates a snapshot of the children, so reparenting inside a loop doesn't change what
        /// it visits; Unity's enumerator reads the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// This is a plain per-axis product of scales; Unity's lossyScale also folds in parent
        /// rotations, so the two differ under a rotated, unevenly scaled parent.
        /// </summary>
        public Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scl = lossyScale;
            bool wasActive = owner.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this); else Engine.RemoveRoot(owner);
            parentT = p;
            if (p != null) p.children.Add(this); else Engine.AddRoot(owner);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(ps.x == 0 ? scl.x : scl.x / ps.x, ps.y == 0 ? scl.y : scl.y / ps.y, ps.z == 0 ? scl.z : scl.z / ps.z);
            }
            if (wasActive != owner.activeInHierarchy) Engine.RefreshActive(owner);
        }

        public void SetSiblingIndex(int i)
        {
            var s = parentT != null ? parentT.children : Engine.RootTransforms();
            s.Remove(this);
            s.Insert(Math.Max(0, Math.Min(i, s.Count)), this);
        }

        /// <summary>Finds a child by name or path; inactive children are found too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.owner.objectName == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 v) => position += rotation * v;
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// This is the same as localPosition here, whereas Unity measures it from the anchor
        /// reference point; rect below likewise assumes a centred pivot and ignores anchors.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 sizeDelta;
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
