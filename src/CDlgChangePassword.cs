/*
 * Collects a new password twice and sends a change request. A flag set through SetFindPassword
 * chooses between the email-recovery variant and a normal change that also carries the current
 * nickname and stored password. Awake registers the dialog ID, Start centers the window and loads
 * the localized title image, and OnGUI draws DoWindow every frame. ChangePassword validates the
 * entries, sends the request, raises the top curtain and hides the dialog. The globally stored
 * password only changes later, when OnChangePasswordSuccess is called.
 */
using UnityEngine;
using static CPacket;

public class CDlgChangePassword : CDialog
{
    void Awake()
    {
        Init();

        m_eDlgID = eDLG_ID.eDID_CHANGE_PASSWORD;
    }

    void Start()
    {
        m_rcWindow.x = (CUtil.UiWidth() - m_rcWindow.width) / 2.0f;
        m_rcWindow.y = (CUtil.UiHeigth() - m_rcWindow.height) / 2.0f;

        string strUiPath = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/Dialog/";
        m_txtrTitle = CResourceManager.Instance.Load(strUiPath + "password_title", "png") as Texture2D;
    }

    void OnGUI()
    {
        BeginGUI();

        GUI.depth = m_nDepth;
        GUI.skin = m_scpLobby.m_scpGlobal.m_skin;
        m_rcWindow = GUI.Window((int)m_eDlgID, m_rcWindow, DoWindow, string.Empty, m_scpLobby.CustomStyle("window"));

        EndGUI();
    }

    /// <summary>
    /// OnEnter resets this flag to false, so a value set before OnEnter runs does not survive it.
    /// </summary>
    public void SetFindPassword(bool bFlag)
    {
        m_bFindPassword = bFlag;
    }

    /// <summary>
    /// Returns false and shows a notice, leaving the dialog open, when the two entries differ or
    /// the new password fails isCorrectString. The match check runs first, so "abc" against "abd"
    /// reports a mismatch before any rule check.
    /// </summary>
    bool ChangePassword()
    {
        if (string.Compare(m_strNewPassword, m_strNewPasswordConfirm) != 0)
        {
            m_scpLobby.ShowDialog(true, eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_CONFIRM_PASSWORD_FAIL"));
            return false;
        }
		if (!m_scpLobby.m_scpGlobal.isCorrectString(m_strNewPassword))
		{
			m_scpLobby.ShowDialog(true, eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_CREATE_ACCOUNT_PASSWORD_ERR_RULE"));
			return false;
		}

        // The email variant sends only the new password; the normal variant also sends the
        // nickname and the password held in m_scpGlobal as the current one.
        if (m_bFindPassword)
        {
            MSGChangePassworByEmailRequest request = new MSGChangePassworByEmailRequest();
            CUtil.SafeBlockCopy_WSTR(m_strNewPassword, request.password);
			m_scpLobby.m_scpGlobal.m_scpSocketMessage.SendPacket(request, request.h_psize);
        }
        else
        {
			MsgChangePasswordRequest request = new MsgChangePasswordRequest();
			CUtil.SafeBlockCopy_WSTR(m_scpLobby.m_scpGlobal.m_strNickname, request.nickname);
			CUtil.SafeBlockCopy_WSTR(m_scpLobby.m_scpGlobal.m_strPassword, request.currentPassword);
			CUtil.SafeBlockCopy_WSTR(m_strNewPassword, request.changePassword);

			m_scpLobby.m_scpGlobal.m_scpSocketMessage.SendPacket(request, request.h_psize);
        }

        // The top curtain is raised after sending and is not lowered anywhere in this class.
        m_scpLobby.m_scpDlgCurtain.ShowTopCurtain(true);

        Show(false);

        return true;
    }

    void DoWindow(int nWindowID)
    {
        CGUI.DrawTexture(new Vector2((m_rcWindow.width - m_txtrTitle.width) / 2, 15.0f), m_txtrTitle);

        Vector2 vecbox = new Vector2(16, 66);
        GUI.Box(new Rect(vecbox.x, vecbox.y, 685, 221), string.Empty);

        CUtil.DrawTextBox(new Rect(vecbox.x + 15, vecbox.y + 7, 665, 79), CStringTable.GetString("ST_CHANGE_PASSWORD_DESC"), TextAnchor.MiddleCenter, null);

        CUtil.BeginFontScale();

        GUI.Label(CUtil.FontScaleRect(vecbox.x + 20, vecbox.y + 104, 200, 30), CStringTable.GetString("ST_PASSWORD"), m_scpLobby.CustomStyle("ID Pass Label"));
        GUI.Label(CUtil.FontScaleRect(vecbox.x + 20, vecbox.y + 169, 200, 30), CStringTable.GetString("ST_CONFIRM_PASSWORD"), m_scpLobby.CustomStyle("ID Pass Label"));

        // GUI.PasswordField caps each entry at 15 characters and masks it with '*'.
        m_strNewPassword = GUI.PasswordField(CUtil.FontScaleRect(vecbox.x + 235, vecbox.y + 91, 436, 50), m_strNewPassword, '*', 15);
        m_strNewPasswordConfirm = GUI.PasswordField(CUtil.FontScaleRect(vecbox.x + 235, vecbox.y + 156, 436, 50), m_strNewPasswordConfirm, '*', 15);

        // GUI.enabled is saved so that greying out Change while either field is empty does not
        // also disable Cancel; it is restored right after the Change button.
        bool bTemp = GUI.enabled;

        if (m_strNewPassword.Length == 0 || m_strNewPasswordConfirm.Length == 0)
            GUI.enabled = false;

        if (CGlobal.Button(CUtil.FontScaleRect(126, 302, 225, 56), CStringTable.GetString("ST_CHANGE")))
        {
            if (ChangePassword())
                Show(false);
        }

        GUI.enabled = bTemp;

        if (CGlobal.Button(CUtil.FontScaleRect(366, 302, 225, 56), CStringTable.GetString("ST_CANCEL")))
        {
            Show(false);
        }

        CUtil.EndFontScale();
    }

    public void OnChangePasswordSuccess()
    {
        // Stores whatever is still in m_strNewPassword, so an OnEnter in between would have reset
        // it to empty before it is saved.
        m_scpLobby.m_scpGlobal.m_strPassword = m_strNewPassword;
        m_scpLobby.m_scpGlobal.SaveAccount();
    }

    override protected void OnEnter()
    {
        base.OnEnter();

        // Both fields and the recovery flag are reset on every entry, so a previous attempt's
        // values are never reused.
        m_strNewPassword = string.Empty;
        m_strNewPasswordConfirm = string.Empty;
        m_bFindPassword = false;
    }


    Rect m_rcWindow = new Rect(0, 0, 717, 398);

    string m_strNewPassword = string.Empty;
    string m_strNewPasswordConfirm = string.Empty;

    Texture2D m_txtrTitle;

    bool m_bFindPassword = false;
}
