/*
 * Shows a notice about the abnormal-disconnect penalty: the points one disconnect adds and the
 * player's current total, both drawn as icon digits beside localized textures. Start centers the
 * window and formats the description with the penalty limit once. OnEnter reloads the three
 * language-specific textures and plays a caution sound on every show, and OnExit drops them.
 * WindowCenter relies on OnEnter having run, because it reads the title texture's width. The
 * single confirm button hides the dialog.
 */
using UnityEngine;

public class CDlgDisconnect : CDialog
{
    void Awake()
    {
        Init();

        m_eDlgID = eDLG_ID.eDID_DISCONNECT;
    }

    void Start()
    {
        m_rcWindow.x = (CUtil.UiWidth() - m_rcWindow.width) / 2.0f;
        m_rcWindow.y = (CUtil.UiHeigth() - m_rcWindow.height) / 2.0f;

        // Formatted once in Start, so the limit is read into the text only once per instance.
        m_descStr = string.Format(CStringTable.GetString("ST_DISCONNECT_DESC"), GlobalDefines.DISCONNECT_PENALTY_LIMIT);
    }

    override protected void OnEnter()
    {
        base.OnEnter();

        //언어별 리로딩.
        string strUiPath = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/UiDisconnect/";
        m_texTitle = CResourceManager.Instance.Load(strUiPath + "disconnect_title", "png") as Texture2D;
        m_texAddPoint = CResourceManager.Instance.Load(strUiPath + "disconnect_point", "png") as Texture2D;
        m_texNowPoint = CResourceManager.Instance.Load(strUiPath + "disconnect_mypoint", "png") as Texture2D;

		CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_CAUTION);
    }

    override protected void OnExit()
    {
        base.OnExit();

        // Textures are held only while the dialog is shown; OnEnter loads them again in the
        // current language.
        m_texTitle = null;
        m_texAddPoint = null;
        m_texNowPoint = null;
    }

    void OnGUI()
    {
        BeginGUI();

        GUI.skin = m_scpLobby.m_scpGlobal.m_skin;
        GUI.Window((int)m_eDlgID, m_rcWindow, WindowCenter, string.Empty);

        EndGUI();
    }

    void WindowCenter(int wndId)
    {
        ///타이틀
        CGUI.DrawTexture(new Vector2((m_rcWindow.width - m_texTitle.width) / 2, m_titleY), m_texTitle);
        ///본문배경
        GUI.Box(m_rcBox, string.Empty);
        ///*본문
        CUtil.DrawTextBox(m_rcDisconnectDesc, m_descStr, TextAnchor.MiddleCenter, null);

        CGUI.DrawTexture(new Vector2(m_rcBox.x + m_vecAddTitle.x, m_rcBox.y + m_vecAddTitle.y), m_texAddPoint);

        // The added amount is the fixed GlobalDefines.DISCONNECT_PENALTY, and the current total
        // comes from abnormalLogoutPoint. Each is turned into a digit string for icon drawing, so
        // 25 becomes "25".
        int addPoint = GlobalDefines.DISCONNECT_PENALTY;
        m_scpLobby.PackTexLocal.DrawIconNumbers((int)CLobby.PACK_LOCAL.GP_NUMBER_00, addPoint.ToString(), 0, (int)(m_rcBox.x + m_vecAdd.x), (int)(m_rcBox.y + m_vecAdd.y), true);

        CGUI.DrawTexture(new Vector2(m_rcBox.x + m_vecNowTitle.x, m_rcBox.y + m_vecNowTitle.y), m_texNowPoint);

        int myPoint = m_scpLobby.m_scpGlobal.m_sBaseScoreEx.abnormalLogoutPoint;
        m_scpLobby.PackTexLocal.DrawIconNumbers((int)CLobby.PACK_LOCAL.DISCONNECT_NUMBER_00, myPoint.ToString(), 41, (int)(m_rcBox.x + m_vecNow.x), (int)(m_rcBox.y + m_vecNow.y), true);

        ///*확인
        CUtil.BeginFontScale();

        if (CGlobal.Button(CUtil.FontScaleRect(m_rcConfirm), CStringTable.GetString("ST_CONFIRM")))
        {
            Show(false);
        }
        CUtil.EndFontScale();
    }

    Texture m_texTitle;

    Texture m_texAddPoint;
    Texture m_texNowPoint;

	string m_descStr;

    Rect m_rcWindow = new Rect(0, 0, 717, 458);
	Rect m_rcBox = new Rect(16, 66, 685, 281);
	Rect m_rcDisconnectDesc = new Rect(31, 73, 665, 181);
	Rect m_rcConfirm = new Rect(246, 362, 225, 56);

    /// <summary>
    /// These offsets are relative to m_rcBox: titles at x 100 and numbers at x 368, on rows 190
    /// (added) and 228 (current).
    /// </summary>
    Vector2 m_vecAddTitle = new Vector2(100, 190);
    Vector2 m_vecNowTitle = new Vector2(100, 228);

    Vector2 m_vecAdd = new Vector2(368, 190);
    Vector2 m_vecNow = new Vector2(368, 228);

    int m_titleY = 15;
}
