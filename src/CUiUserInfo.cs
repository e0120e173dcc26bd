/*
 * Drives the four seat panels of the game HUD. Each panel shows a player's avatar, title, grade,
 * country, play style, wind, nickname and score, and in matchmaking a bar of past finishing ranks.
 * SetSceneHud has to run first, because it builds the per-slot state that Start and every other
 * method read. Update then runs one of three branches chosen by eView: the startup slide-in set by
 * show_intro, a touch-held peek during play, or the round-result sequence set by startup_score.
 * Outside callers poll animation_done to learn when a sequence has ended. Panels are indexed by
 * slot, which is a player's seat relative to the local player. Each slot owns a block of six UI
 * groups starting at 6 * slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CUiUserInfo : MonoBehaviour
{
	/// <summary>
	/// Group offsets inside one slot's block of six. The code uses these as literals, for example 1
	/// + 6 * slot for the score. reserveGroup(25) covers the 24 per-slot groups plus PLAYER_OTHER
	/// at 24.
	/// </summary>
	public enum UI_GROUP
	{
		PLAYER_WIND,
		PLAYER_SCORE,
		PLAYER_TOTALRANK,
		PLAYER_TOTALRANK_NUMBER,
		PLAYER_RANK,
		PLAYER_VARY_SCORE,
		ONE_PLAYER_GROUPS,
		COUNT_UI_GROUP = 25,
		PLAYER_OTHER = 24
	}

	/// <summary>
	/// Image indices in the userinfo pack. The code passes plain ints that equal these members: 15
	/// is USER_POINT_0, 25 is USER_POINT_ICON, 27 is USER_POINT_MINUS_0, 38 is USER_POINT_PLUS_0,
	/// 53 is USER_TOTALRANK, 54 to 57 are the gauges, 58 is TOTALRANK_NUMBER_0, 68 is TIMES, 69 is
	/// PERCENT and 70 is PERCENT_0.
	/// </summary>
	public enum UI_USER
	{
		USER_BG_AVARTA,
		USER_BG_GRAY,
		USER_BG_LINE_GRAY,
		USER_DIRECTION_EAST,
		USER_DIRECTION_NORTH,
		USER_DIRECTION_SOUTH,
		USER_DIRECTION_WEST,
		USER_PLAYSTYLE_BANG,
		USER_PLAYSTYLE_BUM,
		USER_PLAYSTYLE_CHECK,
		USER_PLAYSTYLE_GONG,
		USER_PLAYSTYLE_GUE,
		USER_PLAYSTYLE_MENG,
		USER_PLAYSTYLE_SU,
		USER_POINT_,
		USER_POINT_0,
		USER_POINT_1,
		USER_POINT_2,
		USER_POINT_3,
		USER_POINT_4,
		USER_POINT_5,
		USER_POINT_6,
		USER_POINT_7,
		USER_POINT_8,
		USER_POINT_9,
		USER_POINT_ICON,
		USER_POINT_MINUS,
		USER_POINT_MINUS_0,
		USER_POINT_MINUS_1,
		USER_POINT_MINUS_2,
		USER_POINT_MINUS_3,
		USER_POINT_MINUS_4,
		USER_POINT_MINUS_5,
		USER_POINT_MINUS_6,
		USER_POINT_MINUS_7,
		USER_POINT_MINUS_8,
		USER_POINT_MINUS_9,
		USER_POINT_PLUS,
		USER_POINT_PLUS_0,
		USER_POINT_PLUS_1,
		USER_POINT_PLUS_2,
		USER_POINT_PLUS_3,
		USER_POINT_PLUS_4,
		USER_POINT_PLUS_5,
		USER_POINT_PLUS_6,
		USER_POINT_PLUS_7,
		USER_POINT_PLUS_8,
		USER_POINT_PLUS_9,
		USER_RANKING_1ST,
		USER_RANKING_2ND,
		USER_RANKING_3RD,
		USER_RANKING_4TH,
		USER_RECENTLYRANK_TITLE,
		USER_TOTALRANK,
		USER_TOTALRANK_GUAGE_1ST,
		USER_TOTALRANK_GUAGE_2ND,
		USER_TOTALRANK_GUAGE_3RD,
		USER_TOTALRANK_GUAGE_4TH,
		USER_TOTALRANK_NUMBER_0,
		USER_TOTALRANK_NUMBER_1,
		USER_TOTALRANK_NUMBER_2,
		USER_TOTALRANK_NUMBER_3,
		USER_TOTALRANK_NUMBER_4,
		USER_TOTALRANK_NUMBER_5,
		USER_TOTALRANK_NUMBER_6,
		USER_TOTALRANK_NUMBER_7,
		USER_TOTALRANK_NUMBER_8,
		USER_TOTALRANK_NUMBER_9,
		USER_TOTALRANK_NUMBER_TIMES,
		USER_TOTALRANK_PERCENT,
		USER_TOTALRANK_PERCENT_0,
		USER_TOTALRANK_PERCENT_1,
		USER_TOTALRANK_PERCENT_2,
		USER_TOTALRANK_PERCENT_3,
		USER_TOTALRANK_PERCENT_4,
		USER_TOTALRANK_PERCENT_5,
		USER_TOTALRANK_PERCENT_6,
		USER_TOTALRANK_PERCENT_7,
		USER_TOTALRANK_PERCENT_8,
		USER_TOTALRANK_PERCENT_9,
		USER_COUNT
	}

	/// <summary>
	/// Chooses which branch Update runs. VT_FINALRESULT has no branch there, so the panels stay
	/// still in that mode.
	/// </summary>
	public enum ViewType
	{
		VT_STARTUP,
		VT_GAME,
		VT_GUKRESULT,
		VT_FINALRESULT
	}

	/// <summary>
	/// Per-slot snapshot of what a panel shows. Because it is a struct, a copy read out of stPlayer
	/// must be written back or the change is lost. The rank_count array is shared by reference
	/// between copies.
	/// </summary>
	public struct player_info_s
	{
		public uint uid;

		public int avatar_title;

		public int country;

		public int pos_index;

		public int color_index;

		public int grade_index;

		public GlobalDefines.RANKING_TYPE rank;

		public GlobalDefines.RANKING_TYPE pre_rank;

		public int game_point;

		public int gain_game_point;

		public int play_style;

		public GlobalDefines.MJ_WIND wind;

		public string nickname;

		public int[] rank_count;

		public int balance;

		public int richi_tumi_score;

		public GlobalDefines.MJ_WINNER_STATE winner_state;
		/// <summary>
		/// Marks unset fields with -1 or the NONE members and gives rank_count its own zeroed array
		/// of four.
		/// </summary>
		public player_info_s(int _a)
		{
			uid = 0u;
			avatar_title = 0;
			country = 0;
			pos_index = -1;
			grade_index = -1;
			color_index = -1;
			rank = GlobalDefines.RANKING_TYPE.RANKING_NONE;
			pre_rank = GlobalDefines.RANKING_TYPE.RANKING_NONE;
			game_point = -1;
			gain_game_point = -1;
			play_style = -1;
			wind = GlobalDefines.MJ_WIND.MJW_NONE;
			nickname = string.Empty;
			rank_count = new int[4];
			for (int i = 0; i < 4; i++)
			{
				rank_count[i] = 0;
			}
			balance = 0;
			richi_tumi_score = 0;
			winner_state = GlobalDefines.MJ_WINNER_STATE.MJPS_NONE;
		}

		/// <summary>
		/// Clears only the per-round result fields. Identity, score and ranks are kept for the next
		/// round.
		/// </summary>
		public void init_result()
		{
			balance = 0;
			richi_tumi_score = 0;
			winner_state = GlobalDefines.MJ_WINNER_STATE.MJPS_NONE;
		}
	}

	private const int PLAYER_MAX = 4;

	/// <summary>
	/// Panel positions while the player holds a touch on a seat bar. Start pushes slots 1 and 3
	/// outward by up to 60.
	/// </summary>
	private Vector2[] player_info_pos = new Vector2[]
	{
		new Vector2(292f, 428f),
		new Vector2(572f, 218f),
		new Vector2(292f, 8f),
		new Vector2(12f, 218f)
	};

	/// <summary>
	/// Slide-in targets for the startup and result sequences. They start equal to player_info_pos
	/// but are never shifted.
	/// </summary>
	private Vector2[] player_intro_pos_in = new Vector2[]
	{
		new Vector2(292f, 428f),
		new Vector2(572f, 218f),
		new Vector2(292f, 8f),
		new Vector2(12f, 218f)
	};

	/// <summary>
	/// Off-screen resting positions. Slot 0 is 400 further along y, slot 1 is 600 further along x,
	/// slot 2 is 400 back along y and slot 3 is 600 back along x.
	/// </summary>
	private Vector2[] player_intro_pos_out = new Vector2[]
	{
		new Vector2(292f, 828f),
		new Vector2(1172f, 218f),
		new Vector2(292f, -392f),
		new Vector2(-588f, 218f)
	};

	/// <summary>
	/// Offset of the avatar and title images inside a panel.
	/// </summary>
	private Vector2 CUSTOM_PHOTO_POS = new Vector2(8f, 12f);

	private bool bView;

	private CUiUserInfo.ViewType eView;

	/// <summary>
	/// Step counter for each slot. 7 means the startup sequence is finished and 10 means the result
	/// sequence is finished.
	/// </summary>
	private int[] m_state = new int[4];

	private CSceneHud sceneHud;

	private CUiBase mUiMgr;

	private GUIQuadObj[] mUserInfo = new GUIQuadObj[4];

	/// <summary>
	/// Preset avatar quad per slot, created on the GetUiId manager. set_avata_image removes it
	/// before drawing the slot again.
	/// </summary>
	private GUIQuadObj[] m_objPhoto = new GUIQuadObj[4];

	/// <summary>
	/// Custom photos and title images keyed by uid and type. The list is kept across clean_up, so a
	/// player's images are reused when that player is drawn again.
	/// </summary>
	private List<CUiPhoto> m_cPhoto = new List<CUiPhoto>();

	/// <summary>
	/// One timer shared by all four slots. Only the pass for player index 0 counts it down.
	/// </summary>
	private float delayTime;

	private const int ANI_STEP_STARTUP_MAX = 7;

	private const int ANI_STEP_RESULT_MAX = 10;

	/// <summary>
	/// Indexed by slot, not by player index.
	/// </summary>
	private CUiUserInfo.player_info_s[] stPlayer = new CUiUserInfo.player_info_s[4];

	private Vector2[] vPlayer = new Vector2[4];

	private CNodeMove[] aniPlayer = new CNodeMove[4];

	/// <summary>
	/// Nickname text objects per slot. SetViewID hides one while a score change is shown in its
	/// place.
	/// </summary>
	private GameObject[] goID = new GameObject[4];

	private static int UN_USED = -1;

	private bool[] m_playRankChangeSound = new bool[4];

	private bool bPress;

	/// <summary>
	/// One touch rectangle per seat bar, built in Start from the HUD's bar positions.
	/// </summary>
	private Rect[] m_rcHitArea;

	/// <summary>
	/// True only while the current touch began inside a seat bar. A touch that slides in from
	/// outside does not show the panels.
	/// </summary>
	private bool m_beginHitArea;

	/// <summary>
	/// Slot indices filled by startup_score. UpdateGukResult uses them to pick the sources and
	/// targets of the point-move bars.
	/// </summary>
	private List<sbyte> mIdxWinner = new List<sbyte>();

	private List<sbyte> mIdxLoser = new List<sbyte>();

	private List<CUiPhoto> mRichiTumiUi = new List<CUiPhoto>();

	public void set_view(bool _value)
	{
		bView = _value;
	}

	/// <summary>
	/// on_hide_page sets eView back to VT_GAME, so eView is assigned again afterwards to keep
	/// VT_FINALRESULT.
	/// </summary>
	public void SetViewType(CUiUserInfo.ViewType _type)
	{
		eView = _type;
		if (_type == CUiUserInfo.ViewType.VT_FINALRESULT)
		{
			on_hide_page();
			eView = _type;
		}
	}

	/// <summary>
	/// This must run before Unity calls Start and before any set_player_info call. Both read
	/// sceneHud and the objects that initUi creates.
	/// </summary>
	public void SetSceneHud(CSceneHud _scenehud)
	{
		sceneHud = _scenehud;
		initUi();
	}

	/// <summary>
	/// Every slot is set to state 7, so UpdateStartUp stays idle until show_intro resets the slots
	/// to 0. The image folder path includes the language string from the global settings.
	/// </summary>
	private void initUi()
	{
		for (int i = 0; i < 4; i++)
		{
			m_state[i] = 7;
			stPlayer[i] = new CUiUserInfo.player_info_s(0);
			aniPlayer[i] = new CNodeMove();
			vPlayer[i] = player_intro_pos_out[i];
		}
		GameObject uiUserinfoObj = CUtil.FindChild(base.gameObject, "uiUserinfo");
		mUiMgr = (CUiBase)uiUserinfoObj.GetComponent(typeof(CUiBase));
		mUiMgr.reserveGroup(25);
		mUiMgr.SetLayer(GUIManager.Layers.GUILayer0);
		string imagePath = "UiImage/" + sceneHud.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiGame/";
		mUiMgr.setPackImage(imagePath, "userinfo", "userinfoXml");
	}

	public bool isPressUserInfo()
	{
		return bPress;
	}

	/// <summary>
	/// Slots 0 and 2 use the bar size as it is. Slots 1 and 3 swap width and height and are moved
	/// back by one size component, so their rectangles end at the bar position.
	/// </summary>
	private void Start()
	{
		m_rcHitArea = new Rect[4];
		m_rcHitArea[0] = new Rect(sceneHud.vUserBar[0].x, sceneHud.vUserBar[0].y, sceneHud.vUserBarSize.x, sceneHud.vUserBarSize.y);
		m_rcHitArea[1] = new Rect(sceneHud.vUserBar[1].x, sceneHud.vUserBar[1].y - sceneHud.vUserBarSize.x, sceneHud.vUserBarSize.y, sceneHud.vUserBarSize.x);
		m_rcHitArea[2] = new Rect(sceneHud.vUserBar[2].x, sceneHud.vUserBar[2].y, sceneHud.vUserBarSize.x, sceneHud.vUserBarSize.y);
		m_rcHitArea[3] = new Rect(sceneHud.vUserBar[3].x - sceneHud.vUserBarSize.y, sceneHud.vUserBar[3].y, sceneHud.vUserBarSize.y, sceneHud.vUserBarSize.x);
		// Every rectangle moves right by half the wide-screen gap to match the centred UI.
		float halfWideGap = CUtil.UiWideGab() / 2f;
		for (int i = 0; i < 4; i++)
		{
			m_rcHitArea[i].x += halfWideGap;
		}
		// The side panels move outward by half the gap, capped at 60. For example, a gap of 80
		// moves them 40, and a gap of 300 moves them 60.
		float sideShift = Math.Min(60f, CUtil.UiWideGab() / 2f);
		player_info_pos[1].x += sideShift;
		player_info_pos[3].x -= sideShift;
	}

	/// <summary>
	/// Returns early until a scene and a game exist. Each frame, the branch chosen by eView moves
	/// the panels.
	/// </summary>
	private void Update()
	{
		if (sceneHud == null)
		{
			return;
		}
		CGame cGame = sceneHud.m_scpGame;
		if (cGame == null)
		{
			return;
		}
		float deltaTime = Time.deltaTime;
		// An open dialog counts as no touch, so touches meant for the dialog do not open the
		// panels.
		bool hasTouch = CInputManager.Touches.Count > 0;
		if (sceneHud.GetUiDialog().IsShow())
		{
			hasTouch = false;
		}
		switch (eView)
		{
		case CUiUserInfo.ViewType.VT_STARTUP:
			UpdateStartUp(deltaTime);
			break;
		case CUiUserInfo.ViewType.VT_GAME:
			// In tutorial lecture mode, touching the seat bars does nothing.
			if (sceneHud.m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
			{
				bPress = false;
				if (hasTouch)
				{
					Vector2 retinaPos = CUtil.GetRetinaPos(CInputManager.Touches[0].pos);
					// The touch y is flipped against a height of 640, so the hit rectangles are
					// measured in a 640-high space with y growing downward.
					retinaPos.y = 640f - retinaPos.y;
					bool touchInHitArea = false;
					foreach (Rect rect in m_rcHitArea)
					{
						if (rect.Contains(retinaPos))
						{
							touchInHitArea = true;
							// Only a touch that begins inside a rectangle arms the press. Later
							// frames of the same touch stay armed while it remains inside any
							// rectangle.
							if (CInputManager.Touches[0].phase == TouchPhase.Began)
							{
								m_beginHitArea = true;
							}
							// Inside a rectangle but not armed: the loop stops and bPress stays
							// false.
							if (!m_beginHitArea)
							{
								break;
							}
							bPress = true;
							bView = true;
							int slot = 0;
							// While the press is held, all four panels are placed at their shown
							// positions every frame.
							foreach (GUIQuadObj panel in mUserInfo)
							{
								mUiMgr.setPos(panel, player_info_pos[slot].x, player_info_pos[slot].y);
								panel.gameObject.BroadcastMessage("UpdateTransform");
								slot++;
							}
							break;
						}
					}
					if (!touchInHitArea)
					{
						m_beginHitArea = false;
					}
				}
				else
				{
					m_beginHitArea = false;
				}
				// bPress has already set bView to true, so this block only runs when a press ends.
				// It then moves every panel off screen.
				if (bView != bPress)
				{
					bView = bPress;
					if (!bView)
					{
						int slot = 0;
						foreach (GUIQuadObj panel in mUserInfo)
						{
							mUiMgr.setPos(panel, player_intro_pos_out[slot].x, player_intro_pos_out[slot].y);
							panel.gameObject.BroadcastMessage("UpdateTransform");
							slot++;
						}
						m_beginHitArea = false;
					}
				}
			}
			break;
		case CUiUserInfo.ViewType.VT_GUKRESULT:
			UpdateGukResult(deltaTime);
			break;
		}
	}

	/// <summary>
	/// Does nothing until both result screens report that their animations are done. Each frame,
	/// each slot moves one step: slide in, a 2 second hold, slide out, then state 7.
	/// </summary>
	private void UpdateStartUp(float delta_time)
	{
		if (!sceneHud.GetUiResult().animation_done())
		{
			return;
		}
		if (!sceneHud.GetUiFinalResult().animation_done())
		{
			return;
		}
		// i is a player index, and GetStPlayerIndex turns it into the slot whose state is
		// advanced. Sounds and shared steps run only on the pass for player index 0.
		for (int i = 0; i < 4; i++)
		{
			int stPlayerIndex = GetStPlayerIndex(i);
			switch (m_state[stPlayerIndex])
			{
			// Starts a 0.5 second move from the off-screen position to the slide-in target.
			case 0:
				vPlayer[stPlayerIndex] = player_intro_pos_out[stPlayerIndex];
				aniPlayer[stPlayerIndex].SetMove(0.5f, player_intro_pos_out[stPlayerIndex], player_intro_pos_in[stPlayerIndex]);
				m_state[stPlayerIndex]++;
				if (i == 0)
				{
					CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_PDATAIN);
				}
				break;
			// Each frame this steps the move and applies it, until CNodeMove reports that the move
			// is done.
			case 1:
				vPlayer[stPlayerIndex] = aniPlayer[stPlayerIndex].DoMove(delta_time);
				mUiMgr.setPos(mUserInfo[stPlayerIndex], vPlayer[stPlayerIndex].x, vPlayer[stPlayerIndex].y);
				mUserInfo[stPlayerIndex].gameObject.BroadcastMessage("UpdateTransform");
				if (aniPlayer[stPlayerIndex].Done())
				{
					m_state[stPlayerIndex]++;
				}
				break;
			// Sets the shared 2 second hold. On the pass for player index 0 it also plays an
			// effect for the game's special-play value.
			case 2:
				delayTime = 2f;
				m_state[stPlayerIndex]++;
				if (i == 0)
				{
					GameObject gameRoot = GameObject.Find("Game");
					CGame cGame = (CGame)gameRoot.GetComponent(typeof(CGame));
					GlobalDefines.MJ_SPECIAL_PLAY special_play = cGame.get_special_play();
					// Values of 0 or less, or 12 and above, leave the switch without any effect.
					// The slot has already advanced to state 3.
					if (0 >= (int)special_play || (int)special_play >= 12)
					{
						break;
					}
					C2DEffectManager.EFFECT specialPlayEffect = C2DEffectManager.EFFECT.TE_SPLAY_NORMAL;
					switch (special_play)
					{
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_RIVAL:
						specialPlayEffect = C2DEffectManager.EFFECT.TE_SPLAY_RIVAL;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_HANDICAP:
						specialPlayEffect = C2DEffectManager.EFFECT.TE_SPLAY_HANDICAP;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_PLAYSTYLE:
						specialPlayEffect = C2DEffectManager.EFFECT.TE_SPLAY_PLAYSTYLE;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_PLAYSTYLE_UPMOST:
						specialPlayEffect = C2DEffectManager.EFFECT.TE_SPLAY_PLAYSTYLE_UPMOST;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_MOO:
						specialPlayEffect = C2DEffectManager.EFFECT.TE_SPLAY_MOO;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_WINNING_STREAK:
						specialPlayEffect = C2DEffectManager.EFFECT.TE_SPLAY_WINNING_STREAK;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_LOOSER:
						specialPlayEffect = C2DEffectManager.EFFECT.TE_SPLAY_LOOSER;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_RANK1:
						specialPlayEffect = C2DEffectManager.EFFECT.TE_SPLAY_RANK1;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_COUNTRY:
						specialPlayEffect = C2DEffectManager.EFFECT.TE_SPLAY_COUNTRY;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_BREAKAWAY:
						specialPlayEffect = C2DEffectManager.EFFECT.TE_SPLAY_BREAKAWAY;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_VIP:
						specialPlayEffect = C2DEffectManager.EFFECT.TE_SPLAY_VIP;
						break;
					default:
						specialPlayEffect = C2DEffectManager.EFFECT.TE_SPLAY_NORMAL;
						break;
					}
					C2DEffectManager.Instance.playEffect(specialPlayEffect);
				}
				break;
			// Only the pass for player index 0 counts the hold down. When it runs out, all four
			// slots advance together, so the panels always leave at the same time.
			case 3:
				if (i == 0)
				{
					delayTime -= delta_time;
					if (delayTime < 0f)
					{
						delayTime = 0f;
						m_state[0]++;
						m_state[1]++;
						m_state[2]++;
						m_state[3]++;
					}
				}
				break;
			case 4:
				if (i == 0)
				{
					CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_PDATAOUT);
				}
				m_state[stPlayerIndex]++;
				break;
			// Starts the 0.5 second slide back off screen. State 6 then steps that move until it
			// is done.
			case 5:
				aniPlayer[stPlayerIndex].SetMove(0.5f, player_intro_pos_in[stPlayerIndex], player_intro_pos_out[stPlayerIndex]);
				m_state[stPlayerIndex]++;
				break;
			case 6:
				vPlayer[stPlayerIndex] = aniPlayer[stPlayerIndex].DoMove(delta_time);
				mUiMgr.setPos(mUserInfo[stPlayerIndex], vPlayer[stPlayerIndex].x, vPlayer[stPlayerIndex].y);
				mUserInfo[stPlayerIndex].gameObject.BroadcastMessage("UpdateTransform");
				if (aniPlayer[stPlayerIndex].Done())
				{
					m_state[stPlayerIndex]++;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Restarts the startup sequence from step 0 for every slot.
	/// </summary>
	public void show_intro()
	{
		for (int i = 0; i < 4; i++)
		{
			m_state[i] = 0;
		}
		bView = true;
		eView = CUiUserInfo.ViewType.VT_STARTUP;
	}

	/// <summary>
	/// Passes the player index minus the local player's index to player_index_in_bound, so the
	/// local player gives an offset of 0.
	/// </summary>
	public sbyte GetStPlayerIndex(int _player_idx)
	{
		CGame cGame = sceneHud.m_scpGame;
		return cGame.player_index_in_bound((sbyte)(_player_idx - cGame.GetMyIndex()));
	}

	/// <summary>
	/// Only m_state[0] is checked. When a sequence is done, on_hide_page switches to VT_GAME, so
	/// later calls return false until another sequence starts. Each completion is therefore
	/// reported once.
	/// </summary>
	public bool animation_done()
	{
		bool result = false;
		switch (eView)
		{
		case CUiUserInfo.ViewType.VT_STARTUP:
			if (m_state[0] >= 7)
			{
				result = true;
				on_hide_page();
				CUtil.Log("@@@ UiUserInfo : startup Done");
			}
			break;
		case CUiUserInfo.ViewType.VT_GUKRESULT:
			if (m_state[0] >= 10)
			{
				result = true;
				on_hide_page();
				for (int i = 0; i < 4; i++)
				{
					// Shows the rank-statistics groups 2 and 3 again, which startup_score hid, and
					// clears group 4.
					mUiMgr.setView(2 + 6 * i, true);
					mUiMgr.setView(3 + 6 * i, true);
					mUiMgr.clearGroup(4 + 6 * i);
				}
				CUtil.Log("@@@ UiUserInfo : guk result Done");
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Moves every panel to its off-screen position and returns to the touch-driven VT_GAME mode.
	/// </summary>
	private void on_hide_page()
	{
		for (int i = 0; i < 4; i++)
		{
			vPlayer[i] = player_intro_pos_out[i];
			mUiMgr.setPos(mUserInfo[i], vPlayer[i].x, vPlayer[i].y);
			mUiMgr.gameObject.BroadcastMessage("UpdateTransform");
		}
		bView = false;
		eView = CUiUserInfo.ViewType.VT_GAME;
	}

	/// <summary>
	/// pos_index must be 0 to 3. The constructor's -1 would make the array index throw.
	/// </summary>
	public void set_player_info(CUiUserInfo.player_info_s player_info)
	{
		int pos_index = player_info.pos_index;
		stPlayer[pos_index] = player_info;
	}

	/// <summary>
	/// Builds the slot's snapshot from the game's player, records the rank counts, then builds the
	/// panel. It needs initUi to have run, because MakeUserInfoView draws through mUiMgr.
	/// </summary>
	public void set_player_info(int _idx, int _pos_idx)
	{
		CGame cGame = sceneHud.m_scpGame;
		if (cGame == null)
		{
			return;
		}
		CPlayer player = cGame.get_player((sbyte)_idx);
		CUiUserInfo.player_info_s playerInfo = new CUiUserInfo.player_info_s(0);
		playerInfo.pos_index = _pos_idx;
		playerInfo.uid = player.uid;
		playerInfo.avatar_title = player.get_title_item();
		playerInfo.country = player.get_country();
		playerInfo.color_index = _idx;
		playerInfo.game_point = player.get_score();
		playerInfo.grade_index = player.get_grade();
		playerInfo.nickname = string.Copy(player.strName);
		playerInfo.play_style = set_play_style(player.get_playstyle());
		playerInfo.wind = player.get_wind();
		stPlayer[_pos_idx] = playerInfo;
		// UpdateRank must come before MakeUserInfoView, because the panel's rank statistics are
		// drawn from rank_count.
		UpdateRank(player, _pos_idx);
		MakeUserInfoView(_pos_idx);
	}

	/// <summary>
	/// Refreshes the game-driven fields of an existing snapshot and redraws only the wind icon.
	/// Nickname, colour and rank counts are left unchanged.
	/// </summary>
	public void update_player_info(int _idx, int _pos_idx)
	{
		CGame cGame = sceneHud.m_scpGame;
		if (cGame == null)
		{
			return;
		}
		CPlayer player = cGame.get_player((sbyte)_idx);
		CUiUserInfo.player_info_s playerInfo = stPlayer[_pos_idx];
		playerInfo.uid = player.uid;
		playerInfo.pre_rank = (GlobalDefines.RANKING_TYPE)player.get_pre_rank();
		playerInfo.rank = (GlobalDefines.RANKING_TYPE)player.get_rank();
		playerInfo.grade_index = player.get_grade();
		playerInfo.game_point = player.get_score();
		playerInfo.play_style = set_play_style(player.get_playstyle());
		playerInfo.wind = player.get_wind();
		playerInfo.avatar_title = player.get_title_item();
		playerInfo.country = player.get_country();
		// Writes the modified struct copy back into stPlayer.
		stPlayer[_pos_idx] = playerInfo;
		SetUserWind(_pos_idx, playerInfo.wind);
	}

	/// <summary>
	/// Fetches the player's four rank counts and copies them into the slot's existing rank_count
	/// array in place.
	/// </summary>
	public void UpdateRank(CPlayer _player, int _pos_idx)
	{
		int[] rankCount = new int[4];
		_player.get_rank_count(rankCount);
		for (int i = 0; i < 4; i++)
		{
			stPlayer[_pos_idx].rank_count[i] = rankCount[i];
		}
	}

	/// <summary>
	/// Maps each wind to its direction image: TON to 3 (east), NAN to 5 (south), SHA to 6 (west)
	/// and PEI to 4 (north). Any other value keeps 3. Group 0 of the slot is cleared first, so only
	/// one wind icon exists at a time.
	/// </summary>
	private void SetUserWind(int _pos_idx, GlobalDefines.MJ_WIND _wind)
	{
		int groupBase = 6 * _pos_idx;
		int viewIdx = 3;
		switch (_wind)
		{
		case GlobalDefines.MJ_WIND.MJW_TON:
			viewIdx = 3;
			break;
		case GlobalDefines.MJ_WIND.MJW_NAN:
			viewIdx = 5;
			break;
		case GlobalDefines.MJ_WIND.MJW_SHA:
			viewIdx = 6;
			break;
		case GlobalDefines.MJ_WIND.MJW_PEI:
			viewIdx = 4;
			break;
		}
		mUiMgr.clearGroup(0 + groupBase);
		mUiMgr.addUi(viewIdx, 0 + groupBase);
		mUiMgr.setParent(null, mUserInfo[_pos_idx], 338f, 8f);
	}

	/// <summary>
	/// Moves every cached photo with this uid, avatar and title alike, and returns true if at least
	/// one matched.
	/// </summary>
	public bool SetUserPhotoPos(uint uid, GameObject go, Vector2 pos)
	{
		bool result = false;
		foreach (CUiPhoto item in m_cPhoto)
		{
			if (item.getUid() == uid)
			{
				item.setPosition(go, pos, 90f);
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Builds the slot's whole panel at its off-screen position, 376 by 204. It adds the
	/// backgrounds and three divider lines, then the avatar and title, the grade and country icons
	/// on the GetUiId manager, the play style, the wind, the nickname and the score. In matchmaking
	/// it also adds the rank statistics.
	/// </summary>
	private void MakeUserInfoView(int _pos_idx)
	{
		CUiUserInfo.player_info_s playerInfo = stPlayer[_pos_idx];
		int groupBase = 6 * _pos_idx;
		float x = player_intro_pos_out[_pos_idx].x;
		float y = player_intro_pos_out[_pos_idx].y;
		mUserInfo[_pos_idx] = mUiMgr.addUiSkin(1, -1, new Rect(x, y, 376f, 204f), new RectOffset(4, 4, 75, 9));
		mUiMgr.addUi(0, -1, 7f, 11f);
		mUiMgr.setParent(null, mUserInfo[_pos_idx]);
		mUiMgr.setSize(null, new Vector2(122f, 162f));
		mUiMgr.addUiBorder(2, -1, new RectOffset(1, 1, 0, 0));
		mUiMgr.setSize(null, new Vector2(234f, 2f), new Vector2(135f, 43f));
		mUiMgr.setParent(null, mUserInfo[_pos_idx]);
		mUiMgr.addUiBorder(2, -1, new RectOffset(1, 1, 0, 0));
		mUiMgr.setSize(null, new Vector2(234f, 2f), new Vector2(135f, 76f));
		mUiMgr.setParent(null, mUserInfo[_pos_idx]);
		mUiMgr.addUiBorder(2, -1, new RectOffset(1, 1, 0, 0));
		mUiMgr.setSize(null, new Vector2(234f, 2f), new Vector2(135f, 111f));
		mUiMgr.setParent(null, mUserInfo[_pos_idx]);
		// Runs before the title search below, so a cached title is moved onto this panel in both
		// places.
		set_avata_image(playerInfo.uid, _pos_idx);
		bool titleFound = false;
		foreach (CUiPhoto item in m_cPhoto)
		{
			if (item.getUid() == playerInfo.uid && item.getType() == CUiPhoto.eType.PT_TITLE)
			{
				item.setPosition(mUserInfo[_pos_idx].gameObject, CUSTOM_PHOTO_POS);
				titleFound = true;
			}
		}
		// A title image is loaded only when avatar_title is positive and no title for this uid is
		// cached yet. The image name is padded to three digits.
		if (playerInfo.avatar_title > 0 && !titleFound)
		{
			CUiPhoto titlePhoto = new CUiPhoto();
			titlePhoto.setUid(playerInfo.uid);
			titlePhoto.setType(CUiPhoto.eType.PT_TITLE);
			titlePhoto.setPhoto(CResourceManager.Instance.Load(string.Format("UiImage/common/Title/title_{0:D3}", playerInfo.avatar_title), "png") as Texture2D);
			titlePhoto.setPosition(mUserInfo[_pos_idx].gameObject, CUSTOM_PHOTO_POS);
			m_cPhoto.Add(titlePhoto);
		}
		CUiBase id = sceneHud.GetUiId();
		int gradeViewID = (int)CGlobal.GET_GRADE_UI_ID((GlobalDefines.UserLevelType)playerInfo.grade_index);
		id.addUi(gradeViewID, 0);
		id.setParent(null, mUserInfo[_pos_idx], 135f, 11f);
		int countryViewID = (int)CGlobal.GET_COUNNTRY_UI_ID((GlobalDefines.COUNTRY)playerInfo.country);
		id.addUi(countryViewID, 0);
		id.setParent(null, mUserInfo[_pos_idx], 197f, 11f);
		// play_style holds a UI_USER image index from set_play_style. The icon is drawn at 0.8
		// scale.
		GUIQuadObj playStyleIcon = mUiMgr.addUi(playerInfo.play_style, -1);
		mUiMgr.setParent(null, mUserInfo[_pos_idx], 229f, 11f);
		playStyleIcon.Scale = new Vector2(0.8f, 0.8f);
		SetUserWind(_pos_idx, playerInfo.wind);
		goID[_pos_idx] = sceneHud.AddText(mUserInfo[_pos_idx].gameObject, playerInfo.nickname, new Vector2(369f, 49f), TextAnchor.UpperRight);
		int numberLeft = 0;
		// The score digits are right-aligned at x 369. setNumber returns the left edge, and the
		// point icon goes 25 to the left of it.
		CQuadGroup numberGroup = mUiMgr.readyNumber(15, 1 + groupBase);
		numberLeft = numberGroup.setNumber(playerInfo.game_point, new Vector2(369f, 81f), 18, CQuadGroup.ALIGN.RIGHT);
		numberGroup.setGroupParent(mUserInfo[_pos_idx]);
		mUiMgr.addUi(25, 1 + groupBase);
		mUiMgr.setParent(null, mUserInfo[_pos_idx], numberLeft - 25, 79f);
		// Rank statistics appear only in matchmaking. They show the total number of games, one
		// gauge segment per finishing rank, and a percentage under each rank.
		if (sceneHud.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING)
		{
			mUiMgr.addUi(53, 2 + groupBase);
			mUiMgr.setParent(null, mUserInfo[_pos_idx], 134f, 117f);
			int totalGames = 0;
			foreach (int count in playerInfo.rank_count)
			{
				totalGames += count;
			}
			numberGroup = mUiMgr.readyNumber(58, 3 + groupBase);
			numberLeft = numberGroup.setNumber(totalGames, new Vector2(204f, 117f), 0, CQuadGroup.ALIGN.LEFT);
			numberGroup.setGroupParent(mUserInfo[_pos_idx]);
			mUiMgr.addUi(68, 2 + groupBase);
			mUiMgr.setParent(null, mUserInfo[_pos_idx], numberLeft, 116f);
			int percent = 0;
			float barWidth = 0f;
			int rankIdx = 0;
			int percentSum = 0;
			int barX = 0;
			// Each rank's percentage is count * 100 / total, rounded down. It is raised by one
			// when the per-mille value's last digit is above 5, so a remainder of exactly .5
			// rounds down. For example, counts 3, 1, 1, 2 out of 7 give 428 per mille, hence 43,
			// then 14 and 14.
			for (; rankIdx < 4; rankIdx++)
			{
				percent = 0;
				if (totalGames != 0 && playerInfo.rank_count[rankIdx] != 0)
				{
					if (rankIdx != 3)
					{
						percent = playerInfo.rank_count[rankIdx] * 100 / totalGames;
						int perMille = playerInfo.rank_count[rankIdx] * 1000 / totalGames;
						if (perMille % 10 > 5)
						{
							percent++;
						}
						// Gauge widths are 1.64 px per percent, about 164 px for 100%, starting at
						// x 200 with a 1 px gap after each segment. In the example above, the
						// widths are 70, 22 and 22, so barX ends at 117.
						barWidth = percent * 1.64f;
						GUIQuadObj rankBar = mUiMgr.addUiBorder(54 + rankIdx, 2 + groupBase, new RectOffset(1, 1, 0, 0));
						mUiMgr.setSize(rankBar, new Vector2((int)barWidth, 19f), new Vector2(200 + barX, 152f));
						mUiMgr.setParent(rankBar, mUserInfo[_pos_idx]);
						percentSum += percent;
						barX += (int)barWidth;
						barX++;
					}
					else if (playerInfo.rank_count[rankIdx] != 0)
					{
						percent = 100 - percentSum;
						GUIQuadObj lastRankBar = mUiMgr.addUiBorder(54 + rankIdx, 2 + groupBase, new RectOffset(1, 1, 0, 0));
						mUiMgr.setSize(lastRankBar, new Vector2(164 - barX, 19f), new Vector2(200 + barX, 152f));
						mUiMgr.setParent(lastRankBar, mUserInfo[_pos_idx]);
					}
				}
				// Each rank's number is appended to group 3 at x 148 + 61 * rank, and the percent
				// sign is placed at the returned edge. Ranks with a count of 0 still show 0.
				numberGroup = mUiMgr.readyNumber(70, 3 + groupBase);
				numberLeft = numberGroup.addNumber(percent, new Vector2(148 + rankIdx * 61, 180f), 0, CQuadGroup.ALIGN.LEFT);
				mUiMgr.addUi(69, 2 + 6 * _pos_idx);
				mUiMgr.setParent(null, mUserInfo[_pos_idx], numberLeft, 180f);
			}
		}
	}

	/// <summary>
	/// Turns a play-style type into its UI_USER icon index. Types not listed fall back to
	/// USER_PLAYSTYLE_BUM.
	/// </summary>
	private int set_play_style(GlobalDefines.MJ_PLAYSTYLE_TYPE _type)
	{
		CUiUserInfo.UI_USER result = CUiUserInfo.UI_USER.USER_PLAYSTYLE_BUM;
		switch (_type)
		{
		case GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_BALANCE:
			result = CUiUserInfo.UI_USER.USER_PLAYSTYLE_BUM;
			break;
		case GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_OFFENSIVE:
			result = CUiUserInfo.UI_USER.USER_PLAYSTYLE_GONG;
			break;
		case GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_DEFENSIVE:
			result = CUiUserInfo.UI_USER.USER_PLAYSTYLE_BANG;
			break;
		case GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_TATICAL:
			result = CUiUserInfo.UI_USER.USER_PLAYSTYLE_CHECK;
			break;
		case GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_UPMOST_OFFENSIVE:
			result = CUiUserInfo.UI_USER.USER_PLAYSTYLE_MENG;
			break;
		case GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_UPMOST_DEFENSIVE:
			result = CUiUserInfo.UI_USER.USER_PLAYSTYLE_SU;
			break;
		case GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_UPMOST_TATICAL:
			result = CUiUserInfo.UI_USER.USER_PLAYSTYLE_GUE;
			break;
		}
		return (int)result;
	}

	/// <summary>
	/// Draws the slot's avatar. A player who uses a photo gets a cached or newly decoded 120 by 160
	/// photo. Otherwise, or when no photo texture can be found, a preset avatar from the GetUiId
	/// manager is used.
	/// </summary>
	public void set_avata_image(uint uid, int _pos_idx)
	{
		CPlayer cPlayer = sceneHud.m_scpGame.get_player(uid);
		int posIdx = _pos_idx;
		CUiBase id = sceneHud.GetUiId();
		// Drops any preset avatar already drawn for this slot, so a redraw does not stack two.
		if (m_objPhoto[posIdx] != null)
		{
			id.removeUi(m_objPhoto[posIdx]);
			m_objPhoto[posIdx] = null;
		}
		bool customPhotoUsed = false;
		if (cPlayer.get_use_photo())
		{
			bool avatarPhotoExists = false;
			// Moves this uid's cached images onto the current panel. A cached avatar photo ends
			// the method here, so no preset is drawn.
			foreach (CUiPhoto item in m_cPhoto)
			{
				if (item.getUid() == uid)
				{
					item.setPosition(mUserInfo[posIdx].gameObject, CUSTOM_PHOTO_POS);
					if (item.getType() == CUiPhoto.eType.PT_AVATA)
					{
						avatarPhotoExists = true;
					}
				}
			}
			if (avatarPhotoExists)
			{
				return;
			}
			GlobalDefines.ClientMatchUserInfo clientMatchUserInfo = null;
			GlobalDefines.GAME_MODE_TYPE gameMode = sceneHud.m_scpGlobal.gameMode;
			// Photo data comes from the match user list in matchmaking, and otherwise only for the
			// local player while logged in. Anyone else gets a logged error and the preset avatar.
			if (gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING)
			{
				clientMatchUserInfo = sceneHud.m_scpGlobal.FindMatchUserInfo(uid);
			}
			else if (uid == sceneHud.m_scpGame.GetMyUID() && sceneHud.m_scpGlobal.IsLogIn())
			{
				clientMatchUserInfo = sceneHud.m_scpGlobal.m_myUserInfo;
			}
			Texture2D photoTexture = null;
			if (clientMatchUserInfo != null)
			{
				if (clientMatchUserInfo.m_bUsePhotoImage)
				{
					if (uid == sceneHud.m_scpGame.GetMyUID())
					{
						photoTexture = sceneHud.m_scpGlobal.m_txtrMyPhoto;
					}
					else
					{
						// LoadImage replaces the 120 by 160 placeholder with the decoded image
						// data.
						photoTexture = new Texture2D(120, 160, TextureFormat.RGB24, false);
						photoTexture.LoadImage(clientMatchUserInfo.m_photoData);
					}
				}
			}
			else
			{
				CUtil.LogError("CUiUserInfo::set_avata_image => Can't Find info !! uid : " + uid);
			}
			if (photoTexture != null)
			{
				CUiPhoto avatarPhoto = new CUiPhoto();
				avatarPhoto.setUid(uid);
				avatarPhoto.setType(CUiPhoto.eType.PT_AVATA);
				avatarPhoto.setPhoto(photoTexture);
				avatarPhoto.setSize(new Vector2(120f, 160f));
				avatarPhoto.setPosition(mUserInfo[posIdx].gameObject, CUSTOM_PHOTO_POS);
				m_cPhoto.Add(avatarPhoto);
				customPhotoUsed = true;
			}
			else
			{
				CUtil.LogError("CUiUserInfo::set_avata_image => Can't Find Avata Image !! uid : " + uid);
			}
		}
		// The preset index is the player's image number, raised to 0 if negative, plus 72. For
		// example, image 3 gives 75 and -1 gives 72.
		if (!customPhotoUsed)
		{
			int presetAvatarIdx = cPlayer.get_image_num();
			if (presetAvatarIdx < 0)
			{
				presetAvatarIdx = 0;
			}
			presetAvatarIdx += 72;
			m_objPhoto[posIdx] = id.addUi(presetAvatarIdx, 0, CUSTOM_PHOTO_POS.x, CUSTOM_PHOTO_POS.y);
			id.setParent(null, mUserInfo[posIdx]);
		}
	}

	private void OnGUI()
	{
		if (!bView)
		{
			return;
		}
	}

	/// <summary>
	/// Shows or hides the slot's nickname text, if the slot has one.
	/// </summary>
	private void SetViewID(int _idx, bool _view)
	{
		if (!(goID[_idx] == null))
		{
			goID[_idx].active = _view;
		}
	}

	/// <summary>
	/// Parks every cached photo on this component's object at slot 0's off-screen position, clears
	/// all groups and group 0 of the GetUiId manager, and forgets the nickname objects. m_cPhoto
	/// keeps its entries.
	/// </summary>
	public void clean_up()
	{
		// The photos are moved rather than released, so they survive for reuse by uid.
		foreach (CUiPhoto item in m_cPhoto)
		{
			item.setPosition(base.gameObject, player_intro_pos_out[0]);
		}
		if (mUiMgr != null)
		{
			mUiMgr.clearGroups();
		}
		CUiBase id = sceneHud.GetUiId();
		if (id != null)
		{
			id.clearGroup(0);
		}
		for (int i = 0; i < goID.Length; i++)
		{
			goID[i] = null;
		}
	}

	/// <summary>
	/// Prepares the round-result sequence. It resets every slot to step 0 and hides the rank
	/// statistics. It then sorts players into winners and losers and records each one's state,
	/// score, rank change, balance and share of the richi and tsumi sticks, all by slot.
	/// UpdateGukResult then plays this data.
	/// </summary>
	public void startup_score()
	{
		for (int i = 0; i < 4; i++)
		{
			m_state[i] = 0;
			stPlayer[i].init_result();
			mUiMgr.setView(2 + 6 * i, false);
			mUiMgr.setView(3 + 6 * i, false);
		}
		bView = true;
		eView = CUiUserInfo.ViewType.VT_GUKRESULT;
		int winKind = 0;
		int discarderIdx = -1;
		mIdxWinner.Clear();
		mIdxLoser.Clear();
		CGame cGame = sceneHud.m_scpGame;
		for (int j = 0; j < 4; j++)
		{
			CPlayer player = cGame.get_player((sbyte)j);
			sbyte stPlayerIndex = GetStPlayerIndex(j);
			GlobalDefines.MJ_WINNER_STATE winnerState = GlobalDefines.MJ_WINNER_STATE.MJPS_NONE;
			// When a hand is won, ron and tsumo winners are listed as winners and a pao player is
			// marked PO. Losers are added later, in the stick split.
			if (cGame.get_ryuukouku_type() == GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_NONE)
			{
				for (sbyte winnerIdx = 0; winnerIdx < cGame.GetPlayerWinnerCount(); winnerIdx++)
				{
					CGame.mj_winner_s playerWinner = cGame.GetPlayerWinner(winnerIdx);
					if (j == playerWinner.m_player_index)
					{
						if (playerWinner.m_winner_state == GlobalDefines.MJ_WINNER_STATE.MJPS_RON)
						{
							winnerState = GlobalDefines.MJ_WINNER_STATE.MJPS_RON;
							// winKind records the win kind for the stick split below: 1 means ron, 3
							// means tsumo-like (tsumo or nagashi). Only the last winner seen sets
							// it.
							winKind = 1;
							discarderIdx = cGame.GetPlayerLoser();
							mIdxWinner.Add(stPlayerIndex);
						}
						else if (playerWinner.m_winner_state == GlobalDefines.MJ_WINNER_STATE.MJPS_TSUMO)
						{
							winnerState = GlobalDefines.MJ_WINNER_STATE.MJPS_TSUMO;
							winKind = 3;
							mIdxWinner.Add(stPlayerIndex);
						}
					}
					else if (j == playerWinner.m_player_pao)
					{
						winnerState = GlobalDefines.MJ_WINNER_STATE.MJPS_PO;
					}
				}
				// The game's loser is marked DEFEAT only if it holds no other state.
				if (winnerState == GlobalDefines.MJ_WINNER_STATE.MJPS_NONE && j == cGame.GetPlayerLoser())
				{
					winnerState = GlobalDefines.MJ_WINNER_STATE.MJPS_DEFEAT;
				}
			}
			else if (cGame.get_ryuukouku_type() == GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_NAGASHIMANKAN)
			{
				// In a nagashi draw, nagashi winners count as winners. Everyone else is a loser
				// and shows tenpai or noten.
				for (sbyte winnerIdx = 0; winnerIdx < cGame.GetPlayerWinnerCount(); winnerIdx++)
				{
					CGame.mj_winner_s playerWinner = cGame.GetPlayerWinner(winnerIdx);
					if (j == playerWinner.m_player_index && playerWinner.m_winner_state == GlobalDefines.MJ_WINNER_STATE.MJPS_NAGASHI)
					{
						winnerState = GlobalDefines.MJ_WINNER_STATE.MJPS_NAGASHI;
						winKind = 3;
						mIdxWinner.Add(stPlayerIndex);
					}
				}
				if (winnerState == GlobalDefines.MJ_WINNER_STATE.MJPS_NONE)
				{
					mIdxLoser.Add(stPlayerIndex);
					winnerState = ((!player.get_tenpai()) ? GlobalDefines.MJ_WINNER_STATE.MJPS_NOTEN : GlobalDefines.MJ_WINNER_STATE.MJPS_TENPAI);
				}
			}
			else if (player.get_tenpai())
			{
				// In any other draw, tenpai players are winners and noten players are losers, and
				// winKind stays 0, so no sticks are split.
				winnerState = GlobalDefines.MJ_WINNER_STATE.MJPS_TENPAI;
				mIdxWinner.Add(stPlayerIndex);
			}
			else
			{
				winnerState = GlobalDefines.MJ_WINNER_STATE.MJPS_NOTEN;
				mIdxLoser.Add(stPlayerIndex);
			}
			// Results are stored by slot, while the game is read by player index.
			stPlayer[stPlayerIndex].pre_rank = (GlobalDefines.RANKING_TYPE)player.get_pre_rank();
			stPlayer[stPlayerIndex].rank = (GlobalDefines.RANKING_TYPE)player.get_rank();
			stPlayer[stPlayerIndex].game_point = player.get_score();
			stPlayer[stPlayerIndex].balance = player.get_balance();
			stPlayer[stPlayerIndex].winner_state = winnerState;
		}
		// Shares are taken from the first winner only. With ron, the discarder pays 300 per tsumi
		// (tsumiCount), and the winner takes that plus 1000 per richi stick (richiCount). Otherwise each of
		// the other three pays 100 per tsumi. Example: tsumiCount 2 and richiCount 1 under ron gives -600 and
		// +1600.
		if (winKind != 0)
		{
			CGame.mj_winner_s firstWinner = cGame.GetPlayerWinner(0);
			int tsumiCount = firstWinner.m_score100;
			int richiCount = firstWinner.m_score1000;
			sbyte slot;
			if (winKind == 1)
			{
				slot = GetStPlayerIndex(discarderIdx);
				stPlayer[slot].richi_tumi_score = -(tsumiCount * 300);
				mIdxLoser.Add(slot);
				slot = GetStPlayerIndex(firstWinner.m_player_index);
				stPlayer[slot].richi_tumi_score = richiCount * 1000 + tsumiCount * 300;
			}
			else
			{
				for (sbyte playerIdx = 0; playerIdx < 4; playerIdx++)
				{
					if (firstWinner.m_player_index == playerIdx)
					{
						slot = GetStPlayerIndex(firstWinner.m_player_index);
						stPlayer[slot].richi_tumi_score = richiCount * 1000 + tsumiCount * 300;
					}
					else
					{
						slot = GetStPlayerIndex(playerIdx);
						stPlayer[slot].richi_tumi_score = -(tsumiCount * 100);
						mIdxLoser.Add(slot);
					}
				}
			}
		}
		// Hides the tile set while the result panels are up, and clears the per-slot rank-change
		// sound flags.
		sceneHud.GetUiTileSet().SetTilesShow(false);
		for (int k = 0; k < m_playRankChangeSound.Length; k++)
		{
			m_playRankChangeSound[k] = false;
		}
	}

	/// <summary>
	/// Fills every slot with fixed sample results instead of reading the game. Winners and losers
	/// are set by the sign of balance. Each score is 20000 + balance + sticks, so slot 3 gets 20000
	/// + 1500 + 4900 = 26400.
	/// </summary>
	public void test_startup_score()
	{
		for (int i = 0; i < 4; i++)
		{
			m_state[i] = 0;
			stPlayer[i].init_result();
			mUiMgr.setView(2 + 6 * i, false);
			mUiMgr.setView(3 + 6 * i, false);
		}
		bView = true;
		eView = CUiUserInfo.ViewType.VT_GUKRESULT;
		stPlayer[0].balance = -7700;
		stPlayer[0].richi_tumi_score = -100;
		stPlayer[1].balance = -16100;
		stPlayer[1].richi_tumi_score = -100;
		stPlayer[2].balance = -8300;
		stPlayer[2].richi_tumi_score = -100;
		stPlayer[3].balance = 1500;
		stPlayer[3].richi_tumi_score = 4900;
		mIdxWinner.Clear();
		mIdxLoser.Clear();
		for (sbyte slot = 0; slot < 4; slot++)
		{
			if (stPlayer[slot].balance > 0)
			{
				mIdxWinner.Add(slot);
			}
			else if (stPlayer[slot].balance < 0)
			{
				mIdxLoser.Add(slot);
			}
		}
		stPlayer[0].pre_rank = GlobalDefines.RANKING_TYPE.RANKING_2ND;
		stPlayer[0].rank = GlobalDefines.RANKING_TYPE.RANKING_1ST;
		stPlayer[0].game_point = 20000 + stPlayer[0].balance + stPlayer[0].richi_tumi_score;
		stPlayer[1].pre_rank = GlobalDefines.RANKING_TYPE.RANKING_3RD;
		stPlayer[1].rank = GlobalDefines.RANKING_TYPE.RANKING_2ND;
		stPlayer[1].game_point = 20000 + stPlayer[1].balance + stPlayer[1].richi_tumi_score;
		stPlayer[2].pre_rank = GlobalDefines.RANKING_TYPE.RANKING_4TH;
		stPlayer[2].rank = GlobalDefines.RANKING_TYPE.RANKING_3RD;
		stPlayer[2].game_point = 20000 + stPlayer[2].balance + stPlayer[2].richi_tumi_score;
		stPlayer[3].pre_rank = GlobalDefines.RANKING_TYPE.RANKING_1ST;
		stPlayer[3].rank = GlobalDefines.RANKING_TYPE.RANKING_4TH;
		stPlayer[3].game_point = 20000 + stPlayer[3].balance + stPlayer[3].richi_tumi_score;
	}

	/// <summary>
	/// Result state machine, run once per frame. Each slot slides in showing its pre-round score.
	/// The point changes then move as bars between winners and losers. After that come the new
	/// scores and stick shares, the rank-out and rank-remain effects, and the slide-out. Finally
	/// the slot jumps to 10. The shared steps advance all four slots together on the pass for
	/// player index 0.
	/// </summary>
	private void UpdateGukResult(float delta_time)
	{
		Vector2 scorePos = new Vector2(369f, 81f);
		bool soundPlayed = false;
		int numberLeft = 0;
		int winnerCursor = 0;
		int playerIdx = 0;
		CQuadGroup numberGroup;
		// Loops over player indices 0..3; playerIdx is the player index, and the slot comes from
		// GetStPlayerIndex, so "playerIdx == 0" means the local player's pass, not slot 0.
		while (true)
		{
			if (playerIdx >= 4)
			{
				return;
			}
			int stPlayerIndex = GetStPlayerIndex(playerIdx);
			CUiUserInfo.player_info_s playerInfo = stPlayer[stPlayerIndex];
			int groupBase = 6 * stPlayerIndex;
			switch (m_state[stPlayerIndex])
			{
			case 0:
				vPlayer[stPlayerIndex] = player_intro_pos_out[stPlayerIndex];
				aniPlayer[stPlayerIndex].SetMove(0.5f, player_intro_pos_out[stPlayerIndex], player_intro_pos_in[stPlayerIndex]);
				numberGroup = mUiMgr.getGroup(1 + groupBase);
				// Shows the score before this round's balance. For example, game_point 26400 with
				// balance 1500 shows 24900.
				numberLeft = numberGroup.setNumber(playerInfo.game_point - playerInfo.balance, new Vector2(scorePos.x, scorePos.y), 18, CQuadGroup.ALIGN.RIGHT);
				numberGroup.setGroupParent(mUserInfo[stPlayerIndex]);
				mUiMgr.addUi(25, 1 + groupBase, 0f, 0f);
				mUiMgr.setParent(null, mUserInfo[stPlayerIndex], numberLeft - 25, scorePos.y - 2f);
				m_state[stPlayerIndex]++;
				if (playerIdx == 0)
				{
					CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_PDATAIN);
				}
				break;
			case 1:
				vPlayer[stPlayerIndex] = aniPlayer[stPlayerIndex].DoMove(delta_time);
				mUiMgr.setPos(mUserInfo[stPlayerIndex], vPlayer[stPlayerIndex].x, vPlayer[stPlayerIndex].y);
				mUserInfo[stPlayerIndex].gameObject.BroadcastMessage("UpdateTransform");
				if (aniPlayer[stPlayerIndex].Done())
				{
					m_state[stPlayerIndex]++;
					// winnerCursor is local and restarts at 0 on each call, so losers reaching
					// step 2 in the same frame take winners 0, 1 and so on in player-index order.
					winnerCursor = 0;
				}
				break;
			// Sets a hold of at least 2 seconds and shows each slot's change in group 5, 30 above
			// the score, with plus digits for gainers and minus digits for losers. The hold is
			// stretched to the longest move-bar duration.
			case 2:
				delayTime = 2f;
				m_state[stPlayerIndex]++;
				if (playerInfo.balance > 0)
				{
					numberGroup = mUiMgr.readyNumber(38, 5 + groupBase);
					numberGroup.setNumber((playerInfo.balance - playerInfo.richi_tumi_score) * -1, Vector2.zero, 18, CQuadGroup.ALIGN.RIGHT);
					numberGroup.setGroupParent(mUserInfo[stPlayerIndex], (int)scorePos.x, (int)scorePos.y - 30);
					SetViewID(stPlayerIndex, false);
				}
				else if (playerInfo.balance < 0)
				{
					// handPoints is the loss without sticks. For example, -7700 - (-100) = -7600,
					// and the bar carries 7600.
					int handPoints = playerInfo.balance - playerInfo.richi_tumi_score;
					numberGroup = mUiMgr.readyNumber(27, 5 + groupBase);
					numberGroup.setNumber(handPoints, Vector2.zero, 18, CQuadGroup.ALIGN.RIGHT);
					numberGroup.setGroupParent(mUserInfo[stPlayerIndex], (int)scorePos.x, (int)scorePos.y - 30);
					SetViewID(stPlayerIndex, false);
					float barDuration = 0f;
					// With one winner, the bar runs from that winner. With exactly two losers,
					// each loser pairs with the next winner. Otherwise every winner with a
					// positive balance sends a bar of its own gain without sticks.
					if (mIdxWinner.Count == 1)
					{
						barDuration = C2DEffectManager.Instance.showMoveBar(handPoints * -1, mIdxWinner[0], stPlayerIndex);
					}
					else if (mIdxLoser.Count == 2)
					{
						barDuration = C2DEffectManager.Instance.showMoveBar(handPoints * -1, mIdxWinner[winnerCursor++], stPlayerIndex);
					}
					else
					{
						for (int i = 0; i < mIdxWinner.Count; i++)
						{
							CUiUserInfo.player_info_s winnerInfo = stPlayer[mIdxWinner[i]];
							if (winnerInfo.balance > 0)
							{
								handPoints = winnerInfo.balance - winnerInfo.richi_tumi_score;
								barDuration = C2DEffectManager.Instance.showMoveBar(handPoints, mIdxWinner[i], stPlayerIndex);
								if (delayTime < barDuration)
								{
									delayTime = barDuration;
								}
							}
						}
					}
					if (delayTime < barDuration)
					{
						delayTime = barDuration;
					}
					// soundPlayed is local to this call, so the loss sounds play at most once per frame
					// even when several losers enter this step together.
					if (!soundPlayed)
					{
						soundPlayed = true;
						CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_BEEPNEGATIVE);
						CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_NUMBERDOWN);
						CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_STICKMOVE);
					}
				}
				else
				{
					mUiMgr.clearGroup(5 + groupBase);
					SetViewID(stPlayerIndex, true);
				}
				// A pao slot gets an extra effect whose position depends on the slot: z +210, x
				// -280, z -210 or x +280.
				if (playerInfo.winner_state == GlobalDefines.MJ_WINNER_STATE.MJPS_PO)
				{
					Vector3 paoPos = Vector3.zero;
					switch (stPlayerIndex)
					{
					case 0:
						paoPos.z = 210f;
						break;
					case 1:
						paoPos.x = -280f;
						break;
					case 2:
						paoPos.z = -210f;
						break;
					case 3:
						paoPos.x = 280f;
						break;
					}
					C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GUKRESULT_PAO_REMAIN, paoPos);
					CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_LIABILITY);
				}
				break;
			// Waits for the pass for player index 0 and for every move bar to finish. It then sets
			// a 1 second hold, advances all slots and redraws each final score. A score of 0 or
			// less triggers the cold-game effect. Each slot's stick share is shown in group 5.
			case 3:
				if (playerIdx != 0 || !C2DEffectManager.Instance.isMoveBarDone())
				{
					break;
				}
				C2DEffectManager.Instance.ClearMoveBar();
				delayTime = 1f;
				m_state[0]++;
				m_state[1]++;
				m_state[2]++;
				m_state[3]++;
				for (sbyte b = 0; b < 4; b++)
				{
					sbyte slotIdx = GetStPlayerIndex(b);
					int slotGroupBase = 6 * slotIdx;
					if (stPlayer[slotIdx].game_point <= 0)
					{
						Vector3 coldGamePos = Vector3.zero;
						switch (slotIdx)
						{
						case 0:
							coldGamePos.z = 210f;
							break;
						case 1:
							coldGamePos.x = -280f;
							break;
						case 2:
							coldGamePos.z = -210f;
							break;
						case 3:
							coldGamePos.x = 280f;
							break;
						}
						C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GUKRESULT_COLDGAME_REMAIN, coldGamePos);
						CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_MIDRESBURSTOUT);
					}
					numberGroup = mUiMgr.getGroup(1 + slotGroupBase);
					numberLeft = numberGroup.setNumber(stPlayer[slotIdx].game_point, new Vector2(scorePos.x, scorePos.y), 18, CQuadGroup.ALIGN.RIGHT);
					numberGroup.setGroupParent(mUserInfo[slotIdx]);
					mUiMgr.addUi(25, 1 + slotGroupBase, numberLeft - 25, scorePos.y - 2f);
					mUiMgr.setParent(null, mUserInfo[slotIdx]);
					// Only one slot's stick icons can remain, because SetRichiTumiUi clears the
					// previous icons before drawing new ones. The gain sounds play at most once
					// per call.
					if (stPlayer[slotIdx].richi_tumi_score > 0)
					{
						mUiMgr.setNumber(5 + slotGroupBase, stPlayer[slotIdx].richi_tumi_score * -1, Vector2.zero, 18, CQuadGroup.ALIGN.RIGHT);
						numberGroup = mUiMgr.getGroup(5 + slotGroupBase);
						numberGroup.setGroupParent(mUserInfo[slotIdx], (int)scorePos.x, (int)scorePos.y - 30);
						SetViewID(slotIdx, false);
						if (!soundPlayed)
						{
							soundPlayed = true;
							CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_BEEPPOSITIVE);
							CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_NUMBERUP);
						}
						SetRichiTumiUi(mUserInfo[slotIdx].gameObject, stPlayer[slotIdx].richi_tumi_score);
					}
					else if (stPlayer[slotIdx].richi_tumi_score < 0)
					{
						mUiMgr.setNumber(5 + slotGroupBase, stPlayer[slotIdx].richi_tumi_score, Vector2.zero, 18, CQuadGroup.ALIGN.RIGHT);
						numberGroup = mUiMgr.getGroup(5 + slotGroupBase);
						numberGroup.setGroupParent(mUserInfo[slotIdx], (int)scorePos.x, (int)scorePos.y - 30);
						SetViewID(slotIdx, false);
					}
					else
					{
						mUiMgr.clearGroup(5 + slotGroupBase);
						SetViewID(slotIdx, true);
					}
				}
				break;
			// After the 1 second hold, this sets a 3 second hold, clears groups 4 and 5, shows the
			// nicknames again, removes the stick icons and plays each slot's rank-out effect for
			// its previous rank.
			case 4:
				if (playerIdx == 0)
				{
					delayTime -= delta_time;
					if (delayTime < 0f)
					{
						delayTime = 3f;
						m_state[0]++;
						m_state[1]++;
						m_state[2]++;
						m_state[3]++;
						for (int j = 0; j < 4; j++)
						{
							mUiMgr.clearGroup(5 + 6 * j);
							mUiMgr.clearGroup(4 + 6 * j);
							SetViewID(j, true);
						}
						ClearRichiTumiUi();
						// Declared outside the loop, so an unlisted pre_rank reuses the previous
						// slot's effect, or RANK01_OUT for the first slot.
						C2DEffectManager.EFFECT rankOutEffect = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK01_OUT;
						for (int k = 0; k < 4; k++)
						{
							int slotIdx = GetStPlayerIndex(k);
							CUiUserInfo.player_info_s rankOutInfo = stPlayer[slotIdx];
							switch (rankOutInfo.pre_rank)
							{
							case GlobalDefines.RANKING_TYPE.RANKING_1ST:
								rankOutEffect = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK01_OUT;
								break;
							case GlobalDefines.RANKING_TYPE.RANKING_3RD:
								rankOutEffect = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK03_OUT;
								break;
							case GlobalDefines.RANKING_TYPE.RANKING_2ND:
								rankOutEffect = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK02_OUT;
								break;
							case GlobalDefines.RANKING_TYPE.RANKING_4TH:
							case GlobalDefines.RANKING_TYPE.RANKING_COLDGAME:
								rankOutEffect = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK04_OUT;
								break;
							}
							// The effect position comes from the panel's local position. For
							// example, x 292 and y 428 give x 503 and z -630.5.
							int effectOffsetX = -269;
							Vector3 rankOutPos = new Vector3(480f + mUserInfo[slotIdx].transform.localPosition.x + effectOffsetX, 0f, -320f - mUserInfo[slotIdx].transform.localPosition.y + 129f - 11.5f);
							C2DEffectManager.Instance.playEffect(rankOutEffect, rankOutPos);
						}
					}
				}
				break;
			// Counts down the 3 second hold. When it runs out, all slots advance and all effects
			// are cleared, and this pass skips the rank check below.
			case 5:
				if (playerIdx == 0)
				{
					delayTime -= delta_time;
					if (delayTime < 0f)
					{
						delayTime = 0f;
						m_state[0]++;
						m_state[1]++;
						m_state[2]++;
						m_state[3]++;
						C2DEffectManager.Instance.clearEffects();
						break;
					}
				}
				// Rank effects appear at staggered times as the hold counts down from 3: 4th and
				// cold game below 2.5, 3rd below 2.2, 2nd below 1.9 and 1st below 1.6. So 4th
				// shows after 0.5 seconds and 1st after 1.4 seconds.
				bool showRankEffect = false;
				C2DEffectManager.EFFECT rankRemainEffect = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK01_REMAIN;
				switch (playerInfo.rank)
				{
				case GlobalDefines.RANKING_TYPE.RANKING_1ST:
					rankRemainEffect = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK01_REMAIN;
					if (delayTime < 1.6f)
					{
						showRankEffect = true;
					}
					break;
				case GlobalDefines.RANKING_TYPE.RANKING_3RD:
					rankRemainEffect = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK03_REMAIN;
					if (delayTime < 2.2f)
					{
						showRankEffect = true;
					}
					break;
				case GlobalDefines.RANKING_TYPE.RANKING_2ND:
					rankRemainEffect = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK02_REMAIN;
					if (delayTime < 1.9f)
					{
						showRankEffect = true;
					}
					break;
				case GlobalDefines.RANKING_TYPE.RANKING_4TH:
				case GlobalDefines.RANKING_TYPE.RANKING_COLDGAME:
					rankRemainEffect = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK04_REMAIN;
					if (delayTime < 2.5f)
					{
						showRankEffect = true;
					}
					break;
				}
				// The existence check keeps the effect from restarting every frame. It also means
				// a second slot with the same rank does not start its effect while one is playing.
				if (showRankEffect && !C2DEffectManager.Instance.isEffectExist(rankRemainEffect))
				{
					int effectOffsetX = -269;
					Vector3 rankRemainPos = new Vector3(480f + mUserInfo[stPlayerIndex].transform.localPosition.x + effectOffsetX, 0f, -320f - mUserInfo[stPlayerIndex].transform.localPosition.y + 129f - 11.5f);
					C2DEffectManager.Instance.playEffect(rankRemainEffect, rankRemainPos);
					if (playerInfo.rank == GlobalDefines.RANKING_TYPE.RANKING_1ST)
					{
						CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_MIDRESRANKCHANGE1);
					}
					else
					{
						CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_MIDRESRANKCHANGE234);
					}
				}
				break;
			// Starts the 0.5 second slide off screen. The next step jumps to 10, which is the
			// value animation_done waits for.
			case 6:
				aniPlayer[stPlayerIndex].SetMove(0.5f, player_intro_pos_in[stPlayerIndex], player_intro_pos_out[stPlayerIndex]);
				m_state[stPlayerIndex]++;
				if (playerIdx == 0)
				{
					CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_PDATAOUT);
				}
				break;
			case 7:
				vPlayer[stPlayerIndex] = aniPlayer[stPlayerIndex].DoMove(delta_time);
				mUiMgr.setPos(mUserInfo[stPlayerIndex], vPlayer[stPlayerIndex].x, vPlayer[stPlayerIndex].y);
				mUserInfo[stPlayerIndex].gameObject.BroadcastMessage("UpdateTransform");
				if (aniPlayer[stPlayerIndex].Done())
				{
					m_state[stPlayerIndex] = 10;
				}
				break;
			}
			playerIdx++;
		}
	}

	/// <summary>
	/// Replaces any earlier stick icons with a stack for _point, 1000 sticks first and then 100
	/// sticks. Each icon sits 12 above the last, starting at (12, 159). For example, 1600 gives one
	/// 1000 stick and six 100 sticks. A remainder under 100 draws nothing.
	/// </summary>
	private void SetRichiTumiUi(GameObject _parent, int _point)
	{
		ClearRichiTumiUi();
		// A null parent or a zero point leaves no icons and plays no sound. A negative point draws
		// no icons but still plays the sound.
		if (_parent == null || _point == 0)
		{
			return;
		}
		string imageDir = "UiImage/common/UiGame/UiResult/";
		Vector2 iconPos = new Vector2(12f, 159f);
		int remaining = _point;
		Dictionary<int, string> stickImages = new Dictionary<int, string>();
		stickImages.Add(1000, "user_point_icon_richibong");
		stickImages.Add(100, "user_point_icon_zumibong");
		foreach (KeyValuePair<int, string> item in stickImages)
		{
			while (remaining >= item.Key)
			{
				remaining -= item.Key;
				CUiPhoto stickIcon = new CUiPhoto();
				stickIcon.setType(CUiPhoto.eType.PT_RANK);
				stickIcon.setPhoto(CResourceManager.Instance.Load(imageDir + item.Value, "png") as Texture2D);
				stickIcon.setPosition(_parent, iconPos);
				mRichiTumiUi.Add(stickIcon);
				iconPos.y -= 12f;
			}
		}
		CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_BONUSSTICK);
	}

	/// <summary>
	/// Releases every stick icon and empties the list, so the next SetRichiTumiUi starts from
	/// nothing.
	/// </summary>
	private void ClearRichiTumiUi()
	{
		foreach (CUiPhoto item in mRichiTumiUi)
		{
			item.release();
		}
		mRichiTumiUi.Clear();
	}
}
