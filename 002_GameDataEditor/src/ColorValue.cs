/*
 * Holds a Color32 with a text form of it. SetColor drops the first five characters and the last
 * one of color.ToString(), so "RGBA(255, 255, 255, 255)" becomes "255, 255, 255, 255".
 */
using System;
using UnityEngine;

[Serializable]
public class ColorValue
{
    public string value = "";
    public Color32 color = Color.white;

    public ColorValue()
    {
        SetColor(Color.white);
    }

    public ColorValue(Color32 targetColor)
    {
        SetColor(targetColor);
    }

    public void SetColor(Color32 targetColor)
    {
        color = targetColor;
        value = color.ToString().Substring(5);
        value = value.Substring(0, value.Length - 1);
    }
}
