/*
 * Watches a ScrollRect's content each frame and raises requestMoreContensEvent once the content
 * has stayed pulled past its end for long enough. For each enabled axis, CheckAnchorPositionRange
 * turns viewport size, content size, anchors and pivot into the anchoredPosition range the content
 * may occupy. Only overshoot below the minimum x or above the maximum y by more than
 * minOutRangeOffset counts. The event fires once per overshoot and is re-armed when the content
 * returns in range. A separate countdown, started by ResetAutoHideTimeLeft, holds a CanvasGroup
 * opaque and then fades it out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 提供軟體自定義調整 ScrollRect 的方法
/// 關鍵物件:
///		內容長度比外容長度小的時候,可移動範圍為 0
///		方向: 水平&直立
///		拖曳超出範圍一段時間之後透過 event 要求更多內容
///		自動隱藏 Scrollbar
/// </summary>
public class ScrollRectAdjust : MonoBehaviour {

	public UnityEvent requestMoreContensEvent = new UnityEvent();
	public float minOutRangeDuration = 0.5f;
	public float minOutRangeOffset = 10f;
	private Vector2 scrollRectSize = Vector2.zero;
	private Vector2 contentSize = Vector2.zero;
	private Vector2 contentSizeOffset = Vector2.zero;
	[SerializeField]
	private Vector2 contentHorizontalPositionRange = Vector2.zero;
	[SerializeField]
	private Vector2 contentVerticalPositionRange = Vector2.zero;
	[SerializeField]
	private Vector2 currentContentPosition = Vector2.zero;
	private Vector2 anchorPositionOffset = Vector2.zero;
	private Vector2 pivotPositionOffset = Vector2.zero;

	public ScrollRect scrollRect;
	public RectTransform scrollRectRectTransform;
	public RectTransform contentRectTransform;
	private bool hasSendEvent  = false;

	[Header("Position Range")]
	public bool inOutRangeState = false;
	private float currentOutRangeRangeTime = 0;

	[Header("Auto Hide Scroll Bar")]
	[SerializeField]
	private float autoHideFadeTime = 1f;
	[SerializeField]
	private float autoHideScrollInterval = 5f;
	private float autoHideScrollIntervalTimeLeft = 0f;
	[SerializeField]
	private CanvasGroup autoHideScrollbarCanvasGroup;

	public void InvokeRequestMoreContensEvent(){
		hasSendEvent = true;
		requestMoreContensEvent.Invoke ();	
	}

	public void ResetAutoHideTimeLeft(){
		this.autoHideScrollIntervalTimeLeft = this.autoHideScrollInterval;
	}

	public void Reset(){
		GetItems ();
	}

	[ContextMenu("GetItems")]
	void GetItems(){
		// init scroll rect
		if (scrollRect == null) {
			scrollRect = this.gameObject.GetComponent<ScrollRect>();
		}
		if(scrollRect != null){
			// Both transforms are refetched when either is missing; CheckOutRange reads them and
			// nothing else here assigns them.
			if(scrollRectRectTransform == null || contentRectTransform == null) {
				scrollRectRectTransform = scrollRect.GetComponent<RectTransform> ();
				contentRectTransform = scrollRect.content;
			}
		}
	}

	void Start () {
	}

	void Update () {
		// Auto-hide runs before the null check, so fading continues without a ScrollRect; unscaled
		// time keeps both timers running when Time.timeScale is 0.
		CheckAutoHideScrollBar ();
		if (scrollRect == null) {
			return;
		}
		currentContentPosition = scrollRect.content.anchoredPosition;
		inOutRangeState = CheckOutRange ();
		if (inOutRangeState) {
			currentOutRangeRangeTime += Time.unscaledDeltaTime;
			// hasSendEvent limits the event to one per continuous out-of-range stretch: with 0.5 s
			// it fires on the first frame past half a second and not again until the content is
			// back in range.
			if (!hasSendEvent && currentOutRangeRangeTime > minOutRangeDuration) {
				InvokeRequestMoreContensEvent();
			}
		} else {
			hasSendEvent = false;
			currentOutRangeRangeTime = 0;
		}
	}

	void CheckAutoHideScrollBar(){
		if (this.autoHideScrollbarCanvasGroup != null) {
			if (this.autoHideScrollIntervalTimeLeft > 0) {
				this.autoHideScrollIntervalTimeLeft -= Time.unscaledDeltaTime;
				// With interval 5 and fade 1, alpha stays 1 for four seconds, then falls linearly
				// to 0 over the last second; after time left reaches 0, nothing is written until
				// the next reset.
				if (this.autoHideScrollIntervalTimeLeft > this.autoHideFadeTime) {
					this.autoHideScrollbarCanvasGroup.alpha = 1;
				} else if (autoHideFadeTime > 0) {
					this.autoHideScrollbarCanvasGroup.alpha = Mathf.Lerp (0, 1, Mathf.Max (0, this.autoHideScrollIntervalTimeLeft / autoHideFadeTime ));
				} else {
					this.autoHideScrollbarCanvasGroup.alpha = 0;
				}
			}
		}
	}

	public bool CheckOutRange(){
		bool result = false;
		scrollRectSize = scrollRectRectTransform.rect.size;
		contentSize = contentRectTransform.rect.size;
		contentSizeOffset = this.contentSize - scrollRectSize;
		currentContentPosition = scrollRect.content.anchoredPosition;
		if (scrollRect.horizontal) {
			if(CheckAnchorPositionRange(ref this.contentHorizontalPositionRange,ref this.contentSizeOffset.x, ref this.anchorPositionOffset.x, ref this.pivotPositionOffset.x, currentContentPosition.x, minOutRangeOffset, true, scrollRectSize.x, contentSize.x, this.contentRectTransform.anchorMin.x, this.contentRectTransform.anchorMax.x, this.contentRectTransform.pivot.x)){
				result = true;
			}
		}
		if (scrollRect.vertical) {
			if(CheckAnchorPositionRange(ref this.contentVerticalPositionRange,ref this.contentSizeOffset.y, ref this.anchorPositionOffset.y, ref this.pivotPositionOffset.y, currentContentPosition.y, minOutRangeOffset, false, scrollRectSize.y, contentSize.y, this.contentRectTransform.anchorMin.y, this.contentRectTransform.anchorMax.y, this.contentRectTransform.pivot.y)){
				result = true;
			}
		}
		return result;
	}

	public static bool CheckAnchorPositionRange(ref Vector2 range, ref float freeMoveSizeOffset, ref float anchorPositionOffset, ref float pivotPositionOffset,float currentPosition, float maxOffset, bool checkMinRange, float scrollRectSizeValue, float contentSizeValue, float contentAnchorMin, float contentAnchorMax, float contentPivot){
		// Content smaller than the viewport gives zero travel, so the range collapses to a single
		// position.
		freeMoveSizeOffset = contentSizeValue - scrollRectSizeValue;
		if(freeMoveSizeOffset < 0) {
			freeMoveSizeOffset = 0;
		}
		range.x = - freeMoveSizeOffset / 2f;
		range.y = freeMoveSizeOffset / 2f;
		// Vertical example: viewport 400, content 1000, anchors and pivot 1. Travel 600 gives
		// ±300, the anchor offset is 400 × (0.5 − 1) = −200 and the pivot offset is 1000 × 0.5 =
		// 500, so the range becomes 0 to 600.
		anchorPositionOffset = scrollRectSizeValue * ((1 - contentPivot) * (0.5f - contentAnchorMin) + contentPivot * (0.5f - contentAnchorMax));
		pivotPositionOffset = contentSizeValue * (contentPivot - 0.5f);
		range = range + Vector2.one * (anchorPositionOffset + pivotPositionOffset);
		// In the example above, a vertical position beyond 610 with maxOffset 10 returns true.
		if (checkMinRange) {
			if (range.x  - currentPosition > maxOffset) {
				return true;
			} 
		} else {
			if (currentPosition - range.y > maxOffset) {
				return true;
			}
		}
		return false;
	}
}
