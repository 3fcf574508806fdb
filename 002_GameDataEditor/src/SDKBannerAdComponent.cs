/*
 * Shows a banner ad with this component's options while it is enabled and registers itself with
 * SDKManager. Disabling closes the banner, either by hiding it or by destroying and reloading it,
 * and unregisters the component. FreashData loads or closes the banner depending on SDKManager's
 * banner-open flag.
 */
using UnityEngine;

public class SDKBannerAdComponent : SDKComponent
{
    public BannerShowOptions ShowOption = new BannerShowOptions();

    void OnEnable()
    {
    }
    void OnDisable()
    {
        CloseBanner();
    }

    // Use this for initialization
    void Start()
    {
        LoadBannerAd();
    }
    public bool isBannerAdReadyFlag { get { return SDKManager.Instance().IsBannerAdReady(ShowOption); } }
	/// <summary>
	/// Shared by all instances: the first LoadBannerAd always loads, and later calls only show a
	/// banner that is already ready.
	/// </summary>
	static bool hasInitAdmob=false;
    public void LoadBannerAd()
    {
		if(!hasInitAdmob||!isBannerAdReadyFlag){
		hasInitAdmob=true;
		SDKManager.Instance().LoadBannerAd(ShowOption, false);
		}else{
			SDKManager.Instance().ShowBannerAd(ShowOption);
		}
        SDKManager.Instance().AddSpecialPromotBannerOptionComponent(this);

    }
    public void CloseBanner()
    {

        if (SDKManager.Instance() != null)
        {
            if (destroyToClose)
            {
                SDKManager.Instance().DestroyBannerAd();
                SDKManager.Instance().LoadBannerAd(ShowOption, true);
            }
            else
            {
                SDKManager.Instance().HideBannerAd();
            }
            SDKManager.Instance().RemoveSpecialPromotBannerOptionComponent(this);
        }
    }
    public override void FreashData()
    {
        if (SDKManager.Instance().isAdmobBannerOpen)
        {
            LoadBannerAd();
        }
        else
        {
            CloseBanner();
        }
    }
    public bool destroyToClose;
    public PromotBannerOption promotBannerOption;
    public enum PromotBannerOption
    {
        None,
        ForcePromotBanner
    }
}
