/*
 * Draws the lobby page shown while a match is being assembled: a title image, a blinking status
 * line, one card per player seat, a room-info box and, in friend matches, the match code and a
 * start button for the room master. setMakingType picks the title image, the GP cost and the
 * start-score frame, and must run before the first OnGUI, which reads m_texTitle without a null
 * check. Enter resets the page and chooses the first state from the current player count.
 * UpdateUserList and SetState change the state later. Update advances the two animation counters
 * that OnGUI uses for the waiting dots and the status fade.
 */
using UnityEngine;

public class CLobbyMatchMaking : CLobbyBasePage
{
	public enum UI_PACK
	{
		IMATCH_INFO_IMG_LIGHT,
		IMATCH_INFO_WAITING,
		IMATCH_INFO_WAITING_DOT_01,
		IMATCH_INFO_WAITING_DOT_02,
		IMATCH_INFO_WAITING_DOT_03,
		IMATCH_INFO_WAITING_DOT_04,
		IMATCH_INFO_WAITING_DOT_05,
		IMATCH_ROOM_INFO_POINT_TITLE,
		IMATCH_ROOM_INFO_SCORE_20000,
		IMATCH_ROOM_INFO_SCORE_25000,
		IMATCH_ROOM_INFO_SCORE_30000,
		IMATCH_ROOM_INFO_SCORE_TITLE,
		IMATCH_ROOM_INFO_SLASH,
		IMATCH_ROOM_INFO_START_SCORE
	}

	/// <summary>
	/// Page states; SetState turns each one into a string-table key for the status line.
	/// </summary>
	public enum eSTATE
	{
		GAME_STARTING,
		FINDING_PLAYERS,
		FOUND_ALL_PLAYERS,
		CREATING_GAME_ROOM,
		FINDING_FAILED,
		MODIFYING_GAME_MODE,
		RULE_CHANGED,
		CANCELING
	}

	[HideInInspector]
	public CLobby			m_scpLobby;

	private eSTATE			m_eState;
	private string			m_strState = string.Empty;
	private string			m_strMatchCode = string.Empty;

	private CPackTexture	m_packMatch = new CPackTexture();
	/// <summary>
	/// One photo texture per seat, created in Awake and filled by ReloadPhoto.
	/// </summary>
	private Texture2D[]		m_txtrPhoto = new Texture2D[GlobalDefines.MJ_NUMBER_OF_PLAYER];
	/// <summary>
	/// One title texture per seat. ReloadPhoto replaces the entry with a loaded resource when the
	/// player has a title.
	/// </summary>
	private Texture2D[]		m_txtrTitle = new Texture2D[GlobalDefines.MJ_NUMBER_OF_PLAYER];

	private Texture2D	m_texTitle;
	private Texture2D	m_texConditionBg;

	private GUIStyle	m_styBg = new GUIStyle();
	private GUIStyle	m_styUserBg = new GUIStyle();
	private GUIStyle	m_styStatus = new GUIStyle();
	private GUIStyle	m_styMyUserName;
	private GUIStyle	m_matchcodeLable = new GUIStyle();

	private CButton		m_btnStartForFriendMatch = new CButton();
	/// <summary>
	/// Set when the master presses start, so the button stays disabled until Enter clears it.
	/// </summary>
	private bool		m_bStartByMasterForFriendMatch;

	/// <summary>
	/// Time gathered since the last animation step, in seconds.
	/// </summary>
	private float		fTime;
	/// <summary>
	/// Number of waiting dots to draw, cycling 0..5.
	/// </summary>
	private int			m_dotState;
	/// <summary>
	/// Status-line fade step, cycling 0..6.
	/// </summary>
	private int			m_labelState;

	// 방 정보..
	private Rect			m_rcInfoBox;
	/// <summary>
	/// Two-pixel divider between the match-code area and the room-info text, used only in friend
	/// matches.
	/// </summary>
	private Rect			m_rcBoxLine;
	private Vector2			m_posGPTitle;
	private Vector2			m_posGPValue;
	private Vector2			m_posScore;
	private Vector2			m_posStartScoreTitle;
	private Vector2			m_posStartScoreValue;
	private Vector2 		m_posStartScore;

	/// <summary>
	/// Kept as a string because DrawIconNumbers draws it digit by digit.
	/// </summary>
	private string			m_needGP;
	private UI_PACK			m_needStartScore;
	private CLobbyMatch.MATCH_MAKING_TYPE		m_eMakingType;
	private CLobbyMatch.MATCH_PLAY_TYPE			m_ePlayType;

	public void setMatchCode( string code )
	{
		// A null code throws here, because Clone is called on it.
		m_strMatchCode = (string) code.Clone();
	}

	public string getMatchCode()
	{
		return m_strMatchCode;
	}
    
	public CLobbyMatch.MATCH_MAKING_TYPE getMakingType()
	{
        return m_eMakingType;
	}

	public void setPlayType( CLobbyMatch.MATCH_PLAY_TYPE playType )
	{
		m_ePlayType = playType;
	}

	/// <summary>
	/// Builds the title image name from both types. For example, FRIEND with DONGPOONG gives
	/// "imulti_title_friendly_east". It then sets the GP cost and start-score frame for the play
	/// type.
	/// </summary>
	public void setMakingType( CLobbyMatch.MATCH_MAKING_TYPE make, CLobbyMatch.MATCH_PLAY_TYPE play )
	{
		string img_path = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/UiMatchMaking/";

		m_eMakingType = make;
		m_ePlayType = play;
		m_texTitle = null;

		string str = "imulti_title_";
		switch(m_eMakingType)
		{
		case CLobbyMatch.MATCH_MAKING_TYPE.MATCHMAKING_MAIN:
			break;

		case CLobbyMatch.MATCH_MAKING_TYPE.MATCHMAKING_FRIEND:
			str += "friendly_";
			break;
            
		default:
			CUtil.LogError("CLobbyMatchMaking :: setMakingType() => Wrong Type : " + m_eMakingType);
			break;
		}

		switch(m_ePlayType)
		{
		case CLobbyMatch.MATCH_PLAY_TYPE.PLAY_TYPE_DONG1:
			str += "single";
			break;
            
		case CLobbyMatch.MATCH_PLAY_TYPE.PLAY_TYPE_DONGPOONG:
			str += "east";
			break;
            
		case CLobbyMatch.MATCH_PLAY_TYPE.PLAY_TYPE_BANJANG:
			str += "half";
			break;
            
		default:
			CUtil.LogError("CLobbyMatchMaking :: setMakingType() => Wrong Type : " + m_ePlayType);
			break;
		}
		
		m_texTitle = CResourceManager.Instance.Load(img_path + str, "png") as Texture2D;

		// This switch has no default, so any other play type keeps the GP and score values from
		// the previous call.
		switch(m_ePlayType)
		{
		case CLobbyMatch.MATCH_PLAY_TYPE.PLAY_TYPE_DONGPOONG:
			m_needGP = 200.ToString();
			m_needStartScore = UI_PACK.IMATCH_ROOM_INFO_SCORE_20000;
			break;
            
		case CLobbyMatch.MATCH_PLAY_TYPE.PLAY_TYPE_BANJANG:
			m_needGP = 300.ToString();
			m_needStartScore = UI_PACK.IMATCH_ROOM_INFO_SCORE_25000;
			break;
            
		case CLobbyMatch.MATCH_PLAY_TYPE.PLAY_TYPE_DONG1:
			m_needGP = 50.ToString();
			m_needStartScore = UI_PACK.IMATCH_ROOM_INFO_SCORE_20000;
			break;
		}
	}

	/// <summary>
	/// Caches the CLobby on the same object and allocates the per-seat textures, so ReloadPhoto and
	/// OnGUI can index every seat.
	/// </summary>
	void Awake()
	{
		m_scpLobby = gameObject.GetComponent(typeof(CLobby)) as CLobby;

		for ( int i = 0 ; i < GlobalDefines.MJ_NUMBER_OF_PLAYER ; ++i )
		{
			m_txtrPhoto[i] = new Texture2D(120, 160, TextureFormat.RGB24, false);
			m_txtrTitle[i] = new Texture2D(120, 160, TextureFormat.RGB24, false);
		}
	}

	/// <summary>
	/// Fills seat textures from the global match-user list. Empty seats are skipped.
	/// </summary>
	public void ReloadPhoto()
	{
		for ( int i = 0 ; i < GlobalDefines.MJ_NUMBER_OF_PLAYER ; ++i )
		{
			GlobalDefines.ClientMatchUserInfo scpUser = m_scpLobby.m_scpGlobal.GetMatchUserInfo(i);
			if ( null == scpUser )
				continue;

			if ( scpUser.m_bUsePhotoImage )
				m_txtrPhoto[i].LoadImage(scpUser.m_photoData);

			if( 0 != scpUser.m_matchUserInfo.title )
			{
				// The title number is zero-padded to three digits. Title 7 loads "title_007".
				m_txtrTitle[i] = CResourceManager.Instance.Load("UiImage/common/Title/title_" + string.Format("{0:D3}",scpUser.m_matchUserInfo.title), "png") as Texture2D;
			}
		}
	}

	/// <summary>
	/// Loads the page atlas and its XML layout, then builds the styles and the start button. It
	/// relies on m_scpLobby having been set in Awake.
	/// </summary>
	private void Start()
	{
		string common_path = "UiImage/common/UiLobby/UiMatchMaking/";
		string img_path = "UiImage/" + m_scpLobby.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiLobby/UiMatchMaking/";

		m_packMatch.mTexture = CResourceManager.Instance.Load(img_path + "MatchMaking", "png") as Texture2D;
		TextAsset txtMatch = CResourceManager.Instance.Load(img_path + "matchmakingXml", "xml") as TextAsset;

		m_packMatch.readXml(txtMatch.text);

		m_texConditionBg = CResourceManager.Instance.Load(common_path + "imulti_message_bg", "png") as Texture2D;
		
		m_styBg.normal.background = CResourceManager.Instance.Load(common_path + "imatch_info_box_bg", "png") as Texture2D;
		// A 6-pixel border lets the box background stretch without scaling its edges.
		m_styBg.border.left		= 6;
		m_styBg.border.right	= 6;
		m_styBg.border.top		= 6;
		m_styBg.border.bottom	= 6;

		m_styUserBg.normal.background = CResourceManager.Instance.Load(common_path + "imatch_info_img_bg", "png") as Texture2D;
		m_styUserBg.border.left		= 2;
		m_styUserBg.border.right	= 2;
		m_styUserBg.border.top		= 2;
		m_styUserBg.border.bottom	= 2;

		m_styMyUserName = new GUIStyle(m_scpLobby.m_scpGlobal.m_skin.FindStyle("SettingNickLabel"));
		m_styMyUserName.normal.textColor = new Color(198.0f/255, 141.0f/255, 30.0f/255);

		m_styStatus.font = m_scpLobby.m_scpGlobal.m_skin.font;
		m_styStatus.alignment = TextAnchor.MiddleCenter;
		m_styStatus.normal.textColor = new Color(248.0f/255, 216.0f/255, 195.0f/255);
		
		m_btnStartForFriendMatch.setRect(new Rect((CUtil.UiWidth() - 181) / 2, 428.0F, 181.0F, 46.0F));
		m_btnStartForFriendMatch.setFilePath(img_path);
		// The disabled state uses the normal image, while the enabled and touched states both use
		// the over image.
		m_btnStartForFriendMatch.setStyle("imulti_btn_start_normal", CButton.eStyle.BS_DISABLE);
		m_btnStartForFriendMatch.setStyle("imulti_btn_start_over", CButton.eStyle.BS_NORMAL);
		m_btnStartForFriendMatch.setStyle("imulti_btn_start_over", CButton.eStyle.BS_TOUCH);

		m_matchcodeLable = new GUIStyle(m_scpLobby.CustomStyle( "WelcomeBox"));
		// Replacing the normal state drops the copied background, so only the WelcomeBox text
		// color is kept for the match code.
		m_matchcodeLable.normal = new GUIStyleState();
		m_matchcodeLable.normal.textColor = m_scpLobby.CustomStyle( "WelcomeBox").normal.textColor;
	}

	/// <summary>
	/// Called each time the page opens. A room that is already full starts in FOUND_ALL_PLAYERS,
	/// otherwise in FINDING_PLAYERS.
	/// </summary>
	public override void Enter()
	{
		if ( GlobalDefines.MJ_NUMBER_OF_PLAYER == m_scpLobby.m_scpGlobal.GetMatchUserCount() )
		{
			SetState(eSTATE.FOUND_ALL_PLAYERS);
		}
		else
		{
			SetState(eSTATE.FINDING_PLAYERS);
		}
		
		fTime = 0.0F;
		m_dotState = 0;
		m_scpLobby.m_scpLobbyCommonMenu.SetEnableSetting(false);
		m_scpLobby.m_scpLobbyCommonMenu.SetEnableStore(false);
		m_scpLobby.m_scpLobbyCommonMenu.SetEnableLogin(false);

		m_bStartByMasterForFriendMatch = false;

		#region # 방 정보..
		// In friend matches the box gets an extra 193-pixel area on the left for the match code.
		// With a UI width of 1024, the box is 486 wide and starts at x = 269.
		int extraX = ( CLobbyMatch.MATCH_MAKING_TYPE.MATCHMAKING_FRIEND == m_eMakingType ) ? 193 : 0;
		int fixedX = (int)( ( CUtil.UiWidth() - ( 293 + extraX ) ) / 2 );

		int fixedY = 479;
		m_rcInfoBox = new Rect(fixedX, fixedY, 293 + extraX, 76);
		m_rcBoxLine = new Rect(fixedX + 193, fixedY + 2, 2, 70);

		m_posGPTitle = new Vector2(fixedX + 11 + extraX, fixedY + 11);
		m_posGPValue = new Vector2(0, m_posGPTitle.y);
		m_posScore = new Vector2(fixedX + 11 + extraX, fixedY + 41);
		m_posStartScoreTitle = new Vector2(0, m_posScore.y);
		m_posStartScoreValue = new Vector2(0, m_posScore.y);
		m_posStartScore = new Vector2(0, m_posScore.y);
		#endregion # 방 정보..
	}

	/// <summary>
	/// Each time more than 0.3 s has gathered, both counters advance one step and wrap around. Time
	/// beyond 0.3 s is dropped when the timer resets.
	/// </summary>
	private void Update()
	{
		fTime = fTime + Time.deltaTime;
		if ( fTime > 0.3f )
		{
			fTime = 0.0f;
			if ( ++m_dotState > 5 )
				m_dotState = 0;
			
			if ( ++m_labelState > 6 )
				m_labelState = 0;
		}
	}

	private void OnGUI()
	{
		BeginGUI();

		#region # Draw Title

		GUI.depth = m_nDepth;
		GUI.DrawTexture( new Rect(( CUtil.UiWidth() - m_texTitle.width ) / 2, 14, m_texTitle.width, m_texTitle.height), m_texTitle );

		float x = (CUtil.UiWidth() - 500F) / 2;
		GUI.DrawTexture( new Rect( x, 79, 250, 37 ), m_texConditionBg );
		// The negative width draws the same background mirrored, which forms the right half of the
		// 500-pixel bar.
		GUI.DrawTexture( new Rect( x + 500, 79, -250, 37 ), m_texConditionBg );

		CUtil.BeginFontScale();
		// The alpha falls from 1 at step 0 to 0 at step 5, giving a fading blink.
		GUI.color = new Color(1f,1f,1f,1 - (float)m_labelState/5);
		GUI.Label( CUtil.FontScaleRect( x, 79F, 500F, 37F ), m_strState, m_styStatus );
		GUI.color = Color.white;
		CUtil.EndFontScale();

		#endregion # Draw Title

		#region # Draw Players
		int nPosX = 0;
		int nPosY = ( CLobbyMatch.MATCH_MAKING_TYPE.MATCHMAKING_FRIEND == m_eMakingType ) ? 142 : 157;

		CPackTexture scpPackIcon = m_scpLobby.m_scpGlobal.m_packId;
		for ( int i = 0; i < GlobalDefines.MJ_NUMBER_OF_PLAYER; ++i )
		{
			// Seats are 230 pixels apart, with a fifth of the wide-screen gap added per seat. With
			// no gap, the cards start at 25, 255, 485 and 715.
			nPosX = 25 + 230 * i + (int)(CUtil.UiWideGab() / 5) * (i + 1);
			GUI.Box(new Rect(nPosX, nPosY, 222, 280), string.Empty, m_styBg);

			GlobalDefines.ClientMatchUserInfo scpUser = m_scpLobby.m_scpGlobal.GetMatchUserInfo(i);
			// A seat counts as filled only when it has a user with a nonzero uid. Other seats show
			// the waiting animation.
			if ( null != scpUser && 0 != scpUser.m_matchUserInfo.uid )
			{
				if ( scpUser.m_bUsePhotoImage )
				{
					GUI.DrawTexture( new Rect(nPosX + 51, nPosY + 31, 120, 160), m_txtrPhoto[i] );
				}
				else
				{
					int nDeco;
					// A default image number of -1 falls back to the first default character icon.
					if( -1 == scpUser.m_defaultImageNum )
						nDeco = 0;
					else
						nDeco = scpUser.m_defaultImageNum;

					scpPackIcon.Draw( (int)CGlobal.UI_ID.CHARACTER_PHOTO_UNKNOWN + nDeco, nPosX + 51, nPosY + 31 );
				}
				// 사진 프레임.
				m_scpLobby.DrawPhotoRect(new Rect(nPosX+51, nPosY+31, 120, 160));

				// 칭호
				if( 0 != scpUser.m_matchUserInfo.title )
				{
					GUI.DrawTexture( new Rect( nPosX + 51, nPosY + 31 + 160 - 32, 120, 32), m_txtrTitle[i] );
				}

				GlobalDefines.COUNTRY eCountry = (GlobalDefines.COUNTRY)scpUser.m_matchUserInfo.country;
				scpPackIcon.Draw( (int)CGlobal.GET_GRADE_UI_ID((GlobalDefines.UserLevelType)scpUser.m_matchUserInfo.level), nPosX + 66, nPosY + 201 );
				scpPackIcon.Draw( (int)CGlobal.GET_COUNNTRY_UI_ID(eCountry), nPosX + 127, nPosY + 201 );

				CUtil.BeginIdScale();
				// The local player's own name uses the highlighted copy of the nickname style.
				GUI.Label(CUtil.FontScaleRect(nPosX, nPosY + 238, 230, 25), scpUser.m_nickName,
				          (scpUser.m_matchUserInfo.uid == m_scpLobby.m_scpGlobal.m_uid) ? m_styMyUserName : m_scpLobby.m_scpGlobal.m_skin.FindStyle("SettingNickLabel"));
				CUtil.EndIdScale();
			}
			else
			{
				GUI.Box(new Rect(nPosX + 51, nPosY + 31, 122, 162), string.Empty, m_styUserBg);
				
				m_packMatch.Draw((int)UI_PACK.IMATCH_INFO_WAITING, nPosX + 51 + 29, nPosY + 31 + 63);

				// Draws m_dotState dots from right to left, starting at the DOT_05 frame. With
				// m_dotState 3, frames 6, 5 and 4 are drawn at x offsets 112, 102 and 92.
				int dotCount = m_dotState;
				int dotX = 82 + dotCount * 10;
				int dotY = 6;
				while (dotCount-- > 0)
				{
					// Stops before going below the DOT_01 frame.
					if ( (int)UI_PACK.IMATCH_INFO_WAITING_DOT_01 > dotY )
						break;
					
					m_packMatch.Draw(dotY--, nPosX + dotX, nPosY + 124);
					dotX -= 10;
				}
			}

			// Draws the light frame on the top-left corner of every card, filled or empty.
			m_packMatch.Draw(0, nPosX + 2, nPosY + 2);
		}
		#endregion # Draw Players


		CPackTexture scpPackLocal = m_scpLobby.PackTexLocal;

		GUI.Box(m_rcInfoBox, string.Empty, m_scpLobby.CustomStyle("WelcomeBox"));

		if ( CLobbyMatch.MATCH_MAKING_TYPE.MATCHMAKING_FRIEND == m_eMakingType )
		{
			#region # 사용색..
			scpPackLocal.DrawWide(1, m_rcBoxLine);

			CUtil.BeginFontScale();
			GUI.Label( CUtil.FontScaleRect( m_rcInfoBox.x, m_rcInfoBox.y, 193, 76 ), m_strMatchCode, m_matchcodeLable );
			CUtil.EndFontScale();
			#endregion # 사용색..
		}

		#region # 방 정보..
		// GP UI..
		m_posGPValue.x = m_packMatch.Draw((int)UI_PACK.IMATCH_ROOM_INFO_POINT_TITLE, m_posGPTitle) + m_posGPTitle.x;

		scpPackLocal.DrawIconNumbers((int)CLobby.PACK_LOCAL.GP_NUMBER_00, m_needGP, 40, m_posGPValue, true);

		// Score UI..
		m_posStartScoreTitle.x = m_packMatch.Draw((int)UI_PACK.IMATCH_ROOM_INFO_SCORE_TITLE, m_posScore) + m_posScore.x;
		m_posStartScoreValue.x = m_packMatch.Draw((int)UI_PACK.IMATCH_ROOM_INFO_START_SCORE, m_posStartScoreTitle) + m_posStartScoreTitle.x;
		m_posStartScore.x = m_packMatch.Draw((int)m_needStartScore, m_posStartScoreValue) + m_posStartScoreValue.x;

		scpPackLocal.Draw((int)CLobby.PACK_LOCAL.SHOP_ETC_QUESTION_MARK, m_posStartScore);
		#endregion # 방 정보..

		// Only the room master of a friend match sees the start button.
		if ( CLobbyMatch.MATCH_MAKING_TYPE.MATCHMAKING_FRIEND == m_eMakingType
		    && m_scpLobby.m_scpGlobal.m_nMasterUID == m_scpLobby.m_scpGlobal.m_uid)
		{
			if ( false == m_bStartByMasterForFriendMatch )
			{
				// The button can be pressed only once the room is full and it has not been pressed
				// yet.
				if ( GlobalDefines.MJ_NUMBER_OF_PLAYER == m_scpLobby.m_scpGlobal.GetMatchUserCount() )
				{
					m_btnStartForFriendMatch.setEnable(true);
				}
				else
				{
					m_btnStartForFriendMatch.setEnable(false);
				}
			}
			else
			{
				m_btnStartForFriendMatch.setEnable(false);
			}

			if ( m_btnStartForFriendMatch.OnGui() )
			{
				// Setting the flag after the request keeps the next frames from sending the
				// request again.
				m_scpLobby.RequestMatchStart();
				m_bStartByMasterForFriendMatch = true;
			}
		}

		EndGUI();
	}

	/// <summary>
	/// Unknown states are logged and ignored, so m_eState and the status text stay as they were.
	/// MODIFYING_GAME_MODE and RULE_CHANGED show the same text.
	/// </summary>
	public void SetState( eSTATE state )
	{
		string szStateString;
		switch(state)
		{
		case eSTATE.GAME_STARTING:		szStateString = "ST_MATCH_COUNT";		break;
		case eSTATE.FINDING_PLAYERS:	szStateString = "ST_MATCH_FINDING";		break;
		case eSTATE.FOUND_ALL_PLAYERS:	szStateString = "ST_MATCH_ALL_FIND";	break;
		case eSTATE.CREATING_GAME_ROOM:	szStateString = "ST_MATCH_CREATE_GAME";	break;
		case eSTATE.FINDING_FAILED:		szStateString = "ST_MATCH_FAIL";		break;
		case eSTATE.MODIFYING_GAME_MODE:	szStateString = "ST_CANCEL";		break;
		case eSTATE.RULE_CHANGED:	szStateString = "ST_CANCEL";	break;
		case eSTATE.CANCELING:			szStateString = "ST_MATCH_CANCEL";		break;
		default:
			CUtil.LogError("WrongState: " + state);
			return ;
		}
		
		m_eState = state;
		m_strState = CStringTable.GetString(szStateString);

		CUtil.Log("MatchMaking :: STATE => " + m_eState + ", STRING => " + m_strState);
	}

	/// <summary>
	/// Asks the server for photo info for every filled seat whose default image is still -1. It
	/// then resets the state from the player count, as Enter does.
	/// </summary>
	public void UpdateUserList()
	{
		for ( int i = 0; i < GlobalDefines.MJ_NUMBER_OF_PLAYER; ++i )
		{
			GlobalDefines.ClientMatchUserInfo skpUserInfo = m_scpLobby.m_scpGlobal.GetMatchUserInfo(i);
			if ( null != skpUserInfo
			    && 0 != skpUserInfo.m_matchUserInfo.uid
			    && -1 == skpUserInfo.m_defaultImageNum )
			{
				m_scpLobby.m_scpGlobal.m_scpSocketMessage.request_photo_info(skpUserInfo.m_matchUserInfo.uid);
			}
		}

		if ( GlobalDefines.MJ_NUMBER_OF_PLAYER == m_scpLobby.m_scpGlobal.GetMatchUserCount() )
		{
			SetState(eSTATE.FOUND_ALL_PLAYERS);
		}
		else
		{
			SetState(eSTATE.FINDING_PLAYERS);
		}
	}
	
	/// <summary>
	/// Left empty, so this page does nothing when sent to the back.
	/// </summary>
	public override void BringWindowToBack()
	{
		return ;
	}
}
