/*
 * Change-nickname popup that spends a name-change item. The user types up to 10 characters and
 * Confirm runs ChangeName, which validates the name locally and then sends the request with the
 * stored item sequence number. It raises the top curtain to block input while the request is
 * pending. OnChangeNickSuccess and OnChangeNickFail are the reply handlers; both lower that
 * curtain again. Only success and unknown errors close the dialog. There is no cancel button, so
 * the user leaves by succeeding.
 */
using UnityEngine;

public class CDlgChangeName : CDialog
{
	private Rect m_rcWindow = new Rect(0f, 0f, 717f, 323f);
	private Texture2D m_txtrTitle;

	private string m_strNewNickname = string.Empty;

	private void Awake()
	{
		Init();
		m_eDlgID = eDLG_ID.eDID_CHANGE_NAME;
	}

	private void Start()
	{
		m_rcWindow.x = (CUtil.UiWidth() - m_rcWindow.width) / 2;
		m_rcWindow.y = (CUtil.UiHeigth() - m_rcWindow.height) / 2;
		
		string strFilePath = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/Dialog/";
		
		m_txtrTitle = CResourceManager.Instance.Load(strFilePath + "name_title", "png") as Texture2D;
	}
	
	private void OnGUI()
	{
		BeginGUI();
		GUI.depth = m_nDepth;
		GUI.skin = m_scpLobby.m_scpGlobal.m_skin;
		m_rcWindow = GUI.Window((int)m_eDlgID, m_rcWindow, DoWindow, string.Empty, m_scpLobby.CustomStyle("window"));
		EndGUI();
	}

	private void ChangeName()
	{
		// Names must be 2 to 10 characters, e.g. "A" (length 1) gets the rule notice and sends
		// nothing.
		if( m_strNewNickname.Length < 2 || m_strNewNickname.Length > 10 )
		{
			m_scpLobby.ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_CHANGE_NAME_RULE"));
			return;
		}
		
		if ( m_scpLobby.m_scpGlobal.isCorrectString(m_strNewNickname) == false )
		{
			m_scpLobby.ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_CREATE_ACCOUNT_TABOO"));
			return;
		}
		
		// The top curtain stays up until one of the reply handlers hides it.
		m_scpLobby.m_scpGlobal.m_scpSocketGame.RequestUseChangeNickItem( m_strNewNickname , m_scpLobby.m_scpGlobal.m_nickChangeItemSeq);
		m_scpLobby.m_scpDlgCurtain.ShowTopCurtain(true);
	}
	
	private void DoWindow(int nWindowID)
	{
		// TITLE
		CGUI.DrawTexture(new Vector2((m_rcWindow.width - m_txtrTitle.width) / 2, 15), m_txtrTitle);
		
		// DETAIL
		Vector2 v2LeftUpPos = new Vector2(16, 66);
		
		GUI.Box(new Rect(v2LeftUpPos.x, v2LeftUpPos.y, 685, 156), string.Empty);
		
		CUtil.DrawTextBox(new Rect(v2LeftUpPos.x + 15, v2LeftUpPos.y + 7, 665, 79), CStringTable.GetString("ST_CHANGE_NAME_DESC"), TextAnchor.MiddleCenter);
		
		// 폰트 설정 시작
		CUtil.BeginFontScale();
		
		GUI.Label(CUtil.FontScaleRect(v2LeftUpPos.x + 20, v2LeftUpPos.y + 104, 140, 40), CStringTable.GetString("ST_USERNAME"), m_scpLobby.CustomStyle("ID Pass Label"));
		
		// 텍스트 박스
		m_strNewNickname = GUI.TextField(CUtil.FontScaleRect(v2LeftUpPos.x + 164, v2LeftUpPos.y + 91, 506, 50), m_strNewNickname, 10);
		
		bool temp = GUI.enabled;
		// Only an empty field disables Confirm; a one-character name still reaches ChangeName and
		// is rejected there.
		if (m_strNewNickname.Length == 0)
		{
			GUI.enabled = false;
		}
		
		if (CGlobal.Button(CUtil.FontScaleRect(246f, 237, 225f, 56), CStringTable.GetString("ST_CONFIRM")))
		{
			ChangeName();
		}
		
		GUI.enabled = temp;
		
		// 폰트 설정 종료
		CUtil.EndFontScale();
	}

	protected override void OnEnter()
	{
		m_strNewNickname = string.Empty;
		
		base.OnEnter();
	}
	
	public void OnChangeNickSuccess()
	{
		m_scpLobby.m_scpGlobal.m_strNickname = m_strNewNickname;
		
		// The stored account name follows the nickname only for normal-type logins.
		if (m_scpLobby.m_scpGlobal.LastLoginAccoutType == CPacket.eAccountType.eAT_NORMAL)
		{
			m_scpLobby.m_scpGlobal.m_strAccountName = m_strNewNickname;
		}
		
		m_scpLobby.m_scpGlobal.SaveAccount();
		
		if (m_scpLobby.m_scpGlobal.m_cMessageInfo != null)
		{	
			CUtil.SafeBlockCopy_WSTR(m_strNewNickname, m_scpLobby.m_scpGlobal.m_cMessageInfo.nick);
		}
		
		// Clears the item sequence number after a successful use.
		m_scpLobby.m_scpGlobal.m_nickChangeItemSeq = 0;
		
		Show(false);
		m_scpLobby.m_scpDlgCurtain.ShowTopCurtain(false);
		
		m_scpLobby.ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_ITEM_BUY_SUCCESS_NAME_CHANGE"));
	}
	
	public void OnChangeNickFail(uint error)
	{
		string str = string.Empty;
		
		// Codes 209-211 and 1 show the duplicate message, and 212, 213 and 2 show the bad-word
		// message; these keep the dialog open for another try. Any other code shows a common error
		// with the code appended and closes it.
		switch (error)
		{
		case 209 :
		case 210 :
		case 211 :
		case 1 :
			str = CStringTable.GetString("ST_CHECK_DUPLICATE");
			break;
		case 212 :
		case 213 :
		case 2 :
			str = CStringTable.GetString("ST_CREATE_ACCOUNT_BADWORD");
			break;
		default :
			CUtil.LogWarning("Unknown nick change error code : " + error);
			str = CStringTable.GetString("ST_COMMON_ERROR") + "\n(code : " + error + ")";
			Show(false);
			break;
		}
		m_scpLobby.ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, str);
		m_scpLobby.m_scpDlgCurtain.ShowTopCurtain(false);
	}
}
