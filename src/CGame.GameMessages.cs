/*
 * Routes incoming game commands into a client state machine and rebuilds the table from reset
 * snapshots. OnGameMessage drops most commands while rejoining. It turns each phase command into
 * an MJ_CLIENT_STATE and passes it, with the raw buffer, to SetState, which runs the old state's
 * leave action and the new state's enter action. Other commands go to their own handlers. The
 * reset path applies match settings, players, dora, discards, melds and hands in that order while
 * the resetting flag is set, then either resumes a rejoin or hides tiles and acknowledges.
 * on_update_ui and OnUpdateInfo refresh the HUD: turn marker, which hand tiles can be clicked,
 * player bars and the tile counter.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using System;

public partial class CGame : CMsgHandler
{
    public void OnGameMessage(ushort cmd, NetBuffer msg)
    {
        // While rejoining, every command except MJCMD_PLAYER_STATE and MJCMD_RESET is dropped, so
        // state changes sent during a rejoin are lost rather than queued. The table is rebuilt
        // from the reset packet.
        if (m_scpGlobal.get_rejoinning() && cmd != (ushort)CPacket.MJ_COMMAND.MJCMD_PLAYER_STATE && cmd != (ushort)CPacket.MJ_COMMAND.MJCMD_RESET)
        {
            CUtil.Log("ignore cmd (now rejoinning) : " + (CPacket.MJ_COMMAND)cmd);
            return;
        }
        // MSG, READY and OBSERVER_READY are accepted but do nothing. Commands with no case fall to
        // the default branch, which only logs, so adding a command means adding a case here.
        switch ((CPacket.MJ_COMMAND)cmd)
        {
            case CPacket.MJ_COMMAND.MJCMD_MSG:
                break;
            case CPacket.MJ_COMMAND.MJCMD_READY:
                break;
            case CPacket.MJ_COMMAND.MJCMD_PURGE_START:
                on_purge_start();
                break;
            case CPacket.MJ_COMMAND.MJCMD_OBSERVER_READY:
                break;
            case CPacket.MJ_COMMAND.MJCMD_GAME_STARTUP:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GAME_STARTUP, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GAME_CLEANUP:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GAME_CLEANUP, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GAME_END:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GAME_END, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GAME_REMATCH:
                // Rematch data is applied only while the state is GAME_CLEANUP and the final
                // result UI exists; otherwise the packet is dropped without being parsed. Unlike
                // the phase commands, this case never changes m_eState.
                if (m_eState == GlobalDefines.MJ_CLIENT_STATE.MJCS_GAME_CLEANUP)
                {
                    CUiFinalResult cs = m_scpHud.GetUiFinalResult();
                    if (cs != null)
                    {
                        CPacket.pk_game_rematch_c result = new CPacket.pk_game_rematch_c();
                        result.SetBytes(msg.mBuff);
                        // Entries are matched to seats by their player_index field, not by array
                        // position; an index for which get_player returns null is skipped.
                        for (int ii = 0; ii < result.m_players.Length; ii++)
                        {
                            CPlayer p = get_player(result.m_players[ii].player_index);
                            if (p != null)
                            {
                                p.set_rematch(result.m_players[ii].rematch);
                                p.set_rematch_state((GlobalDefines.MJ_REMATCH_STATE)result.m_players[ii].rematch_state);
                            }
                        }
                        // The final result UI is refreshed once, after every listed player has
                        // been updated.
                        cs.update_rematch_state();
                    }
                }
                break;
            case CPacket.MJ_COMMAND.MJCMD_GAME_REMATCH_START:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GAME_REMATCH_START, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_JAN_STARTUP:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_JAN_STARTUP, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_JAN_CLEANUP:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_JAN_CLEANUP, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_STARTUP:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_STARTUP, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_CLEANUP:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_CLEANUP, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_SETUP:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_SETUP, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_DEAL:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DEAL, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_DORA:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DORA, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_DRAW:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DRAW, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_DRAWED:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DRAWED, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_TSUMO:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_TSUMO, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_KAN_CLOSE:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_KAN_CLOSE, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_KAN_LATE:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_KAN_LATE, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_KANED:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_KANED, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_RIICHI:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_RIICHI, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_RIICHIED:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_RIICHIED, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_SNATCHED:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_SNATCHED, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_DISCARD:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DISCARD, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_DISCARDED:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DISCARDED, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_RON:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_RON, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_KAN:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_KAN, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_PON:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_PON, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_CHI:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_CHI, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_TENPAI:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_TENPAI, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_RYYUKOYKU:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_RYUUKYOKU, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_SCORE:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_SCORING, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_COLDGAME:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_COLDGAME, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_TILESET:
                on_tileset();
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_TIMEOUT:
                on_timeout(msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_PLAYER_STATE:
                on_player_state(msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_RESET:
                on_reset(msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_PLAYER_INFO:
                on_player_game_end(msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_GUK_PASSED_AGARI:
                on_passed_agari(msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_TUTO_STARTUP:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_TUTO_STARTUP, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_TUTO_CHAPTER_SELECT:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_TUTO_CHAPTER_SELECT, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_TUTO_CHAPTER_STARTUP:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_TUTO_CHAPTER_STARTUP, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_TUTO_SCENE_STARTUP:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_TUTO_SCENE_STARTUP, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_TUTO_ANSWER:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_TUTO_ANSWER, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_TUTO_SCENE_CLEANUP:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_TUTO_SCENE_CLEANUP, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_TUTO_CHAPTER_CLEANUP:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_TUTO_CHAPTER_CLEANUP, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_TUTO_CLEANUP:
                SetState(GlobalDefines.MJ_CLIENT_STATE.MJCS_TUTO_CLEANUP, msg);
                break;
            case CPacket.MJ_COMMAND.MJCMD_ADMIN_COMMAND_GAME:
                on_admin_command(msg);
                break;
            default:
                CUtil.Log("Unhandle Command in Game : " + (CPacket.MJ_COMMAND)cmd);
                break;
        }
    }

    /// <summary>
    /// The leave action is skipped in replay mode, so only the enter action runs there. m_eState is
    /// assigned between the two calls, so the enter handler sees the new state. Both handlers get
    /// the same buffer. Example: in GUK_DRAW a GUK_DISCARD command runs DoAction(GUK_DRAW, LEAVE,
    /// msg), sets m_eState = GUK_DISCARD, then runs DoAction(GUK_DISCARD, ENTER, msg). Re-entering
    /// the current state still runs both leave and enter.
    /// </summary>
    void SetState(GlobalDefines.MJ_CLIENT_STATE state, NetBuffer msg)
    {
        if (m_bReplayMode == false)
        {
            DoAction(m_eState, GlobalDefines.MJ_ACTION_TYPE.MJAT_LEAVE, msg);
        }
        m_eState = state;
        DoAction(m_eState, GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER, msg);
    }

    /// <summary>
    /// Resets the connection state of seats 0 to 3 to normal, so m_listPlayers must hold at least
    /// four players. The avatar badge is updated only when the info UI exists.
    /// </summary>
    void OnGamePreStartUp()
    {
        for (sbyte ii = 0; ii < 4; ii++)
        {
            CPlayer player = m_listPlayers[ii];
            player.SetConnectState(GlobalDefines.MJ_PLAYER_CONNECT_STATE.MJ_PCS_NORMAL);
            if (m_scpHud.GetUiInfo() != null)
            {
                m_scpHud.GetUiInfo().
                    set_avatar_status(player.GetConnectState(), ii);
            }
        }

        // The flag is true when RndRange(2) returns 1. It is picked once per call here, not once
        // per hand.
        m_play_southwind_bgm_in_quatergame = RandFuncs.RndRange(2) == 1;
    }

    /// <summary>
    /// Recomputes which HUD parts are shown and which hand tiles are clickable. It reads m_eState,
    /// the riichi and snatch state of the viewpoint player, and the kuikae option.
    /// </summary>
    public virtual void on_update_ui(bool visible = true)
    {
        if (m_scpHud.GetUiInfo() == null) return;

        CUiButton cs_button = m_scpHud.GetUiButton();

        // Either hide switch leads here: the turn marker is cleared with -1, tiles are hidden,
        // buttons stop and the timer hides. The early return skips every tile-enable rule and the
        // dora effect refresh.
        if (visible == false || m_visiable_ui == false)
        {
            m_scpHud.GetUiInfo().show_player_turn(-1);
            m_scpHud.GetUiTileSet().SetTilesShow(false);
            cs_button.stop_all_button();
            hide_timer();

            return;
        }

        if (m_visiable_turn)
        {
            m_scpHud.GetUiInfo().show_player_turn(m_player_turn);
        }

        bool is_my_turn = false;
        CPlayer me;

        // In replay mode the viewpoint seat comes from get_replay_mine instead of m_player_mine.
        // is_my_turn compares that same seat with m_player_turn.
        if (m_bReplayMode)
        {
            me = get_player(get_replay_mine());

            if (get_replay_mine() == m_player_turn)
                is_my_turn = true;
        }
        else
        {
            me = get_player(m_player_mine);

            if (m_player_mine == m_player_turn)
                is_my_turn = true;
        }

        // If the viewpoint player is missing, the method returns after the turn marker is updated
        // but before any tile or dora update.
        if (me == null) return;

        CUITileSet cs_tileset = m_scpHud.GetUiTileSet();


        // A riichi player has every hand tile disabled and only the drawn tile enabled.
        if (me.get_riichi())
        {
            cs_tileset.set_hand_tiles_enable(null, 0, false);
            cs_tileset.set_draw_tile_enable();

            if (is_my_turn)
            {
                switch (m_eState)
                {
                    case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DRAW:
                        CYaku.player_tenpai_s riichi_tenpai = me.get_yaku().get_riichi_tenpai();
                        ushort tile_attr = GlobalDefines.MJGetTileAttr(get_tile_type(me.get_draw_tile()));
                        int ii;
                        for (ii = 0; ii < riichi_tenpai.waiting_tile_count; ii++)
                        {
                            ushort waiting_attr = GlobalDefines.MJGetTileAttr(riichi_tenpai.waiting_tiles[ii]);
                            if (waiting_attr == tile_attr)
                            {
                                break;
                            }
                        }
                        break;
                }
            }
        }
        else
        {
            // After a chi or pon is taken with the kuikae option off, the hand is first fully
            // disabled. Then only the tile types in the yaku's discardable list are re-enabled, so
            // an empty list leaves every hand tile disabled. With the option on, or with no snatch
            // pending, the whole hand is enabled.
            if (me.get_check() == CYaku.MJ_YAKU_CHECK.MJY_CHECK_SNATCHED)
            {
                if (m_option_desc.mj_optionrule_recognize_kuikae() == false)
                {
                    CYaku.mj_yaku_jp_c my_yaku = me.get_yaku();

                    cs_tileset.set_hand_tiles_enable(null, 0, false);

                    GlobalDefines.MJ_TILE_TYPE[] open_discardable = my_yaku.get_discardable_cont().ToArray();
                    if (open_discardable.Length != 0)
                        cs_tileset.set_hand_tiles_enable(open_discardable, open_discardable.Length, true);
                }
                else
                    cs_tileset.set_hand_tiles_enable(null, 0, true);
            }
            else
            {
                cs_tileset.set_hand_tiles_enable(null, 0, true);
            }
        }

        /// check client state
        switch (m_eState)
        {
            // In these four states the buttons and timer are left running; only the default branch
            // stops them.
            case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_SNATCHED:
            case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DISCARDED:
            case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DRAWED:
            case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_KANED:
                break;
            // DEAL enables the whole hand again, which overrides the riichi and kuikae limits set
            // above.
            case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DEAL:
                cs_tileset.set_hand_tiles_enable(null, 0, true);
                break;
            default:
                cs_button.stop_all_button();
                hide_timer();
                break;
        }
        // Runs on every path that reaches this point, whatever the state.
        m_scpHud.GetUiTileSet().update_ui_dora_effect();
    }

    /// <summary>
    /// Refreshes the table's tile counter, the game status and the four player info bars. It also
    /// triggers a one-time BGM change when the wall gets low.
    /// </summary>
    protected void OnUpdateInfo(bool bDoraUpdate)
    {
        // Triggers only on a call made while exactly 20 tiles remain. Bit 32 of m_flags keeps it
        // from running twice. The BGM switches only if no BGM level has been set yet.
        if (get_tile_remain() == 20)
        {
            if (m_flags.Get(32u) == false)
            {
                m_flags.Set(32u, true);

                if (m_bgm_level == BGM_LEVEL.BGM_LEVEL_NONE)
                {
                    m_bgm_level = BGM_LEVEL.BGM_LEVEL_REMAIN;
                    CSoundManager.Instance.PlayBGM(CSoundManager.BGM.BGM_GAMEPAEREMAIN, true);
                }
            }
        }

        // The counter is shown when exactly 98 tiles remain; the count itself is pushed on every
        // call.
        if (get_tile_remain() == 98)
        {
            m_scpTable.ShowTileCounter(true);
        }

        m_scpTable.SetRemainTileCount(get_tile_remain());

        CUiInfo cs_profile = m_scpHud.GetUiInfo();
        if (cs_profile != null)
        {
            cs_profile.update_game_status(GetGameStatus());
        }

        // The own score always comes from m_player_mine, even in replay mode.
        int my_score = m_listPlayers[m_player_mine].GetScore();
        for (sbyte pos = 0; pos < 4; pos++)
        {
            CPlayer player = m_listPlayers[pos];
            if (player == null)
                continue;

            CUiInfo ui_info = m_scpHud.GetUiInfo();
            if (ui_info == null)
                continue;

            CUiInfo.player_info_s player_ui = new CUiInfo.player_info_s(0);

            // pos_index is the seat relative to the viewpoint seat. Example: seat 1 seen from seat
            // 3 gives (sbyte)(1 - 3) = -2, which player_index_in_bound then maps into range.
            if (m_bReplayMode)
            {
                player_ui.pos_index = player_index_in_bound((sbyte)(pos - get_replay_mine()));
            }
            else
            {
                player_ui.pos_index = player_index_in_bound((sbyte)(pos - m_player_mine));
            }
            // is_mine always compares with m_player_mine, while pos_index uses the replay
            // viewpoint in replay mode.
            player_ui.is_mine = (m_player_mine == pos ? true : false);
            player_ui.uid = player.uid;
            player_ui.player_index = pos;
            player_ui.grade_index = player.get_grade();
            player_ui.nickname = String.Copy(player.strName);

            // While the score lock is on, rank and points are copied from the bar already shown at
            // the same pos_index. The displayed values therefore stay fixed while the other fields
            // update.
            if (m_score_modify_lock == false)
            {
                player_ui.rank = player.get_rank();
                player_ui.game_point = player.get_score();
                player_ui.my_game_point = my_score;
            }
            else
            {
                CUiInfo.player_info_s player_ui_cur = ui_info.get_player_info(player_ui.pos_index);
                player_ui.rank = player_ui_cur.rank;
                player_ui.game_point = player_ui_cur.game_point;
                player_ui.my_game_point = player_ui_cur.my_game_point;
            }

            ui_info.set_player_info_bar(player_ui);
        }
    }

    /// <summary>
    /// Parses the raw buffer into a reset snapshot and rebuilds the whole table from it.
    /// </summary>
    private void on_reset(NetBuffer msg)
    {
        CPacket.pk_reset_c reset = new CPacket.pk_reset_c();
        reset.SetBytes(msg.mBuff);
        PROCESS_RESET(reset);
    }

    /// <summary>
    /// The resetting flag is set before anything is rebuilt and stays set until on_reset_end.
    /// </summary>
    private void on_reset_start()
    {
        set_resetting(true);
        on_check_scene_deal_ani();
    }

    private void on_reset_end()
    {
        set_resetting(false);
    }


    /// <summary>
    /// Sets the types of the first count tiles, draws each into the player's hand with the reset
    /// draw style and records it as opened. This puts the hand-side meld tiles in place before the
    /// meld call that follows.
    /// </summary>
    private void pre_process_reset_meld(CPlayer player, GlobalDefines.mj_tile_type_s[] tiles, int count)
    {
        SetTileType(tiles, count);
        for (int jj = 0; jj < count; jj++)
        {
            player.Draw(tiles[jj].index, CTile.TILE_DRAW_STYLE.TDS_RESET_DRAW, false);
            m_opened_tile_cont.Add(tiles[jj].index);
        }
    }


    /// <summary>
    /// Order matters here. Settings and players come first, then tiles are reset, then dora,
    /// discards, melds and finally hands are laid down. Discards and melds draw their tiles into
    /// the hand before moving them, so the hand step must come last.
    /// </summary>
    private void PROCESS_RESET(CPacket.pk_reset_c reset)
    {
        on_reset_start();

        m_game_type = (GlobalDefines.MJ_GAME_TYPE)reset.m_game_type;
        m_starting_score = reset.m_starting_score;
        m_match_type = (GlobalDefines.MJ_MATCH_PLAY_TYPE)reset.m_match_type;
        m_special_play = (GlobalDefines.MJ_SPECIAL_PLAY)reset.m_special_play;

        m_jan = reset.m_jan;
        m_guk = reset.m_guk;
        m_repeat = reset.m_repeat;
        m_score100 = reset.m_score100;
        m_score1000 = reset.m_score1000;

        m_tile_broken = reset.m_broken;
        m_tile_drawing = reset.m_drawing;
        m_kan_drawing = reset.m_kan_drawing;

        m_player_lead = reset.m_player_lead;

        m_player_turn = reset.m_player_turn;
        m_player_mine = reset.m_player_mine;

        m_timeout_used = reset.m_timeout_used;

        // The round wind is the jan number cast directly to MJ_WIND.
        m_wind = (GlobalDefines.MJ_WIND)m_jan;

        // All three winner slots and the loser are cleared to -1, and the winner count to 0, so
        // results from an earlier hand do not carry over.
        m_player_winner[0].m_player_index = -1;
        m_player_winner[1].m_player_index = -1;
        m_player_winner[2].m_player_index = -1;
        m_player_loser = -1;
        m_player_winner_count = 0;

        m_option_desc = reset.m_option_rule;

        CUtil.Log("my index: " + m_player_mine + " current turn : " + m_player_turn + " leader : " + m_player_lead);

        // Match user info is cleared and then refilled with one entry per seat in the loop below.
        m_scpGlobal.ClearMatchUserInfo();

        for (sbyte idx = 0; idx < 4; ++idx)
        {
            CPlayer player = get_player(idx);
            CPacket.pk_reset_c.player_s reset_player = reset.m_players[idx];

            // For each seat, game, jan and guk startup run in this order before the snapshot's
            // per-seat values are applied, so those values overwrite the startup defaults.
            player.StartUpGame(m_starting_score, reset_player.uid);
            player.StartUpJan(m_wind);
            player.StartUpGuk(m_repeat, (GlobalDefines.MJ_WIND)reset_player.wind);

            player.set_passed_ron(reset_player.passed_ron);
            player.SetInfo(reset_player.uid, idx);
            player.strName = CUtil.makeStrNick(reset_player.nickName);
            player.set_rank(reset_player.rank);
            player.set_grade(reset_player.grade);
            player.set_score(reset_player.score);
            player.set_ps_info(reset_player.ps_info);
            player.set_rank_count(reset_player.rank_count);
            player.set_image(false, idx);
            player.set_title_item(reset_player.title_item_index);
            player.set_country(reset_player.country);


            GlobalDefines.ClientMatchUserInfo cl_match_user_info = new GlobalDefines.ClientMatchUserInfo();
            cl_match_user_info.m_bUsePhotoImage = player.get_use_photo();
            cl_match_user_info.m_defaultImageNum = (sbyte)player.get_image_num();
            cl_match_user_info.m_nickName = (string)player.strName.Clone();
            cl_match_user_info.m_matchUserInfo = new CPacket.MatchUserInfo();
            cl_match_user_info.m_matchUserInfo.uid = player.uid;
            cl_match_user_info.m_matchUserInfo.level = player.get_grade();
            cl_match_user_info.m_matchUserInfo.title = player.get_title_item();
            cl_match_user_info.m_matchUserInfo.country = (short)player.get_country();

            // The raw nickname bytes from the packet are copied to offset 0 of the match info
            // array, which must be at least as long.
            reset_player.nickName.CopyTo(cl_match_user_info.m_matchUserInfo.nickName, 0);
            m_scpGlobal.AddMatchUserInfo(cl_match_user_info);
            if(m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
            {
                // In tutorial lecture mode each player's declare list is emptied.
                player.get_tuto_declare_cont().Clear();
            }
        }

        // Turn effects are cleared and rebuilt for the new seating.
        C2DEffectManager.Instance.clearTurnEff();
        MakeTurnEffect();

        // A missing camera or table is only logged; the reset continues without it.
        if (m_scpCamera)
        {
            m_scpCamera.StartUp(m_player_mine);
        }
        else
        {
            CUtil.LogError("camera is null");
        }

        if (m_scpTable)
        {
            // The table's StartUp runs only for a rejoin reset.
            if (reset.m_is_rejoin_reset)
                m_scpTable.StartUp();
            m_scpTable.SetPlayer(m_player_mine, m_player_lead);
            m_scpTable.ShowEastSign(true);
            m_scpTable.SetRemainTileCount(get_tile_remain());
            if (m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
            {
                m_scpTable.ShowTileCounter(true);
            }
        }
        else
        {
            CUtil.LogError("table is null");
        }

        // These lists are emptied here because the dora, discard and meld steps below refill them.
        m_tile_dora_cont.Clear();
        m_tile_uradora_cont.Clear();
        m_opened_tile_cont.Clear();

        // The guk startup on the table happens only in tutorial lecture mode while a scene deal is
        // pending.
        if (m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE && m_tuto_scene_deal)
        {
            m_scpTable.GukStartUp();
        }
        
        // Every tile goes back to unit scale and unknown type before TileSetup, so only tiles
        // named in the snapshot get a type again.
        for (short ii = 0; ii < m_listTiles.Count; ii++)
        {
            CTile tile = m_listTiles[ii];
            tile.transform.localScale = new Vector3(1f, 1f, 1f);
            tile.StartUp(ii, GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
        }

        TileSetup(true);

        // Outside the tutorial, dora are recorded and shown in the dora UI at slot Count - 1, the
        // slot of the tile just added. In the tutorial without a scene deal they are only
        // recorded. In the tutorial with a scene deal they are skipped.
        if (m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
        {
            CUIDoraTileSet cs_dora = m_scpHud.GetUiDoraTileSet();

            for (short ii = 0; ii < reset.m_dora_count; ii++)
            {
                CTile tile = GetTile(reset.m_dora_tiles[ii].index);
                tile.SetType((GlobalDefines.MJ_TILE_TYPE)reset.m_dora_tiles[ii].type);
                m_tile_dora_cont.Add(tile.get_tile_index());
                m_opened_tile_cont.Add(tile.get_tile_index());

                if (cs_dora)
                {
                    cs_dora.OpenDora(m_tile_dora_cont.Count - 1, reset.m_dora_tiles[ii].type, false);
                }
            }
        }
        else if (m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE && !m_tuto_scene_deal)
        {
            for (short ii = 0; ii < reset.m_dora_count; ii++)
            {
                CTile tile = GetTile(reset.m_dora_tiles[ii].index);
                tile.SetType((GlobalDefines.MJ_TILE_TYPE)reset.m_dora_tiles[ii].type);
                m_tile_dora_cont.Add(tile.get_tile_index());
                m_opened_tile_cont.Add(tile.get_tile_index());
            }
        }

        // Each discard is drawn into the hand and then discarded or declared as riichi.
        // riichi_tile_discard_time is 1-based and -1 means no riichi. Example: with a value of 5,
        // jj = 4 makes the fifth discard the riichi tile.
        for (sbyte ii = 0; ii < 4; ii++)
        {
            CPacket.pk_reset_c.player_s reset_player = reset.m_players[ii];

            SetTileType(reset_player.discards, reset_player.discard_count);
            CPlayer player = get_player(ii);

            for (short jj = 0; jj < reset_player.discard_count; jj++)
            {
                short tile_index = reset_player.discards[jj].index;
                player.Draw(tile_index, CTile.TILE_DRAW_STYLE.TDS_RESET_DRAW, false);

                if (reset_player.riichi_tile_discard_time != -1 && jj == (reset_player.riichi_tile_discard_time - 1))
                {
                    player.riichi(tile_index, (CYaku.MJ_YAKU_RIICHI)reset_player.riichi, 3);
                    player.DoRiichied();
                    m_opened_tile_cont.Add(tile_index);

                    if (m_scpTable != null)
                    {
                        m_scpTable.riichi(ii);
                    }
                }
                else
                {
                    player.discard(tile_index, 3, false);
                    m_opened_tile_cont.Add(tile_index);
                }

                // In the tutorial, any player with at least one discard clears m_tuto_scene_deal.
                // That enables the hand step further down.
                if(m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
                {
                    m_tuto_scene_deal = false;
                }
            }
        }

        // Only the tiles held in hand are pre-drawn: two for chi and pon, where tiles[2] is the
        // called tile; three for an open kan, with tiles[3] as the called tile; four for a closed
        // kan. A late kan first rebuilds its pon from tiles 0 to 2 and then draws and adds
        // tiles[3]. Unknown meld types are logged and skipped.
        for (sbyte ii = 0; ii < 4; ii++)
        {
            CPacket.pk_reset_c.player_s reset_player = reset.m_players[ii];
            CPlayer player = get_player(ii);

            for (int jj = 0; jj < reset_player.meld_count; jj++)
            {
                GlobalDefines.mj_tile_type_s[] tiles = reset_player.melds[jj].tiles;
                switch ((GlobalDefines.MJ_MELD_TYPE)reset_player.melds[jj].meld_type)
                {
                    case GlobalDefines.MJ_MELD_TYPE.MJMT_CHI_OPEN:
                        pre_process_reset_meld(player, tiles, 2);
                        player.chi(tiles[2].index, tiles, true);
                        break;
                    case GlobalDefines.MJ_MELD_TYPE.MJMT_PON_OPEN:
                        pre_process_reset_meld(player, tiles, 2);
                        player.pon(reset_player.melds[jj].stolen_player, tiles[2].index, tiles, true);
                        break;
                    case GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_OPEN:
                        pre_process_reset_meld(player, tiles, 3);
                        player.kan(reset_player.melds[jj].stolen_player, tiles[3].index, tiles, true);
                        break;
                    case GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_CLOSED:
                        pre_process_reset_meld(player, tiles, 4);
                        player.kan_closed(tiles, true);
                        break;
                    case GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_LATE:
                        {
                            pre_process_reset_meld(player, tiles, 2);

                            short kan_base_tile = tiles[2].index;
                            SetTileType(kan_base_tile, (GlobalDefines.MJ_TILE_TYPE)tiles[2].type);
                            player.pon(reset_player.melds[jj].stolen_player, kan_base_tile, tiles, true);

                            short kan_tile = tiles[3].index;
                            SetTileType(kan_tile, (GlobalDefines.MJ_TILE_TYPE)tiles[3].type);
                            player.Draw(kan_tile, CTile.TILE_DRAW_STYLE.TDS_RESET_DRAW, false);
                            m_opened_tile_cont.Add(kan_tile);
                            player.kan_late(kan_tile, true);
                        }
                        break;
                    default:
                        CUtil.LogError("wrong meld type : " + reset_player.melds[jj].meld_type);
                        break;
                }
            }
        }

        for (sbyte idx = 0; idx < 4; ++idx)
        {
            CPacket.pk_reset_c.player_s reset_player = reset.m_players[idx];
            CPlayer player = get_player(idx);

            // Hands are laid down in every case except the tutorial with a scene deal still
            // pending.
            if ((m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE && !m_tuto_scene_deal) || m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
            {
                    SetTileType(reset_player.hands, reset_player.hand_count);
                for (short jj = 0; jj < reset_player.hand_count; jj++)
                {
                    player.Draw(reset_player.hands[jj].index, CTile.TILE_DRAW_STYLE.TDS_RESET_DRAW, false);
                }
            }
            // For the own riichi player, the riichi type is cleared for a moment. check_yaku then
            // runs on the riichi declaration tile as a drawn tile, and the riichi tenpai is
            // stored. After that the check is reset and the saved riichi type is restored.
            if (player.get_riichi() && idx == m_player_mine)
            {
                // The riichi tile is found in the discard list at the player's riichi index.
                short tile_index = (short)player.get_discard_tile_cont()[player.get_riichi_index()];
                CYaku.MJ_YAKU_RIICHI riichi_type = player.get_yaku().get_info_anal().riichi;
                player.get_yaku().set_riichi(CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE);
                player.check_yaku(tile_index, CYaku.MJ_YAKU_CHECK.MJY_CHECK_DRAWED, get_tile_remain());
                player.set_riichi_tenpai(get_tile_type(tile_index));
                player.set_check(CYaku.MJ_YAKU_CHECK.MJY_CHECK_NONE);
                player.get_yaku().set_riichi(riichi_type);
            }
            // Only the own hand is rebuilt in the tile UI.
            if (idx == m_player_mine)
                player.SetUpUITileRejoin();
        }

        // The resetting flag is cleared before either the rejoin resume or the acknowledgement
        // below.
        on_reset_end();
        {
            CUtil.Log("pk_reset.m_is_rejoin_reset : " + reset.m_is_rejoin_reset);

            // A rejoin reset sorts the own hand, forces the UI and turn marker visible and
            // refreshes them. It then stores the rejoin state and resumes through on_rejoin_game.
            if (reset.m_is_rejoin_reset == true)
            {
                CPlayer me = get_player(m_player_mine);
                me.sort_tiles_by_the_sort_order(me.get_hand_tile_cont());
                m_visiable_ui = true;
                m_visiable_turn = true;
                on_update_ui(true);

                m_rejoin_state = (GlobalDefines.MJ_REJOIN_STATE)reset.m_rejoin_state;
                on_rejoin_game();
            }
            else
            {
                // Otherwise tiles are hidden and an ACK for MJCMD_RESET is sent, sized with
                // Marshal.SizeOf of the packet struct.
                on_tiles_hide();

                CPacket.mj_packet_base_c msgBack = new CPacket.mj_packet_base_c();
                msgBack.SetBaseData(CPacket.MJ_COMMAND.MJCMD_RESET, CPacket.mj_packet_base_c.CMDTYPE.CT_ACK);

                m_scpGlobal.SendPacketGame(msgBack, GetMyUID(), Marshal.SizeOf(msgBack));
            }
        }

        // Only in matchmaking mode is photo info requested for each of the four seat uids.
        if (m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING)
        {
            for (sbyte idx = 0; idx < 4; ++idx)
            {
                CPlayer player = get_player(idx);
                m_scpGlobal.m_scpSocketMessage.request_photo_info(player.uid);
            }
        }
    }
}
