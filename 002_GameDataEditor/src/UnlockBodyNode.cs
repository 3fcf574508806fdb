/*
 * A mission node that turns on a parking area. While the node is active, it snaps the current
 * vehicle into the area once the area's center reports a hit, and it completes when the area
 * reports success. On completion it plays a sound, switches the follow camera, hides the area and
 * starts the following nodes. Last, it detaches the body from the bus that reached the center.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class UnlockBodyNode : MissionNode
{
    public ParkArea parckAre;
    /// <summary>
    /// Set when the snap begins and never cleared here, so Auto starts its tweens at most once for
    /// each node instance.
    /// </summary>
    bool isStoping;
    public override void MissionInit()
    {
        base.MissionInit();
        parckAre.gameObject.SetActive(false);
    }

    public override void MissionStart()
    {
        base.MissionStart();
        parckAre.gameObject.SetActive(true);
    }

    void Update()
    {
        if (isActive)
        {
            Auto();
            if (parckAre.succeed)
            {
                MissionComplete();
            }
        }
    }

    public void Auto()
    {
        if (isStoping)
        {
            return;
        }
        if(parckAre.center.hitCount>0)
        {
            isStoping = true;
            bool isConnected = false;
            // The vehicle's control flag is saved so it can be restored when the 1-second move and
            // rotate tweens finish.
            bool isCancontrol;

            GameObject car = CarParkGameRule.Instance.currentVehicleType.gameObject;
            isCancontrol = car.GetComponent<RCCCarControllerV2>().canControl;
            car.GetComponent<RCCCarControllerV2>().canControl = false;
            if (car.GetComponent<PartyBus>() != null && car.GetComponent<PartyBus>().nowConnetBody != null)
            {
                isConnected = true;
                // Parenting the connected body to the car makes it follow the tweened car. When
                // the rotation completes, the body goes back to the car's parent.
                car.GetComponent<PartyBus>().nowConnetBody.transform.parent = car.transform;
            }
            car.transform.DOMove(new Vector3(parckAre.center.transform.position.x, car.transform.position.y, parckAre.center.transform.position.z),1);
            car.transform.DORotate(parckAre.center.transform.rotation.eulerAngles, 1).OnComplete(()=>
            {
                Debug.LogError("stop");
                car.GetComponent<Rigidbody>().velocity = Vector3.zero;
                car.GetComponent<RCCCarControllerV2>().canControl = isCancontrol;
                if (isConnected)
                {
                    car.GetComponent<PartyBus>().nowConnetBody.transform.parent = car.transform.parent;
                }

            });
        }

    }

    public override void MissionComplete()
    {
        Debug.Log("UnlockBodyNode MissionComplete " + Time.time);
        MasterAudio.PlaySound("BodyConnect");
        CarParkGameRule.Instance.cameraList.dataList[0].cameraName[0] = "Camera1";
        CarParkGameRule.Instance.nowCameraIndex = 0;
        CarParkGameRule.Instance.followCamera.ChangeCameraByName("Camera1",true);
        CarParkGameRule.Instance.followCamera.ChangeCameraByName("CarBack", true);
        if(CarParkGameRule.Instance.userCarLightsCtrl!=null)
        {
            CarParkGameRule.Instance.userCarLightsCtrl.ChangeOtherView();
        }
        parckAre.gameObject.SetActive(false);
        base.MissionComplete();
        StartNextNodes();
        // This runs after StartNextNodes, so the following nodes start while the body is still
        // attached.
        UnlockBody();
    }

    void UnlockBody()
    {
        Debug.Log("UnlockBody " + Time.time);
        PartyBus bus = parckAre.center.target.transform.root.gameObject.GetComponent<PartyBus>();
        GameObject body = bus.nowConnetBody;
        body.GetComponent<CargoZoneInVehicleRandom>().ToggleBreakLight(false);
        // Clearing the joint and making the body kinematic leaves it fixed in place. Clearing
        // nowConnetBody means the bus no longer treats the body as attached.
        body.GetComponent<CharacterJoint>().connectedBody = null;
        body.GetComponent<Rigidbody>().isKinematic = true;
        bus.nowConnetBody = null;
    }
}
