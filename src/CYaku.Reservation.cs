/*
 * Works out which calls (chi, pon, open kan, late kan) the hand can make from the hand tiles, the
 * visible tiles and the opened melds. It keeps a chosen subset as reservations and later matches
 * those reservations against the declarations actually offered. open_reservation fills
 * m_declarable_cont through build_declarable_cont, which also flags the candidates equal to a
 * saved reservation. close_reservation copies the chosen flags back and saves the checked entries
 * into m_reservation_cont, and update_reservation_cont drops reservations that no longer fit
 * changed tiles. build_matched_cont then turns reservations into concrete matches for a draw tile,
 * while mj_yaku_sub_jp_c gets its result calculation and meld bookkeeping here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class CYaku {


	/// <summary>
	/// One candidate or reserved call: the meld kind, the tile that must come from outside the
	/// hand, up to four tiles of the finished meld in slot order, how many slots are used, and
	/// whether it is selected.
	/// </summary>
	public class mj_declare_reservation_s
	{
		public mj_declare_reservation_s()
		{
		}

		/// <summary>
		/// Gives the clone its own tiles array, so the scratch objects reused by
		/// build_declarable_cont and build_matched_cont can be stored without later writes leaking
		/// into stored entries.
		/// </summary>
		public CYaku.mj_declare_reservation_s Clone()
		{
			CYaku.mj_declare_reservation_s clone = new CYaku.mj_declare_reservation_s();
			clone.meld_type = this.meld_type;
			clone.needed_tile = this.needed_tile;
			clone.tiles = (GlobalDefines.MJ_TILE_TYPE[])this.tiles.Clone();
			clone.tile_count = this.tile_count;
			clone.check_on = this.check_on;
			return clone;
		}

		public GlobalDefines.MJ_MELD_TYPE meld_type;

		public GlobalDefines.MJ_TILE_TYPE needed_tile;

		/// <summary>
		/// Always four slots; three-tile melds put MJTT_UNKNOWN in the last slot, and all matching
		/// code compares all four slots by tile attribute.
		/// </summary>
		public GlobalDefines.MJ_TILE_TYPE[] tiles = new GlobalDefines.MJ_TILE_TYPE[4];

		public int tile_count;

		/// <summary>
		/// Selection flag: set by build_declarable_cont when a saved reservation equals this
		/// candidate, or by set_check_on and close_reservation; save_reservation_cont keeps only
		/// entries with it set.
		/// </summary>
		public bool check_on;
	}

	/// <summary>
	/// Holds three lists of mj_declare_reservation_s: candidates offered now, those kept as
	/// reservations, and those matched against real declarations. Entries are compared by the
	/// attributes of their four tiles, not by reference.
	/// </summary>
	public class mj_reservation_c
	{
		public mj_reservation_c()
		{
		}

		public ArrayList get_declarable_cont()
		{
			return this.m_declarable_cont;
		}

		public ArrayList get_reservation_cont()
		{
			return this.m_reservation_cont;
		}

		public ArrayList get_matched_cont()
		{
			return this.m_matched_cont;
		}

		public void clear_declaration_cont()
		{
			this.m_declarable_cont.Clear();
		}

		public void clear_reservation_cont()
		{
			this.m_reservation_cont.Clear();
		}

		public void clear_matched_cont()
		{
			this.m_matched_cont.Clear();
		}

		/// <summary>
		/// Empties all three lists; m_reservation_wnd_activation keeps its value.
		/// </summary>
		public void reset()
		{
			this.m_declarable_cont.Clear();
			this.m_reservation_cont.Clear();
			this.m_matched_cont.Clear();
		}

		/// <summary>
		/// Rebuilds declarable_cont from scratch and then prunes m_reservation_cont against it, so
		/// a call with a temporary list still changes the saved reservations. Pon and kan checks
		/// look only at neighbouring entries, so hand_tiles must keep equal tiles adjacent, and
		/// melds_opened needs at least four entries.
		/// </summary>
		private void build_declarable_cont(GlobalDefines.MJ_TILE_TYPE[] open_tiles, int open_tile_count, GlobalDefines.MJ_TILE_TYPE[] hand_tiles, int hand_tile_count, GlobalDefines.mj_melds_type_s[] melds_opened, ArrayList declarable_cont)
		{
			declarable_cont.Clear();
			// One scratch object is reused for every candidate; each Add stores a Clone so the
			// stored entries stay independent.
			mj_declare_reservation_s reservation = new mj_declare_reservation_s();
			// Counts of each tile value seen in the open tiles and the hand; a candidate is
			// offered only while fewer than four copies of its needed tile are counted.
			int[] tile_counts = new int[0x26];
			for (int i = 0; i < tile_counts.Length; i++)
			{
				tile_counts[i] = 0;
			}
			for (int j = 0; j < open_tile_count; j++)
			{
				tile_counts[(int)open_tiles[j]]++;
			}
			for (int k = 0; k < hand_tile_count; k++)
			{
				tile_counts[(int)hand_tiles[k]]++;
			}
			// Indices 5 and 6, 0xf and 0x10, 0x19 and 0x1a are counted as one tile: each pair's
			// total is written to both slots, so a lookup on either index sees the combined count.
			// Example: two at 5 and one at 6 give 3 in both.
			tile_counts[5] += tile_counts[6];
			tile_counts[0xf] += tile_counts[0x10];
			tile_counts[0x19] += tile_counts[0x1a];
			tile_counts[6] = tile_counts[5];
			tile_counts[0x10] = tile_counts[0xf];
			tile_counts[0x1a] = tile_counts[0x19];
			// Every unordered pair of hand tiles is tried, not just neighbours, so two tiles with
			// other tiles between them in the hand still produce run candidates.
			for (int l = 0; l < hand_tile_count - 1; l++)
			{
				for (int m = l + 1; m < hand_tile_count; m++)
				{
					GlobalDefines.MJ_TILE_TYPE first_tile = hand_tiles[l];
					GlobalDefines.MJ_TILE_TYPE second_tile = hand_tiles[m];
					reservation.meld_type = GlobalDefines.MJ_MELD_TYPE.MJMT_CHI_OPEN;
					reservation.tile_count = 3;
					reservation.check_on = false;
					// Continuous tiles can be completed on either side: below the first tile when
					// its suit value is at least 2, and above the second when its suit value is at
					// most 8. Each side is added independently.
					if (CYakuUtilities.is_continuity(first_tile, second_tile))
					{
						if (GlobalDefines.MJTA_SUIT(GlobalDefines.MJGetTileAttr(first_tile)) >= 2)
						{
							bool found_lower = false;
							// A flagged first tile, or one with suit value 6, looks two indices
							// down instead of one; the lower candidate is kept only when fewer
							// than four copies of that index are visible.
							if ((GlobalDefines.MJGetTileFlag(first_tile) & 1) != 0)
							{
								if (tile_counts[(int)first_tile - 2] < 4)
								{
									reservation.needed_tile = (GlobalDefines.MJ_TILE_TYPE)((int)first_tile - 2);
									found_lower = true;
								}
							}
							else if (GlobalDefines.MJTA_SUIT(GlobalDefines.MJGetTileAttr(first_tile)) == 6)
							{
								if (tile_counts[(int)first_tile - 2] < 4)
								{
									reservation.needed_tile = (GlobalDefines.MJ_TILE_TYPE)((int)first_tile - 2);
									found_lower = true;
								}
							}
							else if (tile_counts[(int)first_tile - 1] < 4)
							{
								reservation.needed_tile = (GlobalDefines.MJ_TILE_TYPE)((int)first_tile - 1);
								found_lower = true;
							}
							// Tiles with flag bit 1 set are stored one index lower, so candidates
							// built from either index of a merged pair compare equal.
							if (found_lower)
							{
								reservation.tiles[0] = reservation.needed_tile;
								reservation.tiles[1] = (GlobalDefines.MJ_TILE_TYPE)(((GlobalDefines.MJGetTileFlag(first_tile) & 1) != 0) ? ((int)first_tile - 1) : (int)first_tile);
								reservation.tiles[2] = (GlobalDefines.MJ_TILE_TYPE)(((GlobalDefines.MJGetTileFlag(second_tile) & 1) != 0) ? ((int)second_tile - 1) : (int)second_tile);
								reservation.tiles[3] = GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
								reservation.meld_type = GlobalDefines.MJ_MELD_TYPE.MJMT_CHI_OPEN;
								reservation.tile_count = 3;
								reservation.check_on = false;
								declarable_cont.Add(reservation.Clone());
							}
						}
						if (GlobalDefines.MJTA_SUIT(GlobalDefines.MJGetTileAttr(second_tile)) <= 8)
						{
							bool found_upper = false;
							// An unflagged tile of suit value 5 steps two indices up instead of
							// one; the same rule applies to the middle case below.
							if (GlobalDefines.MJTA_SUIT(GlobalDefines.MJGetTileAttr(second_tile)) == 5 && (GlobalDefines.MJGetTileFlag(second_tile) & 1) == 0)
							{
								if (tile_counts[(int)second_tile + 2] < 4)
								{
									reservation.needed_tile = (GlobalDefines.MJ_TILE_TYPE)((int)second_tile + 2);
									found_upper = true;
								}
							}
							else if (tile_counts[(int)second_tile + 1] < 4)
							{
								reservation.needed_tile = (GlobalDefines.MJ_TILE_TYPE)((int)second_tile + 1);
								found_upper = true;
							}
							if (found_upper)
							{
								reservation.tiles[0] = (GlobalDefines.MJ_TILE_TYPE)(((GlobalDefines.MJGetTileFlag(first_tile) & 1) != 0) ? ((int)first_tile - 1) : (int)first_tile);
								reservation.tiles[1] = (GlobalDefines.MJ_TILE_TYPE)(((GlobalDefines.MJGetTileFlag(second_tile) & 1) != 0) ? ((int)second_tile - 1) : (int)second_tile);
								reservation.tiles[2] = reservation.needed_tile;
								reservation.tiles[3] = GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
								reservation.meld_type = GlobalDefines.MJ_MELD_TYPE.MJMT_CHI_OPEN;
								reservation.tile_count = 3;
								reservation.check_on = false;
								declarable_cont.Add(reservation.Clone());
							}
						}
					}
					// Same type with suit values two apart gives a middle candidate. Example: suit
					// values 3 and 5 need the tile one index above the first; an unflagged first
					// tile of suit value 5 needs the one two above.
					if (GlobalDefines.MJTA_TYPE(GlobalDefines.MJGetTileAttr(first_tile)) == GlobalDefines.MJTA_TYPE(GlobalDefines.MJGetTileAttr(second_tile)))
					{
						if (GlobalDefines.MJTA_SUIT(GlobalDefines.MJGetTileAttr(first_tile)) == GlobalDefines.MJTA_SUIT(GlobalDefines.MJGetTileAttr(second_tile)) - 2)
						{
							bool found_middle = false;
							if (GlobalDefines.MJTA_SUIT(GlobalDefines.MJGetTileAttr(first_tile)) == 5 && (GlobalDefines.MJGetTileFlag(first_tile) & 1) == 0)
							{
								if (tile_counts[(int)first_tile + 2] < 4)
								{
									reservation.needed_tile = (GlobalDefines.MJ_TILE_TYPE)((int)first_tile + 2);
									found_middle = true;
								}
							}
							else if (tile_counts[(int)first_tile + 1] < 4)
							{
								reservation.needed_tile = (GlobalDefines.MJ_TILE_TYPE)((int)first_tile + 1);
								found_middle = true;
							}
							if (found_middle)
							{
								reservation.tiles[0] = (GlobalDefines.MJ_TILE_TYPE)(((GlobalDefines.MJGetTileFlag(first_tile) & 1) != 0) ? ((int)first_tile - 1) : (int)first_tile);
								reservation.tiles[1] = reservation.needed_tile;
								reservation.tiles[2] = (GlobalDefines.MJ_TILE_TYPE)(((GlobalDefines.MJGetTileFlag(second_tile) & 1) != 0) ? ((int)second_tile - 1) : (int)second_tile);
								reservation.tiles[3] = GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
								reservation.meld_type = GlobalDefines.MJ_MELD_TYPE.MJMT_CHI_OPEN;
								reservation.tile_count = 3;
								reservation.check_on = false;
								declarable_cont.Add(reservation.Clone());
							}
						}
					}
				}
			}
			// Adjacent equal pairs give pon candidates; three equal tiles yield two identical pon
			// entries here, which the duplicate pass further down collapses.
			for (int n = 0; n < hand_tile_count - 1; n++)
			{
				GlobalDefines.MJ_TILE_TYPE tile = hand_tiles[n];
				GlobalDefines.MJ_TILE_TYPE next_tile = hand_tiles[n + 1];
				if (CYakuUtilities.is_equality(tile, next_tile) && tile_counts[(int)tile] < 4)
				{
					if ((GlobalDefines.MJGetTileFlag(tile) & 1) != 0)
					{
						reservation.needed_tile = (GlobalDefines.MJ_TILE_TYPE)((int)tile - 1);
					}
					else
					{
						reservation.needed_tile = tile;
					}
					// Three slots hold the normalised tile and the fourth is MJTT_UNKNOWN, marking
					// a three-tile meld.
					reservation.tiles[0] = (reservation.tiles[1] = (reservation.tiles[2] = reservation.needed_tile));
					reservation.tiles[3] = GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
					reservation.meld_type = GlobalDefines.MJ_MELD_TYPE.MJMT_PON_OPEN;
					reservation.tile_count = 3;
					reservation.check_on = false;
					declarable_cont.Add(reservation.Clone());
				}
			}
			// Three equal neighbours give an open kan of four normalised tiles, with the same
			// fewer-than-four visibility rule.
			for (int p = 0; p < hand_tile_count - 2; p++)
			{
				GlobalDefines.MJ_TILE_TYPE tile_a = hand_tiles[p];
				GlobalDefines.MJ_TILE_TYPE tile_b = hand_tiles[p + 1];
				GlobalDefines.MJ_TILE_TYPE tile_c = hand_tiles[p + 2];
				if (CYakuUtilities.is_pon(tile_a, tile_b, tile_c) && tile_counts[(int)tile_a] < 4)
				{
					if ((GlobalDefines.MJGetTileFlag(tile_a) & 1) != 0)
					{
						reservation.needed_tile = (GlobalDefines.MJ_TILE_TYPE)((int)tile_a - 1);
					}
					else
					{
						reservation.needed_tile = tile_a;
					}
					reservation.tiles[0] = (reservation.tiles[1] = (reservation.tiles[2] = (reservation.tiles[3] = reservation.needed_tile)));
					reservation.meld_type = GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_OPEN;
					reservation.tile_count = 4;
					reservation.check_on = false;
					declarable_cont.Add(reservation.Clone());
				}
			}
			// Each opened meld accepted by MJ_IS_SETS can be extended into a late kan. With a
			// matching tile already in hand a count of exactly four is allowed, since that copy is
			// counted among the hand tiles; otherwise fewer than four must be visible.
			for (int meld_index = 0; meld_index < 4; meld_index++)
			{
				GlobalDefines.MJ_TILE_TYPE meld_tile = (GlobalDefines.MJ_TILE_TYPE)melds_opened[meld_index].tiles[0];
				if (GlobalDefines.MJ_IS_SETS(melds_opened[meld_index].meld_type))
				{
					bool in_hand = false;
					for (int h = 0; h < hand_tile_count; h++)
					{
						if (GlobalDefines.MJGetTileAttr(hand_tiles[h]) == GlobalDefines.MJGetTileAttr(meld_tile))
						{
							in_hand = true;
							break;
						}
					}
					bool can_declare = false;
					if (in_hand)
					{
						if (tile_counts[(int)meld_tile] <= 4)
						{
							can_declare = true;
						}
					}
					else if (tile_counts[(int)meld_tile] < 4)
					{
						can_declare = true;
					}
					if (can_declare)
					{
						reservation.needed_tile = (GlobalDefines.MJ_TILE_TYPE)(((GlobalDefines.MJGetTileFlag(meld_tile) & 1) != 0) ? ((int)meld_tile - 1) : (int)meld_tile);
						reservation.tiles[0] = (reservation.tiles[1] = (reservation.tiles[2] = (reservation.tiles[3] = reservation.needed_tile)));
						reservation.meld_type = GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_LATE;
						reservation.tile_count = 4;
						reservation.check_on = false;
						declarable_cont.Add(reservation.Clone());
					}
				}
			}
			// Counts neighbour links in the hand; when every adjacent pair is equal or continuous,
			// the hand is one linked block and run candidates get the extra check below.
			int equal_count = 0;
			int continuity_count = 0;
			for (int t = 0; t < hand_tile_count - 1; t++)
			{
				if (CYakuUtilities.is_equality(hand_tiles[t], hand_tiles[t + 1]))
				{
					equal_count++;
				}
				else if (CYakuUtilities.is_continuity(hand_tiles[t], hand_tiles[t + 1]))
				{
					continuity_count++;
				}
			}
			if (equal_count + continuity_count == hand_tile_count - 1)
			{
				ArrayList remaining = new ArrayList();
				int idx = 0;
				while (idx < declarable_cont.Count)
				{
					CYaku.mj_declare_reservation_s declarable = (CYaku.mj_declare_reservation_s)declarable_cont[idx];
					if (!GlobalDefines.MJ_IS_RUNS(declarable.meld_type))
					{
						idx++;
					}
					else if (continuity_count >= 3)
					{
						idx++;
					}
					else
					{
						// Takes the run's two hand tiles out of a copy of the hand, then removes
						// every copy of the needed tile and of the tile three steps past it on the
						// far side. If nothing is left, the run candidate is dropped. Example:
						// hand suit values 2,3,4 and candidate 1-2-3 leave 4, which equals 1+3, so
						// the candidate goes.
						remaining.Clear();
						for (int h = 0; h < hand_tile_count; h++)
						{
							remaining.Add(GlobalDefines.MJGetTileAttr(hand_tiles[h]));
						}
						// Default extra attribute is that of MJTT_UNKNOWN; it is replaced only for
						// a lower needed tile with suit value below 7 (plus 3) or an upper one
						// above 3 (minus 3), and a middle needed tile keeps the default.
						ushort extra_attr = GlobalDefines.MJGetTileAttr(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
						if (GlobalDefines.MJGetTileAttr(declarable.tiles[0]) == GlobalDefines.MJGetTileAttr(declarable.needed_tile))
						{
							remaining.Remove(GlobalDefines.MJGetTileAttr(declarable.tiles[1]));
							remaining.Remove(GlobalDefines.MJGetTileAttr(declarable.tiles[2]));
							if (GlobalDefines.MJTA_SUIT(GlobalDefines.MJGetTileAttr(declarable.needed_tile)) < 7)
							{
								extra_attr = (ushort)(GlobalDefines.MJGetTileAttr(declarable.needed_tile) + 3);
							}
						}
						else if (GlobalDefines.MJGetTileAttr(declarable.tiles[2]) == GlobalDefines.MJGetTileAttr(declarable.needed_tile))
						{
							remaining.Remove(GlobalDefines.MJGetTileAttr(declarable.tiles[0]));
							remaining.Remove(GlobalDefines.MJGetTileAttr(declarable.tiles[1]));
							if (GlobalDefines.MJTA_SUIT(GlobalDefines.MJGetTileAttr(declarable.needed_tile)) > 3)
							{
								extra_attr = (ushort)(GlobalDefines.MJGetTileAttr(declarable.needed_tile) - 3);
							}
						}
						else
						{
							remaining.Remove(GlobalDefines.MJGetTileAttr(declarable.tiles[0]));
							remaining.Remove(GlobalDefines.MJGetTileAttr(declarable.tiles[2]));
						}
						ushort needed_attr = GlobalDefines.MJGetTileAttr(declarable.needed_tile);
						int r = 0;
						while (r < remaining.Count)
						{
							ushort attr = (ushort)remaining[r];
							if (attr == needed_attr || attr == extra_attr)
							{
								remaining.RemoveAt(r);
							}
							else
							{
								r++;
							}
						}
						if (remaining.Count == 0)
						{
							declarable_cont.RemoveAt(idx);
						}
						else
						{
							idx++;
						}
					}
				}
			}
			// Removes later entries whose four tile attributes equal an earlier entry's, keeping
			// the first; meld_type and needed_tile are not compared here.
			for (int x = 0; x != declarable_cont.Count; x++)
			{
				CYaku.mj_declare_reservation_s lhs = (CYaku.mj_declare_reservation_s)declarable_cont[x];
				int y = x + 1;
				while (y != declarable_cont.Count)
				{
					CYaku.mj_declare_reservation_s rhs = (CYaku.mj_declare_reservation_s)declarable_cont[y];
					if (GlobalDefines.MJGetTileAttr(lhs.tiles[0]) == GlobalDefines.MJGetTileAttr(rhs.tiles[0]) && GlobalDefines.MJGetTileAttr(lhs.tiles[1]) == GlobalDefines.MJGetTileAttr(rhs.tiles[1]) && GlobalDefines.MJGetTileAttr(lhs.tiles[2]) == GlobalDefines.MJGetTileAttr(rhs.tiles[2]) && GlobalDefines.MJGetTileAttr(lhs.tiles[3]) == GlobalDefines.MJGetTileAttr(rhs.tiles[3]))
					{
						declarable_cont.RemoveAt(y);
					}
					else
					{
						y++;
					}
				}
			}
			// Keeps only reservations that still equal some candidate and sets check_on on every
			// candidate they equal; a reservation matching nothing is removed from
			// m_reservation_cont.
			int res_idx = 0;
			while (res_idx != this.m_reservation_cont.Count)
			{
				CYaku.mj_declare_reservation_s reserved = (CYaku.mj_declare_reservation_s)this.m_reservation_cont[res_idx];
				bool still_declarable = false;
				for (int d = 0; d != declarable_cont.Count; d++)
				{
					CYaku.mj_declare_reservation_s candidate = (CYaku.mj_declare_reservation_s)declarable_cont[d];
					if (GlobalDefines.MJGetTileAttr(candidate.tiles[0]) == GlobalDefines.MJGetTileAttr(reserved.tiles[0]) && GlobalDefines.MJGetTileAttr(candidate.tiles[1]) == GlobalDefines.MJGetTileAttr(reserved.tiles[1]) && GlobalDefines.MJGetTileAttr(candidate.tiles[2]) == GlobalDefines.MJGetTileAttr(reserved.tiles[2]) && GlobalDefines.MJGetTileAttr(candidate.tiles[3]) == GlobalDefines.MJGetTileAttr(reserved.tiles[3]))
					{
						candidate.check_on = true;
						still_declarable = true;
					}
				}
				if (!still_declarable)
				{
					this.m_reservation_cont.RemoveAt(res_idx);
				}
				else
				{
					res_idx++;
				}
			}
		}

		/// <summary>
		/// Replaces the reservation list with clones of the checked candidates, so later changes to
		/// m_declarable_cont never reach the saved reservations.
		/// </summary>
		private void save_reservation_cont()
		{
			this.m_reservation_cont.Clear();
			foreach (object item in this.m_declarable_cont)
			{
				mj_declare_reservation_s reservation = (mj_declare_reservation_s)item;
				if (reservation.check_on)
				{
					this.m_reservation_cont.Add(reservation.Clone());
				}
			}
		}

		/// <summary>
		/// Builds the current candidates into m_declarable_cont. open_tiles items must be boxed
		/// ints, since unboxing another type throws, and at most 0x88 fit in the array; only the
		/// first open_tiles.Count slots are counted.
		/// </summary>
		public void open_reservation(ArrayList open_tiles, GlobalDefines.MJ_TILE_TYPE[] hand_tiles, int hand_tile_count, GlobalDefines.mj_melds_type_s[] melds_opened)
		{
			GlobalDefines.MJ_TILE_TYPE[] open_tile_array = new GlobalDefines.MJ_TILE_TYPE[0x88];
			for (int i = 0; i < open_tile_array.Length; i++)
			{
				open_tile_array[i] = GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
			}
			for (int j = 0; j < open_tiles.Count; j++)
			{
				open_tile_array[j] = (GlobalDefines.MJ_TILE_TYPE)(int)open_tiles[j];
			}
			this.build_declarable_cont(open_tile_array, open_tiles.Count, hand_tiles, hand_tile_count, melds_opened, this.m_declarable_cont);
		}

		/// <summary>
		/// With save true, flags are copied by position onto the current candidates (the array must
		/// be at least as long as m_declarable_cont) and the checked ones become the reservations.
		/// A null array keeps the existing flags; with save false nothing changes.
		/// </summary>
		public void close_reservation(bool[] check_on, bool save)
		{
			if (save)
			{
				if (check_on != null)
				{
					for (int i = 0; i < this.m_declarable_cont.Count; i++)
					{
						((CYaku.mj_declare_reservation_s)this.m_declarable_cont[i]).check_on = check_on[i];
					}
				}
				this.save_reservation_cont();
			}
		}

		/// <summary>
		/// Re-checks reservations for new tiles without touching m_declarable_cont. The build
		/// already prunes by tile attributes; this loop also requires equal meld_type, tile_count
		/// and needed_tile and removes reservations with no exact counterpart.
		/// </summary>
		public void update_reservation_cont(GlobalDefines.MJ_TILE_TYPE[] open_tiles, int open_tile_count, GlobalDefines.MJ_TILE_TYPE[] hand_tiles, int hand_tile_count, GlobalDefines.mj_melds_type_s[] meld_opened)
		{
			ArrayList declarable = new ArrayList();
			this.build_declarable_cont(open_tiles, open_tile_count, hand_tiles, hand_tile_count, meld_opened, declarable);
			int idx = 0;
			while (idx < this.m_reservation_cont.Count)
			{
				CYaku.mj_declare_reservation_s reserved = (CYaku.mj_declare_reservation_s)this.m_reservation_cont[idx];
				bool found = false;
				foreach (object item in declarable)
				{
					CYaku.mj_declare_reservation_s candidate = (CYaku.mj_declare_reservation_s)item;
					if (reserved.meld_type == candidate.meld_type && reserved.tile_count == candidate.tile_count && reserved.needed_tile == candidate.needed_tile && GlobalDefines.MJGetTileAttr(reserved.tiles[0]) == GlobalDefines.MJGetTileAttr(candidate.tiles[0]) && GlobalDefines.MJGetTileAttr(reserved.tiles[1]) == GlobalDefines.MJGetTileAttr(candidate.tiles[1]) && GlobalDefines.MJGetTileAttr(reserved.tiles[2]) == GlobalDefines.MJGetTileAttr(candidate.tiles[2]) && GlobalDefines.MJGetTileAttr(reserved.tiles[3]) == GlobalDefines.MJGetTileAttr(candidate.tiles[3]))
					{
						found = true;
						break;
					}
				}
				if (!found)
				{
					this.m_reservation_cont.RemoveAt(idx);
				}
				else
				{
					idx++;
				}
			}
		}

		/// <summary>
		/// Rebuilds m_matched_cont by testing every reservation against each chi, pon and kan
		/// declaration in that order. A reservation is matched when each of its tile_count slots is
		/// supplied by the declaration's tiles or by the draw tile.
		/// </summary>
		public void build_matched_cont(GlobalDefines.MJ_TILE_TYPE draw_tile, ArrayList declare_chi_cont, ArrayList declare_pon_cont, ArrayList declare_kan_cont)
		{
			this.m_matched_cont.Clear();
			// Reused scratch for every match; each Add stores a Clone.
			CYaku.mj_declare_reservation_s matched = new CYaku.mj_declare_reservation_s();
			foreach (object chi_item in declare_chi_cont)
			{
				CYaku.player_declare_s chi_declare = (CYaku.player_declare_s)chi_item;
				foreach (object res_item in this.m_reservation_cont)
				{
					CYaku.mj_declare_reservation_s reserved = (CYaku.mj_declare_reservation_s)res_item;
					if (!GlobalDefines.MJ_IS_RUNS(reserved.meld_type))
					{
						// For each reserved slot the declaration's tiles are scanned: the first
						// with the same attribute is taken, otherwise the draw tile if it matches.
						// The draw test sits inside the scan, so a declaration with no tiles never
						// supplies it.
						int count = 0;
						int p = 0;
						while (p < reserved.tile_count)
						{
							int q = 0;
							while (q < chi_declare.tile_count)
							{
								if (GlobalDefines.MJGetTileAttr(reserved.tiles[p]) == GlobalDefines.MJGetTileAttr(chi_declare.tiles[q]))
								{
									matched.tiles[count++] = chi_declare.tiles[q];
									break;
								}
								if (GlobalDefines.MJGetTileAttr(reserved.tiles[p]) == GlobalDefines.MJGetTileAttr(draw_tile))
								{
									matched.tiles[count++] = draw_tile;
									break;
								}
								q++;
							}
							p++;
						}
						if (count == reserved.tile_count)
						{
							matched.meld_type = reserved.meld_type;
							matched.tile_count = reserved.tile_count;
							matched.tiles[3] = GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
							this.m_matched_cont.Add(matched.Clone());
						}
					}
				}
			}
			foreach (object pon_item in declare_pon_cont)
			{
				CYaku.player_declare_s pon_declare = (CYaku.player_declare_s)pon_item;
				foreach (object res_item in this.m_reservation_cont)
				{
					CYaku.mj_declare_reservation_s reserved = (CYaku.mj_declare_reservation_s)res_item;
					if (!GlobalDefines.MJ_IS_SETS(reserved.meld_type))
					{
						int count = 0;
						// Slots are compared position by position, not searched, so declaration
						// tiles must be in the reservation's order; the draw tile is then tried in
						// the next slot. Example: reservation x,x,x and declaration tiles x,x give
						// 2, and a draw of x fills slot 2 for 3.
						for (int i = 0; i < pon_declare.tile_count; i++)
						{
							if (GlobalDefines.MJGetTileAttr(reserved.tiles[i]) == GlobalDefines.MJGetTileAttr(pon_declare.tiles[i]))
							{
								matched.tiles[count++] = pon_declare.tiles[i];
							}
						}
						if (GlobalDefines.MJGetTileAttr(reserved.tiles[count]) == GlobalDefines.MJGetTileAttr(draw_tile))
						{
							matched.tiles[count++] = draw_tile;
						}
						if (count == reserved.tile_count)
						{
							matched.meld_type = reserved.meld_type;
							matched.tile_count = reserved.tile_count;
							matched.tiles[3] = GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
							this.m_matched_cont.Add(matched.Clone());
						}
					}
				}
			}
			foreach (object kan_item in declare_kan_cont)
			{
				CYaku.player_declare_s kan_declare = (CYaku.player_declare_s)kan_item;
				foreach (object res_item in this.m_reservation_cont)
				{
					CYaku.mj_declare_reservation_s reserved = (CYaku.mj_declare_reservation_s)res_item;
					if (!GlobalDefines.MJ_IS_QUADS(reserved.meld_type))
					{
						int count = 0;
						for (int j = 0; j < kan_declare.tile_count; j++)
						{
							if (GlobalDefines.MJGetTileAttr(reserved.tiles[j]) == GlobalDefines.MJGetTileAttr(kan_declare.tiles[j]))
							{
								matched.tiles[count++] = kan_declare.tiles[j];
							}
						}
						if (GlobalDefines.MJGetTileAttr(reserved.tiles[count]) == GlobalDefines.MJGetTileAttr(draw_tile))
						{
							matched.tiles[count++] = draw_tile;
						}
						if (count == reserved.tile_count)
						{
							// The stored meld type comes from the declaration kind rather than the
							// reservation, so a reserved open kan can be recorded as closed or
							// late.
							switch (kan_declare.declare)
							{
							case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN:
								matched.meld_type = GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_OPEN;
								break;
							case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED:
								matched.meld_type = GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_CLOSED;
								break;
							case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_LATE:
								matched.meld_type = GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_LATE;
								break;
							}
							matched.tile_count = reserved.tile_count;
							this.m_matched_cont.Add(matched.Clone());
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets check_on on the first candidate whose four tile attributes equal those of the given
		/// entry and returns true, or returns false when none does. build_declarable_cont removes
		/// duplicate tile sets, so at most one candidate matches.
		/// </summary>
		public bool set_check_on(CYaku.mj_declare_reservation_s idx, bool _value)
		{
			foreach (object item in this.m_declarable_cont)
			{
				CYaku.mj_declare_reservation_s declarable = (CYaku.mj_declare_reservation_s)item;
				if (GlobalDefines.MJGetTileAttr(declarable.tiles[0]) == GlobalDefines.MJGetTileAttr(idx.tiles[0]) && GlobalDefines.MJGetTileAttr(declarable.tiles[1]) == GlobalDefines.MJGetTileAttr(idx.tiles[1]) && GlobalDefines.MJGetTileAttr(declarable.tiles[2]) == GlobalDefines.MJGetTileAttr(idx.tiles[2]) && GlobalDefines.MJGetTileAttr(declarable.tiles[3]) == GlobalDefines.MJGetTileAttr(idx.tiles[3]))
				{
					declarable.check_on = _value;
					return true;
				}
			}
			return false;
		}

		public bool m_reservation_wnd_activation;

		/// <summary>
		/// Candidates from the latest build; close_reservation reads their check_on flags by
		/// position.
		/// </summary>
		public ArrayList m_declarable_cont = new ArrayList();

		/// <summary>
		/// Saved reservations; entries are clones owned by this list.
		/// </summary>
		public ArrayList m_reservation_cont = new ArrayList();

		public ArrayList m_matched_cont = new ArrayList();
	}

	public partial class mj_yaku_sub_jp_c
	{
		/// <summary>
		/// Logs and returns when m_yaku is unset. Otherwise reads game, analysis, tile and dora
		/// info from m_yaku and runs fan, point and grade calculation on m_result in that order;
		/// fan and point calculation both work on m_result's game result object.
		/// </summary>
		public void calc_result()
		{
			if (this.m_yaku == null)
			{
				CUtil.Log("mj_yaku_sub_jp_c::calc_result  m_yaku == 0");
				return;
			}
			CYaku.mj_yaku_jp_c.mj_info_game_s info_game = this.m_yaku.get_info_game();
			CYaku.mj_yaku_jp_c.mj_info_anal_s info_anal = this.m_yaku.get_info_anal();
			CYaku.mj_yaku_jp_c.mj_info_tile_s info_tile = this.m_yaku.get_info_tile();
			CYaku.mj_yaku_jp_c.mj_info_dora_s info_dora = this.m_yaku.get_info_dora();
			this.m_result.calculate_fan(this.m_result.get_game_result(), this.m_yaku_cont, info_anal.menzen, info_dora.total_dora_count, info_game.option_rule);
			this.m_result.calculate_point(this.m_result.get_game_result(), info_game.round_wind, info_game.position_wind, info_tile.draw_tile, this.m_head_tiles, this.m_info_meld.melds_merged, info_anal.menzen, info_game.check, this.m_ready, info_game.option_rule);
			this.m_result.calculate_grade(info_game.check, info_game.position_wind);
		}

		public List<CYaku.MJ_YAKU_TYPE> get_yaku_cont()
		{
			return this.m_yaku_cont;
		}

		public GlobalDefines.MJ_TILE_TYPE[] get_head_tiles()
		{
			return this.m_head_tiles;
		}

		public mj_yaku_sub_jp_c.mj_info_meld_s get_info_meld()
		{
			return this.m_info_meld;
		}

		public mj_yaku_result_jp_c get_result()
		{
			return this.m_result;
		}

		/// <summary>
		/// Meld bookkeeping: four slots each for closed, opened and merged melds plus per-kind
		/// counts; the merged counts are computed as closed plus opened.
		/// </summary>
		public class mj_info_meld_s
		{
			public mj_info_meld_s()
			{
				for (int i = 0; i < 4; i++)
				{
					this.melds_merged[i] = new GlobalDefines.mj_melds_type_s(0);
					this.melds_closed[i] = new GlobalDefines.mj_melds_type_s(0);
					this.melds_opened[i] = new GlobalDefines.mj_melds_type_s(0);
				}
			}

			/// <summary>
			/// Leaves the three arrays allocated but their slots unset; used only by
			/// CloneFor_build_melds_closed_recursive.
			/// </summary>
			private mj_info_meld_s(int for_clone)
			{
			}

			/// <summary>
			/// Deep copy: every count is copied and every meld slot is cloned.
			/// </summary>
			public mj_info_meld_s(mj_yaku_sub_jp_c.mj_info_meld_s src)
			{
				this.meld_count = src.meld_count;
				this.chi_closed_count = src.chi_closed_count;
				this.pon_closed_count = src.pon_closed_count;
				this.kan_closed_count = src.kan_closed_count;
				this.chi_opened_count = src.chi_opened_count;
				this.pon_opened_count = src.pon_opened_count;
				this.kan_opened_count = src.kan_opened_count;
				for (int i = 0; i < 4; i++)
				{
					this.melds_merged[i] = src.melds_merged[i].Clone();
					this.melds_closed[i] = src.melds_closed[i].Clone();
					this.melds_opened[i] = src.melds_opened[i].Clone();
				}
			}

			/// <summary>
			/// Partial copy: only meld_count, the closed counts and the closed melds carry over.
			/// Opened counts stay zero, and merged and opened slots stay unset until
			/// InitFor_build_melds_closed_recursive fills them with empty melds.
			/// </summary>
			public mj_yaku_sub_jp_c.mj_info_meld_s CloneFor_build_melds_closed_recursive()
			{
				mj_yaku_sub_jp_c.mj_info_meld_s clone = new mj_yaku_sub_jp_c.mj_info_meld_s(0);
				clone.meld_count = this.meld_count;
				clone.chi_closed_count = this.chi_closed_count;
				clone.pon_closed_count = this.pon_closed_count;
				clone.kan_closed_count = this.kan_closed_count;
				for (int i = 0; i < 4; i++)
				{
					clone.melds_closed[i] = this.melds_closed[i].Clone();
				}
				return clone;
			}

			public void InitFor_build_melds_closed_recursive()
			{
				for (int i = 0; i < 4; i++)
				{
					this.melds_merged[i] = new GlobalDefines.mj_melds_type_s(0);
					this.melds_opened[i] = new GlobalDefines.mj_melds_type_s(0);
				}
			}

			public int get_chi_merged_count()
			{
				return this.chi_closed_count + this.chi_opened_count;
			}

			public int get_pon_merged_count()
			{
				return this.pon_closed_count + this.pon_opened_count;
			}

			public int get_kan_merged_count()
			{
				return this.kan_closed_count + this.kan_opened_count;
			}

			/// <summary>
			/// Orders the four closed slots ascending by meld_type with an exchange sort; every
			/// slot, including empty ones, takes part, and equal types may change order.
			/// </summary>
			public void sort_melds_closed()
			{
				for (int i = 0; i < this.melds_closed.Length - 1; i++)
				{
					for (int j = i + 1; j < this.melds_closed.Length; j++)
					{
						if (this.melds_closed[i].meld_type > this.melds_closed[j].meld_type)
						{
							GlobalDefines.mj_melds_type_s temp = this.melds_closed[i];
							this.melds_closed[i] = this.melds_closed[j];
							this.melds_closed[j] = temp;
						}
					}
				}
			}

			public int meld_count;

			public int chi_closed_count;

			public int pon_closed_count;

			public int kan_closed_count;

			public int chi_opened_count;

			public int pon_opened_count;

			public int kan_opened_count;

			public GlobalDefines.mj_melds_type_s[] melds_merged = new GlobalDefines.mj_melds_type_s[4];

			public GlobalDefines.mj_melds_type_s[] melds_closed = new GlobalDefines.mj_melds_type_s[4];

			public GlobalDefines.mj_melds_type_s[] melds_opened = new GlobalDefines.mj_melds_type_s[4];
		}
	}

	public enum MJ_YAKU_CHECK
	{
		MJY_CHECK_NONE,
		MJY_CHECK_DRAWED,
		MJY_CHECK_KAN_DRAWED,
		MJY_CHECK_DISCARDED,
		MJY_CHECK_KAN_LATE,
		MJY_CHECK_KAN_CLOSE,
		MJY_CHECK_SNATCHED,
		MJY_CHECK_RYUUKOUKU,
		MJY_CHECK_BOHWA,
		MJY_CHECK_BOHWA_OTHER
	}

	public enum MJ_YAKU_CHUNG
	{
		MJY_CHUNG_NONE,
		MJY_CHUNG_NORMAL,
		MJY_CHUNG_JI,
		MJY_CHUNG_TEN
	}

	public enum MJ_YAKU_COMPOISITION_TYPE
	{
		MJY_COMPOSITION_NONE,
		MJY_COMPOSITION_NORMAL,
		MJY_COMPOSITION_CHITOITSU,
		MJY_COMPOSITION_KOKUSHIMUSOO,
		MJY_COMPOSITION_CHUURENPOOTOO
	}

	public enum MJ_YAKU_GAME_RESULT_TYPE
	{
		MJY_GRT_NONE,
		MJY_GRT_AGARI,
		MJY_GRT_LARGE_AGARI,
		MJY_GRT_MANKAN,
		MJY_GRT_HANEMAN,
		MJY_GRT_BAIMAN,
		MJY_GRT_BAIMAN_X3,
		MJY_GRT_YAKUMAN,
		MJY_GRT_YAKUMAN_X2,
		MJY_GRT_YAKUMAN_X3,
		MJY_GRT_YAKUMAN_XX
	}

	public enum MJ_YAKU_PAN_TYPE
	{
		MJY_1PAN,
		MJY_2PAN,
		MJY_3PAN,
		MJY_6PAN,
		MJY_MANKAN,
		MJY_YAKUMAN,
		MJY_YAKUMANx2,
		MJY_MAX
	}
}
