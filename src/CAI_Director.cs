/*
 * Drives one computer-controlled or assisted mahjong seat: each update call either picks an action
 * for the current game state or, when an action is already queued, counts down its delay and sends
 * it through the player. Choices come from a list of strategy AIs that each grade a candidate
 * action, and the highest grade wins. Only one action is queued at a time, in m_declare. The queue
 * is cleared when sent, on init and on a USER_CONTROL change. In user-control mode the code only
 * auto-passes when the player has no call to make.
 */
using System.Collections;
using UnityEngine;

public class CAI_Director
{
    /// <summary>
    /// When set, a drawn tile is discarded as is, every discard or kan is passed, and every decide
    /// method returns false.
    /// </summary>
    public bool m_noAI;
    /// <summary>
    /// Makes a non-riichi draw discard the drawn tile instead of asking the AIs.
    /// </summary>
    public bool m_tsumoGiri;
    /// <summary>
    /// Makes decideChi, decidePon and all three kan decisions return false.
    /// </summary>
    public bool m_meldProhibit;
    /// <summary>
    /// Blocks both tsumo (declareAgari) and ron.
    /// </summary>
    public bool m_agariProhibit;
    public bool m_riichiProhibit;

    /// <summary>
    /// When true, process_declare sends each queued action on its first call. The constructor
    /// clears it outside the editor, so delays only apply in builds.
    /// </summary>
    public bool m_delayZero = true;

    private CGame m_scpGame;
    private CPlayer m_scpPlayer;
    /// <summary>
    /// Strategy AIs, consulted in list order. Order matters because ties go to the earlier entry.
    /// m_Default_AI is always the last entry.
    /// </summary>
    private ArrayList m_AI_cont = new ArrayList();
    private int m_AIlevel = 3;
    private bool m_userControl;
    /// <summary>
    /// The single pending action. As a struct held in a plain field, its start and init calls
    /// change this field in place.
    /// </summary>
    private lb_declare_s m_declare;
    /// <summary>
    /// Whichever AI change_ai last applied; after a decide method it is that decision's winner.
    /// </summary>
    private CAI_Base m_selectAI;
    private CAI_Base m_Default_AI;

    public CAI_Director(CPlayer player)
    {
        // Outside the editor, every debug flag is forced off whatever was set on the fields.
        if (!Application.isEditor)
        {
            m_noAI = false;
            m_tsumoGiri = false;
            m_meldProhibit = false;
            m_agariProhibit = false;
            m_riichiProhibit = false;

            m_delayZero = false;
        }

        GameObject game_obj = GameObject.Find("Game");
        m_scpGame = (CGame)game_obj.GetComponent(typeof(CGame));

        m_scpPlayer = player;

        // start must run before any init, because init clears declareData, which would still be
        // null.
        m_declare.start();

        set_AI(false);

        init();
    }

    public bool USER_CONTROL
    {
        get { return m_userControl; }
        set
        {
            // Switching control drops any action queued under the previous mode, so it is never
            // sent.
            resetDeclare();

            m_userControl = value;
        }
    }

    public int AI_level
    {
        get { return m_AIlevel; }
        set { m_AIlevel = value; }
    }

    private void change_ai(CAI_Base ai)
    {
        // On null the previous selection is kept, and only an error is logged.
        if (ai == null)
        {
            CUtil.LogError("ai is null");
            return;
        }

        m_selectAI = ai;

        // The level is pushed on every selection, so a change to AI_level reaches each AI the next
        // time it is consulted.
        m_selectAI.set_ai_level(AI_level);
    }

    public void set_AI(bool enableMinimunAI)
    {
        // Cleared first so repeated calls replace the set rather than append to it.
        m_AI_cont.Clear();

        if (enableMinimunAI)
        {
            // With the minimal set, this is the only AI, so decide9T9T always returns false
            // because no CAI_Kokushimusou is present.
            m_Default_AI = new CAI_Mini();
            m_AI_cont.Add(m_Default_AI);
        }
        else
        {
            m_AI_cont.Add(new CAI_Chuurenpootoo());
            m_AI_cont.Add(new CAI_Kokushimusou());
            m_AI_cont.Add(new CAI_Honroutou());
            m_AI_cont.Add(new CAI_Chanta());
            m_AI_cont.Add(new CAI_Honiisoo());
            m_AI_cont.Add(new CAI_Sanshokudoujun());
            m_AI_cont.Add(new CAI_Toitoihou());
            m_AI_cont.Add(new CAI_Tanyao());
            m_AI_cont.Add(new CAI_Yakuhai());
            m_AI_cont.Add(new CAI_Riichi());

            m_Default_AI = new CAI_Default();
            m_AI_cont.Add(m_Default_AI);
        }
    }

    public void init()
    {
        m_declare.init();

        m_selectAI = null;
    }

    public void resetDeclare()
    {
        m_declare.init();
    }

    public void update()
    {
        // MJPD_NONE means nothing is queued yet, so this call decides; otherwise it only advances
        // the pending action.
        if (m_declare.declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE)
        {
            if (m_userControl)
            {
                var yaku = m_scpPlayer.get_yaku();
                var player =
                    m_scpGame.get_player(m_scpGame.GetPlayerTurn());

                switch (m_scpGame.get_state())
                {
                    case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DISCARDED:
                        // Auto-passes only when no call exists. Chi counts only when the discarder
                        // sits at MJP_LEFT relative to this seat, matching the chi rule in
                        // onDiscarded. When a call exists, nothing is queued and the user acts.
                        if (!yaku.enable_ron() &&
                            !yaku.enable_kan() &&
                            !yaku.enable_pon() &&
                            !(yaku.enable_chi() &&
                              GlobalDefines.GetPlayerPositionFromWind(
                                  (GlobalDefines.MJ_WIND)
                                  m_scpPlayer.get_player_index(),
                                  (GlobalDefines.MJ_WIND)
                                  player.get_player_index()) ==
                              GlobalDefines.MJ_POSITION.MJP_LEFT))
                        {
                            declareNone(false);
                        }

                        break;
                    case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_KANED:
                        // After a kan, ron is the only call considered here.
                        if (!yaku.enable_ron())
                        {
                            declareNone(false);
                        }

                        break;
                }
            }
            else
            {
                switch (m_scpGame.get_state())
                {
                    case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DRAWED:
                        onDrawed();
                        break;
                    case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_KANED:
                        onKaned();
                        break;
                    case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DISCARDED:
                        onDiscarded();
                        break;
                    case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_SNATCHED:
                        onSnatched();
                        break;
                    default:
                        CUtil.LogWarning("invalid state : " +
                                        m_scpGame.get_state());
                        // Unknown states turn off input and queue nothing, so the next update
                        // checks the state again.
                        m_scpPlayer.SetEnableInput(false);
                        break;
                }
            }
        }
        else
        {
            process_declare();
        }
    }

    private void process_declare()
    {
        // Counts the queued delay down by frame time. For example, 1 second at about 0.016 s per
        // frame is sent after roughly 63 calls.
        m_declare.delay_time -= Time.deltaTime;

        if (m_delayZero)
        {
            m_declare.delay_time = 0;
        }

        if (m_declare.delay_time <= 0)
        {
            // Each case reads declareData[0] as the same type that the matching declare method
            // added: short for riichi and discard, ArrayList for chi, pon and closed kan,
            // MJ_TILE_TYPE for late kan, and bool for pass.
            CUtil.LogDetail("AI declare : " + m_declare.declare);

            switch (m_declare.declare)
            {
                case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_AGARI:
                    m_scpPlayer.send_declare_agari();
                    break;
                case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RON:
                    m_scpPlayer.send_declare_ron();
                    break;
                case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RIICHI:
                    m_scpPlayer.send_declare_riichi((short)
                        m_declare.declareData[0]);
                    break;
                case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_9TILE9TYPE:
                    m_scpPlayer.send_declare_9tile9type();
                    break;
                case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI:
                    m_scpPlayer.send_declare_chi((ArrayList)
                        m_declare.declareData[0]);
                    break;
                case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON:
                    m_scpPlayer.send_declare_pon((ArrayList)
                        m_declare.declareData[0]);
                    break;
                case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN:
                    m_scpPlayer.send_declare_kan();
                    break;
                case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED:
                    m_scpPlayer.send_declare_kan_closed((ArrayList)
                        m_declare.declareData[0]);
                    break;
                case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_LATE:
                    m_scpPlayer.send_declare_kan_late((GlobalDefines.
                        MJ_TILE_TYPE)
                        (int)
                        m_declare.declareData[0]);
                    break;
                case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DISCARD:
                    m_scpPlayer.send_declare_discard((short)
                        m_declare.declareData[0], 0, 0, false, false);
                    break;
                case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PASS:
                    m_scpPlayer.send_declare_none((bool)
                        m_declare.declareData[0]);
                    break;
            }

            // Input is disabled and the slot reset after sending, so the next update starts a
            // fresh decision.
            m_scpPlayer.SetEnableInput(false);

            m_declare.init();
        }
    }

    private void declareAgari()
    {
        m_declare.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_AGARI;
        m_declare.delay_time = 1f;
    }

    public void declareRon()
    {
        m_declare.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RON;
        m_declare.delay_time = 1f;
    }

    private void declareRiichi(short tile_index)
    {
        // Same random delay form as the other private overloads, one plus RandFuncs.RndRange(2).
        declareRiichi(tile_index, 1 + RandFuncs.RndRange(2));
    }

    public void declareRiichi(short tile_index, float time)
    {
        m_declare.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RIICHI;
        m_declare.declareData.Add(tile_index);
        m_declare.delay_time = time;
    }

    private void declare9tile9type()
    {
        declare9tile9type(1);
    }

    public void declare9tile9type(float time)
    {
        m_declare.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_9TILE9TYPE;
        m_declare.delay_time = time;
    }

    private void declareChi(ArrayList tile_type_cont)
    {
        declareChi(tile_type_cont, 1 + RandFuncs.RndRange(2));
    }

    public void declareChi(ArrayList tile_type_cont, float time)
    {
        m_declare.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI;
        m_declare.declareData.Add(tile_type_cont);
        m_declare.delay_time = 1 + RandFuncs.RndRange(2);
    }

    private void declarePon(ArrayList tile_type_cont)
    {
        declarePon(tile_type_cont, 1 + RandFuncs.RndRange(2));
    }

    public void declarePon(ArrayList tile_type_cont, float time)
    {
        m_declare.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON;
        m_declare.declareData.Add(tile_type_cont);
        m_declare.delay_time = time;
    }

    public void declareKan()
    {
        m_declare.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN;
        m_declare.delay_time = 1 + RandFuncs.RndRange(2);
    }

    private void declareKanLate(GlobalDefines.MJ_TILE_TYPE tile_type)
    {
        declareKanLate(tile_type, 1 + RandFuncs.RndRange(2));
    }

    public void declareKanLate(GlobalDefines.MJ_TILE_TYPE tile_type, float time)
    {
        m_declare.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_LATE;
        m_declare.declareData.Add(tile_type);
        m_declare.delay_time = time;
    }

    private void declareKanClosed(ArrayList tile_type_cont)
    {
        declareKanClosed(tile_type_cont, 1);
    }

    public void declareKanClosed(ArrayList tile_type_cont, float time)
    {
        m_declare.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED;
        m_declare.declareData.Add(tile_type_cont);
        m_declare.delay_time = time;
    }

    private void declareDiscard(short tile_index)
    {
        declareDiscard(tile_index, 1 + RandFuncs.RndRange(2));
    }

    public void declareDiscard(short tile_index, float time)
    {
        m_declare.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DISCARD;
        m_declare.declareData.Add(tile_index);
        m_declare.delay_time = time;
    }

    public void declareNone(bool intentional)
    {
        m_declare.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PASS;
        m_declare.declareData.Add(intentional);
        // Zero delay: the pass is sent on the next update call, one frame after it is queued.
        m_declare.delay_time = 0;
    }

    private void onDrawed()
    {
        // Tsumogiri with no AI: the drawn tile goes straight back out.
        if (m_noAI)
        {
            declareDiscard(m_scpPlayer.get_draw_tile());
            return;
        }

        var yaku = m_scpPlayer.get_yaku();

        // Under riichi the hand is fixed. Only tsumo, a closed kan the AIs accept, or discarding
        // the drawn tile are possible; late kans are not considered here.
        if (m_scpPlayer.get_riichi())
        {
            if (yaku.enable_tsumo() && !m_agariProhibit)
            {
                declareAgari();
            }
            else if (yaku.enable_kan())
            {
                var cont = yaku.get_info_declare().kan_cont;
                foreach (CYaku.player_declare_s yakuKan in cont)
                {
                    if (yakuKan.declare ==
                        GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED &&
                        decideKanClosed())
                    {
                        var tiles = new ArrayList(yakuKan.tiles);
                        // Keeps only the first tile_count entries. For example, with 6 entries and
                        // tile_count 4, RemoveRange(4, 2) leaves entries 0 to 3 for
                        // declareKanClosed.
                        tiles.RemoveRange(yakuKan.tile_count,
                            tiles.Count - yakuKan.tile_count);
                        declareKanClosed(tiles);
                        return;
                    }
                }

                // Reached when no closed kan option was accepted, including when the only options
                // are late kans.
                declareDiscard(m_scpPlayer.get_draw_tile());
            }
            else
            {
                declareDiscard(m_scpPlayer.get_draw_tile());
            }
        }
        else
        {
            // Without riichi, the priority order is tsumo, then riichi, then nine-tile abort, then
            // kan, then discard. The first one taken returns.
            if (yaku.enable_tsumo() && !m_agariProhibit)
            {
                declareAgari();
                return;
            }

            // Riichi is only tried with at least 1000 points and at least 10 tiles left in the
            // wall. It is skipped when no AI grades above 0, because the tile index then stays -1.
            if (yaku.enable_riichi() && !m_riichiProhibit &&
                m_scpPlayer.get_score() >= 1000 &&
                m_scpGame.get_tile_remain() >= 10)
            {
                var tile_index = decideDiscardTileOnRiichi();
                if (tile_index != -1)
                {
                    declareRiichi(tile_index);
                    return;
                }
            }

            if (m_scpGame.check_9tile9type() && decide9T9T())
            {
                declare9tile9type();
                return;
            }

            if (yaku.enable_kan())
            {
                var cont =
                    m_scpPlayer.get_yaku().get_info_declare().kan_cont;
                foreach (CYaku.player_declare_s yakuKan in cont)
                {
                    if (yakuKan.declare ==
                        GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED)
                    {
                        if (decideKanClosed())
                        {
                            var tiles = new ArrayList(yakuKan.tiles);
                            tiles.RemoveRange(yakuKan.tile_count,
                                tiles.Count - yakuKan.tile_count);
                            declareKanClosed(tiles);
                            return;
                        }
                    }
                    else if (yakuKan.declare ==
                             GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_LATE)
                    {
                        if (decideKanLate())
                        {
                            // Entry 3 of the option's tiles is passed as the tile type to add to
                            // the existing meld.
                            declareKanLate(yakuKan.tiles[3]);
                            return;
                        }
                    }
                }
            }

            // With an empty hand nothing is queued; the error is logged, and the next update
            // repeats this decision if the state is unchanged.
            if (m_scpPlayer.GetHandTileCount() > 0)
            {
                if (m_scpPlayer.get_riichi() || m_tsumoGiri)
                {
                    declareDiscard(m_scpPlayer.get_draw_tile());
                }
                else
                {
                    declareDiscard(decideDiscardTileOnDraw());
                }
            }
            else
            {
                CUtil.LogError("Can't decide!!! handTileCount:" +
                              m_scpPlayer.GetHandTileCount());
            }
        }
    }

    private void onDiscarded()
    {
        if (m_noAI)
        {
            declareNone(false);
            return;
        }

        var yaku = m_scpPlayer.get_yaku();

        var player_posi_info =
            m_scpGame.get_player(m_scpGame.GetPlayerTurn());

        // Ron outranks every call. Each later branch returns as soon as a call is declared, and
        // only falls through when it is declined.
        if (yaku.enable_ron() && !m_agariProhibit)
        {
            declareRon();
        }
        else
        {
            // is there a kan?
            var bDecide = false;

            // The first open kan option ends the kan check whether or not it is declared; a
            // declared kan is kept as is, otherwise bDecide is set and pon and chi are still tried.
            if (yaku.enable_kan())
            {
                var cont = m_scpPlayer.get_yaku().get_info_declare().kan_cont;
                foreach (CYaku.player_declare_s yakuKan in cont)
                {
                    if (yakuKan.declare ==
                        GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN)
                    {
                        if (decideKan())
                        {
                            declareKan();
                            return;
                        }

                        bDecide = true;
                        break;
                    }
                }
            }

            // is there a pon ?
            if (yaku.enable_pon() && yaku.enable_declarable())
            {
                // process pon tile
                var pon_cont = new ArrayList();

                var bPon = decidePon(ref pon_cont);
                if (bPon)
                {
                    declarePon(pon_cont);
                    return;
                }
                else
                {
                    bDecide = true;
                }
            }

            // is there a chi ?
            if (yaku.enable_chi() && yaku.enable_declarable() &&
                GlobalDefines.GetPlayerPositionFromWind(
                    (GlobalDefines.MJ_WIND)m_scpPlayer.get_player_index(),
                    (GlobalDefines.MJ_WIND)player_posi_info.get_player_index()
                ) == GlobalDefines.MJ_POSITION.MJP_LEFT)
            {
                ArrayList chi_cont = null;

                bool bChi = decideChi(ref chi_cont);
                // chi_cont stays null when no AI grades above 0, so both checks are needed before
                // declaring.
                if (bChi && chi_cont != null)
                {
                    declareChi(chi_cont);
                    return;
                }
                else
                {
                    bDecide = true;
                }
            }

            // bDecide tells the receiver whether a possible kan, pon or chi was declined (true) or
            // none was available (false).
            declareNone(bDecide);
        }
    }

    private void onSnatched()
    {
        // With no hand tiles nothing is queued for this state.
        if (m_scpPlayer.get_hand_tile_cont().Count > 0)
        {
            declareDiscard(decideDiscardTileOnDraw());
        }
    }

    private void onKaned()
    {
        var yaku = m_scpPlayer.get_yaku();

        if (yaku.enable_ron() && !m_agariProhibit && !m_noAI)
        {
            declareRon();
        }
        else
        {
            declareNone(false);
        }
    }

    #region AI

    private bool decideChi(ref ArrayList chi_cont)
    {
        if (m_meldProhibit || m_noAI)
        {
            return false;
        }

        // Every decide method follows this pattern. Each AI in turn reports a grade through
        // decide, and only a strictly higher grade replaces the current best, so starting at 0
        // ignores non-positive grades. For example, grades 0, 30, 30, 10 pick the second AI and
        // return its answer. With no positive grade, the result is false and m_Default_AI is left
        // selected.
        var maxAI = m_Default_AI;
        var maxGrade = 0;
        var decide = 0;
        var bDecide = false;
        var temp_cont = new ArrayList();
        foreach (CAI_Base base_ai in m_AI_cont)
        {
            change_ai(base_ai);

            decide = 0;
            var bret = m_selectAI.decide_chi(m_scpPlayer, temp_cont, ref decide);
            if (decide > maxGrade)
            {
                maxAI = base_ai;
                maxGrade = decide;
                bDecide = bret;
                // Cloned so the winning contents stay apart from whatever later AIs put into the
                // shared temp_cont.
                chi_cont = (ArrayList) temp_cont.Clone();
            }
        }

        change_ai(maxAI);

        return bDecide;
    }

    private bool decidePon(ref ArrayList pon_cont)
    {
        if (m_meldProhibit || m_noAI)
        {
            return false;
        }

        var maxAI = m_Default_AI;
        var maxGrade = 0;
        var decide = 0;
        var bDecide = false;
        var temp_cont = new ArrayList();
        foreach (CAI_Base base_ai in m_AI_cont)
        {
            change_ai(base_ai);

            decide = 0;
            var bret = m_selectAI.decide_pon(m_scpPlayer, temp_cont, ref decide);
            if (decide > maxGrade)
            {
                maxAI = base_ai;
                maxGrade = decide;
                bDecide = bret;
                pon_cont = (ArrayList) temp_cont.Clone();
            }
        }

        change_ai(maxAI);

        return bDecide;
    }

    private bool decideKan()
    {
        if (m_meldProhibit || m_noAI)
        {
            return false;
        }

        var maxAI = m_Default_AI;
        var maxGrade = 0;
        var decide = 0;
        var bDecide = false;
        foreach (CAI_Base base_ai in m_AI_cont)
        {
            change_ai(base_ai);

            decide = 0;
            var bret = m_selectAI.decide_kan(m_scpPlayer, ref decide);
            if (decide > maxGrade)
            {
                maxAI = base_ai;
                maxGrade = decide;
                bDecide = bret;
            }
        }

        change_ai(maxAI);

        return bDecide;
    }

    private bool decideKanClosed()
    {
        if (m_meldProhibit || m_noAI)
        {
            return false;
        }

        var maxAI = m_Default_AI;
        var maxGrade = 0;
        var decide = 0;
        var bDecide = false;
        foreach (CAI_Base base_ai in m_AI_cont)
        {
            change_ai(base_ai);

            decide = 0;
            var bret =
                m_selectAI.decide_kan_closed(m_scpPlayer, ref decide);
            if (decide > maxGrade)
            {
                maxAI = base_ai;
                maxGrade = decide;
                bDecide = bret;
            }
        }

        change_ai(maxAI);

        return bDecide;
    }

    private bool decideKanLate()
    {
        if (m_meldProhibit || m_noAI)
        {
            return false;
        }

        var maxAI = m_Default_AI;
        var maxGrade = 0;
        var decide = 0;
        var bDecide = false;
        foreach (CAI_Base base_ai in m_AI_cont)
        {
            change_ai(base_ai);

            decide = 0;
            var bret = m_selectAI.decide_kan_late(m_scpPlayer, ref decide);
            if (decide > maxGrade)
            {
                maxAI = base_ai;
                maxGrade = decide;
                bDecide = bret;
            }
        }

        change_ai(maxAI);

        return bDecide;
    }

    private bool decide9T9T()
    {
        if (m_noAI)
        {
            return false;
        }

        foreach (CAI_Base baseAi in m_AI_cont)
        {
            // Only the CAI_Kokushimusou instance decides the nine-tile abort; grades are not
            // compared.
            if (baseAi.GetType() == typeof(CAI_Kokushimusou))
            {
                return baseAi.decide_9t9t(m_scpPlayer);
            }
        }

        return false;
    }

    private short decideDiscardTileOnRiichi()
    {
        var maxAI = m_Default_AI;
        var maxGrade = 0;
        var decide = 0;
        // -1 survives when no AI grades above 0, and onDrawed reads -1 as "don't riichi".
        short discard_index = -1;
        foreach (CAI_Base base_ai in m_AI_cont)
        {
            change_ai(base_ai);

            decide = 0;
            short ret =
                m_selectAI.decide_discard_tile_on_riichi(m_scpPlayer, ref decide
                    );
            if (decide > maxGrade)
            {
                maxAI = base_ai;
                maxGrade = decide;
                discard_index = ret;
            }
        }

        change_ai(maxAI);

        return discard_index;
    }

    private short decideDiscardTileOnDraw()
    {
        var maxAI = m_Default_AI;
        var maxGrade = 0;
        var decide = 0;
        // Unlike the riichi variant, the fallback here is 0, so a discard index is always
        // returned.
        short discard_index = 0;
        foreach (CAI_Base base_ai in m_AI_cont)
        {
            change_ai(base_ai);

            decide = 0;
            short ret =
                m_selectAI.decide_discard_tile_on_draw(m_scpPlayer, ref decide);
            if (decide > maxGrade)
            {
                maxAI = base_ai;
                maxGrade = decide;
                discard_index = ret;
            }
        }

        change_ai(maxAI);

        return discard_index;
    }

    #endregion

    #region AnonymousType

    /// <summary>
    /// One queued action: its kind, its argument at index 0 of declareData, and the seconds left
    /// before process_declare sends it.
    /// </summary>
    private struct lb_declare_s
    {
        public GlobalDefines.MJ_PLAYER_DECLARE declare;
        public ArrayList declareData;
        public float delay_time;

        public void start()
        {
            declareData = new ArrayList();

            init();
        }

        public void init()
        {
            declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE;
            delay_time = 0;
            declareData.Clear();
        }
    }

    #endregion
}
