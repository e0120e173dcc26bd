/// <summary>
/// A player's record as the game server keeps it: the base score (GP, experience, grade, play
/// style, abnormal-end counters, yaku totals) with one statistics record per match length.
/// The records are classes and are filled in place.
/// </summary>
public class CPlayerInfo
{
	/// <summary>
	/// Sizes BaseScoreChannel.record, so every channel holds exactly this many separate _record
	/// objects, one per match length.
	/// </summary>
	private const int RECORD_NUM = 3;			// 0 quarter, 1 half, 2 east only
	/// <summary>
	/// Row count of rank_count. The second dimension of that grid is fixed at 4.
	/// </summary>
	private const int RANK_COUNT_ROWS = 4;
	/// <summary>
	/// Length of total_latest_rank, so that array holds this many byte entries.
	/// </summary>
	private const int LATEST_RANK_NUM = 10;

	/// <summary>
	/// Holds one statistics record per match length. The constructor fills every slot, so no entry
	/// is null once the channel exists.
	/// </summary>
	public class BaseScoreChannel
	{
		public class _record
		{
			/// <summary>
			/// Allocated per _record instance, so each match length has its own grid, zeroed by the
			/// allocation.
			/// </summary>
			public int[,] rank_count = new int[RANK_COUNT_ROWS, 4];
			public int consecutive_agari_count;
			public int disconnected_count;
			public int highest_consecutive_4nd_count;
			public int highest_consecutive_agari_count;
			public int highest_consecutive_cold_count;
			public int highest_consecutive_win_count;
			public int highest_dora_count;
			public int highest_game_point;
			public int highest_pan_count;
			public int highest_ron_lost_point;
			public int highest_won_point;
			public int highest_won_point_close;
			public int highest_won_point_open;
			public int highest_won_point_riichi;
			public int highest_yaku_count;
			public int total_allyaku_count;
			public int total_close_count;
			public int total_close_ron_lost_count;
			public int total_close_won_count;
			public int total_cold_lost_count;
			public int total_cold_won_count;
			public int total_decision_count;
			public int total_decision_time;
			public int total_dora_count;
			public int total_dora_red_count;
			public int total_game_count;
			public int total_game_got_point;
			public int total_game_lost_point;
			public int total_game_point;
			/// <summary>
			/// This field and total_meld_declare_count are long while the other totals are int, so
			/// they hold larger sums.
			/// </summary>
			public long total_gp_gain_amount;
			public int total_gp_gain_history_all;
			public int total_gp_gain_history_half;
			public int total_gp_gain_history_none;
			public int total_guk_count;
			public int total_meld_chance_count;
			public int total_meld_declare_chi_count;
			public long total_meld_declare_count;
			public int total_meld_declare_kan_close_count;
			public int total_meld_declare_kan_count;
			public int total_meld_declare_kan_late_count;
			public int total_meld_declare_pon_count;
			public int total_notend_ryuukyoku_count;
			public int total_open_count;
			public int total_open_ron_lost_count;
			public int total_pan_count;
			public int total_pao_daisahi_ron_count;
			public int total_pao_daisahi_tsumo_count;
			public int total_pao_daisanen_ron_count;
			public int total_pao_daisanen_tsumo_count;
			public int total_repeat_count;
			public int total_riich_count;
			public int total_riich_ippatsu_count;
			public int total_riich_ron_lost_count;
			public int total_riich_ron_won_count;
			public int total_riich_tsumo_won_count;
			public int total_ron_lost_count;
			public int total_ron_lost_ippatsu_count;
			public int total_ron_lost_point;
			public int total_ron_won_count;
			public int total_ryuguk_got_point;
			public int total_ryuguk_lost_point;
			public int total_ryuukyoku_count;
			public int total_splay_count_breakaway;
			public int total_splay_count_country;
			public int total_splay_count_level;
			public int total_splay_count_looser;
			public int total_splay_count_moo;
			public int total_splay_count_playstyle;
			public int total_splay_count_playstyle_upmost;
			public int total_splay_count_rank1;
			public int total_splay_count_rival;
			public int total_splay_count_vip;
			public int total_splay_count_winning_streak;
			public int total_tenpai_count;
			public int total_tsumo_won_count;
			public int total_uma_got_point;
			public int total_uma_lost_point;
			public int total_uradora_count;
			public int total_use_janggo_count;
			public int total_wait_time;
			public int total_won_3baiman_count;
			public int total_won_agari_count;
			public int total_won_baiman_count;
			public int total_won_haneman_count;
			public int total_won_mankan_count;
			public int total_won_point;
			public int total_won_point_close;
			public int total_won_point_close_count;
			public int total_won_point_open;
			public int total_won_point_open_count;
			public int total_won_point_riichi;
			public int total_won_point_riichi_count;
			public int total_won_yakuman_count;
		}

		/// <summary>
		/// RECORD_NUM separate instances, so writing one match length's statistics never changes
		/// another's.
		/// </summary>
		public _record[] record;

		public BaseScoreChannel()
		{
			record = new _record[RECORD_NUM];
			// Needed because a new reference array holds only nulls. Without this loop, any access
			// to record[i] fields would throw.
			for (int i = 0; i < record.Length; i++)
				record[i] = new _record();
		}
	}

	public class BaseScoreEx
	{
		public uint uid;
		public long gp;
		public int exp;
		public int grade;
		public int equiped_title_index;
		public int abnormalGameEnd;
		public int abnormalLogoutPoint;
		public int abnormalPaneltyFlag;
		public int reset_abnormalLogoutCount;
		public int reset_baseScoreCount;
		public int ps_offensive;
		public int ps_defensive;
		public int ps_tactical;
		/// <summary>
		/// Sized by MJYT_JAPAN_MAX, so a yaku type's value below that maximum can serve as an
		/// index.
		/// </summary>
		public int[] total_yaku_count = new int[(int)CYaku.MJ_YAKU_TYPE.MJYT_JAPAN_MAX];
		/// <summary>
		/// Fixed at LATEST_RANK_NUM byte slots, all zero until written.
		/// </summary>
		public byte[] total_latest_rank = new byte[LATEST_RANK_NUM];
		public int latest_yakuman_index;
		public long latest_yakuman_date;		// seconds since 1970-01-01
		/// <summary>
		/// Each BaseScoreEx builds its own channel, and with it three records of its own.
		/// </summary>
		public BaseScoreChannel baseScoreCh = new BaseScoreChannel();

		/// <summary>
		/// The parameter is unused and the body is empty. All state comes from the field
		/// initializers.
		/// </summary>
		public BaseScoreEx(int dummy)
		{
		}
	}

	public class mj_player_info_jp_s
	{
		/// <summary>
		/// A new BaseScoreEx per instance, so two player records never share score or statistics
		/// objects.
		/// </summary>
		public BaseScoreEx info = new BaseScoreEx(0);
		public byte record_id;
		public int win_cold_game_num;
		public int pre_ps_offensive;
		public int pre_ps_defensive;
		public int pre_ps_tactical;

		/// <summary>
		/// The parameter is unused. The nested info and all counters come from the field
		/// initializers.
		/// </summary>
		public mj_player_info_jp_s(int dummy)
		{
		}
	}
}
