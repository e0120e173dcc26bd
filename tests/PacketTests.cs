using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// runs the game: never beside another test that runs it (the engine stand-in is static) or its server stand-ins
[Collection("Servers")]
public class PacketTests : IDisposable
{
	// Objects are left inactive afterwards, so that no later engine frame starts them.
	List<GameObject> m_objects = new List<GameObject>();

	public void Dispose()
	{
		foreach (GameObject go in m_objects)
			go.SetActive(false);
	}

	public class CaptureHandler : CMsgHandler
	{
		public List<KeyValuePair<ushort, byte[]>> m_got = new List<KeyValuePair<ushort, byte[]>>();

		public override void OnMessage(ushort cmd, NetBuffer msg, bool bGame)
		{
			m_got.Add(new KeyValuePair<ushort, byte[]>(cmd, (byte[])msg.mBuff.Clone()));
		}
	}

	CaptureHandler NewSocket(out CSocketGame socket)
	{
		GameObject go = new GameObject("socket");
		m_objects.Add(go);
		socket = go.AddComponent<CSocketGame>();
		CaptureHandler handler = go.AddComponent<CaptureHandler>();
		socket.SetHandler(handler);
		return handler;
	}

	// The in-process game's path: the server's packet object -> PushPacket -> Process -> handler -> SetBytes.
	// A synchronised command waits while the handler cannot receive; an unsynchronised one does not.
	[Fact]
	public void GamePacket_WithNestedRecords_ReachesHandlerThroughPushPacket()
	{
		CSocketGame socket;
		CaptureHandler handler = NewSocket(out socket);

		CPacket.pk_reset_c reset = new CPacket.pk_reset_c();
		reset.m_rejoin_state = 2;
		reset.m_is_rejoin_reset = true;
		reset.m_option_rule.rule[5] = 1;
		reset.m_dora_tiles[4].index = 135;
		reset.m_dora_tiles[4].type = 7;
		reset.m_players[3].nickName[0] = 'N';
		reset.m_players[3].rank_count[2] = 9;
		reset.m_players[1].passed_ron = true;
		reset.m_players[1].discards[33].index = 100;
		reset.m_players[1].melds[2].stolen_player = 3;
		reset.m_players[1].melds[2].tiles[3].index = 57;
		CPacket.pk_player_state_c state = new CPacket.pk_player_state_c();
		state.m_player_index = 2;
		state.m_state = 1;

		handler.CanReceive(false);
		socket.PushPacket(reset.IsSync(), reset);
		socket.PushPacket(state.IsSync(), state);
		socket.Process();
		Assert.Single(handler.m_got);
		Assert.Equal((ushort)CPacket.MJ_COMMAND.MJCMD_PLAYER_STATE, handler.m_got[0].Key);

		handler.CanReceive(true);
		socket.Process();
		Assert.Equal(2, handler.m_got.Count);
		Assert.Equal((ushort)CPacket.MJ_COMMAND.MJCMD_RESET, handler.m_got[1].Key);

		CPacket.pk_reset_c got = new CPacket.pk_reset_c();
		got.SetBytes(handler.m_got[1].Value);
		Assert.Equal(2, got.m_rejoin_state);
		Assert.True(got.m_is_rejoin_reset);
		Assert.Equal(1, got.m_option_rule.rule[5]);
		Assert.Equal(135, got.m_dora_tiles[4].index);
		Assert.Equal(7, got.m_dora_tiles[4].type);
		Assert.Equal('N', got.m_players[3].nickName[0]);
		Assert.Equal(9, got.m_players[3].rank_count[2]);
		Assert.True(got.m_players[1].passed_ron);
		Assert.Equal(100, got.m_players[1].discards[33].index);
		Assert.Equal(3, got.m_players[1].melds[2].stolen_player);
		Assert.Equal(57, got.m_players[1].melds[2].tiles[3].index);
	}

	// A connected game socket and the server end of its TCP link.
	static Socket Connect(CSocketGame socket)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		socket.SetIPAddress("127.0.0.1");
		Assert.Equal(CSocketBase.ConnectResult.OK, socket.openSocket(((IPEndPoint)listener.LocalEndpoint).Port));
		Socket server = listener.AcceptSocket();
		listener.Stop();
		return server;
	}

	static void ProcessUntil(CSocketGame socket, Func<bool> done)
	{
		for (int i = 0; i < 200 && !done(); i++)
		{
			Thread.Sleep(5);
			socket.Process();
		}
	}

	// After the session key, a frame is an envelope whose payload is XORed with the key in whole
	// 4-byte groups; a frame that arrives in two reads is kept until it is complete.
	[Fact]
	public void EncryptedFrame_SplitAcrossTwoReads_IsJoinedAndDecrypted()
	{
		CSocketGame socket;
		CaptureHandler handler = NewSocket(out socket);
		Socket server = Connect(socket);

		CPacket.SessionKeyPacket keyPacket = new CPacket.SessionKeyPacket();
		keyPacket.len = 4;
		BitConverter.GetBytes(0x12345678).CopyTo(keyPacket.keyBlob, 0);
		server.Send(keyPacket.GetBytes());
		ProcessUntil(socket, () => handler.m_got.Count == 1);
		Assert.Equal((ushort)CCommand.CommonCommand.SESSION_KEY_OK, handler.m_got[0].Key);

		// 22 bytes: the first 20 are XORed, the last 2 (the top of refillEventGP) stay plain.
		CPacket.GsCheckEntranceLobbyOK lobby = new CPacket.GsCheckEntranceLobbyOK();
		lobby.refillGP = 0x1122334455667788;
		lobby.refillEventGP = 0x01020304;
		byte[] payload = lobby.GetBytes();
		byte[] key = BitConverter.GetBytes(0x12345678 ^ 1108);
		for (int i = 0; i < payload.Length / 4 * 4; i++)
			payload[i] ^= key[i % 4];
		CPacket.TransmissionBuffer trans = new CPacket.TransmissionBuffer();
		trans.Buffer = payload;
		byte[] frame = trans.GetBytes();

		server.Send(frame, 0, 5, SocketFlags.None);
		Thread.Sleep(50);
		for (int i = 0; i < 5; i++)
			socket.Process();
		Assert.Single(handler.m_got);

		server.Send(frame, 5, frame.Length - 5, SocketFlags.None);
		ProcessUntil(socket, () => handler.m_got.Count == 2);
		Assert.Equal((ushort)CCommand.GameServerCommand.GS_ENTRANCE_LOBBY_CHECK_OK, handler.m_got[1].Key);
		CPacket.GsCheckEntranceLobbyOK got = new CPacket.GsCheckEntranceLobbyOK();
		got.SetBytes(handler.m_got[1].Value);
		Assert.Equal(0x1122334455667788, got.refillGP);
		Assert.Equal(0x01020304, got.refillEventGP);
		server.Close();
	}

	// A length word under 8 or over 4096 resets everything: both sockets log out and nothing is delivered.
	[Theory]
	[InlineData(4)]
	[InlineData(5000)]
	public void FrameLength_OutOfRange_ResetsAll(int length)
	{
		CSocketGame socket;
		CaptureHandler handler = NewSocket(out socket);
		GameObject globalObject = new GameObject("global");
		m_objects.Add(globalObject);
		globalObject.SetActive(false);
		CGlobal global = globalObject.AddComponent<CGlobal>();
		global.m_scpSocketGame = socket;
		global.m_scpSocketMessage = globalObject.AddComponent<CSocketMessage>();
		typeof(CSocketBase).GetField("m_scpGlobal", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(socket, global);
		Socket server = Connect(socket);

		byte[] frame = new byte[8];
		BitConverter.GetBytes((ushort)length).CopyTo(frame, 0);
		BitConverter.GetBytes((ushort)CCommand.GameServerCommand.GS_EXIT_ROOM_OK).CopyTo(frame, 2);
		server.Send(frame);
		ProcessUntil(socket, () => !socket.connected());

		Assert.False(socket.connected());
		Assert.Empty(handler.m_got);
		server.Close();
	}
}
