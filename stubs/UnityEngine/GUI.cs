// Stand-in for UnityEngine.GUI, GUILayout, GUIStyle, GUIStyleState and TextAnchor (Unity engine): plain .NET
// replacement so the game's scripts run off-engine. Nothing is drawn and no immediate-mode button is ever pressed.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public static class GUI
    {
        public static bool Button(Rect position, string text) { return false; }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    // Only named by an alias in PairingGUI.cs.
    public static class GUILayout { }
}
