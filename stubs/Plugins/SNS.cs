// Stand-in for the Facebook and Twitter sign-in services behind the app's Java SNS helper (not the real services):
// one local account per service, signed in without a network; each sign-in makes a new token (and, for Twitter, a
// token secret). LoginSNS tells the Lobby as the Java side does (UnitySendMessage "LoginBySNS"); ConnectSNS only
// signs in (the settings' link buttons); a post is logged.
using System;
using System.Security.Cryptography;

static class SNS
{
	static string[] s_token = new string[2];		// [0] Facebook, [1] Twitter; null: signed out
	static string s_tokenSecret = string.Empty;
	static string s_account = string.Empty;			// the account of the last sign-in

	static int Index(string facebook)
	{
		return facebook == "true" ? 0 : 1;
	}

	// The local user of each service.
	static string LocalAccount(int service)
	{
		return (service == 0 ? "fb" : "tw") + Environment.UserName.ToLowerInvariant();
	}

	static void SignIn(int service)
	{
		s_token[service] = Convert.ToHexString(RandomNumberGenerator.GetBytes(20)).ToLowerInvariant();
		if (service == 1)
			s_tokenSecret = Convert.ToHexString(RandomNumberGenerator.GetBytes(20)).ToLowerInvariant();
		s_account = LocalAccount(service);
	}

	internal static void LoginSNS(string facebook)
	{
		SignIn(Index(facebook));
		JavaMessages.Send("Lobby", "LoginBySNS", facebook == "true" ? "facebook" : "twitter");
	}

	internal static void ConnectSNS(string facebook)
	{
		SignIn(Index(facebook));
	}

	internal static void LogoutSNS(string facebook)
	{
		s_token[Index(facebook)] = null;
		if (facebook != "true")
			s_tokenSecret = string.Empty;
	}

	// A post goes out as the local user of the service (signed in first, as the Java side asks); it is logged.
	internal static void SendSNSMessage(string facebook, string image, string title, string descript)
	{
		int service = Index(facebook);
		if (s_token[service] == null)
			SignIn(service);
		UnityEngine.Debug.Log("SNS post (" + LocalAccount(service) + "): " + title + " | " + descript + (image.Length > 0 ? " | " + image : ""));
	}

	internal static string GetSNSToken(string facebook)
	{
		return s_token[Index(facebook)] ?? string.Empty;
	}

	internal static string GetTwitterTokenSecret()
	{
		return s_tokenSecret;
	}

	internal static string GetSNSAccount()
	{
		return s_account;
	}
}
