/*
 * Holds game-wide settings in static members. The current game mode and free sub-mode are plain
 * static fields, so they are not saved between runs. Reward and fuel amounts are static values.
 * The unlock flags for free mode and scene 2 levels are stored in PlayerPrefs as 1, with a missing
 * key read as locked. GetNowUnLockStar adds up the stars of unlocked levels from the LevelData
 * records.
 */
using UnityEngine;
using GameDataEditor;

public class GameConfiguration : MonoBehaviour
{
    //游戏总模式；正常游戏模式，自由模式；
    private static GameMode gameMode = GameMode.Normal;
    /// <summary>
    /// 自由模式游戏中的各个模式；是自己私有模式的补充；
    /// </summary>
    private static FreeModeClasee freeMode = FreeModeClasee.Free_Plane;
    //获取关卡模式；正常模式 ，自由模式；
    public static GameMode GetGameMode() { return GameConfiguration.gameMode; }
    //获取自由模式中的某一种模式：如自由对战1的模式，自由关卡2（玩法类型）模式，v3v3模式 ；
    public static FreeModeClasee GetFreeMode() { return GameConfiguration.freeMode; }
    //改变游戏模式；
    public static void ChangeGameMode(GameMode mode)
    {

        // Only changes the static field, and nothing is written to PlayerPrefs.
        gameMode = mode;
    }
    public static void ChangeFreeMode(FreeModeClasee mode)
    {
        freeMode = mode;
    }
    public static bool isNormalMode()
    {
        return gameMode == GameMode.Normal;
    }
    //宝箱时领取的奖励
    public static int TreasureRewardMoney = 2000;
    public static int CheckPointRewardMoney = 500;
    //跑一圈的油耗；
    public static int OilConsume = 10;


    #region 自由模式解锁代码
    //星星解锁；
    public static int NeedUnlockStar = 36;
    /// <summary>
    /// These are the PlayerPrefs keys for the unlock flags. Each stays 0 until its Set method
    /// writes 1.
    /// </summary>
    static string Scene1FreeUnlock = "scene1Freeunlock";
    static string Scene2FreeUnlock = "scene2Freeunlock";


    //获取当前玩家当前已经解锁关卡的总星星数；
    public static int GetNowUnLockStar()
    {
        int star = 0;
        // Loads the LevelData records through Main.Sington().GetAnyData and adds nowStars for
        // unlocked levels only. For example, unlocked levels with 3 and 2 stars plus a locked one
        // with 3 give 5.
        var levelDataDatas =Main.Sington().GetAnyData<GDELevelDataData>("LevelData");
        for (int i = 0; i < levelDataDatas.Count; i++)
        {
            if (levelDataDatas[i].isunlock)
            {
                star += levelDataDatas[i].nowStars;
            }
        }
        return star;
    }
    /// <summary>
    /// 第一个场景的自由模式解锁状态；
    /// </summary> 
    /// <returns></returns>
    public static bool GetScene1FreeUnlockState()
    {
        // Only a stored 1 counts as unlocked. A missing key reads 0.
        return (PlayerPrefs.GetInt(Scene1FreeUnlock, 0) == 1);
    }
    /// <summary>
    /// 解锁第一个场景的自由模式；
    /// </summary>
    public static void SetScene1FreeUnlockMode()
    {
        PlayerPrefs.SetInt(Scene1FreeUnlock, 1);
    }
    /// <summary>
    /// 第二个场景的自由模式解锁状态；
    /// </summary>
    /// <returns></returns>
    public static bool GetScene2FreeUnlockState()
    {
        return (PlayerPrefs.GetInt(Scene2FreeUnlock, 0) == 1);
    }

    /// <summary>
    /// 解锁第二个场景的自由模式；
    /// </summary>
    public static void SetScene2FreeUnlockMode()
    {
        PlayerPrefs.SetInt(Scene2FreeUnlock, 1);
    }
    #endregion
    #region 场景2 第一阶段关卡解锁；
    /// <summary>
    /// 场景2关卡解锁；
    /// </summary>
    static string Scene2LevelUnlock = "scene2Levelunlock";
    /// <summary>
    /// 查看场景2是否已经解锁；
    /// </summary>
    /// <returns></returns>
    public static bool GetScene2LevelUnlockState()
    {
        return (PlayerPrefs.GetInt(Scene2LevelUnlock, 0) == 1);
    }
    /// <summary>
    /// 设置场景2的关卡已经解锁；
    /// </summary>
    public static void SetScene2LevelUnlockMode()
    {
        PlayerPrefs.SetInt(Scene2LevelUnlock, 1);
    }
    #endregion
}
