/*
 * Shows or hides this button by FirstPurchaseSingleton.instance.CheckButtonState(), first half a
 * second after Start through a DOTween delayed call.
 */
using DG.Tweening;
using UnityEngine;

public class FirstPurchaseCheckButton : MonoBehaviour
{
    void Start()
    {
        DOVirtual.DelayedCall(0.5f, () => 
        {
            CheckButtonState();
        });
    }

    public bool CheckButtonState()
    {
        bool isActive = FirstPurchaseSingleton.instance.CheckButtonState();
        gameObject.SetActive(isActive);
        return isActive;
    }


    public static void CheckAllButtonState()
    {
        // FindObjectsOfType returns only active objects, so a button already hidden by
        // CheckButtonState is not found or re-shown here.
        var targetButtons = FindObjectsOfType<FirstPurchaseCheckButton>();

        foreach (var target in targetButtons)
        {
            target.CheckButtonState();
        }
    }
}
