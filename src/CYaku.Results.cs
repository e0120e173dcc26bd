/*
 * Turns a recognised hand into its score, and holds the per-player analysis state that produces
 * that score. mj_yaku_result_jp_c works in three steps. calculate_fan filters the yaku list into
 * fan entries and a fan sum, calculate_point derives the fu, and calculate_grade turns both into
 * payments. calculate_grade reads only its own m_game_result, so the first two steps must be given
 * get_game_result() for it to see their output. mj_yaku_jp_c keeps state set by startup_game,
 * startup_jan, startup_guk and the set_* calls. Its check method runs the yaku analysis first,
 * then the offers, then the discardable tiles.
 */
using System.Collections;
using System.Collections.Generic;

// 상태와 진입점 (mj_yaku_jp_c), 결과 계산 (mj_yaku_result_jp_c), 공용 레코드
public partial class CYaku
{
	public const int YAKU_TILE_COUNT = 3;

	public enum MJ_YAKU_CONST
	{
		MJY_MAX_KAN_COUNT = 4,
	}

	/// <summary>
	/// Rule entries that may sit in a fan list beside the real yaku. The value must not be a
	/// MJ_YAKU_TYPE that a fan list holds.
	/// </summary>
	public enum MJ_YAKU_RULE_INDEX
	{
		MJR_MISC_Special0 = MJ_YAKU_TYPE.MJYT_NONE,
	}

	/// <summary>
	/// Result-screen entries that merge the round wind and the seat wind into one line. They are
	/// cast back to MJ_YAKU_TYPE for the name and the image.
	/// </summary>
	public enum MJ_RESULT_YAKU_TYPE
	{
		MJRYT_JP_YAKUHAI_JN_TON = MJ_YAKU_TYPE.MJYT_JP_DOUBLE_TON,
		MJRYT_JP_YAKUHAI_JN_NAN = MJ_YAKU_TYPE.MJYT_JP_DOUBLE_NAN,
	}

	/// <summary>
	/// Bits of mj_info_anal_s.ready beyond MJ_YAKU_READY_TYPE (1..128).
	/// </summary>
	public enum MJ_YAKU_READY
	{
		MJYR_NEARLY_PREPARED_HAND = 256,
	}

	public class player_declare_s
	{
		public GlobalDefines.MJ_PLAYER_DECLARE declare;
		public int tile_count;
		public GlobalDefines.MJ_TILE_TYPE[] tiles = new GlobalDefines.MJ_TILE_TYPE[4];

		/// <summary>
		/// Copies the tiles array, so changing the clone's tiles leaves the source untouched.
		/// </summary>
		public player_declare_s Clone()
		{
			player_declare_s clone = new player_declare_s();
			clone.declare = declare;
			clone.tile_count = tile_count;
			clone.tiles = (GlobalDefines.MJ_TILE_TYPE[])tiles.Clone();
			return clone;
		}
	}

	public class player_tenpai_s
	{
		public GlobalDefines.MJ_TILE_TYPE tile;		// 버리면 텐파이가 되는 패
		public short waiting_tile_count;
		public GlobalDefines.MJ_TILE_TYPE[] waiting_tiles = new GlobalDefines.MJ_TILE_TYPE[14];
		public int[] waiting_type = new int[14];	// MJ_YAKU_WAITING_TILE_TYPE 비트

		/// <summary>
		/// Every one of the 14 wait slots starts as MJY_WAITING_NONE rather than 0, so slots past
		/// waiting_tile_count hold a defined value.
		/// </summary>
		public player_tenpai_s()
		{
			for (int i = 0; i < waiting_type.Length; i++)
			{
				waiting_type[i] = (int)MJ_YAKU_WAITING_TILE_TYPE.MJY_WAITING_NONE;
			}
		}

		/// <summary>
		/// Copies both arrays, so the clone and the source can be edited separately.
		/// </summary>
		public player_tenpai_s Clone()
		{
			player_tenpai_s clone = new player_tenpai_s();
			clone.tile = tile;
			clone.waiting_tile_count = waiting_tile_count;
			clone.waiting_tiles = (GlobalDefines.MJ_TILE_TYPE[])waiting_tiles.Clone();
			clone.waiting_type = (int[])waiting_type.Clone();
			return clone;
		}
	}

	public class yaku_jp_fan_s
	{
		public byte yaku_type;	// MJ_YAKU_TYPE
		public int fan;

		public yaku_jp_fan_s()
		{
		}

		public yaku_jp_fan_s(int dummy)
		{
		}
	}

	public class yaku_jp_point_s
	{
		public int total_ceiling_point;	// 부 (10 단위 올림)
	}

	public class yaku_jp_game_result_s
	{
		public List<yaku_jp_fan_s> fan_cont = new List<yaku_jp_fan_s>();
		/// <summary>
		/// Sum of the fan values in fan_cont, as accumulated by calculate_fan.
		/// </summary>
		public int fan_sum;
		public int grade_leader;	// 쯔모: 친이 내는 점수 (친의 쯔모면 0)
		public int grade_member;	// 쯔모: 자가 내는 점수
		public int grade_alone;		// 론: 방총자가 내는 점수
		public yaku_jp_point_s point = new yaku_jp_point_s();
	}

	public class mj_yaku_jp_desc_s
	{
		public MJ_YAKU_CHECK check;
		public int remain_tiles;
		public int all_kan_count;
		public bool ippatsu;
		public bool passed_ron;
		public GlobalDefines.MJ_TILE_TYPE draw_tile;
		public List<GlobalDefines.MJ_TILE_TYPE> hand_tile_cont_subtract_draw_tile = new List<GlobalDefines.MJ_TILE_TYPE>();
		public List<GlobalDefines.mj_melds_type_s> meld_cont = new List<GlobalDefines.mj_melds_type_s>();
		public ArrayList discarded_tile_cont = new ArrayList();
		public ArrayList opened_tile_cont = new ArrayList();
	}

	public class mj_kuikae_s
	{
		public player_declare_s declare = new player_declare_s();
		public GlobalDefines.MJ_TILE_TYPE draw_tile;
		public GlobalDefines.MJ_TILE_TYPE ryanmen_ready_tile;
	}

	public class mj_yaku_result_jp_c
	{
		private yaku_jp_game_result_s m_game_result = new yaku_jp_game_result_s();

		public mj_yaku_result_jp_c()
		{
		}

		/// <summary>
		/// Deep copy: every fan entry is rebuilt, and the ceiling point is copied into this
		/// instance's own point object, so editing either result never changes the other.
		/// </summary>
		public mj_yaku_result_jp_c(mj_yaku_result_jp_c src)
		{
			yaku_jp_game_result_s s = src.m_game_result;
			foreach (yaku_jp_fan_s f in s.fan_cont)
			{
				yaku_jp_fan_s c = new yaku_jp_fan_s();
				c.yaku_type = f.yaku_type;
				c.fan = f.fan;
				m_game_result.fan_cont.Add(c);
			}
			m_game_result.fan_sum = s.fan_sum;
			m_game_result.grade_leader = s.grade_leader;
			m_game_result.grade_member = s.grade_member;
			m_game_result.grade_alone = s.grade_alone;
			m_game_result.point.total_ceiling_point = s.point.total_ceiling_point;
		}

		public yaku_jp_game_result_s get_game_result()
		{
			return m_game_result;
		}

		/// <summary>
		/// Drops the yaku that another yaku of the list cancels; with a yakuman only the yakuman
		/// count. Dora scores its count.
		/// </summary>
		public void calculate_fan(yaku_jp_game_result_s result, List<MJ_YAKU_TYPE> yaku_cont, bool menzen, int dora_count, COptionRule.mj_option_rule_jp_desc_s option_rule)
		{
			// Clears the fields first, so a reused result object never keeps entries from an
			// earlier hand.
			result.fan_cont.Clear();
			result.fan_sum = 0;

			// Conflicts are taken from every yaku of the original list, even one that an earlier
			// yaku already removed. List.Remove drops only the first matching entry.
			List<MJ_YAKU_TYPE> kept = new List<MJ_YAKU_TYPE>(yaku_cont);
			foreach (MJ_YAKU_TYPE yaku in yaku_cont)
			{
				foreach (MJ_YAKU_TYPE conflict in CYakuUtilities.get_conflict_yaku(yaku, option_rule))
				{
					kept.Remove(conflict);
				}
			}

			// When any surviving yaku is a yakuman, every non-yakuman yaku is skipped below, so
			// fan_sum counts only yakuman.
			bool yakuman = kept.Exists(y => is_yakuman(y));

			foreach (MJ_YAKU_TYPE yaku in kept)
			{
				if (yakuman && !is_yakuman(yaku))
				{
					continue;
				}
				int fan = CYakuUtilities.get_yaku_pan(yaku, menzen, dora_count);
				// Entries worth zero fan or less, for example a dora count of 0, get no fan entry
				// and add nothing to fan_sum.
				if (fan <= 0)
				{
					continue;
				}
				yaku_jp_fan_s f = new yaku_jp_fan_s();
				f.yaku_type = (byte)yaku;
				f.fan = fan;
				result.fan_cont.Add(f);
				result.fan_sum += fan;
			}
		}

		private static bool is_yakuman(MJ_YAKU_TYPE yaku)
		{
			MJ_YAKU_PAN_TYPE grade = CYakuUtilities.get_yaku_grade(yaku);
			return grade == MJ_YAKU_PAN_TYPE.MJY_YAKUMAN || grade == MJ_YAKU_PAN_TYPE.MJY_YAKUMANx2;
		}

		private static bool is_tsumo(MJ_YAKU_CHECK check)
		{
			// Besides the two draws, MJY_CHECK_RYUUKOUKU is also scored with the tsumo values for
			// fu and payments.
			return check == MJ_YAKU_CHECK.MJY_CHECK_DRAWED || check == MJ_YAKU_CHECK.MJY_CHECK_KAN_DRAWED || check == MJ_YAKU_CHECK.MJY_CHECK_RYUUKOUKU;
		}

		/// <summary>
		/// Fu, rounded up to 10 (seven pairs: 25). ready holds the wait bits of the reading (mj_yaku_sub_jp_c.m_ready):
		/// 0x02 ryanmen, 0x04 kanchan, 0x08 penchan, 0x10 tanki, 0x20 shanpon.
		/// </summary>
		public void calculate_point(yaku_jp_game_result_s result, GlobalDefines.MJ_WIND round_wind, GlobalDefines.MJ_WIND position_wind, GlobalDefines.MJ_TILE_TYPE draw_tile, GlobalDefines.MJ_TILE_TYPE[] head_tiles, GlobalDefines.mj_melds_type_s[] melds, bool menzen, MJ_YAKU_CHECK check, int ready, COptionRule.mj_option_rule_jp_desc_s option_rule)
		{
			bool tsumo = is_tsumo(check);
			int fu;

			// Seven pairs returns before the set, head and wait fu are added, so only its fixed
			// value is stored.
			if (CYakuUtilities.find_yaku_c(result.fan_cont, MJ_YAKU_TYPE.MJYT_JP_CHIITOITSU) != -1)
			{
				result.point.total_ceiling_point = 25;	// 올림 없음
				return;
			}
			else if (CYakuUtilities.find_yaku_c(result.fan_cont, MJ_YAKU_TYPE.MJYT_JP_PINFU) != -1)
			{
				fu = tsumo ? 20 : 30;
			}
			else
			{
				// Base 20, then +2 for a tsumo or +10 for a closed ron. For example, a closed ron
				// starts at 30.
				fu = 20;
				if (tsumo)
				{
					fu += 2;
				}
				else if (menzen)
				{
					fu += 10;
				}

				// 론으로 완성된 암각은 명각으로 센다 (다른 대기로 읽을 수 없을 때)
				bool ron_on_set = !tsumo && (ready & 0x20) != 0 && (ready & (0x02 | 0x04 | 0x08 | 0x10)) == 0;
				foreach (GlobalDefines.mj_melds_type_s m in melds)
				{
					if (!GlobalDefines.MJ_IS_SQ(m.meld_type))
					{
						continue;
					}
					GlobalDefines.MJ_TILE_TYPE tile = (GlobalDefines.MJ_TILE_TYPE)m.tiles[0];
					bool closed = (m.meld_type == (int)GlobalDefines.MJ_MELD_TYPE.MJMT_PON_CLOSED || m.meld_type == (int)GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_CLOSED);
					// The first closed set matching the drawn tile's attribute is scored as open,
					// and clearing ron_on_set keeps any later set closed. Only one set is
					// downgraded.
					if (closed && ron_on_set && GlobalDefines.MJGetTileAttr(tile) == GlobalDefines.MJGetTileAttr(draw_tile))
					{
						closed = false;
						ron_on_set = false;
					}
					// Set fu: 2 open or 4 closed, doubled for tile flag bit 2, times 4 for a quad.
					// A closed quad with that flag gives 4 × 2 × 4 = 32.
					int f = closed ? 4 : 2;
					if ((GlobalDefines.MJGetTileFlag(tile) & 2) != 0)
					{
						f *= 2;
					}
					if (GlobalDefines.MJ_IS_QUADS(m.meld_type))
					{
						f *= 4;
					}
					fu += f;
				}

				// A head of MJTT_UNKNOWN adds nothing. A head that is both the round and the seat
				// wind adds 2 for each, 4 in all.
				GlobalDefines.MJ_TILE_TYPE head = head_tiles[0];
				if (head != GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN)
				{
					if ((GlobalDefines.MJGetTileFlag(head) & 4) != 0)
					{
						fu += 2;
					}
					if (head == CYakuUtilities.get_tile_from_wind(round_wind))
					{
						fu += 2;
					}
					if (head == CYakuUtilities.get_tile_from_wind(position_wind))
					{
						fu += 2;
					}
				}

				// Kanchan, penchan and tanki add 2. Ryanmen and shanpon add nothing.
				if ((ready & (0x04 | 0x08 | 0x10)) != 0)
				{
					fu += 2;
				}

				// 울은 핑후형 론
				if (fu == 20)
				{
					// Only an open ron with no set, head or wait fu reaches exactly 20 here, and
					// it is raised to 30.
					fu = 30;
				}
			}

			// Rounds up to the next 10. A closed ron with a plain closed pon and a kanchan wait
			// gives 30 + 4 + 2 = 36, which becomes 40.
			result.point.total_ceiling_point = (fu + 9) / 10 * 10;
		}

		/// <summary>
		/// Payments: ron - grade_alone from the discarder; tsumo - grade_leader from the dealer and
		/// grade_member from each other player (the dealer's own tsumo: grade_member from all).
		/// </summary>
		public void calculate_grade(MJ_YAKU_CHECK check, GlobalDefines.MJ_WIND position_wind)
		{
			yaku_jp_game_result_s result = m_game_result;
			// All three payments are cleared first, so a hand with no fan leaves all of them at 0.
			result.grade_leader = result.grade_member = result.grade_alone = 0;

			if (result.fan_sum <= 0)
			{
				return;
			}

			int basic;
			switch (CYakuUtilities.calc_game_result_type(result.fan_sum, result.point.total_ceiling_point))
			{
			case MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_MANKAN:		basic = 2000;	break;
			case MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_HANEMAN:		basic = 3000;	break;
			case MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_BAIMAN:		basic = 4000;	break;
			case MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_BAIMAN_X3:	basic = 6000;	break;
			case MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_YAKUMAN:		basic = 8000;	break;
			case MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_YAKUMAN_X2:	basic = 16000;	break;
			case MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_YAKUMAN_X3:	basic = 24000;	break;
			case MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_YAKUMAN_XX:	basic = 32000;	break;
			default:
				// Shifting by fan_sum + 2 multiplies the fu by 2 to the power fan + 2. For 30 fu
				// and 3 fan, 30 << 5 = 960, and the result is capped at the mangan base of 2000.
				basic = result.point.total_ceiling_point << (result.fan_sum + 2);
				if (basic > 2000)
				{
					basic = 2000;
				}
				break;
			}

			// The dealer is taken to be the player whose seat wind is east.
			bool dealer = (position_wind == GlobalDefines.MJ_WIND.MJW_TON);
			if (is_tsumo(check))
			{
				if (dealer)
				{
					// A dealer's tsumo pays double the base from every other player. With a base
					// of 960, that is 1920, rounded to 2000 each.
					result.grade_member = ceil100(basic * 2);
				}
				else
				{
					// A non-dealer tsumo with a base of 960: the dealer pays 1920, rounded to
					// 2000, and each other player pays 1000.
					result.grade_leader = ceil100(basic * 2);
					result.grade_member = ceil100(basic);
				}
			}
			else
			{
				// A ron pays four times the base, or six times for the dealer. With a base of 960,
				// that is 3840 → 3900, or 5760 → 5800 for the dealer.
				result.grade_alone = ceil100(basic * (dealer ? 6 : 4));
			}
		}

		private static int ceil100(int point)
		{
			// Rounds up to a multiple of 100. 3840 becomes 3900; 3800 stays 3800; 0 stays 0.
			return (point + 99) / 100 * 100;
		}
	}

	public partial class mj_yaku_jp_c
	{
		public enum MJ_YAKU_ETC_STATE
		{
			MJEF_NONE = 0,
			MJEF_FREDARKWAIT = 1,
			MJEF_YAKUMANBREAK = 2,
			/// <summary>
			/// Equals the two flags OR-ed together (1 | 2).
			/// </summary>
			MJEF_BOTH = 3,
		}

		private mj_info_game_s m_info_game = new mj_info_game_s();
		private mj_info_tile_s m_info_tile = new mj_info_tile_s();
		private mj_info_anal_s m_info_anal = new mj_info_anal_s();
		private mj_info_declare_s m_info_declare = new mj_info_declare_s();
		private mj_info_yaku_s m_info_yaku = new mj_info_yaku_s();
		private mj_info_dora_s m_info_dora = new mj_info_dora_s();
		private mj_yaku_sub_jp_c.mj_info_meld_s m_info_meld = new mj_yaku_sub_jp_c.mj_info_meld_s();
		private mj_yaku_result_jp_c m_result = new mj_yaku_result_jp_c();
		private mj_yaku_jp_desc_s m_desc = new mj_yaku_jp_desc_s();

		private List<mj_kuikae_s> m_kuikae_cont = new List<mj_kuikae_s>();
		private List<GlobalDefines.MJ_TILE_TYPE> m_discardable_tile_cont = new List<GlobalDefines.MJ_TILE_TYPE>();

		// check_composition / check_tenpai 작업용
		private List<mj_yaku_sub_jp_c.mj_info_meld_s> temp_meld_cont_for_check_comp = new List<mj_yaku_sub_jp_c.mj_info_meld_s>();
		private List<GlobalDefines.MJ_TILE_TYPE[]> temp_conts_for_check_comp = new List<GlobalDefines.MJ_TILE_TYPE[]>();
		private List<int> temp_tenpai_num_cont = new List<int>();

		public mj_yaku_jp_c()
		{
			// Starts closed. check_yaku_info later recomputes menzen from the opened meld counts.
			m_info_anal.menzen = true;

			// 원소 k는 3k 장 (몸통을 뺀 14, 11, 8, 5, 2 장)
			for (int k = 0; k <= 4; k++)
			{
				temp_conts_for_check_comp.Add(new GlobalDefines.MJ_TILE_TYPE[3 * k]);
			}
		}

		public mj_info_game_s get_info_game()		{ return m_info_game; }
		public mj_info_tile_s get_info_tile()		{ return m_info_tile; }
		public mj_info_anal_s get_info_anal()		{ return m_info_anal; }
		public mj_info_declare_s get_info_declare()	{ return m_info_declare; }
		public mj_info_yaku_s get_info_yaku()		{ return m_info_yaku; }
		public mj_info_dora_s get_info_dora()		{ return m_info_dora; }
		public mj_yaku_sub_jp_c.mj_info_meld_s get_info_meld()	{ return m_info_meld; }
		public mj_yaku_result_jp_c get_result()		{ return m_result; }

		public void startup_game(COptionRule.mj_option_rule_jp_desc_s option_rule)
		{
			m_info_game.option_rule = option_rule;
		}

		public void startup_jan(GlobalDefines.MJ_WIND round_wind)
		{
			m_info_game.round_wind = round_wind;
		}

		public void startup_guk(int repeat, GlobalDefines.MJ_WIND position_wind)
		{
			m_info_game.repeat = repeat;
			m_info_game.position_wind = position_wind;

			// Clears the previous hand's riichi state. A fresh riichi_tenpai object keeps the old
			// wait from carrying into the new hand.
			m_info_anal.riichi = MJ_YAKU_RIICHI.MJY_RIICHI_NONE;
			m_info_declare.tenpai_cont.Clear();
			m_info_declare.riichi_tenpai = new player_tenpai_s();
		}

		public void set_riichi(MJ_YAKU_RIICHI riichi)
		{
			m_info_anal.riichi = riichi;
		}

		public void set_menzen(bool menzen)
		{
			m_info_anal.menzen = menzen;
		}

		public void set_dora_tiles(List<GlobalDefines.MJ_TILE_TYPE> dora_tile_cont)
		{
			m_info_game.dora_tile_cont.Clear();
			// Copies the entries, so later changes to the caller's list do not reach this state.
			m_info_game.dora_tile_cont.AddRange(dora_tile_cont);
		}

		public void set_riichi_tenpai(player_tenpai_s riichi_tenpai)
		{
			// Stores the caller's object itself, not a copy. Callers that keep editing their
			// instance should pass a Clone.
			m_info_declare.riichi_tenpai = riichi_tenpai;
		}

		public player_tenpai_s get_riichi_tenpai()
		{
			return m_info_declare.riichi_tenpai;
		}

		/// <summary>
		/// Analyses the hand of desc and builds the yaku, the result, the offers and the
		/// discardable tiles.
		/// </summary>
		public void check(mj_yaku_jp_desc_s desc)
		{
			// Order matters: the offers and the discardable tiles are built after the yaku
			// analysis has filled the shared state.
			check_yaku_info(desc);
			build_declaration();
			build_discardable_tiles();
		}

		/// <summary>
		/// Only the yaku and the result of desc (no offers).
		/// </summary>
		public void check_yaku_info(mj_yaku_jp_desc_s desc)
		{
			// Keeps a reference to desc, so the caller's later changes to it are seen by this
			// object.
			m_desc = desc;

			m_info_game.check = desc.check;
			m_info_game.remain_tiles = desc.remain_tiles;
			m_info_game.all_kan_count = desc.all_kan_count;
			m_info_anal.ippatsu = desc.ippatsu;
			m_info_anal.passed_ron = desc.passed_ron;

			// A fresh meld record per call keeps counts from accumulating across hands. The opened
			// melds must be built before menzen is derived from their counts.
			m_info_meld = new mj_yaku_sub_jp_c.mj_info_meld_s();
			build_melds_opened(desc.meld_cont);
			// Any opened chi, pon or kan makes the hand open, overriding any earlier set_menzen
			// value.
			m_info_anal.menzen = (m_info_meld.chi_opened_count + m_info_meld.pon_opened_count + m_info_meld.kan_opened_count == 0);

			build_tiles(desc);
			// Reads the hand tiles that build_tiles has just written, so the two calls must keep
			// this order.
			check_composition(m_info_tile.hand_tile_cont.ToArray(), false);
			build_yaku();
		}

		/// <summary>
		/// Adds to meld_cont every split of the sorted closed tiles into sets.
		/// </summary>
		public void build_melds_closed(GlobalDefines.MJ_TILE_TYPE[] sorted_tiles, List<mj_yaku_sub_jp_c.mj_info_meld_s> meld_cont, bool find_only_one)
		{
			// meld_cont is appended to, not cleared. Recording the old count limits
			// InitFor_build_melds_closed_recursive to the entries added by this call.
			int first = meld_cont.Count;
			build_melds_closed_recursive(sorted_tiles, meld_cont, new mj_yaku_sub_jp_c.mj_info_meld_s(), find_only_one);
			for (int i = first; i < meld_cont.Count; i++)
			{
				meld_cont[i].InitFor_build_melds_closed_recursive();
			}
		}

		/// <summary>
		/// Each enable_* method returns true only when its offer list is non-empty.
		/// </summary>
		public bool enable_chi()	{ return m_info_declare.chi_cont.Count != 0; }
		public bool enable_pon()	{ return m_info_declare.pon_cont.Count != 0; }
		public bool enable_kan()	{ return m_info_declare.kan_cont.Count != 0; }
		public bool enable_riichi()	{ return m_info_declare.riichi_cont.Count != 0; }
		public bool enable_ron()	{ return m_info_declare.ron_cont.Count != 0; }
		public bool enable_tsumo()	{ return m_info_declare.thumo_cont.Count != 0; }
	}
}
