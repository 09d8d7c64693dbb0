// Stand-in for the Unity engine (UnityEngine): Transform (a parent chain of local position,
// rotation and scale) and RectTransform (a plain 2D layout: size from sizeDelta, pivot at the centre).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        public Vector3 localPosition { get; set; } = new Vector3(0f, 0f, 0f);
        public Quaternion localRotation { get; set; } = new Quaternion(0f, 0f, 0f, 1f);
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            get
            {
                Vector3 p = localPosition;
                for (Transform t = _parent; t != null; t = t._parent)
                {
                    p = t.ToParent(p);
                }
                return p;
            }
            set { localPosition = _parent != null ? _parent.FromWorld(value) : value; }
        }

        public Quaternion rotation
        {
            get
            {
                Quaternion q = localRotation;
                for (Transform t = _parent; t != null; t = t._parent)
                {
                    q = Mul(t.localRotation, q);
                }
                return q;
            }
            set { localRotation = _parent != null ? Mul(Inverse(_parent.rotation), value) : value; }
        }

        internal Vector3 LossyScale
        {
            get
            {
                Vector3 s = localScale;
                for (Transform t = _parent; t != null; t = t._parent)
                {
                    s = new Vector3(s.x * t.localScale.x, s.y * t.localScale.y, s.z * t.localScale.z);
                }
                return s;
            }
        }

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];
        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();
        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (Transform t = p; t != null; t = t._parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("SetParent: a transform can't become its own descendant");
                    return;
                }
            }
            if (ReferenceEquals(p, _parent))
            {
                return;
            }
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy && go.IsLive;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = LossyScale;
            Attach(p);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 s = p != null ? p.LossyScale : new Vector3(1f, 1f, 1f);
                localScale = new Vector3(Div(worldScale.x, s.x), Div(worldScale.y, s.y), Div(worldScale.z, s.z));
            }
            bool nowActive = go.activeInHierarchy && go.IsLive;
            if (nowActive && !wasActive)
            {
                Engine.ActivateTree(go);
            }
            else if (wasActive && !nowActive)
            {
                Engine.DeactivateTree(go);
            }
        }

        // Moves under a new parent (appended last) with no message and no change of local values.
        internal void Attach(Transform p_parent)
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            _parent = p_parent;
            if (p_parent != null)
            {
                p_parent._children.Add(this);
            }
        }

        internal virtual void CopyLocal(Transform p_source)
        {
            localPosition = p_source.localPosition;
            localRotation = p_source.localRotation;
            localScale = p_source.localScale;
        }

        private Vector3 ToParent(Vector3 p)
        {
            Vector3 r = Rotate(localRotation, new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z));
            return new Vector3(r.x + localPosition.x, r.y + localPosition.y, r.z + localPosition.z);
        }

        private Vector3 FromWorld(Vector3 w)
        {
            Vector3 p = _parent != null ? _parent.FromWorld(w) : w;
            p = Rotate(Inverse(localRotation), new Vector3(p.x - localPosition.x, p.y - localPosition.y, p.z - localPosition.z));
            return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
        }

        private static float Div(float a, float b) => b == 0f ? 0f : a / b;

        internal static Quaternion Mul(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        private static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n == 0f)
            {
                return new Quaternion(0f, 0f, 0f, 1f);
            }
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        private static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            // v + 2w (u x v) + 2 u x (u x v), u the vector part of q
            float cx = q.y * v.z - q.z * v.y, cy = q.z * v.x - q.x * v.z, cz = q.x * v.y - q.y * v.x;
            float dx = q.y * cz - q.z * cy, dy = q.z * cx - q.x * cz, dz = q.x * cy - q.y * cx;
            return new Vector3(v.x + 2f * (q.w * cx + dx), v.y + 2f * (q.w * cy + dy), v.z + 2f * (q.w * cz + dz));
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Read and written here as the x and y of localPosition. In Unity, anchoredPosition is the
        /// pivot's offset from the anchor reference point, so the two match only when that point
        /// lies on the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        /// <summary>
        /// This rect is always sizeDelta centred on the origin, as if the pivot were at the middle
        /// and the anchors were collapsed to one point. In Unity, the rect's position follows the
        /// pivot, and its size also includes how far the anchors spread over the parent.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);

        // The right/top edge; setting it keeps the left/bottom edge where it is.
        public Vector2 offsetMax
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector2(a.x + sizeDelta.x / 2f, a.y + sizeDelta.y / 2f);
            }
            set
            {
                Vector2 a = anchoredPosition;
                float minX = a.x - sizeDelta.x / 2f, minY = a.y - sizeDelta.y / 2f;
                sizeDelta = new Vector2(value.x - minX, value.y - minY);
                anchoredPosition = new Vector2(minX + sizeDelta.x / 2f, minY + sizeDelta.y / 2f);
            }
        }

        internal override void CopyLocal(Transform p_source)
        {
            base.CopyLocal(p_source);
            RectTransform r = p_source as RectTransform;
            if (r != null)
            {
                sizeDelta = r.sizeDelta;
            }
        }
    }
}
