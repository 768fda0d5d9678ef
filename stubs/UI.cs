// Stand-in for Unity's UI, events and event system: text, images, buttons, input fields and
// dropdowns as plain components holding their values. Unity cannot run here; only the members the
// game calls are present, plus Text.changed, through which the host sees each message appear.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component
    {
        public static EventSystem current { get; set; }
        public int pixelDragThreshold;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string value = string.Empty;

        /// <summary>Called with the new text each time it is set, even to the same text.</summary>
        public Action<string> changed;

        public string text
        {
            get { return value; }
            set { this.value = value; if (changed != null) changed(value); }
        }

        public Color color = Color.black;
        public int fontSize = 14;
    }

    public class Image : Component
    {
        public float fillAmount = 1f;
        public Color color = Color.white;
        public Sprite sprite;

        public bool IsActive() { return gameObject.activeInHierarchy; }
    }

    public class Button : Component
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A copy gets its own empty onClick, as a prefab's clone does.</summary>
        internal override Component CopyFor(GameObject owner)
        {
            Button copy = (Button)base.CopyFor(owner);
            copy.onClick = new ButtonClickedEvent();
            return copy;
        }
    }

    public class InputField : Component
    {
        public string text = string.Empty;
    }

    public class Dropdown : Component
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        public List<OptionData> options = new List<OptionData>();
        public int value;
        public bool interactable = true;

        public void ClearOptions() { options.Clear(); }
        public void RefreshShownValue() { }
    }
}
