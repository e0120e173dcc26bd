/*
 * Keeps session-wide client state in one persistent Unity component: account credentials, the
 * local player's match data, a four-slot table of match participants, channel and room indices,
 * and a premium expiry countdown based on server time. Awake collects the sibling socket, setting,
 * input and string-table components and loads the skin, fonts, packed user texture and item data.
 * Update then pumps both sockets every frame. Game packets go either to an in-scene virtual server
 * (tutorial modes) or to the game socket, and string-parameter handlers update store prices and
 * lobby dialogs. The premium countdown only starts once SetServerTime has run before
 * SetPremiumEndTime or AddPremiumEndTime.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CGlobal : MonoBehaviour
{
	[HideInInspector]
	public GUISkin m_skin;
	/// <summary>
	/// Only LoadData is called on this instance (in Awake); the other item calls in this class go
	/// through static CItemManager members.
	/// </summary>
	private CItemManager m_itemManager = new CItemManager();
	/// <summary>
	/// Slot 0 holds the osaka font and slot 1 the Baekmuk font. GetFont indexes this array with the
	/// cast FONT_TYPE value, so the slot order must match that enum's OSAKA and BAEKMUK values.
	/// </summary>
	private Font[] m_font = new Font[2];
	
	public uint m_uid = 0;
	public string m_strAccountName = string.Empty;
	public string m_strNickname = string.Empty;
	/// <summary>
	/// Held in plain text in memory; SaveAccount encrypts it with CAES only when writing it to
	/// PlayerPrefs.
	/// </summary>
	public string m_strPassword = string.Empty;
	public string m_strEmail = string.Empty;
	
	public Texture2D m_txtrMyPhoto;
	public CPlayerInfo.BaseScoreEx m_sBaseScoreEx = new CPlayerInfo.BaseScoreEx(0);
	public CPacket.GsGetUserTitleInfoOk m_titleInfo = new CPacket.GsGetUserTitleInfoOk();

	public bool m_bAutoLoginInPlayingTime = false;
	
	private CPacket.eAccountType m_last_login_account_type;
	/// <summary>
	/// The setter writes through to PlayerPrefs every time, so the value survives restarts; Awake
	/// reads it back to decide on auto login.
	/// </summary>
	public CPacket.eAccountType LastLoginAccoutType
	{
		get
		{ 
			return m_last_login_account_type;
		}
		set
		{
			m_last_login_account_type = value;
			PlayerPrefs.SetInt( "last_login_account_type", (int)value );
		}
	}
	
	public GlobalDefines.ClientMatchUserInfo m_myUserInfo = new GlobalDefines.ClientMatchUserInfo();
	public bool m_bGameEnd = false;
	private CPacket.MatchProcessingRoomJoinRequest m_game_room_info = new CPacket.MatchProcessingRoomJoinRequest();
	public  bool m_bRematchOneUser = false;
	
	public  CLobbyMatch.MATCH_MAKING_TYPE m_matchMakingType = CLobbyMatch.MATCH_MAKING_TYPE.MATCHMAKING_TYPE_MIN;
	public  CLobbyMatch.MATCH_PLAY_TYPE m_matchPlayType = CLobbyMatch.MATCH_PLAY_TYPE.PLAY_TYPE_MIN;
	
	private GlobalDefines.GAME_MODE_TYPE m_eGameMode = GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU;
	public byte[] m_receipt;
	/// <summary>
	/// CheckNickChange treats any nonzero sequence as "a nickname change item is available".
	/// </summary>
	public System.UInt64 m_nickChangeItemSeq;
	public UInt32 m_GameSeed;
	
	public string					m_strVersion;
	public CPacket.GsRematchGameInfoNotify	m_rematchInfo = null;
	
	/// <summary>
	/// Stays null until login data is assigned elsewhere; UpdateMyMatchInfo returns early while it
	/// is null.
	/// </summary>
	public CPacket.MsgLoginOk m_cMessageInfo = null;
	
	/// <summary>
	/// Four seats, where a null element marks an empty seat; the index is the position passed to
	/// UpdateMatchUserInfo.
	/// </summary>
	private GlobalDefines.ClientMatchUserInfo[] m_MatchUserInfo = new GlobalDefines.ClientMatchUserInfo[4];
	public int m_nMasterUID;

	public CPackTexture m_packId = new CPackTexture();
	
	private SL_CONNECT_MODE		m_connect_mode		= SL_CONNECT_MODE.SLCM_NORMAL;
	
	private ushort	m_channel_group		= 0;
	private uint	m_channel_addr		= 0;
	
	private ushort	m_dis_channel_index		= 0;
	private ushort	m_dis_room_index		= 0;
	
	private bool	m_rejoinning		= false;
	
	private CGlobal.SM_STATE	m_match_state		= SM_STATE.SMS_NONE;

	/// <summary>
	/// Server time is kept in seconds together with the local Time.time at which it arrived. The
	/// current server time is then estimated as m_serverTime plus (Time.time minus
	/// m_serverTimeGetTime).
	/// </summary>
	private bool m_initServerTime = false;
	private long m_serverTime = 0;
	private float m_serverTimeGetTime = 0;
	
	/// <summary>
	/// Premium end time is an absolute value on the same seconds scale as m_serverTime; it only
	/// counts while m_initPremiumEndTime is true.
	/// </summary>
	private bool m_initPremiumEndTime = false;
	private long m_premiumEndTime = 0;

	public CSocketMessage m_scpSocketMessage;
	public CSocketGame m_scpSocketGame;
	public CSetting m_scpSetting;
	public CInputManager m_scpInput;
	public CStringTable m_scpStringTable;
	
	public GlobalDefines.SCENE_TYPE m_loadingScene;
	
#region Match User Info Handler
	
	/// <summary>
	/// Empties all four seats; the array itself is kept, so its length stays four.
	/// </summary>
	public void ClearMatchUserInfo()
	{
		for(int i = 0; i < m_MatchUserInfo.Length; ++i)
		{
			m_MatchUserInfo[ i ] = null;
		}
	}
	
	/// <summary>
	/// Returns null both for an index outside 0..3 and for an empty seat, so callers cannot tell
	/// those cases apart.
	/// </summary>
	public GlobalDefines.ClientMatchUserInfo GetMatchUserInfo(int nIndex)
	{
		if( nIndex < 0 || m_MatchUserInfo.Length <= nIndex )
		{
			return null;
		}
		return m_MatchUserInfo[nIndex];
	}
	
	/// <summary>
	/// Counts occupied seats; gaps are allowed, so seats 0 and 3 filled gives 2.
	/// </summary>
	public int GetMatchUserCount()
	{
		int total = 0;
		for(int i = 0; i < m_MatchUserInfo.Length; ++i)
		{
			if(m_MatchUserInfo[ i ] != null)
			{
				++total;
			}	
		}
		
		return total;
	}
	
	//입력하는 값이 null이면 지우는것을 의미함
	public bool UpdateMatchUserInfo(int nIndex, CPacket.MatchUserInfo info)
	{
		// An index outside the four seats is logged and rejected before any change is made.
		if(nIndex < 0 || m_MatchUserInfo.Length <= nIndex)
		{
			CUtil.LogError("invail Index : "+nIndex);
			return false;
		}
		
		//일단은 지운다
		if(info == null)
		{
			m_MatchUserInfo[ nIndex ] = null;
			return true;
		}
		
		//룸입장시 데이타 전송을 하고나서 핸들러가 지정되기 때문에 서버쪽 모든 유저에 대한 정보가 로비에 표시된다.
		//유저정보는 똑같은데 포지션이 바뀌면 추가/수정을 하도록 수정
		int uidPool = FindMatchUserInfoIndex(info.uid);
		// A uid not yet seated is written at nIndex, replacing whatever was there. A uid seated
		// elsewhere swaps seats with nIndex, so the occupant of nIndex, possibly null, moves to
		// the old seat. Example: [A,B,null,null] updated at 2 with B gives [A,null,B,null]. A uid
		// already at nIndex returns false, and its stored info is not refreshed.
		if (uidPool == -1)
		{
			//전체 상태를 업데이트해주느 것이기 때문에 기존정보가 없을시에만 추가해준다
			GlobalDefines.ClientMatchUserInfo tempInfo = new GlobalDefines.ClientMatchUserInfo();
			tempInfo.m_matchUserInfo = info;
			tempInfo.m_nickName = CUtil.makeStrNick(info.nickName);
			if (info.uid == m_cMessageInfo.uidOk)
			{
			}
			// The new entry's m_defaultImageNum is logged as the value ClientMatchUserInfo's
			// constructor gave it; nothing here sets it.
			CUtil.Log("match user add uid: "+info.uid+" nick: "+tempInfo.m_nickName+" photo: "+tempInfo.m_defaultImageNum+" level: "+tempInfo.m_matchUserInfo.level);
			m_MatchUserInfo[ nIndex ] = tempInfo;
			return true;
		}
		else if (uidPool != nIndex)
		{
			CUtil.Log("match pos change "+uidPool+" -> "+nIndex);
			//이미 추가된 유저의포지션이 바귐
			GlobalDefines.ClientMatchUserInfo temp = m_MatchUserInfo[uidPool];
			m_MatchUserInfo[uidPool] = m_MatchUserInfo[nIndex];
			m_MatchUserInfo[nIndex] = temp;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Fills the first empty seat in index order; when all four are taken, the entry is logged and
	/// dropped.
	/// </summary>
	public void AddMatchUserInfo(GlobalDefines.ClientMatchUserInfo info)
	{
		for (int i=0; i<m_MatchUserInfo.Length; ++i)
		{
			if( m_MatchUserInfo[i] == null )
			{
				m_MatchUserInfo[i] = info;
				return;
			}
		}
		CUtil.LogError("match user info overflow");
	}
	
	/// <summary>
	/// Same lookup as FindMatchUserInfoIndex, but a miss is logged as a warning and returns null.
	/// </summary>
	public GlobalDefines.ClientMatchUserInfo FindMatchUserInfo(uint uid)
	{
		int nIndex = FindMatchUserInfoIndex(uid);
		if(nIndex < 0 || m_MatchUserInfo.Length <= nIndex)
		{
			CUtil.LogWarning("can not find match user info "+uid);
			return null;
		}
		
		return m_MatchUserInfo[nIndex];
	}
	
	/// <summary>
	/// Linear scan that returns the first seat holding the uid, or -1 when none does.
	/// </summary>
	public int FindMatchUserInfoIndex(uint uid)
	{
		for(int i = 0; i < m_MatchUserInfo.Length; ++i)
		{
			if(m_MatchUserInfo[ i ] != null && m_MatchUserInfo[ i ].m_matchUserInfo.uid == uid)
			{
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Clears only the first seat found with this uid; a miss is logged as an error and returns
	/// false.
	/// </summary>
	public bool RemoveMatchUserInfo(uint uid)
	{
		int nIndex = FindMatchUserInfoIndex(uid);
		if(nIndex < 0 || m_MatchUserInfo.Length <= nIndex)
		{
			CUtil.LogError("can not find match user info"+uid);
			return false;
		}
		m_MatchUserInfo[nIndex] = null;
		return true;
	}
	
#endregion

	/// <summary>
	/// Plain accessors for connection mode, channel, room, rejoin and match-state fields; nothing
	/// else in this class reads them except get_rejoinning in SendPacketGame.
	/// </summary>
	public SL_CONNECT_MODE get_connect_mode()
	{
		return m_connect_mode;
	}
	
	public void set_connect_mode(CGlobal.SL_CONNECT_MODE mode)
	{
		m_connect_mode = mode;
	}
	
	public void set_channel_group(ushort channelGroup)
	{
		m_channel_group = channelGroup;
	}
	
	public ushort get_channel_group()
	{
		return m_channel_group;
	}
	
	public void set_channel_addr(uint channelAddr)
	{
		m_channel_addr = channelAddr;
	}
	
	public uint get_channel_addr()
	{
		return m_channel_addr;
	}
	
	public void set_dis_channel_index(ushort disChannelIndex)
	{
		m_dis_channel_index = disChannelIndex;
	}
	
	public ushort get_dis_channel_index()
	{
		return m_dis_channel_index;
	}
	
	public void set_dis_room_index(ushort disRoomIndex)
	{
		m_dis_room_index = disRoomIndex;
	}
	
	public ushort get_dis_room_index()
	{
		return m_dis_room_index;
	}
	
	public void set_rejoinning(bool _value)
	{
		m_rejoinning = _value;
	}
	
	public bool get_rejoinning()
	{
		return m_rejoinning;
	}
	
	public void set_match_state(CGlobal.SM_STATE state)
	{
		m_match_state = state;
	}
	
	public CGlobal.SM_STATE get_match_state()
	{
		return m_match_state;
	}
	
	/// <summary>
	/// Returns the stored reference itself, so changes made by the caller affect this object's
	/// copy.
	/// </summary>
	public CPacket.MatchProcessingRoomJoinRequest get_game_room_info()
	{
		return m_game_room_info;
	}
	
	public void SetGameRoomInfo(CPacket.MatchProcessingRoomJoinRequest roomInfo)
	{
		m_game_room_info = roomInfo;
	}

    /// <summary>
    /// Acts only while a premium end time is tracked, the hour count has reached zero and both
    /// sockets are connected. It then shows the expiry notice in the lobby, sends the
    /// expiration-confirm request and stops tracking, so the notice fires once. Without a "Lobby"
    /// object nothing changes, and the check repeats on the next call.
    /// </summary>
    public void UpdatePremium()
    {
        if (m_initPremiumEndTime == false)
        {
            return;
        }

        if (GetPremiumLeftDay() <= 0 && IsConnected())
        {
            GameObject lobbyObj = GameObject.Find("Lobby");
            if (lobbyObj != null)
            {
                CLobby scpLobby = lobbyObj.GetComponent(typeof(CLobby)) as CLobby;
                // A null delegate and SetActiveLobbyPageToStore are both handed to the dialog,
                // together with the confirm and item button labels.
                CDlgNotice.DelegateOK cbFunc = null;
                scpLobby.m_scpDlgNotice.Show(CStringTable.GetString("ST_PREMIUM_END"),
                    true, CStringTable.GetString("ST_CONFIRM"),
                    CStringTable.GetString("ST_ITEM"),
                    cbFunc, scpLobby.SetActiveLobbyPageToStore);

                // The request carries only the message header; h_psize gives the size sent.
                CPacket.MsgBase msg = new CPacket.MsgBase();
                msg.h_cmd = (ushort)CCommand.GameServerCommand.GS_EXPIRATION_PREMIUM_ITEM_CONFIRM_REQUEST;
                m_scpSocketGame.SendPacket(msg, msg.h_psize);

                m_initPremiumEndTime = false;
                m_premiumEndTime = 0;
            }
        }
    }
	
	/// <summary>
	/// Moves a tracked end time by the same amount as the server clock, which keeps (end minus
	/// server time) unchanged across a resync. Example: end 1000 with old server time 100, then new
	/// server time 150, gives end 1050 and still 900 seconds left.
	/// </summary>
	public void SetServerTime(long serverTime)
	{
		if (m_initPremiumEndTime == true)
		{
			m_premiumEndTime += serverTime - m_serverTime;
		}
		
		m_initServerTime = true;
		m_serverTime = serverTime;
		// Records the local clock at sync time so elapsed time can be added later without a new
		// server value.
		m_serverTimeGetTime = Time.time;
        UpdatePremium();
	}
	
	/// <summary>
	/// Accepted only after a server time is known and for a positive value; otherwise tracking is
	/// switched off instead.
	/// </summary>
	public void SetPremiumEndTime(long sec)
	{
		if (m_initServerTime == true && sec > 0)
		{
			m_initPremiumEndTime = true;
			m_premiumEndTime = sec;
            UpdatePremium();
		}
		else
		{
			m_initPremiumEndTime = false;
		}
	}
	
	/// <summary>
	/// Ignored before the server time is known or for a non-positive amount. An existing end time
	/// is extended; otherwise counting starts from the estimated current server time. Example:
	/// server time 1000, 20 s elapsed, sec 86400 gives end 87420.
	/// </summary>
	public void AddPremiumEndTime(long sec)
	{
		if (m_initServerTime == false || sec <= 0)
		{
			return;
		}
		
		if (m_initPremiumEndTime == true)
		{
			SetPremiumEndTime(m_premiumEndTime + sec);
		}
		else
		{
			SetPremiumEndTime(m_serverTime + (long)(Time.time - m_serverTimeGetTime) + sec);
		}
        
        // SetPremiumEndTime has already called UpdatePremium, so this call repeats the check.
        UpdatePremium();
	}
	
	/// <summary>
	/// Returns remaining whole hours plus one, or 0 when nothing is tracked or the time has run
	/// out. Example: 90 minutes left gives TotalHours 1.5, which returns 2.
	/// </summary>
	public int GetPremiumLeftDay()
	{
		if (m_initServerTime == true)
		{
			if (m_initPremiumEndTime == true)
			{
				float fTime = Time.time - m_serverTimeGetTime;
				// 1000 * 10000 = 10,000,000 TimeSpan ticks per second, turning the remaining
				// seconds into a span; elapsed local seconds are truncated to whole seconds first.
				TimeSpan span = new TimeSpan(1000 * 10000 * (m_premiumEndTime - m_serverTime - (long)fTime));
				if (span.TotalHours > 0)
				{
					return (int)(span.TotalHours) + 1;
				}
			}
		}
		
		return 0;
	}
	
	public GlobalDefines.GAME_MODE_TYPE gameMode
	{
		get{
			return m_eGameMode;
		}
		set{
			m_eGameMode = value;
		}
	}
	
	/// <summary>
	/// Levels 0..9 map in reverse onto the ten CHARACTER_LEVEL_DUMY entries (level 0 gives index 9,
	/// DUMY_10). Higher levels continue from index 10: level 10 gives CHARACTER_RANK_DUMY_01 and
	/// level 18 gives RANK_DUMY_09. This relies on the declaration order of UI_ID.
	/// </summary>
	static public CGlobal.UI_ID GET_GRADE_UI_ID(GlobalDefines.UserLevelType level)
	{
		if((int)level <= 9)
		{
			return (CGlobal.UI_ID)(9 - (int)level);
		}
		return (CGlobal.UI_ID)(10 + ((int)level - 9) - 1);
	}
	
	/// <summary>
	/// DEFAULT and any unlisted country both fall back to CHARACTER_NATION_MARK.
	/// </summary>
	static public CGlobal.UI_ID GET_COUNNTRY_UI_ID(GlobalDefines.COUNTRY country)
	{
		switch(country)
		{
			case GlobalDefines.COUNTRY.DEFAULT:			return CGlobal.UI_ID.CHARACTER_NATION_MARK;
			case GlobalDefines.COUNTRY.KOREA:			return CGlobal.UI_ID.CHARACTER_NATION_KOREA;
			case GlobalDefines.COUNTRY.JAPAN:			return CGlobal.UI_ID.CHARACTER_NATION_JAPAN;
			case GlobalDefines.COUNTRY.SINGAPORE:		return CGlobal.UI_ID.CHARACTER_NATION_SINGAPORE;
			case GlobalDefines.COUNTRY.CHINA:			return CGlobal.UI_ID.CHARACTER_NATION_CHINA;
			case GlobalDefines.COUNTRY.INDONESIA:		return CGlobal.UI_ID.CHARACTER_NATION_INDONESIA;
			case GlobalDefines.COUNTRY.HONGKONG:		return CGlobal.UI_ID.CHARACTER_NATION_HONGKONG;
			case GlobalDefines.COUNTRY.MALAYSIA:		return CGlobal.UI_ID.CHARACTER_NATION_MALAYSIA;
			case GlobalDefines.COUNTRY.TAIPEI:			return CGlobal.UI_ID.CHARACTER_NATION_TAIPEI;
			case GlobalDefines.COUNTRY.AUSTRALIA:		return CGlobal.UI_ID.CHARACTER_NATION_AUSTRALIA;
			case GlobalDefines.COUNTRY.NEWZEALAND:		return CGlobal.UI_ID.CHARACTER_NATION_NEWZEALAND;
			case GlobalDefines.COUNTRY.PHILIPPINES:		return CGlobal.UI_ID.CHARACTER_NATION_PHILIPPINES;
			case GlobalDefines.COUNTRY.THAILAND:		return CGlobal.UI_ID.CHARACTER_NATION_THAILAND;
			case GlobalDefines.COUNTRY.VIETNAM:			return CGlobal.UI_ID.CHARACTER_NATION_VIETNAM;
			case GlobalDefines.COUNTRY.EU:				return CGlobal.UI_ID.CHARACTER_NATION_EU;
			case GlobalDefines.COUNTRY.BELGIUM:			return CGlobal.UI_ID.CHARACTER_NATION_BELGIUM;
			case GlobalDefines.COUNTRY.BULGARIA:		return CGlobal.UI_ID.CHARACTER_NATION_BULGARIA;
			case GlobalDefines.COUNTRY.CZECH:			return CGlobal.UI_ID.CHARACTER_NATION_CZECH;
			case GlobalDefines.COUNTRY.DENMARK:			return CGlobal.UI_ID.CHARACTER_NATION_DENMARK;
			case GlobalDefines.COUNTRY.DEUTSCHLAND:		return CGlobal.UI_ID.CHARACTER_NATION_DEUTSCHLAND;
			case GlobalDefines.COUNTRY.ESTONIA:			return CGlobal.UI_ID.CHARACTER_NATION_ESTONIA;
			case GlobalDefines.COUNTRY.ESPANA:			return CGlobal.UI_ID.CHARACTER_NATION_ESPANA;
			case GlobalDefines.COUNTRY.FRANCE:			return CGlobal.UI_ID.CHARACTER_NATION_FRANCE;
			case GlobalDefines.COUNTRY.GREECE:			return CGlobal.UI_ID.CHARACTER_NATION_GREECE;
			case GlobalDefines.COUNTRY.CROATIA:			return CGlobal.UI_ID.CHARACTER_NATION_CROATIA;
			case GlobalDefines.COUNTRY.IRELAND:			return CGlobal.UI_ID.CHARACTER_NATION_IRELAND;
			case GlobalDefines.COUNTRY.ITALIA:			return CGlobal.UI_ID.CHARACTER_NATION_ITALIA;
			case GlobalDefines.COUNTRY.LATVIA:			return CGlobal.UI_ID.CHARACTER_NATION_LATVIA;
			case GlobalDefines.COUNTRY.LIECHTENSTEIN:	return CGlobal.UI_ID.CHARACTER_NATION_LIECHTENSTEIN;
			case GlobalDefines.COUNTRY.LITHUANIA:		return CGlobal.UI_ID.CHARACTER_NATION_LITHUANIA;
			case GlobalDefines.COUNTRY.LUXEMBOURG:		return CGlobal.UI_ID.CHARACTER_NATION_LUXEMBOURG;
			case GlobalDefines.COUNTRY.MACEDONIA:		return CGlobal.UI_ID.CHARACTER_NATION_MACEDONIA;
			case GlobalDefines.COUNTRY.HUNGARY:			return CGlobal.UI_ID.CHARACTER_NATION_HUNGARY;
			case GlobalDefines.COUNTRY.MALTA:			return CGlobal.UI_ID.CHARACTER_NATION_MALTA;
			case GlobalDefines.COUNTRY.MOLDOVA:			return CGlobal.UI_ID.CHARACTER_NATION_MOLDOVA;
			case GlobalDefines.COUNTRY.MONTENEGRO:		return CGlobal.UI_ID.CHARACTER_NATION_MONTENEGRO;
			case GlobalDefines.COUNTRY.NEDERLAND:		return CGlobal.UI_ID.CHARACTER_NATION_NEDERLAND;
			case GlobalDefines.COUNTRY.NORWAY:			return CGlobal.UI_ID.CHARACTER_NATION_NORWAY;
			case GlobalDefines.COUNTRY.OSTERREICH:		return CGlobal.UI_ID.CHARACTER_NATION_OSTERREICH;
			case GlobalDefines.COUNTRY.POLAND:			return CGlobal.UI_ID.CHARACTER_NATION_POLAND;
			case GlobalDefines.COUNTRY.PORTUGAL:		return CGlobal.UI_ID.CHARACTER_NATION_PORTUGAL;
			case GlobalDefines.COUNTRY.ROMANIA:			return CGlobal.UI_ID.CHARACTER_NATION_ROMANIA;
			case GlobalDefines.COUNTRY.RUSSIA:			return CGlobal.UI_ID.CHARACTER_NATION_RUSSIA;
			case GlobalDefines.COUNTRY.SLOVAKIA:		return CGlobal.UI_ID.CHARACTER_NATION_SLOVAKIA;
			case GlobalDefines.COUNTRY.SLOVENIA:		return CGlobal.UI_ID.CHARACTER_NATION_SLOVENIA;
			case GlobalDefines.COUNTRY.SWITZELAND:		return CGlobal.UI_ID.CHARACTER_NATION_SWITZELAND;
			case GlobalDefines.COUNTRY.FINLAND:			return CGlobal.UI_ID.CHARACTER_NATION_FINLAND;
			case GlobalDefines.COUNTRY.SWEDEN:			return CGlobal.UI_ID.CHARACTER_NATION_SWEDEN;
			case GlobalDefines.COUNTRY.TURKEY:			return CGlobal.UI_ID.CHARACTER_NATION_TURKEY;
			case GlobalDefines.COUNTRY.UK:				return CGlobal.UI_ID.CHARACTER_NATION_UK;
			case GlobalDefines.COUNTRY.US:				return CGlobal.UI_ID.CHARACTER_NATION_US;
			case GlobalDefines.COUNTRY.CANADA:			return CGlobal.UI_ID.CHARACTER_NATION_CANADA;
			case GlobalDefines.COUNTRY.PUERTORICO:		return CGlobal.UI_ID.CHARACTER_NATION_PUERTORICO;
			default:									return CGlobal.UI_ID.CHARACTER_NATION_MARK;
		}
	}
	
	/// <summary>
	/// DontDestroyOnLoad keeps this object and its sibling components alive across the
	/// Application.LoadLevel calls below. The GetComponent lookups need CSocketMessage,
	/// CSocketGame, CSetting, CInputManager and CStringTable on the same GameObject. The skin must
	/// load before fonts are assigned to its styles, and each named style must exist in it. A
	/// sleepTimeout of -1 keeps the screen from dimming.
	/// </summary>
	private void Awake()
	{
		CSoundManager sm = CSoundManager.Instance;
		PlugInManager.InitUnityPlayerActivity();
		
		name = "GlobalObject";
		CUtil.Log("GlobalObject Instantiate");
		DontDestroyOnLoad(this);

		m_scpSocketMessage = (CSocketMessage)GetComponent(typeof(CSocketMessage));
		m_scpSocketGame = (CSocketGame) GetComponent(typeof(CSocketGame));
		m_scpSetting = (CSetting) GetComponent(typeof(CSetting));
		m_scpInput = (CInputManager) GetComponent(typeof(CInputManager));
		m_scpStringTable = (CStringTable) GetComponent(typeof(CStringTable));
		Screen.sleepTimeout = -1;

		m_skin = CResourceManager.Instance.Load("Skins/defaultSkin","GUISkin") as GUISkin;
		m_font[0] = CResourceManager.Instance.Load("Skins/osaka.unicode","ttf") as Font;
		m_font[1] = CResourceManager.Instance.Load("Skins/Baekmuk-Gulim","ttf") as Font;

		m_skin.textField.font = m_font[0];
		m_skin.FindStyle("WelcomeBox").font = m_font[0];
		m_skin.FindStyle("SettingAccountLabel").font = m_font[0];
		m_skin.FindStyle("SettingNickLabel").font = m_font[0];
		
		m_packId.mTexture = CResourceManager.Instance.Load("UiImage/common/userdata","png") as Texture2D;
		TextAsset xml = CResourceManager.Instance.Load("UiImage/common/userdataXml","xml") as TextAsset;
		m_packId.readXml(xml.text);

		m_itemManager.LoadData();

		// Reading the value through the setter writes it back to PlayerPrefs unchanged; any stored
		// type other than 0 turns on auto login.
		LastLoginAccoutType = (CPacket.eAccountType)PlayerPrefs.GetInt("last_login_account_type", 0);
		if(LastLoginAccoutType != 0)
		{
			m_bAutoLoginInPlayingTime = true;
		}

		CUtil.AwakeFixScale();
		Application.targetFrameRate = 30;
		PlugInManager.SetScreenOrientation();
	}
	
	/// <summary>
	/// Runs after every Awake, so m_scpSetting and the skin already exist when ChangeLanguage
	/// applies the saved language.
	/// </summary>
	private void Start()
	{
		m_txtrMyPhoto = new Texture2D(120, 160, TextureFormat.RGB24, false);
		ChangeLanguage(m_scpSetting.GetLanguageType());
	}
	
	/// <summary>
	/// The message socket is processed before the game socket on every frame.
	/// </summary>
	private void Update()
	{
		m_scpSocketMessage.Process();
		m_scpSocketGame.Process();
	}
	
	/// <summary>
	/// LoadImage replaces both the pixels and the size of the 120x160 placeholder made in Start.
	/// </summary>
	public void ReloadMyPhoto()
	{
		m_txtrMyPhoto.LoadImage(m_myUserInfo.m_photoData);
	}
	
	
	/// <summary>
	/// In the two tutorial modes the packet goes straight to the CServer on the "VirtualServer"
	/// object, and its result is returned; iSize is not used there. Otherwise, while rejoining,
	/// every packet whose game_cmd is not 5 is dropped but still reported as sent.
	/// </summary>
	public bool SendPacketGame(CPacket.mj_packet_base_c packet, uint uid, int iSize)
	{
		if(m_eGameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU || m_eGameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
		{
			GameObject obj = GameObject.Find("VirtualServer");
			CServer scpServer = (CServer)(obj.GetComponent(typeof(CServer)));
			
			CUtil.Log("# GAME # C -> S " + (CPacket.MJ_COMMAND)packet.game_cmd, CUtil.eLogType.eLT_NORMAL, true);
			return scpServer.ProcessPacket(uid, packet);
		}
		else
		{
			if(get_rejoinning() == true && packet.game_cmd != 5 )
			{
				return true;
			}
			m_scpSocketGame.SendPacketGame(packet, iSize);
			return true;
		}
	}
	
	/// <summary>
	/// Clearing both socket handlers first stops lobby callbacks while scenes change.
	/// m_loadingScene records the destination before the "Loading" scene is loaded.
	/// </summary>
	public void StartGameScene()
	{
		PlugInManager.ShowIndicator(false);
		
		m_scpSocketGame.SetHandler(null);
		m_scpSocketMessage.SetHandler(null);
		
		CSoundManager.Instance.StopBGM();
		m_loadingScene = GlobalDefines.SCENE_TYPE.Game;
		UpdateMyMatchInfo();
		
		Application.LoadLevel("Loading");
	}
	
	/// <summary>
	/// Same sequence as StartGameScene except that the indicator is not hidden and the destination
	/// is Lecture.
	/// </summary>
	public void StartLectureScene()
	{
		m_scpSocketGame.SetHandler(null);
		m_scpSocketMessage.SetHandler(null);
		
		CSoundManager.Instance.StopBGM();
		m_loadingScene = GlobalDefines.SCENE_TYPE.Lecture;
		UpdateMyMatchInfo();
		
		Application.LoadLevel("Loading");
	}
	
	/// <summary>
	/// Queued game packets are always cleared. Tutorial and replay modes also clean up the virtual
	/// server, which must then exist as "VirtualServer". The mode always ends as GMT_NONE.
	/// </summary>
	public void LeaveGameMode()
	{
		m_scpSocketGame.ClearPacketList();
		
		switch(m_eGameMode)
		{
			case GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING:
				break;
			case GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU:
			case GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE:
			case GlobalDefines.GAME_MODE_TYPE.GMT_REPLAY:
				GameObject obj = GameObject.Find("VirtualServer");
				CServer scpServer = (CServer)(obj.GetComponent(typeof(CServer)));
				scpServer.cleanup();
				break;
		}
		m_eGameMode = GlobalDefines.GAME_MODE_TYPE.GMT_NONE;
	}

	/// <summary>
	/// Only reacts while logged in. The switch is always recorded, but the disconnect dialog
	/// appears only outside a game (GMT_NONE or matchmaking).
	/// </summary>
	public void ChangeNetworkConnectionType(string strNetworkType)
	{
		if(m_scpSocketMessage.get_state() == CSocketMessage.SL_STATE.SLS_LOGGED_IN)
		{
			CUtil.SaveDisconnectInfo(0, "Switch Network:" + strNetworkType);
			switch(m_eGameMode)
			{
			case GlobalDefines.GAME_MODE_TYPE.GMT_NONE:
			case GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING:
				m_scpSocketMessage.m_msgHandler.ShowDialog(true, CDialog.eDLG_ID.eDID_SOCKET_DISCONNECT, CStringTable.GetString("ST_DISCONNECTED_UNSTABLE"));
				break;
			}
		}
	}

    /// <summary>
    /// Logs out first, loads "lobby" if a "Game" object exists, then resets any "Lobby" object
    /// found: closes its dialogs, returns to the main page, runs its disconnect handling and hides
    /// the top curtain.
    /// </summary>
    public void ResetAll()
    {
		PlugInManager.ShowIndicator(false);
		
		LogOut();
		
		GameObject gameObj = GameObject.Find("Game");
		if(gameObj != null)
		{
			Application.LoadLevel("lobby");
		}
		
		GameObject obj = GameObject.Find("Lobby");
		if(obj != null)
		{
			CLobby scpLobby = obj.GetComponent(typeof(CLobby)) as CLobby;
			scpLobby.CloseAllDialog();
			scpLobby.SetActiveLobbyPage(CLobby.eLobbyPage.eLP_MAIN);
			scpLobby.OnDisconnect();
		    scpLobby.m_scpDlgCurtain.ShowTopCurtain(false);
		}
    }

	/// <summary>
	/// Clears item server data, the time and premium tracking, rematch info, the rejoin flag and
	/// in-memory credentials before logging out both sockets. Saved PlayerPrefs credentials are
	/// left untouched.
	/// </summary>
	public void LogOut()
	{
		CItemManager.ResetServerData();
		
		m_initServerTime = false;
		m_initPremiumEndTime = false;
		m_premiumEndTime = 0;
		m_rematchInfo = null;
		set_rejoinning(false);
		
		ClearAccountCache();
		
		m_scpSocketGame.LogOut();
		m_scpSocketMessage.LogOut();
	}
	
	/// <summary>
	/// True only when both the game and message sockets report connected; UpdatePremium depends on
	/// this.
	/// </summary>
	public bool IsConnected()
	{
		return m_scpSocketGame.connected() && m_scpSocketMessage.connected();
	}

    public bool IsLogIn()
    {
        return m_scpSocketMessage.get_state() == CSocketMessage.SL_STATE.SLS_LOGGED_IN;
    }

    /// <summary>
    /// Always false regardless of user.
    /// </summary>
    public bool IsCheatableUser()
    {
        return false;
    }
	
	//서버로부터 받은 게임매칭정보로 갱신
	private void UpdateMyMatchInfo()
	{
		// 토너먼트 땜시 Grade와 승률정보를 따로 받을 필요 없이 m_sBaseScoreEx에서 유저의 정보를 읽도록 변경
		if (m_cMessageInfo == null || m_sBaseScoreEx.uid == 0)
		{
			// Skipped until login data exists and the base score has a nonzero uid, leaving the
			// previous match info in place.
			return;
		}
		
		// Grade and equipped title come from m_sBaseScoreEx rather than from separate match data.
		m_myUserInfo.m_matchUserInfo.uid = m_cMessageInfo.uidOk;
		m_myUserInfo.m_matchUserInfo.country = (Int16)m_cMessageInfo.country;
		m_myUserInfo.m_nickName = m_strNickname;
		m_myUserInfo.m_matchUserInfo.level = m_sBaseScoreEx.grade;
		m_myUserInfo.m_matchUserInfo.title = m_sBaseScoreEx.equiped_title_index;
	}

	/// <summary>
	/// Products are separated by '_' and must each have exactly five comma fields; field 4 is
	/// dotted, and its last segment is the numeric item id. Example: "a,1.99,USD,b,x.y.17" sets
	/// item 17 to price 1.99 with currency info "USD". Every item is first marked off sale, so
	/// unlisted items stay off sale. A null param becomes one empty product and is skipped. A
	/// non-numeric id segment makes Convert.ToInt32 throw and ends the loop.
	/// </summary>
	public void ReceiveItemList(string param)
	{
		CItemManager.StoreServerDataReceived = true;
		
		if (param == null)
		{
			param = string.Empty;
		}

		foreach (KeyValuePair<int, CItem> item in CItemManager.Items)
		{
			item.Value.m_nowOnSale = false;
		}
		
		string[] productInfo = param.Split(new char[] { '_' });
		for (int index = 0; index < productInfo.Length; ++index)
		{
			CUtil.Log("product: " + productInfo[index]);
			
			string[] tokens = productInfo[index].Split(new char[] { ',' });
			if (tokens.Length != 5)
			{
				continue;
			}
			string[] itemIdTokens = tokens[4].Split(new char[] { '.' });

			int itemId = Convert.ToInt32(itemIdTokens[itemIdTokens.Length - 1]);
			if (CItemManager.Items.ContainsKey(itemId))
			{
				CItem item = CItemManager.Items[itemId];
				item.SetCurrencyInfo(tokens[2]);	//google 상품정보 구조가 바뀌면서 위치도 수정했다
				item.m_price = (float)Convert.ToDouble(tokens[1]);
				item.m_itemID = itemId;
				item.m_nowOnSale = true;
			}
			else
			{
				CUtil.LogError("unknown item id : " + itemId);
			}
		}
		
		GameObject lobbyObj = GameObject.Find("Lobby");
		if (lobbyObj != null)
		{
			CLobby scpLobby = lobbyObj.GetComponent(typeof(CLobby)) as CLobby;
			scpLobby.m_scpLobbyStore.ItemDataUpdate();
		}
	}

	//구글에서 사용X
	public void ReceiveReceipt(string param)
	{
		// Only the length of param is used; the lobby sends the receipt itself.
		CUtil.Log("ReceiveReceipt " + (param==null?" param null" : "" + param.Length));

		GameObject lobbyObj = GameObject.Find("Lobby");
		if (lobbyObj != null)
		{
			CLobby scpLobby = lobbyObj.GetComponent(typeof(CLobby)) as CLobby;
			scpLobby.SendReceipt();
		}
	}
	
	//구글전용 : 복원
	public void PurchaseRestore(string param)
	{
		// Only hides the lobby's top curtain; param is not read.
		GameObject lobbyObj = GameObject.Find("Lobby");
		if (lobbyObj != null)
		{
			CLobby scpLobby = lobbyObj.GetComponent(typeof(CLobby)) as CLobby;
			scpLobby.m_scpDlgCurtain.ShowTopCurtain(false);
		}
	}

	//구글전용
	public void PurchaseFailed(string param)
	{
		// Hides the curtain and shows param as a notice when it is not empty; without a "Lobby"
		// object nothing happens.
		GameObject lobbyObj = GameObject.Find("Lobby");
		if (lobbyObj != null)
		{
			CLobby scpLobby = lobbyObj.GetComponent(typeof(CLobby)) as CLobby;
			scpLobby.m_scpDlgCurtain.ShowTopCurtain(false);
			
			//유저에게 알려줄 메세지가 있으면 출력한다
			if (!string.IsNullOrEmpty(param))
			{
				scpLobby.ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, param);
			}
		}
	}

	public bool CheckNickChange()
	{
		return !(m_nickChangeItemSeq == 0);
	}

	/// <summary>
	/// The plugin result must be exactly 1 for the receipt to count as ready.
	/// </summary>
	public bool CheckReceipt(uint uid)
	{
		return (1 == PlugInManager.GetReceiptReady(uid.ToString()));
	}

	//로그인후에 실행해줘야한다
	public void GetProfileImage(string param)
	{
		//파일이 있으면 로드
		byte[] fileData = GetFile(GlobalDefines.PROFILE_IMAGE_FILE_NAME);
		// param is not read. When the profile file is missing or unreadable, the photo and user
		// info are left as they were.
		if (fileData != null)
		{
			m_txtrMyPhoto.LoadImage(fileData);
			m_myUserInfo.m_bUsePhotoImage = true;
			m_myUserInfo.SetUserPhoto(fileData);
		}
	}

	//디바이스에 저장된 파일정보를 읽어옴
	public byte[] GetFile(string fileName)
	{
		// fileName is appended directly, so any path separator must come from GetDocumentPath's
		// result. Returns null for a missing file or any read exception, which is logged.
		string path = CUtil.GetDocumentPath() + fileName;
		CUtil.Log("File Path : " + path);
		if (System.IO.File.Exists(path) == true)
		{
			try
			{
				System.IO.FileInfo fileInfo = new System.IO.FileInfo(path);
				System.IO.FileStream fsRead = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				System.IO.BinaryReader brRead = new System.IO.BinaryReader(fsRead);
				byte[] fileData = brRead.ReadBytes((Int32)fileInfo.Length);
				brRead.Close();
				fsRead.Close();
				CUtil.Log("Read File Size : " + fileData.Length);				
				return fileData;
			}
			
			catch (Exception e )
			{
				CUtil.LogError(e.ToString());
			}
		}
		else
		{
			CUtil.LogWarning("File (" + fileName + ") not exist! ###################");
		}
		return null;
	}

	/// <summary>
	/// Clears only in-memory fields; PlayerPrefs keep their values until SaveAccount runs.
	/// </summary>
	public void ClearAccountCache()
	{
		m_strAccountName = string.Empty;
		m_strNickname = string.Empty;
		m_strEmail = string.Empty;
		m_strPassword = string.Empty;
	}

    /// <summary>
    /// Resets the stored account type, disables auto login and writes the cleared fields to
    /// PlayerPrefs, which overwrites any saved credentials.
    /// </summary>
    public void ClearAccount()
    {
        LastLoginAccoutType = CPacket.eAccountType.eAT_UNKNOWN;
        m_bAutoLoginInPlayingTime = false;
		ClearAccountCache();
        SaveAccount();
    }

    /// <summary>
    /// Account name and nickname are stored as given; only the password goes through CAES
    /// encryption.
    /// </summary>
    public void SaveAccount()
    {
        PlayerPrefs.SetString("gameaccount", m_strAccountName);
        PlayerPrefs.SetString("gamenick", m_strNickname);
        PlayerPrefs.SetString("password", CAES.GetEncryptText(m_strPassword));
    }

    /// <summary>
    /// Reverses SaveAccount: the password is decrypted from the "password" key. Missing keys read
    /// as PlayerPrefs' default string.
    /// </summary>
    public void LoadAccount()
    {
        m_strAccountName = PlayerPrefs.GetString("gameaccount");
        m_strNickname = PlayerPrefs.GetString("gamenick");
        m_strPassword = CAES.GetDecryptText(PlayerPrefs.GetString("password"));
    }
	/// <summary>
	/// Default and English use the osaka font and Korean uses Baekmuk. Any other language returns
	/// null, which ChangeLanguage then assigns to the skin.
	/// </summary>
	public Font GetFont(GlobalDefines.MJ_LANGUAGE_TYPE type = GlobalDefines.MJ_LANGUAGE_TYPE.MJLT_DEFAULT)
	{
		GlobalDefines.FONT_TYPE fontType;
		switch(type)
		{
			case GlobalDefines.MJ_LANGUAGE_TYPE.MJLT_DEFAULT:	fontType = GlobalDefines.FONT_TYPE.OSAKA;	break;
			case GlobalDefines.MJ_LANGUAGE_TYPE.MJLT_ENGLISH:	fontType = GlobalDefines.FONT_TYPE.OSAKA;	break;
			case GlobalDefines.MJ_LANGUAGE_TYPE.MJLT_KOREA:		fontType = GlobalDefines.FONT_TYPE.BAEKMUK;	break;
			default:											return null;
		}
		return m_font[(int)fontType];
	}
    /// <summary>
    /// Values run from 0 in declaration order, with ten level entries followed by nine rank
    /// entries. GET_GRADE_UI_ID computes values from this order, so inserting or reordering entries
    /// changes its results. INVALID is set to -1 explicitly.
    /// </summary>
    public enum UI_ID
    {
		CHARACTER_LEVEL_DUMY_01,
		CHARACTER_LEVEL_DUMY_02,
		CHARACTER_LEVEL_DUMY_03,
		CHARACTER_LEVEL_DUMY_04,
		CHARACTER_LEVEL_DUMY_05,
		CHARACTER_LEVEL_DUMY_06,
		CHARACTER_LEVEL_DUMY_07,
		CHARACTER_LEVEL_DUMY_08,
		CHARACTER_LEVEL_DUMY_09,
		CHARACTER_LEVEL_DUMY_10,
		CHARACTER_RANK_DUMY_01,
		CHARACTER_RANK_DUMY_02,
		CHARACTER_RANK_DUMY_03,
		CHARACTER_RANK_DUMY_04,
		CHARACTER_RANK_DUMY_05,
		CHARACTER_RANK_DUMY_06,
		CHARACTER_RANK_DUMY_07,
		CHARACTER_RANK_DUMY_08,
		CHARACTER_RANK_DUMY_09,
		CHARACTER_NATION_AUSTRALIA,
		CHARACTER_NATION_BELGIUM,
		CHARACTER_NATION_BULGARIA,
		CHARACTER_NATION_CANADA,
		CHARACTER_NATION_CHINA,
		CHARACTER_NATION_CROATIA,
		CHARACTER_NATION_CZECH,
		CHARACTER_NATION_DENMARK,
		CHARACTER_NATION_DEUTSCHLAND,
		CHARACTER_NATION_ESPANA,
		CHARACTER_NATION_ESTONIA,
		CHARACTER_NATION_EU,
		CHARACTER_NATION_FINLAND,
		CHARACTER_NATION_FRANCE,
		CHARACTER_NATION_GREECE,
		CHARACTER_NATION_HONGKONG,
		CHARACTER_NATION_HUNGARY,
		CHARACTER_NATION_INDONESIA,
		CHARACTER_NATION_IRELAND,
		CHARACTER_NATION_ITALIA,
		CHARACTER_NATION_JAPAN,
		CHARACTER_NATION_KOREA,
		CHARACTER_NATION_LATVIA,
		CHARACTER_NATION_LIECHTENSTEIN,
		CHARACTER_NATION_LITHUANIA,
		CHARACTER_NATION_LUXEMBOURG,
		CHARACTER_NATION_MACEDONIA,
		CHARACTER_NATION_MALAYSIA,
		CHARACTER_NATION_MALTA,
		CHARACTER_NATION_MARK,
		CHARACTER_NATION_MOLDOVA,
		CHARACTER_NATION_MONTENEGRO,
		CHARACTER_NATION_NEDERLAND,
		CHARACTER_NATION_NEWZEALAND,
		CHARACTER_NATION_NORWAY,
		CHARACTER_NATION_OSTERREICH,
		CHARACTER_NATION_PHILIPPINES,
		CHARACTER_NATION_POLAND,
		CHARACTER_NATION_PORTUGAL,
		CHARACTER_NATION_PUERTORICO,
		CHARACTER_NATION_ROMANIA,
		CHARACTER_NATION_RUSSIA,
		CHARACTER_NATION_SINGAPORE,
		CHARACTER_NATION_SLOVAKIA,
		CHARACTER_NATION_SLOVENIA,
		CHARACTER_NATION_SWEDEN,
		CHARACTER_NATION_SWITZELAND,
		CHARACTER_NATION_TAIPEI,
		CHARACTER_NATION_THAILAND,
		CHARACTER_NATION_TURKEY,
		CHARACTER_NATION_UK,
		CHARACTER_NATION_US,
		CHARACTER_NATION_VIETNAM,
		CHARACTER_PHOTO_UNKNOWN,
		CHARACTER_PHOTO_01,
		CHARACTER_PHOTO_02,
		CHARACTER_PHOTO_03,
		CHARACTER_PHOTO_04,
		CHARACTER_PHOTO_05,
		INVALID = -1,
    }
	public enum SL_CONNECT_MODE
	{
		SLCM_NORMAL,
		SLCM_DISCONNECTED,
		SLCM_OBSERVER,
		SLCM_ADMIN_COMMAND
	}
	
	public enum SM_STATE
	{
		SMS_NONE,
		SMS_CONNECTED,
		SMS_LOGGED_IN,
		SMS_MATCH_MAKING,
		SMS_MATCH_ENTERING_GAME_ROOM,
		SMS_MATCH_COMPLETED
	}
	public enum MATCH_FAILED_TYPE
	{
		MATCH_FT_NORMAL,
		MATCH_FT_KICKED,
	}

	/// <summary>
	/// Stores the language, reloads the string table and applies the language's font to the skin's
	/// default, button and label styles and to each named style. Each FindStyle name must exist in
	/// the skin for the assignment to succeed.
	/// </summary>
	public void ChangeLanguage(GlobalDefines.MJ_LANGUAGE_TYPE type)
	{
		m_scpSetting.SetLanguageType(type);

		m_scpStringTable.LoadStringTable();
		
		m_skin.font = GetFont(type);
		
		m_skin.button.font = m_skin.font;
		m_skin.label.font = m_skin.font;
		m_skin.FindStyle("ItemLabel").font = m_skin.font;
		m_skin.FindStyle("MyInfo Btn").font = m_skin.font;
		m_skin.FindStyle("ID Pass Label").font = m_skin.font;
		
		m_skin.FindStyle("DialogLabel").font = m_skin.font;
		m_skin.FindStyle("DialogLabelUpper").font = m_skin.font;
		m_skin.FindStyle("DescBox").font = m_skin.font;
		m_skin.FindStyle("TermLabel").font = m_skin.font;
	}
	
	/// <summary>
	/// Accepts only ASCII digits and letters; an empty string passes.
	/// </summary>
	public bool isCorrectCouponChar(string str)
	{
		foreach(char c in str)
		{
			if('0' <= c && c <= '9')	continue;
			if('A' <= c && c <= 'Z')	continue;
			if('a' <= c && c <= 'z')	continue;
			
			return false;
		}
		return true;
	}

	/// <summary>
	/// Every character must exist in the slot-0 font and fall in one of the listed ranges. The font
	/// check runs first, so a digit the font lacks is still rejected. Korean Hangul lies outside
	/// all ranges and is rejected; an empty string passes.
	/// </summary>
	public bool isCorrectString(string str)
	{
		foreach(char c in str)
		{
			if(!m_font[0].HasCharacter(c))	return false;
			if('0' <= c && c <= '9')	continue;
			if('A' <= c && c <= 'Z')	continue;
			if('a' <= c && c <= 'z')	continue;
			
			// 히라가나
			if(12353 <= c && c <= 12435)	continue;
			
			// 가타가나
			if(12449 <= c && c <= 12534)	continue;
			
			// 한자 ext A
			if(13312 <= c && c <= 19903) 	continue;
			
			// 한자
			if(19968 <= c && c <= 40895) 	continue;
			
			// 한자
			if(63744 <= c && c <= 64255) 	continue;
			
			return false;
		}
		
		return true;
	}
	
	// sound + button
	static public bool Button(Rect rc, string str, GUIStyle style)
	{
		// GUI.Button is true only on the frame the click happens, so the click sound plays once
		// per click.
		bool ret = false;
	
		ret = GUI.Button(rc, str, style);
		if(ret)	CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_BUTTONCLICK);
		
		return ret;
	}

	// sound + button
	static public bool Button(Rect rc, string str)
	{
		// Same as the styled overload but with the skin's default button style.
		bool ret = false;
	
		ret = GUI.Button(rc, str);
		if(ret)	CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_BUTTONCLICK);
		
		return ret;
	}

	// sound + toggle
	static public bool Toggle(Rect rc, bool toggle, string str, GUIStyle style)
	{
		// The sound plays only when the returned state differs from the state passed in, that is
		// when the user changed it.
		bool ret = GUI.Toggle(rc, toggle, str, style);
		if(ret != toggle)	CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_BUTTONCLICK);
		
		return ret;
	}

	// sound + toggle
	static public bool Toggle(Rect rc, bool toggle, string str)
	{
		// Same as the styled overload but with the default toggle style.
		bool ret = GUI.Toggle(rc, toggle, str);
		if(ret != toggle)	CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_BUTTONCLICK);
		
		return ret;
	}

	/// <summary>
	/// The notice holds one text per language separated by '#': index 0 default, 1 Korean, 2
	/// English. Example: "a#b#c" shows "b" for Korean. A missing or empty segment, or any other
	/// language, shows nothing.
	/// </summary>
	public void OnSystemMessage(string str)
	{
		string[] strNotices = str.Split(new string[]{"#"}, StringSplitOptions.None);
		
		int nIndex;	
		switch(m_scpSetting.GetLanguageType())
		{
			case GlobalDefines.MJ_LANGUAGE_TYPE.MJLT_DEFAULT:	nIndex = 0;	break;
			case GlobalDefines.MJ_LANGUAGE_TYPE.MJLT_KOREA:		nIndex = 1;	break;
			case GlobalDefines.MJ_LANGUAGE_TYPE.MJLT_ENGLISH:	nIndex = 2;	break;
			default:
				return;
		}
		
		if(strNotices.Length <= nIndex || string.IsNullOrEmpty(strNotices[nIndex]))
			return;

		CUtil.Log("Notice : "+strNotices[nIndex]);
		PlugInManager.ShowAlertView(strNotices[nIndex]);
	}

	/// <summary>
	/// Returns at once if the exit dialog is already showing; otherwise it calls
	/// setExitDialogCalcel(true) before the quit dialog is shown through the message socket's
	/// handler.
	/// </summary>
	public void ShowExitView()
	{
		if (AndroidPlugInManager.isExitDialogShow()) 
		{
			return;
		}
		
		AndroidPlugInManager.setExitDialogCalcel(true);
		//보여준다
		m_scpSocketMessage.m_msgHandler.ShowDialog(true, CDialog.eDLG_ID.eDID_ANDROID_QUIT, CStringTable.GetString("ANDROID_EXIT"));
	}
}
