/*
 * Switches a group of UI configurations to one selected state. ChangeToState goes through the
 * configs once, sorting each entry's button into chosen or unchosen lists and its tween ids into
 * show or hide lists. It then marks the buttons and hands the tween lists to UITween, either
 * animated or set directly, depending on the chosen entry. GetCustomConfig looks up a single
 * config by state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using milaTor.Widget;
[Serializable]
//change group ,enable group,disable some tween 
//this class for personalize types of UI
public class CustomTypeConfig
{
    public GarageState customType;
    public ThreeStateButton customButton;
    public bool withoutTween = false;
    public bool ignorePreState = false;
    public string customPanelTweenId;
    public string customButtonTweenId;
    public string changeDataSoundEffect;
    public string refreshDataMessage;
    public string refreshTempDataMessage;
    /// <summary>
    /// The flags come from the matching entry. If none matches, both stay false and every panel
    /// tween id goes to the hide list. If several match, the last one's flags win.
    /// </summary>
    public static void ChangeToState(List<CustomTypeConfig> customTypes, GarageState targetCustomType)
    {
        bool withoutTween = false;
        bool ignorePreState = false;
        Debug.Log(" ChangeToState " + targetCustomType + " --> Time " + Time.time);

        List<ThreeStateButton> showButtonList = new List<ThreeStateButton>();
        List<ThreeStateButton> hideButtonList = new List<ThreeStateButton>();
        List<string> showList = new List<string>();
        List<string> hideList = new List<string>();
        for (int i = 0; i < customTypes.Count; i++)
        {
            bool isChooseType = customTypes[i].customType == targetCustomType;
            if (isChooseType)
            {
                withoutTween = customTypes[i].withoutTween; 
                ignorePreState = customTypes[i].ignorePreState;
            }
            if (customTypes[i].customButton != null)
            {
                AddToList<ThreeStateButton>(ref showButtonList, ref hideButtonList, isChooseType, customTypes[i].customButton);
            }
            if (!string.IsNullOrEmpty(customTypes[i].customPanelTweenId))
            {
                AddToList<string>(ref showList, ref hideList, isChooseType, customTypes[i].customPanelTweenId);
            }
            // Button tween ids are listed only for unchosen entries, and since the flag passed is
            // then always true, they land in the show list. The chosen entry's button tween id is
            // never listed.
            if (!isChooseType && !string.IsNullOrEmpty(customTypes[i].customButtonTweenId))
            {
                AddToList<string>(ref showList, ref hideList, !isChooseType, customTypes[i].customButtonTweenId);
            }
        }
        // Buttons are updated only after the loop, so each call receives the complete list.
        ThreeStateButton.SetChoosed(showButtonList, true);
        ThreeStateButton.SetChoosed(hideButtonList, false);
        Debug.Log("ShowTween ," +
           "ignorePreState :" + ignorePreState + " withoutTween " + withoutTween + " --> " + GetString(showList)
           + " -->TIme " + Time.time);
        Debug.Log("HideTween ," +
            "ignorePreState :" + ignorePreState + " withoutTween " + withoutTween + " --> " + GetString(hideList)
            + " -->TIme " + Time.time);
        // When the chosen entry sets withoutTween, SetTweenTarget and SetTweenHide are called
        // instead of ShowTween and HideTween, and ignorePreState is not passed.
        if (withoutTween == false)
        {
            UITween.ShowTween(showList, ignorePreState);
            UITween.HideTween(hideList, ignorePreState);
        }
        else
        {
            UITween.SetTweenTarget(showList);
            UITween.SetTweenHide(hideList);
        }
    }
    /// <summary>
    /// Each item is followed by a comma, including the last, so ["a","b"] gives "a,b," and an empty
    /// list gives "".
    /// </summary>
    public static string GetString(List<string> list)
    {
        string str = "";
        for (int i = 0; i < list.Count; i++)
        {
            str += list[i] + ",";
        }
        return str;
    }
    public static void AddToList<T>(ref List<T> showList, ref List<T> hideList, bool flag, T item)
    {
        if (flag == true)
        {
            showList.Add(item);
        }
        else
        {
            hideList.Add(item);
        }
    }
    /// <summary>
    /// Returns the first match, or null when none matches.
    /// </summary>
    public static CustomTypeConfig GetCustomConfig(List<CustomTypeConfig> customTypes, GarageState targetCustomType)
    {
        for (int i = 0; i < customTypes.Count; i++)
        {
            if (customTypes[i].customType == targetCustomType)
            {
                return customTypes[i];
            }
        }
        return null;
    }
}
