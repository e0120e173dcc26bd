// Stand-in (not the real message server): the player's photo (an uploaded picture, paid with PHOTO_CHANGE_PRICE GP,
// or a default avatar), country, and the device's push token, kept in CStandInData; photos are sent back to anyone as stored.
using System;
using System.Collections.Generic;
using System.IO;

public partial class CMessageServerStandIn
{
	Dictionary<CStandInConnection, MemoryStream> m_photoUploads = new Dictionary<CStandInConnection, MemoryStream>();

	CStandInAccount Player(CStandInConnection conn)
	{
		return conn.m_uid == 0 ? null : m_data.Find(conn.m_uid);
	}

	// 저장된 사진을 PAGE_SIZE 씩 나누어 보낸다
	void SendPhoto(CStandInConnection conn, CStandInAccount a)
	{
		int pages = Math.Max(1, (a.photo.Length + CPacket.PAGE_SIZE - 1) / CPacket.PAGE_SIZE);
		for (int page = 0; page < pages; page++)
		{
			CPacket.MSGGetPhotoInfoOk ok = new CPacket.MSGGetPhotoInfoOk();
			ok.resultUID = (int)a.uid;
			ok.currentPage = (byte)(page + 1);
			ok.totalPage = (byte)pages;
			ok.totalDataSize = a.photo.Length;
			ok.currentDataSize = Math.Min(CPacket.PAGE_SIZE, a.photo.Length - page * CPacket.PAGE_SIZE);
			Buffer.BlockCopy(a.photo, page * CPacket.PAGE_SIZE, ok.photoData, 0, ok.currentDataSize);
			conn.Send(ok);
		}
	}

	// 페이지를 모아 마지막 페이지에서 GP 를 내고 사진을 바꾼다
	[CStandInHandler((ushort)CCommand.MessageServerCommand.MSG_SET_USER_PHOTO_INFO_REQUEST)]
	void OnSetPhoto(CStandInConnection conn, byte[] packet)
	{
		CPacket.MSGSetPhotoInfoRequest req = Read<CPacket.MSGSetPhotoInfoRequest>(packet);
		CStandInAccount a = Player(conn);
		MemoryStream upload;
		if (req.currentPage == 1 || !m_photoUploads.TryGetValue(conn, out upload))
			m_photoUploads[conn] = upload = new MemoryStream();
		if (a == null || req.currentDataSize < 0 || req.currentDataSize > CPacket.PAGE_SIZE)
		{
			m_photoUploads.Remove(conn);
			conn.Fail(CCommand.CMD_MSG_SET_PHOTO_INFO_FAIL, (uint)CCommand.MessageServerErrorCode.MSGERR_INVAILD_PHTOINFO);
			return;
		}
		upload.Write(req.photoData, 0, req.currentDataSize);
		if (req.currentPage < req.totalPage)
			return;
		m_photoUploads.Remove(conn);
		if (upload.Length != req.totalDataSize)
			conn.Fail(CCommand.CMD_MSG_SET_PHOTO_INFO_FAIL, (uint)CCommand.MessageServerErrorCode.MSGERR_INVAILD_PHTOINFO);
		else if (a.gp < CGameServerStandIn.PHOTO_CHANGE_PRICE)
			conn.Fail(CCommand.CMD_MSG_SET_PHOTO_INFO_FAIL, (uint)CCommand.GameServerErrorCode.GSERR_NOT_ENOUGH_GP);
		else
		{
			a.gp -= CGameServerStandIn.PHOTO_CHANGE_PRICE;
			a.photo = upload.ToArray();
			m_data.Save();
			CPacket.MSGSetPhotoInfoOk ok = new CPacket.MSGSetPhotoInfoOk();
			ok.remainGP = a.gp;
			conn.Send(ok);
		}
	}

	[CStandInHandler((ushort)CCommand.MessageServerCommand.MSG_UPDATE_USER_DEFAULT_PHOTO_REQUEST)]
	void OnDefaultPhoto(CStandInConnection conn, byte[] packet)
	{
		CPacket.MSGUpdateUserDefaultPhotoRequest req = Read<CPacket.MSGUpdateUserDefaultPhotoRequest>(packet);
		CStandInAccount a = Player(conn);
		if (a == null)
			return;
		a.defaultPhoto = req.defaultPhotoIdx;
		a.photo = null;
		m_data.Save();
	}

	[CStandInHandler((ushort)CCommand.MessageServerCommand.MSG_UPDATE_USER_COUNTRY_REQUEST)]
	void OnCountry(CStandInConnection conn, byte[] packet)
	{
		CPacket.MSGUpdateUserCountryRequest req = Read<CPacket.MSGUpdateUserCountryRequest>(packet);
		CStandInAccount a = Player(conn);
		if (a == null)
			return;
		a.country = (ushort)req.country;
		m_data.Save();
	}

	[CStandInHandler((ushort)CCommand.MessageServerCommand.MSG_ANDROID_REGISTRATION_ID_UPDATE_REQUEST)]
	void OnPushToken(CStandInConnection conn, byte[] packet)
	{
		CPacket.MsgAndroidRegistrationIdUpdateRequest req = Read<CPacket.MsgAndroidRegistrationIdUpdateRequest>(packet);
		m_data.pushTokens[Str(req.machineID)] = Str(req.registrationId);
		m_data.Save();
	}
}
