/*
 * Tracks whether the rate prompt is disabled in PlayerPrefs and opens the store page, marking the
 * prompt disabled before it opens.
 */
using PromotSystem;
using UnityEngine;

public class AppInfos : MonoBehaviour
{
    public bool IsRatemeDisabled
    {
        get
        {
            // Stored as 1 or 0 under ratemePrefsKey; a missing key or any other value reads as not
            // disabled.
            return (PlayerPrefs.GetInt(ratemePrefsKey, 0) == 1);
        }
        set
        {
            PlayerPrefs.SetInt(ratemePrefsKey, (value ? 1 : 0));
        }
    }

    public void ResetRateme()
    {
        IsRatemeDisabled = false;
    }

    public void ShowGameRatePage()
    {
        IsRatemeDisabled = true;
        PromotPlatForm.OpenMarketPage(GetGameMarketUrl());
    }

    public string GetGameMarketUrl()
    {
        string url = appMarkDetailUrl;
        if (string.IsNullOrEmpty(url))
        {
            AndroidBundleID = GetBundleIdentifier();
            url = "market://details?id=" + AndroidBundleID;
        }
        Debug.Log("app Page:" + url);
        return url;
    }

    public string appMarkDetailUrl = "";
    public string ratemePrefsKey = "ratemeDisabled";

    public string AndroidBundleID;
    public string iOSAppID;

    public static string GetBundleIdentifier()
    {
        return Application.identifier;
    }

    public static string GetCurrentSceneName()
    {
        return SceneLoading.GetCurrentSceneName();
    }
}
