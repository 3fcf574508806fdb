using System.Collections.Generic;

namespace milaTor.Widget
{
	/// <summary>
	/// A panel made of tab panels, one shown at a time. Each tab keeps updating while the panel is
	/// on the stack, even when hidden, so a tab can make itself available through ToggleTabWidget.
	/// </summary>
	public class CompositieWidget : Widget
	{
		public List<Widget> tabs = new List<Widget>();
		public Widget currentTab;
		private List<Widget> unavailableTabs = new List<Widget>();

		public override void UpdateWidget()
		{
			base.UpdateWidget();
			for (int i = 0; i < tabs.Count; i++)
			{
				if (tabs[i] != null)
				{
					tabs[i].UpdateWidget();
				}
			}
		}

		/// <summary>
		/// Shows the tab of that id, or the first available tab when that one is missing or
		/// unavailable, and hides the others.
		/// </summary>
		public void ShowTab(WidgetName id)
		{
			Widget target = null;
			for (int i = 0; i < tabs.Count; i++)
			{
				if (tabs[i] != null && !unavailableTabs.Contains(tabs[i]))
				{
					if (tabs[i].Id == id)
					{
						target = tabs[i];
						break;
					}
					if (target == null)
					{
						target = tabs[i];
					}
				}
			}
			ShowTab(target);
		}

		public void ShowTab(Widget target)
		{
			currentTab = target;
			for (int i = 0; i < tabs.Count; i++)
			{
				Widget tab = tabs[i];
				if (tab == null || tab.gameObject.activeSelf == (tab == target))
				{
					continue;
				}
				tab.gameObject.SetActive(tab == target);
				if (tab == target)
				{
					tab.OnShow.Invoke();
				}
				else
				{
					tab.OnHide.Invoke();
				}
			}
		}

		/// <summary>
		/// Makes a tab available or not; a shown tab that becomes unavailable gives way to the
		/// first available one.
		/// </summary>
		public void ToggleTabWidget(Widget tab, bool available)
		{
			unavailableTabs.Remove(tab);
			if (!available)
			{
				unavailableTabs.Add(tab);
				if (tab.gameObject.activeSelf)
				{
					ShowTab(tab.Id);
				}
			}
		}
	}
}
