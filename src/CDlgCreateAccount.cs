/*
 * Registers a new account from a name and a password. DoWindow gathers three entries and enables
 * the create button only when all are non-empty. CreateAccount then validates them, resets global
 * state, connects the message socket, records the name and password in m_scpGlobal, and sends the
 * create request. On a failed connection the login-failure handler takes over and the dialog stays
 * open. The public m_notClearAccountInfo flag lets a caller keep the entered values through the
 * next OnEnter.
 */
using UnityEngine;
using static CPacket;

public class CDlgCreateAccount : CDialog
{
	void Awake()
    {
        Init();

        m_eDlgID = eDLG_ID.eDID_CREATEACCOUNT;
    }

    void Start()
    {
        m_rcWindow.x = (CUtil.UiWidth() - m_rcWindow.width)/2.0f;
        m_rcWindow.y = (CUtil.UiHeigth() - m_rcWindow.height) / 2.0f;

		string strUiPath = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/Dialog/";
		m_texTitle = CResourceManager.Instance.Load(strUiPath + "create_account_title", "png") as Texture2D;
    }

    void OnGUI()
    {
        BeginGUI();

		GUI.depth = m_nDepth;
		GUI.skin = m_scpLobby.m_scpGlobal.m_skin;
		m_rcWindow = GUI.Window((int)m_eDlgID, m_rcWindow, DoWindow, string.Empty, m_scpLobby.CustomStyle("window"));

        EndGUI();
	    
    }

    void CreateAccount()
    {
        // Checks stop at the first failure and show its notice. A 1-character name with matching
        // passwords fails on length, before isCorrectString is ever reached.
        if (m_strPassword != m_strConfirmPassword)
        {
            m_scpLobby.ShowDialog(true, eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_CONFIRM_PASSWORD_FAIL"));
            return;
        }

        // The text field limits the name to 10 characters and the button needs a non-empty name,
        // so in practice this rejects only 1-character names; 2 to 10 characters pass.
        if (m_strID.Length < 2 || m_strID.Length > 10)
        {
            m_scpLobby.ShowDialog(true, eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_CHANGE_NAME_RULE"));
            return;
        }

		if (!m_scpLobby.m_scpGlobal.isCorrectString(m_strID))
		{
			m_scpLobby.ShowDialog(true, eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_CREATE_ACCOUNT_TABOO"));
			return;
		}
		
		if (!m_scpLobby.m_scpGlobal.isCorrectString(m_strPassword))
		{
			m_scpLobby.ShowDialog(true, eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_CREATE_ACCOUNT_PASSWORD_ERR_RULE"));
			return;
		}
		
		// ResetAll runs before connecting, so global state is cleared even when the connection
		// then fails.
		m_scpLobby.m_scpGlobal.ResetAll();
		CSocketBase.ConnectResult result = m_scpLobby.m_scpGlobal.m_scpSocketMessage.Connect();
		if ( result != CSocketBase.ConnectResult.OK )
		{
			m_scpLobby.m_scpGlobal.m_scpSocketMessage.on_login_fail(result);
			return;
		}
			
        // The ID serves as both account name and nickname. These globals are set before any server
        // reply arrives.
        m_scpLobby.m_scpGlobal.m_strAccountName = m_strID;
        m_scpLobby.m_scpGlobal.m_strNickname    = m_strID;
        m_scpLobby.m_scpGlobal.m_strPassword = m_strPassword;

        MsgCreateAccountRequest request = new MsgCreateAccountRequest();
        CUtil.SafeBlockCopy_WSTR(m_strID, request.nickName);
        CUtil.SafeBlockCopy_WSTR(m_strPassword, request.password);
        m_scpLobby.m_scpGlobal.m_scpSocketMessage.SendPacket(request, request.h_psize);

        m_scpLobby.m_scpDlgCurtain.ShowTopCurtain(true);

        // The dialog hides only after a send; every earlier return leaves it open for correction.
        Show(false); 
    }

    void DoWindow(int nWindowID)
    {
		GUIStyle IDPassLabel = m_scpLobby.CustomStyle("ID Pass Label");
        CGUI.DrawTexture(new Vector2((m_rcWindow.width - m_texTitle.width) / 2, 15.0f), m_texTitle);

        Vector2 vecbox = new Vector2(16, 66);
        GUI.Box(new Rect(vecbox.x, vecbox.y, 685, 288), string.Empty, m_scpLobby.m_scpGlobal.m_skin.box);
        CUtil.DrawTextBox(new Rect(vecbox.x + 15, vecbox.y + 201, 665, 80), CStringTable.GetString("ST_CREATE_ACCOUNT_DESC"), TextAnchor.MiddleCenter, null);
        
        CUtil.BeginFontScale();

        GUI.Label(CUtil.FontScaleRect(vecbox.x + 20, vecbox.y + 29, 215, 30), CStringTable.GetString("ST_USERNAME"), IDPassLabel);
        GUI.Label(CUtil.FontScaleRect(vecbox.x + 20, vecbox.y + 94, 215, 30), CStringTable.GetString("ST_PASSWORD"), IDPassLabel);
        GUI.Label(CUtil.FontScaleRect(vecbox.x + 20, vecbox.y + 159, 215, 30), CStringTable.GetString("ST_CONFIRM_PASSWORD"), IDPassLabel);

        m_strID = GUI.TextField(CUtil.FontScaleRect(vecbox.x + 244, vecbox.y + 16, 426, 50), m_strID, 10);
        m_strPassword = GUI.PasswordField(CUtil.FontScaleRect(vecbox.x + 244, vecbox.y + 81, 426, 50), m_strPassword, '*', 15);
        m_strConfirmPassword = GUI.PasswordField(CUtil.FontScaleRect(vecbox.x + 244, vecbox.y + 146, 426, 50), m_strConfirmPassword, '*', 15);

        bool bTemp = GUI.enabled;
        if (m_strID.Length == 0 || m_strPassword.Length == 0 || m_strConfirmPassword.Length == 0)
            GUI.enabled = false;

        if (CGlobal.Button(CUtil.FontScaleRect(126, 369, 225, 56), CStringTable.GetString("ST_CREATE_ACCOUNT_BUTTON")))
        {
            CreateAccount();
        }
        
        GUI.enabled = bTemp;

        if (CGlobal.Button(CUtil.FontScaleRect(366, 369, 225, 56), CStringTable.GetString("ST_CANCEL")))
        {
            Show(false);
        }
        CUtil.EndFontScale();
    }

    override protected void OnEnter()
    {
        base.OnEnter();

        // One-shot flag: when set, the entries survive this entry. It is then cleared, so the
        // following entry wipes them again.
        if (!m_notClearAccountInfo)
        {
            m_strID = string.Empty;
            m_strPassword = string.Empty;
            m_strConfirmPassword = string.Empty;
        }
        m_notClearAccountInfo = false;
    }

	public bool m_notClearAccountInfo = false;

    Rect m_rcWindow = new Rect(0, 0, 717, 459);

	string m_strID = string.Empty;
	string m_strPassword = string.Empty;
	string m_strConfirmPassword = string.Empty;

	Texture2D m_texTitle;
}
