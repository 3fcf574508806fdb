/*
 * A looping page carousel that shows any number of ScreenshotData entries with a fixed pool of
 * 2*preLoadCountInSidee+1 element objects under pageRoot. Each Update moves pageRoot's local x
 * toward targetPagePosition, and the page index is derived from that x, with more negative x
 * meaning a later page. Elements that drift outside LimitPosition are shifted by the pool width.
 * The current slot and its neighbours are reloaded every frame with data wrapped by the list
 * length. Drag callbacks snap the target to the nearest page, and an optional preLoadDataLimit
 * disposes data outside a window around the current page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MobileScreenshot
{
    public class MobileScreenshotScrollView : MonoBehaviour
    {
        /// <summary>
        /// When true, Update holds TimeManager.scale at 0 every frame while this object is active,
        /// and the manager's Hide sets it back to 1.
        /// </summary>
        public bool setTimeScale = true;

        public MobileScreenshotManager manager;
        
        /// <summary>
        /// Neighbour pages kept loaded on each side. The pool holds twice this plus one element, so
        /// 1 gives 3 elements.
        /// </summary>
        public int preLoadCountInSidee = 1;

        /// <summary>
        /// -1 disables the limit. Otherwise Init rounds it to an odd value of at least the pool
        /// size.
        /// </summary>
        public int preLoadDataLimit = -1;

        public bool loop = true;

        /// <summary>
        /// Assigned by reference in Load, so it is the same list object the caller passed in.
        /// </summary>
        public List<ScreenshotData> dataList = new List<ScreenshotData>();

        public List<MobileScreenshotElement> screenshotElementList = new List<MobileScreenshotElement>();

        public MobileScreenshotElement elementPrefab;

        public Color elementEmptyColor = Color.grey;

        public RectTransform showPosition;

        public float pagesOffset = 10;

        /// <summary>
        /// Spacing between page centres, for example an element width of 300 plus an offset of 10
        /// gives 310.
        /// </summary>
        float pageDistance { get { return elementPrefab.Width + pagesOffset; } }

        public Vector3 pageLocalPositionVector;

        /// <summary>
        /// Reads and writes only the x of pageRoot's local position, and y and z are preserved.
        /// pageLocalPositionVector is just scratch storage.
        /// </summary>
        public float PagePosition
        {
            get
            {
                pageLocalPositionVector = pageRoot.transform.localPosition;
                return pageLocalPositionVector.x;
            }
            set
            {
                pageLocalPositionVector = pageRoot.transform.localPosition;
                pageLocalPositionVector.x = value;
                pageRoot.transform.localPosition = pageLocalPositionVector;
            }
        }

        public RectTransform pageRoot;

        public MobileScreenshotElement currentElement
        {
            get { return Element(CurrentDataIndex); }
        }

        /// <summary>
        /// Any integer, including negative values, maps to a pool slot. Returns null when the pool
        /// is empty.
        /// </summary>
        public MobileScreenshotElement Element(int index)
        {
            if (screenshotElementList.Count == 0)
                return null;
            return screenshotElementList[RepeatIndex(index, screenshotElementList.Count)];
        }

        /// <summary>
        /// Wraps into the range 0 to Count-1 by repeated adding or subtracting. For example, -1
        /// with Count 3 gives 2, 7 with Count 3 gives 1, and Count 0 gives 0.
        /// </summary>
        public int RepeatIndex(int index, int Count)
        {
            if (Count == 0)
            {
                index = 0;
                return index;
            }

            while (index < 0)
            {
                index += Count;
            }

            while (index >= Count)
            {
                index -= Count;
            }

            return index;
        }

        public ScreenshotData currentData
        {
            get { return Data(CurrentDataIndex); }
        }

        public ScreenshotData Data(int index)
        {
            // An empty list yields ScreenshotData.Empty instead of indexing.
            if (dataList.Count==0)
                return ScreenshotData.Empty;
            return dataList[RepeatIndex(index, dataList.Count)];
        }

        /// <summary>
        /// The x that PagePosition moves toward, equal to -index * pageDistance.
        /// </summary>
        public float targetPagePosition;


        /// <summary>
        /// Recomputed whenever a target is set, so every tween lasts pageMoveDuration seconds
        /// whatever its distance.
        /// </summary>
        public float pageMoveSpeed = 800;

        public float pageMoveDuration = 1f;

        public void Reset()
        {
            gameObject.name = MobileScreenshotManager.GetShortTypeName<MobileScreenshotScrollView>();
        }

        public Transform loadingFlag;

        public float rotationSpeed;

        /// <summary>
        /// How many full laps of the list the index may run before ShowPageElement shifts it back.
        /// </summary>
        public int loopClampCount = 5;

        void Update()
        {
            if (setTimeScale)
            {
                TimeManager.scale = 0f;
            }
            FreshPagePosition();
        }

        void FreshPagePosition()
        {
            // Uses unscaled time, so paging still moves when Time.timeScale is 0. While dragging,
            // the position is not moved here and only the index text follows it.
            if (!onDraging)
            {
                PagePosition = Mathf.MoveTowards(PagePosition, targetPagePosition,
                    pageMoveSpeed * Time.unscaledDeltaTime);
            }
            else
            {
                FreshIndexTextInfo(CurrentDataIndex);
            }

            for (int i = 0; i < screenshotElementList.Count; i++) //循环边界
            {
                // An element whose position relative to the page lies more than a quarter page
                // outside LimitPosition is moved by the whole pool width to the opposite side.
                while (screenshotElementList[i].Position + PagePosition < -LimitPosition -
                       pageDistance * 0.25f)
                {
                    screenshotElementList[i].Position += pageDistance * screenshotElementList.Count;
                }

                while (screenshotElementList[i].Position + PagePosition > LimitPosition +
                       pageDistance * 0.25f)
                {
                    screenshotElementList[i].Position -= pageDistance * screenshotElementList.Count;
                }
            }

            // The spinner is shown and rotated while the current element's image sprite or data
            // sprite is still null. It is hidden by scaling it to zero.
            if (dataList.Count != 0 && currentElement != null &&
                (currentElement.image.sprite == null || currentElement.data.sprite == null))
            {
                loadingFlag.localScale = Vector3.one;
                loadingFlag.Rotate(0, 0, rotationSpeed * Time.unscaledDeltaTime, Space.Self);
            }
            else
            {
                loadingFlag.localScale = Vector3.zero;
            }

            FreshElementDatas(CurrentDataIndex);
        }

        /// <summary>
        /// The getter follows the live position, so its value changes during a tween. The setter
        /// jumps instantly: it sets the target and then snaps PagePosition onto it.
        /// </summary>
        int CurrentDataIndex
        {
            get
            {
                _currentDataIndex = CaculatePageIndex(PagePosition);
                return _currentDataIndex;
            }
            set
            {
                TargetDataIndex = value;
                _currentDataIndex = value;
                PagePosition = targetPagePosition;
            }
        }

        [SerializeField] int _currentDataIndex;

        /// <summary>
        /// The setter puts the target x at -index * pageDistance, so index 2 with a spacing of 310
        /// gives -620. It also recomputes the speed from the remaining distance.
        /// </summary>
        public int TargetDataIndex
        {
            get
            {
                _targetDataIndex = CaculatePageIndex(targetPagePosition);
                return _targetDataIndex;
            }
            set
            {
                targetPagePosition = -value * pageDistance;
                pageMoveSpeed = Mathf.Abs(targetPagePosition - PagePosition) / pageMoveDuration;
                _targetDataIndex = value;
            }
        }

        [SerializeField] int _targetDataIndex;

        /// <summary>
        /// Rounds position/pageDistance to the nearest page, with exact halves going toward zero,
        /// then negates the result. With a spacing of 310: 160 gives -1, 155 gives 0 and -500 gives
        /// 2.
        /// </summary>
        public int CaculatePageIndex(float position)
        {
            int result = (int)(position / pageDistance);

            if (position > 0 && result * pageDistance + pageDistance / 2 < position)
            {
                result++;
            }
            else if (position < 0 && result * pageDistance - pageDistance / 2 > position)
            {
                result--;
            }

            return -result;
        }
        
        public bool onDraging;

        /// <summary>
        /// Dragging starts and ends by targeting the page nearest the current position. After
        /// release, the page eases onto that page over pageMoveDuration.
        /// </summary>
        public void OnBeginDrag()
        {
            onDraging = true;
            TargetDataIndex = CurrentDataIndex;
        }

        public void OnDrag()
        {
        }

        public void OnEndDrag()
        {
            onDraging = false;
            TargetDataIndex = CurrentDataIndex;
        }

        /// <summary>
        /// The pool slot and the data index wrap separately. With a pool of 3, 5 items and index 4:
        /// slot 1 gets data 4, slot 2 gets data 0 and slot 0 gets data 3.
        /// </summary>
        public void FreshElementDatas(int targetIndex)
        {
            screenshotElementList[RepeatIndex(targetIndex, screenshotElementList.Count)]
                .Load(Data(RepeatIndex(targetIndex, dataList.Count)));
            for (int i = 1; i <= preLoadCountInSidee; i++)
            {
                screenshotElementList[RepeatIndex(targetIndex + i, screenshotElementList.Count)]
                    .Load(Data(RepeatIndex(targetIndex + i, dataList.Count)));

                screenshotElementList[RepeatIndex(targetIndex - i, screenshotElementList.Count)]
                    .Load(Data(RepeatIndex(targetIndex - i, dataList.Count)));
            }

            // Disposal runs only when the limit is enabled, larger than the pool window and
            // smaller than the list. Every item outside the window is disposed on each call, which
            // happens every frame.
            if (preLoadDataLimit != -1 && preLoadDataLimit > preLoadCountInSidee * 2 + 1 && dataList.Count > preLoadDataLimit)
            {
                for (int i = 0; i < dataList.Count; i++)
                {
                    if (!InPreLoadRange(i, RepeatIndex(targetIndex, dataList.Count)))
                    {
                        dataList[i].Dispose();
                    }
                }
            }
        }

        public Button leftButton;

        public Button rightButton;

        public GameObject emptyListTip;

        /// <summary>
        /// Runs on every Load. The limit normalisation gives the same result when repeated. For
        /// example, limit 4 with side 1 becomes 5, and limit 2 with side 2 shrinks the side to 0
        /// and the limit to 3.
        /// </summary>
        public void Init()
        {
            if (preLoadDataLimit != -1)
            {
                if ((2 * preLoadCountInSidee + 1) > preLoadDataLimit)
                {
                    preLoadCountInSidee = (preLoadDataLimit - 1) / 2;
                    preLoadDataLimit = (preLoadDataLimit / 2) * 2 + 1;
                }
                else
                {
                    preLoadDataLimit = (preLoadDataLimit / 2) * 2 + 1;
                }
            }
            
            // The pool is built only the first time. Clones sit at i * pageDistance along x under
            // the prefab's parent.
            if (screenshotElementList.Count == 0)
            {
                // The prefab is hidden, so it stays only as a template.
                elementPrefab.gameObject.SetActive(false);
                // Names are padded to the digit count of the pool size, so a pool of 11 gives
                // Element_00 to Element_10.
                string formatStr = "D" + (preLoadCountInSidee * 2 + 1).ToString().Length;
                for (int i = 0; i <= preLoadCountInSidee * 2; i++)
                {
                    var clone =
                        Instantiate(elementPrefab, elementPrefab.transform.position, elementPrefab.transform.rotation);
                    clone.gameObject.SetActive(true);
                    clone.transform.SetParent(elementPrefab.transform.parent, true);
                    clone.transform.localPosition = Vector3.right * i * pageDistance;
                    clone.transform.localRotation = elementPrefab.transform.localRotation;
                    clone.transform.localScale = elementPrefab.transform.localScale;
                    screenshotElementList.Add(clone);
                    clone.gameObject.name = "Element_" + i.ToString(formatStr);
                    clone.emptyColor = elementEmptyColor;
                }
            }
        }

        /// <summary>
        /// Navigation buttons appear only with two or more items. A non-negative showIndex jumps
        /// there without a tween, and a negative one keeps the current position. Elements are
        /// cleared so they reload for the new list.
        /// </summary>
        public void Load(List<ScreenshotData> list, int showIndex = -1)
        {
            dataList = list;
            Init();

            leftButton.interactable = dataList.Count > 1;
            rightButton.interactable = dataList.Count > 1;

            leftButton.gameObject.SetActive(dataList.Count > 1);
            rightButton.gameObject.SetActive(dataList.Count > 1);

            if (emptyListTip != null)
            {
                emptyListTip.gameObject.SetActive(dataList.Count <= 0);
            }

            if (showIndex >= 0)
            {
                CurrentDataIndex = showIndex;
            }

            for (int i = 0; i < screenshotElementList.Count; i++)
            {
                screenshotElementList[i].Clear();
            }

            LoadAllSprites();
            ShowPageElement(Mathf.Clamp(RepeatIndex(CurrentDataIndex, dataList.Count), 0, dataList.Count - 1), true);
        }

        public void LoadAllSprites()
        {
            // Calls Load on every item, not only those in the preload window.
            for (int i = 0; i < dataList.Count; i++)
            {
                dataList[i].Load(manager);
            }
        }

        public void PageStep(int step)
        {
            PageStep(step, false);
        }

        /// <summary>
        /// Steps from TargetDataIndex rather than the live position, so repeated presses during a
        /// tween add up.
        /// </summary>
        public void PageStep(int step, bool withoutTween)
        {
            ShowPageElement(TargetDataIndex + step, withoutTween);
        }

        public void ShowPageElement(int targetIndex, bool withoutTween = false)
        {
            //钳制数量
            if (dataList.Count > 1 && Mathf.Abs(targetIndex) > dataList.Count * loopClampCount)
            {
                // Once the index has gone more than loopClampCount laps from zero, the index, the
                // target and the current position are shifted back by the same whole number of
                // laps, so the visible page does not change. Example: 4 items, clamp 5, index 21
                // becomes 1, and both x values rise by 20 page distances.
                var dir = 1;
                if (targetIndex < 0)
                {
                    dir = -1;
                }

                targetIndex -= dataList.Count * loopClampCount * dir;
                targetPagePosition += pageDistance * dataList.Count * loopClampCount * dir;
                PagePosition += pageDistance * dataList.Count * loopClampCount * dir;
            }

            // Without looping, the buttons are disabled at the ends of the list.
            if (!loop && dataList.Count > 1)
            {
                if (targetIndex == 0)
                {
                    leftButton.interactable = false;
                }
                else
                {
                    leftButton.interactable = true;
                }

                if (targetIndex >= dataList.Count - 1)
                {
                    rightButton.interactable = false;
                }
                else
                {
                    rightButton.interactable = true;
                }
            }

            if (withoutTween)
            {
                CurrentDataIndex = targetIndex;
            }
            else
            {
                TargetDataIndex = targetIndex;
            }

            // After a snap the distance is zero, so the speed becomes 0 until the next
            // TargetDataIndex set recomputes it.
            pageMoveSpeed = Mathf.Abs(targetPagePosition - PagePosition) / pageMoveDuration;
            FreshIndexTextInfo(TargetDataIndex);
        }

        public Text pageIndexText;

        public string pageIndexFormat;

        public ScrollRect pageScrollRect;

        /// <summary>
        /// Shows the wrapped 1-based page over the count, both padded to the count's digit width.
        /// With 12 items, index 0 gives "01 / 12" and index -1 gives "12 / 12". An empty list gives
        /// "0 / 0".
        /// </summary>
        void FreshIndexTextInfo(int index)
        {
            if (pageIndexText != null)
            {
                pageIndexFormat = "D" + dataList.Count.ToString().Length;
                int basePage = 0;
                if (dataList.Count > 0)
                    basePage = 1;
                pageIndexText.text = (RepeatIndex(index, dataList.Count) + basePage).ToString(pageIndexFormat) + " / " +
                                     dataList.Count.ToString(pageIndexFormat);
            }
        }

        public float LimitPosition
        {
            // The half-width of the wrap window, equal to pageDistance times the pages on one
            // side.
            get { return pageDistance * preLoadCountInSidee; }
        }

        /// <summary>
        /// True when index lies within (preLoadDataLimit-1)/2 of showedIndex, counting around both
        /// ends of the list. Example: 10 items, limit 5, shown 0. Index 9 passes because 9-10-0 =
        /// -1 is at least -2, and index 3 fails.
        /// </summary>
        public bool InPreLoadRange(int index, int showedIndex)

        {
            bool flag = false;
            var limit = (preLoadDataLimit - 1) / 2;
            if (index == showedIndex)
            {
                flag = true;
            }

            if (!flag && index > showedIndex)
            {
                if (index - showedIndex <= limit)
                {
                    flag = true;
                }
                else if (index - dataList.Count - showedIndex >= -limit)
                {
                    flag = true;
                }
            }

            if (!flag && index < showedIndex)
            {
                if (index - showedIndex >= -limit)
                {
                    flag = true;
                }
                else if (index + dataList.Count - showedIndex <= limit)
                {
                    flag = true;
                }
            }

            return flag;
        }

        /// <summary>
        /// Matches by reference and returns -1 for a null element or no match. The loop does not
        /// stop at a match, so with duplicates the last match wins.
        /// </summary>
        int DataIndex(MobileScreenshotElement elemet)
        {
            int i = -1;
            if (elemet != null)
            {
                for (int j = 0; j < dataList.Count; j++)
                {
                    if (dataList[j] == elemet.data)
                    {
                        i = j;
                    }
                }
            }

            return i;
        }

        int DataIndex(int screenshotElementIndex)
        {
            // The element index is wrapped onto the pool through Element before the data lookup.
            return DataIndex(Element(screenshotElementIndex));
        }
    }
}
