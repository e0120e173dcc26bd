using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

// runs the game: never beside another test that runs it (the engine stand-in is static) or its server stand-ins
[Collection("Servers")]
public class HostTests
{
	// Runs the host (built beside the tests) on a script from the repository root; returns what each `screen` listed
	// (and the game's log lines in `log` when given).
	internal static List<string> RunHost(string prefs, string script, List<string> log = null, [CallerFilePath] string here = "")
	{
		List<string> screens = new List<string>();
		using (Process host = CHostRun.Start(prefs, here))
		{
			host.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs e)
			{
				if (log != null && e.Data != null)
					log.Add(e.Data);
			};
			host.BeginErrorReadLine();
			host.StandardInput.Write(script);
			host.StandardInput.Close();
			string screen = string.Empty;
			string line;
			while ((line = host.StandardOutput.ReadLine()) != null)
			{
				if (line == "end")
				{
					screens.Add(screen);
					screen = string.Empty;
				}
				else
					screen += line + "\n";
			}
			host.WaitForExit();
		}
		return screens;
	}

	static void AssertMainPage(string screen)
	{
		foreach (string texture in new string[] { "lobby_menu_multi", "lobby_menu_single", "lobby_menu_lecture",
			"lobby_button_login_normal", "lobby_button_setting_normal", "lobby_bottom_btn_item_normal", "lobby_bottom_btn_myinfo_normal" })
			Assert.Contains("texture " + texture + " ", screen);
		Assert.Contains("text \"Welcome\"", screen);
		Assert.DoesNotContain("language_menu_english", screen);
	}

	[Fact]
	public void Lobby_FirstRunAsksTheLanguage_SecondRunOpensTheMainPage()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "host-test-" + Guid.NewGuid().ToString("N"));
		try
		{
			// English label (row 3 of the language page), then OK
			List<string> first = RunHost(prefs, "wait 3\nscreen\nclick 480 417\nclick 480 545\nwait 2\nscreen\nquit\n");
			Assert.Equal(2, first.Count);
			Assert.Contains("texture language_menu_english ", first[0]);
			Assert.DoesNotContain("lobby_menu_multi", first[0]);
			AssertMainPage(first[1]);

			List<string> second = RunHost(prefs, "wait 3\nscreen\nquit\n");
			Assert.Single(second);
			AssertMainPage(second[0]);
		}
		finally
		{
			if (Directory.Exists(prefs))
				Directory.Delete(prefs, true);
		}
	}

	// A first run in a fresh prefs folder: answers the language page (English, OK), then runs the script from the lobby's main page.
	internal static List<string> RunHostFromMainPage(string script, List<string> log = null)
	{
		string prefs = Path.Combine(Path.GetTempPath(), "host-test-" + Guid.NewGuid().ToString("N"));
		try
		{
			return RunHost(prefs, "wait 3\nclick 480 417\nclick 480 545\nwait 2\n" + script, log);
		}
		finally
		{
			if (Directory.Exists(prefs))
				Directory.Delete(prefs, true);
		}
	}

	[Fact]
	public void Single_OpensTheGame_AndATappedHandTileIsDiscarded()
	{
		// single, then two taps on the sixth hand tile (raise, then discard) every half second until the first turn
		string script = "click 480 309\nwait 10\nscreen\n";
		for (int i = 0; i < 60; i++)
			script += "click 370 590\nwait 0.5\n";
		List<string> lines = new List<string>();
		List<string> screens = RunHostFromMainPage(script + "screen\nquit\n", lines);
		Assert.Equal(2, screens.Count);
		foreach (string texture in new string[] { "game_menu_button_help_normal", "game_menu_button_lobby_normal", "game_menu_button_TimeLimit_on_normal" })
			Assert.Contains("texture " + texture + " ", screens[0]);
		Assert.DoesNotContain("lobby_menu_single", screens[0]);

		// the hand tiles are 3D, not listed: the game's log tells the discard; on time-out the drawn tile would go
		string[] drawnAndDiscarded = FirstLocalDrawAndDiscard(lines);
		Assert.NotEqual(drawnAndDiscarded[0], drawnAndDiscarded[1]);
	}

	// From the game's log: the tile the local seat drew before its first discard, and the tile it discarded.
	internal static string[] FirstLocalDrawAndDiscard(List<string> lines)
	{
		string log = string.Join("\n", lines);
		string uid = Regex.Match(log, @"\*\* UID:(\d+) ").Groups[1].Value;
		Match discard = Regex.Match(log, @"(\d) player\(uid " + uid + @"\) sending discard \(tile: (\d+)\)");
		Assert.True(discard.Success);
		Match drawn = Regex.Match(log.Substring(0, discard.Index), @"ACTION_GUK_DRAWED \*\* player:" + discard.Groups[1].Value + @", index:(\d+),", RegexOptions.RightToLeft);
		Assert.True(drawn.Success);
		return new string[] { drawn.Groups[1].Value, discard.Groups[2].Value };
	}

	// No line of the game's log tells of a resource that the job loads and src/Resources or the host's prefabs lack.
	internal static void AssertResourcesLoaded(List<string> log)
	{
		Assert.DoesNotContain(log, line => Regex.IsMatch(line, "can't load|Can't Find (Texture )?File|Fail Resources Load"));
	}
}

// A host that takes its commands a part at a time, so that a test can act between the parts.
internal sealed class CHostRun : IDisposable
{
	Process m_host;
	public List<string> m_log = new List<string>();

	// The host built beside the tests, run from the repository root with its input and output redirected.
	internal static Process Start(string prefs, string here)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet");
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		info.ArgumentList.Add("--prefs");
		info.ArgumentList.Add(prefs);
		info.WorkingDirectory = Path.GetDirectoryName(Path.GetDirectoryName(here));
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		return Process.Start(info);
	}

	public CHostRun(string prefs, [CallerFilePath] string here = "")
	{
		m_host = Start(prefs, here);
		m_host.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs e)
		{
			if (e.Data != null)
				lock (m_log)
					m_log.Add(e.Data);
		};
		m_host.BeginErrorReadLine();
	}

	public string[] Log()
	{
		lock (m_log)
			return m_log.ToArray();
	}

	// Runs the commands, then lists the screen.
	public string Screen(string commands)
	{
		m_host.StandardInput.Write(commands + "screen\n");
		m_host.StandardInput.Flush();
		string screen = string.Empty, line;
		while ((line = m_host.StandardOutput.ReadLine()) != null && line != "end")
			screen += line + "\n";
		return screen;
	}

	public void Dispose()
	{
		m_host.StandardInput.Write("quit\n");
		m_host.StandardInput.Close();
		m_host.StandardOutput.ReadToEnd();
		m_host.WaitForExit();
		m_host.Dispose();
	}
}
