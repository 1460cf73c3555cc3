// Jobs J10c, J10d and J11 (lost): skills, auto fight and the lost battle, each played from the
// Player's start (login, level 普通1_1 of chapter 1 with 剑士) against the game server stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class BattleSkillJobTests
{
    const string Field = "/UIRoot/selectLevel/selectLevelScene/SelectLevel/Tournament/Field";
    const string Hero = "/UIRoot/SelectHero(Clone)";

    static readonly string[] ToBattle =
    {
        "click /UIRoot/mainline/mainlineScene/Menu/MainlineBtn", "wait 2",
        "click /UIRoot/selectLevel/selectLevelScene/SelectLevel/Tournament/Chapter/ChapterScroll/SelectChapGrid/1", "wait 1",
        "click " + Field + "/Fight", "wait 1", "click " + Hero + "/Unlocked/Grid/Row1/Grid/U0", "wait 1",
        "click " + Hero + "/FightBtn", "wait 8"
    };

    static string[] Play(string job, IEnumerable<string> commands)
    {
        List<string> all = new List<string>(JobHost.Login(job + Guid.NewGuid().ToString("N").Substring(0, 10)));
        all.AddRange(ToBattle);
        all.AddRange(commands);
        return JobHost.Play(JobHost.NewDataDir(), all.ToArray()).Split(new[] { "> show" }, StringSplitOptions.None).Skip(1).ToArray();
    }

    // J11: with no soldier deployed the enemy breaks the wall (a star lost), the fort's HP falls to
    // 基地血量百分比 (the warning pauses the battle, then goes), the fort falls: the lost panel; its OK
    // goes back to the chapter, 普通1_2 still locked.
    [Fact]
    public void LostBattleShowsTheLostPanel()
    {
        List<string> c = new List<string>();
        for (int i = 0; i < 12; i++)
            c.AddRange(new[] { "wait 5", "show" });
        c.AddRange(new[] { "click /battleScene/GameOverFail/OKBtn", "wait 10", "show" });
        string[] shows = Play("lose", c);
        Assert.Contains(shows, s => s.Contains("Label \"城墙被摧毁，失去一颗星\""));
        Assert.Contains(shows, s => s.Contains("WarningWnd(Clone)"));
        Assert.Contains("GameOverFail\n    Title \"失败\"", shows[11].Replace("\r", ""));
        Assert.DoesNotContain("WarningWnd", shows[11]);
        Assert.Matches("1_2\\s+Child\\s+FieldBtn <大圆灰>", shows[12]);
    }
}
