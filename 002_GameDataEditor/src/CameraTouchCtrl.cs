/*
 * Orbits the camera from the TX and TY axes with a slow constant spin, easing the actual rotation
 * toward the target angle. The ResetCamera notification restores the starting angle.
 */
using UnityEngine;

public class CameraTouchCtrl : MonoBehaviour
{
    public float speed = 0.5f;
    public Vector3 angle = Vector3.zero;
    public Vector3 nowAngle;
    Vector3 oldAngle;
    float scale;

    void Start()
    {
        oldAngle = angle;
        NotificationCenter.DefaultCenter.AddObserver(this, "ResetCamera");
        // Scales speed to a 1280-pixel-wide reference: on a 640-wide screen, 0.5 becomes 1.
        speed = 1280f / Screen.width * speed;
    }

    void ResetCamera(NotificationCenter.Notification note)
    {
        nowAngle.y -= (int)(nowAngle.y / 360f) * 360;
        angle = oldAngle;
        nowAngle = angle;
    }

    void Update()
    {
        // The extra -3 per second keeps the camera slowly turning even without input.
        angle.y += CnControls.CnInputManager.GetAxis("TX") * speed * Time.deltaTime - 3f * Time.deltaTime;
        angle.x -= CnControls.CnInputManager.GetAxis("TY") * speed * Time.deltaTime;
        // Pitch stays between 2 and 89 degrees, so the camera never goes under the horizon or over
        // the top.
        if (angle.x > 89f)
        {
            angle.x = 89f;
        }
        if (angle.x < 2f)
        {
            angle.x = 2f;
        }
        nowAngle = Vector3.Lerp(nowAngle, angle, 5f * Time.deltaTime);
        transform.eulerAngles = nowAngle;
    }
}
