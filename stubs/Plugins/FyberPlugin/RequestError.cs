// Stands in for FyberPlugin.RequestError: a failed ad request (the stand-in's requests never fail).
namespace FyberPlugin
{
	public class RequestError
	{
		public string Description { get; private set; }
	}
}
