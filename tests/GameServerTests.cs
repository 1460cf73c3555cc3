// Rules of the game server stand-in's login, through its own wire interface: a raw TCP client that
// speaks the frame / ShellRpcCmd / shell payload contract, with ids from the Resources/Rpc lists.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using Xunit;

public class GameServerTests
{
    static int ms_port;

    static void StartServer()
    {
        if (ms_port != 0)
            return;
        TcpListener listener = GameServer.Program.Start(0, null);
        ms_port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        new Thread(() => GameServer.Program.Serve(listener)) { IsBackground = true }.Start();
    }

    class Client : IDisposable
    {
        readonly TcpClient m_tcp;
        readonly NetworkStream m_stream;

        public Client()
        {
            StartServer();
            m_tcp = new TcpClient("127.0.0.1", ms_port);
            m_stream = m_tcp.GetStream();
            m_stream.ReadTimeout = 5000;
        }

        public void Call(string name, params object[] args)
        {
            ushort id = Session.Gac2Gas.IdByName[name];
            byte[] frame = Wire.Frame(1, Wire.EncodeShellRpcCmd(Wire.Shell(id, Wire.EncodeArgs(Session.Gac2Gas.FormatByName[name], args))));
            m_stream.Write(frame, 0, frame.Length);
        }

        public void Login(string user, string md5)
        {
            Call("LoginGame", "1", user, md5, "dev", "model", "type", 1024, "gpu", "os", "Chinese", 2, true, 0);
        }

        /// <summary>The names of the RPCs received up to and including the first one named in until.</summary>
        public List<string> ReceiveUntil(params string[] until)
        {
            List<string> names = new List<string>();
            while (true)
            {
                short msgId;
                byte[] body = Wire.ReadFrame(m_stream, out msgId);
                Assert.NotNull(body);
                byte[] args;
                string name = Session.Gas2Gac.NameById[Wire.ParseShell(Wire.DecodeShellRpcCmd(body), out args)];
                Wire.DecodeArgs(Session.Gas2Gac.FormatByName[name], args);
                names.Add(name);
                if (Array.IndexOf(until, name) >= 0)
                    return names;
            }
        }

        public void Dispose()
        {
            m_tcp.Close();
        }
    }

    [Fact]
    public void NewUserIsRegisteredAndEntersGameAfterThePlayerState()
    {
        using (Client c = new Client())
        {
            c.Login("new_" + Guid.NewGuid().ToString("N").Substring(0, 8), "A1B2");
            List<string> got = c.ReceiveUntil("EnterGame", "AuthFailed");
            Assert.Equal("RegisterSuccess", got[0]);
            Assert.Equal("EnterGame", got[got.Count - 1]);
            foreach (string push in new[] { "LoginSuccess", "RetPlayerLevel", "RetInitUserIntegral", "InitHeroMsgBegin", "InitHeroMsgEnd", "InitPlayerBagEnd", "SetAccountLevelStar" })
                Assert.Contains(push, got);
        }
    }

    [Fact]
    public void KnownUserWithWrongPasswordIsRefused()
    {
        string user = "pw_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        using (Client c = new Client())
        {
            c.Login(user, "RIGHT");
            c.ReceiveUntil("EnterGame");
        }
        using (Client c = new Client())
        {
            c.Login(user, "WRONG");
            Assert.Equal("AuthFailed", c.ReceiveUntil("AuthFailed", "EnterGame")[0]);
        }
    }

    [Fact]
    public void SecondLoginAsksAndForceLoginLogsTheFirstOut()
    {
        string user = "fl_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        using (Client first = new Client())
        using (Client second = new Client())
        {
            first.Login(user, "PW");
            first.ReceiveUntil("EnterGame");
            second.Login(user, "PW");
            Assert.Equal("IfNeedForceLogin", second.ReceiveUntil("IfNeedForceLogin", "EnterGame")[0]);
            second.Call("ForceLogin", true);
            Assert.Contains("ForcedLogout", first.ReceiveUntil("ForcedLogout"));
            Assert.Equal("EnterGame", second.ReceiveUntil("EnterGame", "AuthFailed")[^1]);
        }
    }
}
