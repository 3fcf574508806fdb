using UnityEngine;

/// <summary>
/// Only logs when a collider enters this trigger.
/// </summary>
public class triggrttrrtrt : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("hhhhhh");
    }
}
