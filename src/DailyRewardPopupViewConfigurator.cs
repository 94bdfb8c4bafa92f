/*
 * Turns the zero-based day from the window parameters into a one-based day. It hands the
 * zero-based index to DailyRewardPopup and fills each reward tile with its amount, its icons and
 * its state relative to today.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DailyRewardPopupViewConfigurator : WindowViewConfigurator
{
	[SerializeField]
	private Image videoButtonLogo;
	[SerializeField]
	private List<GUIDailyReward> dailyRewards = new List<GUIDailyReward>();
 
	[SerializeField]
	private List<Sprite> iconsBig = new List<Sprite>();
	[SerializeField]
	private List<Sprite> iconsSmall = new List<Sprite>();

	private void SetDailyRewardToDay(int day)
	{
		var popupLogic=this.Window.WindowLogic as DailyRewardPopup;
		if(popupLogic!=null){
			popupLogic.currentDay=day-1;
		}
		// iconsBig is indexed before the clamp below, so day must already lie within the range of
		// iconsBig.
		videoButtonLogo.sprite=iconsBig[day-1];
		// Example: day 3 gives index 2, so tiles 0 and 1 become Previous, tile 2 Current, tile 3
		// Next and the remaining tiles Future.
		day = Mathf.Clamp(day, 1, dailyRewards.Count) - 1; // to index

		for (int i = 0; i < dailyRewards.Count; i++)
		{
			var reward = dailyRewards[i];

			// Constants.dailyRewardList, iconsBig and iconsSmall each need at least as many
			// entries as dailyRewards.
			reward.Init(i + 1, Constants.dailyRewardList[i],iconsBig[i],iconsSmall[i]);

			if (i < day)
			{
				reward.SetState(GUIDailyReward.State.Previous);
			}
			else if (i == day)
			{
				reward.SetState(GUIDailyReward.State.Current);
			}
			else if (i == day+1)
			{
				reward.SetState(GUIDailyReward.State.Next);
			}
			else if (i > day)
			{
				reward.SetState(GUIDailyReward.State.Future);
			}
		}
	}

	protected override void DynamicConfigure (WindowViewConfiguration configuration)
	{
		// Parameter 0 holds the zero-based day, and adding 1 gives the one-based day that
		// SetDailyRewardToDay expects.
		SetDailyRewardToDay((int)configuration.parameters[0]+1);
	}
}
