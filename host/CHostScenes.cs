/*
 * Builds in code the object trees that the game's scripts look up by name. Register first makes
 * templates through EngineHost.CreatePrefab: global services, the two servers, the tile, the
 * player, the UI tile, the UI and the effect prefabs. It registers the effect templates under
 * their Resources paths, then registers one builder per scene name. Each builder makes its roots
 * inactive through Node, puts templates into the scripts' Ref fields and switches every root on at
 * the end with Activate. The shared s_prefab flag decides whether Node makes template parts or
 * scene objects, so Register must run before any scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the scenes and prefabs of the game would hold: the GameObjects the scripts look up by
/// name, with their components and inspector references. Roots are built
/// inactive and switched on together, so every Awake finds the whole scene as Unity's load would.
/// </summary>
public static class CHostScenes
{
	/// <summary>
	/// Templates that Register builds once and keeps for the whole run; the scene builders hand
	/// them to the game scripts through their Ref fields.
	/// </summary>
	static GameObject s_refGlobal;
	static GameObject s_refTile;
	static GameObject s_refPlayer;
	static GameObject s_refServer;
	/// <summary>
	/// Named "RefServer" like s_refServer but it carries CTutoServer; only the Lecture scene gets
	/// this one.
	/// </summary>
	static GameObject s_refTutoServer;
	static GameObject s_refUi;
	static GameObject s_refUITile;

	// true while prefabs are built: new objects are then made outside the scene
	static bool s_prefab;

	/// <summary>
	/// Blank 1 s clips for the tile's animated child; the player's two hands reuse this list with
	/// three more names appended.
	/// </summary>
	static readonly string[] TILE_CLIPS =
	{
		"setup", "deal01", "deal02", "discard01", "discard02", "discard03", "discard04", "discard05",
		"riichi01", "riichi02", "arrange01", "arrange02", "arrange03", "arrange04", "arrange05", "arrange06",
		"open01", "open02", "open03", "close01", "close02", "close03", "meld01", "meld03", "scene01",
		"sort01", "sort02", "sort03", "sort04", "sort01_01", "sort01_02", "sort02_01", "sort02_02", "sort04_01", "sort04_02",
		"dora01", "dora03", "dora04_01", "dora04_02"
	};
	// long enough for the events the hand scripts add (the latest at 2.23 s)
	const float HAND_CLIP_LENGTH = 2.5f;
	/// <summary>
	/// Each of these clips gets an animEnd event at its 0.5 s end (see Register).
	/// </summary>
	static readonly string[] UI_TILE_CLIPS = { "ui_open", "ui_draw01", "ui_draw02", "ui_draw02_edge", "ui_tsumo", "ui_tsumo_edge" };

	// Resources prefabs: a root with a default clip and a renderer, and a child of the same name (C2DEffectManager finds it so)
	static readonly string[] EFFECT_PREFABS =
	{
		"2DUi/prefabs/prefabBGPanel", "Object/prefabs/select_BG_A", "Object/prefabs/select_button",
		"2DUi/prefabs/chi_normal_iphone", "2DUi/prefabs/pong_normal_iphone", "2DUi/prefabs/kkang_normal_iphone", "2DUi/prefabs/richi_normal_iphone",
		"2DUi/prefabs/9jong9pae_normal_iphone", "2DUi/prefabs/agari_normal_iphone", "2DUi/prefabs/cancel_normal_iphone"
	};
	// the same blanks in 2DText/prefabs (C2DEffectManager's tables, CUiFinalResult) and 3DEffect/prefabs (CEffectManager, CUITile)
	static readonly string[] TEXT_PREFABS =
	{
		"2d_cutin_jak", "2D_cutin", "daekuk_dong01_root", "daekuk_dong02_root", "daekuk_dong03_root", "daekuk_dong04_root",
		"daekuk_nam01_root", "daekuk_nam02_root", "daekuk_nam03_root", "orace_root", "daekuk_bonjang_num", "daekuk_bonjang_text",
		"hor_juk_root", "kyuk_cha_root", "dong_ryu_root", "jin_dong_root", "mu_hyung_root", "yun_seung_root", "peja_bu_root", "no1_root",
		"item_root", "git_bal_sa_su_root", "bul_an_han_root", "vip_root", "dae_pyo_root", "4kang_root", "4pung_root", "9jong_root",
		"nagasimangan_root", "ryukoukuk_root", "chi_text", "bbong_text", "kkang_text", "chi_text_crack", "bong_text_crack",
		"kkang_text_crack", "richi_text", "doublerichi_text", "tenpai_root", "noten_text", "ron_text", "thmo_text", "mangan_text",
		"haneman_text", "baeman_text", "3baeman_text", "youkman_text", "guryunbodong_text", "nokilsak_text", "saamgak_text",
		"sakang_text", "chungrodu_text", "guksamussang_edit", "daesamwon_text", "sosahee_text", "jailsak_text", "daecharyun_text",
		"chunhwa_text", "jihwa_text", "inhwa_text", "daesahee_text", "guksamussang13_text", "4amgakdangidaegi_text", "sunjung_text",
		"cut_in_blue_line", "cut_in_blue_line_90", "cut_in_brown_line", "cut_in_brown_line_90", "cut_in_green_line",
		"cut_in_green_line_90", "cut_in_red_line", "cut_in_red_line_90", "turn_bar_blue", "turn_bar_green", "turn_bar_red",
		"turn_bar_yellow", "jok_agari_root", "jok_mangan_text", "jok_haneman_B", "jok_baeman_text", "jok_sambaeman_text",
		"jok_yeokman_B_text", "jok_dyeokman_text", "jok_tyeokman_text", "jok_4yeokman_text", "jockbo_effect", "line_effect",
		"pae_light_effect", "pae_light_small_effect", "final_score_01_BG", "final_score_BG", "final_score01_appear",
		"final_score01_root", "final_score02_root", "final_score03_root", "final_score04_root", "final_score_light_menuA",
		"final_score_light_menuB", "final_score_light_menuC", "finalscore_kong_root", "final_score_level_down", "check_im_root",
		"coldgame_text", "final_ranking_no1", "final_ranking_no2", "final_ranking_no3", "final_ranking_no4", "final_ranking_no1B",
		"final_ranking_no2B", "final_ranking_no3B", "final_ranking_no4B", "Final_score_particle_flower", "final_score_level_up",
		"up_left_bong", "up_left_bong2", "in_left_bong", "in_up_bong", "up_left_line", "in_left_right_line", "in_up_down_line",
		"RematchRequest"
	};
	/// <summary>
	/// Registered under 3DEffect/prefabs/ with the same root-and-child shape as the other effects.
	/// </summary>
	static readonly string[] EFFECT_3D_PREFABS =
	{
		"loneNS_low_B2", "loneSS_low_B2", "loneND_low_B2", "loneSD_low_B2", "loneNT_low_B2", "loneST_low_B2", "zumo_final", "bloob_dx",
		"chipongkkang_low", "dieWhirl", "dust_power_low", "eatpae_circle", "new_dora_dx03_low", "phoenix_lowpoly", "Dragon_cutin",
		"eatpae_brink_pae_low", "pae_choice_low", "j_effect02"
	};
	// CUiGuage's countdown digits: the last 5 seconds of a turn, the 10 seconds of extra time
	const int TIMER_COUNT = 5;
	/// <summary>
	/// Gives timer_jjanggo_counter_01 to timer_jjanggo_counter_10, padded to two digits, while
	/// TIMER_COUNT gives timer_counter_1 to timer_counter_5 with no padding.
	/// </summary>
	const int EXTRA_TIMER_COUNT = 10;

	/// <summary>
	/// Each page is added to the Lobby root disabled; every type here has to be a Behaviour for the
	/// cast in BuildLobby.
	/// </summary>
	static readonly Type[] LOBBY_PAGES = { typeof(CLobbyMain), typeof(CLobbyMatch), typeof(CLobbyMatchMaking), typeof(CLobbySetting), typeof(CLobbyStore), typeof(CLobbyRecord), typeof(CLobbyLanguage) };
	/// <summary>
	/// Each dialog is added disabled with depth DIALOG_DEPTH; every type here has to derive from
	/// CDialog or the cast in BuildLobby throws.
	/// </summary>
	static readonly Type[] LOBBY_DIALOGS =
	{
		typeof(CDlgLogIn), typeof(CDlgLogInSelect), typeof(CDlgNotice), typeof(CDlgMyInfo), typeof(CDlgMatchCode), typeof(CDlgCreateAccount),
		typeof(CDlgDeleteAccount), typeof(CDlgChangePassword), typeof(CDlgMatchCodeSetting), typeof(CDlgDisconnect), typeof(CDlgChangeName),
		typeof(CDlgCreateAccountSNS), typeof(CDlgJoinWelcome), typeof(CDlgChangeEmail), typeof(CDlgPostMatchCode), typeof(CDlgIdentify),
		typeof(CDlgCoupon), typeof(CDlgTerms), typeof(CDlgPhotoPreview), typeof(CDlgUpdateAlert), typeof(CDlgFullVersion)
	};
	// GUI depth of the dialogs: in front of the pages (10) and of the curtain (0)
	const int DIALOG_DEPTH = -1;

	/// <summary>
	/// Must run once, before the first Application.LoadLevel: the scene builders read the s_ref
	/// fields set here, and the prefab table must hold every path the scripts load.
	/// </summary>
	public static void Register()
	{
		// While this is true, Node takes objects from EngineHost.CreatePrefab and does not
		// deactivate roots; it is reset before the scene builders are registered.
		s_prefab = true;
		s_refGlobal = Node(null, "RefGlobal", typeof(CGlobal), typeof(CSocketMessage), typeof(CSocketGame), typeof(CSetting), typeof(CInputManager), typeof(CStringTable), typeof(CNotificationManager));
		s_refServer = Node(null, "RefServer", typeof(CServer));
		// The scenes choose a server by field, not by name, so the two "RefServer" templates can
		// share a name.
		s_refTutoServer = Node(null, "RefServer", typeof(CTutoServer));

		s_refTile = Node(null, "RefTile", typeof(CTile), typeof(CTranslateEvent));
		GameObject tileAnim = Node(s_refTile, "i_tile", typeof(CTileAnimEvent));
		Clips(tileAnim, 1f, false, TILE_CLIPS);
		// The tile face mesh gets 24 UVs, all starting at zero.
		Model(Node(tileAnim, "ani"), "iBody", 24);

		s_refPlayer = Node(null, "RefPlayer", typeof(CPlayer), typeof(CTranslateEvent));
		// A new list, so appending the three hand-only names leaves TILE_CLIPS itself unchanged.
		string[] handClips = new List<string>(TILE_CLIPS) { "start01", "dora04", "riichi03" }.ToArray();
		// Each Clips call makes its own clips, so the two hands share clip names but not clip
		// objects.
		Clips(Node(s_refPlayer, "i_hand_R", typeof(CRHandAnimEvent)), HAND_CLIP_LENGTH, false, handClips);
		Clips(Node(s_refPlayer, "i_hand_L", typeof(CLHandAnimEvent)), HAND_CLIP_LENGTH, false, handClips);

		// UI tiles get no events from code, so their clips carry the animEnd the prefab would hold
		s_refUITile = Node(null, "RefUITile", typeof(CUITile));
		GameObject uiTileAnim = Node(s_refUITile, "i_tile", typeof(CUITileAnimEvent));
		// With animEnd true, every UI tile clip ends in an OnAnimationEvent("animEnd") call at 0.5
		// s.
		Clips(uiTileAnim, 0.5f, true, UI_TILE_CLIPS);
		Model(Node(uiTileAnim, "ani"), "iBody", 24);

		s_refUi = Node(null, "RefUi", typeof(CSceneHud), typeof(CUiButton), typeof(CUiDialog), typeof(CUiResult), typeof(CUiGame), typeof(CUiInfo),
			typeof(CUiUserInfo), typeof(CUiGuage), typeof(CUiGameTile), typeof(CUiFinalResult), typeof(CUiHelp), typeof(GUIManager));
		// Adds six children, each with a CUiBase and a GUIQuadMgr.
		UiBases(s_refUi, "uiID", "uiGameDialog", "uiGameTile", "uiHelp", "uiInfo", "uiUserinfo");
		CSceneHud hud = s_refUi.GetComponent<CSceneHud>();
		// Built while s_prefab is still true, so uiResults and uiFinalResult are template parts
		// reached only through the hud's fields, not scene roots.
		hud.m_refResultUi = UiBases(Node(null, "uiResults"), "resultBg", "resultTile", "resultBase", "resultYaku");
		hud.m_refFinalResultUi = UiBases(Node(null, "uiFinalResult"), "resultBgCurtain", "resultPopup", "resultBgUser");
		hud.m_refTutorialUi = Node(null, "UiTutorial", typeof(CSceneTutorial), typeof(CUiTutoTeacher), typeof(CUiTutoChapter), typeof(CUiTutoTitle), typeof(CUiTutoQuiz), typeof(CUiTutoTalkBranch));

		// Order of the paths: the fixed ones, then the text prefabs under 2DText/prefabs/, the 3D
		// effects under 3DEffect/prefabs/, then the two timer digit series.
		List<string> effectPaths = new List<string>(EFFECT_PREFABS);
		foreach (string name in TEXT_PREFABS)
			effectPaths.Add("2DText/prefabs/" + name);
		foreach (string name in EFFECT_3D_PREFABS)
			effectPaths.Add("3DEffect/prefabs/" + name);
		// TIMER_COUNT 5 gives 2DUi/prefabs/timer_counter_1 up to timer_counter_5.
		for (int i = 1; i <= TIMER_COUNT; i++)
			effectPaths.Add("2DUi/prefabs/timer_counter_" + i);
		// i.ToString("D2") turns 1 into "01" and 10 into "10".
		for (int i = 1; i <= EXTRA_TIMER_COUNT; i++)
			effectPaths.Add("2DUi/prefabs/timer_jjanggo_counter_" + i.ToString("D2"));
		foreach (string path in effectPaths)
		{
			// Takes the last path segment, so "2DUi/prefabs/prefabBGPanel" gives "prefabBGPanel";
			// a path without a slash gives itself, because LastIndexOf returns -1.
			string name = path.Substring(path.LastIndexOf('/') + 1);
			// A root with a renderer and one 1 s clip of its own name, plus a same-named child; it
			// is registered under the full path so that Resources.Load(path) returns it.
			GameObject effect = Node(null, name, typeof(MeshRenderer));
			Clips(effect, 1f, false, name);
			Node(effect, name, typeof(MeshRenderer));
			EngineHost.RegisterPrefab(path, effect);
		}
		// the two digit cells of the repeat counter (C2DEffectManager.setBonjangNum)
		GameObject repeatCounter = (GameObject)Resources.Load("2DText/prefabs/daekuk_bonjang_num");
		Node(repeatCounter, "daekuk_bonjang_num01", typeof(MeshRenderer));
		Node(repeatCounter, "daekuk_bonjang_num02", typeof(MeshRenderer));
		// The point bar root has no renderer; only its riichi_bar child renders and carries the
		// "riichi" clip.
		GameObject pointBar = Node(null, "PointBarPrefab");
		Clips(Node(pointBar, "riichi_bar", typeof(MeshRenderer)), 1f, false, "riichi");
		EngineHost.RegisterPrefab("Object/prefabs/PointBarPrefab", pointBar);
		// From here on Node makes scene objects: roots start inactive and children hang under
		// them.
		s_prefab = false;

		// EngineHost calls the builder when Application.LoadLevel gets this name; CHost.Start
		// loads "lobby" first.
		EngineHost.RegisterScene("lobby", BuildLobby);
		EngineHost.RegisterScene("Loading", BuildLoading);
		// The anonymous delegates fix the lecture flag, so Game and Lecture share BuildGame.
		EngineHost.RegisterScene("Game", delegate { BuildGame(false); });
		EngineHost.RegisterScene("Lecture", delegate { BuildGame(true); });
	}

	static void BuildLobby()
	{
		GameObject camera = Node(null, "Main Camera", typeof(Camera));
		GameObject background = Node(null, "Background");
		Node(background, "RotatePanel");
		Node(background, "BackgroundL", typeof(MeshRenderer));
		Node(background, "BackgroundR", typeof(MeshRenderer));
		GameObject sfx = Node(null, "SFX");

		GameObject lobby = Node(null, "Lobby", typeof(CLobby));
		// The lobby script gets the global services template.
		lobby.GetComponent<CLobby>().RefGlobal = s_refGlobal;
		foreach (Type type in LOBBY_PAGES)
			((Behaviour)lobby.AddComponent(type)).enabled = false;
		lobby.AddComponent<CLobbyCommonMenu>().enabled = false;
		lobby.AddComponent<CLobbyCurtain>().enabled = false;
		foreach (Type type in LOBBY_DIALOGS)
		{
			CDialog dialog = (CDialog)lobby.AddComponent(type);
			// The depth is set while the dialog is still disabled.
			dialog.m_nDepth = DIALOG_DEPTH;
			dialog.enabled = false;
		}
		// The Lobby root comes last, so when activation wakes its scripts, the camera, background
		// and SFX roots are already active.
		Activate(camera, background, sfx, lobby);
	}

	static void BuildLoading()
	{
		GameObject camera = Node(null, "Main Camera", typeof(Camera));
		GameObject left = Node(null, "BackgroundL", typeof(MeshRenderer));
		GameObject right = Node(null, "BackgroundR", typeof(MeshRenderer));
		GameObject loading = Node(null, "LobbyToGame", typeof(CLobbyToGame));
		// The as Texture cast yields null when the resource is missing or is not a texture, and
		// texBgBlack then stays null.
		loading.GetComponent<CLobbyToGame>().texBgBlack = Resources.Load("UiImage/common/black") as Texture;
		Activate(camera, left, right, loading);
	}

	// The Game and Lecture scenes differ only in the root script and the virtual server.
	static void BuildGame(bool lecture)
	{
		// the animated child passes its clip events up to the table
		GameObject table = Node(null, "Table", typeof(CTable));
		GameObject tableAnim = Node(table, "table_ani", typeof(CTableAnimEvent));
		// "diceroll" comes first, so it becomes the default clip.
		Clips(tableAnim, 1f, false, "diceroll", "walldown", "wallup");
		CTable scpTable = table.GetComponent<CTable>();
		// CTable plays the child's Animation, not one on the Table root.
		scpTable.m_AnimTarget = tableAnim.animation;
		scpTable.m_goDieWindow = Node(table, "DieWindow");
		scpTable.m_goDice1 = Node(table, "Dice1", typeof(MeshRenderer));
		scpTable.m_goDice2 = Node(table, "Dice2", typeof(MeshRenderer));
		CTableAnimEvent tableEvent = tableAnim.GetComponent<CTableAnimEvent>();
		// The event script needs both its animation and its owner to pass clip events up to the
		// table.
		tableEvent.m_AnimTarget = tableAnim.animation;
		tableEvent.m_goOwner = table;
		Node(table, "RiichiBarRoot");
		GameObject counter = Node(table, "counterF_dx", typeof(CTileCounter));
		// The tile counter has a "one" and a "ten" digit mesh, with 4 UVs each.
		Model(counter, "one", 4);
		Model(counter, "ten", 4);
		foreach (string name in new string[] { "DieBox_glass", "gameRoom1", "pCube50" })
			Node(table, name, typeof(MeshRenderer));
		GameObject turnSigns = Node(table, "direG");
		foreach (string name in new string[] { "tsG", "tsR", "tsO", "tsB" })
			Node(turnSigns, name, typeof(MeshRenderer));
		Node(Node(table, "east_sign"), "east", typeof(MeshRenderer));

		GameObject camera = Node(null, "Main Camera", typeof(CCamera), typeof(CTranslateEvent), typeof(Camera));
		GameObject cutInRoot = Node(null, "CutInCameraRoot");
		Clips(Node(cutInRoot, "CutInCamera", typeof(Camera)), 1f, false, "ron_01_", "ron_02_", "chemo_01_", "chemo_02_");
		GameObject effectCamera = Node(null, "CutIn3DEffectCamera", typeof(Camera));
		// The tags are set while the roots are still inactive, before any script can look them up.
		effectCamera.tag = "CutIn3DEffectCameraRoot";
		GameObject effectRoot = Node(null, "CutIn3DEffectRoot");
		effectRoot.tag = "CutIn3DEffectRoot";

		GameObject ui = Node(null, "UI", typeof(CCurtain), typeof(CUITileSet), typeof(CUIDoraTileSet));
		ui.GetComponent<CCurtain>().m_texture = Node(ui, "Curtain", typeof(GUITexture)).GetComponent<GUITexture>();
		// Both tile sets take the same UI tile template.
		ui.GetComponent<CUITileSet>().RefUITile = s_refUITile;
		ui.GetComponent<CUIDoraTileSet>().RefUITile = s_refUITile;
		Node(ui, "UITile");

		GameObject tiles = Node(null, "Tiles");
		Node(tiles, "Temp");
		GameObject players = Node(null, "Players");
		GameObject effects = Node(null, "Effect Manager", typeof(CEffectManager));
		GameObject sfx = Node(null, "SFX");

		// the Game scene also holds the optional admin panel
		GameObject game = lecture ? Node(null, "Game", typeof(CTutorial), typeof(CGestureManager))
			: Node(null, "Game", typeof(CGame), typeof(CGestureManager), typeof(CGameAdminCommand));
		// In the Lecture scene the root gets CTutorial rather than CGame, so there this lookup
		// relies on GetComponent also matching derived types; without a match scpGame is null and
		// the next line throws.
		CGame scpGame = game.GetComponent<CGame>();
		scpGame.RefGlobal = s_refGlobal;
		scpGame.RefTile = s_refTile;
		// Lecture gets the CTutoServer template; Game gets the CServer one.
		scpGame.RefServer = lecture ? s_refTutoServer : s_refServer;
		scpGame.RefPlayer = s_refPlayer;
		scpGame.RefUi = s_refUi;
		// Game is switched on last, after every object its scripts look up.
		Activate(table, camera, cutInRoot, effectCamera, effectRoot, ui, tiles, players, effects, sfx, game);
	}

	// A GameObject with components: a prefab part while prefabs are built, else an inactive scene root or an active child.
	static GameObject Node(GameObject parent, string name, params Type[] components)
	{
		GameObject go = s_prefab ? EngineHost.CreatePrefab(name) : new GameObject(name);
		// Only parentless scene objects are deactivated; children stay active themselves and wake
		// when their root is switched on.
		if (parent != null)
			go.transform.parent = parent.transform;
		else if (!s_prefab)
			go.SetActive(false);
		// Components are added after the root is made inactive, so in a scene none of their Awake
		// calls runs before Activate.
		foreach (Type type in components)
			go.AddComponent(type);
		return go;
	}

	/// <summary>
	/// Switches the roots on in argument order; each builder lists the root holding its main script
	/// last.
	/// </summary>
	static void Activate(params GameObject[] roots)
	{
		foreach (GameObject root in roots)
			root.SetActive(true);
	}

	// A mesh with uvCount UVs (tile faces, counter digits) and its renderer.
	static GameObject Model(GameObject parent, string name, int uvCount)
	{
		GameObject go = Node(parent, name, typeof(MeshFilter), typeof(MeshRenderer));
		// All uvCount UVs start at (0, 0): the counter digits get 4 and the tile bodies 24.
		go.GetComponent<MeshFilter>().mesh.uv = new Vector2[uvCount];
		return go;
	}

	// Children that each hold a CUiBase with its quad manager; returns the parent.
	static GameObject UiBases(GameObject parent, params string[] names)
	{
		foreach (string name in names)
			Node(parent, name, typeof(CUiBase), typeof(GUIQuadMgr));
		return parent;
	}

	// An Animation with blank clips of these names and this length (the first is the default clip); copies share the clips.
	static void Clips(GameObject go, float length, bool animEnd, params string[] names)
	{
		// One Animation per call; each name below becomes a separate clip of the same length.
		Animation animation = go.AddComponent<Animation>();
		foreach (string name in names)
		{
			AnimationClip clip = EngineHost.CreateClip(name, length);
			if (animEnd)
			{
				AnimationEvent end = new AnimationEvent();
				// The event time equals the clip length, so the event fires at the last moment of
				// the clip.
				end.time = length;
				end.functionName = "OnAnimationEvent";
				end.stringParameter = "animEnd";
				clip.AddEvent(end);
			}
			EngineHost.AddClip(animation, clip);
		}
	}
}
