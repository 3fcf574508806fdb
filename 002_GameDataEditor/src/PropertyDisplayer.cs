/*
 * Shows a current, target and maximum value as text and as ProcessBar fills, each bar receiving
 * its value divided by fullValue. The three instance Fill overloads build on each other, so
 * filling max also refills target and current. A text is headerStr, then the number in
 * valueStringForamt, then trailStr with any {0} replaced by fullValue. Static overloads set
 * fullValue on, or fill, every displayer in an array or list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PropertyDisplayer : MonoBehaviour
{
    [SerializeField]
    string _trailStr;



    /// <summary>
    /// Divisor for all three bar fills and the value shown for {0} in trailStr.
    /// </summary>
    public float fullValue = 1;
    public string headerStr = "";
    public string trailStr
    {
        get
        {
            if (_trailStr.Contains("{0}"))
            {
                // Example: _trailStr "/{0}", fullValue 100 and format "D1" give "/100", so a
                // current value of 42.7 reads "42/100".
                return string.Format(_trailStr,
                ValueToStringWithFormatCheck(fullValue, valueStringForamt)
                );
            }
            else
            {
                return _trailStr;
            }
        }
        set { _trailStr = value; }
    }

    public string valueStringForamt = "D1";
    public Text maxInfoText;
    public ProcessBar max;

    public Text targetInfoText;
    public ProcessBar target;

    public Text currentInfoText;
    public ProcessBar current;

    public void Fill(float currentValue)
    {
        FillInfoValue(currentInfoText, currentValue);
        // fullValue is the full-bar point: with fullValue 200, a value of 50 fills the bar to
        // 0.25.
        Fill(current, currentValue / fullValue);
    }

    public void Fill(float currentValue, float targetValue)
    {
        Fill(currentValue);
        FillInfoValue(targetInfoText, targetValue);
        Fill(target, targetValue / fullValue);
    }

    public void Fill(float currentValue, float targetValue, float maxValue)
    {
        Fill(currentValue, targetValue);
        Fill(max, maxValue / fullValue);
        FillInfoValue(maxInfoText, maxValue);
    }

    public void FillInfoValue(Text text, float value)
    {
        if (text != null)
        {
            text.text = headerStr + ValueToStringWithFormatCheck(value, valueStringForamt) + trailStr;
        }
    }

    public static string ValueToStringWithFormatCheck(float value, string valueFormat)
    {
        string valueStr = "";
        if (!string.IsNullOrEmpty(valueFormat))
        {
            if (RequireIntFormat(valueFormat))
            {
                // The D format is only supported for integer types, so such formats cast first,
                // truncating toward zero: 3.9 shows as 3 and -3.9 as -3.
                valueStr = ((int)value).ToString(valueFormat);
            }
            else
            {
                valueStr = value.ToString(valueFormat);
            }
        }
        else
        {
            // A null or empty format falls back to the default float text.
            valueStr = value.ToString();
        }
        return valueStr;
    }

    public static bool RequireIntFormat(string valueFormat)
    {
        // Case-insensitive check for D anywhere in the format string.
        return valueFormat.Contains("D") || valueFormat.Contains("d");
    }



    /// <summary>
    /// Skips unassigned bars, so any subset of current, target and max may be wired.
    /// </summary>
    void Fill(ProcessBar bar, float value)
    {
        if (bar != null)
        {
            bar.Fill(value);
        }
    }


    //static
    public static void SetFullValue(List<PropertyDisplayer> displayer, float fullValue)
    {
        if (displayer == null || displayer.Count == 0)
        {
            return;
        }
        // List overloads copy to an array and defer to the array overloads, which loop over every
        // element.
        SetFullValue(displayer.ToArray(), fullValue);
    }

    public static void SetFullValue(PropertyDisplayer[] displayer, float fullValue)
    {
        if (displayer == null || displayer.Length == 0)
        {
            return;
        }
        for (int i = 0; i < displayer.Length; i++)
        {
            // Only the divisor changes; bars and texts show it on the next Fill.
            displayer[i].fullValue = fullValue;
        }
    }

    public static void Fill(List<PropertyDisplayer> displayer, float currentValue)
    {
        if (displayer == null || displayer.Count == 0)
        {
            return;
        }
        Fill(displayer.ToArray(), currentValue);
    }

    public static void Fill(PropertyDisplayer[] displayer, float currentValue)
    {
        if (displayer == null || displayer.Length == 0)
        {
            return;
        }
        for (int i = 0; i < displayer.Length; i++)
        {
            displayer[i].Fill(currentValue);
        }
    }

    public static void Fill(List<PropertyDisplayer> displayer, float currentValue, float targetValue)
    {
        if (displayer == null || displayer.Count == 0)
        {
            return;
        }
        Fill(displayer.ToArray(), currentValue, targetValue);
    }

    public static void Fill(PropertyDisplayer[] displayer, float currentValue, float targetValue)
    {
        if (displayer == null || displayer.Length == 0)
        {
            return;
        }
        for (int i = 0; i < displayer.Length; i++)
        {
            displayer[i].Fill(currentValue, targetValue);
        }
    }

    public static void Fill(List<PropertyDisplayer> displayer, float currentValue, float targetValue, float maxValue)
    {
        if (displayer == null || displayer.Count == 0)
        {
            return;
        }
        Fill(displayer.ToArray(), currentValue, targetValue, maxValue);
    }

    public static void Fill(PropertyDisplayer[] displayer, float currentValue, float targetValue, float maxValue)
    {
        if (displayer == null || displayer.Length == 0)
        {
            return;
        }
        for (int i = 0; i < displayer.Length; i++)
        {
            displayer[i].Fill(currentValue, targetValue, maxValue);
        }
    }
}
