// Stand-in for the game's changed copy of EnhancedScroller (EnhancedUI, EnhancedUI.EnhancedScroller): cells
// in a row along the content of the ScrollRect beside it. It asks its delegate for the cell count, sizes
// and views, keeps the visible cells active, jumps and snaps to a data index and, when a drag ends, snaps
// and reports the index (within one copy of the data) of the cell in the centre slot.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace EnhancedUI
{
    public class SmallList<T>
    {
        readonly List<T> items = new List<T>();
        public int Count { get { return items.Count; } }
        public T this[int i] { get { return items[i]; } set { items[i] = value; } }
        public void Add(T item) { items.Add(item); }
        public void Clear() { items.Clear(); }
    }
}

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public string cellIdentifier;
        public int cellIndex, dataIndex;
        public bool active;
        public EnhancedScroller parentEnhancedScroller;
        public virtual void RefreshCellView() { }
    }

    public class EnhancedScroller : MonoBehaviour, IEndDragHandler
    {
        public enum ScrollDirectionEnum { Vertical, Horizontal }
        public enum TweenType { immediate, linear }
        public ScrollDirectionEnum scrollDirection = ScrollDirectionEnum.Horizontal;
        public float spacing;
        // The data holds dataNumberMuti copies of one list; the centre slot is centerNumber cells after the first shown.
        public int dataNumberMuti = 3, centerNumber = 2;
        public IEnhancedScrollerDelegate Delegate { get; set; }
        public event Action<int> DragEndEvent;
        public readonly SmallList<EnhancedScrollerCellView> activeCellViews = new SmallList<EnhancedScrollerCellView>();
        public int NumberOfCells { get; private set; }

        readonly List<EnhancedScrollerCellView> recycled = new List<EnhancedScrollerCellView>();
        readonly List<float> offsets = new List<float> { 0 };   // start of each cell, then the end of the last
        float position, tweenFrom, tweenTo, tweenTime, tweenElapsed = -1;
        int first = -1, last = -1;
        Action tweenDone;

        public ScrollRect ScrollRect { get { return GetComponent<ScrollRect>(); } }
        RectTransform Content { get { var sr = ScrollRect; return sr != null ? sr.content : null; } }
        bool Horizontal { get { return scrollDirection == ScrollDirectionEnum.Horizontal; } }
        float ViewportSize { get { var rt = transform as RectTransform; return rt == null ? 0 : Horizontal ? rt.rect.width : rt.rect.height; } }
        float ContentPosition { get { var c = Content; return c == null ? position : Horizontal ? -c.anchoredPosition.x : c.anchoredPosition.y; } }

        public float scrollPosition
        {
            get { return position; }
            set { position = Mathf.Clamp(value, 0, NumberOfCells > 0 ? offsets[NumberOfCells - 1] : 0); ShowWindow(false); }
        }

        public void ReloadData()
        {
            NumberOfCells = Delegate != null ? Delegate.GetNumberOfCells(this) : 0;
            offsets.RemoveRange(1, offsets.Count - 1);
            for (int i = 0; i < NumberOfCells; i++) offsets.Add(offsets[i] + Delegate.GetCellViewSize(this, i) + spacing);
            position = Mathf.Clamp(position, 0, NumberOfCells > 0 ? offsets[NumberOfCells - 1] : 0);
            ShowWindow(true);
        }
        public void RefreshActive() { ShowWindow(true); }
        public void RefreshActiveCellViews() { for (int i = 0; i < activeCellViews.Count; i++) activeCellViews[i].RefreshCellView(); }

        // A recycled view made from the same prefab, or a new copy of it under the content.
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            recycled.RemoveAll(c => c == null);
            int i = recycled.FindIndex(c => c.cellIdentifier == cellPrefab.cellIdentifier);
            if (i < 0) return Instantiate(cellPrefab, Content != null ? Content : transform, false);
            var cell = recycled[i];
            recycled.RemoveAt(i);
            cell.gameObject.SetActive(true);
            return cell;
        }

        int IndexAt(float p)
        {
            int i = 0;
            while (i < NumberOfCells - 1 && offsets[i + 1] <= p + 0.001f) i++;
            return i;
        }

        // Moves the content to the scroll position and, when the visible range changed (or force), recycles the
        // shown cells and asks the delegate for those of the new range: the cells in the view, and at least
        // the centre slot and as many after it as before it.
        void ShowWindow(bool force)
        {
            var content = Content;
            if (content != null)
            {
                var a = content.anchoredPosition;
                if (Horizontal) a.x = -position; else a.y = position;
                content.anchoredPosition = a;
            }
            int f = NumberOfCells > 0 ? IndexAt(position) : -1;
            int l = f < 0 ? -1 : Mathf.Min(NumberOfCells - 1, Mathf.Max(IndexAt(position + ViewportSize - 0.01f), f + 2 * centerNumber));
            if (!force && f == first && l == last) return;
            first = f; last = l;
            for (int i = 0; i < activeCellViews.Count; i++)
            {
                var c = activeCellViews[i];
                if (c == null) continue;
                c.active = false;
                c.gameObject.SetActive(false);
                recycled.Add(c);
            }
            activeCellViews.Clear();
            if (Delegate == null || f < 0) return;
            for (int i = f; i <= l; i++)
            {
                var cell = Delegate.GetCellView(this, i, i);
                cell.dataIndex = cell.cellIndex = i;
                cell.active = true;
                cell.transform.SetParent(content != null ? content : transform, false);
                if (cell.transform is RectTransform rt) rt.anchoredPosition = Horizontal ? new Vector2(offsets[i], 0) : new Vector2(0, -offsets[i]);
                activeCellViews.Add(cell);
            }
        }

        // Puts the cell dataIndex at the start of the view (moved by cellOffset of its size and back by
        // scrollerOffset of the view), at once or over tweenTime seconds of unscaled time.
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0, float cellOffset = 0, bool useSpacing = true,
            TweenType tweenType = TweenType.immediate, float tweenTime = 0, Action jumpComplete = null)
        {
            tweenElapsed = -1;
            if (NumberOfCells == 0) { if (jumpComplete != null) jumpComplete(); return; }
            dataIndex = Mathf.Clamp(dataIndex, 0, NumberOfCells - 1);
            float target = offsets[dataIndex] + cellOffset * (offsets[dataIndex + 1] - offsets[dataIndex]) - scrollerOffset * ViewportSize;
            if (tweenType == TweenType.immediate || tweenTime <= 0)
            {
                scrollPosition = target;
                if (jumpComplete != null) jumpComplete();
                return;
            }
            tweenFrom = position; tweenTo = target; this.tweenTime = tweenTime; tweenElapsed = 0; tweenDone = jumpComplete;
        }

        // Aligns the nearest cell to the start of the view; with three or more copies of the data the centre
        // cell is moved into the middle copy, so the list can go on scrolling either way.
        public void Snap()
        {
            if (NumberOfCells == 0) return;
            tweenElapsed = -1;
            int i = IndexAt(position);
            if (i < NumberOfCells - 1 && position - offsets[i] > (offsets[i + 1] - offsets[i]) / 2) i++;
            int copy = NumberOfCells / Mathf.Max(1, dataNumberMuti);
            if (dataNumberMuti >= 3 && copy > 0) i = copy + ((i + centerNumber) % copy + copy) % copy - centerNumber;
            JumpToDataIndex(i);
        }

        public void OnDragEndIndex(int index) { if (DragEndEvent != null) DragEndEvent(index); }

        public void OnEndDrag(PointerEventData eventData)
        {
            position = ContentPosition;
            Snap();
            int copy = NumberOfCells / Mathf.Max(1, dataNumberMuti);
            if (copy > 0) OnDragEndIndex((first + centerNumber) % copy);
        }

        void Update()
        {
            if (tweenElapsed >= 0)
            {
                tweenElapsed += Time.unscaledDeltaTime;
                float t = Mathf.Clamp01(tweenElapsed / tweenTime);
                scrollPosition = Mathf.Lerp(tweenFrom, tweenTo, t);
                if (t < 1) return;
                tweenElapsed = -1;
                var done = tweenDone;
                tweenDone = null;
                if (done != null) done();
            }
            else if (Content != null && ContentPosition != position) scrollPosition = ContentPosition;
        }
    }
}
