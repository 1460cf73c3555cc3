using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GameEngine.NetWork.TCP;
using GameLogic.InitData;
using GameLogic.Rpc;
using UnityEngine;
using Xunit;

// The client network against a loopback listener that speaks the wire contract by hand:
// frame [u16 size][i16 msgId][protobuf body][u16 ~size], shell [u16 rpcId][u16 rpcId^55555][u16 argLen][args].
public class NetworkTests
{
    // A fresh Player runtime with the network started as SCR_GameMain.Awake starts it (the game's boot does so only
    // on the first boot of the process), then eCC_Main connected to a loopback listener.
    static Socket Connect()
    {
        TestHost.Boot();
        if (CSDataTypePack.GetPackerList().Count == 0)
            CSRegisterRpcFunc.f_Inst.RegisterRpcFunc();
        new GameObject("GameMain").AddComponent<SCR_AsyncConnClient>();
        SCR_AsyncConnClient.StartNetwork(CSConnMgrHandler.f_Inst);
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        SCR_AsyncConnClient.CreateConnClient(EConnClient.eCC_Main, "127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        Socket server = listener.AcceptSocket();
        listener.Stop();
        server.ReceiveTimeout = 5000;
        return server;
    }

    // Runs the Player's frames until the condition holds (at most 5 s of wall time).
    static void Frames(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(5);
        while (!done() && DateTime.Now < end)
        {
            TestHost.Frames(1);
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(done());
    }

    static int RpcId(string file, string name)
    {
        string root = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "001_GameLogic")))
            root = Path.GetDirectoryName(root);
        int id = 0;
        foreach (string line in File.ReadAllText(Path.Combine(root, "001_GameLogic/Resources/Rpc", file + ".txt")).Split("\r\n"))
        {
            if (line == "" || line.Contains("@@"))
                continue;
            ++id;
            if (line.StartsWith(name + ","))
                return id;
        }
        throw new Exception(name + " not in " + file);
    }

    static byte[] Frame(short msgId, object msg, bool bBadCheck = false)
    {
        MemoryStream body = new MemoryStream();
        ProtoBuf.Serializer.NonGeneric.Serialize(body, msg);
        ushort size = (ushort)(6 + body.Length);
        MemoryStream ms = new MemoryStream();
        BinaryWriter w = new BinaryWriter(ms);
        w.Write(size);
        w.Write(msgId);
        w.Write(body.ToArray());
        w.Write((ushort)(bBadCheck ? size : ~size));
        return ms.ToArray();
    }

    static byte[] Receive(Socket s, int count)
    {
        byte[] buf = new byte[count];
        for (int n = 0; n < count; )
        {
            int r = s.Receive(buf, n, count - n, SocketFlags.None);
            Assert.True(r > 0);
            n += r;
        }
        return buf;
    }

    // Reads frames until a ShellRpcCmd; returns its shell payload.
    static BinaryReader ReceiveShell(Socket s)
    {
        while (true)
        {
            ushort size = BitConverter.ToUInt16(Receive(s, 2), 0);
            byte[] rest = Receive(s, size - 2);
            Assert.Equal((ushort)~size, BitConverter.ToUInt16(rest, size - 4));
            if (BitConverter.ToInt16(rest, 0) != 1)
                continue;
            ShellRpcCmd cmd = ProtoBuf.Serializer.Deserialize<ShellRpcCmd>(new MemoryStream(rest, 2, size - 6));
            return new BinaryReader(new MemoryStream(cmd.message));
        }
    }

    [Fact]
    public void ShellRpcGoesOutAndTheReplyRunsItsHandlerInTheFrameLoop()
    {
        using (Socket server = Connect())
        {
            CSGac2GasShellCall.PlayerHPReply();

            BinaryReader shell = ReceiveShell(server);
            ushort rpcId = shell.ReadUInt16();
            Assert.Equal(RpcId("Gac2GasProList", "PlayerHPReply"), rpcId);
            Assert.Equal(rpcId ^ 55555, shell.ReadUInt16());
            Assert.Equal(2, shell.ReadUInt16());
            Assert.Equal(0, shell.ReadUInt16());        // the empty string: u16 length 0

            ushort retId = (ushort)RpcId("Gas2GacProList", "RetHPReplyTime");
            MemoryStream args = new MemoryStream();
            BinaryWriter w = new BinaryWriter(args);
            w.Write(retId);
            w.Write((ushort)(retId ^ 55555));
            w.Write((ushort)4);
            w.Write(1234);
            server.Send(Frame(1, new ShellRpcCmd { message = args.ToArray() }));

            Frames(() => SCR_PlayerHPReply.f_fSurplusTime == 1234f);
        }
    }

    [Fact]
    public void AFrameWithABadCheckWordShutsTheConnection()
    {
        using (Socket server = Connect())
        {
            server.Send(Frame(7, new CGas2GacGC_Tell_Error { strError = "x" }, true));

            byte[] buf = new byte[4096];
            while (server.Receive(buf) > 0)
            {
            }
        }
    }
}
