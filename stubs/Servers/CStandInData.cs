// Stand-in (not the real server's database): the accounts and players that the server stand-ins hold, kept as JSON in
// DATAFOLDER/standin.json when a data folder is given, in memory otherwise.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

public class CStandInAccount
{
	public uint uid;
	public ushort loginType;			// CPacket.eAccountType
	public string account = string.Empty;	// 일반 계정 id, SNS 는 "#"/"@" + 플랫폼 계정, 게스트는 비어 있음
	public string password = string.Empty;
	public string nick = string.Empty;
	public string email = string.Empty;
	public string machineID = string.Empty;
	public long gp;
	public int exp;
	public int grade;
	public int equipedTitle;
	public ulong[] titles = new ulong[2];		// 칭호 n 은 (n - 1) 번째 비트 (GsGetUserTitleInfoOk)
	public ulong[] toldTitles = new ulong[2];	// 클라이언트에 이미 알린 칭호
	public long nickChangeItemSeq;			// 0 이 아니면 닉네임 변경 아이템이 남아 있다
	public int restrictionFlag;
	public int defaultPhoto;
	public long premiumEnd;				// 기간권이 끝나는 서버 시각 (초, 0 이면 없음)
	public int refillDay;					// GP 충전을 센 날 (DateTime 의 일 번호)
	public int refillCount;				// 그날 받은 GP 충전 횟수 (REFILL_COUNT 까지)
	public int abnormalLogoutPoint;			// 끊김 감점
	public int resetAbnormalLogoutCount;
	public int resetBaseScoreCount;			// 전적 지우개를 쓴 횟수
	public byte[] photo;					// 올린 사진 (없으면 기본 사진 defaultPhoto)
	public ushort country;
	[JsonConverter(typeof(CStandInBaseScoreConverter))]
	public CPlayerInfo.BaseScoreEx baseScore = new CPlayerInfo.BaseScoreEx(0);	// 전적 (gp, exp, grade, 칭호는 위의 값)
}

public class CStandInData
{
	public const string FILE_NAME = "standin.json";
	public const long START_GP = 10000;

	public uint nextUid = 1000;
	public int version = 13;				// 현재 클라이언트 버전: 이보다 낮으면 업데이트 알림
	public List<CStandInAccount> accounts = new List<CStandInAccount>();
	public List<CPacket.MJGameItemInfoSimple> items = CStandInStore.DefaultItems();	// 게임 서버의 상품 목록
	public Dictionary<uint, CItem.CATEGORY> itemTypes = CStandInStore.DefaultItemTypes();	// 상품의 종류 (productList 의 type)
	public List<CStandInCoupon> coupons = new List<CStandInCoupon>();
	public List<string> usedOrders = new List<string>();	// 이미 받은 영수증의 주문 번호
	public ulong nextItemSeq = 1;
	public Dictionary<string, string> pushTokens = new Dictionary<string, string>();	// 기기 id → 푸시 토큰 (로그인 전에 온다)

	string m_folder;

	static JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

	public static CStandInData Load(string folder)
	{
		CStandInData data = null;
		if (folder != null && File.Exists(Path.Combine(folder, FILE_NAME)))
			data = JsonSerializer.Deserialize<CStandInData>(File.ReadAllText(Path.Combine(folder, FILE_NAME)), s_options);
		if (data == null)
			data = new CStandInData();
		data.m_folder = folder;
		return data;
	}

	public void Save()
	{
		if (m_folder == null)
			return;
		Directory.CreateDirectory(m_folder);
		File.WriteAllText(Path.Combine(m_folder, FILE_NAME), JsonSerializer.Serialize(this, s_options));
	}

	public CStandInAccount Find(uint uid)
	{
		return accounts.Find(a => a.uid == uid);
	}

	public CStandInAccount FindAccount(string account)
	{
		return accounts.Find(a => a.account.Length > 0 && a.account == account);
	}

	public CStandInAccount FindNick(string nick)
	{
		return accounts.Find(a => a.nick == nick);
	}

	public CStandInAccount FindDevice(string machineID)
	{
		return accounts.Find(a => a.loginType == (ushort)CPacket.eAccountType.eAT_DEVICE && a.machineID == machineID);
	}

	public CStandInAccount Create(CPacket.eAccountType type, string account, string password, string nick)
	{
		CStandInAccount a = new CStandInAccount();
		a.uid = nextUid++;
		a.loginType = (ushort)type;
		a.account = account;
		a.password = password;
		a.nick = nick;
		a.gp = START_GP;
		accounts.Add(a);
		Save();
		return a;
	}
}
