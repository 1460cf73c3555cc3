/*
 * Maps message class names to handler delegates through a lazily created singleton.
 * RegisterCoreCmd fills the table, keyed by each class's full type name, which is the same string
 * CSProtoPackage.OnRecvMessage looks up. The indexer returns null for unknown names.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

namespace GameEngine.NetWork.TCP
{
    public class CSServerCoreCmd
    {
        private Dictionary<string, OnServerCoreCmd> m_serverCommand;

        private static CSServerCoreCmd ms_Inst = null;
        private CSServerCoreCmd()
        {
            m_serverCommand = new Dictionary<string, OnServerCoreCmd>();
        }

        public static CSServerCoreCmd f_Inst
        {
            get
            {
                if (ms_Inst == null)
                {
                    ms_Inst = new CSServerCoreCmd();
                }
                return ms_Inst;
            }
        }

        public void RegisterCoreCmd()
        {
            f_Inst.Register<ShellRpcCmd>(CSGas2GacCoreDef.OnShellRpcCmd);
            f_Inst.Register<Gas2GacTestRpc1>(CSGas2GacCoreDef.OnGas2GacTestRpc1);
            f_Inst.Register<Gas2GacSetPingTime>(CSGas2GacCoreDef.OnGas2GacSetPingTime);
            f_Inst.Register<CGas2GacGC_Tell_Error>(CSGas2GacCoreDef.OnCGas2GacGC_Tell_Error);
        }

        void Register<T>(OnServerCoreCmd func)
        {
            string sName = typeof(T).ToString();
            // Uses indexer assignment, so registering the same type twice replaces the earlier
            // handler instead of throwing.
            m_serverCommand[sName] = func;
        }

        public OnServerCoreCmd this[string name]
        {
            get
            {
                OnServerCoreCmd func;
                m_serverCommand.TryGetValue(name, out func);
                return func;
            }
        }
    }
}
