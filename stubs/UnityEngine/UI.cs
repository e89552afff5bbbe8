// Stand-in for Unity's UI and events (not Unity's code): the components keep their visible state
// (texts, fills, values, listeners) for the host's `show` and `click`, and the tests.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        internal List<(Object target, string method, object arg)> persistent = new List<(Object, string, object)>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        /// <summary>A call wired in the scene file (a public method of a target, with an optional argument): RemoveAllListeners leaves it, as in Unity.</summary>
        public void AddPersistentListener(Object target, string method, object arg = null) { persistent.Add((target, method, arg)); }
        public int ListenerCount { get { return listeners.Count + persistent.Count; } }
        public void Invoke()
        {
            foreach (var p in persistent.ToList())
                if (p.target) Engine.Call(p.target, p.target.GetType().GetMethods().First(m => m.Name == p.method && m.GetParameters().Length == (p.arg == null ? 0 : 1)), p.arg == null ? null : new[] { p.arg });
            foreach (var a in listeners.ToList()) a();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour { public Color color = new Color(1, 1, 1, 1); }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic
    {
        public Sprite sprite;
        float m_Fill = 1f;
        public float fillAmount { get { return m_Fill; } set { m_Fill = Mathf.Clamp01(value); } }
    }
    public class RawImage : Graphic { public Texture texture; }

    public class Selectable : Behaviour { public bool interactable = true; }
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>What a click does (for the host and tests): the listeners run when the button is active and interactable.</summary>
        public bool Click()
        {
            if (!isActiveAndEnabled || !interactable) return false;
            // the event system logs a listener's exception and goes on
            try { onClick.Invoke(); }
            catch (Exception ex) { Engine.ReportException(ex); }
            return true;
        }
    }
    public class Slider : Selectable
    {
        public float minValue = 0f;
        float m_Max = 1f, m_Value;
        public float maxValue { get { return m_Max; } set { m_Max = value; this.value = m_Value; } }
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, minValue, m_Max); } }
    }
}
