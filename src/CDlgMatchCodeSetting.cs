/*
 * Shows the current friend match code and lets the player pick a match length before creating the
 * room. OnEnter rebuilds three radio buttons in one group, disables the lengths the player's gp
 * cannot afford and preselects one; OnExit releases them, so the buttons exist only between
 * entering and exiting. WindowInfo draws the fee text, the code held by the match-making object
 * and the radios. It catches clicks on disabled radios to offer the item shop. On Create it maps
 * the selection to a play type that is stored, sent as a rule change and set as the making type,
 * while Cancel cancels the match.
 */
using UnityEngine;

public class CDlgMatchCodeSetting : CDialog
{
    private Texture2D m_texTitle;
    private string m_strFee;

    /// <summary>
    /// Style for the code box: Start sets font, alignment, border and colour, OnEnter loads its
    /// background and OnExit clears it.
    /// </summary>
    private GUIStyle m_styCode = new GUIStyle();

    /// <summary>
    /// One toggle per Mode value, indexed by (int)Mode and created anew in OnEnter.
    /// </summary>
    private CToggleButton[] m_btnType = new CToggleButton[(int)Mode.COUNT];
    private CToggleButtonGroup m_btnGroup = new CToggleButtonGroup();

    //-----------------------------------------------------------------------
    private Rect m_rcWindow = new Rect(0.0f, 0.0f, 717.0f, 458.0f);
    //-----------------------------------------------------------------------
    void Awake()
    {
        Init();
        m_eDlgID = eDLG_ID.eDID_MATCHCODESETTING;
    }

    /// <summary>
    /// The order matters: these values index m_btnType and are what the group's selected index is
    /// cast back to in WindowInfo; COUNT sizes the array.
    /// </summary>
    enum Mode
    {
        QUATER,
        HALF,
        SINGLE_ROUND,

        COUNT
    };

    //-----------------------------------------------------------------------
    void Start()
    {
        m_rcWindow.x = (CUtil.UiWidth() - m_rcWindow.width) / 2.0f;
        m_rcWindow.y = (CUtil.UiHeigth() - m_rcWindow.height) / 2.0f;

        m_styCode.font = m_scpLobby.m_scpGlobal.GetFont(GlobalDefines.MJ_LANGUAGE_TYPE.MJLT_DEFAULT);
        m_styCode.alignment = TextAnchor.MiddleCenter;
        m_styCode.border = new RectOffset(3, 3, 14, 15);
        m_styCode.normal.textColor = new Color(0x00 / 255.0f, 0xaf / 255.0f, 0xff / 255.0f);
    }

    //-----------------------------------------------------------------------
    protected override void OnEnter()
    {
        base.OnEnter();

        GUIStyle styleRadio = m_scpLobby.CustomStyle("RadioButton");

        // Cleared first so the group does not keep buttons from an earlier showing next to the new
        // ones.
        m_btnGroup.Clear();
        for (int i = 0; i < m_btnType.Length; i++)
        {
            m_btnType[i] = new CToggleButton();
            m_btnType[i].setStyle(styleRadio);
            m_btnGroup.Add(m_btnType[i]);
        }

        m_btnType[(int)Mode.QUATER].setRect(CUtil.FontScaleRect(176.0f, 234.0f, 223.0f, 50.0f));
        m_btnType[(int)Mode.HALF].setRect(CUtil.FontScaleRect(409.0f, 234.0f, 223.0f, 50.0f));
        m_btnType[(int)Mode.SINGLE_ROUND].setRect(CUtil.FontScaleRect(176.0f, 291.0f, 223.0f, 50.0f));

        m_btnType[(int)Mode.QUATER].setString(CStringTable.GetString("ST_MATCH_QUATER"));
        m_btnType[(int)Mode.HALF].setString(CStringTable.GetString("ST_MATCH_HALF"));
        m_btnType[(int)Mode.SINGLE_ROUND].setString(CStringTable.GetString("ST_MATCH_1ROUND"));

        // Example: gp 250 disables only Half and preselects Quarter; gp 150 disables Half and
        // Quarter and preselects Single round; gp 300 or more leaves all three enabled with
        // Quarter selected.
        if (m_scpLobby.m_scpGlobal.m_sBaseScoreEx.gp < 300L)
            m_btnType[(int)Mode.HALF].setEnable(false);

        if (m_scpLobby.m_scpGlobal.m_sBaseScoreEx.gp < 200L)
        {
            m_btnType[(int)Mode.QUATER].setEnable(false);
            m_btnGroup.SetSelected((int)Mode.SINGLE_ROUND);
        }
        else
        {
            m_btnGroup.SetSelected((int)Mode.QUATER);
        }

        string strPath = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/Dialog/";
        m_texTitle = CResourceManager.Instance.Load(strPath + "room_option_title", "png") as Texture2D;
        
        m_styCode.normal.background = CResourceManager.Instance.Load("Skins/popup/common_editbox_normal", "png") as Texture2D;

        // 200 and 300 are the same gp limits checked above; the three numbers fill the description
        // string's placeholders.
        m_strFee = string.Format(CStringTable.GetString("ST_MATCH_CODE_INFO_DESC"), 200, 300, 50);
    }

    //-----------------------------------------------------------------------
    protected override void OnExit()
    {
        // The null check lets OnExit run safely even when the array was never filled by OnEnter.
        for (int i = 0; i < m_btnType.Length; i++)
        {
            if (m_btnType[i] != null)
            {
                m_btnType[i].release();
                m_btnType[i] = null;
            }
        }

        m_texTitle = null;
        m_styCode.normal.background = null;
    }

    //-----------------------------------------------------------------------
    void OnGUI()
    {
        BeginGUI();

        GUI.skin = m_scpLobby.m_scpGlobal.m_skin;

        GUI.Window((int)m_eDlgID, m_rcWindow, WindowInfo, string.Empty);

        EndGUI();
    }

    //-----------------------------------------------------------------------
    void WindowInfo(int windowID)
    {
        CGUI.DrawTexture(new Vector2((m_rcWindow.width - m_texTitle.width) / 2.0f, 15.0f), m_texTitle);

        Vector2 v2Pos = new Vector2(16.0f, 66.0f);
        GUI.Box(new Rect(v2Pos.x, v2Pos.y, 685.0f, 281.0f), string.Empty);
        CUtil.DrawTextBox(new Rect(v2Pos.x + 15.0f, v2Pos.y + 7.0f, 655.0f, 79.0f), m_strFee, TextAnchor.MiddleCenter);
        CUtil.BeginFontScale();
        // The code is read-only here, drawn as a box in m_styCode rather than as an editable
        // field.
        GUI.Box(CUtil.FontScaleRect(v2Pos.x + 15.0f, v2Pos.y + 91.0f, 665.0f, 50.0f), m_scpLobby.m_scpLobbyMatchMaking.getMatchCode(), m_styCode);

        m_btnGroup.OnGui();

        // A disabled radio does not react to clicks, so an invisible button is laid over each
        // disabled one. It opens a notice whose item choice runs MatchCancelAndGoItemShop.
        foreach (CToggleButton btnRadio in m_btnType)
        {
            if (btnRadio.getEnable()) continue;

            if (GUI.Button(btnRadio.getRect(), string.Empty, m_scpLobby.CustomStyle("EmptyButton")))
            {
                m_scpLobby.m_scpDlgNotice.Show(CStringTable.GetString("ST_MATCH_GP"), true, CStringTable.GetString("ST_ITEM"), CStringTable.GetString("ST_CANCEL"), MatchCancelAndGoItemShop);
            }
        }

        if (CGlobal.Button(CUtil.FontScaleRect(126.0f, 362.0f, 225.0f, 56.0f), CStringTable.GetString("ST_MATCH_CODE_INFO_CREATE")))
        {
            CLobbyMatch.MATCH_PLAY_TYPE ePlayType = CLobbyMatch.MATCH_PLAY_TYPE.PLAY_TYPE_DONGPOONG;

            // The default case maps any unexpected selection to the single-round type, so the
            // initial value above is always replaced.
            switch ((Mode)m_btnGroup.GetSelected())
            {
                case Mode.SINGLE_ROUND:
                default:
                    ePlayType = CLobbyMatch.MATCH_PLAY_TYPE.PLAY_TYPE_DONG1;
                    break;

                case Mode.HALF:
                    ePlayType = CLobbyMatch.MATCH_PLAY_TYPE.PLAY_TYPE_BANJANG;
                    break;

                case Mode.QUATER:
                    ePlayType = CLobbyMatch.MATCH_PLAY_TYPE.PLAY_TYPE_DONGPOONG;
                    break;
            }
            // The play type is stored locally, sent as a rule change, then set together with the
            // friend making type before the dialog closes.
            m_scpLobby.m_scpLobbyMatchMaking.setPlayType(ePlayType);

            m_scpLobby.SendMatchRuleChange(ePlayType);
            m_scpLobby.m_scpLobbyMatchMaking.setMakingType(CLobbyMatch.MATCH_MAKING_TYPE.MATCHMAKING_FRIEND, ePlayType);

            Show(false);
        }
        if (CGlobal.Button(CUtil.FontScaleRect(366.0f, 362.0f, 225.0f, 56.0f), CStringTable.GetString("ST_CANCEL")))
        {
            // Cancel ends the match itself, not only this dialog.
            m_scpLobby.match_cancel();
            Show(false);
        }

        CUtil.EndFontScale();
    }

    private void MatchCancelAndGoItemShop()
    {
        // Cancels the match with the store page as target, then hides this dialog.
        m_scpLobby.match_cancel(CLobby.eLobbyPage.eLP_STORE);
        Show(false);
    }
}
