/*
 * AI strategy that backs a hand holding a triplet or pair of a type flagged MJTF_KAZEHAI or equal
 * to the round or seat wind tile. check_suitable tallies how many of each type are visible and
 * scans the merged melds for such an MJ_IS_SQ meld (sq). It then strips triplets and pairs from a
 * copy of the hand, setting pon or equal when a qualifying group's type shows fewer than 4.
 * Qualifying groups also leave filtered_tile_cont, which becomes the discard candidates. A
 * per-declare switch combines these flags with menzen state, tiles remaining and dora.
 */
using UnityEngine;
using System;
using System.Collections;

class		CAI_Yakuhai
			: CAI_Base
{
	public			CAI_Yakuhai()
	{
	}

	/// <summary>
	/// On a match, returns the first hand tile sharing the chosen discard type's attribute, with
	/// level 2.
	/// </summary>
	public override short
					decide_discard_tile_on_draw(
							CPlayer		player_mine
						,	ref int		suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		if ( ! check_suitable(player_mine,filtered_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DRAW) ) { return 0; }
		if ( player_mine == null) { return -1; }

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

	/// <summary>
	/// Chi and pon both need check_suitable's approval, then the call helper's choice, and report
	/// level 1.
	/// </summary>
	public override bool	decide_chi(
							CPlayer				player_mine
						,	ArrayList			tile_type_cont
						,	ref int				suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		if ( ! check_suitable(player_mine,filtered_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI) ) { return false; }
		if ( player_mine == null ) { return false; }

		CYaku.mj_yaku_jp_c	player_yaku	= player_mine.get_yaku();
		ArrayList		chi_cont		= player_yaku.get_info_declare().chi_cont;
		if ( ! find_best_chi(player_mine,chi_cont,tile_type_cont) ) { return false; }

		suitable_level = 1;
		return true;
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

		CYaku.mj_yaku_jp_c	player_yaku	= player_mine.get_yaku();
		ArrayList		pon_cont		= player_yaku.get_info_declare().pon_cont;
		if ( ! find_best_pon(player_mine,pon_cont,tile_type_cont) ) { return false; }

		suitable_level = 1;
		return true;
	}

	/// <summary>
	/// The three kan overrides differ only in the declare type passed, which selects a different
	/// branch of check_suitable.
	/// </summary>
	public override bool	decide_kan(
							CPlayer				player_mine
						,	ref int				suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		if ( ! check_suitable(player_mine,filtered_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN) ) { return false; }
		suitable_level = 1;
		return true;
	}

	public override bool	decide_kan_closed(
							CPlayer				player_mine
						,	ref int				suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		if ( ! check_suitable(player_mine,filtered_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED) ) { return false; }
		suitable_level = 1;
		return true;
	}

	public override bool	decide_kan_late(
							CPlayer				player_mine
						,	ref int				suitable_level
						)
	{
		ArrayList	filtered_tile_cont	= new ArrayList();
		if ( ! check_suitable(player_mine,filtered_tile_cont,GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_LATE) ) { return false; }
		suitable_level = 1;
		return true;
	}

	private bool		check_suitable(
							CPlayer						player_mine
						,	ArrayList					filtered_tile_cont
						,	GlobalDefines.MJ_PLAYER_DECLARE		declare_type
						)
	{
		if ( get_ai_level() < 1 ) { return false; }
		if ( player_mine == null ) { return false; }

		// The player whose turn it is is the discarder. Its last discard becomes tile_last only
		// for CHI, PON and KAN; otherwise tile_last stays MJTT_UNKNOWN.
		CPlayer	player_discard	= m_scpGame.get_player(m_scpGame.GetPlayerTurn());	if ( player_discard == null ) { return false; }
		GlobalDefines.MJ_TILE_TYPE	tile_last	= GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
		if ( GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI == declare_type || GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON == declare_type || GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN == declare_type ) { tile_last = m_scpGame.get_tile_type(player_discard.get_last_discarded()); }

		foreach ( Int16 list_pos in player_mine.get_hand_tile_cont() )
		{
			filtered_tile_cont.Add(m_scpGame.get_tile_type(list_pos));
		}
		// hand_tile_cont is scanned and consumed group by group, while filtered_tile_cont loses
		// only the qualifying groups.
		ArrayList		hand_tile_cont		= (ArrayList)filtered_tile_cont.Clone();
		// Visible count per type: opened tiles plus the player's own hand, with one copy of
		// tile_last taken off.
		int[]			opened_numbers		= new int[38];
		foreach ( Int16 tile_pos in m_scpGame.get_opened_tile_cont() )
		{
			opened_numbers[(int)m_scpGame.get_tile_type(tile_pos)] += 1;
		}
		foreach ( GlobalDefines.MJ_TILE_TYPE tile_type in hand_tile_cont )
		{
			opened_numbers[(int)tile_type] += 1;
		}
		opened_numbers[(int)tile_last]	-= 1;

		// The counts at indices 5 and 6 (likewise 15/16 and 25/26) are added together and both
		// slots set to the sum, so each pair reads as one count.
		opened_numbers[5]	+= (opened_numbers[6]);
		opened_numbers[15]	+= (opened_numbers[16]);
		opened_numbers[25]	+= (opened_numbers[26]);
		opened_numbers[6]	= opened_numbers[5];
		opened_numbers[16]	= opened_numbers[15];
		opened_numbers[26]	= opened_numbers[25];

		// sq becomes true when any merged meld passing MJ_IS_SQ has a first tile flagged KAZEHAI
		// or equal to the round or seat wind tile.
		bool	sq		= false;
		CYaku.mj_yaku_jp_c		player_mine_yaku		= player_mine.get_yaku();
		GlobalDefines.mj_melds_type_s[]	player_mine_declares	= player_mine_yaku.get_info_meld().melds_merged;
		for ( int n=0 ; n < player_mine_yaku.get_info_meld().meld_count ; n += 1 )
		{
			if ( ! GlobalDefines.MJ_IS_SQ(player_mine_declares[n].meld_type) ) { continue; }
			if ( ( GlobalDefines.MJGetTileFlag(player_mine_declares[n].tiles[0]) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_KAZEHAI ) != 0
				||
				player_mine_declares[n].tiles[0] == (int)CYakuUtilities.get_tile_from_wind(m_scpGame.get_wind())
				||
				player_mine_declares[n].tiles[0] == (int)CYakuUtilities.get_tile_from_wind(player_mine.get_wind())
				) {	sq = true; }
		}

		bool	pon		= false;
		bool	equal	= false;
		int						i	= 0, j	= 0, k	= 0;
		// A qualifying triplet is removed by value from filtered_tile_cont. pon is set only if
		// fewer than 4 of that type are visible. Every triplet found leaves the copy, and the scan
		// stops once fewer than 3 tiles remain.
		while ( CYakuUtilities.is_meld_pon(hand_tile_cont,ref i,ref j,ref k) )
		{
			if ( ( GlobalDefines.MJGetTileFlag((GlobalDefines.MJ_TILE_TYPE)hand_tile_cont[i]) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_KAZEHAI ) != 0
				||
				(int)hand_tile_cont[i] == (int)CYakuUtilities.get_tile_from_wind(m_scpGame.get_wind())
				||
				(int)hand_tile_cont[i] == (int)CYakuUtilities.get_tile_from_wind(player_mine.get_wind())
				)
			{
				filtered_tile_cont.Remove(hand_tile_cont[k]);
				filtered_tile_cont.Remove(hand_tile_cont[j]);
				filtered_tile_cont.Remove(hand_tile_cont[i]);
				if ( opened_numbers[(int)hand_tile_cont[i]] < 4 ) { pon = true; }
			}
			hand_tile_cont.RemoveAt(k);
			hand_tile_cont.RemoveAt(j);
			hand_tile_cont.RemoveAt(i);
			if ( hand_tile_cont.Count < 3 ) { break; }
		}
		// Pairs are handled the same way on what remains of the copy, setting equal and stopping
		// below 2 tiles.
		if ( hand_tile_cont.Count >= 2 )
		{
			while ( CYakuUtilities.is_meld_equality(hand_tile_cont,ref i,ref j) )
			{
				if ( ( GlobalDefines.MJGetTileFlag((GlobalDefines.MJ_TILE_TYPE)hand_tile_cont[i]) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_KAZEHAI ) != 0
					||
					(int)hand_tile_cont[i] == (int)CYakuUtilities.get_tile_from_wind(m_scpGame.get_wind())
					||
					(int)hand_tile_cont[i] == (int)CYakuUtilities.get_tile_from_wind(player_mine.get_wind())
					)
				{
					filtered_tile_cont.Remove(hand_tile_cont[j]);
					filtered_tile_cont.Remove(hand_tile_cont[i]);
					if ( opened_numbers[(int)hand_tile_cont[i]] < 4 ) { equal = true; }
				}
				hand_tile_cont.RemoveAt(j);
				hand_tile_cont.RemoveAt(i);
				if ( hand_tile_cont.Count < 2 ) { break; }
			}
		}

		switch ( declare_type )
		{
		// DRAW passes when a qualifying triplet or pair was found and the copy still has unused
		// tiles.
		case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DRAW:
			if ( pon || equal )
			{
				if ( hand_tile_cont.Count == 0 ) { return false; }
				return true;
			}
			break;

		// CHI passes on sq. Otherwise it needs pon with either an open hand or a menzen hand with
		// fewer than 35 tiles remaining.
		case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI:
			if ( sq ) { return true; }
			if ( pon )
			{
				if ( player_mine_yaku.get_info_anal().menzen )
				{
					if ( m_scpGame.get_tile_remain() < 35 ) { return true; }
				}
				else { return true; }
			}
			break;

		// PON also passes at once when the offered tile itself is KAZEHAI or a wind match.
		case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON:
			if ( ( GlobalDefines.MJGetTileFlag(tile_last) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_KAZEHAI ) != 0 || tile_last == CYakuUtilities.get_tile_from_wind(m_scpGame.get_wind()) || tile_last == CYakuUtilities.get_tile_from_wind(player_mine.get_wind()) ) { return true; }
			if ( sq ) { return true; }
			if ( pon )
			{
				if ( player_mine_yaku.get_info_anal().menzen )
				{
					if ( m_scpGame.get_tile_remain() < 35 ) { return true; }
				}
				else { return true; }
			}
			break;

		// For a qualifying offered tile, KAN needs dora: a dora tile whose g_dora_attrs entry
		// equals the attribute of tile_last, or tile_last flagged MJTF_RED. A non-qualifying
		// offered tile falls back to sq.
		case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN:
			if ( ( GlobalDefines.MJGetTileFlag(tile_last) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_KAZEHAI ) != 0 || tile_last == CYakuUtilities.get_tile_from_wind(m_scpGame.get_wind()) || tile_last == CYakuUtilities.get_tile_from_wind(player_mine.get_wind()) )
			{
				bool	dora	= false;
				foreach ( Int16 tile_pos in m_scpGame.get_dora_cont() )
				{
					GlobalDefines.MJ_TILE_TYPE		tile_type	= m_scpGame.get_tile_type(tile_pos);
					if ( GlobalDefines.g_dora_attrs[(int)tile_type] == GlobalDefines.MJGetTileAttr(tile_last) ) { dora = true; }
				}
				if ( ( GlobalDefines.MJGetTileFlag(tile_last) & (int)GlobalDefines.MJ_TILE_FLAG.MJTF_RED ) != 0 ) { dora = true; }
				if ( dora ) { return true; }
			}
			else if ( sq ) { return true; }
			break;

		// Closed and late kan depend only on sq; every other outcome ends in false.
		case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED:
			if ( sq ) { return true; }
			break;

		case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_LATE:
			if ( sq ) { return true; }
			break;
		}

		if ( filtered_tile_cont.Count == 0 ) { return false; }
		return false;
	}

	//	CAI_Yakuhai ---- END
}
