/*
 * Unity UI component that waits for a pointer down, up or click on its object, and on the one
 * event that type selects, passes every id in ids to UITween.ShowTween when useShow is set, or to
 * UITween.HideTween otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace milaTor.Widget
{
    public class UITBtnTrigger : MonoBehaviour, IPointerClickHandler, IPointerUpHandler, IPointerDownHandler
    {
        public bool useShow = true;
        public string[] ids = new string[] { "" };
        /// <summary>
        /// Only one of the three pointer handlers acts, so a click that also fires down and up
        /// triggers once.
        /// </summary>
        public UITweenButtonEventType type= UITweenButtonEventType.OnClick;
        public enum UITweenButtonEventType {
            OnClick, OnUp, OnDown
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if(type==UITweenButtonEventType.OnDown)
                Trigger();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (type == UITweenButtonEventType.OnUp)
                Trigger();
        }



        public void OnPointerClick(PointerEventData eventData)
        {
            if (type == UITweenButtonEventType.OnClick)
                Trigger();
        }

        /// <summary>
        /// All ids go the same way in array order, and an empty array makes no calls.
        /// </summary>
        void Trigger() {
            for (int i = 0; i < ids.Length; i++)
            {
                if (useShow)
                    UITween.ShowTween(ids[i], true);
                else
                    UITween.HideTween(ids[i], true);
            }
        }

    }
}
