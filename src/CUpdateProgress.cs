/*
 * Draws an update screen with a logo, a translucent band, a progress bar with a percent bubble,
 * and either an update button or a title image. m_progress, from 0 to 1, is set from outside and
 * read on every OnGUI; Start must run first because it builds the digit lookup used to draw the
 * percentage. Pressing the button sends UpdateStart to this GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class CUpdateProgress : MonoBehaviour 
{
	public Texture m_texLogo;
	public Texture m_texTitle;
	public Texture m_texBg;
	public Texture m_texBgBorder;
	public Texture2D m_texProgress;
	public Texture m_texProgressBG;
	public Texture m_texPer;
	public Texture m_texNumBG;
	
	public Texture[] m_texNum = new Texture[10];

	public bool m_showUpdateButton = false;
	[HideInInspector]
	public float m_progress = 0;

	private Dictionary<char, Texture> m_texNumDic = new Dictionary<char, Texture>();
	
	GUIStyle m_Style = new GUIStyle();
	/// <summary>
	/// Height 454 covers the band drawn down to its bottom border row at y 453.
	/// </summary>
	Rect m_rcWindow = new Rect(0,0,0, 454);
	
	GUIStyle m_progressStyle = new GUIStyle();
	public GUIStyle m_UpdateButton = new GUIStyle();

	// Use this for initialization
	public void Start () 
	{
		m_rcWindow.width = CUtil.UiWidth();
		m_rcWindow.x = (CUtil.UiWidth()-m_rcWindow.width)/2f;
		m_rcWindow.y = (CUtil.UiHeigth()-m_rcWindow.height)/2f;

		m_progressStyle.normal.background = m_texProgress;
		m_progressStyle.border = new RectOffset(22,22,19,19);

		for (int i = 0; i < m_texNum.Length; ++i )
		{
			// Maps '0' to '9' onto the ten digit textures; a second Start call would throw because
			// Add rejects existing keys.
			m_texNumDic.Add((char)('0'+i), m_texNum[i]);
		}
		m_texNumDic.Add('%', m_texPer);
	}

	void OnGUI()
	{
		CUtil.ReviseScale();

		GUI.Window(0, m_rcWindow, Window, string.Empty, m_Style);
	}

	void Window(int nWindowID)
	{
		CGUI.DrawTexture(new Vector2((m_rcWindow.width - m_texLogo.width) / 2f, 0), m_texLogo);


		float halfWidth = CUtil.UiWidth()/2f;
		GUI.DrawTexture(new Rect(0, 309, halfWidth, 1),m_texBgBorder);
		// A negative width starting at the right edge mirrors the texture over the right half, so
		// the band is symmetric.
		GUI.DrawTexture(new Rect(halfWidth+halfWidth, 309, -halfWidth, 1),m_texBgBorder);
		GUI.color = new Color(1f, 1f, 1f, 0.8f);
		GUI.DrawTexture(new Rect(0, 310, halfWidth, 143),m_texBg);
		GUI.DrawTexture(new Rect(halfWidth+halfWidth, 310, -halfWidth, 143),m_texBg);
		GUI.color = new Color(1f, 1f, 1f, 1f);
		GUI.DrawTexture(new Rect(0, 453, halfWidth, 1),m_texBgBorder);
		GUI.DrawTexture(new Rect(halfWidth+halfWidth, 453, -halfWidth, 1),m_texBgBorder);
		



		if (m_showUpdateButton)
		{
			Texture btnTex = m_UpdateButton.normal.background;
			if(GUI.Button(new Rect( (m_rcWindow.width - btnTex.width) / 2f, 394, btnTex.width, btnTex.height), string.Empty, m_UpdateButton))
			{
				m_showUpdateButton = false;
				SendMessage("UpdateStart");
			}
		}
		else
		{
			CGUI.DrawTexture(new Vector2((m_rcWindow.width- m_texTitle.width)/2f , 403), m_texTitle);	
		}

		float marginX = (m_rcWindow.width - m_texProgressBG.width)/2f;

		CGUI.DrawTexture(new Vector2(marginX, 341), m_texProgressBG);
		// Grows from the fill texture's width at 0 to the background width at 1, e.g. widths 44
		// and 600 at 0.5 give 322.
		float width = m_texProgress.width + (m_texProgressBG.width-m_texProgress.width)*m_progress;
		GUI.Box(new Rect(marginX, 341, width, m_texProgress.height), string.Empty, m_progressStyle);


		Vector2 numPos = new Vector2(marginX+width-m_texNumBG.width/2, 341-m_texNumBG.height);
		CGUI.DrawTexture(numPos, m_texNumBG);

		// Truncates, so 0.999 shows 99%.
		string sNum = ((int)(m_progress*100)).ToString()+"%";
		int sWidth = CGUI.StringTextureWidth(sNum, m_texNumDic, 0);
		Vector2 texNumPos = new Vector2( numPos.x+(m_texNumBG.width - sWidth)/2, numPos.y+8);
		CGUI.DrawStringTexture(sNum, m_texNumDic, texNumPos, true);
	}




}
