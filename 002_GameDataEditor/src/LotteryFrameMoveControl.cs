/*
 * Runs a draw by hopping a highlight frame from slot to slot until it lands on the drawn slot.
 * ExcuteAction takes the slot nearest the frame as the start and sets a target that adds extra
 * laps. CheckChangeElement then steps one slot at a time, fading the frame out and back in on the
 * next slot and rescheduling itself after a curve-scaled delay. At the target it hides the frame
 * and calls Finish.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening.Core;

public class LotteryFrameMoveControl : LotteryBaseControl
{
    public CanvasGroup frameCanvasGroup;
    public List<Transform> itemPositionParents = new List<Transform>();
    /// <summary>
    /// Filled from the position parents' children in order; ApplyLayout places slot i on entry i,
    /// so it needs at least one entry per slot.
    /// </summary>
    public List<Transform> itemPositions = new List<Transform>();
    public bool clockwise = true;
    public float frameShowTweenDuration = 0.5f;
    public float frameHideTweenDuration = 0.1f;
    public bool skipUnavailableItems = true;
    public float tempDuration;
    /// <summary>
    /// Unwrapped step counters, not slot indexes; ClampElementIndex maps them to slots.
    /// </summary>
    private int preValue = 0;
    private int targetValue = 0;
    public int additionRoundCount = 2;

    [ContextMenu("GetItemPositions")]
    public void GetItemPositions()
    {
        itemPositions.Clear();
        for (int i = 0; i < itemPositionParents.Count; i++)
        {
            GetChildPosition(ref itemPositions, itemPositionParents[i]);
        }
    }
    /// <summary>
    /// Appends without clearing; with includeDisactive false, inactive children are skipped.
    /// </summary>
    public void GetChildPosition(ref List<Transform> positions, Transform parent, bool includeDisactive = true)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            if (includeDisactive || parent.GetChild(i).gameObject.activeSelf)
                positions.Add(parent.GetChild(i));
        }
    }
    public int moveDirection
    {
        get
        {
            return clockwise ? 1 : -1;
        }
    }

    /// <summary>
    /// The index must already be in range; the wrap only serves the previous slot, so clockwise
    /// index 0 clears the last slot.
    /// </summary>
    public void ShowFrame(int elementIndex, Action callback = null)
    {
        frameCanvasGroup.transform.position = items[elementIndex].transform.position;
        frameCanvasGroup.transform.rotation = items[elementIndex].transform.rotation;
        items[((elementIndex - moveDirection + items.Count) % items.Count)].SetChoose(false);
        items[((elementIndex + items.Count) % items.Count)].SetChoose(true);
        FadeFrame(1f, frameShowTweenDuration, callback);
    }
    public void HideFrame(Action callback = null) => FadeFrame(0f, frameHideTweenDuration, callback);
    public void FadeFrame(float endValue, float duration, Action callback = null)
    {
        // Killing first lets a new fade replace a running one; a zero duration sets alpha at once
        // and runs the callback synchronously, as Start relies on.
        frameCanvasGroup.DOKill();
        if (duration > 0)
            frameCanvasGroup.DOFade(endValue, duration).OnComplete(() => Invoke(callback));
        else
        {
            frameCanvasGroup.alpha = endValue;
            Invoke(callback);
        }
    }

    protected override void Start()
    {
        base.Start();
        HidePositions();
        FadeFrame(0f, 0f);
    }

    private void HidePositions()
    {
        for (int i = 0; i < itemPositionParents.Count; i++)
        {
            itemPositionParents[i].gameObject.SetActive(false);
        }
    }
    protected override void ExcuteAction()
    {
        base.ExcuteAction();
        //這次會移到哪裡
        preValue = GetCurrentPointElementIndex();
        // E.g. 8 slots, target 3 and 2 laps give targetValue 19 clockwise and -13
        // counter-clockwise.
        targetValue = targetElementIndex + additionRoundCount * items.Count * moveDirection;

        // process now position
        var elementIndex = ClampElementIndex(preValue);
        ShowFrame(elementIndex, () =>
        {
            DOVirtual.DelayedCall(Mathf.Lerp(0, duration, preValue / targetValue), CheckChangeElement);
        });
        CheckChangeElement();
    }
    public void CheckChangeElement()
    {
        // Positive while steps remain in the travel direction, so one test serves both signs.
        if ((targetValue - preValue) * moveDirection > 0)
        {
            preValue += moveDirection;
            var elementIndex = ClampElementIndex(preValue);
            // Only one locked slot is stepped over per hop.
            if (skipUnavailableItems)
                if (!items[elementIndex].isAvailable)
                {
                    preValue += moveDirection;
                    elementIndex = ClampElementIndex(preValue);
                }

            // 1f forces float division; e.g. preValue 10 of targetValue 19 evaluates the curve at
            // about 0.53.
            tempDuration = duration * tweenAnimationCurve.Evaluate(1f * preValue / targetValue);
            HideFrame(() =>
            {
                ShowFrame(elementIndex, () =>
                {
                    DOVirtual.DelayedCall(tempDuration, CheckChangeElement);
                });
            });
        }
        else
        {
            HideFrame(()=>
            {
                Finish();
            });
        }
    }
    public override void ApplyLayout()
    {
        base.ApplyLayout();
        for (int i = 0; i < items.Count; i++)
        {
            (items[i] as LotteryFrameMoveElement).transform.position = itemPositions[i].position;
            (items[i] as LotteryFrameMoveElement).transform.rotation = itemPositions[i].rotation;
        }
    }

    public override int GetCurrentPointElementIndex()
    {
        return GetNearstItems(frameCanvasGroup.transform);
    }
    /// <summary>
    /// Index of the slot closest to target in world space, the first on ties, or -1 with no slots.
    /// </summary>
    public int GetNearstItems(Transform target)
    {
        var index = -1;
        var minDistance = float.MaxValue;
        var dis = 0f;
        var targetPosition = target.position;
        for (int i = 0; i < items.Count; i++)
        {
            dis = Vector3.Distance(targetPosition, items[i].transform.position);
            if (minDistance > dis)
            {
                minDistance = dis;
                index = i;
            }
        }
        return index;
    }
    public int ClampElementIndex(int index)
    {
        // C# % keeps the sign, so negatives are first raised by whole multiples of Count, e.g. -13
        // with 8 slots becomes 3.
        if (index < 0)
            index -= Mathf.FloorToInt(((float)index / items.Count)) * items.Count;
        index = index % items.Count;
        return index;
    }
}
