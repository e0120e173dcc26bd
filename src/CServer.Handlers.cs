/*
 * Handles game packets for a mahjong server state machine that runs as a Unity MonoBehaviour,
 * along with the seat, flag and wall helpers those handlers use. Each handler casts the packet to
 * its expected type and checks game_cmdtype: requests marked 1 are answered with packets marked 2,
 * and 2 is read as a client acknowledgement. It often checks m_state as well, then updates m_game
 * and may reply through SendPacketToClient or advance with SetState. Progress between states is
 * gated by per-player flag bits. Handlers set a seat's response flag, and PlayerFlagGet(0) ANDs
 * all four seats' flags, so a bit reads as set only once every seat carries it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public partial class CServer : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Handles a player declining to call on the tile now on offer. Only requests (cmdtype 1) in
    /// the snatched, discarded or kaned states are accepted; anything else is logged and dropped.
    /// In tutorial play a wrong pass is reported back and not recorded. Otherwise the pass is
    /// stored, and a riichi player who passes on a tile among their waits is marked passed_ron. The
    /// state moves to MJSS_GUK_DECLARED at once on the tutorial server, or on a normal server only
    /// once all four seats carry flag bit 2.
    /// </summary>
    private bool OnDelcarePass(uint uid, object packet)
    {
        CPacket.pk_guk_pass_c pass = (CPacket.pk_guk_pass_c)packet;
        if (pass.game_cmdtype != 1)
        {
            CUtil.Log("OnDelcarePass : Invalid cmdtype " + pass.game_cmdtype);
            return true;
        }
        switch (m_state)
        {
            case CServer.MJ_SERVER_STATE.MJSS_GUK_SNATCHED:
            case CServer.MJ_SERVER_STATE.MJSS_GUK_DISCARDED:
            case CServer.MJ_SERVER_STATE.MJSS_GUK_KANED:
                break;
            default:
                CUtil.Log("OnDelcarePass : Invalid m_state " + m_state);
                return true;
        }
        // The seat comes from the packet's m_player, and that seat is flagged and updated; the
        // sender uid is flagged again further down.
        CServer.mj_player_s player = m_game.players[pass.m_player];
        PlayerFlagSet(player.uid, CServer.MJ_PLAYER_FLAG.MJPF_RESPONSE);
        // A pass is modelled as a declaration with no tiles, so the tutorial checker can grade it
        // like any other call. MJTT_UNKNOWN is passed because a pass names no tile.
        CYaku.player_declare_s player_declare_s = new CYaku.player_declare_s();
        player_declare_s.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PASS;
        player_declare_s.tile_count = 0;
        int answer_type = 0;
        int answer_goal = 0;
        switch (on_tutorial_check_answer(pass.m_player, player_declare_s, GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN, ref answer_type, ref answer_goal))
        {
            // Any bad answer sends a tutorial answer packet with m_mark false and returns before
            // the pass is stored, so the player's declaration stays unchanged for another try.
            case CServer.MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD:
            case CServer.MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD1:
            case CServer.MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD2:
            case CServer.MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD3:
            case CServer.MJ_TUTORIAL_ANSWER_TYPE.MJTA_GESTUREBAD:
                m_game.tutorial_correct_answer = false;
                m_game.tutorial_correct_answer_type = (sbyte)answer_type;
                CPacket.pk_tutorial_answer_c pk_tutorial_answer_c = new CPacket.pk_tutorial_answer_c();
                pk_tutorial_answer_c.m_mark = false;
                pk_tutorial_answer_c.m_type = (sbyte)answer_type;
                pk_tutorial_answer_c.m_goal = (sbyte)answer_goal;
                SendPacketToClient(0, pk_tutorial_answer_c);
                return true;
            // Good answers are kept in m_game for OnTutoAnswer and the pass then goes ahead.
            // MJTA_PASS, and any value not listed, also goes ahead without touching the tutorial
            // fields.
            case CServer.MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD:
            case CServer.MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD1:
            case CServer.MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD2:
            case CServer.MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD3:
                m_game.tutorial_correct_answer = true;
                m_game.tutorial_correct_answer_type = (sbyte)answer_type;
                break;
            case CServer.MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS:
                break;
        }
        player.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PASS;
        player.declare_tile_count = 0;
        // If the server copy has no passed ron yet, the flag is read from the CGame component on
        // the "Game" object, so a pass recorded on that side also counts here.
        if (!player.passed_ron)
        {
            GameObject gameObject = GameObject.Find("Game");
            CGame game = (CGame)gameObject.GetComponent(typeof(CGame));
            player.passed_ron = game.get_player(player.uid).get_passed_ron();
        }
        // A riichi player cannot change their hand, so passing on a tile that completes their
        // waits sets passed_ron. The tile on offer depends on player.check.
        if (!player.passed_ron && player.riichi != 0)
        {
            CServer.mj_player_s turn_player = m_game.players[m_game.player_turn];
            GlobalDefines.MJ_TILE_TYPE tile_type = GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
            switch (player.check)
            {
                // On a discard the tile is the last entry in the turn player's discard list, so
                // discard_count must be at least 1 here.
                case CYaku.MJ_YAKU_CHECK.MJY_CHECK_DISCARDED:
                    tile_type = m_game.tiles[turn_player.discards[turn_player.discard_count - 1]];
                    break;
                // For an added kan, the tile on offer is the declared kan tile.
                case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_LATE:
                    tile_type = m_game.tiles[m_game.declare_kan_tile];
                    break;
                // A closed kan only counts when the kan tile completes kokushimusoo. The tile is
                // joined to the hand, the list is sorted and passed to check_kokushimusoo, and if
                // that returns 0, tile_type stays MJTT_UNKNOWN.
                case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_CLOSE:
                    {
                        GlobalDefines.MJ_TILE_TYPE kan_tile = m_game.tiles[m_game.declare_kan_tile];
                        ArrayList arrayList = new ArrayList();
                        arrayList.Add(kan_tile);
                        for (int i = 0; i < player.hand_count; i++)
                        {
                            arrayList.Add(m_game.tiles[player.hands[i]]);
                        }
                        arrayList.Sort();
                        GlobalDefines.MJ_TILE_TYPE[] array = (GlobalDefines.MJ_TILE_TYPE[])arrayList.ToArray(typeof(GlobalDefines.MJ_TILE_TYPE));
                        if (CYakuUtilities.check_kokushimusoo(array, kan_tile, true) != 0)
                        {
                            tile_type = kan_tile;
                        }
                        break;
                    }
            }
            // Waits are compared with the offered tile through MJGetTileAttr rather than by raw
            // type, so any wait sharing the attribute sets passed_ron.
            for (int i = 0; i < player.riichi_wait_count; i++)
            {
                if (GlobalDefines.MJGetTileAttr(player.riichi_wait_tiles[i]) == GlobalDefines.MJGetTileAttr(tile_type))
                {
                    player.passed_ron = true;
                    break;
                }
            }
        }
        // The sender is flagged here as well as the seat named in the packet.
        PlayerFlagSet(uid, CServer.MJ_PLAYER_FLAG.MJPF_RESPONSE);
        // The tutorial server advances immediately. A normal server waits until PlayerFlagGet(0)
        // has bit 2, so the last seat to respond is the one that triggers MJSS_GUK_DECLARED.
        if (is_this_tutorial_server())
        {
            SetState(CServer.MJ_SERVER_STATE.MJSS_GUK_DECLARED, null);
        }
        else if (0 != (PlayerFlagGet(0) & 2))
        {
            SetState(CServer.MJ_SERVER_STATE.MJSS_GUK_DECLARED, null);
        }
        return true;
    }

    /// <summary>
    /// Accepts a client reply (cmdtype 2) during a draw whose ryuukouku_type is MJRT_END_TILE;
    /// other states and draw types are only logged. The client's hand indices are used to reorder
    /// the server hand and the sender is flagged. Once all four seats have flag bit 2, the state
    /// moves to MJSS_GUK_TENPAI.
    /// </summary>
    private bool OnGukRyyukoyku(uint uid, object packet)
    {
        CPacket.pk_guk_ryuukouku_c ryuukouku = (CPacket.pk_guk_ryuukouku_c)packet;
        if (ryuukouku.game_cmdtype == 2)
        {
            if (m_state != CServer.MJ_SERVER_STATE.MJSS_GUK_RYUUKYOKU)
            {
                CUtil.Log("OnGukRyyukoyku : Invalid m_state " + m_state);
            }
            else if (m_game.ryuukouku_type != GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_END_TILE)
            {
                CUtil.Log("OnGukRyyukoyku : m_game.ryuukouku_type != MJRT_END_TILE");
            }
            else
            {
                // Fourteen slots hold the largest hand, and m_hand_tile_count must be at most 14
                // because the loop writes array[i] directly.
                short[] array = new short[14];
                for (int i = 0; i < ryuukouku.m_hand_tile_count; i++)
                {
                    array[i] = ryuukouku.m_hand_tiles[i].index;
                }
                RenewalHandTilesAlongClient(ryuukouku.m_player, array, ryuukouku.m_hand_tile_count);
                PlayerFlagSet(uid, CServer.MJ_PLAYER_FLAG.MJPF_RESPONSE);
                if (0 != (PlayerFlagGet(0) & 2))
                {
                    SetState(CServer.MJ_SERVER_STATE.MJSS_GUK_TENPAI, null);
                }
            }
        }
        else
        {
            CUtil.Log("OnGukRyyukoyku : Invalid cmdtype " + ryuukouku.game_cmdtype);
        }
        return true;
    }

    /// <summary>
    /// Answers a seat's request (cmdtype 1) to use a timeout. The reply is marked cmdtype 2 and
    /// sent with uid 0. It sets m_suitable only when the option rule recognises timeouts and this
    /// seat's timeout_used is false. Nothing on the player is changed here.
    /// </summary>
    private bool OnGukTimeout(uint uid, object packet)
    {
        CPacket.pk_guk_timeout_c request = (CPacket.pk_guk_timeout_c)packet;
        if (request.game_cmdtype == 1)
        {
            CServer.mj_player_s player = m_game.players[request.m_player];
            CPacket.pk_guk_timeout_c response = new CPacket.pk_guk_timeout_c();
            response.game_cmdtype = 2;
            response.m_suitable = false;
            if (m_game.option_rule.mj_optionrule_recognize_timeout() && !player.timeout_used)
            {
                response.m_suitable = true;
            }
            response.m_player = request.m_player;
            SendPacketToClient(0, response);
        }
        else
        {
            CUtil.Log("OnGukTimeout : Invalid cmdtype " + request.game_cmdtype);
        }
        return true;
    }

    /// <summary>
    /// Replies to a timeout-ended request only for a seat whose timeout_used is set; otherwise
    /// nothing is sent.
    /// </summary>
    private bool OnGukTimeoutEnded(uint uid, object packet)
    {
        CPacket.pk_guk_timeout_ended_c request = (CPacket.pk_guk_timeout_ended_c)packet;
        if (request.game_cmdtype == 1)
        {
            CServer.mj_player_s player = m_game.players[request.m_player];
            if (player.timeout_used)
            {
                CPacket.pk_guk_timeout_ended_c response = new CPacket.pk_guk_timeout_ended_c();
                response.m_player = request.m_player;
                response.game_cmdtype = 2;
                SendPacketToClient(0, response);
            }
        }
        else
        {
            CUtil.Log("OnGukTimeoutEnded : Invalid cmdtype " + request.game_cmdtype);
        }
        return true;
    }

    /// <summary>
    /// Echoes a sound request back on the same packet object, relabelled cmdtype 2 and sent with
    /// uid 0.
    /// </summary>
    private bool OnSound(uint uid, object packet)
    {
        CPacket.pk_sound_c sound = (CPacket.pk_sound_c)packet;
        if (sound.game_cmdtype == 1)
        {
            sound.game_cmdtype = 2;
            SendPacketToClient(0, sound);
        }
        else
        {
            CUtil.Log("OnSound : Invalid cmdtype " + sound.game_cmdtype);
        }
        return true;
    }

    private bool OnReplaySave(uint uid, object packet)
    {
        return true;
    }

    /// <summary>
    /// Handles the client acknowledgement (cmdtype 2) of a tutorial scene reset, and only on the
    /// tutorial server in MJSS_TUTO_SCENE_RESET. Without a startup effect, the sender is flagged
    /// and the scene moves to MJSS_TUTO_SCENE_STARTUP once all seats carry flag bit 1. With the
    /// effect set, it goes straight to MJSS_GUK_SETUP.
    /// </summary>
    private bool OnReset(uint uid, object packet)
    {
        CPacket.mj_packet_base_c base_packet = (CPacket.mj_packet_base_c)packet;
        if (base_packet.game_cmdtype != 2)
        {
            CUtil.Log("OnReplaySave : Invalid cmdtype " + base_packet.game_cmdtype);
        }
        else if (is_this_tutorial_server() && m_state == CServer.MJ_SERVER_STATE.MJSS_TUTO_SCENE_RESET)
        {
            if (!m_game.tutorial_scene_startup_effect)
            {
                PlayerFlagSet(uid, CServer.MJ_PLAYER_FLAG.MJPF_RESPONSE);
                if (0 != (PlayerFlagGet(0) & 1))
                {
                    SetState(CServer.MJ_SERVER_STATE.MJSS_TUTO_SCENE_STARTUP, null);
                }
            }
            else
            {
                SetState(CServer.MJ_SERVER_STATE.MJSS_GUK_SETUP, null);
            }
        }
        return true;
    }

    /// <summary>
    /// Applies a requested wall layout before a hand is set up. The sender is flagged, and when
    /// IsCheatableUser is false the wall is left untouched and setup starts at once. Otherwise, if
    /// the sender's flags include bit 2, optional dice and offset fields are applied, the listed
    /// tiles are swapped into place from the break point, and the wall is logged before setup. A
    /// value of -1 in m_dice or m_broken means that field is not set.
    /// </summary>
    private bool OnTileSet(uint uid, object packet)
    {
        CPacket.pk_tileset_c tileset = (CPacket.pk_tileset_c)packet;
        if (tileset.game_cmdtype != 1)
        {
            CUtil.Log("OnTileSet : Invalid cmdtype");
            return true;
        }
        PlayerFlagSet(uid, CServer.MJ_PLAYER_FLAG.MJPF_RESPONSE);
        if (!m_scpGlobal.IsCheatableUser())
        {
            SetState(CServer.MJ_SERVER_STATE.MJSS_GUK_SETUP, null);
            return true;
        }
        // Without flag bit 2 on the sender the handler returns here and the state stays where it
        // is.
        if (0 == (PlayerFlagGet(uid) & 2))
        {
            return true;
        }
        if (-1 != tileset.m_dice)
        {
            // The requested total is clamped to 2..12 and split into two dice. A total of 12
            // forces 6+6. Above 7 the first die comes from RndRange(dice - 6, 7), at 7 or below
            // from RndRange(1, dice). The second die is the remainder, so a total of 9 with a
            // first die of 4 gives 4+5.
            int dice = Math.Min(12, Math.Max(2, tileset.m_dice));
            if (dice == 12)
            {
                m_game.dice1 = 6;
            }
            else if (dice > 7)
            {
                m_game.dice1 = (sbyte)RandFuncs.RndRange(dice - 6, 7);
            }
            else
            {
                m_game.dice1 = (sbyte)RandFuncs.RndRange(1, dice);
            }
            m_game.dice2 = (sbyte)(dice - m_game.dice1);
            int dice_sum = m_game.dice1 + m_game.dice2;
            // (16 - sum - lead) % 4 selects one of four 34-tile walls, and sum * 2 is the offset
            // into it. With sum 7 and player_lead 0: (16 - 7) % 4 = 1, so broken = 34 + 14 = 48.
            // The +16 keeps the left operand positive for totals up to 12 and leads 0 to 3.
            m_game.broken = (short)((-dice_sum - m_game.player_lead + 16) % 4 * 34 + dice_sum * 2);
        }
        // Subtracting m_broken shifts where placement starts; it is added back after the loop, so
        // m_game.broken ends as it was before.
        if (-1 != tileset.m_broken)
        {
            m_game.broken -= (short)tileset.m_broken;
        }
        // Each requested tile goes to position broken + index, wrapping at 136. The search begins
        // at the same relative index, so tiles already placed at earlier positions are never taken
        // back. The first match found is swapped in.
        for (int index = 0; index < tileset.m_count; index++)
        {
            GlobalDefines.MJ_TILE_TYPE tile_type = (GlobalDefines.MJ_TILE_TYPE)tileset.m_tileset[index];
            int target = (m_game.broken + index + 136) % 136;
            for (int search = index; search < 136; search++)
            {
                int source = (m_game.broken + search + 136) % 136;
                if (m_game.tiles[source] == tile_type)
                {
                    GlobalDefines.MJ_TILE_TYPE swap = m_game.tiles[target];
                    m_game.tiles[target] = m_game.tiles[source];
                    m_game.tiles[source] = swap;
                    break;
                }
                // Reaching position 135 without a match logs a warning and the slot keeps its
                // tile; a match at 135 breaks out before this check.
                if (search == 135)
                {
                    CUtil.LogWarning("TileSet Error (index: " + index + " type: " + tile_type + ")");
                }
            }
        }
        if (-1 != tileset.m_broken)
        {
            m_game.broken += (short)tileset.m_broken;
        }
        // The log lists the whole wall, with a line break after the tile at index broken and
        // another once four tiles from the break onward have been listed.
        int count = 0;
        string str = "Server Tile set(broken" + m_game.broken + ") : ";
        for (int i = 0; i < m_game.tiles.Length; i++)
        {
            str = str + m_game.tiles[i] + ", ";
            if (i == m_game.broken)
            {
                str += "\n";
            }
            if (i >= m_game.broken)
            {
                count++;
                if (count == 4)
                {
                    str += "\n";
                }
            }
        }
        CUtil.Log(str);
        SetState(CServer.MJ_SERVER_STATE.MJSS_GUK_SETUP, null);
        return true;
    }

    /// <summary>
    /// Handles a client acknowledgement (cmdtype 2) in MJSS_GAME_CLEANUP. It sets the sender's
    /// response flag and clears its ready flag, then sends that sender a game end packet. The clear
    /// goes through PlayerFlagClear, so the response timer is restarted too.
    /// </summary>
    private bool OnGameCleanUp(uint uid, object packet)
    {
        CPacket.mj_packet_base_c base_packet = (CPacket.mj_packet_base_c)packet;
        if (base_packet.game_cmdtype != 2)
        {
            CUtil.Log("OnGameCleanUp : Invalid cmdtype " + base_packet.game_cmdtype);
        }
        else if (m_state != CServer.MJ_SERVER_STATE.MJSS_GAME_CLEANUP)
        {
            CUtil.Log("OnGameCleanUp : Invalid m_state " + m_state);
        }
        else
        {
            PlayerFlagSet(uid, CServer.MJ_PLAYER_FLAG.MJPF_RESPONSE);
            PlayerFlagClear(uid, CServer.MJ_PLAYER_FLAG.MJPF_READY);
            CPacket.pk_game_end_c game_end = new CPacket.pk_game_end_c();
            SendPacketToClient(uid, game_end);
        }
        return true;
    }

    private bool OnGameUsingInsurance(uint uid, object packet)
    {
        return true;
    }

    /// <summary>
    /// Applies admin commands sent as requests (cmdtype 1), reusing the same packet as the reply
    /// with cmdtype 2. SET commands write a game field only when m_value is in range and reply only
    /// then, except SET_SPLAY, which replies even when the value is ignored. VIEW_INFO and VIEW_LOG
    /// toggle per-seat output for the sender's own seat.
    /// </summary>
    private bool OnAdminCommandGame(uint uid, object packet)
    {
        CPacket.pk_admin_command_game_c command = (CPacket.pk_admin_command_game_c)packet;
        if (command.game_cmdtype == 1)
        {
            command.game_cmdtype = 2;
            switch ((GlobalDefines.ADMIN_COMMAND)command.m_command_type)
            {
                case GlobalDefines.ADMIN_COMMAND.SET:
                    switch ((GlobalDefines.ADMIN_DATA)command.m_data_type)
                    {
                        case GlobalDefines.ADMIN_DATA.SET_GUK:
                            // guk accepts 0..3 and jan accepts 0..1; repeat, score1000 and
                            // score100 each accept 0..20.
                            if (0 <= command.m_value && command.m_value < 4)
                            {
                                m_game.guk = (int)command.m_value;
                                SendPacketToClient(uid, command);
                            }
                            break;
                        case GlobalDefines.ADMIN_DATA.SET_JANG:
                            if (0 <= command.m_value && command.m_value < 2)
                            {
                                m_game.jan = (int)command.m_value;
                                SendPacketToClient(uid, command);
                            }
                            break;
                        case GlobalDefines.ADMIN_DATA.SET_REPEAT:
                            if (0 <= command.m_value && command.m_value < 21)
                            {
                                m_game.repeat = (int)command.m_value;
                                SendPacketToClient(uid, command);
                            }
                            break;
                        case GlobalDefines.ADMIN_DATA.SET_RICHIBAR:
                            if (0 <= command.m_value && command.m_value < 21)
                            {
                                m_game.score1000 = (int)command.m_value;
                                SendPacketToClient(uid, command);
                            }
                            break;
                        case GlobalDefines.ADMIN_DATA.SET_TUMIBAR:
                            if (0 <= command.m_value && command.m_value < 21)
                            {
                                m_game.score100 = (int)command.m_value;
                                SendPacketToClient(uid, command);
                            }
                            break;
                        case GlobalDefines.ADMIN_DATA.SET_SPLAY:
                            if (0 <= command.m_value && command.m_value <= 2)
                            {
                                m_game.special_play = (GlobalDefines.MJ_SPECIAL_PLAY)(int)command.m_value;
                            }
                            SendPacketToClient(uid, command);
                            break;
                        case GlobalDefines.ADMIN_DATA.SET_LOGLEVEL:
                            break;
                        case GlobalDefines.ADMIN_DATA.SET_SCORE:
                            // Scores 0..199999 are accepted. A zero m_uid targets the sender, and
                            // the reply carries the resolved uid. No reply is sent if no seat has
                            // that uid.
                            if (0 <= command.m_value && command.m_value < 200000)
                            {
                                uint target_uid = (0 != command.m_uid) ? command.m_uid : uid;
                                for (int i = 0; i < m_game.players.Length; i++)
                                {
                                    if (m_game.players[i].uid == target_uid)
                                    {
                                        m_game.players[i].score = (int)command.m_value;
                                        command.m_uid = target_uid;
                                        SendPacketToClient(uid, command);
                                        break;
                                    }
                                }
                            }
                            break;
                        case GlobalDefines.ADMIN_DATA.SET_TUMOTILE:
                            // Tile types 0..37 are stored by seat index in tumo_tile_set, and the
                            // reply again carries the resolved uid.
                            if (0 <= command.m_value && command.m_value <= 37)
                            {
                                uint target_uid = (0 != command.m_uid) ? command.m_uid : uid;
                                for (int i = 0; i < m_game.players.Length; i++)
                                {
                                    if (m_game.players[i].uid == target_uid)
                                    {
                                        m_game.m_admin_command.tumo_tile_set[i] = (GlobalDefines.MJ_TILE_TYPE)(int)command.m_value;
                                        command.m_uid = target_uid;
                                        SendPacketToClient(uid, command);
                                        break;
                                    }
                                }
                            }
                            break;
                        case GlobalDefines.ADMIN_DATA.SET_ENDGUK:
                            SendPacketToClient(uid, command);
                            break;
                        case GlobalDefines.ADMIN_DATA.SET_ENDGAME:
                            SendPacketToClient(uid, command);
                            break;
                    }
                    break;
                case GlobalDefines.ADMIN_COMMAND.VIEW:
                    switch ((GlobalDefines.ADMIN_DATA)command.m_data_type)
                    {
                        case GlobalDefines.ADMIN_DATA.VIEW_UID:
                            SendPacketToClient(uid, command);
                            break;
                        case GlobalDefines.ADMIN_DATA.VIEW_INFO:
                            for (int i = 0; i < m_game.players.Length; i++)
                            {
                                if (m_game.players[i].uid == uid)
                                {
                                    // An m_value of 1 turns the setting on; any other value turns
                                    // it off.
                                    m_game.m_admin_command.send_player_info_on[i] = command.m_value == 1;
                                    SendPacketToClient(uid, command);
                                    break;
                                }
                            }
                            SendPacketToClient(uid, command);
                            break;
                        case GlobalDefines.ADMIN_DATA.VIEW_LOG:
                            for (int i = 0; i < m_game.players.Length; i++)
                            {
                                if (m_game.players[i].uid == uid)
                                {
                                    // Same toggle as above, applied to the sender seat's log
                                    // output.
                                    m_game.m_admin_command.send_player_log_on[i] = command.m_value == 1;
                                    SendPacketToClient(uid, command);
                                    break;
                                }
                            }
                            break;
                    }
                    break;
            }
        }
        else
        {
            CUtil.Log("OnAdminCommandGame : Invalid cmdtype " + command.game_cmdtype);
        }
        return true;
    }

    /// <summary>
    /// Starts a tutorial chapter. A request (cmdtype 1) sets tutorial_chapter_startup and first
    /// cleans up the current scene; OnTutoSceneCleanUp then sees the flag and enters
    /// MJSS_TUTO_CHAPTER_STARTUP. The client's reply (cmdtype 2) in that state flags the sender and
    /// moves on to MJSS_TUTO_SCENE_RESET.
    /// </summary>
    private bool OnTutoChapterStartup(uint uid, object packet)
    {
        CPacket.mj_packet_base_c base_packet = (CPacket.mj_packet_base_c)packet;
        switch (base_packet.game_cmdtype)
        {
            case 1:
                m_game.tutorial_chapter_startup = true;
                SetState(CServer.MJ_SERVER_STATE.MJSS_TUTO_SCENE_CLEANUP, null);
                break;
            case 2:
                if (m_state == CServer.MJ_SERVER_STATE.MJSS_TUTO_CHAPTER_STARTUP)
                {
                    PlayerFlagSet(uid, CServer.MJ_PLAYER_FLAG.MJPF_RESPONSE);
                    SetState(CServer.MJ_SERVER_STATE.MJSS_TUTO_SCENE_RESET, null);
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// Continues play after the client acknowledges (cmdtype 2) a tutorial answer. After the sender
    /// is flagged, the current state decides what happens. In the call, kan and riichi states, a
    /// correct answer is consumed and play moves to the next step. Tsumo and ron go to scoring
    /// without clearing the answer flag. In the drawed, discarded and kaned states, a wrong answer
    /// re-enters the same state so the step can be tried again.
    /// </summary>
    private bool OnTutoAnswer(uint uid, object packet)
    {
        CPacket.mj_packet_base_c base_packet;
        base_packet = (CPacket.mj_packet_base_c)packet;
        if (base_packet.game_cmdtype != 2)
        {
            CUtil.Log("OnGameCleanUp : Invalid cmdtype " + base_packet.game_cmdtype);
        }
        else
        {
            PlayerFlagSet(uid, CServer.MJ_PLAYER_FLAG.MJPF_RESPONSE);
            switch (m_state)
            {
                case CServer.MJ_SERVER_STATE.MJSS_GUK_PON:
                case CServer.MJ_SERVER_STATE.MJSS_GUK_CHI:
                    if (m_game.tutorial_correct_answer)
                    {
                        m_game.tutorial_correct_answer = false;
                        SetState(CServer.MJ_SERVER_STATE.MJSS_GUK_SNATCHED, null);
                    }
                    break;
                // An open kan needs a replacement draw, so m_flow_for_draw is set to MJSF_FDR_KAN
                // before MJSS_GUK_DRAW. Closed and added kans set the same flow but pass through
                // MJSS_GUK_KANED first.
                case CServer.MJ_SERVER_STATE.MJSS_GUK_KAN:
                    if (m_game.tutorial_correct_answer)
                    {
                        m_game.tutorial_correct_answer = false;
                        m_flow_for_draw = CServer.MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_KAN;
                        SetState(CServer.MJ_SERVER_STATE.MJSS_GUK_DRAW, null);
                    }
                    break;
                case CServer.MJ_SERVER_STATE.MJSS_GUK_KAN_CLOSE:
                case CServer.MJ_SERVER_STATE.MJSS_GUK_KAN_LATE:
                    if (m_game.tutorial_correct_answer)
                    {
                        m_game.tutorial_correct_answer = false;
                        m_flow_for_draw = CServer.MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_KAN;
                        SetState(CServer.MJ_SERVER_STATE.MJSS_GUK_KANED, null);
                    }
                    break;
                case CServer.MJ_SERVER_STATE.MJSS_GUK_RIICHI:
                    if (m_game.tutorial_correct_answer)
                    {
                        m_game.tutorial_correct_answer = false;
                        SetState(CServer.MJ_SERVER_STATE.MJSS_GUK_DISCARDED, null);
                    }
                    break;
                case CServer.MJ_SERVER_STATE.MJSS_GUK_TSUMO:
                case CServer.MJ_SERVER_STATE.MJSS_GUK_RON:
                    if (m_game.tutorial_correct_answer)
                    {
                        SetState(CServer.MJ_SERVER_STATE.MJSS_GUK_SCORE, null);
                    }
                    break;
                case CServer.MJ_SERVER_STATE.MJSS_GUK_DRAWED:
                    if (!m_game.tutorial_correct_answer)
                    {
                        SetState(CServer.MJ_SERVER_STATE.MJSS_GUK_DRAWED, null);
                    }
                    break;
                case CServer.MJ_SERVER_STATE.MJSS_GUK_DISCARDED:
                    if (!m_game.tutorial_correct_answer)
                    {
                        SetState(CServer.MJ_SERVER_STATE.MJSS_GUK_DISCARDED, null);
                    }
                    break;
                case CServer.MJ_SERVER_STATE.MJSS_GUK_KANED:
                    if (!m_game.tutorial_correct_answer)
                    {
                        SetState(CServer.MJ_SERVER_STATE.MJSS_GUK_KANED, null);
                    }
                    break;
            }
        }
        return true;
    }

    /// <summary>
    /// Handles tutorial scene cleanup. A request (cmdtype 1) enters MJSS_TUTO_SCENE_CLEANUP, and
    /// the reply in that state flags the sender and picks the next step. A pending chapter startup
    /// takes priority and is cleared. Otherwise tutorial_chapter_clear chooses chapter cleanup over
    /// a scene reset.
    /// </summary>
    private bool OnTutoSceneCleanUp(uint uid, object packet)
    {
        CPacket.mj_packet_base_c base_packet = (CPacket.mj_packet_base_c)packet;
        switch (base_packet.game_cmdtype)
        {
            case 1:
                SetState(CServer.MJ_SERVER_STATE.MJSS_TUTO_SCENE_CLEANUP, null);
                break;
            case 2:
                if (m_state == CServer.MJ_SERVER_STATE.MJSS_TUTO_SCENE_CLEANUP)
                {
                    PlayerFlagSet(uid, CServer.MJ_PLAYER_FLAG.MJPF_RESPONSE);
                    if (m_game.tutorial_chapter_startup)
                    {
                        m_game.tutorial_chapter_startup = false;
                        SetState(CServer.MJ_SERVER_STATE.MJSS_TUTO_CHAPTER_STARTUP, null);
                    }
                    else
                    {
                        SetState(m_game.tutorial_chapter_clear ? CServer.MJ_SERVER_STATE.MJSS_TUTO_CHAPTER_CLEANUP : CServer.MJ_SERVER_STATE.MJSS_TUTO_SCENE_RESET, null);
                    }
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// Ends a tutorial chapter. A request sets tutorial_chapter_clear and runs scene cleanup first,
    /// which then routes to MJSS_TUTO_CHAPTER_CLEANUP. The client's reply in that state flags the
    /// sender and opens MJSS_TUTO_CHAPTER_SELECT.
    /// </summary>
    private bool OnTutoChapterCleanUp(uint uid, object packet)
    {
        CPacket.mj_packet_base_c base_packet = (CPacket.mj_packet_base_c)packet;
        switch (base_packet.game_cmdtype)
        {
            case 1:
                m_game.tutorial_chapter_clear = true;
                SetState(CServer.MJ_SERVER_STATE.MJSS_TUTO_SCENE_CLEANUP, null);
                break;
            case 2:
                if (m_state == CServer.MJ_SERVER_STATE.MJSS_TUTO_CHAPTER_CLEANUP)
                {
                    PlayerFlagSet(uid, CServer.MJ_PLAYER_FLAG.MJPF_RESPONSE);
                    SetState(CServer.MJ_SERVER_STATE.MJSS_TUTO_CHAPTER_SELECT, null);
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// While waiting for players, the first seat with uid 0 takes the new uid and is initialised,
    /// and the fourth arrival moves the state to MJSS_WAIT_FOR_READY. A uid of 0 therefore marks an
    /// empty seat, and in the flag methods it means every seat. Returns true in the waiting state
    /// even when no seat is free; in any other state it logs and returns false.
    /// </summary>
    public bool enter(uint uid)
    {
        if (m_state == CServer.MJ_SERVER_STATE.MJSS_WAIT_FOR_PLAYERS)
        {
            for (int i = 0; i < m_game.players.Length; i++)
            {
                if (0 == m_game.players[i].uid)
                {
                    m_game.players[i].uid = uid;
                    m_game.players[i].init();
                    m_game.player_count++;
                    if (4 == m_game.player_count)
                    {
                        SetState(CServer.MJ_SERVER_STATE.MJSS_WAIT_FOR_READY, null);
                    }
                    break;
                }
            }
            return true;
        }
        CUtil.Log("fail virtual server::enter() : current state " + m_state);
        return false;
    }

    public void cleanup()
    {
        m_state = CServer.MJ_SERVER_STATE.MJSS_NONE;
    }

    /// <summary>
    /// Sets flag bits on one seat, or on all four when uid is 0. An unknown uid is ignored after
    /// GetPlayer logs it.
    /// </summary>
    public void PlayerFlagSet(uint uid, CServer.MJ_PLAYER_FLAG flag)
    {
        uint flagBits = (uint)flag;
        if (0 == uid)
        {
            for (int i = 0; i < 4; i++)
            {
                m_game.players[i].flag |= flagBits;
            }
        }
        else
        {
            CServer.mj_player_s player = GetPlayer(uid);
            if (player != null)
            {
                player.flag |= flagBits;
            }
        }
    }

    /// <summary>
    /// With uid 0 this returns the AND of all four seats' flags, starting from all ones, so a bit
    /// is set only when every seat has it; flags 3, 2, 2 and 6 give 2. An unknown uid returns 0.
    /// </summary>
    public uint PlayerFlagGet(uint uid)
    {
        uint flags;
        if (0 == uid)
        {
            flags = uint.MaxValue;
            for (int i = 0; i < 4; i++)
            {
                flags &= m_game.players[i].flag;
            }
        }
        else
        {
            CServer.mj_player_s player = GetPlayer(uid);
            if (player != null)
            {
                flags = player.flag;
            }
            else
            {
                flags = 0;
            }
        }
        return flags;
    }

    /// <summary>
    /// Clears flag bits and restarts the response timer. The current state is saved in
    /// m_flaged_state and m_flaged_time is set to m_lifetime. m_limit_time becomes 20 plus a
    /// per-state allowance: the option rule's limited time in drawed or snatched, 6 in discarded or
    /// kaned, 5 in ryuukyoku, and 0 otherwise. Clearing in MJSS_GUK_DISCARDED gives 26. The timer
    /// restarts even when the uid matches no seat.
    /// </summary>
    public void PlayerFlagClear(uint uid, CServer.MJ_PLAYER_FLAG flag)
    {
        uint mask = (uint)flag;
        uint limit_time = 0;
        m_flaged_state = m_state;
        switch (m_state)
        {
            case CServer.MJ_SERVER_STATE.MJSS_GUK_DRAWED:
                limit_time = (uint)m_game.option_rule.get_time_of_limited();
                break;
            case CServer.MJ_SERVER_STATE.MJSS_GUK_DISCARDED:
                limit_time = 6;
                break;
            case CServer.MJ_SERVER_STATE.MJSS_GUK_SNATCHED:
                limit_time = (uint)m_game.option_rule.get_time_of_limited();
                break;
            case CServer.MJ_SERVER_STATE.MJSS_GUK_KANED:
                limit_time = 6;
                break;
            case CServer.MJ_SERVER_STATE.MJSS_GUK_RYUUKYOKU:
                limit_time = 5;
                break;
        }
        limit_time += 20;
        if (0 == uid)
        {
            for (int i = 0; i < 4; i++)
            {
                m_game.players[i].flag &= ~mask;
            }
            m_flaged_time = m_lifetime;
            m_limit_time = limit_time;
        }
        else
        {
            CServer.mj_player_s player = GetPlayer(uid);
            if (player != null)
            {
                player.flag &= ~mask;
            }
            m_flaged_time = m_lifetime;
            m_limit_time = limit_time;
        }
    }

    /// <summary>
    /// Scans only the first hand_count entries, so slots past the hand are ignored.
    /// </summary>
    private bool CheckPlayerHandTile(CServer.mj_player_s player, short tile_index)
    {
        for (int i = 0; i < player.hand_count; i++)
        {
            if (player.hands[i] == tile_index)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Removes the first occurrence by shifting later entries left, which keeps tile order. It then
    /// writes -1 into the vacated last slot and decrements hand_count. If the tile is absent, it
    /// logs and returns false.
    /// </summary>
    private bool RemovePlayerHandTile(CServer.mj_player_s player, short tile_index)
    {
        for (int i = 0; i < player.hand_count; i++)
        {
            if (player.hands[i] == tile_index)
            {
                for (i++; i < player.hand_count; i++)
                {
                    player.hands[i - 1] = player.hands[i];
                }
                player.hands[player.hand_count - 1] = -1;
                player.hand_count--;
                return true;
            }
        }
        CUtil.Log("RemovePlayerHandTile() : return false");
        return false;
    }

    /// <summary>
    /// Adopts the client's tile order only when the seat index is 0..3, the counts agree, and every
    /// server tile index appears somewhere in the client array. Failing any of these, the hand is
    /// left as it was.
    /// </summary>
    private void RenewalHandTilesAlongClient(sbyte player_index, short[] pk_hand_tiles, int pk_hand_tile_count)
    {
        if (player_index < 0 || player_index >= 4)
        {
            return;
        }
        CServer.mj_player_s player = m_game.players[player_index];
        if (player.hand_count != pk_hand_tile_count)
        {
            return;
        }
        int matched = 0;
        for (int i = 0; i < player.hand_count; i++)
        {
            for (int j = 0; j < pk_hand_tile_count; j++)
            {
                if (player.hands[i] == pk_hand_tiles[j])
                {
                    matched++;
                    break;
                }
            }
        }
        if (player.hand_count != matched)
        {
            return;
        }
        for (int k = 0; k < player.hand_count; k++)
        {
            player.hands[k] = pk_hand_tiles[k];
        }
    }

    /// <summary>
    /// Searches the four seats by uid in order and returns the first match, or logs and returns
    /// null.
    /// </summary>
    private CServer.mj_player_s GetPlayer(uint uid)
    {
        for (int i = 0; i < 4; i++)
        {
            if (m_game.players[i].uid == uid)
            {
                return m_game.players[i];
            }
        }
        CUtil.Log("GetPlayer() : return null");
        return null;
    }

    /// <summary>
    /// When windSelect is one of the four winds, the local player's seat i is put on that wind with
    /// lead = (i - wind + 4) % 4, so seat 2 with a wind value of 1 makes seat 1 the lead.
    /// Otherwise, or if the local uid is not seated, the lead comes from RndRange(0, player_count).
    /// </summary>
    private sbyte get_player_lead()
    {
        switch (windSelect)
        {
            case GlobalDefines.MJ_WIND.MJW_TON:
            case GlobalDefines.MJ_WIND.MJW_NAN:
            case GlobalDefines.MJ_WIND.MJW_SHA:
            case GlobalDefines.MJ_WIND.MJW_PEI:
                for (int i = 0; i < m_game.players.Length; i++)
                {
                    if (m_game.players[i].uid == m_scpGame.GetMyUID())
                    {
                        int wind = (int)windSelect;
                        return (sbyte)((i - wind + 4) % 4);
                    }
                }
                break;
        }
        return (sbyte)RandFuncs.RndRange(0, m_game.player_count);
    }

    /// <summary>
    /// Dora indicators count back from the break two tiles at a time, starting 6 tiles before it,
    /// and the +136 keeps the modulo non-negative. With broken 48, dora 0 is at 42 and dora 1 at
    /// 40, while URA_DORA_INDEX takes the next tile of each pair, 43 and 41.
    /// </summary>
    private short DORA_INDEX(short dora_index)
    {
        return (short)((m_game.broken - 6 - 2 * dora_index + 136) % 136);
    }

    private short URA_DORA_INDEX(short dora_index)
    {
        return (short)((m_game.broken - 6 - 2 * dora_index + 1 + 136) % 136);
    }

    /// <summary>
    /// Counts back one tile per index from just before the break: with broken 48, index 0 gives 47
    /// and index 1 gives 46; with broken 0, index 0 wraps to 135.
    /// </summary>
    public short PUTDOWN_DORA_INDEX(short dora_index)
    {
        return (short)((m_game.broken - dora_index - 1 + 136) % 136);
    }

    /// <summary>
    /// Collects the winner's yakus worth 13 fan or more, then walks yaku_effect in order and
    /// returns the first one the winner holds, so the order of yaku_effect sets priority.
    /// MJYT_JAPAN_MIN is returned when no yaku qualifies or none appears in yaku_effect.
    /// </summary>
    private CYaku.MJ_YAKU_TYPE FindYakumanEffectYaku(CServer.mj_winner_s winner)
    {
        List<CYaku.MJ_YAKU_TYPE> list = new List<CYaku.MJ_YAKU_TYPE>();
        for (int i = 0; i < winner.yaku_count; i++)
        {
            CYaku.yaku_jp_fan_s yaku_jp_fan_s = winner.yakus[i];
            if (yaku_jp_fan_s.fan >= 13)
            {
                list.Add((CYaku.MJ_YAKU_TYPE)yaku_jp_fan_s.yaku_type);
            }
        }
        if (list.Count == 0)
        {
            return CYaku.MJ_YAKU_TYPE.MJYT_JAPAN_MIN;
        }
        foreach (CYaku.MJ_YAKU_TYPE effect_yaku in yaku_effect)
        {
            foreach (CYaku.MJ_YAKU_TYPE winner_yaku in list)
            {
                if (effect_yaku == winner_yaku)
                {
                    return effect_yaku;
                }
            }
        }
        return CYaku.MJ_YAKU_TYPE.MJYT_JAPAN_MIN;
    }

    /// <summary>
    /// Returns true only when uid is seated and the skill type is SKILL_TIMEOUT or
    /// SKILL_TIMEOUT_FREE; no game state is changed.
    /// </summary>
    private bool using_skill_item(uint uid, int item_info2)
    {
        int index = 0;
        for (; index < 4; index++)
        {
            if (m_game.players[index].uid == uid)
            {
                break;
            }
        }
        if (index == 4)
        {
            return false;
        }
        switch ((CServer.SKILL_TYPE)item_info2)
        {
            case CServer.SKILL_TYPE.SKILL_TIMEOUT:
            case CServer.SKILL_TYPE.SKILL_TIMEOUT_FREE:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Only the local player's uid, and only while logged in, gets the global base score data;
    /// every other uid receives the default-constructed info.
    /// </summary>
    public CPlayerInfo.mj_player_info_jp_s get_player_info(uint uid)
    {
        CPlayerInfo.mj_player_info_jp_s player_info = new CPlayerInfo.mj_player_info_jp_s(0);
        if (m_scpGame.GetMyUID() == uid)
        {
            if (m_scpGlobal.IsLogIn())
            {
                player_info.info = m_scpGlobal.m_sBaseScoreEx;
            }
        }
        return player_info;
    }

    public class mj_player_meld_s
    {
        public GlobalDefines.MJ_MELD_TYPE meld_type;
        public short tile_count;
        public sbyte stolen_player;
        /// <summary>
        /// SizeConst 4 lets the array marshal as a fixed inline block, and the constructor
        /// allocates exactly four slots to match.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public short[] tiles;

        public mj_player_meld_s()
        {
            tiles = new short[4];
        }
    }

    public struct mj_player_state_s
    {
        public bool bot;
        public bool exit;
        public bool away;
        public bool reconnect_able;
        public bool rejoining;

        /// <summary>
        /// Clears all five status flags together.
        /// </summary>
        public void reset()
        {
            bot = false;
            exit = false;
            away = false;
            reconnect_able = false;
            rejoining = false;
        }
    }

    public partial class mj_admin_command_s
    {
        public bool end_game;
        public bool end_guk;
    }
}
