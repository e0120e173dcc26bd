/*
 * Defines the bodies of in-game messages, one class per command, all deriving from
 * mj_packet_base_c, and all but pk_sound_c write an MJ_COMMAND value into game_cmd in their
 * constructor. Every class uses sequential layout with one-byte packing, so each field's
 * declaration order and width fix its byte position. Bools are pinned to one byte, and fixed-size
 * arrays are declared with ByValArray. Classes that hold arrays of nested class types create every
 * element in the constructor, so a new packet can be filled field by field straight away. The
 * types carry data only and have no methods beyond construction.
 */
using System;
using System.Runtime.InteropServices;

// 게임 패킷 (GsGameDllRequest / DllToGsSendPacketRequest 의 몸체, 가상 서버에서는 객체 그대로)
// 배열 크기: 손패 14, 화료 손패 18, 버림패 34, 도라 5, 역 12, 화료자 3, 패산 136 (규칙과 가상 서버의 배열에서; 이 클라이언트의 값)
public partial class CPacket
{
	/// <summary>
	/// Pack = 1 removes all padding and Sequential keeps declaration order as byte order.
	/// Reordering, inserting or retyping any field in these classes therefore shifts every field
	/// after it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_ready_c : mj_packet_base_c
	{
		/// <summary>
		/// I1 marshals the bool as a single byte. Without it the default four-byte BOOL would push
		/// every following field three bytes further along.
		/// </summary>
		[MarshalAs(UnmanagedType.I1)]
		public bool m_ready;

		/// <summary>
		/// Setting game_cmd here means a freshly constructed packet already carries its command,
		/// and callers only fill the payload fields.
		/// </summary>
		public pk_ready_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_READY;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_rejoin_game_c : mj_packet_base_c
	{
		public uint m_uidRejoiner;

		public pk_rejoin_game_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_REJOIN_GAME;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_purge_start_c : mj_packet_base_c
	{
		public uint m_uid;

		public pk_purge_start_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_PURGE_START;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_game_startup_jp_c : mj_packet_base_c
	{
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class player_s
		{
			public uint uid;
			/// <summary>
			/// nickName is a fixed block of WSTR_ID 16-bit units written inline, and a short name
			/// still occupies the whole block. The marshaler rejects an embedded array whose length
			/// differs from SizeConst, so this array must not be replaced with one of another
			/// length.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_ID)]
			public ushort[] nickName = new ushort[WSTR_ID];
			public GlobalDefines.mj_playstyle_info_s ps_info = new GlobalDefines.mj_playstyle_info_s();
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public int[] rank_count = new int[4];
			public int grade;
			public int title_item_index;
			public short country;
		}

		public sbyte m_match_type;
		public sbyte m_game_type;
		public sbyte m_special_play;
		public int m_starting_score;
		public sbyte m_player_lead;
		public uint m_master_uid;
		public COptionRule.mj_option_rule_jp_desc_s m_option_rule = new COptionRule.mj_option_rule_jp_desc_s(0);
		public player_s[] m_players = new player_s[4];

		/// <summary>
		/// player_s is a class, so new player_s[4] starts as four nulls. This loop gives each slot
		/// an instance; without it, an assignment such as m_players[0].uid throws
		/// NullReferenceException.
		/// </summary>
		public pk_game_startup_jp_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GAME_STARTUP;
			for (int i = 0; i < m_players.Length; i++)
				m_players[i] = new player_s();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_game_cleanup_jp_c : mj_packet_base_c
	{
		/// <summary>
		/// The same nested name player_s is reused in several packets with different fields, so
		/// each one must be reached through its outer class.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class player_s
		{
			public int rank;
			public int score;
			public int exp;
			public int gp;
			public int post_level;
			[MarshalAs(UnmanagedType.I1)]
			public bool yakidori;
			[MarshalAs(UnmanagedType.I1)]
			public bool uma;
			public GlobalDefines.mj_playstyle_info_s ps_info = new GlobalDefines.mj_playstyle_info_s();
		}

		public player_s[] m_players = new player_s[4];
		public int m_pre_level;
		public int m_pre_exp;

		public pk_game_cleanup_jp_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GAME_CLEANUP;
			for (int i = 0; i < m_players.Length; i++)
				m_players[i] = new player_s();
		}
	}

	/// <summary>
	/// This packet has no fields of its own, so the game_cmd value alone is the whole message.
	/// pk_guk_cleanup_c, pk_guk_coldgame_c, pk_guk_passed_agari_c and pk_tutorial_chapter_select_c
	/// follow the same pattern.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_game_end_c : mj_packet_base_c
	{

		public pk_game_end_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GAME_END;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_game_rematch_c : mj_packet_base_c
	{
		/// <summary>
		/// rematch_player_s is a struct, so the elements of its array are zeroed values and need no
		/// construction loop, unlike the class-based player lists.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct rematch_player_s
		{
			public sbyte player_index;
			[MarshalAs(UnmanagedType.I1)]
			public bool rematch;
			public sbyte rematch_state;
		}

		/// <summary>
		/// Each entry is an sbyte, a one-byte bool and an sbyte, so it takes 3 bytes. The four
		/// entries are marshaled inline as 12 bytes.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public rematch_player_s[] m_players = new rematch_player_s[4];

		public pk_game_rematch_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GAME_REMATCH;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_jan_startup_c : mj_packet_base_c
	{
		public int m_jan;

		public pk_jan_startup_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_JAN_STARTUP;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_jan_cleanup_c : mj_packet_base_c
	{
		[MarshalAs(UnmanagedType.I1)]
		public bool m_coldgame;

		public pk_jan_cleanup_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_JAN_CLEANUP;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_startup_jp_c : mj_packet_base_c
	{
		/// <summary>
		/// With Pack = 1, guk_player_s takes 1 + 4 + 4 = 9 bytes. Default alignment would pad it to
		/// 12.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class guk_player_s
		{
			public sbyte wind;
			public int rank;
			public int score;
		}

		public sbyte m_player_lead;
		/// <summary>
		/// The same quantities use different widths in different packets: m_jan is short here, int
		/// in pk_jan_startup_c and sbyte in pk_reset_c. Values must be converted when they are
		/// copied from one packet to another.
		/// </summary>
		public short m_guk;
		public short m_jan;
		public int m_repeat;
		public int m_score100;
		public int m_score1000;
		public guk_player_s[] m_players = new guk_player_s[4];

		public pk_guk_startup_jp_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_STARTUP;
			for (int i = 0; i < m_players.Length; i++)
				m_players[i] = new guk_player_s();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_cleanup_c : mj_packet_base_c
	{

		public pk_guk_cleanup_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_CLEANUP;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_setup_c : mj_packet_base_c
	{
		/// <summary>
		/// The two dice are separate signed bytes here, while pk_tileset_c carries a single int
		/// m_dice.
		/// </summary>
		public sbyte m_dice1;
		public sbyte m_dice2;

		public pk_guk_setup_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_SETUP;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_deal_c : mj_packet_base_c
	{
		/// <summary>
		/// m_broken is a short here and in pk_reset_c but an int in pk_tileset_c.
		/// </summary>
		public sbyte m_player_lead;
		public short m_broken;
		public int m_dealt_count;
		/// <summary>
		/// The array always marshals 13 entries. m_dealt_count is a separate field, and nothing
		/// here ties it to that length.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
		public GlobalDefines.mj_tile_type_s[] m_dealts = new GlobalDefines.mj_tile_type_s[13];

		public pk_guk_deal_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_DEAL;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_dora_c : mj_packet_base_c
	{
		/// <summary>
		/// m_putdown_tile is a short code, while m_tile uses the mj_tile_type_s form, so this
		/// packet carries both tile representations side by side.
		/// </summary>
		public short m_putdown_tile;
		public GlobalDefines.mj_tile_type_s m_tile;
		public short m_dora_count;

		public pk_guk_dora_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_DORA;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_draw_c : mj_packet_base_c
	{
		public sbyte m_draw_player;
		public GlobalDefines.mj_tile_type_s m_draw_tile;
		[MarshalAs(UnmanagedType.I1)]
		public bool m_kan;

		public pk_guk_draw_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_DRAW;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_drawed_c : mj_packet_base_c
	{
		public sbyte m_drawed_player;
		public GlobalDefines.mj_tile_type_s m_drawed_tile;
		public short m_hand_tile_count;
		/// <summary>
		/// Fourteen slots, with the count held in a separate short. A loop bounded only by
		/// m_hand_tile_count would run past index 13 if the count exceeded 14.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
		public GlobalDefines.mj_tile_type_s[] m_hand_tiles = new GlobalDefines.mj_tile_type_s[14];
		public sbyte m_check;

		public pk_guk_drawed_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_DRAWED;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_tsumo_c : mj_packet_base_c
	{
		/// <summary>
		/// Here the hand travels as short codes with an int count, while pk_guk_drawed_c sends the
		/// hand as mj_tile_type_s. The two arrays cannot be copied into each other without
		/// conversion.
		/// </summary>
		public sbyte m_player;
		public int m_etc_state;
		public int m_hand_tile_count;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
		public short[] m_hand_tiles = new short[14];

		public pk_guk_tsumo_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_DECLARE_TSUMO;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_tsumo_deal_c : mj_packet_base_c
	{
		public sbyte m_player_index;
		public int m_pan;
		public int m_point;
		public short m_tile_count;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
		public GlobalDefines.mj_tile_type_s[] m_tiles = new GlobalDefines.mj_tile_type_s[18];
		[MarshalAs(UnmanagedType.I1)]
		public bool m_rinjankaihoo;
		/// <summary>
		/// Because of Pack = 1, this int follows the one-byte m_rinjankaihoo directly and sits at
		/// an unaligned offset.
		/// </summary>
		public int m_yakuman_effect_yaku;

		public pk_guk_tsumo_deal_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_TSUMO;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_kan_close_c : mj_packet_base_c
	{
		/// <summary>
		/// A closed kan carries four tiles. pk_guk_kan_c below carries three, and chi and pon carry
		/// two.
		/// </summary>
		public sbyte m_player;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public GlobalDefines.mj_tile_type_s[] m_tiles = new GlobalDefines.mj_tile_type_s[4];

		public pk_guk_kan_close_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_KAN_CLOSE;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_kan_late_c : mj_packet_base_c
	{
		public sbyte m_player;
		public GlobalDefines.mj_tile_type_s m_tile;

		public pk_guk_kan_late_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_KAN_LATE;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_kaned_c : mj_packet_base_c
	{
		/// <summary>
		/// These fields resemble pk_guk_drawed_c but come in a different order: m_check comes
		/// before the count here and after the hand array there. A reader for one layout cannot be
		/// reused for the other.
		/// </summary>
		public sbyte m_player;
		public GlobalDefines.mj_tile_type_s m_tile;
		public sbyte m_check;
		public short m_hand_tile_count;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
		public GlobalDefines.mj_tile_type_s[] m_hand_tiles = new GlobalDefines.mj_tile_type_s[14];

		public pk_guk_kaned_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_KANED;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_riichi_c : mj_packet_base_c
	{
		public sbyte m_player;
		public GlobalDefines.mj_tile_type_s m_tile;
		public sbyte m_hand_tile_count;
		/// <summary>
		/// The hand is stored as short codes with a one-byte count, so the count can range from
		/// -128 to 127 while the array holds 14 entries.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
		public short[] m_hand_tiles = new short[14];
		public sbyte m_offset_riichi_tile;
		public sbyte m_offset_draw_tile;
		public sbyte m_riichi_wait_tile_count;
		/// <summary>
		/// The riichi wait tiles are sbyte, while pk_guk_discard_c keeps its wait tiles as byte.
		/// Any value above 127 reads as negative here.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
		public sbyte[] m_riichi_wait_tiles = new sbyte[14];

		public pk_guk_riichi_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_RIICHI;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_riichied_c : mj_packet_base_c
	{
		public sbyte m_player;

		public pk_guk_riichied_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_RIICHIED;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_ready_to_discard_c : mj_packet_base_c
	{
		public sbyte m_player;
		public sbyte m_check;

		public pk_guk_ready_to_discard_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_SNATCHED;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_discard_c : mj_packet_base_c
	{
		public sbyte m_player;
		public GlobalDefines.mj_tile_type_s m_tile;
		public sbyte m_hand_tile_count;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
		public short[] m_hand_tiles = new short[14];
		public sbyte m_discard_style;
		[MarshalAs(UnmanagedType.I1)]
		public bool m_discard_style_type;
		[MarshalAs(UnmanagedType.I1)]
		public bool m_arrange_style_type;
		public sbyte m_offset_discard_tile;
		public sbyte m_offset_draw_tile;
		/// <summary>
		/// This count is an unsigned byte (0 to 255), unlike the signed one-byte counts used in the
		/// riichi packet.
		/// </summary>
		public byte m_wait_tile_count;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
		public byte[] m_wait_tiles = new byte[14];
		/// <summary>
		/// Three one-byte flags follow the wait tiles back to back, then the four-byte float
		/// m_decision_time closes the packet.
		/// </summary>
		[MarshalAs(UnmanagedType.I1)]
		public bool m_passed_9tile9type;
		[MarshalAs(UnmanagedType.I1)]
		public bool m_away;
		[MarshalAs(UnmanagedType.I1)]
		public bool m_meld_chance;
		public float m_decision_time;

		public pk_guk_discard_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_DISCARD;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_discarded_c : mj_packet_base_c
	{
		/// <summary>
		/// The discarded packet returns the hand as mj_tile_type_s, while the discard request above
		/// sends it as short codes.
		/// </summary>
		public sbyte m_discard_player;
		public GlobalDefines.mj_tile_type_s m_discard_tile;
		public sbyte m_check;
		public short m_hand_tile_count;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
		public GlobalDefines.mj_tile_type_s[] m_hand_tiles = new GlobalDefines.mj_tile_type_s[14];

		public pk_guk_discarded_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_DISCARDED;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_chi_c : mj_packet_base_c
	{
		public sbyte m_player;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public GlobalDefines.mj_tile_type_s[] m_tiles = new GlobalDefines.mj_tile_type_s[2];

		public pk_guk_chi_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_CHI;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_pon_c : mj_packet_base_c
	{
		public sbyte m_player;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public GlobalDefines.mj_tile_type_s[] m_tiles = new GlobalDefines.mj_tile_type_s[2];

		public pk_guk_pon_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_PON;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_kan_c : mj_packet_base_c
	{
		public sbyte m_player;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public GlobalDefines.mj_tile_type_s[] m_tiles = new GlobalDefines.mj_tile_type_s[3];

		public pk_guk_kan_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_KAN;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_ron_c : mj_packet_base_c
	{
		/// <summary>
		/// The layout is identical to pk_guk_tsumo_c, field for field, so only game_cmd tells the
		/// two packets apart.
		/// </summary>
		public sbyte m_player;
		public int m_etc_state;
		public int m_hand_tile_count;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
		public short[] m_hand_tiles = new short[14];

		public pk_guk_ron_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_DECLARE_RON;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_ron_deal_c : mj_packet_base_c
	{
		/// <summary>
		/// Compared with pk_guk_tsumo_deal_c, yakuman_effect_yaku comes before the tile count and
		/// tiles here, not after them.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class ron_player_s
		{
			public sbyte player_index;
			public int pan;
			public int point;
			public int yakuman_effect_yaku;
			public short tile_count;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
			public GlobalDefines.mj_tile_type_s[] tiles = new GlobalDefines.mj_tile_type_s[18];
		}

		public int m_player_count;
		/// <summary>
		/// There are three winner slots, each created in the constructor. m_player_count is a
		/// separate int and is not checked against this length.
		/// </summary>
		public ron_player_s[] m_ron_players = new ron_player_s[3];
		public int m_other_declare_count;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public sbyte[] m_other_declare_players = new sbyte[4];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public sbyte[] m_other_declares = new sbyte[4];
		public short m_roned_tile;
		[MarshalAs(UnmanagedType.I1)]
		public bool m_ippatsu;

		public pk_guk_ron_deal_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_RON;
			for (int i = 0; i < m_ron_players.Length; i++)
				m_ron_players[i] = new ron_player_s();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_pass_c : mj_packet_base_c
	{
		public sbyte m_player;

		public pk_guk_pass_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_DECLARE_PASS;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_9tile9type_c : mj_packet_base_c
	{
		/// <summary>
		/// This has the same shape as pk_guk_tsumo_c without m_etc_state: an sbyte player, an int
		/// count, then 14 short codes.
		/// </summary>
		public sbyte m_player;
		public int m_hand_tile_count;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
		public short[] m_hand_tiles = new short[14];

		public pk_guk_9tile9type_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_DECLARE_9TILE9TYPE;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_ryuukouku_c : mj_packet_base_c
	{
		public sbyte m_player;
		public sbyte m_ryuukouku_type;
		public short m_hand_tile_count;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
		public GlobalDefines.mj_tile_type_s[] m_hand_tiles = new GlobalDefines.mj_tile_type_s[14];

		public pk_guk_ryuukouku_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_RYYUKOYKU;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_tenpai_c : mj_packet_base_c
	{
		/// <summary>
		/// Each player's tenpai tiles use mj_tile_type_s, while the waiting tiles are single
		/// sbytes, so the two lists hold different representations.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class player_s
		{
			[MarshalAs(UnmanagedType.I1)]
			public bool tenpai;
			[MarshalAs(UnmanagedType.I1)]
			public bool nagashimankan;
			public short tenpai_tile_count;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
			public GlobalDefines.mj_tile_type_s[] tenpai_tiles = new GlobalDefines.mj_tile_type_s[14];
			public short waiting_tile_count;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
			public sbyte[] waiting_tiles = new sbyte[14];
		}

		public player_s[] m_players = new player_s[4];

		public pk_guk_tenpai_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_TENPAI;
			for (int i = 0; i < m_players.Length; i++)
				m_players[i] = new player_s();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_score_jp_c : mj_packet_base_c
	{
		/// <summary>
		/// Each winner bundles score figures, the winning hand of up to 18 tiles, melds and yaku.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class winner_score_s
		{
			public sbyte m_player_index;
			public sbyte m_player_pao;
			public sbyte m_winner_state;
			public int m_point;
			public int m_fan;
			public int m_grade_alone;
			public int m_grade_leader;
			public int m_grade_member;
			public int m_score100;
			public int m_score1000;
			public int m_yaku_count;
			[MarshalAs(UnmanagedType.I1)]
			public bool m_riichi;
			public GlobalDefines.mj_tile_type_s m_draw_tile;
			public short m_hand_tile_count;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
			public GlobalDefines.mj_tile_type_s[] m_hand_tiles = new GlobalDefines.mj_tile_type_s[18];
			public short m_meld_count;
			public GlobalDefines.mj_melds_type_s[] m_melds = new GlobalDefines.mj_melds_type_s[4];
			public CYaku.yaku_jp_fan_s[] m_yakus = new CYaku.yaku_jp_fan_s[12];

			/// <summary>
			/// Both loops run over the declared lengths, so every winner has 4 meld entries and 12
			/// yaku entries built. Across the packet's 3 winners that makes 48 element
			/// constructions.
			/// </summary>
			public winner_score_s()
			{
				for (int i = 0; i < m_melds.Length; i++)
					m_melds[i] = new GlobalDefines.mj_melds_type_s();
				for (int i = 0; i < m_yakus.Length; i++)
					m_yakus[i] = new CYaku.yaku_jp_fan_s();
			}
		}

		public sbyte m_ryuukouku_type;
		public int player_winner_count;
		public sbyte m_player_loser;
		[MarshalAs(UnmanagedType.I1)]
		public bool m_last_guk;
		/// <summary>
		/// Dora counts are ushort here but short in pk_guk_dora_c and pk_reset_c.
		/// </summary>
		public ushort m_dora_count;
		public ushort m_uradora_count;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		public GlobalDefines.mj_tile_type_s[] m_dora_tiles = new GlobalDefines.mj_tile_type_s[5];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		public GlobalDefines.mj_tile_type_s[] m_uradora_tiles = new GlobalDefines.mj_tile_type_s[5];
		public winner_score_s[] player_winner = new winner_score_s[3];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public int[] m_ranks = new int[4];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public int[] m_scores = new int[4];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public int[] m_balances = new int[4];

		public pk_guk_score_jp_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_SCORE;
			for (int i = 0; i < player_winner.Length; i++)
				player_winner[i] = new winner_score_s();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_coldgame_c : mj_packet_base_c
	{

		public pk_guk_coldgame_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_COLDGAME;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_timeout_c : mj_packet_base_c
	{
		public sbyte m_player;
		/// <summary>
		/// m_suitable is pinned to one byte, so this body is just two bytes after the base fields.
		/// </summary>
		[MarshalAs(UnmanagedType.I1)]
		public bool m_suitable;

		public pk_guk_timeout_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_TIMEOUT;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_timeout_ended_c : mj_packet_base_c
	{
		public sbyte m_player;

		public pk_guk_timeout_ended_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_TIMEOUT_ENDED;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_guk_passed_agari_c : mj_packet_base_c
	{

		public pk_guk_passed_agari_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_GUK_PASSED_AGARI;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_tileset_c : mj_packet_base_c
	{
		public int m_dice;
		public int m_broken;
		public int m_count;
		/// <summary>
		/// Each tile is one signed byte here, unlike the mj_tile_type_s and short forms used in the
		/// per-turn packets.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 136)]
		public sbyte[] m_tileset = new sbyte[136];

		public pk_tileset_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_TILESET;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_tutorial_startup_jp_c : mj_packet_base_c
	{
		/// <summary>
		/// This player_s differs from the one in pk_game_startup_jp_c. It adds rank, voice_type and
		/// ten hand item indexes, and it has no country or rank_count.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class player_s
		{
			public uint uid;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_ID)]
			public ushort[] nickName = new ushort[WSTR_ID];
			public GlobalDefines.mj_playstyle_info_s ps_info = new GlobalDefines.mj_playstyle_info_s();
			public int grade;
			public int rank;
			public int voice_type;
			public int title_item_index;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
			public int[] hand_item_index = new int[10];
		}

		public sbyte m_game_type;
		public COptionRule.mj_option_rule_jp_desc_s m_option_rule = new COptionRule.mj_option_rule_jp_desc_s(0);
		public player_s[] m_players = new player_s[4];

		public pk_tutorial_startup_jp_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_TUTO_STARTUP;
			for (int i = 0; i < m_players.Length; i++)
				m_players[i] = new player_s();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_tutorial_chapter_select_c : mj_packet_base_c
	{

		public pk_tutorial_chapter_select_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_TUTO_CHAPTER_SELECT;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_tutorial_chapter_startup_c : mj_packet_base_c
	{
		public int m_jan;
		public int m_starting_score;

		public pk_tutorial_chapter_startup_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_TUTO_CHAPTER_STARTUP;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_tutorial_scene_startup_c : mj_packet_base_c
	{
		public sbyte m_declare_count;
		/// <summary>
		/// Ten declare slots are created in the constructor. m_declare_count is an sbyte and is
		/// kept apart from the array's length.
		/// </summary>
		public CYaku.player_declare_s[] m_declares = new CYaku.player_declare_s[10];

		public pk_tutorial_scene_startup_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_TUTO_SCENE_STARTUP;
			for (int i = 0; i < m_declares.Length; i++)
				m_declares[i] = new CYaku.player_declare_s();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_tutorial_answer_c : mj_packet_base_c
	{
		/// <summary>
		/// The body is three bytes: a one-byte bool followed by two sbytes.
		/// </summary>
		[MarshalAs(UnmanagedType.I1)]
		public bool m_mark;
		public sbyte m_type;
		public sbyte m_goal;

		public pk_tutorial_answer_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_TUTO_ANSWER;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_tutorial_scene_cleanup_c : mj_packet_base_c
	{
		[MarshalAs(UnmanagedType.I1)]
		public bool m_continue_scene;

		public pk_tutorial_scene_cleanup_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_TUTO_SCENE_CLEANUP;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_reset_c : mj_packet_base_c
	{
		/// <summary>
		/// This per-player record restores a seat in full, with identity, score, riichi state,
		/// hand, discards and melds. Each list has its own one-byte count.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class player_s
		{
			public uint uid;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = WSTR_ID)]
			public ushort[] nickName = new ushort[WSTR_ID];
			public sbyte player_index;
			public sbyte wind;
			public int score;
			public int rank;
			public int grade;
			public int title_item_index;
			public short country;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public int[] rank_count = new int[4];
			public GlobalDefines.mj_playstyle_info_s ps_info = new GlobalDefines.mj_playstyle_info_s();
			public sbyte riichi;
			public sbyte riichi_tile_discard_time;
			[MarshalAs(UnmanagedType.I1)]
			public bool passed_ron;
			public sbyte hand_count;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
			public GlobalDefines.mj_tile_type_s[] hands = new GlobalDefines.mj_tile_type_s[14];
			public sbyte discard_count;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 34)]
			public GlobalDefines.mj_tile_type_s[] discards = new GlobalDefines.mj_tile_type_s[34];
			public sbyte meld_count;
			public meld_s[] melds = new meld_s[4];

			/// <summary>
			/// meld_s is a class, so the four meld slots are created here before any field is set.
			/// </summary>
			public player_s()
			{
				for (int i = 0; i < melds.Length; i++)
					melds[i] = new meld_s();
			}
		}

		/// <summary>
		/// meld_s holds a tile count, a meld type and the player the tile was taken from, followed
		/// by four fixed tile slots.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class meld_s
		{
			public short tile_count;
			public sbyte meld_type;
			public sbyte stolen_player;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public GlobalDefines.mj_tile_type_s[] tiles = new GlobalDefines.mj_tile_type_s[4];
		}

		public int m_rejoin_state;
		public sbyte m_match_type;
		public sbyte m_game_type;
		public sbyte m_special_play;
		public int m_starting_score;
		public COptionRule.mj_option_rule_jp_desc_s m_option_rule = new COptionRule.mj_option_rule_jp_desc_s(0);
		public uint m_master_uid;
		public sbyte m_player_mine;
		public sbyte m_player_lead;
		public sbyte m_player_turn;
		/// <summary>
		/// m_jan, m_guk and m_repeat are sbyte here, although pk_guk_startup_jp_c carries them as
		/// short, short and int. Values above 127 do not fit in this packet.
		/// </summary>
		public sbyte m_jan;
		public sbyte m_guk;
		public sbyte m_repeat;
		public short m_broken;
		public short m_drawing;
		public short m_kan_drawing;
		public short m_dora_count;
		public int m_score100;
		public int m_score1000;
		[MarshalAs(UnmanagedType.I1)]
		public bool m_is_rejoin_reset;
		[MarshalAs(UnmanagedType.I1)]
		public bool m_timeout_used;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		public GlobalDefines.mj_tile_type_s[] m_dora_tiles = new GlobalDefines.mj_tile_type_s[5];
		/// <summary>
		/// Two slots for put-down dora tiles sit beside the five dora tiles.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public GlobalDefines.mj_tile_type_s[] m_dora_putdown_tiles = new GlobalDefines.mj_tile_type_s[2];
		public player_s[] m_players = new player_s[4];

		public pk_reset_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_RESET;
			// Each of the four players is created here, and each one's constructor in turn builds
			// its four melds.
			for (int i = 0; i < m_players.Length; i++)
				m_players[i] = new player_s();
		}
	}

	/// <summary>
	/// This class has no constructor and no fields, so it never sets game_cmd itself.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_sound_c : mj_packet_base_c
	{
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_player_state_c : mj_packet_base_c
	{
		public sbyte m_player_index;
		public sbyte m_state;

		public pk_player_state_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_PLAYER_STATE;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_player_info_c : mj_packet_base_c
	{
		/// <summary>
		/// The whole payload is a single nested player info value, built with the (0) constructor.
		/// </summary>
		public CPlayerInfo.mj_player_info_jp_s m_info = new CPlayerInfo.mj_player_info_jp_s(0);

		public pk_player_info_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_PLAYER_INFO;
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class pk_admin_command_game_c : mj_packet_base_c
	{
		public uint m_uid;
		public uint m_command_type;
		public uint m_data_type;
		public uint m_data_subtype;
		/// <summary>
		/// With Pack = 1, m_value begins 16 bytes after m_uid, following the four four-byte uints,
		/// and adds 8 bytes.
		/// </summary>
		public long m_value;

		public pk_admin_command_game_c()
		{
			game_cmd = (ushort)MJ_COMMAND.MJCMD_ADMIN_COMMAND_GAME;
		}
	}
}
