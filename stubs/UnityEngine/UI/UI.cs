// Stand-in for the engine's UI components (UnityEngine.UI): they hold their values; nothing is
// drawn. A click reaches a Button through PlayerLoop.Click.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        Color _color = Color.white;

        public virtual Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : Graphic
    {
        string _text = string.Empty;

        public virtual string text
        {
            get { return _text; }
            set { _text = value; }
        }

        public Font font { get; set; }
    }

    public class AspectRatioFitter : MonoBehaviour
    {
        public float aspectRatio { get; set; } = 1f;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>
        /// Only the flag counts; Unity also answers false under a CanvasGroup that blocks
        /// interaction.
        /// </summary>
        public virtual bool IsInteractable()
        {
            return interactable;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
        }
    }

    public class Toggle : Selectable
    {
        /// <summary>
        /// Only stored; Unity's Toggle also fires onValueChanged.
        /// </summary>
        public bool isOn { get; set; }
    }
}
