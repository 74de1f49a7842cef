// Stand-in for the Unity engine's UI: Text, Image, Button with its click event, ScrollRect and
// Canvas. Nothing is drawn; the host reads their state to print the screen in words.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        public List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) EngineLoop.Guard(() => call()); }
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
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A click as the event system gives it: only on an active, enabled, interactable button.</summary>
        public bool Click()
        {
            if (!isActiveAndEnabled || !interactable) return false;
            onClick.Invoke();
            return true;
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public bool inertia = true, vertical = true, horizontal = true;
        public float verticalNormalizedPosition, horizontalNormalizedPosition;
        public void StopMovement() { }
    }

    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }
}
