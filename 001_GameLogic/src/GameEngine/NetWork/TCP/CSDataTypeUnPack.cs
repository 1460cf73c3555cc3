/*
 * Holds one decoder per protocol id in a static table and reads a received RPC payload back into
 * typed values. Each decoder keeps a format string with one type letter per parameter, plus the
 * handler method. BeginRead loads the payload into a pooled read stream. Each Read call then
 * checks that the next format letter matches the requested type, advances the parameter index and
 * reads from the stream, and the stream goes back to the pool once the index reaches the format
 * length. DoFunc invokes the handler with the connection id and this decoder, so the handler
 * performs the reads itself.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

namespace GameEngine.NetWork.TCP
{
    public class CSDataTypeUnPack
    {
        public string f_Funcname { get { return m_funcname; } }
        public ushort f_uID { get { return m_uID; } }

        private string m_funcname;
        private ushort m_uID;

        /// <summary>
        /// Invokes the stored method as a static method (null target) with exactly two arguments,
        /// the connection id and this decoder; reflection throws if the handler's parameters don't
        /// fit that pair. With no method stored the call does nothing.
        /// </summary>
        public void DoFunc(ushort eConnID)
        {
            if (m_method != null)
            {
                m_method.Invoke(null, new object[] { eConnID, this });
            }
        }

        private string m_Format;
        private MethodInfo m_method;
        /// <summary>
        /// Borrowed from the CSReadStream pool by BeginRead and returned by CheckEndRead or by the
        /// next BeginRead; null while no payload is loaded.
        /// </summary>
        private CSReadStream m_readStream;

        /// <summary>
        /// Index of the next format character to check. It is a byte, and the constructor logs an
        /// error when a format exceeds 255 characters.
        /// </summary>
        private byte m_uParamID = 0;

        /// <summary>
        /// Static registry keyed by protocol id and shared by the whole process; GetUnPackerList
        /// hands out this live dictionary itself.
        /// </summary>
        private static Dictionary<ushort, CSDataTypeUnPack> ms_dicUnPackList = new Dictionary<ushort, CSDataTypeUnPack>();
        public static Dictionary<ushort, CSDataTypeUnPack> GetUnPackerList()
        {
            return ms_dicUnPackList;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException for an id already present, so each protocol id
        /// can be registered only once.
        /// </summary>
        public static void AddUnPacker(MethodInfo method, string format, string funcname, ushort id)
        {
            ms_dicUnPackList.Add(id, new CSDataTypeUnPack(method, format, funcname, id));
        }

        /// <summary>
        /// For an unknown id, first shuts down all connections with an error naming the id, then
        /// returns null.
        /// </summary>
        public static CSDataTypeUnPack GetUnPacker(ushort id)
        {
            CSDataTypeUnPack packer;
            ms_dicUnPackList.TryGetValue(id, out packer);

            if (packer == null)
                SCR_AsyncConnClient.ShutDownAllConn("接收消息失败，找不到对应的解包类，协议id：" + id + "。可能原因：1.接收函数已注册但未定义。2.客户端和服务端读取的协议文件不同。");

            return packer;
        }

        public CSDataTypeUnPack(
            MethodInfo func,
            string sFormat,
            string sfuncname,
            ushort uid
            )
        {
            // Only logs the problem; construction still goes ahead with the long format.
            if (sFormat.Length > 0xFF)
            {
                Debug.LogError("参数个数太多，请优化！");
            }

            m_funcname = sfuncname;
            m_uID = uid;

            m_Format = sFormat;
            m_method = func;
        }

        // 这个id在这里外面取
        public void BeginRead(byte[] data)
        {
            // Restarts type checking at the first format character for the new payload.
            m_uParamID = 0;

            // Returns any stream still held from the previous payload, so each payload starts in a
            // freshly popped stream.
            if (m_readStream != null)
            {
                CSReadStream.Push(m_readStream);
                m_readStream = null;
            }

            // No stream is taken when the format is empty or data is null, so m_readStream stays
            // null in those cases.
            if (m_Format != "" &&
                m_readStream == null &&
                data != null)
            {
                m_readStream = CSReadStream.Pop();
                m_readStream.WriteToMemory(data, 0, data.Length);
                // Rewinds after writing so the first read starts at the first byte of data.
                m_readStream.SetStreamPosition(0);
            }
        }

        // 取出数据
        public SByte ReadSByte()
        {
            // Pattern shared by every Read method. Example with format "iS": ReadInt32 checks 'i'
            // at index 0 and moves to 1; ReadString checks 'S' at index 1 and moves to 2, which
            // equals the length, so CheckEndRead returns the stream to the pool.
            if (m_Format != "")
            {
                // Reading more values than the format lists indexes past the end of the string and
                // throws IndexOutOfRangeException.
                if (m_Format[m_uParamID] != 'c')
                {
                    OnUnPackError("rpc解包错误，出参顺序出错，待出类型：sbyte。函数名：" + m_funcname + "。");
                }
                ++m_uParamID;
            }
            else
            {
                OnUnPackError("rpc解包错误，注册函数不需要出参，待出类型：sbyte。函数名：" + m_funcname + "。");
            }

            SByte val = m_readStream.ReadSByte();
            // Runs after every read so the stream is released as soon as the last listed parameter
            // has been consumed.
            CheckEndRead();
            return val;
        }

        public Byte ReadByte()
        {
            if (m_Format != "")
            {
                if (m_Format[m_uParamID] != 'C')
                {
                    OnUnPackError("rpc解包错误，出参顺序出错，待出类型：byte。函数名：" + m_funcname + "。");
                }
                ++m_uParamID;
            }
            else
            {
                OnUnPackError("rpc解包错误，注册函数不需要出参，待出类型：byte。函数名：" + m_funcname + "。");
            }

            Byte val = m_readStream.ReadByte();
            CheckEndRead();
            return val;
        }

        public Boolean ReadBool()
        {
            if (m_Format != "")
            {
                if (m_Format[m_uParamID] != 'b')
                {
                    OnUnPackError("rpc解包错误，出参顺序出错，待出类型：bool。函数名：" + m_funcname + "。");
                }
                ++m_uParamID;
            }
            else
            {
                OnUnPackError("rpc解包错误，注册函数不需要出参，待出类型：bool。函数名：" + m_funcname + "。");
            }

            Boolean val = m_readStream.ReadBoolean();
            CheckEndRead();
            return val;
        }

        public Int16 ReadShort()
        {
            if (m_Format != "")
            {
                if (m_Format[m_uParamID] != 'h')
                {
                    OnUnPackError("rpc解包错误，出参顺序出错，待出类型：short。函数名：" + m_funcname + "。");
                }
                ++m_uParamID;
            }
            else
            {
                OnUnPackError("rpc解包错误，注册函数不需要出参，待出类型：short。函数名：" + m_funcname + "。");
            }

            Int16 val = m_readStream.ReadShort();
            CheckEndRead();
            return val;
        }

        public UInt16 ReadUShort()
        {
            if (m_Format != "")
            {
                if (m_Format[m_uParamID] != 'H')
                {
                    OnUnPackError("rpc解包错误，出参顺序出错，待出类型：ushort。函数名：" + m_funcname + "。");
                }
                ++m_uParamID;
            }
            else
            {
                OnUnPackError("rpc解包错误，注册函数不需要出参，待出类型：ushort。函数名：" + m_funcname + "。");
            }

            UInt16 val = m_readStream.ReadUShort();
            CheckEndRead();
            return val;
        }

        public Int32 ReadInt32()
        {
            if (m_Format != "")
            {
                if (m_Format[m_uParamID] != 'i')
                {
                    OnUnPackError("rpc解包错误，出参顺序出错，待出类型：int。函数名：" + m_funcname + "。");
                }
                ++m_uParamID;
            }
            else
            {
                OnUnPackError("rpc解包错误，注册函数不需要出参，待出类型：int。函数名：" + m_funcname + "。");
            }

            Int32 val = m_readStream.ReadInt32();
            CheckEndRead();
            return val;
        }

        public UInt32 ReadUInt32()
        {
            if (m_Format != "")
            {
                if (m_Format[m_uParamID] != 'I')
                {
                    OnUnPackError("rpc解包错误，出参顺序出错，待出类型：uint。函数名：" + m_funcname + "。");
                }
                ++m_uParamID;
            }
            else
            {
                OnUnPackError("rpc解包错误，注册函数不需要出参，待出类型：uint。函数名：" + m_funcname + "。");
            }

            UInt32 val = m_readStream.ReadUInt32();
            CheckEndRead();
            return val;
        }

        public float ReadFloat()
        {
            if (m_Format != "")
            {
                if (m_Format[m_uParamID] != 'f')
                {
                    OnUnPackError("rpc解包错误，出参顺序出错，待出类型：float。函数名：" + m_funcname + "。");
                }
                ++m_uParamID;
            }
            else
            {
                OnUnPackError("rpc解包错误，注册函数不需要出参，待出类型：float。函数名：" + m_funcname + "。");
            }

            float val = m_readStream.ReadFloat();
            CheckEndRead();
            return val;
        }

        public double ReadDouble()
        {
            if (m_Format != "")
            {
                if (m_Format[m_uParamID] != 'd')
                {
                    OnUnPackError("rpc解包错误，出参顺序出错，待出类型：double。函数名：" + m_funcname + "。");
                }
                ++m_uParamID;
            }
            else
            {
                OnUnPackError("rpc解包错误，注册函数不需要出参，待出类型：float。函数名：" + m_funcname + "。");
            }

            double val = m_readStream.ReadDouble();
            CheckEndRead();
            return val;
        }

        public String ReadString()
        {
            // Starts empty, so on a type mismatch the method returns "" without reading from the
            // stream.
            String val = "";

            if (m_Format != "")
            {
                switch (m_Format[m_uParamID])
                {
                    // 'S' and 's' both yield strings and differ only in the flag passed to
                    // CSReadStream.ReadString.
                    case 'S':
                        ++m_uParamID;
                        val = m_readStream.ReadString(true);
                        break;

                    case 's':
                        ++m_uParamID;
                        val = m_readStream.ReadString(false);
                        break;

                    default:
                        OnUnPackError("rpc解包错误，出参顺序出错，待出类型：string。函数名：" + m_funcname + "。");
                        break;
                }
            }
            else
            {
                OnUnPackError("rpc解包错误，注册函数不需要出参，待出类型：string。函数名：" + m_funcname + "。");
            }

            CheckEndRead();
            return val;
        }

        // 判断是否解包结束，解包结束释放
        void CheckEndRead()
        {
            // Releases only on an exact match with the format length; a handler that reads fewer
            // parameters keeps the stream until the next BeginRead returns it to the pool.
            if (m_Format != "" &&
                m_uParamID == m_Format.Length)
            {
                if (m_readStream != null)
                {
                    CSReadStream.Push(m_readStream);
                    m_readStream = null;
                }
            }
        }

        /// <summary>
        /// Sets the index back to 0 so checking restarts at the first format letter, then shuts
        /// down all connections with the given message. The read stream is not released here;
        /// BeginRead or CheckEndRead does that.
        /// </summary>
        public void OnUnPackError(string error)
        {
            m_uParamID = 0;
            SCR_AsyncConnClient.ShutDownAllConn(error);
        }
    }
}
