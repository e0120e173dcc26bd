// Stand-in (not the real game server): the store's receipts (Android: signature, then the receipt pages), the coupon,
// the base score request and the premium expiry confirmation, answered from CStandInData.
// The stand-in can't verify a real store signature (it holds no store key): it checks only what it is sent, that the
// purchase data names an item it offers, is for the logged-in player and that its order was not received before.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

public partial class CGameServerStandIn
{
	// 유저마다 받고 있는 영수증: 서명과 지금까지 온 페이지
	class CReceiptPages
	{
		public string m_signature;
		public List<byte> m_data = new List<byte>();
	}

	Dictionary<uint, CReceiptPages> m_receipts = new Dictionary<uint, CReceiptPages>();

	[CStandInHandler((ushort)CCommand.GameServerCommand.GS_VERIFY_GMARKET_SIGNATURE_REQUEST)]
	void OnReceiptSignature(CStandInConnection conn, byte[] packet)
	{
		CPacket.GsVerifyGMarketSignatureRequest req = Read<CPacket.GsVerifyGMarketSignatureRequest>(packet);
		CStandInAccount a = Player(conn, CCommand.CMD_GSPM_ITEM_PURCHASE_GMARKET_SIGNATURE_FAIL);
		if (a == null)
			return;
		string signature = req.signatureDataSize > 0 && req.signatureDataSize <= req.signatureData.Length
			? Encoding.ASCII.GetString(req.signatureData, 0, req.signatureDataSize) : string.Empty;
		if (signature.Length == 0 || signature == "err")
		{
			conn.Fail(CCommand.CMD_GSPM_ITEM_PURCHASE_GMARKET_SIGNATURE_FAIL, (uint)CCommand.GameServerErrorCode.GSERR_APPSTORE_ERR_VERIFY_RECEIPT_DATA);
			return;
		}
		CReceiptPages pages = new CReceiptPages();
		pages.m_signature = signature;
		m_receipts[a.uid] = pages;
		conn.Send(CCommand.CMD_GSPM_ITEM_STORESERVICE_REQUEST);
	}

	[CStandInHandler((ushort)CCommand.GameServerCommand.GS_VERIFY_GMARKET_RECEIPT_REQUEST)]
	void OnReceiptPage(CStandInConnection conn, byte[] packet)
	{
		CPacket.GsVerifyGMarketReceiptRequest req = Read<CPacket.GsVerifyGMarketReceiptRequest>(packet);
		CStandInAccount a = Player(conn, CCommand.CMD_GSPM_ITEM_PURCHASE_RECEIPT_FAIL);
		CReceiptPages pages;
		if (a == null)
			return;
		if (!m_receipts.TryGetValue(a.uid, out pages) || req.currentDataSize < 0 || req.currentDataSize > req.receiptData.Length)
		{
			m_receipts.Remove(a.uid);
			conn.Fail(CCommand.CMD_GSPM_ITEM_PURCHASE_RECEIPT_FAIL, (uint)CCommand.GameServerErrorCode.GSERR_APPSTORE_ERR_VERIFY_RECEIPT_DATA);
			return;
		}
		for (int i = 0; i < req.currentDataSize; i++)
			pages.m_data.Add(req.receiptData[i]);
		if (req.currentPage < req.totalPage)
			return;
		m_receipts.Remove(a.uid);
		if (pages.m_data.Count != req.totalDataSize)
		{
			conn.Fail(CCommand.CMD_GSPM_ITEM_PURCHASE_RECEIPT_FAIL, (uint)CCommand.GameServerErrorCode.GSERR_APPSTORE_ERR_RECEIPT_DATA_SIZE);
			return;
		}
		VerifyReceipt(conn, a, Encoding.ASCII.GetString(pages.m_data.ToArray()));
	}

	// 구매 데이터 (JSON): orderId, productId (상품 번호), developerPayload (구매한 유저)
	void VerifyReceipt(CStandInConnection conn, CStandInAccount a, string signedData)
	{
		string orderId, productId, payload;
		try
		{
			JsonElement root = JsonDocument.Parse(signedData).RootElement;
			orderId = root.GetProperty("orderId").GetString();
			productId = root.GetProperty("productId").GetString();
			payload = root.GetProperty("developerPayload").GetString();
		}
		catch (Exception)
		{
			conn.Fail(CCommand.CMD_GSPM_ITEM_PURCHASE_RECEIPT_FAIL, (uint)CCommand.GameServerErrorCode.GSERR_APPSTORE_ERR_VERIFY_RECEIPT_DATA);
			return;
		}
		uint itemID;
		CPacket.MJGameItemInfoSimple item = uint.TryParse(productId, out itemID) ? m_data.items.Find(i => i.itemID == itemID) : null;
		if (item == null || item.visibleFlag != 1 || !m_data.itemTypes.ContainsKey(itemID))
			conn.Fail(CCommand.CMD_GSPM_ITEM_PURCHASE_RECEIPT_FAIL, (uint)CPacket.GAME_SERVER_ERROR.ERROR_ITEM_NOT_EXIST_TABLE);
		else if (payload != a.uid.ToString())
			conn.Fail(CCommand.CMD_GSPM_ITEM_PURCHASE_RECEIPT_FAIL, (uint)CPacket.GAME_SERVER_ERROR.ERROR_ITEM_DIFFERENT_RECEIPT_USERID);
		else if (string.IsNullOrEmpty(orderId) || m_data.usedOrders.Contains(orderId))
			conn.Fail(CCommand.CMD_GSPM_ITEM_PURCHASE_RECEIPT_FAIL, (uint)CCommand.ItemServerErrorCode.ICSERR_APPSTORE_ERR_RECEIPT_DATA_CONFLICT);
		else
		{
			m_data.usedOrders.Add(orderId);
			CPacket.GsVerifyGMarketReceiptOk ok = new CPacket.GsVerifyGMarketReceiptOk();
			ok.itemID = itemID;
			ok.itemSeq = GiveItem(a, item, m_data.itemTypes[itemID]);
			ok.remainGP = a.gp;
			m_data.Save();
			conn.Send(ok);
		}
	}

	// 상품을 준다: 새 아이템 번호
	ulong GiveItem(CStandInAccount a, CPacket.MJGameItemInfoSimple item, CItem.CATEGORY type)
	{
		ulong seq = m_data.nextItemSeq++;
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		a.gp += item.addPoint + item.addBonusPoint;
		if (item.addPeriod + item.addBonusPeriod > 0)
			a.premiumEnd = Math.Max(a.premiumEnd, now) + (long)(item.addPeriod + item.addBonusPeriod) * 24 * 60 * 60;
		switch (type)
		{
			case CItem.CATEGORY.SUPPORT_RENAME:
				a.nickChangeItemSeq = (long)seq;
				break;
			case CItem.CATEGORY.SUPPORT_RECORD_ERASER:
				// 이 stand-in 은 판별 전적을 갖고 있지 않다: 지운 횟수만 센다
				a.resetBaseScoreCount++;
				break;
			case CItem.CATEGORY.SUPPORT_DIS_POINT_RESET:
				a.abnormalLogoutPoint = 0;
				a.resetAbnormalLogoutCount++;
				break;
		}
		return seq;
	}

	[CStandInHandler((ushort)CCommand.GameServerCommand.GS_VERIFY_COUPON_REQUEST)]
	void OnCoupon(CStandInConnection conn, byte[] packet)
	{
		CPacket.GsVerifyCoupon req = Read<CPacket.GsVerifyCoupon>(packet);
		CStandInAccount a = Player(conn, CCommand.CMD_GS_ITEM_PURCHASE_COUPON_FAIL);
		if (a == null)
			return;
		string code = Str(req.couponCode);
		CStandInCoupon coupon = m_data.coupons.Find(c => c.code == code);
		if (coupon == null)
			conn.Fail(CCommand.CMD_GS_ITEM_PURCHASE_COUPON_FAIL, (uint)CCommand.GameServerErrorCode.GSERR_INVALID_COUPON);
		else if (coupon.usedBy.Contains(a.uid))
			conn.Fail(CCommand.CMD_GS_ITEM_PURCHASE_COUPON_FAIL, (uint)CCommand.GameServerErrorCode.GSERR_CONFLICT_COUPON);
		else
		{
			coupon.usedBy.Add(a.uid);
			a.gp += coupon.bonusGP;
			m_data.Save();
			CPacket.GsVerifyCouponOk ok = new CPacket.GsVerifyCouponOk();
			ok.bonusGP = coupon.bonusGP;
			ok.remainUserGP = a.gp;
			conn.Send(ok);
		}
	}

	// 기간권이 끝난 것을 클라이언트가 확인했다 (답 없음)
	[CStandInHandler((ushort)CCommand.GameServerCommand.GS_EXPIRATION_PREMIUM_ITEM_CONFIRM_REQUEST)]
	void OnPremiumExpired(CStandInConnection conn, byte[] packet)
	{
		CStandInAccount a = m_data.Find(conn.m_uid);
		if (a != null && a.premiumEnd <= DateTimeOffset.UtcNow.ToUnixTimeSeconds())
		{
			a.premiumEnd = 0;
			m_data.Save();
		}
	}
}
