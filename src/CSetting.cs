/*
 * Keeps the player's language, tile back, table type and cleared tutorial chapter, persisting them
 * in PlayerPrefs under fixed string keys. Awake loads the stored values and then passes the
 * chapter to CSingleTitleManager.TutoCompleteCheck; the language and chapter setters write all
 * four saved values back at once.
 */
using UnityEngine;

public class CSetting : MonoBehaviour
{
	public int m_nAutoLogIn;
	public uint m_uintCompleteChapter;

	public sbyte[] m_tileSortOrder = {0,1,2,3,4}; //mj tile sort order 
	/// <summary>
	/// LoadSetting in Awake overwrites this initializer, falling back to the enum value 2 when no
	/// key is stored.
	/// </summary>
	public GlobalDefines.MJ_TILE_BACK_TYPE m_eTileBackType = GlobalDefines.MJ_TILE_BACK_TYPE.MJTBT_YELLOW; // tile back type now select
	public GlobalDefines.MJ_TABLE_TYPE m_eTableType; //now table background type;
	GlobalDefines.MJ_LANGUAGE_TYPE m_eLanguageType; //language type

	public GlobalDefines.MJ_LANGUAGE_TYPE GetLanguageType()
	{
		return m_eLanguageType;
	}

	public void SetLanguageType(GlobalDefines.MJ_LANGUAGE_TYPE type)
	{
		m_eLanguageType = type;

		SaveSetting();
	}

	//language type to string
	public string GetLanguageTypeStr()
	{
		return GetLanguageTypeStr(m_eLanguageType);
	}
	
	public static string GetLanguageTypeStr(GlobalDefines.MJ_LANGUAGE_TYPE type)
	{
		switch(type)
		{
			case GlobalDefines.MJ_LANGUAGE_TYPE.MJLT_DEFAULT:
			// Any value without its own case, as well as MJLT_DEFAULT, maps to "jap".
			default: return "jap";
			case GlobalDefines.MJ_LANGUAGE_TYPE.MJLT_ENGLISH: return "eng";
			case GlobalDefines.MJ_LANGUAGE_TYPE.MJLT_KOREA: return "kor";
		}
	}

	public void SetCompleteChapter(uint chapter) 
	{
		m_uintCompleteChapter = chapter;
		
		SaveSetting();
	}

	public uint GetCompleteChapter() { return m_uintCompleteChapter; }

	void Awake()
	{
		//load setting value from memory
		LoadSetting();
		// LoadSetting must run first so the check sees the stored chapter rather than zero.
		CSingleTitleManager.TutoCompleteCheck( m_uintCompleteChapter );
	}
	
	
	public void SaveSetting()
	{
		PlayerPrefs.SetInt("language", (int)m_eLanguageType);
		PlayerPrefs.SetInt("tile type", (int)m_eTileBackType);
		PlayerPrefs.SetInt("table type", (int)m_eTableType);
		PlayerPrefs.SetInt("tuto chapter clear", (int)m_uintCompleteChapter);
	}
	
	public void LoadSetting()
	{
		m_eLanguageType = (GlobalDefines.MJ_LANGUAGE_TYPE)PlayerPrefs.GetInt("language");
		m_eTileBackType = (GlobalDefines.MJ_TILE_BACK_TYPE)PlayerPrefs.GetInt("tile type", 2);
		m_eTableType = (GlobalDefines.MJ_TABLE_TYPE)PlayerPrefs.GetInt("table type");
		m_uintCompleteChapter = (uint)PlayerPrefs.GetInt("tuto chapter clear");		
	}

}
