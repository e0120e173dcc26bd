/*
 * Runs the online match menu: four buttons either start matchmaking with one of three play types
 * or open the match-code dialog. Enter loads the title and builds the buttons from the current
 * language's folder, and Exit releases and clears them, so Update and OnGUI rely on a completed
 * Enter. Update disables buttons by GP when no premium days remain and tracks the touched button
 * for the highlight effect. OnGUI draws the buttons, routes taps on disabled ones to an item-shop
 * notice, and shows a welcome panel with GP and premium days.
 */
using System;
using UnityEngine;
using static CPacket;

public class CLobbyMatch : CLobbyBasePage
{

    /// <summary>
    /// Values 0 to 3 are cast from m_MenuButton indices, so their order must match the array.
    /// </summary>
    private enum eMenu
    {
        MATCH_QUATER = 0,
        MATCH_HALF,
        MATCH_SINGLE,
        MATCH_CODE,
        COUNT_BM,
        INVALID = -1
    }
    private CButton[] m_MenuButton = new CButton[4];

    [HideInInspector]
    public CLobby m_scpLobby;
    /// <summary>
    /// Changed only through set_state and read only through get_state.
    /// </summary>
    private SM_STATE m_state = SM_STATE.SMS_NONE;

    private Texture2D m_texTitle;
    private eMenu m_touchMenu = eMenu.INVALID;

    private GUIStyle m_welcomeLable;

    public void Awake()
    {
        m_scpLobby = gameObject.GetComponent(typeof(CLobby)) as CLobby;
    }

    // Use this for initialization
    public void Start()
    {
        // Copies the WelcomeBox style but replaces its normal state, keeping only the text colour,
        // so the label has no box background.
        m_welcomeLable = new GUIStyle(m_scpLobby.CustomStyle("WelcomeBox"));
        m_welcomeLable.normal = new GUIStyleState();
        m_welcomeLable.normal.textColor = m_scpLobby.CustomStyle("WelcomeBox").normal.textColor;
        
    }

    public SM_STATE get_state()
    {
        return m_state;
    }

    public void set_state(SM_STATE state)
    {
        m_state = state;
    }

    public override void Enter()
    {
        // Returns before any resources or buttons are created when login info is missing.
        if (m_scpLobby.m_scpGlobal.m_cMessageInfo == null)
        {
            CUtil.LogError("CLobbyMatch::Enter() => message login info is Null");
            return;
        }

        CUtil.Log("CLobbyMatch::Enter()");
        
        string rootPath = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/UiMatch/";
        m_texTitle = CResourceManager.Instance.Load(rootPath + "multi_title", "png") as Texture2D;

		for (int i = 0; i < m_MenuButton.Length; i++)
		{
            m_MenuButton[i] = new CButton();
			m_MenuButton[i].setFilePath(rootPath);
		}

		// 게임방 좌표 업데이트
        m_MenuButton[0].setRect(new Rect(109 + CUtil.UiWideGab() / 3, 153, 340, 124));
		m_MenuButton[0].setStyle("multi_menu_east_game", CButton.eStyle.BS_NORMAL);
        // The left column shifts by a third of the wide gap and the right column by two thirds,
        // spreading the extra width; with a gap of 180 the columns start at 169 and 631.
        m_MenuButton[1].setRect(new Rect(511 + CUtil.UiWideGab() * 2 / 3, 153, 340, 124));
		m_MenuButton[1].setStyle("multi_menu_half_game", CButton.eStyle.BS_NORMAL);
        m_MenuButton[2].setRect(new Rect(109 + CUtil.UiWideGab() / 3, 306, 340, 124));
		m_MenuButton[2].setStyle("multi_menu_single_game", CButton.eStyle.BS_NORMAL);
        m_MenuButton[3].setRect(new Rect(511 + CUtil.UiWideGab() * 2 / 3, 306, 340, 124));
		m_MenuButton[3].setStyle("multi_menu_friendly_game", CButton.eStyle.BS_NORMAL);
	}

    public override void Exit()
    {
        CUtil.Log("CLobbyMatch::Exit()");
        m_scpLobby.m_buttonEffect.Visible(false);
        m_texTitle = null;
		for (int i = 0; i < m_MenuButton.Length; i++)
		{
			m_MenuButton[i].release();
			m_MenuButton[i] = null;
		}
    }

    private void Update()
    {
        // Applies only with no premium days left. With 250 GP, buttons 2 and 3 stay enabled (at
        // least 50), button 0 stays enabled (at least 200) and button 1 is disabled (under 300).
        if (m_scpLobby.m_scpGlobal.GetPremiumLeftDay() == 0)
        {
			if (m_scpLobby.m_scpGlobal.m_sBaseScoreEx.gp < 50)
			{
				m_MenuButton[3].setEnable(false);
                m_MenuButton[2].setEnable(false);
			}

			if (m_scpLobby.m_scpGlobal.m_sBaseScoreEx.gp < 300)
			{
				m_MenuButton[1].setEnable(false);
			}

			if (m_scpLobby.m_scpGlobal.m_sBaseScoreEx.gp < 200)
			{
				m_MenuButton[0].setEnable(false);
			}
        }
        

        eMenu touchMenu = eMenu.INVALID;

		if (CInputManager.Touches.Count == 1 && m_scpLobby.IsPageGUIEnable())
		{
			Vector2 touchPos = CUtil.GetRetinaPos(CInputManager.Touches[0].pos);
			touchPos.y = 640 - touchPos.y;

			for (int i = 0; i < m_MenuButton.Length; ++i)
			{
				// Disabled buttons never get the highlight.
				if (!m_MenuButton[i].getEnable())
					continue;

				Rect entryRect = m_MenuButton[i].getRect();
				if (entryRect.Contains(touchPos))
				{
					touchMenu = (eMenu)i;

					// The effect is centred on the button, raised 16 px, with half the width plus
					// 29, which is 199 for a 340 px button.
					if (m_touchMenu != touchMenu)
						m_scpLobby.m_buttonEffect.ShowForMatch(entryRect.x + entryRect.width / 2, entryRect.y + entryRect.height / 2 - 16, entryRect.width / 2 + 29);
					break;
				}
			}

			// Same rule as the main page: a button counts only if the touch began on it, and
			// sliding onto it clears the highlight.
			if (m_touchMenu != touchMenu
				&& CInputManager.Touches[0].phase != TouchPhase.Began)
			{
				touchMenu = eMenu.INVALID;
			}
		}

		m_touchMenu = touchMenu;
		if (m_touchMenu == eMenu.INVALID)
		{
			m_scpLobby.m_buttonEffect.Visible(false);
		}
    }
    
    private void OnGUI()
    {
        BeginGUI();
        GUI.depth = m_nDepth;

        if (Event.current.type == EventType.Repaint)
        {
			CGUI.DrawTexture(new Vector2((CUtil.UiWidth() - m_texTitle.width) / 2, 14), m_texTitle);
        }

        bool bEnable = m_scpLobby.IsPageGUIEnable();

		for (int i = 0; i < m_MenuButton.Length; i++)
		{
			if (m_MenuButton[i].OnGui())
			{
				if (bEnable)
				{
					switch ((eMenu)i)
					{
						case eMenu.MATCH_QUATER:
							m_scpLobby.SendMatchStart(MATCH_MAKING_TYPE.MATCHMAKING_MAIN, MATCH_PLAY_TYPE.PLAY_TYPE_DONGPOONG, string.Empty, null);
							break;
						case eMenu.MATCH_HALF:
							m_scpLobby.SendMatchStart(MATCH_MAKING_TYPE.MATCHMAKING_MAIN, MATCH_PLAY_TYPE.PLAY_TYPE_BANJANG, string.Empty, null);
							break;
						case eMenu.MATCH_SINGLE:
							m_scpLobby.SendMatchStart(MATCH_MAKING_TYPE.MATCHMAKING_MAIN, MATCH_PLAY_TYPE.PLAY_TYPE_DONG1, string.Empty, null);
							break;
						case eMenu.MATCH_CODE:
							m_scpLobby.ShowDialog(true, CDialog.eDLG_ID.eDID_MATCHCODE, string.Empty);
							break;
					}
				}
			}

			// A disabled button gets an empty-styled button over its rect, so a tap there opens a
			// notice offering the item shop or cancel.
			if (bEnable && !m_MenuButton[i].getEnable())
			{
				if (GUI.Button(m_MenuButton[i].getRect(), string.Empty, m_scpLobby.CustomStyle("EmptyButton")))
				{
					m_scpLobby.m_scpDlgNotice.Show(CStringTable.GetString("ST_MATCH_GP"), true, CStringTable.GetString("ST_ITEM"), CStringTable.GetString("ST_CANCEL"),
												   m_scpLobby.GoItemShop, null);

				}
			}
		}

        // The 586 px panel sits 187 px in from half the wide gap. The left 233 px hold the welcome
        // text, a divider is drawn at x + 233, and to its right are the GP row (top) and the
        // premium-days row (bottom).
        int x = (int)(CUtil.UiWideGab() / 2 + 187); 
        int y = 480;
        GUI.Box(new Rect(x, y, 586, 75), string.Empty, m_scpLobby.CustomStyle("WelcomeBox"));

        CUtil.BeginIdScale();
        GUI.Label(CUtil.FontScaleRect(x, y, 233, 75), m_scpLobby.m_strWelcome, m_welcomeLable);
        CUtil.EndIdScale();
        
        CPackTexture packTex = m_scpLobby.PackTexLocal;
        packTex.DrawWide(1, x + 233, y + 2, 2, 68, false);

        long gp = LIMIT._7(m_scpLobby.m_scpGlobal.m_sBaseScoreEx.gp);

        packTex.Draw(45, x + 242, y + 11, false);
        packTex.DrawIconNumbers(27, gp.ToString(), 40, x + 575, y + 11, false, false);
		
		int leftDay = m_scpLobby.m_scpGlobal.GetPremiumLeftDay();

		packTex.Draw(42, x + 242, y + 41, false);
		packTex.DrawIconNumbers(4, leftDay.ToString(), 39, x + 575, y + 41, false, false);
        
        EndGUI();
    }

    enum CHAT_CHANNEL_LIST_FOR
    {
        CCLT_FOR_ENTER = 0,
        CCLT_FOR_MOVE = 1,
        CCLT_FOR_USER_COUNT = 2
    }

    /// <summary>
    /// Passed to SendMatchStart; the menu buttons here use only MATCHMAKING_MAIN, with MIN and MAX
    /// bounding the valid values.
    /// </summary>
    public enum MATCH_MAKING_TYPE
    {
        MATCHMAKING_TYPE_MIN = 0,
        MATCHMAKING_MAIN = 1,
        MATCHMAKING_FRIEND = 2,
        MATCHMAKING_TYPE_MAX = 3
    }

    public enum MATCH_PLAY_TYPE
    {
        PLAY_TYPE_MIN = 0,
        PLAY_TYPE_DONGPOONG = 1,
        PLAY_TYPE_BANJANG = 2,
        PLAY_TYPE_DONG1 = 3,
        PLAY_TYPE_MAX = 4
    }

    public enum LOGIN_TYPE
    {
        LT_FIRST = 0,
        LT_RE = 1
    }

    /// <summary>
    /// Connection and matchmaking progress in increasing order; the current value is held in
    /// m_state.
    /// </summary>
    public enum SM_STATE
    {
        SMS_NONE = 0,
        SMS_CONNECTED = 1,
        SMS_LOGGED_IN = 2,
        SMS_MATCH_MAKING = 3,
        SMS_MATCH_ENTERING_GAME_ROOM = 4,
        SMS_MATCH_COMPLETED = 5
    }

    public enum MATCH_FAILED_TYPE
	{
		MATCH_FT_NORMAL = 0,
		MATCH_FT_KICKED = 1,
	};

    public override void BringWindowToBack()
    {
    }
}
