/*
 * Server side of a scripted four-seat mahjong tutorial: it overrides the CServer state handlers so
 * each chapter and scene is built from the XML table tutorial_setting instead of a random deal.
 * setting_table_on_chapter and setting_table_on_scene walk the table_setting, level, chapter and
 * scene nodes, collect per-seat strings, and pass them to the tuto_* writers. Those writers put
 * tile types into m_game.tiles, record slot indexes in hands, discards and melds, and advance the
 * shared m_game.drawing counter. During play, OnStateGukDraw swaps in scripted draw tiles, and
 * on_tutorial_check_answer grades a player's declaration against the scene's answer nodes through
 * load_right_answer. The state handlers send the matching packets and move the server to its next
 * state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CTutoServer : CServer
{
	/// <summary>
	/// Raw per-seat scene data as read from the XML: tile lists separated by a comma and a space,
	/// plus up to four meld strings and up to ten declare strings gathered by
	/// setting_table_on_scene. Entries stay String.Empty when the XML gives no text, and
	/// setting_table_on_scene passes them on unparsed to the matching tuto_student_* method.
	/// </summary>
	public class mj_student_setting_data_s
	{
		public string hand_tiles = String.Empty;
		public string discarded_tiles = String.Empty;
		public ArrayList melds = new ArrayList();
		public string draw_tiles = String.Empty;
		public string discard_tiles = String.Empty;
		public ArrayList declares = new ArrayList();
	}
	
	/// <summary>
	/// Tutorial controller that supplies the scene indexes, the local uid and the gesture and deal
	/// flags; if it is still null when OnStateTutoStartUp runs, it is looked up on the GameObject
	/// named Game.
	/// </summary>
	public CTutorial m_scpTutorial = null;
	/// <summary>
	/// Last declaration remembered by check_tutorial_goal_check; every scene startup resets it to
	/// MJPD_NONE with no tiles, so the first answer checked in a scene always differs from it.
	/// </summary>
	public CYaku.player_declare_s m_bad_answer = new CYaku.player_declare_s();

	public CTutoServer()
	{
	}
	
	/// <summary>
	/// Always true here; OnStateGukDraw checks it before swapping in scripted draw tiles.
	/// </summary>
	public bool is_this_tutorial_server()
	{
		return true;
	}
	
	/// <summary>
	/// Reads the chapter's round wind from tutorial_setting, then clears the cold-game and
	/// chapter-clear flags; OnStateTutoChapterStartUp calls it before resetting scores and sending
	/// m_jan.
	/// </summary>
	public override void on_tutorial_chapter_startup()
	{
		setting_table_on_chapter("tutorial_setting");
		m_game.coldgame = false;
		m_game.tutorial_chapter_clear = false;
	}

	/// <summary>
	/// Rebuilds the table for the current scene: it restores and reshuffles the full wall, zeroes
	/// the wall counters, prepares the scene info, and then lets setting_table_on_scene overwrite
	/// chosen wall slots with scripted tiles. OnStateTutoSceneReset calls it, so every retry of a
	/// scene starts from a freshly shuffled wall.
	/// </summary>
	public override void on_tutorial_scene_startup()
	{
		// ダミー牌を配置するため、牌山を4赤ルールで初期化する
		for( int i = 0; i < m_game.tiles.Length; ++i )
		{
			m_game.tiles[i] = GlobalDefines.g_tile_setup_red4[i];
		}
		
		// 牌山をシャッフルし直す
		CUtil.ShuffleTile(m_game.tiles);
		// With broken at 0, every wall index computed later as broken+drawing or broken-6-2i
		// counts straight from slot 0, so the first dealt tile is slot 0 and the first dora
		// indicator is slot 130.
		m_game.broken = 0;
		m_game.drawing = 0;
		m_game.kan_drawing = 0;
		// One indicator starts revealed; setting_table_on_scene sets this to 0 when deal_ani is
		// on, and each kan meld in the script adds one.
		m_game.dora_count = 1;
		
		// チュートリアルのシーンのカード情報を設定します。
		m_scpTutorial.m_tutorial_info.startup_scene( m_scpTutorial.m_tutorial_info.get_scene_clear_count() );
		
		// Must come after the shuffle and the counter reset, because the tuto_* writers place
		// types into slots computed from broken and drawing, and a later shuffle would scatter
		// them.
		setting_table_on_scene("tutorial_setting");
		tuto_setting_remain_tiles();
		
		// Forgets the previous scene's remembered answer, so check_tutorial_goal_check treats the
		// first answer of this scene as new.
		m_bad_answer.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE;
		m_bad_answer.tile_count = 0;
	}
	
	/// <summary>
	/// Grades a declaration by the local student against the scene's answer nodes. Each pass asks
	/// load_right_answer for the nLoop-th answer node that fits the declare and the input style. If
	/// that node's tiles don't match, the loop moves on to the next fitting node, so a scene can
	/// list several accepted answers. Returns MJTA_PASS when the check doesn't apply, MJTA_BAD once
	/// the candidates run out, and otherwise MJTA_GOOD, or MJTA_GOOD offset by nStep, which
	/// load_right_answer fills from answer_type.
	/// </summary>
	public override MJ_TUTORIAL_ANSWER_TYPE on_tutorial_check_answer( sbyte player, CYaku.player_declare_s answer, GlobalDefines.MJ_TILE_TYPE type, ref int nStep, ref int nGoal )
	{
		// Declarations by other seats, or made outside the moment the tutorial expects an answer,
		// pass through ungraded.
		if(player != get_student_index( GlobalDefines.MJ_POSITION.MJP_MINE ) || m_scpTutorial.m_tutorial_info.get_answer_timing() == false)
		{
			return MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS;
		}
		
		CYaku.player_declare_s	right_answer = new CYaku.player_declare_s();

		// Set only once, before the loop: load_right_answer writes declare only when the node has
		// a declare attribute, so a first fitting node without one leaves NONE and the check
		// returns MJTA_PASS.
		right_answer.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE;
		
		int	nLoop = 0;
		while(true)
		{
			// nLoop picks which fitting answer node to load: 0 is the first, 1 the second, and so
			// on.
			if( load_right_answer( "tutorial_setting", right_answer, answer.declare, ref nStep, ref nGoal, nLoop ) == false )
			{
				// No further candidate exists, so the answer is graded wrong; nStep is set to 4
				// for the caller together with MJTA_BAD.
				nStep = 4;
				return MJ_TUTORIAL_ANSWER_TYPE.MJTA_BAD;
			}
			
			if( right_answer.declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE )
			{
				return MJ_TUTORIAL_ANSWER_TYPE.MJTA_PASS;
			}
			
			// load_right_answer accepts only nodes whose declare is absent or equal to
			// answer.declare, so this compares declarations of the same kind.
			if( answer.declare == right_answer.declare )
			{
				int i = 0;
				switch(right_answer.declare)
				{
				case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_AGARI :
				case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RON :
					// A win is right if the tile in answer.tiles[0] has the same attribute as any
					// listed tile; unlike the other cases, this returns plain MJTA_GOOD without
					// the nStep offset.
					for( i = 0; i < right_answer.tile_count; ++i )
					{
						if( GlobalDefines.MJGetTileAttr(right_answer.tiles[i]) == GlobalDefines.MJGetTileAttr(answer.tiles[0]) )
						{
							return MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD;
						}
					}
					break;
				case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED :
				case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_LATE :
				case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN :
				case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON :
				case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI :
					{
						// Calls must match tile for tile, in the listed order, by attribute.
						// Example: listed attributes A, B, C against answered A, C, B break at i =
						// 1, so i never reaches 3 and this node is rejected.
						if( right_answer.tile_count == answer.tile_count )
						{
							for( i = 0; i < right_answer.tile_count; i++ )
							{
								if( GlobalDefines.MJGetTileAttr(right_answer.tiles[i]) != GlobalDefines.MJGetTileAttr(answer.tiles[i]) )
								{
									break;
								}
							}
							
							if( i == answer.tile_count )
							{
								// Answer types of 4 and above also run the goal check, which may
								// zero nGoal.
								if(nStep >= 4)
								{
									check_tutorial_goal_check(answer, nStep, ref nGoal );
								}
								// The result is an offset into the enum: with answer_type 2, this
								// returns the value two places past MJTA_GOOD.
								return MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD + nStep;
							}
						}
					}
					break;
				case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DISCARD :
					// A discard is judged by the type parameter, not by answer.tiles; it is right
					// if any listed tile has the same attribute.
					for( i = 0; i < right_answer.tile_count; ++i )
					{
						if( GlobalDefines.MJGetTileAttr(right_answer.tiles[i]) == GlobalDefines.MJGetTileAttr(type) )
						{
							if(nStep >= 4)
							{
								check_tutorial_goal_check(answer, nStep, ref nGoal );
							}
							return MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD + nStep;
						}
					}
					break;
				// These declarations need no tile comparison; reaching this point with a matching
				// declare is enough.
				case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RIICHI :
				case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_9TILE9TYPE :
				case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PASS :
					return MJ_TUTORIAL_ANSWER_TYPE.MJTA_GOOD + nStep;
				}
			}
			
			// The tiles didn't match this candidate, so the next pass tries the next answer node
			// that fits the same filters.
			nLoop++;
		}
	}
	
	/// <summary>
	/// Keeps nGoal, whatever load_right_answer left there, only when the answer repeats
	/// m_bad_answer. Any other answer is remembered and nGoal is set to 0. With the same declare, a
	/// difference at any tile index counts as new, while no tiles, or all tiles equal, keeps the
	/// goal. on_tutorial_check_answer calls it only for answer types of 4 and above.
	/// </summary>
	public void check_tutorial_goal_check( CYaku.player_declare_s answer, int nStep, ref int nGoal )
	{
		if( answer.declare == m_bad_answer.declare )
		{
			if( answer.tile_count > 0 )
			{
				for( int i = 0; i < answer.tile_count; ++i )
				{
					// Tiles are compared by their raw type values, not by attribute, up to
					// answer.tile_count; the first difference ends the check.
					if( answer.tiles[i] != m_bad_answer.tiles[i] )
					{
						m_bad_answer = answer;
			
						nGoal = 0;
						
						return;
					}
				}
			}
		}
		else
		{
			// A different kind of declaration always counts as a new answer.
			m_bad_answer = answer;
			
			nGoal = 0;
		}
	}

	//
	// チュートリアルの設定を初期化する処理
	//
	public void tuto_round_wind( string round_wind )
	{
		// Unrecognised or empty names, including the empty string from a chapter without
		// round_wind, leave m_game.jan unchanged.
		if( string.Compare( round_wind, "ton" ) == 0 )
		{
			m_game.jan = (sbyte)(GlobalDefines.MJ_WIND.MJW_TON);
		}
		else if( string.Compare( round_wind, "nan" ) == 0 )
		{
			m_game.jan = (sbyte)(GlobalDefines.MJ_WIND.MJW_NAN);
		}
		else if( string.Compare( round_wind, "sha" ) == 0 )
		{
			m_game.jan = (sbyte)(GlobalDefines.MJ_WIND.MJW_SHA);
		}
		else if( string.Compare( round_wind, "pei" ) == 0 )
		{
			m_game.jan = (sbyte)(GlobalDefines.MJ_WIND.MJW_PEI);
		}
	}
	
	/// <summary>
	/// Sets the seat rotation so the local player holds the requested seat wind. player_lead is the
	/// seat that receives wind value 0, and each seat's wind is its distance upward from that lead.
	/// Example: local seat 2 asking for a wind with value 1 gives lead (2-1+4)%4 = 1, and seat 2
	/// then gets (2-1+4)%4 = 1 back.
	/// </summary>
	public void tuto_my_wind( string my_wind )
	{
		GlobalDefines.MJ_WIND	wind = GlobalDefines.MJ_WIND.MJW_NONE;
		
		if( string.Compare( my_wind, "ton" ) == 0 )
		{
			wind = GlobalDefines.MJ_WIND.MJW_TON;
		}
		else if( string.Compare( my_wind, "nan" ) == 0 )
		{
			wind = GlobalDefines.MJ_WIND.MJW_NAN;
		}
		else if( string.Compare( my_wind, "sha" ) == 0 )
		{
			wind = GlobalDefines.MJ_WIND.MJW_SHA;
		}
		else if( string.Compare( my_wind, "pei" ) == 0 )
		{
			wind = GlobalDefines.MJ_WIND.MJW_PEI;
		}
		
		// Falls back to seat 0 if no seat's uid matches the local uid.
		sbyte	my_index = 0;
		for( sbyte i=0; i<4; i++ )
		{
			if( m_game.players[i].uid == m_scpTutorial.GetMyUID() )
			{
				my_index = i;
				break;
			}
		}
		
		// The +4 keeps the left operand from going negative before %4. Example: seat 0 with wind
		// value 3 gives (0-3+4)%4 = 1 rather than a negative remainder.
		m_game.player_lead = (sbyte)((my_index-(sbyte)wind+4)%4);
		
		for( sbyte i=0; i<4; i++ )
		{
			m_game.players[i].wind = (GlobalDefines.MJ_WIND)((i-m_game.player_lead+4)%4);
		}
	}
	
	/// <summary>
	/// Gives the turn to the seat whose wind, as set by tuto_my_wind, matches the name. It must
	/// therefore run after tuto_my_wind, and a name that matches no seat leaves player_turn
	/// unchanged.
	/// </summary>
	public void tuto_turn_wind( string turn_wind )
	{
		GlobalDefines.MJ_WIND	wind = GlobalDefines.MJ_WIND.MJW_NONE;
		
		if( string.Compare( turn_wind, "ton" ) == 0 )
		{
			wind = GlobalDefines.MJ_WIND.MJW_TON;
		}
		else if( string.Compare( turn_wind, "nan" ) == 0 )
		{
			wind = GlobalDefines.MJ_WIND.MJW_NAN;
		}
		else if( string.Compare( turn_wind, "sha" ) == 0 )
		{
			wind = GlobalDefines.MJ_WIND.MJW_SHA;
		}
		else if( string.Compare( turn_wind, "pei" ) == 0 )
		{
			wind = GlobalDefines.MJ_WIND.MJW_PEI;
		}
		
		for( sbyte i=0; i<4; i++ )
		{
			if( m_game.players[i].wind == wind )
			{
				m_game.player_turn = i;
				break;
			}
		}
	}

	/// <summary>
	/// Writes scripted dora indicators downward from the wall break, two slots apart. With broken
	/// at 0, the first indicator goes to slot (0-6+136)%136 = 130 and the second to 128; the +136
	/// keeps the index positive before the modulo. An empty or missing list leaves the shuffled
	/// indicators in place.
	/// </summary>
	public void tuto_dora_tiles( string src_tiles )
	{
		if( src_tiles == null || src_tiles.Length == 0 )
		{
			return;
		}
		
		string[]	str_sub = new string[1];
		
		str_sub[0] = ", ";
		
		string[]	groups = src_tiles.Split( str_sub, System.StringSplitOptions.None );
		for( int i=0; i<groups.Length; i++ )
		{
			m_game.tiles[(m_game.broken-6-(2*i)+136)%136] = GlobalDefines.MJWcsToTiletype( groups[i] );
		}
	}

	/// <summary>
	/// Writes the ura-dora into the wall slot just after each dora indicator (CServer.URA_DORA_INDEX).
	/// </summary>
	public void tuto_uradora_tiles( string src_tiles )
	{
		if( src_tiles == null || src_tiles.Length == 0 )
		{
			return;
		}
		
		string[]	str_sub = new string[1];
		
		str_sub[0] = ", ";
		
		string[]	groups = src_tiles.Split( str_sub, System.StringSplitOptions.None );
		for( int i=0; i<groups.Length; i++ )
		{
			// With broken at 0, the first ura tile goes to 131 and the second to 129.
			m_game.tiles[(m_game.broken-6-(2*i)+1+136)%136] = GlobalDefines.MJWcsToTiletype( groups[i] );
		}
	}
	
	/// <summary>
	/// Fills one seat's hand and sets hand_count to the number of tiles placed. Without the deal
	/// effect, tiles take consecutive wall slots from broken+drawing. With the effect that deal_ani
	/// turns on, slots follow a fixed layout of four-tile blocks per seat. Seats other than the
	/// local one get placeholder MJTT_CRKS1 tiles when they have no list.
	/// </summary>
	public void tuto_student_hand_tiles( sbyte idx_player, string src_tiles )
	{
		// A null list empties the hand; setting_table_on_scene always passes at least
		// String.Empty, so this case arises only from other callers.
		if( src_tiles == null )
		{
			m_game.players[idx_player].hand_count = 0;
			return;
		}
		
		int		ii = 0;
		
		if( m_game.tutorial_scene_startup_effect == false )
		{
			if( src_tiles.Length == 0 )
			{
				// An empty list deals 13 tiles from the shuffled wall and keeps their shuffled
				// types; only the hand's slot indexes are recorded.
				for( ii=0; ii<13; ii++ )
				{
					short	idx_tiles = (short)((m_game.broken+m_game.drawing+136)%136);
					
					m_game.players[idx_player].hands[ii] = idx_tiles;

					m_game.drawing++;
				}
			}
			else
			{
				string[]	str_sub = new string[1];
				
				str_sub[0] = ", ";
				
				string[]	hand_tiles = src_tiles.Split( str_sub, System.StringSplitOptions.None );
				// Each listed tile is written into the next wall slot and drawing advances, so
				// later hands, rivers and meld tiles continue from where this hand stops.
				for( ii=0; ii<hand_tiles.Length; ii++ )
				{
					short	idx_tiles = (short)((m_game.broken+m_game.drawing+136)%136);
					
					m_game.tiles[idx_tiles] = GlobalDefines.MJWcsToTiletype( hand_tiles[ii] );
					
					m_game.players[idx_player].hands[ii] = idx_tiles;
					
					m_game.drawing++;
				}
			}
		}
		else
		{
			short		basic_tiles = 0;
			// The seat's first four-tile block starts at 4 times its distance from the lead.
			// Example: lead 0 and seat 1 start at slot 4.
			sbyte		section_set = (sbyte)(((m_game.player_lead+idx_player)%4) * 4);
			
			if( get_student_index( GlobalDefines.MJ_POSITION.MJP_MINE ) == idx_player )
			{
				string[]	str_sub = new string[1];
				
				str_sub[0] = ", ";
				
				string[]	hand_tiles = src_tiles.Split( str_sub, System.StringSplitOptions.None );
				for( ii=0; ii<hand_tiles.Length; ii++ )
				{
					// The 13th tile (ii = 12) switches to single-tile spacing: section_set drops
					// to the seat distance. Example: with lead 0 and seat 1, tiles land on 4-7,
					// 20-23 and 36-39, then on 3*16+0+1 = 49.
					if( ii + 1 == 13 )
					{
						section_set /= 4;
					}
					
					// These slots ignore broken, which on_tutorial_scene_startup has just set to
					// 0. After four 13-tile hands, drawing is 52, so the next writer, which uses
					// broken+drawing, starts at slot 52, just past slots 0-51 that this layout
					// fills.
					basic_tiles = (short)((ii/4)*16 + (ii%4) + section_set);

					m_game.players[idx_player].hands[ii] = basic_tiles;

					m_game.tiles[basic_tiles] = GlobalDefines.MJWcsToTiletype( hand_tiles[ii] );
					
					m_game.drawing++;
				}
			}
			else
			{
				if( src_tiles.Length == 0 )
				{
					for( ii=0; ii<13; ii++ )
					{
						if( ii + 1 == 13 )
						{
							section_set /= 4;
						}
						
						basic_tiles = (short)((ii/4)*16 + (ii%4) + section_set);
						
						// Placeholder type for tiles of seats whose hand isn't scripted.
						m_game.tiles[basic_tiles] = GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS1;
						
						m_game.players[idx_player].hands[ii] = basic_tiles;

						m_game.drawing++;
					}
				}
				else
				{
					string[]	str_sub = new string[1];
					
					str_sub[0] = ", ";
					
					string[]	hand_tiles = src_tiles.Split( str_sub, System.StringSplitOptions.None );
					for( ii=0; ii<hand_tiles.Length; ii++ )
					{
						if( ii + 1 == 13 )
						{
							section_set /= 4;
						}
						
						basic_tiles = (short)((ii/4)*16 + (ii%4) + section_set);

						m_game.players[idx_player].hands[ii] = basic_tiles;

						m_game.tiles[basic_tiles] = GlobalDefines.MJWcsToTiletype( hand_tiles[ii] );
						
						m_game.drawing++;
					}
				}
			}
		}
		
		// ii ends at the number of tiles written, which is 13 in the cases with an empty list.
		m_game.players[idx_player].hand_count = (short)(ii);
	}
	
	/// <summary>
	/// Places a seat's river: each listed tile takes the next wall slot at broken+drawing and its
	/// index goes into discards, so melds written later can find called tiles there by type.
	/// </summary>
	public void tuto_student_discarded_tiles( sbyte idx_player, string src_tiles )
	{
		if( src_tiles == null || src_tiles.Length == 0 )
		{
			m_game.players[idx_player].discard_count = 0;
			return;
		}
		
		int		ii;

		string[]	str_sub = new string[1];
		
		str_sub[0] = ", ";
		
		string[]	discarded_tiles = src_tiles.Split( str_sub, System.StringSplitOptions.None );
		for( ii=0; ii<discarded_tiles.Length; ii++ )
		{
			short	idx_tiles = (short)((m_game.broken+m_game.drawing+136)%136);
			
			m_game.tiles[idx_tiles] = GlobalDefines.MJWcsToTiletype( discarded_tiles[ii] );
			
			m_game.players[idx_player].discards[ii] = idx_tiles;
			
			m_game.drawing++;
		}
		
		m_game.players[idx_player].discard_count = (short)(ii);
		
		// Clears the deal-effect flag as soon as any seat has a scripted river.
		// setting_table_on_scene writes all hands first, so this affects only later readers, not
		// this scene's hands.
		m_game.tutorial_scene_startup_effect = false;
	}
	
	/// <summary>
	/// Builds a seat's open and closed melds from strings of the form type, source seat, then
	/// tiles, each split on a comma and a space. Tiles from the seat's own hand take fresh wall
	/// slots. The called tile is not copied; it is linked to the first slot in the source seat's
	/// discards that has the same type. Kan melds also raise dora_count and the seat's kan_count,
	/// and their first tile comes from the kan slots below the break.
	/// </summary>
	public void tuto_student_melds( sbyte idx_player, ArrayList src_melds )
	{
		if( src_melds == null || src_melds.Count == 0 )
		{
			m_game.players[idx_player].meld_count = 0;
			return;
		}

		for( int ii=0; ii<src_melds.Count; ii++ )
		{
			int							tiles_count = 0;
			string[]					str_sub = new string[1];
			string						src_one_meld = (string)src_melds[ii];

			str_sub[0] = ", ";

			string[]					groups = src_one_meld.Split( str_sub, System.StringSplitOptions.None );
			CServer.mj_player_meld_s	set_melds = m_game.players[idx_player].melds[ii];

			for( int jj=0; jj<groups.Length; jj++ )
			{
				if( jj == 0 )	// type
				{
					if( string.Compare(groups[jj], "chi") == 0 )
					{
						set_melds.meld_type = GlobalDefines.MJ_MELD_TYPE.MJMT_CHI_OPEN;
						set_melds.tile_count = 3;
					}
					else if( string.Compare(groups[jj], "pon") == 0 )
					{
						set_melds.meld_type = GlobalDefines.MJ_MELD_TYPE.MJMT_PON_OPEN;
						set_melds.tile_count = 3;
					}
					else if( string.Compare(groups[jj], "kan_open") == 0 )
					{
						set_melds.meld_type = GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_OPEN;
						set_melds.tile_count = 4;
						
						m_game.dora_count++;
						m_game.players[idx_player].kan_count++;
					}
					else if( string.Compare(groups[jj], "kan_close") == 0 )
					{
						set_melds.meld_type = GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_CLOSED;
						set_melds.tile_count = 4;
						
						m_game.dora_count++;
						m_game.players[idx_player].kan_count++;
					}
					else if( string.Compare(groups[jj], "kan_late") == 0 )
					{
						set_melds.meld_type = GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_LATE;
						set_melds.tile_count = 4;
						
						m_game.dora_count++;
						m_game.players[idx_player].kan_count++;
					}
				}
				else if( jj == 1 )	// stolen_player
				{
					// Seat keywords are relative to the local player and are mapped through
					// get_student_index; an unknown keyword leaves stolen_player as it was.
					if( string.Compare(groups[jj], "mine") == 0 )
					{
						set_melds.stolen_player = get_student_index( GlobalDefines.MJ_POSITION.MJP_MINE );
					}
					else if( string.Compare(groups[jj], "right") == 0 )
					{
						set_melds.stolen_player = get_student_index( GlobalDefines.MJ_POSITION.MJP_RIGHT );
					}
					else if( string.Compare(groups[jj], "across") == 0 )
					{
						set_melds.stolen_player = get_student_index( GlobalDefines.MJ_POSITION.MJP_ACROSS );
					}
					else if( string.Compare(groups[jj], "left") == 0 )
					{
						set_melds.stolen_player = get_student_index( GlobalDefines.MJ_POSITION.MJP_LEFT );
					}
				}
				else				// tiles
				{
					switch( set_melds.meld_type )
					{
					case GlobalDefines.MJ_MELD_TYPE.MJMT_CHI_OPEN :
						// The first two tiles of a chi or pon come from the seat's own hand,
						// written into the wall.
						if( tiles_count == 0 || tiles_count == 1 )
						{
							short	idx_tiles = (short)((m_game.broken+m_game.drawing+136)%136);
							
							m_game.tiles[idx_tiles] = GlobalDefines.MJWcsToTiletype( groups[jj] );
							set_melds.tiles[tiles_count] = idx_tiles;
							
							m_game.drawing++;
						}
						else if( tiles_count == 2 )
						{
							// The third tile is the called one. It is matched by exact type
							// against the source seat's discards, in order, and if none matches,
							// the slot keeps its previous index.
							GlobalDefines.MJ_TILE_TYPE	tile_type = GlobalDefines.MJWcsToTiletype(groups[jj]);
							mj_player_s					player_s = m_game.players[set_melds.stolen_player];
							
							for( short kk=0; kk<player_s.discard_count; kk++ )
							{
								GlobalDefines.MJ_TILE_TYPE dis_tile_type = m_game.tiles[player_s.discards[kk]];
								
								if(tile_type == dis_tile_type)
								{
									set_melds.tiles[tiles_count] = player_s.discards[kk];
									break;
								}
							}
						}
						
						tiles_count++;
						break;
					case GlobalDefines.MJ_MELD_TYPE.MJMT_PON_OPEN :
						if( tiles_count == 0 || tiles_count == 1 )
						{
							short	idx_tiles = (short)((m_game.broken+m_game.drawing+136)%136);
							
							m_game.tiles[idx_tiles] = GlobalDefines.MJWcsToTiletype( groups[jj] );
							set_melds.tiles[tiles_count] = idx_tiles;
							
							m_game.drawing++;
						}
						else if( tiles_count == 2 )
						{
							GlobalDefines.MJ_TILE_TYPE	tile_type = GlobalDefines.MJWcsToTiletype(groups[jj]);
							mj_player_s					player_s = m_game.players[set_melds.stolen_player];
							
							for( short kk=0; kk<player_s.discard_count; kk++ )
							{
								GlobalDefines.MJ_TILE_TYPE dis_tile_type = m_game.tiles[player_s.discards[kk]];
								
								if(tile_type == dis_tile_type)
								{
									set_melds.tiles[tiles_count] = player_s.discards[kk];
									break;
								}
							}
						}
						
						tiles_count++;
						break;
					case GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_OPEN :
						if( tiles_count == 0 )
						{
							// Kan tiles come from the slots just below the break, in an order
							// given by kan_drawing^1. With broken at 0, counts 0, 1, 2 and 3 give
							// (0-1-1+136)%136 = 134, then 135, 132 and 133.
							short	idx_tiles = (short)((m_game.broken-(m_game.kan_drawing^1)-1+136)%136);
							
							m_game.tiles[idx_tiles] = GlobalDefines.MJWcsToTiletype( groups[jj] );
							set_melds.tiles[tiles_count] = idx_tiles;
							
							m_game.kan_drawing++;
						}
						else if( tiles_count == 1 || tiles_count == 2 )
						{
							short	idx_tiles = (short)((m_game.broken+m_game.drawing+136)%136);
							
							m_game.tiles[idx_tiles] = GlobalDefines.MJWcsToTiletype( groups[jj] );
							set_melds.tiles[tiles_count] = idx_tiles;
							
							m_game.drawing++;
						}
						else if( tiles_count == 3 )
						{
							// For an open kan, the fourth tile is the called one, taken from the
							// source seat's discards.
							GlobalDefines.MJ_TILE_TYPE	tile_type = GlobalDefines.MJWcsToTiletype(groups[jj]);
							mj_player_s					player_s = m_game.players[set_melds.stolen_player];
							
							for( short kk=0; kk<player_s.discard_count; kk++ )
							{
								GlobalDefines.MJ_TILE_TYPE dis_tile_type = m_game.tiles[player_s.discards[kk]];
								
								if(tile_type == dis_tile_type)
								{
									set_melds.tiles[tiles_count] = player_s.discards[kk];
									break;
								}
							}
						}
						
						tiles_count++;
						break;
					case GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_CLOSED :
						if( tiles_count == 0 )
						{
							short	idx_tiles = (short)((m_game.broken-(m_game.kan_drawing^1)-1+136)%136);
							
							m_game.tiles[idx_tiles] = GlobalDefines.MJWcsToTiletype( groups[jj] );
							set_melds.tiles[tiles_count] = idx_tiles;
							
							m_game.kan_drawing++;
						}
						else
						{
							// A closed kan has no called tile, so its second to fourth tiles all
							// come from the wall.
							short	idx_tiles = (short)((m_game.broken+m_game.drawing+136)%136);
							
							m_game.tiles[idx_tiles] = GlobalDefines.MJWcsToTiletype( groups[jj] );
							set_melds.tiles[tiles_count] = idx_tiles;
							
							m_game.drawing++;
						}
						
						tiles_count++;
						break;
					case GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_LATE :
						if( tiles_count == 0 )
						{
							short	idx_tiles = (short)((m_game.broken-(m_game.kan_drawing^1)-1+136)%136);
							
							m_game.tiles[idx_tiles] = GlobalDefines.MJWcsToTiletype( groups[jj] );
							set_melds.tiles[tiles_count] = idx_tiles;
							
							m_game.kan_drawing++;
						}
						// For a late kan, the wall supplies the second and fourth tiles and the
						// third is linked from the source seat's discards.
						if( tiles_count == 1 || tiles_count == 3 )
						{
							short	idx_tiles = (short)((m_game.broken+m_game.drawing+136)%136);
							
							m_game.tiles[idx_tiles] = GlobalDefines.MJWcsToTiletype( groups[jj] );
							set_melds.tiles[tiles_count] = idx_tiles;
							
							m_game.drawing++;
						}
						else if( tiles_count == 2 )
						{
							GlobalDefines.MJ_TILE_TYPE	tile_type = GlobalDefines.MJWcsToTiletype(groups[jj]);
							mj_player_s					player_s = m_game.players[set_melds.stolen_player];
							
							for( short kk=0; kk<player_s.discard_count; kk++ )
							{
								GlobalDefines.MJ_TILE_TYPE dis_tile_type = m_game.tiles[player_s.discards[kk]];
								
								if(tile_type == dis_tile_type)
								{
									set_melds.tiles[tiles_count] = player_s.discards[kk];
									break;
								}
							}
						}
						
						tiles_count++;
						break;
					}
				}
			}
		}
		
		// meld_count counts every string, including any whose type keyword wasn't recognised.
		m_game.players[idx_player].meld_count = (short)(src_melds.Count);
	}
	
	/// <summary>
	/// Stores scripted types for the seat's next draws without touching the wall. OnStateGukDraw
	/// uses them in order, counting with tuto_draw_tile_draw_count, which OnStateTutoSceneReset
	/// zeroes.
	/// </summary>
	public void tuto_student_draw_tiles( sbyte idx_player, string src_tiles )
	{
		if( src_tiles == null || src_tiles.Length == 0 )
		{
			m_game.players[idx_player].tuto_draw_tile_count = 0;
			return;
		}
		
		int		ii;
		
		string[]	str_sub = new string[1];
		
		str_sub[0] = ", ";
		
		string[]	draw_tiles = src_tiles.Split( str_sub, System.StringSplitOptions.None );
		for( ii=0; ii<draw_tiles.Length; ii++ )
		{
			m_game.players[idx_player].tuto_draw_tiles[ii] = GlobalDefines.MJWcsToTiletype( draw_tiles[ii] );
		}
		
		m_game.players[idx_player].tuto_draw_tile_count = (short)(ii);
	}
	
	/// <summary>
	/// Stores the types the seat is scripted to discard. The consumed counter is reset first, so
	/// even an empty list restarts it.
	/// </summary>
	public void tuto_student_discard_tiles( sbyte idx_player, string src_tiles )
	{
		m_game.players[idx_player].tuto_discard_tile_discard_count = 0;

		if( src_tiles == null || src_tiles.Length == 0 )
		{
			m_game.players[idx_player].tuto_discard_tile_count = 0;
			return;
		}
		
		int		ii = 0;
		
		string[]	str_sub = new string[1];
		
		str_sub[0] = ", ";
		
		string[]	discard_tiles = src_tiles.Split( str_sub, System.StringSplitOptions.None );
		for( ii=0; ii<discard_tiles.Length; ii++ )
		{
			m_game.players[idx_player].tuto_discard_tiles[ii] = GlobalDefines.MJWcsToTiletype( discard_tiles[ii] );
		}
		
		m_game.players[idx_player].tuto_discard_tile_count = (short)(ii);
	}
	
	/// <summary>
	/// Parses up to 14 declare strings into tuto_declares, stopping at the first missing or empty
	/// one; setting_table_on_scene collects at most 10. Each string is a keyword followed by tiles.
	/// The keyword sets declare and how many tiles to read, and extra tile tokens are ignored.
	/// Keywords not listed here, such as pass, leave the slot's declare and tile_count as they
	/// were.
	/// </summary>
	public void tuto_student_declares( sbyte idx_player, ArrayList src_declare )
	{
		int		ii;
		
		m_game.players[idx_player].tuto_declare_tile_count = 0;
		
		for( ii=0; ii<14; ii++ )
		{
			if( ii >= src_declare.Count )
			{
				break;
			}
			
			string		one_declare = (string)src_declare[ii];
			
			if( one_declare.Length == 0 )
			{
				break;
			}
			
			int			kk = 0;
			string[]	str_sub = new string[1];
			
			str_sub[0] = ", ";
			
			string[]	declare_a_time = one_declare.Split( str_sub, System.StringSplitOptions.None );
			for( int jj=0; jj<declare_a_time.Length; jj++ )
			{
				if( jj == 0 )
				{
					if( string.Compare(declare_a_time[jj], "chi") == 0 )
					{
						m_game.players[idx_player].tuto_declares[ii].declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI;
						m_game.players[idx_player].tuto_declares[ii].tile_count = 3;
					}
					else if( string.Compare(declare_a_time[jj], "pon") == 0 )
					{
						m_game.players[idx_player].tuto_declares[ii].declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON;
						m_game.players[idx_player].tuto_declares[ii].tile_count = 3;
					}
					else if( string.Compare(declare_a_time[jj], "kan_open") == 0 )
					{
						m_game.players[idx_player].tuto_declares[ii].declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN;
						m_game.players[idx_player].tuto_declares[ii].tile_count = 4;
					}
					else if( string.Compare(declare_a_time[jj], "kan_close") == 0 )
					{
						m_game.players[idx_player].tuto_declares[ii].declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED;
						m_game.players[idx_player].tuto_declares[ii].tile_count = 4;
					}
					else if( string.Compare(declare_a_time[jj], "kan_late") == 0 )
					{
						m_game.players[idx_player].tuto_declares[ii].declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_LATE;
						m_game.players[idx_player].tuto_declares[ii].tile_count = 4;
					}
					else if( string.Compare(declare_a_time[jj], "riichi") == 0 )
					{
						m_game.players[idx_player].tuto_declares[ii].declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RIICHI;
						m_game.players[idx_player].tuto_declares[ii].tile_count = 1;
					}
					else if( string.Compare(declare_a_time[jj], "tsumo") == 0 )
					{
						m_game.players[idx_player].tuto_declares[ii].declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_AGARI;
						m_game.players[idx_player].tuto_declares[ii].tile_count = 1;
					}
					else if( string.Compare(declare_a_time[jj], "ron") == 0 )
					{
						m_game.players[idx_player].tuto_declares[ii].declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RON;
						m_game.players[idx_player].tuto_declares[ii].tile_count = 1;
					}
					else if( string.Compare(declare_a_time[jj], "discard") == 0 )
					{
						m_game.players[idx_player].tuto_declares[ii].declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DISCARD;
						m_game.players[idx_player].tuto_declares[ii].tile_count = 1;
					}
					else if( string.Compare(declare_a_time[jj], "9tile") == 0 )
					{
						m_game.players[idx_player].tuto_declares[ii].declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_9TILE9TYPE;
						m_game.players[idx_player].tuto_declares[ii].tile_count = 0;
					}
				}
				else
				{
					// kk counts the tiles stored so far; for 9tile the count is 0, so every token
					// after the keyword is skipped.
					if( kk >= m_game.players[idx_player].tuto_declares[ii].tile_count )
					{
						break;
					}
					else
					{
						m_game.players[idx_player].tuto_declares[ii].tiles[kk] = GlobalDefines.MJWcsToTiletype(declare_a_time[jj]);
						kk++;
					}
				}
			}
		}
		
		// ii is the number of declares parsed, which OnStateTutoSceneStartUp sends as
		// m_declare_count.
		m_game.players[idx_player].tuto_declare_tile_count = (short)(ii);
	}
	
	public void tuto_setting_remain_tiles()
	{
	}

	/// <summary>
	/// Finds table_setting, then the level and chapter whose 1-based index attributes match the
	/// 0-based indexes from m_tutorial_info, and applies the chapter's round_wind. A level or
	/// chapter node without an index attribute matches any index. Without a matching chapter the
	/// wind name stays empty and jan is left as it was; the method always returns true.
	/// </summary>
	public bool setting_table_on_chapter( string fileName )
	{
		MiniXml		xml = CResourceManager.Instance.GetXmlDocument ( "Xml/common/", fileName );
		string		round_wind = String.Empty;
		
		int	index_level = m_scpTutorial.m_tutorial_info.get_index_level();
		int	index_chapter = m_scpTutorial.m_tutorial_info.get_index_chapter();
		
		bool	mode_found = false;
		
		MiniXml.Node		node_top;
		
		for (node_top = xml.FirstChild;	node_top != null;	node_top = node_top.NextSibling)
		{
			string	node_top_name = node_top.Name;
			
			if(string.Compare(node_top_name, "table_setting")==0)
			{
				break;
			}
		}
		
		// ---
		MiniXml.Node		node_level;
		
		for (node_level = node_top.FirstChild;	node_level != null;	node_level = node_level.NextSibling)
		{
			string	node_top_name = node_level.Name;
			
			if(string.Compare(node_top_name, "level")==0)
			{
				int		index_name = 0;
				
				if(node_level.GetNamedItem( "index" ) != null)
				{
					string	value = node_level.GetNamedItem( "index" ).Value.ToString();
					index_name = Convert.ToInt32(value);
					
					// XML indexes are 1-based: level index="1" matches get_index_level() 0.
					if(index_name-1 != index_level)
					{
						continue;
					}
				}
				
				break;
			}
		}
		// ---
		
		// ---
		MiniXml.Node		node_chapter;
		
		for (node_chapter = node_level.FirstChild;	node_chapter != null;	node_chapter = node_chapter.NextSibling)
		{
			string	node_top_name = node_chapter.Name;
			
			if(string.Compare(node_top_name, "chapter")==0)
			{
				int		index_name = 0;
				
				if(node_chapter.GetNamedItem( "index" ) != null)
				{
					string	value = node_chapter.GetNamedItem( "index" ).Value.ToString();
					index_name = Convert.ToInt32(value);
					
					if(index_name-1 != index_chapter)
					{
						continue;
					}
				}
				
				mode_found = true;
				
				break;
			}
		}
		// ---
		
		if( mode_found == true)
		{
			if(node_chapter.GetNamedItem( "round_wind" ) != null)
			{
				string	value = node_chapter.GetNamedItem( "round_wind" ).Value.ToString();
				round_wind = value;
			}
		}
		
		tuto_round_wind( round_wind );
		
		return ( true );
	}
	
	/// <summary>
	/// Reads the current scene node and rebuilds the table from it. Attributes give guk, repeat,
	/// the seat winds, the dora and ura-dora lists and deal_ani. Child elements for each relative
	/// seat give hands, rivers, melds, draws, discards and declares. The writers then run in a
	/// fixed order: winds first, all hands before any river, and rivers before melds. Missing
	/// attributes keep the defaults set at the top.
	/// </summary>
	public bool setting_table_on_scene( string fileName )
	{
		MiniXml		xml = CResourceManager.Instance.GetXmlDocument ( "Xml/common/", fileName );
		// Defaults used when the scene node lacks the attribute: guk 1, repeat 0, and ton for both
		// the local seat wind and the turn.
		int			guk = 1;
		int			repeat = 0;
		string		my_wind = "ton";
		string		turn_wind = "ton";
		string		dora_tiles = String.Empty;
		string		uradora_tiles = String.Empty;
		
		// Indexed by relative seat (0 local, 1 right, 2 across, 3 left) to match the element names
		// below; these are mapped to real seats through get_student_index only when the writers
		// run.
		mj_student_setting_data_s[]	student_setting_data = new mj_student_setting_data_s[4];

		for(int ii=0; ii<4; ii++)
		{
			student_setting_data[ii] = new mj_student_setting_data_s();
		}
		
		int	index_level = m_scpTutorial.m_tutorial_info.get_index_level();
		int	index_chapter = m_scpTutorial.m_tutorial_info.get_index_chapter();
		int index_scene = m_scpTutorial.m_tutorial_info.get_index_scene();
		
		bool	mode_found = false;
		
		MiniXml.Node		node_top;
		
		for (node_top = xml.FirstChild;	node_top != null;	node_top = node_top.NextSibling)
		{
			string	node_top_name = node_top.Name;
			
			if(string.Compare(node_top_name, "table_setting")==0)
			{
				break;
			}
		}
		
		// ---
		MiniXml.Node		node_level;
		
		for (node_level = node_top.FirstChild;	node_level != null;	node_level = node_level.NextSibling)
		{
			string	node_top_name = node_level.Name;
			
			if(string.Compare(node_top_name, "level")==0)
			{
				int		index_name = 0;
				
				if(node_level.GetNamedItem( "index" ) != null)
				{
					string	value = node_level.GetNamedItem( "index" ).Value.ToString();
					index_name = Convert.ToInt32(value);
					
					if(index_name-1 != index_level)
					{
						continue;
					}
				}
				
				break;
			}
		}
		// ---
		
		// ---
		MiniXml.Node		node_chapter;
		
		for (node_chapter = node_level.FirstChild;	node_chapter != null;	node_chapter = node_chapter.NextSibling)
		{
			string	node_top_name = node_chapter.Name;
			
			if(string.Compare(node_top_name, "chapter")==0)
			{
				int		index_name = 0;
				
				if(node_chapter.GetNamedItem( "index" ) != null)
				{
					string	value = node_chapter.GetNamedItem( "index" ).Value.ToString();
					index_name = Convert.ToInt32(value);
					
					if(index_name-1 != index_chapter)
					{
						continue;
					}
				}
				
				break;
			}
		}
		// ---
		
		// ---
		MiniXml.Node		node_scene;
		
		for (node_scene = node_chapter.FirstChild;	node_scene != null;	node_scene = node_scene.NextSibling)
		{
			string	node_top_name = node_scene.Name;
			
			if(string.Compare(node_top_name, "scene")==0)
			{
				int		index_name = 0;
				
				if(node_scene.GetNamedItem( "index" ) != null)
				{
					string	value = node_scene.GetNamedItem( "index" ).Value.ToString();
					index_name = Convert.ToInt32(value);
					
					if(index_name-1 != index_scene)
					{
						continue;
					}
				}
				
				mode_found = true;
				
				break;
			}
		}
		// ---
		
		// scene properties
		if ( mode_found == true)
		{
			if(node_scene.GetNamedItem( "guk" ) != null)
			{
				string	value = node_scene.GetNamedItem( "guk" ).Value.ToString();
				guk = Convert.ToInt32(value);
			}
			
			if(node_scene.GetNamedItem( "repeat" ) != null)
			{
				string	value = node_scene.GetNamedItem( "repeat" ).Value.ToString();
				repeat = Convert.ToInt32(value);
			}
			
			if(node_scene.GetNamedItem( "my_wind" ) != null)
			{
				string	value = node_scene.GetNamedItem( "my_wind" ).Value.ToString();
				my_wind = value;
			}
			
			if(node_scene.GetNamedItem( "turn_wind" ) != null)
			{
				string	value = node_scene.GetNamedItem( "turn_wind" ).Value.ToString();
				turn_wind = value;
			}
			
			if(node_scene.GetNamedItem( "dora_tiles" ) != null)
			{
				string	value = node_scene.GetNamedItem( "dora_tiles" ).Value.ToString();
				dora_tiles = value;
			}

			if(node_scene.GetNamedItem( "uradora_tiles" ) != null)
			{
				string	value = node_scene.GetNamedItem( "uradora_tiles" ).Value.ToString();
				uradora_tiles = value;
			}

			// A nonzero deal_ani switches tuto_student_hand_tiles to the fixed deal layout and
			// sets dora_count to 0. An absent or zero value leaves the effect flag untouched and
			// only clears m_bDealAni.
			if(node_scene.GetNamedItem( "deal_ani" ) != null)
			{
				string	value = node_scene.GetNamedItem( "deal_ani" ).Value.ToString();
				
				if(Convert.ToInt32(value) != 0)
				{
					m_game.tutorial_scene_startup_effect = true;
					
					m_scpTutorial.m_bDealAni = true;
					
					m_game.dora_count = 0;
				}
				else
				{
					m_scpTutorial.m_bDealAni = false;
				}
			}
			else
			{
				m_scpTutorial.m_bDealAni = false;
			}
			
			// ---
			MiniXml.Node		node_student;
			
			for (node_student = node_scene.FirstChild;	node_student != null;	node_student = node_student.NextSibling)
			{
				short				student_index = -1;
				string				node_student_name = node_student.Name;
				
				if(string.Compare(node_student_name, "my_student")==0)
				{
					student_index = 0;
				}
				else if(string.Compare(node_student_name, "right_student")==0)
				{
					student_index = 1;
				}
				else if(string.Compare(node_student_name, "across_student")==0)
				{
					student_index = 2;
				}
				else if(string.Compare(node_student_name, "left_student")==0)
				{
					student_index = 3;
				}
				
				if(student_index != -1)
				{
					MiniXml.Node	node_what;
					
					for (node_what = node_student.FirstChild;	node_what != null;	node_what = node_what.NextSibling)
					{
						node_student_name = node_what.Name;
						
						if(string.Compare(node_student_name, "hand_tiles")==0)
						{
							string	text = node_what.InnerText;
							if (text.Length != 0)
							{
								student_setting_data[student_index].hand_tiles = text;
							}
						}
						else if(string.Compare(node_student_name, "discarded_tiles")==0)
						{
							string	text = node_what.InnerText;
							if (text.Length != 0)
							{
								student_setting_data[student_index].discarded_tiles = text;
							}
						}
						else if(string.Compare(node_student_name, "melds")==0)
						{
							int			melds_count = 0;
							MiniXml.Node	node_meld;
							
							// The loop advances by hand so the cap can break out of it. Non-meld
							// children are skipped, empty meld text is not counted, and at most
							// four melds are kept.
							for (node_meld = node_what.FirstChild;	node_meld != null;	)
							{
								node_student_name = node_meld.Name;

								if(string.Compare(node_student_name, "meld") != 0)
								{
									node_meld = node_meld.NextSibling;
									continue;
								}

								string	text = node_meld.InnerText;

								if (text.Length != 0)
								{
									student_setting_data[student_index].melds.Add(text);
									
									if(++melds_count >= 4)
									{
										break;
									}
								}
								
								node_meld = node_meld.NextSibling;
							}
						}
						else if(string.Compare(node_student_name, "draw_tiles")==0)
						{
							string	text = node_what.InnerText;
							if (text.Length != 0)
							{
								student_setting_data[student_index].draw_tiles = text;
							}
						}
						else if(string.Compare(node_student_name, "discard_tiles")==0)
						{
							string	text = node_what.InnerText;
							if (text.Length != 0)
							{
								student_setting_data[student_index].discard_tiles = text;
							}
						}
						else if(string.Compare(node_student_name, "declares")==0)
						{
							int			declare_count = 0;
							MiniXml.Node	node;
							
							// Same walk as for melds, capped at ten declare entries.
							for (node = node_what.FirstChild;	node != null;	)
							{
								node_student_name = node.Name;

								if(string.Compare(node_student_name, "declare") != 0)
								{
									node = node.NextSibling;
									continue;
								}

								string	text = node.InnerText;

								if (text.Length != 0)
								{
									student_setting_data[student_index].declares.Add(text);
									
									if(++declare_count >= 10)
									{
										break;
									}
								}
								
								node = node.NextSibling;
							}
						}
					} // for
				}
			}
		}
		
		// initialize game engine
		m_game.guk = (sbyte)(guk-1);
		// guk was stored 0-based just above, so XML guk 1 becomes 0; repeat is copied as read.
		m_game.repeat = repeat;

		// Seat winds must be set before the turn, which looks up the seat holding turn_wind, and
		// before the hands, whose deal layout reads player_lead.
		tuto_my_wind( my_wind );
		tuto_turn_wind( turn_wind );

		// Indicators are written below the break, away from the slots that hands and rivers take
		// upward from broken.
		tuto_dora_tiles( dora_tiles );
		tuto_uradora_tiles( uradora_tiles );

		// hand
		for(sbyte ii=0; ii<4; ii++)
		{
			sbyte		student_index = 0;
			
			if(ii == 0)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_MINE );
			}
			else if(ii == 1)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_RIGHT );
			}
			else if(ii == 2)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_ACROSS );
			}
			else if(ii == 3)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_LEFT );
			}
			
			// All four hands are written before any river, because tuto_student_discarded_tiles
			// clears the deal-effect flag that these calls read.
			tuto_student_hand_tiles( student_index, student_setting_data[ii].hand_tiles );
		}
		
		// discarded tiles
		for(sbyte ii=0; ii<4; ii++)
		{
			sbyte		student_index = 0;
			
			if(ii == 0)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_MINE );
			}
			else if(ii == 1)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_RIGHT );
			}
			else if(ii == 2)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_ACROSS );
			}
			else if(ii == 3)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_LEFT );
			}
			
			tuto_student_discarded_tiles( student_index, student_setting_data[ii].discarded_tiles );
		}

		// melds
		for(sbyte ii=0; ii<4; ii++)
		{
			sbyte		student_index = 0;
			
			if(ii == 0)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_MINE );
			}
			else if(ii == 1)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_RIGHT );
			}
			else if(ii == 2)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_ACROSS );
			}
			else if(ii == 3)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_LEFT );
			}
			
			// Melds come after every river, since a called tile is looked up in the source seat's
			// discards.
			tuto_student_melds( student_index, student_setting_data[ii].melds );
		}
		
		// draw tiles
		for(sbyte ii=0; ii<4; ii++)
		{
			sbyte		student_index = 0;
			
			if(ii == 0)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_MINE );
			}
			else if(ii == 1)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_RIGHT );
			}
			else if(ii == 2)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_ACROSS );
			}
			else if(ii == 3)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_LEFT );
			}
			
			tuto_student_draw_tiles( student_index, student_setting_data[ii].draw_tiles );
		}
		
		// discard tiles
		for(sbyte ii=0; ii<4; ii++)
		{
			sbyte		student_index = 0;
			
			if(ii == 0)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_MINE );
			}
			else if(ii == 1)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_RIGHT );
			}
			else if(ii == 2)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_ACROSS );
			}
			else if(ii == 3)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_LEFT );
			}
			
			tuto_student_discard_tiles( student_index, student_setting_data[ii].discard_tiles );
			// Declares share this loop with the discard lists; both only fill per-seat script
			// arrays.
			tuto_student_declares( student_index, student_setting_data[ii].declares );
		}
		
		return ( true );
	}
	
	/// <summary>
	/// Loads into right_answer the nLoop-th answer node of the current scene that fits the player's
	/// declaration. A node fits when its index matches, its declare is absent or equal, and its
	/// declare_type doesn't name the input style that is not in use. Returns false when fewer than
	/// nLoop+1 nodes fit. On success it also sets nType from answer_type, nGoal from goal_id, and
	/// the tiles from the node text.
	/// </summary>
	public bool load_right_answer( string fileName, CYaku.player_declare_s right_answer, GlobalDefines.MJ_PLAYER_DECLARE declare, ref int nType, ref int nGoal, int nLoop )
	{
		int index_level = m_scpTutorial.m_tutorial_info.get_index_level();
		int index_chapter = m_scpTutorial.m_tutorial_info.get_index_chapter();
		int index_scene = m_scpTutorial.m_tutorial_info.get_index_scene();
		// The +1 shifts the cut index so it meets the answer nodes' 1-based index one place later:
		// cut answer 0 selects index="2".
		int index_cut_answer = m_scpTutorial.m_tutorial_info.get_index_cut_answer() + 1;
		
		bool	mode_found = false;
		
		int		nFound = 0;

		MiniXml	xml = CResourceManager.Instance.GetXmlDocument ( "Xml/common/", fileName );
		
		MiniXml.Node		node;
		
		for (node = xml.FirstChild;	node != null;	node = node.NextSibling)
		{
			string	name = node.Name;
			if (string.Compare(name, "table_setting")==0)
			{
				break;
			}
		}
		
		// ---
		MiniXml.Node		node_level;
		
		for (node_level = node.FirstChild;	node_level != null;	node_level = node_level.NextSibling)
		{
			string	node_name = node_level.Name;
			
			if(string.Compare(node_name, "level")==0)
			{
				int		index_name = 0;
				
				if(node_level.GetNamedItem( "index" ) != null)
				{
					string	value = node_level.GetNamedItem( "index" ).Value.ToString();
					index_name = Convert.ToInt32(value);
					
					if(index_name-1 != index_level)
					{
						continue;
					}
				}
				
				break;
			}
		}
		// ---
		
		// ---
		MiniXml.Node		node_chapter;
		
		for (node_chapter = node_level.FirstChild;	node_chapter != null;	node_chapter = node_chapter.NextSibling)
		{
			string	node_name = node_chapter.Name;
			
			if(string.Compare(node_name, "chapter")==0)
			{
				int		index_name = 0;
				
				if(node_chapter.GetNamedItem( "index" ) != null)
				{
					string	value = node_chapter.GetNamedItem( "index" ).Value.ToString();
					index_name = Convert.ToInt32(value);
					
					if(index_name-1 != index_chapter)
					{
						continue;
					}
				}
				
				break;
			}
		}
		// ---
		
		// ---
		MiniXml.Node		node_scene;
		
		for (node_scene = node_chapter.FirstChild;	node_scene != null;	node_scene = node_scene.NextSibling)
		{
			string	node_name = node_scene.Name;
			
			if(string.Compare(node_name, "scene")==0)
			{
				int		index_name = 0;
				
				if(node_scene.GetNamedItem( "index" ) != null)
				{
					string	value = node_scene.GetNamedItem( "index" ).Value.ToString();
					index_name = Convert.ToInt32(value);
					
					if(index_name-1 != index_scene)
					{
						continue;
					}
				}
				
				break;
			}
		}
		// ---

		// ---
		MiniXml.Node		answer;
		
		for (answer = node_scene.FirstChild;	answer != null;	answer = answer.NextSibling)
		{
			string	node_name = answer.Name;
			
			if(string.Compare(node_name, "answer")==0)
			{
				int		index_name = 0;
				
				if(answer.GetNamedItem( "index" ) != null)
				{
					string	value = answer.GetNamedItem( "index" ).Value.ToString();
					index_name = Convert.ToInt32(value);
					
					if(index_name-1 != index_cut_answer)
					{
						continue;
					}
				}
				
				if(answer.GetNamedItem( "declare" ) != null)
				{
					string	value = answer.GetNamedItem( "declare" ).Value.ToString();
					GlobalDefines.MJ_PLAYER_DECLARE		value_found = get_declare( value );
					
					if( value_found != declare )
					{
						continue;
					}
				}
				
				if(answer.GetNamedItem( "declare_type" ) != null)
				{
					string	value = answer.GetNamedItem( "declare_type" ).Value.ToString();
					
					// With gesture input on, button-only answers are skipped; otherwise
					// gesture-only answers are. An answer with no declare_type fits both.
					if( m_scpTutorial.m_bGesture == true )
					{
						if(string.Compare(value, "button")==0)
						{
							continue;
						}
					}
					else
					{
						if(string.Compare(value, "gesture")==0)
						{
							continue;
						}
					}
				}
				
				// Earlier fitting nodes are counted and skipped until the nLoop-th. Example: with
				// nLoop 1, the first fit raises nFound to 1 and the second is taken.
				if( nFound != nLoop )
				{
					nFound++;
					
					continue;
				}
				
				mode_found = true;
				
				// Clears the gesture flag once an answer is chosen, so the next lookup filters as
				// button input unless the flag is set again.
				m_scpTutorial.m_bGesture = false;
				
				break;
			}
		}
		// ---
		
		if( mode_found == true )
		{
			if(answer.GetNamedItem( "declare" ) != null)
			{
				string	value = answer.GetNamedItem( "declare" ).Value.ToString();
				right_answer.declare = get_declare( value );
			}
			
			int		tile_count = 0;
			
			// tile_count and the tiles are written only when the node has them; otherwise
			// right_answer keeps the values from an earlier pass of on_tutorial_check_answer's
			// loop.
			if(answer.GetNamedItem( "tile_count" ) != null)
			{
				string	value = answer.GetNamedItem( "tile_count" ).Value.ToString();
				tile_count = Convert.ToInt32(value);
				right_answer.tile_count = (short)tile_count;
			}

			if(answer.GetNamedItem( "answer_type" ) != null)
			{
				string	value = answer.GetNamedItem( "answer_type" ).Value.ToString();
				nType = Convert.ToInt32(value);
			}
			
			if(answer.GetNamedItem( "goal_id" ) != null)
			{
				string	value = answer.GetNamedItem( "goal_id" ).Value.ToString();
				nGoal = Convert.ToInt32(value);
			}
			
			string	text = answer.InnerText;
			if (text.Length != 0)
			{
				string[]	str_sub = new string[1];
				
				str_sub[0] = ", ";
				
				string[]	answer_tiles = text.Split( str_sub, System.StringSplitOptions.None );
				for( int ii=0; ii<answer_tiles.Length; ++ii )
				{
					// Tiles are split on a comma and a space, as in the scene writers.
					right_answer.tiles[ii] = GlobalDefines.MJWcsToTiletype(answer_tiles[ii]);
				}
			}
		
			return ( true );
		}
		
		return ( false );
	}

	/// <summary>
	/// Maps a declare keyword from the XML to its enum value; any keyword not listed gives
	/// MJPD_NONE. kan_open maps to MJPD_KAN and tsumo to MJPD_AGARI, the same mapping
	/// tuto_student_declares uses.
	/// </summary>
	public GlobalDefines.MJ_PLAYER_DECLARE get_declare( string strValue )
	{
		GlobalDefines.MJ_PLAYER_DECLARE		declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE;
		
		if(string.Compare(strValue, "chi")==0)
		{
			declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI;
		}
		else if(string.Compare(strValue, "pon")==0)
		{
			declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON;
		}
		else if(string.Compare(strValue, "kan_open")==0)
		{
			declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN;
		}
		else if(string.Compare(strValue, "kan_close")==0)
		{
			declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED;
		}
		else if(string.Compare(strValue, "kan_late")==0)
		{
			declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_LATE;
		}
		else if(string.Compare(strValue, "tsumo")==0)
		{
			declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_AGARI;
		}
		else if(string.Compare(strValue, "ron")==0)
		{
			declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RON;
		}
		else if(string.Compare(strValue, "riichi")==0)
		{
			declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RIICHI;
		}
		else if(string.Compare(strValue, "9tile")==0)
		{
			declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_9TILE9TYPE;
		}
		else if(string.Compare(strValue, "pass")==0)
		{
			declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PASS;
		}
		else if(string.Compare(strValue, "discard")==0)
		{
			declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_DISCARD;
		}
		
		return ( declare );
	}

	/// <summary>
	/// Converts a position relative to the local player into a seat index; the other positions
	/// count upward from the local seat, wrapping at 4. Example: local seat 2 gives right (2+1+4)%4
	/// = 3, across 0 and left 1. If no seat holds the local uid, the local seat is taken as 0.
	/// </summary>
	public sbyte get_student_index( GlobalDefines.MJ_POSITION pos )
	{
		sbyte		value = 0;
		
		switch(pos)
		{
		case GlobalDefines.MJ_POSITION.MJP_MINE :
			{
				for(int ii=0; ii<4; ii++)
				{
					if(m_game.players[ii].uid == m_scpTutorial.GetMyUID())
					{
						value = (sbyte)ii;
						break;
					}
				}
			}
			break;
		case GlobalDefines.MJ_POSITION.MJP_RIGHT :
			value = (sbyte)((get_student_index( GlobalDefines.MJ_POSITION.MJP_MINE )+1+4)%4);
			break;
		case GlobalDefines.MJ_POSITION.MJP_ACROSS :
			value = (sbyte)((get_student_index( GlobalDefines.MJ_POSITION.MJP_MINE )+2+4)%4);
			break;
		case GlobalDefines.MJ_POSITION.MJP_LEFT :
			value = (sbyte)((get_student_index( GlobalDefines.MJ_POSITION.MJP_MINE )+3+4)%4);
			break;
		}
		
		return ( value );
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Sets up the tutorial match: shuffles the four uids, fixes seating, applies the tutorial rule
	/// set, fills names and scores, then sends a startup packet with every seat's profile and moves
	/// to chapter select. The wall is loaded unshuffled here; shuffling happens for each scene.
	/// </summary>
	public override void OnStateTutoStartUp()
	{
		uint[]	uids = new uint[4];
		for(int ii=0; ii<4; ii++)
		{
			uids[ii] = m_game.players[ii].uid;
		}
		
		RandFuncs.Shuffle(uids);
		
		// After the shuffle, the uid that was in seat 0 is swapped into seat 2 if it landed
		// elsewhere, so it always ends in seat 2; OnStateTutoChapterSelect addresses seat 2's uid.
		for(int ii=0; ii<4; ii++)
		{
			if(ii == 2)
			{
				continue;
			}
			
			if(uids[ii] == m_game.players[0].uid)
			{
				uint	tmp_uid = uids[2];
				
				uids[2] = uids[ii];
				uids[ii] = tmp_uid;
				
				break;
			}
		}
		
		// rule
		m_game.option_rule.set_default_value(GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_TUTORIAL);
		// Tutorial matches always use the quarter game type, the tutorial rule defaults, and the
		// rule's starting grade as the starting score.
		m_game.game_type = GlobalDefines.MJ_GAME_TYPE.MJGT_QUARTER;
		m_game.starting_score = m_game.option_rule.get_grade(COptionRule.MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_START);
		for( int i = 0; i < m_game.tiles.Length; ++i )
		{
			m_game.tiles[i] = GlobalDefines.g_tile_setup_red4[i];
		}
		m_game.special_play = GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_NORMAL;

		m_game.jan = 0;
		m_game.guk = 0;
		m_game.repeat = 0;
		m_game.score100 = 0;
		m_game.score1000 = 0;
		m_game.player_lead = 0;
		m_game.player_turn = 0;
		m_game.his_total_ryuukouku_endtile_num = 0;
		
		// Uids are reassigned before cash data and names are looked up, so each lookup uses the
		// seat's new uid.
		for (int ii = 0; ii < 4; ii++)
		{
			CServer.mj_player_s player = m_game.players[ii];
			player.uid = uids[ii];
		}
		
		for (int ii = 0; ii < 4; ++ii)
		{
			CServer.mj_player_s player = m_game.players[ii];
			CPlayerInfo.mj_player_info_jp_s	cash_data = get_player_info(player.uid);
			player.cash_data.info.grade = cash_data.info.grade;
			
			// Looked up once, on the first seat, if no controller was assigned before this state.
			if(m_scpTutorial == null)
			{
				GameObject	obby = GameObject.Find ("Game");
				m_scpTutorial = (CTutorial)obby.GetComponent(typeof(CTutorial));
			}
			
			// Seats default to CPU followed by the seat number; only the seat holding the local
			// uid is renamed, using the login data when logged in.
			player.nickName = "CPU" + ii;
			
			if(m_scpTutorial.GetMyUID() == player.uid)
			{
				if(m_scpTutorial.m_scpGlobal.IsLogIn())
				{
					player.nickName = m_scpTutorial.m_scpGlobal.m_strNickname;
					player.country = m_scpTutorial.m_scpGlobal.m_cMessageInfo.country;
					player.cash_data.info= m_scpTutorial.m_scpGlobal.m_sBaseScoreEx;
				}
				else
				{
					player.nickName = "Player";
				}
			}
			
			player.score = m_game.starting_score;
			player.gp_variance = 0;
		}
		m_game.calc_rank();

		// packet
		CPacket.pk_tutorial_startup_jp_c packet = new CPacket.pk_tutorial_startup_jp_c();
		packet.m_game_type = (sbyte)m_game.game_type;
		packet.m_option_rule = m_game.option_rule;

		for (int ii = 0; ii < 4; ii++)
		{
			CServer.mj_player_s player = m_game.players[ii];
			CPacket.pk_tutorial_startup_jp_c.player_s p = packet.m_players[ii];
			
			player.uid = uids[ii];
			
			p.grade = player.cash_data.info.grade;
			p.uid = player.uid;
			// Copies the name as UTF-16 code units, two bytes per char, into p.nickName.
			Buffer.BlockCopy(player.nickName.ToCharArray(), 0, p.nickName, 0, player.nickName.ToCharArray().Length * 2);
			p.ps_info.offensive = player.cash_data.pre_ps_offensive;
			p.ps_info.defensive = player.cash_data.pre_ps_defensive;
			p.ps_info.tactical = player.cash_data.pre_ps_tactical;
			p.rank = player.rank;
			p.voice_type = player.voice_type;
			for (int jj = 0; jj < p.hand_item_index.Length; ++jj)
			{
				p.hand_item_index[jj] = player.hand_item_index[jj];
			}
			p.title_item_index = player.cash_data.info.equiped_title_index;
			
			packet.m_players[ii] = p;
		}

		SendPacketToClient(0, packet);
		
		SetState(MJ_SERVER_STATE.MJSS_TUTO_CHAPTER_SELECT);
	}

	/// <summary>
	/// Restarts the current scene: first rebuilds the wall and the scripted table, then clears win,
	/// draw-game and per-seat state, restores starting scores, and sends a reset to the local
	/// player.
	/// </summary>
	public override void OnStateTutoSceneReset()
	{
		on_tutorial_scene_startup();
		
		// base
		m_game.declare_kan_tile = -1;
		m_game.ryuukouku_type = GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_NONE;
		
		m_game.repeat_guk = false;
		
		m_game.player_winner_count = 0;
		// Clears all three winner slots.
		for (sbyte ii = 0; ii < 3; ii++)
		{
			m_game.player_winner[ii].player_index = -1;
			m_game.player_winner[ii].fan = 0;
			m_game.player_winner[ii].grade_alone = 0;
			m_game.player_winner[ii].grade_leader = 0;
			m_game.player_winner[ii].grade_member = 0;
			m_game.player_winner[ii].point = 0;
			m_game.player_winner[ii].yaku_count = 0;
			m_game.player_winner[ii].m_uradora_count = 0;
			m_game.player_winner[ii].player_pao = -1;
		}
		m_game.player_loser = -1;
		m_game.tenpai_count = 0;
		
		m_flow_for_draw = MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_NORMAL;
		
		// base - players
		for (int ii = 0; ii < 4; ii++)
		{
			CServer.mj_player_s player = m_game.players[ii];
			player.check = CYaku.MJ_YAKU_CHECK.MJY_CHECK_NONE;
			player.no_other_declare = true;
			player.riichi = CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE;
			player.riiching = false;
			player.tenpai = false;
			player.riichi_tile_discard_time = -1;
			player.timeout_used = false;
			player.score = m_game.option_rule.get_grade(COptionRule.MJ_OPTION_RULE_JP_TYPE.MJOR_GRADE_START);
			player.passed_ron = false;
			player.passed_9tile9type = false;
			// Restarts consumption of scripted draws, so a retried scene replays them from the
			// first one.
			player.tuto_draw_tile_draw_count = 0;
			player.declare = GlobalDefines.MJ_PLAYER_DECLARE.MJPD_NONE;
		}
		m_game.calc_rank();
		
		send_reset( m_scpTutorial.GetMyUID() );
	}

	/// <summary>
	/// Sends each seat the declarations scripted for it, walking relative positions from the local
	/// seat, then moves to the first draw.
	/// </summary>
	public override void OnStateTutoSceneStartUp()
	{
		CPacket.pk_tutorial_scene_startup_c	packet = new CPacket.pk_tutorial_scene_startup_c();
		
		for(int ii=0; ii<4; ii++)
		{
			sbyte	student_index = 0;
			
			if(ii == 0)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_MINE );
			}
			else if(ii == 1)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_RIGHT );
			}
			else if(ii == 2)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_ACROSS );
			}
			else if(ii == 3)
			{
				student_index = get_student_index( GlobalDefines.MJ_POSITION.MJP_LEFT );
			}
			
			CServer.mj_player_s		player_s = m_game.players[student_index];
			
			// The same packet object is refilled for every seat; only the first m_declare_count
			// entries belong to the current seat.
			packet.m_declare_count = (sbyte)(player_s.tuto_declare_tile_count);
			for( int jj=0; jj<player_s.tuto_declare_tile_count; jj++ )
			{
				packet.m_declares[jj] = player_s.tuto_declares[jj].Clone();
			}
			
			SendPacketToClient( player_s.uid, packet);
		}

		SetState(MJ_SERVER_STATE.MJSS_GUK_DRAW);
	}
	
	/// <summary>
	/// Waits on seat 2: the response flag is set with uid 0 and then cleared for seat 2's uid
	/// before the chapter select request goes to it. OnStateTutoStartUp places there the uid that
	/// started in seat 0.
	/// </summary>
	public override void OnStateTutoChapterSelect()
	{
		PlayerFlagSet(0, MJ_PLAYER_FLAG.MJPF_RESPONSE);
		PlayerFlagClear(m_game.players[2].uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);
		
		CPacket.pk_tutorial_chapter_select_c packet = new CPacket.pk_tutorial_chapter_select_c();
		SendPacketToClient(m_game.players[2].uid, packet);
	}

	/// <summary>
	/// Starts a chapter: loads the round wind, resets every seat to rank 1 and the starting score,
	/// reloads cash data, and sends the round wind and starting score.
	/// </summary>
	public override void OnStateTutoChapterStartUp()
	{
		on_tutorial_chapter_startup();
		for (int ii = 0; ii < 4; ii++)
		{
			CServer.mj_player_s p = m_game.players[ii];
			p.rank = 1;
			p.score = m_game.starting_score;
			p.cash_data = get_player_info(p.uid);
		}
		
		CPacket.pk_tutorial_chapter_startup_c packet = new CPacket.pk_tutorial_chapter_startup_c();
		packet.m_jan = (sbyte)m_game.jan;
		packet.m_starting_score = m_game.starting_score;
		
		PlayerFlagClear(0, MJ_PLAYER_FLAG.MJPF_RESPONSE);
		SendPacketToClient(0, packet);
	}

	/// <summary>
	/// Ends a scene: clears counters, win and riichi state and the deal-effect flag, then tells the
	/// client whether to continue with another scene, which it does while tutorial_chapter_startup
	/// is false.
	/// </summary>
	public override void OnStateTutoSceneCleanUp()
	{
		m_game.repeat = 0;
		m_game.score100 = 0;
		m_game.score1000 = 0;
		m_game.ryuukouku_type = GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_NONE;
		m_game.player_winner_count = 0;
		m_game.tutorial_scene_startup_effect = false;
		
		for( sbyte ii=0; ii<4; ++ii )
		{
			CServer.mj_player_s player = m_game.players[ii];
			player.riichi = CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE;
			player.riiching = false;
		}
		
		PlayerFlagClear(0, MJ_PLAYER_FLAG.MJPF_RESPONSE);
		CPacket.pk_tutorial_scene_cleanup_c packet = new CPacket.pk_tutorial_scene_cleanup_c();
		if (m_game.tutorial_chapter_startup == false)
		{
			packet.m_continue_scene = true;
		}
		SendPacketToClient(0, packet);
	}

	public override void OnStateTutoChapterCleanUp()
	{
		PlayerFlagClear(0, MJ_PLAYER_FLAG.MJPF_RESPONSE);
		CPacket.mj_packet_base_c	packet = new CPacket.mj_packet_base_c();
		// A bare base packet with only the command and request type set.
		packet.SetBaseData( CPacket.MJ_COMMAND.MJCMD_TUTO_CHAPTER_CLEANUP, CPacket.mj_packet_base_c.CMDTYPE.CT_REQ );
		SendPacketToClient( 0, packet );
	}
	
	
	/// <summary>
	/// Draws one tile for player_turn. The normal flow takes the next wall slot at broken+drawing,
	/// continuing past every slot the scene writers used; the kan flow takes a replacement slot
	/// chosen from kan_drawing. If the seat has scripted draw types left, the drawn slot's type is
	/// overwritten first. Only the drawer gets a packet; then the state moves to drawn, or to the
	/// dora step after a kan when the kandora rule is on.
	/// </summary>
	public override void OnStateGukDraw()
	{
		short	idx_tile = 0;
		bool	kan = false;
		
		// set idx_tile, kan
		switch ( m_flow_for_draw )
		{
		case MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_NORMAL :
			// Example: with broken 0 and four 13-tile hands in the fixed layout and nothing else
			// scripted, drawing is 52 and the first draw is slot 52.
			idx_tile = (short)((m_game.broken+m_game.drawing)%136);
			m_game.drawing++;
			kan = false;
			break;
		case MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_KAN :
			idx_tile = PUTDOWN_DORA_INDEX((short)(m_game.kan_drawing^1));
			m_game.kan_drawing++;
			kan = true;
			break;
		default:
			CUtil.Log ( "############# ASSERT #############" );
			break;
		}
		
		// exception handling
		if (m_state != MJ_SERVER_STATE.MJSS_GUK_DRAW)
		{
			// The counters have already advanced when this returns early, so that slot is not
			// drawn again.
			return;
		}
		
		// check player.hands
		CServer.mj_player_s player = m_game.players[m_game.player_turn];
		// A full hand only logs; the slot index is still consumed and the packet still names it.
		if (player.hand_count >= CServer.mj_player_s.MJ_HAND_TILE_MAX)
		{
			CUtil.Log ( "case MJSS_GUK_DRAW : player_turn.hand_count >= MJ_HAND_TILE_MAX(14)" );
		}
		else
		{
			player.hands[player.hand_count++] = idx_tile;
		}

		// send packet
		for (sbyte ii = 0; ii < 4; ii++)
		{
			CPacket.pk_guk_draw_c packet = new CPacket.pk_guk_draw_c();
			packet.m_draw_player = m_game.player_turn;
			packet.m_draw_tile.index = idx_tile;
			packet.m_kan = kan;
			
			CServer.mj_player_s p = m_game.players[ii];
			if (ii == m_game.player_turn)
			{
				// 追加された牌に指定がある場合は
				if( is_this_tutorial_server() && p.tuto_draw_tile_count > p.tuto_draw_tile_draw_count )
				{
					// The scripted type replaces the drawn slot's type in the wall itself, so
					// every later read of m_game.tiles sees the scripted tile.
					m_game.tiles[idx_tile] = p.tuto_draw_tiles[p.tuto_draw_tile_draw_count++];
				}

				packet.m_draw_tile.type = (sbyte)m_game.tiles[idx_tile];
				if (kan == true)
				{
					p.check = CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_DRAWED;
				}
				else
				{
					p.check = CYaku.MJ_YAKU_CHECK.MJY_CHECK_DRAWED;
				}
				SendPacketToClient(p.uid, packet);
			}
			else
			{
				// Other seats get type 0 and have their check cleared; no packet is sent to them
				// here.
				packet.m_draw_tile.type = 0;
				p.check = CYaku.MJ_YAKU_CHECK.MJY_CHECK_NONE;
			}
		}
		// goto next state
		switch (m_flow_for_draw)
		{
		case MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_NORMAL :
			SetState(MJ_SERVER_STATE.MJSS_GUK_DRAWED);
			break;
		case MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_KAN :
			// Only a kan draw can go to MJSS_GUK_DORA, and only when the kandora option is on.
			if (m_game.option_rule.recognize(COptionRule.MJ_OPTION_RULE_JP_TYPE.MJOR_ETC_KANDORA))
			{
				SetState(MJ_SERVER_STATE.MJSS_GUK_DORA);
			}
			else
			{
				SetState(MJ_SERVER_STATE.MJSS_GUK_DRAWED);
			}
			break;
		default:
			CUtil.Log ( "MJCMD_GUK_DRAW : unexpected value( m_flow_for_draw )" );
			break;
		}
	}
	
	/// <summary>
	/// Reports the finished draw to the drawer. It resets the draw flow to normal for the next
	/// draw, sets the response flag with uid 0 and then clears it for the drawer. It then sends the
	/// full hand with types read from m_game.tiles, including any scripted swap. The drawn tile is
	/// taken to be the last hand entry, where OnStateGukDraw appended it.
	/// </summary>
	public override void OnStateGukDrawed()
	{
		m_flow_for_draw = CServer.MJ_SERVER_FLOW_FOR_DRAW.MJSF_FDR_NORMAL;

		// check player.hands
		CServer.mj_player_s player = m_game.players[m_game.player_turn];
		if (player.hand_count > CServer.mj_player_s.MJ_HAND_TILE_MAX)
		{
			CUtil.Log ( "case MJSS_GUK_DRAWED : player(" + player.uid + "), player_turn(" + m_game.player_turn + ") player.hand_count > MJ_HAND_TILE_MAX(14)" );
		}
		
		// player status
		PlayerFlagSet(0, MJ_PLAYER_FLAG.MJPF_RESPONSE);
		PlayerFlagClear(player.uid, MJ_PLAYER_FLAG.MJPF_RESPONSE);
		
		// send
		CPacket.pk_guk_drawed_c packet = new CPacket.pk_guk_drawed_c();
		packet.m_drawed_player = m_game.player_turn;
		packet.m_drawed_tile.index = player.hands[player.hand_count - 1];
		packet.m_check = (sbyte)player.check;
		packet.m_hand_tile_count = (short)player.hand_count;

		for (short ii = 0; ii < player.hand_count; ii ++)
		{
			packet.m_hand_tiles[ii].index = player.hands[ii];
			packet.m_hand_tiles[ii].type = (sbyte)m_game.tiles[player.hands[ii]];
		}

		SendPacketToClient(player.uid, packet);
	}
}
