using UnityEngine;
using DarkTonic.MasterAudio;

public class ConnectCargoToDisc : MonoBehaviour
{
    public DiscControl targetDisc;
    public Cargocontrol targetCargo;

    public Transform cargoRoot;

    public CargoAreaMissionNode cargoAreaMission;

    void ParkOK(GameObject target)
    {
        targetDisc = target.GetComponentInParent<DiscControl>();

        // Unloading: the disc hands over its cargo and the trigger moves up by the cargo height.
        // Loading does the opposite.
        if(cargoAreaMission!=null && cargoAreaMission.unloadToCargoArea)
        {
            targetCargo = targetDisc.currentCargo;
            targetDisc.SetDisCargo(null);

            targetDisc.cargoAreaTrigger.Translate( Vector3.up * targetCargo.height);
        }
        else
        {
            cargoRoot = targetDisc.cargoConnectRoot;
            // Only the yaw of the cargo carries over to the adjust root.
            targetDisc.cargoRotationAdjustRoot.rotation = Quaternion.Euler(Vector3.up * targetCargo.transform.eulerAngles.y);
            targetDisc.SetDisCargo(targetCargo);

            targetDisc.cargoAreaTrigger.Translate(-1 * Vector3.up * targetCargo.height);
        }

        targetCargo.transform.SetParent(cargoRoot, true);
        targetCargo.transform.localPosition = Vector3.zero;
        targetCargo.transform.localRotation = Quaternion.identity;

        //卸载货物来交付不出声音
        if (cargoAreaMission == null)
        {
            MasterAudio.PlaySound("BodyConnect");
        }
    }
}
