/*
 * Displays the current match code from the lobby's matchmaking script, with two share buttons and
 * an OK button. Awake sets up the Facebook and Twitter buttons, and Start centres the window and
 * builds the edit-box style for the code. DoWindow reads the code fresh on each pass.
 */
using System.Text;
using UnityEngine;

public class CDlgPostMatchCode : CDialog
{
	private Rect m_rcWindow = new Rect(0,0,392,339);
	private Texture2D m_txtrTitle;
	private CButton m_btnFacebook = new CButton();
	private CButton m_btnTwitter = new CButton();

	private GUIStyle m_styCode = new GUIStyle();

	public CDlgPostMatchCode()
	{
	}

	void Awake()
	{
		Init();

		m_eDlgID = CDialog.eDLG_ID.eDID_POST_MATCHCODE;

		string path = "UiImage/common/UiGame/System/";
		m_btnFacebook.setRect(new Rect(131, 169, 55, 51));
		m_btnFacebook.setFilePath(path);
		m_btnFacebook.setStyle("btn_facebook_normal",	CButton.eStyle.BS_NORMAL);
		m_btnFacebook.setStyle("btn_facebook_pressed",	CButton.eStyle.BS_TOUCH);

		m_btnTwitter.setRect(new Rect(205, 169, 55, 51));
		m_btnTwitter.setFilePath(path);
		m_btnTwitter.setStyle("btn_twitter_normal",		CButton.eStyle.BS_NORMAL);
		m_btnTwitter.setStyle("btn_twitter_pressed",	CButton.eStyle.BS_TOUCH);
		
	}

	void Start()
	{
		m_rcWindow.x = (CUtil.UiWidth() - m_rcWindow.width) / 2f;
		m_rcWindow.y = (CUtil.UiHeigth() - m_rcWindow.height) / 2f;

		m_styCode.font = m_scpLobby.m_scpGlobal.GetFont(GlobalDefines.MJ_LANGUAGE_TYPE.MJLT_DEFAULT);
		m_styCode.normal.background = CResourceManager.Instance.Load("Skins/popup/common_editbox_normal", "png") as Texture2D;
		m_styCode.alignment = TextAnchor.MiddleCenter;
		// These nine-slice borders let the edit-box background stretch to the 320 by 40 code box
		// without distorting its edges.
		m_styCode.border = new RectOffset(3, 3, 14, 15);
		m_styCode.normal.textColor = new Color(0.0f, 0.6862745f, 1.0f);
	}

	void OnGUI()
	{
		BeginGUI();

		GUI.depth = m_nDepth;
		GUI.skin = m_scpLobby.m_scpGlobal.m_skin;

		// The returned rect is discarded, so the window stays where Start centred it.
		GUI.Window((int)m_eDlgID, m_rcWindow, DoWindow, "");

		EndGUI();
	}

	private void DoWindow(int nWindowID)
	{
		const int MARGIN = 16;

		Vector2 vOffset = new Vector2(MARGIN, MARGIN);
		GUI.Box(new Rect(vOffset.x, vOffset.y, 360, 229), "");
		
		
		// The share buttons are drawn before BeginFontScale, so their rects are not font-scaled,
		// unlike the labels and OK button below.
		if (m_btnFacebook.OnGui())
		{
			// Facebook receives a fixed app icon image, the code as the message and ST_SNS_FRIEND
			// as the description.
			PlugInManager.PostSNSMessage(true, "http://cdn.example/resource/meta/appicon.png", m_scpLobby.m_scpLobbyMatchMaking.getMatchCode(), CStringTable.GetString("ST_SNS_FRIEND"));
		}
		if (m_btnTwitter.OnGui())
		{
			// Twitter takes a single message, so the code and ST_SNS_FRIEND are joined with a
			// space and no image is sent.
			string post_message = m_scpLobby.m_scpLobbyMatchMaking.getMatchCode() + " " + CStringTable.GetString("ST_SNS_FRIEND");
			PlugInManager.PostSNSMessage(false, "", post_message, "");
		}

		CUtil.BeginFontScale();

		GUI.Box		(CUtil.FontScaleRect(vOffset.x + 20, vOffset.y + 28, 320, 40), m_scpLobby.m_scpLobbyMatchMaking.getMatchCode(), m_styCode);
		GUI.Label	(CUtil.FontScaleRect(vOffset.x + 15, vOffset.y + 82, 330, 40), CStringTable.GetString("ST_MATCHCODE_DESC"), m_scpLobby.CustomStyle("DialogLabelUpper"));
		GUI.Label	(CUtil.FontScaleRect(vOffset.x + 15, vOffset.y + 112, 330, 40), CStringTable.GetString("ST_POST"), m_scpLobby.CustomStyle("DialogLabelUpper"));
		
		if (CGlobal.Button(CUtil.FontScaleRect(84, 258, 225, 56), CStringTable.GetString("ST_OK")))
		{
			Show(false);
		}
		CUtil.EndFontScale();
	}
}
