/*
 * Toggle handlers that switch EasyTouch auto-select, picked-object auto-update, and whether layers
 * 8, 9 and 10 are in its 3D pickable mask.
 */
using UnityEngine;

public class MultiLayerUI : MonoBehaviour {

	public void SetAutoSelect(bool value)
	{
		EasyTouch.SetEnableAutoSelect(value);
	}

	public void SetAutoUpdate(bool value)
	{
		EasyTouch.SetAutoUpdatePickedObject(value);
	}

	public void Layer1(bool value)
	{
		LayerMask lm = EasyTouch.Get3DPickableLayer();
		
		if (value){
			lm = lm | 1 << 8;
		}
		else{
			lm = ~lm;
			// The double complement clears only this bit: ~(~lm | bit) equals lm & ~bit, so a mask
			// of 257 (bits 0 and 8) becomes 1.
			lm = ~(lm | 1 << 8);
		}
		EasyTouch.Set3DPickableLayer(lm);
	}
	
	public void Layer2(bool value)
	{
		LayerMask lm = EasyTouch.Get3DPickableLayer();
		
		if (value){
			lm = lm | 1 << 9;
		}
		else{
			lm = ~lm;
			lm = ~(lm | 1 << 9);
		}
		EasyTouch.Set3DPickableLayer(lm);
	}
	
	public void Layer3(bool value)
	{
		LayerMask lm = EasyTouch.Get3DPickableLayer();
		
		if (value){
			lm = lm | 1 << 10;
		}
		else{
			lm = ~lm;
			lm = ~(lm | 1 << 10);
		}
		EasyTouch.Set3DPickableLayer(lm);
	}

}
