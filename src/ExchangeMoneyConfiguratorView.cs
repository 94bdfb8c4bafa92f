/*
 * Shows the money amount from parameter 0 and its gold price from MoneyToGoldConversion.
 * ExchangeMoneyLogic recomputes that same price when the player buys.
 */
using UnityEngine;
using UnityEngine.UI;
using ElmeNex.Core.Utils;

public class ExchangeMoneyConfiguratorView : WindowViewConfigurator
{	
	[SerializeField]
	private Text DescriptionMoneyText;
	[SerializeField]
	private Text ButtonGoldText;

	protected override void DynamicConfigure (WindowViewConfiguration configuration)
	{
		DescriptionMoneyText.text = ((int)configuration.parameters[0]).ToString();
		ButtonGoldText.text = Singleton<SingletonCurrencyManager>.Instance.MoneyToGoldConversion((int)configuration.parameters[0]).ToString();
	}
}
