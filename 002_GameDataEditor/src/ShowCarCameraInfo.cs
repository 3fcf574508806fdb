/*
 * Whenever enabled, tweens the main camera's local position to targetPosition over 0.5 seconds.
 * The ReadTarget context menu stores the camera's current local position as that target.
 */
using DG.Tweening;
using UnityEngine;

public class ShowCarCameraInfo : MonoBehaviour
{
    public Vector3 targetPosition;

   
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnEnable()
    {
        Camera.main.transform.DOLocalMove(targetPosition, 0.5f);
    }

    [ContextMenu("ReadTarget")]
    void ReadTargetCamera()
    {
        targetPosition = Camera.main.transform.localPosition;
    }
}
