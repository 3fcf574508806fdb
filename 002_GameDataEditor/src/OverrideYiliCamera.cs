/*
 * At Start, finds the scene's SmoothFollow and replaces the first camera entry whose name matches
 * changeData's name with changeData. ResetData can be called again to reapply it.
 */
using UnityEngine;

public class OverrideYiliCamera : MonoBehaviour
{
    public SmoothFollowData changeData;
    SmoothFollow smoothFollow;

    // Use this for initialization
    void Start()
    {
        ResetData();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ResetData()
    {
        if (smoothFollow == null)
        {
            // Found once and cached; later calls reuse it.
            smoothFollow = FindObjectOfType<SmoothFollow>();
        }
        for (int i = 0; i < smoothFollow.cameraList.Count; i++)
        {
            // Only the first match is replaced; with no match the list is left as it is.
            if (smoothFollow.cameraList[i].name == changeData.name)
            {
                smoothFollow.cameraList[i] = changeData;
                break;
            }
        }

    }
}
