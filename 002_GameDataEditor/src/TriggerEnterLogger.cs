/*
 * Logs a fixed debug message whenever another collider enters this trigger.
 */
using UnityEngine;

public class TriggerEnterLogger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("hhhhhh");
    }
}
