/*
 * Collects the Japanese mahjong yaku that a finished hand earns into m_yaku_cont. It reads the
 * hand's composition, its closed and merged meld tables and its head tiles, plus the game,
 * analysis, tile and dora information fetched from m_yaku. build_yaku clears the list and returns
 * early when there is no composition, when m_yaku is null, or when a closed-kan check meets
 * anything but the kokushi composition. After that it runs a fixed sequence of tests, and each
 * test appends at most one entry. The iipeekoo loop reads back its own entry, dora depends on
 * earlier entries, and two yakuman tests also set bits in m_ready.
 */
using UnityEngine;
using System;
using static GlobalDefines;

public partial class CYaku{
	////////////////////////////////////////////////////////////////////////////////
	// 日本麻雀
	public partial class mj_yaku_sub_jp_c{

		////////////////////////////////////////////////////////////////////////////////
		//	役構築
		public void build_yaku(){
			// Cleared first so that every early return below leaves an empty list rather than
			// entries from a previous hand.
			m_yaku_cont.Clear();	// 初期化

			// A hand with no recognised composition gets no yaku at all.
			if(CYaku.MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_NONE == m_composition){
				return;
			}

			// Without the owning yaku object there is no game, analysis, tile or dora information
			// to read, so the method logs and leaves the list empty.
			if(null == m_yaku){
				CUtil.Log("mj_yaku_sub_jp_c::build_yaku  m_yaku == 0");
				return;
			}

			// The four info structures are fetched once and only read afterwards; m_yaku_cont and
			// m_ready are the only fields this method changes.
			CYaku.mj_yaku_jp_c.mj_info_game_s	info_game	= m_yaku.get_info_game();	// ゲーム情報取得
			CYaku.mj_yaku_jp_c.mj_info_anal_s	info_anal	= m_yaku.get_info_anal();	// 解析情報取得
			CYaku.mj_yaku_jp_c.mj_info_tile_s	info_tile	= m_yaku.get_info_tile();	// 牌情報取得
			CYaku.mj_yaku_jp_c.mj_info_dora_s	info_dora	= m_yaku.get_info_dora();	// ドラ情報取得

			// 槍槓のみがあり
			if(CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_CLOSE == info_game.check && CYaku.MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_KOKUSHIMUSOO != m_composition){
				// On a closed-kan check only the kokushi composition continues; any other
				// composition returns here with an empty list. A kokushi hand that continues picks
				// up the chankan entry in the switch further down.
				return;
			}
		
			//!立直
			//!ダブル立直
			if(CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE != info_anal.riichi){
				// Exactly one of the two riichi entries is added; a riichi value other than normal
				// or double adds nothing.
				switch(info_anal.riichi){
				case CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NORMAL:
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_RIICHI);		// 立直
					break;

				case CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_DOUBLE:
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_DOUBLE_RIICHI);	// ダブル立直
					break;
				}
			}

			//!一発
		    if(info_anal.ippatsu && CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE != info_anal.riichi){
				// The ippatsu flag counts only together with a riichi state other than none, so
				// the flag alone adds nothing.
				m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_IPPATSU);	// 一発
		    }

			//!門前自摸
			if(info_anal.menzen){
				// Only the two drawn checks, a normal draw and a kan-replacement draw, count as a
				// closed self-draw; discard and kan-robbing wins add nothing here.
				switch(info_game.check){
				case CYaku.MJ_YAKU_CHECK.MJY_CHECK_DRAWED:
				case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_DRAWED:
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_MENZEN_TSUMO);	// 門前自摸
					break;
				}
			}

			//!平和
		    if(info_anal.menzen
			   && CYaku.MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_NORMAL == m_composition
		       && 0 != (m_ready & 2)
		       && 6 == m_info_meld.melds_closed[0].meld_type
		       && 6 == m_info_meld.melds_closed[1].meld_type
		       && 6 == m_info_meld.melds_closed[2].meld_type
		       && 6 == m_info_meld.melds_closed[3].meld_type
		       && 0 == (MJGetTileFlag(m_head_tiles[0]) & 4)
		       && m_head_tiles[0] != CYakuUtilities.get_tile_from_wind(info_game.round_wind)
		       && m_head_tiles[0] != CYakuUtilities.get_tile_from_wind(info_game.position_wind))
		    {
		        // Reached only for a closed normal hand with bit 2 of m_ready set, all four closed
		        // melds of type 6 (treated as runs by the loop comments below), a head without
		        // flag bit 4, and a head that is neither the round-wind nor the seat-wind tile.
		        // The winning tile's attribute must equal the first or third tile of some closed
		        // run. For example, with a run 3-4-5, a win on 3 or 5 matches it, while a win on 4
		        // matches only if another run starts or ends on 4.
		        ushort attr = MJGetTileAttr(info_tile.draw_tile);
		        if (attr == MJGetTileAttr(m_info_meld.melds_closed[0].tiles[0]) ||
		            attr == MJGetTileAttr(m_info_meld.melds_closed[0].tiles[2]) ||
		            attr == MJGetTileAttr(m_info_meld.melds_closed[1].tiles[0]) ||
		            attr == MJGetTileAttr(m_info_meld.melds_closed[1].tiles[2]) ||
		            attr == MJGetTileAttr(m_info_meld.melds_closed[2].tiles[0]) ||
		            attr == MJGetTileAttr(m_info_meld.melds_closed[2].tiles[2]) ||
		            attr == MJGetTileAttr(m_info_meld.melds_closed[3].tiles[0]) ||
		            attr == MJGetTileAttr(m_info_meld.melds_closed[3].tiles[2])) {

					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_PINFU);	// 平和
		        }
		    }

			//!断ヤオ
			if(0 == info_anal.ends_count){
				// info_anal.ends_count of 0 is the tanyao condition. A closed hand always gets the
				// entry, and an open hand gets it only when the option rule recognises kuitan.
				if(info_anal.menzen){
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_TANYAO);	// 断么九
				}else{
					if(info_game.option_rule.mj_optionrule_recognize_kuitan()){
						m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_TANYAO);	// 断么九
					}
				}
		    }

			//!一盃口
			if(info_anal.menzen
			   && CYaku.MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_NORMAL == m_composition
			   && m_info_meld.chi_closed_count >= 2
			){
				// Compares each pair of closed melds (i, j) with i < j once, which is at most six
				// pairs for four melds, and skips any meld whose type is not 6. The enclosing
				// guard already demands a closed normal hand with at least two closed runs.
				for(int ixMeld = 0; ixMeld < 4; ixMeld++){	// 同一カテゴリの牌のMJ_TILE_TYPEが多少異なっても牌のデータが同じなら組合せに含んでしまう
					mj_melds_type_s mtc = m_info_meld.melds_closed[ixMeld];

					if(6 != mtc.meld_type){
						// 順子でない
						continue;
					}

					for(int ixNxtMeld = ixMeld + 1; ixNxtMeld < 4; ixNxtMeld++){
						mj_melds_type_s ntc = m_info_meld.melds_closed[ixNxtMeld];

						if(6 != ntc.meld_type){
							// 順子でない
							continue;
						}

						// Two runs match when their first tiles share an attribute, so two copies
						// of 2-3-4 in one suit qualify. One hit is enough, so the inner loop
						// stops.
						if(MJGetTileAttr(mtc.tiles[0]) == MJGetTileAttr(ntc.tiles[0])){

							m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_IIPEEKOO);	// 一盃口
							break;
						}
					}

					// 次の面子にヒットした？
					if(-1 != m_yaku_cont.IndexOf(CYaku.MJ_YAKU_TYPE.MJYT_JP_IIPEEKOO)){
						// The outer loop stops as soon as the entry exists, so iipeekoo is added
						// at most once even when a second identical pair is present.
						break;
					}
				}
			}

			//!白
			//!発
			//!中
			//!東
			//!南
			//!西
			//!北
			//!自風牌
			//!場風牌

			if(CYaku.MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_NORMAL == m_composition){
				// 白
				if(35 == m_info_meld.melds_merged[0].tiles[0]
				   || 35 == m_info_meld.melds_merged[1].tiles[0]
				   || 35 == m_info_meld.melds_merged[2].tiles[0]
				   || 35 == m_info_meld.melds_merged[3].tiles[0])
				{
					// Compares the first tile of each of the four merged melds with the raw value
					// 35. Any match adds the entry once, and the head is not examined. The next
					// two blocks repeat this for 36 and 37.
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_HAKU);
				}

				// 發
				if(36 == m_info_meld.melds_merged[0].tiles[0]
				   || 36 == m_info_meld.melds_merged[1].tiles[0]
				   || 36 == m_info_meld.melds_merged[2].tiles[0]
				   || 36 == m_info_meld.melds_merged[3].tiles[0])
				{
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_HATSU);
				}

				// 中
				if(37 == m_info_meld.melds_merged[0].tiles[0]
				   || 37 == m_info_meld.melds_merged[1].tiles[0]
				   || 37 == m_info_meld.melds_merged[2].tiles[0]
				   || 37 == m_info_meld.melds_merged[3].tiles[0])
				{
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_CHUN);
				}
			}

			//!場風牌
			if(CYaku.MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_NORMAL == m_composition){
				// The round wind is turned into its tile by CYakuUtilities.get_tile_from_wind and
				// compared, as an int, with each merged meld's first tile. A pair of that wind in
				// the head does not count here.
				if((int)CYakuUtilities.get_tile_from_wind(info_game.round_wind) == m_info_meld.melds_merged[0].tiles[0]
				   || (int)CYakuUtilities.get_tile_from_wind(info_game.round_wind) == m_info_meld.melds_merged[1].tiles[0]
				   || (int)CYakuUtilities.get_tile_from_wind(info_game.round_wind) == m_info_meld.melds_merged[2].tiles[0]
				   || (int)CYakuUtilities.get_tile_from_wind(info_game.round_wind) == m_info_meld.melds_merged[3].tiles[0])
				{
					// The entry is chosen from the round wind itself, so a wind value outside the
					// four listed cases adds nothing even after a meld matched.
					switch(info_game.round_wind){
					case MJ_WIND.MJW_TON:
						m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_TON);
						break;

					case MJ_WIND.MJW_NAN:
						m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_NAN);
						break;

					case MJ_WIND.MJW_SHA:
						m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_SHA);
						break;
				
					case MJ_WIND.MJW_PEI:
						m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_PEI);
						break;
					}
				}
			}

			//!自風牌
			if(CYaku.MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_NORMAL == m_composition){
				// Same test with the seat wind. When seat and round wind are equal, for example
				// east in an east round, one meld of that tile adds both this entry and the
				// round-wind entry.
				if((int)CYakuUtilities.get_tile_from_wind(info_game.position_wind) == m_info_meld.melds_merged[0].tiles[0]
				   || (int)CYakuUtilities.get_tile_from_wind(info_game.position_wind) == m_info_meld.melds_merged[1].tiles[0]
				   || (int)CYakuUtilities.get_tile_from_wind(info_game.position_wind) == m_info_meld.melds_merged[2].tiles[0]
				   || (int)CYakuUtilities.get_tile_from_wind(info_game.position_wind) == m_info_meld.melds_merged[3].tiles[0])
				{
					switch(info_game.position_wind){
					case MJ_WIND.MJW_TON:
						m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_TON);
						break;

					case MJ_WIND.MJW_NAN:
						m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_NAN);
						break;

					case MJ_WIND.MJW_SHA:
						m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_SHA);
						break;
				
					case MJ_WIND.MJW_PEI:
						m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_PEI);
						break;
					}
				}
			}

			//!海底撈月
			//!河底撈魚
			if(0 == info_game.remain_tiles){
				// With no tiles left, a normal draw adds the last-draw entry and a discard win
				// adds the last-discard entry. A kan-replacement draw at zero remaining adds
				// neither.
				switch(info_game.check){
				case CYaku.MJ_YAKU_CHECK.MJY_CHECK_DRAWED:
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_HAIDEI_TSUMO);	// 海底撈月
					break;

				case CYaku.MJ_YAKU_CHECK.MJY_CHECK_DISCARDED:
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_HAIDEI_RON);		// 河底撈魚
					break;
				}
			}

			//!嶺上開花
			//!槍槓
			switch(info_game.check){
			// A kan-replacement draw adds rinshan, and both late-kan and closed-kan checks add
			// chankan. A kokushi hand allowed past the early closed-kan return gets chankan here.
			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_DRAWED:
				m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_RINJANKAIHOO);	// 嶺上開花
				break;

			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_LATE:
			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_CLOSE:
				m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_CHANKAN);	// 槍槓
				break;
			}

			//!三色同順
			if(m_info_meld.get_chi_merged_count() >= 3){
				// Needs three of the four merged slots, kept in slot order, to be MJ_IS_SQ-free
				// runs whose first tiles have MJTA_TYPE values 16, 32 and 64 in that order and
				// equal MJTA_SUIT values. The four alternatives are the four ways to pick three
				// slots out of four, so the code relies on melds_merged keeping the type-16 run
				// ahead of the 32 and 64 ones.
				if(
					(
						MJ_IS_RUNS(m_info_meld.melds_merged[0].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[0].tiles[0])) == 16
						&& MJ_IS_RUNS(m_info_meld.melds_merged[1].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[1].tiles[0])) == 32
						&& MJ_IS_RUNS(m_info_meld.melds_merged[2].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0])) == 64
						&& MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[0].tiles[0])) == MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[1].tiles[0]))
						&& MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[1].tiles[0])) == MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0]))
					)
					|| (
						MJ_IS_RUNS(m_info_meld.melds_merged[0].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[0].tiles[0])) == 16
						&& MJ_IS_RUNS(m_info_meld.melds_merged[1].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[1].tiles[0])) == 32
						&& MJ_IS_RUNS(m_info_meld.melds_merged[3].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[3].tiles[0])) == 64
						&& MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[0].tiles[0])) == MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[1].tiles[0]))
						&& MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[1].tiles[0])) == MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[3].tiles[0]))
					)
					|| (
						MJ_IS_RUNS(m_info_meld.melds_merged[0].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[0].tiles[0])) == 16
						&& MJ_IS_RUNS(m_info_meld.melds_merged[2].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0])) == 32
						&& MJ_IS_RUNS(m_info_meld.melds_merged[3].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[3].tiles[0])) == 64
						&& MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[0].tiles[0])) == MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0]))
						&& MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0])) == MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[3].tiles[0]))
					)
					|| (
						MJ_IS_RUNS(m_info_meld.melds_merged[1].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[1].tiles[0])) == 16
						&& MJ_IS_RUNS(m_info_meld.melds_merged[2].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0])) == 32
						&& MJ_IS_RUNS(m_info_meld.melds_merged[3].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[3].tiles[0])) == 64
						&& MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[1].tiles[0])) == MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0]))
						&& MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0])) == MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[3].tiles[0]))
					)
				) {
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_SANSHOKUDOUJUN);
				}
			}

			//!三色同刻
			if(m_info_meld.get_pon_merged_count() +  m_info_meld.get_kan_merged_count()>= 3){
				// Same slot patterns and type/suit comparison as the run test above, but every
				// chosen meld must satisfy MJ_IS_SQ, and the test is gated on at least three
				// merged pons plus kans.
				if(
					(
						MJ_IS_SQ(m_info_meld.melds_merged[0].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[0].tiles[0])) == 16
						&& MJ_IS_SQ(m_info_meld.melds_merged[1].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[1].tiles[0])) == 32
						&& MJ_IS_SQ(m_info_meld.melds_merged[2].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0])) == 64
						&& MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[0].tiles[0])) == MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[1].tiles[0]))
						&& MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[1].tiles[0])) == MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0]))
					)
					|| (
						MJ_IS_SQ(m_info_meld.melds_merged[0].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[0].tiles[0])) == 16
						&& MJ_IS_SQ(m_info_meld.melds_merged[1].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[1].tiles[0])) == 32
						&& MJ_IS_SQ(m_info_meld.melds_merged[3].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[3].tiles[0])) == 64
						&& MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[0].tiles[0])) == MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[1].tiles[0]))
						&& MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[1].tiles[0])) == MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[3].tiles[0]))
					)
					|| (
						MJ_IS_SQ(m_info_meld.melds_merged[0].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[0].tiles[0])) == 16
						&& MJ_IS_SQ(m_info_meld.melds_merged[2].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0])) == 32
						&& MJ_IS_SQ(m_info_meld.melds_merged[3].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[3].tiles[0])) == 64
						&& MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[0].tiles[0])) == MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0]))
						&& MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0])) == MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[3].tiles[0]))
					)
					|| (
						MJ_IS_SQ(m_info_meld.melds_merged[1].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[1].tiles[0])) == 16
						&& MJ_IS_SQ(m_info_meld.melds_merged[2].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0])) == 32
						&& MJ_IS_SQ(m_info_meld.melds_merged[3].meld_type)
						&& MJTA_TYPE(MJGetTileAttr(m_info_meld.melds_merged[3].tiles[0])) == 64
						&& MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[1].tiles[0])) == MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0]))
						&& MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0])) == MJTA_SUIT(MJGetTileAttr(m_info_meld.melds_merged[3].tiles[0]))
					)
				) {
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_SANSHOKUDOUKOO);
				}
			}

			//!一気通貫
			if(m_info_meld.get_chi_merged_count() >= 3){
				// Chains three merged runs in slot order: each run's third tile attribute must be
				// exactly one below the next run's first tile attribute. If one suit's ranks have
				// consecutive attributes, runs 1-2-3, 4-5-6, 7-8-9 pass, since 3 == 4 - 1 and 6 ==
				// 7 - 1.
				if(
					(
						MJ_IS_RUNS(m_info_meld.melds_merged[0].meld_type)
						&& MJ_IS_RUNS(m_info_meld.melds_merged[1].meld_type)
						&& MJ_IS_RUNS(m_info_meld.melds_merged[2].meld_type)
						&& MJGetTileAttr(m_info_meld.melds_merged[0].tiles[2]) == (MJGetTileAttr(m_info_meld.melds_merged[1].tiles[0]) - 1)
						&& MJGetTileAttr(m_info_meld.melds_merged[1].tiles[2]) == (MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0]) - 1)
					)
					|| (
						MJ_IS_RUNS(m_info_meld.melds_merged[0].meld_type)
						&& MJ_IS_RUNS(m_info_meld.melds_merged[1].meld_type)
						&& MJ_IS_RUNS(m_info_meld.melds_merged[3].meld_type)
						&& MJGetTileAttr(m_info_meld.melds_merged[0].tiles[2]) == (MJGetTileAttr(m_info_meld.melds_merged[1].tiles[0]) - 1)
						&& MJGetTileAttr(m_info_meld.melds_merged[1].tiles[2]) == (MJGetTileAttr(m_info_meld.melds_merged[3].tiles[0]) - 1)
					)
					|| (
						MJ_IS_RUNS(m_info_meld.melds_merged[0].meld_type)
						&& MJ_IS_RUNS(m_info_meld.melds_merged[2].meld_type)
						&& MJ_IS_RUNS(m_info_meld.melds_merged[3].meld_type)
						&& MJGetTileAttr(m_info_meld.melds_merged[0].tiles[2]) == (MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0]) - 1)
						&& MJGetTileAttr(m_info_meld.melds_merged[2].tiles[2]) == (MJGetTileAttr(m_info_meld.melds_merged[3].tiles[0]) - 1)
					)
					|| (
						MJ_IS_RUNS(m_info_meld.melds_merged[1].meld_type)
						&& MJ_IS_RUNS(m_info_meld.melds_merged[2].meld_type)
						&& MJ_IS_RUNS(m_info_meld.melds_merged[3].meld_type)
						&& MJGetTileAttr(m_info_meld.melds_merged[1].tiles[2]) == (MJGetTileAttr(m_info_meld.melds_merged[2].tiles[0]) - 1)
						&& MJGetTileAttr(m_info_meld.melds_merged[2].tiles[2]) == (MJGetTileAttr(m_info_meld.melds_merged[3].tiles[0]) - 1)
					)
				) {
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_IKKITSUUKAN);
				}
			}

			//!対々和
			if(m_info_meld.get_pon_merged_count() +  m_info_meld.get_kan_merged_count()== 4){
				// Four merged pons and kans in total, open or closed, give toitoi.
				m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_TOITOIHOU);
			}

			//!七対子
			if(CYaku.MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_CHITOITSU == m_composition){
				m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIITOITSU);
			}

			//!混全帯么九
			if(info_anal.ends_count != info_tile.player_tile_cont.Count){
				// Entered only when ends_count differs from the player's total tile count, which
				// leaves hands made only of end tiles to honroutou below. The head must carry flag
				// bit 2, and so must the first or third tile of every one of the four merged
				// melds.
				if(0 != (MJGetTileFlag(m_head_tiles[0]) & 2)){
					if((0 != (MJGetTileFlag(m_info_meld.melds_merged[0].tiles[0]) & 2)
					    || 0 != (MJGetTileFlag(m_info_meld.melds_merged[0].tiles[2]) & 2))
					   && (0 != (MJGetTileFlag(m_info_meld.melds_merged[1].tiles[0]) & 2)
					    || 0 != (MJGetTileFlag(m_info_meld.melds_merged[1].tiles[2]) & 2))
					   && (0 != (MJGetTileFlag(m_info_meld.melds_merged[2].tiles[0]) & 2)
					    || 0 != (MJGetTileFlag(m_info_meld.melds_merged[2].tiles[2]) & 2))
					   && (0 != (MJGetTileFlag(m_info_meld.melds_merged[3].tiles[0]) & 2)
					    || 0 != (MJGetTileFlag(m_info_meld.melds_merged[3].tiles[2]) & 2))
					){
						m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_CHANTA);
					}
				}
			}

			//!混老頭
			if(info_anal.ends_count == info_tile.player_tile_cont.Count
			   && info_anal.term_count > 0)
			{
				// Every player tile is an end tile and term_count is positive, so the hand
				// qualifies for honroutou.
				m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_HONROUTOU);
		    }

			//!三暗刻
			if(m_info_meld.pon_closed_count + m_info_meld.kan_closed_count >= 3){
				// ツモ
				switch(info_game.check){
				// On a draw, including a kan-replacement draw, three or more closed pons and kans
				// are enough.
				case CYaku.MJ_YAKU_CHECK.MJY_CHECK_DRAWED:
				case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_DRAWED:
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_SANANKOU);
					break;

				default:
					// 雀頭が和了牌
					if(MJGetTileAttr(m_head_tiles[0]) == MJGetTileAttr(info_tile.draw_tile)){
						m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_SANANKOU);
					}else{
						if(m_info_meld.pon_closed_count + m_info_meld.kan_closed_count >= 4){
							m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_SANANKOU);
						}else{
							// 三暗刻の可能性チェック
							bool bCheck = false;
							// Walks the merged melds of type 6 tile by tile up to tile_count. The
							// first attribute match sets bCheck and stops both loops. For example,
							// three closed triplets plus a win on 5 that also lies in a merged
							// 4-5-6 run gives bCheck true.
							for(int ixMeld = 0; ixMeld < 4; ixMeld++){
								mj_melds_type_s mtc = m_info_meld.melds_merged[ixMeld];

								if(6 != mtc.meld_type){
									continue;
								}

								for(int ixTile = 0; ixTile < mtc.tile_count; ixTile++){
									if(MJGetTileAttr(mtc.tiles[ixTile]) == MJGetTileAttr(info_tile.draw_tile)){
										bCheck = true;
										break;
									}
								}

								if(bCheck){
									break;
								}
							}

							if(bCheck){
								m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_SANANKOU);
							}
						}
					}
					break;
				}
			}

			//!三槓子
			if(m_info_meld.get_kan_merged_count() == 3){
				// Exactly three merged kans; four kans add suukantsu further down instead.
				m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_SANKANTSU);
			}

			//!小三元
			if(m_info_meld.get_pon_merged_count()+ m_info_meld.get_kan_merged_count()>= 2 ){

				// 雀頭が三元牌にマッチしているか確認
				if(MJ_TILE_TYPE.MJTT_HAKU == m_head_tiles[0] || MJ_TILE_TYPE.MJTT_HATSU == m_head_tiles[0] || MJ_TILE_TYPE.MJTT_CHUN == m_head_tiles[0]){
					// The head must be one of the 三元牌 tile types. Melds whose first tile carries
					// flag bit 4 are then counted, and exactly two are required, so a third such
					// meld leaves shousangen out.
					int nSangenCnt = 0;
					for(int ixMeld = 0; ixMeld < 4; ixMeld++){
						// ３元牌チェック
						if(0 != (MJGetTileFlag(m_info_meld.melds_merged[ixMeld].tiles[0]) & 4)){
							nSangenCnt++;
						}
					}

					if(2 == nSangenCnt){
						m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_SHOUSANGEN);
					}
				}
			}

			//!純全帯么九
			if(CYaku.MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_NORMAL == m_composition
			   && 0 != (MJGetTileFlag(m_head_tiles[0]) & 32))
			{
				// Normal compositions only. The head must carry flag bit 32, and so must the first
				// or third tile of every merged meld.
				if((0 != (MJGetTileFlag(m_info_meld.melds_merged[0].tiles[0]) & 32)
				    || 0 != (MJGetTileFlag(m_info_meld.melds_merged[0].tiles[2]) & 32))
				   && (0 != (MJGetTileFlag(m_info_meld.melds_merged[1].tiles[0]) & 32)
				    || 0 != (MJGetTileFlag(m_info_meld.melds_merged[1].tiles[2]) & 32))
				   && (0 != (MJGetTileFlag(m_info_meld.melds_merged[2].tiles[0]) & 32)
				    || 0 != (MJGetTileFlag(m_info_meld.melds_merged[2].tiles[2]) & 32))
				   && (0 != (MJGetTileFlag(m_info_meld.melds_merged[3].tiles[0]) & 32)
				    || 0 != (MJGetTileFlag(m_info_meld.melds_merged[3].tiles[2]) & 32)))
				{
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_JUNCHANTA);
				}
			}

			//!混一色
			if(info_anal.char_count != 0){
				// A nonzero char_count plus exactly one nonzero suit count gives honiisoo. For
				// example, crks 11, dots 0, bams 0 and char 3 pass, while crks 8 and dots 3 do
				// not.
				if((info_anal.crks_count != 0 && info_anal.dots_count == 0 && info_anal.bams_count == 0)
				   || (info_anal.crks_count == 0 && info_anal.dots_count != 0 && info_anal.bams_count == 0)
				   || (info_anal.crks_count == 0 && info_anal.dots_count == 0 && info_anal.bams_count != 0))
				{
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_HONIISOO);
				}
			}

			//!二盃口
			if(info_anal.menzen
			   && m_info_meld.chi_closed_count >= 4
			   && MJGetTileAttr(m_info_meld.melds_closed[0].tiles[0]) == MJGetTileAttr(m_info_meld.melds_closed[1].tiles[0])
			   && MJGetTileAttr(m_info_meld.melds_closed[2].tiles[0]) == MJGetTileAttr(m_info_meld.melds_closed[3].tiles[0])
			) {
				// Needs four closed runs, with closed melds 0 and 1 sharing a first-tile attribute
				// and closed melds 2 and 3 sharing another. This relies on matching runs sitting
				// next to each other in melds_closed.
				m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_RYANPEIKOU);
			}

			//!清一色
			if(info_anal.char_count == 0){
				if((info_anal.crks_count != 0 && info_anal.dots_count == 0 && info_anal.bams_count == 0)
				   || (info_anal.crks_count == 0 && info_anal.dots_count != 0 && info_anal.bams_count == 0)
				   || (info_anal.crks_count == 0 && info_anal.dots_count == 0 && info_anal.bams_count != 0))
				{
					// Same single-suit test as honiisoo but with no char tiles, so a hand never
					// gets both entries.
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_CHINIISOO);
				}
			}

			//!九蓮宝燈
			if(info_anal.menzen
			   && CYaku.MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_CHUURENPOOTOO == m_composition)
			{
				// Passes the hand tiles as an array, the winning tile and the menzen flag to
				// CYakuUtilities.check_chuurenpootoo. Only MJY_STATE_AGARI adds the base entry,
				// and MJY_STATE_AGARIX2 is handled by a second call near the end.
				CYaku.MJ_YAKU_STATE_TYPE state = CYakuUtilities.check_chuurenpootoo(
					info_tile.hand_tile_cont.ToArray(),
					info_tile.draw_tile,
					info_anal.menzen
				);

				if(CYaku.MJ_YAKU_STATE_TYPE.MJY_STATE_AGARI == state){
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO);
				}
			}

			//!緑一色
			if(CYaku.MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_NORMAL == m_composition){
				// Counts player tiles that are BAMS2, 3, 4, 6 or 8 or HATSU. The entry is added
				// only when that count equals the whole player_tile_cont count.
				int nRyuuIiSouCnt = 0;
				foreach(MJ_TILE_TYPE tt in info_tile.player_tile_cont){
					switch(tt){
					case MJ_TILE_TYPE.MJTT_BAMS2:
					case MJ_TILE_TYPE.MJTT_BAMS3:
					case MJ_TILE_TYPE.MJTT_BAMS4:
					case MJ_TILE_TYPE.MJTT_BAMS6:
					case MJ_TILE_TYPE.MJTT_BAMS8:
					case MJ_TILE_TYPE.MJTT_HATSU:
						nRyuuIiSouCnt++;
						break;
					}
				}

				if(nRyuuIiSouCnt == info_tile.player_tile_cont.Count){
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_RYUUIISOU);
				}
			}

			//!四暗刻
			if(m_info_meld.pon_closed_count + m_info_meld.kan_closed_count >= 4){
				// ツモ
				switch(info_game.check){
				case CYaku.MJ_YAKU_CHECK.MJY_CHECK_DRAWED:
				case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_DRAWED:
					// 雀頭が自摸った牌でない
					if(MJGetTileAttr(m_head_tiles[0]) != MJGetTileAttr(info_tile.draw_tile)){
						m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUANKOU);
					}
					break;
				}
			}

			//!四槓子
			if(m_info_meld.get_kan_merged_count() == 4){
				m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUKANTSU);
			}

			//!清老頭
			if(info_anal.term_count == info_tile.player_tile_cont.Count){
				// term_count equal to the full player tile count adds chinroutou; unlike
				// honroutou, no other condition is checked.
				m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_CHINROUTOU);
			}

			//!国士無双
			if(CYaku.MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_KOKUSHIMUSOO == m_composition
			   && info_anal.menzen)
			{
				// 和了りのチェック
				CYaku.MJ_YAKU_STATE_TYPE state = CYakuUtilities.check_kokushimusoo(
					info_tile.hand_tile_cont.ToArray(),
					info_tile.draw_tile,
					info_anal.menzen
				);

				// 和了り
				if(CYaku.MJ_YAKU_STATE_TYPE.MJY_STATE_AGARI == state){
					// check_kokushimusoo receives the hand tiles, the winning tile and the menzen
					// flag. Only MJY_STATE_AGARI adds the base entry, and the thirteen-wait result
					// is handled by the second call further down.
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU);
				}
			}

			//!大三元
			if(m_info_meld.get_pon_merged_count()+ m_info_meld.get_kan_merged_count()>= 3 ){
				// Counts merged MJ_IS_SQ melds whose first tile is 35, 36 or 37, the values tested
				// under the 白, 發 and 中 headings above; all three must be present.
				int nSangenCnt = 0;
				for(int ixMeld = 0; ixMeld < 4; ixMeld++){
					if(MJ_IS_SQ(m_info_meld.melds_merged[ixMeld].meld_type)){
						if(35 == m_info_meld.melds_merged[ixMeld].tiles[0]
						   || 36 == m_info_meld.melds_merged[ixMeld].tiles[0]
						   || 37 == m_info_meld.melds_merged[ixMeld].tiles[0])
						{
							nSangenCnt ++;
						}

					}
				}

				if(3 == nSangenCnt){
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISANGEN);
				}
			}

			//!小四喜
			if(m_info_meld.get_pon_merged_count()+ m_info_meld.get_kan_merged_count()>= 3 ){
				// The head must carry flag bit 8, and exactly three merged MJ_IS_SQ melds must
				// carry it on their first tile. With four such melds the count is 4, so only
				// daisuushi below can apply.
				if(0 != (MJGetTileFlag(m_head_tiles[0]) & 8)){
					int nSuukazeCnt = 0;
					for(int ixMeld = 0; ixMeld < 4; ixMeld++){
						if(MJ_IS_SQ(m_info_meld.melds_merged[ixMeld].meld_type)
						   && (0 != (MJGetTileFlag(m_info_meld.melds_merged[ixMeld].tiles[0]) & 8)))
						{
							nSuukazeCnt ++;
						}
					}

					if(3 == nSuukazeCnt){
						m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_SHOUSUUSHI);
					}
				}
			}

			//!字一色
			if(info_anal.char_count == info_tile.player_tile_cont.Count){
				// Every player tile counted in char_count gives tsuiisou.
				m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_TSUIISOU);
			}

			//!大車輪
			if(info_game.option_rule.mj_optionrule_recognize_daisharin()
			   && info_anal.menzen
			   && 14 == info_tile.hand_tile_cont.Count
			   && info_anal.dots_count == info_tile.hand_tile_cont.Count
			   && info_anal.ends_count == 0
			) {
				// Runs only with the daisharin option, a closed hand of exactly 14 hand tiles, all
				// counted in dots_count and none in ends_count. Each value from 2 to 8 must then
				// appear exactly twice. REDDOTS5 counts toward 5, so one DOTS5 plus one REDDOTS5
				// give nDot5 == 2.
				short nDot2 = 0;
				short nDot3 = 0;
				short nDot4 = 0;
				short nDot5 = 0;
				short nDot6 = 0;
				short nDot7 = 0;
				short nDot8 = 0;
				foreach(MJ_TILE_TYPE tt in info_tile.hand_tile_cont){
					switch(tt){
					case MJ_TILE_TYPE.MJTT_DOTS2:
						nDot2 ++;
						break;

					case MJ_TILE_TYPE.MJTT_DOTS3:
						nDot3 ++;
						break;

					case MJ_TILE_TYPE.MJTT_DOTS4:
						nDot4 ++;
						break;
					
					case MJ_TILE_TYPE.MJTT_DOTS5:
						nDot5 ++;
						break;
					
					case MJ_TILE_TYPE.MJTT_REDDOTS5:
						nDot5 ++;
						break;
					
					case MJ_TILE_TYPE.MJTT_DOTS6:
						nDot6 ++;
						break;
					
					case MJ_TILE_TYPE.MJTT_DOTS7:
						nDot7 ++;
						break;
					
					case MJ_TILE_TYPE.MJTT_DOTS8:
						nDot8 ++;
						break;
					}
				}

				if(2 == nDot2
				   && 2 == nDot3
				   && 2 == nDot4
				   && 2 == nDot5
				   && 2 == nDot6
				   && 2 == nDot7
				   && 2 == nDot8){
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISHARIN);
				}
			}

			//!天和
			//!地和
			//!人和
			if(0 == info_tile.discarded_tile_cont.Count
			   && info_anal.menzen
			   && info_anal.ippatsu)
			{
				// Requires no discards yet, a closed hand and the ippatsu flag. On a draw the seat
				// wind and remain_tiles must pair up: east at 69 adds tenhou, while south at 68,
				// west at 67 or north at 66 adds chihou. Any other pairing adds nothing.
				switch(info_game.check){
				case CYaku.MJ_YAKU_CHECK.MJY_CHECK_DRAWED:
					// 第一自摸
					if(MJ_WIND.MJW_TON == info_game.position_wind
					   && 69 == info_game.remain_tiles)
					{
						m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_TENHOU);
					}else if(MJ_WIND.MJW_NAN == info_game.position_wind && 68 == info_game.remain_tiles
						|| MJ_WIND.MJW_SHA == info_game.position_wind && 67 == info_game.remain_tiles
					    || MJ_WIND.MJW_PEI == info_game.position_wind && 66 == info_game.remain_tiles)
					{
						m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIHOU);
					}
					break;

				case CYaku.MJ_YAKU_CHECK.MJY_CHECK_DISCARDED:
					// A discard win in the same state adds renhou only when the option rule
					// recognises it.
					if(info_game.option_rule.mj_optionrule_recognize_renhou())
					{
						m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_RENHOU);
					}
					break;
				}
			}

			//!大四喜
			if(m_info_meld.get_pon_merged_count()+ m_info_meld.get_kan_merged_count()== 4 ){
				// Four merged pons plus kans, all MJ_IS_SQ with flag bit 8 on the first tile, are
				// needed for daisuushi.
				int nSuukazeCnt = 0;
				for(int ixMeld = 0; ixMeld < 4; ixMeld++){
					if(MJ_IS_SQ(m_info_meld.melds_merged[ixMeld].meld_type)
					   && (0 != (MJGetTileFlag(m_info_meld.melds_merged[ixMeld].tiles[0]) & 8)))
					{
						nSuukazeCnt ++;
					}
				}

				if(4 == nSuukazeCnt){
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISUUSHI);
				}
			}

			//!13面待ち国士無双
			if(CYaku.MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_KOKUSHIMUSOO == m_composition
			   && info_anal.menzen)
			{
				// 和了りのチェック
				CYaku.MJ_YAKU_STATE_TYPE state = CYakuUtilities.check_kokushimusoo(
					info_tile.hand_tile_cont.ToArray(),
					info_tile.draw_tile,
					info_anal.menzen
				);

				// 待ち牌が１３種類あり
				if(CYaku.MJ_YAKU_STATE_TYPE.MJY_STATE_AGARIX2 == state){
					// Same call and arguments as the base kokushi test. MJY_STATE_AGARIX2 adds the
					// thirteen-wait entry and sets bit 128 in m_ready.
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU_X2);
					m_ready |= 128;
				}
			}

			//!４暗刻単騎
			if(m_info_meld.pon_closed_count + m_info_meld.kan_closed_count >= 4){
				// 雀頭が和了牌
				if(MJGetTileAttr(m_head_tiles[0]) == MJGetTileAttr(info_tile.draw_tile)){
					// Any check type qualifies here: four or more closed pons and kans with the
					// head matching the winning tile's attribute add the single-wait entry.
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUANKOU_X2);
				}
			}

			//!純正九蓮
			if(info_anal.menzen
			   && CYaku.MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_CHUURENPOOTOO == m_composition)
			{
				CYaku.MJ_YAKU_STATE_TYPE state = CYakuUtilities.check_chuurenpootoo(
					info_tile.hand_tile_cont.ToArray(),
					info_tile.draw_tile,
					info_anal.menzen
				);

				if(CYaku.MJ_YAKU_STATE_TYPE.MJY_STATE_AGARIX2 == state){
					// MJY_STATE_AGARIX2 from the same chuuren check adds the pure form and sets
					// bit 64 in m_ready.
					m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO_X2);
					m_ready |= 64;
				}
			}

			//!ドラ
			if(m_yaku_cont.Count > 0 && info_dora.total_dora_count > 0){
				// Dora is added last, and only when some other entry is already in the list and
				// total_dora_count is positive. One entry stands for all dora, whatever their
				// count.
				m_yaku_cont.Add(CYaku.MJ_YAKU_TYPE.MJYT_JP_DORA);
			}
		}
	}
}
