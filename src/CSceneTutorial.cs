/*
 * Tutorial scene controller that, in Start, finds five tutorial UI scripts on its own GameObject,
 * gives each a back-reference to this scene, then loads shared art: a packed tile sheet with its
 * XML layout, riichi stick textures and a chapter-select button. On each OnGUI pass it enables
 * that button only when SetChapterSelect has turned it on and neither the HUD notice nor the
 * chapter window is showing; a press opens the chapter window. The nested CImageData turns a text
 * code of comma-separated parts and slash-separated items into a flat id list with GAP and ROTATE
 * markers, works out layout sizes while parsing, and draws tile parts from a CPackTexture. setData
 * has to run before any draw or size query on a CImageData, because those read only what it
 * stored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CSceneTutorial : MonoBehaviour
{
	public enum WINDOW_ID {

		WI_NOTICE = 0,
		WI_CHAPTER,
		WI_TALK,
		WI_CENTER_WND,
		WI_QUIZ,
		WI_GOAL,
	}
	
	/**
	 * @brief scene reference global script
	 * 
	 */
	[HideInInspector] public CGlobal m_scpGlobal;
	
	/**
	 * @brief scene reference nemu script
	 * 
	 */
	[HideInInspector] public CTutorial m_scpGame;
	
	/**
	 * @brief reference hud script
	 * 
	 */
	[HideInInspector] public CSceneHud m_scpHud;
	
	/**
	 * @brief around jrm font
	 * 
	 */
	[HideInInspector] public GUISkin m_skinJRM;
	
	///TUTORIAL_UI
	CUiTutoChapter m_uiChapter;
	/// <summary>
	/// These UI references are filled by Start from components on the same GameObject, so the
	/// getters below return null until Start has run.
	/// </summary>
	CUiTutoTeacher m_uiTeacher;
	CUiTutoTitle   m_uiTitle;
	CUiTutoQuiz   m_uiQuiz;
	CUiTutoTalkBranch m_uiTalkBranch;
	
	//parse image //
	public enum IMAGE_TYPE{
		/// <summary>
		/// IT_NONE is what initData sets, and setData leaves it in place when the first token
		/// matches no known kind.
		/// </summary>
		IT_NONE = 0,
		IT_PAE,
		IT_RICHIBONG,
		IT_BUTTON,
		IT_SCORE,
	};
	/// <summary>
	/// Values index m_texRichBong, and CNT_RS sets that array's length.
	/// </summary>
	public enum RICHIBONG_SCORE{
		RS_100 = 0,
		RS_1000,
		RS_5000,
		RS_10000,
		CNT_RS,
	};
	
	/// <summary>
	/// Read on every OnGUI pass; SetChapterSelect writes it.
	/// </summary>
	public bool m_bChapterSelectEnable;
	
	//pae
	public CPackTexture m_packPae = new CPackTexture();
	//richibong
	public Texture2D[] m_texRichBong = new Texture2D[(int)RICHIBONG_SCORE.CNT_RS];
	/// <summary>
	/// Path, rect and both styles are set in SetUi, which Start calls.
	/// </summary>
	private CButton m_btnChapterSelect = new CButton();
	
	public CUiTutoChapter GetUiChapter()
	{
		return m_uiChapter;
	}
	public CUiTutoTeacher GetUiTeacher()
	{
		return m_uiTeacher;
	}
	public CUiTutoTitle GetUiTitle()
	{
		return m_uiTitle;
	}
	public CUiTutoQuiz GetUiQuiz()
	{
		return m_uiQuiz;
	}
	public CUiTutoTalkBranch GetUiTalkBranch()
	{
		return m_uiTalkBranch;
	}
	
	// Use this for initialization
	void Start ()
	{
		CUtil.Log ("&&& start SCENE TUTORIAL" + "");
		
		// m_scpGlobal has to be assigned by another script before Start, since it is dereferenced
		// here.
		m_skinJRM = m_scpGlobal.m_skin;
		
		// Each UI script is enabled and given this scene before SetUi loads resources.
		Transform tr = transform;
		m_uiTeacher = (CUiTutoTeacher)tr.gameObject.GetComponent(typeof(CUiTutoTeacher));
		if(null == m_uiTeacher) {
			CUtil.LogError("start SCENE TUTORIAL : Fail Load script : m_uiTeacher");
		}
		m_uiTeacher.enabled = true;
		m_uiTeacher.SetSceneTutorial(this);

		m_uiChapter = (CUiTutoChapter)tr.gameObject.GetComponent(typeof(CUiTutoChapter));
		if(null == m_uiChapter) {
			CUtil.LogError("start SCENE TUTORIAL : Fail Load script : m_uiChapter");
		}
		m_uiChapter.enabled = true;
		m_uiChapter.SetSceneTutorial(this);
		
		m_uiTitle = (CUiTutoTitle)tr.gameObject.GetComponent(typeof(CUiTutoTitle));
		if(null == m_uiTitle) {
			CUtil.LogError("start SCENE TUTORIAL : Fail Load script : m_uiTitle");
		}
		m_uiTitle.enabled = true;
		m_uiTitle.SetSceneTutorial(this);
		
		m_uiQuiz = (CUiTutoQuiz)tr.gameObject.GetComponent(typeof(CUiTutoQuiz));
		if(null == m_uiQuiz) {
			CUtil.LogError("start SCENE TUTORIAL : Fail Load script : m_uiQuiz");
		}
		m_uiQuiz.enabled = true;
		m_uiQuiz.SetSceneTutorial(this);
		
		m_uiTalkBranch = (CUiTutoTalkBranch)tr.gameObject.GetComponent(typeof(CUiTutoTalkBranch));
		if(null == m_uiTalkBranch) {
			CUtil.LogError("start SCENE TUTORIAL : Fail Load script : m_uiTalkBranch");
		}
		m_uiTalkBranch.enabled = true;
		m_uiTalkBranch.SetSceneTutorial(this);
		
		SetUi();
	}
	
	void SetUi()
	{
		// The pack pairs the tile sheet texture with the sub-image layout read from a separate XML
		// text asset.
		m_packPae.mTexture = CResourceManager.Instance.Load("UiImage/common/UiGame/UiResult/result_tile", "png") as Texture2D;
		TextAsset textAsset = CResourceManager.Instance.Load("UiImage/common/UiGame/UiResult/result_tileXml", "xml") as TextAsset;
		m_packPae.readXml(textAsset.text);
		
		string path = "UiImage/common/UiTutorial/Quiz/";
		// Each slot is indexed by RICHIBONG_SCORE, so the array order follows the enum.
		m_texRichBong[(int)RICHIBONG_SCORE.RS_100] 		= CResourceManager.Instance.Load(path+"quiz_richibon_100", "png") as Texture2D;
		m_texRichBong[(int)RICHIBONG_SCORE.RS_1000] 	= CResourceManager.Instance.Load(path+"quiz_richibon_1000", "png") as Texture2D;
		m_texRichBong[(int)RICHIBONG_SCORE.RS_5000] 	= CResourceManager.Instance.Load(path+"quiz_richibon_5000", "png") as Texture2D;
		m_texRichBong[(int)RICHIBONG_SCORE.RS_10000] 	= CResourceManager.Instance.Load(path+"quiz_richibon_10000", "png") as Texture2D;

		path = "UiImage/common/UiTutorial/";
		m_btnChapterSelect.setFilePath(path);
		// x is UiWidth minus 172; for a 1280 wide UI the 79x75 button starts at 1108 and ends at
		// 1187, 4 px below the top.
		m_btnChapterSelect.setRect(new Rect(CUtil.UiWidth() - (15f + 79f) - 78f, 4, 79f, 75f));
		m_btnChapterSelect.setStyle("tutorial_button_chapterSelect_normal", CButton.eStyle.BS_NORMAL);
		m_btnChapterSelect.setStyle("tutorial_button_chapterSelect_over", CButton.eStyle.BS_TOUCH);
	}
	
	public void OnGUI()
	{
		// Scale is revised before any drawing in this pass.
		CUtil.ReviseScale();
		
		// The enable state is recomputed every pass: the flag being off, a visible HUD notice or
		// an open chapter window each disable the button.
		if(!m_bChapterSelectEnable) {
			m_btnChapterSelect.setEnable(false);
		}
		else if(m_scpGame.GetSceneHud().viewNotice() || m_uiChapter.GetView()){
			m_btnChapterSelect.setEnable(false);
		}
		else {
			m_btnChapterSelect.setEnable(true);
		}
		
		// On a press the chapter window opens in the style that offers a cancel button.
		if(m_btnChapterSelect.OnGui()){
			m_uiChapter.show_chapter_window(CUiTutoChapter.OPEN_STYLE.OS_BUTTON_CANCEL);
		}
	}
	
	/**
	 * @brief set chapter select button enable
	 */
	public void SetChapterSelect(bool bEnable)
	{
		m_bChapterSelectEnable = bEnable;
	}
	
	/// <summary>
	/// One parsed image code with its id list and the sizes needed to lay it out; reuse a single
	/// instance and call setData with a new string.
	/// </summary>
	public class CImageData
	{
		/// <summary>
		/// Negative marker values stored among the ids in m_data; the draw loops and RemoveSpace
		/// recognise them by value.
		/// </summary>
		const int GAP = -1;
		const int ROTATE = -2;
		
		IMAGE_TYPE m_eType;
		
		int m_dataCount;
		int m_partCount;
		int m_dataWidth;
		int m_dataHeight;
		
		/// <summary>
		/// Last string passed to setData, kept so a repeat call does no work.
		/// </summary>
		string m_strBefore = string.Empty;
		
		List<int> m_data = new List<int>();
		List<Texture2D> m_images = new List<Texture2D>();
		
		private string m_strLocalPath = "common";
		
		/// <summary>
		/// Widths are stored for every part; heights are stored only for tile parts.
		/// </summary>
		List<int> m_dataWidths = new List<int>();
		List<int> m_dataHeights = new List<int>();
		
		public void setLocalPath(string path)
		{
			m_strLocalPath = path;
		}
		
		public List<Texture2D> getImageList() { return m_images; }
		
		public IMAGE_TYPE getImageType() { return m_eType; }
		public int getDataCount() { return m_dataCount; }
		public int getPartCount() { return m_partCount; }
		
		/// <summary>
		/// Clears parsed data and sizes but keeps m_strBefore and the local path.
		/// </summary>
		public void initData()
		{
			m_eType = IMAGE_TYPE.IT_NONE;
			m_data.Clear();
			m_dataCount = 0;
			m_partCount = 0;
			for(int i=0; i<m_images.Count; i++) {
				m_images[i] = null;
			}
			m_images.Clear();
			m_dataWidth = 0;
			m_dataHeight = 0;
			m_dataWidths.Clear();
			m_dataHeights.Clear();
		}
		
		/// <summary>
		/// Clearing the cached string makes the next setData reparse even an identical string.
		/// </summary>
		public void initBeforeStr()
		{
			m_strBefore = string.Empty;
		}

		public void setData(string str, bool real)
		{
			// The raw string is compared before lower-casing, so a repeat returns here with the
			// previous data untouched.
			if(0 == string.Compare(m_strBefore, str)) {
				CUtil.Log("CImageData:: setData => str : "+str+" = before : "+m_strBefore);
				return;
			}
			
			initData();
			m_strBefore = (String)str.Clone();
			CUtil.Log("CImageData:: setData => str : "+str+", new Image set ");
			
			// Lower-cases and removes the space after commas, so "M1, M2" becomes "m1,m2".
			str = str.ToLower();
			str = str.Replace(", ", ",");
			string[] strSplit = {","};
			strSplit = str.Split(strSplit, StringSplitOptions.None);

			string[] partSplit = {"/"};
			string[] strPartSplit = strSplit[0].Split(partSplit, StringSplitOptions.None);
			string firstPart = strPartSplit[0];
		
			bool bRot = false;
		
			// The kind is chosen from the first item of the first part only, and every part is
			// then parsed as that kind; "btn" is tested before the tile parser.
			if(firstPart[0] == 'j') {
				m_eType = IMAGE_TYPE.IT_RICHIBONG;
				m_dataHeight = 14;
			} else if(firstPart.Contains("btn")) {
				m_eType = IMAGE_TYPE.IT_BUTTON;
				m_dataHeight = (real) ? 64 : 32;
			} else if(GlobalDefines.MJ_TILE_TYPE.MJ_NONE != StrToPae(firstPart, ref bRot)) {
				m_eType = IMAGE_TYPE.IT_PAE;
				m_dataHeight = (real) ? 64 : 30;
			} else if(firstPart.Contains("itutorial_chapter")) {
				//score image
				m_eType = IMAGE_TYPE.IT_SCORE;
			} else {
				// Data stays cleared with IT_NONE, but m_strBefore already holds this string, so
				// repeating it is skipped.
				CUtil.LogWarning(" CImageData :: setData() => UnDefined Text : " + str);
				return;
			}
			
			// Layout: parts are split on "," and tiles within a part on "/". After each part a GAP
			// marker is appended to m_data, so "m1/m2,t3" stores m1 m2 GAP t3 GAP, and getPartData
			// relies on every part ending in GAP.
			m_partCount = strSplit.Length;
			for(int part=0; part<strSplit.Length; part++)
			{
				strPartSplit = strSplit[part].Split(partSplit, StringSplitOptions.None);
				
				// Width before this part; the difference stored at the end of the loop is this
				// part's width, e.g. non-real "m1/m2,m3" stores 44 then 22.
				int dataSize = m_dataWidth;
				switch(m_eType)
				{
				case IMAGE_TYPE.IT_RICHIBONG:
					foreach(string s in strPartSplit)
					{
						m_data.Add((int)StrToRichiBong(s));
						++m_dataCount;
						// Each stick adds 50 px of width; the height stays at the fixed 14.
						m_dataWidth += 50;
					}
					break;
				case IMAGE_TYPE.IT_BUTTON:
					foreach(string s in strPartSplit)
					{
						CUiButton.DECLARE_BUTTONS buttonId = StrToButton(s);
						m_data.Add((int)buttonId);
						++m_dataCount;
						
						// Full-size riichi, nine-tile and agari buttons are 116 wide and raise the
						// height to 84, other buttons are 86 wide, and small icons are 43 each.
						if(real)
						{
							switch(buttonId)
							{
							case CUiButton.DECLARE_BUTTONS.DB_RIICHI:
							case CUiButton.DECLARE_BUTTONS.DB_9TILE9TYPE:
							case CUiButton.DECLARE_BUTTONS.DB_AGARI:
								m_dataWidth += 116;
								m_dataHeight = 84;
								break;
							default:
								m_dataWidth += 86;
								break;
							}
						}
						else
						{
							m_dataWidth += 43;
						}
					}
					break;
				case IMAGE_TYPE.IT_PAE:
					// A rotated tile adds 64 or 30 of width, and a second rotated tile right after
					// it adds no width but raises the height to 94 or 44. For example, non-real
					// "m1/_m2/_m3" gives width 22+30 = 52 and height 44.
					bool bPreRot = false;
					int iPartH = (real) ? 64 : 30;
					foreach(string s in strPartSplit)
					{
						GlobalDefines.MJ_TILE_TYPE eType = StrToPae(s, ref bRot);
						if(eType == GlobalDefines.MJ_TILE_TYPE.MJ_NONE) {
							// Items that do not parse as tiles are skipped without a marker.
							continue;
						}
						
						if(bRot) {
							m_data.Add(ROTATE);
						}
						
						// Full size uses hand-tile ids from CUiResult; the small form uses dora
						// ids.
						int iPaeVal = (int)(real ? CUiResult.getUiPaeHand(eType) : CUiResult.getUiPaeDora(eType));
						m_data.Add(iPaeVal);
						++m_dataCount;
						if(bRot) {
							if(bPreRot) {
								m_dataHeight = (real) ? 94 : 44;
								iPartH = m_dataHeight;
							} else {
								m_dataWidth += (real) ? 64 : 30;
							}
						} else {
							m_dataWidth += (real) ? 47 : 22;
						}
						
						bPreRot = bRot;
					}
					m_dataHeights.Add(iPartH);
					break;
				case IMAGE_TYPE.IT_SCORE:
					// For score images the stored value is the part index, and the part's own text
					// is the texture name under the local path.
					m_data.Add(part);
					++m_dataCount;
					
					string path = "UiImage/"+m_strLocalPath +"/UiTutorial/";
					string name = "itutorial_ScoreChart_dealer_01";
					name = strSplit[part];
					Texture2D texScore = CResourceManager.Instance.Load(path+name, "png") as Texture2D;
					// A texture that fails to load still counts as data but adds no width or
					// image.
					if(texScore != null)
					{
						m_images.Add(texScore);
						m_dataWidth += texScore.width;
						if(texScore.height > m_dataHeight) {
							m_dataHeight = texScore.height;
						}
					}
					break;
				}
				
				m_data.Add(GAP);
				m_dataWidths.Add(m_dataWidth - dataSize);
			}
		}
		
		/// <summary>
		/// Skips index GAP markers to reach the part. For m1 m2 GAP t3 GAP and index 1, the first
		/// GAP is at 2, so collection starts at 3 and returns t3.
		/// </summary>
		public List<int> getPartData(int index)
		{
			List<int> data = new List<int>();
			if(index >= m_partCount)
			{
				CUtil.LogWarning(" CImageData :: getPartData => Index Over!! index : "+index+", Limit(Part Count) : "+m_partCount);
				return data;
			}
			
			int start = 0;
			while(index > 0)
			{
				start = m_data.IndexOf(GAP, start)+1;
				--index;
			}
			
			while(m_data[start] != GAP)
				data.Add(m_data[start++]);
			
			return data;
		}
		
		/// <summary>
		/// Draws one tile part and returns the width drawn, or -1 when the data is not tiles.
		/// </summary>
		public int DrawPae(CPackTexture pack, int part, Vector2 pos, bool height)
		{
			if(m_eType != IMAGE_TYPE.IT_PAE)
				return -1;
			
			List<int> dataPart = getPartData(part);
			
			Vector2 drawPos = new Vector2(pos.x, pos.y);
			int startX = (int)drawPos.x;
			
			// Moves y down by the stored height minus the first tile's height, so tiles shorter
			// than m_dataHeight are bottom-aligned.
			if(height)
			{
				foreach(int id in dataPart) {
					if(id != GAP && id != ROTATE) {
						drawPos.y += m_dataHeight - pack.GetHeight(id);
						break;
					}
				}
			}
			
			for(int i=0; i<dataPart.Count; ++i)
			{
				int id = dataPart[i];

				// The GUI matrix is saved, rotated -90 degrees about the scale-revised pen
				// position, and restored after the draw, so only this tile turns. The pen advances
				// by the tile's height, which is its width once turned. When another ROTATE
				// follows, the pen first steps back by that height, so the net advance is zero and
				// the next rotated tile is drawn at the same x, matching the stacked height
				// setData computed.
				if(id == ROTATE)
				{
					id = dataPart[++i];
					
					Matrix4x4 storeMatrix = GUI.matrix;
					GUIUtility.RotateAroundPivot(-90, CUtil.RevisePos(drawPos));
					Vector2 pivotDrawPos = drawPos;
					pivotDrawPos.x -= pack.GetHeight(id);
					if((i+1) < dataPart.Count && dataPart[i+1] == ROTATE)
					{
						pivotDrawPos.x += pack.GetWidth(id);
						drawPos.x -= pack.GetHeight(id);
					}
					pack.Draw(id, pivotDrawPos, false);
					drawPos.x += pack.GetHeight(id);
					GUI.matrix = storeMatrix;
				}
				else
				{
					pack.Draw(id, drawPos, false);
					drawPos.x += pack.GetWidth(id);
				}
			}
			
			return (int)drawPos.x - startX;
		}
		
		/// <summary>
		/// Same drawing as DrawPae but over every part, with each GAP adding 5 px, including the
		/// one after the last part.
		/// </summary>
		public int DrawPaes(CPackTexture pack, Vector2 pos, bool height)
		{
			if(m_eType != IMAGE_TYPE.IT_PAE)
				return -1;
			
			Vector2 drawPos = new Vector2(pos.x, pos.y);
			int startX = (int)drawPos.x;
			
			if(height)
			{
				foreach(int id in m_data) {
					if(id != GAP && id != ROTATE) {
						drawPos.y += m_dataHeight - pack.GetHeight(id);
						break;
					}
				}
			}
			
			for(int i=0; i<m_data.Count; ++i)
			{
				int id = m_data[i];

				if(id == ROTATE)
				{
					id = m_data[++i];
					
					Matrix4x4 storeMatrix = GUI.matrix;
					GUIUtility.RotateAroundPivot(-90, CUtil.RevisePos(drawPos));
					Vector2 pivotDrawPos = drawPos;
					pivotDrawPos.x -= pack.GetHeight(id);
					if((i+1) < m_data.Count && m_data[i+1] == ROTATE)
					{
						pivotDrawPos.x += pack.GetWidth(id);
						drawPos.x -= pack.GetHeight(id);
					}
					pack.Draw(id, pivotDrawPos, false);
					drawPos.x += pack.GetHeight(id);
					GUI.matrix = storeMatrix;
				}
				else if(id == GAP)
				{
					drawPos.x += 5;
				}
				else
				{
					pack.Draw(id, drawPos, false);
					drawPos.x += pack.GetWidth(id);
				}
			}
			
			return (int)drawPos.x - startX;
		}
		
		/// <summary>
		/// Adds one gap between each pair of parts, e.g. width 52, two parts, gap 5 gives 57.
		/// </summary>
		public int getDrawWidth(int gapWidth)
		{
			return m_dataWidth + (m_partCount-1)*gapWidth;
		}
		
		public int getDrawPartWidth(int part)
		{
			if(part >= m_dataWidths.Count)
			{
				CUtil.LogWarning(" CImageData :: getDrawPartWidth => Index Over!! index : "+part+", Limit(Part Count) : "+m_dataWidths.Count);
				return 0;
			}
			
			return m_dataWidths[part];
		}
		
		public int getDrawHeight()
		{
			return m_dataHeight;
		}
		
		/// <summary>
		/// Only tile data fills heights, so other kinds log a warning and return 0 here.
		/// </summary>
		public int getDrawPartHeight(int part)
		{
			if(part >= m_dataHeights.Count)
			{
				CUtil.LogWarning(" CImageData :: getDrawPartHeight => Index Over!! index : "+part+", Limit(Part Count) : "+m_dataHeights.Count);
				return 0;
			}
			
			return m_dataHeights[part];
		}
		
		/// <summary>
		/// Copy of the ids with GAP and ROTATE removed: tile ids, button ids, stick indices or
		/// score part indices, depending on kind.
		/// </summary>
		public List<int> getPureData()
		{
			List<int> data = new List<int>(m_data.ToArray());
			data.RemoveAll(RemoveSpace);
			
			return data;
		}
		
		static bool RemoveSpace(int item)
		{
			if(item == GAP) return true;
			if(item == ROTATE) return true;
			
			return false;
		}
		
		//------------------------------------------------------------------------------------------//
		private RICHIBONG_SCORE StrToRichiBong(string str)
		{
			// An unknown string logs a warning and falls back to RS_100.
			if(0 == string.Compare(str, "j100")) {
				return RICHIBONG_SCORE.RS_100;
			} else if(0 == string.Compare(str, "j1000")) {
				return RICHIBONG_SCORE.RS_1000;
			} else if(0 == string.Compare(str, "j5000")) {
				return RICHIBONG_SCORE.RS_5000;
			} else if(0 == string.Compare(str, "j10000")) {
				return RICHIBONG_SCORE.RS_10000;
			}
			
			CUtil.LogWarning(" CImageData :: StrToRichiBong => Wrong String : "+str);
			return RICHIBONG_SCORE.RS_100;
	
		}
		
		/// <summary>
		/// An unknown string logs a warning and falls back to DB_CHI; "btn_pass" maps to DB_CANCEL.
		/// </summary>
		private CUiButton.DECLARE_BUTTONS StrToButton(string str)
		{
			if(0 == string.Compare(str, "btn_chi")) {
				return CUiButton.DECLARE_BUTTONS.DB_CHI;
			} else if(0 == string.Compare(str, "btn_pon")) {
				return CUiButton.DECLARE_BUTTONS.DB_PON;
			} else if(0 == string.Compare(str, "btn_kan")) {
				return CUiButton.DECLARE_BUTTONS.DB_KAN;
			} else if(0 == string.Compare(str, "btn_riichi")) {
				return CUiButton.DECLARE_BUTTONS.DB_RIICHI;
			} else if(0 == string.Compare(str, "btn_9tile")) {
				return CUiButton.DECLARE_BUTTONS.DB_9TILE9TYPE;
			} else if(0 == string.Compare(str, "btn_agari")) {
				return CUiButton.DECLARE_BUTTONS.DB_AGARI;
			} else if(0 == string.Compare(str, "btn_pass")) {
				return CUiButton.DECLARE_BUTTONS.DB_CANCEL;
			}
			
			CUtil.LogWarning(" CImageData :: StrToButton => Wrong String : "+str);
			return CUiButton.DECLARE_BUTTONS.DB_CHI;
		}
		
		private GlobalDefines.MJ_TILE_TYPE StrToPae(string str, ref bool rotate)
		{
			// A "_" anywhere in a tile code marks it as rotated and is stripped before parsing,
			// e.g. "_m5" becomes a rotated m5.
			rotate = false;
			
			string check = (String)str.Clone();
			if(check.Contains("_")) {
				check = check.Replace("_", string.Empty);
				rotate = true;
			}
			
			// setData treats a MJ_NONE result as "not a tile".
			GlobalDefines.MJ_TILE_TYPE type = GlobalDefines.MJWcsToTiletype(check);
			
			return type;
		}
	}
}
