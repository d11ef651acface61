// The start: does Unity's part of a run (data folder, scenes and their root objects, input, the player loop).
using System;
using UnityEngine;

public static class HostProgram
{
	public static int Main(string[] args)
	{
		Application.logMessageReceived += (condition, stackTrace, type) => Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
		Console.WriteLine("The game's start is not in the build yet.");
		return 0;
	}
}
