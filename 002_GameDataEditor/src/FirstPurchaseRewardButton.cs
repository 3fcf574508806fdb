/*
 * Shows a first-purchase reward button only to players who have played enough levels and have
 * never made a purchase, and fires a one-time action the first time the button is shown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class FirstPurchaseRewardButton : MonoBehaviour
{
    public int requireLevelCount = 3;

    public UnityEvent firstShowAction = new UnityEvent();

    // Use this for initialization
    void Start()
    {
        // The check runs half a second after Start, counted in unscaled time because of the true
        // argument, so a paused time scale does not hold it back.
        DOVirtual.DelayedCall(0.5f, delegate ()
        {
            CheckButtonState();
        }, true);
    }

    // Update is called once per frame
    void Update()
    {
    }

    [ContextMenu("CheckButtonState")]
    public bool CheckButtonState()
    {
        bool result = false;
        // With requireLevelCount 3, a player with 2 played levels sees nothing; from 3 levels on,
        // the button shows only while TotalPurchaseCount is 0.
        if (RatemeLevelHandler.PlayedLevelCount() < requireLevelCount)
        {
            result = false;
        }
        else
        {
            result = true;
        }

        if (result&& SDKManager.Instance().TotalPurchaseCount()!=0)
        {
            result = false;
        }


        Debug.Log(this.GetType().ToString() + " --> Check State : " + result);
        gameObject.SetActive(result);
        if (result)
        {
            CheckFirstShowAction();
        }

        return result;
    }

    public void CheckFirstShowAction()
    {
        // Every instance shares this PlayerPrefs flag, so firstShowAction runs once per device,
        // not once per button.
        if (PlayerPrefs.GetInt("FirstPurchaseReward", 0) == 0)
        {
            if (firstShowAction != null)
            {
                firstShowAction.Invoke();
            }
            PlayerPrefs.SetInt("FirstPurchaseReward", 1);
        }
    }

    public static void CheckAllButtonState()
    {
        // FindObjectsOfType returns only active objects, so buttons that an earlier check hid are
        // not rechecked here.
        var items = GameObject.FindObjectsOfType<FirstPurchaseRewardButton>();

        foreach (var item in items)
        {
            item.CheckButtonState();
        }
    }
}
