namespace ElmeNex.Core.Utils
{
	/// <summary>
	/// Singleton kept across scene loads. A second copy destroys itself.
	/// </summary>
	public class PersistentSingleton<T> : Singleton<T> where T : PersistentSingleton<T>
	{
		protected PersistentSingleton()
		{
		}

		protected override void OnInstanceResolved()
		{
			DontDestroyOnLoad(gameObject);
		}

		private void OnEnable()
		{
			if (m_instance == null)
			{
				m_instance = (T)this;
				OnInstanceResolved();
			}
			else if (m_instance != this)
			{
				Destroy(gameObject);
			}
		}
	}
}
