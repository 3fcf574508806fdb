using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif

public class ToggleItem : MonoBehaviour
{
    public enum ItemType {
        AnchoredPosition3D,
        Position,
        EulerAngle,
        LocalPosition,
        LocalEulerAngle,
        LocalScale
    }

    #region CacheValue
    RectTransform _tweenItemRectRoot;
    public RectTransform tweenItemRectRoot {
        get {
            if(_tweenItemRectRoot == null && tweenItemRoot != null) {
                _tweenItemRectRoot = tweenItemRoot as RectTransform;
            }
            return _tweenItemRectRoot;
        }
    }
    public Transform tweenItemRoot;
    public ItemType itemType;
    public Vector3 showValue;
    public Vector3 hideValue;
    public float showSpeed = 500;
    public float hideSpeed;
    public bool inShowing;
    #endregion

    #region  傳進來的運算比較資料
    public Vector3 targetValue {
        get {
            if(inShowing == false) {
                return hideValue;
            }
            return showValue;
        }
    }
    public float targetSpeed {
        get {
            if(inShowing == false && hideSpeed > 0) {
                return hideSpeed;
            }
            return showSpeed;
        }
    }
    #endregion

    #region  實際看到物件的資料
    Vector3 _cacheValue;
    public Vector3 nowValue {
        get {
            if (tweenItemRoot == null) {
                _cacheValue = Vector3.zero;
                return _cacheValue;
            }
            if (itemType == ItemType.AnchoredPosition3D) {
                _cacheValue = tweenItemRectRoot.anchoredPosition3D;
            }
            else if (itemType == ItemType.Position) {
                _cacheValue = tweenItemRoot.position;
            }
            else if (itemType == ItemType.EulerAngle) {
                if (!Application.isPlaying || _cacheValue == Vector3.zero) {
                    _cacheValue = tweenItemRoot.rotation.eulerAngles;
                }
            }
            else if (itemType == ItemType.LocalPosition) {
                _cacheValue = tweenItemRoot.localPosition;
            }
            else if (itemType == ItemType.LocalEulerAngle) {
                if (!Application.isPlaying || _cacheValue == Vector3.zero) {
                    _cacheValue = tweenItemRoot.localRotation.eulerAngles;
                }
            }
            else if (itemType == ItemType.LocalScale) {
                _cacheValue = tweenItemRoot.localScale;
            }else {
                _cacheValue = Vector3.zero;
                Debug.Log("Unknow Type");
            }
            return _cacheValue;
        }
        set {
            if(tweenItemRoot == null) {
                return;
            }
            _cacheValue = value;
            if (itemType == ItemType.AnchoredPosition3D) {
                tweenItemRectRoot.anchoredPosition3D = value;
            }
            else if (itemType == ItemType.Position) {
                tweenItemRoot.position = value;
            }
            else if (itemType == ItemType.EulerAngle) {
                tweenItemRoot.rotation = Quaternion.Euler(value);
            }
            else if (itemType == ItemType.LocalPosition) {
                tweenItemRoot.localPosition = value;
            }
            else if (itemType == ItemType.LocalEulerAngle) {
                tweenItemRoot.localRotation = Quaternion.Euler(value);
            }
            else if (itemType == ItemType.LocalScale) {
                tweenItemRoot.localScale = value;
            }else {
                Debug.Log("Unknow Type", gameObject);
            }
        }
    }
    #endregion

    #region GameListener
    public void Reset() {
        tweenItemRoot = GetComponent<RectTransform>();
        showValue = tweenItemRectRoot.anchoredPosition3D;
        hideValue = tweenItemRectRoot.anchoredPosition3D;
    }

    void Start() {
    }

    void Update() {
        FreshItem();
    }
    #endregion


    #region Public Function
    /// <summary>
    /// 物件Toggle間反轉
    /// </summary>
    public void ToggleInverse() {
        ToggleInverse(false);
    }
    /// <summary>
    /// 物件Toggle間反轉
    /// </summary>
    /// <param name="withoutTween"></param>
    public void ToggleInverse(bool withoutTween) {
        Toggle(!inShowing, withoutTween);
    }
    /// <summary>
    /// 指定物件Toggle狀態
    /// </summary>
    /// <param name="flag">真為展示狀態</param>
    public void Toggle(bool flag) {
        Toggle(flag, false);
    }


    /// <summary>
    /// 指定物件Toggle狀態
    /// </summary>
    /// <param name="flag">真為展示狀態</param>
    /// <param name="withoutTween">無視過去狀態直接轉生成新狀態</param>
    public void Toggle(bool flag, bool withoutTween) {
        inShowing = flag;
        FreshItem(withoutTween);
    }

    public void FreshItem(bool withoutTween= false) {
        if (withoutTween || !Application.isPlaying) {
            nowValue = targetValue;
        }
        else {
            nowValue = Vector3.MoveTowards(nowValue, targetValue, targetSpeed * Time.unscaledDeltaTime);
        }
    }
    public void GetShowValue() {
        showValue = nowValue;
    }
    public void SetToShowValue() {
        Toggle(true, true);
    }
    public void GetHideValue() {
        hideValue = nowValue;
    }
    public void SetToHideValue() {
        Toggle(false, true);
    }
    #endregion

    #region Static Function
    /// <summary>
    /// 指定一組或物件Toggle狀態
    /// </summary>
    /// <param name="list">一組物件</param>
    /// <param name="flag">真為展示狀態</param>
    /// <param name="withoutTween">無視過去狀態直接轉生成新狀態</param>
    public static void Toggle(List<ToggleItem> list, bool flag, bool withoutTween = false) {
        if (list == null || list.Count == 0) {
            return;
        }
        Toggle(list.ToArray(), flag, withoutTween);
    }

    /// <summary>
    /// 指定一組或物件Toggle狀態
    /// </summary>
    /// <param name="list">一組物件</param>
    /// <param name="flag">真為展示狀態</param>
    /// <param name="withoutTween">無視過去狀態直接轉生成新狀態</param>
    public static void Toggle(ToggleItem[] list, bool flag, bool withoutTween = false) {
        for (int i = 0; i < list.Length; i++) {
            ToggleItemState(list[i], flag, withoutTween);
        }
    }
    /// <summary>
    /// 指定物件Toggle狀態
    /// </summary>
    /// <param name="item">單一物件</param>
    /// <param name="flag">真為展示狀態</param>
    /// <param name="withoutTween">無視過去狀態直接轉生成新狀態</param>
    public static void ToggleItemState(ToggleItem item, bool flag, bool withoutTween = false) {
        if (item != null) {
            item.Toggle(flag, withoutTween);
        }
    }
    public static bool InActioning(ToggleItem item, float epsilonValue = 0.001F) {
        if (item == null) {
            return false;
        }
        if ((item.nowValue - item.targetValue).magnitude >= epsilonValue) {
            return false;
        }
        return true;
    }
    #endregion
}
