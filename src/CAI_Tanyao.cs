/*
 * AI strategy that goes ahead only while no meld tile carries MJTF_YAOCHUU and few hand tiles lack
 * MJTF_CHUNCHAN. check_suitable gathers the tile types of melds and hand, fails at the first
 * YAOCHUU meld tile, then drops every CHUNCHAN tile. It judges the hand by how many tiles are left
 * and whether the hand is menzen. The draw path passes those leftovers to the base discard
 * helpers. The chi, pon and kan overrides add their own YAOCHUU checks on the call candidates and
 * report suitable_level 1.
 */
using UnityEngine;
using System;
using System.Collections;

class		CAI_Tanyao
			: CAI_Base
{
	public			CAI_Tanyao()
	{
	}

	/// <summary>
	/// Same matching as the other strategies: the first hand tile whose attribute equals the chosen
	/// discard type is returned with level 1, otherwise -1.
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

		ArrayList	found_tile_types	= find_best_discard_tile_cont(player_mine,filtered_tile_cont);
		GlobalDefines.MJ_TILE_TYPE	discard_tile	= find_best_discard_tile(player_mine,found_tile_types);
		foreach ( Int16 tile_pos in player_mine.get_hand_tile_cont() )
		{
			if ( GlobalDefines.MJGetTileAttr(discard_tile) == GlobalDefines.MJGetTileAttr(m_scpGame.get_tile_type(tile_pos)) )
			{
				suitable_level = 1;
				return tile_pos;
			}
		}
		return -1;
	}

	public override bool	decide_chi(
							CPlayer				player_mine
						,	ArrayList			tile_type_cont
						,	ref int				suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		// Passes MJPD_NONE, so the check uses the shared branch: menzen hands need at most one
		// leftover, open hands always pass.
		if ( ! check_suitable(player_mine,filtered_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE) ) { return false; }
		if ( player_mine == null ) { return false; }
		CPlayer	player_discard	= m_scpGame.get_player(m_scpGame.GetPlayerTurn());
		if ( player_mine == null ) { return false; }
		// A discarded tile flagged YAOCHUU is refused before any chi candidate is examined.
		GlobalDefines.MJ_TILE_TYPE	tile_discarded	= m_scpGame.get_tile_type(player_discard.get_last_discarded());	if ( ( GlobalDefines.MJGetTileFlag(tile_discarded) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_YAOCHUU ) != 0 ) { return false; }

		ArrayList	chi_cont		= player_mine.get_yaku().get_info_declare().chi_cont;
		ArrayList	chi_filtered	= new ArrayList();
		// Keeps only chi candidates whose tiles, across all tile_count of them, lack YAOCHUU; n
		// equals tile_count only when the inner loop never broke. The kept entries go, via Clone,
		// into a separate list that find_best_chi sees.
		foreach ( CYaku.player_declare_s chi in chi_cont )
		{
			int				n	= 0;
			for ( ; n < chi.tile_count ; n += 1 )
			{
				if ( ( GlobalDefines.MJGetTileFlag(chi.tiles[n]) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_YAOCHUU ) != 0 ) { break; }
			}
			if ( n == chi.tile_count ) { chi_filtered.Add(chi.Clone()); }
		}
		if ( ! find_best_chi(player_mine,chi_filtered,tile_type_cont) ) { return false; }
		suitable_level = 1;
		return true;
	}

	/// <summary>
	/// Unlike chi, any pon candidate whose first tile is YAOCHUU rejects the whole decision instead
	/// of being filtered out.
	/// </summary>
	public override bool	decide_pon(
							CPlayer				player_mine
						,	ArrayList			tile_type_cont
						,	ref int				suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		if ( ! check_suitable(player_mine,filtered_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE) ) { return false; }
		if ( player_mine == null ) { return false; }

		ArrayList	pon_cont		= player_mine.get_yaku().get_info_declare().pon_cont;
		foreach ( CYaku.player_declare_s pon in pon_cont )
		{
			if ( ( GlobalDefines.MJGetTileFlag(pon.tiles[0]) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_YAOCHUU ) != 0 ) { return false; }
		}

		if ( ! find_best_pon(player_mine,pon_cont,tile_type_cont) ) { return false; }
		suitable_level = 1;
		return true;
	}

	/// <summary>
	/// Looks only at kan_cont entries declared MJPD_KAN. One with a YAOCHUU first tile rejects; an
	/// empty or non-matching list passes with level 1.
	/// </summary>
	public override bool	decide_kan(
							CPlayer				player_mine
						,	ref int				suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		if ( ! check_suitable(player_mine,filtered_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE) ) { return false; }
		if ( player_mine == null ) { return false; }

		ArrayList	kan_cont		= player_mine.get_yaku().get_info_declare().kan_cont;
		foreach ( CYaku.player_declare_s kan in kan_cont )
		{
			if ( kan.declare != GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN ) { continue; }
			if ( ( GlobalDefines.MJGetTileFlag(kan.tiles[0]) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_YAOCHUU ) != 0 ) { return false; }
		}
		suitable_level = 1;
		return true;
	}

	/// <summary>
	/// Same as decide_kan, but only entries declared MJPD_KAN_CLOSED are checked.
	/// </summary>
	public override bool	decide_kan_closed(
							CPlayer				player_mine
						,	ref int				suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		if ( ! check_suitable(player_mine,filtered_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE) ) { return false; }
		if ( player_mine == null ) { return false; }

		ArrayList	kan_cont		= player_mine.get_yaku().get_info_declare().kan_cont;
		foreach ( CYaku.player_declare_s kan in kan_cont )
		{
			if ( kan.declare != GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED ) { continue; }
			if ( ( GlobalDefines.MJGetTileFlag(kan.tiles[0]) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_YAOCHUU ) != 0 ) { return false; }
		}
		suitable_level = 1;
		return true;
	}

	/// <summary>
	/// Same as decide_kan, but only entries declared MJPD_KAN_LATE are checked.
	/// </summary>
	public override bool	decide_kan_late(
							CPlayer				player_mine
						,	ref int				suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		if ( ! check_suitable(player_mine,filtered_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE) ) { return false; }
		if ( player_mine == null ) { return false; }

		ArrayList	kan_cont		= player_mine.get_yaku().get_info_declare().kan_cont;
		foreach ( CYaku.player_declare_s kan in kan_cont )
		{
			if ( kan.declare != GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_LATE ) { continue; }
			if ( ( GlobalDefines.MJGetTileFlag(kan.tiles[0]) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_YAOCHUU ) != 0 ) { return false; }
		}
		suitable_level = 1;
		return true;
	}


	/// <summary>
	/// Fails below AI level 1 or for a null player. Otherwise filtered_tile_cont ends up holding
	/// the meld and hand tiles that lack MJTF_CHUNCHAN.
	/// </summary>
	private bool		check_suitable(
							CPlayer						player_mine
						,	ArrayList					filtered_tile_cont
						,	GlobalDefines.MJ_PLAYER_DECLARE		declare_type
						)
	{
		if ( get_ai_level() < 1 ) { return false; }
		if ( player_mine == null ) { return false; }

		filtered_tile_cont.Clear();
		// Meld tiles are scanned first, and a single YAOCHUU meld tile returns false before the
		// hand is looked at.
		foreach ( GlobalDefines.mj_tile_meld_s meld in player_mine.get_meld_cont() )
		{
			foreach ( Int16 list_pos in meld.tile_cont )
			{
				GlobalDefines.MJ_TILE_TYPE	tile_type	= m_scpGame.get_tile_type(list_pos);
				if ( ( GlobalDefines.MJGetTileFlag(tile_type) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_YAOCHUU ) != 0 ) { return false; }
				filtered_tile_cont.Add(tile_type);
			}
		}
		foreach ( Int16 list_pos in player_mine.get_hand_tile_cont() )
		{
			filtered_tile_cont.Add(m_scpGame.get_tile_type(list_pos));
		}
		// Removes CHUNCHAN tiles in place. i advances only when nothing was removed, because
		// RemoveAt shifts the next element into slot i. For example, a hand with two tiles lacking
		// the flag leaves Count 2.
		for ( int i=0 ; i < filtered_tile_cont.Count ; )
		{
			GlobalDefines.MJ_TILE_TYPE		tile_type	= (GlobalDefines.MJ_TILE_TYPE)filtered_tile_cont[i];
			if ( ( GlobalDefines.MJGetTileFlag(tile_type) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_CHUNCHAN ) != 0 )
			{
				filtered_tile_cont.RemoveAt(i);
				continue;
			}
			i += 1;
		}

		// DRAW passes with one leftover, or with two leftovers when the hand is open or the two
		// are not is_equality; zero or three or more leftovers fail. The call types pass when the
		// hand is open, or when it is menzen with at most one leftover.
		switch ( declare_type )
		{
		case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DRAW:
			if ( filtered_tile_cont.Count == 2 )
			{
				if ( ! player_mine.get_yaku().get_info_anal().menzen ) { return true; }
				if ( ! CYakuUtilities.is_equality((GlobalDefines.MJ_TILE_TYPE)filtered_tile_cont[0],(GlobalDefines.MJ_TILE_TYPE)filtered_tile_cont[1]) ) { return true; }
			}
			else if ( filtered_tile_cont.Count == 1 ) { return true; }
			break;

		case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE:
		case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN:
		case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON:
		case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI:
			if ( player_mine.get_yaku().get_info_anal().menzen )
			{
				if ( filtered_tile_cont.Count <= 1 ) { return true; }
			}
			else { return true; }
			break;
		}

		return false;
	}

	//	CAI_Tanyao ---- END
}
