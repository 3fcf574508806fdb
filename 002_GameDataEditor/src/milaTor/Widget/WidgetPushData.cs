namespace milaTor.Widget
{
	/// <summary>
	/// The arguments of one WidgetManager.Push, kept so that a push can be made later or again.
	/// </summary>
	[System.Serializable]
	public class WidgetPushData
	{
		public WidgetName id;
		public bool useTween;
		public bool hidePrev;
		public bool prevInteractable;
		public bool asFirstSibling;
		public bool unique;

		public WidgetPushData(WidgetName id, bool useTween = true, bool hidePrev = false, bool prevInteractable = false, bool asFirstSibling = false, bool unique = true)
		{
			this.id = id;
			this.useTween = useTween;
			this.hidePrev = hidePrev;
			this.prevInteractable = prevInteractable;
			this.asFirstSibling = asFirstSibling;
			this.unique = unique;
		}

		public Widget Push()
		{
			return WidgetManager.Instance.Push(id, useTween, hidePrev, prevInteractable, asFirstSibling, unique);
		}
	}
}
