using System;
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;

/// <summary>
/// The unlock prompt, one at a time, made from the "WatchAdToUnlockItem" resource under the final
/// window. The price form offers to buy (OnYes sends yesFunction to the target) or to watch a
/// reward ad (when the ad completes, watchFunction is sent); the item form lets unlockPanel offer
/// the item's own unlock ways and calls back on success. Every answer closes the prompt.
/// </summary>
public class WatchAdToUnlockItem : SDKComponent
{
	private static WatchAdToUnlockItem sington;
	public Text info;
	public Text price;
	public UnlockTypePanel unlockPanel;
	public GameObject messTarget;
	public string yesFunction;
	public string watchFunction;

	public static WatchAdToUnlockItem AddInfo(GameObject target, string message, string priceText, string yesFunction, string watchFunction)
	{
		WatchAdToUnlockItem item = Create(target, message);
		if (item != null)
		{
			item.yesFunction = yesFunction;
			item.watchFunction = watchFunction;
			if (item.price != null)
			{
				item.price.text = priceText;
			}
		}
		return item;
	}

	public static WatchAdToUnlockItem AddInfo(GameObject target, string message, GDEUnLockItemData unLockItem, Action unlockSuccess)
	{
		WatchAdToUnlockItem item = Create(target, message);
		if (item != null && item.unlockPanel != null)
		{
			item.unlockPanel.SetUnlockType(unLockItem, () =>
			{
				CloseInfo();
				if (unlockSuccess != null)
				{
					unlockSuccess();
				}
			});
		}
		return item;
	}

	public static void CloseInfo()
	{
		if (sington != null)
		{
			Destroy(sington.gameObject);
			sington = null;
		}
	}

	private static WatchAdToUnlockItem Create(GameObject target, string message)
	{
		CloseInfo();
		GameObject prefab = Resources.Load<GameObject>("WatchAdToUnlockItem");
		if (prefab == null)
		{
			Debug.LogError("WatchAdToUnlockItem: no \"WatchAdToUnlockItem\" resource");
			return null;
		}
		sington = Instantiate(prefab, FinalPosition.GetFWindow(), false).GetComponent<WatchAdToUnlockItem>();
		sington.messTarget = target;
		if (sington.info != null)
		{
			sington.info.text = message;
		}
		return sington;
	}

	public void OnYes()
	{
		Answer(yesFunction);
	}

	public void OnWatch()
	{
		SDKManager.Instance().WatchRewardAd(this);
	}

	public override void OnRewardAdCompleted()
	{
		Answer(watchFunction);
	}

	public void OnClose()
	{
		Answer(null);
	}

	private void Answer(string function)
	{
		if (sington == this)
		{
			CloseInfo();
		}
		else
		{
			Destroy(gameObject);
		}
		if (!string.IsNullOrEmpty(function) && messTarget != null)
		{
			messTarget.SendMessage(function);
		}
	}
}
