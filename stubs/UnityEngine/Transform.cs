// Stand-in for the engine's Transform and RectTransform: a parent/child tree with local position,
// rotation (Euler angles; 2D code turns about z) and scale, and the world values derived from them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        Vector3 _localPosition;
        Vector3 _localEuler;
        Vector3 _localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        // Looks up a direct child by name, or a path of names separated by '/'.
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part && !child.gameObject.destroyed)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        internal void SetParent(Transform parent, bool worldPositionStays)
        {
            if (_parent == parent) return;
            Vector3 position = this.position;
            float rotation = WorldAngle;
            Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this);
            _parent = parent;
            if (parent != null) parent.children.Add(this);
            if (worldPositionStays)
            {
                this.position = position;
                _localEuler.z = rotation - (parent != null ? parent.WorldAngle : 0);
                Vector3 parentScale = parent != null ? parent.lossyScale : Vector3.one;
                _localScale = new Vector3(Div(scale.x, parentScale.x), Div(scale.y, parentScale.y), Div(scale.z, parentScale.z));
            }
            bool isActive = gameObject.activeInHierarchy;
            if (isActive && !wasActive) PlayerLoop.Activated(gameObject);
            else if (!isActive && wasActive) PlayerLoop.Deactivated(gameObject);
        }

        static float Div(float a, float b)
        {
            return b == 0 ? a : a / b;
        }

        internal void Detach()
        {
            if (_parent != null) _parent.children.Remove(this);
            _parent = null;
        }

        public void SetAsLastSibling()
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Add(this);
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 eulerAngles
        {
            // Only z is combined with the parents' rotations, while x and y stay local. Unity
            // composes full 3D rotations.
            get { return new Vector3(_localEuler.x, _localEuler.y, Normalize(WorldAngle)); }
            set
            {
                _localEuler = new Vector3(value.x, value.y, value.z - (_parent != null ? _parent.WorldAngle : 0));
            }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
            set { eulerAngles = value.eulerAngles; }
        }

        internal float WorldAngle
        {
            get { return _localEuler.z + (_parent != null ? _parent.WorldAngle : 0); }
        }

        internal Vector3 lossyScale
        {
            get
            {
                if (_parent == null) return _localScale;
                Vector3 p = _parent.lossyScale;
                return new Vector3(_localScale.x * p.x, _localScale.y * p.y, _localScale.z * p.z);
            }
        }

        public Vector3 position
        {
            get { return _parent != null ? _parent.TransformPoint(_localPosition) : _localPosition; }
            set { _localPosition = _parent != null ? _parent.InverseTransformPoint(value) : value; }
        }

        public Vector3 right
        {
            get { return Rotate(Vector3.right, WorldAngle); }
        }

        public Vector3 up
        {
            get { return Rotate(Vector3.up, WorldAngle); }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 scaled = new Vector3(position.x * _localScale.x, position.y * _localScale.y, position.z * _localScale.z);
            Vector3 local = Rotate(scaled, _localEuler.z) + _localPosition;
            return _parent != null ? _parent.TransformPoint(local) : local;
        }

        internal Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 local = _parent != null ? _parent.InverseTransformPoint(position) : position;
            Vector3 unrotated = Rotate(local - _localPosition, -_localEuler.z);
            return new Vector3(Div(unrotated.x, _localScale.x), Div(unrotated.y, _localScale.y), Div(unrotated.z, _localScale.z));
        }

        public void Rotate(Vector3 eulers)
        {
            _localEuler = _localEuler + eulers;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            // This only turns about z: the axis counts as +z or -z by the sign of its z. Unity
            // turns about the given axis.
            float turn = axis.z >= 0 ? angle : -angle;
            position = Rotate(position - point, turn) + point;
            _localEuler.z += turn;
        }

        internal static Vector3 Rotate(Vector3 v, float degrees)
        {
            float rad = degrees * Mathf.Deg2Rad;
            float cos = (float)System.Math.Cos(rad);
            float sin = (float)System.Math.Sin(rad);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }

        static float Normalize(float angle)
        {
            angle %= 360f;
            return angle < 0 ? angle + 360f : angle;
        }

        internal void CopyLocalTo(Transform other)
        {
            other._localPosition = _localPosition;
            other._localEuler = _localEuler;
            other._localScale = _localScale;
            RectTransform from = this as RectTransform;
            RectTransform to = other as RectTransform;
            if (from != null && to != null)
            {
                to.sizeDelta = from.sizeDelta;
                to.anchoredPosition = from.anchoredPosition;
            }
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get; set; }

        public Rect rect
        {
            // The rect is centred on the origin with sizeDelta as its size. Unity gives this only
            // when the anchors meet at one point and the pivot is at the centre.
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }
    }
}
