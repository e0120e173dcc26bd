/*
 * A fallback strategy that picks a discard from the whole hand, not from a filtered subset. Every
 * hand tile's type goes to find_best_discard_tile_cont, find_best_discard_tile narrows that list
 * to one type, and the first hand tile with the same attribute is returned. The fewer candidates
 * remain, the higher the reported suitable_level. For riichi, find_best_riichi_tile chooses among
 * the riichi_cont declarations instead.
 */
using System.Collections;

internal class CAI_Default : CAI_Base
{
    public CAI_Default()
    {
    }

    public override short decide_discard_tile_on_draw(CPlayer player_mine, ref int suitable_level)
    {
        // なんでもいいので

        if (player_mine == null)
        {
            return (short)player_mine.get_hand_tile_cont()[RandFuncs.RndRange(player_mine.get_hand_tile_cont().Count)];
        }

        // Tile ids are mapped to tile types because the ranking helpers work on types, while the
        // result must be a tile id from the hand.
        ArrayList tile_type_cont = new ArrayList();
        foreach (short tile in player_mine.get_hand_tile_cont())
        {
            tile_type_cont.Add(m_scpGame.get_tile_type(tile));
        }

        ArrayList best_tile_type_cont = find_best_discard_tile_cont(player_mine, tile_type_cont);
        GlobalDefines.MJ_TILE_TYPE best_tile_type = find_best_discard_tile(player_mine, best_tile_type_cont);
        foreach (short tile in player_mine.get_hand_tile_cont())
        {
            // Matching compares MJGetTileAttr values rather than the tile types themselves, so the
            // first hand tile with an equal attribute is taken.
            if (GlobalDefines.MJGetTileAttr(best_tile_type) == GlobalDefines.MJGetTileAttr(m_scpGame.get_tile_type(tile)))
            {
                // Fewer candidates gives a higher level: one gives 4, two give 3, three give 2,
                // and any other count gives 1.
                if (best_tile_type_cont.Count == 1)
                {
                    suitable_level = 4;
                }
                else if (best_tile_type_cont.Count == 2)
                {
                    suitable_level = 3;
                }
                else if (best_tile_type_cont.Count == 3)
                {
                    suitable_level = 2;
                }
                else
                {
                    suitable_level = 1;
                }
                return tile;
            }
        }

        // Reached only when no hand tile matches the chosen attribute; the level drops to 0 and a
        // tile is taken at an index from RandFuncs.RndRange over the hand count.
        suitable_level = 0;
        return (short)player_mine.get_hand_tile_cont()[RandFuncs.RndRange(player_mine.get_hand_tile_cont().Count)];
    }

    public override short decide_discard_tile_on_riichi(CPlayer player_mine, ref int suitable_level)
    {
        if (player_mine == null)
        {
            return -1;
        }

        CYaku.mj_yaku_jp_c yaku = player_mine.get_yaku();
        ArrayList riichi = yaku.get_info_declare().riichi_cont;
        GlobalDefines.MJ_TILE_TYPE best_tile_type = find_best_riichi_tile(player_mine, riichi);
        foreach (short tile in player_mine.get_hand_tile_cont())
        {
            if (GlobalDefines.MJGetTileAttr(best_tile_type) == GlobalDefines.MJGetTileAttr(m_scpGame.get_tile_type(tile)))
            {
                suitable_level = 1;
                return tile;
            }
        }
        // With no matching tile this returns -1 and leaves suitable_level as the caller passed it.
        return -1;
    }
}
