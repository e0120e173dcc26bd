using UnityEngine;
using System;

public partial class CServer : MonoBehaviour {
	public static GlobalDefines.MJ_WIND windSelect = GlobalDefines.MJ_WIND.MJW_NONE;
	private bool OffTimeover = false;
    /// <summary>
    /// Static and readonly, so every instance shares one list; only the array reference is fixed,
    /// and its elements could still be reassigned.
    /// </summary>
    private static readonly CYaku.MJ_YAKU_TYPE[]
        yaku_effect = { // 우선순위 DESC
            CYaku.MJ_YAKU_TYPE.MJYT_JP_TENHOU,                // 천화
	        CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIHOU,                // 지화
	        CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUANKOU_X2,           // 사암각 단기
	        CYaku.MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU_X2,       // 국사무쌍 13면
	        CYaku.MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO_X2,      // 순정9연보등 (2012.11.24)
	        CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISHARIN,             // 대차륜 (2012.11.24)
	        CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISUUSHI,             // 대사희
	        CYaku.MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU,          // 국사무쌍
	        CYaku.MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO,         // 9연보등
	        CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUANKOU,              // 사암각
	        CYaku.MJ_YAKU_TYPE.MJYT_JP_RYUUIISOU,             // 녹일색
	        CYaku.MJ_YAKU_TYPE.MJYT_JP_CHINROUTOU,            // 청노두
	        CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISANGEN,             // 대삼원
	        CYaku.MJ_YAKU_TYPE.MJYT_JP_SHOUSUUSHI,            // 소사희
	        CYaku.MJ_YAKU_TYPE.MJYT_JP_TSUIISOU,              // 자일색
	        CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUKANTSU,             // 사깡쯔
	        CYaku.MJ_YAKU_TYPE.MJYT_JP_RENHOU                 // 인화
        };
    public bool GetOffTimeover() { return OffTimeover; }

    //###################################################//

    public mj_game_s m_game = new mj_game_s();
    /// <summary>
    /// Changed through SetState, which also runs the matching handler; StartUp assigns it directly,
    /// so no handler runs for that first state.
    /// </summary>
    public MJ_SERVER_STATE m_state = MJ_SERVER_STATE.MJSS_NONE;
    public sbyte m_declare_player_index = -1;

    private bool m_verbose = false;
	protected MJ_SERVER_STATE m_flaged_state = MJ_SERVER_STATE.MJSS_NONE;
	protected uint m_flaged_time = 0;
	protected uint m_limit_time = 0;
	/// <summary>
	/// Initial value 10000 ms, which is 10 seconds.
	/// </summary>
	protected uint m_lifetime = 10000;		// 타이틀로 강제 이동까지 대기 시간. (단위:ms)
	/// <summary>
	/// Chooses where OnStateGukDraw takes its tile from (the wall, or a kan replacement position)
	/// and where OnStateGukDora goes next; OnStateGukStartup and OnStateGukDrawed put it back to
	/// MJSF_FDR_NORMAL.
	/// </summary>
	public MJ_SERVER_FLOW_FOR_DRAW m_flow_for_draw = MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_NORMAL;
	public bool m_replay_mode = false;
	/// <summary>
	/// OnStateGameStartup sets this to false as soon as a game starts.
	/// </summary>
	public bool m_purge_enable = true;

    /// <summary>
    /// These three references are resolved once in Awake and are used without null checks
    /// afterwards.
    /// </summary>
    private CSocketGame				m_scpSocketGame;
    private CGlobal					m_scpGlobal;
	private CGame				    m_scpGame;

	/// <summary>
	/// -1 means no override; any other value replaces the random game seed in OnStateGameStartup,
	/// so a game can be repeated with a fixed shuffle.
	/// </summary>
	private int _DEBUG_RANDOM_SEED = -1;
	
	private void Awake() {
		
		this.name = "VirtualServer";

        // Fills four player slots, so m_game.players must already have at least four elements; the
        // rest of the class indexes seats 0 to 3 directly.
        for (int i = 0; i < 4; i++)
        {
            m_game.players[i] = new mj_player_s();
        }

		// GameObject.Find returns null when no active object has that name, and the GetComponent
		// call on the next line would then throw, so both scene objects must exist before this
		// component wakes.
		GameObject objOBJ = GameObject.Find("GlobalObject");
        m_scpSocketGame = (CSocketGame)objOBJ.GetComponent(typeof(CSocketGame));
		m_scpGlobal = (CGlobal)objOBJ.GetComponent(typeof(CGlobal));
		
		GameObject objGame = GameObject.Find("Game");
        m_scpGame = (CGame)objGame.GetComponent(typeof(CGame));
	}

	/// <summary>
	/// Sets only the match type, default rules and game type, and then marks the server as waiting
	/// for players; the first packet goes out only when a later SetState call starts a handler.
	/// </summary>
	public void StartUp(GlobalDefines.MJ_MATCH_PLAY_TYPE match_type) {
		CUtil.Log ("Virtual Server StartUp!!");

        m_game.match_type = match_type;
        m_game.option_rule.set_default_value(m_game.match_type);
        // Only the rule value MJGT_QUARTER picks the quarter game; every other value, including an
        // unset one, falls back to MJGT_HALF.
        if (m_game.option_rule.rule[(int)COptionRule.MJ_OPTION_RULE_JP_TYPE.MJOR_MATCH_PLAY_MODE] == (int)GlobalDefines.MJ_GAME_TYPE.MJGT_QUARTER)
		{
            m_game.game_type = GlobalDefines.MJ_GAME_TYPE.MJGT_QUARTER;
		}
		else
		{
            m_game.game_type = GlobalDefines.MJ_GAME_TYPE.MJGT_HALF;
		}
		
		m_state = MJ_SERVER_STATE.MJSS_WAIT_FOR_PLAYERS;
	}

    private bool is_this_tutorial_server()
    {
        return m_game.match_type == GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_TUTORIAL;
    }

    /// <summary>
    /// The uid argument is not read, so every packet goes into the same socket queue whether the
    /// caller passes 0 or a player uid; only the packet's own IsSync flag changes how it is queued.
    /// </summary>
    public void SendPacketToClient(uint uid, CPacket.mj_packet_base_c packet)
    {
        m_scpSocketGame.PushPacket(packet.IsSync(), packet);
    }

	/// <summary>
	/// The handlers below often call SetState themselves, so one call can run several transitions
	/// nested on the stack, and m_state afterwards holds the last state reached. Only the riichi
	/// and discard handlers receive the packet argument.
	/// </summary>
	public void SetState(MJ_SERVER_STATE state, object packet = null) {
		this.m_state = state;

		CUtil.Log("# VIRTUAL SERVER # SERVER STATE " + state);
		
		switch (this.m_state) {
        // MJSS_NONE and MJSS_WAIT_FOR_PLAYERS only log; they have no handler.
        case MJ_SERVER_STATE.MJSS_NONE:
            break;
		case MJ_SERVER_STATE.MJSS_WAIT_FOR_PLAYERS:
			break;
		case MJ_SERVER_STATE.MJSS_WAIT_FOR_READY:
			OnStateWaitForReady();
          	break;
		case MJ_SERVER_STATE.MJSS_GAME_STARTUP:
			OnStateGameStartup();
			break;
		case MJ_SERVER_STATE.MJSS_JAN_STARTUP:
			OnStateJanStartup();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_STARTUP:
			OnStateGukStartup();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_CHEAT:
			OnStateGukCheat();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_SETUP:
			OnStateGukSetup();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_DEAL:
			OnStateGukDeal();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_DORA:
			OnStateGukDora();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_DRAW:
			this.OnStateGukDraw();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_DRAWED:
            this.OnStateGukDrawed();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_TSUMO:
			OnStateGukTsumo();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_KAN_CLOSE:
			OnStateGukKanClose();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_KAN_LATE:
			OnStateGukKanLate();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_KANED:
			OnStateGukKaned(); 
			break;
		case MJ_SERVER_STATE.MJSS_GUK_RIICHI:
			OnStateGukRiichi(packet);
			break;
		case MJ_SERVER_STATE.MJSS_GUK_RIICHIED:
			OnStateGukRiichied();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_SNATCHED:
			OnStateGukSnatched();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_DISCARD:
			OnStateGukDiscard(packet);
			break;
		case MJ_SERVER_STATE.MJSS_GUK_DISCARDED:
			OnStateGukDiscarded();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_DECLARED:
			OnStateGukDeclared();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_RON:
			OnStateGukRon();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_KAN:
			OnStateGukKan();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_PON:
			OnStateGukPon();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_CHI:
			OnStateGukChi();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_PASS:
			OnStateGukPass();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_TENPAI:
			OnStateGukTenpai();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_RYUUKYOKU:
			OnStateGukRyuukyoku();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_SCORE:
			OnStateGukScore();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_COLDGAME:
			OnStateGukColdGame();
			break;
		case MJ_SERVER_STATE.MJSS_GUK_CLEANUP:
			OnStateGukCleanUp();
			break;
		case MJ_SERVER_STATE.MJSS_JAN_CLEANUP:
			OnStateJanCleanUp();
			break;
		case MJ_SERVER_STATE.MJSS_GAME_CLEANUP:
			OnStateGameCleanUp();
			break;
		case MJ_SERVER_STATE.MJSS_GAME_END:
			OnStateGameEnd();
			break;

        case MJ_SERVER_STATE.MJSS_TUTO_STARTUP: OnStateTutoStartUp(); break;
        case MJ_SERVER_STATE.MJSS_TUTO_CHAPTER_SELECT: OnStateTutoChapterSelect(); break;
        case MJ_SERVER_STATE.MJSS_TUTO_CHAPTER_STARTUP: OnStateTutoChapterStartUp(); break;
        case MJ_SERVER_STATE.MJSS_TUTO_SCENE_RESET: OnStateTutoSceneReset(); break;
        case MJ_SERVER_STATE.MJSS_TUTO_SCENE_STARTUP: OnStateTutoSceneStartUp(); break;
	    case MJ_SERVER_STATE.MJSS_TUTO_ANSWER: OnStateTutoAnswer(); break;
        case MJ_SERVER_STATE.MJSS_TUTO_SCENE_CLEANUP: OnStateTutoSceneCleanUp(); break;
        case MJ_SERVER_STATE.MJSS_TUTO_CHAPTER_CLEANUP: OnStateTutoChapterCleanUp(); break;
        case MJ_SERVER_STATE.MJSS_TUTO_CLEANUP: OnStateTutoCleaup(); break;

        default:
			break;
		}
	}

    #region STATE
	
	/// <summary>
	/// Clears the response and ready flags through uid 0 and sends the ready packet. It calls no
	/// next state, so the flow stops here until another SetState call arrives.
	/// </summary>
	void OnStateWaitForReady() {
        PlayerFlagClear(0, MJ_PLAYER_FLAG.MJPF_RESPONSE);
        PlayerFlagClear(0, MJ_PLAYER_FLAG.MJPF_READY);

        CPacket.pk_ready_c ready_packet = new CPacket.pk_ready_c();
        SendPacketToClient(0, ready_packet);
    }
	
	void OnStateGameStartup() {

		// Set before any other setup work, so it is already false for the whole game.
		m_purge_enable = false;

        // determine rule
        m_game.starting_score = m_game.option_rule.get_grade(COptionRule.MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_START);
        int red_tile_num = m_game.option_rule.get_num_of_redtile();
        // Only 0, 3 or 4 red tiles pick a tile table; any other count leaves m_game.tiles exactly
        // as it was before.
        if (red_tile_num == 0)
        {
            for (int i = 0; i < m_game.tiles.Length; i++)
            {
                m_game.tiles[i] = GlobalDefines.g_tile_setup_default[i];
            }
        }
        else if (red_tile_num == 3)
        {
            for (int i = 0; i < m_game.tiles.Length; i++)
            {
                m_game.tiles[i] = GlobalDefines.g_tile_setup_red3[i];
            }
        }
        else if (red_tile_num == 4)
        {
            for (int i = 0; i < m_game.tiles.Length; i++)
            {
                m_game.tiles[i] = GlobalDefines.g_tile_setup_red4[i];
            }
        }

        // setup properties
        m_game.start_time = (int)Time.realtimeSinceStartup * 1000;
        m_game.special_play = GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_NORMAL;
        m_game.jan = 0;
        m_game.guk = 0;
        m_game.repeat = 0;
        m_game.score100 = 0;
        m_game.score1000 = 0;

        m_game.player_lead = 0;
        m_game.player_turn = 0;

        m_game.record_id = 0;

        m_game.game_check_flag = 0;

        m_game.his_total_ryuukouku_endtile_num = 0;

        // The seed is drawn from RandFuncs before RandFuncs is reseeded below, so it comes from
        // the previous generator state.
        m_game.unique = (uint)RandFuncs.RndRange (0, int.MaxValue);
		
		#region test fake random

		// debug for random seed
		if (_DEBUG_RANDOM_SEED != -1)
			m_game.unique = (uint)_DEBUG_RANDOM_SEED;
		
		CUtil.Log("% game_random_seed : " + m_game.unique + " %");
		// The shuffle, dice and seat draws that follow all use this reseeded generator, and the
		// same value is stored in m_GameSeed so the game can be traced back to it.
		RandFuncs.Seed = (int)m_game.unique;
		
		#endregion
		
        m_scpGlobal.m_GameSeed = m_game.unique;

        // random choice player's position
		int[] player_positions = new int[4];
		
		// Builds a random order of the four seats. Despite its name, overlap stays true only when
		// n is not yet in the list, and only then is n appended. Repeated picks are thrown away
		// and drawn again, so the loop runs until all four values appear. Example: picks 2, 2, 0,
		// 3, 2, 1 give [2, 0, 3, 1].
		player_positions[0] = RandFuncs.RndRange (0, 4);
		int position_count = 1;
		int n;
		bool overlap = false;
		while (position_count < player_positions.Length)
		{
			n = RandFuncs.RndRange (0, 4);
			overlap = true;
			for(int j = 0; j < position_count; j++)
			{
				if(player_positions[j] == n)
				{
					overlap = false;
					break;
				}
			}
			
			if(overlap == true)
			{
				player_positions[position_count] = n;
				position_count++;
				overlap = false;
			}
		}
		
		// All uids are copied out first and written back in a second loop, because swapping in
		// place would overwrite uids that have not been read yet. With [2, 0, 3, 1], seat 0 gets
		// the old uid of seat 2 and seat 1 gets that of seat 0. Only uid moves; every other player
		// field stays with its seat.
		uint[] user_uids = new uint[4];
		
		for(int i = 0; i < 4; i++)
		{
			user_uids[i] = m_game.players[player_positions[i]].uid;
		}
		
		for(int i = 0; i < 4; i++)
		{
			mj_player_s player = m_game.players[i];
			player.uid = user_uids[i];
		}

        m_game.player_first_lead = get_player_lead();
        m_game.player_lead = m_game.player_first_lead;

        switch (m_game.match_type)
        {   // record_id 조합은 중요하지 않으므로 판별하기 쉽도록 설정한다.
            // MJMPT_MAIN_HALF and MJMPT_FRIEND_HALF give record_id 1, and every other match type
            // gives 0.
            case GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_HALF: case GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_HALF: m_game.record_id = 1; break;
            default: m_game.record_id = 0; break;
        }

        switch (m_game.gp_rate)
        {
            // Only rate levels 2 to 5 use channel 1; level 1 and any other value use channel 0.
            case GlobalDefines.MJ_MATCH_RATE_TYPE.MJMRT_RATE_LV1: m_game.channel_id = 0; break;
            case GlobalDefines.MJ_MATCH_RATE_TYPE.MJMRT_RATE_LV2: case GlobalDefines.MJ_MATCH_RATE_TYPE.MJMRT_RATE_LV3: case GlobalDefines.MJ_MATCH_RATE_TYPE.MJMRT_RATE_LV4: case GlobalDefines.MJ_MATCH_RATE_TYPE.MJMRT_RATE_LV5: m_game.channel_id = 1; break;
            default: m_game.channel_id = 0; break;
        }

        // setup player's properties
        for (int i = 0; i < 4; i++)
        {
            mj_player_s player = m_game.players[i];
            // Every seat starts named CPU plus its index; only the seat whose uid matches the
            // local player's uid gets a real name, using the profile data if logged in and the
            // name Player if not.
            player.nickName = "CPU" + i;
            if (m_scpGame.GetMyUID() == player.uid)
            {
                if (m_scpGlobal.IsLogIn())
                {
                    player.nickName = m_scpGlobal.m_strNickname;
                    player.country = m_scpGlobal.m_cMessageInfo.country;
                    player.cash_data.info = m_scpGlobal.m_sBaseScoreEx;
                }
                else
                {
                    player.nickName = "Player";
                }
            }
        
            // Every seat starts with rank 1 and the same starting score; real ranks come later
            // from calc_rank in OnStateGukStartup.
            player.rank = 1;
            player.score = m_game.starting_score;
            player.gp_variance = 0;
            player.menzen_open = false;
        }

        m_game.special_play = GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_NORMAL;

        m_game.dan_player_count = 0;

        // make message and send packet
        CPacket.pk_game_startup_jp_c game_startup = new CPacket.pk_game_startup_jp_c();

        game_startup.m_match_type = (sbyte)m_game.match_type;
        game_startup.m_game_type = (sbyte)m_game.game_type;
        game_startup.m_special_play = (sbyte)m_game.special_play;
        game_startup.m_starting_score = m_game.starting_score;
        game_startup.m_player_lead = m_game.player_lead;
        game_startup.m_master_uid = m_game.master_uid;
        game_startup.m_option_rule = m_game.option_rule;
        // These names are just indexes 0 to 3 for the four finishing places in rank_count.
        int rank_1 = 0, rank_2 = 1, rank_3 = 2, rank_4 = 3;
        for (int i = 0; i < 4; i++)
        {
            mj_player_s player = m_game.players[i];
            game_startup.m_players[i].uid = player.uid;
            char[] nickName = player.nickName.ToCharArray();
            // A C# char takes two bytes, so Length * 2 is the byte count; Buffer.BlockCopy throws
            // if the target nickName buffer is shorter than that.
            Buffer.BlockCopy(nickName, 0, game_startup.m_players[i].nickName, 0, nickName.Length * 2);
            game_startup.m_players[i].ps_info.offensive = player.cash_data.pre_ps_offensive;
            game_startup.m_players[i].ps_info.defensive = player.cash_data.pre_ps_defensive;
            game_startup.m_players[i].ps_info.tactical = player.cash_data.pre_ps_tactical;

            CPlayerInfo.mj_player_info_jp_s player_info = get_player_info(player.uid);

            // Set to zero first because the loop below only adds to these totals.
            game_startup.m_players[i].rank_count[rank_1] = 0;
            game_startup.m_players[i].rank_count[rank_2] = 0;
            game_startup.m_players[i].rank_count[rank_3] = 0;
            game_startup.m_players[i].rank_count[rank_4] = 0;


            CPlayerInfo.BaseScoreChannel bsc = player_info.info.baseScoreCh;
            // For each record, adds up column r of the 4-by-4 rank_count over all four rows k,
            // then adds that to the packet. Example: two records whose place-1 columns total 3 and
            // 5 give rank_count[0] = 8.
            for (int j = 0; j < bsc.record.Length; j++)
            {
                CPlayerInfo.BaseScoreChannel._record rd = bsc.record[j];
                int[] rank_row_sum = new int[4];
                for (int k = 0; k < 4; k++)
                {
                    rank_row_sum[rank_1] += rd.rank_count[k, rank_1];
                    rank_row_sum[rank_2] += rd.rank_count[k, rank_2];
                    rank_row_sum[rank_3] += rd.rank_count[k, rank_3];
                    rank_row_sum[rank_4] += rd.rank_count[k, rank_4];
                }

                game_startup.m_players[i].rank_count[rank_1] += rank_row_sum[rank_1];
                game_startup.m_players[i].rank_count[rank_2] += rank_row_sum[rank_2];
                game_startup.m_players[i].rank_count[rank_3] += rank_row_sum[rank_3];
                game_startup.m_players[i].rank_count[rank_4] += rank_row_sum[rank_4];
            }

            game_startup.m_players[i].grade = player_info.info.grade;
            game_startup.m_players[i].title_item_index = player_info.info.equiped_title_index;
            game_startup.m_players[i].country = (short)player.country;
        }

        // The startup packet is queued before the jan startup packet that the next state sends, so
        // the client gets them in that order.
        SendPacketToClient(0, game_startup);

        SetState (MJ_SERVER_STATE.MJSS_JAN_STARTUP, null);
	}
	
	/// <summary>
	/// Sends the current jan number and moves straight on to the guk startup.
	/// </summary>
	void OnStateJanStartup() {
        // make message and send packet
        CPacket.pk_jan_startup_c jan_startup = new CPacket.pk_jan_startup_c();

        jan_startup.m_jan = m_game.jan;

        SendPacketToClient(0, jan_startup);

        SetState (MJ_SERVER_STATE.MJSS_GUK_STARTUP, null);
	}
	
	void OnStateGukStartup() {
        // The lead player always takes the first turn of a guk.
        m_game.player_turn = m_game.player_lead;

        // setup player's properties
        for (int i = 0; i < 4; i++)
        {
            mj_player_s player = m_game.players[i];
            player.check = CYaku.MJ_YAKU_CHECK.MJY_CHECK_NONE;
            // Gives the lead seat wind value 0 and counts up from there in seat order. The +4
            // keeps the left side non-negative, since C# % keeps the sign of the left operand.
            // Example: with lead 2, seats 2, 3, 0, 1 get 0, 1, 2, 3.
            player.wind = (GlobalDefines.MJ_WIND)((i - m_game.player_lead + 4) % 4);
            player.lead = (i == m_game.player_lead);
            player.no_other_declare = true;
            player.hand_count = 0;
            player.discard_count = 0;
            player.riichi_wait_count = 0;
            player.meld_count = 0;
            player.kan_count = 0;
            player.stolen_count = 0;
            player.riichi = CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE;
            player.riiching = false;
            player.tenpai = false;
            player.passed_ron = false;
            player.menzen_open = false;
            player.riichi_tile_discard_time = -1;
            player.timeout_used = false;
            player.passed_9tile9type = false;

			player.player_guk_flag = 0;
			player.player_wininfo_flag = 0;
        }

        m_game.game_guk_flag = 0;

        // Shuffle Tiles
        CUtil.ShuffleTile(m_game.tiles);

        // Roll dice
        m_game.dice1 = (sbyte)RandFuncs.RndRange(1, 7);
        m_game.dice2 = (sbyte)RandFuncs.RndRange(1, 7);

        sbyte dice_sum = (sbyte)(m_game.dice1 + m_game.dice2);

		// The +16 keeps the left side non-negative for any lead from 0 to 3 and dice sums up to
		// 12. Example: dice 3 and 4 (sum 7) with lead 1 give (8 % 4) = 0, so broken = 0 * TILE_NUM
		// + 14 = 14. Every later wall draw reads position (broken + drawing) % 136.
		m_game.broken = (Int16)(((-dice_sum - m_game.player_lead + 16) % 4) * TILE_NUM + (dice_sum * 2));

        m_game.drawing = 0;
        m_game.dora_count = 0;
        m_game.kan_drawing = 0;

        m_game.declare_kan_tile = -1;

        m_game.ryuukouku_type = GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_NONE;
        m_game.repeat_guk = false;

        m_game.player_winner_count = 0;
        // Each winner slot is cleared and its player_index set to -1, with pao -1 as well;
        // player_loser gets -1 too.
        for (sbyte i = 0; i < m_game.player_winner.Length; i++)
        {
            m_game.player_winner[i].player_index = -1;
            m_game.player_winner[i].fan = 0;
            m_game.player_winner[i].grade_alone = 0;
            m_game.player_winner[i].grade_leader = 0;
            m_game.player_winner[i].grade_member = 0;
            m_game.player_winner[i].point = 0;
            m_game.player_winner[i].yaku_count = 0;
            m_game.player_winner[i].m_uradora_count = 0;
			m_game.player_winner[i].player_pao = -1;
        }
        m_game.player_loser = -1;

        m_game.tenpai_count = 0;

		m_flow_for_draw = MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_NORMAL;

        // make message and send packet
        CPacket.pk_guk_startup_jp_c guk_startup = new CPacket.pk_guk_startup_jp_c();

        guk_startup.m_player_lead = m_game.player_lead;
        guk_startup.m_guk = (Int16)(m_game.guk);
        guk_startup.m_jan = (Int16)(m_game.jan);
        guk_startup.m_repeat = m_game.repeat;
        guk_startup.m_score100 = m_game.score100;
        guk_startup.m_score1000 = m_game.score1000;

        m_game.coldgame = false;
        // The FIRST guk flag is given only to the lead player.
        m_game.players[m_game.player_lead].set_player_guk_flag(MJ_PLAYER_GUK_FLAG.MJ_PGF_FIRST);

        // Ranks are worked out from the current scores before they are copied into the startup
        // packet.
        m_game.calc_rank();

        for (int i = 0; i < 4; i++)
        {
            mj_player_s player = m_game.players[i];
            guk_startup.m_players[i].wind = (sbyte)player.wind;
            guk_startup.m_players[i].rank = player.rank;
            guk_startup.m_players[i].score = player.score;
        }

        SendPacketToClient (0, guk_startup);

		// Users who may cheat go through MJSS_GUK_CHEAT, which waits for a reply; all others go
		// straight to setup and the deal.
		if (m_scpGlobal.IsCheatableUser ()) {
				
			SetState (MJ_SERVER_STATE.MJSS_GUK_CHEAT, null);
		}
		else
			SetState (MJ_SERVER_STATE.MJSS_GUK_SETUP, null);
	}
	
	/// <summary>
	/// Builds a bare packet from raw command values, sets the response flag through uid 0, clears
	/// it for the local player's uid and sends it. No next state is set, so the deal waits until a
	/// reply leads to another SetState call.
	/// </summary>
	void OnStateGukCheat() {
		
		  CPacket.mj_packet_base_c packet = new CPacket.mj_packet_base_c();
		  packet.game_cmd = 864;
	      packet.game_cmdtype = 1;
			
		  PlayerFlagSet (0, MJ_PLAYER_FLAG.MJPF_RESPONSE);
	      PlayerFlagClear (m_scpGame.GetMyUID (), MJ_PLAYER_FLAG.MJPF_RESPONSE);
			
	      SendPacketToClient (m_scpGame.GetMyUID (), packet);
	}
	
	/// <summary>
	/// Sends the dice rolled in OnStateGukStartup and then starts the deal.
	/// </summary>
	void OnStateGukSetup() {
        CPacket.pk_guk_setup_c guk_setup = new CPacket.pk_guk_setup_c();
        guk_setup.m_dice1 = m_game.dice1;
        guk_setup.m_dice2 = m_game.dice2;

        SendPacketToClient(0, guk_setup);
		
		SetState (MJ_SERVER_STATE.MJSS_GUK_DEAL, null);
	}
	
	void OnStateGukDeal()
	{
		CPacket.pk_guk_deal_c[] guk_deal = new CPacket.pk_guk_deal_c[4];
		for (int i = 0; i < 4; ++i)
		{
			guk_deal[i] = new CPacket.pk_guk_deal_c();
            guk_deal[i].m_player_lead = m_game.player_lead;

            guk_deal[i].m_broken = m_game.broken;

			guk_deal[i].m_dealt_count = 0;
		}

        // Tutorials always deal from the start of the wall, because drawing is reset to 0 there.
        if (is_this_tutorial_server())
        {   // tutorial 2011에는 손패에 특별한 타일을 기대하지 않으므로 일관성을 위해
            // 드로잉 위치를 일관되게 유지한다.
            m_game.drawing = 0;
        }

		// deal
		for (int i = 0; i <= 3; ++i)
		{
			// Seats are dealt starting from the lead and going around in seat order. Each of the
			// four rounds gives a seat up to four tiles, and dealing stops at START_HAND_NUM, so
			// four rounds can give at most 16 tiles. A tile's position wraps modulo 136 from
			// broken.
			for (int p = 0; p < 4; ++p)
			{
				sbyte player_index = (sbyte)((m_game.player_lead + p) % 4);
				mj_player_s player = m_game.players[player_index];
				CPacket.pk_guk_deal_c deal = guk_deal[player_index];

				for (int j = 0; j < 4 && deal.m_dealt_count < START_HAND_NUM; ++j)
				{
					Int16 drawIdx = (Int16)((m_game.broken + m_game.drawing) % 136);

					deal.m_dealts[deal.m_dealt_count].index = drawIdx;
                    deal.m_dealts[deal.m_dealt_count].type = (sbyte)m_game.tiles[drawIdx];
					++deal.m_dealt_count;
					++m_game.drawing;

                    // In a tutorial the packets still list the tiles, but the server's own hands
                    // are not filled, so hand_count stays 0.
                    if (!is_this_tutorial_server())
                    {
                        player.hands[player.hand_count++] = drawIdx;
                    }
				}
			}
		}

		for (int i = 0; i < 4; ++i)
		{
			CPacket.pk_guk_deal_c deal = guk_deal[i];
			this.SendPacketToClient (m_game.players[i].uid, deal);
		}

		SetState (MJ_SERVER_STATE.MJSS_GUK_DORA, null);
	}
	
	void OnStateGukDora() {
        CPacket.pk_guk_dora_c guk_dora = new CPacket.pk_guk_dora_c();

		// The index is read before the increment, so the first dora uses DORA_INDEX(0).
		Int16 doraIdx = DORA_INDEX(m_game.dora_count);
        m_game.dora_count++;
        guk_dora.m_tile.index = doraIdx;
        guk_dora.m_tile.type = (sbyte)m_game.tiles[doraIdx];
        CUtil.Log("## Dora Index : " + doraIdx + ", Type : " + guk_dora.m_tile.type);

        // Only when the count has just become 1 or 3 does the packet carry a putdown tile;
        // otherwise the field keeps whatever the new packet holds by default.
        switch (m_game.dora_count)
        {
            case 1: case 3: guk_dora.m_putdown_tile = PUTDOWN_DORA_INDEX(m_game.dora_count); break;
        }

		guk_dora.m_dora_count = m_game.dora_count;

		SendPacketToClient(0, guk_dora);

		// A normal flow goes on to draw, unless a tutorial scene startup effect is pending. A kan
		// flow skips to MJSS_GUK_DRAWED, because OnStateGukDraw has already given the replacement
		// tile before it came here for the kan dora.
		switch (m_flow_for_draw)
		{
			case MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_NORMAL: if (!m_game.tutorial_scene_startup_effect) { SetState(MJ_SERVER_STATE.MJSS_GUK_DRAW, null); } break;
			case MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_KAN: SetState(MJ_SERVER_STATE.MJSS_GUK_DRAWED, null); break;
			default: CUtil.Log("MJCMD_GUK_DORA : unexpected value( m_flow_for_draw )"); break;
		}

        // This check runs after the switch above, so in a tutorial with the startup effect the
        // scene startup comes in place of the normal draw.
        if (is_this_tutorial_server() && m_game.tutorial_scene_startup_effect)
        {
            SetState(MJ_SERVER_STATE.MJSS_TUTO_SCENE_STARTUP, null);
        }
	}

	/// <summary>
	/// Takes one tile and gives it to the player whose turn it is, sends the tile type only to that
	/// player, then moves on to drawed, or to a kan dora first when the kan rule calls for it.
	/// </summary>
	public virtual void OnStateGukDraw() {
	//보통 타일을 뽑도록한다.
		Int16 target_tile = 0;
		bool kan = false;
		switch(m_flow_for_draw)
		{
		case MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_NORMAL:
			// Normal draws take the next tile from the wall by position, wrapping modulo 136 from
			// broken.
			target_tile = (Int16)((m_game.broken + m_game.drawing) % 136);
			m_game.drawing++;
			
			kan = false;
			
			break;
		case MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_KAN:
			// XOR with 1 swaps each pair of positions, so kan_drawing 0, 1, 2, 3 reads replacement
			// positions 1, 0, 3, 2.
			target_tile = PUTDOWN_DORA_INDEX((Int16)(m_game.kan_drawing ^ 1));
			m_game.kan_drawing++;
			
			kan = true;
			
			break;
		default:
			// An unexpected flow value is only logged, and target_tile then stays 0.
			CUtil.Log("############# ASSERT #############");
			break;
		}
		
		// The position has already been taken and its counter advanced before this check, so a
		// call made in any other state uses up a tile without giving it out.
		if(m_state != MJ_SERVER_STATE.MJSS_GUK_DRAW)
			return;
		
		mj_player_s player_turn = m_game.players[m_game.player_turn];
		// A full hand is only logged; the tile is not added, but the packets and the state change
		// below still happen.
		if(player_turn.hand_count >= MJ_HAND_TILE_MAX)
		{
			CUtil.Log("case MJSS_GUK_DRAW : player_turn.hand_count >= MJ_HAND_TILE_MAX(" + MJ_HAND_TILE_MAX + ")");
		}
		else
		{
			player_turn.hands[player_turn.hand_count++] = target_tile;
		}
		
		// A packet is built for each seat, but only the turn player's packet is sent; the other
		// seats just have their check set to MJY_CHECK_NONE.
		for(sbyte i = 0; i < 4; ++i)
		{
			CPacket.pk_guk_draw_c guk_draw = new CPacket.pk_guk_draw_c();
			guk_draw.m_draw_player = m_game.player_turn;
            guk_draw.m_draw_tile.index = target_tile;
			guk_draw.m_kan = kan;		// 글로벌 캐쉬 버젼과 싱글 버전의 달라서 패킷에 이걸추가했음. 캐쉬 버젼에서는 이 루틴에서 false표시됨.
			
			mj_player_s player = m_game.players[i];
			if(i == m_game.player_turn)	// 현재 플레이어면
			{
                if (is_this_tutorial_server())
                {   // 튜토리얼 서버이면, 내가 드로잉 해야할 타일이 따로 정해져 있는지 확인한다.
                    // A scripted tutorial tile is written into m_game.tiles at the drawn position,
                    // so the history, this packet and later hand reads all see the scripted tile.
                    if (player.tuto_draw_tile_count > player.tuto_draw_tile_draw_count)
                    {   // 드로잉 해야할 따로 정해진 타일이 있다면, 먼저 그 타일로 대체해준다.
                        m_game.tiles[target_tile] = player.tuto_draw_tiles[player.tuto_draw_tile_draw_count++];
                    }
                }

                m_game.history_add(i, GlobalDefines.MJ_TILE_HISTORY_TYPE.DRAW, target_tile, 0);

                guk_draw.m_draw_tile.type = (sbyte)m_game.tiles[target_tile];			// 타일번호

				// The check type tells later handling whether the tile came from a kan replacement
				// or from the normal wall.
				if(kan)
					player.check = CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_DRAWED;
				else
					player.check = CYaku.MJ_YAKU_CHECK.MJY_CHECK_DRAWED;
				
				SendPacketToClient(player.uid, guk_draw);	// 타일번호가 포함된 패킷은 개인에게만
			}
			else
			{
				guk_draw.m_draw_tile.type = 0;
				player.check = CYaku.MJ_YAKU_CHECK.MJY_CHECK_NONE;
			}
		}

		switch(m_flow_for_draw)
		{
		case MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_NORMAL:
			
			SetState(MJ_SERVER_STATE.MJSS_GUK_DRAWED, null);
			
			break;
		case MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_KAN:
			
			// With the kan dora rule on, the new dora is shown first, and OnStateGukDora then
			// continues to drawed because the flow is still MJSF_FDR_KAN.
			if (m_game.option_rule.recognize(COptionRule.MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_KANDORA))
			    SetState(MJ_SERVER_STATE.MJSS_GUK_DORA, null);
			else
				SetState(MJ_SERVER_STATE.MJSS_GUK_DRAWED, null);
			
			break;
			
		default:
			
			CUtil.Log("MJCMD_GUK_DRAW : unexpected value( m_flow_for_draw )");
			
			break;
		}
	}
	public virtual void OnStateGukDrawed() {
        // Resetting here makes the next draw come from the wall unless a kan sets the kan flow
        // again.
        m_flow_for_draw = MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_NORMAL;

        mj_player_s player_turn = m_game.players[m_game.player_turn];

		if(player_turn.hand_count > MJ_HAND_TILE_MAX)
		{
			CUtil.Log("case MJSS_GUK_DRAWED : player(" + player_turn.uid + "), player_turn(" + m_game.player_turn + ") " +
				"player.hand_count > MJ_HAND_TILE_MAX(" + MJ_HAND_TILE_MAX + ")");
		}

		// Sets the response flag through uid 0, then clears it for the turn player only, so the
		// flow stops here until that player's reply arrives.
		PlayerFlagSet ( 0, MJ_PLAYER_FLAG.MJPF_RESPONSE);
		
		PlayerFlagClear (player_turn.uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);
		
		CPacket.pk_guk_drawed_c guk_drawed = new CPacket.pk_guk_drawed_c();
		guk_drawed.m_drawed_player = m_game.player_turn;
		// Assumes the drawn tile is the last entry added to the hand; with hand_count at 0 this
		// index would be -1 and throw.
		guk_drawed.m_drawed_tile.index = player_turn.hands[player_turn.hand_count - 1];
		guk_drawed.m_check = (sbyte)player_turn.check;
		guk_drawed.m_hand_tile_count = (Int16)player_turn.hand_count;

		// The whole hand, with both position and tile type, goes only to the turn player, so the
		// other players never get its tile types.
		for (Int16 i = 0; i < player_turn.hand_count; i++)
		{
			guk_drawed.m_hand_tiles [i].index = player_turn.hands [i];
            guk_drawed.m_hand_tiles[i].type = (sbyte)m_game.tiles [player_turn.hands [i]];
		}

		SendPacketToClient (player_turn.uid, guk_drawed);
	}
    #endregion
}
