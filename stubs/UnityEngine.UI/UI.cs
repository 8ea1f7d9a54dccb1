// Stand-in for UnityEngine.UI (uGUI): Graphic, Text, RawImage, InputField, ScrollRect as plain holders of their
// values so the game's scripts run off-engine. Nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;

        public RectTransform rectTransform
        {
            get { return (transform as RectTransform) ?? GetComponent<RectTransform>(); }
        }
    }

    public class Text : Graphic
    {
        string value = "";

        public string text { get { return value; } set { this.value = value ?? ""; } }
        public TextAnchor alignment { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }

    public class InputField : MonoBehaviour
    {
        string value = "";

        public string text { get { return value; } set { this.value = value ?? ""; } }
        public bool isFocused { get; private set; }

        /// <summary>
        /// isFocused turns true at once in this stub, while Unity's InputField only becomes focused
        /// on its next update after ActivateInputField.
        /// </summary>
        public void ActivateInputField() { isFocused = true; }
    }

    public class ScrollRect : MonoBehaviour
    {
        float pos = 1f;

        public bool vertical { get; set; } = true;
        public float verticalNormalizedPosition { get { return pos; } set { pos = Mathf.Clamp01(value); } }
    }
}
