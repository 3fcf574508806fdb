/*
 * Replaces a Scrollbar's drawn handle with a clone that this component positions itself. On Start,
 * the real handle's image is hidden and two copies are made under the same parent: a transparent,
 * bar-sized hit area and a visible clone that becomes the scrollbar's target graphic. Each Update
 * either places the clone from scrollbar.value or, while the drag flag is set, turns the clone's
 * position back into scrollbar.value. Pointer handlers move the clone to the pointer, set or clear
 * that flag, and clamp the clone inside the track.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollbarAdjust : MonoBehaviour,IDragHandler, IEndDragHandler, IPointerUpHandler, IPointerDownHandler {

	public Scrollbar scrollbar;							
	public ScrollRect scrollRect;
	public RectTransform scrollBarRect;
	public RectTransform handle;
	public RectTransform targetCloneHandle;
	public Vector2 targetAnchorPosition;
	public RectTransform expandArea;
	public bool drag;

	public float expandScrollBarAreaValue = 1f;

	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset; handle and
	/// scrollBarRect are only filled when a Scrollbar is found on this object.
	/// </summary>
	public void Reset(){
		scrollbar = this.gameObject.GetComponent<Scrollbar>();
		if(scrollbar){
			handle = scrollbar.handleRect;
			scrollBarRect = scrollbar.GetComponent<RectTransform> ();
		}
	}

	void Awake(){
	}

	void Start(){
		CloneHandle ();
	}

	[ContextMenu("CloneHandle")]
	void CloneHandle(){
		if (handle != null) {
			handle.gameObject.GetComponent<Image> ().enabled = false;
			SetExpandArea ();
			SetAnchor ();
		}
	}

	void SetExpandArea(){
		if (expandArea == null) {
			// Created once and reused afterwards; its Image stays enabled with zero alpha, so it
			// is invisible but still a graphic spanning the bar.
			expandArea = Instantiate (handle.gameObject).GetComponent<RectTransform> ();
			expandArea.GetComponent<Image> ().enabled = true;
			expandArea.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
			expandArea.SetParent (handle.parent, false);
			expandArea.name = "ExpandScrollArea";
		}
		expandArea.anchorMin = Vector2.one * 0.5f;
		expandArea.anchorMax = Vector2.one * 0.5f;
		expandArea.pivot = Vector2.one * 0.5f;
		expandArea.anchoredPosition = Vector3.zero;
		expandArea.rotation = Quaternion.identity;
		expandArea.localScale = Vector3.one;
		// Only the cross axis is multiplied, so a value of 2 makes a horizontal bar's area twice
		// as tall while keeping the bar's full length.
		if(this.scrollbar.direction == Scrollbar.Direction.LeftToRight || this.scrollbar.direction == Scrollbar.Direction.RightToLeft) {
			expandArea.sizeDelta = new Vector2 (scrollBarRect.rect.size.x, scrollBarRect.rect.size.y * expandScrollBarAreaValue);
			return;
		}
		expandArea.sizeDelta = new Vector2 (scrollBarRect.rect.size.x * expandScrollBarAreaValue, scrollBarRect.rect.size.y );
	}

	[ContextMenu("SetAnchor")]
	void SetAnchor(){
		if (targetCloneHandle == null) {
			targetCloneHandle = Instantiate (handle.gameObject).GetComponent<RectTransform> ();
			targetCloneHandle.GetComponent<Image> ().enabled = true;
			targetCloneHandle.SetParent (handle.parent, false);
			// Making the clone the target graphic lets the Scrollbar's color transitions apply to
			// it instead of to the hidden original.
			this.scrollbar.targetGraphic = targetCloneHandle.GetComponent<Image> ();
		}
		targetCloneHandle.anchorMin = Vector2.one * 0.5f;
		targetCloneHandle.anchorMax = Vector2.one * 0.5f;
		targetCloneHandle.pivot = Vector2.one * 0.5f;
		targetCloneHandle.rotation = Quaternion.identity;
		targetCloneHandle.localScale = Vector3.one;
		// Along the axis the length is bar length times scrollbar.size, e.g. 500 × 0.2 = 100,
		// recomputed each call so the clone follows size changes.
		if(this.scrollbar.direction == Scrollbar.Direction.LeftToRight || this.scrollbar.direction == Scrollbar.Direction.RightToLeft) {
			this.targetCloneHandle.sizeDelta = new Vector2 (scrollBarRect.rect.size.x * scrollbar.size, scrollBarRect.rect.size.y);
			return;
		}
		this.targetCloneHandle.sizeDelta = new Vector2 (scrollBarRect.rect.size.x, scrollBarRect.rect.size.y * scrollbar.size);
	}

	/// <summary>
	/// The value drives the clone unless dragging, when the clone drives the value, so the two
	/// never write each other in one frame.
	/// </summary>
	void Update(){
		if (!drag ) {
			AdjustRect ();
		} else {
			AdjustScrollValue ();
		}
	}

	void AdjustScrollValue(){
		if (targetCloneHandle != null && scrollbar != null && scrollBarRect != null) {
			SetAnchor ();
			this.targetAnchorPosition = targetCloneHandle.anchoredPosition;
			// For TopToBottom and RightToLeft the offset is negated, because the value grows
			// toward negative y or x.
			if(this.scrollbar.direction == Scrollbar.Direction.BottomToTop) {
				scrollbar.value = OffsetValue (targetAnchorPosition.y, scrollBarRect.rect.size.y);
			}else if(this.scrollbar.direction == Scrollbar.Direction.TopToBottom) {
				scrollbar.value = OffsetValue (-targetAnchorPosition.y, scrollBarRect.rect.size.y);
			}else if(this.scrollbar.direction == Scrollbar.Direction.LeftToRight) {
				scrollbar.value = OffsetValue (targetAnchorPosition.x, scrollBarRect.rect.size.x);
			}else if(this.scrollbar.direction == Scrollbar.Direction.RightToLeft) {
				scrollbar.value = OffsetValue (-targetAnchorPosition.x, scrollBarRect.rect.size.x);
			}
		} else {
			this.enabled = false;
		}
	}

	[ContextMenu("AdjustRect")]
	void AdjustRect(){
		if (targetCloneHandle != null && scrollbar != null && scrollBarRect != null) {
			SetAnchor ();
			this.targetAnchorPosition = targetCloneHandle.anchoredPosition;
			// With value 1, size 0.2 and length 500, OffsetPercent gives 0.5 × 0.8 = 0.4, so the
			// clone centre sits 200 from the bar centre.
			if(this.scrollbar.direction == Scrollbar.Direction.BottomToTop) {
				this.targetAnchorPosition.y = OffsetPercent () * this.scrollBarRect.rect.size.y;
			}else if(this.scrollbar.direction == Scrollbar.Direction.TopToBottom) {
				this.targetAnchorPosition.y = - OffsetPercent () * this.scrollBarRect.rect.size.y;
			}else if(this.scrollbar.direction == Scrollbar.Direction.LeftToRight) {
				this.targetAnchorPosition.x = OffsetPercent () * this.scrollBarRect.rect.size.x;
			}else if(this.scrollbar.direction == Scrollbar.Direction.RightToLeft) {
				this.targetAnchorPosition.x = - OffsetPercent () * this.scrollBarRect.rect.size.x;
			}
			targetCloneHandle.anchoredPosition = targetAnchorPosition;
		} else {
			this.enabled = false;
		}
	}

	public float OffsetPercent(){
		return (scrollbar.value - 0.5f) * (1 - scrollbar.size);
	}

	/// <summary>
	/// Inverse of OffsetPercent times length: OffsetValue(200, 500) with size 0.2 is 200 / 500 /
	/// 0.8 + 0.5 = 1.
	/// </summary>
	public float OffsetValue(float offset, float length){
		return offset / length / (1 - scrollbar.size) + 0.5f;
	}

	public float MaxOffsetValue(){
		return (1 - scrollbar.size) * 0.5f;
	}

	public void UpDateScrollRect(){
	}

	#region Interface

	/// <summary>
	/// With drag cleared, the next Update re-places the clone from scrollbar.value, so this final
	/// position does not write the value.
	/// </summary>
	public void OnPointerUp(PointerEventData eventData) {
		targetCloneHandle.position = eventData.position;
		drag = false;
		ClampHandle ();
	}

	/// <summary>
	/// Setting drag makes the next Update convert this press position into a scrollbar value, so a
	/// press on the track jumps there.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData) {
		drag = true;
		targetCloneHandle.position = eventData.position;
		ClampHandle ();
	}

	public void OnEndDrag (PointerEventData eventData) {
		targetCloneHandle.position = eventData.position;
		ClampHandle ();
	}

	public void OnDrag (PointerEventData eventData){
		targetCloneHandle.position = eventData.position;
		ClampHandle ();
	}

	[ContextMenu("ClampHandle")]
	public void ClampHandle(){
		this.targetAnchorPosition = targetCloneHandle.anchoredPosition;
		if(this.scrollbar.direction == Scrollbar.Direction.LeftToRight || this.scrollbar.direction == Scrollbar.Direction.RightToLeft) {
			this.targetAnchorPosition.x = Mathf.Clamp (targetAnchorPosition.x, - this.scrollBarRect.rect.size.x * MaxOffsetValue (), this.scrollBarRect.rect.size.x * MaxOffsetValue ());
			this.targetAnchorPosition.y = 0;
		}else{
			this.targetAnchorPosition.x = 0;
			this.targetAnchorPosition.y = Mathf.Clamp (targetAnchorPosition.y, - this.scrollBarRect.rect.size.y * MaxOffsetValue (), this.scrollBarRect.rect.size.y * MaxOffsetValue ());
		}
		targetCloneHandle.anchoredPosition = targetAnchorPosition;
	}

	#endregion

}
