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
		SceneManager.RegisterScene(1, "Loader Scene", AddCamera);
		SceneManager.RegisterScene(2, "Menu Scene", AddCamera);
		SceneManager.RegisterScene(3, "Main Scene", () => { AddCamera(); MatchScene.Build(); });
	}

	/// <summary>Every scene has its own main camera, which the canvas is set to on each load.</summary>
	private static void AddCamera()
	{
		new GameObject("Main Camera").AddComponent<Camera>().tag = "MainCamera";
	}

	/// <summary>The boot scene: the managers, the blackboard pointed at the config server's files, then the save.</summary>
	private static void BuildBoot()
	{
		AddCamera();
		foreach (Type manager in new[] { typeof(InternetManager), typeof(SoundManager), typeof(InputManager), typeof(SingletonAlertManager),
			typeof(SingletonGamePadController), typeof(AdsManager), typeof(SingletonVideoAdsManager), typeof(SingletonInAppManager),
			typeof(SingletonAnalyticsManager), typeof(SingletonCurrencyManager), typeof(SingletonEngagementManager) })
		{
			new GameObject(manager.Name).AddComponent(manager);
		}
		GameObject managers = new GameObject("Managers");
		managers.SetActive(false);
		managers.AddComponent<GameApp>();
		managers.AddComponent<Blackboard>().serverURL = new Uri(Path.Combine(ServerFolder, "ServerData.txt")).AbsoluteUri;
		managers.SetActive(true);
	}
}
