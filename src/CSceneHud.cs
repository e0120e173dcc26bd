/*
 * Collects the HUD's panel components, links each back to this object and hands them to the rest
 * of the game through getters. It also owns three pieces of state of its own: the floating text
 * meshes made by AddText, a modal notice window drawn from OnGUI, and an away-from-keyboard
 * counter. initHud has to run before the other methods are used, because it assigns uiInfo,
 * m_scpGame and m_fontId. ShowNotice only sets fields. OnGUI reads those fields on every GUI pass
 * and keeps drawing the window until one of its buttons hides it.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class CSceneHud : MonoBehaviour
{
    public CGame m_scpGame;
    public CGlobal m_scpGlobal;
    public GameObject m_refResultUi;
    public GameObject m_refFinalResultUi;
    public GameObject m_refTutorialUi;
    private CUiButton uiButton;
    public Rect rcHelp;
    public Rect rcExit;
    private bool m_meld_canceled;
    /// <summary>
    /// Starting screen positions of the four user bars. setCommonRect shifts these entries in
    /// place, so the runtime layout is these values plus that adjustment.
    /// </summary>
    public Vector2[] vUserBar =
    {
        new Vector2(94.0f, 453.0f),
        new Vector2(880.0f, 352.0f),
        new Vector2(600.0f, 4.0f),
        new Vector2(77.0f, 177.0f)
    };

    public Vector2 vUserBarSize = new Vector2(174.0f, 74.0f);
    private CUITileSet uiTileSet;
    private CUiDialog uiDialog;
    private CUiResult uiResult;
    private CUiGame uiGame;
    private CUiInfo uiInfo;
    private CUiUserInfo uiUserInfo;
    private CUiGuage uiGuage;
    private CUiGameTile uiGameTile;
    private CUiFinalResult uiFinalResult;
    private CUIDoraTileSet uiDoraTileSet;
    private CUiHelp uiHelp;
    private CUiBase mUiID;
    private Font m_fontId;
    /// <summary>
    /// Holds every text object created by AddText, so removeText and removeTexts can destroy them
    /// and drop them from tracking.
    /// </summary>
    private readonly List<GameObject> m_goText = new List<GameObject>();
    /// <summary>
    /// check_away_from_computer increments this and reset_away_from_computer clears it. A value of
    /// 2 or more counts as away.
    /// </summary>
    private uint m_away_from_computer_warning_count;

    // NoticeWindow
    private Rect m_rcNotice = new Rect(0, 0, 0, 0);
    /// <summary>
    /// Both callbacks are kept until a notice button is pressed. The single-button ShowNotice
    /// leaves m_callbackNo as it was, but that callback is not reachable while m_viewNoButton is
    /// false.
    /// </summary>
    private DelegateYES m_callbackYes;
    private DelegateNO m_callbackNo;
    private string m_msgNotice;
    private bool m_viewNotice;
    /// <summary>
    /// Chooses the layout in wndNotice: one centred OK button when false, a YES/NO pair when true.
    /// </summary>
    private bool m_viewNoButton;

    public void set_meld_canceled(bool _value)
    {
        m_meld_canceled = _value;
    }

    public bool get_meld_canceled()
    {
        return m_meld_canceled;
    }

    public CUiButton GetUiButton()
    {
        return uiButton;
    }

    public CUITileSet GetUiTileSet()
    {
        return uiTileSet;
    }

    public CUiDialog GetUiDialog()
    {
        return uiDialog;
    }

    public CUiResult GetUiResult()
    {
        return uiResult;
    }

    public CUiGame GetUiGame()
    {
        return uiGame;
    }

    public CUiInfo GetUiInfo()
    {
        return uiInfo;
    }

    public CUiUserInfo GetUiUserInfo()
    {
        return uiUserInfo;
    }

    public CUiGuage GetUiGuage()
    {
        return uiGuage;
    }

    public CUiGameTile GetUiGameTile()
    {
        return uiGameTile;
    }

    public CUiFinalResult GetUiFinalResult()
    {
        return uiFinalResult;
    }

    public CUIDoraTileSet GetUiDoraTileSet()
    {
        return uiDoraTileSet;
    }

    public CUiHelp GetUiHelp()
    {
        return uiHelp;
    }

    public CUiBase GetUiId()
    {
        return mUiID;
    }

    /// <summary>
    /// Sets the local player's avatar back to normal and zeroes the counter, so two more checks are
    /// needed before the player is marked away again.
    /// </summary>
    public void reset_away_from_computer()
    {
        uiInfo.set_avatar_status(GlobalDefines.MJ_PLAYER_CONNECT_STATE.MJ_PCS_NORMAL, m_scpGame.GetMyIndex());
        m_away_from_computer_warning_count = 0;
    }

    // 컴퓨터 이탈 여부에 따른 서버로 액션 보내기 금지 설정
    public bool get_away_from_computer()
    {
        // The first check leaves the count at 1, which still returns false. The second check
        // raises it to 2, which returns true.
        return m_away_from_computer_warning_count >= 2;
    }

    public void check_away_from_computer()
    {
        // Outside matchmaking the counter is left unchanged, so no avatar status is set here.
        if (m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING)
            return;

        m_away_from_computer_warning_count++;
        // On the second and every later call in matchmaking, the local player's avatar is set to
        // AWAY again.
        if (get_away_from_computer())
        {
            uiInfo.set_avatar_status(GlobalDefines.MJ_PLAYER_CONNECT_STATE.MJ_PCS_AWAY, m_scpGame.GetMyIndex());
        }
    }

    public void initHud()
    {
        CUtil.Log("&&& SCENE HUD : initHud() &&&");

        // The scene must contain objects named GlobalObject and Game. Both lookups are by name.
        GameObject go_global = GameObject.Find("GlobalObject");
        m_scpGlobal = go_global.GetComponent<CGlobal>();

        GameObject game = GameObject.Find("Game");

        // The tutorial lecture mode takes the CTutorial component and stores it in the CGame
        // field, which the language only allows because CTutorial is a CGame.
        switch (m_scpGlobal.gameMode)
        {
            case GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE:
                m_scpGame = game.GetComponent<CTutorial>();
                break;
            default:
                m_scpGame = game.GetComponent<CGame>();
                break;
        }

        // setCommonRect reads m_scpGlobal.gameMode, so it has to come after m_scpGlobal is
        // assigned above.
        setCommonRect();

        Transform parentTransform = transform.parent;
        GameObject parentObject = parentTransform.gameObject;

        // The two tile-set components are read from the parent object. Every panel after them is
        // read from this object.
        uiTileSet = (CUITileSet)parentObject.GetComponent(typeof(CUITileSet));
        if (uiTileSet == null)
        {
            CUtil.LogError("start SCENE HUD : Fail Load script : uiTileSet");
        }

        uiDoraTileSet = (CUIDoraTileSet)parentObject.GetComponent(typeof(CUIDoraTileSet));
        if (uiDoraTileSet == null)
        {
            CUtil.LogError("start SCENE HUD : Fail Load script : uiDoraTileSet");
        }

        // Each panel below goes through the same steps: fetch it from this GameObject, log if it
        // is missing, enable it, and give it this HUD so it can reach the other panels through the
        // getters.
        uiButton = (CUiButton)gameObject.GetComponent(typeof(CUiButton));
        if (uiButton == null)
            CUtil.LogError("start SCENE HUD : Fail Load script : uiButton");
        uiButton.enabled = true;
        uiButton.SetSceneHud(this);

        uiDialog = (CUiDialog)gameObject.GetComponent(typeof(CUiDialog));
        if (uiDialog == null)
            CUtil.LogError("start SCENE HUD : Fail Load script : uiDialog");
        uiDialog.enabled = true;
        uiDialog.SetSceneHud(this);

        uiResult = (CUiResult)gameObject.GetComponent(typeof(CUiResult));
        if (uiResult == null)
            CUtil.LogError("start SCENE HUD : Fail Load script : uiResult");
        uiResult.enabled = true;
        uiResult.SetSceneHud(this);

        uiGame = (CUiGame)gameObject.GetComponent(typeof(CUiGame));
        if (uiGame == null)
            CUtil.LogError("start SCENE HUD : Fail Load script : uiGame");
        uiGame.enabled = true;
        uiGame.SetSceneHud(this);

        uiInfo = (CUiInfo)gameObject.GetComponent(typeof(CUiInfo));
        if (uiInfo == null)
            CUtil.LogError("start SCENE HUD : Fail Load script : uiInfo");
        uiInfo.enabled = true;
        uiInfo.SetSceneHud(this);

        uiUserInfo = (CUiUserInfo)gameObject.GetComponent(typeof(CUiUserInfo));
        if (uiUserInfo == null)
            CUtil.LogError("start SCENE HUD : Fail Load script : uiUserInfo");
        uiUserInfo.enabled = true;
        uiUserInfo.SetSceneHud(this);


        uiGuage = (CUiGuage)gameObject.GetComponent(typeof(CUiGuage));
        if (uiGuage == null)
            CUtil.LogError("start SCENE HUD : Fail Load script : uiGuage");
        uiGuage.enabled = true;
        uiGuage.SetSceneHud(this);

        uiGameTile = (CUiGameTile)gameObject.GetComponent(typeof(CUiGameTile));
        if (uiGameTile == null)
            CUtil.LogError("start SCENE HUD : Fail Load script : uiGameTile");
        uiGameTile.enabled = true;
        uiGameTile.SetSceneHud(this);

        uiFinalResult = (CUiFinalResult)gameObject.GetComponent(typeof(CUiFinalResult));
        if (uiFinalResult == null)
            CUtil.LogError("start SCENE HUD : Fail Load script : uiFinalResult");
        uiFinalResult.enabled = true;
        uiFinalResult.SetSceneHud(this);

        uiHelp = (CUiHelp)gameObject.GetComponent(typeof(CUiHelp));
        if (uiHelp == null)
            CUtil.LogError("start SCENE HUD : Fail Load script : uiHelp");
        uiHelp.enabled = true;
        uiHelp.SetSceneHud(this);

        // The uiID child gets one group per GROUP_UiID entry before COUNT, then its layer and
        // image pack.
        GameObject goUiId = CUtil.FindChild(gameObject, "uiID");
        mUiID = (CUiBase)goUiId.GetComponent(typeof(CUiBase));
        mUiID.reserveGroup((int)GROUP_UiID.COUNT);
        mUiID.SetLayer(GUIManager.Layers.GUIID);
        mUiID.setPackImage("UiImage/common/", "userdata", "userdataXml");

        // AddText and getFixWidthString both read this font, so they depend on initHud having run.
        m_fontId = m_scpGlobal.GetFont(GlobalDefines.MJ_LANGUAGE_TYPE.MJLT_DEFAULT);

        if (m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
        {
            // uiGame is assigned above, so the tutorial can hide its buttons at this point.
            uiGame.hideButtonForTutorial();
        }
    }

    /// <summary>
    /// Each panel is null-checked, so cleanup skips any panel that initHud never assigned.
    /// removeTexts then destroys all tracked text objects.
    /// </summary>
    public void cleanUpUi()
    {
        if (uiFinalResult != null)
        {
            uiFinalResult.clean_up();
        }

        if (uiInfo != null)
        {
            uiInfo.clean_up();
        }

        if (uiUserInfo != null)
        {
            uiUserInfo.clean_up();
        }

        if (mUiID != null)
        {
            mUiID.clearGroups();
        }

        removeTexts();

        CUtil.Log("SCENEHUD - cleanUpUi()");
    }

    /// <summary>
    /// In matchmaking, rcHelp takes the right-edge slot that rcExit uses in other modes, rcExit is
    /// left unset, and bar 2 moves 91 right. In every mode, half of UiWideGab then pushes bars 0
    /// and 3 left and bars 1 and 2 right. For example, a gap of 100 moves bar 0 from x 94 to 44.
    /// </summary>
    private void setCommonRect()
    {
        if (m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING)
        {
            // Each 79-wide button sits 4 units in from the edge. With a UiWidth of 1280, help
            // starts at 1197. In other modes, help sits 89 units left of exit.
            rcHelp = new Rect(CUtil.UiWidth() - 83.0f, 4.0f, 79.0f, 75.0f);
            vUserBar[2].x += 91.0f;
        }
        else
        {
            rcHelp = new Rect(CUtil.UiWidth() - 172.0f, 4.0f, 79.0f, 75.0f);
            rcExit = new Rect(CUtil.UiWidth() - 83.0f, 4.0f, 79.0f, 75.0f);
        }

        float uiDiff = CUtil.UiWideGab() / 2.0f;
        vUserBar[0].x -= uiDiff;
        vUserBar[1].x += uiDiff;
        vUserBar[2].x += uiDiff;
        vUserBar[3].x -= uiDiff;
    }

    public GameObject AddText(
        GameObject parent,
        string text,
        Vector2 position,
        TextAnchor anchor
        )
    {
        var go = new GameObject();
        go.name = @"TEXT[" + text + "]";
        go.layer = LayerMask.NameToLayer("UITileLayer");
        go.transform.parent = parent.transform;
        // Both position components are negated and the x scale is negative, the same
        // negated-coordinate convention that CUiPhoto.setPosition uses for its quads.
        go.transform.localPosition = new Vector3(-position.x, -position.y, 1.0f);
        go.transform.localScale = new Vector3(-14.285714f, 14.285714f, 1.0f);
        go.transform.localRotation = Quaternion.identity;

        var textMesh = (TextMesh)go.AddComponent(typeof(TextMesh));
        textMesh.text = (string)text.Clone();
        textMesh.font = m_fontId;
        textMesh.anchor = anchor;

        var meshRenderer = (MeshRenderer)go.AddComponent(typeof(MeshRenderer));
        meshRenderer.receiveShadows = false;
        meshRenderer.castShadows = false;
        meshRenderer.material = m_fontId.material;

        // Tracking the object here is what lets removeTexts and cleanUpUi destroy it later.
        m_goText.Add(go); // 리스트넣기
        return go;
    }

    /// <summary>
    /// The object is both untracked and destroyed, so the caller should drop its reference.
    /// </summary>
    public void removeText(GameObject text)
    {
        m_goText.Remove(text); // 리스트제거
        Destroy(text);
    }

    // 프레임 별로 생성되어 있는 텍스르 Object 제거
    public void removeTexts()
    {
        // Destroy takes effect after the current frame, so the list is cleared straight away
        // rather than waiting for the objects to vanish.
        var go = m_goText.GetEnumerator();
        while (go.MoveNext())
        {
            Destroy(go.Current);
        }
        m_goText.Clear();
    }

    /// <summary>
    /// Measures str in m_fontId and scales the measurement by 10/7 before comparing it to width. If
    /// it fits, str comes back unchanged. Otherwise characters are removed from the end until the
    /// rest plus ".." fits. For example, a measured width of 80 scales to about 114, so with width
    /// 100 the string is cut. An empty string measures 0 and is returned as is. width must be at
    /// least the scaled size of ".." for the loop to stop.
    /// </summary>
    public string getFixWidthString(string str, int width)
    {
        var gs = new GUIStyle();
        gs.font = m_fontId;
        gs.wordWrap = false;

        Vector2 vFontSize = gs.CalcSize(new GUIContent(str));
        float scale = 10.0f / 7.0f;
        if ((vFontSize.x * scale) <= width)
        {
            return str;
        }
        else
        {
            Vector2 vDotSize = gs.CalcSize(new GUIContent(".."));
            // The full string has already failed the check, so the first cut happens before
            // measuring again.
            string currentStr = str.Substring(0, str.Length - 1);
            vFontSize = gs.CalcSize(new GUIContent(currentStr));
            while ((vFontSize.x + vDotSize.x) * scale > width)
            {
                currentStr = currentStr.Substring(0, currentStr.Length - 1);
                vFontSize = gs.CalcSize(new GUIContent(currentStr));
            }
            return currentStr + "..";
        }
    }

    /// <summary>
    /// True from ShowNotice until one of the window's buttons is pressed.
    /// </summary>
    public bool viewNotice()
    {
        return m_viewNotice;
    }

    public delegate void DelegateYES();

    /// <summary>
    /// Shows the single OK button. Only callbackOk runs when it is pressed.
    /// </summary>
    public void ShowNotice(string message, DelegateYES callbackOk)
    {
        m_callbackYes = callbackOk;
        m_viewNoButton = false;
        ShowNoticeWindow(message);
    }

    public delegate void DelegateNO();

    public void ShowNotice(string message, DelegateYES callbackYes, DelegateNO callbackNo)
    {
        m_callbackYes = callbackYes;
        m_callbackNo = callbackNo;
        m_viewNoButton = true;
        ShowNoticeWindow(message);
    }

    private void ShowNoticeWindow(string message)
    {
        m_viewNotice = true;

        m_msgNotice = message;
        // The height grows by 30 for each line after the first. Three lines give 221 + 60 = 281,
        // and the window is centred on screen.
        var str_list = message.Split(new[] { '\n' });
        m_rcNotice.width = 717;
        m_rcNotice.height = 221 + (str_list.Length - 1) * 30;
        m_rcNotice.x = (CUtil.UiWidth() - m_rcNotice.width) / 2;
        m_rcNotice.y = (CUtil.UiHeigth() - m_rcNotice.height) / 2;

        // The alert sound plays on every call, including one that replaces a notice already
        // showing.
        CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_POPALERT);
    }

    private void HideNotice()
    {
        m_viewNotice = false;
    }

    private void wndNotice(int wndId)
    {
        // adjustY is the extra height that the line count added. At a height of 281 it is 60,
        // which makes the text box 157 tall and drops the buttons to y 191.
        int adjustY = (int)m_rcNotice.height - 221;
        CUtil.DrawTextBox(new Rect(16, 16, 685, 97 + adjustY), m_msgNotice, TextAnchor.MiddleCenter, GUI.skin.box);

        CUtil.BeginFontScale();

        if (!m_viewNoButton)
        {
            // The OK button is centred at x (717 - 225) / 2 = 246.
            if (CGlobal.Button(CUtil.FontScaleRect((m_rcNotice.width - 225) / 2, 131 + adjustY, 225, 56), CStringTable.GetString("ST_OK")))
            {
                if (m_callbackYes != null)
                {
                    m_callbackYes();
                }

                // HideNotice runs after the callback. A callback that opens another notice
                // therefore has that notice hidden at once.
                HideNotice();
            }
        }
        else
        {
            // YES at 126 and NO at 366, each 225 wide, leave 126 on both outer sides and 15
            // between the two buttons.
            if (CGlobal.Button(CUtil.FontScaleRect(126, 131 + adjustY, 225, 56), CStringTable.GetString("ST_YES")))
            {
                if (m_callbackYes != null)
                {
                    m_callbackYes();
                }

                HideNotice();
            }

            if (CGlobal.Button(CUtil.FontScaleRect(366, 131 + adjustY, 225, 56), CStringTable.GetString("ST_NO")))
            {
                if (m_callbackNo != null)
                {
                    m_callbackNo();
                }

                HideNotice();
            }
        }
        CUtil.EndFontScale();
    }

    // Unity OnGUI 부분
    private void OnGUI()
    {
        // Nothing is drawn unless a notice is active. GUI.Window calls wndNotice to lay out the
        // contents.
        if (!m_viewNotice)
        {
            return;
        }

        CUtil.ReviseScale();
        GUI.skin = m_scpGlobal.m_skin;
        GUI.Window(0, m_rcNotice, wndNotice, string.Empty);
        GUI.BringWindowToFront(0);
    }

    /// <summary>
    /// Group indices reserved in mUiID. initHud reserves COUNT groups, so any new group must be
    /// added before COUNT.
    /// </summary>
    public enum GROUP_UiID
    {
        USER_INFO = 0,
        FINAL_RESULT,

        COUNT
    }
};
