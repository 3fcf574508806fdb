/*
 * Each frame turns the local Y angle toward ten times the Horizontal input, at most 50 degrees per
 * second, with X held at -90.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class TLJHear : MonoBehaviour
{
    float nowangel;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        nowangel = Mathf.MoveTowards(nowangel, CrossPlatformInputManager.GetAxis("Horizontal")*10, 50 * Time.deltaTime);
        transform.localEulerAngles = new Vector3(-90, nowangel,0 );
    }
}
