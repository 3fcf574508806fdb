/*
 * Puts cargo into a vehicle's zones. CreateRandomCargo runs the same routine twice, once for
 * ruined cars and once for normal cargo. Each run keeps a random subset of that zone array with
 * the requested count and places a new prefab instance in each kept zone. The brake light is
 * turned off at Start.
 */
using System;
using System.Collections.Generic;
using ExtensityMethodLibrary;
using UnityEngine;
//차량에 배치되는 화물정보 정의
public class CargoZoneInVehicleRandom : MonoBehaviour
{
    public Cargocontrol ruinCarPrefab;
    public List<CargoZoneInVehicle> ruinCarzoneTargetList = new List<CargoZoneInVehicle>();
    public CargoZoneInVehicle[] ruinCarZoneArray;

    public Cargocontrol normalCargoPrefab;
    public List<CargoZoneInVehicle> normalCargoZoneTargetList = new List<CargoZoneInVehicle>();
    public CargoZoneInVehicle[] normalCargoZoneArray;

    public GameObject BreakLight;
    // Start is called before the first frame update
    void Start()
    {
        ToggleBreakLight(false);
    }
    public void CreateRandomCargo(int ruinCarCount, int cargoCount)
    {
        RandomCargoList(ref ruinCarzoneTargetList, ruinCarZoneArray, ruinCarPrefab, ruinCarCount);
        RandomCargoList(ref normalCargoZoneTargetList, normalCargoZoneArray, normalCargoPrefab, cargoCount);
    }

    List<CargoZoneInVehicle> RandomCargoList(ref List<CargoZoneInVehicle> zoneTargetList, CargoZoneInVehicle[] zoneArray, Cargocontrol cargoPrefab, int targetCount)
    {
        // The list is rebuilt from the array on every call, so zones chosen in an earlier call are
        // not carried over.
        zoneTargetList.Clear();
        zoneTargetList.AddRange(zoneArray);
        //리스트에서 비어있는 항목 제거
        ExtensityMethod.ClearNullItem(ref zoneTargetList);
        //목표 카운트랑 다를 경우 리스트중 무작위 Skin을 제거
        while(zoneTargetList.Count > targetCount&& zoneTargetList.Count>0)
        {
            // Random zones are removed until the count matches: 5 zones with a target of 2 remove
            // 3. A target larger than the zone count keeps all of them, and a target of 0 or less
            // empties the list.
            int removeIndex = UnityEngine.Random.Range(0, zoneTargetList.Count * 100) % zoneTargetList.Count;
            zoneTargetList.RemoveAt(removeIndex);
        }

        for (int i = 0; i < zoneTargetList.Count; i++)
        {
            Cargocontrol skin = Instantiate(cargoPrefab);
            // SetCargo parents the new cargo at the zone's mission root and marks the zone as not
            // empty.
            zoneTargetList[i].SetCargo(skin);
        }
        return zoneTargetList;
    }

    public void ToggleBreakLight(bool flag)
    {
        // The null check lets vehicles without a brake light object use this component.
        if (BreakLight != null)
        {
            BreakLight.gameObject.SetActive(flag);
        }
    }
}
