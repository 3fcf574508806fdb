/*
 * Appends coloured lines to a UI Text inside a scroll view and wraps long lines by character
 * count. Update recomputes from the rect size and font size how many characters fit across and how
 * many lines fit down. Append runs splitMessage to fill nowMessage with wrapped, colour-tagged
 * lines, adds them to messages, grows the Text height to at least pageCount lines and appends
 * them. ClearMessage resets all of this.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollableText : MonoBehaviour
{
    public Text textCompoment;

    public List<string> messages = new List<string>();

    /// <summary>
    /// Scratch list for the last appended message; splitMessage clears and refills it on every
    /// call.
    /// </summary>
    public List<string> nowMessage = new List<string>();

    public int widthCharLimit;
    public int pageCount = 10;

    public int heightLineCountLimit = 2;
    public Vector2 fontSizeScale = Vector2.one;

    public Vector2 rectSize;

    public Scrollbar scrollbar;
    void Start()
    {
        ClearMessage();
    }

    void Update()
    {
        CaculateLimitValues();
    }
    [ContextMenu("CaculateLimitValues")]
    private void CaculateLimitValues()
    {
        rectSize = textCompoment.rectTransform.rect.size;
        // Example: a width of 400, font size 20 and a scale x of 1 give 20 characters per line; a
        // height of 100 gives 5 lines.
        widthCharLimit = (int)(rectSize.x / (textCompoment.fontSize * fontSizeScale.x));
        heightLineCountLimit = (int)(rectSize.y / (textCompoment.fontSize * fontSizeScale.y));
    }

    public float GetTargetHeight(int count)
    {
        // Example: 10 lines at font size 20 with a scale y of 1 give a height of 200.
        return count * (textCompoment.fontSize * fontSizeScale.y);
    }
    [ContextMenu("ClearMessage")]
    public void ClearMessage()
    {
        if (scrollbar != null)
        {
            scrollbar.value = 1;
        }
        messages.Clear();
        nowMessage.Clear();
        textCompoment.text = "";
        // An empty log still takes pageCount lines of height.
        textCompoment.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, GetTargetHeight(pageCount));
    }

    public string colorFormat = "<color={0}>{1}</color>";

    public void Append(string message)
    {
        Append(message, Color.white);
    }
    public void Append(string messageStr, Color targetColor)
    {
        splitMessage(messageStr, targetColor);
        messages.AddRange(nowMessage);
        // Height follows the total number of lines but never drops below pageCount lines.
        textCompoment.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, GetTargetHeight(Mathf.Max(pageCount, messages.Count)));
        textCompoment.text += GetAddShowMessage();

    }

    public string GetAddShowMessage()
    {
        // Every appended block starts on a new line, including the first one after a clear.
        string text = "\n";
        for (int i = 0; i < nowMessage.Count; i++)
        {
            text += nowMessage[i];
            if (i != nowMessage.Count - 1)
            {
                text += "\n";
            }
        }
        return text;
    }

    public string GetColorHexString(Color32 targetColor)
    {
        // Gives #RRGGBBAA; opaque white becomes #FFFFFFFF.
        return "#" + TenToHex(targetColor.r) + TenToHex(targetColor.g) + TenToHex(targetColor.b) + TenToHex(targetColor.a);
    }

    public string TenToHex(byte target)
    {
        int tenNumber = target;
        char[] map = "0123456789ABCDEF".ToCharArray();

        // The low hex digit is taken first, then the high one is put in front of it: 200 gives 8,
        // then 12 gives C, so the result is C8.
        string str = map[tenNumber % 16] + "";
        tenNumber /= 16;
        str = map[tenNumber % 16] + str;

        return str;
    }
    /// <summary>
    /// Fills nowMessage and returns it. A null or empty source leaves nowMessage empty, so Append
    /// then adds only a newline.
    /// </summary>
    List<string> splitMessage(string sourceStr, Color32 targetColor)
    {
        nowMessage.Clear();
        if (!string.IsNullOrEmpty(sourceStr))
        {

            string[] lineStrs = sourceStr.Split(new char[] { '\n' });

            for (int i = 0; i < lineStrs.Length; i++)
            {
                // Trailing whitespace is removed, so a line that is blank after trimming adds
                // nothing.
                string lineStr = lineStrs[i].TrimEnd();
                bool isAddTab = false;
                // Lines longer than the limit are cut into fixed-width chunks; the continuation
                // chunks get a four-space indent, so they can exceed the limit by four. A limit of
                // zero or less is treated as one character per chunk.
                int chunkLimit = Mathf.Max(1, widthCharLimit);
                while (lineStr.Length > chunkLimit)
                {
                    // Example with a limit of 5: "abcdefghijkl" becomes "abcde", "    fghij" and "
                    // kl".
                    nowMessage.Add(GetStringLine(lineStr.Substring(0, chunkLimit), isAddTab));
                    lineStr = lineStr.Substring(chunkLimit);
                    isAddTab = true;
                }
                if (lineStr.Length > 0)
                {
                    nowMessage.Add(GetStringLine(lineStr, isAddTab));
                }
            }
            if (nowMessage.Count > 0)
            {
                string colorHex = GetColorHexString(targetColor);
                for (int i = 0; i < nowMessage.Count; i++)
                {
                    // Each line gets its own colour tag, so every wrapped chunk keeps the colour.
                    nowMessage[i] = string.Format(colorFormat, colorHex, nowMessage[i]);
                }
            }
        }
        return nowMessage;
    }

    private static string GetStringLine(string current,bool addTab)
    {
        if(!addTab)
        {
            return current;
        }
        return "    " + current;
    }
}
