/*
 * Singleton handler for socket events: connects, failed connects and disconnects. It also drives
 * automatic reconnection and two status panels. When a connection drops outside the login scene,
 * its ID and remote endpoint are recorded and a reconnect tick is registered. That tick reconnects
 * every recorded endpoint. Each successful connect during reconnection removes its entry, and once
 * the table is empty the tick is cancelled and the reconnecting flag is cleared. In stress-test
 * mode, events go to per-connection test units instead of the login manager.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using GameEngine.NetWork.TCP;
using GameEngine.Tick;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.LoginScene;
using GameLogic.StressTest;
using UnityEngine;

namespace GameLogic.Rpc
{
    public class CSConnMgrHandler : IConnMgrHandler
    {
        /// <summary>
        /// The constructor is private, so the only instance is the one f_Inst creates lazily on
        /// first access.
        /// </summary>
        private CSConnMgrHandler()
        {
            m_dicDisConnServerList = new Dictionary<ushort, EndPoint>();
        }

        static CSConnMgrHandler m_Inst = null;
        public static CSConnMgrHandler f_Inst
        {
            get
            {
                if( m_Inst == null )
                    m_Inst = new CSConnMgrHandler();

                return m_Inst;
            }
        }

        #region 处理连接服务器的事件

        /// <summary>
        /// 已经连接到Server
        /// </summary>
        public void OnConnected(ushort eConnID, SocketAsyncEventArgs saea)
        {
            SCR_AsyncConnClient.TellServerBeTesting();
            // During reconnection, a successful connect is reported as a reconnect and the
            // connection's entry leaves the disconnected table. The last entry to return cancels
            // the reconnect tick and clears g_bIsReConnecting.
            if (SCR_AsyncConnClient.g_bIsReConnecting)
            {
                if (CSGacConfig.f_Inst.f_bStressTest)
                {
                    // The test-unit set for this connection ID must exist, or the dictionary
                    // lookup throws.
                    CSTestUnitSetMgr.f_Inst.f_dicTestUnitSet[eConnID].GetTestUnit<CSLoginTestUnit>().OnReConnSuccess();
                }
                else
                {
                    CSLoginMgr.f_instance.OnReConnSuccess(eConnID);
                }

                m_dicDisConnServerList.Remove(eConnID);
                if (m_dicDisConnServerList.Count == 0)
                {
                    UnRegisterReConnTick();
                }
            }
            else
            {
                // On a first-time connect, stress tests notify the test unit and the battle
                // connection only logs. Every other connection reports auth and connection success
                // to the login manager.
                if( CSGacConfig.f_Inst.f_bStressTest )
                {
                    CSTestUnitSetMgr.f_Inst.f_dicTestUnitSet[eConnID].GetTestUnit<CSLoginTestUnit>().OnConnectedSuccess();
                    return;
                }
                else if( eConnID == (ushort)EConnClient.eCC_Battle )
                {
                    Debug.Log( "战斗服连接成功，不做处理，暂时测试！");
                    return;
                }

                CSLoginMgr.f_instance.OnAuthSuccess("连接成功");
                CSLoginMgr.f_instance.OnConnectedSuccess(eConnID);
            }
        }

        /// <summary>
        /// 连接Server出错
        /// </summary>
        public void OnConnectedFailed(ushort eConnID, SocketAsyncEventArgs saea)
        {
            Debug.Log("OnConnectedFailed, " + saea.SocketError + ", 原因：" + saea.UserToken);
            // Failures during reconnection are ignored, so no message box appears while
            // reconnecting.
            if (SCR_AsyncConnClient.g_bIsReConnecting)
            {
                return;
            }

            if (!CSGacConfig.f_Inst.f_bStressTest)
            {
                // Outside stress tests, only a failed login-server connection in the login scene
                // shows an error. The error text comes from the event's UserToken.
                if (eConnID == (ushort)EConnClient.eCC_LS && SCR_InitGame.LoadedLevelName == "loginScene")
                {
                    string error = saea.UserToken.ToString();
                    CSLoginMgr.f_instance.SetMessageBox(error);
                }
            }
        }

        /// <summary>
        /// 与 Server 断开连接（包括Auth和ReqProxy连接）
        /// </summary>
        public void OnDisConnected(ushort eConnID, SocketAsyncEventArgs saea)
        {
            // With platform SDK ID 1, the account is logged out through DCAccount before anything
            // else.
            if (CSGacConfig.f_Inst.f_uPlatformSDKID == 1)
            {
                DCAccount.logout();
            }
            Debug.Log("OnDisConnected, " + saea.SocketError + ", bytes, " + saea.BytesTransferred + ", conn " + eConnID);
            // Pinging and the daily-task tick stop on any disconnect, whatever the scene.
            SCR_AsyncConnClient.ShutDownPingServer();
            GameLogic.DayTask.CSDayTaskMemo.ClearTick();
            // Every scene except the login scene starts reconnection; the login scene only hides
            // an active ConnectingPanel. The battle scene shows the disconnect prompt only after
            // game over. The mainline and level-select scenes show it at once, and other scenes
            // reconnect silently.
            switch (SCR_InitGame.LoadedLevelName)
            {
                case "loginScene":
                    GameObject goConnectingPanel = GameObject.Find("ConnectingPanel");
                    if (goConnectingPanel != null && goConnectingPanel.activeSelf)
                    {
                        goConnectingPanel.SetActive(false);
                    }
                    break;
                case "battleScene":
                {
                    DoOnDisConnIfNotLoginScene(eConnID, saea);
                    if (CSBattleMgr.f_instance.f_bGameOver)
                    {
                        OpenDisConnPanel();
                    }
                    break;
                }
                case "mainlineScene":
                {
                    DoOnDisConnIfNotLoginScene(eConnID, saea);
                    OpenDisConnPanel();
                    CSDll2Unity.DrawCardDisconnection();
                    CSDll2Unity.RaceDisconnection();
                    if (SCR_PVPBtn.ms_Instance != null)
                    {
                        SCR_PVPBtn.ms_Instance.PVPDisconnection();
                    }
                    break;
                }
                case "selectLevelScene":
                {
                    DoOnDisConnIfNotLoginScene(eConnID, saea);
                    OpenDisConnPanel();
                    break;
                }
                default:
                    DoOnDisConnIfNotLoginScene(eConnID, saea);
                    break;
            }
        }
        #endregion

        #region 处理服务器断线重连登陆的事件

        /// <summary>
        /// 记录了掉线的服务器的连接ID和ip
        /// </summary>
        private Dictionary<ushort, EndPoint> m_dicDisConnServerList;

        private CSTick m_reConnTick;

        /// <summary>
        /// 重新连接之前断掉的服务器
        /// </summary>
        private void ReConnectToServer()
        {
            // Each recorded endpoint's text is split at ':'. For a value of the form host:port,
            // part 0 is the host and part 1 the port, which int.Parse needs to be numeric.
            foreach (KeyValuePair<ushort, EndPoint> connIdAndIp in m_dicDisConnServerList)
            {
                ushort connId = connIdAndIp.Key;
                string ip = connIdAndIp.Value.ToString().Split(':')[0];
                int port = int.Parse(connIdAndIp.Value.ToString().Split(':')[1]);
                // Stress tests open the raw connection directly; otherwise the login manager
                // connects by the EConnClient value.
                if (CSGacConfig.f_Inst.f_bStressTest)
                {
                    SCR_AsyncConnClient.CreateConnClient(connId, ip, port);

                }
                else
                {
                    CSLoginMgr.f_instance.ConnectToServer((EConnClient)connId, ip, port);
                }
            }
        }

        /// <summary>
        /// 当所有连接重新建立之后，取消轮询
        /// </summary>
        public void UnRegisterReConnTick()
        {
            // Clearing g_bIsReConnecting lets the next disconnect register a new reconnect tick.
            // Nulling m_reConnTick re-enables the wait-for-stable panel, which is suppressed while
            // the tick field is set.
            SCR_AsyncConnClient.g_bIsReConnecting = false;
            SCR_TickMgr.UnRegisterTick(m_reConnTick);
            m_reConnTick = null;
        }


        /// <summary>
        /// 延时退出的定时器
        /// </summary>
        private CSTick m_delayLogoutTick;

        /// <summary>
        /// 延时退出，释放资源
        /// </summary>
        private void DelayLogout()
        {
            // Runs from the tick that ForcedLogout registers. Connections close, then the tick is
            // removed and its field cleared so a later ForcedLogout can schedule a new one, then
            // the login scene loads.
            SCR_AsyncConnClient.ShutDownAllConn(null);
            SCR_TickMgr.UnRegisterTick(m_delayLogoutTick);
            m_delayLogoutTick = null;
            CSSceneMgr.LoadLoginSceneOnForcedLogout();
        }

        /// <summary>
        /// 被顶号退出
        /// </summary>
        public void ForcedLogout(string msg)
        {
            Debug.Log(msg);
            // A second call before the tick fires keeps the pending tick, so the logout runs once.
            if (m_delayLogoutTick == null)
            {
                m_delayLogoutTick = SCR_TickMgr.RegisterTick(DelayLogout, 2000);
            }
        }

        private void DoOnDisConnIfNotLoginScene(ushort eConnID, SocketAsyncEventArgs saea)
        {
            // The first endpoint recorded for an ID is kept; a repeated disconnect of the same ID
            // adds nothing.
            if (!m_dicDisConnServerList.ContainsKey(eConnID))
            {
                m_dicDisConnServerList.Add(eConnID, saea.RemoteEndPoint);
            }

            // Only the first disconnect registers the reconnect tick. Later disconnects while
            // g_bIsReConnecting is set just join the table, and the one tick reconnects them all.
            if (!SCR_AsyncConnClient.g_bIsReConnecting)
            {
                Debug.Log("已断线，自动重连中......");
                SCR_AsyncConnClient.g_bIsReConnecting = true;
                m_reConnTick = SCR_TickMgr.RegisterTick(ReConnectToServer, 3 * 1000);
            }
        }

        private void OpenConnPanel(string PanelName)
        {
            // Nothing is shown when no object is tagged UIRoot. An existing object with the
            // panel's name is reused, so repeated calls open one panel.
            GameObject root = GameObject.FindGameObjectWithTag("UIRoot");
            if (root != null)
            {
                GameObject panel = GameObject.Find(PanelName);
                if (panel == null)
                {
                    panel = CSPrefabMgr.CreateGameObject(PanelName);
                    panel.transform.parent = root.transform;
                    panel.transform.localPosition = Vector3.zero;
                    panel.transform.localScale = new Vector3(1, 1, 1);
                    // The name is set to PanelName so that GameObject.Find, both here and in
                    // CloseConnPanel, locates this object by that name.
                    panel.transform.name = PanelName;
                }
            }
        }

        public void CloseConnPanel(string PanelName)
        {
            GameObject panel = GameObject.Find(PanelName);
            if (panel != null)
            {
                // Unity's Destroy removes the object at the end of the current frame, not
                // immediately.
                UnityEngine.Object.Destroy(panel);
            }
        }

        private void OpenDisConnPanel()
        {
            OpenConnPanel("DisConnectionPromptWnd");

            // A pending or open wait-for-stable panel is cleared so it does not sit alongside the
            // disconnect prompt.
            if (m_TotalCount > 0)
            {
                ForceCloseWaitForStableConnPanel();
            }
        }

        // 由于多个连接断后就有多个消息请求弹窗，会直接发生资源关闭事件
        // 延时控制,解决此问题
        int m_TotalCount = 0;
        CSTick m_DelayOpenPanelTick;
        CSTick m_TimeOutClosePanelTick;
        private void RegisterOpenWaitForStableConnPanelTick()
        {
            // While the reconnect tick exists, requests are dropped and not counted.
            if (m_reConnTick != null)
            {
                return;
            }

            // Each request raises the count that CloseWaitForStableConnPanel lowers, and all
            // requests share one delay tick, so the panel opens once. Example: two requests
            // followed by one close leave the count at 1 and the panel still scheduled.
            m_TotalCount++;
            if (m_DelayOpenPanelTick == null)
            {
                m_DelayOpenPanelTick = SCR_TickMgr.RegisterTick(OnOpenWaitForStableConnPanel, 1000);
            }
        }

        private void OnOpenWaitForStableConnPanel()
        {
            // The delay tick is removed first so this runs once per delay. A reconnect that starts
            // during the delay cancels the opening.
            UnRegisterOpenWaitForStableConnPanelTick();

            if (m_reConnTick != null)
            {
                return;
            }

            OpenConnPanel("WaitForStableConnWnd");
            if (m_TimeOutClosePanelTick == null)
            {
                // The timeout tick force-closes the panel and zeroes the count if the matching
                // closes never arrive. A timeout that is already pending is not restarted.
                m_TimeOutClosePanelTick = SCR_TickMgr.RegisterTick(ForceCloseWaitForStableConnPanel, 10 * 1000);
            }
        }

        private void UnRegisterOpenWaitForStableConnPanelTick()
        {
            if (m_DelayOpenPanelTick != null)
            {
                SCR_TickMgr.UnRegisterTick(m_DelayOpenPanelTick);
                m_DelayOpenPanelTick = null;
            }
        }

        public void OpenWaitForStableConnPanel()
        {
            RegisterOpenWaitForStableConnPanelTick();
        }

        public void CloseWaitForStableConnPanel()
        {
            // The count is not lowered below zero, so extra closes leave it at zero.
            if (m_TotalCount > 0)
            {
                m_TotalCount--;
            }

            // 清空到零了
            if(m_TotalCount == 0)
            {
                // 停止弹出稳定连接界面操作
                UnRegisterOpenWaitForStableConnPanelTick();
                // CloseConnPanel does nothing when no active object has this name, so closing
                // before the delay fires only cancels the pending open.
                CloseConnPanel("WaitForStableConnWnd");
            }
        }

        /// <summary>
        /// Clears both ticks and the panel and resets the count to zero, whatever its value. Called
        /// by the timeout tick and by the disconnect prompt.
        /// </summary>
        void ForceCloseWaitForStableConnPanel()
        {
            UnRegisterOpenWaitForStableConnPanelTick();

            if (m_TimeOutClosePanelTick != null)
            {
                SCR_TickMgr.UnRegisterTick( m_TimeOutClosePanelTick );
                m_TimeOutClosePanelTick = null;
            }

            CloseConnPanel("WaitForStableConnWnd");
            m_TotalCount = 0;
        }

        #endregion

    }
}
