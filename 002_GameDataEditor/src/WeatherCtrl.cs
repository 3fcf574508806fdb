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
        // Only the skybox exposure changes here; the snow objects keep their current state.
        sky.SetFloat("_Exposure", 1.73f);
    }

    public void SetSmallSnow()
    {
        sky.SetFloat("_Exposure", 1.15f);
        snow1.SetActive(true);
    }

    public void SetBigSnow()
    {
        sky.SetFloat("_Exposure", 0.83f);
        snow2.SetActive(true);
    }
}
