/*
 * Defines linked test steps that drive one stress-test connection: a unit's Start sends a request,
 * server replies call the unit back, and End starts the next unit in the chain. The login unit
 * connects and logs in. On entering or resuming the game it schedules one forced disconnect after
 * a random interval, then hands off. The card unit asks for a random card, saves it, and hands off
 * when the save reply arrives.
 */
using System;
using UnityEngine;
using GameEngine.NetWork.TCP;
using GameEngine.Tick;

namespace GameLogic.StressTest
{
    public abstract class CSBaseTestUnit
    {
        CSBaseTestUnit m_nextUnit;
        UInt16 m_eConnID;

        abstract protected void OnError(string errMsg);

        public CSBaseTestUnit f_NextUnit
        {
            get { return m_nextUnit; }
            set { m_nextUnit = value; }
        }
        public UInt16 f_eConnID
        {
            get { return m_eConnID; }
            set { m_eConnID = value; }
        }

        abstract public void Start();
        /// <summary>
        /// If there is no next unit, the chain for this connection stops here.
        /// </summary>
        virtual public void End()
        {
            if (null != f_NextUnit)
            {
                f_NextUnit.Start();
            }
        }
    }

    public class CSSalveTestUnit : CSBaseTestUnit
    {
        public override void Start()
        {
            CSGac2GasStressShellCall.GetRandomCard(f_eConnID);
        }

        /// <summary>
        /// Reached from the SetRandomCard reply handler, and always sends consume type 1.
        /// </summary>
        public void SaveCardInfo()
        {
            CSGac2GasStressShellCall.SaveCardInfo(f_eConnID, 1);
        }

        public void OnReturnCardInfo()
        {
            End();
        }

        protected override void OnError(string errMsg)
        {
            
        }
    }

    public class CSLoginTestUnit: CSBaseTestUnit
    {
        static string ms_DeviceID;

        CSTick m_DisConnTick;
        int m_uDisConnIntervalTime;

        static CSLoginTestUnit()
        {
            ms_DeviceID = SystemInfo.deviceUniqueIdentifier;
        }

        public CSLoginTestUnit()
        {
            // The integer form of Random.Range excludes its upper bound, so the delay is 1 to 999.
            m_uDisConnIntervalTime = UnityEngine.Random.Range(1, 1000);
        }

        public override void Start()
        {
            SCR_AsyncConnClient.CreateConnClient(f_eConnID, CSStressTestApp.f_Inst.f_ip, CSStressTestApp.f_Inst.f_port);
        }

        public void OnConnectedSuccess()
        {
            // The user name joins the device ID and the connection ID, which keeps each
            // connection's account distinct on one device. The first-login flag is true here.
            CSGac2GasStressShellCall.LoginGame(f_eConnID, "stress_test_server"
                , "test_" + ms_DeviceID + "_" + f_eConnID
                , "12345", true, 1);
        }

        public void OnReConnSuccess()
        {
            // The flag is false for a reconnect, with the same account fields as the first login.
            CSGac2GasStressShellCall.LoginGame(f_eConnID, "stress_test_server"
              , "test_" + ms_DeviceID + "_" + f_eConnID
              , "12345", false, 1);
        }

        public void OnEnterGame()
        {
            // Sets a single disconnect for this connection before the next unit starts.
            m_DisConnTick = SCR_TickMgr.RegisterTick(ClientDoShutDownNetwork, m_uDisConnIntervalTime);

            End();
        }

        public void OnResumeGame()
        {
            //开始下一轮测试
            m_uDisConnIntervalTime = UnityEngine.Random.Range(1, 1000);
            // Each resume picks a fresh delay, so every round disconnects at a different time.
            m_DisConnTick = SCR_TickMgr.RegisterTick(ClientDoShutDownNetwork, m_uDisConnIntervalTime);

            End();
        }

        void ClientDoShutDownNetwork()
        {
            SCR_AsyncConnClient.ShutDownConn(f_eConnID, "压测主动断线 这不是bug. Conn: " + f_eConnID);
            // Unregisters the tick so the disconnect fires only once per scheduling.
            SCR_TickMgr.UnRegisterTick(m_DisConnTick);
            m_DisConnTick = null;
        }

        protected override void OnError(string errMsg)
        {
            
        }
    }
}
