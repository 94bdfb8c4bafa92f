// Stand-in for UnityEngine.AndroidJavaObject: there is no Java VM; calls answer empty values.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		internal AndroidJavaObject()
		{
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return Empty<ReturnType>();
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return Empty<ReturnType>();
		}

		static ReturnType Empty<ReturnType>()
		{
			// No Java runs: strings return empty, objects blank instances, all else default.
			if (typeof(ReturnType) == typeof(string))
				return (ReturnType)(object)"";
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(ReturnType)))
				return (ReturnType)(object)new AndroidJavaObject();
			return default(ReturnType);
		}

		public void Dispose()
		{
		}
	}
}
