/*
 * Declares the message-server packets of CPacket, client requests first and server replies after,
 * mixed with match-making packets whose command codes come from the match-making command enum.
 * Each packet derives from MsgBase with sequential, one-byte-packed layout. Its constructor stores
 * the command in h_cmd and calls SetSize last, after any defaults or nested arrays are in place.
 * Text travels as fixed ushort arrays, tokens and photo pages as fixed byte arrays, each allocated
 * at its SizeConst length. MatchUserInfo is a plain record nested inside the waiting-list, join
 * and exit notifications.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

// 메시지 서버 패킷 (포트 30002)
public partial class CPacket
{
	// message server, client -> server
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MsgCheckVersionRequest : MsgBase
	{
		/// <summary>
		/// A fresh instance already holds the value the constructor assigns; a caller that needs
		/// another value overwrites it after construction.
		/// </summary>
		public ushort version;

		public MsgCheckVersionRequest()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_VERSION_CHECK_REQUEST;
			version = 13;		// 이 클라이언트의 버전 (MsgOfflineContentsInfoNotify.version 과 같은 값)
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MsgDisconnectedSocketInfoNotify : MsgBase
	{
		/// <summary>
		/// With Pack = 1, reasonMessage starts at payload offset 4 and strMachineType at 4 + 2 ×
		/// WSTR_MESSAGE.
		/// </summary>
		public int errorCode;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_MESSAGE)]
		public ushort[] reasonMessage = new ushort[WSTR_MESSAGE];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_MACHINE)]
		public ushort[] strMachineType = new ushort[WSTR_MACHINE];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_MACHINE)]
		public ushort[] osVersionInfo = new ushort[WSTR_MACHINE];

		public MsgDisconnectedSocketInfoNotify()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_DISCONNECTED_SOCKET_INFO_NOTIFY;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MsgLoginRequest : MsgBase
	{
		/// <summary>
		/// The four ushort codes fill the first 8 payload bytes, so machineID starts at offset 8
		/// and the arrays follow in declaration order.
		/// </summary>
		public ushort loginType;
		public ushort marketType;
		public ushort connectionType;
		public ushort languageType;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_MACHINE)]
		public ushort[] machineID = new ushort[WSTR_MACHINE];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_ID)]
		public ushort[] account = new ushort[WSTR_ID];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_PASSWORD)]
		public ushort[] password = new ushort[WSTR_PASSWORD];
		/// <summary>
		/// These two fields share size and order with those in MsgDisconnectedSocketInfoNotify, so
		/// the same filled arrays fit both.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_MACHINE)]
		public ushort[] strMachineType = new ushort[WSTR_MACHINE];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_MACHINE)]
		public ushort[] osVersionInfo = new ushort[WSTR_MACHINE];

		public MsgLoginRequest()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_LOGIN_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MSGGetPhotoInfoRequest : MsgBase
	{
		public uint targetUid;

		public MSGGetPhotoInfoRequest()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_GET_USER_PHOTO_INFO_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MSGSetPhotoInfoRequest : MsgBase
	{
		/// <summary>
		/// Same four page fields as MSGGetPhotoInfoOk, which puts resultUID before them; the byte
		/// counters cannot exceed 255.
		/// </summary>
		public byte currentPage;
		public byte totalPage;
		public int totalDataSize;
		public int currentDataSize;
		/// <summary>
		/// Always PAGE_SIZE bytes on the wire; the caller keeps currentDataSize within that length.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = PAGE_SIZE)]
		public byte[] photoData = new byte[PAGE_SIZE];

		public MSGSetPhotoInfoRequest()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_SET_USER_PHOTO_INFO_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MSGUpdateUserDefaultPhotoRequest : MsgBase
	{
		/// <summary>
		/// One signed byte, -128..127, while MSGGetDefaultPhotoInfoOk returns the index as int;
		/// casting a larger int here wraps.
		/// </summary>
		public sbyte defaultPhotoIdx;

		public MSGUpdateUserDefaultPhotoRequest()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_UPDATE_USER_DEFAULT_PHOTO_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MSGUpdateUserCountryRequest : MsgBase
	{
		/// <summary>
		/// Signed 16-bit; MsgLoginOk.country is ushort, so a value above 32767 from there becomes
		/// negative when cast to this field.
		/// </summary>
		public short country;

		public MSGUpdateUserCountryRequest()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_UPDATE_USER_COUNTRY_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class ChannelListRequest : MsgBase
	{
		/// <summary>
		/// Its width comes from MSGServiceCode's definition and fixes where channelGroupType lands.
		/// </summary>
		public MSGServiceCode svc;
		public ushort channelGroupType;

		public ChannelListRequest()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.CHANNEL_LIST_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MsgCreateAccountRequest : MsgBase
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_ID)]
		public ushort[] nickName = new ushort[WSTR_ID];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_PASSWORD)]
		public ushort[] password = new ushort[WSTR_PASSWORD];

		public MsgCreateAccountRequest()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_CREATE_ACCOUNT_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MsgDeleteAccountRequest : MsgBase
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_ID)]
		public ushort[] nickname = new ushort[WSTR_ID];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_PASSWORD)]
		public ushort[] password = new ushort[WSTR_PASSWORD];

		public MsgDeleteAccountRequest()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_DELETE_ACCOUNT_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MsgChangePasswordRequest : MsgBase
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_ID)]
		public ushort[] nickname = new ushort[WSTR_ID];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_PASSWORD)]
		public ushort[] currentPassword = new ushort[WSTR_PASSWORD];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_PASSWORD)]
		public ushort[] changePassword = new ushort[WSTR_PASSWORD];

		public MsgChangePasswordRequest()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_CHANGE_PASSWORD_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MSGChangePassworByEmailRequest : MsgBase
	{
		/// <summary>
		/// Carries only the new password, with no account or current password.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_PASSWORD)]
		public ushort[] password = new ushort[WSTR_PASSWORD];

		public MSGChangePassworByEmailRequest()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_CHANGE_USER_PW_BY_EMAIL_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MSGCheckUserAccountEmailRequest : MsgBase
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_ID)]
		public ushort[] account = new ushort[WSTR_ID];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_EMAIL)]
		public ushort[] emailAddress = new ushort[WSTR_EMAIL];

		public MSGCheckUserAccountEmailRequest()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_CHECK_USER_ACCOUNT_EMAIL_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MsgUpdateEmailRequest : MsgBase
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_EMAIL)]
		public ushort[] emailAddress = new ushort[WSTR_EMAIL];

		public MsgUpdateEmailRequest()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_UPDATE_EMAIL_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MsgFacebookAccountVerifyRequest : MsgBase
	{
		/// <summary>
		/// Raw token bytes with no length field: the whole TOKEN_SIZE buffer is marshaled, so
		/// unused tail bytes are zero only on a fresh instance.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = TOKEN_SIZE)]
		public byte[] tokenData = new byte[TOKEN_SIZE];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_ID)]
		public ushort[] snsAccount = new ushort[WSTR_ID];

		public MsgFacebookAccountVerifyRequest()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_VERIFY_FACEBOOK_ACCOUNT_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MsgTwitterAccountVerifyRequest : MsgBase
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = TOKEN_SIZE)]
		public byte[] tokenData = new byte[TOKEN_SIZE];
		/// <summary>
		/// Two TOKEN_SIZE buffers back to back put snsAccount at payload offset 2 × TOKEN_SIZE.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = TOKEN_SIZE)]
		public byte[] tokenSecretData = new byte[TOKEN_SIZE];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_ID)]
		public ushort[] snsAccount = new ushort[WSTR_ID];

		public MsgTwitterAccountVerifyRequest()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_VERIFY_TWITTER_ACCOUNT_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MsgCreateSnsAccountRequest : MsgBase
	{
		/// <summary>
		/// Same ushort type as MsgCreateSnsAccountOk.accountType.
		/// </summary>
		public ushort accountType;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_ID)]
		public ushort[] account = new ushort[WSTR_ID];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_ID)]
		public ushort[] nickname = new ushort[WSTR_ID];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_EMAIL)]
		public ushort[] emailAddress = new ushort[WSTR_EMAIL];

		public MsgCreateSnsAccountRequest()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_CREATE_SNS_GAME_ACCOUNT_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MsgOfflineContentsInfoNotify : MsgBase
	{
		/// <summary>
		/// Six ushort codes fill 12 bytes before the machine arrays. The constructor leaves all
		/// six, version included, at 0, so the caller assigns them; MsgCheckVersionRequest by
		/// contrast sets its own version.
		/// </summary>
		public ushort type;
		public ushort marketType;
		public ushort netType;
		public ushort version;
		public ushort language;
		public ushort chapter;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_MACHINE)]
		public ushort[] strMachineType = new ushort[WSTR_MACHINE];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_MACHINE)]
		public ushort[] machineID = new ushort[WSTR_MACHINE];

		public MsgOfflineContentsInfoNotify()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_OFFLINE_CONTENTS_INFO_NOTIFY;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MsgAndroidRegistrationIdUpdateRequest : MsgBase
	{
		/// <summary>
		/// language is a signed byte here but ushort in MsgLoginRequest and
		/// MsgOfflineContentsInfoNotify; casting a value above 127 wraps.
		/// </summary>
		public sbyte language;
		public sbyte deviceType;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_MACHINE)]
		public ushort[] machineID = new ushort[WSTR_MACHINE];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_MESSAGE)]
		public ushort[] registrationId = new ushort[WSTR_MESSAGE];

		public MsgAndroidRegistrationIdUpdateRequest()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_ANDROID_REGISTRATION_ID_UPDATE_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MatchJoinRequest : MsgBase
	{
		/// <summary>
		/// Its command comes from MatchMakingServerCommand despite sitting among message-server
		/// packets. matchType, playType, matchCode and the two trailing ints line up in type and
		/// order with GsRematchGameInfoNotify. rematchFlag sits between matchCode and the ints, so
		/// rematchReservUserCount is at payload offset 3 + 2 × WSTR_CODE.
		/// </summary>
		public sbyte matchType;
		public sbyte playType;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_CODE)]
		public ushort[] matchCode = new ushort[WSTR_CODE];
		public sbyte rematchFlag;
		public int rematchReservUserCount;
		public int rematchRoomLevel;

		public MatchJoinRequest()
		{
			h_cmd = (ushort)CCommand.MatchMakingServerCommand.MATCH_MAKING_JOIN_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MatchProcessingRuleChangeRequest : MsgBase
	{
		/// <summary>
		/// I1 keeps the flag to one byte, so the payload is two bytes: flag then playType.
		/// </summary>
		[MarshalAs(UnmanagedType.I1)]
		public bool isSetRule;
		public sbyte playType;

		public MatchProcessingRuleChangeRequest()
		{
			h_cmd = (ushort)CCommand.MatchMakingServerCommand.MATCH_MAKING_RULE_CHANGE_REQUEST;
			SetSize();
		}
	}

	// message server -> client
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MsgLoginOk : MsgBase
	{
		public uint uidOk;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_ID)]
		public ushort[] account = new ushort[WSTR_ID];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_ID)]
		public ushort[] nick = new ushort[WSTR_ID];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_EMAIL)]
		public ushort[] email = new ushort[WSTR_EMAIL];
		public ushort loginType;
		public int restrictionFlag;
		public ushort country;

		public MsgLoginOk()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_LOGIN_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MSGIsDisconnectedOk : MsgBase
	{
		[MarshalAs(UnmanagedType.I1)]
		public bool isDisconnected;
		public int channelGroupIndex;
		public int channelIndex;
		public int roomIndex;

		public MSGIsDisconnectedOk()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_IS_DISCONNECTED_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class ChannelListReply : MsgBase
	{
		public ushort channelGroupType;
		/// <summary>
		/// Same unsigned 32-bit type as MatchProcessingRoomJoinRequest.gameServerIP; no port
		/// travels with it.
		/// </summary>
		public uint gsIP;

		public ChannelListReply()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.CHANNEL_LIST_REPLY;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MSGGetPhotoInfoOk : MsgBase
	{
		public int resultUID;
		public byte currentPage;
		public byte totalPage;
		public int totalDataSize;
		public int currentDataSize;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = PAGE_SIZE)]
		public byte[] photoData = new byte[PAGE_SIZE];

		public MSGGetPhotoInfoOk()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_GET_USER_PHOTO_INFO_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MSGGetDefaultPhotoInfoOk : MsgBase
	{
		public uint resultUid;
		public int defaultPhotoIndex;

		public MSGGetDefaultPhotoInfoOk()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_GET_USER_DEFAULT_PHOTO_INFO_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MSGSetPhotoInfoOk : MsgBase
	{
		public long remainGP;

		public MSGSetPhotoInfoOk()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_SET_USER_PHOTO_INFO_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MsgFacebookAccountVerifyOk : MsgBase
	{
		[MarshalAs(UnmanagedType.I1)]
		public bool existAccount;

		public MsgFacebookAccountVerifyOk()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_VERIFY_FACEBOOK_ACCOUNT_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MsgCreateSnsAccountOk : MsgBase
	{
		public ushort accountType;

		public MsgCreateSnsAccountOk()
		{
			h_cmd = (ushort)CCommand.MessageServerCommand.MSG_CREATE_SNS_GAME_ACCOUNT_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MatchJoinOk : MsgBase
	{
		[MarshalAs(UnmanagedType.I1)]
		public bool bFirstCreate;

		public MatchJoinOk()
		{
			h_cmd = (ushort)CCommand.MatchMakingServerCommand.MATCH_MAKING_JOIN_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MatchMakingWaitingListNotify : MsgBase
	{
		/// <summary>
		/// info has four slots whatever value count holds.
		/// </summary>
		public int masterUid;
		public int count;
		public MatchUserInfo[] info = new MatchUserInfo[4];

		public MatchMakingWaitingListNotify()
		{
			h_cmd = (ushort)CCommand.MatchMakingServerCommand.MATCH_MAKING_WAITING_LIST_NOTIFY;
			// Each slot is created before SetSize so none is null; each MatchUserInfo allocates
			// its own nickName array through its field initializer.
			for (int i = 0; i < info.Length; i++)
				info[i] = new MatchUserInfo();
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MatchMakingJoinUserNotify : MsgBase
	{
		/// <summary>
		/// One MatchUserInfo inline; MatchMakingExitUserNotify carries the same record after its
		/// masterUid.
		/// </summary>
		public MatchUserInfo info = new MatchUserInfo();

		public MatchMakingJoinUserNotify()
		{
			h_cmd = (ushort)CCommand.MatchMakingServerCommand.MATCH_MAKING_JOIN_USER_NOTIFY;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MatchMakingExitUserNotify : MsgBase
	{
		public int masterUid;
		public MatchUserInfo info = new MatchUserInfo();

		public MatchMakingExitUserNotify()
		{
			h_cmd = (ushort)CCommand.MatchMakingServerCommand.MATCH_MAKING_EXIT_USER_NOTIFY;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MatchProcessingNotify : MsgBase
	{
		public int masterUid;

		public MatchProcessingNotify()
		{
			h_cmd = (ushort)CCommand.MatchMakingServerCommand.MATCH_MAKING_PROCESSING_NOTIFY;
			SetSize();
		}
	}

	/// <summary>
	/// Sits with the server-to-client packets despite its name. It carries a uint server address
	/// plus channel group, channel and room indices as int, the same index trio and types
	/// MSGIsDisconnectedOk carries after its flag.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MatchProcessingRoomJoinRequest : MsgBase
	{
		public uint gameServerIP;
		public int channelGroupIndex;
		public int channelIndex;
		public int roomIndex;

		public MatchProcessingRoomJoinRequest()
		{
			h_cmd = (ushort)CCommand.MatchMakingServerCommand.MATCH_PROCESSING_ROOM_JOIN_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MatchProcessingRuleChangeOk : MsgBase
	{
		/// <summary>
		/// No fields of its own; the command code alone carries the message.
		/// </summary>
		public MatchProcessingRuleChangeOk()
		{
			h_cmd = (ushort)CCommand.MatchMakingServerCommand.MATCH_MAKING_RULE_CHANGE_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MatchGetMatchRuleOk : MsgBase
	{
		/// <summary>
		/// Same signed byte type as MatchProcessingRuleChangeRequest.playType.
		/// </summary>
		public sbyte playType;

		public MatchGetMatchRuleOk()
		{
			h_cmd = (ushort)CCommand.MatchMakingServerCommand.MATCH_MAKING_GET_MATCH_RULE_OK;
			SetSize();
		}
	}

	/// <summary>
	/// Not a MsgBase packet and has no command code. With Pack = 1 one record is 14 + 2 × WSTR_ID
	/// bytes: uid 4, nickName, level 4, title 4, country 2.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MatchUserInfo
	{
		public uint uid;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_ID)]
		public ushort[] nickName = new ushort[WSTR_ID];
		public int level;
		public int title;
		public short country;
	}
}
