/*
 * Debug helpers for the TCP layer. One logs the current call stack; the other two turn a message
 * object into a readable name. A message is recognised by comparing its ToString with this
 * namespace's full type name. For the ShellRpcCmd wrapper, the first two bytes of its payload are
 * read as a protocol id and looked up in the unpack or pack registry; for other messages the
 * namespace prefix is cut off.
 */
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

namespace GameEngine.NetWork.TCP
{
    public class CSNetDebug
    {
        private static string m_sNameSpace;
        static CSNetDebug()
        {
            // Namespace of this class plus a trailing dot, such as "GameEngine.NetWork.TCP.", used
            // as the prefix of message type names.
            m_sNameSpace = MethodBase.GetCurrentMethod().DeclaringType.Namespace + ".";
        }

        public static void PrintStackTrace() //函数堆栈打印输出 
        {
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
            string sTrace = "";
            // Starts at frame 1 to skip the frame of PrintStackTrace itself.
            for (int iFrameCount = 1; iFrameCount < st.FrameCount; iFrameCount++)
            {
                string class_name = st.GetFrame(iFrameCount).GetMethod().DeclaringType.FullName;
                string method_name = st.GetFrame(iFrameCount).GetMethod().Name;
                string sFilePath = st.GetFrame(iFrameCount).GetFileName();
                int iLine = st.GetFrame(iFrameCount).GetFileLineNumber();
                sTrace += string.Format("[#{0}] {1}:{2}() (at {3}:{4})\n", iFrameCount,
                    class_name, method_name, sFilePath, iLine);
            }
            Debug.Log(sTrace);
        }

        public static string GetRecvMsgName(object message)
        {
            string msgName = "";
            if (message.ToString() == m_sNameSpace + "ShellRpcCmd")
            {
                ShellRpcCmd msg = (ShellRpcCmd)message;
                MemoryStream ms = new MemoryStream(msg.message);
                BinaryReader readbuffer = new BinaryReader(ms);
                ushort id = readbuffer.ReadUInt16();
                ms.Close(); readbuffer.Close();
                CSDataTypeUnPack unpacker = CSDataTypeUnPack.GetUnPacker(id);
                msgName = unpacker.f_Funcname;
            }
            else
            {
                msgName = message.ToString().Substring(m_sNameSpace.Length);
            }

            return msgName;
        }

        public static string GetSendMsgName(object message)
        {
            string str = "";

            if (message.ToString() == m_sNameSpace + "ShellRpcCmd")
            {
                ShellRpcCmd ShellCmd = (ShellRpcCmd)message;
                MemoryStream ms = new MemoryStream(ShellCmd.message);
                BinaryReader readbuffer = new BinaryReader(ms);
                ushort uID = readbuffer.ReadUInt16();
                ms.Close(); readbuffer.Close();

                Dictionary<string, CSDataTypePack> PackerList = CSDataTypePack.GetPackerList();
                // The pack registry is keyed by name, not id, so this is a linear search; the
                // result stays empty when no packer has the id.
                foreach (var item in PackerList)
                {
                    if (item.Value.f_uID == uID)
                    {
                        str = item.Value.f_Funcname; break;
                    }
                }
            }
            else
            {
                str = message.ToString().Substring(m_sNameSpace.Length);
            }

            return str;
        }
    }
}
