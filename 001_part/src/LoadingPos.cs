/*
 * Each frame copies a Loading value into an image fill and slides a marker between two x positions
 * captured through the context menu.
 */
using UnityEngine;

public class LoadingPos : MonoBehaviour {

	public Loading loadvulae;
	public float MaxPos;
	public float MinPos;
	public UnityEngine.UI.Image schledule;
	public RectTransform rectpos;
	public void SetPos(float value)
	{
		if (rectpos) {
			// A value of 0.25 between 0 and 200 puts the marker at x 50.
			Vector2 v = new Vector2(MinPos+(MaxPos-MinPos)*value ,rectpos.anchoredPosition.y);
			rectpos.anchoredPosition=v;	
		}

		
		schledule.fillAmount = value;
	}
	// Update is called once per frame
	void Update () {
		SetPos (loadvulae.value);
	}
	[ContextMenu ("获取MinPos")]
	public void GetCurrentPos()
	{
		MinPos = rectpos.anchoredPosition.x;
	}
	[ContextMenu ("获取MaxPos")]
	public void GetCurrentPos2()
	{
		MaxPos = rectpos.anchoredPosition.x;
	}
}
