/*
 * Relays the EventSystem's begin-drag, drag and end-drag callbacks on this object to three
 * UnityEvents assigned in the inspector. Other components can then react to dragging without
 * implementing the handler interfaces themselves. The pointer data is not passed on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace MobileScreenshot
{
    public class MobileScreenshotScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] public UnityEvent onBeginDragEvent = new UnityEvent();

        [SerializeField] public UnityEvent onDragEvent = new UnityEvent();

        [SerializeField] public UnityEvent onEndDragEvent = new UnityEvent();

        public void OnBeginDrag(PointerEventData eventData)
        {
            onBeginDragEvent.Invoke();
        }

        public void OnDrag(PointerEventData eventData)
        {
            onDragEvent.Invoke();
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            onEndDragEvent.Invoke();
        }
    }
}
