/*
 * Shows a full-width panel that offers the full version. Start loads the shared background
 * textures and the language-specific title and preview images, and OnGUI draws them every frame
 * through DoWindow. Each horizontal band is drawn as a left half plus a mirrored right half.
 * Content sits on a fixed layout that is shifted right by m_wideGap. Download opens the store page
 * on iOS or Android and then hides the dialog, while Cancel only hides it. Start must run before
 * the first OnGUI, because DoWindow reads the loaded textures and m_texTitle.width.
 */
using UnityEngine;

public class CDlgFullVersion : CDialog
{
    Rect m_rcWindow;

    Texture2D   m_texLine;
    Texture2D   m_texBox;
    Texture2D   m_texBg;
    Texture2D   m_texBgBorder;
    Texture2D   m_texTitle;
    /// <summary>
    /// Two images each, drawn side by side: index 0 at layout x 79 and index 1 at layout x 479,
    /// with the single images at y 95 and the tutorial images at y 231.
    /// </summary>
    Texture2D[] m_texSingle   = new Texture2D[2];
    Texture2D[] m_texTutorial = new Texture2D[2];
    
    /// <summary>
    /// Half of CUtil.UiWideGab(), set in Start. It is added to every layout x so the fixed-width
    /// content moves as a block with the screen width.
    /// </summary>
    float m_wideGap;

    void Awake()
    {
        Init();
        m_eDlgID = eDLG_ID.eDID_FULL_VERSION;
    }

    void Start()
    {
        m_wideGap      = CUtil.UiWideGab() / 2.0f;
        // Spans the full UI width and starts 79 units down. The height of 480 matches the rows
        // DoWindow draws, from 0 to 479.
        m_rcWindow     = new Rect(0.0f, 79.0f, CUtil.UiWidth(), 480);
        LoadLocalizeResource();
    }

    private void LoadLocalizeResource()
    {
        string path;
        
        path        = "UiImage/common/UiLobby/UiMyInfo/";
        m_texBg     = CResourceManager.Instance.Load(path + "myinfo_bg", "png") as Texture2D;
        m_texBgBorder = CResourceManager.Instance.Load(path + "myinfo_border", "png") as Texture2D;
        
        path        = "UiImage/common/UiLobby/Dialog/";
        m_texLine   = CResourceManager.Instance.Load(path + "login_box_line", "png") as Texture2D;
        m_texBox    = CResourceManager.Instance.Load(path + "login_box_bg", "png") as Texture2D;
        
        // The title and preview images come from a folder chosen by the current language string,
        // unlike the shared textures loaded above.
        path        = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/UiFullVersion/";
        
        m_texTitle  = CResourceManager.Instance.Load(path + "pop_title_puls", "png") as Texture2D;
        
        m_texSingle[0] = CResourceManager.Instance.Load(path + "single_01", "png") as Texture2D;
        m_texSingle[1] = CResourceManager.Instance.Load(path + "single_02", "png") as Texture2D;
        
        m_texTutorial[0] = CResourceManager.Instance.Load(path + "lesson_01", "png") as Texture2D;
        m_texTutorial[1] = CResourceManager.Instance.Load(path + "lesson_02", "png") as Texture2D;
    }
    
    void OnGUI()
    {
        BeginGUI();
        GUI.depth  = m_nDepth;
        GUI.skin   = m_scpLobby.m_scpGlobal.m_skin;
        GUI.Window((int)m_eDlgID, m_rcWindow, DoWindow, string.Empty, m_scpLobby.m_scpGlobal.m_skin.FindStyle("EmptyWindow"));
        EndGUI();
    }

    void DoWindow(int nWindowID)
    {       
        // Each band is drawn in two halves. The left half starts at x 0 with width halfLineWide.
        // The right half starts at the full width with a negative width, which draws the same
        // texture mirrored back toward the middle. With a UI width of 960, halfLineWide is 480 and
        // the right rect covers 480 to 960.
        int halfLineWide = (int)(CUtil.UiWidth() / 2.0f);

        GUI.DrawTexture(new Rect(0.0f      , 0.0f, halfLineWide, 1.0f), m_texBgBorder);
        GUI.DrawTexture(new Rect(halfLineWide + halfLineWide, 0.0f, -halfLineWide, 1.0f), m_texBgBorder);

        // The background fills rows 1 to 478, between the one-unit borders at 0 and 479. The line
        // at 67, the box from 68 to 382 and the line at 383 frame the content area.
        GUI.DrawTexture(new Rect(0.0f      , 1.0f, halfLineWide, 478.0f), m_texBg);
        GUI.DrawTexture(new Rect(halfLineWide + halfLineWide, 1.0f, -halfLineWide, 478.0f), m_texBg);

        GUI.DrawTexture(new Rect(0.0f      , 479.0f, halfLineWide, 1.0f), m_texBgBorder);
        GUI.DrawTexture(new Rect(halfLineWide + halfLineWide, 479.0f, -halfLineWide, 1.0f), m_texBgBorder);

        // Centers the title on the half-width point, 21 units from the top.
        CGUI.DrawTexture(new Vector2(halfLineWide - m_texTitle.width / 2, 21), m_texTitle);        

        GUI.DrawTexture(new Rect(0.0f      , 67.0f, halfLineWide, 1.0f), m_texLine);
        GUI.DrawTexture(new Rect(halfLineWide + halfLineWide, 67.0f, -halfLineWide, 1.0f), m_texLine);
        
        GUI.DrawTexture(new Rect(0.0f, 68.0f, halfLineWide, 315.0f), m_texBox);
        GUI.DrawTexture(new Rect(halfLineWide + halfLineWide, 68.0f, -halfLineWide, 315.0f), m_texBox);

        GUI.DrawTexture(new Rect(0.0f      , 383.0f, halfLineWide, 1.0f), m_texLine);
        GUI.DrawTexture(new Rect(halfLineWide + halfLineWide, 383.0f, -halfLineWide, 1.0f), m_texLine);

        // With m_wideGap at 40, the two columns land at x 119 and 519. The buttons below shift by
        // the same amount.
        CGUI.DrawTexture(new Vector2(79.0f  + m_wideGap, 95.0f), m_texSingle[0]);
        CGUI.DrawTexture(new Vector2(479.0f + m_wideGap, 95.0f), m_texSingle[1]);

        CGUI.DrawTexture(new Vector2(79.0f  + m_wideGap, 231.0f), m_texTutorial[0]);
        CGUI.DrawTexture(new Vector2(479.0f + m_wideGap, 231.0f), m_texTutorial[1]);

        CUtil.BeginFontScale();

        // On platforms other than iOS and Android no page is opened, but the dialog still closes.
        if (GUI.Button(CUtil.FontScaleRect(247.0f + m_wideGap,  399.0f, 225.0f, 56.0f), CStringTable.GetString("ST_DOWNLOAD")))
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Application.OpenURL("http://itunes.apple.com/app/idYOUR_APP_ID?mt=8&uo=4");
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                Application.OpenURL("http://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID");
            }

            Show(false);
        }

        if (CGlobal.Button(CUtil.FontScaleRect(487.0f + m_wideGap,  399.0f, 225.0f, 56.0f), CStringTable.GetString("ST_CANCEL")))
        {
            Show(false);
        }

        CUtil.EndFontScale();
    }
}
