using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

// Tiles: the tile codes, their attribute and flag words, the wall and dora tables.
public static partial class GlobalDefines
{
	// Each suit holds ten contiguous codes in the order 1,2,3,4,5,red 5,6,7,8,9.
	public enum MJ_TILE_TYPE
	{
		MJTT_UNKNOWN	= 0,
		MJTT_NONE		= 0,
		MJT_PASS		= 0,
		MJT_ERROR		= 0,
		MJ_NONE			= 0,

		MJTT_CRKS1		= 1,
		MJTT_CRKS2,
		MJTT_CRKS3,
		MJTT_CRKS4,
		MJTT_CRKS5,
		MJTT_REDCRKS5,
		MJTT_CRKS6,
		MJTT_CRKS7,
		MJTT_CRKS8,
		MJTT_CRKS9,

		MJTT_DOTS1		= 11,
		MJTT_DOTS2,
		MJTT_DOTS3,
		MJTT_DOTS4,
		MJTT_DOTS5,
		MJTT_REDDOTS5,
		MJTT_DOTS6,
		MJTT_DOTS7,
		MJTT_DOTS8,
		MJTT_DOTS9,

		MJTT_BAMS1		= 21,
		MJTT_BAMS2,
		MJTT_BAMS3,
		MJTT_BAMS4,
		MJTT_BAMS5,
		MJTT_REDBAMS5,
		MJTT_BAMS6,
		MJTT_BAMS7,
		MJTT_BAMS8,
		MJTT_BAMS9,

		MJTT_TON		= 31,
		MJTT_NAN,
		MJTT_SHA,
		MJTT_PEI,
		MJTT_HAKU,
		MJTT_HATSU,
		MJTT_CHUN,

		MJTT_MAX,

		MJTT_WAN1		= MJTT_CRKS1,
		MJTT_CRK5		= MJTT_CRKS5,
		MJTT_REDCRK		= MJTT_REDCRKS5,
		MJTT_CRK5NR		= MJTT_REDCRKS5,
		MJTT_PIN1		= MJTT_DOTS1,
		MJTT_DOT5		= MJTT_DOTS5,
		MJTT_REDDOT		= MJTT_REDDOTS5,
		MJTT_DOT5NR		= MJTT_REDDOTS5,
		MJTT_SOW1		= MJTT_BAMS1,
		MJTT_33			= MJTT_BAMS1,
		MJTT_BAM5		= MJTT_BAMS5,
		MJTT_REDBAM		= MJTT_REDBAMS5,
		MJTT_BAM5NR		= MJTT_REDBAMS5,
	}

	// Attribute word: a suit tile is its suit bit (16/32/64) plus its number 1..9, so the red five
	// has the plain five's attribute. An honour is c_honour_kind plus its index above bit 8, so no
	// two honours differ by 1 or 2.
	public enum MJ_TILE_ATTR : ushort
	{
		MJTA_SUIT1		= 1,
		MJTA_SUIT2,
		MJTA_SUIT3,
		MJTA_SUIT4,
		MJTA_SUIT5,
		MJTA_SUIT6,
		MJTA_SUIT7,
		MJTA_SUIT8,
		MJTA_SUIT9,

		MJTA_CRKS		= 16,
		MJTA_DOTS		= 32,
		MJTA_BAMS		= 64,
		MJTA_KIND		= 0xF0,

		MJTA_CRK		= MJTA_CRKS,
		MJTA_DOT		= MJTA_DOTS,
		MJTA_BAM		= MJTA_BAMS,
	}

	private const ushort c_honour_kind = 0x80;

	// Flag word. Several names share a bit; the CPU players test the same bit under other names.
	public enum MJ_TILE_FLAG
	{
		MJTF_RED		= 1,
		MJTF_ENDTILE	= 2,	// terminal or honour
		MJTF_YAOCHUU	= 2,
		MJT_FLAG_TYAO	= 2,
		MJTF_ISTERMINAL	= 2,
		MJTF_YAKUTILE	= 2,
		MJTF_SUIT19		= 2,
		MJTF_ISDRAGON	= 4,
		MJTF_KAZEHAI	= 4,	// tested beside the round and seat winds, so it stands for the dragons
		MJTF_FOURTH		= 4,
		MJTF_ISWIND		= 8,
		MJTF_CHUNCHAN	= 16,	// simples 2..8
		MJTF_TEMINAL	= 32,	// 1 or 9
		MJTF_CHARACTOR	= 64,	// honour
		MJT_FLAG_WIND	= 64,
	}

	public enum eTILE_FLAG_TYPE
	{
		RED				= MJ_TILE_FLAG.MJTF_RED,
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct mj_tile_type_s
	{
		public short index;
		public sbyte type;
	}

	public struct mj_tile_info_s
	{
		public ushort attr;
		public ushort flag;
	}

	public static ushort MJGetTileAttr(MJ_TILE_TYPE t)
	{
		return MJGetTileAttr((int)t);
	}

	public static ushort MJGetTileAttr(int code)
	{
		if (code >= (int)MJ_TILE_TYPE.MJTT_CRKS1 && code <= (int)MJ_TILE_TYPE.MJTT_BAMS9)
		{
			int suit = (code - 1) / 10;
			int pos = (code - 1) % 10;
			int num = (pos < 5) ? pos + 1 : ((pos == 5) ? 5 : pos);
			return (ushort)(((int)MJ_TILE_ATTR.MJTA_CRKS << suit) | num);
		}
		if (code >= (int)MJ_TILE_TYPE.MJTT_TON && code <= (int)MJ_TILE_TYPE.MJTT_CHUN)
		{
			return (ushort)(c_honour_kind | ((code - (int)MJ_TILE_TYPE.MJTT_TON + 1) << 8));
		}
		return 0;
	}

	public static ushort MJGetTileFlag(MJ_TILE_TYPE t)
	{
		return MJGetTileFlag((int)t);
	}

	public static ushort MJGetTileFlag(int code)
	{
		if (code >= (int)MJ_TILE_TYPE.MJTT_CRKS1 && code <= (int)MJ_TILE_TYPE.MJTT_BAMS9)
		{
			if ((code - 1) % 10 == 5)
				return (ushort)(MJ_TILE_FLAG.MJTF_RED | MJ_TILE_FLAG.MJTF_CHUNCHAN);
			int num = MJTA_SUIT(MJGetTileAttr(code));
			if (num == 1 || num == 9)
				return (ushort)(MJ_TILE_FLAG.MJTF_YAOCHUU | MJ_TILE_FLAG.MJTF_TEMINAL);
			return (ushort)MJ_TILE_FLAG.MJTF_CHUNCHAN;
		}
		if (code >= (int)MJ_TILE_TYPE.MJTT_TON && code <= (int)MJ_TILE_TYPE.MJTT_PEI)
		{
			return (ushort)(MJ_TILE_FLAG.MJTF_YAOCHUU | MJ_TILE_FLAG.MJTF_ISWIND | MJ_TILE_FLAG.MJTF_CHARACTOR);
		}
		if (code >= (int)MJ_TILE_TYPE.MJTT_HAKU && code <= (int)MJ_TILE_TYPE.MJTT_CHUN)
		{
			return (ushort)(MJ_TILE_FLAG.MJTF_YAOCHUU | MJ_TILE_FLAG.MJTF_ISDRAGON | MJ_TILE_FLAG.MJTF_CHARACTOR);
		}
		return 0;
	}

	public static mj_tile_info_s MJGetTileInfo(MJ_TILE_TYPE t)
	{
		mj_tile_info_s info;
		info.attr = MJGetTileAttr(t);
		info.flag = MJGetTileFlag(t);
		return info;
	}

	public static ushort MJTA_SUIT(ushort attr)
	{
		return (ushort)(attr & 0x0F);
	}

	public static ushort MJTA_TYPE(ushort attr)
	{
		return (ushort)(attr & (ushort)MJ_TILE_ATTR.MJTA_KIND);
	}

	public static bool SAME_MJTA_SUIT(ushort attr, MJ_TILE_ATTR suit)
	{
		return MJTA_SUIT(attr) == (ushort)suit;
	}

	// True for the red fives only; dora indicators are read through g_dora_attrs.
	public static bool IsDora(MJ_TILE_TYPE t)
	{
		return (MJGetTileFlag(t) & (ushort)MJ_TILE_FLAG.MJTF_RED) != 0;
	}

	public static MJ_TILE_TYPE MJNormalTileType(MJ_TILE_TYPE t)
	{
		return IsDora(t) ? t - 1 : t;
	}

	// The one spelling of a tile name (tutorial scripts, admin panel), lower case:
	//   honours  "ton" "nan" "sha" "pei" (east, south, west, north), "haku" "hatsu" "chun"
	//   suits    a suit letter and a digit: "m" characters, "t" dots, "s" bamboo;
	//            "1".."9" the number, "0" the red five ("m0", "t0", "s0")
	// Anything else gives MJ_NONE.
	public static MJ_TILE_TYPE MJWcsToTiletype(string s)
	{
		switch (s)
		{
		case "ton":		return MJ_TILE_TYPE.MJTT_TON;
		case "nan":		return MJ_TILE_TYPE.MJTT_NAN;
		case "sha":		return MJ_TILE_TYPE.MJTT_SHA;
		case "pei":		return MJ_TILE_TYPE.MJTT_PEI;
		case "haku":	return MJ_TILE_TYPE.MJTT_HAKU;
		case "hatsu":	return MJ_TILE_TYPE.MJTT_HATSU;
		case "chun":	return MJ_TILE_TYPE.MJTT_CHUN;
		}

		if (s == null || s.Length != 2 || s[1] < '0' || s[1] > '9')
			return MJ_TILE_TYPE.MJ_NONE;

		MJ_TILE_TYPE first;
		switch (s[0])
		{
		case 'm':	first = MJ_TILE_TYPE.MJTT_CRKS1;	break;
		case 't':	first = MJ_TILE_TYPE.MJTT_DOTS1;	break;
		case 's':	first = MJ_TILE_TYPE.MJTT_BAMS1;	break;
		default:	return MJ_TILE_TYPE.MJ_NONE;
		}

		int num = s[1] - '0';
		if (num == 0)
			return first + 5;
		return first + (num - 1) + ((num > 5) ? 1 : 0);
	}

	// Indicator code -> attribute of the dora: the next number (9 -> 1) within a suit, a red five as
	// a five, east -> south -> west -> north -> east, haku -> hatsu -> chun -> haku. Code 0 (a hidden
	// indicator) maps to a value no tile has.
	public static readonly ushort[] g_dora_attrs = make_dora_attrs();

	public static readonly MJ_TILE_TYPE[] g_end_tiles =
	{
		MJ_TILE_TYPE.MJTT_CRKS1, MJ_TILE_TYPE.MJTT_CRKS9,
		MJ_TILE_TYPE.MJTT_DOTS1, MJ_TILE_TYPE.MJTT_DOTS9,
		MJ_TILE_TYPE.MJTT_BAMS1, MJ_TILE_TYPE.MJTT_BAMS9,
		MJ_TILE_TYPE.MJTT_TON, MJ_TILE_TYPE.MJTT_NAN, MJ_TILE_TYPE.MJTT_SHA, MJ_TILE_TYPE.MJTT_PEI,
		MJ_TILE_TYPE.MJTT_HAKU, MJ_TILE_TYPE.MJTT_HATSU, MJ_TILE_TYPE.MJTT_CHUN,
	};

	// The 136-tile wall: four of each of the 34 kinds, with 0, 3 (one a suit) or 4 (two in dots)
	// of the fives red. The server shuffles it.
	public static readonly MJ_TILE_TYPE[] g_tile_setup_default = make_tile_setup(0, 0, 0);
	public static readonly MJ_TILE_TYPE[] g_tile_setup_red3 = make_tile_setup(1, 1, 1);
	public static readonly MJ_TILE_TYPE[] g_tile_setup_red4 = make_tile_setup(1, 2, 1);

	private static ushort[] make_dora_attrs()
	{
		ushort[] attrs = new ushort[(int)MJ_TILE_TYPE.MJTT_MAX];
		attrs[0] = 0xFFFF;
		for (int code = (int)MJ_TILE_TYPE.MJTT_CRKS1; code <= (int)MJ_TILE_TYPE.MJTT_BAMS9; code++)
		{
			ushort attr = MJGetTileAttr(code);
			attrs[code] = (ushort)((attr & (ushort)MJ_TILE_ATTR.MJTA_KIND) | (MJTA_SUIT(attr) % 9 + 1));
		}
		for (int i = 0; i < 4; i++)
			attrs[(int)MJ_TILE_TYPE.MJTT_TON + i] = MJGetTileAttr((int)MJ_TILE_TYPE.MJTT_TON + (i + 1) % 4);
		for (int i = 0; i < 3; i++)
			attrs[(int)MJ_TILE_TYPE.MJTT_HAKU + i] = MJGetTileAttr((int)MJ_TILE_TYPE.MJTT_HAKU + (i + 1) % 3);
		return attrs;
	}

	private static MJ_TILE_TYPE[] make_tile_setup(int red_crks, int red_dots, int red_bams)
	{
		int[] reds = { red_crks, red_dots, red_bams };
		List<MJ_TILE_TYPE> wall = new List<MJ_TILE_TYPE>(136);
		for (int code = (int)MJ_TILE_TYPE.MJTT_CRKS1; code < (int)MJ_TILE_TYPE.MJTT_MAX; code++)
		{
			int count = 4;
			if (code <= (int)MJ_TILE_TYPE.MJTT_BAMS9)
			{
				int pos = (code - 1) % 10;
				if (pos == 4)
					count = 4 - reds[(code - 1) / 10];
				else if (pos == 5)
					count = reds[(code - 1) / 10];
			}
			for (int i = 0; i < count; i++)
				wall.Add((MJ_TILE_TYPE)code);
		}
		return wall.ToArray();
	}
}
