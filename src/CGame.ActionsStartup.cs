public partial class CGame : CMsgHandler
{
	/// <summary>
	/// Routes one step of the client state machine to the handler for the current state. The action
	/// is MJAT_ENTER once when a state begins, MJAT_ING on each update while it runs, or MJAT_LEAVE
	/// when it ends. A state with no matching case does nothing here.
	/// </summary>
	private void DoAction(GlobalDefines.MJ_CLIENT_STATE state, GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
	{
		switch (state)
		{
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GAME_STARTUP:
			OnAction_GAME_STARTUP(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_JAN_STARTUP:
			OnAction_JAN_STARTUP(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_STARTUP:
			OnAction_GUK_STARTUP(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_SETUP:
			OnAction_GUK_SETUP(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DEAL:
			OnAction_GUK_DEAL(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DORA:
			OnAction_GUK_DORA(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DRAW:
			OnAction_GUK_DRAW(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DRAWED:
			OnAction_GUK_DRAWED(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_TSUMO:
			OnAction_GUK_TSUMO(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_KAN_CLOSE:
			OnAction_GUK_KAN_CLOSE(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_KAN_LATE:
			OnAction_GUK_KAN_LATE(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_KANED:
			OnAction_GUK_KANED(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_RIICHI:
			OnAction_GUK_RIICHI(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_RIICHIED:
			OnAction_GUK_RIICHIED(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_SNATCHED:
			OnAction_GUK_SNATCHED(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DISCARD:
			OnAction_GUK_DISCARD(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DISCARDED:
			OnAction_GUK_DISCARDED(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_RON:
			OnAction_GUK_RON(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_KAN:
			OnAction_GUK_KAN(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_PON:
			OnAction_GUK_PON(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_CHI:
			OnAction_GUK_CHI(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_TENPAI:
			OnAction_GUK_TENPAI(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_RYUUKYOKU:
			OnAction_GUK_RYUUKYOKU(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_SCORING:
			OnAction_GUK_SCORING(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_COLDGAME:
			OnAction_GUK_COLDGAME(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_CLEANUP:
			OnAction_GUK_CLEANUP(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_JAN_CLEANUP:
			OnAction_JAN_CLEANUP(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GAME_CLEANUP:
			OnAction_GAME_CLEANUP(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GAME_END:
			OnAction_GAME_END(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_GAME_REMATCH_START:
			OnAction_GAME_REMATCH_START(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_TUTO_STARTUP:
			OnAction_TUTO_STARTUP(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_TUTO_CHAPTER_SELECT:
			OnAction_TUTO_CHAPTER_SELECT(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_TUTO_CHAPTER_STARTUP:
			OnAction_TUTO_CHAPTER_STARTUP(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_TUTO_SCENE_STARTUP:
			OnAction_TUTO_SCENE_STARTUP(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_TUTO_ANSWER:
			OnAction_TUTO_ANSWER(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_TUTO_SCENE_CLEANUP:
			OnAction_TUTO_SCENE_CLEANUP(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_TUTO_CHAPTER_CLEANUP:
			OnAction_TUTO_CHAPTER_CLEANUP(action, msg);
			break;
		case GlobalDefines.MJ_CLIENT_STATE.MJCS_TUTO_CLEANUP:
			OnAction_TUTO_CLEANUP(action, msg);
			break;
		}
		// After any MJAT_ING step, the HUD's timeout display is hidden, but only if both the HUD
		// and its info panel exist.
		if (action == GlobalDefines.MJ_ACTION_TYPE.MJAT_ING && m_scpHud && m_scpHud.GetUiInfo())
		{
			m_scpHud.GetUiInfo().hide_timeout();
		}
	}

	/// <summary>
	/// Starts a whole game. On ENTER it reads the startup packet, resets the counters for the game
	/// and each round, and sets up all four seats. On ING it steps m_nActionState through 0, 1, 2
	/// and then to -1.
	/// </summary>
	private void OnAction_GAME_STARTUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
	{
		switch (action)
		{
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
			CPacket.pk_game_startup_jp_c pk_game_startup_jp_c = new CPacket.pk_game_startup_jp_c();
			pk_game_startup_jp_c.SetBytes(msg.mBuff);
			// The packet is decoded into a fresh object, so the fields below come from this
			// message alone; m_jan and m_guk start at 0 until later packets set them.
			this.m_option_desc = pk_game_startup_jp_c.m_option_rule;
			this.m_jan = 0;
			this.m_guk = 0;
			this.m_score100 = 0;
			this.m_score1000 = 0;
			this.m_repeat = 0;
			this.m_tile_drawing = 0;
			this.m_kan_drawing = 0;
			this.m_rejoin_state = GlobalDefines.MJ_REJOIN_STATE.MJRS_NONE;
			this.m_match_type = (GlobalDefines.MJ_MATCH_PLAY_TYPE)pk_game_startup_jp_c.m_match_type;
			this.m_game_type = (GlobalDefines.MJ_GAME_TYPE)pk_game_startup_jp_c.m_game_type;
			this.m_special_play = (GlobalDefines.MJ_SPECIAL_PLAY)pk_game_startup_jp_c.m_special_play;
			this.m_starting_score = pk_game_startup_jp_c.m_starting_score;
			this.m_player_lead = pk_game_startup_jp_c.m_player_lead;
			// A deduction from gp is made only in matchmaking when GetPremiumLeftDay() returns 0.
			// The amount depends on the match type: quarter types take 200, half types 300 and
			// single types 50. Any other match type leaves gp unchanged.
			if (this.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING && this.m_scpGlobal.GetPremiumLeftDay() == 0)
			{
				switch (this.m_match_type)
				{
				case GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_QUARTER:
				case GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_QUARTER:
					this.m_scpGlobal.m_sBaseScoreEx.gp -= 200L;
					break;
				case GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_HALF:
				case GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_HALF:
					this.m_scpGlobal.m_sBaseScoreEx.gp -= 300L;
					break;
				case GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_SINGLE:
				case GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_SINGLE:
					this.m_scpGlobal.m_sBaseScoreEx.gp -= 50L;
					break;
				}
			}
			C2DEffectManager.Instance.clearEffects();
			C2DEffectManager.Instance.clearTurnEff();
			// If no uid in the packet matches GetMyUID(), m_player_mine stays at seat 0. Otherwise
			// it becomes the first matching seat, because the loop breaks on that match.
			this.m_player_mine = 0;
			for (sbyte index = 0; index < 4; index += 1)
			{
				CUtil.Log(string.Concat(new object[]
				{
					"############## ",
					index,
					" : (uid:",
					pk_game_startup_jp_c.m_players[index].uid,
					")"
				}));
				if (pk_game_startup_jp_c.m_players[index].uid == this.GetMyUID())
				{
					this.m_player_mine = index;
					break;
				}
			}
			CUtil.Log(string.Concat(new object[]
			{
				"############### MY INDEX : (",
				this.m_player_mine,
				") lead_player : ",
				this.m_player_lead
			}));
			// Fills all four CPlayer slots from the packet in seat order. A null slot is skipped
			// entirely.
			for (sbyte playerIndex = 0; playerIndex < 4; playerIndex += 1)
			{
				CPacket.pk_game_startup_jp_c.player_s player_s = pk_game_startup_jp_c.m_players[playerIndex];
				CPlayer player = this.m_listPlayers[playerIndex];
				if (player != null)
				{
					player.SetInfo(player_s.uid, playerIndex);
					// In the tutorial versus-CPU mode, every seat except the local one is driven
					// by AI; in all other modes no seat is.
					if (this.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU && playerIndex != this.m_player_mine)
					{
						player.SetAIPlayer(true);
					}
					else
					{
						player.SetAIPlayer(false);
					}
					player.StartUpGame(this.m_starting_score, player_s.uid);
					player.strName = CUtil.makeStrNick(player_s.nickName);
					// Adding 4 before subtracting the lead keeps the value non-negative before
					// player_index_in_bound. For example, with lead 2 and seat 1 it passes
					// 4+1-2=3.
					player.set_wind((GlobalDefines.MJ_WIND)this.player_index_in_bound((sbyte)(4 + playerIndex - m_player_lead)));
					player.set_ps_info(player_s.ps_info);
					player.set_rank_count(player_s.rank_count);
					player.set_grade(player_s.grade);
					player.set_image(false, playerIndex);
					player.set_title_item(player_s.title_item_index);
					player.set_country(player_s.country);
					// The extra profile data may override the image, title and country taken from
					// the packet. In matchmaking it is looked up by uid for every seat. Otherwise
					// it is used only for the local seat, and only while logged in.
					GlobalDefines.ClientMatchUserInfo clientMatchUserInfo = null;
					GlobalDefines.GAME_MODE_TYPE gameMode = this.m_scpGlobal.gameMode;
					if (gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING)
					{
						if (this.m_player_mine == playerIndex && this.m_scpGlobal.IsLogIn())
						{
							clientMatchUserInfo = this.m_scpGlobal.m_myUserInfo;
						}
					}
					else
					{
						clientMatchUserInfo = this.m_scpGlobal.FindMatchUserInfo(player_s.uid);
					}
					if (clientMatchUserInfo != null)
					{
						player.set_image(clientMatchUserInfo.m_bUsePhotoImage, clientMatchUserInfo.m_defaultImageNum);
						player.set_title_item(clientMatchUserInfo.m_matchUserInfo.title);
						player.set_country(clientMatchUserInfo.m_matchUserInfo.country);
					}
				}
			}
			this.MakeTurnEffect();
			this.m_scpHud.cleanUpUi();
			this.m_scpCamera.StartUp(this.m_player_mine);
			this.m_scpTable.StartUp();
			this.m_scpTable.SetPlayer(this.m_player_mine, this.m_player_lead);
			// Resets the ING sub-step so the sequence below starts at 0. The 0.5s delay set next
			// is what sub-step 0 waits on.
			this.m_nActionState = 0;
			this.OnGamePreStartUp();
			this.DelayTime = 0.5f;
			break;
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
			// Sub-step 0 waits for the delay, then starts the game and fades the curtain. Sub-step
			// 1 waits for the intro animation, and sub-step 2 waits until the tutorial is
			// unpaused. Replay mode skips every wait. The value -1 matches no case, so later ING
			// calls do nothing.
			switch (this.m_nActionState)
			{
			case 0:
				if (this.DelayDone() || this.m_bReplayMode)
				{
					this.OnGameStartUp();
					this.OnUpdateInfo(true);
					this.m_scpCurtain.Fade(true);
					this.m_nActionState = 1;
				}
				break;
			case 1:
				if (this.is_intro_animation_end() || this.m_bReplayMode)
				{
					this.m_nActionState = 2;
				}
				break;
			case 2:
				if (!this.m_tutorial_info.get_pause() || this.m_bReplayMode)
				{
					this.m_nActionState = -1;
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

	/// <summary>
	/// Starts a hand series by taking m_jan from the packet and passing the matching wind to all
	/// four players.
	/// </summary>
	private void OnAction_JAN_STARTUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
	{
		switch (action)
		{
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
		{
			CPacket.pk_jan_startup_c pk_jan_startup_c = new CPacket.pk_jan_startup_c();
			pk_jan_startup_c.SetBytes(msg.mBuff);
			this.m_jan = pk_jan_startup_c.m_jan;
			// The wind is m_jan cast straight to MJ_WIND, so jan 0 gives wind value 0, jan 1 gives
			// value 1, and so on.
			this.m_wind = (GlobalDefines.MJ_WIND)this.m_jan;
			for (int i = 0; i < 4; i++)
			{
				CPlayer cplayer = this.m_listPlayers[i];
				cplayer.StartUpJan(this.m_wind);
			}
			break;
		}
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
			break;
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_LEAVE:
			break;
		default:
			CUtil.Log("Unknown action!!!!!!!!!!!!");
			break;
		}
	}

	/// <summary>
	/// Resets everything for one round on ENTER: lead and turn, counters, winner and loser slots,
	/// per-player round state, every tile, the dora lists, the table and the tile UI.
	/// </summary>
	private void OnAction_GUK_STARTUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
	{
		switch (action)
		{
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
		{
			this.m_scpCamera.ResetZoomLevel();
			CPacket.pk_guk_startup_jp_c pk_guk_startup_jp_c = new CPacket.pk_guk_startup_jp_c();
			pk_guk_startup_jp_c.SetBytes(msg.mBuff);
			this.m_ryuukouku_type = GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_NONE;
			this.m_player_lead = pk_guk_startup_jp_c.m_player_lead;
			this.m_player_turn = this.m_player_lead;
			// m_jan and the player start scores are taken from this packet only in replay mode.
			// Outside replay, m_jan keeps the value set by JAN_STARTUP and the scores keep their
			// current values.
			if (this.m_bReplayMode)
			{
				this.m_jan = pk_guk_startup_jp_c.m_jan;
			}
			this.m_guk = pk_guk_startup_jp_c.m_guk;
			this.m_repeat = pk_guk_startup_jp_c.m_repeat;
			this.m_score100 = pk_guk_startup_jp_c.m_score100;
			this.m_score1000 = pk_guk_startup_jp_c.m_score1000;
			this.m_tile_drawing = 0;
			this.m_kan_drawing = 0;
			this.m_cancel_ron = false;
			// All three winner slots and the loser are set to -1, and the winner count to 0, which
			// means no result yet for this round.
			this.m_player_winner[0].m_player_index = -1;
			this.m_player_winner[1].m_player_index = -1;
			this.m_player_winner[2].m_player_index = -1;
			this.m_player_loser = -1;
			this.m_player_winner_count = 0;
			this.m_score_modify_lock = false;
			for (int i = 0; i < 4; i++)
			{
				CPlayer cplayer = this.m_listPlayers[i];
				cplayer.StartUpGuk(this.m_repeat, (GlobalDefines.MJ_WIND)pk_guk_startup_jp_c.m_players[i].wind);
				cplayer.SetRank(pk_guk_startup_jp_c.m_players[i].rank);
				cplayer.sort_animation_on = true;
				if (this.m_bReplayMode)
				{
					cplayer.SetStartScore(pk_guk_startup_jp_c.m_players[i].score);
				}
			}
			// Each tile's scale is restored and its type set to unknown; the index passed is its
			// position in m_listTiles. Types are revealed later through SetTileType.
			for (short tileIndex = 0; tileIndex < (short)this.m_listTiles.Count; tileIndex += 1)
			{
				CTile ctile = this.m_listTiles[tileIndex];
				ctile.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
				ctile.StartUp(tileIndex, GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
			}
			this.m_tile_dora_cont.Clear();
			this.m_tile_uradora_cont.Clear();
			this.m_opened_tile_cont.Clear();
			this.m_scpTable.GukStartUp();
			this.m_scpTable.SetPlayer(this.m_player_mine, this.m_player_lead);
            CUITileSet component = (CUITileSet)this.m_goUi.GetComponent(typeof(CUITileSet));
            component.StartUp();
			// The turn marker and the hand UI stay hidden until the deal makes them visible again.
			this.m_visiable_turn = false;
			this.m_visiable_ui = false;
			this.OnUpdateInfo(true);
			this.OnGukStartUp();
			break;
		}
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
			break;
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_LEAVE:
			break;
		default:
			CUtil.Log("Unknown action!!!!!!!!!!!!");
			break;
		}
	}

	/// <summary>
	/// On ENTER, stores the two dice values on the table and triggers on_guk_setup. On ING,
	/// sub-step 0 waits for the delay, then raises the walls-down table event and calls
	/// TileSetup(false).
	/// </summary>
	public virtual void OnAction_GUK_SETUP(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
	{
		switch (action)
		{
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
			{
				CPacket.pk_guk_setup_c pk_guk_setup_c = new CPacket.pk_guk_setup_c();
				pk_guk_setup_c.SetBytes(msg.mBuff);
				this.m_scpTable.dice_num1 = pk_guk_setup_c.m_dice1;
				this.m_scpTable.dice_num2 = pk_guk_setup_c.m_dice2;
				CUtil.Log("***********************DICE : " + pk_guk_setup_c.m_dice1 + ", " + pk_guk_setup_c.m_dice2);
				this.on_guk_setup();
				this.m_nActionState = 0;
				break;
			}
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
			switch (this.m_nActionState)
			{
			case 0:
				if (this.DelayDone())
				{
					this.OnTableEvent(CTable.eTableStatus.eTS_WALLDOWNED);
					// The sub-step is advanced before TileSetup runs.
					this.m_nActionState += 1;
					this.TileSetup(false);
					CUtil.Log("***********************DICE done");
				}
				break;
			case 1:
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

	/// <summary>
	/// Deals the starting hands. On ENTER it reads the packet with the dealt tile types, the lead
	/// and the wall break point. On ING it animates the draws seat by seat, using sub-steps 0 (four
	/// tiles), 1 (one tile), 2 (choose the next step) and 3 (final sort).
	/// </summary>
	private void OnAction_GUK_DEAL(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
	{
		switch (action)
		{
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
		{
			CPacket.pk_guk_deal_c pk_guk_deal_c = new CPacket.pk_guk_deal_c();
			pk_guk_deal_c.SetBytes(msg.mBuff);
			// In replay mode the dealt types are not applied from this packet.
			if (!this.m_bReplayMode)
			{
				for (int i = 0; i < pk_guk_deal_c.m_dealt_count; i++)
				{
					this.SetTileType(pk_guk_deal_c.m_dealts[i].index, (GlobalDefines.MJ_TILE_TYPE)pk_guk_deal_c.m_dealts[i].type);
				}
			}
			this.m_player_lead = pk_guk_deal_c.m_player_lead;
			this.m_player_turn = this.m_player_lead;
			// m_tile_broken is the wall position where drawing starts. Each draw takes
			// tile_index_in_bound(m_tile_broken + m_tile_drawing), so m_tile_drawing has to be
			// reset to 0 here.
			this.m_tile_broken = pk_guk_deal_c.m_broken;
			this.m_tile_drawing = 0;
			this.m_kan_drawing = 0;
			// Outside matchmaking, the deal animation starts only on the ENTER where
			// m_DealCountForVsCPU reaches 4. On the other ENTERs the sub-step is -1, so ING does
			// nothing. In matchmaking the animation starts on every ENTER.
			if (this.m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING)
			{
				this.m_DealCountForVsCPU++;
				if (this.m_DealCountForVsCPU == 4)
				{
					this.m_nActionState = 0;
				}
				else
				{
					this.m_nActionState = -1;
				}
			}
			else
			{
				this.m_nActionState = 0;
			}
			break;
		}
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
			// A turn index outside the player list stops the deal here. The code logs an error and
			// shows the disconnect dialog with the turn and the list count.
			if (this.m_player_turn < 0 || this.m_listPlayers.Count <= m_player_turn)
			{
				CUtil.Log(string.Concat(new object[]
				{
					"m_player_turn :",
					this.m_player_turn,
					"m_listPlayers.Count",
					this.m_listPlayers.Count
				}), CUtil.eLogType.eLT_ERROR, true);
				this.ShowDialog(true, CDialog.eDLG_ID.eDID_SOCKET_DISCONNECT, string.Concat(new object[]
				{
					CStringTable.GetString("ST_COMMON_ERROR"),
					"\n(OAGD ",
					this.m_player_turn,
					", ",
					this.m_listPlayers.Count,
					" )"
				}));
				return;
			}
			switch (this.m_nActionState)
			{
			case 0:
				if (this.DelayDone() || this.m_bReplayMode)
				{
					if (!this.m_tutorial_info.get_pause())
					{
						CPlayer cplayer = this.m_listPlayers[m_player_turn];
						// The hand counts are taken before and after the four draws, so
						// AddHandTileToUI adds only the new tiles to the local player's hand UI.
						short handTileCount = cplayer.GetHandTileCount();
						cplayer.Draw(this.tile_index_in_bound((short)(m_tile_broken + m_tile_drawing)), CTile.TILE_DRAW_STYLE.TDS_DEAL_DRAW_4_TILE, 0.15f, true);
						this.m_tile_drawing += 1;
						cplayer.Draw(this.tile_index_in_bound((short)(m_tile_broken + m_tile_drawing)), CTile.TILE_DRAW_STYLE.TDS_DEAL_DRAW_4_TILE, 0.15f, false);
						this.m_tile_drawing += 1;
						cplayer.Draw(this.tile_index_in_bound((short)(m_tile_broken + m_tile_drawing)), CTile.TILE_DRAW_STYLE.TDS_DEAL_DRAW_4_TILE, 0.15f, false);
						this.m_tile_drawing += 1;
						cplayer.Draw(this.tile_index_in_bound((short)(m_tile_broken + m_tile_drawing)), CTile.TILE_DRAW_STYLE.TDS_DEAL_DRAW_4_TILE, 0.15f, false);
						this.m_tile_drawing += 1;
						short handTileCount2 = cplayer.GetHandTileCount();
						if (!this.m_bObserverMode)
						{
							if (this.m_player_turn == this.m_player_mine)
							{
								cplayer.AddHandTileToUI(handTileCount, handTileCount2, false);
							}
							this.m_visiable_ui = true;
							this.on_update_ui(true);
						}
						this.OnUpdateInfo(true);
						// Moves to the next seat and waits 0.3s; sub-step 2 then chooses whether
						// to draw four or one next.
						this.m_player_turn = this.player_index_in_bound((sbyte)(this.m_player_turn + 1));
						this.DelayTime = 0.3f;
						this.m_nActionState = 2;
					}
				}
				break;
			// Deals the single extra tile to each seat, with a shorter 0.25s gap.
			case 1:
				if (this.DelayDone() || this.m_bReplayMode)
				{
					if (!this.m_tutorial_info.get_pause())
					{
						CPlayer cplayer2 = this.m_listPlayers[m_player_turn];
						short handTileCount3 = cplayer2.GetHandTileCount();
						cplayer2.Draw(this.tile_index_in_bound((short)(m_tile_broken + m_tile_drawing)), CTile.TILE_DRAW_STYLE.TDS_DEAL_DRAW_1_TILE, 0.15f, true);
						this.m_tile_drawing += 1;
						short handTileCount4 = cplayer2.GetHandTileCount();
						if (!this.m_bObserverMode)
						{
							if (this.m_player_turn == this.m_player_mine)
							{
								cplayer2.AddHandTileToUI(handTileCount3, handTileCount4, false);
							}
							this.m_visiable_ui = true;
							this.on_update_ui(true);
						}
						this.OnUpdateInfo(true);
						this.m_player_turn = this.player_index_in_bound((sbyte)(this.m_player_turn + 1));
						this.DelayTime = 0.25f;
						this.m_nActionState = 2;
					}
				}
				break;
			// This sub-step decides the next one from the draw count. Four passes of four tiles
			// make 16, so three rounds over four seats reach 48. Four single-tile passes then
			// reach 52, which leads to the final sort in sub-step 3.
			case 2:
				// In a tutorial lecture deal scene the same thresholds apply, but from 16 onward
				// each step waits for the hand animation. A tutorial cut loads at the exact counts
				// 16 (DEAL2), 32 (DEAL3) and 48 (DEAL4).
				if (this.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE && this.m_tuto_scene_deal)
				{
					if (this.m_tile_drawing >= 52)
					{
						this.m_nActionState = 3;
					}
					else if (this.m_tile_drawing >= 48)
					{
						if (this.hand_animation_done())
						{
							// Between 48 and 51, only the count 48 is a multiple of 16, so DEAL4
							// loads once before the single-tile passes.
							if (this.m_tile_drawing % 16 == 0)
							{
								this.on_tuto_load_cut(CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL4, -1);
							}
							this.m_nActionState = 1;
						}
					}
					else if (this.m_tile_drawing >= 32)
					{
						if (this.hand_animation_done())
						{
							if (this.m_tile_drawing % 16 == 0)
							{
								this.on_tuto_load_cut(CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL3, -1);
							}
							this.m_nActionState = 0;
						}
					}
					else if (this.m_tile_drawing >= 16)
					{
						if (this.hand_animation_done())
						{
							if (this.m_tile_drawing % 16 == 0)
							{
								this.on_tuto_load_cut(CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DEAL2, -1);
							}
							this.m_nActionState = 0;
						}
					}
					else
					{
						this.m_nActionState = 0;
					}
				}
				else if (this.m_tile_drawing >= 52)
				{
					this.m_nActionState = 3;
				}
				else if (this.m_tile_drawing >= 48)
				{
					this.m_nActionState = 1;
				}
				else
				{
					this.m_nActionState = 0;
				}
				break;
			// Waits until the tile and hand animations finish, or replay mode is on, and the
			// tutorial is unpaused. The hands are then sorted and the turn marker shown.
			case 3:
				if (this.tile_animation_done() && this.hand_animation_done() || this.m_bReplayMode)
				{
					if (!this.m_tutorial_info.get_pause())
					{
						if (!this.m_bObserverMode)
						{
							foreach (CPlayer cplayer3 in this.m_listPlayers)
							{
								// Unless manual sort is on, each hand is first put into sort
								// order. sort_hand_tiles is then called for every player in either
								// case.
								if (!this.get_manual_sort())
								{
									cplayer3.sort_tiles_by_the_sort_order(cplayer3.get_hand_tile_cont(), false, 0);
								}
								cplayer3.sort_hand_tiles(-1, -1);
							}
							this.on_update_ui(true);
							this.m_visiable_turn = true;
						}
						// The sub-step is set to -1 even in observer mode, where the sorting and
						// UI update are skipped.
						this.m_nActionState = -1;
					}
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

	/// <summary>
	/// Reveals a dora tile. ENTER stores the packet in m_pk_dora so the later ING sub-steps can
	/// read it. Those sub-steps set the tile type, move the camera, open the HUD slot, color the
	/// tile, start input and load tutorial cuts.
	/// </summary>
	private void OnAction_GUK_DORA(GlobalDefines.MJ_ACTION_TYPE action, NetBuffer msg)
	{
		switch (action)
		{
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ENTER:
			this.m_pk_dora.SetBytes(msg.mBuff);
			// The put-down tile from the dora packet is kept in m_dora_kan_draw_putdown.
			this.m_dora_kan_draw_putdown = this.m_pk_dora.m_putdown_tile;
			this.m_nActionState = 0;
			break;
		case GlobalDefines.MJ_ACTION_TYPE.MJAT_ING:
			switch (this.m_nActionState)
			{
			case 0:
				// Sub-step 0 waits for the hand animation, unless in replay mode.
				if (this.hand_animation_done() || this.IsReplayMode())
				{
					CTile tile = this.GetTile(m_pk_dora.m_tile.index);
					if (!tile)
					{
						CUtil.LogError("invalid tile index : " + this.m_pk_dora.m_tile.index);
					}
					sbyte wall_player_index = tile.get_wall_player_index();
					CUtil.Log(string.Concat(new object[]
					{
						"&&&&&&&& Dora ",
						this.m_pk_dora.m_tile.index,
						"(",
						(GlobalDefines.MJ_TILE_TYPE)this.m_pk_dora.m_tile.type,
						"),",
						wall_player_index,
						" wall_player"
					}));
					// Turns on sort animation for every seat except the one whose wall holds the
					// dora tile.
					for (sbyte seat = 0; seat < 4; seat += 1)
					{
						if (seat != wall_player_index)
						{
							this.get_player(seat).sort_animation_on = true;
						}
					}
					this.SetTileType(this.m_pk_dora.m_tile.index, (GlobalDefines.MJ_TILE_TYPE)this.m_pk_dora.m_tile.type);
					// The dora index is added to both the dora list and the opened-tile list. Its
					// position in m_tile_dora_cont later picks the HUD slot.
					this.m_tile_dora_cont.Add(this.m_pk_dora.m_tile.index);
					this.m_opened_tile_cont.Add(this.m_pk_dora.m_tile.index);
					// The camera zooms onto the dora only for the first dora of the very first
					// round of the game, when guk, jan and repeat are all 0, and never in replay.
					if (this.m_tile_dora_cont.Count == 1 && !this.IsReplayMode() && this.m_guk == 0 && this.m_jan == 0 && this.m_repeat == 0)
					{
						CTile ctile = this.m_listTiles[m_pk_dora.m_tile.index];
						this.m_scpCamera.FocusInDora(ctile.transform.position);
					}
					this.m_nActionState = 1;
				}
				break;
			case 1:
				// When the camera has finished, or in replay, the dora opens in the HUD slot
				// Count-1: the first dora goes to slot 0, a second to slot 1.
				if (this.m_scpCamera.animation_done() || this.IsReplayMode())
				{
					CUIDoraTileSet uiDoraTileSet = this.m_scpHud.GetUiDoraTileSet();
					if (uiDoraTileSet)
					{
						uiDoraTileSet.OpenDora(this.m_tile_dora_cont.Count - 1, this.m_pk_dora.m_tile.type, true);
					}
					this.m_nActionState = 2;
				}
				break;
			case 2:
				// Once the tile and hand animations finish, or in replay, the tile is colored and
				// on_dora_appear is told its index.
				if ((this.tile_animation_done() && this.hand_animation_done()) || this.IsReplayMode())
				{
					CTile tile2 = this.GetTile(m_pk_dora.m_tile.index);
                    tile2.set_enable_color(true);
                    this.on_dora_appear(tile2.get_tile_index());
					this.m_nActionState = 3;
				}
				break;
			case 3:
				// on_guk_input_start runs only for the first dora of a round, outside replay, so
				// the dora lists cleared in GUK_STARTUP decide when input begins.
				if (this.m_tile_dora_cont.Count == 1 && !this.IsReplayMode())
				{
					this.on_guk_input_start();
				}
				// The local player's reservation is refreshed and the DORA tutorial cut is loaded
				// for the current turn. Sub-step 4 then waits for that cut to unpause.
				this.get_player(this.m_player_mine).update_reservation();
				this.m_nActionState = 4;
				this.on_tuto_load_cut(CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_DORA, m_player_turn);
				break;
			case 4:
				// After the pause ends, the scene intro cut loads and the sub-step is set to -1,
				// so later ING calls do nothing here.
				if (!this.m_tutorial_info.get_pause())
				{
					this.on_tuto_load_cut(CTutorial.MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_SCENE_INTRO, -1);
					this.m_nActionState = -1;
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
}
