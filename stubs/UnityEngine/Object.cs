// Stand-in for the Unity engine's Object: null semantics for destroyed objects, Instantiate,
// Destroy, DontDestroyOnLoad and FindObjectOfType.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        private string m_Name;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public static bool operator ==(Object _a, Object _b)
        {
            bool aNull = IsNull(_a), bNull = IsNull(_b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b)
        {
            return !(_a == _b);
        }

        public static implicit operator bool(Object _object)
        {
            return !IsNull(_object);
        }

        private static bool IsNull(Object _object)
        {
            return ReferenceEquals(_object, null) || _object.m_Destroyed;
        }

        public override bool Equals(object _other)
        {
            return _other is Object other ? this == other : _other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T _original, Transform _parent) where T : Object
        {
            return Clone(_original, _parent, null);
        }

        public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation) where T : Object
        {
            return Clone(_original, null, go =>
            {
                go.transform.position = _position;
                go.transform.rotation = _rotation;
            });
        }

        public static void Destroy(Object _object, float _delay = 0f)
        {
            if (_object)
            {
                EngineLoop.After(_delay, () => EngineLoop.DestroyNow(_object));
            }
        }

        public static void DontDestroyOnLoad(Object _target)
        {
            GameObject go = _target is Component component ? component.gameObject : (GameObject)_target;
            // This marks the root of the hierarchy even when the target is a child. Unity only
            // keeps root objects, and for a child it warns and does nothing.
            go.transform.root.gameObject.m_Kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.Objects.ToList())
            {
                if (go.activeInHierarchy)
                {
                    T found = go is T self ? self : go.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Clones the original's hierarchy with its components and serialized values; references
        /// inside the hierarchy point at the clone's counterparts. Awake and OnEnable run after.
        /// </summary>
        private static T Clone<T>(T _original, Transform _parent, System.Action<GameObject> _place) where T : Object
        {
            GameObject source = _original is Component c ? c.gameObject : (GameObject)(Object)_original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool building = EngineLoop.Building;
            EngineLoop.Building = true;
            GameObject clone = CloneObject(source, map);
            clone.name = source.name + "(Clone)";
            if (_parent != null)
            {
                clone.transform.SetParent(_parent, false);
            }
            _place?.Invoke(clone);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            EngineLoop.Building = building;
            if (!building)
            {
                clone.Activate(clone.activeInHierarchy);
            }
            return (T)map[_original];
        }

        private static GameObject CloneObject(GameObject _source, Dictionary<Object, Object> _map)
        {
            GameObject go = new GameObject(_source.name);
            go.layer = _source.layer;
            go.m_ActiveSelf = _source.m_ActiveSelf;
            _map[_source] = go;
            if (_source.transform is RectTransform sourceRect)
            {
                RectTransform rect = go.AddComponent<RectTransform>();
                rect.anchorMin = sourceRect.anchorMin;
                rect.anchorMax = sourceRect.anchorMax;
                rect.pivot = sourceRect.pivot;
                rect.sizeDelta = sourceRect.sizeDelta;
            }
            go.transform.localPosition = _source.transform.localPosition;
            go.transform.localRotation = _source.transform.localRotation;
            go.transform.localScale = _source.transform.localScale;
            _map[_source.transform] = go.transform;
            foreach (Component component in _source.m_Components)
            {
                if (!(component is Transform))
                {
                    _map[component] = go.AddComponent(component.GetType());
                }
            }
            foreach (Transform child in _source.transform)
            {
                CloneObject(child.gameObject, _map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        private static void CopyFields(Object _from, Object _to, Dictionary<Object, Object> _map)
        {
            for (System.Type type = _from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        field.SetValue(_to, CopyValue(field.GetValue(_from), _map));
                    }
                }
            }
        }

        private static object CopyValue(object _value, Dictionary<Object, Object> _map)
        {
            if (_value is Object unityObject)
            {
                return _map.TryGetValue(unityObject, out Object mapped) ? mapped : unityObject;
            }
            if (_value is IList list && _value.GetType().IsGenericType)
            {
                IList copy = (IList)System.Activator.CreateInstance(_value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, _map));
                }
                return copy;
            }
            if (_value is Material[] materials)
            {
                return materials.Clone();
            }
            // Unity's Instantiate gives the clone its own copies of serialized arrays and
            // serializable class instances. Here only generic lists and Material arrays are
            // copied; other arrays and plain objects stay shared with the original.
            return _value;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute
    {
    }

    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string _header)
        {
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : System.Attribute
    {
        /// <summary>
        /// The required type is discarded here. Unity keeps it and adds that component whenever
        /// this one is added.
        /// </summary>
        public RequireComponent(System.Type _type)
        {
        }
    }
}
