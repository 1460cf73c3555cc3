// The battles and drops of the PVP ladder, the activities and the ball game: each run from the
// program's start (the Player in a child process) against the server stand-in, from the main city, as a user would.
using System;
using System.Collections.Generic;
using GameServer;
using Xunit;

public class ArenaActivityJobTests
{
    const string City = "/UIRoot/mainline/mainlineScene";

    static string Play(string user, params string[] commands)
    {
        List<string> all = new List<string>(JobHost.LoginGuideOff(user));
        all.AddRange(commands);
        return JobHost.Play(JobHost.NewDataDir(), all.ToArray());
    }

    static string NewUser(string job)
    {
        return job + Guid.NewGuid().ToString("N").Substring(0, 10);
    }

    // A player's last placement match (pvp1, 3 of PVPValue 定级赛场数) is fought out by both sides' soldier trees; the
    // result window shows the score won (PVPValue 胜利积分 20) and the server counts the match and the score. Back on the
    // ladder, the group notice (PVPValue 1FormerGroup, 1NextGroup, 1NextGroupIcon) tells of the tier given; closing it
    // asks for the PVP award.
    [Fact]
    public void PlacementFightEndsWithItsScore()
    {
        string user = JobHost.Seed("pvpf", p => p.PVPGuideNum = 2);
        string output = Play(user, "click " + City + "/Menu/PVPBtn", "wait 2", "click /PVP3DUI(Clone)/PVPPanel/FightBtn", "wait 1.5",
            "click " + City + "/SelectCounsellor(Clone)/Bg/Counsellor(Clone)/Photo", "wait 0.2", "click " + City + "/SelectCounsellor(Clone)/OKBtn", "wait 1",
            "click " + City + "/SelectHero(Clone)/Unlocked/Grid/Row1/Grid/U0", "wait 0.5", "click " + City + "/SelectHero(Clone)/FightBtn",
            "wait 45", "show", "click /battleScene/GameOverWin(Clone)/AccountWnd/OKBtn", "wait 8", "show",
            "click /PVP3DUI(Clone)/PVPStatePanel(Clone)/CloseBtn", "wait 1", "show");
        string[] shows = output.Split("> show");
        Assert.DoesNotContain("Exception", output);   // stderr, where exceptions go, comes last
        Assert.Contains("GameOverWin(Clone)", shows[1]);
        Assert.Contains("ScoreChangeValue \"+20\"", shows[1]);
        Assert.Equal(3, JobHost.State(user).PVPGuideNum);
        Assert.Equal(20, JobHost.State(user).PVPScore);
        Assert.Matches("PVPStatePanel\\(Clone\\)\\s+GroupIcon <青铜级>\\s+Desc \"你已成功通过定级赛,分配到青铜组。\"", shows[2]);
        Assert.DoesNotContain("RewardWnd", shows[2]);
        Assert.Contains("RewardWnd(Clone)", shows[3]);
    }

    // The timed-kill level (threeMinutes1, ActivitiesValueCfg 180 s) sends its enemies in MatchMpRefreshSoliderCfg's
    // waves of 剑士; the player's 剑士 kill them and the clock counts the kills. Ended by the GM tools' KO, the win panel
    // tallies each kill and the server, given the count, pays the level's money (UserLevelExpCfg level 1: 100) and an
    // equipment per 10 kills; the two OK taps show the award, then go back to the city.
    [Fact]
    public void TimedKillBattlePlaysToItsAward()
    {
        string user = NewUser("actk");
        List<string> c = new List<string> { "click " + City + "/Activities/threeMinutes", "wait 1", "click " + City + "/ActiviesPanel(Clone)/Levels/Level1",
            "wait 1", "click " + City + "/SelectHero(Clone)/Unlocked/Grid/Row1/Grid/U0", "wait 0.5", "click " + City + "/SelectHero(Clone)/FightBtn", "wait 8" };
        for (int i = 0; i < 40; i++)
            c.AddRange(new[] { "click /battleScene/Down/PlayerArms/A0/Self", "wait 1" });
        c.AddRange(new[] { "show", "gui GM #2", "wait 0.1", "gui KO", "wait 0.1", "gui 确定", "wait 0.1", "gui 关闭", "wait 8",
            "click /battleScene/GameOverWin/ClickBg", "wait 0.5", "show", "click /battleScene/GameOverWin/AccountWnd/OKBtn", "wait 2", "show",
            "click /battleScene/GameOverWin/AccountWnd/OKBtn", "wait 10", "show" });
        string output = Play(user, c.ToArray());
        string[] shows = output.Split("> show");
        Assert.DoesNotContain("Exception", output);   // stderr, where exceptions go, comes last
        Assert.Matches("Duration \"02:\\d\\d\"\\s+EnemyCount \"[1-9]", shows[1]);
        int kills = shows[2].Split("DeathEnemy(Clone)").Length - 1, equips = 0;
        JobHost.State(user).Bag.FindAll(b => b.Type == 2).ForEach(b => equips += b.Count);
        Assert.InRange(equips, 1, kills / 10);
        Assert.Matches("AwardToken\\(Clone\\) <金币>\\s+Count \"100\"", shows[3]);
        Assert.Contains("mainlineScene", shows[4]);
        Assert.Equal(Store.Template.Gold + 100, JobHost.State(user).Gold);
        Assert.Equal(1, JobHost.State(user).ActivityPlays["threeMinutes"]);
    }

    // The BOSS field (NewGamingType1, ActivitiesValueCfg 120 s, its base 岩浆三头蛇基地1 3000 HP) is won by a player
    // who keeps deploying 剑士, with no GM help; each fallen soldier leaves its cross (shizijia), from which an enemy 岩浆龙龟
    // rises 3 s later (its birth effect Hero32_birth). The win's OK goes back to the city.
    [Fact]
    public void BossFieldIsWonByDeploying()
    {
        List<string> c = new List<string> { "click " + City + "/Activities/NewGamingType", "wait 1", "click " + City + "/ActiviesPanel(Clone)/Levels/Level1",
            "wait 1", "click " + City + "/SelectHero(Clone)/Unlocked/Grid/Row1/Grid/U0", "wait 0.5", "click " + City + "/SelectHero(Clone)/FightBtn", "wait 8" };
        for (int i = 0; i < 50; i++)
            c.AddRange(new[] { "click /battleScene/Down/PlayerArms/A0/Self", "wait 1" });
        c.AddRange(new[] { "wait 10", "show", "click /battleScene/GameOverWin/AccountWnd/OKBtn", "wait 10", "show" });
        string output = Play(NewUser("boss"), c.ToArray());
        string[] shows = output.Split("> show");
        Assert.Contains("AniWin \"胜利\"", shows[1]);
        Assert.Contains("Hero32_birth(Clone)", shows[1]);
        Assert.Contains("NewGamingType <三头龙>", shows[2]);
        Assert.DoesNotContain("Exception", output);
    }

    // Each of the five coins is a drop that wins a prize; with none left the board shows the coin countdown and
    // a sixth drop waits for it (no ball, no prize).
    [Fact]
    public void BallDropsUntilTheCoinsRunOut()
    {
        string user = NewUser("ball");
        List<string> commands = new List<string> { "click " + City + "/Activities/BallGame", "wait 1" };
        for (int i = 0; i < 5; i++)
            commands.AddRange(new[] { "click " + City + "/BallGameBg(Clone)/StartBtn", "wait 5", "click /UIRoot/BallGameAward(Clone)/OkBtn", "wait 1" });
        commands.AddRange(new[] { "show", "click " + City + "/BallGameBg(Clone)/StartBtn", "wait 5", "show" });
        string output = Play(user, commands.ToArray());
        string[] shows = output.Split("> show");
        Assert.DoesNotContain("Exception", output);   // stderr, where exceptions go, comes last
        Assert.DoesNotContain("no active object", shows[0]);
        Assert.Contains("GoldTime \"金币", shows[1]);
        Assert.DoesNotContain("Gold0", shows[1]);
        Assert.Equal(3, shows[1].Split("HoleAward(Clone)").Length - 1);
        Assert.DoesNotContain("BallGameAward(Clone)", shows[2]);
        Assert.Equal(0, JobHost.State(user).BallGold);
    }
}
