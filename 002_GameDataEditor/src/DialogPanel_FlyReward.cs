/*
 * Shows a modal reward dialog in one of two layouts: a single OK button for tips, or yes/no
 * buttons for a watch-ad offer. ShowInfo stores the callbacks for the chosen layout and opens the
 * panel after a short delay. It switches to a no-ad look when the message mentions an unavailable
 * ad. Each button handler runs its stored callback once, clears it and closes. TimeManager.scale
 * is set to 0 on Open and back to 1 on Close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using milaTor.Widget;

public class DialogPanel_FlyReward : MonoBehaviour
{
    public Text info;
    public GameObject ok;
    public GameObject yes;
    public GameObject no;
    public GameObject closeButton;

    public Image noADImage;
    public Sprite noADSprite;
    public Sprite nomalSprite;

    /// <summary>
    /// Callbacks are one-shot: each handler nulls its field after invoking it, so a second click
    /// before ShowInfo sets the field again only closes the panel.
    /// </summary>
    public Action OKFunction;
    public Action WatchAdSucceedFunction;
    public Action NoAdFunction;
    public Action NoFunction;

    public void OnOK ()
	{
        if(OKFunction != null) {
            OKFunction();
            OKFunction = null;
        }
        Close();
	}

    public void OnWatchAdSucceed()
    {
        if (WatchAdSucceedFunction != null) {
            WatchAdSucceedFunction();
            WatchAdSucceedFunction = null;
        }
        Close();
    }

	public void OnNoAD ()
	{
        if (NoAdFunction != null) {
            NoAdFunction();
            NoAdFunction = null;
        }
        Close();
	}

	public void OnNo ()
	{
        if (NoFunction != null) {
            NoFunction();
            NoFunction = null;
        }
        Close();
	}

	public void Open()
	{
		gameObject.SetActive(true);
        // Resets the DialogPanel tween to its hidden state before playing the show tween, so every
        // open animates from the start.
        UITween.SetTweenHide("DialogPanel");
        UITween.ShowTween("DialogPanel", true);
        TimeManager.scale = 0f;
    }

    public void Close()
    {
        TimeManager.scale = 1f;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// isTip true shows only OK and stores _OKFunction; false shows yes/no and stores the three ad
    /// callbacks. Fields belonging to the other layout keep whatever they held before.
    /// </summary>
    public void ShowInfo(string _info, Action _OKFunction = null, bool isTip = true, Action _WatchAdSucceedFunction = null, Action _NoAdFunction = null, Action _NoFunction = null)
    {
        // The whole setup runs 0.1 s later through DOTween, so the text and buttons change after
        // this call has returned, not during it.
        DOVirtual.DelayedCall(0.1f, () => {

            Debug.Log(_info);
            info.text = _info;
            Open();
            if (isTip)
            {
                OKFunction = _OKFunction;

                ok.SetActive(true);
                yes.SetActive(false);
                no.SetActive(false);
            }
            else
            {
                WatchAdSucceedFunction = _WatchAdSucceedFunction;
                NoAdFunction = _NoAdFunction;
                NoFunction = _NoFunction;

                ok.SetActive(false);
                yes.SetActive(true);
                no.SetActive(true);
            }

            // Matched by substring: FlyRewardControl.OnNoAD sends "No Ad Available!\n PLEASE
            // CHECK..." and takes this branch; any other text restores the normal look.
            if (_info.Contains("No Ad Available"))
            {
                SetNoAdTip();
            }
            else
            {
                SetHaveAdTip();
            }
        });
    }

    public void SetNoAdTip() {

        info.gameObject.SetActive(false);
        closeButton.gameObject.SetActive(false);
        // With a no-ad sprite the image alone carries the message; without one the info text is
        // turned back on, and a fixed fallback message replaces _info.
        if (noADSprite !=null)
        {
            noADImage.overrideSprite = noADSprite;
        }
        else
        {
            info.gameObject.SetActive(true);
            info.text = "  No Ad Available\n PLEASE CHECK YOUR INTERNET CONNECTION";
        }
        // Resizes the image to match whichever sprite is now shown.
        noADImage.SetNativeSize();
    }

    public void SetHaveAdTip()
    {
        info.gameObject.SetActive(true);
        closeButton.gameObject.SetActive(true);
        noADImage.overrideSprite = nomalSprite;
        noADImage.SetNativeSize();
    }
}
