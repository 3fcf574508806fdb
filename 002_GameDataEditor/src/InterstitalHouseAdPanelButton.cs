/*
 * Opens the house-ad panel on pointer release, passing this button's keyword and more-games
 * options and no close callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InterstitalHouseAdPanelButton : MonoBehaviour,IPointerUpHandler {
	public string analyticsKeyWord="";
	public bool showMoreGamesWhileNoReady=true;
	public bool showPublisherPage;

	 
	#region IPointerUpHandler implementation
	public void OnPointerUp (PointerEventData eventData)
	{
		InterstitalHouseAdPanel.Show(analyticsKeyWord,null,showMoreGamesWhileNoReady,showPublisherPage);
	}
	#endregion
}
