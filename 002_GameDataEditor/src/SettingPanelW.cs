/*
 * Settings panel that drives the "HousedHide" UI tween and shows dailyPoint when enabled only if
 * GarageUnlockCheck.CheckDailyShow returns true.
 */
using UnityEngine;
using milaTor.Widget;
using UnityEngine.UI;
using DG.Tweening;
public class SettingPanelW : Widget
{
    public GameObject dailyPoint;
    protected override void Awake()
    {
    }

    private void OnDestroy()
    {
        DestroyWidget();
    }

    /// <summary>
    /// Showing the housed content means hiding the HousedHide tween, and hiding it means showing
    /// the tween.
    /// </summary>
    public void ShowHoused()
    {
        UITween.HideTween("HousedHide");
    }

    public void HideHoused()
    {
        UITween.ShowTween("HousedHide");
    }

    public void OnEnable()
    {
        if(dailyPoint != null)
        {
            dailyPoint.SetActive(GarageUnlockCheck.CheckDailyShow());
        }
    }
}
