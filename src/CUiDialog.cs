/*
 * Shows a popup with a yaku image, a message, Facebook and Twitter share buttons and an OK button,
 * over a dimming curtain. SetSceneHud must run before Start, because Start adds the curtain
 * through the CUiBase that initUi looks up. ShowDialog loads the image, sizes the window to fit
 * the message and lays out the skins and buttons. While m_visible is set, OnGUI draws the image,
 * label and buttons each frame. The share buttons hand off to the scene's result UI, and both OK
 * and a failed image load end in HideDialog.
 */
using UnityEngine;

public class CUiDialog : MonoBehaviour
{
    private enum UI_GROUP
    {
        CURTAIN = 0,		// カーテン
        POPUP = 1,			// ポップアップ
        /// <summary>
        /// COUNT is the number of groups reserved in initUi, so it must stay after the last real
        /// group.
        /// </summary>
        COUNT,
    };
    private enum UI_PACK
    {
        BLACK = 0,          // 真っ黒
        WINDOW_IN,          // ポップアップ背景( 下部ボタンのないタイプ )
        WINDOW_IN2,         // ポップアップ背景( 中央配置・下部ボタン有りタイプ )
        WINDOW_OUT,         // ポップアップ枠
    };
    
    private CSceneHud sceneHud;
    private CUiBase mUiMgr;
    private Texture m_yakuTex;
    private string m_strYakus;
    /// <summary>
    /// Height beyond the default 40-pixel label, added to the window, inner box, share buttons and
    /// OK button.
    /// </summary>
    private int m_plusHeight;
    Rect m_rcDialog = new Rect(0, 0, 392, 333);
    Rect m_rcBox = new Rect(16, 16, 360, 223);
    Rect m_rcOk = new Rect(84, 252, 225, 56);
    Rect m_rcLabel = new Rect(26, 88, 340, 40);
    Rect m_rcFaceBook = new Rect(107, 139, 79, 75);
    Rect m_rcTwitter = new Rect(205, 139, 79, 75);
    Vector2 m_vecYaku = new Vector2(0, 44);
    /// <summary>
    /// Gates OnGUI and is set only by ShowDialog and HideDialog.
    /// </summary>
    private bool m_visible;
    private int DEFAULT_LABEL_HEIGHT = 40;

    private CButton m_btnFacebook = new CButton();
    private CButton m_btnTwitter = new CButton();

    public void SetSceneHud( CSceneHud _scenehud)
    {
        sceneHud = _scenehud;
        initUi();
    }
    public  bool IsShow()
    {
        return m_visible;
    }
    void LoadLocalResource()
    {
    }
    void UnLoadLocalResource()
    {
    }

    void initUi()
    {
        GameObject UI = CUtil.FindChild(gameObject, "uiGameDialog");
        mUiMgr = (CUiBase)UI.GetComponent(typeof(CUiBase));    //GUI管理取得
        mUiMgr.reserveGroup((int)UI_GROUP.COUNT);
        mUiMgr.SetLayer(GUIManager.Layers.GUIDIALOG );
        mUiMgr.setPackImage("UiImage/common/UiGame/UiResult/final/", "fresult_popup", "fresult_popupXml");
    }

    // Use this for initialization
	void Start ()
    {
		// The curtain is shifted left by half the wide-screen gap so that it spans the full UI
		// width.
		mUiMgr.addUiSkin( (int)UI_PACK.BLACK, (int)UI_GROUP.CURTAIN, new Rect( - CUtil.UiWideGab() / 2, 0, CUtil.UiWidth(), CUtil.UiHeigth() ), new RectOffset( 1,1,1,1 ));
        // An alpha of 400/600, about 0.67, dims the scene but leaves it partly visible.
        mUiMgr.getGroup((int)UI_GROUP.CURTAIN).setAlpha(400/600f);
        mUiMgr.setView(false);

        string resDir = "UiImage/common/UiGame/System/";
        m_btnFacebook.setFilePath(resDir);
        m_btnFacebook.setStyle("btn_facebook_normal", CButton.eStyle.BS_NORMAL);
        m_btnFacebook.setStyle("btn_facebook_pressed", CButton.eStyle.BS_TOUCH);
        m_btnTwitter.setFilePath(resDir);
        m_btnTwitter.setStyle("btn_twitter_normal", CButton.eStyle.BS_NORMAL);
        m_btnTwitter.setStyle("btn_twitter_pressed", CButton.eStyle.BS_TOUCH);
    }

    public void ShowDialog(string msg, CYaku.MJ_YAKU_TYPE yaku)
    {
        m_yakuTex = CResourceManager.Instance.Load(GlobalDefines.GetYakuImageNameLocal((int)yaku), "png") as Texture;
        // Without the yaku image there is nothing to draw, so the dialog is hidden instead of
        // shown.
        if (m_yakuTex == null)
        {
            HideDialog();
            return;
        }
        m_strYakus = msg;
        mUiMgr.setView(true);
        m_visible = true;

        CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_POPALERT);

        // Measures the message at the label width divided by the font scale, then scales the
        // height back. For example, a result of 70 gives m_plusHeight 30, and any result under 40
        // gives 0.
        int height = (int)(sceneHud.m_scpGlobal.m_skin.label.CalcHeight(new GUIContent(m_strYakus), m_rcLabel.width/CUtil.fontScale)*CUtil.fontScale);
        if( height < DEFAULT_LABEL_HEIGHT )
        {
            m_plusHeight = 0;
        }
        else
        {
            m_plusHeight = height - DEFAULT_LABEL_HEIGHT;
        }

        // With m_plusHeight at 30, the window is centred on a 960x640 area at x 284, y 138.5, and
        // the skins below use this position.
        m_rcDialog.x = (960-m_rcDialog.width)/2;
        m_rcDialog.y = (640 - (m_rcDialog.height + m_plusHeight)) / 2;

        // Clearing first keeps repeated ShowDialog calls from stacking the old window skins.
        mUiMgr.clearGroup( (int)UI_GROUP.POPUP );
        mUiMgr.addUiSkin((int)UI_PACK.WINDOW_OUT, (int)UI_GROUP.POPUP, new Rect(m_rcDialog.x, m_rcDialog.y, m_rcDialog.width, m_rcDialog.height+ m_plusHeight), new RectOffset(6, 6,28, 50));
        mUiMgr.addUiSkin( (int)UI_PACK.WINDOW_IN, (int)UI_GROUP.POPUP, new Rect(m_rcDialog.x+m_rcBox.x, m_rcDialog.y+m_rcBox.y, m_rcBox.width, m_rcBox.height+ m_plusHeight), new RectOffset(4, 4, 4, 4));

        float x = (CUtil.UiWidth() - m_rcDialog.width) / 2;
        // The share buttons move down by the full extra height so they stay below the taller
        // label.
        m_btnFacebook.setRect(new Rect(x + m_rcFaceBook.x, m_rcDialog.y + m_plusHeight + m_rcFaceBook.y, m_rcFaceBook.width, m_rcFaceBook.height));
        m_btnTwitter.setRect(new Rect(x + m_rcTwitter.x, m_rcDialog.y + m_plusHeight + m_rcTwitter.y, m_rcTwitter.width, m_rcTwitter.height));

        // 役画像のビラ中
        m_vecYaku.x = ( m_rcDialog.width - m_yakuTex.width ) / 2;

        // ダイアログリセット
        m_rcDialog.x = (CUtil.UiWidth() - m_rcDialog.width) / 2;
        // Together with the x line above, this recentres m_rcDialog on CUtil.UiWidth and UiHeigth.
        // OnGUI draws the image, label and OK button from this position, not from the 960x640 one
        // used for the skins.
        m_rcDialog.y = (CUtil.UiHeigth() - (m_rcDialog.height + m_plusHeight)) / 2;
    }

    public void HideDialog()
    {
        mUiMgr.setView(false);
        m_visible = false;
    }

    public void OnGUI()
    {
        if (m_visible == false) return;
	
		CUtil.ReviseScale();
        GUI.skin = sceneHud.m_scpGlobal.m_skin;

        // The image is drawn at the window origin plus m_vecYaku, which places it horizontally
        // centred and 44 pixels down.
        CGUI.DrawTexture( new Vector2( m_rcDialog.x + m_vecYaku.x, m_rcDialog.y + m_vecYaku.y ), m_yakuTex );

        // PostYakuSNS is called with true for Facebook and false for Twitter.
        if (m_btnFacebook.OnGui())
        {
            sceneHud.GetUiResult().PostYakuSNS(true);
        }
        if (m_btnTwitter.OnGui())
        {
            sceneHud.GetUiResult().PostYakuSNS(false);
        }

        CUtil.BeginFontScale();
        // The label moves down by half the extra height, while its rect keeps the default height
        // of 40.
        GUI.Label(CUtil.FontScaleRect(m_rcDialog.x + m_rcLabel.x, m_rcDialog.y + m_plusHeight / 2 + m_rcLabel.y, m_rcLabel.width, m_rcLabel.height), m_strYakus, GUI.skin.GetStyle("DialogLabel"));

        // The OK button moves down by the full extra height so it stays at the bottom of the
        // taller window.
        if (CGlobal.Button(CUtil.FontScaleRect(m_rcDialog.x + m_rcOk.x, m_rcDialog.y + m_rcOk.y + m_plusHeight, m_rcOk.width, m_rcOk.height), CStringTable.GetString("ST_OK")))
        {
            HideDialog();
        }
        CUtil.EndFontScale();
    }
}
