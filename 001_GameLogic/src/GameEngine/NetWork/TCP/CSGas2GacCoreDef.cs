/*
 * Handlers for messages arriving from the server. A shell RPC envelope is checked and then routed
 * to the unpacker registered for its protocol key. A ping-interval message restarts server
 * pinging, and an error message is stored for display.
 */
namespace GameEngine.NetWork.TCP
{
    public class CSGas2GacCoreDef
    {

        public static void OnShellRpcCmd(ushort eConnID, object message)
        {
            ShellRpcCmd p = message as ShellRpcCmd;
            byte[] buffer = p.message;

            // The envelope is read in this order: a ushort protocol key, a ushort check key, a
            // ushort body length, then that many body bytes. The position is reset to 0 so that
            // reads start at the key.
            CSReadStream rs = CSReadStream.Pop();
            rs.WriteToMemory(buffer, 0, buffer.Length);
            rs.SetStreamPosition(0);

            // 验证消息 是否截断
            ushort mkey = rs.ReadUShort();
            ushort dkey = rs.ReadUShort();
            // The check key must equal the protocol key XORed with 55555. Any mismatch shuts down
            // every connection and drops the message.
            if( mkey != (dkey ^ 55555))
            {
                SCR_AsyncConnClient.ShutDownAllConn("消息校验失败。协议id：" + mkey);
                return;
            }


            ushort bytesLen = rs.ReadUShort();
            byte[] subMessage = null;
            // A body length of zero leaves subMessage null, and BeginRead then receives null.
            if(bytesLen != 0)
            {
                subMessage = rs.ReadBytes(bytesLen);
            }

            // The stream goes back to the pool once the body has been read, before the unpacker
            // runs.
            CSReadStream.Push(rs);

            // mkey selects the unpacker, and DoFunc runs with the ID of the connection the message
            // came on.
            CSDataTypeUnPack du = SCR_AsyncConnClient.GetDataTypeUnPack(mkey);
            du.BeginRead(subMessage);
            du.DoFunc(eConnID);
        }


        public static void OnGas2GacSetPingTime(ushort eConnID, object message)
        {
            Gas2GacSetPingTime p = message as Gas2GacSetPingTime;
            // 设置Ping服务器间隔
            SCR_AsyncConnClient.StartUpPingServer(p.time);
        }

        public static void OnCGas2GacGC_Tell_Error(ushort eConnID, object message)
        {
            CGas2GacGC_Tell_Error p = message as CGas2GacGC_Tell_Error;
            string strError = p.strError;
			GameLogic.Gm.SCR_GasErrorMsg.SetGasErrorMsg(p.strError);
        }

        public static void OnGas2GacTestRpc1(ushort eConnID, object message)
        {
            Gas2GacTestRpc1 p = message as Gas2GacTestRpc1;
            int id = p.id;
            string user = p.user;
            string pass = p.pass;
            float age = p.age;
            bool adult = p.adult;
        }
    }
}
