/*
 * Links throttle input to the fuel system: each frame, a non-zero value on the oil axis or the
 * fallback axis turns OilAdder's drain on, and zero turns it off. When oil is gone and this is an
 * AxisTouchButton, the button is rebound to the fallback axis name and the OilAddCanvas prefab is
 * spawned; when oil returns it is rebound to the oil axis. isNameAxis records the current binding,
 * so rebinding and spawning happen only on a change. The V and B keys print both axis values.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class OilUseCheck : MonoBehaviour
{
    public string oilAxis = "Vertical";
    private string nameAxis = "nooil";
    public bool useOil = true;

    ThrottleCtrl1 DpadAxis;
    public bool isAxisTouchButton;
    public AxisTouchButton axisTouchButton;
    public bool isNameAxis = false;

    // Use this for initialization
    void Start()
    {
        // Only the AxisTouchButton path is used by CheckUse; the ThrottleCtrl1 reference is just
        // fetched.
        if (isAxisTouchButton)
        {
            axisTouchButton = GetComponent<AxisTouchButton>();
        }
        else
        {
            DpadAxis = GetComponent<ThrottleCtrl1>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!useOil)
        {
            return;
        }
        CheckUse();
        if (Input.GetKeyDown(KeyCode.V))
        {
            print("axis name---:" + oilAxis + " value-->" + CrossPlatformInputManager.GetAxis(oilAxis));
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            print("axis name---:" + nameAxis + " value-->" + CrossPlatformInputManager.GetAxis(nameAxis));
        }
    }

    public void CheckUse()
    {
        // The fallback axis is checked too, so input still counts as use after the rebind.
        if (CrossPlatformInputManager.GetAxis(oilAxis) != 0 || CrossPlatformInputManager.GetAxis(nameAxis) != 0)
        {
            OilAdder.GetSington().decreaseOil = true;
        }
        else
        {
            OilAdder.GetSington().decreaseOil = false;
        }

        if (OilAdder.GetSington().OilPesent() > 0)
        {
            if (isAxisTouchButton)
            {
                if (isNameAxis)
                {
                    // Disabling and re-enabling around the name change lets the button's OnDisable
                    // and OnEnable run, so the new axis name takes effect.
                    axisTouchButton.enabled = false;
                    axisTouchButton.axisName = oilAxis;
                    axisTouchButton.enabled = true;
                    isNameAxis = false;
                }
            }
        }
        else
        {
            if (isAxisTouchButton)
            {
                if (!isNameAxis)
                {
                    axisTouchButton.enabled = false;
                    axisTouchButton.axisName = nameAxis;
                    axisTouchButton.enabled = true;
                    isNameAxis = true;
                    // Runs once per switch to empty, because isNameAxis is set just before.
                    GameObject obj = (GameObject)Instantiate(Resources.Load("OilAddCanvas"));
                }
            }

        }
    }
}
