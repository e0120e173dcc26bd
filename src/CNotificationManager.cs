/*
 * Registers an Android device for push notifications and reports its registration ID to the server
 * once. Start begins registration through the plugin. Update then polls every frame until a
 * non-empty ID appears and sends it, together with language, app type and device ID, over the
 * socket held by CGlobal. Awake requires a GameObject named "GlobalObject" carrying CGlobal. The
 * iPhone branches do nothing.
 */
using System;
using UnityEngine;

public class CNotificationManager : MonoBehaviour
{
	/// <summary>
	/// Stays false until a packet has been sent, so polling continues every frame until then. On
	/// platforms other than Android it never becomes true.
	/// </summary>
	bool tokenSent;

	public CGlobal m_scpGlobal;

	void Awake()
	{
		GameObject obj = GameObject.Find("GlobalObject");
		m_scpGlobal = (CGlobal)obj.GetComponent(typeof(CGlobal));
	}

	// Use this for initialization
	void Start()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			PlugInManager.RegisterC2DM();
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (!tokenSent)
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				string registrationId = PlugInManager.GetRegistrationId();
				CUtil.Log("GetRegistrationId = " + registrationId, CUtil.eLogType.eLT_NORMAL, true);

				// A null or empty ID means registration has not finished yet, so the check runs
				// again next frame.
				if (registrationId != null && !registrationId.Equals(string.Empty))
				{
					SendDeviceInfoForNotificationService(registrationId);

					tokenSent = true;
				}
			}
		}
	}

	void SendDeviceInfoForNotificationService(string token)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			CPacket.MsgAndroidRegistrationIdUpdateRequest pk = new CPacket.MsgAndroidRegistrationIdUpdateRequest();
			pk.language = (sbyte)CUtil.ConvertLanguageToServerType(m_scpGlobal.m_scpSetting.GetLanguageType());
			pk.deviceType = (sbyte)CUtil.GetAppType();

			// Both strings are copied into the packet's own fields rather than assigned.
			CUtil.SafeBlockCopy_WSTR(PlugInManager.GetOpenUDID(), pk.machineID);
			CUtil.SafeBlockCopy_WSTR(token, pk.registrationId);
			m_scpGlobal.m_scpSocketMessage.SendPacket(pk, true);

			CUtil.Log("SendDeviceInfoForNotificationService registrationId = "+pk.registrationId+" language = "+pk.language+" deviceType = "+pk.deviceType+" machineID = "+pk.machineID, CUtil.eLogType.eLT_NORMAL, true);
		}
	}

}
