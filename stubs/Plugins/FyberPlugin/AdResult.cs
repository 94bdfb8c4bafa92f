// Stands in for FyberPlugin.AdResult: how a shown ad ended.
namespace FyberPlugin
{
	public class AdResult
	{
		internal AdResult(AdFormat adFormat, string message)
		{
			AdFormat = adFormat;
			Message = message;
		}

		public AdFormat AdFormat { get; private set; }

		public string Message { get; private set; }
	}
}
