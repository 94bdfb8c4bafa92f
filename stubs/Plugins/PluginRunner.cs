// Stands in for the native side of the plug-ins: delivers their callbacks after a moment of simulated time.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

internal class PluginRunner : MonoBehaviour
{
	private static PluginRunner instance;

	public static void Later(float seconds, Action callback)
	{
		Instance.StartCoroutine(Deliver(seconds, callback));
	}

	/// <summary>
	/// Calls a method by name on the scripts of the named object, as a native plug-in's message does.
	/// </summary>
	public static void SendNativeMessage(string objectName, string methodName, string message)
	{
		foreach (MonoBehaviour script in GameObject.Find(objectName).GetComponents<MonoBehaviour>())
		{
			MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(string) }, null);
			if (method != null)
			{
				method.Invoke(script, new object[] { message });
			}
		}
	}

	private static PluginRunner Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject runner = new GameObject("PluginRunner");
				DontDestroyOnLoad(runner);
				instance = runner.AddComponent<PluginRunner>();
			}
			return instance;
		}
	}

	private static IEnumerator Deliver(float seconds, Action callback)
	{
		yield return new WaitForSeconds(seconds);
		callback();
	}
}
