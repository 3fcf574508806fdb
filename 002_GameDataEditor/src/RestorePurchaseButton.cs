/*
 * Calls SDKManager's purchase restore on pointer release, and hides its own GameObject at Start
 * whenever hideButtonOnAndroid is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RestorePurchaseButton : MonoBehaviour,IPointerUpHandler {
    public bool hideButtonOnAndroid=true;
	 
	// Use this for initialization
	public void Start () {
		if(hideButtonOnAndroid){
			this.gameObject.SetActive(false);
		}
	}

	#region IPointerUpHandler implementation
	public void OnPointerUp (PointerEventData eventData)
	{
        SDKManager.Instance().RestoreTransactions();
	}
	#endregion
}
