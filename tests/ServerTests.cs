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
	// login button → login choice
	const string LOGIN_SELECT = "click 769 41\nwait 1\n";
	// login choice → account login dialog → id, password → log in
	static string AccountLogin(string id, string password)
	{
		// Each line of a script is one command, so the id and password must not hold a newline.
		// The closing wait 3 lets the login reply arrive before the caller's next command.
		return LOGIN_SELECT + "click 371 286\nwait 1\nclick 554 230\ntype " + id + "\nclick 554 295\ntype " + password + "\nclick 485 456\nwait 3\n";
	}

	/// <summary>
	/// Only builds a path; nothing is created here. The GUID in "N" form is 32 hex digits, so
	/// parallel or repeated runs never share a folder.
	/// </summary>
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
				// my info → login choice → guest
				screens = HostTests.RunHost(prefs, MAIN_PAGE + "click 720 603\nwait 1\nclick 149 286\nwait 3\nscreen\nquit\n", log);
				// Assert.Single also proves the guest login created exactly one account.
				guest = Assert.Single(servers.m_data.accounts);
			}
			// loginType is a ushort, so the enum is cast to make both sides of Assert.Equal the
			// same type.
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

	[Fact]
	public void NewAccount_IsLoggedInAgainByTheNextStartsAutoLogin()
	{
		string data = NewFolder(), prefs = NewFolder();
		try
		{
			using (CStandInServers servers = CStandInServers.Start(data))
			{
				// create account: name, password twice, create; the welcome dialog takes the e-mail
				List<string> first = HostTests.RunHost(prefs, MAIN_PAGE + LOGIN_SELECT + "click 360 506\nwait 1\n"
					+ "click 594 197\ntype dana\nclick 594 262\ntype pass12345678\nclick 594 327\ntype pass12345678\nclick 360 487\nwait 3\nscreen\n"
					+ "click 554 222\ntype dana@example.com\nclick 480 413\nwait 2\nscreen\nquit\n");
				// Two screen commands in the script give two dumps: the e-mail dialog, then the
				// lobby after it.
				Assert.Equal(2, first.Count);
				Assert.Contains("text \"Welcome! Please register your e-mail address.\"", first[0]);
				Assert.Contains("text \"Welcome, dana\"", first[1]);
				Assert.DoesNotContain("register your e-mail", first[1]);
				CStandInAccount dana = Assert.Single(servers.m_data.accounts);
				Assert.Equal("pass12345678", dana.password);
				Assert.Equal("dana@example.com", dana.email);
				// The prefs file must keep the account name for the next start but never the
				// password.
				string saved = File.ReadAllText(Path.Combine(prefs, "PlayerPrefs.json"));
				Assert.Contains("\"gameaccount\":\"dana\"", saved);
				Assert.DoesNotContain("pass12345678", saved);

				// next start: multi logs in with the saved account
				List<string> log = new List<string>();
				// Same prefs folder, so the first-run pages are skipped. Opening multi with the
				// saved account logs in without typing, which is shown by GS_LOGIN_OK and the
				// absence of MSG_LOGIN_FAIL.
				List<string> second = HostTests.RunHost(prefs, "wait 3\nclick 480 209\nwait 3\nscreen\nquit\n", log);
				Assert.Contains("text \"dana\"", Assert.Single(second));
				Assert.Contains("texture multi_title ", second[0]);
				Assert.Contains("Lobby( S -> C ): GS_LOGIN_OK", log);
				Assert.DoesNotContain("Lobby( S -> C ): MSG_LOGIN_FAIL", log);
			}
		}
		finally
		{
			Delete(data, prefs);
		}
	}

	[Fact]
	public void WrongPassword_IsRefusedWithItsMessage()
	{
		string prefs = NewFolder();
		try
		{
			using (CStandInServers servers = CStandInServers.Start(null))
			{
				// The stored password is right123, so typing wrong12 below must be refused,
				// leaving the login dialog and lobby login button on screen.
				servers.m_data.Create(CPacket.eAccountType.eAT_NORMAL, "erin", "right123", "erin");
				List<string> screens = HostTests.RunHost(prefs, MAIN_PAGE + AccountLogin("erin", "wrong12") + "screen\nquit\n");
				string screen = Assert.Single(screens);
				Assert.Contains("text \"Wrong password.\"", screen);
				Assert.Contains("texture login_title ", screen);
				Assert.Contains("texture lobby_button_login_normal ", screen);
			}
		}
		finally
		{
			Delete(prefs);
		}
	}

	[Fact]
	public void DeleteAccount_LogsOutAndClearsTheSavedAccount()
	{
		string prefs = NewFolder();
		try
		{
			using (CStandInServers servers = CStandInServers.Start(null))
			{
				servers.m_data.Create(CPacket.eAccountType.eAT_NORMAL, "finn", "pass1234", "finn");
				// log in; settings → account → delete account → password → delete
				List<string> screens = HostTests.RunHost(prefs, MAIN_PAGE + AccountLogin("finn", "pass1234")
					+ "click 916 41\nwait 1\nclick 137 244\nwait 1\nclick 823 176\nwait 1\nclick 554 387\ntype pass1234\nclick 360 490\nwait 2\nscreen\nquit\n");
				string screen = Assert.Single(screens);
				Assert.Contains("text \"The account has been deleted.\"", screen);
				Assert.Contains("texture lobby_button_login_normal ", screen);
				Assert.Empty(servers.m_data.accounts);
				string saved = File.ReadAllText(Path.Combine(prefs, "PlayerPrefs.json"));
				Assert.Contains("\"gameaccount\":\"\"", saved);
				Assert.Contains("\"last_login_account_type\":0", saved);
			}
		}
		finally
		{
			Delete(prefs);
		}
	}

	[Fact]
	public void ChangeEmail_SendsNothingForAnEmptyField_AndSavesTheNewAddress()
	{
		string prefs = NewFolder();
		try
		{
			using (CStandInServers servers = CStandInServers.Start(null))
			{
				CStandInAccount hank = servers.m_data.Create(CPacket.eAccountType.eAT_NORMAL, "hank", "pass1234", "hank");
				hank.email = "hank@example.com";
				// log in; settings → account → change e-mail → change with the field empty, then with a new address
				List<string> log = new List<string>();
				List<string> screens = HostTests.RunHost(prefs, MAIN_PAGE + AccountLogin("hank", "pass1234")
					+ "click 916 41\nwait 1\nclick 137 244\nwait 1\nclick 823 440\nwait 1\nclick 360 423\nwait 2\nscreen\n"
					+ "click 554 340\ntype hank2@example.com\nclick 360 423\nwait 2\nscreen\nquit\n", log);
				Assert.Equal(2, screens.Count);
				Assert.Contains("text \"Enter your new e-mail address.\"", screens[0]);
				// Change is clicked twice, but exactly one update request may be logged, because
				// the empty field must send nothing.
				Assert.Single(log, line => line.EndsWith("C -> S : MSG_UPDATE_EMAIL_REQUEST"));
				// hank is the stored account object, so the server's change is visible through
				// this reference.
				Assert.Equal("hank2@example.com", hank.email);
				Assert.Contains("text \"hank2@example.com\"", screens[1]);
			}
		}
		finally
		{
			Delete(prefs);
		}
	}

	[Fact]
	public void FacebookSignIn_CreatesItsAccount()
	{
		string prefs = NewFolder();
		try
		{
			using (CStandInServers servers = CStandInServers.Start(null))
			{
				// Facebook; the new account's name and e-mail, OK
				List<string> screens = HostTests.RunHost(prefs, MAIN_PAGE + LOGIN_SELECT + "click 593 286\nwait 3\nscreen\n"
					+ "click 544 195\ntype fbuser\nclick 544 370\ntype fb@example.com\nclick 480 514\nwait 3\nscreen\nquit\n");
				Assert.Equal(2, screens.Count);
				Assert.Contains("texture username_title ", screens[0]);
				Assert.Contains("text \"Welcome, fbuser\"", screens[1]);
				CStandInAccount account = Assert.Single(servers.m_data.accounts);
				Assert.Equal((ushort)CPacket.eAccountType.eAT_FACEBOOK, account.loginType);
				// Facebook accounts get an account name beginning with "#", unlike the typed names
				// of normal accounts.
				Assert.StartsWith("#", account.account);
				Assert.Equal("fb@example.com", account.email);
			}
		}
		finally
		{
			Delete(prefs);
		}
	}

	[Fact]
	public void DoubleLogin_LogsOutTheFirstPlayer()
	{
		string first = NewFolder(), second = NewFolder();
		try
		{
			using (CStandInServers servers = CStandInServers.Start(null))
			{
				servers.m_data.Create(CPacket.eAccountType.eAT_NORMAL, "gail", "pass1234", "gail");
				// CHostRun keeps one host alive across several Screen calls, so the first player
				// stays logged in while RunHost starts a second host with its own prefs folder on
				// the same account.
				using (CHostRun host = new CHostRun(first))
				{
					Assert.Contains("text \"Welcome, gail\"", host.Screen(MAIN_PAGE + AccountLogin("gail", "pass1234")));
					Assert.Contains("text \"Welcome, gail\"", Assert.Single(HostTests.RunHost(second, MAIN_PAGE + AccountLogin("gail", "pass1234") + "screen\nquit\n")));
					// The second login has already finished, so one more second on the first host
					// is enough for it to receive the notice.
					string screen = host.Screen("wait 1\n");
					Assert.Contains("text \"Logged in from another device.\"", screen);
					// logged out: both links closed, the lobby greets no one
					Assert.Contains("text \"Welcome\" ", host.Screen("click 480 350\nwait 1\n"));
					// The running host may still append to its log, so the list is locked while
					// Contains walks it.
					lock (host.m_log)
						Assert.Contains("MSG close Socket : 127.0.0.1", host.m_log);
				}
			}
		}
		finally
		{
			Delete(first, second);
		}
	}

	[Fact]
	public void OldClient_GetsTheUpdateNotice_WhoseButtonOpensTheStore()
	{
		string prefs = NewFolder();
		try
		{
			using (CStandInServers servers = CStandInServers.Start(null, 14))
			{
				List<string> log = new List<string>();
				// The guest button leads to the update notice instead of a login, and its button
				// is expected to log an OpenURL to the store.
				List<string> screens = HostTests.RunHost(prefs, MAIN_PAGE + LOGIN_SELECT + "click 149 286\nwait 3\nscreen\nclick 360 506\nwait 1\nquit\n", log);
				Assert.Contains("texture update_text ", Assert.Single(screens));
				Assert.Contains(log, line => line.StartsWith("OpenURL http://play.google.com/store/"));
				// No account exists afterwards, so the old client never reached account creation.
				Assert.Empty(servers.m_data.accounts);
			}
		}
		finally
		{
			Delete(prefs);
		}
	}

	[Fact]
	public void ServerNotices_SystemMessageAndRestriction_ReachTheLoggedInPlayer()
	{
		string prefs = NewFolder();
		try
		{
			using (CStandInServers servers = CStandInServers.Start(null))
			using (CHostRun host = new CHostRun(prefs))
			{
				// guest login from the login choice
				Assert.Contains("texture lobby_button_otherlogin_normal ", host.Screen(MAIN_PAGE + LOGIN_SELECT + "click 149 286\nwait 3\n"));
				CStandInAccount guest = Assert.Single(servers.m_data.accounts);

				// Only the last of the #-separated parts is expected in the alert.
				servers.m_message.Command("notice 메ンテ#점검#Maintenance at noon");
				host.Screen("wait 1\n");
				lock (host.m_log)
					Assert.Contains("ShowAlertView: Maintenance at noon", host.m_log);

				// The guest is restricted by nick. Its dialog appears on the next frames, and the
				// stored account's restrictionFlag is set to 1.
				servers.m_message.Command("restrict " + guest.nick);
				Assert.Contains("text \"This account is restricted.\"", host.Screen("wait 1\n"));
				Assert.Equal(1, guest.restrictionFlag);
			}
		}
		finally
		{
			Delete(prefs);
		}
	}
}
