// Stand-in (not the real servers): starts the message-server and game-server stand-ins on 127.0.0.1:30002 and :30003.
// `dotnet run --project stubs/Servers -- [DATAFOLDER] [--version N]`; runs until standard input closes or Ctrl-C.
// Lines on standard input: `notice TEXT` (system message to every logged-in player), `restrict ACCOUNT` (restriction
// alert), `version N` (current client version of the version check).
using System;
using System.Threading;

public class CStandInServers : IDisposable
{
	public CStandInData m_data;
	public CMessageServerStandIn m_message;
	public CGameServerStandIn m_game;

	public static CStandInServers Start(string dataFolder, int version = 0)
	{
		CStandInServers servers = new CStandInServers();
		servers.m_data = CStandInData.Load(dataFolder);
		if (version != 0)
			servers.m_data.version = version;
		servers.m_message = new CMessageServerStandIn(servers.m_data);
		servers.m_game = new CGameServerStandIn(servers.m_data);
		return servers;
	}

	public void Dispose()
	{
		m_message.Stop();
		m_game.Stop();
		CStandInMatch.Of(m_data).Stop();
	}

	static void Main(string[] args)
	{
		string folder = null;
		int version = 0;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--version" && i + 1 < args.Length)
				version = int.Parse(args[++i]);
			else
				folder = args[i];
		}
		using (CStandInServers servers = Start(folder, version))
		{
			Console.Error.WriteLine("stand-in servers on 127.0.0.1:" + CSocketBase.MESSAGE_SERVER_PORT + " and :" + CSocketBase.GAME_SERVER_PORT
				+ (folder == null ? " (data in memory)" : " (data in " + folder + ")"));
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e) { e.Cancel = true; stop.Set(); };
			Thread input = new Thread(delegate()
			{
				string line;
				while ((line = Console.ReadLine()) != null)
					servers.m_message.Command(line);
				stop.Set();
			});
			input.IsBackground = true;
			input.Start();
			stop.WaitOne();
		}
	}
}
