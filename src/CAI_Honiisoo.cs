/*
 * Steers a hand toward a single suit plus honor tiles. check_suitable counts the hand by suit,
 * picks the most common suit into filtered_attr, and rejects the hand when existing melds or
 * off-suit tiles rule that suit out. It also leaves in filtered_tile_cont the off-suit tiles and
 * lone honors, which become the discard candidates. Each decide_ method calls check_suitable
 * first. The call methods then also require every declaration already in chi_cont, pon_cont or
 * kan_cont to fit the chosen suit before they agree to a call.
 */
using System.Collections;
using UnityEngine;

internal class CAI_Honiisoo : CAI_Base
{
    public CAI_Honiisoo()
    {
    }

    public override short decide_discard_tile_on_draw(CPlayer player_mine, ref int suitable_level)
    {
        // 清一色や混一色
        ArrayList filtered_tile_cont = new ArrayList();
        GlobalDefines.MJ_TILE_ATTR filtered_attr = 0;
        if (!check_suitable(player_mine, filtered_tile_cont, ref filtered_attr, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DRAW))
        {
            return -1;
        }

        if (player_mine == null)
        {
            return -1;
        }

        // The candidate list holds only tiles outside the chosen suit, so the discard ranking
        // never offers a tile of the target suit.
        ArrayList best_tile_type_cont = find_best_discard_tile_cont(player_mine, filtered_tile_cont);
        GlobalDefines.MJ_TILE_TYPE best_tile_type = find_best_discard_tile(player_mine, best_tile_type_cont);
        foreach (short tile in player_mine.get_hand_tile_cont())
        {
            // Returns the first hand tile whose attribute equals the chosen type's attribute, with
            // a fixed level of 3 whatever the candidate count.
            if (GlobalDefines.MJGetTileAttr(best_tile_type) == GlobalDefines.MJGetTileAttr(m_scpGame.get_tile_type(tile)))
            {
                suitable_level = 3;
                return tile;
            }
        }

        return -1;
    }

    public override bool decide_chi(CPlayer player_mine, ArrayList tile_type_cont, ref int suitable_level)
    {
        // 清一色
        ArrayList filtered_tile_cont = new ArrayList();
        GlobalDefines.MJ_TILE_ATTR filtered_attr = 0;
        if (!check_suitable(player_mine, filtered_tile_cont, ref filtered_attr, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI))
        {
            return false;
        }

        if (player_mine == null)
        {
            return false;
        }

        ArrayList chi_cont = player_mine.get_yaku().get_info_declare().chi_cont;

        // A chi is accepted only if every chi declaration's first tile shares a bit with
        // filtered_attr; honor tiles get no exemption here, unlike pon and kan.
        foreach (CYaku.player_declare_s dec in chi_cont)
        {
            if ((GlobalDefines.MJGetTileAttr(dec.tiles[0]) & (ushort)filtered_attr) == 0)
            {
                return false;
            }
        }

        // find_best_chi makes the final choice; the suit check above only vetoes.
        if (!find_best_chi(player_mine, chi_cont, tile_type_cont))
        {
            return false;
        }

        suitable_level = 3;
        return true;
    }

    public override bool decide_pon(CPlayer player_mine, ArrayList tile_type_cont, ref int suitable_level)
    {
        // 清一色
        ArrayList filtered_tile_cont = new ArrayList();
        GlobalDefines.MJ_TILE_ATTR filtered_attr = 0;
        if (!check_suitable(player_mine, filtered_tile_cont, ref filtered_attr, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON))
        {
            return false;
        }

        if (player_mine == null)
        {
            return false;
        }

        ArrayList pon_cont = player_mine.get_yaku().get_info_declare().pon_cont;

        foreach (CYaku.player_declare_s dec in pon_cont)
        {
            // A pon declaration is rejected only when its first tile is neither in the chosen suit
            // nor wind-flagged, so honor pons stay allowed.
            if ((GlobalDefines.MJGetTileAttr(dec.tiles[0]) & (ushort)filtered_attr) == 0 &&
                (GlobalDefines.MJGetTileFlag(dec.tiles[0]) & (byte)GlobalDefines.MJ_TILE_FLAG.MJT_FLAG_WIND) == 0)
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

    public override bool decide_kan(CPlayer player_mine, ref int suitable_level)
    {
        // 清一色
        ArrayList filtered_tile_cont = new ArrayList();
        GlobalDefines.MJ_TILE_ATTR filtered_attr = 0;
        if (!check_suitable(player_mine, filtered_tile_cont, ref filtered_attr, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN))
        {
            return false;
        }

        if (player_mine == null)
        {
            return false;
        }

        // Same suit-or-wind test as decide_pon, but there is no find_best_ step, so passing the
        // test alone accepts the kan with level 3.
        ArrayList kan_cont = player_mine.get_yaku().get_info_declare().kan_cont;

        foreach (CYaku.player_declare_s dec in kan_cont)
        {
            if ((GlobalDefines.MJGetTileAttr(dec.tiles[0]) & (ushort)filtered_attr) == 0 &&
                (GlobalDefines.MJGetTileFlag(dec.tiles[0]) & (byte)GlobalDefines.MJ_TILE_FLAG.MJT_FLAG_WIND) == 0)
            {
                return false;
            }
        }

        suitable_level = 3;
        return true;
    }

    public override bool decide_kan_closed(CPlayer player_mine, ref int suitable_level)
    {
        // 清一色
        ArrayList filtered_tile_cont = new ArrayList();
        GlobalDefines.MJ_TILE_ATTR filtered_attr = 0;
        if (!check_suitable(player_mine, filtered_tile_cont, ref filtered_attr, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED))
        {
            return false;
        }

        if (player_mine == null)
        {
            return false;
        }

        ArrayList kan_cont = player_mine.get_yaku().get_info_declare().kan_cont;

        // Only closed kan declarations are looked at; the others are skipped rather than vetoing.
        foreach (CYaku.player_declare_s dec in kan_cont)
        {
            if (dec.declare != GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED)
            {
                continue;
            }

            // Uses equality with filtered_attr, not the bitwise test used for chi and pon, so the
            // first tile's attribute must be exactly the chosen suit value. The first matching
            // declaration returns true with level 2.
            if (GlobalDefines.MJGetTileAttr(dec.tiles[0]) == (ushort)filtered_attr)
            {
                suitable_level = 2;
                return true;
            }
        }
        return false;
    }

    public override bool decide_kan_late(CPlayer player_mine, ref int suitable_level)
    {
        // 清一色
        ArrayList filtered_tile_cont = new ArrayList();
        GlobalDefines.MJ_TILE_ATTR filtered_attr = 0;
        if (!check_suitable(player_mine, filtered_tile_cont, ref filtered_attr, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_LATE))
        {
            return false;
        }

        if (player_mine == null)
        {
            return false;
        }

        ArrayList kan_cont = player_mine.get_yaku().get_info_declare().kan_cont;

        foreach (CYaku.player_declare_s dec in kan_cont)
        {
            // Mirrors decide_kan_closed, but only for declarations marked MJPD_KAN_LATE.
            if (dec.declare != GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_LATE)
            {
                continue;
            }

            if (GlobalDefines.MJGetTileAttr(dec.tiles[0]) == (ushort)filtered_attr)
            {
                suitable_level = 2;
                return true;
            }
        }
        return false;
    }

    // ----------------------------------------------------------------

    private bool check_suitable(CPlayer player_mine, ArrayList filtered_tile_cont, ref GlobalDefines.MJ_TILE_ATTR filtered_attr, GlobalDefines.MJ_PLAYER_DECLARE declare_type)
    {
        // An AI level below 3 disables this strategy entirely, before any hand inspection.
        if (get_ai_level() < 3)
        {
            return false;
        }

        // 清一色または混一色の手か判断する
        if (player_mine == null)
        {
            return false;
        }

        // filtered_tile_cont is an output parameter: it is cleared and refilled with tile types,
        // then trimmed below to the discard candidates.
        filtered_tile_cont.Clear();
        foreach (short tile in player_mine.get_hand_tile_cont())
        {
            filtered_tile_cont.Add(m_scpGame.get_tile_type(tile));
        }

        int man_count = 0;
        int dot_count = 0;
        int bam_count = 0;
        int wnd_count = 0;

        // The suit tests are an else-if chain, so each tile counts toward at most one suit; the
        // wind flag is tested separately and feeds wnd_count.
        foreach (GlobalDefines.MJ_TILE_TYPE tile_type in filtered_tile_cont)
        {
            if ((GlobalDefines.MJGetTileAttr(tile_type) & (int)GlobalDefines.MJ_TILE_ATTR.MJTA_CRKS) != 0)
            {
                man_count++;
            }
            else if ((GlobalDefines.MJGetTileAttr(tile_type) & (int)GlobalDefines.MJ_TILE_ATTR.MJTA_DOTS) != 0)
            {
                dot_count++;
            }
            else if ((GlobalDefines.MJGetTileAttr(tile_type) & (int)GlobalDefines.MJ_TILE_ATTR.MJTA_BAMS) != 0)
            {
                bam_count++;
            }

            if ((GlobalDefines.MJGetTileFlag(tile_type) & (int)GlobalDefines.MJ_TILE_FLAG.MJT_FLAG_WIND) != 0)
            {
                wnd_count++;
            }
        }

        // max is the number of off-suit tiles still tolerated, scaled to hand size. For a draw,
        // 14, 11, 8, 5 or 2 tiles give 5, 4, 3, 2 or 1. For other declarations, 13, 10, 7 or 4
        // tiles give 3, 2, 2 or 1. Any other size keeps 5.
        int max = 5;
        if (declare_type == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DRAW)
        {
            if (filtered_tile_cont.Count == 14)
            {
                max = 5;
            }
            else if (filtered_tile_cont.Count == 11)
            {
                max = 4;
            }
            else if (filtered_tile_cont.Count == 8)
            {
                max = 3;
            }
            else if (filtered_tile_cont.Count == 5)
            {
                max = 2;
            }
            else if (filtered_tile_cont.Count == 2)
            {
                max = 1;
            }
        }
        else
        {
            if (filtered_tile_cont.Count == 13)
            {
                max = 3;
            }
            else if (filtered_tile_cont.Count == 10)
            {
                max = 2;
            }
            else if (filtered_tile_cont.Count == 7)
            {
                max = 2;
            }
            else if (filtered_tile_cont.Count == 4)
            {
                max = 1;
            }
        }

        // Fails only when every choice of suit leaves more than max tiles of the other two suits.
        // Example: 14 tiles with 8 man, 3 dot and 1 bam give dot+bam = 4, which is not above 5, so
        // the hand passes.
        if (man_count + dot_count > max &&
            dot_count + bam_count > max &&
            man_count + bam_count > max)
        {
            return false;
        }

        // Picks the suit with the most tiles. Ties go to MJTA_CRKS over the others, and to
        // MJTA_DOTS over MJTA_BAMS. With 8 man, 3 dot and 1 bam the result is MJTA_CRKS.
        filtered_attr =
            (man_count >= dot_count ?
             (man_count >= bam_count ? GlobalDefines.MJ_TILE_ATTR.MJTA_CRKS : GlobalDefines.MJ_TILE_ATTR.MJTA_BAMS) :
             (dot_count >= bam_count ? GlobalDefines.MJ_TILE_ATTR.MJTA_DOTS : GlobalDefines.MJ_TILE_ATTR.MJTA_BAMS));

        // Every tile already in a meld must be in the chosen suit or wind-flagged; otherwise the
        // hand cannot become one-suit and the check fails.
        foreach (GlobalDefines.mj_tile_meld_s meld in player_mine.get_meld_cont())
        {
            foreach (short tile in meld.tile_cont)
            {
                GlobalDefines.MJ_TILE_TYPE tile_type = m_scpGame.get_tile_type(tile);
                if ((GlobalDefines.MJGetTileAttr(tile_type) & (ushort)filtered_attr) == 0 &&
                    (GlobalDefines.MJGetTileFlag(tile_type) & (byte)GlobalDefines.MJ_TILE_FLAG.MJT_FLAG_WIND) == 0)
                {
                    return false;
                }
            }
        }

        // いらないのを削除
        int i = 0;
        // The loop keeps only the tiles worth discarding. Tiles of the chosen suit are removed
        // without advancing i. A wind-flagged type held more than once has all its copies removed
        // and the scan restarts at 0, while a lone copy stays. All other tiles stay.
        while (i < filtered_tile_cont.Count)
        {
            GlobalDefines.MJ_TILE_TYPE tile_type = (GlobalDefines.MJ_TILE_TYPE)(int)filtered_tile_cont[i];
            if ((GlobalDefines.MJGetTileAttr(tile_type) & (ushort)filtered_attr) != 0)
            {
                filtered_tile_cont.RemoveAt(i);
            }
            else if ((GlobalDefines.MJGetTileFlag(tile_type) & (byte)GlobalDefines.MJ_TILE_FLAG.MJT_FLAG_WIND) != 0)
            {
                // 最初の頃は字牌は1つあれば良い
                int count = 0;
                foreach (GlobalDefines.MJ_TILE_TYPE wind in filtered_tile_cont)
                {
                    if (tile_type == wind)
                    {
                        count++;
                    }
                }

                if (count > 1)
                {
                    CUtil.RemoveAll(filtered_tile_cont, tile_type);
                    i = 0;
                }
                else
                {
                    i++;
                }
            }
            else
            {
                i++;
            }
        }

        // Succeeds only with at least one candidate and no more than max. Example: 8 man, 3 dot, 1
        // bam and a wind pair leave 4 tiles, which is within 5, so the check passes.
        if (filtered_tile_cont.Count == 0 || filtered_tile_cont.Count > max)
        {
            return false;
        }
        return true;
    }
}
