/*
 * Keeps one persistent instance that tracks whether the first-purchase reward has been granted,
 * stored in PlayerPrefs as 1 or 0. CheckButtonState decides whether first-purchase offers appear.
 * CheckCheckFirstShowAction grants the reward once after any purchase: it shows the tip panel and
 * fires firstShowAction. When that panel hides, the single pending actionAfterFirstRewardTip runs.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using milaTor.Widget;

public class FirstPurchaseSingleton : MonoBehaviour {

    private static FirstPurchaseSingleton _instance;

    public static FirstPurchaseSingleton instance
    {
        get
        {
            return _instance;
        }
    }



    public UnityEvent firstShowAction = new UnityEvent();
    public bool FirstPurchaseReward
    {
        get
        {
            return PlayerPrefs.GetInt("FirstPurchaseReward", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("FirstPurchaseReward", value ? 1 : 0);
        }
    }

    public int requireLevelCount = 3;
    [ContextMenu("CheckButtonState")]
    public bool CheckButtonState()
    {
        bool result = false;
        if (!PurchaseAllowableControl.allowable)
        {
            return result;
        }

        // At least requireLevelCount levels must have been played. With the default of 3, two
        // played levels give false; three give true unless the reward was already granted.
        if (RatemeLevelHandler.PlayedLevelCount() < requireLevelCount)
        {
            result = false;
        }
        else
        {
            result = true;
        }

        if (result && FirstPurchaseReward)
        {
            result = false;
        }
        Debug.Log(GetType().ToString() + " --> Check State : " + result);
        return result;
    }

    void Awake()
    {
        // A later copy destroys its own GameObject at once, so the first instance stays and
        // survives scene loads.
        if (_instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }


	void Start () {
    }

    void onPurchased()
    {
        // Waits one second, then checks for the reward and refreshes every first-purchase button.
        DOVirtual.DelayedCall(1, ()=>{
            CheckCheckFirstShowAction();
            FirstPurchaseCheckButton.CheckAllButtonState();
        } );
    }


	public void CheckCheckFirstShowAction()
	{
		// The reward is granted only when the stored flag is 0 and at least one purchase has been
		// counted. The flag is set right away, before the delayed panel opens, so later calls do
		// nothing.
		if(PlayerPrefs.GetInt("FirstPurchaseReward",0) == 0 && SDKManager.Instance().TotalPurchaseCount() != 0)
		{
			GetFirstPurchaseReward();
			PlayerPrefs.SetInt("FirstPurchaseReward",1);
		}
	}

	public void GetFirstPurchaseReward()
	{
        DOVirtual.DelayedCall(0.5f, () => {
            // The panel opens after 0.5 seconds, and CheckAfterRewardTipAction is hooked to its
            // hide event.
            WidgetManager.Instance.Push(WidgetName.FirstPurchaseTipPanel, true, false,false,false, true);
            var w = WidgetManager.Instance.GetWidget(WidgetName.FirstPurchaseTipPanel) as FirstPurchaseTipW;

            w.OnHide.AddListener(CheckAfterRewardTipAction);
            if (firstShowAction != null)
            {
                firstShowAction.Invoke();
            } } );
	}
    /// <summary>
    /// The caller's flag is cleared so it registers only once. Only one action is kept, so a later
    /// registration replaces an earlier one.
    /// </summary>
    public static void DetectFirstRewardTipFinishCallback(ref bool actionAfterRewardTip, Action callback)
    {
        if(actionAfterRewardTip && !instance.FirstPurchaseReward )
        {
            actionAfterRewardTip = false;
            instance.actionAfterFirstRewardTip = callback;
        }
    }

    void CheckAfterRewardTipAction()
    {
        if (actionAfterFirstRewardTip != null)
        {
            actionAfterFirstRewardTip.Invoke();
        }
    }
    public Action actionAfterFirstRewardTip;
}
