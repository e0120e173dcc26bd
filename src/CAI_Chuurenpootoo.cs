/*
 * Computer player for closed hands concentrated in one suit. check_suitable picks the suit with at
 * least 11 tiles and sets aside one each of its 2 to 8 plus all of its 1s and 9s. It passes when 1
 * to 3 tiles are left over, preferring tiles outside that suit as the leftover. When it passes,
 * every hook reports suitable_level 10, but only the draw discard and a closed kan of a 1 or 9
 * act; chi, pon, open kan and the riichi discard are declined.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class CAI_Chuurenpootoo : CAI_Base
{

    public CAI_Chuurenpootoo()
    {
    }

    /// <summary>
    /// Discards the first hand tile whose attribute matches the type chosen from the leftover
    /// tiles.
    /// </summary>
    public override short decide_discard_tile_on_draw(CPlayer player_mine, ref int suitable_level)
    {
        ArrayList filtered_tile_cont = new ArrayList();

        if (!check_suitable(player_mine, filtered_tile_cont, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DRAW))
        {
            return -1;
        }

        if (player_mine == null)
        {
            return -1;
        }

        ArrayList dtc = find_best_discard_tile_cont(player_mine, filtered_tile_cont);
        GlobalDefines.MJ_TILE_TYPE pai = find_best_discard_tile(player_mine, dtc);

        foreach (short tile in player_mine.get_hand_tile_cont())
        {
            if (GlobalDefines.MJGetTileAttr(pai) == GlobalDefines.MJGetTileAttr(m_scpGame.get_tile_type(tile)))
            {
                suitable_level = 10;
                return tile;
            }
        }

        return -1;
    }

    /// <summary>
    /// Reports level 10 when suitable yet returns -1, so no riichi discard is picked here.
    /// </summary>
    public override short decide_discard_tile_on_riichi(CPlayer player_mine, ref int suitable_level)
    {
        ArrayList filtered_tile_cont = new ArrayList();

        if (check_suitable(player_mine, filtered_tile_cont, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RIICHI))
        {
            suitable_level = 10;
        }

        return -1;
    }

    /// <summary>
    /// Declining the call keeps the hand menzen, which check_suitable requires.
    /// </summary>
    public override bool decide_chi(CPlayer player_mine, ArrayList tile_type_cont, ref int suitable_level)
    {
        ArrayList filtered_tile_cont = new ArrayList();

        if (!check_suitable(player_mine, filtered_tile_cont, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI))
        {
            return false;
        }

        suitable_level = 10;
        return false;
    }

    public override bool decide_pon(CPlayer player_mine, ArrayList tile_type_cont, ref int suitable_level)
    {
        ArrayList filtered_tile_cont = new ArrayList();

        if (!check_suitable(player_mine, filtered_tile_cont, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON))
        {
            return false;
        }

        suitable_level = 10;
        return false;
    }

    public override bool decide_kan(CPlayer player_mine, ref int suitable_level)
    {
        ArrayList filtered_tile_cont = new ArrayList();

        if (!check_suitable(player_mine, filtered_tile_cont, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN))
        {
            return false;
        }

        suitable_level = 10;
        return false;
    }

    /// <summary>
    /// Accepts at the first closed kan option whose tile is a 1 or 9. Reaching an option that isn't
    /// MJPD_KAN_CLOSED declines, and other closed options are passed over.
    /// </summary>
    public override bool decide_kan_closed(CPlayer player_mine, ref int suitable_level)
    {
        ArrayList filtered_tile_cont = new ArrayList();

        if (!check_suitable(player_mine, filtered_tile_cont, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN))
        {
            return false;
        }

        if (player_mine == null)
        {
            return false;
        }

        ArrayList kan_cont = player_mine.get_yaku().get_info_declare().kan_cont;

        foreach (CYaku.player_declare_s kan_data in kan_cont)
        {
            if (kan_data.declare != GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED)
            {
                return false;
            }

            if (GlobalDefines.SAME_MJTA_SUIT(GlobalDefines.MJGetTileAttr(kan_data.tiles[0]), GlobalDefines.MJ_TILE_ATTR.MJTA_SUIT1) ||
                GlobalDefines.SAME_MJTA_SUIT(GlobalDefines.MJGetTileAttr(kan_data.tiles[0]), GlobalDefines.MJ_TILE_ATTR.MJTA_SUIT9))
            {
                suitable_level = 10;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Appends the hand's tile types to filtered_tile_cont without clearing it, then trims the list
    /// to the tiles outside the target pattern.
    /// </summary>
    bool check_suitable(CPlayer player_mine, ArrayList filtered_tile_cont, GlobalDefines.MJ_PLAYER_DECLARE declare_type)
    {
        if (get_ai_level() < 1)
        {
            return false;
        }

        if (player_mine == null)
        {
            return false;
        }

        if (!player_mine.get_yaku().get_info_anal().menzen)
        {
            return false;
        }

        foreach (short tile_pai in player_mine.get_hand_tile_cont())
        {
            filtered_tile_cont.Add(m_scpGame.get_tile_type(tile_pai));
        }

        int cont_crk = 0;
        int cont_dot = 0;
        int cont_bam = 0;

        foreach (GlobalDefines.MJ_TILE_TYPE tile in filtered_tile_cont)
        {
            if ((GlobalDefines.MJGetTileAttr(tile) & (ushort)GlobalDefines.MJ_TILE_ATTR.MJTA_CRKS) != 0)
            {
                cont_crk++;
            }
            else if ((GlobalDefines.MJGetTileAttr(tile) & (ushort)GlobalDefines.MJ_TILE_ATTR.MJTA_DOTS) != 0)
            {
                cont_dot++;
            }
            else if ((GlobalDefines.MJGetTileAttr(tile) & (ushort)GlobalDefines.MJ_TILE_ATTR.MJTA_BAMS) != 0)
            {
                cont_bam++;
            }
        }

        // Ties between suits resolve to MJTA_CRKS first, then MJTA_DOTS, then MJTA_BAMS.
        int max_cont = Mathf.Max(Mathf.Max(cont_crk, cont_dot), cont_bam);

        if (max_cont < 11)
        {
            return false;
        }

        GlobalDefines.MJ_TILE_ATTR max_suit = GlobalDefines.MJ_TILE_ATTR.MJTA_BAMS;

        if (max_cont == cont_crk)
        {
            max_suit = GlobalDefines.MJ_TILE_ATTR.MJTA_CRKS;
        }
        else if (max_cont == cont_dot)
        {
            max_suit = GlobalDefines.MJ_TILE_ATTR.MJTA_DOTS;
        }

        // One copy of each value from 2 through 8 in the chosen suit is removed; a missing value
        // is simply skipped.
        GlobalDefines.MJ_TILE_ATTR[] simple_cont = {
            GlobalDefines.MJ_TILE_ATTR.MJTA_SUIT2, GlobalDefines.MJ_TILE_ATTR.MJTA_SUIT3, GlobalDefines.MJ_TILE_ATTR.MJTA_SUIT4,
            GlobalDefines.MJ_TILE_ATTR.MJTA_SUIT5, GlobalDefines.MJ_TILE_ATTR.MJTA_SUIT6, GlobalDefines.MJ_TILE_ATTR.MJTA_SUIT7,
            GlobalDefines.MJ_TILE_ATTR.MJTA_SUIT8 };

        foreach (GlobalDefines.MJ_TILE_ATTR simple_type in simple_cont)
        {
            for (int ff = 0; ff < filtered_tile_cont.Count; ff++)
            {
                GlobalDefines.MJ_TILE_TYPE f = (GlobalDefines.MJ_TILE_TYPE)filtered_tile_cont[ff];
                GlobalDefines.MJ_TILE_ATTR attr_f = (GlobalDefines.MJ_TILE_ATTR)GlobalDefines.MJGetTileAttr(f);

                if ((attr_f & max_suit) != 0 &&
                    (ushort)simple_type == GlobalDefines.MJTA_SUIT((ushort)attr_f))
                {
                    filtered_tile_cont.RemoveAt(ff);
                    break;
                }
            }
        }

        // Every 1 and 9 of that suit is removed, however many there are; ff-- rechecks the slot
        // that shifted down.
        for (int ff = 0; ff < filtered_tile_cont.Count; ff++)
        {
            GlobalDefines.MJ_TILE_TYPE f = (GlobalDefines.MJ_TILE_TYPE)filtered_tile_cont[ff];
            GlobalDefines.MJ_TILE_ATTR attr_f = (GlobalDefines.MJ_TILE_ATTR)GlobalDefines.MJGetTileAttr(f);

            if ((attr_f & max_suit) != 0)
            {
                if (GlobalDefines.MJTA_SUIT((ushort)attr_f) == (ushort)GlobalDefines.MJ_TILE_ATTR.MJTA_SUIT1 || 
                    GlobalDefines.MJTA_SUIT((ushort)attr_f) == (ushort)GlobalDefines.MJ_TILE_ATTR.MJTA_SUIT9)
                {
                    filtered_tile_cont.RemoveAt(ff);
                    ff--;
                }
            }
        }

        // If any tile outside the suit remains, only those tiles are kept; otherwise the suit's
        // extra copies form the leftover.
        ArrayList tile_out_cont = new ArrayList();

        foreach (GlobalDefines.MJ_TILE_TYPE tile in filtered_tile_cont)
        {
            if ((GlobalDefines.MJGetTileAttr(tile) & (ushort)max_suit) == 0)
            {
                tile_out_cont.Add(tile);
            }
        }

        if (tile_out_cont.Count > 0)
        {
            filtered_tile_cont.Clear();
            filtered_tile_cont.AddRange(tile_out_cont);
        }

        // For example, 1112345678999 in the chosen suit plus one tile of another suit leaves just
        // that tile, a count of 1, so the check passes; more than 3 tiles, or none, fails.
        if (filtered_tile_cont.Count > 3)
        {
            return false;
        }

        if (filtered_tile_cont.Count <= 0)
        {
            return false;
        }

        return true;
    }
}
