/*
 * Shows a chapter title banner with IMGUI for three seconds, fading in over the first half second
 * and out over the last. show_title picks the style and, for the opening style, assembles a
 * chapter-number strip and a chapter-name strip from separate textures. OnGUI counts the time down
 * on each repaint and draws the background band. It then draws either those strips or a single
 * clear image, and calls hide_title when time runs out. SetSceneTutorial must be called before
 * Start and show_title, since both read the tutorial scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class CUiTutoTitle : MonoBehaviour {
	#region Local Class 
	/// <summary>
	/// Horizontal strip of textures drawn side by side at native size, with their summed width kept
	/// for centring.
	/// </summary>
	private class CTitleTexture {
		private int m_width;
		private List<Texture> m_textures;

		public CTitleTexture() {
			m_textures = new List<Texture>();
		}

		/// <summary>
		/// A texture that fails to load is skipped and leaves the width unchanged; callers here
		/// ignore the result.
		/// </summary>
		public bool AddTexture(string fileName) {
			Texture texture = CResourceManager.Instance.Load(fileName, "png") as Texture;
			if( texture == null ) return false;
			this.m_textures.Add(texture);
			this.m_width += texture.width;
			return true;
		}

		public void Clear() {
			for (int i = 0; i < this.m_textures.Count; ++i)
				this.m_textures [i] = null;
			m_textures.Clear ();
			this.m_width = 0;
		}

		public void DrawCenter(Vector2 centerUp) {
			// Example: widths 40, 20 and 40 give m_width 100, so with centre x 480 the pieces
			// start at 430, 470 and 490.
			float start = centerUp.x - this.m_width / 2f;
			foreach (Texture texture in this.m_textures) {
				GUI.DrawTexture (new Rect (start, centerUp.y, texture.width, texture.height), texture);
				start += texture.width;
			}
		}

	}
	#endregion

	#region Extern Open Style
	public enum OPEN_STYLE {
		OS_OPENING, OS_FINALE, 
	}
	#endregion

	private const float m_fViewTime = 3;
	private const float m_fFadeTime = 0.5f;

	private CSceneTutorial sceneTutorial;

	private bool m_bView = false;
	public bool GetView() { return m_bView; }

	private float m_fTime;

	private CUiTutoTitle.OPEN_STYLE m_eStyle;
	private Texture2D m_texBg;
	private Texture2D m_texBgBorder;
	private Texture2D m_texClear;

	private CTitleTexture m_cChapterNumber = new CTitleTexture();
	private CTitleTexture m_cChapterName = new CTitleTexture();



	public void SetSceneTutorial(CSceneTutorial _sceneTutorial) {
		this.sceneTutorial = _sceneTutorial;
	}

	void Start () {
		SetUi();
	}

	void SetUi() {
		string strFolder = "UiImage/" + "common/UiLobby/UiMyInfo/";
		
		m_texBg = CResourceManager.Instance.Load( strFolder + "myinfo_bg", 
		                                         "png" ) as Texture2D;
		
		m_texBgBorder = CResourceManager.Instance.Load( strFolder + "myinfo_border", 
		                                               "png" ) as Texture2D;

		// Language-specific folder; in SetUi only the finale's clear image comes from here.
		string strState = "UiImage/" + sceneTutorial.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiTutorial/"; 
		m_texClear = CResourceManager.Instance.Load(strState + "tutorial_textEffect_clear", 
		                                              "png") as Texture2D;
	}
	
	public void show_title(int chapter, OPEN_STYLE style) {
		if (chapter < 0)
			return;

		// chapter arrives zero-based; the displayed number is one higher.
		chapter++;

		m_bView = true;
		m_fTime = m_fViewTime;
		this.sceneTutorial.SetChapterSelect (false);

		this.m_eStyle = style;

		if (m_eStyle == OPEN_STYLE.OS_OPENING) {
			// Only the opening style rebuilds the strips; the finale style draws the clear image
			// and does not use them.
			m_cChapterNumber.Clear();
			m_cChapterName.Clear();

			string strResFolder = "UiImage/" + "common/UiTutorial/"; 
			string strTutorialFolder = "UiImage/" + sceneTutorial.m_scpGlobal.m_scpSetting.GetLanguageTypeStr() + "/UiTutorial/"; 
			this.m_cChapterNumber.AddTexture(strTutorialFolder + "tutorial_textEffect_chapter_01");
			// One image per decimal digit, named by its two-digit value: chapter 12 loads num_01
			// then num_02.
			foreach (char ch in chapter.ToString().ToCharArray()) {
				int chInt = ch - '0';
				this.m_cChapterNumber.AddTexture(strResFolder + "tutorial_textEffect_num_" + chInt.ToString("D2"));
			}
			this.m_cChapterNumber.AddTexture(strTutorialFolder + "tutorial_textEffect_chapter_02");

			// Chapters 18 to 20 reuse the title_18 image followed by a bracketed suffix built from
			// pieces; every other chapter has its own title image.
			switch( chapter ) {
			case 18:
				m_cChapterName.AddTexture(strTutorialFolder + "tutorial_textEffect_title_18");
				m_cChapterName.AddTexture(strResFolder + "tutorial_textEffect_bracket_left");
				m_cChapterName.AddTexture(strResFolder + "tutorial_textEffect_num_01");
				m_cChapterName.AddTexture(strTutorialFolder + "tutorial_textEffect_fan");
				m_cChapterName.AddTexture(strResFolder + "tutorial_textEffect_bracket_right");
				break;
				
			case 19:
				m_cChapterName.AddTexture(strTutorialFolder + "tutorial_textEffect_title_18");
				m_cChapterName.AddTexture(strResFolder + "tutorial_textEffect_bracket_left");
				m_cChapterName.AddTexture(strResFolder + "tutorial_textEffect_num_02");
				m_cChapterName.AddTexture(strTutorialFolder + "tutorial_textEffect_fan");
				m_cChapterName.AddTexture(strResFolder + "tutorial_textEffect_bracket_right");
				break;

			case 20:
				m_cChapterName.AddTexture(strTutorialFolder + "tutorial_textEffect_title_18");

				m_cChapterName.AddTexture(strResFolder + "tutorial_textEffect_bracket_left");
				m_cChapterName.AddTexture(strResFolder + "tutorial_textEffect_num_03");
				m_cChapterName.AddTexture(strTutorialFolder + "tutorial_textEffect_fan");
				m_cChapterName.AddTexture(strResFolder + "tutorial_textEffect_comma");
				m_cChapterName.AddTexture(strResFolder + "tutorial_textEffect_num_06");
				m_cChapterName.AddTexture(strTutorialFolder + "tutorial_textEffect_fan");
				m_cChapterName.AddTexture(strResFolder + "tutorial_textEffect_comma");
				m_cChapterName.AddTexture(strTutorialFolder + "tutorial_textEffect_limit");
				m_cChapterName.AddTexture(strResFolder + "tutorial_textEffect_bracket_right");
				break;

			default:
				this.m_cChapterName.AddTexture(strTutorialFolder + "tutorial_textEffect_title_" + chapter.ToString("D2"));
				break;
			}
		}
	}

	public void hide_title() {
		m_bView = false;
		m_cChapterNumber.Clear();
		m_cChapterName.Clear();
	}

	void OnGUI() {
		if (m_bView == false) {
			return;
		}
		
		// OnGUI runs for several events per frame; acting only on Repaint makes the countdown
		// advance once per frame.
		if( Event.current.type != EventType.Repaint ) {
			return;
		}
		
		CUtil.ReviseScale ();

		m_fTime -= Time.deltaTime;
		
		if (m_fTime < 0) {
			hide_title();
			return;
		}
		else if (m_fTime > m_fViewTime - m_fFadeTime) {
			// Fade-in over the first 0.5 s: at m_fTime 2.75, alpha is (3-2.75)/0.5 = 0.5.
			GUI.color = new Color(1, 1, 1, (m_fViewTime - m_fTime) / m_fFadeTime);
		} 
		else if (m_fTime < m_fFadeTime) {
			// Fade-out over the last 0.5 s: at m_fTime 0.25, alpha is 0.5.
			GUI.color = new Color(1, 1, 1, m_fTime / m_fFadeTime);
		}

		// The band's top edge is at y 191; the strips and clear image are placed at offsets below
		// it.
		int iStartY = 47 * 4 + 3;
		DrawBg (iStartY);

		if (this.m_eStyle == OPEN_STYLE.OS_OPENING) {
			this.m_cChapterNumber.DrawCenter (new Vector2 (CUtil.UiWidth() / 2, iStartY + 16));
			this.m_cChapterName.DrawCenter (new Vector2 (CUtil.UiWidth() / 2, iStartY + 22*4+1));
		} else if (this.m_eStyle == OPEN_STYLE.OS_FINALE) {
			// A fixed 340×99 image centred horizontally, 47 below the band top.
			GUI.DrawTexture (new Rect ((CUtil.UiWidth() - 340) / 2, iStartY + 47, 340, 99), m_texClear);
		}
	}

	public void DrawBg(int iStartY) {
		int iHeight = 190;
		// The left half is drawn normally. The right half uses a negative width anchored at the
		// right edge, which draws the same textures mirrored toward the centre.
		float iWidth = CUtil.UiWidth() / 2;

		GUI.DrawTexture(new Rect(0, 		iStartY, 			iWidth, 1), 			m_texBgBorder);
		GUI.DrawTexture(new Rect(0, 		iStartY + 1, 		iWidth, iHeight - 2), 	m_texBg);
		// The top border is at iStartY, the body covers the 188 rows from iStartY+1, and the
		// bottom border is at iStartY+190.
		GUI.DrawTexture(new Rect(0, 		iStartY + iHeight, 	iWidth, 1), 			m_texBgBorder);

		GUI.DrawTexture(new Rect(iWidth + iWidth, iStartY, 			-iWidth, 1), 			m_texBgBorder);
		GUI.DrawTexture(new Rect(iWidth + iWidth, iStartY + 1, 		-iWidth, iHeight - 2), 	m_texBg);
		GUI.DrawTexture(new Rect(iWidth + iWidth, iStartY + iHeight,-iWidth, 1), 			m_texBgBorder);
	}

}
