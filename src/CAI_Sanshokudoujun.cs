/*
 * AI strategy, derived from CAI_Base, that steers the hand toward one three-number window held in
 * all three numbered blocks of tile types. Each decide_* override first calls check_suitable. That
 * call counts hand tiles plus the tiles of open run melds and picks the first window with at least
 * 8 of its 9 slots present. It then fills two caller-owned lists: hand tiles outside the window,
 * which become the discard candidates, and window types still missing, which are the chi targets.
 * A return of -1 or false means this strategy declines the decision.
 */
using UnityEngine;
using System;
using System.Collections;

class		CAI_Sanshokudoujun
			: CAI_Base
{
	public			CAI_Sanshokudoujun()
	{
	}

	/// <summary>
	/// Returns the hand position of the first tile whose attribute matches the chosen discard type,
	/// or -1 when the check fails or nothing matches. On success suitable_level is 2 for a menzen
	/// hand and 1 otherwise; on -1 it is left unchanged.
	/// </summary>
	public override short
					decide_discard_tile_on_draw(
							CPlayer		player_mine
						,	ref int		suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		ArrayList	needed_tile_cont	= new ArrayList();
		// check_suitable fills both lists, so it has to run before either list is read.
		if ( ! check_suitable(player_mine,filtered_tile_cont,needed_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DRAW) ) { return -1; }
		if ( player_mine == null ) { return -1; }

		ArrayList	found_tile_types	= find_best_discard_tile_cont(player_mine,filtered_tile_cont);
		GlobalDefines.MJ_TILE_TYPE	discard_tile	= find_best_discard_tile(player_mine,found_tile_types);
		foreach ( Int16 tile_pos in player_mine.get_hand_tile_cont() )
		{
			// Tiles are compared by MJGetTileAttr rather than by raw type, so the first hand tile
			// sharing the attribute of discard_tile is the one returned.
			if ( GlobalDefines.MJGetTileAttr(discard_tile) == GlobalDefines.MJGetTileAttr(m_scpGame.get_tile_type(tile_pos)) )
			{
				if ( player_mine.get_yaku().get_info_anal().menzen ) { suitable_level = 2; }
				else { suitable_level = 1; }
				return tile_pos;
			}
		}
		return -1;
	}

	/// <summary>
	/// Accepts a chi only when the tile just discarded shares an attribute with one of the window
	/// types still missing. find_best_chi then picks from the declarable chi list into
	/// tile_type_cont, and suitable_level becomes 1.
	/// </summary>
	public override bool	decide_chi(
							CPlayer				player_mine
						,	ArrayList			tile_type_cont
						,	ref int				suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		ArrayList	needed_tile_cont	= new ArrayList();
		if ( ! check_suitable(player_mine,filtered_tile_cont,needed_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI) ) { return false; }
		if ( player_mine == null ) { return false; }

		// The player whose turn it is counts as the discarder, so get_last_discarded gives the
		// tile being offered.
		CPlayer	player_discard	= m_scpGame.get_player(m_scpGame.GetPlayerTurn());
		if ( player_mine == null ) { return false; }
		GlobalDefines.MJ_TILE_TYPE	tile_discarded	= m_scpGame.get_tile_type(player_discard.get_last_discarded());

		foreach ( GlobalDefines.MJ_TILE_TYPE tile_type in needed_tile_cont )
		{
			if ( GlobalDefines.MJGetTileAttr(tile_type) == GlobalDefines.MJGetTileAttr(tile_discarded) )
			{
				ArrayList	chi_conts	= player_mine.get_yaku().get_info_declare().chi_cont;
				if ( ! find_best_chi(player_mine,chi_conts,tile_type_cont) ) { return false; }
				suitable_level = 1;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Succeeds with level 1 when check_suitable passes and the call helper accepts the declarable
	/// pon list; check_suitable passes MJPD_PON only for open hands.
	/// </summary>
	public override bool	decide_pon(
							CPlayer				player_mine
						,	ArrayList			tile_type_cont
						,	ref int				suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		ArrayList	needed_tile_cont	= new ArrayList();
		if ( ! check_suitable(player_mine,filtered_tile_cont,needed_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON) ) { return false; }
		if ( player_mine == null ) { return false; }

		ArrayList	pon_conts		= player_mine.get_yaku().get_info_declare().pon_cont;
		if ( ! find_best_chi(player_mine,pon_conts,tile_type_cont) ) { return false; }
		suitable_level = 1;
		return true;
	}

	/// <summary>
	/// Only the check_suitable verdict matters here; MJPD_KAN shares the pon branch, so a menzen
	/// hand never gets true.
	/// </summary>
	public override bool	decide_kan(
							CPlayer				player_mine
						,	ref int				suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		ArrayList	needed_tile_cont	= new ArrayList();
		if ( ! check_suitable(player_mine,filtered_tile_cont,needed_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN) ) { return false; }
		suitable_level = 1;
		return true;
	}


	/// <summary>
	/// Fails below AI level 2 or for a null player. On success, filtered_tile_cont holds the hand
	/// tiles outside the chosen window and needed_tile_cont holds the window types that are absent.
	/// </summary>
	private bool		check_suitable(
							CPlayer						player_mine
						,	ArrayList					filtered_tile_cont
						,	ArrayList					needed_tile_cont
						,	GlobalDefines.MJ_PLAYER_DECLARE		declare_type
						)
	{
		if ( get_ai_level() < 2 ) { return false; }
		if ( player_mine == null ) { return false; }

		filtered_tile_cont.Clear();
		foreach ( Int16 list_pos in player_mine.get_hand_tile_cont() )
		{
			filtered_tile_cont.Add(m_scpGame.get_tile_type(list_pos));
		}
		// Per-type counts from the hand, plus the tiles of open melds that pass MJ_IS_RUNS, so
		// runs already shown still fill window slots; other melds are ignored.
		int[]				tile_types	= new int[38];
		foreach ( GlobalDefines.MJ_TILE_TYPE tile_type in filtered_tile_cont )
		{
			tile_types[(int)tile_type]	+= 1;
		}
		foreach ( GlobalDefines.mj_tile_meld_s meld in player_mine.get_meld_cont() )
		{
			if ( ! GlobalDefines.MJ_IS_RUNS(meld.meld) ) { continue; }
			foreach ( Int16 list_pos in meld.tile_cont )
			{
				tile_types[(int)m_scpGame.get_tile_type(list_pos)]	+= 1;
			}
		}

		int	tile_number	= 0;
		// Window tile_number covers offsets tile_number to tile_number+2 in each block. For
		// example, tile_number 2 reads indices 3-5, 13-15 and 23-25. attr_count counts the present
		// slots (0 to 9), the first window above 7 wins, and the loop ends at 7 when none
		// qualifies.
		for ( ; tile_number < 7 ; tile_number += 1 )
		{
			int	attr_count	= 0;
			for ( int t=0 ; t < 3 ; t += 1 )
			{
				if ( tile_types[1 + tile_number + 0 + t] != 0 ) { attr_count += 1; }
				if ( tile_types[11 + tile_number + 0 + t] != 0 ) { attr_count += 1; }
				if ( tile_types[21 + tile_number + 0 + t] != 0 ) { attr_count += 1; }
			}
			if ( attr_count > 7 ) { break; }
		}
		if ( tile_number == 7 ) { return false; }
		// For each block, a present window type removes one copy from filtered_tile_cont and an
		// absent one is added to needed_tile_cont. A type present only through a run meld removes
		// nothing, because meld tiles are not in that list.
		for ( int attr=0 ; attr < 3 ; attr += 1 )
		{
			GlobalDefines.MJ_TILE_TYPE		tile_type	= (GlobalDefines.MJ_TILE_TYPE)(attr * 10 + 1);
			int				type_number	= 0;
			for ( ; type_number < 3 ; type_number += 1 )
			{
				if ( tile_types[(int)(tile_type + tile_number + type_number)] != 0 )
				{
					for ( int t=0 ; t < filtered_tile_cont.Count ; t += 1 )
					{
						GlobalDefines.MJ_TILE_TYPE ttype	= (GlobalDefines.MJ_TILE_TYPE)filtered_tile_cont[t];
						if ( ttype == tile_type + tile_number + type_number )
						{
							filtered_tile_cont.RemoveAt(t);
							break;
						}
					}
					continue;
				}
				needed_tile_cont.Add(tile_type + tile_number + type_number);
			}
		}

		// DRAW needs a leftover tile to discard. CHI on a menzen hand needs at least one missing
		// type, while open hands always pass. PON and KAN pass only when the hand is not menzen,
		// and any other declare type returns false.
		switch ( declare_type )
		{
		case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DRAW:
			if ( filtered_tile_cont.Count == 0 ) { return false; }
			return true;
		case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI:
			if ( player_mine.get_yaku().get_info_anal().menzen )
			{
				if ( needed_tile_cont.Count == 0 ) { return false; }
				return true;
			}
			return true;
		case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON:
		case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN:
			if ( player_mine.get_yaku().get_info_anal().menzen ) { return false; }
			return true;
		default:
			if ( filtered_tile_cont.Count == 0 ) { return false; }
			return false;
		}
	}

	//	CAI_Sanshokudoujun ---- END
}
