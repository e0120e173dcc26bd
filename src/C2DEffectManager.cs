/*
 * Shows 2D effects, such as call announcements, draw notices, yaku cut-ins, result banners and
 * final-score graphics. It loads each prefab through CResourceManager, places it under anchor
 * objects built in Start, starts its Animation and plays a matching sound through CSoundManager.
 * Instances are tracked in three lists. General effects are destroyed by Update once their
 * animation stops. Turn indicators stay alive and are shown or hidden on demand. Score-stick bars
 * are culled by UpdateMoveBar. Callers reach the one component through Instance, start effects
 * with the playEffect overloads or showMoveBar, and poll isEffectDone or isMoveBarDone to wait for
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class C2DEffectManager : MonoBehaviour
{
	/// <summary>
	/// Each value is used directly as an index into strEffectName, so its order must match that
	/// array entry for entry. Names ending in _REMAIN play once and names ending in _LOOP repeat
	/// (see InitAniWrapMode).
	/// </summary>
	public enum EFFECT
	{
		TE_2D_SCENE,
		TE_PHOENIX,
		TE_DRAGON,
		TE_GUKSTART_DONG01,
		TE_GUKSTART_DONG02,
		TE_GUKSTART_DONG03,
		TE_GUKSTART_DONG04,
		TE_GUKSTART_NAM01,
		TE_GUKSTART_NAM02,
		TE_GUKSTART_NAM03,
		TE_GUKSTART_NAM04,
		TE_GUKSTART_ALLLAST,
		TE_GUKSTART_BONJANG,
		TE_GUKSTART_BONJANG_TEXT,
		TE_SPLAY_NORMAL,
		TE_SPLAY_RIVAL,
		TE_SPLAY_HANDICAP,
		TE_SPLAY_PLAYSTYLE,
		TE_SPLAY_PLAYSTYLE_UPMOST,
		TE_SPLAY_MOO,
		TE_SPLAY_WINNING_STREAK,
		TE_SPLAY_LOOSER,
		TE_SPLAY_RANK1,
		TE_SPLAY_ITEMS,
		TE_SPLAY_COUNTRY,
		TE_SPLAY_BREAKAWAY,
		TE_SPLAY_VIP,
		TE_SPLAY_LOCAL_TOP,
		TE_RYUUKYOKU_4KANG,
		TE_RYUUKYOKU_4PUNG,
		TE_RYUUKYOKU_9JONG,
		TE_RYUUKYOKU_NAGASI_TENPAI,
		TE_RYUUKYOKU_NAGASI_NOTEN,
		TE_RYUUKYOKU_ENDTILE,
		TE_GAME_CHI,
		TE_GAME_PON,
		TE_GAME_KAN,
		TE_GAME_CHI_CANCEL,
		TE_GAME_PON_CANCEL,
		TE_GAME_KAN_CANCEL,
		TE_GAME_RIICHI,
		TE_GAME_DOUBLE_RIICHI,
		TE_GAME_TENPAI,
		TE_GAME_NOTEN,
		TE_GAME_RON,
		TE_GAME_ZZOMO,
		TE_CUTIN_TEXT_MANKAN_REMAIN,
		TE_CUTIN_TEXT_HANEMAN_REMAIN,
		TE_CUTIN_TEXT_BAIMAN_REMAIN,
		TE_CUTIN_TEXT_BAIMANX3_REMAIN,
		TE_CUTIN_TEXT_YAKUMAN_REMAIN,
		TE_CUTIN_TEXT_CHUURENPOOTOO_REMAIN,
		TE_CUTIN_TEXT_RYUUIISOU_REMAIN,
		TE_CUTIN_TEXT_SUUANKOU_REMAIN,
		TE_CUTIN_TEXT_SUUKANTSU_REMAIN,
		TE_CUTIN_TEXT_CHINROUTOU_REMAIN,
		TE_CUTIN_TEXT_KOKUSHIMUSOU_REMAIN,
		TE_CUTIN_TEXT_DAISANGEN_REMAIN,
		TE_CUTIN_TEXT_SHOUSUUSHI_REMAIN,
		TE_CUTIN_TEXT_TSUIISOU_REMAIN,
		TE_CUTIN_TEXT_DAISHARIN_REMAIN,
		TE_CUTIN_TEXT_TENHOU_REMAIN,
		TE_CUTIN_TEXT_CHIHOU_REMAIN,
		TE_CUTIN_TEXT_RENHOU_REMAIN,
		TE_CUTIN_TEXT_DAISUUSHI_REMAIN,
		TE_CUTIN_TEXT_KOKUSHIMUSOU_X2_REMAIN,
		TE_CUTIN_TEXT_SUUANKOU_X2_REMAIN,
		TE_CUTIN_TEXT_CHUURENPOOTOO_X2_REMAIN,
		TE_CUTIN_EFFECT_LINE_BLUE_H,
		TE_CUTIN_EFFECT_LINE_BLUE_V,
		TE_CUTIN_EFFECT_LINE_BROWN_H,
		TE_CUTIN_EFFECT_LINE_BROWN_V,
		TE_CUTIN_EFFECT_LINE_GREEN_H,
		TE_CUTIN_EFFECT_LINE_GREEN_V,
		TE_CUTIN_EFFECT_LINE_RED_H,
		TE_CUTIN_EFFECT_LINE_RED_V,
		TE_UI_SCENE,
		TE_TURN_BAR_BLUE_LOOP,
		TE_TURN_BAR_GREEN_LOOP,
		TE_TURN_BAR_RED_LOOP,
		TE_TURN_BAR_YELLOW_LOOP,
		TE_RESULT_TYPE_REMAIN,
		/// <summary>
		/// Pinned to 81, the same value as TE_RESULT_TYPE_REMAIN, so the two names compare equal
		/// and load the same path. Both contain _REMAIN, so the wrap mode is the same whichever
		/// name ToString returns.
		/// </summary>
		TE_RESULT_AGARI_REMAIN = 81,
		TE_RESULT_LARGEAGARI_REMAIN,
		TE_RESULT_MANGAN_REMAIN,
		TE_RESULT_HANEMAN_REMAIN,
		TE_RESULT_BAEMAN_REMAIN,
		TE_RESULT_3BAEMAN_REMAIN,
		TE_RESULT_YEOKMAN_REMAIN,
		TE_RESULT_DYEOKMAN_REMAIN,
		TE_RESULT_TYEOKMAN_REMAIN,
		TE_RESULT_4YEOKMAN_REMAIN,
		TE_GUKRESULT_YAKU_ARROW,
		TE_GUKRESULT_YAKU_LINE,
		TE_GUKRESULT_NEW_DORA,
		TE_GUKRESULT_URADORA,
		TE_FINAL_RESULT_BG_1_LOOP,
		TE_FINAL_RESULT_BG_LOOP,
		TE_FINAL_SCORE_NO01_APPEAR,
		TE_FINAL_RESULT_RANK_LOOP,
		/// <summary>
		/// Pinned to 98, the same value as TE_FINAL_RESULT_RANK_LOOP, so this name also takes the
		/// rank-loop branches in playEffect. Both names contain _LOOP.
		/// </summary>
		TE_FINAL_SCORE_NO01_LOOP = 98,
		TE_FINAL_SCORE_NO02_REMAIN,
		TE_FINAL_SCORE_NO03_REMAIN,
		TE_FINAL_SCORE_NO04_REMAIN,
		TE_FINAL_SCORE_MENU_A,
		TE_FINAL_SCORE_MENU_B,
		TE_FINAL_SCORE_MENU_C,
		TE_FINAL_SCORE_EXP_CIRCLE,
		TE_FINAL_SCORE_LEVEL_DOWN,
		/// <summary>
		/// Type tag given to every score-stick node made by playBarAni. Its strEffectName entry is
		/// empty.
		/// </summary>
		TE_SCORE_BAR,
		/// <summary>
		/// Value 108. playEffect shifts effects from here to the end of the enum down by 50 instead
		/// of 150.
		/// </summary>
		TE_USER_FRONT,
		TE_GUKRESULT_PAO_REMAIN,
		TE_GUKRESULT_COLDGAME_REMAIN,
		TE_GUKRESULT_RANK01_REMAIN,
		TE_GUKRESULT_RANK02_REMAIN,
		TE_GUKRESULT_RANK03_REMAIN,
		TE_GUKRESULT_RANK04_REMAIN,
		TE_GUKRESULT_RANK01_OUT,
		TE_GUKRESULT_RANK02_OUT,
		TE_GUKRESULT_RANK03_OUT,
		TE_GUKRESULT_RANK04_OUT,
		TE_FINAL_RESULT_FLOWER,
		TE_FINAL_SCORE_LEVEL_UP,
		/// <summary>
		/// Equals 121, the length of strEffectName.
		/// </summary>
		TE_MAX,
		/// <summary>
		/// Marker value outside the array's index range.
		/// </summary>
		TE_INVALID = -1
	}

	/// <summary>
	/// BAR_BG is the track drawn behind the sticks. The other values are the stick denominations
	/// that showMoveBar splits a score into.
	/// </summary>
	public enum BAR_MOVE
	{
		BAR_BG,
		BAR_100,
		BAR_1000,
		BAR_5000,
		BAR_10000
	}

	/// <summary>
	/// Orientation of a stick transfer, chosen from mMoveBarFace by loser and winner seat. BF_NONE,
	/// used for a seat paired with itself, makes playBarAni return false.
	/// </summary>
	public enum eBarFace
	{
		BF_NONE,
		BF_UP,
		BF_DOWN,
		BF_LEFT,
		BF_RIGHT,
		BF_LEFTUP_UP,
		BF_LEFTUP_DOWN,
		BF_RIGHTUP_UP,
		BF_RIGHTUP_DOWN,
		BF_LEFTDOWN_UP,
		BF_LEFTDOWN_DOWN,
		BF_RIGHTDOWN_UP,
		BF_RIGHTDOWN_DOWN
	}

	/// <summary>
	/// Order matches strBarEffectName, although playBarAni indexes that array with literal numbers
	/// instead of these values.
	/// </summary>
	public enum EFFECT_BAR_MOVE
	{
		UP_LEFT_BONG,
		UP_LEFT_BONG2,
		IN_LEFT_BONG,
		IN_UP_BONG,
		UP_LEFT_LINE,
		IN_LEFT_RIGHT_LINE,
		IN_UP_DOWN_LINE
	}

	/// <summary>
	/// Seat order. It indexes _2D_Scene_UserPos and both dimensions of mMoveBarFace. SIZE is the
	/// seat count, not a seat.
	/// </summary>
	public enum POS
	{
		BOTTOM,
		RIGHT,
		TOP,
		LEFT,
		SIZE
	}

	/// <summary>
	/// Pairs a spawned effect instance with its type and the Animation that drives it. Creating a
	/// node starts the animation at once.
	/// </summary>
	private class CTextEffectNode
	{
		public C2DEffectManager.EFFECT m_type;

		public GameObject m_goEffect;

		public Animation m_ani;

		public CTextEffectNode(C2DEffectManager.EFFECT type, GameObject goEffect)
		{
			this.m_type = C2DEffectManager.EFFECT.TE_INVALID;
			this.m_type = type;
			this.m_goEffect = goEffect;
			// Uses the root's Animation, or failing that the first child's. Deeper children are
			// not searched.
			this.m_ani = goEffect.animation;
			if (this.m_ani == null && goEffect.transform.GetChildCount() > 0)
			{
				this.m_ani = goEffect.transform.GetChild(0).animation;
			}
			// With no Animation found, nothing is played, and Update and UpdateMoveBar never cull
			// the node. It stays until removed or cleared explicitly.
			if (this.m_ani != null)
			{
				C2DEffectManager.InitAniWrapMode(type, this.m_ani);
				this.m_ani.Play();
			}
		}
	}

	private const float CAL_CANCEL_DELAY = 1f;

	/// <summary>
	/// Same 0.12-second stick spacing that aniAppear waits between sticks and showMoveBar adds per
	/// stick to its duration.
	/// </summary>
	private const float delayMoveBar = 0.12f;

	/// <summary>
	/// Root anchor created in Start. Effects with no seat are parented here, and seat anchors are
	/// its children.
	/// </summary>
	public GameObject _2D_Scene_Center;

	/// <summary>
	/// Seat anchors indexed by POS, filled in Start. Until Start runs, the slots are null.
	/// </summary>
	public GameObject[] _2D_Scene_UserPos = new GameObject[4];

	/// <summary>
	/// Prefab path per EFFECT value (121 entries). Some effects share a path, and empty entries
	/// have no prefab.
	/// </summary>
	private readonly string[] strEffectName = new string[]
	{
		string.Empty,
		"2DText/prefabs/2d_cutin_jak",
		"2DText/prefabs/2D_cutin",
		"2DText/prefabs/daekuk_dong01_root",
		"2DText/prefabs/daekuk_dong02_root",
		"2DText/prefabs/daekuk_dong03_root",
		"2DText/prefabs/daekuk_dong04_root",
		"2DText/prefabs/daekuk_nam01_root",
		"2DText/prefabs/daekuk_nam02_root",
		"2DText/prefabs/daekuk_nam03_root",
		"2DText/prefabs/orace_root",
		"2DText/prefabs/orace_root",
		"2DText/prefabs/daekuk_bonjang_num",
		"2DText/prefabs/daekuk_bonjang_text",
		string.Empty,
		"2DText/prefabs/hor_juk_root",
		"2DText/prefabs/kyuk_cha_root",
		"2DText/prefabs/dong_ryu_root",
		"2DText/prefabs/jin_dong_root",
		"2DText/prefabs/mu_hyung_root",
		"2DText/prefabs/yun_seung_root",
		"2DText/prefabs/peja_bu_root",
		"2DText/prefabs/no1_root",
		"2DText/prefabs/item_root",
		"2DText/prefabs/git_bal_sa_su_root",
		"2DText/prefabs/bul_an_han_root",
		"2DText/prefabs/vip_root",
		"2DText/prefabs/dae_pyo_root",
		"2DText/prefabs/4kang_root",
		"2DText/prefabs/4pung_root",
		"2DText/prefabs/9jong_root",
		"2DText/prefabs/nagasimangan_root",
		"2DText/prefabs/nagasimangan_root",
		"2DText/prefabs/ryukoukuk_root",
		"2DText/prefabs/chi_text",
		"2DText/prefabs/bbong_text",
		"2DText/prefabs/kkang_text",
		"2DText/prefabs/chi_text_crack",
		"2DText/prefabs/bong_text_crack",
		"2DText/prefabs/kkang_text_crack",
		"2DText/prefabs/richi_text",
		"2DText/prefabs/doublerichi_text",
		"2DText/prefabs/tenpai_root",
		"2DText/prefabs/noten_text",
		"2DText/prefabs/ron_text",
		"2DText/prefabs/thmo_text",
		"2DText/prefabs/mangan_text",
		"2DText/prefabs/haneman_text",
		"2DText/prefabs/baeman_text",
		"2DText/prefabs/3baeman_text",
		"2DText/prefabs/youkman_text",
		"2DText/prefabs/guryunbodong_text",
		"2DText/prefabs/nokilsak_text",
		"2DText/prefabs/saamgak_text",
		"2DText/prefabs/sakang_text",
		"2DText/prefabs/chungrodu_text",
		"2DText/prefabs/guksamussang_edit",
		"2DText/prefabs/daesamwon_text",
		"2DText/prefabs/sosahee_text",
		"2DText/prefabs/jailsak_text",
		"2DText/prefabs/daecharyun_text",
		"2DText/prefabs/chunhwa_text",
		"2DText/prefabs/jihwa_text",
		"2DText/prefabs/inhwa_text",
		"2DText/prefabs/daesahee_text",
		"2DText/prefabs/guksamussang13_text",
		"2DText/prefabs/4amgakdangidaegi_text",
		"2DText/prefabs/sunjung_text",
		"2DText/prefabs/cut_in_blue_line",
		"2DText/prefabs/cut_in_blue_line_90",
		"2DText/prefabs/cut_in_brown_line",
		"2DText/prefabs/cut_in_brown_line_90",
		"2DText/prefabs/cut_in_green_line",
		"2DText/prefabs/cut_in_green_line_90",
		"2DText/prefabs/cut_in_red_line",
		"2DText/prefabs/cut_in_red_line_90",
		string.Empty,
		"2DText/prefabs/turn_bar_blue",
		"2DText/prefabs/turn_bar_green",
		"2DText/prefabs/turn_bar_red",
		"2DText/prefabs/turn_bar_yellow",
		"2DText/prefabs/jok_agari_root",
		"2DText/prefabs/jok_agari_root",
		"2DText/prefabs/jok_mangan_text",
		"2DText/prefabs/jok_haneman_B",
		"2DText/prefabs/jok_baeman_text",
		"2DText/prefabs/jok_sambaeman_text",
		"2DText/prefabs/jok_yeokman_B_text",
		"2DText/prefabs/jok_dyeokman_text",
		"2DText/prefabs/jok_tyeokman_text",
		"2DText/prefabs/jok_4yeokman_text",
		"2DText/prefabs/jockbo_effect",
		"2DText/prefabs/line_effect",
		"2DText/prefabs/pae_light_effect",
		"2DText/prefabs/pae_light_small_effect",
		"2DText/prefabs/final_score_01_BG",
		"2DText/prefabs/final_score_BG",
		"2DText/prefabs/final_score01_appear",
		"2DText/prefabs/final_score01_root",
		"2DText/prefabs/final_score02_root",
		"2DText/prefabs/final_score03_root",
		"2DText/prefabs/final_score04_root",
		"2DText/prefabs/final_score_light_menuA",
		"2DText/prefabs/final_score_light_menuB",
		"2DText/prefabs/final_score_light_menuC",
		"2DText/prefabs/finalscore_kong_root",
		"2DText/prefabs/final_score_level_down",
		string.Empty,
		string.Empty,
		"2DText/prefabs/check_im_root",
		"2DText/prefabs/coldgame_text",
		"2DText/prefabs/final_ranking_no1",
		"2DText/prefabs/final_ranking_no2",
		"2DText/prefabs/final_ranking_no3",
		"2DText/prefabs/final_ranking_no4",
		"2DText/prefabs/final_ranking_no1B",
		"2DText/prefabs/final_ranking_no2B",
		"2DText/prefabs/final_ranking_no3B",
		"2DText/prefabs/final_ranking_no4B",
		"2DText/prefabs/Final_score_particle_flower",
		"2DText/prefabs/final_score_level_up"
	};

	/// <summary>
	/// Score-stick prefab paths, read by playBarAni with indices 0 to 6.
	/// </summary>
	private readonly string[] strBarEffectName = new string[]
	{
		"2DText/prefabs/up_left_bong",
		"2DText/prefabs/up_left_bong2",
		"2DText/prefabs/in_left_bong",
		"2DText/prefabs/in_up_bong",
		"2DText/prefabs/up_left_line",
		"2DText/prefabs/in_left_right_line",
		"2DText/prefabs/in_up_down_line"
	};

	/// <summary>
	/// Effects from playEffect. Update destroys each one whose animation has stopped while its
	/// object is active.
	/// </summary>
	private List<C2DEffectManager.CTextEffectNode> created_effect_cont = new List<C2DEffectManager.CTextEffectNode>();

	/// <summary>
	/// Turn indicators taken out of created_effect_cont by addTurnEff so that Update never destroys
	/// them. Only clearTurnEff destroys them.
	/// </summary>
	private List<C2DEffectManager.CTextEffectNode> mEffTurn = new List<C2DEffectManager.CTextEffectNode>();

	/// <summary>
	/// Indexed [loser, winner] by POS. For example, loser BOTTOM (0) to winner TOP (2) gives BF_UP,
	/// and loser RIGHT (1) to winner LEFT (3) gives BF_LEFT. The diagonal is BF_NONE.
	/// </summary>
	private C2DEffectManager.eBarFace[,] mMoveBarFace = new C2DEffectManager.eBarFace[4, 4]
	{
		{
			C2DEffectManager.eBarFace.BF_NONE,
			C2DEffectManager.eBarFace.BF_RIGHTDOWN_UP,
			C2DEffectManager.eBarFace.BF_UP,
			C2DEffectManager.eBarFace.BF_LEFTDOWN_UP
		},
		{
			C2DEffectManager.eBarFace.BF_RIGHTDOWN_DOWN,
			C2DEffectManager.eBarFace.BF_NONE,
			C2DEffectManager.eBarFace.BF_RIGHTUP_UP,
			C2DEffectManager.eBarFace.BF_LEFT
		},
		{
			C2DEffectManager.eBarFace.BF_DOWN,
			C2DEffectManager.eBarFace.BF_RIGHTUP_DOWN,
			C2DEffectManager.eBarFace.BF_NONE,
			C2DEffectManager.eBarFace.BF_LEFTUP_DOWN
		},
		{
			C2DEffectManager.eBarFace.BF_LEFTDOWN_DOWN,
			C2DEffectManager.eBarFace.BF_RIGHT,
			C2DEffectManager.eBarFace.BF_LEFTUP_UP,
			C2DEffectManager.eBarFace.BF_NONE
		}
	};

	/// <summary>
	/// Score-stick and track nodes from playBarAni, culled by UpdateMoveBar and kept apart from the
	/// general effect list.
	/// </summary>
	private List<C2DEffectManager.CTextEffectNode> mEffMoverBar = new List<C2DEffectManager.CTextEffectNode>();

	private static C2DEffectManager instance = null;

	/// <summary>
	/// Lazy singleton. The first access builds a host GameObject carrying this component. Only this
	/// getter assigns the static field. Start runs later, before the component's first Update, so
	/// the anchors do not yet exist in the frame the manager is created.
	/// </summary>
	public static C2DEffectManager Instance
	{
		get
		{
			if (C2DEffectManager.instance == null)
			{
				GameObject host = new GameObject();
				C2DEffectManager.instance = host.AddComponent<C2DEffectManager>();
				host.name = "C2DEffectManager";
			}
			return C2DEffectManager.instance;
		}
	}

	/// <summary>
	/// Builds the anchor hierarchy that playEffect parents effects to.
	/// </summary>
	private void Start()
	{
		this._2D_Scene_Center = new GameObject("2D Scene Center");
		this._2D_Scene_UserPos[0] = new GameObject("Bottom");
		this._2D_Scene_UserPos[1] = new GameObject("Right");
		this._2D_Scene_UserPos[2] = new GameObject("Top");
		this._2D_Scene_UserPos[3] = new GameObject("Left");
		// Seats are parented while the center is still at the origin, so the localPosition values
		// set next are relative to the center.
		for (int i = 0; i < 4; i++)
		{
			this._2D_Scene_UserPos[i].transform.parent = this._2D_Scene_Center.transform;
		}
		// Center pose. The 90-degree X rotation lays the seat offsets, which vary in x and z, out
		// relative to the center.
		this._2D_Scene_Center.transform.localPosition = new Vector3(-480f, -320f, -10f);
		this._2D_Scene_Center.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
		// Seat offsets in POS order. Left and right mirror each other on x (+292 and -292), and
		// playBarAni uses the same sign convention for its left and right bars.
		this._2D_Scene_UserPos[0].transform.localPosition = new Vector3(0f, 0f, 113f);
		this._2D_Scene_UserPos[1].transform.localPosition = new Vector3(-292f, 0f, -43f);
		this._2D_Scene_UserPos[2].transform.localPosition = new Vector3(0f, 0f, -216f);
		this._2D_Scene_UserPos[3].transform.localPosition = new Vector3(292f, 0f, -43f);
		// Done last. Assigning transform.parent keeps the world pose, so the center stays at the
		// pose above and its local values are recomputed against the manager.
		this._2D_Scene_Center.transform.parent = base.gameObject.transform;
	}

	/// <summary>
	/// Frame cleanup: finished general effects are destroyed, then the score bars are culled.
	/// </summary>
	private void Update()
	{
		for (int i = 0; i < this.created_effect_cont.Count; i++)
		{
			// Inactive objects are skipped. This keeps delayStart's hidden node, whose animation
			// is stopped during its wait, from being destroyed as finished.
			if (!(this.created_effect_cont[i].m_goEffect == null) && this.created_effect_cont[i].m_goEffect.active)
			{
				if (!(this.created_effect_cont[i].m_ani == null))
				{
					if (!this.created_effect_cont[i].m_ani.isPlaying)
					{
						UnityEngine.Object.Destroy(this.created_effect_cont[i].m_goEffect);
						this.created_effect_cont.RemoveAt(i);
						// Steps back after RemoveAt so the element that moved into slot i is
						// checked too.
						i--;
					}
				}
			}
		}
		this.UpdateMoveBar();
	}

	/// <summary>
	/// Maps a digit to a texture offset on a 4-column number sheet. Digits 1-4 are on the top row
	/// (y 0.5), 5-8 on the next (y 0.25), and 9 and 0 on the last (y 0). For example, 7 gives
	/// (0.25, 0.25). Any other value falls through to (0, 0), the same as 0.
	/// </summary>
	private Vector2 uvBonjang(int digit)
	{
		Vector2 result = Vector2.zero;
		switch (digit)
		{
		case 1:
			result = new Vector2(-0.25f, 0.5f);
			break;
		case 2:
			result = new Vector2(0f, 0.5f);
			break;
		case 3:
			result = new Vector2(0.25f, 0.5f);
			break;
		case 4:
			result = new Vector2(0.5f, 0.5f);
			break;
		case 5:
			result = new Vector2(-0.25f, 0.25f);
			break;
		case 6:
			result = new Vector2(0f, 0.25f);
			break;
		case 7:
			result = new Vector2(0.25f, 0.25f);
			break;
		case 8:
			result = new Vector2(0.5f, 0.25f);
			break;
		case 9:
			result = new Vector2(-0.25f, 0f);
			break;
		case 0:
			result = new Vector2(0f, 0f);
			break;
		}
		return result;
	}

	/// <summary>
	/// Writes a number onto the first live TE_GUKSTART_BONJANG effect. Call it after that effect is
	/// played, or it returns false. For example, 23 sets child num01 to uvBonjang(2) and child
	/// num02 to uvBonjang(3).
	/// </summary>
	public bool setBonjangNum(int num)
	{
		foreach (C2DEffectManager.CTextEffectNode current in this.created_effect_cont)
		{
			if (current.m_type == C2DEffectManager.EFFECT.TE_GUKSTART_BONJANG)
			{
				GameObject digitObject = CUtil.FindChild(current.m_goEffect, "daekuk_bonjang_num01");
				// For 10 and up, the tens digit goes on num01 and num keeps only the ones digit.
				// Values of 100 or more give a tens value above 9, which uvBonjang maps to (0, 0).
				if (num >= 10)
				{
					MeshRenderer tensRenderer = (MeshRenderer)digitObject.GetComponent(typeof(MeshRenderer));
					tensRenderer.materials[0].SetTextureOffset("_MainTex", this.uvBonjang(num / 10));
					num %= 10;
				}
				else
				{
					// A single digit drops the tens child, so only num02 shows.
					UnityEngine.Object.Destroy(digitObject);
				}
				digitObject = CUtil.FindChild(current.m_goEffect, "daekuk_bonjang_num02");
				MeshRenderer onesRenderer = (MeshRenderer)digitObject.GetComponent(typeof(MeshRenderer));
				onesRenderer.materials[0].SetTextureOffset("_MainTex", this.uvBonjang(num));
				// Only the first matching effect is updated.
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Core spawner that all public overloads reach. It may first spawn a companion effect, then
	/// loads, positions, parents and tracks this one and plays its sound.
	/// </summary>
	private bool playEffect(C2DEffectManager.EFFECT effect, GameObject parent, Vector3 offsetPos, Vector3 scaleWeight)
	{
		// Companions are spawned before this effect and are unaffected if this effect's own load
		// fails. Each cancel variant first spawns the plain call text at the same place, and the
		// rank loop first spawns the rank-one appear effect.
		switch (effect)
		{
		// The bonjang text always goes to the scene center, whatever parent and offset this call
		// was given.
		case C2DEffectManager.EFFECT.TE_GUKSTART_BONJANG:
			this.playEffect(C2DEffectManager.EFFECT.TE_GUKSTART_BONJANG_TEXT);
			break;
		case C2DEffectManager.EFFECT.TE_GAME_CHI_CANCEL:
			this.playEffect(C2DEffectManager.EFFECT.TE_GAME_CHI, parent, offsetPos, scaleWeight);
			break;
		case C2DEffectManager.EFFECT.TE_GAME_PON_CANCEL:
			this.playEffect(C2DEffectManager.EFFECT.TE_GAME_PON, parent, offsetPos, scaleWeight);
			break;
		case C2DEffectManager.EFFECT.TE_GAME_KAN_CANCEL:
			this.playEffect(C2DEffectManager.EFFECT.TE_GAME_KAN, parent, offsetPos, scaleWeight);
			break;
		case C2DEffectManager.EFFECT.TE_FINAL_RESULT_RANK_LOOP:
			this.playEffect(C2DEffectManager.EFFECT.TE_FINAL_SCORE_NO01_APPEAR, parent, offsetPos, scaleWeight);
			break;
		}
		// The enum value is the array index, so effect must be between 0 and TE_MAX - 1.
		GameObject prefab = CResourceManager.Instance.Load(this.strEffectName[(int)effect], "prefab") as GameObject;
		if (prefab == null)
		{
			CUtil.LogWarning(string.Concat(new object[]
			{
				"can't load ",
				effect,
				" : ",
				this.strEffectName[(int)effect]
			}));
			return false;
		}
		// Shifts down by 150 for values below 108 (TE_USER_FRONT) and by 50 from there on.
		// offsetPos is a copy, so the shift does not affect a companion spawned above.
		if ((int)effect < 108)
		{
			offsetPos.y += 150f * -1f;
		}
		else
		{
			offsetPos.y += 50f * -1f;
		}
		GameObject effectObject = (GameObject)UnityEngine.Object.Instantiate(prefab);
		// The offset is added to the prefab's own position and the scale weight multiplies its own
		// scale, before the object is reparented.
		effectObject.transform.position += offsetPos;
		effectObject.transform.localScale = Vector3.Scale(effectObject.transform.localScale, scaleWeight);
		// With a null parent, for example when called before Start, reparenting is skipped.
		if (parent)
		{
			CUtil.setParentKeepLocalPos(effectObject, parent);
		}
		// Creating the node applies the wrap mode and starts the animation.
		C2DEffectManager.CTextEffectNode node = new C2DEffectManager.CTextEffectNode(effect, effectObject);
		this.created_effect_cont.Add(node);
		// The rank loop is hidden for about 0.43 seconds, letting the appear effect spawned before
		// it lead.
		if (effect == C2DEffectManager.EFFECT.TE_FINAL_RESULT_RANK_LOOP)
		{
			base.StartCoroutine(this.delayStart(node, 0.433333337f));
		}
		this.playEffectSound(effect);
		return true;
	}

	/// <summary>
	/// Hides the node and stops its animation, waits for delay seconds, then shows it and restarts
	/// the animation. Update skips the node while it is inactive. It relies on the node having an
	/// Animation.
	/// </summary>
	private IEnumerator delayStart(C2DEffectManager.CTextEffectNode node, float delay)
	{
		node.m_goEffect.SetActiveRecursively(false);
		node.m_ani.Stop();
		yield return new WaitForSeconds(delay);
		node.m_goEffect.SetActiveRecursively(true);
		node.m_ani.Play();
		yield break;
	}

	/// <summary>
	/// Spawns at the scene center at scale 1. Cut-in text effects, identified by name, are pushed
	/// 50 units along -z. All other effects use no offset.
	/// </summary>
	public bool playEffect(C2DEffectManager.EFFECT effect)
	{
		if (effect.ToString().Contains("TE_CUTIN_TEXT_"))
		{
			return this.playEffect(effect, new Vector3(0f, 0f, -50f));
		}
		return this.playEffect(effect, Vector3.zero);
	}

	/// <summary>
	/// Spawns at the scene center with the given offset and scale 1.
	/// </summary>
	public bool playEffect(C2DEffectManager.EFFECT effect, Vector3 offset)
	{
		GameObject parent = this._2D_Scene_Center;
		return this.playEffect(effect, parent, offset, new Vector3(1f, 1f, 1f));
	}

	/// <summary>
	/// Spawns at the scene center with a caller-chosen scale weight.
	/// </summary>
	public bool playEffect(C2DEffectManager.EFFECT effect, Vector3 offset, Vector3 scaleWeight)
	{
		GameObject parent = this._2D_Scene_Center;
		return this.playEffect(effect, parent, offset, scaleWeight);
	}

	/// <summary>
	/// Spawns at a seat anchor. pos must be one of the four seats, not SIZE. Only double riichi is
	/// nudged: -50 on x for LEFT and +50 for RIGHT.
	/// </summary>
	public bool playEffect(C2DEffectManager.EFFECT effect, C2DEffectManager.POS pos)
	{
		Vector3 offset = Vector3.zero;
		float scale = 1f;
		if (effect == C2DEffectManager.EFFECT.TE_GAME_DOUBLE_RIICHI)
		{
			if (pos != C2DEffectManager.POS.LEFT)
			{
				if (pos == C2DEffectManager.POS.RIGHT)
				{
					offset.x = 50f;
				}
			}
			else
			{
				offset.x = -50f;
			}
		}
		return this.playEffect(effect, this._2D_Scene_UserPos[(int)pos], offset, new Vector3(scale, scale, scale));
	}

	/// <summary>
	/// False while any instance of the given type is still playing. It is true when none exist, and
	/// destroyed or animation-less instances count as done.
	/// </summary>
	public bool isEffectDone(C2DEffectManager.EFFECT _effect)
	{
		foreach (C2DEffectManager.CTextEffectNode current in this.created_effect_cont)
		{
			if (current.m_type == _effect)
			{
				if (!(current.m_goEffect == null) && !(current.m_ani == null))
				{
					if (current.m_ani.isPlaying)
					{
						return false;
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Same check across every general effect. A live _LOOP effect keeps this false until it is
	/// removed, because looping animations never stop playing.
	/// </summary>
	public bool isEffectDone()
	{
		foreach (C2DEffectManager.CTextEffectNode current in this.created_effect_cont)
		{
			if (!(current.m_goEffect == null) && !(current.m_ani == null))
			{
				if (current.m_ani.isPlaying)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Counts any tracked node of the type, whether playing or finished but not yet culled.
	/// </summary>
	public bool isEffectExist(C2DEffectManager.EFFECT _effect)
	{
		foreach (C2DEffectManager.CTextEffectNode current in this.created_effect_cont)
		{
			if (current.m_type == _effect)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Includes animation-less nodes that Update never removes.
	/// </summary>
	public bool isEffectExist()
	{
		return this.created_effect_cont.Count > 0;
	}

	/// <summary>
	/// Destroys every tracked instance of one type, playing or not. The index steps back after each
	/// RemoveAt.
	/// </summary>
	public void removeEffects(C2DEffectManager.EFFECT type)
	{
		for (int i = 0; i < this.created_effect_cont.Count; i++)
		{
			if (this.created_effect_cont[i].m_type == type)
			{
				UnityEngine.Object.Destroy(this.created_effect_cont[i].m_goEffect);
				this.created_effect_cont.RemoveAt(i);
				i--;
			}
		}
	}

	/// <summary>
	/// Empties only the general list. Turn indicators and score bars have their own clear methods.
	/// </summary>
	public void clearEffects()
	{
		foreach (C2DEffectManager.CTextEffectNode current in this.created_effect_cont)
		{
			UnityEngine.Object.Destroy(current.m_goEffect);
		}
		this.created_effect_cont.Clear();
	}

	/// <summary>
	/// Picks the wrap mode from the enum name. A name containing _REMAIN plays once, so Update can
	/// later see it stopped. A name containing _LOOP repeats. Any other name keeps the prefab's
	/// mode. If a name held both, Loop would win because it is set second.
	/// </summary>
	private static void InitAniWrapMode(C2DEffectManager.EFFECT effect, Animation ani)
	{
		if (effect.ToString().Contains("_REMAIN"))
		{
			ani.wrapMode = WrapMode.Once;
		}
		if (effect.ToString().Contains("_LOOP"))
		{
			ani.wrapMode = WrapMode.Loop;
		}
	}

	/// <summary>
	/// Spawns a turn indicator at the center with offset pos, then adopts it into mEffTurn hidden.
	/// It expects the spawn to succeed, because it looks up the node just added.
	/// </summary>
	public bool addTurnEff(C2DEffectManager.EFFECT eff, Vector3 pos, Quaternion rotate)
	{
		bool result = this.playEffect(eff, pos);
		C2DEffectManager.CTextEffectNode turnNode = null;
		// Keeps the last match. The new node was appended, so it is the one found.
		foreach (C2DEffectManager.CTextEffectNode node in this.created_effect_cont)
		{
			if (node.m_type == eff)
			{
				turnNode = node;
			}
		}
		this.mEffTurn.Add(turnNode);
		// Taken out of the general list so Update never destroys it and isEffectDone and
		// clearEffects ignore it.
		this.created_effect_cont.Remove(turnNode);
		turnNode.m_goEffect.transform.localRotation = rotate;
		// Overrides the scale that playEffect set, with fixed per-axis factors.
		turnNode.m_goEffect.transform.localScale = new Vector3(1.26087f, 1f, 1.23333f);
		// Starts hidden. showTurn reveals it later.
		turnNode.m_goEffect.SetActiveRecursively(false);
		return result;
	}

	/// <summary>
	/// The only place turn indicators are destroyed.
	/// </summary>
	public void clearTurnEff()
	{
		foreach (C2DEffectManager.CTextEffectNode current in this.mEffTurn)
		{
			UnityEngine.Object.Destroy(current.m_goEffect);
		}
		this.mEffTurn.Clear();
	}

	/// <summary>
	/// Shows every indicator of the given type and hides all the others, so one kind is visible at
	/// a time.
	/// </summary>
	public void showTurn(C2DEffectManager.EFFECT eff)
	{
		foreach (C2DEffectManager.CTextEffectNode current in this.mEffTurn)
		{
			if (current.m_type == eff)
			{
				current.m_goEffect.SetActiveRecursively(true);
			}
			else
			{
				current.m_goEffect.SetActiveRecursively(false);
			}
		}
	}

	/// <summary>
	/// Hides every indicator and stops its animation. The objects are kept for later showTurn
	/// calls.
	/// </summary>
	public void hideTurns()
	{
		foreach (C2DEffectManager.CTextEffectNode current in this.mEffTurn)
		{
			current.m_goEffect.SetActiveRecursively(false);
			current.m_ani.Stop();
		}
	}

	/// <summary>
	/// Starts a score transfer from seat loser to seat winner and returns how long to wait, in
	/// seconds. For example, 12300 becomes 1×10000, 0×5000, 2×1000 and 3×100, which is 6 sticks,
	/// giving 2.5 + 6 × 0.12 = 3.22. Any remainder below 100 is dropped, and 0 or negative scores
	/// give no sticks and 2.5 seconds.
	/// </summary>
	public float showMoveBar(int score, int winner, int loser)
	{
		// winner and loser must be 0 to 3. Equal seats give BF_NONE, and then nothing is drawn.
		C2DEffectManager.eBarFace face = this.mMoveBarFace[loser, winner];
		this.playBarAni(C2DEffectManager.BAR_MOVE.BAR_BG, face);
		int[] stickValues = new int[]
		{
			10000,
			5000,
			1000,
			100
		};
		int[] stickCounts = new int[4];
		int stickCount = 0;
		// Greedy split, largest denomination first. stickCount totals the sticks across all
		// denominations.
		for (int i = 0; i < stickValues.Length; i++)
		{
			int j = 0;
			int remainder = 0;
			// remainder starts at 0 so the loop runs at least once. The first subtraction that
			// would go negative ends it without changing score.
			while (remainder >= 0)
			{
				remainder = score - stickValues[i];
				if (remainder >= 0)
				{
					j++;
					stickCount++;
					score = remainder;
				}
			}
			stickCounts[i] = j;
		}
		// Sticks appear over time from the coroutine, while the track was drawn above straight
		// away.
		base.StartCoroutine(this.aniAppear(stickCounts, face));
		return 2.5f + stickCount * 0.12f;
	}

	/// <summary>
	/// Plays the sticks largest denomination first, each 0.12 seconds after the previous one. It
	/// runs on this component, so it ends if the component's object is disabled or destroyed.
	/// </summary>
	private IEnumerator aniAppear(int[] cntMoveBar, C2DEffectManager.eBarFace face)
	{
		for (int idx = 0; idx < cntMoveBar[0]; idx++)
		{
			this.playBarAni(C2DEffectManager.BAR_MOVE.BAR_10000, face);
			yield return new WaitForSeconds(0.12f);
		}
		for (int idx = 0; idx < cntMoveBar[1]; idx++)
		{
			this.playBarAni(C2DEffectManager.BAR_MOVE.BAR_5000, face);
			yield return new WaitForSeconds(0.12f);
		}
		for (int idx = 0; idx < cntMoveBar[2]; idx++)
		{
			this.playBarAni(C2DEffectManager.BAR_MOVE.BAR_1000, face);
			yield return new WaitForSeconds(0.12f);
		}
		for (int idx = 0; idx < cntMoveBar[3]; idx++)
		{
			this.playBarAni(C2DEffectManager.BAR_MOVE.BAR_100, face);
			yield return new WaitForSeconds(0.12f);
		}
		yield break;
	}

	/// <summary>
	/// Spawns one track or stick bar under the scene center and tracks it in mEffMoverBar. It
	/// returns false for BF_NONE.
	/// </summary>
	public bool playBarAni(C2DEffectManager.BAR_MOVE effect, C2DEffectManager.eBarFace face)
	{
		GameObject prefab = null;
		Vector3 position = Vector3.zero;
		Vector3 scale = Vector3.zero;
		Quaternion rotation = Quaternion.identity;
		// The track sits 5 units further along -y than the sticks, at -125 against -120.
		float depth = (effect != C2DEffectManager.BAR_MOVE.BAR_BG) ? -120f : -125f;
		// Diagonal faces sit at a corner, (±255, depth, ±182), with left faces on +x. Straight
		// faces sit at the center.
		switch (face)
		{
		case C2DEffectManager.eBarFace.BF_LEFTUP_UP:
		case C2DEffectManager.eBarFace.BF_LEFTUP_DOWN:
			position = new Vector3(255f, depth, -182f);
			break;
		case C2DEffectManager.eBarFace.BF_LEFTDOWN_UP:
		case C2DEffectManager.eBarFace.BF_LEFTDOWN_DOWN:
			position = new Vector3(255f, depth, 182f);
			break;
		case C2DEffectManager.eBarFace.BF_RIGHTUP_UP:
		case C2DEffectManager.eBarFace.BF_RIGHTUP_DOWN:
			position = new Vector3(-255f, depth, -182f);
			break;
		case C2DEffectManager.eBarFace.BF_RIGHTDOWN_UP:
		case C2DEffectManager.eBarFace.BF_RIGHTDOWN_DOWN:
			position = new Vector3(-255f, depth, 182f);
			break;
		case C2DEffectManager.eBarFace.BF_LEFT:
		case C2DEffectManager.eBarFace.BF_RIGHT:
			position = new Vector3(0f, depth, 0f);
			break;
		case C2DEffectManager.eBarFace.BF_UP:
		case C2DEffectManager.eBarFace.BF_DOWN:
			position = new Vector3(0f, depth, 0f);
			break;
		}
		// Negative scale components mirror one prefab into the other orientations.
		switch (effect)
		{
		case C2DEffectManager.BAR_MOVE.BAR_BG:
			// The track ignores the _UP or _DOWN half of a face. Diagonals share up_left_line, and
			// left/right and up/down each have their own line.
			switch (face)
			{
			case C2DEffectManager.eBarFace.BF_LEFTUP_UP:
			case C2DEffectManager.eBarFace.BF_LEFTUP_DOWN:
				prefab = (CResourceManager.Instance.Load(this.strBarEffectName[4], "prefab") as GameObject);
				scale = new Vector3(28f, 1f, 28f);
				break;
			case C2DEffectManager.eBarFace.BF_LEFTDOWN_UP:
			case C2DEffectManager.eBarFace.BF_LEFTDOWN_DOWN:
				prefab = (CResourceManager.Instance.Load(this.strBarEffectName[4], "prefab") as GameObject);
				scale = new Vector3(28f, 1f, -28f);
				break;
			case C2DEffectManager.eBarFace.BF_RIGHTUP_UP:
			case C2DEffectManager.eBarFace.BF_RIGHTUP_DOWN:
				prefab = (CResourceManager.Instance.Load(this.strBarEffectName[4], "prefab") as GameObject);
				scale = new Vector3(-28f, 1f, 28f);
				break;
			case C2DEffectManager.eBarFace.BF_RIGHTDOWN_UP:
			case C2DEffectManager.eBarFace.BF_RIGHTDOWN_DOWN:
				prefab = (CResourceManager.Instance.Load(this.strBarEffectName[4], "prefab") as GameObject);
				scale = new Vector3(-28f, 1f, -28f);
				break;
			case C2DEffectManager.eBarFace.BF_LEFT:
			case C2DEffectManager.eBarFace.BF_RIGHT:
				prefab = (CResourceManager.Instance.Load(this.strBarEffectName[5], "prefab") as GameObject);
				scale = new Vector3(19.5f, 1f, 35f);
				break;
			case C2DEffectManager.eBarFace.BF_UP:
			case C2DEffectManager.eBarFace.BF_DOWN:
				prefab = (CResourceManager.Instance.Load(this.strBarEffectName[6], "prefab") as GameObject);
				// The up/down line is turned 90 degrees about Y.
				scale = new Vector3(21.5f, 1f, 39f);
				rotation.eulerAngles = new Vector3(0f, 90f, 0f);
				break;
			default:
				return false;
			}
			break;
		case C2DEffectManager.BAR_MOVE.BAR_100:
		case C2DEffectManager.BAR_MOVE.BAR_1000:
		case C2DEffectManager.BAR_MOVE.BAR_5000:
		case C2DEffectManager.BAR_MOVE.BAR_10000:
			// For diagonal faces, bong and bong2 alternate with the _UP or _DOWN suffix.
			switch (face)
			{
			case C2DEffectManager.eBarFace.BF_LEFTUP_UP:
				prefab = (CResourceManager.Instance.Load(this.strBarEffectName[0], "prefab") as GameObject);
				scale = new Vector3(28f, 1f, 28f);
				break;
			case C2DEffectManager.eBarFace.BF_LEFTUP_DOWN:
				prefab = (CResourceManager.Instance.Load(this.strBarEffectName[1], "prefab") as GameObject);
				scale = new Vector3(28f, 1f, 28f);
				break;
			case C2DEffectManager.eBarFace.BF_LEFTDOWN_UP:
				prefab = (CResourceManager.Instance.Load(this.strBarEffectName[1], "prefab") as GameObject);
				scale = new Vector3(28f, 1f, -28f);
				break;
			case C2DEffectManager.eBarFace.BF_LEFTDOWN_DOWN:
				prefab = (CResourceManager.Instance.Load(this.strBarEffectName[0], "prefab") as GameObject);
				scale = new Vector3(28f, 1f, -28f);
				break;
			case C2DEffectManager.eBarFace.BF_RIGHTUP_UP:
				prefab = (CResourceManager.Instance.Load(this.strBarEffectName[0], "prefab") as GameObject);
				scale = new Vector3(-28f, 1f, 28f);
				break;
			case C2DEffectManager.eBarFace.BF_RIGHTUP_DOWN:
				prefab = (CResourceManager.Instance.Load(this.strBarEffectName[1], "prefab") as GameObject);
				scale = new Vector3(-28f, 1f, 28f);
				break;
			case C2DEffectManager.eBarFace.BF_RIGHTDOWN_UP:
				prefab = (CResourceManager.Instance.Load(this.strBarEffectName[1], "prefab") as GameObject);
				scale = new Vector3(-28f, 1f, -28f);
				break;
			case C2DEffectManager.eBarFace.BF_RIGHTDOWN_DOWN:
				prefab = (CResourceManager.Instance.Load(this.strBarEffectName[0], "prefab") as GameObject);
				scale = new Vector3(-28f, 1f, -28f);
				break;
			// Left and right sticks are nudged 4 units off center, and the right one is mirrored
			// on x.
			case C2DEffectManager.eBarFace.BF_LEFT:
				prefab = (CResourceManager.Instance.Load(this.strBarEffectName[2], "prefab") as GameObject);
				position.x = 4f;
				scale = new Vector3(29f, 1f, 29f);
				break;
			case C2DEffectManager.eBarFace.BF_RIGHT:
				prefab = (CResourceManager.Instance.Load(this.strBarEffectName[2], "prefab") as GameObject);
				position.x = -4f;
				scale = new Vector3(-29f, 1f, 29f);
				break;
			case C2DEffectManager.eBarFace.BF_UP:
				prefab = (CResourceManager.Instance.Load(this.strBarEffectName[3], "prefab") as GameObject);
				scale = new Vector3(28f, 1f, 28f);
				break;
			case C2DEffectManager.eBarFace.BF_DOWN:
				prefab = (CResourceManager.Instance.Load(this.strBarEffectName[3], "prefab") as GameObject);
				scale = new Vector3(28f, 1f, -28f);
				break;
			default:
				return false;
			}
			break;
		default:
			CUtil.LogWarning(" CTextEffect::play2DEffect(effect, pos) => Can't Find Effect Type " + effect);
			return false;
		}
		GameObject barObject = (GameObject)UnityEngine.Object.Instantiate(prefab);
		// Removes the "(Clone)" suffix so the name matches the child that transform.Find looks up
		// below.
		barObject.name = barObject.name.Replace("(Clone)", string.Empty);
		barObject.transform.rotation = rotation;
		barObject.transform.position = position;
		barObject.transform.localScale = scale;
		CUtil.setParentKeepLocalPos(barObject, this._2D_Scene_Center);
		// Each stick's sound is given this 0.9 value as the PlaySound delay argument. The track
		// plays no sound.
		float soundDelay = 0.9f;
		switch (effect)
		{
		// Stick prefabs expect a child named like the prefab. The texture offset picks the band
		// for the denomination: 0.390625 for 100, 0.796875 for 5000 and 0.59375 for 10000.
		case C2DEffectManager.BAR_MOVE.BAR_100:
		{
			Transform meshChild = barObject.transform.Find(barObject.name);
			MeshRenderer meshRenderer = (MeshRenderer)meshChild.GetComponent(typeof(MeshRenderer));
			meshRenderer.materials[0].SetTextureOffset("_MainTex", new Vector2(0f, 0.390625f));
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_STICKMOVE04, soundDelay);
			break;
		}
		// The 1000 stick keeps the prefab's own texture offset.
		case C2DEffectManager.BAR_MOVE.BAR_1000:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_STICKMOVE03, soundDelay);
			break;
		case C2DEffectManager.BAR_MOVE.BAR_5000:
		{
			Transform meshChild = barObject.transform.Find(barObject.name);
			MeshRenderer meshRenderer = (MeshRenderer)meshChild.GetComponent(typeof(MeshRenderer));
			meshRenderer.materials[0].SetTextureOffset("_MainTex", new Vector2(0f, 0.796875f));
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_STICKMOVE02, soundDelay);
			break;
		}
		case C2DEffectManager.BAR_MOVE.BAR_10000:
		{
			Transform meshChild = barObject.transform.Find(barObject.name);
			MeshRenderer meshRenderer = (MeshRenderer)meshChild.GetComponent(typeof(MeshRenderer));
			meshRenderer.materials[0].SetTextureOffset("_MainTex", new Vector2(0f, 0.59375f));
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_STICKMOVE01, soundDelay);
			break;
		}
		}
		// Tagged TE_SCORE_BAR. That name has neither suffix, so the prefab's wrap mode is kept.
		C2DEffectManager.CTextEffectNode barNode = new C2DEffectManager.CTextEffectNode(C2DEffectManager.EFFECT.TE_SCORE_BAR, barObject);
		this.mEffMoverBar.Add(barNode);
		return true;
	}

	/// <summary>
	/// Destroys bars whose animation has stopped. Unlike Update, it does not skip inactive objects.
	/// </summary>
	private void UpdateMoveBar()
	{
		for (int i = 0; i < this.mEffMoverBar.Count; i++)
		{
			if (!(this.mEffMoverBar[i].m_goEffect == null))
			{
				if (!(this.mEffMoverBar[i].m_ani == null))
				{
					if (!this.mEffMoverBar[i].m_ani.isPlaying)
					{
						UnityEngine.Object.Destroy(this.mEffMoverBar[i].m_goEffect);
						this.mEffMoverBar[i] = null;
						this.mEffMoverBar.RemoveAt(i);
						i--;
					}
				}
			}
		}
	}

	/// <summary>
	/// True once no tracked bar is playing, and also when the list is empty.
	/// </summary>
	public bool isMoveBarDone()
	{
		foreach (C2DEffectManager.CTextEffectNode current in this.mEffMoverBar)
		{
			if (current.m_type == C2DEffectManager.EFFECT.TE_SCORE_BAR)
			{
				if (!(current.m_goEffect == null) && !(current.m_ani == null))
				{
					if (current.m_ani.isPlaying)
					{
						return false;
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Destroys all bars now. An aniAppear coroutine that is still running keeps adding the sticks
	/// it has not yet played.
	/// </summary>
	public void ClearMoveBar()
	{
		CUtil.Log("CTextEffect :: ClearMoverBar() :" + this.mEffMoverBar.Count);
		foreach (C2DEffectManager.CTextEffectNode current in this.mEffMoverBar)
		{
			UnityEngine.Object.Destroy(current.m_goEffect);
		}
		this.mEffMoverBar.Clear();
	}

	/// <summary>
	/// Plays the sound for an effect as it spawns. Types not listed are silent.
	/// </summary>
	private void playEffectSound(C2DEffectManager.EFFECT _effect)
	{
		switch (_effect)
		{
		case C2DEffectManager.EFFECT.TE_GAME_CHI:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_TEXTBASIC);
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_CHI);
			break;
		case C2DEffectManager.EFFECT.TE_GAME_PON:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_TEXTBASIC);
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_PON);
			break;
		case C2DEffectManager.EFFECT.TE_GAME_KAN:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_TEXTBASIC);
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_KAN);
			break;
		case C2DEffectManager.EFFECT.TE_GAME_DOUBLE_RIICHI:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_TEXTBASIC);
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_DRICH);
			break;
		case C2DEffectManager.EFFECT.TE_GAME_RIICHI:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_TEXTBASIC);
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_RICH);
			break;
		case C2DEffectManager.EFFECT.TE_GAME_ZZOMO:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_TEXTBASIC);
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_TUMO);
			break;
		case C2DEffectManager.EFFECT.TE_GAME_RON:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_TEXTBASIC);
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_RON);
			break;
		// A cancel plays only the crash sound, with argument 1. The plain call text spawned first
		// in playEffect has already played its own voice line.
		case C2DEffectManager.EFFECT.TE_GAME_CHI_CANCEL:
		case C2DEffectManager.EFFECT.TE_GAME_PON_CANCEL:
		case C2DEffectManager.EFFECT.TE_GAME_KAN_CANCEL:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_TEXTCRASH, 1f);
			break;
		case C2DEffectManager.EFFECT.TE_RYUUKYOKU_ENDTILE:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_TEXTRYUUKYOKU);
			break;
		case C2DEffectManager.EFFECT.TE_RYUUKYOKU_4KANG:
		case C2DEffectManager.EFFECT.TE_RYUUKYOKU_4PUNG:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_TEXTRYUUKYOKUTYPE);
			break;
		case C2DEffectManager.EFFECT.TE_RYUUKYOKU_9JONG:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_TEXTRYUUKYOKUTYPE);
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_9TO9);
			break;
		case C2DEffectManager.EFFECT.TE_RYUUKYOKU_NAGASI_TENPAI:
		case C2DEffectManager.EFFECT.TE_RYUUKYOKU_NAGASI_NOTEN:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_TEXTRYUUKYOKUTYPE);
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_NAGASHI);
			break;
		case C2DEffectManager.EFFECT.TE_GAME_TENPAI:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_TEXTTENNOTEN);
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_TENPAI);
			break;
		case C2DEffectManager.EFFECT.TE_GAME_NOTEN:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_TEXTTENNOTEN);
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_NOTEN);
			break;
		case C2DEffectManager.EFFECT.TE_RESULT_MANGAN_REMAIN:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_SCORE_MANGAN);
			break;
		case C2DEffectManager.EFFECT.TE_RESULT_HANEMAN_REMAIN:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_SCORE_HANEMAN);
			break;
		case C2DEffectManager.EFFECT.TE_RESULT_BAEMAN_REMAIN:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_SCORE_BAIMAN);
			break;
		case C2DEffectManager.EFFECT.TE_RESULT_3BAEMAN_REMAIN:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_SCORE_3BAIMAN);
			break;
		case C2DEffectManager.EFFECT.TE_RESULT_YEOKMAN_REMAIN:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_SCORE_YAKUMAN);
			break;
		case C2DEffectManager.EFFECT.TE_RESULT_DYEOKMAN_REMAIN:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_SCORE_DYAKUMAN);
			break;
		case C2DEffectManager.EFFECT.TE_RESULT_TYEOKMAN_REMAIN:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_SCORE_TYAKUMAN);
			break;
		case C2DEffectManager.EFFECT.TE_RESULT_4YEOKMAN_REMAIN:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.V_SCORE_MYAKUMAN);
			break;
		// Cut-in yaku texts are grouped into sound tiers 02, 03, 04, 06 and 07. The X2 variants
		// have their own tiers.
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_MANKAN_REMAIN:
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_HANEMAN_REMAIN:
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_BAIMAN_REMAIN:
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_YAKUMAN_REMAIN:
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_TENHOU_REMAIN:
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_CHIHOU_REMAIN:
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_RENHOU_REMAIN:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_YAKUMANYAKU02);
			break;
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_BAIMANX3_REMAIN:
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_RYUUIISOU_REMAIN:
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_SUUANKOU_REMAIN:
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_SUUKANTSU_REMAIN:
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_CHINROUTOU_REMAIN:
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_DAISANGEN_REMAIN:
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_SHOUSUUSHI_REMAIN:
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_TSUIISOU_REMAIN:
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_DAISHARIN_REMAIN:
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_DAISUUSHI_REMAIN:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_YAKUMANYAKU03);
			break;
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_CHUURENPOOTOO_REMAIN:
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_KOKUSHIMUSOU_REMAIN:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_YAKUMANYAKU04);
			break;
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_CHUURENPOOTOO_X2_REMAIN:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_YAKUMANYAKU06);
			break;
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_KOKUSHIMUSOU_X2_REMAIN:
		case C2DEffectManager.EFFECT.TE_CUTIN_TEXT_SUUANKOU_X2_REMAIN:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_YAKUMANYAKU07);
			break;
		// Final-score experience and grade changes use system sounds.
		case C2DEffectManager.EFFECT.TE_FINAL_SCORE_EXP_CIRCLE:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_EXPUP);
			break;
		case C2DEffectManager.EFFECT.TE_FINAL_SCORE_LEVEL_UP:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_DGRADEUP);
			break;
		case C2DEffectManager.EFFECT.TE_FINAL_SCORE_LEVEL_DOWN:
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_DGRADEDOWN);
			break;
		}
	}
}
