/*
 * Asks for an account name and an e-mail address and sends them to the message server in a check
 * request. OnEnter clears the e-mail and prefills the account from the saved nickname when the
 * last login used a normal account. DoWindow draws the form every frame and calls Identify when
 * Confirm is pressed. Identify connects first, reports a failed connection through on_login_fail,
 * and raises the top curtain only after the packet is sent. GetAccount exposes the typed account
 * name to other code.
 */
using UnityEngine;

public class CDlgIdentify : CDialog
{
    Texture2D  m_txtrTitle;
    /// <summary>
    /// Fixed 717 by 398 size. Start replaces x and y so the window is centered on the UI, for
    /// example x = (960 - 717) / 2 = 121.5.
    /// </summary>
    Rect m_rcWindow = new Rect(0.0f, 0.0f, 717.0f, 398.0f);
    string m_strAccount = string.Empty;
    string m_strEmailAddress = string.Empty;
    
    void Awake()
    {
        Init();
        m_eDlgID = eDLG_ID.eDID_IDENTIFY;
    }
    
    void Start()
    {
        m_rcWindow.x = (CUtil.UiWidth()  - m_rcWindow.width) / 2.0f;
        m_rcWindow.y = (CUtil.UiHeigth() - m_rcWindow.height) / 2.0f;

        string path;
        path = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/Dialog/";

        m_txtrTitle = CResourceManager.Instance.Load(path + "certification_title", "png") as Texture2D;
    }

    void OnGUI()
    {
        BeginGUI();
        GUI.depth = m_nDepth;
        GUI.skin  = m_scpLobby.m_scpGlobal.m_skin;
        // GUI.Window returns the window's rect, which is stored back into m_rcWindow.
        m_rcWindow = GUI.Window((int)m_eDlgID, m_rcWindow, DoWindow, string.Empty, m_scpLobby.CustomStyle("window"));
        EndGUI();
    }

    public string GetAccount()
    {
        return m_strAccount;
    }

    /// <summary>
    /// Returns false when either the connection or SendPacket fails, and in both cases the curtain
    /// is left as it was. Both strings are copied into the packet's fixed buffers with
    /// SafeBlockCopy_WSTR before sending.
    /// </summary>
    bool Identify()
    {
        CSocketBase.ConnectResult nConnectResult = m_scpLobby.m_scpGlobal.m_scpSocketMessage.Connect();
        if (nConnectResult != CSocketBase.ConnectResult.OK)
        {
            m_scpLobby.m_scpGlobal.m_scpSocketMessage.on_login_fail(nConnectResult);
            return false;
        }

        CPacket.MSGCheckUserAccountEmailRequest kPacket = new CPacket.MSGCheckUserAccountEmailRequest();

        kPacket.h_cmd = (ushort)CCommand.MessageServerCommand.MSG_CHECK_USER_ACCOUNT_EMAIL_REQUEST;
        CUtil.SafeBlockCopy_WSTR(m_strAccount, kPacket.account);
        CUtil.SafeBlockCopy_WSTR(m_strEmailAddress, kPacket.emailAddress);

        if (!m_scpLobby.m_scpGlobal.m_scpSocketMessage.SendPacket(kPacket, kPacket.h_psize))
            return false;

        m_scpLobby.m_scpDlgCurtain.ShowTopCurtain(true);
        return true;
    }

    void DoWindow(int nWindowID)
    {
        CGUI.DrawTexture(new Vector2((m_rcWindow.width - m_txtrTitle.width) / 2.0f, 15.0f), m_txtrTitle);

        Vector2 leftTop = new Vector2(16.0f, 66.0f);
        GUI.Box(new Rect(leftTop.x, leftTop.y, 685.0f, 221.0f), string.Empty, m_scpLobby.m_scpGlobal.m_skin.box);
        CUtil.DrawTextBox(new Rect(leftTop.x + 15.0f, leftTop.y + 7.0f, 665.0f, 79.0f), CStringTable.GetString("ST_PASSWORD_FIND_MEMO"), TextAnchor.MiddleCenter, null);
        
        CUtil.BeginFontScale();
        GUI.Label(CUtil.FontScaleRect(leftTop.x + 20.0f, leftTop.y + 104.0f, 140.0f, 35.0f), CStringTable.GetString("ST_USERNAME"), m_scpLobby.CustomStyle("ID Pass Label"));
        GUI.Label(CUtil.FontScaleRect(leftTop.x + 20.0f, leftTop.y + 169.0f, 140.0f, 35.0f), CStringTable.GetString("ST_EMAIL"), m_scpLobby.CustomStyle("ID Pass Label"));
        // The account field accepts at most 10 characters and the e-mail field at most 40.
        m_strAccount = GUI.TextField(CUtil.FontScaleRect(leftTop.x + 165.0f, leftTop.y +  91.0f, 506.0f, 50.0f), m_strAccount, 10);
        m_strEmailAddress = GUI.TextField(CUtil.FontScaleRect(leftTop.x + 165.0f, leftTop.y + 156.0f, 506.0f, 50.0f), m_strEmailAddress, 40);
        
        bool oldEnable = GUI.enabled;
        
        // Confirm is disabled while either field is empty. GUI.enabled is restored afterwards so
        // Cancel stays clickable.
        if (m_strAccount.Length == 0 || m_strEmailAddress.Length == 0)
        {
            GUI.enabled = false;
        }

        if (CGlobal.Button(CUtil.FontScaleRect(126.0f, 302.0f, 225.0f, 56.0f), CStringTable.GetString("ST_CONFIRM")))
        {
            Identify();
        }
        
        GUI.enabled = oldEnable;

        if (CGlobal.Button(CUtil.FontScaleRect(366.0f, 302.0f, 225.0f, 56.0f), CStringTable.GetString("ST_CANCEL")))
        {
            Show(false);
        }

        CUtil.EndFontScale();
    }
    
    protected override void OnEnter()
    {
        base.OnEnter();
        
        m_strEmailAddress = string.Empty;
        
        // Only a normal account reloads the stored account so its nickname can be offered. Any
        // other account type starts with an empty name.
        CPacket.eAccountType eAccountType = m_scpLobby.m_scpGlobal.LastLoginAccoutType;
        
        if (eAccountType == CPacket.eAccountType.eAT_NORMAL)
        {
            m_scpLobby.m_scpGlobal.LoadAccount();
            m_strAccount = m_scpLobby.m_scpGlobal.m_strNickname;
        }
        else
        {
            m_strAccount = string.Empty;
        }
    }
}
