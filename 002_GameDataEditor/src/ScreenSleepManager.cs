using UnityEngine;

/// <summary>
/// screen sleep manager.
/// </summary>
public class ScreenSleepManager : MonoBehaviour
{
    /// <summary>
    /// _instance static variable.
    /// </summary>
    private static ScreenSleepManager _instance;

    private void Reset()
    {
        // Editor Reset names the object after the type.
        gameObject.name = "" + typeof(ScreenSleepManager);
    }

    /// <summary>
    /// call at first frame.
    /// </summary>
    private void Start()
    {
        //if there is exit instance , destroy this render.
        if (_instance!=null)
        {
            GameObject.Destroy(gameObject);
            return;
        }
        //_instance setting.
        _instance = this;
        //destroy not need.
        GameObject.DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// When the app is suspended or resumed
    /// </summary>
    /// <param name="pauseStatus">pauseStatus.</param>
    private void OnApplicationPause(bool pauseStatus)
    {
        // Resuming keeps the screen awake and pausing gives control back to the system timeout,
        // each only if its flag is set.
        if (!pauseStatus)
        {
            SetScreenNeverSleep();
        }
        else
        {
            SetScreenSleepWithSystemSetting();
        }
        Debug.Log("OnApplicationPause : " + pauseStatus + " Sleep Time Out " + Screen.sleepTimeout);
    }

    /// <summary>
    /// When the app gains or loses focus.
    /// </summary>
    /// <param name="focusStatus">focusStatus.</param>
    private void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            SetScreenNeverSleep();
        }
        else
        {
            SetScreenSleepWithSystemSetting();
        }
        Debug.Log("OnApplicationFocus : " + focusStatus + " Sleep Time Out " + Screen.sleepTimeout);
    }

    /// <summary>
    /// When Application Quit.
    /// </summary>
    private void OnApplicationQuit(){
        SetScreenSleepWithSystemSetting();
        Debug.Log("OnApplicationQuit :  Sleep Time Out " + Screen.sleepTimeout);
    }

    /// <summary>
    /// Control the sleep of the device by system setting.
    /// </summary>
    [SerializeField]
    private bool disableScreenSleepWhenFocuson = true;
    [SerializeField]
    private bool enableScreenSlepWhenQuit = true;
    public void SetScreenNeverSleep()
    {
        if (disableScreenSleepWhenFocuson)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
        
    }

    public void SetScreenSleepWithSystemSetting()
    {
        if (enableScreenSlepWhenQuit)
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
    }
}
