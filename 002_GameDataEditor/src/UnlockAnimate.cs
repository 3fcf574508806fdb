/*
 * On shake, pops two transforms from half their starting scale back to full size with an elastic
 * ease, the second at once and the first 0.1 seconds later.
 */
using DG.Tweening;
using UnityEngine;

public class UnlockAnimate : MonoBehaviour
{
    public Transform[] list;
    Vector3 s1;
    Vector3 s2;
    void Start()
    {
        // list needs at least two entries, and Start records their scales so every shake returns
        // them to their original size.
        s1 = list[0].transform.localScale;
        s2 = list[1].transform.localScale;
    }


    public void shake()
    {
        Invoke("Play2", 0);
        Invoke("Play1", 0.1f);
    }
    void Play1()
    {
        list[0].transform.localScale = s1 * 0.5f;
        list[0].DOScale(s1, 0.5f).SetEase(Ease.OutElastic);
    }

    void Play2()
    {
        list[1].transform.localScale = s2 * 0.5f;
        list[1].DOScale(s2, 0.5f).SetEase(Ease.OutElastic);
    }
}
