// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events, UnityEngine.EventSystems)
// and TextMesh Pro (TMPro): only the members the game, the example and the tests call.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke() => calls.ForEach(call => call());
    }

    public class UnityEvent<T0> {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0) => calls.ForEach(call => call(arg0));
    }
}

namespace UnityEngine.EventSystems {
    public class PointerEventData { }

    public interface IBeginDragHandler {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI {
    public struct ColorBlock {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
    }

    public class Selectable : MonoBehaviour {
        public bool interactable = true;
        public ColorBlock colors;
    }

    /// <summary>
    /// The value is kept within 0..1, and onValueChanged fires only when it changes. A drag on the
    /// slider itself sets the value from the pointer's height over the slider's rect.
    /// </summary>
    public class Slider : Selectable, IDragHandler {
        public class SliderEvent : UnityEvent<float> { }

        float current;

        public SliderEvent onValueChanged = new SliderEvent();

        public float value {
            get => current;
            set {
                float clamped = Mathf.Clamp01(value);
                if (clamped == current) return;
                current = clamped;
                onValueChanged.Invoke(current);
            }
        }

        public void OnDrag(PointerEventData eventData) {
            if (interactable) value = (Input.mousePosition.y - transform.position.y) / GetComponent<RectTransform>().sizeDelta.y + 0.5f;
        }
    }

    public class Button : Selectable {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Image : MonoBehaviour {
        /// <summary>
        /// A field here, so color.a can be set in place; in Unity color is a property that returns
        /// a copy.
        /// </summary>
        public Color color = new Color(1, 1, 1);
        public bool raycastTarget = true;
    }

    public class LayoutElement : MonoBehaviour {
        public float preferredWidth;
    }
}

namespace TMPro {
    public enum TextAlignmentOptions { Center }

    public class TMP_Text : UnityEngine.MonoBehaviour {
        public string text = "";
        public UnityEngine.Color color;
        public float fontSize;
        public TextAlignmentOptions alignment;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
