/*
 * Works out the waiting tiles of a hand and reports whether completing it with any of them gives a
 * yaku that passes a per-yaku filter. check_normal_tenpai fills the caller's waiting list through
 * check_tenpai. For each waiting tile it then builds a fresh mj_yaku_jp_c from the shared
 * m_info_game and m_info_anal state, scores the completed hand with check_yaku_info, and walks the
 * resulting yaku list. Some yaku count outright; others count only when the winning tile, the full
 * set of waits or the melds the evaluator found meet extra conditions. The other nested classes
 * are plain holders for game, tile, analysis, declaration, yaku and dora state.
 */
using System.Collections;
using System.Collections.Generic;

public partial class CYaku
{
	public partial class mj_yaku_jp_c
	{
		/// <summary>
		/// Returns true as soon as one waiting tile and one of its yaku pass the filter, so the
		/// result is true exactly when some such pair exists, whatever order the lists come in.
		/// sorted_tile_cont is used as the hand without the winning tile. waiting_tile_cont is an
		/// output: its earlier contents are dropped, and what check_tenpai adds stays in it on
		/// return, even when the result is false.
		/// </summary>
		public bool check_normal_tenpai(
			List<GlobalDefines.MJ_TILE_TYPE> sorted_tile_cont,
			List<GlobalDefines.MJ_TILE_TYPE> waiting_tile_cont,
			List<GlobalDefines.mj_melds_type_s> meld_type_cont,
			MJ_YAKU_RIICHI riichi,
			MJ_YAKU_CHECK check )
		{
			// Clearing first keeps waits from an earlier call out of the result and out of the
			// loop below.
			waiting_tile_cont.Clear();

			// The per-kind counts are built first because check_tenpai takes the resulting
			// kindFlag alongside the sorted tiles.
			CUtil.CMJTileKindCounter tile_kind_count = new CUtil.CMJTileKindCounter();
			tile_kind_count.KindCount( sorted_tile_cont );

			check_tenpai( sorted_tile_cont, waiting_tile_cont, tile_kind_count.kindFlag );

			// No waits means the hand is not one tile from completion, so no yaku evaluation is
			// done at all.
			if ( waiting_tile_cont.Count == 0 ) return false;

			foreach ( GlobalDefines.MJ_TILE_TYPE draw_tile in waiting_tile_cont )
			{
				// Each waiting tile is scored as if it had just completed the hand: the
				// description pairs the unchanged hand in hand_tile_cont_subtract_draw_tile with
				// draw_tile, and meld_type_cont is added as given.
				mj_yaku_jp_desc_s tenpai_param = new mj_yaku_jp_desc_s();
				tenpai_param.check = check;
				// The remaining tile count is passed on only for the MJY_CHECK_DRAWED mode; every
				// other check mode gets 0.
				tenpai_param.remain_tiles = ( check == MJ_YAKU_CHECK.MJY_CHECK_DRAWED ) ? m_info_game.remain_tiles : 0;
				tenpai_param.passed_ron = m_info_anal.passed_ron;
				tenpai_param.draw_tile = draw_tile;

				tenpai_param.hand_tile_cont_subtract_draw_tile.AddRange( sorted_tile_cont );

				tenpai_param.meld_cont.AddRange( meld_type_cont );
				tenpai_param.ippatsu = m_info_anal.ippatsu;

				// A new evaluator per waiting tile keeps results from one wait out of the next. It
				// is set up from m_info_game and the given riichi state before check_yaku_info
				// runs on the description.
				mj_yaku_jp_c yaku = new mj_yaku_jp_c();
				yaku.startup_game( m_info_game.option_rule );
				yaku.startup_jan( m_info_game.round_wind );
				yaku.startup_guk( m_info_game.repeat, m_info_game.position_wind );

				yaku.set_riichi( riichi );

				yaku.check_yaku_info( tenpai_param );

				// A case that ends in break only moves on to the next yaku of this wait, and yaku
				// types without a case fall to default. Once every yaku of a wait is rejected, the
				// next wait is tried.
				foreach ( MJ_YAKU_TYPE mj_yaku in yaku.get_info_yaku().yaku_cont )
				{
					switch ( mj_yaku )
					{
						// Pinfu and every other case that returns straight away is accepted for
						// any waiting tile, without looking at the wait.
						case MJ_YAKU_TYPE.MJYT_JP_PINFU:

							return true;

						case MJ_YAKU_TYPE.MJYT_JP_TANYAO:
							// Accepted only when no waiting tile at all has the bit with value 2
							// set in its tile flag. Example: with waits A and B, where only B's
							// flag has that bit, tanyao is rejected for both waits.
							bool is_tanyao = true;

							foreach ( GlobalDefines.MJ_TILE_TYPE tile in waiting_tile_cont )
							{
								if ( ( GlobalDefines.MJGetTileFlag( tile ) & 2 ) != 0 )
								{
									is_tanyao = false;
									break;
								}
							}

							if ( is_tanyao )
							{
								return true;
							}

							break;

						case MJ_YAKU_TYPE.MJYT_JP_IIPEEKOO:
							bool iipeekoo = false;
							// melds_closed is read at indices 0 to 3, so the evaluator's closed
							// meld array must hold at least four entries whenever iipeekoo is
							// reported.
							GlobalDefines.mj_melds_type_s[] melds_closed = yaku.m_info_meld.melds_closed;
							int melds_index = -1;
							// Finds the first neighbouring pair of closed melds, trying 0-1, then
							// 1-2, then 2-3, where both are runs whose first tiles share an
							// attribute. melds_index keeps the lower index of that pair; it stays
							// -1 when none matches, and the case then just breaks.
							if ( GlobalDefines.MJ_IS_RUNS( melds_closed[ 0 ].meld_type ) && 
								 GlobalDefines.MJ_IS_RUNS( melds_closed[ 1 ].meld_type ) && 
								 GlobalDefines.MJGetTileAttr( melds_closed[ 0 ].tiles[ 0 ] ) == GlobalDefines.MJGetTileAttr( melds_closed[ 1 ].tiles[ 0 ] ) )
							{
								melds_index = 0;
							}
							else if ( GlobalDefines.MJ_IS_RUNS( melds_closed[ 1 ].meld_type ) && 
									  GlobalDefines.MJ_IS_RUNS( melds_closed[ 2 ].meld_type ) && 
									  GlobalDefines.MJGetTileAttr( melds_closed[ 1 ].tiles[ 0 ] ) == GlobalDefines.MJGetTileAttr( melds_closed[ 2 ].tiles[ 0 ] ) )
							{
								melds_index = 1;
							}

							else if ( GlobalDefines.MJ_IS_RUNS( melds_closed[ 2 ].meld_type ) && 
									  GlobalDefines.MJ_IS_RUNS( melds_closed[ 3 ].meld_type ) && 
									  GlobalDefines.MJGetTileAttr( melds_closed[ 2 ].tiles[ 0 ] ) == GlobalDefines.MJGetTileAttr( melds_closed[ 3 ].tiles[ 0 ] ) )
							{
								melds_index = 2;
							}

							if ( melds_index != -1 )
							{
								// Only the lower meld of the matched pair is searched for the
								// winning tile's attribute.
								for ( short tile_index = 0; tile_index < melds_closed[ melds_index ].tile_count; tile_index++ )
								{
									if ( GlobalDefines.MJGetTileAttr( draw_tile ) == GlobalDefines.MJGetTileAttr( melds_closed[ melds_index ].tiles[ tile_index ] ) )
									{
										iipeekoo = true;
										break;
									}
								}

								if ( iipeekoo )
								{
									// If the winning tile lies in that meld, the yaku is accepted
									// for a single wait. With several waits, the hand must already
									// hold at least two tiles with the winning tile's attribute.
									// Example: two waits and one such tile in hand gives a count
									// of 1, so nothing is accepted.
									if ( waiting_tile_cont.Count == 1 )
									{
										return true;
									}
									else
									{
										int hand_tile_contnd = 0;
										foreach ( GlobalDefines.MJ_TILE_TYPE hand_tile in sorted_tile_cont )
										{
											if ( GlobalDefines.MJGetTileAttr( draw_tile ) == GlobalDefines.MJGetTileAttr( hand_tile ) )
											{
												hand_tile_contnd++;
											}
										}
										if ( 2 <= hand_tile_contnd )
										{
											return true;
										}
									}
								}
								else
								{
									// A winning tile outside that meld is accepted directly.
									return true;
								}
							}

							break;

						case MJ_YAKU_TYPE.MJYT_JP_RIICHI:

							return true;

						case MJ_YAKU_TYPE.MJYT_JP_MENZEN_TSUMO:

							return true;

						// yakuhai	
						case MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_HAKU:
							// Each honour yaku is accepted only when the winning tile is not that
							// yaku's own tile; when the wait is that tile, the case breaks and the
							// next yaku is tried. The JAN_ and plain variants of each wind share a
							// single test.
							if ( draw_tile != GlobalDefines.MJ_TILE_TYPE.MJTT_HAKU )
							{
								return true;
							}

							break;

						case MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_HATSU:
							if ( draw_tile != GlobalDefines.MJ_TILE_TYPE.MJTT_HATSU )
							{
								return true;
							}

							break;

						case MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_CHUN:
							if ( draw_tile != GlobalDefines.MJ_TILE_TYPE.MJTT_CHUN )
							{
								return true;
							}

							break;

						case MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_TON:
						case MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_TON:
							if ( draw_tile != GlobalDefines.MJ_TILE_TYPE.MJTT_TON )
							{
								return true;
							}

							break;

						case MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_NAN:
						case MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_NAN:
							if ( draw_tile != GlobalDefines.MJ_TILE_TYPE.MJTT_NAN )
							{
								return true;
							}

							break;

						case MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_SHA:
						case MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_SHA:
							if ( draw_tile != GlobalDefines.MJ_TILE_TYPE.MJTT_SHA )
							{
								return true;
							}

							break;

						case MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_PEI:
						case MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_PEI:
							if ( draw_tile != GlobalDefines.MJ_TILE_TYPE.MJTT_PEI )
							{
								return true;
							}
							break;

						case MJ_YAKU_TYPE.MJYT_JP_SANSHOKUDOUJUN:
							// Looks for three of the four merged melds that are runs whose first
							// tiles have MJTA_TYPE 16, 32 and 64 in meld order and the same
							// MJTA_SUIT.
							GlobalDefines.mj_melds_type_s[] melds_merged = yaku.get_info_meld().melds_merged;
							int run_indexmerged = -1;
							// The four branches try melds 0-1-2, 0-2-3, 0-1-3 and 1-2-3 in that
							// order. run_indexmerged is set to the one meld left out: 3, 1, 2 or
							// 0.
							if ( GlobalDefines.MJ_IS_RUNS( melds_merged[ 0 ].meld_type ) && 
								 GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged[ 0 ].tiles[ 0 ] ) ) == 16 &&
								 GlobalDefines.MJ_IS_RUNS( melds_merged[ 1 ].meld_type ) && 
								 GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged[ 1 ].tiles[ 0 ] ) ) == 32 &&
								 GlobalDefines.MJ_IS_RUNS( melds_merged[ 2 ].meld_type ) && 
								 GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged[ 2 ].tiles[ 0 ] ) ) == 64 &&
								 GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged[ 0 ].tiles[ 0 ] ) ) == GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged[ 1 ].tiles[ 0 ] ) ) &&
								 GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged[ 1 ].tiles[ 0 ] ) ) == GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged[ 2 ].tiles[ 0 ] ) ) )
							{
								run_indexmerged = 3;
							}
							else if ( GlobalDefines.MJ_IS_RUNS( melds_merged[ 0 ].meld_type ) && 
									  GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged[ 0 ].tiles[ 0 ] ) ) == 16 &&
									  GlobalDefines.MJ_IS_RUNS( melds_merged[ 2 ].meld_type ) && 
									  GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged[ 2 ].tiles[ 0 ] ) ) == 32 &&
									  GlobalDefines.MJ_IS_RUNS( melds_merged[ 3 ].meld_type ) && 
									  GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged[ 3 ].tiles[ 0 ] ) ) == 64 &&
									  GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged[ 0 ].tiles[ 0 ] ) ) == GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged[ 2 ].tiles[ 0 ] ) ) &&
									  GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged[ 2 ].tiles[ 0 ] ) ) == GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged[ 3 ].tiles[ 0 ] ) ) )
							{
								run_indexmerged = 1;
							}
							else if ( GlobalDefines.MJ_IS_RUNS( melds_merged[ 0 ].meld_type ) && 
									  GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged[ 0 ].tiles[ 0 ] ) ) == 16 &&
									  GlobalDefines.MJ_IS_RUNS( melds_merged[ 1 ].meld_type ) && 
									  GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged[ 1 ].tiles[ 0 ] ) ) == 32 &&
									  GlobalDefines.MJ_IS_RUNS( melds_merged[ 3 ].meld_type ) && 
									  GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged[ 3 ].tiles[ 0 ] ) ) == 64 &&
									  GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged[ 0 ].tiles[ 0 ] ) ) == GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged[ 1 ].tiles[ 0 ] ) ) &&
									  GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged[ 1 ].tiles[ 0 ] ) ) == GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged[ 3 ].tiles[ 0 ] ) ) )
							{
								run_indexmerged = 2;
							}
							else if ( GlobalDefines.MJ_IS_RUNS( melds_merged[ 1 ].meld_type ) && 
									  GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged[ 1 ].tiles[ 0 ] ) ) == 16 &&
									  GlobalDefines.MJ_IS_RUNS( melds_merged[ 2 ].meld_type ) && 
									  GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged[ 2 ].tiles[ 0 ] ) ) == 32 &&
									  GlobalDefines.MJ_IS_RUNS( melds_merged[ 3 ].meld_type ) && 
									  GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged[ 3 ].tiles[ 0 ] ) ) == 64 &&
									  GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged[ 1 ].tiles[ 0 ] ) ) == GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged[ 2 ].tiles[ 0 ] ) ) &&
									  GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged[ 2 ].tiles[ 0 ] ) ) == GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged[ 3 ].tiles[ 0 ] ) ) )
							{
								run_indexmerged = 0;
							}
							bool sanshokudoujun = false;
							// The winning tile's attribute is searched in every meld except
							// run_indexmerged; when no branch matched, that index is -1 and all
							// four melds are searched. The inner break ends only the current meld,
							// but the flag stays true once set.
							for ( int meldIndex = 0; meldIndex < 4; meldIndex++ )
							{
								if ( meldIndex == run_indexmerged )
								{
									continue;
								}
								GlobalDefines.mj_melds_type_s target_melds = melds_merged[ meldIndex ];
								for ( int tile_index = 0; tile_index < target_melds.tile_count; tile_index++ )
								{
									if ( GlobalDefines.MJGetTileAttr( draw_tile ) == GlobalDefines.MJGetTileAttr( target_melds.tiles[ tile_index ] ) )
									{
										sanshokudoujun = true;
										break;
									}
								}
							}
							// If a searched meld holds the winning tile, the yaku is accepted for
							// a single wait, or when the hand already holds two or more tiles of
							// that attribute. If none holds it, the yaku is accepted directly.
							if ( sanshokudoujun )
							{
								if ( waiting_tile_cont.Count == 1 )
								{
									return true;
								}
								else
								{
									int hand_tile_contnd = 0;
									foreach ( GlobalDefines.MJ_TILE_TYPE hand_tile in sorted_tile_cont )
									{
										if ( GlobalDefines.MJGetTileAttr( draw_tile ) == GlobalDefines.MJGetTileAttr( hand_tile ) )
										{
											hand_tile_contnd++;
										}
									}
									if ( 2 <= hand_tile_contnd )
									{
										return true;
									}
								}
							}
							else
							{
								return true;
							}
							break;

						case MJ_YAKU_TYPE.MJYT_JP_SANSHOKUDOUKOO:
							// Same search as the run case but over melds that pass MJ_IS_SQ. The
							// branch order 0-1-2, 0-1-3, 0-2-3, 1-2-3 leaves out index 3, 2, 1 or
							// 0.
							GlobalDefines.mj_melds_type_s[] melds_merged_sanshoku = yaku.get_info_meld().melds_merged;
							int run_indexmerged_sanshoku = -1;
							if ( GlobalDefines.MJ_IS_SQ( melds_merged_sanshoku[ 0 ].meld_type ) &&
								 GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 0 ].tiles[ 0 ] ) ) == 16 &&
								 GlobalDefines.MJ_IS_SQ( melds_merged_sanshoku[ 1 ].meld_type ) &&
								 GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 1 ].tiles[ 0 ] ) ) == 32 &&
								 GlobalDefines.MJ_IS_SQ( melds_merged_sanshoku[ 2 ].meld_type ) &&
								 GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 2 ].tiles[ 0 ] ) ) == 64 &&
								 GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 0 ].tiles[ 0 ] ) ) == GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 1 ].tiles[ 0 ] ) ) &&
								 GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 1 ].tiles[ 0 ] ) ) == GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 2 ].tiles[ 0 ] ) ) )
							{
								run_indexmerged_sanshoku = 3;
							}
							else if ( GlobalDefines.MJ_IS_SQ( melds_merged_sanshoku[ 0 ].meld_type ) &&
									  GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 0 ].tiles[ 0 ] ) ) == 16 &&
									  GlobalDefines.MJ_IS_SQ( melds_merged_sanshoku[ 1 ].meld_type ) &&
									  GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 1 ].tiles[ 0 ] ) ) == 32 &&
									  GlobalDefines.MJ_IS_SQ( melds_merged_sanshoku[ 3 ].meld_type ) &&
									  GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 3 ].tiles[ 0 ] ) ) == 64 &&
									  GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 0 ].tiles[ 0 ] ) ) == GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 1 ].tiles[ 0 ] ) ) &&
									  GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 1 ].tiles[ 0 ] ) ) == GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 3 ].tiles[ 0 ] ) ) )
							{
								run_indexmerged_sanshoku = 2;
							}
							else if ( GlobalDefines.MJ_IS_SQ( melds_merged_sanshoku[ 0 ].meld_type ) &&
									  GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 0 ].tiles[ 0 ] ) ) == 16 &&
									  GlobalDefines.MJ_IS_SQ( melds_merged_sanshoku[ 2 ].meld_type ) &&
									  GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 2 ].tiles[ 0 ] ) ) == 32 &&
									  GlobalDefines.MJ_IS_SQ( melds_merged_sanshoku[ 3 ].meld_type ) &&
									  GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 3 ].tiles[ 0 ] ) ) == 64 &&
									  GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 0 ].tiles[ 0 ] ) ) == GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 2 ].tiles[ 0 ] ) ) &&
									  GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 2 ].tiles[ 0 ] ) ) == GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 3 ].tiles[ 0 ] ) ) )
							{
								run_indexmerged_sanshoku = 1;
							}
							else if ( GlobalDefines.MJ_IS_SQ( melds_merged_sanshoku[ 1 ].meld_type ) &&
									  GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 1 ].tiles[ 0 ] ) ) == 16 &&
									  GlobalDefines.MJ_IS_SQ( melds_merged_sanshoku[ 2 ].meld_type ) &&
									  GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 2 ].tiles[ 0 ] ) ) == 32 &&
									  GlobalDefines.MJ_IS_SQ( melds_merged_sanshoku[ 3 ].meld_type ) &&
									  GlobalDefines.MJTA_TYPE( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 3 ].tiles[ 0 ] ) ) == 64 &&
									  GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 1 ].tiles[ 0 ] ) ) == GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 2 ].tiles[ 0 ] ) ) &&
									  GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 2 ].tiles[ 0 ] ) ) == GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( melds_merged_sanshoku[ 3 ].tiles[ 0 ] ) ) )
							{
								run_indexmerged_sanshoku = 0;
							}
							// Unlike the run case, nothing is accepted when no three melds match.
							if ( run_indexmerged_sanshoku != -1 )
							{
								bool sanshokudoukoku = false;
								// Stops at the first matching meld that holds the winning tile's
								// attribute. The yaku is accepted only when none of the three
								// holds it; otherwise the case breaks.
								for ( int meldIndex = 0; meldIndex < 4; meldIndex++ )
								{
									if ( meldIndex != run_indexmerged_sanshoku )
									{
										GlobalDefines.mj_melds_type_s target_melds = melds_merged_sanshoku[ meldIndex ];
										for ( short tile_index = 0; tile_index < target_melds.tile_count; tile_index++ )
										{
											if ( GlobalDefines.MJGetTileAttr( draw_tile ) == GlobalDefines.MJGetTileAttr( target_melds.tiles[ tile_index ] ) )
											{
												sanshokudoukoku = true;
												break;
											}
										}
									}
									if ( sanshokudoukoku )
									{
										break;
									}
								}
								if ( !sanshokudoukoku )
								{
									return true;
								}
							}
							break;

						case MJ_YAKU_TYPE.MJYT_JP_IKKITSUUKAN:
							int run_indexmerged_ikkitsuukan = -1;
							GlobalDefines.mj_melds_type_s[] melds_merged_ikkitsuukan = yaku.get_info_meld().melds_merged;
							// Three runs chain when each one's third tile attribute is one below
							// the next one's first. Example: if meld 0 ends at attribute a, meld 1
							// must start at a + 1 and end at some b, and the third run must start
							// at b + 1. The branches try 0-1-2, 0-1-3, 0-2-3 and 1-2-3, storing
							// the index left out.
							if ( GlobalDefines.MJ_IS_RUNS( melds_merged_ikkitsuukan[ 0 ].meld_type ) &&
								 GlobalDefines.MJ_IS_RUNS( melds_merged_ikkitsuukan[ 1 ].meld_type ) &&
								 GlobalDefines.MJ_IS_RUNS( melds_merged_ikkitsuukan[ 2 ].meld_type ) &&
								 GlobalDefines.MJGetTileAttr( melds_merged_ikkitsuukan[ 0 ].tiles[ 2 ] ) == GlobalDefines.MJGetTileAttr( melds_merged_ikkitsuukan[ 1 ].tiles[ 0 ] ) - 1 &&
								 GlobalDefines.MJGetTileAttr( melds_merged_ikkitsuukan[ 1 ].tiles[ 2 ] ) == GlobalDefines.MJGetTileAttr( melds_merged_ikkitsuukan[ 2 ].tiles[ 0 ] ) - 1 )
							{
								run_indexmerged_ikkitsuukan = 3;
							}
							else if ( GlobalDefines.MJ_IS_RUNS( melds_merged_ikkitsuukan[ 0 ].meld_type ) &&
									  GlobalDefines.MJ_IS_RUNS( melds_merged_ikkitsuukan[ 1 ].meld_type ) &&
									  GlobalDefines.MJ_IS_RUNS( melds_merged_ikkitsuukan[ 3 ].meld_type ) &&
									  GlobalDefines.MJGetTileAttr( melds_merged_ikkitsuukan[ 0 ].tiles[ 2 ] ) == GlobalDefines.MJGetTileAttr( melds_merged_ikkitsuukan[ 1 ].tiles[ 0 ] ) - 1 &&
									  GlobalDefines.MJGetTileAttr( melds_merged_ikkitsuukan[ 1 ].tiles[ 2 ] ) == GlobalDefines.MJGetTileAttr( melds_merged_ikkitsuukan[ 3 ].tiles[ 0 ] ) - 1 )
							{
								run_indexmerged_ikkitsuukan = 2;
							}
							else if ( GlobalDefines.MJ_IS_RUNS( melds_merged_ikkitsuukan[ 0 ].meld_type ) &&
									  GlobalDefines.MJ_IS_RUNS( melds_merged_ikkitsuukan[ 2 ].meld_type ) &&
									  GlobalDefines.MJ_IS_RUNS( melds_merged_ikkitsuukan[ 3 ].meld_type ) &&
									  GlobalDefines.MJGetTileAttr( melds_merged_ikkitsuukan[ 0 ].tiles[ 2 ] ) == GlobalDefines.MJGetTileAttr( melds_merged_ikkitsuukan[ 2 ].tiles[ 0 ] ) - 1 &&
									  GlobalDefines.MJGetTileAttr( melds_merged_ikkitsuukan[ 2 ].tiles[ 2 ] ) == GlobalDefines.MJGetTileAttr( melds_merged_ikkitsuukan[ 3 ].tiles[ 0 ] ) - 1 )
							{
								run_indexmerged_ikkitsuukan = 1;
							}
							else if ( GlobalDefines.MJ_IS_RUNS( melds_merged_ikkitsuukan[ 1 ].meld_type ) &&
									  GlobalDefines.MJ_IS_RUNS( melds_merged_ikkitsuukan[ 2 ].meld_type ) &&
									  GlobalDefines.MJ_IS_RUNS( melds_merged_ikkitsuukan[ 3 ].meld_type ) &&
									  GlobalDefines.MJGetTileAttr( melds_merged_ikkitsuukan[ 1 ].tiles[ 2 ] ) == GlobalDefines.MJGetTileAttr( melds_merged_ikkitsuukan[ 2 ].tiles[ 0 ] ) - 1 &&
									  GlobalDefines.MJGetTileAttr( melds_merged_ikkitsuukan[ 2 ].tiles[ 2 ] ) == GlobalDefines.MJGetTileAttr( melds_merged_ikkitsuukan[ 3 ].tiles[ 0 ] ) - 1 )
							{
								run_indexmerged_ikkitsuukan = 0;
							}
							// Accepted when the winning tile is in none of the chained runs. It is
							// also accepted when the tile is in the chain but the hand has only
							// one wait; with several waits and the tile inside the chain, the case
							// breaks.
							if ( run_indexmerged_ikkitsuukan != -1 )
							{
								bool ikkitsuukan = false;
								for ( int meldIndex = 0; meldIndex < 4; meldIndex++ )
								{
									if ( meldIndex != run_indexmerged_ikkitsuukan )
									{
										GlobalDefines.mj_melds_type_s target_melds = melds_merged_ikkitsuukan[ meldIndex ];
										for ( short tile_index = 0; tile_index < target_melds.tile_count; tile_index++ )
										{
											if ( GlobalDefines.MJGetTileAttr( draw_tile ) == GlobalDefines.MJGetTileAttr( target_melds.tiles[ tile_index ] ) )
											{
												ikkitsuukan = true;
												break;
											}
										}
									}
									if ( ikkitsuukan )
									{
										break;
									}
								}
								if ( !ikkitsuukan )
								{
									return true;
								}
								if ( waiting_tile_cont.Count == 1 )
								{
									return true;
								}
							}
							break;

						case MJ_YAKU_TYPE.MJYT_JP_TOITOIHOU:

							return true;

						case MJ_YAKU_TYPE.MJYT_JP_CHIITOITSU:

							return true;

						case MJ_YAKU_TYPE.MJYT_JP_CHANTA:
							// Accepted when every waiting tile has the flag bit with value 2 set,
							// the reverse of the tanyao test. A single wait is also accepted,
							// whatever its flag.
							bool chanta = true;

							foreach ( GlobalDefines.MJ_TILE_TYPE tile in waiting_tile_cont )
							{
								if ( ( GlobalDefines.MJGetTileFlag( tile ) & 2 ) == 0 )
								{
									chanta = false;
									break;
								}
							}

							if ( chanta )
							{
								return true;
							}

							if ( waiting_tile_cont.Count == 1 )
							{
								return true;
							}


							break;

						case MJ_YAKU_TYPE.MJYT_JP_HONROUTOU:
							// Same flag test as the chanta case, but without the single-wait
							// fallback.
							bool honrouto = true;

							foreach ( GlobalDefines.MJ_TILE_TYPE tile in waiting_tile_cont )
							{
								if ( ( GlobalDefines.MJGetTileFlag( tile ) & 2 ) == 0 )
								{
									honrouto = false;
									break;
								}
							}

							if ( honrouto )
							{
								return true;
							}

							break;

						case MJ_YAKU_TYPE.MJYT_JP_SANANKOU:

							return true;

						case MJ_YAKU_TYPE.MJYT_JP_SANKANTSU:
							// Sankantsu is never accepted here; the loop moves straight on to the
							// next yaku.
							break;

						case MJ_YAKU_TYPE.MJYT_JP_SHOUSANGEN:
							// When the winning tile is MJTT_HAKU, MJTT_HATSU or MJTT_CHUN, every
							// wait must be one of those three tiles; any other winning tile is
							// accepted directly.
							if ( draw_tile == GlobalDefines.MJ_TILE_TYPE.MJTT_HAKU || draw_tile == GlobalDefines.MJ_TILE_TYPE.MJTT_HATSU || draw_tile == GlobalDefines.MJ_TILE_TYPE.MJTT_CHUN )
							{
								bool shousangen = true;

								foreach ( GlobalDefines.MJ_TILE_TYPE tile in waiting_tile_cont )
								{
									if ( tile != GlobalDefines.MJ_TILE_TYPE.MJTT_HAKU && tile != GlobalDefines.MJ_TILE_TYPE.MJTT_HATSU && tile != GlobalDefines.MJ_TILE_TYPE.MJTT_CHUN )
									{
										shousangen = false;
										break;
									}
								}

								if ( shousangen )
								{
									return true;
								}
							}
							else
							{
								return true;
							}
							break;

						case MJ_YAKU_TYPE.MJYT_JP_DOUBLE_RIICHI:
							return true;

						case MJ_YAKU_TYPE.MJYT_JP_JUNCHANTA:
							// Accepted only when the hand has exactly one waiting tile.
							if ( waiting_tile_cont.Count == 1 )
							{
								return true;
							}

							break;

						case MJ_YAKU_TYPE.MJYT_JP_HONIISOO:

							return true;

						case MJ_YAKU_TYPE.MJYT_JP_RYANPEIKOU:
							// Accepted only when the winning tile shares its attribute with the
							// first entry of the evaluator's head_tiles.
							if ( GlobalDefines.MJGetTileAttr( draw_tile ) == GlobalDefines.MJGetTileAttr( yaku.m_info_tile.head_tiles[ 0 ] ) )
							{
								return true;
							}

							break;

						case MJ_YAKU_TYPE.MJYT_JP_CHINIISOO:

							return true;

						case MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO:
						case MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO_X2:

							return true;

						case MJ_YAKU_TYPE.MJYT_JP_RYUUIISOU:

							return true;

						case MJ_YAKU_TYPE.MJYT_JP_SUUANKOU_X2:

							return true;

						case MJ_YAKU_TYPE.MJYT_JP_SUUKANTSU:

							return true;

						case MJ_YAKU_TYPE.MJYT_JP_CHINROUTOU:
							bool chinrotou = true;

							foreach ( GlobalDefines.MJ_TILE_TYPE tile in waiting_tile_cont )
							{
								// Every waiting tile must have MJTA_SUIT equal to 1 or 9; one wait
								// with any other value rejects the yaku for this winning tile.
								if ( GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( tile ) ) != 1 && GlobalDefines.MJTA_SUIT( GlobalDefines.MJGetTileAttr( tile ) ) != 9 )
								{
									chinrotou = false;
									break;
								}
							}

							if ( chinrotou )
							{
								return true;
							}

							break;

						case MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU:
						case MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU_X2:

							return true;

						case MJ_YAKU_TYPE.MJYT_JP_DAISANGEN:
							bool daisangen = true;

							// Accepted only when none of the waits is MJTT_HAKU, MJTT_HATSU or
							// MJTT_CHUN. This looks at every wait, not just the winning tile as
							// the single honour cases do.
							foreach ( GlobalDefines.MJ_TILE_TYPE tile in waiting_tile_cont )
							{
								if ( tile == GlobalDefines.MJ_TILE_TYPE.MJTT_HAKU || tile == GlobalDefines.MJ_TILE_TYPE.MJTT_HATSU || tile == GlobalDefines.MJ_TILE_TYPE.MJTT_CHUN )
								{
									daisangen = false;
									break;
								}
							}

							if ( daisangen )
							{
								return true;
							}

							break;

						case MJ_YAKU_TYPE.MJYT_JP_SHOUSUUSHI:
							// Mirrors the shousangen case using the four tiles MJTT_TON, MJTT_NAN,
							// MJTT_SHA and MJTT_PEI.
							if ( draw_tile == GlobalDefines.MJ_TILE_TYPE.MJTT_TON || draw_tile == GlobalDefines.MJ_TILE_TYPE.MJTT_NAN || draw_tile == GlobalDefines.MJ_TILE_TYPE.MJTT_SHA || draw_tile == GlobalDefines.MJ_TILE_TYPE.MJTT_PEI )
							{
								bool shousuushi = true;

								foreach ( GlobalDefines.MJ_TILE_TYPE tile in waiting_tile_cont )
								{
									if ( tile != GlobalDefines.MJ_TILE_TYPE.MJTT_TON && tile != GlobalDefines.MJ_TILE_TYPE.MJTT_NAN && tile != GlobalDefines.MJ_TILE_TYPE.MJTT_SHA && tile != GlobalDefines.MJ_TILE_TYPE.MJTT_PEI )
									{
										shousuushi = false;
										break;
									}
								}

								if ( shousuushi )
								{
									return true;
								}
							}
							else
							{
								return true;
							}
							break;

						case MJ_YAKU_TYPE.MJYT_JP_TSUIISOU:

							return true;

						case MJ_YAKU_TYPE.MJYT_JP_DAISHARIN:

							return true;

						case MJ_YAKU_TYPE.MJYT_JP_DAISUUSHI:
							// Accepted only when the winning tile is none of those four tiles.
							if ( draw_tile != GlobalDefines.MJ_TILE_TYPE.MJTT_TON && draw_tile != GlobalDefines.MJ_TILE_TYPE.MJTT_NAN && draw_tile  != GlobalDefines.MJ_TILE_TYPE.MJTT_SHA && draw_tile != GlobalDefines.MJ_TILE_TYPE.MJTT_PEI )
							{
								return true;
							}
							break;

						default:
							break;
					}
				}
			}

			// Reached when no waiting tile produced an accepted yaku; waiting_tile_cont still
			// holds the waits check_tenpai found.
			return false;
		}

		/// <summary>
		/// Game-wide settings. check_normal_tenpai reads option_rule, round_wind, repeat and
		/// position_wind to set up each evaluator, and remain_tiles for drawn-tile checks.
		/// </summary>
		public class mj_info_game_s
		{
			public MJ_YAKU_CHECK check;

			/// <summary>
			/// Both winds start as MJW_NONE, so an evaluator set up before they are assigned
			/// receives MJW_NONE.
			/// </summary>
			public GlobalDefines.MJ_WIND round_wind = GlobalDefines.MJ_WIND.MJW_NONE;
			public GlobalDefines.MJ_WIND position_wind = GlobalDefines.MJ_WIND.MJW_NONE;

			public int remain_tiles;  //未ツモ数
			public int all_kan_count; //4人合わせた槓数
			public int repeat;          //積み棒

			/// <summary>
			/// Built with the argument 0 when the holder is created, so a new instance has a rule
			/// set ready without further setup.
			/// </summary>
			public COptionRule.mj_option_rule_jp_desc_s option_rule = new COptionRule.mj_option_rule_jp_desc_s(0);

			public List<GlobalDefines.MJ_TILE_TYPE> dora_tile_cont = new List<GlobalDefines.MJ_TILE_TYPE>();

			public mj_info_game_s()
			{}
		}

		/// <summary>
		/// Tile state of one hand; the evaluator's head_tiles are read by the ryanpeikou case
		/// above.
		/// </summary>
		public class mj_info_tile_s
		{
			public GlobalDefines.MJ_TILE_TYPE draw_tile;  //ツモった牌

			/// <summary>
			/// Holds exactly two entries, and the constructor sets both to MJTT_UNKNOWN.
			/// </summary>
			public GlobalDefines.MJ_TILE_TYPE[] head_tiles = new GlobalDefines.MJ_TILE_TYPE[ 2 ];
			public List<GlobalDefines.MJ_TILE_TYPE> hand_tile_sub_cont = new List<GlobalDefines.MJ_TILE_TYPE>();  //ツモる前の牌

			public List<GlobalDefines.MJ_TILE_TYPE> hand_tile_cont = new List<GlobalDefines.MJ_TILE_TYPE>();  //ツモった後の牌

			public List<GlobalDefines.MJ_TILE_TYPE> player_tile_cont = new List<GlobalDefines.MJ_TILE_TYPE>();

			public ArrayList discarded_tile_cont = new ArrayList();  //捨て牌
			public ArrayList opened_tile_cont = new ArrayList();

			public mj_info_tile_s()
			{
				// head_tilesにMJ_TILE_UNKNOWNを設定する
				for ( int i = 0; i < 2; i++ )
				{
					head_tiles[ i ] = GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
				}

				// These capacities only preallocate storage; List and ArrayList grow past them
				// when more elements are added.
				hand_tile_sub_cont.Capacity = 13;
				hand_tile_cont.Capacity = 14;
				player_tile_cont.Capacity = 18;
				discarded_tile_cont.Capacity = 34;
				opened_tile_cont.Capacity = 136;
			}
		}

		/// <summary>
		/// Analysis state; check_normal_tenpai copies ippatsu and passed_ron from it into every
		/// tenpai description it builds.
		/// </summary>
		public class mj_info_anal_s
		{
			/// <summary>
			/// ready starts at 1, while every other field starts at its type's default of 0, false
			/// or the enum's zero value.
			/// </summary>
			public int ready = 1;
			public int crks_count;
			public int dots_count;
			public int bams_count;
			public int term_count;
			public int char_count;
			public int ends_count;

			public bool menzen;
			public bool ippatsu;
			public bool passed_ron;

			public MJ_YAKU_RIICHI riichi;
		}

		/// <summary>
		/// The ArrayList fields are untyped, so their element types depend on whatever code adds to
		/// them. tenpai_cont and riichi_tenpai use player_tenpai_s, and riichi_tenpai is created up
		/// front.
		/// </summary>
		public class mj_info_declare_s
		{
			public bool checked_yakuman_tenpai;
			public bool yakuman_tenpai;

			public ArrayList chi_cont = new ArrayList();
			public ArrayList pon_cont = new ArrayList();
			public ArrayList kan_cont = new ArrayList();
			public ArrayList thumo_cont = new ArrayList();

			public ArrayList ron_cont = new ArrayList();

			public ArrayList riichi_cont = new ArrayList();

			public List<player_tenpai_s> tenpai_cont = new List<player_tenpai_s>();
			public player_tenpai_s riichi_tenpai = new player_tenpai_s();
		}

		/// <summary>
		/// check_normal_tenpai walks yaku_cont from get_info_yaku() in list order, accepting on the
		/// first yaku that passes.
		/// </summary>
		public class mj_info_yaku_s
		{
			public List<MJ_YAKU_TYPE> yaku_cont = new List<MJ_YAKU_TYPE>();  //できた役
			/// <summary>
			/// Each entry is an mj_yaku_sub_jp_c, which carries an m_composition value.
			/// </summary>
			public List<mj_yaku_sub_jp_c> yaku_sub_cont = new List<mj_yaku_sub_jp_c>();
		}

		/// <summary>
		/// Plain counters that all start at 0; total_dora_count is its own field and is not
		/// computed from the others in this class.
		/// </summary>
		public class mj_info_dora_s
		{
			public int total_dora_count;  //計ドラ
			public int dora_count;  //ドラ
			public int kandora_count;
			public int reddora_count;
			public int uradora_count;
		}
;
	}

	public partial class mj_yaku_sub_jp_c
	{
		/// <summary>
		/// Read through the yaku_sub_cont list in mj_info_yaku_s.
		/// </summary>
		public MJ_YAKU_COMPOISITION_TYPE m_composition;
	}
};
