using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace milaTor.Widget
{
	/// <summary>
	/// The stack of open panels. Push instantiates the panel's prefab (its path from database) under
	/// this object, which sits on the UI canvas, and puts it on top; Pop takes the top one (or a
	/// named one) off, destroys it and gives the panel below back its input and visibility.
	/// Push flags: useTween plays the panel's UITween; hidePrev hides the panel below, otherwise
	/// that panel stays visible with its input set to prevInteractable; asFirstSibling draws the
	/// panel behind the others; unique moves a panel of that id already on the stack to the top
	/// instead of making a second one.
	/// </summary>
	public class WidgetManager : wSingleton<WidgetManager>
	{
		public WidgetDatabase database;
		private List<Widget> stack = new List<Widget>();

		public int nowStackSize
		{
			get { return stack.Count; }
		}

		private void Update()
		{
			ClearNullItems();
			foreach (Widget widget in stack.ToArray())
			{
				if (widget != null)
				{
					widget.UpdateWidget();
				}
			}
		}

		public void ClearNullItems()
		{
			stack.RemoveAll(widget => widget == null);
		}

		public Widget GetTopWidget()
		{
			ClearNullItems();
			return stack.Count > 0 ? stack[stack.Count - 1] : null;
		}

		public bool CheckTopWidget(WidgetName id)
		{
			Widget top = GetTopWidget();
			return top != null && top.Id == id;
		}

		/// <summary>
		/// The highest panel of that id on the stack, or null.
		/// </summary>
		public Widget GetWidget(WidgetName id)
		{
			for (int i = stack.Count - 1; i >= 0; i--)
			{
				if (stack[i] != null && stack[i].Id == id)
				{
					return stack[i];
				}
			}
			return null;
		}

		public string GetWidgetPrefabPath(WidgetName id)
		{
			if (database != null)
			{
				foreach (WidgetData data in database.GetDatabase())
				{
					if (data != null && data.Id == id)
					{
						return data.perfabPath;
					}
				}
			}
			return null;
		}

		public Widget Push(WidgetPushData data)
		{
			return Push(data.id, data.useTween, data.hidePrev, data.prevInteractable, data.asFirstSibling, data.unique);
		}

		public void PushWidgets(List<WidgetPushData> widgets)
		{
			for (int i = 0; i < widgets.Count; i++)
			{
				Push(widgets[i]);
			}
		}

		/// <summary>
		/// Pushes a composite panel and opens its tab tabId.
		/// </summary>
		public Widget Push(WidgetName id, WidgetName tabId, bool useTween = true, bool hidePrev = false, bool prevInteractable = false, bool asFirstSibling = false, bool unique = true)
		{
			Widget widget = Push(id, useTween, hidePrev, prevInteractable, asFirstSibling, unique);
			CompositieWidget composite = widget as CompositieWidget;
			if (composite != null)
			{
				composite.ShowTab(tabId);
			}
			return widget;
		}

		/// <summary>
		/// Returns the pushed panel, or null (logged) when its prefab cannot be loaded.
		/// </summary>
		public Widget Push(WidgetName id, bool useTween = true, bool hidePrev = false, bool prevInteractable = false, bool asFirstSibling = false, bool unique = true)
		{
			Widget prev = GetTopWidget();
			Widget widget = unique ? GetWidget(id) : null;
			if (widget != null)
			{
				if (widget == prev)
				{
					return widget;
				}
				stack.Remove(widget);
				prev = GetTopWidget();
			}
			else
			{
				string path = GetWidgetPrefabPath(id);
				GameObject prefab = string.IsNullOrEmpty(path) ? null : Resources.Load<GameObject>(path);
				if (prefab == null)
				{
					Debug.LogError("WidgetManager: no prefab for " + id + " at \"" + path + "\"");
					return null;
				}
				GameObject item = Instantiate(prefab, transform, false);
				widget = item.GetComponent<Widget>();
				if (widget == null)
				{
					widget = item.AddComponent<Widget>();
				}
			}
			widget.Id = id;
			if (asFirstSibling)
			{
				widget.transform.SetAsFirstSibling();
			}
			else
			{
				widget.transform.SetAsLastSibling();
			}
			if (prev != null)
			{
				if (hidePrev)
				{
					SetShow(prev, false, useTween);
				}
				else
				{
					prev.CanvasGroup.interactable = prevInteractable;
				}
			}
			stack.Add(widget);
			SetShow(widget, true, useTween);
			return widget;
		}

		public void Pop(bool useTween = true)
		{
			Close(GetTopWidget(), useTween);
		}

		public void Pop(WidgetName id, bool useTween = true)
		{
			Close(GetWidget(id), useTween);
		}

		/// <summary>
		/// For a panel that has already hidden itself: takes it off the stack without a tween.
		/// </summary>
		public void SetPopOver(WidgetName id)
		{
			Close(GetWidget(id), false);
		}

		/// <summary>
		/// Forgets a panel that is being destroyed, without touching the others.
		/// </summary>
		public void RemoveWidget(Widget widget)
		{
			stack.Remove(widget);
		}

		private void Close(Widget widget, bool useTween)
		{
			if (widget == null)
			{
				return;
			}
			bool wasTop = widget == GetTopWidget();
			stack.Remove(widget);
			widget.OnHide.Invoke();
			UITween tween = widget.GetComponent<UITween>();
			if (useTween && tween != null)
			{
				tween.Hide();
				DOVirtual.DelayedCall(tween.delay + tween.duration, () =>
				{
					if (widget != null)
					{
						Destroy(widget.gameObject);
					}
				}, true);
			}
			else
			{
				Destroy(widget.gameObject);
			}
			Widget top = GetTopWidget();
			if (wasTop && top != null)
			{
				top.CanvasGroup.interactable = true;
				UITween topTween = top.GetComponent<UITween>();
				if (!top.gameObject.activeSelf || (topTween != null && !topTween.isShow))
				{
					SetShow(top, true, useTween);
				}
			}
		}

		private static void SetShow(Widget widget, bool show, bool useTween)
		{
			UITween tween = widget.GetComponent<UITween>();
			if (show)
			{
				widget.gameObject.SetActive(true);
				widget.CanvasGroup.interactable = true;
			}
			if (tween == null)
			{
				widget.gameObject.SetActive(show);
			}
			else if (useTween)
			{
				if (show)
				{
					tween.Show();
				}
				else
				{
					tween.Hide();
				}
			}
			else if (show)
			{
				tween.SetTarget();
			}
			else
			{
				tween.SetHide();
			}
			if (show)
			{
				widget.OnShow.Invoke();
			}
			else
			{
				widget.OnHide.Invoke();
			}
		}
	}
}
