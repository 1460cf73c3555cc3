// Test helper for the jobs: runs the Player (the game's start) in a child process with a script of Player
// commands, against the game server stand-in serving in this test process on 127.0.0.1:61000, the port that
// Resources/etc/GacServerList names. A child process a run, because the game keeps static state.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

public static class JobHost
{
    static readonly object s_lock = new object();
    static bool s_serving;

    public static void StartServer()
    {
        lock (s_lock)
        {
            if (s_serving) return;
            s_serving = true;
            System.Net.Sockets.TcpListener listener;
            try { listener = GameServer.Program.Start(61000, null); }
            catch (System.Net.Sockets.SocketException) { return; } // one is serving already (./start.sh): use it
            new Thread(() => GameServer.Program.Serve(listener)) { IsBackground = true }.Start();
        }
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

    /// <summary>Runs the Player with these commands (then quit) in dataDir; returns all it printed.</summary>
    public static string Play(string dataDir, params string[] commands)
    {
        StartServer();
        string script = Path.Combine(dataDir, "script.txt");
        File.WriteAllLines(script, commands);
        File.AppendAllText(script, "quit\n");
        var psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" \"" + script + "\"")
        {
            RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
            WorkingDirectory = UnityEngine.Application.RootPath
        };
        psi.Environment["PLAYER_DATA"] = dataDir;
        using (Process p = Process.Start(psi))
        {
            var err = p.StandardError.ReadToEndAsync();
            string output = p.StandardOutput.ReadToEnd();
            if (!p.WaitForExit(300000)) p.Kill();
            return output + err.Result;
        }
    }
}
