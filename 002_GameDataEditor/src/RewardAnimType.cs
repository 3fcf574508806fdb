/*
 * A serializable Inspector entry that pairs a GetRewardAnim with the icons and value text it uses.
 * The static PlayRewardAnim plays the first entry whose animation targets the given FinalPosition
 * type. If no entry matches, it runs the callback at once. Init hides each animation's template
 * object so only the copies it spawns are seen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

[Serializable]
public class RewardAnimType
{
	public bool setNativeSize = true;
	public List<Image> icons = new List<Image>();
	public GetRewardAnim rewardAnim;
	public Text infoText;
	//初始化 如果不是隐藏状态；那么设置为隐藏状态；
	public void Init()
	{
		if (rewardAnim != null && rewardAnim.gameObject.activeSelf)
		{
			rewardAnim.gameObject.SetActive(false);
		}
	}
	public void PlayRewardAnim(Sprite iconSprite,string info, System.Action callback)
	{
		// A null sprite leaves the icons as they are. Otherwise every icon gets the sprite,
		// resized to native size when setNativeSize is set.
		if (iconSprite != null)
		{
			for (int i = 0; i < icons.Count; i++)
			{
				icons[i].sprite = iconSprite;
				if (setNativeSize) {
					icons[i].SetNativeSize ();
				}
			}
		}
		GetRewardAnim.PlayRewardAnim(info, infoText, rewardAnim, callback);
	}
	/// <summary>
	/// 播放方法的的动态效果
	/// </summary>
	/// <param name="animTypes">初始化列表.</param>
	/// <param name="finalPositionType">最终飞到哪里的类型；</param>
	/// <param name="iconSprite">小图标；</param>
	/// <param name="info">数值</param>
	/// <param name="callback">回调</param>
	public static void PlayRewardAnim(List<RewardAnimType> animTypes, FinalPosition.PositionType finalPositionType, Sprite iconSprite,string info, System.Action callback)
	{
		for (int i = 0; i < animTypes.Count; i++)
		{
			// Only the first match plays. Every entry checked before it needs a non-null
			// rewardAnim.
			if (animTypes[i].rewardAnim.finalPositionType == finalPositionType)
			{
				animTypes[i].PlayRewardAnim(iconSprite, info, callback);
				return;
			}
		}
        GetRewardAnim.InvokeAction(callback);
    }
    public static void Init(List<RewardAnimType> animTypes)
    {
        for (int i = 0; i < animTypes.Count; i++)
        {
            animTypes[i].Init();
        }
    }
}
