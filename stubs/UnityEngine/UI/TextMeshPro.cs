// Stand-in for TextMesh Pro (TMPro): TMP_Text, TextMeshProUGUI and TextMeshPro keep their text,
// colour and size; TMP_InputField keeps its text and raises its events, the host types through
// Type; nothing is drawn, headless.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_text = "";
        [SerializeField] float m_fontSize = 36f;

        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }
        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
    }

    /// <summary>TextMesh Pro text on a canvas.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>TextMesh Pro text in the world.</summary>
    public class TextMeshPro : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class SelectionEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] SelectionEvent m_OnSelect = new SelectionEvent();
        [SerializeField] SelectionEvent m_OnDeselect = new SelectionEvent();

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public SelectionEvent onSelect { get { return m_OnSelect; } set { m_OnSelect = value; } }
        public SelectionEvent onDeselect { get { return m_OnDeselect; } set { m_OnDeselect = value; } }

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
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>What typing does, as the host sends it: selects the field (onSelect), sets the
        /// text (onValueChanged), then leaves it (onEndEdit, onDeselect), also when a listener throws.
        /// Returns whether it took the text (active and interactable).</summary>
        public bool Type(string value)
        {
            if (!Clickable())
                return false;
            Select();
            try
            {
                text = value;
            }
            finally
            {
                var es = EventSystem.current;
                if (es != null && es.currentSelectedGameObject == gameObject)
                    es.SetSelectedGameObject(null);
                else
                    m_OnEndEdit.Invoke(m_Text);
            }
            return true;
        }

        internal override void OnSelected() { m_OnSelect.Invoke(m_Text); }

        internal override void OnDeselected()
        {
            m_OnEndEdit.Invoke(m_Text);
            m_OnDeselect.Invoke(m_Text);
        }
    }
}
