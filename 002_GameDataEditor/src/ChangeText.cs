using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ChangeText : MonoBehaviour
{
    public string[] strs;
    public float changetime = 2;

    public int nowIndex;

    void Start()
    {
        // Starts at a random index, and Change moves forward by one before showing.
        nowIndex = Random.Range(0, strs.Length);
        Change();
    }

    void Change()
    {
        nowIndex = (nowIndex + 1);
        if (nowIndex >= strs.Length)
        {
            nowIndex = 0;
        }

        this.GetComponent<Text>().text = strs[nowIndex];

        // The Invoke schedules itself again, so the texts keep cycling for as long as the object
        // is active.
        Invoke("Change", changetime);

        // Alpha is set to zero before the fade, so each text fades in from transparent.
        this.GetComponent<Text>().color = new Color(this.GetComponent<Text>().color.r, this.GetComponent<Text>().color.g, this.GetComponent<Text>().color.b, 0);

        this.GetComponent<Text>().DOFade(1, 0.5f);
    }
}
