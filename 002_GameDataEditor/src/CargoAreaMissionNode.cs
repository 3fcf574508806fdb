/*
 * Runs a cargo parking step of a mission. MissionInit hides the park area, and MissionStart finds
 * the target vehicle, links the crane's center trigger to the park area, can move this node onto a
 * cargo zone of a truck, sets which cargo type the area accepts, and only then shows the area.
 * Update checks the park area every frame, and MissionComplete plays a sound, updates the cargo
 * zone and starts the next nodes.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class CargoAreaMissionNode : MissionNode
{
    public bool inVehicleArea;
    public VehicleType targetVehileType;
    [SerializeField]
    private VehicleType targetVehilce;
    public bool unloadToCargoArea;
    public ConnectCargoToDisc connectCargo;
    public CargoZoneInVehicle targetCargoZone;
    public ParkArea parkAre;
    public ParkAreaCenterTrigger parkAreaCenterTrigger;

    //카고 위치에 파킹구역설정
    public override void MissionInit()
    {
        base.MissionInit();
        if (connectCargo == null)
        {
            // When no connector is assigned, the one on the park area object is used; the loading
            // branch of MissionStart and MissionComplete read its targetCargo.
            connectCargo = parkAre.GetComponent<ConnectCargoToDisc>();
        }
        // The area stays hidden until MissionStart has set its accepted cargo type.
        parkAre.gameObject.SetActive(false);
    }
    public override void MissionStart()
    {
        base.MissionStart();
        if (ModeInfo.GetSington().IsInMissionMode)
        {
            CarParkGameRule.Instance.ClearNavigations();
        }
        targetVehilce = VehicleType.GetVehicle(targetVehileType, false);
        CarParkGameRule carParkGameRule = CarParkGameRule.Instance;

        //연결장치에서 센터트리거 프리펩 연결
        if (carParkGameRule.currentVehicleType.targetCrane != null)
        {
            // A center trigger is looked up only when the current vehicle has a crane; otherwise
            // the serialized value is kept.
            parkAreaCenterTrigger = carParkGameRule.currentVehicleType.targetCrane.craneRootItem.GetComponentInChildren<ParkAreaCenterTrigger>();
        }
        if (parkAreaCenterTrigger != null)
        {
            parkAreaCenterTrigger.centerTrigger = parkAre.center;
        }

        //트레일러에 있는 화물 칸 위치에 미션이 생겨야함
        if (inVehicleArea)
        {
            // IsTargetZone compares a zone's IsEmpty with this flag, so unloading looks for an
            // empty zone and loading looks for a filled one.
            targetCargoZone = CargoZoneInVehicle.GetTargetTruckCargoZone(targetVehilce,unloadToCargoArea, false);
            if (targetCargoZone == null)
            {
                Debug.LogError("Error : can not find target vehilce cargo area zone");
                // Returning here skips activating the park area, so Update can never complete this
                // mission.
                return;
            }

            transform.SetParent(targetCargoZone.missionPositionRoot);
            transform.localRotation = Quaternion.identity;
            transform.localPosition = Vector3.zero;

            if (!unloadToCargoArea)
            {
                // When loading, the node is raised by the cargo height, so the area sits on top of
                // the cargo; a height of 2.5 puts it 2.5 units above the zone root.
                transform.position += Vector3.up * targetCargoZone.currentCargo.height;
                connectCargo.targetCargo = targetCargoZone.currentCargo;
            }

            //카고의 주차관련 규칙을 삭제
            if (targetCargoZone.currentCargo != null)
            {
                targetCargoZone.currentCargo.triggerCombos.ClearTriggerColliderList();
            }

        }
        if (unloadToCargoArea)
        {
            // When unloading, the area accepts the cargo now on the crane disc; when loading, it
            // accepts the cargo taken from the zone.
            parkAre.targetParkType = carParkGameRule.currentVehicleType.targetCrane.disc.currentCargo.cargoType;
        }
        else
        {
            parkAre.targetParkType = connectCargo.targetCargo.cargoType;
        }
        parkAre.gameObject.SetActive(true);
    }
    void Update()
    {
        if (isActive)
        {
            if (parkAre.succeed)
            {
                MissionComplete();
                parkAre.gameObject.SetActive(false);
            }
        }
    }
    public override void MissionComplete()
    {
        MasterAudio.PlaySound("BodyConnect");
        base.MissionComplete();

        //카고 구역위치에서 미션정보를 설정한필요
        if (inVehicleArea&& targetCargoZone!=null)
        {
            // SetCargo sets IsEmpty from whether the cargo is null, so unloading fills the zone
            // and loading empties it.
            targetCargoZone.SetCargo(unloadToCargoArea?connectCargo.targetCargo : null);
        }
        //다음 미션이 존재하면 다음미션을 시작
        StartNextNodes();
    }
}
