/*
 * Provides the normal-account login form: user name, password, a guide or error line, and buttons
 * for password recovery, login and cancel. OnEnter prefills both fields from the saved account
 * when the last login was a normal account, and resets the guide text. OnLoginFail later logs out,
 * clears the password and puts the error message in that line. Login logs out the current session
 * before calling LogIn, and password recovery hands over to the identify dialog.
 */
using UnityEngine;

public class CDlgLogIn : CDialog
{
    Texture2D  m_texTitle;

    Rect       m_rcWindow = new Rect(0.0f, 0.0f, 717.0f, 394.0f);
    string     m_strID    = string.Empty;
    string     m_strPassword   = string.Empty;
    string     m_loginDesc = string.Empty;
    GUIStyle   m_styPasswordField;
    GUIStyle   m_styProtect;

    void Awake()
    {
        Init();
        m_eDlgID = eDLG_ID.eDID_LOGIN;
    }

    void Start()
    {
        m_rcWindow.x = (CUtil.UiWidth()  - m_rcWindow.width)  / 2.0f;
        m_rcWindow.y = (CUtil.UiHeigth() - m_rcWindow.height) / 2.0f;
        LoadLocalizeResource();
    }

    private void LoadLocalizeResource()
    {
        string path;
        path = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/Dialog/";

        m_texTitle = CResourceManager.Instance.Load(path + "login_title", "png") as Texture2D;
        // m_styPasswordField is a copy of the skin's textfield style with its hover text made
        // fully transparent. m_styProtect copies its font, text color, padding and alignment so
        // that a label drawn with it lines up with the field's text.
        m_styPasswordField = new GUIStyle(m_scpLobby.CustomStyle("textfield"));
        m_styPasswordField.hover.textColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        m_styProtect = new GUIStyle();
        m_styProtect.font = m_styPasswordField.font;
        m_styProtect.normal.textColor = m_styPasswordField.normal.textColor;
        m_styProtect.padding = m_styPasswordField.padding;
        m_styProtect.alignment = m_styPasswordField.alignment;
    }
    
    void OnGUI()
    {
        BeginGUI();
        GUI.depth  = m_nDepth;
        GUI.skin   = m_scpLobby.m_scpGlobal.m_skin;
        GUI.Window((int)m_eDlgID, m_rcWindow, LoginWindow, string.Empty);
        EndGUI();
    }

    void LoginWindow(int nWindowID)
    {
        CGUI.DrawTexture(new Vector2((m_rcWindow.width - m_texTitle.width) / 2.0f, 17.0f), m_texTitle);

        Vector2 leftTop = new Vector2(16.0f, 66.0f);
        GUI.Box(new Rect(leftTop.x, leftTop.y, 685.0f, 223.0f), string.Empty);
        // Shows m_loginDesc, which is the guide text after OnEnter or the error message after
        // OnLoginFail.
        CUtil.DrawTextBox(new Rect(leftTop.x + 15.0f, leftTop.y + 136.0f, 665.0f, 81.0f), m_loginDesc, TextAnchor.MiddleCenter, m_scpLobby.CustomStyle("DescBox"));  
        
        CUtil.BeginFontScale();
        GUI.Label(CUtil.FontScaleRect(leftTop.x + 20.0f, leftTop.y +  29.0f, 140.0f, 30.0f), CStringTable.GetString("ST_USERNAME"), m_scpLobby.CustomStyle("ID Pass Label"));
        GUI.Label(CUtil.FontScaleRect(leftTop.x + 20.0f, leftTop.y +  94.0f, 140.0f, 30.0f), CStringTable.GetString("ST_PASSWORD"), m_scpLobby.CustomStyle("ID Pass Label"));
        // Naming the controls lets GetNameOfFocusedControl below tell when the password field has
        // focus.
        GUI.SetNextControlName("TextID");
        m_strID = GUI.TextField(CUtil.FontScaleRect(leftTop.x + 164.0f, leftTop.y +  16.0f, 506.0f, 50.0f), m_strID, 10);
        GUI.SetNextControlName("TextPassword");
        Rect rcPassword = CUtil.FontScaleRect(leftTop.x + 164.0f, leftTop.y + 81.0f, 506.0f, 50.0f);
        // The field is limited to 15 characters and the user name to 10.
        m_strPassword = GUI.PasswordField(rcPassword, m_strPassword, '*', 15, m_styPasswordField);
        // While the password field has focus, a row of asterisks of the same length is drawn over
        // it with m_styProtect. An 8-character password shows as eight asterisks.
        if(GUI.GetNameOfFocusedControl() == "TextPassword")
        {
            string strText = new string('*', m_strPassword.Length);
            GUI.Label(rcPassword, strText, m_styProtect);
        }

        if (CGlobal.Button(CUtil.FontScaleRect(16.0f, 305.0f, 225.0f, 56.0f), CStringTable.GetString("ST_PASSWORD_FIND")))
        {
            m_scpLobby.ShowDialog(true, eDLG_ID.eDID_IDENTIFY, string.Empty);
            Show(false);
        }
        
        bool oldEnable = GUI.enabled;
        
        // Login is disabled until both fields are non-empty. The recovery button is drawn before
        // this point and enabled is restored afterwards, so both other buttons stay clickable.
        if (m_strID.Length == 0 || m_strPassword.Length == 0)
        {
            GUI.enabled = false;
        }

        if (CGlobal.Button(CUtil.FontScaleRect(256.0f, 305.0f, 215.0f, 56.0f), CStringTable.GetString("ST_LOGIN")))
        {
            // The lobby page is switched to main and any current session is logged out before the
            // new normal-account login starts.
            m_scpLobby.SetActiveLobbyPage(CLobby.eLobbyPage.eLP_MAIN);
            m_scpLobby.m_scpGlobal.LogOut();
            m_scpLobby.LogIn(CPacket.eAccountType.eAT_NORMAL, m_strID, m_strPassword);
        }

        GUI.enabled = oldEnable;

        if (CGlobal.Button(CUtil.FontScaleRect(486.0f, 305.0f, 215.0f, 56.0f), CStringTable.GetString("ST_CANCEL")))
        {
            Show(false);
        }

        CUtil.EndFontScale();
    }

    /// <summary>
    /// Takes the message to show. The password is cleared so it must be typed again, while the user
    /// name is kept.
    /// </summary>
    public void OnLoginFail(string errMsg)
    {
        m_scpLobby.m_scpGlobal.LogOut();
        m_strPassword = string.Empty;
        m_loginDesc = errMsg;        
    }
    
    protected override void OnEnter()
    {
        base.OnEnter();
        CPacket.eAccountType eAccountType = m_scpLobby.m_scpGlobal.LastLoginAccoutType;
        
        if (eAccountType == CPacket.eAccountType.eAT_NORMAL)
        {
            m_scpLobby.m_scpGlobal.LoadAccount();
            m_strID   = m_scpLobby.m_scpGlobal.m_strNickname;
            // The saved password is placed in the field as well, so a returning normal-account
            // user can press Login without typing.
            m_strPassword = m_scpLobby.m_scpGlobal.m_strPassword;
        }
        else
        {
            m_strID   = string.Empty;
            m_strPassword = string.Empty;
        }

        m_loginDesc = CStringTable.GetString("ST_LOGIN_GUIDE");
    }
}
