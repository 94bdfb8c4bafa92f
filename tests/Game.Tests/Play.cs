using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, with a save folder of its own, and drives it with the host's commands.</summary>
public sealed class Play : IDisposable
{
	public readonly string DataFolder;
	private readonly StringWriter output = new StringWriter();
	private readonly GameHost host;

	public Play(string dataFolder = null)
	{
		Engine.Reset();
		DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		host = new GameHost(output);
		host.Start(DataFolder);
	}

	/// <summary>Runs host commands, one a line ("wait 2", "click Play"), and answers what they printed.</summary>
	public string Do(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string command in commands)
		{
			host.Execute(command);
		}
		return output.ToString().Substring(start);
	}

	/// <summary>Holds the CPU of the match in play still, so that only the goals a test scores count.</summary>
	public static void HoldCPU()
	{
		((Behaviour)UnityEngine.Object.FindObjectOfType(typeof(AI))).enabled = false;
	}

	/// <summary>What the game printed while the commands ran.</summary>
	public string Printed(params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			Do(commands);
		}
		finally
		{
			Console.SetOut(console);
		}
		return printed.ToString();
	}

	public string Screen
	{
		get { return host.Screen(); }
	}

	public string Output
	{
		get { return output.ToString(); }
	}

	public void Dispose()
	{
		Engine.Reset();
	}
}
