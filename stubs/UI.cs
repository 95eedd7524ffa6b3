// Stand-in for the Unity engine, written from what the game's scripts call: UI components, UnityEvents
// and the event system. The host delivers clicks, pointer enter/exit, typing and slider moves to them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// A listener set in the inspector: a target object and a public method name, remapped when the object is copied.
    [Serializable]
    internal sealed class PersistentCall
    {
        public Object target;
        public string method;

        public void Invoke(object arg)
        {
            if (target == null) return;
            foreach (var m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                if (m.Name == method && m.GetParameters().Length <= 1)
                {
                    StandIn.Messages.Guard(() => m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }));
                    return;
                }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> persistent = new List<PersistentCall>();
        protected void InvokePersistent(object arg) { foreach (var p in persistent.ToArray()) p.Invoke(arg); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (var c in calls.ToArray()) c();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) => InvokePersistent(arg0);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { }
    public class RawImage : Graphic { public Texture texture; }

    public class Button : MonoBehaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : MonoBehaviour
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float current;

        public float value
        {
            get => current;
            // No clamping happens here, unlike Unity, which limits the value to the slider's
            // minValue to maxValue range (0 to 1 by default) before comparing and notifying.
            set { if (current == value) return; current = value; onValueChanged.Invoke(value); }
        }
    }

    public class Toggle : MonoBehaviour
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;

        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    public class InputField : MonoBehaviour
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    public class BaseEventData { }

    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerClick = 4 }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerEnter;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        internal void Execute(EventTriggerType id)
        {
            foreach (var e in triggers.ToArray())
                if (e.eventID == id) e.callback.Invoke(new BaseEventData());
        }
    }

    public class EventSystem : MonoBehaviour
    {
        static EventSystem instance;
        internal static bool pointerOverUI;
        /// <summary>
        /// This is never null here, because one is made on first use with no GameObject; in Unity,
        /// current is null when no EventSystem is active.
        /// </summary>
        public static EventSystem current => instance ??= new EventSystem();
        public bool IsPointerOverGameObject() => pointerOverUI;
    }
}
