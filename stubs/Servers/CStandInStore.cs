// Stand-in (not the real servers' item tables): the game server's default catalogue, one item of each kind of the
// client's productList (the real item table is not known), and the coupons that the data folder gives.
using System;
using System.Collections.Generic;

public class CStandInCoupon
{
	public string code = string.Empty;		// 12 자, 대문자와 숫자
	public int bonusGP;
	public List<uint> usedBy = new List<uint>();	// 이미 쓴 유저
}

public static class CStandInStore
{
	static CPacket.MJGameItemInfoSimple Item(uint id, int gp, int bonusGp, int days, int bonusDays, CItem.TAG tag, ushort category, ushort sort, int yen, int cents)
	{
		CPacket.MJGameItemInfoSimple info = new CPacket.MJGameItemInfoSimple();
		info.itemID = id;
		info.visibleFlag = 1;
		info.addPoint = gp;
		info.addBonusPoint = bonusGp;
		info.addPeriod = days;
		info.addBonusPeriod = bonusDays;
		info.status = (int)tag;
		info.category = category;		// 1: 충전, 그 밖: 지원
		info.sortIndex = sort;
		info.priceJapan = yen;
		info.priceUsd = cents;
		return info;
	}

	public static List<CPacket.MJGameItemInfoSimple> DefaultItems()
	{
		return new List<CPacket.MJGameItemInfoSimple>
		{
			Item(1, 0, 0, 30, 3, CItem.TAG.HOT, 1, 1, 500, 499),
			Item(2, 10000, 1000, 0, 0, CItem.TAG.BEST, 1, 2, 100, 99),
			Item(3, 0, 0, 0, 0, CItem.TAG.NEW, 2, 1, 200, 199),
			Item(4, 0, 0, 0, 0, CItem.TAG.NORMAL, 2, 2, 300, 299),
			Item(5, 0, 0, 0, 0, CItem.TAG.SALE, 2, 3, 100, 99),
		};
	}

	public static Dictionary<uint, CItem.CATEGORY> DefaultItemTypes()
	{
		return new Dictionary<uint, CItem.CATEGORY>
		{
			{ 1, CItem.CATEGORY.CHARGE_DAY },
			{ 2, CItem.CATEGORY.CHARGE_GP },
			{ 3, CItem.CATEGORY.SUPPORT_RENAME },
			{ 4, CItem.CATEGORY.SUPPORT_RECORD_ERASER },
			{ 5, CItem.CATEGORY.SUPPORT_DIS_POINT_RESET },
		};
	}
}
