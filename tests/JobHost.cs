// Test helper for the jobs: runs the Player (the game's start) in a child process with a script of Player
// commands, against the game server stand-in serving in this test process on 127.0.0.1:61000, the port that
// Resources/etc/GacServerList names. A child process a run, because the game keeps static state.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GameServer;

public static class JobHost
{
    static readonly object s_lock = new object();
    static bool s_serving;

    public static void StartServer()
    {
        lock (s_lock)
        {
            if (s_serving) return;
            System.Net.Sockets.TcpListener listener;
            try { listener = GameServer.Program.Start(61000, null); }
            catch (System.Net.Sockets.SocketException ex)
            {
                throw new InvalidOperationException("port 61000 (etc/GacServerList) is taken, e.g. by ./start.sh's server: stop it before the tests", ex);
            }
            s_serving = true;
            new Thread(() => GameServer.Program.Serve(listener)) { IsBackground = true }.Start();
        }
    }

    /// <summary>A new account (password "secret") in the tests' server stand-in, changed before its first login; returns its user name.</summary>
    public static string Seed(string prefix, Action<Player> change)
    {
        StartServer();
        string user = prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        lock (Store.Lock)
        {
            Player p = Store.Template.Copy();
            p.StaminaTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();   // as the server starts a new account
            change(p);
            string md5 = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes("secret")));
            Store.Accounts[user] = new Account { PasswordMD5 = md5, Player = p };
        }
        return user;
    }

    /// <summary>The server stand-in's state of an account.</summary>
    public static Player State(string user)
    {
        lock (Store.Lock) return Store.Accounts[user].Player;
    }

    /// <summary>The commands that close the intro comic (CartoonCfg's two pages: Continue, its bubbles fly in, Continue).</summary>
    public static readonly string[] CloseComic = { "click /UIRoot/Cartoon(Clone)/ContinueBtn", "wait 6", "click /UIRoot/Cartoon(Clone)/ContinueBtn", "wait 1" };

    /// <summary>The commands that open the GM window: the key hold, the debug button "GM", then the tools' own "GM" (the second of that caption).</summary>
    public static List<string> OpenGMWindow()
    {
        List<string> commands = HoldKey();
        commands.AddRange(new[] { "gui GM", "wait 0.1", "gui GM #2", "wait 0.1" });
        return commands;
    }

    /// <summary>The commands that hold a key down for 4.5 s, the hold that SCR_GMTools.Update takes to toggle the GM and debug tools.</summary>
    public static List<string> HoldKey()
    {
        List<string> commands = new List<string>();
        for (int i = 0; i < 135; i++)
        {
            commands.Add("key g");
            commands.Add("wait 0.033");
        }
        return commands;
    }

    /// <summary>A new, empty persistentDataPath for the Player.</summary>
    public static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "job-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>The commands that log in from the login screen with a new account (or the given one).</summary>
    public static string[] Login(string user, string password = "secret")
    {
        return new[] { "wait 6", "type /LoginUIRoot/ColiderBg/Account " + user, "type /LoginUIRoot/ColiderBg/Password " + password,
                       "click /LoginUIRoot/ColiderBg/LoginBtn", "wait 8" };
    }

    /// <summary>A game root beside the repo (a build with other settings) whose Resources are the repo's (linked) but
    /// for the given files (path under Resources without .txt, e.g. "etc/VersionsType", text).</summary>
    public static string RootWith(Dictionary<string, string> files)
    {
        string root = NewDataDir(), copy = Path.Combine(root, "001_GameLogic", "Resources");
        Mirror(Path.Combine(UnityEngine.Application.dataPath, "Resources"), copy, new List<string>(files.Keys));
        foreach (var f in files) File.WriteAllText(Path.Combine(copy, f.Key + ".txt"), f.Value);
        return root;
    }

    /// <summary>The repo's text of a game file (path under Resources without .txt, as RootWith takes it).</summary>
    public static string Resource(string path)
    {
        return File.ReadAllText(Path.Combine(UnityEngine.Application.dataPath, "Resources", path + ".txt"));
    }

    /// <summary>A folder of its own at to, holding from's folders linked and its files copied, but for the folders on the
    /// given paths, which are mirrored the same way, and the files the paths name, which are left out.</summary>
    static void Mirror(string from, string to, List<string> paths)
    {
        Directory.CreateDirectory(to);
        foreach (string e in Directory.GetFileSystemEntries(from))
        {
            string name = Path.GetFileName(e);
            List<string> inner = paths.FindAll(k => k.StartsWith(name + "/")).ConvertAll(k => k.Substring(name.Length + 1));
            if (inner.Count > 0) Mirror(e, Path.Combine(to, name), inner);
            else if (Directory.Exists(e)) Directory.CreateSymbolicLink(Path.Combine(to, name), e);
            else if (!paths.Contains(Path.GetFileNameWithoutExtension(name))) File.Copy(e, Path.Combine(to, name));
        }
    }

    /// <summary>Login, with the guide (on for every account) switched off on the login screen first: the key held for test
    /// mode, the GM tools' "关闭指引", then the GM window closed, in the time of the login's first wait. Test mode and the
    /// debug tool stay on.</summary>
    public static string[] LoginGuideOff(string user, string password = "secret")
    {
        List<string> c = new List<string> { "wait 1.5" };
        c.AddRange(OpenGMWindow());
        c.AddRange(new[] { "gui 关闭指引", "wait 0.1", "gui 确定", "wait 0.1", "gui 关闭" });
        c.AddRange(Login(user, password));
        c.RemoveAt(c.IndexOf("wait 6"));
        return c.ToArray();
    }

    /// <summary>Runs the Player with these commands (then quit) in dataDir; returns all it printed.</summary>
    public static string Play(string dataDir, params string[] commands)
    {
        return PlayIn(UnityEngine.Application.RootPath, dataDir, commands);
    }

    /// <summary>Play, with the Player started in the given game root.</summary>
    public static string PlayIn(string root, string dataDir, params string[] commands)
    {
        StartServer();
        string script = Path.Combine(dataDir, "script.txt");
        File.WriteAllLines(script, commands);
        File.AppendAllText(script, "quit\n");
        var psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" \"" + script + "\"")
        {
            RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
            WorkingDirectory = root
        };
        psi.Environment["PLAYER_DATA"] = dataDir;
        using (Process p = Process.Start(psi))
        {
            var err = p.StandardError.ReadToEndAsync();
            var output = p.StandardOutput.ReadToEndAsync();
            if (!p.WaitForExit(300000)) p.Kill(true);
            return output.Result + err.Result;
        }
    }
}
