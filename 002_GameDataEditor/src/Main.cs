/*
 * Serves as the game-wide hub, a single Main object that Sington creates on demand and keeps
 * across scene loads. It initializes the data store in Awake and caches the user record. Other
 * scripts use it for level keys and data, the current level and the player's money. The current
 * level lives in one of two user fields chosen by mission mode. The static money and stock helpers
 * all act on the cached user record.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using GameDataEditor;
using DarkTonic.MasterAudio;

public class Main : MonoBehaviour
{
    private static Main mainSington;


    public string scene1Name = "scene1";
    public string scene2Name = "scene2";

    /// <summary>
    /// Mission mode uses nowlevel and every other mode uses nowPipeLevel; the getter and the setter
    /// apply the same split.
    /// </summary>
    public int nowlevel
    {
        get
        {
            if (!ModeInfo.GetSington().IsInMissionMode)
            {
                return GetUserData().nowPipeLevel;
            }
            return GetUserData().nowlevel;
        }
        set
        {
            if (ModeInfo.GetSington().IsInMissionMode)
                GetUserData().nowlevel = value;
            else
                GetUserData().nowPipeLevel = value;
        }
    }
    [SerializeField] private GDEUserDataData _userData;


    private void Awake()
    {
        // AddComponent in Sington runs Awake immediately on the new active object, so the store is
        // initialized before Sington returns.
        GDEDataManager.Init("gde_data");
    }

    public Dictionary<string, object> GetGameDate()
    {
        return GDEDataManager.DataDictionary;
    }

    public List<string> GetKeysBySchema(string schemaName)
    {
        GDEDataManager.GetAllDataKeysBySchema(schemaName, out List<string> keysList);
        return keysList;
    }

    public GDELevelDataData GetNowLevelData(int levelIndex)
    {
        return GDEDataExtensions.TryGetCustom<GDELevelDataData>(GetLevelKey(levelIndex));
    }

    /// <summary>
    /// With index 3, crane mode gives "pipelevel3", scene "scene1" gives "level3" and any other
    /// scene gives "scene2level3".
    /// </summary>
    public string GetLevelKey(int levelIndex)
    {
        string s = "";
        if (ModeInfo.GetSington().IsInCraneMode)
        {
            s = "pipelevel";
        }
        else if (GetUserData().nowScene == "scene1")
        {
            s = "level";
        }
        else
        {
            s = "scene2level";
        }
        s = s + (levelIndex);
        return s;
    }

    public GDEUserDataData GetUserData()
    {
        // The record is looked up under "UserData" and reused for as long as IsNullOrEmpty reports
        // it as set.
        if (_userData.IsNullOrEmpty())
        {
            GDEDataExtensions.TryGetCustom("UserData", out _userData);
        }
        return _userData;
    }

    [ContextMenu("TestNextCarAndReload")]
    void TestNextCarAndReload()
    {
        var keys = GDEDataExtensions.GetKeysList<GDECarData>();
        // The selection moves to the next car key and wraps around. With 3 keys and the current
        // car at index 2, (2+1+3)%3 gives 0. An unknown car gives IndexOf -1, which selects the
        // first key.
        GetUserData().nowcar = keys[(keys.IndexOf(GetUserData().nowcar) + 1 + keys.Count) % keys.Count];
        Application.LoadLevel(Application.loadedLevelName);
    }

    public List<GDECarData> GetAllCars()
    {
        return GDEDataExtensions.GetDataList<GDECarData>();
    }

    public List<T> GetAnyData<T>(string name) where T : IGDEData, new()
    {
        List<T> datum = new List<T>();
        List<string> keys = Sington().GetKeysBySchema(name);
        for (int i = 0; i < keys.Count; i++)
        {
            GameDataEditor.DictionaryExtensions.TryGetCustom(GDEDataManager.DataDictionary, keys[i], out T data);
            datum.Add(data);
        }
        return datum;
    }


    // Update is called once per frame
    void Update()
    {

    }

    public static Main Sington()
    {
        if (mainSington == null)
        {
            GameObject gameobject = new GameObject();
            gameobject.name = "Main";
            // DontDestroyOnLoad keeps this object, along with its cached user data, alive across
            // scene loads.
            DontDestroyOnLoad(gameobject);
            mainSington = gameobject.AddComponent<Main>();
            return mainSington;
        }
        else
        {
            return mainSington;
        }
    }

    public static bool CheckEnoughtMoney(GDEUnLockItemData item)
    {
        return CheckEnoughtMoney(item.coin);
    }

    public static bool CheckEnoughtMoney(int count)
    {
        return Sington().GetUserData().money >= count;
    }

    public static void EarnMoney(int count, bool playSoundEffect = true)
    {
        AdjustMoney(count, playSoundEffect);
    }

    public static void PayMoeny(GDEUnLockItemData item, bool playSoundEffect = true)
    {
        PayMoeny(item.coin, playSoundEffect);
        // Paying for an item also removes one unit of its stock.
        SellUnlockItems(item);
    }

    public static void PayMoeny(int count, bool playSoundEffect = true)
    {
        AdjustMoney(-count, playSoundEffect);
    }

    public static void AdjustMoney(int countOffset, bool playSoundEffect)
    {
        // The offset is applied as given, with no lower bound; CheckEnoughtMoney is a separate
        // check.
        Sington().GetUserData().money += countOffset;
        if (playSoundEffect)
        {
            MasterAudio.PlaySound("Buy");
        }
    }

    public static bool CheckUnlockItemsAvailable(GDEUnLockItemData item)
    {
        // Only a count of exactly zero counts as unavailable, so -1, which SellUnlockItems leaves
        // unchanged, counts as available.
        if (item.goodCount == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public static void SellUnlockItems<T>(T item) where T : IGDEPropertyUnLockItem
    {
        SellUnlockItems(item.unLockItem);
    }

    public static void SellUnlockItems(GDEUnLockItemData item)
    {
        if (item == null)
        {
            Debug.LogError("GDEUnLockItemData Item is null");
            return;
        }

        if (item.goodCount == -1)
        {
            return;
        }


        if (item.goodCount > 0)
        {
            item.goodCount -= 1;
            // Selling also removes one unit from the item named by firstPurchaseUnlock, and this
            // repeats along that chain of items.
            if (!string.IsNullOrEmpty(item.firstPurchaseUnlock))
            {
                item.firstPurchaseUnlock.TryGetCustom(out GDEUnLockItemData firstPurchaseUnlockItem);
                SellUnlockItems(firstPurchaseUnlockItem);
            }
        }
        else
        {
            Debug.Log(item.Key + " --> Good have been sell out. Shouldn't be sell again");
        }
    }


}
