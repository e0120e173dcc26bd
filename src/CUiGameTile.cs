/*
 * Shows the HUD's tile popups. These are a row of melds the local player can tap to declare, a
 * popup of the waits for the hand tile being touched, and timed popups of another player's waiting
 * tiles. SetSceneHud must run first, because initUi loads the image pack there and measures the
 * tile size that every layout below uses. Each popup is drawn into its own group of the CUiBase
 * manager, so each can be cleared separately. Each frame, Update either hit-tests touches against
 * the meld row laid out by set_melds or, while no melds are offered, refreshes the waits popup
 * through set_tenpai_state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CUiGameTile : MonoBehaviour
{
	//============================================================================
	//	public enum define
	//============================================================================
	public enum UI_PAE
	{
		POPUP_RYUKOUKUK_TENPAI_13MYUNDAIGI,
		POPUP_RYUKOUKUK_TENPAI_9RYUNBODUNG,
		POPUP_RYUKOUKUK_TENPAI_BG,
		POPUP_RYUKOUKUK_TENPAI_HURITEN,
		POPUP_RYUKOUKUK_TENPAI_TITLE,
		POPUP_RYUKOUKUK_TENPAI_TITLE2,
		POPUP_RYUKOUKUK_TENPAI_X,
		POPUP_SELECTTILE_TITLE,
		POPUP_SELECTTILE_TITLE_SELECTED,
		/// <summary>
		/// Image ids passed as ints to the UI manager. GetUiPae adds a tile's offset to the _01
		/// entry of its suit, so each suit's entries from _01 to _09, with _05_DORA right after
		/// _05, must stay together in this order.
		/// </summary>
		TILE_MANSOOPAE_01,
		TILE_MANSOOPAE_02,
		TILE_MANSOOPAE_03,
		TILE_MANSOOPAE_04,
		TILE_MANSOOPAE_05,
		TILE_MANSOOPAE_05_DORA,
		TILE_MANSOOPAE_06,
		TILE_MANSOOPAE_07,
		TILE_MANSOOPAE_08,
		TILE_MANSOOPAE_09,
		TILE_POONGSOOPAE_EAST,
		TILE_POONGSOOPAE_NORTH,
		TILE_POONGSOOPAE_SOUTH,
		TILE_POONGSOOPAE_WEST,
		TILE_SAKSOOPAE_01,
		TILE_SAKSOOPAE_02,
		TILE_SAKSOOPAE_03,
		TILE_SAKSOOPAE_04,
		TILE_SAKSOOPAE_05,
		TILE_SAKSOOPAE_05_DORA,
		TILE_SAKSOOPAE_06,
		TILE_SAKSOOPAE_07,
		TILE_SAKSOOPAE_08,
		TILE_SAKSOOPAE_09,
		TILE_SAMWONPAE_M,
		TILE_SAMWONPAE_P,
		TILE_SAMWONPAE_W,
		TILE_TONGSOOPAE_01,
		TILE_TONGSOOPAE_02,
		TILE_TONGSOOPAE_03,
		TILE_TONGSOOPAE_04,
		TILE_TONGSOOPAE_05,
		TILE_TONGSOOPAE_05_DORA,
		TILE_TONGSOOPAE_06,
		TILE_TONGSOOPAE_07,
		TILE_TONGSOOPAE_08,
		TILE_TONGSOOPAE_09,
	}

	/// <summary>
	/// Draw groups reserved in initUi. COUNT_GROUP stays last because its value is the number of
	/// groups.
	/// </summary>
	enum GROUP_UI
	{
		GU_MELD = 0,
		GU_MELD_DOWN,
		GU_TENPAI,
		GU_TENPAI_WAIT,
		COUNT_GROUP,
	}

	//============================================================================
	//	Local var
	//============================================================================

	const		int			BASE_Y							= 480 - 39;
	/// <summary>
	/// Offset of the tile row below a popup's top. The meld row drawn at BASE_Y + TILE_Y = 441 + 40
	/// = 481 is the same row Update hit-tests from 480 + 1.
	/// </summary>
	const		int			TILE_Y							= 40;

	private		CSceneHud	sceneHud						= null;

	private		CUiBase		mUiMgr;

	/// <summary>
	/// Melds offered for declaration. While this list is non-empty, Update hit-tests this row
	/// instead of refreshing the waits popup.
	/// </summary>
	private		List<GlobalDefines.mj_melds_type_s> mMelds	= new List<GlobalDefines.mj_melds_type_s>();
	/// <summary>
	/// Full width of the meld popup computed by set_melds, with background sides included. Update
	/// centres its hit-test on x 480 using this width.
	/// </summary>
	private		int			mWidth;
	/// <summary>
	/// Margin between each side of a popup background and its first or last tile.
	/// </summary>
	private		int			bgSideWidth						= 16;
	/// <summary>
	/// Measured from the TILE_MANSOOPAE_01 image in initUi, and used as the width of every tile.
	/// </summary>
	private		int			tileWidth;
	private		int			tileHeight;

	/// <summary>
	/// Hand index and tile type the waits popup was last drawn for. set_tenpai_state skips
	/// redrawing while both match, and hide_tenpai_state resets them to -1 and unknown so the next
	/// touch redraws.
	/// </summary>
	private		int			mWaitTileHandIdx;
	private		GlobalDefines.MJ_TILE_TYPE	mWaitTileType;

	/// <summary>
	/// Index of the meld shown pressed, or -1 for none.
	/// </summary>
	private		int			m_iMeldDown						= -1;

	//============================================================================
	//	Public Function
	//============================================================================
	public void SetSceneHud(CSceneHud _scenehud)
	{
		// initUi reads the language setting through sceneHud, so the field must be set before the
		// call.
		sceneHud = _scenehud;

		initUi();
	}

	/// <summary>
	/// Maps a tile type to its image id. The suit cases add the type's distance from the suit's
	/// first tile to the suit's first image, so MJ_TILE_TYPE must list each suit, red five
	/// included, in the same contiguous order as UI_PAE. Any type not listed, unknown included,
	/// falls back to TILE_MANSOOPAE_01.
	/// </summary>
	public UI_PAE GetUiPae(GlobalDefines.MJ_TILE_TYPE _tile)
	{
		UI_PAE pae = UI_PAE.TILE_MANSOOPAE_01;

		switch(_tile)
		{
		case GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS1:		case GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS2:		case GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS3:		case GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS4:		case GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS5:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_REDCRKS5:	case GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS6:		case GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS7:		case GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS8:	case GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS9:
			pae = UI_PAE.TILE_MANSOOPAE_01 + ((int)_tile - (int)GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS1);	break;

		case GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS1:		case GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS2:		case GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS3:		case GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS4:		case GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS5:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_REDBAMS5:	case GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS6:		case GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS7:		case GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS8:	case GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS9:
			pae = UI_PAE.TILE_SAKSOOPAE_01 + ((int)_tile - (int)GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS1);	break;

		case GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS1:		case GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS2:		case GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS3:		case GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS4:		case GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS5:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_REDDOTS5:	case GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS6:		case GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS7:		case GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS8:	case GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS9:
			pae = UI_PAE.TILE_TONGSOOPAE_01 + ((int)_tile - (int)GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS1);	break;

		case GlobalDefines.MJ_TILE_TYPE.MJTT_TON:		pae = UI_PAE.TILE_POONGSOOPAE_EAST;			break;
		case GlobalDefines.MJ_TILE_TYPE.MJTT_NAN:		pae = UI_PAE.TILE_POONGSOOPAE_SOUTH;		break;
		case GlobalDefines.MJ_TILE_TYPE.MJTT_SHA:		pae = UI_PAE.TILE_POONGSOOPAE_WEST;			break;
		case GlobalDefines.MJ_TILE_TYPE.MJTT_PEI:		pae = UI_PAE.TILE_POONGSOOPAE_NORTH;		break;
		case GlobalDefines.MJ_TILE_TYPE.MJTT_HAKU:		pae = UI_PAE.TILE_SAMWONPAE_W;				break;
		case GlobalDefines.MJ_TILE_TYPE.MJTT_HATSU:		pae = UI_PAE.TILE_SAMWONPAE_P;				break;
		case GlobalDefines.MJ_TILE_TYPE.MJTT_CHUN:		pae = UI_PAE.TILE_SAMWONPAE_M;				break;
		}

		return pae;
	}

	//============================================================================
	//	Local Function
	//============================================================================
	private void initUi()
	{
		GameObject go = CUtil.FindChild(gameObject, "uiGameTile");
		// Returns before anything is loaded when the child is absent, leaving mUiMgr unset.
		if(go == null)		return;

		mUiMgr		= (CUiBase)go.GetComponent( typeof(CUiBase) );
		// Reserves one slot per GROUP_UI value before any popup is added.
		mUiMgr.reserveGroup( (int)GROUP_UI.COUNT_GROUP );
		mUiMgr.SetLayer( GUIManager.Layers.GUILayer1 );

		// The pack folder depends on the language setting: UiImage/, then the language string,
		// then /UiGame/.
		string strPath = "UiImage/" + sceneHud.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiGame/";
		mUiMgr.setPackImage( strPath, "tile_game", "tile_gameXml" );

		// Must follow setPackImage, since the size is read from the loaded pack.
		tileWidth		= mUiMgr.getWidth ( (int)UI_PAE.TILE_MANSOOPAE_01 );
		tileHeight		= mUiMgr.getHeight( (int)UI_PAE.TILE_MANSOOPAE_01 );

		// Starts with both popups cleared and the wait cache reset.
		hide_tenpai_state();
		hide_melds();
	}

	/// <summary>
	/// Feeds three sample wait lists to show_player_tenpai_wait: 3 tiles for player 0, 7 for -1 and
	/// 13 for 1. Together they reach the one-row, two-row and single-image layouts of showTenpai.
	/// </summary>
	private void test_ryukuk()
	{
		List<GlobalDefines.MJ_TILE_TYPE> waitingTiles = new List<GlobalDefines.MJ_TILE_TYPE>();
		waitingTiles.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS1 );
		waitingTiles.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS1 );
		waitingTiles.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS1 );
		show_player_tenpai_wait( 0, waitingTiles );

		List<GlobalDefines.MJ_TILE_TYPE> waitingTiles2 = new List<GlobalDefines.MJ_TILE_TYPE>();
		waitingTiles2.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS1 );
		waitingTiles2.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS5 );
		waitingTiles2.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS6 );
		waitingTiles2.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS7 );
		waitingTiles2.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS1 );
		waitingTiles2.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS5 );
		waitingTiles2.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS7 );
		show_player_tenpai_wait( -1, waitingTiles2 );

		List<GlobalDefines.MJ_TILE_TYPE> waitingTiles3 = new List<GlobalDefines.MJ_TILE_TYPE>();
		waitingTiles3.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS1 );
		waitingTiles3.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS5 );
		waitingTiles3.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS6 );
		waitingTiles3.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS7 );
		waitingTiles3.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS1 );
		waitingTiles3.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS5 );
		waitingTiles3.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS7 );
		waitingTiles3.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS1 );
		waitingTiles3.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS5 );
		waitingTiles3.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS1 );
		waitingTiles3.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS5 );
		waitingTiles3.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS6 );
		waitingTiles3.Add( GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS7 );
		show_player_tenpai_wait( 1, waitingTiles3 );
	}

	//============================================================================
	//	Unity 
	//============================================================================
	void Update ()
	{
		// Does nothing until SetSceneHud has run.
		if(sceneHud == null)	return;

		if ( mMelds.Count > 0 )
		{
			// meld
			if(Input.GetMouseButtonUp(0)  ||  Input.GetMouseButton(0))
			{
				// Handles both the held button, which shows the pressed meld, and the release
				// frame, which declares it.
				Vector2 vec = CUtil.GetRetinaPos(Input.mousePosition);

				int iY = 480 + 1;
				// Flips y against a 640-high screen to match the top-down layout used for drawing.
				// A touch counts only inside the tile row, from y 481 to 481 + tileHeight.
				int iTouchY = 640 - (int)vec.y;

				if ( iTouchY >= iY  &&  iTouchY <= iY + tileHeight )
				{
					// Removes half of CUtil.UiWideGab() so that x lines up with the layout centred
					// on 480.
					vec.x -= CUtil.UiWideGab() / 2f;

					// Walks the melds left to right exactly as set_melds placed them. With
					// tileWidth 40 and two three-tile melds, mWidth is 6 + 10 + 120 + 10 + 120 +
					// 16 = 282, so the first meld spans x 355 to 475 and the second starts at 485.
					int tileLeft = 480 - mWidth / 2;
					int tileW = 0;

					tileLeft += bgSideWidth;

					int idx = 0;
					foreach ( var meld in mMelds )
					{
						tileW = tileLeft + meld.tile_count * tileWidth;

						if ( vec.x >= tileLeft  &&  vec.x <= tileW )
						{
							if ( sceneHud.m_scpGame == null )	return;

							CPlayer scpMe = sceneHud.m_scpGame.get_player ( sceneHud.m_scpGame.GetMyIndex() );
							if ( scpMe == null )	return;

							if(Input.GetMouseButton(0))
							{
								// While held, only the highlight moves; down_meld ignores repeated
								// calls with the same index.
								down_meld ( idx );
							}
							else if(Input.GetMouseButtonUp(0))
							{
								// On release, sends the declaration matching the meld type with
								// the meld's stored tiles; a late kan sends only its fourth tile.
								// Any other meld type sends nothing but still closes the row.
								ArrayList tiles = new ArrayList ();
								for ( short i = 0; i < meld.tile_count; i++ )
								{
									tiles.Add ( (GlobalDefines.MJ_TILE_TYPE)meld.tiles[i] );
								}

								switch ( (GlobalDefines.MJ_MELD_TYPE)meld.meld_type )
								{
								case GlobalDefines.MJ_MELD_TYPE.MJMT_CHI_OPEN:
									scpMe.send_declare_chi ( tiles );
									break;

								case GlobalDefines.MJ_MELD_TYPE.MJMT_PON_OPEN:
									scpMe.send_declare_pon ( tiles );
									break;

								case GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_CLOSED:
									scpMe.send_declare_kan_closed ( tiles );
									break;

								case GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_LATE:
									scpMe.send_declare_kan_late ( (GlobalDefines.MJ_TILE_TYPE)meld.tiles[3] );
									break;
								};

								// Stops the HUD countdown, then clears the row and its highlight,
								// which also returns Update to the waits popup.
								sceneHud.GetUiGuage().hide_timer();

								hide_melds ();
							}

							// A hit ends this frame's handling, so the highlight reset below is
							// skipped.
							return;
						}

						tileLeft = tileW + 10;
						idx++;
					}
				}

				// The touch missed every meld or fell outside the row, so the highlight is
				// dropped.
				down_meld ( -1 );
			}
			else
			{
				down_meld ( -1 );
			}
		}
		else
		{
			// tenpai
			set_tenpai_state();
		}
	}

	/// <summary>
	/// Replaces the offered melds and draws them centred on x 480. It draws a background as wide as
	/// all melds plus a 10 gap before each and bgSideWidth at both ends, then the title centred on
	/// top, then each meld's tiles. Tiles are drawn in ascending type order, but that order affects
	/// only the drawing; Update declares the tiles in their stored order.
	/// </summary>
	public void set_melds ( List<GlobalDefines.mj_melds_type_s> meld_cont )
	{
		mMelds.Clear ();

		// Starts at bgSideWidth - 10 because every meld, the first included, adds a 10 gap in
		// front of itself.
		int iW = bgSideWidth - 10;

		foreach ( var meld in meld_cont )
		{
			iW += 10;
			iW += meld.tile_count * tileWidth;

			mMelds.Add ( meld );
		}

		iW += bgSideWidth;

		mWidth = iW;

		sbyte turn	= sceneHud.m_scpGame.GetPlayerTurn();
		sbyte me	= sceneHud.m_scpGame.GetMyIndex();
		// A 6-second timer is started only when it is not the local player's turn.
		if ( turn != me )	sceneHud.m_scpGame.show_timer ( 6.0f );


		int iGroup	= (int)GROUP_UI.GU_MELD;
		int iHeight = 97;

		int iLeft = 480;
		// Despite its name, iTop holds the popup's left x, 480 - iW / 2.
		int iTop = iLeft - iW / 2;

		mUiMgr.addUiSkin ( (int)UI_PAE.POPUP_RYUKOUKUK_TENPAI_BG, iGroup, new Rect(iTop, BASE_Y, iW, iHeight), new RectOffset(15, 15, 84, 11) );

		int iTitleWidth = mUiMgr.getWidth ( (int)UI_PAE.POPUP_SELECTTILE_TITLE );
		mUiMgr.addUi ( (int)UI_PAE.POPUP_SELECTTILE_TITLE, iGroup, iLeft - iTitleWidth / 2, BASE_Y );

		iTop += bgSideWidth - 10;

		foreach ( var meld in mMelds )
		{
			iTop += 10;

			List<GlobalDefines.MJ_TILE_TYPE> tiles = new List<GlobalDefines.MJ_TILE_TYPE> ();
			for ( int i = 0, iCount = meld.tile_count; i < iCount; i++ )
			{
				tiles.Add ( (GlobalDefines.MJ_TILE_TYPE)(int)meld.tiles[i] );
			}

			tiles.Sort();

			foreach ( var tile in tiles )
			{
				UI_PAE tilePae = GetUiPae ( tile );

				mUiMgr.addUi ( (int)tilePae, iGroup, iTop, BASE_Y + TILE_Y );

				iTop += tileWidth;
			}
		}
	}

	public void hide_melds()
	{
		// An empty list makes have_melds false and switches Update back to the waits popup.
		mMelds.Clear ();
		mWidth = 0;

		mUiMgr.clearGroup ( (int)GROUP_UI.GU_MELD );
		mUiMgr.clearGroup ( (int)GROUP_UI.GU_MELD_DOWN );
	}

	public bool have_melds()
	{
		return mMelds.Count > 0 ? true : false;
	}

	/// <summary>
	/// Moves the pressed highlight to the meld at _index, or removes it for any index outside the
	/// list. It repeats set_melds' width walk to find the meld's left edge. For the second of two
	/// three-tile melds with tileWidth 40, tileLeft is 266 - 120 = 146 from the background's left,
	/// giving 480 - 141 + 146 = 485 on screen. Calls with the current index do nothing, so Update
	/// can call it every frame.
	/// </summary>
	private void down_meld ( int _index )
	{
		if ( m_iMeldDown != _index )
		{
			m_iMeldDown = _index;

			mUiMgr.clearGroup ( (int)GROUP_UI.GU_MELD_DOWN );

			if ( m_iMeldDown >= 0  &&  m_iMeldDown < mMelds.Count )
			{
				int tileLeft	= 0;
				int tileCount	= 0;

				int iW = bgSideWidth - 10;

				for ( int i = 0; i < mMelds.Count; i++ )
				{
					iW += 10;
					iW += mMelds[i].tile_count * tileWidth;

					if ( i == m_iMeldDown )
					{
						tileCount = mMelds[i].tile_count;
						tileLeft = iW - tileCount * tileWidth;
					}
				}

				iW += bgSideWidth;
				tileLeft = 480 - iW / 2 + tileLeft;

				for ( int i = 0; i < tileCount; i++ )
				{
					mUiMgr.addUi ( (int)UI_PAE.POPUP_SELECTTILE_TITLE_SELECTED , (int)GROUP_UI.GU_MELD_DOWN, tileLeft + (i * tileWidth), BASE_Y + TILE_Y );
				}

				on_mouse_over ( m_iMeldDown );
			}
			else
			{
				// Clears whatever meld indication on_mouse_over set on the tile set.
				sceneHud.GetUiTileSet().on_reset_indicated_meld();
			}
		}
	}

	/// <summary>
	/// Passes the pressed meld to the tile set along with a position. On another player's turn, the
	/// position is the first tile in the meld matching that player's last discard. It stays -1 on
	/// the local player's turn or when no tile matches. With no discard, or a discard of unknown
	/// type, it returns without indicating anything.
	/// </summary>
	private void on_mouse_over ( int meld_idx )
	{
		GlobalDefines.mj_melds_type_s meld = mMelds [ meld_idx ];

		CGame	scpGame = sceneHud.m_scpGame;

		int	nIndix = -1;

		if ( scpGame.GetMyIndex() != scpGame.GetPlayerTurn() )
		{
			short nTile = scpGame.get_player( scpGame.GetPlayerTurn() ).get_last_discarded ();
			if ( nTile == -1 )	return;

			GlobalDefines.MJ_TILE_TYPE typeTile = scpGame.get_tile_type ( nTile );
			if ( typeTile == GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN )  return;

			for ( int i = 0; i < meld.tile_count; i++ )
			{
				if(meld.tiles[i] == (sbyte)typeTile)
				{
					nIndix = i;
					break;
				}
			}
		}

		sceneHud.GetUiTileSet().on_indicated_meld ( meld, nIndix );
	}

	/// <summary>
	/// Redraws the waits popup with its left edge at leftX: a background 2 * bgSideWidth plus all
	/// waits wide, a title, then one tile per wait. Draws nothing when there are no waits.
	/// </summary>
	private void view_tenpai_state ( CYaku.player_tenpai_s tenpai_state, int leftX )
	{
		if ( tenpai_state.waiting_tile_count == 0 )  return;

		int iX = leftX;
		int iY = BASE_Y;

		float fY = sceneHud.GetUiButton ().get_declare_button_top_y();
		// Places the popup 97 + 5 above the declare buttons when their top is known, otherwise at
		// BASE_Y.
		if ( fY != -1 )
		{
			iY = (int)fY - 97 - 5;
		}

		mUiMgr.clearGroup ( (int)GROUP_UI.GU_TENPAI  ) ;



		int iWidth = bgSideWidth * 2 + tileWidth * tenpai_state.waiting_tile_count;

		mUiMgr.addUiSkin (	(int)UI_PAE.POPUP_RYUKOUKUK_TENPAI_BG,
							(int)GROUP_UI.GU_TENPAI,
							new Rect(iX, iY, iWidth, 97),
							new RectOffset(15, 15, 84, 11) );

		mUiMgr.addUi ( (int)UI_PAE.POPUP_RYUKOUKUK_TENPAI_TITLE2, (int)GROUP_UI.GU_TENPAI, iX + ((float)(iWidth - 54) / 2), iY );

		iX += bgSideWidth;
		iY += TILE_Y;

		for ( int i = 0, iCount = tenpai_state.waiting_tile_count; i < iCount; i++ )
		{
			GlobalDefines.MJ_TILE_TYPE	tile = tenpai_state.waiting_tiles [ i ];
			UI_PAE						pae  = GetUiPae ( tile );

			mUiMgr.addUi ( (int)pae, (int)GROUP_UI.GU_TENPAI, iX, iY );

			// waiting_type is a bit set: bit value 4 adds the X overlay and bit value 2 the
			// HURITEN overlay, and both may stack on one tile.
			if((tenpai_state.waiting_type[i] & 4) > 0)
			{
				mUiMgr.addUi ( (int)UI_PAE.POPUP_RYUKOUKUK_TENPAI_X, (int)GROUP_UI.GU_TENPAI, iX, iY );
			}

			if ( (tenpai_state.waiting_type[i] & 2) > 0 )
			{
				mUiMgr.addUi ( (int)UI_PAE.POPUP_RYUKOUKUK_TENPAI_HURITEN, (int)GROUP_UI.GU_TENPAI, iX, iY );
			}

			iX += tileWidth;
		}
	}

	private void hide_tenpai_state()
	{
		mWaitTileHandIdx	= -1;
		mWaitTileType		= GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;

		mUiMgr.clearGroup ( (int)GROUP_UI.GU_TENPAI  ) ;
	}

	/// <summary>
	/// Runs every frame while no melds are offered. The popup is hidden when no known tile is
	/// touched, in replay mode, or without a local player. Otherwise it is redrawn only when the
	/// touched index or type changes.
	/// </summary>
	private void set_tenpai_state()
	{
		CUITileSet	scpTileSet	= sceneHud.GetUiTileSet ();
		int			handIdx		= scpTileSet.GetTouchTleHandIdx ( false );

		CUITile		scpTile		= scpTileSet.GetUITile ( handIdx );

		if ( scpTile == null  ||  scpTile.TileType == GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN )
		{
			hide_tenpai_state ();

			return;
		}

		CGame scpGame = sceneHud.m_scpGame;

		if ( scpGame.IsReplayMode () )
		{
			hide_tenpai_state ();

			return;
		}

		CPlayer scpMy = scpGame.get_player ( scpGame.GetMyIndex () );
		if ( scpMy == null )
		{
			hide_tenpai_state ();

			return;
		}

		if ( mWaitTileHandIdx == handIdx  &&  mWaitTileType == scpTile.TileType )
		{
			return;
		}

		bool	bFind		= false;
		CYaku.player_tenpai_s	find_state	= null;

		// In riichi, the same riichi tenpai info is shown whatever tile is touched.
		if ( scpMy.get_riichi () )
		{
			mWaitTileHandIdx	= handIdx;
			mWaitTileType		= scpTile.TileType;

			find_state = scpMy.get_yaku ().get_riichi_tenpai ();

			int iGabY = 50;
			int iTileW = tileWidth * find_state.waiting_tile_count;
			// Centres the waits plus a 50 gap on the 960 width. For example, three waits of width
			// 40 give (960 - (50 + 120)) / 2 = 395.
			int iX = ( 960 - ( iGabY + iTileW ) ) / 2;		// ( real_width - ( popup_gab + wait_tile )) / 2

			view_tenpai_state ( find_state, iX );
		}
		else
		{
			// Outside riichi, waits are looked up only after the three checks below. The first
			// tenpai entry whose tile attribute equals the touched tile's is used; any other
			// check, or no match, hides the popup.
			switch ( scpMy.get_check () )
			{
			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_DRAWED:
			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_DRAWED:
			case CYaku.MJ_YAKU_CHECK.MJY_CHECK_SNATCHED:
				{
					List<CYaku.player_tenpai_s> tenpai_info = scpMy.get_yaku ().get_info_declare ().tenpai_cont;
					foreach ( var tenpai in tenpai_info )
					{
						if ( GlobalDefines.MJGetTileAttr ( scpTile.TileType ) == GlobalDefines.MJGetTileAttr ( tenpai.tile ) )
						{
							find_state = tenpai;
							bFind = true;
							break;
						}

					}
				}
				break;
			}

			if ( !bFind )
			{
				hide_tenpai_state ();
				return;
			}

			// The cache is set only after a match, so a miss is retried on later frames.
			mWaitTileHandIdx	= handIdx;
			mWaitTileType		= scpTile.TileType;

			int iGabY = 50;
			int iTileW = tileWidth * find_state.waiting_tile_count;
			int iX = ( 960 - ( iGabY + iTileW ) ) / 2;		// ( real_width - ( popup_gab + wait_tile )) / 2

			view_tenpai_state ( find_state, iX );
		}
	}

	/// <summary>
	/// Anchors another player's waits popup near that player's seat. The seat comes from that
	/// player's wind relative to the local player's, or to the replay viewpoint in replay mode. A
	/// position outside the four cases leaves the anchor at 0,0. Always returns true, and the popup
	/// appears a second later through showTenpai.
	/// </summary>
	public bool show_player_tenpai_wait(sbyte player_index, List<GlobalDefines.MJ_TILE_TYPE> tile_cont)
	{
		Vector2 vPos = new Vector2();
		CGame scpGame = sceneHud.m_scpGame;
		CPlayer me = scpGame.get_player(!scpGame.IsReplayMode() ? scpGame.GetMyIndex() : scpGame.get_replay_mine());
		CPlayer you = scpGame.get_player(player_index);
		switch(GlobalDefines.GetPlayerPositionFromWind(me.get_wind(), you.get_wind())) {
		case GlobalDefines.MJ_POSITION.MJP_LEFT:		vPos = new Vector2(166, 232);			break;
		case GlobalDefines.MJ_POSITION.MJP_MINE:		vPos = new Vector2(480, 441);			break;
		case GlobalDefines.MJ_POSITION.MJP_RIGHT:		vPos = new Vector2(788, 232);			break;
		case GlobalDefines.MJ_POSITION.MJP_ACROSS:		vPos = new Vector2(480, 60);			break;
		}

		StartCoroutine(showTenpai(tile_cont, vPos));

		return true;
	}

	/// <summary>
	/// Waits one second, then draws into GU_TENPAI_WAIT. Exactly 13 or 9 tiles show one fixed image
	/// instead of tiles. Otherwise the background is centred on the anchor's x: one row high for up
	/// to 4 tiles, or 143 high and 4 columns wide for more. The fifth tile starts a second row, and
	/// all later tiles continue on it.
	/// </summary>
	IEnumerator showTenpai(List<GlobalDefines.MJ_TILE_TYPE> tile_cont, Vector2 potision)
	{
		Vector2 vPos = potision;
		yield return new WaitForSeconds(1);

		int iGroup = (int)GROUP_UI.GU_TENPAI_WAIT;
		int iHeight = 97;
		int iTileHeight = tileHeight;
		int iTileCount = tile_cont.Count;

		if(tile_cont.Count == 13) {
			mUiMgr.addUi((int)UI_PAE.POPUP_RYUKOUKUK_TENPAI_13MYUNDAIGI, iGroup, vPos.x - 62, vPos.y);
			yield break;
		}
		if(tile_cont.Count == 9) {
			mUiMgr.addUi((int)UI_PAE.POPUP_RYUKOUKUK_TENPAI_9RYUNBODUNG, iGroup, vPos.x - 62, vPos.y);
			yield break;
		}

		if(tile_cont.Count > 4) {
			iHeight = 143;
			iTileCount = 4;
		}

		int iWidth = bgSideWidth * 2 + iTileCount * tileWidth;
		// For example, an anchor x of 480 with 3 tiles of width 40 gives width 152 and a left edge
		// at 404.
		vPos.x = vPos.x - iWidth / 2f;


		mUiMgr.addUiSkin((int)UI_PAE.POPUP_RYUKOUKUK_TENPAI_BG, iGroup, new Rect(vPos.x, vPos.y, iWidth, iHeight), new RectOffset(15, 15, 84, 11));
		mUiMgr.addUi((int)UI_PAE.POPUP_RYUKOUKUK_TENPAI_TITLE, iGroup, potision.x - 27, potision.y);

		int iLeft = (int)vPos.x + bgSideWidth;
		int iY = (int)vPos.y + TILE_Y;

		for(int i = 0; i < tile_cont.Count; ++i) {
			if(i == 4) {
				iY += iTileHeight;
				iLeft = (int)vPos.x + bgSideWidth;
			}
			UI_PAE ePae = GetUiPae(tile_cont[i]);
			mUiMgr.addUi((int)ePae, iGroup, iLeft, iY);
			iLeft += tileWidth;
		}

		yield return new WaitForSeconds(0.5f);
	}

	public bool hide_player_tenpai_wait(sbyte player_index)
	{
		// Clears every player's waits popup; player_index is not used.
		mUiMgr.clearGroup((int)GROUP_UI.GU_TENPAI_WAIT);
		return true;
	}
}
