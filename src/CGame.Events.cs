/*
 * Handles the round-level game callbacks and the non-game server messages for the game scene,
 * turning each into UI, sound, effect and network actions for the local player. The round
 * callbacks cover setup, the start and end of input, the turn decisions (draw, turn, discard, kan,
 * snatch, riichi), scoring and cleanup. The turn handlers share one pattern: if the agari toggle,
 * the auto toggles or the away-from-computer state already decide for the player, they send a
 * declaration and return; otherwise they enable declare buttons, start a timer and wait for input.
 * OnMessage sends game commands to OnGameMessage and all other commands to OnOtherMessage, which
 * builds a packet from the buffer for each command. The handlers share state such as
 * m_player_mine, m_player_turn, m_bgm_level and m_riichi_count.
 */
using System;
using UnityEngine;
using System.Collections;

public partial class CGame : CMsgHandler
{
    /// <summary>
    /// Resets the per-round counters, starts the round BGM, plays the round-start effects for the
    /// current wind and hand, and fades the curtain.
    /// </summary>
    public void on_guk_setup()
    {
        // on_riichi increments this counter, so resetting it here makes it count riichi
        // declarations per round.
        m_riichi_count = 0;
        m_DealCountForVsCPU = 0;

        m_fDelayTime = 1.0f;

        if (GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE != m_scpGlobal.gameMode) {
            // The last argument is 3.0f on the first hand of each wind (get_guk() 0, 4, 8…) and
            // 1.0f otherwise.
            play_bgm(get_game_type(), get_jan(), get_guk(), true, (get_guk() % 4 == 0) ? 3.0f : 1.0f);
        }
        
        // Set when the all-last effect plays, so that the repeat-count effect below is not shown
        // on top of it.
        bool bLastGak = false;
        // Only wind values 0 and 1 are handled; any other m_jan plays no round-start effect.
        if (m_jan == 0)
        {
            // In MJGT_ALL mode, the fourth hand of wind 0 (m_guk % 4 == 3, e.g. m_guk 3) is
            // announced as the final hand instead of as a numbered hand.
            if (m_game_type == GlobalDefines.MJ_GAME_TYPE.MJGT_ALL && m_guk % 4 == 3)
            {
                C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GUKSTART_ALLLAST);
                bLastGak = true;
            }
            else
            {
                // Picks one of four consecutive round-start effects by hand within the wind; m_guk
                // 6 gives offset 2. This relies on those four effect values being contiguous after
                // TE_GUKSTART_DONG01.
                C2DEffectManager.Instance.playEffect((C2DEffectManager.EFFECT)((int)(C2DEffectManager.EFFECT.TE_GUKSTART_DONG01) + m_guk % 4));
            }
        }
        else if(m_jan == 1)
        {
            // In MJGT_HALF mode the final-hand effect moves to the fourth hand of wind 1 (e.g.
            // m_guk 7).
            if (m_game_type == GlobalDefines.MJ_GAME_TYPE.MJGT_HALF && m_guk % 4 == 3)
            {
                C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GUKSTART_ALLLAST);
                bLastGak = true;
            }
            else
            {
                // Same offset scheme for the second wind, based on TE_GUKSTART_NAM01; m_guk 5 gives
                // offset 1.
                C2DEffectManager.Instance.playEffect((C2DEffectManager.EFFECT)((int)(C2DEffectManager.EFFECT.TE_GUKSTART_NAM01) +m_guk % 4));
            }
        }

        // A nonzero repeat count shows its own effect with the number, e.g. m_repeat 2 shows 2.
        // This is skipped on the final hand.
        if (m_repeat != 0 && bLastGak == false)
        {
            C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GUKSTART_BONJANG);
            C2DEffectManager.Instance.setBonjangNum(m_repeat);
        }

        m_scpCurtain.Fade(false);

        // For users who may use cheats, the cheat UI component is switched off at the start of the
        // round.
        if (true == m_scpGlobal.IsCheatableUser())
        {
            CUiCheat cuc = (CUiCheat)m_goUi.GetComponent(typeof(CUiCheat));
            cuc.enabled = false;
        }
    }

    /// <summary>
    /// Starts the input phase: sends the purge-start message and, outside replay mode, enables the
    /// agari, auto-discard, pass and auto-align toggles.
    /// </summary>
    public virtual void on_guk_input_start()
    {
        send_purge_start();
        if (false == m_bReplayMode)
        {
            CUiGame cug = m_scpHud.GetUiGame();
            if (cug != null)
            {
                cug.set_enable(CUiGame.EVENT_UI.EVENT_AGARI_TOGGLE, true);
                cug.set_enable(CUiGame.EVENT_UI.EVENT_ZZOMO_TOGGLE, true);
                cug.set_enable(CUiGame.EVENT_UI.EVENT_PASS_TOGGLE, true);
                cug.set_enable(CUiGame.EVENT_UI.EVENT_AUTO_ALIGN_TOGGLE, true);
                // The time button is enabled only when the player's gp is at least its price; gp
                // 50 against a price of 100 leaves it disabled.
                cug.EnableTimeButton(m_scpGlobal.m_sBaseScoreEx.gp >= cug.TimeoutPrice ? true : false);
            }
        }
        // Set even in replay mode, where the toggles above are left as they were.
        m_visiable_ui = true;
    }

    /// <summary>
    /// Closes the input phase: it reveals the local hand, makes every tile non-takable, hides the
    /// game UI, and clears the player's pending reservation.
    /// </summary>
    public virtual void on_guk_input_end(bool bgm_off, bool sound_off = false)
    {
        CPlayer cpl = m_listPlayers[m_player_mine];
        ArrayList ack_tile = cpl.get_hand_tile_cont();
        foreach (short tile_no in ack_tile)
        {
            CTile cpTile = GetTile(tile_no);
            cpTile.Show(true);
        }
        // Tile ids run 0 to 135, so this clears the takable mark that on_discarded sets on a
        // discarded tile.
        for (short i = 0; i < 136; ++i)
        {
            CTile cpTile = GetTile(i);
            cpTile.set_takable(false);
        }
        // The flag is cleared before on_update_ui(false), so the refresh sees the UI as hidden.
        m_visiable_ui = false;
        on_update_ui(false);
        // Drops any declaration reserved during this input phase so that it cannot act in the next
        // one.
        cpl.get_reservation().reset();
        
        CUiGame cug = m_scpHud.GetUiGame();
        if (null != cug)
        {
            cug.set_enable(CUiGame.EVENT_UI.EVENT_AGARI_TOGGLE, false);
            cug.set_enable(CUiGame.EVENT_UI.EVENT_ZZOMO_TOGGLE, false);
            cug.set_enable(CUiGame.EVENT_UI.EVENT_PASS_TOGGLE, false);
            cug.set_view_bottom(false);
        }

        CUiInfo cui = m_scpHud.GetUiInfo();
        if (null != cui)
        {
            cui.set_view(false);
        }
    }

    /// <summary>
    /// Places a NEW_DORA effect on every exposed meld, for all four seats, whose tiles match the
    /// new dora's attribute.
    /// </summary>
    public void on_dora_appear(short dora)
    {
        // No effects are spawned while the game is resetting.
        if (get_resetting())
        {
            return;
        }

        // The new dora's attribute is looked up by tile type and compared with each meld's
        // attribute below.
        ushort new_dora_attr = GlobalDefines.g_dora_attrs[(int)get_tile_type(dora)];
        ArrayList appear_point = new ArrayList();

        for (int player_idx = 0; player_idx < 4; player_idx++)
        {
            CPlayer cpl = get_player((SByte)player_idx);
            if (cpl == null)
            {
                continue;
            }

            // The list is reused for each seat, so clearing it keeps one player's points from
            // being spawned again for the next.
            appear_point.Clear();

            ArrayList meld = cpl.get_meld_cont();

            foreach (GlobalDefines.mj_tile_meld_s element in meld)
            {
                // Sets and quads hold one tile kind, so the first tile's attribute stands for the
                // whole meld. The effect sits at the mean of the tile positions; three tiles at x
                // 0, 1 and 2 give x 1.
                if (GlobalDefines.MJ_IS_QUADS(element.meld) || GlobalDefines.MJ_IS_SETS(element.meld))
                {
                    ushort attr = GlobalDefines.MJGetTileAttr(get_tile_type(element.tile_cont[0]));
                    if (new_dora_attr == attr)
                    {
                        Vector3 pos = Vector3.zero;
                        foreach (short tile_no in element.tile_cont)
                        {
                            pos += this.GetTile(tile_no).get_pos();
                        }
                        appear_point.Add(pos / element.tile_cont.Count);
                    }
                }
                else if (GlobalDefines.MJ_IS_RUNS(element.meld))
                {
                    // For a run, only the first tile that matches gets a point, because of the
                    // break, so a run yields at most one effect.
                    foreach (short tile_no in element.tile_cont)
                    {
                        CTile cpTile = this.GetTile(tile_no);
                        if (null != cpTile)
                        {
                            if (new_dora_attr == GlobalDefines.MJGetTileAttr(cpTile.TileType))
                            {
                                appear_point.Add(cpTile.get_pos());
                                break;
                            }
                        }
                    }
                }
            }

            foreach (Vector3 pos in appear_point)
            {
                // The height is fixed at 0.5 whatever the tile's y, so every marker floats at the
                // same level.
                Vector3 effect_pos = new Vector3(pos.x, 0.5f, pos.z);
                m_scpEffectManager.Add(CEffectManager.TYPE.NEW_DORA, effect_pos, Quaternion.identity, false);
            }
        }
    }

    public void on_drawed_anyone()
    {

    }

    /// <summary>
    /// Prepares the local player's own turn. It returns true when it is waiting for input (UI
    /// refreshed and maybe a timer shown), and false when it is not this player's turn or when it
    /// has already sent a tsumo or a discard.
    /// </summary>
    public virtual bool on_player_turn(float timer, bool time_continue)
    {
        if (m_player_mine != m_player_turn)
        {
            return false;
        }

        CUiGame cug = m_scpHud.GetUiGame();
        CPlayer cpl = get_player(m_player_mine);
        CYaku.mj_yaku_jp_c cyj = cpl.get_yaku();

        CUiButton cup = m_scpHud.GetUiButton();
        cup.stop_all_button();

        // bautoset is still false at the first check below, so there only the agari toggle can
        // trigger an automatic tsumo.
        bool bautoset = false;
        if (cyj.enable_tsumo())
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_BUTTONAGARIREADY);

            // With the agari toggle on, tsumo is declared at once and no buttons are shown.
            if (true == bautoset || true == cug.get_check(CUiGame.EVENT_UI.EVENT_AGARI_TOGGLE))
            {
                cpl.send_declare_agari();
                return false;
            }

            if (false == m_scpHud.get_away_from_computer())
            {
                // Unity's SendMessage calls set_declare_button_enable by name on the button's
                // GameObject.
                cup.SendMessage("set_declare_button_enable", CUiButton.DECLARE_BUTTONS.DB_AGARI);
                bautoset = true;
            }
        }

        // Riichi is offered only with at least 1000 points; a score of 900 shows no riichi button.
        if (cyj.enable_riichi() && cpl.get_score() >= 1000)
        {
            if (false == m_scpHud.get_away_from_computer() && null != cup)
            {
                cup.set_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_RIICHI);
                bautoset = true;
            }
        }

        if (cyj.enable_kan())
        {
            if (false == m_scpHud.get_away_from_computer() && null != cup)
            {
                cup.set_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_KAN);
                bautoset = true;
            }
        }

        // The nine-kinds abortive-draw button is offered only when tsumo is not possible.
        if (false == cyj.enable_tsumo() &&
            check_9tile9type() == true)
        {
            if (false == m_scpHud.get_away_from_computer() && null != cup)
            {
                cup.set_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_9TILE9TYPE);
                bautoset = true;
            }
        }

        // The plain ready sound plays only when the agari-ready sound has not already played for
        // this turn.
        if (true == bautoset)
        {
            if (false == cyj.enable_tsumo())
            {
                CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_BUTTONREADY);
            }
        }
        else if (cug.get_check(CUiGame.EVENT_UI.EVENT_ZZOMO_TOGGLE) ||
                 true == m_scpHud.get_away_from_computer())
        {
            // With the auto-discard toggle on or the player away, the last entry of the hand
            // container is discarded and no input is awaited.
            short last_tileno = (short)cpl.get_hand_tile_cont()[cpl.get_hand_tile_cont().Count - 1];
            cpl.send_declare_discard(last_tileno, 0, 0.0f, m_scpHud.get_away_from_computer(), cyj.enable_kan());
            return false;
        }

        on_update_ui(true);

        // When time_continue is true, the timer already running is kept and not restarted.
        if (false == time_continue)
        {
            show_timer(timer);
        }

        return true;
    }

    /// <summary>
    /// Reacts to the local player's draw. A player not in riichi goes through on_player_turn. A
    /// player in riichi is offered only tsumo or a closed kan; with neither, the drawn tile is
    /// discarded automatically.
    /// </summary>
    public virtual void on_drawed(SByte _index)
    {
        if (_index != m_player_mine)
        {
            return;
        }

        bool bautoset = false;
        CPlayer cpl;

        if (m_bReplayMode)
        {
            // In replay mode the hand shown is the replayed player's, not m_player_mine's.
            cpl = get_player(get_replay_mine());
        }
        else
        {
            cpl = get_player(m_player_mine);
        }

        // Input is disabled first and enabled again only when a decision is awaited.
        cpl.SetEnableInput(false);

        if (false == cpl.get_riichi())
        {
            if (on_player_turn(m_option_desc.get_time_of_limited(), false))
            {
                cpl.SetEnableInput(true);
            }
            // Compared with GetMyIndex, not m_player_mine, to decide whether the tile-set draw
            // animation plays.
            if (_index == GetMyIndex())
            {
                CUITileSet cuts = (CUITileSet)m_goUi.GetComponent(typeof(CUITileSet));
                cuts.StartDrawedAni();
				CUtil.Log("on_drawed : 1");
            }
            return;
        }

        CUiGame cug = m_scpHud.GetUiGame();
        CUiButton cup = m_scpHud.GetUiButton();

        CYaku.mj_yaku_jp_c cyj = cpl.get_yaku();

        cup.SendMessage("stop_all_button");

        if (true == cyj.enable_tsumo())
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_BUTTONAGARIREADY);

            if (true == bautoset || true == cug.get_check(CUiGame.EVENT_UI.EVENT_AGARI_TOGGLE))
            {
                cpl.send_declare_agari();
                return;
            }
            if (false == m_scpHud.get_away_from_computer())
            {
                cup.set_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_AGARI);
                bautoset = true;
            }
        }

        if (cyj.enable_kan())
        {
            // In riichi only closed kans count; every other kind of kan in kan_cont is skipped.
            ArrayList cont = cyj.get_info_declare().kan_cont;
            for (int i = 0; i < cont.Count; ++i)
            {
                CYaku.player_declare_s info = (CYaku.player_declare_s)cont[i];

                if (GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED != info.declare)
                {
                    continue;
                }

                if (false == m_scpHud.get_away_from_computer())
                {
                    cup.set_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_KAN);
                    bautoset = true;
                }
            }
        }

        if (true == bautoset)
        {
            // After a cancelled meld the sound, the cancel button and the timer are skipped, but
            // input is still enabled below.
            if (false == m_scpHud.get_meld_canceled())
            {
                if (false == cyj.enable_tsumo())
                {
                    CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_BUTTONREADY);
                }
                cup.set_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_CANCEL);
                show_timer(m_option_desc.get_time_of_limited());
            }
            cpl.SetEnableInput(true);
        }
        else
        {
            // No button could be offered, so the drawn tile is discarded without waiting.
            cpl.send_declare_discard(cpl.get_draw_tile(), 0, 0.0f, false, false);
        }
    }

    /// <summary>
    /// Handles a ron chance for the local player after a kan. It declares ron at once under the
    /// agari toggle, offers agari and cancel with a fixed 6-second timer, or passes when ron is not
    /// possible.
    /// </summary>
    void on_kaned()
    {
        bool bautoset = false;
        CPlayer cpl = get_player(m_player_mine);
        CYaku.mj_yaku_jp_c cyj = cpl.get_yaku();

        CUiButton cup = m_scpHud.GetUiButton();
        CUiGame cug = m_scpHud.GetUiGame();

        cup.SendMessage("stop_all_button");

        if (cyj.enable_ron())
        {
            if (true == bautoset || true == cug.get_check(CUiGame.EVENT_UI.EVENT_AGARI_TOGGLE))
            {
                cpl.send_declare_ron();
                return;
            }
            
            if (false == m_scpHud.get_away_from_computer())
            {
                // A fixed 6 seconds here, not the time limit from the options.
                show_timer(6.0f);
                cup.SendMessage("set_declare_button_enable", CUiButton.DECLARE_BUTTONS.DB_AGARI);
                cup.SendMessage("set_declare_button_enable", CUiButton.DECLARE_BUTTONS.DB_CANCEL);
            }
        }
        else
        {
            cpl.send_declare_none(false);
        }
    }

    /// <summary>
    /// Counts the riichi and steps the BGM up depending on whether the local side is the one in
    /// riichi.
    /// </summary>
    public virtual void on_riichi() 
    {
        m_riichi_count++;

        CPlayer p = get_player(m_player_mine);
        // True when the local player is in riichi, or, in replay, when the turn belongs to the
        // replayed player.
        bool isRich = (p.get_riichi() || (IsReplayMode() && m_player_turn == get_replay_mine()));

        // NONE or REMAIN goes to RICH on our own riichi and to GOTRICH on another's. GOTRICH goes
        // to VSRICHI only on our own riichi. RICH goes to VSRICHI on any later riichi. VSRICHI
        // stays. So an opponent's riichi and then ours plays GOTRICH and then VSRICHI.
        switch (m_bgm_level)
        {
            case BGM_LEVEL.BGM_LEVEL_NONE:
            case BGM_LEVEL.BGM_LEVEL_REMAIN:
                if (isRich == true)
                {
                    m_bgm_level = BGM_LEVEL.BGM_LEVEL_RICH;
                    CSoundManager.Instance.PlayBGM(CSoundManager.BGM.BGM_GAMERICH, true);
                }
                else
                {
                    m_bgm_level = BGM_LEVEL.BGM_LEVEL_GOTRICH;
                    CSoundManager.Instance.PlayBGM(CSoundManager.BGM.BGM_GAMEGOTRICH, true);
                }
                break;
            case BGM_LEVEL.BGM_LEVEL_GOTRICH:
                if (isRich == true)
                {
                    m_bgm_level = BGM_LEVEL.BGM_LEVEL_VSRICHI;
                    CSoundManager.Instance.PlayBGM(CSoundManager.BGM.BGM_GAMEVSRICHI, true);
                }
                break;
            case BGM_LEVEL.BGM_LEVEL_RICH:
                m_bgm_level = BGM_LEVEL.BGM_LEVEL_VSRICHI;
                CSoundManager.Instance.PlayBGM(CSoundManager.BGM.BGM_GAMEVSRICHI, true);
                break;
            case BGM_LEVEL.BGM_LEVEL_VSRICHI:
                break;
        }
    }

    /// <summary>
    /// On the local player's turn after a snatch, it stops all buttons, sets flag 1 once tenpai
    /// options exist, refreshes the UI and starts the option timer.
    /// </summary>
    public virtual void on_snatched()
    {
        bool bautoset = false;
        if (m_player_turn != m_player_mine)
        {
            return;
        }

        CPlayer cpl = get_player(m_player_mine);
        CYaku.mj_yaku_jp_c cyj = cpl.get_yaku();

        CUiButton cup = m_scpHud.GetUiButton();

        cup.stop_all_button();

        if (0 != cyj.get_info_declare().tenpai_cont.Count && false == m_flags.Get(1u))
        {
            m_flags.Set(1u, true);
        }

        if (bautoset)
        {
            return;
        }

        on_update_ui(true);
        show_timer(m_option_desc.get_time_of_limited());
    }

    /// <summary>
    /// Decides how the local player responds to another player's discard: an automatic ron, offered
    /// buttons with a 6-second window, or an automatic pass that reports whether a call was
    /// possible.
    /// </summary>
    public virtual void on_discarded()
    {
        CUiGame cug = m_scpHud.GetUiGame();
        CUiButton cup = m_scpHud.GetUiButton();

        CPlayer cpl = get_player(m_player_mine);
        CPlayer cwpl = get_player(m_player_turn);
        CYaku.mj_yaku_jp_c cyj = cpl.get_yaku();

        cup.stop_all_button();

        bool bautoset = false;
        bool bsfx = false;
        // left stays true only if no button is shown; in that case a pass is sent automatically
        // below.
        bool left = true;
        if (cyj.enable_ron()) 
        {   
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_BUTTONAGARIREADY);

            if (true == cug.get_check(CUiGame.EVENT_UI.EVENT_AGARI_TOGGLE) ) 
            {
                cpl.send_declare_ron();
                return;
            }

            if (false == m_scpHud.get_away_from_computer()) 
            {
                cup.set_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_AGARI);
                left = false; 
                bautoset = true;
            }
        }

        // In riichi no calls are offered, and if ron is not possible either, a pass is sent at
        // once.
        if (cpl.get_riichi())
        {
            if (false == cyj.enable_ron())
            {
                cpl.send_declare_none(false);
                return;
            }
        }
        else if (!cug.get_check(CUiGame.EVENT_UI.EVENT_PASS_TOGGLE) &&
                 false == m_scpHud.get_away_from_computer())
        {
            // With the pass toggle on or the player away, this block is skipped, so no call
            // buttons appear. Chi is offered only when the discarder is in the MJP_LEFT position
            // relative to the local player's wind.
            if (cyj.enable_chi() &&
                cyj.enable_declarable() &&
                GlobalDefines.GetPlayerPositionFromWind((GlobalDefines.MJ_WIND)(m_player_mine), (GlobalDefines.MJ_WIND)(m_player_turn)) == GlobalDefines.MJ_POSITION.MJP_LEFT
               )
            {
                cup.set_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_CHI);
                left = false;
                bsfx = true;
            }
            
            if (cyj.enable_pon() &&
                cyj.enable_declarable())
            {
                cup.set_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_PON);
                left = false;
                bsfx = true;
            }

            if (cyj.enable_kan())
            {
                cup.set_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_KAN);
                bsfx = true;
                left = false;
            }
        }

        // Checks the same call conditions again without the pass or away filters, so the server
        // learns that a call was possible but declined; a possible pon with the pass toggle on
        // sends true.
        if (left)
        {
            bool really_try_calling = false;
            if (cyj.enable_chi() &&
                cyj.enable_declarable() &&
                GlobalDefines.GetPlayerPositionFromWind((GlobalDefines.MJ_WIND)(m_player_mine), (GlobalDefines.MJ_WIND)(m_player_turn)) == GlobalDefines.MJ_POSITION.MJP_LEFT)
            {
                really_try_calling = true;
            }
            if (cyj.enable_pon() && cyj.enable_declarable())
            {
                really_try_calling = true;
            }
            if (cyj.enable_kan())
            {
                really_try_calling = true;
            }
            cpl.send_declare_none(really_try_calling);
            return;
        }

        // Whenever any button is shown, cancel is offered with it.
        cup.set_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_CANCEL);

        // Marks the discarded tile as takable; on_guk_input_end clears the mark on all tiles.
        CTile cpTile = GetTile(cwpl.get_last_discarded());
        if (cpTile != null)
        {
            cpTile.set_takable(true);
        }

        // After a cancelled meld the 6-second timer is not started.
        if (false == m_scpHud.get_meld_canceled())
        {
            show_timer(6.0f);
        }

        // The ready sound is for call buttons only; when ron was offered, the agari-ready sound
        // has already played.
        if (false == bautoset && bsfx)
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_BUTTONREADY);
        }
    }

    public void on_ron(SByte losed_player, int count, bool mankan)
    {

    }

    public void on_sound_meld(int dora_count)
    {

    }

    public void on_taken(SByte idx_player)
    {

    }

    /// <summary>
    /// An abortive draw ends the decision: all buttons and the timer are removed.
    /// </summary>
    public void on_ryuukyoku(GlobalDefines.MJ_RYUUKOUKU_TYPE ryuukouku_type)
    {
        m_scpHud.GetUiButton().stop_all_button();
        hide_timer();
    }

    /// <summary>
    /// Starts the scoring phase: it frees late-loaded effect assets, resets the hand-tile state,
    /// fades the curtain and picks the result BGM.
    /// </summary>
    public void on_guk_score_start()
    {
        m_scpEffectManager.ClearLateLoadAssets();
        CUITileSet cuTileSet = m_scpHud.GetUiTileSet();
        cuTileSet.set_hand_tiles_enable(null, 0, true);
        m_scpCurtain.Fade(true);

        // 1 is the default (exhaustive draw or someone else's result), 2 means the local player
        // won, and 0 means the local player dealt in. The BGM played is enum value 14 plus this
        // offset.
        int iSoundType = 1;

        if (0 == m_player_winner_count && GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_END_TILE == get_ryuukouku_type())
        {
            iSoundType = 1;
        }
        else
        {
            for (int i = 0; i < this.m_player_winner_count; i++)
            {
                mj_winner_s winner = this.m_player_winner[i];
                // A player index of -1 marks an empty winner slot.
                if (-1 == winner.m_player_index)
                {
                    continue;
                }

                if (winner.m_player_index == m_player_mine)
                {
                    iSoundType = 2;
                }
            }

            // Checked after the winner loop, so being the loser overrides being a winner.
            if (m_player_loser == m_player_mine)
            {
                iSoundType = 0;
            }
        }

        if (GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE != m_scpGlobal.gameMode)
        {
            CSoundManager.Instance.PlayBGM((CSoundManager.BGM)(14 + iSoundType), true);
        }
    }

    /// <summary>
    /// Passes -1 so that no player's turn is shown, then fades the curtain again.
    /// </summary>
    public void on_guk_score_end() 
    {
        m_scpHud.GetUiInfo().show_player_turn(-1);
        m_scpCurtain.Fade(false);
    }

    /// <summary>
    /// Hides and clears the table tiles, resets each player's tenpai state, and unloads the
    /// late-loaded assets and objects.
    /// </summary>
    public void on_guk_cleanup()
    {
        m_scpHud.GetUiTileSet().SetTilesShow(false);
        m_scpHud.GetUiTileSet().ActiveTileClear(false);

        foreach (CPlayer cpl in m_listPlayers)
        {
            cpl.tenpai_cleanup();
        }

        m_scpEffectManager.ClearLateLoadAssets();
        CUtil.unloadLateLoadObject();
    }

    public void on_game_ended()
    {
        CUtil.Log("# game # uid:" + this.GetMyUID() + " # on_game_ended() mode:" + m_scpGlobal.gameMode);
        // Tutorial-vs-CPU and replay games end locally and leave the game mode; every other mode
        // leaves the room through the game socket.
        switch (m_scpGlobal.gameMode)
        {
            case GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU:
            case GlobalDefines.GAME_MODE_TYPE.GMT_REPLAY:
                this.SendEndSingle();
                m_scpGlobal.LeaveGameMode();
                break;
            default:
                m_scpGlobal.m_scpSocketGame.room_leave();
                break;
        }
    }

    //
    // 메시지 핸들러
    //
    public override void OnMessage(ushort cmd, NetBuffer msg, bool bGame)
    {
        // bGame chooses the command set: game commands are logged as MJ_COMMAND names and sent to
        // OnGameMessage.
        if (bGame)
        {
            CUtil.Log("# GAME # SERVER->C " + (CPacket.MJ_COMMAND)cmd, CUtil.eLogType.eLT_NORMAL, true);
            OnGameMessage(cmd, msg);
        }
        else
        {
            // Server-info messages are kept out of the log, though they are still handled.
            if (cmd != CCommand.MSG.LOBBY_CMD_SERVER_INFO)
            {
                CUtil.Log("# GAME # SERVER->C " + CCommand.CMD_to_String(cmd), CUtil.eLogType.eLT_NORMAL, true);
            }
            OnOtherMessage(cmd, msg);
        }
    }

    /// <summary>
    /// Handles the non-game commands; each case that reads a payload first builds its packet type
    /// from msg.mBuff.
    /// </summary>
    public void OnOtherMessage(ushort cmd, NetBuffer msg)
    {
        switch (cmd)
        {
            // 서버 알림 메시지 처리 
            case (ushort)CCommand.CommonCommand.SYSTEM_MESSAGE:
                {
                    CPacket.SystemMessagePacket packet = new CPacket.SystemMessagePacket();
                    packet.SetBytes(msg.mBuff);

                    // 운영팀에서 날라오는 문자열의 특수문자 "^"와 "_"문자를 닉네임 태그 시작/끝 문자로 처리한다.
                    string tmpMsg = CUtil.makeStrNick(packet.message);

                    m_scpGlobal.OnSystemMessage(tmpMsg);
                }
                break;
            // 게임 메시지 실패
            case (ushort)CCommand.GameServerCommand.GS_GAME_DLL_FAIL:
                {
                    CPacket.ResultFail packet = new CPacket.ResultFail();
                    packet.SetBytes(msg.mBuff);

                    string strLog = "GAME_DLL_FAIL - " + CCommand.ERR_to_String(packet.errorCode);
                    CUtil.LogWarning(strLog);
                }
                break;
            case (ushort)CCommand.GameServerCommand.GS_EXIT_ROOM_OK:
                {
                    CPacket.GsExitRoomOk packet = new CPacket.GsExitRoomOk();
                    packet.SetBytes(msg.mBuff);

                    // The socket state goes back to channel before the leave callback runs, so the
                    // callback sees the new state.
                    m_scpGlobal.m_scpSocketGame.set_state(CSocketGame.SG_STATE.SGS_CHANNEL);
                    m_scpGlobal.m_scpSocketGame.on_room_leaving_ok(packet.exitReason);
                }
                break;
            case (ushort)CCommand.GameServerCommand.GS_EXIT_ROOM_FAIL:
                {
                    CPacket.ResultFail packet = new CPacket.ResultFail();
                    packet.SetBytes(msg.mBuff);

                    string strLog = "EXIT_ROOM_FAIL - " + CCommand.ERR_to_String(packet.errorCode);
                    CUtil.LogWarning(strLog);
                }
                break;
            case (ushort)CCommand.GameServerCommand.GS_EXIT_CHANNEL_OK:
                {
                    // After leaving the channel, the state drops to logged in before the callback
                    // runs.
                    m_scpGlobal.m_scpSocketGame.set_state(CSocketGame.SG_STATE.SGS_LOGGED_IN);
                    m_scpGlobal.m_scpSocketGame.on_channel_leaving_ok();
                }
                break;
            case (ushort)CCommand.GameServerCommand.GS_EXIT_CHANNEL_FAIL:
                {
                    CPacket.ResultFail packet = new CPacket.ResultFail();
                    packet.SetBytes(msg.mBuff);

                    string strLog = "EXIT_CHANNEL_FAIL - " + CCommand.ERR_to_String(packet.errorCode);
                    CUtil.LogWarning(strLog);
                }
                break;
            case CCommand.MSG.LOBBY_CMD_MATCH_FAIL_ACK:
                ShowDialog(true, CDialog.eDLG_ID.eDID_SOCKET_DISCONNECT, CStringTable.GetString("ST_MATCH_FAIL"));
                break;
            case CCommand.MSG.LOBBY_CMD_REGI_MATCH_ACK: // 매치 등록 확인(Response) Dummy
                break;
            case CCommand.MSG.LOBBY_CMD_RECON_NFY:
                {
                    CPacket.GsRematchGameInfoNotify packet = new CPacket.GsRematchGameInfoNotify();
                    packet.SetBytes(msg.mBuff);
                    // The rematch info is stored before leaving the room so that it is there after
                    // the exit.
                    m_scpGlobal.m_rematchInfo = packet;
                    ExitGameRoom();
                }
                break;
            case CCommand.MSG.LOBBY_CMD_NOTIFY_BATCH_TIME: // 모든 유저 재접속 마감경과 알림 NFY
                ShowDialog(true, CDialog.eDLG_ID.eDID_SOCKET_DISCONNECT, CStringTable.GetString("ST_LOGIN_FAIL_OUT"));
                break;
            case CCommand.MSG.LOBBY_CMD_NOTIFY_UNIJOIN_BAN: // 일방적 통합 인증 채널 입장 패턴으로 어뷰징 알림 NFY
                {
                    // The restriction flag is set before the disconnect dialog is shown.
                    m_scpGlobal.m_cMessageInfo.restrictionFlag = 1;
                    ShowDialog(true, CDialog.eDLG_ID.eDID_SOCKET_DISCONNECT, CStringTable.GetString("ST_LOGIN_FAIL_RESTRICT"));
                }
                break;
            case (ushort)CCommand.MessageServerCommand.MSG_GET_USER_DEFAULT_PHOTO_INFO_OK:
                {
                    CPacket.MSGGetDefaultPhotoInfoOk receiveData = new CPacket.MSGGetDefaultPhotoInfoOk();
                    receiveData.SetBytes(msg.mBuff);

                    // Updates the matching user info if one exists, and also the player's own info
                    // when the uid is their own, then the in-game player and the avatar.
                    GlobalDefines.ClientMatchUserInfo cmui = this.m_scpGlobal.FindMatchUserInfo(receiveData.resultUid);
                    if (cmui != null)
                    {
                        cmui.m_bUsePhotoImage = false;
                        cmui.m_defaultImageNum = (sbyte)receiveData.defaultPhotoIndex;
                    }

                    if (receiveData.resultUid == this.m_scpGlobal.m_uid)
                    {
                        this.m_scpGlobal.m_myUserInfo.m_bUsePhotoImage = false;
                        this.m_scpGlobal.m_myUserInfo.m_defaultImageNum = (sbyte)receiveData.defaultPhotoIndex;
                    }

                    CPlayer cpl = get_player(receiveData.resultUid);
                    cpl.set_image(false, receiveData.defaultPhotoIndex);

                    // The avatar slot is the seat relative to the local player: player index 1
                    // with m_player_mine 3 gives -2, which player_index_in_bound then brings into
                    // range.
                    this.m_scpHud.GetUiUserInfo().set_avata_image(receiveData.resultUid, player_index_in_bound((SByte)(cpl.get_player_index() - m_player_mine)));
                }
                break;
            case (ushort)CCommand.MessageServerCommand.MSG_GET_USER_PHOTO_INFO_OK:
                {
                    CPacket.MSGGetPhotoInfoOk receiveData = new CPacket.MSGGetPhotoInfoOk();
                    receiveData.SetBytes(msg.mBuff);

                    // Photo data arrives in pages, and each page is appended to the matching user
                    // info. The player's own info is updated and reloaded on every page.
                    GlobalDefines.ClientMatchUserInfo target = this.m_scpGlobal.FindMatchUserInfo((uint)receiveData.resultUID);

                    if (this.m_scpGlobal.m_uid == receiveData.resultUID)
                    {
                        this.m_scpGlobal.m_myUserInfo.SetUserPhotoPacket(receiveData);
                        this.m_scpGlobal.m_myUserInfo.m_bUsePhotoImage = true;
                        this.m_scpGlobal.m_myUserInfo.m_defaultImageNum = 0;
                        this.m_scpGlobal.ReloadMyPhoto();
                    }

                    if (target != null)
                    {
                        target.SetUserPhotoPacket(receiveData);
                    }

                    // Only the final page (currentPage equal to totalPage) switches the user to
                    // the photo and refreshes the avatar.
                    if (receiveData.currentPage == receiveData.totalPage)
                    {
                        if (target != null)
                        {
                            target.m_bUsePhotoImage = true;
                            target.m_defaultImageNum = 0;
                        }

                        CPlayer cpl = get_player((uint)receiveData.resultUID);
                        cpl.set_image(true, 0);

                        this.m_scpHud.GetUiUserInfo().set_avata_image((uint)receiveData.resultUID, player_index_in_bound((SByte)(cpl.get_player_index() - m_player_mine)));
                    }
                }
                break;
            default:
                // Any other command is logged and otherwise ignored.
                CUtil.Log("Unhandle Command in Game : " + CCommand.CMD_to_String(cmd));
                break;
        }
    }
}
