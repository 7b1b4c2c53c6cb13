// Stand-in for the Unity engine's Transform and RectTransform: position, scale and parenting;
// rotation is kept, not used in maths.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Vector3 m_LocalPosition;
        private Vector3 m_LocalScale = Vector3.one;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Transform m_Parent;
        private List<Transform> m_Children = new List<Transform>();

        internal void Adopt(Transform _old)
        {
            m_LocalPosition = _old.m_LocalPosition;
            m_LocalScale = _old.m_LocalScale;
            m_LocalRotation = _old.m_LocalRotation;
            m_Children = _old.m_Children;
            foreach (Transform child in m_Children)
            {
                child.m_Parent = this;
            }
            if (_old.m_Parent != null)
            {
                _old.m_Parent.m_Children[_old.m_Parent.m_Children.IndexOf(_old)] = this;
                m_Parent = _old.m_Parent;
            }
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Quaternion rotation
        {
            // Rotations are combined by adding Euler angles, where Unity multiplies quaternions.
            // The two agree for turns about a single axis.
            get { return m_Parent == null ? m_LocalRotation : Quaternion.Euler(m_Parent.rotation.eulerAngles + m_LocalRotation.eulerAngles); }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Euler(value.eulerAngles - m_Parent.rotation.eulerAngles); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return m_Parent == null ? this : m_Parent.root; }
        }

        public void SetParent(Transform _parent, bool _worldPositionStays = true)
        {
            Vector3 world = position;
            m_Parent?.m_Children.Remove(this);
            m_Parent = _parent;
            _parent?.m_Children.Add(this);
            if (_worldPositionStays)
            {
                position = world;
            }
        }

        public Vector3 TransformPoint(Vector3 _point)
        {
            // The point is scaled and offset but not rotated, unlike Unity's TransformPoint, which
            // also rotates it. InverseTransformPoint undoes only this scale and offset.
            return position + Vector3.Scale(lossyScale, _point);
        }

        public Vector3 InverseTransformPoint(Vector3 _point)
        {
            Vector3 scale = lossyScale;
            Vector3 local = _point - position;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(m_Children).GetEnumerator();
        }
    }

    /// <summary>
    /// anchoredPosition is the local position's x and y: the anchors are taken at the parent's
    /// pivot.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }
    }
}
