/*
 * Refreshes garage hint markers on a timer. When the countdown expires, FreshState reads the
 * user's money and the current car and shows the paint, tyre or upgrade marker if something
 * affordable is still locked and the car itself is unlocked. Each refresh resets the countdown, so
 * it repeats every freshInterval.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;
using System;

public class GarageUnlockCheck : MonoBehaviour
{
    public float freshInterval = 0.2f;
    public int preCoinCount = -1;
    public Garage targetGarage;
    public GameObject paintUnlockAvailable;
    public GameObject tyreUnlockAvailable;
    public GameObject upgradeAvailable;
    public GameObject buyCarAvailable;

    public float freshLeftTime = 0;

    public GDEUserDataData userData;
    public GDECarData preCarData;
    public void FreshState()
    {
        freshLeftTime = freshInterval;
        userData = Main.Sington().GetUserData();
        preCarData = targetGarage.GetNowCar();
        preCoinCount = userData.money;
        paintUnlockAvailable.SetActive(CheckItemUnlock(preCarData.paint_list, preCoinCount) && preCarData.isunlock);
        tyreUnlockAvailable.SetActive(CheckItemUnlock(preCarData.wheel_list, preCoinCount) && preCarData.isunlock);
        upgradeAvailable.SetActive(CheckUpgrade(preCarData, preCoinCount) && preCarData.isunlock);
    }
    public static bool CheckDailyShow() {
        int preDay = PlayerPrefs.GetInt("NowDay", 0);
        // Returns true on a different day of the year, or on the same day if the ads reward is not
        // yet taken.
        if ((DateTime.Now.DayOfYear != preDay) || (DateTime.Now.DayOfYear == preDay && !DailyBonusControl.HasGotAdsReward())) {
            return true;
        }
        return false;
    }

    public bool CheckUpgrade(GDECarData targetCar, int coinCount) {
        bool result = false;
        // Level 5 is treated as the level at which no upgrade is offered.
        if (targetCar.nowLevel != 5 && coinCount >= targetCar.upDateMoney) {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Returns true if any locked car costs no more than coinCount.
    /// </summary>
    public bool CheckBuyCar(List<GDECarData> carList, int coinCount) {
        bool result = false;
        for (int i = 0; i < carList.Count; i++) {
            if (!carList[i].isunlock && coinCount >= carList[i].money) {
                result = true;
            }
        }
        return result;
    }
    private bool CheckItemUnlock(List<GDEItemData> itemList, int coinCount) {
        bool result = false;
        for (int i = 0; i < itemList.Count; i++) {
            if (!itemList[i].isunlock && coinCount >= itemList[i].money) {
                result = true;
            }
        }
        return result;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // A starting value of 0 triggers a refresh on the first frame, because 0 passes the >=
        // check and then drops below zero.
        if (freshLeftTime >= 0) {
            freshLeftTime -= Time.deltaTime;
            if (freshLeftTime <= 0)
                FreshState();
        }
    }
}
