/*
 * Turns the object about Y from the touch axis "TX", adding 3 degrees per second when
 * auto-rotation is on, and eases the shown angle toward the target each frame. A "ResetCamera"
 * notification restores the start angle.
 */
using CnControls;
using UnityEngine;

public class CarTouchRota : MonoBehaviour
{
    public float speed = 0.5f;
    public Vector3 angle = Vector3.zero;

    public Vector3 nowAngle;
    public Vector3 oldAngle;
    public bool useAutoRota = true;     
    public bool canRota = true;
    float scale;
    void Start()
    {
        oldAngle = angle;
        NotificationCenter.DefaultCenter.AddObserver(this, "ResetCamera");

        // Scales by screen width, so at 640 pixels wide 0.5 becomes 1.0.
        speed = 1280f / Screen.width * speed;
    }

    void ResetCamera(NotificationCenter.Notification note)
    {
        // Drops whole turns before the reset so the eased return is short: 725 becomes 5.
        nowAngle.y -= ((int)(nowAngle.y / 360f)) * 360;
        angle = oldAngle;
    }

    void Update()
    {
        if (canRota)
        {
            if (useAutoRota)
            {
                angle.y -= (CnInputManager.GetAxis("TX") * speed*Time.deltaTime)+ 3 * Time.deltaTime;
            }
            else
            {
                angle.y -= CnInputManager.GetAxis("TX") * speed * Time.deltaTime;
            }
        }
        else
        {
            if (useAutoRota)
            {
                angle.y -= 3 *Time.deltaTime;
            }
        }
        nowAngle = Vector3.Lerp(nowAngle, angle, 5 * Time.deltaTime);
        transform.eulerAngles = nowAngle;
    }
}
