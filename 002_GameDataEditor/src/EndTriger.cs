/*
 * Posts a MissionComplete notification whenever a collider tagged Player enters this trigger.
 */
using UnityEngine;

public class EndTriger : MonoBehaviour {
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {

            NotificationCenter.DefaultCenter.PostNotification(this, "MissionComplete");
        }
    }
}
