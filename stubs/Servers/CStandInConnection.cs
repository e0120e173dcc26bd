// Stand-in (not the real server): one client's TCP link to a server stand-in. Frames by the length word, answers the
// session-key request (105 -> 106) and XORs every later frame through the client's own TransmissionBuffer (packets.md 2).
using System;
using System.Net.Sockets;
using System.Threading;

public class CStandInConnection
{
	const int FRAME_MAX = 4096;
	const int COMMON_KEY = 1108;

	static Random s_random = new Random();

	CStandInServer m_server;
	Socket m_socket;
	object m_sendLock = new object();
	int m_sessionKey;		// 0: 아직 평문

	public uint m_uid;		// 로그인한 유저 (0 이면 아직)
	public uint m_identifiedUid;	// 비밀번호 찾기에서 계정과 e-mail 이 확인된 유저
	public string m_snsAccount;		// 토큰이 확인된 SNS 계정 ("#"/"@" + 계정)

	public CStandInConnection(CStandInServer server, Socket socket)
	{
		m_server = server;
		m_socket = socket;
		Thread thread = new Thread(Run);
		thread.IsBackground = true;
		thread.Start();
	}

	void Run()
	{
		try
		{
			byte[] head = new byte[2];
			while (ReadFully(head, 2))
			{
				ushort size = BitConverter.ToUInt16(head, 0);
				if (size < 8 || size > FRAME_MAX)
					break;
				byte[] frame = new byte[size];
				frame[0] = head[0];
				frame[1] = head[1];
				if (!ReadFully(frame, size, 2))
					break;
				byte[] packet = new byte[FRAME_MAX];
				if (m_sessionKey != 0)
				{
					CPacket.TransmissionBuffer trans = new CPacket.TransmissionBuffer();
					trans.SetBytes(frame, 0);
					Crypt(trans.Buffer, (CPacket.EncodingMethod)trans.env.eflag == CPacket.EncodingMethod.EncodedCommon ? COMMON_KEY : m_sessionKey);
					Buffer.BlockCopy(trans.Buffer, 0, packet, 0, trans.Buffer.Length);
				}
				else
					Buffer.BlockCopy(frame, 0, packet, 0, size);

				ushort cmd = BitConverter.ToUInt16(packet, 2);
				if (cmd == (ushort)CCommand.CommonCommand.SESSION_KEY_REQUEST)
					SendSessionKey();
				else
					m_server.Dispatch(this, cmd, packet);
			}
		}
		catch (SocketException) {}
		catch (ObjectDisposedException) {}
		Close();
	}

	bool ReadFully(byte[] buf, int size, int offset = 0)
	{
		while (offset < size)
		{
			int n = m_socket.Receive(buf, offset, size - offset, SocketFlags.None);
			if (n <= 0)
				return false;
			offset += n;
		}
		return true;
	}

	void SendSessionKey()
	{
		CPacket.SessionKeyPacket packet = new CPacket.SessionKeyPacket();
		int key;
		lock (s_random)
			key = s_random.Next(1, int.MaxValue);
		packet.len = 4;
		packet.keyBlob = BitConverter.GetBytes(key ^ COMMON_KEY);
		Send(packet);	// 평문
		m_sessionKey = key;
	}

	static void Crypt(byte[] data, int key)
	{
		byte[] keys = BitConverter.GetBytes(key);
		for (int i = 0; i + 4 <= data.Length; i += 4)
		{
			for (int j = 0; j < 4; j++)
				data[i + j] ^= keys[j];
		}
	}

	public void Send(CPacket.MsgBase packet)
	{
		byte[] buffer = packet.GetBytes();
		if (m_sessionKey != 0)
		{
			CPacket.TransmissionBuffer trans = new CPacket.TransmissionBuffer();
			trans.Buffer = buffer;
			Crypt(trans.Buffer, m_sessionKey);
			buffer = trans.GetBytes();
		}
		lock (m_sendLock)
		{
			try
			{
				m_socket.Send(buffer);
			}
			catch (SocketException) {}
			catch (ObjectDisposedException) {}
		}
	}

	public void Send(ushort cmd)
	{
		CPacket.MsgBase packet = new CPacket.MsgBase();
		packet.h_cmd = cmd;
		Send(packet);
	}

	public void Fail(ushort cmd, uint errorCode)
	{
		CPacket.ResultFail packet = new CPacket.ResultFail();
		packet.h_cmd = cmd;
		packet.errorCode = errorCode;
		Send(packet);
	}

	public void Close()
	{
		bool wasOpen = m_server.Remove(this);
		try
		{
			m_socket.Close();
		}
		catch (Exception) {}
		if (wasOpen)
			m_server.OnClosed(this);
	}
}
