// Stand-in for Unity's uGUI (UnityEngine.UI: Image, Text, Selectable, Button, Toggle, SpriteState), CanvasGroup,
// UnityEngine.Events (UnityEvent) and UnityEngine.EventSystems.EventSystem; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public sealed class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public int pixelDragThreshold = 5;
        void OnEnable() { if (current == null) current = this; }
        void OnDisable() { if (current == this) current = null; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1f;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None = 0, ColorTint = 1, SpriteSwap = 2, Animation = 3 }
        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        [SerializeField] bool m_IsOn;
        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; if (graphic != null) graphic.enabled = value; onValueChanged.Invoke(value); }
        }
    }
}
