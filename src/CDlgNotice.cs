/*
 * Shows modal notices one at a time, newest first, each with an OK button, an optional Cancel
 * button and optional callbacks. Each showing overload pushes a Msg and calls UpdateWindow.
 * UpdateWindow lays out the window from the top message and copies its callbacks into the dialog,
 * and DoWindow draws that message each GUI pass. OnExit pops the top entry and lays out the next
 * one, and DoWindow hides the dialog once the stack is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class CDlgNotice : CDialog
{
	public delegate void DelegateOK();
	public delegate void DelegateCancel();

	private CButton m_btnFacebook = new CButton();
	private CButton m_btnTwitter = new CButton();

	/// <summary>
	/// One queued notice. Only Show(string, int) sets the title fields, and the two Post flags
	/// record which share buttons have already reported the event for it.
	/// </summary>
	private class Msg
	{
		public string m_strMsg;

		public bool m_bShowCancel;
		public string m_okString;
		public string m_cancelString;
		public DelegateOK m_callbackOK;
		public DelegateCancel m_callbackCancel;

		public bool m_bTitle;
		public int m_TitleNum;
		public bool m_PostTitleFaceBook;
		public bool m_PostTitleTwitter;

		public Msg(string str, bool bShowCancel, string okString, string cancelString, DelegateOK okCallback, DelegateCancel cancelCallback)
		{
			m_strMsg = str;

			m_bShowCancel = bShowCancel;
			m_okString = okString;
			m_cancelString = cancelString;
			m_callbackOK = okCallback;
			m_callbackCancel = cancelCallback;
		}
	}

	private Stack<Msg> m_Msgs = new Stack<Msg>();

	private Rect m_rcWindow;
	private Rect m_rcBox;
	private Rect m_rcOkBtn;
	private Rect m_rcCancelBtn;

	private DelegateOK m_callbackOK;
	private DelegateCancel m_callbackCancel;

	private const int LINE_HEIGHT = 35;
	private const int LABEL_WIDTH = 685;
	private Texture m_titleTex;

	public CDlgNotice()
	{
	}

	void Awake()
	{
		Init();

		m_eDlgID = CDialog.eDLG_ID.eDID_NOTICE;

		string path = "UiImage/common/UiGame/System/";
		m_btnFacebook.setRect(new Rect(107, 141, 79, 75));
		m_btnFacebook.setFilePath(path);
		m_btnFacebook.setStyle("btn_facebook_normal", CButton.eStyle.BS_NORMAL);
		m_btnFacebook.setStyle("btn_facebook_pressed", CButton.eStyle.BS_TOUCH);

		m_btnTwitter.setRect(new Rect(205, 141, 79, 75));
		m_btnTwitter.setFilePath(path);
		m_btnTwitter.setStyle("btn_twitter_normal", CButton.eStyle.BS_NORMAL);
		m_btnTwitter.setStyle("btn_twitter_pressed", CButton.eStyle.BS_TOUCH);
	}

	void OnGUI()
	{
		BeginGUI();

		GUI.depth = m_nDepth;
		GUI.skin = m_scpLobby.m_scpGlobal.m_skin;

		m_rcWindow = GUI.Window((int)m_eDlgID, m_rcWindow, DoWindow, "");

		EndGUI();
	}

	private void DoWindow(int nWindowID)
	{
		if (m_Msgs.Count == 0)
		{
			Show(false);
			return;
		}
		Msg msg = m_Msgs.Peek();

		GUI.Box(m_rcBox, "");
		Rect labelRect = m_rcBox;
		if (msg.m_bTitle)
		{
			// A title notice squeezes the text into one 35-pixel line at y 88, below the title
			// image centred at y 54.
			labelRect.y = 88;
			labelRect.height = LINE_HEIGHT;
		}
		CUtil.DrawTextBox(labelRect, msg.m_strMsg, TextAnchor.MiddleCenter, null);

		CUtil.BeginFontScale();
		if (CGlobal.Button(m_rcOkBtn, msg.m_okString))
		{
			// The callback is read before Show(false) so the one called belongs to the notice just
			// dismissed, even if UpdateWindow moves on to the next stacked message and overwrites
			// the field.
			DelegateOK Fp = m_callbackOK;
			Show(false);
			if (Fp != null) Fp();
		}
		if (msg.m_bShowCancel)
		{
			if (CGlobal.Button(m_rcCancelBtn, msg.m_cancelString))
			{
				DelegateCancel Fp = m_callbackCancel;
				Show(false);
				if (Fp != null) Fp();
			}
		}
		CUtil.EndFontScale();

		// The OK or Cancel handling above may have popped or replaced this message in the same
		// pass, so the title art and share buttons are drawn only while it is still on top.
		if (msg.m_bTitle && m_Msgs.Count > 0 && m_Msgs.Peek() == msg)
		{
			CGUI.DrawTexture(new Vector2((m_rcWindow.width - m_titleTex.width) / 2.0f, 54 - m_titleTex.height / 2), m_titleTex);
			if (m_btnFacebook.OnGui())
			{
				PostTitleSNS(true);
			}
			if (m_btnTwitter.OnGui())
			{
				PostTitleSNS(false);
			}
		}
	}

	/// <summary>
	/// Measures the localized text for a key in DialogLabelUpper. If it is wider than 685 divided
	/// by the font scale (685 at scale 1, about 571 at 1.2), this shows a notice with the key and
	/// text and logs the key as a warning.
	/// </summary>
	public void CheckString(string string_name)
	{
		string str = CStringTable.GetString(string_name);
		if (m_scpLobby.CustomStyle("DialogLabelUpper").CalcSize(new GUIContent(str)).x > LABEL_WIDTH / CUtil.fontScale)
		{
			Show(true, string_name + "\n" + str);
			CUtil.Log(string_name, CUtil.eLogType.eLT_WARNING, true);
		}
	}

	/// <summary>
	/// Posts every time a share button is pressed, with an image only for Facebook. The
	/// event-complete packet goes out at most once per network for the current notice.
	/// </summary>
	void PostTitleSNS(bool bFacebook)
	{
		if (m_Msgs.Count == 0) return;

		Msg msg = m_Msgs.Peek();

		string message = string.Format(CStringTable.GetString("ST_SNS_GET_TITLE"), CStringTable.GetString("ST_TITLE_" + msg.m_TitleNum));
		string imageURL = GlobalDefines.GetTitleImageNameSNS(msg.m_TitleNum, bFacebook);
		if (!bFacebook) imageURL = string.Empty;
		PlugInManager.PostSNSMessage(bFacebook, imageURL, message, CStringTable.GetString("ST_TITLE_DESC_" + msg.m_TitleNum));

		if (bFacebook)
		{
			if (msg.m_PostTitleFaceBook) return;
			msg.m_PostTitleFaceBook = true;
		}
		else
		{
			if (msg.m_PostTitleTwitter) return;
			msg.m_PostTitleTwitter = true;
		}

		CPacket.GsGpEventCompleteRequest packet = new CPacket.GsGpEventCompleteRequest();
		packet.evnetData = msg.m_TitleNum;
		m_scpLobby.m_scpGlobal.m_scpSocketGame.SendPacket(packet);
	}

	private void UpdateWindow()
	{
		if (m_Msgs.Count <= 0)
		{
			CUtil.LogError("msg empty");
			Show(false);
			return;
		}
		Msg msg = m_Msgs.Peek();

		// Counts the lines split on GlobalDefines.CRLF; each line past the first adds 35 pixels.
		int LINE_COUNT = msg.m_strMsg != null ? msg.m_strMsg.Split(GlobalDefines.CRLF, StringSplitOptions.None).Length : 0;
		m_callbackOK = msg.m_callbackOK;
		m_callbackCancel = msg.m_callbackCancel;

		m_rcWindow = new Rect(0, 0, 717, 186);
		m_rcBox = new Rect(16, 16, 685, 62);
		m_rcOkBtn = new Rect(0, 95, 225, 56);
		m_rcCancelBtn = new Rect(0, 95, 225, 56);

		if (msg.m_bTitle)
		{
			m_rcWindow.width = 392;
			m_rcWindow.height = 333;
			m_rcBox = new Rect(16, 16, 360, 223);
			m_titleTex = CResourceManager.Instance.Load(GlobalDefines.GetTitleImageNameLocal(msg.m_TitleNum), "png") as Texture;
			m_rcOkBtn = new Rect(84, 252, 225, 56);
		}
		else
		{
			m_titleTex = null;
		}

		// With Cancel, the buttons sit 7 pixels either side of centre: in the 717-wide window OK
		// starts at 358.5 - 225 - 7 = 126.5 and Cancel at 365.5. Alone, OK is centred at (717 -
		// 225) / 2 = 246, or 83.5 in the 392-wide title window.
		if (msg.m_bShowCancel)
		{
			int nMargin = 7;

			m_rcOkBtn.x = m_rcWindow.width / 2 - m_rcOkBtn.width - nMargin;
			m_rcCancelBtn.x = m_rcWindow.width / 2 + nMargin;
		}
		else
		{
			m_rcOkBtn.x = (m_rcWindow.width - m_rcOkBtn.width) / 2;
		}

		if (msg.m_strMsg != null && LINE_COUNT > 1)
		{
			// Example: three lines give (3 - 1) * 35 = 70, so the window grows from 186 to 256,
			// the box from 62 to 132, and the buttons move from y 95 to 165.
			int offset_height = (LINE_COUNT - 1) * LINE_HEIGHT;

			m_rcWindow.height += offset_height;
			m_rcBox.height += offset_height;
			m_rcOkBtn.y += offset_height;
			m_rcCancelBtn.y += offset_height;
		}

		m_rcWindow.x = (CUtil.UiWidth() - m_rcWindow.width) / 2f;
		m_rcWindow.y = (CUtil.UiHeigth() - m_rcWindow.height) / 2f;

		m_rcOkBtn = CUtil.FontScaleRect(m_rcOkBtn);
		m_rcCancelBtn = CUtil.FontScaleRect(m_rcCancelBtn);

		CUtil.Log("notice : " + msg.m_strMsg);
	}

	public override void Show(bool bShow)
	{
		Show(bShow, "");
	}

	public void Show(bool bShow, string str)
	{
		if (bShow)
		{
			Show(str, false, CStringTable.GetString("ST_OK"), "", null, null);
		}
		else
		{
			base.Show(false);
		}
	}

	public void Show(string str, int title)
	{
		Msg msg = new Msg(str, false, CStringTable.GetString("ST_CONFIRM"), "", null, null);
		msg.m_bTitle = true;
		msg.m_TitleNum = title;

		m_Msgs.Push(msg);
		UpdateWindow();

		base.Show(true);
	}

	public void Show(string str, bool bShowCancel, DelegateOK okCallback, DelegateCancel cancelCallback)
	{
		Show(str, bShowCancel, CStringTable.GetString("ST_OK"), CStringTable.GetString("ST_CANCEL"), okCallback, cancelCallback);
	}

	public void Show(string str, bool bShowCancel, string okString, string cancelString, DelegateOK okCallback, DelegateCancel cancelCallback = null)
	{
		Msg msg = new Msg(str, bShowCancel, okString, cancelString, okCallback, cancelCallback);
		m_Msgs.Push(msg);
		UpdateWindow();

		base.Show(true);
	}

	/// <summary>
	/// Drops the dismissed notice; if another remains, its layout and callbacks are rebuilt.
	/// </summary>
	protected override void OnExit()
	{
		if (m_Msgs.Count > 0) m_Msgs.Pop();

		if (m_Msgs.Count > 0)
		{
			UpdateWindow();
		}

		base.OnExit();
	}
}
