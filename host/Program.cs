// The start: does Unity's part of a run. It sets the data folder, registers the scenes with their
// root objects, launches the first scene, feeds input from standard input and runs the player loop.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class HostProgram
{
	const string Usage = "usage: dotnet run --project host [-- [--data DIR] [--frames N] [--idle N] [--no-server] [--test] | --server]\n" +
		"input lines: tap X Y | drag X1 Y1 X2 Y2 | press X Y FRAMES | click NAME[#N] | click PATH/END[#N] | type NAME TEXT | key KEYCODE | wait FRAMES | quit";

	public static int Main(string[] args)
	{
		int maxFrames = int.MaxValue;
		int idleFrames = 300;
		bool startServer = true;
		// Each option that takes a value reads the next argument through ++i, so "--frames 100"
		// uses two entries; an option given last without its value throws
		// IndexOutOfRangeException.
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--data":
					Application.persistentDataPath = args[++i];
					break;
				case "--frames":
					maxFrames = int.Parse(args[++i]);
					break;
				case "--idle":
					idleFrames = int.Parse(args[++i]);
					break;
				case "--no-server":
					startServer = false;
					break;
				case "--server":
					return Serve();
				case "--test":
					// The game server's test mode: the settings show the test tools.
					GameServerStandIn.LocalGameServer.TestMode = true;
					break;
				default:
					Console.Error.WriteLine(Usage);
					return 2;
			}
		}
		Application.logMessageReceived += (condition, stackTrace, type) =>
			Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition + (type == LogType.Exception ? "\n" + stackTrace : string.Empty));

		var commands = new BlockingCollection<string>();
		// ReadLine blocks, so standard input is read on its own thread and the player loop keeps
		// running frames while no line has come; CompleteAdding marks the end of input so the loop
		// can start counting idle frames.
		var reader = new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				commands.Add(line);
			}
			commands.CompleteAdding();
		}) { IsBackground = true };
		reader.Start();

		if (startServer)
		{
			GameServerStandIn.LocalGameServer.Start(GameServerStandIn.LocalGameServer.DefaultPort);
		}
		Scenes.Register();
		Player.Launch();
		int frames = 0;
		int idle = 0;
		// A queued command runs before any plain frame and resets the idle count; continue skips
		// the extra frame because Execute already ran its own. Idle frames count only after input
		// has ended: with the default 300, the loop runs 300 more frames and breaks at the 301st
		// check.
		while (!Player.QuitRequested && frames < maxFrames)
		{
			if (commands.TryTake(out string command))
			{
				// Only wait is capped by the frames left; a drag can still run past maxFrames by a
				// few frames.
				frames += Execute(command.Trim(), maxFrames - frames);
				idle = 0;
				continue;
			}
			if (commands.IsCompleted && ++idle > idleFrames)
			{
				break;
			}
			Player.Frame();
			frames++;
		}
		if (!Player.QuitRequested)
		{
			Application.Quit();
		}
		GameServerStandIn.LocalGameServer.Stop();
		return 0;
	}

	/// <summary>Runs only the stand-in game server, for games started with --no-server, until its input ends.</summary>
	static int Serve()
	{
		GameServerStandIn.LocalGameServer.Start(GameServerStandIn.LocalGameServer.DefaultPort);
		Console.WriteLine("game server stand-in on " + GameServerStandIn.LocalGameServer.Url);
		while (Console.In.ReadLine() != null)
		{
		}
		GameServerStandIn.LocalGameServer.Stop();
		return 0;
	}

	/// <summary>Carries out one input line as a player would, running the frames it takes; returns them.</summary>
	static int Execute(string command, int framesLeft)
	{
		// A blank or all-space line splits to nothing and costs no frame.
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return 0;
		}
		// Invariant culture makes "1.5" parse the same on every locale.
		float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
		switch (words[0])
		{
			case "tap":
				// With zero steps Drag presses and releases at one point in 2 frames; "press 10 20
				// 30" holds for 32 frames and a drag takes 7.
				return HostInput.Drag(new Vector3(F(1), F(2)), new Vector3(F(1), F(2)), 0);
			case "press":
				return HostInput.Drag(new Vector3(F(1), F(2)), new Vector3(F(1), F(2)), int.Parse(words[3]));
			case "drag":
				return HostInput.Drag(new Vector3(F(1), F(2)), new Vector3(F(3), F(4)), 5);
			case "click":
				HostInput.Click(string.Join(" ", words.Skip(1)));
				Player.Frame();
				return 1;
			case "type":
				// Splitting into at most three parts keeps the spaces inside the typed text.
				string[] parts = command.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
				HostInput.Type(parts[1], parts.Length > 2 ? parts[2] : string.Empty);
				Player.Frame();
				return 1;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				Player.Frame();
				return 1;
			case "wait":
				return Player.Run(Math.Min(int.Parse(words[1]), framesLeft));
			case "quit":
				Application.Quit();
				return 0;
			default:
				Console.Error.WriteLine("unknown input: " + command + "\n" + Usage);
				return 0;
		}
	}
}
