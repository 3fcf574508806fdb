/*
 * Copies speed values each frame for display: the speed and maximum speed read from an
 * RCCCarControllerV2, and the rigidbody's measured speed. When showGUIInfo is on, OnGUI draws all
 * three with one decimal place.
 */
using UnityEngine;

public class RigidbodyInfos : MonoBehaviour
{
    public RCCCarControllerV2 targetCar;
    public float controlv2Speed;
    public float controlv2MaxSpeed;
    public Rigidbody targetRigidbody;
    public float tempSpeed;
    public bool showGUIInfo;

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, so both references are
    /// taken from this same object.
    /// </summary>
    public void Reset()
    {
        targetCar = gameObject.GetComponent<RCCCarControllerV2>();
        targetRigidbody = gameObject.GetComponent<Rigidbody>();
    }

    void Start()
    {

    }

    void Update()
    {
        if(targetCar!=null)
        {
            controlv2Speed = targetCar.speed;
            controlv2MaxSpeed = targetCar.maxspeed;
        }
        if(targetRigidbody!=null)
        {
            // Velocity magnitude is in units per second, and 3.6 turns m/s into km/h. For example,
            // 10 m/s shows as 36.0.
            tempSpeed = targetRigidbody.velocity.magnitude * 3.6f;
        }
    }

    public void OnGUI()
    {
        if (showGUIInfo)
        {
            // Empty labels add vertical space above the readouts.
            GUILayout.Label("");
            GUILayout.Label("");
            GUILayout.Label("");
   
            GUILayout.TextArea("V2 Speed:" + controlv2Speed.ToString("f1"));
            GUILayout.TextArea("V2 Max Speed:" + controlv2MaxSpeed.ToString("f1"));
            GUILayout.Label("");
            GUILayout.Label("");
            GUILayout.TextArea("Real Speed:" + tempSpeed.ToString("f1"));
        }
    }
}
