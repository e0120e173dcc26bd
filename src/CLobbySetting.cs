/*
 * Runs a lobby settings page in Unity's immediate-mode GUI: a left window lists five categories
 * and a right window shows the device, account, photo, title or flag panel for the selected one.
 * Start loads two packed image sets and builds every button and position once. OnGUI redraws both
 * windows each frame, and the panels read and write shared state under m_scpLobby.m_scpGlobal.
 * Device choices are saved at once, while photo, title and flag choices only set a changed flag
 * that Exit turns into server packets. Non-device categories need AccessPersonalSetting, and
 * Update and Enter fall back to the device panel when it fails.
 */
using UnityEngine;


public class CLobbySetting : CLobbyBasePage
{
    /// <summary>
    /// Categories shown in the left window. Each value is used as an index into m_btnCategory,
    /// CATEGORI_TEXT_NORMAL and CATEGORI_TEXT_SELECTED, so the order of these values and of those
    /// arrays must stay the same. MAX only sizes m_btnCategory and is not a category.
    /// </summary>
    public enum eSettingCategory
    {
        eSC_DEVICE = 0,
        eSC_ACCOUNT = 1,
        eSC_PHOTO = 2,
        eSC_TITLE = 3,
        eSC_FLAG = 4,
        MAX = 5
    };


    /// <summary>
    /// Label image drawn for each category button while it is not selected, indexed by
    /// eSettingCategory. For example, index 2 (eSC_PHOTO) draws eIL_TITLE_PHOTO_NORMAL. It needs
    /// one entry per category below MAX, because LeftWindow indexes it with every button index.
    /// </summary>
    readonly eImageLocal[] CATEGORI_TEXT_NORMAL =
    {
        eImageLocal.eIL_TITLE_DEVICE_NORMAL,
        eImageLocal.eIL_TITLE_ACCOUNT_NORMAL,
        eImageLocal.eIL_TITLE_PHOTO_NORMAL,
        eImageLocal.eIL_TITLE_TITLE_NORMAL,
        eImageLocal.eIL_TITLE_FLAG_NORMAL
    };

    /// <summary>
    /// Laid out like CATEGORI_TEXT_NORMAL. LeftWindow draws these labels instead for the button
    /// whose mOn is set, on top of the eIC_TITLE_OVER highlight.
    /// </summary>
    readonly eImageLocal[] CATEGORI_TEXT_SELECTED =
    {
        eImageLocal.eIL_TITLE_DEVICE_SELECTED,
        eImageLocal.eIL_TITLE_ACCOUNT_SELECTED,
        eImageLocal.eIL_TITLE_PHOTO_SELECTED,
        eImageLocal.eIL_TITLE_TITLE_SELECTED,
        eImageLocal.eIL_TITLE_FLAG_SELECTED
    };

    /// <summary>
    /// Indices into the common image pack m_ImagePackCommon. Each value is cast to int and passed
    /// to the pack's Draw calls, so a member's position selects the image, and inserting or
    /// reordering members changes what is drawn. eIC_INVALID is not passed to any draw call in this
    /// class.
    /// </summary>
    enum eImageCommon
    {
        eIC_DEVICE_SOUND_ICON_MAX = 0,
        eIC_DEVICE_SOUND_ICON_MIN,
        eIC_FLAG_AUSTRALIA,
        eIC_FLAG_BELGIUM,
        eIC_FLAG_BULGARIA,
        eIC_FLAG_CANADA,
        eIC_FLAG_CHINA,
        eIC_FLAG_CROATIA,
        eIC_FLAG_CZECH,
        eIC_FLAG_DENMARK,
        eIC_FLAG_DEUTSCHLAND,
        eIC_FLAG_ESPANA,
        eIC_FLAG_ESTONIA,
        eIC_FLAG_EU,
        eIC_FLAG_FINLAND,
        eIC_FLAG_FRANCE,
        eIC_FLAG_GREECE,
        eIC_FLAG_HONGKONG,
        eIC_FLAG_HUNGARY,
        eIC_FLAG_INDONESIA,
        eIC_FLAG_IRELAND,
        eIC_FLAG_ITALIA,
        eIC_FLAG_JAPAN,
        eIC_FLAG_KOREA,
        eIC_FLAG_LATVIA,
        eIC_FLAG_LIECHTENSTEIN,
        eIC_FLAG_LITHUANIA,
        eIC_FLAG_LUXEMBOURG,
        eIC_FLAG_MACEDONIA,
        eIC_FLAG_MALAYSIA,
        eIC_FLAG_MALTA,
        eIC_FLAG_MARK,
        eIC_FLAG_MOLDOVA,
        eIC_FLAG_MONTENEGRO,
        eIC_FLAG_NEDERLAND,
        eIC_FLAG_NEWZEALAND,
        eIC_FLAG_NORWAY,
        eIC_FLAG_OSTERREICH,
        eIC_FLAG_PHILIPPINES,
        eIC_FLAG_POLAND,
        eIC_FLAG_PORTUGAL,
        eIC_FLAG_PUERTORICO,
        eIC_FLAG_ROMANIA,
        eIC_FLAG_RUSSIA,
        eIC_FLAG_SINGAPORE,
        eIC_FLAG_SLOVAKIA,
        eIC_FLAG_SLOVENIA,
        eIC_FLAG_SWEDEN,
        eIC_FLAG_SWITZELAND,
        eIC_FLAG_TAIPEI,
        eIC_FLAG_THAILAND,
        eIC_FLAG_TURKEY,
        eIC_FLAG_UK,
        eIC_FLAG_US,
        eIC_FLAG_VIETNAM,
        eIC_TITLE_ARROW,
        eIC_TITLE_OVER,
        eIC_INVALID = -1
    };

    /// <summary>
    /// Indices into m_ImagePackLocal, which Start loads from the folder named after the current
    /// language. As with eImageCommon, the numeric value picks the image, so the order must stay in
    /// step with the pack's contents.
    /// </summary>
    enum eImageLocal
    {
        eIL_ACCOUNT_ADD = 0,
        eIL_ACCOUNT_TITLE_CONTACT,
        eIL_ACCOUNT_TITLE_EMAIL,
        eIL_ACCOUNT_TITLE_INTRO,
        eIL_ACCOUNT_TITLE_PASSWORD,
        eIL_ACCOUNT_TITLE_SNS,
        eIL_ACCOUNT_TITLE_NICKNAME,
        eIL_DEVICE_BGM,
        eIL_DEVICE_LANGUAGE,
        eIL_DEVICE_PAE,
        eIL_DEVICE_SOUND,
        eIL_DEVICE_TABLE,
        eIL_FLAG_TITLE_ASIA_PACIFIC,
        eIL_FLAG_TITLE_EUROPE,
        eIL_FLAG_TITLE_NORTH_AMERICA,
        eIL_TITLE,
        eIL_TITLE_ACCOUNT,
        eIL_TITLE_ACCOUNT_NORMAL,
        eIL_TITLE_ACCOUNT_SELECTED,
        eIL_TITLE_DEVICE,
        eIL_TITLE_DEVICE_NORMAL,
        eIL_TITLE_DEVICE_SELECTED,
        eIL_TITLE_FLAG,
        eIL_TITLE_FLAG_NORMAL,
        eIL_TITLE_FLAG_SELECTED,
        eIL_TITLE_PHOTO,
        eIL_TITLE_PHOTO_NORMAL,
        eIL_TITLE_PHOTO_SELECTED,
        eIL_TITLE_TITLE,
        eIL_TITLE_TITLE_NORMAL,
        eIL_TITLE_TITLE_SELECTED
    }

    /// <summary>
    /// Drives the flag panel: Start and FlagWindow both walk these values in numeric order. Members
    /// whose names start with "UI_" are region headers and get no button, and every other member
    /// gets one toggle button, so moving a member moves its flag on screen. As written there are 13
    /// members under UI_ASIA, 36 under UI_EUROPE, 3 under UI_N_AMERICA and DEFAULT under UI_ETC,
    /// which makes 53 buttons.
    /// </summary>
    public enum FLAG_UI
    {
        UI_ASIA = 0,
        JAPAN,
        KOREA,
        SINGAPORE,
        CHINA,
        INDONESIA,
        HONGKONG,
        MALAYSIA,
        TAIPEI,
        AUSTRALIA,
        NEWZEALAND,
        PHILIPPINES,
        THAILAND,
        VIETNAM,

        UI_EUROPE,
        EU,
        BELGIUM,
        BULGARIA,
        CZECH,
        DENMARK,
        DEUTSCHLAND,
        ESTONIA,
        ESPANA,
        FRANCE,
        GREECE,
        CROATIA,
        IRELAND,
        ITALIA,
        LATVIA,
        LIECHTENSTEIN,
        LITHUANIA,
        LUXEMBOURG,
        MACEDONIA,
        HUNGARY,
        MALTA,
        MOLDOVA,
        MONTENEGRO,
        NEDERLAND,
        NORWAY,
        OSTERREICH,
        POLAND,
        PORTUGAL,
        ROMANIA,
        RUSSIA,
        SLOVAKIA,
        SLOVENIA,
        SWITZELAND,
        FINLAND,
        SWEDEN,
        TURKEY,
        UK,

        UI_N_AMERICA,
        US,
        CANADA,
        PUERTORICO,

        UI_ETC,
        DEFAULT
    }


    /// <summary>
    /// Lobby component on the same GameObject, fetched in Awake. Nearly every piece of state this
    /// page reads or writes is reached through it and its m_scpGlobal.
    /// </summary>
    [HideInInspector] public CLobby m_scpLobby;

    /// <summary>
    /// Category list window and panel window rectangles. Start sets both and widens them by
    /// m_wideGap.
    /// </summary>
    Rect m_rcLeftWindow;
    Rect m_rcRightWindow;

    /// <summary>
    /// Background shared by both windows. Start gives it a 56-pixel top border, so the header part
    /// of the image keeps its height while the window stretches.
    /// </summary>
    GUIStyle m_styleWindow = new GUIStyle();

    GUIStyle m_styleItemBox = new GUIStyle();

    /// <summary>
    /// Half of the extra width reported by CUtil.UiWideGab. It is added to widths and x offsets so
    /// the layout grows on wider screens. For example, a gap of 100 makes this 50 and the right
    /// window 734 wide.
    /// </summary>
    float m_wideGap;

    /// <summary>
    /// Text-button style used by every CGlobal.Button on the panels (select photo, delete account,
    /// change, create account, contact and intro), not only on the photo panel.
    /// </summary>
    GUIStyle m_stylePhoto = new GUIStyle();

    /// <summary>
    /// One toggle per category, stacked 66 pixels apart in the left window.
    /// </summary>
    CToggleButton[] m_btnCategory = new CToggleButton[(int)eSettingCategory.MAX];

    CPackTexture m_ImagePackLocal = new CPackTexture();
    CPackTexture m_ImagePackCommon = new CPackTexture();

    /// <summary>
    /// Touch-drag scrolling for the right panel. Update feeds it CInputManager.Touches and stores
    /// the result in m_ptScrollPosition, which every panel's scroll view also reads and writes.
    /// Nothing resets the position when the category changes.
    /// </summary>
    CScrollViewHelper m_scrollViewHelper = new CScrollViewHelper(new Rect());
    Vector2 m_ptScrollPosition;

    eSettingCategory m_eActiveCategory;

    /// <summary>
    /// Indexed by MJ_LANGUAGE_TYPE. Start gives a rect and images only to the JAPANESE, KOREAN and
    /// ENGLISH entries.
    /// </summary>
    CToggleButton[] m_btnLanguage = new CToggleButton[(int)GlobalDefines.MJ_LANGUAGE_TYPE.MAX];
    /// <summary>
    /// Nine tile-back buttons indexed by MJ_TILE_BACK_TYPE. DeviceWindow casts the clicked index
    /// straight back to that enum and saves it, so array index and enum value must agree.
    /// </summary>
    CToggleButton[] m_btnTileColor = new CToggleButton[9];
    /// <summary>
    /// Sixteen table buttons indexed by MJ_TABLE_TYPE. As with tiles, the clicked index is cast
    /// straight back to the enum and saved.
    /// </summary>
    CToggleButton[] m_btnTableColor = new CToggleButton[16];

    CButton m_btnFacebook = new CButton();
    CButton m_btnTwitter = new CButton();

    /// <summary>
    /// Five built-in portrait buttons. Button i stands for default image number i + 1.
    /// </summary>
    CToggleButton[] m_btnDefaultImage = new CToggleButton[5];
    /// <summary>
    /// Default image number picked in PhotoWindow. It is kept here so ChangeDefaultImage can apply
    /// it later, even when it runs as a dialog callback. A value of -1 means nothing is pending.
    /// </summary>
    int m_changeDefaultImageCandidate = -1;

    /// <summary>
    /// Set when a built-in portrait is applied during this visit. Enter clears it and Exit sends
    /// the update if it is set.
    /// </summary>
    bool m_bChangedPhoto;

    /// <summary>
    /// Sized for title numbers 1 to 100. m_txtrTitle[i - 1] holds the texture for title i, while
    /// m_btnTitle is indexed by the on-screen order of owned titles.
    /// </summary>
    CToggleButton[] m_btnTitle = new CToggleButton[100];
    Texture2D[] m_txtrTitle = new Texture2D[100];
    /// <summary>
    /// Number of owned titles, counted by UpdateTitleInfo. TitleWindow uses it only to size its
    /// scroll content.
    /// </summary>
    int m_nTitleCount;
    /// <summary>
    /// Set when the equipped title changes during this visit. Enter clears it and Exit sends the
    /// equipped index.
    /// </summary>
    bool m_bChangedTitle;

    /// <summary>
    /// Created in Start with one entry per non-header FLAG_UI member.
    /// </summary>
    CToggleButton[] m_btnFlag;
    /// <summary>
    /// Height of the flag scroll content. FlagWindow stores it at the end of each layout pass, so
    /// each frame uses the previous frame's result. The 421 only covers the first pass.
    /// </summary>
    int maxFlagY = 421;
    /// <summary>
    /// Set when a different country flag is picked. Enter clears it and Exit sends the country.
    /// </summary>
    bool m_bChangedFlag;

    /// <summary>
    /// Picks the common-pack image for a flag entry. DEFAULT, the "UI_" region headers and any
    /// member without a case all map to eIC_FLAG_MARK.
    /// </summary>
    private eImageCommon CountryToCommonImage(FLAG_UI flag)
    {
        switch (flag)
        {
            case FLAG_UI.AUSTRALIA: return eImageCommon.eIC_FLAG_AUSTRALIA;
            case FLAG_UI.BELGIUM: return eImageCommon.eIC_FLAG_BELGIUM;
            case FLAG_UI.BULGARIA: return eImageCommon.eIC_FLAG_BULGARIA;
            case FLAG_UI.CANADA: return eImageCommon.eIC_FLAG_CANADA;
            case FLAG_UI.CHINA: return eImageCommon.eIC_FLAG_CHINA;
            case FLAG_UI.CROATIA: return eImageCommon.eIC_FLAG_CROATIA;
            case FLAG_UI.CZECH: return eImageCommon.eIC_FLAG_CZECH;
            case FLAG_UI.DENMARK: return eImageCommon.eIC_FLAG_DENMARK;
            case FLAG_UI.DEUTSCHLAND: return eImageCommon.eIC_FLAG_DEUTSCHLAND;
            case FLAG_UI.ESPANA: return eImageCommon.eIC_FLAG_ESPANA;
            case FLAG_UI.ESTONIA: return eImageCommon.eIC_FLAG_ESTONIA;
            case FLAG_UI.EU: return eImageCommon.eIC_FLAG_EU;
            case FLAG_UI.FINLAND: return eImageCommon.eIC_FLAG_FINLAND;
            case FLAG_UI.FRANCE: return eImageCommon.eIC_FLAG_FRANCE;
            case FLAG_UI.GREECE: return eImageCommon.eIC_FLAG_GREECE;
            case FLAG_UI.HONGKONG: return eImageCommon.eIC_FLAG_HONGKONG;
            case FLAG_UI.HUNGARY: return eImageCommon.eIC_FLAG_HUNGARY;
            case FLAG_UI.INDONESIA: return eImageCommon.eIC_FLAG_INDONESIA;
            case FLAG_UI.IRELAND: return eImageCommon.eIC_FLAG_IRELAND;
            case FLAG_UI.ITALIA: return eImageCommon.eIC_FLAG_ITALIA;
            case FLAG_UI.JAPAN: return eImageCommon.eIC_FLAG_JAPAN;
            case FLAG_UI.KOREA: return eImageCommon.eIC_FLAG_KOREA;
            case FLAG_UI.LATVIA: return eImageCommon.eIC_FLAG_LATVIA;
            case FLAG_UI.LIECHTENSTEIN: return eImageCommon.eIC_FLAG_LIECHTENSTEIN;
            case FLAG_UI.LITHUANIA: return eImageCommon.eIC_FLAG_LITHUANIA;
            case FLAG_UI.LUXEMBOURG: return eImageCommon.eIC_FLAG_LUXEMBOURG;
            case FLAG_UI.MACEDONIA: return eImageCommon.eIC_FLAG_MACEDONIA;
            case FLAG_UI.MALAYSIA: return eImageCommon.eIC_FLAG_MALAYSIA;
            case FLAG_UI.MALTA: return eImageCommon.eIC_FLAG_MALTA;
            case FLAG_UI.DEFAULT: return eImageCommon.eIC_FLAG_MARK;
            case FLAG_UI.MOLDOVA: return eImageCommon.eIC_FLAG_MOLDOVA;
            case FLAG_UI.MONTENEGRO: return eImageCommon.eIC_FLAG_MONTENEGRO;
            case FLAG_UI.NEDERLAND: return eImageCommon.eIC_FLAG_NEDERLAND;
            case FLAG_UI.NEWZEALAND: return eImageCommon.eIC_FLAG_NEWZEALAND;
            case FLAG_UI.NORWAY: return eImageCommon.eIC_FLAG_NORWAY;
            case FLAG_UI.OSTERREICH: return eImageCommon.eIC_FLAG_OSTERREICH;
            case FLAG_UI.PHILIPPINES: return eImageCommon.eIC_FLAG_PHILIPPINES;
            case FLAG_UI.POLAND: return eImageCommon.eIC_FLAG_POLAND;
            case FLAG_UI.PORTUGAL: return eImageCommon.eIC_FLAG_PORTUGAL;
            case FLAG_UI.PUERTORICO: return eImageCommon.eIC_FLAG_PUERTORICO;
            case FLAG_UI.ROMANIA: return eImageCommon.eIC_FLAG_ROMANIA;
            case FLAG_UI.RUSSIA: return eImageCommon.eIC_FLAG_RUSSIA;
            case FLAG_UI.SINGAPORE: return eImageCommon.eIC_FLAG_SINGAPORE;
            case FLAG_UI.SLOVAKIA: return eImageCommon.eIC_FLAG_SLOVAKIA;
            case FLAG_UI.SLOVENIA: return eImageCommon.eIC_FLAG_SLOVENIA;
            case FLAG_UI.SWEDEN: return eImageCommon.eIC_FLAG_SWEDEN;
            case FLAG_UI.SWITZELAND: return eImageCommon.eIC_FLAG_SWITZELAND;
            case FLAG_UI.TAIPEI: return eImageCommon.eIC_FLAG_TAIPEI;
            case FLAG_UI.THAILAND: return eImageCommon.eIC_FLAG_THAILAND;
            case FLAG_UI.TURKEY: return eImageCommon.eIC_FLAG_TURKEY;
            case FLAG_UI.UK: return eImageCommon.eIC_FLAG_UK;
            case FLAG_UI.US: return eImageCommon.eIC_FLAG_US;
            case FLAG_UI.VIETNAM: return eImageCommon.eIC_FLAG_VIETNAM;
            default: return eImageCommon.eIC_FLAG_MARK;
        }
    }

    /// <summary>
    /// Maps a flag entry to the country code stored in m_cMessageInfo.country and later sent to the
    /// server. Anything without a case, including the "UI_" headers, becomes COUNTRY.DEFAULT, so a
    /// new country needs a case here as well as in CountryToCommonImage.
    /// </summary>
    private GlobalDefines.COUNTRY FlagToCountry(FLAG_UI flag)
    {
        switch (flag)
        {
            case FLAG_UI.TAIPEI: return GlobalDefines.COUNTRY.TAIPEI;
            case FLAG_UI.KOREA: return GlobalDefines.COUNTRY.KOREA;
            case FLAG_UI.DEFAULT: return GlobalDefines.COUNTRY.DEFAULT;
            case FLAG_UI.JAPAN: return GlobalDefines.COUNTRY.JAPAN;
            case FLAG_UI.CANADA: return GlobalDefines.COUNTRY.CANADA;
            case FLAG_UI.US: return GlobalDefines.COUNTRY.US;
            case FLAG_UI.MALAYSIA: return GlobalDefines.COUNTRY.MALAYSIA;
            case FLAG_UI.SINGAPORE: return GlobalDefines.COUNTRY.SINGAPORE;
            case FLAG_UI.VIETNAM: return GlobalDefines.COUNTRY.VIETNAM;
            case FLAG_UI.THAILAND: return GlobalDefines.COUNTRY.THAILAND;
            case FLAG_UI.CHINA: return GlobalDefines.COUNTRY.CHINA;
            case FLAG_UI.INDONESIA: return GlobalDefines.COUNTRY.INDONESIA;
            case FLAG_UI.HONGKONG: return GlobalDefines.COUNTRY.HONGKONG;
            case FLAG_UI.AUSTRALIA: return GlobalDefines.COUNTRY.AUSTRALIA;
            case FLAG_UI.NEWZEALAND: return GlobalDefines.COUNTRY.NEWZEALAND;
            case FLAG_UI.PHILIPPINES: return GlobalDefines.COUNTRY.PHILIPPINES;
            case FLAG_UI.RUSSIA: return GlobalDefines.COUNTRY.RUSSIA;
            case FLAG_UI.EU: return GlobalDefines.COUNTRY.EU;
            case FLAG_UI.BELGIUM: return GlobalDefines.COUNTRY.BELGIUM;
            case FLAG_UI.BULGARIA: return GlobalDefines.COUNTRY.BULGARIA;
            case FLAG_UI.CZECH: return GlobalDefines.COUNTRY.CZECH;
            case FLAG_UI.DENMARK: return GlobalDefines.COUNTRY.DENMARK;
            case FLAG_UI.DEUTSCHLAND: return GlobalDefines.COUNTRY.DEUTSCHLAND;
            case FLAG_UI.ESTONIA: return GlobalDefines.COUNTRY.ESTONIA;
            case FLAG_UI.ESPANA: return GlobalDefines.COUNTRY.ESPANA;
            case FLAG_UI.FRANCE: return GlobalDefines.COUNTRY.FRANCE;
            case FLAG_UI.GREECE: return GlobalDefines.COUNTRY.GREECE;
            case FLAG_UI.CROATIA: return GlobalDefines.COUNTRY.CROATIA;
            case FLAG_UI.IRELAND: return GlobalDefines.COUNTRY.IRELAND;
            case FLAG_UI.ITALIA: return GlobalDefines.COUNTRY.ITALIA;
            case FLAG_UI.LATVIA: return GlobalDefines.COUNTRY.LATVIA;
            case FLAG_UI.LIECHTENSTEIN: return GlobalDefines.COUNTRY.LIECHTENSTEIN;
            case FLAG_UI.LITHUANIA: return GlobalDefines.COUNTRY.LITHUANIA;
            case FLAG_UI.LUXEMBOURG: return GlobalDefines.COUNTRY.LUXEMBOURG;
            case FLAG_UI.MACEDONIA: return GlobalDefines.COUNTRY.MACEDONIA;
            case FLAG_UI.HUNGARY: return GlobalDefines.COUNTRY.HUNGARY;
            case FLAG_UI.MALTA: return GlobalDefines.COUNTRY.MALTA;
            case FLAG_UI.MOLDOVA: return GlobalDefines.COUNTRY.MOLDOVA;
            case FLAG_UI.MONTENEGRO: return GlobalDefines.COUNTRY.MONTENEGRO;
            case FLAG_UI.NEDERLAND: return GlobalDefines.COUNTRY.NEDERLAND;
            case FLAG_UI.NORWAY: return GlobalDefines.COUNTRY.NORWAY;
            case FLAG_UI.OSTERREICH: return GlobalDefines.COUNTRY.OSTERREICH;
            case FLAG_UI.POLAND: return GlobalDefines.COUNTRY.POLAND;
            case FLAG_UI.PORTUGAL: return GlobalDefines.COUNTRY.PORTUGAL;
            case FLAG_UI.ROMANIA: return GlobalDefines.COUNTRY.ROMANIA;
            case FLAG_UI.SLOVAKIA: return GlobalDefines.COUNTRY.SLOVAKIA;
            case FLAG_UI.SLOVENIA: return GlobalDefines.COUNTRY.SLOVENIA;
            case FLAG_UI.SWITZELAND: return GlobalDefines.COUNTRY.SWITZELAND;
            case FLAG_UI.FINLAND: return GlobalDefines.COUNTRY.FINLAND;
            case FLAG_UI.SWEDEN: return GlobalDefines.COUNTRY.SWEDEN;
            case FLAG_UI.TURKEY: return GlobalDefines.COUNTRY.TURKEY;
            case FLAG_UI.UK: return GlobalDefines.COUNTRY.UK;
            case FLAG_UI.PUERTORICO: return GlobalDefines.COUNTRY.PUERTORICO;
            default: return GlobalDefines.COUNTRY.DEFAULT;
        }
    }




    /// <summary>
    /// Fetches the lobby component in Awake, which Unity runs before Start, because Start and every
    /// other method dereference m_scpLobby.
    /// </summary>
    void Awake()
    {
        m_scpLobby = (CLobby)gameObject.GetComponent(typeof(CLobby));
    }

	/// <summary>
	/// One-time set-up in this order: compute the layout from the screen gap, load the
	/// language-specific and common image packs, and create every button with its rect and images.
	/// The last step switches on the tile and table colours saved in the settings. The panels draw
	/// these buttons without null checks, so they depend on this having run.
	/// </summary>
	void Start()
	{
        m_wideGap = CUtil.UiWideGab() / 2f;

        // Both windows start 89 pixels down and are 470 tall. The right window begins 3 pixels
        // after the left one ends (5 + 264 = 269, then 272), and both grow by m_wideGap.
        m_rcLeftWindow = new Rect(5, 89, 264 + m_wideGap, 470);
        m_rcRightWindow = new Rect(272 + m_wideGap, 89, 684 + m_wideGap, 470);
        // The drag-scroll area is the right window minus its 56-pixel header: 89 + 56 = 145 down
        // and 470 - 56 = 414 tall.
        m_scrollViewHelper.SetContextRect(new Rect(272 + m_wideGap, 145, 684 + m_wideGap, 414));


        // 이미지 로딩
        string baseDirectory = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/UiSetting/";
        // Images without text come from this shared folder. The language folder built on the
        // previous line is only read here in Start, which is why a language change in DeviceWindow
        // reloads the scene.
        string baseDirectoryCommon = "UiImage/common/UiLobby/UiSetting/";

        m_styleWindow.normal.background = CResourceManager.Instance.Load(baseDirectoryCommon + "styleWindow", "png") as Texture2D;
        // The border keeps the image's corners and 56-pixel header fixed while its middle
        // stretches to the window size.
        m_styleWindow.border = new RectOffset(6, 6, 56, 6);
        GUIStyle itemStyle = new GUIStyle();
        itemStyle.normal.background = CResourceManager.Instance.Load(baseDirectoryCommon + "styleList", "png") as Texture2D;
        itemStyle.border = new RectOffset(3, 3, 3, 3);


        // Buttons are stacked from y 56 in steps of 66, so category 4 (flag) sits at y 320. Only
        // the first is switched on below, matching m_eActiveCategory being set to eSC_DEVICE.
        for (int i = 0; i < m_btnCategory.Length; ++i)
        {
            m_btnCategory[i] = new CToggleButton();
            m_btnCategory[i].setStyle(itemStyle);
            m_btnCategory[i].setRect(new Rect(3, 56 + 66 * i, 258 + m_wideGap, 66));
            m_btnCategory[i].mOn = false;
        }
        m_btnCategory[0].mOn = true;

        // Each pack pairs one texture with an XML description read from the same folder. The Draw
        // calls later pass an enum value to pick an image out of it.
        m_ImagePackLocal.mTexture = CResourceManager.Instance.Load(baseDirectory + "setting_local", "png") as Texture2D;
        TextAsset xml = CResourceManager.Instance.Load(baseDirectory + "setting_local_xml", "xml") as TextAsset;
        m_ImagePackLocal.readXml(xml.text);

        m_ImagePackCommon.mTexture = CResourceManager.Instance.Load(baseDirectoryCommon + "setting_common", "png") as Texture2D;
        xml = CResourceManager.Instance.Load(baseDirectoryCommon + "setting_common_xml", "xml") as TextAsset;
        m_ImagePackCommon.readXml(xml.text);

        m_ptScrollPosition.x = 0;
        m_ptScrollPosition.y = 0;

        m_eActiveCategory = eSettingCategory.eSC_DEVICE;

        // Every language slot gets a button so that the loops in DeviceWindow and
        // AllLanguageButtonRelease can touch each index. Only the three buttons set up below get a
        // rect and images.
        for (int i = 0; i < m_btnLanguage.Length; ++i)
            m_btnLanguage[i] = new CToggleButton();

        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.JAPANESE].setFilePath(baseDirectoryCommon);
        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.JAPANESE].setEnable(true);
        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.JAPANESE].mOn = false;
        // The three language buttons sit side by side at y 13: x 330 (width 110), 440 (width 113)
        // and 553 (width 112). Each one starts where the previous one ends.
        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.JAPANESE].setRect(CUtil.FontScaleRect(330 + m_wideGap, 13, 110, 39));
        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.JAPANESE].setStyle("setup_device_language_btn_japan_normal", CButton.eStyle.BS_NORMAL);
        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.JAPANESE].setStyle("setup_device_language_btn_japan_over", CButton.eStyle.BS_TOUCH);
        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.JAPANESE].setStyle("setup_device_language_btn_japan_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.KOREAN].setFilePath(baseDirectoryCommon);
        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.KOREAN].setEnable(true);
        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.KOREAN].mOn = false;
        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.KOREAN].setRect(CUtil.FontScaleRect(440 + m_wideGap, 13, 113, 39));
        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.KOREAN].setStyle("setup_device_language_btn_korea_normal", CButton.eStyle.BS_NORMAL);
        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.KOREAN].setStyle("setup_device_language_btn_korea_over", CButton.eStyle.BS_TOUCH);
        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.KOREAN].setStyle("setup_device_language_btn_korea_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.ENGLISH].setFilePath(baseDirectoryCommon);
        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.ENGLISH].setEnable(true);
        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.ENGLISH].mOn = false;
        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.ENGLISH].setRect(CUtil.FontScaleRect(553 + m_wideGap, 13, 112, 39));
        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.ENGLISH].setStyle("setup_device_language_btn_english_normal", CButton.eStyle.BS_NORMAL);
        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.ENGLISH].setStyle("setup_device_language_btn_english_over", CButton.eStyle.BS_TOUCH);
        m_btnLanguage[(int)GlobalDefines.MJ_LANGUAGE_TYPE.ENGLISH].setStyle("setup_device_language_btn_english_over", CButton.eStyle.BS_NORMAL_ON);

        // Switches on the button for the language in use, so clicking it again does nothing in
        // DeviceWindow.
        m_btnLanguage[(int)m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageType()].mOn = true;

        bool btnEnable = true;

        for (int i = 0; i < m_btnTileColor.Length; ++i)
        {
            m_btnTileColor[i] = new CToggleButton();
            m_btnTileColor[i].setFilePath(baseDirectoryCommon);
            m_btnTileColor[i].setEnable(btnEnable);
            m_btnTileColor[i].mOn = false;
        }

        // Green is only a starting state, replaced at the end of Start by the saved tile type.
        // Swatches are 53 wide on a 57-pixel pitch (205, 262, 319, …): eight in the row at y 211,
        // with the pattern swatch below the last one at y 254.
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.GREEN].mOn = true;
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.GREEN].setRect(CUtil.FontScaleRect(205 + m_wideGap, 211, 53, 38));
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.GREEN].setStyle("setup_device_pae_btn_green_normal", CButton.eStyle.BS_NORMAL);
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.GREEN].setStyle("setup_device_pae_btn_green_over", CButton.eStyle.BS_TOUCH);
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.GREEN].setStyle("setup_device_pae_btn_green_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.BLUE].setRect(CUtil.FontScaleRect(262 + m_wideGap, 211, 53, 38));
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.BLUE].setStyle("setup_device_pae_btn_blue_normal", CButton.eStyle.BS_NORMAL);
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.BLUE].setStyle("setup_device_pae_btn_blue_over", CButton.eStyle.BS_TOUCH);
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.BLUE].setStyle("setup_device_pae_btn_blue_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.YELLOW].setRect(CUtil.FontScaleRect(319 + m_wideGap, 211, 53, 38));
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.YELLOW].setStyle("setup_device_pae_btn_yellow_normal", CButton.eStyle.BS_NORMAL);
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.YELLOW].setStyle("setup_device_pae_btn_yellow_over", CButton.eStyle.BS_TOUCH);
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.YELLOW].setStyle("setup_device_pae_btn_yellow_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.RED].setRect(CUtil.FontScaleRect(376 + m_wideGap, 211, 53, 38));
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.RED].setStyle("setup_device_pae_btn_red_normal", CButton.eStyle.BS_NORMAL);
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.RED].setStyle("setup_device_pae_btn_red_over", CButton.eStyle.BS_TOUCH);
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.RED].setStyle("setup_device_pae_btn_red_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.VIOLET].setRect(CUtil.FontScaleRect(433 + m_wideGap, 211, 53, 38));
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.VIOLET].setStyle("setup_device_pae_btn_violet_normal", CButton.eStyle.BS_NORMAL);
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.VIOLET].setStyle("setup_device_pae_btn_violet_over", CButton.eStyle.BS_TOUCH);
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.VIOLET].setStyle("setup_device_pae_btn_violet_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.COBALTBLUE].setRect(CUtil.FontScaleRect(490 + m_wideGap, 211, 53, 38));
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.COBALTBLUE].setStyle("setup_device_pae_btn_cobalt_blue_normal", CButton.eStyle.BS_NORMAL);
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.COBALTBLUE].setStyle("setup_device_pae_btn_cobalt_blue_over", CButton.eStyle.BS_TOUCH);
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.COBALTBLUE].setStyle("setup_device_pae_btn_cobalt_blue_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.OLIVEGREEN].setRect(CUtil.FontScaleRect(547 + m_wideGap, 211, 53, 38));
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.OLIVEGREEN].setStyle("setup_device_pae_btn_olive_green_normal", CButton.eStyle.BS_NORMAL);
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.OLIVEGREEN].setStyle("setup_device_pae_btn_olive_green_over", CButton.eStyle.BS_TOUCH);
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.OLIVEGREEN].setStyle("setup_device_pae_btn_olive_green_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.GRAY].setRect(CUtil.FontScaleRect(604 + m_wideGap, 211, 53, 38));
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.GRAY].setStyle("setup_device_pae_btn_gray_normal", CButton.eStyle.BS_NORMAL);
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.GRAY].setStyle("setup_device_pae_btn_gray_over", CButton.eStyle.BS_TOUCH);
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.GRAY].setStyle("setup_device_pae_btn_gray_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.PATTERNBLACK].setRect(CUtil.FontScaleRect(604 + m_wideGap, 254, 53, 38));
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.PATTERNBLACK].setStyle("setup_device_pae_btn_pattern_normal", CButton.eStyle.BS_NORMAL);
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.PATTERNBLACK].setStyle("setup_device_pae_btn_pattern_over", CButton.eStyle.BS_TOUCH);
        m_btnTileColor[(int)GlobalDefines.MJ_TILE_BACK_TYPE.PATTERNBLACK].setStyle("setup_device_pae_btn_pattern_over", CButton.eStyle.BS_NORMAL_ON);


        // Table swatches use the same pitch: the eight plain colours at y 320 and the eight
        // pattern colours at y 363.
        for (int i = 0; i < m_btnTableColor.Length; ++i)
        {
            m_btnTableColor[i] = new CToggleButton();
            m_btnTableColor[i].setFilePath(baseDirectoryCommon);
            m_btnTableColor[i].setEnable(btnEnable);
            m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.GREEN].mOn = false;
        }

        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.GREEN].mOn = true;
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.GREEN].setRect(CUtil.FontScaleRect(205 + m_wideGap, 320, 53, 38));
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.GREEN].setStyle("setup_device_pae_btn_green_normal", CButton.eStyle.BS_NORMAL);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.GREEN].setStyle("setup_device_pae_btn_green_over", CButton.eStyle.BS_TOUCH);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.GREEN].setStyle("setup_device_pae_btn_green_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.BLUE].setRect(CUtil.FontScaleRect(262 + m_wideGap, 320, 53, 38));
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.BLUE].setStyle("setup_device_pae_btn_blue_normal", CButton.eStyle.BS_NORMAL);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.BLUE].setStyle("setup_device_pae_btn_blue_over", CButton.eStyle.BS_TOUCH);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.BLUE].setStyle("setup_device_pae_btn_blue_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.YELLOW].setRect(CUtil.FontScaleRect(319 + m_wideGap, 320, 53, 38));
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.YELLOW].setStyle("setup_device_pae_btn_yellow_normal", CButton.eStyle.BS_NORMAL);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.YELLOW].setStyle("setup_device_pae_btn_yellow_over", CButton.eStyle.BS_TOUCH);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.YELLOW].setStyle("setup_device_pae_btn_yellow_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.RED].setRect(CUtil.FontScaleRect(376 + m_wideGap, 320, 53, 38));
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.RED].setStyle("setup_device_pae_btn_red_normal", CButton.eStyle.BS_NORMAL);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.RED].setStyle("setup_device_pae_btn_red_over", CButton.eStyle.BS_TOUCH);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.RED].setStyle("setup_device_pae_btn_red_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.VIOLET].setRect(CUtil.FontScaleRect(433 + m_wideGap, 320, 53, 38));
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.VIOLET].setStyle("setup_device_pae_btn_violet_normal", CButton.eStyle.BS_NORMAL);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.VIOLET].setStyle("setup_device_pae_btn_violet_over", CButton.eStyle.BS_TOUCH);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.VIOLET].setStyle("setup_device_pae_btn_violet_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.COBALTBLUE].setRect(CUtil.FontScaleRect(490 + m_wideGap, 320, 53, 38));
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.COBALTBLUE].setStyle("setup_device_pae_btn_cobalt_blue_normal", CButton.eStyle.BS_NORMAL);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.COBALTBLUE].setStyle("setup_device_pae_btn_cobalt_blue_over", CButton.eStyle.BS_TOUCH);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.COBALTBLUE].setStyle("setup_device_pae_btn_cobalt_blue_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.OLIVEGREEN].setRect(CUtil.FontScaleRect(547 + m_wideGap, 320, 53, 38));
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.OLIVEGREEN].setStyle("setup_device_pae_btn_olive_green_normal", CButton.eStyle.BS_NORMAL);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.OLIVEGREEN].setStyle("setup_device_pae_btn_olive_green_over", CButton.eStyle.BS_TOUCH);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.OLIVEGREEN].setStyle("setup_device_pae_btn_olive_green_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.GRAY].setRect(CUtil.FontScaleRect(604 + m_wideGap, 320, 53, 38));
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.GRAY].setStyle("setup_device_pae_btn_gray_normal", CButton.eStyle.BS_NORMAL);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.GRAY].setStyle("setup_device_pae_btn_gray_over", CButton.eStyle.BS_TOUCH);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.GRAY].setStyle("setup_device_pae_btn_gray_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNGREEN].setRect(CUtil.FontScaleRect(205 + m_wideGap, 363, 53, 38));
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNGREEN].setStyle("setup_device_pae_btn_pattern_green_normal", CButton.eStyle.BS_NORMAL);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNGREEN].setStyle("setup_device_pae_btn_pattern_green_over", CButton.eStyle.BS_TOUCH);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNGREEN].setStyle("setup_device_pae_btn_pattern_green_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNBLUE].setRect(CUtil.FontScaleRect(262 + m_wideGap, 363, 53, 38));
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNBLUE].setStyle("setup_device_pae_btn_pattern_saint_blue_normal", CButton.eStyle.BS_NORMAL);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNBLUE].setStyle("setup_device_pae_btn_pattern_saint_blue_over", CButton.eStyle.BS_TOUCH);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNBLUE].setStyle("setup_device_pae_btn_pattern_saint_blue_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNYELLOW].setRect(CUtil.FontScaleRect(319 + m_wideGap, 363, 53, 38));
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNYELLOW].setStyle("setup_device_pae_btn_pattern_yellow_normal", CButton.eStyle.BS_NORMAL);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNYELLOW].setStyle("setup_device_pae_btn_pattern_yellow_over", CButton.eStyle.BS_TOUCH);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNYELLOW].setStyle("setup_device_pae_btn_pattern_yellow_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNRED].setRect(CUtil.FontScaleRect(376 + m_wideGap, 363, 53, 38));
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNRED].setStyle("setup_device_pae_btn_pattern_red_normal", CButton.eStyle.BS_NORMAL);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNRED].setStyle("setup_device_pae_btn_pattern_red_over", CButton.eStyle.BS_TOUCH);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNRED].setStyle("setup_device_pae_btn_pattern_red_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNVIOLET].setRect(CUtil.FontScaleRect(433 + m_wideGap, 363, 53, 38));
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNVIOLET].setStyle("setup_device_pae_btn_pattern_violet_normal", CButton.eStyle.BS_NORMAL);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNVIOLET].setStyle("setup_device_pae_btn_pattern_violet_over", CButton.eStyle.BS_TOUCH);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNVIOLET].setStyle("setup_device_pae_btn_pattern_violet_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNCOBALTBLUE].setRect(CUtil.FontScaleRect(490 + m_wideGap, 363, 53, 38));
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNCOBALTBLUE].setStyle("setup_device_pae_btn_pattern_cobalt_blue_normal", CButton.eStyle.BS_NORMAL);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNCOBALTBLUE].setStyle("setup_device_pae_btn_pattern_cobalt_blue_over", CButton.eStyle.BS_TOUCH);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNCOBALTBLUE].setStyle("setup_device_pae_btn_pattern_cobalt_blue_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNOLIVEGREEN].setRect(CUtil.FontScaleRect(547 + m_wideGap, 363, 53, 38));
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNOLIVEGREEN].setStyle("setup_device_pae_btn_pattern_olive_green_normal", CButton.eStyle.BS_NORMAL);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNOLIVEGREEN].setStyle("setup_device_pae_btn_pattern_olive_green_over", CButton.eStyle.BS_TOUCH);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNOLIVEGREEN].setStyle("setup_device_pae_btn_pattern_olive_green_over", CButton.eStyle.BS_NORMAL_ON);

        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNGRAY].setRect(CUtil.FontScaleRect(604 + m_wideGap, 363, 53, 38));
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNGRAY].setStyle("setup_device_pae_btn_pattern_gray_normal", CButton.eStyle.BS_NORMAL);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNGRAY].setStyle("setup_device_pae_btn_pattern_gray_over", CButton.eStyle.BS_TOUCH);
        m_btnTableColor[(int)GlobalDefines.MJ_TABLE_TYPE.PATTERNGRAY].setStyle("setup_device_pae_btn_pattern_gray_over", CButton.eStyle.BS_NORMAL_ON);

        // The BS_DISABLE image is what shows after Enter disables this button for the account type
        // used to log in.
        m_btnFacebook.setFilePath(baseDirectoryCommon);
        m_btnFacebook.setRect(new Rect(206 + m_wideGap, 209, 227, 42));
        m_btnFacebook.setStyle("setup_sns_btn_facebook_normal", CButton.eStyle.BS_NORMAL);
        m_btnFacebook.setStyle("setup_sns_btn_facebook_pressed", CButton.eStyle.BS_TOUCH);
        m_btnFacebook.setStyle("setup_account_sns_facebook_selected", CButton.eStyle.BS_DISABLE);

        m_btnTwitter.setFilePath(baseDirectoryCommon);
        m_btnTwitter.setRect(new Rect(438 + m_wideGap, 209, 227, 42));
        m_btnTwitter.setStyle("setup_sns_btn_twitter_normal", CButton.eStyle.BS_NORMAL);
        m_btnTwitter.setStyle("setup_sns_btn_twitter_pressed", CButton.eStyle.BS_TOUCH);
        m_btnTwitter.setStyle("setup_account_sns_twitter_selected", CButton.eStyle.BS_DISABLE);

        m_styleItemBox.normal.background = CResourceManager.Instance.Load(baseDirectoryCommon + "setup_img_btn_normal", "png") as Texture2D;
        m_styleItemBox.active.background = CResourceManager.Instance.Load(baseDirectoryCommon + "setup_img_btn_over", "png") as Texture2D;
        m_styleItemBox.border = new RectOffset(24, 24, 42, 23);

        // Text-button look: a stretched image with 7/6-pixel borders and centred light-grey
        // caption text.
        m_stylePhoto.normal.background = CResourceManager.Instance.Load(baseDirectoryCommon + "setup_text_btn_normal", "png") as Texture2D;
        m_stylePhoto.active.background = CResourceManager.Instance.Load(baseDirectoryCommon + "setup_text_btn_over", "png") as Texture2D;
        m_stylePhoto.border = new RectOffset(7, 7, 6, 6);
        m_stylePhoto.normal.textColor = new Color(0.8f, 0.8f, 0.8f);
        m_stylePhoto.alignment = TextAnchor.MiddleCenter;


        // photos

        for (int i = 0; i < m_btnDefaultImage.Length; ++i)
        {
            m_btnDefaultImage[i] = new CToggleButton();
            m_btnDefaultImage[i].setFilePath(baseDirectoryCommon);
            m_btnDefaultImage[i].setEnable(btnEnable);
            m_btnDefaultImage[i].mOn = false;

            // Four portraits per row on a 130-pixel pitch, with rows 148 apart, so i = 4 wraps to
            // x 151, y 162 (plus a quarter of the gap). PhotoWindow repeats this formula to place
            // each portrait inside its button, so both must change together.
            float x = 151 + (i % 4) * 130 + m_wideGap / 2;
            float y = 14 + (i / 4) * 148;

            m_btnDefaultImage[i].setRect(new Rect(x, y, 123, 140));
            m_btnDefaultImage[i].SetBorder(new RectOffset(26, 26, 42, 24));
            m_btnDefaultImage[i].setStyle("setup_img_btn_normal", CButton.eStyle.BS_NORMAL);
            m_btnDefaultImage[i].setStyle("setup_img_btn_over", CButton.eStyle.BS_TOUCH);
            m_btnDefaultImage[i].setStyle("setup_img_btn_over", CButton.eStyle.BS_NORMAL_ON);
        }

        for (int i = 0; i < m_btnTitle.Length; ++i)
        {
            m_btnTitle[i] = new CToggleButton();
            m_btnTitle[i].setFilePath(baseDirectoryCommon);
            m_btnTitle[i].setEnable(btnEnable);
            m_btnTitle[i].mOn = false;

            // Three titles per row on a 174-pixel pitch, with rows 80 apart. For example, index 4
            // lands at x 185, y 94 before the gap is added. TitleWindow uses the same grid with an
            // inset for the title image.
            float x = 11 + (i % 3) * 174;
            float y = 14 + (i / 3) * 80;

            m_btnTitle[i].setRect(new Rect(x + m_wideGap / 2, y, 166, 72));
            m_btnTitle[i].SetBorder(new RectOffset(26, 26, 42, 24));
            m_btnTitle[i].setStyle("setup_img_btn_normal", CButton.eStyle.BS_NORMAL);
            m_btnTitle[i].setStyle("setup_img_btn_over", CButton.eStyle.BS_TOUCH);
            m_btnTitle[i].setStyle("setup_img_btn_over", CButton.eStyle.BS_NORMAL_ON);
            m_btnTitle[i].setStyle("setup_img_btn_over", CButton.eStyle.BS_TOUCH_ON);
        }

        for (int i = 0; i < m_txtrTitle.Length; ++i)
        {
            // Loads textures by title number with a three-digit suffix, so slot 0 loads
            // "title_001". A slot without an asset stays null and is logged.
            m_txtrTitle[i] = CResourceManager.Instance.Load("UiImage/common/Title/title_" + ((i + 1).ToString("D3")), "png") as Texture2D;
            if (m_txtrTitle[i] == null)
                CUtil.Log("###########" + "UiImage/common/Title/title_" + ((i + 1).ToString("D3")));
        }

        // Counts the FLAG_UI members that are not "UI_" headers to size m_btnFlag. FlagWindow
        // advances its button index over the same members in the same order, so each flag keeps
        // the same button.
        int flagCount = 0;
        foreach (FLAG_UI flag in System.Enum.GetValues(typeof(FLAG_UI)))
        {
            string str = flag.ToString();
            if (!str.StartsWith("UI_"))
                ++flagCount;
        }
        m_btnFlag = new CToggleButton[flagCount];

        for (int i = 0; i < m_btnFlag.Length; ++i)
        {
            m_btnFlag[i] = new CToggleButton();
            m_btnFlag[i].setFilePath(baseDirectoryCommon);
            m_btnFlag[i].setEnable(btnEnable);
            m_btnFlag[i].mOn = false;
            m_btnFlag[i].SetBorder(new RectOffset(26, 26, 42, 24));
            m_btnFlag[i].setStyle("setup_img_btn_normal", CButton.eStyle.BS_NORMAL);
            m_btnFlag[i].setStyle("setup_img_btn_over", CButton.eStyle.BS_TOUCH);
            m_btnFlag[i].setStyle("setup_img_btn_over", CButton.eStyle.BS_NORMAL_ON);
        }


        // Clears the starting states set above and switches on the saved table and tile types. The
        // saved value is used directly as an array index, so it must lie within the 16 or 9
        // buttons.
        AllTableColorButtonRelease();
        m_btnTableColor[(int)m_scpLobby.m_scpGlobal.m_scpSetting.m_eTableType].mOn = true;

        AllTileColorButtonRelease();
        m_btnTileColor[(int)m_scpLobby.m_scpGlobal.m_scpSetting.m_eTileBackType].mOn = true;

    }

    /// <summary>
    /// A switch to any category other than device first calls the lobby's CheckDeviceID; when that
    /// returns true, the switch is dropped and nothing changes. Otherwise EnterOnlineContents runs
    /// for the setting page before the switch. The category buttons' on states are then rebuilt so
    /// that only the active one is on.
    /// </summary>
    void SetActiveCategory(eSettingCategory category)
    {
        if (category != eSettingCategory.eSC_DEVICE)
        {
            if (m_scpLobby.CheckDeviceID())
                return;
            m_scpLobby.EnterOnlineContents(CLobby.eLobbyPage.eLP_SETTING);
        }

        m_eActiveCategory = category;

        for (int i = 0; i < m_btnCategory.Length; ++i)
        {
            // The null check lets this loop run even if the category buttons have not been created
            // yet.
            if (m_btnCategory[i] != null)
                m_btnCategory[i].mOn = (i == (int)m_eActiveCategory);
        }
    }

    /// <summary>
    /// Access needs the game connection at SGS_LOGGED_IN or later, and a non-device account type.
    /// </summary>
    bool AccessPersonalSetting()
    {
        // The >= test depends on SG_STATE listing the states after SGS_LOGGED_IN with higher
        // values.
        return m_scpLobby.m_scpGlobal.m_scpSocketGame.get_state() >= CSocketGame.SG_STATE.SGS_LOGGED_IN
            && !(CPacket.eAccountType.eAT_DEVICE == m_scpLobby.m_scpGlobal.LastLoginAccoutType);
    }

    /// <summary>
    /// Runs only while the lobby page GUI is enabled. If access to personal settings is lost while
    /// a personal category is open (for example, the game connection state falls below logged-in),
    /// it falls back to the device category. It then applies touch-drag scrolling to the shared
    /// scroll position.
    /// </summary>
    void Update()
    {
        if (m_scpLobby.IsPageGUIEnable())
        {
            if (m_eActiveCategory != eSettingCategory.eSC_DEVICE)
            {
                if (!AccessPersonalSetting())
                    SetActiveCategory(eSettingCategory.eSC_DEVICE);
            }

            m_ptScrollPosition = m_scrollViewHelper.Update(m_ptScrollPosition, CInputManager.Touches);
        }
    }


    /// <summary>
    /// Sends the right window (ID 4) and then the left window (ID 3) to the back. These IDs match
    /// the GUI.Window calls in OnGUI.
    /// </summary>
    public override void BringWindowToBack()
    {
        GUI.BringWindowToBack(4);
        GUI.BringWindowToBack(3);
    }
    


    /// <summary>
    /// Each GUI pass draws the left window with ID 3 and one right window with ID 4, chosen by
    /// m_eActiveCategory. Because every category reuses ID 4, switching category swaps the window's
    /// contents instead of adding a window. GUI.enabled follows the lobby page state, so all
    /// controls stop responding while it is off. BeginGUI and EndGUI from the base page wrap the
    /// drawing.
    /// </summary>
    void OnGUI()
    {
        BeginGUI();
        GUI.enabled = m_scpLobby.IsPageGUIEnable();
        GUI.depth = m_nDepth;
        GUI.skin = m_scpLobby.m_scpGlobal.m_skin;
        GUI.Window(3, m_rcLeftWindow, LeftWindow, string.Empty, m_styleWindow);
        switch (m_eActiveCategory)
        {
            case eSettingCategory.eSC_DEVICE: GUI.Window(4, m_rcRightWindow, DeviceWindow, string.Empty, m_styleWindow); break;
            case eSettingCategory.eSC_ACCOUNT: GUI.Window(4, m_rcRightWindow, AccountWindow, string.Empty, m_styleWindow); break;
            case eSettingCategory.eSC_PHOTO: GUI.Window(4, m_rcRightWindow, PhotoWindow, string.Empty, m_styleWindow); break;
            case eSettingCategory.eSC_TITLE: GUI.Window(4, m_rcRightWindow, TitleWindow, string.Empty, m_styleWindow); break;
            case eSettingCategory.eSC_FLAG: GUI.Window(4, m_rcRightWindow, FlagWindow, string.Empty, m_styleWindow); break;
            default: CUtil.LogError("wrong category: " + m_eActiveCategory); break;
        }
        // Draws the close-window image at each window's top-left corner, 2 pixels in, using the
        // lobby's local pack.
        m_scpLobby.PackTexLocal.Draw((int)CLobby.PACK_LOCAL.MAIN_CLOSE_WINDOW, (int)m_rcLeftWindow.x + 2, (int)m_rcLeftWindow.y + 2, false);
        m_scpLobby.PackTexLocal.Draw((int)CLobby.PACK_LOCAL.MAIN_CLOSE_WINDOW, (int)m_rcRightWindow.x + 2, (int)m_rcRightWindow.y + 2, false);

        EndGUI();
    }

    /// <summary>
    /// Draws the page title and arrow, then each category row. A click on a row that is not already
    /// on calls SetActiveCategory, which may refuse the switch. Each row's label image is chosen
    /// from the button's mOn after the click has been handled.
    /// </summary>
    void LeftWindow(int nWindowID)
    {
        m_ImagePackLocal.Draw((int)eImageLocal.eIL_TITLE, 15, 13, false);

        m_ImagePackCommon.Draw((int)eImageCommon.eIC_TITLE_ARROW, 229+(int)m_wideGap, 16, false);

        for (int i = 0; i < m_btnCategory.Length; ++i)
        {
            if (m_btnCategory[i].OnGuiEx())
            {
                if (!m_btnCategory[i].mOn)
                {
                    SetActiveCategory((eSettingCategory)i);
                }
            }

            eImageLocal imageType = CATEGORI_TEXT_NORMAL[i];

            if (m_btnCategory[i].mOn)
            {
                m_ImagePackCommon.DrawWide((int)eImageCommon.eIC_TITLE_OVER, m_btnCategory[i].getRect(), false);
                imageType = CATEGORI_TEXT_SELECTED[i];
            }

            // Each label is drawn at x 15, 18 pixels below the top of its button row.
            m_ImagePackLocal.Draw((int)imageType, 15, (int)m_btnCategory[i].getRect().y + 18, false);
        }
    }


    /// <summary>
    /// Each release helper clears every button in its group so the caller can switch exactly one
    /// on, which gives the groups radio-button behaviour.
    /// </summary>
    void AllLanguageButtonRelease()
    {
        for (int i = 0; i < m_btnLanguage.Length; ++i)
        {
            m_btnLanguage[i].mOn = false;
        }
    }

    void AllTileColorButtonRelease()
    {
        for (int i = 0; i < m_btnTileColor.Length; ++i)
        {
            m_btnTileColor[i].mOn = false;
        }
    }

    void AllTableColorButtonRelease()
    {
        for (int i = 0; i < m_btnTableColor.Length; ++i)
        {
            m_btnTableColor[i].mOn = false;
        }
    }

    /// <summary>
    /// Draws the device panel inside a font-scaled scroll view. The language, tile colour and table
    /// colour groups act as radio buttons, the two sliders change volumes live, and outside Android
    /// an extra row plays the intro movie. BeginFontScale and BeginScrollView are closed in reverse
    /// order at the end of the method.
    /// </summary>
    void DeviceWindow(int nWindowID)
    {
        Rect scrollRect = new Rect(0, 0 + 56, 684 + m_wideGap, 411);
        Rect subRect = new Rect(0, 0, 664 + m_wideGap, 482);
        // On Android the content is 66 pixels shorter (482 becomes 416) because the intro row at y
        // 434 is not drawn there, so the view does not scroll to an empty row.
        if (Application.platform == RuntimePlatform.Android)
            subRect.height -= 66;
        m_ImagePackLocal.Draw((int)eImageLocal.eIL_TITLE_DEVICE, 15, 13, false);

        CUtil.BeginFontScale();

        m_ptScrollPosition = GUI.BeginScrollView(CUtil.FontScaleRect(scrollRect), m_ptScrollPosition, CUtil.FontScaleRect(subRect), false, false);




        // Separator lines under each row. The first rows are 66 tall (64, 130, 196), and the tile
        // and table rows are 109 tall (196 to 305 to 414).
        GUI.Box(CUtil.FontScaleRect(3, 64, scrollRect.width - 6, 3.5f), string.Empty, m_scpLobby.CustomStyle("ListLine"));
        GUI.Box(CUtil.FontScaleRect(3, 130, scrollRect.width - 6, 3.5f), string.Empty, m_scpLobby.CustomStyle("ListLine"));
        GUI.Box(CUtil.FontScaleRect(3, 196, scrollRect.width - 6, 3.5f), string.Empty, m_scpLobby.CustomStyle("ListLine"));
        GUI.Box(CUtil.FontScaleRect(3, 305, scrollRect.width - 6, 3.5f), string.Empty, m_scpLobby.CustomStyle("ListLine"));
        GUI.Box(CUtil.FontScaleRect(3, 414, scrollRect.width - 6, 3.5f), string.Empty, m_scpLobby.CustomStyle("ListLine"));
        GUI.Box(CUtil.FontScaleRect(3, 480, scrollRect.width - 6, 3.5f), string.Empty, m_scpLobby.CustomStyle("ListLine"));

        //언어를 변경
        m_ImagePackLocal.DrawFontScale((int)eImageLocal.eIL_DEVICE_LANGUAGE, 15, 18, true);

        for (int i = 0; i < m_btnLanguage.Length; ++i)
        {
            // Clicking a language other than the current one switches the group, calls
            // ChangeLanguage and reloads the "lobby" scene. The reload is needed because the
            // language folder of the local pack is only read in Start.
            if (m_btnLanguage[i].OnGuiExDisableRelease())
                if (!m_btnLanguage[i].mOn)
                {
                    AllLanguageButtonRelease();
                    m_btnLanguage[i].mOn = true;
                    m_scpLobby.m_scpGlobal.ChangeLanguage((GlobalDefines.MJ_LANGUAGE_TYPE)i);
                    Application.LoadLevel("lobby");
                }
        }

        //BGM 사운드
        m_ImagePackLocal.DrawFontScale((int)eImageLocal.eIL_DEVICE_BGM, 15, 84, true);
        m_ImagePackCommon.DrawFontScale((int)eImageCommon.eIC_DEVICE_SOUND_ICON_MIN, 433 + (int)m_wideGap, 109, true);
        m_ImagePackCommon.DrawFontScale((int)eImageCommon.eIC_DEVICE_SOUND_ICON_MAX, 641 + (int)m_wideGap, 109, true);
        // Each frame the slider starts from the sound manager's current volume and writes back
        // only when the value moved, so an untouched slider never calls SetBGMVolume.
        float slider = CSoundManager.Instance.GetBGMVolume();
        float nvalue = GUI.HorizontalSlider(CUtil.FontScaleRect(433 + m_wideGap, 89, 222, 32), slider, 0.0f, 1.0f);
        if (slider != nvalue)
        {
            slider = nvalue;
            CSoundManager.Instance.SetBGMVolume(slider);
        }

        m_ImagePackLocal.DrawFontScale((int)eImageLocal.eIL_DEVICE_SOUND, 15, 150, true);
        m_ImagePackCommon.DrawFontScale((int)eImageCommon.eIC_DEVICE_SOUND_ICON_MIN, 433 + (int)m_wideGap, 175, true);
        m_ImagePackCommon.DrawFontScale((int)eImageCommon.eIC_DEVICE_SOUND_ICON_MAX, 641 + (int)m_wideGap, 175, true);
        slider = CSoundManager.Instance.GetSFXVolume();
        nvalue = GUI.HorizontalSlider(CUtil.FontScaleRect(433 + m_wideGap, 155, 222, 32), slider, 0.0f, 1.0f);
        if (slider != nvalue)
        {
            slider = nvalue;
            CSoundManager.Instance.SetSFXVolume(slider);
            // While the SFX slider moves, a looping timer sound tagged "sfx_vol_test" plays so the
            // new level can be heard. It is stopped just below as soon as no touches remain.
            CSoundManager.Instance.PlaySoundLoop(CSoundManager.SFX.SYS_TIMER, 0, "sfx_vol_test");
        }

        //볼륨 테스트용 사운드 재생중단
        if (CInputManager.Touches.Count == 0)
        {
            CSoundManager.Instance.StopSoundLoop("sfx_vol_test");
        }
        // Volumes go to PlayerPrefs only when a touch ends, and only if they differ from the
        // stored value, so dragging a slider does not write every frame.
        foreach (TouchInput touch in CInputManager.Touches)
        {
            if (touch.phase == TouchPhase.Ended)
            {
                float data = CSoundManager.Instance.GetBGMVolume();
                if (data != PlayerPrefs.GetFloat("bgm volume"))
                    PlayerPrefs.SetFloat("bgm volume", data);

                data = CSoundManager.Instance.GetSFXVolume();
                if (data != PlayerPrefs.GetFloat("sfx volume"))
                    PlayerPrefs.SetFloat("sfx volume", data);
            }
        }


        //패 색상 변경
        m_ImagePackLocal.DrawFontScale((int)eImageLocal.eIL_DEVICE_PAE, 15, 216, true);
        // A click on a tile colour that is not already on replaces the saved tile-back type with
        // the button index cast to MJ_TILE_BACK_TYPE, then SaveSetting persists it at once.
        for (int i = 0; i < m_btnTileColor.Length; ++i)
        {
            if (m_btnTileColor[i].OnGuiExDisableRelease())
                if (!m_btnTileColor[i].mOn)
                {
                    AllTileColorButtonRelease();
                    m_btnTileColor[i].mOn = true;
                    m_scpLobby.m_scpGlobal.m_scpSetting.m_eTileBackType = (GlobalDefines.MJ_TILE_BACK_TYPE)(0 + i);
                    m_scpLobby.m_scpGlobal.m_scpSetting.SaveSetting();
                }
        }

        //테이블 색상 변경
        m_ImagePackLocal.DrawFontScale((int)eImageLocal.eIL_DEVICE_TABLE, 15, 325, true);
        // Same radio pattern for table colours: the index becomes MJ_TABLE_TYPE and is saved
        // immediately.
        for (int i = 0; i < m_btnTableColor.Length; ++i)
        {
            if (m_btnTableColor[i].OnGuiExDisableRelease())
                if (!m_btnTableColor[i].mOn)
                {
                    AllTableColorButtonRelease();
                    m_btnTableColor[i].mOn = true;
                    m_scpLobby.m_scpGlobal.m_scpSetting.m_eTableType = (GlobalDefines.MJ_TABLE_TYPE)(0 + i);
                    m_scpLobby.m_scpGlobal.m_scpSetting.SaveSetting();
                }
        }

        // The intro row sits at y 434 (18 + 416), inside the 66 pixels removed from subRect on
        // Android. Its caption comes from the string table.
        if (Application.platform != RuntimePlatform.Android)
        {
            int offset = 416;
            m_ImagePackLocal.DrawFontScale((int)eImageLocal.eIL_ACCOUNT_TITLE_INTRO, 15, 18 + offset, true);

            if (CGlobal.Button(CUtil.FontScaleRect(440 + m_wideGap, 11 + offset, 217, 40), CStringTable.GetString("ST_PLAY_INTRO"), m_stylePhoto))
            {
                // Plays the movie full screen on black, and any input cancels it.
                Handheld.PlayFullScreenMovie("Opening.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
            }
        }
        // Ends the scroll view before the font scaling, the reverse of the order in which they
        // were begun.
        GUI.EndScrollView();
        CUtil.EndFontScale();
    }

    /// <summary>
    /// Draws nothing while personal access is missing, until Update switches back to device. Rows
    /// are 66 apart: nickname, masked password, new account, SNS links, email and contact. The
    /// buttons open lobby dialogs or call PlugInManager, and none of them changes account state
    /// directly here.
    /// </summary>
    void AccountWindow(int nWindowID)
    {
        if (!AccessPersonalSetting())
            return;

        Rect scrollRect = new Rect(0, 0 + 56, 684 + m_wideGap, 411);
        Rect subRect = new Rect(0, 0, 664 + m_wideGap, 396);

        m_ImagePackLocal.Draw((int)eImageLocal.eIL_TITLE_ACCOUNT, 15, 13, false);

        // Unlike DeviceWindow, the scroll view and row images use unscaled rects; only the labels
        // and buttons after BeginFontScale are font-scaled.
        m_ptScrollPosition = GUI.BeginScrollView(scrollRect, m_ptScrollPosition, subRect, false, false);

        // Six separators at y 64, 130, 196, 262, 328 and 394, one under each row.
        for (int i = 0; i < 6; ++i)
        {
            GUI.Box(new Rect(3, i * 66 + 64, scrollRect.width - 6, 2), string.Empty, m_scpLobby.CustomStyle("ListLine"));
        }

        m_ImagePackLocal.Draw((int)eImageLocal.eIL_ACCOUNT_TITLE_NICKNAME, 15, 18, false);

        m_ImagePackLocal.Draw((int)eImageLocal.eIL_ACCOUNT_TITLE_PASSWORD, 15, 84, false);

        m_ImagePackLocal.Draw((int)eImageLocal.eIL_ACCOUNT_ADD, 15, 150, false);

        m_ImagePackLocal.Draw((int)eImageLocal.eIL_ACCOUNT_TITLE_SNS, 15, 216, false);

        m_ImagePackLocal.Draw((int)eImageLocal.eIL_ACCOUNT_TITLE_EMAIL, 15, 282, false);

        m_ImagePackLocal.Draw((int)eImageLocal.eIL_ACCOUNT_TITLE_CONTACT, 15, 348, false);

        // Each SNS button logs out of its network and then connects it again. The bool picks which
        // one: true for m_btnFacebook, false for m_btnTwitter.
        if (m_btnFacebook.OnGui())
        {
            PlugInManager.LogOutSNS(true);
            PlugInManager.ConnectSNS(true);
        }

        if (m_btnTwitter.OnGui())
        {
            PlugInManager.LogOutSNS(false);
            PlugInManager.ConnectSNS(false);
        }



        CUtil.BeginFontScale();

        GUI.Label(CUtil.FontScaleRect(110 + m_wideGap, 0, 320, 65), m_scpLobby.m_scpGlobal.m_strNickname, m_scpLobby.CustomStyle("SettingAccountLabel"));

        // Shows one '*' per password character, so an 8-character password appears as "********".
        string starNumber = new string('*', m_scpLobby.m_scpGlobal.m_strPassword.Length);
        GUI.Label(CUtil.FontScaleRect(190 + m_wideGap, 66, 240, 65), starNumber, m_scpLobby.CustomStyle("SettingAccountLabel"));

        CPacket.eAccountType accountType = m_scpLobby.m_scpGlobal.LastLoginAccoutType;

        // For accounts logged in through either SNS type, the delete-account and change-password
        // buttons are drawn disabled. The earlier GUI.enabled is saved and restored so the
        // page-wide state set in OnGUI applies again to the rest.
        bool bEnable = GUI.enabled;
        if (accountType == CPacket.eAccountType.eAT_FACEBOOK || accountType == CPacket.eAccountType.eAT_TWITTER)
            GUI.enabled = false;
        if (CGlobal.Button(CUtil.FontScaleRect(438 + m_wideGap, 11, 227, 40), CStringTable.GetString("ST_DELETE_ACCOUNT"), m_stylePhoto))
        {
            m_scpLobby.ShowDialog(true, CDialog.eDLG_ID.eDID_DELETE_ACCOUNT, string.Empty);
        }

        if (CGlobal.Button(CUtil.FontScaleRect(438 + m_wideGap, 77, 227, 40), CStringTable.GetString("ST_CHANGE"), m_stylePhoto))
        {
            m_scpLobby.ShowDialog(true, CDialog.eDLG_ID.eDID_CHANGE_PASSWORD, string.Empty);
        }
        GUI.enabled = bEnable;

        if (CGlobal.Button(CUtil.FontScaleRect(438 + m_wideGap, 143, 227, 40), CStringTable.GetString("ST_CREATE_ACCOUNT_NEW"), m_stylePhoto))
        {
            m_scpLobby.ShowDialog(true, CDialog.eDLG_ID.eDID_CREATEACCOUNT, string.Empty);
        }



        GUI.Label(CUtil.FontScaleRect(60 + m_wideGap, 262, 370, 65), m_scpLobby.m_scpGlobal.m_strEmail, m_scpLobby.CustomStyle("SettingAccountLabel"));

        if (CGlobal.Button(CUtil.FontScaleRect(438 + m_wideGap, 275, 227, 40), CStringTable.GetString("ST_CHANGE"), m_stylePhoto))
        {
            m_scpLobby.ShowDialog(true, CDialog.eDLG_ID.eDID_CHANGE_EMAIL, string.Empty);
        }

        // Opens an inquiry page in the browser. The mobile address is used for mobile web or
        // Android. The query string carries the nickname, language, device type, OS version,
        // network kind (3G, WIFI or NONE) and email.
        if (CGlobal.Button(CUtil.FontScaleRect(438 + m_wideGap, 341, 227, 40), CStringTable.GetString("ST_PERSONAL_CONTACT"), m_stylePhoto))
        {
            string url = null;

            if (CUtil.IsMobileWeb() || Application.platform == RuntimePlatform.Android)
                url = "http://m.gameportal.example/game/inquire?";
            else
                url = "http://gameportal.example/game/inquire?";

            string strNetwork = null;
            switch (PlugInManager.GetNetworkReachable())
            {
                case PlugInManager.eNetworkReachable.eNR_3G: strNetwork = "3G"; break;
                case PlugInManager.eNetworkReachable.eNR_WIFI: strNetwork = "WIFI"; break;
                default: strNetwork = "NONE"; break;
            }
            url +=
                "nickname=" + m_scpLobby.m_scpGlobal.m_strNickname +
            "&language=" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() +
            "&hw=" + PlugInManager.GetDeviceType() +
            "&os=" + PlugInManager.GetOSVersion() +
            "&network=" + strNetwork +
            "&email=" + m_scpLobby.m_scpGlobal.m_strEmail;

            PlugInManager.OpenURL(url);
        }
        CUtil.EndFontScale();

        GUI.EndScrollView();
    }

    /// <summary>
    /// Switches the lobby to the store page and focuses its GP charge section.
    /// </summary>
    void GoItemShop()
    {
        m_scpLobby.SetActiveLobbyPage(CLobby.eLobbyPage.eLP_STORE);
        m_scpLobby.m_scpLobbyStore.FocusGPCharge();
    }

    /// <summary>
    /// Hands photo selection to PlugInManager.SelectPhoto.
    /// </summary>
    void CallImageLibrary()
    {
        PlugInManager.SelectPhoto();
    }

    /// <summary>
    /// Draws the current portrait and a select-photo button outside the scroll view, and the five
    /// built-in portraits inside it. A portrait button's on state is recomputed every frame from
    /// m_myUserInfo: it is on only when no uploaded photo is in use and its number equals
    /// m_defaultImageNum.
    /// </summary>
    void PhotoWindow(int nWindowID)
    {
        if (!AccessPersonalSetting())
            return;

        Rect scrollRect = new Rect(0, 0 + 56, 684 + m_wideGap, 411);
        Rect subRect = new Rect(0, 0, 664 + m_wideGap, 411);

        m_ImagePackLocal.Draw((int)eImageLocal.eIL_TITLE_PHOTO, 15, 13, false);

        CPackTexture packId = m_scpLobby.m_scpGlobal.m_packId;
        GlobalDefines.ClientMatchUserInfo myUserInfo = m_scpLobby.m_scpGlobal.m_myUserInfo;
        DrawPhoto(packId);
        CUtil.BeginFontScale();
        if (CGlobal.Button(CUtil.FontScaleRect(16, 238, 122, 40), CStringTable.GetString("ST_SELECT_PHOTO"), m_stylePhoto))
        {
            CallImageLibrary();
        }
        CUtil.EndFontScale();


        m_ptScrollPosition = GUI.BeginScrollView(scrollRect, m_ptScrollPosition, subRect, false, false);
        for (int i = 0; i < m_btnDefaultImage.Length; ++i)
        {
            // Uses the grid from Start, inset by 24 and 20 to centre the 75 by 100 portrait in its
            // button. For example, i = 1 gives x 305, y 34 before the gap.
            float x = 151 + (i % 4) * 130 + 24 + m_wideGap / 2;
            float y = 14 + (i / 4) * 148 + 20;

            // Draws image i + 1 after CHARACTER_PHOTO_UNKNOWN, matching DrawPhoto, which draws
            // UNKNOWN + m_defaultImageNum.
            packId.DrawWide((int)CGlobal.UI_ID.CHARACTER_PHOTO_UNKNOWN + i + 1, (int)x, (int)y, 75, 100, true);
            m_scpLobby.DrawPhotoRect(new Rect(x, y, 75, 100));
            m_btnDefaultImage[i].mOn = !myUserInfo.m_bUsePhotoImage && (i == myUserInfo.m_defaultImageNum - 1);
            if (m_btnDefaultImage[i].OnGuiExDisableRelease())
                if (!m_btnDefaultImage[i].mOn)
                {
                    // When an uploaded photo is in use, switching to a built-in portrait first
                    // shows a confirmation notice, with ChangeDefaultImage as the confirm callback
                    // and null passed for cancel. Otherwise the change is applied at once.
                    m_changeDefaultImageCandidate = i + 1;
                    if (m_scpLobby.m_scpGlobal.m_myUserInfo.m_bUsePhotoImage)
                    {
                        m_scpLobby.m_scpDlgNotice.Show(CStringTable.GetString("ST_CHANGE_PIC_CAUTION"), true,
                            CStringTable.GetString("ST_CHANGE"), CStringTable.GetString("ST_CANCEL"), ChangeDefaultImage, null);
                    }
                    else
                        ChangeDefaultImage();
                }
        }
        GUI.EndScrollView();
        GUI.Box(new Rect(3, 370, scrollRect.width - 6, 2), string.Empty, m_scpLobby.CustomStyle("ListLine"));
    }

    /// <summary>
    /// Applies the pending candidate locally. It stops using the uploaded photo, stores the 1-based
    /// number as an sbyte, marks the change for Exit and resets the candidate to -1. Nothing is
    /// sent until Exit.
    /// </summary>
    void ChangeDefaultImage()
    {
        m_scpLobby.m_scpGlobal.m_myUserInfo.m_bUsePhotoImage = false;
        m_scpLobby.m_scpGlobal.m_myUserInfo.m_defaultImageNum = (sbyte)m_changeDefaultImageCandidate;
        m_bChangedPhoto = true;

        m_changeDefaultImageCandidate = -1;
    }

    /// <summary>
    /// Lists owned titles from 1 to 100 in a three-column grid to the right of the profile picture.
    /// A click equips that title, or sets the equipped index to 0 when the button ends up off. The
    /// label under the picture shows how many titles are owned, out of 100.
    /// </summary>
    void TitleWindow(int nWindowID)
    {
        if (!AccessPersonalSetting())
            return;

        // The view starts at x 140 to leave the profile column clear.
        Rect scrollRect = new Rect(140, 0 + 56, 684 - 140 + m_wideGap, 411);
        Rect subRect = new Rect(0, 0, 664 - 140 + m_wideGap, 411);

        m_ImagePackLocal.Draw((int)eImageLocal.eIL_TITLE_TITLE, 15, 13, false);

        CPackTexture packId = m_scpLobby.m_scpGlobal.m_packId;
        DrawPhoto(packId);

        // Rows are rounded up. For example, 7 owned titles give 7 / 3 = 2 plus 1 for the
        // remainder, so 3 rows and a content height of 14 + 3 * 80 = 254. m_nTitleCount is
        // refreshed by UpdateTitleInfo, not here.
        int titleLines = m_nTitleCount / 3 + (m_nTitleCount % 3 > 0 ? 1 : 0);
        int sizeMax = 14 + titleLines * 80;
        subRect.height = sizeMax;


        m_ptScrollPosition = GUI.BeginScrollView(scrollRect, m_ptScrollPosition, subRect, false, false);
        int idx = 0;
        for (int i = 1; i <= 100; ++i)
        {
            // idx counts only owned titles, so they are packed without gaps. A title with no
            // texture keeps its grid slot empty, because idx advances either way.
            if (m_scpLobby.m_scpGlobal.m_titleInfo.HasTitle(i))
            {
                float x = 11 + (idx % 3) * 174 + 24 + m_wideGap / 2;
                float y = 14 + (idx / 3) * 80 + 20;

                if (m_txtrTitle[i - 1] != null)
                {
                    GUI.DrawTexture(new Rect(x, y, 118, 32), m_txtrTitle[i - 1]);
                    // The on state follows the equipped index each frame. After OnGui reports a
                    // click, mOn decides between equipping title i and clearing the index to 0.
                    m_btnTitle[idx].mOn = (m_scpLobby.m_scpGlobal.m_sBaseScoreEx.equiped_title_index == i);
                    if (m_btnTitle[idx].OnGui())
                    {
                        if (m_btnTitle[idx].mOn)
                        {
                            m_scpLobby.m_scpGlobal.m_sBaseScoreEx.equiped_title_index = i;
                        }
                        else
                        {
                            m_scpLobby.m_scpGlobal.m_sBaseScoreEx.equiped_title_index = 0;
                        }

                        m_bChangedTitle = true;
                    }
                }
                ++idx;
            }
        }



        GUI.EndScrollView();
        CUtil.BeginFontScale();
        GUI.Label(CUtil.FontScaleRect(16, 246, 122, 40), string.Format("{0} / {1}", idx, 100), m_scpLobby.CustomStyle("DialogLabelUpper"));
        CUtil.EndFontScale();
    }

    /// <summary>
    /// Walks FLAG_UI in order. It draws a separator and region heading for each "UI_" header and a
    /// 96 by 72 flag button for every other member, and writes the chosen country into
    /// m_cMessageInfo.country. The whole layout is computed again each frame, and button rects are
    /// set as they are drawn.
    /// </summary>
    void FlagWindow(int nWindowID)
    {
        if (!AccessPersonalSetting())
            return;

        m_ImagePackLocal.Draw((int)eImageLocal.eIL_TITLE_FLAG, 15, 13, false);

        DrawProfile();
        int scrollXStart = 140;
        Rect scrollRect = new Rect(scrollXStart, 0 + 56, 684 - scrollXStart + m_wideGap, 411);
        Rect subRect = new Rect(0, 0, 664 - scrollXStart + m_wideGap, maxFlagY);

        m_ptScrollPosition = GUI.BeginScrollView(scrollRect, m_ptScrollPosition, subRect, false, false);

        // Content coordinates are relative to the view at x 140, so 151 - 140 = 11 puts the first
        // column at screen x 151, the same as in the photo grid.
        int xStart = 151 - scrollXStart;
        int x = xStart;
        int y = 14;
        ushort tag = 0;

        foreach (FLAG_UI flag in System.Enum.GetValues(typeof(FLAG_UI)))
        {
            // UI_ETC has no heading image, so it still starts a new section with a separator but
            // draws no title.
            bool isRegion = true;
            int imageLocalId = -1;
            switch (flag)
            {
                case FLAG_UI.UI_ASIA: imageLocalId = (int)eImageLocal.eIL_FLAG_TITLE_ASIA_PACIFIC; break;
                case FLAG_UI.UI_EUROPE: imageLocalId = (int)eImageLocal.eIL_FLAG_TITLE_EUROPE; break;
                case FLAG_UI.UI_N_AMERICA: imageLocalId = (int)eImageLocal.eIL_FLAG_TITLE_NORTH_AMERICA; break;
                case FLAG_UI.UI_ETC: break;
                default: isRegion = false; break;
            }


            if (isRegion)
            {
                // A header that follows a partly filled row moves to a fresh row 81 pixels down.
                // When the current row is still empty, the header moves down only 1 pixel.
                if (x != xStart)
                {
                    x = xStart;
                    y += 81;
                }
                else
                {
                    ++y;
                }
                GUI.Box(new Rect(x, y - 2, 516+m_wideGap, 2), string.Empty, m_scpLobby.CustomStyle("ListLine"));

                y += 9;

                if (imageLocalId != -1)
                {
                    m_ImagePackLocal.Draw(imageLocalId, x, y, true);
                    // The heading's own height from the pack plus 9 pixels sets where the first
                    // flag row of the section begins.
                    y += m_ImagePackLocal.GetHeight(imageLocalId) + 9;
                }
            }
            else
            {
                GlobalDefines.COUNTRY country = FlagToCountry(flag);

                // tag is this flag's position among the non-header members, which is the order
                // Start used to count them, so it stays below m_btnFlag.Length.
                m_btnFlag[tag].mOn = m_scpLobby.m_scpGlobal.m_cMessageInfo.country == (ushort)country;
                m_btnFlag[tag].setRect(new Rect(x, y, 96, 72));
                // Clicking a flag that is not already on stores its country code. The change stays
                // local until Exit sends it.
                if (m_btnFlag[tag].OnGuiExDisableRelease())
                    if (!m_btnFlag[tag].mOn)
                    {
                        m_scpLobby.m_scpGlobal.m_cMessageInfo.country = (ushort)country;
                        m_bChangedFlag = true;
                    }
                ++tag;

                eImageCommon flagCommonImageId = CountryToCommonImage(flag);
                m_ImagePackCommon.Draw((int)flagCommonImageId, x + 24, y + 20, true);

                // Worked example with m_wideGap 0: the view is 544 wide, so flags go at x 11, 115,
                // 219, 323 and 427. Then x 531 fails because 531 + 96 > 544, so each row holds
                // five flags and the next row starts 80 lower.
                x += 104;
                if (x + 96 > scrollRect.width)
                {
                    x = xStart;
                    y += 80;
                }
            }
        }

        // Adds the height of the last row and stores the total as the content height for the next
        // frame's subRect.
        y += 80;
        maxFlagY = y;

        GUI.EndScrollView();
    }

    /// <summary>
    /// Draws the profile column for the flag panel: the portrait (and equipped title) via
    /// DrawPhoto, then grade and country icons below it at x 32 and x 94. The country icon reads
    /// m_cMessageInfo.country, so a new pick shows at once.
    /// </summary>
    void DrawProfile()
    {
        CPackTexture packId = m_scpLobby.m_scpGlobal.m_packId;
        DrawPhoto(packId);
        packId.Draw((int)CGlobal.GET_GRADE_UI_ID((GlobalDefines.UserLevelType)m_scpLobby.m_scpGlobal.m_sBaseScoreEx.grade), 32, 240, false);
        GlobalDefines.COUNTRY country = (GlobalDefines.COUNTRY)m_scpLobby.m_scpGlobal.m_cMessageInfo.country;
        packId.Draw((int)CGlobal.GET_COUNNTRY_UI_ID(country), 94, 240, false);
    }

    /// <summary>
    /// Draws the 120 by 160 portrait at (17, 70) and then the lobby's frame. It uses the uploaded
    /// m_txtrMyPhoto when m_bUsePhotoImage is set, otherwise the built-in image numbered
    /// m_defaultImageNum after CHARACTER_PHOTO_UNKNOWN. An equipped title (index above 0) is drawn
    /// over the bottom 32 pixels using the texture at index - 1.
    /// </summary>
    void DrawPhoto(CPackTexture packId)
    {
        GlobalDefines.ClientMatchUserInfo myUserInfo = m_scpLobby.m_scpGlobal.m_myUserInfo;
        if (myUserInfo.m_bUsePhotoImage)
            GUI.DrawTexture(new Rect(17, 70, 120, 160), m_scpLobby.m_scpGlobal.m_txtrMyPhoto);
        else
            packId.Draw((int)CGlobal.UI_ID.CHARACTER_PHOTO_UNKNOWN + myUserInfo.m_defaultImageNum, 17, 70, false);
        m_scpLobby.DrawPhotoRect(new Rect(17, 70, 120, 160));

        if (m_scpLobby.m_scpGlobal.m_sBaseScoreEx.equiped_title_index > 0)
            GUI.DrawTexture(new Rect(17, 198, 120, 32), m_txtrTitle[m_scpLobby.m_scpGlobal.m_sBaseScoreEx.equiped_title_index - 1]);
    }

    /// <summary>
    /// Recounts the titles from 1 to 100 that HasTitle reports, storing the total in m_nTitleCount
    /// for TitleWindow's scroll height. Enter calls it on each visit.
    /// </summary>
    public void UpdateTitleInfo()
    {
        m_nTitleCount = 0;
        for (int i = 1; i <= 100; ++i)
        {
            if (m_scpLobby.m_scpGlobal.m_titleInfo.HasTitle(i))
                ++m_nTitleCount;
        }
    }

    /// <summary>
    /// On each visit, marks the common menu's setting button and clears the three changed flags, so
    /// Exit only sends changes made during this visit. It also disables the SNS button of the
    /// account type used to log in, forces the device category when personal access is unavailable,
    /// and recounts titles.
    /// </summary>
    public override void Enter()
    {
        m_scpLobby.m_scpLobbyCommonMenu.ToggleSettingBtn = true;

        m_bChangedPhoto = false;

        m_bChangedTitle = false;

        m_bChangedFlag = false;


        // Both buttons are enabled first so a button disabled on an earlier visit does not stay
        // disabled after a different login type.
        m_btnFacebook.setEnable(true);
        m_btnTwitter.setEnable(true);
        switch (m_scpLobby.m_scpGlobal.LastLoginAccoutType)
        {
            case CPacket.eAccountType.eAT_FACEBOOK: m_btnFacebook.setEnable(false); break;
            case CPacket.eAccountType.eAT_TWITTER: m_btnTwitter.setEnable(false); break;
        }

        if (!AccessPersonalSetting())
        {
            SetActiveCategory(eSettingCategory.eSC_DEVICE);
        }

        UpdateTitleInfo();
    }

    /// <summary>
    /// Sends one packet for each kind of change made during the visit: default photo and country go
    /// to the message server socket, and the equipped title goes to the game server socket. The
    /// photo packet is only sent if a built-in image is still in use at this point, so nothing goes
    /// out when m_bUsePhotoImage has been set again by then.
    /// </summary>
    public override void Exit()
    {
        if (m_bChangedPhoto)
        {
            if (!m_scpLobby.m_scpGlobal.m_myUserInfo.m_bUsePhotoImage)
            {
                CPacket.MSGUpdateUserDefaultPhotoRequest packet = new CPacket.MSGUpdateUserDefaultPhotoRequest();
                // The header size is the marshalled size of the struct, cast to ushort, and the
                // same size is passed to SendPacket.
                int packetSize = System.Runtime.InteropServices.Marshal.SizeOf(packet);
                packet.h_psize = (ushort)packetSize;
                packet.h_cmd = (ushort)CCommand.MessageServerCommand.MSG_UPDATE_USER_DEFAULT_PHOTO_REQUEST;

                packet.defaultPhotoIdx = m_scpLobby.m_scpGlobal.m_myUserInfo.m_defaultImageNum;
                m_scpLobby.m_scpGlobal.m_scpSocketMessage.SendPacket(packet, packetSize);
            }
        }

        if (m_bChangedTitle)
        {
            CPacket.GsSetEquipedTitleRequest packet = new CPacket.GsSetEquipedTitleRequest();
            int packetSize = System.Runtime.InteropServices.Marshal.SizeOf(packet);
            packet.h_psize = (ushort)packetSize;
            packet.h_cmd = (ushort)CCommand.GameServerCommand.GS_SET_EQUIPED_TITLE_REQUEST;
            // An index of 0 is what TitleWindow stores when no title is equipped.
            packet.titleIndex = m_scpLobby.m_scpGlobal.m_sBaseScoreEx.equiped_title_index;

            m_scpLobby.m_scpGlobal.m_scpSocketGame.SendPacket(packet, packetSize);
        }

        if (m_bChangedFlag)
        {
            CPacket.MSGUpdateUserCountryRequest packet = new CPacket.MSGUpdateUserCountryRequest();
            int packetSize = System.Runtime.InteropServices.Marshal.SizeOf(packet);
            packet.h_psize = (ushort)packetSize;
            packet.h_cmd = (ushort)CCommand.MessageServerCommand.MSG_UPDATE_USER_COUNTRY_REQUEST;
            // The country code is held as ushort locally and narrowed to short for the packet
            // field.
            packet.country = (short)m_scpLobby.m_scpGlobal.m_cMessageInfo.country;

            m_scpLobby.m_scpGlobal.m_scpSocketMessage.SendPacket(packet, packetSize);
        }
    }

}
