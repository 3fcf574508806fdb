/*
 * Builds and drives a drop-down selector in Unity UI. Init fills itemButtons from a list of
 * strings by reusing, destroying or cloning copies of itemPrefab, and UpdateSizeInfo lays them out
 * in a row or column that starts just past selectValue in the chosen direction. Clicking an
 * element reaches OnElementToggle, which sets Value; the Value setter accepts only entries of
 * itemList, raises ValueChangeEvent and refreshes the check marks. ToggleFold opens or closes the
 * list with DOTween scale, fade and arrow tweens. Through SetSortOrder it moves menuRoot and
 * menuBgMask to the top of the root canvas while open and back to their remembered place when
 * closed.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DropDownItem : MonoBehaviour
{
    /// <summary>
    /// Selection used when a requested value is not in itemList or a clicked element is not found
    /// in itemButtons.
    /// </summary>
    private const string emptyValue = "";

    [Serializable]
    public class ItemValueChangeEvent : UnityEvent<DropDownItem> { }

    /// <summary>
    /// When true, Init sizes the item root and every element to selectValue's width for Up/Down or
    /// its height for Left/Right.
    /// </summary>
    public bool alignElementWithContent = true;
    /// <summary>
    /// True means folded; Init uses it only for the starting scale, then always ends folded through
    /// ToggleFold(true).
    /// </summary>
    public bool foldFlag = true;
    public bool AutoInit = false;
    public float autoInitDelayTime = 0;
    /// <summary>
    /// UpdateSizeInfo replaces this with (1,0,1) for Up/Down and (0,1,1) for Left/Right, so the
    /// list collapses along the axis it opens in.
    /// </summary>
    private Vector3 foldScale = new Vector3(1, 0, 1);
    private Vector3 unfoldScale = new Vector3(1, 1, 1);
    public DropDownDirction direction = DropDownDirction.Down;
    public enum DropDownDirction
    {
        Up, Down, Left, Right
    }
    public RectTransform foldArrowFlag;

    /// <summary>
    /// The arrow sits at 90 degrees about z while folded and 0 while open; the gap between the two
    /// also normalises the arrow tween time.
    /// </summary>
    private Vector3 foldArrowRotation = new Vector3(0, 0, 90);

    private Vector3 unfoldArrowRotation = new Vector3(0, 0, 0);

    /// <summary>
    /// Seconds for a full fold or unfold; ToggleFold scales it by how far the current state is from
    /// the target.
    /// </summary>
    private const float foldTweenTime = 0.5f;

    public DropDownItemElement selectValue;
    public DropDownItemElement itemPrefab;
    public RectTransform itemButtonRoot;
    /// <summary>
    /// Option strings; after Init, entry i is the label of itemButtons[i], which OnElementToggle
    /// relies on.
    /// </summary>
    public List<string> itemList = new List<string>();
    public List<DropDownItemElement> itemButtons = new List<DropDownItemElement>();
    public ItemValueChangeEvent ValueChangeEvent = new ItemValueChangeEvent();
    public RectTransform menuBgMask;
    /// <summary>
    /// Root that SetSortOrder reparents while the list is open; the menuRoot getter falls back to
    /// this object's own transform.
    /// </summary>
    [SerializeField]
    private Transform _menuRoot;
    public Transform menuRoot
    {
        get
        {
            if (_menuRoot == null)
            {
                _menuRoot = transform;
            }
            return _menuRoot;
        }
    }
    /// <summary>
    /// Set by UpdateSizeInfo: offset is the gap taken by selectValue, and interval is the step
    /// between elements, both pointing in the open direction.
    /// </summary>
    Vector3 offset;
    Vector3 interval;
    Canvas _rootCanvas;
    /// <summary>
    /// Looks first on the hierarchy root, then among the root's children, and caches the result;
    /// the open menu is parented under it.
    /// </summary>
    public Canvas rootCanvas
    {
        get
        {
            if(_rootCanvas == null)
            {
                _rootCanvas = gameObject.transform.root.GetComponent<Canvas>();
            }
            if(_rootCanvas == null)
            {
                _rootCanvas = gameObject.transform.root.GetComponentInChildren<Canvas>();
            }
            return _rootCanvas;
        }
    }
    /// <summary>
    /// -1 means not yet recorded; SetSortOrder records the sibling index and parent on its first
    /// call only, so later calls restore that original place.
    /// </summary>
    int oldSiblingIndex = -1;
    Transform oldParent;

    string _value = "";
    public string Value
    {
        get
        {
            return _value;
        }

        set
        {
            // Unknown values are replaced by emptyValue before the comparison, so the event fires
            // only for a real change to a listed value or to empty.
            value = CheckTargetSelect(value);
            if (value != _value)
            {
                _value = value;
                if (ValueChangeEvent != null)
                {
                    ValueChangeEvent.Invoke(this);
                }
                UpdateSelectText();
            }
        }
    }

    /// <summary>
    /// Any string outside itemList, including emptyValue unless the list holds it, is logged as an
    /// error and turned into emptyValue.
    /// </summary>
    private string CheckTargetSelect(string value)
    {
        if (!itemList.Contains(value))
        {
            Debug.LogError(gameObject.name + " didn't have a selection of Value(" + value + ")");
            value = emptyValue;
        }

        return value;
    }

    /// <summary>
    /// Enum.Parse throws for a name that is not in the enum, which includes emptyValue after a
    /// rejected selection.
    /// </summary>
    public EnumType GetEnumValue<EnumType>()
    {
        return (EnumType)Enum.Parse(typeof(EnumType), Value);
    }

    /// <summary>
    /// On failure, target keeps whatever it held before, the error is logged, and the method
    /// returns false.
    /// </summary>
    public bool TryGetEnumValue<EnumType>(ref EnumType target)
    {
        bool sweeScuessFlag = false;
        try
        {
            target = GetEnumValue<EnumType>();
            sweeScuessFlag = true;
        }
        catch(Exception e)
        {
            Debug.LogError("Parse Value(" + Value + ") to  EnumType(" + typeof(EnumType).Name + ") Exception :" + e.Message, gameObject);
        }

        return sweeScuessFlag;
    }

    private void Start()
    {
        if (AutoInit)
        {
            // The delay runs through a DOTween delayed call, so Init happens after
            // autoInitDelayTime seconds rather than inside Start.
            DOVirtual.DelayedCall(autoInitDelayTime, Init);
        }
    }

    [ContextMenu("Init")]
    public void Init()
    {
        Init(itemList);
    }

    public void Init(string selectItem)
    {
        Init(itemList, selectItem);
    }

    /// <summary>
    /// Keeps the current selection if the new list still has it, otherwise picks the first entry;
    /// with an empty list _value is left as it was.
    /// </summary>
    public void Init(List<string> targetList)
    {
        if (!targetList.Contains(_value) && targetList.Count > 0)
        {
            _value = targetList[0];
        }
        Init(targetList, _value);
    }

    public void Init<EnumType>(EnumType selectItem)
    {
        Init(GetEnumStringList<EnumType>(), selectItem.ToString());
    }

    /// <summary>
    /// Rebuilds the elements for targetList, lays them out, selects selectItem and leaves the list
    /// folded. ValueChangeEvent fires here only when selectItem is rejected and the selection
    /// becomes emptyValue.
    /// </summary>
    public void Init(List<string> targetList, string selectItem)
    {
        itemList = targetList;
        // The prefab stays hidden, so clones made from it start inactive until UpdateSizeInfo
        // activates them.
        itemPrefab.gameObject.SetActive(false);
        RectTransform elementRect = itemPrefab.elementRect;
        RectTransform.Axis axis = RectTransform.Axis.Horizontal;
        float targetSize = 0;
        if (alignElementWithContent)
        {
            if (direction == DropDownDirction.Up || direction == DropDownDirction.Down)
            {
                axis = RectTransform.Axis.Horizontal;
            }
            else
            {
                axis = RectTransform.Axis.Vertical;
            }
            targetSize = axis == RectTransform.Axis.Horizontal ? selectValue.size.x : selectValue.size.y;
            itemButtonRoot.SetSizeWithCurrentAnchors(axis, targetSize);
            elementRect.SetSizeWithCurrentAnchors(axis, targetSize);
        }


        // First drops list entries whose objects were destroyed elsewhere, then destroys elements
        // beyond the new count; the i-- keeps the index on the entry that shifted down.
        if (itemButtons.Count != targetList.Count)
        {
            for (int i = 0; i < itemButtons.Count; i++)
            {
                if (itemButtons[i] == null)
                {
                    itemButtons.RemoveAt(i);
                    i--;
                }
            }
            for (int i = 0; i < itemButtons.Count; i++)
            {
                if (i >= targetList.Count)
                {
                    Destroy(itemButtons[i].gameObject);
                    itemButtons.RemoveAt(i);
                    i--;
                }
            }
        }
        // Reuses existing elements in order and clones the prefab only for the missing tail, so
        // element i always ends up labelled targetList[i].
        for (int i = 0; i < targetList.Count; i++)
        {
            DropDownItemElement targetItem;
            if (itemButtons.Count <= i)
            {
                targetItem = Instantiate(itemPrefab);
                targetItem.SetToggleWithoutEvent(false);
                // SetParent keeps the world transform by default, so the next line resets the
                // local scale to the prefab's.
                targetItem.transform.SetParent(itemButtonRoot);
                targetItem.transform.localScale = itemPrefab.transform.localScale;
                itemButtons.Add(targetItem);
            }
            targetItem = itemButtons[i];
            targetItem.name = targetList[i];
            targetItem.text = targetList[i];
            if (alignElementWithContent)
            {
                targetItem.elementRect.SetSizeWithCurrentAnchors(axis, targetSize);
            }
        }

        // Layout must come after the element count is final, because the root size depends on
        // itemButtons.Count.
        UpdateSizeInfo();
        // Stops any running fold tween before the scale is set directly.
        itemButtonRoot.DOKill();
        itemButtonRoot.localScale = foldFlag ? foldScale : unfoldScale;
        _value = selectItem;
        // Because _value already equals selectItem, the setter only validates it, so the text and
        // check marks are refreshed explicitly on the next line.
        Value = _value;
        UpdateSelectText();
        // Also restores the menu to its original parent through SetSortOrder(false).
        ToggleFold(true);
    }

    public static void Init<EnumType>(EnumType selectItem, params DropDownItem[] items)
    {
        Init(GetEnumStringList<EnumType>(), selectItem.ToString(), items);
    }

    public static void Init<EnumType>(List<EnumType> targetList, EnumType selectItem, params DropDownItem[] items)
    {
        List<string> tempStrList = new List<string>();
        for (int i = 0; i < targetList.Count; i++)
        {
            tempStrList.Add(targetList[i].ToString());
        }
        Init(tempStrList, selectItem.ToString(), items);
    }
    /// <summary>
    /// Applies one list and selection to several drop-downs; null entries are skipped and logged
    /// with their index.
    /// </summary>
    public static void Init(List<string> targetList, string selectItem, params DropDownItem[] items)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null)
            {
                items[i].Init(targetList, selectItem);
            }
            else
            {
                Debug.LogError("Init items Null Element Item At Index " + i + " -> " + Time.unscaledTime);
            }
        }
    }

    public static List<string> GetEnumStringList<EnumType>()
    {
        List<string> targetList = new List<string>();
        targetList.AddRange(Enum.GetNames(typeof(EnumType)));
        return targetList;
    }

    public static void AddListener(UnityAction<DropDownItem> call, params DropDownItem[] items)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null)
            {
                items[i].ValueChangeEvent.AddListener(call);
            }
            else
            {
                Debug.LogError("AddListener items Null Element Item At Index " + i + " -> " + Time.unscaledTime);
            }
        }
    }


    /// <summary>
    /// Opening moves the background mask and menuRoot under the root canvas as the last children so
    /// they draw above everything else. Closing puts the mask back as this object's first child and
    /// menuRoot back at its recorded parent and index.
    /// </summary>
    public void SetSortOrder(bool topFlag)
    {
        if (oldSiblingIndex == -1)
        {
            oldSiblingIndex = transform.GetSiblingIndex();
            // If the mask is this object's parent, that parent is remembered; otherwise menuRoot's
            // own parent is.
            if (menuBgMask == transform.parent)
            {
                oldParent = transform.parent;
            }
            else
            {
                oldParent = menuRoot.parent;
            }
        }
        menuBgMask.gameObject.SetActive(topFlag);
        if (topFlag)
        {
            menuBgMask.SetParent(rootCanvas.transform, true);
            menuBgMask.transform.SetAsLastSibling();
            menuRoot.SetParent(rootCanvas.transform,true);
            menuRoot.SetAsLastSibling();
        }
        else
        {
            menuBgMask.SetParent(transform, true);
            menuBgMask.transform.SetAsFirstSibling();
            menuRoot.SetParent(oldParent, true);
            menuRoot.SetSiblingIndex(oldSiblingIndex);

        }

        // Stretches the mask over its new parent with zero offsets, whichever parent it now has.
        menuBgMask.anchoredPosition = Vector2.zero;
        menuBgMask.anchorMax = Vector2.one;
        menuBgMask.anchorMin = Vector2.zero;
        menuBgMask.offsetMax = Vector2.zero;
        menuBgMask.offsetMin = Vector2.zero;
        
    }
    private void UpdateSelectText()
    {
        selectValue.text = Value;
        for (int i = 0; i < itemButtons.Count; i++)
        {
            // Uses the string overload of Equals, so an element is checked when its label equals
            // Value.
            itemButtons[i].SetToggleWithoutEvent(itemButtons[i].Equals(Value));
        }
    }
    [ContextMenu("UpdateSizeInfo")]
    public void UpdateSizeInfo()
    {
        UpdateSizeInfo(direction);
    }
    /// <summary>
    /// Example for Down with selectValue 30 high, items 40 high and 3 elements: offset (0,-30) and
    /// interval (0,-40) give a root 150 high with a top-centre pivot, and the elements sit at y
    /// -30, -70 and -110.
    /// </summary>
    public void UpdateSizeInfo(DropDownDirction targetDirection)
    {
        direction = targetDirection;
        offset = selectValue.size;
        interval = itemPrefab.size;

        if (direction == DropDownDirction.Up)
        {
            offset = Vector3.up * offset.y;
            interval = Vector3.up * interval.y;
            foldScale = new Vector3(1, 0, 1);
        }
        else if (direction == DropDownDirction.Down)
        {
            offset = Vector3.down * offset.y;
            interval = Vector3.down * interval.y;
            foldScale = new Vector3(1, 0, 1);
        }
        else if (direction == DropDownDirction.Left)
        {
            offset = Vector3.left * offset.x;
            interval = Vector3.left * interval.x;
            foldScale = new Vector3(0, 1, 1);
        }
        else if (direction == DropDownDirction.Right)
        {
            offset = Vector3.right * offset.x;
            interval = Vector3.right * interval.x;
            foldScale = new Vector3(0, 1, 1);
        }

        Vector2 defaultPivot = Vector2.one;
        if (direction == DropDownDirction.Up || direction == DropDownDirction.Down)
        {
            // Root length along the open axis covers selectValue plus every element; Abs makes it
            // positive for the Up, Down and Left directions, whose vectors are negative.
            itemButtonRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Abs(offset.y + interval.y * itemButtons.Count));

            if (direction == DropDownDirction.Up)
            {
                defaultPivot = new Vector2(0.5f, 0);
                SetAnchorAndPivot(itemButtonRoot, new Vector2(0.5f, 0));
            }
            else
            {
                defaultPivot = new Vector2(0.5f, 1f);
                SetAnchorAndPivot(itemButtonRoot, new Vector2(0.5f, 1));
            }
        }
        else
        {
            itemButtonRoot.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Abs(offset.x + interval.x * itemButtons.Count));
            if (direction == DropDownDirction.Left)
            {
                defaultPivot = new Vector2(1, 0.5f);
                SetAnchorAndPivot(itemButtonRoot, new Vector2(1, 0.5f));
            }
            else
            {
                defaultPivot = new Vector2(0, 0.5f);
                SetAnchorAndPivot(itemButtonRoot, new Vector2(0, 0.5f));
            }
        }
        itemButtonRoot.anchoredPosition3D = Vector3.zero;
        RectTransform prefabRect = itemPrefab.GetComponent<RectTransform>();
        prefabRect.anchoredPosition3D = Vector3.zero;
        // The prefab gets the same anchor and pivot as the elements, so clones made later start
        // consistent.
        SetAnchorAndPivot(prefabRect, defaultPivot);

        for (int i = 0; i < itemButtons.Count; i++)
        {
            RectTransform rect = itemButtons[i].elementRect;
            SetAnchorAndPivot(rect, defaultPivot);
            rect.anchoredPosition3D = offset + interval * i;

            // Clones come from the hidden prefab and start inactive, so they are shown here.
            itemButtons[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Anchors both corners at one point and puts the pivot there too, so anchoredPosition is
    /// measured from that point.
    /// </summary>
    private void SetAnchorAndPivot(RectTransform targetRectTransform, Vector3 targetVector)
    {
        targetRectTransform.anchorMin = targetVector;
        targetRectTransform.anchorMax = targetVector;
        targetRectTransform.pivot = targetVector;
    }

    public void ToggleFold()
    {
        ToggleFold(!foldFlag);
    }
    /// <summary>
    /// True folds, false unfolds. Tweens already running are killed first, so repeated clicks
    /// restart from the current state.
    /// </summary>
    public void ToggleFold(bool flag)
    {


        SetSortOrder(!flag);

        foldFlag = flag;
        itemButtonRoot.DOKill();
        Vector3 targetScale = unfoldScale;

        targetScale = flag ? foldScale : unfoldScale;

        // Duration grows with the remaining distance: from (1,1,1) to (1,0,1) the distance is 1,
        // so 0.5 s; from halfway it is 0.25 s.
        itemButtonRoot.DOScale(targetScale, (itemButtonRoot.localScale - targetScale).magnitude * foldTweenTime);

        CanvasGroup group = itemButtonRoot.GetComponent<CanvasGroup>();
        if (group != null)
        {
            group.DOKill();
            float targetAlpha;
            targetAlpha = flag ? 0 : 1;
            // The fade runs only if the root has a CanvasGroup; alpha goes to 0 when folded, and
            // the duration is scaled by the remaining alpha gap.
            group.DOFade(targetAlpha, Mathf.Abs(group.alpha - targetAlpha) * foldTweenTime);
        }

        foldArrowFlag.DOKill();
        targetScale = flag ? foldArrowRotation : unfoldArrowRotation;
        // The distance is divided by the 90-degree span, so a full turn from 0 to 90 takes 0.5 s.
        foldArrowFlag.DORotate(targetScale, (foldArrowFlag.localEulerAngles - targetScale).magnitude / (foldArrowRotation - unfoldArrowRotation).magnitude * foldTweenTime);
    }

    /// <summary>
    /// Checks only the clicked element and selects its itemList entry by index; an element not in
    /// itemButtons clears the selection to emptyValue.
    /// </summary>
    public void OnElementToggle(DropDownItemElement clickItem)
    {
        int index = itemButtons.IndexOf(clickItem);
        for (int i = 0; i < itemButtons.Count; i++)
        {
            itemButtons[i].SetToggleWithoutEvent(i == index);
        }
        if (index != -1)
        {
            Value = itemList[index];
        }
        else
        {
            Value = emptyValue;
        }
    }
}
