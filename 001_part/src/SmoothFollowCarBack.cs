/*
 * Switches the SmoothFollow on the same object to the view named by cameraName when the target
 * moves backward faster than 2 along its own Z axis. It switches back to the previous view when
 * the target moves forward faster than 2. OnChangeCamera keeps target and lastname current, and
 * the rear view is only used while lastname is listed in useCameraList.
 */
using UnityEngine;

public class SmoothFollowCarBack : MonoBehaviour
{
	public SmoothFollow smoothFollowCamera;

    public string[] useCameraList;

	void Awake () 
	{
		smoothFollowCamera = this.GetComponent<SmoothFollow>();

		smoothFollowCamera.OnChangeCamera+= OnCameraChange;
        //这里加延迟是因为相机要靠target来获取模型的名字，target现在还没过去，还是上一个的，所以这里去target就是空的
        Invoke("Init", 0.1f);
	}

    void Init()
    {
        target = smoothFollowCamera.target;
    }

    public Transform target;

    public string lastname;

    void OnCameraChange(Transform starget,SmoothFollowData nowsfdata)
    {
        // Not recorded for the rear view, so switching back returns to the view before it.
        if (nowsfdata.name != cameraName)
        {
            lastname = nowsfdata.name;
        }

        target = starget;
    }


    bool IsCanUse()
    {
        for (int i = 0; i < useCameraList.Length; i++)
        {
            if (useCameraList[i] == lastname)
            {
                return true;
            }
        }

        return false;
    }

	void Update ()
	{
        if (target)
        {
            // Target speed converted into the target's local space.
            if(target.InverseTransformDirection(smoothFollowCamera.targetSpeed).z<-2 && smoothFollowCamera.nowFollowData.name!=cameraName && IsCanUse())
            {
                smoothFollowCamera.ChangeCameraByName(cameraName);
            }

            if (target.InverseTransformDirection(smoothFollowCamera.targetSpeed).z > 2 && smoothFollowCamera.nowFollowData.name == cameraName)
            {
                smoothFollowCamera.ChangeCameraByName(lastname);
            }
        }

        // Leaves the rear view when the remembered view is not in useCameraList.
        if (smoothFollowCamera.nowFollowData.name == cameraName)
        {
            if (!IsCanUse())
            {
                smoothFollowCamera.ChangeCameraByName(lastname);
            }
        }

	}

    public string cameraName = "CarBack";
}
