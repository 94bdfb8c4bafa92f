// Stands in for Com.Google.Android.Gms.Common.Api.Status: the status a Google Play services result carries.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}
}
