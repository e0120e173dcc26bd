/*
 * Previews the stored profile photo and asks the player to confirm spending PHOTO_CHANGE_PRICE gp
 * to change it. Start centres the window and loads the localized title image, LoadPhotoImage fills
 * the preview from the stored file, and DoWindow draws both with Change and Cancel buttons.
 */
using System.Text;
using UnityEngine;

public class CDlgPhotoPreview : CDialog
{
	private Rect m_rcWindow = new Rect(0,0,617,506);
	private Texture2D m_txtrPhoto;
	private Texture2D m_txtrTitle;

	public CDlgPhotoPreview()
	{
	}

	void Awake()
	{
		Init();

		m_eDlgID = CDialog.eDLG_ID.eDID_PHOTOPREVIEW;

		// A placeholder that LoadPhotoImage overwrites; LoadImage gives it the decoded file's size
		// and format.
		m_txtrPhoto = new Texture2D(120, 160, TextureFormat.RGB24, false);
	}

	void Start()
	{
		m_rcWindow.x = (CUtil.UiWidth() - m_rcWindow.width) / 2f;
		m_rcWindow.y = (CUtil.UiHeigth() - m_rcWindow.height) / 2f;

		string file_path = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/Dialog/";
		m_txtrTitle = CResourceManager.Instance.Load(file_path + "photo_view_title", "png") as Texture2D;
	}

	void OnGUI()
	{
		BeginGUI();

		GUI.depth = m_nDepth;
		GUI.skin = m_scpLobby.m_scpGlobal.m_skin;

		m_rcWindow = GUI.Window((int)m_eDlgID, m_rcWindow, DoWindow, "", m_scpLobby.CustomStyle("window"));

		EndGUI();
	}

	public void LoadPhotoImage()
	{
		byte[] fileData = m_scpLobby.m_scpGlobal.GetFile(GlobalDefines.PROFILE_IMAGE_FILE_NAME);
		m_txtrPhoto.LoadImage(fileData);
	}

	private void ChangePhoto()
	{
		m_scpLobby.ChangePhotoImage();
		Show(false);
	}

	private void DoWindow(int nWindowID)
	{
		const int MARGIN = 16;
		CGUI.DrawTexture(new Vector2((m_rcWindow.width - m_txtrTitle.width) / 2f, 15), m_txtrTitle);

		Vector2 vOffset = new Vector2(MARGIN, 66);
		GUI.Box(new Rect(vOffset.x, vOffset.y, 585, 327), "", m_scpLobby.m_scpGlobal.m_skin.box);
		CGUI.DrawTexture(new Vector2(vOffset.x + 236, vOffset.y + 16), m_txtrPhoto);

		string message = string.Format(CStringTable.GetString("ST_ITEM_BUY_CONFIRM_CHANGE_PHOTO"), GlobalDefines.PHOTO_CHANGE_PRICE);
		CUtil.DrawTextBox(new Rect(vOffset.x, vOffset.y + 189, 585, 120), message, TextAnchor.MiddleCenter, null);

		CUtil.BeginFontScale();

		if (CGlobal.Button(CUtil.FontScaleRect(76, 410, 225, 56), CStringTable.GetString("ST_CHANGE")))
		{
			// With enough gp the change starts at once. Otherwise this dialog closes and a notice
			// repeats the price message, with an ST_ITEM button that calls GoItemShop.
			if (m_scpLobby.m_scpGlobal.m_sBaseScoreEx.gp >= GlobalDefines.PHOTO_CHANGE_PRICE)	ChangePhoto();
			else
			{
				Show(false);
				m_scpLobby.m_scpDlgNotice.Show(message, true, CStringTable.GetString("ST_ITEM"), CStringTable.GetString("ST_CANCEL"), m_scpLobby.GoItemShop, null);
			}
		}
		if (CGlobal.Button(CUtil.FontScaleRect(316, 410, 225, 56), CStringTable.GetString("ST_CANCEL")))		Show(false);

		CUtil.EndFontScale();
	}
}
