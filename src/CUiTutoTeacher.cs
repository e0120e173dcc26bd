/*
 * Drives a tutorial teacher character and its speech balloon from the action list of the running
 * tutorial. Update runs one action step at a time, but only after the previous balloon has
 * finished revealing and the player has dismissed it. For each step it sets the teacher portrait,
 * the centre explain image and the arrow, toggles tutorial flags and dispatches on the action
 * type. Text and images become CTalkUnit pieces laid out left to right in m_cTalks. balloon_update
 * reveals those pieces step by step, and OnGUI draws them and treats a click as skip or dismiss.
 * SetSceneTutorial must be called before Start, because SetUi and nearly every method dereference
 * sceneTutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static CTutorial;
using System;


public class CUiTutoTeacher : MonoBehaviour
{
	/// <summary>
	/// Action-step value meaning no sequence is running. Update treats it as finished and writes it
	/// back once a sequence has been closed.
	/// </summary>
	private const int MJ_INVALID_TUTORIAL_ORDER = -1;

	/// <summary>
	/// Must be set before Start runs. SetUi reads its skin font, and Update, OnGUI and the balloon
	/// helpers all dereference it without a null check.
	/// </summary>
	private CSceneTutorial		sceneTutorial;

	public void SetSceneTutorial( CSceneTutorial _sceneTutorial )
	{
		sceneTutorial = _sceneTutorial;
	}

	/// <summary>
	/// True while the balloon is active. talk_start and NEWCONTENTS set it; talk_end and
	/// TALK_BRANCH_START clear it.
	/// </summary>
	public bool GetBalloon()
	{
		return m_bBalloon;
	}

	/// <summary>
	/// Set by on_open and cleared by on_close. While it is false, OnGUI draws nothing and clicks
	/// are not handled.
	/// </summary>
	private bool				m_bView = false;
	private bool				m_bBalloon = false;

	/// <summary>
	/// Half of CUtil.UiWideGab(). It is added to fixed horizontal coordinates so the balloon,
	/// button and text shift right by the same amount.
	/// </summary>
	private float				m_wideGap = 0f;

	private Texture2D			m_texBalloonLeft;
	private Texture2D			m_texBalloonMiddle;
	private Texture2D			m_texBalloonRight;

	/// <summary>
	/// Each set of three is indexed by expression: 0 normal, 1 good, 2 bad, in the load order used
	/// in SetUi.
	/// </summary>
	private Texture2D[]			m_texTeacherMayring	= new Texture2D[3];
	private Texture2D[]			m_texTeacherMayhwa	= new Texture2D[3];
	private Texture2D[]			m_texTeacherMaysing	= new Texture2D[3];

	/// <summary>
	/// Branch chosen in findTalkBranch (branchId+1), or 0 outside a branch. Update jumps to the
	/// branch end when it meets an action whose branch_index is greater than this.
	/// </summary>
	private int					m_branchIndex;

	void Start()
	{
		m_wideGap = CUtil.UiWideGab()/2.0f;

		// The gap is folded into the text start position once here. balloon_clear_contents resets
		// the pen to m_fTalkStartX, so the shift is kept. If UiWideGab returns 100, the gap is 50
		// and text starts at x 301.
		m_fTalkStartX += m_wideGap;
		m_vTalkPos.x = m_fTalkStartX;
		SetUi();
	}

	/// <summary>
	/// Loads every texture and sets up the next button, arrow, talk style, teacher portrait and
	/// black tile background. The two photos are positioned relative to the GameObject named
	/// UiGame.
	/// </summary>
	private void SetUi()
	{
		string		strPath	= "UiImage/common/Uitutorial/";

		m_texTeacherMayring[0]	= CResourceManager.Instance.Load(strPath+"tutorial_dialog_mayring_normal","png") as Texture2D;
		m_texTeacherMayring[1]	= CResourceManager.Instance.Load(strPath+"tutorial_dialog_mayring_good","png") as Texture2D;
		m_texTeacherMayring[2]	= CResourceManager.Instance.Load(strPath+"tutorial_dialog_mayring_bad","png") as Texture2D;
		m_texTeacherMayhwa[0]	= CResourceManager.Instance.Load(strPath+"tutorial_dialog_mayhwa_normal","png") as Texture2D;
		m_texTeacherMayhwa[1]	= CResourceManager.Instance.Load(strPath+"tutorial_dialog_mayhwa_good","png") as Texture2D;
		m_texTeacherMayhwa[2]	= CResourceManager.Instance.Load(strPath+"tutorial_dialog_mayhwa_bad","png") as Texture2D;
		m_texTeacherMaysing[0]	= CResourceManager.Instance.Load(strPath+"tutorial_dialog_maysing_normal","png") as Texture2D;
		m_texTeacherMaysing[1]	= CResourceManager.Instance.Load(strPath+"tutorial_dialog_maysing_good","png") as Texture2D;
		m_texTeacherMaysing[2]	= CResourceManager.Instance.Load(strPath+"tutorial_dialog_maysing_bad","png") as Texture2D;

		m_texBalloonLeft		= CResourceManager.Instance.Load(strPath+"tutorial_dialog_balloon_01","png") as Texture2D;
		m_texBalloonMiddle		= CResourceManager.Instance.Load(strPath+"tutorial_dialog_balloon_02","png") as Texture2D;
		m_texBalloonRight		= CResourceManager.Instance.Load(strPath+"tutorial_dialog_balloon_03","png") as Texture2D;

		m_btnNext.setFilePath(strPath);
		m_btnNext.setRect(new Rect(872 + m_wideGap, 368, 66, 66));
		m_btnNext.setStyle("tutorial_dialog_button_next_normal", CButton.eStyle.BS_NORMAL);
		m_btnNext.setStyle("tutorial_dialog_button_next_over", CButton.eStyle.BS_TOUCH);
		// The next button starts hidden. balloon_update shows it when all content is revealed, and
		// while it is visible Update will not take another action step.
		m_btnNext.setVisible(false);

		m_cArrow.SetTexture(strPath + "tutorial_indicator");

		m_nTeacherType			= 0;
		m_nTeacherExpresstionType	= 0;

		// m_styTalk is static, so every instance and every CTalkUnit measures and draws text with
		// this one style.
		m_styTalk.font					= sceneTutorial.m_skinJRM.font;
		m_styTalk.normal.textColor		= Color.white;
		m_styTalk.alignment				= TextAnchor.UpperLeft;

		GameObject	goUiGame	= GameObject.Find("UiGame");

		m_uiTeacher.setPhoto(m_texTeacherMayring[0]);
		m_uiTeacher.setPosition(goUiGame, new Vector2(0, 287));
		m_uiTeacher.setView(false);
		
		m_uiTileBg.setPhoto(CResourceManager.Instance.Load(strPath+"tutorial_black","png") as Texture2D);
		m_uiTileBg.setSize(new Vector2(CUtil.UiWidth(), 106));
		// Placed at -m_wideGap with the full UI width so the strip covers the widened screen from
		// its left edge.
		m_uiTileBg.setPosition(goUiGame, new Vector2(-m_wideGap, 534), 1f);
		m_uiTileBg.setView(false);
	}

	/// <summary>
	/// Stores both enum values as ints and picks the portrait array by teacher type. A teacher type
	/// other than 0, 1 or 2 updates the stored fields but leaves the portrait unchanged.
	/// </summary>
	private void change_expresstion_type( CTutorial.MJ_TUTORIAL_TEACHER_TYPE tType, CTutorial.MJ_TUTORIAL_TEACHER_EXPRESSTION_TYPE eType )
	{
		m_nTeacherType = (int)tType;
		m_nTeacherExpresstionType = (int)eType;

		switch( m_nTeacherType )
		{
			case 0:
			{
				m_uiTeacher.setPhoto( m_texTeacherMayring[m_nTeacherExpresstionType] );
				break;
			}
			case 1:
			{
				m_uiTeacher.setPhoto( m_texTeacherMayhwa[m_nTeacherExpresstionType] );
				break;
			}
			case 2:
			{
				m_uiTeacher.setPhoto( m_texTeacherMaysing[m_nTeacherExpresstionType] );
				break;
			}
		}
	}

	public void setViewTileBg( bool view )
	{
		if( m_uiTileBg != null )
			m_uiTileBg.setView( view );
	}

	/// <summary>
	/// Passed by ref to getRandomQuiz on every random quiz. balloon_add_text clears it when a text
	/// with a quiz-count placeholder is shown.
	/// </summary>
	private List<int>	random_quiz_cont		= new List<int>();

	/// <summary>
	/// Null leaves the hand tiles untouched. Any other value first disables all tiles. An empty
	/// string then re-enables all of them, and otherwise only the listed tiles are enabled. Two
	/// names separated by ", " give tile_count 2.
	/// </summary>
	private void set_indicated_tiles( string strTiles )
	{
		if( strTiles == null )
			return;

		CSceneHud			cUi = sceneTutorial.m_scpGame.GetSceneHud();
		CUITileSet			tile_set = cUi.GetUiTileSet();

		tile_set.set_hand_tiles_enable(null, 0, false);

		if( strTiles.Length == 0 )
		{
			tile_set.set_hand_tiles_enable(null, 0, true);
		}
		else
		{
			int											tile_count = 0;
			GlobalDefines.MJ_TILE_TYPE[]				tile_array = new GlobalDefines.MJ_TILE_TYPE[14];

			string[] split_value = new string[]{", "};
	        string[] tiles_str = strTiles.Split (split_value, StringSplitOptions.None );

	        for( int i=0; i<tiles_str.Length; i++ )
	        {
	        	tile_array[tile_count] = GlobalDefines.MJWcsToTiletype(tiles_str[i]);

	        	tile_count++;

	        	// The array holds 14 entries, so names past the fourteenth are ignored.
	        	if( tile_count >= 14 )
	        		break;
	        }

			tile_set.set_hand_tiles_enable(tile_array, tile_count, true);
		}
	}

	/// <summary>
	/// Centre-screen explain image for the current action. Update loads it from explain_image, or
	/// empties it with initData when the action has none.
	/// </summary>
	CSceneTutorial.CImageData	m_paeCenters	= new CSceneTutorial.CImageData();

	/// <summary>
	/// Position and size are computed in Update when an explain image is loaded, then drawn by
	/// windowCenterOver.
	/// </summary>
	Rect						m_rcCenterWnd	= new Rect(0, 0, 0, 0);

	static GUIStyle				m_styTalk		= new GUIStyle();

	/// <summary>
	/// Draws only when no quiz is open, the teacher is shown, the balloon is active and there is
	/// content.
	/// </summary>
	void OnGUI()
	{
		if( sceneTutorial.GetUiQuiz().GetQuizView() )
			return;

		if(m_bView == false) return;
		if(m_cTalks.Count == 0) return;
		if(!m_bBalloon) return;

		CUtil.ReviseScale();

		// The three balloon slices are drawn only on Repaint. The middle slice starts where the
		// left one ends (207+29) and the right one where the middle ends (236+619).
		if( Event.current.type == EventType.Repaint )
		{			
			GUI.DrawTexture( new Rect(207 + m_wideGap, 321, 29, 115), m_texBalloonLeft );
			GUI.DrawTexture( new Rect(236 + m_wideGap, 321, 619, 115), m_texBalloonMiddle );
			GUI.DrawTexture( new Rect(855 + m_wideGap, 321, 9, 115), m_texBalloonRight );
		}

		// DrawUi returns whether the unit is fully revealed. The loop stops at the first
		// unfinished unit, so later pieces appear only after earlier ones complete.
		foreach(CTalkUnit talk in m_cTalks)
		{
			if(!talk.DrawUi(sceneTutorial))
				break;
		}

		if(m_paeCenters.getDataCount() > 0)
		{
			if(m_paeCenters.getImageType() == CSceneTutorial.IMAGE_TYPE.IT_SCORE)
			{
				List<Texture2D>		aTexture	= m_paeCenters.getImageList();

	            // A score image is centred horizontally in the UI and vertically within the top
	            // 339 pixels. A texture 200 high is drawn at y (339-200)/2 = 69.
	            GUI.DrawTexture(new Rect((CUtil.UiWidth()-aTexture[0].width)/2, (339-aTexture[0].height)/2, aTexture[0].width, aTexture[0].height), aTexture[0]);
			}
			else
			{
				GUI.depth	= 3;
				GUI.skin	= sceneTutorial.m_skinJRM;

				windowCenterOver();
			}
		}

		m_cArrow.OnGUI();
		bool bSkip = false;
		CUITileSet	tile_set = sceneTutorial.m_scpGame.GetSceneHud().GetUiTileSet();

		// A mouse-up anywhere or a click on the next button counts as advance. It is ignored over
		// the tile area or while the chapter UI or a HUD notice is shown.
		if( Event.current.type == EventType.MouseUp || m_btnNext.OnGui() )
		{
			if( !tile_set.getTotalTileArea().Contains( Input.mousePosition ) 
			&&	!sceneTutorial.GetUiChapter().GetView() 
			&&	!sceneTutorial.m_scpGame.GetSceneHud().viewNotice() )
			{
				bSkip = true;
			}
		}

		// The first advance while text is still revealing switches to showing everything at once.
		// Once revealed, an advance clears the balloon and hides the next button, which lets
		// Update take the next step.
		if( bSkip == true )
		{
			if( !balloon_animation_done_contents() )
			{
				balloon_animation_skip();
			}
			else
			{
				balloon_clear_contents();
			}
		}
	}

	/// <summary>
	/// True only when the current action step points at a TALK_BRANCH_START action.
	/// balloon_clear_contents uses this to keep m_cTalks while the branch choices are offered.
	/// </summary>
	private bool
	checkTalkBranch()
	{
		mj_tutorial_base_c		scpTutorial	= sceneTutorial.m_scpGame.m_tutorial_info;

		if( scpTutorial == null )
			return false;

		ArrayList				arrayCont	= scpTutorial.get_curr_action_desc_cont();

		if( arrayCont != null && arrayCont.Count > 0 )
		{
			if( scpTutorial.get_action_step() >= 0 && scpTutorial.get_action_step() < arrayCont.Count )
			{
				if( ((CTutorial.mj_tutorial_action_desc_s) arrayCont[scpTutorial.get_action_step()]).action_type == MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_TALK_BRANCH_START )
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Called with the chosen branch id. Moves forward step by step, at most 101 times, to the
	/// first action whose branch_index equals branchId+1, records it and resets the branch UI. It
	/// then clears the balloon and runs that action's check point, leaving Update to continue from
	/// there. For branchId 0 it stops at the first action tagged 1.
	/// </summary>
	public void
	findTalkBranch( int branchId )
	{
		mj_tutorial_base_c		scpTutorial	= sceneTutorial.m_scpGame.m_tutorial_info;

		if( scpTutorial == null )
			return;

		ArrayList				arrayCont	= scpTutorial.get_curr_action_desc_cont();

		if( arrayCont != null )
		{
			int	i	= 0;
			for(; i<=100; i++ )
			{
				scpTutorial.next_action_step();

				CTutorial.mj_tutorial_action_desc_s		scpDesc	= (CTutorial.mj_tutorial_action_desc_s) arrayCont[scpTutorial.get_action_step()];

				if( scpDesc.branch_index == (branchId+1) )
				{
					m_branchIndex	= scpDesc.branch_index;

					sceneTutorial.GetUiTalkBranch().reset();

	                balloon_clear_contents();

					scpTutorial.act_check_point( scpDesc.check_point );

					break;
				}
			}

			// The loop only ends with i above 100 when no matching action was found.
			if( i > 100 )
			{
				CUtil.Log("TalkBranch find failed");
			}
		}
	}

	/// <summary>
	/// Moves forward to the next TALK_BRANCH_END action and then one step past it, so the end
	/// marker itself is never processed by Update. It also clears m_branchIndex.
	/// </summary>
	public void
	gotoTalkBranchEnd()
	{
		mj_tutorial_base_c		scpTutorial	= sceneTutorial.m_scpGame.m_tutorial_info;

		if( scpTutorial == null )
			return;

		ArrayList				arrayCont	= scpTutorial.get_curr_action_desc_cont();

		if( arrayCont != null )
		{
			int	i	= 0;
			for(; i<=100; i++ )
			{
				scpTutorial.next_action_step();

				if( ((CTutorial.mj_tutorial_action_desc_s) arrayCont[scpTutorial.get_action_step()]).action_type == MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_TALK_BRANCH_END )
				{
					m_branchIndex	= 0;

					scpTutorial.next_action_step();

					break;
				}
			}

			if( i > 100 )
			{
				CUtil.Log("TalkBranchEnd find failed");
			}
		}
	}

	/// <summary>
	/// Draws the outer window, then an inner box inset 16 pixels on the left, right and top and 20
	/// at the bottom (height minus 36). Parts are drawn left to right from offset (44, 38) with 20
	/// pixels after each part.
	/// </summary>
	private void windowCenterOver()
	{
		GUI.Box( m_rcCenterWnd, string.Empty, sceneTutorial.m_skinJRM.window );

		GUI.Box( new Rect( m_rcCenterWnd.x + 16, m_rcCenterWnd.y + 16, m_rcCenterWnd.width - 32, m_rcCenterWnd.height - 36), string.Empty );

		int				nX	= 44 + (int)m_rcCenterWnd.x;
		int				nY	= 38 + (int)m_rcCenterWnd.y;

		for( int i=0; i<m_paeCenters.getPartCount(); i++ )
		{
			List<int>	aPartData	= m_paeCenters.getPartData(i);

			switch( m_paeCenters.getImageType() )
			{
				case CSceneTutorial.IMAGE_TYPE.IT_PAE:
				{
					// DrawPae returns the width it drew, which advances the pen.
					nX += m_paeCenters.DrawPae( sceneTutorial.m_packPae, i, new Vector2( nX, nY ), true );

					break;
				}
				case CSceneTutorial.IMAGE_TYPE.IT_RICHIBONG:
				{
					foreach(int bongId in aPartData)
					{  
						GUI.DrawTexture(new Rect(nX, nY, 50, 14), sceneTutorial.m_texRichBong[bongId]);

						nX += 50;
		        	}
					break;
				}
				case CSceneTutorial.IMAGE_TYPE.IT_BUTTON:
				{
					CUiButton		button	= sceneTutorial.m_scpHud.GetUiButton();

					foreach(int buttonId in aPartData)
					{  
						switch( buttonId )
		        		{
		        			// These three declare buttons are drawn at 116x84. All others are
		        			// drawn at 86x64 and bottom-aligned to the image draw height, so with
		        			// a draw height of 84 they sit 20 pixels lower.
		        			case (int) CUiButton.DECLARE_BUTTONS.DB_RIICHI:
		        			case (int) CUiButton.DECLARE_BUTTONS.DB_9TILE9TYPE:
		        			case (int) CUiButton.DECLARE_BUTTONS.DB_AGARI:
		        			{
								GUI.DrawTexture(new Rect( nX, nY, 116, 84 ), button.GetbtnImg((CUiButton.DECLARE_BUTTONS)buttonId));

								nX += 116;

								break;
							}
							default:
							{
								GUI.DrawTexture(new Rect( nX, nY + m_paeCenters.getDrawHeight() - 64, 86, 64 ), button.GetbtnImg((CUiButton.DECLARE_BUTTONS)buttonId));

								nX += 86;

								break;
							}
						}
		        	}

		        	break;
				}
			}

			nX += 20;
		}
	}

	/// <summary>
	/// Pauses while the title, quiz, chapter or branch UI is shown. Otherwise it advances the
	/// balloon animation and waits until animation_done before reading the next action.
	/// </summary>
	void Update()
	{
		if(sceneTutorial.GetUiTitle().GetView()) return;
		if(sceneTutorial.GetUiQuiz().GetQuizView()) return;
		if(sceneTutorial.GetUiChapter().GetView()) return;
		if(sceneTutorial.GetUiTalkBranch().GetView()) return;

		mj_tutorial_base_c		scpTutorial	= sceneTutorial.m_scpGame.m_tutorial_info;

		if( scpTutorial == null )
			return;

		if(m_bBalloon) balloon_update();

		if(!animation_done()) return;

		bool bDone = false;

		ArrayList arrayCont = scpTutorial.get_curr_action_desc_cont();

		// A null or empty action list, or the invalid step, falls through to the finish handling.
		// So does a step past the end of the list.
		if( arrayCont != null && arrayCont.Count > 0 && scpTutorial.get_action_step() != MJ_INVALID_TUTORIAL_ORDER )
		{
			if( scpTutorial.get_action_step() >= arrayCont.Count )
			{
				bDone = true;
			}
			else
			{
				CTutorial.mj_tutorial_action_desc_s		action_desc = (CTutorial.mj_tutorial_action_desc_s) arrayCont[scpTutorial.get_action_step()];

				// Actions tagged with a branch other than the chosen one are skipped. With branch
				// 1 chosen, an action tagged 2 triggers the jump to the branch end, while actions
				// tagged 0 or 1 run normally.
				if( action_desc.branch_index != 0 && action_desc.branch_index > m_branchIndex )
				{
					gotoTalkBranchEnd();

					return;
				}

				// Branch marker actions leave the portrait as it was. Every other action sets
				// teacher and expression.
				if( action_desc.action_type != MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_TALK_BRANCH_START
				&&	action_desc.action_type != MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_TALK_BRANCH_END )
					change_expresstion_type( action_desc.teacher_type, action_desc.expresstion_type );

				if( action_desc.explain_image != string.Empty && action_desc.explain_image != null )
				{
					// The language path must be set before setData so the image is loaded for the
					// current language.
					m_paeCenters.setLocalPath( sceneTutorial.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() );
					m_paeCenters.setData(action_desc.explain_image,true);

					if(m_paeCenters.getDataCount() > 0)
					{
						switch( m_paeCenters.getImageType() )
						{
							case CSceneTutorial.IMAGE_TYPE.IT_SCORE:
							{
								// A score image gets 46 pixels of padding around draw width 12 and
								// sits 4 pixels from the top. Other images get 88 around draw
								// width 20 at y 146. If draw width 20 gives 300 on a UI 960 wide,
								// the window is 388 wide at x 286.
								m_rcCenterWnd.width		= 46;
								m_rcCenterWnd.width		+= m_paeCenters.getDrawWidth(12);

								m_rcCenterWnd.height	= 50;
								m_rcCenterWnd.height	+= m_paeCenters.getDrawHeight();

								m_rcCenterWnd.x = (CUtil.UiWidth() - m_rcCenterWnd.width)/2;
								m_rcCenterWnd.y	= 4;

								break;
							}
							default:
							{
								m_rcCenterWnd.width		= 88;
								m_rcCenterWnd.width		+= m_paeCenters.getDrawWidth(20);

								m_rcCenterWnd.height	= 82;
								m_rcCenterWnd.height	+= m_paeCenters.getDrawHeight();

								m_rcCenterWnd.x = (CUtil.UiWidth() - m_rcCenterWnd.width)/2;
								m_rcCenterWnd.y	= 146;

								break;
							}
						}
					}
				}
				else
				{
					m_paeCenters.initData();
				}

				// The arrow is shown only when both coordinates are nonzero. A zero in either
				// hides it.
				if( action_desc.arrow_x != 0 && action_desc.arrow_y != 0 )
				{
					balloon_display_arrow( true, action_desc.arrow_x, action_desc.arrow_y );
				}
				else
				{
					balloon_display_arrow( false, 0, 0 );
				}

				// na_convert and gesture flip the current tutorial flags rather than set them, so
				// two such actions cancel out. auto_mystudent can only switch its flag on.
				if( action_desc.na_convert == true )
				{
					scpTutorial.set_answer_timing( !scpTutorial.get_answer_timing() );
				}

				if( action_desc.gesture == true )
				{
					scpTutorial.set_gesture( !scpTutorial.get_gesture() );
				}

				if( action_desc.auto_mystudent == true )
				{
					scpTutorial.set_auto_mystudent( true );
				}

				// bInitContent marks a NEWCONTENTS action with a known content type. The following
				// ADDCONTENTS actions are then merged into the same balloon after the step
				// advance.
				bool bInitContent	= false;
				bool bQuiz	= false;
				switch( action_desc.action_type )
				{
					case MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_APPEARANCE:
					{
						on_open(false);
						break;
					}
					case MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_LEAVING:
					{
						on_close(false);
						break;
					}
					case MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_TALKSTART:
					{
						talk_start(false);
						break;
					}
					case MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_TALKEND:
					{
						talk_end(false);
						break;
					}
					case MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_QUIZ:
					{
						bQuiz = true;
						break;
					}
					// Content is appended to m_cTalks without clearing. Clearing happens on
					// talk_start or when the player dismisses the previous balloon.
					case MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_NEWCONTENTS:
					{
						m_uiTeacher.setView(true);

						m_bBalloon = true;
						switch(action_desc.content_type)
						{
							case MJ_TUTORIAL_TEXTBALLOON_CONTENT_TYPE.MJTT_TBC_TEXT: 
							{
								balloon_add_text(action_desc.content, action_desc.text_color_type);
								bInitContent = true;
								break;
							}
							case MJ_TUTORIAL_TEXTBALLOON_CONTENT_TYPE.MJTT_TBC_IMAGE: 
							{
								balloon_add_image(action_desc.content);
								bInitContent = true;
								break;
							}
							case MJ_TUTORIAL_TEXTBALLOON_CONTENT_TYPE.MJTT_TBC_USERNAME: 
							{
								balloon_add_username(action_desc.content, action_desc.text_color_type);
								bInitContent = true;
								break;
							}
						}
						break;
					}
					case MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_TALK_BRANCH_START:
					{
						// The branch_count actions right after the marker hold the choice texts
						// shown by the branch UI.
						for(int i=0; i<action_desc.branch_count; i++)
						{
							CTutorial.mj_tutorial_action_desc_s		scpBranch = (CTutorial.mj_tutorial_action_desc_s)arrayCont[scpTutorial.get_action_step()+i+1];

							sceneTutorial.GetUiTalkBranch().AddTalk( scpBranch.content );
						}

						sceneTutorial.GetUiTalkBranch().SetView(true);
						m_paeCenters.initBeforeStr();

						m_bBalloon = false;
						// Returns before next_action_step, so the step stays on the branch marker.
						// Update then pauses on the visible branch UI until findTalkBranch moves
						// on.
						return;
					}
					case MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_TALK_BRANCH_END:
					{
						m_paeCenters.initBeforeStr();

						break;
					}
				}

				if( bQuiz == true )
				{
					CTutorial.mj_tutorial_action_desc_s		scpCont = (CTutorial.mj_tutorial_action_desc_s)arrayCont[scpTutorial.get_action_step()];

					if( scpCont.action_type == MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_QUIZ )
					{
						m_uiTeacher.setView(false);

						// quiz_index 0 requests a random quiz by type and category. Any other
						// value loads that quiz directly.
						if( scpCont.quiz_index == 0 )
						{
							sceneTutorial.GetUiQuiz().setQuiz( sceneTutorial.m_scpGame.m_tutorial_quiz_info.getRandomQuiz( (sbyte) scpCont.quiz_type, scpCont.quiz_category, ref random_quiz_cont ) );
						}
						else
						{
							sceneTutorial.GetUiQuiz().setQuiz( sceneTutorial.m_scpGame.m_tutorial_quiz_info.get_quiz( scpCont.quiz_index ) );
						}
					}
				}

				scpTutorial.next_action_step();

				// Consecutive ADDCONTENTS actions are absorbed into the current balloon and
				// revealed together. Absorbing stops at the end of the list or at the first other
				// action type.
				if( bInitContent != false )
				{
					// add contents type
					for(;;)
					{
						if( scpTutorial.get_action_step() >= arrayCont.Count )
							break;

						CTutorial.mj_tutorial_action_desc_s		scpCont = (CTutorial.mj_tutorial_action_desc_s)arrayCont[scpTutorial.get_action_step()];

						if( scpCont.action_type != MJ_TUTORIAL_TEACHER_ACTION_TYPE.MJTT_TA_ADDCONTENTS )
							break;

						switch(scpCont.content_type)
						{ 
							case MJ_TUTORIAL_TEXTBALLOON_CONTENT_TYPE.MJTT_TBC_TEXT: 
							{
								balloon_add_text(scpCont.content, scpCont.text_color_type);
								break;
							}
							case MJ_TUTORIAL_TEXTBALLOON_CONTENT_TYPE.MJTT_TBC_IMAGE: 
							{
								balloon_add_image(scpCont.content);
								break;
							}
							case MJ_TUTORIAL_TEXTBALLOON_CONTENT_TYPE.MJTT_TBC_USERNAME: 
							{
								balloon_add_username(scpCont.content, scpCont.text_color_type);
								break;
							}
						}
						scpTutorial.next_action_step();
					}
				}
			}
		}
		else
		{
			bDone = true;
		}

		// While finished, this runs every frame and unpauses the tutorial. check_clear and the
		// reset to the invalid step run only once, because the step is invalid afterwards.
		if( bDone == true )
		{
			// Conditions in the range from INDECLARE_SKIP to INDECLARE_PASS decrement the
			// cut-answer index before the tutorial resumes.
			if( scpTutorial.get_condition() >= MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_INDECLARE_SKIP && scpTutorial.get_condition() <= MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_INDECLARE_PASS )
			{
				scpTutorial.set_index_cut_answer(scpTutorial.get_index_cut_answer()-1);
			}

			scpTutorial.set_pause(false);

			if( scpTutorial.get_action_step() != MJ_INVALID_TUTORIAL_ORDER )
			{
				scpTutorial.check_clear();

				scpTutorial.set_action_step(MJ_INVALID_TUTORIAL_ORDER);
				scpTutorial.set_condition(MJ_TUTORIAL_CONDITION_TYPE.MJTT_CON_NONE);
			}
		}
	}

	/// <summary>
	/// Shows the teacher and blocks the HUD buttons and the local player's input until on_close
	/// reverses it.
	/// </summary>
	private void on_open(bool immediately)
	{
		m_bView = true;
		CSceneHud cUi = sceneTutorial.m_scpGame.GetSceneHud();
		cUi.GetUiButton().SetEnableButtonClick(false);
		cUi.m_scpGame.get_player(sceneTutorial.m_scpGame.GetMyIndex()).SetEnableInput(false);
		m_paeCenters.initBeforeStr();
	}

	/// <summary>
	/// Besides restoring HUD buttons and player input, it ends any talk and resets the gesture
	/// touch state.
	/// </summary>
	public void on_close(bool immediately)
	{
		m_bView = false;
		talk_end(immediately);

		CSceneHud cUi = sceneTutorial.m_scpGame.GetSceneHud();
		cUi.GetUiButton().SetEnableButtonClick(true);
		cUi.m_scpGame.get_player(sceneTutorial.m_scpGame.GetMyIndex()).SetEnableInput(true);
		cUi.m_scpGame.GetGestureManager().ResetTouchState();
	}

	private void talk_start(bool immediately)
	{
		m_bBalloon = true;
		balloon_clear_contents();
	}

	private void talk_end(bool immediately)
	{
		m_bBalloon = false;
		balloon_display_arrow( false, -1, -1 );
		balloon_clear_contents();
		m_uiTeacher.setView(false);
	}

	/// <summary>
	/// True only when every piece is revealed and the next button is hidden again, meaning the
	/// player has dismissed the balloon. An empty balloon counts as revealed.
	/// </summary>
	private bool animation_done()
	{
		if(balloon_animation_done_all()) return true;
		return false;
	}

	// Balloon

	private CUiPhoto m_uiTeacher		= new CUiPhoto();
	private CUiPhoto m_uiTileBg		= new CUiPhoto();

	/// <summary>
	/// Pen position where the next talk unit is placed. x grows with each piece and y starts at
	/// 338, moving down 28 per line break.
	/// </summary>
	private Vector2 m_vTalkPos		= new Vector2(0, 318+20);
	private float m_fTalkStartX		= 251;

	private CButton m_btnNext		= new CButton();
	private CArrowUi	m_cArrow		= new CArrowUi();

	/// <summary>
	/// Seconds between reveal steps in step-by-step mode. At most one step is taken per Update
	/// call.
	/// </summary>
	private float m_content_per_sec	= 0.05f;

	private float m_timerBalloon	= 0;

	private enum TALK_TYPE
	{
		 TT_STRING
		,TT_IAMGE
	}

	/// <summary>
	/// Indicator arrow that bobs downward. While visible, the offset grows by 0.5 each time more
	/// than 0.03 seconds of repaint time have accumulated, and it wraps to 0 after passing 5.
	/// </summary>
	private class CArrowUi
	{
		private bool				m_bView		= false;
		private Texture2D			m_texArrow;
		private float				m_fTime		= 0f;
		private float				m_fMoveY	= 0f;
		private Vector2				m_vPos		= new Vector2(0, 0);

		/// <summary>
		/// Returns false and logs a warning when the texture cannot be loaded. OnGUI then draws
		/// nothing.
		/// </summary>
		public bool SetTexture( string fileName )
		{
			m_texArrow = CResourceManager.Instance.Load(fileName, "png") as Texture2D;

			if( m_texArrow == null )
			{
				CUtil.LogWarning("CUiTutoTeacher.CArrowUi :: SetTexture => Can't Load Texture :" + fileName);
				return false;
			}

			return true;
		}

		public void SetVisible( bool visible, int x, int y )
		{
			m_bView		= visible;
			m_vPos.x	= x;
			m_vPos.y	= y;
		}

		public void OnGUI()
		{
			if( !m_bView )
				return;

			if( m_texArrow == null )
				return;

			if( Event.current.type != EventType.Repaint )
				return;

			m_fTime += Time.deltaTime;

			if( m_fTime > 0.03f )
			{
				m_fTime = 0f;
				m_fMoveY += 0.5f;

				if( m_fMoveY > 5f )
					m_fMoveY = 0f;
			}

			GUI.DrawTexture( new Rect(m_vPos.x, m_vPos.y + m_fMoveY, m_texArrow.width, m_texArrow.height), m_texArrow );
		}
	}

	/// <summary>
	/// One piece of balloon content, either a run of text or a strip of images, with its own
	/// position, width and reveal progress in m_index.
	/// </summary>
	private class CTalkUnit
	{
		private TALK_TYPE			m_type		= TALK_TYPE.TT_STRING;
		private Vector2				m_position	= Vector2.zero;
		private Color				m_color		= Color.white;
		private float				m_width		= 0;
		private int					m_index		= 0;
		private bool				m_done		= false;

		/// <summary>
		/// Text is measured at the style's own size and drawn scaled by this factor around its
		/// position, so the measured width is scaled by the same factor.
		/// </summary>
		private float				m_fontScale		= 20f/14f;

		private	string				m_string	= "!!EMPTY!!";

		private CSceneTutorial.CImageData		m_images	= new CSceneTutorial.CImageData();

        public bool getDone() { return m_done; }

		/// <summary>
		/// Only red and blue change the colour. Other types keep the default white.
		/// </summary>
		public void setColor( CTutorial.MJ_TUTORIAL_TEXTCOLOR_TYPE type )
		{
			switch( type )
			{
				case CTutorial.MJ_TUTORIAL_TEXTCOLOR_TYPE.MJTT_TC_RED:
				{
					m_color = new Color(1.0f, 0.0f, 0.0f, 1.0f);//0xff0000ff;
					break;
				}
				case CTutorial.MJ_TUTORIAL_TEXTCOLOR_TYPE.MJTT_TC_BLUE:
				{
					m_color = new Color(0.0f, 0.682352948f, 1.0f, 1.0f);
					break;
				}
			}
		}

		/// <summary>
		/// Returns the piece's width so the caller can advance the pen. A trailing space adds 7
		/// pixels, since the measured width does not include it. An image strip is 10 plus its draw
		/// width with an 11-pixel gap.
		/// </summary>
		public float setData( TALK_TYPE type, string data, Vector2 pos )
		{
			m_type = type;

			m_position 	= pos;

			m_width = 0;

			switch( m_type )
			{
				case TALK_TYPE.TT_STRING:
				{
					m_string = string.Copy(data);

					Vector2 size = m_styTalk.CalcSize(new GUIContent(m_string));

					m_width = size.x * m_fontScale;
					
					if(m_string.EndsWith(" "))
						m_width += 7;

					break;
				}
				case TALK_TYPE.TT_IAMGE:
				{
					m_images.setData(data, false);

					m_width = 10;

					m_width += m_images.getDrawWidth(11);

					break;
				}
			}

			return m_width;
		}

		/// <summary>
		/// In text mode each call reveals one more character, and bDone reveals the rest at once.
		/// m_done is only set on the call after the last character, so "Hi" takes three calls.
		/// </summary>
		public void UpdateUi(bool bDone)
		{
			if(m_done)
				return;

			switch( m_type )
			{
				case TALK_TYPE.TT_STRING:
				{
					if(m_index < m_string.Length)
					{
						if(bDone == true)
						{
							m_index = m_string.Length;

							m_done = true;
						}
						else
						{
							m_index ++;
						}
					}
					else
					{
						m_done = true;
					}
					break;
				}
				case TALK_TYPE.TT_IAMGE:
				{
					// Image progress has two steps per part minus one: odd values reveal a part
					// and even values are the pause before the next. Three parts finish at 5.
					if(m_index < (m_images.getPartCount() * 2 -1))
					{
						if(bDone)
						{
							m_index = (m_images.getPartCount() * 2 -1);

							m_done = true;
						}
						else
						{
							m_index ++;
						}
					}
					else
					{
						m_done = true;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Returns m_done so OnGUI stops drawing at the first unfinished piece.
		/// </summary>
		public bool DrawUi(CSceneTutorial tutorial)
		{
			switch( m_type )
			{
				case TALK_TYPE.TT_STRING:
				{
					string text = m_string.Substring(0, m_index);

					// The shared static style is recoloured on every draw, because other pieces
					// may have set a different colour.
					m_styTalk.normal.textColor	= m_color;

					// GUI.matrix is saved before scaling and restored after, so the scale applies
					// only to this label.
					Matrix4x4	matrix	= GUI.matrix;
				
					GUIUtility.ScaleAroundPivot( new Vector2(m_fontScale, m_fontScale), m_position );

					GUI.Label(new Rect(m_position.x ,m_position.y, m_width +5, 20), text, m_styTalk);

					GUI.matrix = matrix;

					break;
				}
				case TALK_TYPE.TT_IAMGE:
				{
					int nIndex	= 0;
		            int nX 		= 5;

					for(int i=0; i<m_images.getPartCount(); i++)
		            {
		            	// nIndex counts two per part, matching UpdateUi. With m_index 3, parts 0
		            	// and 1 are drawn and part 2 is not.
		            	if( nIndex++ >= m_index )
		            		return m_done;

						if( m_images.getImageType() == CSceneTutorial.IMAGE_TYPE.IT_PAE )
						{
							nX += m_images.DrawPae( tutorial.m_packPae, i, new Vector2( m_position.x + nX, m_position.y - 5 ), false );
						}
						else
						{
							List<int> aPartData = m_images.getPartData(i);
							 
							foreach(int imageId in aPartData)
							{  
								switch( m_images.getImageType() )
					        	{  	
									case CSceneTutorial.IMAGE_TYPE.IT_RICHIBONG:
									{
										GUI.DrawTexture(new Rect((int)m_position.x + nX, (int)m_position.y + 2, 50, 14), tutorial.m_texRichBong[imageId]);

										nX += 50;

										break;
									}
									case CSceneTutorial.IMAGE_TYPE.IT_BUTTON:
									{
										CUiButton	button	= tutorial.m_scpHud.GetUiButton();

										GUI.DrawTexture(new Rect((int)m_position.x + nX, (int)m_position.y - 8, 43, 32 ), button.GetbtnImg((CUiButton.DECLARE_BUTTONS)imageId));

										nX += 43;

										break;
									}
								}
				        	}
			        	}

			        	if( nIndex++ >= m_index )
			        		return m_done;

			        	nX += 11;
			        }
			        break;
				}
			}

			return m_done;
		}
	}

	/// <summary>
	/// EACH reveals one step per interval. ATONCE finishes every piece on the next update.
	/// </summary>
	private enum BC_ANI_TYPE
	{
		 BCAT_ATONCE
		,BCAT_EACH
	}

	private struct play_contents_desc_s 
	{
		public	bool				playing;
		public	int					index;
		public	BC_ANI_TYPE			ani_type;

		/// <summary>
		/// The int argument is ignored; the constructor only sets the start values.
		/// </summary>
		public play_contents_desc_s( int _dummy )
		{
			playing 	= false;
			index		= 0;
			ani_type	= BC_ANI_TYPE.BCAT_EACH;
		}
	}

	private play_contents_desc_s m_play_desc = new play_contents_desc_s(0);

	/// <summary>
	/// Balloon pieces in reading order. They are revealed and drawn front to back.
	/// </summary>
	private List<CTalkUnit> m_cTalks = new List<CTalkUnit>();

	private int				m_nTeacherType		= 0;
	private int				m_nTeacherExpresstionType = 0;

	/// <summary>
	/// Returns early when there is nothing to reveal or the last piece is done. Otherwise it
	/// advances the first unfinished piece, or all pieces in ATONCE mode. When the last piece
	/// completes, it shows the next button, which holds Update until the player dismisses the
	/// balloon.
	/// </summary>
	private void balloon_update()
	{
		if(m_cTalks.Count == 0)
			return;

		if(m_cTalks[m_cTalks.Count-1].getDone())
		   return;

		bool bDone = false;

		switch(m_play_desc.ani_type)
		{
			case BC_ANI_TYPE.BCAT_EACH:
				m_timerBalloon += Time.deltaTime;
				
				
				if(m_timerBalloon < m_content_per_sec)
					return;
				
				m_timerBalloon = 0.0f;

				foreach(CTalkUnit talk in m_cTalks)
				{
					if(!talk.getDone())
					{
						talk.UpdateUi( false );
						break;
					}
				}

				if(m_cTalks[m_cTalks.Count-1].getDone())
				{
					bDone = true;
				}

				break;
			case BC_ANI_TYPE.BCAT_ATONCE:
				foreach(CTalkUnit talk in m_cTalks)
				{
					talk.UpdateUi( true );
				}

				bDone = true;
				break;
		}

		if(bDone == true)
		{
			m_btnNext.setVisible(true);
		}
	}

	private void balloon_add_text(string src_text, CTutorial.MJ_TUTORIAL_TEXTCOLOR_TYPE font_type)
    {
		// Quiz-count placeholders are filled in by the quiz UI, and the random-quiz history is
		// cleared.
		if( src_text.Contains("%quizall") || src_text.Contains("%quizok") )
		{
			src_text = sceneTutorial.GetUiQuiz().SetQuizOkCount(src_text);

			random_quiz_cont.Clear();
		}

		// Splits on the two characters backslash and n, not on a newline. "A\\nB" puts A at
		// (start, 338) and B at (start, 366).
		string[] split_value = new string[]{"\\n"};
        string[] splited = src_text.Split (split_value, StringSplitOptions.None );

        for( int i=0; i<splited.Length; i++ )
        {
			if( i > 0 )
			{
				m_vTalkPos.x = m_fTalkStartX;
				m_vTalkPos.y += 28;
			}

			CTalkUnit			unit	= new CTalkUnit();

			// The first piece continues on the current line after any earlier piece, so successive
			// adds flow together.
			m_vTalkPos.x		+= unit.setData( TALK_TYPE.TT_STRING, splited[i], m_vTalkPos );

			unit.setColor( font_type );

			m_cTalks.Add(unit);
		}
    }

	/// <summary>
	/// Images always continue on the current line after the previous piece.
	/// </summary>
	private void balloon_add_image(string src_text)
	{
		CTalkUnit		unit	= new CTalkUnit();

		m_vTalkPos.x		+= unit.setData( TALK_TYPE.TT_IAMGE, src_text, m_vTalkPos );

		m_cTalks.Add(unit);
	}

	private void balloon_add_username(string src_text, CTutorial.MJ_TUTORIAL_TEXTCOLOR_TYPE font_type)
	{
		// Falls back to "Player" unless the socket connection reports the logged-in state.
		string		nick_name	= "Player";

		if( sceneTutorial.m_scpGlobal.m_scpSocketMessage.get_state() == CSocketMessage.SL_STATE.SLS_LOGGED_IN )
		{
			nick_name	= sceneTutorial.m_scpGlobal.m_strNickname;
		}

		balloon_add_text( nick_name, font_type );
	}

	/// <summary>
	/// Resets reveal mode and pen position and hides the next button, which unblocks Update. Pieces
	/// are kept only while the current step is a branch start.
	/// </summary>
	private void balloon_clear_contents()
	{
		m_play_desc.ani_type = BC_ANI_TYPE.BCAT_EACH;
		m_play_desc.playing = false;
		m_play_desc.index = 0;
		m_btnNext.setVisible(false);

		if(!checkTalkBranch())
			m_cTalks.Clear();

		m_vTalkPos.x = m_fTalkStartX;
		m_vTalkPos.y = 318+20;
	}

	private void balloon_animation_skip()
	{
		m_play_desc.ani_type = BC_ANI_TYPE.BCAT_ATONCE;
	}

	/// <summary>
	/// Requires the next button to be hidden as well, so a revealed but not yet dismissed balloon
	/// still counts as not done.
	/// </summary>
	private bool balloon_animation_done_all()
	{
		if(balloon_animation_done_contents() && !m_btnNext.getVisible())
		{
			return true;
		}
		return false;
	}

	private bool balloon_animation_done_contents()
	{
		if(m_cTalks.Count == 0)
		{
			return true;
		}

		if(m_cTalks[m_cTalks.Count-1].getDone())
		{
			return true;
		}

		return false;
	}

	private void balloon_display_arrow( bool visible, int x, int y )
	{
		m_cArrow.SetVisible( visible, x, y );
	}
}
