/*
 * Drives dashboard widgets for a vehicle: speed and rpm bars filled as a fraction of a full-scale
 * value, their text readouts, a water bar filled directly, and a gear letter. Each setter touches
 * only the widgets assigned to it. The static overloads forward a value to one dashboard or to
 * every non-null dashboard in a list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VehicleDashboardInfo : MonoBehaviour
{
    public float speedFullValue = 300;
    public string speedValueFormat = "D1";
    public string speedTrailStr = "KM/H";
    public ProcessBar speedProcessBar;
    public Text speedText;

    public float rpmFullValue = 8000;
    public ProcessBar rpmProcessBar;
    public Text rmpText;

    public ProcessBar waterProcessBar;

    public bool showGearIndex = false;
    public Text dirText;

    public void FreshSpeed(float speedValue)
    {
        // Fraction of speedFullValue, so 150 at full 300 gives 0.5; the ratio is passed on without
        // clamping.
        ProcessBar.Fill(speedProcessBar, speedValue / speedFullValue);
        if (speedText != null)
        {
            // With the default format, 87.9 shows as 87KM/H, with no space before the unit.
            speedText.text = ValueToStringWithFormatCheck(speedValue,speedValueFormat) + speedTrailStr;
        }
    }

    public void FreshRpm(float rpm)
    {
        ProcessBar.Fill(rpmProcessBar, rpm / rpmFullValue);
        if (rmpText != null)
        {
            // Truncated toward zero, so 7999.9 shows as 7999.
            rmpText.text = ((int)rpm).ToString();
        }
    }

    public void FreshWaterValue(float waterFill)
    {
        // Expected already as a fill fraction, unlike speed and rpm.
        ProcessBar.Fill(waterProcessBar, waterFill);
    }

    public void FreshGear(int gearIndex)
    {
        if (dirText == null)
        {
            return;
        }
        // 0 shows N, negatives show R, and positive gears show D unless showGearIndex asks for the
        // number.
        if (gearIndex == 0)
        {
            dirText.text = "N";
        }
        else if (gearIndex > 0)
        {
            dirText.text = showGearIndex ? gearIndex.ToString() : "D";
        }
        else
        {
            dirText.text = "R";
        }
    }

    public static string ValueToStringWithFormatCheck(float value, string valueFormat)
    {
        string value_str = "";
        if (!string.IsNullOrEmpty(valueFormat))
        {
            // The D specifier is defined only for integer types in .NET and throws on a float, so
            // such formats truncate the value to int first; 87.9 with D3 gives 087. An empty or
            // null format falls back to plain ToString.
            if (RequireIntFormat(valueFormat))
            {
                value_str = ((int)value).ToString(valueFormat);
            }
            else
            {
                value_str = value.ToString(valueFormat);
            }
        }
        else
        {
            value_str = value.ToString();
        }
        return value_str;
    }
    /// <summary>
    /// 要求整数格式
    /// </summary>
    /// <param name="valueFormat"></param>
    /// <returns></returns>
    public static bool RequireIntFormat(string valueFormat)
    {
        // Any D or d anywhere in the string counts; valueFormat must not be null, which the caller
        // guarantees.
        return valueFormat.Contains("D") || valueFormat.Contains("d");
    }

    public static void FreshSpeed(VehicleDashboardInfo info, float speedValue)
    {
        if (info != null)
        {
            info.FreshSpeed(speedValue);
        }
    }
    /// <summary>
    /// The list itself must not be null.
    /// </summary>
    public static void FreshSpeed(List<VehicleDashboardInfo> infos, float speedValue)
    {
        for (int i = 0; i < infos.Count; i++)
        {
            if (infos[i] != null)
            {
                infos[i].FreshSpeed(speedValue);
            }
        }
    }
    public static void FreshRpm(VehicleDashboardInfo info, float rpm)
    {
        if (info != null)
        {
            info.FreshRpm(rpm);
        }
    }
    public static void FreshRpm(List<VehicleDashboardInfo> infos, float rpm)
    {
        for (int i = 0; i < infos.Count; i++)
        {
            if (infos[i] != null)
            {
                infos[i].FreshRpm(rpm);
            }
        }
    }
    public static void FreshWaterValue(VehicleDashboardInfo info, float waterFill)
    {
        if (info != null)
        {
            info.FreshWaterValue(waterFill);
        }
    }
    public static void FreshWaterValue(List<VehicleDashboardInfo> infos, float waterFill)
    {
        for (int i = 0; i < infos.Count; i++)
        {
            if (infos[i] != null)
            {
                infos[i].FreshWaterValue(waterFill);
            }
        }
    }
    public static void FreshGear(VehicleDashboardInfo info, int gearIndex)
    {
        if (info != null)
        {
            info.FreshGear(gearIndex);
        }
    }
    public static void FreshGear(List<VehicleDashboardInfo> infos, int gearIndex)
    {
        for (int i = 0; i < infos.Count; i++)
        {
            if (infos[i] != null)
            {
                infos[i].FreshGear( gearIndex);
            }
        }
    }
}
