/*
 * Drives the lobby scene: it finds or creates the shared global object, gathers the page and
 * dialog components on its own GameObject, and registers itself as the handler for both the
 * message-server and game-server sockets. Server replies arrive in OnMessage, which updates
 * CGlobal state, switches pages through SetActiveLobbyPage and opens dialogs through ShowDialog.
 * Login runs as a chain: message-server login, game-state reply, channel list, game-server login,
 * then on_gameserver_login_ok applies the page or dialog saved in m_eTargetPage and m_eTargetDlg.
 * A top curtain covers the screen while a request waits and is hidden by its reply.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Runtime.InteropServices;

/// <summary>
/// Lobby controller and message handler; it overrides OnMessage and ShowDialog from CMsgHandler, so
/// both sockets and every page reach dialogs and server replies through this one object.
/// </summary>
public class CLobby : CMsgHandler
{
    // 씬 전개 자체에 의존되는 부분은 따로 한곳에 모아준다.

    // Init Object
    public GameObject RefGlobal;

    // Privilidge
    [HideInInspector] public CGlobal m_scpGlobal;

    /// <summary>
    /// While its m_TopCurtain flag is set, IsPageGUIEnable returns false and SortWindow raises and
    /// focuses the curtain window; ShowTopCurtain(true) comes before each request that waits for a
    /// reply, and that reply's handler calls ShowTopCurtain(false).
    /// </summary>
    [HideInInspector] public CLobbyCurtain m_scpDlgCurtain = null;

    /// <summary>
    /// Page components, fetched from this GameObject in Awake; GetPage maps each eLobbyPage value
    /// to one of them, and SetActiveLobbyPage disables them all before enabling the chosen one.
    /// </summary>
    [HideInInspector] public CLobbyMain m_scpLobbyMain = null;
    [HideInInspector] public CLobbyMatch m_scpLobbyMatch = null;
    [HideInInspector] public CLobbyMatchMaking m_scpLobbyMatchMaking = null;
    [HideInInspector] public CLobbySetting m_scpLobbySetting = null;
    [HideInInspector] public CLobbyStore m_scpLobbyStore = null;
    [HideInInspector] public CLobbyRecord m_scpLobbyRecord = null;
    [HideInInspector] public CLobbyLanguage m_scpLobbyLanguage = null;
    /// <summary>
    /// Shared menu rather than a page: DeactivateAllPages resets its toggles and re-enables its
    /// buttons on every page switch, and the match handlers disable its back button once a game
    /// room is being built.
    /// </summary>
    [HideInInspector] public CLobbyCommonMenu m_scpLobbyCommonMenu = null;

    // dialogs.
    [HideInInspector] public CDlgLogIn m_scpDlgLogIn = null;
    /// <summary>
    /// Like m_scpDlgLogIn above, each dialog field is fetched from this GameObject in Awake, and
    /// ShowDialog maps one CDialog.eDLG_ID to each; a missing component stays null.
    /// </summary>
    [HideInInspector] public CDlgLogInSelect m_scpDlgLogInSelect = null;
    [HideInInspector] public CDlgNotice m_scpDlgNotice = null;
    [HideInInspector] public CDlgMyInfo m_scpDlgMyInfo = null;
    [HideInInspector] public CDlgMatchCode m_scpDlgMatchCode = null;
    [HideInInspector] public CDlgCreateAccount m_scpDlgCreateAccount = null;
    [HideInInspector] public CDlgDeleteAccount m_scpDlgDeleteAccount = null;
    [HideInInspector] public CDlgChangePassword m_scpDlgChangePassword = null;
    [HideInInspector] public CDlgMatchCodeSetting m_scpDlgMatchCodeSetting = null;
    [HideInInspector] public CDlgDisconnect m_scpDlgDisconnect = null;
    [HideInInspector] public CDlgChangeName m_scpDlgChangeName = null;
    /// <summary>
    /// Despite the field name this holds the SNS account-creation dialog; the SNS verify handlers
    /// set its m_facebookType before the terms check opens it.
    /// </summary>
    [HideInInspector] public CDlgCreateAccountSNS m_scpDlgUserName = null;
    [HideInInspector] public CDlgJoinWelcome m_scpDlgWelcome = null;
    [HideInInspector] public CDlgChangeEmail m_scpDlgChangeEmail = null;
    [HideInInspector] public CDlgPostMatchCode m_scpDlgPostMatchCode = null;
    [HideInInspector] public CDlgIdentify m_scpDlgIdentify = null;
    [HideInInspector] public CDlgCoupon m_scpDlgCoupon = null;
    [HideInInspector] public CDlgTerms m_scpDlgTerms = null;
    [HideInInspector] public CDlgPhotoPreview m_scpDlgPhotoPreview = null;
    [HideInInspector] public CDlgUpdateAlert m_scpDlgUpdateAlert = null;
    [HideInInspector] public CDlgFullVersion m_scpDlgFullVersion = null;

    // Button Select Effect
    public CLobbyButtonSelectEffect m_buttonEffect;

    // Pack Texture
    [System.Serializable]
    public enum PACK_LOCAL
    {
        /// <summary>
        /// Indexes into the local pack texture loaded by PackTexLocal; values run consecutively
        /// from 0 to 80, and each number family is a *_00 to *_09 run followed by its *_DOT entry.
        /// </summary>
        ICON_DISCONNECT_POINT = 0,
        CONTENS_LINE_VERTICAL = 1,
        BOX_LIGHT = 2,
        CONTENS_LINE = 3,
        DAY_NUMBER_00 = 4,
        DAY_NUMBER_01 = 5,
        DAY_NUMBER_02 = 6,
        DAY_NUMBER_03 = 7,
        DAY_NUMBER_04 = 8,
        DAY_NUMBER_05 = 9,
        DAY_NUMBER_06 = 10,
        DAY_NUMBER_07 = 11,
        DAY_NUMBER_08 = 12,
        DAY_NUMBER_09 = 13,
        DAY_NUMBER_DOT = 14,
        DISCONNECT_NUMBER_00 = 15,
        DISCONNECT_NUMBER_01 = 16,
        DISCONNECT_NUMBER_02 = 17,
        DISCONNECT_NUMBER_03 = 18,
        DISCONNECT_NUMBER_04 = 19,
        DISCONNECT_NUMBER_05 = 20,
        DISCONNECT_NUMBER_06 = 21,
        DISCONNECT_NUMBER_07 = 22,
        DISCONNECT_NUMBER_08 = 23,
        DISCONNECT_NUMBER_09 = 24,
        DISCONNECT_NUMBER_DOT = 25,
        GAUGE_BG_GAP = 26,
        GP_NUMBER_00 = 27,
        GP_NUMBER_01 = 28,
        GP_NUMBER_02 = 29,
        GP_NUMBER_03 = 30,
        GP_NUMBER_04 = 31,
        GP_NUMBER_05 = 32,
        GP_NUMBER_06 = 33,
        GP_NUMBER_07 = 34,
        GP_NUMBER_08 = 35,
        GP_NUMBER_09 = 36,
        GP_NUMBER_DOT = 37,
        ICON_DAN = 38,
        ICON_DDAY = 39,
        ICON_GP = 40,
        ICON_SCORE = 41,
        TITLE_DDAY = 42,
        TITLE_DISCONNECT = 43,
        TITLE_DISTRIBUTION = 44,
        TITLE_GAMEPOINT = 45,
        TITLE_RECORD = 46,
        TOTALRANK_GAUGE_01 = 47,
        TOTALRANK_GAUGE_02 = 48,
        TOTALRANK_GAUGE_03 = 49,
        TOTALRANK_GAUGE_04 = 50,
        TOTALRANK_GAUGE_PARTITION = 51,
        TOTALRANK_PERCENT_00 = 52,
        TOTALRANK_PERCENT_01 = 53,
        TOTALRANK_PERCENT_02 = 54,
        TOTALRANK_PERCENT_03 = 55,
        TOTALRANK_PERCENT_04 = 56,
        TOTALRANK_PERCENT_05 = 57,
        TOTALRANK_PERCENT_06 = 58,
        TOTALRANK_PERCENT_07 = 59,
        TOTALRANK_PERCENT_08 = 60,
        TOTALRANK_PERCENT_09 = 61,
        TOTALRANK_PERCENT_TITLE_01 = 62,
        TOTALRANK_PERCENT_TITLE_02 = 63,
        TOTALRANK_PERCENT_TITLE_03 = 64,
        TOTALRANK_PERCENT_TITLE_04 = 65,
        TOTALRANK_PERCENT_UNIT = 66,
        TOTALRANK_RECORD = 67,
        TOTALRANK_RECORD_NUMBER_00 = 68,
        TOTALRANK_RECORD_NUMBER_01 = 69,
        TOTALRANK_RECORD_NUMBER_02 = 70,
        TOTALRANK_RECORD_NUMBER_03 = 71,
        TOTALRANK_RECORD_NUMBER_04 = 72,
        TOTALRANK_RECORD_NUMBER_05 = 73,
        TOTALRANK_RECORD_NUMBER_06 = 74,
        TOTALRANK_RECORD_NUMBER_07 = 75,
        TOTALRANK_RECORD_NUMBER_08 = 76,
        TOTALRANK_RECORD_NUMBER_09 = 77,
        TOTALRANK_RECORD_NUMBER_DOT = 78,
        MAIN_CLOSE_WINDOW = 79,
        SHOP_ETC_QUESTION_MARK = 80
    };

    /// <summary>
    /// Selects which background texture ChangeBgColor loads onto both background renderers.
    /// </summary>
    public enum BG_COLOR
    {
        DEFAULT = 0,
        /// <summary>
        /// RED takes the value of DEFAULT (0), so ChangeBgColor treats RED as DEFAULT; PURPLE
        /// follows as 1.
        /// </summary>
        RED = DEFAULT,
        PURPLE
    }

    // 화면
    public enum eLobbyPage
    {
        /// <summary>
        /// Values are compared and switched on throughout; eLP_TUTORIAL has no page component, so
        /// GetPage logs an error and returns null for it.
        /// </summary>
        eLP_UNKNOWN,
        eLP_MAIN,
        eLP_MATCH,
        eLP_MATCHMAKING,
        eLP_SETTING,
        eLP_STORE,
        eLP_TUTORIAL,
        eLP_RECORD,
        eLP_LANGUAGE
    }

    /// <summary>
    /// Texture currently on the background renderers; ChangeBgColor compares against it to skip
    /// loading the same texture twice.
    /// </summary>
    private BG_COLOR m_BGcolor;

    // 저장된 Window List
    public List<CDialog> m_dlgStack = new List<CDialog>();

    /// <summary>
    /// Page currently shown; SetActiveLobbyPage calls Exit on it before entering a new one, and
    /// SortWindow and several server handlers branch on it.
    /// </summary>
    public eLobbyPage m_eActivePage = eLobbyPage.eLP_UNKNOWN;
    /// <summary>
    /// Last page left that was not store, setting or record, so after Main, Store, Setting it still
    /// holds Main and those pages can return there.
    /// </summary>
    public eLobbyPage m_eBecforeActivePage = eLobbyPage.eLP_UNKNOWN;
    /// <summary>
    /// Page to open once a pending login finishes (on_gameserver_login_ok) or once a match-stop
    /// reply arrives; SetActiveLobbyPage resets it to eLP_UNKNOWN after every switch.
    /// </summary>
    public eLobbyPage m_eTargetPage = eLobbyPage.eLP_UNKNOWN;
    /// <summary>
    /// Dialog to open once the game-server login finishes; on_gameserver_login_ok shows it and
    /// resets it to eDID_UNKNOWN.
    /// </summary>
    public CDialog.eDLG_ID m_eTargetDlg = CDialog.eDLG_ID.eDID_UNKNOWN;

    /// <summary>
    /// Last welcome text shown; UpdateWelcomeString rebuilds the welcome box only when the text
    /// differs from this cache.
    /// </summary>
    public string m_strWelcome = string.Empty;
    [HideInInspector]
    private GUIStyle m_styPhotoLight = new GUIStyle();

    /// <summary>
    /// Index 0 holds BackgroundL and index 1 holds BackgroundR; Start lays them out, Update fades
    /// them and ChangeBgColor swaps their texture.
    /// </summary>
    private Renderer[] m_bgRenderer = new Renderer[2];

    // Local Pack Texture
    private CPackTexture m_packTexLocal = new CPackTexture();
    /// <summary>
    /// Lazily loads the language-specific pack texture and its XML layout on first access; later
    /// reads return the same cached CPackTexture because the texture is no longer null.
    /// </summary>
    public CPackTexture PackTexLocal
    {
        get
        {
            // m_scpGlobal must already be set by Awake, since the folder is built from the current
            // language string of its settings.
            if (m_packTexLocal.mTexture == null)
            {
                string strPath = "UiImage/" + m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/";

                m_packTexLocal.mTexture = CResourceManager.Instance.Load(strPath + "lobby_local", "png") as Texture2D;
                TextAsset resourceAsset = CResourceManager.Instance.Load(strPath + "lobby_localXml", "xml") as TextAsset;
                // Parses the sprite layout that goes with the texture; the XML asset comes from
                // the same folder as the image.
                m_packTexLocal.readXml(resourceAsset.text);
            }
            return m_packTexLocal;
        }
    }

    /// <summary>
    /// Seconds of fade-in left; starts at 2 and Update counts it down each frame.
    /// </summary>
    private float m_fadeTime = 2.0f;
    /// <summary>
    /// Returns white with alpha rising from 0 to 1 over the two seconds: at m_fadeTime 2 alpha is
    /// 0, at 1.5 it is 0.25, at 1 it is 0.5, and once the timer reaches zero or below the colour is
    /// plain white.
    /// </summary>
    public Color GetFadeGuiColor()
    {
        if (m_fadeTime > 0.0f)
        {
            return new Color(1, 1, 1, 1.0f - (m_fadeTime/2.0f));
        }
        return Color.white;
    }

    // ==========================================================
    // Unity Methods
    // ==========================================================
    void Awake()
    {
        // Global Object Create
        GameObject goGlobalObject = GameObject.Find("GlobalObject");
        // GameObject.Find returns null when no object has that name, so the global object is
        // created from RefGlobal only the first time the lobby loads.
        if (goGlobalObject == null)
        {
            UnityEngine.Object globalObject = GameObject.Instantiate(RefGlobal, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
            globalObject.name = "GlobalObject";
        }
        // Looked up again by name so the same code serves both the existing object and the one
        // just created and renamed.
        GameObject go = GameObject.Find("GlobalObject");
        m_scpGlobal = (CGlobal)go.GetComponent(typeof(CGlobal));
        // Marks the game mode as none while the lobby is active.
        m_scpGlobal.gameMode = GlobalDefines.GAME_MODE_TYPE.GMT_NONE;

        // Pages
        m_scpLobbyMain = gameObject.GetComponent(typeof(CLobbyMain)) as CLobbyMain;
        // Each GetComponent ... as yields null when the component is absent from this GameObject.
        m_scpLobbyMatch = gameObject.GetComponent(typeof(CLobbyMatch)) as CLobbyMatch;
        m_scpLobbyMatchMaking = gameObject.GetComponent(typeof(CLobbyMatchMaking)) as CLobbyMatchMaking;
        m_scpLobbySetting = gameObject.GetComponent(typeof(CLobbySetting)) as CLobbySetting;
        m_scpLobbyStore = gameObject.GetComponent(typeof(CLobbyStore)) as CLobbyStore;

        m_scpLobbyCommonMenu = gameObject.GetComponent(typeof(CLobbyCommonMenu)) as CLobbyCommonMenu;
        m_scpLobbyRecord = gameObject.GetComponent(typeof(CLobbyRecord)) as CLobbyRecord;
        m_scpLobbyLanguage = gameObject.GetComponent(typeof(CLobbyLanguage)) as CLobbyLanguage;

        // Dialogs
        m_scpDlgLogIn = gameObject.GetComponent(typeof(CDlgLogIn)) as CDlgLogIn;
        m_scpDlgLogInSelect = gameObject.GetComponent(typeof(CDlgLogInSelect)) as CDlgLogInSelect;
        m_scpDlgNotice = gameObject.GetComponent(typeof(CDlgNotice)) as CDlgNotice;
        m_scpDlgMyInfo = gameObject.GetComponent(typeof(CDlgMyInfo)) as CDlgMyInfo;
        m_scpDlgMatchCode = gameObject.GetComponent(typeof(CDlgMatchCode)) as CDlgMatchCode;
        m_scpDlgCreateAccount = gameObject.GetComponent(typeof(CDlgCreateAccount)) as CDlgCreateAccount;
        m_scpDlgDeleteAccount = gameObject.GetComponent(typeof(CDlgDeleteAccount)) as CDlgDeleteAccount;
        m_scpDlgChangePassword = gameObject.GetComponent(typeof(CDlgChangePassword)) as CDlgChangePassword;
        m_scpDlgMatchCodeSetting = gameObject.GetComponent(typeof(CDlgMatchCodeSetting)) as CDlgMatchCodeSetting;
        m_scpDlgDisconnect = gameObject.GetComponent(typeof(CDlgDisconnect)) as CDlgDisconnect;
        m_scpDlgCurtain = gameObject.GetComponent(typeof(CLobbyCurtain)) as CLobbyCurtain;
        m_scpDlgChangeName = gameObject.GetComponent(typeof(CDlgChangeName)) as CDlgChangeName;
        m_scpDlgUserName = gameObject.GetComponent(typeof(CDlgCreateAccountSNS)) as CDlgCreateAccountSNS;
        m_scpDlgWelcome = gameObject.GetComponent(typeof(CDlgJoinWelcome)) as CDlgJoinWelcome;
        m_scpDlgChangeEmail = gameObject.GetComponent(typeof(CDlgChangeEmail)) as CDlgChangeEmail;
        m_scpDlgPostMatchCode = gameObject.GetComponent(typeof(CDlgPostMatchCode)) as CDlgPostMatchCode;
        m_scpDlgIdentify = gameObject.GetComponent(typeof(CDlgIdentify)) as CDlgIdentify;
        m_scpDlgCoupon = gameObject.GetComponent(typeof(CDlgCoupon)) as CDlgCoupon;
        m_scpDlgTerms = gameObject.GetComponent(typeof(CDlgTerms)) as CDlgTerms;
        m_scpDlgPhotoPreview = gameObject.GetComponent(typeof(CDlgPhotoPreview)) as CDlgPhotoPreview;
        m_scpDlgUpdateAlert = gameObject.GetComponent(typeof(CDlgUpdateAlert)) as CDlgUpdateAlert;
        m_scpDlgFullVersion = gameObject.GetComponent(typeof(CDlgFullVersion)) as CDlgFullVersion;

        // Both sockets deliver to this object's OnMessage; the bGame flag tells the two command
        // sets apart.
        m_scpGlobal.m_scpSocketMessage.SetHandler(this);
        m_scpGlobal.m_scpSocketGame.SetHandler(this); // 게임 소켓에서의 메시지 핸들러는 로비에서 받음
        
        // Custom Style
        m_styPhotoLight.normal.background = CResourceManager.Instance.Load("UiImage/common/UiLobby/img_light", "png") as Texture2D;
        // RectOffset takes left, right, top, bottom, so the 80-pixel top border matches the
        // 80-pixel-tall box that DrawPhotoRect draws with this style.
        m_styPhotoLight.border = new RectOffset(3, 3, 80, 0);

        // Background
        GameObject goBackground = GameObject.Find("Background");
        // The background panel is optional: when the prefab fails to load nothing is attached
        // under RotatePanel.
        GameObject RefBGPanel = CResourceManager.Instance.Load("2DUi/prefabs/prefabBGPanel", "prefab") as GameObject;
        if (RefBGPanel != null)
        {
            GameObject objBGPanel = (GameObject)GameObject.Instantiate(RefBGPanel);
            GameObject goRotatePanel = CUtil.FindChild(goBackground, "RotatePanel");
            CUtil.setParentKeepLocalPos(objBGPanel, goRotatePanel);
        }

		// These lookups assume Background and its two children exist; Update and ChangeBgColor
		// index both slots every time.
		m_bgRenderer[0] = CUtil.FindChild(goBackground, "BackgroundL").GetComponent(typeof(MeshRenderer)) as MeshRenderer;
		m_bgRenderer[1] = CUtil.FindChild(goBackground, "BackgroundR").GetComponent(typeof(MeshRenderer)) as MeshRenderer;

        // Setting PURPLE first makes m_BGcolor differ from DEFAULT, so the following ChangeBgColor
        // call passes its early return and actually loads the default texture.
        m_BGcolor = BG_COLOR.PURPLE;
        ChangeBgColor(BG_COLOR.DEFAULT);

        // Created with new rather than fetched, and Update pushes the fade colour into it each
        // frame.
        m_buttonEffect = new CLobbyButtonSelectEffect();

        // Passes false to the Android exit-dialog flag on lobby load; ShowDialog's quit dialog
        // calls the same method with no argument when the user declines.
        AndroidPlugInManager.setExitDialogCalcel(false);
    }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so the yield below delays the rest of the
    /// setup by one frame.
    /// </summary>
    IEnumerator Start()
    {
        yield return 0; // wait for a frame to prevent race condition with CGlobal.Start

        GameObject goCamera = GameObject.Find("Main Camera");
        Camera mainCam = (Camera)goCamera.GetComponent(typeof(Camera));
        // An orthographic size of half the UI height makes one world unit match one UI pixel
        // vertically.
        mainCam.orthographicSize = CUtil.UiHeigth() / 2;

		// The two halves sit a quarter width either side of centre; with a UI width of 1280 the
		// left renderer goes to x 320 with x scale 320, and the right one to x -320 with x scale
		// -320, which mirrors it.
		m_bgRenderer[0].transform.localPosition = new Vector3(CUtil.UiWidth() / 4, 0, 0);
		m_bgRenderer[0].transform.localScale = new Vector3(CUtil.UiWidth() / 4, 0, CUtil.UiHeigth() / 2);

		m_bgRenderer[1].transform.localPosition = new Vector3(-CUtil.UiWidth() / 4, 0, 0);
		m_bgRenderer[1].transform.localScale = new Vector3(-CUtil.UiWidth() / 4, 0, CUtil.UiHeigth() / 2);

        CSoundManager.Instance.PlayBGM(CSoundManager.BGM.BGM_ROBBY01, true);
        // The server address has to be set on the sockets before the asynchronous connect starts.
        ReadServerAdress();
        m_scpGlobal.m_scpSocketMessage.ConnectAsync();

        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run opens the language page
        // instead of the main page.
        if (PlayerPrefs.GetInt("LanguageInit") == 0)
        {
            SetActiveLobbyPage(eLobbyPage.eLP_LANGUAGE);
        }
        else
        {
            SetActiveLobbyPage(eLobbyPage.eLP_MAIN);
        }

        // Set when returning from a game scene; the flag is cleared at once so a later reload of
        // the lobby takes the normal path.
        if (m_scpGlobal.m_bGameEnd)
        {
            // 게임중 로그인 관련 처리
            m_scpGlobal.m_bGameEnd = false;

            m_scpGlobal.m_scpSocketGame.CheckEntranceLobby();

            if (m_scpGlobal.IsLogIn())
            {
                SetActiveLobbyPage(eLobbyPage.eLP_MATCH);

                // A rematch packet left by the game scene starts matching again with its type,
                // play type and match code, and is then dropped so it is used once.
                if (m_scpGlobal.m_rematchInfo != null)
                {
                    // The match code arrives as a character array and is converted to a string
                    // with CUtil.makeStrNick before SendMatchStart copies it back into a packet.
                    SendMatchStart((CLobbyMatch.MATCH_MAKING_TYPE)m_scpGlobal.m_rematchInfo.matchType, (CLobbyMatch.MATCH_PLAY_TYPE)m_scpGlobal.m_rematchInfo.playType,
                        CUtil.makeStrNick(m_scpGlobal.m_rematchInfo.matchCode), m_scpGlobal.m_rematchInfo);
                    m_scpGlobal.m_rematchInfo = null;
                }
                // This check is separate from the one above, so both can send a match request on
                // the same return; this one reuses the stored making and play types with no match
                // code.
                if (m_scpGlobal.m_bRematchOneUser)
                {
                    m_scpGlobal.m_bRematchOneUser = false;

                    SendMatchStart(m_scpGlobal.m_matchMakingType, m_scpGlobal.m_matchPlayType, string.Empty, null);
                }
            }
        }
        else
        {
            // 대전중이 아닐때
            m_scpGlobal.m_scpSocketGame.CheckGetSingleTitle();
        }
		
        // Only single touches are handled in the lobby GUI.
        Input.multiTouchEnabled = false;
    }

    /// <summary>
    /// Reads the server address from the Xml/aip document and applies the text of the first cip
    /// node to both sockets; without such a node neither address changes.
    /// </summary>
    private void ReadServerAdress()
    {
        //문법 오류가 있으면 익셉션이 발생
        try
        {
            MiniXml xmlAip = CResourceManager.Instance.GetXmlDocument("Xml/", "aip");

            foreach (MiniXml.Node solo in xmlAip.ChildNodes)
            {
                // string.Compare returns 0 on an exact, case-sensitive match, and the break stops
                // at the first cip node.
                if (string.Compare(solo.Name, "cip") == 0)
                {
                    m_scpGlobal.m_scpSocketMessage.SetIPAddress(solo.InnerText);
                    m_scpGlobal.m_scpSocketGame.SetIPAddress(solo.InnerText);

                    CUtil.Log("aip success" + solo.InnerText);
                    break;
                }
            }
        }
        catch (System.Exception e)
        {
            // A malformed document throws; the error is logged and Start continues with whatever
            // address the sockets already hold.
            CUtil.LogError("Fail RSA : " + e.ToString());
        }
    }

    /// <summary>
    /// Picks the welcome text and sizes the welcome box of the main page; runs from Update every
    /// frame.
    /// </summary>
    void UpdateWelcomeString()
    {
        string strWelcome = string.Empty;

        // The personal greeting needs both a game socket at SGS_LOGGED_IN or later and a connected
        // message socket; otherwise the generic welcome string is used.
        if (m_scpGlobal.m_scpSocketGame.get_state() >= CSocketGame.SG_STATE.SGS_LOGGED_IN &&
            m_scpGlobal.m_scpSocketMessage.connected())
        {
            if (m_eActivePage == eLobbyPage.eLP_MATCH)
            {
                // 매칭중이라면 닉네임만...
                strWelcome = m_scpGlobal.m_strNickname;
            }
            else
            {
                strWelcome = string.Format(CStringTable.GetString("ST_WELCOME_USER"), m_scpGlobal.m_strNickname);
            }
        }
        else
        {
            strWelcome = CStringTable.GetString("ST_WELCOME");
        }

        // The size measurement and layout run only when the text changes, not every frame.
        if (m_strWelcome != strWelcome)
        {
            m_strWelcome = strWelcome;

            // The label is measured at its style size and scaled by 20/14, then 40 pixels of
            // padding are added: text measuring 140 pixels gives 140 × 20 / 14 + 40 = 240.
            float fWidth = CustomStyle("label").CalcSize(new GUIContent(m_strWelcome)).x
                         * 20f/14f + 40f;

            // Centres the box horizontally: with a UI width of 1280 and a width of 240, x is (1280
            // - 240) / 2 = 520; y and height are fixed.
            m_scpLobbyMain.m_rcWelcomeBox.x = (CUtil.UiWidth() - fWidth) / 2;
            m_scpLobbyMain.m_rcWelcomeBox.y = 479;
            m_scpLobbyMain.m_rcWelcomeBox.width = fWidth;
            m_scpLobbyMain.m_rcWelcomeBox.height = 74;
        }
    }

    /// <summary>
    /// Per-frame work: fade timer, background and button colours, premium time and welcome text.
    /// </summary>
    void Update()
    {
        if (m_fadeTime > 0.0f)
        {
            m_fadeTime -= Time.deltaTime;
        }

        for (int ii = 0; ii < m_bgRenderer.Length; ++ii )
		{
            // Applies the fade colour to both background materials, including after the fade ends
            // when it is plain white.
            m_bgRenderer[ii].material.color = GetFadeGuiColor();
		}

        m_buttonEffect.SetColor(GetFadeGuiColor());


        // Called every frame while the lobby runs.
        m_scpGlobal.UpdatePremium();

        UpdateWelcomeString();
    }

    /// <summary>
    /// CUtil.ReviseScale runs on every GUI event, before anything else in this method.
    /// </summary>
    void OnGUI()
    {
        CUtil.ReviseScale();

        // Window order is fixed only on Repaint events, and only while a dialog is open or the top
        // curtain is up; otherwise the pages keep their own order.
        if (Event.current.type == EventType.Repaint)
        {
            if (IsExistDialog() || m_scpDlgCurtain.m_TopCurtain)
            {
                SortWindow();
            }
        }
    }

    // Lobby Pages
    void DeactivateAllPages()
    {
        // Disables all seven page components, so only the page enabled afterwards by
        // SetActiveLobbyPage runs its GUI.
        m_scpLobbyMain.enabled = false;
        m_scpLobbyMatch.enabled = false;
        m_scpLobbyMatchMaking.enabled = false;
        m_scpLobbySetting.enabled = false;
        m_scpLobbyStore.enabled = false;
        m_scpLobbyLanguage.enabled = false;
        m_scpLobbyRecord.enabled = false;

        // Resets the shared menu to its neutral state on every page switch; pages re-apply their
        // own settings in Enter.
        m_scpLobbyCommonMenu.ToggleStoreBtn = false;
        m_scpLobbyCommonMenu.ToggleSettingBtn = false;
        m_scpLobbyCommonMenu.ToggleMyInfoBtn = false;
        m_scpLobbyCommonMenu.SetEnableSetting(true);
        m_scpLobbyCommonMenu.SetEnableStore(true);
        m_scpLobbyCommonMenu.SetEnableLogin(true);
        m_scpLobbyCommonMenu.SetEnableBack(true);
    }

    /// <summary>
    /// Maps a page value to its component; eLP_UNKNOWN gives null quietly, while any unlisted value
    /// such as eLP_TUTORIAL logs an error and also gives null.
    /// </summary>
    public CLobbyBasePage GetPage(eLobbyPage page)
    {
        switch (page)
        {
            case eLobbyPage.eLP_MAIN:
                return m_scpLobbyMain;

            case eLobbyPage.eLP_MATCH:
                return m_scpLobbyMatch;

            case eLobbyPage.eLP_MATCHMAKING:
                return m_scpLobbyMatchMaking;

            case eLobbyPage.eLP_SETTING:
                return m_scpLobbySetting;

            case eLobbyPage.eLP_STORE:
                return m_scpLobbyStore;

            case eLobbyPage.eLP_LANGUAGE:
                return m_scpLobbyLanguage;

            case eLobbyPage.eLP_RECORD:
                return m_scpLobbyRecord;

            // Unknown is the starting page, so SetActiveLobbyPage's first call finds no page to
            // exit without logging.
            case eLobbyPage.eLP_UNKNOWN:
                return null;

            // Reached by eLP_TUTORIAL, which has no component.
            default:
                CUtil.LogError("Can not find page : " + page);
                break;
        }
        return null;
    }

    /// <summary>
    /// Switches to a page: checks access, exits the current page, enables and enters the new one,
    /// picks the background and updates the active, previous and target page fields.
    /// </summary>
    public void SetActiveLobbyPage(eLobbyPage page)
    {
        // Common Check
        switch (page)
        {
            case eLobbyPage.eLP_STORE:
			    // A device-only account gets a notice offering another login and the store stays
			    // closed.
			    if (CheckDeviceID()) return;
				break;

            case eLobbyPage.eLP_MATCH:
                // A restricted account cannot open the match page; the flag comes from the login
                // packet or a later restriction alert.
                if (m_scpGlobal.m_cMessageInfo.restrictionFlag == 1)
                {
                    ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_LOGIN_FAIL_RESTRICT"));
                    return;
                }
                break;

            default:
                break;
        }

        // Every page uses the default background unless its case below sets PURPLE.
        BG_COLOR bgColor = BG_COLOR.DEFAULT; //lobby_bg background값
        // The back button is shown by default; on_gameserver_login_ok hides it again for the main
        // page.
        m_scpLobbyCommonMenu.SetVisibleBack(true);

        // The old page exits before the new one enters, so Exit and Enter of two pages never
        // overlap.
        if (GetPage(m_eActivePage)!=null)
            GetPage(m_eActivePage).Exit();

        switch (page)
        {
            case eLobbyPage.eLP_MAIN:
                DeactivateAllPages();
                m_scpLobbyMain.enabled = true;
                m_scpLobbyMain.Enter();
                break;
            case eLobbyPage.eLP_MATCH:
                DeactivateAllPages();
                m_scpLobbyMatch.enabled = true;
                m_scpLobbyMatch.Enter();
                break;
            case eLobbyPage.eLP_MATCHMAKING:
                DeactivateAllPages();
                m_scpLobbyMatchMaking.enabled = true;
                m_scpLobbyMatchMaking.Enter();
                break;
            case eLobbyPage.eLP_SETTING:
                DeactivateAllPages();
                m_scpLobbySetting.enabled = true;
                m_scpLobbySetting.Enter();
                // Setting, store and record share the purple background.
                bgColor = BG_COLOR.PURPLE;//<- setup_bg background
                break;
			case eLobbyPage.eLP_STORE:
				DeactivateAllPages();
				m_scpLobbyStore.enabled = true;
				m_scpLobbyStore.Enter();
				bgColor = BG_COLOR.PURPLE;
				break;
            case eLobbyPage.eLP_RECORD:
                DeactivateAllPages();
                m_scpLobbyRecord.enabled = true;
                m_scpLobbyRecord.Enter();
                bgColor = BG_COLOR.PURPLE;
                break;
            case eLobbyPage.eLP_LANGUAGE:
				DeactivateAllPages();
                m_scpLobbyLanguage.enabled = true;
                m_scpLobbyLanguage.Enter();
                // 배경색 유지
                break;
        }

		ChangeBgColor(bgColor);

        // Store, setting and record are not stored as the previous page, so returning from them
        // goes past them to the page before.
        if (m_eActivePage != eLobbyPage.eLP_STORE &&
            m_eActivePage != eLobbyPage.eLP_SETTING &&
            m_eActivePage != eLobbyPage.eLP_RECORD)
        {
            m_eBecforeActivePage = m_eActivePage;
        }

        // A page switch uses up any pending target, so a later login completion does not switch
        // again.
        m_eActivePage = page;
        m_eTargetPage = eLobbyPage.eLP_UNKNOWN;
    }

    /// <summary>
    /// Same as SetActiveLobbyPage(eLP_STORE), including the device-account check that can cancel
    /// the switch.
    /// </summary>
    public void SetActiveLobbyPageToStore()
    {
        SetActiveLobbyPage(eLobbyPage.eLP_STORE);
    }

    /// <summary>
    /// Swaps the texture on both background renderers; calling it again with the colour already
    /// shown does nothing.
    /// </summary>
    public void ChangeBgColor(BG_COLOR color)
    {
        if (m_BGcolor == color)
        {
            return;
        }

        string strPath;
        switch (color)
        {
            case BG_COLOR.DEFAULT:
                strPath = "UiImage/common/UiLobby/lobby_bg";
                break;
            case BG_COLOR.PURPLE:
                strPath = "UiImage/common/UiLobby/setup_bg";
                break;
            // Only the two listed colours load a texture; any other value leaves the background
            // and m_BGcolor unchanged.
            default:
                return;
        }

        // Both renderers share the one loaded texture.
        Texture textureBG = CResourceManager.Instance.Load(strPath, "png") as Texture;
        for( int ii = 0; ii < m_bgRenderer.Length; ++ii )
		{
            m_bgRenderer[ii].material.mainTexture = textureBG;
		}

        // Updated only after the texture is assigned, so a skipped change keeps the old value.
        m_BGcolor = color;
    }


    /// <summary>
    /// Opens account creation at once when the message socket is logged in; otherwise starts the
    /// login flow and leaves the dialog pending in m_eTargetDlg for on_gameserver_login_ok.
    /// </summary>
    public void CreateAccount()
    {
        if (m_scpGlobal.m_scpSocketMessage.get_state() == CSocketMessage.SL_STATE.SLS_LOGGED_IN)
        {
            ShowDialog(true, CDialog.eDLG_ID.eDID_CREATEACCOUNT, string.Empty);
        }
        else
        {
            // eLP_UNKNOWN as target means no page switch is requested, only the login.
            EnterOnlineContents(eLobbyPage.eLP_UNKNOWN);
            m_eTargetDlg = CDialog.eDLG_ID.eDID_CREATEACCOUNT;
        }
    }

    /// <summary>
    /// Stores the credentials on CGlobal, where the message socket's login reads them, and keeps
    /// the curtain up until a login reply arrives.
    /// </summary>
    public void LogIn(CPacket.eAccountType accountType, string strAccount, string strPassword)
    {
        // A login with no pending target lands on the main page when the game-server login
        // completes.
        if (m_eTargetPage == eLobbyPage.eLP_UNKNOWN)
        {
            m_eTargetPage = eLobbyPage.eLP_MAIN;
        }

        m_scpGlobal.m_strAccountName = strAccount;
        m_scpGlobal.m_strPassword = strPassword;

        // If the socket refuses to start the login, the curtain comes down again at once because
        // no reply will follow.
        m_scpDlgCurtain.ShowTopCurtain(true);
        if (!m_scpGlobal.m_scpSocketMessage.LogIn(accountType))
        {
            m_scpDlgCurtain.ShowTopCurtain(false);
        }
    }

    /// <summary>
    /// Returns true when either socket is disconnected and a login path has been started (a dialog
    /// or an automatic login), false when both are connected and online content can be used now.
    /// </summary>
    bool EnterOnlineContents()
    {
        // 메시지 서버에 로그인되어 있지 않다면, 로그인 요청 및 대기, 게임서버도 연결 끊긴 상태
        if (!m_scpGlobal.m_scpSocketGame.connected() || !m_scpGlobal.m_scpSocketMessage.connected())//서버 연결이 끊겨있을 때 
        {
            CUtil.Log("GameServer : " + m_scpGlobal.m_scpSocketGame.connected() + " MessageServer :" + m_scpGlobal.m_scpSocketMessage.connected());
            // The last login type chooses the path: unknown asks the user to pick one, device logs
            // in with no credentials, and any other type tries saved credentials.
            CPacket.eAccountType eAccountType = m_scpGlobal.LastLoginAccoutType;

            if (eAccountType == CPacket.eAccountType.eAT_UNKNOWN)
            {
                ShowDialog(true, CDialog.eDLG_ID.eDID_LOGIN_SELECT, string.Empty);
            }
            else if (eAccountType == CPacket.eAccountType.eAT_DEVICE)
            {
                LogIn(CPacket.eAccountType.eAT_DEVICE, string.Empty, string.Empty);
            }
            else
            {
                // Saved credentials are loaded first; an empty account name falls back to the
                // manual login dialog.
                m_scpGlobal.LoadAccount();
                if (m_scpGlobal.m_strAccountName != string.Empty)
                {
                    LogIn(eAccountType, m_scpGlobal.m_strAccountName, m_scpGlobal.m_strPassword);
                }
                else
                {
                    ShowDialog(true, CDialog.eDLG_ID.eDID_LOGIN, string.Empty);
                }
            }
            // True here only means a login was started, not that it succeeded.
            return true;
        }

        return false;
    }

    // 이 타겟을 항상 만족하는 것은 아님.
    public bool EnterOnlineContents(eLobbyPage targetPage)
    {
        // When a login has to start, the page is remembered and opened after the game-server
        // login; when both sockets are up, the page opens at once.
        if (EnterOnlineContents())
        {
            m_eTargetPage = targetPage;
            return true;
        }

        // eLP_UNKNOWN asks for no page, so nothing switches when already online.
        if (targetPage != eLobbyPage.eLP_UNKNOWN)
        {
            SetActiveLobbyPage(targetPage);
        }

        return false;
    }

    /// <summary>
    /// Same pattern as the page overload, but remembers or opens a dialog instead.
    /// </summary>
    public bool EnterOnlineContents(CDialog.eDLG_ID targetDialog)
    {
        if (EnterOnlineContents())
        {
            m_eTargetDlg = targetDialog;
            return true;
        }

        if (targetDialog != CDialog.eDLG_ID.eDID_UNKNOWN)
        {
            ShowDialog(true, targetDialog, string.Empty);
        }

        return false;
    }

    /// <summary>
    /// Pages draw their controls only when no dialog is open and the top curtain is down.
    /// </summary>
    public bool IsPageGUIEnable()
    {
        return !(IsExistDialog() || m_scpDlgCurtain.m_TopCurtain);
    }

    // Window Event --
    //
    public bool IsExistDialog()
    {
        // True while m_dlgStack holds at least one dialog.
        return m_dlgStack.Count >  0;
    }

    /// <summary>
    /// Builds and sends a match-join request on the message socket, records the making and play
    /// types on the matchmaking page and raises the curtain until MATCH_START_OK or
    /// MATCH_START_FAIL; it always returns true.
    /// </summary>
    public bool SendMatchStart(CLobbyMatch.MATCH_MAKING_TYPE matchMakingType, CLobbyMatch.MATCH_PLAY_TYPE matchPlayType,
        string strMatchCode, CPacket.GsRematchGameInfoNotify rematch)
    {
        CPacket.MatchJoinRequest pk_MJR = new CPacket.MatchJoinRequest();

        pk_MJR.matchType = (sbyte)matchMakingType;
        pk_MJR.playType = (sbyte)matchPlayType;

        if (matchMakingType == CLobbyMatch.MATCH_MAKING_TYPE.MATCHMAKING_FRIEND || rematch != null)
        {
            // Encoding.Unicode gives two bytes per character, so a code "AB12" fills 8 bytes of
            // the packet's matchCode buffer; the code is copied only for friend matches and
            // rematches.
            byte[] bArr = System.Text.Encoding.Unicode.GetBytes(strMatchCode);
            Buffer.BlockCopy(bArr, 0, pk_MJR.matchCode, 0, bArr.Length);

            m_scpLobbyMatchMaking.setMatchCode(strMatchCode);
        }
        // A rematch copies the reserved user count and room level from the notify packet;
        // otherwise all three rematch fields are zero.
        if (rematch != null)
        {
            pk_MJR.rematchFlag = 1;
            pk_MJR.rematchReservUserCount = rematch.reservUserCount;
            pk_MJR.rematchRoomLevel = rematch.roomLevel;
        }
        else
        {
            pk_MJR.rematchFlag = 0;
            pk_MJR.rematchReservUserCount = 0;
            pk_MJR.rematchRoomLevel = 0;
        }

        // Set before sending because the MATCH_START_OK handler reads getMakingType to choose
        // between the friend and open match flows.
        m_scpLobbyMatchMaking.setMakingType(matchMakingType, matchPlayType);
        m_scpGlobal.m_scpSocketMessage.SendPacket(pk_MJR);

        CUtil.Log("CLobby : SendMatchStart() ");

        // Lowered by the MATCH_START_OK or MATCH_START_FAIL handler.
        m_scpDlgCurtain.ShowTopCurtain(true);
        return true;
    }

    /// <summary>
    /// Sends the guest game-start command only while matchmaking is in progress; in any other match
    /// state it logs a warning and returns false.
    /// </summary>
    public bool RequestMatchStart()
    {
        if (m_scpGlobal.get_match_state() != CGlobal.SM_STATE.SMS_MATCH_MAKING)
        {
            CUtil.LogWarning("match game start failed" + m_scpGlobal.get_match_state());
            return false;
        }

        CPacket.MsgBase req = new CPacket.MsgBase();
        // The header size field is taken from the marshalled size of MsgBase, since this packet
        // has no body.
        int SIZE = Marshal.SizeOf(typeof(CPacket.MsgBase));
        req.h_psize = (ushort)SIZE;
        req.h_cmd = CCommand.CMD_MATCH_GAME_START_OF_GUEST;
        m_scpGlobal.m_scpSocketMessage.SendPacket(req, SIZE);
        return true;
    }

    //--------------------------------------------------------------------------------------------------------
    // Lobby Message Handler
    //--------------------------------------------------------------------------------------------------------
    public override void OnMessage(ushort cmd, NetBuffer msg, bool bGame)
    {
        // bGame selects the command set: game-socket messages are MJ_COMMAND values,
        // message-server and game-server replies are CCommand values.
        if (bGame)
        { // MJ_COMMAND
            CUtil.Log("Lobby( S -> C ): " + (CPacket.MJ_COMMAND)cmd, CUtil.eLogType.eLT_NORMAL, true);
            
            switch ((CPacket.MJ_COMMAND)cmd)
            {
                // A successful match sets the completed state, tells the message server the
                // beam-up is done and then loads the game scene, in that order.
                case CPacket.MJ_COMMAND.MJCMD_DLL_MATCH_OK:
            		m_scpGlobal.set_match_state(CGlobal.SM_STATE.SMS_MATCH_COMPLETED);
                    
                    match_game_complete();
                    m_scpGlobal.StartGameScene();
                    break;
                
                case CPacket.MJ_COMMAND.MJCMD_DLL_MATCH_FAIL: //PK_MJC_MATCH_FAIL
                    CUtil.LogError("Match making failed");
                    break;
                
                // The ready request needs no answer from the lobby.
                case CPacket.MJ_COMMAND.MJCMD_READY: // S-> C Ready request // PK_MJC_READY
                    // msgbase
                    break;

                default:
                    CUtil.LogWarning("Unhandle Game Command in Lobby: " + (CPacket.MJ_COMMAND)cmd);
                    break;
            }
        }
        else
        { // CCommand.CMD_
            CUtil.Log("Lobby( S -> C ): " + CCommand.CMD_to_String(cmd), CUtil.eLogType.eLT_NORMAL, true);

            switch (cmd)
            {
                // The request is ignored; only the OK reply moves the message socket on through
                // VersionCheckSuccess.
                case CCommand.CMD_VERSION_REQUEST:
                    break;
                case CCommand.CMD_VERSION_OK:
                    m_scpGlobal.m_scpSocketMessage.VersionCheckSuccess();
                    break;
                // Everything is reset before the update dialog opens, so the client stays
                // disconnected behind it.
                case CCommand.CMD_UPDATE_ALERT:
                    m_scpGlobal.ResetAll();
                    ShowDialog(true, CDialog.eDLG_ID.eDID_UPDATE_ALERT, string.Empty);
                    break;
                // The message arrives as a character array and is converted with CUtil.makeStrNick
                // before CGlobal shows it.
                case CCommand.CMD_SYSTEM_MESSAGE_NOTIFY:
                    CPacket.SystemMessagePacket pkSystem = new CPacket.SystemMessagePacket();
                    pkSystem.SetBytes(msg.mBuff);
                    m_scpGlobal.OnSystemMessage(CUtil.makeStrNick(pkSystem.message));
                    break;
                // A restricted user is pulled out of matching first: the match page goes back
                // through the menu, matchmaking is reset.
                case CCommand.CMD_RESTRICTION_ALERT:
                    switch (m_eActivePage)
                    {
                        case eLobbyPage.eLP_MATCH:
                            m_scpLobbyCommonMenu.OnPageBack();
                            break;
                        case eLobbyPage.eLP_MATCHMAKING:
                            m_scpGlobal.ResetAll();
                            break;
                    }

                    // Setting the flag makes later SetActiveLobbyPage calls refuse the match page
                    // and makes on_disconnected_info force normal connect mode.
                    m_scpGlobal.m_cMessageInfo.restrictionFlag = 1;
                    ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_LOGIN_FAIL_RESTRICT"));
                    break;

                //-------------------------------------------------------------
                // [로그인 창]
                //-------------------------------------------------------------
                case CCommand.CMD_ACCOUNT_CREATE_OK: // CMD_ACCOUNT_CREATE_OK 계정 생성 성공
                    // After creation the client logs in with the same name and password kept on
                    // CGlobal from the creation request.
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    LogIn(CPacket.eAccountType.eAT_NORMAL, m_scpGlobal.m_strAccountName, m_scpGlobal.m_strPassword);
                    // The created account name is kept in prefs; MSG_LOGIN_OK compares the
                    // nickname with it to decide whether to show the welcome dialog.
                    PlayerPrefs.SetString("Need Show Join Welcome ID", m_scpGlobal.m_strAccountName);
                    break;

                case CCommand.CMD_ACCOUNT_CREATE_FAIL: // CMD_ACCOUNT_CREATE_FAIL 계정 생성 실패
                    m_scpDlgCreateAccount.m_notClearAccountInfo = true; //다시 들어갔을 때 만들어진 아이디와 비밀번호가 들어가 있도록 하기 위함.
                    // The creation dialog is reopened before the failure notice so the user can
                    // correct the data.
                    ShowDialog(true, CDialog.eDLG_ID.eDID_CREATEACCOUNT, string.Empty);
                    LogCommonFail(msg, true, "ST_CREATE_ACCOUNT_FAIL");
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    break;

                // An existing Facebook account logs in straight away; otherwise terms are checked
                // first and the SNS creation dialog opens through ShowCreateSnsDialog.
                case CCommand.CMD_SNS_ACCOUNT_VERIFY_FACEBOOK_OK:
                    CUtil.Log("sns verify ok");
                    CPacket.MsgFacebookAccountVerifyOk pkFacebookVerifyOk = new CPacket.MsgFacebookAccountVerifyOk();
                    pkFacebookVerifyOk.SetBytes(msg.mBuff);
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    if (pkFacebookVerifyOk.existAccount)
                    {
						// Facebook accounts are prefixed with "#" and Twitter accounts with "@",
						// the same prefixes LoginBySNS and CMD_CREATE_SNS_ACCOUNT_OK use.
						string strSNSAccount = "#" + PlugInManager.GetSNSAccount();
                        LogIn(CPacket.eAccountType.eAT_FACEBOOK, strSNSAccount, string.Empty);
                    }
                    else
                    {
                        m_scpDlgUserName.m_facebookType = true; 
                        // CheckTerms receives the callback that opens the SNS creation dialog.
                        m_scpDlgTerms.CheckTerms(ShowCreateSnsDialog);
                    }
                    break;
                // Same flow as Facebook, with the Twitter prefix and m_facebookType set to false.
                case CCommand.CMD_SNS_ACCOUNT_VERIFY_TWITTER_OK:
                    CUtil.Log("sns verify ok");
                    CPacket.MsgFacebookAccountVerifyOk pkTwitterVerifyOk = new CPacket.MsgFacebookAccountVerifyOk();
                    pkTwitterVerifyOk.SetBytes(msg.mBuff);
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    if (pkTwitterVerifyOk.existAccount)
                    {
						string strSNSAccount = "@" + PlugInManager.GetSNSAccount();
                        LogIn(CPacket.eAccountType.eAT_TWITTER, strSNSAccount, string.Empty);
                    }
                    else
                    { 
						m_scpDlgUserName.m_facebookType = false; 
                        m_scpDlgTerms.CheckTerms(ShowCreateSnsDialog);
                    }
                    break;
                // Both SNS failures end in the socket-disconnect dialog, which logs out and resets
                // on confirm.
                case CCommand.CMD_SNS_ACCOUNT_VERIFY_FACEBOOK_FAIL:
                case CCommand.CMD_SNS_ACCOUNT_VERIFY_GOOGLE_FAIL:
                    LogCommonFail(msg);
                    ShowDialog(true, CDialog.eDLG_ID.eDID_SOCKET_DISCONNECT, CStringTable.GetString("ST_VERIFY_SNS_ACCOUNT_FAIL"));
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    break;
                // The SNS creation dialog closes and the new account logs in at once, with the
                // prefix chosen from the account type in the reply.
                case CCommand.CMD_CREATE_SNS_ACCOUNT_OK:
                    ShowDialog(false, CDialog.eDLG_ID.eDID_CREATE_ACCOUNT_SNS, string.Empty);
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    CPacket.MsgCreateSnsAccountOk pkCreateSns = new CPacket.MsgCreateSnsAccountOk();
                    pkCreateSns.SetBytes(msg.mBuff);
                    CPacket.eAccountType accountType = (CPacket.eAccountType)pkCreateSns.accountType;
                    string snsAcc = PlugInManager.GetSNSAccount();
                    if (accountType == CPacket.eAccountType.eAT_FACEBOOK)
                    {
                        snsAcc = "#" + snsAcc;
                    }
                    else if (accountType == CPacket.eAccountType.eAT_TWITTER)
                    {
                        snsAcc = "@" + snsAcc;
                    }else{ CUtil.Log("unknown sns account type", CUtil.eLogType.eLT_ERROR); break;}
                    LogIn(accountType, snsAcc, string.Empty);
                    break;
                case CCommand.CMD_CREATE_SNS_ACCOUNT_FAIL:
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    LogCommonFail(msg, true, "ST_CREATE_ACCOUNT_FAIL");
                    break;

                //-------------------------------------------------------------
                // [계정 삭제 창]
                //-------------------------------------------------------------
                case CCommand.CMD_DELETE_ACCOUNT_OK:
                    // The account is gone, so all state and the saved credentials are cleared
                    // before the notice.
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    m_scpGlobal.ResetAll();
                    m_scpGlobal.ClearAccount();
                    ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_DELETE_ACCOUNT_OK"));
                    break;
                case CCommand.CMD_DELETE_ACCOUNT_FAIL:
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    LogCommonFail(msg, true); 
                    break;

                //-------------------------------------------------------------
                // [비밀번호 변경 창]
                //-------------------------------------------------------------
                case CCommand.CMD_ACCOUNT_PASSWORD_MODIFY_OK:
                // Both a password change and a password reset end with the same success notice and
                // dialog callback.
                case CCommand.CMD_ACCOUNT_PASSWORD_IDENTIFY_OK:
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_CHANGE_PASSWORD_SUCCESS"));

                    if (cmd == CCommand.CMD_ACCOUNT_PASSWORD_IDENTIFY_OK) // 비밀번호 재설정시
                    {
                        // A reset comes from the identify dialog, so the account name and nickname
                        // are both taken from the account it verified.
                        m_scpGlobal.m_strAccountName = m_scpDlgIdentify.GetAccount();
                        m_scpGlobal.m_strNickname = m_scpDlgIdentify.GetAccount();
                    }
                    m_scpDlgChangePassword.OnChangePasswordSuccess();
                    break;
                case CCommand.CMD_ACCOUNT_PASSWORD_MODIFY_FAIL:
                case CCommand.CMD_ACCOUNT_PASSWORD_IDENTIFY_FAIL:
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    LogCommonFail(msg);
                    ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_CHANGE_PASSWORD_ERR_FAIL"));
                    break;

                case CCommand.CMD_MSG_LOGIN_OK: // 메시지 서버에 등록 성공
                    // The login reply fills uid, account, nickname and email on CGlobal; names
                    // arrive as character arrays and go through CUtil.makeStrNick.
                    CPacket.MsgLoginOk msgLoginOk = new CPacket.MsgLoginOk();
                    msgLoginOk.SetBytes(msg.mBuff);
                    m_scpGlobal.m_uid = msgLoginOk.uidOk;
                    m_scpGlobal.m_strAccountName = CUtil.makeStrNick(msgLoginOk.account);
                    m_scpGlobal.m_strNickname = CUtil.makeStrNick(msgLoginOk.nick);
                    m_scpGlobal.m_strEmail = CUtil.makeStrNick(msgLoginOk.email);
                    // The whole packet is kept; its restrictionFlag is read later by
                    // SetActiveLobbyPage and on_disconnected_info, and its uidOk by the admin GP
                    // handler.
                    m_scpGlobal.m_cMessageInfo = msgLoginOk;

                    m_scpGlobal.m_scpSocketMessage.request_photo_info(m_scpGlobal.m_uid);
                    m_scpGlobal.m_scpSocketMessage.on_login_ok(msgLoginOk);
                    m_scpGlobal.LastLoginAccoutType = (CPacket.eAccountType)msgLoginOk.loginType;
                    m_scpDlgLogIn.Show(false);

                    // The welcome dialog opens once for the account saved at creation; CompareTo
                    // returns 0 on equal strings.
                    if (m_scpGlobal.m_strNickname.CompareTo(PlayerPrefs.GetString("Need Show Join Welcome ID")) == 0)
                    {
                        ShowDialog(true, CDialog.eDLG_ID.eDID_JOIN_WELCOME, string.Empty);
                    }
                    break;

                // The error code picks the description text, with ST_LOGIN_FAIL as the fallback
                // key.
                case CCommand.CMD_MSG_LOGIN_FAIL:
                    uint errorMsg = LogCommonFail(msg);
                    string strDescript = CCommand.ERR_to_Descript(errorMsg, "ST_LOGIN_FAIL");

                    // With the login dialog open the error goes to that dialog; otherwise all
                    // state is reset and a login dialog is reopened before the notice.
                    if (m_scpDlgLogIn.enabled)
                    {
                        m_scpGlobal.LogOut();
                        m_scpDlgLogIn.OnLoginFail(strDescript);
                    }
                    else
                    {
                        m_scpGlobal.ResetAll();
                        // A wrong-platform error shows only the notice; other errors also reopen
                        // the plain login dialog for normal accounts or the login-type selection
                        // for the rest.
                        if (errorMsg != (uint)CPacket.MESSAGE_SERVER_ERROR.ERROR_WRONG_PLATTYPE)
                        {
                            if (m_scpGlobal.LastLoginAccoutType == CPacket.eAccountType.eAT_NORMAL)
                            {
                                ShowDialog(true, CDialog.eDLG_ID.eDID_LOGIN, string.Empty);
                            }
                            else
                            {
                                ShowDialog(true, CDialog.eDLG_ID.eDID_LOGIN_SELECT, string.Empty);
                            }
                        }
                        ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, strDescript);
                    }
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    break;
                // Another login on this account ends the session through the socket-disconnect
                // dialog.
                case CCommand.CMD_OTHERS_LOGIN_FAIL:
                    ShowDialog(true, CDialog.eDLG_ID.eDID_SOCKET_DISCONNECT, CStringTable.GetString("ST_LOGIN_FAIL_OUT"));
                    break;
                // The reply says whether the user left a game unfinished; on_disconnected_info
                // uses it to pick the channel group and start the game-server login.
                case CCommand.CMD_MSG_GAME_STATE_OK:
                    CPacket.MSGIsDisconnectedOk pkIDO = new CPacket.MSGIsDisconnectedOk();
                    pkIDO.SetBytes(msg.mBuff);
                    on_disconnected_info(pkIDO);
                    break;
                case CCommand.CMD_MSG_GAME_STATE_FAIL:
                    m_scpGlobal.ResetAll();
                    LogCommonFail(msg, true);
                    break;
                // The channel list reply carries the game-server address that on_channel_list_ok
                // logs into.
                case CCommand.CMD_MSG_CHANNEL_LIST_REPLY:
                    CPacket.ChannelListReply pkCLR = new CPacket.ChannelListReply();
                    pkCLR.SetBytes(msg.mBuff);
                    on_channel_list_ok(pkCLR);
                    break;
                case CCommand.CMD_MSG_CHANNEL_LIST_FAIL:
                    m_scpGlobal.ResetAll();
                    LogCommonFail(msg, true);
                    break;

                //-------------------------------------------------------------
                // [유저 프로필 사진 (메신저 서버)]
                //-------------------------------------------------------------
                case CCommand.CMD_MSG_GET_DEFAULT_PHOTO_INFO_OK:
                    // A default-photo reply can concern a match member, the local user or both, so
                    // both checks run.
                    CPacket.MSGGetDefaultPhotoInfoOk pkGetDefaultPhotoOk = new CPacket.MSGGetDefaultPhotoInfoOk();
                    pkGetDefaultPhotoOk.SetBytes(msg.mBuff);

                    GlobalDefines.ClientMatchUserInfo gmpi = m_scpGlobal.FindMatchUserInfo(pkGetDefaultPhotoOk.resultUid);
                    if (gmpi != null)
                    {
                        gmpi.m_defaultImageNum = (sbyte)pkGetDefaultPhotoOk.defaultPhotoIndex;
                        m_scpLobbyMatchMaking.ReloadPhoto();
                    }
                    // The local user switches to a default image and the photo-image flag is
                    // cleared.
                    if (pkGetDefaultPhotoOk.resultUid == m_scpGlobal.m_uid)
                    {
                        m_scpGlobal.m_myUserInfo.m_bUsePhotoImage = false;
                        m_scpGlobal.m_myUserInfo.m_defaultImageNum = (sbyte)pkGetDefaultPhotoOk.defaultPhotoIndex;
                        CUtil.Log("MY PHOTO : default image(" + m_scpGlobal.m_myUserInfo.m_defaultImageNum + ")");
                    }
                    break;
                // Setting a photo costs GP; the remaining balance from the reply replaces the
                // local value.
                case CCommand.CMD_MSG_SET_PHOTO_INFO_OK:
                    CPacket.MSGSetPhotoInfoOk pkSetPhotoOk = new CPacket.MSGSetPhotoInfoOk();
                    pkSetPhotoOk.SetBytes(msg.mBuff);
                    m_scpGlobal.m_sBaseScoreEx.gp = pkSetPhotoOk.remainGP;
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    break;
                case CCommand.CMD_MSG_SET_PHOTO_INFO_FAIL:
                    LogCommonFail(msg, true);
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    break;
                // A received photo is applied to the local user and to a matching match member;
                // both clear the default image number.
                case CCommand.CMD_MSG_GET_PHOTO_INFO_OK:
                    CPacket.MSGGetPhotoInfoOk pkGetPhotoOk = new CPacket.MSGGetPhotoInfoOk();
                    pkGetPhotoOk.SetBytes(msg.mBuff);

                    GlobalDefines.ClientMatchUserInfo gmpi2 = m_scpGlobal.FindMatchUserInfo((uint)pkGetPhotoOk.resultUID);
                    if (m_scpGlobal.m_uid == pkGetPhotoOk.resultUID)
                    {
                        m_scpGlobal.m_myUserInfo.SetUserPhotoPacket(pkGetPhotoOk);
                        m_scpGlobal.m_myUserInfo.m_bUsePhotoImage = true;
                        m_scpGlobal.m_myUserInfo.m_defaultImageNum = 0;
                        m_scpGlobal.ReloadMyPhoto();
                    }
                    if (gmpi2 != null)
                    {
                        gmpi2.SetUserPhotoPacket(pkGetPhotoOk);
                        gmpi2.m_bUsePhotoImage = true;
                        gmpi2.m_defaultImageNum = 0;
                        m_scpLobbyMatchMaking.ReloadPhoto();
                    }
                    break;
                case CCommand.CMD_MSG_GET_PHOTO_INFO_FAIL:
                    LogCommonFail(msg);
                    break;

                //-------------------------------------------------------------
                // [이메일 변경]
                //-------------------------------------------------------------
                case CCommand.CMD_ACCOUNT_EMAIL_MODIFY_OK:
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    m_scpDlgChangeEmail.OnChangeEmailSuccess();
                    break;
                case CCommand.CMD_ACCOUNT_EMAIL_MODIFY_FAIL:
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    LogCommonFail(msg, true);
                    break;
                // A temporary password closes the identify dialog and opens password change in
                // find mode.
                case CCommand.CMD_ACCOUNT_GET_TEMP_PW_OK:
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    ShowDialog(false, CDialog.eDLG_ID.eDID_IDENTIFY, string.Empty);
                    ShowDialog(true, CDialog.eDLG_ID.eDID_CHANGE_PASSWORD, string.Empty);
                    m_scpDlgChangePassword.SetFindPassword(true);
                    break;
                case CCommand.CMD_ACCOUNT_GET_TEMP_PW_FAIL:
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    LogCommonFail(msg, true);
                    break;

                //-------------------------------------------------------------
                // [매칭 - 메신저서버]
                //-------------------------------------------------------------
                case CCommand.CMD_MATCH_START_OK:
                    // Matching starts with an empty member list; the friend flow stays on the
                    // current page, the other flows go to the matchmaking page.
                    CPacket.MatchJoinOk pkMJO = new CPacket.MatchJoinOk();
                    pkMJO.SetBytes(msg.mBuff);
                    m_scpGlobal.set_match_state(CGlobal.SM_STATE.SMS_MATCH_MAKING); // 레디
                    m_scpGlobal.ClearMatchUserInfo();
                    
                    // The first creator of a friend room sets the match code; later joiners ask
                    // for the waiting list instead.
                    if (m_scpLobbyMatchMaking.getMakingType() == CLobbyMatch.MATCH_MAKING_TYPE.MATCHMAKING_FRIEND)
                    {
                        if (pkMJO.bFirstCreate)
                        {
                            ShowDialog(true, CDialog.eDLG_ID.eDID_MATCHCODESETTING, string.Empty);
                        }
                        else
                        {
							SendMessageBasePacket(CCommand.CMD_MATCHMAKING_WAITINGLIST_REQUEST);
                        }
                    }
                    else
                    {
                        SetActiveLobbyPage(eLobbyPage.eLP_MATCHMAKING);
                    }
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    break;
                case CCommand.CMD_MATCH_START_FAIL:
                    LogCommonFail(msg, true);
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    break;

                case CCommand.CMD_MATCHMAKING_START_COMPLETE:
                    m_scpLobbyMatchMaking.SetState(CLobbyMatchMaking.eSTATE.GAME_STARTING);
                    break;

                // Replaces the member list slot by slot from the room notify.
                case CCommand.CMD_MATCHMAKING_NOTIFY_USER:
                    {
                        CPacket.MatchMakingWaitingListNotify pk_notify = new CPacket.MatchMakingWaitingListNotify();
                        pk_notify.SetBytes(msg.mBuff);
                        CUtil.Log("room notify] master: " + pk_notify.masterUid + " userNum: " + pk_notify.count);

                        m_scpGlobal.m_nMasterUID = pk_notify.masterUid;
                        bool reloadPhoto = false;
                        for (int idx = 0; idx < pk_notify.info.Length; ++idx)
                        {
                            // Slots at or past count are passed null, so all slots of the packet's
                            // info array are rewritten even when fewer users are in the room.
                            CPacket.MatchUserInfo inf = (idx < pk_notify.count) ? pk_notify.info[idx] : null;
                            if (m_scpGlobal.UpdateMatchUserInfo(idx, inf))
                            {
                                reloadPhoto = true;
                            }
                        }

                        // Photos are reloaded once when any slot update returns true, rather than
                        // once per slot.
                        if (reloadPhoto)
                        {
                            m_scpLobbyMatchMaking.ReloadPhoto();
                        }
                        m_scpLobbyMatchMaking.UpdateUserList();
                        break;
                    }
                // All players are found; the master then moves on to creating the room, and the
                // back button and indicator lock the screen while the room is built.
                case CCommand.CMD_MATCHMAKING_NOTIFY_MASTER:
                    {
                        CPacket.MatchProcessingNotify pk = new CPacket.MatchProcessingNotify();
                        pk.SetBytes(msg.mBuff);

                        m_scpLobbyMatchMaking.SetState(CLobbyMatchMaking.eSTATE.FOUND_ALL_PLAYERS);

                        m_scpGlobal.m_nMasterUID = pk.masterUid;
                        // Only the user whose uid equals the master uid switches to
                        // CREATING_GAME_ROOM here; other members reach it on BEAMUP_COMMAND.
                        if (m_scpGlobal.m_uid == m_scpGlobal.m_nMasterUID)
                        {
                            m_scpLobbyMatchMaking.SetState(CLobbyMatchMaking.eSTATE.CREATING_GAME_ROOM);
                        }

                        m_scpLobbyCommonMenu.SetEnableBack(false);
                        PlugInManager.ShowIndicator(true);
                        break;
                    }
                // Stores the room information, sets the entering state and logs into the game
                // server named in the packet.
                case CCommand.CMD_MATCH_MAKING_BEAMUP_COMMAND:
                    {
                        CPacket.MatchProcessingRoomJoinRequest pk = new CPacket.MatchProcessingRoomJoinRequest();
                        pk.SetBytes(msg.mBuff);
                        m_scpGlobal.SetGameRoomInfo(pk);
                        m_scpGlobal.set_match_state(CGlobal.SM_STATE.SMS_MATCH_ENTERING_GAME_ROOM);

                        m_scpLobbyMatchMaking.SetState(CLobbyMatchMaking.eSTATE.CREATING_GAME_ROOM);

                        m_scpGlobal.m_scpSocketGame.LogIn(pk.gameServerIP, CSocketGame.LOGIN_TYPE.LT_RE);
                        // When the login type reads LT_RE after the call, the channel is not
                        // entered here; otherwise the channel from the packet is entered directly.
                        if (m_scpGlobal.m_scpSocketGame.get_login_type() != CSocketGame.LOGIN_TYPE.LT_RE)
                        {
                            if (!m_scpGlobal.m_scpSocketGame.channel_enter(
                                (ushort)pk.channelGroupIndex, (ushort)pk.channelIndex))
                            {
                                CUtil.LogError("CLobby::on_match_enter_gameroom() fail");
                            }
                        }
                        break;
                    }
                // The stop reply returns to the page match_cancel stored in m_eTargetPage;
                // SetActiveLobbyPage then clears it.
                case CCommand.CMD_MATCH_STOP_OK:
                    m_scpLobbyMatchMaking.SetState(CLobbyMatchMaking.eSTATE.CANCELING);
                    SetActiveLobbyPage(m_eTargetPage);
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    break;

                case CCommand.CMD_MATCHMAKING_START_COMPLETE_BROADCAST:
                    m_scpLobbyMatchMaking.SetState(CLobbyMatchMaking.eSTATE.GAME_STARTING);
                    break;
                case CCommand.CMD_MATCH_MAKING_MASTER_START_FAIL:
                    CUtil.LogError("CLobby::MATCH_MAKING_PROCESSING_MASTER_START_FAIL");
                    break;
                case CCommand.CMD_MATCHMAKING_JOIN_USER_NOTIFY:
                    {
                        CPacket.MatchMakingJoinUserNotify pk = new CPacket.MatchMakingJoinUserNotify();
                        pk.SetBytes(msg.mBuff);

                        GlobalDefines.ClientMatchUserInfo inf = new GlobalDefines.ClientMatchUserInfo();
                        // -1 marks that no default image is known yet for the joining user.
                        inf.m_defaultImageNum = -1;
                        inf.m_matchUserInfo = pk.info;
                        inf.m_nickName = CUtil.makeStrNick(inf.m_matchUserInfo.nickName);

                        m_scpGlobal.AddMatchUserInfo(inf);
                        m_scpLobbyMatchMaking.UpdateUserList();
                        break;
                    }
                // The exit notify may name a new master, so the master uid is updated before the
                // user is removed.
                case CCommand.CMD_MATCHMAKING_USER_EXIT_NOTIFY:
                    {
                        CPacket.MatchMakingExitUserNotify pk_MFU = new CPacket.MatchMakingExitUserNotify();
                        pk_MFU.SetBytes(msg.mBuff);

                        m_scpGlobal.m_nMasterUID = pk_MFU.masterUid;
                        m_scpGlobal.RemoveMatchUserInfo(pk_MFU.info.uid);

                        m_scpLobbyMatchMaking.UpdateUserList();
                        break;
                    }
                // A failed stop still goes to the target page stored by match_cancel.
                case CCommand.CMD_MATCH_STOP_FAIL:
                    SetActiveLobbyPage(m_eTargetPage);
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    break;

                // Unlike CMD_MATCH_STOP_FAIL, this failure drops the target page and stays where
                // it is.
                case CCommand.CMD_MATCHMAKING_STOP_FAIL:
                    LogCommonFail(msg, true);
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    m_eTargetPage = eLobbyPage.eLP_UNKNOWN;
                    break;
                // After a rule change the matchmaking page opens, and in friend mode the master
                // gets the dialog that posts the match code.
                case CCommand.CMD_MATCHMAKING_RULE_CHANGE_OK:
                    CPacket.MatchProcessingRuleChangeOk pkMPRCO = new CPacket.MatchProcessingRuleChangeOk();
                    pkMPRCO.SetBytes(msg.mBuff);
                    SetActiveLobbyPage(eLobbyPage.eLP_MATCHMAKING);

                    if (m_scpLobbyMatchMaking.getMakingType() == CLobbyMatch.MATCH_MAKING_TYPE.MATCHMAKING_FRIEND)
                    {
                        if (m_scpGlobal.m_nMasterUID == m_scpGlobal.m_uid)
                        {
                            ShowDialog(true, CDialog.eDLG_ID.eDID_POST_MATCHCODE, string.Empty);
                        }
                    }
                    break;
                case CCommand.CMD_MATCHMAKING_RULE_CHANGE_FAIL:
                    CUtil.LogError("MATCH_MAKING_RULE_CHANGE_FAIL");
                    break;
                // The making type is kept and only the play type is taken from the reply before
                // the page opens.
                case CCommand.CMD_MATCHMAKING_GET_MATCH_RULE_OK:
                    CPacket.MatchGetMatchRuleOk pkMMGMRO = new CPacket.MatchGetMatchRuleOk();
                    pkMMGMRO.SetBytes(msg.mBuff);
                    m_scpLobbyMatchMaking.setMakingType(m_scpLobbyMatchMaking.getMakingType(), (CLobbyMatch.MATCH_PLAY_TYPE)pkMMGMRO.playType);
                    SetActiveLobbyPage(eLobbyPage.eLP_MATCHMAKING);
                    break;
                case CCommand.CMD_MATCHMAKING_GET_MATCH_RULE_FAIL:
                    CUtil.LogError("MATCH_MAKING_GET_MATCH_RULE_FAIL");
                    break;

                //-------------------------------------------------------------
                // [로그인, 아웃, 타이틀(게임서버)]
                //-------------------------------------------------------------
                case CCommand.CMD_GS_LOGIN_OK:
                    // The curtain comes down, server constants and socket state are set from the
                    // login packet, then on_gameserver_login_ok runs the post-login steps.
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    CPacket.GsLoginOkEx pk_lo = new CPacket.GsLoginOkEx();
                    pk_lo.SetBytes(msg.mBuff);

                    GlobalDefines.SetServerConst(pk_lo);
                    m_scpGlobal.m_scpSocketGame.on_login_ok(pk_lo);
                    on_gameserver_login_ok(pk_lo);


                    // In disconnected mode the curtain goes back up because the client is
                    // rejoining an unfinished game.
                    if (m_scpGlobal.get_connect_mode() == CGlobal.SL_CONNECT_MODE.SLCM_DISCONNECTED)
                    {
                        m_scpDlgCurtain.ShowTopCurtain(true);
                    }
                    else
                    {
                        // Device accounts get no abnormal-end dialog.
                        if (m_scpGlobal.LastLoginAccoutType != CPacket.eAccountType.eAT_DEVICE)
                        {
                            if (m_scpGlobal.m_sBaseScoreEx.abnormalGameEnd == 1)
                            {
                                ShowDialog(true, CDialog.eDLG_ID.eDID_DISCONNECT, string.Empty);
                            }
                        }

                        // The penalty reset is sent for every account type, but only non-device
                        // accounts see the notice; the local flag is cleared so it is sent once
                        // per login.
                        if (m_scpGlobal.m_sBaseScoreEx.abnormalPaneltyFlag == 1)
                        {
                            if (m_scpGlobal.LastLoginAccoutType != CPacket.eAccountType.eAT_DEVICE)
                            {
                                string str = string.Format(CStringTable.GetString("ST_DISCONNECT_RESET")
                                    , GlobalDefines.DISCONNECT_PENALTY_LIMIT);
                                ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, str);
                            }

                            CPacket.MsgBase req = new CPacket.MsgBase();
                            req.h_cmd = CCommand.CMD_RESET_ABNORMAL_PAIN;
                            m_scpGlobal.m_scpSocketGame.SendPacket(req, req.h_psize);
                            m_scpGlobal.m_sBaseScoreEx.abnormalPaneltyFlag = 0;
                        }
                    }
                    break;
                case CCommand.CMD_GS_LOGIN_FAIL:
                    m_scpGlobal.ResetAll();
                    LogCommonFail(msg, true);
                    break;
                case CCommand.CMD_GS_CHECK_ENTRANCE_LOBBY_OK:
                    CPacket.GsCheckEntranceLobbyOK pk_checkOk = new CPacket.GsCheckEntranceLobbyOK();
					pk_checkOk.SetBytes(msg.mBuff);

                    // A new title triggers a full title request.
                    if (pk_checkOk.new_title)
                    {
                        RequestTitleInfo();
                    }

                    m_scpGlobal.m_scpSocketGame.CheckGetSingleTitle();

                    // A refill replaces the local GP; the event text takes four values and the
                    // plain text three, both using REFILL_GP - REFILL_EVENT_GP as the base amount.
                    if (pk_checkOk.refill)
                    {
                        m_scpGlobal.m_sBaseScoreEx.gp = pk_checkOk.refillGP;

                        string msgRefill;
                        if (pk_checkOk.refillEventGP > 0)
                        {
                            msgRefill = CStringTable.GetString("ST_MESSAGE_GP_REFILL_EVENT");
                            msgRefill = string.Format(msgRefill, GlobalDefines.REFILL_MIN_GP,
                                GlobalDefines.REFILL_GP - GlobalDefines.REFILL_EVENT_GP,
                                GlobalDefines.REFILL_EVENT_GP, GlobalDefines.REFILL_GP);
                        }
                        else
                        {
                            msgRefill = CStringTable.GetString("ST_MESSAGE_GP_REFILL");
                            msgRefill = string.Format(msgRefill,
                                GlobalDefines.REFILL_MIN_GP,
                                GlobalDefines.REFILL_GP - GlobalDefines.REFILL_EVENT_GP,
                                GlobalDefines.REFILL_COUNT);
                        }

                        ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, msgRefill);
                    }
                    
                    break;

                case CCommand.CMD_GS_CHECK_ENTRANCE_LOBBY_FAIL:
                    LogCommonFail(msg);
                    break;

                //-------------------------------------------------------------
                // [인 앱 구매 (마켓)]
                //-------------------------------------------------------------
                case CCommand.CMD_GS_ITEM_PURCHASE_RECEIPT_OK:
                    // A verified receipt clears the pending-receipt mark, updates GP and grants
                    // the item through GetItem.
                    CPacket.GsVerifyReceiptOk pkVRO = new CPacket.GsVerifyReceiptOk();
                    pkVRO.SetBytes(msg.mBuff);
                    PlugInManager.ResetReceiptReady(m_scpGlobal.m_uid.ToString());
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    m_scpGlobal.m_sBaseScoreEx.gp = pkVRO.remainGP;
                    GetItem(CItemManager.Get((int)pkVRO.itemID), pkVRO.itemSeq);
                    break;
                // OnReceiptFail decides from the error code whether the pending receipt is
                // dropped.
                case CCommand.CMD_GS_ITEM_PURCHASE_SIGNATURE_FAIL:
                    OnReceiptFail(LogCommonFail(msg, true));
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    break;

                case CCommand.CMD_GSPM_ITEM_PURCHASE_GMARKET_RECEIPT_OK:
                    CPacket.GsVerifyGMarketReceiptOk pkVGRO = new CPacket.GsVerifyGMarketReceiptOk();
                    pkVGRO.SetBytes(msg.mBuff);
                    PlugInManager.ResetReceiptReady(m_scpGlobal.m_uid.ToString());
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    m_scpGlobal.m_sBaseScoreEx.gp = pkVGRO.remainGP;
                    GetItem(CItemManager.Get((int)pkVGRO.itemID), pkVGRO.itemSeq);
                    break;
                // Besides OnReceiptFail, three codes here always drop the pending receipt,
                // including a receipt for a different user id.
                case CCommand.CMD_GSPM_ITEM_PURCHASE_GMARKET_SIGNATURE_FAIL:
                    OnReceiptFail(LogCommonFail(msg, true));

                    CPacket.ResultFail failGG = new CPacket.ResultFail();
                    failGG.SetBytes(msg.mBuff);
                    switch (failGG.errorCode)
                    {
                        case (uint)CPacket.GAME_SERVER_ERROR.ERROR_ITEM_NOT_FIND_REFILL_ITEM:
                        case (uint)CPacket.GAME_SERVER_ERROR.ERROR_ITEM_DIFFERENT_RECEIPT_USERID:
                        case (uint)CPacket.GAME_SERVER_ERROR.ERROR_ITEM_NOT_FIND_SEQ:
                            PlugInManager.ResetReceiptReady(m_scpGlobal.m_uid.ToString());
                            break;
                    }
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    break;

                // The server asks for the store-service data; the signed data from the plugin is
                // sent back as ASCII bytes.
                case CCommand.CMD_GSPM_ITEM_STORESERVICE_REQUEST:
                    var sr = System.Text.Encoding.ASCII.GetBytes(PlugInManager.GetSignedData());
                    m_scpGlobal.m_scpSocketGame.RequestItemPurchaseReceipt(sr);
                    break;
                case CCommand.CMD_GSPM_ITEM_PURCHASE_RECEIPT_FAIL:
                    OnReceiptFail(LogCommonFail(msg, true));
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    break;
                // The coupon notice shows the bonus GP and the local balance takes the remaining
                // GP from the reply.
                case CCommand.CMD_GS_ITEM_PURCHASE_COUPON_OK:
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    CPacket.GsVerifyCouponOk pkCouponOk = new CPacket.GsVerifyCouponOk();
                    pkCouponOk.SetBytes(msg.mBuff);
                    string strCouponComplete = string.Format(CStringTable.GetString("ST_COUPON_COMPLETE"), pkCouponOk.bonusGP);
                    ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, strCouponComplete);
                    m_scpGlobal.m_sBaseScoreEx.gp = pkCouponOk.remainUserGP;
                    break;
                case CCommand.CMD_GS_ITEM_PURCHASE_COUPON_FAIL:
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    LogCommonFail(msg, true);
                    break;
                // GP and a notice change only when the event granted a bonus above zero.
                case CCommand.CMD_GS_GP_EVENT_COMPLETE_OK:
                    CPacket.GsGpEventCompleteOk pkGeoOk = new CPacket.GsGpEventCompleteOk();
                    pkGeoOk.SetBytes(msg.mBuff);
                    if (pkGeoOk.bonusGP > 0)
                    {
                        m_scpGlobal.m_sBaseScoreEx.gp = pkGeoOk.remainUserGP;
                        string str = string.Format(CStringTable.GetString("ST_SNS_EVENT"), pkGeoOk.bonusGP);
                        ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, str);
                    }
                    break;
                case CCommand.CMD_GS_GP_EVENT_COMPLETE_FAIL:
                    //이미 완료되었거나 조건이 충족되지 않은 경우
                    break;

                // Replaces the whole extended score block and refreshes the info dialog when it
                // exists.
                case CCommand.CMD_GS_GET_BASESCORE_EX_OK:
                    CPacket.GsGetBaseScoreExOk pkGBTO = new CPacket.GsGetBaseScoreExOk();
                    pkGBTO.SetBytes(msg.mBuff);
                    m_scpGlobal.m_sBaseScoreEx = pkGBTO.baseScoreEx;

                    if (m_scpDlgMyInfo != null)
                    {
                        m_scpDlgMyInfo.UpdateMyInfo();
                    }
                    break;
                // Titles are refreshed on the setting page; non-device accounts get one notice per
                // newly earned title.
                case CCommand.CMD_GS_UPDATE_MY_TITLE_EX:
                    m_scpGlobal.m_titleInfo.SetBytes(msg.mBuff);
                    m_scpLobbySetting.UpdateTitleInfo();

                    if (m_scpGlobal.LastLoginAccoutType != CPacket.eAccountType.eAT_DEVICE)
                    {
                        List<Int32> new_titles = m_scpGlobal.m_titleInfo.NewTitleList();
                        for (int ii = 0; ii < new_titles.Count; ++ii)
                        {
                            m_scpDlgNotice.Show(CStringTable.GetString("ST_GET_TITLE"), new_titles[ii]);
                        }
                    }
                    break;
                case CCommand.CMD_RECEIVEMESSAGE_NOTIFY:
                    break;
                case CCommand.CMD_SLK_SEND_ERR:
                    LogCommonFail(msg);
                    break;
                case CCommand.CMD_CHANGE_EQUIP_TITLE_FAIL:
                    LogCommonFail(msg);
                    break;
                // Any item-info change triggers a fresh title request.
                case CCommand.CMD_UPDATE_ITEM_INFO_NOTIFY:
                    RequestTitleInfo();
                    break;


                //-------------------------------------------------------------
                // [아이템 샵]
                //-------------------------------------------------------------
                case CCommand.CMD_GET_GAME_ITEM_LIST_OK:
                    CPacket.GsGetGameItemListOk pkGGILO = new CPacket.GsGetGameItemListOk();
                    pkGGILO.SetBytes(msg.mBuff);
                    CItemManager.ReceiveGameServerData(pkGGILO);

                    // Once the game-server item data is in, a pending receipt is sent; the store
                    // is refreshed only when the store-server data has arrived too, while the shop
                    // tags refresh either way.
                    if (CItemManager.GameServerDataReceived)
                    {
                        if(m_scpGlobal.CheckReceipt(m_scpGlobal.m_uid))
                        {
                            SendReceipt();
                        }

                        if (CItemManager.StoreServerDataReceived)
                        {
                            m_scpLobbyStore.ItemDataUpdate();
                        }
                        m_scpLobbyCommonMenu.ShopTagInfoUpdate();
                    }
                    break;

                // Cached item data is dropped so the next list reply starts clean.
                case CCommand.CMD_GET_GAME_ITEM_LIST_FAIL:
                    m_scpDlgCurtain.ShowTopCurtain(false);
                    CItemManager.ResetServerData();
                    LogCommonFail(msg, true);
                    break;

                //-------------------------------------------------------------
                // [채널, 방 입장 (게임서버)]
                //-------------------------------------------------------------
                case CCommand.CMD_GS_CHANNEL_ENTER_OK:
                    // Channel and room replies move the game socket between states: channel enter
                    // gives SGS_CHANNEL, room enter SGS_ROOM, room leave back to SGS_CHANNEL,
                    // channel leave SGS_LOGGED_IN.
                    m_scpGlobal.m_scpSocketGame.set_state(CSocketGame.SG_STATE.SGS_CHANNEL);
                    m_scpGlobal.m_scpSocketGame.on_channel_entering_ok();
                    break;

                case CCommand.CMD_GS_CHANNEL_ENTER_FAIL:
                    m_scpGlobal.ResetAll();
                    LogCommonFail(msg, true);
                    break;

                case CCommand.CMD_GS_GET_SERVER_TIME_OK:
                    CPacket.GsGetServerTimeOk pkGSTO = new CPacket.GsGetServerTimeOk();
                    pkGSTO.SetBytes(msg.mBuff);
                    m_scpGlobal.SetServerTime(pkGSTO.serverTime);
                    break;

                case CCommand.CMD_GS_ROOM_ENTER_OK:
                    m_scpGlobal.m_scpSocketGame.set_state(CSocketGame.SG_STATE.SGS_ROOM);
                    m_scpGlobal.m_scpSocketGame.on_room_entering_ok();
                    break;
                case CCommand.CMD_GS_ROOM_ENTER_FAIL:
                    m_scpGlobal.ResetAll();
                    LogCommonFail(msg, true, "ST_JOIN_ROOM_FAIL");
                    break;

                case CCommand.CMD_GS_ROOM_LEAVE_OK:
                    CPacket.GsExitRoomOk pkREO = new CPacket.GsExitRoomOk();
                    pkREO.SetBytes(msg.mBuff);
                    m_scpGlobal.m_scpSocketGame.set_state(CSocketGame.SG_STATE.SGS_CHANNEL);
                    m_scpGlobal.m_scpSocketGame.on_room_leaving_ok(pkREO.exitReason);

                    break;
                case CCommand.CMD_GS_ROOM_LEAVE_FAIL:
                    LogCommonFail(msg);
                    break;

                case CCommand.CMD_GS_CHANNEL_LEAVE_OK:
                    m_scpGlobal.m_scpSocketGame.set_state(CSocketGame.SG_STATE.SGS_LOGGED_IN);
                    m_scpGlobal.m_scpSocketGame.on_channel_leaving_ok();
                    break;

                case CCommand.CMD_GS_CHANNEL_LEAVE_FAIL:
                    LogCommonFail(msg);
                    break;

                // The loading indicator is hidden only on Android before the failure ends the
                // session.
                case CCommand.CMD_GS_DIRECT_ENTER_FAIL:
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        PlugInManager.ShowIndicator(false);
                    }
                    ShowDialog(true, CDialog.eDLG_ID.eDID_SOCKET_DISCONNECT, CStringTable.GetString("ST_MATCH_FAIL"));
                    break;
                case CCommand.CMD_GS_DIRECT_CREATE_FAIL:
                    break;

                //-------------------------------------------------------------
                // etc..
                //-------------------------------------------------------------
                case CCommand.CMD_GS_NICKNAME_CHANGE_OK:
                    // After a nickname change a pending receipt is sent; on_gameserver_login_ok
                    // runs the nickname check before receipts, so this completes that order.
                    m_scpDlgChangeName.OnChangeNickSuccess();
                    if(m_scpGlobal.CheckReceipt(m_scpGlobal.m_uid))
                    {
                        SendReceipt();
                    }
                    break;
                case CCommand.CMD_GS_NICKNAME_CHANGE_FAIL:
                    { 
                        uint nErr = LogCommonFail(msg);
                        m_scpDlgChangeName.OnChangeNickFail(nErr);
                    }
                    break;
                // An admin GP grant changes the local balance only when its target is this user.
                case CCommand.CMD_GS_ADMIN_ADD_GP_OK:
                    CPacket.GsAdminAddGPOk pkADAO = new CPacket.GsAdminAddGPOk();
                    pkADAO.SetBytes(msg.mBuff);
                    if ((int)m_scpGlobal.m_cMessageInfo.uidOk == pkADAO.targetUid)
                    {
                        m_scpGlobal.m_sBaseScoreEx.gp = pkADAO.remainGP;
                    }
                    break;

                // Unknown commands are only logged.
                default:
                    CUtil.Log("Unhandle Command in Lobby : " + CCommand.CMD_to_String(cmd));
                    break;
            }
        }
    }

    /// <summary>
    /// Both shorter overloads lead to the three-argument form, with no dialog and an empty default
    /// key.
    /// </summary>
    uint LogCommonFail(NetBuffer msg)
    {
        return LogCommonFail(msg, false);
    }

    uint LogCommonFail(NetBuffer msg, bool showDialog)
    {
        return LogCommonFail(msg, showDialog, string.Empty);
    }

    /// <summary>
    /// Parses the result-fail packet, logs its error code and returns it; with showDialog set,
    /// insufficient GP offers the item shop and any other error shows its description, falling back
    /// to defaultStringKey.
    /// </summary>
    uint LogCommonFail(NetBuffer msg, bool showDialog, string defaultStringKey)
    {
        CPacket.ResultFail pkFail = new CPacket.ResultFail();
        pkFail.SetBytes(msg.mBuff);
        CUtil.Log(CCommand.ERR_to_String(pkFail.errorCode), CUtil.eLogType.eLT_NORMAL, true);
        if (showDialog)
        {
            if (pkFail.errorCode == (uint) CPacket.GAME_SERVER_ERROR.ERROR_INSUFFICIENT_USER_GP)
            {
                m_scpDlgNotice.Show(CStringTable.GetString("ST_MATCH_GP"), true,
                    CStringTable.GetString("ST_ITEM"), CStringTable.GetString("ST_CANCEL"),
                    GoItemShop, null);
            }
            else
            {
                m_scpDlgNotice.Show(true, CCommand.ERR_to_Descript(pkFail.errorCode, defaultStringKey));
            }
        }
        return pkFail.errorCode;
    }

    /// <summary>
    /// Runs after the game-server login: closes the login dialog, saves the account, checks lobby
    /// entry, titles, nickname and receipts, then opens any pending page and dialog.
    /// </summary>
    void on_gameserver_login_ok(CPacket.GsLoginOkEx pk_lo)
    {
        ShowDialog(false, CDialog.eDLG_ID.eDID_LOGIN, string.Empty);
        m_scpLobbyCommonMenu.SetVisibleBack(true);
        // Only the main page hides the back button after login.
        switch (m_eActivePage)
        {
            case eLobbyPage.eLP_MAIN:
                m_scpLobbyCommonMenu.SetVisibleBack(false);
                break;
            case eLobbyPage.eLP_MATCH:
                break;
            case eLobbyPage.eLP_MATCHMAKING:
                break;
        }


        // The account is saved only after a full game-server login.
        m_scpGlobal.SaveAccount();
        m_scpGlobal.m_bAutoLoginInPlayingTime = true;

        // A nickname-change item from the login packet is kept, and CheckNickChange below can then
        // open the rename dialog.
        m_scpGlobal.m_nickChangeItemSeq = (ulong)pk_lo.nickChangeItemSeq;


        if (m_scpGlobal.get_connect_mode() != CGlobal.SL_CONNECT_MODE.SLCM_DISCONNECTED)
        {
            m_scpGlobal.m_scpSocketGame.CheckEntranceLobby();
            RequestTitleInfo();
            // A pending nickname change comes before a pending receipt; the receipt is sent later
            // from the nickname success handler.
            if(m_scpGlobal.CheckNickChange())
            {
                ShowDialog(true, CDialog.eDLG_ID.eDID_CHANGE_NAME, string.Empty);
            }
            else if (m_scpGlobal.CheckReceipt(m_scpGlobal.m_uid))
            {
                SendReceipt();
            }
        }
        else
        {
            // While rejoining an unfinished game no lobby page or dialog is opened.
            m_eTargetPage = eLobbyPage.eLP_UNKNOWN;
            m_eTargetDlg = CDialog.eDLG_ID.eDID_UNKNOWN;
        }

        // Opens the page requested before login, defaulting to main through LogIn.
        if (m_eTargetPage != eLobbyPage.eLP_UNKNOWN)
        {
            SetActiveLobbyPage(m_eTargetPage);
        }

        if (m_eTargetDlg != CDialog.eDLG_ID.eDID_UNKNOWN)
        {
            ShowDialog(true, m_eTargetDlg, string.Empty);
            m_eTargetDlg = CDialog.eDLG_ID.eDID_UNKNOWN;
        }


		// The GP event request goes out on every game-server login.
		m_scpGlobal.m_scpSocketGame.SendPacket(CCommand.CMD_GP_EVENT_COMPLETE_REQ);
	}
		
    /// <summary>
    /// Sends a header-only title request on the game socket; the answer arrives as
    /// CMD_GS_UPDATE_MY_TITLE_EX.
    /// </summary>
    public void RequestTitleInfo() // 타이틀( 서버로부터 받는 타이틀 정보중 milestone, single milestone)- 타이틀 달성-새로운 달성하려는 단계 결정
    {
        CPacket.MsgBase req = new CPacket.MsgBase();
        int SIZE = Marshal.SizeOf(req);
        req.h_psize = (ushort)SIZE;
        req.h_cmd = CCommand.CMD_GET_MY_TITLE_EX;
        m_scpGlobal.m_scpSocketGame.SendPacket(req, SIZE);
    }

    // device account 에서 다른걸로 로그인 하도록 유도
    public void InduceJoiningForDeviceAccount()
    {
        // Passed to the device-account notice as its confirm callback.
        ShowDialog(true, CDialog.eDLG_ID.eDID_LOGIN_SELECT, string.Empty);
    }

    /// <summary>
    /// For device accounts shows a notice whose login button opens the login-type selection, and
    /// returns true so the caller stops; other accounts return false.
    /// </summary>
    public bool CheckDeviceID()
    {
        CPacket.eAccountType eAccountType = m_scpGlobal.LastLoginAccoutType;
        if (eAccountType == CPacket.eAccountType.eAT_DEVICE)
        {
            m_scpDlgNotice.Show(CStringTable.GetString("ST_ERROR_DEVICE_ACCOUNT"),
                true, CStringTable.GetString("ST_LOGIN"), CStringTable.GetString("ST_OK"), InduceJoiningForDeviceAccount, null);
            return true;
        }
        return false;
    }

    /// <summary>
    /// msg is a string-table key, not display text.
    /// </summary>
    public void ShowNoticeDialogForPlugIn(string msg)
    {
        m_scpDlgNotice.Show(true, CStringTable.GetString(msg));
    }

    /// <summary>
    /// Hides each open dialog from the last index down, which keeps the loop valid even if hiding a
    /// dialog shrinks m_dlgStack.
    /// </summary>
    public void CloseAllDialog()
    {
        for (int i = m_dlgStack.Count - 1; i >= 0; --i)
        {
            m_dlgStack[i].Show(false);
        }
    }

    /// <summary>
    /// Maps a dialog id to its component and shows or hides it; notice, socket-disconnect and quit
    /// build their content from msg.
    /// </summary>
    public override void ShowDialog(bool bShow, CDialog.eDLG_ID type, string msg = "")
    {
        if (bShow)
        {
            switch (type)
            {
                // Only opening my-info is blocked for device accounts; closing it is never
                // blocked.
                case CDialog.eDLG_ID.eDID_MYINFO:
                    if (CheckDeviceID()) return;
                    break;
                default:
                    break;
            }
        }


        switch (type)
        {
            // Unknown ids do nothing, so a cleared m_eTargetDlg is harmless.
            case CDialog.eDLG_ID.eDID_UNKNOWN:
                break;
            case CDialog.eDLG_ID.eDID_NOTICE:
                m_scpDlgNotice.Show(bShow, msg);
                break;
            case CDialog.eDLG_ID.eDID_LOGIN:
                m_scpDlgLogIn.Show(bShow);
                break;
            case CDialog.eDLG_ID.eDID_LOGIN_SELECT:
                m_scpDlgLogInSelect.Show(bShow);
                break;
            case CDialog.eDLG_ID.eDID_MATCHCODE:
                m_scpDlgMatchCode.Show(bShow);
                break;
            case CDialog.eDLG_ID.eDID_MYINFO:
                m_scpDlgMyInfo.Show(bShow);
                break;
            case CDialog.eDLG_ID.eDID_CREATEACCOUNT:
                m_scpDlgCreateAccount.Show(bShow);
                break;
            case CDialog.eDLG_ID.eDID_DELETE_ACCOUNT:
                m_scpDlgDeleteAccount.Show(bShow);
                break;
            case CDialog.eDLG_ID.eDID_CHANGE_PASSWORD:
                m_scpDlgChangePassword.Show(bShow);
                break;
            case CDialog.eDLG_ID.eDID_MATCHCODESETTING:
                m_scpDlgMatchCodeSetting.Show(bShow);
                break;
            case CDialog.eDLG_ID.eDID_DISCONNECT:
                m_scpDlgDisconnect.Show(bShow);
                break;
            case CDialog.eDLG_ID.eDID_CHANGE_NAME:
                m_scpDlgChangeName.Show(bShow);
                break;
            case CDialog.eDLG_ID.eDID_CREATE_ACCOUNT_SNS:
                m_scpDlgUserName.Show(bShow);
                break;
            case CDialog.eDLG_ID.eDID_JOIN_WELCOME:
                m_scpDlgWelcome.Show(bShow);
                break;
            case CDialog.eDLG_ID.eDID_CHANGE_EMAIL:
                m_scpDlgChangeEmail.Show(bShow);
                break;
            // Ignores bShow: logs out, lowers the curtain and shows msg in a notice whose confirm
            // resets all state.
            case CDialog.eDLG_ID.eDID_SOCKET_DISCONNECT:
                m_scpGlobal.LogOut();
                m_scpDlgCurtain.ShowTopCurtain(false);
                m_scpDlgNotice.Show(msg, false, m_scpGlobal.ResetAll, null);
                break;
            case CDialog.eDLG_ID.eDID_POST_MATCHCODE:
                m_scpDlgPostMatchCode.Show(bShow);
                break;
            case CDialog.eDLG_ID.eDID_IDENTIFY:
                m_scpDlgIdentify.Show(bShow);
                break;
            case CDialog.eDLG_ID.eDID_COUPON:
                m_scpDlgCoupon.Show(bShow);
                break;
            case CDialog.eDLG_ID.eDID_TERMS:
                m_scpDlgTerms.Show(bShow);
                break;
            case CDialog.eDLG_ID.eDID_PHOTOPREVIEW:
                m_scpDlgPhotoPreview.Show(bShow);
                break;
            case CDialog.eDLG_ID.eDID_UPDATE_ALERT:
                m_scpDlgUpdateAlert.Show(bShow);
                break;
            case CDialog.eDLG_ID.eDID_FULL_VERSION:
                m_scpDlgFullVersion.Show(bShow);
                break;
            // Also ignores bShow: Yes exits through PlugInManager.ExitApp and No calls
            // setExitDialogCalcel with no argument.
            case CDialog.eDLG_ID.eDID_ANDROID_QUIT:
                m_scpDlgNotice.Show(msg, true, CStringTable.GetString("ST_YES"), CStringTable.GetString("ST_NO"), PlugInManager.ExitApp, () => AndroidPlugInManager.setExitDialogCalcel());
                break;
        }

    }

    /// <summary>
    /// Fixes the window order for the Repaint pass: sends every dialog, the curtain when it is down
    /// and the page windows to the back, then raises the curtain or the first dialog.
    /// </summary>
    public void SortWindow()
    {
        foreach (CDialog dlg in m_dlgStack)
        {
            // Window ids are the dialog ids cast to int, so dialog ids and eWindow_ID values share
            // one id space.
            GUI.BringWindowToBack((int) dlg.m_eDlgID);
        }
        if (!m_scpDlgCurtain.m_TopCurtain)
        {
            GUI.BringWindowToBack((int) eWindow_ID.eWID_CURTAIN);
        }

        // Page windows go back after the dialogs, so they end up behind every dialog.
        CLobbyBasePage pPage = GetPage(m_eActivePage);
        if (pPage != null)
        {
            pPage.BringWindowToBack();
        }

        // A raised curtain takes front and focus; otherwise m_dlgStack[0] does, so index 0 is the
        // dialog treated as topmost.
        if (m_scpDlgCurtain.m_TopCurtain)
        {
            GUI.BringWindowToFront((int) eWindow_ID.eWID_CURTAIN);
            GUI.FocusWindow((int) eWindow_ID.eWID_CURTAIN);
        }
        else if (m_dlgStack.Count > 0)
        {
            CDialog dlg = m_dlgStack[0];
            GUI.BringWindowToFront((int) dlg.m_eDlgID);
            GUI.FocusWindow((int) dlg.m_eDlgID);
        }
    }

    // 서버 메시지 처리 함수
    #region game functions
    bool on_disconnected_info(CPacket.MSGIsDisconnectedOk pkt)
    {
        // Chooses normal or disconnected connect mode from the reply and stores the channel group,
        // channel and room indexes for a possible rejoin.
        var connect_mode = (pkt.isDisconnected) ?
            CGlobal.SL_CONNECT_MODE.SLCM_DISCONNECTED : CGlobal.SL_CONNECT_MODE.SLCM_NORMAL;
        // A restricted account is never sent back into its unfinished game.
        if (m_scpGlobal.m_cMessageInfo.restrictionFlag == 1)
        {
            connect_mode = CGlobal.SL_CONNECT_MODE.SLCM_NORMAL;
        }

        m_scpGlobal.set_connect_mode(connect_mode);
        m_scpGlobal.set_channel_group((ushort)pkt.channelGroupIndex);
        m_scpGlobal.set_dis_channel_index((ushort)pkt.channelIndex);
        m_scpGlobal.set_dis_room_index((ushort)pkt.roomIndex);

        switch (connect_mode)
        {
            case CGlobal.SL_CONNECT_MODE.SLCM_NORMAL:
                // Normal mode sets the match state to connected, then logged in, then asks for
                // channel group 1.
                match_login();
                on_match_login_ok();

                request_channel_list(1); // 1 normal, 2 disconnect
                break;

            // Disconnected mode asks for the channel list of the stored group, so the game-server
            // login lands where the game was left.
            case CGlobal.SL_CONNECT_MODE.SLCM_DISCONNECTED:
                CUtil.Log("CLobby::OnDisconnectedInfo => Join disconnected-user (group : "
                    + m_scpGlobal.get_channel_group()
                    + " channel : " + m_scpGlobal.get_dis_channel_index()
                    + " room : " + m_scpGlobal.get_dis_room_index() + " )");
                request_channel_list(m_scpGlobal.get_channel_group());

                break;

            default:
                CUtil.Log("CLobby::on_disconnected_info => invalid connect_mode : " + connect_mode);
                break;
        }

        // The result is always true.
        return true;
    }

    /// <summary>
    /// Asks the message server for the channel list of one channel group; the reply reaches
    /// on_channel_list_ok.
    /// </summary>
    void request_channel_list(ushort channel_group)
    {
        // Without a logged-in message socket the request is only logged and skipped.
        if (m_scpGlobal.m_scpSocketMessage.get_state() != CSocketMessage.SL_STATE.SLS_LOGGED_IN)
        {
            CUtil.Log("CLobby::request_channel_list] m_state[" + m_scpGlobal.m_scpSocketMessage.get_state() + "] != SLS_LOGGED_IN");
            return;
        }

        CPacket.ChannelListRequest req = new CPacket.ChannelListRequest();
        int PSIZE = Marshal.SizeOf(req);
        req.h_psize = (ushort)PSIZE;
        req.h_cmd = CCommand.CMD_RX_CHANNEL_LIST_REQUEST;
        req.svc = CPacket.MSGServiceCode.SERVICE_CODE_BOARDGAMES;
        req.channelGroupType = channel_group; // default 0
        
        // A failed send is only logged; no reply will arrive, so the login chain stops here.
        if (!m_scpGlobal.m_scpSocketMessage.SendPacket(req, PSIZE))
        {
            CUtil.Log("CSocketMessage:: failed to channel_list(" + channel_group + ") ");
            return;
        }
    }

    /// <summary>
    /// Stores the group and game-server address, then in either connect mode starts the first
    /// game-server login to that address.
    /// </summary>
    public void on_channel_list_ok(CPacket.ChannelListReply pk_clr)
    {
        m_scpGlobal.set_channel_group(pk_clr.channelGroupType);
        m_scpGlobal.set_channel_addr(pk_clr.gsIP);

        switch (m_scpGlobal.get_connect_mode())
        {
            case CGlobal.SL_CONNECT_MODE.SLCM_NORMAL:
            case CGlobal.SL_CONNECT_MODE.SLCM_DISCONNECTED:
                m_scpGlobal.m_scpSocketGame.LogIn(m_scpGlobal.get_channel_addr(),
                    CSocketGame.LOGIN_TYPE.LT_FIRST);
                break;
            default:
                CUtil.Log("mj_socket_message_c::on_channel_list_ok() switch-default");
                break;
        }
    }

    /// <summary>
    /// Only sets the match state; on_disconnected_info calls on_match_login_ok right after.
    /// </summary>
    public void match_login()
    {
		m_scpGlobal.set_match_state(CGlobal.SM_STATE.SMS_CONNECTED); // 매치 state는 이것도 게임서버 send 부분
    }

    /// <summary>
    /// Sets the logged-in match state and leaves game mode on CGlobal.
    /// </summary>
    public void on_match_login_ok()
    {
        m_scpGlobal.set_match_state(CGlobal.SM_STATE.SMS_LOGGED_IN); // 매치 state는 이것도 게임서버 상태 변경 부분
        m_scpGlobal.LeaveGameMode();
    }

    /// <summary>
    /// Tells the message server the beam-up finished; always returns true.
    /// </summary>
    public bool match_game_complete()
    {
        CPacket.MsgBase req = new CPacket.MsgBase();
        req.h_cmd = CCommand.CMD_MATCHMAKING_BEAMUP_COMMAND_DONE;
        m_scpGlobal.m_scpSocketMessage.SendPacket(req);
        return true;
    }

    /// <summary>
    /// Without an argument the cancel returns to the match page.
    /// </summary>
    public bool match_cancel()
    {
        return match_cancel(eLobbyPage.eLP_MATCH);
    }

    /// <summary>
    /// Only active matchmaking can be stopped; the target page is used by the stop reply handlers
    /// and the curtain waits for them.
    /// </summary>
    public bool match_cancel(eLobbyPage eTargetPage)
    {
        if (m_scpGlobal.get_match_state() != CGlobal.SM_STATE.SMS_MATCH_MAKING)
        {
            CUtil.Log("match_cancel()  m_state[" + m_scpGlobal.get_match_state() + "] != SMS_MATCH_MAKING");
            return false;
        }

        CPacket.MsgBase pkt = new CPacket.MsgBase();
        pkt.h_cmd = CCommand.CMD_MATCH_STOP;
        m_scpGlobal.m_scpSocketMessage.SendPacket(pkt);

        m_scpDlgCurtain.ShowTopCurtain(true);
        m_eTargetPage = eTargetPage;
        return true;
    }
    #endregion

    /// <summary>
    /// Hides dialogs until m_dlgStack is empty; the loop ends only once Show(false) has taken each
    /// dialog out of the list.
    /// </summary>
    public void OnDisconnect()
    {
        while (m_dlgStack.Count > 0)
        {
            m_dlgStack[0].Show(false);
        }
    }

    // ==========================================================
    // Functions
    // ==========================================================
    #region functions

    void GetProfileImage(string param)
    {
        // Opens the preview dialog before asking it to load the photo.
        ShowDialog(true, CDialog.eDLG_ID.eDID_PHOTOPREVIEW, string.Empty);
        m_scpDlgPhotoPreview.LoadPhotoImage();
    }

    /// <summary>
    /// Asks CGlobal for the profile image, then sends it to the server only when a photo image is
    /// in use and the message socket is connected.
    /// </summary>
    public void ChangePhotoImage()
    {
        m_scpGlobal.GetProfileImage(string.Empty);

        if (m_scpGlobal.m_myUserInfo.m_bUsePhotoImage && m_scpGlobal.m_scpSocketMessage.connected())
        {
            m_scpGlobal.m_scpSocketMessage.request_set_user_photo();
            m_scpDlgCurtain.ShowTopCurtain(true);
        }
    }

    /// <summary>
    /// Builds a Facebook or Twitter verify request from plugin data, resets all state, connects the
    /// message socket and sends the request; the verify reply continues in OnMessage.
    /// </summary>
    void LoginBySNS(string param)
    {
        CUtil.Log("sns login " + param);

        CPacket.MsgBase req = null;
        if (string.Compare(param, "facebook") == 0)
        {
            CPacket.MsgFacebookAccountVerifyRequest fb_req = new CPacket.MsgFacebookAccountVerifyRequest();
            string sns_token = PlugInManager.GetSNSToken(true);
            string strSns = "#" + PlugInManager.GetSNSAccount();
            CUtil.Log("sns account:" + strSns);
            // The token goes in as ASCII bytes copied into the packet's token buffer.
            byte[] arr_b = Encoding.ASCII.GetBytes(sns_token);
            Buffer.BlockCopy(arr_b, 0, fb_req.tokenData, 0, arr_b.Length);
            // The prefixed account name is written as a wide string with CUtil.SafeBlockCopy_WSTR.
            CUtil.SafeBlockCopy_WSTR(strSns, fb_req.snsAccount);
            req = fb_req;
        }
        else if (string.Compare(param, "twitter") == 0)
        {
            CPacket.MsgTwitterAccountVerifyRequest fb_req = new CPacket.MsgTwitterAccountVerifyRequest();
            string sns_token = PlugInManager.GetSNSToken(false);
            string token_secret = PlugInManager.GetSNSTokenSecret();
            string strSns = "@" + PlugInManager.GetSNSAccount();
            byte[] arr_b = Encoding.ASCII.GetBytes(sns_token);
            Buffer.BlockCopy(arr_b, 0, fb_req.tokenData, 0, arr_b.Length);
            byte[] arr_b2 = Encoding.ASCII.GetBytes(token_secret);
            Buffer.BlockCopy(arr_b2, 0, fb_req.tokenSecretData, 0, arr_b2.Length);
            CUtil.SafeBlockCopy_WSTR(strSns, fb_req.snsAccount);
            req = fb_req;
        }
        else
        {
            CUtil.LogError("unknown SNS type");
            return;
        }

        // All state is reset before the synchronous connect, and nothing is sent unless Connect
        // reports OK.
        m_scpGlobal.ResetAll();
        //원래 LogIn메소드는 connect가 true이면 release 메세지 서버를 게임서버로 전환해줘야 하는데.. 안해준다.
        if (m_scpGlobal.m_scpSocketMessage.Connect() != CSocketBase.ConnectResult.OK)
        {
            return;
        }
        
        // The curtain stays up until a verify reply or failure arrives.
        m_scpGlobal.m_scpSocketMessage.SendPacket(req, req.h_psize);
        m_scpDlgCurtain.ShowTopCurtain(true);
    }

    public void UpdateUserInfo(short country, short photoIndex)
    {
    }

    /// <summary>
    /// Sends a rule-change request with the new play type; the reply arrives as
    /// CMD_MATCHMAKING_RULE_CHANGE_OK or _FAIL.
    /// </summary>
    public void SendMatchRuleChange(CLobbyMatch.MATCH_PLAY_TYPE playType)
    {
        CPacket.MatchProcessingRuleChangeRequest pk_MPC = new CPacket.MatchProcessingRuleChangeRequest();
        int SIZE = Marshal.SizeOf(typeof(CPacket.MatchProcessingRuleChangeRequest));
        pk_MPC.h_psize = (ushort)SIZE;
        pk_MPC.h_cmd = CCommand.CMD_MATCHMAKING_RULE_CHANGE;

        // isSetRule is false for this request.
        pk_MPC.isSetRule = false;
        pk_MPC.playType = (sbyte)playType;
        m_scpGlobal.m_scpSocketMessage.SendPacket(pk_MPC, SIZE);
    }

    /// <summary>
    /// Sends an email-change request; only a successful send raises the curtain and stores the new
    /// address in the dialog for its success handler.
    /// </summary>
    public void SendChangeEmail(string email)
    {
        CPacket.MsgUpdateEmailRequest pk_UE = new CPacket.MsgUpdateEmailRequest();

        CUtil.SafeBlockCopy_WSTR(email, pk_UE.emailAddress);
        if (m_scpGlobal.m_scpSocketMessage.SendPacket(pk_UE, pk_UE.h_psize))
        {
            m_scpDlgCurtain.ShowTopCurtain(true);
            m_scpDlgChangeEmail.m_strNewEmail = email;
        }
    }

    /// <summary>
    /// Sends a pending purchase receipt to the game server; returns false when the socket is down,
    /// no receipt is pending, item data is missing, the receipt file is gone or the send fails.
    /// </summary>
    public bool SendReceipt()
    {
        if (!m_scpGlobal.m_scpSocketGame.connected())
        {
            CUtil.LogError("can't send receipt : not connected Game Socket");
            return false;
        }

        if (!m_scpGlobal.CheckReceipt(m_scpGlobal.m_uid))
        {
            return false;
        }

        // Receipts wait for the game-server item list; its handler calls back here once the list
        // is in.
        if (CItemManager.GameServerDataReceived == false)
        {
            return false;
        }
        
        // The receipt file name is the uid followed by GlobalDefines.RECEIPT_FILE_NAME; a missing
        // file clears the pending mark so the check is not repeated.
        byte[] file = m_scpGlobal.GetFile(m_scpGlobal.m_uid.ToString() + GlobalDefines.RECEIPT_FILE_NAME);
        if (file == null)
        {
            CUtil.LogWarning("ReceiptReady But File Not Exist");
            PlugInManager.ResetReceiptReady(m_scpGlobal.m_uid.ToString());
            return false;
        }

        // Android sends the plugin signature instead of the file contents.
        if (Application.platform == RuntimePlatform.Android)
        {
            var signature = Encoding.ASCII.GetBytes(PlugInManager.GetSignature());
            if (m_scpGlobal.m_scpSocketGame.RequestItemPurchaseSignature(signature))
            {
                m_scpDlgCurtain.ShowTopCurtain(true);
                return true;
            }
        }
        else
        {
            // On other platforms a file longer than 4062 bytes is refused with a notice and stays
            // pending.
            if (file.Length > 4062)
            {
                ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_ITEM_CAN_NOT_HANDLE_RECEIPT"));
                return false;
            }

            // The item id comes from the plugin under this user's uid, and the curtain waits for
            // the receipt reply.
            if (m_scpGlobal.m_scpSocketGame.RequestItemPurchase(PlugInManager.GetPurchaseRequestItemID(m_scpGlobal.m_uid.ToString()), file))
            {
                m_scpDlgCurtain.ShowTopCurtain(true);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Header-only packet on the message socket.
    /// </summary>
    private void SendMessageBasePacket(ushort command)
    {
        CPacket.MsgBase req = new CPacket.MsgBase();
        req.h_cmd = command;
        m_scpGlobal.m_scpSocketMessage.SendPacket(req);
    }

    /// <summary>
    /// Header-only packet on the game socket.
    /// </summary>
    private void SendGameBasePacket(ushort command)
    {
        CPacket.MsgBase req = new CPacket.MsgBase();
        req.h_cmd = command;
        m_scpGlobal.m_scpSocketGame.SendPacket(req);
    }
    #endregion

    #region custom control

    /// <summary>
    /// Looks up a style in the global skin and falls back to EmptyWindow with an error log when it
    /// is missing.
    /// </summary>
    public GUIStyle CustomStyle(string name)
    {
        GUIStyle style = m_scpGlobal.m_skin.FindStyle(name);
        if (style == null)
        {
            CUtil.LogError("custom style " + name + "not exist");
            style = m_scpGlobal.m_skin.FindStyle("EmptyWindow");
        }
        return style;
    }

    /// <summary>
    /// Draws a one-pixel dark border around rect and an 80-pixel light strip along its top edge.
    /// </summary>
    public void DrawPhotoRect(Rect rect)
    {
        Color color = new Color(32f / 255f, 5f / 255f, 5f / 255f);
        Vector2 pos1 = new Vector2(rect.xMin, rect.yMin);
        Vector2 pos2 = new Vector2(rect.xMin, rect.yMax);
        Vector2 pos3 = new Vector2(rect.xMax, rect.yMin);
        Vector2 pos4 = new Vector2(rect.xMax, rect.yMax);

        // The four lines join the corners: top, bottom, left, right.
        GUIHelper.DrawLine(pos1, pos3, color);
        GUIHelper.DrawLine(pos2, pos4, color);
        GUIHelper.DrawLine(pos1, pos2, color);
        GUIHelper.DrawLine(pos3, pos4, color);

        // The light box starts one pixel further left so it covers the left border line.
        Rect r = new Rect(rect);
        r.xMin--;
        r.height = 80;
        GUI.Box(r, string.Empty, m_styPhotoLight);
    }

    /// <summary>
    /// Applies a purchased item: extends premium time, shows the item's notice and opens the rename
    /// dialog when a name change is due; a null item does nothing.
    /// </summary>
    public void GetItem(CItem item, ulong itemSeq)
    {
        if (item == null)
        {
            return;
        }

        // Days become seconds: a 30-day item with 3 bonus days adds (30 + 3) × 24 × 60 × 60 =
        // 2,851,200 seconds.
        m_scpGlobal.AddPremiumEndTime((item.m_period + item.m_bonusPeriod) * 24 * 60 * 60);

        switch (item.m_itemTYPE)
        {
            case CItem.CATEGORY.CHARGE_DAY:
                ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_ITEM_BUY_SUCCESS_DAY_TICKET"));
                break;

            case CItem.CATEGORY.CHARGE_GP:
                ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_ITEM_BUY_SUCCESS_GP_CHARGE"));
                break;

            // A rename purchase only stores its sequence number; CheckNickChange below opens the
            // dialog.
            case CItem.CATEGORY.SUPPORT_RENAME:
                // 이름 변경은 기록지우개와 동시에 구매하지 못한다.
                m_scpGlobal.m_nickChangeItemSeq = itemSeq;
                break;

            // Eraser and disconnect-reset items ask for the score block again so the changed
            // record reaches CMD_GS_GET_BASESCORE_EX_OK.
            case CItem.CATEGORY.SUPPORT_RECORD_ERASER:
                m_scpGlobal.m_scpSocketGame.RequestBaseScoreEx();
                ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_ITEM_BUY_SUCCESS_RECORD_ERASER"));
                break;

            case CItem.CATEGORY.SUPPORT_DIS_POINT_RESET:
                m_scpGlobal.m_scpSocketGame.RequestBaseScoreEx();
                ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_ITEM_BUY_SUCCESS_RESET_DISCONNECT"));
                break;
        }

        if (m_scpGlobal.CheckNickChange())
        {
            ShowDialog(true, CDialog.eDLG_ID.eDID_CHANGE_NAME, string.Empty);
        }
    }

    /// <summary>
    /// Only the two not-found codes clear the pending receipt; the other listed codes keep it.
    /// </summary>
    void OnReceiptFail(uint errCode)
    {
        switch (errCode)
        {
            case (uint)CPacket.GAME_SERVER_ERROR.ERROR_ITEM_NOT_FIND_SEQ:
            case (uint)CPacket.GAME_SERVER_ERROR.ERROR_ITEM_NOT_FIND_REFILL_ITEM:
                PlugInManager.ResetReceiptReady(m_scpGlobal.m_uid.ToString());
                break;

            case (uint)CPacket.GAME_SERVER_ERROR.ERROR_ITEM_NOT_EXIST_TABLE:
            case (uint)CPacket.GAME_SERVER_ERROR.ERROR_ITEM_DIFFERENT_RECEIPT_USERID:
            case (uint)CPacket.GAME_SERVER_ERROR.ERROR_ITEM_PURCHASE_PROHIBITION:
            case (uint)CPacket.GAME_SERVER_ERROR.ERROR_ITEM_RECONNECTION_AVAILABLE:
                break;
        }
    }

    /// <summary>
    /// Passed to CheckTerms as the callback run after the terms step.
    /// </summary>
    void ShowCreateSnsDialog()
    {
        ShowDialog(true, CDialog.eDLG_ID.eDID_CREATE_ACCOUNT_SNS, string.Empty);
    }

    /// <summary>
    /// Opens the store and focuses the GP charge section; used as the shop button callback of the
    /// insufficient-GP notice.
    /// </summary>
    public void GoItemShop()
    {
        SetActiveLobbyPage(eLobbyPage.eLP_STORE);
        m_scpLobbyStore.FocusGPCharge();
    }

    /// <summary>
    /// Shows the photo-change error notice.
    /// </summary>
    public void SelectImageFailed()
    {
        ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_ERROR_CHANGE_PHOTO"));
    }

    /// <summary>
    /// Window ids that are not dialogs; SortWindow casts eWID_CURTAIN to int for the curtain
    /// window.
    /// </summary>
    public enum eWindow_ID
    {
        eWID_STORE_CHARGE, eWID_STORE_SUPPORT,
        eWID_STORE_MY_INFO, eWID_SETTING_LEFT, eWID_SETTING_RIGHT, eWID_RECORD_LEFT, eWID_RECORD_RIGHT,
        eWID_CURTAIN
    }
    #endregion
}
