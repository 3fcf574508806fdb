/*
 * Drives one level button on the level-select screen from a GDELevelDataData record. FreshData
 * stores the record, and FreshLevelState then derives the level number from the key, picks one of
 * three looks (locked, unlocked with no stars, starred) and fills the reward slots. OnClick writes
 * the chosen level into Main and loads the game scene, but only when the icon is not locked.
 * GetRewardList is static so LevelSelect can build the same reward list when it grants rewards.
 */
using GameDataEditor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LevelIcon : MonoBehaviour
{
    public Text levelText;
    public Text lockLevelText;
    public GameObject lockedRoot;
    public Image lockimage;
    public Image[] stars;
    public GameObject star;
    public Sprite lightStar;
    public Sprite darkStar;
    public int level;
    public int starCount;
    public bool islock;

    public GameObject levelRewardRoot;
    public LevelRewardInfo[] levelReward;
    public List<ItemsLayout> itemLayout = new List<ItemsLayout>();
    /// <summary>
    /// FreshLevelState and SetRewardState both read this record's Key, so FreshData must run before
    /// either of them.
    /// </summary>
    [SerializeField] public GDELevelDataData data;

    public bool isPipMode = false;

    public void FreshData(GDELevelDataData levelData)
    {
        data = levelData;
        FreshLevelState();
    }

    [ContextMenu("FreshLevelState")]
    public void FreshLevelState(bool resetData = false)
    {
        if (resetData)
        {
            // The record is re-read by its key so that stored changes, such as those made by
            // unlocking all levels, show up.
            data = GDEDataExtensions.TryGetCustom<GDELevelDataData>(data.Key);
        }
        gameObject.name = data.Key;

        if (data.levelRewardItems.Count > 0)
        {
            itemLayout.SetItemLayout(data.levelRewardItems);
        }
        if (isPipMode)
        {
            // The key is a text prefix followed by the number. "pipelevel3" drops 9 characters to
            // give 3, and "level12" drops 5 to give 12. These are prefixes that Main.GetLevelKey
            // builds.
            level = int.Parse(data.Key.Remove(0, 9));
        }
        else
        {
            level = int.Parse(data.Key.Remove(0, 5));
        }       
        starCount = data.nowStars;

        // The lock takes priority, so a locked level shows the lock even if nowStars is above
        // zero.
        if (!data.isunlock)
        {
            SetLock();
        }
        else if (starCount > 0)
        {
            SetStars();
        }
        else
        {
            SetNoStar();
        }

        SetRewardState(false);
    }
    public void SetLock()
    {
        islock = true;
        lockedRoot.SetActive(true);
        lockLevelText.gameObject.SetActive(false);
        lockimage.enabled = true;
        levelText.enabled = false;
        levelText.text = level + "";

        star.SetActive(false);
    }
    public void SetNoStar()
    {
        // In mission mode an unstarred level keeps lockedRoot visible but shows its number in
        // lockLevelText instead of the lock image. Other modes use the plain layout.
        if (ModeInfo.GetSington().IsInMissionMode)
        {
            lockedRoot.SetActive(true);
            islock = false;
            lockimage.enabled = false;
            star.SetActive(false);
            lockLevelText.gameObject.SetActive(true);
            lockLevelText.text = level + "";
        }
        else
        {
            SetNoStarCrane();
        }     
    }
    public void SetNoStarCrane()
    {
        lockedRoot.SetActive(false);
        islock = false;
        lockimage.enabled = false;
        star.SetActive(false);
        levelText.enabled = true;
        levelText.text = level + "";
    }
    public void SetStars()
    {
        islock = false;
        lockimage.enabled = false;
        star.SetActive(true);
        levelText.enabled = true;
        lockedRoot.SetActive(false);
        levelText.text = level + "";
        // With 3 star images and starCount 2, only stars[0] and stars[1] are switched on.
        for (int i = 0; i < stars.Length; i++)
        {
            if (i < starCount)
            {
                stars[i].gameObject.SetActive(true);
            }
        }
    }

    public void OnClick()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound("Menu_Click01");
        if (!islock)
        {
            if (isPipMode)
            {
                // In non-pipe mode the Main.nowlevel setter sends the value to nowlevel or
                // nowPipeLevel, depending on mission mode.
                Main.Sington().GetUserData().nowPipeLevel = level;
            }
            else
            {
                Main.Sington().nowlevel = level;
            }

            Loading.LoadScene("ingame", "Loading");
        }
    }

    public void SetRewardState(bool isrefresh = false)
    {
        if (isrefresh)
        {
            // The stored record is re-read by key, so the slots follow it rather than the cached
            // copy.
            GDEDataExtensions.TryGetCustom(data.Key, out data);
        }
        if (data.levelRewardItems.Count == 0)
        {
            levelRewardRoot.SetActive(false);
        }
        else
        {
            // All slots are hidden first and then one is shown per reward, so levelReward needs at
            // least as many slots as the level has reward items.
            for (int i = 0; i < levelReward.Length; i++)
            {
                levelReward[i].rewardRoot.SetActive(false);
            }
            List<GDEUnLockItemData> rewardRealList = GetRewardList(data);

            for (int i = 0; i < rewardRealList.Count; i++)
            {
                levelReward[i].rewardRoot.SetActive(true);
                // A single hadRewarded flag applies to every slot of the level.
                levelReward[i].SetValue(rewardRealList[i].firstPurchaseIcon, rewardRealList[i].info, data.hadRewarded);
            }
        }
    }

    public static List<GDEUnLockItemData> GetRewardList(GDELevelDataData data)
    {
        List<GDEUnLockItemData> localrList = new List<GDEUnLockItemData>();
        for (int i = 0; i < data.levelRewardItems.Count; i++)
        {
            GDEUnLockItemData item_data = data.levelRewardItems[i];

            // A sold-out item (goodCount 0) is replaced by the level's backup reward. Each
            // sold-out entry maps to that same backup item.
            if (item_data.goodCount == 0)
            {
                item_data = GDEDataExtensions.TryGetCustom<GDEUnLockItemData>(data.backupRewardItemKey);
            }

            localrList.Add(item_data);
        }
        return localrList;
    }
}

[Serializable]
public class LevelRewardInfo
{
    public GameObject rewardRoot;
    public Image rewardImg;
    public Text rewardText;
    public Color hasGotColor = Color.gray;

    public void SetValue(string spritePath, string textInfo, bool hasGot)
    {

        rewardImg.sprite = Resources.Load<Sprite>(spritePath);
        if (hasGot)
        {
            // A claimed reward is greyed out and then hidden, so only unclaimed rewards stay
            // visible.
            rewardImg.color = hasGotColor;
            rewardText.color = hasGotColor;

            rewardImg.gameObject.SetActive(false);
            rewardText.gameObject.SetActive(false);
        }
        else
        {
            rewardImg.color = Color.white;
            rewardText.color = Color.white;
            rewardImg.gameObject.SetActive(true);
            rewardText.gameObject.SetActive(true);
        }
        rewardText.text = textInfo == null ? "" : textInfo;
    }
}
