/*
 * Tracks the ParkTriger currently overlapped, by watching trigger colliders whose object name
 * contains "center". Entering one stores its ParkTriger. Leaving any such collider clears the
 * field, even if it is not the one stored.
 */
using ExtensityMethodLibrary;
using UnityEngine;

public class ParkAreaCenterTrigger : MonoBehaviour
{
    public ParkTriger centerTrigger; 
    
    private void OnTriggerEnter(Collider other)
    {
        if(other.isTrigger&&other.name.Contains("center"))
        {
            ParkTriger parkTriger = other.gameObject.GetComponent<ParkTriger>();
            if(parkTriger!=null)
            {
                centerTrigger = parkTriger;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.isTrigger && other.name.Contains("center"))
        {
            ParkTriger parkTriger = other.gameObject.GetComponent<ParkTriger>();
            if (parkTriger!=null)
            {
                centerTrigger = null;
            }
        }
    }
}
