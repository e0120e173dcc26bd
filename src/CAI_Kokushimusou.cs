/*
 * Steers a closed hand toward one copy of each of the thirteen terminal and honor types.
 * check_suitable requires at least nine of those types to be present. It then leaves in
 * filtered_tile_cont the tiles that are neither one of the matched copies nor a spare terminal or
 * honor kept as the pair. Those leftovers are the discard candidates. While the hand qualifies,
 * every call is declined with level 10, and decide_9t9t returns false.
 */
using System.Collections;

internal class CAI_Kokushimusou : CAI_Base
{
    public CAI_Kokushimusou()
    {
    }

    public override short decide_discard_tile_on_draw(CPlayer player_mine, ref int suitable_level)
    {
        if (player_mine == null)
        {
            return -1;
        }

        ArrayList filtered_tile_cont = new ArrayList();
        if (!check_suitable(player_mine, filtered_tile_cont, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DRAW))
        {
            return -1;
        }

        // The candidates exclude the matched terminal and honor types and one spare TYAO tile, so
        // the ranking only considers tiles the target hand does not use.
        ArrayList best_tile_type_cont = find_best_discard_tile_cont(player_mine, filtered_tile_cont);
        GlobalDefines.MJ_TILE_TYPE best_tile_type = find_best_discard_tile(player_mine, best_tile_type_cont);
        foreach (short tile in player_mine.get_hand_tile_cont())
        {
            if (GlobalDefines.MJGetTileAttr(best_tile_type) == GlobalDefines.MJGetTileAttr(m_scpGame.get_tile_type(tile)))
            {
                suitable_level = 10;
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

        // A qualifying hand declines chi while reporting a level of 10; pon and kan below follow
        // the same pattern.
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

    public override bool decide_9t9t(CPlayer player_mine)
    {
        ArrayList filtered_tile_cont = new ArrayList();
        // Inverted result: this returns false when the hand qualifies under check_suitable and
        // true when it does not.
        if (check_suitable(player_mine, filtered_tile_cont, GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE))
        {
            return false;
        }

        return true;
    }

    // ----------------------------------------------------------------

    private bool check_suitable(CPlayer player_mine, ArrayList filtered_tile_cont, GlobalDefines.MJ_PLAYER_DECLARE declare_type)
    {
        if (player_mine == null)
        {
            return false;
        }

        if (get_ai_level() < 3)
        {
            return false;
        }

        // Any hand that is not menzen fails at once, since calls would break this hand.
        if (!player_mine.get_yaku().get_info_anal().menzen)
        {
            // 面前でなければ無理
            return false;
        }

        filtered_tile_cont.Clear();
        foreach (short tile in player_mine.get_hand_tile_cont())
        {
            filtered_tile_cont.Add(m_scpGame.get_tile_type(tile));
        }

        // One entry per terminal and honor type; each matches and removes at most one hand copy,
        // so duplicates stay in the list.
        GlobalDefines.MJ_TILE_TYPE[] tiles = new GlobalDefines.MJ_TILE_TYPE[]
        {
            GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS1, GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS9, GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS1, GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS9, GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS1, GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS9, GlobalDefines.MJ_TILE_TYPE.MJTT_TON, GlobalDefines.MJ_TILE_TYPE.MJTT_NAN, GlobalDefines.MJ_TILE_TYPE.MJTT_SHA, GlobalDefines.MJ_TILE_TYPE.MJTT_PEI, GlobalDefines.MJ_TILE_TYPE.MJTT_HAKU, GlobalDefines.MJ_TILE_TYPE.MJTT_HATSU, GlobalDefines.MJ_TILE_TYPE.MJTT_CHUN
        };

        int count = 0;
        foreach (GlobalDefines.MJ_TILE_TYPE tile in tiles)
        {
            for (int j = 0; j < filtered_tile_cont.Count; j++)
            {
                if ((int)filtered_tile_cont[j] != (int)tile)
                {
                    continue;
                }

                count++;
                filtered_tile_cont.RemoveAt(j);
                break;
            }
        }

        // Nine distinct types is the minimum; for example, 10 of the 13 found in a 14-tile hand
        // leaves 4 tiles in the list.
        if (count < 9)
        {
            return false;
        }

        // The first remaining TYAO tile is removed once and then the loop breaks, keeping a single
        // spare terminal or honor out of the discard candidates.
        for (int i = 0; i < filtered_tile_cont.Count; i++)
        {
            GlobalDefines.MJ_TILE_TYPE tile = (GlobalDefines.MJ_TILE_TYPE)(int)filtered_tile_cont[i];
            if ((GlobalDefines.MJGetTileFlag(tile) & (byte)GlobalDefines.MJ_TILE_FLAG.MJT_FLAG_TYAO) != 0)
            {
                filtered_tile_cont.RemoveAt(i);
                break;
            }
        }

        // With nothing left to discard, the hand is reported as unsuitable.
        if (filtered_tile_cont.Count == 0)
        {
            return false;
        }

        return true;
    }
}
