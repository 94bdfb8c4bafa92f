// Stand-in for UnityEngine.Application: paths, language, URLs and the loaded scene.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Application
	{
		static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			// Settable here, like systemLanguage below; both are read-only in Unity.
			set { dataPath = value; }
		}

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;

		public static string loadedLevelName
		{
			get { return SceneManager.GetActiveScene().name; }
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}
	}
}
