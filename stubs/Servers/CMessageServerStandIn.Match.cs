// Stand-in (not the real message server, port 30002): match making. A random match waits FILL_SECONDS after the last
// client that asked for the same kind, a friend room START_SECONDS after its master starts it; then the seats left are computer
// seats and every client is sent to its room on the game-server stand-in (CStandInTable).
using System;
using System.Collections.Generic;

public partial class CMessageServerStandIn : CStandInServer
{
	public const int FILL_SECONDS = 2;
	public const int START_SECONDS = 1;	// 방장의 시작에서 방으로 보내기까지

	CStandInMatch Match
	{
		get { return CStandInMatch.Of(m_data); }
	}

	[CStandInHandler((ushort)CCommand.MatchMakingServerCommand.MATCH_MAKING_JOIN_REQUEST)]
	void OnMatchJoin(CStandInConnection conn, byte[] packet)
	{
		CPacket.MatchJoinRequest req = Read<CPacket.MatchJoinRequest>(packet);
		CStandInAccount a = m_data.Find(conn.m_uid);
		bool friend = req.matchType == (sbyte)CLobbyMatch.MATCH_MAKING_TYPE.MATCHMAKING_FRIEND;
		if (a == null || req.playType <= (sbyte)CLobbyMatch.MATCH_PLAY_TYPE.PLAY_TYPE_MIN || req.playType >= (sbyte)CLobbyMatch.MATCH_PLAY_TYPE.PLAY_TYPE_MAX)
		{
			conn.Fail(CCommand.CMD_MATCH_START_FAIL, (uint)CCommand.MatchMakingServerErrorCode.MATCHERR_INVALID_MATCH_TYPE);
			return;
		}
		GlobalDefines.MJ_MATCH_PLAY_TYPE type = (GlobalDefines.MJ_MATCH_PLAY_TYPE)(req.playType + (friend ? 3 : 0));
		string code = Str(req.matchCode);
		Leave(a.uid);

		CStandInRoom room;
		bool created = false;
		if (friend || req.rematchFlag == 1)
		{
			room = Match.m_rooms.Find(r => r.m_code == code && !r.m_started);
			if (room != null && room.m_uids.Count >= 4)
			{
				conn.Fail(CCommand.CMD_MATCH_START_FAIL, (uint)CCommand.MatchMakingServerErrorCode.MATCHERR_FRIEND_MAX_PLAYER_OVER);
				return;
			}
			if (room == null && !friend)
				room = NewRoom(type, string.Empty, a.uid);
		}
		else
			room = Match.m_rooms.Find(r => r.m_code.Length == 0 && r.m_matchType == type && !r.m_started && r.m_uids.Count < 4);
		if (room == null)
		{
			room = NewRoom(type, code, a.uid);
			created = true;
		}
		if (a.gp < CStandInTable.Cost(room.m_matchType))
		{
			if (created)
				Match.m_rooms.Remove(room);
			conn.Fail(CCommand.CMD_MATCH_START_FAIL, (uint)CPacket.GAME_SERVER_ERROR.ERROR_INSUFFICIENT_USER_GP);
			return;
		}
		room.m_uids.Add(a.uid);

		CPacket.MatchJoinOk ok = new CPacket.MatchJoinOk();
		ok.bFirstCreate = created && friend;
		conn.Send(ok);
		SendRoster(room);
		if (room.m_code.Length == 0)
		{
			// 마지막으로 들어온 뒤 FILL_SECONDS 동안 아무도 오지 않으면 컴퓨터 자리로 채운다
			if (room.m_fill != null)
				room.m_fill.Dispose();
			room.m_fill = new System.Threading.Timer(delegate(object state)
			{
				lock (m_data)
				{
					if (!room.m_started && Match.m_rooms.Contains(room))
						Fill(room);
				}
			}, null, FILL_SECONDS * 1000, System.Threading.Timeout.Infinite);
			if (room.m_uids.Count == 4)
				Fill(room);
		}
	}

	CStandInRoom NewRoom(GlobalDefines.MJ_MATCH_PLAY_TYPE type, string code, uint master)
	{
		CStandInRoom room = new CStandInRoom();
		room.m_matchType = type;
		room.m_code = code;
		room.m_master = master;
		Match.m_rooms.Add(room);
		return room;
	}

	// 기다리던 방에서 나간다 (방장이 나가면 다음 사람이 방장)
	void Leave(uint uid)
	{
		CStandInRoom room = Match.RoomOf(uid);
		if (room == null)
			return;
		room.m_uids.Remove(uid);
		if (room.m_uids.Count == 0)
		{
			if (room.m_fill != null)
				room.m_fill.Dispose();
			Match.m_rooms.Remove(room);
			return;
		}
		if (room.m_master == uid)
			room.m_master = room.m_uids[0];
		CPacket.MatchMakingExitUserNotify exit = new CPacket.MatchMakingExitUserNotify();
		exit.masterUid = (int)room.m_master;
		exit.info = UserInfo(uid);
		foreach (uint other in room.m_uids)
			SendTo(other, exit);
	}

	CPacket.MatchUserInfo UserInfo(uint uid)
	{
		CPacket.MatchUserInfo info = new CPacket.MatchUserInfo();
		CStandInAccount a = m_data.Find(uid);
		info.uid = uid;
		if (a != null)
		{
			CUtil.SafeBlockCopy_WSTR(a.nick, info.nickName);
			info.level = a.grade;
			info.title = a.equipedTitle;
		}
		return info;
	}

	void SendRoster(CStandInRoom room)
	{
		CPacket.MatchMakingWaitingListNotify list = new CPacket.MatchMakingWaitingListNotify();
		list.masterUid = (int)room.m_master;
		list.count = room.m_uids.Count;
		for (int i = 0; i < room.m_uids.Count; i++)
			list.info[i] = UserInfo(room.m_uids[i]);
		foreach (uint uid in room.m_uids)
			SendTo(uid, list);
	}

	void SendTo(uint uid, CPacket.MsgBase packet)
	{
		foreach (CStandInConnection conn in Connections(uid))
			conn.Send(packet);
	}

	// 방이 찼다: 남은 자리는 컴퓨터, 클라이언트들은 게임 서버의 방으로
	void Fill(CStandInRoom room)
	{
		room.m_started = true;
		if (room.m_fill != null)
			room.m_fill.Dispose();
		Match.m_rooms.Remove(room);
		int index = Match.m_nextRoom++;
		CStandInTable table = new CStandInTable(m_data, index, room.m_matchType, room.m_master, room.m_uids);
		table.m_code = room.m_code;
		Match.m_tables[index] = table;

		CPacket.MatchProcessingNotify notify = new CPacket.MatchProcessingNotify();
		notify.masterUid = (int)room.m_master;
		CPacket.MatchProcessingRoomJoinRequest join = new CPacket.MatchProcessingRoomJoinRequest();
		join.gameServerIP = CUtil.IPAddressToLong(GAME_SERVER_IP);
		join.channelGroupIndex = 1;
		join.channelIndex = 0;
		join.roomIndex = index;
		foreach (uint uid in room.m_uids)
		{
			SendTo(uid, notify);
			SendTo(uid, join);
		}
	}

	// 로그인 때: 끊긴 뒤 아직 끝나지 않은 게임
	CPacket.MSGIsDisconnectedOk DisconnectedInfo(uint uid)
	{
		CPacket.MSGIsDisconnectedOk ok = new CPacket.MSGIsDisconnectedOk();
		CStandInTable table = Match.TableOf(uid);
		if (table != null && table.m_dropped.Contains(uid))
		{
			ok.isDisconnected = true;
			ok.channelGroupIndex = 1;
			ok.channelIndex = 0;
			ok.roomIndex = table.m_room;
		}
		return ok;
	}

	[CStandInHandler(CCommand.CMD_MATCH_STOP)]
	void OnMatchStop(CStandInConnection conn, byte[] packet)
	{
		if (Match.RoomOf(conn.m_uid) == null)
		{
			conn.Fail(CCommand.CMD_MATCH_STOP_FAIL, (uint)CCommand.MatchMakingServerErrorCode.MATCHERR_NOT_IN_ROOM);
			return;
		}
		Leave(conn.m_uid);
		conn.Send(CCommand.CMD_MATCH_STOP_OK);
	}

	// 친구 방에 들어온 사람: 방의 명단과 규칙
	[CStandInHandler(CCommand.CMD_MATCHMAKING_WAITINGLIST_REQUEST)]
	void OnWaitingList(CStandInConnection conn, byte[] packet)
	{
		CStandInRoom room = Match.RoomOf(conn.m_uid);
		if (room == null)
		{
			conn.Fail(CCommand.CMD_MATCHMAKING_GET_MATCH_RULE_FAIL, (uint)CCommand.MatchMakingServerErrorCode.MATCHERR_NOT_IN_ROOM);
			return;
		}
		SendRoster(room);
		CPacket.MatchGetMatchRuleOk rule = new CPacket.MatchGetMatchRuleOk();
		rule.playType = (sbyte)((int)room.m_matchType - 3);
		conn.Send(rule);
	}

	[CStandInHandler(CCommand.CMD_MATCHMAKING_RULE_CHANGE)]
	void OnRuleChange(CStandInConnection conn, byte[] packet)
	{
		CPacket.MatchProcessingRuleChangeRequest req = Read<CPacket.MatchProcessingRuleChangeRequest>(packet);
		CStandInRoom room = Match.RoomOf(conn.m_uid);
		if (room == null || room.m_master != conn.m_uid || req.playType <= 0 || req.playType >= 4)
		{
			conn.Fail(CCommand.CMD_MATCHMAKING_RULE_CHANGE_FAIL, (uint)CCommand.MatchMakingServerErrorCode.MATCHERR_NOT_MASTER);
			return;
		}
		room.m_matchType = (GlobalDefines.MJ_MATCH_PLAY_TYPE)(req.playType + 3);
		conn.Send(new CPacket.MatchProcessingRuleChangeOk());
	}

	// 방장의 시작: 남은 자리는 컴퓨터
	[CStandInHandler(CCommand.CMD_MATCH_GAME_START_OF_GUEST)]
	void OnMasterStart(CStandInConnection conn, byte[] packet)
	{
		CStandInRoom room = Match.RoomOf(conn.m_uid);
		if (room == null || room.m_master != conn.m_uid)
		{
			conn.Fail(CCommand.CMD_MATCH_MAKING_MASTER_START_FAIL, (uint)CCommand.MatchMakingServerErrorCode.MATCHERR_NOT_MASTER);
			return;
		}
		conn.Send(CCommand.CMD_MATCHMAKING_START_COMPLETE);
		foreach (uint uid in room.m_uids)
		{
			if (uid != conn.m_uid)
				SendTo(uid, new CPacket.MsgBase() { h_cmd = CCommand.CMD_MATCHMAKING_START_COMPLETE_BROADCAST });
		}
		// 대기실에서 보낸 사진 요청의 답을 클라이언트가 다 읽은 뒤에 방으로 보낸다: 게임 장면은 자리가 정해진 사람의 사진만 받는다
		if (room.m_fill != null)
			room.m_fill.Dispose();
		room.m_fill = new System.Threading.Timer(delegate(object state)
		{
			lock (m_data)
			{
				if (!room.m_started && Match.m_rooms.Contains(room))
					Fill(room);
			}
		}, null, START_SECONDS * 1000, System.Threading.Timeout.Infinite);
	}

	[CStandInHandler(CCommand.CMD_MATCHMAKING_BEAMUP_COMMAND_DONE)]
	void OnMatchDone(CStandInConnection conn, byte[] packet)
	{
	}
}
