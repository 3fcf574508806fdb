using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace milaTor.Widget
{
	/// <summary>
	/// Shows and hides one UI object by tweening it between its hidden look (hideScale,
	/// hidePosition when usePosition, alpha 0 of its CanvasGroup) and its shown look (showScale,
	/// showPosition, alpha 1). Each tween registers under its id in Awake, so the static calls reach
	/// every tween of one id. Without ignorePreState a tween already in the asked state is left
	/// alone; with it the tween starts again from the other end. A finished hide deactivates the
	/// object when deactivateOnHide is set. Tweens run on unscaled time, so they play while time is
	/// frozen.
	/// </summary>
	public class UITween : MonoBehaviour
	{
		private static List<UITween> tweens = new List<UITween>();

		public string id = "";
		public float duration = 0.3f;
		public float delay;
		public Ease ease = Ease.OutQuad;
		/// <summary>
		/// Loops of the show tween; -1 plays it until the tween is hidden or set.
		/// </summary>
		public int loops = 1;
		public LoopType loopType = LoopType.Restart;
		public Vector3 hideScale = Vector3.zero;
		public Vector3 showScale = Vector3.one;
		public bool usePosition;
		public Vector3 hidePosition;
		public Vector3 showPosition;
		public bool deactivateOnHide = true;
		/// <summary>
		/// The state asked for last; the scene sets the starting one.
		/// </summary>
		public bool isShow;
		private float value;
		private Tween tween;
		private CanvasGroup canvasGroup;

		public bool isTweening
		{
			get { return tween.IsPlaying(); }
		}

		void Awake()
		{
			tweens.Add(this);
			value = isShow ? 1f : 0f;
			canvasGroup = GetComponent<CanvasGroup>();
		}

		void OnDestroy()
		{
			tweens.Remove(this);
			tween.Kill();
		}

		public static void ShowTween(string id, bool ignorePreState = false)
		{
			ForEach(id, item => item.Play(true, ignorePreState));
		}

		public static void ShowTween(List<string> ids, bool ignorePreState = false)
		{
			ids.ForEach(id => ShowTween(id, ignorePreState));
		}

		public static void HideTween(string id, bool ignorePreState = false)
		{
			ForEach(id, item => item.Play(false, ignorePreState));
		}

		public static void HideTween(List<string> ids, bool ignorePreState = false)
		{
			ids.ForEach(id => HideTween(id, ignorePreState));
		}

		/// <summary>
		/// Puts the tweens of that id at the start of their show tween.
		/// </summary>
		public static void SetTweenShow(string id)
		{
			ForEach(id, item => item.SetShow());
		}

		public static void SetTweenHide(string id)
		{
			ForEach(id, item => item.SetHide());
		}

		public static void SetTweenHide(List<string> ids)
		{
			ids.ForEach(SetTweenHide);
		}

		/// <summary>
		/// Puts the tweens of that id at their shown end, without playing.
		/// </summary>
		public static void SetTweenTarget(string id)
		{
			ForEach(id, item => item.SetTarget());
		}

		public static void SetTweenTarget(List<string> ids)
		{
			ids.ForEach(SetTweenTarget);
		}

		private static void ForEach(string id, Action<UITween> action)
		{
			tweens.RemoveAll(item => item == null);
			foreach (UITween item in tweens.ToArray())
			{
				if (item.id == id)
				{
					action(item);
				}
			}
		}

		public void ShowAllThisName()
		{
			ShowTween(id);
		}

		public void HideAllThisName()
		{
			HideTween(id);
		}

		public void Show()
		{
			Play(true, false);
		}

		public void Hide()
		{
			Play(false, false);
		}

		public void SetShow()
		{
			Set(0f, false, true);
		}

		public void SetHide()
		{
			Set(0f, false, !deactivateOnHide);
		}

		public void SetTarget()
		{
			Set(1f, true, true);
		}

		private void Set(float target, bool show, bool active)
		{
			tween.Kill();
			isShow = show;
			Apply(target);
			gameObject.SetActive(active);
		}

		private void Play(bool show, bool ignorePreState)
		{
			if (!ignorePreState && isShow == show)
			{
				return;
			}
			if (show)
			{
				gameObject.SetActive(true);
			}
			isShow = show;
			tween.Kill();
			if (ignorePreState)
			{
				Apply(show ? 0f : 1f);
			}
			tween = DOTween.To(() => value, Apply, show ? 1f : 0f, duration).SetEase(ease).SetDelay(delay).SetUpdate(true);
			if (show)
			{
				tween.SetLoops(loops, loopType);
			}
			else if (deactivateOnHide)
			{
				tween.OnComplete(() => gameObject.SetActive(false));
			}
		}

		private void Apply(float t)
		{
			value = t;
			transform.localScale = hideScale + (showScale - hideScale) * t;
			if (usePosition)
			{
				transform.localPosition = hidePosition + (showPosition - hidePosition) * t;
			}
			if (canvasGroup != null)
			{
				canvasGroup.alpha = t;
			}
		}
	}
}
