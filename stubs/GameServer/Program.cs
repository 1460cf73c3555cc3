// Stand-in for the game server: a console program listening on 127.0.0.1 (port 61000, as
// Resources/etc/GacServerList names it; the first argument overrides it). The optional second argument
// is a data folder where the accounts are kept (accounts.json) across runs; without it they live in
// memory only. New accounts start from stubs/GameServer/player.json. With --connection-tests it is the
// connection-test server that SCR_TestConnStress talks to (127.0.0.1:52520): it answers the test messages only.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            bool bConnectionTests = Array.IndexOf(args, "--connection-tests") >= 0;
            args = Array.FindAll(args, a => a != "--connection-tests");
            int port = args.Length > 0 ? int.Parse(args[0]) : 61000;
            string dataFolder = args.Length > 1 ? args[1] : null;
            TcpListener listener = Start(port, dataFolder);
            Console.WriteLine("game server stand-in listening on 127.0.0.1:" + port);
            Serve(listener, bConnectionTests);
            return 0;
        }

        /// <summary>Accepts clients until the listener is stopped; one thread per connection. bConnectionTests: answer the test messages only.</summary>
        public static void Serve(TcpListener listener, bool bConnectionTests = false)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                Session s = new Session(client) { ConnectionTestsOnly = bConnectionTests };
                new Thread(s.Run) { IsBackground = true }.Start();
            }
        }

        /// <summary>Loads the RPC lists and the starting player, and opens the listener.</summary>
        public static TcpListener Start(int port, string dataFolder)
        {
            Tables.Root = Tables.FindRoot();
            Session.Gac2Gas = RpcList.Load(Path.Combine(Tables.Resources, "Rpc", "Gac2GasProList.txt"));
            Session.Gas2Gac = RpcList.Load(Path.Combine(Tables.Resources, "Rpc", "Gas2GacProList.txt"));
            Store.Load(Path.Combine(Tables.Root, "stubs", "GameServer", "player.json"), dataFolder);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            return listener;
        }
    }
}
