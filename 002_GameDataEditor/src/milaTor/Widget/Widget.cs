using UnityEngine;
using UnityEngine.Events;

namespace milaTor.Widget
{
	/// <summary>
	/// One panel of the widget stack. WidgetManager sets Id when it pushes the panel, raises OnShow
	/// when the panel is shown and OnHide when it is hidden or popped, and calls UpdateWidget every
	/// frame while the panel is on the stack.
	/// </summary>
	public class Widget : MonoBehaviour
	{
		public WidgetName Id;
		public UnityEvent OnShow = new UnityEvent();
		public UnityEvent OnHide = new UnityEvent();
		private CanvasGroup canvasGroup;

		/// <summary>
		/// The panel's CanvasGroup, added when the object has none.
		/// </summary>
		public CanvasGroup CanvasGroup
		{
			get
			{
				if (canvasGroup == null)
				{
					canvasGroup = GetComponent<CanvasGroup>();
					if (canvasGroup == null)
					{
						canvasGroup = gameObject.AddComponent<CanvasGroup>();
					}
				}
				return canvasGroup;
			}
		}

		protected virtual void Awake()
		{
			canvasGroup = GetComponent<CanvasGroup>();
		}

		public virtual void UpdateWidget()
		{
		}

		/// <summary>
		/// Takes this panel off the stack; subclasses call it from OnDestroy.
		/// </summary>
		protected void DestroyWidget()
		{
			WidgetManager manager = WidgetManager.Instance;
			if (manager != null)
			{
				manager.RemoveWidget(this);
			}
		}
	}
}
