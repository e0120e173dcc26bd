/*
 * Shows a centered alert image chosen by the language CSetting stores under "language", and any
 * new touch opens the store page.
 */
using UnityEngine;

public class CUpdateAlert : MonoBehaviour 
{
	GUIStyle m_style = new GUIStyle();
	Rect m_rcWindow = new Rect(0,0,0,0);
	public Texture RefAlertEng;
	public Texture RefAlertJap;
	public Texture RefAlertKor;

	Texture m_AlertTex;

	void Start () 
	{
		GlobalDefines.MJ_LANGUAGE_TYPE language = (GlobalDefines.MJ_LANGUAGE_TYPE)PlayerPrefs.GetInt("language", 0);
		// Only these three values assign a texture, whose size then sets the window.
		switch(language)
		{
		case GlobalDefines.MJ_LANGUAGE_TYPE.MJLT_DEFAULT:
			m_AlertTex = RefAlertJap;
			break;
		case GlobalDefines.MJ_LANGUAGE_TYPE.MJLT_KOREA:
			m_AlertTex = RefAlertKor;
			break;
		case GlobalDefines.MJ_LANGUAGE_TYPE.MJLT_ENGLISH:
			m_AlertTex = RefAlertEng;
			break;
		}
		
		
		m_rcWindow.width = m_AlertTex.width;
		m_rcWindow.height = m_AlertTex.height;
		
		// Centers the window, e.g. UI width 960 and texture width 600 give x = 180.
		m_rcWindow.x = (CUtil.UiWidth()-m_rcWindow.width)/2f;
		m_rcWindow.y = (CUtil.UiHeigth()-m_rcWindow.height)/2f;
	}



	void OnGUI()
	{
		CUtil.ReviseScale();

		GUI.Window(1, m_rcWindow, Window, string.Empty, m_style);
		GUI.BringWindowToFront(1);
	}

	void Window(int nWindowID)
	{
		CGUI.DrawTexture(Vector2.zero, m_AlertTex);	
	}

	void Update()
	{
		foreach( Touch touch in Input.touches )
		{
			if( touch.phase != TouchPhase.Began ) continue;
			// Each touch that begins in a frame makes its own call.
			CUtil.GoStoreAppPage();
		}
	}
}
