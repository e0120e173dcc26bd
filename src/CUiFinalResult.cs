/*
 * Builds and animates the end-of-match result screen. Each player's data goes into a record
 * indexed by final rank, and the screen then reveals, column by column, avatars, scores, change
 * from the starting score, GP change, experience change and uma marks. After that it counts the
 * local player's own experience up or down, with grade-change effects. Callers set the scene HUD,
 * then call prestartup, which loads UI and buttons and hides the in-game HUD, and then startup,
 * which fills the records and starts the reveal. clean_up undoes both. OnGUI draws the rematch
 * message and the two buttons, and update_rematch_state recomputes rematch availability and the
 * per-rank request markers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 최종 게임 결과 창.
/// 유저 정보와 점수 출력.
/// 리매치 버튼 활성/비활성.
/// </summary>
public class CUiFinalResult : MonoBehaviour {

    #region 초기화

    /// <summary>
    /// Sets the scene hud.
    /// </summary>
    /// <param name="_scenehud">_scenehud.</param>
    public void SetSceneHud(CSceneHud _scenehud)
    {
      // Must be called before prestartup, which reads the game object from this HUD, and before
      // any load or unload step that dereferences it.
      sceneHud = _scenehud;
    }

    /// <summary>
    /// Source of the game object, global settings, the scene's shared UI base (GetUiId) and the
    /// other HUD panels used throughout.
    /// </summary>
    CSceneHud sceneHud;
    /// <summary>
    /// OnGUI draws the buttons only when both the background and base flags are true; startup and
    /// the preview set both, clean_up clears both.
    /// </summary>
    bool[] m_bView = new bool[(int)VIEW_UI.COUNT_VIEW];
    CButton m_btnExit = new CButton();
    CToggleButton m_btnRematch = new CToggleButton();
    /// <summary>
    /// Set true in prestartup and recomputed by update_rematch_state; the rematch button is enabled
    /// exactly when this is false.
    /// </summary>
    bool m_rematch_impossible;
    /// <summary>
    /// True only while StartGui is running; animation_done reports its negation and
    /// on_rematch_start forces it back to false after stopping the coroutines.
    /// </summary>
    bool m_bAnimation = false;

    CGame m_scpGame;

    /// <summary>
    /// Full-screen black backdrop, built from four quarter-width quads in prestartup.
    /// </summary>
    CUiBase mUiBgCurtain;
    CUiBase mUiBgUser;
    /// <summary>
    /// Holds the level-up popup frame; MyExpAni fills it and clears it with clearGroup(-1) once the
    /// popup's wait has passed.
    /// </summary>
    CUiBase mUiPopup;

    /// <summary>
    /// Grade hexagon drawn for the local player in the shared UI; MyExpAni swaps it when the grade
    /// changes.
    /// </summary>
    GUIQuadObj mObjMyRank;
    /// <summary>
    /// Avatar quads indexed by seat, not rank, so update_rematch_state can remove a departed
    /// player's avatar by seat.
    /// </summary>
    GUIQuadObj[] mObjAvatas = new GUIQuadObj[4];

    CUiPhoto mPopupTitle = new CUiPhoto();
    CUiPhoto mPopupRank = new CUiPhoto();
    /// <summary>
    /// Text drawn above the buttons whenever non-null; update_rematch_state sets it to the reason a
    /// rematch cannot happen.
    /// </summary>
    string mStrRematch;

    /// <summary>
    /// Layout in UI pixels: column k starts at USER_X + k*USER_GAP, so column 2 starts at 116 + 420
    /// = 536, and USER_CENTER is the horizontal centre within a 205-wide column.
    /// </summary>
    int TITLE_X = 9;
    int USER_X = 7 + 109;
    int USER_GAP = 210;
    int USER_CENTER = 103;
    int TOP_Y = 48;

    GameObject[] m_goRematchRequest = new GameObject[4];
    /// <summary>
    /// Marker x positions per rank slot, 273, 63, -147 and -357, spaced by USER_GAP in the opposite
    /// direction to the columns.
    /// </summary>
    int[] REMATCH_REQUEST_X = new[] { 390 - 117, 190 - 127, 190 - 337, 190 - 547 };

    /// <summary>
    /// Indexed by final rank (slot 0 is first place); player_index inside each record holds the
    /// seat. The arrays are created in prestartup, so nothing may read them before it.
    /// </summary>
    CFinalResultPlayer[] resultPlayers = new CFinalResultPlayer[GlobalDefines.user_count];

    #endregion

    #region TEST
    /// <summary>
    /// Preview mode: skips the vs-CPU tutorial restrictions in StartGui, takes the local grade from
    /// the final gauge in addPlayer, and forces every rematch marker on in update_rematch_state.
    /// </summary>
    private bool bTest = false;

    /// <summary>
    /// Rank under test by equalRank; startup assigns it right before each FindIndex call.
    /// </summary>
    GlobalDefines.RANKING_TYPE nowRank;

    /// <summary>
    /// 파이널 리절트 프리뷰
    /// </summary>
    public void TestFinalResult()
    {
        // Preview entry: loads the UI through prestartup, then fills the four rank slots and the
        // final gauge with fixed values instead of game data.
        bTest = true;

        prestartup();

        resultPlayers[0].player_index = 2;
        resultPlayers[0].score = 135000;
        resultPlayers[0].variance_gp = 0;
        resultPlayers[0].variance_exp = 33;

        resultPlayers[1].player_index = 0;
        resultPlayers[1].score = 51000;
        resultPlayers[1].variance_gp = 30;
        resultPlayers[1].variance_exp = 20;

        resultPlayers[2].player_index = 1;
        resultPlayers[2].score = 20700;
        resultPlayers[2].variance_gp = 10;
        resultPlayers[2].variance_exp = -22;
        resultPlayers[2].uma = true;

        resultPlayers[3].player_index = 3;
        resultPlayers[3].score = -8000;
        resultPlayers[3].variance_gp = 0;
        resultPlayers[3].variance_exp = -47;
        resultPlayers[3].uma = true;

        m_bView[(int)VIEW_UI.VIEW_BG] = true;
        m_bView[(int)VIEW_UI.VIEW_BASE] = true;

        enabled = true;

        GlobalDefines.mj_exp_gauge_s dragonSet = new GlobalDefines.mj_exp_gauge_s();
        dragonSet.level = 11;
        dragonSet.current_exp = 1;

        m_scpGame.set_final_gauge(dragonSet);

        #region UI랭킹 정렬 (치트)

        // nTemp ends at 0. The loop swaps only the player_index values between the local player's
        // slot and slot 0, so the local player shows in first place while scores stay with their
        // slots. If the local seat is 1, held by slot 2, then slot 0 gets seat 1 and slot 2 gets
        // seat 2.
        int nTemp = 1;

        nTemp--;

        sbyte finalRank = 0;

        for (var i = 0; i < resultPlayers.Length; ++i)
        {
            if (resultPlayers[i].player_index == m_scpGame.GetMyIndex())
            {
                finalRank = resultPlayers[i].player_index;
                resultPlayers[i].player_index = resultPlayers[nTemp].player_index;
                resultPlayers[nTemp].player_index = finalRank;
                break;
            }
        }
        #endregion

        StartCoroutine(StartTest());
    }

    /// <summary>
    /// 강제종료 시나리오
    /// </summary>
    IEnumerator StartTest()
    {
        // Preset message so the preview also shows the rematch text line; update_rematch_state
        // runs only after the whole reveal has finished.
        mStrRematch = CStringTable.GetString("ST_GAME_REMATCH_FAIL_GP");

        yield return StartCoroutine(StartGui());

        update_rematch_state();

        yield return new WaitForSeconds(2f);
    }
    #endregion

    #region 구동 수행

    void LoadLocalResource()
    {
      // Button images come from the folder for the current language.
      string filePath = "UiImage/" + m_scpGame.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiGame/UiResult/final/";

      // The two 190-wide buttons sit 5 px either side of the screen centre; at a width of 960 the
      // rematch button starts at x 285 and exit at x 485.
      float fLeftOff = (CUtil.UiWidth() / 2 - 5) - 190;

      m_btnRematch.setRect(new Rect(fLeftOff, 568, 190, 56));
      m_btnRematch.setFilePath(filePath);
      m_btnRematch.setStyle(
          "Fresult_button_restart_normal", CButton.eStyle.BS_NORMAL);
      m_btnRematch.setStyle(
          "Fresult_button_restart_over", CButton.eStyle.BS_TOUCH);
      m_btnRematch.setStyle(
          "Fresult_button_restart_disabled", CButton.eStyle.BS_DISABLE);
      m_btnRematch.setStyle(
          "Fresult_button_cancel_normal", CButton.eStyle.BS_NORMAL_ON);
      m_btnRematch.setStyle(
          "Fresult_button_cancel_over", CButton.eStyle.BS_TOUCH_ON);
      // The _ON styles hold the cancel images, so mOn = true turns the button into a cancel
      // button; update_rematch_state sets mOn when the local player's request marker changes.
      m_btnRematch.mOn = false;

      m_btnExit.setRect(new Rect(CUtil.UiWidth() / 2 + 5, 568, 190, 56));
      m_btnExit.setFilePath(filePath);
      m_btnExit.setStyle(
          "Fresult_button_exit_normal", CButton.eStyle.BS_NORMAL);
      m_btnExit.setStyle(
          "Fresult_button_exit_over", CButton.eStyle.BS_TOUCH);
      m_btnExit.setStyle(
          "Fresult_button_exit_disabled", CButton.eStyle.BS_DISABLE);

      // The vs-CPU tutorial never offers a rematch.
      if (m_scpGame.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU)
      {
        m_btnRematch.setEnable(false);
      }

    }

    void UnLoadLocalResource()
    {
      // Counterpart of LoadLocalResource, called from clean_up.
      m_btnExit.release();
      m_btnRematch.release();
    }

    void LoadUi()
    {
      // ui 로딩
      GameObject obj = (GameObject)Instantiate(sceneHud.m_refFinalResultUi);
      // Parented at the local origin and named so UnloadUi can find and destroy it by name.
      obj.transform.parent = this.gameObject.transform;
      obj.transform.localPosition = Vector3.zero;
      obj.name = "uiFinalResult";

      GUIManager objUiManager = (GUIManager)this.gameObject.GetComponent(typeof(GUIManager));

      // Hands this object's GUIManager to every child that handles InitQuadMgr; it runs before the
      // CUiBase lookups below, which then set layers and images on those children.
      obj.BroadcastMessage("InitQuadMgr", objUiManager, SendMessageOptions.DontRequireReceiver);

      // The curtain and popup use language-independent images, while the user background uses the
      // per-language folder below.
      GameObject go = CUtil.FindChild(obj, "resultBgCurtain");
      mUiBgCurtain = (CUiBase)go.GetComponent(typeof(CUiBase));
      mUiBgCurtain.SetLayer(GUIManager.Layers.GUILayer2);
      mUiBgCurtain.setPackImage(
          "UiImage/common/UiGame/UiResult/final/",
          "fresult_curtain", "fresult_curtainXml");

      go = CUtil.FindChild(obj, "resultPopup");
      mUiPopup = (CUiBase)go.GetComponent(typeof(CUiBase));
      mUiPopup.SetLayer(GUIManager.Layers.GUIPOPUP);
      mUiPopup.setPackImage(
          "UiImage/common/UiGame/UiResult/final/",
          "fresult_popup", "fresult_popupXml");

      go = CUtil.FindChild(obj, "resultBgUser");
      mUiBgUser = (CUiBase)go.GetComponent(typeof(CUiBase));
      // Reserves one quad group per GROUP_BASE member, so every group id used by StartGui and
      // MyExpAni must stay below COUNT_GROUP_BASE.
      mUiBgUser.reserveGroup((int)GROUP_BASE.COUNT_GROUP_BASE);
      mUiBgUser.SetLayer(GUIManager.Layers.GUILayer1);
      string filePath = "UiImage/" + sceneHud.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiGame/UiResult/final/";
      mUiBgUser.setPackImage(filePath, "fresult_uibg", "fresult_uibgXml");


      // Cleared so addPlayer and update_rematch_state never reach quads left over from an earlier
      // result screen.
      mObjMyRank = null;

      for (int i = 0; i < mObjAvatas.Length; i++)
      {
        mObjAvatas[i] = null;
      }

      // rematch request 애니메이션 로딩.

      GameObject goCenter = GameObject.Find("2D Scene Center");
      // One marker per rank slot is cloned from a single prefab, placed by REMATCH_REQUEST_X, and
      // hidden until update_rematch_state shows it.
      GameObject goRematch =
        CResourceManager.Instance.Load("2DText/prefabs/RematchRequest", "prefab") as GameObject;
      for (int i = 0; i < m_goRematchRequest.Length; i++)
      {
        m_goRematchRequest[i] = Instantiate(goRematch) as GameObject;
        Vector3 toff = m_goRematchRequest[i].transform.position;
        toff.x = REMATCH_REQUEST_X[i];
        // Mirrors the prefab's own y about -100, so a prefab y of 0 ends at -200.
        toff.y = -200.0f - toff.y;
        m_goRematchRequest[i].transform.position = toff;
        CUtil.setParentKeepLocalPos(m_goRematchRequest[i], goCenter);
        CUtil.SetVisibleAll(m_goRematchRequest[i], false);
      }

    }

    void UnloadUi()
    {
      mObjMyRank = null;

      for (int i = 0; i < mObjAvatas.Length; i++)
      {
        mObjAvatas[i] = null;
      }

      GameObject goUi = CUtil.FindChild(this.gameObject, "uiFinalResult");
      if (goUi != null)
      {
        // Lets each child release its UI before the prefab instance is destroyed.
        goUi.BroadcastMessage("ReleaseUiBase", null);
        Destroy(goUi);

        CUtil.Log("CUiResult::UnloadUi() => Release Ui Memory");
      }

      // addPlayer puts avatars and grade icons into group 1 of the shared UI base, so clearing
      // that group removes them.
      CUiBase goUiBase = sceneHud.GetUiId();
      if (goUiBase != null)
      {
        goUiBase.clearGroup(1);
      }

      // rematch request 해제.
      for (int i = 0; i < m_goRematchRequest.Length; i++)
      {
        // Markers are parented to the scene centre, not to this object, so they have to be
        // destroyed separately.
        Destroy(m_goRematchRequest[i]);
        m_goRematchRequest[i] = null;
      }

    }

    /// <summary>
    /// 최종 결과 창에 대한 준비 단계.
    /// </summary>
    public void prestartup()
    {
      // Must run before startup or StartGui: it takes the game object and creates the per-rank
      // records they fill and read.
      m_scpGame = sceneHud.m_scpGame;
      for (int i = 0; i < GlobalDefines.user_count; i++)
      {
        resultPlayers[i] = new CFinalResultPlayer();
      }

      m_bAnimation = false;

      LoadUi();
      LoadLocalResource();

      // No rematch until update_rematch_state decides otherwise.
      m_rematch_impossible = true;

      m_scpGame.m_scpCurtain.Fade(true);

      // Four black quads, each a quarter of the width, are placed side by side starting at
      // -UiWideGab/2; at a width of 960 each is 240 wide at offsets 0, 240, 480 and 720 from that
      // start.
      int nWidth = (int)(CUtil.UiWidth() / 4);

      GUIQuadObj obj = mUiBgCurtain.addUi((int)UI_POPUP.BLACK, -1);
      mUiBgCurtain.setSize(obj, new Vector2(nWidth, 640), new Vector2(-CUtil.UiWideGab() / 2, 0));
      obj = mUiBgCurtain.addUi((int)UI_POPUP.BLACK, -1);
      mUiBgCurtain.setSize(obj, new Vector2(nWidth, 640), new Vector2(-CUtil.UiWideGab() / 2 + nWidth, 0));
      obj = mUiBgCurtain.addUi((int)UI_POPUP.BLACK, -1);
      mUiBgCurtain.setSize(obj, new Vector2(nWidth, 640), new Vector2(-CUtil.UiWideGab() / 2 + nWidth * 2, 0));
      obj = mUiBgCurtain.addUi((int)UI_POPUP.BLACK, -1);
      mUiBgCurtain.setSize(obj, new Vector2(nWidth, 640), new Vector2(-CUtil.UiWideGab() / 2 + nWidth * 3, 0));

      // Hides the tiles, hands, info panel and bottom bar and switches the user-info panel to its
      // final-result layout, so only the result screen stays visible.
      sceneHud.GetUiTileSet().SetTilesShow(false);
      sceneHud.GetUiTileSet().set_hand_tiles_enable(null, 0, false);
      sceneHud.GetUiInfo().set_view(false);
      sceneHud.GetUiGame().set_view_bottom(false);
      sceneHud.GetUiUserInfo().SetViewType(CUiUserInfo.ViewType.VT_FINALRESULT);

      m_bAnimation = false; 
    }

    /// <summary>
    /// 각 유저별 데이터 입력
    /// Set Rank Sort
    /// </summary>
    private bool equalRank(GlobalDefines.RANKING_TYPE _rank)
    {
      // Predicate for List.FindIndex, comparing each entry with the nowRank field.
      return _rank == nowRank;
    }

    /// <summary>
    /// 종료.
    /// </summary>
    public void clean_up()
    {
      // Clearing the view flags stops OnGUI from drawing the buttons; disabling the behaviour at
      // the end stops OnGUI calls entirely.
      m_bView[(int)VIEW_UI.VIEW_BG] = false;
      m_bView[(int)VIEW_UI.VIEW_BASE] = false;

      UnLoadLocalResource();

      UnloadUi();

      C2DEffectManager.Instance.removeEffects(C2DEffectManager.EFFECT.TE_FINAL_RESULT_FLOWER);
      C2DEffectManager.Instance.removeEffects(C2DEffectManager.EFFECT.TE_FINAL_RESULT_BG_1_LOOP);
      C2DEffectManager.Instance.removeEffects(C2DEffectManager.EFFECT.TE_FINAL_RESULT_BG_LOOP);

      for (int i = 0; i < GlobalDefines.user_count; ++i)
      {
        // The per-rank base effects are consecutive enum values starting at
        // TE_FINAL_SCORE_NO01_LOOP, one per rank slot.
        C2DEffectManager.Instance.removeEffects((C2DEffectManager.EFFECT)((int)C2DEffectManager.EFFECT.TE_FINAL_SCORE_NO01_LOOP + i));
      }

      // Only the message and button drawing depend on this; the effects and UI are already
      // released above.
      enabled = false;
    }

    /// <summary>
    /// 파이널 리절트 시작
    /// 정산 받아와서 세팅
    /// 디폴트로 GUI State를 갖고 있기 때문에 처음에는 보이지 않는다.
    /// </summary>
    public void startup()
    {
      // Enabling the behaviour lets Unity call OnGUI again after an earlier clean_up.
      enabled = true;
      // 파이널 리절트 시작..

      // 결과 창 연출..

      for (int itemIndex = 0; itemIndex < m_bView.Length; ++itemIndex)
      {
        m_bView[itemIndex] = false;
      }

      m_bView[(int)VIEW_UI.VIEW_BG] = true;
      m_bView[(int)VIEW_UI.VIEW_BASE] = true;

      // Resets every slot, so a slot whose player cannot be found keeps seat 0 and score 0.
      foreach (CFinalResultPlayer finalResult in resultPlayers)
      {
        finalResult.initData();
      }

      // Ranks not yet assigned. Each player takes its reported rank once; a rank that is already
      // taken, or one not in the list, is replaced by the first rank still free.
      List<GlobalDefines.RANKING_TYPE> playerRankingList = new List<GlobalDefines.RANKING_TYPE>();
      playerRankingList.Clear();
      playerRankingList.Add(GlobalDefines.RANKING_TYPE.RANKING_1ST);
      playerRankingList.Add(GlobalDefines.RANKING_TYPE.RANKING_2ND);
      playerRankingList.Add(GlobalDefines.RANKING_TYPE.RANKING_3RD);
      playerRankingList.Add(GlobalDefines.RANKING_TYPE.RANKING_4TH);

      for (sbyte playerIndex = 0; playerIndex < GlobalDefines.user_count; ++playerIndex)
      {
        CPlayer player = m_scpGame.get_player(playerIndex);
        // A missing player is logged and skipped, and its rank slot keeps the values from
        // initData.
        if (player == null)
        {
          CUtil.LogError("!!! CUiFinalResult :: startup() => Can't Find player !!!");
          continue;
        }

        // Worked case: seats 0 to 3 report ranks 2, 2, 3, 4. Seat 0 takes second; seat 1 finds
        // second gone and gets first, the list head; seats 2 and 3 take third and fourth.
        nowRank = (GlobalDefines.RANKING_TYPE)player.get_rank();
        int nFind = playerRankingList.FindIndex(equalRank);
        if (nFind == -1)
        {
          nowRank = playerRankingList[0];
          CUtil.LogWarning("!!! CUiFinalResult :: startup() => Rank Overlap !!!");
        }

        // Removing the rank keeps later players from reusing it.
        playerRankingList.Remove(nowRank);

        // A rank value minus one gives the slot, so first place fills resultPlayers[0].
        int nRankIndex = (int)nowRank - 1;

        resultPlayers[nRankIndex].player_index = playerIndex;
        resultPlayers[nRankIndex].score = player.get_score();
        resultPlayers[nRankIndex].variance_gp = player.get_gp_variance();
        resultPlayers[nRankIndex].variance_exp = player.get_exp_variance();
        resultPlayers[nRankIndex].uma = player.get_uma();

        CUtil.Log(" CUiFinalResult :: startup() => Rank " + (nRankIndex + 1) + "'s Score = " + player.get_score());

        // Music follows only the local player's result and is skipped in the lecture tutorial:
        // first place gets the win track, a final score of zero or below the bust track, any other
        // score the lose track.
        if ((playerIndex == m_scpGame.GetMyIndex()) && 
            (m_scpGame.m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE))
        {
          if (nowRank == GlobalDefines.RANKING_TYPE.RANKING_1ST)
          {
            CSoundManager.Instance.PlayBGM(CSoundManager.BGM.BGM_FINALRESWIN, true);
          }
          else
          {
            CPlayer myPlayer = m_scpGame.get_player(m_scpGame.GetMyIndex());
            if (myPlayer.get_score() <= 0)
            {
              CSoundManager.Instance.PlayBGM(CSoundManager.BGM.BGM_FINALRESBUST, true);
            }
            else
            {
              CSoundManager.Instance.PlayBGM(CSoundManager.BGM.BGM_FINALRESLOSE, true);
            }
          }
        }

        // Inside the loop, so this runs once for each player found, always using the local
        // player's rank: first sets one single-play title value, fourth another.
        if (m_scpGame.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU)
        {
          switch (m_scpGame.get_player(m_scpGame.GetMyIndex()).get_rank())
          {
            case 1: CSingleTitleManager.Set(99); break;
            case 4: CSingleTitleManager.Set(100); break;
            default: break;
          }
        }
      }

      // Started without waiting; callers poll animation_done to find out when it has finished.
      StartCoroutine(StartGui());
    }

    private UI_PACK GetSpecialPlayImage(GlobalDefines.MJ_SPECIAL_PLAY type)
    {
      // Maps the game's special-play type to its title image; any other type gives INVALID, and
      // StartGui then draws no event title.
      switch (type)
      {
        case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_RIVAL:
          return UI_PACK.TITLE_EVENT_HOJUCSU;
        case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_HANDICAP:
          return UI_PACK.TITLE_EVENT_GUKCHA;
        case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_PLAYSTYLE:
          return UI_PACK.TITLE_EVENT_DONGRYU;
        case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_PLAYSTYLE_UPMOST:
          return UI_PACK.TITLE_EVENT_JINDONGRYU;
        case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_MOO:
          return UI_PACK.TITLE_EVENT_MUHYUNGRYU;
        case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_WINNING_STREAK:
          return UI_PACK.TITLE_EVENT_5YUNSEONG;
        case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_LOOSER:
          return UI_PACK.TITLE_EVENT_PAEJA;
        case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_RANK1:
          return UI_PACK.TITLE_EVENT_1WEE;
        case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_COUNTRY:
          return UI_PACK.TITLE_EVENT_FLAG;
        case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_BREAKAWAY:
          return UI_PACK.TITLE_EVENT_BULAN;
        case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_VIP:
          return UI_PACK.TITLE_EVENT_VIP;
        default:
          return UI_PACK.INVALID;
      }
    }

    /// <summary>
    /// 플레이어 추가.
    /// 스코어, 랭킹 등등.
    /// </summary>
    IEnumerator StartGui()
    {
      // Stays true until the end of the reveal; if on_rematch_start stops the coroutine early, it
      // resets the flag itself.
      m_bAnimation = true;

      // Help and lobby buttons are hidden during the result screen; on_rematch_start shows them
      // again.
      sceneHud.GetUiGame().setViewButton(CUiGame.GAME_BUTTON.BTN_HELP, false);
      sceneHud.GetUiGame().setViewButton(CUiGame.GAME_BUTTON.BTN_LOBBY, false);

      Vector2 vLine = new Vector2(73, 2);
      Vector2 vPlayerLine = new Vector2(177, 2);

      // Only slot 0 is compared, so the flower effect plays only when the local player finished
      // first.
      if (resultPlayers[0].player_index == m_scpGame.GetMyIndex())
      {
        C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_FINAL_RESULT_FLOWER);
      }
      // bg
      mUiBgUser.addUiSkin((int)UI_PACK.BG, -1, new Rect(TITLE_X, TOP_Y, 101, 510), new RectOffset(8, 8, 118, 118));

      // One 205-wide background per rank column, with 118 px top and bottom borders kept
      // unstretched by the RectOffset.
      mUiBgUser.addUiSkin((int)UI_PACK.BG, -1, new Rect(USER_X + (USER_GAP * 0), TOP_Y, 205, 510), new RectOffset(8, 8, 118, 118));
      mUiBgUser.addUiSkin((int)UI_PACK.BG, -1, new Rect(USER_X + (USER_GAP * 1), TOP_Y, 205, 510), new RectOffset(8, 8, 118, 118));
      mUiBgUser.addUiSkin((int)UI_PACK.BG, -1, new Rect(USER_X + (USER_GAP * 2), TOP_Y, 205, 510), new RectOffset(8, 8, 118, 118));
      mUiBgUser.addUiSkin((int)UI_PACK.BG, -1, new Rect(USER_X + (USER_GAP * 3), TOP_Y, 205, 510), new RectOffset(8, 8, 118, 118));

      int nMainTitleY = 24;

    // When an event title is shown, the main title moves up from offset 24 to 12 to make room.
    UI_PACK specialplay = GetSpecialPlayImage(m_scpGame.get_special_play());
    if (specialplay != UI_PACK.INVALID)
    {
      mUiBgUser.addUi((int)specialplay, TITLE_X + 14, TOP_Y + 171);
      nMainTitleY = 12;
    }

    // 'things to celebrate'
    mUiBgUser.addUi((int)UI_PACK.TITLE_MAIN, TITLE_X + 16, TOP_Y + nMainTitleY);

    // line
    mUiBgUser.addUi((int)UI_PACK.BG_LINE, TITLE_X + 14, TOP_Y + 199);
    mUiBgUser.setSize(null, vLine);

    yield return new WaitForSeconds(0.5f);

    mUiBgUser.addUi((int)UI_PACK.TITLE_USERNAME, TITLE_X + 14, TOP_Y + 210);

    // line
    mUiBgUser.addUi((int)UI_PACK.BG_LINE, TITLE_X + 14, TOP_Y + 264);
    mUiBgUser.setSize(null, vLine);

    // Columns appear in rank order, 0.4 s apart; each addPlayer also plays that column's rank
    // effect and sound.
    addPlayer(0);
    yield return new WaitForSeconds(0.4f);
    addPlayer(1);
    yield return new WaitForSeconds(0.4f);
    addPlayer(2);
    yield return new WaitForSeconds(0.4f);
    addPlayer(3);

    yield return new WaitForSeconds(0.2f);

    // 점수.
    for (int playerIndex = 0; playerIndex < resultPlayers.Length; ++playerIndex)
    {
      // Effect x runs the opposite way to UI x: column 0 gives 402 - (116 + 22) = 264, and each
      // later column moves 210 lower. The depth is -288 + 48 + 264 = 24.
      C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_FINAL_SCORE_MENU_A,
        new Vector3(402f - (USER_X + playerIndex * USER_GAP + 22), 0,
          -288f + TOP_Y + 264));
    }

    mUiBgUser.addUi((int)UI_PACK.TITLE_SCORE, TITLE_X + 14, TOP_Y + 284);
    mUiBgUser.addUi((int)UI_PACK.BG_LINE, TITLE_X + 14, TOP_Y + 325);
    mUiBgUser.setSize(null, vLine);

    // 점수 꾸밈 글자
    CQuadGroup qGroup = mUiBgUser.readyNumber((int)UI_PACK.SCORE_0, (int)UI_PACK.SCORE_MINUS, (int)GROUP_BASE.BASE_SCORE);

    // One number group serves all four score numbers, while each column's change number gets a
    // fresh readyNumber call on the variance group.
    for (int idx = 0; idx < resultPlayers.Length; idx++)
    {
      int nOffX = USER_X + (idx * USER_GAP);
      int nOffY = TOP_Y;

      // line
      mUiBgUser.addUi((int)UI_PACK.BG_LINE, nOffX + 14, nOffY + 325);
      mUiBgUser.setSize(null, vPlayerLine);

      CFinalResultPlayer player = resultPlayers[idx];

      // score
      int widthException = mUiBgUser.getWidth((int)UI_PACK.SCORE_POINT);
      // Centred on the column less half the point suffix's width; addNumber returns the x where
      // the suffix is then placed.
      int nX = qGroup.addNumber(player.score,
          new Vector2(nOffX + USER_CENTER - (widthException / 2), nOffY + 273),
          13, CQuadGroup.ALIGN.CENTER);
      mUiBgUser.addUi((int)UI_PACK.SCORE_POINT, nX, nOffY + 273);

      // score variance
      int iDrawNumber = player.score - m_scpGame.get_starting_score();
      CQuadGroup qGroupVariance;
      // Zero falls into the plus branch. A positive change is negated and paired with the plus
      // sprite in readyNumber, the same pattern GP and experience use, while a negative change
      // keeps its value with the minus sprites; a score of 30000 against a start of 25000 is drawn
      // from -5000.
      if (iDrawNumber >= 0)
      {
        widthException = mUiBgUser.getWidth((int)UI_PACK.SCORE_PLUS_POINT);
        qGroupVariance = mUiBgUser.readyNumber((int)UI_PACK.SCORE_PLUS_0,
                         (int)UI_PACK.SCORE_PLUS, (int)GROUP_BASE.BASE_SCORE_VARIANCE);
        nX = qGroupVariance.addNumber(iDrawNumber * -1,
            new Vector2(nOffX + USER_CENTER - (widthException / 2), nOffY + 299),
            9, CQuadGroup.ALIGN.CENTER);
        mUiBgUser.addUi((int)UI_PACK.SCORE_PLUS_POINT, nX, nOffY + 299);
      }
      else
      {
        widthException = mUiBgUser.getWidth((int)UI_PACK.SCORE_MINUS_POINT);
        qGroupVariance = mUiBgUser.readyNumber((int)UI_PACK.SCORE_MINUS_0,
                         (int)UI_PACK.SCORE_MINUS_MINUS, (int)GROUP_BASE.BASE_SCORE_VARIANCE);
        nX = qGroupVariance.addNumber(iDrawNumber, new Vector2(nOffX + USER_CENTER - (widthException / 2), nOffY + 299),
            9, CQuadGroup.ALIGN.CENTER);
        mUiBgUser.addUi((int)UI_PACK.SCORE_MINUS_POINT, nX, nOffY + 299);
      }

      // soundcheck
      if (player.player_index == m_scpGame.GetMyIndex())
      {
        // Only the local player's row beeps: rising, falling or no-change according to the sign.
        playPointSound(iDrawNumber);
      }
    }

    yield return new WaitForSeconds(0.5f);

    for (int playerIndex = 0; playerIndex < resultPlayers.Length; ++playerIndex)
    {
      // Same column-mirrored x as the first effect row, with depth -295 + 48 + 325 = 78.
      C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_FINAL_SCORE_MENU_B,
        new Vector3(402f - (USER_X + playerIndex * USER_GAP + 22), 0,
          -295f + TOP_Y + 325));
    }

    // 유저 변동 타이틀.
    mUiBgUser.addUi((int)UI_PACK.TITLE_GP, TITLE_X + 14, TOP_Y + 334);
    mUiBgUser.addUi((int)UI_PACK.BG_LINE, TITLE_X + 14, TOP_Y + 365);
    mUiBgUser.setSize(null, vLine);

    for (int idx = 0; idx < resultPlayers.Length; idx++)
    {
      int nOffX = USER_X + (idx * USER_GAP);
      int nOffY = TOP_Y;

      // line
      mUiBgUser.addUi((int)UI_PACK.BG_LINE, nOffX + 14, nOffY + 365);
      mUiBgUser.setSize(null, vPlayerLine);

      // 사용자 성과
      UI_PACK ups = UI_PACK.GP_MINUS;

      // Positive GP swaps GP_MINUS for GP_PLUS and is negated, so zero and gains go through the
      // plus path and losses keep the minus sprite.
      int iDrawNumber = resultPlayers[idx].variance_gp;

      if (iDrawNumber >= 0)
      {
        ups = UI_PACK.GP_PLUS;
        iDrawNumber = iDrawNumber * -1;
      }

      // Each column calls readyNumber again on the same GP group id.
      qGroup = mUiBgUser.readyNumber((int)UI_PACK.GP_0, (int)ups, (int)GROUP_BASE.BASE_GP);
      int nItemWidth = 12;
      int nX = qGroup.addNumber(iDrawNumber,
          new Vector2(nOffX + USER_CENTER - nItemWidth, nOffY + 333 + 2),
          14, CQuadGroup.ALIGN.CENTER);
      mUiBgUser.addUi((int)UI_PACK.GP, nX, nOffY + 333 + 2);

      // soundcheck
      if (resultPlayers[idx].player_index == m_scpGame.GetMyIndex())
      {
        playPointSound(resultPlayers[idx].variance_gp);
      }
    }

    yield return new WaitForSeconds(0.5f);

    // 사용자 레벨 상승.
    // Effect Obj
    for (int playerIndex = 0; playerIndex < resultPlayers.Length; ++playerIndex)
    {
      C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_FINAL_SCORE_MENU_C,
        new Vector3(402f - (USER_X + playerIndex * USER_GAP + 22), 0,
          -276f + TOP_Y + 365));
    }
    mUiBgUser.addUi((int)UI_PACK.TITLE_EXP, TITLE_X + 14, TOP_Y + 393);
    mUiBgUser.addUi((int)UI_PACK.BG_LINE, TITLE_X + 14, TOP_Y + 444);
    mUiBgUser.setSize(null, vLine);

    int expIconY = TOP_Y + 394;
    for (int idx = 0; idx < resultPlayers.Length; ++idx)
    {

      int nOffX = USER_X + (idx * USER_GAP);
      int nOffY = TOP_Y;

      // line
      mUiBgUser.addUi((int)UI_PACK.BG_LINE, nOffX + 14, nOffY + 444);
      mUiBgUser.setSize(null, vPlayerLine);

      // The vs-CPU tutorial shows a fixed image in place of experience numbers, unless in preview.
      if (m_scpGame.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU && !bTest)
      {
        int widthException = mUiBgUser.getWidth((int)UI_PACK.EXP_EXCEPTION_SINGLE);
        mUiBgUser.addUi((int)UI_PACK.EXP_EXCEPTION_SINGLE, nOffX + USER_CENTER - widthException / 2, nOffY + 394);
      }
      else
      {
        int expY = expIconY;
        if (resultPlayers[idx].player_index == m_scpGame.GetMyIndex())
        {
          // The local player's row sits 15 px higher, leaving room below for MyExpAni's gauge.
          expY = TOP_Y+379;
        }
        // 사용자 경험치
        UI_PACK ups = UI_PACK.SCORE_MINUS;

        // C# integer division truncates toward zero and the remainder takes the dividend's sign,
        // so both parts share the experience change's sign. If the divisor were 10, 33 would give
        // 3 and 3, and -22 would give -2 and -2.
        int dragon_var = resultPlayers[idx].variance_exp / (int)GlobalDefines.mj_multy_rule.MJMR_EXP_PER_PHOENIX;
        int phoenix_var = resultPlayers[idx].variance_exp % (int)GlobalDefines.mj_multy_rule.MJMR_EXP_PER_PHOENIX;

        // Gains and zero go through the plus path with negated parts; losses keep the default
        // minus sprite.
        if (dragon_var >= 0 && phoenix_var >= 0)
        {
          ups = UI_PACK.SCORE_PLUS2;
          dragon_var = dragon_var * -1;
          phoenix_var = phoenix_var * -1;
        }

        // Each column has its own group, BASE_EXP_1 plus the column, so alignUi can centre that
        // column's pair of numbers on its own.
        int nIdxForExpGroup = idx + (int)GROUP_BASE.BASE_EXP_1;

        qGroup = mUiBgUser.readyNumber((int)UI_PACK.SCORE_0, (int)ups, nIdxForExpGroup);
        int nX = qGroup.addNumber(dragon_var,
          new Vector2(nOffX, expY), 14, CQuadGroup.ALIGN.LEFT);
        mUiBgUser.addUi((int)UI_PACK.EXP_DRAGON, nIdxForExpGroup, nX, expY);
        // A 10 px spacer between the dragon icon and the phoenix number, matching the nX + 10
        // passed to the next addNumber.
        mUiBgUser.addDummy(nIdxForExpGroup, new Vector2(10, 0));

        nX = qGroup.addNumber(phoenix_var,
          new Vector2(nX + 10, expY), 14, CQuadGroup.ALIGN.LEFT);
        mUiBgUser.addUi((int)UI_PACK.EXP_PHOENIX, nIdxForExpGroup, nX, expY);

        //용숫자와 봉숫자 합쳐서 중앙 정렬해준다.
        qGroup.alignUi(new Vector2(nOffX + USER_CENTER, expY), CQuadGroup.ALIGN.CENTER);

        // soundcheck
        if (resultPlayers[idx].player_index == m_scpGame.GetMyIndex())
        {
          playPointSound(resultPlayers[idx].variance_exp);
        }
      }
    }

    // The animated gauge runs only where experience numbers were shown, and the reveal waits for
    // it to finish.
    if (m_scpGame.m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU || bTest)
    {
      yield return StartCoroutine(MyExpAni());
    }

    yield return new WaitForSeconds(0.5f);

    // 사용자 페널티 감점.
    mUiBgUser.addUi((int)UI_PACK.TITLE_PENALTY, TITLE_X + 14, TOP_Y + 461);

    for (int idx = 0; idx < resultPlayers.Length; idx++)
    {
      int nOffX = USER_X + (idx * USER_GAP);
      int nOffY = TOP_Y;

      // The uma icon appears only on flagged rows; for the local row a flagged uma plays a falling
      // beep here, and the call below then maps the flag to 0 and its absence to -1.
      if (resultPlayers[idx].uma)
      {
        mUiBgUser.addUi((int)UI_PACK.UMA, nOffX + 58, nOffY + 456);
        if (resultPlayers[idx].player_index == m_scpGame.GetMyIndex())
        {
          CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_BEEPNEGATIVE);
        }
      }

      // soundcheck
      if (resultPlayers[idx].player_index == m_scpGame.GetMyIndex())
      {
        playPointSound(resultPlayers[idx].uma ? 0 : -1);
      }
    }

    m_bAnimation = false;
  }


  /// <summary>
  /// 내 경험치 변동 연출.
  /// </summary>
  IEnumerator MyExpAni()
  {
    // 본인 인덱스
    int nIdx = 0;
    // Looks for the rank slot holding the local seat; that slot's column hosts the gauge.
    for (; nIdx < resultPlayers.Length; nIdx++)
    {
      if (resultPlayers[nIdx].player_index == m_scpGame.GetMyIndex())
      {
        break;
      }
    }
    CFinalResultPlayer player = resultPlayers[nIdx];
    GlobalDefines.mj_exp_gauge_s score = m_scpGame.get_final_gauge();

    // The grade is clamped to the last index of the experience table, so it can index s_exp_table.
    int baseGrade = Mathf.Min(score.level, GlobalDefines.s_exp_table.Length - 1);
    // The gauge's current experience is split into a dragon count and a phoenix remainder, the
    // same split used for the change.
    int baseDragon = score.current_exp / (int)GlobalDefines.mj_multy_rule.MJMR_EXP_PER_PHOENIX;
    int basePhoenix = score.current_exp % (int)GlobalDefines.mj_multy_rule.MJMR_EXP_PER_PHOENIX;

    int varDragon = player.variance_exp / (int)GlobalDefines.mj_multy_rule.MJMR_EXP_PER_PHOENIX;
    int varPhoenix = player.variance_exp % (int)GlobalDefines.mj_multy_rule.MJMR_EXP_PER_PHOENIX;

    // Only a negative change counts as a loss; zero goes with gains. iVar is the step direction
    // for each tick.
    bool varPlus = true;
    if (player.variance_exp < 0)
    {
      varPlus = false;
    }

    int iVar = varPlus ? 1 : -1;

    // A gauge at or above 297 is capped there, and any gain is dropped so nothing animates upward.
    if (score.current_exp >= 297)
    {
      score.current_exp = 297;
      if (varPlus)
      {
        varDragon = 0;
        varPhoenix = 0;
      }
    }

    // At grades up to DRAGON14, losses are dropped, so no downward animation runs there.
    if (baseGrade <= ((int)GlobalDefines.UserLevelType.DRAGON14))
    {
      if (!varPlus)
      {
        varDragon = 0;
        varPhoenix = 0;
      }
    }

    // Column of the local player's slot; the dragon and phoenix balls and counters are drawn in it
    // at fixed offsets.
    int nOffX = USER_X + (nIdx * USER_GAP);
    int tempX = 0;
    int myExpBallY = TOP_Y + 407;
    int myExpY = TOP_Y + 412;

    // 아이콘
    mUiBgUser.addUi((int)UI_PACK.BALL_DRAGON, nOffX + 23, myExpBallY);
    mUiBgUser.addUi((int)UI_PACK.DRAGON_X, nOffX + 50, myExpY);
    mUiBgUser.addUi((int)UI_PACK.BALL_PHOENIX, nOffX + 108, myExpBallY);
    mUiBgUser.addUi((int)UI_PACK.PHOENIX_X, nOffX + 135, myExpY);

    // TE_UI_SCENE marks "no grade change pending"; a step that crosses a grade stores the level-up
    // or level-down effect here, and the next pass shows it.
    C2DEffectManager.EFFECT effect = C2DEffectManager.EFFECT.TE_UI_SCENE;
    bool bEffDragon = false;
    bool bEffPhoenix = false;

    // Each pass shows the effects flagged by the previous step, redraws both counters, handles any
    // pending grade change, then steps one unit. Phoenix units are used up before dragon units,
    // and the loop ends once both remaining changes are zero.
    while (true)
    {
      if (bEffDragon)
      {
        C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_FINAL_SCORE_EXP_CIRCLE,
                                             new Vector3((float)(nOffX + 23 + 13) * -1, 0, myExpBallY + 13));
        bEffDragon = false;
      }

      if (bEffPhoenix)
      {
        C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_FINAL_SCORE_EXP_CIRCLE,
                                             new Vector3((float)(nOffX + 108 + 13) * -1, 0, myExpBallY + 13));
        bEffPhoenix = false;
      }

      // Gives the ring effects time to show before the counters change.
      if (C2DEffectManager.Instance.isEffectExist(C2DEffectManager.EFFECT.TE_FINAL_SCORE_EXP_CIRCLE) == true)
      {
        yield return new WaitForSeconds(0.2f);
      }

      // Both counter groups are cleared before redrawing, so old numbers do not pile up.
      mUiBgUser.clearGroup((int)GROUP_BASE.BASE_MY_EXP_DRAGON);
      mUiBgUser.clearGroup((int)GROUP_BASE.BASE_MY_EXP_PHOENIX);

      // The dragon limit comes from the table entry for the current grade divided by
      // MJMR_EXP_PER_PHOENIX; it is read before the step, so after a grade change the new limit
      // applies from the next pass.
      int maxDragon = GlobalDefines.s_exp_table[baseGrade] / (int)GlobalDefines.mj_multy_rule.MJMR_EXP_PER_PHOENIX;

      // 용
      CQuadGroup qGroup = mUiBgUser.readyNumber((int)UI_PACK.DRAGON_0, -1, (int)GROUP_BASE.BASE_MY_EXP_DRAGON);
      // Draws "current/limit" for dragons and "current/MJMR_EXP_PER_PHOENIX" for phoenixes, with
      // negative counts shown as 0.
      tempX = qGroup.addNumber(baseDragon >= 0 ? baseDragon : 0, 
                               new Vector2(nOffX + 62 - 2, myExpY), 9, CQuadGroup.ALIGN.LEFT);
      mUiBgUser.addUi((int)UI_PACK.DRAGON_SLASH, (int)GROUP_BASE.BASE_MY_EXP_DRAGON, tempX, myExpY);
      tempX = qGroup.addNumber(maxDragon,
                               new Vector2(tempX + 10 - 2, myExpY), 9, CQuadGroup.ALIGN.LEFT);

      // 봉
      qGroup = mUiBgUser.readyNumber((int)UI_PACK.PHOENIX_0, -1, (int)GROUP_BASE.BASE_MY_EXP_PHOENIX);
      tempX = qGroup.addNumber(basePhoenix >= 0 ? basePhoenix : 0, 
                               new Vector2(nOffX + 148 - 2, myExpY), 9, CQuadGroup.ALIGN.LEFT);
      mUiBgUser.addUi((int)UI_PACK.PHOENIX_SLASH, (int)GROUP_BASE.BASE_MY_EXP_PHOENIX, tempX, myExpY);
      tempX = qGroup.addNumber((int)GlobalDefines.mj_multy_rule.MJMR_EXP_PER_PHOENIX,
                               new Vector2(tempX + 10 - 2, myExpY), 9, CQuadGroup.ALIGN.LEFT);

      yield return new WaitForSeconds(0.2f);

      C2DEffectManager.Instance.removeEffects(C2DEffectManager.EFFECT.TE_FINAL_SCORE_EXP_CIRCLE);

      #region 랭크 변경 (상승)
      // A grade change flagged by the last step: gains show the popup, losses a smaller effect by
      // the dragon ball.
      if (effect != C2DEffectManager.EFFECT.TE_UI_SCENE)
      {
        if (varPlus == true)
        {
          // varPlus is always true in this branch, so preGrade is the grade before the rise.
          int preGrade = baseGrade + (varPlus == true ? -1 : 1);

          CUtil.Log("LEVEL CHANGE : " + preGrade + " => " + baseGrade);

          mUiPopup.addUiSkin((int)UI_POPUP.WINDOW_OUT, -1, new Rect(344, 155, 272, 250), new RectOffset(6, 6, 28, 50));
          mUiPopup.addUiSkin((int)UI_POPUP.WINDOW_IN, -1, new Rect(360, 211, 240, 175), new RectOffset(4, 4, 4, 4));

          Texture2D texTitle = CResourceManager.Instance.Load("UiImage/common/UiGame/UiResult/final/Fresult_exp_popup_up", "png") as Texture2D;
          mPopupTitle.setType(CUiPhoto.eType.PT_RANK);
          mPopupTitle.setPhoto(texTitle);
          mPopupTitle.setPosition(this.gameObject, new Vector2(447, 173), 90f);
          mPopupTitle.setView(true);

          // 레벨 업 사운드
          CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_POPALERT);

          // The popup shows the old grade image first and switches to the new one after 1.25 s.
          string imgPath = levelTextureName((GlobalDefines.UserLevelType)preGrade);
          Texture2D texRank = CResourceManager.Instance.Load(imgPath, "png") as Texture2D;
          mPopupRank.setType(CUiPhoto.eType.PT_RANK);
          mPopupRank.setPhoto(texRank);
          mPopupRank.setPosition(this.gameObject, new Vector2(416, 274), 90f);
          mPopupRank.setView(true);

          C2DEffectManager.Instance.playEffect(effect);

          yield return new WaitForSeconds(1.25f);

          imgPath = levelTextureName((GlobalDefines.UserLevelType)baseGrade);
          texRank = CResourceManager.Instance.Load(imgPath, "png") as Texture2D;
          mPopupRank.setPhoto(texRank);

          // The local player's hexagon in the shared UI is swapped for the new grade's icon at the
          // same place.
          if (mObjMyRank != null)
          {
            CUiBase cUiBase = sceneHud.GetUiId();
            cUiBase.removeUi(mObjMyRank);
            mObjMyRank = cUiBase.addUi((int)CGlobal.GET_GRADE_UI_ID((GlobalDefines.UserLevelType)baseGrade), 1);
            cUiBase.setPos(null, nOffX + 74, TOP_Y + 197);
          }

          yield return new WaitForSeconds(3.5f);

          // The popup is taken down after 3.5 s, before counting resumes.
          mUiPopup.clearGroup(-1);
          mPopupTitle.setView(false);
          mPopupRank.setView(false);
        }
        #endregion

        #region 랭크 변경 (하락)
        else
        {
          // The level-down effect plays beside the dragon ball, and the hexagon swaps after 1.3 s.
          C2DEffectManager.Instance.playEffect(effect,
            new Vector3((float)(nOffX + 23 - 13) * -1, 0, myExpBallY + 15));

          yield return new WaitForSeconds(1.3f);

          if (mObjMyRank != null)
          {
            CUiBase cUiBase = sceneHud.GetUiId();
            cUiBase.removeUi(mObjMyRank);
            mObjMyRank = cUiBase.addUi((int)CGlobal.GET_GRADE_UI_ID((GlobalDefines.UserLevelType)baseGrade), 1);
            cUiBase.setPos(null, nOffX + 74, TOP_Y + 197);
          }
        }
        #endregion

        // Resetting to the sentinel keeps the grade change from being handled twice.
        C2DEffectManager.Instance.removeEffects(effect);
        effect = C2DEffectManager.EFFECT.TE_UI_SCENE;
      }

      // The exit check comes after the redraw, so the final values are always drawn.
      if (varDragon == 0 && varPhoenix == 0)
      {
        break;
      }

      // Carry and borrow: reaching MJMR_EXP_PER_PHOENIX phoenixes adds a dragon and resets
      // phoenixes to 0, while dropping below 0 takes a dragon and sets phoenixes to one below the
      // divisor.
      if (varPhoenix != 0)
      {
        varPhoenix -= iVar;
        basePhoenix += iVar;
        bEffPhoenix = true;

        if (basePhoenix >= (int)GlobalDefines.mj_multy_rule.MJMR_EXP_PER_PHOENIX)
        {
          baseDragon += 1;
          bEffDragon = true;
          basePhoenix = 0;
        }
        else if (basePhoenix < 0)
        {
          baseDragon -= 1;
          bEffDragon = true;
          basePhoenix = ((int)GlobalDefines.mj_multy_rule.MJMR_EXP_PER_PHOENIX - 1);
        }
      }
      else if (varDragon != 0)
      {
        varDragon -= iVar;
        baseDragon += iVar;
        bEffDragon = true;
      }

      // Reaching the dragon limit on a gain starts the next grade at 0 dragons and flags the
      // level-up effect for the next pass.
      if (baseDragon >= maxDragon && varPlus == true)
      {
        // At the last table entry there is no higher grade, so the gauge freezes full and all
        // remaining change is dropped.
        if (baseGrade + 1 < GlobalDefines.s_exp_table.Length)
        {
          baseGrade += 1;
          effect = C2DEffectManager.EFFECT.TE_FINAL_SCORE_LEVEL_UP;
          baseDragon = 0;
          bEffDragon = true;
        }
        else
        {      
          baseDragon = maxDragon;
          bEffDragon = true;
          basePhoenix = 0;
          bEffPhoenix = true;
          varDragon = 0;
          varPhoenix = 0;
        }
      }
      else if (baseDragon < 0 && varPlus == false)
      {
        // Grades can only drop while the lower grade stays above DRAGON14; otherwise the gauge
        // stops at zero and the rest of the loss is dropped.
        if (baseGrade - 1 > (int)GlobalDefines.UserLevelType.DRAGON14)
        {
          baseGrade -= 1;
          effect = C2DEffectManager.EFFECT.TE_FINAL_SCORE_LEVEL_DOWN;

          // After a drop, dragons restart at the new grade's limit minus one.
          baseDragon = GlobalDefines.s_exp_table[baseGrade] / (int)GlobalDefines.mj_multy_rule.MJMR_EXP_PER_PHOENIX - 1;
          bEffDragon = true;
        }
        else
        {       
          baseDragon = 0;
          bEffDragon = true;
          basePhoenix = 0;
          bEffPhoenix = true;
          varDragon = 0;
          varPhoenix = 0;
        }
      }
    }
  }

  #endregion


  private void addPlayer(int rank_idx)
  {
    // 랭킹별 범위 효과
    C2DEffectManager.EFFECT BaseAni = C2DEffectManager.EFFECT.TE_FINAL_SCORE_NO01_LOOP + rank_idx;
    // The rank effects are consecutive enum values, so rank_idx picks this column's effect.
    C2DEffectManager.Instance.playEffect(BaseAni);

    CFinalResultPlayer finalPlayer = resultPlayers[rank_idx];
    CPlayer player = m_scpGame.get_player(finalPlayer.player_index);

      // The local player is recognised here by uid, not by seat index.
      bool bMe = (player.uid == sceneHud.m_scpGame.GetMyUID()) ? true : false;

    if(bMe)
    {
      // 점수 효과
      if(rank_idx == 0)
      {
        C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_FINAL_RESULT_BG_1_LOOP, new Vector3(0, 0, 0));
      }
      else
      {
        // The highlight for the local player follows the column: rank 1 at x 14, rank 2 at -196,
        // rank 3 at -406; first place uses its own effect at the origin.
        C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_FINAL_RESULT_BG_LOOP, new Vector3(-USER_GAP*(rank_idx-1) + 14, 0, -35));
      }
    }

    GUIQuadObj obj;

    CUiBase cUiBase = sceneHud.GetUiId();

    // Without the shared UI base, the column gets its effects but no frame, avatar, icon, name or
    // sound.
    if (cUiBase == null)
    {
      return;
    }

    int nOffX = USER_X + rank_idx * USER_GAP;
    int nOffY = TOP_Y;

    // avatar main frame
    mUiBgUser.addUiSkin((int)UI_PACK.BG_AVARTA, -1, new Rect(nOffX + 42, nOffY + 25, 122, 162), new RectOffset(1, 1, 1, 1));

    // avatar
    if (player.get_rematch_state() != GlobalDefines.MJ_REMATCH_STATE.MJ_REMATCH_FAIL_LACK_USER)
    {
        // A player marked as having left gets no photo and no drawn avatar.
        sceneHud.GetUiUserInfo().SetUserPhotoPos(player.uid, this.gameObject, new Vector2(nOffX + 43, nOffY + 26));

      if (!player.get_use_photo())
      {
        int iImgNo = player.get_image_num();
        if (iImgNo < 0) iImgNo = 0;
        // Negative image numbers become 0, and the number is then offset by 72 to reach the avatar
        // entries of the shared UI base.
        iImgNo += 72;
        obj = cUiBase.addUi(iImgNo, 1);
        cUiBase.setPos(obj, nOffX + 43, nOffY + 26);
        // Stored by seat so update_rematch_state can remove it if this player leaves.
        mObjAvatas[finalPlayer.player_index] = obj;
      }
    }

    int iTitleIdx = player.get_grade();

    if (bTest)
    {
      if (bMe)
      {
        GlobalDefines.mj_exp_gauge_s score = m_scpGame.get_final_gauge();
        iTitleIdx = score.level;
      }
    }

    // The grade is clamped to the table's last index so GET_GRADE_UI_ID always gets a grade the
    // table has.
    if (iTitleIdx >= GlobalDefines.s_exp_table.Length)
    {
      iTitleIdx = GlobalDefines.s_exp_table.Length - 1;
    }

    // 육각형 아이콘
    obj = cUiBase.addUi((int)CGlobal.GET_GRADE_UI_ID((GlobalDefines.UserLevelType)iTitleIdx), 1);
    cUiBase.setPos(obj, nOffX + 74, nOffY + 197);

    if (bMe)
    {
      // Kept so MyExpAni can replace the local hexagon after a grade change.
      mObjMyRank = obj;
    }

    // 사용자 닉
    sceneHud.AddText(this.gameObject, player.strName, new Vector2(nOffX + 103, nOffY + 232), TextAnchor.UpperCenter);

    // line
    mUiBgUser.addUi((int)UI_PACK.BG_LINE, nOffX + 14, nOffY + 264);
    mUiBgUser.setSize(null, new Vector2(177, 2));

    // sound check
    CSoundManager.SFX v = CSoundManager.SFX.EFF_FINALRESGLOSE;

    // First place plays the win sound; any other rank plays a sound chosen by whether its score is
    // at or below zero.
    switch (rank_idx)
    {
      case 0: v = CSoundManager.SFX.EFF_FINALRESWIN; break;
      case 1:
        v = (
            (player.get_score() <= 0)
            ? CSoundManager.SFX.EFF_FINALRESGLOSE
            : CSoundManager.SFX.EFF_FINALRESLOSE
           );
        break;
      case 2:
        v = (
            (player.get_score() <= 0)
            ? CSoundManager.SFX.EFF_FINALRESGLOSE
            : CSoundManager.SFX.EFF_FINALRESLOSE
           );
        break;
      case 3:
        v = (
            (player.get_score() <= 0)
            ? CSoundManager.SFX.EFF_FINALRESGLOSE
            : CSoundManager.SFX.EFF_FINALRESLOSE
           );
        break;
    }

    CSoundManager.Instance.PlaySound(v);

  }

  /// <summary>
  /// Animations the done.
  /// True = Done.
  /// False = Not Done.
  /// </summary>
  /// <returns>The done.</returns>
  public bool animation_done()
  {
    // Also true before StartGui has first started, since the flag starts false.
    return (m_bAnimation == false);
  }

  #region GUI

  /// <summary>
  /// Raises the GUI event.
  /// </summary>
  void OnGUI()
  {
    CUtil.ReviseScale();

    // The rematch message is drawn whenever set, even when the view flags hide the buttons.
    if (mStrRematch != null)
    {
      CUtil.BeginFontScale();

      GUI.Label(CUtil.FontScaleRect(0f, 538, CUtil.UiWidth(), 40),
                mStrRematch, sceneHud.m_scpGlobal.m_skin.GetStyle("DialogLabelUpper"));
      CUtil.EndFontScale();
    }

    if (m_bView[(int)VIEW_UI.VIEW_BG] == false)
    {
      return;
    }

    if (m_bView[(int)VIEW_UI.VIEW_BASE] == false)
    {
      return;
    }

    // While a dialog is open, buttons drawn after this line get no input.
    GUI.enabled = !sceneHud.GetUiDialog().IsShow();

    // Sends the request and disables the button until update_rematch_state enables it again.
    if (m_btnRematch.OnGui())
    {
      sceneHud.m_scpGlobal.m_scpSocketGame.request_rematch();
      m_btnRematch.setEnable(false);
    }

    if (m_btnExit.OnGui())
    {
      m_scpGame.ExitGameRoom();
    }
  }
  #endregion

   
  private void playPointSound(int _point)
  {
    // Positive values play the rising beep, negative the falling one, and zero the no-change beep.
    if (_point > 0)
    {
      CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_BEEPPOSITIVE);
    }
    else if (_point < 0)
    {
      CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_BEEPNEGATIVE);
    }
    else
    {
      CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_BEEPNOCHANGE);
    }
  }

  /// <summary>
  /// 리매치 관련.
  /// </summary>
  public void update_rematch_state()
  {
    // Returns without effect before prestartup has set the game object.
    if (m_scpGame == null)
    {
      return;
    }

    // Recomputed from scratch from the players' current rematch states each time.
    m_rematch_impossible = false;

    GlobalDefines.MJ_REMATCH_STATE my_state = GlobalDefines.MJ_REMATCH_STATE.MJ_REMATCH_NONE;
    bool my_rematch = false;
    bool bGlodLack = false;
    bool bUserLack = false;
    int nUserLackCount = 0;
    for (sbyte i = 0; i < GlobalDefines.user_count; ++i)
    {
      CPlayer player = m_scpGame.get_player(i);
      if (player == null)
      {
        continue;
      }

      // Records the local player's own state and request, used for the message and the
      // solo-rematch check below.
      if (i == m_scpGame.GetMyIndex())
      {
        my_state = player.get_rematch_state();
        my_rematch = player.get_rematch();
      }

      switch (player.get_rematch_state())
      {
        case GlobalDefines.MJ_REMATCH_STATE.MJ_REMATCH_OK:
          break;
        case GlobalDefines.MJ_REMATCH_STATE.MJ_REMATCH_FAIL_LACK_GP:
          bGlodLack = true;
          break;
        // A departed player's photo is moved off screen to y -300 and any drawn avatar is removed,
        // while leavers are counted for the solo-rematch case.
        case GlobalDefines.MJ_REMATCH_STATE.MJ_REMATCH_FAIL_LACK_USER:
          bUserLack = true;
          nUserLackCount += 1;

          // 이탈자 처리
          sceneHud.GetUiUserInfo().SetUserPhotoPos(player.uid, this.gameObject, new Vector2(0, -300));

          if (!player.get_use_photo())
          {
            if (mObjAvatas[i] != null)
            {
              sceneHud.GetUiId().removeUi(mObjAvatas[i]);
              mObjAvatas[i] = null;
            }
          }
          break;
      }

      CUtil.Log(i + " player : " + player.get_rematch_state());
    }

    // Only the three friend match types count as a set group.
    bool purpose_rematch = false;
    switch (m_scpGame.get_match_type())
    {
      case GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_QUARTER:
      case GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_HALF:
      case GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_FRIEND_SINGLE:
        purpose_rematch = true;
        break;
    }

    // In friend matches a leaver ends the rematch. A GP shortage ends it if it is the local
    // player's, or anyone's in a friend match; in other cases the rematch stays available.
    if (bUserLack && purpose_rematch)
    {
      m_rematch_impossible = true;
      mStrRematch = CStringTable.GetString("ST_GAME_REMATCH_FAIL_LEAVE");
    }
    else if (bGlodLack)
    {
      if (my_state == GlobalDefines.MJ_REMATCH_STATE.MJ_REMATCH_FAIL_LACK_GP)
      {
        m_rematch_impossible = true;
        mStrRematch = CStringTable.GetString("ST_GAME_REMATCH_FAIL_GP");
      }
      else if (purpose_rematch)
      {
        m_rematch_impossible = true;
        mStrRematch = CStringTable.GetString("ST_GAME_REMATCH_FAIL_UNABLE");
      }
    }

    // 리매치 표시 및 이펙트.
    for (int idx = 0; idx < GlobalDefines.user_count; ++idx)
    {
      // Each marker is chosen by the player's rank, with a cold-game rank sharing slot 3, and
      // shows only while a rematch is possible and that player has asked.
      CPlayer player = m_scpGame.get_player((sbyte)idx);
      if (player != null)
      {
        bool playback = (!m_rematch_impossible && player.get_rematch() == true) ? true : false;

        int idxGobj = 0;
        switch ((GlobalDefines.RANKING_TYPE)player.get_rank())
        {
          case GlobalDefines.RANKING_TYPE.RANKING_1ST:
            idxGobj = 0; break;
          case GlobalDefines.RANKING_TYPE.RANKING_2ND:
            idxGobj = 1; break;
          case GlobalDefines.RANKING_TYPE.RANKING_3RD:
            idxGobj = 2; break;
          case GlobalDefines.RANKING_TYPE.RANKING_4TH:
          case GlobalDefines.RANKING_TYPE.RANKING_COLDGAME:
            idxGobj = 3; break;
        }

        // The preview shows every marker, chosen by seat.
        if (bTest)
        {
          playback = true;
          idxGobj = idx;
        }

        if (m_goRematchRequest[idxGobj] == null)
        {
          continue;
        }

        Renderer[] rendererList = m_goRematchRequest[idxGobj].GetComponentsInChildren<Renderer>();
        // The first renderer's state stands for the marker's current visibility, so the button
        // state and animation change only when visibility actually flips.
        bool bRevealed = rendererList[0].enabled;
        CUtil.SetVisibleAll(m_goRematchRequest[idxGobj], playback);
        // When the local marker appears, the button shows cancel; when it hides, the button shows
        // restart again.
        if (bRevealed != playback)
        {
          if (idx == m_scpGame.GetMyIndex())
          {
            m_btnRematch.mOn = playback;
          }

          if (playback)
          {
            m_goRematchRequest[idxGobj].animation.Play();
          }
        }
      }
    }

    // The button follows the decision above, which also re-enables it after a click disabled it.
    m_btnRematch.setEnable(!m_rematch_impossible);

    // 나 혼자 남았을 때 리매치를 요청했다면, 새 매칭으로 이동.

    if (my_rematch == true && nUserLackCount == GlobalDefines.user_count - 1)
    {
      // Main matches are re-queued as a new match of the same play type; friend types leave the
      // flag unchanged.
      switch (m_scpGame.get_match_type())
      {
        case GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_QUARTER:
          m_scpGame.m_scpGlobal.m_bRematchOneUser = true;
          m_scpGame.m_scpGlobal.m_matchMakingType = CLobbyMatch.MATCH_MAKING_TYPE.MATCHMAKING_MAIN;
          m_scpGame.m_scpGlobal.m_matchPlayType = CLobbyMatch.MATCH_PLAY_TYPE.PLAY_TYPE_DONGPOONG;
          break;
        case GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_HALF:
          m_scpGame.m_scpGlobal.m_bRematchOneUser = true;
          m_scpGame.m_scpGlobal.m_matchMakingType = CLobbyMatch.MATCH_MAKING_TYPE.MATCHMAKING_MAIN;
          m_scpGame.m_scpGlobal.m_matchPlayType = CLobbyMatch.MATCH_PLAY_TYPE.PLAY_TYPE_BANJANG;
          break;
        case GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_MAIN_SINGLE:
          m_scpGame.m_scpGlobal.m_bRematchOneUser = true;
          m_scpGame.m_scpGlobal.m_matchMakingType = CLobbyMatch.MATCH_MAKING_TYPE.MATCHMAKING_MAIN;
          m_scpGame.m_scpGlobal.m_matchPlayType = CLobbyMatch.MATCH_PLAY_TYPE.PLAY_TYPE_DONG1;
          break;
      }

      // Leaves the room only once the solo-rematch flag is set.
      if (m_scpGame.m_scpGlobal.m_bRematchOneUser)
      {
        m_scpGame.ExitGameRoom();
      }
    }
  }

  public void on_rematch_start()
  {
    // Undoes StartGui's button hiding.
    sceneHud.GetUiGame().setViewButton(CUiGame.GAME_BUTTON.BTN_HELP, true);
    sceneHud.GetUiGame().setViewButton(CUiGame.GAME_BUTTON.BTN_LOBBY, true);

    // Stops any running reveal or experience count, then removes the effects and popup they may
    // have left on screen.
    StopAllCoroutines();
    C2DEffectManager.Instance.removeEffects(C2DEffectManager.EFFECT.TE_FINAL_SCORE_EXP_CIRCLE);
    C2DEffectManager.Instance.removeEffects(C2DEffectManager.EFFECT.TE_FINAL_SCORE_LEVEL_UP);
    C2DEffectManager.Instance.removeEffects(C2DEffectManager.EFFECT.TE_FINAL_SCORE_LEVEL_DOWN);

    mUiPopup.clearGroup(-1);
    mPopupTitle.setView(false);
    mPopupRank.setView(false);

    // Reset because the stopped coroutine never reaches its own reset.
    m_bAnimation = false;
  }

  /// <summary>
  /// 리매치 에니매이션이 다 끝났는지.
  /// </summary>
  /// <returns></returns>
  public bool rematch_animation_done()
  {
    // There is no rematch animation to wait for, so this always reports done.
    return true;
  }

  private string levelTextureName(GlobalDefines.UserLevelType level)
  {
    // Grades at or below DRAGON14 count down from it, so DRAGON14 maps to class_01 and the grade
    // below it to class_02. Higher grades count up, so DRAGON14 + 1 maps to level_01; D2 pads to
    // two digits.
    if (level <= GlobalDefines.UserLevelType.DRAGON14)
    {
      return string.Format("UiImage/common/UiGame/UiResult/final/Fresult_exp_popup_level_class_{0:D2}", ((int)GlobalDefines.UserLevelType.DRAGON14 - (int)level) + 1);
    }
    else
    {
      return string.Format("UiImage/common/UiGame/UiResult/final/Fresult_exp_popup_level_{0:D2}", (int)level - ((int)GlobalDefines.UserLevelType.DRAGON14));
    }
  }
  //임시 파이널 리절트 데이터

  #region 클래스 final result player

  private class CFinalResultPlayer
  {
    /// <summary>
    /// The seat of the player placed in this rank slot.
    /// </summary>
    public sbyte player_index;
    public int score;
    public int variance_gp;
    public int variance_exp;
    public bool uma;

    public CFinalResultPlayer()
    {
    }

    /// <summary>
    /// Called from startup to clear values from an earlier use.
    /// </summary>
    public void initData()
    {
      player_index = 0;
      score = 0;
      variance_gp = 0;
      variance_exp = 0;
      uma = false;
    }
  }
  #endregion

  #region 열거형 변수 정의
  /// <summary>
  /// 그룹 인덱스 정의
  /// </summary>
  private enum GROUP_BASE
  {
    /// <summary>
    /// Group ids inside mUiBgUser; LoadUi reserves COUNT_GROUP_BASE of them.
    /// </summary>
    BASE_PLAYER_1,
    BASE_PLAYER_2,
    BASE_PLAYER_3,
    BASE_PLAYER_4,
    BASE_SCORE,
    BASE_SCORE_VARIANCE,
    BASE_GP,
    /// <summary>
    /// StartGui computes these as BASE_EXP_1 plus the column, so the four must stay consecutive.
    /// </summary>
    BASE_EXP_1,
    BASE_EXP_2,
    BASE_EXP_3,
    BASE_EXP_4,
    /// <summary>
    /// MyExpAni clears and redraws these two groups on every pass.
    /// </summary>
    BASE_MY_EXP_DRAGON,
    BASE_MY_EXP_PHOENIX,

    COUNT_GROUP_BASE
  }

  /// <summary>
  /// 유아이 정의
  /// </summary>
  private enum UI_PACK
  {
    // effect - sprite
    BG,
    /// <summary>
    /// Entry values select images in the user background pack, and INVALID marks "no image".
    /// </summary>
    BG_AVARTA,
    BG_LINE,

    EXP_DRAGON,
    EXP_EXCEPTION_SINGLE,
    EXP_PHOENIX,

    GP,
    /// <summary>
    /// readyNumber receives only the _0 member, so each run of ten digits follows it in order.
    /// </summary>
    GP_0,
    GP_1,
    GP_2,
    GP_3,
    GP_4,
    GP_5,
    GP_6,
    GP_7,
    GP_8,
    GP_9,
    GP_MINUS,
    GP_PLUS,

    UMA,

    /// <summary>
    /// The score digits are also used for experience numbers and are followed by the minus sign
    /// sprite.
    /// </summary>
    SCORE_0,
    SCORE_1,
    SCORE_2,
    SCORE_3,
    SCORE_4,
    SCORE_5,
    SCORE_6,
    SCORE_7,
    SCORE_8,
    SCORE_9,
    SCORE_MINUS,
    SCORE_MINUS_0,
    SCORE_MINUS_1,
    SCORE_MINUS_2,
    SCORE_MINUS_3,
    SCORE_MINUS_4,
    SCORE_MINUS_5,
    SCORE_MINUS_6,
    SCORE_MINUS_7,
    SCORE_MINUS_8,
    SCORE_MINUS_9,
    SCORE_MINUS_MINUS,
    SCORE_MINUS_POINT,
    SCORE_PLUS,
    SCORE_PLUS2,
    SCORE_PLUS_0,
    SCORE_PLUS_1,
    SCORE_PLUS_2,
    SCORE_PLUS_3,
    SCORE_PLUS_4,
    SCORE_PLUS_5,
    SCORE_PLUS_6,
    SCORE_PLUS_7,
    SCORE_PLUS_8,
    SCORE_PLUS_9,
    SCORE_PLUS_POINT,
    SCORE_POINT,

    TITLE_EVENT_1WEE,
    TITLE_EVENT_5YUNSEONG,
    TITLE_EVENT_BULAN,
    TITLE_EVENT_DAEPYO,
    TITLE_EVENT_DONGRYU,
    TITLE_EVENT_FLAG,
    TITLE_EVENT_GUKCHA,
    TITLE_EVENT_HOJUCSU,
    TITLE_EVENT_ITEM,
    TITLE_EVENT_JINDONGRYU,
    TITLE_EVENT_MUHYUNGRYU,
    TITLE_EVENT_PAEJA,
    TITLE_EVENT_VIP,
    TITLE_EXP,
    TITLE_GP,
    TITLE_MAIN,
    TITLE_PENALTY,
    TITLE_SCORE,
    TITLE_USERNAME,

    BALL_DRAGON,
    BALL_PHOENIX,

    DRAGON_0,
    DRAGON_1,
    DRAGON_2,
    DRAGON_3,
    DRAGON_4,
    DRAGON_5,
    DRAGON_6,
    DRAGON_7,
    DRAGON_8,
    DRAGON_9,
    DRAGON_SLASH,
    DRAGON_X,

    PHOENIX_0,
    PHOENIX_1,
    PHOENIX_2,
    PHOENIX_3,
    PHOENIX_4,
    PHOENIX_5,
    PHOENIX_6,
    PHOENIX_7,
    PHOENIX_8,
    PHOENIX_9,
    PHOENIX_SLASH,
    PHOENIX_X,

    /// <summary>
    /// Returned by GetSpecialPlayImage for unmapped types so StartGui can skip the event title.
    /// </summary>
    INVALID = -1

  }

  /// <summary>
  /// 팝업 이미지.
  /// </summary>
  private enum UI_POPUP
  {
    /// <summary>
    /// BLACK fills the curtain quads; the WINDOW entries frame the level-up popup.
    /// </summary>
    BLACK,
    WINDOW_IN,
    WINDOW_IN2,
    WINDOW_OUT
  }

  /// <summary>
  /// 뷰 UI.
  /// </summary>
  private enum VIEW_UI
  {
    /// <summary>
    /// COUNT_VIEW sizes m_bView.
    /// </summary>
    VIEW_BG,
    VIEW_BASE,
    COUNT_VIEW
  }

  #endregion
}
