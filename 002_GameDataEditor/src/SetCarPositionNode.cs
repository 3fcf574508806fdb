/*
 * A mission node that puts the player's vehicle at this node's transform, then completes and
 * starts the following nodes. MissionInit hides the view object. MissionStart delays the placement
 * by 0.1 seconds through Invoke. Truck reuses CarParkGameRule's userCar when one is set, and
 * otherwise spawns a bus prefab and registers it. Crane spawns the loader prefab named in user
 * data. Every other type first looks up an existing VehicleType by id and only instantiates
 * targetVehicle when none is found.
 */
using UnityEngine;

public class SetCarPositionNode : MissionNode
{
    public CarType nowCarType;
    public GameObject view;
    public VehicleType targetVehicle;
    /// <summary>
    /// Height added to the node's own position before spawning, for Crane only; with 1, a node at
    /// y=0 spawns the loader at y=1.
    /// </summary>
    public float vehicleMinUpOffset=1f;

    public override void MissionInit()
    {
        view.SetActive(false);
        base.MissionInit();
    }

    public override void MissionStart()
    {
        base.MissionStart();
        // The string must match the SetCarPosition method name, so placement and completion both
        // happen 0.1 s after MissionStart returns.
        Invoke("SetCarPosition", 0.1f);
    }

    void SetCarPosition()
    {
        if(nowCarType == CarType.Crane)
        {
            transform.position = transform.position + Vector3.up * vehicleMinUpOffset;
        }
        GameObject car = null;
        VehicleType type = null;
        if(nowCarType == CarType.Truck)
        {
            if (CarParkGameRule.Instance.userCar == null)
            {
                // Truck mode spawns car2 and other modes spawn car1. The new controller becomes
                // userCar, so later Truck placements reuse that car instead of spawning again.
                if (ModeInfo.GetSington().IsInTruckMode)
                {
                    car = Instantiate(Resources.Load("Bus/car2") as GameObject, transform.position, transform.rotation);
                }
                else
                {
                    car = car = Instantiate(Resources.Load("Bus/car1") as GameObject, transform.position, transform.rotation);
                }

                CarParkGameRule.Instance.userCar = car.GetComponent<RCCCarControllerV2>();
                type = car.GetComponent<VehicleType>();
                type.ToggleVehicleType(false,false);
            }
            else
            {
                car = CarParkGameRule.Instance.userCar.gameObject;

            }
        }
        else if(nowCarType == CarType.Crane)
        {
            car = Instantiate(Resources.Load("Bus/" + Main.Sington().GetUserData().nowLoader) as GameObject, transform.position, transform.rotation);
            type = car.GetComponent<VehicleType>();
            type.ToggleVehicleType(false, false);
        }
        else if(nowCarType == CarType.TowerCrane)
        {
            // When a vehicle with this id already exists, it is moved here instead of a new one
            // being spawned.
            type = VehicleType.GetVehicle(targetVehicle.vehicleTypeId, true);
            if(type!= null)
            {
                Debug.Log("print null");
                car = type.gameObject;
            }
            if (car == null)
            {
                car = Instantiate(targetVehicle.gameObject, transform.position, transform.rotation);
                car.GetComponent<VehicleType>().ToggleVehicleType(false, false);
                
            }
        }
        else
        {
            type = VehicleType.GetVehicle(targetVehicle.vehicleTypeId, true);
            if (type != null)
            {
                Debug.Log("print null");
                car = type.gameObject;
            }
            if (car == null)
            {
                car = Instantiate(targetVehicle.gameObject, transform.position, transform.rotation);
                Debug.Log("ddd"+ car.name );
                car.GetComponent<VehicleType>().ToggleVehicleType(false, false);
                CargoZoneInVehicleRandom random = car.GetComponentInChildren<CargoZoneInVehicleRandom>();
                if(random!=null)
                    random.CreateRandomCargo(ruinCarCount, cargoCount);

                else
                {
                    Debug.LogError(null);
                }
                car = null;
            }
        }
            // Puts a found or reused car on this node's position and rotation; a car spawned here
            // already starts at that pose.
            if (car != null)
            {
                car.transform.position = transform.position;
                car.transform.eulerAngles = transform.eulerAngles;
            }
        MissionComplete();
    }

    public override void MissionComplete()
    {
        base.MissionComplete();
        StartNextNodes();
    }

}
