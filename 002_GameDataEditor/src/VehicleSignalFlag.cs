/*
 * Shows a vehicle signal by activating its flagItems and deactivating its hideItems, or the
 * reverse, either steadily or flashing. A caller passes the wanted state to ToggleSignal, which
 * runs Init once so the signal starts from off. When flashingFlag is set, turning on starts a
 * repeating invoke of ToggleSignalFlashState that swaps the two lists every flashInterval seconds,
 * and turning off cancels it. The static ToggleObject overloads skip null lists and objects and
 * call SetActive only when the active state differs.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehicleSignalFlag : MonoBehaviour
{
    public enum SignalType
    {
        BrakeLight,
        WarningIndicator,
        TurnLeftIndicator,
        TurnRightIndicator,
        ReverseLight,
        HeadLight,
        HeadLightHighBeam,
        HeadLightLowBeam,
        Wiper,
        TurnLeftAndWarningIndicator,
        TurnRightAndWarningIndicator,
        HeadLightOff
    }

    public float flashInterval = 0.5f;
    private bool nowInFlashShow = true;
    private bool isInited;
    public List<GameObject> flagItems = new List<GameObject>();
    public List<GameObject> hideItems = new List<GameObject>();
    private bool isOn;
    public bool flashingFlag;
    public SignalType signalType;
    /// <summary>
    /// InvokeRepeating and CancelInvoke look the method up by this name, so it must match the flash
    /// method or flashing neither starts nor stops.
    /// </summary>
    private string InvokingMethodName = "ToggleSignalFlashState";

    [ContextMenu("CheckItems")]
    public void CheckItems()
    {
        // With nothing assigned, this object becomes the only flag item.
        if (flagItems.Count == 0)
        {
            flagItems.Add(gameObject);
        }
    }

    void Start()
    {

    }

    public void Init()
    {
        if (isInited)
        {
            return;
        }

        isInited = true;
        isOn = false;
        ToggleObject(flagItems, isOn);
        ToggleObject(hideItems, !isOn);
    }

    public void ToggleSignal(bool flag)
    {
        Init();

        if (!flashingFlag)
        {
            ToggleObject(flagItems, flag);
            ToggleObject(hideItems, !flag);
        }
        else if (flag != isOn)
        {
            // A flashing signal reacts only to a change of state, so repeated calls with the same
            // value leave the running blink cycle alone instead of restarting it.
            if (flag)
            {
                nowInFlashShow = true;
                ToggleObject(flagItems, nowInFlashShow);
                ToggleObject(hideItems, !nowInFlashShow);

                InvokeRepeating(InvokingMethodName, flashInterval, flashInterval);
            }
            else
            {
                ToggleObject(flagItems, false);
                ToggleObject(hideItems, true);

                CancelInvoke(InvokingMethodName);
            }
        }

        isOn = flag;
    }

    private void ToggleSignalFlashState()
    {
        nowInFlashShow = !nowInFlashShow;
        ToggleObject(flagItems, nowInFlashShow);
        ToggleObject(hideItems, !nowInFlashShow);
    }

    public static void ToggleObject(bool flag, params GameObject[] array)
    {
        ToggleObject(array, flag);
    }

    public static void ToggleObject(GameObject[] array, bool flag)
    {
        if (array == null)
        {
            return;
        }
        for (int i = 0; i < array.Length; i++)
        {
            ToggleObject(array[i], flag);
        }
    }

    public static void ToggleObject(List<GameObject> list, bool flag)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            ToggleObject(list[i], flag);
        }
    }

    public static void ToggleObject(GameObject obj, bool flag)
    {
        if (obj != null)
        {
            if (obj.activeSelf != flag)
            {
                obj.SetActive(flag);
            }
        }
    }
}
