/*
 * Discard choice for a closed hand aiming at riichi, active from AI level 1. On a draw it ranks
 * the whole hand with find_best_discard_tile_cont and find_best_discard_tile. After riichi it
 * takes the tile from find_best_riichi_tile. Either way it returns the first hand tile whose
 * attribute matches. Both paths return -1 for a hand that is not menzen.
 */
using System.Collections;

internal class CAI_Riichi : CAI_Base
{
    public CAI_Riichi()
    {
    }

    public override short decide_discard_tile_on_draw(CPlayer player_mine, ref int suitable_level)
    {
        // An AI level below 1 disables this strategy; the one-suit, terminal and thirteen-type
        // strategies need level 3.
        if (get_ai_level() < 1)
        {
            return -1;
        }

        if (player_mine == null)
        {
            return -1;
        }

        CYaku.mj_yaku_jp_c yaku = player_mine.get_yaku();
        // Menzen is required because a hand with calls cannot declare riichi.
        if (!yaku.get_info_anal().menzen)
        {
            // 面前でなければ無理
            return -1;
        }

        ArrayList tile_type_cont = new ArrayList();
        foreach (short tile in player_mine.get_hand_tile_cont())
        {
            tile_type_cont.Add(m_scpGame.get_tile_type(tile));
        }

        ArrayList best_tile_type_cont = find_best_discard_tile_cont(player_mine, tile_type_cont);
        GlobalDefines.MJ_TILE_TYPE best_tile_type = find_best_discard_tile(player_mine, best_tile_type_cont);
        foreach (short tile in player_mine.get_hand_tile_cont())
        {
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

        // With no matching tile, the level is set to 0 and -1 is returned, where the default
        // strategy falls back to a random tile.
        suitable_level = 0;
        return -1;
    }

    public override short decide_discard_tile_on_riichi(CPlayer player_mine, ref int suitable_level)
    {
        if (get_ai_level() < 1)
        {
            return -1;
        }

        if (player_mine == null)
        {
            return -1;
        }

        CYaku.mj_yaku_jp_c yaku = player_mine.get_yaku();
        if (!yaku.get_info_anal().menzen)
        {
            // 面前でなければ無理
            return -1;
        }

        ArrayList riichi = yaku.get_info_declare().riichi_cont;
        GlobalDefines.MJ_TILE_TYPE best_tile_type = find_best_riichi_tile(player_mine, riichi);
        foreach (short tile in player_mine.get_hand_tile_cont())
        {
            if (GlobalDefines.MJGetTileAttr(best_tile_type) == GlobalDefines.MJGetTileAttr(m_scpGame.get_tile_type(tile)))
            {
                // Any match after riichi reports level 1; with no match, -1 is returned and
                // suitable_level is left unchanged.
                suitable_level = 1;
                return tile;
            }
        }
        return -1;
    }
}
