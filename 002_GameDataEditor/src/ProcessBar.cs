/*
 * Eases a displayed progress value toward a target and maps it onto optional indicators: an Image
 * fill, a follower's world x, local position, euler angles, scale, CanvasGroup alpha and color.
 * Fill snaps the target to a multiple of unit and refreshes, and Update keeps easing currentProces
 * toward it. ShowProcess lerps each assigned indicator from its start to its end value and skips
 * those left null. Static overloads fan one value out to a single bar, an array or a list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProcessBar : MonoBehaviour
{
	/**
 * 功能
 * Position Change
 * Rotation Change
 * Scale    Change
 * Rotation Color Alpha Change
 */


	[SerializeField]
	private float currentProces = -1;

	[Range(0, 1)]
	[SerializeField]
	private float targetProcess;
	public bool withoutTween;

    public bool useLerp;

    public float tweenMoveSpeed = 100;
	public float unit = 0.001f;

	//block1 slot solid change

	//Fill value Range Change
	public Image slotImage;
	public Vector2 fillAcountRange = new Vector2 (0, 1);
	//block2 position change
	public Transform positionIndicator;
	public Vector3 startPosition;
	public Vector3 endPosition;
	//block3 rotation change
	public Transform rotationIndicator;
	public Vector3 startEuler;
	public Vector3 endEuler;
	//block4 scale change
	public Transform scaleIndicator;
	public Vector3 startScale,endScale;
	//block5 Alpha & color 
	public Image colorIndication;
	public Color startColor;
	public Color endColor;
	public CanvasGroup canvasGroupAlphaIndication;
	public Vector2 alphaValues = new Vector2 (0, 1);
	public Transform followImg;
	public RectTransform soltRectTransform;
	public float soltWidth;

	public float GetFillValue ()
	{
		return targetProcess;
	}

	public void Fill (float value)
	{
        if(unit <= 0)
        {
            unit = 0.001f;
        }
        // Example: unit 0.001 and value 0.12345 give 123.45, rounded to 123, stored as 0.123.
        targetProcess = unit * Mathf.RoundToInt(value/unit);
		FreshProcess ();
	}


	public void Update ()
	{
		if (withoutTween == false) {
			// Runs every frame, even when the value already equals the target.
			FreshProcess ();
		} else {
			if (currentProces != targetProcess) {
				FreshProcess ();
			}
		}
	}

	public void FreshProcess ()
	{
		if (currentProces < 0 || withoutTween || !Application.isPlaying) {
			currentProces = targetProcess;
		} else {
            if (useLerp)
            {
                // Lerp clamps t to 1: speed 100 at 60 frames per second gives about 1.67, so both
                // modes reach any 0..1 target in one frame unless tweenMoveSpeed is small.
                currentProces = Mathf.Lerp(currentProces, targetProcess, tweenMoveSpeed * Time.unscaledDeltaTime);
            }
            else
            {
                currentProces = Mathf.MoveTowards(currentProces, targetProcess, tweenMoveSpeed * Time.unscaledDeltaTime);
            }
		}
		ShowProcess (currentProces);
	}

	public void ShowProcess (float value)
	{
		if (slotImage != null) {
			// fillAcountRange remaps the 0..1 value; with range (0, 0.5) a value of 1 fills half
			// the image.
			slotImage.fillAmount = Mathf.Lerp (fillAcountRange.x, fillAcountRange.y, value);
			if(followImg != null){
				if (soltRectTransform == null) {
					soltRectTransform = slotImage.GetComponent<RectTransform> ();
				}
                //不能使用Local 使用world 任意地方均可以定位
				followImg.transform.position = new Vector3 (startPosition.x + soltWidth * slotImage.fillAmount, followImg.transform.position.y, followImg.transform.position.z);
			}

      
    }
		if (positionIndicator != null) {
			positionIndicator.localPosition = Vector3.Lerp (startPosition, endPosition, value);
		} 

		if (rotationIndicator != null) {
			rotationIndicator.localEulerAngles = Vector3.Lerp (startEuler, endEuler, value);
		}

		if (scaleIndicator != null) {
			scaleIndicator.localScale = Vector3.Lerp (startScale, endScale, value);
		}
		if (canvasGroupAlphaIndication != null) {
			canvasGroupAlphaIndication.alpha = Mathf.Lerp (alphaValues.x, alphaValues.y,value);
		}
		if (colorIndication != null) {
			colorIndication.color = Color.Lerp (startColor, endColor, value);
		}

	}


	public static void Fill (ProcessBar item, float value)
	{
		if (item == null) {
			return;
		}
		item.Fill (value);
	}


	public static void Fill (ProcessBar[] list, float value)
	{
		if (list == null || list.Length == 0) {
			return;
		}
		for (int i = 0; i < list.Length; i++) {
			Fill (list [i], value);
		}
	}

	public static void Fill (List<ProcessBar> list, float value)
	{
		if (list == null || list.Count == 0) {
			return;
		}
		// The list is copied to an array; null entries are skipped by the single-item overload.
		Fill (list.ToArray (), value);
	}

}
