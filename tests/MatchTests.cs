using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Match making and the online game through the host against the server stand-ins (the game computed by CServer there).
[Collection("Servers")]
public class MatchTests
{
	// first run, English; my info → account login → name and password → log in
	static string Login(string account, string password)
	{
		return "wait 3\nclick 480 417\nclick 480 545\nwait 2\nclick 720 603\nwait 1\nclick 371 286\nwait 1\n"
			+ "click 500 233\ntype " + account + "\nclick 500 298\ntype " + password + "\nclick 485 456\nwait 8\n";
	}

	static string NewFolder()
	{
		return Path.Combine(Path.GetTempPath(), "match-test-" + Guid.NewGuid().ToString("N"));
	}

	// the lobby's multi → single round: the match fills with computer seats 2 s after the request
	const string SINGLE_ROUND = "wait 5\nclick 480 209\nwait 3\nclick 279 368\nwait 30\n";

	[Fact]
	public void ExtraTime_InTheOnlineGame_CostsTimeOutSkillGP()
	{
		string data = NewFolder(), prefs = NewFolder();
		try
		{
			List<string> log = new List<string>();
			CStandInAccount alice;
			using (CStandInServers servers = CStandInServers.Start(data))
			{
				lock (servers.m_data)
					alice = servers.m_data.Create(CPacket.eAccountType.eAT_NORMAL, "alice", "pass1", "Alice");
				// the time button (bottom right) in the game
				HostTests.RunHost(prefs, Login("alice", "pass1") + "quit\n");
				string script = SINGLE_ROUND;
				for (int i = 0; i < 10; i++)
					script += "click 917 489\nwait 1\n";
				HostTests.RunHost(prefs, script + "screen\nquit\n", log);
			}
			long gp = CStandInData.START_GP - 50 - CGameServerStandIn.TIME_OUT_SKILL_GP;
			Assert.Contains("# GAME # C -> S MJCMD_GUK_TIMEOUT", log);
			Assert.Contains("JanGo: True GP: " + gp, log);	// the client's own count
			Assert.Equal(gp, alice.gp);
		}
		finally
		{
			foreach (string folder in new string[] { data, prefs })
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void DroppedClient_RejoinsItsGameAtTheNextLogin_AndPlaysOn()
	{
		string data = NewFolder(), prefs = NewFolder();
		try
		{
			List<string> log = new List<string>();
			List<string> screens;
			using (CStandInServers servers = CStandInServers.Start(data))
			{
				lock (servers.m_data)
					servers.m_data.Create(CPacket.eAccountType.eAT_NORMAL, "alice", "pass1", "Alice");
				HostTests.RunHost(prefs, Login("alice", "pass1") + "quit\n");
				// the run ends in the middle of the game: the connection drops
				HostTests.RunHost(prefs, SINGLE_ROUND + "quit\n");
				// the next start logs in (multi) and is sent back into the game (two screens: a hand's result hides the menu for a while)
				screens = HostTests.RunHost(prefs, "wait 5\nclick 480 209\nwait 25\nscreen\nwait 20\nscreen\nquit\n", log);
			}
			Assert.Contains("# GAME # C -> S MJCMD_REJOIN_GAME", log);
			int reset = log.IndexOf("pk_reset.m_is_rejoin_reset : True");
			Assert.True(reset > 0);
			Assert.Contains("rejoin complete", log);
			// the client plays its own seat again after the reset (its seat's move pending at the drop times out first)
			Assert.Contains(log.GetRange(reset, log.Count - reset), line => line == "# GAME # C -> S MJCMD_GUK_DECLARE_DISCARD"
				|| line == "# GAME # C -> S MJCMD_GUK_DECLARE_PASS");
			Assert.Contains(screens, screen => screen.Contains("texture game_menu_button_time_"));
			Assert.DoesNotContain(log, line => line.Contains("Exception"));
		}
		finally
		{
			foreach (string folder in new string[] { data, prefs })
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void RandomSingleRound_AdminPanelSetsTheLastHand_PlaysToTheFinalResult_AndTheRematchStartsANewMatch()
	{
		string data = NewFolder(), prefs = NewFolder();
		try
		{
			List<string> log = new List<string>();
			List<string> screens;
			CStandInAccount alice;
			using (CStandInServers servers = CStandInServers.Start(data))
			{
				lock (servers.m_data)
					alice = servers.m_data.Create(CPacket.eAccountType.eAT_NORMAL, "alice", "pass1", "Alice");
				// multi → single round; the client's timer plays the local seat
				// the account is remembered: the next start logs in by itself
				HostTests.RunHost(prefs, Login("alice", "pass1") + "quit\n");
				// in the game: the admin toggle, "Change Jan 2", "Change Guk 4" (the table's CServer: this hand is the last)
				string script = "wait 5\nclick 480 209\nwait 3\nscreen\nclick 279 368\nwait 3\nscreen\nwait 30\nscreen\n"
					+ "click 28 104\nclick 260 155\nclick 460 225\nclick 28 104\n";
				for (int i = 0; i < 8; i++)
					script += "wait 20\nscreen\n";
				// the final result's rematch: alone with computer seats, the client asks for a new match of the same kind
				screens = HostTests.RunHost(prefs, script + "click 380 596\nwait 30\nscreen\nwait 20\nscreen\nquit\n", log);
			}
			Assert.Equal(13, screens.Count);
			Assert.Contains("texture multi_menu_single_game ", screens[0]);
			Assert.Contains("texture imulti_title_single ", screens[1]);
			Assert.DoesNotContain(log, line => line.Contains("VIRTUAL SERVER"));	// the game comes from the stand-in
			Assert.Contains("texture game_menu_button_lobby_normal ", screens[2]);
			Assert.Contains("SET SET_JANG 1", log);		// the commands come back from the table's CServer
			Assert.Contains("SET SET_GUK 3", log);
			int first = screens.FindIndex(s => s.Contains("texture fresult_uibg "));
			Assert.True(first > 2);
			int rematch = log.IndexOf("# GAME # C -> S MJCMD_GAME_REMATCH");
			Assert.Single(log.GetRange(0, rematch), line => line == "# GAME # SERVER->C MJCMD_GUK_STARTUP");	// one hand
			Assert.Contains("# GAME # SERVER->C MJCMD_GAME_CLEANUP", log);

			// the three computer seats left: the stand-in tells the client so, and it starts a new random match
			Assert.Equal(3, log.FindAll(line => line.EndsWith(" player : MJ_REMATCH_FAIL_LACK_USER")).Count);
			List<string> after = log.GetRange(rematch, log.Count - rematch);
			Assert.Contains("Lobby( S -> C ): GS_EXIT_ROOM_OK", after);
			Assert.Contains("# MSG # C -> S : MATCH_MAKING_JOIN_REQUEST", after);
			Assert.Contains("# GAME # SERVER->C MJCMD_GAME_STARTUP", after);
			Assert.DoesNotContain("fresult_", screens[11]);
			Assert.Contains(screens.GetRange(11, 2), screen => screen.Contains("texture game_menu_button_time_"));	// not both under a hand's result
			Assert.Equal(CStandInData.START_GP - 2 * 50, alice.gp);
			Assert.DoesNotContain(log, line => line.Contains("Exception"));
		}
		finally
		{
			foreach (string folder in new string[] { data, prefs })
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
		}
	}

	// The next draw through the admin panel: the toggle, the tile kind, the number slider for a suit, "Set Tumo", the toggle.
	static string SetTumo(int tile)
	{
		int kind = tile > 30 ? tile - 31 : 7 + (tile - 1) / 10, number = tile > 30 ? 0 : (tile - 1) % 10 + ((tile - 1) % 10 < 5 ? 1 : 0);
		return "click 28 104\nclick " + (139 + 59 * (kind % 7)) + " " + (490 + 35 * (kind / 7)) + "\n"
			+ (number > 0 ? "click " + (287 + 210 * (number - 0.5) / 8).ToString(System.Globalization.CultureInfo.InvariantCulture) + " 536\n" : "")
			+ "click 623 525\nclick 28 104\n";
	}

	[Fact]
	public void LocalSeatWinsAHandByTheDrawsItSetsInTheAdminPanel_AndSharesTheYakuOnFacebook()
	{
		string data = NewFolder(), prefs = NewFolder();
		try
		{
			string[] log;
			CStandInAccount alice;
			using (CStandInServers servers = CStandInServers.Start(data))
			{
				lock (servers.m_data)
					alice = servers.m_data.Create(CPacket.eAccountType.eAT_NORMAL, "alice", "pass1", "Alice");
				HostTests.RunHost(prefs, Login("alice", "pass1") + "quit\n");
				using (CHostRun host = new CHostRun(prefs))
				{
					// multi → single round. The game's log names the local seat's draws and its 14 tiles at each discard: the
					// first draw is tapped twice (discarded) and the menu's auto-win toggle set; then at each draw the next one
					// is set in the admin panel (threes of a kind and a pair) and a single (or a fourth) is tapped twice in the
					// sorted hand
					string screen = host.Screen("wait 5\nclick 480 209\nwait 3\nclick 279 368\n");
					string me = null;
					List<int[]> shown = null, hand = null;
					int drawn = 0;
					for (int seen = 0, step = 0; step < 1500 && !screen.Contains("texture result_btn_facebook_normal "); step++)
					{
						screen = host.Screen("wait 0.2\n");
						for (log = host.Log(); seen < log.Length; seen++)
						{
							string line = log[seen];
							Match m;
							if ((m = Regex.Match(line, @"MY INDEX : \((\d)\)")).Success)
								me = m.Groups[1].Value;
							else if (line.EndsWith("MJCMD_GUK_DEAL"))
								hand = null;
							else if (line.StartsWith("player:" + me + " tiles: "))
								shown = Regex.Matches(line, @"(\d+)\((\w+)\)").Select(t => new int[] { int.Parse(t.Groups[1].Value), (int)Enum.Parse<GlobalDefines.MJ_TILE_TYPE>(t.Groups[2].Value) }).ToList();
							else if ((m = Regex.Match(line, "^" + me + @" player\(uid \d+\) sending discard \(tile: (\d+)\)")).Success)
								hand = shown.Where(t => t[0] != int.Parse(m.Groups[1].Value)).OrderBy(t => t[1]).ToList();
							else if ((m = Regex.Match(line, "ACTION_GUK_DRAWED \\*\\* player:" + me + @", index:\d+, type:(\w+)")).Success)
								drawn = (int)Enum.Parse<GlobalDefines.MJ_TILE_TYPE>(m.Groups[1].Value);
							else if (line == "on_drawed : 1" && hand == null)
								screen = host.Screen("click 920 590\nwait 0.3\nclick 920 590\nclick 42 489\nclick 267 402\n");
							else if (line == "on_drawed : 1")
							{
								List<int> tiles = hand.Select(t => t[1]).Append(drawn).ToList();
								Func<int, int> count = t => tiles.Count(x => x == t);
								// four threes of a kind and a pair: the menu's auto-win toggle declares the win
								if (tiles.Count(t => count(t) == 3) == 12 && tiles.Any(t => count(t) == 2))
									continue;
								// a pair made three (a single made a pair while one pair is all): no red five, no nine; else a kind that the hand lacks
								Func<int, bool> settable = t => t > 30 || (t % 10 != 6 && t % 10 != 0);
								int pairs = tiles.Distinct().Count(t => count(t) == 2);
								int target = tiles.FirstOrDefault(t => count(t) == (pairs > 1 ? 2 : 1) && settable(t));
								if (target == 0)
									target = tiles.FirstOrDefault(t => count(t) < 3 && settable(t));
								if (target == 0)
									target = Enumerable.Range(31, 7).First(t => count(t) == 0);
								int discard = tiles.FindLastIndex(t => count(t) > 3 || (count(t) == 1 && t != target));
								if (discard < 0)
									discard = tiles.FindLastIndex(t => count(t) == 2 && t != target);
								int x = discard == 13 ? 920 : 40 + 66 * discard;
								screen = host.Screen(SetTumo(target) + "click " + x + " 590\nwait 0.3\nclick " + x + " 590\n");
							}
						}
					}
					screen = host.Screen("click 43 41\nwait 1\n");
					log = host.Log();
				}
			}
			// the local seat's win (its tsumo, or a ron when another seat discards the pair's tile), the result's share
			// button, the device stand-in's post of the yaku
			int agari = Array.FindIndex(log, line => Regex.IsMatch(line, @"^\d player\(uid " + alice.uid + @"\) sending (agari|ron)"));
			Assert.True(agari > 0);
			Assert.Contains(log.Skip(agari), line => line.StartsWith("SNS post (") && line.Contains(" - I won with it!"));
			Assert.DoesNotContain(log, line => line.Contains("Exception"));
		}
		finally
		{
			foreach (string folder in new string[] { data, prefs })
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
		}
	}
}
