/*
 * Draws and animates the in-game HUD panel for a four-seat mahjong table, made of a sliding
 * round-info box and one info bar per seat. SetSceneHud must run first: it builds the CUiBase
 * groups and player slots that every other method relies on. set_game_info then creates the
 * round-info background, update_game_status redraws the round numbers on it, and
 * set_player_info_bar builds or refreshes a seat's bar. Turn marks, away or disconnected overlays
 * and blinking timeout icons are all looked up through the seat bar's GAME_USER_BG quad. OnGUI
 * slides the box in and out, and set_view, show_player_info_bar and clean_up control visibility
 * and teardown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CUiInfo : MonoBehaviour {
    CSceneHud sceneHud;
    /// <summary>
    /// Current HUD visibility; methods that add UI read it so new pieces match the panel's shown or
    /// hidden state.
    /// </summary>
    private bool bView;

    private CToggleButton btnGameInfoClose = new CToggleButton();
    private game_info_s stInfo = new game_info_s(0);
    private game_status_s stStatus;
    /// <summary>
    /// Player data indexed by seat (0 me, 1 right, 2 top, 3 left, per MakePlayerInfo), not by
    /// server player_index.
    /// </summary>
    private player_info_s[] stPlayer = new player_info_s[4];
    private CUiPhoto[] mUserStatus = new CUiPhoto[4];
    /// <summary>
    /// Remembered overlay visibility per seat, so set_view(true) can restore away or disconnected
    /// marks that set_view(false) hid.
    /// </summary>
    private bool[] mViewUserStatus = new bool[4];
    private CUiPhoto[] mUserRank = new CUiPhoto[4];
    private GameObject[] mObjID = new GameObject[4];

    /// <summary>
    /// Sentinel for empty player_info_s fields and for "no group" in some lookups.
    /// </summary>
    private const int UN_USED = -1;

    // for move
    private float closeMove = (177f + 265f-224f);
    /// <summary>
    /// Current horizontal slide of the round-info box, kept in [-closeMove, 0] by OnGUI; 0 means
    /// fully open.
    /// </summary>
    private float offset = 0;
    private const int offY = 3;
    private CUiBase mUiMgr = null;

    // player_time_out
    private List<GUIQuadObj> m_objTimeout = new List<GUIQuadObj>();

    // player_turn
    private int m_player_turn = -1;

    private GUIQuadObj mGameInfoBg = null;

    //----------------------------------------------------------------------

    public struct game_info_s {
        public GlobalDefines.MJ_MATCH_PLAY_TYPE match_play_type;
        public GlobalDefines.MJ_GAME_TYPE game_type;
        public int special_match;	// GameOption::SpecialMatch or Basic::SpecialMatch
        public int lecture_chapter;	// GameOption::LectureChapter or Basic::LectureChapter
        /// <summary>
        /// The int argument is not read; calling this constructor is what sets the defaults
        /// (quarter game type, zero option values).
        /// </summary>
        public game_info_s(int _a) {
            match_play_type = GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_MIN;
            game_type = GlobalDefines.MJ_GAME_TYPE.MJGT_QUARTER;
            special_match = 0;
            lecture_chapter = 0;
        }
    }

    public struct game_status_s {
        public int jan_count;		// 1
        public int guk_count;		// 0 ~ 3
        public int repeat;		// 0 <
        public int riichi_bar;
        public int tumi_bar;

        public GlobalDefines.MJ_WIND wind;
    }

    public enum AVATAR_STATUS {
        AVATAR_NORMAL = 0,
        AVATAR_ABSENT = 1,
        AVATAR_NOTWORK_OFF = 2,
    }

    public struct player_info_s {
        public bool is_mine;
        public uint uid;
        public int player_index;	// lobbyPlayerInfo_.GetPlayerIndex()
        public int pos_index;		// GlobalDefines.MJ_WIND; m_eUserPos -> SetSeatFromWind(pos_index)
        public int grade_index;		// lobbyPlayerInfo_.GetGradeIndex()
        public int rank;		// 1 ~ 4; -1 for not use
        public int game_point;		// -1 for not use
        public int my_game_point;	// -1 for not use
        public int avatar_status;
        public string nickname;

        // 초기화
        public player_info_s(int _a) {
            is_mine = false;
            uid = 0;
            player_index = CUiInfo.UN_USED;
            pos_index = CUiInfo.UN_USED;
            grade_index = CUiInfo.UN_USED;
            rank = CUiInfo.UN_USED;
            game_point = CUiInfo.UN_USED;
            my_game_point = CUiInfo.UN_USED;
            avatar_status = CUiInfo.UN_USED;
            nickname = string.Empty;
        }
    }

    /// <summary>
    /// Group ids passed to CUiBase; the four player groups and the four player-number groups are
    /// each contiguous in seat order, so code reaches a seat's group as UG_PLAYER_ME + seat or
    /// UG_PLAYER_NUMBER_ME + seat.
    /// </summary>
    private enum UI_GROUP {
        // beginning
        UG_GAME_INFO = 0,
        UG_GAME_INFO_JAN,
        UG_GAME_INFO_GUK,
        UG_GAME_INFO_REPEAT,
        UG_GAME_INFO_RIICHI_BAR,
        UG_GAME_INFO_TUMI_BAR,
        UG_PLAYER_ME,		// refer to the enum UG_RANK
        UG_PLAYER_RIGHT,	// for 같은 packet order 보장
        UG_PLAYER_TOP,
        UG_PLAYER_LEFT,
        UG_PLAYER_NUMBER_ME,		// refer to the enum UG_RANK
        UG_PLAYER_NUMBER_RIGHT,	// for 같은 packet order 보장
        UG_PLAYER_NUMBER_TOP,
        UG_PLAYER_NUMBER_LEFT,

        COUNT_UG,
        INVALID = -1
    }

    /// <summary>
    /// Image ids inside the "uiinfo" pack, in pack order; code adds offsets such as
    /// GAME_USER_RANKING_1ST + rank - 1, so entries must not be reordered.
    /// </summary>
    public enum UI_GAME {
        GAME_GAMEINFO_BG,
        GAME_GAMEINFO_BUTTON_CLOSE_NORMAL,
        GAME_GAMEINFO_BUTTON_OPEN_NORMAL,
        GAME_GAMEINFO_GAME_GAME,
        GAME_GAMEINFO_GAME_BONJANG,
        GAME_GAMEINFO_GAME_EAST,
        GAME_GAMEINFO_GAME_NUMBER_0,
        GAME_GAMEINFO_GAME_NUMBER_1,
        GAME_GAMEINFO_GAME_NUMBER_2,
        GAME_GAMEINFO_GAME_NUMBER_3,
        GAME_GAMEINFO_GAME_NUMBER_4,
        GAME_GAMEINFO_GAME_NUMBER_5,
        GAME_GAMEINFO_GAME_NUMBER_6,
        GAME_GAMEINFO_GAME_NUMBER_7,
        GAME_GAMEINFO_GAME_NUMBER_8,
        GAME_GAMEINFO_GAME_NUMBER_9,
        GAME_GAMEINFO_GAME_ORASS,
        GAME_GAMEINFO_GAME_SOUTH,
        GAME_GAMEINFO_RICHIBONG_NUMBER_0,
        GAME_GAMEINFO_RICHIBONG_NUMBER_1,
        GAME_GAMEINFO_RICHIBONG_NUMBER_2,
        GAME_GAMEINFO_RICHIBONG_NUMBER_3,
        GAME_GAMEINFO_RICHIBONG_NUMBER_4,
        GAME_GAMEINFO_RICHIBONG_NUMBER_5,
        GAME_GAMEINFO_RICHIBONG_NUMBER_6,
        GAME_GAMEINFO_RICHIBONG_NUMBER_7,
        GAME_GAMEINFO_RICHIBONG_NUMBER_8,
        GAME_GAMEINFO_RICHIBONG_NUMBER_9,
        GAME_GAMEINFO_TITLE_ORDERS,
        GAME_MENU_NUMBER_DISABLED_0,
        GAME_MENU_NUMBER_DISABLED_1,
        GAME_MENU_NUMBER_DISABLED_2,
        GAME_MENU_NUMBER_DISABLED_3,
        GAME_MENU_NUMBER_DISABLED_4,
        GAME_MENU_NUMBER_DISABLED_5,
        GAME_MENU_NUMBER_DISABLED_6,
        GAME_MENU_NUMBER_DISABLED_7,
        GAME_MENU_NUMBER_DISABLED_8,
        GAME_MENU_NUMBER_DISABLED_9,
        GAME_MENU_NUMBER_DISABLED_INFINITY,
        GAME_MENU_NUMBER_NORMAL_0,
        GAME_MENU_NUMBER_NORMAL_1,
        GAME_MENU_NUMBER_NORMAL_2,
        GAME_MENU_NUMBER_NORMAL_3,
        GAME_MENU_NUMBER_NORMAL_4,
        GAME_MENU_NUMBER_NORMAL_5,
        GAME_MENU_NUMBER_NORMAL_6,
        GAME_MENU_NUMBER_NORMAL_7,
        GAME_MENU_NUMBER_NORMAL_8,
        GAME_MENU_NUMBER_NORMAL_9,
        GAME_MENU_NUMBER_NORMAL_INFINITY,
        GAME_USER_BG,
        GAME_USER_ITEM,
        GAME_USER_POINT_MINUS,
        GAME_USER_POINT_0,
        GAME_USER_POINT_1,
        GAME_USER_POINT_2,
        GAME_USER_POINT_3,
        GAME_USER_POINT_4,
        GAME_USER_POINT_5,
        GAME_USER_POINT_6,
        GAME_USER_POINT_7,
        GAME_USER_POINT_8,
        GAME_USER_POINT_9,
        GAME_USER_POINT_ICON,
        GAME_USER_RANKING_1ST,
        GAME_USER_RANKING_2ND,
        GAME_USER_RANKING_3RD,
        GAME_USER_RANKING_4TH,

        INVALID = -1
    }

    /// <summary>
    /// Entry point: stores the HUD owner and builds the UI at once, so it must run before any other
    /// public method here.
    /// </summary>
    public void SetSceneHud(CSceneHud _scenehud) {
        sceneHud = _scenehud;
        initUi();
    }

    /// <summary>
    /// Resets all four seat slots to UN_USED, creates the status overlay photos, attaches to the
    /// child object "uiInfo", reserves COUNT_UG groups and loads the language-specific image pack,
    /// e.g. "UiImage/&lt;language&gt;/UiGame/uiinfo".
    /// </summary>
    private void initUi() {
        for (int i = 0, iMax = stPlayer.Length; i < iMax; i++) {
            stPlayer[i] = new player_info_s(0);
        }

        for (int i = 0; i < mUserStatus.Length; i++) {
            mUserStatus[i] = new CUiPhoto();
            mViewUserStatus[i] = false;
        }

        GameObject obj = CUtil.FindChild(gameObject, "uiInfo");
        mUiMgr = (CUiBase)obj.GetComponent(typeof(CUiBase));

        // make ui group
        mUiMgr.reserveGroup((int)UI_GROUP.COUNT_UG);
        mUiMgr.SetLayer(GUIManager.Layers.GUILayer1);

        // load ui
        string uiPath = "UiImage/" + sceneHud.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/" + "UiGame" + "/";
        mUiMgr.setPackImage(uiPath,
            "uiinfo",
            "uiinfoXml");

        // for touch/mouse event
        btnGameInfoClose.setRect(CUtil.ReviseRect(3, 3, 248, 91));
        btnGameInfoClose.setStyle(new GUIStyle());
        // mOn true means the box starts fully open.
        btnGameInfoClose.mOn = true;
    }

    /// <summary>
    /// Shows or hides the whole panel. The dora tile set is shown only when turning on while the
    /// box is open, and hidden and reset when turning off.
    /// </summary>
    public void set_view(bool _value) {
        CUIDoraTileSet dora = sceneHud.GetUiDoraTileSet();
        if (dora) {
            if (_value) {
                if (btnGameInfoClose.mOn) {
                    dora.Show(true);
                }
            }
            else {
                dora.Show(false);
                dora.Reset();
            }
        }

        bView = _value;
        mUiMgr.setView(bView);

        // Exactly one of the two toggle images is visible: close while open, open while slid away.
        if (bView) {
            GUIQuadObj obj = null;
            // dora X / O
            obj = mUiMgr.getUi((int)UI_GAME.GAME_GAMEINFO_BUTTON_CLOSE_NORMAL, -1);
            obj.Visible = btnGameInfoClose.mOn;
            obj = mUiMgr.getUi((int)UI_GAME.GAME_GAMEINFO_BUTTON_OPEN_NORMAL, -1);
            obj.Visible = !btnGameInfoClose.mOn;
        }

        if (mUserRank != null) {
            foreach (CUiPhoto uiPhoto in mUserRank) {
                if (uiPhoto == null)
                    continue;

                uiPhoto.setView(_value);
            }
        }
        if (mObjID != null) {
            foreach (GameObject textMesh in mObjID) {
                if (textMesh == null)
                    continue;

                textMesh.SetActive(_value);
            }
        }

        // While visible, each status overlay returns to its remembered state; while hidden, every
        // overlay is forced off without changing mViewUserStatus.
        for (int i = 0; i < mUserStatus.Length; i++) {
            if (_value) {
                mUserStatus[i].setView(mViewUserStatus[i]);
            }
            else {
                mUserStatus[i].setView(false);
            }
        }
    }

    /// <summary>
    /// Creates the round-info background at x = 3 - UiWideGab()/2 + offset, y = offY, and parents
    /// the title and both toggle images to it. update_game_status and OnGUI use mGameInfoBg, so
    /// this must run before them.
    /// </summary>
    public void set_game_info(game_info_s info) {
        stInfo = info;

        mGameInfoBg = mUiMgr.addUi((int)UI_GAME.GAME_GAMEINFO_BG, (int)UI_GROUP.UG_GAME_INFO, (3 - CUtil.UiWideGab() / 2 + (int)offset), offY);
        CUtil.Log("1. set_game_info() mUiMgr:" + mUiMgr + " mGameInfoBg:" + mGameInfoBg);
        mUiMgr.addUi((int)UI_GAME.GAME_GAMEINFO_TITLE_ORDERS, (int)UI_GROUP.UG_GAME_INFO);
        mUiMgr.setParent(null, mGameInfoBg, 5, 53);

        // 별도의 이동할 버튼 없음
        mUiMgr.addUi((int)UI_GAME.GAME_GAMEINFO_BUTTON_CLOSE_NORMAL, -1);
        mUiMgr.setParent(null, mGameInfoBg, 177 + 265-224, 0);
        mUiMgr.addUi((int)UI_GAME.GAME_GAMEINFO_BUTTON_OPEN_NORMAL, -1);
        mUiMgr.setParent(null, mGameInfoBg, 177 + 265-224, 0);
    }

    /// <summary>
    /// Redraws the round line and the riichi and tumi counters from a new status, then reapplies
    /// set_view so the new quads follow the current visibility.
    /// </summary>
    public void update_game_status(game_status_s status) {
        // ...jan_count, guk_count, repeat, riichi_bar, tumi_bar

        stStatus = status;
        // guk_count is kept to 0..3; for example 5 becomes 1, and it is shown below as guk_count +
        // 1, here round 2.
        stStatus.guk_count = stStatus.guk_count % 4;

        GUIQuadObj obj;
        // 마지막 국이면 Ja, guk 생략
        bool isFinalGame = false;
        switch (stInfo.game_type) {
            default:
            case GlobalDefines.MJ_GAME_TYPE.MJGT_QUARTER:
                if (0 == stStatus.jan_count && 3 == stStatus.guk_count) {
                    isFinalGame = true;
                }
                break;
            case GlobalDefines.MJ_GAME_TYPE.MJGT_HALF:
                if (1 == stStatus.jan_count && 3 == stStatus.guk_count) {
                    isFinalGame = true;
                }
                break;
        }

        // clear 후에 새 원소를 등록
        mUiMgr.clearGroup((int)UI_GROUP.UG_GAME_INFO_JAN);
        mUiMgr.clearGroup((int)UI_GROUP.UG_GAME_INFO_GUK);
        mUiMgr.clearGroup((int)UI_GROUP.UG_GAME_INFO_REPEAT);

        // Jangae
        if (!isFinalGame) {
            // Layout cursor in background space: wind image at x 75, then x advances by the wind
            // width minus 3, then by the digits setNumber returns, then by the GAME_GAME width
            // before the repeat count.
            Vector2 vOffset = new Vector2(75, 11);
            int imageId = (int)UI_GAME.GAME_GAMEINFO_GAME_EAST;
            // jan_count 1 picks the south image; any other value shows east.
            if (1 == stStatus.jan_count) {
                imageId = (int)UI_GAME.GAME_GAMEINFO_GAME_SOUTH;
            }
            obj = mUiMgr.addUi(imageId, (int)UI_GROUP.UG_GAME_INFO_JAN, vOffset.x, vOffset.y);
            mUiMgr.setParent(obj, mGameInfoBg);
            vOffset.x += mUiMgr.getWidth(imageId) - 3;

            // Guk
            CQuadGroup qG = mUiMgr.readyNumber((int)UI_GAME.GAME_GAMEINFO_GAME_NUMBER_0, (int)UI_GROUP.UG_GAME_INFO_GUK);
            vOffset.x = qG.setNumber(stStatus.guk_count + 1, vOffset, 0, CQuadGroup.ALIGN.LEFT);
            qG.setGroupParent(mGameInfoBg);

            // guk_guk
            obj = mUiMgr.addUi((int)UI_GAME.GAME_GAMEINFO_GAME_GAME, (int)UI_GROUP.UG_GAME_INFO_JAN, vOffset.x, vOffset.y);
            mUiMgr.setParent(obj, mGameInfoBg);

            // repeat
            if (stStatus.repeat > 0) {
                vOffset.x += mUiMgr.getWidth((int)UI_GAME.GAME_GAMEINFO_GAME_GAME);

                qG = mUiMgr.readyNumber((int)UI_GAME.GAME_GAMEINFO_GAME_NUMBER_0, (int)UI_GROUP.UG_GAME_INFO_REPEAT);
                vOffset.x = qG.setNumber(stStatus.repeat, vOffset, 0, CQuadGroup.ALIGN.LEFT);
                qG.setGroupParent(mGameInfoBg);

                obj = mUiMgr.addUi((int)UI_GAME.GAME_GAMEINFO_GAME_BONJANG, (int)UI_GROUP.UG_GAME_INFO_REPEAT, vOffset.x, vOffset.y);
                mUiMgr.setParent(obj, mGameInfoBg);
            }
        } else {
            // In the final hand the wind and round digits are replaced by one image at the same
            // (75, 11) spot.
            mUiMgr.addUi((int)UI_GAME.GAME_GAMEINFO_GAME_ORASS, (int)UI_GROUP.UG_GAME_INFO_JAN);
            mUiMgr.setParent(null, mGameInfoBg, 75, 11);
        }

        // riichi_bar, tumi_bar
        CQuadGroup qG2 = mUiMgr.readyNumber((int)UI_GAME.GAME_GAMEINFO_RICHIBONG_NUMBER_0, (int)UI_GROUP.UG_GAME_INFO_RIICHI_BAR);
        qG2.setNumber(stStatus.riichi_bar, Vector2.zero, 0, CQuadGroup.ALIGN.LEFT);
        qG2.setGroupParent(mGameInfoBg, 50, 8);

        qG2 = mUiMgr.readyNumber((int)UI_GAME.GAME_GAMEINFO_RICHIBONG_NUMBER_0, (int)UI_GROUP.UG_GAME_INFO_TUMI_BAR);
        qG2.setNumber(stStatus.tumi_bar, Vector2.zero, 0, CQuadGroup.ALIGN.LEFT);
        qG2.setGroupParent(mGameInfoBg, 50, 25);

        // 게임 정보 보기 or 가리기
        set_view(bView);
    }

    public void set_view_one_player(sbyte pos_index) {
    }

    /// <summary>
    /// Shows or hides the four seat bars with their rank icons and nickname text; hiding also
    /// clears the turn highlight and effect.
    /// </summary>
    public void show_player_info_bar(bool _view) {
        // _view가 true일 때는 set_player_info_bar을 호출해야 함
        for (int i = 0; i < 4; i++) {
            mUiMgr.setView((int)UI_GROUP.UG_PLAYER_ME + i, _view);
            mUiMgr.setView((int)UI_GROUP.UG_PLAYER_NUMBER_ME + i, _view);
            if (mUserRank[i] != null) {
                mUserRank[i].setView(_view);
            }

            if (mObjID[i] != null) {
                mObjID[i].SetActive(_view);
            }
        }

        if (false == _view) {
            hide_turns();
        }
    }

    /// <summary>
    /// An index outside 0..3 returns a fresh all-UN_USED record instead of throwing.
    /// </summary>
    public player_info_s get_player_info(int pos_idx) {
        if (pos_idx < 0 || pos_idx >= stPlayer.Length)
            return new player_info_s(0);

        return stPlayer[pos_idx];
    }

    /// <summary>
    /// pos_index must be a seat 0..3, as it indexes stPlayer directly. If the new record's
    /// game_point is UN_USED, both point fields keep their old values; for example a stored 25000
    /// stays when an update arrives with -1.
    /// </summary>
    public void set_player_info_bar(player_info_s player_info) {
        // refine information from setPlayerInfo()
        int cur_idx = player_info.pos_index;
        int RewordInfo_prevGamePoint = stPlayer[cur_idx].game_point;
        int RewordInfo_prevMyGamePoint = stPlayer[cur_idx].my_game_point;

        stPlayer[cur_idx] = player_info;
        // 기존에 있던 값으로 복구
        if (player_info.game_point == UN_USED) {
            stPlayer[cur_idx].game_point = RewordInfo_prevGamePoint;
            stPlayer[cur_idx].my_game_point = RewordInfo_prevMyGamePoint;
        }

        // stPlayer는 unity packet에 의한 값, 계속 갱신
        MakePlayerInfo(cur_idx);
    }

    // 하나의 정보 판을 만드는 함수
    void MakePlayerInfo(int _idx) {
        player_info_s pInfo = stPlayer[_idx];
        int img_id;
        UI_GROUP ui_group = (UI_GROUP)((int)UI_GROUP.UG_PLAYER_ME + _idx);

        // 51 equals UI_GAME.GAME_USER_BG by enum order (GAME_MENU_NUMBER_NORMAL_INFINITY is 50),
        // the same id getPlayerBg, set_turn and hide_turns look for in this group.
        img_id = 51;
        GUIQuadObj pBackground = mUiMgr.getUi(img_id, (int)ui_group);
        // The background, rank photo and nickname are created only when the seat has no background
        // yet, so later calls do not move them or change the nickname text or rank image.
        if (null == pBackground) {
            pBackground = mUiMgr.addUi(img_id, (int)ui_group);
            switch (_idx) {
                case 0:	// 나
                    mUiMgr.setPos(pBackground, sceneHud.vUserBar[0].x, sceneHud.vUserBar[0].y);
                    break;
                case 1:	// 오른쪽 사람
                    mUiMgr.setPos(pBackground, sceneHud.vUserBar[1].x, sceneHud.vUserBar[1].y);
                    // Side seats are turned 90 degrees, right seat positive and left seat
                    // negative, to face the table edge.
                    mUiMgr.setRotate(pBackground, new Vector3(0, 0, 90));
                    break;
                case 2: // 앞사람
                    mUiMgr.setPos(pBackground, sceneHud.vUserBar[2].x, sceneHud.vUserBar[2].y);
                    break;
                case 3:	// 왼쪽 사람
                    mUiMgr.setPos(pBackground, sceneHud.vUserBar[3].x, sceneHud.vUserBar[3].y);
                    mUiMgr.setRotate(pBackground, new Vector3(0, 0, -90));
                    break;
            }

            // avatar's level
            string filePath = "UiImage/common/Rank/character_level_dumy_10";
            // grade_index 0..9 maps to level images 10 - grade_index (grade 3 gives "_07"); above
            // 9 maps to rank images grade_index - 9 (grade 12 gives "_03"); {0:D2} pads to two
            // digits.
            if (pInfo.grade_index <= 9) { // level - 9+(10-grade_index);//7
                filePath = string.Format("UiImage/common/Rank/character_level_dumy_{0:D2}", 10 - pInfo.grade_index);
            } else { // rank - (grade_index-9);
                filePath = string.Format("UiImage/common/Rank/character_rank_dumy_{0:D2}", pInfo.grade_index - 9);
            }
            mUserRank[_idx] = new CUiPhoto();
            mUserRank[_idx].setType(CUiPhoto.eType.PT_USERRANK);
            mUserRank[_idx].setPhoto(CResourceManager.Instance.Load(filePath, "png") as Texture2D);
            mUserRank[_idx].setPosition(pBackground.gameObject, new Vector2(7, 7));

            // avatar's nickname
            string nickfix = sceneHud.getFixWidthString(pInfo.nickname, 102);
            mObjID[_idx] = sceneHud.AddText(pBackground.gameObject, nickfix,
                                new Vector2(69, 9), TextAnchor.UpperLeft);
        }

        // Point digits are drawn at (69, 37) on the bar on every call.
        CQuadGroup qG = mUiMgr.readyNumber((int)UI_GAME.GAME_USER_POINT_0, (int)UI_GROUP.UG_PLAYER_NUMBER_ME + _idx);
        qG.setNumber(pInfo.game_point, new Vector2(69, 37), 0, CQuadGroup.ALIGN.LEFT);
        qG.setGroupParent(pBackground);

        // rank is expected in 1..4 and picks RANKING_1ST through RANKING_4TH, placed at (7, 37).
        mUiMgr.addUi((int)UI_GAME.GAME_USER_RANKING_1ST + pInfo.rank - 1, (int)UI_GROUP.UG_PLAYER_NUMBER_ME + _idx, 7, 37);
        mUiMgr.setParent(null, pBackground);
        mUiMgr.setView((int)ui_group, bView);
        mUiMgr.setView(_idx + (int)UI_GROUP.UG_PLAYER_NUMBER_ME, bView);
        mUserRank[_idx].setView(bView);
        mObjID[_idx].SetActive(bView);
    }

    /// <summary>
    /// Finds the seat whose stored player_index matches; with no match, seat 0 and group
    /// UG_PLAYER_ME are used. Away and disconnected overlays are drawn only while the panel is
    /// visible and the seat background exists; a normal state hides the overlay.
    /// </summary>
    public void set_avatar_status(GlobalDefines.MJ_PLAYER_CONNECT_STATE status, int player_index) {
        if (null == mUiMgr) {
            return;
        }

        int img_id = (int)UI_GROUP.UG_PLAYER_ME; // BACKGROUND
        int idx = 0;
        for (int i = 0; i < 4; i++) {
            if (player_index == stPlayer[i].player_index) {
                img_id += i;
                idx = i;
                break;
            }
        }
        GUIQuadObj obj;

        string uiPath = "UiImage/" + sceneHud.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/" + "UiGame" + "/";
        switch (status) {
            case GlobalDefines.MJ_PLAYER_CONNECT_STATE.MJ_PCS_NORMAL:
            default:
                mUserStatus[idx].setView(false);
                break;
            case GlobalDefines.MJ_PLAYER_CONNECT_STATE.MJ_PCS_AWAY:
                if (false == bView)
                    return;
                obj = getPlayerBg(player_index, img_id);
                if (null == obj)
                    return;

                Texture2D tex = CResourceManager.Instance.Load("" + uiPath + "game_user_absent", "png") as Texture2D;
                mUserStatus[idx].setPhoto(tex);
                mUserStatus[idx].setPosition(obj.gameObject, new Vector2(4, 4));
                mUserStatus[idx].setView(true);
                break;
            case GlobalDefines.MJ_PLAYER_CONNECT_STATE.MJ_PCS_DISCONNECTED:
                if (false == bView)
                    return;
                obj = getPlayerBg(player_index, img_id);
                if (null == obj)
                    return;

                Texture2D tex2 = CResourceManager.Instance.Load("" + uiPath + "game_user_dis", "png") as Texture2D;
                mUserStatus[idx].setPhoto(tex2);
                mUserStatus[idx].setPosition(obj.gameObject, new Vector2(4, 4));
                mUserStatus[idx].setView(true);
                break;
        }
        // Records the resulting overlay visibility so set_view can restore it later.
        mViewUserStatus[idx] = mUserStatus[idx].getView();
    }

    /// <summary>
    /// Adds a blinking timeout icon to the matching seat's bar and starts the blink coroutine when
    /// this is the first icon in the list.
    /// </summary>
    public void show_timeout_direct(int player_index) {
        // ui_info
        if (null == mUiMgr) {
            return;
        }

        int img_id = (int)UI_GROUP.UG_PLAYER_ME; // BACKGROUND
        // No break here, so if several seats matched, the last one would win; with no match the
        // icon goes to UG_PLAYER_ME.
        for (int i = 0; i < 4; i++) {
            if (player_index == stPlayer[i].player_index) {
                img_id += i;
            }
        }
        GUIQuadObj obj = getPlayerBg(player_index, img_id);

        // offset 배치
        GUIQuadObj pTimeout = mUiMgr.addUi((int)UI_GAME.GAME_USER_ITEM, img_id,
                -4, // X
                (img_id == (int)UI_GROUP.UG_PLAYER_TOP) ? 60 : -26); // Y
        mUiMgr.setParent(null, obj);

        // m_objTimeout 등록
        m_objTimeout.Add(pTimeout);

        // Only the first added icon starts timeoutAni; later icons join the running loop, which
        // stops by itself once hide_timeout empties the list.
        if (1 == m_objTimeout.Count) {
            StartCoroutine(timeoutAni());
        }
    }

    // player's turn
    public void show_player_turn(int player_index) {
        if (-1 == player_index) {	// -1 for all off
            // 나갈 땐 시그널 해제
            CTable table = sceneHud.m_scpGame.m_scpTable;
            if (null != table)
                table.SetVisibleTurnSign(false);

            hide_turns();
            return;
        }

        if (m_player_turn == player_index) {
            return;
        }

        m_player_turn = player_index;
        for (int i = 0; i < 4; i++) {
            // set_turn returns at once for false, so only the matching index plays an effect and
            // updates tints.
            set_turn(i, i == m_player_turn);
        }

        // 턴을 뿌려 줍니다
        {
            CTable table = sceneHud.m_scpGame.m_scpTable;
            if (null != table) {
                // The sign is switched off before being switched on for the new seat, so only one
                // seat shows it.
                table.SetVisibleTurnSign(false);
                table.SetVisibleTurnSign(true, ((sbyte)m_player_turn));
            }
        }
    }

    // turn ui, refer to show_timeout_direct
    void set_turn(int player_index, bool get_turn) {
        if (false == get_turn) { // turn
            return;
        }

        C2DEffectManager.EFFECT animeTurn;
        switch (player_index) {
            default:
            case 0:
                animeTurn = C2DEffectManager.EFFECT.TE_TURN_BAR_GREEN_LOOP;
                break;
            case 1:
                animeTurn = C2DEffectManager.EFFECT.TE_TURN_BAR_RED_LOOP;
                break;
            case 2:
                animeTurn = C2DEffectManager.EFFECT.TE_TURN_BAR_YELLOW_LOOP;
                break;
            case 3:
                animeTurn = C2DEffectManager.EFFECT.TE_TURN_BAR_BLUE_LOOP;
                break;
        }

        C2DEffectManager.Instance.showTurn(animeTurn);

        for (int i = 0; i < 4; i++) {
            int img_id = (int)UI_GROUP.UG_PLAYER_ME + i;
            GUIQuadObj pTurn = mUiMgr.getUi((int)UI_GAME.GAME_USER_BG, img_id);
            if (null != pTurn) {
                if (stPlayer[i].player_index == player_index) {
                    pTurn.Tint = new Color(1f, 1f, 1f, 0.5f);
                } else {
                    pTurn.Tint = new Color(1f, 1f, 1f, 1f);
                }
            }
        }
    }

    // _view가 true이여야 GUIQuardObj가 등록이 되어야 정상, _view가 false일 때는 항상 null
    GUIQuadObj getPlayerBg(int player_index, int group_index) {
        int img_id = (int)UI_GAME.GAME_USER_BG;
        // player의 background 정보를 리기
        return mUiMgr.getUi(img_id, group_index);
    }

    /// <summary>
    /// Restores full opacity on every built seat background and hides all turn effects.
    /// </summary>
    void hide_turns() {
        for (int i = 0; i < 4; i++) {
            int img_id = (int)UI_GROUP.UG_PLAYER_ME + i;
            GUIQuadObj pTurn = mUiMgr.getUi((int)UI_GAME.GAME_USER_BG, img_id);
            if (null != pTurn) {
                pTurn.Tint = new Color(1f, 1f, 1f, 1f);
            }
        }
        C2DEffectManager.Instance.hideTurns();
    }

    /// <summary>
    /// Blinks all timeout icons: alpha moves 1/12 per tick of 1/30 s and bounces at 0 and 1, so a
    /// fade from 1 to 0 takes about 0.4 s and a full blink about 0.8 s.
    /// </summary>
    IEnumerator timeoutAni() {
        float fFade = 1.0f;
        float fFadeDelta = -1f / 12f;
        float fFrame = 1f / 30f;
        while (m_objTimeout.Count > 0) {
            fFade += fFadeDelta;
            if (fFadeDelta < 0f && fFade < 0f) {
                fFade = 0f;
                fFadeDelta *= -1;
            } else if (fFadeDelta > 0f && fFade > 1f) {
                fFade = 1f;
                fFadeDelta *= -1;
            }

            foreach (GUIQuadObj obj in m_objTimeout) {
                obj.Tint = new Color(1, 1, 1, fFade);
            }

            yield return new WaitForSeconds(fFrame); // 프레임 1/30 sec마다
        }
    }

    /// <summary>
    /// Removes every timeout icon from the UI and empties the list, which ends timeoutAni on its
    /// next tick.
    /// </summary>
    public void hide_timeout() {
        // ui_info
        if (m_objTimeout.Count == 0) {
            return;
        }

        foreach (GUIQuadObj obj in m_objTimeout) {
            mUiMgr.removeUi(obj);
        }
        m_objTimeout.Clear();
    }

    /// <summary>
    /// Runs each GUI event while visible. A click on the toggle hides the button (starting the
    /// slide) and, if the box is now closing, hides the dora tiles; the slide then runs until the
    /// box reaches its limit.
    /// </summary>
    void OnGUI() {					// real-time event of touch or mouse
        if (false == bView) {
            return;
        }

        if (btnGameInfoClose.OnGui()) {
            // touch시 Dora 뒤집기...
            if (false == btnGameInfoClose.mOn) {
                CUIDoraTileSet dora = sceneHud.GetUiDoraTileSet();
                if (dora) {
                    dora.Show(false);
                }
            }
            btnGameInfoClose.setVisible(false);
        }

        if (false == btnGameInfoClose.getVisible()) {
            if (false == btnGameInfoClose.mOn) { // 펼치기->닫기
                // Moves at 2 × closeMove per second, so the full 218-unit slide takes about 0.5 s
                // whatever the frame rate.
                offset -= closeMove * Time.deltaTime * 2;
                if (offset < -closeMove) {
                    offset = -closeMove;
                    // Showing the button again marks the slide as finished; the next frame skips
                    // this block until another click.
                    btnGameInfoClose.setVisible(true);
                }
            } else { // 닫기->펼치기, 0을 넘지 않음
                offset += closeMove * Time.deltaTime * 2;
                if (offset > 0) {
                    offset = 0;
                    btnGameInfoClose.setVisible(true);
                    // Dora X / O
                    CUIDoraTileSet dora = sceneHud.GetUiDoraTileSet();
                    if (dora) {
                        dora.Show(true);
                    }
                }
            }
            // The background is moved by offset and UpdateTransform is sent down its hierarchy so
            // the children parented in set_game_info and update_game_status follow.
            mUiMgr.setPos(mGameInfoBg, 3 - CUtil.UiWideGab() / 2 + offset, offY);
            mGameInfoBg.gameObject.BroadcastMessage("UpdateTransform");

            if (btnGameInfoClose.getVisible()) {
                // At the end of a slide the hit area is moved by offset and the toggle images are
                // swapped to match the new open or closed state.
                btnGameInfoClose.setRect(CUtil.ReviseRect(3 + offset, offY, 248, 91));
                GUIQuadObj obj = null;
                // dora X / O
                obj = mUiMgr.getUi((int)UI_GAME.GAME_GAMEINFO_BUTTON_CLOSE_NORMAL, -1);
                obj.Visible = btnGameInfoClose.mOn;
                obj = mUiMgr.getUi((int)UI_GAME.GAME_GAMEINFO_BUTTON_OPEN_NORMAL, -1);
                obj.Visible = !btnGameInfoClose.mOn;
            }
        }
    }

    // 객체 내에서 사용한 것들 정리
    public void clean_up() {
        // group 정리
        if (null != mUiMgr) {
            mUiMgr.clearGroups();
        }

        // 그림 정리
        if (null != mGameInfoBg) {
            mGameInfoBg = null;
        }

        for (int i = 0; i < mUserRank.Length; i++) {
            if (mUserRank[i] != null)
                mUserRank[i].release();

            mUserRank[i] = null;
        }

        for (int i = 0; i < mObjID.Length; i++) {
            mObjID[i] = null;
        }
    }
}
