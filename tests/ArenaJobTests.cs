// Jobs of the counsellor view, the PVP ladder, the activities, the ball game, the test levels and the GM
// tools: each run from the program's start (the Player in a child process) against the server stand-in,
// from the main city, as a user would.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Xunit;

public class ArenaJobTests
{
    const string City = "/UIRoot/mainline/mainlineScene";

    static string Play(string job, params string[] commands)
    {
        return PlayAs(job + Guid.NewGuid().ToString("N").Substring(0, 10), commands);
    }

    static string PlayAs(string user, params string[] commands)
    {
        List<string> all = new List<string>(JobHost.LoginGuideOff(user));
        all.AddRange(commands);
        return JobHost.Play(JobHost.NewDataDir(), all.ToArray());
    }

    // A new player owns 墨言 (friendliness 3 of 10) of the two CounsellorCfg counsellors; the view shows its card,
    // its bonuses and the owned count; closing it brings the main city back. Opened again (the day's sparring count
    // known: the last day's spars were used up, the new day gave them back), its 切磋 opens the team select for the
    // field pvc, whose return button closes it and shows the city again; again, the fight (won by the GM tools' KO)
    // ends in the win panel with the server's award (UserLevelExpCfg level 1: 100 gold) and uses one of the day's spars.
    [Fact]
    public void CounsellorViewShowsOwnedCounsellorClosesAndSpars()
    {
        string user = JobHost.Seed("cns", p => p.CounsellorFightTimes = 0), hero = "/UIRoot/SelectHero(Clone)";
        string output = PlayAs(user,
            "click " + City + "/Menu/CounsellerBtn", "wait 1", "show", "click /ShowCounsellor(Clone)/CloseBtn", "wait 0.5", "show",
            "click " + City + "/Menu/CounsellerBtn", "wait 1", "click /ShowCounsellor(Clone)/FightBtn", "wait 1", "click " + hero + "/ReturnBtn", "wait 1", "show",
            "click " + City + "/Menu/CounsellerBtn", "wait 1", "show", "click /ShowCounsellor(Clone)/FightBtn", "wait 1",
            "click " + hero + "/Unlocked/Grid/Row1/Grid/U0", "wait 1", "click " + hero + "/FightBtn", "wait 8",
            "gui GM #2", "wait 0.1", "gui KO", "wait 0.1", "gui 确定", "wait 8", "show");
        string[] shows = output.Split("> show").Select(s => s.Split("\n> ")[0]).ToArray();
        Assert.Contains("CounsellorCard(Clone) <墨言_选中>", shows[1]);
        Assert.Contains("Friendly \"3/10\"", shows[1]);
        Assert.Contains("UnlockNum \"3/3\"", shows[1]);
        Assert.Contains("Add1 \"英雄攻击+10%\"", shows[1]);
        Assert.Contains("Add2 \"人类生命+20%\"", shows[1]);
        Assert.Contains("FightBtn <通用按钮01_正常>\n    Label \"切磋\"", shows[1]);   // the day's spars known at the first opening
        Assert.DoesNotContain("ShowCounsellor", shows[2]);
        Assert.Contains("mainCity(Clone)", shows[2]);
        Assert.DoesNotContain("Exception", output);
        Assert.DoesNotContain("SelectHero", shows[3]);   // 切磋's team select: its return button closes it
        Assert.Contains("CounsellerBtn", shows[3]);
        Assert.Contains("mainCity(Clone)", shows[3]);       // the city the counsellor view hid comes back
        Assert.Contains("FightBtn <通用按钮01_正常>\n    Label \"切磋\"", shows[4]);
        Assert.Matches("AccountWnd(.|\n)*AwardToken\\(Clone\\) <金币>\\s+Count \"100\"", shows[5]);
        Assert.Equal(Store.Template.Gold + 100, JobHost.State(user).Gold);
        Assert.Equal(Store.Template.CounsellorFightTimes - 1, JobHost.State(user).CounsellorFightTimes);
    }

    // A new player has played none of the 3 placement matches (PVPValue 定级赛场数): the server stand-in's
    // EnterPVP reply opens the ladder in its placement form, naming the first award (PVPAwardCfg 青铜 200). With one
    // counsellor (fewer than the counsellor pick's three) 开始匹配 opens the team select at once.
    [Fact]
    public void PVPLadderOpensInPlacementFormAndMatchesWithOneCounsellor()
    {
        string user = JobHost.Seed("pvp", p => { p.Counsellors.Remove("青岚"); p.Counsellors.Remove("玄机"); });
        string output = PlayAs(user,
            "click " + City + "/Menu/PVPBtn", "wait 1.5", "show", "click /PVP3DUI(Clone)/PVPPanel/FightBtn", "wait 1.5", "show");
        string[] shows = output.Split("> show").Select(s => s.Split("\n> ")[0]).ToArray();
        string panel = shows[1].Substring(shows[1].LastIndexOf("PVP3DUI(Clone)"));
        Assert.Contains("Guide \"完成定级赛后进入天梯\"", panel);
        Assert.Contains("NextAward \"青铜组200名\"", panel);
        Assert.Contains("FightBtn <开始匹配>", panel);
        Assert.Contains("PVPPanelBg <pvpBg>", shows[1]);
        Assert.Contains("SelectHero(Clone)", shows[2]);
        Assert.DoesNotContain("SelectCounsellor", shows[2]);
    }

    // The timed-kill activity opens its panel with the ActivitiesInfoPanel text; at level 1 only its first
    // level (threeMinutes1, BattlefieldSceneCfg 开启等级限制 0) is open; that level has plays left today, so
    // picking it leaves the main city menu for the activity's team select.
    [Fact]
    public void ActivityPanelOpensLevelsByPlayerLevel()
    {
        string panel = City + "/ActiviesPanel(Clone)";
        string screen = Play("act", "click " + City + "/Activities/threeMinutes", "wait 1", "show",
            "click " + panel + "/Levels/Level1", "wait 1", "show");
        int pick = screen.LastIndexOf("> show");
        string open = screen.Substring(0, pick);
        Assert.Contains("Info \"在限定时间内击杀尽可能多的敌人\\n杀敌越多奖励越多\"", open);
        Assert.Contains("Level1 <难度按钮>", open);
        Assert.Contains("Level2 <难度按钮_灰>", open);
        Assert.DoesNotContain("ActiviesPanel", screen.Substring(pick));
        Assert.DoesNotContain("MainlineBtn", screen.Substring(pick));
    }

    // The GM tools (test client, GacConfig TestClient): a key held over 4 s shows the debug button; its "GM" opens the
    // debug tool, whose "GM" opens the "GM 工具" window. 增加积分 with the typed "1,500@3,5" (gold, 500; stamina, 5) adds
    // 500 gold and 5 stamina; "一键NB" asks the server stand-in for all heroes, items, techs and 999999 player exp: the
    // city shows the level it reaches.
    [Fact]
    public void GMToolsTypedCommandAddsGoldAndOneKeyRaisesThePlayerLevel()
    {
        List<string> commands = new List<string> { "gui GM #2", "wait 0.1" }; // test mode and the debug tool are on since the login (LoginGuideOff)
        commands.AddRange(new[] { "gui 增加积分", "wait 0.1", "guitype 1,500@3,5", "gui 确定", "wait 2", "show",
            "gui 一键NB", "wait 0.1", "gui 确定", "wait 2", "show" });
        string screen = Play("gm", commands.ToArray());
        int last = screen.LastIndexOf("> show");
        string gold = screen.Substring(0, last);
        Assert.Contains("gui [Window] GM 工具", gold);
        Assert.Contains("gui [TextField] 1,500@3,5", gold);
        Assert.Contains("Value \"1,500\"", gold.Substring(gold.LastIndexOf("> show")));
        Assert.Contains("Value \"65/62\"", gold.Substring(gold.LastIndexOf("> show")));
        Assert.Contains("Level \"30\"", screen.Substring(last));   // the last row of UserLevelExpCfg
    }

    // In a test client (GacConfig TestClient) the level select shows the test button; its window's "test" level
    // fills the level description (money of UserLevelExpCfg level 1, the field's exp), whose OK opens the team select.
    [Fact]
    public void TestLevelOpensItsDescriptionAndTeamSelect()
    {
        string sel = "/UIRoot/selectLevel/selectLevelScene";
        string screen = Play("tst", "click " + City + "/Menu/MainlineBtn", "wait 3", "click " + sel + "/TestBtn", "wait 0.5",
            "click " + sel + "/TestWnd/TestBtn", "wait 1", "show", "click " + sel + "/LevelDesc/OKBtn", "wait 1.5", "show");
        int ok = screen.LastIndexOf("> show");
        string desc = screen.Substring(0, ok);
        Assert.Contains("Exp \"20\"", desc);
        Assert.Contains("OKBtn <ok>", desc);
        Assert.Contains("SelectHero(Clone)", screen.Substring(ok));
        Assert.DoesNotContain("LevelDesc", screen.Substring(ok));
    }

    // A placed player (青铜, 120 points) behind a better one is 2nd of the tier; the ladder shows score, challenges
    // and position, pays the tier awards passed since position 201 (PVPAwardCfg 青铜 200/100/10: 1500 gold, 70
    // diamonds) in their award windows, and the member list names both players.
    [Fact]
    public void PVPLadderRanksPaysAwardsAndListsTheTier()
    {
        Action<Player> placed = p => { p.PVPGuideNum = 3; p.PVPLevel = 1; p.PVPAwardLevel = 1; p.PVPAwardPos = 201; };
        string best = JobHost.Seed("pvpb", p => { placed(p); p.PVPScore = 300; });
        string user = JobHost.Seed("pvpa", p => { placed(p); p.PVPScore = 120; });
        string panel = "/PVP3DUI(Clone)/PVPPanel";
        string screen = PlayAs(user, "click " + City + "/Menu/PVPBtn", "wait 2.5", "show", "click " + panel + "/MemberBtn", "wait 0.5", "show");
        int members = screen.LastIndexOf("> show");
        string ladder = screen.Substring(0, members);
        Assert.Contains("Score \"120\"", ladder);
        Assert.Contains("Num \"5/5\"", ladder);
        Assert.Contains("Pos \"002\"", ladder);
        Assert.Contains("PVPPosTip \"历史排名达到青铜组10名\"", ladder);
        Assert.Contains("Value \"2,500\"", ladder);
        Assert.Contains("Value \"170\"", ladder);
        Assert.Contains("Name \"" + best + "\"", screen.Substring(members));
        Assert.Contains("Name \"" + user + "\"", screen.Substring(members));
    }
}
