// The debug and test tools of a test client (etc/GacConfig TestClient true), run from the program's start (the
// Player in a child process) on the login screen and in a battle, as a tester reaches them: holding a key for more
// than 4 s turns test mode on (SCR_GMTools), which shows the draggable "GM" button (SCR_DebugToolButton); pressing
// it opens the tools' IMGUI buttons.
using System;
using System.Collections.Generic;
using Xunit;

public class ToolsJobTests
{
    /// <summary>Boot, hold a key for 4.5 s (one `key` a frame), then the given commands.</summary>
    static string PlayAfterHold(params string[] commands)
    {
        List<string> all = new List<string> { "wait 2", "show" };
        all.AddRange(JobHost.HoldKey());
        all.Add("wait 0.1");
        all.AddRange(commands);
        return JobHost.Play(JobHost.NewDataDir(), all.ToArray());
    }

    static string LastShow(string screen) { return screen.Substring(screen.LastIndexOf("> show")); }

    // SCR_DebugToolButton: hidden until test mode; its "GM" button opens the debug tools (memory, texture buttons).
    [Fact]
    public void LongKeyHoldShowsDebugButtonThatOpensTheTools()
    {
        string screen = PlayAfterHold("show", "gui GM", "wait 0.1", "show");
        string before = screen.Substring(0, screen.IndexOf("> key"));
        string held = screen.Substring(screen.IndexOf("> show", screen.IndexOf("> key")), screen.LastIndexOf("> show") - screen.IndexOf("> show", screen.IndexOf("> key")));
        Assert.DoesNotContain("gui [Button] GM", before);
        Assert.Contains("gui [Button] GM", held);
        Assert.DoesNotContain("显示内存信息", held);
        Assert.Contains("gui [Button] 显示内存信息", LastShow(screen));
        Assert.Contains("gui [Button] 显示贴图内存", LastShow(screen));
    }

    // SCR_AddDebugScript: the tools camera hides itself at start and comes back with test mode; with it, a battle
    // shows the enemy's mana and the population count (a new player's first level, 1_1, with the starting hero).
    [Fact]
    public void TestModeShowsEnemyManaAndPopulationCountInBattle()
    {
        const string Level = "/UIRoot/selectLevel/selectLevelScene/SelectLevel/Tournament/";
        List<string> all = new List<string>(JobHost.LoginGuideOff("tls" + Guid.NewGuid().ToString("N").Substring(0, 10)));
        all.AddRange(JobHost.HoldKey()); // test mode, which LoginGuideOff turned on, off again
        all.AddRange(JobHost.CloseComic);
        all.AddRange(new[] { "click /UIRoot/mainline/mainlineScene/Menu/MainlineBtn", "wait 6",
            "click " + Level + "Chapter/ChapterScroll/SelectChapGrid/1", "wait 2", "click " + Level + "Field/Fight", "wait 3",
            "click /UIRoot/SelectHero(Clone)/Unlocked/Grid/Row1/Grid/U0", "wait 1", "click /UIRoot/SelectHero(Clone)/FightBtn", "wait 12", "show" });
        all.AddRange(JobHost.HoldKey());
        all.AddRange(new[] { "wait 0.1", "show" });
        string screen = JobHost.Play(JobHost.NewDataDir(), all.ToArray());
        int shown = screen.IndexOf("> show");
        string battle = screen.Substring(shown, screen.IndexOf("> key", shown) - shown);
        Assert.Contains("\nbattleScene\n", battle);
        Assert.DoesNotContain("ToolsCamera", battle);
        Assert.DoesNotContain("EnemyMagic", battle);
        Assert.DoesNotContain("    Count", battle);
        string held = LastShow(screen);
        Assert.Contains("\n  TestTools\n    ToolsCamera\n", held);
        Assert.Contains("\n  EnemyMagic ", held);
        Assert.Contains("\n    Count ", held);
    }

    // SCR_ShowMemMsg: the memory list of the loaded textures, meshes, materials, clips and sounds, and their total.
    [Fact]
    public void MemoryListShowsEachKindAndTotal()
    {
        string screen = LastShow(PlayAfterHold("gui GM", "wait 0.1", "gui 显示内存信息", "wait 0.1", "show"));
        Assert.Contains("gui [Window] 显示内存信息", screen);
        Assert.Contains("MEM (Texture): ", screen);
        Assert.Contains("MEM (AudioClip): ", screen);
        Assert.Contains("MEM (All): ", screen);
    }

    // SCR_ShowTexMEM: the loaded textures by size, numbered (the login scene's light map at least).
    [Fact]
    public void TextureListNumbersTheLoadedTextures()
    {
        string screen = LastShow(PlayAfterHold("gui GM", "wait 0.1", "gui 显示贴图内存", "wait 0.1", "show"));
        Assert.Contains("gui [Window] 显示贴图内存", screen);
        Assert.Contains("gui [Label] 1: MEM : ", screen);
    }

    // SCR_GasErrorMsg: its "Gas" button (test mode) opens the server error list, empty while no request failed;
    // "关闭" closes it and brings the button back.
    [Fact]
    public void ServerErrorListOpensAndCloses()
    {
        string screen = PlayAfterHold("gui GM", "wait 0.1", "gui Gas", "wait 0.1", "show", "gui 关\\n闭", "wait 0.1", "show");
        int last = screen.LastIndexOf("> show");
        string open = screen.Substring(0, last);
        Assert.Contains("gui [Window] 服务端报错", open.Substring(open.LastIndexOf("> show")));
        Assert.DoesNotContain("服务端报错", screen.Substring(last));
        Assert.Contains("gui [Button] Gas", screen.Substring(last));
        Assert.DoesNotContain("[Exception]", screen);
    }
}
