/*
 * Keeps a single live guide: a newer instance destroys the previous one's GameObject, and clicking
 * the action button runs the optional callback once, then the guide destroys itself.
 */
using UnityEngine;
using UnityEngine.Events;

public class Guider : MonoBehaviour
{

    public static Guider instance;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
    }


    UnityAction backAction;
    public void SetAction(UnityAction backAction)
    {
        this.backAction = backAction;
    }

    public void OnActionButtonClicked()
    {
        if (backAction != null)
        {
            backAction();
        }
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
