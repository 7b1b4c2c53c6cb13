// Stand-in for the Unity engine's UI widgets and events: they keep their state and raise their
// listeners; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 _arg0);

    public class UnityEvent
    {
        private List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction _call) { m_Listeners.Add(_call); }
        public void Invoke() { m_Listeners.ToList().ForEach(l => EngineLoop.Guard(() => l())); }
    }

    public class UnityEvent<T0>
    {
        private List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> _call) { m_Listeners.Add(_call); }
        public void Invoke(T0 _arg0) { m_Listeners.ToList().ForEach(l => EngineLoop.Guard(() => l(_arg0))); }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        public ToggleGroup group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        [SerializeField] private bool m_IsOn;

        /// <summary>
        /// Turning one on turns the rest of its group off; a group that may not be all off keeps
        /// its last toggle on.
        /// </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                if (group != null && isActiveAndEnabled && (m_IsOn || (!group.allowSwitchOff && !group.Toggles.Any(t => t.m_IsOn))))
                {
                    m_IsOn = true;
                    group.Toggles.Where(t => t != this).ToList().ForEach(t => t.isOn = false);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;

        internal IEnumerable<Toggle> Toggles
        {
            get { return EngineLoop.Behaviours.OfType<Toggle>().Where(t => t.group == this && t.isActiveAndEnabled); }
        }

        public void SetAllTogglesOff()
        {
            bool allow = allowSwitchOff;
            allowSwitchOff = true;
            Toggles.ToList().ForEach(t => t.isOn = false);
            allowSwitchOff = allow;
        }
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        [SerializeField] private float m_Value;

        public float value
        {
            get { return m_Value; }
            set
            {
                float clamped = System.Math.Clamp(value, minValue, maxValue);
                if (clamped != m_Value)
                {
                    m_Value = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
        public Graphic placeholder;
    }

    /// <summary>
    /// The content is a child of the viewport; its normalized position is measured in the
    /// viewport's space, as the engine does.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public bool inertia = true;
        public MovementType movementType = MovementType.Elastic;

        public Vector2 normalizedPosition
        {
            get { return new Vector2(GetNormalized(0), GetNormalized(1)); }
            set
            {
                SetNormalized(0, value.x);
                SetNormalized(1, value.y);
            }
        }

        private float GetNormalized(int _axis)
        {
            // Sizes come from the content's and viewport's rects with their scales ignored. Unity
            // instead measures the content's bounds in the viewport's space with scale applied.
            float view = viewport.rect.position[_axis], contentMin = ContentMin(_axis);
            float hidden = content.rect.size[_axis] - viewport.rect.size[_axis];
            return System.Math.Abs(hidden) < 1e-3f ? (view > contentMin ? 1 : 0) : (view - contentMin) / hidden;
        }

        private void SetNormalized(int _axis, float _value)
        {
            float hidden = content.rect.size[_axis] - viewport.rect.size[_axis];
            float shift = (viewport.rect.position[_axis] - _value * hidden) - ContentMin(_axis);
            if (System.Math.Abs(shift) > 0.01f)
            {
                Vector3 position = content.localPosition;
                position[_axis] += shift;
                content.localPosition = position;
            }
        }

        private float ContentMin(int _axis)
        {
            return content.localPosition[_axis] + content.rect.position[_axis];
        }
    }

    /// <summary>
    /// Lays its active children out in a row at the end of each frame and sizes itself to them.
    /// </summary>
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();

        /// <summary>
        /// There is no spacing between children, no top or bottom padding and no child alignment,
        /// and each child keeps its y. Unity's group has spacing and places children on both axes.
        /// </summary>
        private void LateUpdate()
        {
            RectTransform rect = (RectTransform)transform;
            List<RectTransform> children = rect.Cast<RectTransform>().Where(c => c.gameObject.activeSelf).ToList();
            float width = padding.left + padding.right + children.Sum(c => c.sizeDelta.x);
            rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);
            float x = rect.rect.x + padding.left;
            foreach (RectTransform child in children)
            {
                child.localPosition = new Vector3(x + child.pivot.x * child.sizeDelta.x, child.localPosition.y, child.localPosition.z);
                x += child.sizeDelta.x;
            }
        }
    }
}
