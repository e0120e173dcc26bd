using System.Collections.Generic;
using Xunit;

// single play expects no message server (its start and end notices): never beside the server stand-ins
[Collection("Servers")]
public class SinglePlayTests
{
	[Fact]
	public void Single_WithTheTimerOn_TheTimePlaysTheLocalTurn_AndTheLobbyButtonLeaves()
	{
		// single, no input for 90 seconds (the timer is on by default), then lobby button and Yes
		List<string> lines = new List<string>();
		List<string> screens = HostTests.RunHostFromMainPage("click 480 309\nwait 90\nscreen\nclick 916 41\nwait 1\nclick 360 368\nwait 5\nscreen\nquit\n", lines);
		Assert.Equal(2, screens.Count);
		Assert.Contains("texture game_menu_button_TimeLimit_on_normal ", screens[0]);

		// with no tap, the local seat's discard comes from the time-over, which throws the drawn tile
		string[] drawnAndDiscarded = HostTests.FirstLocalDrawAndDiscard(lines);
		Assert.Equal(drawnAndDiscarded[0], drawnAndDiscarded[1]);

		Assert.Contains("texture lobby_menu_single ", screens[1]);
		Assert.DoesNotContain("game_menu_button_lobby_normal", screens[1]);
	}

	[Fact]
	public void Single_HelpShowsWhileItsButtonIsHeld_AndTheTimerSwitchTurnsOff()
	{
		List<string> screens = HostTests.RunHostFromMainPage("click 480 309\nwait 20\ndown 828 41\nframes 2\nscreen\nup 828 41\nframes 2\nscreen\n"
			+ "click 917 490\nwait 1\nscreen\nquit\n");
		Assert.Equal(3, screens.Count);
		Assert.Contains("text \"Riichi\"", screens[0]);
		Assert.DoesNotContain("text \"Riichi\"", screens[1]);
		Assert.Contains("texture game_menu_button_TimeLimit_on_normal ", screens[1]);
		Assert.Contains("texture game_menu_button_TimeLimit_off_normal ", screens[2]);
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
