/*
 * Builds the level-select list for the current mode and grants level-completion rewards. Start
 * keeps the level keys whose "pipe" match fits the mode, has the maker create one icon per key and
 * fills each icon. It then starts the reward loop in the normal mode, or places the icons on
 * anchor positions in pipe mode. GetLevelReward grants pending rewards one level at a time and
 * passes itself as the popups' back action, so the process repeats until no level qualifies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using milaTor.Widget;
using GameDataEditor;
using UnityEngine;
using UnityEngine.Events;


public class LevelSelect : MonoBehaviour
{
    public LevelListMaker maker;
    public SelectType1 pageSelect;
    public List<GameObject> levelList;
    public List<GameObject> anchorPosition;
    public bool isPipeMode;
    public UnlockAllItems_Levels unlockAllLevels;
    List<GDELevelDataData> levelData;
    LevelIcon rewardLevelIcon;

    /// <summary>
    /// The filter reads the isPipeMode field; keys containing "pipe" go to pipe mode and all other
    /// keys go to the normal mode.
    /// </summary>
    public List<GDELevelDataData> ModeLevelList(bool ispipeMode)
    {
        List<GDELevelDataData> data = null;
        data = GDEDataExtensions.GetDataList<GDELevelDataData>();
        List<GDELevelDataData> list = new List<GDELevelDataData>();
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].Key.Contains("pipe") && isPipeMode)
            {
                list.Add(data[i]);
            }
            if (!data[i].Key.Contains("pipe") && !isPipeMode)
            {
                list.Add(data[i]);
            }
        }
        return list;
    }
    void Start()
    {
        // Crane mode counts as pipe mode here, and this flag chooses the keys, the reward handling
        // and the layout.
        isPipeMode = ModeInfo.GetSington().IsInCraneMode;
        List<string> keysList = GDEDataExtensions.GetKeysList<GDELevelDataData>();
        List<string> listkeysList = new List<string>();
        for (int i = 0; i < keysList.Count; i++)
        {
            if (keysList[i].Contains("pipe") && isPipeMode)
            {
                listkeysList.Add(keysList[i]);
            }
            if (!keysList[i].Contains("pipe") && !isPipeMode)
            {
                listkeysList.Add(keysList[i]);
            }
        }
       
        // One icon is created per filtered key, and icon i is filled from key i.
        levelList = maker.MakeList(listkeysList.Count);

        for (int i = 0; i < levelList.Count; i++)
        {
            Main.Sington().GetGameDate().TryGetCustom(listkeysList[i], out GDELevelDataData data);
            levelList[i].GetComponent<LevelIcon>().FreshData(data);
        }

        if (!isPipeMode)
        {
            GetLevelReward();
            if (unlockAllLevels != null)
            {
                unlockAllLevels.levelSelect = this;
                unlockAllLevels.SetDatas(ModeLevelList(isPipeMode));
            }
            NotificationCenter.DefaultCenter.AddObserver(this, "UnlockAllLevels");
        }
        else
        {
            if (unlockAllLevels != null)
            {
                unlockAllLevels.levelSelect = this;
                unlockAllLevels.SetDatas(ModeLevelList(isPipeMode));
            }
            // Each icon takes the anchored position of the anchor at the same index, so
            // anchorPosition needs at least as many entries as levelList.
            for (int i = 0; i < levelList.Count; i++)
            {
                RectTransform rect = levelList[i].GetComponent<RectTransform>();
                rect.anchoredPosition = anchorPosition[i].GetComponent<RectTransform>().anchoredPosition;
            }
            NotificationCenter.DefaultCenter.AddObserver(this, "UnlockAllLevels");
        }
        ResetPageNum();
    }
    public void UnlockAllLevels()
    {
        Debug.LogError("unlock all levels");
        for (int i = 0; i < levelList.Count; i++)
        {
            // Passing true makes each icon re-read its record from the store before redrawing.
            levelList[i].GetComponent<LevelIcon>().FreshLevelState(true);
        }
    }
    public void ResetPageNum()
    {
        if (levelList != null)
        {
            // The maker's levels per page: at 10, levels 1–10 give page 0 and level 11 gives page 1.
            pageSelect.nowPage = (Main.Sington().nowlevel - 1) / maker.GetPageCountPer();
        }
    }
    public void Back()
    {
        Loading.LoadScene("Garage", "Loading");
    }

    public void GetLevelReward()
    {
        levelData = ModeLevelList(isPipeMode);
        GDELevelDataData rewradData = GetLevelRewardData();
        if (rewradData != null)
        {
            // GetLevelReward is the back action, so the search repeats after the popups close.
            // OnReward marks the level hadRewarded first, so the next search skips that level.
            OnReward(rewradData, GetLevelReward);
        }
    }

    public GDELevelDataData GetLevelRewardData()
    {
        for (int i = 0; i < levelData.Count; i++)
        {
            // Index i is used in both the mode's level list and levelList, so the two must be in the
            // same order.
            if (levelData[i].levelRewardItems.Count > 0 && !levelData[i].hadRewarded && levelData[i].isCompleted)
            {
                // OnReward redraws this icon's reward slots, so this field must be set before
                // OnReward runs.
                rewardLevelIcon = levelList[i].GetComponent<LevelIcon>();
                return levelData[i];
            }
        }
        return null;
    }


    public void OnReward(GDELevelDataData levelData, UnityAction backAction = null)
    {
        List<GDEUnLockItemData> levelReward = LevelIcon.GetRewardList(levelData);
        int rewardListIndex = 0;

        // At most two rewards are shown. With two, the second popup follows the first and carries
        // backAction; a single reward's popup carries it.
        if (rewardListIndex < levelReward.Count - 1)
        {
            // The level is marked as rewarded before any popup appears, so the repeated search
            // cannot select it again.
            levelData.hadRewarded = true;
            rewardLevelIcon.SetRewardState(true);
            OnRewardAnimation(levelReward[rewardListIndex], delegate
            {
                // This runs when the first popup invokes its back action, and ++ moves the index
                // to 1 for the second reward.
                OnRewardAnimation(levelReward[++rewardListIndex], backAction);
            });
        }
        else
        {
            levelData.hadRewarded = true;
            rewardLevelIcon.SetRewardState(true);
            // GetLevelRewardData only returns levels with at least one reward item, so index 0
            // exists on that path.
            OnRewardAnimation(levelReward[rewardListIndex], backAction);
        }
    }

    [ContextMenu("play tip")]
    public void PlayAni()
    {
        WidgetManager.Instance.Push(WidgetName.OutletsTipPanel, true, true);
    }

    public void OnRewardAnimation(GDEUnLockItemData itemData, UnityAction backAction = null)
    {
        Sprite sprite = Resources.Load<Sprite>(itemData.firstPurchaseIcon);
        string itemInfo = itemData.info;

        // The pushed widget is cast to ItemsTipW, so OutletsTipPanel must resolve to that type.
        ItemsTipW itemTipW = (ItemsTipW)WidgetManager.Instance.Push(WidgetName.OutletsTipPanel, true, true);
        itemTipW.SetIcons(false, sprite);
        itemTipW.SetText(itemInfo);
        // Reward chaining and the repeated search both depend on the popup invoking this action.
        itemTipW.backAction = backAction;
        FirstPurchaseControl.RewardItem(this, itemData, "");
    }
}
