using ProtoBuf;

namespace GameEngine.NetWork.TCP
{
    // Core (protobuf) messages; their ids follow the order of CSConvertMsgId.RegisterMsgId.

    /// <summary>
    /// Carries one shell rpc: [u16 rpcId][u16 rpcId^55555][u16 argLen][args].
    /// </summary>
    [ProtoContract]
    public class ShellRpcCmd
    {
        [ProtoMember(1)]
        public byte[] message;
    }

    [ProtoContract]
    public class Gac2GasTestRpc1
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public string user;
        [ProtoMember(3)]
        public string pass;
        [ProtoMember(4)]
        public float age;
        [ProtoMember(5)]
        public bool adult;
    }

    [ProtoContract]
    public class Gac2GasPingServer
    {
    }

    [ProtoContract]
    public class Gac2GasGC_Tell_BeTesting
    {
    }

    [ProtoContract]
    public class Gas2GacTestRpc1
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public string user;
        [ProtoMember(3)]
        public string pass;
        [ProtoMember(4)]
        public float age;
        [ProtoMember(5)]
        public bool adult;
    }

    /// <summary>
    /// time: interval of the client's Gac2GasPingServer, in milliseconds.
    /// </summary>
    [ProtoContract]
    public class Gas2GacSetPingTime
    {
        [ProtoMember(1)]
        public int time;
    }

    [ProtoContract]
    public class CGas2GacGC_Tell_Error
    {
        [ProtoMember(1)]
        public string strError;
    }
}
