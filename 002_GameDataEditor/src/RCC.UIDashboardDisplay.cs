/*
 * Each frame, copies RPM, speed and gear from the dashboard inputs on the same object into text
 * labels.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(RCCDashboardInputs))]
public class RCCUIDashboardDisplay : MonoBehaviour {

	RCCDashboardInputs inputs;
	public Text RPMLabel;
	public Text KMHLabel;
	public Text GearLabel;

	void Start () {
		inputs = GetComponent<RCCDashboardInputs>();
	}

	void Update (){
		this.RPMLabel.text = inputs.RPM.ToString("0");
		this.KMHLabel.text = inputs.KMH.ToString("0");

		// Gears are shown one-based, so gear 0 reads "1"; a negative gear is shown as R.
		if(inputs.Gear >= 0)
			this.GearLabel.text = (inputs.Gear + 1F).ToString("0");
		else
			this.GearLabel.text = "R";
	}

}
