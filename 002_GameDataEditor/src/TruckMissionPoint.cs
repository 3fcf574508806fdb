using UnityEngine;
using System;
using System.Collections.Generic;

public class TruckMissionPoint : MonoBehaviour
{
    /// <summary>
    /// The rule is maxReward - timeDecreaseRatio*(time - missionTime), clamped between min and max.
    /// With the defaults, 150s gives 1000-10*30=700, and 120s or less gives 1000.
    /// </summary>
    [Header("当前任务的奖励=clamp(100-10（你花费的时间-30），100，50)")]
    public float missionTime = 120;
    public int maxReward = 1000;
    public int minReward = 500;
    public float timeDecreaseRatio = 10;
    [Header("当前任务的起始点")]
    public Transform sourcePointStartPosition;

    public int GetRewardValue(float useTime)
    {
        return (int)Mathf.Clamp(maxReward -
            timeDecreaseRatio * (useTime - missionTime), minReward, maxReward);
    }


    void Start()
    {
        sourcePointStartPosition.gameObject.SetActive(false);

        for (int i = 0; i < unlockAreaPrefabs.Count; i++)
        {
            UnlockTypePanel.ToggleOjectActive<UnlockBodyNode>(unlockAreaPrefabs[i], false);
        }
    }

    [Header("可选择的区域")]
    public List<UnlockBodyNode> unlockAreaPrefabs = new List<UnlockBodyNode>();

    public UnlockBodyNode unlockAreaInstance;

    /// <summary>
    /// The random area is only picked when there is no instance yet, so showing it again keeps the
    /// same area.
    /// </summary>
    public void ToggleUnlockArea(bool flag)
    {
        if (flag)
        {
            if (unlockAreaInstance == null)
            {
                int value = UnityEngine.Random.Range(0, unlockAreaPrefabs.Count);
                var target = unlockAreaPrefabs[value];

                unlockAreaInstance = GameObject.Instantiate(target);

                unlockAreaInstance.transform.parent = target.transform.parent;
                unlockAreaInstance.transform.position = target.transform.position;
                unlockAreaInstance.transform.rotation = target.transform.rotation;
            }
        }

        if (unlockAreaInstance != null)
            if (unlockAreaInstance.gameObject.activeSelf != flag)
                unlockAreaInstance.gameObject.SetActive(flag);
    }
}
