/*
 * Builds hands from a compact text notation and runs the riichi yaku analyzer on them. Each test
 * then checks the analyzer's verdicts: which yaku are found, han and fu totals, payments, tenpai
 * waits, furiten, and the chi/pon/kan calls offered for a discard. T turns each notation string
 * into tile codes. Meld builds called sets from the same notation. Check prepares an analyzer with
 * the rules, round, seat, dora and riichi state, then hands it a description of the win. Yaku
 * sorts the result's yaku by enum value, so the expected arrays are written in that order.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The yaku analysis (CYaku.mj_yaku_jp_c) on written-out hands. Expected figures are the riichi rules'.
public class YakuTests
{
	// "234m567m88p": digits then the suit (m, p, s; z = E S W N haku hatsu chun). 0 is a red five.
	static List<GlobalDefines.MJ_TILE_TYPE> T(string s)
	{
		List<GlobalDefines.MJ_TILE_TYPE> tiles = new List<GlobalDefines.MJ_TILE_TYPE>();
		// Digits wait here until a suit letter arrives; digits with no letter after them are
		// dropped.
		List<int> digits = new List<int>();
		foreach (char c in s)
		{
			if (char.IsDigit(c)) { digits.Add(c - '0'); continue; }
			foreach (int n in digits)
			{
				int code;
				// Honours are 30 + digit, so 1z is 31 and 7z is 37.
				if (c == 'z') code = 30 + n;
				else
				{
					// Any letter other than m, p or z is treated as the s suit.
					int first = c == 'm' ? 1 : c == 'p' ? 11 : 21;
					// Codes are offset to leave room for the red five. In m, 5 maps to 5, 0 (red)
					// to 6, and 6 to 1+6-1+1 = 7. In s, 7 maps to 21+7-1+1 = 28.
					code = n == 0 ? first + 5 : first + n - 1 + (n >= 6 ? 1 : 0);
				}
				tiles.Add((GlobalDefines.MJ_TILE_TYPE)code);
			}
			digits.Clear();
		}
		return tiles;
	}

	static GlobalDefines.mj_melds_type_s Meld(GlobalDefines.MJ_MELD_TYPE type, string tiles)
	{
		GlobalDefines.mj_melds_type_s m = new GlobalDefines.mj_melds_type_s(0);
		List<GlobalDefines.MJ_TILE_TYPE> t = T(tiles);
		m.meld_type = (sbyte)type;
		m.tile_count = t.Count;
		// Fills the meld's tile array in notation order; tile_count records how many of its slots
		// are used.
		for (int i = 0; i < t.Count; i++) m.tiles[i] = (sbyte)t[i];
		return m;
	}

	static CYaku.mj_yaku_jp_c Check(CYaku.MJ_YAKU_CHECK check, string hand, string tile, GlobalDefines.MJ_WIND seat,
		CYaku.MJ_YAKU_RIICHI riichi = CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE, string dora = "", string discards = "",
		params GlobalDefines.mj_melds_type_s[] melds)
	{
		CYaku.mj_yaku_jp_c yaku = new CYaku.mj_yaku_jp_c();
		// Sets up the analyzer with a default rule description, an east round and the given seat.
		// Dora and riichi are set before the hand is checked.
		yaku.startup_game(new COptionRule.mj_option_rule_jp_desc_s(0));
		yaku.startup_jan(GlobalDefines.MJ_WIND.MJW_TON);
		yaku.startup_guk(0, seat);
		yaku.set_dora_tiles(T(dora));
		yaku.set_riichi(riichi);
		Check(yaku, check, hand, tile, discards, melds);
		return yaku;
	}

	/// <summary>
	/// Takes an existing analyzer so that a test can run a second check on the same object after an
	/// earlier one.
	/// </summary>
	static void Check(CYaku.mj_yaku_jp_c yaku, CYaku.MJ_YAKU_CHECK check, string hand, string tile, string discards, params GlobalDefines.mj_melds_type_s[] melds)
	{
		CYaku.mj_yaku_jp_desc_s desc = new CYaku.mj_yaku_jp_desc_s();
		desc.check = check;
		// The number of tiles left in the wall is fixed at 50 for every test.
		desc.remain_tiles = 50;
		// Only the first tile of the string is used as the winning or drawn tile. It is kept out
		// of the hand list, which holds the other 13 tiles.
		desc.draw_tile = T(tile)[0];
		desc.hand_tile_cont_subtract_draw_tile.AddRange(T(hand));
		desc.meld_cont.AddRange(melds);
		foreach (GlobalDefines.MJ_TILE_TYPE d in T(discards)) desc.discarded_tile_cont.Add(d);
		yaku.check(desc);
	}

	static CYaku.MJ_YAKU_TYPE[] Yaku(CYaku.mj_yaku_jp_c yaku)
	{
		// Sorting by enum value makes the comparison ignore the order in which the analyzer
		// records its yaku.
		return yaku.get_result().get_game_result().fan_cont.Select(f => (CYaku.MJ_YAKU_TYPE)f.yaku_type).OrderBy(y => y).ToArray();
	}

	const GlobalDefines.MJ_WIND SOUTH = GlobalDefines.MJ_WIND.MJW_NAN;
	const GlobalDefines.MJ_WIND WEST = GlobalDefines.MJ_WIND.MJW_SHA;
	/// <summary>
	/// RON checks a tile discarded by another seat, and TSUMO checks a tile the player drew.
	/// </summary>
	const CYaku.MJ_YAKU_CHECK RON = CYaku.MJ_YAKU_CHECK.MJY_CHECK_DISCARDED;
	const CYaku.MJ_YAKU_CHECK TSUMO = CYaku.MJ_YAKU_CHECK.MJY_CHECK_DRAWED;

	[Fact]
	public void ClosedTanyaoPinfuRon()
	{
		// The 67s wait is open on both sides, so 5s gives a pinfu hand. Ron by a closed hand earns
		// 20 + 10 = 30 fu, and 2 han 30 fu for a non-dealer pays 2000.
		CYaku.mj_yaku_jp_c yaku = Check(RON, "234m567m345p67s88p", "5s", SOUTH);
		CYaku.yaku_jp_game_result_s r = yaku.get_result().get_game_result();

		Assert.True(yaku.enable_ron());
		Assert.Equal(new[] { CYaku.MJ_YAKU_TYPE.MJYT_JP_PINFU, CYaku.MJ_YAKU_TYPE.MJYT_JP_TANYAO }, Yaku(yaku));
		Assert.Equal(2, r.fan_sum);
		Assert.Equal(30, r.point.total_ceiling_point);
		Assert.Equal(2000, r.grade_alone);
	}

	[Fact]
	public void RiichiTsumoWithDora()
	{
		// Indicator 8p makes 9p the dora. Riichi, menzen tsumo, pinfu, dora 1: 4 han 20 fu, 1300 / 2600.
		CYaku.mj_yaku_jp_c yaku = Check(TSUMO, "123m456m789p23s99s", "4s", WEST, CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NORMAL, "8p");
		CYaku.yaku_jp_game_result_s r = yaku.get_result().get_game_result();

		Assert.True(yaku.enable_tsumo());
		Assert.Equal(new[] { CYaku.MJ_YAKU_TYPE.MJYT_JP_RIICHI, CYaku.MJ_YAKU_TYPE.MJYT_JP_PINFU, CYaku.MJ_YAKU_TYPE.MJYT_JP_MENZEN_TSUMO, CYaku.MJ_YAKU_TYPE.MJYT_JP_DORA }, Yaku(yaku));
		Assert.Equal(1, yaku.get_info_dora().dora_count);
		Assert.Equal(4, r.fan_sum);
		Assert.Equal(20, r.point.total_ceiling_point);
		Assert.Equal(2600, r.grade_leader);
		Assert.Equal(1300, r.grade_member);
	}

	[Fact]
	public void OnlyYakuhaiPonIsOneHan30FuRon1000()
	{
		// Open haku pon (4 fu) and a tanki wait (2 fu) on 20: 26, rounded up to 30.
		CYaku.mj_yaku_jp_c yaku = Check(RON, "234m678p345s9m", "9m", SOUTH, melds: Meld(GlobalDefines.MJ_MELD_TYPE.MJMT_PON_OPEN, "555z"));
		CYaku.yaku_jp_game_result_s r = yaku.get_result().get_game_result();

		Assert.True(yaku.enable_ron());
		Assert.Equal(new[] { CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_HAKU }, Yaku(yaku));
		Assert.Equal(1, r.fan_sum);
		Assert.Equal(30, r.point.total_ceiling_point);
		Assert.Equal(1000, r.grade_alone);
	}

	[Fact]
	public void CompleteHandWithoutYakuIsNoAgari()
	{
		// The chi makes the hand open, which rules out pinfu, and the 1m and 9s rule out tanyao.
		// The hand is complete but has no yaku, so ron is refused.
		CYaku.mj_yaku_jp_c yaku = Check(RON, "456p789s23s55m", "4s", SOUTH, melds: Meld(GlobalDefines.MJ_MELD_TYPE.MJMT_CHI_OPEN, "123m"));

		Assert.False(yaku.enable_ron());
		Assert.Empty(yaku.get_info_yaku().yaku_cont);
		Assert.Equal(0, yaku.get_result().get_game_result().fan_sum);
	}

	[Fact]
	public void SevenPairs()
	{
		CYaku.mj_yaku_jp_c yaku = Check(RON, "11m22p44p66s88s11z4z", "4z", SOUTH);
		CYaku.yaku_jp_game_result_s r = yaku.get_result().get_game_result();

		Assert.True(yaku.enable_ron());
		Assert.Equal(new[] { CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIITOITSU }, Yaku(yaku));
		// Seven pairs has a fixed 25 fu; with 2 han by ron a non-dealer gets 1600.
		Assert.Equal(25, r.point.total_ceiling_point);
		Assert.Equal(1600, r.grade_alone);
	}

	[Fact]
	public void Kokushi()
	{
		// Yakuman: the other yaku of the hand (menzen tsumo, honroutou) do not count. 8000 / 16000.
		CYaku.mj_yaku_jp_c yaku = Check(TSUMO, "19m19p19s123456z6z", "7z", SOUTH);
		CYaku.yaku_jp_game_result_s r = yaku.get_result().get_game_result();

		Assert.True(yaku.enable_tsumo());
		Assert.Equal(new[] { CYaku.MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU }, Yaku(yaku));
		Assert.Equal(13, r.fan_sum);
		Assert.Equal(16000, r.grade_leader);
		Assert.Equal(8000, r.grade_member);
	}

	[Fact]
	public void ManganRonFuAndPoints()
	{
		// Riichi, haku, closed honitsu: 5 han. Shanpon won by ron on haku: that triplet counts as
		// open (4 fu); 20 + 10 (menzen ron) + 4 = 34, rounded up to 40. Mangan: 8000.
		CYaku.mj_yaku_jp_c yaku = Check(RON, "123p345p789p99p55z", "5z", SOUTH, CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NORMAL);
		CYaku.yaku_jp_game_result_s r = yaku.get_result().get_game_result();

		Assert.True(yaku.enable_ron());
		Assert.Equal(new[] { CYaku.MJ_YAKU_TYPE.MJYT_JP_RIICHI, CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_HAKU, CYaku.MJ_YAKU_TYPE.MJYT_JP_HONIISOO }, Yaku(yaku));
		Assert.Equal(5, r.fan_sum);
		Assert.Equal(40, r.point.total_ceiling_point);
		// The mangan class comes from the utility's own grading of the summed han and fu.
		Assert.Equal(CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_MANKAN, CYakuUtilities.calc_game_result_type(r.fan_sum, r.point.total_ceiling_point));
		Assert.Equal(8000, r.grade_alone);
	}

	[Fact]
	public void TenpaiWaits()
	{
		// This 13-tile hand completes with 1m (123 456), 4m (234 456) or 7m (234 567).
		List<GlobalDefines.MJ_TILE_TYPE> hand = T("23456m345p678s99s");
		List<GlobalDefines.MJ_TILE_TYPE> waits = new List<GlobalDefines.MJ_TILE_TYPE>();
		CUtil.CMJTileKindCounter counter = new CUtil.CMJTileKindCounter();
		counter.KindCount(hand);

		Assert.True(new CYaku.mj_yaku_jp_c().check_tenpai(hand, waits, counter.kindFlag));
		// The expected list is in ascending order, and the comparison depends on that order.
		Assert.Equal(T("147m"), waits);
	}

	[Fact]
	public void FuritenByOwnDiscards()
	{
		// The winning tile 5s is among the player's own discards. The yaku are still found, but
		// ron is refused.
		CYaku.mj_yaku_jp_c yaku = Check(RON, "234m567m345p67s88p", "5s", SOUTH, discards: "1z5s9m");

		Assert.NotEmpty(yaku.get_info_yaku().yaku_cont);
		Assert.False(yaku.enable_ron());
	}

	[Fact]
	public void FuritenOnTheOtherWaitDiscardedAfterTheDraw()
	{
		// Drawn 14 tiles; the player discards 8s, leaving the 5s-8s wait, then 5s comes from another seat.
		CYaku.mj_yaku_jp_c yaku = Check(TSUMO, "234m567m345p678s8p", "8p", SOUTH);
		// The ron check runs on the same analyzer after its draw check, with 8s now among the
		// discards.
		Check(yaku, RON, "234m567m345p67s88p", "5s", "8s");

		Assert.NotEmpty(yaku.get_info_yaku().yaku_cont);
		Assert.False(yaku.enable_ron());
	}

	[Fact]
	public void CallOffersForADiscard()
	{
		// The hand holds three 5m, so a discarded 5m allows pon and kan. It also allows chi as
		// 345, 456 or 567, but it does not complete the hand.
		CYaku.mj_yaku_jp_c yaku = Check(RON, "3455567m135p468s", "5m", SOUTH);
		CYaku.mj_yaku_jp_c.mj_info_declare_s d = yaku.get_info_declare();

		Assert.True(yaku.enable_chi());
		Assert.True(yaku.enable_pon());
		Assert.True(yaku.enable_kan());
		Assert.False(yaku.enable_ron());
		// Only the first two tiles of each offer are compared: the hand tiles that would go with
		// the discard.
		Assert.Equal(new[] { T("34m"), T("46m"), T("67m") }, d.chi_cont.Cast<CYaku.player_declare_s>().Select(c => c.tiles.Take(2).ToList()));
		CYaku.player_declare_s pon = Assert.Single(d.pon_cont.Cast<CYaku.player_declare_s>());
		Assert.Equal(T("55m"), pon.tiles.Take(2));
		CYaku.player_declare_s kan = Assert.Single(d.kan_cont.Cast<CYaku.player_declare_s>());
		Assert.Equal(GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN, kan.declare);
		Assert.Equal(T("555m"), kan.tiles.Take(3));
	}
}
