/*
 * Works out which calls a player may make at the current check point and which tiles they may then
 * discard. build_declaration clears the chi, pon, kan, riichi, tsumo and ron lists in
 * m_info_declare and refills them according to m_info_game.check. After a draw it offers tsumo,
 * closed and late kans and riichi; after a discard or kan check it offers ron, and after a discard
 * also open kan, pon and chi, before dropping duplicate offers. build_discardable_tiles reads the
 * chi and pon lists that build_declaration fills, so it belongs after it; it fills
 * m_discardable_tile_cont and the m_kuikae_cont records. Once a call is made,
 * update_discardable_cont uses those records to strike tiles from the discard list and then clears
 * the call lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using static GlobalDefines;

public partial class CYaku {
	public partial class mj_yaku_jp_c {

		// -------------------------------------------
		// 行動宣言用構築
		// -------------------------------------------
		private void build_declaration() {
			// Every declaration list is emptied first, so a check of MJY_CHECK_NONE or an
			// unhandled check value leaves no calls offered from an earlier turn.
			m_info_declare.chi_cont.Clear();
			m_info_declare.pon_cont.Clear();
			m_info_declare.kan_cont.Clear();
			m_info_declare.riichi_cont.Clear();
			m_info_declare.thumo_cont.Clear();
			m_info_declare.ron_cont.Clear();

			// With no check pending nothing is built, and every list stays empty from the clears
			// above.
			if (m_info_game.check == MJ_YAKU_CHECK.MJY_CHECK_NONE) {
				return;
			}

			// テンパイリスト構築
			build_tenpai_cont();

			// DRAWED and KAN_DRAWED build tsumo, kan and riichi offers. DISCARDED and the two kan
			// checks build only ron here; the open calls after a discard are built after the
			// switch. Any other check value adds nothing inside the switch.
			switch(m_info_game.check) {
			case MJ_YAKU_CHECK.MJY_CHECK_DRAWED:
			case MJ_YAKU_CHECK.MJY_CHECK_KAN_DRAWED:
				// Tsumo is considered only when at least one yaku was found, and a player tile
				// count under 14 blocks it outright.
				if (m_info_yaku.yaku_cont.Count != 0) {
					bool recognize = true;
					if (m_info_tile.player_tile_cont.Count < 14) {
						recognize = false;		// 異常事態
					}

					// From repeat 5 on, with the 5jang2fan rule on, the hand needs 2 fan not
					// counting the MJR_MISC_Special0 entry. For example, fan_sum 3 with 2 from
					// that entry leaves 1 and blocks the tsumo, while fan_sum 4 with 2 leaves 2
					// and allows it.
					if (m_info_game.repeat >= 5 && m_info_game.option_rule.mj_optionrule_recognize_5jang2fan() && recognize) {
						int _5jang2fan = 0;
						foreach(yaku_jp_fan_s y in m_result.get_game_result().fan_cont) {
							if (y.yaku_type == (int)MJ_YAKU_RULE_INDEX.MJR_MISC_Special0) {
								_5jang2fan = y.fan;
								break;
							}
						}
						if (m_result.get_game_result().fan_sum - _5jang2fan < 2) {
							recognize = false;
						}
					}
					// With the lastcomplete rule off, the win stands only when check_normal_tenpai
					// succeeds on hand_tile_sub_cont and one of its waits has the drawn tile's
					// attribute. A failed tenpai check leaves recognize false.
					if (!m_info_game.option_rule.mj_optionrule_recognize_lastcomplete() && recognize) {
						recognize = false;
						List<MJ_TILE_TYPE> tenpai_cont = new List<MJ_TILE_TYPE>();
						if (check_normal_tenpai(m_info_tile.hand_tile_sub_cont, tenpai_cont, m_desc.meld_cont, m_info_anal.riichi, m_info_game.check)) {
							foreach(MJ_TILE_TYPE t in tenpai_cont) {
								if (MJGetTileAttr(t) == MJGetTileAttr(m_info_tile.draw_tile)) {
									recognize = true;
									break;
								}
							}
						}
					}
					// A tsumo offer carries no tiles, so tile_count is 0.
					if (recognize) {
						player_declare_s thumo = new player_declare_s();
						thumo.declare = MJ_PLAYER_DECLARE.MJPD_AGARI;
						thumo.tile_count = 0;
						m_info_declare.thumo_cont.Add(thumo);
					}
				}

				// No kan of any kind is offered once remain_tiles reaches 0.
				if (m_info_game.remain_tiles > 0) {
				
					// 手牌から暗槓可能牌を探す
					for(int i = 0; i < m_info_tile.hand_tile_cont.Count - 3; i++) {
						// Each window of four adjacent entries is tested, so a quad is found only
						// when its tiles sit side by side in hand_tile_cont. With 14 tiles, i runs
						// from 0 to 10.
						if(CYakuUtilities.is_kan(m_info_tile.hand_tile_cont[i], m_info_tile.hand_tile_cont[i + 1], m_info_tile.hand_tile_cont[i + 2], m_info_tile.hand_tile_cont[i + 3])) {
							player_declare_s kan = new player_declare_s();
							kan.declare = MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED;	// 暗槓
							kan.tile_count = 4;
							kan.tiles[0] = m_info_tile.hand_tile_cont[i];
							kan.tiles[1] = m_info_tile.hand_tile_cont[i + 1];
							kan.tiles[2] = m_info_tile.hand_tile_cont[i + 2];
							kan.tiles[3] = m_info_tile.hand_tile_cont[i + 3];
							m_info_declare.kan_cont.Add(kan);
						}
					}

					// 立直している時の暗槓に制約（待ち牌が変わらない）
					ArrayList hand_tenpai_cont = new ArrayList();
					ArrayList hand_tenpai_sub_cont = new ArrayList();

					List<MJ_TILE_TYPE> hand_tenpai_tile_cont = new List<MJ_TILE_TYPE>();
					List<MJ_TILE_TYPE> hand_tenpai_sub_tile_cont = new List<MJ_TILE_TYPE>();

					List<int> hand_tenpai_type_cont = new List<int>();
					List<int> hand_tenpai_sub_type_cont = new List<int>();
					CUtil.CMJTileKindCounter kind_counter = new CUtil.CMJTileKindCounter();
					// While in riichi, a closed kan is kept only if the hand's waits and shape
					// come out the same with and without it. At this point kan_cont holds only the
					// closed kans added just above.
					if (m_info_declare.kan_cont.Count != 0 && m_info_anal.riichi != 0) {
						for(int i = 0; i < m_info_declare.kan_cont.Count;) {
							player_declare_s k = (player_declare_s)m_info_declare.kan_cont[i];
							if (k.declare != MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED) {
								continue;
							}
							// ツモ牌と違う牌
							if (MJGetTileAttr(m_info_tile.draw_tile) != MJGetTileAttr(k.tiles[0])) {
								m_info_declare.kan_cont.RemoveAt(i);
								i = 0;
								continue;
							}
							// 判定開始
							hand_tenpai_cont.Clear();
							hand_tenpai_sub_cont.Clear();
							int melds_count = 0;
							int melds_sub_count = 0;
							// 元の手牌
							List<MJ_TILE_TYPE> hand_tile_cont = new List<MJ_TILE_TYPE>(m_info_tile.hand_tile_sub_cont);
							// The counter is reused, so it is recounted before each check_tenpai
							// call that reads its kindFlag.
							kind_counter.KindCount(hand_tile_cont);
							// check_tenpai fills hand_tenpai_tile_cont and hand_tenpai_type_cont
							// with the waits.
							check_tenpai(hand_tile_cont, hand_tenpai_tile_cont, hand_tenpai_type_cont, kind_counter.kindFlag);

							// The array is sized for the hand plus one wait tile, minus a two-tile
							// head. With 13 tiles the hand grows to 14 and the array holds 12.
							MJ_TILE_TYPE[] tile_cont2 = new MJ_TILE_TYPE[hand_tile_cont.Count - 2 + 1];
							foreach(MJ_TILE_TYPE t in hand_tenpai_tile_cont) {
								// Each wait is added and the hand sorted. Every adjacent equal
								// pair is then tried as the head, and the remaining tiles go to
								// build_melds_closed.
								hand_tile_cont.Add(t);
								hand_tile_cont.Sort();
								for(int j = 0; j < hand_tile_cont.Count - 1; j++) {
									if (!CYakuUtilities.is_equality(hand_tile_cont[j], hand_tile_cont[j + 1])) {
										continue;
									}
									// These two loops copy the tiles before and after the pair at
									// j and j+1 into tile_cont2, closing the two-slot gap.
									for(int n = 0; n < j; n++) {
										tile_cont2[n] = hand_tile_cont[n];
									}
									for(int n = j + 2; n < hand_tile_cont.Count; n++) {
										tile_cont2[n - 2] = hand_tile_cont[n];
									}
									List<mj_yaku_sub_jp_c.mj_info_meld_s> melds_cont = new List<mj_yaku_sub_jp_c.mj_info_meld_s>();
									build_melds_closed(tile_cont2, melds_cont, false);

									foreach(mj_yaku_sub_jp_c.mj_info_meld_s m in melds_cont) {
										mj_yaku_sub_jp_c info_meld2 = new mj_yaku_sub_jp_c(this);
										info_meld2.build_melds_closed(m);
										info_meld2.m_composition = MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_NORMAL;
										info_meld2.set_head_tiles(hand_tile_cont[j]);
										hand_tenpai_cont.Add(info_meld2);
										// melds_count keeps the largest chi_closed_count found
										// across every decomposition.
										melds_count = Mathf.Max(info_meld2.get_info_meld().chi_closed_count, melds_count);
									}
									// This skips the pair's second tile, so tiles j+1 and j+2 are
									// not tried as a head straight after j and j+1.
									j++;
								}
								// List.Remove drops the first equal entry, which restores the hand
								// before the next wait is tried.
								hand_tile_cont.Remove(t);
							}

							// Second pass: the same hand with up to three tiles of the kan's
							// attribute removed.
							hand_tile_cont.Clear();
							hand_tile_cont.AddRange(m_info_tile.hand_tile_sub_cont);

							int count1 = 0;
							ushort t0 = MJGetTileAttr(k.tiles[0]);
							for(int j = 0; j < hand_tile_cont.Count;) {
								MJ_TILE_TYPE t = hand_tile_cont[j];
								if(MJGetTileAttr(t) == t0) {
									hand_tile_cont.RemoveAt(j);
									count1++;
									// Stops after three removals; fewer are taken if fewer tiles
									// match.
									if (count1 == 3) {
										break;
									}
								}
								else {
									j++;
								}
							}
							// Recounted for the reduced hand before its waits are computed.
							kind_counter.KindCount(hand_tile_cont);
							check_tenpai(hand_tile_cont, hand_tenpai_sub_tile_cont, hand_tenpai_sub_type_cont, kind_counter.kindFlag);

							// Sized the same way as tile_cont2, but for the reduced hand.
							MJ_TILE_TYPE[] tile_cont3 = new MJ_TILE_TYPE[hand_tile_cont.Count - 2 + 1];
							foreach(MJ_TILE_TYPE t in hand_tenpai_sub_tile_cont) {
								hand_tile_cont.Add(t);
								hand_tile_cont.Sort();
								for(int j = 0; j < hand_tile_cont.Count - 1; j++) {
									if (!CYakuUtilities.is_equality(hand_tile_cont[j], hand_tile_cont[j + 1])) {
										continue;
									}
									for(int n = 0; n < j; n++) {
										tile_cont3[n] = hand_tile_cont[n];
									}
									for(int n = j + 2; n < hand_tile_cont.Count; n++) {
										tile_cont3[n - 2] = hand_tile_cont[n];
									}
									List<mj_yaku_sub_jp_c.mj_info_meld_s> melds_cont = new List<mj_yaku_sub_jp_c.mj_info_meld_s>();
									build_melds_closed(tile_cont3, melds_cont, false);

									foreach(mj_yaku_sub_jp_c.mj_info_meld_s m in melds_cont) {
										mj_yaku_sub_jp_c info_meld2 = new mj_yaku_sub_jp_c(this);
										info_meld2.build_melds_closed(m);
										info_meld2.m_composition = MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_NORMAL;
										info_meld2.set_head_tiles(hand_tile_cont[j]);
										hand_tenpai_sub_cont.Add(info_meld2);
										melds_sub_count = Mathf.Max(info_meld2.get_info_meld().chi_closed_count, melds_sub_count);
									}
									j++;
								}
								hand_tile_cont.Remove(t);
							}
							// The kan is dropped if either pass found no decomposition, if the
							// largest closed-chi counts differ, or if there are no waits. It is
							// also dropped when the wait tiles or wait types differ in count or at
							// any position.
							bool remove_kan = false;
							if (hand_tenpai_cont.Count == 0 || hand_tenpai_sub_cont.Count == 0) {
								remove_kan = true;
							}
							else if (melds_count != melds_sub_count) {
								remove_kan = true;
							}
							else if (hand_tenpai_tile_cont.Count == 0) {
								remove_kan = true;
							}
							else if (hand_tenpai_tile_cont.Count != hand_tenpai_sub_tile_cont.Count) {
								remove_kan = true;
							}
							else if (hand_tenpai_type_cont.Count != hand_tenpai_sub_type_cont.Count) {
								remove_kan = true;
							}
							else {
								for(int j = 0; j < hand_tenpai_tile_cont.Count; j++) {
									if (hand_tenpai_tile_cont[j] != hand_tenpai_sub_tile_cont[j] || hand_tenpai_type_cont[j] != hand_tenpai_sub_type_cont[j]) {
										remove_kan = true;
										break;
									}
								}
							}
							// A removal restarts the scan at 0; a kept kan advances i.
							if (remove_kan) {
								m_info_declare.kan_cont.RemoveAt(i);
								i = 0;
							}
							else {
								i++;
							}

						}
					}
				}

				// 立直していない場合
				if (m_info_anal.riichi == 0 && m_info_game.remain_tiles > 0) {
					// Late kan, offered only outside riichi: for each hand tile, the first opened
					// meld that passes MJ_IS_SETS and has an equal first tile yields an offer. The
					// offer holds that meld's three tiles plus the hand tile.
					foreach(MJ_TILE_TYPE t in m_info_tile.hand_tile_cont) {
						for(int i = 0; i < m_info_meld.melds_opened.Length; i++) {
							mj_melds_type_s m = m_info_meld.melds_opened[i];
							if (!MJ_IS_SETS(m.meld_type)) {
								continue;
							}
							if (!CYakuUtilities.is_equality(t, (MJ_TILE_TYPE)m_info_meld.melds_opened[i].tiles[0])) {
								continue;
							}
							player_declare_s kan = new player_declare_s();
							kan.declare = MJ_PLAYER_DECLARE.MJPD_KAN_LATE;
							kan.tile_count = 4;
							kan.tiles[0] = (MJ_TILE_TYPE)m.tiles[0];
							kan.tiles[1] = (MJ_TILE_TYPE)m.tiles[1];
							kan.tiles[2] = (MJ_TILE_TYPE)m.tiles[2];
							kan.tiles[3] = t;
							m_info_declare.kan_cont.Add(kan); 
							break;
						}
					}
				}

				//リーチ情報
				if (m_info_game.remain_tiles >= 4) {
					// Riichi offers are built only while at least 4 tiles remain; with 3 or fewer
					// the riichi list stays empty.
					build_riichi_cont();
				}

				break;

			case MJ_YAKU_CHECK.MJY_CHECK_DISCARDED:
			case MJ_YAKU_CHECK.MJY_CHECK_KAN_LATE:
			case MJ_YAKU_CHECK.MJY_CHECK_KAN_CLOSE:
				// Ron needs at least one yaku; without one, nothing is offered in this case.
				if (m_info_yaku.yaku_cont.Count == 0) {
					break;
				}
				bool recognize2;
				recognize2 = true;
				if (m_info_tile.player_tile_cont.Count < 14) {
					recognize2 = false;			// 異常事態
				}
				// passed_ron blocks ron outright.
				if (m_info_anal.passed_ron) {
					recognize2 = false;
				}
				if (recognize2) {
					// A drawn tile whose attribute matches any tile in discarded_tile_cont blocks
					// ron.
					foreach(MJ_TILE_TYPE t in m_info_tile.discarded_tile_cont) {
						if (MJGetTileAttr(m_info_tile.draw_tile) == MJGetTileAttr(t)) {
							recognize2 = false;
							break;
						}
					}
				}
				if (recognize2) {
					// In riichi the riichi_tenpai waits are checked: a wait matching the drawn
					// tile with bit 2 set in waiting_type blocks ron.
					if (m_info_anal.riichi != 0) {
						for(int i = 0; i < m_info_declare.riichi_tenpai.waiting_tile_count; i++) {
							if(MJGetTileAttr(m_info_declare.riichi_tenpai.waiting_tiles[i]) != MJGetTileAttr(m_info_tile.draw_tile)) {
								continue;
							}
							if ((m_info_declare.riichi_tenpai.waiting_type[i] & 2) != 0) {
								recognize2 = false;
								break;
							}
						}
					}
					else if (m_info_tile.discarded_tile_cont.Count > 0) {
						// Outside riichi, the tenpai_cont entry whose tile matches the last entry
						// of discarded_tile_cont is checked by the same bit 2 rule. Only the first
						// such entry is used.
						MJ_TILE_TYPE last_discarded = (MJ_TILE_TYPE)m_info_tile.discarded_tile_cont[m_info_tile.discarded_tile_cont.Count - 1];
						foreach(player_tenpai_s s in m_info_declare.tenpai_cont) {
							if (MJGetTileAttr(s.tile) == MJGetTileAttr(last_discarded)) {
								for(int i = 0; i < s.waiting_tile_count; i++) {
									if(MJGetTileAttr(s.waiting_tiles[i]) != MJGetTileAttr(m_info_tile.draw_tile)) {
										continue;
									}
									if ((s.waiting_type[i] & 2) != 0) {
										recognize2 = false;
										break;
									}
								}
								break;
							}
						}
					}
				}


				// This is the same 2-fan rule used for tsumo. It runs even when ron was already
				// refused, which simply leaves it refused.
				if (m_info_game.repeat >= 5 && m_info_game.option_rule.mj_optionrule_recognize_5jang2fan()) {
					int _5jang2fan = 0;
					foreach(yaku_jp_fan_s y in m_result.get_game_result().fan_cont) {
						if (y.yaku_type == (int)MJ_YAKU_RULE_INDEX.MJR_MISC_Special0) {
							_5jang2fan = y.fan;
							break;
						}
					}
					if (m_result.get_game_result().fan_sum - _5jang2fan < 2) {
						recognize2 = false;
					}
				}
				// This is the same lastcomplete wait test used for tsumo.
				if (!m_info_game.option_rule.mj_optionrule_recognize_lastcomplete() && recognize2) {
					recognize2 = false;
					List<MJ_TILE_TYPE> tenpai_cont = new List<MJ_TILE_TYPE>();
					if (check_normal_tenpai(m_info_tile.hand_tile_sub_cont, tenpai_cont, m_desc.meld_cont, m_info_anal.riichi, m_info_game.check)) {
						foreach(MJ_TILE_TYPE t in tenpai_cont) {
							if (MJGetTileAttr(t) == MJGetTileAttr(m_info_tile.draw_tile)) {
								recognize2 = true;
								break;
							}
						}
					}
				}
				if (recognize2) {
					player_declare_s ron = new player_declare_s();
					ron.declare = MJ_PLAYER_DECLARE.MJPD_RON;
					ron.tile_count = 0;
					m_info_declare.ron_cont.Add(ron);
				}
				break;
			}

			// Open kan, pon and chi are built only after a discard, while tiles remain, and never
			// in riichi.
			if (m_info_game.check == MJ_YAKU_CHECK.MJY_CHECK_DISCARDED && m_info_game.remain_tiles != 0) {
				// 手牌から明槓可能牌を探す
				for(int i = 0; i < m_info_tile.hand_tile_sub_cont.Count - 2; i++) {
					// Open kan pairs the discarded tile with three adjacent hand tiles. tile_count
					// is 3 because only the hand tiles are stored.
					if (m_info_anal.riichi == 0 && CYakuUtilities.is_kan(m_info_tile.draw_tile, m_info_tile.hand_tile_sub_cont[i], m_info_tile.hand_tile_sub_cont[i + 1], m_info_tile.hand_tile_sub_cont[i + 2])) {
						player_declare_s kan = new player_declare_s();
						kan.declare = MJ_PLAYER_DECLARE.MJPD_KAN;	// 明槓
						kan.tile_count = 3;
						kan.tiles[0] = m_info_tile.hand_tile_sub_cont[i];
						kan.tiles[1] = m_info_tile.hand_tile_sub_cont[i + 1];
						kan.tiles[2] = m_info_tile.hand_tile_sub_cont[i + 2];
						m_info_declare.kan_cont.Add(kan);
					}
				}

				// 手牌からポン可能牌を探す
				for(int i = 0; i < m_info_tile.hand_tile_sub_cont.Count - 1; i++) {
					// Pon pairs the discard with two adjacent hand tiles that pass is_pon together
					// with it.
					if (m_info_anal.riichi == 0 && CYakuUtilities.is_pon(m_info_tile.draw_tile, m_info_tile.hand_tile_sub_cont[i], m_info_tile.hand_tile_sub_cont[i + 1])) {
						player_declare_s pon = new player_declare_s();
						pon.declare = MJ_PLAYER_DECLARE.MJPD_PON;
						pon.tile_count = 2;
						pon.tiles[0] = m_info_tile.hand_tile_sub_cont[i];
						pon.tiles[1] = m_info_tile.hand_tile_sub_cont[i + 1];
						m_info_declare.pon_cont.Add(pon);
					}
				}

				// 手牌からチー可能牌を探す
				for(int i = 0; i < m_info_tile.hand_tile_sub_cont.Count - 1; i++) {
					if (m_info_anal.riichi != 0) {
						break;		// 立直している時はチーできない
					}
					// Three orders are tried as chains through is_continuity: discard, i, j; then
					// i, discard, j; then i, j, discard. Only the two hand tiles are stored, in
					// index order.
					if (CYakuUtilities.is_continuity(m_info_tile.draw_tile, m_info_tile.hand_tile_sub_cont[i])) {
						for(int j = i + 1; j < m_info_tile.hand_tile_sub_cont.Count; j++) {
							if (CYakuUtilities.is_continuity(m_info_tile.hand_tile_sub_cont[i], m_info_tile.hand_tile_sub_cont[j])) {
								player_declare_s chi = new player_declare_s();
								chi.declare = MJ_PLAYER_DECLARE.MJPD_CHI;
								chi.tile_count = 2;
								chi.tiles[0] = m_info_tile.hand_tile_sub_cont[i];
								chi.tiles[1] = m_info_tile.hand_tile_sub_cont[j];
								m_info_declare.chi_cont.Add(chi);
							}
						}
					}
					else if (CYakuUtilities.is_continuity(m_info_tile.hand_tile_sub_cont[i], m_info_tile.draw_tile)) {
						for(int j = i + 1; j < m_info_tile.hand_tile_sub_cont.Count; j++) {
							if (CYakuUtilities.is_continuity(m_info_tile.draw_tile, m_info_tile.hand_tile_sub_cont[j])) {
								player_declare_s chi = new player_declare_s();
								chi.declare = MJ_PLAYER_DECLARE.MJPD_CHI;
								chi.tile_count = 2;
								chi.tiles[0] = m_info_tile.hand_tile_sub_cont[i];
								chi.tiles[1] = m_info_tile.hand_tile_sub_cont[j];
								m_info_declare.chi_cont.Add(chi);
							}
						}
					}
					else {
						for(int j = i + 1; j < m_info_tile.hand_tile_sub_cont.Count; j++) {
							if(CYakuUtilities.is_continuity(m_info_tile.hand_tile_sub_cont[i], m_info_tile.hand_tile_sub_cont[j])
							&& CYakuUtilities.is_continuity(m_info_tile.hand_tile_sub_cont[j], m_info_tile.draw_tile)) {
								player_declare_s chi = new player_declare_s();
								chi.declare = MJ_PLAYER_DECLARE.MJPD_CHI;
								chi.tile_count = 2;
								chi.tiles[0] = m_info_tile.hand_tile_sub_cont[i];
								chi.tiles[1] = m_info_tile.hand_tile_sub_cont[j];
								m_info_declare.chi_cont.Add(chi);
							}
						}
					}
				}
			}

			// Once all_kan_count reaches MJY_MAX_KAN_COUNT, every kan offer is removed, whether
			// closed, late or open.
			if (m_info_game.all_kan_count >= (int)MJ_YAKU_CONST.MJY_MAX_KAN_COUNT) {
				m_info_declare.kan_cont.Clear();
			}

			// 重複を削除
			for(int i =0; i < m_info_declare.chi_cont.Count; i++) {
				player_declare_s d = (player_declare_s)m_info_declare.chi_cont[i];
				for(int j = i + 1; j < m_info_declare.chi_cont.Count; j++) {
					player_declare_s d2 = (player_declare_s)m_info_declare.chi_cont[j];
					if (d.tiles[0] == d2.tiles[0] && d.tiles[1] == d2.tiles[1]) {
						m_info_declare.chi_cont.RemoveAt(j);
						// Setting j to i makes the scan resume just after i, since the loop then
						// adds one.
						j = i;
					}
				}
			}
			for(int i = 0; i < m_info_declare.pon_cont.Count; i++) {
				player_declare_s d = (player_declare_s)m_info_declare.pon_cont[i];
				for(int j = i + 1; j < m_info_declare.pon_cont.Count; j++) {
					player_declare_s d2 = (player_declare_s)m_info_declare.pon_cont[j];
					if (d.tiles[0] == d2.tiles[0] && d.tiles[1] == d2.tiles[1]) {
						m_info_declare.pon_cont.RemoveAt(j);
						j = i;
					}
				}
			}
			for(int i = 0; i < m_info_declare.kan_cont.Count; i++) {
				player_declare_s d = (player_declare_s)m_info_declare.kan_cont[i];
				for(int j = i + 1; j < m_info_declare.kan_cont.Count; j++) {
					player_declare_s d2 = (player_declare_s)m_info_declare.kan_cont[j];
					// Kans that match in their first three tiles are duplicates. When the earlier
					// entry is a closed or late kan, the fourth tile must match as well.
					if (d.tiles[0] == d2.tiles[0] && d.tiles[1] == d2.tiles[1] && d.tiles[2] == d2.tiles[2]) {
						if (d.declare == MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED || d.declare == MJ_PLAYER_DECLARE.MJPD_KAN_LATE) {
							if (d.tiles[3] == d2.tiles[3]) {
								m_info_declare.kan_cont.RemoveAt(j);
								j = i;
							}
							else {
								continue;
							}
						}
						else {
							m_info_declare.kan_cont.RemoveAt(j);
							j = i;
						}
					}
				}
			}
		}

		//=====================================================
		// @fn	void build_discardable_tiles()
		// @brief 捨て牌可能リスト作成
		// @param なし
		// @return なし
		//=====================================================
		private void build_discardable_tiles() {
			// SNATCHED returns without touching the lists, so the discard list and swap records
			// keep their earlier contents.
			switch (m_info_game.check) {
			case MJ_YAKU_CHECK.MJY_CHECK_SNATCHED:
				return;

			case MJ_YAKU_CHECK.MJY_CHECK_DRAWED:
			case MJ_YAKU_CHECK.MJY_CHECK_KAN_DRAWED:
			case MJ_YAKU_CHECK.MJY_CHECK_KAN_LATE:
			case MJ_YAKU_CHECK.MJY_CHECK_KAN_CLOSE:
				// 食い替え
				m_kuikae_cont.Clear();
				// After a draw or kan, every tile in hand_tile_cont may be discarded and no swap
				// records are kept.
				m_discardable_tile_cont.Clear();
				m_discardable_tile_cont.AddRange(m_info_tile.hand_tile_cont);
				break;
			case MJ_YAKU_CHECK.MJY_CHECK_DISCARDED:
				// 食い替え
				m_kuikae_cont.Clear();
				m_discardable_tile_cont.Clear();
				// After a discard, the base list is hand_tile_sub_cont, and each chi and pon offer
				// gets an mj_kuikae_s record holding the discard and the call tiles.
				m_discardable_tile_cont.AddRange(m_info_tile.hand_tile_sub_cont);

				foreach(player_declare_s d in m_info_declare.chi_cont) {
					mj_kuikae_s r = new mj_kuikae_s();
					r.draw_tile = m_info_tile.draw_tile;
					r.declare.declare = d.declare;
					r.declare.tile_count = d.tile_count;
					r.declare.tiles[0] = d.tiles[0];
					r.declare.tiles[1] = d.tiles[1];
					// When the discard's MJTA_SUIT value is below that of tiles[0] and also below
					// 7, ryanmen_ready_tile is tiles[1] plus 1. It is tiles[1] plus 2 when the
					// MJTA_SUIT value of tiles[1] is 5 and its flag bit 1 is clear.
					if (MJTA_SUIT(MJGetTileAttr(r.draw_tile)) < MJTA_SUIT(MJGetTileAttr(r.declare.tiles[0])) && MJTA_SUIT(MJGetTileAttr(r.draw_tile)) < 7) {
						if (MJTA_SUIT(MJGetTileAttr(r.declare.tiles[1])) == 5 && ((MJGetTileFlag(r.declare.tiles[1]) & 1) == 0)) {
							r.ryanmen_ready_tile = (MJ_TILE_TYPE)((int)r.declare.tiles[1] + 2);
						}
						else {
							r.ryanmen_ready_tile = (MJ_TILE_TYPE)((int)r.declare.tiles[1] + 1);
						}
					}
					else if (MJTA_SUIT(MJGetTileAttr(r.draw_tile)) > MJTA_SUIT(MJGetTileAttr(r.declare.tiles[1])) && MJTA_SUIT(MJGetTileAttr(r.draw_tile)) > 3) {
						if (MJTA_SUIT(MJGetTileAttr(r.declare.tiles[0])) == 5 && ((MJGetTileFlag(r.declare.tiles[0]) & 1) != 0)) {
							r.ryanmen_ready_tile = (MJ_TILE_TYPE)((int)r.declare.tiles[0] - 2);
						}
						else if (MJTA_SUIT(MJGetTileAttr(r.declare.tiles[0])) == 6) {
							r.ryanmen_ready_tile = (MJ_TILE_TYPE)((int)r.declare.tiles[0] - 2);
						}
						else {
							r.ryanmen_ready_tile = (MJ_TILE_TYPE)((int)r.declare.tiles[0] - 1);
						}
					}
					
					m_kuikae_cont.Add(r);
				}
				// Pon records hold only the discard and the two hand tiles.
				foreach(player_declare_s d in m_info_declare.pon_cont) {
					mj_kuikae_s r = new mj_kuikae_s();
					r.draw_tile = m_info_tile.draw_tile;
					r.declare.declare = d.declare;
					r.declare.tile_count = d.tile_count;
					r.declare.tiles[0] = d.tiles[0];
					r.declare.tiles[1] = d.tiles[1];
					m_kuikae_cont.Add(r);
				}

				List<ushort> p = new List<ushort>();
				int count_K1 = 0;
				int count_K2 = 0;
				// Counts the adjacent pairs in hand_tile_sub_cont that are equal (count_K1) or
				// pass is_continuity (count_K2).
				for(int i = 0; i < m_info_tile.hand_tile_sub_cont.Count - 1; i++) {
					MJ_TILE_TYPE s = m_info_tile.hand_tile_sub_cont[i];
					MJ_TILE_TYPE t = m_info_tile.hand_tile_sub_cont[i + 1];
					if (CYakuUtilities.is_equality(s, t)) {
						count_K1++;
					}
					else if (CYakuUtilities.is_continuity(s, t)) {
						count_K2++;
					}
				}
				// This holds when every adjacent pair was counted and there are at most 3
				// continuity steps. Each chi is then tested by rebuilding p from the hand and
				// removing its call tiles once, plus the discard's and ryanmen_ready_tile's
				// attributes via CUtil.RemoveAll.
				if (count_K2 <= 3 && (count_K1 + count_K2) == (m_info_tile.hand_tile_sub_cont.Count - 1)) {
					foreach(mj_kuikae_s s in m_kuikae_cont) {
						p.Clear();
						foreach(MJ_TILE_TYPE t in m_info_tile.hand_tile_sub_cont) {
							p.Add(MJGetTileAttr(t));
						}
						// Only chi records are tested here; pon records are skipped.
						if (s.declare.declare == MJ_PLAYER_DECLARE.MJPD_CHI) {
							p.Remove(MJGetTileAttr(s.declare.tiles[0]));
							p.Remove(MJGetTileAttr(s.declare.tiles[1]));
							CUtil.RemoveAll(p, MJGetTileAttr(s.draw_tile));
							CUtil.RemoveAll(p, MJGetTileAttr(s.ryanmen_ready_tile));
							// If nothing would be left to discard, every chi offer is removed, not
							// only the one just tested.
							if (p.Count == 0) {
								m_info_declare.chi_cont.Clear();
								break;
							}
						}
					}
				}
				break;
			}
		}

		//=====================================================
		// @fn	bool enable_declarable()
		// @brief 排牌可能チェック
		// @param なし
		// @return 宣言フラグ
		//=====================================================
		public bool enable_declarable()
		{
			// Returns true when at least one tile may be discarded.
			return (m_discardable_tile_cont.Count != 0) ? true : false;
		}

		//=====================================================
		// @fn	List<MJ_TILE_TYPE> get_discardable_cont()
		// @brief 捨て牌リスト取得
		// @param なし
		// @return 宣言リスト
		//=====================================================
		public List<MJ_TILE_TYPE> get_discardable_cont() {
			// Returns the list itself, not a copy, so callers see later updates made by
			// update_discardable_cont.
			return m_discardable_tile_cont;
		}

		//=====================================================
		// @fn	void update_discardable_cont(mj_melds_type_s &declared_meld)
		// @brief 捨て牌リスト更新
		// @param declared_meld 宣言された
		// @return なし
		//=====================================================
		public void update_discardable_cont(mj_melds_type_s declared_meld) {
			// For a run, the first kuikae record is found whose discard and call tiles match every
			// tile of the declared meld. Tiles with that record's discard or ryanmen_ready_tile
			// attribute are then removed from the discard list.
			if (MJ_IS_RUNS(declared_meld.meld_type)) {// 順子
				foreach(mj_kuikae_s k in m_kuikae_cont) {
					int count = 0;
					for(int i = 0; i < declared_meld.tile_count; i++) {
						if (MJGetTileAttr(declared_meld.tiles[i]) == MJGetTileAttr(k.draw_tile)) {
							count++;
						}
						for(int j = 0; j < k.declare.tile_count; j++) {
							if (MJGetTileAttr(declared_meld.tiles[i]) == MJGetTileAttr(k.declare.tiles[j])) {
								count++;
							}
						}
					}
					// The count includes one hit for the discard and one per matching call tile,
					// so it reaches tile_count only when every meld tile is accounted for.
					if (count == declared_meld.tile_count) {
						// 食い替え牌削除
						for(int i = 0; i < m_discardable_tile_cont.Count;) {
							MJ_TILE_TYPE s = m_discardable_tile_cont[i];
							if (MJGetTileAttr(s) == MJGetTileAttr(k.draw_tile)) {
								m_discardable_tile_cont.RemoveAt(i);
							}
							else if (MJGetTileAttr(s) == MJGetTileAttr(k.ryanmen_ready_tile)) {
								m_discardable_tile_cont.RemoveAt(i);
							}
							else {
								i++;
							}
						}
						break;
					}
				}
			}
			else if (MJ_IS_SETS(declared_meld.meld_type)) {
				// For a set, a record matches when every meld tile has the discard's attribute;
				// then only tiles of that attribute are removed.
				foreach(mj_kuikae_s k in m_kuikae_cont) {
					int count = 0;
					for(int i = 0; i < declared_meld.tile_count; i++) {
						if (MJGetTileAttr(declared_meld.tiles[i]) == MJGetTileAttr(k.draw_tile)) {
							count++;
						}
					}
					if (count == declared_meld.tile_count) {
						// 食い替え牌削除
						for(int i = 0; i < m_discardable_tile_cont.Count;) {
							MJ_TILE_TYPE s = m_discardable_tile_cont[i];
							if (MJGetTileAttr(s) == MJGetTileAttr(k.draw_tile)) {
								m_discardable_tile_cont.RemoveAt(i);
							}
							else {
								i++;
							}
						}
						break;
					}
				}
			}
			// All call offers are cleared once a call has been applied, so no stale offers remain.
			m_info_declare.chi_cont.Clear();
			m_info_declare.pon_cont.Clear();
			m_info_declare.kan_cont.Clear();
		}
	}

}
