/*
 * Handles the in-turn game packets: drawing, the checks after a draw, a self-draw win, closed and
 * added kans, riichi and discards, with the checks that follow them. Each handler is a small state
 * machine driven by an action phase. ENTER parses msg.mBuff into a packet object and usually
 * resets m_nActionState to 0. Several handlers keep that packet in a field such as m_pk_draw or
 * m_pk_tsumo_deal so later calls can still read it. ING is called again and again and advances
 * m_nActionState, waiting on DelayTime/DelayDone, hand or UI animations, 2D effects or a tutorial
 * pause, then sets -1, which matches no step. Shared state ties them together: the draw sets
 * m_player_turn for the later handlers, and discard, kan and riichi append to m_opened_tile_cont.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class CGame : CMsgHandler {

    /// <summary>
    /// ENTER only records the drawn tile index on the drawer. The tile reaches the hand in ING step
    /// 0, and steps 1 and 2 wait for the UI animation and the tutorial pause.
    /// </summary>
    private void OnAction_GUK_DRAW( GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {

        switch (action) {
        case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
            // Kept in the m_pk_draw field rather than a local, because the ING steps on later
            // calls read the same packet.
            m_pk_draw.SetBytes( msg.mBuff);

            // The index is recorded at ENTER, before the tile is actually drawn into the hand in
            // ING step 0.
            get_player(m_pk_draw.m_draw_player).set_latest_drawed_tile_index(m_pk_draw.m_draw_tile.index);

            m_nActionState = 0;
            break;
        case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
            switch(m_nActionState)
            {
            case 0:
                // In lecture mode a paused tutorial makes step 0 retry on the next call. An ended
                // chapter or a missing scene skips the whole draw and jumps to the animation wait
                // in step 1.
                if (m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE) {
                    if (m_tutorial_info.get_pause())
                        break;
                    
                    if (m_tutorial_info.get_curr_chapter().get_end()) {
                        m_nActionState = 1;
                        break;
                    }
                    if (m_tutorial_info.get_curr_scene () == null) {
                        m_nActionState = 1;
                        break;
                    }
                }
                // The turn owner comes from the draw packet. The tsumo, kan, riichi and discard
                // handlers compare their packet's player against this value.
                m_player_turn = m_pk_draw.m_draw_player;
                CPlayer player = m_listPlayers[m_player_turn];

                // The packet's tile type is applied to the index before Draw and before any UI is
                // built for the tile.
                SetTileType(m_pk_draw.m_draw_tile.index, (GlobalDefines.MJ_TILE_TYPE)m_pk_draw.m_draw_tile.type);

                if(m_bVerbose)
                {
                    CUtil.Log("** UID:" + GetMyUID() + " ACTION_GUK_DRAW ** player:" + m_pk_draw.m_draw_player + ", index:" + m_pk_draw.m_draw_tile.index + ", type:" + (GlobalDefines.MJ_TILE_TYPE)m_pk_draw.m_draw_tile.type);
                }

                // Both branches draw the same way. A normal draw bumps m_tile_drawing, skips the
                // UI in observer mode and turns sort animation on for every player. A kan draw
                // bumps m_kan_drawing, always updates the UI and turns sort animation off.
                if(!m_pk_draw.m_kan)                                // 일반 쯔모.
                {
                    // The hand size before and after Draw bounds the new tile for AddHandTileToUI.
                    // For example, 13 before and 14 after passes (13, 14).
                    short index1 = player.GetHandTileCount();

                    get_player(m_player_turn).Draw ( m_pk_draw.m_draw_tile.index, CTile.TILE_DRAW_STYLE.TDS_NORMAL_DRAW);

                    short count1 = player.GetHandTileCount();

                    ++m_tile_drawing;

                    if (!m_bObserverMode)
                    {
                        if (m_player_turn == m_player_mine)
                        {
                            // Only the local player's hand gets UI tiles added here.
                            player.AddHandTileToUI(index1, count1, true);
                        }

                        m_visiable_ui = true;

                        on_update_ui();
                    }

                    foreach (CPlayer temp in m_listPlayers)
                    {
                        temp.sort_animation_on = true;
                    }
                }
                else                                                // 깡쯔모.
                {
                    // Same before/after hand-size bracketing as the normal draw, but the result
                    // always reaches the UI, even in observer mode.
                    short index1 = player.GetHandTileCount();

                    get_player(m_player_turn).Draw(m_pk_draw.m_draw_tile.index, CTile.TILE_DRAW_STYLE.TDS_NORMAL_DRAW);

                    short count1 = player.GetHandTileCount();

                    ++m_kan_drawing;

                    if (m_player_turn == m_player_mine)
                    {
                        player.AddHandTileToUI(index1, count1, true);
                    }

                    m_visiable_ui = true;

                    on_update_ui();

                    foreach (CPlayer temp in m_listPlayers)
                    {
                        temp.sort_animation_on = false;
                    }
                }

                // on_drawed_anyone runs only when someone other than the local player drew.
                if (m_player_mine != m_pk_draw.m_draw_player) {
                    on_drawed_anyone();
                }

                OnUpdateInfo (false);

                on_update_ui();
                // In lecture mode m_iRepeatPacket counts draws. Passes 1 to 3 end the action at
                // once with -1. Pass 4 goes to the animation wait in step 1 and resets the counter
                // to 0, so the cycle repeats every four draws.
                if (m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE) {
                    ++m_iRepeatPacket;
                    if (m_iRepeatPacket == 4) {
                        m_nActionState = 1;
                        m_iRepeatPacket = 0;
                    }
                    else
                        m_nActionState = -1;
                }
                else
                    m_nActionState = 1;
                break;
            case 1:
                // Replay mode does not wait for the UI animation. Observe mode also moves on while
                // it plays, but then the tutorial cut for the end of the draw animation is not
                // loaded.
                if (false == is_ui_animation() || IsReplayMode())
                {
                    m_nActionState = 2;
                    on_tuto_load_cut (CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DRAW_ANI_END, m_player_turn);
                }
                else if (m_observe_mode)
                {
                    m_nActionState = 2;
                }

                break;
            case 2:
                // Step 2 holds while the tutorial is paused, so a tutorial cut loaded in step 1
                // can finish before the action ends.
                if (m_tutorial_info.get_pause()) {
                    break;
                }

                m_nActionState = -1;
                break;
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
    /// Applies the server's view after a draw: it verifies the drawer's hand, sets the allowed
    /// checks and possible yaku, and enables input. Step 1 waits out any tutorial pause before
    /// ending.
    /// </summary>
    private void OnAction_GUK_DRAWED( GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
      switch (action) {
        case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
            // Stored in the m_pk_drawed field because step 0 and step 1 both read it on later
            // calls.
            m_pk_drawed.SetBytes( msg.mBuff);

            m_nActionState = 0;

            if (m_bVerbose)
            {
                CUtil.Log ("** UID:" + GetMyUID () + " ACTION_GUK_DRAWED ** player:" + m_pk_drawed.m_drawed_player
                    + ", index:" + m_pk_drawed.m_drawed_tile.index + ", type:"+GetTile(m_pk_drawed.m_drawed_tile.index).TileType);
            }
            break;
        
        case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
            switch(m_nActionState)
            {
                case 0:
                    CPlayer drawed_player = get_player(m_pk_drawed.m_drawed_player);

                    // A drawer in riichi waits here while a UI animation is still running; step 0
                    // retries on the next call.
                    if(drawed_player.get_riichi() && is_ui_animation()) {
                        break;
                    }

                    // The packet's hand and the check flags are applied before check_yaku, which
                    // receives the same check flags plus the drawn tile and the remaining tile
                    // count.
                    drawed_player.check_tiles_integrity (m_pk_drawed.m_hand_tiles, m_pk_drawed.m_hand_tile_count);
                    drawed_player.set_check ((CYaku.MJ_YAKU_CHECK)m_pk_drawed.m_check);

                    drawed_player.check_yaku(m_pk_drawed.m_drawed_tile.index, (CYaku.MJ_YAKU_CHECK)m_pk_drawed.m_check, get_tile_remain());
                    drawed_player.SetEnableInput(true);

                    // Outside lecture mode on_drawed runs at once. In lecture mode only the dora
                    // effect is refreshed here, and on_drawed is deferred to step 1, after the
                    // tutorial pause clears.
                    if (m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
                        on_drawed (m_pk_drawed.m_drawed_player);               
                    else {
                        CUITileSet ui_tile_set = m_scpHud.GetUiTileSet();
                        ui_tile_set.update_ui_dora_effect();
                    }

                    m_nActionState = 1;
                    on_tuto_load_cut (CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DRAW, m_player_turn);
                    break;
                case 1:
                    if (m_tutorial_info.get_pause() == true) {
                        break;
                    }

                    m_nActionState = -1;

                    // This is the deferred lecture-mode on_drawed call, made only once the pause
                    // has cleared.
                    if (m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
                        on_drawed (m_pk_drawed.m_drawed_player); 

                    on_tuto_auto_mystudent ();
                    break;
                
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
    /// Self-draw win. ENTER fills winner slot 0 and preloads the win effect. ING plays the call
    /// effect and waits 0.7 s plus the hand animation. It then stops the BGM and waits 0.2 s,
    /// reveals the hand and calls agari, waits 3.0 s and the animation, and ends once no 2D effect
    /// remains.
    /// </summary>
    private void OnAction_GUK_TSUMO( GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
      switch (action) {
      case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
        m_pk_tsumo_deal.SetBytes(msg.mBuff);

        // Exactly one winner is recorded, always in slot 0 of m_player_winner.
        m_player_winner_count = 1;
        mj_winner_s player_winner = m_player_winner[0];
        player_winner.m_player_index = m_pk_tsumo_deal.m_player_index;
        player_winner.m_fan = m_pk_tsumo_deal.m_pan;
        player_winner.m_point = m_pk_tsumo_deal.m_point;
        player_winner.m_hand_tile_count = m_pk_tsumo_deal.m_tile_count;
        // The tiles are copied only when both arrays have the same length. Otherwise only a log is
        // written, and the slot keeps its previous tiles while m_hand_tile_count is still updated.
        if(player_winner.m_hand_tiles.Length == m_pk_tsumo_deal.m_tiles.Length){
            m_pk_tsumo_deal.m_tiles.CopyTo( player_winner.m_hand_tiles, 0);
        }else{
            CUtil.Log( "winner.m_hand_tiles.Length != m_pk_tsumo_deal.m_tiles.Length");
        }

        // Earlier late-load assets are dropped before the effect for this win is preloaded.
        // IsRinjankaihoo() picks between the two effect types.
        m_scpEffectManager.ClearLateLoadAssets();
        CUtil.unloadLateLoadObject();

        m_scpEffectManager.PreLoad((IsRinjankaihoo() ? CEffectManager.TYPE.RINJANKAIHOO : CEffectManager.TYPE.TSUMO_AGARI_TILE));
        m_nActionState = 0;
        on_tuto_load_cut(CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_TSUMO);
        break;
      case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
        switch(m_nActionState)
        {
            case 0:
                {
                    // The effect position is the winner's seat relative to the local seat,
                    // m_player_index minus m_player_mine, passed through player_index_in_bound
                    // before the cast to POS.
                    C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GAME_ZZOMO, (C2DEffectManager.POS)player_index_in_bound((sbyte)(m_pk_tsumo_deal.m_player_index - m_player_mine)));

                    DelayTime = 0.7f;
                    m_nActionState = 1;

                    OnZoom(false);
                }
                break;

            case 1:
                // Replay mode skips both the delay and the hand-animation wait, here and in the
                // later steps.
                if ((DelayDone() && hand_animation_done(m_pk_tsumo_deal.m_player_index)) || IsReplayMode())
                {
                    m_nActionState = 2;
                    if (m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
                        CSoundManager.Instance.StopBGM();

                    DelayTime = 0.2f;
                }
                break;

            case 2:
                if (DelayDone() || IsReplayMode())
                {
                    on_guk_input_end (true);

                    // The hand is revealed only when the winner is the current turn player;
                    // otherwise only the delay and the winner index are set.
                    if (m_pk_tsumo_deal.m_player_index == m_player_turn)
                    {
                        SetTileType(m_pk_tsumo_deal.m_tiles, m_pk_tsumo_deal.m_tile_count);

                        CPlayer player = m_listPlayers[m_player_turn];

                        if(player != null)
                        {
                            // In replay the existing hand is kept. For another player the hand
                            // container is rebuilt from the first m_tile_count packet tiles. The
                            // local player's own hand is left as it is.
                            if (m_bReplayMode) {

                            } else if (m_pk_tsumo_deal.m_player_index != m_player_mine) {
                                player.get_hand_tile_cont ().Clear ();

                                for (int i = 0; i < m_pk_tsumo_deal.m_tile_count; ++i) {
                                    player.get_hand_tile_cont ().Add (m_pk_tsumo_deal.m_tiles [i].index);
                                }
                            }

                            // The sort runs for every case above, including replay and the local
                            // player.
                            player.sort_hand_tiles(-1, -1);

                            // A negative m_yakuman_effect_yaku is clamped to 0 before the cast to
                            // MJ_YAKU_TYPE.
                            player.agari (m_pk_tsumo_deal.m_pan, m_pk_tsumo_deal.m_point, m_pk_tsumo_deal.m_rinjankaihoo, (CYaku.MJ_YAKU_TYPE)(m_pk_tsumo_deal.m_yakuman_effect_yaku < 0 ? 0 : m_pk_tsumo_deal.m_yakuman_effect_yaku));
                        }
                    }

                    DelayTime = 3.0f;

                    // Slot 0 is overwritten with the turn player, even when the packet named a
                    // different winner and the branch above was skipped.
                    m_player_winner [0].m_player_index = m_player_turn;

                    m_nActionState = 3;
                }
                break;

            case 3:
                if ((DelayDone() && hand_animation_done(m_pk_tsumo_deal.m_player_index)) || IsReplayMode())
                {
                    m_nActionState = 4;
                }
                break;

            case 4:
                // The last step ends only when no 2D effect is left, so the win effect finishes
                // before the next action.
                if (!(C2DEffectManager.Instance.isEffectExist()))
                {
                    m_nActionState = -1;
                }
                break;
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
    /// Closed kan. Step 0 plays the kan effect with a 0.5 s delay. Step 1 waits for the delay and
    /// the hand animation, then applies the kan for the turn player and clears every player's
    /// no-other-declare flag. Step 2 waits for the animation, then updates the local player's
    /// reservation.
    /// </summary>
    private void OnAction_GUK_KAN_CLOSE( GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
      switch (action) {
      case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
        m_pk_kan_close.SetBytes( msg.mBuff);
        
                m_nActionState = 0;
                break;
            
      case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
        switch(m_nActionState)
        {
            case 0:
                {
                    C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GAME_KAN, (C2DEffectManager.POS)player_index_in_bound((sbyte)(m_pk_kan_close.m_player - m_player_mine)));

                    DelayTime = 0.5f;
                    m_nActionState = 1;
                }
                break;

            case 1:
                if ((DelayDone() && hand_animation_done(m_pk_kan_close.m_player)) || IsReplayMode())
                {
                    if (m_pk_kan_close.m_player == m_player_turn) {
                        // A closed kan uses exactly four packet tiles, so m_tiles must hold at
                        // least four entries for the type update and the loop below.
                        SetTileType(m_pk_kan_close.m_tiles, 4);

                        for (int i = 0; i < 4; ++i) {
                            // All four tiles go into m_opened_tile_cont, the same container that
                            // discards and riichi tiles are added to.
                            m_opened_tile_cont.Add (m_pk_kan_close.m_tiles [i].index);
                        }

                        CPlayer player = m_listPlayers[m_player_turn];
                        if (player != null) {
                            player.kan_closed (m_pk_kan_close.m_tiles, false);
                        }
                        // The UI is refreshed only when the kan belongs to the seat being viewed:
                        // get_replay_mine() in replay, m_player_mine otherwise.
                        bool bLoadPacket = false;
                        if (IsReplayMode()) {
                            if (m_pk_kan_close.m_player == get_replay_mine ()) {
                                bLoadPacket = true;
                            }
                        } else {
                            if (m_pk_kan_close.m_player == m_player_mine) {
                                bLoadPacket = true;
                            }
                        }                              
                        if (bLoadPacket) {
                            on_update_ui();
                        }
                    }

                    // Every player's no-other-declare flag is cleared. The discard and riichi
                    // handlers set it to true for the acting player.
                    foreach (CPlayer temp in m_listPlayers) {
                        temp.set_no_other_declare (false);
                    }
                    
                    m_nActionState = 2;
                }                
                break;
            case 2:
                if (hand_animation_done (m_pk_kan_close.m_player) || m_bReplayMode) {
                    CPlayer player = m_listPlayers[m_player_mine];
                    if (player != null) {
                        player.update_reservation();
                    }

                    m_nActionState = -1;
                }
                break;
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
    /// Added (late) kan, with the same three steps as the closed kan but for a single tile. Here
    /// the tile is applied to the packet's player through get_player, with no check that it is the
    /// turn player.
    /// </summary>
    private void OnAction_GUK_KAN_LATE( GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
      switch (action) {
      case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
        m_pk_kan_late.SetBytes( msg.mBuff);

                m_nActionState = 0;
                break;
            
      case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
        switch(m_nActionState)
        {
            case 0:
                {
                    C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GAME_KAN, (C2DEffectManager.POS)player_index_in_bound((sbyte)(m_pk_kan_late.m_player - m_player_mine)));

                    DelayTime = 0.5f;
                    m_nActionState = 1;
                }
                break;

            case 1:
                if ((DelayDone() && hand_animation_done(m_pk_kan_late.m_player)) || IsReplayMode())
                {                        
                        // Only the one added tile's type is updated, taken from the packet.
                        SetTileType(m_pk_kan_late.m_tile.index, (GlobalDefines.MJ_TILE_TYPE)m_pk_kan_late.m_tile.type);

                        CPlayer player = get_player(m_pk_kan_late.m_player);
                        if (player != null) {
                            player.kan_late(m_pk_kan_late.m_tile.index, false);
                        }

                        // Same viewed-seat rule as the closed kan: get_replay_mine() in replay,
                        // m_player_mine otherwise.
                        bool bLoadPacket = false;
                        if (IsReplayMode()) {
                            if (m_pk_kan_late.m_player == get_replay_mine ()) {
                                bLoadPacket = true;
                            }
                        } else {
                            if (m_pk_kan_late.m_player == m_player_mine) {
                                bLoadPacket = true;
                            }
                        }                              
                        if (bLoadPacket) {
                            on_update_ui();
                        }

                        // Seats 0 to 3 are cleared by index here, while the closed kan iterates
                        // m_listPlayers.
                        for (sbyte i = 0; i < 4; ++i) {
                            get_player(i).set_no_other_declare(false);
                        }

                        // Only the added tile is recorded as opened; the three meld tiles already
                        // shown are not added again.
                        m_opened_tile_cont.Add (m_pk_kan_late.m_tile.index);
                        m_nActionState = 2;
                }                
                break;
            case 2:
                if (hand_animation_done (m_pk_kan_late.m_player) || m_bReplayMode) {
                    CPlayer player = get_player (m_player_mine);

                    player.update_reservation ();

                    m_nActionState = -1;
                }
                break;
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
    /// Sent after someone's kan. All work happens at ENTER: every player except the kan player who
    /// is the local player, or any player in the two tutorial modes, gets the packet's checks and a
    /// yaku check on the kan tile. ING never advances m_nActionState.
    /// </summary>
    private void OnAction_GUK_KANED( GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    { 
      switch (action) {
      case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
        CPacket.pk_guk_kaned_c pk = new CPacket.pk_guk_kaned_c();
        pk.SetBytes( msg.mBuff);

        // The local player's hand is checked against the packet even when the local player made
        // the kan.
        get_player(m_player_mine).check_tiles_integrity (pk.m_hand_tiles, pk.m_hand_tile_count);

        foreach (CPlayer player in m_listPlayers) {
            if (player.get_player_index() == pk.m_player) {
                continue;
            }


            if (player.get_player_index() == m_player_mine
                || m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU
                || m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE) {

                player.set_check ((CYaku.MJ_YAKU_CHECK)pk.m_check);
                player.check_yaku (pk.m_tile.index, (CYaku.MJ_YAKU_CHECK)pk.m_check, get_tile_remain ());

                // When check_yaku produced any yaku_sub_cont entries, the player is marked with
                // set_passed_ron(true).
                if (player.get_yaku ().get_info_yaku ().yaku_sub_cont.Count > 0) {
                    player.set_passed_ron(true);
                }

                // In lecture mode on_kaned gets the qualifying player's index. Otherwise the
                // no-argument on_kaned runs once per qualifying player, but only when the local
                // player did not make the kan.
                if (m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
                    on_kaned (player.get_player_index ());
                else {
                    if (m_player_mine != pk.m_player)
                        on_kaned ();
                }

                player.SetEnableInput(true);
            }
        }        
        break;
      case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:      
        break;
      case GlobalDefines.MJ_ACTION_TYPE.MJAT_LEAVE:
        break;
      default:
        CUtil.Log("Unknown action!!!!!!!!!!!!");
        break;
      }      
    }
    
    /// <summary>
    /// Riichi declaration. ENTER does most of the work: it updates the hand, sets the riichi type,
    /// discards the riichi tile, plays the effect and sets the tile offsets. ING step 0 ends when
    /// the discard animation and the 2D effects are done.
    /// </summary>
    private void OnAction_GUK_RIICHI( GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
        switch (action) {
        case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
            CPacket.pk_guk_riichi_c pk = new CPacket.pk_guk_riichi_c();
            pk.SetBytes (msg.mBuff);

            if (m_bVerbose) {
                CUtil.Log ("** UID:" + GetMyUID () + " ACTION_GUK_RIICHI ** player:" + pk.m_player + ", index:" + pk.m_tile.index
                    + ", type:" + (GlobalDefines.MJ_TILE_TYPE)pk.m_tile.type);
            }

            SetTileType (pk.m_tile.index, (GlobalDefines.MJ_TILE_TYPE)pk.m_tile.type);
            CPlayer player = get_player (pk.m_player);

            player.sort_animation_on = false;

            // Another player's hand is replaced by the packet's tiles only when the packet carries
            // some; a count of 0 keeps the current hand.
            if (pk.m_player != m_player_mine && pk.m_hand_tile_count > 0) {
                player.get_hand_tile_cont ().Clear ();

                for (int i = 0; i < pk.m_hand_tile_count; ++i) {
                    player.get_hand_tile_cont ().Add (pk.m_hand_tiles [i]);
                }

                player.sort_hand_tiles ();
            }

            CYaku.MJ_YAKU_RIICHI riichi_type = CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NORMAL;
            // Double riichi is chosen when the declarer has no discards yet and no player has
            // melded. For example, a first-turn riichi with no calls at the table gives
            // MJY_RIICHI_DOUBLE.
            if (player.get_discard_tile_cont ().Count == 0 && false == meld_player_exist ()) {
                riichi_type = CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_DOUBLE;
            }

            if (player != null) {
                player.set_no_other_declare (true);


                // A player not already in riichi has the passed-ron mark cleared before riichi()
                // runs, the same as a plain discard.
                if (false == player.get_riichi ()) {
                    player.set_passed_ron (false);
                }

                player.riichi (pk.m_tile.index, riichi_type);

                if (player.get_player_index () == m_player_mine) {
                    // For the local player, the riichi tenpai is set from the tile's type. All
                    // hand tiles are then disabled in the UI, and only the tile just discarded
                    // stays enabled.
                    player.set_riichi_tenpai (get_tile_type (pk.m_tile.index));

                    CUITileSet ui_tile_set = m_scpHud.GetUiTileSet ();
                    ui_tile_set.set_hand_tiles_enable (null, 0, false);

                    CTile last_discard_tile = GetTile (player.get_last_discarded ());

                    last_discard_tile.set_enable (true);
                }

                m_opened_tile_cont.Add (pk.m_tile.index);
            }

            // Checks are reset to none after the declaration, the same as after a plain discard.
            player.set_check (CYaku.MJ_YAKU_CHECK.MJY_CHECK_NONE);

            on_riichi ();

            if (riichi_type == CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_DOUBLE) {
                // The effect position is derived from m_player_turn relative to the local seat,
                // not from the packet's player.
                C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GAME_DOUBLE_RIICHI, (C2DEffectManager.POS)player_index_in_bound ((sbyte)(m_player_turn - m_player_mine)));
            } else {
                C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GAME_RIICHI, (C2DEffectManager.POS)player_index_in_bound ((sbyte)(m_player_turn - m_player_mine)));
            }

            // The sorted flag is cleared for everyone and set again only for the local player
            // after sorting.
            player.set_is_hand_tiles_sorted (false);
            player.set_offset_discard_tile (pk.m_offset_riichi_tile);
            player.set_offset_draw_tile (pk.m_offset_draw_tile);

            if (pk.m_player == m_player_mine) {
                player.sort_hand_tiles ();
                player.set_is_hand_tiles_sorted (true);
            }

            on_update_ui ();

            m_nActionState = 0;
                break;
            
      case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
        switch(m_nActionState)
        {
            // Step 0 waits until the turn player's last discarded tile stops animating and the 2D
            // effects are done.
            case 0:
                {
                    CPlayer turn_player = get_player(m_player_turn);
                    CTile last_discard_tile = GetTile(turn_player.get_last_discarded());

                    if (!last_discard_tile.IsPlayAnim() && C2DEffectManager.Instance.isEffectDone())
                    {
                        m_nActionState = -1;
                    }
                }
                break;

            // Step 1 is not set by this handler. When reached in replay, it applies the riichi
            // stick on the table, takes 1000 from the turn player and bumps m_score1000, mirroring
            // the riichied handler.
            case 1:
                if (IsReplayMode()) {
                    CPlayer turn_player = get_player (m_player_turn);
                    if (m_scpTable != null) {
                        m_scpTable.riichi (m_player_turn);
                    }
                    turn_player.set_score (turn_player.get_score () - 1000);
                    ++m_score1000;

                    on_update_ui ();
                }
                break;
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
    /// Confirms a riichi. ENTER applies DoRiichied, takes 1000 points from the player and bumps
    /// m_score1000, then refreshes the info panel. ING ends once the tutorial is not paused.
    /// </summary>
    private void OnAction_GUK_RIICHIED( GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
      switch (action) {
      case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER: {
        m_pk_riichied.SetBytes( msg.mBuff);

        CPlayer player = get_player(m_pk_riichied.m_player);
        player.DoRiichied();

        // The 1000 is taken as soon as the packet arrives, independent of any animation.
        player.set_score(player.get_score() - 1000);
        ++m_score1000;

        OnUpdateInfo( true);
            }
        
            m_nActionState = 0;
            on_tuto_load_cut (CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_RIICHIED, m_pk_riichied.m_player);
            break;
        case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
            switch (m_nActionState) {
                case 0:
                    if (m_tutorial_info.get_pause()) {
                        break;
                    }

                    m_nActionState = -1;
                    break;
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
    /// The packet is parsed as the ready-to-discard type. The player gets the packet's checks and a
    /// yaku check with tile index -1, meaning no specific tile, and is then enabled for input. ING
    /// ends after any tutorial pause and runs the auto-student step.
    /// </summary>
    private void OnAction_GUK_SNATCHED( GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
        switch (action) {
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
                CPacket.pk_guk_ready_to_discard_c pk = new CPacket.pk_guk_ready_to_discard_c();
                pk.SetBytes (msg.mBuff);

                CPlayer player = get_player(pk.m_player);

                player.set_check ((CYaku.MJ_YAKU_CHECK)pk.m_check);
                player.check_yaku (-1, (CYaku.MJ_YAKU_CHECK)pk.m_check, get_tile_remain ());

                m_nActionState = 0;
                on_snatched ();
                player.SetEnableInput(true);

                on_tuto_load_cut (CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SNATCH, m_player_turn);
                break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
                switch (m_nActionState) {
                    case 0:
                        if (m_tutorial_info.get_pause()) {
                            break;
                        }

                        m_nActionState = -1;

                        on_tuto_auto_mystudent();
                    break;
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
    /// Discard by the turn player. A mismatch with m_player_turn is only logged, and the discard is
    /// still applied. ENTER updates the hand, discards the tile and records it as opened. ING step
    /// 0 waits for the discard animation outside replay.
    /// </summary>
    private void OnAction_GUK_DISCARD( GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
        switch (action) {
        case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
            CPacket.pk_guk_discard_c pk = new CPacket.pk_guk_discard_c();
            pk.SetBytes( msg.mBuff);
            
            if( pk.m_player != m_player_turn){
                CUtil.LogError("wrong player, turn_player:"+ m_player_turn+" discard_player:"+ pk.m_player);
            }

                if(m_bVerbose)
            {
                CUtil.Log("** UID:" + GetMyUID() + " ACTION_GUK_DISCARD ** player:" + pk.m_player + ", index:" + pk.m_tile.index 
                + ", type:" + (GlobalDefines.MJ_TILE_TYPE)pk.m_tile.type);
            }
            
            SetTileType(pk.m_tile.index, (GlobalDefines.MJ_TILE_TYPE)pk.m_tile.type);
            CPlayer player = get_player(pk.m_player);

            if(player != null)
            {
                    // Hands of other players, and every hand in replay, are replaced from the
                    // packet when it carries tiles. The local hand outside replay is kept as the
                    // client holds it.
                    if (false == (pk.m_player == m_player_mine) || IsReplayMode()) {
                        if(pk.m_hand_tile_count > 0){
                                player.get_hand_tile_cont().Clear();

                                for(sbyte i=0; i<pk.m_hand_tile_count; ++i){
                                player.get_hand_tile_cont().Add(pk.m_hand_tiles[i]);
                            }

                                player.sort_hand_tiles();
                        }
                    }

                    // Marked true here, and cleared again for everyone by either kan handler.
                    player.set_no_other_declare(true);

                    // The passed-ron mark is cleared on a discard unless the player is in riichi,
                    // so a riichi player keeps it.
                    if (false == player.get_riichi())
                    {
                        player.set_passed_ron(false);
                    }

                    player.discard (pk.m_tile.index, pk.m_discard_style, pk.m_discard_style_type, pk.m_arrange_style_type);
                    m_opened_tile_cont.Add(pk.m_tile.index);

                    player.set_is_hand_tiles_sorted( false);
                    player.set_offset_discard_tile( pk.m_offset_discard_tile);
                    player.set_offset_draw_tile( pk.m_offset_draw_tile);
                                        
                    // Outside replay only the local player's hand is re-sorted after the discard;
                    // in replay every discarder's hand is.
                    if( false == IsReplayMode()) {
                        if( pk.m_player == m_player_mine){
                            player.sort_hand_tiles();
                            player.set_is_hand_tiles_sorted( true);
                        }
                    }
                    else{
                        player.sort_hand_tiles();
                        player.set_is_hand_tiles_sorted( true);
                    }
                                
                player.set_check (CYaku.MJ_YAKU_CHECK.MJY_CHECK_NONE);
            }

            on_update_ui();
                        
            m_nActionState = 0;
            break;
            
      case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
        switch(m_nActionState)
        {
            case 0:
                // In replay this step does not change the state, so the action stays at 0.
                if(!IsReplayMode())
                {
                    CPlayer turn_player = get_player(m_player_turn);
                    if (turn_player) {
                        CTile last_discard_tile = GetTile(turn_player.get_last_discarded());

                        if (!last_discard_tile.IsPlayAnim())
                        {
                            on_update_ui();
                            m_nActionState = -1;
                        }
                    }
                }
                break;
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
    /// Sent after a discard. Players who may respond get the packet's checks, a yaku check on the
    /// discarded tile and a reservation update. Outside lecture mode the discarder is skipped. In
    /// lecture mode the discarder is included, and on_discarded is deferred to ING after the pause.
    /// </summary>
    private void OnAction_GUK_DISCARDED( GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
      switch (action) {
      case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
        CPacket.pk_guk_discarded_c pk = new CPacket.pk_guk_discarded_c();
        pk.SetBytes( msg.mBuff);

        // The local hand is verified against the packet before any player's checks are set.
        get_player(m_player_mine).check_tiles_integrity (pk.m_hand_tiles, pk.m_hand_tile_count);

        foreach (CPlayer player in m_listPlayers) {
            if(m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE
                    && player.get_player_index () == pk.m_discard_player){
                continue;
            }

            // Only the local player qualifies, unless a tutorial mode lets every non-skipped
            // player through.
            if(player.get_player_index() == m_player_mine
                || m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU
                || m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE){

                player.set_check ((CYaku.MJ_YAKU_CHECK)pk.m_check);
                player.check_yaku (pk.m_discard_tile.index, (CYaku.MJ_YAKU_CHECK)pk.m_check, get_tile_remain ());
                player.update_reservation();

                // As in the kaned handler, any resulting yaku entry marks the player with
                // set_passed_ron(true).
                if (player.get_yaku ().get_info_yaku ().yaku_sub_cont.Count > 0) {
                    player.set_passed_ron(true);
                }

                // The local player gets on_discarded (outside lecture mode) but no SetEnableInput
                // here; other qualifying players get input enabled instead.
                if(player.get_player_index () == m_player_mine){
                    if (m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
                        on_discarded ();
                } else {
                    player.SetEnableInput(true);
                }
            }
        }     

        m_nActionState = 0;
        on_tuto_load_cut (CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DISCARD, m_player_turn);
        break;

      case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:      
        switch (m_nActionState) {
            case 0:
                if (m_tutorial_info.get_pause()) {
                    break;
                }

                // The lecture-mode on_discarded runs here, once the tutorial pause has cleared.
                if (m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
                    on_discarded ();
                
                m_nActionState = -1;

                on_tuto_auto_mystudent();
                break;
            }
            break;

      case GlobalDefines.MJ_ACTION_TYPE.MJAT_LEAVE:
        break;
      default:
        CUtil.Log("Unknown action!!!!!!!!!!!!");
        break;
      }
      
    }
}
