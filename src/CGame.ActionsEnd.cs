/*
 * Runs the end-of-round, end-of-match and end-of-game steps of CGame, each as an action handler
 * called with ENTER, ING or LEAVE. ENTER reads the step's packet into game state and resets
 * m_nActionState to 0, which the ING steps rely on. Each ING call advances that counter through
 * waiting steps that poll UI animations, the tutorial pause flag and replay mode. Most handlers
 * finish by setting it to -1, where no case matches and further ING calls do nothing. The scoring
 * handler fills the shared m_player_winner entries, the dora lists and the player scores, which
 * the result and user-info panels then show in turn.
 */
using UnityEngine;

public partial class CGame : CMsgHandler
{
	public enum CLIENT_JP_FLAG : int
	{
		CJF_RESET				= 0,
		CJF_DID_FIRST_TENPAI	= 1 << 0,		// 텐파이 했는 가?
		CJF_ABANDON_TENPAI		= 1 << 1,		// 텐파이 했다가 취소한 적이 있는 가?(금제해제용)
		CJF_FIRST_YAKUHAI		= 1 << 2,		// 여행패 처음 버려졌는 가?
		CJF_PLAYED_WAITTILE_ALL_OPEN = 1 << 3,	// 대기패 모두 노출된 상황인 가?
		CJF_FIRST_NAKU_YAKUHAI	= 1 << 4,		// 대기패에 여행패가 있는 가?
		CJF_REMAIN_TILE			= 1 << 5,
	};

	// m_flags bits beside CLIENT_JP_FLAG
	public enum eFlag : uint
	{
		/// <summary>
		/// 1 &lt;&lt; 6 is the first bit above CJF_REMAIN_TILE (1 &lt;&lt; 5), so these bits and
		/// CLIENT_JP_FLAG can share one word without overlap; a new CLIENT_JP_FLAG member must stay
		/// below this bit.
		/// </summary>
		MELD_CHANCE				= 1 << 6,
		RYAN_ONE_CALL_SELF_HU	= 1 << 7,
	};

	public enum BGM_LEVEL : int
	{
		BGM_LEVEL_NONE			= 0,
		BGM_LEVEL_REMAIN		= 1,
		BGM_LEVEL_GOTRICH		= 2,
		BGM_LEVEL_RICH			= 3,
		BGM_LEVEL_VSRICHI		= 4,
	};

	/// <summary>
	/// Scoring record for one winner of a round, refilled from each score packet by
	/// OnAction_GUK_SCORING. The array sizes (12 yaku, 18 hand tiles, 4 melds) cap the counts a
	/// packet may carry, since larger counts make the copy loops throw IndexOutOfRangeException.
	/// </summary>
	public class mj_winner_s
	{
		public mj_winner_s()
		{
			// Fills yaku slots 0 to 9 and all four meld slots; slots 10 and 11 and the hand tiles
			// keep default values until a score packet overwrites them.
			for( int i = 0 ; i < 10 ; i ++ ) 
			{
				m_yakus[i] = new CYaku.yaku_jp_fan_s(0);
			}

			for ( int i = 0; i < 4; i++ )
			{
				m_melds[i]	= new GlobalDefines.mj_melds_type_s(0);
			}

			m_player_index = 0;
			m_winner_state = GlobalDefines.MJ_WINNER_STATE.MJPS_NONE;
			m_yaku_count = 0;
			m_point = 0;
			m_fan = 0;
			m_grade_leader = 0;
			m_grade_member = 0;
			m_grade_alone = 0;

			m_riichi = false;

			m_player_pao = 0;
			m_score100 = 0;
			m_score1000 = 0;

			m_hand_tile_count = 0;
			m_meld_count = 0;
		}
		/// <summary>
		/// The ING step of OnAction_GUK_SCORING stops opening results when it reaches an entry
		/// whose seat is -1.
		/// </summary>
		public sbyte m_player_index;
		public GlobalDefines.MJ_WINNER_STATE m_winner_state;
		public int m_yaku_count;
		public CYaku.yaku_jp_fan_s[] m_yakus = new CYaku.yaku_jp_fan_s[12];
		// 승리내용 스코어링
		public int m_point;						// 총점
		public int m_fan;						// 판
		public int m_grade_leader;				// 연장
		public int m_grade_member;				// 연모
		public int m_grade_alone;				// 혼자
		// 리치 여부
		public bool m_riichi;
		public GlobalDefines.mj_tile_type_s m_draw_tile;		// 쯔모 패
		public short m_hand_tile_count;							// 손에든 패 갯수
		public GlobalDefines.mj_tile_type_s[] m_hand_tiles = new GlobalDefines.mj_tile_type_s[18];	// 손에든 패

		// 모-먼트 액션
		public int m_meld_count;
		public GlobalDefines.mj_melds_type_s[] m_melds = new GlobalDefines.mj_melds_type_s[4];

		public sbyte m_player_pao;							// 책임패 인플레이어 번호
		public int m_score100;
		public int m_score1000;
	}

#region GUK_PROCESS

#region GUK_SCORING

	/// <summary>
	/// ENTER stores the score packet. ING then walks states 0 to 6: it opens the result panel once
	/// per winner, starts the score panel, ends each tile, and loads tutorial cuts before and
	/// after.
	/// </summary>
	public virtual void OnAction_GUK_SCORING(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
	{
		switch( action )
		{
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
			m_scpTable.ShowTileCounter(false);

			HideCutInCamera();

			CPacket.pk_guk_score_jp_c xPacket = new CPacket.pk_guk_score_jp_c();
			xPacket.SetBytes(msg.mBuff);
			m_ryuukouku_type = (GlobalDefines.MJ_RYUUKOUKU_TYPE)xPacket.m_ryuukouku_type;
			m_player_winner_count = xPacket.player_winner_count;
			m_last_guk = xPacket.m_last_guk;

			// Dora and uradora lists are reloaded only when someone won; with no winner they keep
			// their previous contents.
			if (m_player_winner_count > 0)
			{
				m_tile_dora_cont.Clear();
				// Each list keeps only the tile indices, taken after SetTileType has run on the
				// packet's tile array.
				SetTileType(xPacket.m_dora_tiles, xPacket.m_dora_count);
				for (short i = 0; i < xPacket.m_dora_count; ++i)
				{
					m_tile_dora_cont.Add(xPacket.m_dora_tiles[i].index);
				}

				m_tile_uradora_cont.Clear();
				SetTileType(xPacket.m_uradora_tiles, xPacket.m_uradora_count);
				for (short i = 0; i < xPacket.m_uradora_count; ++i)
				{
					m_tile_uradora_cont.Add(xPacket.m_uradora_tiles[i].index);
				}
			}

			// Writes into existing m_player_winner entries by position, so m_player_winner must
			// hold at least m_player_winner_count entries.
			for (sbyte i = 0; i < m_player_winner_count; i++)
			{
				mj_winner_s winner = m_player_winner[i];
				CPacket.pk_guk_score_jp_c.winner_score_s scores = xPacket.player_winner[i];

				winner.m_player_index = scores.m_player_index;
				winner.m_point = scores.m_point;
				winner.m_fan = scores.m_fan;
				winner.m_grade_alone = scores.m_grade_alone;
				winner.m_grade_leader = scores.m_grade_leader;
				winner.m_grade_member = scores.m_grade_member;

				winner.m_winner_state = (GlobalDefines.MJ_WINNER_STATE)scores.m_winner_state;

				winner.m_player_pao = scores.m_player_pao;
				winner.m_score100 = scores.m_score100;		// 100면수(판수+진행판수)
				winner.m_score1000 = scores.m_score1000;	// 1000면수(연장+연모)

				winner.m_riichi = scores.m_riichi;

				winner.m_draw_tile = scores.m_draw_tile;
				winner.m_hand_tile_count = scores.m_hand_tile_count;
				// Copies exactly m_hand_tile_count tiles; a count above 18 would throw.
				for (short h = 0; h < winner.m_hand_tile_count; h++)
				{
					winner.m_hand_tiles[h] = scores.m_hand_tiles[h];
				}
				winner.m_meld_count = scores.m_meld_count;
				for (int h = 0; h < winner.m_meld_count; h++)
				{
					winner.m_melds[h] = scores.m_melds[h];
				}
				winner.m_yaku_count = scores.m_yaku_count;

				for (int h = 0; h < winner.m_yaku_count; h++)
				{
					winner.m_yakus[h] = scores.m_yakus[h];
				}

				// 소팅
				// 패 정렬
				{
					// Exchange sort by tile type, ascending: any later tile of smaller type is
					// swapped forward. For example, types 5,2,3 become 2,5,3 after h=0, then 2,3,5
					// after h=1.
					for (short h = 0; h < winner.m_hand_tile_count; h++)
					{
						for (short j = h; j < winner.m_hand_tile_count; j++)
						{
							if (winner.m_hand_tiles[h].type - winner.m_hand_tiles[j].type > 0)
							{
								GlobalDefines.mj_tile_type_s temp = winner.m_hand_tiles[h];
								winner.m_hand_tiles[h] = winner.m_hand_tiles[j];
								winner.m_hand_tiles[j] = temp;
							}
						}
					}
				}

				// Only runs are reordered, ascending by tile value; other meld types keep packet
				// order.
				for (int h = 0; h < winner.m_meld_count; h++)
				{
					// 순자 내부 패 정렬
					if (GlobalDefines.MJ_IS_RUNS(winner.m_melds[h].meld_type))
					{
						for (int j = 0; j < winner.m_melds[h].tile_count; j++)
						{
							for (int k = j; k < winner.m_melds[h].tile_count; k++)
							{
								if (winner.m_melds[h].tiles[j] > winner.m_melds[h].tiles[k])
								{
									sbyte temp = winner.m_melds[h].tiles[j];
									winner.m_melds[h].tiles[j] = winner.m_melds[h].tiles[k];
									winner.m_melds[h].tiles[k] = temp;
								}
							}
						}
					}
				}
			}

			// Updates all four seats by seat index; a null player is skipped, but the packet
			// arrays are still read by the same index.
			for (sbyte i = 0; i < 4; i++)
			{
				CPlayer player = get_player(i);

				if (player != null)
				{
					player.set_rank(xPacket.m_ranks[i]);
					player.set_score(xPacket.m_scores[i]);
					player.set_balance(xPacket.m_balances[i]);
				}
			}
			// Restarts the winner counter so state 0 opens the first winner's result.
			m_player_winner_turn = 0;
			m_score_modify_lock = true;
			on_guk_score_start();
			m_nActionState = 0;
			on_tuto_load_cut(CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCORE1);
			break;

		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
			{
				CUiResult uiResult = m_scpHud.GetUiResult();
				CUiUserInfo uiInfo = m_scpHud.GetUiUserInfo();

				switch (m_nActionState)
				{
					case 0:
						// Waits until the result panel's animation is done (or there is no panel,
						// or replay mode) and the tutorial is not paused. Each pass opens at most
						// one winner and returns while staying in state 0. With two winners, the
						// panel opens on two successive passes and the third pass moves to state
						// 1.
						if (uiResult == null || uiResult.animation_done() || m_bReplayMode)
						{
							if (!m_tutorial_info.get_pause())
							{
								// Exhaustive draw with no winner: there is nothing to open, so the
								// pass only refreshes info and moves on to state 1.
								if (m_player_winner_count == 0 &&
									m_ryuukouku_type == GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_END_TILE)
								{
									if (m_scpTable != null)
									{
										m_scpTable.ShowEastSign(false);
									}
									OnUpdateInfo(true);
								}
								else if (m_player_winner_turn < m_player_winner_count &&
									m_player_winner[m_player_winner_turn].m_player_index != -1)
								{
									// A winner entry whose seat is -1 ends this sequence early,
									// even while the turn is below the count.
									if (uiResult != null)
									{
										uiResult.on_open(this);
									}
									if (m_scpTable != null)
									{
										m_scpTable.ShowEastSign(false);
									}
									OnUpdateInfo(true);
									++m_player_winner_turn;
									return;
								}
								// Reached once all winners are shown, or with no winners on a draw
								// of another type, where no result is opened at all.
								m_scpHud.GetUiGame().ShowSNSButton(false);
								m_nActionState = 1;
							}
						}
						break;

					case 1:
						if (!m_tutorial_info.get_pause() || IsReplayMode())
						{
							if (m_scpTable != null)
							{
								// Waits 2.0 s on the table timer after an exhaustive draw with no
								// winner, otherwise 0.1 s.
								if (m_player_winner_count == 0 && 
									m_ryuukouku_type == GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_END_TILE)
								{
									m_scpTable.set_timer(2.0f);
								}
								else
								{
									m_scpTable.set_timer(0.1f);
								}
							}
							m_nActionState = 2;
						}
						break;

					case 2:
						// Waits for the last result animation before starting the score display on
						// the user info panel.
						if (uiResult == null || uiResult.animation_done() || m_bReplayMode)
						{
							uiInfo.startup_score();
							m_nActionState = 3;
						}
						break;

					case 3:
						if (uiInfo == null || uiInfo.animation_done() || m_bReplayMode)
						{
							// Passes each tile its own index in m_listTiles.
							for (short i = 0; i < m_listTiles.Count; i++)
							{
								m_listTiles[i].ended(i);
							}
							m_nActionState = 4;
						}
						break;

					case 4:
						if (m_scpTable != null)
						{
							// Sets a 7.3 s table timer before the second tutorial cut.
							m_scpTable.set_timer(7.3f);
						}
						m_nActionState = 5;
						break;

					case 5:
						// Lasts one pass and loads the second score tutorial cut. State 6 then
						// waits until the tutorial is not paused (or replay mode) before calling
						// on_guk_score_end.
						m_nActionState = 6;
						
						on_tuto_load_cut( CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCORE2 );
						break;

					case 6:
						if (!m_tutorial_info.get_pause() || IsReplayMode())
						{
							m_nActionState = -1;
							on_guk_score_end();
						}
						break;
				}
			}
			break;

		case GlobalDefines.MJ_ACTION_TYPE.MJAT_LEAVE:
			break;
		default:
			CUtil.Log("Unknown action!!!!!!!!!!!!");
			break;
		}
	}
#endregion //GUK_SCORING

#region GUK_COLDGAME
	/// <summary>
	/// Does no work of its own: ENTER resets the state, and the second ING pass reaches -1.
	/// </summary>
	private void OnAction_GUK_COLDGAME(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
	{
		switch (action)
		{
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
			m_nActionState = 0;
			break;
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
			switch (m_nActionState)
			{
			case 0:
				m_nActionState++;
				break;
			case 1:
				m_nActionState = -1;
				break;
			}
			break;
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_LEAVE:
			break;
		default:
			CUtil.Log("Unknown action!!!!!!!!!!!!");
			break;
		}
	}
#endregion
#region GUK_CLEANUP
	/// <summary>
	/// All work happens on ENTER: tiles, temp tiles, every player and the table are cleaned before
	/// on_guk_cleanup. m_nActionState is left as it was.
	/// </summary>
	private void OnAction_GUK_CLEANUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
	{
		switch (action)
		{
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
			for (short i = 0; i < m_listTiles.Count; ++i)
			{
				m_listTiles[i].cleanup();
			}
			ClearTempTile();

			foreach (CPlayer player in m_listPlayers)
			{
				player.CleanUpGuk();
			}

			if (m_scpTable != null)
			{
				m_scpTable.GukCleanUp();
			}
			on_guk_cleanup();
			break;
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
			break;
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_LEAVE:
			break;
		default:
			CUtil.Log("Unknown action!!!!!!!!!!!!");
			break;
		}
	}
#endregion
#endregion

#region JAN_PROCESS

#region JAN_CLEANUP
	/// <summary>
	/// Calls CleanUpJan on every player at ENTER; a single ING pass then reaches -1.
	/// </summary>
	private void OnAction_JAN_CLEANUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
	{
		switch (action)
		{
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
			CPacket.pk_jan_cleanup_c xPackt = new CPacket.pk_jan_cleanup_c();
			xPackt.SetBytes(msg.mBuff);
			foreach (CPlayer player in m_listPlayers)
			{
				player.CleanUpJan();
			}
			m_nActionState = 0;
			break;
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
			switch (m_nActionState)
			{
			case 0:
				m_nActionState = -1;
				break;

			}
			break;
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_LEAVE:
			break;
		default:
			CUtil.Log("Unknown action!!!!!!!!!!!!");
			break;
		}
	}
#endregion	

#endregion // jang sequence

#region GAME_PROCESS

#region GAME_CLEANUP
	private void OnAction_GAME_CLEANUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
	{
		switch (action)
		{
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
			CPacket.pk_game_cleanup_jp_c packet = new CPacket.pk_game_cleanup_jp_c();
			packet.SetBytes(msg.mBuff);

			// Packet players are read in the same order as m_listPlayers, so packet.m_players
			// needs at least as many entries.
			for (int i = 0; i < m_listPlayers.Count; i++)
			{
				CPlayer player = m_listPlayers[i];
				CPacket.pk_game_cleanup_jp_c.player_s pk_player = packet.m_players[i];
				player.set_rank(pk_player.rank);
				player.set_score(pk_player.score);
				player.set_ps_info(pk_player.ps_info);
				player.set_uma(pk_player.uma);
				player.set_gp_variance(pk_player.gp);
				player.set_exp_variance(pk_player.exp);

				// Logs the experience, GP and play-style changes for the local player only.
				if (i == GetMyIndex())
				{
					CUtil.Log("change exp:" + pk_player.exp + " gp:" +  pk_player.gp + " ps_offensive:" + pk_player.ps_info.offensive + " ps_defensive:" + pk_player.ps_info.defensive + " ps_tactical:" + pk_player.ps_info.tactical);
				}
			}

			//Exp gauge	
			m_final_gauge.level = packet.m_pre_level;
			// The final experience gauge starts from the pre-game level and experience carried in
			// the packet.
			m_final_gauge.current_exp = packet.m_pre_exp;

			foreach (CPlayer player in m_listPlayers)
			{
				player.CleanUpGame();
			}
			// ENTER calls prestartup; the first ING pass whose animation check passes calls
			// startup.
			m_scpHud.GetUiFinalResult().prestartup();
			m_nActionState = 0;
			break;
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
			switch (m_nActionState)
			{
			case 0:
				if (m_scpHud.GetUiFinalResult() == null || m_scpHud.GetUiFinalResult().animation_done() || m_bReplayMode)
				{
					m_scpHud.GetUiFinalResult().startup();
					m_nActionState = -1;
				}
				break;
			}
			break;
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_LEAVE:
			break;
		default:
			CUtil.Log("Unknown action!!!!!!!!!!!!");
			break;
		}
	}
#endregion
#region GAME_END
	/// <summary>
	/// In replay mode, state 0 never advances, so this handler does not reach on_game_ended.
	/// Otherwise, the second ING pass calls it.
	/// </summary>
	private void OnAction_GAME_END(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
	{
		switch (action)
		{
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
			m_nActionState = 0;
			break;
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
			switch (m_nActionState)
			{
			case 0:
				if (IsReplayMode())
					break;
				m_nActionState = 1;
				break;
			case 1:
				m_nActionState = -1;
				on_game_ended();
				break;
			}
			break;
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_LEAVE:
			break;
		default:
			CUtil.Log("Unknown action!!!!!!!!!!!!");
			break;
		}
	}
#endregion
#region GAME_REMATCH
	private void OnAction_GAME_REMATCH_START(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
	{
		// Fetched on every call, so ENTER and ING each use the panel the HUD returns at that
		// moment.
		CUiFinalResult finalResult = m_scpHud.GetUiFinalResult();
		switch (action)
		{
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
			if (finalResult != null)
			{
				finalResult.on_rematch_start();
			}
			m_nActionState = 0;
			break;
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
			switch (m_nActionState)
			{
			case 0:
				// Finishes once the rematch animation is done, or at once if there is no final
				// result panel.
				if (finalResult == null || finalResult.rematch_animation_done())
				{
					m_nActionState = -1;
				}
				break;
			}
			break;
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_LEAVE:
			break;
		default:
			CUtil.Log("Unknown action!!!!!!!!!!!!");
			break;
		}
	}

#endregion

#endregion // game sequence

#region TUTORIAL
// 회전도입부 ##
	public virtual void OnAction_TUTO_STARTUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg) { }
// ## 회전도입부 끝
// 회전 chapter select ##
	public virtual void OnAction_TUTO_CHAPTER_SELECT(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg) { }
// ## 회전 chapter select 끝
// 회전 chapter 시작 ##
	public virtual void OnAction_TUTO_CHAPTER_STARTUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg) { }
// ## 회전 chapter 시작 끝
// 회전 단계 시작 ##
	public virtual void OnAction_TUTO_SCENE_STARTUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg) { }
// ## 회전 단계 시작 끝
// 회전 문제&답 ##
	public virtual void OnAction_TUTO_ANSWER(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg) { }
// ## 회전 문제&답 끝
// 회전 단계 끝 ##
	public virtual void OnAction_TUTO_SCENE_CLEANUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg) { }
// ## 회전 단계 끝 끝
// 회전 chapter 끝 ##
	public virtual void OnAction_TUTO_CHAPTER_CLEANUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg) { }
// ## 회전 chapter 끝 끝
// 회전 소개 끝 ##
	public virtual void OnAction_TUTO_CLEANUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg) { }
// ## 회전 소개 끝 끝
#endregion
}
