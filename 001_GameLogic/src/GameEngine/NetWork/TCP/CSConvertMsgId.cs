/*
 * Gives each registered message class a short ID and keeps maps in both directions between the
 * class's full type name and that ID. A single lazily created instance is shared. RegisterMsgId
 * must run before the Convert methods return anything useful. IDs are handed out as 1, 2, 3, ...
 * in the order of its calls, so reordering or inserting a registration changes every later ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameEngine.NetWork.TCP
{
    /// <summary>
    /// 将消息的类名字转换为uId
    /// </summary>
    public class CSConvertMsgId
    {
        static CSConvertMsgId m_Inst;
        /// <summary>
        /// Starting at 1 keeps 0 free, because ConvertNameToId returns 0 for a name that was never
        /// registered.
        /// </summary>
        short m_uID = 1;    // 不要赋值为0
        public Dictionary<string, short> m_dicNameId;       //初始化，将消息类名对应生成一个短整型的ID
        public Dictionary<short, string> m_dicIdName;

        public static CSConvertMsgId f_instance
        {
            get
            {
                if (m_Inst == null)
                    m_Inst = new CSConvertMsgId();
                return m_Inst;
            }
        }

        CSConvertMsgId()
        {
            m_dicIdName = new Dictionary<short, string>();
            m_dicNameId = new Dictionary<string, short>();
        }

        // 所有的CSRpcStruct后续IDL都要统一约束命名为"ProRpcStruct"
        public void RegisterMsgId()
        {
            RegisterMsgNameId<ShellRpcCmd>();	//客户端内部传送数据的CSRpcStruct，与服务器无关
            RegisterMsgNameId<Gac2GasTestRpc1>();
            RegisterMsgNameId<Gac2GasPingServer>();
            RegisterMsgNameId<Gac2GasGC_Tell_BeTesting>();
            RegisterMsgNameId<Gas2GacTestRpc1>();
            RegisterMsgNameId<Gas2GacSetPingTime>();
            RegisterMsgNameId<CGas2GacGC_Tell_Error>();
        }

        void RegisterMsgNameId<T>()
        {
            short uId = GenID();
            // Type.ToString gives the namespace-qualified name, which is the form ConvertNameToId
            // must be given.
            string strNameFull = typeof(T).ToString();

            // On a repeated registration the name keeps its first ID, but GenID has still advanced
            // and the new ID still gets a reverse entry.
            if (!m_dicNameId.ContainsKey(strNameFull))
            {
                m_dicNameId.Add(strNameFull, uId);
            }

            if (!m_dicIdName.ContainsKey(uId))
            {
                m_dicIdName.Add(uId, strNameFull);
            }
        }

        public short ConvertNameToId(string fullName)
        {
            short uID = 0;
            if (m_dicNameId.ContainsKey(fullName))
                uID = m_dicNameId[fullName];
            return uID;
        }

        /// <summary>
        /// An unknown ID gives an empty string rather than null.
        /// </summary>
        public string ConvertIdToName(short uID)
        {
            string fullname = "";
            if (m_dicIdName.ContainsKey(uID))
            {
                fullname = m_dicIdName[uID];
            }
            return fullname;
        }

        short GenID()
        {
            // Reaching the limit only logs; the value is still returned and the counter still
            // advances.
            if (m_uID >= Int16.MaxValue)
                Debug.LogError("注册的消息类太多，请考虑删减不必要的消息或增加ID位数");
            return m_uID++;
        }
    }
}
