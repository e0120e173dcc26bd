/*
 * Shows the winner's result screen at the end of a mahjong hand. `on_open` copies the current
 * winner's data from a `CGame` into the shared `resultInfo`, converts tile types into `UI_PAE`
 * sprite ids, merges paired wind yaku and works out the score parts, then starts the `StartGui`
 * coroutine. `StartGui` then draws the arrow, title, tiles, dora and uradora, the yaku list,
 * scores and a grade effect in timed steps, and finally calls `ClearUi`. `AddDoraInfo` queues one
 * `CDoraInfo` per tile while `on_open` reads tiles, and `StartGui` dequeues them in the same order
 * while drawing. The dora-effect collections are filled by `AddDoraEffect`, read by
 * `ShowUraDoraEffect` and emptied by `RemoveDoraEffect`. `SetSceneHud` must be called before
 * `on_open` or `Test`, because `LoadUi` reads the prefab and language from `sceneHud`.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CUiResult : MonoBehaviour {

	/// <summary>
	/// Supplies the result prefab, language setting, game state, text and id UI; it is null until
	/// `SetSceneHud` runs, and `LoadUi` dereferences it at once.
	/// </summary>
	CSceneHud sceneHud;

	/// <summary>
	/// True from the moment a result opens until `StartGui` ends or `ClearUi` runs;
	/// `animation_done` reports its inverse.
	/// </summary>
	bool	bView;

	/// <summary>
	/// One instance is reused for every opening; `on_open` calls `clean_up` on it before filling
	/// it, so nothing from the previous hand carries over.
	/// </summary>
	CResultInfo resultInfo = new CResultInfo();

	/// <summary>
	/// The four image sets are found inside the instantiated "uiResults" object by `LoadUi` and go
	/// away with it in `UnloadUi`. `mUiBg` holds the background bands on `GUILayer2`, `mUiTile` the
	/// tile sprites, and `mUiBase` and `mUiYaku` the language-specific title, score and yaku
	/// images.
	/// </summary>
	CUiBase mUiBg;
	CUiBase mUiBase;
	CUiBase mUiYaku;
	CUiBase mUiTile;

	/// <summary>
	/// Every blink effect object created by `AddDoraEffect`; `RemoveDoraEffect` destroys each one
	/// and empties the list.
	/// </summary>
	List<GameObject> mEffDora		= new List<GameObject>();
	/// <summary>
	/// Keyed by the first uradora index a tile matches; holds blink renderers kept hidden until
	/// `StartGui` reveals that uradora.
	/// </summary>
	Dictionary<int, List<MeshRenderer>> mEffUraDora	= new Dictionary<int, List<MeshRenderer>>();
	/// <summary>
	/// Keyed by every uradora index a tile matches; holds effect positions where
	/// `ShowUraDoraEffect` plays the new-dora effect for that index.
	/// </summary>
	Dictionary<int, List<Vector3>> mEffNewUraDora	= new Dictionary<int, List<Vector3>>();

	/// <summary>
	/// The highest-fan non-dora yaku chosen in `on_open`; `PostYakuSNS` picks its image from it,
	/// and `StartGui` shows a dialog when its fan is 13 or more.
	/// </summary>
	CYaku.yaku_jp_fan_s m_snsHighest_yaku = new CYaku.yaku_jp_fan_s();
	/// <summary>
	/// Localized yaku names joined by ", " with a closing phrase appended, built in `on_open` for
	/// SNS posts and the yakuman dialog.
	/// </summary>
	string m_snsYakuString;

	/// <summary>
	/// Both handles are created in `StartGui` and removed in `ClearUi`; the rank image lives in the
	/// scene HUD's id UI, not in the result prefab, so `UnloadUi` alone does not remove it.
	/// </summary>
	GUIQuadObj winnerRank = null;
	GameObject winnerName = null;

	public void SetSceneHud(CSceneHud _scenehud)
	{
		sceneHud = _scenehud;
	}

	void Start () {
		
	}

	/// <summary>
	/// Plays the whole result sequence from `setDummy` data instead of a `CGame`; `sceneHud` must
	/// already be set.
	/// </summary>
	void Test()
	{
		resultInfo.setDummy();

		bView = true;
		LoadUi();
		StartCoroutine(StartGui());
	}

	/// <summary>
	/// Instantiates the result prefab under this object and binds its four image sets; `on_open`
	/// calls it before any `resultInfo` data is written.
	/// </summary>
	private void LoadUi()
	{
		GameObject objUi;
		// The name "uiResults" given below is what `UnloadUi` searches for, so the two must stay
		// equal.
		objUi = (GameObject)Object.Instantiate(sceneHud.m_refResultUi);
		objUi.transform.parent = gameObject.transform;
		objUi.transform.localPosition = Vector3.zero;
		objUi.name = "uiResults";
		GUIManager refGUIManager = (GUIManager)gameObject.GetComponent( typeof(GUIManager) );
		// Children get this object's `GUIManager` through `InitQuadMgr` before any image set is
		// configured; receivers are optional, so children without the handler are skipped
		// silently.
		objUi.BroadcastMessage( "InitQuadMgr", refGUIManager, SendMessageOptions.DontRequireReceiver );

		GameObject objBase;

		// Image Setting : Bg
		objBase = CUtil.FindChild(objUi, "resultBg");
		// `reserveGroup` sizes each set from its `COUNT_` enum member, so the group indexes
		// `StartGui` passes, such as `BG_YAKU` = 1 or `BG_FINAL` = 3, must stay below that count.
		mUiBg = (CUiBase)objBase.GetComponent( typeof(CUiBase) );

		mUiBg.reserveGroup((int)GROUP_BG.COUNT_BG); 
		mUiBg.SetLayer( GUIManager.Layers.GUILayer2 );
		mUiBg.setPackImage( "UiImage/common/UiGame/UiResult/", "result_bg", "result_bgXml" );

		// Image Setting : Tile
		objBase = CUtil.FindChild(objUi, "resultTile");
		mUiTile = (CUiBase)objBase.GetComponent( typeof(CUiBase) );

		mUiTile.reserveGroup((int)GROUP_TILE.COUNT_TILE); 
		mUiTile.SetLayer( GUIManager.Layers.GUILayer1 );
		mUiTile.setPackImage( "UiImage/common/UiGame/UiResult/", "result_tile", "result_tileXml" );

		// Image Setting : Base
		string directory = "UiImage/" + sceneHud.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiGame/UiResult/"; 
		// Base and yaku atlases come from a folder named after the current language, while the
		// background and tile atlases come from the common folder.
		objBase = CUtil.FindChild(objUi, "resultBase");
		mUiBase = (CUiBase)objBase.GetComponent( typeof(CUiBase) );

		mUiBase.reserveGroup((int)GROUP_BASE.COUNT_BASE); 
		mUiBase.SetLayer( GUIManager.Layers.GUILayer1 );
		mUiBase.setPackImage( directory, "result_guk", "result_gukXml" );

		// Image Setting : Yaku
		objBase = CUtil.FindChild(objUi, "resultYaku");
		mUiYaku = (CUiBase)objBase.GetComponent( typeof(CUiBase) );

		// No groups are reserved here; `StartGui` adds yaku images with coordinates only.
		mUiYaku.SetLayer( GUIManager.Layers.GUILayer1 );
		mUiYaku.setPackImage( directory, "result_yaku", "result_yakuXml" );
	}

	/// <summary>
	/// Tears down everything a result showed: 2D effects, the winner name text, the rank image,
	/// dora blink objects and the prefab itself, then clears `bView`. `StartGui` calls it at the
	/// end except in tutorial lecture mode.
	/// </summary>
	public void ClearUi() 
	{
		C2DEffectManager.Instance.clearEffects();
		// `winnerName` is nulled after removal, so calling this a second time does not remove the
		// text again.
		if( null != winnerName ) {
			sceneHud.removeText(winnerName);
			winnerName = null;
		}
		if (null != winnerRank) {
			sceneHud.GetUiId().removeUi(winnerRank);
		}

		RemoveDoraEffect();
		UnloadUi();
		bView = false;
	}

	/// <summary>
	/// Does nothing when no "uiResults" child exists, for example on a second call after the first
	/// destroyed it.
	/// </summary>
	public void UnloadUi()
	{
		GameObject objUi = CUtil.FindChild(gameObject, "uiResults");
		if( objUi != null )
		{
			// Children get `ReleaseUiBase` before the object is destroyed, then unused assets are
			// unloaded so the atlas textures loaded in `LoadUi` can be freed.
			objUi.BroadcastMessage( "ReleaseUiBase", null);

			Destroy (objUi);
			Resources.UnloadUnusedAssets();
			CUtil.Log("CUiResult::UnloadUi() => Release Ui Memory");
		}
	}

	/// <summary>
	/// Callers poll this to learn when the result sequence has finished; it is true before any
	/// opening as well.
	/// </summary>
	public bool animation_done()
	{
		if (bView == false) return true;
		return false;
	}

	// Global open result page
	public void on_open(CGame client)
	{
		// A null client returns before any UI is loaded or `bView` changes.
		if (client == null) return;

		LoadUi();

		bView = true;

		// The UI is loaded before the reset, but `StartGui` only reads `resultInfo` after its
		// first 1.3 s wait, by which time this method has filled it.
		resultInfo.clean_up();

		// With several winners in one turn, `GetPlayerWinnerTurn` gives the index of the winner
		// shown now; earlier winners are checked only for riichi below.
		CGame.mj_winner_s win = client.GetPlayerWinner(client.GetPlayerWinnerTurn());
		resultInfo.m_winner_index = win.m_player_index;

		CPlayer pPlayer = client.get_player(win.m_player_index);
		if (pPlayer == null) return;
		resultInfo.riichi = win.m_riichi;
		
		// first_riichi is cleared when an earlier winner of this turn already declared riichi
		resultInfo.first_riichi = win.m_riichi;
		// Example: for winner index 2 the loop looks at winners 0 and 1; if winner 1 had riichi,
		// `first_riichi` becomes false and `StartGui` skips the tile-by-tile uradora reveal.
		for (sbyte i = 0; i < client.GetPlayerWinnerTurn(); i++)
		{
			CGame.mj_winner_s curWin = client.GetPlayerWinner(i);
			
			if (curWin.m_riichi)
			{
				resultInfo.first_riichi = false;
				break;
			}
		}

		CUiInfo.game_status_s status = client.GetGameStatus();

		// `allast` is set only in two cases: a quarter game with `guk` % 4 == 3 and `jan` 0, or a
		// half game with `guk` % 4 == 3 and `jan` 1. Example: quarter game, `guk` 7, `jan` 0 gives
		// 7 % 4 = 3, so `allast` is true; other game types never set it.
		resultInfo.allast = false;

		switch(client.get_game_type())
		{
		case GlobalDefines.MJ_GAME_TYPE.MJGT_QUARTER: if (client.get_guk() % 4 == 3 && client.get_jan() == 0) resultInfo.allast = true; break;
		case GlobalDefines.MJ_GAME_TYPE.MJGT_HALF: if (client.get_guk() % 4 == 3 && client.get_jan() == 1 ) resultInfo.allast = true; break;
		}

		CUtil.Log("CUiResult::on_open => 1.Calc Alllast : " + resultInfo.allast + ", 2. Get Alllast : " + client.get_last_guk());

		// For `allast` the title is a single image, so `jan`, `guk` and `repeat` stay 0. Otherwise
		// `guk` is shown 1-based: a `guk_count` of 5 becomes (5 % 4) + 1 = 2.
		if (resultInfo.allast == false)
		{
			resultInfo.jan = status.jan_count;
			resultInfo.guk = (status.guk_count % 4) + 1;
			resultInfo.repeat = status.repeat;
		}
		
		// Merge base-tile and melded-tile for calculating Tiles width
		for (int i = 0; i < win.m_hand_tile_count; i++)
		{
			// Tiles are read in the order hand, then each meld, then the draw tile, and
			// `AddDoraInfo` queues one entry per tile in that order. `StartGui` draws and dequeues
			// in the same order, so reordering one side pairs blink effects with the wrong tiles.
			GlobalDefines.MJ_TILE_TYPE type = (GlobalDefines.MJ_TILE_TYPE)win.m_hand_tiles[i].type;

			UI_PAE uiPae = getUiPae(type, true);
			resultInfo.add_tile(uiPae, CResultInfo.Tile_Place.TILE_HAND);

			AddDoraInfo(type, win.m_riichi);
		}
		for (int i = 0; i < win.m_meld_count; i++)
		{
			// A new meld list must exist before its tiles are added, because `add_tile` with
			// `TILE_MELD` appends to the last meld and drops the tile when there is none.
			resultInfo.new_meld();

			for (int j = 0; j < win.m_melds[i].tile_count; j++)
			{
				GlobalDefines.MJ_TILE_TYPE type = (GlobalDefines.MJ_TILE_TYPE)win.m_melds[i].tiles[j];

				UI_PAE uiPae = getUiPae(type, true);
				resultInfo.add_tile(uiPae, CResultInfo.Tile_Place.TILE_MELD);

				AddDoraInfo(type, win.m_riichi);
			}
		}

		// A tile type that `getUiPae` does not map ends up as `HAND_BACK_YELLOW`, and `StartGui`
		// then skips drawing a draw tile.
		UI_PAE uiPae2 = getUiPae((GlobalDefines.MJ_TILE_TYPE)win.m_draw_tile.type, true);
		resultInfo.add_tile(uiPae2, CResultInfo.Tile_Place.TILE_DRAW);
		AddDoraInfo((GlobalDefines.MJ_TILE_TYPE)win.m_draw_tile.type, win.m_riichi);

		// Must run after all hand and meld tiles are added and before `StartGui` reads
		// `widthRate`; the draw tile is not counted.
		resultInfo.CalcTilesWidth();

		// DORA
		for (int i = 0; i < 5; i++)
		{
			// Exactly five dora entries are always stored. Positions beyond the server's dora list
			// keep `MJTT_UNKNOWN`, which `getUiPae` turns into the face-down `DORA_BACK_YELLOW`,
			// so `StartGui` can index `dora_tile[0..4]` without a bounds check.
			GlobalDefines.MJ_TILE_TYPE type = GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;

			List<short> dora_cont = client.get_dora_cont();
			if (i < dora_cont.Count)
			{
				type = client.GetTile(dora_cont[i]).TileType;
			}

			UI_PAE uiPae = getUiPae(type, false);
			resultInfo.add_tile(uiPae, CResultInfo.Tile_Place.TILE_DORA);
		}

		for (int i = 0; i < 5; i++)
		{
			GlobalDefines.MJ_TILE_TYPE type = GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;

			ArrayList uradora_tile = client.get_uradora_cont();
			if (i < uradora_tile.Count)
			{
				// The uradora list is an untyped `ArrayList`; the unboxing cast works only if its
				// items are boxed `short` values.
				short uradora = (short)uradora_tile[i];
				type = client.GetTile(uradora).TileType;
			}

			UI_PAE uiPae = getUiPae(type, false);
			resultInfo.add_tile(uiPae, CResultInfo.Tile_Place.TILE_URADORA);
		}
		
		List<CYaku.yaku_jp_fan_s> yaku_cont = new List<CYaku.yaku_jp_fan_s>();
		for (int i = 0; i < win.m_yaku_count; i++)
		{
			yaku_cont.Add(win.m_yakus[i]);
		}

		int index1 = -1;
		int index2 = -1;

		// When the list holds both `MJYT_JP_YAKUHAI_JAN_TON` and `MJYT_JP_YAKUHAI_TON`, the first
		// entry is overwritten by one 2-fan `MJRYT_JP_YAKUHAI_JN_TON` entry and the second is
		// removed. The south pair below is merged the same way, so each pair shows as one line.
		index1 = CYakuUtilities.find_yaku_c(yaku_cont, CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_TON);
		index2 = CYakuUtilities.find_yaku_c(yaku_cont, CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_TON);
		if (index1 != -1 && index2 != -1)
		{
			CYaku.yaku_jp_fan_s pSwap = new CYaku.yaku_jp_fan_s(0);
			pSwap.yaku_type = (byte)CYaku.MJ_RESULT_YAKU_TYPE.MJRYT_JP_YAKUHAI_JN_TON;
			pSwap.fan = 2;
			yaku_cont[index1] = pSwap;
			yaku_cont.RemoveAt(index2);
		}

		index1 = CYakuUtilities.find_yaku_c(yaku_cont, CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_NAN);
		index2 = CYakuUtilities.find_yaku_c(yaku_cont, CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_NAN);
		if (index1 != -1 && index2 != -1)
		{
			CYaku.yaku_jp_fan_s pSwap = new CYaku.yaku_jp_fan_s(0);
			pSwap.yaku_type = (byte)CYaku.MJ_RESULT_YAKU_TYPE.MJRYT_JP_YAKUHAI_JN_NAN;
			pSwap.fan = 2;
			yaku_cont[index1] = pSwap;
			yaku_cont.RemoveAt(index2);
		}

		// `m_yakus` has 12 slots, so more than 12 yaku after merging would overflow the array.
		int i2 = 0;
		foreach (CYaku.yaku_jp_fan_s val in yaku_cont)
		{
			resultInfo.m_yakus[i2].set_yaku((CYaku.MJ_YAKU_TYPE)(val.yaku_type));
			resultInfo.m_yakus[i2].fan = val.fan;
			i2++;
		}
		
		// Fan, Point
		resultInfo.viewFan = true;
		// A single yaku of 13+ fan shows neither fan nor fu. With 5+ fan only fan is kept; below 5
		// both are kept. Values left at 0 by `clean_up` make `StartGui` leave out that part of the
		// fu/fan line.
		if (win.m_yaku_count == 1 && win.m_fan >= 13) {
			resultInfo.viewFan = false;
		}
		else if (win.m_fan >= 5) {
			resultInfo.fan = win.m_fan;
		}
		else {
			resultInfo.fan = win.m_fan;
			resultInfo.point = win.m_point;
		}
		
		// Score(base)
		int base_score = (win.m_grade_alone > 0) ? win.m_grade_alone : (win.m_grade_leader > 0) ? win.m_grade_leader + (win.m_grade_member * 2) : (win.m_grade_member * 3);
		// `base_score` uses `m_grade_alone` when it is above 0, otherwise the leader amount plus
		// twice the member amount, otherwise three times the member amount. Example: leader 2000
		// and member 1000 give 4000; member 1000 alone gives 3000.
		resultInfo.score		= base_score;

		// Score(1000 base)
		resultInfo.score1000_bar	= win.m_score1000;
		// Each 1000-point bar is worth 1000, so 2 bars give 2000.
		resultInfo.score1000		= win.m_score1000 * 1000;

		// Score(100 base)
		resultInfo.score100_bar		= win.m_score100;
		// The 100-type bar count is multiplied by 300, so 2 bars give 600 while `score100_bar`
		// keeps 2 for display.
		resultInfo.score100			= win.m_score100 * 300;

		// Example: base 4000, two 1000 bars and two 100 bars give 4000 + 2000 + 600 = 6600.
		resultInfo.score_total = base_score + resultInfo.score1000 + resultInfo.score100;

		// The result type is stored minus 1 so `StartGui` can add it to `TE_RESULT_AGARI_REMAIN`;
		// a type whose value is 1 therefore selects that first effect, and the two enums must keep
		// matching order.
		CYaku.MJ_YAKU_GAME_RESULT_TYPE game_result_type = CYakuUtilities.calc_game_result_type(win.m_fan, win.m_point);
		int result_type = (int)game_result_type - 1;
		resultInfo.yaku_effect = result_type;
		
		// The coroutine's first step is a 1.3 s wait, so the SNS fields set below are ready before
		// it reads them at the end.
		StartCoroutine(StartGui());

		// SNS
		if (sceneHud.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING &&
			win.m_player_index == client.GetMyIndex() && yaku_cont.Count > 0 &&
			sceneHud.m_scpGlobal.LastLoginAccoutType != CPacket.eAccountType.eAT_DEVICE) 
		{
			// The SNS button and text are prepared only in matchmaking, when the local player is
			// the winner, at least one yaku exists and the login account type is not device.
			sceneHud.GetUiGame().ShowSNSButton(true);
			
			// The first yaku seeds the search; a dora seed gets fan 0 so any real yaku replaces
			// it. Later entries replace the current one when their fan is equal or higher, so ties
			// go to the later yaku. Example: DORA 3, RIICHI 1, PINFU 1 ends on PINFU.
			m_snsHighest_yaku = yaku_cont[0];
			if (m_snsHighest_yaku.yaku_type == (byte)CYaku.MJ_YAKU_TYPE.MJYT_JP_DORA)
				m_snsHighest_yaku.fan = 0;
			
			m_snsYakuString = string.Empty;

			for( int i = 0; i < yaku_cont.Count; i++ )
			{
				if (i != 0) m_snsYakuString += ", ";
				
				m_snsYakuString += GetSNSYakuString((CYaku.MJ_YAKU_TYPE)yaku_cont[i].yaku_type, yaku_cont[i].fan);

				if( yaku_cont[i].yaku_type == (byte)CYaku.MJ_YAKU_TYPE.MJYT_JP_DORA )
					continue;

				if( m_snsHighest_yaku.fan > yaku_cont[i].fan )
					continue;
				
				m_snsHighest_yaku = yaku_cont[i];
			}
			// The closing phrase is appended straight after the last name, with no separator.
			m_snsYakuString += CStringTable.GetString("ST_SNS_YAKU_WIN");
		}
	}

	/// <summary>
	/// Builds a string-table key by swapping "MJYT_JP" for "ST_YAKU" in the enum name, e.g.
	/// `MJYT_JP_PINFU` becomes `ST_YAKU_PINFU`; dora also gets a space and its count, like " 3". A
	/// name without "MJYT_JP", including an undefined value that prints as a number, gives an empty
	/// string.
	/// </summary>
	string GetSNSYakuString(CYaku.MJ_YAKU_TYPE type, int fan)
	{
		string key = type.ToString();
		if( key.Contains("MJYT_JP") == false )
			return string.Empty;

		return CStringTable.GetString(key.Replace("MJYT_JP", "ST_YAKU")) + (type == CYaku.MJ_YAKU_TYPE.MJYT_JP_DORA ? " " + fan : string.Empty);
	}

	/// <summary>
	/// Facebook receives the image name directly. For other targets the image is saved as
	/// "upload.jpg" in the document folder and that file name is posted instead.
	/// </summary>
	public void PostYakuSNS(bool bFacebook)
	{
		string image = GlobalDefines.GetYakuImageNameSNS( m_snsHighest_yaku.yaku_type, bFacebook );
		
		if (bFacebook == false) {
			string filename = CUtil.GetDocumentPath() + "upload.jpg";
			CUtil.SaveImageFile(image, filename);
			image = "upload.jpg";
		}
		PlugInManager.PostSNSMessage( bFacebook, image, m_snsYakuString, string.Empty );
	}

	/// <summary>
	/// Draws the result in timed stages from the filled `resultInfo`; the waits set the pacing,
	/// while `aniAppear` fades run as separate coroutines in parallel with the following steps.
	/// </summary>
	IEnumerator StartGui () 
	{
		GUIQuadObj qObj = null;
		CQuadGroup qGroup = null;

		yield return new WaitForSeconds (1.3f);

		// Winner
		sbyte winner_pos = sceneHud.m_scpGame.player_index_in_bound((sbyte)(resultInfo.m_winner_index - sceneHud.m_scpGame.GetMyIndex()));

		// Winner-stamp
		qObj = mUiBase.addUi((int)UI_GUK.RESULT_ICON_ARROW, -1);
		// `winner_pos` is the winner's seat relative to the local player. Values 0 to 3 place and
		// rotate the arrow at one screen edge; the side cases shift by half of `UiWideGab` so the
		// arrow stays at the edge on wide screens. Any other value leaves the arrow unpositioned.
		switch (winner_pos)
		{
		case 0: 
			mUiBase.setPos(null, 495f, 636f); 
			mUiBase.setRotate(null, new Vector3(0, 0, 180)); 
			break;
		case 1: 
			mUiBase.setPos(null, 956f + CUtil.UiWideGab()/2f, 305f); 
			mUiBase.setRotate(null, new Vector3(0,0,-90)); 
			break;
		case 2: 
			mUiBase.setPos(null, 466f, 4f); 
			break;
		case 3: 
			mUiBase.setPos(null, 4f - CUtil.UiWideGab()/2f, 334f); 
			mUiBase.setRotate(null, new Vector3(0,0,90)); 
			break;
		}

		CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_RESULT);

		// Title
		int iLeftX = 0;
		// Title pieces are laid out left to right from x 0: each image's width, or the x returned
		// by `addNumber`, gives the next start. `alignUi` then centers group 0 on x 480, so the
		// starting x is only provisional.
		if (resultInfo.allast == false)
		{
			iLeftX = 0;
			qObj = mUiBase.addUi(resultInfo.jan == 0 ? (int)UI_GUK.RESULT_TITLE_EAST : (int)UI_GUK.RESULT_TITLE_SOUTH, 0, iLeftX, 30);
			iLeftX += qObj.Width;

			qGroup = mUiBase.readyNumber((int)UI_GUK.RESULT_TITLE_NUMBER_00, 0);
			iLeftX = qGroup.addNumber(resultInfo.guk, new Vector2(iLeftX, 30), 0, CQuadGroup.ALIGN.LEFT);

			qObj = mUiBase.addUi((int)UI_GUK.RESULT_TITLE_GAME, 0, iLeftX, 30);
			iLeftX += qObj.Width;

			if(resultInfo.repeat > 0)
			{
				iLeftX = qGroup.addNumber(resultInfo.repeat, new Vector2(iLeftX, 30), 0, CQuadGroup.ALIGN.LEFT);
				
				qObj = mUiBase.addUi((int)UI_GUK.RESULT_TITLE_GROUND, 0, iLeftX, 30);
				iLeftX += qObj.Width;
			}
			
			mUiBase.addUi((int)UI_GUK.RESULT_TITLE_RESULT, 0, iLeftX, 30);

			qGroup.alignUi (new Vector2 ( 480, 30 ) , CQuadGroup.ALIGN.CENTER );
		}
		else
		{
			// The single `allast` title is centered directly in the 960-wide layout: a 300-wide
			// image starts at (960 - 300) / 2 = 330.
			int iWidth = mUiBase.getWidth((int)UI_GUK.RESULT_TITLE_ORASSU);
			mUiBase.addUi((int)UI_GUK.RESULT_TITLE_ORASSU, 0, (960f - iWidth) / 2f, 30f);
		}

		StartCoroutine (mUiBase.getGroup(0).aniAppear(0.4f));

		yield return new WaitForSeconds (0.6f);

		// Base-tile
		AddUiBg ( 93, 118, 0 );
		// `AddUiBg` placed the tile band background (top 93, height 118) in `BG_TILE` group 0,
		// which fades in here.
		StartCoroutine (mUiBg.getGroup(0).aniAppear(0.3f));

		yield return new WaitForSeconds (0.4f);

		// Winner-Title
		mUiBase.addUi( (int)UI_GUK.RESULT_WINNER, 1, 89, 99);

		// Winner info
		CPlayer pWinner = sceneHud.m_scpGame.get_player(resultInfo.m_winner_index);
		// The rank image goes into the HUD's id UI rather than this prefab, which is why `ClearUi`
		// removes it separately.
		CUiBase uiId = sceneHud.GetUiId();

		if (pWinner != null)
		{
			// Grade_Rank
			winnerRank = uiId.addUi((int)CGlobal.GET_GRADE_UI_ID((GlobalDefines.UserLevelType)pWinner.get_grade()), -1, 180, 99);

			// Name
			string strWind = string.Empty;
			// Any wind outside the four cases leaves the suffix empty, and only the name is shown.
			switch (pWinner.get_wind())
			{
			case GlobalDefines.MJ_WIND.MJW_TON: strWind = CStringTable.GetString("ST_GAME_RESULT_EAST"); break;
			case GlobalDefines.MJ_WIND.MJW_NAN: strWind = CStringTable.GetString("ST_GAME_RESULT_SOUTH"); break;
			case GlobalDefines.MJ_WIND.MJW_SHA: strWind = CStringTable.GetString("ST_GAME_RESULT_WEST"); break;
			case GlobalDefines.MJ_WIND.MJW_PEI: strWind = CStringTable.GetString("ST_GAME_RESULT_NORTH"); break;
			}
	
			winnerName = sceneHud.AddText( gameObject, pWinner.strName + strWind, new Vector2(249, 102), TextAnchor.UpperLeft );
		}

		// Dora-Title
		mUiBase.addUi( (int)UI_GUK.RESULT_TEXT_DORA, 1, 774, 99);

		// Tiles
		float fTileX = 89;
		// Tiles are 47x64 scaled by `widthRate`, and `fOffY` keeps a shrunken row vertically
		// centered. Example: a rate of 0.9 gives 64 × 0.1 / 2 = 3.2 px down.
		float fTileSize = 47 * resultInfo.widthRate;
		float fOffY = 0;
		if (resultInfo.widthRate != 1)
		{
			fOffY = 64 * (1.0f - resultInfo.widthRate) / 2.0f;
		}

		// Each meld is drawn after a 5 px gap, so the start moves left by 5 px per meld; two melds
		// start the row at 79 instead of 89.
		fTileX -= resultInfo.meld_tile.Count * 5;
		foreach (UI_PAE tile in resultInfo.hand_tile)
		{
			qObj = mUiTile.addUi((int)tile, 0);
			mUiTile.setSize(qObj, new Vector2(fTileSize, 64 * resultInfo.widthRate), new Vector2(fTileX, 132f + fOffY));
			fTileX += fTileSize;

			// `getDoraType` dequeues the next entry queued in `on_open`; it returns null when the
			// queue is empty, and `AddDoraEffect` ignores null.
			AddDoraEffect(qObj.Location, resultInfo.getDoraType());
		}

		foreach (List<UI_PAE> meld in resultInfo.meld_tile)
		{
			fTileX += 5;
			foreach (UI_PAE tile in meld)
			{
				qObj = mUiTile.addUi((int)tile, 0);
				mUiTile.setSize(qObj, new Vector2(fTileSize, 64 * resultInfo.widthRate), new Vector2(fTileX, 132f + fOffY));
				fTileX += fTileSize;

				AddDoraEffect(qObj.Location, resultInfo.getDoraType());
			}
		}

		// `HAND_BACK_YELLOW` here means no draw tile was set, and its queued dora entry is then
		// never dequeued. A drawn tile sits 15 × `widthRate` px right of the last tile.
		if (resultInfo.draw_tile != UI_PAE.HAND_BACK_YELLOW)
		{
			qObj = mUiTile.addUi((int)resultInfo.draw_tile, 0);
			mUiTile.setSize(qObj, new Vector2(fTileSize, 64 * resultInfo.widthRate), new Vector2(fTileX + 15 * resultInfo.widthRate, 132f + fOffY));

			AddDoraEffect(qObj.Location, resultInfo.getDoraType());
		}

		// UI-Tile : Dora, Uradora
		int idx_dora = 0;
		{
			// All five dora slots are drawn, with face-down backs for unrevealed ones. For a
			// first-riichi winner a back is also placed below each slot in the uradora group, to
			// be covered tile by tile below.
			int doraX = 774;
			while (idx_dora < 5)
			{
				mUiTile.addUi( (int)resultInfo.dora_tile[idx_dora], (int)GROUP_TILE.TILE_DORA, doraX, 132);
				if (resultInfo.first_riichi)
				mUiTile.addUi( (int)UI_PAE.DORA_BACK_YELLOW, (int)GROUP_TILE.TILE_URADORA, doraX, 165);

				doraX += mUiTile.getWidth((int)GROUP_TILE.TILE_DORA);

				++idx_dora;
			}
		}

		StartCoroutine (mUiTile.getGroup((int)GROUP_TILE.TILE_HAND).aniAppear(0.3f));
		StartCoroutine (mUiTile.getGroup((int)GROUP_TILE.TILE_DORA).aniAppear(0.3f));

		if (resultInfo.first_riichi)
		{
			// For a first-riichi winner the row of backs fades in first, with a 0.6 s pause before
			// the reveal starts.
			StartCoroutine (mUiTile.getGroup((int)GROUP_TILE.TILE_URADORA).aniAppear(0.3f));

			yield return new WaitForSeconds(0.6f);
		}

		if (resultInfo.riichi)
		{

			// UI-Tile : URA-DORA
			{
				// Uradora sprites are laid over the backs at y 165. For a first-riichi winner each
				// face-up one plays a sound and effect, waits 0.33 s, lights the blink effects of
				// matching tiles, then waits again; face-down slots pass without delay.
				int doraX = 774;
				int index = 0;
				while (index < 5)
				{
					mUiTile.addUi( (int)resultInfo.uradora_tile[index], (int)GROUP_TILE.TILE_URADORA, doraX, 165);

					if (resultInfo.first_riichi && resultInfo.uradora_tile[index] != UI_PAE.DORA_BACK_YELLOW)
					{
						CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_URADORA);

						// The screen x and y are turned into effect coordinates by negating x
						// around 480 and moving the height to z; the tile size terms center the
						// effect on the slot.
						C2DEffectManager.Instance.playEffect(
							C2DEffectManager.EFFECT.TE_GUKRESULT_URADORA, 
							new Vector3(-doraX + 480f - mUiTile.getWidth((int)GROUP_TILE.TILE_HAND) / 2, 0, -155f + mUiTile.getHeight((int)GROUP_TILE.TILE_HAND) / 2));

						yield return new WaitForSeconds(0.33f);

						// check new dora effect
						if (mEffUraDora.ContainsKey(index) || mEffNewUraDora.ContainsKey(index)) {
							// Only tiles whose uradora match is this slot index light up now;
							// tiles matching a later slot wait for that slot.
							CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_NEWDORA);
							ShowUraDoraEffect(index);
						}
						yield return new WaitForSeconds(0.33f);
					}

					doraX += mUiTile.getWidth((int)GROUP_TILE.TILE_DORA);

					++index;
				}
			}

			// Without `first_riichi` there is no tile-by-tile reveal, only one sound for the whole
			// row.
			if( !resultInfo.first_riichi )
				CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_URADORA);

		}

		// Without first riichi the uradora group appears in one fade; it contains only the
		// overlaid sprites when `riichi` is true and is empty otherwise.
		if (!resultInfo.first_riichi)
		StartCoroutine (mUiTile.getGroup((int)GROUP_TILE.TILE_URADORA).aniAppear(0.3f));

		yield return new WaitForSeconds (0.4f);

		// YAKU
		AddUiBg (228, 236, 1);
		// `AddUiBg` added the yaku band (top 228, height 236) to `BG_YAKU` group 1.
		StartCoroutine (mUiBg.getGroup((int)GROUP_BG.BG_YAKU).aniAppear(0.3f));

		yield return new WaitForSeconds (0.4f);
		qGroup = mUiBase.readyNumber((int)UI_GUK.RESULT_GUK_YAKU_NUMBER_0, (int)GROUP_BASE.BASE_YAKU_PAN);

		int idx = 0;
		// All 12 slots are scanned and empty ones are skipped at once. Slots 0 to 5 fill the left
		// column at x 90 and slots 6 to 11 the right column at x 377, 32 px apart. Example: slot 7
		// is at x 377, y 251 + 32 = 283.
		while  ( idx < 12 )
		{
			UI_YAKU yaku_type = resultInfo.m_yakus[idx].yaku;
			if (yaku_type == UI_YAKU.RESULT_YAKU_NONE)
			{
				++idx;
				continue;
			}

			int yakuX		= ( idx < 6 ) ? 90 : 377;
			int yakuY		= ( idx < 6 ) ? 
				251 + 32 * idx : 
				251 + 32 * (idx - 6);
		

			// Effect positions use the same conversion as the uradora reveal: x mirrored around
			// 498, y moved by 307 into z.
			C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_GUKRESULT_YAKU_ARROW, new Vector3( -yakuX + 498, 0, yakuY - 307 ) );
			C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_GUKRESULT_YAKU_LINE, new Vector3( -yakuX + 498 - 125, 0, yakuY - 307 + 18) );
			CSoundManager.Instance.PlaySound( CSoundManager.SFX.EFF_YAKU01 );
			CSoundManager.Instance.PlaySound( CSoundManager.SFX.EFF_YAKU02 );
			// The returned voice duration plus 0.1 s is the pause before the next yaku, so each
			// name finishes before the next appears.
			float time = CSoundManager.Instance.PlayResultYaku(resultInfo.m_yakus[idx].type, resultInfo.m_yakus[idx].fan);

			mUiYaku.addUi( (int)yaku_type, yakuX, yakuY);
			mUiYaku.addUi( (int)UI_YAKU.RESULT_YAKU_UNDERLINE, yakuX, yakuY + 29 );

			// Fan 1 to 12 is drawn as a right-aligned number with a fan image, except a 5-fan
			// Nagashi entry, which shows the mangan image. 13 to 25 shows yakuman, 26 or more
			// double yakuman, and 0 or less shows nothing.
			int ifan = resultInfo.m_yakus[idx].fan;
			if (ifan > 0 && ifan < 13)
			{
				if (ifan == 5 && yaku_type == UI_YAKU.RESULT_YAKU_NAGASHI)
				{
					mUiBase.addUi( (int)UI_GUK.RESULT_GUK_YAKU_MANGAN, (int)GROUP_BASE.BASE_YAKU, yakuX + 160 , yakuY);
				}
				else
				{
					qGroup.addNumber (ifan, new Vector2(yakuX + 180, yakuY), 14, CQuadGroup.ALIGN.RIGHT );
					mUiBase.addUi( (int)UI_GUK.RESULT_SCORE_TOTAL_PAN, (int)GROUP_BASE.BASE_YAKU, yakuX + 185, yakuY +2 );
				}
			}
			else if (ifan >= 26)
			{
				mUiBase.addUi( (int)UI_GUK.RESULT_GUK_YAKU_DYAKUMAN, (int)GROUP_BASE.BASE_YAKU, 160 + yakuX, yakuY);
			}
			else if (ifan >= 13)
			{
				mUiBase.addUi( (int)UI_GUK.RESULT_GUK_YAKU_YAKUMAN, (int)GROUP_BASE.BASE_YAKU, 160 + yakuX, yakuY);
			}


			yield return new WaitForSeconds (time + 0.1f);
			++idx;
		}

		// SCORE
		mUiBg.addUi( (int)UI_BG.RESULT_SCOREBOX, (int)GROUP_BG.BG_SCORE, 632, 237);

		// The score box image was added to `BG_SCORE` with fixed coordinates just above.
		StartCoroutine (mUiBg.getGroup((int)GROUP_BG.BG_SCORE).aniAppear(0.2f));

		yield return new WaitForSeconds (0.3f);

		// The fu/fan line is measured before drawing so it can be centered on x 759: 14 px per
		// digit, plus 31 for the fu image and the fan image's width. Example: fu 30 and fan 3 give
		// 28 + 31 + 14 + fan width.
		int scoreWidth = 0;
		int numWidth = 14;

		// Point
		char[] data;
		if (resultInfo.point > 0)
		{
			data = resultInfo.point.ToString().ToCharArray();
			scoreWidth += data.Length * numWidth;
			scoreWidth += 31;
		}

		// Fan
		if (resultInfo.fan > 0)
		{
			data = resultInfo.fan.ToString().ToCharArray();
			scoreWidth += (data.Length) * numWidth;
			scoreWidth += mUiBase.getWidth((int)UI_GUK.RESULT_SCORE_TOTAL_PAN);
		}

		// Left edge of the centered line; parts whose value is 0 were left out of the width and
		// are not drawn.
		iLeftX = 759 - scoreWidth / 2;
		qGroup = mUiBase.readyNumber((int)UI_GUK.RESULT_SCORE_TOTAL_NUMBER_00, (int)GROUP_BASE.BASE_SCORE_PAN_BU);

		if (resultInfo.point > 0 )
		{
			iLeftX = qGroup.addNumber (resultInfo.point, new Vector2(iLeftX, 248), numWidth, CQuadGroup.ALIGN.LEFT );
			mUiBase.addUi( (int)UI_GUK.RESULT_SCORE_TOTAL_PU, iLeftX, 248 );
			iLeftX += 31;
		}

		if (resultInfo.fan > 0)
		{
			iLeftX = qGroup.addNumber (resultInfo.fan, new Vector2(iLeftX, 248), numWidth, CQuadGroup.ALIGN.LEFT );
			mUiBase.addUi( (int)UI_GUK.RESULT_SCORE_TOTAL_PAN, iLeftX, 248 );
		}

		CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_POINT);
		yield return new WaitForSeconds (0.2f);


		scoreWidth = mUiBase.getWidth((int)UI_GUK.RESULT_SCORE_FINAL_NUMBER_POINT);
		qGroup = mUiBase.readyNumber((int)UI_GUK.RESULT_SCORE_FINAL_NUMBER_00, (int)GROUP_BASE.BASE_SCORE_SCORE );
		// The base score is centered, then the point image is placed where the number ends.
		iLeftX = qGroup.setNumber (resultInfo.score, new Vector2(759 - scoreWidth/2, 285), 30, CQuadGroup.ALIGN.CENTER );
		mUiBase.addUi( (int)UI_GUK.RESULT_SCORE_FINAL_NUMBER_POINT, iLeftX, 285 );

		CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_POINT);
		yield return new WaitForSeconds (0.2f);

		// Both bar rows share one digit group: icon, "x", bar count, separator, then the bar
		// points and a point image at the x where the number ends.
		qGroup = mUiBase.readyNumber((int)UI_GUK.RESULT_RICHIBONG_NUMBER_00, (int)GROUP_BASE.BASE_SCORE_BAR);

		// 1000 SCORE
		mUiBase.addUi( (int)UI_GUK.RESULT_RICHIBONG_ICON_RICHIBONG, 664, 356); 
		mUiBase.addUi( (int)UI_GUK.RESULT_RICHIBONG_X, 711, 356);
		qGroup.addNumber (resultInfo.score1000_bar, new Vector2( 730, 356), 10, CQuadGroup.ALIGN.LEFT);

		mUiBase.addUi( (int)UI_GUK.RESULT_RICHIBONG_SEMICOLON, 761, 356);
		iLeftX = qGroup.addNumber (resultInfo.score1000, new Vector2( 773, 356), 10, CQuadGroup.ALIGN.LEFT);
		mUiBase.addUi( (int)UI_GUK.RESULT_RICHIBONG_POINT, iLeftX, 356);

		// 100 SCORE

		mUiBase.addUi( (int)UI_GUK.RESULT_RICHIBONG_ICON_ZUMIBONG, 664, 382); 
		mUiBase.addUi( (int)UI_GUK.RESULT_RICHIBONG_X, 711, 382);
		qGroup.addNumber (resultInfo.score100_bar, new Vector2( 730, 382), 10, CQuadGroup.ALIGN.LEFT);

		mUiBase.addUi( (int)UI_GUK.RESULT_RICHIBONG_SEMICOLON, 761, 382);
		iLeftX = qGroup.addNumber (resultInfo.score100, new Vector2( 773, 382), 10, CQuadGroup.ALIGN.LEFT);
		mUiBase.addUi( (int)UI_GUK.RESULT_RICHIBONG_POINT, iLeftX, 382);

		CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_POINT);
		yield return new WaitForSeconds (0.2f);

		// FINAL SCORE
		data = resultInfo.score_total.ToString().ToCharArray();
		// The total line is centered on 759 from the label width, 14 px per digit and the point
		// image width. Example: total 6600 adds 4 × 14 = 56.
		scoreWidth = mUiBase.getWidth((int)UI_GUK.RESULT_SCORE_TOTAL) + data.Length * 14 + mUiBase.getWidth((int)UI_GUK.RESULT_SCORE_TOTAL_POINT);
		iLeftX = 759 - scoreWidth/2;
		mUiBase.addUi( (int)UI_GUK.RESULT_SCORE_TOTAL, iLeftX, 418 );

		iLeftX += mUiBase.getWidth((int)UI_GUK.RESULT_SCORE_TOTAL);
		qGroup = mUiBase.readyNumber((int)UI_GUK.RESULT_SCORE_TOTAL_NUMBER_00, (int)GROUP_BASE.BASE_SCORE_TOTAL );
		iLeftX = qGroup.addNumber (resultInfo.score_total, new Vector2(iLeftX, 418), 14, CQuadGroup.ALIGN.LEFT );
		mUiBase.addUi( (int)UI_GUK.RESULT_SCORE_TOTAL_POINT, iLeftX, 418 );

		CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_POINT);
		
		yield return new WaitForSeconds (0.5f);

		// RESULT GRADE EFFECT

		AddUiBg (476, 137, 3);

		// `yaku_effect`, computed in `on_open`, offsets from `TE_RESULT_AGARI_REMAIN`; the effect
		// plays at the center at 0.8 scale.
		C2DEffectManager.EFFECT effect = (C2DEffectManager.EFFECT)((int)C2DEffectManager.EFFECT.TE_RESULT_AGARI_REMAIN + resultInfo.yaku_effect);
		C2DEffectManager.Instance.playEffect( effect, Vector3.zero, new Vector3(0.8f, 0.8f, 0.8f) );

		CUtil.Log( " CUiResult::OnGUI => DrawBg yakuTex Start yaku : " + (CYaku.MJ_YAKU_GAME_RESULT_TYPE)(resultInfo.yaku_effect + 1));
		
		CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_POINTGRADE01);

		StartCoroutine (mUiBg.getGroup((int)GROUP_BG.BG_FINAL).aniAppear(0.3f));
		yield return new WaitForSeconds (1.2f);
		
		// A 13+ fan best yaku for the local matchmaking winner opens a dialog with the SNS text;
		// `m_snsHighest_yaku` keeps its value from the last time `on_open` set it.
		if ( sceneHud.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING &&
			sceneHud.m_scpGame.GetMyIndex() == resultInfo.m_winner_index &&
			m_snsHighest_yaku.fan >= 13 )
		{
			sceneHud.GetUiDialog().ShowDialog(m_snsYakuString, (CYaku.MJ_YAKU_TYPE)m_snsHighest_yaku.yaku_type);
		}
		yield return new WaitForSeconds (1.8f);
		
		// In tutorial lecture mode the screen stays up, yet `bView` still turns false, so
		// `animation_done` reports completion either way.
		if (sceneHud.m_scpGame.m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
			ClearUi();

		bView = false;
	}

	// FadeIn GUI
	IEnumerator AppearGui(float _time, List<CQuadGroup> _guiGroups)
	{
		// The group list is copied so later changes to the caller's list do not affect this fade.
		// Alpha rises as 1 - time / `_time` in 0.05 s steps and is then forced to 1. Example: for
		// 0.3 s, time 0.15 gives alpha 0.5.
		List<CQuadGroup> guiGroups = new List<CQuadGroup>();
		foreach (CQuadGroup qGroup in _guiGroups) {
			guiGroups.Add(qGroup);
		}

		for (float time = _time; time >= 0; time -= 0.05f) {
			foreach (CQuadGroup qGroup in guiGroups) {
				qGroup.setAlpha(1.0f - (time * 1.0f / _time));
			}

			yield return new WaitForSeconds(0.05f);
		}
		
		foreach (CQuadGroup qGroup in guiGroups) {
			qGroup.setAlpha(1.0f);
		}
	}

	void AddUiBg( int _top, int _height, int _group )
	{
		// The band spans the full screen width, starting half the wide-screen gap left of 0; the
		// `RectOffset` gives the skin a 205 px border on the left and right and 1 px on the top
		// and bottom.
		mUiBg.addUiSkin( (int)UI_BG.RESULT_BG_SKIN, _group,
		                new Rect( -CUtil.UiWideGab()/2f, _top, CUtil.UiWidth(), _height ),
		                new RectOffset( 205, 205, 1, 1 ) );
	}

	/// <summary>
	/// Builds the dora marks for one tile: `normalDora` from `is_dora_without_uradora`, plus each
	/// uradora index the tile matches when the winner declared riichi. Every call enqueues an
	/// entry, dora or not, so the queue stays aligned with the tiles.
	/// </summary>
	void AddDoraInfo(GlobalDefines.MJ_TILE_TYPE type, bool riichi)
	{
		CDoraInfo doraInfo = new CDoraInfo();

		if( sceneHud.m_scpGame.is_dora_without_uradora( type ) )
			doraInfo.normalDora = true;

		if( riichi )
		{
			for( int i = 0, e = sceneHud.m_scpGame.get_uradora_cont().Count; i < e; ++i )
			{
				if( sceneHud.m_scpGame.is_dora_only_uradora( type, i ) )
				{
					doraInfo.uraDora.Add( i );
				}
			}
		}

		resultInfo.addDoraInfo( doraInfo );
	}

	/// <summary>
	/// Creates a blink effect over a dora tile. `pos` is the tile's top-left in the 960x640 layout;
	/// adding `guiOffset` moves it to the tile center relative to the screen center. Example: rate
	/// 1 at (89,132) gives (-367.5,-156), placed at x 367.5, z -156.
	/// </summary>
	void AddDoraEffect(Vector2 pos, CDoraInfo doraInfo)
	{
		if( doraInfo == null )
			return;

		if( !doraInfo.normalDora && doraInfo.uraDora.Count == 0 )
			return;

		Vector2 guiOffset = new Vector2( -480 + 47 * resultInfo.widthRate / 2, -320 + 64 * resultInfo.widthRate / 2 );
		pos += guiOffset;
		
		GameObject preload = CResourceManager.Instance.Load( "3DEffect/prefabs/eatpae_brink_pae_low", "prefab" ) as GameObject;
		GameObject obj_dora = (GameObject)GameObject.Instantiate(preload);
		// x is negated and y becomes z, matching the coordinates used for the 2D effects; the
		// scale follows the tile shrink.
		obj_dora.transform.position = new Vector3(-pos.x, -150, pos.y);
		obj_dora.transform.localScale = new Vector3(22 * resultInfo.widthRate, 22 * resultInfo.widthRate, 22 * resultInfo.widthRate);

		GameObject h2DCenter = GameObject.Find( "2D Scene Center" );
		// The parent is attached after positioning, using `setParentKeepLocalPos`.
		CUtil.setParentKeepLocalPos( obj_dora, h2DCenter );

		mEffDora.Add( obj_dora );

		// riichi and have uradora
		if( resultInfo.first_riichi && doraInfo.uraDora.Count > 0 )
		{
			MeshRenderer meshRenderer = obj_dora.GetComponent( typeof(MeshRenderer) ) as MeshRenderer;
			if( meshRenderer != null ) {
				meshRenderer.enabled = false;
				if( !mEffUraDora.ContainsKey( doraInfo.uraDora[0] ) )
					mEffUraDora[doraInfo.uraDora[0]] = new List<MeshRenderer>();
				mEffUraDora[doraInfo.uraDora[0]].Add( meshRenderer );
			}

			foreach( int index in doraInfo.uraDora ) {
				if( !mEffNewUraDora.ContainsKey(  index ) )
					mEffNewUraDora[index] = new List<Vector3>();
				mEffNewUraDora[index].Add( new Vector3(-pos.x, 0, pos.y) );
			}
		}
	}

	/// <summary>
	/// Called by `StartGui` when uradora slot `index` is revealed: it turns on renderers registered
	/// under that index and plays the new-dora effect at each position stored for it.
	/// </summary>
	void ShowUraDoraEffect(int index)
	{
		// enable prev dora effect
		if( mEffUraDora.ContainsKey(index) ) {
			foreach( MeshRenderer meshRenderer in mEffUraDora[index] ) {
				meshRenderer.enabled = true;
			}
		}

		// show new dora effect
		if( mEffNewUraDora.ContainsKey(index) ) {
			foreach( Vector3 pos in mEffNewUraDora[index] ) {
				C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_GUKRESULT_NEW_DORA, pos );
			}
		}
	}

	/// <summary>
	/// Objects are destroyed before the collections are cleared, and all three collections are
	/// reset so the next opening starts empty.
	/// </summary>
	void RemoveDoraEffect()
	{
		foreach( GameObject obj in mEffDora ) {
			Destroy( obj );
		}

		mEffDora.Clear();
		mEffUraDora.Clear();
		mEffNewUraDora.Clear();
	}

	/// <summary>
	/// Maps a tile type to its sprite id; unmapped types, including `MJTT_UNKNOWN`, stay
	/// `DORA_BACK_YELLOW`. The offsets need character types valued 1 to 10, dots 11 to 20 and
	/// bamboo 21 to 30, in the same order as the sprite runs that hold the red five after 05.
	/// </summary>
	static UI_PAE getUiPae(GlobalDefines.MJ_TILE_TYPE _type, bool _hand)
	{
		UI_PAE uiPae = UI_PAE.DORA_BACK_YELLOW;

		switch (_type)
		{
		case GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS1:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS2:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS3:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS4:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS5:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_REDCRKS5:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS6:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS7:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS8:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS9:
			uiPae = (UI_PAE)((int)UI_PAE.DORA_MANSOOPAE_01 + ((int)_type - 1));
			break;
		case GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS1:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS2:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS3:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS4:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS5:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_REDBAMS5:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS6:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS7:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS8:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_BAMS9:
			uiPae = (UI_PAE)((int)UI_PAE.DORA_SAKSOOPAE_01 + ((int)_type - 21));
			break;
		case GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS1:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS2:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS3:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS4:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS5:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_REDDOTS5:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS6:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS7:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS8:
		case GlobalDefines.MJ_TILE_TYPE.MJTT_DOTS9:
			uiPae = (UI_PAE)((int)UI_PAE.DORA_TONGSOOPAE_01 + ((int)_type - 11));
			break;
		case GlobalDefines.MJ_TILE_TYPE.MJTT_TON:	uiPae = UI_PAE.DORA_POONGSOOPAE_EAST; break;
		case GlobalDefines.MJ_TILE_TYPE.MJTT_NAN:	uiPae = UI_PAE.DORA_POONGSOOPAE_SOUTH; break;
		case GlobalDefines.MJ_TILE_TYPE.MJTT_SHA:	uiPae = UI_PAE.DORA_POONGSOOPAE_WEST; break;
		case GlobalDefines.MJ_TILE_TYPE.MJTT_PEI:	uiPae = UI_PAE.DORA_POONGSOOPAE_NORTH; break;
		case GlobalDefines.MJ_TILE_TYPE.MJTT_HAKU:	uiPae = UI_PAE.DORA_SAMWONPAE_W; break;
		case GlobalDefines.MJ_TILE_TYPE.MJTT_HATSU:	uiPae = UI_PAE.DORA_SAMWONPAE_P; break;
		case GlobalDefines.MJ_TILE_TYPE.MJTT_CHUN:	uiPae = UI_PAE.DORA_SAMWONPAE_M; break;
		}

		if (_hand)
		{
			// The `HAND_` block repeats the `DORA_` block in the same order starting at
			// `HAND_BACK_YELLOW` (38), so adding 38 converts. Example: `DORA_SAMWONPAE_W` 27 + 38
			// = 65 = `HAND_SAMWONPAE_W`; the face-down back becomes `HAND_BACK_YELLOW`.
			uiPae = (UI_PAE)((int)uiPae + (int)UI_PAE.HAND_BACK_YELLOW);
		}

		return uiPae;
	}

	/// <summary>
	/// Public wrappers so other classes can get hand-size or dora-size sprite ids; the initial
	/// assignment is always overwritten.
	/// </summary>
	public static UI_PAE getUiPaeHand(GlobalDefines.MJ_TILE_TYPE _type)
	{
		UI_PAE uiPae = UI_PAE.DORA_BACK_YELLOW;
		uiPae = getUiPae(_type, true);
		return uiPae;
	}

	public static UI_PAE getUiPaeDora(GlobalDefines.MJ_TILE_TYPE _type)
	{
		UI_PAE uiPae = UI_PAE.DORA_BACK_YELLOW;
		uiPae = getUiPae(_type, false);
		return uiPae;
	}

	/// <summary>
	/// One line of the yaku list: the sprite to show, the fan, and the original type used for the
	/// voice clip.
	/// </summary>
	struct yaku_open_s
	{
		public UI_YAKU	yaku;

		public int  fan;
		
		public CYaku.MJ_YAKU_TYPE type;

		/// <summary>
		/// Unknown types log an error and set `RESULT_YAKU_NONE`, which `StartGui` skips, even
		/// though `fan` may still hold a value.
		/// </summary>
		public void set_yaku(CYaku.MJ_YAKU_TYPE _type)
		{
			type = _type;

			switch( _type )
			{
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_RIICHI                :  yaku = UI_YAKU.RESULT_YAKU_RICH ;                    break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_DOUBLE_RIICHI         :  yaku = UI_YAKU.RESULT_YAKU_DRICH ;                   break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_PINFU                 :  yaku = UI_YAKU.RESULT_YAKU_PINFU ;                   break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_TANYAO                :  yaku = UI_YAKU.RESULT_YAKU_TANYAO ;                  break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_IIPEEKOO              :  yaku = UI_YAKU.RESULT_YAKU_IPEKOU ;                  break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_MENZEN_TSUMO          :  yaku = UI_YAKU.RESULT_YAKU_MENZENTUMO ;              break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_HAKU          :  yaku = UI_YAKU.RESULT_YAKU_YAKU_HAKU ;               break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_HATSU         :  yaku = UI_YAKU.RESULT_YAKU_YAKU_HATU ;               break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_CHUN          :  yaku = UI_YAKU.RESULT_YAKU_YAKU_CHUN ;               break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_DOUBLE_TON            :  
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_DOUBLE_NAN            :  
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_DOUBLE_SHA            :  
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_DOUBLE_PEI            :  yaku = UI_YAKU.RESULT_YAKU_YAKUPANFUNG ;             break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_TON       :  
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_NAN       :  
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_SHA       :  
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_PEI       :  yaku = UI_YAKU.RESULT_YAKU_YAKUPAN ;                 break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_TON           :  
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_NAN           :  
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_SHA           :  
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_PEI           :  yaku = UI_YAKU.RESULT_YAKU_YAKUFUNG ;                break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_HAIDEI_TSUMO          :  yaku = UI_YAKU.RESULT_YAKU_HTUMO ;                   break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_HAIDEI_RON            :  yaku = UI_YAKU.RESULT_YAKU_HRON ;                    break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_RINJANKAIHOO          :  yaku = UI_YAKU.RESULT_YAKU_RINSHAN ;                 break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHANKAN               :  yaku = UI_YAKU.RESULT_YAKU_CHANKAN ;                 break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_IPPATSU               :  yaku = UI_YAKU.RESULT_YAKU_IPPATU ;                  break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_SANSHOKUDOUJUN        :  yaku = UI_YAKU.RESULT_YAKU_SANSHOKUDOJYUN ;          break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_SANSHOKUDOUKOO        :  yaku = UI_YAKU.RESULT_YAKU_SANSHOKUDOKO ;            break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_IKKITSUUKAN           :  yaku = UI_YAKU.RESULT_YAKU_IKKI ;                    break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_TOITOIHOU             :  yaku = UI_YAKU.RESULT_YAKU_TOITOI ;                  break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIITOITSU            :  yaku = UI_YAKU.RESULT_YAKU_CHITOI ;                  break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHANTA                :  yaku = UI_YAKU.RESULT_YAKU_CHANTA ;                  break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_HONROUTOU             :  yaku = UI_YAKU.RESULT_YAKU_HONROTO ;                 break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_SANANKOU              :  yaku = UI_YAKU.RESULT_YAKU_3ANKO ;                   break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_SANKANTSU             :  yaku = UI_YAKU.RESULT_YAKU_3KAN ;                    break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_SHOUSANGEN            :  yaku = UI_YAKU.RESULT_YAKU_SSANGEN ;                 break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_JUNCHANTA             :  yaku = UI_YAKU.RESULT_YAKU_JCHANTA ;                 break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_HONIISOO              :  yaku = UI_YAKU.RESULT_YAKU_HONISO ;                  break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_RYANPEIKOU            :  yaku = UI_YAKU.RESULT_YAKU_RYANPEKOU ;               break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_NAGASHIMANKAN         :  yaku = UI_YAKU.RESULT_YAKU_NAGASHI ;                 break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHINIISOO             :  yaku = UI_YAKU.RESULT_YAKU_CHINISO ;                 break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO         :  yaku = UI_YAKU.RESULT_YAKU_CHUREN ;                  break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_RYUUIISOU             :  yaku = UI_YAKU.RESULT_YAKU_RYUISO ;                  break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUANKOU              :  yaku = UI_YAKU.RESULT_YAKU_4ANKO ;                   break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUKANTSU             :  yaku = UI_YAKU.RESULT_YAKU_4KAN ;                    break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHINROUTOU            :  yaku = UI_YAKU.RESULT_YAKU_CHINROTO ;                break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU          :  yaku = UI_YAKU.RESULT_YAKU_KOKUSI ;                  break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISANGEN             :  yaku = UI_YAKU.RESULT_YAKU_DSANGEN ;                 break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_SHOUSUUSHI            :  yaku = UI_YAKU.RESULT_YAKU_SSUSHI ;                  break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_TSUIISOU              :  yaku = UI_YAKU.RESULT_YAKU_TUISO ;                   break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISHARIN             :  yaku = UI_YAKU.RESULT_YAKU_DAISYARIN ;               break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_TENHOU                :  yaku = UI_YAKU.RESULT_YAKU_TENHOU ;                  break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIHOU                :  yaku = UI_YAKU.RESULT_YAKU_CHIHOU ;                  break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_RENHOU                :  yaku = UI_YAKU.RESULT_YAKU_RENHOU ;                  break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISUUSHI             :  yaku = UI_YAKU.RESULT_YAKU_DSUSHI ;                  break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU_X2       :  yaku = UI_YAKU.RESULT_YAKU_KOKUSI13 ;                break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUANKOU_X2           :  yaku = UI_YAKU.RESULT_YAKU_4ANKOTAN ;                break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO_X2      :  yaku = UI_YAKU.RESULT_YAKU_CHURENJUN ;               break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_DORA                  :  yaku = UI_YAKU.RESULT_YAKU_DORA ;                    break;
			default: CUtil.LogError( " !! CUiResult set_yaku : unknown type " + _type ); yaku = UI_YAKU.RESULT_YAKU_NONE; break;
			}
		}
	}

	/// <summary>
	/// Dora marks for one tile; `uraDora` holds indexes into the uradora list, and `AddDoraEffect`
	/// treats its first entry as the reveal slot.
	/// </summary>
	class CDoraInfo
	{
		public bool normalDora = false;
		public List<int> uraDora = new List<int>();

		public CDoraInfo() {}
		public CDoraInfo( bool isnormalDora ) {
			normalDora = isnormalDora;
		}
		public CDoraInfo( bool isnormalDora, int[] uraDoraCont ) {
			normalDora = isnormalDora;
			uraDora.AddRange( uraDoraCont );
		}
	}

	/// <summary>
	/// Everything `StartGui` draws, gathered by `on_open` or `setDummy`; all fields are public and
	/// read directly.
	/// </summary>
	class CResultInfo
	{
		public sbyte m_winner_index;
		public bool riichi;
		public bool first_riichi;
		public bool allast;
		public int jan;
		public int guk;
		public int repeat;
		public List<UI_PAE> hand_tile = new List<UI_PAE>();
		public List< List<UI_PAE> > meld_tile = new List< List<UI_PAE> >();
		public List<UI_PAE> dora_tile = new List<UI_PAE>();
		public List<UI_PAE> uradora_tile = new List<UI_PAE>();
		public UI_PAE draw_tile;
		public int fan;
		public int point;
		public int score;
		public int score1000_bar;
		public int score1000;
		public int score100_bar;
		public int score100;
		public int score_total;
		public int yaku_effect;
		public float widthRate;

		/// <summary>
		/// FIFO queue of dora marks, one per tile in read order, consumed by `getDoraType`.
		/// </summary>
		Queue<CDoraInfo> doraInfo_cont = new Queue<CDoraInfo>();

		/// <summary>
		/// Fixed 12 display slots in two columns of six; slots still set to `RESULT_YAKU_NONE` are
		/// not drawn.
		/// </summary>
		public yaku_open_s[] m_yakus = new yaku_open_s [12];
		public bool viewFan = true;
		
		public CResultInfo()
		{
		}

		/// <summary>
		/// Must run before each refill, since lists are only appended to. For `m_yakus` only the
		/// sprite is reset; stale fan values are harmless because empty slots are skipped.
		/// </summary>
		public void clean_up()
		{
			m_winner_index = 0;
			riichi = false;
			first_riichi = false;
			allast = false;
			jan = 0;
			guk = 0;
			repeat = 0;
			hand_tile.Clear();
			for (int i = 0; i < meld_tile.Count; ++i)
			{
				meld_tile[i].Clear();
			}
			meld_tile.Clear();
			dora_tile.Clear();
			uradora_tile.Clear();
			// `HAND_BACK_YELLOW` marks the draw tile as absent until one is added.
			draw_tile = UI_PAE.HAND_BACK_YELLOW;

			doraInfo_cont.Clear();

			for (int i = 0; i < m_yakus.Length; ++i)
			{
				m_yakus[i].yaku = UI_YAKU.RESULT_YAKU_NONE;
			}
			viewFan = true;
			fan = 0;
			point = 0;
			score = 0;
			score1000_bar = 0;
			score1000 = 0;
			score100_bar = 0;
			score100 = 0;
			score_total = 0;

			yaku_effect = 0;

			// `widthRate` stays 0 until `CalcTilesWidth` runs, and tiles drawn before that would
			// have zero size.
			widthRate = 0f;
		}

		public enum Tile_Place
		{
			TILE_HAND = 0, TILE_MELD, TILE_DRAW, TILE_DORA, TILE_URADORA
		};
		
		/// <summary>
		/// The meld case appends to the newest list started by `new_meld` and ignores the tile when
		/// no meld exists; a draw tile replaces any earlier one.
		/// </summary>
		public void add_tile(UI_PAE tile, Tile_Place _hand)
		{
			switch (_hand)
			{
			case Tile_Place.TILE_HAND: hand_tile.Add(tile); break;
			case Tile_Place.TILE_MELD: if (meld_tile.Count > 0) meld_tile[meld_tile.Count - 1].Add(tile); break;
			case Tile_Place.TILE_DRAW: draw_tile = tile; break;
			case Tile_Place.TILE_DORA: dora_tile.Add( tile ); break;
			case Tile_Place.TILE_URADORA: uradora_tile.Add( tile ); break;
			}
		}

		public void new_meld()
		{
			meld_tile.Add(new List<UI_PAE>());
		}

		/// <summary>
		/// Fits hand and meld tiles into 673 px: the needed width is tiles × 47 + 62. Example: 13
		/// tiles need 673, giving exactly 1.0; 14 tiles need 720, giving about 0.935; 12 give about
		/// 1.075, so fewer tiles are enlarged.
		/// </summary>
		public void CalcTilesWidth()
		{
			int tilecnt = hand_tile.Count;
			foreach (List<UI_PAE> meld in meld_tile)
			{
				tilecnt += meld.Count;
			}

			// 가로x세로: 47x64
			
			int iNeedTilesWidth = tilecnt * 47;
			iNeedTilesWidth += 62;

			float fMaxTilesWidth = 673;

			widthRate = fMaxTilesWidth / iNeedTilesWidth;
			CUtil.Log(" CUiResult :: CResultInfo :: CalcTilesWidth => widthRate : " + widthRate);
		}

		public void addDoraInfo( CDoraInfo doraInfo )
		{
			doraInfo_cont.Enqueue( doraInfo );
		}

		/// <summary>
		/// Returns null once the queue is empty, which `AddDoraEffect` ignores.
		/// </summary>
		public CDoraInfo getDoraType()
		{
			if( doraInfo_cont.Count == 0 ) return null;

			return doraInfo_cont.Dequeue();
		}

		/// <summary>
		/// Fixed sample values for `Test`: tiles, dora marks and yaku go through the same helpers
		/// as `on_open`, but the score fields are literal values rather than computed.
		/// </summary>
		public void setDummy()
		{
			m_winner_index = 2;
			riichi = true;
			first_riichi = true;
			allast = false;
			jan = 1;
			guk = 1;
			repeat = 34;
			add_tile(UI_PAE.HAND_SAMWONPAE_W, Tile_Place.TILE_HAND); addDoraInfo( new CDoraInfo() );
			add_tile(UI_PAE.HAND_SAMWONPAE_P, Tile_Place.TILE_HAND); addDoraInfo( new CDoraInfo() );
			new_meld();
			add_tile(UI_PAE.HAND_TONGSOOPAE_07, Tile_Place.TILE_HAND); addDoraInfo( new CDoraInfo( true, new int[]{ 2,3 } ) );
			add_tile(UI_PAE.HAND_SAMWONPAE_M, Tile_Place.TILE_HAND); addDoraInfo( new CDoraInfo() );
			add_tile(UI_PAE.HAND_SAKSOOPAE_04, Tile_Place.TILE_HAND); addDoraInfo( new CDoraInfo( false, new int[]{ 1 } ) );
			add_tile(UI_PAE.HAND_SAKSOOPAE_04, Tile_Place.TILE_HAND); addDoraInfo( new CDoraInfo( false, new int[]{ 1 } ) );
			new_meld();
			add_tile(UI_PAE.HAND_SAKSOOPAE_04, Tile_Place.TILE_HAND); addDoraInfo( new CDoraInfo( false, new int[]{ 1 } ) );
			add_tile(UI_PAE.HAND_SAKSOOPAE_04, Tile_Place.TILE_HAND); addDoraInfo( new CDoraInfo( false, new int[]{ 1 } ) );
			add_tile(UI_PAE.HAND_POONGSOOPAE_NORTH, Tile_Place.TILE_HAND); addDoraInfo( new CDoraInfo( true ) );
			new_meld();
			add_tile(UI_PAE.HAND_POONGSOOPAE_NORTH, Tile_Place.TILE_HAND); addDoraInfo( new CDoraInfo( true ) );
			add_tile(UI_PAE.HAND_POONGSOOPAE_NORTH, Tile_Place.TILE_HAND); addDoraInfo( new CDoraInfo( true ) );
			add_tile(UI_PAE.HAND_POONGSOOPAE_NORTH, Tile_Place.TILE_HAND); addDoraInfo( new CDoraInfo( true ) );
			add_tile(UI_PAE.HAND_TONGSOOPAE_02, Tile_Place.TILE_HAND); addDoraInfo( new CDoraInfo() );
			add_tile(UI_PAE.HAND_SAKSOOPAE_05_DORA, Tile_Place.TILE_DRAW); addDoraInfo( new CDoraInfo() );

			CalcTilesWidth();
			
			add_tile(UI_PAE.DORA_POONGSOOPAE_EAST, Tile_Place.TILE_DORA);
			add_tile(UI_PAE.DORA_POONGSOOPAE_WEST, Tile_Place.TILE_DORA);
			add_tile(UI_PAE.DORA_TONGSOOPAE_06, Tile_Place.TILE_DORA);
			add_tile(UI_PAE.DORA_POONGSOOPAE_WEST, Tile_Place.TILE_DORA);
			add_tile(UI_PAE.DORA_BACK_YELLOW, Tile_Place.TILE_DORA);

			add_tile(UI_PAE.DORA_MANSOOPAE_05_DORA, Tile_Place.TILE_URADORA);
			add_tile(UI_PAE.DORA_SAKSOOPAE_03, Tile_Place.TILE_URADORA);
			add_tile(UI_PAE.DORA_TONGSOOPAE_06, Tile_Place.TILE_URADORA);
			add_tile(UI_PAE.DORA_TONGSOOPAE_06, Tile_Place.TILE_URADORA);
			add_tile(UI_PAE.DORA_BACK_YELLOW, Tile_Place.TILE_URADORA);
			
			for (int i = 0; i < m_yakus.Length; ++i)
			{
				m_yakus[i].yaku = UI_YAKU.RESULT_YAKU_NONE;
			}

			List<CYaku.yaku_jp_fan_s> yaku_cont = new List<CYaku.yaku_jp_fan_s>();


			
			CYaku.yaku_jp_fan_s pPush = new CYaku.yaku_jp_fan_s(0);
			pPush.yaku_type = (byte)CYaku.MJ_YAKU_TYPE.MJYT_JP_MENZEN_TSUMO;
			pPush.fan = 1;
			yaku_cont.Add(pPush);
			
			pPush.yaku_type = (byte)CYaku.MJ_YAKU_TYPE.MJYT_JP_IKKITSUUKAN;
			pPush.fan = 2;
			yaku_cont.Add(pPush);

			pPush.yaku_type = (byte)CYaku.MJ_YAKU_TYPE.MJYT_JP_PINFU;
			pPush.fan = 1;
			yaku_cont.Add(pPush);

			pPush.yaku_type = (byte)CYaku.MJ_YAKU_TYPE.MJYT_JP_RIICHI;
			pPush.fan = 1;
			yaku_cont.Add(pPush);


			pPush.yaku_type = (byte)CYaku.MJ_YAKU_TYPE.MJYT_JP_TOITOIHOU;
			pPush.fan = 5;
			yaku_cont.Add(pPush);

			pPush.yaku_type = (byte)CYaku.MJ_YAKU_TYPE.MJYT_JP_DOUBLE_TON;
			pPush.fan = 11;
			yaku_cont.Add(pPush);



			pPush.yaku_type = (byte)CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_PEI;
			pPush.fan = 9;
			yaku_cont.Add(pPush);




			pPush.yaku_type = (byte)CYaku.MJ_YAKU_TYPE.MJYT_JP_DORA;
			pPush.fan = 13;
			yaku_cont.Add(pPush);


			int index1 = -1;
			int index2 = -1;
			
			index1 = CYakuUtilities.find_yaku_c(yaku_cont, CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_TON);
			index2 = CYakuUtilities.find_yaku_c(yaku_cont, CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_TON);
			if (index1 != -1 && index2 != -1)
			{
				CYaku.yaku_jp_fan_s pSwap = new CYaku.yaku_jp_fan_s(0);
				pSwap.yaku_type = (byte)CYaku.MJ_RESULT_YAKU_TYPE.MJRYT_JP_YAKUHAI_JN_TON;
				pSwap.fan = 2;
				yaku_cont[index1] = pSwap;
				yaku_cont.RemoveAt(index2);
			}
			
			index1 = CYakuUtilities.find_yaku_c(yaku_cont, CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_NAN);
			index2 = CYakuUtilities.find_yaku_c(yaku_cont, CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_NAN);
			if (index1 != -1 && index2 != -1)
			{
				CYaku.yaku_jp_fan_s pSwap = new CYaku.yaku_jp_fan_s(0);
				pSwap.yaku_type = (byte)CYaku.MJ_RESULT_YAKU_TYPE.MJRYT_JP_YAKUHAI_JN_NAN;
				pSwap.fan = 2;
				yaku_cont[index1] = pSwap;
				yaku_cont.RemoveAt(index2);
			}

			int i2 = 0;
			foreach (CYaku.yaku_jp_fan_s val in yaku_cont)
			{
				m_yakus[i2].set_yaku((CYaku.MJ_YAKU_TYPE)(val.yaku_type));
				m_yakus[i2].fan = val.fan;
				i2++;
			}
			
			viewFan = true;
			fan = 15;
			point = 200;
			score = 32000;
			score1000_bar = 20;
			score1000 = 20000;
			score100_bar = 11;
			score100 = 1100;
			score_total = 6300;

			yaku_effect = 4;
		}
	}

	/// <summary>
	/// Groups in `mUiBase`; `COUNT_BASE` must stay last because `LoadUi` reserves that many groups.
	/// </summary>
	enum GROUP_BASE
	{
		BASE_TITLE = 0,
		BASE_TILE,
		BASE_YAKU,
		BASE_YAKU_PAN,
		BASE_SCORE,
		BASE_SCORE_PAN_BU,
		BASE_SCORE_SCORE,
		BASE_SCORE_BAR,
		BASE_SCORE_TOTAL,
		COUNT_BASE,
	}

	/// <summary>
	/// Background band groups; the `AddUiBg` indexes 0, 1 and 3 and `COUNT_BG` depend on this
	/// order.
	/// </summary>
	enum GROUP_BG
	{
		BG_TILE = 0,
		BG_YAKU,
		BG_SCORE,
		BG_FINAL,
		COUNT_BG,
	}

	/// <summary>
	/// Tile groups; `TILE_DORA` and `TILE_URADORA` also serve as indexes in `StartGui`, and
	/// `COUNT_TILE` must stay last.
	/// </summary>
	enum GROUP_TILE
	{
		TILE_HAND = 0,
		TILE_DORA,
		TILE_URADORA,
		COUNT_TILE,
	}

	enum TIME_LINE
	{
		TL_TITLE = 0,
		TL_PAE,
		TL_YAKU,
		TL_SCORE,
		TL_FINAL,
	}

	/// <summary>
	/// Sprite ids in the background atlas.
	/// </summary>
	enum UI_BG
	{
		RESULT_BG_SKIN = 0,
		RESULT_SCOREBOX,
	}

	/// <summary>
	/// Sprite ids in the language-specific base atlas; each run of ten digits is contiguous, and
	/// `readyNumber` is given only its `_00` member.
	/// </summary>
	enum UI_GUK
	{
		RESULT_ICON_ARROW = 0,
		RESULT_GUK_YAKU_DYAKUMAN,
		RESULT_GUK_YAKU_MANGAN,
		RESULT_GUK_YAKU_NO,
		RESULT_GUK_YAKU_NUMBER_0,
		RESULT_GUK_YAKU_NUMBER_1,
		RESULT_GUK_YAKU_NUMBER_2,
		RESULT_GUK_YAKU_NUMBER_3,
		RESULT_GUK_YAKU_NUMBER_4,
		RESULT_GUK_YAKU_NUMBER_5,
		RESULT_GUK_YAKU_NUMBER_6,
		RESULT_GUK_YAKU_NUMBER_7,
		RESULT_GUK_YAKU_NUMBER_8,
		RESULT_GUK_YAKU_NUMBER_9,
		RESULT_GUK_YAKU_YAKUMAN,
		RESULT_RICHIBONG_ICON_RICHIBONG,
		RESULT_RICHIBONG_ICON_ZUMIBONG,
		RESULT_RICHIBONG_NUMBER_00,
		RESULT_RICHIBONG_NUMBER_01,
		RESULT_RICHIBONG_NUMBER_02,
		RESULT_RICHIBONG_NUMBER_03,
		RESULT_RICHIBONG_NUMBER_04,
		RESULT_RICHIBONG_NUMBER_05,
		RESULT_RICHIBONG_NUMBER_06,
		RESULT_RICHIBONG_NUMBER_07,
		RESULT_RICHIBONG_NUMBER_08,
		RESULT_RICHIBONG_NUMBER_09,
		RESULT_RICHIBONG_POINT,
		RESULT_RICHIBONG_SEMICOLON,
		RESULT_RICHIBONG_X,
		RESULT_SCORE_FINAL_NUMBER_00,
		RESULT_SCORE_FINAL_NUMBER_01,
		RESULT_SCORE_FINAL_NUMBER_02,
		RESULT_SCORE_FINAL_NUMBER_03,
		RESULT_SCORE_FINAL_NUMBER_04,
		RESULT_SCORE_FINAL_NUMBER_05,
		RESULT_SCORE_FINAL_NUMBER_06,
		RESULT_SCORE_FINAL_NUMBER_07,
		RESULT_SCORE_FINAL_NUMBER_08,
		RESULT_SCORE_FINAL_NUMBER_09,
		RESULT_SCORE_FINAL_NUMBER_POINT,
		RESULT_SCORE_TOTAL,
		RESULT_SCORE_TOTAL_NUMBER_00,
		RESULT_SCORE_TOTAL_NUMBER_01,
		RESULT_SCORE_TOTAL_NUMBER_02,
		RESULT_SCORE_TOTAL_NUMBER_03,
		RESULT_SCORE_TOTAL_NUMBER_04,
		RESULT_SCORE_TOTAL_NUMBER_05,
		RESULT_SCORE_TOTAL_NUMBER_06,
		RESULT_SCORE_TOTAL_NUMBER_07,
		RESULT_SCORE_TOTAL_NUMBER_08,
		RESULT_SCORE_TOTAL_NUMBER_09,
		RESULT_SCORE_TOTAL_PAN,
		RESULT_SCORE_TOTAL_POINT,
		RESULT_SCORE_TOTAL_PU,
		RESULT_SCORE_TOTAL_SEMICOLON,
		RESULT_TEXT_DORA,
		RESULT_TITLE_EAST,
		RESULT_TITLE_GAME,
		RESULT_TITLE_GROUND,
		RESULT_TITLE_NUMBER_00,
		RESULT_TITLE_NUMBER_01,
		RESULT_TITLE_NUMBER_02,
		RESULT_TITLE_NUMBER_03,
		RESULT_TITLE_NUMBER_04,
		RESULT_TITLE_NUMBER_05,
		RESULT_TITLE_NUMBER_06,
		RESULT_TITLE_NUMBER_07,
		RESULT_TITLE_NUMBER_08,
		RESULT_TITLE_NUMBER_09,
		RESULT_TITLE_ORASSU,
		RESULT_TITLE_RESULT,
		RESULT_TITLE_SOUTH,
		RESULT_WINNER,
		MAX_UI_GUK,
	}

	/// <summary>
	/// Sprite ids in the tile atlas; the `HAND_` block mirrors the `DORA_` block at offset
	/// `HAND_BACK_YELLOW`, which `getUiPae` relies on.
	/// </summary>
	public enum UI_PAE
	{
		DORA_BACK_YELLOW = 0,
		DORA_MANSOOPAE_01,
		DORA_MANSOOPAE_02,
		DORA_MANSOOPAE_03,
		DORA_MANSOOPAE_04,
		DORA_MANSOOPAE_05,
		DORA_MANSOOPAE_05_DORA,
		DORA_MANSOOPAE_06,
		DORA_MANSOOPAE_07,
		DORA_MANSOOPAE_08,
		DORA_MANSOOPAE_09,
		DORA_POONGSOOPAE_EAST,
		DORA_POONGSOOPAE_NORTH,
		DORA_POONGSOOPAE_SOUTH,
		DORA_POONGSOOPAE_WEST,
		DORA_SAKSOOPAE_01,
		DORA_SAKSOOPAE_02,
		DORA_SAKSOOPAE_03,
		DORA_SAKSOOPAE_04,
		DORA_SAKSOOPAE_05,
		DORA_SAKSOOPAE_05_DORA,
		DORA_SAKSOOPAE_06,
		DORA_SAKSOOPAE_07,
		DORA_SAKSOOPAE_08,
		DORA_SAKSOOPAE_09,
		DORA_SAMWONPAE_M,
		DORA_SAMWONPAE_P,
		DORA_SAMWONPAE_W,
		DORA_TONGSOOPAE_01,
		DORA_TONGSOOPAE_02,
		DORA_TONGSOOPAE_03,
		DORA_TONGSOOPAE_04,
		DORA_TONGSOOPAE_05,
		DORA_TONGSOOPAE_05_DORA,
		DORA_TONGSOOPAE_06,
		DORA_TONGSOOPAE_07,
		DORA_TONGSOOPAE_08,
		DORA_TONGSOOPAE_09,
		HAND_BACK_YELLOW,
		HAND_MANSOOPAE_01,
		HAND_MANSOOPAE_02,
		HAND_MANSOOPAE_03,
		HAND_MANSOOPAE_04,
		HAND_MANSOOPAE_05,
		HAND_MANSOOPAE_05_DORA,
		HAND_MANSOOPAE_06,
		HAND_MANSOOPAE_07,
		HAND_MANSOOPAE_08,
		HAND_MANSOOPAE_09,
		HAND_POONGSOOPAE_EAST,
		HAND_POONGSOOPAE_NORTH,
		HAND_POONGSOOPAE_SOUTH,
		HAND_POONGSOOPAE_WEST,
		HAND_SAKSOOPAE_01,
		HAND_SAKSOOPAE_02,
		HAND_SAKSOOPAE_03,
		HAND_SAKSOOPAE_04,
		HAND_SAKSOOPAE_05,
		HAND_SAKSOOPAE_05_DORA,
		HAND_SAKSOOPAE_06,
		HAND_SAKSOOPAE_07,
		HAND_SAKSOOPAE_08,
		HAND_SAKSOOPAE_09,
		HAND_SAMWONPAE_M,
		HAND_SAMWONPAE_P,
		HAND_SAMWONPAE_W,
		HAND_TONGSOOPAE_01,
		HAND_TONGSOOPAE_02,
		HAND_TONGSOOPAE_03,
		HAND_TONGSOOPAE_04,
		HAND_TONGSOOPAE_05,
		HAND_TONGSOOPAE_05_DORA,
		HAND_TONGSOOPAE_06,
		HAND_TONGSOOPAE_07,
		HAND_TONGSOOPAE_08,
		HAND_TONGSOOPAE_09,
	}

	/// <summary>
	/// Sprite ids in the yaku atlas; `RESULT_YAKU_NONE` comes after `UI_YAKU_MAX`, outside the
	/// sprite range, and marks an empty slot.
	/// </summary>
	enum UI_YAKU
	{
		RESULT_YAKU_3ANKO = 0,
		RESULT_YAKU_3KAN,
		RESULT_YAKU_4ANKO,
		RESULT_YAKU_4ANKOTAN,
		RESULT_YAKU_4KAN,
		RESULT_YAKU_CHANKAN,
		RESULT_YAKU_CHANTA,
		RESULT_YAKU_CHIHOU,
		RESULT_YAKU_CHINISO,
		RESULT_YAKU_CHINROTO,
		RESULT_YAKU_CHITOI,
		RESULT_YAKU_CHUREN,
		RESULT_YAKU_CHURENJUN,
		RESULT_YAKU_DAISYARIN,
		RESULT_YAKU_DORA,
		RESULT_YAKU_DRICH,
		RESULT_YAKU_DSANGEN,
		RESULT_YAKU_DSUSHI,
		RESULT_YAKU_HONISO,
		RESULT_YAKU_HONROTO,
		RESULT_YAKU_HRON,
		RESULT_YAKU_HTUMO,
		RESULT_YAKU_IKKI,
		RESULT_YAKU_IPEKOU,
		RESULT_YAKU_IPPATU,
		RESULT_YAKU_JCHANTA,
		RESULT_YAKU_KOKUSI,
		RESULT_YAKU_KOKUSI13,
		RESULT_YAKU_MENZENTUMO,
		RESULT_YAKU_NAGASHI,
		RESULT_YAKU_PINFU,
		RESULT_YAKU_RENHOU,
		RESULT_YAKU_RICH,
		RESULT_YAKU_RINSHAN,
		RESULT_YAKU_RYANPEKOU,
		RESULT_YAKU_RYUISO,
		RESULT_YAKU_SANSHOKUDOJYUN,
		RESULT_YAKU_SANSHOKUDOKO,
		RESULT_YAKU_SSANGEN,
		RESULT_YAKU_SSUSHI,
		RESULT_YAKU_TANYAO,
		RESULT_YAKU_TENHOU,
		RESULT_YAKU_TOITOI,
		RESULT_YAKU_TUISO,
		RESULT_YAKU_UNDERLINE,
		RESULT_YAKU_YAKU_CHUN,
		RESULT_YAKU_YAKU_HAKU,
		RESULT_YAKU_YAKU_HATU,
		RESULT_YAKU_YAKUFUNG,
		RESULT_YAKU_YAKUPAN,
		RESULT_YAKU_YAKUPANFUNG,
		UI_YAKU_MAX,
		RESULT_YAKU_NONE,
	}
}
