// Stand-in for the Unity engine's GameObject: components, activation and the life-cycle calls
// that activation raises.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Kept;
        private Transform m_Transform;

        /// <summary>
        /// Any int is accepted here. Unity allows only layers 0 to 31 and reports an error for
        /// other values.
        /// </summary>
        public int layer;

        public GameObject(string _name = "New Game Object")
        {
            name = _name;
            m_Transform = AddComponent<Transform>();
            EngineLoop.Objects.Add(this);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return !m_Destroyed && m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool _value)
        {
            if (m_ActiveSelf == _value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = _value;
            if (wasActive != activeInHierarchy && !EngineLoop.Building)
            {
                Activate(_value);
            }
        }

        /// <summary>
        /// Raises Awake and OnEnable (or OnDisable, stopping coroutines) through the part of the
        /// hierarchy whose state follows this object.
        /// </summary>
        internal void Activate(bool _active)
        {
            if (m_Destroyed || (!m_ActiveSelf && _active))
            {
                return;
            }
            foreach (MonoBehaviour behaviour in m_Components.OfType<MonoBehaviour>().ToList())
            {
                if (_active)
                {
                    if (!behaviour.m_Awoken && !m_Destroyed)
                    {
                        behaviour.m_Awoken = true;
                        EngineLoop.Send(behaviour, "Awake");
                    }
                    if (behaviour.enabled && !m_Destroyed && activeInHierarchy)
                    {
                        EngineLoop.Send(behaviour, "OnEnable");
                    }
                }
                else
                {
                    behaviour.StopAllCoroutines();
                    if (behaviour.enabled && behaviour.m_Awoken)
                    {
                        EngineLoop.Send(behaviour, "OnDisable");
                    }
                }
            }
            foreach (Transform child in m_Transform)
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    child.gameObject.Activate(_active);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(System.Type _type)
        {
            Component component = (Component)System.Activator.CreateInstance(_type, true);
            component.m_GameObject = this;
            // Any Transform type added here replaces the current one. Unity does that only for a
            // RectTransform, and refuses a second plain Transform by returning null.
            if (component is Transform transform)
            {
                if (m_Transform != null)
                {
                    transform.Adopt(m_Transform);
                    m_Components.Remove(m_Transform);
                }
                m_Transform = transform;
                m_Components.Insert(0, component);
                return component;
            }
            m_Components.Add(component);
            EngineLoop.Register(component);
            if (component is MonoBehaviour behaviour && !EngineLoop.Building && activeInHierarchy)
            {
                behaviour.m_Awoken = true;
                EngineLoop.Send(behaviour, "Awake");
                if (behaviour.enabled)
                {
                    EngineLoop.Send(behaviour, "OnEnable");
                }
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            if (activeInHierarchy)
            {
                found.AddRange(m_Components.OfType<T>());
                foreach (Transform child in m_Transform)
                {
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>());
                }
            }
            return found.ToArray();
        }
    }
}
