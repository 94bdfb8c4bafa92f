// Stands in for FyberPlugin.Fyber (the rewarded-video SDK's start): prints the start.
using UnityEngine;

namespace FyberPlugin
{
	/// <summary>
	/// Start only logs here, while the real SDK starts natively.
	/// </summary>
	public sealed class Fyber
	{
		private readonly string appId;
		private string securityToken;

		private Fyber(string appId)
		{
			this.appId = appId;
		}

		public static Fyber With(string appId)
		{
			return new Fyber(appId);
		}

		public Fyber WithSecurityToken(string securityToken)
		{
			this.securityToken = securityToken;
			return this;
		}

		public void Start()
		{
			Debug.Log("Fyber: started " + appId + (securityToken != null ? " with a security token" : ""));
		}
	}
}
