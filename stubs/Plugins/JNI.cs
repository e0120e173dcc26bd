// Stand-in for the raw JNI bridge and for the app's Java helper classes behind it (Gallery, SNS,
// AndroidMarketBilling, UtilFunction), answering as a device without a gallery, SNS accounts, billing or push
// service would. Billing answers unpaid.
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
			JavaMessages.Send("Lobby", "SelectImageFailed", "");
			break;
		case "AndroidMarketBilling.PurchaseItem":
			JavaMessages.Send("GlobalObject", "PurchaseFailed", "");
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
		case "UtilFunction.ShowAlertView":
			Debug.Log("ShowAlertView: " + Marshal.PtrToStringAnsi(args[0]));
			break;
		}
	}

	public static IntPtr CallObjectMethod(IntPtr obj, int mid, params IntPtr[] args)
	{
		switch (m_methods[mid])
		{
		case "AndroidMarketBilling.GetSignedData":
		case "AndroidMarketBilling.GetSignature":
			return NewStringUTF("err");
		case "SNS.GetSNSToken":
			return NewStringUTF(SNS.GetSNSToken(Marshal.PtrToStringAnsi(args[0])));
		case "SNS.GetTwitterTokenSecret":
			return NewStringUTF(SNS.GetTwitterTokenSecret());
		case "SNS.GetSNSAccount":
			return NewStringUTF(SNS.GetSNSAccount());
		case "UtilFunction.GetOpenUDID":
			return NewStringUTF(GetOpenUDID());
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
			// 2 = WiFi, 0 = none (PlugInManager.eNetworkReachable)
			return NetworkInterface.GetIsNetworkAvailable() ? 2 : 0;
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
		{
			string path = Path.Combine(EngineHost.PrefsFolder, "OpenUDID");
			if (!File.Exists(path))
			{
				Directory.CreateDirectory(EngineHost.PrefsFolder);
				File.WriteAllText(path, Convert.ToHexString(RandomNumberGenerator.GetBytes(20)).ToLowerInvariant());
			}
			m_openUDID = File.ReadAllText(path).Trim();
		}
		return m_openUDID;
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
