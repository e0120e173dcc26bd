/*
 * Runs the client's game-server connection through the stages connect, login, channel and room.
 * LogIn connects and sends the login request. The public on_*_ok handlers then advance m_state
 * and, depending on the global connect mode, chain channel_enter and room_enter_direct, so that a
 * re-login or reconnection returns to the recorded channel and room. Each Process call pumps the
 * base socket and splits received packets into unwrapped game packets (sync or async queues) and
 * other messages. It then hands at most one packet from each queue to m_msgHandler. Most outgoing
 * requests require m_state of at least SGS_LOGGED_IN.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class CSocketGame : CSocketBase
{
	/// <summary>
	/// Declaration order matters: several methods test m_state &lt; SGS_LOGGED_IN, so NONE and
	/// CONNECTED are rejected while CHANNEL and ROOM pass.
	/// </summary>
	public enum SG_STATE
	{
		SGS_NONE,
		SGS_CONNECTED,
		SGS_LOGGED_IN,
		SGS_CHANNEL,
		SGS_ROOM
	}

	public enum EXIT_ROOM_TYPE
	{
		EXIT_ROOM_NORMAL,
		EXIT_ROOM_DISCONNECT
	}

	public enum LOGIN_TYPE
	{
		LT_FIRST,
		LT_RE
	}

	public CSocketGame.SG_STATE m_state;

	/// <summary>
	/// Recorded by LogIn and read by on_login_ok; LT_RE makes a successful login re-enter the
	/// channel of the stored game room.
	/// </summary>
	private CSocketGame.LOGIN_TYPE m_login_type;

	/// <summary>
	/// Written only after a join-channel request has been sent successfully, so it holds the last
	/// requested channel, not a confirmed one.
	/// </summary>
	private ushort m_channel_index;

	private ushort m_channel_group;

	/// <summary>
	/// Written only after the join-room request has been sent.
	/// </summary>
	private ushort m_room_index;

	/// <summary>
	/// Unwrapped game packets marked sync by IsSync; Process delivers them only while the handler's
	/// CanReceive allows it.
	/// </summary>
	private List<NetBuffer> m_syncGamePacketList = new List<NetBuffer>();

	/// <summary>
	/// Unwrapped game packets not marked sync; Process delivers one per call whenever a handler is
	/// set.
	/// </summary>
	private List<NetBuffer> m_asyncGameePacketList = new List<NetBuffer>();

	/// <summary>
	/// Received packets other than command 9011, delivered as plain server messages with the game
	/// flag false.
	/// </summary>
	private List<NetBuffer> m_packetListOther = new List<NetBuffer>();

	public CSocketGame()
	{
		this.NAME = "GAME";
	}

	public CSocketGame.SG_STATE get_state()
	{
		return this.m_state;
	}

	public void set_state(CSocketGame.SG_STATE state)
	{
		this.m_state = state;
	}

	public CSocketGame.LOGIN_TYPE get_login_type()
	{
		return this.m_login_type;
	}

	/// <summary>
	/// Wraps the game packet's bytes in a GsGameDllRequest body, so game commands travel inside a
	/// game-server packet. It returns true whatever SendPacket reports; only the log line records
	/// which game command was sent.
	/// </summary>
	public bool SendPacketGame(CPacket.mj_packet_base_c packet, int iSize)
	{
		CPacket.GsGameDllRequest gsGameDllRequest = new CPacket.GsGameDllRequest();
		gsGameDllRequest.SetBody(packet.GetBytes(), iSize);
		this.SendPacket(gsGameDllRequest, gsGameDllRequest.h_psize);
		CUtil.Log("# GAME # C -> S " + (CPacket.MJ_COMMAND)packet.game_cmd, CUtil.eLogType.eLT_NORMAL, true);
		return true;
	}

	public bool LogIn(uint addr, CSocketGame.LOGIN_TYPE login_type)
	{
		// Already connected to a different address: drop the connection and block the calling
		// thread for 3000 ms. If the socket is still connected after that, the shared global state
		// is reset and login fails.
		if (base.connected() && addr != base.GetIPAddress())
		{
			this.disconnect();
			System.Threading.Thread.Sleep(3000);
			if (base.connected())
			{
				this.m_scpGlobal.ResetAll();
				CUtil.Log("socket_game_c::login() can't disconnect", CUtil.eLogType.eLT_NORMAL, true);
				return false;
			}
		}
		// A connection to the same address is reused as is; only a fresh connection sets
		// SGS_CONNECTED.
		if (base.connected())
		{
			CUtil.Log("ALREADY CONNECTED GAME SERVER ADDR", CUtil.eLogType.eLT_NORMAL, true);
		}
		else
		{
			base.SetIPAddress(addr);
			CSocketBase.ConnectResult result = base.openSocket(GAME_SERVER_PORT);
			if (result != CSocketBase.ConnectResult.OK)
			{
				CUtil.Log(string.Concat(new object[]
				{
					"socket_game_c::login() connect fail addr( ",
					addr,
					" ), port( GAME_SERVER_PORT ), login_type(",
					login_type,
					")"
				}), CUtil.eLogType.eLT_NORMAL, true);
				this.on_login_fail(result);
				return false;
			}
			this.m_state = CSocketGame.SG_STATE.SGS_CONNECTED;
		}
		// Only SGS_LOGGED_IN skips resending; any other state, including CHANNEL or ROOM on a
		// reused connection, sends the login request again.
		if (this.m_state == CSocketGame.SG_STATE.SGS_LOGGED_IN)
		{
			return true;
		}
		this.m_login_type = login_type;
		CPacket.GsLoginRequest gsLoginRequest = new CPacket.GsLoginRequest();
		gsLoginRequest.uid = this.m_scpGlobal.m_uid;
		this.SendPacket(gsLoginRequest, gsLoginRequest.h_psize);
		// The heartbeat starts right after the login request is sent, before any reply arrives.
		base.SetHeartBeat(true);
		return true;
	}

	/// <summary>
	/// m_state is reset before disconnecting, so no path sees a closed socket with a logged-in
	/// state.
	/// </summary>
	public void LogOut()
	{
		this.m_state = CSocketGame.SG_STATE.SGS_NONE;
		this.disconnect();
	}

	/// <summary>
	/// Reads the command as the ushort at byte offset 2 of each received buffer. Command 9011
	/// carries a game packet in its body. The body is copied into the sync or async queue according
	/// to the inner packet's IsSync. All other buffers are moved as they are to m_packetListOther.
	/// The base list is cleared afterwards, so each received buffer is routed exactly once.
	/// </summary>
	private void Subdivision()
	{
		foreach (NetBuffer current in this.m_packetList)
		{
			ushort cmd = BitConverter.ToUInt16(current.mBuff, 2);
			switch (cmd)
			{
			case 9011:
			{
				CPacket.DllToGsSendPacketRequest dllToGsSendPacketRequest = new CPacket.DllToGsSendPacketRequest();
				dllToGsSendPacketRequest.SetBytes(current.mBuff);
				CPacket.mj_packet_base_c mj_packet_base_c = new CPacket.mj_packet_base_c();
				mj_packet_base_c.SetBytes(dllToGsSendPacketRequest.GetBody());
				this.PushPacket(mj_packet_base_c.IsSync(), dllToGsSendPacketRequest.GetBody(), dllToGsSendPacketRequest.GetBodySize());
				continue;
			}
			}
			this.m_packetListOther.Add(current);
		}
		this.m_packetList.Clear();
	}

	public void Process()
	{
		// Update fills m_packetList from the socket first, so Subdivision routes this call's
		// arrivals before dispatch.
		this.Update();
		this.Subdivision();
		// At most one message per queue per call, oldest first; with no handler set, packets stay
		// queued.
		if (this.m_packetListOther.Count > 0 && this.m_msgHandler != null)
		{
			NetBuffer netBuffer = this.m_packetListOther[0];
			this.m_packetListOther.RemoveAt(0);
			ushort cmd = BitConverter.ToUInt16(netBuffer.mBuff, 2);
			// Plain server messages are dispatched by their header command with the game flag
			// false.
			this.m_msgHandler.OnMessage(cmd, netBuffer, false);
		}
		// Sync game packets wait while CanReceive is false, but the async queue below is still
		// served. Order is kept only within each queue.
		if (this.m_syncGamePacketList.Count > 0 && this.m_msgHandler != null && this.m_msgHandler.CanReceive())
		{
			NetBuffer netBuffer2 = this.m_syncGamePacketList[0];
			this.m_syncGamePacketList.RemoveAt(0);
			CPacket.mj_packet_base_c mj_packet_base_c = new CPacket.mj_packet_base_c();
			mj_packet_base_c.SetBytes(netBuffer2.mBuff);
			// Game packets are dispatched by the inner game_cmd, not the outer header command,
			// with the game flag true.
			this.m_msgHandler.OnMessage(mj_packet_base_c.game_cmd, netBuffer2, true);
		}
		if (this.m_asyncGameePacketList.Count > 0 && this.m_msgHandler != null)
		{
			NetBuffer netBuffer3 = this.m_asyncGameePacketList[0];
			this.m_asyncGameePacketList.RemoveAt(0);
			CPacket.mj_packet_base_c mj_packet_base_c = new CPacket.mj_packet_base_c();
			mj_packet_base_c.SetBytes(netBuffer3.mBuff);
			this.m_msgHandler.OnMessage(mj_packet_base_c.game_cmd, netBuffer3, true);
		}
	}

	/// <summary>
	/// Copies the first nSize bytes into a new NetBuffer, so the caller's array can be reused.
	/// Buffer.BlockCopy throws if nSize exceeds either array.
	/// </summary>
	public void PushPacket(bool bSync, byte[] ar, int nSize)
	{
		NetBuffer netBuffer = new NetBuffer();
		Buffer.BlockCopy(ar, 0, netBuffer.mBuff, 0, nSize);
		if (bSync)
		{
			this.m_syncGamePacketList.Add(netBuffer);
		}
		else
		{
			this.m_asyncGameePacketList.Add(netBuffer);
		}
	}

	public void PushPacket(bool bSync, CPacket.mj_packet_base_c packet)
	{
		byte[] bytes = packet.GetBytes();
		this.PushPacket(bSync, bytes, bytes.Length);
	}

	/// <summary>
	/// The base list and all three queues are emptied together, so nothing received earlier is
	/// dispatched later.
	/// </summary>
	public override void ClearPacketList()
	{
		base.ClearPacketList();
		this.m_syncGamePacketList.Clear();
		this.m_asyncGameePacketList.Clear();
		this.m_packetListOther.Clear();
	}

	/// <summary>
	/// Sends a header-only GS_EXIT_ROOM_REQUEST, and only from SGS_ROOM. m_state is not changed
	/// here; on_room_leaving_ok handles the result.
	/// </summary>
	public void room_leave()
	{
		if (this.m_state != CSocketGame.SG_STATE.SGS_ROOM)
		{
			CUtil.LogError(string.Concat(new object[]
			{
				"socket_game_c::room_leave() pre_fail state(",
				this.m_state,
				")"
			}));
			return;
		}
		CPacket.MsgBase msgBase = new CPacket.MsgBase();
		// h_psize is the marshalled size of the bare header, because the message has no body.
		msgBase.h_psize = (ushort)Marshal.SizeOf(msgBase);
		msgBase.h_cmd = (ushort)CCommand.GameServerCommand.GS_EXIT_ROOM_REQUEST;
		if (!base.SendPacket(msgBase, msgBase.h_psize))
		{
			CUtil.LogError(string.Concat(new object[]
			{
				"socket_game_c::room_leave() send_fail state(",
				this.m_state,
				")"
			}));
			return;
		}
		CUtil.Log(" room leave request ", CUtil.eLogType.eLT_NORMAL, true);
	}

	/// <summary>
	/// Same pattern as room_leave, but it requires SGS_CHANNEL and sends GS_EXIT_CHANNEL_REQUEST.
	/// m_state is left unchanged.
	/// </summary>
	public void channel_leave()
	{
		if (this.m_state != CSocketGame.SG_STATE.SGS_CHANNEL)
		{
			CUtil.LogError(string.Concat(new object[]
			{
				"socket_game_c::channel_leave() pre_fail state(",
				this.m_state,
				")"
			}));
			return;
		}
		CPacket.MsgBase msgBase = new CPacket.MsgBase();
		msgBase.h_psize = (ushort)Marshal.SizeOf(msgBase);
		msgBase.h_cmd = (ushort)CCommand.GameServerCommand.GS_EXIT_CHANNEL_REQUEST;
		if (!base.SendPacket(msgBase, msgBase.h_psize))
		{
			CUtil.LogError(string.Concat(new object[]
			{
				"socket_game_c::channel_leave() send_fail state(",
				this.m_state,
				")"
			}));
			return;
		}
		CUtil.Log(" exit channel request ", CUtil.eLogType.eLT_NORMAL, true);
	}

	/// <summary>
	/// Stores the score, server time and premium end date from the login reply and sets
	/// SGS_LOGGED_IN. That state must be set first, because channel_enter rejects any other state.
	/// In normal mode, only an LT_RE login re-enters a channel, taken from the stored game room
	/// info. In disconnected mode, the rejoin flag is set and the channel recorded at disconnect is
	/// entered.
	/// </summary>
	public bool on_login_ok(CPacket.GsLoginOkEx pk_lo)
	{
		this.m_scpGlobal.m_sBaseScoreEx = pk_lo.baseScoreEx;
		this.m_scpGlobal.SetServerTime(pk_lo.currentServerTime);
		this.m_scpGlobal.SetPremiumEndTime(pk_lo.premiumEndDate);
		this.m_state = CSocketGame.SG_STATE.SGS_LOGGED_IN;
		switch (this.m_scpGlobal.get_connect_mode())
		{
		case CGlobal.SL_CONNECT_MODE.SLCM_NORMAL:
			if (this.m_login_type == CSocketGame.LOGIN_TYPE.LT_RE)
			{
				CPacket.MatchProcessingRoomJoinRequest game_room_info = this.m_scpGlobal.get_game_room_info();
				if (!this.channel_enter((ushort)game_room_info.channelGroupIndex, (ushort)game_room_info.channelIndex))
				{
					CUtil.LogError("on_match_enter_gameroom() fail");
				}
			}
			break;
		case CGlobal.SL_CONNECT_MODE.SLCM_DISCONNECTED:
			this.m_scpGlobal.set_rejoinning(true);
			this.channel_enter(this.m_scpGlobal.get_channel_group(), this.m_scpGlobal.get_dis_channel_index());
			break;
		default:
			CUtil.Log("SGE_LOGGING_IN_ACK default", CUtil.eLogType.eLT_NORMAL, true);
			break;
		}
		return true;
	}

	/// <summary>
	/// Runs only when logged in and not on a device account. Titles the player already has are
	/// first removed from the pending set. If Get still fills a request, it is sent, and the
	/// pending set is cleared even when the send fails.
	/// </summary>
	public void CheckGetSingleTitle()
	{
		if (this.m_state < CSocketGame.SG_STATE.SGS_LOGGED_IN)
		{
			return;
		}
		if (this.m_scpGlobal.LastLoginAccoutType == CPacket.eAccountType.eAT_DEVICE)
		{
			return;
		}
		CSingleTitleManager.DeleteAlreadyHas(this.m_scpGlobal.m_titleInfo);
		CPacket.GsOfflineContentsRewardTitleRequest gsOfflineContentsRewardTitleRequest = new CPacket.GsOfflineContentsRewardTitleRequest();
		if (CSingleTitleManager.Get(gsOfflineContentsRewardTitleRequest))
		{
			if (!base.SendPacket(gsOfflineContentsRewardTitleRequest))
			{
				CUtil.Log("socket_game_c::CheckEntranceLobby send_fail (GsOfflineContentsRewardTitleRequest)", CUtil.eLogType.eLT_NORMAL, true);
			}
			CSingleTitleManager.Clear();
		}
	}

	/// <summary>
	/// Header-only request; a send failure is only logged.
	/// </summary>
	public void CheckEntranceLobby()
	{
		if (this.m_state < CSocketGame.SG_STATE.SGS_LOGGED_IN)
		{
			return;
		}
		CPacket.MsgBase msgBase = new CPacket.MsgBase();
		msgBase.h_psize = (ushort)Marshal.SizeOf(msgBase);
		msgBase.h_cmd = (ushort)CCommand.GameServerCommand.GS_ENTRANCE_LOBBY_CHECK_REQUEST;
		if (!base.SendPacket(msgBase, msgBase.h_psize))
		{
			CUtil.Log(string.Concat(new object[]
			{
				"socket_game_c::CheckEntranceLobby send_fail state(",
				this.m_state,
				")"
			}), CUtil.eLogType.eLT_NORMAL, true);
		}
	}

	/// <summary>
	/// Sends the player's uid with the game field 78. A send failure is only logged.
	/// </summary>
	public void RequestBaseScoreEx()
	{
		if (this.m_state < CSocketGame.SG_STATE.SGS_LOGGED_IN)
		{
			return;
		}
		CPacket.GsGetBaseScoreExRequest gsGetBaseScoreExRequest = new CPacket.GsGetBaseScoreExRequest();
		gsGetBaseScoreExRequest.h_psize = (ushort)Marshal.SizeOf(gsGetBaseScoreExRequest);
		gsGetBaseScoreExRequest.h_cmd = (ushort)CCommand.GameServerCommand.GS_GET_BASESCORE_EX_REQUEST;
		gsGetBaseScoreExRequest.uid = this.m_scpGlobal.m_uid;
		gsGetBaseScoreExRequest.game = 78;
		if (!base.SendPacket(gsGetBaseScoreExRequest, gsGetBaseScoreExRequest.h_psize))
		{
			CUtil.Log(string.Concat(new object[]
			{
				"socket_game_c::RequestBaseScoreEx send_fail state(",
				this.m_state,
				")"
			}), CUtil.eLogType.eLT_NORMAL, true);
		}
	}

	/// <summary>
	/// Silently does nothing below SGS_LOGGED_IN.
	/// </summary>
	public void SetGP(int uid, long addGP)
	{
		if (this.m_state < CSocketGame.SG_STATE.SGS_LOGGED_IN)
		{
			return;
		}
		CPacket.GsAdminAddGPRequest gsAdminAddGPRequest = new CPacket.GsAdminAddGPRequest();
		gsAdminAddGPRequest.h_psize = (ushort)Marshal.SizeOf(gsAdminAddGPRequest);
		gsAdminAddGPRequest.h_cmd = (ushort)CCommand.GameServerCommand.GS_ADMIN_ADD_GP_REQUEST;
		gsAdminAddGPRequest.targetUid = uid;
		gsAdminAddGPRequest.addAmount = addGP;
		if (!base.SendPacket(gsAdminAddGPRequest, gsAdminAddGPRequest.h_psize))
		{
			CUtil.Log(string.Concat(new object[]
			{
				"socket_game_c::RequestGP send_fail state(",
				this.m_state,
				")"
			}), CUtil.eLogType.eLT_NORMAL, true);
		}
	}

	/// <summary>
	/// Unlike the other admin requests, h_psize is not set here; the packet's own value is passed
	/// to SendPacket.
	/// </summary>
	public void SetBasescore(uint uid, CPlayerInfo.BaseScoreEx basescore)
	{
		if (this.m_state < CSocketGame.SG_STATE.SGS_LOGGED_IN)
		{
			return;
		}
		CPacket.GsAdminSetBaseScoreExRequest gsAdminSetBaseScoreExRequest = new CPacket.GsAdminSetBaseScoreExRequest();
		gsAdminSetBaseScoreExRequest.h_cmd = (ushort)CCommand.GameServerCommand.GS_ADMIN_SET_BASESCORE_EX_REQUEST;
		gsAdminSetBaseScoreExRequest.uid = uid;
		gsAdminSetBaseScoreExRequest.baseScoreEx = basescore;
		if (!base.SendPacket(gsAdminSetBaseScoreExRequest, gsAdminSetBaseScoreExRequest.h_psize))
		{
			CUtil.Log(string.Concat(new object[]
			{
				"socket_game_c::SetBasescore send_fail state(",
				this.m_state,
				")"
			}), CUtil.eLogType.eLT_NORMAL, true);
		}
	}

	/// <summary>
	/// Out-of-range input is dropped without logging. splay must be 0 to 11 and chance 0 to 100;
	/// for example, chance 101 sends nothing.
	/// </summary>
	public void SetSplayChance(int splay, int chance)
	{
		if (this.m_state < CSocketGame.SG_STATE.SGS_LOGGED_IN)
		{
			return;
		}
		if (splay < 0 || splay >= 12)
		{
			return;
		}
		if (chance < 0 || chance > 100)
		{
			return;
		}
		CPacket.GsAdminChangeSplayChanceRequest gsAdminChangeSplayChanceRequest = new CPacket.GsAdminChangeSplayChanceRequest();
		gsAdminChangeSplayChanceRequest.splayType = (uint)splay;
		gsAdminChangeSplayChanceRequest.chance = (uint)chance;
		if (!base.SendPacket(gsAdminChangeSplayChanceRequest, gsAdminChangeSplayChanceRequest.h_psize))
		{
			CUtil.Log(string.Concat(new object[]
			{
				"socket_game_c::SetSplayChance send_fail state(",
				this.m_state,
				")"
			}), CUtil.eLogType.eLT_NORMAL, true);
		}
	}

	/// <summary>
	/// Returns false only when not logged in or when SetReceipt rejects the item and receipt. A
	/// send failure is logged but still returns true.
	/// </summary>
	public bool RequestItemPurchase(int itemID, byte[] receipt)
	{
		if (this.m_state < CSocketGame.SG_STATE.SGS_LOGGED_IN)
		{
			return false;
		}
		CPacket.GsVerifyReceiptRequest gsVerifyReceiptRequest = new CPacket.GsVerifyReceiptRequest();
		if (!gsVerifyReceiptRequest.SetReceipt((uint)itemID, receipt))
		{
			return false;
		}
		if (base.SendPacket(gsVerifyReceiptRequest))
		{
			CUtil.Log(string.Concat(new object[]
			{
				"C->GS RequestItemPurchase ( itemID : ",
				gsVerifyReceiptRequest.itemID,
				" receipt Size : ",
				gsVerifyReceiptRequest.receiptDataSize,
				" )"
			}));
		}
		else
		{
			CUtil.Log(string.Concat(new object[]
			{
				"socket_game_c::RequestGP send_fail state(",
				this.m_state,
				")"
			}), CUtil.eLogType.eLT_NORMAL, true);
		}
		return true;
	}

	/// <summary>
	/// Same contract as RequestItemPurchase: false for state or signature rejection, true otherwise
	/// even if the send fails.
	/// </summary>
	public bool RequestItemPurchaseSignature(byte[] signature)
	{
		if (this.m_state < CSocketGame.SG_STATE.SGS_LOGGED_IN)
		{
			return false;
		}
		CPacket.GsVerifyGMarketSignatureRequest gsVerifyGMarketSignatureRequest = new CPacket.GsVerifyGMarketSignatureRequest();
		if (!gsVerifyGMarketSignatureRequest.SetSignature(signature))
		{
			return false;
		}
		if (base.SendPacket(gsVerifyGMarketSignatureRequest))
		{
			CUtil.Log("C->GS AndroidRequestItemPurchaseSignature ( signature Size : " + gsVerifyGMarketSignatureRequest.signatureDataSize + " )");
		}
		else
		{
			CUtil.Log(string.Concat(new object[]
			{
				"socket_game_c::AndroidRequestItemPurchaseSignature send_fail state(",
				this.m_state,
				")"
			}), CUtil.eLogType.eLT_NORMAL, true);
		}
		return true;
	}

	/// <summary>
	/// Splits the receipt into pages of at most 4058 bytes, numbered from 1, each carrying the
	/// total size. An empty receipt returns false. For example, a 10000-byte receipt gives 10000 /
	/// 4058 = 2 with remainder 1884, so 3 pages of 4058, 4058 and 1884 bytes.
	/// </summary>
	public bool RequestItemPurchaseReceipt(byte[] receipt)
	{
		if (this.m_state < CSocketGame.SG_STATE.SGS_LOGGED_IN)
		{
			return false;
		}
		if (receipt.Length <= 0)
		{
			return false;
		}
		int remainder = receipt.Length % 4058;
		int pageCount = receipt.Length / 4058;
		if (remainder != 0)
		{
			pageCount++;
		}
		int remaining = receipt.Length;
		for (int i = 0; i < pageCount; i++)
		{
			// Guard for the page loop; with the rounded-up page count, remaining is still positive
			// on every page.
			if (remaining <= 0)
			{
				break;
			}
			CPacket.GsVerifyGMarketReceiptRequest gsVerifyGMarketReceiptRequest = new CPacket.GsVerifyGMarketReceiptRequest();
			gsVerifyGMarketReceiptRequest.currentPage = (byte)(i + 1);
			gsVerifyGMarketReceiptRequest.totalPage = (byte)pageCount;
			gsVerifyGMarketReceiptRequest.totalDataSize = receipt.Length;
			// Every page but the last is full; the last carries what remains, for example 10000 -
			// 2 * 4058 = 1884.
			gsVerifyGMarketReceiptRequest.currentDataSize = ((remaining >= 4058) ? 4058 : remaining);
			int offset = 4058 * i;
			Buffer.BlockCopy(receipt, offset, gsVerifyGMarketReceiptRequest.receiptData, 0, gsVerifyGMarketReceiptRequest.currentDataSize);
			if (base.SendPacket(gsVerifyGMarketReceiptRequest))
			{
				CUtil.Log(string.Concat(new object[]
				{
					"C->GS AndroidRequestItemPurchaseReceipt ( receipt Size : ",
					gsVerifyGMarketReceiptRequest.currentDataSize,
					" )send Page: ",
					gsVerifyGMarketReceiptRequest.currentPage,
					"/",
					gsVerifyGMarketReceiptRequest.totalPage
				}));
			}
			else
			{
				CUtil.Log(string.Concat(new object[]
				{
					"socket_game_c::AndroidRequestItemPurchaseReceipt send_fail state(",
					this.m_state,
					")"
				}), CUtil.eLogType.eLT_NORMAL, true);
			}
			// A failed page is only logged; the loop still sends the rest, and the method returns
			// true.
			remaining -= 4058;
		}
		return true;
	}

	/// <summary>
	/// Not gated on m_state. The nickname is copied into the fixed wide-character field by
	/// SafeBlockCopy_WSTR.
	/// </summary>
	public void RequestUseChangeNickItem(string nick, ulong itemSeq)
	{
		CPacket.GsChangeNickNameRequest gsChangeNickNameRequest = new CPacket.GsChangeNickNameRequest();
		CUtil.SafeBlockCopy_WSTR(nick, gsChangeNickNameRequest.nickname);
		gsChangeNickNameRequest.itemSeq = itemSeq;
		if (!base.SendPacket(gsChangeNickNameRequest, gsChangeNickNameRequest.h_psize))
		{
			CUtil.Log(string.Concat(new object[]
			{
				"socket_game_c::RequestUseChangeNickItem() send_fail state(",
				this.m_state,
				")"
			}), CUtil.eLogType.eLT_NORMAL, true);
			return;
		}
		CUtil.Log(string.Concat(new object[]
		{
			" nick change request ( ",
			nick,
			" : ",
			itemSeq,
			" )"
		}), CUtil.eLogType.eLT_NORMAL, true);
	}

	/// <summary>
	/// Not gated on m_state; the rematch packet goes through the SendPacketGame wrapping.
	/// </summary>
	public void request_rematch()
	{
		CPacket.pk_game_rematch_c p = new CPacket.pk_game_rematch_c();
		this.SendPacketGame(p, Marshal.SizeOf(p));
	}

	/// <summary>
	/// Requires SGS_LOGGED_IN. Both a state failure and a send failure go through
	/// on_channel_entering_fail, which reports a match-making failure with a notice. The group and
	/// index are stored only after a successful send.
	/// </summary>
	public bool channel_enter(ushort channel_group, ushort channel_index)
	{
		if (this.m_state != CSocketGame.SG_STATE.SGS_LOGGED_IN)
		{
			this.on_channel_entering_fail();
			CUtil.Log(string.Concat(new object[]
			{
				"socket_game_c::channel_enter() pre_fail state(",
				this.m_state,
				")"
			}), CUtil.eLogType.eLT_NORMAL, true);
			return false;
		}
		CPacket.GsJoinChannelRequest gsJoinChannelRequest = new CPacket.GsJoinChannelRequest();
		gsJoinChannelRequest.h_psize = (ushort)Marshal.SizeOf(gsJoinChannelRequest);
		gsJoinChannelRequest.h_cmd = (ushort)CCommand.GameServerCommand.GS_JOIN_CHANNEL_REQUEST;
		gsJoinChannelRequest.channelGroup = channel_group;
		gsJoinChannelRequest.channelIndex = channel_index;
		if (!base.SendPacket(gsJoinChannelRequest, gsJoinChannelRequest.h_psize))
		{
			CUtil.Log(string.Concat(new object[]
			{
				"socket_game_c::channel_enter() send_fail state(",
				this.m_state,
				"%d)"
			}), CUtil.eLogType.eLT_NORMAL, true);
			this.on_channel_entering_fail();
			return false;
		}
		this.m_channel_group = channel_group;
		this.m_channel_index = channel_index;
		CUtil.Log(string.Concat(new object[]
		{
			"join channel request ( group : ",
			this.m_channel_group,
			" channel : ",
			this.m_channel_index,
			" ) "
		}), CUtil.eLogType.eLT_NORMAL, true);
		return true;
	}

	/// <summary>
	/// A channel failure always uses the normal failure type with the notice shown.
	/// </summary>
	private void on_channel_entering_fail()
	{
		this.match_making_failed(CGlobal.MATCH_FAILED_TYPE.MATCH_FT_NORMAL, true);
	}

	/// <summary>
	/// Sets SGS_CHANNEL before requesting the room, because room_enter_direct rejects any other
	/// state. Normal mode joins the room index from the stored game room info, logging a warning if
	/// the match state is unexpected. Disconnected mode joins the room recorded at disconnect.
	/// </summary>
	public bool on_channel_entering_ok()
	{
		this.m_state = CSocketGame.SG_STATE.SGS_CHANNEL;
		switch (this.m_scpGlobal.get_connect_mode())
		{
		case CGlobal.SL_CONNECT_MODE.SLCM_NORMAL:
			if (this.m_scpGlobal.get_match_state() != CGlobal.SM_STATE.SMS_MATCH_ENTERING_GAME_ROOM)
			{
				CUtil.LogWarning("mj_socket_game_c::on_channel_entering_ok() socket_match state(" + this.m_scpGlobal.get_match_state() + ")");
			}
			this.room_enter_direct((ushort)this.m_scpGlobal.get_game_room_info().roomIndex, false, false);
			break;
		case CGlobal.SL_CONNECT_MODE.SLCM_DISCONNECTED:
			this.room_enter_direct(this.m_scpGlobal.get_dis_room_index(), false, false);
			break;
		default:
			CUtil.Log("mj_socket_game_c::on_channel_entering_ok() switch-default : connect_mode(" + this.m_scpGlobal.get_connect_mode() + ")", CUtil.eLogType.eLT_NORMAL, true);
			break;
		}
		return true;
	}

	/// <summary>
	/// Requires SGS_CHANNEL. A state or send failure goes to on_room_entering_fail.
	/// </summary>
	private void room_enter_direct(ushort idx, bool observe_mode, bool gm)
	{
		if (this.m_state != CSocketGame.SG_STATE.SGS_CHANNEL)
		{
			CUtil.Log("socket_game_c::room_enter_direct() pre_fail state(" + this.m_state + ")", CUtil.eLogType.eLT_NORMAL, true);
			this.on_room_entering_fail();
			return;
		}
		CPacket.GsJoinRoomRequest gsJoinRoomRequest = new CPacket.GsJoinRoomRequest();
		gsJoinRoomRequest.h_psize = (ushort)Marshal.SizeOf(gsJoinRoomRequest);
		gsJoinRoomRequest.h_cmd = (ushort)CCommand.GameServerCommand.GS_JOIN_ROOM_REQUEST;
		// isGm is sent as 1 or 0.
		gsJoinRoomRequest.isGm = (gm ? (sbyte)1 : (sbyte)0);
		gsJoinRoomRequest.roomIdx = idx;
		// A zero first element sends an empty room password.
		gsJoinRoomRequest.roomPass[0] = 0;
		if (!base.SendPacket(gsJoinRoomRequest, gsJoinRoomRequest.h_psize))
		{
			CUtil.Log(string.Concat(new object[]
			{
				"socket_game_c::room_enter_direct() send_fail state(",
				this.m_state,
				")"
			}), CUtil.eLogType.eLT_NORMAL, true);
			this.on_room_entering_fail();
			return;
		}
		this.m_room_index = gsJoinRoomRequest.roomIdx;
		CUtil.Log(" room enter request ( room : " + this.m_room_index + " )", CUtil.eLogType.eLT_NORMAL, true);
	}

	/// <summary>
	/// In disconnected mode the reconnect attempt is abandoned: the mode returns to normal,
	/// rejoining is cleared, and the failure is reported without a notice. Otherwise the notice is
	/// shown.
	/// </summary>
	private bool on_room_entering_fail()
	{
		if (this.m_scpGlobal.get_connect_mode() == CGlobal.SL_CONNECT_MODE.SLCM_DISCONNECTED)
		{
			this.m_scpGlobal.set_connect_mode(CGlobal.SL_CONNECT_MODE.SLCM_NORMAL);
			this.m_scpGlobal.set_rejoinning(false);
			this.match_making_failed(CGlobal.MATCH_FAILED_TYPE.MATCH_FT_NORMAL, false);
		}
		else
		{
			this.match_making_failed(CGlobal.MATCH_FAILED_TYPE.MATCH_FT_NORMAL, true);
		}
		return true;
	}

	/// <summary>
	/// Marks matchmaking game mode. After a reconnection it starts the game scene and sends a
	/// rejoin packet with the player's uid. It then returns the connect mode to normal, so a later
	/// room entry is treated as normal.
	/// </summary>
	public bool on_room_entering_ok()
	{
		this.m_scpGlobal.gameMode = GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING;
		switch (this.m_scpGlobal.get_connect_mode())
		{
		case CGlobal.SL_CONNECT_MODE.SLCM_NORMAL:
			break;
		case CGlobal.SL_CONNECT_MODE.SLCM_DISCONNECTED:
		{
			this.m_scpGlobal.StartGameScene();
			CPacket.pk_rejoin_game_c rejoinPacket = new CPacket.pk_rejoin_game_c();
			rejoinPacket.m_uidRejoiner = this.m_scpGlobal.m_uid;
			this.SendPacketGame(rejoinPacket, Marshal.SizeOf(rejoinPacket));
			this.m_scpGlobal.set_connect_mode(CGlobal.SL_CONNECT_MODE.SLCM_NORMAL);
			break;
		}
		default:
			CUtil.Log("mj_socket_game_c::on_room_entering_ok() switch-default : connect_mode(" + this.m_scpGlobal.get_connect_mode() + ")", CUtil.eLogType.eLT_NORMAL, true);
			break;
		}
		return true;
	}

	/// <summary>
	/// Reason 1 only logs. Any other reason leaves game mode and, in normal, disconnected or
	/// observer mode, requests a channel exit.
	/// </summary>
	public bool on_room_leaving_ok(ushort reason)
	{
		CUtil.Log("Exit Room by Code : " + (int)reason, CUtil.eLogType.eLT_NORMAL, true);
		if (reason != 1)
		{
			this.m_scpGlobal.LeaveGameMode();
			CGlobal.SL_CONNECT_MODE connect_mode = this.m_scpGlobal.get_connect_mode();
			switch (connect_mode)
			{
			case CGlobal.SL_CONNECT_MODE.SLCM_NORMAL:
			case CGlobal.SL_CONNECT_MODE.SLCM_DISCONNECTED:
			case CGlobal.SL_CONNECT_MODE.SLCM_OBSERVER:
				this.channel_leave();
				break;
			default:
				CUtil.LogError("CSocketGame::on_room_leaving_ok() : default");
				break;
			}
		}
		return true;
	}

	public bool on_channel_leaving_ok()
	{
		return true;
	}

	/// <summary>
	/// Chooses a message key by failure type; other types keep MATCH_FAILED. It then backs out of
	/// whichever of channel or room the socket is in. If the match state was ENTERING_GAME_ROOM,
	/// the failure is also reported through match_game_complete_fail. popup_notice only controls
	/// whether the key is logged.
	/// </summary>
	public bool match_making_failed(CGlobal.MATCH_FAILED_TYPE type, bool popup_notice)
	{
		string text = "MATCH_FAILED";
		switch (type)
		{
		case CGlobal.MATCH_FAILED_TYPE.MATCH_FT_NORMAL:
			text = "ID_SYS_MSG_MATCH_MAKING_FAILED_START";
			break;
		case CGlobal.MATCH_FAILED_TYPE.MATCH_FT_KICKED:
			text = "ID_SYS_MSG_MATCH_MAKING_KICKED_BY_MASTER";
			break;
		}
		switch (this.get_state())
		{
		case CSocketGame.SG_STATE.SGS_CHANNEL:
			this.channel_leave();
			break;
		case CSocketGame.SG_STATE.SGS_ROOM:
			this.room_leave();
			break;
		}
		if (this.m_scpGlobal.get_match_state() == CGlobal.SM_STATE.SMS_MATCH_ENTERING_GAME_ROOM)
		{
			this.match_game_complete_fail();
		}
		if (popup_notice)
		{
			CUtil.Log(text);
		}
		return true;
	}

	/// <summary>
	/// Match states before matchmaking return false without sending; COMPLETED only resets to
	/// LOGGED_IN. MATCH_MAKING, ENTERING_GAME_ROOM and any other state send
	/// MATCH_MAKING_PROCESSING_COMPLETE_FAIL_NOTIFY to report the failure.
	/// </summary>
	private bool match_game_complete_fail()
	{
		CUtil.Log("socket_match_c::match_game_complete_fail() state(" + this.m_state + ")", CUtil.eLogType.eLT_NORMAL, true);
		CGlobal.SM_STATE match_state = this.m_scpGlobal.get_match_state();
		if (match_state == CGlobal.SM_STATE.SMS_NONE || match_state == CGlobal.SM_STATE.SMS_LOGGED_IN)
		{
			return false;
		}
		if (match_state != CGlobal.SM_STATE.SMS_MATCH_MAKING && match_state != CGlobal.SM_STATE.SMS_MATCH_ENTERING_GAME_ROOM)
		{
			if (match_state == CGlobal.SM_STATE.SMS_MATCH_COMPLETED)
			{
				this.m_scpGlobal.set_match_state(CGlobal.SM_STATE.SMS_LOGGED_IN);
				return false;
			}
		}
		else
		{
			this.m_scpGlobal.set_match_state(CGlobal.SM_STATE.SMS_LOGGED_IN);
		}
		CPacket.MsgBase msgBase = new CPacket.MsgBase();
		msgBase.h_psize = (ushort)Marshal.SizeOf(msgBase);
		msgBase.h_cmd = (ushort)CCommand.MatchMakingServerCommand.MATCH_MAKING_PROCESSING_COMPLETE_FAIL_NOTIFY;
		if (!base.SendPacket(msgBase, msgBase.h_psize))
		{
			CUtil.LogError("socket_match_c::match_game_complete_fail() send_fail state(" + this.m_scpGlobal.get_match_state() + ")");
			CUtil.LogError("send(MATCH_MAKING_PROCESSING_COMPLETE_FAIL_NOTIFY)");
			return false;
		}
		return true;
	}
}
