/*
 * Reward tip widget that plays a timed sequence of DOTween delayed calls. PlayAnim runs
 * itemAnimDelay after Start. It starts uiAnimation, and after infoShowDuration it calls
 * PlayItemAnim. That call plays and hides each reward animation, hides the particles and the named
 * UI tween, and after itemAnimDuration calls PlayItemAnimFinish. PlayItemAnimFinish runs
 * backAction and pops the widget. Subclasses extend the two virtual steps.
 */
using UnityEngine;
using milaTor.Widget;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class ItemsTipW : Widget
{
    public Image[] icons;
    public float infoShowDuration = 4f;
    public float itemAnimDelay = 0.5f;
    public float itemAnimDuration = 2f;
    public string hideItemTweenName = "Congratulation";
    public UiAnimation uiAnimation;
    public GetRewardAnim[] anims;
    public GameObject[] particl;	
    public UnityAction backAction;
    public Text infoText;

    /// <summary>
    /// Replaces the base Awake with an empty body, so the base Awake logic does not run.
    /// </summary>
    protected override void Awake()
    {
    }

    protected virtual void Start()
    {
        // These delayed calls are linked to this object and are killed when it is destroyed.
        DOVirtual.DelayedCall(itemAnimDelay, PlayAnim).SetTarget(this);
    }

    private void OnDestroy()
    {
        DOTween.Kill(this);
        DestroyWidget();
    }

    /// <summary>
    /// Fills icons from index 0 onward. Extra icons keep their sprites, and more sprites than icons
    /// throws IndexOutOfRangeException.
    /// </summary>
    public void SetIcons(bool setnatise, params Sprite[] targetIcons)
    {
        for (int i = 0; i < targetIcons.Length; i++)
        {
            icons[i].sprite = targetIcons[i];
            if (setnatise)
            {
                icons[i].SetNativeSize();
            }
        }
    }

    /// <summary>
    /// A null or empty argument leaves the current text or callback unchanged, so callers can
    /// update one of them alone.
    /// </summary>
    public void SetText(string _descri, UnityAction _backAction = null)
    {
        if (!string.IsNullOrEmpty(_descri))
        {
            infoText.text = _descri;
        }
        if (_backAction != null)
        {
            backAction = _backAction;
        }

    }

    [ContextMenu("PlayAnim")]
    public void PlayAnim()
    {
        if (uiAnimation != null)
        {
            uiAnimation.StartPlay();
        }

        DOVirtual.DelayedCall(infoShowDuration, () =>
        {
            PlayItemAnim();
        }).SetTarget(this);
    }

    protected virtual void PlayItemAnim()
    {
        for (int i = 0; i < anims.Length; i++)
        {
            // Null entries are logged and skipped, so the loop still handles the remaining
            // animations.
            if (anims[i] != null)
            {
                anims[i].PlayAnim();
                anims[i].gameObject.SetActive(false);
            }
            else
            {
                Debug.LogError(gameObject.name + " hase Null Amis At " + i, gameObject);
            }
        }
        for (int i = 0; i < particl.Length; i++)
        {
            if (particl[i] != null)
            {
                particl[i].SetActive(false);
            }
            else
            {
                Debug.LogError(gameObject.name + " hase Null particl At " + i, gameObject);
            }
        }
        if (!string.IsNullOrEmpty(hideItemTweenName))
        {
            UITween.HideTween(hideItemTweenName);
        }
        DOVirtual.DelayedCall(itemAnimDuration, () =>
        {
            PlayItemAnimFinish();
        }).SetTarget(this);
    }

    protected virtual void PlayItemAnimFinish()
    {
        // Runs before CloseTip pops this widget.
        if (backAction != null)
        {
            backAction();
        }
        CloseTip();
    }

    public void CloseTip()
    {
        WidgetManager.Instance.Pop(true);
    }
}
