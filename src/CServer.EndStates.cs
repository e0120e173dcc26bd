/*
 * Ends each hand, round and game in the server's state machine, and handles a chi call or a pass.
 * Each handler reads and updates the shared m_game record, fills a packet and sends it with
 * SendPacketToClient, and most then pick the next state with SetState. The chain runs from
 * GUK_TENPAI to GUK_SCORE, then through GUK_COLDGAME when a score falls to zero or below, then
 * GUK_CLEANUP. From there it goes either back to GUK_STARTUP or on to JAN_CLEANUP, which leads to
 * JAN_STARTUP or GAME_CLEANUP. Winners that the tenpai step records for a draw are the same
 * player_winner entries that the score step pays out.
 */
using UnityEngine;
using System.Collections.Generic;
public partial class CServer : MonoBehaviour {
	
	private void OnStateGukChi()	{	

		mj_player_s		player;
		CPacket.pk_guk_chi_c pk = new CPacket.pk_guk_chi_c();

		// The declaring player is the one who called chi, while m_game.player_turn still holds the
		// player whose discard is being taken.
		player = m_game.players[m_declare_player_index];

		

		pk.m_player = m_declare_player_index;
		
		// The packet carries every declared tile, including the one taken from the discarder.
		for( int i = 0, size = pk.m_tiles.Length; i < size; i++ ) {
			pk.m_tiles[i]	= player.declare_tiles[i];
		}
		
		
		// Only the first two declared tiles come out of the hand; the third is the taken tile, so
		// it was never in this hand.
		RemovePlayerHandTile( player, player.declare_tiles[0].index );
		RemovePlayerHandTile( player, player.declare_tiles[1].index );
		
		
		player.melds[player.meld_count].meld_type	= GlobalDefines.MJ_MELD_TYPE.MJMT_CHI_OPEN;
		player.melds[player.meld_count].tile_count	= 3;
		player.melds[player.meld_count].tiles[0]	= player.declare_tiles[0].index;
		player.melds[player.meld_count].tiles[1]	= player.declare_tiles[1].index;
		player.melds[player.meld_count].tiles[2]	= player.declare_tiles[2].index;
		// This has to be recorded before player_turn is moved below, because it names the
		// discarder.
		player.melds[player.meld_count].stolen_player	= m_game.player_turn;
		player.meld_count++;
		
		
		// The discarder's stolen_count later rules that player out of the nagashimankan check in
		// OnStateGukTenpai.
		m_game.players[m_game.player_turn].stolen_count++;
		
		
		
		// The turn passes to the caller, who plays next from GUK_SNATCHED.
		m_game.player_turn		= m_declare_player_index;
		
		
		SendPacketToClient( 0, pk );

		// In a tutorial with a correct answer, only the answer mark is sent and the state is left
		// unchanged. In every other case play moves on to GUK_SNATCHED.
		if( is_this_tutorial_server() == true && m_game.tutorial_correct_answer == true ) {

			CPacket.pk_tutorial_answer_c	pk_answer;
			pk_answer		= new CPacket.pk_tutorial_answer_c();
			pk_answer.m_mark	= true;			
			SendPacketToClient( 0, pk_answer );
		} else {
			
			SetState( MJ_SERVER_STATE.MJSS_GUK_SNATCHED );
		}
	}	

	
	private void OnStateGukPass() {
		// Moves to the next seat and wraps around, so seat 3 is followed by seat 0.
		if(  ++m_game.player_turn >= 4 ) {
			m_game.player_turn = 0;
		}

		// Unlike chi, a tutorial pass still moves on to the draw after sending the answer mark.
		if( is_this_tutorial_server() == true && m_game.tutorial_correct_answer == true ) {

			CPacket.pk_tutorial_answer_c	pk_answer;
			pk_answer		= new CPacket.pk_tutorial_answer_c();
			pk_answer.m_mark	= true;			
			SendPacketToClient( 0, pk_answer );
		}
		SetState( MJ_SERVER_STATE.MJSS_GUK_DRAW );
	}

	
	private void OnStateGukTenpai() {
		CPacket.pk_guk_tenpai_c			pk = new CPacket.pk_guk_tenpai_c();
		List<GlobalDefines.MJ_TILE_TYPE>			tiles = new List<GlobalDefines.MJ_TILE_TYPE>();
		List<GlobalDefines.MJ_TILE_TYPE>			tenpai_tiles = new List<GlobalDefines.MJ_TILE_TYPE>();

		// Capacity is preset only; the list is cleared and refilled for each player.
		tiles.Capacity = 14; 


		CUtil.CMJTileKindCounter tileCounter = new CUtil.CMJTileKindCounter();

		
		// Decides for each player whether the hand is tenpai, and stores the result and the
		// waiting tiles on the player.
		foreach( mj_player_s player in m_game.players ) {
			bool	tenpai = false;

			tiles.Clear();

			// Hand entries are tile indices into m_game.tiles. They are turned into tile types
			// here so the yaku checker can compare them.
			for( short i = 0; i < m_game.tiles.Length; i++ )
				if( i < player.hand_count )
					tiles.Add( m_game.tiles[player.hands[i]] ); 

			tiles.Sort();

			CYaku.mj_yaku_jp_c yaku = new CYaku.mj_yaku_jp_c();	

			yaku.startup_game( m_game.option_rule );
			yaku.startup_jan( (GlobalDefines.MJ_WIND)( m_game.jan%4 ) );				
			yaku.startup_guk( m_game.repeat, player.wind );	
			// The hand counts as menzen unless it holds a meld other than a closed kan.
			yaku.set_menzen( true );
			for( int i = 0; i < player.meld_count; i++ ) {
				if( player.melds[i].meld_type != GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_CLOSED ) {
					yaku.set_menzen( false );
				}
			}

			// The option rule chooses the check. One path uses per-kind tile counts, and the other
			// passes the melds and the riichi state to check_normal_tenpai.
			if(m_game.option_rule.mj_optionrule_recognize_formtenpai() == true) {
				tileCounter.KindCount( tiles );
				tenpai = yaku.check_tenpai( tiles, tenpai_tiles, tileCounter.kindFlag );
			}
			else {
				List<GlobalDefines.mj_melds_type_s>	melds = new List< GlobalDefines.mj_melds_type_s >();

				for( int i = 0; i < player.meld_count; i++ ) {

					GlobalDefines.mj_melds_type_s m = new GlobalDefines.mj_melds_type_s();

					// The melds are turned from index form into tile types, which is the form
					// mj_melds_type_s expects.
					m.meld_type = (sbyte)player.melds[i].meld_type;
					m.tile_count = player.melds[i].tile_count;
					for( short j = 0; j < m.tile_count; j++ ) {
						m.tiles[j]	= (sbyte)m_game.tiles[player.melds[i].tiles[j]];
					}
					melds.Add( m );
				}
				tenpai = yaku.check_normal_tenpai(
						tiles,      
						tenpai_tiles,   
						melds,  
						player.riichi,  
						CYaku.MJ_YAKU_CHECK.MJY_CHECK_NONE	
						);
			}

			if( tenpai ) {
				player.tenpai	= true;
				
				player.tenpai_waiting_tile_count	= (short)tenpai_tiles.Count;
				
				tenpai_tiles.CopyTo( player.tenpai_waiting_tiles );
				
				// The total is used later as an index into the noten payment tables in
				// OnStateGukScore.
				m_game.tenpai_count++;
			} else {
				player.tenpai			= false;
			}
		}

		
		// Next comes the nagashimankan check. A player qualifies only if none of their discards
		// were stolen and every discard has the terminal flag.
		for( sbyte i = 0; i < GlobalDefines.MJ_NUMBER_OF_PLAYER; i++ ) {
			bool		nagashimankan		= true;		
			
			mj_player_s player	= m_game.players[i];

			if( player.stolen_count == 0 ) {
				
				// If a player has no discards the loop never runs, so the flag stays true.
				for( short a = 0; a < player.discard_count; a++ ) {
					if( ( GlobalDefines.MJGetTileFlag( m_game.tiles[player.discards[a]] ) & (uint)GlobalDefines.MJ_TILE_FLAG.MJTF_ISTERMINAL ) == 0 ) {
						nagashimankan	= false;
						break;
					}
				}
			} else {
				nagashimankan	= false;
			}
			
			if( nagashimankan ) {
				pk.m_players[i].nagashimankan	= true;
				
				// Only three winner slots are filled. A fourth qualifying player is still marked
				// in the packet, but gets no winner entry.
				if( m_game.player_winner_count >= 3 ) 
					continue;

				// The hand is scored as a winner through the yaku checker with the RYUUKOUKU
				// check, an empty dora list and no riichi. The result then goes into the next free
				// player_winner slot.
				CYaku.mj_yaku_jp_desc_s		desc = new CYaku.mj_yaku_jp_desc_s();
				
				for( short j = 0; j < player.hand_count; j++ ) {
					desc.hand_tile_cont_subtract_draw_tile.Add( m_game.tiles[player.hands[j]] );
				}

				for( short j = 0; j < player.discard_count; j++ ) {
					desc.discarded_tile_cont.Add( m_game.tiles[player.discards[j]] );
				}

				for( short j = 0; j < player.meld_count; j++ ) {

					GlobalDefines.mj_melds_type_s m = new GlobalDefines.mj_melds_type_s();

					m.meld_type = (sbyte)player.melds[j].meld_type;
					m.tile_count = player.melds[j].tile_count;
					for( short k = 0; k < player.melds[j].tile_count; k++ ) {
						m.tiles[k]	= (sbyte)m_game.tiles[player.melds[j].tiles[k]];
					}

					desc.meld_cont.Add( m );
				}


				CYaku.mj_yaku_jp_c yaku = new CYaku.mj_yaku_jp_c();	

				yaku.startup_game( m_game.option_rule );
				yaku.startup_jan( (GlobalDefines.MJ_WIND)( m_game.jan%4 ) );				
				yaku.startup_guk( m_game.repeat, player.wind );	
				
				List<GlobalDefines.MJ_TILE_TYPE>	doras = new List<GlobalDefines.MJ_TILE_TYPE>();


				doras.Clear();

				yaku.set_dora_tiles( doras );
				yaku.set_riichi( CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE );
				desc.check = CYaku.MJ_YAKU_CHECK.MJY_CHECK_RYUUKOUKU;
				desc.remain_tiles	= 0;
				yaku.check( desc );

				mj_winner_s w = m_game.player_winner[m_game.player_winner_count];

				CYaku.yaku_jp_game_result_s		r;
				r	= yaku.get_result().get_game_result();
				
				w.yaku_count	= r.fan_cont.Count;
				for( int j = 0; j < w.yaku_count; j++ )
					w.yakus[j]	= r.fan_cont[j];
				
				w.player_index		= i;
				
				w.winner_state		= GlobalDefines.MJ_WINNER_STATE.MJPS_NAGASHI;
 				
				// The points and grades from the checker are the values OnStateGukScore turns into
				// balances.
				w.point				= r.point.total_ceiling_point;
				w.fan				= r.fan_sum;
				w.grade_leader		= r.grade_leader;
				w.grade_member		= r.grade_member;
				w.grade_alone		= r.grade_alone;
				// A loser index of -1 means no player discarded to this win.
				m_game.player_loser	= -1;
				// There is no winning tile, so the draw tile is given index -1.
				w.m_draw_tile.index	= -1;
				w.m_draw_tile.type	= 0;
				w.m_hand_tile_count	= (short)player.hand_count;
				for( short a = 0; a < player.hand_count; a++ ) {
					w.m_hand_tiles[a].index	= player.hands[a];
					w.m_hand_tiles[a].type	= (sbyte)m_game.tiles[player.hands[a]];
				}
				
				w.m_meld_count	= player.meld_count;
				for( short a = 0; a < player.meld_count; a++ ) {

					GlobalDefines.mj_melds_type_s m = new GlobalDefines.mj_melds_type_s();

					m.meld_type = (sbyte)player.melds[a].meld_type;
					m.tile_count = player.melds[a].tile_count;
					for( short b = 0; b < player.melds[a].tile_count; b++ ) {
						m.tiles[b]	= (sbyte)m_game.tiles[player.melds[a].tiles[b]];
					}

					w.m_melds[a] = m;
				}
				if( player.riichi != CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE ) {
					
					w.m_uradora_count	= m_game.dora_count;
				}
				
				m_game.player_winner_count++;
				
				// This makes OnStateGukScore use the winner payment path for the draw instead of
				// the noten payments.
				m_game.ryuukouku_type	= GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_NAGASHIMANKAN;
			} else {
				pk.m_players[i].nagashimankan	= false;
			}
		}
		
		// The hands are revealed starting at the lead seat. The loop visits all four seats exactly
		// once and stops when t comes back around to player_lead.
		sbyte	t = m_game.player_lead;
		do {
			mj_player_s	player	= m_game.players[t];
			
			if( player.tenpai ) {
				
				pk.m_players[t].tenpai	= true;
				
				// A tenpai player's whole hand goes into the packet, with each tile's index and
				// type.
				pk.m_players[t].tenpai_tile_count	= (short)player.hand_count;
				
				for( int i = 0; i < player.hand_count; i++ ) {
					pk.m_players[t].tenpai_tiles[i].index	= player.hands[i];
					pk.m_players[t].tenpai_tiles[i].type	= (sbyte)m_game.tiles[player.hands[i]];
				}
				
				pk.m_players[t].waiting_tile_count	= player.tenpai_waiting_tile_count;
				
				for( int i = 0; i < player.tenpai_waiting_tile_count; i++ )
					pk.m_players[t].waiting_tiles[i]	= (sbyte)player.tenpai_waiting_tiles[i];
				
				player.cash_data.info.baseScoreCh.record[m_game.record_id].total_tenpai_count++;
			} else {
				
				pk.m_players[t].tenpai	= false;
 				
				pk.m_players[t].tenpai_tile_count	= 0;
 				
				pk.m_players[t].waiting_tile_count	= 0;

			}
			
			// Adding 4 before the modulo keeps the value non-negative. For example, t=3 gives
			// (3+1+4)%4 = 0.
			t	= (sbyte)( ( t + 1 + 4 ) % 4 );
		} while ( t != m_game.player_lead );

		
		SendPacketToClient( 0, pk );

		SetState( MJ_SERVER_STATE.MJSS_GUK_SCORE );
	}	

	
	private void OnStateGukRyuukyoku() {

		CUtil.Log(" -- MJSS_GUK_RYUUKYOKU -- " );
		
		CPacket.pk_guk_ryuukouku_c		pk = new CPacket.pk_guk_ryuukouku_c();
		
		pk.m_player		= m_game.player_turn;
		pk.m_ryuukouku_type	= (sbyte)m_game.ryuukouku_type;

		// Only two draw types add anything: the 9TILE_9TYPE type shows the declaring player's
		// hand, and END_TILE updates the statistics.
		switch( m_game.ryuukouku_type ) {
		case GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_9TILE_9TYPE:		
			{
				mj_player_s		p	= m_game.players[m_game.player_turn];
				
				pk.m_hand_tile_count	= (short)p.hand_count;
				for( short i = 0; i < pk.m_hand_tile_count; i++ ) {
					pk.m_hand_tiles[i].index	= p.hands[i];
					pk.m_hand_tiles[i].type	= (sbyte)m_game.tiles[p.hands[i]];
				}
				
			}
			break;
		case GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_END_TILE: 		
			
			m_game.his_total_ryuukouku_endtile_num++;
			for( sbyte i = 0; i < GlobalDefines.MJ_NUMBER_OF_PLAYER; i++ ) {
				CPlayerInfo.mj_player_info_jp_s player_info = m_game.players[i].cash_data;
				player_info.info.baseScoreCh.record[m_game.record_id].total_ryuukyoku_count++;
			}
			
			// The response flags are cleared for every player in the END_TILE case.
			PlayerFlagClear( 0, MJ_PLAYER_FLAG.MJPF_RESPONSE );
			
			break;
		default:
			break;
		}
		
		SendPacketToClient( 0, pk );

		if( is_this_tutorial_server() == true && m_game.tutorial_correct_answer == true  &&
			m_game.ryuukouku_type == GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_9TILE_9TYPE ) {

			CPacket.pk_tutorial_answer_c	pk_answer;
			pk_answer		= new CPacket.pk_tutorial_answer_c();
			pk_answer.m_mark	= true;			
			SendPacketToClient( 0, pk_answer );	
		}
		
		// For END_TILE this method leaves the state unchanged; only the other types move on to
		// scoring here.
		if( m_game.ryuukouku_type != GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_END_TILE ) {
			SetState( MJ_SERVER_STATE.MJSS_GUK_SCORE );
		}
	}	

	
	private void OnStateGukScore() {
		
		CUtil.Log(" -- MJSS_GUK_SCORE -- " );
		
		// Purging is turned off for the rest of the scoring step.
		m_purge_enable	= false;
		
		CPacket.pk_guk_score_jp_c		pk = new CPacket.pk_guk_score_jp_c();
		
		pk.m_ryuukouku_type	= (sbyte)m_game.ryuukouku_type;
		
		// The record id comes from player 0's cash data and is used for all four players below.
		byte		record_id = m_game.players[0].cash_data.record_id;

		int			min_grade = 0;
		
		for( sbyte i = 0; i < GlobalDefines.MJ_NUMBER_OF_PLAYER; i++ ) {
			// Balances start at zero and are then summed over every winner, so a hand with several
			// winners adds up their payments.
			pk.m_balances[i]	= 0;
			pk.m_scores[i]		= m_game.players[i].score;
		}
		// This branch covers a normal win and a nagashimankan draw, since both have player_winner
		// entries.
		if( m_game.ryuukouku_type == GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_NONE || m_game.ryuukouku_type == GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_NAGASHIMANKAN ) {
			
			m_game.set_game_guk_flag(CServer.MJ_GAME_GUK_FLAG.MJ_GGF_AGARY);
			
			pk.player_winner_count	= m_game.player_winner_count;
			
			pk.m_player_loser	= m_game.player_loser;
			
			pk.m_dora_count		= (ushort)m_game.dora_count;
			
			for( short i = 0; i < pk.m_dora_count; i++ ) {
				// The index functions pick dora tile indices from the wall, and the type of each
				// is looked up from that index.
				pk.m_dora_tiles[i].index	= DORA_INDEX(i);
				pk.m_dora_tiles[i].type	= (sbyte)m_game.tiles[pk.m_dora_tiles[i].index];
			}
			
			if( m_game.option_rule.mj_optionrule_recognize_uradora() ) {
				pk.m_uradora_count	= (ushort)m_game.dora_count;
			} else {
				pk.m_uradora_count	= 0;
			}
			
			for( short i = 0; i < pk.m_uradora_count; i++ ) {
				pk.m_uradora_tiles[i].index	= URA_DORA_INDEX(i);
				pk.m_uradora_tiles[i].type	= (sbyte)m_game.tiles[pk.m_uradora_tiles[i].index];
			}
			
			for( sbyte i = 0; i < m_game.player_winner_count; i++ ) {
				mj_winner_s			w = m_game.player_winner[i];
				
				
				// Only the first winner takes the score100 and score1000 amounts; they are set to
				// zero for any later winners.
				pk.player_winner[i].m_score100	= m_game.score100;
				pk.player_winner[i].m_score1000	= m_game.score1000;
				if( i != 0 ) {
					pk.player_winner[i].m_score100	= 0;
					pk.player_winner[i].m_score1000	= 0;
				}
				
				pk.player_winner[i].m_yaku_count	= w.yaku_count;
				for( int j = 0; j < w.yaku_count; j++ ) {
					pk.player_winner[i].m_yakus[j]	= w.yakus[j];
				}
				
				pk.player_winner[i].m_draw_tile	= w.m_draw_tile;
				pk.player_winner[i].m_hand_tile_count	= w.m_hand_tile_count;
				for( short j = 0; j < w.m_hand_tile_count; j++ )
					pk.player_winner[i].m_hand_tiles[j]	= w.m_hand_tiles[j];
				pk.player_winner[i].m_meld_count	= (short)w.m_meld_count;
				for( int j = 0; j < w.m_meld_count; j++ ) {
					pk.player_winner[i].m_melds[j]	= w.m_melds[j];
				}
				pk.player_winner[i].m_player_index	= w.player_index;
				pk.player_winner[i].m_point			= w.point;
				pk.player_winner[i].m_fan			= w.fan;
				pk.player_winner[i].m_grade_leader	= w.grade_leader;
				pk.player_winner[i].m_grade_member	= w.grade_member;
				pk.player_winner[i].m_grade_alone	= w.grade_alone;
				
				pk.player_winner[i].m_winner_state	= (sbyte)w.winner_state;
				if( m_game.players[w.player_index].riichi != CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE ) {
					pk.player_winner[i].m_riichi	= true;
				} else {
					pk.player_winner[i].m_riichi	= false;
				}
				
				sbyte		player_index = w.player_index;
				// The pao check runs only when the winner has three or more melds. It counts
				// dragon and wind sets until it reaches 3 dragons or 4 winds, and then j indexes
				// the meld that completed the count.
				if( m_game.players[player_index].meld_count >= 3 ) {
					
					int		dragon_son_count = 0;
					int		wind_son_count = 0;
					
					int j = 0;
					for( j = 0; j < m_game.players[player_index].meld_count; j++ ) {
						mj_player_meld_s	m	= m_game.players[player_index].melds[j];
						if( GlobalDefines.MJ_IS_SQ( m.meld_type ) && ( GlobalDefines.MJGetTileFlag( m_game.tiles[m.tiles[0]] ) & (uint)GlobalDefines.MJ_TILE_FLAG.MJTF_ISDRAGON ) != 0 ) {
							dragon_son_count++;
						} else
						if( GlobalDefines.MJ_IS_SQ( m.meld_type ) && ( GlobalDefines.MJGetTileFlag( m_game.tiles[m.tiles[0]] ) & (uint)GlobalDefines.MJ_TILE_FLAG.MJTF_ISWIND ) != 0 ) {
							wind_son_count++;
						}
						if( dragon_son_count == 3 ||  wind_son_count == 4 ) {
							break;
						}
					}
					
					if( dragon_son_count == 3 || wind_son_count == 4 ) {
						
						// For a pon, an open kan or a late kan, the tile at the given position is
						// the one checked against the discards. Any other meld type leaves -1, so
						// no pao is assigned.
						short		pao_type_tile = -1;
						
						mj_player_meld_s		m = m_game.players[player_index].melds[j];
						switch( m.meld_type ) {
						case GlobalDefines.MJ_MELD_TYPE.MJMT_PON_OPEN:
							pao_type_tile = m.tiles[2];
							break;
						case GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_OPEN:
							pao_type_tile = m.tiles[3];
							break;
						case GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_LATE:
							pao_type_tile = m.tiles[2];
							break;
						}
						if( pao_type_tile != -1 ) {
							
							for( sbyte a = 0; a < GlobalDefines.MJ_NUMBER_OF_PLAYER; a++ ) {
								if( a == player_index )
									continue;
								
								
								// The tile is matched by its index, not its type. The first other
								// player whose discards hold it becomes the pao player, and their
								// ron or tsumo pao statistic goes up by one.
								for( int b = 0; b < m_game.players[a].discard_count; b++ ) {
									if( m_game.players[a].discards[b] == pao_type_tile ) {
										
										
										w.player_pao	= a;
										
										
										if( dragon_son_count == 3 ) {
											if( w.grade_alone > 0 )
												m_game.players[a].cash_data.info.baseScoreCh.record[record_id].total_pao_daisanen_ron_count++;
											else
												m_game.players[a].cash_data.info.baseScoreCh.record[record_id].total_pao_daisanen_tsumo_count++;
										} else {
											if( w.grade_alone > 0 )
												m_game.players[a].cash_data.info.baseScoreCh.record[record_id].total_pao_daisahi_ron_count++;
											else
												m_game.players[a].cash_data.info.baseScoreCh.record[record_id].total_pao_daisahi_tsumo_count++;
										}
										break;
									}
								}
								if( w.player_pao != -1 )
									break;
							}
						}
					}
				}
				
				for( int j = 0; j < GlobalDefines.MJ_NUMBER_OF_PLAYER; j++ ) {
					
					if( j == player_index ) {
						// Ron pays the winner grade_alone. With tsumo the winner gets grade_leader
						// plus two grade_member, or three grade_member when grade_leader is 0.
						// Both cases add score100*300 plus score1000*1000.
						pk.m_balances[j]	+= w.grade_alone > 0 ? w.grade_alone : w.grade_leader > 0 ? w.grade_leader + w.grade_member * 2 : w.grade_member * 3;
						
						pk.m_balances[j]	+= pk.player_winner[i].m_score100 * 300 + pk.player_winner[i].m_score1000 * 1000;
					} else {
						
						// With pao on a ron, the pao player and the loser each pay half of
						// grade_alone, and the pao player also pays score100*300. For example,
						// grade_alone 32000 and score100 1 makes the pao player pay 16300 and the
						// loser 16000.
						pk.player_winner[i].m_player_pao	= w.player_pao;
						
						if( w.player_pao != -1 ) {
							if( w.grade_alone > 0 ) {
								int		pan = 0;

								pan		+= j == w.player_pao ? ( -w.grade_alone / 2 - pk.player_winner[i].m_score100 * 300 ) : 0;
								
								pan		+= j == m_game.player_loser ? -w.grade_alone / 2 : 0;
								
								pk.m_balances[j]	+= pan;
 								
 								
 								if( min_grade > pan )
  									min_grade	= pan;
 							}
							else {
								// With pao on a tsumo, the pao player alone pays the full amount
								// the winner got, and the other players pay nothing.
								pk.m_balances[j]	+= j == w.player_pao ? w.grade_leader > 0 ? -w.grade_leader - w.grade_member * 2 - pk.player_winner[i].m_score100 * 300 : -w.grade_member * 3 - pk.player_winner[i].m_score100 * 300 : 0;
							}
						} else {
							if( w.grade_alone > 0 ) {
								int		pan = 0;
								
								pan		+= j == m_game.player_loser ? -w.grade_alone - pk.player_winner[i].m_score100 * 300 : 0;

								
								pk.m_balances[j]	+= pan;
 								
 								
 								if( min_grade > pan )
  									min_grade	= pan;
							} else {
								// With tsumo and no pao, the lead pays grade_leader plus
								// score100*100 and each other player pays grade_member plus
								// score100*100. For grade_leader 2000, grade_member 1000 and
								// score100 1, that is 2100 plus 1100 plus 1100, which is 4300, the
								// same as the winner's 2000 plus 2000 plus 300.
								pk.m_balances[j]	+= j == m_game.player_lead ? -w.grade_leader - pk.player_winner[i].m_score100 * 100 : -w.grade_member - pk.player_winner[i].m_score100 * 100;
							}
						}
					}
				}
			}
		} else { 
			
			// In a draw with no winner, every player's consecutive win count is reset to zero.
			// Each player who is not tenpai also gets the NONCONSECUTIVE_WIN check flag.
			for( int i = 0; i < GlobalDefines.MJ_NUMBER_OF_PLAYER; i++ ) {
				mj_player_s	player	= m_game.players[i];
				
				player.cash_data.info.baseScoreCh.record[record_id].consecutive_agari_count	= 0;
				
				if( player.tenpai == false )
					player.set_player_check_flag(CServer.MJ_PLAYER_CHECK_FLAG.MJ_PCF_NONCONSECUTIVE_WIN);
			}
			
			pk.player_winner_count	= 0;
			
			pk.m_player_loser	= m_game.player_loser;
			
			for( sbyte i = 0; i < 3; i++ ) {
				pk.player_winner[i].m_player_index	= -1;
			}
			
			// An option grade of 0 means no noten payment. A grade of 3000 uses the tables below.
			// Any other grade leaves every balance at zero.
			if( m_game.option_rule.get_grade( COptionRule.MJ_OPTION_RULE_JP_TYPE.MJOR_AGARI_NOETENDARKMARK ) == 0 ) {
				for( sbyte i = 0; i < GlobalDefines.MJ_NUMBER_OF_PLAYER; i++ ) {
					pk.m_balances[i]	= 0;
				}
			} else
				
			
			if( m_game.option_rule.get_grade( COptionRule.MJ_OPTION_RULE_JP_TYPE.MJOR_AGARI_NOETENDARKMARK ) == 3000 ) {
				for( int i = 0; i < GlobalDefines.MJ_NUMBER_OF_PLAYER; i++ ) {
					mj_player_s	p	= m_game.players[i];
					
					if( p.tenpai == true ) {
						// The tables are indexed by tenpai_count and always add up to zero. For
						// example, with two tenpai players each gets 1500 and each of the other
						// two pays 1500.
						int[]	toten = { 0, 3000, 1500, 1000, 0 };
						pk.m_balances[i]	= toten[m_game.tenpai_count];
					} else {
						int[]	nototen = { 0, -1000, -1500, -3000, 0 };
						pk.m_balances[i]	= nototen[m_game.tenpai_count];
					}
				}
			}
		}
		
		// The balances are applied to the scores. score_variance keeps only the change from this
		// hand.
		for( sbyte i = 0; i < GlobalDefines.MJ_NUMBER_OF_PLAYER; i++ ) {
			m_game.players[i].score	+= pk.m_balances[i];
			m_game.players[i].score_variance	= pk.m_balances[i];
			
			pk.m_scores[i]	= m_game.players[i].score;

			// When a player ends at zero or below, each winner's win_cold_game_num goes up by one
			// for every such player.
			if( m_game.players[i].score <= 0 ) {
				if( m_game.option_rule.mj_optionrule_recognize_coldgame() == true ) 
					m_game.coldgame	= true;
				
				for( sbyte j = 0; j < m_game.player_winner_count; j++ )
					m_game.players[m_game.player_winner[j].player_index].cash_data.win_cold_game_num++;
			}
		}

		
		// calc_rank sets the ranks sent in this packet; calc_latest_rank is then called
		// separately.
		m_game.calc_rank();
		for( sbyte i = 0; i < GlobalDefines.MJ_NUMBER_OF_PLAYER; i++ )
			pk.m_ranks[i]	= m_game.players[i].rank;

		
		
		m_game.calc_latest_rank();
		
		m_game.repeat_guk	= m_game.is_repeat();
		
		pk.m_last_guk	= m_game.is_last_guk( m_state );

		CUtil.Log( "CServer::OnStateGukScore => m_last_guk : " + pk.m_last_guk ); 

		

		
		// A repeat after a win or a nagashimankan draw counts toward the lead player's repeat
		// statistic.
		if( m_game.is_repeat() ) {
			if( m_game.ryuukouku_type == GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_NONE || m_game.ryuukouku_type == GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_NAGASHIMANKAN ) {
				
				m_game.players[m_game.player_lead].cash_data.info.baseScoreCh.record[record_id].total_repeat_count++;
			}
		}

		int open_hand_count	= 0;
		int	tenpai_count	= 0;
		
		for( sbyte i = 0; i < GlobalDefines.MJ_NUMBER_OF_PLAYER; i++ ) {
			
			mj_player_s		player	= m_game.players[i];
			
			CPlayerInfo.BaseScoreChannel		basescoreChannel = player.cash_data.info.baseScoreCh;
			
			// Any draw type, nagashimankan included, sets the NORMALRYUGUK flag and records the
			// draw's gains and losses in units of 100. For example, a balance of -1500 adds 15 to
			// the lost point total.
			if( m_game.ryuukouku_type != GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_NONE ) {
				
				m_game.set_game_guk_flag(CServer.MJ_GAME_GUK_FLAG.MJ_GGF_NORMALRYUGUK);
				
				if( m_game.ryuukouku_type != GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_END_TILE ) {
					basescoreChannel.record[record_id].total_notend_ryuukyoku_count++;
				}
				
				if( pk.m_balances[i] > 0 ) {
					basescoreChannel.record[record_id].total_ryuguk_got_point	+= pk.m_balances[i] / 100;
				} else if( pk.m_balances[i] < 0 ) {
					basescoreChannel.record[record_id].total_ryuguk_lost_point	+= -pk.m_balances[i] / 100;
				}
			}
			// open_hand_count goes up only for players who are not menzen_open and have a riichi
			// state, so the 4RIICHI flag is set when all four players meet that.
			if( player.menzen_open == true ) {
				basescoreChannel.record[record_id].total_open_count++;
			} else if( player.riichi == CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE ) {
				basescoreChannel.record[record_id].total_close_count++;
			} else {
				open_hand_count++;
			}
			
			if( player.tenpai == true ) {
				tenpai_count++;
			}
			
			if( m_game.players[i].timeout_used == true ) {
				basescoreChannel.record[record_id].total_use_janggo_count++;
			}
			
		}
		
		if( open_hand_count == 4 ) {
			m_game.set_game_guk_flag(CServer.MJ_GAME_GUK_FLAG.MJ_GGF_4RIICHI);
		}
		if( tenpai_count == 0 ) {
			m_game.set_game_guk_flag(CServer.MJ_GAME_GUK_FLAG.MJ_GGF_4NOTEN);
		} else if( tenpai_count == 4 ) {
			m_game.set_game_guk_flag(CServer.MJ_GAME_GUK_FLAG.MJ_GGF_4TENPAI);
		}

		
		SendPacketToClient( 0, pk );

		// In a tutorial without a cold game no next state is set, and the server stays in this
		// state.
		if( m_game.coldgame ) {

			SetState( MJ_SERVER_STATE.MJSS_GUK_COLDGAME );
		} else {
			if( is_this_tutorial_server() == false ) {
				
				SetState( MJ_SERVER_STATE.MJSS_GUK_CLEANUP );
			} else {
				
			}
		}
	}	

	
	private void OnStateGukColdGame() {
		CPacket.pk_guk_coldgame_c		pk = new CPacket.pk_guk_coldgame_c();
		
		SendPacketToClient( 0, pk );
		
		SetState( MJ_SERVER_STATE.MJSS_GUK_CLEANUP );
	}
	
	
	private void OnStateGukCleanUp() {
		
		// calc_guk runs before the end check below.
		m_game.calc_guk();
		
		CPacket.pk_guk_cleanup_c		pk = new CPacket.pk_guk_cleanup_c();
		
		SendPacketToClient( 0, pk );
		
		// An admin end_game request or is_guk_end moves play to round cleanup, and both admin
		// flags are reset there. Otherwise a new hand starts, with check flags set for the hand
		// count and for repeats of at least 1 and at least 5.
		if( m_game.m_admin_command.end_game == true || m_game.is_guk_end() ) {
			SetState( MJ_SERVER_STATE.MJSS_JAN_CLEANUP );
			
			m_game.m_admin_command.end_game	= false;
			m_game.m_admin_command.end_guk = false;
		} else {
			
			SetState( MJ_SERVER_STATE.MJSS_GUK_STARTUP );
			
			m_game.set_game_check_flag(CServer.MJ_GAME_CHECK_FLAG.MJ_GCF_GUK_COUNTED);

			if( m_game.repeat >= 1 ) {
				m_game.set_game_check_flag(CServer.MJ_GAME_CHECK_FLAG.MJ_GCF_REPEATE);
				
				if( m_game.repeat >= 5 ) {
					m_game.set_game_check_flag(CServer.MJ_GAME_CHECK_FLAG.MJ_GCF_REPEAT5);
				}
			}
		}
	}

	
	private void OnStateJanCleanUp() {
		CUtil.Log(" -- MJSS_JAN_CLEANUP -- " );
		
		// The round counter goes up before is_jan_end is checked, so the check sees the new value.
		m_game.jan++;
		
		CPacket.pk_jan_cleanup_c		pk = new CPacket.pk_jan_cleanup_c();
		
		pk.m_coldgame	= m_game.coldgame;
		
		SendPacketToClient( 0, pk );
		
		if( m_game.m_admin_command.end_game == true || m_game.is_jan_end() ) {
			SetState( MJ_SERVER_STATE.MJSS_GAME_CLEANUP );
		} else {
			
			SetState( MJ_SERVER_STATE.MJSS_JAN_STARTUP );
		}
	}

	
	private void OnStateGameCleanUp() {
		CUtil.Log(" -- MJSS_GAME_CLEANUP -- " );

		
		// Stored in milliseconds since the application started.
		m_game.end_time	= (int)( Time.realtimeSinceStartup * 1000 );
		
		for( sbyte i = 0; i < GlobalDefines.MJ_NUMBER_OF_PLAYER; i++ ) {
			
			mj_player_s	player	= m_game.players[i];
			
			// A player whose score equals the starting score gets the NOSCORE flag.
			if( player.score == m_game.starting_score ) {
				player.set_player_check_flag(CServer.MJ_PLAYER_CHECK_FLAG.MJ_PCF_NOSCORE);
			}
		}
		
		// calc_score_by_yakidory and calc_score_by_uma fill these per-player arrays, which go into
		// the packet as the yakidori and uma results.
		bool[]	yakidori = new bool[GlobalDefines.MJ_NUMBER_OF_PLAYER];
		m_game.calc_score_by_yakidory( yakidori );
		
		bool[]	uma_get = new bool[GlobalDefines.MJ_NUMBER_OF_PLAYER];
		m_game.calc_score_by_uma( uma_get );
		
		PlayerFlagClear( 0, MJ_PLAYER_FLAG.MJPF_RESPONSE );
		PlayerFlagClear( 0, MJ_PLAYER_FLAG.MJPF_READY );
	

		 
		CPacket.pk_game_cleanup_jp_c		pk = new CPacket.pk_game_cleanup_jp_c();
		
		
		for( sbyte i = 0; i < GlobalDefines.MJ_NUMBER_OF_PLAYER; i++ ) {
			
			mj_player_s		player	= m_game.players[i];
			
			pk.m_players[i].rank	= player.rank;
			
			pk.m_players[i].exp		= player.exp_variance;
			
			pk.m_players[i].gp		= player.gp_variance;
			
			pk.m_players[i].yakidori	= yakidori[i];
			
			pk.m_players[i].uma		= uma_get[i];
			
			pk.m_players[i].score	= player.score;
			
			pk.m_players[i].post_level	= player.cash_data.info.grade;
			
			pk.m_players[i].ps_info.offensive = player.cash_data.pre_ps_offensive;
			pk.m_players[i].ps_info.defensive = player.cash_data.pre_ps_defensive;
			pk.m_players[i].ps_info.tactical = player.cash_data.pre_ps_tactical;
		}
		

		// The local player's index comes from the CGame component on the "Game" object. That
		// player's level and experience from before the game are added to the packet.
		GameObject core = GameObject.Find( "Game" );
        CGame game = ( CGame )core.GetComponent( typeof( CGame ) );

		mj_player_s			pplayer = m_game.players[game.GetMyIndex()];		
		
		CPacket.pk_game_cleanup_jp_c		pkt = pk;
		
		pkt.m_pre_level		= pplayer.exp_gauge[0].level;
		
		pkt.m_pre_exp		= pplayer.exp_gauge[0].current_exp;

		// This packet goes only to the local player's uid.
		SendPacketToClient( pplayer.uid, pkt );
	}	

	
	private void OnStateGameEnd() {
		CUtil.Log(" -- MJSS_GAME_END -- " );
		
		CPacket.pk_game_end_c		pk = new CPacket.pk_game_end_c();
		
		SendPacketToClient( 0, pk );
		
		// After the game ends the server goes back to waiting for players to be ready.
		SetState( MJ_SERVER_STATE.MJSS_WAIT_FOR_READY );
	}	


	/// <summary>
	/// These tutorial state hooks are virtual and empty here, so a derived server can override
	/// them.
	/// </summary>
	public virtual void	OnStateTutoStartUp()			{}
	public virtual void	OnStateTutoChapterSelect()		{}
	public virtual void	OnStateTutoChapterStartUp()		{


		on_tutorial_chapter_startup();

		
		// Every player starts the chapter at rank 1 with the starting score, and their cash data
		// is loaded again from get_player_info.
		for( int p = 0; p < GlobalDefines.MJ_NUMBER_OF_PLAYER; p++ ) {

			mj_player_s owner = m_game.players[p];

			owner.rank		= 1;	
			owner.score		= m_game.starting_score;

			owner.cash_data	= get_player_info( owner.uid );

		}

		
		CPacket.pk_tutorial_chapter_startup_c	pk;
		pk 		= new CPacket.pk_tutorial_chapter_startup_c();
		pk.m_jan 	= m_game.jan;
		pk.m_starting_score = m_game.starting_score;
		
		// The response flags are cleared before the chapter startup packet goes out.
		PlayerFlagClear( 0, MJ_PLAYER_FLAG.MJPF_RESPONSE );
		SendPacketToClient( 0, pk );

	}
}
