/*
 * Shows the service terms and the privacy policy in two scrolling panes, each with an agree
 * toggle, and runs a stored callback only after both are checked and confirmed. CheckTerms opens
 * the dialog under the Korean language setting and otherwise runs the callback at once. Start
 * reads the localized texts and measures their heights, Update scrolls both panes from touches,
 * and OnEnter clears the toggles and scroll positions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CDlgTerms : CDialog
{
	const int MARGIN = 16;

	public delegate void DelegateAgree();

	Rect m_rcWnd = new Rect(0, 0, 717, 510);
	Rect m_rcBox = new Rect(MARGIN, MARGIN, 685, 383);
	Rect m_rcNormalBox = new Rect(31, 31, 655, 130);
	Rect m_rcPersonalBox = new Rect(31, 214, 655, 130);

	Rect m_rcNormal, m_rcPersonal;

	Rect m_rcAgreeNormal = new Rect(31, 168, 300, 34);
	Rect m_rcAgreePersonal = new Rect(31, 351, 300, 34);

	Rect m_rcAgreeNormalLabel = new Rect(31 + 41, 167, 200, 35);
	Rect m_rcAgreePersonalLabel = new Rect(31 + 41, 350, 200, 35);

	/// <summary>
	/// These are the scroll content sizes: the viewport width, and the label height measured for
	/// each text in Start.
	/// </summary>
	Vector2 m_sizeNormal, m_sizePersonal;

	Rect m_rcOk = new Rect(126, 416, 225, 56);
	Rect m_rcCancel = new Rect(366, 416, 225, 56);

	bool m_agreeNormal;
	bool m_agreePersonal;
	DelegateAgree m_callbackAgree;

	CScrollViewHelper m_scrollNormalTerms = new CScrollViewHelper(new Rect());
	CScrollViewHelper m_scrollPersonalTerms = new CScrollViewHelper(new Rect());

	Dictionary<string, string> m_dicString = new Dictionary<string, string>();

	public CDlgTerms()
	{
	}

	public void CheckTerms(DelegateAgree agree)
	{
		m_callbackAgree = agree;

		if (m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageType() == GlobalDefines.MJ_LANGUAGE_TYPE.MJLT_KOREA)
		{
			m_scpLobby.ShowDialog(true, CDialog.eDLG_ID.eDID_TERMS, "");
		}
		else
		{
			// No dialog is needed here; the callback runs now and is cleared so a later confirm
			// cannot run it again.
			m_callbackAgree();
			m_callbackAgree = null;
		}
	}

	void Awake()
	{
		Init();

		m_eDlgID = CDialog.eDLG_ID.eDID_TERMS;
	}

	void Start()
	{
		m_rcWnd.x = (CUtil.UiWidth() - m_rcWnd.width) / 2f;
		m_rcWnd.y = (CUtil.UiHeigth() - m_rcWnd.height) / 2f;

		// 텍스트 박스 영역 안쪽 맞춰줌
		int MARGIN = 2;
		// The normal viewport starts 3 pixels below its box and is 5 shorter (125 high), while the
		// personal one starts 2 below and is 4 shorter (126 high).
		m_rcNormal = CUtil.FontScaleRect(m_rcNormalBox.x, m_rcNormalBox.y + 1 + MARGIN, m_rcNormalBox.width, m_rcNormalBox.height - 1 - MARGIN * 2);
		m_rcPersonal = CUtil.FontScaleRect(m_rcPersonalBox.x, m_rcPersonalBox.y + MARGIN, m_rcPersonalBox.width, m_rcPersonalBox.height - MARGIN * 2);

		// 스크롤 영역 설정
		m_scrollNormalTerms.SetContextRect(new Rect(m_rcNormalBox.x + m_rcWnd.x, m_rcNormalBox.y + m_rcWnd.y, m_rcNormalBox.width, m_rcNormalBox.height));
		// The helper rects add the window position to the box rects: with a UI width of 1280 the
		// window x is (1280 - 717) / 2 = 281.5, and the normal helper starts at 312.5.
		m_scrollPersonalTerms.SetContextRect(new Rect(m_rcPersonalBox.x + m_rcWnd.x, m_rcPersonalBox.y + m_rcWnd.y, m_rcPersonalBox.width, m_rcPersonalBox.height));

		// This must run before the measuring below, which looks up ST_TERMS_NORMAL and
		// ST_TERMS_PERSONAL.
		ReadXmlTerms();

		m_sizeNormal = new Vector2(m_rcNormal.width, 0);
		m_sizePersonal = new Vector2(m_rcPersonal.width, 0);
		m_sizeNormal.y = m_scpLobby.m_scpGlobal.m_skin.label.CalcHeight(new GUIContent(m_dicString["ST_TERMS_NORMAL"]), m_sizeNormal.x);
		m_sizePersonal.y = m_scpLobby.m_scpGlobal.m_skin.label.CalcHeight(new GUIContent(m_dicString["ST_TERMS_PERSONAL"]), m_sizePersonal.x);
	}

	protected override void OnEnter()
	{
		base.OnEnter();

		m_agreeNormal = false;
		m_agreePersonal = false;

		m_scrollNormalTerms.m_ptScrollPosition = Vector2.zero;
		m_scrollPersonalTerms.m_ptScrollPosition = Vector2.zero;
	}

	void Update()
	{
		// DoWindow ignores BeginScrollView's result, so the helpers' touch handling here is what
		// moves the text.
		m_scrollNormalTerms.Update(m_scrollNormalTerms.m_ptScrollPosition, CInputManager.Touches);
		m_scrollPersonalTerms.Update(m_scrollPersonalTerms.m_ptScrollPosition, CInputManager.Touches);
	}

	void OnGUI()
	{
		BeginGUI();

		GUI.depth = m_nDepth;
		GUI.skin = m_scpLobby.m_scpGlobal.m_skin;
		
		GUI.Window((int)m_eDlgID, m_rcWnd, DoWindow, "");

		EndGUI();
	}

	private void DoWindow(int nWindowID)
	{
		GUI.Box(m_rcBox, "");

		// 서비스 이용약관
		GUI.Box(m_rcNormalBox, "", m_scpLobby.CustomStyle("WindowIn"));
		CUtil.BeginFontScale();
		GUI.BeginScrollView(m_rcNormal, m_scrollNormalTerms.m_ptScrollPosition, new Rect(0, 0, 0, m_sizeNormal.y));
		GUI.Label(new Rect(0, 0, m_sizeNormal.x, m_sizeNormal.y), m_dicString["ST_TERMS_NORMAL"], m_scpLobby.CustomStyle("TermLabel"));
		GUI.EndScrollView();
		CUtil.EndFontScale();
		m_agreeNormal = GUI.Toggle(m_rcAgreeNormal, m_agreeNormal, "");

		// 개인정보 보호정책
		GUI.Box(m_rcPersonalBox, "", m_scpLobby.CustomStyle("WindowIn"));
		CUtil.BeginFontScale();
		GUI.BeginScrollView(m_rcPersonal, m_scrollPersonalTerms.m_ptScrollPosition, new Rect(0, 0, 0, m_sizePersonal.y));
		GUI.Label(new Rect(0, 0, m_sizePersonal.x, m_sizePersonal.y), m_dicString["ST_TERMS_PERSONAL"], m_scpLobby.CustomStyle("TermLabel"));
		GUI.EndScrollView();
		CUtil.EndFontScale();
		m_agreePersonal = GUI.Toggle(m_rcAgreePersonal, m_agreePersonal, "");

		// 버튼
		CUtil.BeginFontScale();

		GUI.Label(CUtil.FontScaleRect(m_rcAgreeNormalLabel), CStringTable.GetString("ST_TERMS_AGREE"));
		GUI.Label(CUtil.FontScaleRect(m_rcAgreePersonalLabel), CStringTable.GetString("ST_TERMS_AGREE"));

		// Confirm is enabled only when both toggles are on, and GUI.enabled is restored afterwards
		// so Cancel stays clickable.
		bool bEnableBackup = GUI.enabled;
		GUI.enabled = m_agreeNormal && m_agreePersonal;
		if (GUI.Button(CUtil.FontScaleRect(m_rcOk), CStringTable.GetString("ST_CONFIRM")))
		{
			Show(false);
			// The callback is cleared after one call, so it runs once per CheckTerms; Cancel
			// clears it without calling it.
			if (m_callbackAgree != null)
			{
				m_callbackAgree();
				m_callbackAgree = null;
			}
		}
		GUI.enabled = bEnableBackup;

		if (GUI.Button(CUtil.FontScaleRect(m_rcCancel), CStringTable.GetString("ST_CANCEL")))
		{
			Show(false);
			m_callbackAgree = null;
		}

		CUtil.EndFontScale();
	}

	private void ReadXmlTerms()
	{
		string str = m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr();

		m_dicString.Clear();
		TextAsset temp = CResourceManager.Instance.Load("Xml/common/stringTerms", "xml") as TextAsset;
		MiniXml xml = new MiniXml();
		xml.LoadXml(temp.text);
		MiniXml.Node node_String = xml.FirstChild;
		// Scans the top-level siblings for stringtable, leaving the dictionary empty if there is
		// none.
		while (string.Compare(node_String.Name, "stringtable") != 0)
		{
			node_String = node_String.NextSibling;
			if (node_String == null) return;
		}
		for (int i = 0; i < node_String.ChildNodes.Count; ++i)
		{
			MiniXml.Node child = node_String.ChildNodes[i];
			if (string.Compare(child.Name, "string") == 0)
			{
				string name = string.Empty;

				foreach (MiniXml.Attribute attr in child.Attributes)
				{
					string attrName = attr.Name;
					// Attributes are read in order: name sets the key, and the attribute named
					// after the language adds the text under it, so name must come first. A
					// repeated name throws from Dictionary.Add.
					if (string.Compare(attrName, "name") == 0) name = (string)attr.Value.Clone();
					else if (string.Compare(attrName, str) == 0) m_dicString.Add(name, attr.Value);
				}
			}
		}
	}
}
