using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GameEngine.NetWork.TCP;
using GameEngine.NetWork.UDP;
using GameLogic.InitData;
using GameLogic.Rpc;
using UnityEngine;
using Xunit;

// The client network against a loopback listener that speaks the wire contract by hand:
// frame [u16 size][i16 msgId][protobuf body][u16 ~size].
[Collection("In-process runtime")]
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

    [Fact]
    public void AFrameWithABadCheckWordShutsTheConnection()
    {
        using (Socket server = Connect())
        {
            server.Send(Frame(7, new CGas2GacGC_Tell_Error { strError = "x" }, true));

            // the client closes its side (reads end with 0) within the receive timeout, which would throw instead
            byte[] buf = new byte[4096];
            int read;
            do
            {
                read = server.Receive(buf);
            } while (read > 0);
            Assert.Equal(0, read);
        }
    }

    // A frame longer than two reads (the receive buffer holds 4096 bytes) keeps more than 4096 bytes waiting for its
    // end: the connection stays open.
    [Fact]
    public void AFrameOverTwoReadsKeepsTheConnection()
    {
        using (Socket server = Connect())
        {
            server.Send(Frame(7, new CGas2GacGC_Tell_Error { strError = new string('x', 9000) }));

            server.ReceiveTimeout = 2000;
            byte[] buf = new byte[4096];
            SocketException timeout = Assert.Throws<SocketException>(() => { while (server.Receive(buf) > 0) { } });
            Assert.Equal(SocketError.TimedOut, timeout.SocketErrorCode);
        }
    }

    // A client of the local battle server (CSNetServer), whose reads time out after a second.
    static TcpClient ConnectTo(CSNetServer server)
    {
        TcpClient client = new TcpClient();
        client.Connect(server.f_ServerEP);
        client.Client.ReceiveTimeout = 1000;
        return client;
    }

    // An earlier error shut the server down; quitting the application shuts it down again.
    [Fact]
    public void ServerShutDownASecondTimeDoesNothing()
    {
        CSNetServer server = new CSNetServer(28080, 1);
        server.ShutDown();
        Assert.Null(Record.Exception(() => server.ShutDown()));
    }

    // The one client the server allows leaves: the server closes its side of that connection and accepts the next.
    [Fact]
    public void ServerForOneClientAcceptsTheNextWhenItLeaves()
    {
        CSNetServer server = new CSNetServer(28080, 1);
        server.Listen();
        try
        {
            for (int i = 0; i < 2; i++)
            {
                using (TcpClient client = ConnectTo(server))
                {
                    client.Client.ReceiveTimeout = 5000;
                    client.Client.Shutdown(SocketShutdown.Send);
                    Assert.Equal(0, client.Client.Receive(new byte[16]));
                }
            }
        }
        finally
        {
            server.ShutDown();
        }
    }

    // Each accept after the first reuses the accept args; the first client sends while the server waits for the next
    // one, and its read is still pending when the later clients connect.
    [Fact]
    public void ServerForThreeClientsAcceptsTheThirdWhileTheFirstIsReading()
    {
        CSNetServer server = new CSNetServer(28080, 3);
        server.Listen();
        try
        {
            using (TcpClient first = ConnectTo(server))
            {
                System.Threading.Thread.Sleep(200);
                first.Client.Send(new byte[] { 1 });
                System.Threading.Thread.Sleep(200);
                using (TcpClient second = ConnectTo(server))
                using (TcpClient third = ConnectTo(server))
                {
                    // the third stays open: a read on its side neither ends nor is reset but times out, which it
                    // would not if the server had shut down on an error
                    SocketException timeout = Assert.Throws<SocketException>(() => third.Client.Receive(new byte[16]));
                    Assert.Equal(SocketError.TimedOut, timeout.SocketErrorCode);
                }
            }
        }
        finally
        {
            server.ShutDown();
        }
    }
}
