/*
 * A minimal strategy: it discards a random tile from the player's discardable list, and after
 * riichi it returns the first hand tile whose attribute matches the first riichi declaration's
 * tile. It always declines chi and pon and always accepts every kind of kan, reporting a level of
 * 1 in every case.
 */
using System.Collections;

internal class CAI_Mini : CAI_Base
{
    public CAI_Mini()
    {
    }

    public override short decide_discard_tile_on_draw(CPlayer player_mine, ref int suitable_level)
    {
        // なんでもいいので

        suitable_level = 1;

        // Unlike the other strategies, this draws from make_discardable_cont, with no ranking; the
        // index comes from RandFuncs.RndRange over its count.
        ArrayList filtered_tile_cont = player_mine.make_discardable_cont();
        if (filtered_tile_cont.Count > 0)
        {
            return (short)filtered_tile_cont[RandFuncs.RndRange(filtered_tile_cont.Count)];
        }
        // An empty discardable list is logged and answered with -1.
        CUtil.LogError("discardable_cont.Count is 0");

        return -1;
    }

    public override short decide_discard_tile_on_riichi(CPlayer player_mine, ref int suitable_level)
    {
        // 一番最初に選択可能な牌にしておく

        suitable_level = 1;

        // Expects riichi_cont to hold at least one entry; only the first entry's first tile is
        // used, with no ranking.
        CYaku.player_declare_s decl = (CYaku.player_declare_s)((player_mine.get_yaku()).get_info_declare().riichi_cont[0]);
        foreach (short tile in player_mine.get_hand_tile_cont())
        {
            if ((GlobalDefines.MJGetTileAttr(decl.tiles[0]) == GlobalDefines.MJGetTileAttr(m_scpGame.get_tile_type(tile))))
            {
                return tile;
            }
        }
        return -1;
    }



    public override bool decide_chi(CPlayer player_mine, ArrayList tile_type_cont, ref int suitable_level)
    {
        suitable_level = 1;
        return false;
    }

    public override bool decide_pon(CPlayer player_mine, ArrayList tile_type_cont, ref int suitable_level)
    {
        suitable_level = 1;
        return false;
    }

    /// <summary>
    /// Every kan variant is accepted unconditionally.
    /// </summary>
    public override bool decide_kan(CPlayer player_mine, ref int suitable_level)
    {
        suitable_level = 1;
        return true ;
    }



    public override bool decide_kan_closed(CPlayer player_mine, ref int suitable_level)
    {
        suitable_level = 1;
        return true;
    }

    public override bool decide_kan_late(CPlayer player_mine, ref int suitable_level)
    {
        suitable_level = 1;
        return true;
    }
}
