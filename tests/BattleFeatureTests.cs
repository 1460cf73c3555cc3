// The in-battle features on top of the normal battle (level 普通1_1 of chapter 1), played
// from the login through the level select and team select, against the game server stand-in.
using System;
using System.Collections.Generic;
using Xunit;

public class BattleFeatureTests
{
    const string Root = "/UIRoot/selectLevel/selectLevelScene/SelectLevel/Tournament/";

    // Login, the GM tools' "一键NB" (buys every TechnologyCfg tech), chapter 1, level 1_1, the
    // first hero, fight (with the "not enough heroes" prompt's OK, the GM gave more heroes), 10 s of battle.
    static List<string> IntoBattle(string user)
    {
        List<string> c = new List<string>(JobHost.LoginGuideOff(user)); // guide off; test mode and debug tool on
        c.AddRange(JobHost.CloseComic);
        c.AddRange(new[] { "gui GM #2", "wait 0.1", "gui 一键NB", "wait 0.1", "gui 确定", "wait 2" });
        c.AddRange(new[] { "click /UIRoot/mainline/mainlineScene/Menu/MainlineBtn", "wait 4",
                           "click " + Root + "Chapter/ChapterScroll/SelectChapGrid/1", "wait 3",
                           "click " + Root + "Field/Fight", "wait 3",
                           "click /UIRoot/SelectHero(Clone)/Unlocked/Grid/Row1/Grid/U0", "wait 1",
                           "click /UIRoot/SelectHero(Clone)/FightBtn", "wait 1", "click /UIRoot/ConfirmWnd(Clone)/WarnOK", "wait 8",
                           "click /battleScene/Talk(Clone)/Communication/Mask", "wait 2" }); // the level's start dialogue (DialogTriggerCfg)
        return c;
    }

    static string User(string job) { return job + Guid.NewGuid().ToString("N").Substring(0, 10); }

    static string LastShow(string screen) { return screen.Substring(screen.LastIndexOf("> show")); }

    // The fort's level comes from the star-shop tech (突破上限1 → level 4): a tap on the fort's title, once the
    // battle has run a while, shows its mana recovery rate, 6/s (2/s with no tech).
    [Fact]
    public void FortTechRaisesTheFortsManaRecovery()
    {
        List<string> c = IntoBattle(User("fort"));
        c.AddRange(new[] { "wait 12", "click /Fort(Clone)/Title", "wait 0.2", "show" });
        string screen = LastShow(JobHost.Play(JobHost.NewDataDir(), c.ToArray()));
        Assert.Contains("RecoverRate <>\n    Label \"6/s\"", screen.Replace("\r", ""));
    }
}
