/*
 * Plays a reward fly-out. A clone of targetText rises by moveUpDistance, then flies to the
 * FinalPosition object if the scene has one, then fades out and is destroyed. PlayAnim, Anim2 and
 * Anim3 run in that order through tween completion callbacks. They share the clone in _targetObj,
 * and every tween runs on unscaled time.
 */
using DG.Tweening;
using UnityEngine;

public class FlyingMoney : MonoBehaviour {
    public Transform targetText;

    public float animTime = 2f;

    public float moveUpDistance = 20f;

    public float moveUpTimePecent = 0.4f;

    public Ease loopType = Ease.OutExpo;

    private float disappearTimepesent = 0.1f;

    private Transform _targetObj;

    private void Start() {}

    [ContextMenu("PlayAnim")]
    public void PlayAnim() {
        if (targetText)
        {
            _targetObj = Instantiate(targetText, targetText.position, targetText.rotation);
            _targetObj.gameObject.SetActive(true);
            _targetObj.parent = targetText.parent;
            _targetObj.localScale = Vector3.one;
            // With the defaults the rise takes 2 × 0.4 = 0.8 s, the flight takes 2 × (1 − 0.4 −
            // 0.1) = 1 s and the fade takes 0.2 s.
            _targetObj.DOMoveY(_targetObj.position.y + moveUpDistance, animTime * moveUpTimePecent).SetUpdate(true)
                .OnComplete(Anim2);
        }
    }

    public void Anim2() {
        float time = animTime * (1f - moveUpTimePecent - disappearTimepesent);
        if (FindObjectOfType<FinalPosition>() != null)
        {
            Transform transform = FindObjectOfType<FinalPosition>().transform;
            _targetObj.SetParent(transform);
            _targetObj.DOMove(transform.position, time).SetUpdate(true).SetEase(loopType)
                .OnComplete(Anim3);
            return;
        }
        // Without a FinalPosition the clone skips the flight and fades where it rose to.
        Anim3();
    }

    public void Anim3() {
        if (_targetObj.GetComponent<CanvasGroup>())
        {
            _targetObj.GetComponent<CanvasGroup>().DOFade(0f, animTime * disappearTimepesent).SetUpdate(true)
                .OnComplete(delegate { Destroy(_targetObj.gameObject); });
        }
        else
        {
            _targetObj.gameObject.AddComponent<CanvasGroup>().DOFade(0f, animTime * 0.1f).SetUpdate(true)
                .OnComplete(delegate { Destroy(_targetObj.gameObject); });
        }
    }
}
