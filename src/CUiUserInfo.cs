using System;
using System.Collections.Generic;
using UnityEngine;

public class CUiUserInfo : MonoBehaviour
{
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

	public enum ViewType
	{
		VT_STARTUP,
		VT_GAME,
		VT_GUKRESULT,
		VT_FINALRESULT
	}

	/// <summary>
	/// Per-slot display state. The int argument only selects this initializing constructor; -1
	/// marks unset indexes and points.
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

		public void init_result()
		{
			balance = 0;
			richi_tumi_score = 0;
			winner_state = GlobalDefines.MJ_WINNER_STATE.MJPS_NONE;
		}
	}

	private const int PLAYER_MAX = 4;

	private Vector2[] player_info_pos = new Vector2[]
	{
		new Vector2(292f, 428f),
		new Vector2(572f, 218f),
		new Vector2(292f, 8f),
		new Vector2(12f, 218f)
	};

	private Vector2[] player_intro_pos_in = new Vector2[]
	{
		new Vector2(292f, 428f),
		new Vector2(572f, 218f),
		new Vector2(292f, 8f),
		new Vector2(12f, 218f)
	};

	private Vector2[] player_intro_pos_out = new Vector2[]
	{
		new Vector2(292f, 828f),
		new Vector2(1172f, 218f),
		new Vector2(292f, -392f),
		new Vector2(-588f, 218f)
	};

	private Vector2 CUSTOM_PHOTO_POS = new Vector2(8f, 12f);

	private bool bView;

	private CUiUserInfo.ViewType eView;

	private int[] m_state = new int[4];

	private CSceneHud sceneHud;

	private CUiBase mUiMgr;

	private GUIQuadObj[] mUserInfo = new GUIQuadObj[4];

	private GUIQuadObj[] m_objPhoto = new GUIQuadObj[4];

	private List<CUiPhoto> m_cPhoto = new List<CUiPhoto>();

	private float delayTime;

	private const int ANI_STEP_STARTUP_MAX = 7;

	private const int ANI_STEP_RESULT_MAX = 10;

	private CUiUserInfo.player_info_s[] stPlayer = new CUiUserInfo.player_info_s[4];

	private Vector2[] vPlayer = new Vector2[4];

	private CNodeMove[] aniPlayer = new CNodeMove[4];

	private GameObject[] goID = new GameObject[4];

	private static int UN_USED = -1;

	private bool[] m_playRankChangeSound = new bool[4];

	private bool bPress;

	private Rect[] m_rcHitArea;

	private bool m_beginHitArea;

	private List<sbyte> mIdxWinner = new List<sbyte>();

	private List<sbyte> mIdxLoser = new List<sbyte>();

	private List<CUiPhoto> mRichiTumiUi = new List<CUiPhoto>();

	public void set_view(bool _value)
	{
		bView = _value;
	}

	/// <summary>
	/// on_hide_page resets eView to VT_GAME, so the final-result type is set again after it.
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

	public void SetSceneHud(CSceneHud _scenehud)
	{
		sceneHud = _scenehud;
		initUi();
	}

	/// <summary>
	/// Group count 25 is COUNT_UI_GROUP: six groups per slot for four slots, plus group 24.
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
		GameObject gameObject = CUtil.FindChild(base.gameObject, "uiUserinfo");
		mUiMgr = (CUiBase)gameObject.GetComponent(typeof(CUiBase));
		mUiMgr.reserveGroup(25);
		mUiMgr.SetLayer(GUIManager.Layers.GUILayer0);
		string text = "UiImage/" + sceneHud.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiGame/";
		mUiMgr.setPackImage(text, "userinfo", "userinfoXml");
	}

	public bool isPressUserInfo()
	{
		return bPress;
	}

	/// <summary>
	/// Hit areas for the side bars (slots 1 and 3) swap width and height and shift by the bar
	/// thickness. This matches bars laid sideways.
	/// </summary>
	private void Start()
	{
		m_rcHitArea = new Rect[4];
		m_rcHitArea[0] = new Rect(sceneHud.vUserBar[0].x, sceneHud.vUserBar[0].y, sceneHud.vUserBarSize.x, sceneHud.vUserBarSize.y);
		m_rcHitArea[1] = new Rect(sceneHud.vUserBar[1].x, sceneHud.vUserBar[1].y - sceneHud.vUserBarSize.x, sceneHud.vUserBarSize.y, sceneHud.vUserBarSize.x);
		m_rcHitArea[2] = new Rect(sceneHud.vUserBar[2].x, sceneHud.vUserBar[2].y, sceneHud.vUserBarSize.x, sceneHud.vUserBarSize.y);
		m_rcHitArea[3] = new Rect(sceneHud.vUserBar[3].x - sceneHud.vUserBarSize.y, sceneHud.vUserBar[3].y, sceneHud.vUserBarSize.y, sceneHud.vUserBarSize.x);
		float num = CUtil.UiWideGab() / 2f;
		for (int i = 0; i < 4; i++)
		{
			Rect[] array = m_rcHitArea;
			int num2 = i;
			array[num2].x += num;
		}
		// Side panels move outward by half the extra width of a wide screen, capped at 60 pixels.
		float num3 = Math.Min(60f, CUtil.UiWideGab() / 2f);
		player_info_pos[1].x += num3;
		player_info_pos[3].x -= num3;
	}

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
		bool flag = CInputManager.Touches.Count > 0;
		if (sceneHud.GetUiDialog().IsShow())
		{
			flag = false;
		}
		switch (eView)
		{
		case CUiUserInfo.ViewType.VT_STARTUP:
			UpdateStartUp(deltaTime);
			break;
		case CUiUserInfo.ViewType.VT_GAME:
			if (sceneHud.m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
			{
				bPress = false;
				if (flag)
				{
					// Touch y is flipped against a 640-high screen to match the top-left origin of
					// the hit rectangles.
					Vector2 retinaPos = CUtil.GetRetinaPos(CInputManager.Touches[0].pos);
					retinaPos.y = 640f - retinaPos.y;
					bool flag2 = false;
					Rect[] array = m_rcHitArea;
					foreach (Rect rect in array)
					{
						if (rect.Contains(retinaPos))
						{
							flag2 = true;
							if (CInputManager.Touches[0].phase == TouchPhase.Began)
							{
								m_beginHitArea = true;
							}
							// Only a touch that began inside a bar opens the panels, so dragging
							// onto a bar does not.
							if (!m_beginHitArea)
							{
								break;
							}
							bPress = true;
							bView = true;
							int num = 0;
							GUIQuadObj[] array2 = mUserInfo;
							foreach (GUIQuadObj gUIQuadObj in array2)
							{
								mUiMgr.setPos(gUIQuadObj, player_info_pos[num].x, player_info_pos[num].y);
								gUIQuadObj.gameObject.BroadcastMessage("UpdateTransform");
								num++;
							}
							break;
						}
					}
					if (!flag2)
					{
						m_beginHitArea = false;
					}
				}
				else
				{
					m_beginHitArea = false;
				}
				// Panels are moved off screen only when the press state changes, not every frame.
				if (bView != bPress)
				{
					bView = bPress;
					if (!bView)
					{
						int num2 = 0;
						GUIQuadObj[] array2 = mUserInfo;
						foreach (GUIQuadObj gUIQuadObj2 in array2)
						{
							mUiMgr.setPos(gUIQuadObj2, player_intro_pos_out[num2].x, player_intro_pos_out[num2].y);
							gUIQuadObj2.gameObject.BroadcastMessage("UpdateTransform");
							num2++;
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
	/// Intro slide in and out. It waits until both result screens finish animating, so the panels
	/// never overlap them.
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
		for (int i = 0; i < 4; i++)
		{
			int stPlayerIndex = GetStPlayerIndex(i);
			switch (m_state[stPlayerIndex])
			{
			case 0:
				vPlayer[stPlayerIndex] = player_intro_pos_out[stPlayerIndex];
				aniPlayer[stPlayerIndex].SetMove(0.5f, player_intro_pos_out[stPlayerIndex], player_intro_pos_in[stPlayerIndex]);
				m_state[stPlayerIndex]++;
				if (i == 0)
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
				}
				break;
			case 2:
				delayTime = 2f;
				m_state[stPlayerIndex]++;
				if (i == 0)
				{
					GameObject gameObject = GameObject.Find("Game");
					CGame cGame = (CGame)gameObject.GetComponent(typeof(CGame));
					GlobalDefines.MJ_SPECIAL_PLAY special_play = cGame.get_special_play();
					// Only special play values 1 to 11 show an effect; values outside that range
					// play none.
					if (0 >= (int)special_play || (int)special_play >= 12)
					{
						break;
					}
					C2DEffectManager.EFFECT eFFECT = C2DEffectManager.EFFECT.TE_SPLAY_NORMAL;
					switch (special_play)
					{
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_RIVAL:
						eFFECT = C2DEffectManager.EFFECT.TE_SPLAY_RIVAL;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_HANDICAP:
						eFFECT = C2DEffectManager.EFFECT.TE_SPLAY_HANDICAP;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_PLAYSTYLE:
						eFFECT = C2DEffectManager.EFFECT.TE_SPLAY_PLAYSTYLE;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_PLAYSTYLE_UPMOST:
						eFFECT = C2DEffectManager.EFFECT.TE_SPLAY_PLAYSTYLE_UPMOST;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_MOO:
						eFFECT = C2DEffectManager.EFFECT.TE_SPLAY_MOO;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_WINNING_STREAK:
						eFFECT = C2DEffectManager.EFFECT.TE_SPLAY_WINNING_STREAK;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_LOOSER:
						eFFECT = C2DEffectManager.EFFECT.TE_SPLAY_LOOSER;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_RANK1:
						eFFECT = C2DEffectManager.EFFECT.TE_SPLAY_RANK1;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_COUNTRY:
						eFFECT = C2DEffectManager.EFFECT.TE_SPLAY_COUNTRY;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_BREAKAWAY:
						eFFECT = C2DEffectManager.EFFECT.TE_SPLAY_BREAKAWAY;
						break;
					case GlobalDefines.MJ_SPECIAL_PLAY.MJ_SPLAY_VIP:
						eFFECT = C2DEffectManager.EFFECT.TE_SPLAY_VIP;
						break;
					default:
						eFFECT = C2DEffectManager.EFFECT.TE_SPLAY_NORMAL;
						break;
					}
					C2DEffectManager.Instance.playEffect(eFFECT);
				}
				break;
			// The local player's pass holds every slot at this step for two seconds, then advances
			// all four at once.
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
	/// Turns a player index into a screen slot relative to the local player, so slot 0 is always
	/// the local player.
	/// </summary>
	public sbyte GetStPlayerIndex(int _player_idx)
	{
		CGame cGame = sceneHud.m_scpGame;
		return cGame.player_index_in_bound((sbyte)(_player_idx - cGame.GetMyIndex()));
	}

	/// <summary>
	/// Returning true also moves the panels off screen and sets the view back to VT_GAME. In the
	/// result case it restores the rank history groups and clears group 4 for every slot.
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
					// Each slot owns six consecutive UI groups starting at 6 * slot: 0 wind, 1
					// score, 2 and 3 rank history, 4 rank, 5 score change. This matches the first
					// values of UI_GROUP.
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

	public void set_player_info(CUiUserInfo.player_info_s player_info)
	{
		int pos_index = player_info.pos_index;
		stPlayer[pos_index] = player_info;
	}

	public void set_player_info(int _idx, int _pos_idx)
	{
		CGame cGame = sceneHud.m_scpGame;
		if (cGame == null)
		{
			return;
		}
		CPlayer player = cGame.get_player((sbyte)_idx);
		CUiUserInfo.player_info_s value = new CUiUserInfo.player_info_s(0);
		value.pos_index = _pos_idx;
		value.uid = player.uid;
		value.avatar_title = player.get_title_item();
		value.country = player.get_country();
		value.color_index = _idx;
		value.game_point = player.get_score();
		value.grade_index = player.get_grade();
		value.nickname = string.Copy(player.strName);
		value.play_style = set_play_style(player.get_playstyle());
		value.wind = player.get_wind();
		stPlayer[_pos_idx] = value;
		UpdateRank(player, _pos_idx);
		MakeUserInfoView(_pos_idx);
	}

	public void update_player_info(int _idx, int _pos_idx)
	{
		CGame cGame = sceneHud.m_scpGame;
		if (cGame == null)
		{
			return;
		}
		CPlayer player = cGame.get_player((sbyte)_idx);
		CUiUserInfo.player_info_s value = stPlayer[_pos_idx];
		value.uid = player.uid;
		value.pre_rank = (GlobalDefines.RANKING_TYPE)player.get_pre_rank();
		value.rank = (GlobalDefines.RANKING_TYPE)player.get_rank();
		value.grade_index = player.get_grade();
		value.game_point = player.get_score();
		value.play_style = set_play_style(player.get_playstyle());
		value.wind = player.get_wind();
		value.avatar_title = player.get_title_item();
		value.country = player.get_country();
		stPlayer[_pos_idx] = value;
		SetUserWind(_pos_idx, value.wind);
	}

	public void UpdateRank(CPlayer _player, int _pos_idx)
	{
		int[] array = new int[4];
		_player.get_rank_count(array);
		for (int i = 0; i < 4; i++)
		{
			stPlayer[_pos_idx].rank_count[i] = array[i];
		}
	}

	private void SetUserWind(int _pos_idx, GlobalDefines.MJ_WIND _wind)
	{
		int num = 6 * _pos_idx;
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
		mUiMgr.clearGroup(0 + num);
		mUiMgr.addUi(viewIdx, 0 + num);
		mUiMgr.setParent(null, mUserInfo[_pos_idx], 338f, 8f);
	}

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
	/// Builds one slot's panel off screen. Items are placed by the addUi index into UI_USER (25 is
	/// the point icon, 53 the recent-rank title, 58 and 70 the rank-number digits).
	/// </summary>
	private void MakeUserInfoView(int _pos_idx)
	{
		CUiUserInfo.player_info_s player_info_s = stPlayer[_pos_idx];
		int num = 6 * _pos_idx;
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
		set_avata_image(player_info_s.uid, _pos_idx);
		bool flag = false;
		foreach (CUiPhoto item in m_cPhoto)
		{
			if (item.getUid() == player_info_s.uid && item.getType() == CUiPhoto.eType.PT_TITLE)
			{
				item.setPosition(mUserInfo[_pos_idx].gameObject, CUSTOM_PHOTO_POS);
				flag = true;
			}
		}
		if (player_info_s.avatar_title > 0 && !flag)
		{
			CUiPhoto cUiPhoto = new CUiPhoto();
			cUiPhoto.setUid(player_info_s.uid);
			cUiPhoto.setType(CUiPhoto.eType.PT_TITLE);
			cUiPhoto.setPhoto(CResourceManager.Instance.Load(string.Format("UiImage/common/Title/title_{0:D3}", player_info_s.avatar_title), "png") as Texture2D);
			cUiPhoto.setPosition(mUserInfo[_pos_idx].gameObject, CUSTOM_PHOTO_POS);
			m_cPhoto.Add(cUiPhoto);
		}
		CUiBase id = sceneHud.GetUiId();
		int viewID = (int)CGlobal.GET_GRADE_UI_ID((GlobalDefines.UserLevelType)player_info_s.grade_index);
		id.addUi(viewID, 0);
		id.setParent(null, mUserInfo[_pos_idx], 135f, 11f);
		int viewID2 = (int)CGlobal.GET_COUNNTRY_UI_ID((GlobalDefines.COUNTRY)player_info_s.country);
		id.addUi(viewID2, 0);
		id.setParent(null, mUserInfo[_pos_idx], 197f, 11f);
		GUIQuadObj gUIQuadObj = mUiMgr.addUi(player_info_s.play_style, -1);
		mUiMgr.setParent(null, mUserInfo[_pos_idx], 229f, 11f);
		gUIQuadObj.Scale = new Vector2(0.8f, 0.8f);
		SetUserWind(_pos_idx, player_info_s.wind);
		goID[_pos_idx] = sceneHud.AddText(mUserInfo[_pos_idx].gameObject, player_info_s.nickname, new Vector2(369f, 49f), TextAnchor.UpperRight);
		int num2 = 0;
		// setNumber returns the left edge of the right-aligned number, and the point icon goes 25
		// pixels left of it.
		CQuadGroup cQuadGroup = mUiMgr.readyNumber(15, 1 + num);
		num2 = cQuadGroup.setNumber(player_info_s.game_point, new Vector2(369f, 81f), 18, CQuadGroup.ALIGN.RIGHT);
		cQuadGroup.setGroupParent(mUserInfo[_pos_idx]);
		mUiMgr.addUi(25, 1 + num);
		mUiMgr.setParent(null, mUserInfo[_pos_idx], num2 - 25, 79f);
		if (sceneHud.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING)
		{
			mUiMgr.addUi(53, 2 + num);
			mUiMgr.setParent(null, mUserInfo[_pos_idx], 134f, 117f);
			int num3 = 0;
			int[] rank_count = player_info_s.rank_count;
			foreach (int num4 in rank_count)
			{
				num3 += num4;
			}
			cQuadGroup = mUiMgr.readyNumber(58, 3 + num);
			num2 = cQuadGroup.setNumber(num3, new Vector2(204f, 117f), 0, CQuadGroup.ALIGN.LEFT);
			cQuadGroup.setGroupParent(mUserInfo[_pos_idx]);
			mUiMgr.addUi(68, 2 + num);
			mUiMgr.setParent(null, mUserInfo[_pos_idx], num2, 116f);
			int num5 = 0;
			float num6 = 0f;
			int num7 = 0;
			int num8 = 0;
			int num9 = 0;
			// Draws a 164-pixel bar split by each rank's share, with one pixel between segments.
			for (; num7 < 4; num7++)
			{
				num5 = 0;
				if (num3 != 0 && player_info_s.rank_count[num7] != 0)
				{
					if (num7 != 3)
					{
						// Percentages round up only when the tenths digit is over 5. Example: 1 of
						// 3 gives 33 (333 per mille). 2 of 3 gives 66, then 67 because 666 ends in
						// 6.
						num5 = player_info_s.rank_count[num7] * 100 / num3;
						int num10 = player_info_s.rank_count[num7] * 1000 / num3;
						if (num10 % 10 > 5)
						{
							num5++;
						}
						num6 = num5 * 1.64f;
						GUIQuadObj gUIQuadObj2 = mUiMgr.addUiBorder(54 + num7, 2 + num, new RectOffset(1, 1, 0, 0));
						mUiMgr.setSize(gUIQuadObj2, new Vector2((int)num6, 19f), new Vector2(200 + num9, 152f));
						mUiMgr.setParent(gUIQuadObj2, mUserInfo[_pos_idx]);
						num8 += num5;
						num9 += (int)num6;
						num9++;
					}
					else if (player_info_s.rank_count[num7] != 0)
					{
						// The 4th segment takes whatever width and percent remain, so the bar
						// always fills 164 pixels and the percents sum to 100. When the 4th count
						// is zero its shown percent stays 0.
						num5 = 100 - num8;
						GUIQuadObj gUIQuadObj3 = mUiMgr.addUiBorder(54 + num7, 2 + num, new RectOffset(1, 1, 0, 0));
						mUiMgr.setSize(gUIQuadObj3, new Vector2(164 - num9, 19f), new Vector2(200 + num9, 152f));
						mUiMgr.setParent(gUIQuadObj3, mUserInfo[_pos_idx]);
					}
				}
				cQuadGroup = mUiMgr.readyNumber(70, 3 + num);
				num2 = cQuadGroup.addNumber(num5, new Vector2(148 + num7 * 61, 180f), 0, CQuadGroup.ALIGN.LEFT);
				mUiMgr.addUi(69, 2 + 6 * _pos_idx);
				mUiMgr.setParent(null, mUserInfo[_pos_idx], num2, 180f);
			}
		}
	}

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
	/// The custom photo is used only if the player has one and its texture can be found. Otherwise
	/// the preset avatar at UI index 72 plus image number is shown, with negative numbers clamped
	/// to 0.
	/// </summary>
	public void set_avata_image(uint uid, int _pos_idx)
	{
		CPlayer cPlayer = sceneHud.m_scpGame.get_player(uid);
		int num = _pos_idx;
		CUiBase id = sceneHud.GetUiId();
		if (m_objPhoto[num] != null)
		{
			id.removeUi(m_objPhoto[num]);
			m_objPhoto[num] = null;
		}
		bool flag = false;
		if (cPlayer.get_use_photo())
		{
			bool flag2 = false;
			// Existing photos for this uid are re-parented to this panel. An avatar photo that
			// already exists stops the rebuild.
			foreach (CUiPhoto item in m_cPhoto)
			{
				if (item.getUid() == uid)
				{
					item.setPosition(mUserInfo[num].gameObject, CUSTOM_PHOTO_POS);
					if (item.getType() == CUiPhoto.eType.PT_AVATA)
					{
						flag2 = true;
					}
				}
			}
			if (flag2)
			{
				return;
			}
			GlobalDefines.ClientMatchUserInfo clientMatchUserInfo = null;
			GlobalDefines.GAME_MODE_TYPE gameMode = sceneHud.m_scpGlobal.gameMode;
			if (gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING)
			{
				clientMatchUserInfo = sceneHud.m_scpGlobal.FindMatchUserInfo(uid);
			}
			else if (uid == sceneHud.m_scpGame.GetMyUID() && sceneHud.m_scpGlobal.IsLogIn())
			{
				clientMatchUserInfo = sceneHud.m_scpGlobal.m_myUserInfo;
			}
			Texture2D texture2D = null;
			if (clientMatchUserInfo != null)
			{
				if (clientMatchUserInfo.m_bUsePhotoImage)
				{
					if (uid == sceneHud.m_scpGame.GetMyUID())
					{
						texture2D = sceneHud.m_scpGlobal.m_txtrMyPhoto;
					}
					else
					{
						texture2D = new Texture2D(120, 160, TextureFormat.RGB24, false);
						texture2D.LoadImage(clientMatchUserInfo.m_photoData);
					}
				}
			}
			else
			{
				CUtil.LogError("CUiUserInfo::set_avata_image => Can't Find info !! uid : " + uid);
			}
			if (texture2D != null)
			{
				CUiPhoto cUiPhoto = new CUiPhoto();
				cUiPhoto.setUid(uid);
				cUiPhoto.setType(CUiPhoto.eType.PT_AVATA);
				cUiPhoto.setPhoto(texture2D);
				cUiPhoto.setSize(new Vector2(120f, 160f));
				cUiPhoto.setPosition(mUserInfo[num].gameObject, CUSTOM_PHOTO_POS);
				m_cPhoto.Add(cUiPhoto);
				flag = true;
			}
			else
			{
				CUtil.LogError("CUiUserInfo::set_avata_image => Can't Find Avata Image !! uid : " + uid);
			}
		}
		if (!flag)
		{
			int num2 = cPlayer.get_image_num();
			if (num2 < 0)
			{
				num2 = 0;
			}
			num2 += 72;
			m_objPhoto[num] = id.addUi(num2, 0, CUSTOM_PHOTO_POS.x, CUSTOM_PHOTO_POS.y);
			id.setParent(null, mUserInfo[num]);
		}
	}

	private void OnGUI()
	{
		if (!bView)
		{
			return;
		}
	}

	private void SetViewID(int _idx, bool _view)
	{
		if (!(goID[_idx] == null))
		{
			goID[_idx].active = _view;
		}
	}

	/// <summary>
	/// Photos are parked off screen rather than released, so a later set_avata_image can reuse them
	/// by uid.
	/// </summary>
	public void clean_up()
	{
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
	/// Sorts each player into winner or loser lists and fills balance, rank and stick or bonus
	/// share for the result animation. Lists hold screen slots, not player indices.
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
		int num = 0;
		int num2 = -1;
		mIdxWinner.Clear();
		mIdxLoser.Clear();
		CGame cGame = sceneHud.m_scpGame;
		for (int j = 0; j < 4; j++)
		{
			CPlayer player = cGame.get_player((sbyte)j);
			sbyte stPlayerIndex = GetStPlayerIndex(j);
			GlobalDefines.MJ_WINNER_STATE mJ_WINNER_STATE = GlobalDefines.MJ_WINNER_STATE.MJPS_NONE;
			// Not an exhaustive draw: ron or tsumo winners, the pao player, and the discarder
			// (marked as defeated).
			if (cGame.get_ryuukouku_type() == GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_NONE)
			{
				for (sbyte b = 0; b < cGame.GetPlayerWinnerCount(); b++)
				{
					CGame.mj_winner_s playerWinner = cGame.GetPlayerWinner(b);
					if (j == playerWinner.m_player_index)
					{
						if (playerWinner.m_winner_state == GlobalDefines.MJ_WINNER_STATE.MJPS_RON)
						{
							mJ_WINNER_STATE = GlobalDefines.MJ_WINNER_STATE.MJPS_RON;
							// num records the win kind for the stick split below: 1 means ron, 3
							// means tsumo-like (tsumo or nagashi). Only the last winner seen sets
							// it.
							num = 1;
							num2 = cGame.GetPlayerLoser();
							mIdxWinner.Add(stPlayerIndex);
						}
						else if (playerWinner.m_winner_state == GlobalDefines.MJ_WINNER_STATE.MJPS_TSUMO)
						{
							mJ_WINNER_STATE = GlobalDefines.MJ_WINNER_STATE.MJPS_TSUMO;
							num = 3;
							mIdxWinner.Add(stPlayerIndex);
						}
					}
					else if (j == playerWinner.m_player_pao)
					{
						mJ_WINNER_STATE = GlobalDefines.MJ_WINNER_STATE.MJPS_PO;
					}
				}
				if (mJ_WINNER_STATE == GlobalDefines.MJ_WINNER_STATE.MJPS_NONE && j == cGame.GetPlayerLoser())
				{
					mJ_WINNER_STATE = GlobalDefines.MJ_WINNER_STATE.MJPS_DEFEAT;
				}
			}
			else if (cGame.get_ryuukouku_type() == GlobalDefines.MJ_RYUUKOUKU_TYPE.MJRT_NAGASHIMANKAN)
			{
				for (sbyte b2 = 0; b2 < cGame.GetPlayerWinnerCount(); b2++)
				{
					CGame.mj_winner_s playerWinner2 = cGame.GetPlayerWinner(b2);
					if (j == playerWinner2.m_player_index && playerWinner2.m_winner_state == GlobalDefines.MJ_WINNER_STATE.MJPS_NAGASHI)
					{
						mJ_WINNER_STATE = GlobalDefines.MJ_WINNER_STATE.MJPS_NAGASHI;
						num = 3;
						mIdxWinner.Add(stPlayerIndex);
					}
				}
				if (mJ_WINNER_STATE == GlobalDefines.MJ_WINNER_STATE.MJPS_NONE)
				{
					mIdxLoser.Add(stPlayerIndex);
					mJ_WINNER_STATE = ((!player.get_tenpai()) ? GlobalDefines.MJ_WINNER_STATE.MJPS_NOTEN : GlobalDefines.MJ_WINNER_STATE.MJPS_TENPAI);
				}
			}
			else if (player.get_tenpai())
			{
				mJ_WINNER_STATE = GlobalDefines.MJ_WINNER_STATE.MJPS_TENPAI;
				mIdxWinner.Add(stPlayerIndex);
			}
			else
			{
				mJ_WINNER_STATE = GlobalDefines.MJ_WINNER_STATE.MJPS_NOTEN;
				mIdxLoser.Add(stPlayerIndex);
			}
			stPlayer[stPlayerIndex].pre_rank = (GlobalDefines.RANKING_TYPE)player.get_pre_rank();
			stPlayer[stPlayerIndex].rank = (GlobalDefines.RANKING_TYPE)player.get_rank();
			stPlayer[stPlayerIndex].game_point = player.get_score();
			stPlayer[stPlayerIndex].balance = player.get_balance();
			stPlayer[stPlayerIndex].winner_state = mJ_WINNER_STATE;
		}
		// Shares are taken from the first winner only. With ron, the discarder pays 300 per tsumi
		// (num3), and the winner takes that plus 1000 per richi stick (num4). Otherwise each of
		// the other three pays 100 per tsumi. Example: num3 2 and num4 1 under ron gives -600 and
		// +1600.
		if (num != 0)
		{
			CGame.mj_winner_s playerWinner3 = cGame.GetPlayerWinner(0);
			int num3 = playerWinner3.m_score100;
			int num4 = playerWinner3.m_score1000;
			sbyte b3;
			if (num == 1)
			{
				b3 = GetStPlayerIndex(num2);
				stPlayer[b3].richi_tumi_score = -(num3 * 300);
				// The discarder is added to mIdxLoser here, after the per-player loop, so it
				// appears once even though it was never listed as a loser.
				mIdxLoser.Add(b3);
				b3 = GetStPlayerIndex(playerWinner3.m_player_index);
				stPlayer[b3].richi_tumi_score = num4 * 1000 + num3 * 300;
			}
			else
			{
				for (sbyte b4 = 0; b4 < 4; b4++)
				{
					if (playerWinner3.m_player_index == b4)
					{
						b3 = GetStPlayerIndex(playerWinner3.m_player_index);
						stPlayer[b3].richi_tumi_score = num4 * 1000 + num3 * 300;
					}
					else
					{
						b3 = GetStPlayerIndex(b4);
						stPlayer[b3].richi_tumi_score = -(num3 * 100);
						mIdxLoser.Add(b3);
					}
				}
			}
		}
		sceneHud.GetUiTileSet().SetTilesShow(false);
		// Cleared for this result; the array is not read elsewhere in this class.
		for (int k = 0; k < m_playRankChangeSound.Length; k++)
		{
			m_playRankChangeSound[k] = false;
		}
	}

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
		for (sbyte b = 0; b < 4; b++)
		{
			if (stPlayer[b].balance > 0)
			{
				mIdxWinner.Add(b);
			}
			else if (stPlayer[b].balance < 0)
			{
				mIdxLoser.Add(b);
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
	/// Per-frame state machine for the round-result panels, indexed by screen slot. Steps 0-2 run
	/// per slot; steps 3, 4 and 5 advance all four slots at once, driven only by the loop pass for
	/// player 0. Step 7 jumps straight to 10, which animation_done treats as finished.
	/// </summary>
	private void UpdateGukResult(float delta_time)
	{
		Vector2 vector = new Vector2(369f, 81f);
		bool flag = false;
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		CQuadGroup cQuadGroup;
		// Loops over player indices 0..3; num3 is the player index, and the slot comes from
		// GetStPlayerIndex, so "num3 == 0" means the local player's pass, not slot 0.
		while (true)
		{
			if (num3 >= 4)
			{
				return;
			}
			int stPlayerIndex = GetStPlayerIndex(num3);
			CUiUserInfo.player_info_s player_info_s = stPlayer[stPlayerIndex];
			int num4 = 6 * stPlayerIndex;
			switch (m_state[stPlayerIndex])
			{
			case 0:
				vPlayer[stPlayerIndex] = player_intro_pos_out[stPlayerIndex];
				aniPlayer[stPlayerIndex].SetMove(0.5f, player_intro_pos_out[stPlayerIndex], player_intro_pos_in[stPlayerIndex]);
				cQuadGroup = mUiMgr.getGroup(1 + num4);
				// Shows the score before this round (game_point minus balance), so the later step
				// can count up or down to the new total.
				num = cQuadGroup.setNumber(player_info_s.game_point - player_info_s.balance, new Vector2(vector.x, vector.y), 18, CQuadGroup.ALIGN.RIGHT);
				cQuadGroup.setGroupParent(mUserInfo[stPlayerIndex]);
				mUiMgr.addUi(25, 1 + num4, 0f, 0f);
				mUiMgr.setParent(null, mUserInfo[stPlayerIndex], num - 25, vector.y - 2f);
				m_state[stPlayerIndex]++;
				if (num3 == 0)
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
					// Resets the winner cursor used when two losers share out to several winners;
					// it is a local, so it only carries across slots handled in the same frame.
					num2 = 0;
				}
				break;
			case 2:
				delayTime = 2f;
				m_state[stPlayerIndex]++;
				if (player_info_s.balance > 0)
				{
					cQuadGroup = mUiMgr.readyNumber(38, 5 + num4);
					// A winner's number is shown negated through readyNumber(38, ...), so the sign
					// is flipped for that digit set. Example: balance 8000 with richi_tumi_score
					// 1300 shows the 6700 hand gain.
					cQuadGroup.setNumber((player_info_s.balance - player_info_s.richi_tumi_score) * -1, Vector2.zero, 18, CQuadGroup.ALIGN.RIGHT);
					cQuadGroup.setGroupParent(mUserInfo[stPlayerIndex], (int)vector.x, (int)vector.y - 30);
					SetViewID(stPlayerIndex, false);
				}
				else if (player_info_s.balance < 0)
				{
					// The hand loss alone, with the stick and bonus share split off; that share is
					// shown in step 3.
					int num5 = player_info_s.balance - player_info_s.richi_tumi_score;
					cQuadGroup = mUiMgr.readyNumber(27, 5 + num4);
					cQuadGroup.setNumber(num5, Vector2.zero, 18, CQuadGroup.ALIGN.RIGHT);
					cQuadGroup.setGroupParent(mUserInfo[stPlayerIndex], (int)vector.x, (int)vector.y - 30);
					SetViewID(stPlayerIndex, false);
					float num6 = 0f;
					// With a single winner every loser's bar goes to that winner. With exactly two
					// losers each loser is paired with the next winner in turn. Otherwise one bar
					// is drawn per winner that has a positive balance.
					if (mIdxWinner.Count == 1)
					{
						num6 = C2DEffectManager.Instance.showMoveBar(num5 * -1, mIdxWinner[0], stPlayerIndex);
					}
					else if (mIdxLoser.Count == 2)
					{
						// Relies on mIdxWinner having at least as many entries as the losers
						// handled before this one; a third access would run past two winners.
						num6 = C2DEffectManager.Instance.showMoveBar(num5 * -1, mIdxWinner[num2++], stPlayerIndex);
					}
					else
					{
						for (int i = 0; i < mIdxWinner.Count; i++)
						{
							CUiUserInfo.player_info_s player_info_s2 = stPlayer[mIdxWinner[i]];
							if (player_info_s2.balance > 0)
							{
								num5 = player_info_s2.balance - player_info_s2.richi_tumi_score;
								num6 = C2DEffectManager.Instance.showMoveBar(num5, mIdxWinner[i], stPlayerIndex);
								// delayTime ends up as the longest move-bar duration, so the phase
								// lasts until the slowest bar finishes.
								if (delayTime < num6)
								{
									delayTime = num6;
								}
							}
						}
					}
					if (delayTime < num6)
					{
						delayTime = num6;
					}
					// flag is local to this call, so the loss sounds play at most once per frame
					// even when several losers enter this step together.
					if (!flag)
					{
						flag = true;
						CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_BEEPNEGATIVE);
						CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_NUMBERDOWN);
						CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_STICKMOVE);
					}
				}
				else
				{
					mUiMgr.clearGroup(5 + num4);
					SetViewID(stPlayerIndex, true);
				}
				if (player_info_s.winner_state == GlobalDefines.MJ_WINNER_STATE.MJPS_PO)
				{
					Vector3 position = Vector3.zero;
					switch (stPlayerIndex)
					{
					case 0:
						position.z = 210f;
						break;
					case 1:
						position.x = -280f;
						break;
					case 2:
						position.z = -210f;
						break;
					case 3:
						position.x = 280f;
						break;
					}
					C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GUKRESULT_PAO_REMAIN, position);
					CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_LIABILITY);
				}
				break;
			case 3:
				// Only the local player's pass advances the shared step, and only after every move
				// bar has finished.
				if (num3 != 0 || !C2DEffectManager.Instance.isMoveBarDone())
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
					sbyte stPlayerIndex2 = GetStPlayerIndex(b);
					int num7 = 6 * stPlayerIndex2;
					// A score at or below zero plays the cold-game effect at that slot's side of
					// the board.
					if (stPlayer[stPlayerIndex2].game_point <= 0)
					{
						Vector3 position2 = Vector3.zero;
						switch (stPlayerIndex2)
						{
						case 0:
							position2.z = 210f;
							break;
						case 1:
							position2.x = -280f;
							break;
						case 2:
							position2.z = -210f;
							break;
						case 3:
							position2.x = 280f;
							break;
						}
						C2DEffectManager.Instance.playEffect(C2DEffectManager.EFFECT.TE_GUKRESULT_COLDGAME_REMAIN, position2);
						CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_MIDRESBURSTOUT);
					}
					cQuadGroup = mUiMgr.getGroup(1 + num7);
					num = cQuadGroup.setNumber(stPlayer[stPlayerIndex2].game_point, new Vector2(vector.x, vector.y), 18, CQuadGroup.ALIGN.RIGHT);
					cQuadGroup.setGroupParent(mUserInfo[stPlayerIndex2]);
					mUiMgr.addUi(25, 1 + num7, num - 25, vector.y - 2f);
					mUiMgr.setParent(null, mUserInfo[stPlayerIndex2]);
					if (stPlayer[stPlayerIndex2].richi_tumi_score > 0)
					{
						// Positive stick and bonus income is negated for the same sign-flipped
						// digit set used for winners in step 2.
						mUiMgr.setNumber(5 + num7, stPlayer[stPlayerIndex2].richi_tumi_score * -1, Vector2.zero, 18, CQuadGroup.ALIGN.RIGHT);
						cQuadGroup = mUiMgr.getGroup(5 + num7);
						cQuadGroup.setGroupParent(mUserInfo[stPlayerIndex2], (int)vector.x, (int)vector.y - 30);
						SetViewID(stPlayerIndex2, false);
						if (!flag)
						{
							flag = true;
							CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_BEEPPOSITIVE);
							CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_NUMBERUP);
						}
						// Only one slot's sticks stay on screen, because SetRichiTumiUi clears the
						// previous ones first.
						SetRichiTumiUi(mUserInfo[stPlayerIndex2].gameObject, stPlayer[stPlayerIndex2].richi_tumi_score);
					}
					else if (stPlayer[stPlayerIndex2].richi_tumi_score < 0)
					{
						mUiMgr.setNumber(5 + num7, stPlayer[stPlayerIndex2].richi_tumi_score, Vector2.zero, 18, CQuadGroup.ALIGN.RIGHT);
						cQuadGroup = mUiMgr.getGroup(5 + num7);
						cQuadGroup.setGroupParent(mUserInfo[stPlayerIndex2], (int)vector.x, (int)vector.y - 30);
						SetViewID(stPlayerIndex2, false);
					}
					else
					{
						mUiMgr.clearGroup(5 + num7);
						SetViewID(stPlayerIndex2, true);
					}
				}
				break;
			case 4:
				if (num3 == 0)
				{
					delayTime -= delta_time;
					if (delayTime < 0f)
					{
						// Three seconds covers the rank-in effects below. Their thresholds (1.6,
						// 1.9, 2.2, 2.5 seconds remaining) stagger 1st through 4th.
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
						C2DEffectManager.EFFECT eFFECT = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK01_OUT;
						for (int k = 0; k < 4; k++)
						{
							int num8 = GetStPlayerIndex(k);
							CUiUserInfo.player_info_s player_info_s3 = stPlayer[num8];
							switch (player_info_s3.pre_rank)
							{
							case GlobalDefines.RANKING_TYPE.RANKING_1ST:
								eFFECT = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK01_OUT;
								break;
							case GlobalDefines.RANKING_TYPE.RANKING_3RD:
								eFFECT = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK03_OUT;
								break;
							case GlobalDefines.RANKING_TYPE.RANKING_2ND:
								eFFECT = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK02_OUT;
								break;
							case GlobalDefines.RANKING_TYPE.RANKING_4TH:
							case GlobalDefines.RANKING_TYPE.RANKING_COLDGAME:
								eFFECT = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK04_OUT;
								break;
							}
							int num9 = -269;
							// Converts the panel's local UI position into effect space. Example: x
							// 292 gives 480 + 292 - 269 = 503.
							Vector3 position3 = new Vector3(480f + mUserInfo[num8].transform.localPosition.x + num9, 0f, -320f - mUserInfo[num8].transform.localPosition.y + 129f - 11.5f);
							C2DEffectManager.Instance.playEffect(eFFECT, position3);
						}
					}
				}
				break;
			case 5:
				if (num3 == 0)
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
						// Breaking here skips the rank effect check for the local player on the
						// frame the step ends.
						break;
					}
				}
				bool flag2 = false;
				C2DEffectManager.EFFECT eFFECT2 = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK01_REMAIN;
				switch (player_info_s.rank)
				{
				case GlobalDefines.RANKING_TYPE.RANKING_1ST:
					eFFECT2 = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK01_REMAIN;
					if (delayTime < 1.6f)
					{
						flag2 = true;
					}
					break;
				case GlobalDefines.RANKING_TYPE.RANKING_3RD:
					eFFECT2 = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK03_REMAIN;
					if (delayTime < 2.2f)
					{
						flag2 = true;
					}
					break;
				case GlobalDefines.RANKING_TYPE.RANKING_2ND:
					eFFECT2 = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK02_REMAIN;
					if (delayTime < 1.9f)
					{
						flag2 = true;
					}
					break;
				case GlobalDefines.RANKING_TYPE.RANKING_4TH:
				case GlobalDefines.RANKING_TYPE.RANKING_COLDGAME:
					eFFECT2 = C2DEffectManager.EFFECT.TE_GUKRESULT_RANK04_REMAIN;
					if (delayTime < 2.5f)
					{
						flag2 = true;
					}
					break;
				}
				// The isEffectExist check keeps one instance per rank effect; it also stops two
				// players with the same rank from both getting the effect.
				if (flag2 && !C2DEffectManager.Instance.isEffectExist(eFFECT2))
				{
					int num10 = -269;
					Vector3 position4 = new Vector3(480f + mUserInfo[stPlayerIndex].transform.localPosition.x + num10, 0f, -320f - mUserInfo[stPlayerIndex].transform.localPosition.y + 129f - 11.5f);
					C2DEffectManager.Instance.playEffect(eFFECT2, position4);
					if (player_info_s.rank == GlobalDefines.RANKING_TYPE.RANKING_1ST)
					{
						CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_MIDRESRANKCHANGE1);
					}
					else
					{
						CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_MIDRESRANKCHANGE234);
					}
				}
				break;
			case 6:
				aniPlayer[stPlayerIndex].SetMove(0.5f, player_intro_pos_in[stPlayerIndex], player_intro_pos_out[stPlayerIndex]);
				m_state[stPlayerIndex]++;
				if (num3 == 0)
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
					// Jumps to 10 so that animation_done's ">= 10" test passes; steps 8 and 9 are
					// never entered.
					m_state[stPlayerIndex] = 10;
				}
				break;
			}
			num3++;
		}
	}

	/// <summary>
	/// Stacks stick icons upward from y 159, 12 pixels apart. Each 1000 gives a richi stick and
	/// each remaining 100 gives a tsumi stick. Example: 2300 gives two richi icons and three tsumi
	/// icons. Values below 100 give none.
	/// </summary>
	private void SetRichiTumiUi(GameObject _parent, int _point)
	{
		ClearRichiTumiUi();
		if (_parent == null || _point == 0)
		{
			return;
		}
		string text = "UiImage/common/UiGame/UiResult/";
		Vector2 vector = new Vector2(12f, 159f);
		int num = _point;
		// The two entries are iterated in insertion order, so larger sticks are placed first. That
		// order is what Dictionary shows with adds only, no removals.
		Dictionary<int, string> dictionary = new Dictionary<int, string>();
		dictionary.Add(1000, "user_point_icon_richibong");
		dictionary.Add(100, "user_point_icon_zumibong");
		foreach (KeyValuePair<int, string> item in dictionary)
		{
			while (num >= item.Key)
			{
				num -= item.Key;
				CUiPhoto cUiPhoto = new CUiPhoto();
				cUiPhoto.setType(CUiPhoto.eType.PT_RANK);
				cUiPhoto.setPhoto(CResourceManager.Instance.Load(text + item.Value, "png") as Texture2D);
				cUiPhoto.setPosition(_parent, vector);
				mRichiTumiUi.Add(cUiPhoto);
				vector.y -= 12f;
			}
		}
		CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_BONUSSTICK);
	}

	private void ClearRichiTumiUi()
	{
		foreach (CUiPhoto item in mRichiTumiUi)
		{
			item.release();
		}
		mRichiTumiUi.Clear();
	}
}
