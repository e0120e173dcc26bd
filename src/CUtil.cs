using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Common helpers of the scripts: logging, the GUI scaling of the 960x640 layout, scene-object
/// helpers, device and server codes, wide-string packet buffers and small mahjong helpers.
/// </summary>
public class CUtil
{
	public enum eLogType
	{
		eLT_NORMAL,
		eLT_WARNING,
		eLT_ERROR,
	}

	#region Log

	public static void Log(object msg, eLogType type = eLogType.eLT_NORMAL, bool flag = false)
	{
		switch (type)
		{
			case eLogType.eLT_WARNING:	Debug.LogWarning(msg);	break;
			case eLogType.eLT_ERROR:	Debug.LogError(msg);	break;
			default:					Debug.Log(msg);			break;
		}
	}

	public static void LogError(object msg)
	{
		Debug.LogError(msg);
	}

	public static void LogWarning(object msg)
	{
		Debug.LogWarning(msg);
	}

	// Verbose trace of the yaku analysis and the AI: only built with LOG_DETAIL defined.
	[System.Diagnostics.Conditional("LOG_DETAIL")]
	public static void LogDetail(object msg)
	{
		Debug.Log(msg);
	}

	/// <summary>
	/// Read back, sent and deleted by CSocketMessage.SendNetworkException on the next connection.
	/// </summary>
	public static void SaveDisconnectInfo(int code, string message)
	{
		PlayerPrefs.SetString("disconnectInfo", code + "_" + message);
	}

	#endregion

	#region GUI scale

	private const float UI_BASE_WIDTH = 960f;
	private const float UI_BASE_HEIGHT = 640f;

	public static float fontScale = 1.2857143f;

	// screen pixels per layout unit; the layout keeps 960x640 visible and grows on the longer side
	private static float m_scale = 1f;
	private static Matrix4x4 m_preMat = Matrix4x4.identity;

	public static void AwakeFixScale()
	{
		m_scale = Mathf.Min(Screen.width / UI_BASE_WIDTH, Screen.height / UI_BASE_HEIGHT);
	}

	public static void ReviseScale()
	{
		GUI.matrix = Matrix4x4.identity;
		GUIUtility.ScaleAroundPivot(new Vector2(m_scale, m_scale), Vector2.zero);
	}

	public static float UiWidth()
	{
		return Screen.width / m_scale;
	}

	public static float UiHeigth()
	{
		return Screen.height / m_scale;
	}

	public static float UiWideGab()
	{
		return UiWidth() - UI_BASE_WIDTH;
	}

	public static float UiWideGabTouch()
	{
		return UiWideGab() * m_scale;
	}

	public static Vector2 GetRetinaPos(Vector2 screenPos)
	{
		return new Vector2(screenPos.x / m_scale, screenPos.y / m_scale);
	}

	public static float RevisePos(float pos)
	{
		return pos * m_scale;
	}

	public static Vector2 RevisePos(Vector2 pos)
	{
		return new Vector2(pos.x * m_scale, pos.y * m_scale);
	}

	public static Rect ReviseRect(Rect rc)
	{
		return ReviseRect(rc.x, rc.y, rc.width, rc.height);
	}

	public static Rect ReviseRect(float x, float y, float w, float h)
	{
		return new Rect(x * m_scale, y * m_scale, w * m_scale, h * m_scale);
	}

	/// <summary>
	/// Must be paired with EndFontScale; the saved matrix is a single field, so the blocks do not
	/// nest (the pattern of CUiTutoQuiz.QuizBeginFontScale).
	/// </summary>
	public static void BeginFontScale()
	{
		m_preMat = GUI.matrix;
		GUIUtility.ScaleAroundPivot(new Vector2(fontScale, fontScale), Vector2.zero);
	}

	public static void EndFontScale()
	{
		GUI.matrix = m_preMat;
	}

	// The ID and welcome labels use FontScaleRect inside, so they scale by fontScale as well.
	public static void BeginIdScale()
	{
		BeginFontScale();
	}

	public static void EndIdScale()
	{
		EndFontScale();
	}

	public static Rect FontScaleRect(Rect rc)
	{
		return FontScaleRect(rc.x, rc.y, rc.width, rc.height);
	}

	public static Rect FontScaleRect(float x, float y, float w, float h)
	{
		return new Rect(x / fontScale, y / fontScale, w / fontScale, h / fontScale);
	}

	public static void DrawTextBox(Rect rc, string text, TextAnchor anchor, GUIStyle style = null)
	{
		GUIStyle sty = new GUIStyle(style ?? GUI.skin.label);
		sty.alignment = anchor;
		sty.wordWrap = true;
		BeginFontScale();
		GUI.Label(FontScaleRect(rc), text, sty);
		EndFontScale();
	}

	public static Color GetColor(int r, int g, int b)
	{
		return new Color(r / 255f, g / 255f, b / 255f);
	}

	#endregion

	#region Scene objects

	public static GameObject FindChild(GameObject root, string name)
	{
		foreach (Transform child in root.transform)
		{
			if (child.name == name)
				return child.gameObject;
			GameObject found = FindChild(child.gameObject, name);
			if (found != null)
				return found;
		}
		return null;
	}

	public static void setParentKeepLocalPos(GameObject child, GameObject parent)
	{
		Vector3 pos = child.transform.localPosition;
		Quaternion rot = child.transform.localRotation;
		Vector3 scale = child.transform.localScale;
		child.transform.parent = parent.transform;
		child.transform.localPosition = pos;
		child.transform.localRotation = rot;
		child.transform.localScale = scale;
	}

	public static void SetVisibleAll(GameObject root, bool visible)
	{
		foreach (Renderer r in root.GetComponentsInChildren<Renderer>())
			r.enabled = visible;
	}

	public static void unloadLateLoadObject()
	{
		Resources.UnloadUnusedAssets();
	}

	#endregion

	#region Platform, paths and network

	public static string GetDocumentPath()
	{
		return Application.persistentDataPath + "/";
	}

	public static string GetBundlePath()
	{
		return GetDocumentPath() + "bundle/";
	}

	/// <summary>
	/// The image is a binary resource (TextAsset) holding the JPEG bytes.
	/// </summary>
	public static void SaveImageFile(string imageName, string filePath)
	{
		TextAsset asset = Resources.Load(imageName) as TextAsset;
		if (asset == null)
		{
			LogError("SaveImageFile: no resource " + imageName);
			return;
		}
		File.WriteAllBytes(filePath, asset.bytes);
	}

	public static void GoStoreAppPage()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			Application.OpenURL("http://itunes.apple.com/app/idYOUR_APP_ID?mt=8&uo=4");
		else if (Application.platform == RuntimePlatform.Android)
			Application.OpenURL("http://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID");
	}

	public static bool IsMobileWeb()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer;
	}

	// Device and market codes sent to the server: 1 iOS / App Store, 2 Android / Google Play, 0 other.
	public static int GetAppType()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			return 1;
		if (Application.platform == RuntimePlatform.Android)
			return 2;
		return 0;
	}

	public static ushort GetServerMatketType()
	{
		return (ushort)GetAppType();
	}

	public static string GetServerDeviceType()
	{
		return PlugInManager.GetDeviceType();
	}

	public static ushort ConvertLanguageToServerType(GlobalDefines.MJ_LANGUAGE_TYPE lang)
	{
		return (ushort)lang;
	}

	// The address as it lies in memory in network order, read as a little-endian uint.
	public static uint IPAddressToLong(string addr)
	{
		return BitConverter.ToUInt32(IPAddress.Parse(addr).GetAddressBytes(), 0);
	}

	public static string LongToIPAddress(uint addr)
	{
		return new IPAddress(addr).ToString();
	}

	/// <summary>
	/// Copies a string into a packet's fixed UTF-16 buffer, cut to the buffer and always
	/// zero-terminated.
	/// </summary>
	public static void SafeBlockCopy_WSTR(string src, ushort[] dst)
	{
		Array.Clear(dst, 0, dst.Length);
		if (src == null)
			return;
		int len = Math.Min(src.Length, dst.Length - 1);
		for (int i = 0; i < len; i++)
			dst[i] = src[i];
	}

	public static string makeStrNick(ushort[] buffer)
	{
		StringBuilder sb = new StringBuilder();
		foreach (ushort c in buffer)
		{
			if (c == 0)
				break;
			sb.Append((char)c);
		}
		return sb.ToString();
	}

	public static bool VerifyEmail(string email)
	{
		return Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
	}

	/// <summary>
	/// Groups the integer digits by three: "1234567.5" gives "1,234,567.5" (DEFAULT) or
	/// "1.234.567,5" (EURO).
	/// </summary>
	public static string CommaNumber(string digits, CItem.CURRENCY_COMMA style)
	{
		char group = (style == CItem.CURRENCY_COMMA.EURO) ? '.' : ',';
		int start = (digits.StartsWith("-")) ? 1 : 0;
		int end = start;
		while (end < digits.Length && char.IsDigit(digits[end]))
			end++;

		StringBuilder sb = new StringBuilder(digits.Substring(0, start));
		for (int i = start; i < end; i++)
		{
			if (i > start && (end - i) % 3 == 0)
				sb.Append(group);
			sb.Append(digits[i]);
		}
		string rest = digits.Substring(end);
		if (style == CItem.CURRENCY_COMMA.EURO)
			rest = rest.Replace('.', ',');
		return sb.Append(rest).ToString();
	}

	#endregion

	#region Mahjong

	public static void ShuffleTile(GlobalDefines.MJ_TILE_TYPE[] tiles)
	{
		RandFuncs.Shuffle(tiles);
	}

	/// <summary>
	/// The largest of the three points gives the style; it is "upmost" when it is at least twice
	/// each of the other two, and the style is balanced when no point leads.
	/// </summary>
	public static GlobalDefines.MJ_PLAYSTYLE_TYPE calc_playstyle(GlobalDefines.mj_playstyle_info_s info)
	{
		int off = info.offensive;
		int def = info.defensive;
		int tac = info.tactical;

		if (off == 0 && def == 0 && tac == 0)
			return GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_NONE;

		if (off > def && off > tac)
			return (off >= def * 2 && off >= tac * 2) ? GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_UPMOST_OFFENSIVE : GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_OFFENSIVE;
		if (def > off && def > tac)
			return (def >= off * 2 && def >= tac * 2) ? GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_UPMOST_DEFENSIVE : GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_DEFENSIVE;
		if (tac > off && tac > def)
			return (tac >= off * 2 && tac >= def * 2) ? GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_UPMOST_TATICAL : GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_TATICAL;
		return GlobalDefines.MJ_PLAYSTYLE_TYPE.MJPS_TYPE_BALANCE;
	}

	// RON1/2/3 by the number of winners; the _STRONG variant from a mangan up.
	public static CEffectManager.TYPE GetRonType(int ronPlayerCount, CYaku.MJ_YAKU_GAME_RESULT_TYPE result)
	{
		int strong = (result >= CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_MANKAN) ? 1 : 0;
		return (CEffectManager.TYPE)((int)CEffectManager.TYPE.RON1 + (ronPlayerCount - 1) * 2 + strong);
	}

	public static string TilesString(List<GlobalDefines.MJ_TILE_TYPE> tiles)
	{
		StringBuilder sb = new StringBuilder();
		foreach (GlobalDefines.MJ_TILE_TYPE t in tiles)
			sb.Append((int)t).Append(' ');
		return sb.ToString();
	}

	public static void AddToList<T>(List<T> src, List<T> dst)
	{
		dst.AddRange(src);
	}

	/// <summary>
	/// The array holds Length-1 sorted tiles and a free last slot; the tile is inserted in order.
	/// </summary>
	public static void AddToSortedArray(GlobalDefines.MJ_TILE_TYPE[] sortedWithFreeLastSlot, GlobalDefines.MJ_TILE_TYPE tile)
	{
		int i = sortedWithFreeLastSlot.Length - 1;
		while (i > 0 && sortedWithFreeLastSlot[i - 1] > tile)
		{
			sortedWithFreeLastSlot[i] = sortedWithFreeLastSlot[i - 1];
			i--;
		}
		sortedWithFreeLastSlot[i] = tile;
	}

	public static void RemoveAll(IList list, object value)
	{
		for (int i = list.Count - 1; i >= 0; i--)
		{
			if (object.Equals(list[i], value))
				list.RemoveAt(i);
		}
	}

	public static bool IsEqual(List<GlobalDefines.MJ_TILE_TYPE> a, GlobalDefines.MJ_TILE_TYPE[] b)
	{
		if (b.Length < a.Count)
			return false;
		for (int i = 0; i < a.Count; i++)
		{
			if (a[i] != b[i])
				return false;
		}
		return true;
	}

	public static void InsertionSort(ArrayList list, IComparer cmp)
	{
		InsertionSort(list, 0, list.Count, cmp);
	}

	// Stable: equal entries keep their order.
	public static void InsertionSort(ArrayList list, int index, int count, IComparer cmp)
	{
		for (int i = index + 1; i < index + count; i++)
		{
			object item = list[i];
			int j = i - 1;
			while (j >= index && cmp.Compare(list[j], item) > 0)
			{
				list[j + 1] = list[j];
				j--;
			}
			list[j + 1] = item;
		}
	}

	#endregion

	#region Nested types

	public class flags_c
	{
		public uint m_flags = 0;

		public bool Get(uint mask)
		{
			return (m_flags & mask) != 0;
		}

		public void Set(uint mask, bool on)
		{
			if (on)
				m_flags |= mask;
			else
				m_flags &= ~mask;
		}
	}

	public class pair
	{
		public int first;
		public int second;

		public pair(int first, int second)
		{
			this.first = first;
			this.second = second;
		}

		// Orders pairs by first.
		public class compare : IComparer
		{
			private bool m_ascending;

			public compare(bool ascending)
			{
				m_ascending = ascending;
			}

			public int Compare(object a, object b)
			{
				int r = ((pair)a).first.CompareTo(((pair)b).first);
				return m_ascending ? r : -r;
			}
		}
	}

	/// <summary>
	/// Orders hand-tile indices (boxed short) by the type of their tile: first by the place of the
	/// tile's group in the user's sort order (CYakuUtilities.type_order), then by the tile code.
	/// </summary>
	public class TileTypeComparer : IComparer
	{
		private CGame m_game;
		private sbyte[] m_sortOrder;

		public TileTypeComparer(CGame game, sbyte[] sortOrder)
		{
			m_game = game;
			m_sortOrder = sortOrder;
		}

		public int Compare(object a, object b)
		{
			return SortKey((short)a).CompareTo(SortKey((short)b));
		}

		private int SortKey(short index)
		{
			GlobalDefines.MJ_TILE_TYPE type = m_game.get_tile_type(index);
			return CYakuUtilities.type_order(type, m_sortOrder) * 100 + (int)type;
		}
	}

	/// <summary>
	/// Counts the tiles of a hand per suit (honours count as "char") and marks the suits present,
	/// which limits the candidate waits of check_tenpai to those suits.
	/// </summary>
	public class CMJTileKindCounter
	{
		[Flags]
		public enum KIND
		{
			NONE = 0,
			CRKS = 1,
			DOTS = 2,
			BAMS = 4,
			CHAR = 8,
		}

		public int crks_num;
		public int dots_num;
		public int bams_num;
		public int char_num;
		public KIND kindFlag;

		public void KindCount(List<GlobalDefines.MJ_TILE_TYPE> tiles)
		{
			crks_num = dots_num = bams_num = char_num = 0;
			kindFlag = KIND.NONE;
			foreach (GlobalDefines.MJ_TILE_TYPE t in tiles)
			{
				if (t == GlobalDefines.MJ_TILE_TYPE.MJTT_NONE)
					continue;
				int kind = GlobalDefines.MJGetTileAttr(t) & (int)GlobalDefines.MJ_TILE_ATTR.MJTA_KIND;
				if (kind == (int)GlobalDefines.MJ_TILE_ATTR.MJTA_CRKS)		{ crks_num++; kindFlag |= KIND.CRKS; }
				else if (kind == (int)GlobalDefines.MJ_TILE_ATTR.MJTA_DOTS)	{ dots_num++; kindFlag |= KIND.DOTS; }
				else if (kind == (int)GlobalDefines.MJ_TILE_ATTR.MJTA_BAMS)	{ bams_num++; kindFlag |= KIND.BAMS; }
				else														{ char_num++; kindFlag |= KIND.CHAR; }
			}
		}

		// The plain (not red) tiles of the suits in the mask, in code order.
		public static GlobalDefines.MJ_TILE_TYPE[] GetTenpaiCheckType(KIND kind)
		{
			List<GlobalDefines.MJ_TILE_TYPE> cont = new List<GlobalDefines.MJ_TILE_TYPE>();
			if ((kind & KIND.CRKS) != 0) AddSuit(cont, 1);
			if ((kind & KIND.DOTS) != 0) AddSuit(cont, 11);
			if ((kind & KIND.BAMS) != 0) AddSuit(cont, 21);
			if ((kind & KIND.CHAR) != 0)
			{
				for (int code = 31; code <= 37; code++)
					cont.Add((GlobalDefines.MJ_TILE_TYPE)code);
			}
			return cont.ToArray();
		}

		// A suit's codes are 1,2,3,4,5,red 5,6,7,8,9 from its base; the red slot is skipped.
		private static void AddSuit(List<GlobalDefines.MJ_TILE_TYPE> cont, int first)
		{
			for (int code = first; code < first + 10; code++)
			{
				if (code != first + 5)
					cont.Add((GlobalDefines.MJ_TILE_TYPE)code);
			}
		}
	}

	#endregion
}
