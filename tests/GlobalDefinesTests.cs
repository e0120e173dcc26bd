/*
 * Checks the tile tables and helpers of GlobalDefines, imported statically so they are called
 * without a prefix. Most tests read a tile's attribute word through MJGetTileAttr, split it with
 * MJTA_SUIT and MJTA_TYPE, and test flag bits through the Has helper. Whether two tiles connect is
 * checked by whether one attribute plus one equals the other. Other tests count the three wall
 * setups, map short tile names to types with MJWcsToTiletype, and map a pair of winds to a seat
 * position. The class keeps no fields of its own.
 */
using System;
using System.Linq;
using Xunit;

using static GlobalDefines;

public class GlobalDefinesTests
{
	/// <summary>
	/// True when any bit of f is set in the tile's flag word; f is cast to ushort so it can mask
	/// MJGetTileFlag's result.
	/// </summary>
	static bool Has(MJ_TILE_TYPE t, MJ_TILE_FLAG f)
	{
		return (MJGetTileFlag(t) & (ushort)f) != 0;
	}

	// A simple (3 of characters): its suit and number, no terminal, honour or red bit.
	[Fact]
	public void NumberTile_AttrAndFlags()
	{
		ushort attr = MJGetTileAttr(MJ_TILE_TYPE.MJTT_CRKS3);
		Assert.Equal(3, MJTA_SUIT(attr));
		Assert.Equal((ushort)MJ_TILE_ATTR.MJTA_CRKS, MJTA_TYPE(attr));
		// This is the plus-one step the later tests break on purpose: within a suit, the 2's
		// attribute plus one must equal the 3's.
		Assert.Equal(MJGetTileAttr(MJ_TILE_TYPE.MJTT_CRKS2) + 1, attr);
		Assert.True(Has(MJ_TILE_TYPE.MJTT_CRKS3, MJ_TILE_FLAG.MJTF_CHUNCHAN));
		Assert.False(Has(MJ_TILE_TYPE.MJTT_CRKS3, MJ_TILE_FLAG.MJTF_YAOCHUU));
		Assert.False(Has(MJ_TILE_TYPE.MJTT_CRKS3, MJ_TILE_FLAG.MJTF_RED));
		Assert.False(Has(MJ_TILE_TYPE.MJTT_CRKS3, MJ_TILE_FLAG.MJTF_CHARACTOR));
	}

	// A red five is a five of its suit that also counts as dora.
	[Fact]
	public void RedFive_IsTheFiveOfItsSuitAndDora()
	{
		// Red and plain fives share one attribute, so comparing attributes cannot tell them apart;
		// only the type and the red flag do.
		Assert.Equal(MJGetTileAttr(MJ_TILE_TYPE.MJTT_DOTS5), MJGetTileAttr(MJ_TILE_TYPE.MJTT_REDDOTS5));
		Assert.True(Has(MJ_TILE_TYPE.MJTT_REDDOTS5, MJ_TILE_FLAG.MJTF_RED));
		Assert.True(Has(MJ_TILE_TYPE.MJTT_REDDOTS5, MJ_TILE_FLAG.MJTF_CHUNCHAN));
		// IsDora takes a tile alone, with no indicator: true for the red five, false for the plain
		// one.
		Assert.True(IsDora(MJ_TILE_TYPE.MJTT_REDDOTS5));
		Assert.False(IsDora(MJ_TILE_TYPE.MJTT_DOTS5));
		// A red five maps to its plain type, while a type that is not red, such as the 6, comes
		// back unchanged.
		Assert.Equal(MJ_TILE_TYPE.MJTT_DOTS5, MJNormalTileType(MJ_TILE_TYPE.MJTT_REDDOTS5));
		Assert.Equal(MJ_TILE_TYPE.MJTT_DOTS6, MJNormalTileType(MJ_TILE_TYPE.MJTT_DOTS6));
	}

	// 1 and 9 are terminals: yaochuu, not honours; 9 and the next suit's 1 do not connect.
	[Fact]
	public void Terminal_AttrAndFlags()
	{
		ushort attr = MJGetTileAttr(MJ_TILE_TYPE.MJTT_DOTS9);
		Assert.Equal(9, MJTA_SUIT(attr));
		Assert.Equal((ushort)MJ_TILE_ATTR.MJTA_DOTS, MJTA_TYPE(attr));
		Assert.True(Has(MJ_TILE_TYPE.MJTT_DOTS9, MJ_TILE_FLAG.MJTF_YAOCHUU));
		Assert.True(Has(MJ_TILE_TYPE.MJTT_DOTS9, MJ_TILE_FLAG.MJTF_TEMINAL));
		Assert.False(Has(MJ_TILE_TYPE.MJTT_DOTS9, MJ_TILE_FLAG.MJTF_CHARACTOR));
		Assert.False(Has(MJ_TILE_TYPE.MJTT_DOTS9, MJ_TILE_FLAG.MJTF_CHUNCHAN));
		// The last number of one suit and the first of the next must not be one attribute apart.
		Assert.NotEqual(attr + 1, MJGetTileAttr(MJ_TILE_TYPE.MJTT_BAMS1));
	}

	// Winds are honours and yaochuu, of no suit, and never form a run.
	[Fact]
	public void Wind_AttrAndFlags()
	{
		ushort attr = MJGetTileAttr(MJ_TILE_TYPE.MJTT_NAN);
		// The three suit bits ORed together form the mask, and a wind's attribute must have none
		// of them.
		Assert.Equal(0, attr & (ushort)(MJ_TILE_ATTR.MJTA_CRKS | MJ_TILE_ATTR.MJTA_DOTS | MJ_TILE_ATTR.MJTA_BAMS));
		Assert.True(Has(MJ_TILE_TYPE.MJTT_NAN, MJ_TILE_FLAG.MJTF_ISWIND));
		Assert.True(Has(MJ_TILE_TYPE.MJTT_NAN, MJ_TILE_FLAG.MJTF_CHARACTOR));
		Assert.True(Has(MJ_TILE_TYPE.MJTT_NAN, MJ_TILE_FLAG.MJTF_YAOCHUU));
		Assert.False(Has(MJ_TILE_TYPE.MJTT_NAN, MJ_TILE_FLAG.MJTF_ISDRAGON));
		Assert.False(Has(MJ_TILE_TYPE.MJTT_NAN, MJ_TILE_FLAG.MJTF_TEMINAL));
		// The plus-one step must fail between east and south, as it must between the dragons
		// below.
		Assert.NotEqual(MJGetTileAttr(MJ_TILE_TYPE.MJTT_TON) + 1, attr);
	}

	// Dragons are honours and yaochuu, and the yakuhai tiles.
	[Fact]
	public void Dragon_AttrAndFlags()
	{
		ushort attr = MJGetTileAttr(MJ_TILE_TYPE.MJTT_CHUN);
		Assert.Equal(0, attr & (ushort)(MJ_TILE_ATTR.MJTA_CRKS | MJ_TILE_ATTR.MJTA_DOTS | MJ_TILE_ATTR.MJTA_BAMS));
		Assert.True(Has(MJ_TILE_TYPE.MJTT_CHUN, MJ_TILE_FLAG.MJTF_ISDRAGON));
		Assert.True(Has(MJ_TILE_TYPE.MJTT_CHUN, MJ_TILE_FLAG.MJTF_KAZEHAI));
		Assert.True(Has(MJ_TILE_TYPE.MJTT_CHUN, MJ_TILE_FLAG.MJTF_CHARACTOR));
		Assert.True(Has(MJ_TILE_TYPE.MJTT_CHUN, MJ_TILE_FLAG.MJTF_YAOCHUU));
		Assert.False(Has(MJ_TILE_TYPE.MJTT_CHUN, MJ_TILE_FLAG.MJTF_ISWIND));
		Assert.NotEqual(MJGetTileAttr(MJ_TILE_TYPE.MJTT_HATSU) + 1, attr);
	}

	// The dora is the tile after the indicator: 9 -> 1 of the suit, north -> east, chun -> haku.
	[Theory]
	[InlineData(MJ_TILE_TYPE.MJTT_BAMS9, MJ_TILE_TYPE.MJTT_BAMS1)]
	[InlineData(MJ_TILE_TYPE.MJTT_PEI, MJ_TILE_TYPE.MJTT_TON)]
	[InlineData(MJ_TILE_TYPE.MJTT_CHUN, MJ_TILE_TYPE.MJTT_HAKU)]
	public void Dora_AfterIndicator(MJ_TILE_TYPE indicator, MJ_TILE_TYPE dora)
	{
		// g_dora_attrs is indexed by the indicator's type number and holds the dora's attribute,
		// not its type, so the expected tile goes through MJGetTileAttr first. For example,
		// indexing by the 9 of bamboo must give the attribute of the 1 of bamboo.
		Assert.Equal(MJGetTileAttr(dora), g_dora_attrs[(int)indicator]);
	}

	// 136 tiles: four of each of the 34 kinds, with 0, 3 (one a suit) or 4 (two of them dots)
	// of the fives red.
	[Theory]
	[InlineData(0, 0, 0, 0)]
	[InlineData(3, 1, 1, 1)]
	[InlineData(4, 1, 2, 1)]
	public void TileSetup_CountsPerKind(int reds, int redCrks, int redDots, int redBams)
	{
		// Picks the setup by red count: 0 gives the default, 3 gives red3, and any other value
		// gives red4. The rows only use 0, 3 and 4.
		MJ_TILE_TYPE[] wall = reds == 0 ? g_tile_setup_default : (reds == 3 ? g_tile_setup_red3 : g_tile_setup_red4);
		Assert.Equal(136, wall.Length);
		Assert.Equal(redCrks, wall.Count(t => t == MJ_TILE_TYPE.MJTT_REDCRKS5));
		Assert.Equal(redDots, wall.Count(t => t == MJ_TILE_TYPE.MJTT_REDDOTS5));
		Assert.Equal(redBams, wall.Count(t => t == MJ_TILE_TYPE.MJTT_REDBAMS5));
		// Red and plain fives of a suit together make four; with the four-red setup's redDots of
		// 2, two plain dots fives remain.
		Assert.Equal(4 - redCrks, wall.Count(t => t == MJ_TILE_TYPE.MJTT_CRKS5));
		Assert.Equal(4 - redDots, wall.Count(t => t == MJ_TILE_TYPE.MJTT_DOTS5));
		Assert.Equal(4 - redBams, wall.Count(t => t == MJ_TILE_TYPE.MJTT_BAMS5));
		// Grouping by attribute merges each red five with its plain fives, so every kind, fives
		// included, must hold exactly four tiles.
		foreach (var kind in wall.GroupBy(t => MJGetTileAttr(t)))
			Assert.Equal(4, kind.Count());
		// 34 distinct attributes are the 27 numbers (three suits of nine) plus the 7 honours named
		// below; 34 times 4 gives the 136.
		Assert.Equal(34, wall.Select(t => MJGetTileAttr(t)).Distinct().Count());
	}

	/// <summary>
	/// The names are lowercase; "TON" is refused in the test below.
	/// </summary>
	[Theory]
	[InlineData("ton", MJ_TILE_TYPE.MJTT_TON)]
	[InlineData("nan", MJ_TILE_TYPE.MJTT_NAN)]
	[InlineData("sha", MJ_TILE_TYPE.MJTT_SHA)]
	[InlineData("pei", MJ_TILE_TYPE.MJTT_PEI)]
	[InlineData("haku", MJ_TILE_TYPE.MJTT_HAKU)]
	[InlineData("hatsu", MJ_TILE_TYPE.MJTT_HATSU)]
	[InlineData("chun", MJ_TILE_TYPE.MJTT_CHUN)]
	[InlineData("m0", MJ_TILE_TYPE.MJTT_REDCRKS5)]
	[InlineData("t0", MJ_TILE_TYPE.MJTT_REDDOTS5)]
	[InlineData("s0", MJ_TILE_TYPE.MJTT_REDBAMS5)]
	public void WcsToTiletype_HonoursAndRedFives(string name, MJ_TILE_TYPE expected)
	{
		Assert.Equal(expected, MJWcsToTiletype(name));
	}

	// m = characters, t = dots, s = bamboo, followed by the number.
	[Theory]
	[InlineData("m", "CRKS")]
	[InlineData("t", "DOTS")]
	[InlineData("s", "BAMS")]
	public void WcsToTiletype_Numbers(string suit, string kind)
	{
		// Builds the enum name from the kind and number, for example MJTT_DOTS5 for "t5", so all
		// nine numbers of each suit are checked.
		for (int n = 1; n <= 9; n++)
			Assert.Equal(Enum.Parse<MJ_TILE_TYPE>("MJTT_" + kind + n), MJWcsToTiletype(suit + n));
	}

	/// <summary>
	/// Every rejected name must give MJ_NONE, not throw: number before letter, an unknown letter, a
	/// number above 9, a letter alone, capitals, a longer word, the empty string and null.
	/// </summary>
	[Theory]
	[InlineData("5m")]
	[InlineData("p5")]
	[InlineData("m10")]
	[InlineData("m")]
	[InlineData("TON")]
	[InlineData("itutorial_chapter1")]
	[InlineData("")]
	[InlineData(null)]
	public void WcsToTiletype_WrongName(string name)
	{
		Assert.Equal(MJ_TILE_TYPE.MJ_NONE, MJWcsToTiletype(name));
	}

	// Seen from south: west plays next (right), north sits across, east plays before (left).
	[Theory]
	[InlineData(MJ_WIND.MJW_NAN, MJ_POSITION.MJP_MINE)]
	[InlineData(MJ_WIND.MJW_SHA, MJ_POSITION.MJP_RIGHT)]
	[InlineData(MJ_WIND.MJW_PEI, MJ_POSITION.MJP_ACROSS)]
	[InlineData(MJ_WIND.MJW_TON, MJ_POSITION.MJP_LEFT)]
	public void PlayerPositionFromWind_EachSeat(MJ_WIND other, MJ_POSITION expected)
	{
		// Positions are relative to the first wind given (south here), so south itself maps to
		// MJP_MINE.
		Assert.Equal(expected, GetPlayerPositionFromWind(MJ_WIND.MJW_NAN, other));
	}
}
