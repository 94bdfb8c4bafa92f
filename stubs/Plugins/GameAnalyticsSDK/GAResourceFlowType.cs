// Stands in for GameAnalyticsSDK.GAResourceFlowType: whether a resource event gains or spends.
namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType
	{
		Source,
		Sink,
	}
}
