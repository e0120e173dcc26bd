/*
 * Provides the default decision hooks for computer players and the shared tile-picking helpers
 * that the specialised AIs build on. Subclasses override the decide_* methods. They usually reduce
 * the hand to the tile types that don't fit their target pattern, pass that list through
 * find_best_discard_tile_cont to strip complete sets, and then let find_best_discard_tile pick one
 * tile using what is visible on the table. find_best_chi and find_best_pon turn the declaration
 * options stored in the player's CYaku data into a three-tile meld, called tile first. Every
 * helper reads game state through the CGame component looked up at construction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Each base hook declines without touching suitable_level, except decide_9t9t, which answers true;
/// the ai level is only stored here, and the subclasses set their own thresholds for it.
/// </summary>
class CAI_Base
{
    /// <summary>
    /// Set once in the constructor and used by every helper below to read tile types, players, the
    /// turn and the opened tiles.
    /// </summary>
    protected CGame m_scpGame;

    private int m_ai_level;

    public CAI_Base()
    {
        // Requires a scene object named "Game" carrying a CGame component to exist when the AI is
        // constructed.
        GameObject obj_game = GameObject.Find("Game");
        m_scpGame = (CGame)obj_game.GetComponent(typeof(CGame));
    }

    /// <summary>
    /// Returns the hand tile id to discard, or -1 when this AI makes no choice; overrides write
    /// suitable_level only when they do choose.
    /// </summary>
    public virtual short decide_discard_tile_on_draw(CPlayer player_mine, ref int suitable_level)
    {
        return -1;
    }

    public virtual short decide_discard_tile_on_riichi(CPlayer player_mine, ref int suitable_level)
    {
        return -1;
    }

    public virtual bool decide_chi(CPlayer player_mine, ArrayList tile_type_cont, ref int suitable_level)
    {
        return false;
    }

    public virtual bool decide_pon(CPlayer player_mine, ArrayList tile_type_cont, ref int suitable_level)
    {
        return false;
    }

    public virtual bool decide_kan(CPlayer player_mine, ref int suitable_level)
    {
        return false;
    }

    public virtual bool decide_kan_closed(CPlayer player_mine, ref int suitable_level)
    {
        return false;
    }

    public virtual bool decide_kan_late(CPlayer player_mine, ref int suitable_level)
    {
        return false;
    }

    public virtual bool decide_9t9t(CPlayer player_mine)
    {
        return true;
    }

    /// <summary>
    /// Subclasses gate themselves on this value: CAI_Chanta requires at least 2 and
    /// CAI_Chuurenpootoo at least 1.
    /// </summary>
    public void set_ai_level(int _value)
    {
        m_ai_level = _value;
    }

    public int get_ai_level()
    {
        return m_ai_level;
    }

    /// <summary>
    /// Returns the smallest leftover of the given tile types once complete sets are removed. It
    /// tries each adjacent equal pair in sorted order as the pair, and also no pair at all, and
    /// runs both set-search orders for each. A strictly shorter result replaces the current best,
    /// so the earliest wins a tie, and the starting best is the whole sorted list. With a null
    /// player or fewer than 3 tiles, a copy of the input is returned unchanged.
    /// </summary>
    protected virtual ArrayList find_best_discard_tile_cont(CPlayer player_mine, ArrayList tile_cont)
    {
        if (player_mine == null)
        {
            return (ArrayList)tile_cont.Clone();
        }

        if (tile_cont.Count < 3)
        {
            return (ArrayList)tile_cont.Clone();
        }

        ArrayList hand_tile_cont = (ArrayList)tile_cont.Clone();
        // Sorting places equal tile types next to each other, which the adjacent-pair scan below
        // relies on.
        hand_tile_cont.Sort();

        ArrayList output_tile_cont = (ArrayList)hand_tile_cont.Clone();
        ArrayList tmp = new ArrayList();
        tmp.Capacity = hand_tile_cont.Count - 2;

        for (int i = 0; i < hand_tile_cont.Count - 1; i++)
        {
            if (!CYakuUtilities.is_equality(
                    (GlobalDefines.MJ_TILE_TYPE)hand_tile_cont[i],
                    (GlobalDefines.MJ_TILE_TYPE)hand_tile_cont[i + 1]))
            {
                continue;
            }

            tmp.Clear();
            // tmp holds the hand without the two pair tiles: everything before i plus everything
            // after i+1.
            tmp.AddRange(hand_tile_cont.GetRange(0, i));
            tmp.AddRange(hand_tile_cont.GetRange(i + 2,
                hand_tile_cont.Count - 2 - i));

            // Each order gets its own copy because decrease_candidate_discard_tiles removes tiles
            // in place.
            ArrayList ol = (ArrayList)tmp.Clone();
            decrease_candidate_discard_tiles(ol, CYaku.YAKU_MAKE_ORDER.YAKU_MAKE_ORDER_PONCHI);
            if (ol.Count < output_tile_cont.Count)
            {
                output_tile_cont = ol;
            }

            ol = (ArrayList)tmp.Clone();
            decrease_candidate_discard_tiles(ol, CYaku.YAKU_MAKE_ORDER.YAKU_MAKE_ORDER_CHIPON);
            if (ol.Count < output_tile_cont.Count)
            {
                output_tile_cont = ol;
            }

            // Skips the second tile of the pair. In sorted 1,1,1,2, for example, the pair at 0–1
            // is tried and the scan then resumes at index 2, so the pair at 1–2 is never tried
            // separately.
            i++;
        }

        // Also tries with no pair taken out, for hands whose leftover is smaller that way.
        ArrayList ol1 = (ArrayList)hand_tile_cont.Clone();
        decrease_candidate_discard_tiles(ol1, CYaku.YAKU_MAKE_ORDER.YAKU_MAKE_ORDER_PONCHI);
        if (ol1.Count < output_tile_cont.Count)
        {
            output_tile_cont = ol1;
        }

        // hand_tile_cont is a local copy that isn't needed afterwards, so the last pass consumes
        // it directly.
        ol1 = hand_tile_cont;
        decrease_candidate_discard_tiles(ol1, CYaku.YAKU_MAKE_ORDER.YAKU_MAKE_ORDER_CHIPON);
        if (ol1.Count < output_tile_cont.Count)
        {
            output_tile_cont = ol1;
        }

        return output_tile_cont;
    }

    /// <summary>
    /// Picks one tile type in priority steps. The order is: a candidate a threatening opponent has
    /// already discarded, a type whose copies are all visible, certain SUIT19-flagged candidates, a
    /// YAKUTILE-flagged candidate, a random candidate, and finally a random tile from the whole
    /// hand when no candidate survives. Returns MJTT_UNKNOWN for a null player.
    /// </summary>
    protected virtual GlobalDefines.MJ_TILE_TYPE find_best_discard_tile(CPlayer player_mine, ArrayList tile_cont)
    {
        if (player_mine == null)
        {
            return GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
        }

        ArrayList hand_tile_cont = new ArrayList();
        hand_tile_cont.Capacity = player_mine.get_hand_tile_cont().Count;

        foreach (short tile_pai in player_mine.get_hand_tile_cont())
        {
            hand_tile_cont.Add(m_scpGame.get_tile_type(tile_pai));
        }

        // Per-type count of the tiles this player can see, covering everything opened on the table
        // plus its own hand. It is indexed by the MJ_TILE_TYPE value, so every type used must be
        // below 38.
        int[] count_cont = new int[38];

        foreach (short tile_pai in m_scpGame.get_opened_tile_cont())
        {
            count_cont[(int)m_scpGame.get_tile_type(tile_pai)]++;
        }

        foreach (GlobalDefines.MJ_TILE_TYPE tile in hand_tile_cont)
        {
            count_cont[(int)tile]++;
        }

        // Pools red and normal fives. Each red entry first gets the normal count added, then the
        // normal entry copies that total, so with 2 MJTT_BAM5 and 1 MJTT_REDBAM seen, both entries
        // read 3.
        count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_REDBAM] += count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_BAM5];
        count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_REDCRK] += count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_CRK5];
        count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_REDDOT] += count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_DOT5];
        count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_BAM5] = count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_REDBAM];
        count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_CRK5] = count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_REDCRK];
        count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_DOT5] = count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_REDDOT];

        // Works on a copy so the removals below leave the caller's list unchanged.
        ArrayList tile_cont_org = (ArrayList)tile_cont.Clone();
        ArrayList is_tile_cont = tile_cont_org;

        // Pairs, then the two kinds of partial runs found by the CYakuUtilities helpers, are
        // removed two at a time. A removal happens only while 3 or more candidates remain, so at
        // least one candidate is always left.
        if (is_tile_cont.Count >= 2)
        {
            int ia = 0, ib = 0;
            while (CYakuUtilities.is_meld_equality(is_tile_cont, ref ia, ref ib))
            {
                if (is_tile_cont.Count < 3)
                {
                    break;
                }

                // The ib index goes first, which keeps ia pointing at the same tile whenever ia <
                // ib.
                is_tile_cont.RemoveAt(ib);
                is_tile_cont.RemoveAt(ia);
            }

            while (CYakuUtilities.is_meld_continuity(is_tile_cont, ref ia, ref ib))
            {
                if (is_tile_cont.Count < 3)
                {
                    break;
                }

                is_tile_cont.RemoveAt(ib);
                is_tile_cont.RemoveAt(ia);
            }

            while (CYakuUtilities.is_meld_over_continuity(is_tile_cont, ref ia, ref ib))
            {
                if (is_tile_cont.Count < 3)
                {
                    break;
                }

                is_tile_cont.RemoveAt(ib);
                is_tile_cont.RemoveAt(ia);
            }
        }

        // Seats 0 to 3 are scanned, skipping this player. An opponent counts as a threat when in
        // riichi or when holding 5 or fewer hand tiles, and the first candidate matching any of
        // that opponent's discards is returned at once.
        for (sbyte i = 0; i < 4; i++)
        {
            if (i == player_mine.get_player_index())
            {
                continue;
            }
            CPlayer arashi = m_scpGame.get_player(i);
            if (!arashi.get_riichi() && arashi.get_hand_tile_cont().Count > 5)
            {
                continue;
            }

            foreach (GlobalDefines.MJ_TILE_TYPE pai in is_tile_cont)
            {
                foreach (short tile in arashi.get_discard_tile_cont())
                {
                    if (GlobalDefines.MJGetTileAttr(pai) == GlobalDefines.MJGetTileAttr(m_scpGame.get_tile_type(tile)))
                    {
                        return pai;
                    }
                }
            }
        }

        // Next, a type whose 4 copies are all visible.
        foreach (GlobalDefines.MJ_TILE_TYPE pai in is_tile_cont)
        {
            if (count_cont[(int)pai] >= 4)
            {
                return pai;
            }
        }

        // SUIT19-flagged candidates with MJTF_FOURTH, or matching the game's wind, are held back
        // while more than 52 tiles remain and fewer than 3 copies are visible. One matching the
        // player's wind is held back while fewer than 3 copies are visible. Held-back tiles leave
        // the candidate list for good, and any other SUIT19 candidate is returned. For example,
        // the game's wind tile with 1 copy seen is dropped with 60 tiles left but returned with 40
        // left.
        for (int tt = 0; tt < is_tile_cont.Count; tt++)
        {
            GlobalDefines.MJ_TILE_TYPE pai = (GlobalDefines.MJ_TILE_TYPE)is_tile_cont[tt];

            if ((GlobalDefines.MJGetTileFlag(pai) & (ushort)GlobalDefines.MJ_TILE_FLAG.MJTF_SUIT19) == 0)
            {
                continue;
            }

            if ((GlobalDefines.MJGetTileFlag(pai) & (ushort)GlobalDefines.MJ_TILE_FLAG.MJTF_FOURTH) ==
                (ushort)GlobalDefines.MJ_TILE_FLAG.MJTF_FOURTH ||
                pai == CYakuUtilities.get_tile_from_wind(m_scpGame.get_wind()))
            {
                if (m_scpGame.get_tile_remain() > 52 && count_cont[(int)pai] < 3)
                {
                    is_tile_cont.RemoveAt(tt);
                    // Steps back so the tile that slid into this slot is examined next.
                    tt--;
                    continue;
                }
            }
            else if (pai == CYakuUtilities.get_tile_from_wind(player_mine.get_wind()))
            {
                if (count_cont[(int)pai] < 3)
                {
                    is_tile_cont.RemoveAt(tt);
                    tt--;
                    continue;
                }
            }

            return pai;
        }

        // Next, the first YAKUTILE-flagged candidate.
        foreach (GlobalDefines.MJ_TILE_TYPE pai in is_tile_cont)
        {
            if ((GlobalDefines.MJGetTileFlag(pai) &
                (ushort)GlobalDefines.MJ_TILE_FLAG.MJTF_YAKUTILE) ==
                (ushort)GlobalDefines.MJ_TILE_FLAG.MJTF_YAKUTILE)
            {
                return pai;
            }
        }

        // Otherwise a random candidate; an empty candidate list falls back to a random tile from
        // the whole hand.
        if (is_tile_cont.Count > 0)
        {
            return (GlobalDefines.MJ_TILE_TYPE)is_tile_cont[RandFuncs.RndRange(is_tile_cont.Count)];
        }

        return (GlobalDefines.MJ_TILE_TYPE)hand_tile_cont[RandFuncs.RndRange(hand_tile_cont.Count)];
    }

    /// <summary>
    /// Chooses the riichi discard from the tenpai options CYaku has stored for this player, where
    /// each option holds the tile returned here together with the tiles it would then wait on.
    /// </summary>
    protected virtual GlobalDefines.MJ_TILE_TYPE find_best_riichi_tile(CPlayer player_mine, ArrayList riichi_cont)
    {
        if (player_mine == null)
        {
            return GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
        }

        // Uses the same visible-tile counting and red-five pooling as find_best_discard_tile.
        int[] count_cont = new int[38];

        foreach (short tile_pai in m_scpGame.get_opened_tile_cont())
        {
            count_cont[(int)m_scpGame.get_tile_type(tile_pai)]++;
        }

        foreach (short tile_pai in player_mine.get_hand_tile_cont())
        {
            count_cont[(int)m_scpGame.get_tile_type(tile_pai)]++;
        }

        count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_REDBAM] += count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_BAM5];
        count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_REDCRK] += count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_CRK5];
        count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_REDDOT] += count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_DOT5];
        count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_BAM5] = count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_REDBAM];
        count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_CRK5] = count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_REDCRK];
        count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_DOT5] = count_cont[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_REDDOT];

        List<CYaku.player_tenpai_s> tenpai_cont = player_mine.get_yaku().get_info_declare().tenpai_cont;

        int max_waiting_index = -1;
        int max_waiting_number = 0;
        int max_waiting_number_remain = 0;

        for (int i = 0; i < tenpai_cont.Count; i++)
        {
            CYaku.player_tenpai_s tenpai_data = tenpai_cont[i];

            // Options whose first waiting type carries the YAKUTILE flag are skipped.
            if ((tenpai_data.waiting_type[0] & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_YAKUTILE) != 0)
            {
                continue;
            }

            // The score is the number of waits not flagged MJTF_FOURTH, and the tiebreak is the
            // unseen copies: 4 per waited type minus the visible ones. Two waits with 3 and 1
            // copies seen give score 2 and tiebreak 4; two waits with none seen give 2 and 8, so
            // the second option wins.
            int waiting_number = tenpai_data.waiting_tile_count;
            int waiting_number_remain = tenpai_data.waiting_tile_count * 4;

            for (int j = 0; j < tenpai_data.waiting_tile_count; j++)
            {
                if ((tenpai_data.waiting_type[j] & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_FOURTH) != 0)
                {
                    waiting_number--;
                }

                waiting_number_remain -= count_cont[(int)tenpai_data.waiting_tiles[j]];
            }

            // Strict comparisons keep the earliest option on a full tie. Because the running best
            // starts at 0 and 0, an option scoring 0 is still taken if it has unseen copies.
            if (waiting_number > max_waiting_number || (waiting_number == max_waiting_number && waiting_number_remain > max_waiting_number_remain))
            {
                max_waiting_index = i;
                max_waiting_number = waiting_number;
                max_waiting_number_remain = waiting_number_remain;
            }
        }

        // MJTT_UNKNOWN results when every option was skipped or none beat the starting values.
        if (max_waiting_index != -1 && max_waiting_index < tenpai_cont.Count)
        {
            return tenpai_cont[max_waiting_index].tile;
        }

        return GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
    }

    /// <summary>
    /// Fills output_tile_cont with the called discard followed by the two tiles of the first chi
    /// option and returns true when the chi is taken. The list is cleared first, so it is empty on
    /// every false result.
    /// </summary>
    protected virtual bool find_best_chi(CPlayer player_mine, ArrayList chi_cont,
                                         ArrayList output_tile_cont)
    {
        output_tile_cont.Clear();

        if (chi_cont.Count == 0)
        {
            return false;
        }

        if (player_mine == null)
        {
            return false;
        }

        // The discarder is taken to be the player whose turn it is, and the called tile is that
        // player's last discard.
        CPlayer pop = m_scpGame.get_player(m_scpGame.GetPlayerTurn());

        if (pop == null)
        {
            return false;
        }

        CYaku.mj_yaku_jp_c yaku = player_mine.get_yaku();

        GlobalDefines.MJ_TILE_TYPE pai = m_scpGame.get_tile_type(pop.get_last_discarded());

        // With a single option, the chi is declined when hand_tile_sub_cont already holds a tile
        // with the same attribute as the discard.
        if (chi_cont.Count == 1)
        {
            bool is_not_simple = false;

            List<GlobalDefines.MJ_TILE_TYPE> hand_tile_sub_cont = yaku.get_info_tile().hand_tile_sub_cont;

            foreach (GlobalDefines.MJ_TILE_TYPE tile_pai in hand_tile_sub_cont)
            {
                if (GlobalDefines.MJGetTileAttr(tile_pai) == GlobalDefines.MJGetTileAttr(pai))
                {
                    is_not_simple = true;
                    break;
                }
            }

            if (!is_not_simple)
            {
                CYaku.player_declare_s chi_data = (CYaku.player_declare_s)chi_cont[0];

                output_tile_cont.Add(pai);
                output_tile_cont.Add(chi_data.tiles[0]);
                output_tile_cont.Add(chi_data.tiles[1]);
                return true;
            }
        }
        else if (chi_cont.Count > 0)
        {
            int count_yakutile = 0;

            foreach (GlobalDefines.MJ_TILE_TYPE tile_pai in yaku.get_info_tile().hand_tile_sub_cont)
            {
                if (GlobalDefines.MJGetTileAttr(tile_pai) == GlobalDefines.MJGetTileAttr(pai))
                {
                    count_yakutile++;
                }
            }

            // With several options, the first is used when that attribute appears 0 or 2 times in
            // hand_tile_sub_cont; any other count declines.
            if (count_yakutile == 0 || count_yakutile == 2)
            {
                CYaku.player_declare_s chi_data = (CYaku.player_declare_s)chi_cont[0];

                output_tile_cont.Add(pai);
                output_tile_cont.Add(chi_data.tiles[0]);
                output_tile_cont.Add(chi_data.tiles[1]);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Builds the pon meld from the first option, called discard first and then the option's two
    /// tiles. Unlike find_best_chi, the early false returns leave output_tile_cont as the caller
    /// passed it, since the clear comes after them.
    /// </summary>
    protected virtual bool find_best_pon(CPlayer player_mine, ArrayList pon_cont, ArrayList output_tile_cont)
    {
        if (pon_cont.Count <= 0)
        {
            return false;
        }

        if (player_mine == null)
        {
            return false;
        }

        CPlayer pop = m_scpGame.get_player(m_scpGame.GetPlayerTurn());

        if (pop == null)
        {
            return false;
        }

        output_tile_cont.Clear();

        GlobalDefines.MJ_TILE_TYPE pai = m_scpGame.get_tile_type(pop.get_last_discarded());

        if (pon_cont.Count > 0)
        {
            CYaku.player_declare_s pon_data = (CYaku.player_declare_s)pon_cont[0];

            output_tile_cont.Add(pai);
            output_tile_cont.Add(pon_data.tiles[0]);
            output_tile_cont.Add(pon_data.tiles[1]);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Removes complete sets from tile_cont in place, leaving the tiles not used in any set. PONCHI
    /// searches is_meld_pon sets before is_meld_chi sets and CHIPON the reverse; any other order,
    /// or an empty list, leaves the list unchanged.
    /// </summary>
    protected virtual void decrease_candidate_discard_tiles(ArrayList tile_cont, CYaku.YAKU_MAKE_ORDER make_order)
    {
        if (tile_cont.Count <= 0)
        {
            return;
        }

        int ia, ib, ic;
        ia = ib = ic = 0;

        if (make_order == CYaku.YAKU_MAKE_ORDER.YAKU_MAKE_ORDER_PONCHI)
        {
            while (CYakuUtilities.is_meld_pon(tile_cont, ref ia, ref ib, ref ic))
            {
                // Removing the highest index first keeps the lower indices valid when ia < ib <
                // ic.
                tile_cont.RemoveAt(ic);
                tile_cont.RemoveAt(ib);
                tile_cont.RemoveAt(ia);

                // With fewer than 3 tiles no further set can exist, so the search stops.
                if (tile_cont.Count < 3)
                {
                    return;
                }
            }

            while (CYakuUtilities.is_meld_chi(tile_cont, ref ia, ref ib, ref ic))
            {
                tile_cont.RemoveAt(ic);
                tile_cont.RemoveAt(ib);
                tile_cont.RemoveAt(ia);

                if (tile_cont.Count < 3)
                {
                    return;
                }
            }
        }
        else if (make_order == CYaku.YAKU_MAKE_ORDER.YAKU_MAKE_ORDER_CHIPON)
        {
            while (CYakuUtilities.is_meld_chi(tile_cont, ref ia, ref ib, ref ic))
            {
                tile_cont.RemoveAt(ic);
                tile_cont.RemoveAt(ib);
                tile_cont.RemoveAt(ia);

                if (tile_cont.Count < 3)
                {
                    return;
                }
            }

            while (CYakuUtilities.is_meld_pon(tile_cont, ref ia, ref ib, ref ic))
            {
                tile_cont.RemoveAt(ic);
                tile_cont.RemoveAt(ib);
                tile_cont.RemoveAt(ia);

                if (tile_cont.Count < 3)
                {
                    return;
                }
            }
        }
    }
}
