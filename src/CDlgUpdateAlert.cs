/*
 * Shows a full-width update notice dialog. Start loads shared panel textures and a description
 * image in the current language, and OnGUI draws one window whose contents come from LoginWindow.
 * Two buttons sit at the bottom of the panel: one opens the store page and then hides the dialog,
 * the other only hides it.
 */
using UnityEngine;

public class CDlgUpdateAlert : CDialog
{
	/// <summary>
	/// Starts 79 px down and is 480 px high; Start replaces the width with the current UI width so
	/// the window spans the screen.
	/// </summary>
	private Rect m_rcWindow = new Rect(0, 79, 960, 480);

	private float		m_wideGap;
	private Texture2D	m_texIcon;
	private Texture2D	m_texDesc;
	private Texture2D	m_texLine;
	private Texture2D	m_texBox;
	private Texture2D	m_texBg;
	private Texture2D	m_texBgBorder;

	// Use this for initialization
	void Awake()
	{
		Init();
		m_eDlgID = eDLG_ID.eDID_UPDATE_ALERT;

		
	}

	private void Start()
	{
		// Half the extra width of a wide screen, added to the icon's fixed x so the icon stays
		// centred.
		m_wideGap = CUtil.UiWideGab() / 2;
		m_rcWindow.width = CUtil.UiWidth();
		string rootStr = "UiImage/common/UiLobby/Dialog/";
		m_texLine = CResourceManager.Instance.Load(rootStr + "login_box_line", "png") as Texture2D;
		m_texBox = CResourceManager.Instance.Load(rootStr + "login_box_bg", "png") as Texture2D;

		string rootStr2 = "UiImage/common/UiLobby/UiMyInfo/";
		m_texBg = CResourceManager.Instance.Load(rootStr2 + "myinfo_bg", "png") as Texture2D;
		m_texBgBorder = CResourceManager.Instance.Load(rootStr2 + "myinfo_border", "png") as Texture2D;

		m_texIcon = CResourceManager.Instance.Load(rootStr + "update_icon", "png") as Texture2D;
		LoadLocalizeResource();
	}

	private void LoadLocalizeResource()
	{
		// The language folder name comes from the settings, so the description image matches the
		// current language.
		string rootStr = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/Dialog/";
		m_texDesc = CResourceManager.Instance.Load(rootStr + "update_text", "png") as Texture2D;

	}
	
	private void OnGUI()
	{
		BeginGUI();
		GUI.depth = m_nDepth;
		GUI.skin = m_scpLobby.m_scpGlobal.m_skin;
		GUI.Window((int)m_eDlgID, m_rcWindow, new GUI.WindowFunction(LoginWindow), string.Empty, m_scpLobby.m_scpGlobal.m_skin.FindStyle("EmptyWindow"));
		EndGUI();
	}

	private void LoginWindow(int nWindowID)
	{
		// Each strip is drawn twice, once from the left edge to the middle and once from the right
		// edge back to the middle with a negative width, which mirrors the texture about the
		// centre. Rows: borders at 0 and 479, background 1 to 478, lines at 27 and 381, box 28 to
		// 380.
		var hWid = CUtil.UiWidth() / 2;
		GUI.DrawTexture(new Rect(0, 0, hWid, 1), m_texBgBorder);
		GUI.DrawTexture(new Rect(hWid+hWid, 0, -hWid, 1), m_texBgBorder);

		GUI.DrawTexture(new Rect(0, 1, hWid, 478), m_texBg);
		GUI.DrawTexture(new Rect(hWid+hWid, 1, -hWid, 478), m_texBg);

		GUI.DrawTexture(new Rect(0, 479, hWid, 1), m_texBgBorder);
		GUI.DrawTexture(new Rect(hWid+hWid, 479, -hWid, 1), m_texBgBorder);

		GUI.DrawTexture(new Rect(0, 27, hWid, 1), m_texLine);
		GUI.DrawTexture(new Rect(hWid+hWid, 27, -hWid, 1), m_texLine);

		GUI.DrawTexture(new Rect(0, 28, hWid, 353), m_texBox);
		GUI.DrawTexture(new Rect(hWid+hWid, 28, -hWid, 353), m_texBox);

		GUI.DrawTexture(new Rect(0, 381, hWid, 1), m_texLine);
		GUI.DrawTexture(new Rect(hWid+hWid, 381, -hWid, 1), m_texLine);

		CGUI.DrawTexture(new Vector2(405 + m_wideGap, 64), m_texIcon);
		CGUI.DrawTexture(new Vector2((CUtil.UiWidth() - m_texDesc.width ) / 2, 262), m_texDesc);

		// Button rects sit 7 px either side of the centre before FontScaleRect adjusts them; with
		// a UI width of 1136, hWid is 568, so Update starts at 336 and OK at 575.
		CUtil.BeginFontScale();
		if (GUI.Button(CUtil.FontScaleRect(hWid - 225 - 7, 399,  225, 56), CStringTable.GetString("ST_UPDATE")))
		{
			CUtil.GoStoreAppPage();
			Show(false);
		}

		if (CGlobal.Button(CUtil.FontScaleRect(hWid + 7, 399,  225, 56), CStringTable.GetString("ST_OK")))
		{
			Show(false);

		}
		CUtil.EndFontScale();

	}

}
