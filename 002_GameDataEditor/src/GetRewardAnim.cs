/*
 * Plays a three-phase reward effect on a copy of targetText. The copy rises, flies to the
 * FinalPosition registered for finalPositionType, then fades out and is destroyed. The phases
 * split animTime by fraction. The tweens use SetUpdate(true), so they run while Time.timeScale is
 * zero. The static PlayRewardAnim sets the value text, starts the effect and runs the caller's
 * callback once animTime has passed.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using GameDataEditor;

public class GetRewardAnim : MonoBehaviour {
    public float animTime = 2f;
    public float moveUpDistance = 40f;
    public float moveUpTimePecent = 0.5f;
    float disappearTimepesent = 0.1f;
    public Ease loopType = Ease.OutExpo;
    public FinalPosition.PositionType finalPositionType;
    public bool playAnim2 = true;
    public Transform targetText;
    void Start() {

    }
    [ContextMenu("PlayAnim")]
    public void PlayAnim()
    {
        if (targetText)
        {
            //动态创建.
            Transform _targetObj = Instantiate(targetText, targetText.position, targetText.rotation) as Transform;
            _targetObj.gameObject.SetActive(true);
            _targetObj.SetParent(targetText.parent);
            _targetObj.localScale = Vector3.one;
            //物品飞起的第一阶段动态效果.
            _targetObj.DOMoveY(_targetObj.position.y + moveUpDistance, animTime * moveUpTimePecent, false)
                .SetUpdate(true)
                .OnComplete(() =>
                {
                    Anim2(_targetObj);
                });
        }
    }
    public void Anim2(Transform _targetObj)
    {
        //物品飞向的最终区域
        float animTime1 = animTime * (1.0f - moveUpTimePecent - disappearTimepesent);
        FinalPosition finalP = FinalPosition.GetFinalPosition(finalPositionType);
        // With no FinalPosition found, or playAnim2 off, the fly is skipped and the copy fades
        // where it rose to.
        if (finalP != null && playAnim2)
        {
            _targetObj.SetParent(finalP.transform);
            _targetObj.DOMove(finalP.transform.position, animTime1, false)
                .OnComplete(() =>
                {
                    Anim3(_targetObj);

                }).SetUpdate(true).SetEase(loopType);
        }
        else
        {
            Anim3(_targetObj);
        }
      
    }
    public void Anim3(Transform _targetObj)
    {
        //物品消失.
        CanvasGroup _group = _targetObj.GetComponent<CanvasGroup>();
        if (_group == null)
        {
            // A CanvasGroup is added when missing so DOFade can fade the copy and all its children
            // together.
            _group = _targetObj.gameObject.AddComponent<CanvasGroup>();
        }
        _group.DOFade(0, animTime * disappearTimepesent)
            .OnComplete(() =>
            {
                Destroy(_targetObj.gameObject);
            }).SetUpdate(true);
    }
    #region 静态变量地带
    /// <summary>
    /// 静态方法播放动画特效
    /// </summary>
    /// <param name="count"> 获得增加的值 </param>
    /// <param name="rewardValueText"> 显示加了几的数值；</param>
    /// <param name="anim"> 动画 </param>
    /// <param name="rewardValueAction"> 加了几后的；刷新数值调用的方法；</param>
    public static void PlayRewardAnim(int count, Text rewardValueText,GetRewardAnim anim, System.Action rewardValueAction)
    {
        // The count gets a plus sign, so 50 shows as "+50".
        PlayRewardAnim("+" + count.ToString(), rewardValueText, anim, rewardValueAction);
    }

    public static void PlayRewardAnim(string info, Text rewardValueText, GetRewardAnim anim, System.Action rewardValueAction)
    {
        if (anim != null)
        {
            if (rewardValueText != null)
            {
                rewardValueText.text = info;
            }
            //点击了领取金币；
            anim.PlayAnim();
            // The callback waits a fixed animTime rather than tween completion, so it fires at
            // that time even when the fly phase was skipped.
            DOVirtual.DelayedCall(anim.animTime, () => {
                InvokeAction(rewardValueAction);
            }).SetUpdate(true);
        }
        else
        {
            // With no animation component, the callback runs at once.
            InvokeAction(rewardValueAction);
        }
    }
    public static void InvokeAction(System.Action action)
    {
        if (action != null)
        {
            action();
        }
    }
   
    #endregion
}
