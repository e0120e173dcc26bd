/*
 * Manages the client's message-server socket and its login. Connect or ConnectAsync opens the
 * socket. A synchronous connect runs on_connecting_ok, which sets SLS_CONNECTED, starts the
 * heartbeat and reports any saved disconnect info. LogIn builds the login request from global
 * account data and device information. on_login_ok sets SLS_LOGGED_IN and asks the server for
 * disconnection info. Process dispatches at most one received message per call and drops the state
 * to SLS_NONE once the socket is found disconnected.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class CSocketMessage : CSocketBase
{
	public enum SL_STATE
	{
		SLS_NONE,
		SLS_CONNECTED,
		SLS_LOGGED_IN
	}

	public CSocketMessage.SL_STATE m_state;

	public CSocketMessage()
	{
		this.NAME = "MSG";
	}

	public CSocketMessage.SL_STATE get_state()
	{
		return this.m_state;
	}

	public void set_state(CSocketMessage.SL_STATE state)
	{
		this.m_state = state;
	}

	/// <summary>
	/// When the socket is down, the state resets and on_disconnecting_ok runs only once, on the
	/// first call that sees a non-NONE state; later calls return immediately.
	/// </summary>
	public void Process()
	{
		if (!base.connected())
		{
			if (this.m_state != CSocketMessage.SL_STATE.SLS_NONE)
			{
				this.set_state(CSocketMessage.SL_STATE.SLS_NONE);
				this.on_disconnecting_ok();
			}
			return;
		}
		this.Update();
		// One message per call, oldest first, keyed by the ushort at byte offset 2; messages wait
		// while no handler is set.
		if (this.m_packetList.Count > 0 && this.m_msgHandler != null)
		{
			NetBuffer netBuffer = this.m_packetList[0];
			this.m_packetList.RemoveAt(0);
			ushort cmd = BitConverter.ToUInt16(netBuffer.mBuff, 2);
			this.m_msgHandler.OnMessage(cmd, netBuffer, false);
		}
	}

	/// <summary>
	/// Reports OK while a connection is already open or in progress. Unlike Connect, it does not
	/// call on_connecting_ok itself.
	/// </summary>
	public CSocketBase.ConnectResult ConnectAsync()
	{
		if (base.connected() || base.connecting())
		{
			CUtil.Log("ALREADY CONNECTED MESSAGE SERVER ADDR", CUtil.eLogType.eLT_NORMAL, true);
			return CSocketBase.ConnectResult.OK;
		}
		return base.openSocketAsync(MESSAGE_SERVER_PORT);
	}

	public CSocketBase.ConnectResult Connect()
	{
		if (base.connected())
		{
			CUtil.Log("ALREADY CONNECTED MESSAGE SERVER ADDR", CUtil.eLogType.eLT_NORMAL, true);
			return CSocketBase.ConnectResult.OK;
		}
		CSocketBase.ConnectResult connectResult = base.openSocket(MESSAGE_SERVER_PORT);
		if (connectResult == CSocketBase.ConnectResult.OK)
		{
			this.on_connecting_ok();
		}
		return connectResult;
	}

	/// <summary>
	/// An existing login is torn down first, game socket before this one, so both start clean.
	/// connectionType is 2 on Wi-Fi and 1 otherwise. The result is that of sending the login
	/// request.
	/// </summary>
	public bool LogIn(CPacket.eAccountType accountType)
	{
		if (this.get_state() == CSocketMessage.SL_STATE.SLS_LOGGED_IN)
		{
			this.m_scpGlobal.m_scpSocketGame.LogOut();
			this.LogOut();
		}
		CSocketBase.ConnectResult connectResult = this.Connect();
		if (connectResult != CSocketBase.ConnectResult.OK)
		{
			this.on_login_fail(connectResult);
			return false;
		}
		CPacket.MsgLoginRequest msgLoginRequest = new CPacket.MsgLoginRequest();
		msgLoginRequest.loginType = (ushort)accountType;
		msgLoginRequest.marketType = CUtil.GetServerMatketType();
		msgLoginRequest.connectionType = (ushort)((PlugInManager.GetNetworkReachable() != PlugInManager.eNetworkReachable.eNR_WIFI) ? 1 : 2);
		msgLoginRequest.languageType = CUtil.ConvertLanguageToServerType(this.m_scpGlobal.m_scpSetting.GetLanguageType());
		CUtil.SafeBlockCopy_WSTR(PlugInManager.GetOpenUDID(), msgLoginRequest.machineID);
		CUtil.SafeBlockCopy_WSTR(this.m_scpGlobal.m_strAccountName, msgLoginRequest.account);
		CUtil.SafeBlockCopy_WSTR(this.m_scpGlobal.m_strPassword, msgLoginRequest.password);
		CUtil.SafeBlockCopy_WSTR(CUtil.GetServerDeviceType(), msgLoginRequest.strMachineType);
		CUtil.SafeBlockCopy_WSTR(PlugInManager.GetOSVersion(), msgLoginRequest.osVersionInfo);
		CUtil.Log("account type:" + accountType + " login", CUtil.eLogType.eLT_NORMAL, true);
		return this.SendPacket(msgLoginRequest, msgLoginRequest.h_psize);
	}

	public void LogOut()
	{
		this.m_state = CSocketMessage.SL_STATE.SLS_NONE;
		this.disconnect();
	}

	protected override bool on_connecting_ok()
	{
		this.set_state(CSocketMessage.SL_STATE.SLS_CONNECTED);
		base.SetHeartBeat(true);
		this.SendNetworkException();
		return true;
	}

	private void on_disconnecting_ok()
	{
	}

	public bool on_login_ok(CPacket.MsgLoginOk pOk)
	{
		this.m_state = CSocketMessage.SL_STATE.SLS_LOGGED_IN;
		this.request_disconnection_info();
		return true;
	}

	/// <summary>
	/// Header-only request sent right after login; its marshalled size is both h_psize and the send
	/// length.
	/// </summary>
	private bool request_disconnection_info()
	{
		CPacket.MsgBase msgBase = new CPacket.MsgBase();
		int size = Marshal.SizeOf(msgBase);
		msgBase.h_psize = (ushort)size;
		msgBase.h_cmd = (ushort)CCommand.MessageServerCommand.MSG_IS_DISCONNECTED_REQUEST;
		if (!this.SendPacket(msgBase, size))
		{
			CUtil.Log(" failed to CSocketMessage::send( SLE_IS_DISCONNECTED_NAK )", CUtil.eLogType.eLT_NORMAL, true);
			return false;
		}
		return true;
	}

	public bool request_photo_info(uint uid)
	{
		CPacket.MSGGetPhotoInfoRequest mSGGetPhotoInfoRequest = new CPacket.MSGGetPhotoInfoRequest();
		int size = Marshal.SizeOf(mSGGetPhotoInfoRequest);
		mSGGetPhotoInfoRequest.h_psize = (ushort)size;
		mSGGetPhotoInfoRequest.h_cmd = (ushort)CCommand.MessageServerCommand.MSG_GET_USER_PHOTO_INFO_REQUEST;
		mSGGetPhotoInfoRequest.targetUid = uid;
		if (!this.SendPacket(mSGGetPhotoInfoRequest, size))
		{
			CUtil.Log(" failed to CSocketMessage::send( MSG_GET_USER_PHOTO_INFO_REQUEST )", CUtil.eLogType.eLT_NORMAL, true);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Uploads the stored photo in pages of at most 4000 bytes, numbered from 1. For example, 9000
	/// bytes gives 9000 / 4000 = 2 with remainder 1000, so 3 pages of 4000, 4000 and 1000 bytes. It
	/// stops and returns false at the first failed page. A size of zero sends nothing and returns
	/// true.
	/// </summary>
	public bool request_set_user_photo()
	{
		int remainder = this.m_scpGlobal.m_myUserInfo.m_photoDataSize % 4000;
		int pageCount = this.m_scpGlobal.m_myUserInfo.m_photoDataSize / 4000;
		if (remainder != 0)
		{
			pageCount++;
		}
		int remaining = this.m_scpGlobal.m_myUserInfo.m_photoDataSize;
		for (int i = 0; i < pageCount; i++)
		{
			if (remaining <= 0)
			{
				break;
			}
			CPacket.MSGSetPhotoInfoRequest mSGSetPhotoInfoRequest = new CPacket.MSGSetPhotoInfoRequest();
			mSGSetPhotoInfoRequest.currentPage = (byte)(i + 1);
			mSGSetPhotoInfoRequest.totalPage = (byte)pageCount;
			mSGSetPhotoInfoRequest.totalDataSize = this.m_scpGlobal.m_myUserInfo.m_photoDataSize;
			mSGSetPhotoInfoRequest.currentDataSize = ((remaining >= 4000) ? 4000 : remaining);
			int offset = 4000 * i;
			Buffer.BlockCopy(this.m_scpGlobal.m_myUserInfo.m_photoData, offset, mSGSetPhotoInfoRequest.photoData, 0, mSGSetPhotoInfoRequest.currentDataSize);
			if (!this.SendPacket(mSGSetPhotoInfoRequest, mSGSetPhotoInfoRequest.h_psize))
			{
				CUtil.Log(" failed to CSocketMessage::send( MSG_SET_USER_PHOTO_INFO_REQUEST )", CUtil.eLogType.eLT_NORMAL, true);
				return false;
			}
			CUtil.Log(string.Concat(new object[]
			{
				"send Page: ",
				mSGSetPhotoInfoRequest.currentPage,
				"/",
				mSGSetPhotoInfoRequest.totalPage
			}), CUtil.eLogType.eLT_NORMAL, true);
			remaining -= 4000;
		}
		return true;
	}

	/// <summary>
	/// Reads a saved disconnect record of the form code_message, split at the first underscore; for
	/// example, "12_timeout" sends code 12 and reason "timeout". If there is no underscore,
	/// Substring(0, -1) throws, and a non-numeric code throws in int.Parse. Both are caught and
	/// logged. The key is deleted in every case, so each record is tried only once.
	/// </summary>
	public void SendNetworkException()
	{
		if (PlayerPrefs.HasKey("disconnectInfo"))
		{
			CPacket.MsgDisconnectedSocketInfoNotify msgDisconnectedSocketInfoNotify = new CPacket.MsgDisconnectedSocketInfoNotify();
			string info = PlayerPrefs.GetString("disconnectInfo");
			int separator = info.IndexOf('_');
			try
			{
				msgDisconnectedSocketInfoNotify.errorCode = int.Parse(info.Substring(0, separator));
				CUtil.SafeBlockCopy_WSTR(info.Substring(separator + 1), msgDisconnectedSocketInfoNotify.reasonMessage);
				CUtil.SafeBlockCopy_WSTR(CUtil.GetServerDeviceType(), msgDisconnectedSocketInfoNotify.strMachineType);
				CUtil.SafeBlockCopy_WSTR(PlugInManager.GetOSVersion(), msgDisconnectedSocketInfoNotify.osVersionInfo);
				this.SendPacket(msgDisconnectedSocketInfoNotify);
			}
			catch (Exception ex)
			{
				CUtil.LogError(ex.ToString());
			}
			PlayerPrefs.DeleteKey("disconnectInfo");
		}
	}
}
