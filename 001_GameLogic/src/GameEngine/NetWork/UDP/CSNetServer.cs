using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using GameEngine.NetWork.TCP;

namespace GameEngine.NetWork.UDP
{
    /// <summary>
    /// 封装了对Socket的操作
    /// </summary>
    public class CSNetServer
    {
        /// <summary>
        /// Listening TCP socket; set to null by ShutDown, which the accept and receive paths check
        /// before using it.
        /// </summary>
        private Socket m_listenSocket;
        private IPEndPoint m_localEP;
        
        /// <summary>
        /// One accept args object reused for every accept, so only one accept is ever outstanding.
        /// </summary>
        private SocketAsyncEventArgs m_saeaAccept;
        private CSRecvMsgBuffer m_recvMsgBuffer;
        
        private int m_curConn;              //当前连接数
        private int m_maxConn;              //最大连接数

        /// <summary>
        /// Binds at construction but does not listen; Listen must be called to start accepting.
        /// </summary>
        public CSNetServer(int defaultport, int maxConn)
        {
            m_saeaAccept = new SocketAsyncEventArgs();
            m_saeaAccept.Completed += OnAccepted;

            // Taken from the shared buffer pool at size 65535 and returned at the same size in
            // ShutDown.
            m_recvMsgBuffer = CSRecvMsgBuffer.Pop(65535);

            m_curConn = 0;
            m_maxConn = maxConn;

            Bind(defaultport);
        }

        //获取本机IP
        public IPAddress GetLocalIp()
        {
            string hostName = Dns.GetHostName();
            IPHostEntry ip = Dns.GetHostEntry(hostName);
            // Takes the first IPv4 address the host resolves to, as the listen socket is IPv4 (a host
            // with none keeps its first address, which Bind refuses); the server binds only there.
            IPAddress localIp = Array.Find(ip.AddressList, a => a.AddressFamily == AddressFamily.InterNetwork) ?? ip.AddressList[0];

            return localIp;
        }

        //绑定ip
        public void Bind(int defaultport)
        {
            m_listenSocket = new Socket(AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, ProtocolType.Tcp);

            //在默认端口到65535中遍历
            for (int port = defaultport; port <= 65535; port++)
            {
                try
                {
                    m_localEP = new IPEndPoint(GetLocalIp(), port);
                    m_listenSocket.Bind(m_localEP);
                }
                catch (SocketException e)
                {
                    // At port 65535 every port has failed, so the socket is shut down instead of
                    // trying further.
                    if (port >= 65535)
                    {
                        ShutDown();
                        Debug.LogError("没有可用的端口号！");
                        break;
                    }
                    else if (e.SocketErrorCode == SocketError.AddressAlreadyInUse)      //该端口号已被占用，继续遍历
                    {
                        // Only an address-in-use error moves on to the next port; any other socket
                        // error stops the search.
                        continue;
                    }
                    else
                    {
                        ShutDown();
                        Debug.LogError(e.SocketErrorCode);
                        break;
                    }
                }

                // Reached only after a successful Bind.
                break;
            }
        }

        public void Listen()
        {
            try
            {
                // Backlog of 10 pending connections.
                m_listenSocket.Listen(10);
                Debug.Log("StartServer, ipe : " + m_localEP);
            }
            catch (Exception e)
            {
                ShutDown();
                Debug.LogError(e.Message);
            }

            // Runs even if Listen failed; Accept skips the call when ShutDown has set the socket
            // to null.
            Accept();
        }

        //等待客户端连接
        public void Accept()
        {
            Debug.Log("AcceptAsync");
            try
            {
                // The reused args still hold the previous connection's socket; AcceptAsync needs
                // it cleared so that it accepts on a new socket.
                m_saeaAccept.AcceptSocket = null;
                // AcceptAsync returns false when it completed synchronously, in which case
                // Completed is not raised and the handler must be called here.
                if (m_listenSocket != null && m_listenSocket.AcceptAsync(m_saeaAccept) == false)
                {
                    OnAccepted(this, m_saeaAccept);
                } 
            }
            catch (Exception e)
            {
                ShutDown();
                Debug.LogError(e.Message);
            }
        }

        //接受客户端的连接请求
        public void OnAccepted(object s, SocketAsyncEventArgs e)
        {
            if (e.SocketError == SocketError.Success)
            {
                Debug.Log("OnConnectRequest, 对方地址：" + e.AcceptSocket.RemoteEndPoint);

                // Counts open connections; OnDataReceived decrements it when a connection closes.
                int curConn = Interlocked.Increment(ref m_curConn);    //当前连接数+1

                // Each connection gets its own receive args, bound to the socket this accept
                // produced, so a receive still pending on an earlier connection is not reused.
                SocketAsyncEventArgs saeaRecv = new SocketAsyncEventArgs();
                saeaRecv.Completed += OnDataReceived;
                // Fixed 4096-byte receive buffer, reused for every receive on this connection.
                saeaRecv.SetBuffer(new byte[4096], 0, 4096);  //先定4k，同TCP
                saeaRecv.AcceptSocket = e.AcceptSocket;
                Receive(saeaRecv);  //开始接收数据

                // Once maxConn connections are open, no further accept is posted until one closes.
                if (curConn < m_maxConn)
                {
                    Accept();   //继续等待下个客户端连接
                }
                else
                {
                    Debug.Log("达到最大连接数，不再响应其他连接请求！");
                }
            }
            else
            {
                Debug.LogError("OnAccepted, " + e.SocketError);
            }   
        }

        public void Receive(SocketAsyncEventArgs saeaRecv)
        {
            try
            {
                // A false return means the receive completed synchronously, so the handler is
                // invoked directly.
                if (m_listenSocket != null && saeaRecv.AcceptSocket.ReceiveAsync(saeaRecv) == false)
                {
                    OnDataReceived(this,  saeaRecv);
                }
            }
            catch (Exception e)
            {
                ShutDown();
                Debug.LogError("Receive failed!" + e.Message);
            }
        }

        public void OnDataReceived(object s, SocketAsyncEventArgs e)
        {
            Debug.Log("OnDataReceived");
            switch (e.SocketError)
            {
                case System.Net.Sockets.SocketError.Success:
                    // Zero bytes with Success means the peer closed; no further receive is posted.
                    if (e.BytesTransferred > 0)     //接收长度>0
                    {
                        Debug.Log("OnDataReceived Success");

                        //接收下次数据
                        Receive(e);
                        break;
                    }
                    goto case System.Net.Sockets.SocketError.ConnectionReset;

                case System.Net.Sockets.SocketError.ConnectionReset:
                    // The connection is closed and its slot freed; when the limit had stopped
                    // accepting, an accept is posted again.
                    e.AcceptSocket.Close();
                    if (Interlocked.Decrement(ref m_curConn) == m_maxConn - 1)
                    {
                        Accept();
                    }
                    break;
            }
        }

        public int Send(byte[] bytes)
        {  
            return -1;
        }

        /// <summary>
        /// Closes the listen socket and returns the receive buffer; a second call, after an earlier
        /// error already shut down, finds the socket null and does nothing.
        /// </summary>
        public void ShutDown() 
        {
            if (m_listenSocket == null)
            {
                return;
            }
            try 
            {
                // disables sends and receives on a Socket. 
                if (m_listenSocket.Connected)
                {
                    Debug.Log("关闭战斗服！");
                    m_listenSocket.Shutdown(SocketShutdown.Both);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("CloseSocket failed!" + e.Message);
            }
            finally
            {
                m_listenSocket.Close();
                m_listenSocket = null;

                CSRecvMsgBuffer.Push(m_recvMsgBuffer, 65535);
            }
        }

        public IPEndPoint f_ServerEP { get { return m_localEP; } }

        /// <summary>
        /// Throws if no endpoint was created, because m_localEP is still null.
        /// </summary>
        public int f_ServerPort { get { return m_localEP.Port; } }
    }
}
