/*
 * Oil gauge panel that mirrors OilAdder every frame: the percentage text, the fill image, the
 * refill countdown, and a warning sound and tip below 5 percent. It subscribes to
 * NotificationCenter for SetButtonState, which hides the purchase buttons once the real-money flag
 * is 1, and for OnBuyOil, which spawns the OilAddCanvas prefab after 0.1 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class OiShowlPanel : MonoBehaviour
{
    public Text pesentText;
    public Image pesentImage;
    public Text remainText;

    public GameObject warmingTip;
    public GameObject[] oilPanelButton;

    // Use this for initialization
    void Start()
    {
        // Observers are registered by method name, so these strings must match the public methods
        // below.
        NotificationCenter.DefaultCenter.AddObserver(this, "SetButtonState");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnBuyOil");
        SetButtonState();
        if (warmingAudioSource != null)
        {
            SoundSetting.AdditionSoundAudio(warmingAudioSource, true);
        }
    }

    public void SetButtonState()
    {
        if (PlayerPrefs.GetInt(OilAdder.GetSington().realMoneyBuy_Oil, 0) == 1)
        {
            for (int i = 0; i < oilPanelButton.Length; i++)
            {
                oilPanelButton[i].SetActive(false);
            }
        }
    }
    public AudioSource warmingAudioSource;
    // Update is called once per frame
    void Update()
    {
        FreshData();
    }

    public void FreshData()
    {
        float time = OilAdder.GetSington().remainAddoilTime;
        // remainAddoilTime is the seconds-until-full value that OilAdder.Update recomputes each
        // frame.
        OilAdder.GetSington().SetTime(remainText, time);
        // The int cast truncates, so 4.9 shows as "4%" and also counts as below 5 for the warning.
        pesentText.text = ((int)OilAdder.GetSington().OilPesent()).ToString() + "%";
        pesentImage.fillAmount = OilAdder.GetSington().OilPesent() / 100f;
        // The warning tip is toggled only when an audio source is assigned.
        if (warmingAudioSource != null)
        {
            if (((int)OilAdder.GetSington().OilPesent()) < 5)
            {
                warmingAudioSource.enabled = true;
                warmingTip.SetActive(true);
            }
            else
            {
                warmingAudioSource.enabled = false;
                warmingTip.SetActive(false);
            }
        }
    }

    public void OnBuyOil()
    {
        DOVirtual.DelayedCall(0.1f, () => 
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("OilAddCanvas"));
        });
    }
}
