/*
 * Counts colliders inside the trigger, shows the tween when the first one enters and hides it when
 * the last one leaves.
 */
using UnityEngine;
using milaTor.Widget;

public class DoorTrigger : MonoBehaviour {
    public UITween uitween;
    /// <summary>
    /// Counts every entering collider, whatever its layer or name.
    /// </summary>
    public int num;

    // Use this for initialization
    void Start () {
	
	}
	
	void OnTriggerEnter(Collider coll)
    {
        num++;
        if (uitween != null && num == 1)
        {
            uitween.Show();
        }
    }

    void OnTriggerExit(Collider coll)
    {
        num--;
        if (uitween != null && num == 0)
        {
            uitween.Hide();
        }
    }
}
