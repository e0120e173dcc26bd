/*
 * Draws a two-window lobby page of player statistics. The left window holds four category tabs and
 * the right window a scrolling list of titled rows, whose values come from the base score data on
 * the global object. Enter resets state, builds the rows through SetList, then loads textures and
 * buttons; Exit releases them and clears the rows. SetList reads each row's title and format
 * string for the chosen category from an XML file, in the current language. SetGukView then fills
 * each row's Data by pairing it, by index, with the string arrays returned by one of four builder
 * methods. A row of three view buttons picks which of three records those builders read, except on
 * the hands tab, which reads totals and hides those buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Derives from CLobbyBasePage and overrides Enter, Exit and BringWindowToBack; m_nDepth, BeginGUI
/// and EndGUI used in OnGUI come from the base.
/// </summary>
public class CLobbyRecord : CLobbyBasePage
{
	/// <summary>
	/// Category tabs. Each value is the index into m_btnList and fixes the tab's y position (56 + i
	/// * 66 in LoadResource), and COUNT_eRC sizes that array. SetList's callees switch on it to
	/// pick the XML list name, the title sprite and the info builder, so a new member needs a case
	/// in each.
	/// </summary>
	private enum eRecordList
	{
		eRC_TOTAL,
		eRC_MATCH,
		eRC_ROUND,
		eRC_HANDS,
		COUNT_eRC
	}
	
	/// <summary>
	/// Values index m_btnGukView, match the selection index kept by m_btnGukGroup, and pick
	/// record[0], [1] or [2] in GetRecord, so their order must stay aligned with all three.
	/// </summary>
	private enum eGukView
	{
		eGV_QUATER,
		eGV_HALF,
		eGV_DONG1,
		
		COUNT_eGV
	}

	/// <summary>
	/// The integer values are passed to m_packRecord.Draw as sprite indices into the packed texture
	/// loaded from the language folder, so inserting or reordering members changes which image each
	/// one draws.
	/// </summary>
	private enum PACK_RECORD
	{
		RECORD_TITLE,
		RECORD_TITLE_HANDS,
		RECORD_TITLE_HANDS_NORMAL,
		RECORD_TITLE_HANDS_SELECTED,
		RECORD_TITLE_MATCH,
		RECORD_TITLE_MATCH_NORMAL,
		RECORD_TITLE_MATCH_SELECTED,
		RECORD_TITLE_ROUND,
		RECORD_TITLE_ROUND_NORMAL,
		RECORD_TITLE_ROUND_SELECTED,
		RECORD_TITLE_TOTAL,
		RECORD_TITLE_TOTAL_NORMAL,
		RECORD_TITLE_TOTAL_SELECTED,
	}
	
	/// <summary>
	/// One row of the detail list. ReadXmlTitles sets Title (with m_strSubTitle in front for
	/// subtitles) and Format, a composite format string using {0} and maybe {1}; SetGukView writes
	/// Data from Format. The default Format of a single space has no placeholders, so a row that
	/// never receives a data entry ends up with an empty Data.
	/// </summary>
	private class CRecordLine
	{
		private string m_strTitle;
		private string m_strData;
		private string m_strFormat = " ";
		
		public string Title
		{
			get{return m_strTitle;}
			set{m_strTitle = value;}
		}
		
		public string Format
		{
			get{return m_strFormat;}
			set{m_strFormat = value;}
		}
		
		public string Data
		{
			get{return m_strData;}
			set{m_strData = value;}
		}
	};
	
	/// <summary>
	/// Set in Awake from the CLobby on the same GameObject. Every read of the settings, skin,
	/// account type and score data goes through it, so it must be present before Enter runs.
	/// </summary>
	[HideInInspector]
	public CLobby m_scpLobby;

	/// <summary>
	/// Both window rects are set once in Start; the 5 and 6 passed to GUI.Window in OnGUI are these
	/// two windows.
	/// </summary>
	private Rect m_rcLeftWindow;
	private Rect m_rcRightWindow;

	/// <summary>
	/// Current category. SetList writes it, WindowList uses it to switch off the previously lit
	/// tab, and LoadResource lights the tab it names.
	/// </summary>
	private eRecordList m_eSelectList = eRecordList.eRC_TOTAL;	
	private eGukView m_eGukView = eGukView.eGV_QUATER;
	/// <summary>
	/// Rows for the current category, in XML order; row i is paired with the i-th array from the
	/// info builder. SetList and Exit empty it.
	/// </summary>
	private List<CRecordLine> m_cDetailLines = new List<CRecordLine>();
	/// <summary>
	/// Strings from the common section of the record XML, for the current language, keyed by their
	/// name attribute. ReadXmlTitles refills it and SetTotalInfo reads the rank, cold and yakuman
	/// name texts from it.
	/// </summary>
	private Dictionary<string, string> m_dicString = new Dictionary<string, string>();

	/// <summary>
	/// Key into m_dicString for the latest yakuman's name, set by SetList from YakumanXmlKey.
	/// SetTotalInfo appends the name only when the key is present.
	/// </summary>
	private string m_strYakuman;

	/// <summary>
	/// Half of CUtil.UiWideGab(). It is added to x positions and widths so the layout stretches,
	/// and it is computed in both Start and LoadResource.
	/// </summary>
	private float m_wideGap;

	/// <summary>
	/// Tab buttons, indexed by eRecordList. ReleaseResource nulls them and LoadResource recreates
	/// them, so they exist only between Enter and Exit.
	/// </summary>
	private CToggleButton[] m_btnList = new CToggleButton[(int)eRecordList.COUNT_eRC];
		
	private GUISkin m_skinScrollView;
	private Texture2D m_texLine;
	private Texture2D m_texListSelect;
	private Texture2D m_texLineOver;
	private Texture2D m_texTitleArrow;
	/// <summary>
	/// View buttons indexed by eGukView; the group holds the same three buttons and keeps the
	/// selected index that WindowDetail turns into a SetGukView call.
	/// </summary>
	private CToggleButton[] m_btnGukView = new CToggleButton[(int)eGukView.COUNT_eGV];
	private CToggleButtonGroup m_btnGukGroup = new CToggleButtonGroup();

	/// <summary>
	/// Starts with a zero rect; Start gives it the list area of the right window. Its
	/// m_ptScrollPosition is shared by Update, which feeds touches, and GUI.BeginScrollView in
	/// WindowDetail, and SetList puts it back at the top.
	/// </summary>
	private CScrollViewHelper m_scrollDetail = new CScrollViewHelper(new Rect(0, 0, 0, 0));
	
	/// <summary>
	/// ReadXmlTitles puts this marker in front of subtitle text, and WindowDetail tests for it with
	/// StartsWith to pick the dimmer style. A plain title whose text already begins with the same
	/// two characters is drawn as a subtitle too.
	/// </summary>
	private readonly string m_strSubTitle = "- ";
	
	/// <summary>
	/// The three row styles get their font, alignment and color in Enter: titles and subtitles are
	/// left-aligned in two greys, values right-aligned in an orange tone.
	/// </summary>
	private GUIStyle m_styLineTitle = new GUIStyle();
	private GUIStyle m_styLineSubTitle = new GUIStyle();
	private GUIStyle m_styLineDetail = new GUIStyle();

	/// <summary>
	/// Holds the localized title and tab images; LoadResource sets its texture and reads its layout
	/// XML, and ReleaseResource releases it.
	/// </summary>
	private CPackTexture m_packRecord = new CPackTexture();

	/// <summary>
	/// Runs before Enter. The scroll-view skin is created only here; LoadResource and
	/// ReleaseResource just swap its thumb texture, so the skin object outlives Exit.
	/// </summary>
	void Awake()
	{
		m_scpLobby = gameObject.GetComponent(typeof(CLobby)) as CLobby;
		m_skinScrollView = ScriptableObject.CreateInstance(typeof(GUISkin)) as GUISkin;
	}

	/// <summary>
	/// Every entry starts on the first view and the total tab. SetList runs before LoadResource, so
	/// by the time the buttons are built m_eSelectList already names the total tab and LoadResource
	/// lights it and selects m_eGukView in the group.
	/// </summary>
	public override void Enter()
	{
		m_eGukView = eGukView.eGV_QUATER;

		SetList(eRecordList.eRC_TOTAL);
		LoadResource();
		
		// The fonts come from the global skin, so that skin must already be loaded when the page
		// is entered.
		m_styLineTitle.font = m_scpLobby.m_scpGlobal.m_skin.font;
		m_styLineTitle.alignment = TextAnchor.UpperLeft;
		m_styLineTitle.normal.textColor = new Color32(204, 204, 204, 255);
			
		m_styLineSubTitle.font = m_scpLobby.m_scpGlobal.m_skin.font;
		m_styLineSubTitle.alignment = TextAnchor.UpperLeft;
		m_styLineSubTitle.normal.textColor = new Color32(160, 160, 160, 255);
		
		m_styLineDetail.font = m_scpLobby.m_scpGlobal.m_skin.font;
		m_styLineDetail.alignment = TextAnchor.UpperRight;
		m_styLineDetail.normal.textColor = new Color32(198, 141, 30, 255);
	}

	/// <summary>
	/// The left window is 264 wide at x 5 and the right window starts at 272, both shifted and
	/// widened by the gap, 470 tall at y 89. The scroll context rect starts at y 145, 56 below the
	/// right window's top (145 - 89), the same 56 used as the scroll view's y in WindowDetail, and
	/// its 411 height matches that view.
	/// </summary>
	void Start()
	{
		m_wideGap = CUtil.UiWideGab() / 2f;
		
		m_rcLeftWindow = new Rect(5.0f, 89.0f,  264.0f + m_wideGap, 470);
		m_rcRightWindow = new Rect(272.0f + m_wideGap, 89.0f, 684.0f + m_wideGap, 470);
		
		m_scrollDetail.SetContextRect(new Rect(272.0f + m_wideGap, 145.0f, 684.0f + m_wideGap, 411.0f));
	}

	/// <summary>
	/// Releases textures and buttons and drops all rows and strings, so a later Enter has to
	/// rebuild everything through SetList and LoadResource.
	/// </summary>
	public override void Exit()
	{
		ReleaseResource();
		m_cDetailLines.Clear();
		m_dicString.Clear();
	}

	/// <summary>
	/// Common textures load from a fixed folder, while the pack texture, its XML and the
	/// view-button images load from a folder named by the language string. Buttons are recreated
	/// each call because ReleaseResource sets them to null.
	/// </summary>
	void LoadResource()
	{
		CUtil.Log("CLobbyRecord::LoadResource() Call");
		
		// Only the thumb of the runtime skin is styled: a texture sliced with a 2 px border and
		// drawn 4 px wide.
		m_skinScrollView.verticalScrollbarThumb.normal.background = CResourceManager.Instance.Load("UiImage/common/UiLobby/list_scroll", "png") as Texture2D;
		m_skinScrollView.verticalScrollbarThumb.border = new RectOffset(2, 2, 2, 2);
		m_skinScrollView.verticalScrollbarThumb.overflow = new RectOffset(9, -9, -4, -4);
		m_skinScrollView.verticalScrollbarThumb.fixedWidth = 4.0f;
		
		string root = "UiImage/common/UiLobby/UiRecord/";
		string root2 = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/UiRecord/";
		
		m_texLine = CResourceManager.Instance.Load(root + "list_btn_line", "png") as Texture2D;
		m_texListSelect = CResourceManager.Instance.Load(root + "setup_title_over", "png") as Texture2D;
		m_texLineOver = CResourceManager.Instance.Load(root + "record_list_bg", "png") as Texture2D;
		m_texTitleArrow = CResourceManager.Instance.Load(root + "setup_title_arrow", "png") as Texture2D;
		
		// One style is shared by all four tab buttons; the 3 px border slices the line texture so
		// it stretches to the 260-plus-gap width.
		GUIStyle style = new GUIStyle();
		style.normal.background = m_texLine;
		style.border = new RectOffset(3, 3, 3, 3);

		m_wideGap = CUtil.UiWideGab() / 2f;
		
		// Tab i sits at y = 56 + i * 66, so the four 66-high tabs stack without gaps at 56, 122,
		// 188 and 254.
		for(int i = 0, num = m_btnList.Length; i < num; ++i)
		{
			m_btnList[i] = new CToggleButton();
			m_btnList[i].setStyle(style);
			m_btnList[i].setRect(new Rect(3.0f, 56 + (i * 66), 260.0f + m_wideGap, 66.0f));
		}
		
		// Lights the tab for the category SetList already chose; WindowList relies on exactly one
		// tab being on.
		m_btnList[(int)m_eSelectList].mOn = true;
		
		// The pack XML is read from the same language folder as its texture; the Load result is
		// cast to TextAsset and read at once, so the asset has to exist there.
		m_packRecord.mTexture = CResourceManager.Instance.Load(root2+"record", "png") as Texture2D;
		TextAsset textAssetPack = CResourceManager.Instance.Load(root2+"record_xml", "xml") as TextAsset;
		m_packRecord.readXml(textAssetPack.text);

		// Cleared before re-adding so the group holds only the three new buttons and not leftovers
		// from a previous entry.
		m_btnGukGroup.Clear();
		for(int i = 0; i < m_btnGukView.Length; ++i)
		{
			m_btnGukView[i] = new CToggleButton();
			m_btnGukView[i].setFilePath(root2);
			m_btnGukGroup.Add(m_btnGukView[i]);
		}

		// The three view buttons sit edge to edge: 254 + 143 = 397 and 397 + 139 = 536, each
		// shifted right by the gap.
		m_btnGukView[0].setRect(new Rect(254.0f + m_wideGap, 9.0f, 143.0f, 38.0f));
		m_btnGukView[1].setRect(new Rect(397.0f + m_wideGap, 9.0f, 139.0f, 38.0f));
		m_btnGukView[2].setRect(new Rect(536.0f + m_wideGap, 9.0f, 140.0f, 38.0f));

		// Each button gets four states from two images per button; the on states reuse the same
		// two images with their roles swapped.
		m_btnGukView[0].setStyle("record_btn_east_normal",CButton.eStyle.BS_NORMAL);
		m_btnGukView[0].setStyle("record_btn_east_over",CButton.eStyle.BS_TOUCH);
		m_btnGukView[0].setStyle("record_btn_east_over",CButton.eStyle.BS_NORMAL_ON);
		m_btnGukView[0].setStyle("record_btn_east_normal",CButton.eStyle.BS_TOUCH_ON);
		
		m_btnGukView[1].setStyle("record_btn_half_normal",CButton.eStyle.BS_NORMAL);
		m_btnGukView[1].setStyle("record_btn_half_over",CButton.eStyle.BS_TOUCH);
		m_btnGukView[1].setStyle("record_btn_half_over",CButton.eStyle.BS_NORMAL_ON);
		m_btnGukView[1].setStyle("record_btn_half_normal",CButton.eStyle.BS_TOUCH_ON);
		
		m_btnGukView[2].setStyle("record_btn_single_normal",CButton.eStyle.BS_NORMAL);
		m_btnGukView[2].setStyle("record_btn_single_over",CButton.eStyle.BS_TOUCH);
		m_btnGukView[2].setStyle("record_btn_single_over",CButton.eStyle.BS_NORMAL_ON);
		m_btnGukView[2].setStyle("record_btn_single_normal",CButton.eStyle.BS_TOUCH_ON);

		// Selects the button for the current view so the group's selected index matches m_eGukView
		// before the first draw.
		m_btnGukGroup.SetSelected((int)m_eGukView);
	}

	/// <summary>
	/// Drops references and releases the buttons and pack. The null checks let it run even when
	/// LoadResource has not run since the last release.
	/// </summary>
	void ReleaseResource()
	{
		CUtil.Log("CLobbyRecord::ReleaseResource() Call");
		
		m_skinScrollView.verticalScrollbarThumb.normal.background = null;
		m_texLine = null;
		m_texListSelect = null;
		m_texLineOver = null;
		m_texTitleArrow = null;
		
		for(int i = 0, num = m_btnList.Length; i < num; ++i)
		{
			if(m_btnList[i] != null) {
				m_btnList[i].release();
				m_btnList[i] = null;
			}
		}
		
		m_packRecord.release();

		for(int i = 0; i < m_btnGukView.Length; ++i) {
			if(m_btnGukView[i] != null) {
				m_btnGukView[i].release();
				m_btnGukView[i] = null;
			}
		}
		m_btnGukGroup.Clear();
	}

	/// <summary>
	/// Scroll input is processed only while the lobby allows page GUI, so touches don't move the
	/// list while the page is disabled.
	/// </summary>
	void Update()
	{
		if(m_scpLobby.IsPageGUIEnable()) {
			m_scrollDetail.Update(m_scrollDetail.m_ptScrollPosition, CInputManager.Touches);
		}
	}

	/// <summary>
	/// The ids 6 and 5 are the windows opened in OnGUI, the detail window and then the list window.
	/// </summary>
	public override void BringWindowToBack()
	{
		GUI.BringWindowToBack(6);
		GUI.BringWindowToBack(5);
	}

	/// <summary>
	/// Each GUI pass disables every control when the lobby reports page GUI off, applies the base
	/// depth and the global skin, then draws the list window (5) and the detail window (6) between
	/// BeginGUI and EndGUI.
	/// </summary>
	void OnGUI()
	{
		BeginGUI();
		GUI.enabled = m_scpLobby.IsPageGUIEnable();
		GUI.depth = m_nDepth;
		GUI.skin = m_scpLobby.m_scpGlobal.m_skin;
		
		GUI.Window(5, m_rcLeftWindow, WindowList, string.Empty, m_scpLobby.CustomStyle("StyleWindow"));
		GUI.Window(6, m_rcRightWindow, WindowDetail, string.Empty, m_scpLobby.CustomStyle("StyleWindow"));
		EndGUI();
	}
	
	/// <summary>
	/// Draws the tab title and arrow, handles tab clicks, then overlays each tab's highlight and
	/// label.
	/// </summary>
	void WindowList(int wndId)
	{
		m_packRecord.Draw((int)PACK_RECORD.RECORD_TITLE,new Vector2(15,13));
		GUI.DrawTexture(new Rect(229.0f + m_wideGap, 16.0f, 19.0f, 28.0f), m_texTitleArrow);
		
		for(int i = 0; i < (int)eRecordList.COUNT_eRC; ++i)
		{
			// OnGuiEx draws the button and reports a click. The mOn test ignores clicks on the tab
			// already lit, so SetList is not rerun and the scroll position is kept. Otherwise the
			// old tab is switched off before the new one so only one stays on.
			if(m_btnList[i].OnGuiEx() && !m_btnList[i].mOn)
			{
				m_btnList[(int)m_eSelectList].mOn = false;
				m_btnList[i].mOn = true;
				
				SetList((eRecordList)i);
			}
		}
		
		// A second pass draws after every button, so the highlight texture and label sprites sit
		// on top of the buttons.
		for(int i = 0; i < (int)eRecordList.COUNT_eRC; ++i)
		{
			Rect btnRect = m_btnList[i].getRect();
			
			if(m_btnList[i].mOn)
			{
				GUI.DrawTexture(new Rect(btnRect.x, btnRect.y, 258.0f + m_wideGap, 64.0f), m_texListSelect);
			}
			
			// Each case picks the NORMAL or SELECTED label sprite from the tab's on state, drawn
			// 15 right and 18 down from the tab's corner.
			switch((eRecordList)i)
			{
				case eRecordList.eRC_TOTAL:
					
					m_packRecord.Draw( (!m_btnList[i].mOn) ? (int)PACK_RECORD.RECORD_TITLE_TOTAL_NORMAL : (int)PACK_RECORD.RECORD_TITLE_TOTAL_SELECTED,
									(new Vector2(btnRect.x+15,btnRect.y+18)),
									true);
					break;
				case eRecordList.eRC_MATCH:
					m_packRecord.Draw( (!m_btnList[i].mOn) ? (int)PACK_RECORD.RECORD_TITLE_MATCH_NORMAL : (int)PACK_RECORD.RECORD_TITLE_MATCH_SELECTED,
								(new Vector2(btnRect.x+15,btnRect.y+18)),
								true);
					break;
				case eRecordList.eRC_ROUND:
					m_packRecord.Draw( (!m_btnList[i].mOn) ? (int)PACK_RECORD.RECORD_TITLE_ROUND_NORMAL : (int)PACK_RECORD.RECORD_TITLE_ROUND_SELECTED,
								(new Vector2(btnRect.x+15,btnRect.y+18)),
								true);
					break;
				case eRecordList.eRC_HANDS:
					m_packRecord.Draw( (!m_btnList[i].mOn) ? (int)PACK_RECORD.RECORD_TITLE_HANDS_NORMAL : (int)PACK_RECORD.RECORD_TITLE_HANDS_SELECTED,
									(new Vector2(btnRect.x+15,btnRect.y+18)),
									true);
					break;
			}
		}

		m_scpLobby.PackTexLocal.Draw(2, new Vector2(2,2));
	}
	
	/// <summary>
	/// Draws the category title, the view buttons, and the scrolling rows with their values.
	/// </summary>
	void WindowDetail(int wndId)
	{
		// Starts at the total title, which is also what the total case picks.
		int indxTitle = (int)PACK_RECORD.RECORD_TITLE_TOTAL;
		
		switch(m_eSelectList)
		{
			case eRecordList.eRC_TOTAL :
			{
				indxTitle = (int)PACK_RECORD.RECORD_TITLE_TOTAL;
				break;
			}
			case eRecordList.eRC_MATCH :
			{
				indxTitle = (int)PACK_RECORD.RECORD_TITLE_MATCH;
				break;
			}
			case eRecordList.eRC_ROUND :
			{
				indxTitle = (int)PACK_RECORD.RECORD_TITLE_ROUND;
				break;
			}
			case eRecordList.eRC_HANDS :
			{
				indxTitle = (int)PACK_RECORD.RECORD_TITLE_HANDS;
				break;
			}
		}

		m_packRecord.Draw(indxTitle,new Vector2(15,13));
		
		// The view buttons are neither drawn nor read on the hands tab, whose values come from
		// totals rather than a per-view record. When the group's OnGui returns true, its selected
		// index is cast to eGukView and the values are rebuilt.
		if(m_eSelectList != eRecordList.eRC_HANDS && m_btnGukGroup.OnGui())
		{
			SetGukView((eGukView)(m_btnGukGroup.GetSelected()));
		}

		// Device-login accounts stop here. SetList also leaves their row list empty, so they see
		// the title and view buttons but no rows.
		if(m_scpLobby.m_scpGlobal.LastLoginAccoutType == CPacket.eAccountType.eAT_DEVICE) {
			return;
		}

		// The global skin is swapped for the scroll-view skin so only the thin thumb style
		// applies, and it is put back at the end of the method.
		GUISkin tempSkin = GUI.skin;
		
		GUI.skin = m_skinScrollView;
		
		// BeginFontScale and EndFontScale bracket every rect passed through CUtil.FontScaleRect
		// inside the scroll view, so they have to stay paired around it.
		CUtil.BeginFontScale();
		// Content height is rows times 66 minus 2; 30 rows give 30 * 66 - 2 = 1978. The zero width
		// means the content never scrolls sideways.
		m_scrollDetail.m_ptScrollPosition = GUI.BeginScrollView(CUtil.FontScaleRect(0.0f, 56.0f, 684.0f + m_wideGap, 411.0f), 
		                                                        m_scrollDetail.m_ptScrollPosition, 
		                                                        CUtil.FontScaleRect(0.0f, 0.0f, 0.0f, m_cDetailLines.Count * 66 - 2));

		for(int i = 0; i < m_cDetailLines.Count; ++i)
		{
			
			// Each row is 66 high. The separator texture sits at the bottom of the row (posY + 66
			// minus the texture height) across 678 plus the gap.
			int posY = i * 66;
			
			GUI.DrawTexture(CUtil.FontScaleRect(3.0f, posY + 66 - m_texLine.height, 678.0f + m_wideGap, m_texLine.height),
				m_texLine);
			
			// Odd rows get a 64-high background band one pixel below the row's top, which stripes
			// the list.
			if(i % 2 == 1) {
				GUI.DrawTexture(CUtil.FontScaleRect(3.0f, posY + 1, 678.0f + m_wideGap, 64.0f), m_texLineOver);
			}
			
			string temp = m_cDetailLines[i].Title;
			
			// Rows built from subtitle entries carry the marker prefix and get the dimmer style;
			// the marker itself is drawn as part of the text.
			if(temp.StartsWith(m_strSubTitle)) {
				GUI.Label(CUtil.FontScaleRect(15.0f, posY + 20, 300.0f, 40.0f), temp, m_styLineSubTitle);
			} else {
				GUI.Label(CUtil.FontScaleRect(15.0f, posY + 20, 300.0f, 40.0f), temp, m_styLineTitle);
			}

			// The value label starts at 363 plus the gap and is 300 wide. With the right-aligned
			// detail style its text ends near x 663, close to the right edge of the row.
			GUI.Label(CUtil.FontScaleRect(363.0f + m_wideGap, posY + 20, 300.0f, 40.0f), m_cDetailLines[i].Data, m_styLineDetail);
		}
		
		GUI.EndScrollView();
		CUtil.EndFontScale();
		
		GUI.skin = tempSkin;
	}

	/// <summary>
	/// Always clears the rows and scroll position, even for device accounts, who therefore keep an
	/// empty list. Order matters: m_strYakuman must be set before SetGukView reaches SetTotalInfo,
	/// and ReadXmlTitles must fill the rows and the dictionary before SetGukView formats them.
	/// </summary>
	private void SetList(eRecordList list)
	{
		m_eSelectList = list;
		m_cDetailLines.Clear();
		m_scrollDetail.m_ptScrollPosition = Vector2.zero;
		
		if(m_scpLobby.m_scpGlobal.LastLoginAccoutType == CPacket.eAccountType.eAT_DEVICE) {
			return;
		}
		
		// The raw latest_yakuman_index is cast straight to the yaku enum; YakumanXmlKey maps
		// values it does not list to an empty key.
		CYaku.MJ_YAKU_TYPE temp = (CYaku.MJ_YAKU_TYPE)m_scpLobby.m_scpGlobal.m_sBaseScoreEx.latest_yakuman_index;
		m_strYakuman = YakumanXmlKey(temp);
		
		ReadXmlTitles();
		SetGukView(m_eGukView);
	}

	/// <summary>
	/// Recomputes only each row's Data and keeps the titles. Called by SetList and by WindowDetail
	/// when the view buttons change; the builder reads m_eGukView, so it is stored first.
	/// </summary>
	private void SetGukView(eGukView guk)
	{
		m_eGukView = guk;
		List<string[]> infoList = null;

		// Every builder is called with limmit true here, so each count marked for limiting passes
		// through its LIMIT member.
		switch(m_eSelectList)
		{
			case eRecordList.eRC_TOTAL :
				infoList = SetTotalInfo(true);
				break;
			case eRecordList.eRC_MATCH :
				infoList = SetMatchInfo(true);
				break;
			case eRecordList.eRC_ROUND :
				infoList = SetRoundInfo(true);
				break;
			case eRecordList.eRC_HANDS :
				infoList = SetHandInfo(true);
				break;
		}
		
		StringBuilder sbTemp = new StringBuilder();
		
		// sbTemp is reused and emptied for each row.
		for(int i = 0; i < m_cDetailLines.Count; ++i)
		{
			sbTemp.Remove(0, sbTemp.Length);
			
			// Row i takes infoList[i] only if that entry exists and the format has {0}. Otherwise
			// {1} is checked first, so a two-placeholder format gets two "NA" arguments and a
			// one-placeholder format gets one. A format with neither leaves Data empty.
			if(i < infoList.Count && m_cDetailLines[i].Format.Contains("{0}"))
			{
				for(int j = 0; j < infoList[i].Length; ++j)
				{
					// Only values containing a dot are trimmed, so whole counts like "100" keep
					// their zeros. "12.500" loses trailing zeros to "12.5", and "3.000" becomes
					// "3." and then "3".
					if(infoList[i][j].IndexOf('.') != -1)
					{
						while(infoList[i][j].EndsWith("0")) {
							infoList[i][j] = infoList[i][j].Remove(infoList[i][j].Length - 1);
						}
						
						if(infoList[i][j].EndsWith(".")) {
							infoList[i][j] = infoList[i][j].Remove(infoList[i][j].Length - 1);
						}
					}
				}
				// The string[] is passed as the params object[] argument, so element 0 fills {0}
				// and element 1 fills {1}. The highest placeholder in the format must be below the
				// array length, or AppendFormat throws a FormatException.
				sbTemp.AppendFormat(m_cDetailLines[i].Format, infoList[i]);
			}
			else if(m_cDetailLines[i].Format.Contains("{1}"))
			{
				sbTemp.AppendFormat(m_cDetailLines[i].Format, "NA", "NA");
			}
			else if(m_cDetailLines[i].Format.Contains("{0}"))
			{
				sbTemp.AppendFormat(m_cDetailLines[i].Format, "NA");
			}
			
			m_cDetailLines[i].Data = sbTemp.ToString();
		}
	}

	/// <summary>
	/// Loads the record string XML from a common folder, with no language in the path. Rows come
	/// from the list whose name matches the current category, and the dictionary comes from common
	/// sections. Both read only the attribute named by the language string.
	/// </summary>
	private void ReadXmlTitles()
	{
		string lang = m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr();
		
		// The dictionary is emptied here but m_cDetailLines is not; SetList clears the rows before
		// calling this.
		m_dicString.Clear();
		
		TextAsset textAsset = CResourceManager.Instance.Load("Xml/common/stringRecord", "xml") as TextAsset;
		
		MiniXml oXml = new MiniXml();
		oXml.LoadXml(textAsset.text);
		
		MiniXml.Node oNode = oXml.FirstChild;
		
		// Walks the root's siblings to the element named stringtable, and returns with nothing
		// loaded if none is found.
		while(0 != string.Compare(oNode.Name, "stringtable"))
		{
			oNode = oNode.NextSibling;
			
			if(oNode == null) {
				return;
			}
		}

		for(int i = 0; i < oNode.ChildNodes.Count; ++i)
		{
			MiniXml.Node node = oNode.ChildNodes[i];

			if(0 == string.Compare(node.Name, "list"))
			{	
				// bTest becomes true when this list's name attribute equals the name for the
				// current category.
				bool bTest = false;
				
				foreach(MiniXml.Attribute attr in node.Attributes)
				{
					if(0 == string.Compare(attr.Name, "name"))
					{
						string szTemp = string.Empty;
						
						switch(m_eSelectList)
						{
						case eRecordList.eRC_TOTAL :
							szTemp = "RECORD_TOTAL";
							break;
						case eRecordList.eRC_MATCH :
							szTemp = "RECORD_MATCH";
							break;
						case eRecordList.eRC_ROUND :
							szTemp = "RECORD_ROUND";
							break;
						case eRecordList.eRC_HANDS :
							szTemp = "RECORD_HANDS";
							break;
						}
						
						if(0 == string.Compare(attr.Value, szTemp))
							bTest = true;
					}
				}
				
				if(bTest)
				{
					CRecordLine temp = null;
					
					// Entries are read in document order, which becomes the row order that the
					// info builders' arrays must follow.
					foreach(MiniXml.Node tempNode in node.ChildNodes)
					{
						if(0 == string.Compare(tempNode.Name, "string"))
						{
							// findFlag is reset for each entry and set by its name attribute. The
							// language attribute is routed by the flag at the moment it is read,
							// so name must come before the language attribute in each entry.
							int findFlag = 2;
							
							foreach(MiniXml.Attribute attr in tempNode.Attributes)
							{
								string attrKeyName = attr.Name;
								
								if(0 == string.Compare(attrKeyName, "name"))
								{
									if(0 == string.Compare(attr.Value, "title"))
									{
										// Title and subtitle entries each start a new row. A data
										// entry makes no new row; it sets the Format of the most
										// recent title or subtitle in the same list, so it must
										// come after one.
										temp = new CRecordLine();
										findFlag = 0;
									}
									else if(0 == string.Compare(attr.Value, "subtitle"))
									{
										temp = new CRecordLine();
										findFlag = 1;
									}
									else if(0 == string.Compare(attr.Value, "data"))
									{
										findFlag = 2;
									}
								}
								else if(0 == string.Compare(attrKeyName, lang))
								{
									switch(findFlag)
									{
									case 0 :
										temp.Title = attr.Value;
										break;
									case 1 :
										temp.Title = m_strSubTitle + attr.Value;
										break;
									case 2 :
										temp.Format = attr.Value;
										break;
									}
								}
							}
							
							// Only title and subtitle entries add a row; data entries keep flag 2
							// and only change the row already added.
							if(findFlag != 2)
								m_cDetailLines.Add(temp);
						}
					}
				}
			}
			else if(0 == string.Compare(node.Name, "common"))
			{
				// Common entries give a name and the text for the current language. The name has
				// to come before the language attribute, and a name repeated for the same language
				// makes Dictionary.Add throw.
				foreach(MiniXml.Node tempNode in node.ChildNodes)
				{
					if(0 == string.Compare(tempNode.Name, "string"))
					{
						string strKey = string.Empty;
						
						foreach(MiniXml.Attribute attr in tempNode.Attributes)
						{
							string attrKeyName = attr.Name;
							
							if(0 == string.Compare(attrKeyName, "name")) {
								strKey = (string)(attr.Value.Clone());
							} else if(0 == string.Compare(attrKeyName, lang)) {
								m_dicString.Add(strKey, attr.Value);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Picks one of three records in the channel score by view: record[0], [1] or [2]. The default
	/// falls back to record[0], so the array must hold at least three entries.
	/// </summary>
	private CPlayerInfo.BaseScoreChannel._record GetRecord(eGukView mode)
	{
		CPlayerInfo.BaseScoreChannel._record[] record = m_scpLobby.m_scpGlobal.m_sBaseScoreEx.baseScoreCh.record;
		
		switch(mode)
		{
			case eGukView.eGV_QUATER:
			default:
				return record[0];
			case eGukView.eGV_HALF:
				return record[1];
			case eGukView.eGV_DONG1:
				return record[2];
		}
	}
	
	/// <summary>
	/// Builds the values for the total tab. Most come from the record for the current view; the
	/// yakuman count and disconnect figures sum across all records, and the recent ranks, latest
	/// yakuman and reset counts come from the base score itself. Each Add is one row in XML order,
	/// and empty arrays keep rows that have no value aligned.
	/// </summary>
	private List<string[]> SetTotalInfo(bool limmit)
	{
		CPlayerInfo.BaseScoreEx sBaseScore = m_scpLobby.m_scpGlobal.m_sBaseScoreEx;
		CPlayerInfo.BaseScoreChannel._record sCurRecord = GetRecord(m_eGukView);
		CPlayerInfo.BaseScoreChannel._record[] allRecord = sBaseScore.baseScoreCh.record;
		
		int RANK_A=0, RANK_B=1, RANK_C=2, RANK_D=3;
		int TOTAL=0, VICTORY=1, TWO=2, LOSE=3;
		
		// Sums rank_count down its first index for each second index. rank_count[0..3, 1] add into
		// TRankCount[1], for example.
		int[] TRankCount = new int[4] {0, 0, 0, 0};
		
		for(int i = 0; i < 4; ++i)
		{
			for(int j = 0; j < 4; ++j) {
				TRankCount[j] += sCurRecord.rank_count[i,j];
			}
		}
		
		List<string[]> rtList = new List<string[]>();
		
		int 	_nTemp;
		long	_lTemp;
		float   _fTemp;
		string  _szTemp = string.Empty;
		
		_nTemp = sCurRecord.total_game_count;					rtList.Add(new string[] {"" + _nTemp});
		
		// Weighted average of the four column sums with weights 1 to 4 over games played. Sums 3,
		// 2, 1 and 4 over 10 games give (3 + 4 + 3 + 16) / 10 = 2.6, shown as "2.600" and trimmed
		// to "2.6"; zero games give 0.
		_fTemp = AVE_CALCF((TRankCount[TOTAL] * 1 + TRankCount[VICTORY] * 2 + TRankCount[TWO] * 3 + TRankCount[LOSE] * 4), sCurRecord.total_game_count);
		rtList.Add(new string[] {""+(_fTemp).ToString("F3")});

		 // Each column sum is followed by its four per-row counts, five rows per column, and each
		 // value goes through LIMIT._5 when limiting.
		 _nTemp = TRankCount[TOTAL];						if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.rank_count[RANK_A, TOTAL];			if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.rank_count[RANK_B, TOTAL];			if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.rank_count[RANK_C, TOTAL];			if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.rank_count[RANK_D, TOTAL];			if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});

		 _nTemp = TRankCount[VICTORY];						if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.rank_count[RANK_A, VICTORY];		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.rank_count[RANK_B, VICTORY];		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.rank_count[RANK_C, VICTORY];		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.rank_count[RANK_D, VICTORY];		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});

		 _nTemp = TRankCount[TWO];							if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.rank_count[RANK_A, TWO];			if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.rank_count[RANK_B, TWO];			if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.rank_count[RANK_C, TWO];			if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.rank_count[RANK_D, TWO];			if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});

		 _nTemp = TRankCount[LOSE];							if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.rank_count[RANK_A, LOSE];			if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.rank_count[RANK_B, LOSE];			if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.rank_count[RANK_C, LOSE];			if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.rank_count[RANK_D, LOSE];			if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});

		// Point totals are scaled by 100. The lost total is limited first and then negated, so it
		// shows as a negative number.
		_lTemp = POINT_CALC(sCurRecord.total_game_got_point);    if (limmit)	_lTemp =  LIMIT._10(_lTemp);	rtList.Add(new string[] {"" + _lTemp});
		_lTemp = POINT_CALC(sCurRecord.total_game_lost_point);   if (limmit)	_lTemp =  LIMIT._10(_lTemp);	_lTemp *= -1;			rtList.Add(new string[] {"" + _lTemp});
		_nTemp = sCurRecord.highest_game_point;					 if (limmit)	_nTemp =   LIMIT._6(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		// Average points per game, also scaled by 100 inside AVE_POINT_CALC; 0 games give 0.
		_lTemp = AVE_POINT_CALC(sCurRecord.total_game_point, sCurRecord.total_game_count);	if (limmit) _lTemp = LIMIT._6(_lTemp);	rtList.Add(new string[] {"" + _lTemp});
		
		_nTemp = sCurRecord.highest_consecutive_win_count;		rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.highest_consecutive_4nd_count;		rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.highest_consecutive_cold_count;		rtList.Add(new string[] {"" + _nTemp});

		// Reads the recent ranks from last to first. Values 1 to 4 become "-" plus the digit plus
		// the rank text, 5 becomes "-" plus the cold text, and any other value is skipped. Missing
		// dictionary texts are just left out.
		for(int i = sBaseScore.total_latest_rank.Length - 1; i >= 0; --i)
		{
			byte idx = sBaseScore.total_latest_rank[i];
			
			if(idx > 0 && idx < 5) {
				_szTemp += "-";
				_szTemp += idx;

				if(m_dicString.ContainsKey("STRING_RANK"))
					_szTemp += m_dicString["STRING_RANK"];
			} else if(idx == 5) {
				_szTemp += "-";

				if(m_dicString.ContainsKey("STRING_COLD"))
					_szTemp += m_dicString["STRING_COLD"];
			}
		}
		
		// Drops the leading dash, so an array {2, 5, 1} yields the digit 1 with its rank text, a
		// dash, the cold text, a dash, then 2 with its rank text.
		if(_szTemp.StartsWith("-"))
			_szTemp = _szTemp.Remove(0, 1);

		rtList.Add(new string[] {"" + _szTemp});
		
		// The yakuman count adds total_won_yakuman_count from every record, so it ignores the view
		// buttons.
		int _n = 0;
		foreach(var idx in allRecord) { _n += idx.total_won_yakuman_count; } 
		rtList.Add(new string[] {"" + _n});
		
		// A non-zero level means a known yakuman type. Its date is read as seconds after the Unix
		// epoch and shown as year/month/day, with the localized name in brackets when m_dicString
		// has that key. Any other type gives an empty value.
		if(mj_yakuman_level((CYaku.MJ_YAKU_TYPE)sBaseScore.latest_yakuman_index) != 0)
		{
			System.DateTime unixTime = new System.DateTime(1970, 1, 1).AddSeconds(sBaseScore.latest_yakuman_date);
			_szTemp = unixTime.Year + "/" + unixTime.Month + "/" + unixTime.Day;
			
			if(m_dicString.ContainsKey(m_strYakuman))
				_szTemp += ("[" + m_dicString[m_strYakuman] + "]");
		}
		else
		{
			_szTemp = string.Empty;
		}

		rtList.Add(new string[] {"" + _szTemp});
		
		_n = sCurRecord.total_cold_won_count;		if (limmit)	_n =   LIMIT._5(_n);	rtList.Add(new string[] {"" + _n});
		_n = sCurRecord.total_cold_lost_count;		if (limmit)	_n =   LIMIT._5(_n);	rtList.Add(new string[] {"" + _n});
		 _lTemp = sCurRecord.total_gp_gain_amount;		if (limmit)	_lTemp =  LIMIT._10(_lTemp);	rtList.Add(new string[] {"" + _lTemp});
		// Empty entry so the next values keep lining up with their rows.
		rtList.Add(new string[] {string.Empty});			
		_n = sCurRecord.total_gp_gain_history_all;				rtList.Add(new string[] {"" + _n});
		_n = sCurRecord.total_gp_gain_history_half;				rtList.Add(new string[] {"" + _n});
		_n = sCurRecord.total_gp_gain_history_none;				rtList.Add(new string[] {"" + _n});

		// Average wait per game scaled by 0.001; a total of 45000 over 10 games gives 4.5, shown
		// as "4.5" after trimming.
		_fTemp = AVE_CALCF(sCurRecord.total_wait_time, sCurRecord.total_game_count) * 0.001f;
		rtList.Add(new string[] {"" + (_fTemp).ToString("F3")});
	 										
		_n = sCurRecord.total_splay_count_rival;				if (limmit)	_n =   LIMIT._5(_n);	rtList.Add(new string[] {"" + _n});
		_n = sCurRecord.total_splay_count_level;				if (limmit)	_n =   LIMIT._5(_n);	rtList.Add(new string[] {"" + _n});
		_n = sCurRecord.total_splay_count_playstyle;			if (limmit)	_n =   LIMIT._5(_n);	rtList.Add(new string[] {"" + _n});
		_n = sCurRecord.total_splay_count_playstyle_upmost;		if (limmit)	_n =   LIMIT._5(_n);	rtList.Add(new string[] {"" + _n});
		_n = sCurRecord.total_splay_count_moo;					if (limmit)	_n =   LIMIT._5(_n);	rtList.Add(new string[] {"" + _n});
		_n = sCurRecord.total_splay_count_winning_streak;		if (limmit)	_n =   LIMIT._5(_n);	rtList.Add(new string[] {"" + _n});
		_n = sCurRecord.total_splay_count_looser;				if (limmit)	_n =   LIMIT._5(_n);	rtList.Add(new string[] {"" + _n});
		_n = sCurRecord.total_splay_count_rank1;				if (limmit)	_n =   LIMIT._5(_n);	rtList.Add(new string[] {"" + _n});
		_n = sCurRecord.total_splay_count_country;				if (limmit)	_n =   LIMIT._5(_n);	rtList.Add(new string[] {"" + _n});
		_n = sCurRecord.total_splay_count_breakaway;			if (limmit)	_n =   LIMIT._5(_n);	rtList.Add(new string[] {"" + _n});
		_n = sCurRecord.total_splay_count_vip;					if (limmit)	_n =   LIMIT._5(_n);	rtList.Add(new string[] {"" + _n});

		// Disconnect count and rate both use all records: the count summed over them, divided by
		// the games summed over them, as a percent. 2 of 50 gives 4.000, trimmed to "4". This
		// row's array holds the count first and then the rate.
		_n = 0;
		
		foreach(var a in allRecord) {
			_n += a.disconnected_count;
		}
		
		int _nTotal = 0;
		
		foreach(var a in allRecord) {
			_nTotal += a.total_game_count;
		}
		
		_fTemp = RATE_CALC(_n, _nTotal);
		
		if (limmit)	_n =   LIMIT._5(_n);	rtList.Add(new string[] {"" + _n, "" + (_fTemp).ToString("F3")});
		
		// The same disconnect total across all records, each multiplied by 100, as a one-value
		// row.
		_n = 0;
		
		foreach(var a in allRecord) {
			_n += a.disconnected_count * 100;
		}

		if (limmit)	_n =   LIMIT._5(_n);	rtList.Add(new string[] {"" + _n});
		
		// The two reset counts come from the base score, not the view record, and are shown
		// without limiting.
		_n = sBaseScore.reset_abnormalLogoutCount;				rtList.Add(new string[] {"" + _n});
		_n = sBaseScore.reset_baseScoreCount;					rtList.Add(new string[] {"" + _n});

		return rtList;
	}
	
	/// <summary>
	/// Builds the match tab from the current view's record. Most rows are [rate, count], with the
	/// rate a percent from RATE_CALC. The rate is computed before the count is limited, so it
	/// reflects the unlimited count.
	/// </summary>
	private List<string[]> SetMatchInfo(bool limmit)
	{
		CPlayerInfo.BaseScoreChannel._record sCurRecord = GetRecord(m_eGukView);
		List<string[]> rtList = new List<string[]>();
		
		int	  _nTemp;
		long  _lTemp;
		float _fTemp;

		_nTemp = sCurRecord.total_riich_count;							_fTemp = RATE_CALC(_nTemp, sCurRecord.total_guk_count);		
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});
			
		// Riichi wins are the tsumo and ron wins added together. The next two rows split them, so
		// their rates add up to 100 when there is at least one win.
		_nTemp = sCurRecord.total_riich_tsumo_won_count + sCurRecord.total_riich_ron_won_count;
													_fTemp = RATE_CALC(_nTemp, sCurRecord.total_riich_count);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});
		
		_nTemp = sCurRecord.total_riich_tsumo_won_count;				_fTemp = RATE_CALC(_nTemp, sCurRecord.total_riich_tsumo_won_count + sCurRecord.total_riich_ron_won_count);	
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});
		
		_nTemp = sCurRecord.total_riich_ron_won_count;					_fTemp = RATE_CALC(_nTemp, sCurRecord.total_riich_tsumo_won_count + sCurRecord.total_riich_ron_won_count);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});
		
		_nTemp = sCurRecord.total_riich_ippatsu_count;					_fTemp = RATE_CALC(_nTemp, sCurRecord.total_riich_count);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});
		
		_nTemp = sCurRecord.total_riich_ron_lost_count;					_fTemp = RATE_CALC(_nTemp, sCurRecord.total_riich_count);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});

		_nTemp = sCurRecord.total_open_count;							_fTemp = RATE_CALC(_nTemp, sCurRecord.total_guk_count);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});
		
		// The declare-over-chance pair uses the long overload of RATE_CALC and is limited with
		// LIMIT._6.
		_lTemp = sCurRecord.total_meld_declare_count;					_fTemp = RATE_CALC(_lTemp, sCurRecord.total_meld_chance_count);
		if (limmit)	_lTemp =   LIMIT._6(_lTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _lTemp});
		
		// The five meld breakdown counts are one-value rows and are not limited.
		_nTemp = sCurRecord.total_meld_declare_chi_count;		rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.total_meld_declare_pon_count;		rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.total_meld_declare_kan_close_count;	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.total_meld_declare_kan_count;		rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.total_meld_declare_kan_late_count;	rtList.Add(new string[] {"" + _nTemp});
		
		_nTemp = sCurRecord.total_open_ron_lost_count;					_fTemp = RATE_CALC(_nTemp, sCurRecord.total_open_count);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});		
		
		_nTemp = sCurRecord.total_close_won_count;						_fTemp = RATE_CALC(_nTemp, sCurRecord.total_close_count);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});
		
		_nTemp = sCurRecord.total_close_ron_lost_count;					_fTemp = RATE_CALC(_nTemp, sCurRecord.total_close_count);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});
		    
		_nTemp = sCurRecord.total_ron_lost_count;						_fTemp = RATE_CALC(_nTemp, sCurRecord.total_guk_count);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});
		    
		// The average ron loss uses the scaled AVE_POINT_CALC: 250 over 2 losses gives 12500.
		_nTemp = sCurRecord.highest_ron_lost_point;						if (limmit)	_nTemp =   LIMIT._6(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_lTemp = AVE_POINT_CALC(sCurRecord.total_ron_lost_point, sCurRecord.total_ron_lost_count);
																		if (limmit)	_lTemp =   LIMIT._6(_lTemp);	rtList.Add(new string[] {"" + _lTemp});
		
		_nTemp = sCurRecord.total_ron_lost_ippatsu_count;				_fTemp = RATE_CALC(_nTemp, sCurRecord.total_ron_lost_count);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});
		
		_nTemp = sCurRecord.total_pao_daisanen_tsumo_count;				if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.total_pao_daisanen_ron_count;				if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.total_pao_daisahi_tsumo_count;				if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.total_pao_daisahi_ron_count;				if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		
		_nTemp = sCurRecord.total_ryuukyoku_count;						_fTemp = RATE_CALC(_nTemp, sCurRecord.total_guk_count);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});
		
		_nTemp = sCurRecord.total_tenpai_count;							_fTemp = RATE_CALC(_nTemp, sCurRecord.total_ryuukyoku_count);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});
		
		_nTemp = sCurRecord.total_notend_ryuukyoku_count;				_fTemp = RATE_CALC(_nTemp, sCurRecord.total_guk_count);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});
		
		_lTemp = POINT_CALC(sCurRecord.total_ryuguk_got_point);		if (limmit)	_lTemp =  LIMIT._10(_lTemp);	rtList.Add(new string[] {"" + _lTemp});
		_lTemp = POINT_CALC(sCurRecord.total_ryuguk_lost_point);	if (limmit)	_lTemp =  LIMIT._10(_lTemp);	_lTemp *= -1;			rtList.Add(new string[] {"" + _lTemp});

	    // Average decision time scaled by 0.1: 500 over 20 decisions gives 25 * 0.1 = 2.5. It is
	    // computed inline so zero decisions give 0.
	    _fTemp = (sCurRecord.total_decision_count == 0) ? 0 : ((float)sCurRecord.total_decision_time / sCurRecord.total_decision_count) * 0.1f;
		rtList.Add(new string[] {"" + (_fTemp).ToString("F3")});
	    
		// total_use_janggo_count is limited before the next row reads it from _nTemp.
		_nTemp = sCurRecord.total_use_janggo_count;											if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		
		// Rounds per use: total_guk_count divided by the count left in _nTemp after the limit
		// step, or 0 when it is 0.
		_fTemp = AVE_CALCF(sCurRecord.total_guk_count, _nTemp);			rtList.Add(new string[] {"" + (_fTemp).ToString("F3")});
		 
		// The uradora rate is taken over riichi wins, the same sum used for the riichi win rows
		// above.
		_nTemp = sCurRecord.total_uradora_count;						_fTemp = RATE_CALC(_nTemp, sCurRecord.total_riich_tsumo_won_count + sCurRecord.total_riich_ron_won_count);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});

		return rtList;
	}
	
	/// <summary>
	/// Builds the round tab from the current view's record. _nTotal is tsumo wins plus ron wins and
	/// serves as the base for most rates and averages here; zero wins give 0 for all of them.
	/// </summary>
	private List<string[]> SetRoundInfo(bool limmit)
	{
		CPlayerInfo.BaseScoreChannel._record sCurRecord = GetRecord(m_eGukView);
		List<string[]> rtList = new List<string[]>();

		int	  _nTemp;
		long  _lTemp;
		float _fTemp;
	    
		int _nTotal = sCurRecord.total_tsumo_won_count + sCurRecord.total_ron_won_count;
		
		// The first row's rate compares wins with rounds played, while the two rows after it split
		// those wins into tsumo and ron.
		_nTemp = _nTotal;				_fTemp = RATE_CALC(_nTemp, sCurRecord.total_guk_count);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});
		
		_nTemp = sCurRecord.total_tsumo_won_count;		_fTemp = RATE_CALC(_nTemp, _nTotal);	
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});
		
		_nTemp = sCurRecord.total_ron_won_count;		_fTemp = RATE_CALC(_nTemp, _nTotal);	
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});

		_nTemp = sCurRecord.highest_consecutive_agari_count;			if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		
		_nTemp = sCurRecord.total_repeat_count;							_fTemp = RATE_CALC(_nTemp, _nTotal);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});
		
		// Highest and average pairs for pan, yaku and dora: the highest goes through LIMIT._2, and
		// the average is a float over wins, such as 7 over 4 wins giving "1.75".
		_nTemp = sCurRecord.highest_pan_count;							if (limmit)	_nTemp =   LIMIT._2(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_fTemp = AVE_CALCF(sCurRecord.total_pan_count, _nTotal);		rtList.Add(new string[] {"" + (_fTemp).ToString("F3")});
		_nTemp = sCurRecord.highest_yaku_count;							if (limmit)	_nTemp =   LIMIT._2(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_fTemp = AVE_CALCF(sCurRecord.total_allyaku_count, _nTotal);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3")});
		_nTemp = sCurRecord.highest_dora_count;							if (limmit)	_nTemp =   LIMIT._2(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_fTemp = AVE_CALCF(sCurRecord.total_dora_count, _nTotal);		rtList.Add(new string[] {"" + (_fTemp).ToString("F3")});
		
		// The red dora rate is taken over all dora counted, not over wins.
		_nTemp = sCurRecord.total_dora_red_count;						_fTemp = RATE_CALC(_nTemp, sCurRecord.total_dora_count);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + (_fTemp).ToString("F3"), "" + _nTemp});

		_nTemp = sCurRecord.highest_won_point;							if (limmit)	_nTemp =   LIMIT._6(_nTemp);	rtList.Add(new string[] {"" + _nTemp});

		// Empty entries in this method keep the following values on their XML rows.
		rtList.Add(new string[] {string.Empty});
		
		_nTemp = sCurRecord.highest_won_point_riichi;					if (limmit)	_nTemp =   LIMIT._6(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.highest_won_point_open;						if (limmit)	_nTemp =   LIMIT._6(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sCurRecord.highest_won_point_close;					if (limmit)	_nTemp =   LIMIT._6(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		
		// Average won points per win, scaled by 100.
		_lTemp = AVE_POINT_CALC(sCurRecord.total_won_point, _nTotal);	rtList.Add(new string[] {"" + _lTemp});
		
		rtList.Add(new string[] {string.Empty});
		
		// The three averages use their own win counts as the base and are scaled by 100. A total
		// of 80 over 2 wins gives 4000.
		_nTemp = AVE_POINT_CALC(sCurRecord.total_won_point_riichi, sCurRecord.total_won_point_riichi_count);
		rtList.Add(new string[] {"" + _nTemp});
		_nTemp = AVE_POINT_CALC(sCurRecord.total_won_point_open, sCurRecord.total_won_point_open_count);
		rtList.Add(new string[] {"" + _nTemp});
		_nTemp = AVE_POINT_CALC(sCurRecord.total_won_point_close, sCurRecord.total_won_point_close_count);
		rtList.Add(new string[] {"" + _nTemp});
		
		rtList.Add(new string[] {string.Empty});
		
		// These six rows put the count first and the rate second, the reverse of the rows above,
		// so their format strings must use {0} for the count.
		_nTemp = sCurRecord.total_won_agari_count;						_fTemp = RATE_CALC(_nTemp, _nTotal);	
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp, "" + (_fTemp).ToString("F3")});
		_nTemp = sCurRecord.total_won_mankan_count;						_fTemp = RATE_CALC(_nTemp, _nTotal);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp, "" + (_fTemp).ToString("F3")});
		_nTemp = sCurRecord.total_won_haneman_count;					_fTemp = RATE_CALC(_nTemp, _nTotal);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp, "" + (_fTemp).ToString("F3")});
		_nTemp = sCurRecord.total_won_baiman_count;						_fTemp = RATE_CALC(_nTemp, _nTotal);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp, "" + (_fTemp).ToString("F3")});
		_nTemp = sCurRecord.total_won_3baiman_count;					_fTemp = RATE_CALC(_nTemp, _nTotal);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp, "" + (_fTemp).ToString("F3")});
		_nTemp = sCurRecord.total_won_yakuman_count;					_fTemp = RATE_CALC(_nTemp, _nTotal);
		if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp, "" + (_fTemp).ToString("F3")});

		return rtList;
	}
	
	/// <summary>
	/// Builds the hands tab from the base score's yaku totals, not from a view record, which is why
	/// the view buttons are hidden for it. The first entry is empty, and every Add lines up with
	/// one XML row.
	/// </summary>
	private List<string[]> SetHandInfo(bool limmit)
	{
		CPlayerInfo.BaseScoreEx sBaseScore = m_scpLobby.m_scpGlobal.m_sBaseScoreEx;
		List<string[]> rtList = new List<string[]>();
		
		int _nTemp = 0;
		
		rtList.Add(new string[] {""});
		
		_nTemp = sBaseScore.total_yaku_count[2];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[7];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[5];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[4];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[6];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		// Some rows add several yaku counters together before limiting.
		_nTemp = sBaseScore.total_yaku_count[15] + sBaseScore.total_yaku_count[16] + sBaseScore.total_yaku_count[17] + sBaseScore.total_yaku_count[18];
																								if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[11] + sBaseScore.total_yaku_count[12] + sBaseScore.total_yaku_count[13] + sBaseScore.total_yaku_count[14];
																								if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[8] + sBaseScore.total_yaku_count[9] + sBaseScore.total_yaku_count[10];
																								if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[19];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[20];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[21];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[22];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[23];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		
		rtList.Add(new string[] {string.Empty});
		
		// From here on the indices are not in ascending order; index 38 comes after 51 further
		// down. The order follows the rows, not the counter indices.
		_nTemp = sBaseScore.total_yaku_count[3];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[24];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[25];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[26];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[27];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[28];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[29];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[30];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[31];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[32];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[33];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		
		rtList.Add(new string[] {string.Empty});
		
		_nTemp = sBaseScore.total_yaku_count[34];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[35];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[36];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		
		rtList.Add(new string[] {string.Empty});
		
		_nTemp = sBaseScore.total_yaku_count[39];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		
		rtList.Add(new string[] {string.Empty});
		
		_nTemp = sBaseScore.total_yaku_count[37];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		
		rtList.Add(new string[] {string.Empty});
		
		_nTemp = sBaseScore.total_yaku_count[40];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[41];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[42];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[43];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[44];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[45];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[46];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[47];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[48];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[49];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[50];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[51];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[38];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		
		rtList.Add(new string[] {string.Empty});
		
		_nTemp = sBaseScore.total_yaku_count[52];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[53];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[54];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});
		_nTemp = sBaseScore.total_yaku_count[55];												if (limmit)	_nTemp =   LIMIT._5(_nTemp);	rtList.Add(new string[] {"" + _nTemp});

		return rtList;
	}
	
	/// <summary>
	/// Percent of x over y, or 0 when y is 0: 3 of 12 gives 25.
	/// </summary>
	private float RATE_CALC(int x, int y)					{ return (y == 0) ? 0.0f : (x / (float)y) * 100.0f; }
	private float RATE_CALC(long x, long y)					{ return (y == 0) ? 0.0f : (x / (float)y) * 100.0f; }
	/// <summary>
	/// Integer average with truncation: 7 / 2 gives 3, and 0 when y is 0.
	/// </summary>
	private int	 AVE_CALC(int x, int y)						{ return (y == 0) ? 0 : x / y; }
	/// <summary>
	/// Float average, 0 when y is 0: 7 / 2 gives 3.5.
	/// </summary>
	private float AVE_CALCF(int x, int y)					{ return (y == 0) ? 0.0f : x / (float)y; }
	private float AVE_CALCF(long x, int y)					{ return (y == 0) ? 0.0f : x / (float)y; }
	/// <summary>
	/// Multiplies by 100 before the integer division, so 250 over 3 gives 25000 / 3 = 8333 rather
	/// than 8300.
	/// </summary>
	private int	 AVE_POINT_CALC(int x, int y)				{ return (y == 0) ? 0 : x * 100 / y; }
	private long AVE_POINT_CALC(long x, long y)				{ return (y == 0) ? 0 : x * 100 / y; }
	/// <summary>
	/// Scales a stored point total by 100.
	/// </summary>
	private int	 POINT_CALC(int x)							{ return x * 100; }
	private long POINT_CALC(long x)							{ return x * 100; }
	/// <summary>
	/// Returns the larger of the two values.
	/// </summary>
	private int	 HIGHEST_COMP_SET(int x, int y)				{ if (x < y) x = y; return x;}
	
	/// <summary>
	/// Gives each listed yakuman type a fixed level and every other type 0. In this class the
	/// result is only tested against 0 in SetTotalInfo.
	/// </summary>
	private int mj_yakuman_level(CYaku.MJ_YAKU_TYPE _type)
	{
		int _rtLevel = 0;
		switch(_type) 
		{
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_TENHOU:		_rtLevel = 90;				break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIHOU:		_rtLevel = 90;				break;
			
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUANKOU_X2:		_rtLevel = 79;			break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU_X2:	_rtLevel = 78;			break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO_X2:	_rtLevel = 77;			break;

			case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISHARIN:		_rtLevel = 76;			break;
			
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISUUSHI:		_rtLevel = 69;			break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU:	_rtLevel = 68; 			break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO:	_rtLevel = 67;			break;
			
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUANKOU:		_rtLevel = 59;			break;
			
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_RYUUIISOU:		_rtLevel = 50;			break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHINROUTOU:		_rtLevel = 50;			break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISANGEN:		_rtLevel = 50;			break;
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_SHOUSUUSHI:		_rtLevel = 50;			break;
			
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_TSUIISOU:		_rtLevel = 40;			break;
			
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUKANTSU:		_rtLevel = 30;			break;
			
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_RENHOU:			_rtLevel = 20;			break;
			
			default:										_rtLevel = 0;			break;
		}
		return _rtLevel;	
	}
	
	/// <summary>
	/// Maps each listed yakuman type to its key in m_dicString and any other type to string.Empty,
	/// so SetTotalInfo only adds a name when the XML defines one for that key.
	/// </summary>
	private string YakumanXmlKey(CYaku.MJ_YAKU_TYPE _type)
	{
		switch(_type) 
		{
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO:		return "CHUURENPOOTOO";
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_RYUUIISOU:		return "RYUUIISOU";
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUANKOU:		return "SUUANKOU";
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUKANTSU:		return "SUUKANTSU";
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHINROUTOU:		return "CHINROUTOU";
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU:	return "KOKUSHIMUSOU";
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISANGEN:		return "DAISANGEN";
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_SHOUSUUSHI:		return "SHOUSUUSHI";
			
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_TSUIISOU:		return "TSUIISOU";
			
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISHARIN:		return "DAISHARIN";
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_TENHOU:			return "TENHOU";
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIHOU:			return "CHIHOU";
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_RENHOU:			return "RENHOU";
			
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISUUSHI:		return "DAISUUSHI";
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU_X2:	return "KOKUSHIMUSOU_X2";
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUANKOU_X2:		return "SUUANKOU_X2";
			case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO_X2:	return "CHUURENPOOTOO_X2";
			
			default:											return string.Empty;
		}
	}
	
}
