using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// Settings, my info, records and the lobby-entry notices of a logged-in account, through the host against the
// server stand-ins (started in-process on a fresh data folder).
[Collection("Servers")]
public class SettingsTests
{
	// first run, English: the lobby's main page
	const string MAIN_PAGE = "wait 3\nclick 480 417\nclick 480 545\nwait 2\n";
	// my info → login choice → account → name and password → log in: my info opens
	const string LOGIN = "click 720 603\nwait 1\nclick 371 286\nwait 1\nclick 550 230\ntype alice\nclick 550 295\ntype pw1234\nclick 485 456\nwait 3\n";
	// my info's OK, then the settings
	const string SETTINGS = "click 635 493\nwait 1\nclick 916 40\nwait 1\n";

	/// <summary>
	/// Only a path; Delete tolerates it never having been created.
	/// </summary>
	static string NewFolder()
	{
		return Path.Combine(Path.GetTempPath(), "set-test-" + Guid.NewGuid().ToString("N"));
	}

	/// <summary>
	/// Missing folders are skipped so the finally blocks never throw over a folder nothing wrote.
	/// </summary>
	static void Delete(params string[] folders)
	{
		foreach (string folder in folders)
		{
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}
	}

	/// <summary>
	/// The account name and password match what LOGIN types; the nick "Alice" differs in case and
	/// is what the game shows.
	/// </summary>
	static CStandInAccount Alice(CStandInServers servers)
	{
		return servers.m_data.Create(CPacket.eAccountType.eAT_NORMAL, "alice", "pw1234", "Alice");
	}

	[Fact]
	public void PhotoChange_FromTheGallery_CostsPhotoChangePrice()
	{
		string data = NewFolder(), prefs = NewFolder();
		try
		{
			string picture = Path.Combine(prefs, "Pictures", "me.png");
			Directory.CreateDirectory(Path.GetDirectoryName(picture));
			// Four parent steps climb from the test output folder to the source tree's button
			// image, used only as some valid PNG.
			File.Copy(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "src", "Resources", "UiImage", "eng", "UiLobby", "myinfo_btn_picture_change.png"), picture);
			using (CStandInServers servers = CStandInServers.Start(data))
			{
				CStandInAccount alice = Alice(servers);
				// photo tab → select (the gallery) → the preview's change
				List<string> screens = HostTests.RunHost(prefs, MAIN_PAGE + LOGIN + SETTINGS + "click 130 310\nwait 1\nclick 349 347\nwait 1\nscreen\nclick 360 505\nwait 2\nquit\n");
				Assert.Contains("text \"Change the picture for " + CGameServerStandIn.PHOTO_CHANGE_PRICE + " GP?\"", Assert.Single(screens));
				// The GP drop must equal the price quoted in the confirmation text.
				Assert.Equal(CStandInData.START_GP - CGameServerStandIn.PHOTO_CHANGE_PRICE, alice.gp);
				Assert.Equal(File.ReadAllBytes(picture), alice.photo);
			}
		}
		finally
		{
			Delete(data, prefs);
		}
	}

	[Fact]
	public void EquippedTitleAndCountry_AreSeenAgainAfterANewLogin()
	{
		string data = NewFolder(), prefs = NewFolder();
		try
		{
			using (CStandInServers servers = CStandInServers.Start(data))
			{
				CStandInAccount alice = Alice(servers);
				// Bit 0 is title 1 and bit 2 is title 3: 5 = 1 + 4. Marking the same bits as told
				// keeps the new-title notice from covering the settings.
				alice.titles[0] = alice.toldTitles[0] = 5;		// titles 1 and 3
				// title tab: the second title; flag tab: the second flag; the settings' button leaves the page
				HostTests.RunHost(prefs, MAIN_PAGE + LOGIN + SETTINGS + "click 130 376\nwait 1\nclick 680 195\nwait 1\nclick 130 442\nwait 1\nclick 575 246\nwait 1\nclick 916 40\nwait 1\nquit\n");
				// The second title owned is title 3, and the second flag sets country 1.
				Assert.Equal(3, alice.equipedTitle);
				Assert.Equal(1, alice.country);

				// the saved account logs in again when a personal tab is opened
				List<string> log = new List<string>();
				// No MAIN_PAGE on the second run: the saved account logs in when the personal tab
				// opens. The equipped title and the selected flag are then checked by their drawn
				// positions.
				string screen = Assert.Single(HostTests.RunHost(prefs, "wait 3\nclick 916 40\nwait 1\nclick 130 442\nwait 3\nscreen\nquit\n", log));
				Assert.Contains("Lobby( S -> C ): MSG_LOGIN_OK", log);
				Assert.Contains("texture title_003 289 287 ", screen);
				Assert.Contains("texture setup_img_btn_over 527 210 ", screen);
			}
		}
		finally
		{
			Delete(data, prefs);
		}
	}

	[Fact]
	public void Records_ListTheStandInBaseScore_AndTheFilterChangesTheList()
	{
		string data = NewFolder(), prefs = NewFolder();
		try
		{
			using (CStandInServers servers = CStandInServers.Start(data))
			{
				CStandInAccount alice = Alice(servers);
				// Record 0 is shown first and record 1 after the half-game filter, so the two
				// counts tell the lists apart.
				alice.baseScore.baseScoreCh.record[0].total_game_count = 12;
				alice.baseScore.baseScoreCh.record[1].total_game_count = 7;
				// my info's "view details", then the half-game filter
				List<string> screens = HostTests.RunHost(prefs, MAIN_PAGE + LOGIN + "click 326 493\nwait 1\nscreen\nclick 740 117\nwait 1\nscreen\nquit\n");
				Assert.Equal(2, screens.Count);
				// Positions are printed as floats and matched exactly, including their rounding.
				Assert.Contains("text \"Games\" 286.99997 165 ", screens[0]);
				Assert.Contains("text \"12\" 635.00006 165 ", screens[0]);
				Assert.Contains("text \"7\" 635.00006 165 ", screens[1]);
			}
		}
		finally
		{
			Delete(data, prefs);
		}
	}

	[Fact]
	public void GuestAccount_IsRefusedMyInfo()
	{
		string data = NewFolder(), prefs = NewFolder();
		try
		{
			using (CStandInServers servers = CStandInServers.Start(data))
			{
				// my info → login choice → guest
				string screen = Assert.Single(HostTests.RunHost(prefs, MAIN_PAGE + "click 720 603\nwait 1\nclick 149 286\nwait 3\nscreen\nquit\n"));
				Assert.Contains("text \"Not available for guest accounts. Log in?\"", screen);
				Assert.DoesNotContain("View details", screen);
			}
		}
		finally
		{
			Delete(data, prefs);
		}
	}

	[Fact]
	public void LobbyEntry_RefillsGP_ShowsTheDisconnectPenalty_AndSendsThePushToken()
	{
		string data = NewFolder(), prefs = NewFolder();
		try
		{
			using (CStandInServers servers = CStandInServers.Start(data))
			{
				CStandInAccount alice = Alice(servers);
				// One GP under the minimum is the smallest case that triggers the lobby-entry
				// refill up to REFILL_GP.
				alice.gp = CGameServerStandIn.REFILL_MIN_GP - 1;
				// Both penalty fields are set so the disconnect notice shows; the flag must be
				// cleared to 0 once shown.
				alice.baseScore.abnormalGameEnd = 1;
				alice.baseScore.abnormalPaneltyFlag = 1;
				string screen = Assert.Single(HostTests.RunHost(prefs, MAIN_PAGE + LOGIN + "screen\nquit\n"));
				Assert.Equal(CGameServerStandIn.REFILL_GP, alice.gp);
				Assert.Contains("text \"Your GP was below " + CGameServerStandIn.REFILL_MIN_GP + ": " + CGameServerStandIn.REFILL_GP, screen);
				Assert.Contains("texture disconnect_title ", screen);
				Assert.Equal(0, alice.baseScore.abnormalPaneltyFlag);
				Assert.Equal(File.ReadAllText(Path.Combine(prefs, "RegistrationId")).Trim(), servers.m_data.pushTokens[File.ReadAllText(Path.Combine(prefs, "OpenUDID")).Trim()]);
			}
		}
		finally
		{
			Delete(data, prefs);
		}
	}

	[Fact]
	public void LobbyEntry_ANewTitlesNoticeOverTheRefillNotice_ClosesBackToTheRefill()
	{
		string data = NewFolder(), prefs = NewFolder();
		try
		{
			using (CStandInServers servers = CStandInServers.Start(data))
			{
				CStandInAccount alice = Alice(servers);
				alice.gp = CGameServerStandIn.REFILL_MIN_GP - 1;
				// Bit 0 is title 1. toldTitles is left clear, so a new-title notice is raised on
				// top of the refill notice.
				alice.titles[0] = 1;		// title 1, not told yet
				List<string> log = new List<string>();
				// the title's notice comes over the refill's; its OK
				List<string> screens = HostTests.RunHost(prefs, MAIN_PAGE + LOGIN + "screen\nclick 480 433\nwait 1\nscreen\nquit\n", log);
				Assert.Equal(2, screens.Count);
				Assert.Contains("text \"You earned a title!\"", screens[0]);
				Assert.Contains("text \"Your GP was below " + CGameServerStandIn.REFILL_MIN_GP, screens[1]);
				Assert.DoesNotContain("title_001", screens[1]);
				Assert.DoesNotContain(log, line => line.Contains("Exception"));
			}
		}
		finally
		{
			Delete(data, prefs);
		}
	}
}
