using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The project's own helpers that the wall, the packets, the hand layout and the tenpai check rest on.
// runs the game: never beside another test that runs it (the engine stand-in is static) or its server stand-ins
[Collection("Servers")]
public class CUtilTests
{
	static GlobalDefines.MJ_TILE_TYPE[] Wall(int seed)
	{
		GlobalDefines.MJ_TILE_TYPE[] wall = (GlobalDefines.MJ_TILE_TYPE[])GlobalDefines.g_tile_setup_red3.Clone();
		RandFuncs.Seed = seed;
		CUtil.ShuffleTile(wall);
		return wall;
	}

	// The seed that CServer stores in m_GameSeed gives the same wall again.
	[Fact]
	public void ShuffleTile_SameSeedSameWall_AndAPermutation()
	{
		GlobalDefines.MJ_TILE_TYPE[] wall = Wall(12345);

		Assert.Equal(wall, Wall(12345));
		Assert.NotEqual(wall, Wall(12346));
		Assert.NotEqual(GlobalDefines.g_tile_setup_red3, wall);
		Assert.Equal(GlobalDefines.g_tile_setup_red3.OrderBy(t => t), wall.OrderBy(t => t));
	}

	class WaitingSocket : CSocketMessage
	{
		public List<CPacket.MsgBase> Waiting { get { return m_waitSendDataList; } }
		public void Close() { disconnect(); }
	}

	// A saved disconnect goes out with the next message-server connection, then the entry is gone.
	[Fact]
	public void SaveDisconnectInfo_IsReadBackBySendNetworkException()
	{
		CUtil.SaveDisconnectInfo(-4, "receivePacket_poll");
		WaitingSocket socket = new GameObject("msg").AddComponent<WaitingSocket>();
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		socket.SetIPAddress("127.0.0.1");
		Assert.Equal(CSocketBase.ConnectResult.OK, socket.openSocket(((IPEndPoint)listener.LocalEndpoint).Port));
		Socket server = listener.AcceptSocket();
		listener.Stop();

		socket.SendNetworkException();

		CPacket.MsgDisconnectedSocketInfoNotify sent = Assert.IsType<CPacket.MsgDisconnectedSocketInfoNotify>(Assert.Single(socket.Waiting));
		Assert.Equal(-4, sent.errorCode);
		Assert.Equal("receivePacket_poll", CUtil.makeStrNick(sent.reasonMessage));
		Assert.False(PlayerPrefs.HasKey("disconnectInfo"));
		socket.Close();
		server.Close();
	}

	[Fact]
	public void SafeBlockCopy_WSTR_CutsAndTerminates_makeStrNickReadsBack()
	{
		CPacket.MsgCreateAccountRequest request = new CPacket.MsgCreateAccountRequest();
		string longName = new string('n', request.nickName.Length + 5);

		CUtil.SafeBlockCopy_WSTR(longName, request.nickName);
		Assert.Equal(0, request.nickName[request.nickName.Length - 1]);
		Assert.Equal(longName.Substring(0, request.nickName.Length - 1), CUtil.makeStrNick(request.nickName));

		CUtil.SafeBlockCopy_WSTR("雀士", request.nickName);
		Assert.Equal("雀士", CUtil.makeStrNick(request.nickName));
	}

	class TileGame : CGame
	{
		// A tile as the RefTile prefab has it: the face quad's UVs on the mesh under iBody.
		public void AddTile(GlobalDefines.MJ_TILE_TYPE type)
		{
			GameObject go = new GameObject("tile");
			GameObject body = new GameObject("iBody");
			body.transform.parent = go.transform;
			body.AddComponent<MeshFilter>().mesh.uv = new Vector2[4];
			CTile tile = go.AddComponent<CTile>();
			tile.SetType(type);
			m_listTiles.Add(tile);
		}
	}

	// The hand holds tile indices; the user's order (groups 1 dots, 2 bamboos, 0 characters, 3 winds, 4 dragons) puts dots first.
	[Fact]
	public void TileTypeComparer_SortsByTheUsersSuitOrder()
	{
		GameObject go = new GameObject("game");
		go.SetActive(false);
		TileGame game = go.AddComponent<TileGame>();
		GlobalDefines.MJ_TILE_TYPE[] types = { (GlobalDefines.MJ_TILE_TYPE)31, (GlobalDefines.MJ_TILE_TYPE)3, (GlobalDefines.MJ_TILE_TYPE)25,
			(GlobalDefines.MJ_TILE_TYPE)15, (GlobalDefines.MJ_TILE_TYPE)37, (GlobalDefines.MJ_TILE_TYPE)11 };	// E 3m 5s 5p chun 1p
		foreach (GlobalDefines.MJ_TILE_TYPE t in types)
			game.AddTile(t);
		ArrayList hand = new ArrayList { (short)0, (short)1, (short)2, (short)3, (short)4, (short)5 };

		CUtil.InsertionSort(hand, new CUtil.TileTypeComparer(game, new sbyte[] { 1, 2, 0, 3, 4 }));

		Assert.Equal(new object[] { (short)5, (short)3, (short)2, (short)1, (short)0, (short)4 }, hand.ToArray());
	}

	// Characters, dots (one of them red) and honours, no bamboo: the tenpai candidates skip bamboo.
	[Fact]
	public void CMJTileKindCounter_MixedHand()
	{
		List<GlobalDefines.MJ_TILE_TYPE> hand = new List<int> { 1, 2, 3, 15, 16, 31, 31 }.Select(c => (GlobalDefines.MJ_TILE_TYPE)c).ToList();
		CUtil.CMJTileKindCounter counter = new CUtil.CMJTileKindCounter();

		counter.KindCount(hand);

		Assert.Equal(new[] { 3, 2, 0, 2 }, new[] { counter.crks_num, counter.dots_num, counter.bams_num, counter.char_num });
		Assert.Equal(CUtil.CMJTileKindCounter.KIND.CRKS | CUtil.CMJTileKindCounter.KIND.DOTS | CUtil.CMJTileKindCounter.KIND.CHAR, counter.kindFlag);
		GlobalDefines.MJ_TILE_TYPE[] candidates = CUtil.CMJTileKindCounter.GetTenpaiCheckType(counter.kindFlag);
		Assert.Equal(9 + 9 + 7, candidates.Length);
		Assert.DoesNotContain((GlobalDefines.MJ_TILE_TYPE)21, candidates);
		Assert.DoesNotContain((GlobalDefines.MJ_TILE_TYPE)16, candidates);
	}
}
