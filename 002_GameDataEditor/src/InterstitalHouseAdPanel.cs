/*
 * Shows a single house-ad panel that any caller reaches through the static Show, which forwards to
 * the instance registered in Awake. ShowNewGamesPanel asks SDKManager for a preloaded sprite and
 * store link. When one is ready, the image and the ready items appear; otherwise the no-ready
 * items appear, or, if allowed, the more-games list opens instead and the panel stays hidden. A
 * click on the game opens the stored link, and CloseNewGamesPanel hides the root and runs the
 * callback kept from the last Show.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
public class InterstitalHouseAdPanel:AnalyticsEvent
{
	private static InterstitalHouseAdPanel instance;
	public GameObject itemRoot;
	public Image newGamePanelImage;
	public Sprite newGamePanelImageSprite;
	public bool setNativeSize=true;
	public string newGamePanelGameLink="";
    public List<GameObject> newGameReadyItems = new List<GameObject>();
    public List<GameObject> newGameNoReadyItems = new List<GameObject>();
    /// <summary>
    /// Any TogglePanel call sets this to false, so a Show that runs before Start is not undone by
    /// Start's initial hide.
    /// </summary>
    bool initHide=true;

	void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () {
		if (initHide) {
			TogglePanel(false);
		}
	}
	
	public static void Show(string analyticsKeyWord="",Action actionAfterClose=null,bool showMoreGamesWhileNoReady=true,bool showPublisherPage=false){
		if (instance == null) {
			Debug.LogError("Null InterstitalHouseAdPanel"+Time.time);
			return;}
        // An empty keyword keeps whatever keyword the panel already had, so the previous caller's
        // keyword is reused.
        if(!string.IsNullOrEmpty(analyticsKeyWord))
		instance.analyticsKeyWord=analyticsKeyWord;
        instance.ShowNewGamesPanel(actionAfterClose,showMoreGamesWhileNoReady,showPublisherPage);
		
	}
	void TogglePanel(bool flag){
		initHide=false;
		ToggleOjectActive(itemRoot,flag);

	}
    public Action onCloseCallback;
    void ShowNewGamesPanel(Action actionAfterClose,bool showMoreGamesWhileNoReady=true,bool showPublisherPage=false)
    {
        onCloseCallback = actionAfterClose;
        // The sprite and link arrive through the ref fields, so they stay on the instance for
        // OnClickNewGame to use later.
        bool ready = SDKManager.GetPreLoadInterstitialAdsInfo(ref newGamePanelImageSprite, ref newGamePanelGameLink);
        if (ready)
        {
            newGamePanelImage.sprite = newGamePanelImageSprite;
            if (setNativeSize) { newGamePanelImage.SetNativeSize(); }
        }
        else
        {
            if (showMoreGamesWhileNoReady)
            {
                MoreGameButton.OpenMoreGames(showPublisherPage, MoreGameDialogType.SplashMoreGameList, analyticsKeyWord);
                return;
            }
        }
        ToggleOjectActive(newGameReadyItems, ready);
        ToggleOjectActive(newGameNoReadyItems, !ready);
        TogglePanel(true);
        CheckLogEvent(sendAnalyticsEvnet, () => { LogItemClickEvent(_houseAdNewsPanel, analyticsKeyWord+"ready:"+ready+"GameLink:"+newGamePanelGameLink); });
	}

	public void OnClickNewGame(){
        CheckLogEvent(sendAnalyticsEvnet, () => { LogItemClickEvent(_houseAdNewsPanel,  analyticsKeyWord + "_OnClickNewGame:" + newGamePanelGameLink); });
		if (!string.IsNullOrEmpty (newGamePanelGameLink)) {
            Debug.Log("New Game Panel Game Link :("+newGamePanelGameLink+") --> Time "+Time.time);
			Application.OpenURL(newGamePanelGameLink);

		} else {
            Debug.Log("New Game Panel Game Link : is empty . Should not have this event --> Time "+Time.time);

		}
	}

	public void CloseNewGamesPanel(){
		TogglePanel (false);
        if (onCloseCallback != null) { onCloseCallback(); }
	}



	
	/// <summary>
	/// Null lists are ignored, and each element goes through the single-object overload, which
	/// skips null objects and objects already in the wanted state.
	/// </summary>
	public static void ToggleOjectActive(List<GameObject> list,bool flag)
	{
        if (list==null)
            return;
		for(int i=0;i<list.Count;i++){
			ToggleOjectActive(list[i],flag);
		}
	}
	public static void ToggleOjectActive(GameObject obj,bool flag)
	{
		if(obj!=null&&obj.activeSelf!=flag){
			obj.SetActive(flag);
		}

	}
}
