/*
 * Runs one TCP client connection on SocketAsyncEventArgs. The constructor takes a receive buffer
 * and a message buffer from their pools and connects at once, blocking for up to eight seconds.
 * Connected, failed and disconnected states are posted as CSConnMgrHandlerResult messages carrying
 * m_IHandler to TThreadMsgMgr. Each completed receive goes to m_recvMsgBuffer.Import before a new
 * receive starts, while Send writes synchronously. ShutDown runs once per object, returns both
 * buffers and disposes both event-args objects, so a closed client cannot connect again.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Diagnostics;
using GameEngine.IO;
using GameEngine.Threading;
using UnityEngine;

namespace GameEngine.NetWork.TCP
{
    public class CSSyncConnClient
    {
        private IConnMgrHandler			m_IHandler;

        private ushort					m_eConnID;                      //连接ID
        private CSRecvMsgBuffer			m_recvMsgBuffer;                //接收消息缓冲存储器
        /// <summary>
        /// Set by OnConnected on success and on failure alike, so Connect stops waiting as soon as
        /// any outcome arrives.
        /// </summary>
        private ManualResetEvent		m_timeoutEvent;						//处理连接超时的等待事件

        SocketAsyncEventArgs			m_saeaConnect;						//处理主动连接服务器的回调函数对象
        /// <summary>
        /// Only receives use this object; Send writes straight to the socket.
        /// </summary>
        SocketAsyncEventArgs			m_saeaRecvSend;						//处理接收，发送服务器消息的回调函数对象

        private Socket					m_socket = null;
        private bool					m_bConnected = false;				//记录是否已经成功连接
        private bool					m_bClientDoShutDown = false;
       
        public CSSyncConnClient(IPEndPoint ipe, ushort eConnID, IConnMgrHandler iHandler)
        {
            m_timeoutEvent = new ManualResetEvent(false);
            m_timeoutEvent.Reset();
            m_bConnected = false;
            m_bClientDoShutDown = false;

            m_saeaConnect = new SocketAsyncEventArgs();
            m_saeaConnect.RemoteEndPoint = ipe;
            m_saeaConnect.Completed += OnConnected;

            m_saeaRecvSend = new SocketAsyncEventArgs();
            m_saeaRecvSend.RemoteEndPoint = ipe;
            m_saeaRecvSend.Completed += OnDataReceived;

            // The receive buffer is 4096 bytes, so each completion delivers at most that much.
            m_saeaRecvSend.SetBuffer(CSBufferManager.Pop(), 0, 4096);
            m_recvMsgBuffer = CSRecvMsgBuffer.Pop(eConnID);
            
            m_eConnID = eConnID;
            m_IHandler = iHandler;
            
            // Connect blocks until OnConnected signals or eight seconds pass, so building a client
            // blocks the calling thread.
            Connect();
        }

        //发起连接
        public void Connect()
        {
            try
            {
                m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                
                // ConnectAsync returns false when it finishes synchronously, and then Completed is
                // not raised, so OnConnected must be called here.
                if (!m_socket.ConnectAsync(m_saeaConnect))                                                                                //发起连接（调用OnConnected回调函数）                                          
                    OnConnected(this, m_saeaConnect);																                     //有可能连接已经完成，手动调的OnConnected回调函数

                // The event is signalled on failure too, so a signal alone does not mean success;
                // m_bConnected is checked below.
                if (!m_timeoutEvent.WaitOne(8000, false))												                 //等待连接8秒钟
                {
                    m_saeaConnect.UserToken = "连接超时，请稍后重试或检查网络设置。";
                    // With a null message ShutDown logs nothing; the reason travels in
                    // m_saeaConnect.UserToken, which goes out with the failure result.
                    ProcessConnectionError(null);
                }
                else
                {
                    if (!m_bConnected)
                    {
                        m_saeaConnect.UserToken = "连接失败，服务器未启动或其他原因，请稍后重试或检查网络设置。";
                        ProcessConnectionError(null);
                    }
                }
            }
            catch (Exception ex)
            {
                m_saeaConnect.UserToken = "连接异常，异常：" + ex.Message;
                ProcessConnectionError("连接异常，异常：" + ex.Message + "，日期：" + DateTime.Now.ToLongTimeString());
            } 
        }
        
        //连接回调
        private void OnConnected(object sender, SocketAsyncEventArgs saeaConnect)
        {
            if (saeaConnect.SocketError == SocketError.Success)
            {
                m_bConnected = true;
                TThreadMsgMgr<CSConnClientResult>.f_Inst.AddMsg(new CSConnMgrHandlerResult(m_IHandler, EConnState.eCS_OnConnected, m_saeaConnect, m_eConnID));
                // Receiving starts before the timeout event is set, so data can arrive before
                // Connect returns.
                Receive();       //建立连接后发起接收请求
            }

            m_timeoutEvent.Set();
        }

        //连接建立失败
        private void ProcessConnectionError(string errmsg)
        {
            TThreadMsgMgr<CSConnClientResult>.f_Inst.AddMsg(new CSConnMgrHandlerResult(m_IHandler, EConnState.eCS_OnConnectedFailed, m_saeaConnect, m_eConnID));
            // No disconnect result is posted here, because a failure result has just been posted.
            ShutDown(errmsg, false);
        }

        //发起接收请求
        public void Receive()
        {
            try
            {
                // As with ConnectAsync, a synchronous completion must be handled directly; a run
                // of such completions recurses between OnDataReceived and Receive.
                if (!m_socket.ReceiveAsync(m_saeaRecvSend))
                    OnDataReceived(this, m_saeaRecvSend);
            }
            catch (Exception ex)
            {
                ShutDown("接收异常，异常：" + ex.Message + "，日期：" + DateTime.Now.ToLongTimeString(), true);
            }
        }
        
        //接收回调
        private void OnDataReceived(object sender, SocketAsyncEventArgs saeaRecvSend)
        {
            // Zero bytes transferred means the peer closed the connection; it is handled like a
            // socket error and reported as a disconnect.
            if (saeaRecvSend.SocketError != SocketError.Success || saeaRecvSend.BytesTransferred == 0)
            {
                ShutDown(null, true);
                return;
            }

            try
            {
                //一般流程是将数据导入m_BlockArray，然后rpc消息会被整合在一块连续的内存空间，再于CSRpcStruct里面处理
                m_recvMsgBuffer.Import(saeaRecvSend, m_eConnID);
            }
            catch (Exception ex)
            {
                ShutDown("处理接收缓冲区异常，异常：" + ex.ToString() + "日期：" + DateTime.Now.ToLongTimeString(), true);
                return;
            }

            // The next receive starts only after Import returns, so the shared buffer is not
            // refilled while it is being read.
            Receive();      //处理消息缓冲区后继续发起新的接收请求
        }

        #region 发送请求

        //发送消息
        public int Send(byte[] bytes)
        {
            // Writes synchronously on the calling thread, bypassing the event-args objects, and
            // returns the byte count from Socket.Send.
            return m_socket.Send(bytes);
        }



        #endregion

        //断开连接
        public void ShutDown(string errmsg, bool bDisConnHandler)
        {
            // The flag makes the cleanup run once; a later call, such as a receive failing after a
            // failed connect, returns at once.
            if (m_bClientDoShutDown)
                return;
            m_bClientDoShutDown = true;
            try
            {
                try
                {
                    if (bDisConnHandler)
                        TThreadMsgMgr<CSConnClientResult>.f_Inst.AddMsg(new CSConnMgrHandlerResult(m_IHandler, EConnState.eCS_OnDisConnected, m_saeaRecvSend, m_eConnID));
                    // Errors from posting or from Shutdown are swallowed, so the cleanup in
                    // finally still runs in full.
                    m_socket.Shutdown(SocketShutdown.Both);
                }
                catch
                {
                }
            }
            finally
            {
                //执行这里的代码主要意味是这个连接一定会关闭,不管是不是结果是不是异常退出的
                m_socket.Close();

                // Both buffers go back to their pools and both event-args objects are disposed, so
                // this object cannot be reconnected.
                CSRecvMsgBuffer.Push(m_recvMsgBuffer, m_eConnID);
                CSBufferManager.Push(m_saeaRecvSend.Buffer);
                m_saeaConnect.Dispose();
                m_saeaRecvSend.Dispose();
                if (errmsg != null)
                    UnityEngine.Debug.Log("******网络故障****** | " + errmsg);
            }
        }
        /// <summary>
        /// 检查socket连接
        /// </summary>
        public bool IsConnected()
        {
            bool result = false;
            // After ShutDown the socket is closed, so the probe is skipped.
            if (m_bClientDoShutDown)
                return false;
            bool blockingState = m_socket.Blocking;
            try
            {
                // Non-blocking mode keeps the probe from waiting; the old mode is restored in
                // finally.
                m_socket.Blocking = false;
                // A zero-length non-blocking send is used as the probe, so no data reaches the
                // peer.
                m_socket.Send(new byte[1], 0, SocketFlags.None);
               UnityEngine.Debug.Log("connected");
                result = true;
            }
            catch (SocketException e)
            {
                // Native error 10035 is the one the code treats as "would block", meaning the
                // socket is still open; any other socket error counts as disconnected.
                if (e.NativeErrorCode.Equals(10035))
                {
                    result = true;
                    UnityEngine.Debug.Log("connected, but would block");
                }
                else
                {
                    result = false;
                   UnityEngine.Debug.Log("not connected");
                }
            }
            finally
            {
                m_socket.Blocking = blockingState;
            }
            return result;
        }
    }
}
