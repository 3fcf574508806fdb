/*
 * Plays a DOTween rotation sequence: step i rotates to rotateList[i] over timeList[i] seconds with
 * linear easing. Each tween's completion starts the next step. After loopTimes passes through the
 * list it waits duraTime seconds, then starts over without end.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class UIRotateAnimation : MonoBehaviour
{
    public List<Vector3> rotateList;
    public List<float> timeList;
    public int loopTimes;
    public float duraTime;

    public bool isAuto = true;

    int index;

    int loopTime;

    void Start()
    {
        if (isAuto)
        {
            DoAutoRotate();
        }
    }

    [ContextMenu("testPlay")]
    public void DoPlay()
    {
        // Resets the counters before starting, so a manual play begins at the first step.
        index = 0;
        loopTime = 0;
        DoAutoRotate();
    }

    void DoAutoRotate()
    {
        // timeList needs at least as many entries as rotateList, because both are read at the same
        // index.
        transform.DORotate(rotateList[index], timeList[index]).SetEase(Ease.Linear).OnComplete(() =>
         {
             index++;
             if (index >= rotateList.Count)
             {
                 index = 0;
                 loopTime++;
                 // For example, a loopTimes of 2 gives two passes back to back and then a pause;
                 // with 0 or 1, every pass is followed by a pause.
                 if (loopTime >= loopTimes)
                 {
                     loopTime = 0;
                     DOVirtual.DelayedCall(duraTime, () =>
                     {
                         DoAutoRotate();

                     });
                 }
                 else
                 {
                     DoAutoRotate();
                 }
             }
             else
             {
                 DoAutoRotate();
             }

         });
    }
}
