using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// The jobs of the phone: the Android back key, the network switch and the Game scene's admin panel, through the host.
// never beside another test's server stand-ins
[Collection("Servers")]
public class PhoneTests
{
	[Fact]
	public void BackKey_OpensTheExitDialog_NoClosesIt_AndYesEndsTheRun()
	{
		// back, No; back again (the dialog opens again once closed), Yes: the commands after it are not run
		List<string> screens = HostTests.RunHostFromMainPage("key back\nwait 1\nscreen\nclick 600 350\nwait 1\nscreen\n"
			+ "key back\nwait 1\nscreen\nclick 360 350\nwait 1\nscreen\nquit\n");
		Assert.Equal(3, screens.Count);
		Assert.Contains("text \"Quit the game?\"", screens[0]);
		Assert.DoesNotContain("Quit the game?", screens[1]);
		Assert.Contains("texture lobby_menu_single ", screens[1]);
		Assert.Contains("text \"Quit the game?\"", screens[2]);
	}

	[Fact]
	public void AdminPanel_SetTumo_GivesTheLocalSeatItsNextDraw()
	{
		// single; the admin toggle, "joong", "Set Tumo"; the panel closed, then a few turns
		List<string> lines = new List<string>();
		List<string> screens = HostTests.RunHostFromMainPage("click 480 309\nwait 8\nclick 28 104\nclick 493 500\nclick 623 525\nscreen\n"
			+ "click 28 104\nwait 40\nquit\n", lines);
		Assert.Contains("text \"Set Tumo(MJTT_CHUN)\"", screens[0]);

		// the server's draws are told in order: the first one that the server makes after the command goes to the seat
		string log = string.Join("\n", lines);
		string uid = Regex.Match(log, @"\*\* UID:(\d+) ").Groups[1].Value;
		int command = log.IndexOf("SET SET_TUMOTILE");
		Assert.True(command > 0);
		int drawsBefore = Regex.Matches(log.Substring(0, command), @"SERVER STATE MJSS_GUK_DRAW\n").Count;
		MatchCollection draws = Regex.Matches(log, @"\*\* UID:\d+ ACTION_GUK_DRAW \*\* player:(\d), index:\d+, type:(\w+)");
		int mine = int.Parse(Regex.Match(log, @"(\d) player\(uid " + uid + @"\)").Groups[1].Value);
		string next = null;
		for (int i = drawsBefore; i < draws.Count && next == null; i++)
			if (int.Parse(draws[i].Groups[1].Value) == mine)
				next = draws[i].Groups[2].Value;
		Assert.Equal("MJTT_CHUN", next);
	}

	[Fact]
	public void NetworkSwitch_LogsOutALoggedInPlayer()
	{
		// guest login (my info → login choice → guest; my info then refuses the guest: OK), then the phone goes to 3G
		string data = Path.Combine(Path.GetTempPath(), "phone-test-" + Guid.NewGuid().ToString("N"));
		try
		{
			List<string> screens;
			using (CStandInServers servers = CStandInServers.Start(data))
				screens = HostTests.RunHostFromMainPage("click 720 603\nwait 1\nclick 149 286\nwait 3\nclick 600 350\nwait 1\nscreen\n"
					+ "network 3g\nwait 1\nscreen\nquit\n");
			Assert.Equal(2, screens.Count);
			Assert.Contains("text \"Welcome, Guest", screens[0]);
			Assert.Contains("text \"Disconnected: the network is unstable.\"", screens[1]);
			Assert.Contains("text \"Welcome\"", screens[1]);
		}
		finally
		{
			if (Directory.Exists(data))
				Directory.Delete(data, true);
		}
	}
}
