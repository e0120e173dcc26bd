/*
 * Manages the in-game declare buttons. SetSceneHud builds one CPackButton per value before DB_MAX,
 * and other code then shows or hides them with set_declare_button_enable,
 * set_declare_button_disable and stop_all_button. LateUpdate hit-tests a released mouse against
 * the shown buttons and routes a hit to on_declare. on_declare sends the matching declaration
 * through the player or, when several melds are possible, hands the choice to the tile UI and
 * shows cancel. OnGUI draws the pressed texture of the button under a held pointer. Every show or
 * hide recomputes the area stored in CGestureManager.s_buttonsArea.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 유니티 Style Option.
#pragma warning disable 168, 219, 162

public class CUiButton : MonoBehaviour
{
	/// <summary>
	/// Cancel sits at x 752; other shown buttons are laid out leftward from it on the same y.
	/// </summary>
	private const int CANCEL_X_POS = 752;
	private const int Y_POS = 528;

	/// <summary>
	/// Values before DB_MAX double as indices into btnPack, so their order must match the textures
	/// and effects assigned by index in initUi.
	/// </summary>
	public enum DECLARE_BUTTONS
	{
		DB_CHI,
		DB_PON,
		DB_KAN,
		DB_RIICHI,
		DB_9TILE9TYPE,
		DB_AGARI,
		DB_CANCEL,

		DB_MAX,

		DB_INVALID,
	}

	/// <summary>
	/// Read from the VirtualServer object's CServer when that object exists, otherwise false. When
	/// true, on_time_over returns at once, and cancelling riichi restarts the turn even with no
	/// time left.
	/// </summary>
	bool OffTimeover;
	// 인스턴스
	CSceneHud sceneHud = null;

	/// <summary>
	/// Entries stay null until SetSceneHud runs initUi.
	/// </summary>
	public CPackButton[] btnPack = new CPackButton[(int)DECLARE_BUTTONS.DB_MAX];

	// 리치 버튼
	bool m_riichi_button_clicked = false;

	// 버튼 클릭 가능?
	bool bCanButtonClick = true;

	//set, get Func
	public void set_riichi_button_clicked(bool _value) { m_riichi_button_clicked = _value; }
	public bool get_riichi_button_clicked() { return m_riichi_button_clicked; }

	public void SetSceneHud(CSceneHud _scenehud)
	{
		sceneHud = _scenehud;

		// Must be called before the button methods are used, since initUi fills btnPack.
		initUi();
	}

	public void SetEnableButtonClick(bool canClick)
	{
		bCanButtonClick = canClick;
	}
	public bool CanButtonClick()
	{
		return bCanButtonClick;
	}
	public Texture2D GetbtnImg(DECLARE_BUTTONS btn)
	{
		return btnPack[(int)btn].mTexture;
	}

	//UI 관련
	void initUi()
	{
		for (int i = 0; i < (int)DECLARE_BUTTONS.DB_MAX; i++)
		{
			btnPack[i] = new CPackButton();
			// Every button gets the same 115 by 86 size, which the layout in
			// set_declare_button_enable relies on.
			btnPack[i].setSize(115, 86);
		}

		btnPack[0].mTexture = CResourceManager.Instance.Load("UiImage/common/UiGame/UiButton/game_declare_button_chi_over", "png") as Texture2D;
		btnPack[1].mTexture = CResourceManager.Instance.Load("UiImage/common/UiGame/UiButton/game_declare_button_pong_over", "png") as Texture2D;
		btnPack[2].mTexture = CResourceManager.Instance.Load("UiImage/common/UiGame/UiButton/game_declare_button_kang_over", "png") as Texture2D;
		btnPack[3].mTexture = CResourceManager.Instance.Load("UiImage/common/UiGame/UiButton/game_declare_button_richi_over", "png") as Texture2D;
		btnPack[4].mTexture = CResourceManager.Instance.Load("UiImage/common/UiGame/UiButton/game_declare_button_9tile_over", "png") as Texture2D;
		btnPack[5].mTexture = CResourceManager.Instance.Load("UiImage/common/UiGame/UiButton/game_declare_button_agari_over", "png") as Texture2D;
		btnPack[6].mTexture = CResourceManager.Instance.Load("UiImage/common/UiGame/UiButton/game_declare_button_cancel_over", "png") as Texture2D;

		GameObject ui = GameObject.Find("UI");

		GameObject emptyObject = new GameObject();
		emptyObject.name = "UiButton";
		// All seven effect objects are parented under one new UiButton object beneath the scene's
		// UI object.
		emptyObject.transform.parent = ui.transform;

		GameObject effect = CResourceManager.Instance.Load("2DUi/prefabs/chi_normal_iphone", "prefab") as GameObject;
		// Instantiates a copy of the loaded prefab; the copy is what the CPackButton shows and
		// hides.
		effect = (GameObject)GameObject.Instantiate(effect);
		effect.name = "CHI";
		effect.transform.parent = emptyObject.transform;
		btnPack[0].setEffect(effect);

		effect = CResourceManager.Instance.Load("2DUi/prefabs/pong_normal_iphone", "prefab") as GameObject;
		effect = (GameObject)GameObject.Instantiate(effect);
		effect.name = "PONG";
		effect.transform.parent = emptyObject.transform;
		btnPack[1].setEffect(effect);

		effect = CResourceManager.Instance.Load("2DUi/prefabs/kkang_normal_iphone", "prefab") as GameObject;
		effect = (GameObject)GameObject.Instantiate(effect);
		effect.name = "KANG";
		effect.transform.parent = emptyObject.transform;
		btnPack[2].setEffect(effect);

		effect = CResourceManager.Instance.Load("2DUi/prefabs/richi_normal_iphone", "prefab") as GameObject;
		effect = (GameObject)GameObject.Instantiate(effect);
		effect.name = "RICHI";
		effect.transform.parent = emptyObject.transform;
		btnPack[3].setEffect(effect);

		effect = CResourceManager.Instance.Load("2DUi/prefabs/9jong9pae_normal_iphone", "prefab") as GameObject;
		effect = (GameObject)GameObject.Instantiate(effect);
		effect.name = "9JONG";
		effect.transform.parent = emptyObject.transform;
		btnPack[4].setEffect(effect);

		effect = CResourceManager.Instance.Load("2DUi/prefabs/agari_normal_iphone", "prefab") as GameObject;
		effect = (GameObject)GameObject.Instantiate(effect);
		effect.name = "AGARI";
		effect.transform.parent = emptyObject.transform;
		btnPack[5].setEffect(effect);

		effect = CResourceManager.Instance.Load("2DUi/prefabs/cancel_normal_iphone", "prefab") as GameObject;
		effect = (GameObject)GameObject.Instantiate(effect);
		effect.name = "CANCEL";
		effect.transform.parent = emptyObject.transform;
		btnPack[6].setEffect(effect);

		GameObject serObj = GameObject.Find("VirtualServer");
		if (serObj != null)
		{
			CServer Server = (CServer)serObj.GetComponent(typeof(CServer));
			OffTimeover = Server.GetOffTimeover();
		}

		bCanButtonClick = true;
	}

	void LateUpdate()
	{
		if (!bCanButtonClick)
			return;

		if (Input.GetMouseButtonUp(0))
		{
			Vector2 pos = CUtil.GetRetinaPos(Input.mousePosition);
			// Flips the vertical axis against 640 so the point matches the top-origin rects from
			// getRect.
			pos.y = (640 - pos.y);
			for (int i = 0; i < (int)DECLARE_BUTTONS.DB_MAX; i++)
			{
				CPackButton pack = btnPack[i];
				if (pack.isPlay())
				{
					if (pack.getRect().Contains(pos))
					{
						on_declare((DECLARE_BUTTONS)i);
						CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_BUTTONCLICK);
						// Stops at the first hit, so only one declaration fires per release.
						break;
					}
				}
			}
		}
	}

	public void on_declare(DECLARE_BUTTONS _declare)
	{
		if (sceneHud == null) return;
		if (sceneHud.m_scpGame == null) return;

		CPlayer player_mine = sceneHud.m_scpGame.get_player(sceneHud.m_scpGame.GetMyIndex());
		if (player_mine == null) return;

		CPlayer player_turn = sceneHud.m_scpGame.get_player(sceneHud.m_scpGame.GetPlayerTurn());
		if (player_turn == null) return;

		// 버튼 클릭@
		switch (_declare)
		{
			case DECLARE_BUTTONS.DB_CHI:
				on_declare_chi(player_mine, player_turn);
				break;

			case DECLARE_BUTTONS.DB_PON:
				on_declare_pon(player_mine, player_turn);
				break;

			case DECLARE_BUTTONS.DB_KAN:
				// On my own turn, kan opens the closed or late kan choice. On another player's
				// discard, it sends the kan declaration directly. The timer is hidden on that
				// branch either way.
				if (sceneHud.m_scpGame.GetMyIndex() == sceneHud.m_scpGame.GetPlayerTurn())
				{
					on_declare_kan(player_mine, player_turn);
				}
				else
				{
					if (sceneHud.m_scpGame.get_state() == GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DISCARDED)
					{
						player_mine.SendMessage("send_declare_kan");
					}

					sceneHud.GetUiGuage().hide_timer();
				}

				break;

			case DECLARE_BUTTONS.DB_RIICHI:
				on_declare_riichi(player_mine);
				break;

			case DECLARE_BUTTONS.DB_9TILE9TYPE:
				player_mine.SendMessage("send_declare_9tile9type");
				stop_all_button();
				sceneHud.GetUiGuage().hide_timer();
				break;

			case DECLARE_BUTTONS.DB_AGARI:
				// On my turn agari is sent as a self-drawn win; otherwise it is sent as ron.
				if (sceneHud.m_scpGame.GetMyIndex() == sceneHud.m_scpGame.GetPlayerTurn())
				{
					player_mine.send_declare_agari();
				}
				else
				{
					player_mine.send_declare_ron();
				}

				stop_all_button();
				sceneHud.GetUiGuage().hide_timer();
				break;

			case DECLARE_BUTTONS.DB_CANCEL:
				on_declare_cancel(player_mine);
				break;
		}
	}//on_declare()

	public void on_declare_chi(CPlayer player_mine, CPlayer player_turn)
	{
		// Hides every button first; the branches below may show cancel again.
		stop_all_button();

		List<GlobalDefines.mj_melds_type_s> melds_list = new List<GlobalDefines.mj_melds_type_s>();

		ArrayList list = player_mine.get_yaku().get_info_declare().chi_cont;
		foreach (CYaku.player_declare_s chi in list)
		{
			if (chi.declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_CHI)
			{
				GlobalDefines.mj_melds_type_s meld = new GlobalDefines.mj_melds_type_s(0);
				meld.meld_type = 7;
				meld.tile_count = 3;
				// Each candidate is the drawn tile plus the two tiles from the chi entry, sorted,
				// with meld_type 7 and the unused slot 3 set to 0.
				meld.tiles[0] = (sbyte)player_mine.get_yaku().get_info_tile().draw_tile;
				meld.tiles[1] = (sbyte)chi.tiles[0];
				meld.tiles[2] = (sbyte)chi.tiles[1];
				meld.tiles[3] = 0;
				CYakuUtilities.tile_sort(meld.tiles, meld.tile_count);

				melds_list.Add(meld);
			}
		}

		// No candidate sends a plain pass. Several candidates go to the tile UI to pick from, with
		// cancel shown. Exactly one candidate is sent at once as a tile list.
		if (melds_list.Count == 0)
		{
			player_mine.send_declare_none(false);

			sceneHud.GetUiGuage().hide_timer();
		}
		else if (melds_list.Count > 1)
		{
			sceneHud.GetUiGameTile().set_melds(melds_list);

			set_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_CANCEL);
		}
		else if (melds_list.Count == 1)
		{
			ArrayList tiles = new ArrayList();

			GlobalDefines.mj_melds_type_s meld = melds_list[0];
			for (short i = 0; i < meld.tile_count; ++i)
				tiles.Add((GlobalDefines.MJ_TILE_TYPE)meld.tiles[i]);

			player_mine.send_declare_chi(tiles);

			sceneHud.GetUiGuage().hide_timer();
		}

		set_hand_tile_reset_check();
	}//on_declare_chi()

	public void on_declare_pon(CPlayer player_mine, CPlayer player_turn)
	{
		stop_all_button();

		List<GlobalDefines.mj_melds_type_s> melds_list = new List<GlobalDefines.mj_melds_type_s>();

		ArrayList list = player_mine.get_yaku().get_info_declare().pon_cont;
		foreach (CYaku.player_declare_s pon in list)
		{
			if (pon.declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_PON)
			{
				GlobalDefines.mj_melds_type_s meld = new GlobalDefines.mj_melds_type_s(0);
				// Built the same way as chi, with meld_type 5, and resolved by the same three-way
				// branch below.
				meld.meld_type = 5;
				meld.tile_count = 3;
				meld.tiles[0] = (sbyte)player_mine.get_yaku().get_info_tile().draw_tile;
				meld.tiles[1] = (sbyte)pon.tiles[0];
				meld.tiles[2] = (sbyte)pon.tiles[1];
				meld.tiles[3] = 0;
				CYakuUtilities.tile_sort(meld.tiles, meld.tile_count);

				melds_list.Add(meld);
			}
		}

		if (melds_list.Count == 0)
		{
			player_mine.send_declare_none(false);

			sceneHud.GetUiGuage().hide_timer();
		}
		else if (melds_list.Count > 1)
		{
			sceneHud.GetUiGameTile().set_melds(melds_list);

			set_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_CANCEL);
		}
		else if (melds_list.Count == 1)
		{
			ArrayList tiles = new ArrayList();

			GlobalDefines.mj_melds_type_s meld = melds_list[0];
			for (short i = 0; i < meld.tile_count; ++i)
				tiles.Add((GlobalDefines.MJ_TILE_TYPE)meld.tiles[i]);

			player_mine.send_declare_pon(tiles);

			sceneHud.GetUiGuage().hide_timer();
		}

		set_hand_tile_reset_check();
	}//on_declare_pon()

	public void on_declare_kan(CPlayer player_mine, CPlayer player_turn)
	{
		stop_all_button();

		List<GlobalDefines.mj_melds_type_s> melds_list = new List<GlobalDefines.mj_melds_type_s>();

		ArrayList list = player_mine.get_yaku().get_info_declare().kan_cont;
		foreach (CYaku.player_declare_s kan in list)
		{
			// Only closed and late kan entries become candidates; other entries in kan_cont are
			// skipped.
			if ((kan.declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED) || (kan.declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_LATE))
			{
				GlobalDefines.mj_melds_type_s meld = new GlobalDefines.mj_melds_type_s(0);

				switch (kan.declare)
				{
					case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_CLOSED:
						meld.meld_type = 1;
						break;
					case GlobalDefines.MJ_PLAYER_DECLARE.MJPD_KAN_LATE:
						meld.meld_type = 2;
						break;
				}

				meld.tile_count = 4;
				meld.tiles[0] = (sbyte)kan.tiles[0];
				meld.tiles[1] = (sbyte)kan.tiles[1];
				meld.tiles[2] = (sbyte)kan.tiles[2];
				meld.tiles[3] = (sbyte)kan.tiles[3];
				CYakuUtilities.tile_sort(meld.tiles, meld.tile_count);

				melds_list.Add(meld);
			}
		}

		if (melds_list.Count == 0)
		{
			player_mine.SendMessage("send_declare_none", false);

			sceneHud.GetUiGuage().hide_timer();
		}
		else if (melds_list.Count > 1)
		{
			sceneHud.GetUiGameTile().set_melds(melds_list);

			set_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_CANCEL);
		}
		else if (melds_list.Count == 1)
		{
			GlobalDefines.mj_melds_type_s meld = melds_list[0];
			if (meld.meld_type == 1) // CLOSED
			{
				ArrayList tiles = new ArrayList();
				for (short i = 0; i < meld.tile_count; ++i)
					tiles.Add((GlobalDefines.MJ_TILE_TYPE)meld.tiles[i]);

				player_mine.send_declare_kan_closed(tiles);

				sceneHud.GetUiGuage().hide_timer();
			}
			else if (meld.meld_type == 2) // LATE
			{
				// A late kan sends only one tile, slot 3 of the sorted four-tile meld.
				player_mine.send_declare_kan_late(((GlobalDefines.MJ_TILE_TYPE)meld.tiles[3]));

				sceneHud.GetUiGuage().hide_timer();
			}
		}

		set_hand_tile_reset_check();
	}//on_declare_kan()

	public void on_declare_riichi(CPlayer player_mine)
	{
		m_riichi_button_clicked = true;

		stop_all_button();

		CYaku.mj_yaku_jp_c yaku = player_mine.get_yaku();

		// Collects tiles[0] of each riichi entry into riichi_tiles, counting them in cnt.
		GlobalDefines.MJ_TILE_TYPE[] riichi_tiles = new GlobalDefines.MJ_TILE_TYPE[14];
		int cnt = 0;

		set_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_CANCEL); //캔슬버튼을 보여준다.

		for (int c = 0;c<yaku.get_info_declare().riichi_cont.Count;c++)
		{
			CYaku.player_declare_s riichi = (CYaku.player_declare_s)yaku.get_info_declare().riichi_cont[c];
			if (riichi.declare == GlobalDefines.MJ_PLAYER_DECLARE.MJPD_RIICHI)
			{
				riichi_tiles[cnt] = riichi.tiles[0];
				cnt++;
			}
		}

		CUITileSet tileset = sceneHud.GetUiTileSet();
		tileset.set_hand_tiles_enable(null, 0, false);
		tileset.set_hand_tiles_enable(riichi_tiles, cnt, true);//리치 가능한 패만 활성화 시킨다.

		set_hand_tile_reset_check();
	}//on_declare_riichi()

	public void on_declare_cancel(CPlayer player_mine)
	{
		CUiGameTile ui_tile = sceneHud.GetUiGameTile();
		if (m_riichi_button_clicked == true)//리치를 위해 취소버튼을 클릭햇다면
		{
			m_riichi_button_clicked = false;

			// Cancelling riichi restarts my turn with the remaining time. At zero time, it
			// restarts only when OffTimeover is set, or with zero time in the tutorial lecture
			// mode.
			float cur_time = sceneHud.GetUiGuage().get_time_current();
			
			if (cur_time > 0.0f || OffTimeover)
				sceneHud.m_scpGame.on_player_turn(cur_time, true);
			else
			{
				if (sceneHud.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
					sceneHud.m_scpGame.on_player_turn(0.0f, true);
			}

			set_hand_tile_reset_check();
		}
		else
		{
			if (ui_tile.have_melds())
			{
				// Cancelling a meld choice: in the drawn state, control returns to my turn with
				// the current time; otherwise it is a pass, with true passed to send_declare_none.
				ui_tile.hide_melds();

				{ //cpp 변수 블럭을 위해 SRP가 취약한 TURN_DRAWED 검사 코드 임시사용
					CGame game = sceneHud.m_scpGame;
					if (game.get_state() == GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DRAWED)
					{
						float cur_time = sceneHud.GetUiGuage().get_time_current();
						game.on_player_turn(cur_time, true);
					}
					else
					{
						stop_all_button();

						sceneHud.GetUiGuage().hide_timer();

						player_mine.send_declare_none(true);
					}
				}
			}
			else
			{
				m_riichi_button_clicked = false;

				// With no meld choice open, cancel on my own drawn turn discards the drawn tile.
				// Otherwise it passes, reporting whether chi, pon or kan was still shown.
				if (sceneHud.m_scpGame.GetPlayerTurn() == sceneHud.m_scpGame.GetMyIndex() && sceneHud.m_scpGame.get_state() == GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DRAWED)
				{
					player_mine.send_declare_discard(player_mine.get_draw_tile(), 0, 0.0f, false, false);
				}
				else
				{
					bool bDeclared = false;

					if (get_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_CHI))
						bDeclared = true;
					else if (get_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_PON))
						bDeclared = true;
					else if (get_declare_button_enable(CUiButton.DECLARE_BUTTONS.DB_KAN))
						bDeclared = true;

					player_mine.SendMessage("send_declare_none", bDeclared);
				}

				stop_all_button();
				sceneHud.GetUiGuage().hide_timer();
			}
		}
	}//on_declare_cancel()

	// 인터페이스에서 터치해 놨는지 체크하는 함수
	void set_hand_tile_reset_check()
	{
	}

	void OnGUI()
	{
		if (!bCanButtonClick)
			return;

		// Drawing runs only in the Repaint event, so Draw's GUI.DrawTexture is not repeated for
		// layout or input events.
		if (Event.current.type != EventType.Repaint)
			return;

		CUtil.ReviseScale();

		int iCunt = -1;
		// The pressed texture appears only while the left button is held over a shown button;
		// otherwise the tile set is told the pointer left.
		if (Input.GetMouseButton(0))
		{
			Vector2 pos = CUtil.GetRetinaPos(Input.mousePosition);
			pos.y = (640 - pos.y);
			for (int i = 0; i < (int)DECLARE_BUTTONS.DB_MAX; i++)
			{
				CPackButton pack = btnPack[i];
				if (pack.isPlay())
				{
					if (pack.getRect().Contains(pos))
					{
						pack.Draw();
						sceneHud.GetUiTileSet().on_declare_over((DECLARE_BUTTONS)i);
						iCunt = i;
						break;
					}
				}
			}
		}

		if (iCunt == -1)
		{
			sceneHud.GetUiTileSet().on_declare_leave();
		}
	}//OnGUI()
	#region set/get_Func(버튼)
	public void set_declare_button_enable(DECLARE_BUTTONS _button)
	{
		int iButton = (int)_button;
		// startAni runs first so the newly enabled button already counts as shown in the layout
		// below.
		btnPack[iButton].startAni();

		// posX accumulates width plus a 9-pixel gap leftward from cancel. With 115-wide buttons,
		// the first shown button scanning down from DB_AGARI sits at 752-124=628, the next at 504,
		// and so on.
		int posX = 0;
		if (_button != DECLARE_BUTTONS.DB_CANCEL)
		{
			for (int i = (int)DECLARE_BUTTONS.DB_CANCEL - 1; i >= 0; i--)
			{
				if (btnPack[i].isPlay())
				{
					posX += btnPack[i].getWidth() + 9;
					btnPack[i].setPos(CANCEL_X_POS - posX, Y_POS);
				}
			}
		}
		else
		{
			// Enabling cancel places only cancel and leaves the other buttons where they were.
			btnPack[iButton].setPos(CANCEL_X_POS, Y_POS);
		}

		UpdateGestureForbidArea();
	}
	public void set_declare_button_disable(DECLARE_BUTTONS _button)
	{
		btnPack[(int)_button].stopAni();
		UpdateGestureForbidArea();
	}
	public bool get_declare_button_enable(DECLARE_BUTTONS _button)
	{
		return btnPack[(int)_button].isPlay();
	}
	/// <summary>
	/// Returns the smallest rect y among shown buttons, or -1 when none is shown.
	/// </summary>
	public float get_declare_button_top_y()
	{
		float ret_y = -1.0f;

		foreach (CPackButton btn in btnPack)
		{
			if (btn.isPlay())
			{
				float temp = btn.getRect().y;
				if ((temp < ret_y) || (ret_y == -1.0f))
					ret_y = temp;
			}
		}

		return ret_y;
	}
	public void stop_all_button()
	{
		foreach (CPackButton iter in btnPack)
		{
			// The null check lets this run before initUi has filled the array.
			if (iter == null)
				continue;
			iter.stopAni();
		}
		UpdateGestureForbidArea();
	}
	#endregion

	private void UpdateGestureForbidArea()
	{
		bool anyShown = false;
		Rect rect = new Rect(0f, 0f, 0f, 0f);
		foreach (CPackButton btn in btnPack)
		{
			if (btn == null) continue;
			if (btn.isPlay())
			{
				// The first shown button in array order gives the starting rect, and later ones
				// only extend xMax and yMax. This matches the layout, where lower indices lie
				// further left and cancel is rightmost.
				if (!anyShown)
				{
					anyShown = true;
					rect = btn.getRect();
				}
				else
				{
					rect.xMax = btn.getRect().xMax;
					rect.yMax = btn.getRect().yMax;
				}
			}
		}
		if (anyShown)
		{
			// Converts to a bottom-origin y before storing the revised rect; with no shown button,
			// the entry is removed instead.
			rect.y = 640f - rect.yMax;
			CGestureManager.s_buttonsArea[CGestureManager.GameButton.ActionBtn] = CUtil.ReviseRect(rect);
		}
		else
		{
			CGestureManager.s_buttonsArea.Remove(CGestureManager.GameButton.ActionBtn);
		}
	}

	public void on_time_over()
	{
		if (OffTimeover)
			return;

		CPlayer player = sceneHud.m_scpGame.get_player(sceneHud.m_scpGame.GetMyIndex());

		// True when chi, pon or kan was still on offer when time ran out.
		bool canCallDeclare = (btnPack[(int)DECLARE_BUTTONS.DB_CHI].isPlay()
			|| btnPack[(int)DECLARE_BUTTONS.DB_PON].isPlay()
			|| btnPack[(int)DECLARE_BUTTONS.DB_KAN].isPlay());

		switch (sceneHud.m_scpGame.get_state())
		{
			// After a draw or snatch, only my own turn triggers the discard timeout. After a
			// discard or kan, the timeout sends a pass.
			case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_SNATCHED:
			case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DRAWED:
				{
					if (sceneHud.m_scpGame.GetPlayerTurn() == sceneHud.m_scpGame.GetMyIndex())
					{
						sceneHud.GetUiTileSet().DiscardTimeOut(canCallDeclare);
					}
					break;
				}
			case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DISCARDED:
			case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_KANED:
				{
					player.send_declare_none(canCallDeclare);
					break;
				}
		}
		// In every state, the riichi selection, all buttons and any open meld choice are cleared.
		set_riichi_button_clicked(false);
		stop_all_button();
		sceneHud.GetUiGameTile().hide_melds();
	}

}
