using System;
using DebugTools;
using ElmeNex.Core.Data;
using ElmeNex.Core.SaveGame;
using ElmeNex.Core.Utils;
using UnityEngine.Events;

namespace ElmeNex.Core.App
{
	/// <summary>
	/// The app: loads the saved game at start and hands it to the Blackboard, saves it and starts
	/// it anew on request, and raises OnHackerEvent when a crypted value was changed in memory.
	/// config is the game's AppConfig, as the boot scene sets it; the app stays across scene loads.
	/// </summary>
	public class GameApp : PersistentSingleton<GameApp>
	{
		public AppConfig config = new HeadSoccerConfig();

		public UnityEvent OnHackerEvent = new UnityEvent();

		private UserManager m_userMgr;

		public AppConfig AppConfig
		{
			get { return config; }
		}

		public UserManager UserMgr
		{
			get { return m_userMgr; }
		}

		private void Awake()
		{
			CryptedDataMonitor.OnTamperDetected += OnTamperDetected;
		}

		private void Start()
		{
			m_userMgr = new UserManager(config);
			m_userMgr.Load();
			Singleton<Blackboard>.Instance.OnNew();
		}

		public void RequestSaveGame()
		{
			bool success = true;
			try
			{
				m_userMgr.Save();
			}
			catch (Exception e)
			{
				Debugger.LogError("The game could not be saved: " + e.Message);
				success = false;
			}
			Singleton<Blackboard>.Instance.DidSaveProgress(success);
		}

		public void RequestNewGame()
		{
			m_userMgr.New();
			Singleton<Blackboard>.Instance.OnNew();
		}

		protected override void OnDestroy()
		{
			CryptedDataMonitor.OnTamperDetected -= OnTamperDetected;
			base.OnDestroy();
		}

		private void OnTamperDetected()
		{
			OnHackerEvent.Invoke();
		}
	}
}
