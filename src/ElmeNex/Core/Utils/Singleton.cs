using UnityEngine;

namespace ElmeNex.Core.Utils
{
	/// <summary>
	/// Component reachable from anywhere through Instance: the one in the loaded objects, or a new
	/// GameObject holding it.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		protected static T m_instance;

		public static T Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = FindObjectOfType<T>();
					if (m_instance == null)
					{
						m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
					}
					(m_instance as Singleton<T>).OnInstanceResolved();
				}
				return m_instance;
			}
		}

		/// <summary>
		/// True when an instance is loaded. Never creates one, so it is safe while objects are
		/// being destroyed.
		/// </summary>
		public static bool IsInstanceValid
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = FindObjectOfType<T>();
				}
				return m_instance != null;
			}
		}

		protected virtual void OnInstanceResolved()
		{
		}

		protected virtual void OnDestroy()
		{
			if (m_instance == this)
			{
				m_instance = null;
			}
		}
	}
}
