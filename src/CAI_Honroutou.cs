/*
 * Steers a hand toward one built only from tiles carrying the TYAO flag. check_suitable demands
 * that every meld passes MJ_IS_SQ with a TYAO first tile. It then strips TYAO triplets and pairs
 * out of the hand's tile types, leaving in filtered_tile_cont the tiles that still need replacing,
 * and rejects the hand when too many remain for its size. The discard method ranks only those
 * leftovers. decide_pon and decide_kan add a TYAO check on existing pon and kan declarations, and
 * decide_chi always declines.
 */
using System.Collections;
using UnityEngine;

internal class CAI_Honroutou : CAI_Base
{
    public CAI_Honroutou()
    {
    }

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

        // Only tiles left over after removing TYAO triplets and pairs reach the discard ranking.
        ArrayList best_tile_type_cont = find_best_discard_tile_cont(player_mine, filtered_tile_cont);
        GlobalDefines.MJ_TILE_TYPE best_tile_type = find_best_discard_tile(player_mine, best_tile_type_cont);
        foreach (short tile in player_mine.get_hand_tile_cont())
        {
            if (GlobalDefines.MJGetTileAttr(best_tile_type) == GlobalDefines.MJGetTileAttr(m_scpGame.get_tile_type(tile)))
            {
                // Fewer candidates gives a higher level: one gives 6, two give 4, and any other
                // count gives 1.
                if (best_tile_type_cont.Count == 1)
                {
                    suitable_level = 6;
                }
                else if (best_tile_type_cont.Count == 2)
                {
                    suitable_level = 4;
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

    public override bool decide_chi(CPlayer player_mine, ArrayList tile_type_cont, ref int suitable_level)
    {
        ArrayList filtered_tile_cont = new ArrayList();
        if (!check_suitable(player_mine, filtered_tile_cont, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI))
        {
            return false;
        }

        // Whenever the hand qualifies, chi is declined while a level of 4 is still reported.
        suitable_level = 4;
        return false;
    }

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

        // Every pon declaration's first tile must carry the TYAO flag; one that does not vetoes
        // the call before find_best_pon is asked.
        foreach (CYaku.player_declare_s dec in pon_cont)
        {
            if ((GlobalDefines.MJGetTileFlag(dec.tiles[0]) & (byte)GlobalDefines.MJ_TILE_FLAG.MJT_FLAG_TYAO) == 0)
            {
                return false;
            }
        }

        if (!find_best_pon(player_mine, pon_cont, tile_type_cont))
        {
            return false;
        }

        suitable_level = 4;
        return true;
    }

    public override bool decide_kan(CPlayer player_mine, ref int suitable_level)
    {
        ArrayList filtered_tile_cont = new ArrayList();
        // check_suitable is called here with MJPD_PON, which makes it use the non-draw hand-size
        // thresholds.
        if (!check_suitable(player_mine, filtered_tile_cont, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON))
        {
            return false;
        }

        if (player_mine == null)
        {
            return false;
        }

        ArrayList kan_cont = player_mine.get_yaku().get_info_declare().kan_cont;

        // No find_best_ step follows, so a kan is accepted as soon as every kan declaration's
        // first tile is TYAO.
        foreach (CYaku.player_declare_s dec in kan_cont)
        {
            if ((GlobalDefines.MJGetTileFlag(dec.tiles[0]) & (byte)GlobalDefines.MJ_TILE_FLAG.MJT_FLAG_TYAO) == 0)
            {
                return false;
            }
        }

        suitable_level = 4;
        return true;
    }

    // ----------------------------------------------------------------

    private bool check_suitable(CPlayer player_mine, ArrayList filtered_tile_cont, GlobalDefines.MJ_PLAYER_DECLARE declare_type)
    {
        // The list is cleared before the early returns, so a caller never sees stale entries after
        // a failed check.
        filtered_tile_cont.Clear();

        if (get_ai_level() < 3)
        {
            return false;
        }

        // 幺九牌だけで出来ているなら、幺九牌
        if (player_mine == null)
        {
            return false;
        }

        // Each existing meld must satisfy MJ_IS_SQ and start with a TYAO tile; judging a meld by
        // its first tile alone is enough to reject it.
        foreach (GlobalDefines.mj_tile_meld_s meld in player_mine.get_meld_cont())
        {
            if (!GlobalDefines.MJ_IS_SQ(meld.meld))
            {
                return false;
            }

            GlobalDefines.MJ_TILE_TYPE tile_type = m_scpGame.get_tile_type(meld.tile_cont[0]);
            if ((GlobalDefines.MJGetTileFlag(tile_type) & (byte)GlobalDefines.MJ_TILE_FLAG.MJT_FLAG_TYAO) == 0)
            {
                return false;
            }
        }

        foreach (short tile in player_mine.get_hand_tile_cont())
        {
            filtered_tile_cont.Add(m_scpGame.get_tile_type(tile));
        }
        // The scan runs on a clone so that matched groups can be consumed from the copy while
        // filtered_tile_cont loses only the groups made of TYAO tiles.
        ArrayList tmp_to_count_the_number_of_the_same_pair = (ArrayList)filtered_tile_cont.Clone();
        int baki_pos = 0;
        int atama_pos = 0;
        int koutsu_pos = 0;

        // is_meld_pon reports three positions of a triplet in the clone. If the tile at baki_pos
        // is TYAO, one copy of each type is removed from the filtered list. The three positions
        // are always removed from the clone, so the loop ends when no triplet is left.
        while (CYakuUtilities.is_meld_pon(tmp_to_count_the_number_of_the_same_pair, ref baki_pos, ref atama_pos, ref koutsu_pos))
        {
            if ((GlobalDefines.MJGetTileFlag((GlobalDefines.MJ_TILE_TYPE)(int)tmp_to_count_the_number_of_the_same_pair[baki_pos]) & (byte)GlobalDefines.MJ_TILE_FLAG.MJT_FLAG_TYAO) != 0)
            {
                filtered_tile_cont.Remove(tmp_to_count_the_number_of_the_same_pair[koutsu_pos]);
                filtered_tile_cont.Remove(tmp_to_count_the_number_of_the_same_pair[atama_pos]);
                filtered_tile_cont.Remove(tmp_to_count_the_number_of_the_same_pair[baki_pos]);
            }
            // Positions are removed in the order koutsu_pos, atama_pos, baki_pos, the reverse of
            // how they are named.
            tmp_to_count_the_number_of_the_same_pair.RemoveAt(koutsu_pos);
            tmp_to_count_the_number_of_the_same_pair.RemoveAt(atama_pos);
            tmp_to_count_the_number_of_the_same_pair.RemoveAt(baki_pos);
        }
        // Pairs are searched only after the triplets are gone, and only while at least two tiles
        // remain in the clone.
        if (tmp_to_count_the_number_of_the_same_pair.Count >= 2)
        {
            while (CYakuUtilities.is_meld_equality(tmp_to_count_the_number_of_the_same_pair, ref baki_pos, ref atama_pos))
            {
                // Pairs are handled like triplets: only a TYAO pair is dropped from the filtered
                // list, while any pair found is consumed from the clone.
                if ((GlobalDefines.MJGetTileFlag((GlobalDefines.MJ_TILE_TYPE)(int)tmp_to_count_the_number_of_the_same_pair[baki_pos]) & (byte)GlobalDefines.MJ_TILE_FLAG.MJT_FLAG_TYAO) != 0)
                {
                    filtered_tile_cont.Remove(tmp_to_count_the_number_of_the_same_pair[atama_pos]);
                    filtered_tile_cont.Remove(tmp_to_count_the_number_of_the_same_pair[baki_pos]);
                }
                tmp_to_count_the_number_of_the_same_pair.RemoveAt(atama_pos);
                tmp_to_count_the_number_of_the_same_pair.RemoveAt(baki_pos);
                if (tmp_to_count_the_number_of_the_same_pair.Count < 2)
                {
                    break;
                }
            }
        }

        // The leftovers are limited by hand size. For a draw, 14, 11, 8 and 5 tiles allow at most
        // 4, 3, 2 and 1. Otherwise, 13, 10, 7 and 4 tiles allow the same counts. Any other size is
        // not limited.
        switch (declare_type)
        {
            case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DRAW:
                if (player_mine.get_hand_tile_cont().Count == 14 && filtered_tile_cont.Count > 4)
                {
                    return false;
                }
                else if (player_mine.get_hand_tile_cont().Count == 11 && filtered_tile_cont.Count > 3)
                {
                    return false;
                }
                else if (player_mine.get_hand_tile_cont().Count == 8 && filtered_tile_cont.Count > 2)
                {
                    return false;
                }
                else if (player_mine.get_hand_tile_cont().Count == 5 && filtered_tile_cont.Count > 1)
                {
                    return false;
                }
                break;
            default:
                if (player_mine.get_hand_tile_cont().Count == 13 && filtered_tile_cont.Count > 4)
                {
                    return false;
                }
                if (player_mine.get_hand_tile_cont().Count == 10 && filtered_tile_cont.Count > 3)
                {
                    return false;
                }
                if (player_mine.get_hand_tile_cont().Count == 7 && filtered_tile_cont.Count > 2)
                {
                    return false;
                }
                if (player_mine.get_hand_tile_cont().Count == 4 && filtered_tile_cont.Count > 1)
                {
                    return false;
                }
                break;
        }

        // An empty leftover list also fails, so the discard method always has a candidate when
        // this returns true.
        if (filtered_tile_cont.Count == 0)
        {
            return false;
        }

        return true;
    }
}
