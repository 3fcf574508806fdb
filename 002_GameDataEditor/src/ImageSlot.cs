/*
 * Drives a bar or gauge display for a value against maxSlot. Init sets the max and a second
 * reference value, FreshInfo turns a new value into targetPercent, and Update moves the shown
 * currentPercent toward it. On each move, FreshPercentInfo refreshes the text, fills, pole marker,
 * color and pointer. While the shown value moves, the up or down tween arrays run, and a warning
 * image appears while currentPercent lies in warningFillValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageSlot : MonoBehaviour
{
    [Header("将文本的格式化 显示 ")]
    public string strFormat = "f0";
    public string head;
    public string middle = "/";
    public string trail = "t";
    public bool onlyShowPercent;
    public bool onlyShowTotal;
    public bool onlyShowCurrent;
    public Text text;

    public float maxSlot;

    public float targetSlot;
    public float currentSlot;
    public Image currentImage;
    public Image currentTargetImage;
    public Image targetMaxImage;




    [Header("将ImageSlot 看作是 体力条件下  格外加的标识在当前range范围下 显示不同的状态 ")]
    public float currentPercent = -1;
    public float targetPercent;


    #region 颜色的关联
    public Image colorChangeImage;
    public Color normalColor;
    public Color warningColor;
    #endregion

    #region 标记条件下的 关联
    public Image targetPoleImage;
    public Image currentPoleImage;
    public Vector3 targetPoleStartLocalPosition;
    public Vector3 targetPoleEndLocalPosition;
    #endregion

    #region 仪表盘的原理关联
    public Transform rotationPointer;
    public Vector3 targetRotationPointerStartRotation;
    public Vector3 targetRotationPointerEndRotation;
    #endregion


    [Header("警告是示")]
    public Image warningImage;
    public UITween_old.UITween warningTween;
    public Vector2 warningFillValue;
    public float warningTimeLeft = 2;

    public float maxDelataSpeed = 100;
    public UITween_old.UITween[] upFillTweening;
    public UITween_old.UITween[] downFillTweening;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        #region 满足警告显示条件
        // Checked before this frame's move, so the warning follows the shown value one frame late.
        if (currentPercent >= warningFillValue.x && currentPercent <= warningFillValue.y)
        {
            ToggleWarning(true);
        }
        else
        {
            ToggleWarning(false);
        }

        #endregion

        #region 当前显示数据需要更逼近目标数据
        if (currentPercent != targetPercent)
        {
            // Both percents are 0-1 fractions. At the default speed of 100 per second, a frame of
            // 0.02 s allows a step of 2, so any change finishes in one frame.
            currentPercent = Mathf.MoveTowards(currentPercent, targetPercent, maxDelataSpeed * Time.deltaTime);

            FreshPercentInfo();
            // Only the array for the current direction is started; the other keeps running until
            // the value settles.
            if (currentPercent > targetPercent)
            {
                ToggleFillTweening(downFillTweening, true);
            }
            else
            {
                ToggleFillTweening(upFillTweening, true);
            }
        }
        else
        {
            ToggleFillTweening(upFillTweening, false);
            ToggleFillTweening(downFillTweening, false);
        }
        #endregion
    }
    public void ToggleFillTweening(UITween_old.UITween[] targetTweenArray, bool tweenFlag)
    {
        if (tweenFlag)
        {
            // Both tween arrays must be non-null, because Length is read.
            for (int i = 0; i < targetTweenArray.Length; i++)
            {
                if (targetTweenArray[i].isTweening == false)
                {
                    targetTweenArray[i].Show();
                }
            }
        }
        else
        {
            for (int i = 0; i < targetTweenArray.Length; i++)
            {
                if (targetTweenArray[i].isTweening)
                {
                    targetTweenArray[i].SetHide();
                }
            }
        }

    }
    #region 警示
    private void ToggleWarning(bool warnFlag)
    {
        if (warningImage == null)
        {
            return;
        }
        if (warnFlag)
        {
            if (warningImage.rectTransform.localScale != Vector3.one)
            {
                warningImage.rectTransform.localScale = Vector3.one;
            }
            // The countdown runs only while in range and is not restored when the warning hides,
            // so time in separate spells adds up. Show is reached only on the frame the countdown
            // crosses zero, and is skipped if the tween is already running then.
            if (warningTimeLeft > 0)
            {
                warningTimeLeft -= Time.deltaTime;
                if (warningTimeLeft <= 0 && warningTween != null && warningTween.isTweening == false)
                {
                    warningTween.Show();
                }
            }

        }
        else
        {
            // Hidden by scaling to zero; the GameObject stays active.
            if (warningImage.rectTransform.localScale != Vector3.zero)
            {
                warningImage.rectTransform.localScale = Vector3.zero;
            }
        }
    }
    #endregion

    public void Init(float max, float target)
    {
        currentSlot = 0;
        maxSlot = max;
        targetSlot = target;


        if (targetMaxImage != null)
        {
            targetMaxImage.fillAmount = targetSlot / maxSlot;
        }

        if (currentPoleImage != null)
        {
            // This pole position is replaced by FreshInfo(0, true) below, which places
            // currentPoleImage from a currentPercent of 0.
            currentPoleImage.rectTransform.localPosition = Vector3.Lerp(targetPoleStartLocalPosition, targetPoleEndLocalPosition, targetSlot / maxSlot);
        }

        FreshInfo(0, true);
    }
    public void FreshInfo(float currentValue, bool refreshImmediately = false)
    {
        this.currentSlot = currentValue;
        // maxSlot comes from Init. The ratio is clamped, so 150 of 100 fills fully.
        targetPercent = Mathf.Clamp01(currentSlot / maxSlot);
        if (currentTargetImage != null)
        {
            currentTargetImage.fillAmount = targetPercent;
        }

        if (targetPoleImage != null)
        {
            targetPoleImage.rectTransform.localPosition = Vector3.Lerp(targetPoleStartLocalPosition, targetPoleEndLocalPosition, targetPercent);
        }
        // Without refreshImmediately, the shown value catches up over later Updates.
        if (refreshImmediately)
        {
            currentPercent = targetPercent;
            FreshPercentInfo();
        }

    }

    [ContextMenu("FreshPercentInfo")]
    private void FreshPercentInfo()
    {
        if (text != null)
        {
            // The flags are checked in this order and the first one set wins. Percent prints the
            // 0-1 fraction, for example 0.45 with format f2.
            if (onlyShowPercent)
            {
                text.text = currentPercent.ToString(strFormat) + trail;
            }
            else if (onlyShowCurrent)
            {
                text.text = currentSlot.ToString(strFormat) + trail;
            }
            else if (onlyShowTotal)
            {
                text.text = targetSlot.ToString(strFormat) + trail;
            }
            else
            {
                // With the defaults, currentSlot 30 and targetSlot 100 give 30/100t.
                text.text = head + currentSlot.ToString(strFormat) + middle + targetSlot.ToString(strFormat) + trail;
            }
        }

        #region 更新当前数据显示情况
        if (currentImage != null)
        {
            currentImage.fillAmount = currentPercent;
        }

        if (currentPoleImage != null)
        {
            currentPoleImage.rectTransform.localPosition = Vector3.Lerp(targetPoleStartLocalPosition, targetPoleEndLocalPosition, currentPercent);
        }

        if (colorChangeImage != null)
        {
            // 0 gives normalColor, 1 gives warningColor, and 0.5 gives an even mix.
            colorChangeImage.color = Color.Lerp(normalColor, warningColor, currentPercent);
        }

        if (rotationPointer != null)
        {
            // Lerps the Euler angles: a start of (0,0,90) and an end of (0,0,-90) at 0.5 give
            // (0,0,0).
            rotationPointer.localRotation = Quaternion.Euler(Vector3.Lerp(targetRotationPointerStartRotation, targetRotationPointerEndRotation, currentPercent));
        }

        #endregion
    }
}
