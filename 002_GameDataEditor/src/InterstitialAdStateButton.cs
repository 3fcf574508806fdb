/*
 * Keeps two groups of objects in step with whether an interstitial ad can be shown, polling
 * SDKManager every frame. DetectAdState reads three readiness flags and either accepts any of them
 * or only the one matching adType. SetAdState shows the available items and hides the others, or
 * the reverse, and records the applied value so CheckAdState redraws only on change.
 */
using UnityEngine;
using System.Collections.Generic;
public class InterstitialAdStateButton:MonoBehaviour
{
    
    bool isInterstitialAdReadyFlag = false;
    bool isInterstitialHouseAdReadyFlag = false;
    bool isFullScreenInterstitialHouseAdReadyFlag = false;
    /// <summary>
    /// Last applied state; CheckAdState compares against it so the lists are toggled only when
    /// readiness changes.
    /// </summary>
    public bool preAdStateFalg = true;
    public bool adStateFlag = false;
    public bool autoDetectAdStateAndChangeType = true;
    public List<GameObject> availableStateItems = new List<GameObject>();
    public List<GameObject> noAvailableStateItems = new List<GameObject>();

    void Start()
    {
        // Applies the detected state unconditionally, so the lists start correct even when it
        // equals the initial preAdStateFalg of true.
        SetAdState(DetectAdState());
    }
    void Update()
    {
        CheckAdState();
    }
    [ContextMenu("CheckAdState")]
    public void CheckAdState()
    {
        adStateFlag = DetectAdState();
        if (adStateFlag != preAdStateFalg)
        {
            SetAdState();
        }
    }
    bool DetectAdState()
    {
		bool currentFlag = false;
        isInterstitialAdReadyFlag = SDKManager.Instance().IsInterstitialAdReady();
        isInterstitialHouseAdReadyFlag = SDKManager.Instance().IsInterstitialHouseAdReady();
         isFullScreenInterstitialHouseAdReadyFlag = SDKManager.Instance().IsFullScreenInterstitialHouseAdReady();
        if (autoDetectAdStateAndChangeType)
        {
			currentFlag = isInterstitialAdReadyFlag || isInterstitialHouseAdReadyFlag|| isFullScreenInterstitialHouseAdReadyFlag;
        }
        else
        {
            // With auto-detect off, only the flag for the configured adType counts; for example,
            // adType InterstitialHouseAd with only the plain interstitial ready gives false.
            if ((adType == SDKManager.InterstitialAdsType.InterstitialAd && isInterstitialAdReadyFlag) || (adType == SDKManager.InterstitialAdsType.InterstitialHouseAd && isInterstitialHouseAdReadyFlag) || (adType == SDKManager.InterstitialAdsType.FullScreenInterstitialHouseAd && isFullScreenInterstitialHouseAdReadyFlag))
            {
                currentFlag = true;
            }
        }
        return currentFlag;
    }
    [ContextMenu("SetAdState")]
    public void SetAdState()
    {
        SetAdState(adStateFlag);
    }
    public  void SetAdState(bool flag)
    {
		adStateFlag=flag;
        preAdStateFalg = flag;
        ToggleActive(availableStateItems, flag);
        ToggleActive(noAvailableStateItems, !flag);
    }
    public SDKManager.InterstitialAdsType adType;
    public void ShowInterstitialAds()
    {

      SDKManager.Instance().ShowInterstitialAds(adType, autoDetectAdStateAndChangeType);
      
    }
    public static void ToggleActive(List<GameObject> list, bool flag)
    {
        // Null entries are skipped, as are objects already in the wanted state.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].activeSelf != flag)
            {
                list[i].SetActive(flag);

            }
        }
    }
}
