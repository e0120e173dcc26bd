/*
 * Picks a nickname and an optional email for an account tied to a social login. The creation
 * request's account string is the plug-in's SNS account, prefixed by "#" when m_facebookType is
 * set and by "@" otherwise. OnEnter loads the saved account, clears the inputs and enables the
 * dialog. The window has a single confirm button, which stays disabled until a name is typed and
 * any entered email passes VerifyEmail. After sending, the top curtain is raised, but the dialog
 * does not hide itself.
 */
using UnityEngine;
using static CPacket;

public class CDlgCreateAccountSNS : CDialog
{
    void Awake()
    {
        Init();

        m_eDlgID = eDLG_ID.eDID_CREATE_ACCOUNT_SNS;
    }
    void Start()
    {
        LoadLocalizeResource();
        m_rcWindow.x = (CUtil.UiWidth() - m_rcWindow.width) / 2.0f;
        m_rcWindow.y = (CUtil.UiHeigth() - m_rcWindow.height) / 2.0f;
    }
	void LoadLocalizeResource()
	{
		string strUiPath = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/Dialog/";
		m_texTitle = CResourceManager.Instance.Load(strUiPath + "username_title", "png") as Texture2D;
	}

    override protected void OnEnter()
    {
        base.OnEnter();

        //값 초기화.
        m_scpLobby.m_scpGlobal.LoadAccount();
        m_strID = string.Empty;
        m_strEmail = string.Empty;
        SetEnable(true);//on.
    }

    void OnGUI()
    {
        BeginGUI();

        GUI.depth = m_nDepth;
        GUI.skin = m_scpLobby.m_scpGlobal.m_skin;
        GUI.Window((int)m_eDlgID, m_rcWindow, Window, string.Empty);

        EndGUI();
    }

    void Window(int nWindowID)
    {
        /////////////////////////////////////////////////////////////////////////타이틀
        CGUI.DrawTexture(new Vector2((m_rcWindow.width - m_texTitle.width) / 2, 15), m_texTitle);
        
        Vector2 vecbox = new Vector2(16, 66);  
        /////////////////////////////////////////////////////////////////////////배경
        GUI.Box(new Rect(vecbox.x, vecbox.y, 580, 341), string.Empty);
        /////////////////////////////////////////////////////////////////////////본문
        CUtil.DrawTextBox(new Rect(vecbox.x + 144, vecbox.y + 81, 421, 100), CStringTable.GetString("ST_USERNAME_INFO"), TextAnchor.UpperLeft, null);
		CUtil.DrawTextBox(new Rect(vecbox.x + 144, vecbox.y + 256, 421, 75), CStringTable.GetString("ST_EMAIL_INFO"), TextAnchor.UpperLeft, null);
        /////////////////////////////////////////////////////////////////////////항목제목
        CUtil.BeginFontScale();
        GUI.Label(CUtil.FontScaleRect(vecbox.x + 20, vecbox.y + 33, 110, 25), CStringTable.GetString("ST_USERNAME"), m_scpLobby.CustomStyle("ID Pass Label"));
		GUI.Label(CUtil.FontScaleRect(vecbox.x + 20, vecbox.y + 208, 110, 25), CStringTable.GetString("ST_EMAIL"), m_scpLobby.CustomStyle("ID Pass Label"));
        //////////////////////////////////////////////////////////////////////입력칸
        m_strID = GUI.TextField(CUtil.FontScaleRect(vecbox.x + 144, vecbox.y + 16, 421, 50), m_strID, 10);
		m_strEmail = GUI.TextField(CUtil.FontScaleRect(vecbox.x + 144, vecbox.y + 190, 421, 50), m_strEmail, 40);

        bool bTemp = GUI.enabled;
		// An empty email is accepted; only a non-empty one must pass CUtil.VerifyEmail. For
		// example, "" leaves the button enabled, but an entry that fails verification disables it.
		if (m_strID == string.Empty || (!string.IsNullOrEmpty(m_strEmail) && !CUtil.VerifyEmail(m_strEmail)))
            GUI.enabled = false;
        //////////////////////////////////////////////////////////////////////버튼
		if (CGlobal.Button(CUtil.FontScaleRect((m_rcWindow.width - 156) / 2, 412, 156, 46), CStringTable.GetString("ST_CONFIRM")))
        {
            CreateSnsAccount();
        }
        GUI.enabled = bTemp;
        CUtil.EndFontScale();
    }

    void CreateSnsAccount()
    {
        // The text field caps the name at 10 characters and the button needs a non-empty name, so
        // this in effect rejects only single-character names.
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
		
		// m_facebookType is public and read only at send time, so a caller must set it before
		// confirm is pressed. OnEnter does not reset it.
		string accountPrefix = (m_facebookType) ? "#" : "@";

        MsgCreateSnsAccountRequest request = new MsgCreateSnsAccountRequest();
		// The account type and the prefix both follow the same flag, so they always agree.
		request.accountType = (ushort)(m_facebookType ? CPacket.eAccountType.eAT_FACEBOOK : CPacket.eAccountType.eAT_TWITTER);
		CUtil.SafeBlockCopy_WSTR(accountPrefix+PlugInManager.GetSNSAccount(), request.account);
        CUtil.SafeBlockCopy_WSTR(m_strID, request.nickname);
		// The email may be empty and is copied as is.
		CUtil.SafeBlockCopy_WSTR(m_strEmail, request.emailAddress);
		
        m_scpLobby.m_scpGlobal.m_scpSocketMessage.SendPacket(request, request.h_psize);

        m_scpLobby.m_scpDlgCurtain.ShowTopCurtain(true);
    }


    Rect m_rcWindow = new Rect(0, 0, 612, 482);

    string m_strID = string.Empty;
    string m_strEmail = string.Empty;

	public bool m_facebookType = false;

    Texture2D m_texTitle;
}
