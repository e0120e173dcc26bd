/*
 * Derives the per-candidate meld view and the wait flags for one hand of an `mj_yaku_jp_c`.
 * `build_melds_closed` replaces `m_info_meld` with a copy of a given closed-meld set.
 * `build_melds_opened` then writes the opened melds into that copy. `build_melds_merged` combines
 * both lists into one sorted list. `check_ready` compares the drawn tile with `m_head_tiles` and
 * the closed melds and ORs flags into `m_ready`. Calling `build_melds_closed` after the other two
 * discards what they wrote, since it replaces the whole object.
 */
using System.Collections.Generic;

public partial class CYaku {
    public partial class mj_yaku_sub_jp_c {
        /// <summary>
        /// Source of the opened melds and the drawn tile; the constructor overwrites this default
        /// instance with the passed one, which may be null.
        /// </summary>
        public mj_yaku_jp_c m_yaku = new mj_yaku_jp_c();
        public List<MJ_YAKU_TYPE> m_yaku_cont = new List<MJ_YAKU_TYPE>();
        public GlobalDefines.MJ_TILE_TYPE[] m_head_tiles = new GlobalDefines.MJ_TILE_TYPE[2];
        /// <summary>
        /// Bit flags: 0x01 is the base value, and `check_ready` resets to it before ORing 0x02,
        /// 0x04, 0x08, 0x10 or 0x20.
        /// </summary>
        public int m_ready = 0x01;
        public mj_info_meld_s m_info_meld = new mj_info_meld_s();
        public mj_yaku_result_jp_c m_result = new mj_yaku_result_jp_c();

        public mj_yaku_sub_jp_c(mj_yaku_jp_c yaku)
        {
            m_yaku = yaku;
            // Both head slots start as unknown, so `check_ready` does not flag a head match until
            // `set_head_tiles` supplies a real tile.
            set_head_tiles(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
        }

        public void set_head_tiles(GlobalDefines.MJ_TILE_TYPE type)
        {
            m_head_tiles[0] = type;
            m_head_tiles[1] = type;
        }

        public void build_melds_closed(mj_info_meld_s meld)
        {
            m_info_meld = new mj_info_meld_s(meld);
        }

        public void build_melds_opened()
        {
            // clear
            for (int i = 0; i < m_info_meld.melds_opened.Length; i++)
            {
                // Every slot is cleared first, so a slot left empty in the source stays NIL
                // instead of keeping a meld from an earlier call.
                m_info_meld.melds_opened[i].tile_count = 0;
                m_info_meld.melds_opened[i].meld_type = (byte)GlobalDefines.MJ_MELDS_TYPE.MJMT_NIL;
                for (int j = 0; j < m_info_meld.melds_opened[i].tiles.Length; j++)
                {
                    m_info_meld.melds_opened[i].tiles[j] = 0;
                }
            }

            if (m_yaku == null)
            {
                CUtil.Log("mj_yaku_sub_jp_c::build_melds_merged  m_yaku == 0");
                return;
            }
            mj_info_meld_s meld = m_yaku.get_info_meld();

            // update opened melds
            m_info_meld.chi_opened_count = meld.chi_opened_count;
            m_info_meld.pon_opened_count = meld.pon_opened_count;
            m_info_meld.kan_opened_count = meld.kan_opened_count;
            // Adds to the count already held, so each fresh copy from `build_melds_closed` should
            // get one call; for example, closed count 3 plus 1 chi gives 4, but a second call
            // would give 5.
            m_info_meld.meld_count += (meld.chi_opened_count + meld.pon_opened_count + meld.kan_opened_count);

            for (int i = 0; i < meld.melds_opened.Length; i++)
            {
                if (meld.melds_opened[i].meld_type != (byte)GlobalDefines.MJ_MELDS_TYPE.MJMT_NIL)
                {
                    // Copies land at the same index as in the source, so `melds_opened` can hold
                    // gaps that the merge step skips.
                    m_info_meld.melds_opened[i] = meld.melds_opened[i].Clone();
                }
            }
        }

        public void build_melds_merged()
        {
            for (int i = 0; i < m_info_meld.melds_merged.Length; i++)
            {
                m_info_meld.melds_merged[i].tile_count = 0;
                m_info_meld.melds_merged[i].meld_type = (byte)GlobalDefines.MJ_MELDS_TYPE.MJMT_NIL;
                for (int j = 0; j < m_info_meld.melds_merged[i].tiles.Length; j++)
                {
                    m_info_meld.melds_merged[i].tiles[j] = 0;
                }
            }

            if (m_yaku == null)
            {
                CUtil.Log("mj_yaku_sub_jp_c::build_melds_merged  m_yaku == 0");
                return;
            }

            // merge closed and opened melds
            int index = 0;
            for (int i = 0; i < m_info_meld.melds_opened.Length; i++)
            {
                if (m_info_meld.melds_opened[i].meld_type != (byte)GlobalDefines.MJ_MELDS_TYPE.MJMT_NIL)
                {
                    // Opened melds fill the merged list from index 0, followed by closed melds, so
                    // `index` must stay below the length of `melds_merged`.
                    m_info_meld.melds_merged[index++] = m_info_meld.melds_opened[i].Clone();
                }
            }
            for (int i = 0; i < m_info_meld.melds_closed.Length; i++)
            {
                if (m_info_meld.melds_closed[i].meld_type != (byte)GlobalDefines.MJ_MELDS_TYPE.MJMT_NIL)
                {
                    m_info_meld.melds_merged[index++] = m_info_meld.melds_closed[i].Clone();
                }
            }

            // sort
            for (int i = 0; i < 3; i++)
            {
                for (int j = i; j < 4; j++)
                {
                    bool b = false;
                    // A NIL slot never triggers a swap: it is neither SQ nor runs, and its cleared
                    // tile 0 is not below another tile.
                    if (GlobalDefines.MJ_IS_SQ(m_info_meld.melds_merged[j].meld_type))
                    {
                        if (GlobalDefines.MJ_IS_RUNS(m_info_meld.melds_merged[i].meld_type) ||
                            m_info_meld.melds_merged[j].tiles[0] < m_info_meld.melds_merged[i].tiles[0])
                        {
                            b = true;
                        }
                    }
                    else if (GlobalDefines.MJ_IS_RUNS(m_info_meld.melds_merged[j].meld_type))
                    {
                        if (GlobalDefines.MJ_IS_RUNS(m_info_meld.melds_merged[i].meld_type) && m_info_meld.melds_merged[j].tiles[0] < m_info_meld.melds_merged[i].tiles[0])
                        {
                            b = true;
                        }
                    }
                    if (b)
                    {
                        GlobalDefines.mj_melds_type_s tmp = m_info_meld.melds_merged[i];
                        m_info_meld.melds_merged[i] = m_info_meld.melds_merged[j];
                        m_info_meld.melds_merged[j] = tmp;
                    }
                }
            }
        }

        public void check_ready()
        {
            // Resets before any early return, so a null `m_yaku` leaves only the base bit set.
            m_ready = 0x01;
            if (m_yaku == null)
            {
                CUtil.Log("mj_yaku_sub_jp_c::check_ready  m_yaku == 0");
                return;
            }
            mj_yaku_jp_c.mj_info_tile_s info_tile = m_yaku.get_info_tile();
            ushort drawn_tile = GlobalDefines.MJGetTileAttr(info_tile.draw_tile);
            ushort tile_wind = GlobalDefines.MJGetTileAttr(m_head_tiles[0]);
            // 0x10 is set when the drawn tile's attribute equals the first head tile's attribute.
            if (drawn_tile == tile_wind) m_ready |= 0x10;

            // kobo
            for (int i = 0; i < 4; i++)
            {
                GlobalDefines.mj_melds_type_s meld = m_info_meld.melds_closed[i];
                // Only SETS-type closed melds are checked, and the loop stops at the first whose
                // first tile matches, so 0x20 is set at most once.
                if (!GlobalDefines.MJ_IS_SETS(meld.meld_type)) continue;
                ushort tile_set = GlobalDefines.MJGetTileAttr(meld.tiles[0]);
                if (drawn_tile == tile_set)
                {
                    m_ready |= 0x20;
                    break;
                }
            }
            // three side
            for (int i = 0; i < 4; i++)
            {
                GlobalDefines.mj_melds_type_s meld = m_info_meld.melds_closed[i];
                // Runs through every closed slot that is not SQ-type, so bits from different melds
                // accumulate; one draw can set both 0x02 and 0x04.
                if (GlobalDefines.MJ_IS_SQ(meld.meld_type)) continue;
                ushort[] tile_set = new ushort[3];
                for (int j = 0; j < 3; j++)
                {
                    tile_set[j] = GlobalDefines.MJGetTileAttr(meld.tiles[j]);
                }
                // Only the first and last tiles are compared here; a match on the middle tile
                // falls through to the `kanchan` case instead.
                if ((drawn_tile == tile_set[0]) || (drawn_tile == tile_set[2]))
                {
                    // pen/kan
                    if (drawn_tile == tile_set[2] && GlobalDefines.MJTA_SUIT(drawn_tile) == 3 ||
                        (drawn_tile == tile_set[0] && GlobalDefines.MJTA_SUIT(drawn_tile) == 7))
                    {
                        // 0x08 is set for a last-tile match with suit value 3, or a first-tile
                        // match with suit value 7; any other edge match sets 0x02.
                        m_ready |= 0x08;
                    }
                    else
                    {
                        m_ready |= 0x02;
                    }
                }
                else if (drawn_tile == tile_set[1])
                {//kanchan
                    m_ready |= 0x04;
                }
            }
        }
    }
}
