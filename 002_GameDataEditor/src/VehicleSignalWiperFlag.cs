/*
 * Swings a wiper by rotating itemRoot between the hideValue and showValue Euler angles while a
 * countdown runs. While on, wiperTimeLeft counts down from wiperDuration and reloads at zero. Once
 * turned off, the current sweep finishes and the wiper stops at rest, at hideValue.
 */
using UnityEngine;

public class VehicleSignalWiperFlag : MonoBehaviour
{
    public Transform itemRoot;
    [SerializeField]
    private float wiperTimeLeft = 0;
    public float wiperDuration=1;
    float _valuePercent;
    public Vector3 hideValue;
    public Vector3 showValue;
    private bool isInited;
    private bool isOn;

    public float valuePercent
    {
        get
        {
            // Rises from 0 to 1 and back over one sweep: with duration 1, time left 1 gives 0, 0.5
            // gives 1 and 0 gives 0.
            _valuePercent = 1-Mathf.Clamp01(Mathf.Abs((wiperTimeLeft - wiperDuration / 2) / (wiperDuration / 2)));
            return _valuePercent;
        }
    }

    void Reset()
    {
        itemRoot = gameObject.transform;
    }

    void Update()
    {
        if (itemRoot == null)
        {
            return;
        }
        if (isOn || wiperTimeLeft > 0)
        {
            wiperTimeLeft -= Time.deltaTime;
            if (wiperTimeLeft <= 0)
            {
                if (isOn)
                {
                    wiperTimeLeft = wiperDuration;
                }
                else
                {
                    // Holding at 0 leaves valuePercent at 0, the rest position.
                    wiperTimeLeft = 0;
                }
            }
        }
        FreshWiper();
    }

    [ContextMenu("FreshWiper")]
    void FreshWiper()
    {
        itemRoot.localRotation = Quaternion.Euler(Vector3.Lerp(hideValue, showValue, valuePercent));
    }

    public void Init()
    {
        if (isInited)
        {
            return;
        }
        wiperTimeLeft = wiperDuration;
        isInited = true;
        isOn = false;
    }

    public void ToggleWiper(bool flag)
    {
        isOn = flag;
    }

}
