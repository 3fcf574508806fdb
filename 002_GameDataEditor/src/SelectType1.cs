/*
 * Pages a scrolled RectTransform by drag. OnDrag moves it with the pointer and tracks the page
 * nearest its position, OnEndDrag may step one page on a fast final movement, and Update eases the
 * content toward the selected page whenever no drag is active. The page index nowPage and count
 * maxPage come from the PageSelect base; page k rests at the starting position minus k times
 * pageDistance on each enabled axis.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class SelectType1 : PageSelect, IDragHandler, IEventSystemHandler, IEndDragHandler, IPointerUpHandler, IPointerDownHandler
{
    public float moveScale = 3;
    public float moveSpeed = 5f;
    public float movePageByDragSpeed = 50;
    public bool draging;
    public bool moveX = true;
    public bool moveY;
    public RectTransform rectTransfrom;

    public float pageDistance = 1280;

    public bool fixLimit;

    Vector2 vec = Vector2.zero;

    Vector2 oldPosition;
    Vector2 oldAnchoredPosition;
    int oldPage;
    float screenScale;
    private void Awake()
    {
        // Scales pointer deltas to an 800-pixel-wide reference: on a 1600-pixel screen a 10-pixel
        // move with moveScale 3 shifts the content 15 units. The start page assumes 10 levels per
        // page, so level 25 opens on page 2.
        screenScale = 800f / Screen.width;
        this.oldAnchoredPosition = rectTransfrom.anchoredPosition;
        nowPage = (Main.Sington().nowlevel - 1) / 10;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        this.oldPage = nowPage;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        draging = false;
        // The flick applies only when the drag itself has not changed the page since pointer down,
        // so it never adds to a change already made.
        if (nowPage != oldPage)
        {
            return;
        }
        if (this.moveX)
        {
            // vec is the unscaled delta of the last drag event; with the default 50, a final x
            // delta of 70 goes back one page.
            if (vec.x > this.movePageByDragSpeed)
            {
                this.nowPage--;
            }
            if (vec.x < -this.movePageByDragSpeed)
            {
                this.nowPage++;
            }
        }
        if (this.moveY)
        {
            if (vec.y > this.movePageByDragSpeed)
            {
                this.nowPage--;
            }
            if (vec.y < -this.movePageByDragSpeed)
            {
                this.nowPage++;
            }
        }
        if(nowPage < 0)
        {
            nowPage = 0;
        }
        if(nowPage >maxPage - 1)
        {
            nowPage = maxPage - 1;
        }

    }
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 offset = rectTransfrom.anchoredPosition - this.oldAnchoredPosition;
        if (this.moveX)
        {
            // The page is read before this event's movement: an offset of -1900 with pageDistance
            // 1280 rounds -1.48 to -1, giving page 1.
            nowPage = -Mathf.RoundToInt(offset.x / pageDistance);
        }
        if (this.moveY)
        {
            nowPage = -Mathf.RoundToInt(offset.y / pageDistance);
        }
        if (nowPage < 0)
        {
            nowPage = 0;
        }
        if (nowPage > maxPage - 1)
        {
            nowPage = maxPage - 1;
        }
        Vector2 deltaMousePos = eventData.delta * this.moveScale * screenScale;
        if (!this.moveX)
        {
            deltaMousePos.x = 0;
        }
        if (!this.moveY)
        {
            deltaMousePos.y = 0;
        }


        rectTransfrom.anchoredPosition +=  deltaMousePos;

        // Holds the content between the rest points of page 0 and the last page, so it cannot be
        // dragged past either end.
        if (fixLimit)
        {

            if (this.moveX)
            {
                if (rectTransfrom.anchoredPosition.x - this.oldAnchoredPosition.x < -((maxPage - 1) * pageDistance))
                {
                    deltaMousePos = rectTransfrom.anchoredPosition;
                    deltaMousePos.x = -(maxPage - 1) * pageDistance + this.oldAnchoredPosition.x;
                    rectTransfrom.anchoredPosition = deltaMousePos;
                }
                if (rectTransfrom.anchoredPosition.x - this.oldAnchoredPosition.x > 0)
                {
                    deltaMousePos = rectTransfrom.anchoredPosition;
                    deltaMousePos.x = 0 + this.oldAnchoredPosition.x;
                    rectTransfrom.anchoredPosition = deltaMousePos;
                }
            }
            if (this.moveY)
            {
                if (rectTransfrom.anchoredPosition.y - this.oldAnchoredPosition.y < -((maxPage - 1) * pageDistance))
                {
                    deltaMousePos = rectTransfrom.anchoredPosition;
                    deltaMousePos.y = -(maxPage - 1) * pageDistance + this.oldAnchoredPosition.y;
                    rectTransfrom.anchoredPosition = deltaMousePos;
                }
                if (rectTransfrom.anchoredPosition.y - this.oldAnchoredPosition.y > 0)
                {
                    deltaMousePos = rectTransfrom.anchoredPosition;
                    deltaMousePos.y = 0 + this.oldAnchoredPosition.y;
                    rectTransfrom.anchoredPosition = deltaMousePos;
                }
            }
        }

        draging = eventData.dragging;
        this.vec = eventData.delta;
    }
    void Update()
    {
        if (!draging)
        {
            if (moveX)
            {
                // Lerp by moveSpeed times deltaTime closes a fixed share of the remaining gap each
                // frame, about 8% at speed 5 and 60 fps, for an eased stop.
                rectTransfrom.anchoredPosition = Vector2.Lerp(rectTransfrom.anchoredPosition, new Vector2(-nowPage * pageDistance + this.oldAnchoredPosition.x, this.oldAnchoredPosition.y), moveSpeed * Time.deltaTime);
            }
            if (moveY)
            {
                rectTransfrom.anchoredPosition = Vector2.Lerp(rectTransfrom.anchoredPosition, new Vector2(this.oldAnchoredPosition.x, -nowPage * pageDistance + this.oldAnchoredPosition.y), moveSpeed * Time.deltaTime);

            }
        }
    }
    /// <summary>
    /// Adds step without clamping; the two properties below tell whether a step of -1 or +1 stays
    /// within 0 to maxPage - 1.
    /// </summary>
    public void PageStep(int step)
    {
        nowPage += step;
    }

    public bool IsPrePageActionAble
    {
        get
        {
            return nowPage > 0;
        }
    }
    public bool IsNextPageActionAble
    {
        get
        {
            return nowPage < maxPage - 1;
        }
    }
}
