// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// Button, Image, GraphicRaycaster, ScrollRect, UnityEvent, pointer events and Physics2DRaycaster. Nothing is
// laid out or drawn; the host decides where a tap lands.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public int listenerCount => listeners.Count;
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        /// <summary>A copy with its own listener list, as each instantiated button has.</summary>
        internal UnityEvent Copy()
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.listeners = new List<UnityAction>(listeners);
            return copy;
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) PlayerLoop.Guard(() => call());
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material = new Material();
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class GraphicRaycaster : Behaviour { }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>The host says whether the pointer is over a UI object.</summary>
        public static bool pointerOverUI;
        public static EventSystem current { get; } = new EventSystem();
        public bool IsPointerOverGameObject() => pointerOverUI;
        public bool IsPointerOverGameObject(int pointerId) => pointerOverUI;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    /// <summary>World taps reach objects only while it is enabled.</summary>
    public class Physics2DRaycaster : MonoBehaviour { }
}
