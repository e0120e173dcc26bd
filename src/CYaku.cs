/*
 * Splits a mahjong hand into scoring readings and keeps the best-scoring one. build_melds_opened
 * records the called melds and their counts in m_info_meld. build_tiles reads those melds, merges
 * them with the concealed hand and the draw tile, and counts tile categories. check_composition
 * lists each reading of the concealed tiles as a sub-evaluator in m_info_yaku.yaku_sub_cont:
 * special shapes, or a pair plus closed melds found by build_melds_closed_recursive. build_yaku
 * counts dora, scores every stored reading and copies the winner back into the shared m_info_*
 * state, so it depends on what check_composition left there.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using UnityEngine.UI;


public partial class CYaku {
	#region CYaku.mj_yaku_jp_c
	public partial class mj_yaku_jp_c {

		#region build_melds_closed_recursive
		/// <summary>
		/// Enumerates closed-meld readings of sorted tiles depth-first, extending src_meld_c. That
		/// meld info is cloned rather than changed, so sibling branches start from the same partial
		/// reading. At each level it tries at most one triplet and then at most one run, as found
		/// by the CYakuUtilities helpers, and recurses on the tiles left. Completed readings go
		/// into meld_cont.
		/// </summary>
		private void build_melds_closed_recursive(GlobalDefines.MJ_TILE_TYPE[] sorted_src_tiles_c, List<CYaku.mj_yaku_sub_jp_c.mj_info_meld_s> meld_cont, CYaku.mj_yaku_sub_jp_c.mj_info_meld_s src_meld_c, bool find_only_one) {
			if(sorted_src_tiles_c.Length == 0) {

				// An empty input counts as one complete reading; the new entry carries only the
				// closed kan count taken from m_info_meld.
				CYaku.mj_yaku_sub_jp_c.mj_info_meld_s dst_meld_c = new CYaku.mj_yaku_sub_jp_c.mj_info_meld_s();

				dst_meld_c.kan_closed_count = m_info_meld.kan_closed_count;
				dst_meld_c.sort_melds_closed();

				meld_cont.Add(dst_meld_c);

				return;
			}

			int lowest_tile_idx0;
				lowest_tile_idx0 = 0;

				// The helper reports a triplet and sets lowest_tile_idx0 to its first tile;
				// because the input is sorted, the three equal tiles sit at idx0, idx0+1 and
				// idx0+2.
				if(CYakuUtilities.is_meld_pon_for_sorted_tiles(sorted_src_tiles_c, ref lowest_tile_idx0) == true) {
					CYaku.mj_yaku_sub_jp_c.mj_info_meld_s dst_meld_c = src_meld_c.CloneFor_build_melds_closed_recursive();

					dst_meld_c.melds_closed[dst_meld_c.meld_count].meld_type = (sbyte)GlobalDefines.MJ_MELD_TYPE.MJMT_PON_CLOSED;
					dst_meld_c.melds_closed[dst_meld_c.meld_count].tile_count = 3;
					dst_meld_c.melds_closed[dst_meld_c.meld_count].tiles[0] = (sbyte)sorted_src_tiles_c[lowest_tile_idx0];
					dst_meld_c.melds_closed[dst_meld_c.meld_count].tiles[1] = (sbyte)sorted_src_tiles_c[lowest_tile_idx0 + 1];
					dst_meld_c.melds_closed[dst_meld_c.meld_count].tiles[2] = (sbyte)sorted_src_tiles_c[lowest_tile_idx0 + 2];
					dst_meld_c.melds_closed[dst_meld_c.meld_count].tiles[3] = 0;

					dst_meld_c.pon_closed_count++;
					dst_meld_c.meld_count++;

					// When the triplet used the last three tiles the reading is complete. It is
					// dropped if a stored reading has the same numbers of closed runs and
					// triplets. So 111222333 read as three triplets (pon 3, chi 0) and as three
					// 123 runs (pon 0, chi 3) are both kept, while two readings with equal counts
					// keep only the first.
					if(sorted_src_tiles_c.Length-3 == 0) {
						foreach (CYaku.mj_yaku_sub_jp_c.mj_info_meld_s cc in meld_cont) {
							if(cc.chi_closed_count == dst_meld_c.chi_closed_count && cc.pon_closed_count == dst_meld_c.pon_closed_count) {
								return;
							}
						}

						dst_meld_c.kan_closed_count = m_info_meld.kan_closed_count;
						dst_meld_c.sort_melds_closed();

						meld_cont.Add(dst_meld_c);

						return;
					}

					// Copies every tile except the three at idx0..idx0+2 into a shorter array,
					// keeping sort order; for example [1,2,2,2,5] with idx0 1 gives [1,5].
					GlobalDefines.MJ_TILE_TYPE[] sorted_dst_tiles = new GlobalDefines.MJ_TILE_TYPE[sorted_src_tiles_c.Length-3];

					for(int i = 0; i < lowest_tile_idx0; i++) {
						sorted_dst_tiles[i] = sorted_src_tiles_c[i];
					}

					for(int i = lowest_tile_idx0+3; i < sorted_src_tiles_c.Length; i++) {
						sorted_dst_tiles[i-3] = sorted_src_tiles_c[i];
					}

					build_melds_closed_recursive(sorted_dst_tiles, meld_cont, dst_meld_c, find_only_one);

					// In find_only_one mode a reading found on the triplet branch ends the search
					// before any run is tried.
					if(find_only_one == true && meld_cont.Count > 0) {
						return;
					}
				}

				int lowest_tile_idx1 = 0, lowest_tile_idx2 = 0;

				// lowest_tile_idx0 is passed again by ref together with two more indexes. The
				// run's three tiles need not be adjacent in the array, since duplicates can lie
				// between them.
				if(CYakuUtilities.is_meld_chi_for_sorted_tiles(sorted_src_tiles_c, ref lowest_tile_idx0, ref lowest_tile_idx1, ref lowest_tile_idx2) == true) {
					CYaku.mj_yaku_sub_jp_c.mj_info_meld_s dst_meld_c = src_meld_c.CloneFor_build_melds_closed_recursive();

					dst_meld_c.melds_closed[dst_meld_c.meld_count].meld_type = (sbyte)GlobalDefines.MJ_MELD_TYPE.MJMT_CHI_CLOSED;
					dst_meld_c.melds_closed[dst_meld_c.meld_count].tile_count = 3;

					dst_meld_c.melds_closed[dst_meld_c.meld_count].tiles[0] = (sbyte)sorted_src_tiles_c[lowest_tile_idx0];
					dst_meld_c.melds_closed[dst_meld_c.meld_count].tiles[1] = (sbyte)sorted_src_tiles_c[lowest_tile_idx1];
					dst_meld_c.melds_closed[dst_meld_c.meld_count].tiles[2] = (sbyte)sorted_src_tiles_c[lowest_tile_idx2];
					dst_meld_c.melds_closed[dst_meld_c.meld_count].tiles[3] = 0;

					dst_meld_c.chi_closed_count++;
					dst_meld_c.meld_count++;

					if(sorted_src_tiles_c.Length == 3) {
						foreach (CYaku.mj_yaku_sub_jp_c.mj_info_meld_s cc in meld_cont) {
							if(cc.chi_closed_count == dst_meld_c.chi_closed_count && cc.pon_closed_count == dst_meld_c.pon_closed_count) {
								return;
							}
						}

						dst_meld_c.kan_closed_count = m_info_meld.kan_closed_count;
						dst_meld_c.sort_melds_closed();

						meld_cont.Add(dst_meld_c);

						return;
					}


					// The four loops skip the three run indexes, shifting later tiles one more
					// place left for each index passed, and rely on idx0 < idx1 < idx2. For
					// example, [1,1,2,3,3] with run indexes 0,2,3 gives [1,3].
					GlobalDefines.MJ_TILE_TYPE[] sorted_dst_tiles = new GlobalDefines.MJ_TILE_TYPE[sorted_src_tiles_c.Length-3];

					for(int i = 0; i < lowest_tile_idx0; i++) {
						sorted_dst_tiles[i] = sorted_src_tiles_c[i];
					}
					for(int i = lowest_tile_idx0 + 1; i < lowest_tile_idx1; i++) {
						sorted_dst_tiles[i-1] = sorted_src_tiles_c[i];
					}
					for(int i = lowest_tile_idx1 + 1; i < lowest_tile_idx2; i++) {
						sorted_dst_tiles[i-2] = sorted_src_tiles_c[i];
					}
					for(int i = lowest_tile_idx2 + 1; i < sorted_src_tiles_c.Length; i++) {
						sorted_dst_tiles[i-3] = sorted_src_tiles_c[i];
					}

					build_melds_closed_recursive(sorted_dst_tiles, meld_cont, dst_meld_c, find_only_one);
				}
		}

		#endregion

		/// <summary>
		/// Rebuilds the called-meld table and counters in m_info_meld from meld_cont_c. Closed kans
		/// are stored in melds_opened too and tallied in kan_closed_count. Entries of any other
		/// type are skipped without taking a slot, so stored melds stay contiguous from index 0,
		/// and melds_opened needs one slot per counted meld.
		/// </summary>
		private void build_melds_opened(List<GlobalDefines.mj_melds_type_s> meld_cont_c) {
			CUtil.LogDetail("build_melds_opened:: meld_cont:"+meld_cont_c.Count);

			m_info_meld.chi_opened_count = m_info_meld.pon_opened_count = m_info_meld.kan_opened_count = m_info_meld.kan_closed_count = 0;

			// Every slot is cleared first so that slots past the last stored meld read as
			// meld_type 0, which build_tiles uses to skip them.
			for(int i = 0; i < m_info_meld.melds_opened.Length; i++) {
				m_info_meld.melds_opened[i].tile_count = 0;
				m_info_meld.melds_opened[i].meld_type = 0;
				for(int j = 0; j < m_info_meld.melds_opened[i].tiles.Length; j++) {
					m_info_meld.melds_opened[i].tiles[j] = 0;
				}
			}

			int opened_melds_idx = 0;
			foreach (GlobalDefines.mj_melds_type_s mm in meld_cont_c) {
				switch((GlobalDefines.MJ_MELD_TYPE)mm.meld_type) {
				case GlobalDefines.MJ_MELD_TYPE.MJMT_CHI_OPEN: m_info_meld.chi_opened_count++; break;
				case GlobalDefines.MJ_MELD_TYPE.MJMT_PON_OPEN: m_info_meld.pon_opened_count++; break;
				case GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_LATE:
				case GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_OPEN: m_info_meld.kan_opened_count++; break;
				case GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_CLOSED: m_info_meld.kan_closed_count++; break;
				default: continue;
				}

				m_info_meld.melds_opened[opened_melds_idx].meld_type = mm.meld_type;
				m_info_meld.melds_opened[opened_melds_idx].tile_count = mm.tile_count;

				for(short j = 0; j < mm.tile_count; j++) {
					m_info_meld.melds_opened[opened_melds_idx].tiles[j] = mm.tiles[j];
				}
				CYakuUtilities.tile_sort(m_info_meld.melds_opened[opened_melds_idx].tiles, mm.tile_count);

				opened_melds_idx++;
			}
		}

		/// <summary>
		/// Fills m_info_tile from desc_c and tallies tile categories in m_info_anal. hand_tile_cont
		/// is the concealed hand with the draw tile put back, sorted. hand_tile_sub_cont is the
		/// same list less one copy of the draw tile. player_tile_cont adds the tiles of the stored
		/// melds. The method reads m_info_meld.melds_opened, so build_melds_opened has to run
		/// first.
		/// </summary>
		private void build_tiles(mj_yaku_jp_desc_s desc_c) {
			CUtil.LogDetail("build_tiles");

			m_info_tile.draw_tile = desc_c.draw_tile;

			m_info_tile.hand_tile_cont.Clear();
			CUtil.AddToList (desc_c.hand_tile_cont_subtract_draw_tile, m_info_tile.hand_tile_cont);

			if(desc_c.draw_tile != GlobalDefines.MJ_TILE_TYPE.MJTT_NONE) {
				m_info_tile.hand_tile_cont.Add(desc_c.draw_tile);
			}

			m_info_tile.hand_tile_cont.Sort();

			m_info_tile.hand_tile_sub_cont.Clear();
			m_info_tile.hand_tile_sub_cont.AddRange(m_info_tile.hand_tile_cont);

			if(desc_c.draw_tile != GlobalDefines.MJ_TILE_TYPE.MJTT_NONE) {
				// List.Remove drops only the first equal element, so a hand list of 2,3,3,3 with a
				// drawn 3 becomes 2,3,3.
				m_info_tile.hand_tile_sub_cont.Remove(desc_c.draw_tile);
			}

			m_info_tile.player_tile_cont.Clear();
			m_info_tile.player_tile_cont.AddRange(m_info_tile.hand_tile_cont);

			foreach (GlobalDefines.mj_melds_type_s mm in m_info_meld.melds_opened) {
				if(mm.meld_type == 0) {
					continue;
				}
				for(int i = 0; i < mm.tile_count; i++) {
					if(mm.tiles[i] != 0) {
						m_info_tile.player_tile_cont.Add((GlobalDefines.MJ_TILE_TYPE)(int)mm.tiles[i]);
					}
				}
			}

			m_info_tile.player_tile_cont.Sort();

			// ArrayList.Clone makes shallow copies, so later adds or removes on desc_c's lists do
			// not change these.
			m_info_tile.discarded_tile_cont = (desc_c.discarded_tile_cont.Clone() as System.Collections.ArrayList);
			m_info_tile.opened_tile_cont = (desc_c.opened_tile_cont.Clone() as System.Collections.ArrayList);


			m_info_anal.crks_count = m_info_anal.dots_count = m_info_anal.bams_count = 0;
			m_info_anal.term_count = m_info_anal.char_count = m_info_anal.ends_count = 0;

			// The suit tests form an else-if chain, so a tile adds to at most one of crks, dots or
			// bams. The three flag tests are independent, so one tile can count as terminal,
			// character and end tile at once.
			foreach (GlobalDefines.MJ_TILE_TYPE cc in m_info_tile.player_tile_cont) {
				if((GlobalDefines.MJGetTileAttr(cc) & (int)GlobalDefines.MJ_TILE_ATTR.MJTA_CRK) != 0) {
					m_info_anal.crks_count++;
				}else if((GlobalDefines.MJGetTileAttr(cc) & (int)GlobalDefines.MJ_TILE_ATTR.MJTA_DOT) != 0) {
					m_info_anal.dots_count++;
				}else if((GlobalDefines.MJGetTileAttr(cc) & (int)GlobalDefines.MJ_TILE_ATTR.MJTA_BAM) != 0) {
					m_info_anal.bams_count++;
				}
				if((GlobalDefines.MJGetTileFlag(cc) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_TEMINAL) != 0) {
					m_info_anal.term_count++;
				}
				if((GlobalDefines.MJGetTileFlag(cc) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_CHARACTOR) != 0) {
					m_info_anal.char_count++;
				}
				if((GlobalDefines.MJGetTileFlag(cc) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_ENDTILE) != 0) {
					m_info_anal.ends_count++;
				}
			}
		}

		/// <summary>
		/// Replaces m_info_yaku.yaku_sub_cont with every reading of sorted_tile_cont. A
		/// thirteen-orphans or nine-gates reading ends the search. Seven pairs is kept alongside
		/// normal readings, since the same tiles can also form a pair plus melds. check_tenpai
		/// skips nine gates and asks build_melds_closed for a single reading per pair.
		/// </summary>
		private void check_composition(GlobalDefines.MJ_TILE_TYPE[] sorted_tile_cont, bool check_tenpai) {
			CUtil.LogDetail("check_composition 1");
			m_info_yaku.yaku_sub_cont.Clear();

			m_info_tile.head_tiles[0] = m_info_tile.head_tiles[1] = GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;

			// Only sizes of the form 3n+2 (14, 11, 8, 5, 2) are read; any other size leaves no
			// reading.
			if(sorted_tile_cont.Length % 3 != 2) {
				return;
			}

			if(CYakuUtilities.check_kokushimusoo(sorted_tile_cont, m_info_tile.draw_tile, m_info_anal.menzen) != 0) {
				CYaku.mj_yaku_sub_jp_c sub = new CYaku.mj_yaku_sub_jp_c(this);

				sub.m_composition = MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_KOKUSHIMUSOO;

				m_info_yaku.yaku_sub_cont.Add(sub);

				return;
			}

			// For a closed-kan check only thirteen orphans is considered.
			if(m_info_game.check == MJ_YAKU_CHECK.MJY_CHECK_KAN_CLOSE) {
				return;
			}

			if(check_tenpai == false && CYakuUtilities.check_chuurenpootoo(sorted_tile_cont, m_info_tile.draw_tile, m_info_anal.menzen) != 0) {
				CYaku.mj_yaku_sub_jp_c sub = new CYaku.mj_yaku_sub_jp_c(this);

				sub.m_composition = MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_CHUURENPOOTOO;

				m_info_yaku.yaku_sub_cont.Add(sub);

				return;
			}

			if(CYakuUtilities.check_chitoitsu(sorted_tile_cont, m_info_anal.menzen) != 0) {
				CYaku.mj_yaku_sub_jp_c sub = new CYaku.mj_yaku_sub_jp_c(this);

				sub.m_composition = MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_CHITOITSU;

				m_info_yaku.yaku_sub_cont.Add(sub);
			}

			// The buffer at index (n-2)/3 holds the tiles left after taking out the pair; for 14
			// tiles that is index 4, with 12 tiles written. It is overwritten for each candidate
			// pair.
			int conts_idx = (sorted_tile_cont.Length - 2) / 3;
			var src_tiles = temp_conts_for_check_comp[conts_idx];
			// Each position where two adjacent tiles are equal is tried as the pair (head).
			for(int i = 0; i < sorted_tile_cont.Length-1; i++) {
				if(CYakuUtilities.is_equality(sorted_tile_cont[i], sorted_tile_cont[i+1]) == false) {
					continue;
				}

				for(int j = 0; j < i; j++) {
					src_tiles[j] = sorted_tile_cont[j];
				}
				for(int j = i+2; j < sorted_tile_cont.Length; j++) {
					src_tiles[j-2] = sorted_tile_cont[j];
				}

				temp_meld_cont_for_check_comp.Clear();
				this.build_melds_closed(src_tiles, temp_meld_cont_for_check_comp, check_tenpai);

				foreach (CYaku.mj_yaku_sub_jp_c.mj_info_meld_s mil_s in temp_meld_cont_for_check_comp) {
					CYaku.mj_yaku_sub_jp_c sub = new CYaku.mj_yaku_sub_jp_c(this);

					sub.m_info_meld = new CYaku.mj_yaku_sub_jp_c.mj_info_meld_s(mil_s);
					sub.m_composition = MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_NORMAL;

					sub.set_head_tiles(sorted_tile_cont[i]);

					m_info_yaku.yaku_sub_cont.Add(sub);
				}
				// This step plus the loop's own step moves past both pair tiles. In 1,1,1 the pair
				// is tried once, at index 0, and the next comparison is tile 2 with tile 3.
				i++;
			}
			CUtil.LogDetail("check_composition 1 end (m_info_yaku:"+m_info_yaku.yaku_cont.Count+", "+m_info_yaku.yaku_sub_cont.Count);
		}

		/// <summary>
		/// Counts readings of a candidate hand and returns the kind found. Seven pairs adds one to
		/// tenpai_num and still lets normal readings count. Nine gates or thirteen orphans add one
		/// and return at once. Each pair then adds the number of closed-meld readings of the rest,
		/// so one call can raise tenpai_num by more than one. NORMAL replaces a seven-pairs result
		/// once any such reading exists.
		/// </summary>
		private MJ_YAKU_COMPOISITION_TYPE check_composition(GlobalDefines.MJ_TILE_TYPE[] sorted_tile_cont_c, ref int tenpai_num) {
			if(sorted_tile_cont_c.Length % 3 != 2) {
				return MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_NONE;
			}

			MJ_YAKU_COMPOISITION_TYPE ret = MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_NONE;

			if(CYakuUtilities.check_chitoitsu(sorted_tile_cont_c, m_info_anal.menzen) != 0) {
				tenpai_num++;

				ret = MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_CHITOITSU;
			}else if(CYakuUtilities.check_chuurenpootoo(sorted_tile_cont_c, m_info_tile.draw_tile, m_info_anal.menzen) != 0) {
				tenpai_num++;

				ret = MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_CHUURENPOOTOO;

				return ret;
			}else if(CYakuUtilities.check_kokushimusoo(sorted_tile_cont_c, m_info_tile.draw_tile, m_info_anal.menzen) != 0) {
				tenpai_num++;

				ret = MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_KOKUSHIMUSOO;

				return ret;
			}

			int conts_idx = (sorted_tile_cont_c.Length - 2) / 3;
			// A hand larger than the prepared buffers returns NONE with a warning; any seven-pairs
			// increment already made to tenpai_num stays.
			if(temp_conts_for_check_comp.Count <= conts_idx) {
				CUtil.LogWarning("invalid size : "+sorted_tile_cont_c.Length);
				return MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_NONE;
			}
			var src_tiles = temp_conts_for_check_comp[conts_idx];
			for(int i = 0; i < sorted_tile_cont_c.Length-1; i++) {
				if(CYakuUtilities.is_equality(sorted_tile_cont_c[i], sorted_tile_cont_c[i+1])) {
					for(int j = 0; j < i; j++) {
						src_tiles[j] = sorted_tile_cont_c[j];
					}
					for(int j = i+2; j < sorted_tile_cont_c.Length; j++) {
						src_tiles[j-2] = sorted_tile_cont_c[j];
					}

					temp_meld_cont_for_check_comp.Clear();
					this.build_melds_closed(src_tiles, temp_meld_cont_for_check_comp, false);

					if(temp_meld_cont_for_check_comp.Count > 0) {
						tenpai_num += temp_meld_cont_for_check_comp.Count;

						ret = MJ_YAKU_COMPOISITION_TYPE.MJY_COMPOSITION_NORMAL;
					}

					i++;
				}
			}

			return ret;
		}

		/// <summary>
		/// Counts dora, then scores the hand. An exhaustive draw checks only the all-end-tiles
		/// discard case. Win and kan checks score each sub-evaluator from check_composition and
		/// keep the best one in m_info_yaku.yaku_cont, m_info_meld and m_result.
		/// </summary>
		private void build_yaku() {
			CUtil.LogDetail ("build_yaku");

			m_info_dora = new mj_info_dora_s();

			GlobalDefines.MJ_TILE_TYPE dora_tile;
			foreach (GlobalDefines.MJ_TILE_TYPE ct in m_info_tile.player_tile_cont) {
				for(int i = 0; i < m_info_game.dora_tile_cont.Count; i++) {
					dora_tile = m_info_game.dora_tile_cont[i];
					// g_dora_attrs maps an indicator to the attribute of the tile it makes dora. A
					// held tile matching several indicators counts once for each match.
					if(GlobalDefines.MJGetTileAttr(ct) == GlobalDefines.g_dora_attrs[(int)dora_tile]) {
						switch(m_info_anal.riichi) {
						case MJ_YAKU_RIICHI.MJY_RIICHI_NONE: {
							if(i == 0) {
								m_info_dora.dora_count++;
							}else{
								m_info_dora.kandora_count++;
							}
							break;
						}
						// With riichi, index 0 and index Count/2 count as dora and the rest as kan
						// dora, and indexes from Count/2 up also count as ura dora. With 4
						// indicators: 0 is dora; 1 is kan dora; 2 is dora and ura; 3 is kan dora
						// and ura. Without riichi every index past 0 counts as kan dora.
						default: {
							if(i == 0) {
								m_info_dora.dora_count++;
							}else if(i == m_info_game.dora_tile_cont.Count / 2) {
								m_info_dora.dora_count++;
							}else{
								m_info_dora.kandora_count++;
							}

							if(i >= m_info_game.dora_tile_cont.Count / 2) {
								m_info_dora.uradora_count++;
							}
							break;
						}
						}

						m_info_dora.total_dora_count++;
					}
				}

				// Red tiles add to reddora_count and total_dora_count on top of any indicator
				// match.
				if((GlobalDefines.MJGetTileFlag(ct) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_RED) != 0) {
					m_info_dora.reddora_count++;
					m_info_dora.total_dora_count++;
				}
			}


			m_info_yaku.yaku_cont.Clear();

			// ready starts at 1, and the loops below only OR bits into it.
			m_info_anal.ready = 1;

			m_result = new CYaku.mj_yaku_result_jp_c();

			switch(m_info_game.check) {
			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_RYUUKOUKU:
				// Needs no tiles left and every discard flagged as an end tile. An empty discard
				// list passes, because the loop never clears all_end_tiles.
				if(m_info_game.remain_tiles == 0) {
					bool all_end_tiles = true;
					foreach (GlobalDefines.MJ_TILE_TYPE dt in m_info_tile.discarded_tile_cont) {
						if((GlobalDefines.MJGetTileFlag(dt) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_ENDTILE) == 0) {
							all_end_tiles = false;
							break;
						}
					}

					if(all_end_tiles == true) {
						m_info_yaku.yaku_cont.Add(MJ_YAKU_TYPE.MJYT_JP_NAGASHIMANKAN);

						m_result.calculate_fan(m_result.get_game_result(), m_info_yaku.yaku_cont, m_info_anal.menzen, m_info_dora.total_dora_count, m_info_game.option_rule);
						m_result.calculate_point(m_result.get_game_result(), m_info_game.round_wind, m_info_game.position_wind, m_info_tile.draw_tile, m_info_tile.head_tiles, m_info_meld.melds_merged, m_info_anal.menzen, m_info_game.check, 1, m_info_game.option_rule);
						m_result.calculate_grade(m_info_game.check, m_info_game.position_wind);
					}
				}
				break;
			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_DRAWED:
			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_DISCARDED:
			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_DRAWED:
			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_LATE:
			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_CLOSE:
				foreach (CYaku.mj_yaku_sub_jp_c yks in m_info_yaku.yaku_sub_cont) {
					yks.build_melds_opened();
					yks.build_melds_merged();
					yks.check_ready();

					yks.build_yaku();
					yks.calc_result();

					CUtil.LogDetail("build_yaku m_ready:"+yks.m_ready+" m_yaku_cont:"+yks.m_yaku_cont.Count + " m_result:"+yks.m_result.get_game_result().fan_sum);

					CYaku.yaku_jp_game_result_s gr = yks.get_result().get_game_result();

					// Readings with no fan are dropped, and lower fan loses. On equal fan, at
					// MJY_GRT_BAIMAN_X3 and above the reading with more fan_cont entries wins;
					// below it, the higher total_ceiling_point wins. An exact tie replaces the
					// kept result, so the later reading wins.
					if(gr.fan_sum == 0) {
						continue;
					}else if (gr.fan_sum < m_result.get_game_result().fan_sum){
						continue;
					}else if (gr.fan_sum == m_result.get_game_result().fan_sum) {
						if(CYakuUtilities.calc_game_result_type(gr.fan_sum, gr.point.total_ceiling_point) >= CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_BAIMAN_X3) {
							if(gr.fan_cont.Count < m_result.get_game_result().fan_cont.Count) {
								continue;
							}
						}else{
							if(gr.point.total_ceiling_point < m_result.get_game_result().point.total_ceiling_point) {
								continue;
							}
						}
					}

					// The accepted reading's yaku list, meld info and result become the hand's.
					// ready collects m_ready from every reading accepted along the way, including
					// ones later replaced.
					m_info_yaku.yaku_cont = new List<MJ_YAKU_TYPE>(yks.get_yaku_cont());
					m_info_meld = new CYaku.mj_yaku_sub_jp_c.mj_info_meld_s(yks.get_info_meld());

					m_result = new CYaku.mj_yaku_result_jp_c(yks.get_result());

					m_info_anal.ready |= yks.m_ready;
				}
				break;
			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_NONE:
			default:
				// Applies the same scoring and selection as the win checks to MJY_CHECK_NONE and
				// to any unlisted check value.
				foreach (CYaku.mj_yaku_sub_jp_c yks in m_info_yaku.yaku_sub_cont) {
					yks.build_melds_opened();
					yks.build_melds_merged();
					yks.check_ready();

					yks.build_yaku();
					yks.calc_result();

					CUtil.LogDetail("build_yaku m_ready:"+yks.m_ready+" m_yaku_cont:"+yks.m_yaku_cont.Count + " m_result:"+yks.m_result.get_game_result().fan_sum);

					CYaku.yaku_jp_game_result_s result_s = yks.get_result().get_game_result();

					if(result_s.fan_sum == 0) {
						continue;
					}else if (result_s.fan_sum < m_result.get_game_result().fan_sum){
						continue;
					}else if (result_s.fan_sum == m_result.get_game_result().fan_sum) {
						if(CYakuUtilities.calc_game_result_type(result_s.fan_sum, result_s.point.total_ceiling_point) >= CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_BAIMAN_X3) {
							if(result_s.fan_cont.Count < m_result.get_game_result().fan_cont.Count) {
								continue;
							}
						}else{
							if(result_s.point.total_ceiling_point < m_result.get_game_result().point.total_ceiling_point) {
								continue;
							}
						}
					}

					m_info_yaku.yaku_cont = new List<MJ_YAKU_TYPE>(yks.get_yaku_cont());
					m_info_meld = new CYaku.mj_yaku_sub_jp_c.mj_info_meld_s(yks.get_info_meld());

					m_result = new CYaku.mj_yaku_result_jp_c(yks.get_result());

					m_info_anal.ready |= yks.m_ready;
				}
				break;
			}
		}
	}
	#endregion // CYaku.mj_yaku_jp_c
}
