/*
 * Works out which discards leave the player's hand one tile short of a win (tenpai) and whether
 * riichi may be declared. build_tenpai_cont removes each distinct tile in turn, asks check_tenpai
 * which added tiles would complete the rest, and stores every discard that leaves a wait, with its
 * waits, in m_info_declare.tenpai_cont. During riichi it skips that search and flags the stored
 * riichi_tenpai waits instead. Both paths then set bits in waiting_type: 2 for the furiten state,
 * 4 when four counted copies leave the tile invalid, and 16 when exactly three copies lie in
 * opened melds. build_riichi_cont reads tenpai_cont, so it must run after build_tenpai_cont, and
 * check_yakuman_tenpai scores each wait with a separate checker instance.
 */
using System;
using System.Collections.Generic;

public partial class CYaku
{
    public partial class mj_yaku_jp_c
    {
#region 聴牌処理プロパティ

        /// <summary>
        /// 聴牌リスト作成
        /// </summary>
        private void build_tenpai_cont()
        {
            CUtil.LogDetail("build_tenpai_cont m_info_anal.riichi:" + m_info_anal.riichi + " m_info_game.check:" + m_info_game.check);

            // During riichi the candidate list is emptied and only the flagging pass below runs,
            // on riichi_tenpai.
            if (m_info_anal.riichi != 0)
            {//リーチ後は聴牌確認を実行しない
                m_info_declare.tenpai_cont.Clear();
            }
            else
            {//リーチ前
                //ツモ番かツモカン時かカンドラ前
                switch (m_info_game.check)
                {
                    // Only these three checks rebuild the list. The discard and kan-late/kan-close
                    // checks further down leave tenpai_cont exactly as the previous call left it.
                    case MJ_YAKU_CHECK.MJY_CHECK_DRAWED:
                    case MJ_YAKU_CHECK.MJY_CHECK_KAN_DRAWED:
                    case MJ_YAKU_CHECK.MJY_CHECK_SNATCHED:
                        //聴牌リスト消去
                        m_info_declare.tenpai_cont.Clear();

                        //役満聴牌を一度だけチェックする
                        bool checked_yakuman = false;

                            //向聴数計算用牌コレクション
                            List<GlobalDefines.MJ_TILE_TYPE> waiting_tile_cont = new List<GlobalDefines.MJ_TILE_TYPE>();
                            waiting_tile_cont.Capacity = 13;
                            // Working copy, so tiles can be removed and put back without touching
                            // hand_tile_cont.
                            List<GlobalDefines.MJ_TILE_TYPE> temp = new List<GlobalDefines.MJ_TILE_TYPE>(m_info_tile.hand_tile_cont);
                            CUtil.CMJTileKindCounter tileKind = new CUtil.CMJTileKindCounter();
                            // The per-kind counts and kindFlag come from the full hand and are
                            // computed once, before any tile is removed.
                            tileKind.KindCount(temp);
                            CUtil.LogDetail("build_tenpai_cont :" + CUtil.TilesString(temp)
                                + " C,D,B: " + tileKind.crks_num + " " + tileKind.dots_num + " " + tileKind.bams_num + " " + tileKind.char_num);
                            // prev holds the last tile tested, so a run of equal tiles is tested
                            // once. Only adjacent repeats are caught this way.
                            GlobalDefines.MJ_TILE_TYPE prev = GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
                            for (int i = 0; i < temp.Count; i++)
                            {
                                //向聴数-1牌の取得
                                GlobalDefines.MJ_TILE_TYPE old_tile = temp[i];
                                //非表示牌は飛ばし
								if (old_tile == GlobalDefines.MJ_TILE_TYPE.MJTT_NONE)
                                    continue;
                                if (old_tile != prev)
                                {
                                    // Start from the full-hand flags. If the removed tile is the
                                    // only one of its kind (count 1), XOR flips that kind's bit,
                                    // so check_tenpai receives the flags for the hand after the
                                    // removal. The last branch covers every kind other than CRKS,
                                    // DOTS and BAMS.
                                    CUtil.CMJTileKindCounter.KIND tempKind = tileKind.kindFlag;
                                    GlobalDefines.MJ_TILE_ATTR kind = (GlobalDefines.MJ_TILE_ATTR)(GlobalDefines.MJGetTileAttr(old_tile) & (ushort)GlobalDefines.MJ_TILE_ATTR.MJTA_KIND);
                                    if (kind == GlobalDefines.MJ_TILE_ATTR.MJTA_CRKS)
                                    {
                                        if (tileKind.crks_num == 1)
                                            tempKind ^= CUtil.CMJTileKindCounter.KIND.CRKS;
                                    }
                                    else if (kind == GlobalDefines.MJ_TILE_ATTR.MJTA_DOTS)
                                    {
                                        if (tileKind.dots_num == 1)
                                            tempKind ^= CUtil.CMJTileKindCounter.KIND.DOTS;
                                    }
                                    else if (kind == GlobalDefines.MJ_TILE_ATTR.MJTA_BAMS)
                                    {
                                        if (tileKind.bams_num == 1)
                                            tempKind ^= CUtil.CMJTileKindCounter.KIND.BAMS;
                                    }
                                    else
                                    {
                                        if (tileKind.char_num == 1)
                                            tempKind ^= CUtil.CMJTileKindCounter.KIND.CHAR;
                                    }
                                    // Remove, test, then reinsert at the same index, so the
                                    // indices still to be visited keep their tiles. check_tenpai
                                    // clears and refills waiting_tile_cont on each call.
                                    temp.RemoveAt(i);
                                    check_tenpai(temp, waiting_tile_cont, tempKind);
                                    temp.Insert(i, old_tile);
                                    prev = old_tile;
                                }
                                // This block is outside the repeat test, so a repeated tile is
                                // recorded with the waits found for the previous equal tile, which
                                // is still in waiting_tile_cont.
                                if (waiting_tile_cont.Count != 0)
                                {
                                    CUtil.LogDetail("build_tenpai_cont :" + waiting_tile_cont.Count 
                                        + " checked_yakuman_tenpai:" + m_info_declare.checked_yakuman_tenpai + " yakuman_tenpai" + m_info_declare.yakuman_tenpai);
                                    // The member flag is set only after the loop. So within one
                                    // call, the yakuman check can run for several discards until
                                    // one returns true. Later calls skip it once either flag is
                                    // set.
                                    if (!m_info_declare.checked_yakuman_tenpai && !m_info_declare.yakuman_tenpai)
                                    {//役満聴牌かを一度だけチェックする
                                        checked_yakuman = true;
                                        m_info_declare.yakuman_tenpai = check_yakuman_tenpai(waiting_tile_cont);
                                    }

                                    // Each entry records the discard (tile), its waits and their
                                    // count. The furiten pass below adds more waiting_type bits.
                                    player_tenpai_s player_tenpai = new player_tenpai_s();
                                    //待ち牌状態を初期化
                                    for (short j = 0; j < player_tenpai.waiting_tile_count; j++)
                                    {
                                        player_tenpai.waiting_type[j] = 1;
                                    }

                                    player_tenpai.tile = old_tile;
                                    //待ち牌取得
                                    waiting_tile_cont.CopyTo(player_tenpai.waiting_tiles);
                                    player_tenpai.waiting_tile_count = (short)waiting_tile_cont.Count;
                                    //聴牌リストに登録
                                    m_info_declare.tenpai_cont.Add(player_tenpai);
                                }
                            }

                        // Setting the member flag here makes later calls skip
                        // check_yakuman_tenpai, even if this call found no yakuman wait.
                        if (checked_yakuman)//役満聴牌かを一度だけチェックしたら以降はチェックしない
                            m_info_declare.checked_yakuman_tenpai = true;

                        break;
                    //それ以外は聴牌確認を実行しない
                    case MJ_YAKU_CHECK.MJY_CHECK_DISCARDED:
                    // These checks leave tenpai_cont unchanged from the previous call.
                    case MJ_YAKU_CHECK.MJY_CHECK_KAN_LATE:
                    case MJ_YAKU_CHECK.MJY_CHECK_KAN_CLOSE:
                        break;
                }
            }

            //捨て牌フリテン
            if (m_info_anal.riichi != 0 || m_info_declare.tenpai_cont.Count != 0)
            {
                //自分の待ち牌チェック用
                int[] mytiles = new int[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_MAX];
                //他から見える待ち牌チェック用
                int[] alltiles = new int[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_MAX];
                // The drawn tile is counted only on the two draw checks. hand_tile_sub_cont and
                // opened_tile_cont are always counted, and only opened tiles also go into
                // alltiles.
                if (m_info_game.check == MJ_YAKU_CHECK.MJY_CHECK_DRAWED || m_info_game.check == MJ_YAKU_CHECK.MJY_CHECK_KAN_DRAWED)
                    mytiles[(int)m_info_tile.draw_tile]++;
                foreach (GlobalDefines.MJ_TILE_TYPE hit in m_info_tile.hand_tile_sub_cont)
                    mytiles[(int)hit]++;
                foreach (GlobalDefines.MJ_TILE_TYPE hit in m_info_tile.opened_tile_cont)
                {//副露分をカウント
                    mytiles[(int)hit]++;
                    alltiles[(int)hit]++;
                }

                // Merge the 5 and 5NR counts by summing into 5 and copying back, so both indices
                // hold the total. Example: 1 MJTT_CRK5 and 2 MJTT_CRK5NR give 3 at both, so a wait
                // of either type is checked against every copy.
                mytiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_CRK5] += mytiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_CRK5NR];
                mytiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_DOT5] += mytiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_DOT5NR];
                mytiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_BAM5] += mytiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_BAM5NR];
                mytiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_CRK5NR] = mytiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_CRK5];
                mytiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_DOT5NR] = mytiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_DOT5];
                mytiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_BAM5NR] = mytiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_BAM5];

                // Same merge for alltiles, the counts of opened tiles only.
                alltiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_CRK5] += alltiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_CRK5NR];
                alltiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_DOT5] += alltiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_DOT5NR];
                alltiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_BAM5] += alltiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_BAM5NR];
                alltiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_CRK5NR] = alltiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_CRK5];
                alltiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_DOT5NR] = alltiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_DOT5];
                alltiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_BAM5NR] = alltiles[(int)GlobalDefines.MJ_TILE_TYPE.MJTT_BAM5];

                // Riichi branch: the flags go on m_info_declare.riichi_tenpai, not on tenpai_cont.
                if (m_info_anal.riichi != 0)
                {//リーチ後
                    //直前に捨てた牌が待ち牌の場合リーチ中の待ち牌すべてがフリテンになる
                    for (int i = 0; i < m_info_declare.riichi_tenpai.waiting_tile_count; i++)
                    {
                        bool discarded_flag = false;
                        //ロンスルー時　全て
                        if (m_info_anal.passed_ron)
                        {
                            // A passed ron during riichi flags every wait, whatever the discard
                            // list holds.
                            discarded_flag = true;
                        }
                        else
                        {
                            foreach (GlobalDefines.MJ_TILE_TYPE dt in m_info_tile.discarded_tile_cont)
                            {
                                // Matches by MJGetTileAttr rather than tile type, so any two types
                                // with the same attribute value count as the same discarded tile.
                                if (GlobalDefines.MJGetTileAttr(m_info_declare.riichi_tenpai.waiting_tiles[i]) == GlobalDefines.MJGetTileAttr(dt))
                                {
                                    discarded_flag = true;
                                    break;
                                }
                            }
                        }

                        //捨て牌のチェック
                        if (discarded_flag)
                        {//フリテン状態
                            // One match sets bit 2 on every wait of the riichi hand. The outer
                            // loop has no break, so later matches set the same bits again.
                            for (short t = 0; t < m_info_declare.riichi_tenpai.waiting_tile_count; t++)
                            {
                                m_info_declare.riichi_tenpai.waiting_type[t] |= 2;
                            }
                        }
                    }

                    for (int i = 0; i < m_info_declare.riichi_tenpai.waiting_tile_count; i++)
                    {
                        // Bit 4 is set when the counted copies reach 4. Otherwise bit 16 is set
                        // when exactly three are in opened melds. Example: a wait with three
                        // copies opened and none held gives mytiles 3 and alltiles 3, so bit 16; a
                        // fourth copy in hand_tile_sub_cont makes mytiles 4, so bit 4 instead.
                        if (mytiles[(int)m_info_declare.riichi_tenpai.waiting_tiles[i]] < 4)
                        {
                            if (alltiles[(int)m_info_declare.riichi_tenpai.waiting_tiles[i]] == 3)
                                m_info_declare.riichi_tenpai.waiting_type[i] |= 16;
                        }
                        else
                        {//なくなった牌は無効とする
                            m_info_declare.riichi_tenpai.waiting_type[i] |= 4;
                        }
                    }
                }
                else if (m_info_declare.tenpai_cont.Count != 0)
                {//リーチ前
                    foreach (player_tenpai_s item in m_info_declare.tenpai_cont)
                    {
                        for (int i = 0; i < item.waiting_tile_count; i++)
                        {
                            bool discarded_flag = false;
                            // Before riichi, a passed ron flags the entry only on non-draw checks.
                            // On the draw, kan-draw and snatched checks it falls through to the
                            // discard scan.
                            if (m_info_anal.passed_ron)
                            {
                                switch (m_info_game.check)
                                {
                                    case MJ_YAKU_CHECK.MJY_CHECK_DRAWED:
                                    case MJ_YAKU_CHECK.MJY_CHECK_KAN_DRAWED:
                                    case MJ_YAKU_CHECK.MJY_CHECK_SNATCHED:
                                        break;
                                    default:
                                        //ツモが関係ないチェックの場合ロンスルー時全て
                                        discarded_flag = true;
                                        break;

                                }
                            }
                            if (!discarded_flag)
                            {
                                foreach (GlobalDefines.MJ_TILE_TYPE dt in m_info_tile.discarded_tile_cont)
                                {
                                    // Same attribute match as in the riichi branch, against the
                                    // same discard list.
                                    if (GlobalDefines.MJGetTileAttr(item.waiting_tiles[i]) == GlobalDefines.MJGetTileAttr(dt))
                                    {
                                        discarded_flag = true;
                                        break;
                                    }
                                }
                            }

                            //捨て牌のチェック
                            if (discarded_flag)
                            {//フリテン状態
                                // Bit 2 goes on every wait of this entry, and the break ends this
                                // entry's scan, since the flag already covers the whole entry.
                                for (short t = 0; t < item.waiting_tile_count; t++)
                                {
                                    item.waiting_type[t] |= 2;
                                }
                                break;
                            }
                        }

                        // Same visibility rule as in the riichi branch, applied to each entry's
                        // own waits.
                        for (int i = 0; i < item.waiting_tile_count; i++)
                        {
                            if (mytiles[(int)item.waiting_tiles[i]] < 4)
                            {
                                if (alltiles[(int)item.waiting_tiles[i]] == 3)
                                    item.waiting_type[i] |= 16;
                            }
                            else
                            {//なくなった牌は無効とする
                                item.waiting_type[i] |= 4;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// リーチ宣言可能かどうかを確認する
        /// </summary>
        private void build_riichi_cont()
        {
            //聴牌リストからリーチ宣言を作る
            foreach (player_tenpai_s item in m_info_declare.tenpai_cont)
            {
                CUtil.LogDetail("build_riichi_cont " + item.tile + " : " + item.waiting_type[0]);

                // One declaration per tenpai entry, naming the discard tile. Entries are appended
                // to riichi_cont, which is not cleared here first.
                player_declare_s player_riichi = new player_declare_s();
                player_riichi.tile_count = 1;
                player_riichi.tiles[0] = item.tile;
                //リーチ不可能で登録
                player_riichi.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE;

                //まず、聴牌している待牌の中に残っている待牌があるかどうか
                for (int i = 0; i < item.waiting_tile_count; i++)
                {
                    // Riichi is allowed on this discard if at least one wait lacks bit 4. Bits 2
                    // and 16 do not block it.
                    if ((item.waiting_type[i] & 4) == 0)
                    {//無効になっていない待ち牌がある場合リーチ可能
                        player_riichi.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RIICHI;
                        break;
                    }
                }

                m_info_declare.riichi_cont.Add(player_riichi);
            }

            // If no entry reached MJPD_RIICHI, the list is emptied and the check-type rules below
            // are not applied.
            bool riichi = false;
            foreach (player_declare_s item in m_info_declare.riichi_cont)
            {
                if (item.declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RIICHI)
                {
                    riichi = true;
                    break;
                }
            }
            if (!riichi)
            {//リーチ可能な牌が無い場合リーチを消す
                m_info_declare.riichi_cont.Clear();
                return;
            }


            //リーチ宣言可能かどうかを確認する
            switch (m_info_game.check)
            {
                //捨て牌確認または槍カン確認または暗カン確認
                case MJ_YAKU_CHECK.MJY_CHECK_DISCARDED:
                // The discard, kan-late and kan-close checks never offer riichi.
                case MJ_YAKU_CHECK.MJY_CHECK_KAN_LATE:
                case MJ_YAKU_CHECK.MJY_CHECK_KAN_CLOSE:
                    m_info_declare.riichi_cont.Clear();
                    break;
                //ツモ確認またはカンドラ前
                default:
                    // The default branch covers the draw checks and any other check value.
                    if (m_info_anal.riichi != 0 || !m_info_anal.menzen)//リーチ後または非面子の場合はリーチは無い
                        m_info_declare.riichi_cont.Clear();
                    else
                    {//副露待ちは間違っているので手牌が14(暗カンは15)コではない場合リーチ扱いをしない
                        // The tile count must be 14 plus one per closed kan. Example: with one
                        // closed kan, 15 tiles are required. Any other count empties the list.
                        if (m_info_tile.player_tile_cont.Count != 14 + m_info_meld.kan_closed_count)
                            m_info_declare.riichi_cont.Clear();
                    }
                    break;
            }
        }

        /// <summary>
        /// 待ち牌で役満が成立するかを確認する
        /// </summary>
        /// <param name="waiting_tile_cont">待ち牌</param>
        /// <returns>あれば true そうでなければ false</returns>
        private bool check_yakuman_tenpai(List<GlobalDefines.MJ_TILE_TYPE> waiting_tile_cont)
        {
            // A fresh checker is used, so scoring the waits does not overwrite this instance's
            // state. Its startup calls receive this game's rule option, round wind, repeat count
            // and position wind.
            mj_yaku_jp_c checkyaku = new mj_yaku_jp_c();
            // Set before startup: if build_tenpai_cont runs on checkyaku, this flag makes it skip
            // the call back into check_yakuman_tenpai.
            checkyaku.m_info_declare.checked_yakuman_tenpai = true;
            checkyaku.startup_game(m_info_game.option_rule);
            checkyaku.startup_jan(m_info_game.round_wind);
            checkyaku.startup_guk(m_info_game.repeat, m_info_game.position_wind);

            // m_desc belongs to this instance. Its draw_tile is replaced by each wait in turn and
            // restored on both return paths.
            GlobalDefines.MJ_TILE_TYPE save_tile = m_desc.draw_tile;
            foreach (GlobalDefines.MJ_TILE_TYPE tile in waiting_tile_cont)
            {
                m_desc.draw_tile = tile;
                checkyaku.check_yaku_info(m_desc);
                // Returns true at the first listed yakuman on any wait and ignores all other yaku.
                // An empty waiting list returns false.
                foreach (MJ_YAKU_TYPE yaku in checkyaku.get_info_yaku().yaku_cont)
                {
                    switch (yaku)
                    {
                        case MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO://ＩＮ九連宝燈
                        case MJ_YAKU_TYPE.MJYT_JP_RYUUIISOU://ＩＮ緑一色
                        case MJ_YAKU_TYPE.MJYT_JP_SUUANKOU://ＩＮ四暗刻
                        case MJ_YAKU_TYPE.MJYT_JP_SUUKANTSU://ＩＮ四槓子
                        case MJ_YAKU_TYPE.MJYT_JP_CHINROUTOU://ＩＮ清老頭
                        case MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU://ＩＮ国士無双
                        case MJ_YAKU_TYPE.MJYT_JP_DAISANGEN://ＩＮ大三元
                        case MJ_YAKU_TYPE.MJYT_JP_SHOUSUUSHI://ＩＮ小四喜
                        case MJ_YAKU_TYPE.MJYT_JP_TSUIISOU://ＩＮ字一色
                        case MJ_YAKU_TYPE.MJYT_JP_DAISHARIN://ＩＮ大車輪
                        case MJ_YAKU_TYPE.MJYT_JP_DAISUUSHI://Ｔ大四喜
                        case MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU_X2://多面国士は全てここ
                        case MJ_YAKU_TYPE.MJYT_JP_SUUANKOU_X2://多面四暗刻は全てここ
                        case MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO_X2://多面九連ダブルもここ
                            m_desc.draw_tile = save_tile;
                            return true;
                        default://それ以外は見ない
                            break;
                    }
                }
            }
            m_desc.draw_tile = save_tile;
            return false;
        }

        /// <summary>
        /// 聴牌チェック
        /// checkTenpai
        /// </summary>
		/// <param name="sorted_tile_cont">sorted_hand_tile_cont</param>
		/// <param name="waiting_tile_cont">player_declare_riichi_waiting_ar</param>
        /// <param name="kindFlag">牌ごとのカウント状態</param>
		/// <returns>あれば true そうでなければ false</returns>
        public bool check_tenpai(List<GlobalDefines.MJ_TILE_TYPE> sorted_tile_cont, List<GlobalDefines.MJ_TILE_TYPE> waiting_tile_cont, CUtil.CMJTileKindCounter.KIND kindFlag)
        {
            // Uses the member temp_tenpai_num_cont as scratch, so the block counts from this call
            // stay there until the next call overwrites them.
            check_tenpai(sorted_tile_cont, waiting_tile_cont, temp_tenpai_num_cont, kindFlag);
            return (waiting_tile_cont.Count != 0);
        }

        /// <summary>
        /// 聴牌チェック
		/// checkTenpai
		/// </summary>
        /// <param name="sorted_tile_cont">sorted_hand_tile_cont</param>
        /// <param name="waiting_tile_cont">player_declare_riichi_waiting_ar</param>
        /// <param name="tenpai_num_cont">player_declare_riichi_waiting_cntnr_ar</param>
        /// <param name="kindFlag">牌ごとのカウント状態</param>
        /// <returns>あれば true そうでなければ false</returns>
        public bool check_tenpai(List<GlobalDefines.MJ_TILE_TYPE> sorted_tile_cont, List<GlobalDefines.MJ_TILE_TYPE> waiting_tile_cont, List<int> tenpai_num_cont, CUtil.CMJTileKindCounter.KIND kindFlag)
        {
            // Both lists are cleared on entry. A hand size matching neither branch, such as 0, 12
            // or 14, returns false with both lists empty.
            waiting_tile_cont.Clear();
            tenpai_num_cont.Clear();

            if (sorted_tile_cont.Count == 1)
            {//1枚状態特殊片スジ待ち
                // A single remaining tile waits on its own normalized type, with a block count of
                // 1.
                waiting_tile_cont.Add(GlobalDefines.MJNormalTileType(sorted_tile_cont[0]));
                tenpai_num_cont.Add(1);
            }
            else if ((sorted_tile_cont.Count + 1) % 3 == 2)
            {//(コンテナサイズ+1) % 3 == 2 一枚足して面子+雀頭の形になる状態なのでチェックできる
                // This branch handles counts with Count % 3 == 1, e.g. 13 (14 % 3 == 2) or 4 (5 %
                // 3 == 2). The array has one extra slot for the candidate tile.
                GlobalDefines.MJ_TILE_TYPE[] testing_sorted_ar = new GlobalDefines.MJ_TILE_TYPE[sorted_tile_cont.Count + 1];
                int block_num;
                // The candidates depend on kindFlag, so the per-kind adjustment made in
                // build_tenpai_cont decides which tiles are tried.
                GlobalDefines.MJ_TILE_TYPE[] checkTile = CUtil.CMJTileKindCounter.GetTenpaiCheckType(kindFlag);
                foreach (GlobalDefines.MJ_TILE_TYPE choice in checkTile)
                {
                    //resort
                    sorted_tile_cont.CopyTo(testing_sorted_ar);
                    // Reset for each candidate, since check_composition writes the count through
                    // ref.
                    block_num = 0;

                    CUtil.AddToSortedArray(testing_sorted_ar, choice);

                    // A nonzero result accepts the candidate. The choice and its block_num are
                    // appended together, so the two lists stay index-aligned.
                    if (check_composition(testing_sorted_ar, ref block_num) != 0)
                    {
                        CUtil.LogDetail("check_composition 2 true (" + block_num + " , " + testing_sorted_ar.Length);
                        waiting_tile_cont.Add(choice);
                        tenpai_num_cont.Add(block_num);
                    }
                }
            }

            // The result only reports whether any candidate was accepted. The waits themselves are
            // in waiting_tile_cont.
            return (waiting_tile_cont.Count != 0);
        }

#endregion

    }
}
