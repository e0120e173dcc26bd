/*
 * Routes device features (photo picking, in-app purchase, alerts, web views, URL opening, social
 * sign-in and posting, device and bundle details, purchase receipt flags) to native code chosen by
 * Application.platform at every call. On an iPhone player it calls functions linked into the app
 * through DllImport("__Internal"). On Android it forwards to AndroidPlugInManager. On other
 * platforms most calls do nothing or return a fallback such as "err", false, 0, -100 or a
 * PlayerPrefs value. The only state is three cached strings (UDID, bundle ID, bundle version),
 * each filled on first request. Some values, like SNS tokens and iPhone receipt flags, are read
 * from PlayerPrefs, so they depend on other code storing them under the same keys.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

public class PlugInManager
{
	
	/// <summary>
	/// GetNetworkReachable casts the native int straight to this enum, so native code must return
	/// 0, 1 or 2 in this declaration order to match a named member.
	/// </summary>
	public enum eNetworkReachable
	{
		eNR_NONE,
		eNR_3G,
		eNR_WIFI,
	}

	/// <summary>
	/// Cache for GetOpenUDID, where string.Empty means not fetched yet. If the native call itself
	/// returns an empty string, the next call asks again.
	/// </summary>
	static string UDID = string.Empty;
	/// <summary>
	/// Cached the same way as UDID, here by GetBundleID and GetBundleVersion. These two are
	/// protected, so subclasses can read or preset them.
	/// </summary>
	protected static string bundleID = string.Empty;
	protected static string bundleVersion = string.Empty;
	
	// internal method
	#region

	#region dll import for iPhone
	
	[DllImport("__Internal", EntryPoint="_CallImagePicker")]
	private static extern void _CallImagePicker();

	/// <summary>
	/// The "__Internal" entry points resolve only inside an iPhone build, so each public wrapper
	/// checks the platform before calling one.
	/// </summary>
	[DllImport("__Internal", EntryPoint="_RequestItemList")]
	private static extern void _RequestItemList(string itemIDList);

	[DllImport("__Internal", EntryPoint="_PurchaseItem")]
	private static extern void _PurchaseItem(string uid, string itemID);	

	[DllImport("__Internal", EntryPoint="_ShowIndicator")]
	private static extern void _ShowIndicator();

	[DllImport("__Internal", EntryPoint="_HideIndicator")]
	private static extern void _HideIndicator();	
	
	[DllImport("__Internal", EntryPoint="_ShowAlertView")]
	private static extern void _ShowAlertView(string msg);

	[DllImport("__Internal", EntryPoint="_ShowWebView")]
	private static extern void _ShowWebView(string url, string msg);	

	[DllImport("__Internal", EntryPoint="_HideWebView")]
	private static extern void _HideWebView();
	
	[DllImport("__Internal", EntryPoint="_CanShowNoticeView")]
	private static extern int _CanShowNoticeView();
	
	[DllImport("__Internal", EntryPoint="_OpenURL")]
	private static extern int _OpenURL(string strURL);
	
	[DllImport("__Internal", EntryPoint="_sendSNSMessage")]
	private static extern void _sendSNSMessage(bool bFacebook, string image, string title, string descript);

	[DllImport("__Internal", EntryPoint="_connectSNS")]
	private static extern void _connectSNS(bool bFacebook);

	[DllImport("__Internal", EntryPoint="_loginSNS")]
	private static extern void _loginSNS(bool bFacebook);
	
	[DllImport("__Internal", EntryPoint="_logoutSNS")]
	private static extern void _logoutSNS(bool bFacebook);
	
	[DllImport("__Internal", EntryPoint="_GetOSVersion")]
	private static extern string _GetOSVersion();	
	
	[DllImport("__Internal", EntryPoint="_GetDeviceType")]
	private static extern string _GetDeviceType();
	
	[DllImport("__Internal", EntryPoint="_GetNetworkReachable")]
	private static extern int _GetNetworkReachable();
	
	[DllImport("__Internal", EntryPoint="_GetOpenUDID")]
	private static extern string _GetOpenUDID();
	
	[DllImport("__Internal", EntryPoint="_GetBundleID")]
	private static extern string _GetBundleID();

	[DllImport("__Internal", EntryPoint="_GetBundleVersion")]
	private static extern string _GetBundleVersion();
	
	#endregion
	
	
	#endregion
	
	// external method - common
	#region 


	public static void SelectPhoto()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer){
						
			_CallImagePicker();

		}	
		else if(Application.platform == RuntimePlatform.Android){
			
			// The iPhone and Android branches are exclusive; on any other platform, the editor
			// included, selecting a photo does nothing.
			AndroidPlugInManager.CallAndroidGallery();
		}
	}

	/// <summary>
	/// Only the iPhone asks for the item list here; on Android and elsewhere the call is a no-op.
	/// </summary>
	public static void RequestItemList(string itemIDList)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			
			_RequestItemList(itemIDList);			
		}
	}
	
	public static void PurchaseItem(uint uid, string itemID)
	{
		// The log line runs Convert.ToInt32 on every platform before dispatch. An itemID that is
		// not an integer string throws FormatException, and no purchase is made; a null itemID
		// logs as 0.
		CUtil.Log("Try PurchaseItem uid:" + uid + " itemID:" + Convert.ToInt32(itemID));

		if(Application.platform == RuntimePlatform.IPhonePlayer){
			
			// The numeric uid crosses to native code as a decimal string, e.g. 42 becomes "42", on
			// both platforms.
			_PurchaseItem(uid.ToString(), itemID);			
		}
		else if(Application.platform == RuntimePlatform.Android){

			AndroidPlugInManager.PurchaseItem(uid.ToString(), itemID);
		}
	}
	
	public static void ShowIndicator(bool bShow)
	{
		CUtil.Log("start1 " + bShow);

		// The indicator exists only on iPhone; elsewhere this method just writes the two log
		// lines.
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			
			if(bShow)
			{
				_ShowIndicator();
			}
			else
			{
				_HideIndicator();
			}
			
		}	

		CUtil.Log("end1");

	}

	public static void ShowAlertView(string msg)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			
			_ShowAlertView(msg);
			
		}	
		else if(Application.platform == RuntimePlatform.Android){
			
			AndroidPlugInManager.ShowAlertView(msg);
		}
	}

	public static void ShowWebView(string url, string msg)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer){

			_ShowWebView(url, msg);
			
		}
		else if(Application.platform == RuntimePlatform.Android){

			AndroidPlugInManager.ShowWebView(url, msg);
		}
	}

	public static void HideWebView()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			
			_HideWebView();			
		}
	}

	/// <summary>
	/// Native code reports an int, and any positive value counts as true. Zero, negatives and
	/// platforms without a plugin give false.
	/// </summary>
	public static bool CanShowNoticeView()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			
			if(_CanShowNoticeView() > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else if(Application.platform == RuntimePlatform.Android){
			
			if(AndroidPlugInManager.CanShowNoticeView() > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		return false;
		
	}
	
	public static void OpenURL(string strURL)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			
			// The int that _OpenURL returns is discarded, so callers cannot tell whether the URL
			// opened.
			_OpenURL(strURL);			
		}
		else if(Application.platform == RuntimePlatform.Android){	
			
			AndroidPlugInManager.OpenURL(strURL);
		}
	}

	public static void PostSNSMessage(bool bFacebook, string image, string title, string descript)
	{
		// Only for Twitter (bFacebook false) is the localized ST_TWITTER_PREFIX string put in
		// front of the title. With prefix "P" and title "T" the native side gets "PT"; Facebook
		// titles pass unchanged.
		if(bFacebook == false)
		{
			title = CStringTable.GetString("ST_TWITTER_PREFIX") + title;
		}

		if(Application.platform == RuntimePlatform.IPhonePlayer){
			
			_sendSNSMessage(bFacebook, image, title, descript);
		}
		else if(Application.platform == RuntimePlatform.Android){
			
			AndroidPlugInManager.sendSNSMessage(bFacebook, image, title, descript);
		}
		
	}

	public static void ConnectSNS(bool bFacebook)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			
			_connectSNS(bFacebook);
		}
		else if(Application.platform == RuntimePlatform.Android){
			
			AndroidPlugInManager.CallconnectSNS(bFacebook);
		}
	}
	
	public static void LogInSNS(bool bFacebook)
	{		
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			
			_loginSNS(bFacebook);
		}
		else if(Application.platform == RuntimePlatform.Android){
			
			AndroidPlugInManager.CallLoginSNS(bFacebook);
		}
	}

	public static void LogOutSNS(bool bFacebook)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			
			_logoutSNS(bFacebook);
		}
		else if(Application.platform == RuntimePlatform.Android){
			
			AndroidPlugInManager.CallLogoutSNS(bFacebook);
		}
	}
	

	public static string GetOSVersion()
	{
		CUtil.Log("start2");
		
		// "err" is what callers see on platforms other than iPhone and Android, the editor
		// included.
		string strRet = "err";
		
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			
			strRet = _GetOSVersion();
		}
		else if(Application.platform == RuntimePlatform.Android){
			
			strRet = AndroidPlugInManager.GetOSVersion();
		}

		CUtil.Log("end2 " + strRet);
		
		return strRet;		
	}

	public static string GetDeviceType()
	{
		CUtil.Log("start3");

		string strRet = "err";
		
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			
			strRet = _GetDeviceType();
		}
		else if(Application.platform == RuntimePlatform.Android){
			
			strRet = AndroidPlugInManager.GetDeviceType();
		}
		CUtil.Log("end3" + strRet);
				
		return strRet;
	}

	public static eNetworkReachable GetNetworkReachable()
	{
		CUtil.Log("start4");

		// Off iPhone and Android, -100 is cast to eNetworkReachable, which matches no named
		// member, so comparisons with eNR_NONE are false there.
		int iRet = -100;

		
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			
			iRet = _GetNetworkReachable();
		}
		else if(Application.platform == RuntimePlatform.Android){
			
			iRet = AndroidPlugInManager.GetNetworkReachable();
		}
		CUtil.Log("end5" + iRet);

		return (eNetworkReachable) iRet;		
	}
	
	public static string GetOpenUDID()
	{
		if(UDID == string.Empty)
		{
			// The editor check comes before the platform checks, so the editor always gets a fixed
			// placeholder ID. Non-mobile players leave the cache empty and return an empty string.
			if(Application.isEditor)
			{
				UDID = "05dcdf5aa61b783bf70a1e2c42aa04a3a102ace9";
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				UDID = PlugInManager._GetOpenUDID();
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
				UDID = AndroidPlugInManager.GetOpenUDID();
			}
		}
		
		return UDID;
	}
	
	public static string GetBundleID()
	{
		if(bundleID == string.Empty)
		{
		
			// Same order as GetOpenUDID: a fixed value in the editor, the native value on devices,
			// and empty elsewhere.
			if(Application.isEditor)
			{
				bundleID = "com.example.janryumoniphone";
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				bundleID = _GetBundleID();
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
				bundleID = AndroidPlugInManager.GetBundleID();
			}
		}
		
		return bundleID;
	}
	
	public static string GetBundleVersion()
	{
		if(bundleVersion == string.Empty)
		{
		
			// The editor gets a placeholder version string. Native results are cached after the
			// first non-empty answer.
			if(Application.isEditor)
			{
				bundleVersion = "x.x.xx.x.xxxx";
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				bundleVersion = _GetBundleVersion();
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
				bundleVersion = AndroidPlugInManager.GetBundleVersion();
			}
		}
		
		return bundleVersion;
	}
	
	public static void InitUnityPlayerActivity()
	{
		// Does nothing outside Android.
		if(Application.platform == RuntimePlatform.Android){
			
			AndroidPlugInManager.InitUnityPlayerActivity();
		}
	}

	
	#endregion

	
	// external method
	#region 
	
	public static string GetSNSToken(bool bFacebook)
	{
		// Android asks the plugin per network. Every other platform reads PlayerPrefs "token"
		// whatever bFacebook is, and gets "" if that key was never set.
		if(Application.platform == RuntimePlatform.Android){
			
			return AndroidPlugInManager.GetSNSToken(bFacebook);
		}
		else
		{
			return PlayerPrefs.GetString("token");
		}
	}
	
	public static string GetSNSTokenSecret()
	{
		if(Application.platform == RuntimePlatform.Android){
			
			return AndroidPlugInManager.GetSNSTokenSecret();
		}
		else
		{
			return PlayerPrefs.GetString("secret");
		}
	}
	
	/// <summary>
	/// Like the token getters: the plugin on Android, otherwise PlayerPrefs "account", with "" when
	/// absent.
	/// </summary>
	public static string GetSNSAccount()
	{
		if(Application.platform == RuntimePlatform.Android){
			
			return AndroidPlugInManager.GetSNSAccount();
		}
		else
		{
			return PlayerPrefs.GetString("account");
		}
	}
	
	public static string GetDeviceLanguage()
	{
		// Only Android has a language lookup here; other platforms return "err".
		string strRet = "err";
		CUtil.Log("start6");
		
		if(Application.platform == RuntimePlatform.Android){
			
			strRet = AndroidPlugInManager.GetDeviceLanguage();
		}
		
		CUtil.Log("end6 " + strRet);
		
		return strRet;
	}

	public static string GetSignedData()
	{
		string strRet = "err";
		CUtil.Log("start7");
		
		if(Application.platform == RuntimePlatform.Android){

			strRet = AndroidPlugInManager.GetSignedData();
		}
		
		// "err" is the failure sentinel. It is also logged as an error when the Android plugin
		// itself returns "err", so callers must compare against it.
		if(strRet == "err")
		{
			CUtil.LogError("end7 err");
		}
		else
		{
			CUtil.Log("end7");
		}
		
		return strRet;
	}
	
	public static string GetSignature()
	{
		string strRet = "err";
		CUtil.Log("start8");
		
		if(Application.platform == RuntimePlatform.Android){

			strRet = AndroidPlugInManager.GetSignature();
		}
		
		// Same sentinel handling as GetSignedData.
		if(strRet == "err")
		{
			CUtil.LogError("end8 err");
		}
		else
		{
			CUtil.Log("end8");
		}

		return strRet;
	}

	public static int GetReceiptReady(string uid)
	{
		CUtil.Log("start9");
		
		// On iPhone the flag is read from the key uid + "_ReceiptReady", e.g. uid "42" reads
		// "42_ReceiptReady", with 0 if unset. Other platforms without a plugin return -100.
		int iRet = -100;
		
		if(Application.platform == RuntimePlatform.Android){

			iRet = AndroidPlugInManager.GetReceiptReady(uid); 
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer){
		
			iRet = PlayerPrefs.GetInt(uid + "_ReceiptReady");
		}

		CUtil.Log("end9 " + iRet);
		
		return iRet;
	}

	public static void ResetReceiptReady(string uid)
	{
		CUtil.Log("start10");
		
		if(Application.platform == RuntimePlatform.Android){

			AndroidPlugInManager.ResetReceiptReady(uid);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer){
		
			// Writes 0 to the same key GetReceiptReady reads, so a later read on iPhone returns 0.
			// PlayerPrefs.Save is not called here.
			PlayerPrefs.SetInt(uid + "_ReceiptReady", 0);
		}
		
		CUtil.Log("start11");
	}

	public static int GetPurchaseRequestItemID(string uid)
	{
		if(Application.platform == RuntimePlatform.Android){
			
			return AndroidPlugInManager.GetPurchaseRequestItemID(uid);
		}
		
		// Every platform except Android, iPhone included, reads uid + "_PurchaseRequestItemID" and
		// gets 0 when the key is absent.
		return PlayerPrefs.GetInt(uid + "_PurchaseRequestItemID");
	}

	public static void ExitApp()
	{
		if(Application.platform == RuntimePlatform.Android){
			
			// PlayerPrefs are saved before the plugin exits the app, so values set this session
			// are written out first. Outside Android nothing happens.
			PlayerPrefs.Save();
			AndroidPlugInManager.ExitApp();
		}
	}

	public static void SetScreenOrientation()
	{
		if(Application.platform == RuntimePlatform.Android){
			
			AndroidPlugInManager.SetScreenOrientation();
		}
	}

	public static double GetAvailableMemory()
	{
		if(Application.platform == RuntimePlatform.Android){
			
			return AndroidPlugInManager.GetAvailableMemory();
		}
		
		// Platforms other than Android report 0 rather than a measured amount.
		return 0;		
	}

	public static string GetRegistrationId()
	{
		// Unlike the other getters, the fallback here is an empty string, not "err".
		string strRet = string.Empty;
		if(Application.platform == RuntimePlatform.Android){
		
			strRet = AndroidPlugInManager.GetRegistrationId();
		}
		return strRet;
	}

	public static void RegisterC2DM()
	{
		if(Application.platform == RuntimePlatform.Android){
			
			AndroidPlugInManager.RegisterC2DM();
		}
	}

	public static void ShowCancelAlertView(string msg, string ok, string cancel)
	{
		// Only Android shows the two-button alert; on iPhone and elsewhere the call is a no-op.
		if(Application.platform == RuntimePlatform.Android){
		
			AndroidPlugInManager.ShowCancelAlertView(msg, ok, cancel);
		}
	}
	#endregion
}
