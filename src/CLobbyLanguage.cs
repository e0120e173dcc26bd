/*
 * Lets the player pick a language. Three invisible buttons lie over three drawn language labels; a
 * tap records the row index as the selection and moves the lobby's button effect to that row. The
 * OK button applies the choice and returns to the main page. Enter loads the textures and disables
 * the common menu, and Exit hides the effect, re-enables the menu and stores LanguageInit as 1 in
 * PlayerPrefs.
 */
using UnityEngine;


public class CLobbyLanguage : CLobbyBasePage
{
	[HideInInspector]
	public CLobby  m_scpLobby;
	/// <summary>
	/// Hit areas for the three rows, shifted right by half the wide-screen gap; a row's index is
	/// cast straight to the language type.
	/// </summary>
	private Rect[]				LANGUAGE_BUTTON_POS = new Rect[3];
	private Texture[]			m_texLanguageButton = new Texture[3];
	private GUIStyle			m_okButtonStyle = new GUIStyle();
	private GUIStyle			m_nullButtonStyle = new GUIStyle();

	private GlobalDefines.MJ_LANGUAGE_TYPE m_select;

	void		Awake()
	{
		m_scpLobby  = gameObject.GetComponent(typeof(CLobby)) as CLobby;
	}
	
	// Use this for initialization
	void		Start()
	{
		LANGUAGE_BUTTON_POS[0] = new Rect(311 + CUtil.UiWideGab() / 2, 183, 340, 61);
		LANGUAGE_BUTTON_POS[1] = new Rect(311 + CUtil.UiWideGab() / 2, 286, 340, 61);
		LANGUAGE_BUTTON_POS[2] = new Rect(311 + CUtil.UiWideGab() / 2, 387, 340, 61);

		// m_select still holds its default value here, so the effect starts on whichever row that
		// value indexes.
		ButtonPush(LANGUAGE_BUTTON_POS[(int)m_select]);
	}
	
	public override void Enter()
	{
		LoadResource();
		m_scpLobby.m_scpLobbyCommonMenu.enabled = false;

	}
	
	public override void Exit()
	{
		ReleaseResource();
		m_scpLobby.m_buttonEffect.Visible(false);
		m_scpLobby.m_scpLobbyCommonMenu.enabled = true;
		PlayerPrefs.SetInt("LanguageInit", 1);
	}
	
	private void LoadResource()
	{
        CUtil.Log("CLobbyLanguage::LoadResource() Call");
		string rootPath = "UiImage/common/UiLobby/UiLanguage/";

		// Slots follow the drawn row order (0 top, 2 bottom), not the load order.
		m_texLanguageButton[2] = CResourceManager.Instance.Load(rootPath + "language_menu_english", "png") as Texture;
		m_texLanguageButton[0] = CResourceManager.Instance.Load(rootPath + "language_menu_japanese", "png") as Texture;
		m_texLanguageButton[1] = CResourceManager.Instance.Load(rootPath + "language_menu_korean", "png") as Texture;

		m_okButtonStyle.normal.background = CResourceManager.Instance.Load(rootPath + "language_btn_ok_over", "png") as Texture2D;
		m_okButtonStyle.active.background = CResourceManager.Instance.Load(rootPath + "language_btn_ok_normal", "png") as Texture2D;
		
	}

	private void ReleaseResource()
	{
        CUtil.Log("CLobbyLanguage::ReleaseResource() Call");
	}

	private void ButtonPush(Rect rt)
	{
		// Centres the effect vertically on the row; for the top row this is 183 + 61 / 2 = 213.5.
		m_scpLobby.m_buttonEffect.Show(rt.y + (rt.height / 2));
	}
	private void OnGUI()
	{
		BeginGUI();
		GUI.enabled = m_scpLobby.IsPageGUIEnable();
		GUI.depth = m_nDepth;
		GUI.skin = m_scpLobby.m_scpGlobal.m_skin;
		GUI.color = m_scpLobby.GetFadeGuiColor();
		GUI.DrawTexture(new Rect((CUtil.UiWidth() - 161) / 2, 183, 161, 61), m_texLanguageButton[0]);
		GUI.DrawTexture(new Rect((CUtil.UiWidth() - 155) / 2, 287, 155, 58), m_texLanguageButton[1]);
		GUI.DrawTexture(new Rect((CUtil.UiWidth() - 283) / 2, 392, 283, 50), m_texLanguageButton[2]);
		for (int i = 0; i < LANGUAGE_BUTTON_POS.Length; i++)
		{
			// m_nullButtonStyle is an empty style, so only the click area exists and the visible
			// label is the texture drawn above it.
			if (CGlobal.Button(LANGUAGE_BUTTON_POS[i], string.Empty, m_nullButtonStyle))
			{
				m_select = (GlobalDefines.MJ_LANGUAGE_TYPE)i;
				ButtonPush(LANGUAGE_BUTTON_POS[i]);
			}
		}
		
		if (CGlobal.Button(new Rect((CUtil.UiWidth() - 166) / 2, 517, 166, 56), string.Empty, m_okButtonStyle))
		{
			// The selection takes effect only here; tapping rows alone changes nothing outside
			// this page.
			m_scpLobby.m_scpGlobal.ChangeLanguage(m_select);
			m_scpLobby.SetActiveLobbyPage(CLobby.eLobbyPage.eLP_MAIN);
		}
		
		EndGUI();
	}

    public override void BringWindowToBack()
    {
    }

}
