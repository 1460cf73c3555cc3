using System;
using System.Net;
using GameEngine.Threading;
using GameEngine.Tick;
using UnityEngine;

namespace GameEngine.NetWork.TCP
{
    /// <summary>
    /// 网络接口: the static facade of the client network (connections, core and shell commands,
    /// ping). As a component it hands, each frame on the main thread, what the socket threads
    /// queued (received messages, connection events) to CSServerCoreCmd and the IConnMgrHandler.
    /// </summary>
    public class SCR_AsyncConnClient : MonoBehaviour
    {
        /// <summary>
        /// Set while CSConnMgrHandler retries lost connections.
        /// </summary>
        public static bool g_bIsReConnecting = false;

        static IConnMgrHandler ms_IHandler;
        static CSTick ms_tickPingServer;

        void Update()
        {
            TThreadMsgMgr<CSConnClientResult>.f_Inst.ExecMsg();
        }

        #region 网络

        public static void StartNetwork(IConnMgrHandler iHandler)
        {
            ms_IHandler = iHandler;
            CSConvertMsgId.f_instance.RegisterMsgId();
            CSSyncConnClientMgr.f_Inst.StartThread();
        }

        public static void ShutDownNetwork()
        {
            ShutDownPingServer();
            foreach (CSSyncConnClient client in CSSyncConnClientMgr.f_Inst.f_dicSyncConnClient.Values)
            {
                client.ShutDown(null, false);
            }
            CSSyncConnClientMgr.f_Inst.f_dicSyncConnClient.Clear();
            CSSyncConnClientMgr.f_Inst.EndThread();
        }

        /// <summary>
        /// Connects on the calling thread (up to 8 s); the outcome reaches the handler in a later
        /// frame. A client already under this id is closed first.
        /// </summary>
        public static void CreateConnClient(ushort eConnID, string ip, int port)
        {
            CSSyncConnClient client;
            if (CSSyncConnClientMgr.f_Inst.f_dicSyncConnClient.TryGetValue(eConnID, out client))
            {
                client.ShutDown(null, false);
            }
            IPEndPoint ipe = new IPEndPoint(IPAddress.Parse(ip), port);
            CSSyncConnClientMgr.f_Inst.f_dicSyncConnClient[eConnID] = new CSSyncConnClient(ipe, eConnID, ms_IHandler);
        }

        public static void CreateConnClient(EConnClient eConnID, string ip, int port)
        {
            CreateConnClient((ushort)eConnID, ip, port);
        }

        /// <summary>
        /// errmsg names a fault (CSSyncConnClient logs it as 网络故障): the handler then gets the
        /// disconnect, as for a lost connection. Without one the client asked for the shutdown
        /// (logout, refused login, cancel) and no disconnect is reported.
        /// </summary>
        public static void ShutDownConn(ushort eConnID, string errmsg)
        {
            CSSyncConnClient client;
            if (CSSyncConnClientMgr.f_Inst.f_dicSyncConnClient.TryGetValue(eConnID, out client))
            {
                CSSyncConnClientMgr.f_Inst.f_dicSyncConnClient.Remove(eConnID);
                client.ShutDown(errmsg, errmsg != null);
            }
        }

        public static void ShutDownConn(EConnClient eConnID, string errmsg)
        {
            ShutDownConn((ushort)eConnID, errmsg);
        }

        public static void ShutDownAllConn(string errmsg)
        {
            ShutDownPingServer();
            foreach (CSSyncConnClient client in CSSyncConnClientMgr.f_Inst.f_dicSyncConnClient.Values)
            {
                client.ShutDown(errmsg, errmsg != null);
            }
            CSSyncConnClientMgr.f_Inst.f_dicSyncConnClient.Clear();
        }

        #endregion

        #region 发送消息

        public static T CreateCoreCmd<T>() where T : new()
        {
            return CSSendMsgPool<T>.f_Inst.Pop();
        }

        public static void SendCoreCmd<T>(ushort eConnID, T cmd) where T : new()
        {
            byte[] bytes = CSProtoPackage.f_instance.PackMessage(cmd);
            CSSendMsgPool<T>.f_Inst.Push(cmd);

            CSSyncConnClient client;
            if (!CSSyncConnClientMgr.f_Inst.f_dicSyncConnClient.TryGetValue(eConnID, out client))
            {
                Debug.Log("发送消息失败，连接不存在。消息名：" + CSNetDebug.GetSendMsgName(cmd) + ", Conn: " + eConnID);
                return;
            }
            try
            {
                client.Send(bytes);
            }
            catch (Exception ex)
            {
                Debug.Log("发送消息失败，异常：" + ex.Message + "。消息名：" + CSNetDebug.GetSendMsgName(cmd) + ", Conn: " + eConnID);
            }
        }

        public static void SendCoreCmd<T>(EConnClient eConnID, T cmd) where T : new()
        {
            SendCoreCmd((ushort)eConnID, cmd);
        }

        public static CSDataTypePack GetDataTypePack(string funcname)
        {
            return CSDataTypePack.GetPacker(funcname);
        }

        public static CSDataTypeUnPack GetDataTypeUnPack(ushort id)
        {
            return CSDataTypeUnPack.GetUnPacker(id);
        }

        /// <summary>
        /// Wraps the packed arguments as [u16 rpcId][u16 rpcId^55555][u16 argLen][args] in a
        /// ShellRpcCmd.
        /// </summary>
        public static void SendShellCmd(ushort eConnID, CSDataTypePack pack)
        {
            byte[] args = pack.EndWrite();
            ushort uArgLen = (ushort)(args == null ? 0 : args.Length);

            byte[] message = new byte[6 + uArgLen];
            BitConverter.GetBytes(pack.f_uID).CopyTo(message, 0);
            BitConverter.GetBytes((ushort)(pack.f_uID ^ 55555)).CopyTo(message, 2);
            BitConverter.GetBytes(uArgLen).CopyTo(message, 4);
            if (args != null)
                args.CopyTo(message, 6);

            ShellRpcCmd cmd = CreateCoreCmd<ShellRpcCmd>();
            cmd.message = message;
            SendCoreCmd(eConnID, cmd);
        }

        public static void SendShellCmd(EConnClient eConnID, CSDataTypePack pack)
        {
            SendShellCmd((ushort)eConnID, pack);
        }

        //告诉服务器本客户端在测试
        public static void TellServerBeTesting()
        {
            SendCoreCmd(EConnClient.eCC_Main, CreateCoreCmd<Gac2GasGC_Tell_BeTesting>());
        }

        #endregion

        #region Ping服务器

        /// <summary>
        /// Sends Gac2GasPingServer every uInterval milliseconds.
        /// </summary>
        public static void StartUpPingServer(int uInterval)
        {
            ShutDownPingServer();
            ms_tickPingServer = SCR_TickMgr.RegisterTick(CSGac2GasCoreCall.Gac2GasPingServer, uInterval);
        }

        public static void ShutDownPingServer()
        {
            if (ms_tickPingServer != null)
            {
                SCR_TickMgr.UnRegisterTick(ms_tickPingServer);
                ms_tickPingServer = null;
            }
        }

        #endregion
    }
}
