/*
 * Runs free-mode checkpoints. Every frame it finds the point in allPointList nearest to the player
 * and moves a single spawned checkpoint there, unless that point was collected recently. A
 * "TriggerCheckPoint" notification awards random coins, records the point in conflictPointPosition
 * and destroys the checkpoint. It also saves the nearest car spawn point index to PlayerPrefs and
 * reads it back.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class FreeModeCheckPointManager : MonoBehaviour {
    /// <summary>
    /// Set in Start. The static SaveCarSpwanPointIndex does nothing until it is set.
    /// </summary>
    public static FreeModeCheckPointManager single = null;
    public int totalReward = 0;
    public Vector2 pointRewardRange = new Vector2(50, 100);
    public Transform player;
    public int triggerInCount = 0;
    public GameObject freeModeCheckPointPrefab;
    public Transform pointPositionParent;
    public GameObject currentCheckPoint;
    public RandomObjectInHand randomItem;
    public List<Transform> allPointList = new List<Transform>();
    public Transform currentNearstPoint;
    private Transform preNearstPoint;
    public int checkConflictCount = 2;
    /// <summary>
    /// Holds recently collected points, oldest first, capped at checkConflictCount.
    /// </summary>
    public List<Transform> conflictPointPosition = new List<Transform>();
    public List<Transform> carSpawnPoints = new List<Transform>();

    void Start() {
        single = this;
        if (checkConflictCount < 1)
            checkConflictCount = 1;
        UnlockTypePanel.ToggleOjectActive(allPointList, false);
        NotificationCenter.DefaultCenter.AddObserver(this, "TriggerCheckPoint");
    }

    void Update() {
        if (player == null && CarParkGameRule.Instance != null && CarParkGameRule.Instance.userCar != null)
            player = CarParkGameRule.Instance.userCar.transform;
        SearchNearstPoint();
    }
    [ContextMenu("GetAllPointPosition")]
    public void GetAllPointPosition() {
        if (pointPositionParent != null) {
            allPointList.Clear();
            for (int i = 0; i < pointPositionParent.childCount; i++) {
                allPointList.Add(pointPositionParent.GetChild(i));
            }
        }
    }

    public void TriggerCheckPoint(NotificationCenter.Notification note) {
        // A point already in the conflict list pays nothing.
        if (AddToConflict(currentNearstPoint) && currentCheckPoint != null) {
            triggerInCount++;
            // The integer Random.Range excludes its maximum, so the defaults pay 50 to 99.
            int playerGetCoin = UnityEngine.Random.Range((int)pointRewardRange.x, (int)pointRewardRange.y);
            totalReward += playerGetCoin;
            CarParkGameRule.Instance.uiCtrl.ShowMoneyReward(playerGetCoin);
            GameObject.Destroy(currentCheckPoint);
            currentCheckPoint = null;
            // The nearest point is now in the conflict list, so no checkpoint is created until a
            // different point becomes nearest.
            SearchNearstPoint();
        }
    }

    void SearchNearstPoint() {
        if (player != null) {
            currentNearstPoint = SearchNearstPoint(player.position);
            CreateNearstCheckPoint(currentNearstPoint);
        }
        else {
            currentNearstPoint = null;
        }
    }
    public Transform SearchNearstPoint(Vector3 position) {
        var list = allPointList;
        return SearchNearstPoint(ref position, list);
    }
    public static Transform SearchNearstPoint(ref Vector3 position, List<Transform> positionList) {
        // An empty list yields index -1, and the indexer then throws.
        return positionList[SearchNearstPoint(position, positionList)];
    }
    /// <summary>
    /// Uses a strict comparison, so ties keep the earlier index.
    /// </summary>
    public static int SearchNearstPoint(Vector3 position, List<Transform> positionList) {
        int result = -1;
        Vector3 distance = Vector3.zero;
        float distanceLength = float.MaxValue;
        for (int i = 0; i < positionList.Count; i++) {
            distance = positionList[i].transform.position - position;
            if (distance.magnitude < distanceLength) {
                distanceLength = distance.magnitude;
                result = i;
            }
        }
        return result;
    }
    public void CreateNearstCheckPoint(Transform point) {
        if (point == null || conflictPointPosition.Contains(point))
            return;
        if (currentCheckPoint == null) {
            // Only one checkpoint instance exists at a time, parented to this manager.
            currentCheckPoint = Instantiate(freeModeCheckPointPrefab);
            currentCheckPoint.transform.parent = transform;
        }
        if (randomItem == null)
            randomItem = currentCheckPoint.GetComponent<RandomObjectInHand>();
        if (currentCheckPoint != null) {
            currentCheckPoint.transform.position = point.transform.position;
            // ChangeObject runs only when the target point changes, so the item does not reshuffle
            // every frame.
            if (randomItem != null && preNearstPoint != point) {
                preNearstPoint = point;
                randomItem.ChangeObject();
            }
        }
    }
    public bool AddToConflict(Transform point) {
        bool result = false;
        if (!conflictPointPosition.Contains(point)) {
            conflictPointPosition.Add(point);
            result = true;
        }
        // With checkConflictCount 2, collecting a third point drops the oldest, so only the last
        // two stay blocked.
        if (result && conflictPointPosition.Count > checkConflictCount && conflictPointPosition.Count > 1)
            conflictPointPosition.RemoveAt(0);
        return result;
    }

    public static void SaveCarSpwanPointIndex() {
        if (CarParkGameRule.Instance != null && CarParkGameRule.Instance.userCar != null && single != null) {
            single.SetSpwanPointIndex();
        }
    }
    void SetSpwanPointIndex() {
        // Saves the nearest spawn index, then reads it back through GetTargetSpawnPoint to store
        // that point's pose in ModeInfo.
        int spawnPointIndex = SearchNearstPoint(CarParkGameRule.Instance.userCar.transform.position, carSpawnPoints);
        Debug.Log("SetSpwanPointIndex : " + spawnPointIndex + " --> Time " + Time.unscaledTime);
        PlayerPrefs.SetInt("CarSpawnPointIndex", spawnPointIndex);
        var target = GetTargetSpawnPoint();
        ModeInfo.GetSington().StoreCarPosition(target.position, target.eulerAngles);
    }
    public Transform GetTargetSpawnPoint() {
        int spawnPointIndex = PlayerPrefs.GetInt("CarSpawnPointIndex", 0);
        Debug.Log("GetSpwanPointIndex : " + spawnPointIndex + " --> Time " + Time.unscaledTime);
        spawnPointIndex = Mathf.Clamp(spawnPointIndex, 0, carSpawnPoints.Count - 1);
        return carSpawnPoints[spawnPointIndex];
    }
}
