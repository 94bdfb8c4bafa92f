// "Main Scene", the match, built in code from the project's classes.
using UnityEngine;

public static class MatchScene
{
	public static void Build()
	{
	}
}
