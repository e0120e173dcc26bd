/*
 * Runs a scripted mahjong tutorial on top of the CGame table. Packets reach the OnAction_*
 * handlers, and each handler steps a small m_nActionState machine, waiting while get_pause() is
 * true. Several handlers answer with SendPacketTutorial once the pause clears. Non-student seats
 * play from per-player scripted declare lists, and the student's own list can be replayed by
 * on_tuto_auto_mystudent. Dialogue comes from per-language XML, held as a level, chapter, scene
 * and cut tree of step lists. on_tuto_load_cut records the current condition and moves a cut
 * index, then get_curr_action_desc_cont reads that index to pick the matching steps; chapter clear
 * state is kept in settings as a bit mask.
 */
#region CTutorial
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Tutorial game controller: it inherits the table, players and tiles from CGame and overrides the
/// turn, claim and action-state callbacks. Scripted seats act on their own, and the dialogue tree
/// is advanced at each game event.
/// </summary>
public class CTutorial : CGame
{
    /// <summary>
    /// Set to true by on_declare for chi, pon, kan and agari before the declaration is handled. The
    /// helper methods clear it again when they fall back to a placeholder declaration.
    /// </summary>
    public bool m_bGesture;
    /// <summary>
    /// When true, scene startup opens the dora display instead of calling on_tiles_show and keeps
    /// the tile counter hidden. on_check_scene_deal_ani also uses it to raise m_tuto_scene_deal.
    /// </summary>
    public bool m_bDealAni;
    /// <summary>
    /// Counts scene-startup packets from 0 to 3. Each value picks which seat, offset from the
    /// student's index, receives that packet's declare list. It resets to 0 after the fourth
    /// packet.
    /// </summary>
    protected int m_nRepeatPacket;
    /// <summary>
    /// Assigned in Start. The nested loader classes read settings and players through this static,
    /// so their load_data calls need Start to have run first.
    /// </summary>
    private static CTutorial m_scpGame;
    /// <summary>
    /// CSceneTutorial component on the tutorial UI object that Start instantiates. It is null
    /// before Start.
    /// </summary>
    private CSceneTutorial m_scpTutorial;
    /// <summary>
    /// Only read back through GetCurrentBgmSoundIndex.
    /// </summary>
    public sbyte m_currentBgmSound;
    /// <summary>
    /// Quiz table, filled by on_tuto_intro through load_data.
    /// </summary>
    public logic_tutorial_quiz_jp_c m_tutorial_quiz_info = new logic_tutorial_quiz_jp_c();

    public CTutorial()
    {
    }

    /// <summary>
    /// Handles a completed draw. On the student's own turn it only rebuilds the declare buttons,
    /// and only while a scene is current. On another seat's turn, that seat plays its script: the
    /// head entry of its tutorial declare list is sent as chi, pon or closed kan with the stored
    /// tiles. When no entry is left, it discards the first tile of its hand.
    /// </summary>
    public override void on_drawed(sbyte _index)
    {
        CPlayer player_turn = get_player(GetPlayerTurn());
        if (GetMyIndex() == GetPlayerTurn())
        {
            // get_curr_scene() is null until the level, chapter and scene indexes all point at
            // loaded data, so no buttons appear during intros.
            if (m_tutorial_info.get_curr_scene() != null)
            {
                on_player_turn(0f, false);
            }
            return;
        }

        // Each entry holds a declare kind and up to four tile types, filled in
        // OnAction_TUTO_SCENE_STARTUP. Entries are used from the front.
        List<CYaku.player_declare_s> declare_cont = player_turn.get_tuto_declare_cont();
        if (declare_cont.Count > 0)
        {
            ArrayList tiles = new ArrayList();
            // Chi and pon pass three tiles and a closed kan passes four, taken straight from the
            // scripted entry rather than from the seat's yaku candidates.
            switch (declare_cont[0].declare)
            {
                case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI:
                    tiles.Add(declare_cont[0].tiles[0]);
                    tiles.Add(declare_cont[0].tiles[1]);
                    tiles.Add(declare_cont[0].tiles[2]);
                    player_turn.send_declare_chi(tiles);
                    break;
                case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON:
                    tiles.Add(declare_cont[0].tiles[0]);
                    tiles.Add(declare_cont[0].tiles[1]);
                    tiles.Add(declare_cont[0].tiles[2]);
                    player_turn.send_declare_pon(tiles);
                    break;
                case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED:
                    tiles.Add(declare_cont[0].tiles[0]);
                    tiles.Add(declare_cont[0].tiles[1]);
                    tiles.Add(declare_cont[0].tiles[2]);
                    tiles.Add(declare_cont[0].tiles[3]);
                    player_turn.send_declare_kan_closed(tiles);
                    break;
            }
            // The head entry is removed whatever its kind, so a kind this switch does not handle
            // is dropped without any action.
            declare_cont.RemoveAt(0);
        }
        else if (player_turn.get_hand_tile_cont().Count > 0)
        {
            // The hand container holds boxed short tile indices, so element 0, the first held
            // tile, is unboxed and discarded. The remaining arguments are fixed values.
            player_turn.send_declare_discard((short)player_turn.get_hand_tile_cont()[0], 0, 0f, false, false);
        }
    }

    /// <summary>
    /// Runs after the student claims a discard. All declare buttons are stopped, the UI is
    /// refreshed, and the turn timer is shown from zero.
    /// </summary>
    public override void on_snatched()
    {
        CPlayer player_mine = get_player(GetMyIndex());
        CYaku.mj_yaku_jp_c yaku = player_mine.get_yaku();
        CUiButton ui_button = m_scpHud.GetUiButton();
        ui_button.stop_all_button();

        if (yaku.get_info_declare().tenpai_cont.Count > 0 && getFlag().Get(1u))
        {
            getFlag().Set(1u, true);
        }

        on_update_ui(true);
        show_timer(0f);
    }

    /// <summary>
    /// Empty override: because it does not call base, nothing runs on riichi in the tutorial.
    /// </summary>
    public override void on_riichi()
    {
    }

    /// <summary>
    /// Runs after any discard and decides which claim buttons the student sees. It returns at once
    /// when the student is the discarder. In riichi, only agari and cancel can appear, and only
    /// when ron is possible. Otherwise ron, chi, pon and kan are each checked on their own, and
    /// cancel plus the timer are added only when at least one of them was enabled.
    /// </summary>
    public override void on_discarded()
    {
        CPlayer player_mine = get_player(GetMyIndex());
        CPlayer player_turn = get_player(GetPlayerTurn());
        CYaku.mj_yaku_jp_c yaku = player_mine.get_yaku();
        CUiButton ui_button = m_scpHud.GetUiButton();

        // The discarder cannot claim their own tile.
        if (GetPlayerTurn() == GetMyIndex())
        {
            return;
        }

        // no_declare stays true until some claim button is enabled; it gates the cancel button,
        // the takable tile and the timer below.
        bool no_declare = true;
        bool button_ready = false;

        // A riichi hand can only take a discard by ron, so chi, pon and kan are not checked on
        // this path.
        if (player_mine.get_riichi())
        {
            if (yaku.enable_ron())
            {
                CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_BUTTONAGARIREADY);
                // Marks the discarded tile takable so it can be taken.
                GetTile(player_turn.get_last_discarded()).set_takable(true);
                ui_button.SendMessage("set_declare_button_enable", CUiButton.DECLARE_BUTTONS.DB_AGARI);
                ui_button.SendMessage("set_declare_button_enable", CUiButton.DECLARE_BUTTONS.DB_CANCEL);
                // The timer is not restarted when the HUD reports get_meld_canceled(), so a
                // cancelled claim does not bring the countdown back.
                if (!m_scpHud.get_meld_canceled())
                {
                    show_timer(0f);
                }
                button_ready = true;
            }
            else
            {
                // In riichi without ron, no button is lit and no sound plays.
                return;
            }
        }
        else
        {
            if (yaku.enable_ron())
            {
                ui_button.SendMessage("set_declare_button_enable", CUiButton.DECLARE_BUTTONS.DB_AGARI);
                no_declare = false;
                button_ready = true;
            }
            // Chi also needs the discarder to be at MJP_LEFT. That position is computed from the
            // two seat indexes cast to winds, so chi is offered for only one discarding seat.
            if (yaku.enable_chi() && yaku.enable_declarable() && GlobalDefines.GetPlayerPositionFromWind((GlobalDefines.MJ_WIND)GetMyIndex(), (GlobalDefines.MJ_WIND)GetPlayerTurn()) == GlobalDefines.MJ_POSITION.MJP_LEFT)
            {
                ui_button.SendMessage("set_declare_button_enable", CUiButton.DECLARE_BUTTONS.DB_CHI);
                no_declare = false;
                button_ready = true;
            }
            // Pon needs enable_declarable() just as chi does; kan below is checked without it.
            if (yaku.enable_pon() && yaku.enable_declarable())
            {
                ui_button.SendMessage("set_declare_button_enable", CUiButton.DECLARE_BUTTONS.DB_PON);
                no_declare = false;
                button_ready = true;
            }
            if (yaku.enable_kan())
            {
                ui_button.SendMessage("set_declare_button_enable", CUiButton.DECLARE_BUTTONS.DB_KAN);
                no_declare = false;
                button_ready = true;
            }
            // If nothing is claimable, the method leaves before the cancel button and timer, so
            // the table goes on without waiting for the student.
            if (no_declare)
            {
                return;
            }

            // From here on at least one claim button is enabled, so the tile is made takable and
            // cancel is offered next to the claim buttons.
            GetTile(player_turn.get_last_discarded()).set_takable(true);
            ui_button.SendMessage("set_declare_button_enable", CUiButton.DECLARE_BUTTONS.DB_CANCEL);
            if (!m_scpHud.get_meld_canceled())
            {
                show_timer(0f);
            }
            // button_ready is set true together with every no_declare = false above, so after the
            // early return it is true here and the ready sound plays.
            if (button_ready)
            {
                CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_BUTTONREADY);
            }
        }
    }

    /// <summary>
    /// Scripted answer for the given player after a kan. If that player could ron and the head of
    /// its script is a ron entry, it sends ron and consumes the entry. If ron is possible but the
    /// script says otherwise, nothing is sent. If ron is impossible, send_declare_none(false)
    /// passes.
    /// </summary>
    public override void on_kaned(sbyte index)
    {
        CPlayer player = get_player(index);
        CYaku.mj_yaku_jp_c yaku = player.get_yaku();
        if (yaku.enable_ron())
        {
            List<CYaku.player_declare_s> declare_cont = player.get_tuto_declare_cont();
            if (declare_cont.Count > 0 && declare_cont[0].declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RON)
            {
                player.send_declare_ron();
                declare_cont.RemoveAt(0);
            }
        }
        else
        {
            player.send_declare_none(false);
        }
    }

    /// <summary>
    /// Builds the declare buttons at the start of the student's own turn from the current yaku
    /// checks. It always returns true. The timer is restarted from timer only when time_continue is
    /// false, which leaves a running countdown untouched on a refresh.
    /// </summary>
    public override bool on_player_turn(float timer, bool time_continue)
    {
        CPlayer player_mine = get_player(GetMyIndex());
        CYaku.mj_yaku_jp_c yaku = player_mine.get_yaku();
        CUiButton ui_button = m_scpHud.GetUiButton();
        // Buttons left from an earlier prompt are cleared first, so only the options found below
        // stay lit.
        ui_button.stop_all_button();

        bool button_ready = false;
        if (yaku.enable_tsumo())
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_BUTTONAGARIREADY);
            ui_button.SendMessage("set_declare_button_enable", CUiButton.DECLARE_BUTTONS.DB_AGARI);
            button_ready = true;
        }
        // Riichi is offered only with a score of at least 1000 and when the HUD does not report
        // get_away_from_computer().
        if (yaku.enable_riichi() && player_mine.get_score() >= 1000 && !m_scpHud.get_away_from_computer())
        {
            ui_button.SendMessage("set_declare_button_enable", CUiButton.DECLARE_BUTTONS.DB_RIICHI);
            button_ready = true;
        }
        if (yaku.enable_kan())
        {
            ui_button.SendMessage("set_declare_button_enable", CUiButton.DECLARE_BUTTONS.DB_KAN);
            button_ready = true;
        }
        // The nine-tile option is offered only when tsumo is not, so a winning hand never shows
        // it.
        if (!yaku.enable_tsumo() && check_9tile9type())
        {
            ui_button.SendMessage("set_declare_button_enable", CUiButton.DECLARE_BUTTONS.DB_9TILE9TYPE);
            button_ready = true;
        }
        // At most one sound plays: a tsumo hand already played the agari-ready sound above, so the
        // generic ready sound is skipped for it.
        if (button_ready && !yaku.enable_tsumo())
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_BUTTONREADY);
        }

        on_update_ui(true);
        if (!time_continue)
        {
            show_timer(timer);
        }
        return true;
    }

    /// <summary>
    /// Starts the whole tutorial. The order matters: startup_level(0) sets the level index, then
    /// the dialogue and quiz XML are loaded, and only then can LoadClearChapter read the chapter
    /// list through get_curr_level. The level intro cut loads last.
    /// </summary>
    public override void on_tuto_intro()
    {
        // startup_level calls cleanup_level first, which resets the chapter index to -1 before
        // level 0 is selected.
        m_tutorial_info.startup_level(0);
        m_tutorial_info.load_data();
        m_tutorial_quiz_info.load_data();
        m_tutorial_info.LoadClearChapter();
        // The game-info panel is hidden during the intro; on_tuto_scene_intro shows it again.
        m_scpHud.GetUiInfo().set_view(false);
        // -1 means the condition is not tied to a seat; action lists loaded without a player
        // attribute also carry -1, so they match.
        on_tuto_load_cut(MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_INTRO, -1);
    }

    /// <summary>
    /// Shows the chapter picker. Setting the condition to MJTT_CON_NONE means check_clear takes its
    /// no-op branch while the window is open.
    /// </summary>
    public override void on_tuto_chapter_select()
    {
        m_tutorial_info.set_condition(MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_NONE);
        CUiTutoChapter ui_chapter = m_scpTutorial.GetUiChapter();
        ui_chapter.show_chapter_window(CUiTutoChapter.OPEN_STYLE.OS_BUTTON_LOBBY);
        CUiInfo ui_info = m_scpHud.GetUiInfo();
        ui_info.show_player_info_bar(false);
    }

    public override void on_tuto_chapter_intro()
    {
        on_tuto_load_cut(MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_CHAPTER_INTRO, -1);
    }

    /// <summary>
    /// Prepares the HUD for a new scene, when a HUD exists, and then always loads the scene-intro
    /// cut. It clears the old UI, fills the game-info panel, sets each seat's user info relative to
    /// the student, and opens every current dora indicator in order.
    /// </summary>
    public override void on_tuto_scene_intro()
    {
        if (m_scpHud != null)
        {
            m_scpHud.cleanUpUi();

            CUiInfo.game_info_s game_info = new CUiInfo.game_info_s(0);
            game_info.match_play_type = m_match_type;
            game_info.game_type = m_game_type;
            // Chapter indexes are zero-based, so chapter index 0 is shown as lecture chapter 1.
            game_info.lecture_chapter = m_tutorial_info.get_index_chapter() + 1;

            CUiInfo ui_info = m_scpHud.GetUiInfo();
            ui_info.set_game_info(game_info);
            OnUpdateInfo(true);
            ui_info.set_view(true);

            // For each of the four screen seats, the player index is seat minus m_player_mine
            // passed through player_index_in_bound, so seat 0 shows the student. For example, with
            // m_player_mine 2, seat 0 asks for index -2.
            for (sbyte seat = 0; seat < 4; seat++)
            {
                m_scpHud.GetUiUserInfo().set_player_info(seat, player_index_in_bound((sbyte)(seat - m_player_mine)));
            }

            CUIDoraTileSet dora_tile_set = m_scpTutorial.m_scpHud.GetUiDoraTileSet();
            if (dora_tile_set != null)
            {
                // Indicator i gets the type of the i-th tile in m_tile_dora_cont, so the display
                // order follows the container order.
                for (int i = 0; i < m_tile_dora_cont.Count; i++)
                {
                    CTile tile = m_scpGame.GetTile(m_tile_dora_cont[i]);
                    dora_tile_set.OpenDora(i, (sbyte)tile.TileType, true);
                }
            }
        }
        on_tuto_load_cut(MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCENE_INTRO, -1);
    }

    /// <summary>
    /// Single entry point for dialogue triggers. It records the condition and seat, rewinds the
    /// step counter, and moves the normal or answer cut index on by one. get_curr_action_desc_cont
    /// then reads that index. If that call finds no matching steps, it moves the index back, so a
    /// trigger without dialogue leaves the position unchanged.
    /// </summary>
    public override void on_tuto_load_cut(MJ_TUTORIAL_CONDITION_TYPE condition, sbyte condition_player)
    {
        // Once the current chapter is marked ended, every trigger except the scene outro is
        // ignored, so no cut loads after the chapter's last scene.
        if (m_tutorial_info.get_curr_chapter() != null && m_tutorial_info.get_curr_chapter().get_end() && condition != MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCENE_OUTRO)
        {
            return;
        }

        // A ron or tsumo trigger only disables chapter select and loads no dialogue; the condition
        // and cut indexes stay as they were.
        if (condition == MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_RON || condition == MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_TSUMO)
        {
            m_scpTutorial.SetChapterSelect(false);
            return;
        }

        // Pausing is what holds the OnAction_* state machines, which poll get_pause() and move on
        // only once it is false again.
        m_tutorial_info.set_pause(true);
        m_tutorial_info.set_condition(condition);
        m_tutorial_info.set_condition_player(condition_player);
        // The step counter goes back to 0 so the new step list plays from its first step.
        m_tutorial_info.set_action_step(0);

        // Game-event conditions move the normal cut index only outside answer timing, and answer
        // conditions move the answer index only inside it. For example, after cleanup_cut the
        // normal index is -1, so the first DRAW trigger selects cut 0. Intro, outro and other
        // conditions leave both indexes alone.
        switch (condition)
        {
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DORA:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DRAW:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DRAW_ANI_END:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DISCARD:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SNATCH:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_KANLATE:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_RIICHIED:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_TSUMO:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_RON:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCORE1:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCORE2:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GUKSTART:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DICE:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL1:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL2:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL3:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL4:
                {
                    if (!m_tutorial_info.get_answer_timing())
                    {
                        m_tutorial_info.next_index_cut_normal();
                    }
                }
                break;

            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GOOD:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GOOD1:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GOOD2:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GOOD3:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_BAD:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_BAD1:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_BAD2:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_BAD3:
            case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GESTUREBAD:
                {
                    if (m_tutorial_info.get_answer_timing())
                    {
                        m_tutorial_info.next_index_cut_answer();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Ends a scene. cleanup_scene resets both cut indexes to -1 and clears answer timing and auto
    /// mode before the outro cut loads. The curtain fade is started in the same call.
    /// </summary>
    public void on_tuto_scene_outro(bool continue_scene)
    {
        m_tutorial_info.cleanup_scene();
        m_scpCurtain.Fade(false);
        // The scene outro is the only condition that still loads after the chapter is marked
        // ended.
        on_tuto_load_cut(MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCENE_OUTRO, -1);
    }

    /// <summary>
    /// cleanup_chapter also resets the scene index to -1 and the scene clear count to 0, so the
    /// next chapter starts counting from scratch.
    /// </summary>
    public void on_tuto_chapter_outro()
    {
        m_tutorial_info.cleanup_chapter();
        on_tuto_load_cut(MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_CHAPTER_OUTRO, -1);
    }

    public void on_tuto_outro()
    {
        on_tuto_load_cut(MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_OUTRO, -1);
    }

    /// <summary>
    /// Shows the opening title for the current chapter index and pauses.
    /// OnAction_TUTO_CHAPTER_STARTUP waits on that pause before the chapter intro. The CUITileSet
    /// component is started here too.
    /// </summary>
    public void on_tuto_chapter_startup()
    {
        int chapter = m_tutorial_info.get_index_chapter();
        m_scpTutorial.GetUiTitle().show_title(chapter, CUiTutoTitle.OPEN_STYLE.OS_OPENING);
        m_tutorial_info.set_pause(true);

        CUITileSet tile_set = (CUITileSet)m_goUi.GetComponent(typeof(CUITileSet));
        tile_set.StartUp();
    }

    /// <summary>
    /// Hides the game info, shows the chapter's finale title, and pauses.
    /// OnAction_TUTO_CHAPTER_CLEANUP loads the outro cut on its next tick.
    /// </summary>
    public void on_tuto_chapter_cleanup()
    {
        m_scpHud.GetUiInfo().set_view(false);
        int chapter = m_tutorial_info.get_index_chapter();
        m_scpTutorial.GetUiTitle().show_title(chapter, CUiTutoTitle.OPEN_STYLE.OS_FINALE);
        m_tutorial_info.set_pause(true);
    }

    public override void on_guk_input_start()
    {
        set_visiable_ui(true);
    }

    /// <summary>
    /// Ends a round's input phase: the UI is hidden, the student's hand tiles are shown, every tile
    /// is made untakable, and the game-info panel is hidden when present.
    /// </summary>
    public override void on_guk_input_end(bool bgm_off, bool sound_off)
    {
        set_visiable_ui(false);
        on_update_ui(false);

        ArrayList hand_tiles = get_player(GetMyIndex()).get_hand_tile_cont();
        // The hand container holds boxed short tile indices, so the foreach unboxes each one to
        // look up its CTile.
        foreach (short tile_index in hand_tiles)
        {
            CTile tile = GetTile(tile_index);
            tile.Show(true);
        }

        // Walks tile indices 0 through 135 so no tile keeps a takable mark from this round.
        for (short i = 0; i < 136; i++)
        {
            GetTile(i).set_takable(false);
        }

        CUiInfo ui_info = m_scpHud.GetUiInfo();
        if (ui_info != null)
        {
            ui_info.set_view(false);
        }
    }

    /// <summary>
    /// Plays the student's next scripted action when auto mode is on. If auto mode is off or the
    /// script is empty, it passes for the turn player instead, but only while that player waits on
    /// a discard or kan check and the student has no cancel button up. A successful action consumes
    /// one entry and switches auto mode off, so each enable plays at most one step.
    /// </summary>
    public override void on_tuto_auto_mystudent()
    {
        CPlayer player_mine = get_player(GetMyIndex());
        CUiButton ui_button = m_scpHud.GetUiButton();
        List<CYaku.player_declare_s> declare_cont = get_player(GetMyIndex()).get_tuto_declare_cont();

        if (!m_tutorial_info.get_auto_mystudent() || declare_cont.Count == 0)
        {
            CPlayer player_turn = get_player(GetPlayerTurn());
            // Passing is only sent while claims are being collected after a discard, a late kan or
            // a closed kan.
            if (player_turn.get_check() == CYaku.MJ_YAKU_CHECK.MJY_CHECK_DISCARDED || player_turn.get_check() == CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_LATE || player_turn.get_check() == CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_CLOSE)
            {
                // A lit cancel button means the student holds a claim option, so the decision is
                // left to the student.
                if (!ui_button.get_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_CANCEL))
                {
                    player_turn.send_declare_none(false);
                }
            }
            return;
        }

        CYaku.mj_yaku_jp_c yaku = player_mine.get_yaku();
        bool declared = false;

        // The student's check state decides which scripted kinds can be acted on. An entry whose
        // kind does not fit the state is left in place.
        switch (player_mine.get_check())
        {
            // After a normal or kan draw, the script may call for agari, riichi, closed kan, late
            // kan, discard or the nine-tile option. Each one, except discard, also needs its
            // button to be lit.
            case CYaku.MJ_YAKU_CHECK.MJY_CHECK_DRAWED:
            case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_DRAWED:
                {
                    switch (declare_cont[0].declare)
                    {
                        case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_AGARI:
                            {
                                if (ui_button.get_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_AGARI))
                                {
                                    player_mine.send_declare_agari();
                                    declared = true;
                                }
                            }
                            break;
                        case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RIICHI:
                            {
                                if (ui_button.get_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_RIICHI))
                                {
                                    // The riichi entry's first tile is sent as the tile to declare
                                    // riichi with.
                                    player_mine.send_declare_riichi((short)declare_cont[0].tiles[0]);
                                    declared = true;
                                }
                            }
                            break;
                        case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED:
                            {
                                if (ui_button.get_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_KAN))
                                {
                                    // The scripted tile is compared with each candidate's first
                                    // tile through MJGetTileAttr, not by raw value. The four tiles
                                    // sent are the candidate's, taken from the yaku data, not from
                                    // the script.
                                    ArrayList kan_cont = yaku.get_info_declare().kan_cont;
                                    for (int k = 0; k < kan_cont.Count; k++)
                                    {
                                        CYaku.player_declare_s kan = (CYaku.player_declare_s)kan_cont[k];
                                        if (kan.declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED && GlobalDefines.MJGetTileAttr(declare_cont[0].tiles[0]) == GlobalDefines.MJGetTileAttr(kan.tiles[0]))
                                        {
                                            ArrayList tiles = new ArrayList();
                                            tiles.Add(kan.tiles[0]);
                                            tiles.Add(kan.tiles[1]);
                                            tiles.Add(kan.tiles[2]);
                                            tiles.Add(kan.tiles[3]);
                                            player_mine.send_declare_kan_closed(tiles);
                                            declared = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            break;
                        case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_LATE:
                            {
                                if (ui_button.get_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_KAN))
                                {
                                    ArrayList kan_cont = yaku.get_info_declare().kan_cont;
                                    for (int k = 0; k < kan_cont.Count; k++)
                                    {
                                        CYaku.player_declare_s kan = (CYaku.player_declare_s)kan_cont[k];
                                        // A late kan is matched on tiles[3], the added tile, and
                                        // only that tile is sent.
                                        if (kan.declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_LATE && GlobalDefines.MJGetTileAttr(declare_cont[0].tiles[0]) == GlobalDefines.MJGetTileAttr(kan.tiles[3]))
                                        {
                                            player_mine.send_declare_kan_late(kan.tiles[3]);
                                            declared = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            break;
                        case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DISCARD:
                            {
                                // -1 marks no match. The first hand tile whose type equals the
                                // scripted type is discarded. If the hand lacks that type, nothing
                                // is sent and the entry stays for the next call.
                                short discard_tile = -1;
                                foreach (short tile_index in player_mine.get_hand_tile_cont())
                                {
                                    if (get_tile_type(tile_index) == declare_cont[0].tiles[0])
                                    {
                                        discard_tile = tile_index;
                                        break;
                                    }
                                }
                                if (discard_tile != -1)
                                {
                                    player_mine.send_declare_discard(discard_tile, 0, 0f, false, false);
                                    declared = true;
                                }
                            }
                            break;
                        case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_9TILE9TYPE:
                            {
                                if (ui_button.get_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_9TILE9TYPE))
                                {
                                    player_mine.send_declare_9tile9type();
                                    declared = true;
                                }
                            }
                            break;
                    }
                }
                break;

            // When another player has discarded, the script may call for ron, chi, pon or kan. Any
            // other kind sends a pass without setting declared, so that entry stays at the head of
            // the list.
            case CYaku.MJ_YAKU_CHECK.MJY_CHECK_DISCARDED:
                {
                    switch (declare_cont[0].declare)
                    {
                        case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RON:
                            {
                                if (ui_button.get_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_AGARI))
                                {
                                    player_mine.send_declare_ron();
                                    declared = true;
                                }
                            }
                            break;
                        case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI:
                            {
                                if (ui_button.get_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_CHI))
                                {
                                    // The claimed tile is read from get_draw_tile() and compared
                                    // by attribute with the scripted sequence.
                                    GlobalDefines.MJ_TILE_TYPE draw_tile = get_tile_type(player_mine.get_draw_tile());
                                    ArrayList chi_cont = yaku.get_info_declare().chi_cont;
                                    for (int k = 0; k < chi_cont.Count; k++)
                                    {
                                        CYaku.player_declare_s chi = (CYaku.player_declare_s)chi_cont[k];
                                        // Each chi candidate supplies two hand tiles. The claimed
                                        // tile is tried at each of the three positions of the
                                        // scripted sequence, for example script A,B,C with
                                        // candidate B,C and claimed A matches the first form and
                                        // sends A,B,C. The first candidate that fits is sent.
                                        ArrayList tiles = new ArrayList();

                                        var want0 = GlobalDefines.MJGetTileAttr(declare_cont[0].tiles[0]);
                                        var want1 = GlobalDefines.MJGetTileAttr(declare_cont[0].tiles[1]);
                                        var want2 = GlobalDefines.MJGetTileAttr(declare_cont[0].tiles[2]);
                                        var draw_attr = GlobalDefines.MJGetTileAttr(draw_tile);
                                        var chi_attr0 = GlobalDefines.MJGetTileAttr(chi.tiles[0]);
                                        var chi_attr1 = GlobalDefines.MJGetTileAttr(chi.tiles[1]);

                                        if (want0 == draw_attr && want1 == chi_attr0 && want2 == chi_attr1)
                                        {
                                            tiles.Add(draw_tile);
                                            tiles.Add(chi.tiles[0]);
                                            tiles.Add(chi.tiles[1]);
                                        }
                                        else if (want0 == chi_attr0 && want1 == draw_attr && want2 == chi_attr1)
                                        {
                                            tiles.Add(chi.tiles[0]);
                                            tiles.Add(draw_tile);
                                            tiles.Add(chi.tiles[1]);
                                        }
                                        else if (want0 == chi_attr0 && want1 == chi_attr1 && want2 == draw_attr)
                                        {
                                            tiles.Add(chi.tiles[0]);
                                            tiles.Add(chi.tiles[1]);
                                            tiles.Add(draw_tile);
                                        }

                                        // tiles is rebuilt for every candidate, so it is non-empty
                                        // only when this candidate fit one of the three forms.
                                        if (tiles.Count > 0)
                                        {
                                            player_mine.send_declare_chi(tiles);
                                            declared = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            break;
                        case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON:
                            {
                                if (ui_button.get_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_PON))
                                {
                                    // For pon, the first candidate whose first tile matches the
                                    // scripted tile by attribute is used; its two tiles plus the
                                    // claimed tile are sent.
                                    GlobalDefines.MJ_TILE_TYPE draw_tile = get_tile_type(player_mine.get_draw_tile());
                                    ArrayList pon_cont = yaku.get_info_declare().pon_cont;
                                    for (int k = 0; k < pon_cont.Count; k++)
                                    {
                                        CYaku.player_declare_s pon = (CYaku.player_declare_s)pon_cont[k];
                                        if (GlobalDefines.MJGetTileAttr(declare_cont[0].tiles[0]) == GlobalDefines.MJGetTileAttr(pon.tiles[0]))
                                        {
                                            ArrayList tiles = new ArrayList();
                                            tiles.Add(pon.tiles[0]);
                                            tiles.Add(pon.tiles[1]);
                                            tiles.Add(draw_tile);
                                            player_mine.send_declare_pon(tiles);
                                            declared = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            break;
                        case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN:
                            {
                                if (ui_button.get_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_KAN))
                                {
                                    ArrayList kan_cont = yaku.get_info_declare().kan_cont;
                                    for (int k = 0; k < kan_cont.Count; k++)
                                    {
                                        CYaku.player_declare_s kan = (CYaku.player_declare_s)kan_cont[k];
                                        // An open kan needs a candidate of kind MJPD_KAN whose
                                        // first tile matches; send_declare_kan takes no tiles.
                                        if (kan.declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN && GlobalDefines.MJGetTileAttr(declare_cont[0].tiles[0]) == GlobalDefines.MJGetTileAttr(kan.tiles[0]))
                                        {
                                            player_mine.send_declare_kan();
                                            declared = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            break;
                        default:
                            {
                                player_mine.send_declare_none(false);
                            }
                            break;
                    }
                }
                break;

            // After the student has claimed a tile, only a scripted discard is acted on, using the
            // same first-match search of the hand as the drawn case.
            case CYaku.MJ_YAKU_CHECK.MJY_CHECK_SNATCHED:
                {
                    if (declare_cont[0].declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DISCARD)
                    {
                        short discard_tile = -1;
                        foreach (short tile_index in player_mine.get_hand_tile_cont())
                        {
                            if (get_tile_type(tile_index) == declare_cont[0].tiles[0])
                            {
                                discard_tile = tile_index;
                                break;
                            }
                        }
                        if (discard_tile != -1)
                        {
                            player_mine.send_declare_discard(discard_tile, 0, 0f, false, false);
                            declared = true;
                        }
                    }
                }
                break;

            // While others' kans are checked, a scripted ron is sent when the agari button is up.
            // Any other kind passes, and because declared stays false the entry is not consumed.
            case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_LATE:
            case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_CLOSE:
                {
                    if (declare_cont[0].declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RON)
                    {
                        if (ui_button.get_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_AGARI))
                        {
                            player_mine.send_declare_ron();
                            declared = true;
                        }
                    }
                    else
                    {
                        player_mine.send_declare_none(false);
                    }
                }
                break;
        }

        // Only a real declaration clears the buttons, consumes the entry and switches auto mode
        // off; passes and failed matches leave the script as it was.
        if (declared)
        {
            ui_button.SendMessage("stop_all_button");
            declare_cont.RemoveAt(0);
            m_tutorial_info.set_auto_mystudent(false);
        }
    }

    /// <summary>
    /// When the deal animation is enabled, the scene-deal flag is raised and chapter select is
    /// disabled.
    /// </summary>
    public override void on_check_scene_deal_ani()
    {
        if (m_bDealAni)
        {
            m_tuto_scene_deal = true;
            m_scpTutorial.SetChapterSelect(false);
        }
    }

    /// <summary>
    /// Tutorial session start. On entry it decodes the startup packet, resets the round counters,
    /// finds the student's seat by uid, fills each player's details, and sets up the table and
    /// camera. While in progress, state 0 waits for the delay and runs on_tuto_intro; state 1 waits
    /// for the intro pause to clear and then stops at -1 without replying.
    /// </summary>
    public override void OnAction_TUTO_STARTUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
        switch (action)
        {
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
                {
                    CPacket.pk_tutorial_startup_jp_c packet = new CPacket.pk_tutorial_startup_jp_c();
                    packet.SetBytes(msg.mBuff);

                    m_option_desc.set_default_value(GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_TUTORIAL);
                    m_jan = 0;
                    m_guk = 0;
                    m_score100 = 0;
                    m_score1000 = 0;
                    m_repeat = 0;
                    m_tile_drawing = 0;
                    m_kan_drawing = 0;
                    m_tile_dora_cont.Clear();
                    m_match_type = GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_TUTORIAL;
                    m_game_type = (GlobalDefines.MJ_GAME_TYPE)packet.m_game_type;

                    for (sbyte i = 0; i < 4; i++)
                    {
                        // If no uid matches, m_player_mine keeps its earlier value.
                        if (packet.m_players[i].uid == m_my_uid)
                        {
                            m_player_mine = i;
                        }
                    }

                    for (sbyte i = 0; i < 4; i++)
                    {
                        CPacket.pk_tutorial_startup_jp_c.player_s player_info = packet.m_players[i];
                        CPlayer player = m_listPlayers[i];
                        // Seats without a CPlayer are skipped; the other seats get uid, name,
                        // rank, grade and ps_info, and their wind is reset to none.
                        if (player != null)
                        {
                            player.SetInfo(player_info.uid, i);
                            player.StartUpGame(0, player_info.uid);
                            player.strName = CUtil.makeStrNick(player_info.nickName);
                            player.set_wind(GlobalDefines.MJ_WIND.MJW_NONE);
                            player.set_ps_info(player_info.ps_info);
                            player.set_grade(player_info.grade);
                            player.set_rank(player_info.rank);
                        }
                    }

                    m_scpTable.StartUp();
                    // The table is given the student's seat and the lead seat before the camera is
                    // started for the student's seat.
                    m_scpTable.SetPlayer(m_player_mine, m_player_lead);
                    m_scpCamera.StartUp(m_player_mine);

                    m_nActionState = 0;
                    m_visiable_ui = false;
                    on_update_ui(false);
                    // DelayTime is cleared just before state 0 starts polling DelayDone().
                    DelayTime = 0f;
                }
                break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
                {
                    switch (m_nActionState)
                    {
                        case 0:
                            // The intro starts only once the delay has passed.
                            if (DelayDone())
                            {
                                m_nActionState = 1;
                                on_tuto_intro();
                            }
                            break;
                        case 1:
                            // m_nActionState -1 matches no case, so the handler idles until a new
                            // action arrives.
                            if (!m_tutorial_info.get_pause())
                            {
                                m_nActionState = -1;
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
    /// Opens the chapter picker on entry; the in-progress and leave phases do nothing.
    /// </summary>
    public override void OnAction_TUTO_CHAPTER_SELECT(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
        switch (action)
        {
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
                on_tuto_chapter_select();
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
    /// Chapter start. The packet's jan value is stored and also cast to the round wind, and the
    /// starting score is kept. Then the opening title is shown. The chapter intro cut runs once
    /// that title's pause clears, and the command is sent back with CT_ACK once the intro's pause
    /// clears.
    /// </summary>
    public override void OnAction_TUTO_CHAPTER_STARTUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
        switch (action)
        {
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
                {
                    CPacket.pk_tutorial_chapter_startup_c packet = new CPacket.pk_tutorial_chapter_startup_c();
                    packet.SetBytes(msg.mBuff);

                    m_jan = packet.m_jan;
                    // The same value is used as jan counter and, through the cast, as the wind
                    // enum.
                    m_wind = (GlobalDefines.MJ_WIND)m_jan;
                    m_starting_score = packet.m_starting_score;

                    on_tuto_chapter_startup();
                    OnUpdateInfo(true);
                    m_nActionState = 0;
                }
                break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
                {
                    switch (m_nActionState)
                    {
                        case 0:
                            if (!m_tutorial_info.get_pause())
                            {
                                on_tuto_chapter_intro();
                                m_nActionState = 1;
                                // Chapter select is enabled while the chapter intro plays.
                                m_scpTutorial.SetChapterSelect(true);
                            }
                            break;
                        case 1:
                            if (!m_tutorial_info.get_pause())
                            {
                                m_nActionState = -1;
                                SendPacketTutorial(CPacket.MJ_COMMAND.MJCMD_TUTO_CHAPTER_STARTUP, CPacket.mj_packet_base_c.CMDTYPE.CT_ACK);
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
    /// Scene start, which runs once per seat packet. Each packet may carry a scripted declare list
    /// for one seat. Every packet also resets all scores to the starting score. Only the fourth
    /// packet shows the tiles, sorts the student's hand and arms state 0. That state waits for the
    /// tile animation, shows the UI and scene intro, and replies with CT_ACK once the intro's pause
    /// clears.
    /// </summary>
    public override void OnAction_TUTO_SCENE_STARTUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
        switch (action)
        {
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
                {
                    CPacket.pk_tutorial_scene_startup_c packet = new CPacket.pk_tutorial_scene_startup_c();
                    packet.SetBytes(msg.mBuff);

                    List<CYaku.player_declare_s> declare_cont = new List<CYaku.player_declare_s>();
                    for (int i = 0; i < packet.m_declare_count; i++)
                    {
                        CYaku.player_declare_s declare = new CYaku.player_declare_s();
                        declare.declare = packet.m_declares[i].declare;
                        declare.tile_count = packet.m_declares[i].tile_count;
                        // Every tile slot is set to MJTT_UNKNOWN first, so slots past tile_count
                        // stay unknown; for example tile_count 3 leaves tiles[3] unknown.
                        for (int t = 0; t < declare.tiles.Length; t++)
                        {
                            declare.tiles[t] = GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
                        }
                        for (short t = 0; t < declare.tile_count; t++)
                        {
                            declare.tiles[t] = packet.m_declares[i].tiles[t];
                        }
                        declare_cont.Add(declare);
                    }

                    for (int i = 0; i < 4; i++)
                    {
                        CPlayer player = get_player((sbyte)i);
                        player.set_score(get_starting_score());
                    }
                    m_score_modify_lock = false;

                    // The target seat is the student's index plus the packet count passed through
                    // player_index_in_bound; for example with the student at 2, the second packet
                    // (count 1) targets index 3 after bounding.
                    if (declare_cont.Count > 0)
                    {
                        int player_index = m_scpGame.player_index_in_bound((sbyte)(m_nRepeatPacket + GetMyIndex()));
                        CPlayer player = m_listPlayers[player_index];
                        player.set_tuto_declare_cont(declare_cont);
                    }

                    // The count rises before it is tested, so the fourth packet sees 4 here.
                    m_nRepeatPacket++;
                    if (m_nRepeatPacket == 4)
                    {
                        m_nActionState = 0;
                        m_nRepeatPacket = 0;

                        // Without the deal animation the table tiles are faded in now; with it,
                        // the dora display is opened instead.
                        if (!m_bDealAni)
                        {
                            on_tiles_show();
                        }
                        else
                        {
                            CUIDoraTileSet dora_tile_set = m_scpTutorial.m_scpHud.GetUiDoraTileSet();
                            if (dora_tile_set != null)
                            {
                                for (int i = 0; i < m_tile_dora_cont.Count; i++)
                                {
                                    CTile tile = m_scpGame.GetTile(m_tile_dora_cont[i]);
                                    dora_tile_set.OpenDora(m_tile_dora_cont.Count - 1, (sbyte)tile.TileType, true);
                                }
                            }
                        }

                        // Only the student's hand is sorted and marked sorted at once; other
                        // players get the sort animation flag.
                        foreach (CPlayer player in m_listPlayers)
                        {
                            if (player.uid == GetMyUID())
                            {
                                player.sort_hand_tiles(-1, -1);
                                player.set_is_hand_tiles_sorted(true);
                            }
                            else
                            {
                                player.sort_animation_on = true;
                            }
                        }
                    }
                    else
                    {
                        // Packets one to three park the state machine at -1, so only the fourth
                        // one drives the in-progress phase.
                        m_nActionState = -1;
                    }

                    // The tile counter appears only when get_tile_remain() is 98 or less and the
                    // deal animation is off.
                    if (get_tile_remain() <= 98 && !m_bDealAni)
                    {
                        m_scpTable.ShowTileCounter(true);
                    }
                    m_scpTutorial.SetChapterSelect(true);
                }
                break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
                {
                    switch (m_nActionState)
                    {
                        case 0:
                            // State 0 waits for tile animations, then reveals the UI and starts
                            // the scene intro cut.
                            if (tile_animation_done())
                            {
                                m_visiable_ui = true;
                                m_visiable_turn = true;
                                on_update_ui(true);
                                OnUpdateInfo(true);
                                m_nActionState = 1;
                                on_tuto_scene_intro();
                            }
                            break;
                        case 1:
                            // State 1 waits for the intro's pause to clear, then replies with
                            // CT_ACK.
                            if (!m_tutorial_info.get_pause())
                            {
                                m_visiable_turn = true;
                                m_nActionState = -1;
                                SendPacketTutorial(CPacket.MJ_COMMAND.MJCMD_TUTO_SCENE_STARTUP, CPacket.mj_packet_base_c.CMDTYPE.CT_ACK);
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
    /// Result of the student's answer. The packet's m_type is an offset from MJTT_CON_GOOD, and the
    /// matching good or bad cut is loaded. A positive m_goal skips the dialogue and the reply.
    /// Otherwise the command is sent back with CT_ACK once that cut's pause clears.
    /// </summary>
    public override void OnAction_TUTO_ANSWER(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
        switch (action)
        {
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
                {
                    CPacket.pk_tutorial_answer_c packet = new CPacket.pk_tutorial_answer_c();
                    packet.SetBytes(msg.mBuff);

                    // The enum order matters here: offset 0 gives GOOD, 4 gives BAD and 8 gives
                    // GESTUREBAD, so GOOD through GESTUREBAD must stay in sequence.
                    MJ_TUTORIAL_CONDITION_TYPE condition = (MJ_TUTORIAL_CONDITION_TYPE)((int)MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GOOD + packet.m_type);
                    if (packet.m_goal > 0)
                    {
                        m_nActionState = -1;
                    }
                    else
                    {
                        // Both branches load the same condition. An answer without m_mark also
                        // clears the student's passed-ron flag.
                        if (packet.m_mark)
                        {
                            on_tuto_load_cut(condition, -1);
                        }
                        else
                        {
                            on_tuto_load_cut(condition, -1);
                            get_player(m_player_mine).set_passed_ron(false);
                        }
                        m_nActionState = 0;
                    }
                    m_scpTutorial.SetChapterSelect(true);
                }
                break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
                {
                    if (m_nActionState == 0)
                    {
                        if (!m_tutorial_info.get_pause())
                        {
                            m_nActionState = -1;
                            SendPacketTutorial(CPacket.MJ_COMMAND.MJCMD_TUTO_ANSWER, CPacket.mj_packet_base_c.CMDTYPE.CT_ACK);
                        }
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
    /// Scene cleanup. On entry it resets round counters, tiles, winds, scores, the table and the
    /// dora and branch UI, and keeps the packet's continue flag. Then it unloads the result UI and
    /// hides the tiles. After the tiles' animation it plays the scene outro, and once that pause
    /// clears it hides the east sign and replies with CT_ACK.
    /// </summary>
    public override void OnAction_TUTO_SCENE_CLEANUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
        switch (action)
        {
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
                {
                    CPacket.pk_tutorial_scene_cleanup_c packet = new CPacket.pk_tutorial_scene_cleanup_c();
                    packet.SetBytes(msg.mBuff);

                    // Kept so state 1 can hand it to on_tuto_scene_outro after the tile animation.
                    m_pk_tuto_scene_cleanup_continue = packet.m_continue_scene;

                    m_jan = 0;
                    m_guk = 0;
                    m_score100 = 0;
                    m_score1000 = 0;
                    m_repeat = 0;
                    m_tile_drawing = 0;
                    m_kan_drawing = 0;
                    m_visiable_turn = false;
                    m_tile_dora_cont.Clear();

                    // All 136 tile indices lose their takable mark, as at the end of a round.
                    for (short i = 0; i < 136; i++)
                    {
                        CTile tile = GetTile(i);
                        tile.set_takable(false);
                    }

                    for (sbyte i = 0; i < 4; i++)
                    {
                        CPlayer player = get_player(i);
                        player.set_wind(GlobalDefines.MJ_WIND.MJW_NONE);
                        // Scores go to 0 here; scene startup sets them back to the starting score.
                        player.set_score(0);
                    }

                    on_guk_score_end();
                    ClearTempTile();

                    if (m_scpTable != null)
                    {
                        m_scpTable.GukCleanUp();
                        m_scpTable.ShowTileCounter(false);
                    }

                    on_guk_cleanup();
                    m_scpHud.GetUiDoraTileSet().Reset();
                    m_scpTutorial.GetUiTalkBranch().reset();

                    m_nActionState = 0;
                    m_tuto_scene_deal = false;
                    m_scpTutorial.SetChapterSelect(false);
                }
                break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
                {
                    switch (m_nActionState)
                    {
                        case 0:
                            {
                                CUiResult ui_result = m_scpHud.GetUiResult();
                                if (ui_result != null)
                                {
                                    ui_result.UnloadUi();
                                }
                                // Tiles start fading out in state 0; state 1 waits for
                                // tile_animation_done() before the outro.
                                on_tiles_hide();
                                m_nActionState = 1;
                            }
                            break;
                        case 1:
                            if (tile_animation_done())
                            {
                                m_nActionState = 2;
                                on_tuto_scene_outro(m_pk_tuto_scene_cleanup_continue);
                                OnUpdateInfo(true);
                                m_visiable_ui = false;
                                on_update_ui(true);
                                m_scpTutorial.SetChapterSelect(true);
                            }
                            break;
                        case 2:
                            if (!m_tutorial_info.get_pause())
                            {
                                m_nActionState = -1;
                                if (m_scpTable != null)
                                {
                                    m_scpTable.ShowEastSign(false);
                                }
                                SendPacketTutorial(CPacket.MJ_COMMAND.MJCMD_TUTO_SCENE_CLEANUP, CPacket.mj_packet_base_c.CMDTYPE.CT_ACK);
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
    /// Chapter cleanup. On entry it hides the tile counter and shows the finale title with a pause.
    /// The next tick loads the chapter outro cut, and the command is sent back with CT_ACK once its
    /// pause clears.
    /// </summary>
    public override void OnAction_TUTO_CHAPTER_CLEANUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
        switch (action)
        {
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
                {
                    OnUpdateInfo(true);
                    m_scpTable.ShowTileCounter(false);
                    on_tuto_chapter_cleanup();
                    m_nActionState = 0;
                }
                break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
                {
                    switch (m_nActionState)
                    {
                        case 0:
                            m_nActionState = 1;
                            on_tuto_chapter_outro();
                            break;
                        case 1:
                            if (!m_tutorial_info.get_pause())
                            {
                                m_nActionState = -1;
                                SendPacketTutorial(CPacket.MJ_COMMAND.MJCMD_TUTO_CHAPTER_CLEANUP, CPacket.mj_packet_base_c.CMDTYPE.CT_ACK);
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
    /// Round setup, paced by animations and dialogue. Step by step: wait for the delay and 2D
    /// effects, play the round-start cut, raise the wall and set up tiles once it ends, play the
    /// dice cut after the table animation, roll the dice once the pause clears, and finally play
    /// the first deal cut. No reply is sent from here.
    /// </summary>
    public override void OnAction_GUK_SETUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
        switch (action)
        {
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
                {
                    CPacket.pk_guk_setup_c packet = new CPacket.pk_guk_setup_c();
                    packet.SetBytes(msg.mBuff);

                    // The two dice values come from the packet and are handed to the table before
                    // on_guk_setup runs.
                    m_scpTable.dice_num1 = packet.m_dice1;
                    m_scpTable.dice_num2 = packet.m_dice2;
                    CUtil.Log("***********************DICE : " + packet.m_dice1 + ", " + packet.m_dice2);

                    on_guk_setup();
                    m_nActionState = 0;
                }
                break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
                {
                    switch (m_nActionState)
                    {
                        case 0:
                            if (DelayDone() && C2DEffectManager.Instance.isEffectDone())
                            {
                                m_nActionState = 1;
                                on_tuto_load_cut(MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GUKSTART, -1);
                            }
                            break;
                        case 1:
                            if (!m_tutorial_info.get_pause())
                            {
                                OnTableEvent(CTable.eTableStatus.eTS_WALLUPED);
                                TileSetup(false);
                                m_nActionState = 2;
                                CUtil.Log("***********************DICE done");
                            }
                            break;
                        case 2:
                            if (!m_scpTable.IsPlayAnim())
                            {
                                m_nActionState = 3;
                                on_tuto_load_cut(MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DICE, -1);
                            }
                            break;
                        case 3:
                            if (!m_tutorial_info.get_pause() && !m_scpTable.IsPlayAnim())
                            {
                                RollDice();
                                m_nActionState = 4;
                            }
                            break;
                        case 4:
                            // The last step waits for the lead seat's hand animation and the table
                            // animation. It sets state -1 before loading DEAL1, so the handler
                            // idles while that cut plays.
                            if (hand_animation_done(m_player_lead) && !m_scpTable.IsPlayAnim())
                            {
                                m_nActionState = -1;
                                on_tuto_load_cut(MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL1, -1);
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
    /// Empty override: the tutorial cleanup action does nothing here.
    /// </summary>
    public override void OnAction_TUTO_CLEANUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
    }

    /// <summary>
    /// Round scoring. On entry it copies the packet's draw type, winners, dora, ranks, scores and
    /// balances, sorts each winner's tiles for display, locks score changes and loads the first
    /// score cut. While in progress, the steps open one result per winner, load the second score
    /// cut, start the score animation, end the tiles, wait on timers, and then request the next
    /// scene or the chapter cleanup.
    /// </summary>
    public override void OnAction_GUK_SCORING(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
    {
        switch (action)
        {
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
                {
                    m_scpTable.ShowTileCounter(false);
                    HideCutInCamera();

                    CPacket.pk_guk_score_jp_c packet = new CPacket.pk_guk_score_jp_c();
                    packet.SetBytes(msg.mBuff);

                    m_ryuukouku_type = (GlobalDefines.MJ_RYUUKOUKU_TYPE)packet.m_ryuukouku_type;
                    m_player_winner_count = packet.player_winner_count;
                    m_last_guk = packet.m_last_guk;

                    // Dora and ura-dora lists are replaced only when someone won. In a draw the
                    // lists from play stay in place.
                    if (m_player_winner_count > 0)
                    {
                        m_tile_dora_cont.Clear();
                        SetTileType(packet.m_dora_tiles, packet.m_dora_count);
                        for (short i = 0; i < packet.m_dora_count; i++)
                        {
                            m_tile_dora_cont.Add(packet.m_dora_tiles[i].index);
                        }

                        m_tile_uradora_cont.Clear();
                        SetTileType(packet.m_uradora_tiles, packet.m_uradora_count);
                        for (short i = 0; i < packet.m_uradora_count; i++)
                        {
                            m_tile_uradora_cont.Add(packet.m_uradora_tiles[i].index);
                        }
                    }

                    for (sbyte w = 0; w < m_player_winner_count; w++)
                    {
                        CGame.mj_winner_s winner = m_player_winner[w];
                        CPacket.pk_guk_score_jp_c.winner_score_s score = packet.player_winner[w];

                        winner.m_player_index = score.m_player_index;
                        winner.m_point = score.m_point;
                        winner.m_fan = score.m_fan;
                        winner.m_grade_alone = score.m_grade_alone;
                        winner.m_grade_leader = score.m_grade_leader;
                        winner.m_grade_member = score.m_grade_member;
                        winner.m_winner_state = (GlobalDefines.MJ_WINNER_STATE)score.m_winner_state;
                        winner.m_player_pao = score.m_player_pao;
                        winner.m_score100 = score.m_score100;
                        winner.m_score1000 = score.m_score1000;
                        winner.m_riichi = score.m_riichi;
                        winner.m_draw_tile = score.m_draw_tile;

                        winner.m_hand_tile_count = score.m_hand_tile_count;
                        for (short t = 0; t < winner.m_hand_tile_count; t++)
                        {
                            winner.m_hand_tiles[t] = score.m_hand_tiles[t];
                        }

                        winner.m_meld_count = score.m_meld_count;
                        for (int m = 0; m < winner.m_meld_count; m++)
                        {
                            winner.m_melds[m] = score.m_melds[m];
                        }

                        winner.m_yaku_count = score.m_yaku_count;
                        for (int y = 0; y < winner.m_yaku_count; y++)
                        {
                            winner.m_yakus[y] = score.m_yakus[y];
                        }

                        // Each later tile is compared with slot t, and the two are swapped when
                        // slot t has the larger type, so slot t ends with the smallest. For
                        // example, types 5,2,3 become 2,5,3, then 2,3,5.
                        for (short t = 0; t < winner.m_hand_tile_count; t++)
                        {
                            for (short u = t; u < winner.m_hand_tile_count; u++)
                            {
                                if (winner.m_hand_tiles[t].type - winner.m_hand_tiles[u].type > 0)
                                {
                                    GlobalDefines.mj_tile_type_s temp = winner.m_hand_tiles[t];
                                    winner.m_hand_tiles[t] = winner.m_hand_tiles[u];
                                    winner.m_hand_tiles[u] = temp;
                                }
                            }
                        }

                        for (int m = 0; m < winner.m_meld_count; m++)
                        {
                            // Only melds that MJ_IS_RUNS reports as runs are sorted, by the same
                            // pairwise swap over their tile_count tiles.
                            if (!GlobalDefines.MJ_IS_RUNS(winner.m_melds[m].meld_type))
                            {
                                continue;
                            }
                            for (int t = 0; t < winner.m_melds[m].tile_count; t++)
                            {
                                for (int u = t; u < winner.m_melds[m].tile_count; u++)
                                {
                                    if (winner.m_melds[m].tiles[t] > winner.m_melds[m].tiles[u])
                                    {
                                        sbyte temp = winner.m_melds[m].tiles[t];
                                        winner.m_melds[m].tiles[t] = winner.m_melds[m].tiles[u];
                                        winner.m_melds[m].tiles[u] = temp;
                                    }
                                }
                            }
                        }
                    }

                    for (sbyte i = 0; i < 4; i++)
                    {
                        CPlayer player = get_player(i);
                        if (player != null)
                        {
                            player.set_rank(packet.m_ranks[i]);
                            player.set_score(packet.m_scores[i]);
                            player.set_balance(packet.m_balances[i]);
                        }
                    }

                    // m_player_winner_turn is the next winner whose result state 0 will open.
                    m_player_winner_turn = 0;
                    // Score changes stay locked from here; scene startup clears the lock.
                    m_score_modify_lock = true;
                    on_guk_score_start();
                    m_nActionState = 0;
                    on_tuto_load_cut(MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCORE1, -1);
                    m_scpTutorial.SetChapterSelect(true);
                }
                break;
            case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
                {
                    CUiResult ui_result = m_scpHud.GetUiResult();
                    CUiUserInfo ui_user_info = m_scpHud.GetUiUserInfo();

                    switch (m_nActionState)
                    {
                        case 0:
                            // State 0 runs only when the result UI is missing or has finished
                            // animating and no dialogue is paused.
                            if (ui_result == null || ui_result.animation_done())
                            {
                                if (!m_tutorial_info.get_pause())
                                {
                                    // An exhaustive draw with no winner opens no result window and
                                    // goes straight on to state 1.
                                    if (m_player_winner_count == 0 && m_ryuukouku_type == GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_END_TILE)
                                    {
                                        if (m_scpTable != null)
                                        {
                                            m_scpTable.ShowEastSign(false);
                                        }
                                        OnUpdateInfo(true);
                                    }
                                    else if (m_player_winner_turn < m_player_winner_count && m_player_winner[m_player_winner_turn].m_player_index != -1)
                                    {
                                        if (ui_result != null)
                                        {
                                            ui_result.on_open(this);
                                        }
                                        if (m_scpTable != null)
                                        {
                                            m_scpTable.ShowEastSign(false);
                                        }
                                        OnUpdateInfo(true);
                                        m_player_winner_turn++;
                                        // Returning keeps state 0, so each later tick opens the
                                        // next winner's result after the last one has finished
                                        // animating.
                                        return;
                                    }
                                    m_scpHud.GetUiGame().ShowSNSButton(false);
                                    m_nActionState = 1;
                                }
                            }
                            break;
                        case 1:
                            if (!m_tutorial_info.get_pause())
                            {
                                if (m_scpTable != null)
                                {
                                    // The table timer is 2 seconds after an exhaustive draw and
                                    // 0.1 seconds otherwise.
                                    if (m_player_winner_count == 0 && m_ryuukouku_type == GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_END_TILE)
                                    {
                                        m_scpTable.set_timer(2f);
                                    }
                                    else
                                    {
                                        m_scpTable.set_timer(0.1f);
                                    }
                                }
                                m_nActionState = 2;
                                on_tuto_load_cut(MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCORE2, -1);
                            }
                            break;
                        case 2:
                            if (ui_result == null || ui_result.animation_done())
                            {
                                if (!m_tutorial_info.get_pause())
                                {
                                    // The condition above also allows ui_result to be null, so it
                                    // is only cleared when present.
                                    if (ui_result != null)
                                    {
                                        ui_result.ClearUi();
                                    }
                                    // The score animation starts here; state 3 waits for it.
                                    ui_user_info.startup_score();
                                    m_nActionState = 3;
                                    m_scpTutorial.SetChapterSelect(false);
                                }
                            }
                            break;
                        case 3:
                            if (ui_user_info == null || ui_user_info.animation_done())
                            {
                                // Each tile is told the round ended, receiving its own index.
                                for (short i = 0; i < m_listTiles.Count; i++)
                                {
                                    m_listTiles[i].ended(i);
                                }
                                m_nActionState = 4;
                            }
                            break;
                        case 4:
                            if (m_scpTable != null)
                            {
                                m_scpTable.set_timer(7.3f);
                            }
                            m_nActionState = 5;
                            break;
                        // State 5 only passes one tick before state 6.
                        case 5:
                            m_nActionState = 6;
                            break;
                        case 6:
                            if (!m_tutorial_info.get_pause())
                            {
                                m_nActionState = -1;
                                on_guk_score_end();

                                mj_tutorial_info_chapter_c chapter_info = m_tutorial_info.get_curr_chapter();
                                if (chapter_info != null && !chapter_info.get_end())
                                {
                                    // The scene in progress counts as the one about to clear,
                                    // hence the +1. With 3 scenes and a count of 2, 2+1 >= 3
                                    // clears the chapter. With a count of 0, the count becomes 1
                                    // and a scene cleanup is requested.
                                    if (m_tutorial_info.get_scene_clear_count() + 1 >= chapter_info.get_scene_cont().Count)
                                    {
                                        // Cleared is saved to settings through SaveClearChapter
                                        // before the chapter is marked ended. Ended blocks further
                                        // cuts until startup_chapter resets it.
                                        chapter_info.set_cleared(true);
                                        m_tutorial_info.SaveClearChapter();
                                        chapter_info.set_end(true);
                                        SendPacketTutorial(CPacket.MJ_COMMAND.MJCMD_TUTO_CHAPTER_CLEANUP, CPacket.mj_packet_base_c.CMDTYPE.CT_REQ);
                                    }
                                    else
                                    {
                                        m_tutorial_info.set_scene_clear_count(m_tutorial_info.get_scene_clear_count() + 1);
                                        SendPacketTutorial(CPacket.MJ_COMMAND.MJCMD_TUTO_SCENE_CLEANUP, CPacket.mj_packet_base_c.CMDTYPE.CT_REQ);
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
                CUtil.Log("Unknown action!!!!!!!!!!!!");
                break;
        }
    }

    /// <summary>
    /// Builds a bare command packet of the given type and sends it under the student's uid.
    /// </summary>
    public void SendPacketTutorial(CPacket.MJ_COMMAND cmd, CPacket.mj_packet_base_c.CMDTYPE type)
    {
        CPacket.mj_packet_base_c packet = new CPacket.mj_packet_base_c();
        packet.SetBaseData(cmd, type);
        SendPacketTutorial(packet, m_my_uid, Marshal.SizeOf(packet));
    }

    /// <summary>
    /// Finds the object named VirtualServer on each call, takes its CServer component and returns
    /// the result of ProcessPacket for this packet.
    /// </summary>
    public bool SendPacketTutorial(CPacket.mj_packet_base_c packet, uint uid, int iSize)
    {
        GameObject server_object = GameObject.Find("VirtualServer");
        CServer server = (CServer)server_object.GetComponent(typeof(CServer));
        return server.ProcessPacket(uid, packet);
    }

    /// <summary>
    /// Hides the teacher's tile background, every table tile and every temporary tile.
    /// </summary>
    public override void on_tiles_hide()
    {
        m_scpTutorial.GetUiTeacher().setViewTileBg(false);
        foreach (CTile tile in m_listTiles)
        {
            tile.Show(false);
        }
        foreach (CTile tile in m_listTempTiles)
        {
            tile.Show(false);
        }
    }

    /// <summary>
    /// Fades in only the tiles that are drawn by another seat, melded or discarded. Tiles with no
    /// owner stay as they are, and so does the student's own hand. Temporary tiles are shown at
    /// half alpha.
    /// </summary>
    public void on_tiles_show()
    {
        m_scpTutorial.GetUiTeacher().setViewTileBg(true);
        if (m_listTiles != null)
        {
            foreach (CTile tile in m_listTiles)
            {
                // A draw player index of -1 means the tile has no owner, so it is shown only when
                // it is melded or discarded.
                if ((tile.get_draw_player_index() != -1 && tile.get_draw_player_index() != GetMyIndex()) || tile.get_meld_type() != 0 || tile.get_discarded())
                {
                    tile.GetBody().renderer.enabled = true;
                    tile.Fade(true, 1f);
                }
            }
            foreach (CTile tile in m_listTempTiles)
            {
                tile.GetBody().renderer.enabled = true;
                tile.SetAlpha(0.5f);
            }
        }
    }

    /// <summary>
    /// Handles a declare button from the HUD. It returns quietly if the HUD, its game, the student
    /// or the turn player is missing. Chi, pon and an own-turn kan go to the helpers below. A kan
    /// on another player's tile is sent only while the client is in the discarded state. Agari
    /// sends tsumo agari on the student's own turn and ron otherwise.
    /// </summary>
    public void on_declare(CUiButton.DECLARE_BUTTONS _declare)
    {
        if (m_scpHud == null)
        {
            return;
        }
        if (m_scpHud.m_scpGame == null)
        {
            return;
        }

        CPlayer player_mine = m_scpHud.m_scpGame.get_player(m_scpHud.m_scpGame.GetMyIndex());
        if (player_mine == null)
        {
            return;
        }

        CPlayer player_turn = m_scpHud.m_scpGame.get_player(m_scpHud.m_scpGame.GetPlayerTurn());
        if (player_turn == null)
        {
            return;
        }

        switch (_declare)
        {
            case CUiButton.DECLARE_BUTTONS.DB_CHI:
                m_bGesture = true;
                on_declare_chi(player_mine, player_turn);
                break;
            case CUiButton.DECLARE_BUTTONS.DB_PON:
                m_bGesture = true;
                on_declare_pon(player_mine, player_turn);
                break;
            case CUiButton.DECLARE_BUTTONS.DB_KAN:
                m_bGesture = true;
                if (m_scpHud.m_scpGame.GetMyIndex() == m_scpHud.m_scpGame.GetPlayerTurn())
                {
                    on_declare_kan(player_mine, player_turn);
                }
                else
                {
                    if (m_scpHud.m_scpGame.get_state() == GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DISCARDED)
                    {
                        // Unity SendMessage calls send_declare_kan by name on the player's
                        // GameObject.
                        player_mine.SendMessage("send_declare_kan");
                    }
                    m_scpHud.GetUiGuage().hide_timer();
                }
                break;
            case CUiButton.DECLARE_BUTTONS.DB_AGARI:
                m_bGesture = true;
                if (m_scpHud.m_scpGame.GetMyIndex() == m_scpHud.m_scpGame.GetPlayerTurn())
                {
                    player_mine.SendMessage("send_declare_agari");
                }
                else
                {
                    player_mine.SendMessage("send_declare_ron");
                }
                m_scpHud.GetUiButton().stop_all_button();
                m_scpHud.GetUiGuage().hide_timer();
                break;
        }
    }

    /// <summary>
    /// Kan helper. With the kan button off, it sends a chi of three unknown tiles and returns.
    /// Otherwise it gathers closed and late kan candidates as melds. Zero candidates sends a closed
    /// kan of four unknown tiles, several are shown for the player to pick, and one is sent at
    /// once.
    /// </summary>
    public void on_declare_kan(CPlayer player_mine, CPlayer player_turn)
    {
        if (!m_scpHud.GetUiButton().get_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_KAN))
        {
            ArrayList dummy_tiles = new ArrayList();
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            player_mine.send_declare_chi(dummy_tiles);
            m_scpHud.GetUiGuage().hide_timer();
            m_bGesture = false;
            return;
        }

        m_scpHud.GetUiButton().stop_all_button();

        List<GlobalDefines.mj_melds_type_s> meld_cont = new List<GlobalDefines.mj_melds_type_s>();
        ArrayList kan_cont = player_mine.get_yaku().get_info_declare().kan_cont;
        foreach (CYaku.player_declare_s kan in kan_cont)
        {
            if (kan.declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED || kan.declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_LATE)
            {
                GlobalDefines.mj_melds_type_s meld = new GlobalDefines.mj_melds_type_s(0);
                switch (kan.declare)
                {
                    case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED:
                        // This method sets meld_type 1 for a closed kan and 2 for a late kan, and
                        // reads those same values back when one candidate remains.
                        meld.meld_type = 1;
                        break;
                    case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_LATE:
                        meld.meld_type = 2;
                        break;
                }
                meld.tile_count = 4;
                meld.tiles[0] = (sbyte)kan.tiles[0];
                meld.tiles[1] = (sbyte)kan.tiles[1];
                meld.tiles[2] = (sbyte)kan.tiles[2];
                meld.tiles[3] = (sbyte)kan.tiles[3];
                // Tiles are sorted before tiles[3] is read as the late-kan tile below.
                CYakuUtilities.tile_sort(meld.tiles, meld.tile_count);
                meld_cont.Add(meld);
            }
        }

        if (meld_cont.Count == 0)
        {
            ArrayList dummy_tiles = new ArrayList();
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            player_mine.send_declare_kan_closed(dummy_tiles);
            m_scpHud.GetUiGuage().hide_timer();
            m_bGesture = false;
        }
        else if (meld_cont.Count > 1)
        {
            // With several kan options, set_melds hands the choice to the tile UI instead of
            // sending anything.
            m_scpHud.GetUiGameTile().set_melds(meld_cont);
        }
        else if (meld_cont.Count == 1)
        {
            GlobalDefines.mj_melds_type_s meld = meld_cont[0];
            if (meld.meld_type == 1)
            {
                ArrayList tiles = new ArrayList();
                for (short t = 0; t < meld.tile_count; t++)
                {
                    tiles.Add((GlobalDefines.MJ_TILE_TYPE)meld.tiles[t]);
                }
                player_mine.send_declare_kan_closed(tiles);
                m_scpHud.GetUiGuage().hide_timer();
            }
            else if (meld.meld_type == 2)
            {
                player_mine.send_declare_kan_late((GlobalDefines.MJ_TILE_TYPE)meld.tiles[3]);
                m_scpHud.GetUiGuage().hide_timer();
            }
        }
    }

    /// <summary>
    /// Chi helper. With the chi button off, it sends a chi of three unknown tiles and returns.
    /// Otherwise each chi candidate becomes a three-tile meld: the drawn tile from get_info_tile()
    /// plus the candidate's two tiles, sorted. Zero melds sends unknown tiles, several go to the
    /// picker, and one is sent.
    /// </summary>
    public void on_declare_chi(CPlayer player_mine, CPlayer player_turn)
    {
        if (!m_scpHud.GetUiButton().get_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_CHI))
        {
            ArrayList dummy_tiles = new ArrayList();
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            player_mine.send_declare_chi(dummy_tiles);
            m_scpHud.GetUiGuage().hide_timer();
            m_bGesture = false;
            return;
        }

        m_scpHud.GetUiButton().stop_all_button();

        List<GlobalDefines.mj_melds_type_s> meld_cont = new List<GlobalDefines.mj_melds_type_s>();
        ArrayList chi_cont = player_mine.get_yaku().get_info_declare().chi_cont;
        foreach (CYaku.player_declare_s chi in chi_cont)
        {
            if (chi.declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI)
            {
                GlobalDefines.mj_melds_type_s meld = new GlobalDefines.mj_melds_type_s(0);
                meld.meld_type = 7;
                meld.tile_count = 3;
                meld.tiles[0] = (sbyte)player_mine.get_yaku().get_info_tile().draw_tile;
                meld.tiles[1] = (sbyte)chi.tiles[0];
                meld.tiles[2] = (sbyte)chi.tiles[1];
                // Only three tiles are used, so the fourth slot is zeroed and left out of the
                // sort.
                meld.tiles[3] = 0;
                CYakuUtilities.tile_sort(meld.tiles, meld.tile_count);
                meld_cont.Add(meld);
            }
        }

        if (meld_cont.Count == 0)
        {
            ArrayList dummy_tiles = new ArrayList();
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            player_mine.send_declare_chi(dummy_tiles);
            m_scpHud.GetUiGuage().hide_timer();
            m_bGesture = false;
        }
        else if (meld_cont.Count > 1)
        {
            m_scpHud.GetUiGameTile().set_melds(meld_cont);
        }
        else if (meld_cont.Count == 1)
        {
            ArrayList tiles = new ArrayList();
            GlobalDefines.mj_melds_type_s meld = meld_cont[0];
            for (short t = 0; t < meld.tile_count; t++)
            {
                tiles.Add((GlobalDefines.MJ_TILE_TYPE)meld.tiles[t]);
            }
            player_mine.send_declare_chi(tiles);
            m_scpHud.GetUiGuage().hide_timer();
        }
    }

    /// <summary>
    /// Pon helper, built the same way as chi with meld_type 5. With the button off it sends a chi
    /// of unknown tiles, but with no candidates it sends a pon of unknown tiles.
    /// </summary>
    public void on_declare_pon(CPlayer player_mine, CPlayer player_turn)
    {
        if (!m_scpHud.GetUiButton().get_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_PON))
        {
            ArrayList dummy_tiles = new ArrayList();
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            player_mine.send_declare_chi(dummy_tiles);
            m_scpHud.GetUiGuage().hide_timer();
            m_bGesture = false;
            return;
        }

        m_scpHud.GetUiButton().stop_all_button();

        List<GlobalDefines.mj_melds_type_s> meld_cont = new List<GlobalDefines.mj_melds_type_s>();
        ArrayList pon_cont = player_mine.get_yaku().get_info_declare().pon_cont;
        foreach (CYaku.player_declare_s pon in pon_cont)
        {
            if (pon.declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON)
            {
                GlobalDefines.mj_melds_type_s meld = new GlobalDefines.mj_melds_type_s(0);
                meld.meld_type = 5;
                meld.tile_count = 3;
                meld.tiles[0] = (sbyte)player_mine.get_yaku().get_info_tile().draw_tile;
                meld.tiles[1] = (sbyte)pon.tiles[0];
                meld.tiles[2] = (sbyte)pon.tiles[1];
                meld.tiles[3] = 0;
                CYakuUtilities.tile_sort(meld.tiles, meld.tile_count);
                meld_cont.Add(meld);
            }
        }

        if (meld_cont.Count == 0)
        {
            ArrayList dummy_tiles = new ArrayList();
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            dummy_tiles.Add(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            player_mine.send_declare_pon(dummy_tiles);
            m_scpHud.GetUiGuage().hide_timer();
            m_bGesture = false;
        }
        else if (meld_cont.Count > 1)
        {
            m_scpHud.GetUiGameTile().set_melds(meld_cont);
        }
        else if (meld_cont.Count == 1)
        {
            ArrayList tiles = new ArrayList();
            GlobalDefines.mj_melds_type_s meld = meld_cont[0];
            for (short t = 0; t < meld.tile_count; t++)
            {
                tiles.Add((GlobalDefines.MJ_TILE_TYPE)meld.tiles[t]);
            }
            player_mine.send_declare_pon(tiles);
            m_scpHud.GetUiGuage().hide_timer();
        }
    }

    public sbyte GetCurrentBgmSoundIndex()
    {
        return m_currentBgmSound;
    }

    public CSceneTutorial GetSceneTutorial()
    {
        return m_scpTutorial;
    }

    /// <summary>
    /// Runs the shared DoAwake, switches the global game mode to the tutorial lecture, and calls
    /// the Android plugin's exit-dialog setting with false.
    /// </summary>
    private void Awake()
    {
        CUtil.Log("CTutorial :: DoAwake()");
        DoAwake();
        m_scpGlobal.gameMode = GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE;
        AndroidPlugInManager.setExitDialogCalcel(false);
    }

    /// <summary>
    /// Starts the base game, publishes this instance in the static m_scpGame, and instantiates the
    /// tutorial UI next to UiGame under the same parent. It then hands that UI its game, global and
    /// HUD references and turns off multi-touch input.
    /// </summary>
    private void Start()
    {
        StartGame();
        CUtil.Log("CTUTORIAL START()");

        // Until this line the nested loaders cannot reach settings or players.
        m_scpGame = this;

        GameObject ui_game = GameObject.Find("UiGame");
        GameObject ui_tutorial = (GameObject)Instantiate(m_scpHud.m_refTutorialUi);
        ui_tutorial.name = "UiTutorial";
        ui_tutorial.transform.parent = ui_game.transform.parent;

        m_scpTutorial = (CSceneTutorial)ui_tutorial.GetComponent(typeof(CSceneTutorial));
        m_scpTutorial.m_scpGame = this;
        m_scpTutorial.m_scpGlobal = m_scpGlobal;
        m_scpTutorial.m_scpHud = m_scpHud;

        Input.multiTouchEnabled = false;
    }

    /// <summary>
    /// One quiz question read from XML. load_data builds it with the parameterless struct
    /// constructor, so quizId, types and answer start at 0 and strings start null, not the -1 and
    /// empty values set by the int constructor.
    /// </summary>
    [Serializable]
    public struct mj_tutorial_quiz_base_s
    {
        public int quizId;
        public sbyte quizType;
        public sbyte quizCategory;
        public string question;
        public string questionImage;
        public string choiceTextStr;
        public List<string> choiceImageStr;
        public sbyte answer;        
        public string question_sub;
        public string question_sub_dora_image;
        public string question_sub_uradora_image;
        public string question_sub_image;        

        /// <summary>
        /// The int argument is ignored; it only gives the struct a constructor that fills in
        /// sentinel defaults.
        /// </summary>
        public mj_tutorial_quiz_base_s(int _a)
        {
            quizId = -1;
            quizType = -1;
            quizCategory = -1;
            question = string.Empty;
            questionImage = string.Empty;
            choiceTextStr = string.Empty;
            answer = -1;
            choiceImageStr = new List<string>();

            question_sub = string.Empty;
            question_sub_dora_image = string.Empty;
            question_sub_uradora_image = string.Empty;
            question_sub_image = string.Empty;
        }
    }

    /// <summary>
    /// Holds loaded quizzes in file order and looks them up by id or at random.
    /// </summary>
    public class mj_tutorial_quiz_info_base_c
    {
        List<mj_tutorial_quiz_base_s> m_quiz_cont = new List<mj_tutorial_quiz_base_s>();

        public mj_tutorial_quiz_info_base_c()
        {

        }
        public List<mj_tutorial_quiz_base_s> get_quiz_cont() { return m_quiz_cont; }

        /// <summary>
        /// Linear search by id. When no quiz has that id, the first quiz in the list is returned
        /// instead.
        /// </summary>
        public mj_tutorial_quiz_base_s get_quiz(int quizId)
        {
            mj_tutorial_quiz_base_s retVal = m_quiz_cont[0];
            foreach (mj_tutorial_quiz_base_s q in m_quiz_cont)
            {
                if (q.quizId == quizId)
                {
                    return q;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Picks a quiz of the given type and category whose id is not yet in random_quiz_cont, and
        /// appends the chosen id there. Repeated calls with the same list therefore never return
        /// the same quiz twice.
        /// </summary>
        public mj_tutorial_quiz_base_s getRandomQuiz(sbyte quizType, sbyte quizCategory, ref List<int> random_quiz_cont)
        {
            List<mj_tutorial_quiz_base_s> ramdom_quiz = new List<mj_tutorial_quiz_base_s>();
            foreach (mj_tutorial_quiz_base_s q in m_quiz_cont)
            {
                bool m = true;
                if (q.quizType == quizType && q.quizCategory == quizCategory)
                {
                    foreach (int r in random_quiz_cont)
                    {
                        if (q.quizId == r)
                        {
                            m = false;
                            break;
                        }
                    }
                    if (m == true)
                    {
                        ramdom_quiz.Add(q);
                    }
                }
            }

            // Finding no candidate is logged with the requested type and category.
            if (ramdom_quiz.Count == 0)
            {
                CUtil.LogError("Random quiz find fail : quizType:" + quizType + "quizCategory: " + quizCategory);
            }

            // The int overload of Random.Range excludes its maximum, so with 3 candidates the
            // index is 0, 1 or 2.
            sbyte index = (sbyte)UnityEngine.Random.Range(0, ramdom_quiz.Count);
            random_quiz_cont.Add(ramdom_quiz[index].quizId);

            return ramdom_quiz[index];
        }
    }

    public class logic_tutorial_quiz_jp_c : mj_tutorial_quiz_info_base_c
    {
        public logic_tutorial_quiz_jp_c()
        {
           
        }

        /// <summary>
        /// Reads the per-language tutorialQuiz XML: it finds the first top-level quiz node and adds
        /// every question child it parses. Any exception is logged and returns false, and questions
        /// added before the failure stay in the list.
        /// </summary>
        public bool load_data()
        {
            try
            {
                MiniXml xml = CResourceManager.Instance.GetXmlDocument("Xml/" + m_scpGame.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/", "tutorialQuiz");

                MiniXml.Node node = xml.FirstChild;
                for (; node != null; node = node.NextSibling)
                {
                    string strName = node.Name;
                    if (String.Compare(strName, "quiz") == 0)
                    {
                        break;
                    }
                }

                for (MiniXml.Node quizNode = node.FirstChild; quizNode != null; quizNode = quizNode.NextSibling)
                {
                    string strName = quizNode.Name;
                    if (String.Compare(strName, "question") == 0)
                    {
                        mj_tutorial_quiz_base_s node_info = new mj_tutorial_quiz_base_s();
                        // The struct starts with a null list, so a fresh list is made before image
                        // choices are added.
                        node_info.choiceImageStr = new List<string>();

                        if (load_quiz_data(quizNode, ref node_info))
                        {
                            get_quiz_cont().Add(node_info);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CUtil.LogError("Fail Load tileset Xml : " + ex.ToString());
                return false;
            }

            return true;
        }
        /// <summary>
        /// Fills a quiz from a question node. The id, type and category come from attributes. Child
        /// elements supply the text, images, choices and answer, and a field is set only when its
        /// text is not empty. Bad numbers throw from Convert and end loading in load_data. It
        /// always returns true.
        /// </summary>
        public bool load_quiz_data(MiniXml.Node questionNode, ref mj_tutorial_quiz_base_s quiz)
        {
            for (int ai = 0; ai < questionNode.Attributes.Count; ai++)
            {
                string pName = questionNode.Attributes[ai].Name;

                if (String.Compare(pName, "index") == 0)
                {
                    string pValue = questionNode.Attributes[ai].Value.ToString();
                    quiz.quizId = Convert.ToInt32(pValue);
                }
                if (String.Compare(pName, "quiz_type") == 0)
                {
                    string pValue = questionNode.Attributes[ai].Value.ToString();
                    quiz.quizType = Convert.ToSByte(pValue);
                }
                if (String.Compare(pName, "category_type") == 0)
                {
                    string pValue = questionNode.Attributes[ai].Value.ToString();
                    quiz.quizCategory = Convert.ToSByte(pValue);
                }
            }
            for (MiniXml.Node infoNode = questionNode.FirstChild; infoNode != null; infoNode = infoNode.NextSibling)
            {
                string iName = infoNode.Name;

                if (String.Compare(iName, "question_text") == 0)
                {
                    string iValue = infoNode.InnerText;
                    if (iValue.Length > 0)
                    {
                        quiz.question = iValue;
                    }
                }
                if (String.Compare(iName, "question_image") == 0)
                {
                    string iValue = infoNode.InnerText;
                    if (iValue.Length > 0)
                    {
                        quiz.questionImage = iValue;
                    }
                }

                // Sub Question 
                if (String.Compare(iName, "question_sub_text") == 0)
                {
                    string iValue = infoNode.InnerText;
                    if (iValue.Length > 0)
                    {
                        quiz.question_sub = iValue;
                    }
                }

                if (String.Compare(iName, "question_sub_dora_image") == 0)
                {
                    string iValue = infoNode.InnerText;
                    if (iValue.Length > 0)
                    {
                        quiz.question_sub_dora_image = iValue;
                    }
                }

                if (String.Compare(iName, "question_sub_uradora_image") == 0)
                {
                    string iValue = infoNode.InnerText;
                    if (iValue.Length > 0)
                    {
                        quiz.question_sub_uradora_image = iValue;
                    }
                }

                if (String.Compare(iName, "question_sub_image") == 0)
                {
                    string iValue = infoNode.InnerText;
                    if (iValue.Length > 0)
                    {
                        quiz.question_sub_image = iValue;
                    }
                }                

                // A text choice overwrites choiceTextStr, so the last one wins, while image
                // choices are appended in document order.
                if (String.Compare(iName, "choice") == 0)
                {
                    for (int ai = 0; ai < infoNode.Attributes.Count; ai++)
                    {
                        string pName = infoNode.Attributes[ai].Name;

                        if (String.Compare(pName, "type") == 0)
                        {
                            string pValue = infoNode.Attributes[ai].Value.ToString();
                            if (String.Compare(pValue, "text") == 0)
                            {
                                string iValue = infoNode.InnerText;
                                if (iValue.Length > 0)
                                {
                                    quiz.choiceTextStr = iValue;
                                }
                            }
                            else if (String.Compare(pValue, "image") == 0)
                            {
                                string iValue = infoNode.InnerText;
                                if (iValue.Length > 0)
                                {
                                    quiz.choiceImageStr.Add(iValue);
                                }
                            }                            
                        }
                    }
                }
                if (String.Compare(iName, "answer") == 0)
                {
                    string iValue = infoNode.InnerText;
                    if (iValue.Length > 0)
                    {
                        quiz.answer = Convert.ToSByte(iValue);
                    }
                }
            }
            return true;
        }

    }


    /// <summary>
    /// One goal entry read from the goal XML.
    /// </summary>
    [Serializable]
    public struct mj_tutorial_goal_base_s
    {
        public sbyte goalId;
        public string goalText;
        public int defaultValue;

        public mj_tutorial_goal_base_s(int _a)
        {
            goalId = -1;
            goalText = string.Empty;
            defaultValue = 0;
        }
    }

    public class mj_tutorial_goal_info_base_c
    {
        List<mj_tutorial_goal_base_s> m_goal_cont = new List<mj_tutorial_goal_base_s>();

        public mj_tutorial_goal_info_base_c()
        {

        }
        public List<mj_tutorial_goal_base_s> get_goal_cont() { return m_goal_cont; }

        /// <summary>
        /// Linear search by id; falls back to the first goal when none matches.
        /// </summary>
        public mj_tutorial_goal_base_s get_goal(sbyte goalId)
        {
            mj_tutorial_goal_base_s retVal = m_goal_cont[0];
            foreach (mj_tutorial_goal_base_s g in m_goal_cont)
            {
                if (g.goalId == goalId)
                {
                    return g;
                }
            }

            return retVal;
        }
    }

    public class logic_tutorial_goal_jp_c : mj_tutorial_goal_info_base_c
    {
        public logic_tutorial_goal_jp_c()
        {

        }

        /// <summary>
        /// Reads the per-language tutorialGoal XML. From the first goalList node, each goal child
        /// gets its id and default value from attributes and its text from the element body. Unlike
        /// quiz text, the goal text is stored even when empty.
        /// </summary>
        public bool load_data()
        {
            try
            {
                MiniXml xml = CResourceManager.Instance.GetXmlDocument("Xml/" + m_scpGame.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/", "tutorialGoal");

                MiniXml.Node node = xml.FirstChild;
                for (; node != null; node = node.NextSibling)
                {
                    string strName = node.Name;
                    if (String.Compare(strName, "goalList") == 0)
                    {
                        break;
                    }
                }

                for (MiniXml.Node goalNode = node.FirstChild; goalNode != null; goalNode = goalNode.NextSibling)
                {
                    string strName = goalNode.Name;
                    if (String.Compare(strName, "goal") == 0)
                    {
                        mj_tutorial_goal_base_s node_info = new mj_tutorial_goal_base_s();

                        for (int ai = 0; ai < goalNode.Attributes.Count; ai++)
                        {
                            string pName = goalNode.Attributes[ai].Name;
                            if (String.Compare(pName, "goalID") == 0)
                            {
                                string pValue = goalNode.Attributes[ai].Value.ToString();
                                node_info.goalId = Convert.ToSByte(pValue);
                            }
                            else if (String.Compare(pName, "default_value") == 0)
                            {
                                string pValue = goalNode.Attributes[ai].Value.ToString();
                                node_info.defaultValue = Convert.ToInt32(pValue);
                            }
                        }

                        node_info.goalText = goalNode.InnerText;

                        get_goal_cont().Add(node_info);
                    }
                }
            }
            catch (Exception ex)
            {
                CUtil.LogError("Fail Load goal Xml : " + ex.ToString());
                return false;
            }

            return true;
        }

    }



    /// <summary>
    /// MJ_SEX_DEFAULT is an alias for MJ_SEX_MALE, not a separate value.
    /// </summary>
    public enum MJ_SEX_TYPE
    {
        MJ_SEX_NONE = 0,

        MJ_SEX_MALE,
        MJ_SEX_FEMALE,
        MJ_SEX_MAX,
        MJ_SEX_DEFAULT = MJ_SEX_MALE
    }

    /// <summary>
    /// One dialogue step. Condition, sex, player and kan-draw number come from the enclosing action
    /// node and are copied into every step, so the first step of a list identifies the whole list
    /// when matching.
    /// </summary>
    [Serializable]
    public struct mj_tutorial_action_desc_s
    {
        public MJ_TUTORIAL_CONDITION_TYPE condition_type;
        public MJ_SEX_TYPE condition_sex;
        public MJ_TUTORIAL_TEACHER_ACTION_TYPE action_type;
        public MJ_TUTORIAL_TEXTBALLOON_CONTENT_TYPE content_type;
        public MJ_TUTORIAL_TEXTCOLOR_TYPE text_color_type;
        public MJ_TUTORIAL_TEACHER_TYPE teacher_type;
        public MJ_TUTORIAL_TEACHER_EXPRESSTION_TYPE expresstion_type;
        /// <summary>
        /// -1 stands for a condition not tied to a seat; matching compares it exactly, so -1 lists
        /// only answer triggers passed -1.
        /// </summary>
        public sbyte player;
        public string content;
        public string indicated_tiles;
        public int kandraw_num;
        public bool na_convert;
        public bool auto_mystudent; // 제자 자동 입력
        public int arrow_x;
        public int arrow_y;

        public CUiTutoQuiz.QUIZ_TYPE quiz_type;
        public int quiz_index;
        public sbyte quiz_category;

        public string explain_image;
        public string goal_list;

        public bool gesture;

        public int branch_count;
        public int branch_index;

        public int check_point;

        public mj_tutorial_action_desc_s(int _a)
        {            
            player = -1;
            condition_sex = MJ_SEX_TYPE.MJ_SEX_NONE;
            condition_type = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_NONE;
            action_type = MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_NONE;
            content_type = MJ_TUTORIAL_TEXTBALLOON_CONTENT_TYPE.MJTT_TBC_NONE;
            text_color_type = MJ_TUTORIAL_TEXTCOLOR_TYPE.MJTT_TC_NORMAL;
            teacher_type = MJ_TUTORIAL_TEACHER_TYPE.MJTT_LTT_MAYRING;
            expresstion_type = MJ_TUTORIAL_TEACHER_EXPRESSTION_TYPE.MJTT_LET_NORMAL;
            kandraw_num = 0;
            na_convert = false;
            auto_mystudent = false;
            arrow_x = 0;
            arrow_y = 0;

            content = string.Empty;
            indicated_tiles = string.Empty;

            quiz_type = CUiTutoQuiz.QUIZ_TYPE.QT_4CHOICE;
            quiz_index = 0;
            quiz_category = 0;

           explain_image = string.Empty;
           goal_list = string.Empty;

            gesture = false;

            branch_count = 0;
            branch_index = 0;

            check_point = 0;
        }
    }
    /// <summary>
    /// Shared dialogue storage for every tree level. m_action_cont holds one ArrayList of steps per
    /// action node, in file order. The step counter and order value sit next to it.
    /// </summary>
    public class mj_tutorial_info_base_c
    {
        int m_action_step;
        public int m_order;
        System.Collections.ArrayList m_action_cont = new System.Collections.ArrayList();

       
        public mj_tutorial_info_base_c()
        {
           
        }

        public virtual void startup(int order)
        {
            m_order = order;
        }

        public virtual void cleanup()
        {
          
        }
        //-------
        public System.Collections.ArrayList get_action_desc_cont(CTutorial.MJ_TUTORIAL_CONDITION_TYPE condition, CTutorial.MJ_SEX_TYPE sex, sbyte player, int kandraw_num)
        {
            // Returns the first step list whose first step has the same condition, player and
            // kan-draw number. A sex of none matches any request, while male or female must equal
            // the requested sex. It returns null when nothing matches.
            for (int lp = 0; lp < m_action_cont.Count; ++lp)
            {
                System.Collections.ArrayList action_cont = (System.Collections.ArrayList)m_action_cont[lp];
                CTutorial.mj_tutorial_action_desc_s action = (CTutorial.mj_tutorial_action_desc_s)action_cont[0];
                if (action_cont.Count > 0 && action.condition_type == condition && action.player == player && action.kandraw_num == kandraw_num)
                {
                    bool sexMatches = false;
                    if (action.condition_sex == CTutorial.MJ_SEX_TYPE.MJ_SEX_NONE)
                    {
                        sexMatches = true;
                    }
                    else if (action.condition_sex == CTutorial.MJ_SEX_TYPE.MJ_SEX_MALE)
                    {
                        if (action.condition_sex == sex)
                        {
                            sexMatches = true;
                        }
                    }
                    else if (action.condition_sex == CTutorial.MJ_SEX_TYPE.MJ_SEX_FEMALE)
                    {
                        if (action.condition_sex == sex)
                        {
                            sexMatches = true;
                        }
                    }
                    if (sexMatches)
                    {
                        return action_cont;
                    }
                }
            }
            return null;
        }


        public System.Collections.ArrayList get_action_cont() { return m_action_cont; }


        public void set_action_step(int value) { m_action_step = value; }
        public int get_action_step() { return m_action_step; }
        /// <summary>
        /// Post-increment: it returns the step before advancing, so from 0 it returns 0 and leaves
        /// 1.
        /// </summary>
        public int next_action_step() { return m_action_step++; }


        public void set_order(int value) { m_order = value; }
        public int get_order() { return m_order; }
    }

    /// <summary>
    /// A cut only holds step lists; its overrides only store the order.
    /// </summary>
    public class mj_tutorial_info_cut_c : mj_tutorial_info_base_c
    {
        public mj_tutorial_info_cut_c()
        {
        }

        public override void startup(int order)
        {
            m_order = order;
        }

        public override void cleanup()
        {
        }

    }

    /// <summary>
    /// Keeps normal cuts and answer cuts in separate lists in file order; the base class indexes
    /// them separately.
    /// </summary>
    public class mj_tutorial_info_scene_c : mj_tutorial_info_base_c
    {
        bool m_cleared;
        System.Collections.ArrayList m_cut_normal_cont = new System.Collections.ArrayList();
        System.Collections.ArrayList m_cut_answer_cont = new System.Collections.ArrayList();

        public mj_tutorial_info_scene_c()
        {
        }

        public override void startup(int order)
        {
            m_order = order;
        }

        public override void cleanup()
        {
        }

        public System.Collections.ArrayList get_cut_normal_cont() { return m_cut_normal_cont; }
        public System.Collections.ArrayList get_cut_answer_cont() { return m_cut_answer_cont; }


        public void set_cleared(bool value) { m_cleared = value; }
        public bool get_cleared() { return m_cleared; }
    }

    /// <summary>
    /// m_cleared is what gets saved to settings, while m_end blocks further cuts in
    /// on_tuto_load_cut until startup_chapter clears it.
    /// </summary>
    public class mj_tutorial_info_chapter_c : mj_tutorial_info_base_c
    {
        bool m_cleared;
        bool m_end;

        public string m_title = string.Empty;
        System.Collections.ArrayList m_scene_cont = new System.Collections.ArrayList();

        public mj_tutorial_info_chapter_c()
        {
        }

        public override void startup(int order)
        {
            m_order = order;
        }

        public override void cleanup()
        {
        }

        //---------
        public string get_title() { return m_title; }
        public System.Collections.ArrayList get_scene_cont() { return m_scene_cont; }


        public void set_cleared(bool value) { m_cleared = value; }
        public bool get_cleared() { return m_cleared; }


        public bool get_end() { return m_end; }
        public void set_end(bool value) { m_end = value; }
    }

    /// <summary>
    /// A level owns its chapters in file order.
    /// </summary>
    public class mj_tutorial_info_level_c : mj_tutorial_info_base_c
    {
        System.Collections.ArrayList m_chapter_cont = new System.Collections.ArrayList();

        public mj_tutorial_info_level_c()
        {
        }

        public override void startup(int order)
        {
            m_order = order;
        }

        public override void cleanup()
        {
        }

        //--------
        public System.Collections.ArrayList get_chapter_cont() { return m_chapter_cont; }
    }

    /// <summary>
    /// Dialogue triggers. load_action_data maps attribute strings to these values, and
    /// OnAction_TUTO_ANSWER adds an offset to MJTT_CON_GOOD, so GOOD through GESTUREBAD must stay
    /// together and in order.
    /// </summary>
    public enum MJ_TUTORIAL_CONDITION_TYPE
    {
        MJTT_CON_NONE = 0,

        MJTT_CON_INTRO,
        MJTT_CON_CHAPTER_INTRO,
        MJTT_CON_SCENE_INTRO,
        MJTT_CON_DORA, //도라 표지 드러난다.
        MJTT_CON_DRAW, //패을 먹다
        MJTT_CON_DRAW_ANI_END, //패을 먹다 - 드러낸 애니메이션 종료후 NEXT CUE
        MJTT_CON_DISCARD, //패을 버린다.
        MJTT_CON_SNATCH,
        MJTT_CON_KANLATE,
        MJTT_CON_RIICHIED,
        MJTT_CON_TSUMO, //자모 화료
        MJTT_CON_RON, //론 화료
        MJTT_CON_SCORE1,
        MJTT_CON_SCORE2,
        MJTT_CON_GOOD,
        MJTT_CON_GOOD1,
        MJTT_CON_GOOD2,
        MJTT_CON_GOOD3,
        MJTT_CON_BAD,
        MJTT_CON_BAD1,
        MJTT_CON_BAD2,
        MJTT_CON_BAD3,
        MJTT_CON_GESTUREBAD,
        MJTT_CON_GUKSTART,
        MJTT_CON_DICE,
        MJTT_CON_DEAL1,
        MJTT_CON_DEAL2,
        MJTT_CON_DEAL3,
        MJTT_CON_DEAL4,
        MJTT_CON_SCENE_OUTRO,
        MJTT_CON_CHAPTER_OUTRO,
        MJTT_CON_OUTRO,
        MJTT_CON_INDECLARE_SKIP,
        MJTT_CON_INDECLARE_PASS,
        MJTT_CON_MAX
    }

    /// <summary>
    /// Kinds of teacher step read from a step's action_type attribute.
    /// </summary>
    public enum MJ_TUTORIAL_TEACHER_ACTION_TYPE
    {
        MJTT_TA_NONE = 0,

        MJTT_TA_APPEARANCE, //등장하다.
        MJTT_TA_LEAVING, //퇴장하다.
        MJTT_TA_TALKSTART, //말하다.
        MJTT_TA_TALKEND, //말해가 끝나다.
        MJTT_TA_NEWCONTENTS, //새로운 말하다.
        MJTT_TA_ADDCONTENTS, //앞말에 추가하다.
        MJTT_TA_QUIZ,

        MJTT_TA_TALK_BRANCH_START,
        MJTT_TA_TALK_BRANCH_END,
        MJTT_T_MAX
    }

    public enum MJ_TUTORIAL_TEACHER_EXPRESSTION_TYPE
    {
        MJTT_LET_NORMAL = 0,

        MJTT_LET_GOOD,
        MJTT_LET_BAD,
        MJTT_LET_MAX
    }
    public enum MJ_TUTORIAL_TEXTCOLOR_TYPE
    {
        MJTT_TC_NORMAL = 0,
        MJTT_TC_RED,
        MJTT_TC_BLUE,
        MJTT_TC_MAX
    }

    /// <summary>
    /// How a step's text balloon content is read; only TEXT gets the %username substitution at load
    /// time.
    /// </summary>
    public enum MJ_TUTORIAL_TEXTBALLOON_CONTENT_TYPE
    {
        MJTT_TBC_NONE = 0,
        MJTT_TBC_TEXT,
        MJTT_TBC_IMAGE,
        MJTT_TBC_USERNAME,
        MJTT_TBC_MAX
    }
    public enum MJ_TUTORIAL_TEACHER_TYPE
    {
        MJTT_LTT_MAYRING = 0,
        MJTT_LTT_MAYHWA,
        MJTT_LTT_MAYSING,
        MJTT_LTT_MAX
    }
    /// <summary>
    /// Tutorial cursor and state. Indexes of -1 mean nothing is selected, and the cleanup calls
    /// cascade from level down to chapter, scene and cut. Pause, answer timing, auto mode and
    /// gesture flags live here next to the current condition.
    /// </summary>
    public class mj_tutorial_base_c : mj_tutorial_info_base_c
    {
        bool m_pause;
        bool m_answer_timing;
        bool m_auto_mystudent;
        bool m_gesture;
        MJ_TUTORIAL_CONDITION_TYPE m_condition;
        sbyte m_condition_player;
        int m_condition_kandraw_num;
        int m_index_level;
        int m_index_chapter;
        int m_index_scene;
        int m_index_cut_normal;
        int m_index_cut_answer;      
        int m_scene_clear_count;

        System.Collections.ArrayList m_level_cont = new System.Collections.ArrayList();

        /// <summary>
        /// act_check_point acts only on THREE_SIZE (1); other values do nothing.
        /// </summary>
        enum CHECK_POINT
        {
            DEFALUT = 0,

            THREE_SIZE,
        }

        public mj_tutorial_base_c()
        {
            m_condition = CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_NONE;
            m_condition_kandraw_num = 0;
            m_scene_clear_count = 0;
            m_condition_player = -1;
            m_index_level = -1;
            m_index_chapter = -1;
            m_index_scene = -1;
            m_index_cut_normal = -1;
            m_index_cut_answer = -1;
            m_pause = false;
            m_answer_timing = false;
            m_auto_mystudent = false;
            m_gesture = false;
        }
        public override void startup(int order)
        {
           
        }

        /// <summary>
        /// Cleaning up the tutorial clears the level and every index below it.
        /// </summary>
        public override void cleanup()
        {
            cleanup_level();
            m_index_level = -1;
        }

        /// <summary>
        /// Clears the chapter and everything below it before selecting the level.
        /// </summary>
        public void startup_level(int level)
        {
            cleanup_level();

            m_index_level = level;
        }
        public void cleanup_level()
        {
            cleanup_chapter();
           
            m_index_chapter = -1;
        }

        /// <summary>
        /// The previous chapter's scene state is cleared first. The end flag is reset so a replayed
        /// chapter's cuts can load again.
        /// </summary>
        public void startup_chapter(int chapter)
        {
            cleanup_chapter();

            m_index_chapter = chapter;

            get_curr_chapter().set_end(false);
        }
        /// <summary>
        /// Resetting the clear count is what makes the progress checks in check_clear and scoring
        /// start over for each chapter.
        /// </summary>
        public void cleanup_chapter()
        {
            cleanup_scene();
            m_index_scene = -1;
            m_scene_clear_count = 0;
        }

        public void startup_scene(int scene)
        {
            cleanup_scene();

            m_index_scene = scene;           
        }
        /// <summary>
        /// The scene index is kept here; only cleanup_chapter resets it.
        /// </summary>
        public void cleanup_scene()
        {
            cleanup_cut();

            m_answer_timing = false;
            m_auto_mystudent = false;
        }

        /// <summary>
        /// The answer index goes back to -1 while the normal index is set to the given cut.
        /// </summary>
        public void startup_cut(int cut)
        {
            cleanup_cut();
            
            m_index_cut_normal = cut;
        }
        public void cleanup_cut()
        {
            m_index_cut_normal = -1;
            m_index_cut_answer = -1;
        }

        /// <summary>
        /// The base versions load nothing and find nothing; logic_tutorial_jp_c overrides them.
        /// </summary>
        public virtual bool load_data()
        {
            return false;
        }

        public virtual System.Collections.ArrayList get_curr_action_desc_cont()
        {
            return null;
        }

        public virtual bool is_no_chapter_cleared(int idx_level)
        {
            return false;
        }

        public virtual mj_tutorial_info_level_c get_curr_level()
        {
            return null;
        }
        public virtual mj_tutorial_info_chapter_c get_curr_chapter()
        {
            return null;
        }
        public virtual mj_tutorial_info_scene_c get_curr_scene()
        {
            return null;
        }
        public virtual void check_clear()
        {

        }
       
        public System.Collections.ArrayList get_level_cont() { return m_level_cont; }


        public void set_pause(bool value) { m_pause = value; }
        public bool get_pause() { return m_pause; }


        public void set_answer_timing(bool value) { m_answer_timing = value; }
        public bool get_answer_timing() { return m_answer_timing; }


        public void set_auto_mystudent(bool value) { m_auto_mystudent = value; }
        public bool get_auto_mystudent() { return m_auto_mystudent; }

        public void set_gesture(bool value) { m_gesture = value; }
        public bool get_gesture() { return m_gesture; }

        public void set_condition(MJ_TUTORIAL_CONDITION_TYPE value) { m_condition = value; }
        public MJ_TUTORIAL_CONDITION_TYPE get_condition() { return m_condition; }

        public void set_condition_player(sbyte value) { m_condition_player = value; }
        public sbyte get_condition_player() { return m_condition_player; }

        public void set_condition_kandraw_num(int value) { m_condition_kandraw_num = value; }
        public int get_condition_kandraw_num() { return m_condition_kandraw_num; }

        public void set_index_level(int value) { m_index_level = value; }
        public int get_index_level() { return m_index_level; }


        public void set_index_chapter(int value) { m_index_chapter = value; }
        public int get_index_chapter() { return m_index_chapter; }

        public void set_index_scene(int value) { m_index_scene = value; }
        public int get_index_scene() { return m_index_scene; }
        public void next_index_scene() { m_index_scene++; }

        public void set_index_cut_normal(int value) { m_index_cut_normal = value; }
        public int get_index_cut_normal() { return m_index_cut_normal; }
        public void next_index_cut_normal() { m_index_cut_normal++; }


        public void set_index_cut_answer(int value) { m_index_cut_answer = value; }
        public int get_index_cut_answer() { return m_index_cut_answer; }
        public void next_index_cut_answer() { m_index_cut_answer++; }

        public void set_scene_clear_count(int value) { m_scene_clear_count = value; }
        public int get_scene_clear_count() { return m_scene_clear_count; }

        /// <summary>
        /// Converts a step's check_point number to CHECK_POINT. Only THREE_SIZE triggers a title
        /// call; other numbers are ignored.
        /// </summary>
        public void act_check_point(int point_idx)
        {
            CHECK_POINT check_point = (CHECK_POINT)point_idx;

            switch (check_point)
            {
                case CHECK_POINT.THREE_SIZE:
                    {
                        CSingleTitleManager.Set(98);                        
                    }
                   break;                                
            }

        }

    }
    /// <summary>
    /// Tutorial logic: XML loading, the current-node lookup, selection of cut dialogue, and saving
    /// chapter clear state as a bit mask.
    /// </summary>
    public class logic_tutorial_jp_c : mj_tutorial_base_c
    {
        public logic_tutorial_jp_c()
        {
            

        }
        /// <summary>
        /// Packs the current level's cleared chapters into a mask with bit i for chapter i and
        /// stores it in settings. If chapters 0 and 2 are cleared, the mask is 1 + 4 = 5. A title
        /// call follows when any chapter is cleared and another when all are; an empty chapter list
        /// counts as all cleared.
        /// </summary>
        public void SaveClearChapter()
        {
            bool isAnyCleared = false;
            bool isAllCleared = true;

            System.Collections.ArrayList chapterList = get_curr_level().get_chapter_cont();

            uint chapterdata = 0;
            for (int i = 0; i < chapterList.Count; i++)
            {
                if (((mj_tutorial_info_chapter_c)chapterList[i]).get_cleared() == true)
                {
                    // data combine
                    chapterdata += (uint)Math.Pow(2, i);

                    isAnyCleared = true;
                }
                else
                {
                    isAllCleared = false;
                }
            }

            m_scpGame.m_scpGlobal.m_scpSetting.SetCompleteChapter(chapterdata);

            if (isAnyCleared)
            {
                CSingleTitleManager.Set(97);
            }

            if (isAllCleared)
            {
                CSingleTitleManager.Set(96);
            }
        }
        /// <summary>
        /// checkChapter is one-based: chapter 3 tests bit value 4, so a mask of 5 gives true. With
        /// 0, Math.Pow gives 0.5, which casts to 0, so the result is false.
        /// </summary>
        public static bool IsCleared(uint CompleteChapterData, int checkChapter)
        {            
             return ((CompleteChapterData & (uint)Math.Pow(2, checkChapter - 1)) == 0) ? false : true;            
        }
        public void LoadClearChapter()
        {
            System.Collections.ArrayList chapterList = get_curr_level().get_chapter_cont();

            uint chapterdata = m_scpGame.m_scpGlobal.m_scpSetting.GetCompleteChapter();
            for (int i = 0; i < chapterList.Count; i++)
            {
                // i + 1 turns the zero-based list position into IsCleared's one-based chapter
                // number.
                bool clearInfo = IsCleared(chapterdata, (i + 1));
                ((mj_tutorial_info_chapter_c)chapterList[i]).set_cleared(clearInfo);
            }
        }
        /// <summary>
        /// Returns the step list for the current condition, or an empty list when the tutorial is
        /// not paused. Intros and outros read the level, chapter or scene. Game events read the
        /// current normal cut, and answers read the current answer cut. When nothing is found, the
        /// cut index moves back one, which undoes the step on_tuto_load_cut made.
        /// </summary>
        public override System.Collections.ArrayList get_curr_action_desc_cont()
        {
            System.Collections.ArrayList action_cont = new System.Collections.ArrayList();

            if (get_pause() == false)
            {
                return action_cont;
            }

            // The requested sex is always male here, so step lists marked female never match.
            CTutorial.MJ_SEX_TYPE sex = CTutorial.MJ_SEX_TYPE.MJ_SEX_MALE;

            switch (get_condition())
            {
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_INTRO:
                    {
                        mj_tutorial_info_level_c level_info = get_curr_level();

                        if (level_info != null)
                        {
                            action_cont = level_info.get_action_desc_cont(get_condition(), sex, -1, 0);
                        }
                    }
                    break;
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_CHAPTER_INTRO:
                    {
                        mj_tutorial_info_chapter_c chapter_info = get_curr_chapter();
                        if (chapter_info != null)
                        {                            
                            action_cont = chapter_info.get_action_desc_cont(get_condition(), sex, -1, 0);
                        }
                    }
                    break;
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCENE_INTRO:
                    {
                        mj_tutorial_info_scene_c scene_info = get_curr_scene();
                        if (scene_info != null)
                        {
                            action_cont = scene_info.get_action_desc_cont(get_condition(), sex, -1, 0);
                        }
                    }
                    break;

                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DORA:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DRAW:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DRAW_ANI_END:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DISCARD:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SNATCH:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_KANLATE:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_RIICHIED:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_TSUMO:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_RON:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCORE1:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCORE2:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GUKSTART:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DICE:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL1:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL2:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL3:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL4:
                    {
                        // Game events that arrive during answer timing get no dialogue, and the
                        // cut index is left untouched.
                        if (get_answer_timing())
                        {
                            return action_cont;
                        }
                        mj_tutorial_info_scene_c scene_info = get_curr_scene();
                        if (scene_info == null)
                        {
                            break;
                        }

                        System.Collections.ArrayList cut_cont = scene_info.get_cut_normal_cont();
                        if (cut_cont.Count > 0 && get_index_cut_normal() < cut_cont.Count)
                        {
                            switch (get_condition())
                            {
                                // Only the draw conditions also match on the kan-draw number; all
                                // other game events ask for 0.
                                case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DRAW:
                                case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DRAW_ANI_END:
                                    {
                                        action_cont = ((mj_tutorial_info_cut_c)cut_cont[get_index_cut_normal()]).get_action_desc_cont(get_condition(), sex, get_condition_player(),get_condition_kandraw_num());
                                    }
                                    break;
                                default:
                                    {
                                        action_cont = ((mj_tutorial_info_cut_c)cut_cont[get_index_cut_normal()]).get_action_desc_cont(get_condition(), sex, get_condition_player(),0);
                                    }
                                    break;
                            }
                        }
                    }
                    break;

                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GOOD:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GOOD1:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GOOD2:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GOOD3:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_BAD:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_BAD1:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_BAD2:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_BAD3:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GESTUREBAD:
                    {
                        // Answer conditions give dialogue only during answer timing.
                        if (get_answer_timing() == false)
                        {
                            return action_cont;
                        }
                                                
                        System.Collections.ArrayList cut_cont = get_curr_scene().get_cut_answer_cont();
                        if (cut_cont.Count > 0 && get_index_cut_answer() < cut_cont.Count)
                        {
                            action_cont = ((mj_tutorial_info_cut_c)cut_cont[get_index_cut_answer()]).get_action_desc_cont(get_condition(), sex, -1, 0);
                        }
                    }
                    break;

                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCENE_OUTRO:
                    {
                        mj_tutorial_info_scene_c scene_info = get_curr_scene();
                        if (scene_info != null)
                        {
                            action_cont = scene_info.get_action_desc_cont(get_condition(), sex, -1, 0);
                        }
                    }
                    break;
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_CHAPTER_OUTRO:
                    {
                        mj_tutorial_info_chapter_c chapter_info = get_curr_chapter();
                        if (chapter_info != null)
                        {
                            action_cont = chapter_info.get_action_desc_cont(get_condition(), sex, -1, 0);
                        }
                    }
                    break;
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_OUTRO:
                    {
                        mj_tutorial_info_level_c level_info = get_curr_level();

                        if (level_info != null)
                        {                            
                            action_cont = level_info.get_action_desc_cont(get_condition(), sex, -1, 0);
                        }
                    }
                    break;
            }

            // For example, if the normal index was 2 and on_tuto_load_cut moved it to 3, finding
            // no steps puts it back to 2 for the next trigger.
            if (action_cont == null || action_cont.Count == 0)
            {
                switch (get_condition())
                {
                    case MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DORA:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DRAW:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DRAW_ANI_END:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DISCARD:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SNATCH:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_KANLATE:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_RIICHIED:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_TSUMO:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_RON:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCORE1:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCORE2:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GUKSTART:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DICE:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL1:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL2:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL3:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL4:
                        {
                            if (!get_answer_timing())
                            {
                                set_index_cut_normal(get_index_cut_normal() - 1);
                            }
                        }
                        break;

                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GOOD:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GOOD1:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GOOD2:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GOOD3:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_BAD:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_BAD1:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_BAD2:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_BAD3:
                    case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GESTUREBAD:
                        {
                            if (get_answer_timing())
                            {
                                set_index_cut_answer(get_index_cut_answer() - 1);
                            }
                        }
                        break;
                }
            }

            return action_cont;
        }

        /// <summary>
        /// True only when the level index is valid and none of its chapters is cleared; a level
        /// without chapters also returns true. An empty level list or an index past the end returns
        /// false.
        /// </summary>
        public override bool is_no_chapter_cleared(int idx_level)
        {
            if (get_level_cont().Count == 0 || idx_level >= get_level_cont().Count)
            {
                return false;
            }
            System.Collections.ArrayList level_info_cont = get_level_cont();
            System.Collections.ArrayList chapter_info_cont = ((mj_tutorial_info_level_c)level_info_cont[idx_level]).get_chapter_cont();


            for (int i = 0; i < chapter_info_cont.Count; i++)
            {
                if (((mj_tutorial_info_chapter_c)chapter_info_cont[i]).get_cleared() == true)
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Returns null for index -1 or an index past the end; get_curr_chapter and get_curr_scene
        /// chain on this the same way.
        /// </summary>
        public override mj_tutorial_info_level_c get_curr_level()
        {
            if (get_index_level() == -1 || get_index_level() >= get_level_cont().Count)
            {
                return null;
            }

            return (mj_tutorial_info_level_c)get_level_cont()[get_index_level()];
        }

        public override mj_tutorial_info_chapter_c get_curr_chapter()
        {
            mj_tutorial_info_level_c level_info = get_curr_level();
            if (level_info == null)
            {
                return null;
            }

            if (get_index_chapter() == -1 || get_index_chapter() >= level_info.get_chapter_cont().Count)
            {
                return null;
            }

            return (mj_tutorial_info_chapter_c)level_info.get_chapter_cont()[get_index_chapter()];
        }

        public override mj_tutorial_info_scene_c get_curr_scene()
        {
            mj_tutorial_info_chapter_c chapter_info = get_curr_chapter();
            if (chapter_info == null)
            {
                return null;
            }

            if (get_index_scene() == -1 || get_index_scene() >= chapter_info.get_scene_cont().Count)
            {
                return null;
            }

            return (mj_tutorial_info_scene_c)chapter_info.get_scene_cont()[get_index_scene()];
        }
        /// <summary>
        /// Decides whether the scene just finished. Score, deal, round-start, dice, dora, intro and
        /// outro conditions are skipped. For the rest, the scene counts as done when both cut
        /// indexes are on their last cut or their lists are empty. Then the clear count rises and
        /// either a scene cleanup or a chapter cleanup is requested.
        /// </summary>
        public override void check_clear()
        {
            switch (get_condition())
            {
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCORE1:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCORE2:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GUKSTART:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DICE:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL1:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL2:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL3:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL4:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCENE_OUTRO:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_CHAPTER_OUTRO:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_OUTRO:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_NONE:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_INTRO:
                case CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DORA:
                    {
                    }
                    break;
                default:
                    {
                        mj_tutorial_info_scene_c scene_info = get_curr_scene();
                        if (scene_info != null)
                        {
                            bool cleared_node1 = false;
                            bool cleared_node2 = false;

                            if (scene_info.get_cut_answer_cont().Count == 0)
                            {
                                cleared_node1 = true;
                            }
                            else
                            {
                                // With 4 answer cuts, index 3 gives 3 + 1 >= 4, so the answer side
                                // is done.
                                if (get_index_cut_answer() + 1 >= scene_info.get_cut_answer_cont().Count)
                                {
                                    cleared_node1 = true;
                                }
                            }

                            if (scene_info.get_cut_normal_cont().Count == 0)
                            {
                                cleared_node2 = true;
                            }
                            else
                            {
                                if (get_index_cut_normal() + 1 >= scene_info.get_cut_normal_cont().Count)
                                {
                                    cleared_node2 = true;
                                }
                            }

                            if (cleared_node1 && cleared_node2)
                            {
                                set_scene_clear_count(get_scene_clear_count() + 1);
                                mj_tutorial_info_chapter_c chapter_info = get_curr_chapter();
                                if (chapter_info != null && !chapter_info.get_end())
                                {

                                    // Unlike the scoring path, the count has already been raised
                                    // here; with 2 scenes, a count of 2 ends the chapter.
                                    if (get_scene_clear_count() >= chapter_info.get_scene_cont().Count)
                                    {
                                        chapter_info.set_cleared(true);
                                        chapter_info.set_end(true);
                                        SaveClearChapter();
                                        m_scpGame.SendPacketTutorial(CPacket.MJ_COMMAND.MJCMD_TUTO_CHAPTER_CLEANUP, CPacket.mj_packet_base_c.CMDTYPE.CT_REQ);
                                    }
                                    else
                                    {
                                        m_scpGame.SendPacketTutorial(CPacket.MJ_COMMAND.MJCMD_TUTO_SCENE_CLEANUP, CPacket.mj_packet_base_c.CMDTYPE.CT_REQ);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A chapter with no scenes is cleared and ended straight from its
                            // chapter intro.
                            mj_tutorial_info_chapter_c chapter_info = get_curr_chapter();
                            if (chapter_info != null && chapter_info.get_scene_cont().Count == 0 && !chapter_info.get_end() && get_condition() == CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_CHAPTER_INTRO)
                            {
                                chapter_info.set_cleared(true);
                                chapter_info.set_end(true);
                                SaveClearChapter();
                                m_scpGame.SendPacketTutorial(CPacket.MJ_COMMAND.MJCMD_TUTO_CHAPTER_CLEANUP, CPacket.mj_packet_base_c.CMDTYPE.CT_REQ);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads the per-language tutorialDialog XML and loads each top-level tutorial node. Levels
        /// are appended to the existing list, which is not cleared here. Any exception is logged
        /// and returns false.
        /// </summary>
        public override bool load_data()
        {
            try
            {
                MiniXml xml = CResourceManager.Instance.GetXmlDocument("Xml/" + m_scpGame.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/", "tutorialDialog");

                for (MiniXml.Node lectureNode = xml.FirstChild; lectureNode != null; lectureNode = lectureNode.NextSibling)
                {
                    string strName = lectureNode.Name;
                    if (String.Compare(strName, "tutorial") == 0)
                    {                        
                        load_tutorial_data(lectureNode);
                    }
                }
            }
            catch (Exception ex)
            {
                CUtil.LogError("Fail Load tileset Xml : " + ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each level node is added only if it held some content.
        /// </summary>
        public void load_tutorial_data(MiniXml.Node tutoNode)
        {
            for (MiniXml.Node levelNode = tutoNode.FirstChild; levelNode != null; levelNode = levelNode.NextSibling)
            {
                string strName = levelNode.Name;
                if (String.Compare(strName, "level") == 0)
                {
                    mj_tutorial_info_level_c node_info = new mj_tutorial_info_level_c();
                    if (load_level_data(levelNode, ref node_info))
                    {
                        get_level_cont().Add(node_info);
                    }
                }             
            }
        }
        /// <summary>
        /// Collects the level's own action lists and its chapters. It returns true only when at
        /// least one was kept, so an empty level is dropped and later levels move down one index.
        /// </summary>
        public bool load_level_data(MiniXml.Node levelNode, ref mj_tutorial_info_level_c level_info)
        {
            bool isContent = false;
            for (MiniXml.Node mainNode = levelNode.FirstChild; mainNode != null; mainNode = mainNode.NextSibling)
            {
                string strName = mainNode.Name;
                if (String.Compare(strName, "action") == 0)
                {
                    System.Collections.ArrayList action_cont = new System.Collections.ArrayList();                    
                    load_action_data(mainNode, ref action_cont);
                    if (action_cont.Count > 0)
                    {                        
                        level_info.get_action_cont().Add(action_cont);
                        isContent = true;
                    }
                }
                else if (String.Compare(strName, "chapter") == 0)
                {
                    mj_tutorial_info_chapter_c node_info = new mj_tutorial_info_chapter_c();
                    if (load_chapter_data(mainNode, ref node_info))
                    {
                        level_info.get_chapter_cont().Add(node_info);
                        isContent = true;
                    }
                }
            }
            return isContent;
        }

        /// <summary>
        /// Takes the first title attribute, then loads action lists and scenes; it reports content
        /// on the same terms as levels.
        /// </summary>
        public bool load_chapter_data(MiniXml.Node chapterNode, ref mj_tutorial_info_chapter_c chapter_info)
        {
            bool isContent = false;

            for (int attrIndex = 0; attrIndex < chapterNode.Attributes.Count; ++attrIndex)
            {
                string attName = chapterNode.Attributes[attrIndex].Name;
                if (String.Compare(attName, "title") == 0)
                {
                    string attValue = chapterNode.Attributes[attrIndex].Value.ToString();
                    chapter_info.m_title = attValue;
                    break;
                }
            }
            for (MiniXml.Node mainNode = chapterNode.FirstChild; mainNode != null; mainNode = mainNode.NextSibling)
            {
                string strName = mainNode.Name;
                if (String.Compare(strName, "action") == 0)
                {
                    System.Collections.ArrayList action_cont = new System.Collections.ArrayList();
                    load_action_data(mainNode, ref action_cont);
                    if (action_cont.Count > 0)
                    {
                        chapter_info.get_action_cont().Add(action_cont);
                        isContent = true;
                    }
                }
                else if (String.Compare(strName, "scene") == 0)
                {
                    mj_tutorial_info_scene_c node_info = new mj_tutorial_info_scene_c();
                    if (load_scene_data(mainNode, ref node_info))
                    {
                        chapter_info.get_scene_cont().Add(node_info);
                        isContent = true;
                    }
                }
            }
            return isContent;
        }

        /// <summary>
        /// Scene-level action lists hold intro and outro dialogue; normal and answer cuts go into
        /// their own lists in file order.
        /// </summary>
        public bool load_scene_data(MiniXml.Node sceneNode, ref mj_tutorial_info_scene_c scene_info)
        {
            bool isContent = false;
            for (MiniXml.Node mainNode = sceneNode.FirstChild; mainNode != null; mainNode = mainNode.NextSibling)
            {
                string strName = mainNode.Name;
                if (String.Compare(strName, "action") == 0)
                {                    
                    System.Collections.ArrayList action_cont = new System.Collections.ArrayList();                    
                    load_action_data(mainNode, ref action_cont);
                    if (action_cont.Count > 0)
                    {                        
                        scene_info.get_action_cont().Add(action_cont);
                        isContent = true;
                    }
                }
                else if (String.Compare(strName, "cut_normal") == 0)
                {
                    mj_tutorial_info_cut_c node_info = new mj_tutorial_info_cut_c();
                    if (load_cut_data(mainNode, ref node_info))
                    {
                        scene_info.get_cut_normal_cont().Add(node_info);
                        isContent = true;
                    }
                }
                else if (String.Compare(strName, "cut_answer") == 0)
                {
                    mj_tutorial_info_cut_c node_info = new mj_tutorial_info_cut_c();
                    if (load_cut_data(mainNode, ref node_info))
                    {
                        scene_info.get_cut_answer_cont().Add(node_info);
                        isContent = true;
                    }
                }
            }
            return isContent;
        }

        /// <summary>
        /// A cut counts only if at least one of its action nodes produced steps.
        /// </summary>
        public bool load_cut_data(MiniXml.Node cutNode, ref mj_tutorial_info_cut_c cut_info)
        {
            bool isContent = false;

            for (MiniXml.Node mainNode = cutNode.FirstChild; mainNode != null; mainNode = mainNode.NextSibling)
            {
                string strName = mainNode.Name;
                if (String.Compare(strName, "action") == 0)
                {
                    System.Collections.ArrayList action_cont = new System.Collections.ArrayList();                    
                    load_action_data(mainNode, ref action_cont);
                    if (action_cont.Count > 0)
                    {
                        cut_info.get_action_cont().Add(action_cont);
                        isContent = true;
                    }
                }
            }

            return isContent;
        }
        /// <summary>
        /// Turns one action node into a list of steps. The node's condition, player, sex and
        /// Kandraw_num attributes are read first. An unknown condition string leaves MJTT_CON_NONE.
        /// Each step child then becomes an action desc carrying those values plus its own
        /// attributes, and is appended in file order.
        /// </summary>
        public void load_action_data(MiniXml.Node actionNode, ref System.Collections.ArrayList action_cont)
        {           
            MJ_TUTORIAL_CONDITION_TYPE condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_NONE;

            int kandraw_num = 0;
            sbyte player = -1;
            MJ_SEX_TYPE sex = MJ_SEX_TYPE.MJ_SEX_NONE;

            for (int attrIndex = 0; attrIndex < actionNode.Attributes.Count; ++attrIndex)
            {
                string att_name = actionNode.Attributes[attrIndex].Name;
                if (String.Compare(att_name, "condition") == 0)
                {
                    string att_value = actionNode.Attributes[attrIndex].Value.ToString();
                    if (String.Compare(att_value, "intro") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_INTRO;
                    }
                    else if (String.Compare(att_value, "chapter_intro") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_CHAPTER_INTRO;
                    }
                    else if (String.Compare(att_value, "scene_intro") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCENE_INTRO;
                    }

                    else if (String.Compare(att_value, "dora") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DORA;
                    }
                    else if (String.Compare(att_value, "draw") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DRAW;
                    }
                    else if (String.Compare(att_value, "draw_ani_end") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DRAW_ANI_END;
                    }                    
                    else if (String.Compare(att_value, "discard") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DISCARD;
                    }
                    else if (String.Compare(att_value, "snatch") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SNATCH;
                    }
                    else if (String.Compare(att_value, "kanlate") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_KANLATE;
                    }
                    else if (String.Compare(att_value, "riichied") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_RIICHIED;
                    }
                    else if (String.Compare(att_value, "tsumo") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_TSUMO;
                    }
                    else if (String.Compare(att_value, "ron") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_RON;
                    }
                    else if (String.Compare(att_value, "score1") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCORE1;
                    }
                    else if (String.Compare(att_value, "score2") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCORE2;
                    }

                    else if (String.Compare(att_value, "good") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GOOD;
                    }
                    else if (String.Compare(att_value, "good1") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GOOD1;
                    }
                    else if (String.Compare(att_value, "good2") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GOOD2;
                    }
                    else if (String.Compare(att_value, "good3") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GOOD3;
                    }
                    else if (String.Compare(att_value, "bad") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_BAD;
                    }
                    else if (String.Compare(att_value, "bad1") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_BAD1;
                    }
                    else if (String.Compare(att_value, "bad2") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_BAD2;
                    }
                    else if (String.Compare(att_value, "bad3") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_BAD3;
                    }
                    else if (String.Compare(att_value, "gesture_bad") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GESTUREBAD;
                    }
                    else if (String.Compare(att_value, "gukstart") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_GUKSTART;
                    }
                    else if (String.Compare(att_value, "dice") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DICE;
                    }
                    else if (String.Compare(att_value, "deal1") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL1;
                    }
                    else if (String.Compare(att_value, "deal2") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL2;
                    }
                    else if (String.Compare(att_value, "deal3") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL3;
                    }
                    else if (String.Compare(att_value, "deal4") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL4;
                    }
                    else if (String.Compare(att_value, "scene_outro") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCENE_OUTRO;
                    }
                    else if (String.Compare(att_value, "chapter_outro") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_CHAPTER_OUTRO;
                    }
                    else if (String.Compare(att_value, "outro") == 0)
                    {
                        condition = MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_OUTRO;
                    }

                }
                if (String.Compare(att_name, "player") == 0)
                {
                    string att_value = actionNode.Attributes[attrIndex].Value.ToString();

                    // Seat values come from a fixed lead of 2: mine is 2, and right, across and
                    // left are 3, 4 and 5 passed through player_index_in_bound.
                    sbyte lead = 2;
                    if (String.Compare(att_value, "mine") == 0)
                    {
                        player = lead;
                    }
                    else if (String.Compare(att_value, "right") == 0)
                    {
                        player = m_scpGame.player_index_in_bound((sbyte)(lead + 1));
                    }
                    else if (String.Compare(att_value, "across") == 0)
                    {
                        player = m_scpGame.player_index_in_bound((sbyte)(lead + 2));
                    }
                    else if (String.Compare(att_value, "left") == 0)
                    {
                        player = m_scpGame.player_index_in_bound((sbyte)(lead + 3));
                    }

                }
                if (String.Compare(att_name, "sex") == 0)
                {
                    string att_value = actionNode.Attributes[attrIndex].Value.ToString();                    

                    if (String.Compare(att_value, "male") == 0)
                    {
                        sex = MJ_SEX_TYPE.MJ_SEX_MALE;
                    }
                    else if (String.Compare(att_value, "female") == 0)
                    {
                        sex = MJ_SEX_TYPE.MJ_SEX_FEMALE;
                    }

                }
                // String.Compare is case-sensitive, so only the exact spelling Kandraw_num is
                // read.
                if (String.Compare(att_name, "Kandraw_num") == 0)
                {
                    string att_value = actionNode.Attributes[attrIndex].Value.ToString();
                    kandraw_num = Convert.ToInt32(att_value);
                }
            }

            for (MiniXml.Node mainNode = actionNode.FirstChild; mainNode != null; mainNode = mainNode.NextSibling)
            {
                string strName = mainNode.Name;
                if (String.Compare(strName, "step") == 0)
                {
                    // The parameterless constructor is used, so every enum field starts at its 0
                    // value and every string at null. Fields whose attributes are missing keep
                    // those values, not the ones the int constructor sets.
                    mj_tutorial_action_desc_s action_info = new mj_tutorial_action_desc_s();                   
                  
                    action_info.condition_type = condition;                    
                    action_info.condition_sex = sex;                    
                    action_info.player = player;
                    action_info.kandraw_num = kandraw_num;

                    for (int attrIndex = 0; attrIndex < mainNode.Attributes.Count; ++attrIndex)
                    {
                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "action_type") == 0)
                        {
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();
                            if (String.Compare(attValue, "appearance") == 0)
                            {
                                action_info.action_type = MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_APPEARANCE;
                            }
                            else if (String.Compare(attValue, "leaving") == 0)
                            {
                                action_info.action_type = MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_LEAVING;
                            }
                            else if (String.Compare(attValue, "talk_start") == 0)
                            {
                                action_info.action_type = MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_TALKSTART;
                            }
                            else if (String.Compare(attValue, "talk_end") == 0)
                            {
                                action_info.action_type = MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_TALKEND;
                            }
                            else if (String.Compare(attValue, "new_talk") == 0)
                            {
                                action_info.action_type = MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_NEWCONTENTS;
                            }
                            else if (String.Compare(attValue, "add_talk") == 0)
                            {
                                action_info.action_type = MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_ADDCONTENTS;
                            }
                            else if (String.Compare(attValue, "quiz") == 0)
                            {
                                action_info.action_type = MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_QUIZ;
                            }
                            else if (String.Compare(attValue, "talk_branch_start") == 0)
                            {
                                action_info.action_type = MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_TALK_BRANCH_START;
                            }
                            else if (String.Compare(attValue, "talk_branch_end") == 0)
                            {
                                action_info.action_type = MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_TALK_BRANCH_END;
                            }
                        }
                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "goal") == 0)
                        {
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();
                            action_info.goal_list = attValue;                                                        
                        }
                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "gesture") == 0)
                        {
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();
                            // Only the exact text true switches gesture on; any other value leaves
                            // it false.
                            if (String.Compare(attValue, "true") == 0)
                            {
                                action_info.gesture = true;
                            }
                        }
                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "content_type") == 0)
                        {
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();
                            if (String.Compare(attValue, "text") == 0)
                            {
                                action_info.content_type = MJ_TUTORIAL_TEXTBALLOON_CONTENT_TYPE.MJTT_TBC_TEXT;
                            }
                            else if (String.Compare(attValue, "image") == 0)
                            {
                                action_info.content_type = MJ_TUTORIAL_TEXTBALLOON_CONTENT_TYPE.MJTT_TBC_IMAGE;
                            }
                            else if (String.Compare(attValue, "username") == 0)
                            {
                                action_info.content_type = MJ_TUTORIAL_TEXTBALLOON_CONTENT_TYPE.MJTT_TBC_USERNAME;
                            }
                        }
                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "text_color_type") == 0)
                        {
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();
                            if (String.Compare(attValue, "blue") == 0)
                            {
                                action_info.text_color_type = MJ_TUTORIAL_TEXTCOLOR_TYPE.MJTT_TC_BLUE;
                            }
                            else if (String.Compare(attValue, "red") == 0)
                            {
                                action_info.text_color_type = MJ_TUTORIAL_TEXTCOLOR_TYPE.MJTT_TC_RED;
                            }
                        }
                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "expresstion_type") == 0)
                        {
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();
                            if (String.Compare(attValue, "normal") == 0)
                            {
                                action_info.expresstion_type = MJ_TUTORIAL_TEACHER_EXPRESSTION_TYPE.MJTT_LET_NORMAL;
                            }
                            else if (String.Compare(attValue, "good") == 0)
                            {
                                action_info.expresstion_type = MJ_TUTORIAL_TEACHER_EXPRESSTION_TYPE.MJTT_LET_GOOD;
                            }
                            else if (String.Compare(attValue, "bad") == 0)
                            {
                                action_info.expresstion_type = MJ_TUTORIAL_TEACHER_EXPRESSTION_TYPE.MJTT_LET_BAD;
                            }
                        }
                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "teacher_type") == 0)
                        {
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();
                            if (String.Compare(attValue, "mayring") == 0)
                            {
                                action_info.teacher_type = MJ_TUTORIAL_TEACHER_TYPE.MJTT_LTT_MAYRING;
                            }
                            else if (String.Compare(attValue, "mayhwa") == 0)
                            {
                                action_info.teacher_type = MJ_TUTORIAL_TEACHER_TYPE.MJTT_LTT_MAYHWA;
                            }
                            else if (String.Compare(attValue, "maysing") == 0)
                            {
                                action_info.teacher_type = MJ_TUTORIAL_TEACHER_TYPE.MJTT_LTT_MAYSING;
                            }
                        }
                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "explain_image") == 0)
                        {
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();
                            action_info.explain_image = attValue;
                        }
                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "indicated_tiles") == 0)
                        {
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();
                            action_info.indicated_tiles = attValue;
                        }
                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "na_convert") == 0)
                        {                            
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();
                            if (String.Compare(attValue, "true") == 0)
                            {
                                action_info.na_convert = true;
                            }
                        }
                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "auto_mystudent") == 0)
                        {                            
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();
                            if (String.Compare(attValue, "true") == 0)
                            {
                                action_info.auto_mystudent = true;
                            }
                        }
                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "ax") == 0)
                        {                            
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();
                            action_info.arrow_x = Convert.ToInt32(attValue);
                        }
                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "ay") == 0)
                        {
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();
                            action_info.arrow_y = Convert.ToInt32(attValue);
                        }

                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "quiz_type") == 0)
                        {                           
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();

                            if (String.Compare(attValue, "4choice") == 0)
                            {
                                action_info.quiz_type = CUiTutoQuiz.QUIZ_TYPE.QT_4CHOICE;
                            }
                            else if (String.Compare(attValue, "allpae") == 0)
                            {
                                action_info.quiz_type = CUiTutoQuiz.QUIZ_TYPE.QT_ALLPAE;
                            }
                            else if (String.Compare(attValue, "4choicevertical") == 0)
                            {
                                action_info.quiz_type = CUiTutoQuiz.QUIZ_TYPE.QT_4CHOICEVERTICAL;
                            }
                            else if (String.Compare(attValue, "gameinfo") == 0)
                            {
                                action_info.quiz_type = CUiTutoQuiz.QUIZ_TYPE.QT_GAMEINFO;
                            }
                        }

                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "quiz_index") == 0)
                        {                            
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();
                            action_info.quiz_index = Convert.ToInt32(attValue);
                        }                        

                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "quiz_category") == 0)
                        {                            
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();
                            action_info.quiz_category = Convert.ToSByte(attValue);
                        }

                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "branch_count") == 0)
                        {
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();
                            action_info.branch_count = Convert.ToInt32(attValue);
                        }

                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "branch_index") == 0)
                        {
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();
                            action_info.branch_index = Convert.ToInt32(attValue);
                        }

                        if (String.Compare(mainNode.Attributes[attrIndex].Name, "check_point") == 0)
                        {
                            string attValue = mainNode.Attributes[attrIndex].Value.ToString();
                            action_info.check_point = Convert.ToInt32(attValue);
                        }
                    }

                    // An empty body leaves content null instead of an empty string.
                    string content = mainNode.InnerText;

                    if (content.Length > 0)
                    {
                        // In text content, %username is replaced with the name of the player at
                        // index 2 as it stands at load time.
                        if (action_info.content_type == CTutorial.MJ_TUTORIAL_TEXTBALLOON_CONTENT_TYPE.MJTT_TBC_TEXT)
                        {
                            sbyte lead = 2;

                            CPlayer player_lead = m_scpGame.get_player(lead);
                            content = content.Replace("%username", player_lead.strName);
                        }
                        action_info.content = content;
                    }
                    // Steps keep document order, which is the order the action step counter walks.
                    action_cont.Add(action_info);
                }
            }
        }
    }
}
#endregion CTutorial
