/*
 * Turns nowColor into a "r,g,b,255" string of 0–255 integers. It runs from the component's context
 * menu.
 */
using UnityEngine;

public class GetColorData : MonoBehaviour
{


    public Color nowColor;
    public string colordata;

    [ContextMenu("获取颜色")]
    public void GetColor()
    {
        Color colorIndex = nowColor;

        colordata = string.Empty;
        // Values are truncated, not rounded: r = 0.5 gives 127. The alpha part is always 255
        // whatever nowColor.a is.
        colordata += ((int)(colorIndex.r * 255)).ToString() + ",";
        colordata += ((int)(colorIndex.g * 255)).ToString() + ",";
        colordata += ((int)(colorIndex.b * 255)).ToString() + ",";
        colordata += "255";
    }
}
