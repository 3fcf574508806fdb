/*
 * Counts the colliders inside this trigger whose GameObject name contains "ParkCube" and remembers
 * the last one to enter; ParkArea reads hitCount and target.
 */
using UnityEngine;

public class ParkTriger : MonoBehaviour
{

	public bool debugLog;
	//TAB OnEnter Trigger和 OnExit Triger 判定计数
	public int hitCount;
	public Transform target;


	private void OnTriggerEnter (Collider other)
	{
		if (TriggerCondition (other)) {
			hitCount += 1;
			target = other.transform;
		}
		if (debugLog) {
			Debug.LogError (this.gameObject.name + " -> " + "OnTriggerEnter " + other.transform.name + " now target :" + (target == null ? " null" : target.name + ":" + target.GetInstanceID ()) + " -> " + hitCount + " -> " + Time.realtimeSinceStartup);

		}

		

	}

	private void OnTriggerExit (Collider other)
	{
		if (TriggerCondition (other)) {
			hitCount -= 1;
			// Any matching exit clears target, even if another matching collider is still inside.
			target = null;
		}
		if (debugLog) {
			Debug.LogError (this.gameObject.name + " -> " + "OnTriggerExit " + other.transform.name + " now target :" + (target == null ? " null" : target.name + ":" + target.GetInstanceID ()) + " -> " + hitCount + " -> " + Time.realtimeSinceStartup);
		}


	}
	
	public bool TriggerCondition (Collider other)
	{
		if (other.gameObject.name.Contains ("ParkCube")) {

			return true;
		}
		return false;
	}

	
}
