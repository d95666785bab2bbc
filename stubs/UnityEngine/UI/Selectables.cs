// Stand-in for Unity's UI controls (UnityEngine.UI): Selectable, Button, Toggle and ToggleGroup,
// Slider, Dropdown, InputField and ScrollRect keep their values and raise their events; the host
// presses, toggles and types through Press and Type, headless.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        public virtual bool IsInteractable() { return m_Interactable; }

        /// <summary>Makes this the event system's selected object.</summary>
        public virtual void Select()
        {
            var es = EventSystem.current;
            if (es != null)
                es.SetSelectedGameObject(gameObject);
        }

        /// <summary>Called by the event system when this object becomes selected.</summary>
        internal virtual void OnSelected() { }

        /// <summary>Called by the event system when the selection leaves this object.</summary>
        internal virtual void OnDeselected() { }

        /// <summary>True when a pointer click would reach it: active, enabled and interactable.</summary>
        internal bool Clickable() { return IsActive() && IsInteractable(); }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>A pointer click, as the host sends it: selects the button and raises onClick,
        /// only while it is active and interactable. Returns whether it was pressed.</summary>
        public bool Press()
        {
            if (!Clickable())
                return false;
            Select();
            m_OnClick.Invoke();
            return true;
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        [SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public bool isOn { get { return m_IsOn; } set { Set(value); } }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                    m_Group.Unregister(this);
                m_Group = value;
                if (m_Group != null && IsActive())
                    m_Group.Register(this);
            }
        }

        void Set(bool value)
        {
            if (m_IsOn == value)
                return;
            bool inGroup = m_Group != null && m_Group.isActiveAndEnabled && IsActive();
            // The last toggle on in a group that cannot be empty stays on.
            if (!value && inGroup && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this))
                return;
            m_IsOn = value;
            if (value && inGroup)
                m_Group.TurnOthersOff(this);
            m_OnValueChanged.Invoke(m_IsOn);
        }

        /// <summary>A pointer click, as the host sends it: flips isOn while active and interactable.
        /// Returns whether it was pressed.</summary>
        public bool Press()
        {
            if (!Clickable())
                return false;
            Select();
            isOn = !isOn;
            return true;
        }

        void OnEnable()
        {
            if (m_Group != null)
                m_Group.Register(this);
        }

        void OnDisable()
        {
            if (m_Group != null)
                m_Group.Unregister(this);
        }
    }

    /// <summary>Radio behaviour for its toggles: turning one on turns the others off.</summary>
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        [NonSerialized] readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

        internal void Register(Toggle t)
        {
            if (!toggles.Contains(t))
                toggles.Add(t);
        }

        internal void Unregister(Toggle t) { toggles.Remove(t); }

        internal bool AnyOtherOn(Toggle t)
        {
            foreach (var other in toggles)
                if (other != t && other != null && other.isOn)
                    return true;
            return false;
        }

        internal void TurnOthersOff(Toggle t)
        {
            foreach (var other in toggles.ToArray())
                if (other != t && other != null)
                    other.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value); } }
        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>Kept within minValue..maxValue (rounded when wholeNumbers); a change raises onValueChanged.</summary>
        public float value { get { return m_Value; } set { Set(value); } }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers)
                v = Mathf.Round(v);
            if (v == m_Value)
                return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;
            [SerializeField] Sprite m_Image;

            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public OptionData(Sprite image) { m_Image = image; }
            public OptionData(string text, Sprite image) { m_Text = text; m_Image = image; }

            public string text { get { return m_Text; } set { m_Text = value; } }
            public Sprite image { get { return m_Image; } set { m_Image = value; } }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }
        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>The chosen option's index, kept within the options; a change raises onValueChanged.</summary>
        public int value
        {
            get { return m_Value; }
            set
            {
                if (m_Options.Count == 0)
                    return;
                int v = Mathf.Clamp(value, 0, m_Options.Count - 1);
                if (v == m_Value)
                    return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (var s in options)
                m_Options.Add(new OptionData(s));
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        [NonSerialized] int caret;

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

        /// <summary>A change raises onValueChanged.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (value == m_Text)
                    return;
                m_Text = value;
                caret = Mathf.Clamp(caret, 0, m_Text.Length);
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        public int caretPosition { get { return caret; } set { caret = Mathf.Clamp(value, 0, m_Text.Length); } }

        /// <summary>What typing does, as the host sends it: selects the field, sets the text with
        /// the caret at its end (onValueChanged), then leaves it (onEndEdit). Returns whether it took
        /// the text (active and interactable).</summary>
        public bool Type(string value)
        {
            if (!Clickable())
                return false;
            Select();
            text = value;
            caret = m_Text.Length;
            var es = EventSystem.current;
            if (es != null && es.currentSelectedGameObject == gameObject)
                es.SetSelectedGameObject(null);
            else
                m_OnEndEdit.Invoke(m_Text);
            return true;
        }

        internal override void OnDeselected() { m_OnEndEdit.Invoke(m_Text); }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField] float m_HorizontalNormalizedPosition;
        [SerializeField] float m_VerticalNormalizedPosition = 1f;

        /// <summary>0 is the left end, 1 the right.</summary>
        public float horizontalNormalizedPosition
        {
            get { return m_HorizontalNormalizedPosition; }
            set { m_HorizontalNormalizedPosition = Mathf.Clamp01(value); }
        }

        /// <summary>0 is the bottom, 1 the top.</summary>
        public float verticalNormalizedPosition
        {
            get { return m_VerticalNormalizedPosition; }
            set { m_VerticalNormalizedPosition = Mathf.Clamp01(value); }
        }
    }
}
