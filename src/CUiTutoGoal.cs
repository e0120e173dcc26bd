/*
 * Stores the current chapter's goals and whether each was achieved or failed. Its drawing methods
 * are empty, so it only holds state. set_goalList parses a comma-separated id string into pending
 * entries, set_goalType marks one id achieved or failed, set_goal_allclear marks all achieved, and
 * goal_check reports false if any has failed. reset clears the list and flags, and SetView stores
 * the flags and disables the HUD buttons and the player's input.
 */
using UnityEngine;
using System.Collections.Generic;

public class CUiTutoGoal : MonoBehaviour
{
	CSceneTutorial sceneTutorial;
	private bool m_bView = false;
	GUIStyle m_styGoal;

	Texture2D m_texTitle;
	Texture2D m_texLine;
	Texture2D m_texClear;
	Texture2D m_texFail;

	Rect m_rcWindow;
	Rect m_rcScroll;

	private bool m_bStart = true;

	/// <summary>
	/// goalType is 0 when pending, 1 when achieved and -1 when failed. Parameterless construction
	/// gives goalId 0 and goalType 0, not the values set in the int constructor.
	/// </summary>
	public struct chapter_goal_info_s
	{
		public sbyte goalId;
		public int goalType;

		chapter_goal_info_s(int _a)
		{
			goalId = -1;
			goalType = 0;
		}
	}

	private List<chapter_goal_info_s> m_goallist_cont = new List<chapter_goal_info_s>();



	public void SetSceneTutorial(CSceneTutorial _sceneTutorial ){
	    sceneTutorial = _sceneTutorial;
	}


	#region 外部接続
	public List<chapter_goal_info_s> get_goalList()
	{
		return m_goallist_cont;
	}
	#endregion

	//------------------------------------------------------------------
	//! @param 
	//! @return void
	//! @brief メッセージボード内容をセットする
	//------------------------------------------------------------------
	public void set_goalList( string strGoal)
	{
		string[] strNumber = {", "};
		// The separator must be exactly a comma followed by a space. "3, 5, 7" appends three
		// pending entries with ids 3, 5 and 7. Entries are added, not replaced, so call reset
		// first. A piece that is not a number throws FormatException, and one outside -128..127
		// throws OverflowException.
		strNumber = strGoal.Split(strNumber, System.StringSplitOptions.None);
		for(int i = 0; i < strNumber.Length; i++)
		{
			chapter_goal_info_s info;
			info = new chapter_goal_info_s();
			info.goalId = System.Convert.ToSByte(strNumber[i]);
			m_goallist_cont.Add(info);
		}
	}

	//------------------------------------------------------------------
	//! @param 
	//! @return void
	//! @brief メッセージボード内容をセット：クリアレベルに応じて
	//------------------------------------------------------------------
	public void set_goalType( sbyte id,bool bType)
	{
		for(int i = 0; i < m_goallist_cont.Count; i++)
		{
			chapter_goal_info_s info;
			info = new chapter_goal_info_s();
			// Only the first entry with that id changes. Because the struct is a value type, it is
			// replaced at the same index, which keeps the order.
			if( m_goallist_cont[i].goalId == id)
			{
				info.goalId = id;
				if( bType)
				{
					info.goalType = 1; //達成
				}
				else
				{
					info.goalType = -1; //失敗
				}
				m_goallist_cont.RemoveAt( i);
				m_goallist_cont.Insert(i, info);
				break;
			}
		}
	}

	//------------------------------------------------------------------
	//! @param 
	//! @return void
	//! @brief メッセージボード内容をセット：チャプタークリア
	//------------------------------------------------------------------
	public void set_goal_allclear()
	{

		for(int i = 0; i < m_goallist_cont.Count; i++)
		{
			// Entries already achieved are kept. All others, failed ones included, become
			// achieved.
			if( m_goallist_cont[i].goalType != 1)
			{
				chapter_goal_info_s info;
				info = new chapter_goal_info_s();

				info.goalId = m_goallist_cont[i].goalId;
				info.goalType = 1;

				m_goallist_cont.RemoveAt( i);
				m_goallist_cont.Insert(i, info);
			}

		}
	}

	//------------------------------------------------------------------
	//! @param 
	//! @return void
	//! @brief メッセージボード情報
	//------------------------------------------------------------------
	public void reset()
	{
		m_bView = false;
		m_bStart = true;

		m_goallist_cont.Clear();
		

	}


	// Use this for initialization
	void Start () {
	
	}

	void OnGUI ()
	{
	}
	
	void GoalWindow(int WndId)
	{

	}
	//------------------------------------------------------------------
	//! @param 
	//! @return 
	//! @brief 目標達成ステータスセット
	//------------------------------------------------------------------
	public bool goal_check()
	{
		// An empty goal list counts as achieved.
		if( m_goallist_cont.Count == 0)
		{
			return true;
		}

		for(int i = 0; i < m_goallist_cont.Count; i++)
		{
			if( m_goallist_cont[i].goalType == -1)
			{
				//失敗
				return false;
			}
		}
		
		//達成
		return true;

	}
	//------------------------------------------------------------------
	//! @param bool bView
	//! @return void
	//! @brief Uiの表示/非表示設定
	//------------------------------------------------------------------
	public void SetView(bool bView,bool bStart)
	{
		// Input is disabled even when bView is false.
		m_bView = bView;
		m_bStart = bStart;

		//セリフ表示中は活性化しない。
		CSceneHud scpHudInfo = sceneTutorial.m_scpGame.GetSceneHud();
		scpHudInfo.GetUiButton().SetEnableButtonClick(false);
		scpHudInfo.m_scpGame.get_player( sceneTutorial.m_scpGame.GetMyIndex()).SetEnableInput(false);
	}
	//------------------------------------------------------------------
	//! @param 
	//! @return bool
	//! @brief Uiの表示/非表示取得
	//------------------------------------------------------------------
	public bool GetView()
	{
		return m_bView;
	}
	//------------------------------------------------------------------
	//! @param 
	//! @return bool
	//! @brief Uiの表示/非表示取得
	//------------------------------------------------------------------
	public bool IsStart()
	{
		return m_bStart;
	}

	// Update is called once per frame
	void Update () {
	}


}
