/*
 * Stores the chosen control scheme in PlayerPrefs under keyId plus "CtrlType" and shows only the
 * chosen marker in yess. Each choice posts a FreshControlType notification, which instances
 * register for in Start; with the default keyId the key is the one CarParkUICtrl.FreashCtrl reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class CtrlChoose : MonoBehaviour {
    public GameObject[] yess;
    public int nowChoose;

    public string keyId = "vehicle";

    // Use this for initialization

    void Start () {
        FreshControlType();

        NotificationCenter.DefaultCenter.AddObserver(this, "FreshControlType");
    }

    public void OnEnable()
    {
        Debug.Log("OnEnable");
        FreshControlType();
    }

    private void FreshControlType()
    {
        nowChoose = GetPlayerPrefs(0);

        for (int i = 0; i < yess.Length; i++)
        {
            if (i != nowChoose && yess[i].gameObject.activeSelf)
                yess[i].SetActive(false);
        }

        // A saved value outside the range of yess throws here.
        yess[nowChoose].SetActive(true);
    }

    public void Choose1()
    {
        nowChoose = 0;

        SetPlayerPrefs(nowChoose);
        NotificationCenter.DefaultCenter.PostNotification(this, "FreshControlType");
    }

    public void Choose2()
    {
        nowChoose = 1;

        SetPlayerPrefs(nowChoose);
        NotificationCenter.DefaultCenter.PostNotification(this, "FreshControlType");
    }

    public void Choose3()
    {
        nowChoose = 2;

        SetPlayerPrefs(nowChoose);
        NotificationCenter.DefaultCenter.PostNotification(this, "FreshControlType");
    }


    public void SetPlayerPrefs(int value)
    {
        PlayerPrefs.SetInt(keyId + "CtrlType", value);
    }

    public int GetPlayerPrefs(int defaultValue)
    {
        return PlayerPrefs.GetInt(keyId + "CtrlType", defaultValue);
    }

    public void ChooseNExtControl()
    {
        // Wraps around: with three markers, 2 goes back to 0.
        nowChoose = (nowChoose + 1) % yess.Length;
        SetPlayerPrefs(nowChoose);
        NotificationCenter.DefaultCenter.PostNotification(this, "FreshControlType");
    }
}
