/*
 * Persistent lobby chrome drawn on every page: a top bar with login, settings and back buttons,
 * and a bottom bar split into store and my-info halves. Clicks are routed into CLobby page changes
 * or dialogs, and OnPageBack supplies the back navigation used by the settings toggle, the store
 * toggle and the back button. A NEW or SALE badge pulses over the store button. Its flags are
 * loaded from PlayerPrefs in Awake and recomputed from the item list by ShopTagInfoUpdate.
 * ShowTagSelect leaves at most one of the two flags set.
 */
using UnityEngine;

public class CLobbyCommonMenu : MonoBehaviour {

	// 로비
	[HideInInspector]
	public CLobby m_scpLobby;

	// 하단바
    private CButton m_btnLogin = new CButton();
    private CButton m_btnOtherLogin = new CButton();
	private CToggleButton m_btnSetting = new CToggleButton();
	private CToggleButton m_btnStore = new CToggleButton();
	private CToggleButton m_btnMyinfo = new CToggleButton();
	
	private CButton m_btnBack = new CButton();
	
	private Texture2D m_texBottomBG;
	private Texture2D m_texBottomBGCenterLine;
	private Texture2D m_texBottomBGOver;
	private Texture m_shopNewBG;
	private Texture m_shopNew;
	private Texture m_shopSaleBG;
	private Texture m_shopSale;
	
	private bool m_nowShopNew;
	private bool m_nowShopSale;

	// // 초기화
	private void Awake()
	{
		m_scpLobby = gameObject.GetComponent(typeof(CLobby)) as CLobby;
		
		// A missing key reads as 0, so both badges stay off until ShopTagInfoUpdate has run once.
		m_nowShopNew = PlayerPrefs.GetInt("shopNew") == 1;
		m_nowShopSale = PlayerPrefs.GetInt("shopSale") == 1;
		
		ShowTagSelect();
	}
	
	// // 초기화
	private void Start()
	{
		string strFilePath = "UiImage/common/UiLobby/UiMain/";
		string strLangFilePath = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/UiMain/";
		
		// 상단부 버튼 초기화
		// // 로그인 버튼
		m_btnLogin.setFilePath( strLangFilePath );
		m_btnLogin.setEnable(true);
		m_btnLogin.setRect(CUtil.ReviseRect(CUtil.UiWidth() - 288f, 4f, 195f, 75f));
		m_btnLogin.setStyle("lobby_button_login_normal", CButton.eStyle.BS_NORMAL);
		m_btnLogin.setStyle("lobby_button_login_over", CButton.eStyle.BS_TOUCH);

        // 로그아웃-재로그인 버튼
        m_btnOtherLogin.setFilePath(strLangFilePath);
        m_btnOtherLogin.setEnable(true);
        // Shares the login button's rect. OnGUI draws only one of the two, chosen by
        // m_bAutoLoginInPlayingTime.
        m_btnOtherLogin.setRect(m_btnLogin.getRect());
        m_btnOtherLogin.setStyle("lobby_button_otherlogin_normal", CButton.eStyle.BS_NORMAL);
        m_btnOtherLogin.setStyle("lobby_button_otherlogin_over", CButton.eStyle.BS_TOUCH);

		// // 셋팅 버튼		
		m_btnSetting.setFilePath(strFilePath);
		m_btnSetting.setEnable(true);
		m_btnSetting.mOn = false;
		m_btnSetting.setRect(CUtil.ReviseRect(CUtil.UiWidth() - 79f - 4, 4f, 79f, 75f));
		m_btnSetting.setStyle("lobby_button_setting_normal", CButton.eStyle.BS_NORMAL);
		m_btnSetting.setStyle("lobby_button_setting_over", CButton.eStyle.BS_TOUCH);
		m_btnSetting.setStyle("setup_button_setting_out_normal", CButton.eStyle.BS_NORMAL_ON);
		m_btnSetting.setStyle("setup_button_setting_out_over", CButton.eStyle.BS_TOUCH_ON);
		
		// // 스토어 버튼		
		GUIStyle storeStyle = new GUIStyle();
		storeStyle.normal.background = CResourceManager.Instance.Load(strLangFilePath + "lobby_bottom_btn_item_normal", "png") as Texture2D;
		storeStyle.active.background = CResourceManager.Instance.Load(strLangFilePath + "lobby_bottom_btn_item_over", "png") as Texture2D;
		// The on-state backgrounds are swapped, so a toggled-on button shows the over image and
		// shows the normal image while pressed.
		storeStyle.onNormal.background = storeStyle.active.background;
		storeStyle.onActive.background = storeStyle.normal.background;
		
		m_btnStore.mOn = false;
		m_btnStore.setEnable(true);
		m_btnStore.setRect(CUtil.ReviseRect(0f, 567f, CUtil.UiWidth() / 2f, 73f));
		m_btnStore.setStyle(storeStyle);
		m_btnStore.setFilePath( strLangFilePath );
		m_btnStore.setStyle("lobby_bottom_btn_item_disable", CButton.eStyle.BS_DISABLE);
		// Centres the image in its half of the bar, e.g. UI width 1136 and a 200-wide image give
		// (568 - 200) / 2 = 184.
		m_btnStore.setStyleOffset(CUtil.ReviseRect((CUtil.UiWidth() / 2f - storeStyle.normal.background.width) / 2f, 16f, storeStyle.normal.background.width, storeStyle.normal.background.height));
		
		// // 마이인포 버튼
        GUIStyle myinfoStyle = new GUIStyle();
		myinfoStyle.normal.background = CResourceManager.Instance.Load(strLangFilePath + "lobby_bottom_btn_myinfo_normal", "png") as Texture2D;
		myinfoStyle.active.background = CResourceManager.Instance.Load(strLangFilePath + "lobby_bottom_btn_myinfo_over", "png") as Texture2D;
		myinfoStyle.onNormal.background = myinfoStyle.active.background;
		myinfoStyle.onActive.background = myinfoStyle.normal.background;
		
		m_btnMyinfo.mOn = false;
		m_btnMyinfo.setEnable(true);
		m_btnMyinfo.setRect(CUtil.ReviseRect(CUtil.UiWidth() / 2f, 567f, CUtil.UiWidth() / 2f, 73f));
		m_btnMyinfo.setStyle(myinfoStyle);
		m_btnMyinfo.setFilePath( strLangFilePath );
		m_btnMyinfo.setStyle("lobby_bottom_btn_myinfo_disable", CButton.eStyle.BS_DISABLE);
		m_btnMyinfo.setStyleOffset(CUtil.ReviseRect((CUtil.UiWidth() / 2f - myinfoStyle.normal.background.width) / 2f, 16f, myinfoStyle.normal.background.width, myinfoStyle.normal.background.height));
		
		// // 백버튼		
		m_btnBack.setFilePath(strFilePath);
		m_btnBack.setRect(CUtil.ReviseRect(4f, 4f, 79f, 75f));
		m_btnBack.setStyle("lobby_button_back_normal", CButton.eStyle.BS_NORMAL);
		m_btnBack.setStyle("lobby_button_back_over", CButton.eStyle.BS_TOUCH);
		
		m_texBottomBG = CResourceManager.Instance.Load(strFilePath + "lobby_bottom_bg_half", "png") as Texture2D;
		m_texBottomBGCenterLine = CResourceManager.Instance.Load(strFilePath + "lobby_bg_bottom_line", "png") as Texture2D;
		m_texBottomBGOver = CResourceManager.Instance.Load(strFilePath + "lobby_bottom_btn_over_bg", "png") as Texture2D;
		m_shopNewBG = CResourceManager.Instance.Load(strFilePath + "lobby_bottom_item_tag_new_bg", "png") as Texture;
		m_shopNew = CResourceManager.Instance.Load(strFilePath + "lobby_bottom_item_tag_new_light", "png") as Texture;
		m_shopSaleBG = CResourceManager.Instance.Load(strFilePath + "lobby_bottom_item_tag_sale_bg", "png") as Texture;
		m_shopSale = CResourceManager.Instance.Load(strFilePath + "lobby_bottom_item_tag_sale_light", "png") as Texture;
	}
	
	// BooleanSetting
	public void SetEnableSetting(bool bEnalbe)
	{
		m_btnSetting.setEnable(bEnalbe);
	}
	
	public bool GetEnableStore()
	{
		return m_btnStore.getEnable();
	}
	
	public void SetEnableStore(bool bEnable)
	{
		m_btnStore.setEnable(bEnable);
	}

	public void SetEnableLogin(bool bEnable)
	{
		m_btnLogin.setEnable(bEnable);
        m_btnOtherLogin.setEnable(bEnable);
    }
	
	public void SetEnableBack(bool bEnable)
	{
		m_btnBack.setEnable(bEnable);
	}	

	public bool ToggleStoreBtn
	{
		set{ m_btnStore.mOn = value; }
		get{ return m_btnStore.mOn; }
	}
	
	public bool ToggleSettingBtn
	{
		set{ m_btnSetting.mOn = value; }
		get{ return m_btnSetting.mOn; }
	}
	
	public bool ToggleMyInfoBtn
	{
		set{ m_btnMyinfo.mOn = value; }
		get{ return m_btnMyinfo.mOn; }
	}

	public void SetVisibleBack( bool bVisible )
	{
		m_btnBack.setVisible(bVisible);
	}
	
	// GUI
	private void OnGUI()
	{
		// Sets the enabled state for the whole bar from the lobby's page state; it is not restored
		// afterwards.
		GUI.enabled = m_scpLobby.IsPageGUIEnable();

        CButton btnLogin = m_scpLobby.m_scpGlobal.m_bAutoLoginInPlayingTime ? m_btnOtherLogin : m_btnLogin;
        if (btnLogin.OnGui())
		{
			m_scpLobby.ShowDialog(true, CDialog.eDLG_ID.eDID_LOGIN_SELECT, string.Empty);
		}

		if (m_btnSetting.OnGui())
		{
			// When a click leaves mOn set, it is cleared here before the page switch. The toggle
			// then shows on only if something sets ToggleSettingBtn later. A click that turns it
			// off goes back instead.
			if (m_btnSetting.mOn)
			{
				m_btnSetting.mOn = false;
				m_scpLobby.SetActiveLobbyPage(CLobby.eLobbyPage.eLP_SETTING);
			}
			else
			{
				OnPageBack();
			}
		}
		
		if (m_btnBack.getVisible())
		{
			if (m_btnBack.OnGui())
			{
				OnPageBack();
			}
		}
		
		// // 하단부 UI BG
		GUI.DrawTexture(CUtil.ReviseRect(0f, 554f, CUtil.UiWidth() / 2f, 86f), m_texBottomBG);
		// x at the right edge with a negative width draws the same half texture mirrored into the
		// right half.
		GUI.DrawTexture(CUtil.ReviseRect(CUtil.UiWidth(), 554f, -CUtil.UiWidth() / 2f, 86f), m_texBottomBG);
	
		GUI.DrawTexture(CUtil.ReviseRect(CUtil.UiWidth() / 2f - 4f, 554f, 4f, 86f), m_texBottomBGCenterLine);
		
    	// The over background is drawn before the button so the button image lands on top of it.
    	if(m_btnStore.mOn)
	    	GUI.DrawTexture(CUtil.ReviseRect(0f, 567f, CUtil.UiWidth() / 2f, 73f), m_texBottomBGOver);
		
    	if(m_btnStore.OnGui())
    	{
    		if (m_btnStore.mOn)
			{
				m_btnStore.mOn = false;
				m_scpLobby.EnterOnlineContents(CLobby.eLobbyPage.eLP_STORE);
			}
			else
			{
				OnPageBack();
			}
    	}
		
		Texture bg = null;
		Texture tag = null;
		
		// NEW takes priority if both flags are set, although ShowTagSelect normally leaves only
		// one.
		if ( m_nowShopNew )
		{
			bg = m_shopNewBG;
			tag = m_shopNew;
		}
		else if ( m_nowShopSale )
		{
			bg = m_shopSaleBG;
			tag = m_shopSale;
		}
		
		if ( bg != null && tag != null )
		{
			GUI.DrawTexture( CUtil.ReviseRect( 0, 567, bg.width, bg.height ), bg );
			
			var oldColor = GUI.color;
			// The alpha pulses between 0 and 0.8 in a 1.6-second cycle.
			GUI.color = new Color( 1, 1, 1, Mathf.PingPong( Time.time, 0.8f ) );
			
			GUI.DrawTexture( CUtil.ReviseRect( 0, 567, tag.width, tag.height ), tag );
			
			GUI.color = oldColor;
		}
		
    	if(m_btnMyinfo.mOn)
	    	GUI.DrawTexture(CUtil.ReviseRect(CUtil.UiWidth() / 2f, 567f, CUtil.UiWidth() / 2f, 73f), m_texBottomBGOver);
    	
    	if(m_btnMyinfo.OnGui())
    	{
    		if (m_btnMyinfo.mOn)
			{
				m_btnMyinfo.mOn = false;
				// Uses the dialog-ID overload of EnterOnlineContents, whereas the store uses a
				// page ID.
				m_scpLobby.EnterOnlineContents(CDialog.eDLG_ID.eDID_MYINFO);
			}
			else
			{
				// Turning the toggle off closes the my-info dialog directly rather than navigating
				// back.
				m_scpLobby.ShowDialog(false, CDialog.eDLG_ID.eDID_MYINFO, string.Empty);
			}
    	}
	}
	
	// BackKey
	public void OnPageBack()
	{
		// Matchmaking is cancelled on the server side and put into the CANCELING state instead of
		// changing page. Settings, store and record return to the page stored before them. Match
		// and every other page fall back to the main page.
		switch (m_scpLobby.m_eActivePage)
		{
			case CLobby.eLobbyPage.eLP_MATCH:
				m_scpLobby.SetActiveLobbyPage(CLobby.eLobbyPage.eLP_MAIN);
			break;
			
			case CLobby.eLobbyPage.eLP_MATCHMAKING:
				m_scpLobby.match_cancel();
				m_scpLobby.m_scpLobbyMatchMaking.SetState(CLobbyMatchMaking.eSTATE.CANCELING);
			break;
			
			case CLobby.eLobbyPage.eLP_SETTING:
			case CLobby.eLobbyPage.eLP_STORE:
			case CLobby.eLobbyPage.eLP_RECORD:
				m_scpLobby.SetActiveLobbyPage(m_scpLobby.m_eBecforeActivePage);
			break;
			
			default:
				m_scpLobby.SetActiveLobbyPage(CLobby.eLobbyPage.eLP_MAIN);
			break;
		}
	}
	
	public void ShopTagInfoUpdate()
	{
		bool sale = false;
		bool minew = false;
		
		// Hidden items are skipped, so only visible items can raise a badge.
		foreach ( var kv in CItemManager.Items )
		{
			if ( kv.Value.m_visible == false ) continue;
			
			switch ( kv.Value.m_tag )
			{
			case CItem.TAG.NEW: minew = true; break;
			case CItem.TAG.SALE: sale = true; break;
			}
		}
		
		// Both flags are persisted before ShowTagSelect drops one. The next Awake therefore
		// re-rolls the choice when both are true.
		PlayerPrefs.SetInt("shopNew", minew  ? 1 : 0);
		PlayerPrefs.SetInt("shopSale", sale ? 1 : 0);
		
		m_nowShopNew = minew;
		m_nowShopSale = sale;
		
		ShowTagSelect();
	}
	
	private void ShowTagSelect()
	{
		if ( m_nowShopNew && m_nowShopSale )
		{
			// Picks one badge with a roughly even chance when both apply.
			if ( RandFuncs.Rnd() > 0.5f )
				m_nowShopNew = false;
			else
				m_nowShopSale = false;
		}
	}
}
