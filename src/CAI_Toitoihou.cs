/*
 * AI strategy that continues only while the hand is built mostly from triplets and pairs.
 * check_suitable strips triplets and then pairs from the list of hand types and counts each one as
 * a group. Each open meld must pass MJ_IS_SQ and also counts as a group; any other meld fails the
 * check. At least five groups are needed plus at least one leftover tile, and those leftovers are
 * the discard candidates for the draw path. Every override reports suitable_level 2 on success.
 */
using UnityEngine;
using System;
using System.Collections;

class		CAI_Toitoihou
			: CAI_Base
{
	public			CAI_Toitoihou()
	{
	}

	/// <summary>
	/// Returns the first hand tile matching the chosen discard type's attribute, or -1;
	/// suitable_level is set to 2 only on a match.
	/// </summary>
	public override short
					decide_discard_tile_on_draw(
							CPlayer		player_mine
						,	ref int		suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		if ( ! check_suitable(player_mine,filtered_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DRAW) ) { return -1; }
		if ( player_mine == null ) { return -1; }

		ArrayList		found_tile_types	= find_best_discard_tile_cont(player_mine,filtered_tile_cont);
		GlobalDefines.MJ_TILE_TYPE		discard_tile		= find_best_discard_tile(player_mine,found_tile_types);
		foreach ( Int16 tile_pos in player_mine.get_hand_tile_cont() )
		{
			if ( GlobalDefines.MJGetTileAttr(discard_tile) == GlobalDefines.MJGetTileAttr(m_scpGame.get_tile_type(tile_pos)) )
			{
				suitable_level = 2;
				return tile_pos;
			}
		}
		return -1;
	}

	public override bool	decide_pon(
							CPlayer				player_mine
						,	ArrayList			tile_type_cont
						,	ref int				suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		if ( ! check_suitable(player_mine,filtered_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON) ) { return false; }
		if ( player_mine == null ) { return false; }

		ArrayList	pon_cont		= player_mine.get_yaku().get_info_declare().pon_cont;
		if ( ! find_best_pon(player_mine,pon_cont,tile_type_cont) ) { return false; }
		suitable_level = 2;
		return true;
	}

	/// <summary>
	/// Kan decisions of all three kinds pass MJPD_NONE, so only the group count and leftover checks
	/// apply.
	/// </summary>
	public override bool	decide_kan(
							CPlayer				player_mine
						,	ref int				suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		if ( ! check_suitable(player_mine,filtered_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE) ) { return false; }
		suitable_level = 2;
		return true;
	}

	public override bool	decide_kan_closed(
							CPlayer				player_mine
						,	ref int				suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		if ( ! check_suitable(player_mine,filtered_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE) ) { return false; }
		suitable_level = 2;
		return true;
	}

	public override bool	decide_kan_late(
							CPlayer				player_mine
						,	ref int				suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		if ( ! check_suitable(player_mine,filtered_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE) ) { return false; }
		suitable_level = 2;
		return true;
	}


	/// <summary>
	/// Fails below AI level 2 or for a null player. filtered_tile_cont is rebuilt from the hand and
	/// then shrunk by every group that is found.
	/// </summary>
	private bool		check_suitable(
							CPlayer						player_mine
						,	ArrayList					filtered_tile_cont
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

		int	pon_count	= 0;
		int	equal_count	= 0;
		int		i	= 0, j	= 0, k	= 0;
		// Each triplet reported by is_meld_pon removes its three entries at k, j then i and counts
		// as one group. Pairs are then taken from what remains.
		while ( CYakuUtilities.is_meld_pon(filtered_tile_cont,ref i,ref j,ref k) )
		{
			filtered_tile_cont.RemoveAt(k);
			filtered_tile_cont.RemoveAt(j);
			filtered_tile_cont.RemoveAt(i);
			pon_count += 1;
		}
		while ( CYakuUtilities.is_meld_equality(filtered_tile_cont,ref i,ref j) )
		{
			filtered_tile_cont.RemoveAt(j);
			filtered_tile_cont.RemoveAt(i);
			equal_count += 1;
		}
		// Every open meld must satisfy MJ_IS_SQ and adds to pon_count; one meld that fails returns
		// false at once.
		foreach ( GlobalDefines.mj_tile_meld_s meld in player_mine.get_meld_cont() )
		{
			if ( GlobalDefines.MJ_IS_SQ(meld.meld) )
			{ pon_count += 1; }
			else { return false; }
		}
		// For example, 3 hand triplets, 1 open meld and 1 pair make 5 and pass; 4 groups fail.
		if ( pon_count + equal_count < 5 ) { return false; }

		// DRAW needs leftovers, and KAN or PON on a menzen hand needs at least one triplet.
		switch ( declare_type )
		{
		case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DRAW:
			if ( filtered_tile_cont.Count == 0 ) { return false; }
			break;

		case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN:
		case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON:
			if ( player_mine.get_yaku().get_info_anal().menzen )
			{
				if ( pon_count == 0 ) { return false; }
			}
			break;
		}

		// All paths, including unlisted declare types, also need a leftover tile, so a hand used
		// up entirely by groups is rejected.
		if ( filtered_tile_cont.Count == 0 ) { return false; }
		return true;
	}

	//	CAI_Toitoihou ---- END
}
