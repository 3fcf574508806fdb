/*
 * A button that opens the more-games dialog of its chosen type on pointer release. Every frame it
 * shows either its promoted or its unpromoted object, depending on whether SDKManager reports
 * loaded promotion content for that type.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public enum MoreGameDialogType
{
	NormalMoreGameList=0,
	SplashMoreGameList=1,
	ExitGameDialog=2,
}

public class MoreGameButton : MonoBehaviour, IPointerUpHandler {
	public bool currentPromotFlag=false;	
	public GameObject promotStateObject;
	public GameObject unPromotStateObject;
	public string analyticsKeyWord="";
	public bool showPublisherPage=false;
	public MoreGameDialogType dialogType=MoreGameDialogType.SplashMoreGameList;
	// Use this for initialization
	void Start () {
		FreshPromotState();
	}
	
	// Update is called once per frame
	void Update () {
		FreshPromotState();
	}
	/// <summary>
	/// Runs from Start and every Update, so the two state objects follow the SDK's load state
	/// without any event.
	/// </summary>
	void FreshPromotState(){
		currentPromotFlag=SDKManager.CheckMoreGameHadLoadPromot(dialogType);
		SetStateObject();
	}
	[ContextMenu("SetStateObject")]
	void SetStateObject(){
		ToggleActive(promotStateObject,currentPromotFlag);
		ToggleActive(unPromotStateObject,!currentPromotFlag);
	}
	public void ToggleActive(GameObject item,bool flag){
		WatchAdButtonWithTwoStates.ToggleActive(item,flag);
	}

	#region IPointerUpHandler implementation
	public void OnPointerUp (PointerEventData eventData)
	{
		OpenMoreGames(showPublisherPage,dialogType, analyticsKeyWord);
	}
	#endregion

	/// <summary>
	/// Static so other code, such as the house-ad panel when nothing is ready, can open the list
	/// without a button.
	/// </summary>
	public static void OpenMoreGames(bool publisherPageFlag,MoreGameDialogType dialogType,string keyWrod=""){
		SDKManager.Instance().OpenMoreGames(publisherPageFlag,dialogType,keyWrod);
	}
}
