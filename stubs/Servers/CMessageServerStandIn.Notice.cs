// Stand-in (not the real message server): the notices it sends unasked: system message, restriction alert, and the
// current version that the version check compares with.
using System;

public partial class CMessageServerStandIn
{
	public void Command(string line)
	{
		int space = line.IndexOf(' ');
		string word = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? string.Empty : line.Substring(space + 1);
		lock (m_data)
		{
			switch (word)
			{
				case "notice":
					SystemMessage(arg);
					break;
				case "restrict":
					Restrict(arg);
					break;
				case "version":
					m_data.version = int.Parse(arg);
					m_data.Save();
					break;
				default:
					Console.Error.WriteLine("MSG stand-in: unknown command " + line);
					break;
			}
		}
	}

	// 접속한 모든 유저에게 (text 는 "일본어#한국어#영어")
	public void SystemMessage(string text)
	{
		CPacket.SystemMessagePacket packet = new CPacket.SystemMessagePacket();
		CUtil.SafeBlockCopy_WSTR(text, packet.message);
		foreach (CStandInConnection conn in Connections(0))
			conn.Send(packet);
	}

	public void Restrict(string account)
	{
		CStandInAccount a = m_data.FindAccount(account) ?? m_data.FindNick(account);
		if (a == null)
			return;
		a.restrictionFlag = 1;
		m_data.Save();
		foreach (CStandInConnection conn in Connections(a.uid))
			conn.Send(CCommand.CMD_RESTRICTION_ALERT);
	}
}
