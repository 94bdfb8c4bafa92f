using System;
using DebugTools;
using ElmeNex.Core.App;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.SaveGame.Data;

namespace ElmeNex.Core.SaveGame
{
	/// <summary>
	/// Holds the current user and its slot: loads them at start, saves them, or starts them anew.
	/// </summary>
	public class UserManager
	{
		private const string USER_CONTEXT = "user";
		private const string SLOT_CONTEXT = "slot";

		private readonly AppConfig m_config;
		private readonly SaveGameStorage m_storage = new SaveGameStorage();
		private UserData m_currentUser;

		public UserManager(AppConfig config)
		{
			m_config = config;
		}

		public UserData GetCurrentUser
		{
			get { return m_currentUser; }
		}

		/// <summary>
		/// Loads the saved user and slot. Without a save, or with a damaged one, a new user and
		/// slot start with their defaults.
		/// </summary>
		public void Load()
		{
			try
			{
				UserData user = m_config.CreateUser();
				m_storage.Load(user, USER_CONTEXT);
				user.CurrentSlot = user.NewSlot();
				m_storage.Load(user.CurrentSlot, SLOT_CONTEXT);
				m_currentUser = user;
			}
			catch (NoDataException)
			{
				Debugger.LogInfo("No saved game found, starting a new one.");
				StartNew();
			}
			catch (Exception e)
			{
				Debugger.LogError("The saved game could not be read, starting a new one: " + e.Message);
				StartNew();
			}
		}

		public void Save()
		{
			m_storage.Save(m_currentUser, USER_CONTEXT);
			m_storage.Save(m_currentUser.CurrentSlot, SLOT_CONTEXT);
		}

		/// <summary>
		/// Deletes the saved game and starts a new user and slot.
		/// </summary>
		public void New()
		{
			m_storage.Delete(USER_CONTEXT);
			m_storage.Delete(SLOT_CONTEXT);
			StartNew();
		}

		private void StartNew()
		{
			m_currentUser = m_config.CreateUser();
			m_currentUser.CurrentSlot = m_currentUser.NewSlot();
		}
	}
}
