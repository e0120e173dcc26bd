/*
 * Computer player that acts only while every set it holds or is building contains a
 * YAKUTILE-flagged tile. check_suitable enforces this on the open melds. It then strips qualifying
 * sets, pairs and partial runs from a copy of the hand and leaves the tile types that don't fit;
 * too many of those, or none, rules the plan out. The discard, chi, pon and kan hooks run that
 * check first and then use the CAI_Base helpers, reporting suitable_level 3 for calls and 1 to 5
 * for discards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class CAI_Chanta : CAI_Base
{
    public CAI_Chanta()
    {
    }

    /// <summary>
    /// Discards from the tiles check_suitable couldn't fit, after find_best_discard_tile_cont
    /// removes any sets among them. suitable_level rises as that leftover shrinks: 5 for one
    /// candidate, 3 for two, 1 for more.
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

        // Maps the chosen type back to the first hand tile id with the same attribute; if none
        // matches, -1 is returned.
        foreach (short tile in player_mine.get_hand_tile_cont())
        {
            if (GlobalDefines.MJGetTileAttr(pai) == GlobalDefines.MJGetTileAttr(m_scpGame.get_tile_type(tile)))
            {
                if (dtc.Count == 1)
                {
                    suitable_level = 5;
                }
                else if (dtc.Count == 2)
                {
                    suitable_level = 3;
                }
                else
                {
                    suitable_level = 1;
                }

                return tile;
            }
        }

        return -1;
    }

    /// <summary>
    /// Writes the chi meld into tile_type_cont, called tile first. When the discard itself is
    /// YAKUTILE-flagged, every chi option is eligible; otherwise only options whose own tiles
    /// include a flagged one qualify, so the finished run still contains such a tile.
    /// </summary>
    public override bool decide_chi(CPlayer player_mine, ArrayList tile_type_cont, ref int suitable_level)
    {
        ArrayList filtered_tile_cont = new ArrayList();

        if (!check_suitable(player_mine, filtered_tile_cont, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI))
        {
            return false;
        }

        if (player_mine == null)
        {
            return false;
        }

        CPlayer pop = m_scpGame.get_player(m_scpGame.GetPlayerTurn());

        if (player_mine == null)
        {
            return false;
        }

        GlobalDefines.MJ_TILE_TYPE pai = m_scpGame.get_tile_type(pop.get_last_discarded());

        ArrayList chi_cont = player_mine.get_yaku().get_info_declare().chi_cont;

        if ((GlobalDefines.MJGetTileFlag(pai) & (ushort)GlobalDefines.MJ_TILE_FLAG.MJTF_YAKUTILE) != 0)
        {
            if (!find_best_chi(player_mine, chi_cont, tile_type_cont))
            {
                return false;
            }
        }
        else
        {
            ArrayList yaku_chi_cont = new ArrayList();

            foreach (CYaku.player_declare_s chi_data in chi_cont)
            {
                int yaku_count = 0;

                // yaku_count stops at the first flagged tile, so reaching tile_count means no tile
                // was flagged.
                for (; yaku_count < chi_data.tile_count; yaku_count++)
                {
                    if ((GlobalDefines.MJGetTileFlag(chi_data.tiles[yaku_count]) & (ushort)GlobalDefines.MJ_TILE_FLAG.MJTF_YAKUTILE) != 0)
                    {
                        break;
                    }
                }

                if (yaku_count != chi_data.tile_count)
                {
                    yaku_chi_cont.Add(chi_data.Clone());
                }
            }

            if (!find_best_chi(player_mine, yaku_chi_cont, tile_type_cont))
            {
                return false;
            }
        }

        suitable_level = 3;
        return true;
    }

    /// <summary>
    /// Declines as soon as any pon option's tile lacks the YAKUTILE flag; otherwise takes the first
    /// option through find_best_pon.
    /// </summary>
    public override bool decide_pon(CPlayer player_mine, ArrayList tile_type_cont, ref int suitable_level)
    {
        ArrayList filtered_tile_cont = new ArrayList();

        if (!check_suitable(player_mine, filtered_tile_cont, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON))
        {
            return false;
        }

        if (player_mine == null)
        {
            return false;
        }

        ArrayList pon_cont = player_mine.get_yaku().get_info_declare().pon_cont;

        foreach (CYaku.player_declare_s pon_data in pon_cont)
        {
            if ((GlobalDefines.MJGetTileFlag(pon_data.tiles[0]) & (ushort)GlobalDefines.MJ_TILE_FLAG.MJTF_YAKUTILE) == 0)
            {
                return false;
            }
        }

        if (!find_best_pon(player_mine, pon_cont, tile_type_cont))
        {
            return false;
        }

        suitable_level = 3;
        return true;
    }

    /// <summary>
    /// Applies the same pon-option flag test as decide_pon and reports level 3 without choosing
    /// tiles; with no pon options the test passes.
    /// </summary>
    public override bool decide_kan(CPlayer player_mine, ref int suitable_level)
    {
        ArrayList filtered_tile_cont = new ArrayList();

        if (!check_suitable(player_mine, filtered_tile_cont, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON))
        {
            return false;
        }

        if (player_mine == null)
        {
            return false;
        }

        ArrayList pon_cont = player_mine.get_yaku().get_info_declare().pon_cont;

        foreach (CYaku.player_declare_s pon_data in pon_cont)
        {
            if ((GlobalDefines.MJGetTileFlag(pon_data.tiles[0]) & (ushort)GlobalDefines.MJ_TILE_FLAG.MJTF_YAKUTILE) == 0)
            {
                return false;
            }
        }

        suitable_level = 3;
        return true;
    }

    /// <summary>
    /// Returns true when the hand can still make sets that all contain a YAKUTILE-flagged tile, and
    /// fills filtered_tile_cont with the hand tile types left unmatched. Requires an ai level of 2
    /// or more, and fails if any existing meld lacks a flagged tile.
    /// </summary>
    bool check_suitable(CPlayer player_mine, ArrayList filtered_tile_cont, GlobalDefines.MJ_PLAYER_DECLARE declare_type)
    {
        filtered_tile_cont.Clear();

        if (get_ai_level() < 2)
        {
            return false;
        }

        if (player_mine == null)
        {
            return false;
        }

        foreach (GlobalDefines.mj_tile_meld_s meld in player_mine.get_meld_cont())
        {
            bool is_yakutile = false;

            foreach (short tile in meld.tile_cont)
            {
                GlobalDefines.MJ_TILE_TYPE pai = m_scpGame.get_tile_type(tile);

                if ((GlobalDefines.MJGetTileFlag(pai) & (ushort)GlobalDefines.MJ_TILE_FLAG.MJTF_YAKUTILE) != 0)
                {
                    is_yakutile = true;
                    break;
                }
            }

            if (!is_yakutile)
            {
                return false;
            }
        }

        foreach (short tile in player_mine.get_hand_tile_cont())
        {
            filtered_tile_cont.Add(m_scpGame.get_tile_type(tile));
        }

        // is_tile_cont is the working copy searched for sets. filtered_tile_cont loses only the
        // sets that qualify, so sets without a flagged tile stay in it as unwanted tiles.
        ArrayList tile_cont_org = (ArrayList)filtered_tile_cont.Clone();

        ArrayList is_tile_cont = tile_cont_org;

        int out_tile_a = 0;
        int out_tile_b = 0;
        int out_tile_c = 0;
        while (CYakuUtilities.is_meld_pon(is_tile_cont,
                    ref out_tile_a, ref out_tile_b, ref out_tile_c))
        {
            // Values are read from the working copy before its own RemoveAt calls. Remove drops
            // one equal tile type from the filtered list, wherever that tile sits.
            if ((GlobalDefines.MJGetTileFlag((GlobalDefines.MJ_TILE_TYPE)is_tile_cont[out_tile_a])
                    & (ushort)GlobalDefines.MJ_TILE_FLAG.MJTF_YAKUTILE) != 0)
            {
                filtered_tile_cont.Remove(is_tile_cont[out_tile_c]);
                filtered_tile_cont.Remove(is_tile_cont[out_tile_b]);
                filtered_tile_cont.Remove(is_tile_cont[out_tile_a]);
            }

            // Removed from the working copy whether or not it qualified, so the search moves on to
            // the next set.
            is_tile_cont.RemoveAt(out_tile_c);
            is_tile_cont.RemoveAt(out_tile_b);
            is_tile_cont.RemoveAt(out_tile_a);
        }

        while (CYakuUtilities.is_meld_chi(is_tile_cont,
                    ref out_tile_a, ref out_tile_b, ref out_tile_c))
        {
            if ((GlobalDefines.MJGetTileFlag((GlobalDefines.MJ_TILE_TYPE)is_tile_cont[out_tile_c])
                    & (ushort)GlobalDefines.MJ_TILE_FLAG.MJTF_YAKUTILE) != 0 ||
                (GlobalDefines.MJGetTileFlag((GlobalDefines.MJ_TILE_TYPE)is_tile_cont[out_tile_b])
                    & (ushort)GlobalDefines.MJ_TILE_FLAG.MJTF_YAKUTILE) != 0 ||
                (GlobalDefines.MJGetTileFlag((GlobalDefines.MJ_TILE_TYPE)is_tile_cont[out_tile_a])
                    & (ushort)GlobalDefines.MJ_TILE_FLAG.MJTF_YAKUTILE) != 0)
            {
                filtered_tile_cont.Remove(is_tile_cont[out_tile_c]);
                filtered_tile_cont.Remove(is_tile_cont[out_tile_b]);
                filtered_tile_cont.Remove(is_tile_cont[out_tile_a]);
            }

            is_tile_cont.RemoveAt(out_tile_c);
            is_tile_cont.RemoveAt(out_tile_b);
            is_tile_cont.RemoveAt(out_tile_a);
        }

        // A flagged pair returns true at once, skipping the size limits below, when 2 or fewer
        // unmatched tiles remain.
        while (CYakuUtilities.is_meld_equality(is_tile_cont,
                    ref out_tile_a, ref out_tile_b))
        {
            if ((GlobalDefines.MJGetTileFlag((GlobalDefines.MJ_TILE_TYPE)is_tile_cont[out_tile_a])
                    & (ushort)GlobalDefines.MJ_TILE_FLAG.MJTF_YAKUTILE) != 0)
            {
                if (filtered_tile_cont.Count <= 2)
                {
                    return true;
                }

                filtered_tile_cont.Remove(is_tile_cont[out_tile_b]);
                filtered_tile_cont.Remove(is_tile_cont[out_tile_a]);
            }

            is_tile_cont.RemoveAt(out_tile_b);
            is_tile_cont.RemoveAt(out_tile_a);
        }

        // For a flagged two-tile partial run with 2 or fewer unmatched tiles left, only the
        // flagged tile is dropped and the check passes at once; otherwise both tiles leave the
        // filtered list.
        while (CYakuUtilities.is_meld_continuity(is_tile_cont,
                    ref out_tile_a, ref out_tile_b))
        {
            if ((GlobalDefines.MJGetTileFlag((GlobalDefines.MJ_TILE_TYPE)is_tile_cont[out_tile_a])
                    & (ushort)GlobalDefines.MJ_TILE_FLAG.MJTF_YAKUTILE) != 0)
            {
                if (filtered_tile_cont.Count <= 2)
                {
                    filtered_tile_cont.Remove(is_tile_cont[out_tile_a]);
                    return true;
                }

                filtered_tile_cont.Remove(is_tile_cont[out_tile_b]);
                filtered_tile_cont.Remove(is_tile_cont[out_tile_a]);
            }
            else if ((GlobalDefines.MJGetTileFlag((GlobalDefines.MJ_TILE_TYPE)is_tile_cont[out_tile_b])
                        & (ushort)GlobalDefines.MJ_TILE_FLAG.MJTF_YAKUTILE) != 0)
            {
                if (filtered_tile_cont.Count <= 2)
                {
                    filtered_tile_cont.Remove(is_tile_cont[out_tile_b]);
                    return true;
                }

                filtered_tile_cont.Remove(is_tile_cont[out_tile_b]);
                filtered_tile_cont.Remove(is_tile_cont[out_tile_a]);
            }

            is_tile_cont.RemoveAt(out_tile_b);
            is_tile_cont.RemoveAt(out_tile_a);
        }

        // The leftover limit depends on hand size. With YAKU_TILE_COUNT*k+2 tiles after a draw, or
        // YAKU_TILE_COUNT*k+1 for other declarations, at most k unmatched tiles may remain, for k
        // from 1 to 4. A drawn hand of YAKU_TILE_COUNT*2+2 tiles with 3 unmatched therefore fails,
        // and other hand sizes skip these limits.
        switch (declare_type)
        {
            case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DRAW:
                if (player_mine.get_hand_tile_cont().Count == (CYaku.YAKU_TILE_COUNT * 4 + 2) &&
                    filtered_tile_cont.Count > 4)
                {
                    return false;
                }

                if (player_mine.get_hand_tile_cont().Count == (CYaku.YAKU_TILE_COUNT * 3 + 2) &&
                    filtered_tile_cont.Count > 3)
                {
                    return false;
                }

                if (player_mine.get_hand_tile_cont().Count == (CYaku.YAKU_TILE_COUNT * 2 + 2) &&
                    filtered_tile_cont.Count > 2)
                {
                    return false;
                }

                if (player_mine.get_hand_tile_cont().Count == (CYaku.YAKU_TILE_COUNT * 1 + 2) &&
                    filtered_tile_cont.Count > 1)
                {
                    return false;
                }
                break;
            default:
                if (player_mine.get_hand_tile_cont().Count == (CYaku.YAKU_TILE_COUNT * 4 + 1) &&
                    filtered_tile_cont.Count > 4)
                {
                    return false;
                }

                if (player_mine.get_hand_tile_cont().Count == CYaku.YAKU_TILE_COUNT * 3 + 1 &&
                    filtered_tile_cont.Count > 3)
                {
                    return false;
                }

                if (player_mine.get_hand_tile_cont().Count == CYaku.YAKU_TILE_COUNT * 2 + 1 &&
                    filtered_tile_cont.Count > 2)
                {
                    return false;
                }

                if (player_mine.get_hand_tile_cont().Count == CYaku.YAKU_TILE_COUNT * 1 + 1 &&
                    filtered_tile_cont.Count > 1)
                {
                    return false;
                }
                break;
        }

        // An empty leftover fails the check.
        if (filtered_tile_cont.Count <= 0)
        {
            return false;
        }

        return true;
    }
}
