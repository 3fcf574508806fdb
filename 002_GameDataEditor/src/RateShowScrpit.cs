/*
 * On pointer release, plays the menu click sound through MasterAudio and opens the rating page
 * through RatemeButton.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.EventSystems;

public class RateShowScrpit : MonoBehaviour, IPointerUpHandler
{
    public void OnPointerUp(PointerEventData eventData)
    {
        MasterAudio.PlaySound("Menu_Click01");
        RatemeButton.ShowGameRatePage();
    }
}
