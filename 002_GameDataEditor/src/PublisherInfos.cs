/*
 * Holds publisher details set in the inspector and opens the publisher's store page or social
 * links.
 */
using UnityEngine;
using PromotSystem;
public class PublisherInfos : MonoBehaviour {
	public string AndroidPublisherID;
	public string AndroidPublisherName;
	public string iOSPubliserID;
	public string publisherSupportEmail="";
	public string publisherMarkDetailUrl="";
	public string facebookWebsiteLink;
	public string twitterWebsiteLink;
	public void GoToPublisherPage(){
		// An explicit detail URL wins; otherwise a Play Store developer page is built from the
		// Android ID, and when that is empty a market search by publisher name is used.
		string publisherPageUrl=publisherMarkDetailUrl;
		if(string.IsNullOrEmpty(publisherPageUrl)){
			if(!string.IsNullOrEmpty(AndroidPublisherID)){
				publisherPageUrl="https://play.google.com/store/apps/dev?id="+AndroidPublisherID;
			}else{
				publisherPageUrl="market://search?q=pub:"+AndroidPublisherName;
			}
		}
		Debug.Log("Publisher Page:"+publisherPageUrl);
		PromotPlatForm.OpenMarketPage(publisherPageUrl);
	}
	public void OpenFacebookWebsite(){
		Application.OpenURL(facebookWebsiteLink);
	}
	public void OpenTwitterWebsite(){
		Application.OpenURL(twitterWebsiteLink);
	}
}
