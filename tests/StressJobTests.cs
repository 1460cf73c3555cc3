// The stress test (etc/GacConfig StressTest true opens the scene StressTest), from the Player's start:
// 开始测试 logs the stress units of CSStressTestApp (200) in against the server stand-in on the port it names
// (55520); SCR_TestConnStress's connection tests (52520) are answered and reach the client's handlers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using Xunit;

public class StressJobTests
{
    [Fact]
    public void StressUnitsLogInAndTheConnectionTestsAreAnswered()
    {
        JobHost.StartServer();
        foreach (int port in new[] { 55520, 52520 })
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() => GameServer.Program.Serve(listener, port == 52520)) { IsBackground = true }.Start();
        }
        string root = JobHost.RootWith(new Dictionary<string, string> { { "etc/GacConfig", "TestClient,true\r\nStressTest,true\r\nGamePlatformID,0\r\nPlatformSDK,0\r\n" } });
        string output;
        Environment.SetEnvironmentVariable("PLAYER_LOG", "1");
        try
        {
            output = JobHost.PlayIn(root, JobHost.NewDataDir(), "wait 3", "gui 1.初始化配置", "wait 0.1", "gui 2.创建连接", "wait 1",
                "gui 发一次Lua消息", "wait 1", "gui 8.关闭所有连接", "wait 1", "gui 开始测试", "wait 5", "gui 终止测试", "show");
        }
        finally
        {
            Environment.SetEnvironmentVariable("PLAYER_LOG", null);
        }
        lock (Store.Lock)
            Assert.Equal(200, Store.Accounts.Keys.Count(k => k.StartsWith("test_")));
        Assert.Contains("[Log] from lua TestRpcToGac\n", output);
        Assert.Contains("[Log] from lua TestRpcToGac2\n", output);
        Assert.Contains("[Log] from lua TestRpcToGac3\n", output);
        Assert.DoesNotContain("rpc打包错误", output);
        Assert.DoesNotContain("[Exception]", output);
    }
}
