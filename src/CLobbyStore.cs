/*
 * Runs the lobby store page: it sorts on-sale items from CItemManager into a charge list and a
 * support list, and draws them as two scrolling IMGUI windows beside a window showing the player's
 * game points and remaining premium days. Awake creates the per-category lists. Start loads shared
 * and language-specific textures and widens or shifts the window rectangles by half the screen's
 * extra width. Enter rebuilds the item lists through ItemDataUpdate. Update requests store data
 * once game data has arrived and feeds touches to the two scroll helpers, while OnGUI draws the
 * three windows every frame. A buy button stores the chosen item and opens a confirmation dialog
 * whose yes-callback, BuyConfirmItem, starts the platform purchase.
 */
using System.Collections.Generic;
using UnityEngine;

public class CLobbyStore : CLobbyBasePage
{
    /// <summary>
    /// Top-level store sections. Each value except MAX indexes m_salesItems, and MAX sizes that
    /// array. DEFAULT is an alias of SUPPORT, not a separate section.
    /// </summary>
    public enum TOP_CATEGORY
    {
        CHARGE,
        SUPPORT,
        MAX,
        DEFAULT = SUPPORT
    }

    /// <summary>
    /// Sprite indices into m_packTexLocal, the language-specific packed texture whose layout is
    /// read from store_localXml.
    /// </summary>
    private enum Pack
    {
        TITLE,
        TITLE_CHARGE,
        TITLE_MY_INFO,
        TITLE_SUPPORT,

        INVALID = -1,
    }

    /// <summary>
    /// Row pitch for both lists in pixels. It sets the step between drawn rows, the scroll contents
    /// height and the offset used by FocusGPCharge.
    /// </summary>
    private const int ITEM_HEIGHT = 112;
    private const int NAME_X_OFF = 0;   // item name의 x 좌표 (name texture안에 있으므로 0)
    private const int PRICE_X_OFF = 0;  // item price의 x 좌표 (price texture안에 있으므로 0)
    private const bool PRICE_LEFT_ALIGN = true;
    /// <summary>
    /// Shared x for the GP and day numbers and their icons in the my-info window, before m_wideGap
    /// is added.
    /// </summary>
    private const int m_infoGpPos = 409;
    private const int m_infoDayPos = 409;
    /// <summary>
    /// Half of CUtil.UiWideGab(), set in Start. It is added to widths and x positions so the layout
    /// fills wider screens.
    /// </summary>
    private float m_wideGap;

    #region REFERENCE
    private CLobby                          m_scpLobby;
    #endregion
    #region TEXTRUE
    private Texture m_chargeDay;
    private Texture m_chargeGP;
    #endregion
    #region POSITION
    private Vector2 m_titlePos = new Vector2(0, 14f);
    private readonly Vector2 m_shoppingTitlePos = new Vector2(15, 13);
    private readonly Vector2 m_shoppingLightPos = new Vector2(1, 1);
    private Rect m_rcChargeWindow = new Rect(5f, 89f, 474f, 470f);
    #endregion
    #region TEXTRUE
    /// <summary>
    /// Currency symbol texture per currency. DrawItem copies the matching one into m_priceNumTex
    /// under the key 'c' before drawing a price.
    /// </summary>
    private Dictionary<CItem.CURRENCY, Texture> m_priceTex = new Dictionary<CItem.CURRENCY, Texture>();
    /// <summary>
    /// Digit textures keyed by the characters '0' to '9', used for GP and day amounts in item
    /// names.
    /// </summary>
    private Dictionary<char, Texture> m_chargeNumTex = new Dictionary<char, Texture>();
    private Dictionary<char, Texture> m_priceNumTex = new Dictionary<char, Texture>();
    private Dictionary<char, Texture> m_bonusNumTex = new Dictionary<char, Texture>();
    #endregion
    #region ITEM_POSITION
    /// <summary>
    /// Row-relative rectangles: the divider under the item name, and the full-width line at a row's
    /// bottom edge (y 110 plus height 2 fills the 112 pitch).
    /// </summary>
    private Rect m_itemLine = new Rect(113f, 52f, 241f, 2f);
    private Rect m_itemEndLine = new Rect(2f, 110f, 469f, 2f);
    // x는 버튼과 고정 좌표와의 거리, y는 오브젝트 상단과의 거리(버튼과 동일한 상단 위치)
    private Rect m_itemButton = new Rect(374f, 15f, 81, 80);
    private readonly Vector2 m_itemIconPos = new Vector2(17, 15f);
    private readonly Vector2 m_itemtagPos = new Vector2(42, -11);
    private readonly Vector2 m_itemNamePos = new Vector2(113, 20f);
    private readonly Vector2 m_itemPricePos = new Vector2(113f, 61f);
    #endregion
    #region ITEM_DATA_CONTAINER
    /// <summary>
    /// Name textures are cached by item name in ItemDataUpdate. Icons are keyed by icon name and
    /// loaded for every known item in LoadResource.
    /// </summary>
    private Dictionary<string, Texture> m_itemNameTex = new Dictionary<string, Texture>();
    private Dictionary<CItem.TAG, Texture> m_itemTagTex = new Dictionary<CItem.TAG, Texture>();
    private Dictionary<string, Texture> m_itemIconTex = new Dictionary<string, Texture>();
    #endregion
    private CPackTexture m_packTexLocal = new CPackTexture();
    #region SCROLL

    /// <summary>
    /// Height here is an offset. Start adds the window height to it and sets the width, so the
    /// charge area becomes 410 high (470 - 60) and the support area 257 (317 - 60).
    /// </summary>
    private Rect m_rcChargeScrollArea = new Rect(0, 57f, 0, -60f);
    /// <summary>
    /// Only the height is set, in ItemDataUpdate, from the row count. It is the scrollable content
    /// size.
    /// </summary>
    private Rect m_rcChargeContentsArea = new Rect(0f, 0f, 0f, 0f);
    private CScrollViewHelper m_ChargeScroll = new CScrollViewHelper(new Rect());

    private Rect m_rcSupportScrollArea = new Rect(0, 57f, 0, -60f);
    private Rect m_rcSupportContentsArea = new Rect(0f, 0f, 0f, 0f);
    private CScrollViewHelper m_SupportScroll = new CScrollViewHelper(new Rect());
    #endregion
    #region MyInfo
    /// <summary>
    /// The support window sits right of the charge window and above the my-info window. Start
    /// shifts both right and widens them by m_wideGap.
    /// </summary>
    private Rect m_rcSupportWindow = new Rect(482f, 89f, 474f, 317f);
    private Rect m_rcMyinfoWindow = new Rect(482f, 409f, 474f, 150f);
    private readonly Vector2 m_myInfotTitlePos = new Vector2(15, 13);
    private Rect m_infoMiddleLineRect = new Rect(2f, 56f, 469f, 2f);
    private Rect m_infoBottomLineRect = new Rect(2f, 100f, 469f, 2f);

    private readonly Vector2 m_infoGPTitle = new Vector2(17f, 68);
    private readonly Vector2 m_infoDayTitle = new Vector2(17f, 112);
    #endregion

    #region Support  Local
    /// <summary>
    /// Unlike the Texture maps above, these map characters to sprite indices in the lobby's shared
    /// PackTexLocal, for the my-info numbers.
    /// </summary>
    private Dictionary<char, int> m_gpNumTex = new Dictionary<char, int>();
    private Dictionary<char, int> m_dayNumTex = new Dictionary<char, int>();
    #endregion

    #region ITEM DATA
    // 상점 item 리스틀 판매 카테고리별로 구분하기위한 container
    private List<CItem>[] m_salesItems = new List<CItem>[(int)TOP_CATEGORY.MAX];
    #endregion
    /// <summary>
    /// Style for the box behind a bonus amount. Its background and border are set in LoadResource.
    /// </summary>
    private GUIStyle m_bonusBox;

    #region OVERRIDE

    /// <summary>
    /// Constructor
    /// </summary>
    public CLobbyStore()
        : base()
    {
        // Created here so the style exists before LoadResource assigns its background.
        m_bonusBox = new GUIStyle();
    }

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {
        // The store shares the GameObject with CLobby, which supplies global state, styles,
        // dialogs and the shared packed texture. Later methods depend on this reference.
        m_scpLobby = gameObject.GetComponent(typeof(CLobby)) as CLobby;

        // list container 초기화
        for (int i = 0; i < m_salesItems.Length; ++i)
            m_salesItems[i] = new List<CItem>();
    }

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        // Both loaders must run before the title centering below, since it reads the title width
        // from m_packTexLocal, which LoadLocalizeResource fills.
        LoadResource();
        LoadLocalizeResource();
        // Centers the title horizontally: x = (UI width - title sprite width) / 2.
        m_titlePos.x = (CUtil.UiWidth() - m_packTexLocal.GetWidth((int)Pack.TITLE)) / 2f;
        // The charge window keeps its left edge and grows, while the support and my-info windows
        // move right by the same amount and also grow, so the extra width is shared by both
        // columns.
        m_wideGap = CUtil.UiWideGab() / 2f;
        // 길이 조절
        m_rcChargeWindow.width += m_wideGap;
        m_rcSupportWindow.x += m_wideGap;
        m_rcSupportWindow.width+= m_wideGap;
        m_rcMyinfoWindow.x += m_wideGap;
        m_rcMyinfoWindow.width += m_wideGap;
        /// 충전 스크롤 영역
        // 세로크기는 스크롤 높이가 윈도우 보다 커야 되니깐 윈도우 세로 만큼 늘림
        m_rcChargeScrollArea.width = m_rcChargeWindow.width;
        m_rcChargeScrollArea.height += m_rcChargeWindow.height;
        // Viewport is the window origin plus the area offset, e.g. (5, 89 + 57) for the charge
        // window, with the height computed just above.
        Rect rcChargeViewPort = new Rect(m_rcChargeWindow.x + m_rcChargeScrollArea.x, m_rcChargeWindow.y + m_rcChargeScrollArea.y,
            m_rcChargeScrollArea.width, m_rcChargeScrollArea.height);
        m_ChargeScroll.SetContextRect(rcChargeViewPort);
        /// 지원 스크롤 영역
        m_rcSupportScrollArea.width = m_rcSupportWindow.width;
        m_rcSupportScrollArea.height += m_rcSupportWindow.height;
        Rect rcSupportViewPort = new Rect(m_rcSupportWindow.x + m_rcSupportScrollArea.x, m_rcSupportWindow.y + m_rcSupportScrollArea.y,
            m_rcSupportScrollArea.width, m_rcSupportScrollArea.height);
        m_SupportScroll.SetContextRect(rcSupportViewPort);
        //my info
        m_infoMiddleLineRect.width += m_wideGap;
        m_infoBottomLineRect.width += m_wideGap;
        // item position
        m_itemLine.width += m_wideGap;
        // Row lines grow and the buy button moves right, so the button stays at the row's right
        // edge.
        m_itemEndLine.width += m_wideGap;
        m_itemButton.x += m_wideGap;
    }

    /// <summary>
    /// 아이템 카테고리를 구한다.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    TOP_CATEGORY GetItemCategory(CItem item)
    {
        // Only a sort category of 1 goes to the charge list; any other value falls into support.
        if (item.m_sortCategory == 1)
            return TOP_CATEGORY.CHARGE;

        return TOP_CATEGORY.SUPPORT;
    }

    public void FocusGPCharge()
    {
        // Without store data the list is empty, so the request is remembered in
        // m_needFocusGPCharge, and ItemDataUpdate calls this again after filling the lists.
        if (CItemManager.StoreServerDataReceived)
        {
            // Scroll y becomes the index of the first CHARGE_GP item times ITEM_HEIGHT; e.g. rows
            // DAY, DAY, GP give 2 × 112 = 224. If no GP item exists, the loop adds a full row for
            // each item and ends at the bottom of the list.
            m_ChargeScroll.m_ptScrollPosition.y = 0f;

            foreach (CItem charge_item in m_salesItems[(int)TOP_CATEGORY.CHARGE])
            {

                if (charge_item.m_itemTYPE == CItem.CATEGORY.CHARGE_GP)
                    break;

                m_ChargeScroll.m_ptScrollPosition.y += ITEM_HEIGHT;
            }

            m_needFocusGPCharge = false;
        }
        else
            m_needFocusGPCharge = true;
    }

    

    /// <summary>
    /// 상점 아이템 정보 업데이트 및 Container 구분
    /// </summary>
    public void ItemDataUpdate()
    {
        // Name textures are language-specific, so they are loaded from the current language
        // folder.
        string strPath = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/UiStore/";

        // container중 실제로 등록된 판매 item 저장
        for (int i = 0; i < m_salesItems.Length; ++i)
        {
            // list container clear
            m_salesItems[i].Clear();
        }

        // Rebuilds both lists from the full item table. Items not on sale are left out entirely.
        foreach (KeyValuePair<int, CItem> item in CItemManager.Items)
        {
            if (item.Value.m_nowOnSale == false)
            {
                continue;       
            }

            // item 카테고리 얻기
            TOP_CATEGORY category = GetItemCategory(item.Value);

            // container에 add
            m_salesItems[(int)category].Add(item.Value);

            // set item name texture
            if (string.Empty != item.Value.m_name
                && false == m_itemNameTex.ContainsKey(item.Value.m_name))
            {
                // Loaded once per distinct name. A failed load is not cached, so it is attempted
                // again on the next update, and DrawItemName logs an error for that item
                // meanwhile.
                Texture itemNameTex = CResourceManager.Instance.Load(strPath + "ItemName/" + item.Value.m_name, "png") as Texture;

                if (null != itemNameTex)
                    m_itemNameTex[item.Value.m_name] = itemNameTex;
            }
        }

        // list container sort
        for (int i = 0; i < m_salesItems.Length; ++i)
        {
            // Ordering comes from CItem's own comparison. It is also the drawing order and the
            // order FocusGPCharge walks.
            m_salesItems[i].Sort();
        }

        // Content height is rows × 112 minus 2; e.g. 4 charge items give 446. With no items it is
        // -2.
        m_rcChargeContentsArea.height = ITEM_HEIGHT * m_salesItems[(int)TOP_CATEGORY.CHARGE].Count - 2;
        m_rcSupportContentsArea.height = ITEM_HEIGHT * m_salesItems[(int)TOP_CATEGORY.SUPPORT].Count - 2;

        // Completes a focus request made before store data had arrived.
        if (m_needFocusGPCharge)
            FocusGPCharge();

        // Hides the loading indicator that Update shows while store data is pending.
        PlugInManager.ShowIndicator(false);
    }
    #region TEXTURE
    /// <summary>
    /// load Resource
    /// </summary>
    void LoadResource()
    {
        // Currency, tag, digit, icon and bonus textures are shared by all languages and come from
        // the common folder.
        string strPath = "UiImage/" + "common" + "/UiLobby/UiStore/";

        // gp, day 는 공용
        m_chargeGP = CResourceManager.Instance.Load(strPath + "item_name_gp", "png") as Texture;

        // currency 
        m_priceTex[CItem.CURRENCY.DOLLAR] = CResourceManager.Instance.Load(strPath + "item_price_dollar", "png") as Texture;
        m_priceTex[CItem.CURRENCY.YEN] = CResourceManager.Instance.Load(strPath + "item_price_yen", "png") as Texture;
        m_priceTex[CItem.CURRENCY.POUND] = CResourceManager.Instance.Load(strPath + "item_price_pou", "png") as Texture;
        m_priceTex[CItem.CURRENCY.EURO] = CResourceManager.Instance.Load(strPath + "item_price_eur", "png") as Texture;
        m_priceTex[CItem.CURRENCY.KR] = CResourceManager.Instance.Load(strPath + "item_price_kro", "png") as Texture;
        m_priceTex[CItem.CURRENCY.FR] = CResourceManager.Instance.Load(strPath + "item_price_fra", "png") as Texture;

        // Tag
        m_itemTagTex[CItem.TAG.NEW] = CResourceManager.Instance.Load(strPath + "Tag/item_tag_new", "png") as Texture;
        m_itemTagTex[CItem.TAG.HOT] = CResourceManager.Instance.Load(strPath + "Tag/item_tag_hot", "png") as Texture;
        m_itemTagTex[CItem.TAG.BEST] = CResourceManager.Instance.Load(strPath + "Tag/item_tag_best", "png") as Texture;
        m_itemTagTex[CItem.TAG.EVENT] = CResourceManager.Instance.Load(strPath + "Tag/item_tag_event", "png") as Texture;
        m_itemTagTex[CItem.TAG.SALE] = CResourceManager.Instance.Load(strPath + "Tag/item_tag_sale", "png") as Texture;
        m_itemTagTex[CItem.TAG.BONUS] = CResourceManager.Instance.Load(strPath + "Tag/item_tag_bonus", "png") as Texture;

        // 충전은 gp, day 용 숫자
        for (int i = 0; i < 10; ++i)
            m_chargeNumTex[(char)(48 + i)] = CResourceManager.Instance.Load(strPath + "ChargeNum/item_name_number_0" + i, "png") as Texture;

        // 숫자
        for (int i = 0; i < 10; ++i)
            m_priceNumTex[(char)(48 + i)] = CResourceManager.Instance.Load(strPath + "PriceNum/item_price_0" + i, "png") as Texture;
        // Besides digits, price strings contain the separators ',' and '.', plus the 'c' slot that
        // DrawItem fills for each item with the currency symbol.
        m_priceNumTex[','] = CResourceManager.Instance.Load(strPath + "PriceNum/item_name_number_dot_01", "png") as Texture;
        m_priceNumTex['.'] = CResourceManager.Instance.Load(strPath + "PriceNum/item_name_number_dot_02", "png") as Texture;

        // Bonus strings are built as "+" followed by digits, so both the digits and '+' need
        // textures.
        for (int i = 0; i < 10; ++i)
            m_bonusNumTex[(char)(48 + i)] = CResourceManager.Instance.Load(strPath + "BonusNum/event_gp_num_" + i, "png") as Texture;
        m_bonusNumTex['+'] = CResourceManager.Instance.Load(strPath + "BonusNum/event_gp_num_plus", "png") as Texture;


        // One entry per icon name; items that share an icon write to the same key.
        foreach (KeyValuePair<int, CItem> item in CItemManager.Items)
            m_itemIconTex[item.Value.m_icon] = CResourceManager.Instance.Load(strPath + "ItemImage/" + item.Value.m_icon, "png") as Texture;

        // 아이템 금액 표기용 숫자 정보
        for (int i = 0; i < 10; ++i)
            m_gpNumTex[(char)(48 + i)] = (int)CLobby.PACK_LOCAL.GP_NUMBER_00 + i;
        // (char)(48 + i) is the digit i, so '0' maps to GP_NUMBER_00 and each later digit to the
        // next sprite index, relying on those sprites being consecutive in CLobby.PACK_LOCAL. The
        // same holds for the day digits below.
        m_gpNumTex[','] = (int)CLobby.PACK_LOCAL.GP_NUMBER_DOT;

        for (int i = 0; i < 10; ++i)
            m_dayNumTex[(char)(48 + i)] = (int)CLobby.PACK_LOCAL.DAY_NUMBER_00 + i;
        m_dayNumTex[','] = (int)CLobby.PACK_LOCAL.DAY_NUMBER_DOT;

        // A border of 5 on each side keeps the box corners unscaled when the box is stretched to a
        // bonus string's width.
        m_bonusBox.normal.background = CResourceManager.Instance.Load(strPath + "event_gp_num_bg", "png") as Texture2D;
        m_bonusBox.border = new RectOffset(5, 5, 5, 5);
    }
    #endregion
    /// <summary>
    /// Per language texture를 로드한다.
    /// </summary>
    void LoadLocalizeResource()
    {
        // These textures differ per language, so they come from the current language folder rather
        // than the common one.
        string strPath = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/UiStore/";

        // localize 정보 초기화
        m_chargeDay = CResourceManager.Instance.Load(strPath + "item_name_day", "png") as Texture;

        // 다국어 패킹 이미지 로딩
        m_packTexLocal.mTexture = CResourceManager.Instance.Load(strPath + "store_local", "png") as Texture2D;
        // The packed texture's sprite layout comes from this XML. Pack indices refer to its
        // entries, so Draw calls on m_packTexLocal need readXml to have run.
        TextAsset packXml = CResourceManager.Instance.Load(strPath + "store_localXml", "xml") as TextAsset;
        m_packTexLocal.readXml(packXml.text);
    }

    /// <summary>
    /// Frame 단위 함수 호출
    /// </summary>
    void Update()
    {
        // Sends a request only after game data has arrived, and only while store data is neither
        // received nor already being waited on, so at most one request is outstanding.
        if (true == CItemManager.GameServerDataReceived
            && false == CItemManager.StoreServerDataReceived
            && false == CItemManager.WaitingStoreServerData)
            CItemManager.RequestStoreServerData();

        // The indicator stays on while game data is missing or store data is pending, but is
        // hidden whenever a lobby dialog is open.
        if(false == CItemManager.GameServerDataReceived 
            || true == CItemManager.WaitingStoreServerData)
            PlugInManager.ShowIndicator(false == m_scpLobby.IsExistDialog());

        // Touches reach the scroll helpers only while the page accepts input, so drags behind a
        // dialog do not scroll the lists.
        if (m_scpLobby.IsPageGUIEnable())
        {
            m_ChargeScroll.Update(m_ChargeScroll.m_ptScrollPosition, CInputManager.Touches);
            m_SupportScroll.Update(m_SupportScroll.m_ptScrollPosition, CInputManager.Touches);
        }
    }

    /// <summary>
    /// 입장 시 mode data 업데이트
    /// 반드시 enabled = true; 된 다음에 호출해야 한다. 
    /// </summary>
    public override void Enter()
    {
        // Marks the store button in the common menu as toggled while this page is shown.
        m_scpLobby.m_scpLobbyCommonMenu.ToggleStoreBtn = true;
        // Re-sorts items on every entry, so changes in what is on sale show on the next visit.
        ItemDataUpdate();
    }

    /// <summary>
    /// <br>퇴장</br>
    /// <br>반드시 enabled = false; 되기 전에 함수를 호출해야 한다.</br>
    /// </summary>
    public override void Exit()
    {
        // Hides the indicator left on by Update, so it does not stay visible after leaving the
        // page.
        if (true == CItemManager.WaitingStoreServerData)
            PlugInManager.ShowIndicator(false);
    }

    public override void BringWindowToBack()
    {
        // IDs match the GUI.Window calls in OnGUI: 0 charge, 1 support, 2 my info. Each call sends
        // that window behind the others, so the support window ends up rearmost.
        GUI.BringWindowToBack(0);
        GUI.BringWindowToBack(2);  // 내가보유한 GP & DAY
        GUI.BringWindowToBack(1);
    }
    #endregion

    /// <summary>
    /// OnGUI 호출
    /// </summary>
    void OnGUI()
    {
        BeginGUI();

        // Disables all controls, including buy buttons, while the lobby blocks page input.
        GUI.enabled = m_scpLobby.IsPageGUIEnable();
        GUI.depth = m_nDepth;
        GUI.skin = m_scpLobby.m_scpGlobal.m_skin;

        // The title is drawn outside any window, at the position centered in Start.
        m_packTexLocal.Draw((int)Pack.TITLE, m_titlePos);

        GUI.Window(0, m_rcChargeWindow, WindowCharge, "", m_scpLobby.CustomStyle("StyleWindow"));
        GUI.Window(1, m_rcSupportWindow, WindowSupport, "", m_scpLobby.CustomStyle("StyleWindow"));
        GUI.Window(2, m_rcMyinfoWindow, WindowMyInfo, "", m_scpLobby.CustomStyle("StoreMyinfoWindow"));

        EndGUI();
    }

    private void WindowMyInfo(int nWindowID)
    {
        // Game points pass through LIMIT._7 before being formatted with commas.
        long nBaseScore = LIMIT._7(m_scpLobby.m_scpGlobal.m_sBaseScoreEx.gp);
        int nDayBase = m_scpLobby.m_scpGlobal.GetPremiumLeftDay(); 

        m_packTexLocal.Draw((int)Pack.TITLE_MY_INFO, m_myInfotTitlePos);

        m_scpLobby.PackTexLocal.Draw((int)CLobby.PACK_LOCAL.TITLE_GAMEPOINT, m_infoGPTitle);
        string strNum = CUtil.CommaNumber(nBaseScore.ToString(), CItem.CURRENCY_COMMA.DEFAULT);
        // Number and icon share the same widened x and the title's y.
        m_scpLobby.PackTexLocal.DrawString(strNum, m_gpNumTex, (int)m_wideGap + m_infoGpPos, (int)m_infoGPTitle.y,
            false, 0, false);
        m_scpLobby.PackTexLocal.Draw((int)CLobby.PACK_LOCAL.ICON_GP, (int)m_wideGap + m_infoGpPos, (int)m_infoGPTitle.y);

        m_scpLobby.PackTexLocal.Draw((int)CLobby.PACK_LOCAL.TITLE_DDAY, m_infoDayTitle, true);
        strNum = CUtil.CommaNumber(nDayBase.ToString(), CItem.CURRENCY_COMMA.DEFAULT);
        m_scpLobby.PackTexLocal.DrawString(strNum, m_dayNumTex, (int)m_wideGap + m_infoDayPos, (int)m_infoDayTitle.y, false, 0, false);
        m_scpLobby.PackTexLocal.Draw((int)CLobby.PACK_LOCAL.ICON_DDAY, (int)m_wideGap + m_infoDayPos, (int)m_infoDayTitle.y);

        
        GUI.Box(m_infoMiddleLineRect, "", m_scpLobby.CustomStyle("ListLine"));
        GUI.Box(m_infoBottomLineRect, "", m_scpLobby.CustomStyle("ListLine"));
    }

    private void DrawItemName(Vector2 pos, CItem item)
    {
        // Named items use a prebuilt name texture. Unnamed charge items build their name from an
        // amount plus a GP or day unit texture.
        if (item.m_name != string.Empty)
        {
            // item_name에 해당하는 텍스쳐
            if (m_itemNameTex.ContainsKey(item.m_name))
            {
                CGUI.DrawTextureFontScale(pos, m_itemNameTex[item.m_name]);
                // Advances pos.x past the name so the bonus badge below starts right after it.
                pos.x += m_itemNameTex[item.m_name].width;
            }
            else
            {
                CUtil.LogError("can't draw item name (name:" + item.m_name + ")");
            }
        }
        else
        {
            Texture unitTexture;
            int amount = 0;

            // Only CHARGE_GP and CHARGE_DAY can be drawn without a name. Other types log an error
            // and return before the bonus is drawn.
            switch (item.m_itemTYPE)
            {
                case CItem.CATEGORY.CHARGE_GP:
                    unitTexture = m_chargeGP;
                    amount = item.m_gp;
                    break;
                case CItem.CATEGORY.CHARGE_DAY:
                    unitTexture = m_chargeDay;
                    amount = item.m_period;
                    break;
                default:
                    CUtil.LogError("can't draw item name (type:" + item.m_itemTYPE + ")");
                    return;
            }

            // gp 수량 텍스쳐
            pos.x = CGUI.DrawStringTextureFontScale(amount.ToString("F0"), m_chargeNumTex, pos, true, (int)CQuadGroup.ALIGN.LEFT);
            // gp 또는 day 텍스쳐
            CGUI.DrawTextureFontScale(pos, unitTexture);
            // The amount draw's return value was taken as the next x, so the unit follows the
            // digits, and this step puts the bonus after the unit.
            pos.x += unitTexture.width;
        }

        // The bonus applies only to charge items. For every other type it stays 0 and no badge is
        // drawn.
        int bonus = 0;

        switch (item.m_itemTYPE)
        {
            case CItem.CATEGORY.CHARGE_GP:
                bonus = item.m_bonusGp;
                break;
            case CItem.CATEGORY.CHARGE_DAY:
                bonus = item.m_bonusPeriod;
                break;
        }

        if (bonus > 0)
        {
            // E.g. a bonus of 500 becomes "+500", drawn with m_bonusNumTex, which holds textures
            // for '+' and the digits.
            string bonusNum = "+" + bonus.ToString("F0");
            int bonusWidth = CGUI.StringTextureWidth(bonusNum, m_bonusNumTex);

            // The box is the string width plus 5 px padding on each side, and as tall as the
            // background texture. The digits are then drawn 5 px in from its left edge.
            GUI.Box(CUtil.FontScaleRect(pos.x, pos.y, bonusWidth + 5 + 5, m_bonusBox.normal.background.height), "", m_bonusBox);

            pos.x += 5;
            CGUI.DrawStringTextureFontScale(bonusNum, m_bonusNumTex, pos, true, 0);
        }
    }

    /// <summary>
    /// Returns a string-table key, not text. DrawItem passes it through CStringTable.GetString.
    /// </summary>
    private string GetConfirmMsg(CItem.CATEGORY type)
    {
        switch (type)
        {
            case CItem.CATEGORY.CHARGE_GP:
                return "ST_ITEM_BUY_CONFIRM_GP_CHARGE";
            case CItem.CATEGORY.CHARGE_DAY:
                return "ST_ITEM_BUY_CONFIRM_DAY_TICKET";
            case CItem.CATEGORY.SUPPORT_RECORD_ERASER:
                return "ST_ITEM_BUY_CONFIRM_RECORD_ERASER";
            case CItem.CATEGORY.SUPPORT_RENAME:
                return "ST_ITEM_BUY_CONFIRM_NAME_CHANGE";
            case CItem.CATEGORY.SUPPORT_DIS_POINT_RESET:
                // The reset wording depends on whether the player currently has any
                // abnormal-logout points.
                if(m_scpLobby.m_scpGlobal.m_sBaseScoreEx.abnormalLogoutPoint == 0)
                    return "ST_ITEM_BUY_CONFIRM_RESET_ZERO";

                return "ST_ITEM_BUY_CONFIRM_RESET_DISCONNECT";
            default:
                CUtil.LogError("invalid type " + type);
                // Unknown types are logged and get an empty key.
                return string.Empty;
        }
    }
    
    /// <summary>
    /// 상품 그리기
    /// </summary>
    /// <param name="vecItemPos">상품 왼쪽 상단 위치</param>
    /// <param name="item">charge item info</param>
    private void DrawItem(Vector2 pos, CItem item)
    {
        // Offsets in the m_item* fields are relative to the row's top-left pos. The tag is placed
        // relative to the icon.
        if(m_itemIconTex.ContainsKey(item.m_icon))
            CGUI.DrawTextureFontScale(pos + m_itemIconPos, m_itemIconTex[item.m_icon]);
        else
            CUtil.LogError("wrong icon " + item.m_icon);

        // A tag value of 0 means no tag is drawn.
        if (item.m_tag != 0 )
        {
            if (m_itemTagTex.ContainsKey(item.m_tag))
                CGUI.DrawTextureFontScale(pos + m_itemIconPos + m_itemtagPos, m_itemTagTex[item.m_tag]);
            else
                CUtil.LogError("wrong tag " + item.m_tag);
        }

        // 1px line
        GUI.Box(CUtil.FontScaleRect(pos.x + m_itemLine.x, pos.y + m_itemLine.y, m_itemLine.width, m_itemLine.height), "", m_scpLobby.CustomStyle("ListLine"));

        // item name
        DrawItemName(pos + m_itemNamePos, item);

        // item price 그리고 pos.x 계산
        Vector2 posPrice = pos + m_itemPricePos;
        // The price string starts with 'c', a placeholder character that the next line maps to
        // this item's currency symbol. Digits and separators follow m_currencyFormat and
        // m_currencyComma, e.g. 1200 may become "c1,200".
        string priceString = "c" + CUtil.CommaNumber(item.m_price.ToString(item.m_currencyFormat), item.m_currencyComma);
        // m_priceNumTex is shared by all rows, so this entry must be set right before each price
        // is drawn.
        m_priceNumTex['c'] = m_priceTex[item.m_currency];

        posPrice.x = CGUI.DrawStringTextureFontScale(priceString, m_priceNumTex, posPrice, PRICE_LEFT_ALIGN, (int)CQuadGroup.ALIGN.LEFT);

        // 구매 버튼 상태 설정
        bool enabled = GUI.enabled;
        // Overrides GUI.enabled only for the button, so a blocked purchase greys out just this
        // button; the saved value is restored below.
        GUI.enabled = CheckBuyCondition(item.m_itemTYPE);

        // 구매 버튼
        if (CGlobal.Button(CUtil.FontScaleRect(pos.x + m_itemButton.x, pos.y + m_itemButton.y, m_itemButton.width, m_itemButton.height),
            CStringTable.GetString("ST_BUY"), m_scpLobby.CustomStyle("MyInfo Btn")))
        {
            // Remembered for BuyConfirmItem, which the dialog calls on yes. A later click
            // overwrites it.
            m_confirmItem = item;

            m_scpLobby.m_scpDlgNotice.Show(
                CStringTable.GetString(GetConfirmMsg(item.m_itemTYPE)), true,
                CStringTable.GetString("ST_YES"),
                CStringTable.GetString("ST_NO"),
                BuyConfirmItem, null
                );
        }

        // Restores the saved GUI.enabled, so the end line and later rows are not greyed out by
        // this item's buy condition.
        GUI.enabled = enabled;

        // 1px line
        GUI.Box(CUtil.FontScaleRect(pos.x + m_itemEndLine.x, pos.y + m_itemEndLine.y, m_itemEndLine.width, m_itemEndLine.height), "", m_scpLobby.CustomStyle("ListLine"));
    }

    /// <summary>
    /// 아이템 구매 조건 체크
    /// </summary>
    /// <param name="type"></param>
    private bool CheckBuyCondition(CItem.CATEGORY type)
    {
        // Charge items and renames can always be bought. Types not listed also return true.
        switch (type)
        {
            case CItem.CATEGORY.CHARGE_DAY:
            case CItem.CATEGORY.CHARGE_GP:
            case CItem.CATEGORY.SUPPORT_RENAME:
                break;

            case CItem.CATEGORY.SUPPORT_RECORD_ERASER:
                int totalCount = 0;

                // Sums game counts over all channel records. Erasing is offered only when at least
                // one game has been recorded.
                foreach (CPlayerInfo.BaseScoreChannel._record record in m_scpLobby.m_scpGlobal.m_sBaseScoreEx.baseScoreCh.record)
                {
                    totalCount += record.total_game_count;
                }

                if (totalCount == 0)
                    return false;
                break;

            case CItem.CATEGORY.SUPPORT_DIS_POINT_RESET:
                // Reset is offered only when there are abnormal-logout points to reset.
                if (m_scpLobby.m_scpGlobal.m_sBaseScoreEx.abnormalLogoutPoint == 0)
                    return false;
                break;
        }

        return true;
    }

    /// <summary>
    /// charge(상단) gui window  
    /// </summary>
    /// <param name="nWindowID"></param>
    private void WindowCharge(int nWindowID)
    {
        // Row rects are built with CUtil.FontScaleRect, so the begin and end font-scale calls
        // bracket all row drawing.
        CUtil.BeginFontScale();

        // scroll view 그리기
        m_ChargeScroll.m_ptScrollPosition = GUI.BeginScrollView(CUtil.FontScaleRect(m_rcChargeScrollArea), m_ChargeScroll.m_ptScrollPosition, CUtil.FontScaleRect(m_rcChargeContentsArea),
            false, false);

        // 시작 위치
        Vector2 vecItemPos = Vector2.zero;

        // 전체 상품 출력
        foreach (CItem item in m_salesItems[(int)TOP_CATEGORY.CHARGE])
        {
            // Rows stack from the top of the content area at ITEM_HEIGHT steps, matching the
            // contents height set in ItemDataUpdate.
            DrawItem(vecItemPos, item);
            vecItemPos.y += ITEM_HEIGHT;    // 회색줄 포함 높이
        }

        GUI.EndScrollView();

        CUtil.EndFontScale();

        // The title and light are drawn after EndScrollView, so they stay fixed while the list
        // scrolls.
        m_packTexLocal.Draw((int)Pack.TITLE_CHARGE, m_shoppingTitlePos);

        //라이트 깜박임.
        m_scpLobby.PackTexLocal.Draw((int)CLobby.PACK_LOCAL.BOX_LIGHT, m_shoppingLightPos);
    }

    /// <summary>
    /// support(하단) gui window  
    /// </summary>
    /// <param name="nWindowID"></param>
    private void WindowSupport(int nWindowID)
    {
        // Same layout as WindowCharge, fed from the support list and its own scroll state.
        CUtil.BeginFontScale();

        // scroll view 그리기
        m_SupportScroll.m_ptScrollPosition = GUI.BeginScrollView(CUtil.FontScaleRect(m_rcSupportScrollArea), m_SupportScroll.m_ptScrollPosition, CUtil.FontScaleRect(m_rcSupportContentsArea),
            false, false);

        // 시작 위치
        Vector2 vecItemPos = Vector2.zero;

        // 전체 상품 출력
        foreach (CItem item in m_salesItems[(int)TOP_CATEGORY.SUPPORT])
        {
            DrawItem(vecItemPos, item);
            vecItemPos.y += ITEM_HEIGHT;    // 회색줄 포함 높이
        }

        GUI.EndScrollView();

        CUtil.EndFontScale();

        m_packTexLocal.Draw((int)Pack.TITLE_SUPPORT, m_shoppingTitlePos);

        //라이트 깜박임.
        m_scpLobby.PackTexLocal.Draw((int)CLobby.PACK_LOCAL.BOX_LIGHT, m_shoppingLightPos);
    }

    private void BuyConfirmItem()
    {
        // Purchase is refused while a nickname change or a receipt check is still outstanding; a
        // notice is shown instead.
        if (m_scpLobby.m_scpGlobal.CheckNickChange()
            || m_scpLobby.m_scpGlobal.CheckReceipt(m_scpLobby.m_scpGlobal.m_uid))
        {
            m_scpLobby.ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_ITEM_BEFORE_BUY_NOT_COMPLETE"));
            return;
        }

        // enabled is the component's flag, so no purchase starts if the page was disabled while
        // the dialog was open.
        if (enabled && m_confirmItem != null)
        {
            PlugInManager.PurchaseItem(m_scpLobby.m_scpGlobal.m_uid, m_confirmItem.m_itemID.ToString());

            // The curtain covers the lobby while the platform purchase runs. Clearing
            // m_confirmItem stops a second callback from buying again.
            m_scpLobby.m_scpDlgCurtain.ShowTopCurtain(true);
            m_confirmItem = null;
        }
    }

    /// <summary>
    /// Set by DrawItem's buy button and consumed by BuyConfirmItem.
    /// </summary>
    private CItem m_confirmItem;
    /// <summary>
    /// Set when FocusGPCharge is called before store data arrives, and cleared once the focus is
    /// applied.
    /// </summary>
    private bool m_needFocusGPCharge;
}
