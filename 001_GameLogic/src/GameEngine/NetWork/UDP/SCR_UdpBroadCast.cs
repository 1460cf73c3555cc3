/*
 * Unity test component that lets machines on a local network find a server by UDP broadcast,
 * driven by on-screen buttons. Start opens a CSNetServer and builds broadcast endpoints for five
 * fixed ports. Sending broadcasts a UTF-8 text ending in '&' and the server port to all five
 * ports, first after one second and then every three seconds. Receiving binds the first free port
 * in the list and keeps re-arming an asynchronous receive until stopped, showing each datagram in
 * the GUI labels.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Net;
using System.Text;
using System;
using GameEngine.NetWork.TCP;

namespace GameEngine.NetWork.UDP
{
    public class SCR_UdpBroadCast : MonoBehaviour
    {
        /// <summary>
        /// Carries the socket and endpoint through BeginReceive's state argument to the callback.
        /// </summary>
        public class UdpState
        {
            public UdpClient u;
            public IPEndPoint e;
        }

        int[] m_uPortList = new int[]
        {
            33525,
            33526,
            33527,
            33528,
            33529
        };

        /// <summary>
        /// Same order and length as m_uPortList; filled in Start.
        /// </summary>
        IPEndPoint[] m_BroadCastEP = new IPEndPoint[5];

        UdpClient m_SendClient;
        IPEndPoint m_LocalEP;

        byte[] m_SendBuf;

        bool m_bStopRecv;

        void Start()
        {
            m_server = new CSNetServer(28080, 1);
            m_server.Listen();

            m_LocalEP = m_server.f_ServerEP;

            for (int i = 0; i < m_uPortList.Length; ++i)
            {
                m_BroadCastEP[i] = new IPEndPoint(IPAddress.Broadcast, m_uPortList[i]);
            }
        }

        void OnApplicationQuit()
        {
            m_server.ShutDown();
        }

        int count = 0;
        string error = "";
        string text = "";
        CSNetServer m_server;

        void OnGUI()
        {
            if (GUI.Button(new Rect(0, 0, 300, 80), "发送广播"))
            {
                SendBroadCast();
            }
            if (GUI.Button(new Rect(0, 100, 300, 80), "停止发送广播"))
            {
                // Stops the repeating Send; the send client stays open.
                CancelInvoke();
            }
            if (GUI.Button(new Rect(0, 200, 300, 80), "接收广播"))
            {
                RecvBroadCast();
            }
            if (GUI.Button(new Rect(0, 300, 300, 80), "停止接收广播"))
            {
                m_bStopRecv = true;
            }

            GUI.Label(new Rect(0, 400, 300, 80), "错误提示");
            GUI.Label(new Rect(0, 420, 300, 80), error);

            GUI.Label(new Rect(0, 500, 300, 80), "信息");
            GUI.Label(new Rect(0, 520, 360, 80), text);
        }

        public void SendBroadCast()
        {
            // 初始化
            m_SendClient = new UdpClient(new IPEndPoint(IPAddress.Any, 0));

            // Receivers split on '&' and take the second part as the port, so the text before it
            // must not contain '&'.
            m_SendBuf = Encoding.UTF8.GetBytes("Hello from UDP broadcast &" + m_server.f_ServerPort);

            Debug.Log("m_SendBuf: " + Encoding.UTF8.GetString(m_SendBuf));

            // Each press creates another send client and schedules another repeating Send.
            InvokeRepeating("Send", 1, 3);
        }

        // 发送方
        public void Send()
        {
            // 分别向端口列表中的端口发送端口查询广播包
            for (int i = 0; i < m_uPortList.Length; ++i)
            {
                // Sends one datagram per listed port, since a receiver may have bound any of them.
                m_SendClient.Send(m_SendBuf, m_SendBuf.Length, m_BroadCastEP[i]);
            }
        }

        public void RecvBroadCast()
        {
            UdpState s = new UdpState();
            // Port 0 accepts any sender; EndReceive overwrites this endpoint with the actual
            // sender.
            s.e = new IPEndPoint(IPAddress.Any, 0);
            for (int i = 0; i < m_uPortList.Length; ++i)
            {
                try
                {
                    s.u = new UdpClient(new IPEndPoint(IPAddress.Any, m_uPortList[i]));
                }
                catch (SocketException e)
                {
                    // Only AddressAlreadyInUse moves on to the next port. If the last port is also
                    // taken, an error is shown and receiving is not started.
                    if (e.SocketErrorCode == SocketError.AddressAlreadyInUse)
                    {
                        if (i == m_uPortList.Length - 1)
                        {
                            error = "没有可用的端口号！";
                            Debug.LogError("没有可用的端口号，请稍后重试！");
                            return;
                        }
                        continue;
                    }
                }
                // Leaves the loop after the first successful bind; other socket errors also end
                // the loop here.
                break;
            }

            m_bStopRecv = false;
            s.u.BeginReceive(new AsyncCallback(OnDataReceived), s);
        }

        /// <summary>
        /// Re-arms the receive unless stopping was requested; OnDataReceived calls it after each
        /// datagram.
        /// </summary>
        public void CheckRecv(UdpState s)
        {
            if (!m_bStopRecv)
            {
                s.u.BeginReceive(new AsyncCallback(OnDataReceived), s);
            }
            else
            {
                // The stop flag is checked only from the callback, so the socket closes when the
                // next datagram arrives after stop was requested.
                s.u.Close();
                return;
            }
        }

        /// <summary>
        /// BeginReceive callbacks run on a thread-pool thread, not Unity's main thread; this method
        /// writes count and text, which OnGUI reads.
        /// </summary>
        public void OnDataReceived(IAsyncResult ar)
        {
            UdpClient recv = ((UdpState)(ar.AsyncState)).u;
            IPEndPoint remoteEP = ((UdpState)(ar.AsyncState)).e;

            byte[] data = recv.EndReceive(ar, ref remoteEP);
            string str = Encoding.UTF8.GetString(data);

            count++;
            text = string.Format(
                "广播{0}：{1}！ 对方UDP广播地址：{2}, 本机Server地址：{3}",
                count.ToString(), str,
                remoteEP.ToString(), m_LocalEP.ToString()
                );
            Debug.Log(text);

            string ip = remoteEP.Address.ToString();
            // Text without '&' throws here, and then the receive is not re-armed.
            int port = int.Parse(str.Split('&')[1]);

            CheckRecv((UdpState)(ar.AsyncState));
        }
    }
}
