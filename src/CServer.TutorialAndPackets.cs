/*
 * Runs the tutorial-stage callbacks of the game server and routes client packets to their
 * handlers. Resetting a tutorial scene clears the declaration, winner and per-player riichi state,
 * puts every score back to the rule's starting grade and recomputes ranks. It then calls
 * send_reset once per player, and each call builds a full table snapshot from that player's own
 * point of view. ProcessPacket ignores all traffic while players are still joining, and otherwise
 * sends each command either to a handler or to the false result. OnReady moves the server to
 * tutorial or game startup, and OnDeclare9Tile9Type checks the tutorial answer before checking the
 * 9tile9type declaration and ending the round as a ryuukyoku.
 */
using UnityEngine;
using System;

public partial class CServer : MonoBehaviour
{
	#region Tutorial
	// game
	public virtual void OnStateTutoSceneReset()
	{			
		// 튜토리얼 리셋
		on_tutorial_scene_startup();
		// 선언 리셋
		m_game.declare_kan_tile = -1;
		// Clears the round's outcome so the scene starts with no draw type, no repeat, no winners
		// and no loser recorded.
		m_game.ryuukouku_type = GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_NONE;
		m_game.repeat_guk = false;
		m_game.player_winner_count = 0;
		// Clears the three winner slots, indices 0 to 2; a value of -1 in player_index and
		// player_pao marks a slot with no player.
		for (sbyte i = 0; i < 3; ++i)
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
		// Resets all four seats: riichi and tenpai flags are cleared and each score goes back to
		// the MJOR_GRADE_START value, so all scores are equal when calc_rank runs.
		for (int i = 0; i < 4; ++i)
		{
			mj_player_s player = m_game.players[i];
			player.check = CYaku.MJ_YAKU_CHECK.MJY_CHECK_NONE;
			player.no_other_declare = true;
			player.riichi = CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE;
			player.riiching = false;
			player.tenpai = false;
			player.riichi_tile_discard_time = -1;
			player.timeout_used = false;
			player.score = m_game.option_rule.get_grade(COptionRule.MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_START);
			player.passed_ron = false;
			player.passed_9tile9type = false;
		}
		// Ranks must be recomputed after the scores are reset and before send_reset, because
		// send_reset copies each player's rank into the packet.
		m_game.calc_rank();
		// One reset per seat, because each snapshot differs by receiver: own hand tile types and
		// m_player_mine depend on the uid passed in.
		for (int i = 0; i < 4; ++i)
		{
			send_reset(m_game.players[i].uid);
		}
	}
	public virtual void OnStateTutoSceneStartUp()
	{
		// A single packet object is filled and sent for each of the four players; m_declare_count
		// is set per player and bounds how many m_declares entries apply.
		CPacket.pk_tutorial_scene_startup_c packet = new CPacket.pk_tutorial_scene_startup_c();
		for (int i = 0; i < 4; ++i)
		{
			mj_player_s player = m_game.players[i];
			packet.m_declare_count = (sbyte)player.tuto_declare_tile_count;
			for (int n = 0; n < player.tuto_declare_tile_count; ++n)
			{
				packet.m_declares[n] = player.tuto_declares[n].Clone();
			}
			SendPacketToClient(player.uid, packet);
		}

		// After the scene setup is sent, play continues straight into the draw state.
		SetState(MJ_SERVER_STATE.MJSS_GUK_DRAW, null);
	}
	public virtual void OnStateTutoAnswer()
	{
	}
	public virtual void OnStateTutoSceneCleanUp()
	{
		// Scene cleanup zeroes the repeat and score counters and the winner count, and clears
		// riichi on all four players.
		m_game.repeat = 0;
		m_game.score100 = 0;
		m_game.score1000 = 0;
		m_game.ryuukouku_type = GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_NONE;
		m_game.player_winner_count = 0;
		for (sbyte i = 0; i < 4; ++i)
		{
			mj_player_s p = m_game.players[i];
			p.riichi = CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE;
			p.riiching = false;
		}

		// Clears MJPF_RESPONSE for uid 0, the same uid that the cleanup packet below is sent to.
		PlayerFlagClear(0, MJ_PLAYER_FLAG.MJPF_RESPONSE);
		CPacket.pk_tutorial_scene_cleanup_c tmp = new CPacket.pk_tutorial_scene_cleanup_c();
#region Mars Tutorial
		// The client is told to continue to another scene only when tutorial_chapter_startup is
		// false.
		if (!m_game.tutorial_chapter_startup) 
		{
			tmp.m_continue_scene = true;
		}
#endregion
		SendPacketToClient(0, tmp);
	}
	public virtual void OnStateTutoChapterCleanUp()
	{
		// Same pattern as scene cleanup, but sends a bare base packet marked
		// MJCMD_TUTO_CHAPTER_CLEANUP as a CT_REQ request.
		PlayerFlagClear(0, MJ_PLAYER_FLAG.MJPF_RESPONSE);
		CPacket.mj_packet_base_c packet = new CPacket.mj_packet_base_c();
		// 패킷 구조체
		packet.SetBaseData(CPacket.MJ_COMMAND.MJCMD_TUTO_CHAPTER_CLEANUP, CPacket.mj_packet_base_c.CMDTYPE.CT_REQ);
		SendPacketToClient(0, packet);
	}
	public virtual void OnStateTutoCleaup()
	{
	}
	#endregion

	/// <summary>
	/// Virtual hook; the base version only marks the chapter as not yet cleared.
	/// </summary>
	public virtual void on_tutorial_chapter_startup()
	{
		// tutorial clear =false
		m_game.tutorial_chapter_clear = false;
	}

    /// <summary>
    /// Empty hook that OnStateTutoSceneReset calls first, before any state is cleared.
    /// </summary>
    public virtual void on_tutorial_scene_startup()
    {

    }

    /// <summary>
    /// The base version grades every answer as MJTA_PASS and leaves nStep and nGoal at 0, so
    /// OnDeclare9Tile9Type changes no tutorial flags unless this is overridden.
    /// </summary>
    public virtual MJ_TUTORIAL_ANSWER_TYPE on_tutorial_check_answer(sbyte player, CYaku.player_declare_s answer, GlobalDefines.MJ_TILE_TYPE type, ref int nStep, ref int nGoal)
    {
        return MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS;
    }

	// utility
	public void send_reset(uint uid)
	{
		// Sends uid a snapshot of the whole table, then reports any other players who are bots or
		// away.
		var packet = new CPacket.pk_reset_c();
		// Rejoin state precedence: 3 during MJSS_GAME_CLEANUP, otherwise 1 once OnPurgeStart has
		// set m_purge_enable, otherwise 2.
		if (m_state == MJ_SERVER_STATE.MJSS_GAME_CLEANUP)
		{
			packet.m_rejoin_state = 3;
		}
		else if (m_purge_enable)
		{
			packet.m_rejoin_state = 1;
		}
		else
		{
			packet.m_rejoin_state = 2;
		}
		// If uid matches no seat, my_index stays 0, so the packet then carries seat 0's index and
		// timeout flag as the receiver's own.
		sbyte my_index = 0;
		for (sbyte i = 0; i < 4; ++i)
		{
			if (m_game.players[i].uid == uid)
			{
				my_index = i;
				break;
			}
		}
		for (sbyte i = 0; i < 4; ++i)
		{
			CPacket.pk_reset_c.player_s player = packet.m_players[i];
			player.uid = m_game.players[i].uid;
			var n = m_game.players[i].nickName.ToCharArray();
			// BlockCopy counts bytes, so each UTF-16 char takes 2; if player.nickName is shorter
			// than n.Length * 2 bytes, BlockCopy throws ArgumentException.
			Buffer.BlockCopy(n, 0, player.nickName, 0, n.Length * 2); // UNCODE 2 byte
			player.player_index = i;
			player.wind = (sbyte)m_game.players[i].wind;
			player.score = m_game.players[i].score;
			player.rank = m_game.players[i].rank;
#region Mars Grade			
			player.grade = m_game.players[i].cash_data.info.grade;
            // rank count
            CPlayerInfo.mj_player_info_jp_s pi_src_cached = get_player_info(m_game.players[i].uid);
            // Totals start from zero here and are built up from every channel record below.
            player.rank_count[0] = 0;
            player.rank_count[1] = 0;
            player.rank_count[2] = 0;
            player.rank_count[3] = 0;
			const int rank1 = 0;
			const int rank2 = 1;
			const int rank3 = 2;
			const int rank4 = 3;
            CPlayerInfo.BaseScoreChannel baseScoreCh = pi_src_cached.info.baseScoreCh;
            // For each record, each rank column is summed over the four gIndex rows and then added
            // to the totals; for example rank_count[0,0]=2 and rank_count[2,0]=1 add 3 to first
            // place.
            foreach (CPlayerInfo.BaseScoreChannel._record record in baseScoreCh.record)
            {
				int[] tmpPlayerRanks = new int[4] { 0, 0, 0, 0 };
				for (int gIndex = 0; gIndex < 4; gIndex++)
				{
					tmpPlayerRanks[rank1] += record.rank_count[gIndex, rank1];
					tmpPlayerRanks[rank2] += record.rank_count[gIndex, rank2];
					tmpPlayerRanks[rank3] += record.rank_count[gIndex, rank3];
					tmpPlayerRanks[rank4] += record.rank_count[gIndex, rank4];
				}

				player.rank_count[rank1] += tmpPlayerRanks[rank1];
				player.rank_count[rank2] += tmpPlayerRanks[rank2];
				player.rank_count[rank3] += tmpPlayerRanks[rank3];
				player.rank_count[rank4] += tmpPlayerRanks[rank4];

            }
            player.title_item_index = m_game.players[i].title_item_index;
            player.ps_info.offensive = m_game.players[i].cash_data.pre_ps_offensive;
            player.ps_info.defensive = m_game.players[i].cash_data.pre_ps_defensive;
            player.ps_info.tactical = m_game.players[i].cash_data.pre_ps_tactical;
#endregion
			player.riichi = (sbyte)m_game.players[i].riichi;
            player.riichi_tile_discard_time = (sbyte)m_game.players[i].riichi_tile_discard_time;
			player.passed_ron = m_game.players[i].passed_ron;
			player.hand_count = (sbyte)m_game.players[i].hand_count;
			// Tile indices are always sent, but tile types only go to the hand's owner, or to
			// everyone on the tutorial server; other receivers get type 0.
			for (sbyte j = 0; j < player.hand_count; ++j)
			{
				player.hands[j].index = m_game.players[i].hands[j];
				if (m_game.players[i].uid == uid)
				{
					player.hands[j].type = (sbyte)m_game.tiles[m_game.players[i].hands[j]];
				}
				else if (is_this_tutorial_server())
				{
					player.hands[j].type = (sbyte)m_game.tiles[m_game.players[i].hands[j]];
				}
				else
				{
					player.hands[j].type = 0;
				}
			}
			// Discards and meld tiles always carry their real types, since they are visible to
			// every player.
			player.discard_count = (sbyte)m_game.players[i].discard_count;
			for (sbyte j = 0; j < player.discard_count; ++j)
			{
				player.discards[j].index = m_game.players[i].discards[j];
				player.discards[j].type = (sbyte)m_game.tiles[m_game.players[i].discards[j]];
			}
			player.meld_count = (sbyte)m_game.players[i].meld_count;
			for (sbyte j = 0; j < player.meld_count; ++j)
			{
				player.melds[j].tile_count = m_game.players[i].melds[j].tile_count;
				player.melds[j].meld_type = (sbyte)m_game.players[i].melds[j].meld_type;
				player.melds[j].stolen_player = m_game.players[i].melds[j].stolen_player;
				for (sbyte k = 0; k < player.melds[j].tile_count; ++k)
				{
					player.melds[j].tiles[k].index = m_game.players[i].melds[j].tiles[k];
					player.melds[j].tiles[k].type = (sbyte)m_game.tiles[m_game.players[i].melds[j].tiles[k]];
				}
			}
		}
		packet.m_match_type = (sbyte)m_game.match_type;
		packet.m_game_type = (sbyte)m_game.game_type;
#region RYUUKYOKU
		packet.m_special_play = (sbyte)m_game.special_play;
#endregion
		packet.m_starting_score = m_game.starting_score;
		packet.m_option_rule = m_game.option_rule;
		packet.m_master_uid = m_game.master_uid;
		var myInfo = m_game.players[my_index];
		packet.m_player_mine = my_index;
		packet.m_player_lead = m_game.player_lead;
		packet.m_player_turn = m_game.player_turn;
		packet.m_jan = (sbyte)m_game.jan;
		packet.m_guk = (sbyte)m_game.guk;
		packet.m_repeat = (sbyte)m_game.repeat;
		packet.m_broken = m_game.broken;
		packet.m_drawing = m_game.drawing;
		packet.m_dora_count = m_game.dora_count;
		packet.m_kan_drawing = m_game.kan_drawing;
		packet.m_score100 = m_game.score100;
		packet.m_score1000 = m_game.score1000;
		// On the tutorial server the reset is not flagged as a rejoin and timeout is reported as
		// already used; otherwise the receiver's own timeout_used is sent.
		if (is_this_tutorial_server())
		{
			packet.m_is_rejoin_reset = false;
			packet.m_timeout_used = true;
		}
		else
		{
			packet.m_is_rejoin_reset = true;
			packet.m_timeout_used = myInfo.timeout_used;
		}

        // Fills one dora entry per dora_count; the putdown slots are set only on the first pass
        // (slot 0 from PUTDOWN_DORA_INDEX(1)) and third pass (slot 1 from PUTDOWN_DORA_INDEX(3)),
        // so a dora_count of 2 leaves slot 1 unset.
        for (short i = 0; i < m_game.dora_count; ++i)
        {
		    short dora_index = DORA_INDEX(i); 
		    packet.m_dora_tiles[i].index = dora_index;
		    packet.m_dora_tiles[i].type = (sbyte)m_game.tiles[dora_index];
            if (i + 1 == 1)
            {
                packet.m_dora_putdown_tiles[0].index = PUTDOWN_DORA_INDEX((short)(i + 1));
            }
            else if (i + 1 == 3)
            {
                packet.m_dora_putdown_tiles[1].index = PUTDOWN_DORA_INDEX((short)(i + 1));
            }
        }
		SendPacketToClient(uid, packet);
		// Outside the tutorial server, the receiver's bot, exit, rejoining and reconnect_able
		// flags are cleared only after its snapshot has been sent.
		if (!is_this_tutorial_server())
		{
			m_game.players[my_index].state.bot = false;
			m_game.players[my_index].state.exit = false;
			m_game.players[my_index].state.rejoining = false;
			m_game.players[my_index].state.reconnect_able = false;
		}

		for (sbyte i = 0; i < 4; ++i)
		{
			mj_player_s player = m_game.players[i];
			if (player.uid == uid)
				continue;
			CPacket.pk_player_state_c packet2 = new CPacket.pk_player_state_c();
			packet2.m_player_index = i;
			// Bot (2) takes precedence over away (1); state 0 is skipped, so only bot or away
			// players, never the receiver itself, are sent.
			packet2.m_state = (sbyte)(player.state.bot ? 2 : (player.state.away ? 1 : 0));
			if (packet2.m_state == 0)
				continue;
			SendPacketToClient(uid, packet2);
		}
	}

    public bool ProcessPacket(uint uid, CPacket.mj_packet_base_c packet)
	{
		// While waiting for players, every packet is consumed as handled without any processing.
		if (m_state == MJ_SERVER_STATE.MJSS_WAIT_FOR_PLAYERS)
		{
			return true;
		}
        // Commands mapped to break, and any command not listed, fall through to return false; the
        // others return their handler's result.
        switch ((CPacket.MJ_COMMAND)packet.game_cmd)
		{
			case CPacket.MJ_COMMAND.MJCMD_MSG:					return OnMsg(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_READY:				return OnReady(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_OBSERVER_READY:		return OnObserverReady(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_REJOIN_GAME:			return OnRejoinGame(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_PURGE_START:			return OnPurgeStart(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_GAME_STARTUP:			break;
			case CPacket.MJ_COMMAND.MJCMD_JAN_STARTUP:			break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_STARTUP:			break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_SETUP:			break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_DEAL:				break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_DORA:				break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_9TILE9TYPE:return OnDeclare9Tile9Type(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_TSUMO:	return OnDeclareTsumo(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_KAN_CLOSE:return OnDeclareKanClose(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_KAN_LATE:	return OnDeclareKanLate(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_RIICHI:	return OnDeclareRiichi(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_DISCARD:	return OnDeclareDiscard(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_RON:		return OnDelcareRon(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_KAN:		return OnDelcareKan(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_PON:		return OnDelcarePon(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_CHI:		return OnDelcareChi(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_GUK_DECLARE_PASS:		return OnDelcarePass(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_GUK_DRAW:				break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_DRAWED:			break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_TSUMO:			break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_KAN_CLOSE:		break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_KAN_LATE:			break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_KANED:			break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_RIICHI:			break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_RIICHIED:			break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_SNATCHED:			break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_DISCARD:			break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_DISCARDED:		break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_RON:				break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_KAN:				break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_PON:				break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_CHI:				break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_TENPAI:			break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_RYYUKOYKU:		return OnGukRyyukoyku(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_GUK_SCORE:			break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_COLDGAME:			break;
			case CPacket.MJ_COMMAND.MJCMD_GUK_TIMEOUT:			return OnGukTimeout(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_GUK_TIMEOUT_ENDED:	return OnGukTimeoutEnded(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_SOUND:				return OnSound(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_REPLAY_SAVE:			return OnReplaySave(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_RESET:				return OnReset(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_TILESET:				return OnTileSet(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_GUK_CLEANUP:			break;
			case CPacket.MJ_COMMAND.MJCMD_JAN_CLEANUP:			break;
			case CPacket.MJ_COMMAND.MJCMD_GAME_CLEANUP:			return OnGameCleanUp(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_GAME_END:				break;
			case CPacket.MJ_COMMAND.MJCMD_GAME_USING_INSURANCE:	return OnGameUsingInsurance(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_GAME_REMATCH:			break;
			case CPacket.MJ_COMMAND.MJCMD_TUTO_STARTUP:			break;
			case CPacket.MJ_COMMAND.MJCMD_TUTO_CHAPTER_SELECT:	break;
			case CPacket.MJ_COMMAND.MJCMD_TUTO_CHAPTER_STARTUP:	return OnTutoChapterStartup(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_TUTO_SCENE_STARTUP:	break;
			case CPacket.MJ_COMMAND.MJCMD_TUTO_ANSWER:			return OnTutoAnswer(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_TUTO_SCENE_CLEANUP:	return OnTutoSceneCleanUp(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_TUTO_CHAPTER_CLEANUP:	return OnTutoChapterCleanUp(uid, packet);
			case CPacket.MJ_COMMAND.MJCMD_TUTO_CLEANUP:			break;
			case CPacket.MJ_COMMAND.MJCMD_ADMIN_COMMAND_GAME:	return OnAdminCommandGame(uid, packet);
		}
		return false;
	}

	bool OnMsg(uint uid, object packet)
	{
		return true;
	}

	bool OnReady(uint uid, object packet)
	{
		var tmp = (CPacket.pk_ready_c)packet;
		// Only request packets (game_cmdtype 1) received during MJSS_WAIT_FOR_READY count;
		// anything else is logged and still reported as handled.
		if (tmp.game_cmdtype != 1)
		{
            CUtil.Log("VIRTUAL SERVER: Invalid Packet Type");
			return true;
		}
		if (m_state != MJ_SERVER_STATE.MJSS_WAIT_FOR_READY)
		{
            CUtil.Log("VIRTUAL SERVER: Invalid State");
			return true;
		}
		PlayerFlagSet(uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);
		PlayerFlagSet(uid, MJ_PLAYER_FLAG.MJPF_READY);
		// The server advances only when bit 1u of PlayerFlagGet(0) is set, choosing tutorial
		// startup on the tutorial server and game startup otherwise.
		if ((PlayerFlagGet(0) & 1u) != 0)
		{
			if (is_this_tutorial_server())
			{
				SetState(MJ_SERVER_STATE.MJSS_TUTO_STARTUP, null);
			}
			else
			{
				SetState(MJ_SERVER_STATE.MJSS_GAME_STARTUP, null);
			}
		}
		return true;
	}

	bool OnObserverReady(uint uid, object packet)
	{
		return true;
	}

	bool OnRejoinGame(uint uid, object packet)
	{
		return true;
	}

	bool OnPurgeStart(uint uid, object packet)
	{
		var tmp = (CPacket.pk_purge_start_c)packet;
		// A request (cmdtype 1) enables purging, which changes send_reset's rejoin state to 1, and
		// the same packet is echoed to uid 0 as cmdtype 2.
		if (tmp.game_cmdtype != 1)
		{
            CUtil.Log("OnPurgeStart : Invalid cmdtype " + tmp.game_cmdtype);
			return true;
		}
		m_purge_enable = true;
		tmp.game_cmdtype = 2;
		SendPacketToClient(0, tmp);
		return true;
	}

#region Mars Gajjanggaji
	bool OnDeclare9Tile9Type(uint uid, object packet)
	{
		var tmp = (CPacket.pk_guk_9tile9type_c)packet;
		// The declaration is accepted only as a request, in MJSS_GUK_DRAWED, from the player whose
		// turn it is.
		if (tmp.game_cmdtype != 1)
		{
			CUtil.Log("OnDeclare9Tile9Type : Invalid cmdtype " + tmp.game_cmdtype);
			return true;
		}
		if (m_state != MJ_SERVER_STATE.MJSS_GUK_DRAWED)
		{
			CUtil.Log("OnDeclare9Tile9Type : Invalid m_state " + m_state);
			return true;
		}
		if (tmp.m_player != m_game.player_turn)
		{
			CUtil.Log("OnDeclare9Tile9Type : packet_player : " + tmp.m_player + " != turn_player : " + m_game.player_turn);
			return true;
		}

		mj_player_s player1 = m_game.players[tmp.m_player];
		// The response flag is set before grading, so even a wrong tutorial answer counts as this
		// player's response.
		PlayerFlagSet(player1.uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);

		CYaku.player_declare_s answer = new CYaku.player_declare_s();
		answer.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_9TILE9TYPE;
		answer.tile_count = 0;
		int nStep = 0;
		int nGoal = 0;

        // A bad grade sends m_mark false with the step and goal and stops; a good grade records
        // the step and goes on to the rule checks; MJTA_PASS goes straight to them.
        switch (on_tutorial_check_answer(tmp.m_player, answer, GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN, ref nStep, ref nGoal))
		{
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD1:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD2:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD3:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GESTUREBAD:
			m_game.tutorial_correct_answer = false;
			m_game.tutorial_correct_answer_type = (sbyte)nStep;
			CPacket.pk_tutorial_answer_c packet1 = new CPacket.pk_tutorial_answer_c();
			packet1.m_mark = false;
			packet1.m_type = (sbyte)nStep;
			packet1.m_goal = (sbyte)nGoal;
			SendPacketToClient(0, packet1);
				
			return true;
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD1:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD2:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD3:
			m_game.tutorial_correct_answer = true;
			m_game.tutorial_correct_answer_type = (sbyte)nStep;
			break;
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS:
			break;
		}		
		
		// The declaration is valid only before the turn player has discarded anything and while no
		// player at the table has any meld.
		if (m_game.players[m_game.player_turn].discard_count != 0)
		{
			CUtil.Log("OnDeclare9Tile9Type : discard_count != 0");
			return true;
		}
		for (sbyte i = 0; i < 4; ++i)
		{
			mj_player_s player = m_game.players[i];
			if (0 == player.meld_count)
				continue;
			CUtil.Log("OnDeclare9Tile9Type : player " + tmp.m_player + " meld_count != 0");
			return true;
		}
		// The buffer holds 14 tiles; a hand_count above 14 would throw IndexOutOfRangeException in
		// the copy loop.
		GlobalDefines.MJ_TILE_TYPE[] hand = new GlobalDefines.MJ_TILE_TYPE[14];
		mj_player_s player1x = m_game.players[m_game.player_turn];
		for (int i = 0; i < player1x.hand_count; ++i)
		{
			hand[i] = m_game.tiles[player1x.hands[i]];
		}
		if (!CYakuUtilities.is_9t9t(hand, player1x.hand_count))
		{
			CUtil.Log("OnDeclare9Tile9Type : id_9t9t() == false");
			return true;
		}
		// The hand is first synced to the tiles the client reports, and then the round ends as a
		// 9tile9type ryuukyoku.
		RenewalHandTilesAlongClient(tmp.m_player, tmp.m_hand_tiles, tmp.m_hand_tile_count);
		m_game.ryuukouku_type = GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_9TILE_9TYPE;
		SetState(MJ_SERVER_STATE.MJSS_GUK_RYUUKYOKU, null);
		return true;
	}
#endregion
}
