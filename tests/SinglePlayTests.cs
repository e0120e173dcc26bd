using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// single play expects no message server (its start and end notices): never beside the server stand-ins
[Collection("Servers")]
public class SinglePlayTests
{
	[Fact]
	public void Single_WithTheTimerOn_TheTimePlaysTheLocalTurn_AndTheLobbyButtonLeaves()
	{
		// single, no input for 90 seconds (the timer is on by default; a screen each 30 seconds, as a hand's result hides
		// the menu for a while), then lobby button and Yes
		List<string> lines = new List<string>();
		List<string> screens = HostTests.RunHostFromMainPage("click 480 309\nwait 30\nscreen\nwait 30\nscreen\nwait 30\nscreen\n"
			+ "click 916 41\nwait 1\nclick 360 368\nwait 5\nscreen\nquit\n", lines);
		Assert.Equal(4, screens.Count);
		Assert.Contains(screens.GetRange(0, 3), screen => screen.Contains("texture game_menu_button_TimeLimit_on_normal "));

		// with no tap, the local seat's discard comes from the time-over, which throws the drawn tile
		string[] drawnAndDiscarded = HostTests.FirstLocalDrawAndDiscard(lines);
		Assert.Equal(drawnAndDiscarded[0], drawnAndDiscarded[1]);

		Assert.Contains("texture lobby_menu_single ", screens[3]);
		Assert.DoesNotContain("game_menu_button_lobby_normal", screens[3]);
	}

	[Fact]
	public void Single_HelpShowsWhileItsButtonIsHeld_AndTheTimerSwitchTurnsOff()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "host-test-" + Guid.NewGuid().ToString("N"));
		try
		{
			using (CHostRun host = new CHostRun(prefs))
			{
				// single; a hand that ends at its first draw (nine kinds of terminals) shows its result over the menu for a while
				string screen = host.Screen("wait 3\nclick 480 417\nclick 480 545\nwait 2\nclick 480 309\nwait 20\n");
				for (int i = 0; i < 60 && !screen.Contains("texture game_menu_button_TimeLimit_on_normal "); i++)
					screen = host.Screen("wait 1\n");
				string held = host.Screen("down 828 41\nframes 2\n"), released = host.Screen("up 828 41\nframes 2\n");
				Assert.Contains("text \"Riichi\"", held);
				Assert.DoesNotContain("text \"Riichi\"", released);
				Assert.Contains("texture game_menu_button_TimeLimit_on_normal ", released);
				Assert.Contains("texture game_menu_button_TimeLimit_off_normal ", host.Screen("click 917 490\nwait 1\n"));
			}
		}
		finally
		{
			if (Directory.Exists(prefs))
				Directory.Delete(prefs, true);
		}
	}

	[Fact]
	public void Single_WithNoInput_TheTimerPlaysToTheFinalResult_WhoseExitLeavesForTheLobby()
	{
		// a game lasts 20 to 50 minutes of play: a screen each minute for 75 minutes, then the final result's exit
		string script = "click 480 309\n";
		for (int i = 0; i < 75; i++)
			script += "wait 60\nscreen\n";
		List<string> log = new List<string>();
		List<string> screens = HostTests.RunHostFromMainPage(script + "click 580 596\nwait 5\nscreen\nquit\n", log);
		Assert.Equal(76, screens.Count);
		int first = screens.FindIndex(s => s.Contains("texture fresult_curtain "));
		Assert.True(first > 0);
		Assert.Contains("texture game_menu_button_lobby_normal ", screens[0]);
		Assert.Contains("texture fresult_uibg ", screens[first]);
		Assert.Contains("texture fresult_curtain ", screens[74]);

		Assert.Contains("texture lobby_menu_single ", screens[75]);
		Assert.DoesNotContain("fresult_", screens[75]);
		Assert.DoesNotContain("game_menu_button_lobby_normal", screens[75]);
		HostTests.AssertResourcesLoaded(log);
	}
}
