/*
 * Shows the optional shop tabs only for the ShopFull context; ShopGoldOnly and every other context
 * hide all of them.
 */
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class ShopPopupViewConfigurator : WindowViewConfigurator
{
	#region public fields

	public List<GameObject> optionalTabs = new List<GameObject>();

	#endregion

	#region WindowViewConfigurator methods

	protected override void DynamicConfigure(WindowViewConfiguration configuration)
	{
		switch (configuration.Context)
		{
		case WindowContext.ShopFull:
			this.SetOptionalTabsActive(true);
			break;

		case WindowContext.ShopGoldOnly:
			this.SetOptionalTabsActive(false);
			break;

		// Unknown contexts get the same layout as ShopGoldOnly.
		default:
			this.SetOptionalTabsActive(false);
			break;
		}
	}

	#endregion

	#region private methods

	private void SetOptionalTabsActive(bool active)
	{
		foreach(var tab in this.optionalTabs)
		{
			tab.SetActive(active);
		}
	}

	#endregion
}
