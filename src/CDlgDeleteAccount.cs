/*
 * Deletes the signed-in account after the user re-enters its password. The typed password is
 * compared locally against the one held in m_scpGlobal. Only on a match is a delete request with
 * the nickname sent and the top curtain raised; otherwise a mismatch notice appears. The dialog
 * hides itself after either outcome, and OnEnter clears the typed password each time it opens.
 */
using UnityEngine;
using static CPacket;

public class CDlgDeleteAccount : CDialog
{
    void Awake()
    {
        Init();

        m_eDlgID = eDLG_ID.eDID_DELETE_ACCOUNT;
    }

    void Start()
    {	
        m_rcWindow.x = (CUtil.UiWidth() - m_rcWindow.width) / 2.0f;
        m_rcWindow.y = (CUtil.UiHeigth() - m_rcWindow.height) / 2.0f;

        m_strPassword = string.Empty;

		string strUiPath = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/Dialog/";
		m_txtrTitle = CResourceManager.Instance.Load(strUiPath + "delete_account_title", "png") as Texture2D;

		// Text colour RGB (255, 80, 0) in the global font, used only for the read-only nickname
		// label.
		m_styleLabel.normal.textColor = new Color(1.0f, 80.0f/255.0f, 0.0f);
		m_styleLabel.font = m_scpLobby.m_scpGlobal.GetFont();
    }

    void OnGUI()
    {
        BeginGUI();

        GUI.depth = m_nDepth;
        GUI.skin = m_scpLobby.m_scpGlobal.m_skin;
        m_rcWindow = GUI.Window((int)m_eDlgID, m_rcWindow, DoWindow, string.Empty, m_scpLobby.CustomStyle("window"));

        EndGUI();
    }

    void DeleteAccount()
    {
        // Exact, case-sensitive string equality; on a mismatch no request is sent at all.
        if (m_scpLobby.m_scpGlobal.m_strPassword == m_strPassword)
        {
            MsgDeleteAccountRequest request = new MsgDeleteAccountRequest();
            CUtil.SafeBlockCopy_WSTR(m_scpLobby.m_scpGlobal.m_strNickname, request.nickname);
            CUtil.SafeBlockCopy_WSTR(m_strPassword, request.password);
            m_scpLobby.m_scpGlobal.m_scpSocketMessage.SendPacket(request, request.h_psize);

            m_scpLobby.m_scpDlgCurtain.ShowTopCurtain(true);
        }
        else
        {
            m_scpLobby.ShowDialog(true, eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_CONFIRM_PASSWORD_FAIL"));
        }

        // Runs in both branches, so a wrong password closes the dialog and the user must reopen it
        // to retry.
        Show(false);
    }

    void DoWindow(int nWindowID)
    {        
		CGUI.DrawTexture(new Vector2((m_rcWindow.width - m_txtrTitle.width) / 2.0f, 15), m_txtrTitle);

        Vector2 vecbox = new Vector2(16, 66);    
        GUI.Box(new Rect(vecbox.x, vecbox.y, 685, 254), string.Empty);

        CUtil.DrawTextBox(new Rect(vecbox.x, vecbox.y, 685, 126), CStringTable.GetString("ST_DELETE_ACCOUNT_DESC"), TextAnchor.MiddleCenter, null);

		CUtil.BeginFontScale();

		GUI.Label(CUtil.FontScaleRect(vecbox.x + 20, vecbox.y + 139, 140, 30), CStringTable.GetString("ST_USERNAME"), m_scpLobby.CustomStyle("ID Pass Label"));
        GUI.Label(CUtil.FontScaleRect(vecbox.x + 20, vecbox.y + 202, 140, 30), CStringTable.GetString("ST_PASSWORD"), m_scpLobby.CustomStyle("ID Pass Label"));

        // The nickname is shown as a label rather than an input, so the request always names the
        // current global nickname.
        GUI.Label(CUtil.FontScaleRect(vecbox.x + 164, vecbox.y + 139, 506, 50), m_scpLobby.m_scpGlobal.m_strNickname, m_styleLabel);
        m_strPassword = GUI.PasswordField(CUtil.FontScaleRect(vecbox.x + 164, vecbox.y + 189, 506, 50), m_strPassword, '*', 15);

        bool bTemp = GUI.enabled;

        // Delete is greyed out while the field is empty. GUI.enabled is restored afterwards, so
        // Cancel stays usable.
        if (m_strPassword.Length == 0 )
            GUI.enabled = false;

        if( CGlobal.Button(CUtil.FontScaleRect(126, 355, 225, 56), CStringTable.GetString("ST_DELETE_ACCOUNT")))
        {
            DeleteAccount();
        }

        GUI.enabled = bTemp;

        if ( CGlobal.Button(CUtil.FontScaleRect(366, 355, 225, 56), CStringTable.GetString("ST_CANCEL")))
        {
            Show(false);
        }

        CUtil.EndFontScale();
    }

    override protected void OnEnter()
    {
        base.OnEnter();

        m_strPassword = string.Empty;
    }


    Rect m_rcWindow = new Rect(0, 0, 717, 425);

    string m_strPassword = string.Empty;
	
    Texture2D m_txtrTitle;

	GUIStyle m_styleLabel = new GUIStyle();
}
