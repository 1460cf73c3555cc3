// Job of the guide (J34): the first guide a new player meets. The guide is off unless something sets
// SCR_GuideMgr.m_bGuideState (SCR_GuideController in a view, or the GM tool's "关闭指引" toggle), so the other job
// tests that log in with new accounts never meet it.
using System;
using System.Collections.Generic;
using Xunit;

public class GuideJobTests
{
    // With the guide switched on (GM "关闭指引" + "确定" says "开启指引"), closing the intro comic loads the main city
    // (MainlineLoaded), whose "主界面" event starts guide 主线0: a wire frame with its mask around the mainline button
    // and the tip "进入主线".
    [Fact]
    public void ClosingTheIntroComicStartsTheFirstGuideStep()
    {
        List<string> commands = new List<string>(JobHost.Login("gd" + Guid.NewGuid().ToString("N").Substring(0, 10)));
        commands.AddRange(JobHost.OpenGMWindow());
        commands.AddRange(new[] { "gui 关闭指引", "wait 0.1", "gui 确定", "wait 0.5", "show",
            "click /UIRoot/Cartoon(Clone)/ContinueBtn", "wait 1", "show" });
        string screen = JobHost.Play(JobHost.NewDataDir(), commands.ToArray());
        int last = screen.LastIndexOf("> show");
        string before = screen.Substring(0, last);
        string after = screen.Substring(last);
        Assert.Contains("gui [Button] 开启指引", before);
        Assert.DoesNotContain("WireFrame(Clone)", before);
        Assert.DoesNotContain("Cartoon(Clone)", after);
        Assert.Contains("  WireFrame(Clone)\n    Wire <wireFrame>\n      TipBg <tipBubble>\n        Tip \"进入主线\"\n    WireFrameMask(Clone) <mask>", after);
    }
}
