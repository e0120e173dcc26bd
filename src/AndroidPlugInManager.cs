/*
 * Bridges Unity script calls to Java helper classes through a JNI wrapper. InitUnityPlayerActivity
 * must run first: it reads the static currentActivity field of UnityPlayer and keeps it as a
 * global reference in obj_Activity, which every bridge method passes to its helper's constructor.
 * Each bridge method then takes the same steps: find the helper class, construct a new instance
 * around the Activity, store a global reference to it in JavaClass, resolve one instance method by
 * name and JNI signature, and invoke it. String results come back through GetStringUTFChars and
 * PtrToStringAnsi, and int or double results come straight from the call.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// All members are static, so the cached Activity, the latest helper reference and the exit-dialog
/// flag are shared by every caller in the process.
/// </summary>
public class AndroidPlugInManager {
	/// <summary>
	/// This is overwritten with a new global reference by every bridge call, which deletes the
	/// previous one, so it only ever points at the helper created by the latest call.
	/// </summary>
	static IntPtr javaClassRef;
	/// <summary>
	/// The IntPtr.Zero check covers the first bridge call, when no helper reference has been stored
	/// yet and there is nothing to release.
	/// </summary>
	static IntPtr JavaClass {
		get { return javaClassRef; }
		set {
			if (javaClassRef != IntPtr.Zero)
				JNI.DeleteGlobalRef (javaClassRef);
			javaClassRef = value;
		}
	}
	/// <summary>
	/// These three are filled only by InitUnityPlayerActivity; until it runs, obj_Activity keeps
	/// its default IntPtr.Zero, and that is the value each bridge method would pass to its helper
	/// constructor.
	/// </summary>
	static IntPtr cls_Activity;
	static IntPtr obj_Activity;
	static int fid_Activity;

	/// <summary>
	/// Only InitUnityPlayerActivity and setExitDialogCalcel write this flag; nothing in this class
	/// reads Java state to update it.
	/// </summary>
	static bool bExitDialogVisible = false;

#region System Native Function

	/// <summary>
	/// Reports the flag held on the C# side and makes no call into Java.
	/// </summary>
	public static bool isExitDialogShow(){
		return bExitDialogVisible;
	}

	/// <summary>
	/// The parameter defaults to false, but whatever the caller passes is stored as given, so
	/// passing true marks the dialog as visible.
	/// </summary>
	public static void setExitDialogCalcel(bool bVisible=false) {
		bExitDialogVisible = bVisible;
	} 


	/// <summary>
	/// Resets the exit-dialog flag and refreshes the cached Activity. On a repeat call the earlier
	/// global reference is deleted before the new one replaces it.
	/// </summary>
	public static void InitUnityPlayerActivity() {
		bExitDialogVisible = false;
		
		cls_Activity = JNI.FindClass ("com/unity3d/player/UnityPlayer");
		fid_Activity = JNI.GetStaticFieldID (cls_Activity, "currentActivity", "Landroid/app/Activity;");
		if (obj_Activity != IntPtr.Zero)
			JNI.DeleteGlobalRef (obj_Activity);
		// The static field value comes back as a local reference, so it is promoted to a global
		// one to stay valid for the later bridge calls that pass it on.
		obj_Activity = JNI.NewGlobalRef (JNI.GetStaticObjectField (cls_Activity, fid_Activity));
	}

	/// <summary>
	/// Builds a Gallery helper around the Activity and calls its no-argument Launch method.
	/// </summary>
	public static void CallAndroidGallery()
	{
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/Gallery");
		// "<init>" with the signature (Landroid/app/Activity;)V selects the constructor that takes
		// one Activity; every helper class used in this file is resolved through that same
		// constructor.
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		// The method ID is looked up on class_ref, the class just instantiated, so a Launch method
		// with this exact signature must exist on it.
		int method_id = JNI.GetMethodID (class_ref, "Launch", "()V");
		JNI.CallVoidMethod (JavaClass, method_id);
	} 

	//call Native Func
	public static void CallLoginSNS(bool bFacebook)
	{
		// The bool reaches Java as the string "true" or "false", not as a jboolean, because
		// LoginSNS is resolved with a single String parameter; passing true sends "true".
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/SNS");
        int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		// JNI type descriptor for java.lang.String; signatures are built by concatenating it, so
		// one copy gives (Ljava/lang/String;)V.
		const string szParam= "Ljava/lang/String;";

		int method_id = JNI.GetMethodID (class_ref, "LoginSNS", "("+szParam+")V");
		JNI.CallVoidMethod (JavaClass, method_id, 
		                   JNI.NewStringUTF((bFacebook==true)?"true":"false")
		                   );
	}

	//call Native Func
	public static void CallLogoutSNS(bool bFacebook)
	{
		// Follows CallLoginSNS step for step on a new SNS helper and differs only in calling
		// LogoutSNS.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/SNS");
        int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);

		const string szParam= "Ljava/lang/String;";

		int method_id = JNI.GetMethodID (class_ref, "LogoutSNS", "("+szParam+")V");
		JNI.CallVoidMethod (JavaClass, method_id,
		                    JNI.NewStringUTF((bFacebook==true)?"true":"false")
		                    );
	}

	//send sns 
	public static void sendSNSMessage(bool bFacebook, string image, string title, string descript)
	{
		// The four arguments reach Java in the order flag, image, title, descript, filling the
		// four String slots of the signature in that order.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/SNS");
        int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		const string szParam= "Ljava/lang/String;";
		
		// Four copies of szParam yield a signature with four String parameters and a void return.
		// Adding or removing a parameter means changing both this count and the argument list
		// below.
		int method_id = JNI.GetMethodID (class_ref, "SendSNSMessage", "("+szParam+szParam+szParam+szParam+")V");
		JNI.CallVoidMethod (JavaClass, method_id, 
		                    JNI.NewStringUTF((bFacebook==true)?"true":"false"),
		                    JNI.NewStringUTF((image)),
		                    JNI.NewStringUTF((title)),
		                    JNI.NewStringUTF((descript))
		                    );
	}

	//call Native Func
	public static void CallconnectSNS(bool bFacebook)
	{
		// Same shape as CallLoginSNS, calling ConnectSNS with the flag sent as a string.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/SNS");
        int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		const string szParam= "Ljava/lang/String;";

		int method_id = JNI.GetMethodID (class_ref, "ConnectSNS", "("+szParam+")V");
		JNI.CallVoidMethod (JavaClass, method_id, 
		                    JNI.NewStringUTF((bFacebook==true)?"true":"false")
		                    );
	}

	// //1102SNS
	public static string GetSNSToken(bool bFacebook) {

		// Unlike the void SNS calls, this one reads a result: CallObjectMethod returns a jstring
		// handle, GetStringUTFChars exposes its characters, and PtrToStringAnsi copies them into a
		// managed string.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/SNS");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		const string szParam= "Ljava/lang/String;";
		
		// The Ljava/lang/String; after the parameter list declares a String return, which is why
		// CallObjectMethod is used here instead of CallVoidMethod.
		int method_id = JNI.GetMethodID (class_ref, "GetSNSToken", "("+szParam+")Ljava/lang/String;");

		IntPtr ipStr = JNI.CallObjectMethod(JavaClass, method_id, 
		                                    JNI.NewStringUTF((bFacebook==true)?"true":"false")
		                                    );
		IntPtr ipChar = JNI.GetStringUTFChars(ipStr, 0);

		return Marshal.PtrToStringAnsi(ipChar);
	}

	// //1102SNS
	public static string GetSNSTokenSecret () {
		
		// Takes no flag and calls a no-argument Java method whose name differs from this C#
		// method's name, so a rename on either side has to be matched on the other.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/SNS");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		int method_id = JNI.GetMethodID (class_ref, "GetTwitterTokenSecret", "()Ljava/lang/String;");
		
		IntPtr ipStr = JNI.CallObjectMethod(JavaClass, method_id);
		IntPtr ipChar = JNI.GetStringUTFChars(ipStr, 0);
		
		return Marshal.PtrToStringAnsi(ipChar);
	}

	//// 1102SNS
	public static string GetSNSAccount () {

		// Reads the account string from a new SNS helper; no flag is passed, unlike GetSNSToken.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/SNS");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		int method_id = JNI.GetMethodID (class_ref, "GetSNSAccount", "()Ljava/lang/String;");
		
		IntPtr ipStr = JNI.CallObjectMethod(JavaClass, method_id);
		IntPtr ipChar = JNI.GetStringUTFChars(ipStr, 0);
		
		return Marshal.PtrToStringAnsi(ipChar);
	}

	//// In-App Purchase
	public static void PurchaseItem(string uid, string itemID) {
		// uid and itemID reach the billing helper's PurchaseItem as two Java Strings, in that
		// order.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/AndroidMarketBilling");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		const string szParam= "Ljava/lang/String;";
		
		int method_id = JNI.GetMethodID (class_ref, "PurchaseItem", "("+szParam+szParam+")V");
		JNI.CallVoidMethod (JavaClass, method_id, JNI.NewStringUTF(uid), JNI.NewStringUTF(itemID));

	}

	public static void ShowWebView(string url, string msg) {
		
		// Passes url and msg as two Strings to ShowWebView on a new UtilFunction helper.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		const string szParam= "Ljava/lang/String;";
		
		int method_id = JNI.GetMethodID (class_ref, "ShowWebView", "("+szParam+szParam+")V");
		JNI.CallVoidMethod (JavaClass, method_id, JNI.NewStringUTF(url), JNI.NewStringUTF(msg));
	}

	public static string GetSignedData() {

		// Every call constructs a new AndroidMarketBilling object, so whatever this reads has to
		// come from state that outlives one helper instance, not from the object PurchaseItem
		// used.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/AndroidMarketBilling");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		int method_id = JNI.GetMethodID (class_ref, "GetSignedData", "()Ljava/lang/String;");
		
		IntPtr ipStr = JNI.CallObjectMethod(JavaClass, method_id);
		IntPtr ipChar = JNI.GetStringUTFChars(ipStr, 0);
		
		return Marshal.PtrToStringAnsi(ipChar);
	}

	public static string GetSignature() {
		
		// Same path as GetSignedData, calling GetSignature on yet another new billing helper.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/AndroidMarketBilling");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		int method_id = JNI.GetMethodID (class_ref, "GetSignature", "()Ljava/lang/String;");
		
		IntPtr ipStr = JNI.CallObjectMethod(JavaClass, method_id);
		IntPtr ipChar = JNI.GetStringUTFChars(ipStr, 0);
		
		return Marshal.PtrToStringAnsi(ipChar);
	}

	/// <summary>
	/// The Java int is returned unchanged; nothing on the C# side gives particular values a
	/// meaning.
	/// </summary>
	public static int GetReceiptReady (string uid)
	{
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/AndroidMarketBilling");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		const string szParam= "Ljava/lang/String;";
		
		// The signature ends in I, which is why CallIntMethod is the call used; the descriptor and
		// the Call variant have to change together.
		int method_id = JNI.GetMethodID (class_ref, "GetReceiptReady", "("+szParam+")I");
		return JNI.CallIntMethod (JavaClass, method_id, JNI.NewStringUTF(uid));
	}

	/// <summary>
	/// Works on the same uid key as GetReceiptReady, but through its own new billing helper, so the
	/// two meet only through state kept on the Java side.
	/// </summary>
	public static void ResetReceiptReady (string uid)
	{
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/AndroidMarketBilling");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		const string szParam= "Ljava/lang/String;";
		
		int method_id = JNI.GetMethodID (class_ref, "ResetReceiptReady", "("+szParam+")V");
		JNI.CallVoidMethod (JavaClass, method_id, JNI.NewStringUTF(uid));
	}

	/// <summary>
	/// The getter returns an int, while SetPurchaseRequestItemID passes the item ID to Java as a
	/// String.
	/// </summary>
	public static int GetPurchaseRequestItemID(string uid)
	{
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/AndroidMarketBilling");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		const string szParam= "Ljava/lang/String;";
		
		int method_id = JNI.GetMethodID (class_ref, "GetPurchaseRequestItemID", "("+szParam+")I");
		return JNI.CallIntMethod (JavaClass, method_id, JNI.NewStringUTF(uid));
	}

	public static void SetPurchaseRequestItemID(string uid, string itemID)
	{	
		// Sends uid and itemID as two Strings; the matching read goes through
		// GetPurchaseRequestItemID by uid.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/AndroidMarketBilling");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		const string szParam= "Ljava/lang/String;";
		
		int method_id = JNI.GetMethodID (class_ref, "SetPurchaseRequestItemID", "("+szParam+szParam+")V");
		JNI.CallVoidMethod (JavaClass, method_id, JNI.NewStringUTF(uid), JNI.NewStringUTF(itemID));

	}


	public static string GetDeviceType () {

		// Device query through UtilFunction, using the same String-return path as GetSNSToken.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		int method_id = JNI.GetMethodID (class_ref, "GetDeviceType", "()Ljava/lang/String;");
		
		IntPtr ipStr = JNI.CallObjectMethod(JavaClass, method_id);
		IntPtr ipChar = JNI.GetStringUTFChars(ipStr, 0);
		
		return Marshal.PtrToStringAnsi(ipChar);
	}


	public static string GetOSVersion () {
		
		// Same String-return path, calling GetOSVersion.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		int method_id = JNI.GetMethodID (class_ref, "GetOSVersion", "()Ljava/lang/String;");
		IntPtr ipStr = JNI.CallObjectMethod(JavaClass, method_id);
		IntPtr ipChar = JNI.GetStringUTFChars(ipStr, 0);
		
		return Marshal.PtrToStringAnsi(ipChar);
	}

	public static string GetOpenUDID () {
		
		// Same String-return path, calling GetOpenUDID.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		int method_id = JNI.GetMethodID (class_ref, "GetOpenUDID", "()Ljava/lang/String;");
		
		IntPtr ipStr = JNI.CallObjectMethod(JavaClass, method_id);
		IntPtr ipChar = JNI.GetStringUTFChars(ipStr, 0);
		
		return Marshal.PtrToStringAnsi(ipChar);
	}

		

	public static int GetNetworkReachable() {
		
		// The raw int from GetNetworkReachable is returned with no mapping on the C# side.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		int method_id = JNI.GetMethodID (class_ref, "GetNetworkReachable", "()I");
		return JNI.CallIntMethod(JavaClass, method_id);
	}


	public static void ShowIndicator() {
		
		// ShowIndicator and HideIndicator each run on a different new helper, so pairing them
		// relies on Java-side state shared beyond one helper object.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		int method_id = JNI.GetMethodID (class_ref, "ShowIndicator", "()V");		
		JNI.CallVoidMethod (JavaClass, method_id);
	}


	public static void ShowAlertView(string msg) {
		
		// One String argument, passed through as the alert message.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		const string szParam= "Ljava/lang/String;";
		
		int method_id = JNI.GetMethodID (class_ref, "ShowAlertView", "("+szParam+")V");
		JNI.CallVoidMethod (JavaClass, method_id, JNI.NewStringUTF(msg));
	}


	public static void HideIndicator() {
		
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		int method_id = JNI.GetMethodID (class_ref, "HideIndicator", "()V");		
		JNI.CallVoidMethod (JavaClass, method_id);		
	}


	public static int CanShowNoticeView() {
		
		// Signature ()I, read with CallIntMethod and returned unchanged.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		int method_id = JNI.GetMethodID (class_ref, "CanShowNoticeView", "()I");
		return JNI.CallIntMethod(JavaClass, method_id);
	}


	public static string GetDeviceLanguage() {
		
		// Same String-return path, calling GetDeviceLanguage.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		int method_id = JNI.GetMethodID (class_ref, "GetDeviceLanguage", "()Ljava/lang/String;");
		
		IntPtr ipStr = JNI.CallObjectMethod(JavaClass, method_id);
		IntPtr ipChar = JNI.GetStringUTFChars(ipStr, 0);
		
		return Marshal.PtrToStringAnsi(ipChar);
	}


	public static void OpenURL(string url) {
		
		// url is passed through unchanged as the single String argument.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		const string szParam= "Ljava/lang/String;";
		
		int method_id = JNI.GetMethodID (class_ref, "OpenURL", "("+szParam+")V");	
		JNI.CallVoidMethod (JavaClass, method_id, JNI.NewStringUTF(url));	
	}

	public static void ExitApp() {
		
		// Calls ExitApp on a new helper; whatever exiting involves is decided on the Java side.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);

		int method_id = JNI.GetMethodID (class_ref, "ExitApp", "()V");		
		JNI.CallVoidMethod (JavaClass, method_id);	
	}


	public static void SetScreenOrientation() {
		
		// No arguments are passed, so the orientation chosen comes from the Java method alone.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		int method_id = JNI.GetMethodID (class_ref, "SetScreenOrientation", "()V");		
		JNI.CallVoidMethod (JavaClass, method_id);
	}


	public static double GetAvailableMemory() {
		
		// The signature ()D declares a Java double, read with CallDoubleMethod.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		int method_id = JNI.GetMethodID (class_ref, "GetAvailableMemory", "()D");
		return JNI.CallDoubleMethod(JavaClass, method_id);
	}


	public static string GetBundleID () {
		
		// Same String-return path, calling GetBundleID.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		int method_id = JNI.GetMethodID (class_ref, "GetBundleID", "()Ljava/lang/String;");
		
		IntPtr ipStr = JNI.CallObjectMethod(JavaClass, method_id);
		IntPtr ipChar = JNI.GetStringUTFChars(ipStr, 0);
		
		return Marshal.PtrToStringAnsi(ipChar);
	}
	

	// 메세지 Push
	public static string GetRegistrationId () {
		
		// Same String-return path, calling GetRegistrationId.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		int method_id = JNI.GetMethodID (class_ref, "GetRegistrationId", "()Ljava/lang/String;");
		
		IntPtr ipStr = JNI.CallObjectMethod(JavaClass, method_id);
		IntPtr ipChar = JNI.GetStringUTFChars(ipStr, 0);
		
		return Marshal.PtrToStringAnsi(ipChar);
	}
	

	public static void RegisterC2DM() {
		
		// No arguments and no result; the outcome stays on the Java side.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		int method_id = JNI.GetMethodID (class_ref, "RegisterC2DM", "()V");		
		JNI.CallVoidMethod (JavaClass, method_id);		
	}

	public static string GetBundleVersion () {
		
		// Same String-return path, calling GetBundleVersion.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		int method_id = JNI.GetMethodID (class_ref, "GetBundleVersion", "()Ljava/lang/String;");		
		IntPtr ipStr = JNI.CallObjectMethod(JavaClass, method_id);
		IntPtr ipChar = JNI.GetStringUTFChars(ipStr, 0);
		
		return Marshal.PtrToStringAnsi(ipChar);
	}

	public static void ShowCancelAlertView(string msg, string ok, string cancel) {
		
		// msg, ok and cancel fill the three String slots in that order. The call is void, so the
		// C# side gets no result about which button was chosen.
		IntPtr class_ref = JNI.FindClass ("com/priravio/janryumonandroid/UtilFunction");
		int method_ref = JNI.GetMethodID (class_ref, "<init>", "(Landroid/app/Activity;)V");
		IntPtr obj_ref = JNI.NewObject (class_ref, method_ref, obj_Activity);
		JavaClass = JNI.NewGlobalRef (obj_ref);
		
		const string szParam= "Ljava/lang/String;";

		int method_id = JNI.GetMethodID (class_ref, "ShowCancelAlertView", "("+szParam+szParam+szParam+")V");
		JNI.CallVoidMethod (JavaClass, method_id, JNI.NewStringUTF(msg),JNI.NewStringUTF(ok),JNI.NewStringUTF(cancel));
	}
	
#endregion
}
