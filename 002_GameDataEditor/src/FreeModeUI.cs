/*
 * Shows the free-mode UI objects and hides the normal-mode ones, or the reverse, according to
 * ModeInfo's IsInFreeMode when the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using DG.Tweening;

public class FreeModeUI : MonoBehaviour
{
    public GameObject[] freeModeUI;
    public GameObject[] nomalModeUI;

    void Start ()
    {
        SetModeUI(ModeInfo.GetSington().IsInFreeMode);
    }

    public void SetModeUI(bool isFreeMode)
    {
        for (int i = 0; i < freeModeUI.Length; i++)
        {
            freeModeUI[i].gameObject.SetActive(isFreeMode);
        }

        for (int i = 0; i < nomalModeUI.Length; i++)
        {
            nomalModeUI[i].SetActive(!isFreeMode);
        }
    }
}
