/*
 * Shows a help overlay for the game HUD. SetSceneHud must be called first: it stores the HUD and
 * builds the dialog, which is a skinned background panel holding six icon images and two divider
 * lines, and starts it hidden. In tutorial and matchmaking modes, Update shows the panel while a
 * touch that began inside the HUD's help rectangle stays there, and hides it once the touch leaves
 * or ends. While the panel is visible, OnGUI draws colored titles and gray descriptions from the
 * string table at offsets that line up with the icons.
 */
using UnityEngine;
using System.Linq;

public class CUiHelp : MonoBehaviour
{
    /// <summary>
    /// Each value is cast to int and passed as an image index to the CUiBase calls in setHelpPage;
    /// GAME_HELP_LINE is used twice.
    /// </summary>
    public enum UI_HELP
    {
        GAME_HELP_AGARI = 0,
        GAME_HELP_BG,
        GAME_HELP_CANCEL,
        GAME_HELP_CHI,
        GAME_HELP_KANG,
        GAME_HELP_LINE,
        GAME_HELP_PONG,
        GAME_HELP_RICHI,
    }
	

    private GUIStyle m_styLabel = new GUIStyle();
    /// <summary>
    /// The y stays at 95; initUi overwrites x to center the panel horizontally.
    /// </summary>
    private Rect m_wndRect = new Rect(0, 95, 775, 432);
    private CUiBase mUiMgr;
	
    private CSceneHud sceneHud;
	
    public void SetSceneHud(CSceneHud _scenehud)
    {
        sceneHud = _scenehud;
        initUi();
    }

    private void initUi()
    {
        GameObject helpuiobj = CUtil.FindChild(gameObject, "uiHelp");
        mUiMgr = (CUiBase)helpuiobj.GetComponent(typeof(CUiBase));
        mUiMgr.SetLayer(GUIManager.Layers.GUIDIALOG);
        mUiMgr.setPackImage("UiImage/common/UiGame/", "gamehelp", "gamehelpXml");

        // With a width of 775 this gives x = 92.5. Rect is a struct passed by value, so the
        // background built in setHelpPage keeps this x, and the later recentering only moves the
        // OnGUI labels.
        m_wndRect.x = (960 - m_wndRect.width) / 2;

        setHelpPage();

        // setView is called directly because setHelpView would skip the call when m_isView is
        // already false.
        m_isView = false;
        mUiMgr.setView(false);

        m_styLabel.font = sceneHud.m_scpGlobal.GetFont(sceneHud.m_scpGlobal.m_scpSetting.GetLanguageType());
        m_styLabel.alignment = TextAnchor.UpperLeft;

        m_wndRect.x = (CUtil.UiWidth() - m_wndRect.width) / 2;
    }

    private bool m_isView = false;
    // show helper dialog
    private void setHelpView(bool view)
    {
        // Only a real change of state reaches mUiMgr.setView, so repeated per-frame calls cost
        // nothing.
        if (m_isView != view)
        {
            m_isView = view;
            mUiMgr.setView(view);
        }
    }

    /// <summary>
    /// Set only when a touch begins inside the help rectangle, so a finger that slides in from
    /// outside does not open the panel.
    /// </summary>
    private bool m_beginHitArea = false;
    void Update()
    {
        if (sceneHud.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU ||
            sceneHud.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING)
        {
            if (CInputManager.Touches.Count > 0)
            {
                // While the final result screen is enabled, touches are ignored and the panel
                // keeps its current state.
                if (sceneHud.GetUiFinalResult().enabled == true)
                {
                    return;
                }

                Vector2 tPos = CUtil.GetRetinaPos(CInputManager.Touches[0].pos);
                // Flips y to a top-left origin on a 640-high screen; for example, retina y 600
                // becomes 40.
                tPos.y = 640 - tPos.y;

                if (sceneHud.rcHelp.Contains(tPos))
                {
                    if (CInputManager.Touches[0].phase == TouchPhase.Began)
                    {
                        m_beginHitArea = true;
                    }

                    if (m_beginHitArea == true)
                    {
                        setHelpView(true);
                    }
                }
                else
                {
                    setHelpView(false);
                    m_beginHitArea = false;

                }
            }
            else
            {
                setHelpView(false);
                m_beginHitArea = false;
            }
        }
    }

    private void setHelpPage()
    {
        GUIQuadObj dlgobj = mUiMgr.addUiSkin((int)UI_HELP.GAME_HELP_BG, -1, m_wndRect, new RectOffset(10, 10, 10, 10));

        // Icons sit in two columns at x 20 and 393, in rows at y 20, 155 and 302, in panel
        // coordinates.
        mUiMgr.addUi((int)UI_HELP.GAME_HELP_CHI, 20, 20);
        mUiMgr.setParent(null, dlgobj);
        mUiMgr.addUi((int)UI_HELP.GAME_HELP_PONG, 393, 20);
        mUiMgr.setParent(null, dlgobj);

        mUiMgr.addUi((int)UI_HELP.GAME_HELP_KANG, 20, 155);
        mUiMgr.setParent(null, dlgobj);
        mUiMgr.addUi((int)UI_HELP.GAME_HELP_RICHI, 393, 155);
        mUiMgr.setParent(null, dlgobj);

        mUiMgr.addUi((int)UI_HELP.GAME_HELP_AGARI, 20, 302);
        mUiMgr.setParent(null, dlgobj);
        mUiMgr.addUi((int)UI_HELP.GAME_HELP_CANCEL, 393, 302);
        mUiMgr.setParent(null, dlgobj);

        // Divider lines at y 132 and 280 separate the rows; each is stretched to 735 by 2, which
        // is the panel width of 775 minus 20 on each side.
        mUiMgr.addUi((int)UI_HELP.GAME_HELP_LINE, 20, 132);
        mUiMgr.setParent(null, dlgobj);
        mUiMgr.setSize(null, new Vector2(735, 2));
        mUiMgr.addUi((int)UI_HELP.GAME_HELP_LINE, 20, 280);
        mUiMgr.setParent(null, dlgobj);
        mUiMgr.setSize(null, new Vector2(735, 2));
    }

    void OnGUI()
    {
        if (!m_isView)
        {
            return;
        }

        CUtil.ReviseScale();

        int xx = (int)m_wndRect.xMin;
        int yy = (int)m_wndRect.yMin;
        int w = 226;
        int h = 30;

        CUtil.BeginFontScale();
        // Title x offsets 147 and 520 are each icon column plus 127, and each title sits 3 below
        // its icon's y; descriptions sit 35 below their title with double height.
        m_styLabel.normal.textColor = new Color(0.2784314f, 0.69411767f, 0);
        GUI.Label(CUtil.FontScaleRect(xx + 147, yy + 23, w, h), CStringTable.GetString("ST_HELP_CHI"), m_styLabel);

        m_styLabel.normal.textColor = new Color(0.05882353f, 0.7019608f, 1);
        GUI.Label(CUtil.FontScaleRect(xx + 520, yy + 23, w, h), CStringTable.GetString("ST_HELP_PON"), m_styLabel);

        m_styLabel.normal.textColor = new Color(0.5529412f, 0.33333334f, 1);
        GUI.Label(CUtil.FontScaleRect(xx + 147, yy + 158, w, h), CStringTable.GetString("ST_HELP_KAN"), m_styLabel);

        m_styLabel.normal.textColor = new Color(1f, 0.42352942f, 0);
        GUI.Label(CUtil.FontScaleRect(xx + 520, yy + 158, w, h), CStringTable.GetString("ST_HELP_RICHI"), m_styLabel);

        m_styLabel.normal.textColor = new Color(0.8784314f, 0.1254902f, 0);
        GUI.Label(CUtil.FontScaleRect(xx + 147, yy + 305, w, h), CStringTable.GetString("ST_HELP_AGARI"), m_styLabel);

        m_styLabel.normal.textColor = new Color(1, 1, 1);
        GUI.Label(CUtil.FontScaleRect(xx + 520, yy + 305, w, h), CStringTable.GetString("ST_HELP_PASS"), m_styLabel);

        // All six descriptions share this gray, so the color is set only once for them.
        m_styLabel.normal.textColor = new Color(0.5568628f, 0.5568628f, 0.5568628f);
        GUI.Label(CUtil.FontScaleRect(xx + 147, yy + 58, w, h * 2), CStringTable.GetString("ST_HELP_CHI_DESC"), m_styLabel);
        GUI.Label(CUtil.FontScaleRect(xx + 520, yy + 58, w, h * 2), CStringTable.GetString("ST_HELP_PON_DESC"), m_styLabel);
        GUI.Label(CUtil.FontScaleRect(xx + 147, yy + 193, w, h * 2), CStringTable.GetString("ST_HELP_KAN_DESC"), m_styLabel);
        GUI.Label(CUtil.FontScaleRect(xx + 520, yy + 193, w, h * 2), CStringTable.GetString("ST_HELP_RICHI_DESC"), m_styLabel);
        GUI.Label(CUtil.FontScaleRect(xx + 147, yy + 340, w, h * 2), CStringTable.GetString("ST_HELP_AGARI_DESC"), m_styLabel);
        GUI.Label(CUtil.FontScaleRect(xx + 520, yy + 340, w, h * 2), CStringTable.GetString("ST_HELP_PASS_DESC"), m_styLabel);

        CUtil.EndFontScale();
    }
}
