// Stand-in (not the real game server): one table of the game-server stand-in. The game is the project's own CServer,
// hosted in this process on the objects that CServer.Awake looks up ("GlobalObject" with a CSocketGame and a CGlobal,
// "Game" with a CGame). What CServer pushes to that CSocketGame is handed out by CSocketGame.Process to a CMsgHandler
// here, wrapped in DllToGsSendPacketRequest (9011) and sent to the table's clients. Seats without a client (computer
// seats, clients that left or dropped) play as a client whose time runs out: ready at once, discard the tile drawn (a
// dropped client's seat only when the rule's time limit has passed, so that the client can rejoin), pass every declare,
// show the hand at an exhaustive draw. At the final result the table takes only the clients' rematch requests.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

// CGame and CGlobal without their scene work (their Awake builds the table, loads skins and sounds)
public class CStandInTableGame : CGame
{
	void Awake() {}
	void Start() {}
	void Update() {}

	// CServer asks the client-side players of the seats (passed_ron)
	public void Seat(uint[] uids)
	{
		for (int i = 0; i < uids.Length; i++)
		{
			CPlayer player = gameObject.AddComponent<CPlayer>();
			player.SetInfo(uids[i], (sbyte)i);
			m_listPlayers.Add(player);
		}
	}
}

public class CStandInTableGlobal : CGlobal
{
	void Awake() {}
	void Start() {}
	void Update() {}
}

public class CStandInTableHandler : CMsgHandler
{
	public List<byte[]> m_packets = new List<byte[]>();
	public int m_count;

	public override bool CanReceive()
	{
		return true;
	}

	public override void OnMessage(ushort cmd, NetBuffer msg, bool bGame)
	{
		m_packets.Add(msg.mBuff);
		m_count++;
	}
}

// the match state that the two stand-ins share: rooms that fill on the message server, tables on the game server
public class CStandInMatch
{
	static ConditionalWeakTable<CStandInData, CStandInMatch> s_of = new ConditionalWeakTable<CStandInData, CStandInMatch>();

	public List<CStandInRoom> m_rooms = new List<CStandInRoom>();
	public Dictionary<int, CStandInTable> m_tables = new Dictionary<int, CStandInTable>();
	public int m_nextRoom = 1;

	public static CStandInMatch Of(CStandInData data)
	{
		return s_of.GetValue(data, d => new CStandInMatch());
	}

	public CStandInRoom RoomOf(uint uid)
	{
		return m_rooms.Find(r => r.m_uids.Contains(uid));
	}

	// 서버가 멈추면 테이블도 멈춘다 (끊긴 자리의 시계)
	public void Stop()
	{
		foreach (CStandInTable table in m_tables.Values)
			table.Stop();
	}

	// 최종 결과를 보고 있는 클라이언트의 끝난 테이블 (재대국 요청)
	public CStandInTable EndedTableOf(uint uid)
	{
		CStandInTable last = null;
		foreach (CStandInTable table in m_tables.Values)
		{
			if (table.m_ended && table.m_clients.ContainsKey(uid))
				last = table;
		}
		return last;
	}

	public CStandInTable TableOf(uint uid)
	{
		foreach (CStandInTable table in m_tables.Values)
		{
			if (!table.m_ended && Array.IndexOf(table.m_uids, uid) >= 0)
				return table;
		}
		return null;
	}
}

// a room that fills on the message server (random match or friend room)
public class CStandInRoom
{
	public GlobalDefines.MJ_MATCH_PLAY_TYPE m_matchType;
	public string m_code = string.Empty;
	public uint m_master;
	public List<uint> m_uids = new List<uint>();
	public bool m_started;
	public System.Threading.Timer m_fill;
}

public class CStandInTable
{
	public const uint CPU_UID = 1;		// 컴퓨터 자리의 uid: 1, 2, 3

	public int m_room;
	public GlobalDefines.MJ_MATCH_PLAY_TYPE m_matchType;
	public uint m_master;
	public uint[] m_uids;					// 자리에 앉은 순서 (클라이언트, 컴퓨터)
	public string m_code = string.Empty;
	public bool m_started;					// 모든 클라이언트가 방에 들어와 게임이 시작했다
	public bool m_ended;
	public Dictionary<uint, CStandInConnection> m_clients = new Dictionary<uint, CStandInConnection>();	// 방에 있는 클라이언트
	public HashSet<uint> m_bots = new HashSet<uint>();		// 이 stand-in 이 두는 자리
	public HashSet<uint> m_dropped = new HashSet<uint>();	// 끊긴 클라이언트 (다음 로그인에 재접속)

	CStandInData m_data;
	GameObject m_global;
	GameObject m_game;
	CSocketGame m_socket;
	CStandInTableHandler m_handler;
	public CServer m_server;
	uint m_only;		// 0 이 아니면 지금 나오는 패킷은 이 유저에게만 (재접속의 리셋, 게임 끝)
	Dictionary<uint, int> m_acted = new Dictionary<uint, int>();
	int m_deals;
	Dictionary<uint, DateTime> m_due = new Dictionary<uint, DateTime>();	// 끊긴 자리의 시간이 다 되는 때
	System.Threading.Timer m_clock;
	HashSet<uint> m_late = new HashSet<uint>();
	HashSet<uint> m_rematch = new HashSet<uint>();
	List<GameObject> m_away = new List<GameObject>();	// 재대국을 청한 클라이언트		// 다시 들어왔지만 리셋 전의 수가 남은 자리

	public CStandInTable(CStandInData data, int room, GlobalDefines.MJ_MATCH_PLAY_TYPE matchType, uint master, List<uint> clients)
	{
		m_data = data;
		m_room = room;
		m_matchType = matchType;
		m_master = master;
		m_uids = new uint[4];
		for (int i = 0; i < 4; i++)
		{
			m_uids[i] = i < clients.Count ? clients[i] : CPU_UID + (uint)(i - clients.Count);
			if (i >= clients.Count)
				m_bots.Add(m_uids[i]);
		}

		m_global = new GameObject("GlobalObject#" + m_room);
		m_game = new GameObject("Game#" + m_room);
		Enter();
		m_socket = m_global.AddComponent<CSocketGame>();
		m_global.AddComponent<CStandInTableGlobal>();
		m_handler = m_global.AddComponent<CStandInTableHandler>();
		m_socket.SetHandler(m_handler);
		m_game.AddComponent<CStandInTableGame>().Seat(m_uids);
		m_server = new GameObject("VirtualServer").AddComponent<CServer>();
		m_server.StartUp(matchType);
		m_server.m_game.master_uid = master;
		Leave();
	}

	// CServer 는 이름으로 "GlobalObject" 와 "Game" 을 찾는다: 이 테이블의 것만 그 이름을 갖게 한다 (stand-in 을 띄운 프로세스의
	// 다른 것, 예를 들어 같은 프로세스의 테스트가 남긴 CGlobal 은 그동안 이름을 비킨다)
	void Enter()
	{
		foreach (string name in new string[] { "GlobalObject", "Game" })
		{
			GameObject other;
			while ((other = GameObject.Find(name)) != null)
			{
				other.name = name + "#away";
				m_away.Add(other);
			}
		}
		m_global.name = "GlobalObject";
		m_game.name = "Game";
	}

	void Leave()
	{
		m_global.name = "GlobalObject#" + m_room;
		m_game.name = "Game#" + m_room;
		foreach (GameObject other in m_away)
		{
			if (other != null)
				other.name = other.name.Substring(0, other.name.Length - "#away".Length);
		}
		m_away.Clear();
	}

	public sbyte SeatOf(uint uid)
	{
		for (sbyte i = 0; i < 4; i++)
		{
			if (m_server.m_game.players[i].uid == uid)
				return i;
		}
		return -1;
	}

	// 클라이언트가 방에 들어왔다: 모두 들어오면 자리를 채우고 클라이언트에게 매치 완료를 알린다
	public void Join(CStandInConnection conn)
	{
		m_clients[conn.m_uid] = conn;
		if (m_started)
			return;
		foreach (uint uid in m_uids)
		{
			if (!m_bots.Contains(uid) && !m_clients.ContainsKey(uid))
				return;
		}
		m_started = true;
		Run(delegate()
		{
			foreach (uint uid in m_uids)
				m_server.enter(uid);
		});
		CPacket.mj_packet_base_c ok = new CPacket.mj_packet_base_c();
		ok.game_cmd = (ushort)CPacket.MJ_COMMAND.MJCMD_DLL_MATCH_OK;
		foreach (CStandInConnection client in m_clients.Values)
			Send(client, ok.GetBytes());
	}

	// 클라이언트가 나갔거나 끊겼다: 그 자리는 이제 stand-in 이 둔다
	public void Drop(uint uid)
	{
		m_clients.Remove(uid);
		if (Array.IndexOf(m_uids, uid) < 0 || m_ended)
			return;
		m_bots.Add(uid);
		Run(null);
	}

	public void Rejoin(CStandInConnection conn)
	{
		// 리셋 전부터 서버가 기다리던 수는 그 자리의 시간이 다 되면 stand-in 이 둔다 (클라이언트는 리셋 뒤의 패킷부터 둔다)
		sbyte seat = SeatOf(conn.m_uid);
		if (BotMove(seat, m_server.m_game.players[seat]) != null)
			m_late.Add(conn.m_uid);
		else
		{
			m_bots.Remove(conn.m_uid);
			m_due.Remove(conn.m_uid);
		}
		m_clients[conn.m_uid] = conn;
		m_only = conn.m_uid;
		Run(delegate() { m_server.send_reset(conn.m_uid); });
	}

	// 최종 결과에서 클라이언트가 재대국을 청했다: 네 자리의 재대국 상태를 방의 클라이언트들에게 알린다. 남은 클라이언트가
	// 모두 청하면 (둘 이상) 로비에서 같은 매치를 다시 잡게 한다 (GsRematchGameInfoNotify); 혼자면 클라이언트가 스스로 새 매치를 잡는다.
	public void Rematch(uint uid)
	{
		m_rematch.Add(uid);
		CPacket.pk_game_rematch_c pk = new CPacket.pk_game_rematch_c();
		bool all = true;
		for (sbyte i = 0; i < 4; i++)
		{
			uint seat = m_server.m_game.players[i].uid;
			CStandInAccount a = m_data.Find(seat);
			GlobalDefines.MJ_REMATCH_STATE state = GlobalDefines.MJ_REMATCH_STATE.MJ_REMATCH_NONE;
			if (!m_clients.ContainsKey(seat) || a == null)
				state = GlobalDefines.MJ_REMATCH_STATE.MJ_REMATCH_FAIL_LACK_USER;
			else if (a.gp < Cost(m_matchType))
				state = GlobalDefines.MJ_REMATCH_STATE.MJ_REMATCH_FAIL_LACK_GP;
			else if (m_rematch.Contains(seat))
				state = GlobalDefines.MJ_REMATCH_STATE.MJ_REMATCH_OK;
			if (state != GlobalDefines.MJ_REMATCH_STATE.MJ_REMATCH_OK && state != GlobalDefines.MJ_REMATCH_STATE.MJ_REMATCH_FAIL_LACK_USER)
				all = false;
			pk.m_players[i].player_index = i;
			pk.m_players[i].rematch = m_rematch.Contains(seat);
			pk.m_players[i].rematch_state = (sbyte)state;
		}
		foreach (CStandInConnection client in m_clients.Values)
			Send(client, pk.GetBytes());
		if (!all || m_clients.Count < 2)
			return;
		bool friend = m_matchType >= GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_QUARTER;
		CPacket.GsRematchGameInfoNotify notify = new CPacket.GsRematchGameInfoNotify();
		notify.matchType = (sbyte)(friend ? CLobbyMatch.MATCH_MAKING_TYPE.MATCHMAKING_FRIEND : CLobbyMatch.MATCH_MAKING_TYPE.MATCHMAKING_MAIN);
		notify.playType = (sbyte)(m_matchType - (friend ? 3 : 0));
		CUtil.SafeBlockCopy_WSTR(m_code, notify.matchCode);
		notify.reservUserCount = m_clients.Count;
		foreach (CStandInConnection client in m_clients.Values)
			client.Send(notify);
	}

	// 클라이언트의 게임 패킷 (GsGameDllRequest 의 몸체)
	public void Receive(uint uid, byte[] body)
	{
		CPacket.mj_packet_base_c head = new CPacket.mj_packet_base_c();
		head.SetBytes(body);
		CPacket.mj_packet_base_c pk = NewPacket((CPacket.MJ_COMMAND)head.game_cmd);
		pk.SetBytes(body);
		if (head.game_cmd == (ushort)CPacket.MJ_COMMAND.MJCMD_GAME_CLEANUP)
			m_only = uid;
		Run(delegate() { m_server.ProcessPacket(uid, pk); });
	}

	// 클라이언트 -> 서버 게임 명령의 패킷 클래스
	static CPacket.mj_packet_base_c NewPacket(CPacket.MJ_COMMAND cmd)
	{
		switch (cmd)
		{
			case CPacket.MJ_COMMAND.MJCMD_READY: return new CPacket.pk_ready_c();
			case CPacket.MJ_COMMAND.MJCMD_REJOIN_GAME: return new CPacket.pk_rejoin_game_c();
			case CPacket.MJ_COMMAND.MJCMD_PURGE_START: return new CPacket.pk_purge_start_c();
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_9TILE9TYPE: return new CPacket.pk_guk_9tile9type_c();
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_TSUMO: return new CPacket.pk_guk_tsumo_c();
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_KAN_CLOSE: return new CPacket.pk_guk_kan_close_c();
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_KAN_LATE: return new CPacket.pk_guk_kan_late_c();
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_RIICHI: return new CPacket.pk_guk_riichi_c();
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_DISCARD: return new CPacket.pk_guk_discard_c();
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_RON: return new CPacket.pk_guk_ron_c();
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_KAN: return new CPacket.pk_guk_kan_c();
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_PON: return new CPacket.pk_guk_pon_c();
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_CHI: return new CPacket.pk_guk_chi_c();
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_PASS: return new CPacket.pk_guk_pass_c();
			case CPacket.MJ_COMMAND.MJCMD_GUK_RYYUKOYKU: return new CPacket.pk_guk_ryuukouku_c();
			case CPacket.MJ_COMMAND.MJCMD_GUK_TIMEOUT: return new CPacket.pk_guk_timeout_c();
			case CPacket.MJ_COMMAND.MJCMD_GUK_TIMEOUT_ENDED: return new CPacket.pk_guk_timeout_ended_c();
			case CPacket.MJ_COMMAND.MJCMD_SOUND: return new CPacket.pk_sound_c();
			case CPacket.MJ_COMMAND.MJCMD_TILESET: return new CPacket.pk_tileset_c();
			case CPacket.MJ_COMMAND.MJCMD_ADMIN_COMMAND_GAME: return new CPacket.pk_admin_command_game_c();
			case CPacket.MJ_COMMAND.MJCMD_GAME_REMATCH: return new CPacket.pk_game_rematch_c();
		}
		return new CPacket.mj_packet_base_c();
	}

	// CServer 에 일을 시키고, 나온 패킷을 보내고, stand-in 이 두는 자리의 차례를 둔다
	void Run(Action work)
	{
		Enter();
		try
		{
			if (work != null)
				work();
			Flush();
			m_only = 0;
			while (PlayBots())
				Flush();
		}
		finally
		{
			m_only = 0;
			Leave();
		}
	}

	void Flush()
	{
		int before = -1;
		while (m_handler.m_count != before)
		{
			before = m_handler.m_count;
			m_socket.Process();
		}
		List<byte[]> packets = new List<byte[]>(m_handler.m_packets);
		m_handler.m_packets.Clear();
		foreach (byte[] packet in packets)
			Deliver(packet);
	}

	void Deliver(byte[] packet)
	{
		CPacket.mj_packet_base_c head = new CPacket.mj_packet_base_c();
		head.SetBytes(packet);
		CPacket.MJ_COMMAND cmd = (CPacket.MJ_COMMAND)head.game_cmd;
		if (cmd == CPacket.MJ_COMMAND.MJCMD_GAME_STARTUP)
			Charge();
		else if (cmd == CPacket.MJ_COMMAND.MJCMD_GUK_TIMEOUT)
			ChargeTimeout(packet);
		else if (cmd == CPacket.MJ_COMMAND.MJCMD_GAME_END || cmd == CPacket.MJ_COMMAND.MJCMD_GAME_CLEANUP)
			m_ended = true;		// 최종 결과: 이제 재대국 요청만 받는다

		uint only = m_only;
		// CServer 는 네 자리의 배패를 자리 순서로 보낸다: 각각 그 자리의 클라이언트에게만
		if (cmd == CPacket.MJ_COMMAND.MJCMD_GUK_DEAL)
			only = m_server.m_game.players[m_deals++ % 4].uid;
		foreach (KeyValuePair<uint, CStandInConnection> client in m_clients)
		{
			if (only != 0 && client.Key != only)
				continue;
			byte[] body = packet;
			// 버려진 패, 깡 뒤의 패킷은 받는 사람 자신의 손패를 싣는다 (CServer 는 자기 클라이언트 한 자리의 것을 싣는다)
			if (cmd == CPacket.MJ_COMMAND.MJCMD_GUK_DISCARDED)
			{
				CPacket.pk_guk_discarded_c pk = new CPacket.pk_guk_discarded_c();
				pk.SetBytes(packet);
				pk.m_hand_tile_count = Hand(client.Key, pk.m_hand_tiles);
				body = pk.GetBytes();
			}
			else if (cmd == CPacket.MJ_COMMAND.MJCMD_GUK_KANED)
			{
				CPacket.pk_guk_kaned_c pk = new CPacket.pk_guk_kaned_c();
				pk.SetBytes(packet);
				pk.m_hand_tile_count = Hand(client.Key, pk.m_hand_tiles);
				body = pk.GetBytes();
			}
			Send(client.Value, body);
		}
	}

	short Hand(uint uid, GlobalDefines.mj_tile_type_s[] tiles)
	{
		sbyte seat = SeatOf(uid);
		if (seat < 0)
			return 0;
		CServer.mj_player_s player = m_server.m_game.players[seat];
		for (int i = 0; i < player.hand_count; i++)
		{
			tiles[i].index = player.hands[i];
			tiles[i].type = (sbyte)m_server.m_game.tiles[player.hands[i]];
		}
		return (short)player.hand_count;
	}

	// 뒤쪽의 0 은 보내지 않는다: 받는 쪽의 NetBuffer 가 0 으로 채워져 있다
	static void Send(CStandInConnection conn, byte[] packet)
	{
		int size = packet.Length;
		while (size > 4 && packet[size - 1] == 0)
			size--;
		byte[] body = new byte[size];
		Buffer.BlockCopy(packet, 0, body, 0, size);
		CPacket.DllToGsSendPacketRequest wrap = new CPacket.DllToGsSendPacketRequest();
		wrap.body = body;
		wrap.bodySize = (ushort)size;
		wrap.h_psize = (ushort)(12 + size);
		conn.Send(wrap);
	}

	// 게임 시작에 드는 GP (프리미엄 기간이 없는 클라이언트가 스스로 빼는 만큼)
	public static long Cost(GlobalDefines.MJ_MATCH_PLAY_TYPE type)
	{
		switch (type)
		{
			case GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_QUARTER:
			case GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_QUARTER:
				return 200;
			case GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_HALF:
			case GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_HALF:
				return 300;
		}
		return 50;
	}

	void Charge()
	{
		foreach (uint uid in m_uids)
		{
			CStandInAccount a = m_data.Find(uid);
			if (a != null && !m_bots.Contains(uid))
				a.gp -= Cost(m_matchType);
		}
		m_data.Save();
	}

	void ChargeTimeout(byte[] packet)
	{
		CPacket.pk_guk_timeout_c pk = new CPacket.pk_guk_timeout_c();
		pk.SetBytes(packet);
		if (pk.game_cmdtype != 2 || !pk.m_suitable || pk.m_player < 0 || pk.m_player > 3)
			return;
		CStandInAccount a = m_data.Find(m_server.m_game.players[pk.m_player].uid);
		if (a == null)
			return;
		a.gp -= CGameServerStandIn.TIME_OUT_SKILL_GP;
		m_data.Save();
	}

	// stand-in 이 두는 자리 중 서버가 기다리는 자리가 있으면 한 수 둔다 (새 패킷이 나온 뒤에만 다시)
	bool PlayBots()
	{
		bool acted = false;
		for (sbyte seat = 0; seat < 4; seat++)
		{
			CServer.mj_player_s player = m_server.m_game.players[seat];
			if (!m_bots.Contains(player.uid))
				continue;
			int last;
			if (m_acted.TryGetValue(player.uid, out last) && last == m_handler.m_count)
				continue;
			CPacket.mj_packet_base_c pk = BotMove(seat, player);
			bool timed = m_dropped.Contains(player.uid) || m_late.Contains(player.uid);
			if (pk == null || (timed && pk is CPacket.pk_guk_discard_c && !TimeUp(player.uid)))
				continue;
			if (m_late.Remove(player.uid))
				m_bots.Remove(player.uid);
			m_acted[player.uid] = m_handler.m_count;
			m_server.ProcessPacket(player.uid, pk);
			acted = true;
		}
		return acted;
	}

	// 끊긴 자리는 제 시간이 다 되어야 버린다 (그 사이에 다시 들어올 수 있다)
	bool TimeUp(uint uid)
	{
		DateTime due;
		if (m_due.TryGetValue(uid, out due))
		{
			if (DateTime.Now < due)
				return false;
			m_due.Remove(uid);
			return true;
		}
		int limit = (int)(m_server.m_game.option_rule.get_time_of_limited() * 1000);
		m_due[uid] = DateTime.Now.AddMilliseconds(limit);
		if (m_clock != null)
			m_clock.Dispose();
		m_clock = new System.Threading.Timer(delegate(object state)
		{
			lock (m_data)
			{
				if (!m_ended)
					Run(null);
			}
		}, null, limit + 50, System.Threading.Timeout.Infinite);
		return false;
	}

	public void Stop()
	{
		lock (m_data)
		{
			m_ended = true;
			if (m_clock != null)
				m_clock.Dispose();
		}
	}

	CPacket.mj_packet_base_c BotMove(sbyte seat, CServer.mj_player_s player)
	{
		uint flags = m_server.PlayerFlagGet(player.uid);
		bool waited = (flags & (uint)CServer.MJ_PLAYER_FLAG.MJPF_RESPONSE) == 0;
		switch (m_server.m_state)
		{
			case CServer.MJ_SERVER_STATE.MJSS_WAIT_FOR_READY:
				if ((flags & (uint)CServer.MJ_PLAYER_FLAG.MJPF_READY) != 0)
					return null;
				CPacket.pk_ready_c ready = new CPacket.pk_ready_c();
				ready.m_ready = true;
				return ready;
			case CServer.MJ_SERVER_STATE.MJSS_GUK_DRAWED:
			case CServer.MJ_SERVER_STATE.MJSS_GUK_SNATCHED:
				if (!waited || m_server.m_game.player_turn != seat || player.hand_count == 0)
					return null;
				CPacket.pk_guk_discard_c discard = new CPacket.pk_guk_discard_c();
				discard.game_cmd = (ushort)CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_DISCARD;
				discard.m_player = seat;
				discard.m_tile.index = player.hands[player.hand_count - 1];
				discard.m_hand_tile_count = (sbyte)player.hand_count;
				for (int i = 0; i < player.hand_count; i++)
					discard.m_hand_tiles[i] = player.hands[i];
				return discard;
			case CServer.MJ_SERVER_STATE.MJSS_GUK_DISCARDED:
			case CServer.MJ_SERVER_STATE.MJSS_GUK_KANED:
				if (!waited || m_server.m_game.player_turn == seat)
					return null;
				CPacket.pk_guk_pass_c pass = new CPacket.pk_guk_pass_c();
				pass.m_player = seat;
				return pass;
			case CServer.MJ_SERVER_STATE.MJSS_GUK_RYUUKYOKU:
				if (!waited)
					return null;
				CPacket.pk_guk_ryuukouku_c hand = new CPacket.pk_guk_ryuukouku_c();
				hand.game_cmdtype = 2;
				hand.m_player = seat;
				hand.m_hand_tile_count = Hand(player.uid, hand.m_hand_tiles);
				return hand;
		}
		return null;
	}

	public void Destroy()
	{
		UnityEngine.Object.Destroy(m_global);
		UnityEngine.Object.Destroy(m_game);
		UnityEngine.Object.Destroy(m_server.gameObject);
	}
}
