using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// Login and account jobs through the host against the server stand-ins (started in-process on a fresh data folder).
[Collection("Servers")]
public class ServerTests
{
	// first run, English: the lobby's main page
	const string MAIN_PAGE = "wait 3\nclick 480 417\nclick 480 545\nwait 2\n";
	// my info → login choice → guest
	const string GUEST_LOGIN = "click 720 603\nwait 1\nclick 149 286\nwait 3\n";

	static string NewFolder()
	{
		return Path.Combine(Path.GetTempPath(), "srv-test-" + Guid.NewGuid().ToString("N"));
	}

	static void Delete(params string[] folders)
	{
		foreach (string folder in folders)
		{
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void GuestLogin_ReachesTheLoggedInLobby()
	{
		string data = NewFolder(), prefs = NewFolder();
		try
		{
			List<string> log = new List<string>();
			List<string> screens;
			CStandInAccount guest;
			using (CStandInServers servers = CStandInServers.Start(data))
			{
				screens = HostTests.RunHost(prefs, MAIN_PAGE + GUEST_LOGIN + "screen\nquit\n", log);
				guest = Assert.Single(servers.m_data.accounts);
			}
			Assert.Equal((ushort)CPacket.eAccountType.eAT_DEVICE, guest.loginType);
			Assert.True(File.Exists(Path.Combine(data, CStandInData.FILE_NAME)));
			string screen = Assert.Single(screens);
			Assert.Contains("text \"Welcome, " + guest.nick + "\"", screen);
			Assert.Contains("texture lobby_button_otherlogin_normal ", screen);
			Assert.Contains("Lobby( S -> C ): GS_GET_GAME_ITEM_LIST_OK", log);
			Assert.DoesNotContain(log, line => line.Contains("Exception"));
		}
		finally
		{
			Delete(data, prefs);
		}
	}
}
