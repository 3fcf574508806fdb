/*
 * On Awake, spawns replaceObj at this object's pose and parent, then destroys itself.
 */
using UnityEngine;

public class Replace : MonoBehaviour
{

    public GameObject replaceObj;

    void Awake()
    {
        
        Debug.Log("xdcfds");
        Instantiate(replaceObj,transform.position,transform.rotation).transform.parent = transform.parent;
        Destroy(gameObject);



    }

}
