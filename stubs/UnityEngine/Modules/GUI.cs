// Stand-in for Unity's immediate-mode GUI (nothing is drawn; a button reports a click only when GUI.pressedButton is set to its text, which the click then clears).
namespace UnityEngine
{
    public sealed class GUISkin : Object { }

    public class GUIContent
    {
        public string text { get; set; }
        public GUIContent(string text) { this.text = text; }
    }

    public static class GUI
    {
        public static string pressedButton;
        internal static bool Pressed(string text)
        {
            if (pressedButton == null || pressedButton != text) return false;
            pressedButton = null;
            return true;
        }
        public static int depth { get; set; }
        public static Color color { get; set; } = Color.white;
        /// <summary>
        /// Stays null until assigned, whereas Unity's getter gives its built-in skin when none is
        /// set.
        /// </summary>
        public static GUISkin skin { get; set; }
        public static void Box(Rect position, string text) { }
        public static void Label(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static bool Button(Rect position, string text) { return Pressed(text); }
    }

    public static class GUILayout
    {
        public static void Label(string text) { }
        public static string TextArea(string text) { return text; }
        public static bool Button(string text) { return GUI.Pressed(text); }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// Held only in this process, whereas Unity reads and writes the system clipboard.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class TextEditor
    {
        int selectStart, selectEnd;
        public GUIContent content { get; set; } = new GUIContent("");
        public void SelectAll() { selectStart = 0; selectEnd = content.text == null ? 0 : content.text.Length; }
        public void Copy() { if (selectEnd > selectStart) GUIUtility.systemCopyBuffer = content.text.Substring(selectStart, selectEnd - selectStart); }
    }
}
