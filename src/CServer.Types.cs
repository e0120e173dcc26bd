/*
 * Holds the shared data model of the mahjong server: table constants, the server state machine's
 * states, single-bit flag enums, and the per-player, per-winner and per-game records. mj_game_s
 * owns four mj_player_s and three mj_winner_s, all created in its constructor, along with the
 * 136-entry tile array and the admin command record. Its methods do the bookkeeping between
 * rounds: calc_guk advances the counters and the dealer seat, and the is_ methods read those
 * counters to decide repeats and the end of a round, a jan or the game. calc_rank orders seats by
 * score, and the yakidori and uma settlements move score between seats; uma reads the ranks, so
 * calc_rank must run before it. Flag fields are plain uints that paired helpers set by OR-ing in
 * an enum bit and test by masking.
 */
using UnityEngine;
using System.Collections;

public partial class CServer : MonoBehaviour {
	public const int TILE_NUM = 34;				// 벽 한 변의 타일 수 (136 / 4)
	public const int START_HAND_NUM = 13;
	/// <summary>
	/// Re-exports the nested class's value of 14, which is START_HAND_NUM plus one drawn tile, so
	/// outer code can use CServer.MJ_HAND_TILE_MAX.
	/// </summary>
	public const int MJ_HAND_TILE_MAX = mj_player_s.MJ_HAND_TILE_MAX;

	/// <summary>
	/// Members after MJSS_NONE take consecutive implicit values, so inserting a member shifts the
	/// value of every later one; is_last_guk branches on several of these states.
	/// </summary>
	public enum MJ_SERVER_STATE {
		MJSS_NONE = 0,
		MJSS_WAIT_FOR_PLAYERS,
		MJSS_WAIT_FOR_READY,
		MJSS_GAME_STARTUP,			// 게임 시작
		MJSS_JAN_STARTUP,			// 쟝 시작
		MJSS_GUK_STARTUP,			// 국 시작
		MJSS_GUK_CHEAT,				// 치트 등급 적용
		MJSS_GUK_SETUP,				// 국 설정
		MJSS_GUK_DEAL,				// 국 설정
		MJSS_GUK_DORA,				// 도라를 넘김
		MJSS_GUK_DORA_PUTDOWN,		// 도라를 까기
		MJSS_GUK_BOHWA,				// 보화 이펙트
		MJSS_GUK_DRAW,				// 타일 1개를 쥠
		MJSS_GUK_DRAWED,			// 쥔 타일을 보여줌
		MJSS_GUK_TSUMO,				// No강 및 쯔모 선언
		MJSS_GUK_KAN_CLOSE,			// 깡하기
		MJSS_GUK_KAN_LATE,			// 가깡하기
		MJSS_GUK_KANED,
		MJSS_GUK_RIICHI,
		MJSS_GUK_RIICHIED,
		MJSS_GUK_CHUNG,
		MJSS_GUK_SNATCHED,
		MJSS_GUK_DISCARD,			// 차례가 된 플레이어가 버림 패 선택을 함
		MJSS_GUK_DISCARDED,			// 버림
		MJSS_GUK_DECLARED,			// 뽑은 타일을 선언
		MJSS_GUK_RON,				// 론 선언
		MJSS_GUK_KAN,				// 깡한거 선언
		MJSS_GUK_PON,				// 뿡 선언
		MJSS_GUK_CHI,				// 치 선언
		MJSS_GUK_PASS,				// 패스 선언
		MJSS_GUK_TENPAI,			// 텐파이 종결 처리
		MJSS_GUK_RYUUKYOKU,			// 류쿄쿠 종결 처리
		MJSS_GUK_SCORE,				// 점수 정산
		MJSS_GUK_COLDGAME,			// 콜드 게임 조건을 만족
		MJSS_GUK_CLEANUP,			// 국 종결지점
		MJSS_JAN_CLEANUP,
		MJSS_GAME_CLEANUP,
		MJSS_GAME_END,
		// 튜토리얼 상태
		MJSS_TUTO_STARTUP,
		MJSS_TUTO_CHAPTER_SELECT,
		MJSS_TUTO_CHAPTER_STARTUP,
		MJSS_TUTO_SCENE_RESET,
		MJSS_TUTO_SCENE_STARTUP,
		MJSS_TUTO_ANSWER,
		MJSS_TUTO_SCENE_CLEANUP,
		MJSS_TUTO_CHAPTER_CLEANUP,
		MJSS_TUTO_CLEANUP
	};

	public enum MJ_SERVER_FLOW_FOR_DRAW {
		MJSF_FDR_NORMAL = 0,
		MJSF_FDR_KAN,
		MJSF_FDR_BOHWA
	};

	public partial class mj_admin_command_s {
		public bool[] send_player_info_on = new bool[4];
		public bool[] send_player_log_on = new bool[4];
		/// <summary>
		/// A nonzero entry is the tile that history_add forces into that seat's next draw.
		/// </summary>
		public GlobalDefines.MJ_TILE_TYPE[] tumo_tile_set = new GlobalDefines.MJ_TILE_TYPE[4];
	}

	public enum MJ_SERVER_PLAYER_TYPE {
		MJSPT_NORMAL = 0,
		MJSPT_OBSERVER,
		MJSPT_GM
	};

	/// <summary>
	/// Single-bit values, so several can be OR-ed into one uint and tested independently.
	/// </summary>
	public enum MJ_PLAYER_FLAG {
		MJPF_READY = 1 << 0,
		MJPF_RESPONSE = 1 << 1
	};

	/// <summary>
	/// Bits for player_wininfo_flag, set and tested through set_wininfo_flag and is_wininfo_flag;
	/// any new member must be a distinct bit below 1 &lt;&lt; 32 to fit the uint field.
	/// </summary>
	public enum MJ_PLAYER_WININFO_FLAG
	{
		MJ_PWF_RON_AGARY = 1 << 0,
		MJ_PWF_TSUMO_AGARY = 1 << 1,
		MJ_PWF_YAKUHAI = 1 << 2,
		MJ_PWF_WINDTILE = 1 << 3,
		MJ_PWF_3WONTILE = 1 << 4,
		MJ_PWF_NOSCOREWINDTILE1 = 1 << 5,
		MJ_PWF_NOSCOREWINDTILE2 = 1 << 6,
		MJ_PWF_HITEI = 1 << 7,
		MJ_PWF_IPPATSU = 1 << 9,
		MJ_PWF_1FAN = 1 << 11,
		MJ_PWF_8DORA = 1 << 12,
		MJ_PWF_KUJACK_CHUNGIL = 1 << 13,
		MJ_PWF_1WAIT_3DISCARDED = 1 << 14,
		MJ_PWF_YAKUMAN_BREAK = 1 << 15,
		MJ_PWF_FURYTEN_LUCKYAGARY = 1 << 16
	};

	/// <summary>
	/// Bits for player_check_flag, handled by set_player_check_flag and is_player_check_flag.
	/// </summary>
	public enum MJ_PLAYER_CHECK_FLAG {
		MJ_PCF_NONCONSECUTIVE_WIN = 1 << 0,
		MJ_PCF_WIN = 1 << 1,
		MJ_PCF_WIN2 = 1 << 2,
		MJ_PCF_NOSCORE = 1 << 6,
		MJ_PCF_DANPROTECTED = 1 << 7,
		MJ_PCF_BAIMAN_RON = 1 << 10,
		MJ_PCF_BAIMAN_TSUMO = 1 << 11
	}; 

	/// <summary>
	/// Bits for player_guk_flag, handled by set_player_guk_flag and is_player_guk_flag.
	/// </summary>
	public enum MJ_PLAYER_GUK_FLAG {
		MJ_PGF_WINNER = 1 << 1,
		MJ_PGF_RONLOST = 1 << 2,
		MJ_PGF_FIRST = 1 << 3,
		MJ_PGF_RIICHIZEROSCORE = 1 << 4,
		MJ_PGF_PON_WIND = 1 << 5,
		MJ_PGF_9J9PASS =1 << 12,
		MJ_PGF_DOUBLERIICHI = 1 << 13,
		MJ_PGF_4WINDRYUGUK = 1 << 14,
		MJ_PGF_5KANGRYUGUK = 1 << 15,
	};

	/// <summary>
	/// Bits for mj_game_s.game_check_flag, handled by set_game_check_flag and is_game_check_flag.
	/// </summary>
	public enum MJ_GAME_CHECK_FLAG {
		MJ_GCF_REMATCH = 1 << 0,
		MJ_GCF_REPEATE = 1 << 1,
		MJ_GCF_COLDGAME = 1 << 2,
		MJ_GCF_GUK_COUNTED = 1 << 3,
		MJ_GCF_DIFFURANCE_STYLE = 1 << 10,
		MJ_GCF_REPEAT5 = 1 << 11
	};

	/// <summary>
	/// Bits for mj_game_s.game_guk_flag, handled by set_game_guk_flag and is_game_guk_flag.
	/// </summary>
	public enum MJ_GAME_GUK_FLAG {
		MJ_GGF_NORMALRYUGUK = 1 << 1,
		MJ_GGF_AGARY = 1 << 2,
		MJ_GGF_4TENPAI = 1 << 3,
		MJ_GGF_4NOTEN = 1 << 4,
		MJ_GGF_4RIICHI = 1 << 5
	};

	public enum MJ_SERVER_EXP_CALC_TYPE {
		MJECT_NORMAL = 0,
		MJECT_INSURANCE
	};

	public enum MJ_TUTORIAL_ANSWER_TYPE {
		MJTA_PASS = 0,
		MJTA_GOOD,
		MJTA_GOOD1,
		MJTA_GOOD2,
		MJTA_GOOD3,
		MJTA_BAD,
		MJTA_BAD1,
		MJTA_BAD2,
		MJTA_BAD3,
		MJTA_GESTUREBAD
	};

	/// <summary>
	/// One seat's state for the whole game: identity, score and rank, hand and discard arrays of
	/// fixed size, per-round flags and tutorial scripting data. Array lengths are fixed at
	/// construction, so counts such as hand_count and discard_count say how many leading slots are
	/// in use.
	/// </summary>
	public class mj_player_s {
		public const int MJ_HAND_TILE_MAX = 14;
		public uint uid;
		public string nickName;
		public uint flag;
		public mj_player_state_s state;
		public MJ_SERVER_PLAYER_TYPE type;
		public bool init_flag;
		/// <summary>
		/// gp_variance, exp_variance and the booster fields hold per-game changes kept apart from
		/// the starting values.
		/// </summary>
		public int gp_start;
		public int gp_variance;
		public int booster_variance_gp;
		public int booster_variance_exp;
		public int pre_rank;
		/// <summary>
		/// rank is 1-based; calc_rank saves the old value in pre_rank before overwriting it, and
		/// calc_score_by_uma compares it with 1 and 2.
		/// </summary>
		public int rank;
		/// <summary>
		/// Changed directly by the yakidori and uma settlements in mj_game_s, which then affect the
		/// next calc_rank.
		/// </summary>
		public int score;
		public int score_variance;
		public GlobalDefines.MJ_WIND wind;
		public CYaku.MJ_YAKU_CHECK check;
		public bool lead;
		public bool no_other_declare;
		public int badai;
		public bool menzen_open;
		public int hand_count;
		public int discard_count;
		public sbyte riichi_wait_count;
		public int meld_count;
		public int kan_count;
		public int stolen_count;
		public GlobalDefines.MJ_PLAYER_DECLARE declare;
		public short declare_tile_count;
		public CYaku.MJ_YAKU_RIICHI riichi;
		public bool riiching;
		public int riichi_tile_discard_time;
		public bool passed_9tile9type;
		public bool passed_ron;
		public bool tenpai;
		public short tenpai_waiting_tile_count;
		public bool timeout_used;
		public int timeout_num;
		public MJ_SERVER_STATE timeout_state;
		public int voice_type;
		public int title_item_index;
		public int country;
		public bool used_booster_exp;
		public bool used_booster_gp_low;
		public bool used_booster_gp_middle;
		public bool used_booster_gp_high;
		public int exp_variance;
		public int exp_variance_preprotected;
		public int exp_gauge_num;
		public int tuto_draw_tile_count;
		public int tuto_draw_tile_draw_count;
		public int tuto_discard_tile_count;
		public int tuto_discard_tile_discard_count;
		public int tuto_declare_tile_count;
		public int tuto_declare_tile_declare_count;
		public uint player_check_flag;
		public uint player_guk_flag;
		public uint player_wininfo_flag;
		/// <summary>
		/// Cumulative record data; the settlements index its records with the game's record_id.
		/// </summary>
		public CPlayerInfo.mj_player_info_jp_s cash_data = new CPlayerInfo.mj_player_info_jp_s(0);
		public short[] hands = new short[14];
		public short[] discards = new short[34];
		public GlobalDefines.MJ_TILE_TYPE[] riichi_wait_tiles = new GlobalDefines.MJ_TILE_TYPE[14];
		public mj_player_meld_s[] melds = new mj_player_meld_s[4];
		public GlobalDefines.mj_tile_type_s[] declare_tiles = new GlobalDefines.mj_tile_type_s[14];
		public GlobalDefines.MJ_TILE_TYPE[] tenpai_waiting_tiles = new GlobalDefines.MJ_TILE_TYPE[14];
		public int[] hand_item_index = new int[10];  // 플레이어가 장착한 손패 아이템
		public GlobalDefines.mj_exp_gauge_s[] exp_gauge = new GlobalDefines.mj_exp_gauge_s[5];
		public GlobalDefines.MJ_TILE_TYPE[] tuto_draw_tiles = new GlobalDefines.MJ_TILE_TYPE[28];
		public GlobalDefines.MJ_TILE_TYPE[] tuto_discard_tiles = new GlobalDefines.MJ_TILE_TYPE[34];
		public CYaku.player_declare_s[] tuto_declares = new CYaku.player_declare_s[10];
		public title_system_s title_system = new title_system_s();

		/// <summary>
		/// Allocates every meld object so melds elements are never null, and fills the tutorial
		/// tile arrays with MJTT_UNKNOWN so unused slots do not read as the enum's zero value.
		/// </summary>
		public mj_player_s() {
			for (int i=0; i < 4; i++) {
				melds[i] = new mj_player_meld_s();
			}
			for (int i=0; i < 14; i++) {
				declare_tiles[i] = default(GlobalDefines.mj_tile_type_s);
			}
			for (int i=0; i < 5; i++) {
				exp_gauge[i] = default(GlobalDefines.mj_exp_gauge_s);
			}
			for (int i=0; i < 28; i++) {
				tuto_draw_tiles[i] = GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
			}
			for (int i=0; i < 34; i++) {
				tuto_discard_tiles[i] = GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
			}
			for (int i=0; i < 10; i++) {
				tuto_declares[i] = new CYaku.player_declare_s();
			}
		}

		/// <summary>
		/// Setting is cumulative; no method here clears a bit, so the field itself must be written
		/// to reset it.
		/// </summary>
		public void set_player_check_flag(MJ_PLAYER_CHECK_FLAG flag) {
			player_check_flag |= (uint)flag;
		}

		/// <summary>
		/// Returns true if any bit of the mask is set, which for a single-bit enum value means that
		/// flag is on.
		/// </summary>
		public bool is_player_check_flag(MJ_PLAYER_CHECK_FLAG flag) {
			return ((player_check_flag & (uint)flag) != 0) ? true : false;
		}

		public void set_player_guk_flag(MJ_PLAYER_GUK_FLAG flag) {
			player_guk_flag |= (uint)flag;
		}

		public bool is_player_guk_flag(MJ_PLAYER_GUK_FLAG flag) {
			return ((player_guk_flag & (uint)flag) != 0) ? true : false;
		}

		public void set_wininfo_flag(MJ_PLAYER_WININFO_FLAG flag) {
			player_wininfo_flag |= (uint)flag;
		}
		public bool is_wininfo_flag(MJ_PLAYER_WININFO_FLAG flag) {
			return ((player_wininfo_flag & (uint)flag) != 0) ? true : false;
		}

		/// <summary>
		/// Resets only state, type and init_flag; score, rank, hands and all flag fields keep their
		/// values.
		/// </summary>
		public void init() {
			state.reset();
			type = CServer.MJ_SERVER_PLAYER_TYPE.MJSPT_NORMAL;
			init_flag = false;
		}
	};

	/// <summary>
	/// Each title set is two 64-bit words, 128 bits in all; reset zeroes the current and the
	/// previous set.
	/// </summary>
	public class title_system_s {
		public ulong[] current_title = new ulong[2];
		public ulong[] pre_title = new ulong[2];
		
		public void reset() {
			current_title[0] = 0;
			current_title[1] = 0;
			pre_title[0] = 0;
			pre_title[1] = 0;
		}
	}

	/// <summary>
	/// Result of one winning hand; mj_game_s keeps three of these, and only the first
	/// player_winner_count entries describe the current round.
	/// </summary>
	public class mj_winner_s {
		public sbyte player_index;
		public GlobalDefines.MJ_WINNER_STATE winner_state;
		public int yaku_count;
		public int point;
		public int fan;
		public int grade_leader;
		public int grade_member;
		public int grade_alone;
		public sbyte player_pao;
		public GlobalDefines.mj_tile_type_s m_draw_tile;
		public short m_hand_tile_count;
		public int m_meld_count;
		public short m_uradora_count;
		public int m_total_dora_count_in_handtile;
		public int m_dora_count_in_handtile;
		public int m_kandora_count_in_handtile;
		public int m_reddora_count_in_handtile;
		public int m_uradora_count_in_handtile;
		public CYaku.yaku_jp_fan_s[] yakus = new CYaku.yaku_jp_fan_s[12];
		public GlobalDefines.mj_tile_type_s[] m_hand_tiles = new GlobalDefines.mj_tile_type_s[13];
		public GlobalDefines.mj_melds_type_s[] m_melds = new GlobalDefines.mj_melds_type_s[4];

		public mj_winner_s() {
			for (int i=0; i < 10; i++) {
				yakus[i] = new CYaku.yaku_jp_fan_s(0);
			}
			for (int i=0; i < 4; i++) {
				m_melds[i] = new GlobalDefines.mj_melds_type_s(0);
			}
		}
	}

	/// <summary>
	/// Whole-table state for one game. Seat-valued fields such as player_lead, player_turn and
	/// player_first_lead index players. jan counts completed halves from 0, and guk keeps rising
	/// across jans, so guk % 4 gives the round within the current jan.
	/// </summary>
	public class mj_game_s {
		public uint unique;
		public GlobalDefines.MJ_MATCH_PLAY_TYPE match_type;
		public GlobalDefines.MJ_GAME_TYPE game_type;
		public GlobalDefines.MJ_SPECIAL_PLAY special_play;
		public GlobalDefines.MJ_MATCH_RATE_TYPE gp_rate;
		public GlobalDefines.MJ_BADAI_TYPE badai_type;
		public sbyte dan_player_count;
		public int start_time;
		public int end_time;
		public uint master_uid;
		public int starting_score;
		public int jan;
		public int guk;
		/// <summary>
		/// repeat and score100 both rise on every round and drop to 0 when there are winners but
		/// the dealer is not among them; score1000 drops to 0 on any win.
		/// </summary>
		public int repeat;
		public int score100;
		public int score1000;
		public int player_count;
		public sbyte player_first_lead;
		public sbyte player_lead;
		public sbyte player_turn;
		public sbyte dice1;
		public sbyte dice2;
		public short broken;
		public short drawing;
		public short kan_drawing;
		public short declare_kan_tile;
		public short dora_count;
		/// <summary>
		/// Index into each player's cash_data records, used by both settlements.
		/// </summary>
		public byte record_id;
		public byte channel_id;
		public GlobalDefines.MJ_RYUUKOUKU_TYPE ryuukouku_type;
		/// <summary>
		/// Decides whether calc_guk keeps the same dealer and round number; is_repeat computes such
		/// a decision.
		/// </summary>
		public bool repeat_guk;
		public int player_winner_count;
		public sbyte player_loser;
		public int tenpai_count;
		public bool coldgame;
		public int his_total_ryuukouku_endtile_num;
		public bool tutorial_chapter_startup;
		public bool tutorial_correct_answer;
		public bool tutorial_chapter_clear;
		public sbyte tutorial_correct_answer_type;
		public bool tutorial_scene_startup_effect;
		public uint game_check_flag;
		public uint game_guk_flag;
		public mj_player_s[] players = new mj_player_s[4];
		public COptionRule.mj_option_rule_jp_desc_s option_rule = new COptionRule.mj_option_rule_jp_desc_s(0);
		/// <summary>
		/// 4 * TILE_NUM entries; history_add can overwrite one entry on a draw.
		/// </summary>
		public GlobalDefines.MJ_TILE_TYPE[] tiles = new GlobalDefines.MJ_TILE_TYPE[136];
		public mj_winner_s[] player_winner = new mj_winner_s[3];
		public mj_admin_command_s m_admin_command = new mj_admin_command_s();

		public mj_game_s() {
			for (int i=0; i < 4; i++) {
				players[i] = new mj_player_s();
			}
			for (int i=0; i < 3; i++) {
				player_winner[i] = new mj_winner_s();
			}
		}

		// 점수가 같으면 첫 친에 가까운 자리가 높은 등수
		public void calc_rank() {
			ArrayList ranking = new ArrayList();
			for (int i=0; i < 4; i++) {
				int seat_order = (i - player_first_lead + 4) % 4;
				mj_player_s player = players[i];
				ranking.Add(new CUtil.pair(player.score - seat_order, i));
			}
			ranking.Sort(new CUtil.pair.compare(false));
			int rank = 1;
			for (int i=0; i < 4; i++) {
				mj_player_s player = players[((CUtil.pair)ranking[i]).second];
				player.pre_rank = player.rank;
				player.rank = rank++;
			}
		}

		public void calc_latest_rank() {
		}

		/// <summary>
		/// Clears the whole output array, then marks every seat whose record shows zero tsumo and
		/// ron wins. Each marked seat pays the yakidori grade to each unmarked seat, so the totals
		/// stay balanced. Example with grade 10 and one marked seat: it loses 30 and the other
		/// three gain 10 each. With all four or none marked, no score moves. Ranks are recomputed
		/// only when the grade is nonzero. The array needs at least four elements.
		/// </summary>
		public void calc_score_by_yakidory(bool[] _yakidory) {
			for (int i=0; i < _yakidory.Length; i++) {
				_yakidory[i] = false;
			}
			if (option_rule.mj_optionrule_get_grade_of_yakidori() != 0) {
				for (int i=0; i < 4; i++) {
					mj_player_s player = players[i];
					if (player.cash_data.info.baseScoreCh.record[record_id].total_tsumo_won_count + player.cash_data.info.baseScoreCh.record[record_id].total_ron_won_count == 0) {
						_yakidory[i] = true;
					}
				}
				for (int loser=0; loser < 4; loser++) {
					if (_yakidory[loser]) {
						for (int winner=0; winner < 4; winner++) {
							if (loser != winner && !_yakidory[winner]) {
								players[loser].score -= option_rule.mj_optionrule_get_grade_of_yakidori();
								players[winner].score += option_rule.mj_optionrule_get_grade_of_yakidori();
							}
						}
					}
				}
				calc_rank();
			}
		}

		/// <summary>
		/// Relies on ranks already set by calc_rank and does not rerank afterwards. Third place
		/// pays the grade to second, and fourth pays twice the grade to first. Example with grade
		/// 5: fourth -10 and first +10, third -5 and second +5. Transfers are also added to the
		/// cumulative uma totals in each record, and _uma marks the two paying seats.
		/// </summary>
		public void calc_score_by_uma(bool[] _uma) {
			for (int i=0; i < _uma.Length; i++) {
				_uma[i] = false;
			}
			if (option_rule.mj_optionrule_get_grade_of_uma() != 0) {
				for (int i=0; i < 4; i++) {
					switch ((GlobalDefines.RANKING_TYPE)players[i].rank) {
					case GlobalDefines.RANKING_TYPE.RANKING_1ST:
					case GlobalDefines.RANKING_TYPE.RANKING_2ND:
						break;
					case GlobalDefines.RANKING_TYPE.RANKING_3RD:
						_uma[i] = true;
						for (int j=0; j < 4; j++) {
							if (j == i || players[j].rank != 2) {
								continue;
							}
							players[i].score -= option_rule.mj_optionrule_get_grade_of_uma();
							players[j].score += option_rule.mj_optionrule_get_grade_of_uma();
							players[i].cash_data.info.baseScoreCh.record[record_id].total_uma_lost_point += option_rule.mj_optionrule_get_grade_of_uma();
							players[j].cash_data.info.baseScoreCh.record[record_id].total_uma_got_point += option_rule.mj_optionrule_get_grade_of_uma();
						}
						break;
					case GlobalDefines.RANKING_TYPE.RANKING_4TH:
						_uma[i] = true;
						for (int j=0; j < 4; j++) {
							if (j == i || players[j].rank != 1) {
								continue;
							}
							players[i].score -= option_rule.mj_optionrule_get_grade_of_uma() * 2;
							players[j].score += option_rule.mj_optionrule_get_grade_of_uma() * 2;
							players[i].cash_data.info.baseScoreCh.record[record_id].total_uma_lost_point += option_rule.mj_optionrule_get_grade_of_uma() * 2;
							players[j].cash_data.info.baseScoreCh.record[record_id].total_uma_got_point += option_rule.mj_optionrule_get_grade_of_uma() * 2;
						}
						break;
					}
				}
			}
		}

		// 관리자가 지정한 쯔모 타일이 있으면 뽑을 타일을 바꿈
		public void history_add(sbyte player_index, GlobalDefines.MJ_TILE_HISTORY_TYPE type, short index1, short index2) {
			if (type == GlobalDefines.MJ_TILE_HISTORY_TYPE.DRAW && m_admin_command.tumo_tile_set[player_index] != 0) {
				tiles[index1] = m_admin_command.tumo_tile_set[player_index];
				m_admin_command.tumo_tile_set[player_index] = GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
			}
		}

		/// <summary>
		/// Call once per finished round, after repeat_guk holds this round's decision. On a round
		/// with no winners, repeat and score100 keep their increment. Example: dealer seat 1 wins
		/// while repeat is 0, giving repeat 1, score100 1 and score1000 0; with repeat_guk true,
		/// guk and player_lead stay the same. Otherwise the dealer moves to the next seat, wrapping
		/// from 3 to 0.
		/// </summary>
		public void calc_guk() {
			repeat++;
			score100++;
			if (player_winner_count > 0) {
				score1000 = 0;
				bool lead_won = false;
				for (int i=0; i < player_winner_count; i++) {
					if (player_winner[i].player_index == player_lead) {
						lead_won = true;
					}
				}
				if (!lead_won) {
					repeat = 0;
					score100 = 0;
				}
			}
			if (!repeat_guk) {
				guk++;
				player_lead++;
				if (player_lead >= 4) {
					player_lead = 0;
				}
			}
		}

		/// <summary>
		/// A zero game type means one jan, MJGT_HALF means two, and any other type means four.
		/// </summary>
		private int calc_jan_count(GlobalDefines.MJ_GAME_TYPE game_type) {
			return game_type == 0 ? 1 : game_type == GlobalDefines.MJ_GAME_TYPE.MJGT_HALF ? 2 : 4;
		}

		/// <summary>
		/// &amp;&amp; binds tighter than ||, so this is true on a cold game or when a non-repeated
		/// round leaves guk at a multiple of 4, as in guk 4 right after the fourth round of the
		/// first jan.
		/// </summary>
		public bool is_guk_end() {
			if (!repeat_guk && guk % 4 == 0 || coldgame) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Compared after jan has been advanced, so a two-jan game ends once jan reaches 2.
		/// </summary>
		public bool is_jan_end() {
			if (jan >= calc_jan_count(game_type) || coldgame) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Decides whether the dealer keeps the seat: with no draw, if the dealer is among the
		/// winners; on an exhausted wall, if the dealer is tenpai; on the nine-terminals abort, in
		/// every case. Any other draw type gives false. A dealer who would repeat does not if they
		/// are strictly above all three others in the final round of the last jan. Example: half
		/// game, jan 1, guk 7 gives 7 % 4 == 3, so it is the last round.
		/// </summary>
		public bool is_repeat() {
			bool repeat_lead = false;
			switch (ryuukouku_type) {
			case GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_NONE:
				for (int i=0; i < player_winner_count; i++) {
					if (player_lead == player_winner[i].player_index) {
						repeat_lead = true;
					}
				}
				break;
			case GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_END_TILE:
				if (players[player_lead].tenpai) {
					repeat_lead = true;
				}
				break;
			case GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_9TILE_9TYPE:
				repeat_lead = true;
				break;
			}
			if (repeat_lead) {
				// 마지막 국에서 친이 1등이면 연장하지 않음
				bool lead_top = true;
				// Walks the three other seats in order from the one after the dealer; a tie with
				// any of them cancels lead_top.
				for (int i = (player_lead + 1) % 4; i != player_lead; i = (i + 1) % 4) {
					if (players[player_lead].score <= players[i].score) {
						lead_top = false;
						break;
					}
				}
				if (lead_top) {
					if (game_type == 0 && jan == 0 && guk % 4 == 3) {
						repeat_lead = false;
					} else if (game_type == GlobalDefines.MJ_GAME_TYPE.MJGT_HALF && jan == 1 && guk % 4 == 3) {
						repeat_lead = false;
					} else if (game_type == GlobalDefines.MJ_GAME_TYPE.MJGT_FULL && jan == 3 && guk % 4 == 3) {
						repeat_lead = false;
					}
				}
			}
			return repeat_lead;
		}

		/// <summary>
		/// Cold games are always last. In the tenpai, draw and score states guk has not yet
		/// advanced, so guk + 1 is tested. Example: full game, jan 3, guk 15, no repeat gives 16 %
		/// 4 == 0 and 4 &gt;= 4, so true. In the cold-game and round-cleanup states only repeat_guk
		/// and the jan count decide. States not listed give false.
		/// </summary>
		public bool is_last_guk(MJ_SERVER_STATE state) {
			if (coldgame) {
				return true;
			}
			switch (state) {
			case MJ_SERVER_STATE.MJSS_GUK_TENPAI:
			case MJ_SERVER_STATE.MJSS_GUK_RYUUKYOKU:
			case MJ_SERVER_STATE.MJSS_GUK_SCORE:
				if (!repeat_guk && (guk + 1) % 4 == 0 && jan + 1 >= calc_jan_count(game_type)) {
					return true;
				}
				break;
			case MJ_SERVER_STATE.MJSS_GUK_COLDGAME:
			case MJ_SERVER_STATE.MJSS_GUK_CLEANUP:
				if (!repeat_guk && jan + 1 >= calc_jan_count(game_type)) {
					return true;
				}
				break;
			case MJ_SERVER_STATE.MJSS_JAN_CLEANUP:
			case MJ_SERVER_STATE.MJSS_GAME_CLEANUP:
				return true;
			}
			return false;
		}

		public void set_game_check_flag(MJ_GAME_CHECK_FLAG flag) {
			game_check_flag |= (uint)flag;
		}

		public bool is_game_check_flag(MJ_GAME_CHECK_FLAG flag) {
			return ((game_check_flag & (uint)flag) != 0) ? true : false;
		}

		public void set_game_guk_flag(MJ_GAME_GUK_FLAG flag) {
			game_guk_flag |= (uint)flag;
		}

		public bool is_game_guk_flag(MJ_GAME_GUK_FLAG flag) {
			return ((game_guk_flag & (uint)flag) != 0) ? true : false;
		}
	}

	/// <summary>
	/// Every member after SKILL_NONE has an explicit value, so reordering members leaves the
	/// numbers unchanged.
	/// </summary>
	public enum SKILL_TYPE {
		SKILL_NONE = 0,

		// 소모 아이템(지우개, 팅(타임아웃))
		SKILL_ERASER = 10010011,
		SKILL_TIMEOUT = 10020011,
		SKILL_TIMEOUT_FREE = 10020012,

		// 기간성 부스터 아이템
		SKILL_BOOSTER_EXP	= 103001,			// GP/EXP 부스터(경험치)
		SKILL_BOOSTER_GP_L	= 103002,			// GP/EXP 부스터(GP:소) 	
		SKILL_BOOSTER_GP_M	= 103003,			// GP/EXP 부스터(GP:중) 
		SKILL_BOOSTER_GP_H	= 103004,			// GP/EXP 부스터(GP:대) 

		// 기간성 보호 아이템
		SKILL_INSURANCE_EXP	= 104001,			// EXP 하락 보호 아이템

		// 주간성 GP&EXP 부스터 아이템
		SKILL_INSURANCE_RATE1_GP_LV1 = 104011,  // [주간성 GP&EXP 부스터 아이템][봄 시즌부터 사용] 30% 1단계 부스터
		SKILL_INSURANCE_RATE1_GP_LV2 = 104012,  // [주간성 GP&EXP 부스터 아이템][봄 시즌부터 사용] 30% 2단계 부스터
		SKILL_INSURANCE_RATE2_GP_LV1 = 104021,  // [주간성 GP&EXP 부스터 아이템][봄 시즌부터 사용] 50% 1단계 부스터
		SKILL_INSURANCE_RATE2_GP_LV2 = 104022,  // [주간성 GP&EXP 부스터 아이템][봄 시즌부터 사용] 50% 2단계 부스터
		SKILL_INSURANCE_RATE3_GP_LV1 = 104031,  // [주간성 GP&EXP 부스터 아이템][봄 시즌부터 사용] 70% 1단계 부스터
		SKILL_INSURANCE_RATE3_GP_LV2 = 104032,  // [주간성 GP&EXP 부스터 아이템][봄 시즌부터 사용] 70% 2단계 부스터

		// 기간성 기록 관련 아이템
		SKILL_REPLAY_DISK =	10030011,			// 기록 저장(유료)
		SKILL_REPLAY_DISK_FREE = 10030012,   	// 무료 녹화.(VIP star 회원)

		// 매너 아이템
		SKILL_SHOUT_CANDY	= 10040011,
		SKILL_CHANGE_NICKNAME = 10050011,  		// 닉네임 변경
	};

}
