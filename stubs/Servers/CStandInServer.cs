// Stand-in (not the real server): listens on 127.0.0.1 and hands each request to the handler that names its h_cmd.
// A handler is a method of the subclass marked [CStandInHandler(cmd, ...)]; later files of a partial subclass add more.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

[AttributeUsage(AttributeTargets.Method)]
public class CStandInHandler : Attribute
{
	public ushort[] m_cmds;

	public CStandInHandler(params ushort[] cmds)
	{
		m_cmds = cmds;
	}
}

public abstract class CStandInServer
{
	public delegate void Handler(CStandInConnection conn, byte[] packet);

	protected CStandInData m_data;
	TcpListener m_listener;
	Dictionary<ushort, Handler> m_handlers = new Dictionary<ushort, Handler>();
	protected List<CStandInConnection> m_connections = new List<CStandInConnection>();

	public string m_name;

	protected CStandInServer(string name, CStandInData data, int port)
	{
		m_name = name;
		m_data = data;
		foreach (MethodInfo method in GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			CStandInHandler attr = method.GetCustomAttribute<CStandInHandler>();
			if (attr == null)
				continue;
			Handler handler = (Handler)Delegate.CreateDelegate(typeof(Handler), this, method);
			foreach (ushort cmd in attr.m_cmds)
				m_handlers[cmd] = handler;
		}
		m_listener = new TcpListener(IPAddress.Loopback, port);
		m_listener.Start();
		Thread thread = new Thread(Accept);
		thread.IsBackground = true;
		thread.Start();
	}

	void Accept()
	{
		try
		{
			while (true)
			{
				Socket socket = m_listener.AcceptSocket();
				socket.NoDelay = true;
				lock (m_connections)
					m_connections.Add(new CStandInConnection(this, socket));
			}
		}
		catch (SocketException) {}
		catch (ObjectDisposedException) {}
	}

	public void Dispatch(CStandInConnection conn, ushort cmd, byte[] packet)
	{
		Handler handler;
		if (!m_handlers.TryGetValue(cmd, out handler))
		{
			if (cmd != (ushort)CCommand.CommonCommand.HEART_BEAT)
				Console.Error.WriteLine(m_name + " stand-in: no handler for " + CCommand.CMD_to_String(cmd) + " (" + cmd + ")");
			return;
		}
		lock (m_data)
			handler(conn, packet);
	}

	public bool Remove(CStandInConnection conn)
	{
		lock (m_connections)
			return m_connections.Remove(conn);
	}

	public virtual void OnClosed(CStandInConnection conn)
	{
	}

	// 로그인한 유저의 연결들
	public List<CStandInConnection> Connections(uint uid)
	{
		List<CStandInConnection> list = new List<CStandInConnection>();
		lock (m_connections)
		{
			foreach (CStandInConnection conn in m_connections)
			{
				if (uid == 0 ? conn.m_uid != 0 : conn.m_uid == uid)
					list.Add(conn);
			}
		}
		return list;
	}

	public void Stop()
	{
		m_listener.Stop();
		List<CStandInConnection> list;
		lock (m_connections)
			list = new List<CStandInConnection>(m_connections);
		foreach (CStandInConnection conn in list)
			conn.Close();
	}

	protected static string Str(ushort[] field)
	{
		return CUtil.makeStrNick(field);
	}

	protected static T Read<T>(byte[] packet) where T : CPacket.MsgBase, new()
	{
		T pk = new T();
		pk.SetBytes(packet);
		return pk;
	}
}
