/*
 * Handles the turn player's declaration requests during a hand: tsumo win, closed kan, added kan,
 * riichi and discard. Each handler casts the packet and rejects it unless it is CT_REQ, the server
 * state allows it and the sender is m_game.player_turn. It then writes the declaration into the
 * player's declare fields, sets MJPF_RESPONSE, runs the tutorial answer check and moves on with
 * SetState. Every path returns true, so the return value never reports a rejection. The kan,
 * riichi and discard handlers also set the shared m_declare_player_index; tsumo does not, and
 * instead fills m_game.player_winner[0] when the yaku engine allows the win.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Object = System.Object;
using byte_t = System.SByte;
using short_t = System.Int16;
using ushort_t = System.UInt16;
using int_t = System.Int32;
using uint_t = System.UInt32;


using MJ_WIND = GlobalDefines.MJ_WIND;
using string_hash_t = System.UInt32;


using MJ_TILE_TYPE = GlobalDefines.MJ_TILE_TYPE;
using MJ_PLAYER_DECLARE = GlobalDefines.MJ_PLAYER_DECLARE;
using MJ_WINNER_STATE = GlobalDefines.MJ_WINNER_STATE;

public partial class CServer : MonoBehaviour {
    //////////////////////////////////////////////////////////////////////////
    // Events
	// 폐기패킷(pk_guk_tsumo_c) - 쯔모선언
	private Boolean OnDeclareTsumo(uint_t uid, Object packet) {
		// The caller passes the packet as Object, and it is cast straight to the tsumo request
		// type.
		var req = (CPacket.pk_guk_tsumo_c)packet;

        if (req.game_cmdtype != (sbyte)CPacket.mj_packet_base_c.CMDTYPE.CT_REQ) {
			CUtil.Log("OnDeclareTsumo : Invalid cmdtype " +  req.game_cmdtype);
            return true;
        }

        // A tsumo can only be declared right after a draw, so only MJSS_GUK_DRAWED is accepted
        // here, unlike the kan and discard handlers.
        if (m_state != MJ_SERVER_STATE.MJSS_GUK_DRAWED) {
            CUtil.Log("OnDeclareTsumo : Invalid m_state " + m_state);
            return true;
        }

        if (req.m_player != m_game.player_turn) {
			CUtil.Log("OnDeclareTsumo : packet_player != turn_player " +  req.m_player);
            return true;
        }

        // The response flag is set before the tutorial and yaku checks, so it stays set even when
        // one of them stops the declaration.
        var player = m_game.players[req.m_player];
        PlayerFlagSet(player.uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);

        // 쯔모우 가능 확인
        var declare = new CYaku.player_declare_s();
        declare.declare = MJ_PLAYER_DECLARE.MJPD_AGARI;
        declare.tile_count = 1;
        // The drawn tile is expected to be the last entry of player.hands, and that tile is what
        // gets declared as the winning tile.
        declare.tiles[0] = m_game.tiles[player.hands[player.hand_count - 1]];

        // 튜토리얼
        var tutorial_answer = 0;
        var tutorial_hint = 0;
        var RET = MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS;
        // Any BAD variant or GESTUREBAD sends the answer type and hint to the client and returns
        // before SetState, so the tsumo is not carried out. GOOD variants record success and
        // continue. PASS, and any value not listed, continues unchanged.
        switch (RET = on_tutorial_check_answer(req.m_player, declare, MJ_TILE_TYPE.MJTT_UNKNOWN, ref tutorial_answer, ref tutorial_hint)) {
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD1:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD2:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD3:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GESTUREBAD: {
            m_game.tutorial_correct_answer = false;
            m_game.tutorial_correct_answer_type = (sbyte)tutorial_answer;

            var notify = new CPacket.pk_tutorial_answer_c(); ;
            notify.m_mark = false;
            notify.m_type = (sbyte)tutorial_answer;
            notify.m_goal = (sbyte)tutorial_hint;        
            SendPacketToClient(0, notify);

            return true;
        }
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD1:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD2:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD3:
            m_game.tutorial_correct_answer = true;
            m_game.tutorial_correct_answer_type = (sbyte)tutorial_answer;
            break;
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS:
            break;
        }

        // Builds the input for the yaku engine from server-side tile indices, which are turned
        // into tile types through m_game.tiles.
        var check_desc = new CYaku.mj_yaku_jp_desc_s();
        check_desc.check = player.check;
        check_desc.passed_ron = player.passed_ron;

        // The drawn tile is split off here, and the loop below copies only the first hand_count -
        // 1 tiles, so the drawn tile is not counted twice.
        check_desc.draw_tile = m_game.tiles[player.hands[player.hand_count - 1]];

        for (short i = 0; i < player.hand_count - 1; i++) {
            check_desc.hand_tile_cont_subtract_draw_tile.Add(m_game.tiles[player.hands[i]]);
        }

        for (short i = 0; i < player.discard_count; i++) {
            check_desc.discarded_tile_cont.Add(m_game.tiles[player.discards[i]]);
        }

        for (short i = 0; i < player.meld_count; i++) {
            // Each meld is copied into a fresh mj_melds_type_s, with its stored tile indices
            // turned into tile types.
            GlobalDefines.mj_melds_type_s melds = new GlobalDefines.mj_melds_type_s(0);
            melds.meld_type = (sbyte)player.melds[i].meld_type;
            melds.tile_count = player.melds[i].tile_count;
            for (short j = 0; j < player.melds[i].tile_count; j++) {
                melds.tiles[j] = (sbyte)m_game.tiles[player.melds[i].tiles[j]];
            }
            check_desc.meld_cont.Add(melds);
        }

        // The engine is set up in order: first the game rule, then the round, then the hand. The
        // round wind is jan % 4, so for example jan 5 gives wind value 1.
        var yaku = new CYaku.mj_yaku_jp_c();
        yaku.startup_game(m_game.option_rule);
        yaku.startup_jan((MJ_WIND)(m_game.jan % 4));
        yaku.startup_guk(m_game.repeat, player.wind);
        {
            var doras = new List<MJ_TILE_TYPE>();
            for (short i = 0; i < m_game.dora_count; i++) {
                // dora_count indicators are read through DORA_INDEX. The loop below adds the same
                // number of URA_DORA_INDEX tiles, but only when the player is in riichi and the
                // rule recognizes uradora.
                doras.Add(m_game.tiles[DORA_INDEX(i)]);
            }

            // 뒷도라 리치일때는 뒷도라 포함함
            if (player.riichi != 0 &&
                m_game.option_rule.mj_optionrule_recognize_uradora()) {
                for (short i = 0; i < m_game.dora_count; i++) {
                    doras.Add(m_game.tiles[URA_DORA_INDEX(i)]);
                }
            }
            yaku.set_dora_tiles(doras);
        }

        yaku.set_riichi(player.riichi);

        // 첫쯔모입/멜드여부 확인
        if (player.no_other_declare == true) {
            if (player.riichi_tile_discard_time == player.discard_count) {
                // 리치전자쯔모
                check_desc.ippatsu = true;
            } else if (player.discard_count == 0) {
                // 서쯔모
                check_desc.ippatsu = true;

                for (byte_t i = 0; i < 4; i++) {
                    var p = m_game.players[i];
                    if (p.meld_count != 0 || p.stolen_count != 0) {
                        check_desc.ippatsu = false;
                        break;
                    }
                }
            }
        }

        // 화료패 위치
        check_desc.remain_tiles = 122 - m_game.drawing - m_game.kan_drawing;

        // 쯔모선언
        yaku.check(check_desc);
        // The hand is replaced with the client's copy only after the engine has approved the tsumo
        // using the server's own hand.
        if (yaku.enable_tsumo()) {
            RenewalHandTilesAlongClient(req.m_player, req.m_hand_tiles, req.m_hand_tile_count);

            // 쯔모성공 기록
            var result = m_game.player_winner[0];

            // 화료결과작성
            var yr = yaku.get_result().get_game_result();
            // gs is the same players entry as player above; both are indexed by req.m_player.
            var gs = m_game.players[req.m_player];

            result.yaku_count = yr.fan_cont.Count;
            for (int i = 0; i < result.yaku_count; i++) {
                result.yakus[i] = yr.fan_cont[i];

                // Only yaku types 8 through 18 go through the switch that sets yakuhai and related
                // flags. A type outside that range sets MJ_PWF_8DORA only when it is 56 and
                // carries 8 or more fan.
                if (8 <= result.yakus[i].yaku_type && result.yakus[i].yaku_type <= 18) {
                    switch ((CYaku.MJ_YAKU_TYPE)result.yakus[i].yaku_type) {
                    // All three dragon yakuhai types set the same pair of flags.
                    case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_HAKU:
                    case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_HATSU:
                    case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_CHUN:
                        gs.set_wininfo_flag(MJ_PLAYER_WININFO_FLAG.MJ_PWF_YAKUHAI);
                        gs.set_wininfo_flag(MJ_PLAYER_WININFO_FLAG.MJ_PWF_3WONTILE);
                        break;
                    // The round-wind and seat-wind yakuhai set identical flags, so these two case
                    // groups could share one body without changing behavior.
                    case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_TON:
                    case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_NAN:
                    case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_SHA:
                    case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_PEI:
                        gs.set_wininfo_flag(MJ_PLAYER_WININFO_FLAG.MJ_PWF_YAKUHAI);
                        gs.set_wininfo_flag(MJ_PLAYER_WININFO_FLAG.MJ_PWF_WINDTILE);
                        break;
                    case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_TON:
                    case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_NAN:
                    case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_SHA:
                    case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_PEI:
                        gs.set_wininfo_flag(MJ_PLAYER_WININFO_FLAG.MJ_PWF_YAKUHAI);
                        gs.set_wininfo_flag(MJ_PLAYER_WININFO_FLAG.MJ_PWF_WINDTILE);
                        break;
                    case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHINIISOO: {
                        // Checks the engine's merged melds, four slots, for a quad whose first
                        // tile type is 21. Each match sets MJ_PWF_KUJACK_CHUNGIL; repeated matches
                        // set the same flag again.
                        var melds = yaku.get_info_meld();
                        if (melds.get_kan_merged_count() > 0) {
                            for (int j = 0; j < 4; j++) {
                                if (GlobalDefines.MJ_IS_QUADS(melds.melds_merged[j].meld_type) &&
                                    melds.melds_merged[j].tiles[0] == 21) {
                                    gs.set_wininfo_flag(MJ_PLAYER_WININFO_FLAG.MJ_PWF_KUJACK_CHUNGIL);
                                }
                            }
                        }
                        break;
                    }
                    default:
                        break;
                    }
                } else if (result.yakus[i].yaku_type == 56 && result.yakus[i].fan >= 8) {
                    gs.set_wininfo_flag(MJ_PLAYER_WININFO_FLAG.MJ_PWF_8DORA);
                }
            }

            // m_etc_state acts like two bits. Value 1 sets the single-wait flag, 2 sets the
            // furiten flag, and 3 sets both. Values of 4 or more set neither.
            if (req.m_etc_state > 0) {
                if (req.m_etc_state == 1 || req.m_etc_state == 3) {
                    gs.set_wininfo_flag(MJ_PLAYER_WININFO_FLAG.MJ_PWF_1WAIT_3DISCARDED);
                } 

                if (req.m_etc_state == 2 || req.m_etc_state == 3) {
                    gs.set_wininfo_flag(MJ_PLAYER_WININFO_FLAG.MJ_PWF_FURYTEN_LUCKYAGARY);
                }
            }

            // Only a total of exactly one fan sets MJ_PWF_1FAN.
            if (yr.fan_sum == 1) {
                gs.set_wininfo_flag(MJ_PLAYER_WININFO_FLAG.MJ_PWF_1FAN);
            }

            // The result grade comes from the fan total and the ceiling point. Any grade at or
            // above MJY_GRT_BAIMAN marks the player with MJ_PCF_BAIMAN_TSUMO.
            if (CYakuUtilities.calc_game_result_type(yr.fan_sum, yr.point.total_ceiling_point) >= CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_BAIMAN) {
                gs.set_player_check_flag(MJ_PLAYER_CHECK_FLAG.MJ_PCF_BAIMAN_TSUMO);
            }

            // The winner record is filled only here, after the engine approved the win and after
            // the hand was renewed from the client. Hand and meld data below therefore reflect the
            // client's copy.
            result.player_index = req.m_player;
            result.winner_state = MJ_WINNER_STATE.MJPS_TSUMO;

            // 점수
            result.point = yr.point.total_ceiling_point;
            result.fan = yr.fan_sum;
            result.grade_leader = yr.grade_leader;
            result.grade_member = yr.grade_member;
            result.grade_alone = yr.grade_alone;

            // 도라해석
            result.m_dora_count_in_handtile = yaku.get_info_dora().dora_count;
            // Every dora breakdown value is read from the same get_info_dora result computed by
            // yaku.check.
            result.m_total_dora_count_in_handtile = yaku.get_info_dora().total_dora_count;
            result.m_kandora_count_in_handtile = yaku.get_info_dora().kandora_count;
            result.m_reddora_count_in_handtile = yaku.get_info_dora().reddora_count;
            result.m_uradora_count_in_handtile = yaku.get_info_dora().uradora_count;

            // 화료자
            m_game.player_loser = -1;

            // 화료패
            result.m_draw_tile.index = gs.hands[gs.hand_count - 1];
            // The winning tile is again taken as the last hand entry, and m_hand_tile_count below
            // excludes it.
            result.m_draw_tile.type = (sbyte)m_game.tiles[gs.hands[gs.hand_count - 1]];

            // 화료시 손패
            result.m_hand_tile_count = (short)(gs.hand_count - 1);
            for (short i = 0; i < gs.hand_count - 1; i++) {
                result.m_hand_tiles[i].index = gs.hands[i];
                result.m_hand_tiles[i].type = (sbyte)m_game.tiles[gs.hands[i]];
            }

            // 멜드갯수
            result.m_meld_count = gs.meld_count;
            // Melds are turned from indices into tile types, the same way as for check_desc, but
            // here they are stored in the winner record.
            for (short i = 0; i < gs.meld_count; i++) {
                GlobalDefines.mj_melds_type_s mm = new GlobalDefines.mj_melds_type_s(0);
                mm.meld_type = (sbyte)gs.melds[i].meld_type;
                mm.tile_count = gs.melds[i].tile_count;
                for (short j = 0; j < gs.melds[i].tile_count; j++) {
                    mm.tiles[j] = (sbyte)m_game.tiles[gs.melds[i].tiles[j]];
                }
                result.m_melds[i] = mm;
            }

            // 뒷도라패
            bool pressed_riichi = (gs.riichi != 0);
            // m_uradora_count is set to dora_count only when the winner is in riichi. Otherwise it
            // keeps whatever value the record already had.
            if (pressed_riichi) 
                result.m_uradora_count = m_game.dora_count;

            // 선언정보
            gs.declare = MJ_PLAYER_DECLARE.MJPD_AGARI;
            // Unlike the winner record, the declared tiles include the full hand, drawn tile
            // included.
            gs.declare_tile_count = (short)gs.hand_count;
            for (int i = 0; i < gs.declare_tile_count; i++) {
                gs.declare_tiles[i].index = gs.hands[i];
                gs.declare_tiles[i].type = (sbyte)m_game.tiles[gs.hands[i]];
            }
            m_game.player_winner_count = 1;

            // 쯔모처리 상태로 변경
            SetState(MJ_SERVER_STATE.MJSS_GUK_TSUMO, null);
        } else {
            // 화료 확정은 클라로부터 쯔모처리 완료 통지시에 보낸다.(클라에서 플레이어 턴 마무리 하고나서)
            SetState(MJ_SERVER_STATE.MJSS_GUK_SNATCHED, null);
        }
        // Reached both after a successful tsumo and after a rejected one.
        return true;
    }

	// 폐기패킷(pk_guk_kan_close_c) - 안깡선언
	private Boolean OnDeclareKanClose(uint_t uid, Object packet) {
		// Handles a closed kan of four tiles the player holds.
		var req = (CPacket.pk_guk_kan_close_c)packet;
        if (req.game_cmdtype != (sbyte)CPacket.mj_packet_base_c.CMDTYPE.CT_REQ) {
			CUtil.Log("OnDeclareKanClose : Invalid cmdtype " + req.game_cmdtype);
            return true;
        }

        // A closed kan is accepted after a draw, in MJSS_GUK_DORA, or in MJSS_GUK_SNATCHED, the
        // state a rejected tsumo leaves behind.
        switch (m_state) {
        case MJ_SERVER_STATE.MJSS_GUK_DORA:
        case MJ_SERVER_STATE.MJSS_GUK_DRAWED:
        case MJ_SERVER_STATE.MJSS_GUK_SNATCHED:
            break;
        default:
            CUtil.Log("OnDeclareKanClose : Invalid m_state " + m_state);
            return true;
        }

        if (req.m_player != m_game.player_turn) {
			CUtil.Log("OnDeclareKanClose : packet_player != turn_player " + req.m_player);
			return true;
		}

		// The declare fields and m_declare_player_index are written before validation, so they
		// stay set even when the checks below reject the request.
		var player = m_game.players[req.m_player];
        player.declare = MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED;
        player.declare_tile_count = 4;

        // Four tile indices are read from req.m_tiles, and their types come from the server's
        // m_game.tiles, not from the packet.
        for (int i = 0; i < player.declare_tile_count; i++) {
            var index = req.m_tiles[i].index;
            player.declare_tiles[i].index = index;
            player.declare_tiles[i].type = (sbyte)m_game.tiles[index];
        }
        m_declare_player_index = req.m_player;

        // 패 유효성 체크
        // 카운트 - 4개
        // 타입 - 같은 타입
        if (CheckPlayerHandTile(player, player.declare_tiles[0].index) == false ||
            CheckPlayerHandTile(player, player.declare_tiles[1].index) == false || 
            CheckPlayerHandTile(player, player.declare_tiles[2].index) == false || 
            CheckPlayerHandTile(player, player.declare_tiles[3].index) == false || 
            CYakuUtilities.is_kan((MJ_TILE_TYPE)player.declare_tiles[0].type, (MJ_TILE_TYPE)player.declare_tiles[1].type, (MJ_TILE_TYPE)player.declare_tiles[2].type, (MJ_TILE_TYPE)player.declare_tiles[3].type) == false ||
            player.meld_count >= 4) {
            // 튜토리얼
            if (is_this_tutorial_server()) {
                // On a tutorial server, an invalid kan is reported as answer type 8 with no goal
                // set.
                m_game.tutorial_correct_answer = false;
                m_game.tutorial_correct_answer_type = 8;

                var notify = new CPacket.pk_tutorial_answer_c(); ;
                notify.m_mark = false;
                notify.m_type = 8;
                SendPacketToClient(0, notify);
            }

			return true;
		}

        // MJPF_RESPONSE is set only after the request passes validation.
        PlayerFlagSet(player.uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);

        // Unless the value-2 bit of PlayerFlagGet(0) is set, the handler stops here: the
        // declaration is recorded but the tutorial check and the state change are skipped.
        if ((PlayerFlagGet(0) & 2u) == 0) {
            return true;
        }

        // 쯔모깡/잡기 가능판정
        var declare = new CYaku.player_declare_s();
        declare.declare = MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED;
        declare.tile_count = 4;
        declare.tiles[0] = (MJ_TILE_TYPE)player.declare_tiles[0].type;
        declare.tiles[1] = (MJ_TILE_TYPE)player.declare_tiles[1].type;
        declare.tiles[2] = (MJ_TILE_TYPE)player.declare_tiles[2].type;
        declare.tiles[3] = (MJ_TILE_TYPE)player.declare_tiles[3].type;

        // 튜토리얼
        var tutorial_answer = 0;
        var tutorial_hint = 0;
        var RET = MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS;
        // Kan declarations pass MJTT_UNKNOWN as the extra tile, while riichi and discard pass the
        // declared tile.
        switch (RET = on_tutorial_check_answer(req.m_player, declare, MJ_TILE_TYPE.MJTT_UNKNOWN, ref tutorial_answer, ref tutorial_hint)) {
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD1:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD2:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD3:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GESTUREBAD: {
            m_game.tutorial_correct_answer = false;
            m_game.tutorial_correct_answer_type = (sbyte)tutorial_answer;

            var notify = new CPacket.pk_tutorial_answer_c(); ;
            notify.m_mark = false;
            notify.m_type = (sbyte)tutorial_answer;
            notify.m_goal = (sbyte)tutorial_hint;
            SendPacketToClient(0, notify);

            return true;
        }
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD1:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD2:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD3:
            m_game.tutorial_correct_answer = true;
            m_game.tutorial_correct_answer_type = (sbyte)tutorial_answer;
            break;
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS:
            break;
        }

        // The state change passes no packet, so the next state works from the declare fields
        // written above.
        SetState(MJ_SERVER_STATE.MJSS_GUK_KAN_CLOSE, null);
        return true;
    }

	// 폐기패킷(pk_guk_kan_late_c) - 가카선언
	private Boolean OnDeclareKanLate(uint_t uid, Object packet) {
		// Handles an added kan: one tile from the hand joins an existing set meld.
		var req = (CPacket.pk_guk_kan_late_c)packet;
        if (req.game_cmdtype != (sbyte)CPacket.mj_packet_base_c.CMDTYPE.CT_REQ) {
			CUtil.Log("OnDeclareKanLate : Invalid cmdtype " + req.game_cmdtype);
            return true;
        }

        switch (m_state) {
        case MJ_SERVER_STATE.MJSS_GUK_DORA:
        case MJ_SERVER_STATE.MJSS_GUK_DRAWED:
        case MJ_SERVER_STATE.MJSS_GUK_SNATCHED:
            break;
        default:
            CUtil.Log("OnDeclareKanLate : Invalid m_state " + m_state);
            return true;
        }

        if (req.m_player != m_game.player_turn) {
			CUtil.Log("OnDeclareKanLate : packet_player != turn_player" + req.m_player);
			return true;
		}

        m_declare_player_index = req.m_player;

		var player = m_game.players[m_declare_player_index];
        player.declare = MJ_PLAYER_DECLARE.MJPD_KAN_LATE;
        player.declare_tile_count = 4;
        // The tile added from the hand goes in slot 3. Slots 0 to 2 are filled from the matching
        // meld below.
        player.declare_tiles[3].index = req.m_tile.index;
        player.declare_tiles[3].type = (sbyte)m_game.tiles[req.m_tile.index];

        // Looks for the first set meld whose first tile has the same MJGetTileAttr as the added
        // tile. It compares attributes rather than raw types, so tile types that differ but share
        // an attribute still match. If no meld matches, slots 0 to 2 keep their earlier contents
        // and is_kan decides.
        for (var i = 0; i < player.meld_count; i++) {
            var meld = player.melds[i];
            if (GlobalDefines.MJ_IS_SETS(meld.meld_type) == false) continue;

            if (GlobalDefines.MJGetTileAttr(m_game.tiles[meld.tiles[0]]) == GlobalDefines.MJGetTileAttr((MJ_TILE_TYPE)player.declare_tiles[3].type)) {
                player.declare_tiles[0].index = player.melds[i].tiles[0];
                player.declare_tiles[1].index = player.melds[i].tiles[1];
                player.declare_tiles[2].index = player.melds[i].tiles[2];
                player.declare_tiles[0].type =(sbyte)m_game.tiles[player.melds[i].tiles[0]];
                player.declare_tiles[1].type = (sbyte)m_game.tiles[player.melds[i].tiles[1]];
                player.declare_tiles[2].type = (sbyte)m_game.tiles[player.melds[i].tiles[2]];
                break;
            }
        }

        // 패 유효성 체크
        // 카운트 - 4개
        // 타입 - 같은 타입
        if (CheckPlayerHandTile(player, player.declare_tiles[3].index) == false ||
            CYakuUtilities.is_kan((MJ_TILE_TYPE)player.declare_tiles[0].type, (MJ_TILE_TYPE)player.declare_tiles[1].type, (MJ_TILE_TYPE)player.declare_tiles[2].type, (MJ_TILE_TYPE)player.declare_tiles[3].type) == false) {
            // 튜토리얼
            if (is_this_tutorial_server()) {
                m_game.tutorial_correct_answer = false;
                m_game.tutorial_correct_answer_type = 8;

                var notify = new CPacket.pk_tutorial_answer_c(); ;
                notify.m_mark = false;
                notify.m_type = 8;
                SendPacketToClient(0, notify);
            }
			return true;
		}

        // Unlike OnDeclareKanClose, there is no PlayerFlagGet(0) gate after the response flag is
        // set.
        PlayerFlagSet(player.uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);

        // 쯔모깡/잡기 가능판정
        var declare = new CYaku.player_declare_s();
        declare.declare = MJ_PLAYER_DECLARE.MJPD_KAN_LATE;
        declare.tile_count = 4;
        declare.tiles[0] = (MJ_TILE_TYPE)player.declare_tiles[0].type;
        declare.tiles[1] = (MJ_TILE_TYPE)player.declare_tiles[1].type;
        declare.tiles[2] = (MJ_TILE_TYPE)player.declare_tiles[2].type;
        declare.tiles[3] = (MJ_TILE_TYPE)player.declare_tiles[3].type;

        // 튜토리얼
        var tutorial_answer = 0;
        var tutorial_hint = 0;
        var RET = MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS;
        switch (RET = on_tutorial_check_answer(req.m_player, declare, MJ_TILE_TYPE.MJTT_UNKNOWN, ref tutorial_answer, ref tutorial_hint)) {
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD1:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD2:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD3:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GESTUREBAD: {
            m_game.tutorial_correct_answer = false;
            m_game.tutorial_correct_answer_type = (sbyte)tutorial_answer;

            var notify = new CPacket.pk_tutorial_answer_c(); ;
            notify.m_mark = false;
            notify.m_type = (sbyte)tutorial_answer;
            notify.m_goal = (sbyte)tutorial_hint;        
            SendPacketToClient(0, notify);

            return true;
        }
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD1:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD2:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD3:
            m_game.tutorial_correct_answer = true;
            m_game.tutorial_correct_answer_type = (sbyte)tutorial_answer;
            break;
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS:
            break;
        }

        // Moves to MJSS_GUK_KAN_LATE with no packet; the declared tiles are read from the player's
        // declare fields.
        SetState(MJ_SERVER_STATE.MJSS_GUK_KAN_LATE, null);
        return true;
    }

	// 폐기패킷(pk_guk_riichi_c) - 리치선언
	private Boolean OnDeclareRiichi(uint_t uid, Object packet) {
		// Riichi is declared together with the discarded tile, given in req.m_tile.
		var req = (CPacket.pk_guk_riichi_c)packet;

        if (req.game_cmdtype != (sbyte)CPacket.mj_packet_base_c.CMDTYPE.CT_REQ) {
            CUtil.Log("OnDeclareRiichi : cmdtype != CT_REQ ~ " + req.game_cmdtype);
            return true;
        }

        // Riichi is only accepted right after a draw.
        if (m_state != MJ_SERVER_STATE.MJSS_GUK_DRAWED) {
            CUtil.Log("OnDeclareRiichi : Invalid m_state " + m_state);
            return true;
        }

        if (req.m_player != m_game.player_turn) {
			CUtil.Log("OnDeclareRiichi : packet_player != turn_player" + req.m_player);
			return true;
		}

        m_declare_player_index = req.m_player;

		var player = m_game.players[m_declare_player_index];
        player.declare = MJ_PLAYER_DECLARE.MJPD_RIICHI;
        player.declare_tile_count = 1;
        // The riichi tile is not checked against the hand here, unlike the discard handler, which
        // uses CheckPlayerHandTile.
        player.declare_tiles[0].index = req.m_tile.index;
        player.declare_tiles[0].type = (sbyte)m_game.tiles[req.m_tile.index];

        // 폐기 통지시 경유버퍼에 담긴 손패정보로 리셋
        RenewalHandTilesAlongClient(req.m_player, req.m_hand_tiles, req.m_hand_tile_count);
        PlayerFlagSet(player.uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);

        var declare = new CYaku.player_declare_s();
        declare.declare = MJ_PLAYER_DECLARE.MJPD_RIICHI;
        declare.tile_count = 1;
        declare.tiles[0] = (MJ_TILE_TYPE)player.declare_tiles[0].type;

        // 튜토리얼
        var tutorial_answer = 0;
        var tutorial_hint = 0;
        var RET = MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS;
        // The declared riichi tile is passed as the extra tile for the tutorial check.
        switch (RET = on_tutorial_check_answer(req.m_player, declare, declare.tiles[0], ref tutorial_answer, ref tutorial_hint)) {
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD1:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD2:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD3:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GESTUREBAD: {
            m_game.tutorial_correct_answer = false;
            m_game.tutorial_correct_answer_type = (sbyte)tutorial_answer;

            var notify = new CPacket.pk_tutorial_answer_c(); ;
            notify.m_mark = false;
            notify.m_type = (sbyte)tutorial_answer;
            notify.m_goal = (sbyte)tutorial_hint;        
            SendPacketToClient(0, notify);

            return true;
        }
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD1:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD2:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD3:
            m_game.tutorial_correct_answer = true;
            m_game.tutorial_correct_answer_type = (sbyte)tutorial_answer;
            break;
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS:
            break;
        }

        // Passes the original packet, so the riichi state can read the request again.
        SetState(MJ_SERVER_STATE.MJSS_GUK_RIICHI, packet);
        return true;
    }

	// 폐기패킷(pk_guk_discard_c) - 타패선언
	private Boolean OnDeclareDiscard(uint_t uid, Object packet) {
		// Handles a normal discard from the turn player.
		var req = (CPacket.pk_guk_discard_c)packet;
        if (req.game_cmdtype != (sbyte)CPacket.mj_packet_base_c.CMDTYPE.CT_REQ) {
			CUtil.Log("OnDeclareDiscard : Invalid cmdtype " + req.game_cmdtype);
            return true;
        }

        switch (m_state) {
        case MJ_SERVER_STATE.MJSS_GUK_DORA:
        case MJ_SERVER_STATE.MJSS_GUK_DRAWED:
        case MJ_SERVER_STATE.MJSS_GUK_SNATCHED:
            break;
        default:
            CUtil.Log("OnDeclareDiscard : Invalid m_state " + m_state);
            return true;
        }

        if (req.m_player != m_game.player_turn) {
            CUtil.Log("OnDeclareDiscard : packet_player != turn_player");
            return true;
        }

        m_declare_player_index = req.m_player;

		var player = m_game.players[m_declare_player_index];
        player.declare = MJ_PLAYER_DECLARE.MJPD_DISCARD;
        player.declare_tile_count = 1;

        // Records that the player passed on the nine-terminals option. The flag is set before
        // validation and stays set even if the request is rejected.
        if (req.m_passed_9tile9type == true) {
            player.set_player_guk_flag(MJ_PLAYER_GUK_FLAG.MJ_PGF_9J9PASS);
        }

        // 폐기패
        switch (player.riichi) {
        case CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE:
            player.declare_tiles[0].index = req.m_tile.index;
            player.declare_tiles[0].type = (sbyte)m_game.tiles[req.m_tile.index];
            break;
        case CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NORMAL:
        case CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_DOUBLE:
            player.declare_tiles[0].index = player.hands[player.hand_count - 1];
            player.declare_tiles[0].type = (sbyte)m_game.tiles[player.hands[player.hand_count - 1]];
            break;
        default:
            break;
        }

        // 패 유효성 체크
        if (CheckPlayerHandTile(player, player.declare_tiles[0].index) == false) {
            CUtil.LogWarning("OnDeclareDiscard : Kick player " + player.uid);
			return true;
		}

        // state 상이하다면 수정 및 응답
        if (player.state.exit == false && player.state.away != req.m_away) {
            player.state.away = req.m_away;

            var notify = new CPacket.pk_player_state_c();
            notify.m_player_index = req.m_player;
            notify.m_state = (sbyte)(player.state.away == false ? 0 : 1);
            SendPacketToClient(0, notify);
        }

        // 폐기 통지시 경유버퍼에 담긴 손패정보로 리셋
        RenewalHandTilesAlongClient(req.m_player, req.m_hand_tiles, req.m_hand_tile_count);
        PlayerFlagSet(player.uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);

        // 튜토리얼
        var declare = new CYaku.player_declare_s();
        declare.declare = MJ_PLAYER_DECLARE.MJPD_DISCARD;
        declare.tile_count = 1;
        declare.tiles[0] = (MJ_TILE_TYPE)player.declare_tiles[0].type;

        var tutorial_answer = 0;
        var tutorial_hint = 0;
        var RET = MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS;
        // The discarded tile is both the declared tile and the extra tile for the tutorial check.
        switch (RET = on_tutorial_check_answer(req.m_player, declare, declare.tiles[0], ref tutorial_answer, ref tutorial_hint)) {
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD1:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD2:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD3:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GESTUREBAD: {
            m_game.tutorial_correct_answer = false;
            m_game.tutorial_correct_answer_type = (sbyte)tutorial_answer;

            var notify = new CPacket.pk_tutorial_answer_c(); ;
            notify.m_mark = false;
            notify.m_type = (sbyte)tutorial_answer;
            notify.m_goal = (sbyte)tutorial_hint;        
            SendPacketToClient(0, notify);

            return true;
        }
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD1:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD2:
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD3:
            m_game.tutorial_correct_answer = true;
            m_game.tutorial_correct_answer_type = (sbyte)tutorial_answer;
            break;
        case MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS:
            break;
        }

        // Passes the typed request on, so the discard state can read its fields.
        SetState(MJ_SERVER_STATE.MJSS_GUK_DISCARD, req);
        return true;
    }
}
