using System.Collections.Generic;
using UnityEngine;
using milaTor.Widget;
using GameDataEditor;

/// <summary>
/// The daily lottery panel, carried by the SpinPrizeWheelPanel widget: each time the panel shows,
/// its wheel gets the game data's Lottery records, and the prize the wheel lands on is granted.
/// HasGotRewardIndex is the repeatbility key of the reward already won, which the wheel then lands
/// on again; -1 while there is none.
/// </summary>
public class DailyLotteryReward : MonoBehaviour
{
	public static int HasGotRewardIndex = -1;

	public LotteryBaseControl lottery;

	void Awake()
	{
		GetComponent<Widget>().OnShow.AddListener(FreshLottery);
		lottery.callbackEvents.rewardItemEvent.AddListener(OnRewardItem);
	}

	public void FreshLottery()
	{
		List<LotteryBaseElement.ViewData> datas = new List<LotteryBaseElement.ViewData>();
		LotteryBaseElement.ViewData.CheckDatas(ref datas, GDEDataExtensions.GetDataList<GDELotteryData>());
		lottery.SetDatas(datas);
	}

	void OnRewardItem(LotteryBaseElement element)
	{
		FirstPurchaseControl.RewardItem(this, element.data.unLockItem);
		HasGotRewardIndex = element.data.repeatbility;
	}
}
