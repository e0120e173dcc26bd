/*
 * Defines the game-server messages of CPacket: requests the client sends and replies and
 * notifications it receives. Every packet class here derives from MsgBase, and its constructor
 * stores its command code in h_cmd and then calls SetSize. Sequential layout with Pack = 1 makes
 * declared field order and widths the byte layout, with no padding. Fixed arrays are allocated at
 * their SizeConst length. GsVerifyReceiptRequest and GsVerifyGMarketSignatureRequest bounds-check
 * and copy variable-length bytes into fixed buffers, and GsGetUserTitleInfoOk turns two 128-bit
 * title sets into membership tests and a list of newly gained titles.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

// 게임 서버 패킷 (포트 30003), 게임 밖
public partial class CPacket
{
	// game server, client -> server
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsLoginRequest : MsgBase
	{
		/// <summary>
		/// Same unsigned type as MsgLoginOk.uidOk, so that value assigns here without a cast.
		/// </summary>
		public uint uid;

		public GsLoginRequest()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_LOGIN_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsJoinChannelRequest : MsgBase
	{
		/// <summary>
		/// Both indices are ushort here, while MSGIsDisconnectedOk and
		/// MatchProcessingRoomJoinRequest carry them as int; casting an int above 65535 down to
		/// ushort wraps.
		/// </summary>
		public ushort channelGroup;
		public ushort channelIndex;

		public GsJoinChannelRequest()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_JOIN_CHANNEL_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsJoinRoomRequest : MsgBase
	{
		/// <summary>
		/// With Pack = 1, roomIdx follows this one-byte field directly at payload offset 1; no
		/// padding byte is inserted to align it.
		/// </summary>
		public sbyte isGm;
		public ushort roomIdx;
		/// <summary>
		/// Always WSTR_PASSWORD 16-bit units on the wire whatever the password length; unused units
		/// keep their earlier value, zero on a fresh instance.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_PASSWORD)]
		public ushort[] roomPass = new ushort[WSTR_PASSWORD];

		public GsJoinRoomRequest()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_JOIN_ROOM_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsGpEventCompleteRequest : MsgBase
	{
		public int evnetData;

		public GsGpEventCompleteRequest()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_GP_EVENT_COMPLETE_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsGetBaseScoreExRequest : MsgBase
	{
		public uint uid;
		public int game;

		public GsGetBaseScoreExRequest()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_GET_BASESCORE_EX_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsAdminAddGPRequest : MsgBase
	{
		public int targetUid;
		public long addAmount;

		public GsAdminAddGPRequest()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_ADMIN_ADD_GP_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsAdminSetBaseScoreExRequest : MsgBase
	{
		public uint uid;
		public CPlayerInfo.BaseScoreEx baseScoreEx = new CPlayerInfo.BaseScoreEx(0);

		public GsAdminSetBaseScoreExRequest()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_ADMIN_SET_BASESCORE_EX_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsAdminChangeSplayChanceRequest : MsgBase
	{
		public uint splayType;
		public uint chance;

		public GsAdminChangeSplayChanceRequest()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_ADMIN_CHANGE_SPLAY_CHANCE_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsVerifyGMarketReceiptRequest : MsgBase
	{
		/// <summary>
		/// Nothing here fills these: the caller sets both page counters, each limited to 0..255 by
		/// its byte type, plus both sizes, and copies at most GMARKET_PAGE_SIZE bytes into
		/// receiptData.
		/// </summary>
		public byte currentPage;
		public byte totalPage;
		public int totalDataSize;
		public int currentDataSize;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = GMARKET_PAGE_SIZE)]
		public byte[] receiptData = new byte[GMARKET_PAGE_SIZE];

		public GsVerifyGMarketReceiptRequest()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_VERIFY_GMARKET_RECEIPT_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsVerifyCoupon : MsgBase
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_CODE)]
		public ushort[] couponCode = new ushort[WSTR_CODE];

		public GsVerifyCoupon()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_VERIFY_COUPON_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsChangeNickNameRequest : MsgBase
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_ID)]
		public ushort[] nickname = new ushort[WSTR_ID];
		public ulong itemSeq;

		public GsChangeNickNameRequest()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_CHANGE_NICKNAME_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsSetEquipedTitleRequest : MsgBase
	{
		public int titleIndex;

		public GsSetEquipedTitleRequest()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_SET_EQUIPED_TITLE_REQUEST;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsOfflineContentsRewardTitleRequest : MsgBase
	{
		/// <summary>
		/// Five separate int slots in declaration order, 20 bytes in total.
		/// </summary>
		public int title_96;
		public int title_97;
		public int title_98;
		public int title_99;
		public int title_100;

		public GsOfflineContentsRewardTitleRequest()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_OFFLINE_CONTENTS_REWARD_TITLE_REQUEST;
			SetSize();
		}
	}

	// game server -> client
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsLoginOkEx : MsgBase
	{
		/// <summary>
		/// Read from the server, so the order and widths of these fields must mirror what the
		/// sender writes.
		/// </summary>
		public CPlayerInfo.BaseScoreEx baseScoreEx = new CPlayerInfo.BaseScoreEx(0);
		public long currentServerTime;
		public long premiumEndDate;
		public long nickChangeItemSeq;
		public long REFILL_MIN_GP;
		public long REFILL_GP;
		public long REFILL_EVENT_GP;
		public int REFILL_COUNT;
		public int DISCONNECT_PENALTY_LIMIT;
		public long PHOTO_CHANGE_PRICE;
		public long TIME_OUT_SKILL_GP;

		public GsLoginOkEx()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_LOGIN_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsCheckEntranceLobbyOK : MsgBase
	{
		/// <summary>
		/// UnmanagedType.I1 makes each bool one byte rather than the default four-byte form, so the
		/// payload offsets are new_title 0, refill 1, refillGP 2, refillEventGP 10.
		/// </summary>
		[MarshalAs(UnmanagedType.I1)]
		public bool new_title;
		[MarshalAs(UnmanagedType.I1)]
		public bool refill;
		public long refillGP;
		public int refillEventGP;

		public GsCheckEntranceLobbyOK()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_ENTRANCE_LOBBY_CHECK_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsGetBaseScoreExOk : MsgBase
	{
		public CPlayerInfo.BaseScoreEx baseScoreEx = new CPlayerInfo.BaseScoreEx(0);

		public GsGetBaseScoreExOk()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_GET_BASESCORE_EX_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsGetServerTimeOk : MsgBase
	{
		public long serverTime;

		public GsGetServerTimeOk()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_GET_SERVER_TIME_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsGetGameItemListOk : MsgBase
	{
		public byte currentPage;
		public byte totalPage;
		public int count;
		/// <summary>
		/// Sized by ITEM_PAGE_COUNT and not by count; the two are independent fields.
		/// </summary>
		public MJGameItemInfoSimple[] info = new MJGameItemInfoSimple[ITEM_PAGE_COUNT];

		public GsGetGameItemListOk()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_GET_GAME_ITEM_LIST_OK;
			// Every slot gets a new instance before SetSize, so no element is null.
			for (int i = 0; i < info.Length; i++)
				info[i] = new MJGameItemInfoSimple();
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsVerifyReceiptOk : MsgBase
	{
		public long remainGP;
		public uint itemID;
		public ulong itemSeq;

		public GsVerifyReceiptOk()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_VERIFY_RECEIPT_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsVerifyGMarketReceiptOk : MsgBase
	{
		/// <summary>
		/// Same fields, types and order as GsVerifyReceiptOk; only the command code set below tells
		/// the two apart.
		/// </summary>
		public long remainGP;
		public uint itemID;
		public ulong itemSeq;

		public GsVerifyGMarketReceiptOk()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_VERIFY_GMARKET_RECEIPT_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsVerifyCouponOk : MsgBase
	{
		public int bonusGP;
		public long remainUserGP;

		public GsVerifyCouponOk()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_VERIFY_COUPON_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsGpEventCompleteOk : MsgBase
	{
		/// <summary>
		/// Same layout as GsVerifyCouponOk; only the command code differs.
		/// </summary>
		public int bonusGP;
		public long remainUserGP;

		public GsGpEventCompleteOk()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_GP_EVENT_COMPLETE_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsAdminAddGPOk : MsgBase
	{
		public int targetUid;
		public long remainGP;

		public GsAdminAddGPOk()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_ADMIN_ADD_GP_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsExitRoomOk : MsgBase
	{
		public ushort exitReason;

		public GsExitRoomOk()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_EXIT_ROOM_OK;
			SetSize();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsRematchGameInfoNotify : MsgBase
	{
		/// <summary>
		/// These five fields match MatchJoinRequest's match fields in type and order.
		/// </summary>
		public sbyte matchType;
		public sbyte playType;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_CODE)]
		public ushort[] matchCode = new ushort[WSTR_CODE];
		public int reservUserCount;
		public int roomLevel;

		public GsRematchGameInfoNotify()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_REMATCH_GAME_INFO_NOTIFY;
			SetSize();
		}
	}

	public const int ITEM_PAGE_COUNT = 100;		// GsGetGameItemListOk 한 페이지의 상품 수 (이 클라이언트의 값)

	/// <summary>
	/// Not a MsgBase packet and sets no command code. With Pack = 1 one record is 40 bytes: seven
	/// 4-byte fields (28), two ushorts (32), then two 4-byte prices (40).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MJGameItemInfoSimple
	{
		public uint itemID;
		public int visibleFlag;
		public int addPoint;
		public int addBonusPoint;
		public int addPeriod;
		public int addBonusPeriod;
		public int status;
		public ushort category;
		public ushort sortIndex;
		public int priceJapan;
		public int priceUsd;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsVerifyReceiptRequest : MsgBase
	{
		public uint itemID;
		public int receiptDataSize;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = RECEIPT_SIZE)]
		public byte[] receiptData = new byte[RECEIPT_SIZE];

		public GsVerifyReceiptRequest()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_VERIFY_RECEIPT_REQUEST;
			SetSize();
		}

		/// <summary>
		/// A receipt longer than receiptData returns false and leaves every field untouched.
		/// Otherwise id and the length are recorded and the bytes copied to the start of the
		/// buffer. Example: a 3-byte receipt sets receiptDataSize to 3 and fills receiptData[0..2];
		/// later bytes keep their earlier contents, zero on a fresh instance. A null receipt throws
		/// at the Length check.
		/// </summary>
		public bool SetReceipt(uint id, byte[] receipt)
		{
			if (receipt.Length > receiptData.Length)
				return false;
			itemID = id;
			receiptDataSize = receipt.Length;
			System.Buffer.BlockCopy(receipt, 0, receiptData, 0, receipt.Length);
			return true;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsVerifyGMarketSignatureRequest : MsgBase
	{
		public int signatureDataSize;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = SIGNATURE_SIZE)]
		public byte[] signatureData = new byte[SIGNATURE_SIZE];

		public GsVerifyGMarketSignatureRequest()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_VERIFY_GMARKET_SIGNATURE_REQUEST;
			SetSize();
		}

		/// <summary>
		/// Same bounds check and copy as SetReceipt, but only the length and data are set; an empty
		/// array is accepted with signatureDataSize 0 and copies nothing.
		/// </summary>
		public bool SetSignature(byte[] signature)
		{
			if (signature.Length > signatureData.Length)
				return false;
			signatureDataSize = signature.Length;
			System.Buffer.BlockCopy(signature, 0, signatureData, 0, signature.Length);
			return true;
		}
	}

	// 칭호 1..100 의 보유 집합: 칭호 n 은 (n - 1) 번째 비트. pre_title 은 서버가 보내는 이전 집합
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GsGetUserTitleInfoOk : MsgBase
	{
		/// <summary>
		/// Two 64-bit words give 128 bits: titles 1..64 live in word 0 and 65..128 in word 1.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public ulong[] current_title = new ulong[2];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public ulong[] pre_title = new ulong[2];

		public GsGetUserTitleInfoOk()
		{
			h_cmd = (ushort)CCommand.GameServerCommand.GS_GET_TITLE_INFO_OK;
			SetSize();
		}

		/// <summary>
		/// The range test comes first, so &amp;&amp; short-circuits before indexing: 0, negatives
		/// and values above 128 return false instead of throwing. Example: title 70 gives word 69 /
		/// 64 = 1 and bit 69 % 64 = 5, so it tests bit 5 of set[1].
		/// </summary>
		static bool Has(ulong[] set, int title)
		{
			return title >= 1 && title <= 128 && (set[(title - 1) / 64] & (1UL << ((title - 1) % 64))) != 0;
		}

		public bool HasTitle(int title)
		{
			return Has(current_title, title);
		}

		/// <summary>
		/// Lists, in ascending order, titles set in current_title but clear in pre_title, and is
		/// empty when none qualify. The loop stops at 100, so titles 101..128 are never listed
		/// though HasTitle still answers for them; a title only in pre_title is never listed.
		/// </summary>
		public List<int> NewTitleList()
		{
			List<int> list = new List<int>();
			for (int i = 1; i <= 100; i++)
			{
				if (Has(current_title, i) && !Has(pre_title, i))
					list.Add(i);
			}
			return list;
		}
	}
}
