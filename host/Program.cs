// The start: plays the engine's host part on a console, as a device would run the game.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = "save";
		for (int i = 0; i < args.Length - 1; i++)
		{
			if (args[i] == "--data")
			{
				data = args[i + 1];
			}
		}
		GameHost host = new GameHost(Console.Out);
		host.Start(data);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			host.Execute(line);
		}
		host.Flush();
		return 0;
	}
}
