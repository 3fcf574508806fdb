/*
 * Keeps a UI Image sized to its sprite. Update calls CaculateSize when the sprite changes, or when
 * fitting mode is on and the rect drifts from the last computed size. CaculateSize first applies
 * the sprite's native size; when setNativeSize is false, it then shrinks the image proportionally
 * to fit within viewSize without enlarging it. preSprite and targetSize remember the last handled
 * sprite and size, so the check fires only on a change.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Extrend My MapIcon
/// </summary>
public class ImageSpriteSizeSetter : MonoBehaviour
{
    /// <summary>
    /// view
    /// </summary>
    public Image view
    {
        get
        {
            // Fetching the Image lazily also copies its current rect size into viewSize, so the
            // fitting box becomes whatever size the image had at that moment.
            if (_view == null)
            {
                GetTargetComponent();
            }
            return _view;
        }
    }
    /// <summary>
    /// rectTransform
    /// </summary>
    public RectTransform rectTransform
    {
        get
        {
            if (view != null)
                return view.rectTransform;
            return this.transform as RectTransform;
        }
    }
    /// <summary>
    /// view of image
    /// </summary>
    [SerializeField]
    private Image _view;
    /// <summary>
    /// size of view
    /// </summary>
    public Vector2 viewSize = new Vector2(96, 96);
    /// <summary>
    /// do not use customer size setter(SetSize),but set to nativeSize while sprite is change
    /// </summary>
    public bool setNativeSize = true;
    /// <summary>
    /// container sprite
    /// </summary>
    [SerializeField]
    Vector2 targetSize = Vector2.one * 100;
    [SerializeField]
    /// <summary>
    /// scale by size
    /// </summary>
    Vector3 sizeScale = Vector2.one;
    [SerializeField]
    private Sprite preSprite;
    [SerializeField]
    private Vector2 sourceSize = Vector2.one * 100;
    private void Reset()
    {
        GetTargetComponent();
    }
    private void GetTargetComponent()
    {
        _view = GetComponent<Image>();
        if (_view != null)
            UpdateViewSizeize();
    }
    public void OnEnable()
    {
        // Marks the current sprite as already handled, so a sprite swapped while the component was
        // disabled is not seen as a change by Update.
        if (view != null)
            preSprite = view.sprite;
    }
    void Awake()
    {

    }

    void Start()
    {
        
    }

    void Update()
    {
        if (view != null)
        {
            // targetSize holds whole numbers from CeilToInt, so after a resize the truncated rect
            // size matches it and this check stops firing.
            if (preSprite != this.view.sprite || (!setNativeSize && ((int)this.view.rectTransform.rect.size.x != (int)this.targetSize.x || (int)this.view.rectTransform.rect.size.y != (int)this.targetSize.y)))
            {
                CaculateSize();
            }
        }
    }
    /// <summary>
    /// CalculateSize
    /// </summary>
    public void SetSprite(Sprite targetSprite)
    {
        view.sprite = targetSprite;
        if (enabled)
            CaculateSize();
    }
    [ContextMenu("CaculateSize")]
    public void CaculateSize()
    {
        if (view == null)
            return;
        preSprite = this.view.sprite;

        view.SetNativeSize();
        if (!setNativeSize)
        {
            sourceSize = view.rectTransform.rect.size;
            sizeScale = new Vector3(viewSize.x / sourceSize.x, viewSize.y / sourceSize.y);
            // Example: with viewSize 96x96 and a native size of 200x100, the scales are 0.48 and
            // 0.96; the minimum with 1 is 0.48, so the image becomes 96x48. A 50x40 sprite stays
            // 50x40 because the scale is capped at 1.
            float minScale = Mathf.Min(new float[] { 1, sizeScale.x, sizeScale.y });
            sizeScale.z = minScale;
            targetSize = new Vector2(Mathf.CeilToInt(sourceSize.x * minScale), Mathf.CeilToInt(sourceSize.y * minScale));
            view.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, targetSize.x);
            view.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, targetSize.y);
        }
    }
    [ContextMenu("UpdateViewSizeize")]
    public void UpdateViewSizeize()
    {
        if (view == null)
            return;
        viewSize = view.rectTransform.rect.size;
    }
}
