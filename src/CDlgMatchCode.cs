/*
 * Lets the player type a six-character code and join a friend match with it. Start loads the
 * language-specific title image and centres the window. OnGUI opens a Unity window each frame, and
 * DoWindow draws its contents. OnEnter clears the typed code so each showing starts empty. On
 * Enter, a code accepted by the global string check is lowercased and sent as a match start;
 * otherwise a notice dialog reports it as wrong.
 */
using UnityEngine;
using System;

public class CDlgMatchCode : CDialog 
{
    private Texture2D m_texTitle;
    /// <summary>
    /// Size is fixed at 717x368; Start overwrites only x and y to centre it.
    /// </summary>
    private Rect m_rcWindow = new Rect(0.0f,0.0f, 717.0f,368.0f);
    /// <summary>
    /// Keeps the typed text between frames, since GUI.TextField returns the edited string on each
    /// call.
    /// </summary>
    private string m_strCode = string.Empty;
    private readonly Color CODE_COLOR = new Color(0x00 / 255.0f, 0xaf / 255.0f, 0xff / 255.0f);

    //-----------------------------------------------------------------------
    void Awake()
    {
        Init();
        m_eDlgID = eDLG_ID.eDID_MATCHCODE;
    }

    //-----------------------------------------------------------------------
    void Start()
    {
        string strPath = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/";
        m_texTitle = CResourceManager.Instance.Load(strPath + "matchcode_title", "png") as Texture2D;
        // Centring example: with a UI width of 1280, x becomes (1280 - 717) / 2 = 281.5.
        m_rcWindow.x = (CUtil.UiWidth()-m_rcWindow.width)/2.0f;
        m_rcWindow.y = (CUtil.UiHeigth() - m_rcWindow.height) / 2.0f;
    }

    //-----------------------------------------------------------------------
    void OnGUI()
    {
        BeginGUI();

        GUI.depth = m_nDepth;
        GUI.skin = m_scpLobby.m_scpGlobal.m_skin;

        // The dialog ID is also used as the window ID, so each dialog gets its own Unity window.
        GUI.Window((int)m_eDlgID, m_rcWindow, DoWindow, string.Empty);

        EndGUI();
    }

    //-----------------------------------------------------------------------
    private void DoWindow(int nWindowID)
    {
        CGUI.DrawTexture(new Vector2((m_rcWindow.width-m_texTitle.width)/2.0f, 15.0f), m_texTitle);

        Vector2 rcPos = new Vector2(16.0f, 66.0f);
        GUI.Box(new Rect(rcPos.x, rcPos.y, 685.0f, 188.0f), string.Empty);
        CUtil.DrawTextBox(new Rect(rcPos.x+15.0f, rcPos.y+70.0f, 665.0f, 112.0f),CStringTable.GetString("ST_MATCH_CODE_DESC"), TextAnchor.MiddleCenter, null);
        
        CUtil.BeginFontScale();

        // The skin's text field colours are shared, so the code colour is applied only around this
        // one field and restored right after; without the restore every later text field would
        // draw in it.
        Color colorOld = GUI.skin.textField.normal.textColor;
        GUI.skin.textField.normal.textColor = CODE_COLOR;
        GUI.skin.textField.hover.textColor = CODE_COLOR;
        GUI.skin.textField.onNormal.textColor = CODE_COLOR;

        // The third argument caps input at 6 characters.
        m_strCode = GUI.TextField(CUtil.FontScaleRect(rcPos.x + 15.0f, rcPos.y + 7.0f, 665.0f, 50.0f), m_strCode, 6);

        GUI.skin.textField.normal.textColor = colorOld;
        GUI.skin.textField.hover.textColor = colorOld;
        GUI.skin.textField.onNormal.textColor = colorOld;

        // Enter stays greyed out until exactly six characters are typed; the old GUI.enabled is
        // saved so it can be restored and Cancel below stays clickable.
        bool bOldEnable = GUI.enabled;
        if (m_strCode.Length != 6)
            GUI.enabled = false;

        if(CGlobal.Button(CUtil.FontScaleRect(126.0f, 269.0f, 225.0f, 56.0f), CStringTable.GetString("ST_ENTER")))
        {
            if (m_scpLobby.m_scpGlobal.isCorrectString(m_strCode))
            {
                // Lowercasing means the code sent never contains upper-case letters, whatever case
                // was typed.
                m_strCode = m_strCode.ToLower();
                m_scpLobby.SendMatchStart(CLobbyMatch.MATCH_MAKING_TYPE.MATCHMAKING_FRIEND, CLobbyMatch.MATCH_PLAY_TYPE.PLAY_TYPE_DONG1, m_strCode, null);
                // The dialog hides only after a request is sent; after a wrong code it stays open
                // behind the notice.
                Show(false);
            }
            else
            {
                m_scpLobby.ShowDialog(true, eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_WRONG_MATCH_CODE"));
            }
        }

        GUI.enabled = bOldEnable;

        if (CGlobal.Button(CUtil.FontScaleRect(366.0f, 269.0f, 225.0f, 56.0f), CStringTable.GetString("ST_CANCEL")))
        {
            Show(false);
        }

        CUtil.EndFontScale();
    }

    // 상속 function -----------------------------------------------
    protected override void OnEnter()
    {
        base.OnEnter();
        m_strCode = string.Empty;
    }
}
