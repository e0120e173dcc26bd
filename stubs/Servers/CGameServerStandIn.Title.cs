// Stand-in (not the real game server): the equipped title, the single-play titles earned offline (96..100), the base
// score and the disconnect-penalty confirmation, answered from CStandInData.
using System;

public partial class CGameServerStandIn
{
	static bool HasTitle(CStandInAccount a, int title)
	{
		return title >= 1 && title <= 128 && (a.titles[(title - 1) / 64] & (1UL << ((title - 1) % 64))) != 0;
	}

	// 0 은 칭호를 벗는다
	[CStandInHandler((ushort)CCommand.GameServerCommand.GS_SET_EQUIPED_TITLE_REQUEST)]
	void OnSetEquipedTitle(CStandInConnection conn, byte[] packet)
	{
		CPacket.GsSetEquipedTitleRequest req = Read<CPacket.GsSetEquipedTitleRequest>(packet);
		CStandInAccount a = Player(conn, CCommand.CMD_CHANGE_EQUIP_TITLE_FAIL);
		if (a == null)
			return;
		if (req.titleIndex != 0 && !HasTitle(a, req.titleIndex))
		{
			conn.Fail(CCommand.CMD_CHANGE_EQUIP_TITLE_FAIL, (uint)CCommand.GameServerErrorCode.GSERR_USER_NOT_FOUND);
			return;
		}
		a.equipedTitle = req.titleIndex;
		m_data.Save();
		conn.Send((ushort)CCommand.GameServerCommand.GS_SET_EQUIPED_TITLE_OK);
	}

	// 오프라인(싱글, 강좌)에서 얻은 칭호를 준다: 새 칭호가 있으면 칭호 알림 (클라이언트가 칭호 정보를 다시 묻는다)
	[CStandInHandler((ushort)CCommand.GameServerCommand.GS_OFFLINE_CONTENTS_REWARD_TITLE_REQUEST)]
	void OnOfflineTitles(CStandInConnection conn, byte[] packet)
	{
		CPacket.GsOfflineContentsRewardTitleRequest req = Read<CPacket.GsOfflineContentsRewardTitleRequest>(packet);
		CStandInAccount a = m_data.Find(conn.m_uid);
		if (a == null)
			return;
		int[] flags = { req.title_96, req.title_97, req.title_98, req.title_99, req.title_100 };
		bool added = false;
		for (int i = 0; i < flags.Length; i++)
		{
			int title = 96 + i;
			if (flags[i] == 1 && !HasTitle(a, title))
			{
				a.titles[(title - 1) / 64] |= 1UL << ((title - 1) % 64);
				added = true;
			}
		}
		if (added)
		{
			m_data.Save();
			conn.Send((ushort)CCommand.GameServerCommand.GS_NEW_TITLE_NOTIFY);
		}
	}

	[CStandInHandler((ushort)CCommand.GameServerCommand.GS_GET_BASESCORE_EX_REQUEST)]
	void OnBaseScore(CStandInConnection conn, byte[] packet)
	{
		CPacket.GsGetBaseScoreExRequest req = Read<CPacket.GsGetBaseScoreExRequest>(packet);
		CStandInAccount a = m_data.Find(req.uid);
		if (a == null)
		{
			conn.Fail((ushort)CCommand.GameServerCommand.GS_GET_BASESCORE_EX_FAIL, (uint)CCommand.GameServerErrorCode.GSERR_USER_NOT_FOUND);
			return;
		}
		CPacket.GsGetBaseScoreExOk ok = new CPacket.GsGetBaseScoreExOk();
		ok.baseScoreEx = BaseScore(a);
		conn.Send(ok);
	}

	// 접속 끊김 벌점 알림을 보았다
	[CStandInHandler((ushort)CCommand.GameServerCommand.GS_ABNORMAL_PANELTY_CONFIRM_REQUEST)]
	void OnPenaltyConfirm(CStandInConnection conn, byte[] packet)
	{
		CStandInAccount a = m_data.Find(conn.m_uid);
		if (a == null)
			return;
		a.baseScore.abnormalPaneltyFlag = 0;
		m_data.Save();
	}
}
