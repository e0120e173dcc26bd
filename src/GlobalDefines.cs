using System;
using UnityEngine;

// Shared definitions: the tiles are in GlobalDefines.Tile.cs, the game in GlobalDefines.Game.cs;
// here the account, lobby and settings side.
public static partial class GlobalDefines
{
	// Server values, replaced at the game-server login by SetServerConst.
	public static long REFILL_MIN_GP = 0;
	public static long REFILL_GP = 0;
	public static long REFILL_EVENT_GP = 0;
	public static int REFILL_COUNT = 0;
	public static int DISCONNECT_PENALTY_LIMIT = 0;
	public static long PHOTO_CHANGE_PRICE = 0;
	public static uint TIME_OUT_SKILL_GP = 0;

	// Penalty points that one disconnect adds.
	public const int DISCONNECT_PENALTY = 1;

	public static void SetServerConst(CPacket.GsLoginOkEx pk)
	{
		REFILL_MIN_GP = pk.REFILL_MIN_GP;
		REFILL_GP = pk.REFILL_GP;
		REFILL_EVENT_GP = pk.REFILL_EVENT_GP;
		REFILL_COUNT = pk.REFILL_COUNT;
		DISCONNECT_PENALTY_LIMIT = pk.DISCONNECT_PENALTY_LIMIT;
		PHOTO_CHANGE_PRICE = pk.PHOTO_CHANGE_PRICE;
		TIME_OUT_SKILL_GP = (uint)pk.TIME_OUT_SKILL_GP;
	}

	// Files in the documents folder written by the native plug-ins.
	public const string PROFILE_IMAGE_FILE_NAME = "profile.jpg";
	public const string RECEIPT_FILE_NAME = "_receipt.dat";

	public static readonly string[] CRLF = { "\r\n", "\n" };

	public static readonly Color DIM_COLOR = new Color(0f, 0f, 0f, 0.5f);

	// Experience that fills the gauge of each grade 0..18 (3 experience make a dragon; the gauge
	// shows at most 297). The values are a placeholder progression.
	public static readonly int[] s_exp_table =
	{
		27, 42, 57, 72, 87, 102, 117, 132, 147, 162,
		177, 192, 207, 222, 237, 252, 267, 282, 297,
	};

	public static string GetYakuImageNameLocal(int yakuType)
	{
		return string.Format("UiImage/common/Yaku/yaku_{0:D3}", yakuType);
	}

	public static string GetYakuImageNameSNS(int yakuType, bool facebook)
	{
		if (facebook)
			return string.Format("http://cdn.example/resource/meta/yaku_{0:D3}.png", yakuType);
		return GetYakuImageNameLocal(yakuType);
	}

	public static string GetTitleImageNameLocal(int title)
	{
		return string.Format("UiImage/common/Title/title_{0:D3}", title);
	}

	public static string GetTitleImageNameSNS(int title, bool facebook)
	{
		if (facebook)
			return string.Format("http://cdn.example/resource/meta/title_{0:D3}.png", title);
		return GetTitleImageNameLocal(title);
	}

	public enum SCENE_TYPE
	{
		Game,
		Lecture,
	}

	public enum GAME_MODE_TYPE
	{
		GMT_NONE,
		GMT_MATCHMAKING,
		GMT_TUTORIAL_VSCPU,
		GMT_TUTORIAL_LECTURE,
		GMT_REPLAY,
	}

	// Persisted; the value is the settings button index.
	public enum MJ_LANGUAGE_TYPE
	{
		JAPANESE		= 0,
		KOREAN			= 1,
		ENGLISH			= 2,
		MAX				= 3,

		MJLT_DEFAULT	= JAPANESE,
		MJLT_KOREA		= KOREAN,
		MJLT_ENGLISH	= ENGLISH,
	}

	public enum FONT_TYPE
	{
		OSAKA			= 0,
		BAEKMUK			= 1,
	}

	// Persisted; the value is the settings button index.
	public enum MJ_TABLE_TYPE
	{
		GREEN			= 0,
		BLUE,
		YELLOW,
		RED,
		VIOLET,
		COBALTBLUE,
		OLIVEGREEN,
		GRAY,
		PATTERNGREEN,
		PATTERNBLUE,
		PATTERNYELLOW,
		PATTERNRED,
		PATTERNVIOLET,
		PATTERNCOBALTBLUE,
		PATTERNOLIVEGREEN,
		PATTERNGRAY,

		MJTBLT_GREEN			= GREEN,
		MJTBLT_BLUE				= BLUE,
		MJTBLT_YELLOW			= YELLOW,
		MJTBLT_RED				= RED,
		MJTBLT_VILOLET			= VIOLET,
		MJTBLT_COBALT			= COBALTBLUE,
		MJTBLT_OLIVE_GREEN		= OLIVEGREEN,
		MJTBLT_GRAY				= GRAY,
		MJTBLT_GREEN_P			= PATTERNGREEN,
		MJTBLT_BLUE_P			= PATTERNBLUE,
		MJTBLT_YELLOW_P			= PATTERNYELLOW,
		MJTBLT_RED_P			= PATTERNRED,
		MJTBLT_VILOLET_P		= PATTERNVIOLET,
		MJTBLT_COBALT_P			= PATTERNCOBALTBLUE,
		MJTBLT_OLIVE_GREEN_P	= PATTERNOLIVEGREEN,
		MJTBLT_GRAY_P			= PATTERNGRAY,
	}

	// Persisted; 0..7 are the columns of the tile-back atlas, PATTERNBLACK its pattern cell.
	public enum MJ_TILE_BACK_TYPE
	{
		GREEN			= 0,
		BLUE,
		YELLOW,
		RED,
		VIOLET,
		COBALTBLUE,
		OLIVEGREEN,
		GRAY,
		PATTERNBLACK	= 8,

		MJTBT_YELLOW	= YELLOW,
	}

	// The account's country code (ushort on the server).
	public enum COUNTRY
	{
		DEFAULT		= 0,
		KOREA,
		JAPAN,
		SINGAPORE,
		CHINA,
		INDONESIA,
		HONGKONG,
		MALAYSIA,
		TAIPEI,
		AUSTRALIA,
		NEWZEALAND,
		PHILIPPINES,
		THAILAND,
		VIETNAM,
		EU,
		BELGIUM,
		BULGARIA,
		CZECH,
		DENMARK,
		DEUTSCHLAND,
		ESTONIA,
		ESPANA,
		FRANCE,
		GREECE,
		CROATIA,
		IRELAND,
		ITALIA,
		LATVIA,
		LIECHTENSTEIN,
		LITHUANIA,
		LUXEMBOURG,
		MACEDONIA,
		HUNGARY,
		MALTA,
		MOLDOVA,
		MONTENEGRO,
		NEDERLAND,
		NORWAY,
		OSTERREICH,
		POLAND,
		PORTUGAL,
		ROMANIA,
		RUSSIA,
		SLOVAKIA,
		SLOVENIA,
		SWITZELAND,
		FINLAND,
		SWEDEN,
		TURKEY,
		UK,
		US,
		CANADA,
		PUERTORICO,
	}

	// Grades 0..18; up to DRAGON14 a result cannot lower the grade.
	public enum UserLevelType
	{
		DRAGON14		= 9,
	}

	public enum MJ_PLAYSTYLE_TYPE
	{
		MJPS_TYPE_NONE,
		MJPS_TYPE_BALANCE,
		MJPS_TYPE_OFFENSIVE,
		MJPS_TYPE_DEFENSIVE,
		MJPS_TYPE_TATICAL,
		MJPS_TYPE_UPMOST_OFFENSIVE,
		MJPS_TYPE_UPMOST_DEFENSIVE,
		MJPS_TYPE_UPMOST_TATICAL,
	}

	// A player met in matchmaking or at the table, with the photo shown for them.
	public class ClientMatchUserInfo
	{
		public CPacket.MatchUserInfo m_matchUserInfo = new CPacket.MatchUserInfo();
		public string m_nickName;
		public sbyte m_defaultImageNum = -1;	// -1: not loaded yet
		public bool m_bUsePhotoImage;
		public byte[] m_photoData;
		public int m_photoDataSize;

		public void SetUserPhoto(byte[] data)
		{
			m_photoData = data;
			m_photoDataSize = data.Length;
		}

		// The photo comes in pages of 4000 bytes; page 1 starts a new photo.
		public void SetUserPhotoPacket(CPacket.MSGGetPhotoInfoOk pk)
		{
			if (pk.currentPage == 1)
			{
				m_photoDataSize = pk.totalDataSize;
				m_photoData = new byte[m_photoDataSize];
			}
			Buffer.BlockCopy(pk.photoData, 0, m_photoData, (pk.currentPage - 1) * 4000, pk.currentDataSize);
		}
	}
}
