/*
 * Passes banner lock and unlock requests for a GameObject, by default its own, to SDKManager, and
 * can send them automatically when the object is enabled or disabled.
 */
using UnityEngine;

public class BannerToggler : MonoBehaviour
{
    public bool autoLockBanner;
    public bool autoUnLockBanner;

    // Use this for initialization
    void Start()
    {

    }

    public void OnEnable()
    {
        // The two flags are independent, so an object may lock the banner on enable without
        // unlocking it on disable.
        if (autoLockBanner)
        {
            LockBanner();
        }
    }

    public void OnDisable()
    {
        if (autoUnLockBanner)
        {
            UnLockBanner();
        }
    }

    public void LockBanner()
    {
        LockBanner(this.gameObject);
    }
    public void UnLockBanner()
    {
        UnLockBanner(this.gameObject);
    }

    public void LockBanner(GameObject item)
    {
        SDKManager.LockBanner(item);
    }
    public void UnLockBanner(GameObject item)
    {
        SDKManager.UnLockBanner(item);
    }
}
