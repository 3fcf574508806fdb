/*
 * Thumbnail cell for the screenshot preview strip: Load binds a ScreenshotData and shows its
 * sprite through ReLoad, or the grey empty look through Clear, while Position slides the cell
 * along local x and ShowedFlag tells whether it sits over the scroll view's showPosition marker.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MobileScreenshot
{
    public class MobileScreenshotElement : MonoBehaviour
    {
        // UI截图Demo的截图预览缩略图Unit

        public Image image;
        public MobileScreenshotScrollView scrollView;
        public MobileScreenshotManager manager;

        public Color emptyColor = Color.grey;

        private Vector3 positionVector;

        public ScreenshotData data;

        public float Width { get => image.rectTransform.rect.size.x; }
        public float Position
        {
            get
            {
                positionVector = transform.localPosition;
                return positionVector.x;
            }
            set
            {
                // The whole localPosition is read first so y and z are written back unchanged.
                positionVector = transform.localPosition;
                positionVector.x = value;
                transform.localPosition = positionVector;
            }
        }

        // 是否位于UI截图Demo的截图预览图区域中央
        public bool ShowedFlag()
        {
            // Compares world x against the marker; with Width 200 an offset of 80 counts as shown
            // and 120 does not.
            if (Mathf.Abs(image.rectTransform.position.x - scrollView.showPosition.position.x) <= Width / 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void Reset()
        {
            // Unity calls Reset when the component is added or reset in the Inspector, so the
            // image field fills itself.
            image = gameObject.GetComponent<Image>();
        }

        public void Load(ScreenshotData targetData)
        {
            if (manager == null)
            {
                manager = MobileScreenshotManager.Instance();
            }
            // Here != compares paths, so a new object with the same path reloads only when the
            // shown sprite differs from its own.
            if (data != targetData || ((targetData != null) && (image.sprite != targetData.sprite)))
            {
                data = targetData;
                ReLoad();
            }
        }

        [ContextMenu("ReLoad")]
        public void ReLoad()
        {
            if (ScreenshotData.IsNullOrEmpty(data))
            {
                Clear();
                return;
            }
            image.sprite = data.Load(manager);
            image.color = Color.white;
        }

        public void Clear()
        {
            image.sprite = null;
            image.color = emptyColor;
        }
    }
}
