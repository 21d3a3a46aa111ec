// Stand-in for UnityEngine.Events and UnityEngine.UI: UnityEvent, Image, Text, Button and ScrollRect
// as state; the host part clicks a Button the way the event system would.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        /// <summary>Listeners wired as the inspector would; they survive Instantiate, run-time ones do not.</summary>
        internal readonly List<UnityAction> persistent = new List<UnityAction>();
        internal abstract UnityEventBase CloneForInstantiate();
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (var l in persistent.Concat(listeners).ToList()) l();
        }
        internal override UnityEventBase CloneForInstantiate()
        {
            var e = (UnityEvent)System.Activator.CreateInstance(GetType(), true);
            e.persistent.AddRange(persistent);
            return e;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        /// <summary>Sizes the RectTransform to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image => (targetGraphic ?? GetComponent<Image>()) as Image;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>The game imports this namespace; it calls nothing in it.</summary>
    internal static class Namespace { }
}

namespace UnityEngine.AI
{
    /// <summary>The game imports this namespace; it calls nothing in it.</summary>
    internal static class Namespace { }
}
