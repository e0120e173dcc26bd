/*
 * Three tests drive the game host with scripted input (clicks, waits, screen dumps, quit) and
 * check the dumped screens, the host's log and the saved preferences file. The tests that pick a
 * first-run language use a fresh temporary preferences folder and delete it in a finally block.
 * Being in the "Servers" collection keeps xUnit from running them in parallel with other tests of
 * that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Xunit;

// The lobby's jobs that need no server, run through the host as a user would (no server listens here).
[Collection("Servers")]
public class LobbyTests
{
	static string NewPrefs()
	{
		// The GUID's "N" form gives a unique name with no dashes, so no two runs share saved
		// settings.
		return Path.Combine(Path.GetTempPath(), "lobby-test-" + Guid.NewGuid().ToString("N"));
	}

	[Fact]
	public void Settings_DeviceChoicesAreKept_AndALanguageChangeReloadsTheLobbyInThatLanguage()
	{
		string prefs = NewPrefs();
		try
		{
			// English first run; settings: BGM slider at a quarter, SFX at three quarters, red tile backs, blue table, then Japanese
			List<string> log = new List<string>();
			// Runs as a first start, so the opening clicks pick English before the settings are
			// changed.
			List<string> first = HostTests.RunHost(prefs, "wait 3\nclick 480 417\nclick 480 545\nwait 2\nclick 916 40\nwait 1\n"
				+ "click 760 250\nclick 870 316\nclick 674 375\nclick 560 484\nclick 657 177\nwait 3\nscreen\nquit\n", log);
			Assert.Single(first);
			Assert.Contains("text \"ようこそ\"", first[0]);
			Assert.Contains("texture lobby_menu_multi ", first[0]);
			Assert.DoesNotContain("setup_device_", first[0]);
			HostTests.AssertResourcesLoaded(log);

			// The same folder is reused and the first-run language clicks are left out, so the
			// dialog's state shows what the first run saved.
			List<string> second = HostTests.RunHost(prefs, "wait 3\nclick 916 40\nwait 1\nscreen\nquit\n");
			Assert.Single(second);
			Assert.Contains("texture setup_device_language_btn_japan_over ", second[0]);
			Assert.Contains("texture setup_device_pae_btn_red_over 648 356 ", second[0]);
			Assert.Contains("texture setup_device_pae_btn_blue_over 534 465 ", second[0]);

			using (JsonDocument saved = JsonDocument.Parse(File.ReadAllText(Path.Combine(prefs, "PlayerPrefs.json"))))
			{
				JsonElement floats = saved.RootElement.GetProperty("Floats");
				// Precision 2 compares both values rounded to two decimals, so the slider value
				// set by the click must round to 0.25, and the other to 0.74.
				Assert.Equal(0.25, floats.GetProperty("bgm volume").GetDouble(), 2);
				Assert.Equal(0.74, floats.GetProperty("sfx volume").GetDouble(), 2);
			}
		}
		finally
		{
			if (Directory.Exists(prefs))
				Directory.Delete(prefs, true);
		}
	}

	[Fact]
	public void InfoDialogLinksTheWeb_AndOnlineMenusWithoutAServerEndInTheConnectionNotice()
	{
		List<string> log = new List<string>();
		// info, "Web to"; multi → login choice → cancel; store → guest login → notice → OK; my info → login choice
		List<string> screens = HostTests.RunHostFromMainPage("click 43 41\nwait 1\nscreen\nclick 360 367\nwait 1\n"
			+ "click 480 209\nwait 1\nscreen\nclick 596 506\nwait 1\n"
			+ "click 240 603\nwait 1\nclick 149 286\nwait 3\nscreen\nclick 480 350\nwait 1\nscreen\n"
			+ "click 720 603\nwait 1\nscreen\nquit\n", log);
		// Five dumps in order: info dialog, login choice, connection notice, lobby after OK, and
		// login choice again from my info.
		Assert.Equal(5, screens.Count);
		Assert.Contains("\\nVersion \"", screens[0]);
		Assert.Contains("text \"Web to\"", screens[0]);
		Assert.Contains("OpenURL http://mahjong-portal.example", log);

		Assert.Contains("texture ectLogin_button_demo_normal ", screens[1]);
		Assert.DoesNotContain("Developed by", screens[1]);

		Assert.Contains("text \"Cannot connect to the server.\"", screens[2]);
		Assert.DoesNotContain("ectLogin_button_demo_normal", screens[2]);

		Assert.Contains("texture lobby_menu_multi ", screens[3]);
		Assert.DoesNotContain("Cannot connect", screens[3]);

		Assert.Contains("texture ectLogin_button_demo_normal ", screens[4]);
		// Fails if any log line mentions an exception, even one the game caught and logged.
		Assert.DoesNotContain(log, line => line.Contains("Exception"));
		HostTests.AssertResourcesLoaded(log);
	}

	[Fact]
	public void Korean_GuestLoginWaitsForBothTerms_ThenFailsWithoutAServer()
	{
		string prefs = NewPrefs();
		List<string> log = new List<string>();
		try
		{
			// Korean first run; my info → guest → OK before the ticks, then both ticks and OK
			List<string> screens = HostTests.RunHost(prefs, "wait 3\nclick 480 316\nclick 480 545\nwait 2\nclick 720 603\nwait 1\n"
				+ "click 149 286\nwait 1\nclick 360 509\nwait 1\nscreen\nclick 200 250\nclick 200 433\nclick 360 509\nwait 3\nscreen\nquit\n", log);
			// The first dump comes after OK was pressed with no ticks, so the terms dialog must
			// still be open.
			Assert.Equal(2, screens.Count);
			Assert.Contains("text \"서비스 이용약관\"", screens[0]);
			Assert.Contains("text \"개인정보 보호정책\"", screens[0]);
			Assert.Contains("text \"동의합니다\"", screens[0]);
			// The OK before both ticks must not try to connect, so no notice appears yet.
			Assert.DoesNotContain("서버에 연결할 수 없습니다.", screens[0]);

			Assert.Contains("text \"서버에 연결할 수 없습니다.\"", screens[1]);
			Assert.DoesNotContain("서비스 이용약관", screens[1]);
			Assert.DoesNotContain(log, line => line.Contains("Exception"));
		}
		finally
		{
			if (Directory.Exists(prefs))
				Directory.Delete(prefs, true);
		}
	}
}
