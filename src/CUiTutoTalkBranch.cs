/*
 * Draws a centred tutorial window of answer choices, one clickable button per string added with
 * AddTalk, and passes the clicked index to the teacher UI's findTalkBranch. OnGUI draws only while
 * the view flag is set, at least one choice exists and the chapter UI is hidden. Start reads the
 * skin from sceneTutorial, so SetSceneTutorial must be called before Start runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class CUiTutoTalkBranch : MonoBehaviour
{
    CSceneTutorial		sceneTutorial;						//<! 튜토리얼 씬 포인터
	
	bool				m_bView;							//<! 보여지는 상태?
	Rect				m_rcWindow;							//<! 보여질 윈도우 사이즈
	/// <summary>
	/// Choice strings in button order; a choice's list index is what findTalkBranch receives.
	/// </summary>
	List<string>		m_strtalklist_cont	= new List<string>();
	GUIStyle			m_styButton			= new GUIStyle();
	GUIStyle			m_styTalk			= new GUIStyle();
	//=====================================================================================
	//	set & reset
	//=====================================================================================
    public void SetSceneTutorial(CSceneTutorial _sceneTutorial)
	{
        sceneTutorial = _sceneTutorial;
	}
	
	public void AddTalk(string str)
	{
		m_strtalklist_cont.Add(str);
	}
	
	/// <summary>
	/// Hides the window and drops every choice, so the next branch starts from an empty list.
	/// </summary>
	public void reset()
	{
		m_bView	= false;	
		m_strtalklist_cont.Clear();
	}
	
	public void SetView(bool bView)
	{
		m_bView	= bView;	
	}
	
	public bool GetView()
	{
		return m_bView;
	}
	/*******************************************************************************************
		초기화
	*******************************************************************************************/
	void Start()
	{
		string uiImagePath = "UiImage/common/UiTutorial/";
		//--------------------------------------------------------------------------
		m_styTalk.font						= sceneTutorial.m_skinJRM.font;
		m_styTalk.normal.textColor			= new Color(0.8f, 0.8f, 0.8f);
		m_styTalk.active.textColor			= new Color(0.0f, 0.68235296f, 1.0f);
		m_styTalk.alignment					= TextAnchor.MiddleCenter;
		
		//-----------------------------------------------------------------------
		// 버튼 셋팅
		//-----------------------------------------------------------------------
		m_styButton.normal.background	= CResourceManager.Instance.Load(uiImagePath + "tutorial_button_SelectAnswer_normal", "png")	as Texture2D;
		m_styButton.active.background	= CResourceManager.Instance.Load(uiImagePath + "tutorial_button_SelectAnswer_over", "png")		as Texture2D;
		
		// A 12-pixel left and right border keeps the button texture's edges from stretching when
		// it is scaled to the 296-pixel button width.
		m_styButton.border	= new RectOffset(12, 12, 0, 0);
		

		m_rcWindow	= new Rect(0.0f, 0.0f, 372.0f, 234.0f);
		// Centres the window horizontally; for a UI width of 1024, x = (1024 - 372) / 2 = 326.
		m_rcWindow.x	= (CUtil.UiWidth() - m_rcWindow.width) * 0.5f;
		m_rcWindow.y	= 76.0f;
	}


	/*******************************************************************************************
		OnGUI
	*******************************************************************************************/	
	void OnGUI()
	{
		if (!m_bView)
			return;

		if (m_strtalklist_cont.Count == 0)
			return;
		
		if ( sceneTutorial.GetUiChapter().GetView() )
			return;
		
	
		bool bChangeGuiEnabled = false;
		// While a notice is shown, the window is drawn disabled so its buttons cannot be clicked.
		// GUI.enabled is restored afterwards only if this method turned it off.
		if ( sceneTutorial.m_scpHud.viewNotice() && GUI.enabled )
		{
			bChangeGuiEnabled	= true;
			GUI.enabled			= false;
		}
		
		
		CUtil.ReviseScale();
		GUI.depth	= 2;
		GUI.skin	= sceneTutorial.m_skinJRM;
		
		GUI.Window( 2, m_rcWindow, BranchWindow, string.Empty);

		
		// enabled 값이 바뀌었을 경우에만 초기화를 해준다.
		if ( bChangeGuiEnabled )
		{
			GUI.enabled	= true;
		}

	}

    // 대화 분기 선택창
	void BranchWindow(int WndId)
	{  
		//==================================================
		// 초기 오픈 위치 정의
		int xBasePos	=  38;
		int yBasePos	=  40;
		//==================================================
		int xStep		= 296;
		int yStep		=  80;
        int yRevise = 0;
		//==================================================
		if ( m_strtalklist_cont.Count > 2)
		{
			// Each choice beyond two adds one 80-pixel step. With four choices, yRevise = 160, the
			// window is 394 high, the box is 358 high and the window moves up to y 36.
			yRevise			+= (m_strtalklist_cont.Count - 2) * yStep;
			m_rcWindow.y	= 36.0f;
		}
		else
			m_rcWindow.y	= 76.0f;

		
		m_rcWindow.height	= 234.0f + yRevise;
		GUI.Box(new Rect(16, 18, 372 - 32,198 + yRevise), "", sceneTutorial.m_skinJRM.box);
		//==================================================
		// 버튼 출력
		//==================================================
		for (int i = 0; i < m_strtalklist_cont.Count; ++i)
		{	
			//-------------------------------------		
			int xTextPos	= xBasePos + 6;
		 	int yTextPos	= yBasePos + 29;
			// Splits on the literal two-character sequence backslash-n, not on a real newline.
			string[]	strAnswers	= m_strtalklist_cont[i].Split(new string[] { "\\n" }, System.StringSplitOptions.None);
			

			// 줄 수에 따라 텍스트 위치조정
			if (strAnswers.Length == 2)
			{// 2줄
				// Lines are 22 pixels apart. Starting at +29 for one line, +18 for two and +7 for
				// three keeps the text centred in the 72-pixel button. Four or more lines also
				// start at +29.
				yTextPos	= yBasePos + 18;
			}
			else if ( strAnswers.Length == 3 )
			{// 3줄
				yTextPos	= yBasePos + 7;

			}	
			
			
			//-------------------------------------
			// Button
         	if ( CGlobal.Button( new Rect(xBasePos, yBasePos, xStep, 72),	string.Empty, m_styButton ) )
			{
                sceneTutorial.GetUiTeacher().findTalkBranch(i);
			}

			// Answer Text
			for (int j = 0; j < strAnswers.Length; ++j)
			{
				GUI.Label(new Rect(xTextPos, yTextPos +  j * 22, 284, 14), strAnswers[j], m_styTalk);
			}

			
			//---------------------------
			yBasePos	+= yStep;
			//---------------------------	


		}


	}
}
