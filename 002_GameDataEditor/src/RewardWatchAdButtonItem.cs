/*
 * Keeps an ad button in step with whether a rewarded ad is ready and passes clicks and ad
 * completion to the assigned callbacks. Update polls the SDK every frame but redraws only when
 * readiness changes. A click does not start an ad by itself. It only calls the available or
 * unavailable callbacks, and if none is ready it can show a no-ad dialog.
 */
using EnhancedUI.EnhancedScroller;
using System;
using UnityEngine.UI;
using UnityEngine;

[Serializable]
public class AnimRewardItem {
}

/// <summary>
/// 观看广告的按钮
/// </summary>
public class RewardWatchAdButtonItem : SDKComponent
{
	public bool adStateFlag = false;
	/// <summary>
	/// Starts as true while adStateFlag starts false, so the first SetAdState draws the unavailable
	/// state and the two flags then match.
	/// </summary>
	public bool preAdStateFalg = true;

	/// <summary>
	/// 没有可找看广告的显示标示
	/// </summary>	
	public bool showNoVailableAdDialog = true;

	/// <summary>
	/// 是否使用原始图片的宽高(修改香蕉图片后，需要设置.)
	/// </summary>
	public bool isSetNative = true;

	public Text adStateAvailableText;
	public Text adStateNoAvailableText;
	public Image adStateImage;

	public Sprite availableSprite;
	public Sprite noAvailableSprite;

	//可以找广告的行为
	public Action availableAction;
	//没有可以找广告的行为
	public Action noAvailableAction;

	//观看完广告的行为
	public Action finishWatchAdAction;

	public Action<RewardWatchAdButtonItem> availableActionButton;
	public Action<RewardWatchAdButtonItem> noAvailableActionButton;
	public Action<RewardWatchAdButtonItem> finishWatchAdActionButton;

	public Image imageAnimation;

	private void Awake()
	{
		//初始化广告信息
		SetAdState();
	}

	// Update is called once per frame
	void Update()
	{
		// Compared against preAdStateFalg so that SetAdState runs only on a change, not every
		// frame.
		adStateFlag = SDKManager.Instance().IsRewardAdReady();

        if (preAdStateFalg != adStateFlag)
        {
            SetAdState();
        }

    }

	/// <summary>
	/// 设置广告状态
	/// </summary>
	[ContextMenu("SetAdState")]
	public void SetAdState()
	{
        // Each reference is optional. Null ones are skipped.
        if (adStateNoAvailableText != null)
        {
            adStateNoAvailableText.gameObject.SetActive(!adStateFlag);

        }

        if (adStateAvailableText != null)
        {
            adStateAvailableText.gameObject.SetActive(adStateFlag);

        }

        if (adStateImage != null)
        {
            if (adStateFlag)
            {
                adStateImage.sprite = availableSprite;
                if (imageAnimation != null)
                {
                    imageAnimation.gameObject.SetActive(true);
                }
            }
            else {
                adStateImage.sprite = noAvailableSprite;
                if (imageAnimation != null)
                {
                    imageAnimation.gameObject.SetActive(false);
                }
            }

            // Resizes the image to the sprite just assigned, as needed when the available and
            // unavailable sprites differ in size.
            if (isSetNative)
            {
                adStateImage.SetNativeSize();
            }
        }

        // Recording the shown state here keeps Update from redrawing until readiness flips again.
        preAdStateFalg = adStateFlag;
    }

	/// <summary>
	/// 点击广告按钮
	/// </summary>
	public void OnClickWatchVideo()
	{
		// The plain callback runs before the one that receives this button, in both branches.
		if (adStateFlag == true)
		{
			if (availableAction != null)
			{
				availableAction();
			}

			if (availableActionButton != null)
			{
				availableActionButton(this);
			}
		}
		else
		{
			if (noAvailableAction != null)
			{
				noAvailableAction();
			}

			if (noAvailableActionButton != null)
			{
				noAvailableActionButton(this);
			}
			//判断是否展示通知面板
			if (showNoVailableAdDialog)
			{
				OnClickNoAvailableVideo();
			}
			
		}
	}

	public void OnClickNoAvailableVideo()
	{
		InfoWindowsCtrl.AddInfo(gameObject, "没有广告 请检查您的网络连接.", "", true);
	}

	/// <summary>
	/// Raises the AD 1 completed event.广告观看完成
	/// </summary>
	public override void OnRewardAdCompleted()
	{
		if (finishWatchAdAction != null)
		{
			finishWatchAdAction();
		}

		if (finishWatchAdActionButton != null)
		{
			finishWatchAdActionButton(this);
		}
	}

}
