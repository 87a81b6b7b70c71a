// The start: builds the scene, runs GameState's start-up through the engine stand-in's frame loop,
// then reads commands from standard input and prints what is on screen after each:
//   click <shown text> | hold <key> <seconds> | wait <seconds> | quit
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const float FrameTime = 1f / 60f;

	public static void Main()
	{
		Scene scene = Scene.Build();
		Run(2f);
		Print(scene);
		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ');
			if (words[0] == "quit") break;
			if (words[0] == "click")
			{
				string text = line.Trim().Substring(5).Trim();
				if (!scene.Click(text)) Console.WriteLine("Nothing to click: " + text);
				Run(0.1f);
			}
			else if (words[0] == "hold" && words.Length == 3)
			{
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
				Host.HoldKey(key);
				Run(float.Parse(words[2], CultureInfo.InvariantCulture));
				Host.ReleaseKey(key);
				Run(FrameTime);
			}
			else if (words[0] == "wait" && words.Length == 2)
				Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			else
			{
				Console.WriteLine("Commands: click <text> | hold <key> <seconds> | wait <seconds> | quit");
				continue;
			}
			Print(scene);
		}
		if (Host.quitRequested) Console.WriteLine("Application quit.");
	}

	// Frames paced in real time, so the news request has time to arrive.
	static void Run(float seconds)
	{
		float end = Time.time + seconds - FrameTime * 0.5f;
		while (Time.time < end && !Host.quitRequested)
		{
			Host.Step(FrameTime);
			System.Threading.Thread.Sleep(16);
		}
	}

	static void Print(Scene scene)
	{
		Console.WriteLine("---- screen at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s");
		Console.Write(scene.Screen());
		Console.WriteLine("----");
	}
}
