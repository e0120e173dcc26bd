/*
 * Shows a clear or fail banner over a dimmed background for four seconds, fading in and out over
 * one second each, and then decides how the tutorial continues. SetResult starts the display and
 * needs Start to have run, because it reads texture widths loaded there. OnGUI counts down on
 * Repaint events and calls EndResult when time runs out. EndResult hides the banner and requests a
 * chapter or scene cleanup.
 */
using UnityEngine;

public class CUiTutoGoalResult : MonoBehaviour
{
	  CSceneTutorial sceneTutorial;
	
	const float m_fViewTime = 4.0f;
	const float m_fFadeTime = 1.0f;
	
	private	bool m_bView = false;
	private float m_fTime;
	
	public enum RESULT_TYLE : int
	{
		RT_CLEAR,
		RT_FAIL,
	}

	private RESULT_TYLE m_eRType;

	private Texture2D m_texClear;
	private Texture2D m_texFail;

	private Rect m_rcTexture = new Rect( 0, 0, 0, 0);


	public void SetSceneTutorial(CSceneTutorial _sceneTutorial ){
	    sceneTutorial = _sceneTutorial;
	}
	
	//-----------------------------------------------------
	//! @param
	//! @return void
	//! @brief  UI表示有無の取得
	//------------------------------------------------------
	public bool GetView()
	{
		return m_bView;
	}
	
	void Start () {

		string basePath = "UiImage/"+sceneTutorial.m_scpGlobal.m_scpSetting.GetLanguageTypeStr()+"/UiTutorial/";
		


		m_texClear = CResourceManager.Instance.Load(basePath + "tutorial_goal_result_clear", "png") as Texture2D;

		m_texFail = CResourceManager.Instance.Load(basePath + "tutorial_goal_result_fail", "png") as Texture2D;
			
	}

	void OnGUI ()
	{
		if(!m_bView)
		{
			return;
		}

		if( Event.current.type != EventType.Repaint )
		{
			return;
		}


		CUtil.ReviseScale();

		// The timer advances only on Repaint events, by the frame delta.
		m_fTime -= Time.deltaTime;

		if( m_fTime < 0 )
		{
			EndResult();
			return;
		}
		// At 3.5 the alpha is (4-3.5)/1 = 0.5. From 3 down to 1 the colour is left as is. At 0.25
		// the alpha is 0.25.
		if( m_fTime > m_fViewTime-m_fFadeTime)
		{
			GUI.color = new Color(1.0f, 1.0f, 1.0f, ((m_fViewTime - m_fTime)/ m_fFadeTime));
		}
		else if( m_fTime < m_fFadeTime)
		{
			GUI.color = new Color(1.0f, 1.0f, 1.0f, m_fTime / m_fFadeTime);
		}
		
		int A = 191;
		sceneTutorial.GetUiTitle().DrawBg( A );

		if( m_eRType == RESULT_TYLE.RT_CLEAR )
		{
			GUI.DrawTexture( m_rcTexture, m_texClear );
		}
		else if( m_eRType == RESULT_TYLE.RT_FAIL )
		{
			GUI.DrawTexture( m_rcTexture, m_texFail );
		}
	}
	
	public void SetResult( RESULT_TYLE result )
    {
        m_bView = true;
    
		m_eRType = result;

		m_fTime = m_fViewTime;

		int with = 0;

		switch( result )
		{
		  default:
		  case RESULT_TYLE.RT_CLEAR:
		    with = m_texClear.width;
		    break;
		  case RESULT_TYLE.RT_FAIL:
		    with = m_texFail.width;
		    break;
		}

		// Centres the banner in a 960-wide UI. A 400-wide texture gives x = 280.
		m_rcTexture = new Rect( ( 960 - with ) / 2, 238, with, 99 );
    }

	public void EndResult()
	{
		CTutorial.logic_tutorial_jp_c	 scpTutorial = sceneTutorial.m_scpGame.m_tutorial_info;

		m_bView = false;

		CTutorial.mj_tutorial_info_chapter_c chapter = scpTutorial.get_curr_chapter();
		// Nothing happens when there is no current chapter or when it has already ended.
		if( chapter == null )
		{
			//処理なし
		}

		else if( ! chapter.get_end() )
		{
			// A failure ends the chapter without marking it cleared.
			if( m_eRType == RESULT_TYLE.RT_FAIL )
			{
				chapter.set_end( true );
				sceneTutorial.m_scpGame.SendPacketTutorial(CPacket.MJ_COMMAND.MJCMD_TUTO_CHAPTER_CLEANUP, CPacket.mj_packet_base_c.CMDTYPE.CT_REQ);
			}
			else if( scpTutorial.get_scene_clear_count() + 1 >= chapter.get_scene_cont().Count )
			{
				chapter.set_cleared( true );
				scpTutorial.SaveClearChapter();
				chapter.set_end( true );
				sceneTutorial.m_scpGame.SendPacketTutorial(CPacket.MJ_COMMAND.MJCMD_TUTO_CHAPTER_CLEANUP, CPacket.mj_packet_base_c.CMDTYPE.CT_REQ);
			}
			else
			{
				sceneTutorial.m_scpGame.SendPacketTutorial(CPacket.MJ_COMMAND.MJCMD_TUTO_SCENE_CLEANUP, CPacket.mj_packet_base_c.CMDTYPE.CT_REQ);
			}
		}
	}

	// Update is called once per frame
	void Update () {

	}
}
