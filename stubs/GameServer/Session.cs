// Stand-in for the game server: one client connection. Reads frames, echoes the core test message
// Gac2GasTestRpc1 as Gas2GacTestRpc1, ignores the other core messages (ping, BeTesting), decodes each shell RPC by Gac2GasProList and hands it to
// Handlers under the store lock; Send writes a Gas2Gac RPC by name (names not in Gas2GacProList throw:
// the client would drop the connection on an id it has no handler for).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace GameServer
{
    public class Session
    {
        public static RpcList Gac2Gas;
        public static RpcList Gas2Gac;
        public static readonly List<Session> All = new List<Session>();

        readonly TcpClient m_client;
        readonly NetworkStream m_stream;
        readonly object m_sendLock = new object();

        /// <summary>The logged-in account name, or null.</summary>
        public string User;
        /// <summary>A login waiting for ForceLogin because the account is connected elsewhere.</summary>
        public string PendingUser;
        /// <summary>A connection of the connection-test server: only the test messages are answered.</summary>
        public bool ConnectionTestsOnly;

        public Session(TcpClient client)
        {
            m_client = client;
            m_stream = client.GetStream();
        }

        public Player Player
        {
            get { return User == null ? null : Store.Accounts[User].Player; }
        }

        public static Session FindLoggedIn(string user)
        {
            return All.Find(s => s.User == user);
        }

        public void Run()
        {
            lock (Store.Lock)
                All.Add(this);
            try
            {
                while (true)
                {
                    short msgId;
                    byte[] body = Wire.ReadFrame(m_stream, out msgId);
                    if (body == null)
                        break;
                    if (msgId == Wire.TestRpc1Id)
                    {
                        Console.WriteLine("<- Gac2GasTestRpc1");
                        Write(Wire.Frame(Wire.TestRpc1ReplyId, body));
                        continue;
                    }
                    if (msgId != Wire.ShellRpcCmdId)
                        continue;
                    byte[] args;
                    ushort rpcId = Wire.ParseShell(Wire.DecodeShellRpcCmd(body), out args);
                    string name;
                    if (!Gac2Gas.NameById.TryGetValue(rpcId, out name))
                    {
                        Console.WriteLine("unknown rpc id " + rpcId);
                        continue;
                    }
                    object[] values = Wire.DecodeArgs(Gac2Gas.FormatByName[name], args);
                    Console.WriteLine("<- " + name + "(" + string.Join(", ", values) + ")");
                    lock (Store.Lock)
                        Handlers.Dispatch(this, name, values);
                }
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException || e is ObjectDisposedException)
            {
                Console.WriteLine("connection dropped: " + e.Message);
            }
            finally
            {
                lock (Store.Lock)
                    All.Remove(this);
                m_client.Close();
            }
        }

        public void Send(string name, params object[] values)
        {
            ushort id;
            if (!Gas2Gac.IdByName.TryGetValue(name, out id))
                throw new InvalidOperationException(name + " is not in Gas2GacProList");
            byte[] frame = Wire.Frame(Wire.ShellRpcCmdId, Wire.EncodeShellRpcCmd(Wire.Shell(id, Wire.EncodeArgs(Gas2Gac.FormatByName[name], values))));
            Console.WriteLine("-> " + name + "(" + string.Join(", ", values) + ")");
            Write(frame);
        }

        /// <summary>Core message CGas2GacGC_Tell_Error{string strError = 1} (msg id 7, field 1 written as ShellRpcCmd's):
        /// the client lists it in its server-error window (SCR_GasErrorMsg). The text is cut to fit a frame.</summary>
        public void SendError(string text)
        {
            if (text.Length > 1000)
                text = text.Substring(0, 1000);
            Console.WriteLine("-> CGas2GacGC_Tell_Error(" + text + ")");
            Write(Wire.Frame(Wire.TellErrorId, Wire.EncodeShellRpcCmd(System.Text.Encoding.UTF8.GetBytes(text))));
        }

        void Write(byte[] frame)
        {
            try
            {
                lock (m_sendLock)
                    m_stream.Write(frame, 0, frame.Length);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                Console.WriteLine("send failed: " + e.Message);
            }
        }
    }
}
