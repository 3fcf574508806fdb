/*
 * Animates radio equalizer bars with DOTween. StartPlay starts each bar at a random height of 0 to
 * 29 and loops it yoyo-style to a random 50 to 112 over 0.3 to 0.5 s. StopPlay kills the loops and
 * shrinks the bars to zero.
 */
using UnityEngine;
using DG.Tweening;

public class CarInsideRadio : MonoBehaviour
{
    public RectTransform[] bars;

    [ContextMenu("Play")]
    public void StartPlay()
    {
        for (int i = 0; i < bars.Length; i++)
        {
            bars[i].sizeDelta = new Vector2(15, Random.Range(0, 30));
            bars[i].DOSizeDelta(new Vector2(15, Random.Range(50, 113)), Random.Range(0.3f, 0.5f)).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        }
    }

    [ContextMenu("Stop")]
    public void StopPlay()
    {
        for (int i = 0; i < bars.Length; i++)
        {
            // Killing without completing leaves each bar at its current height before it shrinks
            // over 0.5 s.
            bars[i].DOKill(false);
            bars[i].DOSizeDelta(new Vector2(15, 0), 0.5f);
        }
    }
}
