using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

public class HostTests
{
	// Runs the host (built beside the tests) on a script from the repository root; returns what each `screen` listed.
	static List<string> RunHost(string prefs, string script, [CallerFilePath] string here = "")
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet");
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		info.ArgumentList.Add("--prefs");
		info.ArgumentList.Add(prefs);
		info.WorkingDirectory = Path.GetDirectoryName(Path.GetDirectoryName(here));
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		List<string> screens = new List<string>();
		using (Process host = Process.Start(info))
		{
			host.ErrorDataReceived += delegate { };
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
}
