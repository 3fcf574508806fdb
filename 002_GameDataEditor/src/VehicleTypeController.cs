/*
 * Groups a car, boat and crane controller on one object as a single vehicle, and picks camera
 * names for whichever vehicle is active. VehicleType merges its parts' rigidbody, control flag and
 * camera target, and keeps a static registry searched by vehicleTypeId, which is compared by
 * reference. VehicleTypeCameraList calls GetCameraName with a vehicle and a crane mode to flag the
 * matching VehicleTypeCameraData entries as current. Its other methods then act on the flagged
 * entry. Each entry cycles through its own camera names with wraparound and shows or hides a
 * control UI root.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class VehicleType : MonoBehaviour
{
    public RCCCarControllerV2 targetVehicle;
    public CraneControl targetCrane;
    /// <summary>
    /// Identity key: GetVehicle and CheckIsCurrentVehicle compare these references, and Reset
    /// points it at this component when there is no car or boat.
    /// </summary>
    public VehicleType vehicleTypeId;
    public DW_BoatController targetShip;
    public MiniMapPoint mapPoint;
    public MiniMapPoint craneMapPoint;
    /// <summary>
    /// Static, so it is shared by all instances and kept across scene loads until GetVehicle drops
    /// destroyed entries.
    /// </summary>
    public static List<VehicleType> vehicleTypeList = new List<VehicleType>();
    /// <summary>
    /// When both a car and a boat are assigned, the boat's rigidbody wins; null when neither is
    /// assigned.
    /// </summary>
    public Rigidbody Rigid
    {
        get
        {
            Rigidbody tempRigidBody = null;
            if (targetVehicle != null)
            {
                tempRigidBody = targetVehicle.Rigid;
            }
            if (targetShip != null)
            {
                tempRigidBody = targetShip.Rigid;
            }
            return tempRigidBody;
        }

    }

    /// <summary>
    /// True when any assigned part allows control; false when none is assigned.
    /// </summary>
    public bool canControl
    {
        get
        {
            bool controlFlag = false;
            if (targetCrane != null)
            {
                controlFlag = controlFlag || targetCrane.canControl;
            }
            if (targetVehicle != null)
            {
                controlFlag = controlFlag || targetVehicle.canControl;
            }
            if (targetShip != null)
            {
                controlFlag = controlFlag || targetShip.canControl;
            }
            return controlFlag;
        }
    }
    public static VehicleType GetVehicle(VehicleType targetType, bool initList = false)
    {
        // Destroyed components compare equal to null under Unity's overloaded ==, so they are
        // purged first.
        for (int j = vehicleTypeList.Count - 1; j >= 0; j--)
        {
            if (vehicleTypeList[j] == null)
            {
                vehicleTypeList.RemoveAt(j);
            }
        }
        if (initList)
        {
            vehicleTypeList.Clear();
        }

        // The scene is only rescanned when the list is empty or initList is set, so vehicles added
        // later are missed until then.
        if (vehicleTypeList.Count == 0)
        {
            vehicleTypeList.AddRange(GameObject.FindObjectsOfType<VehicleType>());
        }
        for (int i = 0; i < vehicleTypeList.Count; i++)
        {
            // Returns the first registered vehicle whose id is the same reference as targetType,
            // or null.
            if (targetType == vehicleTypeList[i].vehicleTypeId)
            {
                return vehicleTypeList[i];
            }

        }

        return null;
    }

    public static void ClosedAllVehicle()
    {

        // Only registered vehicles are closed; the list is not rescanned here.
        for (int i = 0; i < vehicleTypeList.Count; i++)
        {
            if (vehicleTypeList[i] != null)
            {
                vehicleTypeList[i].ToggleVehicleType(false, false);
            }

        }

    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor; vehicleTypeId is left
    /// untouched when a car or boat exists.
    /// </summary>
    public void Reset()
    {
        targetVehicle = gameObject.GetComponent<RCCCarControllerV2>();
        targetShip = gameObject.GetComponent<DW_BoatController>();
        if (targetVehicle == null && targetShip == null)
        {
            vehicleTypeId = this;
        }
        targetCrane = gameObject.GetComponent<CraneControl>();
    }
    public void Update()
    {
        if (targetVehicle != null)
        {
            // Without control, horizontal velocity and spin are cleared every frame, but vertical
            // velocity is kept so the body still falls.
            if (!targetVehicle.canControl)
            {
                targetVehicle.Rigid.velocity = Vector3.up * targetVehicle.Rigid.velocity.y;
                targetVehicle.Rigid.angularVelocity = Vector3.zero;
            }
        }
        if (targetShip != null)
        {
            if (!targetShip.canControl)
            {
                targetShip.Rigid.velocity = Vector3.up * targetShip.Rigid.velocity.y;
                targetShip.Rigid.angularVelocity = Vector3.zero;
            }
            else
            {
                // While the boat is controlled, pitch and roll are stripped every frame, keeping
                // only yaw.
                Vector3 finalRotation = targetShip.Rigid.transform.rotation.eulerAngles;
                finalRotation = finalRotation.y * Vector3.up;
                targetShip.Rigid.transform.rotation = Quaternion.Euler(finalRotation);
            }
        }
    }

    public void ToggleVehicleType(bool controlFlag, bool isCraneControl = false)
    {
        // With a crane present, enabling driving (controlFlag true, crane mode false) waits for
        // ChangeControl's callback. Disabling, or crane mode, applies at once, and the callback
        // then sets the same flag again.
        if (targetCrane == null || isCraneControl || controlFlag == false)
        {
            ToggleVehicleControl(controlFlag);
        }
        if (targetCrane != null)
        {
            targetCrane.ChangeControl(isCraneControl, () =>
            {
                ToggleVehicleControl(controlFlag);
            });

        }
        if (mapPoint != null)
        {
            mapPoint.enabled = controlFlag;
        }
        // The crane map marker follows crane mode regardless of controlFlag.
        if (craneMapPoint != null)
        {
            craneMapPoint.enabled = isCraneControl;
        }
    }
    public Transform CameraTarget(bool isCraneControl)
    {
        Transform tempTarget = null;
        // Priority is the crane camera target in crane mode, then the car, then the boat; a null
        // crane target falls through to the others.
        if (tempTarget == null && targetCrane != null && isCraneControl)
        {
            tempTarget = targetCrane.craneCameraTarget;
        }
        if (tempTarget == null && targetVehicle != null)
        {
            tempTarget = targetVehicle.transform;
        }
        if (tempTarget == null && targetShip != null)
        {
            tempTarget = targetShip.transform;
        }

        return tempTarget;
    }

    /// <summary>
    /// Only the car and boat are changed; the crane's control is left as is.
    /// </summary>
    public void ToggleVehicleControl(bool controlFlag)
    {

        if (targetVehicle != null)
        {
            targetVehicle.canControl = controlFlag;
        }
        if (targetShip != null)
        {
            targetShip.canControl = controlFlag;
        }

    }
}
[Serializable]
public class VehicleTypeCameraData
{
    public bool isCurrentVehicle = false;
    public VehicleType vehicleTypeId;
    public List<string> cameraName = new List<string>();
    public CameraCullByDistanceWithLayer targetCameraCullDistance;
    public GameObject ctrlChooseRoot;
    /// <summary>
    /// Kept between calls so GetCameraName(step) moves relative to the last view.
    /// </summary>
    public int currentViewIndex;
    public string GetCameraName(int step)
    {
        return GetCameraNameWithIndex(currentViewIndex + step);
    }

    public string GetCameraNameWithIndex(int index)
    {
        // An empty list logs and returns an empty name without changing currentViewIndex.
        if (cameraName.Count == 0)
        {
            Debug.Log("Error Camera Name List");
            return "";
        }
        currentViewIndex = index;
        // C# % keeps the sign, so negative results are shifted up: with 3 names, index -1 gives -1
        // and then 2, and index 4 gives 1.
        currentViewIndex = currentViewIndex % cameraName.Count;
        if (currentViewIndex < 0)
        {
            currentViewIndex += cameraName.Count;
        }
        return cameraName[currentViewIndex];
    }

    public string GetCameraName(int step, VehicleType targetType, bool isCraneControl)
    {
        string returnName = "";
        // Only a matching entry advances its view, but every entry updates its flag and shows or
        // hides its control root.
        if (CheckIsCurrentVehicle(targetType, isCraneControl))
        {
            returnName = GetCameraName(step);
            isCurrentVehicle = true;
        }
        else
        {
            isCurrentVehicle = false;
        }

        ToggleControl(isCurrentVehicle);
        return returnName;
    }

    public void ToggleControl(bool flag)
    {
        if (ctrlChooseRoot != null)
        {
            if (ctrlChooseRoot.gameObject.activeSelf != flag)
            {
                ctrlChooseRoot.gameObject.SetActive(flag);
            }
        }
    }

    public bool CheckIsCurrentVehicle(VehicleType targetType, bool isCraneControl)
    {
        // Ids are compared by reference; an entry whose vehicle has no crane matches only outside
        // crane mode, and one with a crane matches only in crane mode.
        return targetType.vehicleTypeId == vehicleTypeId.vehicleTypeId &&
            ((vehicleTypeId.targetCrane == null && !isCraneControl) || (vehicleTypeId.targetCrane != null & isCraneControl));

    }

}
public class VehicleTypeCameraList : MonoBehaviour
{
    public List<VehicleTypeCameraData> dataList = new List<VehicleTypeCameraData>();
    public string GetCameraName(int step)
    {
        string returnName = "";
        // If several entries are flagged, each one advances and the last one's name is returned.
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].isCurrentVehicle)
            {
                returnName = dataList[i].GetCameraName(step);
            }

        }
        print(returnName + "}}}}}}}}}}}}}}}}}}}}}}}}}}}");
        // Camera4 switches the user car's lights to first view; any other name, including an empty
        // one, switches them to the other view.
        if (returnName == "Camera4")
        {
            if (CarParkGameRule.Instance.userCarLightsCtrl != null)
            {
                CarParkGameRule.Instance.userCarLightsCtrl.ChangeToFirstView();
            }

        }
        else
        {
            if (CarParkGameRule.Instance.userCarLightsCtrl != null)
            {
                CarParkGameRule.Instance.userCarLightsCtrl.ChangeOtherView();
            }

        }
        return returnName;
    }
    public string GetCameraNameWithIndex(int index)
    {
        string returnName = "";
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].isCurrentVehicle)
            {
                returnName = dataList[i].GetCameraNameWithIndex(index);
            }

        }
        return returnName;
    }
    public void ToggleTargetControl()
    {
        VehicleTypeCameraData currentControl = null;
        currentControl = GetCurrentVehicleCameraData();

        // Hides every entry whose control root differs from the current one, so entries sharing
        // that root stay visible; with no current entry, all are hidden.
        for (int i = 0; i < dataList.Count; i++)
        {

            if (currentControl == null || dataList[i].ctrlChooseRoot != currentControl.ctrlChooseRoot)
            {
                dataList[i].ToggleControl(false);
            }

        }
        if (currentControl != null)
        {
            currentControl.ToggleControl(true);
        }
    }
    public VehicleTypeCameraData GetCurrentVehicleCameraData()
    {
        VehicleTypeCameraData targetData = null;
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].isCurrentVehicle)
            {
                targetData = dataList[i];
                break;
            }

        }
        return targetData;
    }
    /// <summary>
    /// Choose Current VehicleType Camera
    /// </summary>
    /// <param name="step"></param>
    /// <param name="targetType"></param>
    /// <param name="isCraneControl"></param>
    /// <returns></returns>
    public string GetCameraName(int step, VehicleType targetType, bool isCraneControl)
    {
        string returnName = "";
        // Every entry is re-evaluated, so the current flag moves to the entries matching
        // targetType and isCraneControl; the last match's name is returned.
        for (int i = 0; i < dataList.Count; i++)
        {
            string tempCamera = dataList[i].GetCameraName(step, targetType, isCraneControl);
            if (dataList[i].isCurrentVehicle)
            {
                returnName = tempCamera;
            }
        }
        // Each entry has already shown or hidden its root; half a second later, DOTween reruns
        // ToggleTargetControl using the first flagged entry.
        DOVirtual.DelayedCall(0.5f, () =>
        {
            ToggleTargetControl();
        });

        return returnName;
    }

    /// <summary>
    /// Copies the layer and distance of the last flagged entry's cull settings into oldCameraCull
    /// and applies them; nothing is applied if either is null.
    /// </summary>
    public CameraCullByDistanceWithLayer CheckCameraCullConf(CameraCullByDistanceWithLayer oldCameraCull)
    {
        CameraCullByDistanceWithLayer tempRestCameraCull = null;
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].isCurrentVehicle)
            {
                tempRestCameraCull = dataList[i].targetCameraCullDistance;
            }
        }
        if (tempRestCameraCull != null && oldCameraCull != null)
        {
            oldCameraCull.layerName = tempRestCameraCull.layerName;
            oldCameraCull.cullDistance = tempRestCameraCull.cullDistance;
            oldCameraCull.ApplyConfugration();
        }

        return tempRestCameraCull;

    }

    public int GetCameraName(VehicleType targetType, bool isCraneControl)
    {
        // Looks up by vehicle and crane mode without changing any flags; returns -1 when nothing
        // matches.
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].CheckIsCurrentVehicle(targetType, isCraneControl))
            {
                return dataList[i].currentViewIndex;
            }
        }
        return -1;
    }
    public int GetCameraIndex()
    {
        // Uses the first flagged entry, whereas GetCameraName(step) returns the last.
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].isCurrentVehicle)
            {
                return dataList[i].currentViewIndex;
            }
        }
        return -1;
    }
}
