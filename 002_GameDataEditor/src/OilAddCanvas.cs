/*
 * Drives the refuel screen, which offers oil for a rewarded ad, in-game cash or a real-money
 * purchase. Start wires the ad button callbacks, sets the mask state and listens for CheckBuyState
 * notifications. Update refreshes the two countdown texts from OilAdder every frame. Each
 * successful path tops up oil through OilAdder, then calls OnClose, which flags postOnBuyOil and
 * destroys the canvas.
 */
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DarkTonic.MasterAudio;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 加油
/// </summary>
public class OilAddCanvas : SDKComponent
{
	public GameObject watchADsMask;
	public GameObject buyButtonMask;
	public GameObject cashButtonMask;

	public GameObject buyButton;
	public GameObject waitBuyButton;

	public Text remainTime_24Hour;
	public Text remainTime_OneLife;

	public Text watchAdAwardPesentText;


	public float watchAdAwardPesent = 50f;
	public float cashAddPesent = 50f;

	public GameObject garageButton;

	public RewardWatchAdButton WatchReward;

	public Text realMoneyText;

	public string oilPrice = "$1.99";
	public string oilKey = "OilKey_2.99";

    void Start ()
	{
        // The ad button reports back through these delegates: a click asks SDKManager for a
        // rewarded ad, and a completed ad grants watchAdAwardPesent.
        if(WatchReward !=null)
        {
            WatchReward.finishWatchAdAction = SuccessWatchADs;
            WatchReward.availableActionButton = OnClickWatchVideo;
        }

		CheckBuyState ();

		NotificationCenter.DefaultCenter.AddObserver(this, "CheckBuyState");

		StartFreshData ();
        AnalyticsEvent.LogItemShowMenuEvent("add oil");
	}



	public void StartFreshData()
	{
		watchAdAwardPesentText.text = watchAdAwardPesent.ToString() + "%";
		realMoneyText.text = oilPrice.ToString();
	}


	public void CheckBuyState()
	{
		// There are three states. After a real-money purchase, the wait button shows and the ad
		// and cash options are masked. With full oil, all three options are masked. Otherwise, all
		// are open.
		if (PlayerPrefs.GetInt (OilAdder.GetSington ().realMoneyBuy_Oil) == 1) 
		{
			waitBuyButton.SetActive (true);
			watchADsMask.SetActive (true);
			cashButtonMask.SetActive (true);
			buyButtonMask.SetActive (false);
		}
		else
		{
			if (OilAdder.GetSington ().OilIsFull ())
			{
				waitBuyButton.SetActive (false);
				watchADsMask.SetActive (true);
				cashButtonMask.SetActive (true);
				buyButtonMask.SetActive (true);
			}
			else
			{
				waitBuyButton.SetActive (false);
				watchADsMask.SetActive (false);
				cashButtonMask.SetActive (false);
				buyButtonMask.SetActive (false);
			}
		}

		// The garage shortcut appears only when the current scene is named ingame.
		if(Application.loadedLevelName == "ingame")
		{
			garageButton.SetActive(true);
		}
		else
		{
            garageButton.SetActive(false);
		}
	}

	public void Update ()
	{
        FreshTime();
    }

    public void FreshTime()
    {
		// The one-life timer shows 0 while oil is full.
		if (OilAdder.GetSington ().OilIsFull () == false)
		{
            OilAdder.GetSington().SetTime(remainTime_OneLife, OilAdder.GetSington().remainAddoilTime);
        }
        else
        {
            OilAdder.GetSington().SetTime(remainTime_OneLife, 0);
        }
        OilAdder.GetSington().SetTime(remainTime_24Hour, OilAdder.GetSington().RemainTime_24Hour);
    }

	public void OnRealMoneyBuy()
    {
        SDKManager.Instance().BillItem(this, oilKey);
        AnalyticsEvent.LogItemClickEvent("add oil", "ByDollar");
    }

	public void OnCashBuy(int cash)
	{
		// If the player has too little money, nothing happens and the screen stays open.
		if (Main.Sington ().GetUserData ().money >= cash) {
			Main.Sington ().GetUserData ().money -= cash;
			MasterAudio.PlaySound ("Buy");
			OilAdder.GetSington ().WatchADsdPlayerLife (cashAddPesent);
			OnClose ();
            AnalyticsEvent.LogItemSuccessEvent("add oil", "ByCoins");
		}
	}

	public override void BuySucceeded()
	{
		MasterAudio.PlaySound ("Buy");
		PlayerPrefs.SetInt (OilAdder.GetSington ().realMoneyBuy_Oil, 1);
		// Stores a seconds count of day-of-year*86400, plus seconds into today, plus 999 days. For
		// example, day 10 at 01:00 gives 864000 + 3600 + 86313600 = 87181200.
		PlayerPrefs.SetString(OilAdder.GetSington().futureTime_24Hour_Oil, 
			(DateTime.Now.DayOfYear * 24 * 60 * 60 + DateTime.Now.TimeOfDay.TotalSeconds + 999 * 24 * 60 * 60).ToString());
		// Fills oil by MaxOil, whereas the ad and cash paths pass their percent fields.
		OilAdder.GetSington ().WatchADsdPlayerLife (Main.Sington ().GetUserData ().MaxOil);
		SDKManager.Instance().CloseAdMobeInterstitialAllTheTime();
		OilAdder.GetSington ().showADsFlag = true;
		NotificationCenter.DefaultCenter.PostNotification(this, "SetButtonState");
		OnClose ();
        AnalyticsEvent.LogItemSuccessEvent("add oil", "ByDollar");
    }

	private void SuccessWatchADs()
	{
        MasterAudio.PlaySound("Buy");
        OilAdder.GetSington().WatchADsdPlayerLife(watchAdAwardPesent);
        OilAdder.GetSington().showADsFlag = true;
        OnClose();
    }

    private void OnClickWatchVideo(RewardWatchAdButton target)
    {
        SDKManager.Instance().WatchRewardAd(target);
    }

	public void OnClose()
	{
		OilAdder.GetSington().postOnBuyOil = true;
		Destroy (gameObject);
	}

	public void OnGarage()
	{
        Loading.LoadScene("Garage", "Loading");
    }
}
