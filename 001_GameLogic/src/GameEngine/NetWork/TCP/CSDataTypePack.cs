/*
 * Packs the arguments of a named RPC call into bytes, checking each argument's type and position
 * against a format string registered for that function. AddPacker builds one reusable packer per
 * function name in a static table. GetPacker looks the packer up and calls BeginWrite; the caller
 * then calls Write once per argument in format order. EndWrite returns the bytes and gives the
 * stream back to the CSWriteStream pool. Any mismatch goes to OnPackError, which resets the
 * argument count and shuts down all connections.
 */
using System;
using System.Collections.Generic;



namespace GameEngine.NetWork.TCP
{
    /// <summary>
    /// Each packer holds per-call state (its stream and argument position), so only one call per
    /// function name can be packed at a time.
    /// </summary>
    public class CSDataTypePack
    {
        //IDL里rpc函数名
        string m_funcname;

        //IDL里的rpc id
        ushort m_uID;

        //存储传参类型的顺序，实际和IDL描述的一致，当有一个值传入，对应的字符(大小写)表示已经传了一个值，不区分(大小写)已传值
        string m_Format;

        //打包好的流数据，该数据最终传递出去
        CSWriteStream m_writeStream;

        //用于函数中传入参数用，衡量传参的个数，意义同m_Format。
        byte m_uParamID;

        //传参打包类缓存数组
        static Dictionary<string, CSDataTypePack> ms_dicPackList = new Dictionary<string, CSDataTypePack>();

        public static Dictionary<String, CSDataTypePack> GetPackerList()
        {
            return ms_dicPackList;
        }

        /// <summary>
        /// Dictionary.Add throws if the function name is already registered.
        /// </summary>
        public static void AddPacker(string funcname, string format, ushort id)
        {
            ms_dicPackList.Add(funcname, new CSDataTypePack(format, funcname, id));
        }

        public static CSDataTypePack GetPacker(string funcname)
        {
            CSDataTypePack packer;
            ms_dicPackList.TryGetValue(funcname, out packer);
            // An unknown name shuts every connection down and returns null, so callers must check
            // the result before writing.
            if (packer == null)
            {
                SCR_AsyncConnClient.ShutDownAllConn("发送消息失败，找不到对应的打包类，请检查该函数是否有错误。函数名：" + funcname);
                return null;
            }
            packer.BeginWrite();    //拿到packer的时候直接调用此函数
            return packer;
        }

        public CSDataTypePack(string sFormat, string sfuncname, ushort uid)
        {
            // m_uParamID is a byte, so a format longer than 255 characters could not be counted;
            // this check only logs, and the packer is still built.
            if (sFormat.Length > 0xff)
            {
                //O3无法加载这个参数量过大的方法
                UnityEngine.Debug.LogError("传参个数太多，请优化！");
            }

            m_funcname = sfuncname;
            m_Format = sFormat;
            m_uID = uid;
        }

        //重置写流
        public void BeginWrite(){
            m_uParamID = 0;        //重置传入参数的个数
            // An empty format means a call with no arguments, which needs no stream; a stream
            // still held from an earlier call is kept rather than popped again.
            if (m_Format != "" && m_writeStream == null)
                m_writeStream = CSWriteStream.Pop();
        }

        //写流函数，支持基本类型的写方法
        public void Write(sbyte value)
        {
            if (m_Format != "")
            {
                if (m_Format[m_uParamID] == 'c')
                {
                    m_writeStream.WriteSByte(value);
                    ++m_uParamID;
                }
                else
                    OnPackError("rpc打包错误，传参顺序出错，待传入类型：sbyte。函数名：" + m_funcname + "。");
            }
            else
                OnPackError("rpc打包错误，注册函数不需要传参，待传入类型：sbyte。函数名：" + m_funcname + "。");
        }

        public void Write(byte value)
        {
            if (m_Format != "")
            {
                if (m_Format[m_uParamID] == 'C')
                {
                    m_writeStream.WriteByte(value);
                    ++m_uParamID;
                }
                else
                    OnPackError("rpc打包错误，传参顺序出错，待传入类型：byte。函数名：" + m_funcname + "。");
            }
            else
                OnPackError("rpc打包错误，注册函数不需要传参，待传入类型：byte。函数名：" + m_funcname + "。");
        }

        public void Write(bool value)
        {
            if (m_Format != "")
            {
                if (m_Format[m_uParamID] == 'b')
                {
                    m_writeStream.WriteBool(value);
                    ++m_uParamID;
                }
                else
                    OnPackError("rpc打包错误，传参顺序出错，待传入类型：bool。函数名：" + m_funcname + "。");
            }
            else
                OnPackError("rpc打包错误，注册函数不需要传参，待传入类型：bool。函数名：" + m_funcname + "。");
        }

        public void Write(short value)
        {
            if (m_Format != "")
            {
                if (m_Format[m_uParamID] == 'h')
                {
                    m_writeStream.WriteShort(value);
                    ++m_uParamID;
                }
                else
                    OnPackError("rpc打包错误，传参顺序出错，待传入类型：short。函数名：" + m_funcname + "。");
            }
            else
                OnPackError("rpc打包错误，注册函数不需要传参，待传入类型：short。函数名：" + m_funcname + "。");
        }

        public void Write(ushort value)
        {
            if (m_Format != "")
            {
                if (m_Format[m_uParamID] == 'H')
                {
                    m_writeStream.WriteUShort(value);
                    ++m_uParamID;
                }
                else
                    OnPackError("rpc打包错误，传参顺序出错，待传入类型：ushort。函数名：" + m_funcname + "。");
            }
            else
                OnPackError("rpc打包错误，注册函数不需要传参，待传入类型：ushort。函数名：" + m_funcname + "。");
        }

        public void Write(int value)
        {
            if (m_Format != "")
            {
                if (m_Format[m_uParamID] == 'i')
                {
                    m_writeStream.WriteInt32(value);
                    ++m_uParamID;
                }
                else
                    OnPackError("rpc打包错误，传参顺序出错，待传入类型：int。函数名：" + m_funcname + "。");
            }
            else
                OnPackError("rpc打包错误，注册函数不需要传参，待传入类型：int。函数名：" + m_funcname + "。");
        }

        public void Write(uint value)
        {
            if (m_Format != "")
            {
                if (m_Format[m_uParamID] == 'I')
                {
                    m_writeStream.WriteUInt32(value);
                    ++m_uParamID;
                }
                else
                    OnPackError("rpc打包错误，传参顺序出错，待传入类型：uint。函数名：" + m_funcname + "。");
            }
            else
                OnPackError("rpc打包错误，注册函数不需要传参，待传入类型：uint。函数名：" + m_funcname + "。");
        }

        public void Write(float value)
        {
            if (m_Format != "")
            {
                if (m_Format[m_uParamID] == 'f')
                {
                    m_writeStream.WriteFloat(value);
                    ++m_uParamID;
                }
                else
                    OnPackError("rpc打包错误，传参顺序出错，待传入类型：float。函数名：" + m_funcname + "。");
            }
            else
                OnPackError("rpc打包错误，注册函数不需要传参，待传入类型：float。函数名：" + m_funcname + "。");
        }

        public void Write(double value)
        {
            if (m_Format != "")
            {
                if (m_Format[m_uParamID] == 'd')
                {
                    m_writeStream.WriteDouble(value);
                    ++m_uParamID;
                }
                else
                    OnPackError("rpc打包错误，传参顺序出错，待传入类型：double。函数名：" + m_funcname + "。");
            }
            else
                OnPackError("rpc打包错误，注册函数不需要传参，待传入类型：double。函数名：" + m_funcname + "。");
        }

        public void Write(string value)
        {
            if (m_Format != "")
            {
                try
                {
                    // Both S and s take a string and differ only in the flag passed to
                    // WriteString.
                    switch (m_Format[m_uParamID])
                    {
                        case 'S':
                            m_writeStream.WriteString(value, true);
                            ++m_uParamID;
                            break;
                        case 's':
                            m_writeStream.WriteString(value, false);
                            ++m_uParamID;
                            break;
                        default:
                            // Thrown into the catch below, so a wrong letter and an index past the
                            // end of the format (which also throws here) take the same OnPackError
                            // path.
                            throw new System.Exception("rpc打包错误，传参顺序出错，待传入类型：string。");
                    }
                }
                catch (Exception e)
                {
                    OnPackError(e.Message + "函数名：" + m_funcname + "。");
                    return;
                }
            }
            else
                OnPackError("rpc打包错误，注册函数不需要传参，待传入类型：string。函数名：" + m_funcname + "。");
        }
        
        //结束打包，获得打好的数据流
        public byte[] EndWrite(){
            byte[] data = null;
            // The stream goes back to the pool before the count is checked, so even a failed call
            // releases it.
            if (m_Format != "" && m_writeStream != null)
            {
                data = m_writeStream.ToArray();
                CSWriteStream.Push(m_writeStream);
                m_writeStream = null;
            }
            // A short call is caught here: format "iS" with only Write(5) leaves m_uParamID at 1,
            // not 2, so null is returned. With an empty format the count is 0 and data stays null,
            // which is the normal result for a call with no arguments.
            if (m_uParamID != m_Format.Length)
            {
                OnPackError("rpc打包错误，传参个数不匹配！实际传入：" + m_uParamID + "，应该传入：" + m_Format.Length + "。函数名：" + m_funcname + "。");
                return null;
            }
            return data;
        }

        //打包过程中一切错误的统一处理函数
        public void OnPackError(string error)
        {
            m_uParamID = 0;     //避免再次发送消息时的无限制++

            // Write returns nothing, so this shutdown is how a packing error shows itself.
            SCR_AsyncConnClient.ShutDownAllConn(error);
        }

        public ushort f_uID
        {
            get { return m_uID; }
        }

        public string f_Funcname
        {
            get { return m_funcname; }
        }
    }
}
