using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// Store, receipts and coupons through the host against the server stand-ins and the billing stand-in.
[Collection("Servers")]
public class StoreTests
{
	const uint UID = 1000;
	const string COUPON = "ABCD1234EFGH";
	// first run, English; the phone online
	const string MAIN_PAGE = "network wifi\nwait 3\nclick 480 417\nclick 480 545\nwait 2\n";
	// the login choice's own account, name and password, log in
	const string LOGIN = "wait 1\nclick 371 286\nwait 1\nclick 550 230\ntype alice\nclick 550 295\ntype secret1\nclick 485 456\nwait 3\n";
	// item button (login first, back on the main page), item button again: the store
	const string STORE = "click 240 603\n" + LOGIN + "click 240 603\nwait 1\n";
	// my info (login first: the dialog opens after it), its coupon button, the code field
	const string COUPON_DIALOG = "click 726 313\nwait 1\nclick 485 259\n";

	// a data folder holding one account (alice) and a coupon
	static string NewData(long premiumEnd = 0)
	{
		string folder = Path.Combine(Path.GetTempPath(), "store-test-" + Guid.NewGuid().ToString("N"));
		CStandInData data = CStandInData.Load(folder);
		CStandInAccount a = data.Create(CPacket.eAccountType.eAT_NORMAL, "alice", "secret1", "alice");
		a.premiumEnd = premiumEnd;
		CStandInCoupon coupon = new CStandInCoupon();
		coupon.code = COUPON;
		coupon.bonusGP = 500;
		data.coupons.Add(coupon);
		data.Save();
		return folder;
	}

	static List<string> Run(string data, string script, List<string> log, out CStandInAccount alice)
	{
		string prefs = data + "-prefs";
		try
		{
			using (CStandInServers servers = CStandInServers.Start(data))
			{
				List<string> screens = HostTests.RunHost(prefs, script + "quit\n", log);
				alice = servers.m_data.Find(UID);
				return screens;
			}
		}
		finally
		{
			foreach (string folder in new string[] { data, prefs })
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void Store_ListsTheItems_PurchaseEndsUnpaid()
	{
		List<string> log = new List<string>();
		CStandInAccount alice;
		// the GP item's Buy, Yes
		List<string> screens = Run(NewData(), MAIN_PAGE + STORE + "screen\nclick 419 313\nwait 1\nclick 360 350\nwait 1\nscreen\n", log, out alice);
		Assert.Equal(2, screens.Count);
		foreach (string texture in new string[] { "item_icon_1", "item_icon_5", "item_tag_hot", "item_tag_best", "item_tag_sale", "item_price_dollar" })
			Assert.Contains("texture " + texture + " ", screens[0]);
		Assert.Contains("text \"" + "The purchase was not completed: no payment was made." + "\"", screens[1]);
		Assert.Equal(CStandInData.START_GP, alice.gp);
		Assert.DoesNotContain(log, line => line.Contains("GS_VERIFY_GMARKET"));
	}

	[Fact]
	public void Coupon_GivesItsGPOnce()
	{
		List<string> log = new List<string>();
		CStandInAccount alice;
		string script = MAIN_PAGE + "click 720 603\n" + LOGIN + COUPON_DIALOG + "type " + COUPON.ToLowerInvariant() + "\nclick 360 398\nwait 1\nscreen\n"
			+ "click 480 350\nwait 1\nclick 720 603\nwait 1\n" + COUPON_DIALOG + "type " + COUPON + "\nclick 360 398\nwait 1\nscreen\n";
		List<string> screens = Run(NewData(), script, log, out alice);
		Assert.Contains("text \"Coupon accepted. You received 500 GP.\"", screens[0]);
		Assert.Contains("text \"This coupon has already been used.\"", screens[1]);
		Assert.Equal(CStandInData.START_GP + 500, alice.gp);
	}

	[Fact]
	public void Coupon_BadCodeIsRefusedByTheDialog()
	{
		List<string> log = new List<string>();
		CStandInAccount alice;
		// too short: OK stays disabled; 12 characters with a dash: the dialog's wrong-code notice
		string script = MAIN_PAGE + "click 720 603\n" + LOGIN + COUPON_DIALOG + "type ABCD1234\nclick 360 398\nwait 1\nscreen\n"
			+ "type EFG-\nclick 360 398\nwait 1\nscreen\n";
		List<string> screens = Run(NewData(), script, log, out alice);
		Assert.Contains("text \"ABCD1234\"", screens[0]);
		Assert.Contains("text \"The coupon code is not valid.\"", screens[1]);
		Assert.DoesNotContain(log, line => line.Contains("GS_VERIFY_COUPON"));
		Assert.Equal(CStandInData.START_GP, alice.gp);
	}

	[Fact]
	public void PremiumExpiry_NoticeLeadsToTheStore()
	{
		List<string> log = new List<string>();
		CStandInAccount alice;
		// the day ticket ends 20 s after now: not yet at the login, expired 25 s (of game time) later; "Item"
		string script = MAIN_PAGE + "click 720 603\n" + LOGIN + "screen\nwait 25\nscreen\nclick 600 350\nwait 1\nscreen\n";
		List<string> screens = Run(NewData(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 20), script, log, out alice);
		Assert.DoesNotContain("Your day ticket has expired.", screens[0]);
		Assert.Contains("text \"Your day ticket has expired.\"", screens[1]);
		Assert.Contains("texture item_icon_1 ", screens[2]);
		Assert.Contains("# GAME # C -> S : GS_EXPIRATION_PREMIUM_ITEM_CONFIRM_REQUEST", log);
	}

	// The host in this test's own process, so that the test's own call makes a receipt ready between commands (the only
	// in-process host of the test run: the engine stand-in is static).
	[Fact]
	public void Receipt_SentAfterLogin_AppliedOnce_RefusedTheSecondTime()
	{
		string data = NewData(), prefs = data + "-prefs";
		StringWriter output = new StringWriter();
		TextWriter console = CHost.Output;
		Func<string, string> run = delegate(string script)
		{
			output.GetStringBuilder().Clear();
			foreach (string line in script.Split('\n'))
				CHost.Command(line);
			CHost.Command("screen");
			return output.ToString();
		};
		try
		{
			using (CStandInServers servers = CStandInServers.Start(data))
			{
				CHost.Output = output;
				CHost.Start(new string[] { "--prefs", prefs });
				run(MAIN_PAGE);
				// a rename item bought before the login: sent after it, then the forced nickname change
				Billing.MakeReceiptReady(UID, 3, "order-1");
				Assert.Contains("text \"Enter your new user name.\"", run("click 240 603\n" + LOGIN + "wait 1"));
				Assert.Contains("text \"Name change bought.\"", run("click 554 340\ntype bob\nclick 480 423\nwait 1"));
				Assert.Equal("bob", servers.m_data.Find(UID).nick);
				// the same receipt again: refused, and the store refuses a purchase while it is pending
				Billing.MakeReceiptReady(UID, 3, "order-1");
				Assert.Contains("text \"An error occurred.\\n(code: 311)\"", run("click 480 350\nwait 1"));
				Assert.Contains("text \"Your previous purchase is not complete.\"", run("click 480 350\nclick 240 603\nwait 1\nclick 419 313\nclick 360 350\nwait 1"));
				Assert.Equal(0, servers.m_data.Find(UID).nickChangeItemSeq);
				// GP, a day ticket, a record eraser
				Billing.MakeReceiptReady(UID, 2, "order-2");
				Assert.Contains("text \"GP bought.\"", run("click 480 350\nwait 1"));
				Billing.MakeReceiptReady(UID, 1, "order-3");
				Assert.Contains("text \"Day ticket bought.\"", run("click 480 350\nwait 1"));
				Billing.MakeReceiptReady(UID, 4, "order-4");
				Assert.Contains("text \"Your record has been reset.\"", run("click 480 350\nwait 1"));
				CStandInAccount alice = servers.m_data.Find(UID);
				Assert.Equal(CStandInData.START_GP + 11000, alice.gp);
				Assert.True(alice.premiumEnd > DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 32 * 24 * 60 * 60);
				Assert.Equal(1, alice.resetBaseScoreCount);
			}
		}
		finally
		{
			CHost.Output = console;
			// the servers' tables (in this process) look up their own "GlobalObject" by name
			UnityEngine.GameObject global = UnityEngine.GameObject.Find("GlobalObject");
			if (global != null)
				global.SetActive(false);
			foreach (string folder in new string[] { data, prefs })
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
		}
	}
}
