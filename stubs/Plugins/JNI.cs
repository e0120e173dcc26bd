// Stand-in for the raw JNI bridge, for the app's Java activity and for the Java helper classes behind it (Gallery,
// SNS, AndroidMarketBilling, UtilFunction). The gallery is the Pictures folder in the prefs folder; the sign-in and
// billing services are their own stand-ins (SNS.cs, Billing.cs: billing answers unpaid). The activity's messages
// (back key, network switch) are sent when the host is told to.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using UnityEngine;

public static class JNI
{
	// A class handle is its 1-based index in m_classes; a helper object and the activity are the class handle
	// itself. A method id is the index of "Class.method" in m_methods. A java string is an unmanaged char pointer.
	static List<string> m_classes = new List<string>();
	static List<string> m_methods = new List<string>();
	static Dictionary<string, IntPtr> m_strings = new Dictionary<string, IntPtr>();
	static string m_openUDID;
	static bool m_c2dmRegistered;
	// PlugInManager.eNetworkReachable: 0 none, 1 3G, 2 Wi-Fi
	static int m_network = NetworkInterface.GetIsNetworkAvailable() ? 2 : 0;
	static readonly string[] NETWORK_NAMES = { "none", "3g", "wifi" };

	// The activity's back key: the Java side asks the game for its exit dialog.
	public static void PressBack()
	{
		JavaMessages.Send("GlobalObject", "ShowExitView", "");
	}

	// The phone's connection changes to "wifi", "3g" or "none": the activity's receiver tells the game the new type.
	public static void SwitchNetwork(string type)
	{
		int network = Array.IndexOf(NETWORK_NAMES, type);
		if (network < 0)
			throw new ArgumentException("network: wifi, 3g or none", "type");
		if (network != m_network)
		{
			m_network = network;
			JavaMessages.Send("GlobalObject", "ChangeNetworkConnectionType", type);
		}
	}

	public static IntPtr FindClass(string name)
	{
		name = name.Substring(name.LastIndexOf('/') + 1);
		if (!m_classes.Contains(name))
			m_classes.Add(name);
		return (IntPtr)(m_classes.IndexOf(name) + 1);
	}

	public static int GetStaticFieldID(IntPtr cls, string name, string sig)
	{
		return 0;
	}

	public static IntPtr GetStaticObjectField(IntPtr cls, int fieldId)
	{
		return cls;
	}

	public static int GetMethodID(IntPtr cls, string name, string sig)
	{
		string method = m_classes[(int)cls - 1] + "." + name;
		if (!m_methods.Contains(method))
			m_methods.Add(method);
		return m_methods.IndexOf(method);
	}

	public static IntPtr NewObject(IntPtr cls, int ctorId, params IntPtr[] args)
	{
		return cls;
	}

	public static IntPtr NewGlobalRef(IntPtr obj)
	{
		return obj;
	}

	public static void DeleteGlobalRef(IntPtr obj)
	{
	}

	public static IntPtr NewStringUTF(string s)
	{
		if (s == null)
			return IntPtr.Zero;
		IntPtr p;
		if (!m_strings.TryGetValue(s, out p))
		{
			p = Marshal.StringToHGlobalAnsi(s);
			m_strings[s] = p;
		}
		return p;
	}

	public static IntPtr GetStringUTFChars(IntPtr jstr, int isCopy)
	{
		return jstr;
	}

	public static void CallVoidMethod(IntPtr obj, int mid, params IntPtr[] args)
	{
		switch (m_methods[mid])
		{
		case "Gallery.Launch":
			// the newest picture of the phone's Pictures folder (in the prefs folder) becomes the profile file
			DirectoryInfo folder = new DirectoryInfo(Path.Combine(EngineHost.PrefsFolder, "Pictures"));
			FileInfo[] pictures = folder.Exists ? folder.GetFiles() : new FileInfo[0];
			Array.Sort(pictures, (a, b) => b.LastWriteTimeUtc.CompareTo(a.LastWriteTimeUtc));
			if (pictures.Length > 0)
			{
				pictures[0].CopyTo(Path.Combine(EngineHost.PrefsFolder, "profile.jpg"), true);
				JavaMessages.Send("Lobby", "GetProfileImage", "");
			}
			else
				JavaMessages.Send("Lobby", "SelectImageFailed", "");
			break;
		case "AndroidMarketBilling.PurchaseItem":
			Billing.PurchaseItem(Marshal.PtrToStringAnsi(args[0]), Marshal.PtrToStringAnsi(args[1]));
			break;
		case "AndroidMarketBilling.ResetReceiptReady":
			Billing.ResetReceiptReady(Marshal.PtrToStringAnsi(args[0]));
			break;
		case "AndroidMarketBilling.SetPurchaseRequestItemID":
			Billing.SetPurchaseRequestItemID(Marshal.PtrToStringAnsi(args[0]), Marshal.PtrToStringAnsi(args[1]));
			break;
		case "UtilFunction.OpenURL":
			Application.OpenURL(Marshal.PtrToStringAnsi(args[0]));
			break;
		case "SNS.LoginSNS":
			SNS.LoginSNS(Marshal.PtrToStringAnsi(args[0]));
			break;
		case "SNS.ConnectSNS":
			SNS.ConnectSNS(Marshal.PtrToStringAnsi(args[0]));
			break;
		case "SNS.LogoutSNS":
			SNS.LogoutSNS(Marshal.PtrToStringAnsi(args[0]));
			break;
		case "SNS.SendSNSMessage":
			SNS.SendSNSMessage(Marshal.PtrToStringAnsi(args[0]), Marshal.PtrToStringAnsi(args[1]), Marshal.PtrToStringAnsi(args[2]), Marshal.PtrToStringAnsi(args[3]));
			break;
		case "UtilFunction.ShowAlertView":
			Debug.Log("ShowAlertView: " + Marshal.PtrToStringAnsi(args[0]));
			break;
		case "UtilFunction.ShowWebView":
			Debug.Log("ShowWebView: " + Marshal.PtrToStringAnsi(args[0]));
			break;
		case "UtilFunction.RegisterC2DM":
			m_c2dmRegistered = true;
			break;
		case "UtilFunction.ExitApp":
			EngineHost.QuitRequested = true;
			break;
		}
	}

	public static IntPtr CallObjectMethod(IntPtr obj, int mid, params IntPtr[] args)
	{
		switch (m_methods[mid])
		{
		case "AndroidMarketBilling.GetSignedData":
			return NewStringUTF(Billing.GetSignedData());
		case "AndroidMarketBilling.GetSignature":
			return NewStringUTF(Billing.GetSignature());
		case "SNS.GetSNSToken":
			return NewStringUTF(SNS.GetSNSToken(Marshal.PtrToStringAnsi(args[0])));
		case "SNS.GetTwitterTokenSecret":
			return NewStringUTF(SNS.GetTwitterTokenSecret());
		case "SNS.GetSNSAccount":
			return NewStringUTF(SNS.GetSNSAccount());
		case "UtilFunction.GetOpenUDID":
			return NewStringUTF(GetOpenUDID());
		case "UtilFunction.GetRegistrationId":
			return NewStringUTF(m_c2dmRegistered ? InstallationValue("RegistrationId", 64) : "");
		case "UtilFunction.GetOSVersion":
			return NewStringUTF(Environment.OSVersion.VersionString);
		case "UtilFunction.GetDeviceType":
			return NewStringUTF(RuntimeInformation.OSArchitecture.ToString());
		case "UtilFunction.GetDeviceLanguage":
			return NewStringUTF(RegionInfo.CurrentRegion.TwoLetterISORegionName);
		}
		return NewStringUTF("");
	}

	public static int CallIntMethod(IntPtr obj, int mid, params IntPtr[] args)
	{
		switch (m_methods[mid])
		{
		case "UtilFunction.GetNetworkReachable":
			return m_network;
		case "AndroidMarketBilling.GetReceiptReady":
			return Billing.GetReceiptReady(Marshal.PtrToStringAnsi(args[0]));
		case "AndroidMarketBilling.GetPurchaseRequestItemID":
			return Billing.GetPurchaseRequestItemID(Marshal.PtrToStringAnsi(args[0]));
		case "UtilFunction.CanShowNoticeView":
			// the notice is a web page: shown when the phone is online
			return m_network > 0 ? 1 : 0;
		}
		return 0;
	}

	public static double CallDoubleMethod(IntPtr obj, int mid)
	{
		// UtilFunction.GetAvailableMemory, in MB
		return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024.0 * 1024.0);
	}

	// Made once per installation and kept in the player's folder, so the key that CAES derives from it holds.
	static string GetOpenUDID()
	{
		if (m_openUDID == null)
			m_openUDID = InstallationValue("OpenUDID", 20);
		return m_openUDID;
	}

	// A random hex value of this many bytes, made at the first call of an installation and kept in the player's folder
	// (the OpenUDID, the push registration token).
	static string InstallationValue(string name, int bytes)
	{
		string path = Path.Combine(EngineHost.PrefsFolder, name);
		if (!File.Exists(path))
		{
			Directory.CreateDirectory(EngineHost.PrefsFolder);
			File.WriteAllText(path, Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant());
		}
		return File.ReadAllText(path).Trim();
	}
}

// The Java side's UnitySendMessage: the message reaches the named object on a later frame, not inside the call.
sealed class JavaMessages : MonoBehaviour
{
	static JavaMessages s_instance;
	List<string[]> m_pending = new List<string[]>();

	internal static void Send(string objectName, string methodName, string arg)
	{
		if (s_instance == null)
		{
			GameObject go = new GameObject("JavaMessages");
			DontDestroyOnLoad(go);
			s_instance = (JavaMessages)go.AddComponent(typeof(JavaMessages));
		}
		s_instance.m_pending.Add(new string[] { objectName, methodName, arg });
	}

	void Update()
	{
		string[][] pending = m_pending.ToArray();
		m_pending.Clear();
		foreach (string[] msg in pending)
		{
			GameObject go = GameObject.Find(msg[0]);
			if (go != null)
				go.SendMessage(msg[1], msg[2]);
		}
	}
}
