/*
 * Handles the four call declarations a player can send about another player's tile: ron (also
 * allowed after a kan), kan, pon and chi. Each handler casts the incoming packet and logs and
 * drops it when the command type is not 1, the server state is wrong, the sender is the turn
 * player or the player index is out of range. Otherwise it records the declaration on that
 * player's mj_player_s entry and passes it through on_tutorial_check_answer, where a bad tutorial
 * answer sends a pk_tutorial_answer_c to client 0 and stops the handler. After MJPF_RESPONSE is
 * set, the server moves to MJSS_GUK_DECLARED at once on a tutorial server, and otherwise only when
 * PlayerFlagGet(0) includes that flag. Every path returns true.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class CServer : MonoBehaviour
{
	/// <summary>
	/// Evaluates a ron claim. It rebuilds the claimant's hand, discards and melds as tile types,
	/// runs the yaku checker and, if a ron is possible, fills the next winner slot and the player's
	/// win flags. The claimed tile is the turn player's newest discard when check is
	/// MJY_CHECK_DISCARDED, and m_game.declare_kan_tile for the two kan checks. A claim without
	/// yaku is recorded as a pass rather than rejected.
	/// </summary>
	bool OnDelcareRon(uint uid, object packet)
	{
		CPacket.pk_guk_ron_c packet_sl = (CPacket.pk_guk_ron_c)packet;

        // Rejections here and below only log and still return true, so a caller cannot tell a
        // dropped packet from a handled one by the return value.
        if (packet_sl.game_cmdtype != 1)
		{
			CUtil.Log("OnDelcareRon : Invalid cmdtype " + packet_sl.game_cmdtype);
			return true;
		}
		// Among these handlers, ron is the only call accepted in MJSS_GUK_KANED as well as
		// MJSS_GUK_DISCARDED, which lets a player claim the tile of a kan.
		if (m_state != CServer.MJ_SERVER_STATE.MJSS_GUK_DISCARDED && m_state != CServer.MJ_SERVER_STATE.MJSS_GUK_KANED)
		{
			CUtil.Log("OnDelcareRon : Invalid m_state " + m_state);
			return true;
		}
		// The turn player supplied the tile being claimed, so a ron from that seat is refused
		// before any state changes.
		if (packet_sl.m_player == m_game.player_turn)
		{
			CUtil.Log("OnDelcareRon error: ron_player == turn_player " + packet_sl.m_player);
			return true;
		}
		// This bounds check must come before the players[] lookups below; a negative or too large
		// m_player would otherwise throw there.
		if (packet_sl.m_player < 0 || packet_sl.m_player >= m_game.players.Length)
		{
			CUtil.Log("OnDelcareRon : Invalid player " + packet_sl.m_player);
			return true;
		}
		
		mj_player_s play_play  = m_game.players[packet_sl.m_player];
		mj_player_s play_turn = m_game.players[m_game.player_turn];

		// MJPF_RESPONSE is set for the claimant's uid before the yaku check, so it stays set even
		// when the claim later becomes a pass or a bad tutorial answer returns early.
		PlayerFlagSet(play_play.uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);

		// Only tiles[0] is filled below, matching tile_count 1.
		CYaku.player_declare_s decl = new CYaku.player_declare_s();
		decl.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RON;
		decl.tile_count = 1;

		// For any check value other than these three, tiles[0] is not assigned here.
		switch (play_play.check)
		{
			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_DISCARDED	:
				decl.tiles[0] = m_game.tiles[play_turn.discards[play_turn.discard_count - 1]];
				break;
			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_LATE		:
			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_CLOSE	:
				decl.tiles[0] = m_game.tiles [ m_game.declare_kan_tile ];
				break;
		}

		// The returned answer kind decides the branch below; answer_type and goal_type are the
		// values copied into the reply packet.
		int answer_type = 0;
		int goal_type = 0;
		switch ( on_tutorial_check_answer (
			packet_sl.m_player, // server index!! (client index is 0 all the time)
			decl,
			GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN,
			ref answer_type,
			ref goal_type
			)
			)
		{
		// Any bad answer records the failure on m_game, sends mark false with the answer and goal
		// types to client 0, and returns before the ron is evaluated, so no winner data is
		// written.
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD1	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD2	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD3	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GESTUREBAD	:

			m_game.tutorial_correct_answer = false;
			m_game.tutorial_correct_answer_type = (sbyte)answer_type;
			
			CPacket.pk_tutorial_answer_c pk = new CPacket.pk_tutorial_answer_c ();

			pk.m_mark = false;
			pk.m_type = (sbyte)answer_type;
			pk.m_goal = (sbyte)goal_type;

			SendPacketToClient (0, pk);
			return true;
		// Good answers only record the result; evaluation then continues as in a normal game.
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD1	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD2	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD3	:
			m_game.tutorial_correct_answer = true;
			m_game.tutorial_correct_answer_type = (sbyte)answer_type;
			break;
		// MJPA_PASS, like any value not listed, changes nothing and lets the ron be evaluated.
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS	:
			break;
	}
		
		// info describes the winning situation for the yaku checker: the check kind, passed_ron,
		// the claimed tile as draw_tile, the hand, and the claimant's discards and melds.
		CYaku.mj_yaku_jp_desc_s info = new CYaku.mj_yaku_jp_desc_s();

		// 기본
        info.check = play_play.check;
        info.passed_ron = play_play.passed_ron;
		CUtil.Log(play_play.check.ToString());

		// 족보용
		switch (play_play.check)
		{
			// draw_tile is chosen by the same rule as decl.tiles[0] above: the turn player's
			// newest discard, or the kan tile for the two kan checks.
			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_DISCARDED:
				info.draw_tile = m_game.tiles[play_turn.discards[play_turn.discard_count - 1]];
				break;
			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_LATE :
			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_CLOSE:
				info.draw_tile = m_game.tiles[m_game.declare_kan_tile];
				break;
		}

		// hands, discards and meld tiles hold indices into m_game.tiles; each is mapped to its
		// tile type here because the checker is given types. The claimed tile is supplied
		// separately as draw_tile.
		for (int i = 0; i < play_play.hand_count; i++)
			info.hand_tile_cont_subtract_draw_tile.Add( m_game.tiles[ play_play.hands[ i ] ] );

		for(int i = 0; i < play_play.discard_count; i++)
			info.discarded_tile_cont.Add( m_game.tiles[ play_play.discards[ i ] ] );

		// Each meld is copied into a fresh mj_melds_type_s, with its type, count and every tile
		// converted from an index to an sbyte tile type.
		for(int j = 0; j < play_play.meld_count; j++)
		{
			GlobalDefines.mj_melds_type_s meibud = new GlobalDefines.mj_melds_type_s(0);
			meibud.meld_type = (sbyte) play_play.melds[j].meld_type;
			meibud.tile_count = play_play.melds[j].tile_count;

			for( short ii = 0; ii < play_play.melds[ j ].tile_count; ii++)
				meibud.tiles[ ii ] = (sbyte)m_game.tiles[ play_play.melds[ j ].tiles[ ii ] ];

			info.meld_cont.Add(meibud);
		}


		// The checker is configured from the widest scope down: rule options, then a wind derived
		// from jan, then m_game.repeat with the claimant's wind.
		CYaku.mj_yaku_jp_c yaku = new CYaku.mj_yaku_jp_c();
		yaku.startup_game(m_game.option_rule);
		// jan % 4 folds the counter into the four wind values; for example jan 5 gives 1 and jan 8
		// gives 0.
		yaku.startup_jan((GlobalDefines.MJ_WIND)(m_game.jan % 4));
		yaku.startup_guk(m_game.repeat, play_play.wind);

		// list1 gets one tile per dora slot, read through DORA_INDEX(k) for k from 0 to dora_count
		// - 1.
		List<GlobalDefines.MJ_TILE_TYPE> list1 = new List<GlobalDefines.MJ_TILE_TYPE>();
		for (short k =0; k < m_game.dora_count; k++)
			list1.Add ( m_game.tiles [ DORA_INDEX (k) ] );

		// Ura dora tiles are appended to the same list only for a player with non-zero riichi and
		// when the rule option recognizes ura dora, so the checker receives both kinds in one
		// list.
		if (play_play.riichi != 0 && m_game.option_rule.mj_optionrule_recognize_uradora ())
		{
			for (short k =0; k < m_game.dora_count; k++)
				list1.Add ( m_game.tiles [ URA_DORA_INDEX (k) ] );
		}

		yaku.set_dora_tiles (list1);
		yaku.set_riichi (play_play.riichi);

		// ippatsu is considered only when no_other_declare is set; the first case grants it when
		// riichi_tile_discard_time equals the current discard_count.
		if (play_play.no_other_declare)
		{
			if (play_play.riichi_tile_discard_time == play_play.discard_count)
			{
				info.ippatsu = true;
			}
			else if(play_play.discard_count == 0)  // 멘젠친리치
			{
                // With no discards at all, ippatsu is granted only if none of the four players has
                // a meld or a stolen tile; the loop stops at the first one found. It reads
                // players[0] to players[3] directly, so it relies on four entries.
                info.ippatsu = true;
                for (sbyte iii = 0; iii < 4; iii++)
                {
                    mj_player_s play_temp = m_game.players[iii];

                    if (play_temp.meld_count != 0 || play_temp.stolen_count != 0)
                    {
                        info.ippatsu = false;
                        break;
                    }
                }
			}
		}	

		// remain_tiles is 122 minus both draw counters; for example drawing 60 and kan_drawing 2
		// leave 60.
		info.remain_tiles = 122 - m_game.drawing - m_game.kan_drawing;
		// check(info) produces what enable_ron, get_result, get_info_meld and get_info_dora read
		// afterwards, so it must follow all startup and set calls above.
		yaku.check ( info );

		if (yaku.enable_ron())
		{
			//족보가 있으면 마지막에 선언된 패를 포함해 핸드패의 갱신
			RenewalHandTilesAlongClient(packet_sl.m_player, packet_sl.m_hand_tiles, packet_sl.m_hand_tile_count);

			// The winner record is the slot at player_winner_count; the count is advanced only
			// after every field is written further down, so successive ron claims fill consecutive
			// slots.
			mj_winner_s play_winner = m_game.player_winner[m_game.player_winner_count];
			CYaku.yaku_jp_game_result_s ptr = yaku.get_result ().get_game_result();
			mj_player_s ptr_player = m_game.players[packet_sl.m_player];

			//족보 정보 갱신
			play_winner.yaku_count = ptr.fan_cont.Count;
			// Each yaku from the result is copied in order. Yaku types in the YAKUHAI_HAKU to
			// YAKUHAI_PEI range, and a dora yaku worth 8 or more fan, also set win-info flags on
			// the claimant.
			for(int i = 0; i < play_winner.yaku_count; i++)
			{
				play_winner.yakus[i] = ptr.fan_cont[i];

				// server flag 세팅
				if (play_winner.yakus[i].yaku_type >= (int)CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_HAKU &&
                    play_winner.yakus[i].yaku_type <= (int)CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_PEI)
				{
					// Dragon yakuhai set MJ_PWF_3WONTILE, while both groups of wind yakuhai set
					// MJ_PWF_WINDTILE; each yakuhai case also sets MJ_PWF_YAKUHAI.
					switch((CYaku.MJ_YAKU_TYPE)play_winner.yakus[i].yaku_type)
					{
					case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_HAKU:
					case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_HATSU:
					case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_CHUN:
					{
						ptr_player.set_wininfo_flag(CServer.MJ_PLAYER_WININFO_FLAG.MJ_PWF_YAKUHAI);
						ptr_player.set_wininfo_flag(CServer.MJ_PLAYER_WININFO_FLAG.MJ_PWF_3WONTILE);
					}
					break;
					case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_TON:
					case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_NAN:
					case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_SHA:
					case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_PEI:
					{
						ptr_player.set_wininfo_flag(CServer.MJ_PLAYER_WININFO_FLAG.MJ_PWF_YAKUHAI);
						ptr_player.set_wininfo_flag(CServer.MJ_PLAYER_WININFO_FLAG.MJ_PWF_WINDTILE);
					}
					break;
					case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_TON:
					case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_NAN:
					case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_SHA:
					case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_PEI:
					{
						ptr_player.set_wininfo_flag(CServer.MJ_PLAYER_WININFO_FLAG.MJ_PWF_YAKUHAI);
						ptr_player.set_wininfo_flag(CServer.MJ_PLAYER_WININFO_FLAG.MJ_PWF_WINDTILE);
					}
					break;
					case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHINIISOO:
					{
						// MJ_PWF_KUJACK_CHUNGIL is set when a merged meld is a quad whose first
						// tile is MJTT_33; all four merged melds are scanned, and the scan is
						// skipped when get_kan_merged_count() is 0.
						CYaku.mj_yaku_sub_jp_c.mj_info_meld_s ptr_info = yaku.get_info_meld();
						if (ptr_info.get_kan_merged_count() > 0)
						{
							for (int j = 0 ; j < 4 ; j++)
							{
								if (GlobalDefines.MJ_IS_QUADS(ptr_info.melds_merged[j].meld_type) &&
								    ptr_info.melds_merged[j].tiles[0] == (sbyte)GlobalDefines.MJ_TILE_TYPE.MJTT_33)
								{
									ptr_player.set_wininfo_flag(CServer.MJ_PLAYER_WININFO_FLAG.MJ_PWF_KUJACK_CHUNGIL);
								}
							}
						}
					}
					break;
					}
				}
				else if (play_winner.yakus[i].yaku_type == (int)CYaku.MJ_YAKU_TYPE.MJYT_JP_DORA &&
				    play_winner.yakus[i].fan >= 8)
				{
					// 야쿠만 도라 8개
					ptr_player.set_wininfo_flag(CServer.MJ_PLAYER_WININFO_FLAG.MJ_PWF_8DORA);
				}
			}

			//기타 플래그
			if (packet_sl.m_etc_state != (int)CYaku.mj_yaku_jp_c.MJ_YAKU_ETC_STATE.MJEF_NONE)
			{
				// The etc state reported by the client adds flags: MJEF_FREDARKWAIT or MJEF_BOTH
				// sets MJ_PWF_1WAIT_3DISCARDED, and MJEF_YAKUMANBREAK sets MJ_PWF_YAKUMAN_BREAK.
				if (packet_sl.m_etc_state == (int)CYaku.mj_yaku_jp_c.MJ_YAKU_ETC_STATE.MJEF_FREDARKWAIT ||
				    packet_sl.m_etc_state == (int)CYaku.mj_yaku_jp_c.MJ_YAKU_ETC_STATE.MJEF_BOTH)
				{
					ptr_player.set_wininfo_flag(CServer.MJ_PLAYER_WININFO_FLAG.MJ_PWF_1WAIT_3DISCARDED);
				}
				else if (packet_sl.m_etc_state == (int)CYaku.mj_yaku_jp_c.MJ_YAKU_ETC_STATE.MJEF_YAKUMANBREAK ||
				         packet_sl.m_etc_state == (int)CYaku.mj_yaku_jp_c.MJ_YAKU_ETC_STATE.MJEF_BOTH)
				{
					ptr_player.set_wininfo_flag(CServer.MJ_PLAYER_WININFO_FLAG.MJ_PWF_YAKUMAN_BREAK);
				}
			}
			
			// A hand scoring exactly one fan in total gets MJ_PWF_1FAN.
			if (ptr.fan_sum == 1)
			{
				ptr_player.set_wininfo_flag(CServer.MJ_PLAYER_WININFO_FLAG.MJ_PWF_1FAN);
			}

			// The result type from fan sum and total_ceiling_point is compared as an enum, so
			// MJY_GRT_BAIMAN and any type ranked above it set MJ_PCF_BAIMAN_RON.
			if (CYakuUtilities.calc_game_result_type(ptr.fan_sum, ptr.point.total_ceiling_point) >= CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_BAIMAN)
			{
				ptr_player.set_player_check_flag(CServer.MJ_PLAYER_CHECK_FLAG.MJ_PCF_BAIMAN_RON);
			}
			
			//승리자 정보 갱신
			play_winner.player_index = packet_sl.m_player;
			// Winner fields come straight from the checker's result: total_ceiling_point, fan_sum
			// and the three grade values. The loser set just below is always the turn player,
			// whether the tile came from a discard or a kan.
			play_winner.winner_state = GlobalDefines.MJ_WINNER_STATE.MJPS_RON;
			play_winner.point = ptr.point.total_ceiling_point;
			play_winner.fan = ptr.fan_sum;
			play_winner.grade_leader = ptr.grade_leader;
			play_winner.grade_member = ptr.grade_member;
			play_winner.grade_alone = ptr.grade_alone;
			// The five dora counts are read from get_info_dora(), one call per field.
			play_winner.m_dora_count_in_handtile = yaku.get_info_dora().dora_count;
			play_winner.m_total_dora_count_in_handtile = yaku.get_info_dora().total_dora_count;
			play_winner.m_kandora_count_in_handtile = yaku.get_info_dora().kandora_count;
			play_winner.m_reddora_count_in_handtile = yaku.get_info_dora().reddora_count;
			play_winner.m_uradora_count_in_handtile = yaku.get_info_dora().uradora_count;

			//패자 정보 갱신
			m_game.player_loser = m_game.player_turn;

			// The winning tile is stored with both index and type; any check other than the two
			// kan kinds is treated as a discard.
			switch (play_play.check)
			{
				case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_LATE : // 칸짱
				case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_CLOSE: // 안깡
					play_winner.m_draw_tile.index = m_game.declare_kan_tile;
					play_winner.m_draw_tile.type = (sbyte)m_game.tiles [ m_game.declare_kan_tile ];
					break;
				default:
					play_winner.m_draw_tile.index = play_turn.discards[play_turn.discard_count -1];
					play_winner.m_draw_tile.type = (sbyte)m_game.tiles [ play_turn.discards[play_turn.discard_count -1] ];
					break;
			}

			// hands is read after RenewalHandTilesAlongClient has run with the packet's hand
			// tiles, and each entry is stored with both index and type.
			play_winner.m_hand_tile_count = (short)play_play.hand_count;
			for(int i = 0; i < play_winner.m_hand_tile_count; i++)
			{
				play_winner.m_hand_tiles[i].index   = play_play.hands[i];
				play_winner.m_hand_tiles[i].type    = (sbyte)m_game.tiles[play_play.hands[i]];
			}
			
			// 승자의 오픈 정보
			play_winner.m_meld_count = play_play.meld_count;

			// Melds are stored as tile types only, unlike the hand and the winning tile above,
			// which keep their indices too.
			for(int i = 0; i < play_play.meld_count; i++)
			{
				GlobalDefines.mj_melds_type_s tmp_meld = new GlobalDefines.mj_melds_type_s (0);
				tmp_meld.meld_type = (sbyte) play_play.melds[i].meld_type;
				tmp_meld.tile_count = play_play.melds[i].tile_count;
				
				for(int j = 0; j < play_play.melds[i].tile_count; j++)
				{
					tmp_meld.tiles[j] = (sbyte)m_game.tiles[play_play.melds[i].tiles[j]];
				}

				play_winner.m_melds[i] = tmp_meld;
			}

			// 승자의 리치 시 도라
			if (play_play.riichi != 0)
			{
				// m_uradora_count is set to dora_count only for a riichi winner; otherwise this
				// slot's value is left as it was.
				play_winner.m_uradora_count = m_game.dora_count;
			}

			//승자 서버 선언 정보 갱신
			play_play.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RON;
			// The claimant's declare tiles are the whole hand, index and type, so
			// declare_tile_count equals hand_count.
			play_play.declare_tile_count = (short)play_play.hand_count;
			for (short i = 0; i < play_play.declare_tile_count; i++)
			{
				play_play.declare_tiles[i].index = play_play.hands[i];
				play_play.declare_tiles[i].type = (sbyte)m_game.tiles[play_play.hands[i]];
			}
			
			// Incrementing last keeps player_winner_count pointing at the next unused winner slot.
			m_game.player_winner_count++;
			
			//응답완료
			PlayerFlagSet(uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);

			// A tutorial server advances at once; a normal game advances only when
			// PlayerFlagGet(0) includes MJPF_RESPONSE and otherwise stays in its current state.
			if (is_this_tutorial_server())
			{
				SetState(MJ_SERVER_STATE.MJSS_GUK_DECLARED, null);
			}
			else if ((PlayerFlagGet(0) & (int)MJ_PLAYER_FLAG.MJPF_RESPONSE) != 0)
			{
				SetState(MJ_SERVER_STATE.MJSS_GUK_DECLARED, null);
			}
		}
		else
		{
			// Without a valid ron the claim is recorded as MJPD_PASS and counts as a response, and
			// no winner slot is used. Unlike the success path, this branch has no tutorial
			// shortcut and always checks PlayerFlagGet(0).
			play_play.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PASS;
			
			PlayerFlagSet(uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);
			if ((PlayerFlagGet(0) & (int)MJ_PLAYER_FLAG.MJPF_RESPONSE) != 0)
			{
				SetState(MJ_SERVER_STATE.MJSS_GUK_DECLARED, null);
			}
		}
		return true;
	}
	
	/// <summary>
	/// Validates an open kan on the turn player's newest discard. Three hand tiles from the packet
	/// plus the discard must form a kan, and the claimant must have fewer than four melds. Invalid
	/// claims are logged with a warning in a normal game, or answered with answer type 8 on a
	/// tutorial server.
	/// </summary>
	bool OnDelcareKan(uint uid, object packet)
	{
		CPacket.pk_guk_kan_c packet_sl = (CPacket.pk_guk_kan_c)packet;

		if (packet_sl.game_cmdtype != 1)
		{
			CUtil.Log("OnDelcareKan : Invalid cmdtype " + packet_sl.game_cmdtype);
			return true;
		}
		
		// Only MJSS_GUK_DISCARDED is accepted, so unlike ron, a kan cannot be called in
		// MJSS_GUK_KANED.
		if (m_state != CServer.MJ_SERVER_STATE.MJSS_GUK_DISCARDED)
		{
			CUtil.Log("OnDelcareKan : Invalid m_state " + m_state);
			return true;
		}
		
		if (packet_sl.m_player == m_game.player_turn)
		{
			CUtil.Log("OnDelcareKan : packet_player == turn_player)" +  packet_sl.m_player);
			return true;
		}
		
		if (packet_sl.m_player < 0 || packet_sl.m_player >= m_game.players.Length)
		{
			CUtil.Log("OnDelcareKan : Invalid player " + packet_sl.m_player);
			return true;
		}
		
		mj_player_s play_play = m_game.players[packet_sl.m_player];
		mj_player_s play_turn = m_game.players[m_game.player_turn];

		// At least three entries are required because slots 0 to 2 are checked against the hand
		// below; the upper bound keeps the copy loop within declare_tiles.
		if (packet_sl.m_tiles == null || packet_sl.m_tiles.Length < 3 || packet_sl.m_tiles.Length > play_play.declare_tiles.Length)
		{
			CUtil.Log("OnDelcareKan : Invalid tile count");
			return true;
		}
		// Each index is checked against m_game.tiles before the copy loop uses it as an index.
		for (int i = 0; i < packet_sl.m_tiles.Length; i++)
		{
			short tile_index = packet_sl.m_tiles[i].index;
			if (tile_index < 0 || tile_index >= m_game.tiles.Length)
			{
				CUtil.Log("OnDelcareKan : Invalid tile index " + tile_index);
				return true;
			}
		}

		// The claimant's declare fields are written from the packet before the hand and kan checks
		// run.
		play_play.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN;
		play_play.declare_tile_count = (short) packet_sl.m_tiles.Length;
		
		for (short i = 0; i < play_play.declare_tile_count; i++)
		{
			short tmp_index = packet_sl.m_tiles[i].index;

			play_play.declare_tiles[i].index    = tmp_index;
			play_play.declare_tiles[i].type     = (sbyte)m_game.tiles[tmp_index];
		}

		// Slot 3 always becomes the discarded tile; if the packet sent four or more entries, its
		// fourth is overwritten here.
		play_play.declare_tiles[3].index = play_turn.discards[play_turn.discard_count - 1];
		play_play.declare_tiles[3].type = (sbyte)m_game.tiles[play_turn.discards[play_turn.discard_count - 1]];
		
		// Each of the first three tiles must be in the claimant's hand, the four types must pass
		// is_kan, and a player who already has four melds cannot call.
		if (!CheckPlayerHandTile(play_play, play_play.declare_tiles[0].index)
			|| !CheckPlayerHandTile(play_play, play_play.declare_tiles[1].index)
		    || !CheckPlayerHandTile(play_play, play_play.declare_tiles[2].index)
		    || !CYakuUtilities.is_kan((GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles [ 0 ].type,
		                                      (GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles [ 1 ].type,
		                                      (GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles [ 2 ].type,
		                                      (GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles [ 3 ].type)
		    || play_play.meld_count >= 4)
		{
			// On a tutorial server a wrong call is answered with answer type 8 and mark false; in
			// a normal game it is only logged.
			if (is_this_tutorial_server ())
			{
				m_game.tutorial_correct_answer = false;
				m_game.tutorial_correct_answer_type = 8;

				CPacket.pk_tutorial_answer_c pk = new CPacket.pk_tutorial_answer_c ();

				pk.m_mark = false;
				pk.m_type = 8;

				SendPacketToClient (0, pk);
			}
			else
			{
				CUtil.LogWarning("OnDelcareKan : Kick player " + play_play.uid);
			}
			return true;
		}

		// The tutorial check receives all four tile types, with the three hand tiles first and the
		// discard last.
		CYaku.player_declare_s decl = new CYaku.player_declare_s();
		decl.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN;
		decl.tile_count = 4;
		decl.tiles[0] = (GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles [ 0 ].type;
		decl.tiles[1] = (GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles [ 1 ].type;
		decl.tiles[2] = (GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles [ 2 ].type;
		decl.tiles[3] = (GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles [ 3 ].type;
		
		int answer_type = 0;
		int goal_type = 0;
		switch ( on_tutorial_check_answer (
			packet_sl.m_player,
			decl,
			GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN,
			ref answer_type,
			ref goal_type
			)
			)
		{
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD1	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD2	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD3	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GESTUREBAD	:
			m_game.tutorial_correct_answer = false;
			m_game.tutorial_correct_answer_type = (sbyte)answer_type;
			
			CPacket.pk_tutorial_answer_c pk = new CPacket.pk_tutorial_answer_c ();

			pk.m_mark = false;
			pk.m_type = (sbyte)answer_type;
			pk.m_goal = (sbyte)goal_type;

			SendPacketToClient (0, pk);
			return true;
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD1	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD2	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD3	:
			m_game.tutorial_correct_answer = true;
			m_game.tutorial_correct_answer_type = (sbyte)answer_type;
			break;
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS	:
			break;
		}

		// Kan sets MJPF_RESPONSE only here, after the tutorial check, and for the sender's uid.
		PlayerFlagSet(uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);

		if (is_this_tutorial_server())
		{
			SetState(MJ_SERVER_STATE.MJSS_GUK_DECLARED, null);
		}
		else if ((PlayerFlagGet(0) & (int)MJ_PLAYER_FLAG.MJPF_RESPONSE) != 0)
		{
			SetState(MJ_SERVER_STATE.MJSS_GUK_DECLARED, null);
		}
		return true;
	}
	
	
	/// <summary>
	/// Validates a pon on the turn player's newest discard. Two hand tiles from the packet plus the
	/// discard must form a pon, and the claimant must have fewer than four melds.
	/// </summary>
	bool OnDelcarePon(uint uid, object packet)
	{
		CPacket.pk_guk_pon_c packet_sl = (CPacket.pk_guk_pon_c)packet;

		if (packet_sl.game_cmdtype != 1)
		{
			CUtil.Log("OnDelcarePon : Invalid cmdtype " + packet_sl.game_cmdtype);
			return true;
		}
		
		// Unlike ron and kan, a pon sent in the wrong state on a tutorial server is answered as a
		// wrong call with answer type 8 instead of only being logged.
		if (m_state != CServer.MJ_SERVER_STATE.MJSS_GUK_DISCARDED)
		{
			if (is_this_tutorial_server())
			{
				m_game.tutorial_correct_answer = false;
				m_game.tutorial_correct_answer_type = 8;

				CPacket.pk_tutorial_answer_c pk = new CPacket.pk_tutorial_answer_c ();

				pk.m_mark = false;
				pk.m_type = 8;

				SendPacketToClient (0, pk);
			}
			else
			{
				CUtil.Log("OnDelcarePon : Invalid m_state " + m_state);
			}
			return true;
		}
		
		if (packet_sl.m_player == m_game.player_turn)
		{
			CUtil.Log("OnDelcarePon : packet_player == turn_player");
			return true;
		}
		
		if (packet_sl.m_player < 0 || packet_sl.m_player >= m_game.players.Length)
		{
			CUtil.Log("OnDelcarePon : Invalid player " + packet_sl.m_player);
			return true;
		}
		
		// Get both
		mj_player_s play_play = m_game.players[packet_sl.m_player];
		mj_player_s play_turn = m_game.players[m_game.player_turn];

		// Two entries are the minimum, since slots 0 and 1 are checked against the hand; a third
		// entry, if sent, is overwritten by the discard below.
		if (packet_sl.m_tiles == null || packet_sl.m_tiles.Length < 2 || packet_sl.m_tiles.Length > play_play.declare_tiles.Length)
		{
			CUtil.Log("OnDelcarePon : Invalid tile count");
			return true;
		}
		for (int i = 0; i < packet_sl.m_tiles.Length; i++)
		{
			short tile_index = packet_sl.m_tiles[i].index;
			if (tile_index < 0 || tile_index >= m_game.tiles.Length)
			{
				CUtil.Log("OnDelcarePon : Invalid tile index " + tile_index);
				return true;
			}
		}

		play_play.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON;
		play_play.declare_tile_count = (short) packet_sl.m_tiles.Length;

		for (short i = 0; i < play_play.declare_tile_count; i++)
		{
			short tmp_index = packet_sl.m_tiles[i].index;

			play_play.declare_tiles[i].index    = tmp_index;
			play_play.declare_tiles[i].type     = (sbyte)m_game.tiles[tmp_index];
		}

		play_play.declare_tiles[2].index = play_turn.discards[play_turn.discard_count - 1];
		play_play.declare_tiles[2].type = (sbyte)m_game.tiles[play_turn.discards[play_turn.discard_count - 1]];
		
		// MJ_PGF_PON_WIND is set when the claimed tile equals the claimant's own wind tile; this
		// happens before the pon is validated below.
		if (play_play.declare_tiles[2].type == (int)CYakuUtilities.get_tile_from_wind(play_play.wind))
		{
			play_play.set_player_guk_flag(CServer.MJ_PLAYER_GUK_FLAG.MJ_PGF_PON_WIND);
		}

		// Both hand tiles must be held by the claimant, the three types must pass is_pon, and
		// meld_count must be below four.
		if (!CheckPlayerHandTile(play_play, play_play.declare_tiles [ 0 ].index)
			|| !CheckPlayerHandTile(play_play, play_play.declare_tiles [ 1 ].index)
		    || !CYakuUtilities.is_pon((GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles[0].type,
		                                      (GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles[1].type,
		                                      (GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles[2].type)
		    || play_play.meld_count >= 4)
		{
            if (is_this_tutorial_server())
            {
                m_game.tutorial_correct_answer = false;
                m_game.tutorial_correct_answer_type = 8;

                CPacket.pk_tutorial_answer_c pk = new CPacket.pk_tutorial_answer_c();

                pk.m_mark = false;
                pk.m_type = 8;

                SendPacketToClient(0, pk);
            }
            else
            {
                CUtil.LogWarning("OnDelcarePon : Kick player " + play_play.uid + "(" + play_play.declare_tiles[0].type + " " + play_play.declare_tiles[1].type + " " + play_play.declare_tiles[2].type + ")");
            }
            
			return true;
		}

		// For pon and chi, MJPF_RESPONSE is set for the claimant's uid before the tutorial check
		// and again for the sender's uid after it.
		PlayerFlagSet(play_play.uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);
        
		CYaku.player_declare_s decl = new CYaku.player_declare_s();
		decl.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON;
		decl.tile_count = 3;
		decl.tiles[0] = (GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles[0].type;
		decl.tiles[1] = (GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles[1].type;
		decl.tiles[2] = (GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles[2].type;
		
		int answer_type = 0;
		int goal_type = 0;
		switch ( on_tutorial_check_answer (
			packet_sl.m_player,
			decl,
			GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN,
			ref answer_type,
			ref goal_type
			)
			)
		{
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD1	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD2	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD3	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GESTUREBAD	:
			m_game.tutorial_correct_answer = false;
			m_game.tutorial_correct_answer_type = (sbyte)answer_type;
			
			CPacket.pk_tutorial_answer_c pk = new CPacket.pk_tutorial_answer_c ();
			
			pk.m_mark = false;
			pk.m_type = (sbyte)answer_type;
			pk.m_goal = (sbyte)goal_type;

			SendPacketToClient (0, pk);
			return true;
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD1	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD2	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD3	:
			m_game.tutorial_correct_answer = true;
			m_game.tutorial_correct_answer_type = (sbyte)answer_type;
			break;
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS	:
			break;
		}
        
		PlayerFlagSet(uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);

		if (is_this_tutorial_server())
		{
			SetState(MJ_SERVER_STATE.MJSS_GUK_DECLARED, null);
		}
		else if ((PlayerFlagGet(0) & (int)MJ_PLAYER_FLAG.MJPF_RESPONSE) != 0)
		{
			SetState(MJ_SERVER_STATE.MJSS_GUK_DECLARED, null);
		}
		return true;
	}

	/// <summary>
	/// Validates a chi on the turn player's newest discard using two hand tiles from the packet.
	/// The two are ordered by type, and all three types are sorted before is_chi, so the client may
	/// send them in any order.
	/// </summary>
	bool OnDelcareChi(uint uid, object packet)
	{
		CPacket.pk_guk_chi_c packet_sl = (CPacket.pk_guk_chi_c)packet;

		if (packet_sl.game_cmdtype != 1)
		{
			CUtil.Log("OnDelcareChi : Invalid cmdtype " + packet_sl.game_cmdtype);
			return true;
		}
		if (m_state != CServer.MJ_SERVER_STATE.MJSS_GUK_DISCARDED)
		{
			if (is_this_tutorial_server())
			{
				m_game.tutorial_correct_answer = false;
				m_game.tutorial_correct_answer_type = 8;

				CPacket.pk_tutorial_answer_c pk = new CPacket.pk_tutorial_answer_c ();

				pk.m_mark = false;
				pk.m_type = 8;

				SendPacketToClient (0, pk);
			}
			else
			{
				CUtil.Log("OnDelcareChi : Invalid m_state " + m_state);
			}
			return true;
		}
		
		if (packet_sl.m_player == m_game.player_turn)
		{
			CUtil.Log("OnDelcareChi : packet_player == turn_player");
			return true;
		}
		
		if (packet_sl.m_player < 0 || packet_sl.m_player >= m_game.players.Length)
		{
			CUtil.Log("OnDelcareChi : Invalid player " + packet_sl.m_player);
			return true;
		}
		
		// Get both
		mj_player_s play_play = m_game.players[packet_sl.m_player];
		mj_player_s play_turn = m_game.players[m_game.player_turn];

		if (packet_sl.m_tiles == null || packet_sl.m_tiles.Length < 2 || packet_sl.m_tiles.Length > play_play.declare_tiles.Length)
		{
			CUtil.Log("OnDelcareChi : Invalid tile count");
			return true;
		}
		for (int i = 0; i < packet_sl.m_tiles.Length; i++)
		{
			short tile_index = packet_sl.m_tiles[i].index;
			if (tile_index < 0 || tile_index >= m_game.tiles.Length)
			{
				CUtil.Log("OnDelcareChi : Invalid tile index " + tile_index);
				return true;
			}
		}

		// As with pon, the declare fields are filled from the packet before any of the checks
		// below.
		play_play.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI;
		play_play.declare_tile_count = (short)packet_sl.m_tiles.Length;

		for (short i = 0; i < play_play.declare_tile_count; i++)
		{
			short tmp_index = packet_sl.m_tiles [ i ].index;
			play_play.declare_tiles [ i ].index = tmp_index;
			play_play.declare_tiles [ i ].type = (sbyte)m_game.tiles [ tmp_index ];
		}
		
		// bubble
		if (play_play.declare_tiles [ 0 ].type > play_play.declare_tiles [ 1 ].type)
		{
			// A single swap orders the two hand tiles so slot 0 holds the lower type; for example
			// types 7 and 5 become 5 and 7.
			GlobalDefines.mj_tile_type_s tmp_type = play_play.declare_tiles [ 0 ];

			play_play.declare_tiles [ 0 ] = play_play.declare_tiles [ 1 ];

			play_play.declare_tiles [ 1 ] = tmp_type;
		}


		// Slot 2 is the discard, so declare_tiles itself is not in sequence order.
		play_play.declare_tiles [ 2 ].index = play_turn.discards [ play_turn.discard_count - 1 ];
		play_play.declare_tiles [ 2 ].type = (sbyte)m_game.tiles [ play_turn.discards [ play_turn.discard_count - 1 ] ];
		
		// The sorted list is what is_chi receives: with hand types 5 and 7 and a discard of 6 it
		// gets 5, 6, 7, while declare_tiles holds 5, 7, 6.
		List<GlobalDefines.MJ_TILE_TYPE> tile_list = new List<GlobalDefines.MJ_TILE_TYPE>();
		tile_list.Add ( (GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles [ 0 ].type );
		tile_list.Add ( (GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles [ 2 ].type );
		tile_list.Add ( (GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles [ 1 ].type );
		tile_list.Sort ();



		// Hand membership is checked by the indices in declare_tiles, which follow the swapped
		// order.
		if (! CheckPlayerHandTile ( play_play, play_play.declare_tiles [ 0 ].index )
		    || ! CheckPlayerHandTile ( play_play, play_play.declare_tiles [ 1 ].index )
		    || ! CYakuUtilities.is_chi (
			    tile_list [ 0 ], tile_list [ 1 ], tile_list [ 2 ]
			    )
		    || play_play.meld_count >= 4
		    )
		{
			if (is_this_tutorial_server())
			{
				m_game.tutorial_correct_answer = false;
				m_game.tutorial_correct_answer_type = 8;

				CPacket.pk_tutorial_answer_c pk = new CPacket.pk_tutorial_answer_c ();

				pk.m_mark = false;
				pk.m_type = 8;

				SendPacketToClient (0, pk);
			}
			else
			{
				CUtil.LogWarning("OnDelcareChi : Kick player " + play_play.uid);
			}
			return true;
		}


		// The tutorial check below receives the types in declare_tiles order, not the sorted list.
		PlayerFlagSet(play_play.uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);

		CYaku.player_declare_s decl = new CYaku.player_declare_s();
		decl.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI;
		decl.tile_count = 3;
		decl.tiles[0] = (GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles [ 0 ].type;
		decl.tiles[1] = (GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles [ 1 ].type;
		decl.tiles[2] = (GlobalDefines.MJ_TILE_TYPE)play_play.declare_tiles [ 2 ].type;
		
		int answer_type = 0;
		int goal_type = 0;
		switch ( on_tutorial_check_answer (
			packet_sl.m_player,
			decl,
			GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN,
			ref answer_type,
			ref goal_type
			)
			)
		{
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD1	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD2	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD3	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GESTUREBAD	:
			m_game.tutorial_correct_answer = false;
			m_game.tutorial_correct_answer_type = (sbyte)answer_type;
			
			CPacket.pk_tutorial_answer_c pk = new CPacket.pk_tutorial_answer_c ();

			pk.m_mark = false;
			pk.m_type = (sbyte)answer_type;
			pk.m_goal = (sbyte)goal_type;

			SendPacketToClient (0, pk);
			return true;
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD1	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD2	:
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD3	:
			m_game.tutorial_correct_answer = true;
			m_game.tutorial_correct_answer_type = (sbyte)answer_type;
			break;
		case MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS	:
			break;
		}
		
		PlayerFlagSet(uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);
		
		if (is_this_tutorial_server())
		{
			SetState(MJ_SERVER_STATE.MJSS_GUK_DECLARED, null);
		}
		else if ((PlayerFlagGet(0) & (int)MJ_PLAYER_FLAG.MJPF_RESPONSE) != 0)
		{
			SetState(MJ_SERVER_STATE.MJSS_GUK_DECLARED, null);
		}
		return true;
	}

}
