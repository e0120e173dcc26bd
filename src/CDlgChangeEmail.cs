/*
 * Change-email popup: a centred 717x323 window with a language-specific title image and a text
 * field of at most 40 characters. Change sends the typed address through the lobby and closes the
 * window; Cancel only closes it. OnChangeEmailSuccess is called later from outside and copies
 * m_strNewEmail into the global account state, so the field must still hold the sent address at
 * that point. OnEnter clears it each time the dialog opens.
 */
using UnityEngine;

public class CDlgChangeEmail : CDialog
{
	private Rect m_rcWindow = new Rect(0f, 0f, 717f, 323f);
	private Texture2D m_txtrTitle;

	[HideInInspector]
	public string m_strNewEmail = string.Empty;

	private void Awake()
	{
		Init();
		m_eDlgID = eDLG_ID.eDID_CHANGE_EMAIL;
	}

	private void Start()
	{
		// Centres the window, e.g. a UI width of 1136 gives x = (1136 - 717) / 2 = 209.5.
		m_rcWindow.x = (CUtil.UiWidth() - m_rcWindow.width) / 2;
		m_rcWindow.y = (CUtil.UiHeigth() - m_rcWindow.height) / 2;
		
		string strFilePath = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/Dialog/";
		
		m_txtrTitle = CResourceManager.Instance.Load(strFilePath + "email_title", "png") as Texture2D;
	}
	
	private void OnGUI()
	{
		BeginGUI();
		GUI.depth = m_nDepth;
		GUI.skin = m_scpLobby.m_scpGlobal.m_skin;
		m_rcWindow = GUI.Window((int)m_eDlgID, m_rcWindow, DoWindow, string.Empty, m_scpLobby.CustomStyle("window"));
		EndGUI();
	}
	
	private void DoWindow(int nWindowID)
	{
		// TITLE
		CGUI.DrawTexture(new Vector2((m_rcWindow.width - m_txtrTitle.width) / 2, 15), m_txtrTitle);
		
		// DETAIL
		Vector2 v2LeftUpPos = new Vector2(16, 66);
		
		GUI.Box(new Rect(v2LeftUpPos.x, v2LeftUpPos.y, 685, 156), string.Empty);
		
		CUtil.DrawTextBox(new Rect(v2LeftUpPos.x + 15, v2LeftUpPos.y + 7, 665, 79), CStringTable.GetString("ST_EMAIL_CHANGE"), TextAnchor.MiddleCenter);
		
		// 폰트 설정 시작
		CUtil.BeginFontScale();
		
		GUI.Label(CUtil.FontScaleRect(v2LeftUpPos.x + 20, v2LeftUpPos.y + 104, 140, 40), CStringTable.GetString("ST_EMAIL"), m_scpLobby.CustomStyle("ID Pass Label"));
		
		// 텍스트 박스
		m_strNewEmail = GUI.TextField(CUtil.FontScaleRect(v2LeftUpPos.x + 164, v2LeftUpPos.y + 91, 506, 50), m_strNewEmail, 40);
		
		bool temp = GUI.enabled;
		// An empty field or an address that fails VerifyEmail
		// disables Change.
		if (m_strNewEmail == string.Empty || CUtil.VerifyEmail(m_strNewEmail) == false)
		{
			GUI.enabled = false;
		}
		
		if (CGlobal.Button(CUtil.FontScaleRect(126f, 237, 225f, 56), CStringTable.GetString("ST_CHANGE")))
		{
			m_scpLobby.SendChangeEmail(m_strNewEmail);
			
			Show(false);
		}
		
		// Restores the state saved before the Change check so the Cancel button stays clickable
		// even when the address is invalid.
		GUI.enabled = temp;

		if (CGlobal.Button(CUtil.FontScaleRect(366f, 237, 225f, 56), CStringTable.GetString("ST_CANCEL")))
		{
			Show(false);
		}
		
		// 폰트 설정 종료
		CUtil.EndFontScale();
	}
	
	protected override void OnEnter()
	{
		base.OnEnter();
		
		m_strNewEmail = string.Empty;
	}
	
	public void OnChangeEmailSuccess()
	{
		m_scpLobby.m_scpGlobal.m_strEmail = m_strNewEmail;
		
		if (m_scpLobby.m_scpGlobal.m_cMessageInfo != null)
		{
			// The message-info copy only happens when that structure already exists.
			CUtil.SafeBlockCopy_WSTR(m_strNewEmail, m_scpLobby.m_scpGlobal.m_cMessageInfo.email);
		}
	}
}
