/*
 * Stores a global screenshot count in a static field persisted to PlayerPrefs. The count is shown
 * on the browser-open button as a number and as a red dot that appears or disappears. The static
 * methods can run before any button exists: they clamp the count, save it and then refresh the
 * registered instance if one is set. Start registers the instance, wires the click to open the
 * browser, loads the stored count and shows it without animation.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
namespace MobileScreenshot
{
    /// <summary>
    /// 截屏浏览器打开按钮
    /// </summary>
    public class MobileScreenshotBrowerButton : MonoBehaviour
    {
        /// <summary>
        /// Set in Start, so the last button to start wins and Instance() returns null before any
        /// has started.
        /// </summary>
        static MobileScreenshotBrowerButton _instance;
        public static MobileScreenshotBrowerButton Instance() 
        {
           return _instance;
        }

        /// <summary>
        /// 小红点标志
        /// </summary>
        public Transform dotFlag;

        /// <summary>
        /// 显示截屏数量的文本
        /// </summary>
        public Text targetElementCountText;

        /// <summary>
        /// 浏览器按钮根节点
        /// </summary>
        public RectTransform rootTransform;

        /// <summary>
        /// 全局的截屏数量
        /// </summary>
        public static int elementCount = 0;

        public void Reset()
        {
            rootTransform = this.gameObject.GetComponent<RectTransform>();
        }

        /// <summary>
        /// The component expects a Button on the same object to attach its click handler.
        /// </summary>
        void Start()
        {
            _instance = this;

            if (rootTransform == null)
            {
                rootTransform = this.gameObject.GetComponent<RectTransform>();
            }
            this.gameObject.GetComponent<Button>().onClick.AddListener(ShowScreenshotBrowser);
            elementCount = GetElementCount();
            FreshElementCount(true);
        }

        /// <summary>
        /// 增加截屏数量
        /// </summary>
        /// <param name="count"></param>
        public static void AddElementCount(int count = 1)
        {
            // The new count is built from the static field, so increments work without an
            // instance.
            FreshElementCount(elementCount + count);
        }

        /// <summary>
        /// 清理截屏数量
        /// </summary>
        public static void ClearElementCount() 
        {
            FreshElementCount(0);
        }

        /// <summary>
        /// 刷新截屏数量
        /// </summary>
        /// <param name="count"></param>
        public static void FreshElementCount(int count)
        {
            // Negative counts are clamped: a request of −3 stores and shows 0.
            elementCount = count;
            if (elementCount < 0)
            {
                elementCount = 0;
            }
            SetElementCount(elementCount);
            if (Instance() != null)
            {
                Instance().FreshElementCount();
            }
        }

        /// <summary>
        /// Separates a plain state set (withoutTween, as used by Start) from the animated feedback
        /// used when the count changes later.
        /// </summary>
        void FreshElementCount(bool withoutTween = false) 
        {
            if (targetElementCountText != null) 
            {
                targetElementCountText.text = elementCount.ToString();
            }

            if (dotFlag != null) 
            {
                if (elementCount > 0)
                {
                    if (withoutTween)
                    {
                        dotFlag.localScale = Vector3.one;
                    }
                    else
                    {
                        // A hidden or partly shown dot pops up to full size with OutBack; one
                        // already full size pulses to 1.2 and back, two 0.2 s loops in yoyo mode.
                        if (dotFlag.localScale != Vector3.one)
                        {
                            dotFlag.DOScale(1, 0.5f).SetUpdate(true).SetEase(Ease.OutBack);
                        }
                        else
                        {
                            dotFlag.DOScale(1.2f, 0.2f).SetUpdate(true).SetLoops(2, LoopType.Yoyo);
                        }
                    }
                }
                else
                {
                    if (withoutTween)
                    {
                        dotFlag.localScale = Vector3.zero;
                    }
                    else
                    {
                        dotFlag.DOScale(0, 0.2f).SetUpdate(true);
                    }
                }
            }
        }

        /// <summary>
        /// 截屏浏览器指定第一张图片 为最新加入的图像
        /// </summary>
        public void ShowScreenshotBrowser() 
        {
            // Index 0 in the manager's browser.
            MobileScreenshotManager.Instance().Show(0);
        }
        /// <summary>
        /// 截屏浏览器指定最后一张图片 为最早加入的图像
        /// </summary>
        public void ShowScreenshotBrowserWithIndex()
        {
            // The last index follows from the stored count: a count of 5 opens index 4.
            MobileScreenshotManager.Instance().Show(elementCount - 1);
        }

        /// <summary>
        /// 获取截屏数量
        /// </summary>
        /// <returns></returns>
        public static int GetElementCount() 
        {
            // Get and Set share the same PlayerPrefs key, with 0 when nothing has been saved yet.
            return PlayerPrefs.GetInt("MobileScreenshotBrowerButton_ElementCount", 0);
        }

        /// <summary>
        /// 设置截屏数量
        /// </summary>
        /// <param name="count"></param>
        public static void SetElementCount(int count)
        {
            // PlayerPrefs.SetInt only writes to memory; persistence depends on when PlayerPrefs is
            // saved.
            PlayerPrefs.SetInt("MobileScreenshotBrowerButton_ElementCount", count);
        }
    }
}
