/*
 * Frames protobuf messages for the TCP connection and unframes received ones, through a lazily
 * created singleton. A packet is a 2-byte total size, a 2-byte message id, the serialized body and
 * a 2-byte check equal to the bitwise complement of the size, all in BitConverter byte order.
 * CSConvertMsgId maps message names to ids and back. Received objects are dispatched by name
 * through CSServerCoreCmd.
 */
using System;
using System.IO;
using System.Reflection;
using ProtoBuf;
using UnityEngine;

namespace GameEngine.NetWork.TCP
{
    public class CSProtoPackage
    {
        private static CSProtoPackage ms_inst = null;
        private Assembly m_Assembly;
        private ProtobufSerializer m_serializer;

        private CSProtoPackage()
        {
            // Received type names are resolved in this assembly, so message classes have to be
            // found in GameEngine.
            m_Assembly = Assembly.Load("GameEngine");
            m_serializer = new ProtobufSerializer();
        }

        public static CSProtoPackage f_instance
        {
            get
            {
                if (ms_inst == null)
                {
                    ms_inst = new CSProtoPackage();
                }
                return ms_inst;
            }
        }

        public byte[] PackMessage(object cmd)
        {
            MemoryStream ms = new MemoryStream();

            const ushort sizeLength = 2;

            // Reserves room for the size, which is only known at the end and is written back at
            // offset 0.
            ms.Seek(sizeLength, SeekOrigin.Begin);

            string sCmdName = cmd.ToString();
            short msg_id = CSConvertMsgId.f_instance.ConvertNameToId(sCmdName);

            // An id of zero or below counts as unregistered.
            if (msg_id <= 0)
            {
                ms.Close();
                throw new Exception("该消息类未注册！类名：" + sCmdName);
            }

            byte[] id = BitConverter.GetBytes(msg_id);
            ms.Write(id, 0, id.Length);

            using (MemoryStream tmp = new MemoryStream())
            {
                m_serializer.Serialize(tmp, cmd);
                byte[] data = tmp.ToArray();
                ms.Write(data, 0, data.Length);
            }

            // Counts the 2 reserved bytes, the id and the body, but not the check. Example: a
            // 10-byte serialized body gives bodyLength 14 and packetSize 16, and the final buffer
            // is 16 bytes.
            ushort bodyLength = (ushort)ms.Length;
            // Rejects packets whose size would not fit in 16 bits once the check field is added.
            if (ms.Length > ushort.MaxValue - sizeLength)
            {
                ms.Close();
                throw new Exception("消息总长度太长，请考虑优化传递的信息");
            }

            ushort packetSize = (ushort)(bodyLength + sizeLength);

            // For packetSize 16 the check is ~16, which is 65519.
            byte[] body = BitConverter.GetBytes((ushort)~packetSize);
            ms.Write(body, 0, body.Length);

            byte[] size = BitConverter.GetBytes(packetSize);
            ms.Seek(0, SeekOrigin.Begin);
            ms.Write(size, 0, size.Length);

            byte[] buffer = ms.ToArray();
            ms.Close();

            return buffer;
        }

        public object UnPackMessage(ushort eConnID, byte[] message, out string sCmdName, int bufferid)
        {
            const ushort sizeLength = 2;

            MemoryStream ms = new MemoryStream(message);
            byte[] buffer = new byte[sizeLength];
            ms.Read(buffer, 0, sizeLength);

            ushort UIdPackSize = BitConverter.ToUInt16(buffer, 0);

            // Needs at least 6 bytes for size, id and check, and rejects a size larger than the
            // supplied array.
            if (UIdPackSize < sizeLength * 3 || UIdPackSize > message.Length)
            {
                ms.Close();
                throw new Exception("消息长度错误！长度：" + UIdPackSize + ", Conn: " + eConnID + ", buffer id: " + bufferid);
            }

            ms.Read(buffer, 0, sizeLength);
            Int16 msg_id = BitConverter.ToInt16(buffer, 0);

            sCmdName = CSConvertMsgId.f_instance.ConvertIdToName(msg_id);

            if (sCmdName == "")
            {
                ms.Close();
                throw new Exception("协议id未注册，找不到对应的消息类！id：" + msg_id + ", Conn: " + eConnID);
            }

            // Body length is the total minus the three 2-byte fields; a size of 16 gives 10.
            ushort messageLength = (ushort)(UIdPackSize - sizeLength * 3);

            byte[] tmp = new byte[messageLength];
            ms.Read(tmp, 0, messageLength);

            ms.Read(buffer, 0, sizeLength);
            ushort check_bodySize = BitConverter.ToUInt16(buffer, 0);
            // Must equal the complement written by PackMessage; this catches a size field that
            // doesn't match its check.
            if (check_bodySize != (ushort)~UIdPackSize)
            {
                ms.Close();
                throw new Exception("校验位错误！消息类：" + sCmdName + ", Conn: " + eConnID + ", buffer id: " + bufferid);
            }

            ms.Close();

            // Assembly.GetType returns null when the name isn't found in that assembly.
            Type mCmdtype = m_Assembly.GetType(sCmdName);

            using (MemoryStream _ms = new MemoryStream(tmp))
            {
                return m_serializer.Deserialize(_ms, null, mCmdtype);
            }
        }

        public void OnRecvMessage(object Cmd, string sCmdName, ushort eConnID)
        {
            // The indexer returns null for unregistered names, and that case shuts down all
            // connections.
            OnServerCoreCmd func = CSServerCoreCmd.f_Inst[sCmdName];

            if (func != null)
            {
                func(eConnID, Cmd);
            }
            else
            {
                SCR_AsyncConnClient.ShutDownAllConn("接收消息失败，找不到对应的接收函数！消息名：" + CSNetDebug.GetRecvMsgName(Cmd) + ", Conn: " + eConnID);
            }
        }

    }
}
