using UnityEngine;

namespace Facebook.Unity.Mobile.Android
{
	/// <summary>
	/// Android java class interface.
	/// </summary>
	internal interface IAndroidJavaClass
	{
		/// <summary>
		/// Calls a static method on the Android java class.
		/// </summary>
		/// <param name="methodName">method name</param>
		/// <param name="args">arguments</param>
		void CallStatic(string methodName, params object[] args);

		/// <summary>
		/// Calls a static method on the Android java class.
		/// </summary>
		/// <param name="methodName">method name</param>
		T CallStatic<T>(string methodName);
	}
}
