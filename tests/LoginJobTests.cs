// Login: the Player from its start against the game server stand-in, as a user logs in on the login screen.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

public class LoginJobTests
{
    static string NewUser(string prefix)
    {
        return prefix + Guid.NewGuid().ToString("N").Substring(0, 12);
    }

    /// <summary>What each `show` printed, up to the next command.</summary>
    static string[] Screens(string output)
    {
        string[] parts = output.Split("> show\n");
        for (int i = 1; i < parts.Length; i++)
            parts[i] = parts[i].Split("\n> ")[0];
        return parts;
    }

    static string LastScreen(string output)
    {
        string[] screens = Screens(output);
        return screens[screens.Length - 1];
    }

    static string[] Then(string[] first, params string[] more)
    {
        string[] all = new string[first.Length + more.Length];
        first.CopyTo(all, 0);
        more.CopyTo(all, first.Length);
        return all;
    }

    [Fact]
    public void Login_NewAccount_ReachesTheMainCity()
    {
        string screen = LastScreen(JobHost.Play(JobHost.NewDataDir(), Then(JobHost.Login(NewUser("lg")), "show")));
        Assert.Contains("mainlineScene", screen);
        Assert.DoesNotContain("LoginUIRoot", screen);
    }

    // The account saved on success is offered at the next start; picking it logs in with the saved password.
    [Fact]
    public void SecondStart_OffersTheSavedAccount_AndLogsInWithIt()
    {
        string dir = JobHost.NewDataDir(), user = NewUser("lg");
        JobHost.Play(dir, JobHost.Login(user));
        string output = JobHost.Play(dir, "wait 6", "show", "click /LoginUIRoot/ColiderBg/UserList/" + user,
                                     "click /LoginUIRoot/ColiderBg/LoginBtn", "wait 8", "show");
        string start = Screens(output)[1];
        Assert.Contains("Account []\n      Label \"" + user + "\"", start);
        Assert.Contains("UserList\n      " + user + "\n", start);
        Assert.Contains("mainlineScene", LastScreen(output));
    }

    // A recent-user record holding only its server line (no user name after it): the login screen still logs in.
    [Fact]
    public void RecentUserRecordWithoutAName_StillLogsIn()
    {
        string dir = JobHost.NewDataDir();
        File.WriteAllText(Path.Combine(dir, "RecentUserInfo.txt"), "local,127.0.0.1,61000,LocalServer\r\n");
        string output = JobHost.Play(dir, Then(JobHost.Login(NewUser("lg")), "show"));
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("mainlineScene", LastScreen(output));
    }

    [Fact]
    public void AccountNameWithASpace_IsRefusedByTheClientsOwnMessage()
    {
        string screen = LastScreen(JobHost.Play(JobHost.NewDataDir(), Then(JobHost.Login("lg one"), "show")));
        Assert.Contains("MessageBox\n    Label \"用户名是由大小写字母,数字,_ 组成的,长度小于20\"", screen);
        Assert.DoesNotContain("mainlineScene", screen);
    }

    [Fact]
    public void WrongPassword_IsRefusedByTheServer()
    {
        string user = NewUser("lg");
        JobHost.Play(JobHost.NewDataDir(), JobHost.Login(user));
        string screen = LastScreen(JobHost.Play(JobHost.NewDataDir(), Then(JobHost.Login(user, "wrong"), "show")));
        Assert.Contains("MessageBox\n    Label \"密码错误\"", screen);
        Assert.Contains("Password [wrong]\n      Label \"*****\"", screen);   // the input's label shows stars
        Assert.DoesNotContain("mainlineScene", screen);
    }

    // A second client logging in to a connected account is asked first: Cancel disconnects, OK takes the
    // account over and the first client is logged out to the login screen.
    [Fact]
    public async Task AccountConnectedElsewhere_ForceLoginPanel_CancelThenOk()
    {
        string user = NewUser("lg");
        Task<string> first = Task.Run(() => JobHost.Play(JobHost.NewDataDir(), Then(JobHost.Login(user), "wait 22", "show")));
        string second = JobHost.Play(JobHost.NewDataDir(), Then(new[] { "wait 6" }, Then(JobHost.Login(user), "show",
            "click /LoginUIRoot/ForceLoginPanel/Bg/CancelBtn", "wait 1", "show",
            "click /LoginUIRoot/ColiderBg/LoginBtn", "wait 2", "click /LoginUIRoot/ForceLoginPanel/Bg/OkBtn", "wait 8", "show")));
        string[] screens = Screens(second);
        Assert.Contains("ForceLoginPanel\n    Bg\n      Label \"该账号已在线，是否强制登录？\"", screens[1]);
        Assert.DoesNotContain("ForceLoginPanel", screens[2]);
        Assert.DoesNotContain("ConnectingPanel", screens[2]);
        Assert.Contains("mainlineScene", screens[3]);
        Assert.Contains("LoginUIRoot", LastScreen(await first));
    }

    static Process StartServer(int port, string dataFolder)
    {
        var psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "GameServer.dll") + "\" " + port + " \"" + dataFolder + "\"")
        {
            RedirectStandardOutput = true, UseShellExecute = false, WorkingDirectory = UnityEngine.Application.RootPath
        };
        Process p = Process.Start(psi);
        p.StandardOutput.ReadLine(); // listening
        p.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
        return p;
    }

    // The server drops the connection in the main city: the disconnection prompt opens, the client
    // retries every 3 s, and once the server is back it logs in again (ResumeGame) and the prompt closes.
    // The client's recent server (RecentUserInfo.txt, as a login writes it) names a server of this test's own,
    // stopped and started again as the Player reaches the commands after each `show`.
    [Fact]
    public void ServerGoneInTheMainCity_DisconnectionPrompt_ThenReconnects()
    {
        string dir = JobHost.NewDataDir(), serverData = JobHost.NewDataDir();
        File.WriteAllText(Path.Combine(dir, "RecentUserInfo.txt"), "local,127.0.0.1,61002,LocalServer\r\nnobody\r\n");
        string script = Path.Combine(dir, "script.txt");
        File.WriteAllLines(script, Then(JobHost.Login(NewUser("lg")), "show", "wait 4", "show", "wait 10", "show", "quit"));
        var psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" \"" + script + "\"")
        {
            RedirectStandardOutput = true, UseShellExecute = false, WorkingDirectory = UnityEngine.Application.RootPath
        };
        psi.Environment["PLAYER_DATA"] = dir;
        Process server = StartServer(61002, serverData);
        StringBuilder output = new StringBuilder();
        using (Process player = Process.Start(psi))
        {
            string line;
            while ((line = player.StandardOutput.ReadLine()) != null)
            {
                output.Append(line).Append('\n');
                if (line == "> wait 4")
                {
                    server.Kill();
                    server.WaitForExit();
                }
                else if (line == "> wait 10")
                    server = StartServer(61002, serverData);
            }
        }
        server.Kill();
        string[] screens = Screens(output.ToString());
        Assert.Contains("mainlineScene", screens[1]);
        Assert.Contains("DisConnectionPromptWnd\n    Label \"与服务器的连接已断开，正在重连......\"", screens[2]);
        Assert.Contains("mainlineScene", screens[3]);
        Assert.DoesNotContain("DisConnectionPromptWnd", screens[3]);
    }
}
