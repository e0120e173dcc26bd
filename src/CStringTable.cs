/*
 * Loads localized text from a stringtable XML resource into a static dictionary and serves lookups
 * by key. Awake fetches the sibling CGlobal component and loads the table for the language string
 * its setting reports. readXml keeps only each string element's name attribute and the attribute
 * named after that language. Because the dictionary is static, every instance shares it and each
 * reload replaces its whole content.
 */
using UnityEngine;
using System.Xml;
using System;
using System.Collections.Generic;

public class CStringTable : MonoBehaviour
{
	// ------------------------------------------------------------
	// 멤버 변수들
	private CGlobal m_scpGlobal;
	/// <summary>
	/// Static, so GetString works without an instance, but every key misses until some instance's
	/// Awake has loaded the table.
	/// </summary>
	private static Dictionary<string,string> m_dicString = new Dictionary<string,string>();
	// ------------------------------------------------------------	

	// ------------------------------------------------------------
	// Unity 함수
	void Awake()
	{
		m_scpGlobal = (CGlobal)GetComponent(typeof(CGlobal));
		LoadStringTable();
	}

	public void LoadStringTable()
	{
		MiniXml xmlDoc = CResourceManager.Instance.GetXmlDocument("Xml/common/", "stringtable");

		readXml(xmlDoc, 
				   m_scpGlobal.m_scpSetting.GetLanguageTypeStr(), m_dicString);
	}


	/// <summary>
	/// dic is cleared first, so if an exception stops the loop partway, it keeps only the entries
	/// read before that, and the method returns false.
	/// </summary>
	public static bool readXml(MiniXml doc, string local, 
							          Dictionary<string, string> dic)
	{
		//초기화
		dic.Clear();

		try
		{
			for (int lp = 0; lp < doc.ChildNodes.Count; ++lp)
			{
				MiniXml.Node node = doc.ChildNodes[lp];
				string name = node.Name;
				if (String.Compare(name, "stringtable") == 0)
				{
					int childCount = node.ChildNodes.Count;
					for (int lp0 = 0; lp0 < childCount; ++lp0)
					{
						MiniXml.Node node0 = node.ChildNodes[lp0];
						string name0 = node0.Name;

						if (String.Compare(name0, "string") == 0)
						{
							string strName  = string.Empty;
							string strValue = string.Empty;

							// An element without the language attribute keeps the string.Empty
							// default as its value, and one without a name attribute is stored
							// under the string.Empty key.
							for (int lp2 = 0; lp2 < node0.Attributes.Count; ++lp2)
							{
								string tempStr = node0.Attributes[lp2].Value.ToString();
								if (String.Compare(node0.Attributes[lp2].Name, "name") == 0)
								{
									strName = tempStr;
								}
								else if (String.Compare(node0.Attributes[lp2].Name, local) == 0)
								{
									strValue = tempStr;
								}
							}

							// '\n'점점 2개인 텍스트가 있어서 변환
							strValue = strValue.Replace("\\n", "\n");

							// Indexer assignment lets a duplicate name overwrite the earlier entry
							// where Add would throw.
							dic[strName] = strValue;									
						}
					}
				}
			}
		}
		catch (Exception e)
		{
			CUtil.LogError("Fail Load string table Xml : " + e.ToString());
			return false;
		}

		CUtil.Log("stringTable load end");
		return true;
	}

	// ------------------------------------------------------------
	// Public 함수
	public static bool HasString(string key)
	{
		return m_dicString.ContainsKey(key);
	}

	/// <summary>
	/// A missing key is logged and returns string.Empty rather than throwing, so only HasString
	/// tells it apart from an empty translation.
	/// </summary>
	public static string GetString(string key)
	{
		if (m_dicString.ContainsKey(key))
		{
			return m_dicString[key];
		}
		
		CUtil.LogError("Can not find string : " + key);
		return string.Empty;
	}
}
