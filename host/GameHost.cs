// The engine's host part: registers the scenes, runs frames, feeds input and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameHost
{
	private readonly TextWriter output;
	private string lastScreen;
	private int printIn;

	public GameHost(TextWriter output)
	{
		this.output = output;
	}

	public void Start(string dataFolder)
	{
		Directory.CreateDirectory(dataFolder);
		Application.persistentDataPath = Path.GetFullPath(dataFolder);
		Scenes.Register();
		SceneManager.LoadScene(0);
		Frames(1);
	}

	public void Execute(string line)
	{
		string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		string name = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
		case "wait":
			Wait(float.Parse(name, CultureInfo.InvariantCulture));
			return;
		case "click":
			Act(name, typeof(Button), go => go.GetComponent<Button>().Press());
			break;
		case "press":
			Hold(name, true);
			break;
		case "release":
			Hold(name, false);
			break;
		case "type":
			Act(name, typeof(InputField), go => go.GetComponent<InputField>().Type(words.Length > 2 ? words[2] : ""));
			break;
		case "screen":
			output.Write(Screen());
			return;
		default:
			output.WriteLine("unknown command: " + line);
			return;
		}
		Frames(1);
	}

	public void Wait(float seconds)
	{
		Frames(Mathf.Max(1, Mathf.RoundToInt(seconds / Time.fixedDeltaTime)));
	}

	/// <summary>Runs frames; a window or popup that changed is printed two frames later, once it is shown (a window without an
	/// entry animation ends its show a frame after its scripts start).</summary>
	private void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Frame();
			if (printIn > 0 && --printIn == 0)
			{
				output.Write(Screen());
			}
			string screen = WindowName();
			if (screen != lastScreen)
			{
				printIn = 2;
			}
			lastScreen = screen;
		}
	}

	/// <summary>Prints the screen if it changed and was not printed yet.</summary>
	public void Flush()
	{
		if (printIn > 0)
		{
			printIn = 0;
			output.Write(Screen());
		}
	}

	private static string WindowName()
	{
		if (!Singleton<WindowManager>.IsInstanceValid || Singleton<WindowManager>.Instance.CurrentWindow == null)
		{
			return "";
		}
		WindowManager windows = Singleton<WindowManager>.Instance;
		return windows.CurrentWindow.WindowId + (windows.CurrentPopup != null ? " + " + windows.CurrentPopup.WindowId : "");
	}

	public string Screen()
	{
		StringBuilder screen = new StringBuilder("== " + WindowName() + " ==\n");
		foreach (GameObject root in GameObject.GetRootObjects())
		{
			Describe(root.transform, screen);
		}
		return screen.ToString();
	}

	private static void Describe(Transform transform, StringBuilder screen)
	{
		if (!transform.gameObject.activeSelf)
		{
			return;
		}
		Text text = transform.GetComponent<Text>();
		if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
		{
			screen.Append("  ").Append(transform.name).Append(": ").Append(text.text.Replace("\n", " ")).Append('\n');
		}
		if (transform.GetComponent<Button>() != null)
		{
			screen.Append("  [").Append(transform.name).Append("]\n");
		}
		InputField input = transform.GetComponent<InputField>();
		if (input != null)
		{
			screen.Append("  <").Append(transform.name).Append(": ").Append(input.text).Append(">\n");
		}
		for (int i = 0; i < transform.childCount; i++)
		{
			Describe(transform.GetChild(i), screen);
		}
	}

	private void Hold(string name, bool down)
	{
		GameObject control = Find(name, typeof(EventTrigger));
		if (control == null)
		{
			output.WriteLine("nothing to EventTrigger named " + name);
		}
		else if (down)
		{
			control.GetComponent<EventTrigger>().OnPointerDown();
		}
		else
		{
			control.GetComponent<EventTrigger>().OnPointerUp();
		}
	}

	private void Act(string name, Type type, Action<GameObject> action)
	{
		GameObject target = Find(name, type);
		if (target == null)
		{
			output.WriteLine("nothing to " + type.Name + " named " + name);
			return;
		}
		action(target);
	}

	/// <summary>The last active object in hierarchy order with that name or path and that component: what is drawn on top.
	/// "NAME#N" picks the N-th of them instead, for the elements a list makes from one prefab. While a popup is open, it takes
	/// the touches: only its objects are found.</summary>
	public static GameObject Find(string name, Type type)
	{
		List<GameObject> found = new List<GameObject>();
		int hash = name.LastIndexOf('#');
		int index = hash > 0 ? int.Parse(name.Substring(hash + 1)) : 0;
		name = hash > 0 ? name.Substring(0, hash) : name;
		PopupWindow popup = Singleton<WindowManager>.IsInstanceValid ? Singleton<WindowManager>.Instance.CurrentPopup : null;
		foreach (GameObject root in popup != null ? new[] { popup.GameObject } : GameObject.GetRootObjects())
		{
			Search(root.transform, "", name, type, found);
		}
		if (found.Count == 0 || index > found.Count)
		{
			return null;
		}
		return index > 0 ? found[index - 1] : found[found.Count - 1];
	}

	private static void Search(Transform transform, string path, string name, Type type, List<GameObject> found)
	{
		if (!transform.gameObject.activeSelf)
		{
			return;
		}
		path = path.Length == 0 ? transform.name : path + "/" + transform.name;
		if ((transform.name == name || path.EndsWith("/" + name)) && transform.GetComponent(type) != null)
		{
			found.Add(transform.gameObject);
		}
		for (int i = 0; i < transform.childCount; i++)
		{
			Search(transform.GetChild(i), path, name, type, found);
		}
	}
}
