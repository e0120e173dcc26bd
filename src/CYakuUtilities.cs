/*
 * Static helpers that judge hands of MJ_TILE_TYPE tiles by the attribute numbers that
 * MJGetTileAttr returns. Two tiles count as equal when their attributes match, and as consecutive
 * when the second attribute is exactly one higher. The meld searches build on those two tests and
 * report what they find through ref indices. The hand checks take a full 14-tile hand and return a
 * CYaku.MJ_YAKU_STATE_TYPE, and several of them read neighbouring entries, so they depend on the
 * caller having sorted the tiles first, for example with tile_sort. The remaining methods turn
 * yaku into pan values, fan and points into a result tier, and a yaku into the list of yaku it
 * excludes, reading shared tables such as g_end_tiles and g_dora_attrs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using static GlobalDefines;

/// <summary>
/// Keeps no fields, so each result depends only on the arguments and the shared global tables.
/// </summary>
public class CYakuUtilities
{
    /// <summary>
    /// Compares attributes rather than enum values, so two different MJ_TILE_TYPE members whose
    /// attributes match also count as equal.
    /// </summary>
    public static bool is_equality(MJ_TILE_TYPE tile1, MJ_TILE_TYPE tile2)
    {
        return (MJGetTileAttr(tile1) == MJGetTileAttr(tile2));
    }
    
    public static bool is_continuity(MJ_TILE_TYPE tile1, MJ_TILE_TYPE tile2)
    {
        // Order matters: the result is true only when tile2's attribute is exactly one above
        // tile1's. The ushort result is promoted to int before the subtraction, so a tile2
        // attribute of 0 gives -1 and never wraps around to a match.
        return (MJGetTileAttr(tile1) == MJGetTileAttr(tile2) - 1);
    }
    
    public static bool is_chi(MJ_TILE_TYPE tile1, MJ_TILE_TYPE tile2, MJ_TILE_TYPE tile3)
    {
        // The three tiles must be passed in ascending order: attributes 4, 5, 6 pass, while 6, 5,
        // 4 or 4, 6, 5 fail.
        return ((MJGetTileAttr(tile1) == MJGetTileAttr(tile2) - 1) &&
                (MJGetTileAttr(tile2) == MJGetTileAttr(tile3) - 1));
    }
    
    /// <summary>
    /// Unlike is_chi, argument order does not matter here, because all three attributes must be
    /// identical.
    /// </summary>
    public static bool is_pon(MJ_TILE_TYPE tile1, MJ_TILE_TYPE tile2, MJ_TILE_TYPE tile3)
    {
        return (MJGetTileAttr(tile1) == MJGetTileAttr(tile2) &&
                MJGetTileAttr(tile2) == MJGetTileAttr(tile3));
    }
    
    public static bool is_kan(MJ_TILE_TYPE tile1, MJ_TILE_TYPE tile2, MJ_TILE_TYPE tile3, MJ_TILE_TYPE tile4)
    {
        return ((MJGetTileAttr(tile1) == MJGetTileAttr(tile2)) &&
                (MJGetTileAttr(tile2) == MJGetTileAttr(tile3)) &&
                (MJGetTileAttr(tile3) == MJGetTileAttr(tile4)));
    }

    public static bool is_meld_equality(System.Collections.ArrayList tiles, ref int idx_tile1, ref int idx_tile2)
    {
        // Fewer than two entries cannot hold a pair, so the conversion is skipped and the ref
        // indices are left untouched.
        if (tiles.Count < 2) return false;
        // ToArray with a Type throws InvalidCastException if any element is not an MJ_TILE_TYPE.
        // The search runs on this copy, and the indices it returns are the same as the positions
        // in the list.
        MJ_TILE_TYPE[] old_c = ((MJ_TILE_TYPE[])(tiles.ToArray(typeof(MJ_TILE_TYPE))));
        return is_meld_equality(old_c, ref idx_tile1, ref idx_tile2);
    }

    public static bool is_meld_equality(MJ_TILE_TYPE[] tiles, ref int idx_tile1, ref int idx_tile2)
    {
        if (tiles.Length < 2) return false;
        
        // Pairs are tried in order of the first index, then the second, so the earliest first
        // position wins: attributes [3, 7, 3, 7] give (0, 2), not (1, 3).
        for (int fi = 0; fi < tiles.Length - 1; ++fi)
        {
            // Only the first tile of a pair is checked against MJTT_UNKNOWN; its partner is judged
            // by attribute alone. The indices are written only when a pair is found.
            if (tiles[fi] == MJ_TILE_TYPE.MJTT_UNKNOWN) continue;
            for (int si = fi + 1; si < tiles.Length; ++si)
            {
                if (is_equality(tiles[fi], tiles[si]))
                {
                    idx_tile1 = fi;
                    idx_tile2 = si;
                    return true;
                }
            }
        }
        return false;
    }

    public static bool is_meld_continuity(System.Collections.ArrayList tiles, ref int idx_tile1, ref int idx_tile2)
    {
        if (tiles.Count < 2) return false;
        MJ_TILE_TYPE[] old_c = ((MJ_TILE_TYPE[])(tiles.ToArray(typeof(MJ_TILE_TYPE))));
        return is_meld_continuity(old_c, ref idx_tile1, ref idx_tile2);
    }
    
    /// <summary>
    /// Uses the same scan as is_meld_equality, but the later tile must be one higher. In unsorted
    /// input the lower tile therefore has to come first: attributes [5, 3, 4] give (1, 2), while
    /// [4, 3] gives no match.
    /// </summary>
    public static bool is_meld_continuity(MJ_TILE_TYPE[] tiles, ref int idx_tile1, ref int idx_tile2)
    {
        if (tiles.Length < 2) return false;
        
        for (int fi = 0; fi < tiles.Length - 1; ++fi)
        {
            if (tiles[fi] == MJ_TILE_TYPE.MJTT_UNKNOWN) continue;
            for (int si = fi + 1; si < tiles.Length; ++si)
            {
                if (is_continuity(tiles[fi], tiles[si]))
                {
                    idx_tile1 = fi;
                    idx_tile2 = si;
                    return true;
                }
            }
        }
        return false;
    }

    public static bool is_meld_over_continuity(System.Collections.ArrayList tiles, ref int idx_tile1, ref int idx_tile2)
    {
        if (tiles.Count < 2) return false;
        MJ_TILE_TYPE[] old_c = ((MJ_TILE_TYPE[])(tiles.ToArray(typeof(MJ_TILE_TYPE))));
        return is_meld_over_continuity(old_c, ref idx_tile1, ref idx_tile2);
    }

    /// <summary>
    /// Finds the first pair whose attributes differ by exactly two, with the lower one first. For
    /// [3, 4, 5] that is (0, 2).
    /// </summary>
    public static bool is_meld_over_continuity(MJ_TILE_TYPE[] tiles, ref int idx_tile1, ref int idx_tile2)
    {
        if (tiles.Length < 2) return false;
        
        for (int fi = 0; fi < tiles.Length - 1; ++fi)
        {
            if (tiles[fi] == MJ_TILE_TYPE.MJTT_UNKNOWN) continue;
            for (int si = fi + 1; si < tiles.Length; ++si)
            {
                // As in is_continuity, the subtraction is done in int, so a second attribute below
                // 2 cannot wrap around to a match.
                if (MJGetTileAttr(tiles[fi]) == MJGetTileAttr(tiles[si]) - 2)
                {
                    idx_tile1 = fi;
                    idx_tile2 = si;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Equal triples take priority: when the tiles hold both kinds, the indices describe the equal
    /// triple even if a run appears earlier in the array.
    /// </summary>
    public static bool is_meld(MJ_TILE_TYPE[] tiles, ref int idx_tile1, ref int idx_tile2, ref int idx_tile3)
    {
        if (tiles.Length < 3) return false;
        if (is_meld_pon(tiles, ref idx_tile1, ref idx_tile2, ref idx_tile3)) return true;
        if (is_meld_chi(tiles, ref idx_tile1, ref idx_tile2, ref idx_tile3)) return true;
        return false;
    }
    
    /// <summary>
    /// Fewer than three entries cannot form a triple, so the conversion is skipped and the indices
    /// are left as they were.
    /// </summary>
    public static bool is_meld_pon(System.Collections.ArrayList tiles, ref int idx_tile1, ref int idx_tile2, ref int idx_tile3)
    {
        if (tiles.Count < 3) return false;
        MJ_TILE_TYPE[] old_c = ((MJ_TILE_TYPE[])(tiles.ToArray(typeof(MJ_TILE_TYPE))));
        return is_meld_pon(old_c, ref idx_tile1, ref idx_tile2, ref idx_tile3);
    }
    
    public static bool is_meld_pon(MJ_TILE_TYPE[] tiles, ref int idx_tile1, ref int idx_tile2, ref int idx_tile3)
    {
        // The bound Length - 2 leaves room for two later tiles. For arrays shorter than three the
        // bound is not positive and the loop never runs, so no separate length check is needed.
        for (int fi = 0; fi < tiles.Length - 2; ++fi)
        {
            if (MJ_TILE_TYPE.MJTT_UNKNOWN == tiles[fi])
                continue;
            for (int si = fi + 1; si < tiles.Length - 1; ++si)
            {
                if (is_equality(tiles[fi], tiles[si]))
                {
                    // The third tile is compared with the second, which already equals the first,
                    // so all three share one attribute.
                    for (int ti = si + 1; ti < tiles.Length; ++ti)
                    {
                        if (is_equality(tiles[si], tiles[ti]))
                        {
                            idx_tile1 = fi;
                            idx_tile2 = si;
                            idx_tile3 = ti;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
    
   /// <summary>
   /// Relies on ascending order: if the tile two places ahead has the same attribute, the tile
   /// between them must match too. start_idx doubles as the loop counter. On success it holds the
   /// first position of the triple; on failure it holds the value the loop stopped at. For
   /// attributes [1, 2, 2, 2, 5], start_idx is 1.
   /// </summary>
   public static bool is_meld_pon_for_sorted_tiles(MJ_TILE_TYPE[] sorted_tiles, ref int start_idx)
   {
       for (start_idx = 0; start_idx < sorted_tiles.Length - 2; start_idx++)
       {
           if (MJ_TILE_TYPE.MJTT_UNKNOWN == sorted_tiles[start_idx])
               continue;
            if (is_equality(sorted_tiles[start_idx], sorted_tiles[start_idx+2]))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// This overload has no count guard. A short or empty list still works, because the array
    /// version's loop bounds make it return false.
    /// </summary>
    public static bool is_meld_chi(System.Collections.ArrayList tiles, ref int idx_tile1, ref int idx_tile2, ref int idx_tile3)
    {
        MJ_TILE_TYPE[] old_c = ((MJ_TILE_TYPE[])(tiles.ToArray(typeof(MJ_TILE_TYPE))));
        return is_meld_chi(old_c, ref idx_tile1, ref idx_tile2, ref idx_tile3);
    }
    
    /// <summary>
    /// Finds the first ascending run in array order, each chosen tile one above the one before it.
    /// For example, attributes [7, 2, 9, 3, 4] give (1, 3, 4).
    /// </summary>
    public static bool is_meld_chi(MJ_TILE_TYPE[] tiles, ref int idx_tile1, ref int idx_tile2, ref int idx_tile3)
    {
        for (int fi = 0; fi < tiles.Length - 2; ++fi)
        {
            if (MJ_TILE_TYPE.MJTT_UNKNOWN == tiles[fi])
                continue;
            for (int si = fi + 1; si < tiles.Length - 1; ++si)
            {
                if (is_continuity(tiles[fi], tiles[si]))
                {
                    for (int ti = si + 1; ti < tiles.Length; ++ti)
                    {
                        if (is_continuity(tiles[si], tiles[ti]))
                        {
                            idx_tile1 = fi;
                            idx_tile2 = si;
                            idx_tile3 = ti;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
    
   /// <summary>
   /// Expects ascending order and uses the three ref indices as its loop counters. On success they
   /// point at the run. On failure they hold whatever values the loops last left in them.
   /// </summary>
   public static bool is_meld_chi_for_sorted_tiles(MJ_TILE_TYPE[] sorted_tiles, ref int idx_tile1, ref int idx_tile2, ref int idx_tile3)
   {
       for (idx_tile1 = 0; idx_tile1 < sorted_tiles.Length - 2; idx_tile1++)
       {
           if (MJ_TILE_TYPE.MJTT_UNKNOWN == sorted_tiles[idx_tile1])
           {
               continue;
           }

           // The first tile's attribute is read once and compared with each later candidate.
           ushort attr1 = MJGetTileAttr(sorted_tiles[idx_tile1]);
           for (idx_tile2 = idx_tile1 + 1; idx_tile2 < sorted_tiles.Length - 1; idx_tile2++)
           {
               ushort attr2 = MJGetTileAttr(sorted_tiles[idx_tile2]);
               // Extra copies of the first tile are skipped so that a run can still be found past
               // them: [2, 2, 3, 4] gives (0, 2, 3).
               if (attr1 == attr2)
                   continue;
               // In sorted input, a gap larger than one only grows further along, so the search
               // for a middle tile stops early. A descending pair gives a negative difference and
               // stops it too.
               if (attr2 - attr1 != 1)
                   break;
               
               for (idx_tile3 = idx_tile2 + 1; idx_tile3 < sorted_tiles.Length; idx_tile3++)
               {
                   ushort attr3 = MJGetTileAttr(sorted_tiles[idx_tile3]);
                   // Copies of the middle tile are skipped in the same way: [2, 3, 3, 4] gives (0,
                   // 1, 3).
                   if (attr2 == attr3)
                       continue;
                   if (attr3 - attr2 != 1)
                       break;
                   return true;
               }
           }
       }
       return false;
    }

    /// <summary>
    /// Counts the filled slots of a tile array, treating MJTT_UNKNOWN as empty; an empty array
    /// gives 0.
    /// </summary>
    public static int cal_tiles_count(MJ_TILE_TYPE[] tiles)
    {
        int count = 0;
        foreach (MJ_TILE_TYPE tile in tiles)
        {
            if (MJ_TILE_TYPE.MJTT_UNKNOWN != tile) count++;
        }
        return count;
    }

    /// <summary>
    /// Orders mj_tile_type_s entries by ascending type for tile_sort. The sign of the difference
    /// decides the order, and entries with equal type compare as 0.
    /// </summary>
    public class tile_type_less_c : IComparer<mj_tile_type_s>
    {
        public int Compare(mj_tile_type_s x, mj_tile_type_s y)
        {
            return (x.type - y.type);
        }
    }
    
    /// <summary>
    /// Maps each of the four winds to its tile; any other MJ_WIND value, such as MJW_NONE, gives
    /// MJTT_UNKNOWN.
    /// </summary>
    public static MJ_TILE_TYPE get_tile_from_wind(MJ_WIND wind)
    {
        switch (wind)
        {
             case MJ_WIND.MJW_TON: return MJ_TILE_TYPE.MJTT_TON;
            case MJ_WIND.MJW_NAN: return MJ_TILE_TYPE.MJTT_NAN;
            case MJ_WIND.MJW_SHA: return MJ_TILE_TYPE.MJTT_SHA;
            case MJ_WIND.MJW_PEI: return MJ_TILE_TYPE.MJTT_PEI;
        }
        return MJ_TILE_TYPE.MJTT_UNKNOWN;
    }
    
    /// <summary>
    /// The inverse of get_tile_from_wind: any tile other than the four wind tiles gives MJW_NONE.
    /// </summary>
    public static MJ_WIND get_wind_from_tile(MJ_TILE_TYPE tile)
    {
        switch (tile)
        {
             case MJ_TILE_TYPE.MJTT_TON: return MJ_WIND.MJW_TON;
            case MJ_TILE_TYPE.MJTT_NAN: return MJ_WIND.MJW_NAN;
            case MJ_TILE_TYPE.MJTT_SHA: return MJ_WIND.MJW_SHA;
            case MJ_TILE_TYPE.MJTT_PEI: return MJ_WIND.MJW_PEI;
        }
         return MJ_WIND.MJW_NONE;
    }
    
    
    /// <summary>
    /// Sorts only the first tile_count entries in ascending order and leaves the rest of the array
    /// as it was. The copied list is sorted over that range and written back over the same range.
    /// List.Sort throws ArgumentException when tile_count exceeds the array length, and
    /// ArgumentOutOfRangeException when it is negative.
    /// </summary>
    public static void tile_sort(SByte[] tiles, int tile_count)
    {
        List<SByte> tmp_array = new List<SByte>(tiles);
        tmp_array.Sort(0, tile_count, null);
        tmp_array.CopyTo(0, tiles, 0, tile_count);
    }
    
    /// <summary>
    /// A null comparer selects the default comparer, which orders the enum by its underlying
    /// numeric value rather than by tile attribute.
    /// </summary>
    public static void tile_sort(MJ_TILE_TYPE[] tiles, int tile_count)
    {
        List<MJ_TILE_TYPE> tmp_array = new List<MJ_TILE_TYPE>(tiles);
        tmp_array.Sort(0, tile_count, null);
        tmp_array.CopyTo(0, tiles, 0, tile_count);
    }

    /// <summary>
    /// The same range-limited sort, using tile_type_less_c. List.Sort is not stable, so entries
    /// with equal type may change their relative order.
    /// </summary>
    public static void tile_sort(mj_tile_type_s[] tiles, int tile_count)
    {
        List<mj_tile_type_s> tmp_array = new List<mj_tile_type_s>(tiles);
        tmp_array.Sort(0, tile_count, new tile_type_less_c());
        tmp_array.CopyTo(0, tiles, 0, tile_count);
    }
    
    /// <summary>
    /// Puts the tile into a category from 0 to 4 by testing attribute and flag bits in a fixed
    /// order, so the first bit that matches decides. It then returns the category's position in
    /// order. A tile that matches none of the bits, or a category that is absent from order, gives
    /// 5. Example: with order {2, 0, 1, 3, 4}, a tile whose attribute has the 32 bit set is
    /// category 1 and returns 2.
    /// </summary>
    public static SByte type_order(MJ_TILE_TYPE type, SByte[] order)
    {
        SByte num;
        if ((MJGetTileAttr(type) & 16) != 0)
        {
            num = 0;
        }
        else if ((MJGetTileAttr(type) & 32) != 0)
        {
            num = 1;
        }
        else if ((MJGetTileAttr(type) & 64) != 0)
        {
            num = 2;
        }
        else if ((MJGetTileFlag(type) & 8) != 0)
        {
            num = 3;
        }
        else if ((MJGetTileFlag(type) & 4) != 0)
        {
            num = 4;
        }
        else return 5;
        
        // The loop counter itself is the SByte position that is returned.
        for (SByte i = 0; i < order.Length; ++i)
        {
            if (num == order[i])
                return i;
        }
        return 5;
    }

    /// <summary>
    /// Counts how many entries of g_end_tiles appear among the first tile_count tiles, and returns
    /// true as soon as the count reaches nine. Matching uses enum values, not attributes.
    /// </summary>
    public static bool is_9t9t(MJ_TILE_TYPE[] tiles, int tile_count)
    {
        int dup = 0;
        for (int i = 0; i < g_end_tiles.Length; ++i)
        {
            for (int j = 0; j < tile_count; ++j)
            {
                if (g_end_tiles[i] == tiles[j])
                {
                    dup++;
                    if (dup >= 9)
                        return true;
                    // After the first hit the inner search stops, so extra copies of the same tile
                    // in the hand add nothing for that entry.
                    break;
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Expects a sorted hand and returns MJY_STATE_AGARI only when all 14 tiles split into seven
    /// neighbouring pairs, each with a different attribute from the pair before it. If menzen is
    /// false or the length is not 14, the result is MJY_STATE_NONE.
    /// </summary>
    public static CYaku.MJ_YAKU_STATE_TYPE check_chitoitsu(MJ_TILE_TYPE[] tile_cont, bool menzen)
    {
        CYaku.MJ_YAKU_STATE_TYPE state = CYaku.MJ_YAKU_STATE_TYPE.MJY_STATE_NONE;

        if (!menzen)
            return state;
        
        if (tile_cont.Length != 14)
            return state;
            
        ushort prev_tile = 0;
        // Steps by two over positions (0,1), (2,3) up to (12,13). Comparing each pair with the
        // previous one rejects four equal tiles, because sorting places their two pairs side by
        // side: [A, A, A, A, ...] fails at position 2.
        for (int i = 0; i < tile_cont.Length - 1; i += 2)
        {
            ushort ti = MJGetTileAttr(tile_cont[i]);
            if (prev_tile == ti) return state;
            if (ti != MJGetTileAttr(tile_cont[i + 1])) return state;
            prev_tile = ti;
        }
        
        return CYaku.MJ_YAKU_STATE_TYPE.MJY_STATE_AGARI;
    }
    
    /// <summary>
    /// Requires menzen, 14 tiles, every tile of the first tile's type, and no tile with flag bit 64
    /// set. It tallies tiles by their MJTA_SUIT value, takes two from each end slot, and then needs
    /// every slot to hold at least one tile. The drawn tile then chooses between MJY_STATE_AGARIX2
    /// and MJY_STATE_AGARI.
    /// </summary>
    public static CYaku.MJ_YAKU_STATE_TYPE check_chuurenpootoo(MJ_TILE_TYPE[] tile_cont, MJ_TILE_TYPE draw_tile, bool menzen)
    {
        CYaku.MJ_YAKU_STATE_TYPE state = CYaku.MJ_YAKU_STATE_TYPE.MJY_STATE_NONE;

        if (!menzen) return state;
        if (14 != tile_cont.Length) return state;

        // Slot i counts tiles whose MJTA_SUIT value is i + 1, so a value outside 1 to 9 indexes
        // past the array and throws IndexOutOfRangeException.
        int [] suit_count = new int[9];
        // The type bits of the first tile are the reference; a tile that shares none of them ends
        // the check.
        ushort ta = MJTA_TYPE(MJGetTileAttr(tile_cont[0]));
        foreach (MJ_TILE_TYPE tile_c in tile_cont)
        {
            mj_tile_info_s tile_info = MJGetTileInfo(tile_c);
            if ((tile_info.flag & 64) != 0) return state;
            if ((ta & tile_info.attr) == 0) return state;
            suit_count[MJTA_SUIT(tile_info.attr) - 1]++;
        }
        // Slots 0 and 8 must therefore hold at least three tiles each to pass the next check. Ten
        // tiles remain counted after these subtractions, so when all nine slots reach one, exactly
        // one slot ends at two.
        suit_count[0] -= 2;
        suit_count[8] -= 2;
        int dup = -1;
        for (int i = 0; i < suit_count.Length; ++i)
        {
            // Example: counts 3,1,1,1,2,1,1,1,3 become 1,1,1,1,2,1,1,1,1, so every slot passes and
            // dup is 4.
            if (suit_count[i] < 1) return state;
            if (2 == suit_count[i]) dup = i;
        }
        if (-1 == dup) return state;
        
        // With dup at 4, a drawn tile whose MJTA_SUIT value is 5 gives MJY_STATE_AGARIX2; any
        // other draw gives MJY_STATE_AGARI.
        ushort ti = MJTA_SUIT(MJGetTileAttr(draw_tile));
        if (ti == dup + 1)
        {
            state = CYaku.MJ_YAKU_STATE_TYPE.MJY_STATE_AGARIX2;
        }
        else
        {
            state = CYaku.MJ_YAKU_STATE_TYPE.MJY_STATE_AGARI;
        }

        return state;
    }
    
    /// <summary>
    /// Requires menzen, 14 tiles and every g_end_tiles entry present in the hand, matched by enum
    /// value. A winning state is returned only if the sorted hand also holds two equal neighbours;
    /// with none, the result stays MJY_STATE_NONE.
    /// </summary>
    public static CYaku.MJ_YAKU_STATE_TYPE check_kokushimusoo(MJ_TILE_TYPE[] sorted_tile_cont, MJ_TILE_TYPE draw_tile, bool menzen)
    {
        CYaku.MJ_YAKU_STATE_TYPE state = CYaku.MJ_YAKU_STATE_TYPE.MJY_STATE_NONE;

        if (!menzen) return state;
        if (14 != sorted_tile_cont.Length) return state;
        
        int hit_count = 0;
        for (int i = 0; i < g_end_tiles.Length; ++i)
        {
            for (int j = 0; j < sorted_tile_cont.Length; ++j)
            {
                if (g_end_tiles[i] == sorted_tile_cont[j])
                {
                    hit_count++;
                    break;
                }
            }
        }
        // Each g_end_tiles entry adds at most one hit, so the count reaches the table length only
        // when all entries were found.
        if (hit_count != g_end_tiles.Length)
            return state;

        // Only the first pair of equal neighbours is examined: if it is the drawn tile the state
        // is MJY_STATE_AGARIX2, otherwise MJY_STATE_AGARI. Sorting is what puts the two copies
        // next to each other.
        for (int i = 0; i < sorted_tile_cont.Length - 1; ++i)
        {
            if (sorted_tile_cont[i] == sorted_tile_cont[i + 1])
            {
                if (sorted_tile_cont[i] == draw_tile)
                {
                    state = CYaku.MJ_YAKU_STATE_TYPE.MJY_STATE_AGARIX2;
                }
                else
                {
                    state = CYaku.MJ_YAKU_STATE_TYPE.MJY_STATE_AGARI;
                }
                break;
            }
        }

        return state;
    }
    
    /// <summary>
    /// Each of the first dora_tile_count entries of dora_tiles is turned into the attribute it marks
    /// through g_dora_attrs. Each of the first tile_count tiles scores once for every entry that
    /// matches, so repeated entries count repeatedly. Flag bit 1 adds one more per tile.
    /// </summary>
    public static int calc_dora_count(MJ_TILE_TYPE[] tiles, int tile_count, MJ_TILE_TYPE[] dora_tiles, int dora_tile_count)
    {
        int count = 0;
        for (int i = 0; i < tile_count; i++)
        {
            MJ_TILE_TYPE tc = tiles[i];
            for (int j = 0; j < dora_tile_count; j++)
            {
                MJ_TILE_TYPE dt = dora_tiles[j];
                // The enum value of each dora entry is used directly as an index into
                // g_dora_attrs, so every entry must lie within that table's bounds.
                if (MJGetTileAttr(tc) == g_dora_attrs[(int)dt])
                {
                    count++;
                }
            }
            if ((MJGetTileFlag(tc) & 1) != 0)
                count += 1;
        }
        return count;
    }
    
    /// <summary>
    /// Thresholds are tested from highest to lowest, and the first one met decides. Below 6 fan the
    /// point value also counts. Fan 3 with point 70 reaches MJY_GRT_MANKAN, with point 40 gives
    /// MJY_GRT_LARGE_AGARI, and with point 30 gives MJY_GRT_AGARI.
    /// </summary>
    public static CYaku.MJ_YAKU_GAME_RESULT_TYPE calc_game_result_type(int fan, int point)
    {
        // Fan above 39 is a tier of its own, so the next test matches exactly 39. Fan 0 or below
        // falls through every test to MJY_GRT_NONE.
        if (fan > 39)
            return CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_YAKUMAN_XX;
            
        if (fan >= 39)
            return CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_YAKUMAN_X3;
            
        if (fan >= 26)
            return CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_YAKUMAN_X2;
            
        if (fan >= 13)
            return CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_YAKUMAN;
            
        if (fan >= 11)
            return CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_BAIMAN_X3;
            
        if (fan >= 8)
            return CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_BAIMAN;
            
        if (fan >= 6)
            return CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_HANEMAN;
            
        // The combined conditions let points lift a lower fan one tier: fan 4 with point 40 equals
        // fan 5 here.
        if (fan >= 5 || (fan >= 4 && point >= 40) || (fan >= 3 && point >= 70))
            return CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_MANKAN;

        if (fan >= 4 || (fan >= 3 && point >= 40) || (fan >= 2 && point >= 70))
            return CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_LARGE_AGARI;

        if (fan >= 1)
            return CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_AGARI;

        return CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_NONE;
    }
    
    /// <summary>
    /// Converts a grade from get_yaku_grade into a pan number. MJY_MANKAN counts as 5, and any
    /// grade not listed gives 0; that includes the MJY_MAX which get_yaku_grade uses for yaku it
    /// does not list.
    /// </summary>
    public static int get_pan(CYaku.MJ_YAKU_PAN_TYPE type)
    {
        switch (type)
        {
            case CYaku.MJ_YAKU_PAN_TYPE.MJY_1PAN:       return 1;
            case CYaku.MJ_YAKU_PAN_TYPE.MJY_2PAN:       return 2;
            case CYaku.MJ_YAKU_PAN_TYPE.MJY_3PAN:       return 3;
            case CYaku.MJ_YAKU_PAN_TYPE.MJY_6PAN:       return 6;
            case CYaku.MJ_YAKU_PAN_TYPE.MJY_MANKAN:     return 5;
            case CYaku.MJ_YAKU_PAN_TYPE.MJY_YAKUMAN:    return 13;
            case CYaku.MJ_YAKU_PAN_TYPE.MJY_YAKUMANx2:  return 26;
        }
        return 0;
    }

    /// <summary>
    /// For MJYT_JP_DORA, the caller's dora_num is returned as is, bypassing the 1-pan grade listed
    /// for it. Other yaku take their grade's pan, minus one when the hand is not menzen and
    /// is_menzen_minus lists the yaku. So MJYT_JP_CHINIISOO drops from 6 to 5, and MJYT_JP_CHANTA
    /// from 2 to 1.
    /// </summary>
    public static int get_yaku_pan(CYaku.MJ_YAKU_TYPE yaku, bool menzen, int dora_num)
    {
        if (CYaku.MJ_YAKU_TYPE.MJYT_JP_DORA == yaku)
            return dora_num;
            
        int result = get_pan(get_yaku_grade(yaku));
        if (!menzen && is_menzen_minus(yaku))
            result -= 1;
        return result;
    }
    
    /// <summary>
    /// Lists the yaku that lose one pan when the hand is not menzen; get_yaku_pan applies the
    /// reduction.
    /// </summary>
    public static bool is_menzen_minus(CYaku.MJ_YAKU_TYPE yaku)
    {
        switch (yaku)
        {
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_SANSHOKUDOUJUN:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_IKKITSUUKAN:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHANTA:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_JUNCHANTA:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_HONIISOO:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHINIISOO:
                return true;
        }
        return false;
    }
    
    public static CYaku.MJ_YAKU_PAN_TYPE get_yaku_grade(CYaku.MJ_YAKU_TYPE yaku)
    {
        // Any yaku not listed below keeps MJY_MAX, which get_pan turns into 0.
        CYaku.MJ_YAKU_PAN_TYPE grade = CYaku.MJ_YAKU_PAN_TYPE.MJY_MAX;

        switch (yaku)
        {
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_RIICHI:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_PINFU:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_TANYAO:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_IIPEEKOO:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_MENZEN_TSUMO:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_HAKU:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_HATSU:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_CHUN:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_TON:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_NAN:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_SHA:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_PEI:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_TON:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_NAN:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_SHA:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_PEI:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_HAIDEI_TSUMO:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_HAIDEI_RON:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_RINJANKAIHOO:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHANKAN:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_IPPATSU:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_DORA:
                grade = CYaku.MJ_YAKU_PAN_TYPE.MJY_1PAN;
                break;
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_DOUBLE_RIICHI:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_SANSHOKUDOUJUN:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_SANSHOKUDOUKOO:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_IKKITSUUKAN:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_TOITOIHOU:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIITOITSU:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHANTA:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_HONROUTOU:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_SANANKOU:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_SANKANTSU:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_SHOUSANGEN:
                grade = CYaku.MJ_YAKU_PAN_TYPE.MJY_2PAN;
                break;
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_JUNCHANTA:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_HONIISOO:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_RYANPEIKOU:
                grade = CYaku.MJ_YAKU_PAN_TYPE.MJY_3PAN;
                break;
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_NAGASHIMANKAN:
                grade = CYaku.MJ_YAKU_PAN_TYPE.MJY_MANKAN;
                break;
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHINIISOO:
                grade = CYaku.MJ_YAKU_PAN_TYPE.MJY_6PAN;
                break;
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_RENHOU:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_RYUUIISOU:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUANKOU:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUKANTSU:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHINROUTOU:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISANGEN:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_SHOUSUUSHI:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_TSUIISOU:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISHARIN:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_TENHOU:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIHOU:
                grade = CYaku.MJ_YAKU_PAN_TYPE.MJY_YAKUMAN;
                break;
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISUUSHI:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU_X2:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUANKOU_X2:
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO_X2:
                grade = CYaku.MJ_YAKU_PAN_TYPE.MJY_YAKUMANx2;
                break;
        }
        return grade;
    }
    
    /// <summary>
    /// Returns the yaku to exclude when yaku is present, as a new array on each call; an empty
    /// array means no conflicts. option_rule_c is read only for MJYT_JP_MENZEN_TSUMO.
    /// </summary>
    public static CYaku.MJ_YAKU_TYPE[] get_conflict_yaku(CYaku.MJ_YAKU_TYPE yaku, COptionRule.mj_option_rule_jp_desc_s option_rule_c)
    {
        switch (yaku)
        {
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISUUSHI:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_SHOUSUUSHI};
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUANKOU_X2:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_JUNCHANTA, CYaku.MJ_YAKU_TYPE.MJYT_JP_SANANKOU,
                             CYaku.MJ_YAKU_TYPE.MJYT_JP_CHANTA,    CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIITOITSU,
                             CYaku.MJ_YAKU_TYPE.MJYT_JP_IIPEEKOO};
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO_X2:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_RINJANKAIHOO};
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUANKOU:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_JUNCHANTA, CYaku.MJ_YAKU_TYPE.MJYT_JP_SANANKOU,
                             CYaku.MJ_YAKU_TYPE.MJYT_JP_CHANTA,    CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIITOITSU,
                             CYaku.MJ_YAKU_TYPE.MJYT_JP_IIPEEKOO};
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUKANTSU:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_SANKANTSU};
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISANGEN:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_SHOUSANGEN};
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHINROUTOU:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_HONROUTOU};
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_RYUUIISOU:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_CHINIISOO, CYaku.MJ_YAKU_TYPE.MJYT_JP_HONIISOO};
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_RINJANKAIHOO};
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHINIISOO:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_HONIISOO};
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_RYANPEIKOU:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIITOITSU, CYaku.MJ_YAKU_TYPE.MJYT_JP_IIPEEKOO};
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_JUNCHANTA:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_CHANTA, CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIITOITSU, CYaku.MJ_YAKU_TYPE.MJYT_JP_TOITOIHOU};
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_DOUBLE_RIICHI:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_RIICHI};
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIITOITSU:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_IIPEEKOO, CYaku.MJ_YAKU_TYPE.MJYT_JP_PINFU};
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_TOITOIHOU:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_IIPEEKOO};
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_SANSHOKUDOUKOO:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_SANSHOKUDOUJUN, CYaku.MJ_YAKU_TYPE.MJYT_JP_IIPEEKOO, CYaku.MJ_YAKU_TYPE.MJYT_JP_PINFU};
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_SANANKOU:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_IIPEEKOO, CYaku.MJ_YAKU_TYPE.MJYT_JP_PINFU};
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_HONROUTOU:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_CHANTA};
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHANTA:
                return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIITOITSU};
            // MJYT_JP_PINFU conflicts only when the option rule reports 1 for the pinfutsumo fan;
            // any other value breaks out to the empty result.
            case CYaku.MJ_YAKU_TYPE.MJYT_JP_MENZEN_TSUMO:
                if (option_rule_c.mj_optionrule_get_fan_of_pinfutsumo() == 1)
                    return new[]{CYaku.MJ_YAKU_TYPE.MJYT_JP_PINFU};
                break;
        }
        return new CYaku.MJ_YAKU_TYPE[]{};
    }

    /// <summary>
    /// The foreach casts each element to T, so an element of another type throws
    /// InvalidCastException. An element is counted when its CompareTo with condition returns 0.
    /// </summary>
    public static int count_if<T>(System.Collections.ArrayList array, T condition) where T : IComparable<T>
    {
        int result = 0;
        foreach (T elem in array)
        {
            if (elem.CompareTo(condition) == 0) 
                result++;
        }
        return result;
    }

    /// <summary>
    /// Counts the entries whose declare field equals condition; every element must be a
    /// CYaku.player_declare_s, or the cast in the foreach throws.
    /// </summary>
    public static int count_if(System.Collections.ArrayList array, MJ_PLAYER_DECLARE condition)
    {
        int result = 0;
        foreach (CYaku.player_declare_s elem in array)
        {
            if (elem.declare == condition) 
                result++;
        }
        return result;
    }

    /// <summary>
    /// A linear search that returns the index of the first entry with the given yaku type, or -1
    /// when none matches or the list is empty.
    /// </summary>
    public static int find_yaku_c(List<CYaku.yaku_jp_fan_s> yaku_list, CYaku.MJ_YAKU_TYPE target)
    {
        for (int i = 0; i < yaku_list.Count; ++i)
        {
            // target is cast to sbyte before the comparison, so it is matched against yaku_type in
            // that narrower form.
            if (yaku_list[i].yaku_type == (sbyte)target)
                return i;
        }
        return -1;
    }
}
