// Stand-in (not the real message server, port 30002): version check, login (device, account, SNS), disconnect info,
// photo info and the channel list, answered from CStandInData. Accounts, SNS and notices are in the other
// CMessageServerStandIn.*.cs files.
using System;
using System.Collections.Generic;

public partial class CMessageServerStandIn : CStandInServer
{
	public const string GAME_SERVER_IP = "127.0.0.1";

	public CMessageServerStandIn(CStandInData data) : base("MSG", data, CSocketBase.MESSAGE_SERVER_PORT)
	{
	}

	[CStandInHandler((ushort)CCommand.MessageServerCommand.MSG_VERSION_CHECK_REQUEST)]
	void OnVersionCheck(CStandInConnection conn, byte[] packet)
	{
		CPacket.MsgCheckVersionRequest req = Read<CPacket.MsgCheckVersionRequest>(packet);
		conn.Send(req.version < m_data.version ? CCommand.CMD_UPDATE_ALERT : CCommand.CMD_VERSION_OK);
	}

	// 답이 없는 알림
	[CStandInHandler((ushort)CCommand.MessageServerCommand.MSG_DISCONNECTED_SOCKET_INFO_NOTIFY,
		(ushort)CCommand.MessageServerCommand.MSG_OFFLINE_CONTENTS_INFO_NOTIFY)]
	void OnNotify(CStandInConnection conn, byte[] packet)
	{
	}

	[CStandInHandler((ushort)CCommand.MessageServerCommand.MSG_LOGIN_REQUEST)]
	void OnLogin(CStandInConnection conn, byte[] packet)
	{
		CPacket.MsgLoginRequest req = Read<CPacket.MsgLoginRequest>(packet);
		CPacket.eAccountType type = (CPacket.eAccountType)req.loginType;
		string account = Str(req.account);
		CStandInAccount a;
		switch (type)
		{
			case CPacket.eAccountType.eAT_DEVICE:
				string machineID = Str(req.machineID);
				a = m_data.FindDevice(machineID);
				if (a == null)
				{
					a = m_data.Create(type, string.Empty, string.Empty, "Guest" + m_data.nextUid);
					a.machineID = machineID;
					m_data.Save();
				}
				break;
			case CPacket.eAccountType.eAT_NORMAL:
			case CPacket.eAccountType.eAT_FACEBOOK:
			case CPacket.eAccountType.eAT_TWITTER:
				a = m_data.FindAccount(account);
				if (a == null || a.loginType != req.loginType)
				{
					conn.Fail(CCommand.CMD_MSG_LOGIN_FAIL, (uint)CCommand.MessageServerErrorCode.MSGERR_INVALID_ACCOUNT);
					return;
				}
				if (type == CPacket.eAccountType.eAT_NORMAL && a.password != Str(req.password))
				{
					conn.Fail(CCommand.CMD_MSG_LOGIN_FAIL, (uint)CCommand.MessageServerErrorCode.MSGERR_INVALID_PASSWORD);
					return;
				}
				break;
			default:
				conn.Fail(CCommand.CMD_MSG_LOGIN_FAIL, (uint)CPacket.MESSAGE_SERVER_ERROR.ERROR_WRONG_PLATTYPE);
				return;
		}

		// 같은 계정의 이전 연결에는 이중 로그인을 알린다
		foreach (CStandInConnection other in Connections(a.uid))
		{
			if (other != conn)
			{
				other.m_uid = 0;
				other.Send(CCommand.CMD_OTHERS_LOGIN_FAIL);
			}
		}
		conn.m_uid = a.uid;

		CPacket.MsgLoginOk ok = new CPacket.MsgLoginOk();
		ok.uidOk = a.uid;
		CUtil.SafeBlockCopy_WSTR(a.account, ok.account);
		CUtil.SafeBlockCopy_WSTR(a.nick, ok.nick);
		CUtil.SafeBlockCopy_WSTR(a.email, ok.email);
		ok.loginType = a.loginType;
		ok.restrictionFlag = a.restrictionFlag;
		ok.country = a.country;
		conn.Send(ok);
	}

	[CStandInHandler((ushort)CCommand.MessageServerCommand.MSG_IS_DISCONNECTED_REQUEST)]
	void OnDisconnectedInfo(CStandInConnection conn, byte[] packet)
	{
		if (m_data.Find(conn.m_uid) == null)
		{
			conn.Fail(CCommand.CMD_MSG_GAME_STATE_FAIL, (uint)CCommand.MessageServerErrorCode.MSGERR_COULD_NOT_FIND_USER_IN_MAP);
			return;
		}
		// 끊긴 게임이 있으면 그 방으로 (CMessageServerStandIn.Match.cs)
		conn.Send(DisconnectedInfo(conn.m_uid));
	}

	[CStandInHandler((ushort)CCommand.MessageServerCommand.MSG_GET_USER_PHOTO_INFO_REQUEST)]
	void OnPhotoInfo(CStandInConnection conn, byte[] packet)
	{
		CPacket.MSGGetPhotoInfoRequest req = Read<CPacket.MSGGetPhotoInfoRequest>(packet);
		CStandInAccount a = m_data.Find(req.targetUid);
		if (a == null)
		{
			conn.Fail(CCommand.CMD_MSG_GET_PHOTO_INFO_FAIL, (uint)CCommand.MessageServerErrorCode.MSGERR_NOT_FOUND_USER_PHTOINFO);
			return;
		}
		if (a.photo != null)
		{
			SendPhoto(conn, a);
			return;
		}
		CPacket.MSGGetDefaultPhotoInfoOk ok = new CPacket.MSGGetDefaultPhotoInfoOk();
		ok.resultUid = a.uid;
		ok.defaultPhotoIndex = a.defaultPhoto;
		conn.Send(ok);
	}

	[CStandInHandler((ushort)CCommand.MessageServerCommand.CHANNEL_LIST_REQUEST)]
	void OnChannelList(CStandInConnection conn, byte[] packet)
	{
		CPacket.ChannelListRequest req = Read<CPacket.ChannelListRequest>(packet);
		if (conn.m_uid == 0 || req.svc != CPacket.MSGServiceCode.SERVICE_CODE_BOARDGAMES)
		{
			conn.Fail(CCommand.CMD_MSG_CHANNEL_LIST_FAIL, (uint)CCommand.MessageServerErrorCode.MSGERR_INVALID_SERVICE_CODE);
			return;
		}
		CPacket.ChannelListReply reply = new CPacket.ChannelListReply();
		reply.channelGroupType = req.channelGroupType;
		reply.gsIP = CUtil.IPAddressToLong(GAME_SERVER_IP);
		conn.Send(reply);
	}
}
