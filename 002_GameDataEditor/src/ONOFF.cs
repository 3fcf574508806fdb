using UnityEngine;
using UnityEngine.UI;

public class ONOFF : MonoBehaviour
{
    public Image on;
    public Image off;
    private Toggle toggle;
    // Start is called before the first frame update
    void Start()
    {
        // A Toggle must be on this GameObject; otherwise Update fails on null.
        toggle = GetComponent<Toggle>();
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame, so changes made from code also show.
        if(toggle.isOn)
        {
            on.enabled = true;
            off.enabled = false;
        }
       else if(!toggle.isOn)
        {
            on.enabled = false;
            off.enabled = true;
        }
    }
}
