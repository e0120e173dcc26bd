/*
 * An in-game HUD component draws social-posting buttons, help and lobby buttons, and a timer
 * button (or, in the tutorial-versus-CPU mode, a time-limit on/off toggle in the same spot). It
 * also draws a collapsible stack of toggle buttons that opens from a close button. SetSceneHud
 * must run before OnGUI, because initUi builds every button from the scene HUD's rects and mode,
 * and OnGUI dereferences that HUD on every call. OnGUI routes clicks to the scene HUD, the game
 * and the gauge, while Update counts down an idle timer that collapses the stack. Each open or
 * close republishes the button rectangles to CGestureManager so gestures over them are ignored.
 */
using UnityEngine;

public class CUiGame : MonoBehaviour
{
    /// <summary>
    /// Values below EVENT_CLOSE index the toggles that OnGUI loops over, and EVENT_MAX sizes
    /// btnMenu. The two aliases pick the corners that UpdateGestureForbidArea spans.
    /// </summary>
    public enum EVENT_UI
    {
        EVENT_AGARI_TOGGLE, // 0
        EVENT_ZZOMO_TOGGLE, // 1
        EVENT_PASS_TOGGLE, // 2
        EVENT_AUTO_ALIGN_TOGGLE, // 3        
        EVENT_CLOSE, // 4        
        EVENT_MAX, // 5
        TOP_BUTTON = EVENT_CLOSE,
        BOTTOM_BUTTON = EVENT_AGARI_TOGGLE,
    };

    /// <summary>
    /// CNT_BUTTON matches no case in setViewButton, so passing it changes nothing.
    /// </summary>
    public enum GAME_BUTTON
    {
        BTN_HELP = 0,
        BTN_LOBBY,
        CNT_BUTTON,
    };

    /// <summary>
    /// Two runs of eleven styles, disabled then normal. OnGUI only passes the _0 entry of one run
    /// as the style index handed to DrawNumbers.
    /// </summary>
    public enum UI_GAME
    {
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
        GAME_MENU_NUMBER_NORMAL_INFINITY
    }

    #region private members
    /// <summary>
    /// Set by SetSceneHud; OnGUI reads it on every call, including for the dialog check.
    /// </summary>
    private CSceneHud sceneHud;

    /// <summary>
    /// Defaults to false, so OnGUI returns right after the lobby button. The close stack, timer
    /// button and time-limit toggle stay undrawn until set_view_bottom(true).
    /// </summary>
    private bool bViewBottom = false;
    /// <summary>
    /// Seconds left before Update collapses the open stack; zero or below means no countdown is
    /// running.
    /// </summary>
    private float m_autoCloseLeftTile = 0.0f;
    /// <summary>
    /// Used when the stack opens; AUTO_CLOSE_TIME_ACTION restarts a shorter countdown after a
    /// toggle inside it is touched.
    /// </summary>
    private const float AUTO_CLOSE_TIME_DEFAULT = 5.0f;
    private const float AUTO_CLOSE_TIME_ACTION = 3.0f;

	CButton btnFacebook = new CButton();
	CButton btnTwitter = new CButton();
    CButton btnHelp = new CButton();
    CButton btnLobby = new CButton();
    CButton btnTime = new CButton();
    CToggleButton btnTimeOnOff = new CToggleButton();
    /// <summary>
    /// Indexed by EVENT_UI with EVENT_MAX (5) slots. Entries stay null until initUi fills them,
    /// which is why the accessors below check for null.
    /// </summary>
    CToggleButton[] btnMenu = new CToggleButton[(int)EVENT_UI.EVENT_MAX];

    /// <summary>
    /// Exposed through TimeoutPrice and drawn as digits on the timer button. The shown code assigns
    /// it only here.
    /// </summary>
    uint m_TimeoutPrice = GlobalDefines.TIME_OUT_SKILL_GP; //타이머 증가 가압인 경우에 지불할 GP
    // CUiTimer
    private CPackTexture mUiTimeout = new CPackTexture();
    #endregion

    #region public members
    /// <summary>
    /// initUi reads sceneHud.rcHelp, rcExit and m_scpGlobal, so the reference is stored first. A
    /// second call recreates the stack toggles with their starting on/off states.
    /// </summary>
    public void SetSceneHud(CSceneHud _scenehud)
    {
        sceneHud = _scenehud;

        initUi();
    }

    /// <summary>
    /// btnTimeOnOff is only styled and loaded from PlayerPrefs in the tutorial-versus-CPU mode. In
    /// other modes it is hidden and its state is never set here.
    /// </summary>
    public bool IsTimeLimit()
    {
        return btnTimeOnOff.mOn;
    }

    public uint TimeoutPrice
    {
        get
        {
            return m_TimeoutPrice;
        }

    }
    #endregion

    #region private functions
    void initUi()
    {
        // A GameObject named "GlobalObject" carrying CGlobal must exist; its settings choose the
        // language folder below.
        GameObject globalObj = GameObject.Find("GlobalObject");
        CGlobal global = (CGlobal)globalObj.GetComponent(typeof(CGlobal));

        string strPath = "UiImage/common/UiGame/System/";

        /***************************************************
         * 타이머
         ***************************************************/
        mUiTimeout.mTexture = CResourceManager.Instance.Load(strPath + "timeout_price", "png") as Texture2D;

        // readXml takes the xml text, so the asset must load as a TextAsset or the .text access
        // throws.
        TextAsset xml_timeout = CResourceManager.Instance.Load(strPath + "timeout_priceXml", "xml") as TextAsset;
        mUiTimeout.readXml(xml_timeout.text);
        /***************************************************/

        /***************************************************
         * Result - Facebook
         ***************************************************/
        btnFacebook.setRect(new Rect(4, 4, 79, 75));
        btnFacebook.setFilePath(strPath);
        btnFacebook.setStyle("result_btn_facebook_normal", CButton.eStyle.BS_NORMAL);
        btnFacebook.setStyle("result_btn_facebook_over", CButton.eStyle.BS_TOUCH);
        btnFacebook.setStyle("result_btn_facebook_disable", CButton.eStyle.BS_DISABLE);
        
        //twitter
        btnTwitter.setRect(new Rect(93, 4, 79, 75));
		btnTwitter.setFilePath(strPath);
		btnTwitter.setStyle("result_btn_twitter_normal", CButton.eStyle.BS_NORMAL);
		btnTwitter.setStyle("result_btn_twitter_over", CButton.eStyle.BS_TOUCH);
		btnTwitter.setStyle("result_btn_twitter_disable", CButton.eStyle.BS_DISABLE);

		// Both social buttons start hidden; callers reveal them through ShowSNSButton(true).
		ShowSNSButton(false);
        /***************************************************/

        /***************************************************
         * Menu - Bottom
         ***************************************************/
        btnHelp.setRect(sceneHud.rcHelp);
        btnHelp.setFilePath(strPath);
        btnHelp.setStyle("game_menu_button_help_normal", CButton.eStyle.BS_NORMAL);
        btnHelp.setStyle("game_menu_button_help_over", CButton.eStyle.BS_TOUCH);
        btnHelp.setStyle("game_menu_button_help_disabled", CButton.eStyle.BS_DISABLE);

        btnLobby.setRect(sceneHud.rcExit);
        btnLobby.setFilePath(strPath);
        btnLobby.setStyle("game_menu_button_lobby_normal", CButton.eStyle.BS_NORMAL);
        btnLobby.setStyle("game_menu_button_lobby_over", CButton.eStyle.BS_TOUCH);
        btnLobby.setStyle("game_menu_button_lobby_disabled", CButton.eStyle.BS_DISABLE);

        // Menu images come from a per-language folder, while the system buttons above use the
        // shared common folder.
        string strPathLang = "UiImage/" + global.m_scpSetting.GetLanguageTypeStr() + "/UiGame/game_menu/";
        
        // Both buttons use the same rect at (UiWidth-82, 452), so exactly one is made visible,
        // chosen by game mode.
        if (sceneHud.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU)
        {
            btnTime.setVisible(false);
            btnTimeOnOff.setRect(new Rect(CUtil.UiWidth() - 82, 452, 79, 75));
            btnTimeOnOff.setFilePath(strPathLang);
            btnTimeOnOff.setStyle("game_menu_button_TimeLimit_off_normal", CButton.eStyle.BS_NORMAL);
            btnTimeOnOff.setStyle("game_menu_button_TimeLimit_off_over", CButton.eStyle.BS_TOUCH);
            btnTimeOnOff.setStyle("game_menu_button_TimeLimit_off_disabled", CButton.eStyle.BS_DISABLE);
            btnTimeOnOff.setStyle("game_menu_button_TimeLimit_on_normal", CButton.eStyle.BS_NORMAL_ON);
            btnTimeOnOff.setStyle("game_menu_button_TimeLimit_on_over", CButton.eStyle.BS_TOUCH_ON);
            btnTimeOnOff.setStyle("game_menu_button_TimeLimit_on_disabled", CButton.eStyle.BS_DISABLE_ON);
            // The missing-key default is 1, so the time limit starts on until the player turns it
            // off. OnChangeTimeLimit writes the value back and pushes it to the gauge.
            btnTimeOnOff.mOn = (PlayerPrefs.GetInt("TimeLimit", 1) == 1);
            OnChangeTimeLimit();
        }
        else
        {
            btnTimeOnOff.setVisible(false);
            btnTime.setRect(new Rect(CUtil.UiWidth() - 82, 452, 79, 75));
            btnTime.setFilePath(strPathLang);
            btnTime.setStyle("game_menu_button_time_normal", CButton.eStyle.BS_NORMAL);
            btnTime.setStyle("game_menu_button_time_over", CButton.eStyle.BS_TOUCH);
            btnTime.setStyle("game_menu_button_time_disabled", CButton.eStyle.BS_DISABLE);
        }

        // The array holds nulls after allocation, so every slot is filled before any is styled.
        for (int i = 0; i < btnMenu.Length; ++i )
        {
            btnMenu[i] = new CToggleButton();
        }

        // The close button has no disabled styles and starts on, meaning the stack begins open.
        btnMenu[(int)EVENT_UI.EVENT_CLOSE].setRect(new Rect(3, 452, 79, 75));
        btnMenu[(int)EVENT_UI.EVENT_CLOSE].setFilePath(strPathLang);
        btnMenu[(int)EVENT_UI.EVENT_CLOSE].setStyle("game_menu_button_normal", CButton.eStyle.BS_NORMAL);
        btnMenu[(int)EVENT_UI.EVENT_CLOSE].setStyle("game_menu_button_over", CButton.eStyle.BS_TOUCH);
        btnMenu[(int)EVENT_UI.EVENT_CLOSE].setStyle("game_menu_button_normal", CButton.eStyle.BS_NORMAL_ON);
        btnMenu[(int)EVENT_UI.EVENT_CLOSE].setStyle("game_menu_button_over", CButton.eStyle.BS_TOUCH_ON);
        btnMenu[(int)EVENT_UI.EVENT_CLOSE].mOn = true;

        // The four toggles sit edge to edge on row y=365: x=3 (width 76), 79 (75), 154 (75) and
        // 229 (76), so the row runs from 3 to 305.
        btnMenu[(int)EVENT_UI.EVENT_AUTO_ALIGN_TOGGLE].setRect(new Rect(3, 365, 76, 75));
        btnMenu[(int)EVENT_UI.EVENT_AUTO_ALIGN_TOGGLE].setFilePath(strPathLang);
        btnMenu[(int)EVENT_UI.EVENT_AUTO_ALIGN_TOGGLE].setStyle("game_menu_button_align_manual_normal", CButton.eStyle.BS_NORMAL);
        btnMenu[(int)EVENT_UI.EVENT_AUTO_ALIGN_TOGGLE].setStyle("game_menu_button_align_manual_over", CButton.eStyle.BS_TOUCH);
        btnMenu[(int)EVENT_UI.EVENT_AUTO_ALIGN_TOGGLE].setStyle("game_menu_button_align_manual_disabled", CButton.eStyle.BS_DISABLE);
        btnMenu[(int)EVENT_UI.EVENT_AUTO_ALIGN_TOGGLE].setStyle("game_menu_button_align_auto_normal", CButton.eStyle.BS_NORMAL_ON);
        btnMenu[(int)EVENT_UI.EVENT_AUTO_ALIGN_TOGGLE].setStyle("game_menu_button_align_auto_over", CButton.eStyle.BS_TOUCH_ON);
        btnMenu[(int)EVENT_UI.EVENT_AUTO_ALIGN_TOGGLE].setStyle("game_menu_button_align_auto_disabled", CButton.eStyle.BS_DISABLE_ON);
        // Auto-align starts on, while pass, zzomo and auto-agari start off.
        btnMenu[(int)EVENT_UI.EVENT_AUTO_ALIGN_TOGGLE].mOn = true;

        btnMenu[(int)EVENT_UI.EVENT_PASS_TOGGLE].setRect(new Rect(79, 365, 75, 75));
        btnMenu[(int)EVENT_UI.EVENT_PASS_TOGGLE].setFilePath(strPathLang);
        btnMenu[(int)EVENT_UI.EVENT_PASS_TOGGLE].setStyle("game_menu_button_pass_off_normal", CButton.eStyle.BS_NORMAL);
        btnMenu[(int)EVENT_UI.EVENT_PASS_TOGGLE].setStyle("game_menu_button_pass_off_over", CButton.eStyle.BS_TOUCH);
        btnMenu[(int)EVENT_UI.EVENT_PASS_TOGGLE].setStyle("game_menu_button_pass_off_disabled", CButton.eStyle.BS_DISABLE);
        btnMenu[(int)EVENT_UI.EVENT_PASS_TOGGLE].setStyle("game_menu_button_pass_on_normal", CButton.eStyle.BS_NORMAL_ON);
        btnMenu[(int)EVENT_UI.EVENT_PASS_TOGGLE].setStyle("game_menu_button_pass_on_over", CButton.eStyle.BS_TOUCH_ON);
        btnMenu[(int)EVENT_UI.EVENT_PASS_TOGGLE].setStyle("game_menu_button_pass_on_disabled", CButton.eStyle.BS_DISABLE_ON);
        btnMenu[(int)EVENT_UI.EVENT_PASS_TOGGLE].mOn = false;

        btnMenu[(int)EVENT_UI.EVENT_ZZOMO_TOGGLE].setRect(new Rect(154, 365, 75, 75));
        btnMenu[(int)EVENT_UI.EVENT_ZZOMO_TOGGLE].setFilePath(strPathLang);
        btnMenu[(int)EVENT_UI.EVENT_ZZOMO_TOGGLE].setStyle("game_menu_button_zzomo_off_normal", CButton.eStyle.BS_NORMAL);
        btnMenu[(int)EVENT_UI.EVENT_ZZOMO_TOGGLE].setStyle("game_menu_button_zzomo_off_over", CButton.eStyle.BS_TOUCH);
        btnMenu[(int)EVENT_UI.EVENT_ZZOMO_TOGGLE].setStyle("game_menu_button_zzomo_off_disabled", CButton.eStyle.BS_DISABLE);
        btnMenu[(int)EVENT_UI.EVENT_ZZOMO_TOGGLE].setStyle("game_menu_button_zzomo_on_normal", CButton.eStyle.BS_NORMAL_ON);
        btnMenu[(int)EVENT_UI.EVENT_ZZOMO_TOGGLE].setStyle("game_menu_button_zzomo_on_over", CButton.eStyle.BS_TOUCH_ON);
        btnMenu[(int)EVENT_UI.EVENT_ZZOMO_TOGGLE].setStyle("game_menu_button_zzomo_on_disabled", CButton.eStyle.BS_DISABLE_ON);
        btnMenu[(int)EVENT_UI.EVENT_ZZOMO_TOGGLE].mOn = false;

        btnMenu[(int)EVENT_UI.EVENT_AGARI_TOGGLE].setRect(new Rect(229, 365, 76, 75));
        btnMenu[(int)EVENT_UI.EVENT_AGARI_TOGGLE].setFilePath(strPathLang);
        btnMenu[(int)EVENT_UI.EVENT_AGARI_TOGGLE].setStyle("game_menu_button_autoagari_off_normal", CButton.eStyle.BS_NORMAL);
        btnMenu[(int)EVENT_UI.EVENT_AGARI_TOGGLE].setStyle("game_menu_button_autoagari_off_over", CButton.eStyle.BS_TOUCH);
        btnMenu[(int)EVENT_UI.EVENT_AGARI_TOGGLE].setStyle("game_menu_button_autoagari_off_disabled", CButton.eStyle.BS_DISABLE);
        btnMenu[(int)EVENT_UI.EVENT_AGARI_TOGGLE].setStyle("game_menu_button_autoagari_on_normal", CButton.eStyle.BS_NORMAL_ON);
        btnMenu[(int)EVENT_UI.EVENT_AGARI_TOGGLE].setStyle("game_menu_button_autoagari_on_over", CButton.eStyle.BS_TOUCH_ON);
        btnMenu[(int)EVENT_UI.EVENT_AGARI_TOGGLE].setStyle("game_menu_button_autoagari_on_disabled", CButton.eStyle.BS_DISABLE_ON);
        btnMenu[(int)EVENT_UI.EVENT_AGARI_TOGGLE].mOn = false;

        // With the close button on, this starts the 5-second countdown and publishes the
        // open-stack gesture area.
        OnCloseButton();
        /***************************************************/
    }
    public void set_view_bottom(bool _view)
    {
        bViewBottom = _view;
    }
    /// <summary>
    /// Out-of-range or not-yet-built slots are ignored, so calls made before SetSceneHud do
    /// nothing.
    /// </summary>
    public void set_check(CUiGame.EVENT_UI _type, bool _value)
    {
        int nType = (int)_type;
        if (nType < 0 || nType >= btnMenu.Length)
        {
            return;
        }
        if (null == btnMenu[nType])
        {
            return;
        }

        btnMenu[nType].mOn = _value;
    }
    /// <summary>
    /// Returns false for an invalid type or before initUi has built the toggles.
    /// </summary>
    public bool get_check(CUiGame.EVENT_UI _type)
    {
        int nType = (int)_type;
        if (nType < 0 || nType >= btnMenu.Length)
        {
            return false;
        }
        if (null == btnMenu[nType])
        {
            return false;
        }

        return btnMenu[nType].mOn;
    }

    /// <summary>
    /// Same guards as set_check; disabled toggles draw with their disabled styles.
    /// </summary>
    public void set_enable(CUiGame.EVENT_UI _type, bool _value)
    {
        int nType = (int)_type;
        if (nType < 0 || nType >= btnMenu.Length)
        {
            return;
        }
        if (null == btnMenu[nType])
        {
            return;
        }

        btnMenu[nType].setEnable(_value);
    }
    /// <summary>
    /// Returns false for an invalid type or an unbuilt slot.
    /// </summary>
    public bool get_enable(CUiGame.EVENT_UI _type)
    {
        int nType = (int)_type;
        if (nType < 0 || nType >= btnMenu.Length)
        {
            return false;
        }
        if (null == btnMenu[nType])
        {
            return false;
        }

        return btnMenu[nType].getEnable();
    }
	public void ShowSNSButton(bool show){
		btnFacebook.setVisible(show);
		btnTwitter.setVisible(show);
	}
    /// <summary>
    /// Affects only btnTime, which is hidden in the tutorial-versus-CPU mode.
    /// </summary>
    public void EnableTimeButton(bool _value)
    {
        btnTime.setEnable(_value);
    }
    /// <summary>
    /// Runs after the close toggle's mOn changes. The gesture area is recomputed first from that
    /// mOn, then the countdown is armed on open or cleared on close.
    /// </summary>
    void OnCloseButton()
    {
        UpdateGestureForbidArea();
        if (btnMenu[(int)EVENT_UI.EVENT_CLOSE].mOn == true)
        {
            m_autoCloseLeftTile = AUTO_CLOSE_TIME_DEFAULT;
        }
        else
        {
            m_autoCloseLeftTile = 0;
        }
    }

    /// <summary>
    /// After the stack opens, the 5 seconds drain by frame time. Once they reach zero, mOn is
    /// cleared and OnCloseButton shrinks the gesture area back to the close button alone. A manual
    /// close has already zeroed the timer, so nothing is left to collapse.
    /// </summary>
    void Update()
    {
        if (m_autoCloseLeftTile > 0.0f)
        {
            m_autoCloseLeftTile -= Time.deltaTime;
            if (m_autoCloseLeftTile <= 0.0f)
            {
                if (btnMenu[(int)EVENT_UI.EVENT_CLOSE].mOn == true)
                {
                    btnMenu[(int)EVENT_UI.EVENT_CLOSE].mOn = false;
                    OnCloseButton();
                }
            }
        }
    }

    void OnGUI()
    {
        CUtil.ReviseScale();
        // While a dialog from the scene HUD is showing, every button below draws disabled and
        // ignores clicks.
        GUI.enabled = !sceneHud.GetUiDialog().IsShow();

        // Facebook passes true and Twitter passes false to the same PostYakuSNS call.
        if (btnFacebook.OnGui() == true)
        {
            sceneHud.GetUiResult().PostYakuSNS(true);
        }
        if (btnTwitter.OnGui() == true)
        {
            sceneHud.GetUiResult().PostYakuSNS(false);
        }

        btnHelp.OnGui();

        // The confirmation text depends on the mode, with tutorial-versus-CPU and any other mode
        // sharing the single-player text. Choosing YES calls the game's GameEnd, and there is no
        // handler for NO.
        if (btnLobby.OnGui() == true)
        {
            string strMessage;
            switch (sceneHud.m_scpGlobal.gameMode)
            {
                case GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING:
                    strMessage = CStringTable.GetString("ST_GAME_EXIT_MATCH");
                    break;
                case GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE:
                    strMessage = CStringTable.GetString("ST_GAME_EXIT_TUTORIAL");
                    break;
                case GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU:
                default:
                    strMessage = CStringTable.GetString("ST_GAME_EXIT_SINGLE");
                    break;
            }
            sceneHud.ShowNotice(strMessage, new CSceneHud.DelegateYES(sceneHud.m_scpGame.GameEnd), null);
        }

        // Everything after this return is the bottom area, including the timer button and the
        // time-limit toggle.
        if (bViewBottom == false)
        {
            return;
        }
        if (null == btnMenu[(int)EVENT_UI.EVENT_CLOSE])
        {
            return;
        }

        // A click on the close button re-runs OnCloseButton so the countdown and gesture area
        // follow its new state.
        if (btnMenu[(int)EVENT_UI.EVENT_CLOSE].OnGui() == true)
        {
            OnCloseButton();
        }

        if (btnMenu[(int)EVENT_UI.EVENT_CLOSE].mOn == true)
        {
            // Indices 0 to 3 are the toggles below EVENT_CLOSE. Any click restarts a 3-second
            // countdown, but only auto-align is forwarded to the game here; the other toggles are
            // exposed only through get_check.
            for (int i = 0; i < (int)EVENT_UI.EVENT_CLOSE; ++i)
            {
                if (btnMenu[i].OnGui() == true)
                {
                    m_autoCloseLeftTile = AUTO_CLOSE_TIME_ACTION;
                    if (i == (int)EVENT_UI.EVENT_AUTO_ALIGN_TOGGLE)
                    {
                        sceneHud.m_scpGame.OnAutoTileAlign(btnMenu[i].mOn);
                    }
                }
            }
        }

        if (btnTime.OnGui() == true)
        {
            OnTimeOut();
        }
        if (btnTime.getVisible() == true)
        {
            // Digits use the disabled style when the button is disabled or when a dialog has
            // turned GUI.enabled off.
            UI_GAME eNumberStyle = (btnTime.getEnable() && GUI.enabled) ? UI_GAME.GAME_MENU_NUMBER_NORMAL_0 : UI_GAME.GAME_MENU_NUMBER_DISABLED_0;
            // The price string is drawn 48 px right of and 45 px below the button's top-left,
            // inside its 79x75 rect.
            mUiTimeout.DrawNumbers((int)eNumberStyle, TimeoutPrice.ToString(), (int)btnTime.getRect().x + 34 + 14, (int)btnTime.getRect().y + 45, false, false);
        }

        if (btnTimeOnOff.OnGui() == true)
        {
            OnChangeTimeLimit();
        }
    }

    /// <summary>
    /// Persists the toggle to PlayerPrefs and mirrors it onto a CUiGuage component, which must sit
    /// on this same GameObject or the assignment fails.
    /// </summary>
    void OnChangeTimeLimit()
    {
        PlayerPrefs.SetInt("TimeLimit", btnTimeOnOff.mOn ? 1 : 0);
        CUiGuage uiGuage = (CUiGuage)gameObject.GetComponent(typeof(CUiGuage));
        uiGuage.m_bTimeLimit = btnTimeOnOff.mOn;
    }

    /// <summary>
    /// Reaches the gauge through the scene HUD instead of the local GetComponent used in
    /// OnChangeTimeLimit.
    /// </summary>
    void OnTimeOut()
    {
        sceneHud.GetUiGuage().on_timeout();
    }

    /// <summary>
    /// GUI rects grow downward from the top, so each rect's y is flipped against a 640-high
    /// reference before CUtil.ReviseRect. For example, the closed button (y 452, height 75, yMax
    /// 527) becomes y = 640 - 527 = 113. When open, the span is x 3 to 305 and y 365 to 527, which
    /// flips to y 113 with height 162.
    /// </summary>
    void UpdateGestureForbidArea()
    {
        CToggleButton btnClose = btnMenu[(int)EVENT_UI.EVENT_CLOSE];
        Rect rcUtil = btnClose.getRect();
        if (btnClose.mOn == true)
        {
            CToggleButton btnTop = btnMenu[(int)EVENT_UI.TOP_BUTTON];
            CToggleButton btnBottom = btnMenu[(int)EVENT_UI.BOTTOM_BUTTON];
            // When the menu is open, one rect spans from the close button's left and bottom edges
            // to the auto-win toggle's top and right edges, so a gesture starting anywhere over the stack is
            // ignored. TOP_BUTTON and BOTTOM_BUTTON alias those two entries, so reordering
            // EVENT_UI changes this span.
            rcUtil = Rect.MinMaxRect(btnTop.getRect().x, btnBottom.getRect().y, btnBottom.getRect().xMax, btnTop.getRect().yMax);
        }
        rcUtil.y = 640.0f - rcUtil.yMax;
        CGestureManager.s_buttonsArea[CGestureManager.GameButton.Util] = CUtil.ReviseRect(rcUtil);

        // One rect from help's top-left to lobby's bottom-right covers both system buttons and any
        // gap between the sceneHud rects.
        Rect rcSystem = Rect.MinMaxRect(btnHelp.getRect().x, btnHelp.getRect().y, btnLobby.getRect().xMax, btnLobby.getRect().yMax);
        rcSystem.y = 640.0f - rcSystem.yMax;
        CGestureManager.s_buttonsArea[CGestureManager.GameButton.System] = CUtil.ReviseRect(rcSystem);

        // Records btnTime's rect under LongThink; in the tutorial-versus-CPU mode btnTimeOnOff
        // occupies the same rect.
        Rect rcTime = btnTime.getRect();
        rcTime.y = 640.0f - rcTime.yMax;
        CGestureManager.s_buttonsArea[CGestureManager.GameButton.LongThink] = CUtil.ReviseRect(rcTime);
    }

    /// <summary>
    /// Hides only help; the lobby button stays as it was.
    /// </summary>
    public void hideButtonForTutorial()
    {
        setViewButton(GAME_BUTTON.BTN_HELP, false);
    }

    /// <summary>
    /// Only visibility changes, and a hidden button's OnGui call in OnGUI is left to CButton to
    /// handle.
    /// </summary>
    public void setViewButton(GAME_BUTTON button, bool view)
    {
        switch (button)
        {
            case GAME_BUTTON.BTN_HELP:
                btnHelp.setVisible(view);
                break;
            case GAME_BUTTON.BTN_LOBBY:
                btnLobby.setVisible(view);
                break;
        }
    }
    #endregion
}
