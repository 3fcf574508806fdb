/*
 * Switches between three weather looks by setting the sky material's _Exposure and toggling two
 * snow objects.
 */
using UnityEngine;

public class WeatherCtrl : MonoBehaviour {
    public Material sky;
    public GameObject snow1;
    public GameObject snow2;

    // Use this for initialization
    void Start () {
    }
	
    public void SetNormal()
    {
        sky.SetFloat("_Exposure", 1.73f);
        snow1.SetActive(false);
        snow2.SetActive(false);
    }

    public void SetSmallSnow()
    {
        sky.SetFloat("_Exposure", 1.15f);
        snow1.SetActive(true);
        snow2.SetActive(false);
    }

    public void SetBigSnow()
    {
        sky.SetFloat("_Exposure", 0.83f);
        // snow1 is not changed here, so it keeps whatever state it had.
        snow2.SetActive(true);
    }
}
