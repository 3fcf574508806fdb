/*
 * Grows a UI element to scaleTarget while a pointer is pressed on it, and tweens it back to
 * oldScale when the pointer is released or leaves. When isRelative is set, the first pointer event
 * rescales both values by the object's current local scale, and this happens only once per
 * component.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonScaleTween_FlyReward : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler,
    IPointerExitHandler
{
    public Vector3 scaleTarget = new Vector3(1.1f, 1.1f, 1.1f);

    public float tweenTime = 0.3f;

    public Ease ease = Ease.OutExpo;

    public Vector3 oldScale = Vector3.one;

    public bool isRelative;

    private bool hasCaculateScaleValue;

    public Transform animRoot;

    private void Start() {}

    private void CheckScaleValue() {
        if (isRelative && !hasCaculateScaleValue)
        {
            hasCaculateScaleValue = true;
            Vector3 localScale = transform.localScale;
            // Example: a local scale of (2,2,2), a scaleTarget of 1.1 and an oldScale of 1 give a
            // target of 2.2 and a resting scale of 2. The scale is read from this transform even
            // when animRoot is set.
            Vector3 newScaleTarget = new Vector3(localScale.x * scaleTarget.x / oldScale.x,
                localScale.y * scaleTarget.y / oldScale.y, localScale.z * scaleTarget.z / oldScale.z);
            oldScale = localScale;
            scaleTarget = newScaleTarget;
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        CheckScaleValue();
        DOScale(scaleTarget);
    }

    public void OnPointerUp(PointerEventData eventData) {
        CheckScaleValue();
        DOScale(oldScale);
    }

    public void OnPointerExit(PointerEventData eventData) {
        CheckScaleValue();
        DOScale(oldScale);
    }

    /// <summary>
    /// Tweens animRoot when it is assigned, otherwise this transform. SetUpdate(true) keeps the
    /// tween running while Time.timeScale is zero.
    /// </summary>
    public void DOScale(Vector3 value) {
        (animRoot != null ? animRoot : transform).DOScale(value, tweenTime).SetEase(ease).SetUpdate(true);
    }
}
