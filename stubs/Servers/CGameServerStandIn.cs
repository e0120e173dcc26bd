// Stand-in (not the real game server, port 30003): login, lobby entrance check, titles, the GP event and the item
// list, answered from CStandInData. Its server constants are the stand-in's own settings below.
using System;
using System.Collections.Generic;

public partial class CGameServerStandIn : CStandInServer
{
	public const long REFILL_MIN_GP = 1000;
	public const long REFILL_GP = 3000;
	public const long REFILL_EVENT_GP = 0;
	public const int REFILL_COUNT = 1;
	public const int DISCONNECT_PENALTY_LIMIT = 3;
	public const long PHOTO_CHANGE_PRICE = 500;
	public const long TIME_OUT_SKILL_GP = 100;

	public CGameServerStandIn(CStandInData data) : base("GS", data, CSocketBase.GAME_SERVER_PORT)
	{
	}

	// 로그인한 연결의 유저 (없으면 실패를 보내고 null)
	protected CStandInAccount Player(CStandInConnection conn, ushort failCmd)
	{
		CStandInAccount a = m_data.Find(conn.m_uid);
		if (a == null)
			conn.Fail(failCmd, (uint)CCommand.GameServerErrorCode.GSERR_USER_NOT_FOUND);
		return a;
	}

	protected CPlayerInfo.BaseScoreEx BaseScore(CStandInAccount a)
	{
		CPlayerInfo.BaseScoreEx score = a.baseScore;
		score.uid = a.uid;
		score.gp = a.gp;
		score.exp = a.exp;
		score.grade = a.grade;
		score.equiped_title_index = a.equipedTitle;
		score.abnormalLogoutPoint = a.abnormalLogoutPoint;
		score.reset_abnormalLogoutCount = a.resetAbnormalLogoutCount;
		score.reset_baseScoreCount = a.resetBaseScoreCount;
		return score;
	}

	[CStandInHandler((ushort)CCommand.GameServerCommand.GS_LOGIN_REQUEST)]
	void OnLogin(CStandInConnection conn, byte[] packet)
	{
		CPacket.GsLoginRequest req = Read<CPacket.GsLoginRequest>(packet);
		CStandInAccount a = m_data.Find(req.uid);
		if (a == null)
		{
			conn.Fail(CCommand.CMD_GS_LOGIN_FAIL, (uint)CCommand.GameServerErrorCode.GSERR_USER_NOT_FOUND);
			return;
		}
		conn.m_uid = a.uid;
		CPacket.GsLoginOkEx ok = new CPacket.GsLoginOkEx();
		ok.baseScoreEx = BaseScore(a);
		ok.currentServerTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		ok.premiumEndDate = a.premiumEnd;
		ok.nickChangeItemSeq = a.nickChangeItemSeq;
		ok.REFILL_MIN_GP = REFILL_MIN_GP;
		ok.REFILL_GP = REFILL_GP;
		ok.REFILL_EVENT_GP = REFILL_EVENT_GP;
		ok.REFILL_COUNT = REFILL_COUNT;
		ok.DISCONNECT_PENALTY_LIMIT = DISCONNECT_PENALTY_LIMIT;
		ok.PHOTO_CHANGE_PRICE = PHOTO_CHANGE_PRICE;
		ok.TIME_OUT_SKILL_GP = TIME_OUT_SKILL_GP;
		conn.Send(ok);
		SendItemList(conn);
	}

	// 상품 목록을 페이지로 나누어 보낸다 (빈 목록도 한 페이지)
	protected void SendItemList(CStandInConnection conn)
	{
		int pages = Math.Max(1, (m_data.items.Count + CPacket.ITEM_PAGE_COUNT - 1) / CPacket.ITEM_PAGE_COUNT);
		for (int page = 0; page < pages; page++)
		{
			CPacket.GsGetGameItemListOk list = new CPacket.GsGetGameItemListOk();
			list.currentPage = (byte)(page + 1);
			list.totalPage = (byte)pages;
			for (int i = page * CPacket.ITEM_PAGE_COUNT; i < m_data.items.Count && list.count < CPacket.ITEM_PAGE_COUNT; i++)
				list.info[list.count++] = m_data.items[i];
			conn.Send(list);
		}
	}

	[CStandInHandler((ushort)CCommand.GameServerCommand.GS_ENTRANCE_LOBBY_CHECK_REQUEST)]
	void OnCheckEntranceLobby(CStandInConnection conn, byte[] packet)
	{
		CStandInAccount a = Player(conn, CCommand.CMD_GS_CHECK_ENTRANCE_LOBBY_FAIL);
		if (a == null)
			return;
		CPacket.GsCheckEntranceLobbyOK ok = new CPacket.GsCheckEntranceLobbyOK();
		ok.new_title = a.titles[0] != a.toldTitles[0] || a.titles[1] != a.toldTitles[1];
		int today = (int)(DateTime.UtcNow.Ticks / TimeSpan.TicksPerDay);
		if (a.refillDay != today)
		{
			a.refillDay = today;
			a.refillCount = 0;
		}
		if (a.gp < REFILL_MIN_GP && a.refillCount < REFILL_COUNT)
		{
			a.refillCount++;
			a.gp = REFILL_GP;
			m_data.Save();
			ok.refill = true;
			ok.refillGP = a.gp;
			ok.refillEventGP = (int)REFILL_EVENT_GP;
		}
		conn.Send(ok);
	}

	[CStandInHandler(CCommand.CMD_GET_MY_TITLE_EX)]
	void OnTitleInfo(CStandInConnection conn, byte[] packet)
	{
		CStandInAccount a = Player(conn, (ushort)CCommand.GameServerCommand.GS_GET_TITLE_INFO_FAIL);
		if (a == null)
			return;
		CPacket.GsGetUserTitleInfoOk ok = new CPacket.GsGetUserTitleInfoOk();
		a.titles.CopyTo(ok.current_title, 0);
		a.toldTitles.CopyTo(ok.pre_title, 0);
		a.titles.CopyTo(a.toldTitles, 0);
		m_data.Save();
		conn.Send(ok);
	}

	// 로그인 때의 요청(evnetData 0)에는 줄 보너스가 없다
	[CStandInHandler(CCommand.CMD_GP_EVENT_COMPLETE_REQ)]
	void OnGpEventComplete(CStandInConnection conn, byte[] packet)
	{
		CStandInAccount a = Player(conn, CCommand.CMD_GS_GP_EVENT_COMPLETE_FAIL);
		if (a == null)
			return;
		CPacket.GsGpEventCompleteOk ok = new CPacket.GsGpEventCompleteOk();
		ok.remainUserGP = a.gp;
		conn.Send(ok);
	}

	// 닉네임 변경 아이템을 쓴다: 로그인 때 알린 아이템 번호여야 한다
	[CStandInHandler((ushort)CCommand.GameServerCommand.GS_CHANGE_NICKNAME_REQUEST)]
	void OnChangeNickName(CStandInConnection conn, byte[] packet)
	{
		CPacket.GsChangeNickNameRequest req = Read<CPacket.GsChangeNickNameRequest>(packet);
		CStandInAccount a = Player(conn, CCommand.CMD_GS_NICKNAME_CHANGE_FAIL);
		if (a == null)
			return;
		string nick = Str(req.nickname);
		if (a.nickChangeItemSeq == 0 || (ulong)a.nickChangeItemSeq != req.itemSeq)
			conn.Fail(CCommand.CMD_GS_NICKNAME_CHANGE_FAIL, (uint)CCommand.GameServerErrorCode.GSERR_ITEM_INVALID_SEQ);
		else if (nick.Length == 0 || nick.Length > 10)
			conn.Fail(CCommand.CMD_GS_NICKNAME_CHANGE_FAIL, (uint)CCommand.MessageServerErrorCode.MSGERR_OVER_NICKNAME_SIZE);
		else if (m_data.FindNick(nick) != null)
			conn.Fail(CCommand.CMD_GS_NICKNAME_CHANGE_FAIL, (uint)CCommand.MessageServerErrorCode.MSGERR_SAME_NICK_EXIST);
		else
		{
			a.nick = nick;
			a.nickChangeItemSeq = 0;
			m_data.Save();
			conn.Send(CCommand.CMD_GS_NICKNAME_CHANGE_OK);
		}
	}
}
