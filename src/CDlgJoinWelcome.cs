/*
 * Asks a newly joined user for an e-mail address. On Confirm it sends the address through the
 * lobby's change-email request, hides the dialog and sets the "Need Show Join Welcome ID"
 * preference to an empty string. Confirm is enabled only while CUtil.VerifyEmail accepts the typed
 * text, and the field is cleared on each OnEnter. The window draws no Cancel button, so Confirm is
 * the only control here that closes it.
 */
using UnityEngine;

public class CDlgJoinWelcome : CDialog
{    
    Rect m_rcWindow = new Rect(0.0f, 0.0f, 717.0f, 310.0f);
    string m_strNewEmail = string.Empty;
    
    void Awake()
    {
        Init();
        m_eDlgID = eDLG_ID.eDID_JOIN_WELCOME;
    }

    void Start()
    {
        m_rcWindow.x = (CUtil.UiWidth() - m_rcWindow.width) / 2.0f;
        m_rcWindow.y = (CUtil.UiHeigth() - m_rcWindow.height) / 2.0f;        
    }

    void OnGUI()
    {
        BeginGUI();
        GUI.depth = m_nDepth;
        GUI.skin  = m_scpLobby.m_scpGlobal.m_skin;
        m_rcWindow = GUI.Window((int)m_eDlgID, m_rcWindow, DoWindow, string.Empty, m_scpLobby.CustomStyle("window"));
        EndGUI();
    }

    void DoWindow(int nWindowID)
    {
        Vector2 leftTop = new Vector2(16.0f, 16.0f);
        GUI.Box(new Rect(leftTop.x, leftTop.y, 685.0f, 189.0f), string.Empty);
        CUtil.DrawTextBox(new Rect(leftTop.x + 15.0f, leftTop.y + 71.0f, 665.0f, 112.0f), CStringTable.GetString("ST_JOIN_WELCOME"), TextAnchor.MiddleCenter, null);
        
        CUtil.BeginFontScale();
        GUI.Label(CUtil.FontScaleRect(leftTop.x + 20.0f,  leftTop.y + 29.0f, 140.0f, 30.0f), CStringTable.GetString("ST_EMAIL"), m_scpLobby.CustomStyle("ID Pass Label"));

        m_strNewEmail = GUI.TextField(CUtil.FontScaleRect(leftTop.x + 164.0f,  leftTop.y + 16.0f,  506.0f, 50.0f), m_strNewEmail, 40);

        bool oldEnable = GUI.enabled;
        // The address check runs every frame, so Confirm switches on and off as the user types.
        GUI.enabled = CUtil.VerifyEmail(m_strNewEmail);
        
        if (CGlobal.Button(CUtil.FontScaleRect(246.0f, 220.0f, 225.0f, 56.0f), CStringTable.GetString("ST_CONFIRM")))
        {
            // The length check keeps an empty string from being sent even if VerifyEmail accepts
            // it. The dialog still closes and the preference is still cleared.
            if (m_strNewEmail.Length > 0)
                m_scpLobby.SendChangeEmail(m_strNewEmail);
            Show(false);
            PlayerPrefs.SetString("Need Show Join Welcome ID", string.Empty);
        }

        GUI.enabled = oldEnable;

        CUtil.EndFontScale();
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        m_strNewEmail = string.Empty;
    }
}
