/*
 * Manages one TCP connection for a Unity component. It opens the connection in blocking or async
 * mode, runs a handshake, queues or sends outgoing packets, and splits incoming bytes into
 * packets. Update drives the work each frame: it finishes an async connect on the main thread,
 * sends heartbeats and polls for received data. SendPacket decides from the connection state
 * whether to queue a packet or number, encrypt and send it. The first versioned command after
 * connecting starts a version check or a session-key request, and queued packets are flushed once
 * the key arrives. Any send or receive error records the cause and calls disconnect, which resets
 * all per-connection state.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using UnityEngine;

/// <summary>
/// Base class for a named socket: the "MSG" socket starts its handshake with a version check, and
/// others go straight to the session-key request.
/// </summary>
public class CSocketBase : MonoBehaviour
{
    public enum ConnectResult
    {
        OFFLINE,
        NOT_REACHABLE,
        OK,
    }

    /// <summary>
    /// The order of these values matters. connected() tests &gt;= CONNECTED, and the error paths
    /// show the disconnect dialog only for the three handshake states after CONNECTED.
    /// </summary>
    enum ConnectState
    {
        DISCONNECTED,
        CONNECTING,
        CONNECTING_COMPLETE,
        CONNECTED,

        VERSION_CHECKING,   //메세지 서버 연결 시에만
        GET_SESSION_KEY,
        VERIFY_CONNECTED,
    }

    /// <summary>
    /// These negative codes go to CUtil.SaveDisconnectInfo in place of a SocketException error code
    /// when a non-socket exception ends the connection.
    /// </summary>
    enum DISCONNECT_ERROR
    {
        NONE = -1,   //정상 disconnect 가 일어나지 않은 error -> 서버에 보낼 필요 없음

        //non exception
        BUFFER_NULL = -2,            //receive buffer가 null
        OUT_RANGE = -3,              //out of range exception

        //exception
        SOCK_CLOSE = -4,     //socket이 강제로 치워져 버린 경우
    }

    public const int MESSAGE_SERVER_PORT = 30002;
    public const int GAME_SERVER_PORT = 30003;

    public const bool CRYPT_CONNECTION = true;

    //.............................................

    protected string NAME = "BASE";     //소켓 이름. 로그 메세지용

    protected CGlobal m_scpGlobal;

    /// <summary>
    /// Serialises ConnectCallBack, which runs on a thread-pool thread, against disconnect() while a
    /// connect is pending, so a reset can't interleave with the callback's state change.
    /// </summary>
    private object m_asyncConnectLock = new object();

    //.............................................

    public CMsgHandler m_msgHandler;

    protected Socket m_socket;
    /// <summary>
    /// Identifies the current pending connect. ConnectCallBack drops any result that doesn't match,
    /// so a callback from an earlier or closed attempt does nothing.
    /// </summary>
    protected IAsyncResult m_asyncConnect;

    /// <summary>
    /// Pre-incremented for every packet actually sent, so the first packet after a reset carries 1.
    /// </summary>
    private uint m_sequenceNum;

    //.............................................
    string m_IPAddress = "203.0.113.10";

    private ConnectState m_connectState;
    
    /// <summary>
    /// Once nonzero, every outgoing packet is encrypted and every incoming one decrypted. It is set
    /// only from the server's SESSION_KEY_OK packet and cleared on close.
    /// </summary>
    private int m_sessionKey;   //0이면 암호화 미 통과

    /// <summary>
    /// The heartbeat switch is turned on after an async connect and off on close; the timer holds
    /// seconds since the last heartbeat.
    /// </summary>
    private bool m_heartBeat;
    private float m_heartBeatTimer;

    //.............................................

    protected List<NetBuffer> m_packetList = new List<NetBuffer>();     //받은 데이터
    /// <summary>
    /// Queued while no packet can go out. ClearPacketList empties this list on disconnect.
    /// </summary>
    protected List<CPacket.MsgBase> m_waitSendDataList = new List<CPacket.MsgBase>();        //보내지 못한 데이터들
    /// <summary>
    /// Queued packets marked must. ClearPacketList does not empty this list, so these survive a
    /// disconnect and are retried on the next SendWaitPacket.
    /// </summary>
    protected List<CPacket.MsgBase> m_mustSendDataList = new List<CPacket.MsgBase>();        //보내지 못한 데이터들

    //recvBuff
    protected byte[] m_recvBuff = new byte[8192]; 
    /// <summary>
    /// Count of unparsed bytes at the start of m_recvBuff. A partial packet left from an earlier
    /// read stays at the front until the rest arrives.
    /// </summary>
    protected int m_recvFar = 0;	// 데이터가 채워진길이.

    //.............................................

    public void SetIPAddress(string strIPAddress)
    {
        m_IPAddress = strIPAddress;
    }

    public void SetIPAddress(uint uiIPAddress)
    {
        // Both overloads store the address as a string; the numeric forms are converted with
        // CUtil.
        m_IPAddress = CUtil.LongToIPAddress(uiIPAddress);
    }

    public uint GetIPAddress()
    {
        return CUtil.IPAddressToLong(m_IPAddress);
    }

    /// <summary>
    /// Caches the CGlobal component, which receivePacket needs to call ResetAll when it sees a
    /// packet size out of range.
    /// </summary>
    void Start()
    {
        GameObject tempObject = GameObject.Find("GlobalObject");
        m_scpGlobal = (CGlobal)tempObject.GetComponent(typeof(CGlobal));
    }

    void OnApplicationQuit()
    {
        disconnect();
    }

    //버전체크요청을 보낸다. connected 상태가 되는 시점은 여기.
    void RequestVersionCheck()
    {
        // The state is set before sending so that SendPacket's VERSION_CHECKING case lets this
        // request through while other packets queue behind it.
        m_connectState = ConnectState.VERSION_CHECKING;
        CPacket.MsgCheckVersionRequest packet = new CPacket.MsgCheckVersionRequest();
        SendPacket(packet, packet.h_psize);
    }

    //게임서버에서 버전체크 성공 했을 때 호출됨
    public void VersionCheckSuccess()
    {
        // Called after the server confirms the version; continues the handshake with the
        // session-key request.
        RequestSessionKey();
    }

    void RequestSessionKey()
    {
        // As with the version check, the state changes first so that only SESSION_KEY_REQUEST
        // passes SendPacket and everything else queues.
        m_connectState = ConnectState.GET_SESSION_KEY;
        CPacket.MsgBase packet = new CPacket.MsgBase();
        packet.h_cmd = (ushort)CCommand.CommonCommand.SESSION_KEY_REQUEST;
        // The decrement after sending lets the next packet reuse this request's number: for
        // example, with the counter at 4 the request goes out as 5, the counter drops back to 4,
        // and the next packet is again sent as 5.
        SendPacket(packet, packet.h_psize);

        //클라는 서버가 보낸 시퀀스넘을 아니까... 세션키 요청했던 패킷은 리플레이방지와 무관하니까... 뻥튀기
        m_sequenceNum--;
    }

    /// <summary>
    /// Called directly from receivePacket while no key is set. It derives the session key, moves to
    /// VERIFY_CONNECTED and flushes every waiting packet, so these now go out encrypted.
    /// </summary>
    void OnSessionkey(NetBuffer msg)
    {
        CPacket.SessionKeyPacket packet = new CPacket.SessionKeyPacket();
        packet.SetBytes(msg.mBuff);

        // A wrong length is only logged; the first four bytes of keyBlob are still read as the
        // key.
        if (packet.len != 4)
            CUtil.LogError("key size wrong : " + packet.len);

        m_sessionKey = BitConverter.ToInt32(packet.keyBlob, 0);
        m_sessionKey ^= 1108;

        m_connectState = ConnectState.VERIFY_CONNECTED;
        CUtil.Log("# " + NAME + " # S -> C : " + CCommand.CommonCommand.SESSION_KEY_OK);
        SendWaitPacket(false);
    }

	// Update is called once per frame
	protected void Update () 
    {
        // ConnectCallBack only sets CONNECTING_COMPLETE on its own thread. The follow-up work
        // (flushing, heartbeat, login hook) runs here on the main thread.
        if (m_connectState == ConnectState.CONNECTING_COMPLETE)
            OnAsyncConnected();

        SendHeartBeat();

        receivePacket();
    }

    /// <summary>
    /// Marks the socket connected, sends only packets that need no version check, starts the
    /// heartbeat and lets the subclass continue its login.
    /// </summary>
    void OnAsyncConnected()
    {
        CUtil.Log(NAME + " open AsyncSocket End : " + m_IPAddress, CUtil.eLogType.eLT_NORMAL, true);

        m_connectState = ConnectState.CONNECTED;

        // Passing true holds back versioned packets. Any must packet that still needs the
        // handshake is queued again by SendPacket, and that starts the handshake.
        SendWaitPacket(true);

        SetHeartBeat(true);

        //로그인 프로세스 계속 진행
        on_connecting_ok();
    }

    /// <summary>
    /// Hook for subclasses; the base version does nothing and returns true.
    /// </summary>
    protected virtual bool on_connecting_ok()
    {
        return true;
    }


    //버퍼에 보내지 못한 것을 보관한다.
    void PushSendWaitPacket(CPacket.MsgBase packet, bool must)
    {
        if (must)
        {
            m_mustSendDataList.Add(packet);
        }
        else
        {
            m_waitSendDataList.Add(packet);
        }

        CUtil.Log("packet wait - " + CCommand.CMD_to_String(packet.h_cmd));
    }

    /// <summary>
    /// Sends queued packets in order. A packet that is sent is removed without advancing the index;
    /// a packet held back by the filter is skipped.
    /// </summary>
    void SendWaitPacket(bool nonVersionPacketOnly)
    {
        CUtil.Log("send all wait packet");

        if (!connected())
        {
            CUtil.LogError("can't send wait packet! state is " + m_connectState);
            return;
        }

        //non version packet
        int i = 0;
        while (i < m_waitSendDataList.Count)
        {
            if (nonVersionPacketOnly && !CCommand.IsNonVersionCommand(m_waitSendDataList[i].h_cmd))
            {
                i++;
                continue;
            }

            SendPacket(m_waitSendDataList[i]);
            m_waitSendDataList.RemoveAt(i);
        }

        //must packet
        List<CPacket.MsgBase> tempList = m_mustSendDataList;
        // The must list is swapped for a new one before sending, because SendPacket can add these
        // packets back to m_mustSendDataList. Re-queued packets then wait for a later flush
        // instead of changing the list being iterated.
        m_mustSendDataList = new List<CPacket.MsgBase>();

        foreach(CPacket.MsgBase packet in tempList)
        {
            SendPacket(packet, true);
        }
    }

    /// <summary>
    /// Returns false on any exception from Socket.Send. Before that it records the cause, shows the
    /// disconnect dialog if the handshake had begun, and disconnects.
    /// </summary>
    bool BaseSendPacket(byte[] buffer, int size, SocketFlags flag)
    {
        //패킷 보내기 시도
        try
        {
            m_socket.Send(buffer, size, flag);
        }
        catch (Exception e)
        {
            if (e is SocketException)
            {
                NetworkExceptionLog(e as SocketException, "BaseSendPacket");
            }
            else if (e is ArgumentNullException)
            {
                CUtil.SaveDisconnectInfo((int)DISCONNECT_ERROR.BUFFER_NULL, "BaseSendPacket");
            }
            else if (e is ArgumentOutOfRangeException)
            {
                CUtil.SaveDisconnectInfo((int)DISCONNECT_ERROR.OUT_RANGE, "BaseSendPacket");
            }
            else if (e is ObjectDisposedException)
            {
                CUtil.SaveDisconnectInfo((int)DISCONNECT_ERROR.SOCK_CLOSE, "BaseSendPacket");
            }

            if (m_connectState > ConnectState.CONNECTED)
                m_msgHandler.ShowDialog(true, CDialog.eDLG_ID.eDID_SOCKET_DISCONNECT, CStringTable.GetString("ST_DISCONNECTED"));

            disconnect();

            return false;
        }

        return true;
    }

    public bool SendPacket(UInt16 cmd)
    {
        CPacket.MsgBase msg = new CPacket.MsgBase();
        msg.h_cmd = cmd;

        return SendPacket(msg);
    }

    public bool SendPacket(CPacket.MsgBase packet, int iSize)
    {
        return SendPacket(packet);
    }

    public bool SendPacket(CPacket.MsgBase packet)
    {
        return SendPacket(packet, false);
    }
    
    /// <summary>
    /// Central send path. DISCONNECTED: queues must packets and returns false. CONNECTING states:
    /// queues and returns true. CONNECTED: sends non-version commands and queues the rest while
    /// starting the handshake. VERSION_CHECKING and GET_SESSION_KEY: pass only their own request.
    /// VERIFY_CONNECTED: sends everything.
    /// </summary>
    public bool SendPacket(CPacket.MsgBase packet, bool must)
    {
        // 연결되지 않았다..
        switch (m_connectState)
        {
            case ConnectState.DISCONNECTED:
                if (must)
                {
                    PushSendWaitPacket(packet, must);
                }
                return false;
            case ConnectState.CONNECTING:
            case ConnectState.CONNECTING_COMPLETE:
                PushSendWaitPacket(packet, must);
                return true;
            case ConnectState.CONNECTED:
                // Only the first versioned packet sends the request: the state then leaves
                // CONNECTED, so later ones are caught by the handshake cases and queue silently.
                if (!CCommand.IsNonVersionCommand(packet.h_cmd))    //버전체크 없이도 보낼 수 있는 패킷
                {
                    PushSendWaitPacket(packet, must);
                    
                    //일단 버전체크 요청을 보냄.
                    if (NAME == "MSG")
                        RequestVersionCheck();
                    else
                        RequestSessionKey();

                    return true;
                }
                break;

            case ConnectState.VERSION_CHECKING:
                if (packet.h_cmd != (ushort)CCommand.MessageServerCommand.MSG_VERSION_CHECK_REQUEST)    //버전체크 요청 패킷만 보낼 수 있고 나머지는 버퍼에 쌓아 둠
                {
                    PushSendWaitPacket(packet, must);
                    return true;
                }
                break;

            case ConnectState.GET_SESSION_KEY:
                if (packet.h_cmd != (ushort)CCommand.CommonCommand.SESSION_KEY_REQUEST)
                {
                    PushSendWaitPacket(packet, must);
                    return true;
                }
                break;
        }


        // The sequence number is set before serialising so it is part of the bytes, and encryption
        // is applied to the numbered bytes.
        packet.h_sequenceNum = ++m_sequenceNum;
        byte[] buffer = packet.GetBytes();

        if (m_sessionKey != 0)
            buffer = EncryptPacket(buffer);

        // 패킷 보내기 시도
        if (!BaseSendPacket(buffer, buffer.Length, SocketFlags.None))
        {
            // A failed send has already disconnected; a must packet is kept for the next
            // connection, anything else is dropped.
            if (must)
            {
                PushSendWaitPacket(packet, must);
            }
            return false;
        }

        // Ping and heartbeat packets are left out of the log, since they repeat constantly.
        if (packet.h_cmd != (ushort)CCommand.MessageServerCommand.MSG_PING_TEST 
            && packet.h_cmd != (ushort)CCommand.CommonCommand.HEART_BEAT)
        { 
                CUtil.Log("# " + NAME + " # C -> S : " + CCommand.CMD_to_String(packet.h_cmd), CUtil.eLogType.eLT_NORMAL, true);
        }

        return true;
    }

    /// <summary>
    /// Called every frame. Subtracting 15 instead of resetting keeps the period steady: 14.9 plus a
    /// 0.2 frame gives 15.1, one heartbeat goes out, and 0.1 carries over.
    /// </summary>
    public bool SendHeartBeat()
    {
        if (m_heartBeat)
        {
            m_heartBeatTimer += Time.deltaTime;
            if (m_heartBeatTimer >= 15.0f)
            {
                m_heartBeatTimer -= 15.0f;

                CPacket.MsgBase packet = new CPacket.MsgBase();
                packet.h_cmd = (ushort)CCommand.CommonCommand.HEART_BEAT;

                return SendPacket(packet, packet.h_psize);
            }
        }

        return true;
    }

    /// <summary>
    /// Reads whatever is available without blocking for long and turns every complete packet in the
    /// buffer into a NetBuffer on m_packetList. A trailing partial packet is kept for the next
    /// call.
    /// </summary>
    protected void receivePacket()
    {
        if (!connected())
        {
            return;
        }

        //패킷 받기 시도 전 소켓을 체크한다.
        try
        {
            // Poll's timeout is in microseconds, so each frame waits at most one millisecond for
            // data.
            if (m_socket.Poll(1000, SelectMode.SelectRead) == false)
                return;
        }
        catch (Exception e)
        {
            if (e is SocketException)
            {
                NetworkExceptionLog(e as SocketException, "receivePacket_poll");
            }
            else if (e is ObjectDisposedException)
            {
                CUtil.SaveDisconnectInfo((int)DISCONNECT_ERROR.SOCK_CLOSE, "receivePacket_poll");
            }

            if (m_connectState > ConnectState.CONNECTED)
                m_msgHandler.ShowDialog(true, CDialog.eDLG_ID.eDID_SOCKET_DISCONNECT, CStringTable.GetString("ST_DISCONNECTED"));

            disconnect();
            return;
        }



        //패킷 받기 시도
        int recvSize = 0;
        try
        {
            // This fits the 8192-byte buffer. Leftover bytes are always fewer than one packet's
            // size (at most 4096), so m_recvFar is at most 4095 here.
            recvSize = m_socket.Receive(m_recvBuff, m_recvFar, 4096, SocketFlags.None);
        }
        catch (Exception e)
        {
            if (e is SocketException)
            {
                NetworkExceptionLog(e as SocketException, "receivePacket_Receive");
            }
            else if (e is ArgumentNullException)
            {
                CUtil.SaveDisconnectInfo((int)DISCONNECT_ERROR.BUFFER_NULL, "receivePacket_Receive");
            }
            else if (e is ArgumentOutOfRangeException)
            {
                CUtil.SaveDisconnectInfo((int)DISCONNECT_ERROR.OUT_RANGE, "receivePacket_Receive");
            }
            else if (e is ObjectDisposedException)
            {
                CUtil.SaveDisconnectInfo((int)DISCONNECT_ERROR.SOCK_CLOSE, "receivePacket_Receive");
            }

            if (m_connectState > ConnectState.CONNECTED)
                m_msgHandler.ShowDialog(true, CDialog.eDLG_ID.eDID_SOCKET_DISCONNECT, CStringTable.GetString("ST_DISCONNECTED"));

            disconnect();
            return;
        }



        if (recvSize <= 0)
            return;

        
        m_recvFar += recvSize; 

        // readSize 는 cmd 가 제대로 정리된 패킷의 단위.
        int lenFar = m_recvFar;
        // readSize is the offset of the next packet to parse; lenFar is how many unparsed bytes
        // remain from there.
        int readSize = 0;

        // 잘못된 packet 사이즈가 나왔을 경우의 비상 탈출 변수.
        const int MAX_IN_PAKET_SIZE = 4096;
        const int MIN_IN_PACKET_SIZE = 8;

        // Each packet starts with a 2-byte total size that includes the header, so two bytes are
        // needed before a packet can be measured.
        while (lenFar >= 2)	// 최소한 사이즈를 파악할수있어야..
        {
            UInt16 msg_size = BitConverter.ToUInt16(m_recvBuff, readSize);       // 패킷 사이즈 읽기

            // A size outside 8..4096 means the stream can't be framed. ResetAll is called and
            // nothing from this read is consumed.
            if (msg_size > MAX_IN_PAKET_SIZE || msg_size < MIN_IN_PACKET_SIZE)
            {
                CUtil.LogError("wrong packet size : " + msg_size);
                m_scpGlobal.ResetAll();
                return;
            }

            // Example: with 30 bytes buffered and packets of 12 and 20 bytes, the first is parsed
            // and 18 bytes are left. Since 18 < 20, the loop stops, the 18 bytes move to the front
            // and m_recvFar becomes 18.
            if (lenFar < msg_size)		// 한개의 메세지가 채워질만큼만 읽어오자.. 암튼 여기선 무조건 하나의 메세지를 받는다!
                break;

            NetBuffer packet = new NetBuffer();

            // Decryption starts at the packet's offset inside m_recvBuff, and the result is copied
            // whole into the new NetBuffer.
            if (m_sessionKey != 0)
            {
                byte[] temp = DecryptPacket(m_recvBuff, readSize);
                Buffer.BlockCopy(temp, 0, packet.mBuff, 0, temp.Length);
            }
            else
            {
                Buffer.BlockCopy(m_recvBuff, readSize, packet.mBuff, 0, msg_size);
            }

            //세션키는 특별하다! 받는 즉시 패킷큐에 넣지 않고 처리
            if (m_sessionKey == 0)
            {
                // The key packet is handled here rather than later from the queue, so packets
                // after it in the same read are already decrypted with the new key. It is still
                // added to m_packetList below.
                UInt16 cmd = BitConverter.ToUInt16(packet.mBuff, 2);
                if(cmd == (ushort)CCommand.CommonCommand.SESSION_KEY_OK)
                {
                    OnSessionkey(packet);
                }
            }

            m_packetList.Add(packet);

            readSize += msg_size;
            lenFar -= msg_size;
        }

        // 메세지를 읽었으면 그 길이만큼 삭제해준다.
        if (readSize > 0)
        {
            // Unparsed bytes are moved to the start of the buffer so the next Receive appends
            // after them at m_recvFar.
            if (readSize < m_recvFar)
            {
                Buffer.BlockCopy(m_recvBuff, readSize, m_recvBuff, 0, m_recvFar - readSize);
                CUtil.Log("! receivePacket() : readSize < RecvFar ");
                CUtil.Log("! readSize " + readSize + " RecvFar " + m_recvFar + " size " + (m_recvFar - readSize));
            }

            m_recvFar -= readSize;
        }

        return;
    }


    /// <summary>
    /// Runs on a thread-pool thread when BeginConnect finishes. It only acts if this is still the
    /// current attempt and the state is still CONNECTING.
    /// </summary>
    void ConnectCallBack(IAsyncResult asyncResult)
    {
        lock (m_asyncConnectLock)
        {
            if (m_asyncConnect == null || m_asyncConnect != asyncResult)
                return;

            if (m_connectState == ConnectState.CONNECTING)
            {
                try
                {
                    // EndConnect throws if the connection failed. The socket is then dropped and
                    // the state returns to DISCONNECTED without reporting to the server.
                    m_socket.EndConnect(asyncResult);    //여기서 connect 성공/실패 체크
                }
                catch (Exception e)
                {
                    //에러 로그
                    if (e is SocketException)
                    {
                        NetworkExceptionLog(e as SocketException, "ConnectCallBack", false);
                    }

                    m_socket = null;
                    m_connectState = ConnectState.DISCONNECTED;
                    return;
                }

                m_connectState = ConnectState.CONNECTING_COMPLETE;  //커넥트가 끝났는지를 뒤에서 확인할 수 있도록 변수 할당
                //여기서 순간적으로 연결 성공했다고 seq 바로 떨어지니까 메세지 처리에서 안바로 떨어지게
                return;
            }
        }
    }

    /// <summary>
    /// Starts a non-blocking connect after dropping any previous connection. OK means only that the
    /// attempt began; success shows up later as CONNECTING_COMPLETE.
    /// </summary>
    public ConnectResult openSocketAsync(int iPort)
    {
        disconnect();

        if (PlugInManager.GetNetworkReachable() == PlugInManager.eNetworkReachable.eNR_NONE)
        {
            return ConnectResult.OFFLINE;
        }

        try
        {
            m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPAddress ip = IPAddress.Parse(m_IPAddress);
            IPEndPoint ipep = new IPEndPoint(ip, iPort);
            // Send calls time out after 4000 ms, and Close lingers up to 10 seconds to flush
            // unsent data.
            m_socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 4000);
            LingerOption lingerOption = new LingerOption(true, 10);
            m_socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, lingerOption);

            // CONNECTING is set before BeginConnect so that packets sent meanwhile are queued and
            // the callback finds the state it expects.
            m_connectState = ConnectState.CONNECTING;
            m_asyncConnect = m_socket.BeginConnect(ipep, new AsyncCallback(ConnectCallBack), null);
        }
        catch (Exception e)
        {
            if (e is SocketException)
            {
                NetworkExceptionLog(e as SocketException, "openSocketAsync", false);
            }

            m_socket = null;
            m_connectState = ConnectState.DISCONNECTED;
            return ConnectResult.NOT_REACHABLE;
        }

        CUtil.Log(NAME + " open AsyncSocket Begin : " + m_IPAddress, CUtil.eLogType.eLT_NORMAL, true);
        return ConnectResult.OK;
    }

    /// <summary>
    /// Blocking connect. It sets CONNECTED directly, so the Update path that flushes waiting
    /// packets and starts the heartbeat does not run for this socket.
    /// </summary>
    public ConnectResult openSocket(int iPort)
    {
        disconnect();

        if (PlugInManager.GetNetworkReachable() == PlugInManager.eNetworkReachable.eNR_NONE)
        {
            return ConnectResult.OFFLINE;
        }

        try
        {
            m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPAddress ip = IPAddress.Parse(m_IPAddress);
            IPEndPoint ipep = new IPEndPoint(ip, iPort);
            m_socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 4000);
            LingerOption lingerOption = new LingerOption(true, 10);
            m_socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, lingerOption);

            m_socket.Connect(ipep);
        }
        catch (Exception e)
        {
            if (e is SocketException)
            {
                NetworkExceptionLog(e as SocketException, "openSocket", false);
            }

            m_socket = null;
            return ConnectResult.NOT_REACHABLE;
        }

        CUtil.Log(NAME + " open Socket : " + m_IPAddress, CUtil.eLogType.eLT_NORMAL, true);
        m_connectState = ConnectState.CONNECTED;
        return ConnectResult.OK;
    }

    
    /// <summary>
    /// Turns a failed ConnectResult into a notice dialog; OK shows nothing.
    /// </summary>
    public void on_login_fail(ConnectResult status)
    {
        // 한번 접속이 종료된후엔 다시 접속하도록 ACTION VALUE 를 셋팅해준다.
        if (status == ConnectResult.OFFLINE)
        {
            m_msgHandler.ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_NETWORK_NOT_AVAILABLE"));
        }
        else if (status == ConnectResult.NOT_REACHABLE)
        {
            m_msgHandler.ShowDialog(true, CDialog.eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_CONNECT_FAIL"));
        }
    }


    void closeSyncSocket()
    {
        if (m_connectState == ConnectState.DISCONNECTED)
            return;

        if (m_socket != null)
        {
            m_socket.Close();
        }

        m_socket = null;
        m_asyncConnect = null;

        m_sequenceNum = 0;

        m_connectState = ConnectState.DISCONNECTED;
        m_sessionKey = 0;
        m_heartBeat = false;
        m_heartBeatTimer = 0;

        ClearPacketList();

        CUtil.Log(NAME + " close Socket : " + m_IPAddress);
    }

    /// <summary>
    /// Does nothing once DISCONNECTED. Otherwise it closes the socket and resets sequence, key,
    /// heartbeat, state and received-byte count, so a new connection starts from a clean buffer.
    /// </summary>
    void closeSocket()
    {
        if (m_connectState == ConnectState.DISCONNECTED)
            return;

        if (m_socket != null)
        {
            m_socket.Close();
        }

        m_socket = null;

        m_asyncConnect = null;

        m_recvFar = 0;

        m_sequenceNum = 0;

        m_connectState = ConnectState.DISCONNECTED;
        m_sessionKey = 0;
        m_heartBeat = false;
        m_heartBeatTimer = 0;

        ClearPacketList();

        CUtil.Log(NAME + " close Socket : " + m_IPAddress);
    }

    /// <summary>
    /// While a connect is pending, the reset runs under the connect lock. A callback arriving
    /// afterwards finds m_asyncConnect null and returns.
    /// </summary>
    protected void disconnect()
    {
        if (connecting())
        {
            lock (m_asyncConnectLock)
            {
                closeSocket();
            }
        }
        else
        {
            closeSocket();
        }
    }

    /// <summary>
    /// Clears received packets and the ordinary wait queue, but not the must queue.
    /// </summary>
    public virtual void ClearPacketList()
    {
        m_packetList.Clear();
        m_waitSendDataList.Clear();
    }

    public void SetHandler(CMsgHandler handler)
    {
        m_msgHandler = handler;
    }

    //연결되었다...
    public bool connected()
    {
        // True for CONNECTED and every handshake state after it.
        return m_connectState >= ConnectState.CONNECTED;
    }

    //connecting...
    public bool connecting()
    {
        return (m_connectState == ConnectState.CONNECTING || m_connectState == ConnectState.CONNECTING_COMPLETE);
    }

    protected void SetHeartBeat(bool bValue)
    {
        m_heartBeat = bValue;
    }


    //....................................................

    private void Crypt(byte[] data, int key)
    {
        // XORs the data with the four bytes of key, repeated. Only whole 4-byte groups are
        // touched: for 10 bytes, bytes 0..7 change and bytes 8..9 stay as they are. Because XOR
        // undoes itself, the same routine encrypts and decrypts.
        byte[] keys = BitConverter.GetBytes(key);
        int loop = data.Length / keys.Length;

        for (int i = 0; i < loop; i++)
        {
            for (int j = 0; j < keys.Length; j++)
            {
                data[(i * keys.Length) + j] ^= keys[j];
            }
        }
    }

    private void CryptPacket(CPacket.TransmissionBuffer trans)
    {
        //WARN : 게임서버는 암호가 필요한 게임룸이 하나여도 세션키 요청과 끝나기 전까진 명령 못함

        if (m_sessionKey == 0)
            CUtil.LogError("CPacket.INVALID_SESSION_KEY");

        if (trans.Buffer.Length <= 0)
        {
            CUtil.LogError("Encode " + trans.env.eflag + " size " + trans.env.esize + " : EncryptPacket() failed");
        }

        int key = 0;

        // The key comes from the envelope flag: individual encoding uses the session key, common
        // encoding a fixed constant. Plaintext or an unknown flag only logs an error, and Crypt
        // still runs with key left at 0.
        switch ((CPacket.EncodingMethod)trans.env.eflag)
        {
            case CPacket.EncodingMethod.EncodedIndividual:
                key = m_sessionKey;
                break;

            case CPacket.EncodingMethod.EncodedCommon:
                key = 1108;
                break;

            case CPacket.EncodingMethod.EncodedPlaintext:
            default:
                CUtil.LogError("Encode " + trans.env.eflag + " size " + trans.env.esize + " : EncryptPacket() failed");
                break;
        }

        Crypt(trans.Buffer, key);
    }

    /// <summary>
    /// Wraps the serialised packet in a TransmissionBuffer, encrypts its Buffer in place and
    /// returns the wrapper's serialised form, which is what goes on the wire.
    /// </summary>
    byte[] EncryptPacket(byte[] data)
    {
        CPacket.TransmissionBuffer trans = new CPacket.TransmissionBuffer();
        trans.Buffer = data;
        CryptPacket(trans);

        return trans.GetBytes();
    }

    /// <summary>
    /// Parses a TransmissionBuffer from the received bytes at offset and returns its payload after
    /// the in-place XOR.
    /// </summary>
    byte[] DecryptPacket(byte[] data, int offset)
    {
        CPacket.TransmissionBuffer trans = new CPacket.TransmissionBuffer();
        trans.SetBytes(data, offset);
        CryptPacket(trans);

        return trans.Buffer;
    }

    void NetworkExceptionLog(SocketException e, string position)
    {
        NetworkExceptionLog(e, position, true);
    }

    /// <summary>
    /// Closes the socket before logging. Connect paths pass false so failed attempts are logged
    /// locally but not passed to SaveDisconnectInfo.
    /// </summary>
    void NetworkExceptionLog(SocketException e, string position, bool sendServer)
    {
        m_socket.Close();
        if(sendServer)
            CUtil.SaveDisconnectInfo(e.ErrorCode, "Socket Exception:" + position);

        CUtil.Log(e.Message + " Error code: " + e.ErrorCode + "in " + position, CUtil.eLogType.eLT_ERROR, true);
    }
}
