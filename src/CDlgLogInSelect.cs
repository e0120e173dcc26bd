/*
 * Presents the login choices: demo play, normal account, Facebook, Twitter and account creation.
 * Start sizes the window to the UI width, loads the shared panel textures, and then loads the
 * localized title and four image buttons. LoginWindow draws them every frame and reacts to clicks.
 * Demo play and account creation first go through m_scpDlgTerms.CheckTerms, which receives
 * JustPlay or CreateAccount as its callback. The account button opens the login dialog, and the
 * two social buttons call LoginSNS.
 */
using UnityEngine;

public class CDlgLogInSelect : CDialog
{
    Texture2D m_texTitle;
    Texture2D m_texLine;
    Texture2D m_texBox;
    Texture2D m_texBg;
    Texture2D m_texBgBorder;

    float m_wideGap;
    
    /// <summary>
    /// The width of 960 is replaced by the UI width in Start. The 480 height matches the rows
    /// LoginWindow draws, from 0 to 479.
    /// </summary>
    Rect m_rcWindow = new Rect(0.0f, 79.0f, 960.0f, 480.0f);
    CButton m_loginWithDemo = new CButton();
    CButton m_loginWithJRM = new CButton();
    CButton m_loginWithFaceBook = new CButton();
    CButton m_loginWithTwitter = new CButton();

    void Awake()
    {
        Init();
        m_eDlgID  = eDLG_ID.eDID_LOGIN_SELECT;
    }

    void Start()
    {
        m_rcWindow.width = CUtil.UiWidth();
        // Half of CUtil.UiWideGab(), added to the layout x of the buttons so the fixed-width row
        // shifts with the screen width.
        m_wideGap        = CUtil.UiWideGab() / 2.0f;

        string path;
        
        path   = "UiImage/common/UiLobby/Dialog/";
        m_texLine = CResourceManager.Instance.Load(path + "login_box_line", "png") as Texture2D;
        m_texBox  = CResourceManager.Instance.Load(path + "login_box_bg", "png") as Texture2D;
        
        path       = "UiImage/common/UiLobby/UiMyInfo/";
        m_texBg       = CResourceManager.Instance.Load(path + "myinfo_bg", "png") as Texture2D;
        m_texBgBorder = CResourceManager.Instance.Load(path + "myinfo_border", "png") as Texture2D;
        // Called last because the button rects add m_wideGap, which must already be set.
        LoadLocalizeResource();
    }

    private void LoadLocalizeResource()
    {
        string path;
        path = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/Dialog/";

        m_texTitle = CResourceManager.Instance.Load(path + "ectLogin_title", "png") as Texture2D;
        
        m_loginWithDemo.setFilePath(path);
        m_loginWithDemo.setStyle("ectLogin_button_demo_normal", CButton.eStyle.BS_NORMAL);
        m_loginWithDemo.setStyle("ectLogin_button_demo_over"  , CButton.eStyle.BS_TOUCH );
        // The button's rect takes the size of its normal background texture, so the normal style
        // has to be set before this read.
        Texture texture = m_loginWithDemo.getStyle().normal.background;
        m_loginWithDemo.setRect(new Rect((float)(49.0f  + m_wideGap), 107.0f, texture.width, texture.height));
        
        
        m_loginWithJRM.setFilePath(path);
        m_loginWithJRM.setStyle("ectLogin_button_jan_normal", CButton.eStyle.BS_NORMAL);
        m_loginWithJRM.setStyle("ectLogin_button_jan_over"  , CButton.eStyle.BS_TOUCH );
        texture = m_loginWithJRM.getStyle().normal.background;
        m_loginWithJRM.setRect(new Rect((float)(271.0f + m_wideGap), 107.0f, texture.width, texture.height));
        
        
        m_loginWithFaceBook.setFilePath(path);
        m_loginWithFaceBook.setStyle("ectLogin_button_facebook_normal", CButton.eStyle.BS_NORMAL);
        m_loginWithFaceBook.setStyle("ectLogin_button_facebook_over"  , CButton.eStyle.BS_TOUCH );
        texture = m_loginWithFaceBook.getStyle().normal.background;
        m_loginWithFaceBook.setRect(new Rect((float)(493.0f + m_wideGap), 107.0f, texture.width, texture.height));
        
        
        m_loginWithTwitter.setFilePath(path);
        m_loginWithTwitter.setStyle("ectLogin_button_twitter_normal", CButton.eStyle.BS_NORMAL);
        m_loginWithTwitter.setStyle("ectLogin_button_twitter_over"  , CButton.eStyle.BS_TOUCH );
        texture = m_loginWithTwitter.getStyle().normal.background;
        // The four buttons sit at layout x 49, 271, 493 and 715, each 222 apart, all at y 107.
        // With m_wideGap at 40, the first starts at 89.
        m_loginWithTwitter.setRect(new Rect((float)(715.0f + m_wideGap), 107.0f, texture.width, texture.height));
    }

    void OnGUI()
    {
        BeginGUI();
        GUI.depth  = m_nDepth;
        GUI.skin   = m_scpLobby.m_scpGlobal.m_skin;
        GUI.Window((int)m_eDlgID, m_rcWindow, LoginWindow, string.Empty, m_scpLobby.m_scpGlobal.m_skin.FindStyle("EmptyWindow"));
        EndGUI();
    }

    void LoginWindow(int nWindowID)
    {       
        // Bands use a left half at x 0 plus a negative-width right half that starts at the full
        // width, so the texture is mirrored about the center. Rows are the borders at 0 and 479,
        // lines at 72 and 387, and the box from 73 to 385.
        float halfLineWide = CUtil.UiWidth() / 2.0f;

        GUI.DrawTexture(new Rect(0.0f, 0.0f, halfLineWide, 1.0f), m_texBgBorder);
        GUI.DrawTexture(new Rect(halfLineWide + halfLineWide, 0.0f, -halfLineWide, 1.0f), m_texBgBorder);

        GUI.DrawTexture(new Rect(0.0f, 1.0f, halfLineWide, 478.0f), m_texBg);
        GUI.DrawTexture(new Rect(halfLineWide + halfLineWide, 1.0f, -halfLineWide, 478.0f), m_texBg);

        GUI.DrawTexture(new Rect(0.0f, 479.0f, halfLineWide, 1.0f), m_texBgBorder);
        GUI.DrawTexture(new Rect(halfLineWide + halfLineWide, 479.0f, -halfLineWide, 1.0f), m_texBgBorder);

        GUI.DrawTexture(new Rect(0.0f, 72.0f, halfLineWide, 1.0f), m_texLine);
        GUI.DrawTexture(new Rect(halfLineWide + halfLineWide, 72.0f, -halfLineWide, 1.0f), m_texLine);

        GUI.DrawTexture(new Rect(0.0f, 73.0f, halfLineWide, 313.0f), m_texBox);
        GUI.DrawTexture(new Rect(halfLineWide + halfLineWide, 73.0f, -halfLineWide, 313.0f), m_texBox);

        GUI.DrawTexture(new Rect(0.0f, 387.0f, halfLineWide, 1.0f), m_texLine);
        GUI.DrawTexture(new Rect(halfLineWide + halfLineWide, 387.0f, -halfLineWide, 1.0f), m_texLine);

        // The title is centered on the full UI width, 21 units from the top.
        CGUI.DrawTexture(new Vector2((CUtil.UiWidth() - m_texTitle.width) / 2.0f, 21.0f), m_texTitle);
        
        if (m_loginWithDemo.OnGui())
        {
            // Hands JustPlay to the terms dialog as its DelegateAgree callback rather than logging
            // in here.
            m_scpLobby.m_scpDlgTerms.CheckTerms(new CDlgTerms.DelegateAgree(JustPlay));
        }
        
        if (m_loginWithJRM.OnGui())
        {
            m_scpLobby.ShowDialog(true, eDLG_ID.eDID_LOGIN, string.Empty);
            Show(false);
        }
        
        if (m_loginWithFaceBook.OnGui())
        {
            // LoginSNS takes true for Facebook and false for Twitter.
            LoginSNS(true);
        }
        if (m_loginWithTwitter.OnGui())
        {
            LoginSNS(false);
        }

        CUtil.BeginFontScale();
        if (CGlobal.Button(CUtil.FontScaleRect(247.0f + m_wideGap, 399.0f, 225.0f, 56.0f), CStringTable.GetString("ST_CREATE_ACCOUNT")))
        {
            // As with demo play, account creation is passed to the terms dialog as a callback
            // instead of running directly.
            m_scpLobby.m_scpDlgTerms.CheckTerms(new CDlgTerms.DelegateAgree(CreateAccount));
        }

        if (CGlobal.Button(CUtil.FontScaleRect(484.0f + m_wideGap, 399.0f, 225.0f, 56.0f), CStringTable.GetString("ST_CANCEL")))
        {
            Show(false);
        }

        CUtil.EndFontScale();
    }
    
    void LoginSNS(bool facebook)
    {
        // Without network reachability, the offline failure is reported through the socket message
        // handler and the dialog stays open. Otherwise the session for the chosen network is
        // logged out and then logged in again, and the dialog closes.
        if(PlugInManager.GetNetworkReachable() == PlugInManager.eNetworkReachable.eNR_NONE)
            m_scpLobby.m_scpGlobal.m_scpSocketMessage.on_login_fail(CSocketBase.ConnectResult.OFFLINE);
        else
        {
            PlugInManager.LogOutSNS(facebook);
            PlugInManager.LogInSNS(facebook);
            
            Show(false);
        }
    }

    void JustPlay()
    {
        // Resets global state before a device-account login with an empty name and password, then
        // hides the dialog.
        m_scpLobby.m_scpGlobal.ResetAll();
        m_scpLobby.LogIn(CPacket.eAccountType.eAT_DEVICE, string.Empty, string.Empty);
        Show(false);
    }

    void CreateAccount()
    {
        // Opens the create-account dialog and hides this one.
        m_scpLobby.ShowDialog(true, eDLG_ID.eDID_CREATEACCOUNT, string.Empty);
        Show(false);
    }
}
