// Stand-in (not the real message server): account jobs: create, delete, change password, find the password by
// e-mail, change e-mail, and the Facebook/Twitter accounts ("#"/"@" + the service's account).
using System;
using System.Text;

public partial class CMessageServerStandIn
{
	const int ID_MAX = 10;		// CDlgCreateAccount, CDlgChangeName 의 입력 한도

	static uint Err(CCommand.MessageServerErrorCode code)
	{
		return (uint)code;
	}

	[CStandInHandler((ushort)CCommand.MessageServerCommand.MSG_CREATE_ACCOUNT_REQUEST)]
	void OnCreateAccount(CStandInConnection conn, byte[] packet)
	{
		CPacket.MsgCreateAccountRequest req = Read<CPacket.MsgCreateAccountRequest>(packet);
		string id = Str(req.nickName);
		if (id.Length == 0 || id.Length > ID_MAX || id[0] == '#' || id[0] == '@')
			conn.Fail(CCommand.CMD_ACCOUNT_CREATE_FAIL, Err(CCommand.MessageServerErrorCode.MSGERR_OVER_ACCOUNT_SIZE));
		else if (m_data.FindAccount(id) != null)
			conn.Fail(CCommand.CMD_ACCOUNT_CREATE_FAIL, Err(CCommand.MessageServerErrorCode.MSGERR_SAME_ACCOUNT_EXIST));
		else if (m_data.FindNick(id) != null)
			conn.Fail(CCommand.CMD_ACCOUNT_CREATE_FAIL, Err(CCommand.MessageServerErrorCode.MSGERR_SAME_NICK_EXIST));
		else
		{
			m_data.Create(CPacket.eAccountType.eAT_NORMAL, id, Str(req.password), id);
			conn.Send(CCommand.CMD_ACCOUNT_CREATE_OK);
		}
	}

	// 로그인한 유저의 계정: 요청의 닉네임과 비밀번호가 맞아야 한다
	CStandInAccount Owner(CStandInConnection conn, ushort[] nick, ushort[] password, ushort failCmd)
	{
		CStandInAccount a = m_data.Find(conn.m_uid);
		if (a == null || a.nick != Str(nick))
			conn.Fail(failCmd, Err(CCommand.MessageServerErrorCode.MSGERR_INVALID_ACCOUNT));
		else if (a.password != Str(password))
			conn.Fail(failCmd, Err(CCommand.MessageServerErrorCode.MSGERR_INVALID_PASSWORD));
		else
			return a;
		return null;
	}

	[CStandInHandler((ushort)CCommand.MessageServerCommand.MSG_DELETE_ACCOUNT_REQUEST)]
	void OnDeleteAccount(CStandInConnection conn, byte[] packet)
	{
		CPacket.MsgDeleteAccountRequest req = Read<CPacket.MsgDeleteAccountRequest>(packet);
		CStandInAccount a = Owner(conn, req.nickname, req.password, CCommand.CMD_DELETE_ACCOUNT_FAIL);
		if (a == null)
			return;
		m_data.accounts.Remove(a);
		m_data.Save();
		conn.m_uid = 0;
		conn.Send(CCommand.CMD_DELETE_ACCOUNT_OK);
	}

	[CStandInHandler((ushort)CCommand.MessageServerCommand.MSG_CHANGE_PASSWORD_REQUEST)]
	void OnChangePassword(CStandInConnection conn, byte[] packet)
	{
		CPacket.MsgChangePasswordRequest req = Read<CPacket.MsgChangePasswordRequest>(packet);
		CStandInAccount a = Owner(conn, req.nickname, req.currentPassword, CCommand.CMD_ACCOUNT_PASSWORD_MODIFY_FAIL);
		if (a == null)
			return;
		a.password = Str(req.changePassword);
		m_data.Save();
		conn.Send(CCommand.CMD_ACCOUNT_PASSWORD_MODIFY_OK);
	}

	[CStandInHandler((ushort)CCommand.MessageServerCommand.MSG_CHECK_USER_ACCOUNT_EMAIL_REQUEST)]
	void OnCheckAccountEmail(CStandInConnection conn, byte[] packet)
	{
		CPacket.MSGCheckUserAccountEmailRequest req = Read<CPacket.MSGCheckUserAccountEmailRequest>(packet);
		CStandInAccount a = m_data.FindAccount(Str(req.account));
		if (a == null || a.loginType != (ushort)CPacket.eAccountType.eAT_NORMAL)
			conn.Fail(CCommand.CMD_ACCOUNT_GET_TEMP_PW_FAIL, Err(CCommand.MessageServerErrorCode.MSGERR_INVALID_ACCOUNT));
		else if (a.email.Length == 0 || string.Compare(a.email, Str(req.emailAddress), StringComparison.OrdinalIgnoreCase) != 0)
			conn.Fail(CCommand.CMD_ACCOUNT_GET_TEMP_PW_FAIL, Err(CCommand.MessageServerErrorCode.MSGERR_INVALID_EMAIL));
		else
		{
			conn.m_identifiedUid = a.uid;
			conn.Send(CCommand.CMD_ACCOUNT_GET_TEMP_PW_OK);
		}
	}

	[CStandInHandler((ushort)CCommand.MessageServerCommand.MSG_CHANGE_USER_PW_BY_EMAIL_REQUEST)]
	void OnChangePasswordByEmail(CStandInConnection conn, byte[] packet)
	{
		CPacket.MSGChangePassworByEmailRequest req = Read<CPacket.MSGChangePassworByEmailRequest>(packet);
		CStandInAccount a = m_data.Find(conn.m_identifiedUid);
		if (a == null)
		{
			conn.Fail(CCommand.CMD_ACCOUNT_PASSWORD_IDENTIFY_FAIL, Err(CCommand.MessageServerErrorCode.MSGERR_INVALID_ACCOUNT));
			return;
		}
		a.password = Str(req.password);
		m_data.Save();
		conn.m_identifiedUid = 0;
		conn.Send(CCommand.CMD_ACCOUNT_PASSWORD_IDENTIFY_OK);
	}

	[CStandInHandler((ushort)CCommand.MessageServerCommand.MSG_UPDATE_EMAIL_REQUEST)]
	void OnUpdateEmail(CStandInConnection conn, byte[] packet)
	{
		CPacket.MsgUpdateEmailRequest req = Read<CPacket.MsgUpdateEmailRequest>(packet);
		CStandInAccount a = m_data.Find(conn.m_uid);
		string email = Str(req.emailAddress);
		if (a == null)
			conn.Fail(CCommand.CMD_ACCOUNT_EMAIL_MODIFY_FAIL, Err(CCommand.MessageServerErrorCode.MSGERR_INVALID_ACCOUNT));
		else if (!CUtil.VerifyEmail(email))
			conn.Fail(CCommand.CMD_ACCOUNT_EMAIL_MODIFY_FAIL, Err(CCommand.MessageServerErrorCode.MSGERR_INVALID_EMAIL));
		else
		{
			a.email = email;
			m_data.Save();
			conn.Send(CCommand.CMD_ACCOUNT_EMAIL_MODIFY_OK);
		}
	}

	// SNS: 받은 토큰(비어 있지 않은)을 그 계정의 것으로 받아들이고, 계정이 있는지 알린다
	void VerifySns(CStandInConnection conn, byte[] token, ushort[] snsAccount, ushort okCmd, ushort failCmd)
	{
		string account = Str(snsAccount);
		if (token[0] == 0 || account.Length < 2)
		{
			conn.Fail(failCmd, Err(CCommand.MessageServerErrorCode.MSGERR_AUTH_TYPE));
			return;
		}
		conn.m_snsAccount = account;
		CPacket.MsgFacebookAccountVerifyOk ok = new CPacket.MsgFacebookAccountVerifyOk();
		ok.h_cmd = okCmd;
		ok.existAccount = m_data.FindAccount(account) != null;
		conn.Send(ok);
	}

	[CStandInHandler((ushort)CCommand.MessageServerCommand.MSG_VERIFY_FACEBOOK_ACCOUNT_REQUEST)]
	void OnVerifyFacebook(CStandInConnection conn, byte[] packet)
	{
		CPacket.MsgFacebookAccountVerifyRequest req = Read<CPacket.MsgFacebookAccountVerifyRequest>(packet);
		VerifySns(conn, req.tokenData, req.snsAccount, CCommand.CMD_SNS_ACCOUNT_VERIFY_FACEBOOK_OK, CCommand.CMD_SNS_ACCOUNT_VERIFY_FACEBOOK_FAIL);
	}

	[CStandInHandler((ushort)CCommand.MessageServerCommand.MSG_VERIFY_TWITTER_ACCOUNT_REQUEST)]
	void OnVerifyTwitter(CStandInConnection conn, byte[] packet)
	{
		CPacket.MsgTwitterAccountVerifyRequest req = Read<CPacket.MsgTwitterAccountVerifyRequest>(packet);
		if (req.tokenSecretData[0] == 0)
			req.tokenData[0] = 0;
		VerifySns(conn, req.tokenData, req.snsAccount, CCommand.CMD_SNS_ACCOUNT_VERIFY_TWITTER_OK, CCommand.CMD_SNS_ACCOUNT_VERIFY_GOOGLE_FAIL);
	}

	[CStandInHandler((ushort)CCommand.MessageServerCommand.MSG_CREATE_SNS_GAME_ACCOUNT_REQUEST)]
	void OnCreateSnsAccount(CStandInConnection conn, byte[] packet)
	{
		CPacket.MsgCreateSnsAccountRequest req = Read<CPacket.MsgCreateSnsAccountRequest>(packet);
		CPacket.eAccountType type = (CPacket.eAccountType)req.accountType;
		string account = Str(req.account);
		string nick = Str(req.nickname);
		char prefix = type == CPacket.eAccountType.eAT_FACEBOOK ? '#' : type == CPacket.eAccountType.eAT_TWITTER ? '@' : ' ';
		if (account != conn.m_snsAccount || account[0] != prefix)
			conn.Fail(CCommand.CMD_CREATE_SNS_ACCOUNT_FAIL, Err(CCommand.MessageServerErrorCode.MSGERR_AUTH_TYPE));
		else if (m_data.FindAccount(account) != null)
			conn.Fail(CCommand.CMD_CREATE_SNS_ACCOUNT_FAIL, Err(CCommand.MessageServerErrorCode.MSGERR_SAME_ACCOUNT_EXIST));
		else if (nick.Length == 0 || nick.Length > ID_MAX)
			conn.Fail(CCommand.CMD_CREATE_SNS_ACCOUNT_FAIL, Err(CCommand.MessageServerErrorCode.MSGERR_OVER_NICKNAME_SIZE));
		else if (m_data.FindNick(nick) != null)
			conn.Fail(CCommand.CMD_CREATE_SNS_ACCOUNT_FAIL, Err(CCommand.MessageServerErrorCode.MSGERR_SAME_NICK_EXIST));
		else
		{
			CStandInAccount a = m_data.Create(type, account, string.Empty, nick);
			a.email = Str(req.emailAddress);
			m_data.Save();
			CPacket.MsgCreateSnsAccountOk ok = new CPacket.MsgCreateSnsAccountOk();
			ok.accountType = req.accountType;
			conn.Send(ok);
		}
	}
}
