/*
 * Shows the player's own profile screen in the lobby: photo, title, grade, country, nickname,
 * experience balls, play style, a bar of finish-rank shares, and totals for gp, abnormal logouts
 * and premium days left. Start sizes the window and calls LoadUi to load the textures and digit
 * maps. OnEnter then refreshes the cached nickname, rank counts and play style through
 * UpdateMyInfo, loads the equipped title and builds the nickname style. OnGUI draws everything
 * each frame through MyInfoWindow, which reads live values from the global score data and only
 * falls back to zeros while not logged in. The buttons hide the dialog and open the coupon dialog
 * or the record page, or simply close.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Lobby dialog registered as eDID_MYINFO; m_scpLobby, m_nDepth, Show, BeginGUI and EndGUI come
/// from CDialog.
/// </summary>
public class CDlgMyInfo : CDialog
{
	
	//------------------------------------------------------------------------
	// Variables
	private const int LINE_HEIGHT = 18;

	/// <summary>
	/// Background strip for each half of the screen; the border texture is drawn as 1-pixel lines
	/// above and below it.
	/// </summary>
	private Texture2D m_texBg;
	private Texture2D m_texBgBorder;
	private Texture2D m_texBoxLine;


	/// <summary>
	/// Ball icons for the two experience counters; the phoenix counter always runs out of 3.
	/// </summary>
	private Texture2D	m_dragon_ball;
	private Texture2D	m_phoenix_ball;
	private Texture2D	m_texBallLine;
	private Texture2D 	m_texTitle;

	/// <summary>
	/// Covers the full UI area; set in Start before LoadUi, which reads its width for m_guideRt.
	/// </summary>
	private Rect m_rcWindow;
	/// <summary>
	/// Half of the extra width on wide screens, added to every x position so the layout stays
	/// centred.
	/// </summary>
	private float m_wideGap = 0;
	
	// 각종 텍스쳐	
	private Dictionary<char, Texture >	m_dragonNumTex = new Dictionary<char, Texture >();	
	private Dictionary<char, Texture >	m_phoenixNumTex = new Dictionary<char, Texture >();	
	/// <summary>
	/// Maps each digit and the comma to a PackTexLocal image index, so DrawString can print
	/// comma-formatted numbers; the other two int maps work the same way with their own index
	/// ranges.
	/// </summary>
	private Dictionary<char, int >		m_gpNumTex = new Dictionary<char, int >();	
	private Dictionary<char, int >		m_disconnectNumTex = new Dictionary<char, int >();	
	private Dictionary<char, int>		m_dayNumTex = new Dictionary<char, int >();	
	private Dictionary<GlobalDefines.MJ_PLAYSTYLE_TYPE, Texture> m_playStyleTex = new Dictionary<GlobalDefines.MJ_PLAYSTYLE_TYPE, Texture>();
	
	// Styles	
	private GUIStyle m_styIDLabel;
	private GUIStyle m_styBigBox = new GUIStyle();
	private GUIStyle m_styBox = new GUIStyle();
	private GUIStyle m_styGuageBg = new GUIStyle();

	private	string	m_strNick;
	/// <summary>
	/// Finish counts per rank slot 0 to 3, summed over all channel records in UpdateMyInfo.
	/// </summary>
	private	int[]	m_iRanks = new int[4];
	private GlobalDefines.MJ_PLAYSTYLE_TYPE m_playStyle;

	// 사진 변경
	private CButton		m_btnPhoto = new CButton();

	// 서비스 설명
	private string		m_guideStr;
	/// <summary>
	/// Area of the service guide text at the bottom, five text lines high plus 6 pixels.
	/// </summary>
	private Rect		m_guideRt;

	//------------------------------------------------------------------------
	// Methods
	public CDlgMyInfo() {

	}

	/// <summary>
	/// Init runs before the dialog ID is assigned.
	/// </summary>
	void Awake() {	
		Init();
		m_eDlgID = CDialog.eDLG_ID.eDID_MYINFO;
	}

	void Start () {			
		// Must be set before LoadUi, because the photo button rect is built there from m_wideGap.
		m_wideGap = CUtil.UiWideGab()/2f;
        m_rcWindow = new Rect(0, 0, CUtil.UiWidth(), CUtil.UiHeigth());		
		LoadUi();
	}

	//---------------------------------------------------------------
	//내정보 UI를 로딩한다.
	private void LoadUi() {	
		string path = "UiImage/common/UiLobby/UiMyInfo/";
		m_texBg = CResourceManager.Instance.Load (path + "myinfo_bg", "png" ) as Texture2D;
		m_texBgBorder = CResourceManager.Instance.Load (path + "myinfo_border", "png" ) as Texture2D;
		
		m_styBigBox.normal.background = CResourceManager.Instance.Load (path + "myinfo_box_bg", "png" ) as Texture2D;
		m_styBigBox.border = new RectOffset (6, 6, 6, 6);
		
		m_styBox.normal.background = CResourceManager.Instance.Load (path + "myinfo_contents_box", "png" ) as Texture2D;
		m_styBox.border = new RectOffset (3, 3, 3, 3);

		m_texBoxLine = CResourceManager.Instance.Load (path + "myinfo_contens_line", "png" ) as Texture2D;

		m_styGuageBg.normal.background = CResourceManager.Instance.Load (path + "myinfo_guage_bg", "png" ) as Texture2D;
		m_styGuageBg.border = new RectOffset (3,3,3,3);

		m_dragon_ball	= CResourceManager.Instance.Load (path + "myinfo_ball_icon_high", "png" ) as Texture2D;
		m_phoenix_ball	= CResourceManager.Instance.Load (path + "myinfo_ball_icon_low", "png" ) as Texture2D;
		m_texBallLine	= CResourceManager.Instance.Load (path + "myinfo_ball_box_line", "png" ) as Texture2D;
		
		// Digit textures are keyed by the character itself, so DrawStringTexture can look up each
		// character of a string such as "x4/7"; 'x' and '/' get their own images.
		for (int i = 0; i < 10; ++i)
			m_dragonNumTex[(char)('0' + i)] = CResourceManager.Instance.Load (path + "expNum/myinfo_ball_num_high_0" + i, "png" ) as Texture;
		m_dragonNumTex['x'] = CResourceManager.Instance.Load (path + "expNum/myinfo_ball_num_high_x", "png" ) as Texture;
		m_dragonNumTex['/'] = CResourceManager.Instance.Load (path + "expNum/myinfo_ball_num_high_slash", "png" ) as Texture;
		
		for (int i = 0; i < 10; ++i)
			m_phoenixNumTex[(char)('0' + i)] = CResourceManager.Instance.Load (path + "expNum/myinfo_ball_num_low_0" + i, "png" ) as Texture;		
		m_phoenixNumTex['x'] = CResourceManager.Instance.Load (path + "expNum/myinfo_ball_num_low_x", "png" ) as Texture;
		m_phoenixNumTex['/'] = CResourceManager.Instance.Load (path + "expNum/myinfo_ball_num_low_slash", "png" ) as Texture;

		m_playStyleTex[GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_BALANCE] = CResourceManager.Instance.Load (path + "user_playstyle_bum", "png" ) as Texture;
		m_playStyleTex[GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_DEFENSIVE] = CResourceManager.Instance.Load (path + "user_playstyle_bang", "png" ) as Texture;
		m_playStyleTex[GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_TATICAL] = CResourceManager.Instance.Load (path + "user_playstyle_check", "png" ) as Texture;
		m_playStyleTex[GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_OFFENSIVE] = CResourceManager.Instance.Load (path + "user_playstyle_gong", "png" ) as Texture;
		m_playStyleTex[GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_UPMOST_TATICAL] = CResourceManager.Instance.Load (path + "user_playstyle_gue", "png" ) as Texture;
		m_playStyleTex[GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_UPMOST_OFFENSIVE] = CResourceManager.Instance.Load (path + "user_playstyle_meng", "png" ) as Texture;
		m_playStyleTex[GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_UPMOST_DEFENSIVE] = CResourceManager.Instance.Load (path + "user_playstyle_su", "png" ) as Texture;
		
		// Digits map to consecutive indices, for example '3' maps to 30 here, and the comma takes
		// the index after '9'.
		for (int i = 0; i < 10; ++i)
			m_gpNumTex[(char)('0' + i)] = 27 + i;
		m_gpNumTex[','] = 37;
		
		for (int i = 0; i < 10; ++i)
			m_disconnectNumTex[(char)('0' + i)] = 15 + i;
		m_disconnectNumTex[','] = 25;
		
		for (int i = 0; i < 10; ++i)
			m_dayNumTex[(char)('0' + i)] = 4 + i;
		m_dayNumTex[','] = 14;

		// Fills the guide text's placeholders with the refill constants; the second argument is
		// the regular refill amount minus the event part.
		m_guideStr = string.Format(CStringTable.GetString("ST_MATCH_GUIDE"), GlobalDefines.REFILL_MIN_GP, GlobalDefines.REFILL_GP - GlobalDefines.REFILL_EVENT_GP, GlobalDefines.REFILL_COUNT);
		m_guideRt = new Rect(0, 370, m_rcWindow.width, LINE_HEIGHT * 5 + 6);

		// The photo button image is language specific, so it loads from the folder of the current
		// language setting.
		path = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/";
		GUIStyle style = new GUIStyle();
		style.normal.background = CResourceManager.Instance.Load (path + "myinfo_btn_picture_change", "png" ) as Texture2D;
		m_btnPhoto.setStyle(style);
		m_btnPhoto.setRect(new Rect (50 + m_wideGap + 22, 145, 120, 160));
		// Centres the button image inside the 120 by 160 photo frame; a 100 by 140 image gets
		// offset (10, 10).
		m_btnPhoto.setStyleOffset(new Rect ((120 - style.normal.background.width) / 2,
			(160 - style.normal.background.height) / 2,
			style.normal.background.width,
			style.normal.background.height));			
	}

	//---------------------------------------------------------------
	//화면에 진입했을때 호출
	protected override void OnEnter() {					
		base.OnEnter();
		m_scpLobby.m_scpLobbyCommonMenu.ToggleMyInfoBtn = true;
		// 내정보 확인
		UpdateMyInfo();
		
		// 지정되어있는 칭호를 얻어옴
		m_texTitle = null;
		// Zero or a negative index means no title is equipped and m_texTitle stays null; otherwise
		// D3 zero-pads, so index 7 loads title_007.
		int titleIndex = m_scpLobby.m_scpGlobal.m_sBaseScoreEx.equiped_title_index;
		if( titleIndex > 0 ) {
			m_texTitle = CResourceManager.Instance.Load ( string.Format("UiImage/common/Title/title_{0:D3}",titleIndex), "png" ) as Texture2D;
		}

		// Rebuilt on every entry from the current global skin; MyInfoWindow uses it for the
		// nickname label, so OnEnter must run before the window draws.
		m_styIDLabel = new GUIStyle(m_scpLobby.m_scpGlobal.m_skin.label);
		m_styIDLabel.font = m_scpLobby.m_scpGlobal.GetFont(GlobalDefines.MJ_LANGUAGE_TYPE.MJLT_DEFAULT);
		m_styIDLabel.normal.textColor = new Color(0.80f, 0.80f, 0.80f);
	}

	/**
	 * 정보를 최신으로 갱신준다.
	 */
	public void UpdateMyInfo() {
		// Values are reset first, so a player who is not logged in sees an empty name, zero ranks
		// and MJPS_TYPE_NONE.
		m_strNick = "";
		m_playStyle = GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_NONE;
		for(int i = 0; i < m_iRanks.Length; ++i)
			m_iRanks[i] = 0;

		if( m_scpLobby.m_scpGlobal.m_scpSocketMessage.get_state() == CSocketMessage.SL_STATE.SLS_LOGGED_IN ) {
			m_strNick = m_scpLobby.m_scpGlobal.m_strNickname;

			// Each record's rank_count is read as a 4 by 4 table; the first index is summed away,
			// so m_iRanks[k] holds rank k's total over every record and every row.
			CPlayerInfo.BaseScoreChannel._record[] a = m_scpLobby.m_scpGlobal.m_sBaseScoreEx.baseScoreCh.record;
			for(int i = 0; i < a.Length; ++i) {
				for(int j = 0; j < 4; ++j) {
					for(int k = 0; k < 4; ++k) {
						m_iRanks[k] += a[i].rank_count[j, k];
					}
				}
			}	

			// The three play style points are combined by CUtil.calc_playstyle into one type,
			// which picks the icon in m_playStyleTex.
			GlobalDefines.mj_playstyle_info_s playstyle = new GlobalDefines.mj_playstyle_info_s();
			playstyle.offensive = m_scpLobby.m_scpGlobal.m_sBaseScoreEx.ps_offensive;
			playstyle.defensive = m_scpLobby.m_scpGlobal.m_sBaseScoreEx.ps_defensive;
			playstyle.tactical = m_scpLobby.m_scpGlobal.m_sBaseScoreEx.ps_tactical;
			m_playStyle = CUtil.calc_playstyle(playstyle);
		}
	}

	//---------------------------------------------------------------
	//화면을 빠져나갈 때 (OnChangeWindow에서만 호출)
	protected override void OnExit() {		
		m_texTitle = null;
		m_scpLobby.m_scpLobbyCommonMenu.ToggleMyInfoBtn = false;
	}

	//---------------------------------------------------------------
	//화면을 그린다.
	protected void OnGUI() {
		
		BeginGUI();
		GUI.depth = m_nDepth;			
		GUI.skin = m_scpLobby.m_scpGlobal.m_skin;
		GUI.Window((int)m_eDlgID, m_rcWindow, MyInfoWindow, "", m_scpLobby.m_scpGlobal.m_skin.FindStyle("EmptyWindow"));								
		EndGUI();
	}

	/**
	 * 텍스쳐를 그린다.
	 */
	void MyInfoWindow(int nWindowID) {
		// These stay zero when not logged in, so the panels still draw with empty numbers.
		long gp = 0;
		int disconnect = 0;
		int dayleft = 0;
		int dragon = 0;	//잔바람
		int dragonGrade = 0;
		int phoenix = 0;//전주민		
		int ranksum = 0;
		int ranksum2 = 0;
		int sumwidth = 0;
		int w;

		if( m_scpLobby.m_scpGlobal.m_scpSocketMessage.get_state() == CSocketMessage.SL_STATE.SLS_LOGGED_IN ) {
			CPlayerInfo.BaseScoreEx baseScore = m_scpLobby.m_scpGlobal.m_sBaseScoreEx;
			gp = LIMIT._7(baseScore.gp);
			// Experience splits into whole dragon balls and a remainder of phoenix balls: exp 14
			// gives dragon 4 and phoenix 2, drawn as "x4/..." and "x2/3".
			dragon = baseScore.exp / 3;
			// A grade past the end of s_exp_table is clamped to the last entry, so the top grade
			// keeps using the final threshold.
			int aIndex = (baseScore.grade < GlobalDefines.s_exp_table.Length) ? baseScore.grade : GlobalDefines.s_exp_table.Length - 1;
			dragonGrade = GlobalDefines.s_exp_table[aIndex] / 3;
			phoenix = baseScore.exp % 3;
			dayleft = m_scpLobby.m_scpGlobal.GetPremiumLeftDay();
			disconnect = m_scpLobby.m_scpGlobal.m_sBaseScoreEx.abnormalLogoutPoint;
		}

		CPackTexture packTex = m_scpLobby.m_scpGlobal.m_packId;
		int width = (int)(CUtil.UiWidth() / 2f);

		GUI.DrawTexture (new Rect (0, 88, width, 1), m_texBgBorder);
		GUI.DrawTexture (new Rect (0, 89, width, 468), m_texBg);
		GUI.DrawTexture (new Rect (0, 556, width, 1), m_texBgBorder);

		// A negative width mirrors the same background into the right half, drawn leftward from
		// the right edge.
		GUI.DrawTexture (new Rect (width * 2, 88, -width, 1), m_texBgBorder);
		GUI.DrawTexture (new Rect (width * 2, 89, -width, 468), m_texBg);
		GUI.DrawTexture (new Rect (width * 2, 556, -width, 1), m_texBgBorder);

		int startX, startY;
		// UI1 - 전년도, 잔바람, 전주민
		startX = 50 + (int)m_wideGap;
		startY = 384 - 261;
		GUI.Box(new Rect(startX, startY, 481, 244), "", m_styBigBox);	// 뒷배경
		GUI.Box(new Rect(startX + 150, startY + 59, 481 - 171, 244 - 83), "", m_styBox);	// 여닫이 풍선
		
		CGUI.DrawTexture(new Vector2(startX + 150 + 9, startY + 59 + 9), m_dragon_ball);
		CGUI.DrawStringTexture("x" + dragon + "/" + dragonGrade, m_dragonNumTex, new Vector2(startX + 150 + 45, startY + 59 + 14), true);

		GUI.DrawTexture(new Rect(startX + 150 + 144, startY + 59 + 1, 2, 47), m_texBallLine);
		
		CGUI.DrawTexture(new Vector2(startX + 150 + 154, startY + 59 + 9), m_phoenix_ball);
		CGUI.DrawStringTexture("x"+phoenix + "/"+ 3, m_phoenixNumTex, new Vector2(startX + 150 + 190, startY + 59 + 14), true);

		GUI.DrawTexture(new Rect(startX + 150 + 260, startY + 59 + 1, 2, 47), m_texBallLine);
		if(m_playStyleTex.ContainsKey(m_playStyle))
			CGUI.DrawTexture(new Vector2(startX + 150 + 268, startY + 59 + 8), m_playStyleTex[m_playStyle]);
		GUI.DrawTexture(new Rect(startX + 150 + 1, startY + 59 + 48, 308, 2), m_texBoxLine);

		m_scpLobby.PackTexLocal.Draw( 46, startX + 150 + 9, startY + 59 + 58);
		m_scpLobby.PackTexLocal.Draw( 44, startX + 150 + 9, startY + 59 + 97);
		GUI.Box(new Rect(startX + 150 + 87, startY + 59 + 98, 214, 31), "", m_styGuageBg);

		// Total games over all four rank slots; a zero total skips every bar segment and leaves
		// all percentages at 0.
		foreach(int a in m_iRanks) {
			ranksum += a;
		}	

		m_scpLobby.PackTexLocal.Draw(78, startX + 150 + 85, startY + 59 + 62);

		w = m_scpLobby.PackTexLocal.DrawNumbers(68, ranksum.ToString(), startX + 150 + 85 + 9, startY + 59 + 62, true);
		m_scpLobby.PackTexLocal.Draw(67, w + 1, startY + 59 + 62);

		int per = 0;
		sumwidth = 0;
		ranksum2 = 0;
		float widthRatio = 2.08f;
		// Builds a 208-pixel bar where each percent is 2.08 pixels. The first three slots round
		// their share from the tenths digit, rounding up only on 6 to 9, and leave a 1-pixel gap
		// after each segment. The last slot takes 100 minus the rest and fills the remaining
		// width. Ranks 3,2,1,1 (sum 7) give 43, 28, 14 and 15 percent, with widths 89, 58, 29 and
		// 208-179=29. A slot with zero games draws no segment and shows 0.
		for(int i = 0; i < 4; ++i) {
			per = 0;
			if(ranksum != 0 && m_iRanks[i] != 0) {
				if(i != 3) {
					per = m_iRanks[i] * 100 / ranksum;
					int temp = m_iRanks[i] * 1000 / ranksum;
					if(temp % 10 > 5)
						per++;

					int rectWidth = (int)(per * widthRatio);
					m_scpLobby.PackTexLocal.DrawWideBorder( 47 + i,
						new Rect(startX + 150 + 90 + sumwidth, startY + 59 + 101, rectWidth, 25), new RectOffset(1, 1, 0, 0));
					sumwidth += rectWidth;
					ranksum2 += per;
					sumwidth++;
				} else if(m_iRanks[i] != 0) {
					per = 100 - ranksum2;
					m_scpLobby.PackTexLocal.DrawWideBorder( 47 + i,
						new Rect(startX + 150 + 90 + sumwidth, startY + 59 + 101, 208 - sumwidth, 25), new RectOffset(1, 1, 0, 0));
				}
			}

			m_scpLobby.PackTexLocal.Draw(62 + i,		startX + 150 + 9 + (i * 77), startY + 59 + 134);
			w = m_scpLobby.PackTexLocal.DrawNumbers( 52, per.ToString(), startX + 150 + 9 + 20 + (i * 77), startY + 59 + 134, true);
			m_scpLobby.PackTexLocal.Draw(66,	w + 1, startY + 59 + 134);
		}

		// 사진
		GlobalDefines.ClientMatchUserInfo photoData = m_scpLobby.m_scpGlobal.m_myUserInfo;
		// A custom photo draws the global photo texture; otherwise a default image is chosen from
		// the pack, with -1 treated as image 0.
		if (photoData.m_bUsePhotoImage) {
			GUI.DrawTexture (new Rect (startX + 22, startY + 22, 120, 160), m_scpLobby.m_scpGlobal.m_txtrMyPhoto);
		} else {
			int defaultImageNum;
			if (photoData.m_defaultImageNum == -1)
				defaultImageNum = 0;
			else
				defaultImageNum = photoData.m_defaultImageNum;
			packTex.Draw( 72 + defaultImageNum, startX + 22, startY + 22);
		}
		// 데코라인 그림
		m_scpLobby.DrawPhotoRect (new Rect (startX + 22, startY + 22, 120, 160));

		if(m_texTitle != null) {
			// The title sits over the bottom 32 pixels of the 160-pixel photo frame.
			GUI.DrawTexture(new Rect(startX + 22, startY + 22 + 160 - 32, 120, 32), m_texTitle);
		}

		CPlayerInfo.BaseScoreEx baseScore2 = m_scpLobby.m_scpGlobal.m_sBaseScoreEx;
		
		GlobalDefines.COUNTRY country = (GlobalDefines.COUNTRY)m_scpLobby.m_scpGlobal.m_cMessageInfo.country;				
		packTex.Draw((int)CGlobal.GET_GRADE_UI_ID((GlobalDefines.UserLevelType)baseScore2.grade), startX + 150, startY + 22);
		packTex.Draw((int)CGlobal.GET_COUNNTRY_UI_ID(country), startX + 150 + 62, startY + 22);

		CUtil.BeginIdScale();
		GUI.Label(CUtil.FontScaleRect(startX + 246, startY + 24 - 3, 200, 30), m_strNick, m_styIDLabel);
		CUtil.EndIdScale();

		m_scpLobby.PackTexLocal.Draw(2, startX , startY );

		// UI2 - 총 논 돈
		startX = 538 + (int)m_wideGap;
		GUI.Box(new Rect(startX, startY, 375, 384 - 140), "", m_styBigBox);	// 뒷배경

		m_scpLobby.PackTexLocal.Draw(45, startX + 21, startY + 21);

		
		string gpString = CUtil.CommaNumber(gp.ToString(), CItem.CURRENCY_COMMA.DEFAULT);
		// The right-aligned number and its unit image share the same x; the same pattern repeats
		// for disconnects and days left.
		m_scpLobby.PackTexLocal.DrawString(gpString, m_gpNumTex, startX + 308, startY + 21, false, 0);
		m_scpLobby.PackTexLocal.Draw(40, startX + 308, startY + 21);

		m_scpLobby.PackTexLocal.DrawWide(3, startX + 21, startY + 59, 334, 2);

		m_scpLobby.PackTexLocal.Draw(43, startX + 21, startY + 71);
		gpString = CUtil.CommaNumber(disconnect.ToString(), CItem.CURRENCY_COMMA.DEFAULT);
		m_scpLobby.PackTexLocal.DrawString(gpString, m_disconnectNumTex, startX + 308, startY + 71, false, 0);
		m_scpLobby.PackTexLocal.Draw(41, startX + 308, startY + 71);

		m_scpLobby.PackTexLocal.DrawWide(3, startX + 21, startY + 107, 334, 2);

		m_scpLobby.PackTexLocal.Draw(42, startX + 21, startY + 121);
		gpString = CUtil.CommaNumber(dayleft.ToString(), CItem.CURRENCY_COMMA.DEFAULT);
		m_scpLobby.PackTexLocal.DrawString(gpString, m_dayNumTex, startX + 308, startY + 121, false, 0);
		m_scpLobby.PackTexLocal.Draw(39, startX + 308, startY + 121);
	
		m_scpLobby.PackTexLocal.Draw(2, startX , startY );

		// While the store is unavailable, the photo, coupon and record buttons are drawn disabled;
		// the saved state is restored before the OK button, so closing always works.
		bool enableTemp = GUI.enabled;
		if( !m_scpLobby.m_scpLobbyCommonMenu.GetEnableStore() )
			GUI.enabled = false;
		if(m_btnPhoto.OnGui()) {
			PlugInManager.SelectPhoto();
		}

		CUtil.BeginFontScale();
		// UI3 - 버튼
		// 쿠폰 입력
		if(CGlobal.Button (CUtil.FontScaleRect(startX + 21, startY + 122 + 36, 334, 64), CStringTable.GetString("ST_COUPON_TITLE"), m_scpLobby.CustomStyle("MyInfo Btn"))) {
			// The dialog is hidden before the coupon dialog opens, so the two are not shown
			// together.
			Show (false);
			m_scpLobby.ShowDialog(true, CDialog.eDLG_ID.eDID_COUPON);
		}

		// 기록보기
		if(CGlobal.Button( CUtil.FontScaleRect(177 + m_wideGap, 384 + 81, 298, 56), CStringTable.GetString("ST_VIEW_DETAIL_INFO"))) {
			Show (false);
			m_scpLobby.SetActiveLobbyPage(CLobby.eLobbyPage.eLP_RECORD);
		}

		GUI.enabled = enableTemp;

		// 확인
		if(CGlobal.Button( CUtil.FontScaleRect(486 + m_wideGap, 384 + 81, 298, 56), CStringTable.GetString("ST_OK"))) {						
			// Hides this dialog and asks the lobby to hide eDID_MYINFO.
			Show (false);
			m_scpLobby.ShowDialog(false, CDialog.eDLG_ID.eDID_MYINFO);
		}
		CUtil.EndFontScale();

		// Drawn last, outside the font scale block, at the fixed guide rect from LoadUi.
		CUtil.DrawTextBox(m_guideRt, m_guideStr, TextAnchor.MiddleCenter);
	}
}
