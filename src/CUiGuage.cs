/*
 * Runs the on-screen turn countdown. show_timer starts it, and Update counts it down each frame,
 * showing a digit prefab during the last five seconds; on expiry it calls the button UI's
 * on_time_over and hides itself. show_timer_timeout switches to a second countdown with its own
 * digit prefabs. When that ends, its digit is removed and the main count, paused meanwhile,
 * resumes. on_timeout sends at most one timeout message per shown timer.
 */
using UnityEngine;

public class CUiGuage : MonoBehaviour
{
	//============================================================================
	//	Public var
	//============================================================================
	public		bool		bView;
	/// <summary>
	/// Digit now displayed, or -1 when none. A prefab is loaded only when the whole-second value
	/// changes.
	/// </summary>
	private		int			iNowNumber = -1;
	/// <summary>
	/// In tutorial-versus-CPU mode the countdown runs only while this is true. Whenever it is
	/// false, Update removes a shown digit.
	/// </summary>
	public		bool		m_bTimeLimit = true;
	//============================================================================
	//	Local var
	//============================================================================
	const		float		m_max_time						= 5.0f;
	private		CSceneHud	sceneHud						= null;

	private		GameObject	m_goTimer;
	/// <summary>
	/// Set by on_timeout and cleared by show_timer.
	/// </summary>
	private		bool		m_used_timeout_this_turn;
	private		float		m_time;
	/// <summary>
	/// Seconds elapsed since show_timer, counting both phases.
	/// </summary>
	private		float		m_time_past;

	private		bool		m_bJango;
	private		float		m_jangoTime;

	//============================================================================
	//	Public Function
	//============================================================================
	public void SetSceneHud(CSceneHud _scenehud)
	{
		sceneHud = _scenehud;
	}

	public float get_time_past ()
	{
		return m_time_past;
	}

	public float get_time_current()
	{
		return m_time;
	}

	//============================================================================
	//	Unity 
	//============================================================================
	void Update()
	{
		if(m_bTimeLimit == false && iNowNumber != -1) {
			unloadTimer();
			iNowNumber = -1;
		}
		if( bView )
		{
			if(sceneHud.m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU || m_bTimeLimit) {
				if(m_bJango == true) {
					if(m_jangoTime > 0) {
						m_jangoTime -= Time.deltaTime;
						m_time_past += Time.deltaTime;

						// Rounds up: 6.3 seconds left shows 7, and 0.2 shows 1.
						int iCurrent = (int)m_jangoTime + 1;

						if(iCurrent != iNowNumber) {
							iNowNumber = iCurrent;
							setNumber(iCurrent, true);
						}

						if(m_jangoTime < 0) {
							m_jangoTime = 0;
							m_bJango = false;

							// Records the main count's digit as already shown, so it is not
							// redrawn until its value next changes.
							iCurrent = (int)m_time + 1;
							iNowNumber = iCurrent;

							unloadTimer();
                        }
					}
				}
				else {
                    if (m_time > 0)
					{
						m_time		-= Time.deltaTime;
						m_time_past	+= Time.deltaTime;

						// No digit appears above five seconds; from 6.0, the first digit, 5, shows
						// once the time falls to 4.9.
						if(m_time <= m_max_time) {
							int iCurrent = (int)m_time + 1;

							if(iCurrent != iNowNumber) {
								iNowNumber = iCurrent;
								setNumber(iCurrent, false);
							}
						}

						// On expiry the button UI is told first, then the timer stops and its
						// digit is removed.
						if(m_time < 0)
						{
							CUiButton scpButton = sceneHud.GetUiButton ();
							scpButton.on_time_over ();

							m_time	= 0;
							bView	= false;

							// Hidden
							unloadTimer();
						}
					}
				}
            }
		}
	}

	//============================================================================
	//	setNumber / unloadTimer
	//============================================================================
	private void setNumber(int time, bool bJango) {
		// Replaces the shown digit with a prefab and plays the timer sound. Second-phase names use
		// two digits, so 7 gives counter_07. If loading fails, the old digit is already gone and
		// nothing is shown.
		unloadTimer();

		string path = "2DUi/prefabs/";
		if(bJango) {
			path += "timer_jjanggo_counter_" + time.ToString("D2");
		}
		else {
			path += "timer_counter_" + time.ToString();
		}
		GameObject newTimer = CResourceManager.Instance.Load( path, "prefab" ) as GameObject;
		if( newTimer == null) {
			CUtil.Log("CUiGuage :: setNumber => Fail Resources Load : " + path);
			return;
		}

		m_goTimer = Instantiate(newTimer) as GameObject;
		m_goTimer.name = "TIMER_" + time.ToString();
		m_goTimer.layer = LayerMask.NameToLayer("UITextLayer");
		m_goTimer.transform.parent = gameObject.transform;
		m_goTimer.transform.rotation = Quaternion.AngleAxis(90, Vector3.right);
		if(bJango) {
			m_goTimer.transform.position = new Vector3((time == 10 ? -885 : -905) , -415, -25);
			m_goTimer.transform.localScale = new Vector3(30, 1, 30);
		}
		else {
			m_goTimer.transform.position = new Vector3(-923 , -415, -25);
			m_goTimer.transform.localScale = new Vector3(60, 1, 60);
		}

		CSoundManager.Instance.PlaySound(CSoundManager.SFX.SYS_TIMER);
	}

	private void unloadTimer()
	{
		if(m_goTimer != null)
		{
			Destroy(m_goTimer);
			m_goTimer = null;
		}
	}

	public void show_timer ( float time)
	{
		bView						= true;
		m_bJango					= false;
		m_used_timeout_this_turn	= false;

		m_time						= time;
		m_time_past					= 0;
	}

	public void hide_timer ()
	{
		m_time	= 0;
		bView	= false;
		m_bJango = false;

		unloadTimer();
	}

	public void on_timeout()
	{
		if ( bView == false )		return;

		if ( m_used_timeout_this_turn )	return;

		m_used_timeout_this_turn = true;
		sceneHud.m_scpGame.send_timeout();
	}
	public void show_timer_timeout(float time)
	{
		// Ignored unless the main timer is showing. Outside tutorial-versus-CPU mode it also
		// disables the time button.
		if(bView == false)	return;

		m_jangoTime = time;
		m_bJango = true;
		if(sceneHud.m_scpGlobal.gameMode != GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU) {
			sceneHud.GetUiGame().EnableTimeButton(false);
		}
	}
}
