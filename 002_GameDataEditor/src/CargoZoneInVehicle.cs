using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Runs Update in the editor too, so changing the empty flag in the Inspector also updates the
/// locks.
/// </summary>
[ExecuteInEditMode]
// 대형차량에서 화물을 적재하는 공간 정의
public class CargoZoneInVehicle : MonoBehaviour
{
    public Rigidbody parentRigid;
    public Joint fouJoint;
    public Cargocontrol currentCargo;
    [SerializeField]
    private bool _isEmpty = true;
    //적재 방식 확인, Lock으로 하나씩 풀림
    public bool IsEmpty
    {
        get
        {
            return _isEmpty;
        }
        // Always refreshes the locks, even when the value is unchanged.
        set
        {
            ToggleZoneState(value);
        }
    }
    public ContainLock[] containLocks;

    private bool pre_State;

    public Transform missionPositionRoot;

    /// <summary>
    /// Shared by all zones and kept by OnEnable and OnDisable; its order also marks the most
    /// recently picked zone.
    /// </summary>
    public static List<CargoZoneInVehicle> truckCargoZoneList = new List<CargoZoneInVehicle>();

    /// <summary>
    /// 대형차량의 화물적재공간중 특정조건에 맞는 공간을 반환
    /// </summary>
    public static CargoZoneInVehicle GetTargetTruckCargoZone(VehicleType targetVehilce, bool unloadToCargoArea, bool initList = true)
    {
        //차종이 없으면 바로 종료
        if (targetVehilce == null)
        {
            return null;
        }
        CargoZoneInVehicle returnZone = null;
        // When cleared, the list is refilled by FindObjectsOfType below.
        if (initList)
            truckCargoZoneList.Clear();
        //파괴된 차량 제거
        for (int i = truckCargoZoneList.Count - 1; i >= 0; i--)
        {
            // Unity's == null is also true for destroyed zones.
            if (truckCargoZoneList[i] ==null)
            {
                truckCargoZoneList.RemoveAt(i);
            }
        }

        if (truckCargoZoneList.Count == 0)
        {
            truckCargoZoneList.AddRange(FindObjectsOfType<CargoZoneInVehicle>());
        }
        //대상의 차종과 적재여부가 맞는 공간 추가
        List<CargoZoneInVehicle> list = new List<CargoZoneInVehicle>();

        for (int i = 0; i < truckCargoZoneList.Count; i++)
        {
            if (truckCargoZoneList[i].IsTargetZone(targetVehilce, unloadToCargoArea))
            {
                list.Add(truckCargoZoneList[i]);   
            }
        }
        //리스트의 마지막것을 제거  현재 사용중인 차량일 확률이 높음
        if (list.Count>1)
        {
            // With two or more matches the last one, the most recently picked or enabled, is
            // dropped so it is not picked again.
            list.RemoveAt(list.Count-1);
        }

        //리스트중 무작위 위치 계산
        if (list.Count > 0)
        {
            // With 3 matches a roll of 151 gives index 1.
            returnZone = list[UnityEngine.Random.Range(0, list.Count * 100) % list.Count];
            //중복위치를 피하기 위하여 마지막으로 적재된 정보를 갱신
            truckCargoZoneList.Remove(returnZone);
            // Moving the pick to the end makes the next call skip it.
            truckCargoZoneList.Add(returnZone);

        }
        return returnZone;
    }

    private void OnDisable()
    {
        truckCargoZoneList.Remove(this);
    }
    private void OnEnable()
    {
        truckCargoZoneList.Add(this);
    }

    // Use this for initialization
    void Start()
    {
        parentRigid = GetComponentInParent<Rigidbody>();
        fouJoint = gameObject.GetComponentInParent<Joint>();
    }

    // Update is called once per frame
    void Update()
    {
        // Catches the field being changed without the setter, as in the Inspector; assigning
        // through the setter re-applies the locks.
        if (IsEmpty != pre_State)
        {
            IsEmpty = IsEmpty;
        }
    }
    public void ToggleZoneState(bool flag)
    {
        _isEmpty = flag;
        FreshZoneState();
    }
    [ContextMenu("FreshZoneState")]
    public void FreshZoneState()
    {
        // Recorded first so Update sees no change after this refresh.
        pre_State = IsEmpty;
        //구역이 비어있으면 자물쇠 잠김    구역이 차더라도 자물쇠 잠금은 보류
        for (int i = 0; i < containLocks.Length; i++)
        {
            if (containLocks[i] != null)
            {
                containLocks[i].ToggleLockState(IsEmpty);
            }
        }
    }

    /// <summary>
    /// 현재 차량 상태의 구역이 조건에 맞는지 확인
    /// </summary>
    public bool IsTargetZone(VehicleType targetVehilce, bool emptyFlag)
    {
        if (IsEmpty != emptyFlag)
        {
            return false;
        }

        // Matches a zone on the vehicle body itself or on a unit jointed to it.
        if (parentRigid == targetVehilce.Rigid||(fouJoint != null && fouJoint.connectedBody == targetVehilce.Rigid))
        {
            return true;
        }

        return false;
    }

    public void SetCargo(Cargocontrol targetCargo)
    {
        currentCargo = targetCargo;
        // A null cargo marks the zone empty.
        IsEmpty = currentCargo == null;
        if (currentCargo != null)
        {
            currentCargo.transform.SetParent(missionPositionRoot);

            // Cargo sits exactly at the mission root with its rotation.
            currentCargo.transform.localPosition = Vector3.zero;
            currentCargo.transform.localRotation = Quaternion.identity;
        }
    }
}
