/*
 * Orders severity from Undefined (0) to Critical (5), so values compare numerically.
 */
namespace GameAnalyticsSDK
{
	public enum GAErrorSeverity
	{
		Undefined = 0,
		Debug = 1,
		Info = 2,
		Warning = 3,
		Error = 4,
		Critical = 5,
	}
}
