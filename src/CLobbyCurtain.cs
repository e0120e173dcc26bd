/*
 * Full-screen dim overlay for the lobby. It is shown while a dialog is open (dialog curtain) or
 * while a request is pending (top curtain). The component stays enabled while either flag is true,
 * so OnGUI draws only then. The top curtain also toggles the platform's busy indicator and ignores
 * calls that would not change its state.
 */
using UnityEngine;

public class CLobbyCurtain : MonoBehaviour
{
	// 커튼 렉트
	private Rect m_rcWindow;
	private Rect m_rcCurtain;
	private CLobby m_scpLobby;
	
	public bool m_DialogCurtain;
	public bool m_TopCurtain;
	
	// 초기화
	private void Awake()
	{
		var w = Screen.width;
		var h = Screen.height;
		
		// Swaps the sides in portrait so the rect is always landscape-sized.
		if ( w < h )
		{
			w = Screen.height;
			h = Screen.width;
		}
		
		m_rcWindow = new Rect(0f, 0f, w, h);
		m_rcCurtain = new Rect(0f, 0f, w, h);
		
		GameObject objLobby = GameObject.Find("Lobby");
		if (objLobby != null)
		{
			m_scpLobby = objLobby.GetComponent(typeof(CLobby)) as CLobby;
		}
	}
	
	public void ShowDialogCurtain( bool show )
	{	
		m_DialogCurtain = show;
		
		if ( show )
		{
			enabled = show;
		}
		else
		{
			if ( m_TopCurtain == false )
				enabled = false;
		}
	}
	
	public void ShowTopCurtain( bool show )
	{
		if ( m_TopCurtain == show ) return;
		
		PlugInManager.ShowIndicator( show );
		
		m_TopCurtain = show;
		
		if ( show )
		{
			enabled = show;
		}
		else
		{
			if ( m_DialogCurtain == false )
				enabled = false;
		}
	}
	
	private void OnGUI()
	{
		GUI.enabled = true;
		GUI.depth = 0;
		GUI.skin = m_scpLobby.m_scpGlobal.m_skin;
		// Depth 0 and fixed window ID 7 put the curtain in front of dialogs drawn at larger
		// depths.
		GUI.Window(7, m_rcWindow, CurtainWindow, string.Empty, m_scpLobby.m_scpGlobal.m_skin.FindStyle("EmptyWindow"));
	}
	
	private void CurtainWindow(int nWindowID)
	{	
		Color backupColor = GUI.color;
		Color tmpColor = GlobalDefines.DIM_COLOR;
		GUI.color = tmpColor;
		GUI.Box(m_rcCurtain, string.Empty, m_scpLobby.CustomStyle("BlackBox"));
		GUI.color = backupColor;
	}
}
