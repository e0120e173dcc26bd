// Stand-in (not the real game server, port 30003): channels, the rooms of the matches (CStandInTable), the game
// packets in and out of them, leaving, dropping and rejoining, the rematch.
using System;
using System.Collections.Generic;

public partial class CGameServerStandIn : CStandInServer
{
	CStandInMatch Match
	{
		get { return CStandInMatch.Of(m_data); }
	}

	[CStandInHandler((ushort)CCommand.GameServerCommand.GS_JOIN_CHANNEL_REQUEST)]
	void OnJoinChannel(CStandInConnection conn, byte[] packet)
	{
		if (Player(conn, CCommand.CMD_GS_CHANNEL_ENTER_FAIL) != null)
			conn.Send(CCommand.CMD_GS_CHANNEL_ENTER_OK);
	}

	[CStandInHandler((ushort)CCommand.GameServerCommand.GS_EXIT_CHANNEL_REQUEST)]
	void OnExitChannel(CStandInConnection conn, byte[] packet)
	{
		conn.Send(CCommand.CMD_GS_CHANNEL_LEAVE_OK);
	}

	[CStandInHandler((ushort)CCommand.GameServerCommand.GS_JOIN_ROOM_REQUEST)]
	void OnJoinRoom(CStandInConnection conn, byte[] packet)
	{
		CPacket.GsJoinRoomRequest req = Read<CPacket.GsJoinRoomRequest>(packet);
		CStandInTable table;
		if (!Match.m_tables.TryGetValue(req.roomIdx, out table) || table.m_ended || Array.IndexOf(table.m_uids, conn.m_uid) < 0)
		{
			conn.Fail(CCommand.CMD_GS_ROOM_ENTER_FAIL, (uint)CCommand.GameServerErrorCode.GSERR_USER_NOT_FOUND);
			return;
		}
		conn.Send(CCommand.CMD_GS_ROOM_ENTER_OK);
		// 끊겼던 자리는 클라이언트의 재접속 패킷(pk_rejoin_game_c)을 기다린다
		if (!table.m_dropped.Contains(conn.m_uid))
			table.Join(conn);
	}

	// 나간 자리는 stand-in 이 끝까지 둔다
	[CStandInHandler((ushort)CCommand.GameServerCommand.GS_EXIT_ROOM_REQUEST)]
	void OnExitRoom(CStandInConnection conn, byte[] packet)
	{
		CStandInTable table = Match.TableOf(conn.m_uid) ?? Match.EndedTableOf(conn.m_uid);
		if (table != null)
			table.Drop(conn.m_uid);
		conn.Send(new CPacket.GsExitRoomOk());
	}

	public override void OnClosed(CStandInConnection conn)
	{
		lock (m_data)
		{
			CStandInTable table = Match.TableOf(conn.m_uid) ?? Match.EndedTableOf(conn.m_uid);
			CStandInConnection client;
			if (table == null || !table.m_clients.TryGetValue(conn.m_uid, out client) || client != conn)
				return;
			if (!table.m_ended)
				table.m_dropped.Add(conn.m_uid);
			table.Drop(conn.m_uid);
		}
	}

	[CStandInHandler((ushort)CCommand.MatchMakingServerCommand.MATCH_MAKING_PROCESSING_COMPLETE_FAIL_NOTIFY)]
	void OnMatchFail(CStandInConnection conn, byte[] packet)
	{
		CStandInTable table = Match.TableOf(conn.m_uid);
		if (table != null)
			table.Drop(conn.m_uid);
	}

	[CStandInHandler((ushort)CCommand.GameServerCommand.GS_GAME_DLL_REQUEST)]
	void OnGamePacket(CStandInConnection conn, byte[] packet)
	{
		CStandInTable table = Match.TableOf(conn.m_uid) ?? Match.EndedTableOf(conn.m_uid);	// 끝난 테이블: 재대국 요청
		ushort size = BitConverter.ToUInt16(packet, 10);
		if (table == null || size < 4 || 12 + size > packet.Length)
		{
			conn.Fail((ushort)CCommand.GameServerCommand.GS_GAME_DLL_FAIL, (uint)CCommand.GameServerErrorCode.GSERR_USER_NOT_FOUND);
			return;
		}
		byte[] body = new byte[4096];
		Buffer.BlockCopy(packet, 12, body, 0, size);
		ushort cmd = BitConverter.ToUInt16(body, 0);
		if (cmd == (ushort)CPacket.MJ_COMMAND.MJCMD_REJOIN_GAME)
		{
			if (table.m_dropped.Remove(conn.m_uid))
				table.Rejoin(conn);
		}
		else if (table.m_ended)
		{
			if (cmd == (ushort)CPacket.MJ_COMMAND.MJCMD_GAME_REMATCH)
				table.Rematch(conn.m_uid);
		}
		else if (table.m_clients.ContainsKey(conn.m_uid) && !table.m_bots.Contains(conn.m_uid))
			table.Receive(conn.m_uid, body);
	}
}
