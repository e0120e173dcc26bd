/*
 * Shows a scrollable list of tutorial chapters and, when one is tapped, resets the current
 * tutorial screens and hand animations, starts that chapter and picks its background music.
 * SetSceneTutorial must be called before Start, because SetUi reads the skin and the language
 * setting through it. show_chapter_window makes the window visible, records how it was opened and
 * fills the chapter list from the first tutorial level the first time it runs. While the window is
 * visible, OnGUI draws it through ChapterWindow, and Update passes touches to the scroll helper
 * unless a notice is showing. The back button either loads the lobby or only hides the window,
 * depending on the recorded open style.
 */
using UnityEngine;
using System.Collections;

public class CUiTutoChapter : MonoBehaviour
{
	  CSceneTutorial sceneTutorial;
	
	private bool m_bView = false;

	/// <summary>
	/// Set by show_chapter_window, and decides what the back button does.
	/// </summary>
	private		OPEN_STYLE	m_openStyle;


	public void SetSceneTutorial(CSceneTutorial _sceneTutorial ){
	    sceneTutorial = _sceneTutorial;
	}

	private GUIStyle m_styChapter = new GUIStyle();

	private Texture2D m_texTitle;
	private Texture2D m_texLine;
	private Texture2D m_texClear;

	private Rect m_rcWindow;
	private Rect m_rcScroll;
	private CScrollViewHelper m_ChapterScroll = new CScrollViewHelper(new Rect());
	/// <summary>
	/// Where the first touch began, used to tell a tap on a row from the end of a scroll drag.
	/// </summary>
	private Vector2 m_posBegin = Vector2.zero;

	/// <summary>
	/// Chapter entries, cast to mj_tutorial_info_chapter_c when used. Null until
	/// show_chapter_window first fills it.
	/// </summary>
	private ArrayList m_chapter_cont;

	//------------------------------------------------------------------
	//! @param 
	//! @return void
	//! @brief Uiの表示/非表示取得
	//------------------------------------------------------------------
	public bool GetView()
	{
		return m_bView;
	}


	void Start()
	{
		SetUi();

		// Centres the window using a height of 558 while drawing it 573 tall. With a 960-wide UI,
		// x is (960-492)/2 = 234.
		m_rcWindow = new Rect( (CUtil.UiWidth()- 492 )/ 2,(CUtil.UiHeigth()- 558 )/ 2, 492, 573);

		m_rcScroll = new Rect( 16, 70, 460, 387);
		// The helper gets the scroll area in UI coordinates (window origin plus offset), while
		// m_rcScroll stays relative to the window for drawing.
		m_ChapterScroll.SetContextRect( new Rect(m_rcWindow.x+ m_rcScroll.x, m_rcWindow.y + m_rcScroll.y, m_rcScroll.width, m_rcScroll.height) );
	
	}
	
		
	private void SetUi()
	{
		string basePath = "UiImage/common/"+"UiTutorial/";
		m_styChapter.normal.textColor = new Color(0.8f, 0.8f , 0.8f );
		m_styChapter.hover.textColor = m_styChapter.normal.textColor;
		
		m_styChapter.active.textColor = new Color(0,0.6862745f, 1.0f);


        m_styChapter.font = sceneTutorial.m_skinJRM.font;
		m_styChapter.active.background = (Texture2D)CResourceManager.Instance.Load( basePath+"tutorial_list_listOver", "png" );
		m_styChapter.alignment = TextAnchor.MiddleLeft;
		m_styChapter.padding = new RectOffset(10, 10, 0, 0);
		m_texLine = (Texture2D)CResourceManager.Instance.Load( basePath+"tutorial_list_line", "png" );

		// The title and clear textures come from a folder for the current language, while the row
		// background and the divider come from the common folder.
		basePath = "UiImage/"+sceneTutorial.m_scpGlobal.m_scpSetting.GetLanguageTypeStr()+"/UiTutorial/";
		m_texTitle = (Texture2D)CResourceManager.Instance.Load( basePath+"tutorial_list_title", "png" );

		m_texClear = (Texture2D)CResourceManager.Instance.Load( basePath+"tutorial_list_clear", "png" );
	}


	void Update()
	{

		//後ろがボタンUIならボタン表示処理後の処理
		if( sceneTutorial.m_scpHud.viewNotice())
		{
			// Leaves scroll input alone while a notice is shown, so dragging on the notice does
			// not move the list behind it.
			return;
		}


		// Passes in the position last set by GUI.BeginScrollView, so touch scrolling continues
		// from where drawing left it.
		m_ChapterScroll.Update( m_ChapterScroll.m_ptScrollPosition, CInputManager.Touches);
	}
	


	void OnGUI ()
	{
	
		if(!m_bView)
		{
			return;
		}

		CUtil.ReviseScale();
	

		// GUI.enabled is turned off for this window only while a notice is shown, and is turned
		// back on only if this method turned it off.
		bool saveEnabled = false;
		//後ろがボタンUI用設定&& 表示中なら
		if( sceneTutorial.m_scpHud.viewNotice() && GUI.enabled == true)
		{
			saveEnabled = true;
			GUI.enabled = false;
		}

		GUI.depth = 1;
        GUI.skin = sceneTutorial.m_skinJRM;
		GUI.Window(1, m_rcWindow, ChapterWindow, "");
		
		//後ろがボタンUI用設定&&GUI.enabled を戻す
		if( saveEnabled)
		{
			GUI.enabled = true;
		}
		

		//後ろがボタンUIじゃない場合はウィンドウを手前に表示
		if( !sceneTutorial.m_scpHud.viewNotice())
		{
			GUI.BringWindowToFront( 1 );
		}
	
	}
	
	
	public enum OPEN_STYLE
	{
		OS_BUTTON_LOBBY,
		OS_BUTTON_CANCEL,
	};



	void ChapterWindow(int WndId)
	{
		// The title is drawn only during Repaint, not during layout or input events.
		if( Event.current.type == EventType.Repaint)
		{
			GUI.DrawTexture( new Rect( ( m_rcWindow.width - 220 ) / 2, 15, 220, 50), m_texTitle);
		}


		GUI.Box( new Rect( 16,66,  460, 397), "");
		
		
		// Stores where a touch began, for the drag check on button presses.
		if( CInputManager.Touches.Count > 0)
		{
			TouchInput t = CInputManager.Touches[0];
			if ( t.phase == TouchPhase.Began) 
			{
				m_posBegin = t.pos;
			}
		}
		
		CUtil.BeginIdScale();
		// The content height is 60 per chapter, matching the row spacing below. For example, 8
		// chapters give 480 units inside a 387-high view.
		m_ChapterScroll.m_ptScrollPosition = GUI.BeginScrollView(CUtil.FontScaleRect( m_rcScroll ), m_ChapterScroll.m_ptScrollPosition,
						CUtil.FontScaleRect( 0, 0, 0, m_chapter_cont.Count * 60 ) );
		
		for( int i = 0; i < m_chapter_cont.Count; i ++ )
		{
			Rect rcl = CUtil.FontScaleRect( 13, 6 + i*60, 434, 54);
			if( CGlobal.Button( rcl,((CTutorial.mj_tutorial_info_chapter_c)m_chapter_cont[i]).get_title() ,m_styChapter))
			{
				if( CInputManager.Touches.Count > 0)
				{
					TouchInput t = CInputManager.Touches[0];
					float ys = t.pos.y - m_posBegin.y;
					
					// A press is ignored when the finger has moved more than 2 units vertically
					// since it began, so lifting it after a scroll does not open a chapter.
					if( (ys > 2.0f) || ( ys < -2.0f ))
					{
						continue;
					}
				}

				// Hides this window and resets the talk, quiz, teacher, info, title, tile counter
				// and result screens before the new chapter starts.
				m_bView= false;
				sceneTutorial.GetUiTalkBranch().reset();
				sceneTutorial.GetUiQuiz().reset();
				sceneTutorial.GetUiTeacher().on_close( true );

				sceneTutorial.m_scpHud.GetUiInfo().set_view( false );
				sceneTutorial.GetUiTitle().hide_title();
				sceneTutorial.m_scpGame.m_scpTable.ShowTileCounter( false );

				sceneTutorial.m_scpHud.GetUiResult().ClearUi();
				sceneTutorial.m_scpHud.GetUiResult().StopAllCoroutines();
				
				//手牌操作をキャンセル
				for( sbyte id = 0; id < 4; id ++ )
				{
					// Players whose hand animation has finished are skipped. The others have both
					// hand objects hidden, their tiles re-sorted and the sorted flag set.
					if( sceneTutorial.m_scpGame.hand_animation_done( id ))
					{
						continue;
					}
					sceneTutorial.m_scpGame.get_player(id).GetHandRight().SetActiveRecursively(false);
					sceneTutorial.m_scpGame.get_player(id).GetHandLeft().SetActiveRecursively(false);
					sceneTutorial.m_scpGame.get_player(id).sort_hand_tiles( -1, -1 );
					sceneTutorial.m_scpGame.get_player(id).set_is_hand_tiles_sorted( true );
				}

				// Here i is zero-based, while SendChapterStart receives i+1.
				sceneTutorial.m_scpGame.m_tutorial_info.startup_chapter(i);
				sceneTutorial.m_scpGame.m_tutorial_info.set_action_step(-1);
				
				
				sceneTutorial.m_scpGame.SendPacketTutorial(CPacket.MJ_COMMAND.MJCMD_TUTO_CHAPTER_STARTUP, CPacket.mj_packet_base_c.CMDTYPE.CT_REQ);


				// Alternates the music by row: i=0 gives 1, i=1 gives 2, i=2 gives 1. On Android
				// it is always 1.
				sbyte BgmIndex = (sbyte)((i % 2) + 1);
				
				if(Application.platform == RuntimePlatform.Android)
				{
					BgmIndex = 1;
				}
				
				// The music restarts only when the chosen index differs from the current one, and
				// the new index is stored.
				if( sceneTutorial.m_scpGame.GetCurrentBgmSoundIndex() !=BgmIndex)
				{
					if( BgmIndex == 1)
					{
						CSoundManager.Instance.PlayBGM( CSoundManager.BGM.BGM_SCHOOL_01, true );
					}
					else
					{
						CSoundManager.Instance.PlayBGM( CSoundManager.BGM.BGM_SCHOOL_02, true );
					}

					sceneTutorial.m_scpGame.m_currentBgmSound = BgmIndex;
				}

				SendChapterStart( i + 1 );
			}

			if( Event.current.type == EventType.Repaint)
			{
				// Row i's button spans from i*60+6 to i*60+60. The divider runs from i*60-46 to
				// i*60+4, just above the row, so row 0 gets none.
				if( ((CTutorial.mj_tutorial_info_chapter_c)m_chapter_cont[i]).get_cleared() == true)
				{
					GUI.DrawTexture( CUtil.FontScaleRect( 413, 4 + i*60 + 10, 34, 34), m_texClear);
				}
				if( i != 0 )
				{
					GUI.DrawTexture( CUtil.FontScaleRect( 13, 4 + i*60 - 50, 434, 50), m_texLine);
				}
			}
		}
		
		GUI.EndScrollView();



		if( CGlobal.Button( CUtil.FontScaleRect((m_rcWindow.width - 226 ) / 2, 478, 226, 56), CStringTable.GetString("ST_TUTO_CHAPTER_BACK")))
		{

			switch( m_openStyle )
			{
				case OPEN_STYLE.OS_BUTTON_LOBBY :
				Application.LoadLevel("lobby");
				break;

				case OPEN_STYLE.OS_BUTTON_CANCEL :
				m_bView = false;
				break;
			}
			
			// Input is re-enabled only when the teacher's balloon is not shown. Otherwise it stays
			// disabled, as show_chapter_window left it.
			if( sceneTutorial.GetUiTeacher().GetBalloon() == false)
			{
				CSceneHud scpHudInfo = sceneTutorial.m_scpGame.GetSceneHud();
				scpHudInfo.GetUiButton().SetEnableButtonClick(true);
				scpHudInfo.m_scpGame.get_player( sceneTutorial.m_scpGame.GetMyIndex()).SetEnableInput(true);
			}
		}
				
		// Closes the scale scope opened before the scroll view.
		CUtil.EndIdScale();

	}

	
	//--------------------------------------
	//	外部インターフェイス
	//--------------------------------------
	//解説中断用のチャプターリストウィンドウ表示
	public void show_chapter_window( OPEN_STYLE style)
	{
		
		m_bView = true;
		m_openStyle = style;

		// The list is loaded once and only from the first level. With no levels the window stays
		// hidden and input is left unchanged.
		if( m_chapter_cont == null)
		{
			ArrayList level_cont = sceneTutorial.m_scpGame.m_tutorial_info.get_level_cont();
			if( level_cont.Count == 0)
			{
				m_bView = false;
				return;
			}
			m_chapter_cont = ((CTutorial.mj_tutorial_info_level_c)level_cont[0]).get_chapter_cont();
		}

		//セリフ表示中は活性化しない。
		CSceneHud scpHudInfo = sceneTutorial.m_scpGame.GetSceneHud();
		// Disables the HUD buttons and the local player's input while the list is open. The back
		// button restores them.
		scpHudInfo.GetUiButton().SetEnableButtonClick(false);
		scpHudInfo.m_scpGame.get_player( sceneTutorial.m_scpGame.GetMyIndex()).SetEnableInput(false);
	}

	
	
	

	void SendChapterStart( int chapter)
	{
		CGlobal	g = sceneTutorial.m_scpGame.m_scpGlobal;
	
		// The notice is sent only when ConnectAsync reports OK. Otherwise nothing is sent.
		if( g.m_scpSocketMessage.ConnectAsync() == CSocketBase.ConnectResult.OK )
		{
			CPacket.MsgOfflineContentsInfoNotify msg = new CPacket.MsgOfflineContentsInfoNotify();
			msg.type = 3;
			msg.chapter	= (ushort)chapter;
			msg.marketType		= CUtil.GetServerMatketType();
			// netType is 2 on Wi-Fi and 1 otherwise.
			msg.netType			= (ushort)((PlugInManager.GetNetworkReachable() == PlugInManager.eNetworkReachable.eNR_WIFI) ? 2 : 1);
			msg.version				= 13;
			msg.language			= CUtil.ConvertLanguageToServerType( g.m_scpSetting.GetLanguageType());
			CUtil.SafeBlockCopy_WSTR( CUtil.GetServerDeviceType(), msg.strMachineType );	// 端末種類
			// openUDID
			CUtil.SafeBlockCopy_WSTR( PlugInManager.GetOpenUDID(), msg.machineID );
			 
			
			g.m_scpSocketMessage.SendPacket( msg );
		}

	}



}
