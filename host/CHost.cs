using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: names the resource and PlayerPrefs folders, registers the scenes and prefabs, loads
/// "lobby" and runs the frame loop on the commands read from standard input, one a line.
/// Arguments: [--prefs FOLDER] (default: a fresh temporary folder), [--desktop] (the desktop player instead of the
/// Android player, for the rows that only other platforms offer).
/// </summary>
public static class CHost
{
	// where `screen` writes (standard output; a test that runs the host in its own process may point it elsewhere)
	public static TextWriter Output = Console.Out;

	public static int Main(string[] args)
	{
		Start(args);
		string line;
		while (!EngineHost.QuitRequested && (line = Console.In.ReadLine()) != null)
			if (!Command(line))
				break;
		EngineHost.Quit();
		return 0;
	}

	// The engine's part of the app's start: folders, scenes and prefabs, then the first scene.
	public static void Start(string[] args)
	{
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length)
				EngineHost.PrefsFolder = args[++i];
			else if (args[i] == "--desktop")
				EngineHost.Platform = RuntimePlatform.WindowsPlayer;
		}
		Directory.CreateDirectory(EngineHost.PrefsFolder);
		EngineHost.ResourcesFolder = FindResources();
		EngineHost.SetScreen(960, 640);
		CHostScenes.Register();

		Application.LoadLevel("lobby");
		EngineHost.Frame();
	}

	// Runs one command line; false when the run ends (quit, or the app ended itself).
	public static bool Command(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0])
		{
			case "":
				break;
			case "click":
				string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				float x = float.Parse(xy[0], CultureInfo.InvariantCulture);
				float y = float.Parse(xy[1], CultureInfo.InvariantCulture);
				EngineHost.MouseDown(x, y);
				EngineHost.Frame();
				EngineHost.MouseUp(x, y);
				EngineHost.Frame();
				break;
			case "down":
			case "up":
				string[] at = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (words[0] == "down")
					EngineHost.MouseDown(float.Parse(at[0], CultureInfo.InvariantCulture), float.Parse(at[1], CultureInfo.InvariantCulture));
				else
					EngineHost.MouseUp(float.Parse(at[0], CultureInfo.InvariantCulture), float.Parse(at[1], CultureInfo.InvariantCulture));
				EngineHost.Frame();
				break;
			case "drag":
				string[] p = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				float x1 = float.Parse(p[0], CultureInfo.InvariantCulture), y1 = float.Parse(p[1], CultureInfo.InvariantCulture);
				float x2 = float.Parse(p[2], CultureInfo.InvariantCulture), y2 = float.Parse(p[3], CultureInfo.InvariantCulture);
				EngineHost.MouseDown(x1, y1);
				EngineHost.Frame();
				for (int i = 1; i <= 10; i++)
				{
					EngineHost.MouseMove(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10);
					EngineHost.Frame();
				}
				EngineHost.MouseUp(x2, y2);
				EngineHost.Frame();
				break;
			case "type":
				EngineHost.TypeText(arg);
				EngineHost.Frame();
				break;
			case "key":
				// the Android back key goes to the activity, which tells the game
				if (arg == "back")
					JNI.PressBack();
				else
					EngineHost.Key(arg);
				Frames(1);
				break;
			case "network":
				JNI.SwitchNetwork(arg);
				Frames(1);
				break;
			case "wait":
				int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
				Frames((int)Math.Ceiling(double.Parse(arg, CultureInfo.InvariantCulture) * rate));
				break;
			case "frames":
				Frames(int.Parse(arg, CultureInfo.InvariantCulture));
				break;
			case "screen":
				foreach (EngineHost.DrawItem item in EngineHost.LastFrame)
				{
					string what = item.Texture != null ? "texture " + item.Texture : "text \"" + (item.Text ?? string.Empty).Replace("\n", "\\n") + "\"";
					Output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4}", what, item.Rect.x, item.Rect.y, item.Rect.width, item.Rect.height));
				}
				Output.WriteLine("end");
				Output.Flush();
				break;
			case "quit":
				return false;
			default:
				Output.WriteLine("unknown command: " + line);
				break;
		}
		// the app ended itself (the device's exit): the run ends as quitting the app would
		return !EngineHost.QuitRequested;
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count && !EngineHost.QuitRequested; i++)
			EngineHost.Frame();
	}

	// src/Resources, looked up from the working folder and from the program's folder upwards.
	static string FindResources()
	{
		foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
		{
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
			{
				string path = Path.Combine(dir.FullName, "src", "Resources");
				if (Directory.Exists(path))
					return path;
			}
		}
		throw new DirectoryNotFoundException("src/Resources");
	}
}
