/*
 * Holds per-user settings and push-service registration state as framework data fields on top of
 * UserData, and names HeadSoccerSlot as the container type for this user's save slots.
 */
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.SaveGame.Data;

[DataClass("HSU", 0)]
public class HeadSoccerUser : UserData
{
	#region 1.3 spec

	[Data("EveryplayVideosShared", 0, 0)]
	public int EveryplayVideosShared;
	
	[Data("EveryplayDate", 0, "")]
	public string EveryplayDate;
	
	[Data("SoundsEnabled", 0, true)]
	public bool SoundsEnabled ;

	[Data("MusicEnabled", 0, true)]
	public bool MusicEnabled ;

	[Data("AlertsEnabled", 0, true)]
	public bool AlertsEnabled ;
	
	[Data("EveryplayEnabled", 0, true)]
	public bool EveryplayEnabled ;
	
	[Data("Language", 0, "English")]
	public string Language ;

	[Data("TestABMode", 0, -1)]
	public int TestABMode ;

	[Data("RegisteredInHelpshiftPushService", 0, false)]
	public bool RegisteredInHelpshiftPushService ;

	[Data("PushTokenKey", 0, "")]
	public string ElmeNexPushTokenKey ;

	[Data("RegisteredInElmeNexPushService", 0, false)]
	public bool RegisteredInElmeNexPushService ;
	#endregion

	#region Methods

	/// <summary>
	/// Returns a fresh HeadSoccerSlot whenever the base needs a slot container; the slot then fills
	/// its own collections in its init and load hooks.
	/// </summary>
	protected override DataContainer CreateSaveSlot()
	{
		return new HeadSoccerSlot();
	}
	
	#endregion
}
