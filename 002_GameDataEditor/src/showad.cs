using UnityEngine;

public class showad : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Requests an interstitial ad once, when this component starts.
        SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
