/*
 * Shows a just-taken screenshot in a popup panel, then either slides it off screen or plays a save
 * animation that shrinks it into the screenshot browser button. ShowWithCheck activates the panel,
 * loads the data into showElement and starts a countdown. While the panel is active, Update keeps
 * the game paused through TimeManager.scale and counts down in unscaled time. In autoHide mode, a
 * finished countdown starts the save animation and fades the canvas group. Every tween uses
 * SetUpdate(true) so it runs during that pause. Both animation paths finish in EndAnimation, which
 * deactivates the panel and restores the state that Start captured.
 */
using DG.Tweening;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace MobileScreenshot
{
    /// <summary>
    /// 自动展示窗口
    /// </summary>
    public class MobileScreenshotAutoShow : MonoBehaviour
    {
        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor, so the object gets
        /// its name at authoring time.
        /// </summary>
        public void Reset()
        {
            //重命名物体
            this.gameObject.name = MobileScreenshotManager.GetShortTypeName<MobileScreenshotAutoShow>();
        }

        [Tooltip("是否开启自动展示")]
        public bool enableAutoShow = true;

        [Tooltip("自动隐藏窗口的时间")]
        public float autoHideShowDuration = 2.0f;

        [Tooltip("隐藏窗口后到截图按钮出现的间隔")]
        public float hideTweenDuration = 0.5f;

        /// <summary>
        /// Only values above zero delay activation; zero or negative activates at once.
        /// </summary>
        [Tooltip("激活后延迟一定的时间再展示 小于0则不启用")]
        public float delayShow = -1;

        [Tooltip("是否设置暂停游戏")]
        public bool setTimeScale = true;

        /// <summary>
        /// Seconds left before the automatic hide; Update decrements it only in autoHide mode.
        /// </summary>
        public float intervalLeft;

		public MobileScreenshotElement showElement;

        public CanvasGroup canvasGroup;

        public bool autoHide;

        public MobileScreenshotBrowerButton browerButton;

		public bool ShowWithCheck(ScreenshotData data)
        {
            bool result = false;
            //没有浏览器打开按钮 则主动去寻找按钮
            if (browerButton == null)
            {
                browerButton = MobileScreenshotBrowerButton.Instance();
            }

            //能自动展示 且 能过需要展示的标签数据不为空
            if (enableAutoShow && !ScreenshotData.IsNullOrEmpty(data))
            {
                //延迟显示
                if (delayShow > 0) 
                {
                    DOVirtual.DelayedCall(delayShow, () =>
                    {
                        this.gameObject.SetActive(true);
                    });
                }
                else
                {
                    this.gameObject.SetActive(true);
                }
                canvasGroup.alpha = 1;
                showElement.Load(data);
                intervalLeft = autoHideShowDuration;
                result = true;
                // With the default 2.0 s, autoHide doubles the countdown to 4.0 s and hides the
                // buttons for the whole display.
                if (autoHide) 
                {
                    intervalLeft *= 2;
                    for (int i = 0; i < this.buttons.Length; i++) 
                    {
                        this.buttons[i].gameObject.SetActive(false);
                    }
                }
            }
            return result;
        }
	
		/// <summary>
		/// withoutTween ends the display at once: it restores time scale 1 and unlocks the
		/// manager's screenshot process; otherwise it starts the save animation in autoHide mode,
		/// or the hide animation.
		/// </summary>
		public void Hide(bool withoutTween = false)
        {
            if (withoutTween)
            {
                canvasGroup.alpha = 0;
                this.gameObject.SetActive(false);
                if (setTimeScale)
                {
                    TimeManager.scale = 1;
                }
                MobileScreenshotManager.Instance().UnlockScreenshotProcess();
            }
            else 
            {
                if (autoHide)
                {
                    BeginSaveAnimation();
                }
                else
                {
                    // A negative value stops any countdown in progress.
                    intervalLeft = -1;
                    BeginHideAnimation();
                }


            }

        }

        /// <summary>
        /// The file on disk is deleted before the hide animation starts; saveFlag stays false, so
        /// the browser count is not incremented.
        /// </summary>
        public void DiscardCurrentScreenshot() 
        {
            File.Delete(showElement.data.path);
            BeginHideAnimation();
        }

        public void SaveCurrentScreenshot()
        {
            BeginSaveAnimation();
        }

        [Tooltip("保存时动画最大尺度")]
        public float maxAnimationLocalScale = 0.25f;

        [Tooltip("保存时动画组件 移动 旋转 缩放旋转")]
        public Vector3 saveAnimationDurationVector = new Vector3(0.4f,0.25f,0.75f);

        [Tooltip("保存时动画组件 移动 初始旋转角度 保存中旋转角度 隐藏时旋转角度")]
        public Vector3 saveAnimationRotationValueVector = new Vector3(20,-45,-20 - 360 * 1);

        [Tooltip("保存时动画中接近收藏按钮时的移动动画")]
        public Ease saveMoveTweenType = Ease.Linear;

        public RectTransform animationRoot;
        public RectTransform animationHidePosition;
        public RectTransform animationSavePosition;
        public RectTransform animationSaveInitPosition;
        public Vector3 initLocalPosition;
        Vector3 initLocalScale;

        /// <summary>
        /// Runs in two phases: over dx it scales, rotates and moves to animationSaveInitPosition,
        /// then after a 0.2 s gap it flies to the target while shrinking and spinning; the last
        /// rotation's completion calls EndAnimation(true).
        /// </summary>
        public void BeginSaveAnimation()
        {
            float scaleValue = maxAnimationLocalScale;
            Vector3 targetPosition = Vector3.zero;
            // The target is the browser button when it is visible, else animationSavePosition,
            // else the world origin.
            if (browerButton != null && browerButton.gameObject.activeInHierarchy)
            {
                Vector2 a = browerButton.rootTransform.rect.size;
                Vector2 b = animationRoot.rect.size;
                // The scale is twice the ratio of the diagonals: a 100×100 button over a 1000×1000
                // root gives 141.4/1414 × 2 = 0.2, which the clamp keeps within 0.01 to
                // maxAnimationLocalScale.
                scaleValue = (a.magnitude / b.magnitude) * 2;
                targetPosition = browerButton.rootTransform.position;
                scaleValue = Mathf.Clamp(scaleValue, 0.01f, maxAnimationLocalScale);
            }
            else if(animationSavePosition != null)
            {
                targetPosition = animationSavePosition.position;
            }
            float dx = saveAnimationDurationVector.x;
            float dy = saveAnimationDurationVector.y;
            float dz = saveAnimationDurationVector.z;
            animationRoot.DOScale(scaleValue, dx).SetUpdate(true);
            animationRoot.DORotate(Vector3.forward * saveAnimationRotationValueVector.x, dx, RotateMode.LocalAxisAdd).SetUpdate(true);
            animationRoot.DOMove(animationSaveInitPosition.position, dx, false).SetUpdate(true);

            // With the defaults, phase two starts at 0.4 + 0.2 = 0.6 s.
            float delay = dx + 0.2f;

            // During the dz travel, scale ends at one eighth of the phase-one scale.
            animationRoot.DOMove(targetPosition, dz, false).SetDelay(delay).SetUpdate(true).SetEase(saveMoveTweenType);
            animationRoot.DOScale(scaleValue / 8, dz).SetDelay(delay).SetUpdate(true).SetEase(saveMoveTweenType);
            animationRoot.DORotate(Vector3.forward * saveAnimationRotationValueVector.y,dy, RotateMode.LocalAxisAdd).SetDelay(delay).SetUpdate(true).SetEase(saveMoveTweenType);
            // The second spin starts when the first (dy long) ends and lasts dz − dy, so both
            // spins end with the move; with defaults that is 0.6 + 0.75 = 1.35 s, turning −20 −
            // 360 = −380 degrees.
            animationRoot.DORotate(Vector3.forward * saveAnimationRotationValueVector.z, dz - dy, RotateMode.LocalAxisAdd).SetDelay(delay + dy).SetUpdate(true).SetEase(saveMoveTweenType).
                SetUpdate(true).OnComplete(() => 
                {
                    EndAnimation(true);
                });

            HideBgAndButtons();

        }

        public Image bgMask;
        public Color initBgMaskColor;

        void HideBgAndButtons() 
        {
            // With the default 2.0 s the mask fades over 0.5 s; null entries in buttons are
            // skipped.
            bgMask.DOFade(0, autoHideShowDuration / 4).SetUpdate(true);
            for (int i = 0; i < this.buttons.Length; i++)
            {
                if (this.buttons[i] != null)
                {
                    this.buttons[i].gameObject.SetActive(false);
                }
            }
        }
        public void BeginHideAnimation(bool saveFlag = false)
        {
            Vector3 targetPosition = animationHidePosition.position;
            // With the default 2.0 s, the slide-out lasts 1 s.
            animationRoot.DOMove(targetPosition, autoHideShowDuration / 2).SetUpdate(true).OnComplete(() =>
            {
                EndAnimation(saveFlag);
            });

            HideBgAndButtons();

        }
        public GameObject[] buttons;

        /// <summary>
        /// The order matters: Hide(true) deactivates the panel first, then buttons, mask colour and
        /// the animationRoot position, scale and rotation are reset to the values from Start so the
        /// next ShowWithCheck starts clean.
        /// </summary>
        public void EndAnimation(bool addElementFlag) 
        {
            Debug.Log("EndShowAnimation");

            if (addElementFlag)
            {
                MobileScreenshotBrowerButton.AddElementCount(1);
            }
            Hide(true);
            for (int i = 0; i < this.buttons.Length; i++)
            {
                if (this.buttons[i] != null)
                {
                    this.buttons[i].gameObject.SetActive(true);
                }
            }

            this.bgMask.color = initBgMaskColor;
            this.animationRoot.localPosition = initLocalPosition;
            this.animationRoot.localScale = initLocalScale;
            this.animationRoot.localRotation = Quaternion.identity;
        }
        /// <summary>
        /// Captures the animation root's rest position, scale and mask colour for EndAnimation to
        /// restore; in autoHide mode the rest position is forced to the panel's local origin.
        /// </summary>
        void Start()
        {
            initLocalPosition = this.animationRoot.localPosition;
            initLocalScale = this.animationRoot.localScale;
            this.initBgMaskColor = this.bgMask.color;
            if (autoHide)
            {
                initLocalPosition = Vector3.zero;
                this.animationRoot.localPosition = initLocalPosition;
            }
        }
        void Update()
        {
            if (setTimeScale) 
            {
                // This is reapplied every frame while the panel is active; Hide(true) sets it back
                // to 1.
                TimeManager.scale = 0;
            }
            if (autoHide)
            {
                if (intervalLeft > 0)
                {
                    intervalLeft -= Time.unscaledDeltaTime;
                    if (intervalLeft <= 0)
                    {
                        Hide();
                    }
                }
                else
                {
                    if (canvasGroup.alpha > 0)
                    {
                        // The step size is clamped to 0.02 s: with hideTweenDuration 0.5, each
                        // frame removes at most 0.04 alpha, so at least 25 frames pass before
                        // alpha reaches 0 and Hide(true) runs.
                        canvasGroup.alpha -= (1 / hideTweenDuration) * Mathf.Clamp(Time.unscaledDeltaTime, 0, 0.02f);
                    }
                    else
                    {
                        Hide(true);
                    }
                }
            }
        }
	}
}
