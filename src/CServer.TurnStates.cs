/*
 * Turn-state handlers that the server's state machine runs one at a time. Each handler updates the
 * shared m_game player and meld data, builds one packet and sends it, then usually calls SetState
 * to choose the next handler. A discard passes through GukDiscard or GukRiichi to GukDiscarded,
 * and GukDeclared then turns the other seats' pending claims into ron, kan, pon, chi, pass or an
 * abortive draw. The closed and added kan handlers store the kan tile in declare_kan_tile, which
 * GukKaned, GukDeclared and GukRon read later. On a tutorial server with a correct answer, most
 * handlers send an answer mark instead of advancing the state.
 */
using UnityEngine;

public partial class CServer : MonoBehaviour {
    /// <summary>
    /// Announces a self-drawn win by the turn player. It sends the winning tiles, the pan total and
    /// the points, then moves to scoring.
    /// </summary>
    void OnStateGukTsumo()
    {
        CServer.mj_player_s player_winner = m_game.players[m_game.player_turn];
        // Slot 0 of player_winner must already hold the scored result for the turn player. Only
        // that one entry is read here.
        CServer.mj_winner_s winner = m_game.player_winner[0];

        player_winner.set_wininfo_flag(MJ_PLAYER_WININFO_FLAG.MJ_PWF_TSUMO_AGARY);

        CPacket.pk_guk_tsumo_deal_c packet;
        packet = new CPacket.pk_guk_tsumo_deal_c();

        packet.m_player_index = m_game.player_turn;
        packet.m_tile_count = player_winner.declare_tile_count;

        // declare_tiles holds the tiles the winner declared. Only the first declare_tile_count of
        // them are copied.
        for (int i = 0; i < player_winner.declare_tile_count; i++)
        {
            packet.m_tiles[i] = player_winner.declare_tiles[i];
        }
        // A winner whose check is still KAN_DRAWED won on the tile drawn right after a kan, and
        // the packet flags that case.
        if (player_winner.check == CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_DRAWED) {
            packet.m_rinjankaihoo = true;
        }

        // The effect yaku decides how pan is reported. JAPAN_MIN sums the individual yaku, and any
        // other value takes the winner's precomputed fan unchanged.
        packet.m_yakuman_effect_yaku = (int)FindYakumanEffectYaku(winner);

        switch ((CYaku.MJ_YAKU_TYPE)packet.m_yakuman_effect_yaku)
        {
            case CYaku.MJ_YAKU_TYPE.MJYT_JAPAN_MIN:
                {
                    // Sums the fan of every yaku and caps the total at 13. Dora counts as hand
                    // dora minus ura-dora. For example, yaku of 1 and 2 fan with 3 dora, 1 of them
                    // ura, give 1 + 2 + (3 - 1) = 5.
                    for (int i = 0; i < winner.yaku_count; i++)
                    {
                        CYaku.yaku_jp_fan_s yaku;
                        yaku = winner.yakus[i];
                        switch ((CYaku.MJ_YAKU_TYPE)yaku.yaku_type)
                        {
                            case CYaku.MJ_YAKU_TYPE.MJYT_JP_DORA: packet.m_pan += winner.m_total_dora_count_in_handtile - winner.m_uradora_count_in_handtile; break;
                            // Ippatsu and haitei also set the win-info flags on the winner's
                            // player record. Their fan is then added like any other yaku.
                            case CYaku.MJ_YAKU_TYPE.MJYT_JP_IPPATSU: m_game.players[winner.player_index].set_wininfo_flag(MJ_PLAYER_WININFO_FLAG.MJ_PWF_IPPATSU); packet.m_pan += yaku.fan; break;
                            case CYaku.MJ_YAKU_TYPE.MJYT_JP_HAIDEI_TSUMO:
                                m_game.players[winner.player_index].set_wininfo_flag(MJ_PLAYER_WININFO_FLAG.MJ_PWF_HITEI);
                                packet.m_pan += yaku.fan;
                                break;
                            default: packet.m_pan += yaku.fan; break;
                        }
                    }
                    //  로우 넘버이면 사실 13으로 계산되야 한다. - 예전 기준으로는 13 - 계산은 여기이지만 round에서 13으로 계산하므로-
                    packet.m_pan = Mathf.Min(packet.m_pan, 13);
                }
                break;
            default:
                {
                    packet.m_pan = winner.fan;
                }
                break;
        }
        // Points come straight from the scored winner and are not derived from the pan shown
        // above.
        packet.m_point = winner.point;
        SendPacketToClient(0, packet);

        // In the tutorial's correct-answer case only the answer mark is sent. The state is not
        // advanced to scoring.
        if (is_this_tutorial_server() == true && m_game.tutorial_correct_answer == true)
        {
            CPacket.pk_tutorial_answer_c packet_answer = new CPacket.pk_tutorial_answer_c();
            packet_answer.m_mark = true;
            SendPacketToClient(0, packet_answer);
        } else {
            SetState(MJ_SERVER_STATE.MJSS_GUK_SCORE);
        }
    }

    /// <summary>
    /// Turns four tiles in the declarer's hand into a closed kan meld. It broadcasts them and then
    /// goes to the post-kan state.
    /// </summary>
    void OnStateGukKanClose()
    {
        CPacket.pk_guk_kan_close_c packet;
        packet = new CPacket.pk_guk_kan_close_c();

        CServer.mj_player_s declare_player = m_game.players[m_declare_player_index];
        packet.m_player = m_declare_player_index;

        // Copies packet.m_tiles.Length tiles, so declare_tiles must hold at least that many.
        for (int i = 0, cnt = packet.m_tiles.Length; i < cnt; i++)
        {
            packet.m_tiles[i] = declare_player.declare_tiles[i];
        }

        // The first tile index becomes declare_kan_tile. OnStateGukKaned matches it against
        // meld.tiles[0] to recognise a closed kan.
        m_game.declare_kan_tile = packet.m_tiles[0].index;

	    // All four tiles leave the hand before the meld is appended at index meld_count. The meld
	    // array needs a free slot there.
	    RemovePlayerHandTile(declare_player, declare_player.declare_tiles[0].index);
	    RemovePlayerHandTile(declare_player, declare_player.declare_tiles[1].index);
	    RemovePlayerHandTile(declare_player, declare_player.declare_tiles[2].index);
	    RemovePlayerHandTile(declare_player, declare_player.declare_tiles[3].index);

        declare_player.melds[declare_player.meld_count].meld_type  = GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_CLOSED;
        declare_player.melds[declare_player.meld_count].tile_count  = 4;
        declare_player.melds[declare_player.meld_count].tiles[0]    = declare_player.declare_tiles[0].index;
        declare_player.melds[declare_player.meld_count].tiles[1]    = declare_player.declare_tiles[1].index;
        declare_player.melds[declare_player.meld_count].tiles[2]    = declare_player.declare_tiles[2].index;
        declare_player.melds[declare_player.meld_count].tiles[3]    = declare_player.declare_tiles[3].index;
        declare_player.meld_count++;
        // kan_count feeds the four-kan draw check in OnStateGukDeclared.
        declare_player.kan_count++;

        SendPacketToClient(0, packet);

        if (is_this_tutorial_server() == true && m_game.tutorial_correct_answer == true)
        {
            CPacket.pk_tutorial_answer_c packet_answer = new CPacket.pk_tutorial_answer_c();
            packet_answer.m_mark = true;
            SendPacketToClient(0, packet_answer);
        } else {
            // The kan flow makes a later pass in OnStateGukDeclared go to a draw instead of the
            // normal pass state.
            m_flow_for_draw = (MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_KAN);
            SetState(MJ_SERVER_STATE.MJSS_GUK_KANED);
        }
    }

    /// <summary>
    /// Upgrades an existing meld to an added kan using the fourth declared tile. It then removes
    /// that tile from the hand.
    /// </summary>
    void OnStateGukKanLate()
    {
        CServer.mj_player_s declare_player = m_game.players[m_declare_player_index];

        CPacket.pk_guk_kan_late_c packet = new CPacket.pk_guk_kan_late_c();

        packet.m_player = m_declare_player_index;
        packet.m_tile = declare_player.declare_tiles[3];

        // declare_kan_tile is set to the added tile, which OnStateGukKaned compares against
        // meld.tiles[3].
        m_game.declare_kan_tile = declare_player.declare_tiles[3].index;

        // Finds the first meld that MJ_IS_SETS accepts and whose first tile has the same attribute
        // as the added tile. It stops at that meld. The match is by MJGetTileAttr, not by tile
        // index.
        for (int i = 0; i < declare_player.meld_count; i++) {
            if (GlobalDefines.MJ_IS_SETS(declare_player.melds[i].meld_type) == true &&
                GlobalDefines.MJGetTileAttr(m_game.tiles[declare_player.melds[i].tiles[0]]) == GlobalDefines.MJGetTileAttr((GlobalDefines.MJ_TILE_TYPE)declare_player.declare_tiles[3].type)) {
                declare_player.melds[i].meld_type = GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_LATE;
                declare_player.melds[i].tile_count = 4;
                declare_player.melds[i].tiles[3] = declare_player.declare_tiles[3].index;
                break;
            }
        }

        // kan_count is increased whether or not a matching meld was found.
        declare_player.kan_count++;
        RemovePlayerHandTile(declare_player, packet.m_tile.index);
        SendPacketToClient(0, packet);

        if (is_this_tutorial_server() == true && m_game.tutorial_correct_answer == true) {
            CPacket.pk_tutorial_answer_c packet_answer = new CPacket.pk_tutorial_answer_c();
            packet_answer.m_mark = true;
            SendPacketToClient(0, packet_answer);
        } else {
            m_flow_for_draw = MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_KAN;
            SetState(MJ_SERVER_STATE.MJSS_GUK_KANED);
        }
    }

    /// <summary>
    /// Opens the response window after a kan. It tags the other players with the kind of kan and
    /// sends the local player's hand to that player only.
    /// </summary>
    void OnStateGukKaned()
    {
        CPacket.pk_guk_kaned_c packet = new CPacket.pk_guk_kaned_c();

        CServer.mj_player_s declarer = m_game.players[m_game.player_turn];
        // Clears the response flag with target 0, then sets it again for the declarer's uid. The
        // order matters because the set would be wiped if it came first.
        PlayerFlagClear(0, MJ_PLAYER_FLAG.MJPF_RESPONSE);
        PlayerFlagSet(declarer.uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);
        declarer.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PASS;
        declarer.declare_tile_count = 0;

        packet.m_player         = m_game.player_turn;
        // Only the index of the kan tile is sent. Its type is written as 0.
        packet.m_tile.index     = (sbyte)m_game.declare_kan_tile;
        packet.m_tile.type      = 0;

        // Finds which kan meld holds declare_kan_tile. An added kan keeps the tile in slot 3 and a
        // closed kan in slot 0, so m_check becomes KAN_LATE or KAN_CLOSE. If no meld matches,
        // m_check keeps the packet's initial value.
        for (int i = 0; i < declarer.meld_count; i++) {
            CServer.mj_player_meld_s meld = declarer.melds[i];
            switch (meld.meld_type) {
                case GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_LATE:
                    if (meld.tiles[3] == m_game.declare_kan_tile) {
                        packet.m_check = (int)CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_LATE;
                    }
                    break;
                case GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_CLOSED:
                    if (meld.tiles[0] == m_game.declare_kan_tile) {
                        packet.m_check = (int)CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_CLOSE;
                    }
                    break;
                default:
                    break;
            }
        }

        // Every player gets the kan check, then the declarer is reset to NONE. Only the other
        // seats are left with a kan check.
        foreach (CServer.mj_player_s player in m_game.players) {
            player.check = (CYaku.MJ_YAKU_CHECK)packet.m_check;
        }
        declarer.check = CYaku.MJ_YAKU_CHECK.MJY_CHECK_NONE;

        // The hand sent is that of the seat returned by CGame.GetMyIndex, looked up through the
        // scene object named Game. It is not necessarily the declarer's hand.
        GameObject g = GameObject.Find("Game");
        CGame game = (CGame)g.GetComponent(typeof(CGame));
        sbyte player_index = game.GetMyIndex();

        packet.m_hand_tile_count    = (short)m_game.players[player_index].hand_count;
        for (int i = 0; i < packet.m_hand_tile_count; i++)
        {
            packet.m_hand_tiles[i].index = m_game.players[player_index].hands[i];
            packet.m_hand_tiles[i].type = (sbyte)m_game.tiles[m_game.players[player_index].hands[i]];
        }

        SendPacketToClient(m_game.players[player_index].uid, packet);
    }

    /// <summary>
    /// Handles a riichi discard from the incoming packet. It records the wait tiles, marks the
    /// player as in riichi and puts the tile into the discards.
    /// </summary>
    void OnStateGukRiichi(object packet)
    {
        CServer.mj_player_s player;
        player = m_game.players[m_declare_player_index];

        CPacket.pk_guk_riichi_c riichi_packet = (CPacket.pk_guk_riichi_c)packet;
        // The incoming packet is reused as the outgoing one with its command set to 803. The hand
        // is copied before the riichi tile is removed, so the sent hand still contains it.
        riichi_packet.game_cmd = 803;
        riichi_packet.m_tile = player.declare_tiles[0];
        riichi_packet.m_hand_tile_count = (sbyte)player.hand_count;
        for (int i = 0; i < player.hand_count; i++)
        {
            riichi_packet.m_hand_tiles[i] = player.hands[i];
        }

        // Wait tiles move from the packet into the player record and are zeroed in the packet. The
        // broadcast therefore carries no waits.
        player.riichi_wait_count = riichi_packet.m_riichi_wait_tile_count;
        for (int i = 0; i < player.riichi_wait_count; i++)
        {
            player.riichi_wait_tiles[i] = (GlobalDefines.MJ_TILE_TYPE)riichi_packet.m_riichi_wait_tiles[i];
            riichi_packet.m_riichi_wait_tiles[i] = 0;
        }
        riichi_packet.m_riichi_wait_tile_count = 0;

        RemovePlayerHandTile(player, player.declare_tiles[0].index);
        player.riichi = CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NORMAL;
        // riiching stays true until OnStateGukRiichied deducts the deposit.
        player.riiching = true;

        // Riichi on a player's first discard becomes double riichi only when no seat has any meld.
        // The loop leaves i at 4 only if every seat has meld_count 0.
        if (player.discard_count == 0)
        {
            sbyte i = 0;
            for (; i < 4; i++)
            {
                if (m_game.players[i].meld_count > 0)
                {
                    break;
                }
            }
            if (i == 4)
            {
                player.riichi = CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_DOUBLE;
                player.set_player_guk_flag(MJ_PLAYER_GUK_FLAG.MJ_PGF_DOUBLERIICHI);
            }
        }

        // All seats except the turn player get the DISCARDED check, so they may respond to the
        // riichi tile.
        for (sbyte i = 0; i < 4; i++)
        {
            if (i == m_game.player_turn)
            {
                m_game.players[i].check = CYaku.MJ_YAKU_CHECK.MJY_CHECK_NONE;
            }
            else
            {
                m_game.players[i].check = CYaku.MJ_YAKU_CHECK.MJY_CHECK_DISCARDED;
            }
        }
        player.no_other_declare = true;
        player.passed_ron = false;
        // The discard is stored without the bounds check used in OnStateGukDiscard.
        // riichi_tile_discard_time is the 1-based position of that discard, for example 1 for a
        // first-discard riichi.
        player.discards[player.discard_count++] = player.declare_tiles[0].index;

        player.riichi_tile_discard_time = player.discard_count;

        SendPacketToClient(0, riichi_packet);

        if (is_this_tutorial_server() == true && m_game.tutorial_correct_answer == true)
        {
            CPacket.pk_tutorial_answer_c packet_answer = new CPacket.pk_tutorial_answer_c();
            packet_answer.m_mark = true;
            SendPacketToClient(0, packet_answer);
        } else {
            SetState(MJ_SERVER_STATE.MJSS_GUK_DISCARDED);
        }
    }

    /// <summary>
    /// Collects the riichi deposit from the turn player. It subtracts 1000 points, adds one to
    /// score1000 and clears riiching.
    /// </summary>
    void OnStateGukRiichied()
    {
        CServer.mj_player_s player = m_game.players[m_game.player_turn];

        player.score -= 1000;
        player.riiching = false;
        m_game.score1000++;
        // Only a score of exactly 0 after paying sets the zero-score riichi flag. Negative scores
        // do not.
        if (player.score == 0)
        {
            player.set_player_guk_flag(MJ_PLAYER_GUK_FLAG.MJ_PGF_RIICHIZEROSCORE);
        }

        CPacket.pk_guk_riichied_c packet = new CPacket.pk_guk_riichied_c();
        packet.m_player = m_game.player_turn;
        SendPacketToClient(0, packet);
    }

    /// <summary>
    /// Lets a player who just claimed a tile discard. It reverses the flag pattern of
    /// OnStateGukKaned and sends ready-to-discard with the SNATCHED check to that player only.
    /// </summary>
    void OnStateGukSnatched() {
        CServer.mj_player_s player = m_game.players[m_game.player_turn];

        // The response flag is set with target 0 and then cleared for this player's uid. The clear
        // must come second to take effect for this player.
        PlayerFlagSet(0, MJ_PLAYER_FLAG.MJPF_RESPONSE);
        PlayerFlagClear(player.uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);

        CPacket.pk_guk_ready_to_discard_c packet = new CPacket.pk_guk_ready_to_discard_c();
        packet.m_player = m_game.player_turn;
        packet.m_check = (int)CYaku.MJ_YAKU_CHECK.MJY_CHECK_SNATCHED;
        SendPacketToClient(player.uid, packet);
    }

    /// <summary>
    /// Handles a normal discard by the declaring player. It removes the tile from the hand, appends
    /// it to the discards, opens every other seat's check and goes to GukDiscarded.
    /// </summary>
    void OnStateGukDiscard(object packet) {
        CServer.mj_player_s player = m_game.players[m_declare_player_index];

        CPacket.pk_guk_discard_c guk_packet = new CPacket.pk_guk_discard_c();
        // In replay mode the argument is ignored and a fresh packet is filled instead.
        if (m_replay_mode == false) {
            guk_packet = (CPacket.pk_guk_discard_c)packet;
        }
        guk_packet.game_cmd = 816;
        guk_packet.m_tile = player.declare_tiles[0];
        // The hand is copied into the packet before the discarded tile is removed, so the sent
        // hand still contains it.
        guk_packet.m_hand_tile_count = (sbyte)player.hand_count;
        for (int i = 0; i < player.hand_count; i++) {
            guk_packet.m_hand_tiles[i] = player.hands[i];
        }

        RemovePlayerHandTile(player, player.declare_tiles[0].index);

        // The passed_9tile9type value from the packet is taken only on the player's first discard.
        if (player.discard_count == 0)
        {
            player.passed_9tile9type = guk_packet.m_passed_9tile9type;
        }

        // When the discard array is full, the discard is logged and not stored, and discard_count
        // stays unchanged.
        if (player.discard_count >= player.discards.Length) {
            CUtil.Log(" case MJSS_GUK_DISCARD : player(" + player.uid + ") discard_count > 34");
        } else {
            player.discards[player.discard_count++] = player.declare_tiles[0].index;
        }

        // Every seat gets DISCARDED and then the discarder is reset to NONE, the same outcome as
        // the riichi path.
        for (sbyte i = 0; i < 4; i++) {
            m_game.players[i].check = CYaku.MJ_YAKU_CHECK.MJY_CHECK_DISCARDED;
        }
        player.check = CYaku.MJ_YAKU_CHECK.MJY_CHECK_NONE;
        player.no_other_declare = true;
        // passed_ron is reset only for players not in riichi, so a riichi player keeps the value
        // it already had.
        if (player.riichi == CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE)
        {
            player.passed_ron = false;
        }
        
        // While scripted tutorial discards remain, the next scripted tile type replaces the sent
        // type. It also overwrites m_game.tiles at that index so the server's tile table matches
        // what clients receive, and the script counter moves forward.
        if (is_this_tutorial_server() == true && player.tuto_discard_tile_count > player.tuto_discard_tile_discard_count)
        {
            CPacket.pk_guk_discard_c n_guk_packet = new CPacket.pk_guk_discard_c();

            n_guk_packet = guk_packet;
            n_guk_packet.m_tile.type = (sbyte)player.tuto_discard_tiles[player.tuto_discard_tile_discard_count++];
            m_game.tiles[guk_packet.m_tile.index] = (GlobalDefines.MJ_TILE_TYPE)n_guk_packet.m_tile.type;
            SendPacketToClient(0, n_guk_packet);
        }
        else
        {
            SendPacketToClient(0, guk_packet);
        }
        

        if (is_this_tutorial_server() == true && m_game.tutorial_correct_answer == true) {
            CPacket.pk_tutorial_answer_c packet_answer = new CPacket.pk_tutorial_answer_c();
            packet_answer.m_mark = true;
            SendPacketToClient(0, packet_answer);
        }
        // Unlike the other handlers, this one advances to GukDiscarded even after sending the
        // tutorial answer mark.
        SetState(MJ_SERVER_STATE.MJSS_GUK_DISCARDED);
    }

    /// <summary>
    /// After a discard, it either ends the hand as a four-wind draw or opens the response window
    /// for the turn player and sends the last discard to the local player.
    /// </summary>
    void OnStateGukDiscarded()
    {
        // The four-wind draw needs every seat to have exactly one discard. All four tiles must be
        // the same type in m_game.tiles, and that type must have the flag bit tested by mask 8.
        if (  m_game.players[0].discard_count == 1
            && m_game.players[0].discard_count == m_game.players[1].discard_count
            && m_game.players[1].discard_count == m_game.players[2].discard_count
            && m_game.players[2].discard_count == m_game.players[3].discard_count
            && m_game.tiles[m_game.players[0].discards[0]] == m_game.tiles[m_game.players[1].discards[0]]
            && m_game.tiles[m_game.players[1].discards[0]] == m_game.tiles[m_game.players[2].discards[0]]
            && m_game.tiles[m_game.players[2].discards[0]] == m_game.tiles[m_game.players[3].discards[0]]
            && (GlobalDefines.MJGetTileFlag(m_game.tiles[m_game.players[3].discards[0]]) & 8) != 0
            )
        {
            m_game.ryuukouku_type = GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_4_WIND;
            m_game.players[m_game.player_turn].set_player_guk_flag(MJ_PLAYER_GUK_FLAG.MJ_PGF_4WINDRYUGUK);
            SetState(MJ_SERVER_STATE.MJSS_GUK_RYUUKYOKU);
            return;
        }

        // Same flag pattern as OnStateGukKaned: clear with target 0, then set for the turn
        // player's uid.
        PlayerFlagClear(0, MJ_PLAYER_FLAG.MJPF_RESPONSE);
        PlayerFlagSet(m_game.players[m_game.player_turn].uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);

        CServer.mj_player_s declarer = m_game.players[m_game.player_turn];
        declarer.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PASS;

        CPacket.pk_guk_discarded_c packet = new CPacket.pk_guk_discarded_c();
        packet.m_discard_player = m_game.player_turn;
        packet.m_check = (int)CYaku.MJ_YAKU_CHECK.MJY_CHECK_DISCARDED;
        // The last entry in the discards is the tile just thrown, and its type is looked up in
        // m_game.tiles.
        packet.m_discard_tile.index = declarer.discards[declarer.discard_count - 1];
        packet.m_discard_tile.type = (sbyte)m_game.tiles[declarer.discards[declarer.discard_count - 1]];
        GameObject g = GameObject.Find("Game");
        CGame game = (CGame)g.GetComponent(typeof(CGame));
        sbyte player_index = game.GetMyIndex();

        CServer.mj_player_s player = m_game.players[player_index];

        // The local player's hand is sent with indices only, and every type is written as 0.
        packet.m_hand_tile_count = (short)player.hand_count;
        for(short i = 0; i < player.hand_count; i++) {
            packet.m_hand_tiles[i].index = player.hands[i];
            packet.m_hand_tiles[i].type = 0;
        }

        SendPacketToClient(player.uid, packet);
    }

    /// <summary>
    /// Resolves the claims collected after a discard or kan. It picks the highest-priority
    /// declaration, checks the draw conditions and then chooses the next state.
    /// </summary>
    void OnStateGukDeclared()
    {
        GlobalDefines.MJ_PLAYER_DECLARE declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PASS;

        m_purge_enable = true;
        m_declare_player_index = -1;
        
        // Visits the three seats after the turn player in turn order. For player_turn 2 that is 3,
        // 0, 1. Exited seats and seats with NONE are skipped.
        for (int i = (m_game.player_turn + 1) % 4; i != m_game.player_turn; i = (i + 1) % 4) {
            CServer.mj_player_s player = m_game.players[i];

            if (player.state.exit == true) {
                continue;
            }
            if (player.declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE) {
                continue;
            }

            // A lower enum value wins. The strict comparison means a tie keeps the seat visited
            // first, and PASS is the starting value, so only declarations below PASS select a
            // seat.
            if (player.declare < declare) {
                declare = player.declare;
                m_declare_player_index = (sbyte)i;
            }
        }

        // A kan, pon or chi claim, or a pass after a kan, clears no_other_declare on all four
        // players.
        bool change_pass_for_draw_flow2s = true;
        switch (declare) {
            case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN:
            case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON:
            case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI:
                change_pass_for_draw_flow2s = false;
                break;
            case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PASS:
                if (m_flow_for_draw == MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_KAN) {
                    change_pass_for_draw_flow2s = false;
                }
                break;
        }
        if (change_pass_for_draw_flow2s == false) {
            for (sbyte i = 0; i < 4; i++) {
                CServer.mj_player_s player = m_game.players[i];
                player.no_other_declare = false;
            }
        }

        // A ron claim skips both draw checks and keeps declare_kan_tile, which OnStateGukRon needs
        // for a win on a kan tile.
        if (declare != GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RON) {
            // Four-kan draw: kan_drawing has reached 4 with no kan tile pending, and at least two
            // different seats have kans. For example, kans split 3 and 1 between two players end
            // the hand.
            if (m_game.kan_drawing == 4 && m_game.declare_kan_tile == -1) {
                int player_kan_count = 0;
                for (sbyte i = 0; i < 4; i++) {
                    if (m_game.players[i].kan_count != 0) {
                        player_kan_count++;
                    }
                }
                if (player_kan_count >= 2) {
                    m_game.ryuukouku_type = GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_4_KAN;
                    m_game.players[m_game.player_turn].set_player_guk_flag(MJ_PLAYER_GUK_FLAG.MJ_PGF_5KANGRYUGUK);
                    SetState(MJ_SERVER_STATE.MJSS_GUK_RYUUKYOKU);
                    return;
                }
            }
            // The hand ends as an exhaustive draw once normal and kan draws together reach 136 -
            // 14 = 122 tiles, or when an admin end_game or end_guk command is set. Only end_guk is
            // reset here.
            if (m_game.drawing + m_game.kan_drawing >= (136 - 14) || m_game.m_admin_command.end_game == true || m_game.m_admin_command.end_guk == true)
            {
                m_game.ryuukouku_type = GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_END_TILE;
                SetState(MJ_SERVER_STATE.MJSS_GUK_RYUUKYOKU);
                m_game.m_admin_command.end_guk = false;
                
                return;
            }
            // The kan tile is cleared when play continues, so the next four-kan check can pass its
            // -1 test.
            m_game.declare_kan_tile = -1;
        }

        switch (declare) {
        case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RON: SetState(MJ_SERVER_STATE.MJSS_GUK_RON); break;
        case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN:
            // When the turn player is still in riichi, RIICHIED is requested before the state for
            // the claim.
            if (m_game.players[m_game.player_turn].riiching == true) {
                SetState(MJ_SERVER_STATE.MJSS_GUK_RIICHIED); // 멍청한 게임로직임
            }
            SetState(MJ_SERVER_STATE.MJSS_GUK_KAN); break;
        case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON:
            if (m_game.players[m_game.player_turn].riiching == true) {
                SetState(MJ_SERVER_STATE.MJSS_GUK_RIICHIED); // 멍청한 게임로직임
            }
            SetState(MJ_SERVER_STATE.MJSS_GUK_PON); break;
        case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI:
            if (m_game.players[m_game.player_turn].riiching == true) {
                SetState(MJ_SERVER_STATE.MJSS_GUK_RIICHIED); // 멍청한 게임로직임
            }
            SetState(MJ_SERVER_STATE.MJSS_GUK_CHI); break;
        case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PASS:
            if (m_game.players[m_game.player_turn].riiching == true) {
                SetState(MJ_SERVER_STATE.MJSS_GUK_RIICHIED); // 멍청한 게임로직임
            }
            // A pass goes to the normal pass state, or after a kan to a draw. Any other flow value
            // is only logged, and no state is set.
            switch (m_flow_for_draw) {
                case MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_NORMAL: SetState(MJ_SERVER_STATE.MJSS_GUK_PASS); break;
                case MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_KAN: SetState(MJ_SERVER_STATE.MJSS_GUK_DRAW); break;
                default: CUtil.Log("MJSS_GUK_DECALRED : unexpected value( m_flow_for_draw )"); break;
            } break;
        }
    }
    /// <summary>
    /// Announces one or more ron winners against player_loser. It orders several winners by seat,
    /// fills one entry per winner and then moves to scoring.
    /// </summary>
    void OnStateGukRon()
    {
        CServer.mj_player_s loser = m_game.players[m_game.player_loser];

        if (m_game.player_winner_count > 1) {
            // The reorder buffer has three slots, the most winners one discard can have.
            mj_winner_s[] player_winner = new mj_winner_s[3];

            for (int i = 0, cnt = 3; i < cnt; i++) {
                player_winner[i] = new mj_winner_s();
            }

            // Each row, chosen by the loser's wind, lists the other three winds in order. Winners
            // are copied in the order their wind appears in the loser's row.
            GlobalDefines.MJ_WIND[,] mj_ron_order = new GlobalDefines.MJ_WIND[4, 3]
            {
                { GlobalDefines.MJ_WIND.MJW_NAN, GlobalDefines.MJ_WIND.MJW_SHA, GlobalDefines.MJ_WIND.MJW_PEI },
                { GlobalDefines.MJ_WIND.MJW_SHA, GlobalDefines.MJ_WIND.MJW_PEI, GlobalDefines.MJ_WIND.MJW_TON },
                { GlobalDefines.MJ_WIND.MJW_PEI, GlobalDefines.MJ_WIND.MJW_TON, GlobalDefines.MJ_WIND.MJW_NAN },
                { GlobalDefines.MJ_WIND.MJW_TON, GlobalDefines.MJ_WIND.MJW_NAN, GlobalDefines.MJ_WIND.MJW_SHA }
            };

            int count = 0;
            // For each position in the row, the first winner with that wind is placed next. count
            // only advances on a match.
            for (int i = 0; i < 3; i++) {
                for (int j = 0; j < m_game.player_winner_count; j++) {
                    int loser_wind = (int)m_game.players[m_game.player_loser].wind;
                    CServer.mj_player_s player = m_game.players[m_game.player_winner[j].player_index];
                    if (mj_ron_order[loser_wind, i] == player.wind) {
                        player_winner[count++] = m_game.player_winner[j];
                        break;
                    }
                }
            }

            for (int i = 0; i < m_game.player_winner_count; i++) {
                m_game.player_winner[i] = player_winner[i];
            }
        }

        // Without multi-ron only the first winner is kept, which after sorting is the one whose
        // wind comes first in the loser's row.
        if (m_game.option_rule.mj_optionrule_recognize_multiron() == false) {
            m_game.player_winner_count = 1;
        }

        CPacket.pk_guk_ron_deal_c packet;
        packet = new CPacket.pk_guk_ron_deal_c();

        for (int i = 0; i < m_game.player_winner_count; i++) {
            CServer.mj_winner_s winner = m_game.player_winner[i];
            CServer.mj_player_s player = m_game.players[winner.player_index];
            // The entry is read from the packet, edited and written back below. Its changes reach
            // the packet whether its type is a struct or a class.
            CPacket.pk_guk_ron_deal_c.ron_player_s ron_player = packet.m_ron_players[packet.m_player_count];

            player.set_wininfo_flag(MJ_PLAYER_WININFO_FLAG.MJ_PWF_RON_AGARY);

            ron_player.tile_count = player.declare_tile_count;
            for (int j = 0; j < player.declare_tile_count; j++) {
                ron_player.tiles[j] = player.declare_tiles[j];
            }
            ron_player.player_index = winner.player_index;
            CYaku.MJ_YAKU_TYPE yakuman_type = FindYakumanEffectYaku(winner);
            ron_player.yakuman_effect_yaku = (int)FindYakumanEffectYaku(winner);
            switch (yakuman_type)
            {
                // Same pan rule as the self-drawn win: yaku fan are summed, dora counts as hand
                // dora minus ura-dora, and the total is capped at 13.
                case CYaku.MJ_YAKU_TYPE.MJYT_JAPAN_MIN:
                    {
                        for (int j = 0; j < winner.yaku_count; j++)
                        {
                            switch ((CYaku.MJ_YAKU_TYPE)winner.yakus[j].yaku_type)
                            {
                                case CYaku.MJ_YAKU_TYPE.MJYT_JP_DORA:
                                    ron_player.pan += winner.m_total_dora_count_in_handtile - winner.m_uradora_count_in_handtile;
                                    break;
                                default:
                                    ron_player.pan += winner.yakus[j].fan;
                                    break;
                            }
                        }
                        //  로우 넘버이면 사실 13으로 계산되야 한다. - 예전 기준으로는 13 - 계산은 여기이지만 round에서 13으로 계산하므로-
                        ron_player.pan = Mathf.Min(ron_player.pan, 13);
                    }
                    break;
                default:
                    {
                        ron_player.pan = winner.fan;
                    }
                    break;
            }
            ron_player.point = winner.point;
            packet.m_ron_players[packet.m_player_count] = ron_player;

            // Any ippatsu yaku among the winners sets the packet's m_ippatsu flag. Ippatsu and
            // haitei ron also set win-info flags on that winner.
            for (int j = 0; j < winner.yaku_count; j++)
            {
                CYaku.yaku_jp_fan_s yaku;
                yaku = winner.yakus[j];
                if (yaku.yaku_type == (sbyte)CYaku.MJ_YAKU_TYPE.MJYT_JP_IPPATSU)
                {
                    packet.m_ippatsu = true;
                    m_game.players[winner.player_index].set_wininfo_flag(MJ_PLAYER_WININFO_FLAG.MJ_PWF_IPPATSU);
                } else if (yaku.yaku_type == (sbyte)CYaku.MJ_YAKU_TYPE.MJYT_JP_HAIDEI_RON)
                {
                    m_game.players[winner.player_index].set_wininfo_flag(MJ_PLAYER_WININFO_FLAG.MJ_PWF_HITEI);
                }
            }

            // The winning tile depends on the winner's check: the loser's last discard after a
            // discard, or declare_kan_tile for a win on an added or closed kan. Each winner
            // overwrites the value, so the last one decides.
            switch (player.check) {
                case CYaku.MJ_YAKU_CHECK.MJY_CHECK_DISCARDED:
                    packet.m_roned_tile = loser.discards[loser.discard_count - 1]; break;
                case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_LATE:
                case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_CLOSE:
                    packet.m_roned_tile = m_game.declare_kan_tile;
                    break;
            }

            packet.m_player_count++;
        }
        // Seats whose pending declaration is kan, pon or chi are listed in the packet next to the
        // ron.
        for (sbyte i = 0; i < 4; i++) {
            switch (m_game.players[i].declare) {
                case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN:
                case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON:
                case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI:
                    packet.m_other_declare_players[packet.m_other_declare_count] = i;
                    packet.m_other_declares[packet.m_other_declare_count] = (sbyte)m_game.players[i].declare;
                    packet.m_other_declare_count++;
                    break;
            }
        }

        SendPacketToClient(0, packet);

        if (is_this_tutorial_server() == true && m_game.tutorial_correct_answer == true) {
            CPacket.pk_tutorial_answer_c packet_answer = new CPacket.pk_tutorial_answer_c();
            packet_answer.m_mark = true;
            SendPacketToClient(0, packet_answer);
        } else {
            SetState(MJ_SERVER_STATE.MJSS_GUK_SCORE);
        }
    }

    /// <summary>
    /// Completes an open kan on another player's discard. Three tiles come from the declarer's
    /// hand, and the turn passes to the declarer before the next draw.
    /// </summary>
    void OnStateGukKan()
    {
        CServer.mj_player_s declare_player = m_game.players[m_declare_player_index];

        CPacket.pk_guk_kan_c packet;
        packet = new CPacket.pk_guk_kan_c();

        packet.m_player = m_declare_player_index;

        for (int i = 0, cnt = packet.m_tiles.Length; i < cnt; i++) {
            packet.m_tiles[i] = declare_player.declare_tiles[i];
        }

        RemovePlayerHandTile(declare_player, declare_player.declare_tiles[0].index);
        RemovePlayerHandTile(declare_player, declare_player.declare_tiles[1].index);
        RemovePlayerHandTile(declare_player, declare_player.declare_tiles[2].index);

        // The meld records player_turn as the seat the tile was taken from, and that seat's
        // stolen_count goes up.
        declare_player.melds[declare_player.meld_count].meld_type = GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_OPEN;
        declare_player.melds[declare_player.meld_count].tile_count = 4;
        declare_player.melds[declare_player.meld_count].tiles[0] = declare_player.declare_tiles[0].index;
        declare_player.melds[declare_player.meld_count].tiles[1] = declare_player.declare_tiles[1].index;
        declare_player.melds[declare_player.meld_count].tiles[2] = declare_player.declare_tiles[2].index;
        declare_player.melds[declare_player.meld_count].tiles[3] = declare_player.declare_tiles[3].index;
        declare_player.melds[declare_player.meld_count].stolen_player = m_game.player_turn;
        declare_player.meld_count++;

        m_game.players[m_game.player_turn].stolen_count++;
        declare_player.kan_count++;

        // The turn moves to the declarer only after the meld is recorded, because stolen_player
        // and stolen_count read the old turn.
        m_game.player_turn = m_declare_player_index;

        SendPacketToClient(0, packet);
        
        if (is_this_tutorial_server() == true && m_game.tutorial_correct_answer == true)
        {
            CPacket.pk_tutorial_answer_c packet_answer = new CPacket.pk_tutorial_answer_c();
            packet_answer.m_mark = true;
            SendPacketToClient(0, packet_answer);
        } else {
            // The kan flow is set before going straight to the draw state, skipping GukKaned.
            m_flow_for_draw = MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_KAN;
            SetState(MJ_SERVER_STATE.MJSS_GUK_DRAW);
        }
    }

    // 제대로된 폰 걸기
    public virtual void OnStateGukPon()
    {
        // Two tiles leave the hand because the third comes from the discard. The meld stores all
        // three declared tile indices.
        CServer.mj_player_s declare_player = m_game.players[m_declare_player_index];

        CPacket.pk_guk_pon_c packet;
        packet = new CPacket.pk_guk_pon_c();

        packet.m_player = m_declare_player_index;

        for (int i = 0, cnt = packet.m_tiles.Length; i < cnt; i++) {
            packet.m_tiles[i] = declare_player.declare_tiles[i];
        }

        RemovePlayerHandTile(declare_player, declare_player.declare_tiles[0].index);
        RemovePlayerHandTile(declare_player, declare_player.declare_tiles[1].index);

        declare_player.melds[declare_player.meld_count].meld_type   = GlobalDefines.MJ_MELD_TYPE.MJMT_PON_OPEN;
        declare_player.melds[declare_player.meld_count].tile_count   = 3;
        declare_player.melds[declare_player.meld_count].tiles[0]    = declare_player.declare_tiles[0].index;
        declare_player.melds[declare_player.meld_count].tiles[1]    = declare_player.declare_tiles[1].index;
        declare_player.melds[declare_player.meld_count].tiles[2]    = declare_player.declare_tiles[2].index;
        declare_player.melds[declare_player.meld_count].stolen_player = m_game.player_turn;
        declare_player.meld_count++;

        m_game.players[m_game.player_turn].stolen_count++;

        // The turn moves to the declarer after stolen_count is charged to the seat that discarded.
        // SNATCHED then asks the declarer to discard.
        m_game.player_turn = m_declare_player_index;

        SendPacketToClient(0, packet);

        if (is_this_tutorial_server() == true && m_game.tutorial_correct_answer == true)
        {
            CPacket.pk_tutorial_answer_c packet_answer = new CPacket.pk_tutorial_answer_c();
            packet_answer.m_mark = true;
            SendPacketToClient(0, packet_answer);
        } else {
            SetState(MJ_SERVER_STATE.MJSS_GUK_SNATCHED);
        }
    }
}
