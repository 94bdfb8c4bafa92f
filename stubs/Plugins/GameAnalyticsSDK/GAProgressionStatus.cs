// Stands in for GameAnalyticsSDK.GAProgressionStatus: the stage a progression event reports.
namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus
	{
		Start,
		Complete,
		Fail,
	}
}
