/*
 * Runs the lobby's main menu. Three menu buttons start online matching, a tutorial game against
 * the CPU, or the lecture scene, and an info button opens a notice showing the version. Start
 * builds the buttons from image paths in the current language and, on the first Start in the
 * process only, may show a notice web view and, on Android, a low-memory alert. Update tracks
 * which menu button a single touch is on to drive the lobby's highlight effect, while OnGUI draws
 * the page and runs a chosen action only when the lobby reports its page GUI as enabled.
 */
using System;
using UnityEngine;

public class CLobbyMain : CLobbyBasePage
{
    /// <summary>
    /// The first three values are cast from m_MenuButton indices, so their order must match the
    /// button array.
    /// </summary>
    public enum eMenu
    {
        MN_MATCH=0,		// 대국 매칭
        MN_CPU,			// 대AI매칭
        MN_TUTORIAL,		// 튜토리얼 모드
        COUNT_MENU,
        INVALID = -1
    }
	
	[HideInInspector]
    public CLobby	m_scpLobby;
    private Texture2D		m_texTitle;	

	private CButton[]		m_MenuButton			= new CButton[3];
	private CButton			m_InfoButton			= new CButton();
    
    /// <summary>
    /// The menu under the finger in the previous frame, or INVALID; Update compares against it to
    /// decide when to move the effect.
    /// </summary>
    private eMenu           m_touchMenu = eMenu.INVALID;
	
	public Rect				m_rcWelcomeBox = default(Rect);

	
	/// <summary>
	/// Static, so the notice and memory checks run once per process rather than each time the page
	/// is created.
	/// </summary>
	private static bool m_bFirstShow = true;

	// Use this for initialization
	void Awake()
	{
		m_scpLobby = gameObject.GetComponent(typeof(CLobby)) as CLobby;
	}
	
	// Use this for initialization
	void Start()
	{
		CUtil.Log("CLobbyMain :: Start");
		// The logo and info button come from the common folder; the menu buttons come from the
		// current language's folder.
		string rootPathEnglish              = "UiImage/common/UiLobby/UiMain/";
		string rootPath = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/UiMain/";

		m_texTitle                          = CResourceManager.Instance.Load(rootPathEnglish + "lobby_logo", "png") as Texture2D;

		m_MenuButton[0] = new CButton();
		m_MenuButton[0].setFilePath(rootPath);
		m_MenuButton[0].setRect(new Rect((CUtil.UiWidth() - 340) / 2, 179, 340, 60));
		m_MenuButton[0].setStyleOffset(new Rect(39, 0, 257, 60));
		m_MenuButton[0].setStyle("lobby_menu_multi", CButton.eStyle.BS_NORMAL);
		
		m_MenuButton[1] = new CButton();
		m_MenuButton[1].setFilePath(rootPath);
		m_MenuButton[1].setRect(new Rect((CUtil.UiWidth() - 340) / 2, 279, 340, 60));
		m_MenuButton[1].setStyle("lobby_menu_single", CButton.eStyle.BS_NORMAL);

		
		m_MenuButton[2] = new CButton();
		m_MenuButton[2].setFilePath(rootPath);
		m_MenuButton[2].setRect(new Rect((CUtil.UiWidth() - 340) / 2, 381, 340, 60));
		m_MenuButton[2].setStyleOffset(new Rect(27, 0, 284, 60));
		m_MenuButton[2].setStyle("lobby_menu_lecture", CButton.eStyle.BS_NORMAL);
		
		m_InfoButton.setFilePath(rootPathEnglish);
		m_InfoButton.setRect(new Rect(4, 4, 79, 75));
		m_InfoButton.setStyle("lobby_button_i_normal", CButton.eStyle.BS_NORMAL);
		m_InfoButton.setStyle("lobby_button_i_over", CButton.eStyle.BS_TOUCH);
		m_InfoButton.setStyle("lobby_button_i_disable", CButton.eStyle.BS_DISABLE);

		if( m_bFirstShow )
		{
			m_bFirstShow = false;

			if( PlugInManager.CanShowNoticeView() == true )
			{
				PlugInManager.ShowWebView("http://m.mahjong-portal.example/board/ingame/notice", CStringTable.GetString("ST_NOTICE_QUIT"));
			}
		
			// 안드로이드 가용 메모리 체크
			if( Application.platform == RuntimePlatform.Android && PlugInManager.GetAvailableMemory() < 30.0 )
			PlugInManager.ShowAlertView(CStringTable.GetString("ANDROID_ALERT_MEMORY"));
		}
	
	}

	
	public override void Enter()
	{
		m_scpLobby.CustomStyle("WelcomeBox").padding = new RectOffset(0, 0, 0, 0);

		m_scpLobby.m_scpLobbyCommonMenu.SetVisibleBack(false);
		m_scpLobby.m_scpLobbyCommonMenu.enabled = true;
	}

    public override void Exit()
    {
        m_scpLobby.m_buttonEffect.Visible(false);
    }

	// Update is called once per frame
	void Update()
	{
		
        eMenu currMenu = eMenu.INVALID;

        // Only a single touch counts, and only while the page GUI is enabled; otherwise the menu
        // stays INVALID and the effect is hidden below.
        if( CInputManager.Touches.Count == 1 && m_scpLobby.IsPageGUIEnable() )
        {
            Vector2 touchPos = CUtil.GetRetinaPos(CInputManager.Touches[0].pos);
            // Flips y against a 640-high UI so the point matches the top-left origin of the GUI
            // rects.
            touchPos.y = 640 - touchPos.y;
            
            for (int i = 0; i < m_MenuButton.Length; ++i)
            {
                Rect entryRect = m_MenuButton[i].getRect();
                if (entryRect.Contains(touchPos))
                {
                    currMenu = (eMenu)i;

                    // The effect is moved only when the touched button changes, not on every
                    // frame.
                    if (m_touchMenu != currMenu)
					    m_scpLobby.m_buttonEffect.Show(entryRect.y + (entryRect.height / 2));

                    break;
                }
                
            }

            // A new button counts only if the touch has just begun on it. If the finger slides
            // from MN_MATCH onto MN_CPU, the phase is not Began, so the menu becomes INVALID and
            // the effect shown just above is hidden in the same frame.
            if (m_touchMenu != currMenu 
                && CInputManager.Touches[0].phase != TouchPhase.Began)
            {
                currMenu = eMenu.INVALID;
            }
        }

	    m_touchMenu = currMenu;
        if (m_touchMenu == eMenu.INVALID)
        {
            m_scpLobby.m_buttonEffect.Visible(false);
        }
	}
	
	void OnGUI()
	{
		BeginGUI();

		GUI.depth = m_nDepth;
		GUI.color = m_scpLobby.GetFadeGuiColor();

   		bool bEnable = m_scpLobby.IsPageGUIEnable();

		// The logo needs drawing only on Repaint events, so the other event passes skip it.
		if( Event.current.type == EventType.Repaint )
		{
			GUI.DrawTexture(new Rect((CUtil.UiWidth() - 210) / 2 - 5, 34, 210, 107), m_texTitle);
		}
		
		// Each button is drawn on every pass, but its action runs only when bEnable is true.
		if (m_MenuButton[0].OnGui())
		{
			if (bEnable)
			{
				m_scpLobby.EnterOnlineContents(CLobby.eLobbyPage.eLP_MATCH);
			}
		}
		
		if (m_MenuButton[1].OnGui())
		{
			if (bEnable)
			{
				SendStartSingle();

				m_scpLobby.m_scpGlobal.gameMode = GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU;
				m_scpLobby.m_scpGlobal.StartGameScene();
			}
		}
		
		if (m_MenuButton[2].OnGui())
		{
			if (bEnable)
			{
				m_scpLobby.m_scpGlobal.gameMode = GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE;
				m_scpLobby.m_scpGlobal.StartLectureScene();
			}
		}
		
		if (m_InfoButton.OnGui())
		{
			if (bEnable)
			{
				string strVersion = "Developed by PriraVio\nVersion " + m_scpLobby.m_scpGlobal.m_strVersion;
				// The dialog's confirm callback is LinkWeb, and cancel has no callback.
				m_scpLobby.m_scpDlgNotice.Show(strVersion, true, "Web to", CStringTable.GetString("ST_CANCEL"), 
					                           LinkWeb, null);
			}
		}

		CUtil.BeginIdScale();
		GUI.Box(CUtil.FontScaleRect(m_rcWelcomeBox), m_scpLobby.m_strWelcome, m_scpLobby.CustomStyle("WelcomeBox"));
		CUtil.EndIdScale();
		EndGUI();

	}
	
	private void LinkWeb()
	{
		// Opens a fixed web address in the external browser.
		Application.OpenURL("http://mahjong-portal.example");
	}

	
	public void SendStartSingle()
	{
		// Sends the notice only when ConnectAsync returns OK; any other result sends nothing and
		// reports nothing here.
		if (m_scpLobby.m_scpGlobal.m_scpSocketMessage.ConnectAsync() == CSocketBase.ConnectResult.OK)
		{
			CPacket.MsgOfflineContentsInfoNotify packet = new CPacket.MsgOfflineContentsInfoNotify();
			packet.type		    = 1;	// tutorial
			packet.marketType   = CUtil.GetServerMatketType();
			// 2 when the network is Wi-Fi, 1 for anything else.
			packet.netType	    = (ushort)((PlugInManager.GetNetworkReachable() == PlugInManager.eNetworkReachable.eNR_WIFI) ? 2 : 1);		// wifi
			packet.version      = 13;
			packet.language     = CUtil.ConvertLanguageToServerType(m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageType());
			CUtil.SafeBlockCopy_WSTR(CUtil.GetServerDeviceType(), packet.strMachineType);
			CUtil.SafeBlockCopy_WSTR(PlugInManager.GetOpenUDID(), packet.machineID);
			m_scpLobby.m_scpGlobal.m_scpSocketMessage.SendPacket(packet);
		}
	}

    public override void BringWindowToBack()
    {
    }


    /// <summary>
    /// Plays a frame animation from a packed texture at a fixed position: startAni arms it, and
    /// Draw is called each frame with the elapsed time. mData and mTexture are inherited from
    /// CPackTexture.
    /// </summary>
    public class CPackLogo : CPackTexture {
        int		iX;
        int		iY;
        float	fTime;
        /// <summary>
        /// -1 means the start delay has not finished yet.
        /// </summary>
        int		iFrame  = -1;
		/// <summary>
		/// Seconds per frame, roughly 30 frames per second.
		/// </summary>
		float   frameGap = 0.033f;

        bool	bPlay;

        public CPackLogo()	{}
        public void		startAni() { bPlay = true; iFrame = -1; fTime = 0;}
        public void		setPos(int _x, int _y) { iX=_x; iY=_y; }

        /// <summary>
        /// Returns true while idle or still playing and false once finished. Example with 0.016 s
        /// per call: the first half second draws nothing, then frame 0 appears; each time 0.033 s
        /// accumulates the frame advances and the remainder carries over. When iFrame reaches the
        /// frame count, the texture is dropped, unused assets are unloaded and false is returned.
        /// </summary>
        public bool Draw(float _time)
        {
            if(!bPlay) return true;

            if(mData.Count == 0) return true;

            // After the delay the call falls through, so frame 0 is drawn in the same call.
            if(iFrame == -1) {
                fTime += _time;
                if(fTime < 0.5f)
                    return true;
                iFrame = 0;
                fTime = 0.0f;
            }

            if(iFrame < mData.Count)
            {
                fTime += _time;
                if(fTime >= frameGap) {
                    ++iFrame;
                    fTime -= frameGap;
                    if(iFrame == mData.Count) {
                        mTexture = null;
                        Resources.UnloadUnusedAssets();
                        return false;
                    }
                }
            }
            else
                return false;

            CPackTexture.node_s node = mData[iFrame];
            // node.u, v, su and sv select the frame's sub-rectangle inside the shared texture; sx
            // and sy give its size on screen.
            Graphics.DrawTexture(new Rect(iX, iY, node.sx, node.sy), mTexture, new Rect(node.u, node.v, node.su, node.sv), 0,0,0,0);

            return true;
        }
    }

}
