// Stand-in for Unity's uGUI (UnityEngine.UI): Graphic/Text/Image, Button, Toggle (+ToggleGroup for the host's tab groups),
// Slider, GraphicRaycaster.
// No drawing. A click (OnPointerClick, called by the host) acts as Unity's does: only when the control is active,
// interactable and its nearest GraphicRaycaster (if any) is enabled.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        [SerializeField] Material m_Material;
        /// <summary>
        /// This returns null while no material is set, whereas Unity's Graphic.material falls back
        /// to defaultMaterial.
        /// </summary>
        public virtual Material material { get { return m_Material; } set { m_Material = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        // Unity 的点击: 物体激活, 可交互, 所在画布的射线检测开启
        protected bool Clickable()
        {
            // CanvasGroup settings are ignored here. In Unity a Selectable is also not
            // interactable under a parent CanvasGroup whose interactable is off.
            if (!IsActive() || !interactable) return false;
            var raycaster = GetComponentInParent<GraphicRaycaster>();
            return raycaster == null || raycaster.isActiveAndEnabled;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!Clickable()) return;
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;

        public ToggleGroup group
        {
            get { return m_Group; }
            set { m_Group = value; if (m_Group != null && m_IsOn) m_Group.NotifyToggleOn(this); }
        }

        // 和 Unity 一样: 值改变时才发出 onValueChanged
        public bool isOn { get { return m_IsOn; } set { Set(value); } }

        // 和 Unity 的 Toggle.Set 相同: 组里不允许全关时, 关掉唯一开着的会保持开
        void Set(bool value)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive() && (m_IsOn || (!m_Group.allowSwitchOff && m_Group.OnlyOn(this))))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this);
            }
            onValueChanged.Invoke(m_IsOn);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!Clickable()) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;

        IEnumerable<Toggle> Members()
        {
            foreach (var t in Object.FindObjectsOfType<Toggle>())
                if (t.group == this) yield return t;
        }
        internal bool OnlyOn(Toggle toggle)
        {
            foreach (var t in Members()) if (t != toggle && t.isOn) return false;
            return true;
        }
        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var t in Members()) if (t != toggle && t.isOn) t.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;

        /// <summary>
        /// This always clamps to 0–1 and raises no event. Unity's Slider clamps to its minValue and
        /// maxValue, rounds when wholeNumbers is set, and fires onValueChanged when the value
        /// changes.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class GraphicRaycaster : UIBehaviour { }
}
