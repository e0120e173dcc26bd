using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public partial class CGame : CMsgHandler 
{
	#region reference
	// 글러벌 오브젝트.
	public GameObject RefGlobal;
	public GameObject RefTile;
	public GameObject RefServer;
	public GameObject RefPlayer;
	public GameObject RefUi;
	protected GameObject m_goUi;

	public CGlobal m_scpGlobal;
	public CTable m_scpTable;
	public CCamera m_scpCamera;
	public CCurtain m_scpCurtain;
	public Camera m_CutInCamera;
	private Camera m_CutIn3DEffectCamera;
	public GameObject m_goCutInCameraRoot;
	protected CSceneHud m_scpHud;
	private CEffectManager m_scpEffectManager;
	private CGestureManager m_scpGestureManager;
	#endregion

	#region member
	bool m_bVerbose = true;

	// 도라, 앞카운터에 남은 밸류. 국이 끝난후 나온다.
	protected List<short> m_tile_dora_cont = new List<short>();
	public ArrayList m_tile_uradora_cont = new ArrayList();

	// 국마다 초기화 하는 리스트들.
	List<short> m_opened_tile_cont = new List<short>();		// 현국에서 나온 모든 패의 리스트.

	// 우승자.
	public mj_winner_s[] m_player_winner = new mj_winner_s[3];

	// 대국 설정
	protected COptionRule.mj_option_rule_jp_desc_s m_option_desc = new COptionRule.mj_option_rule_jp_desc_s( 0 );

	// 마지막 경험치 게이지. - 보너스해서 다시 갱신되는 경우가 있어서 저장해둔다.
	private GlobalDefines.mj_exp_gauge_s m_final_gauge = new GlobalDefines.mj_exp_gauge_s();

	private CUtil.flags_c m_flags = new CUtil.flags_c();

	private CPacket.pk_guk_dora_c m_pk_dora = new CPacket.pk_guk_dora_c();
	private CPacket.pk_guk_draw_c m_pk_draw = new CPacket.pk_guk_draw_c();
	private CPacket.pk_guk_drawed_c m_pk_drawed = new CPacket.pk_guk_drawed_c();
	private CPacket.pk_guk_tsumo_deal_c m_pk_tsumo_deal = new CPacket.pk_guk_tsumo_deal_c();
	private CPacket.pk_guk_kan_close_c m_pk_kan_close = new CPacket.pk_guk_kan_close_c();
	private CPacket.pk_guk_kan_late_c m_pk_kan_late = new CPacket.pk_guk_kan_late_c();
	private CPacket.pk_guk_riichied_c m_pk_riichied = new CPacket.pk_guk_riichied_c();
	private CPacket.pk_guk_ron_deal_c m_pk_ron_deal = new CPacket.pk_guk_ron_deal_c();
	private CPacket.pk_guk_kan_c m_pk_kan = new CPacket.pk_guk_kan_c();
	private CPacket.pk_guk_pon_c m_pk_pon = new CPacket.pk_guk_pon_c();
	private CPacket.pk_guk_chi_c m_pk_chi = new CPacket.pk_guk_chi_c();
	private CPacket.pk_guk_tenpai_c m_pk_tenpai = new CPacket.pk_guk_tenpai_c();

	public CTutorial.logic_tutorial_jp_c m_tutorial_info = new CTutorial.logic_tutorial_jp_c();
	#endregion

	#region public function
	public bool get_visiable_ui()	{ return m_visiable_ui; } 
	public void set_visiable_ui( bool _value ) { m_visiable_ui = _value; }
	public bool get_resetting() { return m_resetting; }
	public void set_resetting( bool _value ) { m_resetting = _value; }
	public bool is_replay_skip_mode() { return m_bReplaySkip; }

	public bool IsReplayMode()
	{
		return m_bReplayMode;
	}

	/// <summary>
	/// The replay view is shifted by m_replay_offset and wrapped to 0..3, for example mine 3 with
	/// offset 2 gives (3 + 2) % 4 = 1.
	/// </summary>
	public sbyte get_replay_mine() { return (sbyte)((m_player_mine + m_replay_offset)%4); }

	public COptionRule.mj_option_rule_jp_desc_s get_option_rule() { return m_option_desc; }

	public short GetDoraTileIndex()
	{
		return m_pk_dora.m_tile.index;
	}

	public short GetPutDownTileIndex()
	{
		return m_pk_dora.m_putdown_tile;
	}

	public short get_tile_broken() { return m_tile_broken; }

	public GlobalDefines.MJ_WIND get_wind() { return m_wind; }

	public GlobalDefines.MJ_MATCH_PLAY_TYPE get_match_type() { return m_match_type; }

	public bool IsRinjankaihoo() { return m_pk_tsumo_deal.m_rinjankaihoo; }

	public GlobalDefines.MJ_CLIENT_STATE get_state() { return m_eState; }

	public void SetMyUID( uint uid ) { m_my_uid = uid; }
	public uint GetMyUID() { return m_my_uid; }
	public sbyte GetMyIndex() { return m_player_mine; }
	public sbyte GetPlayerTurn() { return m_player_turn; }
	/// <summary>
	/// Reads the seat list by the turn index, so this throws if called before StartGame has filled
	/// m_listPlayers or while the turn is outside 0..3.
	/// </summary>
	public uint GetPlayerTurnUid() { return m_listPlayers[m_player_turn].uid; }
	public sbyte GetPlayerLoser() { return m_player_loser; }
	/// <summary>
	/// The next turn goes through player_index_in_bound so turn 3 plus one comes back into the seat
	/// range and does not run past the four players.
	/// </summary>
	public sbyte GetPlayerNext() { return player_index_in_bound( (sbyte)(m_player_turn + 1)); }

	public bool IsObserverMode() { return m_bObserverMode; }

	public bool get_quickplay() { return false; }

	/// <summary>
	/// 122 is the count of drawable tiles taken as the whole set here; kan draws come out of the
	/// same total, so one kan with one normal draw leaves 122 - 1 - 1 = 120.
	/// </summary>
	public short get_tile_remain() { return (short)(122 - m_tile_drawing - m_kan_drawing); }

	public List<short> get_opened_tile_cont() { return m_opened_tile_cont; }

	public List<short> get_dora_cont() { return m_tile_dora_cont; }
	public ArrayList get_uradora_cont() { return m_tile_uradora_cont; }

	public GlobalDefines.MJ_SPECIAL_PLAY get_special_play() { return m_special_play; }
	public void set_special_play( GlobalDefines.MJ_SPECIAL_PLAY _special ) { m_special_play = _special; }

	public GlobalDefines.mj_exp_gauge_s get_final_gauge() { return m_final_gauge; }
	public void set_final_gauge( GlobalDefines.mj_exp_gauge_s _final_gauge ) { m_final_gauge = _final_gauge; }

	public CSceneHud GetSceneHud() { return m_scpHud; }

	public virtual void on_tuto_intro(){}
	public virtual void on_tuto_chapter_select(){}
	public virtual void on_tuto_chapter_intro(){}
	public virtual void on_tuto_scene_intro(){}
	public virtual void on_tuto_load_cut( CTutorial.MJ_TUTORIAL_CONDITION_TYPE condition, sbyte condition_player = -1 ) { }
	public virtual void on_tuto_auto_mystudent() { }
	public virtual void on_check_scene_deal_ani() { }

	public virtual void on_kaned( sbyte index ) { }

	public void set_manual_sort( bool on ) { m_scpHud.GetUiGame().set_check( CUiGame.EVENT_UI.EVENT_AUTO_ALIGN_TOGGLE, !on ); }
	public bool get_manual_sort() { return !m_scpHud.GetUiGame().get_check( CUiGame.EVENT_UI.EVENT_AUTO_ALIGN_TOGGLE ); }

	public CEffectManager GetEffectManager()
	{
		return m_scpEffectManager;
	}

	public CGestureManager GetGestureManager()
	{
		return m_scpGestureManager;
	}

	public CUtil.flags_c getFlag()
	{
		return m_flags;
	}

	public sbyte GetPlayerWinnerTurn()
	{
		return m_player_winner_turn;
	}

	public int GetPlayerWinnerCount()
	{
		return m_player_winner_count;
	}

	public mj_winner_s GetPlayerWinner( sbyte idx )
	{
		return m_player_winner[idx];
	}

	#region get - local variable temper
	public GlobalDefines.MJ_GAME_TYPE get_game_type() { return m_game_type; }
	public bool get_last_guk() { return m_last_guk; }
	public int get_jan() { return m_jan; }
	public int get_guk() { return m_guk; }
	public GlobalDefines.MJ_RYUUKOUKU_TYPE get_ryuukouku_type() { return m_ryuukouku_type; }
	public int get_starting_score() { return m_starting_score; }
	#endregion
	#endregion
	
	#region protected
	protected int m_nActionState = -1;
	#region member
	// 구조에 영향을 주는, 화면구성에 관련된 정보들.
	public Vector3[] m_wallPositions = new Vector3[4]; // 패의 일렬을 맞추기 위한 시작위치인 └이것을 담당하는 포인트.
	public Vector3[] m_wallOffsets = new Vector3[4];   // 패가 카운트만큼 쌓일 때의 방향.
	public Vector3[] m_wallFronts = new Vector3[4];    // 패의 기준이 되는 면이 얼굴이 있는 면이기 때문에 그에 대한 벡터.
	public Vector3[] m_handPositions = new Vector3[4];
	public Vector3[] m_handOffsets = new Vector3[4];
	public Vector3[] m_discardPositions = new Vector3[4];
	public Vector3[] m_discardRowOffsets = new Vector3[4];
	public Vector3[] m_discardColumnOffsets = new Vector3[4];
	public Vector3[] m_riichiBarPosition = new Vector3[4];
	public Vector3[] m_meldPosition = new Vector3[4];
	public Vector3[] m_meldOffset = new Vector3[4];
	public Vector3[] m_front = new Vector3[4];
	public Vector3[] m_cutInCamPosition = new Vector3[4];
	public Vector3[] m_cutInCamTargetRotation = new Vector3[4];

	private GlobalDefines.MJ_CLIENT_STATE m_eState;
	private GlobalDefines.MJ_REJOIN_STATE m_rejoin_state;
	private float m_fDelayTime;

	protected bool m_visiable_ui = false;
	protected bool m_visiable_turn = false;
	protected bool m_score_modify_lock = false;	// 결과 화면에서 점수가 올라가는 동안 다른 점수가 갱신되지 않도록 방어.

	private bool m_observe_mode;
	private bool m_resetting;
	private int m_DealCountForVsCPU;
	private bool m_bReplayMode;
	private sbyte m_replay_offset;
	private bool m_bReplaySkip;
	private int m_riichi_count;
	public short m_dora_kan_draw_putdown;
	private sbyte m_player_loser;
	public sbyte m_player_winner_turn;
	public int m_player_winner_count;
	private bool m_cancel_ron;
	public bool m_last_guk;
	private bool m_used_booster_exp;
	private bool m_used_booster_gp;
	private BGM_LEVEL m_bgm_level;
	private bool m_play_southwind_bgm_in_quatergame;
	private bool m_bShake;
	private sbyte m_pk_ron_deal_player_index;
	protected bool m_pk_tuto_scene_cleanup_continue;

	// 결과에 필요한 정보.
	// 난입정보.
	protected int m_jan;
	protected int m_guk;			// 국 수
	protected int m_score100;		// 런치보 점수.
	protected int m_score1000;		// 리치보 점수.

	bool m_timeout_used;			// 타임아웃 되었음을 알려주기 위한 플래그

	// 국을 진행하는데 쓰이는 정보들에 대해서 각각 나열해두었다.
	private short m_tile_broken = 0;
	protected short m_tile_drawing = 0;
	protected short m_kan_drawing = 0;

	// 게임종류.
	protected GlobalDefines.MJ_MATCH_PLAY_TYPE m_match_type;
	protected GlobalDefines.MJ_GAME_TYPE m_game_type;
	GlobalDefines.MJ_SPECIAL_PLAY m_special_play;

	// 시작점수
	protected int m_starting_score;

	/// <summary>
	/// 유국 종류.
	/// </summary>
	public GlobalDefines.MJ_RYUUKOUKU_TYPE m_ryuukouku_type;

	// 진행정보.
	private bool m_bObserverMode;			// 옵저버 모드인가
	protected sbyte m_player_lead;			// 국을 이끈 주도 플레이어
	private sbyte m_player_turn;		// 서버에서 가입 순으로 인덱스를 매겨서 세팅. - 이때 인덱스는 좌석과 관계 없음.
	protected sbyte m_player_mine;			// 내가 몇번째 게스트인지 체크
	protected uint m_my_uid;					// 나의 아이디.

	// 가변 KEY1
	public bool m_tuto_scene_deal = false;

	protected int m_iRepeatPacket;
	#endregion

	#region function
	protected void DoAwake()
	{
		// The winner array holds only three slots, so at most three winners per hand; filling them
		// here keeps GetPlayerWinner from handing back unset entries.
		for( int iCntTile = 0; iCntTile < 3; iCntTile++ )
		{
			m_player_winner[iCntTile] = new mj_winner_s();
		}

		{
			// 게임 오브젝트를 가져온다.
			GameObject goGlobal = GameObject.Find( "GlobalObject" );
			// The global object is created from the prefab only when the scene has none; the
			// lookup below finds it again by the same name, so the instance must keep the name
			// "GlobalObject".
			if( goGlobal == null )
				Instantiate( RefGlobal, Vector3.zero, Quaternion.identity );

			m_goCutInCameraRoot = GameObject.Find( "CutInCameraRoot" );
			GameObject goCutInCamera = GameObject.Find( "CutInCamera" );
			m_CutInCamera = (Camera)goCutInCamera.GetComponent( typeof( Camera ) );
			// The cut-in cameras start off so they do not draw over the main camera until a cut-in
			// turns them on.
			m_CutInCamera.enabled = false;

			m_CutIn3DEffectCamera = GameObject.FindWithTag("CutIn3DEffectCameraRoot").GetComponent(typeof(Camera)) as Camera;
			m_CutIn3DEffectCamera.enabled = false;

			GameObject goGameLogic = GameObject.Find( "GlobalObject" );
			m_scpGlobal = (CGlobal)goGameLogic.GetComponent( typeof( CGlobal ) );

			GameObject goTable = GameObject.Find( "Table" );
			m_scpTable = (CTable)goTable.GetComponent( typeof( CTable ) );

			GameObject goCamera = GameObject.Find( "Main Camera" );
			m_scpCamera = (CCamera)goCamera.GetComponent( typeof( CCamera ) );

			m_goUi = GameObject.Find( "UI" );
 			m_scpCurtain = (CCurtain)m_goUi.GetComponent( typeof( CCurtain ) );

			// The game UI is put under the scene's UI root with a -200 local y offset, and it must
			// exist before the HUD reference below is read from it.
			GameObject goUiGame = (GameObject)Instantiate( RefUi );
			goUiGame.transform.parent = m_goUi.transform;
			goUiGame.transform.localPosition = new Vector3( 0, -200, 0 );
			goUiGame.name = "UiGame";

			m_scpHud = (CSceneHud)goUiGame.GetComponent( typeof( CSceneHud ) );

			GameObject goEffectManager = GameObject.Find("Effect Manager");
			m_scpEffectManager = (CEffectManager)goEffectManager.GetComponent( typeof( CEffectManager ) );

			// The gesture manager is looked up on this same object, not found by name like the
			// others.
			m_scpGestureManager = (CGestureManager)GetComponent( typeof( CGestureManager ) );
		}

		{	// 좌표값 기술.
			// 패가 일렬로 늘어서는 시작점 - 모든 위치는 좌에서 우측으로 그리는 방법을 따른다.
			m_wallPositions[0] = new Vector3( 15.9f, 1.253f, -19.5f );		// wall at right of initial east.
			m_wallPositions[1] = new Vector3( 19.5f, 1.253f, 15.9f );		// wall at right of initial south.
			m_wallPositions[2] = new Vector3( -15.9f, 1.253f, 19.5f );		// wall at right of initial west.
			m_wallPositions[3] = new Vector3( -19.5f, 1.253f, -15.9f );		// wall at right of initial north.

			m_wallOffsets[0] = new Vector3( -2, 0, 0 );					// wall at right of initial east.
			m_wallOffsets[1] = new Vector3( 0, 0, -2 );					// wall at right of initial south.
			m_wallOffsets[2] = new Vector3( 2, 0, 0 );					// wall at right of initial west.
			m_wallOffsets[3] = new Vector3( 0, 0, 2 );					// wall at right of initial north.

			m_wallFronts[0] = new Vector3( 0, 0, -1 );				// wall at right of initial east.
			m_wallFronts[1] = new Vector3( -1, 0, 0 );				// wall at right of initial south.
			m_wallFronts[2] = new Vector3( 0, 0, 1 );				// wall at right of initial west.
			m_wallFronts[3] = new Vector3( 1, 0, 0 );				// wall at right of initial north.

			m_handPositions[0] = new Vector3( -16.6f, 1.373f, -19.6f );		// hand at right of initial east.
			m_handPositions[1] = new Vector3( 19.6f, 1.373f, -16.6f );		// hand at right of initial south.
			m_handPositions[2] = new Vector3( 16.6f, 1.373f, 19.6f );		// hand at right of initial west.
			m_handPositions[3] = new Vector3( -19.6f, 1.373f, 16.6f );		// hand at right of initial north.

			m_handOffsets[0] = new Vector3( 2, 0, 0 );						// hand at right of initial east.
			m_handOffsets[1] = new Vector3( 0, 0, 2 );						// hand at right of initial south.
			m_handOffsets[2] = new Vector3( -2, 0, 0 );					// hand at right of initial west.
			m_handOffsets[3] = new Vector3( 0, 0, -2 );					// hand at right of initial north.

			m_discardPositions[0] = new Vector3( -4.938f, 0.753f, -8 );	// discard at front of initial east.
			m_discardPositions[1] = new Vector3( 8, 0.753f, -4.938f );		// discard at front of initial south.
			m_discardPositions[2] = new Vector3( 4.938f, 0.753f, 8 );		// discard at front of initial west.
			m_discardPositions[3] = new Vector3( -8, 0.753f, 4.938f );		// discard at front of initial north.

			m_discardRowOffsets[0] = new Vector3( 0, 0, -2.746f );			// discard at front of initial east.
			m_discardRowOffsets[1] = new Vector3( 2.746f, 0, 0 );			// discard at front of initial south.
			m_discardRowOffsets[2] = new Vector3( 0, 0, 2.746f );			// discard at front of initial west.
			m_discardRowOffsets[3] = new Vector3( -2.746f, 0, 0 );			// discard at front of initial north.

			m_discardColumnOffsets[0] = new Vector3( 2, 0, 0 );			// discard at front of initial east.
			m_discardColumnOffsets[1] = new Vector3( 0, 0, 2 );			// discard at front of initial south.
			m_discardColumnOffsets[2] = new Vector3( -2, 0, 0 );			// discard at front of initial west.
			m_discardColumnOffsets[3] = new Vector3( 0, 0, -2 );			// discard at front of initial north.

			m_riichiBarPosition[0] = new Vector3( 0, 0.750f, -5.15f );		// riichi bar at midle of initial east.
			m_riichiBarPosition[1] = new Vector3( 5.15f, 0.750f, 0 );			// riichi bar at midle of initial south.
			m_riichiBarPosition[2] = new Vector3( 0, 0.750f, 5.15f );			// riichi bar at midle of initial west.
			m_riichiBarPosition[3] = new Vector3( -5.15f, 0.750f, 0 );			// riichi bar at midle of initial north.

			m_meldPosition[0] = new Vector3( 16.55f, 0.758f, -21.20f );	// hand at right of initial east.
			m_meldPosition[1] = new Vector3( 21.20f, 0.758f, 16.55f );	// hand at right of initial south.
			m_meldPosition[2] = new Vector3( -16.55f, 0.758f, 21.20f );	// hand at right of initial west.
			m_meldPosition[3] = new Vector3( -21.20f, 0.758f, -16.55f );	// hand at right of initial north.

			m_meldOffset[0] = new Vector3( -1, 0, 0 );						// hand at right of initial east.
			m_meldOffset[1] = new Vector3( 0, 0, -1 );						// hand at right of initial south.
			m_meldOffset[2] = new Vector3( 1, 0, 0 );						// hand at right of initial west.
			m_meldOffset[3] = new Vector3( 0, 0, 1 );						// hand at right of initial north.

			m_front[0] = new Vector3( 0, 0, 1 );							// front of player
			m_front[1] = new Vector3( -1, 0, 0 );							// front of player
			m_front[2] = new Vector3( 0, 0, -1 );							// front of player
			m_front[3] = new Vector3( 1, 0, 0 );							// front of player

			// Each cut-in camera sits 23 units out on the seat's side at height 50, and its target
			// rotation points 25.75 units toward the same side.
			m_cutInCamPosition[0] = new Vector3 (0f, 50f, -23f);
			m_cutInCamPosition[1] = new Vector3 (23f, 50f, 0f);
			m_cutInCamPosition[2] = new Vector3 (0f, 50f, 23f);
			m_cutInCamPosition[3] = new Vector3 (-23f, 50f, 0f);

			m_cutInCamTargetRotation[0] = new Vector3 (0f, 0, -25.75f);
			m_cutInCamTargetRotation[1] = new Vector3 (25.75f, 0, 0);
			m_cutInCamTargetRotation[2] = new Vector3 (0, 0, 25.75f);
			m_cutInCamTargetRotation[3] = new Vector3 (-25.75f, 0, 0);
		}

		PlugInManager.ShowIndicator( false );
	}

	protected bool DelayDone()
	{
		if( m_fDelayTime <= 0 )
			return true;

		return false;
	}

	public float DelayTime
	{ 
		get { return m_fDelayTime; }
		set { m_fDelayTime = value; }
	}

	protected List<CTile>				m_listTiles		= new List<CTile>();			// 전체 패.
	protected List<CTile>				m_listTempTiles	= new List<CTile>();			// 특정 위치를 위해 임시로 구분된 패.
	protected List<CPlayer>				m_listPlayers	= new List<CPlayer>();			// 각 좌석의 소유자.

	// 국에 대한 정보들
	protected GlobalDefines.MJ_WIND m_wind;	// 바람 몇판째인가.
	protected int m_repeat = 0;		// 혼자 연속으로 몇개 나오기 유지했는가.
	#endregion
	#endregion
	
	/// <summary>
	/// Packets are accepted only while no action is running (m_nActionState is -1); OnTableEvent
	/// puts it back to -1 after the dice roll outside the lecture tutorial.
	/// </summary>
	public override bool CanReceive()
	{
		if( m_nActionState == -1 )
		{
			CanReceive( true );

			return true;
		}
		else
		{
			CanReceive( false );

			return false;
		}
	}

	#region action fuction

	#region ui
	public CUiInfo.game_status_s GetGameStatus()
	{
		CUiInfo.game_status_s result;
		result.jan_count = m_jan;
		result.guk_count = m_guk;
		result.repeat = m_repeat;
		result.riichi_bar = m_score1000;
		result.tumi_bar = m_score100;
		result.wind = m_wind;

		return result;
	}
	#endregion
	
	#endregion

	void Awake()
	{
		CUtil.Log("CGame :: DoAwake()");
		
		// 액션을 재생할 수 있는 클래스를 생성합니다.
		C2DEffectManager effectManager = C2DEffectManager.Instance;
		
		// CGame의 Awake()가 끝나기도 전에, 각 클래스의 Awake() 코드등이 호출되는 것을 막았습니다.
		// 따라서, 여기서 직접 호출합니다.
		DoAwake();
		
		// DoAwake has to run before StartGame, because StartGame uses the global, HUD and tile
		// references it finds.
		StartGame();

		AndroidPlugInManager.setExitDialogCalcel(false);
	}

	void Start()
	{
		Input.multiTouchEnabled = true;
	}

	void Update()
	{
		if( Input.anyKey )
			m_scpHud.reset_away_from_computer();

		// A full garbage collection runs every 30 frames; the anim-event handling in StartGame is
		// set up to cut down on the allocations this cleans.
		if( Time.frameCount % 30 == 0 )
		{
			System.GC.Collect();
		}

		// The delay counts down by the frame time and is clamped at 0, so DelayDone stays true
		// until a new delay is set.
		m_fDelayTime -= Time.deltaTime;
		if( m_fDelayTime <= 0 )
		{
			m_fDelayTime = 0;
		}			

		if( m_bReplayMode )
		{
			// 리플레이
		}
		else
		{
			// 라이브 경기
			DoAction( m_eState, GlobalDefines.MJ_ACTION_TYPE.MJAT_ING, null ) ;
		}

		// Hand sorting animation is held back during the dora and riichi states, while in every
		// other state each player sorts every frame.
		if( m_eState != GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DORA && m_eState != GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_RIICHIED )
			SortHandAnimation();
	}

	private void SortHandAnimation()
	{
		foreach( CPlayer player in m_listPlayers )
			player.SortHandAnimation();
	}

	public void OnTableEvent( CTable.eTableStatus status )
	{
		switch( status )
		{
		// Once the wall is down, every tile is shown and plays its setup animation before the dice
		// are rolled.
		case CTable.eTableStatus.eTS_WALLDOWNED:
			foreach( CTile tile in m_listTiles )
			{
				tile.Show( true );
				tile.SetAnimation( "setup" );
			}
			
			RollDice();
			break;


		// In the lecture tutorial a raised wall does not roll the dice by itself, and a finished
		// dice roll does not free m_nActionState, so the lecture flow has to move things on
		// itself.
		case CTable.eTableStatus.eTS_WALLUPED:
			if( m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE )
			{
				RollDice();
			}
			break;
			
		case CTable.eTableStatus.eTS_DICEROLLED:
			
			if( m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE )
			{
				m_nActionState = -1;
			}
			
			
			break;
		}
	}

	
	
	#region private function
	protected void StartGame()
	{
		m_scpGlobal.m_scpSocketMessage.SetHandler( this );
		m_scpGlobal.m_scpSocketGame.SetHandler( this );
		
		GameObject goTiles = GameObject.Find( "Tiles" );
		// All 136 tiles are built once and reused; each one starts 10 units higher than the last
		// so they do not overlap before TileSetup places them.
		for( int iCntTile = 0; iCntTile < 136; iCntTile++ )
		{
			GameObject goTile = (GameObject)Instantiate( RefTile, new Vector3( 0, (iCntTile * 10) + 10, 0 ), Quaternion.identity );
			goTile.transform.parent = goTiles.transform;
			
			string strTileName = "Tile_"+iCntTile;
			goTile.name = strTileName;
			
			CTile cTileScript = (CTile)goTile.GetComponent( typeof( CTile ) );
			cTileScript.Show( false );
			cTileScript.initTile( this );
			m_listTiles.Add( cTileScript );
			
			// 하나의 태이블에 애니매이션을 자식객체 중에서 하나만 붙임으로서 GC Alloc의 공격을 덜 받게함.
			if( iCntTile == 0 )
				cTileScript.RegisterAnimEvent();
		}
		
		GameObject goPlayers = GameObject.Find( "Players" );
		for( int iCntPlayer = 0; iCntPlayer < 4; iCntPlayer++ )
		{
			// Players are turned -90 degrees per seat, matching the per-seat layout arrays set in
			// DoAwake.
			GameObject goPlayer = (GameObject)Instantiate( RefPlayer, new Vector3( 0, 0, 0 ), Quaternion.AngleAxis( -90 * iCntPlayer, Vector3.up ) );
			goPlayer.name = iCntPlayer + "Player";
			goPlayer.transform.parent = goPlayers.transform;
			
			CPlayer cPlayerScript = (CPlayer)goPlayer.GetComponent( typeof( CPlayer ) );
			cPlayerScript.initPlayer( this );
			// Uid and seat start as the loop index; the local modes overwrite the uids below and
			// must keep the seat order.
			cPlayerScript.SetInfo( (uint)iCntPlayer, (sbyte)iCntPlayer );
			
			m_listPlayers.Add( cPlayerScript );
			
			// 하나의 태이블에 애니매이션을 자식객체 중에서 하나만 붙임으로서 GC Alloc의 공격을 덜 받게함.
			if( iCntPlayer == 0 )
				cPlayerScript.RegisterAnimEvent();
		}
		
		m_scpHud.initHud();
		
		switch( m_scpGlobal.gameMode )
		{
		case GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE:
		case GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU:

			GameObject goServer = (GameObject)Instantiate( RefServer, Vector3.zero, Quaternion.identity );
			CServer cServer = (CServer)goServer.GetComponent( typeof( CServer ) );
			
			if( m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU )
				cServer.StartUp( GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_CPU );
			else if( m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE )
				cServer.StartUp( GlobalDefines.MJ_MATCH_PLAY_TYPE.MJMPT_TUTORIAL );

			// The local server gets four fixed uids; seat 0 is always this client.
			m_my_uid = 99129;
			m_listPlayers[0].uid = m_my_uid;
			m_listPlayers[1].uid = 1640048;
			m_listPlayers[2].uid = 1640052;
			m_listPlayers[3].uid = 1640053;
		
			// Every seat is entered before any ready packet is sent, and then a ready is sent for
			// each seat, so all four are ready without any remote players.
			for( int i = 0; i < m_listPlayers.Count; ++i )
				cServer.enter( m_listPlayers[i].uid );

			for( int i = 0; i < m_listPlayers.Count; ++i )
			{
				CPacket.pk_ready_c pk = new CPacket.pk_ready_c();
				pk.m_ready = true;
				m_scpGlobal.SendPacketGame( pk, m_listPlayers[i].uid, Marshal.SizeOf( pk ) );
			}
			break;
			
		case GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING:
			m_my_uid = m_scpGlobal.m_uid;
			CPacket.pk_ready_c _pk_ready = new CPacket.pk_ready_c();
			_pk_ready.m_ready = true;
			// In matchmaking only this client's own ready is sent, and the state waits until the
			// match data comes in.
			m_scpGlobal.SendPacketGame( _pk_ready, m_scpGlobal.m_uid, Marshal.SizeOf( _pk_ready ) );
			
			// 매치 메이킹 받을 때까지 대기 하도록 패팅.
			SetState( GlobalDefines.MJ_CLIENT_STATE.MJCS_WAITING, null );
			
			// 매치메이킹 모드가 아니면 EndGame으로 돌아가게 되어 있따.
			// 그런데 매치메이킹에도 국이 끝난 다음과정을 적용시키기 위해서 Flag를 끈다.
			m_scpGlobal.m_bGameEnd = true;
			break;
		}
	}
	
	public void TileSetup( bool forReset )
	{
		for( int i = 0; i < 4; ++i )
		{
			// Seat i takes wall 3 - i, so the first 34 tiles go to wall 3 and the last 34 to wall
			// 0; the tile list is split in four blocks of 34, 4 × 34 = 136, which must match the
			// count built in StartGame.
			int iWallIndex = 3 - i;
			
			for( short j = 0; j < 34; ++j )
			{
				// 각 일렬로 늘어선 면(0~1, 2~3, 4~5...)저장.
				short sTurn = (short)(j / 2);
				
				// 패를 가져온다.
				CTile cTile = m_listTiles[ (i * 34) + j ];
				
				// 패의 위치를 잡는다.
				Vector3 vPosition = m_wallPositions[iWallIndex] + (m_wallOffsets[iWallIndex] * sTurn);
				// Even j is the upper tile of a stack: j = 0 and 1 share sTurn 0, so each pair
				// sits at the same spot and the even one is lifted by one tile height of 1.516.
				if( j % 2 == 0 )
					vPosition.y += 1.516f;
				
				cTile.transform.position = vPosition;
				// The wall rotation follows the wall index, not the seat, in steps of -90 degrees
				// about the up axis, the same as the player objects built in StartGame.
				Quaternion quatRotation = Quaternion.AngleAxis( iWallIndex * -90, Vector3.up );
				cTile.transform.rotation = quatRotation;
				
				cTile.Setup( (sbyte)iWallIndex, 0 );
				
				if( forReset == true )
				{
					if( m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE )
					{
						cTile.GetBody().transform.localRotation = Quaternion.identity;
						cTile.GetBody().transform.parent.transform.localPosition = Vector3.zero;
					}
					
					// Every reset flips the tile body to (0, 180, 180) so it lies face down on the
					// wall; the tutorial lecture first clears its local rotation and position, so
					// tiles moved during a lecture scene go back to their slot.
					cTile.GetBody().transform.parent.transform.localRotation = Quaternion.Euler( 0, 180, 180 );
					
					cTile.Show( false );
				}
				else
				{
					cTile.Show( false );
				}
				// Every tile gets the same type here; the real values are set later, so nothing
				// about the deal can be read from the wall after setup.
				cTile.SetType( GlobalDefines.MJ_TILE_TYPE.MJTT_CRKS1 );
			}
		}
	}
	#endregion
}
