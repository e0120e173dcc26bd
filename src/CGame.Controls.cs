/*
 * Handles the in-room controls of a four-seat riichi game client: it restores sound and HUD after
 * a rejoin, sends and receives small game packets, marks discards on the table, and routes
 * gestures, dialogs and scene exits. Incoming packets are decoded by creating the packet struct
 * and filling it with SetBytes from the NetBuffer. The result then updates players, HUD widgets or
 * the shared score info in m_scpGlobal. Outgoing packets go through m_scpGlobal.SendPacketGame,
 * with the struct size taken from Marshal.SizeOf. Seat numbers are turned into places relative to
 * m_player_mine with player_index_in_bound, and temporary tiles stay in m_listTempTiles until
 * ClearTempTile removes them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;

public partial class CGame : CMsgHandler
{
	/// <summary>
	/// Restores music, riichi state and HUD after reconnecting; the rejoin flag in m_scpGlobal is
	/// cleared on both the denied path and the normal end.
	/// </summary>
	void on_rejoin_game()
	{
		CUtil.Log("rejoin start");

		m_play_southwind_bgm_in_quatergame = (RandFuncs.RndRange(2) == 1);		// 게임 시작전 시계방향 쿼터게임 BGM 랜덤 설정...

		CSoundManager.BGM bgm = get_situation_bgm(get_game_type(), get_jan(), get_guk());
		
		// When fewer than 20 tiles remain, flag bit 32 is set, and the remaining-tiles track
		// replaces the situation track only if no BGM level was active yet.
		if(get_tile_remain() < 20)
		{
			m_flags.Set(32u, true);
			
			if(m_bgm_level == BGM_LEVEL.BGM_LEVEL_NONE)
			{
				m_bgm_level = BGM_LEVEL.BGM_LEVEL_REMAIN;
				bgm = CSoundManager.BGM.BGM_GAMEPAEREMAIN;
			}		
		}

		// Every riichi player adds one to m_riichi_count, and the level depends on who declared:
		// mine plus another gives VSRICHI, only mine gives RICH, only others give GOTRICH. This
		// can overwrite the REMAIN level set above, while the track already chosen above still
		// plays.
		bool bh_rich = false, b_rich = false;
		for(sbyte i = 0; i < 4; i++)
		{
			if(get_player(i).get_riichi())
			{
				m_riichi_count++;
				
				if(i == m_player_mine)
				{
					bh_rich = true;
				}
				else
				{
					b_rich = true;
				}
			}
		}

		if(bh_rich && b_rich)
		{
			m_bgm_level = BGM_LEVEL.BGM_LEVEL_VSRICHI;
		}
		else if(bh_rich)
		{
			m_bgm_level = BGM_LEVEL.BGM_LEVEL_RICH;
		}
		else if(b_rich)
		{
			m_bgm_level = BGM_LEVEL.BGM_LEVEL_GOTRICH;
		}
		
		CSoundManager.Instance.PlayBGM(bgm, false);
		CUtil.Log("rejoin bgm setting complete");

		// DENIED leaves the room and returns before any HUD work; NORMAL and DELAYED fall through
		// to the HUD setup.
		switch(m_rejoin_state)
		{
		case GlobalDefines.MJ_REJOIN_STATE.MJRS_NORMAL:
			break;
		case GlobalDefines.MJ_REJOIN_STATE.MJRS_DENIED:
			m_scpGlobal.set_rejoinning(false);
			m_scpGlobal.m_scpSocketGame.room_leave();
			return;
		case GlobalDefines.MJ_REJOIN_STATE.MJRS_DELAYED:
			break;
		}

		if(m_scpHud != null)
		{
			m_scpHud.cleanUpUi();

			CUiGame game = m_scpHud.GetUiGame();
			if(game != null)
			{
				game.set_enable(CUiGame.EVENT_UI.EVENT_AGARI_TOGGLE, true);
				game.set_enable(CUiGame.EVENT_UI.EVENT_ZZOMO_TOGGLE, true);
				game.set_enable(CUiGame.EVENT_UI.EVENT_PASS_TOGGLE, true);
				game.set_enable(CUiGame.EVENT_UI.EVENT_AUTO_ALIGN_TOGGLE, true);
				
				game.set_view_bottom(true);
				// The time button is enabled only while m_timeout_used is false and gp is at least
				// TimeoutPrice; for example gp 40 with a price of 50 leaves it disabled.
				game.EnableTimeButton((m_timeout_used == false) && !(m_scpGlobal.m_sBaseScoreEx.gp < m_scpHud.GetUiGame().TimeoutPrice));
			}
			CUtil.Log("rejoin hud setting 1");
			
			CUiInfo info = m_scpHud.GetUiInfo();
			CUiInfo.game_info_s game_info = new CUiInfo.game_info_s(0);
			game_info.match_play_type = m_match_type;
			game_info.game_type = m_game_type;
			game_info.special_match = (int)m_special_play;
			
			info.set_game_info(game_info);
			info.set_view(true);
			CUtil.Log("rejoin hud setting 2");
			
			OnUpdateInfo(true);
			CUtil.Log("rejoin hud setting 3");
			
			CUiUserInfo user_info = m_scpHud.GetUiUserInfo();
			if(user_info != null)
			{
				user_info.set_view(false);
				// Slot i shows seat i - m_player_mine wrapped into range; with m_player_mine 1,
				// slots 0 to 3 show seats 3, 0, 1 and 2.
				for(int i = 0; i < 4; ++i)
				{
					user_info.set_player_info(i, player_index_in_bound((sbyte)(i - m_player_mine)));
				}
				
				// Ryuukyoku and scoring keep the current view type, cleanup and game end switch to
				// final results, and every other state uses the in-game view.
				switch(m_eState)
				{
				case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_RYUUKYOKU:
				case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_SCORING:
					break;
				case GlobalDefines.MJ_CLIENT_STATE.MJCS_GAME_CLEANUP:
				case GlobalDefines.MJ_CLIENT_STATE.MJCS_GAME_END:
					user_info.SetViewType(CUiUserInfo.ViewType.VT_FINALRESULT);
					break;
				default:
					user_info.SetViewType(CUiUserInfo.ViewType.VT_GAME);
					break;
				}
			}
			CUtil.Log("rejoin hud setting complete");
		}

		m_scpGlobal.set_rejoinning(false);
		CUtil.Log("rejoin complete");
	}
	
	public virtual void on_tiles_hide()
	{
		foreach(CTile tile in m_listTiles)
		{
			tile.Show(false);
		}
		
		foreach(CTile temp in m_listTempTiles)
		{
			temp.Show(false);
		}
	}
	
	/// <summary>
	/// Wraps an index by one list length only: with 136 tiles listed, -1 gives 135 and 137 gives 1,
	/// but values below -Count or at 2*Count and above stay out of range. An empty list returns 0.
	/// </summary>
	short tile_index_in_bound(short tileIndex)
	{
		if(m_listTiles.Count==0)
			return 0;

		if( tileIndex < 0 )
			return (short)(tileIndex + m_listTiles.Count);

		if(tileIndex >= m_listTiles.Count)
			return (short)(tileIndex - m_listTiles.Count);

		return tileIndex;
	}
	
	/// <summary>
	/// Applies the same single wrap to seats, with no empty-list guard; with four players, -2 gives
	/// 2 and 5 gives 1.
	/// </summary>
	public sbyte player_index_in_bound(sbyte playerIndex)
	{
		if( playerIndex < 0 )
			return (sbyte)(playerIndex + m_listPlayers.Count);

		if(playerIndex >= m_listPlayers.Count)
			return (sbyte)(playerIndex - m_listPlayers.Count);

		return playerIndex;
	}
	
	protected bool tile_animation_done() // 게임룸 내 타일의 애니메이션 상태 확인
	{
		foreach(CTile tile in m_listTiles)
		{
			if(tile.IsPlayAnim())
			{
				return false;
			}
		}
		
		return true;
	}
	
	bool hand_animation_done() // 게임룸 내 핸드 타일의 애니메이션 상태 확인
	{
		foreach(CPlayer player in m_listPlayers)
		{
			if(player.IsPlayAnim())
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// The caller must pass a valid index into m_listPlayers, because no wrapping is applied here.
	/// </summary>
	public bool hand_animation_done(sbyte playerIndex) // 게임룸 내 핸드 타일의 애니메이션 상태 확인
	{
		CPlayer player = m_listPlayers[playerIndex];
		if(player.IsPlayAnim())
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// A missing user-info panel counts as finished, so callers waiting on the intro are not held
	/// up.
	/// </summary>
	bool is_intro_animation_end() 
	{
		CUiUserInfo userinfo = m_scpHud.GetUiUserInfo();
		if(userinfo == null)
		{
			return true;
		}
		
		return userinfo.animation_done();
	}
	
	/// <summary>
	/// Looks up the CUITileSet component on m_goUi on every call.
	/// </summary>
	bool is_ui_animation() 
	{
		CUITileSet uitileset = (CUITileSet)m_goUi.GetComponent(typeof(CUITileSet));
		
		if(uitileset.IsPlayAnim())
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Runs the UI refresh only for the first purge start after a rejoin; resetting m_rejoin_state
	/// to NONE makes later calls do nothing.
	/// </summary>
	public void on_purge_start()
	{
		if(m_rejoin_state != GlobalDefines.MJ_REJOIN_STATE.MJRS_NONE) // 재접속일경우 한번만 수행
		{
			on_update_ui(true);
			m_rejoin_state = GlobalDefines.MJ_REJOIN_STATE.MJRS_NONE;
		}
	}
	
	/// <summary>
	/// Returns the result of SendPacketGame; the packet carries the local UID.
	/// </summary>
	bool send_purge_start()
	{
		CPacket.pk_purge_start_c pk = new CPacket.pk_purge_start_c();
		pk.m_uid = this.GetMyUID();
		
		return m_scpGlobal.SendPacketGame(
			pk,
			pk.m_uid, 
			Marshal.SizeOf(pk));
	}
	
	/// <summary>
	/// Both timeout packets carry only the local seat index.
	/// </summary>
	public bool send_timeout()
	{
		CPacket.pk_guk_timeout_c pk = new CPacket.pk_guk_timeout_c();
		pk.m_player = m_player_mine;
		
		return m_scpGlobal.SendPacketGame(
			pk, 
			this.GetMyUID(), 
			Marshal.SizeOf(pk));
	}
	
	public bool send_timeout_ended()
	{
		CPacket.pk_guk_timeout_ended_c pk = new CPacket.pk_guk_timeout_ended_c();
		pk.m_player = m_player_mine;
		
		return m_scpGlobal.SendPacketGame(
			pk, 
			this.GetMyUID(), 
			Marshal.SizeOf(pk));
	}

	public void show_timer(float time)
	{
		CUiGuage guage = m_scpHud.GetUiGuage();
		guage.show_timer(time);
	}
	
	public void hide_timer()
	{
		CUiGuage guage = m_scpHud.GetUiGuage();
		guage.hide_timer();
	}
	
	/// <summary>
	/// For cheat-enabled users the CUiCheat component is switched on instead of sending a tileset
	/// request.
	/// </summary>
	public void on_tileset()
	{
		if(m_scpGlobal.IsCheatableUser())
		{
			CUiCheat cheat = (CUiCheat)m_goUi.GetComponent(typeof(CUiCheat));
			cheat.enabled = true;
		}
		else
		{
			CPacket.pk_tileset_c pk = new CPacket.pk_tileset_c();
			
			m_scpGlobal.SendPacketGame(
				pk, 
				this.m_my_uid,
				Marshal.SizeOf(pk));
		}
	}
	
	/// <summary>
	/// Only a packet flagged m_suitable has an effect. For the local seat it charges
	/// TIME_OUT_SKILL_GP in matchmaking mode and starts a 10-second timeout gauge, and for any seat
	/// it shows the timeout mark on the info panel. The log line runs in either case.
	/// </summary>
	public void on_timeout(NetBuffer msg)
	{
		CPacket.pk_guk_timeout_c pk = new CPacket.pk_guk_timeout_c();
		pk.SetBytes(msg.mBuff);
		
		if(pk.m_suitable)
		{
			if(pk.m_player == m_player_mine)
			{
				if(m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING)
				{
					m_scpGlobal.m_sBaseScoreEx.gp -= GlobalDefines.TIME_OUT_SKILL_GP;
				}

				m_scpHud.GetUiGuage().show_timer_timeout(10f);
			}
			
			if(m_scpHud != null && m_scpHud.GetUiInfo() != null)
			{
				m_scpHud.GetUiInfo().show_timeout_direct(pk.m_player);
			}
		}
		
		CUtil.Log("JanGo: " + pk.m_suitable + " GP: " + m_scpGlobal.m_sBaseScoreEx.gp);
	}
	
	public void on_player_state(NetBuffer msg)
	{
		CPacket.pk_player_state_c pk = new CPacket.pk_player_state_c();
		pk.SetBytes(msg.mBuff);
		
		// The avatar status is updated only when the seat index resolves to a player.
		CPlayer player = get_player(pk.m_player_index);
		if(player != null)
		{
			m_scpHud.GetUiInfo().set_avatar_status((GlobalDefines.MJ_PLAYER_CONNECT_STATE)pk.m_state, pk.m_player_index);
		}
	}
	
	void on_player_game_end(NetBuffer msg)
	{
		CPacket.pk_player_info_c pk = new CPacket.pk_player_info_c();
		pk.SetBytes(msg.mBuff);
		
		// Replaces the whole shared score info with the copy sent by the server.
		m_scpGlobal.m_sBaseScoreEx = pk.m_info.info;
	}
	
	void on_passed_agari(NetBuffer msg)
	{
		CPacket.pk_guk_passed_agari_c pk = new CPacket.pk_guk_passed_agari_c();
		pk.SetBytes(msg.mBuff);
		
		// The packet is decoded, but only the local player's passed-ron flag is set.
		get_player(m_player_mine).set_passed_ron(true);
	}

	public bool admin_game_command_send_packet(uint uid, GlobalDefines.ADMIN_COMMAND command_type, GlobalDefines.ADMIN_DATA dataType, uint subDataType, long _value)
	{
		CPacket.pk_admin_command_game_c pk = new CPacket.pk_admin_command_game_c();
		
		pk.m_uid = uid;
		pk.m_command_type = (uint)command_type;
		pk.m_data_type = (uint)dataType;
		pk.m_data_subtype = subDataType;
		pk.m_value = _value;

		CUtil.Log("G->S admin_game_command ( " + command_type + " " + dataType + " : " + _value + " ) ");
		
		m_scpGlobal.SendPacketGame(
			pk,
			this.GetMyUID(),
			Marshal.SizeOf(pk));
		
		return false;
	}
	
	/// <summary>
	/// Clones RefTile at the source tile's position and rotation, parents it under Tiles/Temp and
	/// copies the body rotation. It is recorded in m_listTempTiles so that on_tiles_hide and
	/// ClearTempTile reach it. Tiles/Temp is looked up by name on each call.
	/// </summary>
	public CTile AddTempTile(CTile.TEMP_TILE_TYPE tempType, GlobalDefines.MJ_TILE_TYPE tileType, CTile src)
	{
		GameObject tempParent = GameObject.Find("Tiles/Temp");
		
		GameObject goNew = (GameObject)Instantiate(RefTile, src.transform.position, src.transform.rotation);
		goNew.name = "Tile_Temp" + tempType;
		
		CUtil.setParentKeepLocalPos(goNew, tempParent);
		
		CTile new_tile = (CTile)goNew.GetComponent(typeof(CTile));
		new_tile.SetBackTexture(m_scpGlobal.m_scpSetting.m_eTileBackType);
		new_tile.GetBody().transform.rotation = src.GetBody().transform.rotation;
		
		new_tile.SetType(tileType);
		new_tile.Show(true);
		
		m_listTempTiles.Add(new_tile);
		
		return new_tile;
	}
	
	/// <summary>
	/// PASS resets every opened tile to the default color. Any other type builds a type-to-color
	/// map and repaints all opened tiles from it.
	/// </summary>
	public void NearTypeDiscardTileMark(GlobalDefines.MJ_TILE_TYPE type) //CPlayer.cs 에서 this로 불러옴, 최근 버린 타일 체크를 위해 사용.
	{
		if(type == GlobalDefines.MJ_TILE_TYPE.MJT_PASS)
		{
			foreach(short tile_idx in m_opened_tile_cont)
			{
				CTile tile = GetTile(tile_idx);
				tile.SetColor( CTile.TILE_COLOR.TC_DEFAULT);
			}
		}
		else
		{
			Dictionary<GlobalDefines.MJ_TILE_TYPE, CTile.TILE_COLOR> maketypes = new Dictionary<GlobalDefines.MJ_TILE_TYPE, CTile.TILE_COLOR>();
			
			// The normal form of the type is marked blue; a later entry for the same key
			// overwrites an earlier one.
			GlobalDefines.MJ_TILE_TYPE normal = GlobalDefines.MJNormalTileType(type);
			maketypes[normal] = CTile.TILE_COLOR.TC_BLUE;
			
			// Types with flag bit 64 set mark only themselves. Other types mark their neighbors in
			// the same suit, skipping the left side at suit index 1 and the right side at index 9.
			// Example: a discard at index 3 turns its own type blue and indexes 2 and 4 light
			// blue.
			if((GlobalDefines.MJGetTileFlag(normal) & 64) == 0)
			{
				ushort attr = GlobalDefines.MJGetTileAttr(normal);
				GlobalDefines.MJ_TILE_ATTR nSuitIndex = (GlobalDefines.MJ_TILE_ATTR)GlobalDefines.MJTA_SUIT(attr);
				if(nSuitIndex != GlobalDefines.MJ_TILE_ATTR.MJTA_SUIT1)
				{
					GlobalDefines.MJ_TILE_TYPE left = normal - 1;
					maketypes[left] = CTile.TILE_COLOR.TC_LIGHTBLUE;
					
					// If the left neighbor satisfies IsDora, the type one further down is also
					// marked light blue.
					if(GlobalDefines.IsDora(left))
					{
						maketypes[left - 1] = CTile.TILE_COLOR.TC_LIGHTBLUE;
					}
				}
				
				if(nSuitIndex != GlobalDefines.MJ_TILE_ATTR.MJTA_SUIT9)
				{
					GlobalDefines.MJ_TILE_TYPE right = normal + 1; 
					maketypes[right] = CTile.TILE_COLOR.TC_LIGHTBLUE;
					
					ushort rAttr = GlobalDefines.MJGetTileAttr(right);
					GlobalDefines.MJ_TILE_ATTR rnSuitIndex = (GlobalDefines.MJ_TILE_ATTR)GlobalDefines.MJTA_SUIT(rAttr);
					// When the right neighbor sits at suit index 5, the type after it is marked
					// light blue too, and the right neighbor is raised to blue if it satisfies
					// IsDora.
					if(rnSuitIndex == GlobalDefines.MJ_TILE_ATTR.MJTA_SUIT5)
					{
						if(GlobalDefines.IsDora(right))
						{
							maketypes[right] = CTile.TILE_COLOR.TC_BLUE;
							maketypes[right + 1] = CTile.TILE_COLOR.TC_LIGHTBLUE;
						}
						else
						{
							maketypes[right + 1] = CTile.TILE_COLOR.TC_LIGHTBLUE;
						}
					}
				}
			}
			
			// Opened tiles whose type is not in the map are reset, so colors from an earlier call
			// do not remain.
			foreach(short tile_idx in m_opened_tile_cont)
			{
				CTile tile = GetTile(tile_idx);
				
				if(maketypes.ContainsKey(tile.TileType))
				{
					tile.SetColor(maketypes[tile.TileType]);
				}
				else
				{
					tile.SetColor( CTile.TILE_COLOR.TC_DEFAULT);
				}
			}
		}
	}
	
	/// <summary>
	/// Takes the highest result type among the first m_player_count ron entries, using the enum's
	/// ordering; with zero players the result stays NONE.
	/// </summary>
	CYaku.MJ_YAKU_GAME_RESULT_TYPE GetMaxRonYaku(CPacket.pk_guk_ron_deal_c pk_ron)
	{
		CYaku.MJ_YAKU_GAME_RESULT_TYPE max_ron = CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_NONE;
		
		for(int i = 0; i < pk_ron.m_player_count; ++i)
		{
			CPacket.pk_guk_ron_deal_c.ron_player_s ron = pk_ron.m_ron_players[i];
			CYaku.MJ_YAKU_GAME_RESULT_TYPE result = CYakuUtilities.calc_game_result_type(ron.pan, ron.point);
			
			if(result > max_ron)
			{
				max_ron = result;
			}
		}
		
		return max_ron;
	}
	
	/// <summary>
	/// The list is emptied first. Unity's Destroy takes effect after the current update, so the
	/// child enumeration is not changed while the loop runs.
	/// </summary>
	public void ClearTempTile()
	{
		m_listTempTiles.Clear();
		GameObject tempTiles = GameObject.Find("Tiles/Temp");
		if(tempTiles && tempTiles.transform.childCount > 0)
		{
			foreach(Transform child in tempTiles.transform)
				Destroy(child.gameObject);
		}
	}
	
	/// <summary>
	/// Each setter stores its value and redraws the status line from GetGameStatus, so the HUD info
	/// panel must already exist.
	/// </summary>
	void set_guk(int guk)
	{
		m_guk = guk;
		
		m_scpHud.GetUiInfo().update_game_status(GetGameStatus());
	}
	
	void set_jan(int jan)
	{
		m_jan = jan;
		
		m_scpHud.GetUiInfo().update_game_status(GetGameStatus());
	}
	
	void set_repeat(int bonjang)
	{
		m_repeat = bonjang;
		
		m_scpHud.GetUiInfo().update_game_status(GetGameStatus());
	}
	
	void set_score1000(int _1000)
	{
		m_score1000 = _1000;
		
		m_scpHud.GetUiInfo().update_game_status(GetGameStatus());
	}
	
	void set_score100(int _100)
	{
		m_score100 = _100;
		
		m_scpHud.GetUiInfo().update_game_status(GetGameStatus());
	}

	/// <summary>
	/// Applies SET commands for guk, jan, repeat and the two bar counts through the setters. Score,
	/// special play and the VIEW commands are accepted with no action, and the tumo tile is only
	/// logged. The method always returns true.
	/// </summary>
	bool on_admin_command(NetBuffer msg)
	{
		CPacket.pk_admin_command_game_c pk = new CPacket.pk_admin_command_game_c();
		pk.SetBytes(msg.mBuff);

		GlobalDefines.ADMIN_COMMAND command = (GlobalDefines.ADMIN_COMMAND)pk.m_command_type;
		GlobalDefines.ADMIN_DATA dataType = (GlobalDefines.ADMIN_DATA)pk.m_data_type;

		CUtil.Log(command + " " + dataType + " " + pk.m_value);

		switch(command)
		{
		case GlobalDefines.ADMIN_COMMAND.SET:
			switch(dataType)
			{
			case GlobalDefines.ADMIN_DATA.SET_GUK:
				set_guk((int)pk.m_value);
				break;
				
			case GlobalDefines.ADMIN_DATA.SET_JANG:
				set_jan((int)pk.m_value);
				break;
				
			case GlobalDefines.ADMIN_DATA.SET_REPEAT:
				set_repeat((int)pk.m_value);
				break;
				
			case GlobalDefines.ADMIN_DATA.SET_RICHIBAR:
				set_score1000((int)pk.m_value);
				break;
				
			case GlobalDefines.ADMIN_DATA.SET_TUMIBAR:
				set_score100((int)pk.m_value);
				break;
				
			case GlobalDefines.ADMIN_DATA.SET_SCORE:
				break;
				
			case GlobalDefines.ADMIN_DATA.SET_SPLAY:
				break;
				
			case GlobalDefines.ADMIN_DATA.SET_TUMOTILE:
				CUtil.Log("tumo tile result: " + (GlobalDefines.MJ_TILE_TYPE)pk.m_value);
				break;
			}
			break;
			
		case GlobalDefines.ADMIN_COMMAND.VIEW:
			switch(dataType)
			{
			case GlobalDefines.ADMIN_DATA.VIEW_INFO:
				break;
				
			case GlobalDefines.ADMIN_DATA.VIEW_LOG:
				break;
			}
			break;
		}
		
		return true;
	}
	
	/// <summary>
	/// Sorting runs only when the option is turned on; turning it off leaves the hand as it is.
	/// </summary>
	public void OnAutoTileAlign(bool autoTileAlign)
	{
		CPlayer scpPlayer = get_player(GetMyIndex());
		if(scpPlayer == null)
			return;

		if(autoTileAlign)
		{
			scpPlayer.sort_hand_tiles(-1, -1);
			scpPlayer.set_is_hand_tiles_sorted(true);
		}
	}

	/// <summary>
	/// Hide requests are ignored. A socket disconnect stops the music and logs out, and confirming
	/// the notice resets everything. The Android quit dialog exits on yes and calls
	/// setExitDialogCalcel on no. Other types show a plain notice.
	/// </summary>
	public override void ShowDialog(bool bShow, CDialog.eDLG_ID type, string msg)
	{
		if(bShow == false)
		{
			return;
		}
		
		if(type == CDialog.eDLG_ID.eDID_SOCKET_DISCONNECT)
		{
			CSoundManager.Instance.StopBGM();
			m_scpGlobal.LogOut();
			m_scpHud.ShowNotice(msg, new CSceneHud.DelegateYES(m_scpGlobal.ResetAll));
		}
		else if(type == CDialog.eDLG_ID.eDID_ANDROID_QUIT)
		{
			m_scpHud.ShowNotice(msg, new CSceneHud.DelegateYES(PlugInManager.ExitApp), new CSceneHud.DelegateNO(() => AndroidPlugInManager.setExitDialogCalcel()));
		}
		else
		{
			m_scpHud.ShowNotice(msg, null);
		}
	}
	
	public void MakeTurnEffect()
	{
		// The color follows the absolute seat p, while the position follows the seat relative to
		// m_player_mine; with m_player_mine 2, seat 0 maps to relative 2 and is placed at user bar
		// 2.
		for( int p = 0; p < 4; p++)
		{
			C2DEffectManager.EFFECT effect;
			switch(p)
			{
			default:
			case 0:
				effect = C2DEffectManager.EFFECT.TE_TURN_BAR_GREEN_LOOP;
				break;
			case 1:
				effect = C2DEffectManager.EFFECT.TE_TURN_BAR_RED_LOOP;
				break;
			case 2:
				effect = C2DEffectManager.EFFECT.TE_TURN_BAR_YELLOW_LOOP;
				break;
			case 3:
				effect = C2DEffectManager.EFFECT.TE_TURN_BAR_BLUE_LOOP;
				break;
			}
			float offsetHeight = -100.0f;
			Quaternion rot = new Quaternion(0, 0, 0, 0);
			Vector3 position;
			sbyte plIndx = player_index_in_bound((sbyte)(p - m_player_mine));
			switch(plIndx)
			{
			default:
			case 0:
				// Bars 1 and 3 swap the width and height halves and yaw by -90 and 90 degrees.
				position = new Vector3(m_scpHud.vUserBar[0].x + (m_scpHud.vUserBarSize.x/2),
				                       0,
				                       m_scpHud.vUserBar[0].y + (m_scpHud.vUserBarSize.y/2));
				break;
			case 1:
				position = new Vector3(m_scpHud.vUserBar[1].x + (m_scpHud.vUserBarSize.y/2),
				                       0,
				                       m_scpHud.vUserBar[1].y - (m_scpHud.vUserBarSize.x/2));
				rot = Quaternion.Euler(0, -90, 0);
				break;
			case 2:
				position = new Vector3(m_scpHud.vUserBar[2].x + (m_scpHud.vUserBarSize.x/2),
				                       0,
				                       m_scpHud.vUserBar[2].y + (m_scpHud.vUserBarSize.y/2));
				break;
			case 3:
				position = new Vector3(m_scpHud.vUserBar[3].x - (m_scpHud.vUserBarSize.y/2),
				                       0,
				                       m_scpHud.vUserBar[3].y + (m_scpHud.vUserBarSize.x/2));
				rot = Quaternion.Euler(0, 90, 0);
				break;
			}
			
			// The HUD point is shifted by 480 and 320, mirrored on x and set to height -100 before
			// the effect is added.
			position.x -= 480;
			position.z -= 320;
			position.x *= -1;
			position.y  = offsetHeight;
			
			C2DEffectManager.Instance.addTurnEff(effect, position, rot);
		}
	}
	
	public void OnTap(int finger, Vector2 pos)
	{
	}
	
	public void OnZoom(bool zoomIn)
	{
		m_scpCamera.ZoomTable(zoomIn, m_player_mine);
	}
	
	/// <summary>
	/// Chi, pon, kan, riichi and agari press their declare button only when that button is enabled.
	/// Cancel with a disabled cancel button discards the auto-discard tile instead. Discard drops
	/// the last pushed hand tile, and any other gesture does nothing.
	/// </summary>
	public void OnGesture(CGestureManager.Gesture gesture)
	{
		CUiButton Button = m_scpHud.GetUiButton();
		CUiButton.DECLARE_BUTTONS db = CUiButton.DECLARE_BUTTONS.DB_INVALID;
		switch(gesture)
		{
		case CGestureManager.Gesture.Chi:	db = CUiButton.DECLARE_BUTTONS.DB_CHI;		break;
		case CGestureManager.Gesture.Pon:	db = CUiButton.DECLARE_BUTTONS.DB_PON;		break;
		case CGestureManager.Gesture.Kang:	db = CUiButton.DECLARE_BUTTONS.DB_KAN;		break;
		case CGestureManager.Gesture.Riichi:db = CUiButton.DECLARE_BUTTONS.DB_RIICHI;	break;
		case CGestureManager.Gesture.Agari:	db = CUiButton.DECLARE_BUTTONS.DB_AGARI;	break;
		case CGestureManager.Gesture.Cancel:
			db = CUiButton.DECLARE_BUTTONS.DB_CANCEL;
			if(!Button.get_declare_button_enable(db))
			{
				m_scpHud.GetUiTileSet().DoDiscard(m_scpHud.GetUiTileSet().GetAutoDiscardHandTileIndex());
				return;
			}
			break;
		case CGestureManager.Gesture.Discard:
			{
				CUITileSet TileSet = m_scpHud.GetUiTileSet();
				TileSet.DoDiscard(TileSet.GetLastPushTileHandIdx());
				return;
			}
		default:
			return;
		}
		
		if (Button.get_declare_button_enable(db))
			Button.on_declare(db);
	}
	
	public void SetCurrentTileRow(int row)
	{
		m_scpCamera.SetCurrentTileRow(row);
	}
	
	void EffectTestButton()
	{
	}
	
	void TimeScaleGUI()
	{
	}
	
	/// <summary>
	/// ReviseScale runs on every GUI event; both helper calls have empty bodies.
	/// </summary>
	void OnGUI()
	{
		CUtil.ReviseScale();
		EffectTestButton();
		
		TimeScaleGUI();
	}

	/// <summary>
	/// Tutorial games against the CPU report the end and load the lobby scene; every other mode
	/// goes through ResetAll.
	/// </summary>
	public void GameEnd()
	{
		// 싱글플레이 끝나면 로비로 돌아감.
		CSoundManager.Instance.StopBGM();
		if(m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU)
		{
			SendEndSingle();
			Application.LoadLevel("lobby");
			
		}
		else
		{
			m_scpGlobal.ResetAll();
		}
	}
	
	/// <summary>
	/// on_game_ended runs before the music stops and the lobby loads.
	/// </summary>
	public void ExitGameRoom()
	{
		on_game_ended();
		
		CSoundManager.Instance.StopBGM();
		Application.LoadLevel("lobby");
	}

	private void SendEndSingle()
	{
		// 혼자하는 게임 끝날 때 로딩횟수 등을 넘김.
		if(m_scpGlobal.m_scpSocketMessage.ConnectAsync() == CSocketBase.ConnectResult.OK)
		{
			// The notice is sent only when the message socket connect reports OK. netType is 2 on
			// Wi-Fi and 1 otherwise, and the device type and UDID are copied into the wide-string
			// fields.
			CPacket.MsgOfflineContentsInfoNotify notify = new CPacket.MsgOfflineContentsInfoNotify();
			notify.type 		= 2;	// 종료
			notify.marketType 	= CUtil.GetServerMatketType();
			notify.netType		= (ushort)(PlugInManager.GetNetworkReachable() == PlugInManager.eNetworkReachable.eNR_WIFI ? 2 : 1);
			notify.version 		= 13;
			notify.language 	= CUtil.ConvertLanguageToServerType(m_scpGlobal.m_scpSetting.GetLanguageType());
			CUtil.SafeBlockCopy_WSTR(CUtil.GetServerDeviceType(), notify.strMachineType);
			CUtil.SafeBlockCopy_WSTR(PlugInManager.GetOpenUDID(), notify.machineID);
			
			m_scpGlobal.m_scpSocketMessage.SendPacket(notify);
		}
	}
}
