/*
 * When a non-trigger collider whose root is on targetLayerName enters, spawns an effect, plays a
 * MasterAudio sound and posts message through NotificationCenter. An empty message disables all of
 * this.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class MessageTrigger : MonoBehaviour
{
	public string eatSound = "Checkpoint";
	public string targetLayerName;
	public string message;
	public GameObject eatEffect;
	public RandomObjectInHand randomObject;
	private void OnTriggerEnter(Collider other) {
		if (string.IsNullOrEmpty(message))
			return;
		if (TriggerCondition(other)) {
			if (eatEffect != null) {
				Instantiate(eatEffect, transform.position,transform.rotation);
			}
			if (!string.IsNullOrEmpty(eatSound)) {
				MasterAudio.PlaySound(eatSound);
			}
			NotificationCenter.DefaultCenter.PostNotification(this, message);
		}
	}
	public bool TriggerCondition(Collider other) {
		// The layer of the root object is tested, so a collider on any child of that object
		// qualifies.
		if (this.enabled && other.transform.root.gameObject.layer == LayerMask.NameToLayer(targetLayerName) && !other.isTrigger) {
			return true;
		}
		else
			return false;
	}

}
