/*
 * Moves this object to targetTransform's position over animTime with DOTween and then runs the
 * given callback. With no target set, nothing moves and the callback is not called.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
/// <summary>
/// 运动到目标一段动态效果；
/// </summary>
public class PlayTargetAnim : MonoBehaviour
{
    public float animTime = 2f;
    public Transform targetTransform;
    void Start()
    {

    }
    [ContextMenu("PlayAnim")]
    public void PlayAnim(UnityAction backAction)
    {
        if (targetTransform != null)
        {
            this.gameObject.transform.DOMove(targetTransform.position, animTime, false)
                .OnComplete(() =>
                {
                    backAction.Invoke();
                });
        }
    }

}
