using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

// The game: seats, melds, declarations, protocol codes, game states and results.
public static partial class GlobalDefines
{
	public const int MJ_NUMBER_OF_PLAYER = 4;
	public const int c_player_count = MJ_NUMBER_OF_PLAYER;
	public const int user_count = MJ_NUMBER_OF_PLAYER;

	// Seat winds are 0..3 from the dealer: wind = (seat - lead + 4) % 4.
	public enum MJ_WIND
	{
		MJW_TON		= 0,
		MJW_NAN,
		MJW_SHA,
		MJW_PEI,
		MJW_NONE,
	}

	// Seen from one seat: RIGHT is the next seat, LEFT the one before.
	public enum MJ_POSITION
	{
		MJP_MINE	= 0,
		MJP_RIGHT,
		MJP_ACROSS,
		MJP_LEFT,
	}

	public static MJ_POSITION GetPlayerPositionFromWind(MJ_WIND me, MJ_WIND other)
	{
		return (MJ_POSITION)(((int)other - (int)me + 4) % 4);
	}

	public enum MJ_MELD_TYPE
	{
		MJMT_NONE		= 0,
		MJMT_KAN_CLOSED	= 1,
		MJMT_KAN_LATE	= 2,
		MJMT_KAN_OPEN	= 3,
		MJMT_PON_CLOSED	= 4,
		MJMT_PON_OPEN	= 5,
		MJMT_CHI_CLOSED	= 6,
		MJMT_CHI_OPEN	= 7,
	}

	public enum MJ_MELDS_TYPE
	{
		MJMT_NIL		= MJ_MELD_TYPE.MJMT_NONE,
	}

	// The meld types of the call picker's options.
	public enum DECLARE_MELD_TYPE
	{
		SUB_TYPE_CHI_LOW	= MJ_MELD_TYPE.MJMT_CHI_OPEN,
		SUB_TYPE_CHI_HIGH	= MJ_MELD_TYPE.MJMT_CHI_OPEN,
		TYPE_PON			= MJ_MELD_TYPE.MJMT_PON_OPEN,
		SUB_TYPE_OPEN_KAN	= MJ_MELD_TYPE.MJMT_KAN_CLOSED,
		SUB_TYPE_ADD_KAN	= MJ_MELD_TYPE.MJMT_KAN_LATE,
	}

	public static bool MJ_IS_RUNS(MJ_MELD_TYPE m)
	{
		return m == MJ_MELD_TYPE.MJMT_CHI_OPEN || m == MJ_MELD_TYPE.MJMT_CHI_CLOSED;
	}

	public static bool MJ_IS_RUNS(int m)
	{
		return MJ_IS_RUNS((MJ_MELD_TYPE)m);
	}

	public static bool MJ_IS_SETS(MJ_MELD_TYPE m)
	{
		return m == MJ_MELD_TYPE.MJMT_PON_OPEN || m == MJ_MELD_TYPE.MJMT_PON_CLOSED;
	}

	public static bool MJ_IS_SETS(int m)
	{
		return MJ_IS_SETS((MJ_MELD_TYPE)m);
	}

	public static bool MJ_IS_QUADS(MJ_MELD_TYPE m)
	{
		return m == MJ_MELD_TYPE.MJMT_KAN_OPEN || m == MJ_MELD_TYPE.MJMT_KAN_CLOSED || m == MJ_MELD_TYPE.MJMT_KAN_LATE;
	}

	public static bool MJ_IS_QUADS(int m)
	{
		return MJ_IS_QUADS((MJ_MELD_TYPE)m);
	}

	public static bool MJ_IS_SQ(MJ_MELD_TYPE m)
	{
		return MJ_IS_SETS(m) || MJ_IS_QUADS(m);
	}

	public static bool MJ_IS_SQ(int m)
	{
		return MJ_IS_SQ((MJ_MELD_TYPE)m);
	}

	// A meld as the yaku code and the packets carry it: tile codes, not tile indexes.
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class mj_melds_type_s
	{
		public int meld_type;
		public int tile_count;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public sbyte[] tiles = new sbyte[4];

		public mj_melds_type_s()
		{
		}

		public mj_melds_type_s(int dummy)
		{
		}

		public mj_melds_type_s Clone()
		{
			mj_melds_type_s copy = (mj_melds_type_s)MemberwiseClone();
			copy.tiles = (sbyte[])tiles.Clone();
			return copy;
		}
	}

	// A meld on the table: the tile indexes and the seat the called tile came from.
	public class mj_tile_meld_s
	{
		public MJ_MELD_TYPE meld;
		public List<short> tile_cont = new List<short>();
		public MJ_POSITION _from;
	}

	// A lower value wins a call: RON before KAN and PON, before CHI; PASS and the own-turn
	// declarations above it never win one.
	public enum MJ_PLAYER_DECLARE
	{
		MJPD_NONE		= 0,
		MJPD_RON,
		MJPD_KAN,
		MJPD_PON,
		MJPD_CHI,
		MJPD_PASS,
		MJPD_DRAW,
		MJPD_DISCARD,
		MJPD_AGARI,
		MJPD_RIICHI,
		MJPD_KAN_CLOSED,
		MJPD_KAN_LATE,
		MJPD_9TILE9TYPE,
	}

	// The other players' calls as the server reports them.
	public enum GUK_TYPE
	{
		GT_KCHI		= MJ_PLAYER_DECLARE.MJPD_CHI,
		GT_KPUNG	= MJ_PLAYER_DECLARE.MJPD_PON,
		GT_KKANN	= MJ_PLAYER_DECLARE.MJPD_KAN,
	}

	// The client's game commands are the packet commands.
	public enum MJ_GAME_CMD
	{
		MJC_DISCARD				= CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_DISCARD,
		MJC_DECLARE_CHI			= CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_CHI,
		MJC_DECLARE_PON			= CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_PON,
		MJC_DECLARE_KAN			= CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_KAN,
		MJC_AGARI_RON			= CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_RON,
		MJC_DECLARE_KAN_CLOSE	= CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_KAN_CLOSE,
		MJC_DECLARE_KAN_LATE	= CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_KAN_LATE,
		MJC_DISCARD_RIICHI6		= CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_RIICHI,
		MJC_AGARI_TSUMO			= CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_TSUMO,
	}

	// game_cmdtype of a reply to the server (its ack code).
	public enum GAME_CMD_TYPE
	{
		GCMDT_ROOM	= 2,
	}

	// Bits of m_etc_state.
	public enum MJ_AGARI_STYLE
	{
		MJGS_1PI_WAIT	= 1,
		MJGS_HANDTEN	= 2,
		MJGS_TIHOU		= 2,
	}

	// One sbyte discard-style field; CTile.discarded plays 1 and 3 in their own way.
	public enum MJ_DISCARD_STYLE
	{
		MJDS_NORMAL		= 0,
	}

	public enum MJ_REALITY_DISCARD_STYLE
	{
		MJRDS_RON		= 1,
		MJRDS_RIICHI	= 2,
	}

	public enum eCutInAgariType
	{
		eCIA_RON	= 0,
		eCIA_TSUMO,
		eCIAT_Ron	= eCIA_RON,
	}

	// game_type 0 is one wind.
	public enum MJ_GAME_TYPE
	{
		MJGT_QUARTER	= 0,
		MJGT_EAST		= 0,
		MJGT_ALL		= 0,
		MJGT_HALF		= 1,
		MJGT_FULL		= 2,
	}

	public enum MJ_MATCH_PLAY_TYPE
	{
		MJMPT_MIN		= 0,
		MJMPT_MAIN_QUARTER,
		MJMPT_MAIN_HALF,
		MJMPT_MAIN_SINGLE,
		MJMPT_FRIEND_QUARTER,
		MJMPT_FRIEND_HALF,
		MJMPT_FRIEND_SINGLE,
		MJMPT_CPU,
		MJMPT_TUTORIAL,
		MJMPT_NORMAL,
	}

	public enum MJ_MATCH_RATE_TYPE
	{
		MJMRT_RATE_LV1	= 0,
		MJMRT_RATE_LV2,
		MJMRT_RATE_LV3,
		MJMRT_RATE_LV4,
		MJMRT_RATE_LV5,
	}

	// The specials are exactly 1..11.
	public enum MJ_SPECIAL_PLAY
	{
		MJ_SPLAY_NORMAL		= 0,
		MJ_SPLAY_RIVAL,
		MJ_SPLAY_HANDICAP,
		MJ_SPLAY_PLAYSTYLE,
		MJ_SPLAY_PLAYSTYLE_UPMOST,
		MJ_SPLAY_MOO,
		MJ_SPLAY_WINNING_STREAK,
		MJ_SPLAY_LOOSER,
		MJ_SPLAY_RANK1,
		MJ_SPLAY_COUNTRY,
		MJ_SPLAY_BREAKAWAY,
		MJ_SPLAY_VIP,
	}

	public enum MJ_RYUUKOUKU_TYPE
	{
		MJRT_NONE		= 0,
		MJRT_END_TILE,
		MJRT_9TILE_9TYPE,
		MJRT_4_KAN,
		MJRT_4_WIND,
		MJRT_NAGASHIMANKAN,
	}

	public enum MJ_WINNER_STATE
	{
		MJPS_NONE		= 0,
		MJPS_TSUMO,
		MJPS_RON,
		MJPS_TENPAI,
		MJPS_NOTEN,
		MJPS_NAGASHI,
		MJPS_PO,
		MJPS_DEFEAT,
	}

	// Ranks are 1-based.
	public enum RANKING_TYPE
	{
		RANKING_NONE		= 0,
		RANKING_1ST			= 1,
		RANKING_2ND,
		RANKING_3RD,
		RANKING_4TH,
		RANKING_COLDGAME,
	}

	public enum MJ_REMATCH_STATE
	{
		MJ_REMATCH_NONE		= 0,
		MJ_REMATCH_OK,
		MJ_REMATCH_FAIL_LACK_GP,
		MJ_REMATCH_FAIL_LACK_USER,
	}

	public enum MJ_REJOIN_STATE
	{
		MJRS_NONE		= 0,
		MJRS_NORMAL,
		MJRS_DENIED,
		MJRS_DELAYED,
	}

	public enum MJ_PLAYER_CONNECT_STATE
	{
		MJ_PCS_NORMAL	= 0,
		MJ_PCS_AWAY,
		MJ_PCS_DISCONNECTED,
	}

	public enum MJ_TILE_HISTORY_TYPE
	{
		DRAW,
	}

	public enum MJ_BADAI_TYPE
	{
	}

	public enum MJ_CLIENT_STATE
	{
		MJCS_WAITING,
		MJCS_GAME_STARTUP,
		MJCS_GAME_CLEANUP,
		MJCS_GAME_END,
		MJCS_GAME_REMATCH_START,
		MJCS_JAN_STARTUP,
		MJCS_JAN_CLEANUP,
		MJCS_GUK_STARTUP,
		MJCS_GUK_CLEANUP,
		MJCS_GUK_SETUP,
		MJCS_GUK_DEAL,
		MJCS_GUK_DORA,
		MJCS_GUK_DRAW,
		MJCS_GUK_DRAWED,
		MJCS_GUK_TSUMO,
		MJCS_GUK_KAN_CLOSE,
		MJCS_GUK_KAN_LATE,
		MJCS_GUK_KANED,
		MJCS_GUK_RIICHI,
		MJCS_GUK_RIICHIED,
		MJCS_GUK_SNATCHED,
		MJCS_GUK_DISCARD,
		MJCS_GUK_DISCARDED,
		MJCS_GUK_RON,
		MJCS_GUK_KAN,
		MJCS_GUK_PON,
		MJCS_GUK_CHI,
		MJCS_GUK_TENPAI,
		MJCS_GUK_RYUUKYOKU,
		MJCS_GUK_SCORING,
		MJCS_GUK_COLDGAME,
		MJCS_TUTO_STARTUP,
		MJCS_TUTO_CHAPTER_SELECT,
		MJCS_TUTO_CHAPTER_STARTUP,
		MJCS_TUTO_SCENE_STARTUP,
		MJCS_TUTO_ANSWER,
		MJCS_TUTO_SCENE_CLEANUP,
		MJCS_TUTO_CHAPTER_CLEANUP,
		MJCS_TUTO_CLEANUP,
	}

	public enum MJ_ACTION_TYPE
	{
		MJAT_ENTER,
		MJAT_ING,
		MJAT_LEAVE,
	}

	public enum ADMIN_COMMAND
	{
		SET,
		VIEW,
	}

	public enum ADMIN_DATA
	{
		SET_GUK,
		SET_JANG,
		SET_REPEAT,
		SET_RICHIBAR,
		SET_TUMIBAR,
		SET_SCORE,
		SET_SPLAY,
		SET_TUMOTILE,
		SET_LOGLEVEL,
		SET_ENDGUK,
		SET_ENDGAME,
		VIEW_UID,
		VIEW_INFO,
		VIEW_LOG,
	}

	// Experience is shown as dragons of MJMR_EXP_PER_PHOENIX phoenixes each.
	public enum mj_multy_rule
	{
		MJMR_EXP_PER_PHOENIX	= 3,
	}

	public struct mj_exp_gauge_s
	{
		public int level;
		public int current_exp;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct mj_playstyle_info_s
	{
		public int offensive;
		public int defensive;
		public int tactical;
	}
}
