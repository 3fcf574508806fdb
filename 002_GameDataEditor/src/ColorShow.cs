/*
 * Copies a Text's color into a ColorValue every frame, in edit mode too, and lets callers append
 * that value to the Text and keep a copy of its color in a list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ColorShow : MonoBehaviour
{
    public ColorValue currentMax = new ColorValue();
    public Text targetText;
    public Color32 targetColor;
    public List<ColorValue> colorList = new List<ColorValue>();
    void Reset()
    {
        targetText = GetComponent<Text>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        // With no Text, the color last set in the Inspector is still pushed into currentMax.
        if(targetText != null)
        {
            targetColor = targetText.color;
        }
        currentMax.SetColor(targetColor);
    }
    public void AddColorValueStringToText()
    {
        if(targetText.text!=null)
        {
            if(!string.IsNullOrEmpty(targetText.text))
            {
                // The newline goes only between entries, so empty text gets no leading blank line.
                targetText.text += "\n";
            }
            targetText.text += currentMax.value;
        }
        AddColorToList();
    }
    public void AddColorToList()
    {
        colorList.Add(new ColorValue(currentMax.color));
    }
    public void ClearText()
    {
        if (targetText.text != null)
        {
            targetText.text = "";
        }
    }
}
