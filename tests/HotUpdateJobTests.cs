// The start with a hot update (etc/VersionsType not "Develop") and the error-log capture and upload, from the
// Player's start against the web host stand-in (stubs/WebHost) serving in this test process on 127.0.0.1:61001,
// the port that etc/AssetBundleURL and etc/UploadLogHost name.
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class HotUpdateJobTests
{
    static readonly StringWriter s_webText = new StringWriter();
    static readonly TextWriter s_webLog = TextWriter.Synchronized(s_webText);
    static string s_webFolder;

    static void StartWebHost()
    {
        lock (s_webLog)
        {
            if (s_webFolder != null) return;
            s_webFolder = JobHost.NewDataDir();
            System.Net.HttpListener listener = WebHost.Program.Start(61001, s_webFolder, false, s_webLog);
            new System.Threading.Thread(() => WebHost.Program.Serve(listener)) { IsBackground = true }.Start();
        }
    }

    static string WebLog() { lock (s_webLog) return s_webText.ToString(); }

    // Release: the update screen shows the progress while UpZipName.txt and the archive it names download; the
    // native 7z stand-in unpacks the bundles and the login screen lists the server of the update's GacServerList
    // bundle, not the one of the game's own Resources; the login click plays the 登录确认 clip of the update's
    // AudioCfg (the game's own Resources here name another).
    [Fact]
    public void ReleaseStartUpdatesThenShowsTheServerListOfTheUpdate()
    {
        StartWebHost();
        string audio = JobHost.Resource("Cfg/Tgt/Audio/AudioCfg");
        string root = JobHost.RootWith(new Dictionary<string, string> { { "etc/VersionsType", "Release" }, { "etc/GacServerList", "local,127.0.0.1,61000,NotTheUpdate\r\n" },
            { "Cfg/Tgt/Audio/AudioCfg", audio.Replace("UI/LoginOk", "UI/ClickWrong") } });
        string data = JobHost.NewDataDir();
        string screen = JobHost.PlayIn(root, data, "wait 0.1", "show", "wait 8", "show", "click /LoginUIRoot/ColiderBg/LoginBtn", "wait 0.1", "show");
        int last = screen.LastIndexOf("> show");
        Assert.Contains("UpDateLoading(Clone)\n  Msg \"", screen.Substring(0, last));
        Assert.Contains("%\"", screen.Substring(0, last));
        Assert.Contains("CurrentServer \"当前服：LocalServer\"", screen.Substring(last));
        Assert.DoesNotContain("UpDateLoading", screen.Substring(last));
        Assert.Contains("\nsound InitGame LoginOk\n", screen.Substring(last));
        Assert.True(File.Exists(Path.Combine(data, "AssetBundle", "Cfg.unity3d")));
        Assert.False(File.Exists(Path.Combine(data, "AssetBundle", File.ReadAllText(Path.Combine(data, "AssetBundle", "UpZipName.txt")).Trim())));
        Assert.DoesNotContain("[Exception]", screen);
        Assert.Contains("GET /Android/update_", WebLog());
    }

    // Release, with no web host where etc/AssetBundleURL points: the update list fails to download and the start
    // goes on to the login screen with the game's own tables.
    [Fact]
    public void ReleaseStartWithoutUpdateHostGoesOnToLogin()
    {
        string root = JobHost.RootWith(new Dictionary<string, string> { { "etc/VersionsType", "Release" }, { "etc/AssetBundleURL", "http://127.0.0.1:61002/" } });
        string screen = JobHost.PlayIn(root, JobHost.NewDataDir(), "wait 8", "show");
        Assert.Contains("CurrentServer \"当前服：", screen);
        Assert.DoesNotContain("UpDateLoading", screen.Substring(screen.LastIndexOf("> show")));
    }

    // A GM command without its argument throws; the capture lists it in the client log list (客户端报错) and
    // writes gac_err_*.info/.comm, which the next start posts to the web host stand-in.
    [Fact]
    public void ExceptionIsListedAndUploadedAtTheNextStart()
    {
        StartWebHost();
        string data = JobHost.NewDataDir();
        List<string> commands = JobHost.OpenGMWindow();
        commands.AddRange(new[] { "gui 策划加兵", "wait 0.1", "gui 确定", "wait 0.1",
                                  "gui Gac", "wait 0.1", "show" });
        string screen = JobHost.Play(data, commands.ToArray());
        string list = screen.Substring(screen.IndexOf("gui [Window] 客户端报错"));
        Assert.Contains(". ", list);
        Assert.Contains("IndexOutOfRangeException", list);
        string[] info = Directory.GetFiles(data, "gac_err_*.info");
        Assert.Single(info);
        string guid = Path.GetFileNameWithoutExtension(info[0]);

        // The upload's completion callback deletes the files; on a busy machine a run may end before it: start again.
        for (int run = 0; run < 10 && Directory.GetFiles(data, "gac_err_*").Length > 0; run++)
            JobHost.Play(data, "wait 3");
        Assert.Contains("stored uploads/" + guid + ".info", WebLog());
        Assert.Contains("stored uploads/" + guid + ".comm", WebLog());
        Assert.Contains("IndexOutOfRangeException", File.ReadAllText(Path.Combine(s_webFolder, "uploads", guid + ".info")));
        Assert.Empty(Directory.GetFiles(data, "gac_err_*"));
    }
}
