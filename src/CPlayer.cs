/*
 * Holds one seat's state at a Unity mahjong table and turns game events into tile layouts, hand
 * animations and outgoing packets. initPlayer links the component to CGame, the HUD and the
 * scene's UI tile set, and must run before Update or any tile method uses m_scpGame. StartUpGame,
 * StartUpJan and StartUpGuk all empty the hand, discard and meld lists through CleanUpGuk. During
 * a hand, Draw, discard, riichi, chi, pon and the kan methods change those lists and place CTile
 * objects, while check_yaku and update_reservation pass the same lists to m_yaku and
 * m_reservation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;

public class CPlayer : MonoBehaviour
{
	/// <summary>
	/// Picks the hand object(s) SetAnimation drives; eHAT_BOTH, or any value other than right or
	/// left, reaches the branch that activates and plays both hands.
	/// </summary>
	public enum eHandAnimType
	{
		eHAT_RIGHT = 0,
		eHAT_LEFT = 1,
		eHAT_BOTH = 2,
	}

	private uint m_uiUID;
	private string m_strName = string.Empty;
	private string m_strProtectedName = string.Empty;
    private CGlobal					m_scpGlobal;
	private CGame					m_scpGame;
	private CUITileSet				m_scpUITileSet;
	private CSceneHud				m_scpHud;
	/// <summary>
	/// Seat index compared with CGame.GetMyIndex to tell whether this is the local seat; pon and
	/// kan also cast it to a wind to work out where a called tile came from.
	/// </summary>
	private sbyte					m_player_index;
	private int						m_title_item_index;
	private bool					m_bUsePhotoImage;
	/// <summary>
	/// -1 until set_image stores an image number.
	/// </summary>
	private int						m_defaultImageNum = -1;
	private int						m_country;
	private int						m_score;
	private GlobalDefines.MJ_WIND	m_wind;
	/// <summary>
	/// -1 is a sentinel for "no score yet"; set_score relies on it so the first score becomes both
	/// previous and current.
	/// </summary>
	private int						m_pre_score = -1;

	private int						m_balance;
	private int						m_rank;
	private int						m_pre_rank;
	/// <summary>
	/// Exactly four counters; set_rank_count and get_rank_count copy all four, so caller arrays
	/// need at least four entries.
	/// </summary>
	private int[]					m_rank_count = new int[4];
	private int						m_grade;

	// hand&discard
	private ArrayList							m_listHandTile	= new ArrayList();
	/// <summary>
	/// Discard tile indices in discard order; its Count gives the row for the next discard and is
	/// used to locate the riichi tile.
	/// </summary>
	private ArrayList							m_listDiscardTile = new ArrayList();
	/// <summary>
	/// Boxed mj_tile_meld_s values in the order the melds were made; a meld's position here is the
	/// slot passed to meldTile.
	/// </summary>
	private ArrayList							m_listMeld = new ArrayList();
	/// <summary>
	/// Incremented by every kan method and reset per hand in StartUpGuk.
	/// </summary>
	private int									m_kan_count;

	// yaku&declare
	private CYaku.mj_yaku_jp_c						m_yaku = new CYaku.mj_yaku_jp_c();
	private CYaku.MJ_YAKU_CHECK						m_check;
	private CYaku.mj_reservation_c					m_reservation = new CYaku.mj_reservation_c();

	/// <summary>
	/// Tile index last drawn or passed to check_yaku; sort_tiles_by_the_sort_order appends it back
	/// after sorting the rest of the hand.
	/// </summary>
	private short								m_draw_tile;
	/// <summary>
	/// Written by Dora and read by the animation-end events to decide whether a second dora clip
	/// follows; set to DOT_UNKNOWN once that second step starts, so the chain runs once.
	/// </summary>
	private CTile.eDoraOpenType					m_dora_type;

	// hand animation
	private bool								m_is_hand_tiles_sorted;
	/// <summary>
	/// Gate for SortHandAnimation; while false the deferred resort never runs.
	/// </summary>
	private bool								m_sort_animation_on;
	private int									m_arrange_row = -1;

	/// <summary>
	/// Offsets consumed by SortHandAnimation; -1 means none, which sort_hand_tiles treats as a full
	/// layout.
	/// </summary>
	private int									m_offset_draw_tile;
	private int									m_offset_discard_tile;
	/// <summary>
	/// -1 means no remembered draw; on_pon and on_chi reset it to -1.
	/// </summary>
	private short								m_latest_drawed_tile_index;

	private bool								m_declaration;
	private bool								m_riichi;
	private bool								m_tenpai;
	private bool								m_uma;
	/// <summary>
	/// True at the start of each hand; check_yaku only considers ippatsu while it stays true.
	/// </summary>
	private bool								m_no_other_declare;
	private bool								m_passed_ron;
	private bool								m_nagashimankan;

	// shift
	private float								m_kan_shift;

	// Animation
	private Animation							m_AnimTargetRight;
	private Animation							m_AnimTargetLeft;
	private GameObject							m_goHandR;
	private GameObject							m_goHandL;

	// play style
	private GlobalDefines.mj_playstyle_info_s	m_ps_info;
	// Rank variance
	private int									m_exp_variance;
	private int									m_gp_variance;

	// Yakuman
	private bool								m_yakuman_on;
	
	// Rematch
	private bool								m_rematch;
	
	// Rematch state
	private GlobalDefines.MJ_REMATCH_STATE		m_rematch_state;

	// Player state
	private short								m_riichi_index;

	// Tutorial
	private List<CYaku.player_declare_s>		m_tuto_declare_cont = new List<CYaku.player_declare_s>();

	// Connection state
	private GlobalDefines.MJ_PLAYER_CONNECT_STATE m_connect_state;

	/// <summary>
	/// Read by Update; every send_declare_* method clears it before sending, and StartUpGuk clears
	/// it per hand.
	/// </summary>
	private bool m_bEnableInput = false;

	/// <summary>
	/// Created in initPlayer with this seat as owner, so it is null before that call; SetAIPlayer
	/// checks for this.
	/// </summary>
	private CAI_Director m_scpAI_Director;
	private bool m_bAIPlayer = false;

	public uint uid
	{
		set{
			m_uiUID = value;
		}
		get{
			return m_uiUID;
		}
	}
	
	/// <summary>
	/// String.Copy throws ArgumentNullException on null, so the name must be non-null.
	/// </summary>
	public string strName {
		set {
			m_strName = String.Copy(value); 
		}
		get {
			return m_strName;
		}
	}

	public string proctectedName {
		set {
			m_strProtectedName = String.Copy(value); 
		}
		get {
			return m_strProtectedName;
		}
	}

	/// <summary>
	/// Casts the boxed meld at index; an index outside 0 to get_meld_size()-1 throws from the
	/// ArrayList indexer.
	/// </summary>
	public GlobalDefines.MJ_MELD_TYPE get_meld_type(int index)
	{
		GlobalDefines.mj_tile_meld_s meld = (GlobalDefines.mj_tile_meld_s)m_listMeld[index];
		return meld.meld;
	}

	public int get_meld_size()
	{
		return m_listMeld.Count;
	}

	public short GetHandTileCount()
	{
		return (short)m_listHandTile.Count;
	}

	/// <summary>
	/// Returns a tile index, not a tile type; callers convert it through CGame.get_tile_type.
	/// </summary>
	public short GetHandTile(short handIndex)
	{
		return (short)m_listHandTile[handIndex];
	}
	
	/// <summary>
	/// Returns the live list rather than a copy, so changes made by the caller alter this seat's
	/// hand.
	/// </summary>
	public ArrayList GetListHandTile()
	{
		return m_listHandTile;
	}

	public bool sort_animation_on
	{
		set{
			m_sort_animation_on = value;
		}
		get{
			return m_sort_animation_on;
		}
	}
	
	/// <summary>
	/// Keeps the caller's list reference; later changes to that list are seen here.
	/// </summary>
	public void set_tuto_declare_cont(List<CYaku.player_declare_s> declare_list)
	{
		m_tuto_declare_cont = declare_list;
	}
	
	public List<CYaku.player_declare_s> get_tuto_declare_cont()
	{
		return m_tuto_declare_cont;
	}

	public GameObject GetHandRight()
	{
		return m_goHandR;
	}

	public GameObject GetHandLeft()
	{
		return m_goHandL;
	}

	public void set_arrange_row(int _value)
	{
		m_arrange_row = _value;
	}
	
	public int get_arrange_row()
	{
		return m_arrange_row;
	}

	public short get_riichi_index()
	{
		return m_riichi_index;
	}


	public void SetConnectState(GlobalDefines.MJ_PLAYER_CONNECT_STATE state)
	{
		m_connect_state = state;
	}

	public GlobalDefines.MJ_PLAYER_CONNECT_STATE GetConnectState()
	{
		return m_connect_state;
	}

	public bool GetEnableInput()
	{
		return m_bEnableInput;
	}

	public void SetEnableInput(bool bEnable)
	{
		m_bEnableInput = bEnable;
	}

	public CAI_Director GetAI()
	{
		return m_scpAI_Director;
	}

	public bool GetAIPlayer()
	{
		return m_bAIPlayer;
	}

	/// <summary>
	/// Changing the control mode also clears the director's pending declaration when the director
	/// exists.
	/// </summary>
	public void SetAIPlayer(bool bAI)
	{
		m_bAIPlayer = bAI;
		if (m_scpAI_Director != null)
			m_scpAI_Director.resetDeclare();
	}

	/// <summary>
	/// Live meld list, shared with callers.
	/// </summary>
	public ArrayList get_meld_cont()
	{
		return m_listMeld;
	}

	public ArrayList get_hand_tile_cont()
	{
		return m_listHandTile;
	}
	
	public ArrayList get_discard_tile_cont()
	{
		return m_listDiscardTile;
	}

	public CYaku.mj_reservation_c get_reservation()
	{
		return m_reservation;
	}

	public void set_no_other_declare(bool _value)
	{
		m_no_other_declare = _value;
	}

	public CYaku.mj_yaku_jp_c get_yaku()
	{
		return m_yaku;
	}

	public void set_check(CYaku.MJ_YAKU_CHECK _value)
	{
		m_check = _value;
	}

	public CYaku.MJ_YAKU_CHECK get_check()
	{
		return m_check;
	}
	
	public void set_balance(int _value)
	{
		m_balance = _value;
	}

	public int get_balance()
	{
		return m_balance;
	}

	/// <summary>
	/// Moves the current rank into m_pre_rank before storing the new one, so get_pre_rank reports
	/// the rank held before the latest call; SetRank behaves the same.
	/// </summary>
	public void set_rank(int _value)
	{
		m_pre_rank = m_rank;
		m_rank = _value;
	}

	public int get_rank()
	{
		return m_rank;
	}

	public int get_pre_rank()
	{
		return m_pre_rank;
	}

	public void set_image(bool _photo, int _index)
	{
		m_bUsePhotoImage = _photo;
		m_defaultImageNum = _index;
	}

	public bool get_use_photo()
	{
		return m_bUsePhotoImage;
	}

	public int get_image_num()
	{
		return m_defaultImageNum;
	}

	public void set_title_item(int _index)
	{
		m_title_item_index = _index;
	}

	public int get_title_item()
	{
		return m_title_item_index;
	}
    
	public void set_country(int _country)
	{
		m_country = _country;
	}
	
	public int get_country()
	{
		return m_country;
	}
    
	public void set_grade(int _value)
    {
        m_grade = _value;
    }
    
	public int get_grade()
    {
        return m_grade;
    }

	public void set_passed_ron(bool _value)
	{
		m_passed_ron = _value;
	}

	public bool get_passed_ron()
	{
		return m_passed_ron;
	}

	public void set_is_hand_tiles_sorted(bool _value)
	{
		m_is_hand_tiles_sorted = _value;
	}

	public bool get_is_hand_tiles_sorted()
	{
		return m_is_hand_tiles_sorted;
	}

	public void set_offset_draw_tile(int _value)
	{
		m_offset_draw_tile = _value;
	}

	public int get_offset_draw_tile()
	{
		return m_offset_draw_tile;
	}

	public void set_offset_discard_tile(int _value)
	{
		m_offset_discard_tile = _value;
	}

	public int get_offset_discard_tile()
	{
		return m_offset_discard_tile;
	}

	int m_stolen_count;
	public void set_stolen_count(int _value)
	{
		m_stolen_count = _value;
	}

	public int get_stolen_count()
	{
		return m_stolen_count;
	}

	public void set_latest_drawed_tile_index(short _value)
	{
		m_latest_drawed_tile_index = _value;
	}
	
	public short get_latest_drawed_tile_index()
	{
		return m_latest_drawed_tile_index;
	}

	public void set_tenpai(bool _value)
	{
		m_tenpai = _value;
	}

	public bool get_tenpai()
    {
        return m_tenpai;
    }

	public void set_yakuman_on(bool _value)
	{
		m_yakuman_on = _value;
	}

	public bool get_yakuman_on()
	{
		return m_yakuman_on;
	}

	public void set_wind(GlobalDefines.MJ_WIND wind)
	{
		m_wind = wind;
	}

	public GlobalDefines.MJ_WIND get_wind()
	{
		return m_wind;
	}

	public void set_ps_info(GlobalDefines.mj_playstyle_info_s _value)
	{
		m_ps_info = _value;
	}

	/// <summary>
	/// Recomputed from the stored play-style info on each call.
	/// </summary>
	public GlobalDefines.MJ_PLAYSTYLE_TYPE get_playstyle()
	{
		return CUtil.calc_playstyle(m_ps_info);
	}

	public void set_exp_variance(int _value)
	{
		m_exp_variance = _value;
	}

	public int get_exp_variance()
	{
		return m_exp_variance;
	}

	public void set_gp_variance(int _value)
	{
		m_gp_variance = _value;
	}

	public int get_gp_variance()
	{
		return m_gp_variance;
	}

	public bool get_riichi()
	{
		return m_riichi;
	}

	public short get_draw_tile()
	{
		return m_draw_tile;
    }

	public void set_uma(bool _value)
	{
		m_uma = _value;
	}

	public bool get_uma()
	{
		return m_uma;
	}

	public void set_nagashimankan(bool _value)
	{
		m_nagashimankan = _value;
	}

	public bool get_nagashimankan()
	{
		return m_nagashimankan;
	}

	/// <summary>
	/// Sets both previous and current score, so the next set_score treats the start value as the
	/// previous score.
	/// </summary>
	public void set_start_score(int _value)
	{
		m_pre_score = _value;
		m_score	 = _value;
	}

	public void set_rematch(bool _value)
	{
		m_rematch = _value;
	}

	public bool get_rematch()
	{
		return m_rematch;
	}

	public void set_rematch_state(GlobalDefines.MJ_REMATCH_STATE _value)
	{
		m_rematch_state = _value;
	}

	public GlobalDefines.MJ_REMATCH_STATE get_rematch_state()
	{
		return m_rematch_state;
	}

	/// <summary>
	/// Copies exactly the first four entries; a shorter array throws IndexOutOfRangeException.
	/// </summary>
	public void set_rank_count(int[] rank_count)
	{
		for (int loop = 0; loop < 4; loop++)
			m_rank_count[loop] = rank_count[loop];
	}

	public void get_rank_count(int[] rank_count)
	{
		for (int loop = 0; loop < 4; loop++)
			rank_count[loop] = m_rank_count[loop];
	}

	public int get_pre_score()
	{
		return m_pre_score;
	}

	public int get_score()
    {
        return m_score;
	}

	/// <summary>
	/// While m_pre_score is still -1, the new value becomes both previous and current; after that
	/// the old current score moves to previous. Example: start 25000, set_score(18000) gives pre
	/// 25000 and score 18000; a later set_score(30000) gives pre 18000.
	/// </summary>
	public void set_score(int _value)
	{
		m_pre_score = m_pre_score < 0 ? _value : m_score;
		m_score = _value;
	}

	public sbyte get_player_index()
	{
		return m_player_index;
	}

	/// <summary>
	/// Returns -1 when nothing has been discarded; callers passing this to CGame.GetTile must
	/// handle a missing tile.
	/// </summary>
	public short get_last_discarded()
	{
		if(m_listDiscardTile.Count == 0)
			return -1;

		return (short)m_listDiscardTile[m_listDiscardTile.Count - 1];
	}

	/// <summary>
	/// Builds a new list of hand tile indices whose type appears in m_yaku's discardable types,
	/// keeping hand order. The inner break adds each hand tile once, even when several discardable
	/// entries equal its type.
	/// </summary>
	public ArrayList make_discardable_cont()
	{
		ArrayList discardable_cont = new ArrayList();

		foreach (short hand_tile in m_listHandTile)
		{
			GlobalDefines.MJ_TILE_TYPE hand_tile_type = m_scpGame.get_tile_type(hand_tile);
			
			foreach (GlobalDefines.MJ_TILE_TYPE discardable_type in m_yaku.get_discardable_cont())
			{
				if (hand_tile_type == discardable_type)
				{
					discardable_cont.Add(hand_tile);
					break;
				}
			}
		}

		return discardable_cont;
	}

	/// <summary>
	/// Finds the child hand objects by name and their Animation components, hides both hands, and
	/// takes the CUITileSet from the scene object named "UI". A missing child or object throws at
	/// the next GetComponent call.
	/// </summary>
	public void initPlayer(CGame game)
	{
		m_goHandR = CUtil.FindChild(gameObject, "i_hand_R");
		m_AnimTargetRight = (Animation)m_goHandR.GetComponent(typeof(Animation));
		m_goHandL = CUtil.FindChild(gameObject, "i_hand_L");
		m_AnimTargetLeft = (Animation)m_goHandL.GetComponent(typeof(Animation));

		m_scpGame = game;
		m_scpGlobal = game.m_scpGlobal;
		m_scpHud = game.GetSceneHud();

		// Create AI instance
		m_scpAI_Director = new CAI_Director(this);

		// Hands start hidden; SetAnimation shows them again and the "animEnd" animation event
		// hides them.
		m_goHandR.SetActiveRecursively(false);
		m_goHandL.SetActiveRecursively(false);

		GameObject goUI = GameObject.Find("UI");
		m_scpUITileSet = (CUITileSet)goUI.GetComponent(typeof(CUITileSet));

		CUtil.Log("Object Player init "  + gameObject.name);
	}

	/// <summary>
	/// Each frame, an AI seat with input enabled runs its director. Otherwise only the local seat,
	/// while the game UI is visible, polls tile-set input. An AI seat with input disabled falls
	/// through to that second test.
	/// </summary>
	void Update()
	{
		if (m_bEnableInput && m_bAIPlayer)
		{
			// Run AI
			m_scpAI_Director.update();
		}
		else
		if (m_scpGame.get_visiable_ui() && m_player_index == m_scpGame.GetMyIndex())
			m_scpUITileSet.InputProcess();
	}

	/// <summary>
	/// Order matters: the rule set is loaded into m_yaku and the rematch state reset before
	/// CleanUpGame empties the lists. The starting score and uid are stored last, and only m_score
	/// is set, so m_pre_score keeps its earlier value.
	/// </summary>
	public void StartUpGame(int score, uint uid)
	{
		m_yaku.startup_game(m_scpGame.get_option_rule());
		m_rematch = false;
		m_rematch_state = GlobalDefines.MJ_REMATCH_STATE.MJ_REMATCH_OK;

		CleanUpGame();
		m_score	= score;
		m_uiUID = uid;
	}

    public void StartUpJan(GlobalDefines.MJ_WIND jan_wind)
	{
		m_yaku.startup_jan(jan_wind);
		CleanUpJan();
	}

    /// <summary>
    /// Clears the tile lists before m_yaku's per-hand startup, then resets every per-hand flag,
    /// offset and counter; input stays disabled until something enables it.
    /// </summary>
    public void StartUpGuk(int repeat, GlobalDefines.MJ_WIND position_wind)
    {
        CleanUpGuk();
        m_yaku.startup_guk(repeat, position_wind);
        
        m_reservation.reset();
		m_uma					= false;
		m_wind					= position_wind;

		// reset some informations
		m_check					= CYaku.MJ_YAKU_CHECK.MJY_CHECK_NONE;
		m_no_other_declare		= true;
		m_passed_ron			= false;
		m_tenpai				= false;
		m_is_hand_tiles_sorted	= false;
		// With both offsets at -1, the next deferred sort lays out the whole hand.
		m_offset_draw_tile		= -1;
		m_offset_discard_tile	= -1;
		m_arrange_row			= -1;
		m_stolen_count			= 0;
		m_kan_shift				= 0.0f;
		m_kan_count				= 0;
		m_latest_drawed_tile_index = -1;
		m_bEnableInput			= false;
	}

	public void SetRank(int rank)
	{
		m_pre_rank = m_rank;
		m_rank = rank;
	}

	public void SetStartScore(int score)
	{
		m_pre_score = score;
		m_score = score;
	}
	
	public int GetScore()
	{
		return m_score;
	}

	/// <summary>
	/// The cleanup levels chain down to CleanUpGuk, so game, round and hand cleanup all clear the
	/// same state.
	/// </summary>
	public void CleanUpGame()
	{
		CleanUpJan();
	}

	public void CleanUpJan()
	{
		CleanUpGuk();
	}

	/// <summary>
	/// Clears the riichi state, setting its index back to -1, and empties the hand, discard and
	/// meld lists. Score, rank, m_kan_shift and m_kan_count are left alone; StartUpGuk resets the
	/// last two itself.
	/// </summary>
	public void CleanUpGuk()
	{
		m_riichi		= false;
		m_nagashimankan = false;
		m_riichi_index	= -1;

		m_listHandTile.Clear();
		m_listDiscardTile.Clear();
		m_listMeld.Clear();
	}

	public void SetInfo(uint uid, sbyte cIndex)
	{
		m_uiUID			= uid;
		m_player_index	= cIndex;
	}

	/// <summary>
	/// Activates the chosen hand object(s) and starts strAnim only when that clip is not already
	/// playing, so repeated calls during a clip do not restart it.
	/// </summary>
	public void SetAnimation(eHandAnimType type, string strAnim)
	{
		if (eHandAnimType.eHAT_RIGHT == type)
		{
			m_goHandR.SetActiveRecursively(true);
			if (false == m_AnimTargetRight.IsPlaying(strAnim))
			{
				// "start01" first places the right hand at a fixed vector rotated by the table
				// piece's yaw plus 90 degrees. With a yaw of 0, (0, 0.5, -3.15) becomes about
				// (-3.15, 0.5, 0). The result is set as a world position, not added to the table's
				// position.
				if (strAnim == "start01")
				{
					GameObject goTable = GameObject.Find("Table");
					GameObject pCube50 = CUtil.FindChild(goTable, "pCube50");
					Vector3 vTemp = new Vector3(0.0f, 0.5f, -3.15f);
					Quaternion q = Quaternion.Euler(0, pCube50.transform.eulerAngles.y + 90.0f, 0);
					Vector3 dTemp = q * vTemp;
					m_goHandR.transform.position = dTemp;
				}
				m_AnimTargetRight.Play(strAnim);
			}
		}
		else if (eHandAnimType.eHAT_LEFT == type)
		{
			m_goHandL.SetActiveRecursively(true);
			if (false == m_AnimTargetLeft.IsPlaying(strAnim))
				m_AnimTargetLeft.Play(strAnim);
		}
		else
		{
			m_goHandR.SetActiveRecursively(true);
			m_goHandL.SetActiveRecursively(true);
			if (false == m_AnimTargetRight.IsPlaying(strAnim))
				m_AnimTargetRight.Play(strAnim);
			if (false == m_AnimTargetLeft.IsPlaying(strAnim))
				m_AnimTargetLeft.Play(strAnim);
		}
	}
		
	// Animation Registration
	public void RegisterAnimEvent()
	{
		// Only resets the event state of both hand handlers.
		CRHandAnimEvent.Reset();
		CLHandAnimEvent.Reset();
	}

	/// <summary>
	/// Converts the first tile_count raw values to tile types and shows them on the HUD as this
	/// seat's waits; always returns true.
	/// </summary>
	public bool tenpai_startup(sbyte[] tiles, int tile_count)
	{
		List<GlobalDefines.MJ_TILE_TYPE>	tile_list = new List<GlobalDefines.MJ_TILE_TYPE>();
		
		for (int loop = 0; loop < tile_count; loop++)
		{
			tile_list.Add((GlobalDefines.MJ_TILE_TYPE)tiles[loop]);
		}

		m_scpHud.GetUiGameTile().show_player_tenpai_wait(m_player_index, tile_list);
		return true;
	}

	public bool tenpai_cleanup()
	{
		m_scpHud.GetUiGameTile().hide_player_tenpai_wait(m_player_index);
		return true;
	}

	/// <summary>
	/// Builds the situation passed to m_yaku.check: hand types without the checked tile, the
	/// checked tile itself, meld types, own discards and every opened tile. The checked tile is
	/// also stored as m_draw_tile.
	/// </summary>
	public void check_yaku(short tile, CYaku.MJ_YAKU_CHECK check, short remain_tiles)
	{
		CUtil.LogDetail("tile:" + tile + " check:" + check + " remain_tiles:" + remain_tiles + " m_passed_ron:" + m_passed_ron + " desc.all_kan_count" + (m_scpGame.get_dora_cont().Count-1));

		CYaku.mj_yaku_jp_desc_s desc = new CYaku.mj_yaku_jp_desc_s();

		desc.remain_tiles = remain_tiles;
		desc.check = check;
		desc.passed_ron = m_passed_ron;
		// The kan count is taken as the dora list size minus one; three dora entries give two
		// kans.
		desc.all_kan_count = m_scpGame.get_dora_cont().Count-1;
		// Skips every hand entry whose index equals tile; indices name single physical tiles, so
		// only the checked tile is dropped.
		foreach (short hand_tile in m_listHandTile)
		{
			if (hand_tile != tile)
				desc.hand_tile_cont_subtract_draw_tile.Add(m_scpGame.get_tile_type(hand_tile));
		}
		m_draw_tile = tile;
		desc.draw_tile = m_scpGame.get_tile_type(tile);
		foreach(GlobalDefines.mj_tile_meld_s meld in m_listMeld)
		{
			GlobalDefines.mj_melds_type_s meld_type = new GlobalDefines.mj_melds_type_s(0);

			meld_type.meld_type = (sbyte)meld.meld;
			meld_type.tile_count = meld.tile_cont.Count;

			for (short loop = 0; loop<meld.tile_cont.Count; loop++)
			{
				meld_type.tiles[loop] = (sbyte)(m_scpGame.get_tile_type(meld.tile_cont[loop]));
			}

			desc.meld_cont.Add(meld_type);
		}

		foreach (short tile_index in m_listDiscardTile)
		{
			desc.discarded_tile_cont.Add(m_scpGame.get_tile_type(tile_index));
		}

		foreach (short tile_index in m_scpGame.get_opened_tile_cont())
		{
			desc.opened_tile_cont.Add(m_scpGame.get_tile_type(tile_index));
		}

		// Ippatsu is only considered while no other declaration has broken in. With no own
		// discards yet, it holds unless any of the four seats has a meld or a nonzero stolen
		// count. Otherwise it holds only when the riichi tile is the latest discard. A riichi at
		// discard position 5 with 6 discards gives 5 + 1 == 6. With no riichi, -1 + 1 never equals
		// a nonzero count.
		if (m_no_other_declare)
		{
			if (m_listDiscardTile.Count == 0)
			{
				desc.ippatsu = true;

				for (sbyte loop = 0; loop < 4; loop++)
				{
					CPlayer play = m_scpGame.get_player(loop);

					if (play.get_meld_cont().Count != 0 ||
						play.get_stolen_count() != 0)
					{
						// 1: ippatsu
						desc.ippatsu = false;
						break;
					}
				}
			}
			else if (m_riichi_index + 1 == m_listDiscardTile.Count)
			{
				// 2: ippatsu
				desc.ippatsu = true;
			}
		}

		// The check must run before the rebuild below, which reads the fresh tile and declare info
		// from m_yaku.
		m_yaku.check(desc);
		m_reservation.clear_matched_cont();

		// Matched calls are rebuilt only for draw, kan-draw and discard checks; other check kinds
		// leave the matched list cleared.
		switch(check)
		{
		case CYaku.MJ_YAKU_CHECK.MJY_CHECK_DRAWED:
		case CYaku.MJ_YAKU_CHECK.MJY_CHECK_KAN_DRAWED:
		case CYaku.MJ_YAKU_CHECK.MJY_CHECK_DISCARDED:
			m_reservation.build_matched_cont(m_yaku.get_info_tile().draw_tile, m_yaku.get_info_declare().chi_cont, m_yaku.get_info_declare().pon_cont, m_yaku.get_info_declare().kan_cont);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Packs the visible tiles, the sorted hand types and up to four melds into fixed arrays and
	/// passes them to m_reservation. Returns early when no game is linked.
	/// </summary>
	public void update_reservation()
	{
		CGame game = m_scpGame;

		if(null == game)
		{
			return;
		}

		// Fixed capacities of 136 opened tiles, 14 hand tiles and 4 melds; larger counts would run
		// past these arrays.
		GlobalDefines.MJ_TILE_TYPE[]		tile_opened_cont = new GlobalDefines.MJ_TILE_TYPE[136];
		GlobalDefines.MJ_TILE_TYPE[]		tile_hand_cont = new GlobalDefines.MJ_TILE_TYPE[14];
		GlobalDefines.mj_melds_type_s[]		tile_meld_cont = new GlobalDefines.mj_melds_type_s[4];

		// All four meld slots are zeroed first, so slots beyond the real meld count reach the
		// reservation as empty melds.
		for (int loop = 0; loop < 4; loop++)
		{
			tile_meld_cont[loop] = new GlobalDefines.mj_melds_type_s(0);
			tile_meld_cont[loop].meld_type = 0;
			tile_meld_cont[loop].tile_count = 0;
			
			for (int loop1 = 0; loop1 < 4; loop1++)
				tile_meld_cont[loop].tiles[loop1] = 0;
		}

		List<short> opened_tile_cont = game.get_opened_tile_cont();

		for (int loop = 0; loop < opened_tile_cont.Count; loop++)
        {
            tile_opened_cont[loop] = game.get_tile_type(opened_tile_cont[loop]);
        }

		for (int loop = 0; loop < m_listHandTile.Count; loop++)
        {
            tile_hand_cont[loop] = game.get_tile_type((short)m_listHandTile[loop]);
		}

		// Only the first Count entries are sorted; the unused tail stays at its default value.
		CYakuUtilities.tile_sort(tile_hand_cont, m_listHandTile.Count);

		for (int loop = 0; loop < m_listMeld.Count; loop++)
        {
            GlobalDefines.mj_tile_meld_s meld = (GlobalDefines.mj_tile_meld_s)m_listMeld[loop];
			tile_meld_cont[loop].meld_type = (sbyte)meld.meld;
			tile_meld_cont[loop].tile_count = meld.tile_cont.Count;

			for (int loop1 = 0; loop1 < meld.tile_cont.Count; loop1++)
				tile_meld_cont[loop].tiles[loop1] = (sbyte)game.get_tile_type(meld.tile_cont[loop1]);
        }

		m_reservation.update_reservation_cont(tile_opened_cont,
		                                      opened_tile_cont.Count,
		                                      tile_hand_cont,
		                                      m_listHandTile.Count,
		                                      tile_meld_cont);
	}

	/// <summary>
	/// Shows every hand tile face up at the current kan shift, flagging the first and last hand
	/// entries for faceup. Index 0 is read directly, so an empty hand throws.
	/// </summary>
	public bool open()
	{
		short first_tile = (short)m_listHandTile[0];
		short last_tile = (short)m_listHandTile[m_listHandTile.Count-1];

		foreach (short tile_index in m_listHandTile)
		{
			CTile tile = m_scpGame.GetTile(tile_index);

			if(null != tile)
			{
				tile.Show(true);
				tile.set_shift(m_kan_shift);
				tile.faceup((tile_index == first_tile), (tile_index == last_tile),
				            0.0f, false, false, false, false);
			}
		}
		return true;
	}

	/// <summary>
	/// Shows each hand tile face down at the current kan shift; always returns true.
	/// </summary>
	public bool close()
	{
		foreach (short tile_index in m_listHandTile)
		{
			CTile tile = m_scpGame.GetTile(tile_index);

			if(null != tile)
			{
				tile.Show(true);
				tile.set_shift(m_kan_shift);
				tile.facedown();
			}
		}

		return true;
	}
	
	/// <summary>
	/// Removes only the first entry equal to tile_index; an index not in the hand leaves the list
	/// unchanged.
	/// </summary>
	public void RemoveTile(short tile_index)
	{
		for (int loop = 0; loop < m_listHandTile.Count; loop++)
		{
			if((short)m_listHandTile[loop] == tile_index)
			{
				m_listHandTile.RemoveAt(loop);
				break;
			}
		}
	}

	/// <summary>
	/// Shows each meld tile and scales it to 0.85. Each tile then places itself from the meld type,
	/// owner seat, meld slot, source position and its position inside the meld.
	/// </summary>
	private void meldTile(GlobalDefines.mj_tile_meld_s meld, sbyte player_index, int order)
	{
		for(int i=0;i<meld.tile_cont.Count;i++)
		{
			CTile tile = m_scpGame.GetTile(meld.tile_cont[i]);
			tile.Show(true);
			tile.gameObject.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
			tile.melded(meld.meld, player_index, order, meld._from, (short)i);
		}
	}

	/// <summary>
	/// Moves four hand tiles into a new concealed kan in the next meld slot. Outside a reset
	/// rebuild, the hand must hold at least four tiles. The hand row shifts a further 1.0, is laid
	/// out again, and naku re-evaluates the meld-based flag.
	/// </summary>
	public bool kan_closed(GlobalDefines.mj_tile_type_s[] tiles, bool reset)
	{
		if(false == reset && m_listHandTile.Count < 4)
			return false;

		// remove tiles
		GlobalDefines.mj_tile_meld_s meld = new GlobalDefines.mj_tile_meld_s();
		meld.meld	= GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_CLOSED;
		meld._from	= GlobalDefines.MJ_POSITION.MJP_MINE;

		for(int i = 0; i < 4; i++)
		{
			RemoveTile(tiles[i].index);
			meld.tile_cont.Add(tiles[i].index);
		}
		
		if(!reset && m_player_index == m_scpGame.GetMyIndex())
			m_scpUITileSet.OnRemoveTile();

		// add meld
		meldTile(meld, m_player_index, m_listMeld.Count);
		m_listMeld.Add(meld);

		m_kan_shift += 1.0f;
		sort_hand_tiles(-1, -1);
		m_kan_count++;
		naku();

		return true;
	}

	/// <summary>
	/// Adds the tile to the first set whose first tile has the same attribute, turning that meld
	/// into a late kan and redrawing it at its own slot i. Unlike the other kan methods,
	/// m_kan_shift is not changed.
	/// </summary>
	public bool kan_late(short tile_index, bool reset)
	{
		CTile tile_added = m_scpGame.GetTile(tile_index);
		ushort attr = GlobalDefines.MJGetTileAttr(tile_added.TileType);
		
		// remove drawed tile
		RemoveTile(tile_index);

		// find and update meld
		for(int i=0;i<m_listMeld.Count;i++)
		{
			GlobalDefines.mj_tile_meld_s meld = (GlobalDefines.mj_tile_meld_s)m_listMeld[i];
			CTile tile = m_scpGame.GetTile(meld.tile_cont[0]);

			// Unity's bool conversion on tile skips melds whose first tile object is missing or
			// destroyed.
			if (tile && GlobalDefines.MJ_IS_SETS(meld.meld) &&
				GlobalDefines.MJGetTileAttr(tile.TileType) == attr)
			{
				meld.meld = GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_LATE;
				meld.tile_cont.Add(tile_index);
				meldTile(meld, m_player_index, i);
				break;
			}
		}
		
		sort_hand_tiles(-1, -1);
		m_kan_count++;
		if(!reset && m_player_index == m_scpGame.GetMyIndex())
			m_scpUITileSet.OnRemoveTile();
		naku();
		return true;
	}

	/// <summary>
	/// Removes the two hand tiles and lays out an open chi from the left seat, with the called tile
	/// last. Outside a reset, the hand must hold at least three tiles; the local UI selection is
	/// cleared, m_yaku receives the meld through update_discardable_cont, and on_chi runs. naku is
	/// not called here.
	/// </summary>
	public bool chi(short tile_index, GlobalDefines.mj_tile_type_s[] tiles, bool reset)
	{
		if(false == reset && m_listHandTile.Count < 3)
			return false;

		GlobalDefines.mj_tile_meld_s meld		= new GlobalDefines.mj_tile_meld_s();
		RemoveTile(tiles[0].index);
		RemoveTile(tiles[1].index);

		meld.meld = GlobalDefines.MJ_MELD_TYPE.MJMT_CHI_OPEN;
		meld._from = GlobalDefines.MJ_POSITION.MJP_LEFT;
		meld.tile_cont.Add(tiles[0].index);
		meld.tile_cont.Add(tiles[1].index);
		meld.tile_cont.Add(tile_index);
		meldTile(meld, m_player_index, m_listMeld.Count);

		// Type-only copy of the meld for m_yaku; the fourth slot is 0 because a chi has three
		// tiles.
		GlobalDefines.mj_melds_type_s meld_type = new GlobalDefines.mj_melds_type_s(0);
		meld_type.meld_type = (sbyte)GlobalDefines.MJ_MELD_TYPE.MJMT_CHI_OPEN;
		meld_type.tile_count = 3;
		meld_type.tiles[0] = (sbyte)m_scpGame.get_tile_type(tiles[0].index);
		meld_type.tiles[1] = (sbyte)m_scpGame.get_tile_type(tiles[1].index);
		meld_type.tiles[2] = (sbyte)m_scpGame.get_tile_type(tile_index);
		meld_type.tiles[3] = 0;

		m_listMeld.Add(meld);
		sort_hand_tiles(-1, -1); 

		if(!reset)
		{
			if(m_player_index == m_scpGame.GetMyIndex())
				m_scpUITileSet.ActiveTileClear(true);

			m_yaku.update_discardable_cont(meld_type);
			on_chi();
		}
        return true;
	}

	/// <summary>
	/// Works like chi, except the called tile's place inside the meld depends on the seat it came
	/// from, found by treating both seat indices as winds.
	/// </summary>
	public bool pon(sbyte player_index, short tile_index, GlobalDefines.mj_tile_type_s[] tiles, bool reset)
	{
		if(false == reset && m_listHandTile.Count < 3)
			return false;

		GlobalDefines.mj_tile_meld_s meld		= new GlobalDefines.mj_tile_meld_s();
		RemoveTile(tiles[0].index);
		RemoveTile(tiles[1].index);

		meld.meld = GlobalDefines.MJ_MELD_TYPE.MJMT_PON_OPEN;
		meld._from = GlobalDefines.GetPlayerPositionFromWind((GlobalDefines.MJ_WIND)m_player_index, (GlobalDefines.MJ_WIND)player_index);

		// From the right the called tile goes first, from across in the middle, and from the left
		// last. The self position is logged as an error and adds no tiles.
		switch (meld._from)
		{
		case GlobalDefines.MJ_POSITION.MJP_MINE:
			CUtil.LogError("player_index: " + player_index + " tile_index:" + tile_index + " tiles:" + tiles);
            break;
		case GlobalDefines.MJ_POSITION.MJP_RIGHT:
			meld.tile_cont.Add(tile_index);
			meld.tile_cont.Add(tiles[0].index);
			meld.tile_cont.Add(tiles[1].index);
			break;
		case GlobalDefines.MJ_POSITION.MJP_ACROSS:
			meld.tile_cont.Add(tiles[0].index);
			meld.tile_cont.Add(tile_index);
            meld.tile_cont.Add(tiles[1].index);
			break;
		case GlobalDefines.MJ_POSITION.MJP_LEFT:
			meld.tile_cont.Add(tiles[0].index);
			meld.tile_cont.Add(tiles[1].index);
            meld.tile_cont.Add(tile_index);
			break;
		}
		meldTile(meld, m_player_index, m_listMeld.Count);

		GlobalDefines.mj_melds_type_s meld_type = new GlobalDefines.mj_melds_type_s(0);
		meld_type.meld_type = (sbyte)GlobalDefines.MJ_MELD_TYPE.MJMT_PON_OPEN;
		meld_type.tile_count = 3;
		meld_type.tiles[0] = (sbyte)m_scpGame.get_tile_type(tile_index);
		meld_type.tiles[1] = (sbyte)m_scpGame.get_tile_type(tiles[0].index);
		meld_type.tiles[2] = (sbyte)m_scpGame.get_tile_type(tiles[1].index);
		meld_type.tiles[3] = 0;

		m_listMeld.Add(meld);
		sort_hand_tiles(-1, -1);

		if(!reset)
		{
			m_yaku.update_discardable_cont(meld_type);
			if(m_player_index == m_scpGame.GetMyIndex())
			    m_scpUITileSet.ActiveTileClear(true);

			on_pon();
		}
		
		// naku runs even on reset rebuilds, unlike the discardable update and on_pon.
		naku();

		return true;
	}

	/// <summary>
	/// Open kan from another seat's discard: three hand tiles plus the called tile, ordered by
	/// source seat as in pon, with the hand shifted a further 1.5.
	/// </summary>
	public bool kan(sbyte player_index, short tile_index, GlobalDefines.mj_tile_type_s[] tiles, bool reset)
	{
		for (int loop = 0; loop < 3; loop++)
		{
			RemoveTile(tiles[loop].index);
		}

		GlobalDefines.mj_tile_meld_s meld = new GlobalDefines.mj_tile_meld_s();

		meld.meld		= GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_OPEN;
		meld._from		= GlobalDefines.GetPlayerPositionFromWind((GlobalDefines.MJ_WIND)m_player_index, (GlobalDefines.MJ_WIND)player_index);

		switch (meld._from)
		{
		case GlobalDefines.MJ_POSITION.MJP_MINE:
			CUtil.LogError("player_index: " + player_index + " tile_index:" + tile_index + " tiles:" + tiles);
            break;
		case GlobalDefines.MJ_POSITION.MJP_RIGHT:
			meld.tile_cont.Add(tile_index);
			meld.tile_cont.Add(tiles[0].index);
			meld.tile_cont.Add(tiles[1].index);
			meld.tile_cont.Add(tiles[2].index);
			break;
		case GlobalDefines.MJ_POSITION.MJP_ACROSS:
			meld.tile_cont.Add(tiles[0].index);
			meld.tile_cont.Add(tiles[1].index);
            meld.tile_cont.Add(tile_index);
			meld.tile_cont.Add(tiles[2].index);
			break;
		case GlobalDefines.MJ_POSITION.MJP_LEFT:
			meld.tile_cont.Add(tiles[0].index);
			meld.tile_cont.Add(tiles[1].index);
            meld.tile_cont.Add(tiles[2].index);
            meld.tile_cont.Add(tile_index);
			break;
		}
		meldTile(meld, m_player_index, m_listMeld.Count);

		m_listMeld.Add(meld);

		m_kan_shift += 1.5f;
		if(!reset && m_player_index == m_scpGame.GetMyIndex())
			m_scpUITileSet.ActiveTileClear(true);

		sort_hand_tiles(-1, -1);
		m_kan_count++;
		naku();
        return true;
	}
	
    /// <summary>
    /// Win on own draw. The last hand entry is taken as the winning tile and revealed with effects
    /// set by the result tier. The other tiles are flipped at 1.2, with first and last flags at
    /// positions 0 and Count-2. Returns false when the winning tile object is missing.
    /// </summary>
    public bool agari(int pan, int point, bool rinjankaihoo, CYaku.MJ_YAKU_TYPE yakuman_effect_yaku)
    {
		CGame game = m_scpGame;
		CTile agari_tile = game.GetTile((short)m_listHandTile[m_listHandTile.Count-1]);
		if(null == agari_tile)
			return false;

        // Both tiers come from the same pan and point result: mankan or above turns on the tile
        // effect, yakuman or above the gold effect.
        bool agari_tile_special_effect = (CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_MANKAN <= CYakuUtilities.calc_game_result_type(pan, point));
        bool gold_special_effect       = (CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_YAKUMAN <= CYakuUtilities.calc_game_result_type(pan, point));

        agari_tile.Show(true);
        agari_tile.set_shift(m_kan_shift);
        agari_tile.faceup(false, false, 0.0f,
                          true, agari_tile_special_effect, gold_special_effect,
                          rinjankaihoo);

		int first_tile = 0;
		int last_tile = m_listHandTile.Count - 2;
        for (int loop = 0; loop < m_listHandTile.Count - 1; loop++)
        {
			agari_tile = game.GetTile((short)m_listHandTile[loop]);
			if(null != agari_tile)
			{
				agari_tile.set_shift(m_kan_shift);
				agari_tile.faceup((loop == first_tile),
				                  (loop == last_tile),
									1.2f, false,
				                  agari_tile_special_effect, gold_special_effect,
				                  rinjankaihoo);
			}
        }

		on_agari(pan, point, rinjankaihoo, yakuman_effect_yaku);		
 		return true;
 	}
	
	/// <summary>
	/// m_riichi and the riichi index are set before the tile is looked up. The index is the discard
	/// count before the add, which is the riichi tile's position in the discard list: with 4
	/// earlier discards it is 4.
	/// </summary>
	public bool riichi(short tile_index, CYaku.MJ_YAKU_RIICHI riichi, sbyte style = 0)
	{
		m_riichi		= true;
		m_riichi_index	= (short)m_listDiscardTile.Count;

		int i = 0;
		for (; i < m_listHandTile.Count; i++)
		{
			if ((short)m_listHandTile[i] == tile_index)
			{
				break;
			}
		}

		// A tile not in the hand is logged and reported as false.
		if (i == m_listHandTile.Count)
		{
			CUtil.LogError("can't find tile_index:" + tile_index);
			return false;
		}

		m_listHandTile.RemoveAt(i);
		CTile tile = m_scpGame.GetTile(tile_index);
		
		if(null == tile)
		{
			return false;
		}

		m_listDiscardTile.Add(tile_index);
		if(m_player_index == m_scpGame.GetMyIndex())
			m_scpUITileSet.OnRemoveTile();
		tile.Show(true);
		tile.riichied(m_player_index, m_riichi_index, riichi, style);
		m_yaku.set_riichi(riichi);

		// In replay mode every discard except the newest loses its tsumo-giri mark, the same step
		// on_discard performs.
		if(m_scpGame.IsReplayMode())
		{
			int count = m_listDiscardTile.Count;
			if(count > 1)
			{
				for(int j=count-2; j>=0; j--)
				{
					tile = m_scpGame.GetTile((short)m_listDiscardTile[j]);
					if(tile != null)
						tile.set_tsumo_giri_check(false);
				}
			}
		}
		
		return true;
	}

	/// <summary>
	/// Moves the right hand to this seat's riichi bar position and creates a point bar there,
	/// rotated -90 degrees per seat (seat 2 gives -180). The animations are skipped while the game
	/// is resetting, but the bar is still created and placed under the table's riichi bar root.
	/// </summary>
	public void DoRiichied()
	{
		Vector3 riichiPos = m_scpGame.m_riichiBarPosition[m_player_index];
		m_goHandR.transform.position = riichiPos;

		GameObject obj = CResourceManager.Instance.Load("Object/prefabs/PointBarPrefab", "prefab") as GameObject;
		GameObject instance = Instantiate(obj, riichiPos, Quaternion.AngleAxis(-90 * m_player_index, Vector3.up)) as GameObject;

		if (false == m_scpGame.get_resetting())
		{
			SetAnimation(CPlayer.eHandAnimType.eHAT_RIGHT, "riichi03");

			Animation anim = instance.GetComponentInChildren(typeof(Animation)) as Animation;
			foreach (AnimationState state in anim)
			{
				// Every clip on the bar plays at 1.6 times speed.
				state.speed = 1.6f;
			}

			// Rewinding first makes a "riichi" clip that is still playing restart from its
			// beginning.
			if (anim.IsPlaying("riichi"))
				anim.Rewind("riichi");

			anim.Play("riichi");
		}

		instance.transform.parent = m_scpGame.m_scpTable.m_goRiichiBarRoot.transform;
	}

	/// <summary>
	/// The right hand is positioned at pos before the clip starts.
	/// </summary>
	public void DoMelded(Vector3 pos, string anim)
	{
		m_goHandR.transform.position = pos;
		SetAnimation(CPlayer.eHandAnimType.eHAT_RIGHT, anim);
	}

	/// <summary>
	/// Win on another seat's discard: reveals the hand face up, with the gold effect at mankan tier
	/// or above, then on_ron may start the cut-in camera. Index 0 is read directly, so an empty
	/// hand throws.
	/// </summary>
	public bool ron(int pan, int point, short roned_tile, CYaku.MJ_YAKU_TYPE yakuman_effect_yaku)
	{
		bool gold_special_effect = (CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_MANKAN <= CYakuUtilities.calc_game_result_type(pan, point));
		short first_tile = (short)m_listHandTile[0];
		short last_tile = (short)m_listHandTile[m_listHandTile.Count - 1];

		foreach (short tile_index in m_listHandTile)
		{
			CTile tile = m_scpGame.GetTile(tile_index);

			if(null != tile)
			{
				tile.Show(true);
				tile.set_shift(m_kan_shift);
				tile.faceup((tile_index == first_tile), (tile_index == last_tile),
				            0.0f, false, gold_special_effect, false, false);
			}
		}

		on_ron(pan, point, roned_tile, yakuman_effect_yaku);

		return true;
	}

	/// <summary>
	/// Picks the tenpai entry whose discard tile shares the riichi tile's attribute and stores a
	/// clone in m_yaku. Only the first attribute match is examined. If its tile is MJT_ERROR, the
	/// search stops, the miss is logged and false is returned.
	/// </summary>
	public bool set_riichi_tenpai(GlobalDefines.MJ_TILE_TYPE riichi_tile_type)
	{
		List<CYaku.player_tenpai_s> tenpai_cont = m_yaku.get_info_declare().tenpai_cont;

		foreach (CYaku.player_tenpai_s tenpai in tenpai_cont)
		{
			if (GlobalDefines.MJGetTileAttr(tenpai.tile) == GlobalDefines.MJGetTileAttr(riichi_tile_type))
			{
				if (GlobalDefines.MJ_TILE_TYPE.MJT_ERROR != tenpai.tile)
				{
					m_yaku.set_riichi_tenpai(tenpai.Clone());

					return true;
				}
				break;
			}
		}

		CUtil.LogError("can't find tenpai tile:" + riichi_tile_type);
		return false;
	}

	/// <summary>
	/// Shows the cut-in camera only at mankan tier or above, tagged as ron; on_agari mirrors this
	/// for tsumo.
	/// </summary>
	public void on_ron(int pan, int point, short roned_tile, CYaku.MJ_YAKU_TYPE yakuman_effect_yaku)
	{
		CYaku.MJ_YAKU_GAME_RESULT_TYPE grtype = CYakuUtilities.calc_game_result_type(pan, point);
		bool showCutInCamera = (CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_MANKAN <= grtype);

		if (showCutInCamera)
		{
			m_scpGame.ShowCutInCamera(this.get_player_index(), grtype, yakuman_effect_yaku, GlobalDefines.eCutInAgariType.eCIA_RON);
		}
	}

	public void on_agari(int pan, int point, bool rinjankaihoo, CYaku.MJ_YAKU_TYPE yakuman_effect_yaku)
	{
		CYaku.MJ_YAKU_GAME_RESULT_TYPE grtype = CYakuUtilities.calc_game_result_type(pan, point);
		bool showCutInCamera = (CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_MANKAN <= grtype);

		if (showCutInCamera)
		{
			m_scpGame.ShowCutInCamera(this.get_player_index(), grtype, yakuman_effect_yaku, GlobalDefines.eCutInAgariType.eCIA_TSUMO);
		}
	}

	/// <summary>
	/// In replay mode, clears the tsumo-giri mark on every discard but the newest, so only the
	/// latest discard keeps it.
	/// </summary>
	public void on_discard()
	{
		if(m_scpGame.IsReplayMode())
		{
			int count = m_listDiscardTile.Count;
			if(count > 1)
			{
				for(int i=count-2; i>=0; i--)
				{
					CTile tile = m_scpGame.GetTile((short)m_listDiscardTile[i]);
					if(tile != null)
						tile.set_tsumo_giri_check(false);
				}
			}
		}
	}

	/// <summary>
	/// Clears the remembered draw index; in replay mode, also clears the tsumo-giri mark on every
	/// tile of every meld. on_chi is identical.
	/// </summary>
	private void on_pon()
	{
		set_latest_drawed_tile_index(-1);
		if(m_scpGame.IsReplayMode())
		{
			foreach (GlobalDefines.mj_tile_meld_s meld in m_listMeld)
			{
				foreach (short tile_index in meld.tile_cont)
				{
					CTile tile = m_scpGame.GetTile(tile_index);
					if(tile != null)
						tile.set_tsumo_giri_check(false);
				}
			}
		}
	}

	private void on_chi()
	{
		set_latest_drawed_tile_index(-1);
		if(m_scpGame.IsReplayMode())
		{
			foreach (GlobalDefines.mj_tile_meld_s meld in m_listMeld)
			{
				foreach (short tile_index in meld.tile_cont)
				{
					CTile tile = m_scpGame.GetTile(tile_index);
					if(tile != null)
						tile.set_tsumo_giri_check(false);
				}
			}
		}
	}

	/// <summary>
	/// Handles animation events from the right hand, keyed by stringParameter. "animEnd" hides the
	/// hand, "push" asks the Table object to roll dice, and the sfx keys play sounds.
	/// </summary>
	private void OnAnimationEventR(AnimationEvent animEvent)
	{
		if (animEvent.stringParameter == "animEnd")
		{
			m_goHandR.SetActiveRecursively(false);
		}
		else if (animEvent.stringParameter == "push")
		{
			GameObject goDiceRoot = GameObject.Find("Table");
			goDiceRoot.SendMessage("OnRollDice", null);
		}
		else if (animEvent.stringParameter == "sfx_dora_drop")
		{
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_DORAOPEN02);
		}
		else if (animEvent.stringParameter == "sfx_dora_open")
		{
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_DORAOPEN01);
		}
		else if (animEvent.stringParameter == "animEnd_dora01")
		{
			// Second half of a put-down-then-dora sequence: the seat owning the dora tile's wall
			// plays dora03 at the dora tile. m_dora_type is then cleared.
			if ( CTile.eDoraOpenType.DOT_PUTDOWN_DORA == m_dora_type )
			{
				CTile TileDora = m_scpGame.GetTile(m_scpGame.GetDoraTileIndex());
				if (TileDora != null)
				{
					CPlayer player = m_scpGame.get_player(TileDora.get_wall_player_index());
					
					CUtil.Log("me : " + this.gameObject.name + ", dora owner : " + player.gameObject.name);
	
					if (player != null)
					{
						TileDora.SetAnimation("dora03");
						player.SetAnimation(eHandAnimType.eHAT_RIGHT, "dora03");
						player.GetHandRight().transform.position = TileDora.transform.position;
						m_dora_type = CTile.eDoraOpenType.DOT_UNKNOWN;
					}
				}
			}
		}
		else if (animEvent.stringParameter == "animEnd_dora03")
		{
			// Mirror chain for dora-then-put-down: after dora03 ends, the wall owner of the
			// put-down tile plays dora01 at that tile.
			if ( CTile.eDoraOpenType.DOT_DORA_PUTDOWN == m_dora_type )
			{
				CTile TilePutDown = m_scpGame.GetTile(m_scpGame.GetPutDownTileIndex());
				if (TilePutDown != null)
				{
					CPlayer player = m_scpGame.get_player(TilePutDown.get_wall_player_index());
					
					if (player != null)
					{
						TilePutDown.SetAnimation("dora01");
						player.SetAnimation(eHandAnimType.eHAT_RIGHT, "dora01");
						player.GetHandRight().transform.position = TilePutDown.transform.position;
						m_dora_type = CTile.eDoraOpenType.DOT_UNKNOWN;
					}
				}
			}
		}
		else if (animEvent.stringParameter == "sfx_riichibar")
		{
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_STICK);
		}
	}
	
	/// <summary>
	/// The left hand only reacts to "animEnd", by hiding itself.
	/// </summary>
	private void OnAnimationEventL(AnimationEvent animEvent)
	{
		if (animEvent.stringParameter == "animEnd")
		{
			m_goHandL.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// True while either hand is animating; SortHandAnimation waits until this is false.
	/// </summary>
	public bool IsPlayAnim()
	{
		if (m_AnimTargetRight.isPlaying || m_AnimTargetLeft.isPlaying)
			return true;

		return false;
	}

	/// <summary>
	/// During riichi, tenpai means the stored riichi wait has a real tile. Otherwise any tenpai
	/// entry counts.
	/// </summary>
	public bool IsTenpai()
	{
		if(CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE != m_yaku.get_info_anal().riichi)
		{
			if(GlobalDefines.MJ_TILE_TYPE.MJT_ERROR != m_yaku.get_riichi_tenpai().tile)
				return true;

			return false;
		}

		if(m_yaku.get_info_declare().tenpai_cont.Count > 0)
			return true;

		return false;
	}

	/// <summary>
	/// Tests whether at least one wait has type MJY_WAITING_NONE. In riichi the stored riichi wait
	/// is checked directly. Otherwise the hand is converted to types, an extra drawn tile is
	/// dropped (Count % 3 == 2, as with 14 or 11 tiles), the waits are recomputed with a new yaku
	/// logic object, and the tenpai entry with the same wait list is examined.
	/// </summary>
	public bool is_agariable_tenpai()
	{
		if(CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE != m_yaku.get_info_anal().riichi)
		{
			CYaku.player_tenpai_s riichi_tenpai = m_yaku.get_riichi_tenpai();
			
			for(int i=0;i<riichi_tenpai.waiting_tile_count;i++)
			{
				if(riichi_tenpai.waiting_type[i] == (int)CYaku.MJ_YAKU_WAITING_TILE_TYPE.MJY_WAITING_NONE)
					return true;
			}
			return false;
		}

		List<CYaku.player_tenpai_s> tenpai_cont = m_yaku.get_info_declare().tenpai_cont;
		if(tenpai_cont.Count == 0)
			return false;

		if(null == m_scpGame)
			return false;

		List<GlobalDefines.MJ_TILE_TYPE> hand_tiles = new List<GlobalDefines.MJ_TILE_TYPE>();

		hand_tiles.Capacity = m_listHandTile.Count;

		foreach (short tile_index in m_listHandTile)
		{
			hand_tiles.Add(m_scpGame.get_tile_type(tile_index));
		}

		if(m_listHandTile.Count % 3 == 2)
		{
			hand_tiles.RemoveAt(hand_tiles.Count - 1);
		}

		hand_tiles.Sort();

		// compare with all tile
		CYaku.mj_yaku_jp_c logic = new CYaku.mj_yaku_jp_c();
		List<GlobalDefines.MJ_TILE_TYPE> waiting_cont = new List<GlobalDefines.MJ_TILE_TYPE>();
		CUtil.CMJTileKindCounter counter = new CUtil.CMJTileKindCounter();

		counter.KindCount(hand_tiles);

		logic.check_tenpai(hand_tiles, waiting_cont, counter.kindFlag);

		foreach (CYaku.player_tenpai_s tenpai in tenpai_cont)
		{
			// Entries with a different wait count cannot match, so CUtil.IsEqual only compares
			// lists of equal length.
			if(tenpai.waiting_tile_count != waiting_cont.Count)
				continue;

			if(CUtil.IsEqual(waiting_cont, tenpai.waiting_tiles))
			{
				for(int i=0;i<tenpai.waiting_tile_count;i++)
				{
					if(tenpai.waiting_type[i] == (int)CYaku.MJ_YAKU_WAITING_TILE_TYPE.MJY_WAITING_NONE)
						return true;
				}
			}
		}

		return false;
	}

	// Draws without delay: the reset and normal draws
	public bool Draw(short tileIndex, CTile.TILE_DRAW_STYLE style, bool hand = false)
	{
		// Forwards with zero delay.
		return Draw(tileIndex, style, 0f, hand);
	}

	/// <summary>
	/// Tells the tile where to go, then appends tileIndex to the hand. The row passed is the count
	/// before the add, so a 13-tile hand places the draw at row 13. A missing tile object returns
	/// false with nothing changed.
	/// </summary>
	public bool Draw(short tileIndex, CTile.TILE_DRAW_STYLE style, float delay, bool hand)
	{
		CTile tileDraw = m_scpGame.GetTile(tileIndex);
		if(null == tileDraw) {
			return false;
		}
		
		m_draw_tile = tileIndex;
		tileDraw.set_shift(m_kan_shift);
	
		bool our_hand = false;
		// The local seat outside observer and replay modes counts as our hand. That tile gets
		// Show(false) below, and hand animations only play for other seats.
		if(m_player_index == m_scpGame.GetMyIndex() && false == m_scpGame.IsObserverMode() && false == m_scpGame.IsReplayMode())
			our_hand = true;

		tileDraw.Drawed(style, m_player_index, (short)m_listHandTile.Count, delay, 
		                 hand && (false == our_hand));

		tileDraw.Show(!our_hand);
		
		// For other seats, a deal draw also plays the right hand's deal clip at the tile: deal01
		// for four-tile deals, deal02 for single-tile deals.
		if (hand && false == our_hand)
		{
			if (style == CTile.TILE_DRAW_STYLE.TDS_DEAL_DRAW_4_TILE)
			{
				SetAnimation(CPlayer.eHandAnimType.eHAT_RIGHT, "deal01");
				m_goHandR.transform.position = tileDraw.transform.position;
			}
			else if (style == CTile.TILE_DRAW_STYLE.TDS_DEAL_DRAW_1_TILE)
			{
				SetAnimation(CPlayer.eHandAnimType.eHAT_RIGHT, "deal02");
				m_goHandR.transform.position = tileDraw.transform.position;
			}
		}

		m_listHandTile.Add(tileIndex);
		return true;
	}

	/// <summary>
	/// Moves the tile from the hand to the end of the discards and lays it out at that discard row.
	/// An empty hand, a tile not in the hand or a missing tile object returns false with nothing
	/// changed.
	/// </summary>
	public bool discard(short tile_index, sbyte discard_style, bool discard_style_type, bool arrange_style_type = false)
	{
		if(m_listHandTile.Count == 0)
			return false;

		int i=0;
		for (; i<m_listHandTile.Count; i++)
		{
			if((short)m_listHandTile[i] == tile_index)
			{
				break;
			}
		}

		if(i == m_listHandTile.Count)
		{
			CUtil.LogError("can't find discard tile, index:" + tile_index);
			return false;
		}

		CTile tile = m_scpGame.GetTile(tile_index);
		if(null == tile) {
			return false;
		}

		m_listHandTile.RemoveAt(i);
		m_listDiscardTile.Add(tile_index);
		if(m_player_index == m_scpGame.GetMyIndex())
			m_scpUITileSet.OnRemoveTile();
		tile.Show(true);

		// A dora tile discarded with any style other than riichi is shown with MJRDS_RON instead
		// of the requested style.
		if (m_scpGame.is_dora(tile_index, 0) && discard_style != (sbyte)GlobalDefines.MJ_REALITY_DISCARD_STYLE.MJRDS_RIICHI)
			discard_style = (sbyte)GlobalDefines.MJ_REALITY_DISCARD_STYLE.MJRDS_RON;

		tile.discarded(discard_style, m_player_index, (short)(m_listDiscardTile.Count-1), discard_style_type, arrange_style_type);
		on_discard();
		return true;
	}

	public void AddHandTileToUI(short startIndex, short endIndex, bool bDraw)
	{
		m_scpHud.GetUiTileSet().AddTile(this, startIndex, endIndex, bDraw, true);
	}

	/// <summary>
	/// Reorders tile_cont in place by the configured tile order. For the local seat outside replay,
	/// and unless forced, manual sorting turns this off. In the drawn state with an extra tile, the
	/// last tile is removed, the rest sorted, and m_draw_tile appended. Otherwise the first Count -
	/// sort_offset entries are sorted: 14 tiles with offset 1 sort 13 and leave the last where it
	/// is.
	/// </summary>
	public void sort_tiles_by_the_sort_order(ArrayList tile_cont, bool forced_sort = false, int sort_offset = 0)
	{
		if(false == m_scpGame.IsReplayMode() && m_scpGame.GetMyIndex() == m_player_index && !forced_sort)
		{
			if (m_scpGame.get_manual_sort() == true)
				return;

			bool draw_special = (m_scpGame.get_state() == GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DRAWED && tile_cont.Count % 3 == 2);

			if (draw_special)
			{
				tile_cont.RemoveAt(tile_cont.Count - 1);
			}
	
			CUtil.InsertionSort(tile_cont, new CUtil.TileTypeComparer(m_scpGame, m_scpGlobal.m_scpSetting.m_tileSortOrder));
	
			if (draw_special)
			{
				tile_cont.Add(m_draw_tile);
			}
		}
		else
		{
			CUtil.InsertionSort(tile_cont, 0, tile_cont.Count - sort_offset,
			                    new CUtil.TileTypeComparer(m_scpGame, m_scpGlobal.m_scpSetting.m_tileSortOrder));
		}
	}

	/// <summary>
	/// Sorts and lays out this seat's hand. Offsets are clamped to -1..Count, so 20 on a 13-tile
	/// hand becomes 13. The local seat, or any seat in replay, sorts its list and places every tile
	/// by row. Other seats get either a full layout or an animated shift based on where the draw
	/// and discard happened.
	/// </summary>
	public void sort_hand_tiles(int drawed_offset = -1, int discard_offset = -1)
	{
		if(m_listHandTile.Count == 0)
			return;

		if (drawed_offset < -1)
			drawed_offset = -1;
		else if (drawed_offset > m_listHandTile.Count)
			drawed_offset = m_listHandTile.Count;

		if (discard_offset < -1)
			discard_offset = -1;
		else if (discard_offset > m_listHandTile.Count)
			discard_offset = m_listHandTile.Count;

		// sort
		bool isMyself = false;
		if( !m_scpGame.IsReplayMode() )
			isMyself = (m_player_index == m_scpGame.GetMyIndex()) ? true : false;
		else
			isMyself = true;

		if (isMyself)
		{
			if (m_scpGame.get_manual_sort() == false && 
			m_scpGame.get_state() != GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_TSUMO && 
			m_scpGame.get_state() != GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_RYUUKYOKU 
			)
			{
				if (m_scpGame.IsReplayMode() && m_scpGame.get_state() == GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DRAW)
				{
					sort_tiles_by_the_sort_order(m_listHandTile, false, 1);
				}
				else
				{
					sort_tiles_by_the_sort_order(m_listHandTile, false, 0);
				}
			}
			
			// start_index == Count means no tile is set apart. With an extra tile (Count % 3 == 2)
			// in the listed states it becomes Count - 1, and that last tile then moves to row
			// Count, leaving a gap. A 14-tile hand puts its last tile at row 14 instead of 13.
			short start_index = (short)m_listHandTile.Count;
			if (m_listHandTile.Count % 3 == 2)
			{
				// With manual sorting the last tile is set apart in the draw, drawn and tsumo
				// states; without it, in the tsumo and discard states.
				if (m_scpGame.get_manual_sort() == true)
				{
					switch (m_scpGame.get_state())
					{
					case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DRAW:
					case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DRAWED:
					case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_TSUMO:
						start_index--;
						break;
					default:
						break;
					}
				}
				else
				{
					switch (m_scpGame.get_state())
					{
					case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_TSUMO:
					case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DISCARD:
						start_index--;
						break;
					default:
						break;
					}
				}
			}

			// Rows follow list order after the sort; the UI tile set is refreshed only for the
			// local seat, not for other seats shown in replay.
			short row_index = 0;
			foreach (short tile_index in m_listHandTile)
			{
				CTile tile = m_scpGame.GetTile(tile_index);
				tile.set_shift(m_kan_shift);
				tile.sorted(row_index++, CTile.HAND_TILE_SORT.HTS_NONE);
			}
	
			if (start_index != m_listHandTile.Count)
			{
				CTile tile = m_scpGame.GetTile((short)m_listHandTile[start_index]);
				tile.set_shift(m_kan_shift);
				tile.sorted((short)m_listHandTile.Count, CTile.HAND_TILE_SORT.HTS_NONE);
			}

			// ui tiles
			if(m_player_index == m_scpGame.GetMyIndex())
				m_scpUITileSet.UpdateTileSet();
		}
		else
		{
			// Full layout when no offsets are given or quick play is on. With an extra tile, the
			// last one is set apart in the tsumo and riichi states, or in the discard state when
			// some hand tile reports get_draw_last.
			if (drawed_offset == -1 && discard_offset == -1 || m_scpGame.get_quickplay() == true)
			{
				bool no_discard_tile = false;

				if (m_listHandTile.Count % 3 == 2)
				{
					switch (m_scpGame.get_state())
					{
					case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_TSUMO:
					case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_RIICHI:
                        no_discard_tile = true;
						break;
					case GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DISCARD:
						foreach (short tile_index in m_listHandTile)
						{
							CTile tile = m_scpGame.GetTile(tile_index);
							if (tile.get_draw_last() == true)
							{
								no_discard_tile = true;
								break;
							}
						}
						break;
					default:
						break;
					}
				}

				short row = 0;
				int end_index = m_listHandTile.Count;

				if (no_discard_tile)
				{
					end_index--;
				}

				for (int index = 0; index < end_index; index++)
				{
					CTile tile = m_scpGame.GetTile((short)m_listHandTile[index]);
					tile.set_shift(m_kan_shift);
					tile.sorted(row++, CTile.HAND_TILE_SORT.HTS_NONE);
				}

				if (no_discard_tile)
				{
					CTile tile = m_scpGame.GetTile((short)m_listHandTile[m_listHandTile.Count - 1]);
					tile.set_shift(m_kan_shift);
					tile.sorted((short)(m_listHandTile.Count), CTile.HAND_TILE_SORT.HTS_NONE);
				}
			}
			else
			{
				// discard offset == -1
				if(discard_offset == -1)
				{
					// do nothing
				}
				else
				{
					// drawed and discard
					if(drawed_offset == -1)
					{
						// Only a discard offset: every tile from the discard position onward
						// slides one step left, and the last tile is then given row Count with a
						// one-step-left move.
						ArrayList cont = m_listHandTile.GetRange(discard_offset,
						                                         m_listHandTile.Count-discard_offset);
						
						short row = (short)discard_offset;
						foreach (short tile_index in cont)
						{
							CTile tile = m_scpGame.GetTile(tile_index);
							tile.set_shift(m_kan_shift);
							tile.sorted(row++, CTile.HAND_TILE_SORT.HTS_LEFT_1_STEP_AFTER_LEFT_1_STEP);
						}

						CTile t = m_scpGame.GetTile((short)m_listHandTile[m_listHandTile.Count-1]);
						t.set_shift(m_kan_shift);
						t.sorted(row++, CTile.HAND_TILE_SORT.HTS_LEFT_1_STEP);
					}
					else if(drawed_offset > discard_offset)
					{
						// Draw lands right of the discard, so the tiles between them slide left.
						// If the draw was the last slot, the last tile moves two steps left to row
						// drawed_offset. Otherwise it is inserted there and the list is sorted to
						// match. Example: discard 3 and draw 7 give tiles 3..6 rows 3..6 and the
						// last tile row 7.
						ArrayList cont = m_listHandTile.GetRange(discard_offset,
						                                         drawed_offset-discard_offset);

						short row = (short)discard_offset;
						if(drawed_offset == m_listHandTile.Count-1)
						{
							foreach (short tile_index in cont)
							{
								CTile tile = m_scpGame.GetTile(tile_index);
								tile.set_shift(m_kan_shift);
								tile.sorted(row++, CTile.HAND_TILE_SORT.HTS_LEFT_2_STEP_AFTER_LEFT_1_STEP);
							}

							CTile t = m_scpGame.GetTile((short)m_listHandTile[m_listHandTile.Count-1]);
							t.set_shift(m_kan_shift);
							t.sorted((short)drawed_offset, CTile.HAND_TILE_SORT.HTS_LEFT_2_STEP);
						}
						else
						{
							foreach (short tile_index in cont)
							{
								CTile tile = m_scpGame.GetTile(tile_index);
								tile.set_shift(m_kan_shift);
								tile.sorted(row++, CTile.HAND_TILE_SORT.HTS_INSERT_AFTER_LEFT_1_STEP);
							}

							CTile t = m_scpGame.GetTile((short)m_listHandTile[m_listHandTile.Count-1]);
							t.set_shift(m_kan_shift);
							t.sorted((short)drawed_offset, CTile.HAND_TILE_SORT.HTS_INSERT_LEFT);
						
							sort_tiles_by_the_sort_order(m_listHandTile, false, 0);
						}
					}
					else if(drawed_offset < discard_offset)
					{
						// Draw lands left of the discard, so tiles from drawed_offset up to the
						// discard move one row right, and the last tile is inserted at
						// drawed_offset; the list is then sorted. Example: draw 2 and discard 5
						// move tiles 2..4 to rows 3..5.
						ArrayList cont = m_listHandTile.GetRange(drawed_offset,
						                                         discard_offset-drawed_offset);

						short row = (short)(drawed_offset+1);
						foreach (short tile_index in cont)
						{
							CTile tile = m_scpGame.GetTile(tile_index);
							tile.set_shift(m_kan_shift);
							tile.sorted(row++, CTile.HAND_TILE_SORT.HTS_INSERT_AFTER_RIGHT_1_STEP);
						}

						CTile t = m_scpGame.GetTile((short)m_listHandTile[m_listHandTile.Count-1]);
						t.set_shift(m_kan_shift);
						t.sorted((short)drawed_offset, CTile.HAND_TILE_SORT.HTS_INSERT_RIGHT);
					
						sort_tiles_by_the_sort_order(m_listHandTile, false, 0);
					}
					else if(drawed_offset == discard_offset)
					{
						// Same position: only the last tile moves, two steps left when it already
						// sits in the last slot, otherwise inserted; the list is then sorted.
						CTile t = m_scpGame.GetTile((short)m_listHandTile[m_listHandTile.Count-1]);
						if(drawed_offset == m_listHandTile.Count-1)
						{
							t.set_shift(m_kan_shift);
							t.sorted((short)drawed_offset, CTile.HAND_TILE_SORT.HTS_LEFT_2_STEP);
						}
						else
						{
							t.set_shift(m_kan_shift);
							t.sorted((short)drawed_offset, CTile.HAND_TILE_SORT.HTS_INSERT);
						}

						sort_tiles_by_the_sort_order(m_listHandTile, false, 0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Stores the sequence type for the animation-end chain, then starts the right hand's first
	/// clip. DOT_PUTDOWN_DORA plays dora01 at the put-down tile, the serial type plays dora04 at
	/// the dora tile, and DOT_DORA_PUTDOWN and DOT_DORA play dora03 at the dora tile. The tile
	/// objects used by the chosen branch must exist.
	/// </summary>
	public void Dora(CTile.eDoraOpenType type)
	{
		CTile TileDiscard = m_scpGame.GetTile(m_scpGame.GetPutDownTileIndex());
		CTile TileDora = m_scpGame.GetTile(m_scpGame.GetDoraTileIndex());
    
		m_dora_type = type;

		if ( CTile.eDoraOpenType.DOT_PUTDOWN_DORA == type )
		{
			SetAnimation(eHandAnimType.eHAT_RIGHT, "dora01");
			m_goHandR.transform.position = TileDiscard.transform.position;
		}
		else if ( CTile.eDoraOpenType.DOT_DORA_PUTDOWN_SERIAL == type )
		{
			SetAnimation(eHandAnimType.eHAT_RIGHT, "dora04");
			m_goHandR.transform.position = TileDora.transform.position;
		}
		else if ( CTile.eDoraOpenType.DOT_DORA_PUTDOWN == type )
		{
			SetAnimation(eHandAnimType.eHAT_RIGHT, "dora03");
			m_goHandR.transform.position = TileDora.transform.position;
		}
		else if ( CTile.eDoraOpenType.DOT_DORA == type )
		{
			SetAnimation(eHandAnimType.eHAT_RIGHT, "dora03");
			m_goHandR.transform.position = TileDora.transform.position;
		}
	}

	/// <summary>
	/// Logs each hand index with its tile type on one line.
	/// </summary>
	public void LogTile()
	{
		string tileLog = "player:" + m_player_index + " tiles: ";
		foreach (short tile_index in m_listHandTile)
		{
			tileLog += tile_index + "(" + m_scpGame.GetTile(tile_index).TileType + "), ";
		}
		CUtil.Log(tileLog);
	}

	/// <summary>
	/// True only if every wait carries the given type bit: in riichi the stored riichi wait is
	/// checked, otherwise every wait of every tenpai entry. An empty wait list gives true.
	/// </summary>
	public bool is_tenpai_with_waiting_type(CYaku.MJ_YAKU_WAITING_TILE_TYPE type)
	{
		if(CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE != m_yaku.get_info_anal().riichi)
		{
			CYaku.player_tenpai_s riichi_tenpai = m_yaku.get_riichi_tenpai();
			
			for(int i=0;i<riichi_tenpai.waiting_tile_count;i++)
			{
				if((riichi_tenpai.waiting_type[i] & (int)type) == 0)
					return false;
			}
		}
		else
		{
			List<CYaku.player_tenpai_s> tenpai_cont = m_yaku.get_info_declare().tenpai_cont;

			foreach (CYaku.player_tenpai_s tenpai in tenpai_cont)
			{
				for(int i=0;i<tenpai.waiting_tile_count;i++)
				{
					if((tenpai.waiting_type[i] & (int)type) == 0)
						return false;
				}
			}
		}

		return true;
	}
	
	/// <summary>
	/// Requires the nearly-prepared ready bit and exactly one waiting tile, which outside riichi
	/// also means exactly one tenpai entry. Every wait must also carry the ALLOPEN bit.
	/// </summary>
	public bool is_waiting_one_hell()
	{
		if(0 == (m_yaku.get_info_anal().ready & (int)CYaku.MJ_YAKU_READY.MJYR_NEARLY_PREPARED_HAND))
			return false;
		
		if(CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE != m_yaku.get_info_anal().riichi)
		{
			if(m_yaku.get_riichi_tenpai().waiting_tile_count != 1)
				return false;
		}
		else
		{
			List<CYaku.player_tenpai_s> tenpai_cont = m_yaku.get_info_declare().tenpai_cont;
			
			if(tenpai_cont.Count != 1)
				return false;
			
			if(tenpai_cont[0].waiting_tile_count != 1)
				return false;
		}
		
		if(false == is_tenpai_with_waiting_type(CYaku.MJ_YAKU_WAITING_TILE_TYPE.MJY_WAITING_ALLOPEN))
			return false;
		
		return true;
	}

	/// <summary>
	/// Compares the hand with a tile list from a packet, counting each packet index found in the
	/// hand once and logging negative indices. If the counts differ or any tile is missing, the
	/// packet's tile types are written into the game and the hand is rebuilt from the packet and
	/// sorted. Example: 13 held and 13 received with 12 matches triggers a rebuild.
	/// </summary>
	public void check_tiles_integrity(GlobalDefines.mj_tile_type_s[] pk_hand_tiles, int pk_hand_tile_count)
	{
		int match_num = 0;

		for (int pk_tile_index = 0; pk_tile_index < pk_hand_tile_count; pk_tile_index++)
		{
			if (pk_hand_tiles[pk_tile_index].index < 0)
				CUtil.LogError("***** receive pk error " + pk_tile_index + " : " + pk_hand_tiles[pk_tile_index].index);

			for (int hand_tile_index = 0; hand_tile_index < m_listHandTile.Count; hand_tile_index++)
			{
				if ((short)m_listHandTile[hand_tile_index] == pk_hand_tiles[pk_tile_index].index)
				{
					match_num++;
					break;
				}
			}
		}

		if (m_listHandTile.Count != pk_hand_tile_count || match_num != m_listHandTile.Count || match_num != pk_hand_tile_count)
		{
			CUtil.LogError("tile integrity test fail!! hand_cont.Count:" + m_listHandTile.Count + " pk_hand_tile_count:" + pk_hand_tile_count + " match_num:" + match_num);
	
			m_scpGame.SetTileType(pk_hand_tiles, pk_hand_tile_count);
	
			m_listHandTile.Clear();
			for (int j = 0; j < pk_hand_tile_count; j++)
			{
				m_listHandTile.Add(pk_hand_tiles[j].index);
			}
	
			sort_tiles_by_the_sort_order(m_listHandTile, false, 0);
		}
	}

	/// <summary>
	/// Disables input and sends a pass. For the local seat, the discard just passed on is first
	/// marked not takable. A missing tile, such as -1 from an empty discard list, is logged
	/// instead.
	/// </summary>
	public bool send_declare_none(bool intentional)
	{
		SetEnableInput(false);

		// send pass packet
		if (m_scpGame.GetMyIndex() == m_player_index)
		{
			CPlayer player = m_scpGame.get_player(m_scpGame.GetPlayerTurn());
			CTile discarded_tile = m_scpGame.GetTile(player.get_last_discarded());
			if(discarded_tile){
				discarded_tile.set_takable(false);
			}
			else {
				CUtil.LogError("invalide tile_index : " + player.get_last_discarded());
			}
		}

		CPacket.pk_guk_pass_c packet = new CPacket.pk_guk_pass_c();

		packet.m_player = m_player_index;
		CUtil.Log(m_player_index + " player(uid " + uid + ") sending pass");

		// The packet size comes from Marshal.SizeOf on the packet instance.
		return m_scpGlobal.SendPacketGame(packet, uid, Marshal.SizeOf(packet));
	}

	/// <summary>
	/// Sends a nine-kind declaration with the hand tiles. get_tile_offset with -1 fills
	/// packet.m_hand_tiles, and the draw and discard offsets it returns are not sent.
	/// </summary>
	public bool send_declare_9tile9type()
	{
		SetEnableInput(false);

		CPacket.pk_guk_9tile9type_c packet = new CPacket.pk_guk_9tile9type_c();

		packet.m_player = m_player_index;
		sbyte draw_index = 0;
		sbyte discard_index = 0;

		packet.m_hand_tile_count = get_hand_tile_cont().Count;
		m_scpGame.get_tile_offset(m_player_index, -1,
		                          ref draw_index, ref discard_index,
		                          packet.m_hand_tiles);

		LogTile();
		CUtil.Log(m_player_index + " player(uid " + uid+ ") sending 9tile9type");
		return m_scpGlobal.SendPacketGame(packet, uid, Marshal.SizeOf(packet));
	}

	/// <summary>
	/// For the local seat, hides the timer and buttons and updates the UI tile set before the
	/// packet is built. The packet carries the whole hand, the waits of the first tenpai entry
	/// matching the discarded tile's attribute, and the riichi and draw offsets from
	/// get_tile_offset.
	/// </summary>
	public bool send_declare_riichi(short tile_index)
	{
		SetEnableInput(false);

		// hide uis
		if (m_player_index == m_scpGame.GetMyIndex())
		{
			m_scpGame.hide_timer();
			m_scpHud.GetUiButton().stop_all_button();
			m_scpHud.GetUiTileSet().UpdateTileSetForDiscard(tile_index);
		}

		CPacket.pk_guk_riichi_c packet = new CPacket.pk_guk_riichi_c();

		packet.game_cmd = (int)GlobalDefines.MJ_GAME_CMD.MJC_DISCARD_RIICHI6;
		packet.m_player = m_player_index;
		packet.m_tile.index = tile_index;
		packet.m_hand_tile_count = (sbyte)get_hand_tile_cont().Count;
		for(int i=0;i<packet.m_hand_tile_count;i++)
		{
			packet.m_hand_tiles[i] = (short)get_hand_tile_cont()[i];
		}

		// tenpai
		CTile tileDiscard = m_scpGame.GetTile(tile_index);
		if(tileDiscard != null)
		{
			GlobalDefines.MJ_TILE_TYPE tile_type = tileDiscard.TileType;
			List<CYaku.player_tenpai_s> tenpai_cont = m_yaku.get_info_declare().tenpai_cont;

			foreach (CYaku.player_tenpai_s tenpai in tenpai_cont)
			{
				if(GlobalDefines.MJGetTileAttr(tenpai.tile) != 
				   GlobalDefines.MJGetTileAttr(tile_type))
					continue;

				packet.m_riichi_wait_tile_count = (sbyte)tenpai.waiting_tile_count;
				for(int i=0;i<tenpai.waiting_tile_count;i++)
				{
					packet.m_riichi_wait_tiles[i] = (sbyte)tenpai.waiting_tiles[i];
				}
				break;
			}
		}

		m_scpGame.get_tile_offset(m_player_index,
		                tile_index,
		                ref packet.m_offset_riichi_tile,
		                ref packet.m_offset_draw_tile,
		                packet.m_hand_tiles);
		
		LogTile();

		CUtil.Log(m_player_index + " player(uid " + uid + ") sending riichi (tile: " + tile_index + " )");

		return m_scpGlobal.SendPacketGame(packet, uid, Marshal.SizeOf(packet));
	}

	/// <summary>
	/// Before sending, removes from m_yaku's tenpai list every entry whose tile attribute differs
	/// from the discarded tile, leaving only the waits this discard produces.
	/// </summary>
	public bool send_declare_discard(short tile_index, sbyte style, float decision_time, bool away, bool meld_chance)
	{
		bool passed_only_pass = true; // Default TRUE

		// Pre-check discarded tile that can be crossed with tenpai tiles.
		// If it can't, remove tenpai tile that can't cross with discarded tile.
		List<CYaku.player_tenpai_s> tenpai_cont = get_yaku().get_info_declare().tenpai_cont;
		ushort discarded_attr = GlobalDefines.MJGetTileAttr(m_scpGame.get_tile_type(tile_index));

		// j advances only when nothing is removed, so consecutive mismatches are not skipped.
		for (int j = 0; j < tenpai_cont.Count; )
		{
			ushort attr = GlobalDefines.MJGetTileAttr(tenpai_cont[j].tile);
			if(discarded_attr != attr)
				tenpai_cont.RemoveAt(j);
			else j++;
		}

		// When the discard leaves no tenpai and the game's meld chance flag is set, the self-hu
		// flag is set if it is not already.
		if (passed_only_pass && tenpai_cont.Count == 0)
		{
			// to prevent self-hu tile
			if (!m_scpGame.getFlag().Get((uint)CGame.eFlag.RYAN_ONE_CALL_SELF_HU) && m_scpGame.getFlag().Get((uint)CGame.eFlag.MELD_CHANCE))
			{
				m_scpGame.getFlag().Set((uint)CGame.eFlag.RYAN_ONE_CALL_SELF_HU, true);
			}
		}
		
		// send packet
		SetEnableInput(false);

		// ui state
		if (m_player_index == m_scpGame.GetMyIndex())
		{
			m_scpGame.hide_timer();
			m_scpHud.GetUiTileSet().UpdateTileSetForDiscard(tile_index);
		}

		CPacket.pk_guk_discard_c packet = new CPacket.pk_guk_discard_c();

		packet.game_cmd = (int)GlobalDefines.MJ_GAME_CMD.MJC_DISCARD;
		packet.m_player = m_player_index;
		packet.m_tile.index = tile_index;
		packet.m_discard_style = style;
		// Normal discards pick the arrange style at random from RndRange(2); every other style
		// sends false.
		if(GlobalDefines.MJ_DISCARD_STYLE.MJDS_NORMAL == (GlobalDefines.MJ_DISCARD_STYLE)style)
		{
			packet.m_arrange_style_type = RandFuncs.RndRange(2) == 1 ? true : false;
		}
		else
		{
			packet.m_arrange_style_type = false;
		}
		packet.m_hand_tile_count = (sbyte)get_hand_tile_cont().Count;

		// tenpai
		CTile tileDiscard = m_scpGame.GetTile(tile_index);
		if(tileDiscard != null)
		{
			GlobalDefines.MJ_TILE_TYPE tile_type = tileDiscard.TileType;
			foreach (CYaku.player_tenpai_s tenpai in tenpai_cont)
			{
				if(GlobalDefines.MJGetTileAttr(tenpai.tile) != 
				   GlobalDefines.MJGetTileAttr(tile_type))
					continue;
				
				packet.m_wait_tile_count = (byte)tenpai.waiting_tile_count;
				for(int i=0;i<tenpai.waiting_tile_count;i++)
				{
					packet.m_wait_tiles[i] = (byte)tenpai.waiting_tiles[i];
				}
				break;
			}
		}

		m_scpGame.get_tile_offset(m_player_index 
                        ,tile_index 
                        ,ref packet.m_offset_discard_tile
                        ,ref packet.m_offset_draw_tile
                        , packet.m_hand_tiles);

		// Also sends the game's nine-kind check result, the decision time, away status and meld
		// chance.
		packet.m_passed_9tile9type = m_scpGame.check_9tile9type();
		packet.m_decision_time = decision_time;
		packet.m_away = away;
		packet.m_meld_chance = meld_chance;

		LogTile();

		CUtil.Log(m_player_index + " player(uid " + uid + ") sending discard (tile: " + tile_index + ")");

		return m_scpGlobal.SendPacketGame(packet, uid, Marshal.SizeOf(packet));
	}

	/// <summary>
	/// Declares tsumo. The extra state is a sum of style bits: HANDTEN when every wait has the
	/// FREETEN bit, and 1PI_WAIT when is_waiting_one_hell holds.
	/// </summary>
	public bool send_declare_agari()
	{
		SetEnableInput(false);

		// make etc state
		int etc_state = 0;
		if(is_tenpai_with_waiting_type(CYaku.MJ_YAKU_WAITING_TILE_TYPE.MJY_WAITING_FREETEN))
		{
			etc_state += (int)GlobalDefines.MJ_AGARI_STYLE.MJGS_HANDTEN;
		}
		if(is_waiting_one_hell())
		{
			etc_state += (int)GlobalDefines.MJ_AGARI_STYLE.MJGS_1PI_WAIT;
		}

		// send packet
		CPacket.pk_guk_tsumo_c packet = new CPacket.pk_guk_tsumo_c();

		packet.game_cmd = (int)GlobalDefines.MJ_GAME_CMD.MJC_AGARI_TSUMO;
		packet.m_player = m_player_index;
		packet.m_etc_state = etc_state;

		sbyte draw_index = 0;
		sbyte discard_index = 0;

		packet.m_hand_tile_count = get_hand_tile_cont().Count;
		m_scpGame.get_tile_offset(m_player_index, -1,
		                          ref draw_index, ref discard_index,
		                          packet.m_hand_tiles);

		LogTile();
		CUtil.Log(m_player_index + " player(uid " + uid + ") sending agari");

		return m_scpGlobal.SendPacketGame(packet, uid, Marshal.SizeOf(packet));
	}

	/// <summary>
	/// Finds one hand tile per requested type by attribute, taking the first matching hand tile and
	/// removing that type from a local copy. Duplicates are therefore matched separately: four
	/// entries of one type pick four different tiles. If any type is left unmatched, nothing is
	/// sent and false is returned.
	/// </summary>
	public bool send_declare_kan_closed(ArrayList _tile_type_cont)
	{
		if (_tile_type_cont.Count != 4)
			CUtil.LogError("_tile_type_cont has wrong size");

		ArrayList tile_type_cont = new ArrayList(_tile_type_cont);

		CPacket.pk_guk_kan_close_c packet = new CPacket.pk_guk_kan_close_c();

		packet.game_cmd = (int)GlobalDefines.MJ_GAME_CMD.MJC_DECLARE_KAN_CLOSE;
		packet.m_player = m_player_index;


		int packet_index = 0;
		foreach (short tile_index in m_listHandTile)
		{
			CTile tile = m_scpGame.GetTile(tile_index);
			for (int my_index = 0; my_index < tile_type_cont.Count; my_index++)
			{
				if (GlobalDefines.MJGetTileAttr((GlobalDefines.MJ_TILE_TYPE)tile_type_cont[my_index]) == GlobalDefines.MJGetTileAttr(tile.TileType))
				{
					packet.m_tiles[packet_index++].index = tile.get_tile_index();
					tile_type_cont.RemoveAt(my_index);
					break;
				}
			}
			if (tile_type_cont.Count == 0)
				break;
		}

		// error
		if (tile_type_cont.Count > 0)
		{
			CUtil.Log("invalid tile_type_cont data : " + (GlobalDefines.MJ_TILE_TYPE)tile_type_cont[0]);
			return false;
		}

		// ui state
		if(m_player_index == m_scpGame.GetMyIndex())
		{
			m_scpHud.GetUiButton().stop_all_button();
		}

		SetEnableInput(false);
		LogTile();
		CUtil.Log(m_player_index + " player(uid " + uid + ") sending kan closed (type: " + (GlobalDefines.MJ_TILE_TYPE)_tile_type_cont[0] + ")");

		return m_scpGlobal.SendPacketGame(packet, uid, Marshal.SizeOf(packet));
	}
	
    /// <summary>
    /// Sends the first hand tile whose attribute matches tile_type; if none matches, m_tile keeps
    /// its default value.
    /// </summary>
    public bool send_declare_kan_late(GlobalDefines.MJ_TILE_TYPE tile_type)
    {
        CPacket.pk_guk_kan_late_c packet = new CPacket.pk_guk_kan_late_c();

        packet.game_cmd = (int)GlobalDefines.MJ_GAME_CMD.MJC_DECLARE_KAN_LATE;
        packet.m_player = m_player_index;

        foreach (short tile_index in m_listHandTile)
        {
            CTile tile = m_scpGame.GetTile(tile_index);
            if (GlobalDefines.MJGetTileAttr(tile.TileType) == GlobalDefines.MJGetTileAttr(tile_type))
            {
				packet.m_tile.index = tile.get_tile_index();
                break;
            }
        }

        // ui state
        if (m_player_index == m_scpGame.GetMyIndex())
		{
			m_scpGame.hide_timer();
            m_scpHud.GetUiButton().stop_all_button();
		}

        SetEnableInput(false);
        LogTile();
        CUtil.Log(m_player_index + " player(uid " + uid + ") sending kan late (type: " + tile_type + ")"); 

        return m_scpGlobal.SendPacketGame(packet, uid, Marshal.SizeOf(packet));
    }
	
	/// <summary>
	/// Declares ron, adding 1PI_WAIT for a single wait and TIHOU when the seat whose turn it is has
	/// yakuman_on set.
	/// </summary>
	public bool send_declare_ron()
	{
		SetEnableInput(false);

		// make etc state
		int etc_state = 0;
		if(is_waiting_one_hell())
		{
			etc_state += (int)GlobalDefines.MJ_AGARI_STYLE.MJGS_1PI_WAIT;
		}
		CPlayer cp = m_scpGame.get_player( m_scpGame.GetPlayerTurn() );
		if(cp != null && cp.get_yakuman_on())
		{
			etc_state += (int)GlobalDefines.MJ_AGARI_STYLE.MJGS_TIHOU;
		}

		// send packet
		CPacket.pk_guk_ron_c packet = new CPacket.pk_guk_ron_c();
		
		packet.game_cmd = (int)GlobalDefines.MJ_GAME_CMD.MJC_AGARI_RON;
		packet.m_player = m_player_index;
		packet.m_etc_state = etc_state;

		sbyte draw_index = 0;
		sbyte discard_index = 0;

		packet.m_hand_tile_count = get_hand_tile_cont().Count;
		m_scpGame.get_tile_offset(m_player_index, -1,
		                          ref draw_index, ref discard_index,
		                          packet.m_hand_tiles);

		LogTile();
		CUtil.Log(m_player_index + " player(uid " + uid + ") sending ron");

		return m_scpGlobal.SendPacketGame(packet, uid, Marshal.SizeOf(packet));
	}
 
    /// <summary>
    /// Sends the first three hand tiles whose attribute matches the current turn player's last
    /// discard.
    /// </summary>
    public bool send_declare_kan()
	{
		CPlayer player = m_scpGame.get_player(m_scpGame.GetPlayerTurn());
		ushort last_tile = GlobalDefines.MJGetTileAttr(m_scpGame.get_tile_type(player.get_last_discarded()));

		CPacket.pk_guk_kan_c packet = new CPacket.pk_guk_kan_c();
		packet.game_cmd = (int)GlobalDefines.MJ_GAME_CMD.MJC_DECLARE_KAN;
		packet.m_player = m_player_index;
		
		int packet_index = 0;
		foreach (short tile_index in m_listHandTile)
		{
			CTile tile = m_scpGame.GetTile(tile_index);
			if (GlobalDefines.MJGetTileAttr(tile.TileType) == last_tile)
			{
				packet.m_tiles[packet_index++].index = tile.get_tile_index();
				if (packet_index == 3)
					break;
			}
			
		}
		
		// ui state
		if(m_player_index == m_scpGame.GetMyIndex())
			m_scpHud.GetUiButton().stop_all_button();

		SetEnableInput(false);
		LogTile();
		CUtil.Log(m_player_index + " player(uid " + uid + ") sending kan");

		return m_scpGlobal.SendPacketGame(packet, uid, Marshal.SizeOf(packet));
	}
	
	/// <summary>
	/// Drops one entry equal to the discarded type from a copy of the requested types, then
	/// collects up to two hand tiles matching what remains, using each type once. Tiles are
	/// compared by exact type, not attribute.
	/// </summary>
	public bool send_declare_pon(ArrayList _tile_type_cont)
	{
		if (_tile_type_cont.Count != 3)
            CUtil.LogError("invalid tile_type_cont size : " + _tile_type_cont.Count);

		CPlayer player = m_scpGame.get_player(m_scpGame.GetPlayerTurn());
		ArrayList tile_type_cont = new ArrayList(_tile_type_cont);
		GlobalDefines.MJ_TILE_TYPE discarded_tile_type = m_scpGame.get_tile_type(player.get_last_discarded());
		for (int my_index = 0; my_index < tile_type_cont.Count; my_index++)
		{
			if((int)tile_type_cont[my_index] == (int)discarded_tile_type)
			{
				tile_type_cont.RemoveAt(my_index);
				break;
			}
		}
        
		// send packet
		CPacket.pk_guk_pon_c packet = new CPacket.pk_guk_pon_c();

		packet.game_cmd = (int)GlobalDefines.MJ_GAME_CMD.MJC_DECLARE_PON;
		packet.m_player = m_player_index;
		
		int packet_index = 0;
		
		foreach (short tile_index in m_listHandTile)
		{
			CTile tile = m_scpGame.GetTile(tile_index);
			for (int my_index = 0; my_index < tile_type_cont.Count; my_index++)
			{
				if((int)tile_type_cont[my_index] == (int)tile.TileType)
				{
					packet.m_tiles[packet_index++].index = tile.get_tile_index();
					tile_type_cont.RemoveAt(my_index);
					break;
				}
			}
			if(packet_index == 2)
				break;
		}

		// ui state
		if(m_player_index == m_scpGame.GetMyIndex())
			m_scpHud.GetUiButton().stop_all_button();					

		SetEnableInput(false);
		LogTile();
		CUtil.Log(m_player_index + " player(uid " + uid + ") sending pon (type: " + (GlobalDefines.MJ_TILE_TYPE)_tile_type_cont[0] + ")");

		return m_scpGlobal.SendPacketGame(packet, uid, Marshal.SizeOf(packet));
	}
	
	/// <summary>
	/// Collects hand tiles whose exact type is in the requested list and is not the discarded type,
	/// using each list entry once; no count limit is applied.
	/// </summary>
	public bool send_declare_chi(ArrayList _tile_type_cont)
	{
		CPlayer player = m_scpGame.get_player(m_scpGame.GetPlayerTurn());

		ArrayList tile_type_cont = new ArrayList(_tile_type_cont);
		GlobalDefines.MJ_TILE_TYPE discarded_tile_type = m_scpGame.get_tile_type(player.get_last_discarded());

		// send packet
		CPacket.pk_guk_chi_c packet = new CPacket.pk_guk_chi_c();

		packet.game_cmd = (int)GlobalDefines.MJ_GAME_CMD.MJC_DECLARE_CHI;
		packet.m_player = m_player_index;

		int packet_index = 0;
		
		foreach (short tile_index in m_listHandTile)
		{
			CTile tile = m_scpGame.GetTile(tile_index);
			for (int my_index = 0; my_index < tile_type_cont.Count; my_index++)
			{

				GlobalDefines.MJ_TILE_TYPE type = (GlobalDefines.MJ_TILE_TYPE)tile_type_cont[my_index];
				if(type == tile.TileType && type != discarded_tile_type)
				{
					packet.m_tiles[packet_index++].index = tile.get_tile_index();
					tile_type_cont.RemoveAt(my_index);
					break;
				}
			}
		}

		// ui state
		if(m_player_index == m_scpGame.GetMyIndex())
			m_scpHud.GetUiButton().stop_all_button();					
		
		SetEnableInput(false);
		LogTile();
        CUtil.Log(m_player_index + " player(uid " + uid + ") sending chi (1st_tile: " + packet.m_tiles[0] + ")");

		return m_scpGlobal.SendPacketGame(packet, uid, Marshal.SizeOf(packet));
	}

	/// <summary>
	/// Does nothing unless enabled, not yet sorted and no hand clip is playing. It then runs
	/// sort_hand_tiles once with the stored offsets and marks the hand sorted.
	/// </summary>
	public void SortHandAnimation()
	{
		if (!m_sort_animation_on)
			return;

		if (!m_is_hand_tiles_sorted && !IsPlayAnim())
		{
			sort_hand_tiles(m_offset_draw_tile, m_offset_discard_tile);
			set_is_hand_tiles_sorted(true);
		}
	}

	public void SetUpUITileRejoin()
	{
		m_scpUITileSet.SetUpUITileRejoin();
	}

	/// <summary>
	/// Sets yakuman_on from this seat's melds once there are at least three. Among the sets it
	/// counts quads, and checks flag bits 4 and 8 of each meld's first tile. It triggers at wind_8
	/// of 3 or more, dragon_8 of 4 or more, or 4 quads, and returns early once the flag is already
	/// set.
	/// </summary>
	private void naku()
	{
		if (get_yakuman_on())
			return;

		if (m_listMeld.Count < 3)
			return;

		int wind_8 = 0;
		int dragon_8 = 0;
		int quads = 0;

		foreach (GlobalDefines.mj_tile_meld_s meld in m_listMeld)
		{
			if (GlobalDefines.MJ_IS_SQ(meld.meld))
			{
				if (GlobalDefines.MJ_IS_QUADS(meld.meld))
					quads++;

				GlobalDefines.MJ_TILE_TYPE tile = m_scpGame.get_tile_type(meld.tile_cont[0]);
				
				if ((GlobalDefines.MJGetTileFlag(tile) & 4) != 0)
				{
					wind_8++;
				}
				else if ((GlobalDefines.MJGetTileFlag(tile) & 8) != 0)
				{
					dragon_8++;
				}
			}
		}

		if (wind_8 >= 3 ||
			dragon_8 >= 4 ||
			quads >= 4)
		{
			set_yakuman_on(true);
		}
	}
}
