// Stand-in for UnityEngine.SceneManagement.SceneManager: scenes are built in code by builders the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		class Entry
		{
			public int buildIndex;
			public string name;
			public Action build;
		}

		static readonly List<Entry> scenes = new List<Entry>();
		/// <summary>
		/// Before any load, the active scene's name is null in this stub, whereas a running Unity
		/// game always has an active scene.
		/// </summary>
		static Scene active = new Scene(null);
		static Entry pending;

		public static void RegisterScene(int buildIndex, string name, Action build)
		{
			scenes.RemoveAll(e => e.buildIndex == buildIndex);
			scenes.Add(new Entry { buildIndex = buildIndex, name = name, build = build });
		}

		public static Scene GetActiveScene()
		{
			return active;
		}

		public static void LoadScene(string sceneName)
		{
			pending = scenes.Find(e => e.name == sceneName);
			if (pending == null)
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			pending = scenes.Find(e => e.buildIndex == sceneBuildIndex);
			if (pending == null)
				Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
		}

		internal static void LoadPending()
		{
			if (pending == null)
				return;
			var scene = pending;
			pending = null;
			Engine.DestroyAllExcept(go => go.dontDestroyOnLoad);
			active = new Scene(scene.name);
			Time.levelLoadTime = Time.time;
			scene.build();
			Engine.SendToAll("OnLevelWasLoaded", scene.buildIndex);
		}

		internal static void Clear()
		{
			active = new Scene(null);
			pending = null;
		}
	}
}
