// Stand-in for Unity's ScrollRect: a drag the host delivers moves the content along the enabled axes.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool horizontal = true, vertical = true;

        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content == null || eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            var d = eventData.delta;
            if (!horizontal) d.x = 0;
            if (!vertical) d.y = 0;
            // This adds the raw screen delta with no bounds, elasticity or inertia, unlike Unity's
            // ScrollRect.
            content.anchoredPosition += d;
        }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
