// The scenes a device build would hold, built in code from the project's classes by build index.
using System;
using System.IO;
using ElmeNex.Core.App;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
	public static string ServerFolder = Path.Combine(AppContext.BaseDirectory, "server");

	public static void Register()
	{
		SceneManager.RegisterScene(0, "Boot Scene", BuildBoot);
		SceneManager.RegisterScene(1, "Loader Scene", () => { });
		SceneManager.RegisterScene(2, "Menu Scene", () => { });
		SceneManager.RegisterScene(3, "Main Scene", MatchScene.Build);
	}

	/// <summary>The boot scene: the persistent managers, the blackboard pointed at the config server's files, then the save.</summary>
	private static void BuildBoot()
	{
		GameObject managers = new GameObject("Managers");
		managers.SetActive(false);
		managers.AddComponent<GameApp>();
		managers.AddComponent<Blackboard>().serverURL = new Uri(Path.Combine(ServerFolder, "ServerData.txt")).AbsoluteUri;
		managers.SetActive(true);
	}
}
