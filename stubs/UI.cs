// Stand-in for the Unity engine's UI: Canvas, Image, Text, Button, Slider, UnityEvent and the EventSystem's pointer check.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent : ICopied
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        readonly List<(Object target, string method)> persistent = new List<(Object, string)>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        // A call set up in the prefab: the method, private ones too, of a script of the same prefab.
        internal void AddPersistent(Object target, string method) => persistent.Add((target, method));

        public void Invoke()
        {
            foreach (var (target, method) in persistent.ToArray()) if (target) Engine.Call((Component)target, method);
            foreach (var call in listeners.ToArray()) call();
        }

        object ICopied.Copy(Func<Object, Object> remap)
        {
            var copy = new UnityEvent();
            foreach (var (target, method) in persistent) copy.persistent.Add((remap(target), method));
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        // Set by the player while a click presses a UI element.
        public static bool pointerOverUI;
        public bool IsPointerOverGameObject() => pointerOverUI;
    }
}

namespace UnityEngine.UI
{
    public class Canvas : Behaviour { }

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public Image image => GetComponent<Image>();
    }

    public class Slider : Behaviour
    {
        public float value;
        public bool interactable = true;
    }
}
