/*
 * Enlarges the object to scaleTarget while a pointer is pressed on it, and tweens it back to
 * oldScale on release or exit. Each tween uses unscaled time, so it still runs when Time.timeScale
 * is zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ButtonScaleTween : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IPointerExitHandler
{
    public Vector3 scaleTarget = new Vector3(1.1f, 1.1f, 1.1f);
    public float tweenTime = 0.3f;
    public Ease ease = Ease.OutExpo;
    /// <summary>
    /// The resting scale is not read from the transform, so set it to match the object's real
    /// scale.
    /// </summary>
    public Vector3 oldScale = Vector3.one;
    // Start is called before the first frame update
    void Start()
    {
       
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        transform.DOScale(scaleTarget, tweenTime).SetEase(ease).SetUpdate(true);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        transform.DOScale(oldScale, tweenTime).SetEase(ease).SetUpdate(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.DOScale(oldScale, tweenTime).SetEase(ease).SetUpdate(true);
    }
}
