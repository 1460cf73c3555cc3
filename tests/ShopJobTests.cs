// The star shop and the chapter completion award from the program's start: log in, open the
// select-level view from the main city, open the shop from its button, pick a tech, buy it with level stars; win
// a chapter's last level and take its award; check the screen the Player prints and the server stand-in's state.
using System;
using System.Linq;
using GameServer;
using Xunit;

public class ShopJobTests
{
    const string Root = "/UIRoot/selectLevel/selectLevelScene";
    const string Grid = Root + "/ShopWnd/ShopItemPanel/grid";

    /// <summary>A new account (password "secret") with these shop stars and techs; returns its user name.</summary>
    static string Seed(int stars, params string[] techs)
    {
        return Seed(p => p.Stars = stars, techs);
    }

    static string Seed(Action<Player> change, params string[] techs)
    {
        return JobHost.Seed("shop", p =>
        {
            change(p);
            foreach (string t in techs)
                p.OwnedTech[t] = Tables.Find("Tech/TechnologyCfg", "Index", t)["Type"];
        });
    }

    /// <summary>Logs in, opens the shop, runs the commands; returns the screens printed, one per show.</summary>
    static string[] Shop(string user, params string[] commands)
    {
        string[] open = { "click /UIRoot/mainline/mainlineScene/Menu/MainlineBtn", "wait 3", "click " + Root + "/ShopBtn", "wait 2" };
        string output = JobHost.Play(JobHost.NewDataDir(), JobHost.LoginGuideOff(user).Concat(open).Concat(commands).ToArray());
        return output.Split("> show").Skip(1).ToArray();
    }

    /// <summary>The lines the screen prints for one shop item (its line and its children's).</summary>
    static string Item(string screen, string name)
    {
        return System.Text.RegularExpressions.Regex.Match(screen, @"\n {12}" + name + @" <.*?(?=\n {0,12}\S)", System.Text.RegularExpressions.RegexOptions.Singleline).Value;
    }

    // Buying 1_2 costs its 3 stars, marks it bought and, by its OpenTerm [0_3,], opens 0_3 of another column.
    [Fact]
    public void BuyingATechSpendsStarsAndOpensItsFollower()
    {
        string user = Seed(5, "0_2");
        string[] screens = Shop(user, "show", "click " + Grid + "/1_2/Click", "wait 0.5", "click " + Root + "/ShopWnd/BuyBtn", "wait 2", "show");
        Assert.Contains("Lock <lock>", Item(screens[0], "0_3"));
        Assert.DoesNotContain("Lock <lock>", Item(screens[0], "1_2"));
        Assert.Contains("boughtSprite <bought>", Item(screens[1], "1_2"));
        Assert.DoesNotContain("Lock <lock>", Item(screens[1], "0_3"));
        Assert.Contains("Label \"围墙加固二\"", screens[1]);
        Assert.Contains("StarNum \"2\"", screens[1]);
        Assert.Equal(2, JobHost.State(user).Stars);
        Assert.Equal("围墙血量2", JobHost.State(user).OwnedTech["1_2"]);
    }

    // Too few stars: the client's own check shows the prompt (static text 10010) and nothing is bought.
    [Fact]
    public void TooFewStarsShowsThePromptAndBuysNothing()
    {
        string user = Seed(1);
        string[] screens = Shop(user, "click " + Grid + "/0_0/Click", "wait 0.5", "click " + Root + "/ShopWnd/BuyBtn", "wait 2", "show");
        Assert.Contains("content \"星星不足，无法购买该科技\"", screens[0]);
        Assert.DoesNotContain("boughtSprite", Item(screens[0], "0_0"));
        Assert.Empty(JobHost.State(user).OwnedTech);
    }

    // The star shop's reset button: the server clears the level stars and the chapter's star count shows 0 again.
    [Fact]
    public void ResetLevelButtonClearsTheLevelStars()
    {
        string user = Seed(p => { p.FinishedLevels.Add("1"); p.LevelStars["1"] = 3; });
        string[] screens = JobHost.Play(JobHost.NewDataDir(), JobHost.Login(user).Concat(new[] { "click /UIRoot/mainline/mainlineScene/Menu/MainlineBtn",
            "wait 3", "show", "click " + Root + "/ResetLevelBtn", "wait 2", "show" }).ToArray()).Split("> show").Skip(1).ToArray();
        Assert.Contains("StarCount \"3/6\"", screens[0]);
        Assert.Contains("StarCount \"0/6\"", screens[1]);
        Assert.Empty(JobHost.State(user).LevelStars);
    }

    // Winning 普通1_2, the last level of chapter 1 (won here by the GM tools' KO), brings back the chapter
    // award window with ChapterAwardCfg's items; the server gives them once; the window's button closes it.
    // The level's dialogues (DialogTriggerCfg): 1_2 holds the battle's start until tapped, 1_2e follows the award.
    [Fact]
    public void ChapterLastLevelWonShowsTheChapterAward()
    {
        string user = Seed(p => p.FinishedLevels.Add("1"));
        string field = Root + "/SelectLevel/Tournament/Field", hero = "/UIRoot/SelectHero(Clone)";
        var commands = new System.Collections.Generic.List<string> { "click /UIRoot/mainline/mainlineScene/Menu/MainlineBtn", "wait 2",
            "click " + Root + "/SelectLevel/Tournament/Chapter/ChapterScroll/SelectChapGrid/1", "wait 1", "click " + field + "/Fight", "wait 1",
            "click " + hero + "/Unlocked/Grid/Row1/Grid/U0", "wait 1", "click " + hero + "/FightBtn", "wait 8", "show",
            "click /battleScene/Talk(Clone)/Communication/Mask", "wait 1" };
        commands.AddRange(JobHost.OpenGMWindow());
        commands.AddRange(new[] { "gui KO", "wait 0.1", "gui 确定", "wait 8",
            "click /battleScene/GameOverWin/AccountWnd/OKBtn", "wait 12", "show",
            "click /UIRoot/ChapterAward(Clone)/ClickBg", "wait 0.5", "click /UIRoot/ChapterAward(Clone)/ExitBtn", "wait 3", "show",
            "click /UIRoot/Talk(Clone)/Communication/Mask", "wait 3", "show" });
        string[] screens = JobHost.Play(JobHost.NewDataDir(), JobHost.Login(user).Concat(commands).ToArray()).Split("> show").Skip(1).ToArray();
        Assert.Contains("Content \"64强赛开始了，打败对手就能晋级！\"", screens[0]);
        Assert.Contains("ChapterAward(Clone)", screens[1]);
        Assert.Contains("[fcfe5f]海选[-]", screens[1]);
        Assert.Matches("Name \"小体力药水\"\\s+Num \"2\"", screens[1]);
        Assert.Matches("Name \"铁矿石\"\\s+Num \"3\"", screens[1]);
        Assert.DoesNotContain("ChapterAward(Clone)", screens[2]);
        Assert.Contains("Content \"恭喜通过海选！下一章32强赛开启了。\"", screens[2]);
        Assert.DoesNotContain("Talk(Clone)", screens[3]);
        Assert.Equal(new[] { "普通1_2" }, JobHost.State(user).ChapterAwards);
    }
}
