using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

// Friend rooms, the GP locks and a cancelled wait, through the host against the server stand-ins (several hosts at once).
[Collection("Servers")]
public class FriendMatchTests
{
	// a start that logs in by itself, then "multi"
	const string MATCH_PAGE = "wait 5\nclick 480 209\nwait 3\n";

	// "friend", the code typed and Enter
	static string Code(string code)
	{
		return "click 681 368\nwait 2\nclick 485 234\ntype " + code + "\nclick 360 433\nwait 2\n";
	}

	// Accounts on the stand-ins, each logged in once from its own prefs folder (all at once): the next start logs in by itself.
	static CStandInAccount[] LogIn(CStandInServers servers, List<string> folders, params string[] names)
	{
		CStandInAccount[] accounts = new CStandInAccount[names.Length];
		Task[] runs = new Task[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			lock (servers.m_data)
				accounts[i] = servers.m_data.Create(CPacket.eAccountType.eAT_NORMAL, names[i], "pass1", names[i]);
			string prefs = NewFolder(folders), name = names[i];
			runs[i] = Task.Run(() => HostTests.RunHost(prefs, "wait 3\nclick 480 417\nclick 480 545\nwait 2\nclick 720 603\nwait 1\nclick 371 286\n"
				+ "wait 1\nclick 500 233\ntype " + name + "\nclick 500 298\ntype pass1\nclick 485 456\nwait 8\nquit\n"));
		}
		Task.WaitAll(runs);
		return accounts;
	}

	static string NewFolder(List<string> folders)
	{
		folders.Add(Path.Combine(Path.GetTempPath(), "friend-test-" + Guid.NewGuid().ToString("N")));
		return folders[folders.Count - 1];
	}

	static void Delete(List<string> folders)
	{
		foreach (string folder in folders)
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
	}

	// until the stand-in holds a room with the code and the rule
	static void WaitForRoom(CStandInServers servers, string code, GlobalDefines.MJ_MATCH_PLAY_TYPE type)
	{
		for (int i = 0; i < 300; i++)
		{
			lock (servers.m_data)
				if (CStandInMatch.Of(servers.m_data).m_rooms.Exists(r => r.m_code == code && r.m_matchType == type))
					return;
			Thread.Sleep(100);
		}
		Assert.Fail("no room " + code);
	}

	[Fact]
	public async Task FriendRoom_CreatedWithACodeAndARule_JoinedWithTheCode_StartsForAllWhenTheMasterStarts()
	{
		List<string> folders = new List<string>();
		try
		{
			using (CStandInServers servers = CStandInServers.Start(NewFolder(folders)))
			{
				CStandInAccount[] players = LogIn(servers, folders, "Alice", "Bob", "Carol", "Dave");
				// the master: a new code, the rule "half", the code posted to Facebook; start as soon as all four are in
				string master = MATCH_PAGE + Code("abc123") + "screen\nclick 640 350\nclick 360 481\nwait 2\nscreen\nclick 442 345\nclick 480 436\nwait 1\n";
				for (int i = 0; i < 150; i++)
					master += "click 480 451\nwait 0.5\n";
				List<string>[] logs = new List<string>[4];
				Task<List<string>>[] runs = new Task<List<string>>[4];
				for (int i = 0; i < 4; i++)
				{
					// the others type the code in capitals, Bob first: he sees the room before it is full
					string script = i == 0 ? master + "wait 10\nscreen\nquit\n" : (i > 1 ? "wait 5\n" : string.Empty) + MATCH_PAGE + Code("ABC123") + "screen\nwait 60\nscreen\nquit\n";
					string prefs = folders[i + 1];
					List<string> log = logs[i] = new List<string>();
					runs[i] = Task.Run(() => HostTests.RunHost(prefs, script, log));
					if (i == 0)
						WaitForRoom(servers, "abc123", GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_HALF);
				}
				List<string>[] results = await Task.WhenAll(runs);

				List<string> screens = results[0];
				Assert.Equal(3, screens.Count);
				Assert.Contains("texture room_option_title ", screens[0]);
				Assert.Contains("text \"abc123\"", screens[0]);
				Assert.Contains("texture btn_facebook_normal ", screens[1]);
				Assert.Contains("texture imulti_title_friendly_half ", screens[1]);
				Assert.Contains(logs[0], line => line.StartsWith("SNS post (fbroot): abc123 "));
				// the room's rule and roster come to the joiner
				Assert.Equal(2, results[1].Count);
				Assert.Contains("texture imulti_title_friendly_half ", results[1][0]);
				Assert.Contains("text \"Alice\"", results[1][0]);
				Assert.Contains("text \"Bob\"", results[1][0]);
				Assert.DoesNotContain("imulti_btn_start", results[1][0]);	// only the master starts
				for (int i = 0; i < 4; i++)
				{
					List<string> last = results[i];
					Assert.Contains("texture game_menu_button_lobby_normal ", last[last.Count - 1]);
					Assert.True(logs[i].Contains("# GAME # SERVER->C MJCMD_GAME_STARTUP"), players[i].nick + ": no game");
					Assert.DoesNotContain(logs[i], line => line.Contains("Exception"));
					HostTests.AssertResourcesLoaded(logs[i]);
				}
				lock (servers.m_data)
				{
					CStandInTable table = Assert.Single(CStandInMatch.Of(servers.m_data).m_tables.Values);
					Assert.Equal("abc123", table.m_code);
					Assert.Equal(GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_HALF, table.m_matchType);
					Assert.Equal(players[0].uid, table.m_master);
					foreach (CStandInAccount player in players)
					{
						Assert.Contains(player.uid, table.m_uids);	// no computer seat
						Assert.Equal(CStandInData.START_GP - 300, player.gp);
					}
				}
			}
		}
		finally
		{
			Delete(folders);
		}
	}

	[Fact]
	public async Task TooLittleGP_LocksTheMatchesAndRules_AndTheServersRefusalLeadsToTheStore()
	{
		List<string> folders = new List<string>();
		try
		{
			using (CStandInServers servers = CStandInServers.Start(NewFolder(folders)))
			{
				CStandInAccount[] players = LogIn(servers, folders, "Alice", "Bob");
				lock (servers.m_data)
				{
					// 100 GP, today's refill used, no premium days
					players[0].gp = 100;
					players[0].refillDay = (int)(DateTime.UtcNow.Ticks / TimeSpan.TicksPerDay);
					players[0].refillCount = CGameServerStandIn.REFILL_COUNT;
				}
				// Bob: a room "east22" with the rule "east" (selected first with enough GP)
				Task<List<string>> bob = Task.Run(() => HostTests.RunHost(folders[2], MATCH_PAGE + Code("east22") + "click 360 481\nwait 2\nclick 480 436\nwait 80\nquit\n"));
				WaitForRoom(servers, "east22", GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_QUARTER);

				// Alice: the locked east match, Cancel; her own room: the locked east rule, Cancel, the dialog's Cancel;
				// Bob's room: refused, Items
				List<string> log = new List<string>();
				List<string> screens = HostTests.RunHost(folders[1], MATCH_PAGE + "screen\nclick 279 215\nwait 1\nscreen\nclick 600 350\nwait 1\n"
					+ Code("low100") + "screen\nclick 408 350\nwait 1\nscreen\nclick 600 350\nwait 1\nclick 600 481\nwait 2\nscreen\n"
					+ Code("east22") + "screen\nclick 360 350\nwait 2\nscreen\nquit\n", log);
				Assert.Equal(7, screens.Count);
				// east (< 200) and half (< 300) locked: an empty button over each; single and friend open
				Assert.Contains("text \"\" 109 153 340 124", screens[0]);
				Assert.Contains("text \"\" 511 153 340 124", screens[0]);
				Assert.DoesNotContain("text \"\" 109 306 340 124", screens[0]);
				Assert.DoesNotContain("text \"\" 511 306 340 124", screens[0]);
				Assert.Contains("text \"Not enough GP.\"", screens[1]);
				Assert.Contains("text \"Items\"", screens[1]);
				// the rule dialog: east and half locked
				Assert.Contains("texture room_option_title ", screens[2]);
				Assert.Contains("text \"\" 297.5 325 ", screens[2]);
				Assert.Contains("text \"\" 530.5 325 ", screens[2]);
				Assert.DoesNotContain("text \"\" 297.5 382 ", screens[2]);
				Assert.Contains("text \"Not enough GP.\"", screens[3]);
				// the dialog's Cancel cancels the room: back on the match page
				Assert.Contains("texture multi_menu_friendly_game ", screens[4]);
				Assert.DoesNotContain("room_option_title", screens[4]);
				// the server refuses the east room for 100 GP
				Assert.Contains("text \"Not enough GP.\"", screens[5]);
				Assert.Contains(log, line => line.Contains("S -> C ): MATCH_MAKING_JOIN_FAIL"));
				Assert.Contains("texture item_icon_1 ", screens[6]);
				Assert.DoesNotContain(log, line => line.Contains("Exception"));
				HostTests.AssertResourcesLoaded(log);
				lock (servers.m_data)
				{
					CStandInMatch match = CStandInMatch.Of(servers.m_data);
					Assert.Null(match.RoomOf(players[0].uid));
					Assert.Equal(new List<uint> { players[1].uid }, match.RoomOf(players[1].uid).m_uids);
					Assert.Equal(100, players[0].gp);
				}
				await bob;
			}
		}
		finally
		{
			Delete(folders);
		}
	}

	[Fact]
	public void RandomWait_CancelledWithBack_GoesBackToTheMatchPage_AndLeavesTheQueue()
	{
		List<string> folders = new List<string>();
		try
		{
			using (CStandInServers servers = CStandInServers.Start(NewFolder(folders)))
			{
				CStandInAccount alice = LogIn(servers, folders, "Alice")[0];
				// single round, then back before the stand-in fills the table (FILL_SECONDS)
				List<string> log = new List<string>();
				List<string> screens = HostTests.RunHost(folders[1], MATCH_PAGE + "click 279 368\nwait 0.5\nscreen\nclick 43 41\nwait 1\nscreen\nquit\n", log);
				Assert.Equal(2, screens.Count);
				Assert.Contains("texture imulti_title_single ", screens[0]);
				Assert.Contains("texture multi_menu_single_game ", screens[1]);
				Assert.DoesNotContain("imulti_title", screens[1]);
				Assert.Contains(log, line => line.Contains("S -> C ): MATCH_MAKING_CANCEL_OK"));
				lock (servers.m_data)
				{
					Assert.Null(CStandInMatch.Of(servers.m_data).RoomOf(alice.uid));
					Assert.Empty(CStandInMatch.Of(servers.m_data).m_tables);
				}
			}
		}
		finally
		{
			Delete(folders);
		}
	}
}
