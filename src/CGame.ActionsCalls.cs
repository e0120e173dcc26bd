/*
 * Plays the client-side sequences for a round's key events: a ron win (possibly with several
 * winners), kan, pon and chi calls on a discard, the tenpai reveal, and draw (ryuukyoku) endings.
 * Each handler is called with a phase. ENTER decodes the server packet from msg.mBuff and sets
 * m_nActionState to 0. ING is called repeatedly, and each call advances m_nActionState by at most
 * one step, once DelayDone(), hand animations or 2D effects allow it, or at once in replay mode.
 * Each sequence ends by setting m_nActionState to -1. The steps share DelayTime for pacing,
 * m_player_turn and m_player_mine for seat arithmetic, and player_index_in_bound to turn a seat
 * difference into an effect screen position.
 */
using System;
using System.Collections.Generic;
using static CPacket;
using UnityEngine;
using System.Runtime.InteropServices;

public partial class CGame : CMsgHandler
{

    /// <summary>
    /// Shows a ron result. ENTER stores the winners and preloads the matching effect set. ING then
    /// runs states 0 to 8: the chi-cancel effect, the pon/kan-cancel effects, the ron effects,
    /// marking the won tile, the on_ron handoff, and a loop over states 5 to 7 that reveals one
    /// winner per pass.
    /// </summary>
    void OnAction_GUK_RON(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
        switch( action )
        {
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
                {
                    // Decodes into the reused m_pk_ron_deal field. Every ING state reads this
                    // packet, so ENTER must run first for each ron.
                    m_pk_ron_deal.SetBytes( msg.mBuff );

                    // Takes the winner count straight from the packet. For a double ron this is 2,
                    // and the loop fills m_player_winner[0] and m_player_winner[1].
                    m_player_winner_count = m_pk_ron_deal.m_player_count;

                    for( int i=0; i<m_player_winner_count; ++i )
                    {
                        mj_winner_s winner = m_player_winner[i];
                        // Copies each winner's seat, fan and point from the packet entry with the
                        // same index.
                        winner.m_player_index = m_pk_ron_deal.m_ron_players[i].player_index;
                        winner.m_fan   = m_pk_ron_deal.m_ron_players[i].pan;
                        winner.m_point = m_pk_ron_deal.m_ron_players[i].point;

                        // 손패 백업
                        winner.m_hand_tile_count = m_pk_ron_deal.m_ron_players[i].tile_count;
                        // Array.CopyTo writes from index 0 and throws if m_hand_tiles is shorter
                        // than the packet's tile array.
                        m_pk_ron_deal.m_ron_players[i].tiles.CopyTo( winner.m_hand_tiles, 0 );
                    }

                    // 돌리고 있는 중간이면 모두 멈추고, 손패가 정렬 후 올바른 상태로 멈춘다.
                    foreach( CPlayer player_ in m_listPlayers )
                        player_.sort_animation_on = false;

                    // Clears the late-loaded effect assets and objects before preloading, so the
                    // preload below starts from an empty late-load set.
                    m_scpEffectManager.ClearLateLoadAssets();
                    CUtil.unloadLateLoadObject();

                    // Takes the highest result grade among all winners. Together with the winner
                    // count, it selects the ron effect variant to preload. State 3 recomputes the
                    // same grade when it marks the tile.
                    CYaku.MJ_YAKU_GAME_RESULT_TYPE game_result = this.GetMaxRonYaku(m_pk_ron_deal);

                    m_scpEffectManager.PreLoad(CUtil.GetRonType(m_pk_ron_deal.m_player_count, game_result));
                    
                    // Makes the first ING call run state 0.
                    m_nActionState = 0;

                    // Tutorial hook for the ron condition, with -1 as its second argument.
                    on_tuto_load_cut(CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_RON, -1);
                }
                break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
                switch( m_nActionState )
                {
                    case 0:
                        {
                            // State 0 checks whether another player had also declared chi on this
                            // discard. Only the first chi found gets a cancel effect, because of
                            // the break, and it adds a 1 s hold.
                            for (int i = 0; i < m_pk_ron_deal.m_other_declare_count; ++i )
                            {
                                if ( m_pk_ron_deal.m_other_declares[i] == (short)GlobalDefines.GUK_TYPE.GT_KCHI )
                                {
                                    // The effect position is the declarer's seat minus our own
                                    // seat, wrapped by player_index_in_bound. For example,
                                    // declarer seat 1 and our seat 3 give (sbyte)-2 before
                                    // wrapping.
                                    C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GAME_CHI_CANCEL, (C2DEffectManager.POS)player_index_in_bound((sbyte)(m_pk_ron_deal.m_other_declare_players[i] - m_player_mine)));

                                    // State 2 reads this flag to choose a longer delay after any
                                    // cancel effect.
                                    m_cancel_ron = true;

                                    DelayTime = 1.0f;
                                    break;
                                }
                            }

                            // The state advances even when no chi was found. In that case
                            // DelayTime is left untouched, and state 1 waits on whatever delay is
                            // already pending.
                            m_nActionState = 1;
                        }
                        break;
                    case 1:
                        {
                            // Replay mode skips every wait in this sequence except in state 5.
                            if( DelayDone() ||   // 다른 플레이어의 행동을 보여주는 시간.
                                (IsReplayMode()) )
                            {
                                // State 1 scans the same declare list for pon or kan. The break
                                // stops at the first match of either kind, so at most one cancel
                                // effect and one 1 s hold are added.
                                for (int i = 0; i < m_pk_ron_deal.m_other_declare_count; ++i )
                                {
                                    if( m_pk_ron_deal.m_other_declares[i] == (short)GlobalDefines.GUK_TYPE.GT_KPUNG )
                                    {
                                        C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GAME_PON_CANCEL, (C2DEffectManager.POS)player_index_in_bound((sbyte)(m_pk_ron_deal.m_other_declare_players[i] - m_player_mine)));

                                        m_cancel_ron = true;

                                        DelayTime = 1.0f;
                                        break;
                                    }

                                    if (m_pk_ron_deal.m_other_declares[i] == (short)GlobalDefines.GUK_TYPE.GT_KKANN )
                                    {
                                        C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GAME_KAN_CANCEL, (C2DEffectManager.POS)player_index_in_bound((sbyte)(m_pk_ron_deal.m_other_declare_players[i] - m_player_mine)));

                                        m_cancel_ron = true;

                                        DelayTime = 1.0f;
                                        break;
                                    }
                                }

                                // Reached only after the delay, so the chi-cancel effect from
                                // state 0 has time to show.
                                m_nActionState = 2;
                            }
                        }
                        break;
                    case 2:
                        {
                            if( DelayDone() ||   // 다른 플레이어의 행동을 보여주는 시간.
                                (IsReplayMode()) )
                            {
                                // State 2 plays the ron effect at every winner's screen position
                                // in the same pass.
                                for( int i=0; i<m_pk_ron_deal.m_player_count; ++i )
                                {
                                    C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GAME_RON, (C2DEffectManager.POS)player_index_in_bound((sbyte)(m_pk_ron_deal.m_ron_players[i].player_index - m_player_mine)));
                                }
                                 

                                // Leaves zoom before the won tile is marked.
                                OnZoom(false);

                                // Waits 1.0 s if a cancel effect played, otherwise 0.5 s.
                                if( m_cancel_ron )  DelayTime = 1.0f;
                                else                DelayTime = 0.5f;
                                m_nActionState = 3;
                            }
                        }
                        break;
                    case 3:
                        {
                            // State 3 first waits for the delay and for the discarder's hand
                            // animation (m_player_turn holds the discarder here). It then returns
                            // early while any winner's hand is still animating, so the next ING
                            // call retries this state.
                            if ((DelayDone() && hand_animation_done(m_player_turn)) || 
                                (IsReplayMode()) )
                            {
                                // 화료한 플레이어가 아직 회전중일 수도 있는 모든 패들을 멍춰줘야 한다.
                                for( int i=0; i < m_pk_ron_deal.m_player_count; ++i )
                                    if( !hand_animation_done(m_pk_ron_deal.m_ron_players[i].player_index) )
                                        return;
                                

                                // 방패를 설치한다.
                                CPlayer player_ = get_player(m_player_turn);
                                // The tile is marked only if the discarder's player object
                                // resolves.
                                if( player_ )
                                {
                                    // Looks up the won tile by the packet's tile id. roned() gets
                                    // the same ron type and grade that ENTER used for the preload.
                                    CTile tile_ = GetTile(m_pk_ron_deal.m_roned_tile);
                                    if( tile_ !=  null)
                                    {
                                        CYaku.MJ_YAKU_GAME_RESULT_TYPE game_result = this.GetMaxRonYaku(m_pk_ron_deal);

                                        tile_.roned(CUtil.GetRonType(m_pk_ron_deal.m_player_count, game_result), game_result);
                                    }
                                }

                                // Short pause after the tile is marked, before handing off to
                                // on_ron.
                                DelayTime = 0.3f;

                                // State 4 runs next, once this 0.3 s pause is over.
                                m_nActionState = 4;
                            }
                        }
                        break;
                    case 4:
                        {
                            if( DelayDone() ||
                                (IsReplayMode()) )
                            {
                                // Refreshes the seat indices of the first three winner slots from
                                // the packet's ron entries.
                                for( int i=0; i<3; ++i )
                                {
                                    m_player_winner[i].m_player_index = m_pk_ron_deal.m_ron_players[i].player_index;
                                }

                                // The discarder is recorded as the loser. Setting
                                // m_pk_ron_deal_player_index to 0 starts the per-winner loop at
                                // the first winner.
                                m_player_loser = m_player_turn;
                                m_pk_ron_deal_player_index = 0;
                                // on_ron is called here once with the full winner count. States 5
                                // to 7 then call it again once per winner, with a count of 0.
                                on_guk_input_end(true, false);
                                on_ron(m_player_loser, m_pk_ron_deal.m_player_count, false);

                                // The 1 s DelayTime set next is what state 5 waits on before the
                                // first winner's hand is shown.
                                m_nActionState = 5;
                                DelayTime = 1.0f;

                                // The BGM keeps playing only in the tutorial lecture mode.
                                if(m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
                                {
                                    CSoundManager.Instance.StopBGM();
                                }
                            }
                        }
                        break;
                    case 5:
                        {
                            // Unlike the other states, state 5 has no replay bypass and always
                            // waits for DelayDone().
                            if (DelayDone())
                            {
                                // 화료한 사람
                                CPacket.pk_guk_ron_deal_c.ron_player_s ron_player = m_pk_ron_deal.m_ron_players[m_pk_ron_deal_player_index];
                                // Sets the tile types of the current winner's tiles before the
                                // hand is rebuilt and shown.
                                SetTileType(ron_player.tiles, ron_player.tile_count);

                                CPlayer player_ = get_player(ron_player.player_index);
                                if( player_ != null)
                                {
                                    // Other players' hands are replaced with the revealed tile
                                    // indices from the packet. Our own hand list is left as it is
                                    // and only re-sorted.
                                    if (ron_player.player_index != m_player_mine)
                                    {
                                        // 다른 사람의 패를 설정해준다.
                                        player_.get_hand_tile_cont().Clear();
                                        for (int i = 0; i < ron_player.tile_count; ++i )
                                        player_.get_hand_tile_cont().Add(ron_player.tiles[i].index);
                                    }

                                    player_.sort_hand_tiles();
                                    // A negative yakuman_effect_yaku is clamped to 0 before the
                                    // cast. For example, -1 becomes (MJ_YAKU_TYPE)0.
                                    player_.ron(ron_player.pan, ron_player.point, m_pk_ron_deal.m_roned_tile, (CYaku.MJ_YAKU_TYPE)(ron_player.yakuman_effect_yaku < 0 ? 0 : ron_player.yakuman_effect_yaku));
                                    // The flag is true when this winner's pan and point grade at
                                    // yakuman or above, by enum order.
                                    on_ron(m_player_loser, 0, ( CYakuUtilities.calc_game_result_type(ron_player.pan, ron_player.point) >= CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_YAKUMAN));
                                }

                                m_nActionState = 6;
                                // Logs the state number after the change, so the log shows 6.
                                CUtil.Log("CGame_Action::OnAction_GUK_RON() => Action : "+m_nActionState);
                            }
                        }
                        break;
                    case 6:
                        {
                            if( DelayDone() ||   // 결과 창을 보여주는 시간.
                                (IsReplayMode()) )
                            {
                                // Reads the same winner entry that state 5 showed, because the
                                // index only moves in state 7.
                                CPacket.pk_guk_ron_deal_c.ron_player_s ron_player = m_pk_ron_deal.m_ron_players[m_pk_ron_deal_player_index];
                                CYaku.MJ_YAKU_GAME_RESULT_TYPE game_result = CYakuUtilities.calc_game_result_type(ron_player.pan, ron_player.point);

                                // 단일 화료시에만 결과를 보여주는 시간을 별도로 조정한다.
                                if (m_pk_ron_deal.m_player_count == 1)
                                {
                                    // This relies on enum order: grades from BAIMAN up to, but not
                                    // including, YAKUMAN get 2.5 s, and only when there is a
                                    // single winner.
                                    if ( (CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_BAIMAN <= game_result) && (game_result < CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_YAKUMAN) )
                                        DelayTime = 2.5f;
                                }

                                // 영역을 넘은 역만화료 모션은 더욱 보여줄 필요가 있고,
                                if ( CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_YAKUMAN <= game_result )
                                    DelayTime = 4.0f;

                                m_nActionState = 7;
                                CUtil.Log("CGame_Action::OnAction_GUK_RON() => Action : "+m_nActionState);
                            }
                        }
                        break;
                    case 7:
                        {
                            // State 7 waits for the delay, for this winner's hand animation, and
                            // until no 2D effect is left. For two winners, the index goes from 0
                            // to 1, which does not equal 2, so the loop goes back to state 5. The
                            // next pass makes it 2, and the sequence moves to state 8.
                            if ((DelayDone() && hand_animation_done(m_pk_ron_deal.m_ron_players[m_pk_ron_deal_player_index].player_index) && !C2DEffectManager.Instance.isEffectExist()) || 
                                (IsReplayMode()) )
                            {
                                m_pk_ron_deal_player_index++;
                                if( m_pk_ron_deal_player_index == m_pk_ron_deal.m_player_count )
                                {
                                    m_nActionState = 8;
                                }
                                else
                                {
                                    // 다시 결과 창 부터..
                                    m_nActionState = 5;

                                    // Hides the cut-in camera before the next winner's result is
                                    // shown.
                                    HideCutInCamera();
                                }
                            }
                        }
                        break;
                    case 8:
                        {
                            if(DelayDone() || IsReplayMode())
                            {
                                // Ends the ron sequence after the final delay.
                                m_nActionState = -1;
                            }
                        }
                        break;
                }
                break;
            // LEAVE needs no cleanup in any of these handlers.
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_LEAVE:
                break;
            default:
                {
                    CUtil.Log("Unknown action!!!!!!!!!!!!");
                }
                break;
        }


    }
    /// <summary>
    /// Shows a kan called on the current turn player's discard. State 0 plays the effect. State 1
    /// builds the meld and counts its dora for the sound. State 2 hands the turn to the caller.
    /// </summary>
    void OnAction_GUK_KAN(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
        switch (action)
        {
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
            {
                // Decodes into the shared m_pk_kan field. Every later state reads the caller and
                // the tiles from it.
                m_pk_kan.SetBytes(msg.mBuff);

                // 1 돌리고 있는 중간이면 모두 멈추고, 손패가 정렬 후 올바른 상태로 멈춘다.
                foreach (CPlayer player_ in m_listPlayers)
                    player_.sort_animation_on = true;

                m_nActionState = 0;

                // When someone else calls, our pending meld choices, buttons, timer and input are
                // all shut off, because the discard is no longer available.
                if (m_pk_kan.m_player != m_player_mine)
                {
                    m_scpHud.GetUiGameTile().hide_melds();
                    m_scpHud.GetUiButton().stop_all_button();

                    hide_timer();

                    CPlayer player_mine_ = get_player(m_player_mine);
                    // get_player(m_player_mine) is used without a null check, so our own seat must
                    // resolve to a player here.
                    player_mine_.SetEnableInput(false);
                }
            }
            break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
            {
                switch (m_nActionState)
                {
                    case 0:
                        {
                            // The kan effect plays at the caller's screen position, followed by a
                            // 0.5 s hold.
                            C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GAME_KAN, (C2DEffectManager.POS)player_index_in_bound((sbyte)(m_pk_kan.m_player - m_player_mine)));

                            DelayTime = 0.5f;

                            ++m_nActionState;
                        }
                        break;

                    case 1:
                        {
                            // 버린 패를 지운다. ( 잠깐 남긴다.. )
                            if ((DelayDone() && hand_animation_done(m_pk_kan.m_player)) || 
                                (IsReplayMode()) )
                            {
                                // 칸한 타일을 사용자 딜레이에 추가.
                                // 사용자 턴을 체크해서 칸한 사람이면 
                                short[] opened_tiles = new short[4];
                                // opened_tiles collects the discard and the called tiles. Its
                                // count is what calc_dora_count reads, up to 4 entries.
                                int     opened_tile_cont = 0;

                                CPlayer player_current = get_player(m_player_turn);
                                CPlayer player_ = get_player(m_pk_kan.m_player);
                                // Sets tile types from the packet before the meld is built with
                                // those tiles.
                                SetTileType(m_pk_kan.m_tiles, m_pk_kan.m_tiles.Length);

                                // 칸한건 더 진행할 필요가 없다. 다른 사람이 칸하는 행동을 한것이라면. 
                                for (sbyte i = 0; i < 4; ++i )
                                    get_player(i).set_no_other_declare(false);

                                // Both the discarder (m_player_turn) and the caller must resolve.
                                // The discarder's stolen count goes up by one, and the caller
                                // builds the kan from the discarder's last discard plus the packet
                                // tiles.
                                if ((player_current) && (player_))
                                {
                                    // 판 번 카운트를 향상시켜준다.
                                    player_current.set_stolen_count(player_current.get_stolen_count() + 1);

                                    player_.kan(m_player_turn, player_current.get_last_discarded(), m_pk_kan.m_tiles, false);

                                    {
                                        // Adds the three packet tiles to the shared
                                        // m_opened_tile_cont. The discarded tile is not added to
                                        // that list.
                                        m_opened_tile_cont.Add(m_pk_kan.m_tiles[0].index);
                                        m_opened_tile_cont.Add(m_pk_kan.m_tiles[1].index);
                                        m_opened_tile_cont.Add(m_pk_kan.m_tiles[2].index);

                                        // After these four writes, opened_tile_cont goes from 0 to
                                        // 4: the discard plus the three packet tiles.
                                        opened_tiles[opened_tile_cont++] = player_current.get_last_discarded();
                                        opened_tiles[opened_tile_cont++] = m_pk_kan.m_tiles[0].index;
                                        opened_tiles[opened_tile_cont++] = m_pk_kan.m_tiles[1].index;
                                        opened_tiles[opened_tile_cont++] = m_pk_kan.m_tiles[2].index;
                                    }
                                }
                                
                                // The meld sound plays only for the seat being viewed. In replay
                                // that is get_replay_mine(), otherwise it is our own seat.
                                bool sound = false;
                                if (IsReplayMode())
                                {
                                    if (m_pk_kan.m_player == get_replay_mine())
                                        sound = true;
                                }
                                else if (m_pk_kan.m_player == m_player_mine)
                                    sound = true;

                                if (sound)
                                {
                                    // The dora count of the opened tiles is passed to
                                    // on_sound_meld, and the UI refreshes after it.
                                    on_sound_meld(calc_dora_count(opened_tiles, opened_tile_cont));
                                    on_update_ui();
                                }

                                // State 2 waits for the delay and the caller's hand animation
                                // again before the turn changes.
                                ++m_nActionState;
                            }
                        }
                        break;

                    case 2:
                        {
                            if ((DelayDone() && hand_animation_done(m_pk_kan.m_player)) || 
                                (IsReplayMode()) )
                            {
                                // If the discard was ours, on_taken is told which seat took it.
                                // This check must come before m_player_turn is overwritten below.
                                if (m_player_turn == m_player_mine)
                                {
                                    on_taken(m_pk_kan.m_player);
                                }

                                // After the call, the caller becomes the turn player.
                                m_player_turn = m_pk_kan.m_player;

                                CPlayer player_mine_ = get_player(m_player_mine);
                                // Refreshes our own player's reservations now that the turn has
                                // moved.
                                player_mine_.update_reservation();

                                on_update_ui();

                                // Ends the kan sequence.
                                m_nActionState = -1;
                            }
                        }
                        break;
                }
            }
            break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_LEAVE:
                break;
            default:
                {
                    CUtil.Log("Unknown action!!!!!!!!!!!!");
                }
            break;
        }
    }

    /// <summary>
    /// Shows a pon called on the current turn player's discard, in the same three states as the
    /// kan. The differences are that it uses two packet tiles, so three opened tiles counting the
    /// discard, and that state 2 waits only for the caller's hand animation.
    /// </summary>
    void OnAction_GUK_PON(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
        switch (action)
        {
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
                {
                    // Decodes into the shared m_pk_pon field, which the ING states read.
                    m_pk_pon.SetBytes(msg.mBuff);

                    // 1 돌리고 있는 중간이면 모두 멈추고, 손패가 정렬 후 올바른 상태로 멈춘다.
                    foreach (CPlayer player_ in m_listPlayers)
                    player_.sort_animation_on = true;

                    m_nActionState = 0;

                    // Another player's pon closes our pending meld options, buttons, timer and
                    // input.
                    if (m_pk_pon.m_player != m_player_mine)
                    {
                        m_scpHud.GetUiGameTile().hide_melds();
                        m_scpHud.GetUiButton().stop_all_button();

                        hide_timer();

                        CPlayer player_mine_1 = get_player(m_player_mine);
                        player_mine_1.SetEnableInput(false);
                    }
                }
                break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
                {
                    switch (m_nActionState)
                    {
                        case 0:
                            {
                                // The pon effect plays at the caller's screen position, followed
                                // by a 0.5 s hold.
                                C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GAME_PON, (C2DEffectManager.POS)player_index_in_bound((sbyte)(m_pk_pon.m_player - m_player_mine)));

                                DelayTime = 0.5f;

                                ++m_nActionState;
                            }
                            break;

                        case 1:
                            {
                                // 버린 타일을 이전한다.
                                if ((DelayDone() && hand_animation_done(m_pk_pon.m_player)) || (IsReplayMode()))
                                {
                                    // 콜한 타일을 사용자 딜레이에 추가.
                                    // 사용자 턴을 체크해서 콜한 사람이면 
                                    short[] opened_tiles = new short[4];
                                    // At most three of the four slots are filled for a pon: the
                                    // discard and two packet tiles.
                                    int     opened_tile_cont = 0;

                                    CPlayer player_current = get_player(m_player_turn);
                                    CPlayer player_ = get_player(m_pk_pon.m_player);
                                    // Sets tile types from the packet before pon() uses the tiles.
                                    SetTileType(m_pk_pon.m_tiles, m_pk_pon.m_tiles.Length);

                                    // 폰한건 더 진행할 필요가 없다. 다른 사람이 폰하는 행동을 한것이라면. 
                                    foreach (CPlayer player in m_listPlayers)
                                        player.set_no_other_declare(false);

                                    // The discarder's stolen count goes up, and the caller forms
                                    // the pon from the discarder's last discard plus the two
                                    // packet tiles.
                                    if ((player_current) && (player_))
                                    {
                                        // 판 번 카운트를 향상시켜준다.
                                        player_current.set_stolen_count(player_current.get_stolen_count() + 1);
                                        player_.pon(m_player_turn, player_current.get_last_discarded(), m_pk_pon.m_tiles, false);

                                        {
                                            // Only the two packet tiles go into the shared
                                            // opened-tile list.
                                            m_opened_tile_cont.Add(m_pk_pon.m_tiles[0].index);
                                            m_opened_tile_cont.Add(m_pk_pon.m_tiles[1].index);

                                            // This leaves opened_tile_cont at 3 for the dora count
                                            // below.
                                            opened_tiles[opened_tile_cont++] = player_current.get_last_discarded();
                                            opened_tiles[opened_tile_cont++] = m_pk_pon.m_tiles[0].index;
                                            opened_tiles[opened_tile_cont++] = m_pk_pon.m_tiles[1].index;
                                        }
                                    }

                                    // In replay, the viewed seat only refreshes the UI, with no
                                    // meld sound. Live, our own pon plays the sound and then
                                    // refreshes.
                                    if(IsReplayMode())
                                    {
                                        if (get_replay_mine() == m_pk_pon.m_player)
                                            on_update_ui();
                                    }
                                    else if (m_player_mine == m_pk_pon.m_player)
                                    {
                                        on_sound_meld(calc_dora_count(opened_tiles, opened_tile_cont));
                                        on_update_ui();
                                    }

                                    // Advances to state 2.
                                    ++m_nActionState;
                                }
                            }
                            break;

                        case 2:
                            {
                                // State 2 does not wait on DelayDone(), only on the caller's hand
                                // animation or replay mode.
                                if( hand_animation_done(m_pk_pon.m_player) ||
                                    IsReplayMode() )
                                {
                                    // on_taken must run while m_player_turn still holds the
                                    // discarder.
                                    if (m_player_turn == m_player_mine)
                                        on_taken(m_pk_pon.m_player);

                                    // The caller takes the turn, then our reservations and the UI
                                    // are refreshed.
                                    m_player_turn = m_pk_pon.m_player;

                                    CPlayer player_mine_ = get_player(m_player_mine);
                                    player_mine_.update_reservation();

                                    on_update_ui();

                                    // Ends the pon sequence.
                                    m_nActionState = -1;
                                }
                            }
                            break;
                    }
                }
                break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_LEAVE:
                break;
            default:
                {
                    CUtil.Log("Unknown action!!!!!!!!!!!!");
                }
                break;
        }
    }

    /// <summary>
    /// Shows a chi on the current turn player's discard, in the same three states as pon. Unlike
    /// kan and pon, ENTER here leaves our own buttons, timer and input untouched.
    /// </summary>
    void OnAction_GUK_CHI(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
        switch (action)
        {
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
                {
                    // Decodes into the shared m_pk_chi field, which the ING states read.
                    m_pk_chi.SetBytes(msg.mBuff);

                    if (m_bVerbose)
                    {
                        // In verbose mode, logs our UID and the caller's two tiles, each with its
                        // index and type.
                        CUtil.Log("** UID:" + GetMyUID() + " ACTION_GUK_CHI ** player:" + m_pk_chi.m_player + ", " + m_pk_chi.m_tiles[0].index + "(" + m_pk_chi.m_tiles[0].type + "), " + m_pk_chi.m_tiles[1].index + "(" + m_pk_chi.m_tiles[1].type + ")");
                    }

                    // 1 돌리고 있는 중간이면 모두 멈추고, 손패가 정렬 후 올바른 상태로 멈춘다.
                    foreach (CPlayer player_ in m_listPlayers)
                        player_.sort_animation_on = true;

                    // Makes the next ING call run state 0.
                    m_nActionState = 0;
                }
                break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
                {
                    switch (m_nActionState)
                    {
                        case 0:
                            {
                                // The chi effect plays at the caller's screen position, followed
                                // by a 0.5 s hold.
                                C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GAME_CHI, (C2DEffectManager.POS)player_index_in_bound((sbyte)(m_pk_chi.m_player - m_player_mine)));

                                DelayTime = 0.5f;

                                ++m_nActionState;
                            }
                            break;

                        case 1:
                            {
                                // 버린 타일을 이전한다.
                                if ((DelayDone() && hand_animation_done(m_pk_chi.m_player)) ||
                                    (IsReplayMode()))
                                {
                                    // 콜한 타일을 사용자 딜레이에 추가.
                                    // 사용자 턴을 체크해서 콜한 사람이면 
                                    short[] opened_tiles = new short[4];
                                    // The discard and the two packet tiles fill three slots.
                                    int     opened_tile_cont = 0;

                                    CPlayer player_current = get_player(m_player_turn);
                                    CPlayer player_ = get_player(m_pk_chi.m_player);
                                    // Sets tile types from the packet before chi() uses the tiles.
                                    SetTileType(m_pk_chi.m_tiles, m_pk_chi.m_tiles.Length);

                                    foreach (CPlayer player in m_listPlayers )
                                        player.set_no_other_declare(false);

                                    // chi() receives the discarded tile and the packet tiles, but
                                    // not the discarder's seat that pon() and kan() are given.
                                    if ((player_current) && (player_))
                                    {
                                        // 판 번 카운트를 향상시켜준다.
                                        player_current.set_stolen_count(player_current.get_stolen_count() + 1);

                                        player_.chi(player_current.get_last_discarded(), m_pk_chi.m_tiles, false);

                                        {
                                            // Only the two packet tiles go into the shared
                                            // opened-tile list.
                                            m_opened_tile_cont.Add(m_pk_chi.m_tiles[0].index);
                                            m_opened_tile_cont.Add(m_pk_chi.m_tiles[1].index);

                                            opened_tiles[opened_tile_cont++] = player_current.get_last_discarded();
                                            opened_tiles[opened_tile_cont++] = m_pk_chi.m_tiles[0].index;
                                            opened_tiles[opened_tile_cont++] = m_pk_chi.m_tiles[1].index;
                                        }
                                    }

                                    // The viewed seat gets a UI refresh in replay, and our own
                                    // seat gets the meld sound plus a refresh in live play.
                                    if(IsReplayMode())
                                    {
                                        if (get_replay_mine() == m_pk_chi.m_player)
                                            on_update_ui();
                                    }
                                    else if (m_player_mine == m_pk_chi.m_player)
                                    {
                                        on_sound_meld(calc_dora_count(opened_tiles, opened_tile_cont));
                                        on_update_ui();
                                    }

                                    ++m_nActionState;
                                }
                            }
                            break;

                        case 2:
                            {
                                // Reads m_bReplayMode directly, where the other states call
                                // IsReplayMode().
                                if (hand_animation_done(m_pk_chi.m_player) ||
                                    m_bReplayMode)
                                {
                                    // on_taken must run before m_player_turn is changed to the
                                    // caller.
                                    if (m_player_turn == m_player_mine)
                                        on_taken(m_pk_chi.m_player);

                                    // The caller takes the turn, then our reservations and the UI
                                    // are refreshed.
                                    m_player_turn = m_pk_chi.m_player;

                                    CPlayer player_mine_ = get_player(m_player_mine);
                                    player_mine_.update_reservation();

                                    on_update_ui();

                                    // Ends the chi sequence.
                                    m_nActionState = -1;
                                }
                            }
                            break;
                    }
                }
                break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_LEAVE:
                break;
            default:
                {
                    CUtil.Log("Unknown action!!!!!!!!!!!!");
                }
                break;
        }
    }

    /// <summary>
    /// Reveals tenpai status seat by seat at the end of a round. ENTER records every seat's tenpai
    /// and nagashimankan flags. ING state 0 shows one seat per pass, starting from m_player_lead, 1
    /// s apart. State 1 waits out a final hold and cleans up.
    /// </summary>
    void OnAction_GUK_TENPAI(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
        switch (action)
        {
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
            {
                // Decodes into m_pk_tenpai, which is indexed by absolute seat.
                m_pk_tenpai.SetBytes(msg.mBuff);

                // m_player_turn is used as the walking seat cursor through both ENTER and ING.
                m_player_turn = m_player_lead;

                // The do-while visits the lead seat first and stops when the cursor wraps back to
                // it. For example, lead 2 visits 2, 3, 0, 1, and m_player_turn ends at 2 again for
                // state 0.
                do
                {
                    CPlayer player_ = get_player(m_player_turn);
                    if (player_ != null)
                    {
                        // The flags are stored on the player, so state 0 later reads them through
                        // get_tenpai and get_nagashimankan.
                        player_.set_tenpai((m_pk_tenpai.m_players[m_player_turn].tenpai));
                        player_.set_nagashimankan((m_pk_tenpai.m_players[m_player_turn].nagashimankan));
                    }

                    m_player_turn = player_index_in_bound((sbyte)(m_player_turn + 1));
                } while (m_player_turn != m_player_lead);
                
                m_nActionState = 0;
            }
            break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
            {
                switch (m_nActionState)
                {
                    case 0:
                        {
                            // Each pass waits for the previous seat's delay and for the current
                            // seat's hand animation.
                            if ((hand_animation_done(m_player_turn) && DelayDone()) || 
                                (IsReplayMode()) )
                            {
                                // 텐파이 처리... 


                                CPlayer player_ = get_player(m_player_turn);
                                // The packet entry for the seat being revealed supplies its tiles
                                // and waits.
                                CPacket.pk_guk_tenpai_c.player_s tenpai_player_ = m_pk_tenpai.m_players[m_player_turn];

                                // A tenpai hand gets its tile types set, is sorted, opened, and
                                // shows its waiting tiles. A noten hand is sorted and closed.
                                if (player_.get_tenpai())
                                {
                                    SetTileType(tenpai_player_.tenpai_tiles, tenpai_player_.tenpai_tile_count);

                                    player_.sort_hand_tiles();
                                    player_.open();
                                    player_.tenpai_startup(tenpai_player_.waiting_tiles, tenpai_player_.waiting_tile_count);

                                    // The nagashimankan flag swaps the tenpai effect for its
                                    // nagashi variant.
                                    if(player_.get_nagashimankan())
                                        C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_RYUUKYOKU_NAGASI_TENPAI, (C2DEffectManager.POS)player_index_in_bound((sbyte)(m_player_turn - m_player_mine)));
                                    else
                                    {
                                        C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GAME_TENPAI, (C2DEffectManager.POS)player_index_in_bound((sbyte)(m_player_turn - m_player_mine)));
                                    }
                                }
                                else
                                {
                                    player_.sort_hand_tiles();

                                    player_.close();

                                    // The nagashimankan flag also swaps the noten effect for its
                                    // nagashi variant.
                                    if (player_.get_nagashimankan()) 
                                        C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_RYUUKYOKU_NAGASI_NOTEN, (C2DEffectManager.POS)player_index_in_bound((sbyte)(m_player_turn - m_player_mine)));
                                    else
                                    {
                                        C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GAME_NOTEN, (C2DEffectManager.POS)player_index_in_bound((sbyte)(m_player_turn - m_player_mine)));
                                    }
                                }

                                // Moves to the next seat. Reaching the lead again means all four
                                // seats have been shown.
                                m_player_turn = player_index_in_bound((sbyte)(m_player_turn + 1));

                                if (m_player_turn == m_player_lead)
                                {
                                    bool tenpai_exist = false;

                                    // Scans all four seats. The hold is 3.5 s if any seat is
                                    // tenpai, otherwise 2.0 s.
                                    for ( sbyte i = 0; i < 4; ++i )
                                    {
                                        if (get_player(i).get_tenpai())
                                        {
                                            tenpai_exist = true;
                                            break;
                                        }
                                    }

                                    DelayTime = (tenpai_exist ? 3.5f : 2.0f);

                                    m_nActionState = 1;
                                }
                                else
                                    DelayTime = 1.0f;
                            }
                            break;
                        }
                    case 1:
                        {
                            if ( DelayDone() || 
                                 (IsReplayMode()) )
                            {
                                // Once the final hold ends, every player's tenpai display is
                                // cleared.
                                foreach (CPlayer player_ in m_listPlayers)
                                    player_.tenpai_cleanup();

                                // Ends the tenpai sequence.
                                m_nActionState = -1;
                            }
                        }
                        break;
                }
            }
            break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_LEAVE:
                break;
            default:
                CUtil.Log("Unknown action!!!!!!!!!!!!");
                break;
        }
    }

    /// <summary>
    /// Handles a draw ending. ENTER ends input, decodes the draw type, reveals the declaring hand
    /// for the nine-type draw, plays a type-specific effect, hides the east sign and the UI, and
    /// calls on_ryuukyoku. ING state 0 waits for effects before playing the end-tile effect. State
    /// 1 waits again, then, for an end-tile draw, sends hand packets back.
    /// </summary>
    void OnAction_GUK_RYUUKYOKU(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
        switch (action)
        {
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
            {
                // Input is closed first, before the packet is read.
                on_guk_input_end(true, true);

                // The packet is a local object. Only m_ryuukouku_type is kept for the ING states.
                pk_guk_ryuukouku_c pk_tenpai = new pk_guk_ryuukouku_c();
                pk_tenpai.SetBytes(msg.mBuff);
                m_ryuukouku_type = (GlobalDefines.MJ_RYUUKOUKU_TYPE)pk_tenpai.m_ryuukouku_type;
                OnZoom(false);

                // END_TILE plays nothing at ENTER, while the other three types each play their own
                // effect here.
                switch (m_ryuukouku_type)
                {
                    case GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_END_TILE:
                        break;
                    case GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_9TILE_9TYPE:
                        {
                            // The hand is shown on the turn player. Its contents are replaced from
                            // the packet unless the declaring player is us or replay mode is on.
                            CPlayer player_ = get_player(m_player_turn);

                            // Sets tile types from the packet before the hand is rebuilt.
                            SetTileType(pk_tenpai.m_hand_tiles, pk_tenpai.m_hand_tile_count);

                            if (pk_tenpai.m_player != m_player_mine && !m_bReplayMode)
                            {
                                player_.get_hand_tile_cont().Clear();
                                for (int i = 0; i < pk_tenpai.m_hand_tile_count; ++i)
                                    player_.get_hand_tile_cont().Add(pk_tenpai.m_hand_tiles[i].index);
                            }

                            player_.sort_hand_tiles();
                            // Sorts the hand and opens it to show it.
                            player_.open();

                            // Plays the nine-type draw effect, with no screen position given.
                            C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_RYUUKYOKU_9JONG);
                        }
                        break;
                    case GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_4_KAN:
                        // Plays the four-kan draw effect.
                        C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_RYUUKYOKU_4KANG);
                        break;
                    case GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_4_WIND:
                        // Plays the four-wind draw effect.
                        C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_RYUUKYOKU_4PUNG);
                        break;
                }

                // The east sign is hidden only if the table script exists.
                if (m_scpTable)
                    m_scpTable.ShowEastSign(false);

                // 처리에 시간이 걸리는 애들은 고스트 액션으로 때림..
                switch (m_ryuukouku_type)
                {
                    // Every known type starts ING at state 0. An unknown type is logged as an
                    // error and leaves m_nActionState as it was.
                    case GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_END_TILE:
                    {
                        m_nActionState = 0;
                    }
                    break;
                    case GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_9TILE_9TYPE:
                    case GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_4_WIND:
                    case GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_4_KAN:
                    {
                        m_nActionState = 0;
                    }
                    break;

                    default:
                        CUtil.LogError("unknown m_ryuukouku_type:" + m_ryuukouku_type);
                        break;
                }

                // Hides the UI and refreshes it with false before on_ryuukyoku is told the draw
                // type.
                m_visiable_ui = false;
                on_update_ui(false);

                on_ryuukyoku(m_ryuukouku_type);
            }
            break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
                {
                    switch (m_nActionState)
                    {
                        case 0:
                            {
                                // State 0 waits for the current effect to finish, so the end-tile
                                // effect never overlaps the type effect played at ENTER.
                                if(C2DEffectManager.Instance.isEffectDone())
                                {
                                    C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_RYUUKYOKU_ENDTILE);

                                    // The BGM keeps playing only in the tutorial lecture mode.
                                    if(m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
                                    {
                                        CSoundManager.Instance.StopBGM();
                                    }
                                    m_nActionState = 1;
                                }
                            }
                            break;
                        case 1:
                            {
                                // State 1 waits for all hand animations (the no-argument overload)
                                // and for effects to finish. Replay mode skips this wait.
                                if ((hand_animation_done() && C2DEffectManager.Instance.isEffectDone()) || 
                                    m_bReplayMode )
                                {
                                    // The state is ended before the packets are sent.
                                    m_nActionState = -1;

                                    if (m_ryuukouku_type == GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_END_TILE)
                                    {
                                        // Outside the VS-CPU tutorial, only our own seat sends a
                                        // packet. In that tutorial, every seat sends one.
                                        foreach (CPlayer player_ in m_listPlayers)
                                        {
                                            if(m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU)
                                            {
                                                if (player_.get_player_index() != m_player_mine)
                                                    continue;
                                            }

                                            // 패 껍질 타입 공개 요청.
                                            sbyte type = -1;
                                            // The refs are filled by get_tile_offset, but only
                                            // ai_tile is read afterward. It has room for 14 tiles.
                                            sbyte localType = -1;
                                            short[] ai_tile = new short[14];

                                            pk_guk_ryuukouku_c pk_tenpai = new pk_guk_ryuukouku_c();
                                            // Marks the reply as a room command for the seat named
                                            // in m_player.
                                            pk_tenpai.game_cmdtype = (short)GlobalDefines.GAME_CMD_TYPE.GCMDT_ROOM;
                                            pk_tenpai.m_player = player_.get_player_index();
                                            // The count comes from the player's current hand list,
                                            // and the loop reads that many entries from ai_tile.
                                            pk_tenpai.m_hand_tile_count = (short)player_.get_hand_tile_cont().Count;

                                            // Fills ai_tile for this seat, passing -1 as the
                                            // second argument.
                                            get_tile_offset(player_.get_player_index(), -1, ref type, ref localType, ai_tile);

                                            for (int i = 0; i < pk_tenpai.m_hand_tile_count; ++i)
                                                pk_tenpai.m_hand_tiles[i].index = ai_tile[i];

                                            // Sends the packet with the player's uid.
                                            // Marshal.SizeOf gives the size of the packet's
                                            // unmanaged layout as the length.
                                            m_scpGlobal.SendPacketGame(pk_tenpai, player_.uid, Marshal.SizeOf(pk_tenpai));
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
                break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_LEAVE:
                break;
            default:
                {
                    CUtil.Log("Unknown action!!!!!!!!!!!!");
                }
                break;
        }
    }
}
