// Jobs of the chapter and level select, the team select, the sweep and the test levels
// from the program's start: log in, open the select-level view from the main city's stage button, do the
// job, and check the screen the Player prints and the server stand-in's state.
using System;
using System.Linq;
using Xunit;

public class ChapterJobTests
{
    const string Root = "/UIRoot/selectLevel/selectLevelScene";
    const string Field = Root + "/SelectLevel/Tournament/Field";
    const string Hero = "/UIRoot/SelectHero(Clone)";

    /// <summary>Logs in, taps the main city's stage button, runs the commands; returns the screens printed, one per show.</summary>
    static string[] Play(string user, params string[] commands)
    {
        return PlayIn(JobHost.NewDataDir(), user, commands);
    }

    static string[] PlayIn(string dataDir, string user, params string[] commands)
    {
        string[] open = { "click /UIRoot/mainline/mainlineScene/Menu/MainlineBtn", "wait 2" };
        string output = JobHost.Play(dataDir, JobHost.LoginGuideOff(user).Concat(open).Concat(commands).ToArray());
        Assert.DoesNotContain("Exception", output);
        return output.Split("> show").Skip(1).ToArray();
    }

    // With chapter 1 cleared, 精英 shows the elite chapter (TournamentElite tables): 竞技精英1_1 open, 竞技精英1_2
    // locked; its fight button opens the team window at the elite level's stamina; 普通 brings the normal levels back.
    [Fact]
    public void EliteChapterAndBack()
    {
        string user = JobHost.Seed("chap", p => { p.FinishedLevels.Add("1"); p.FinishedLevels.Add("2"); });
        const string Elite = Root + "/SelectLevel/TournamentElite/Field";
        string[] screens = Play(user, "click " + Root + "/TournamentShiftBtn/EliteBtn", "wait 1",
            "click " + Root + "/SelectLevel/TournamentElite/Chapter/ChapterScroll/SelectChapGrid/1", "wait 1", "show",
            "click " + Elite + "/Fight", "wait 1", "show", "click " + Hero + "/ReturnBtn", "wait 1",
            "click " + Root + "/TournamentShiftBtn/NormalBtn", "wait 1", "show");
        Assert.Contains("ChapterName \"精英海选\"", screens[0]);
        Assert.Matches("1_1\\s+Child\\s+FieldBtn <地下城大圆亮>\\s+FieldDesc \"精英海选赛\"", screens[0]);
        Assert.Matches("1_2\\s+Child\\s+FieldBtn <地下城大圆灰>\\s+FieldDesc \"精英64强赛\"", screens[0]);
        Assert.Contains("EnemyName \"精英对手甲\"", screens[0]);
        Assert.Matches("FightBtn <fight>\\s+Label \"开战\"\\s+Magic \"12\"", screens[1]);   // 竞技精英1_1's stamina
        Assert.DoesNotContain("TournamentElite", screens[2]);
        Assert.Contains("ChapterName \"32强\"", screens[2]);      // the normal levels of the current chapter, 2
    }

    // The city's 精英 button opens the older chapter map (ChapterCfg: 旧图1-1 open, 旧图1-2 locked, 旧图1-3 the 困难
    // level) with the anti chapters (AntiChapterCfg), handed the finished levels: with both chapters won (普通1_1 with
    // three stars) each shows its own 2 levels, 1 cleared and 2 open, the rest locked (a tap on 普通1_3 threw);
    // 普通1_2's button opens the level's window and 确定 the team window. With one chapter reached the next arrow hides
    // (a tap threw past the built chapters); the map-type switch shows the hard level only, then all levels again.
    [Fact]
    public void AntiChapterOfTheOlderMap()
    {
        string user = JobHost.Seed("chap", p => { p.FinishedLevels.AddRange(new[] { "1", "2", "3", "4" }); p.LevelStars["1"] = 3; });
        const string Map = Root + "/NormalLevelWnd";
        string output = JobHost.Play(JobHost.NewDataDir(), JobHost.LoginGuideOff(user).Concat(new[] {
            "click /UIRoot/mainline/mainlineScene/Menu/EliteMapBtn", "wait 2", "click " + Root + "/Page/NextChap", "wait 1",
            "click " + Map + "/MapTypeBtn", "wait 1", "show", "click " + Map + "/MapTypeBtn", "wait 1",
            "click " + Map + "/AntiChapGrid/Chapter1/L3/Me", "click " + Map + "/AntiChapGrid/Chapter2/L3/Me", "wait 1",
            "click " + Map + "/AntiChapGrid/Chapter1/L2/Me", "wait 1", "show", "click " + Root + "/LevelDesc/OKBtn", "wait 1", "show" }).ToArray());
        Assert.DoesNotContain("Exception", output);
        string[] screens = output.Split("> show").Skip(1).ToArray();
        Assert.Matches("NormalChapGrid\\s+Chapter1\\s+旧图1-3 <diffLevelBtn>\\s+Lock <lock>\\s+AntiChapGrid", screens[0]);
        Assert.Matches("旧图1-1 <levelBtn>\\s+Label \"旧图1-1\"\\s+UnLock <unlock>", screens[1]);
        Assert.Matches("旧图1-2 <levelBtn>\\s+Lock <lock>\\s+旧图1-3 <diffLevelBtn>", screens[1]);
        Assert.Matches("Page\\s+ExitBtn", screens[1]);
        Assert.Matches("L1\\s+Me <主线me>\\s+Stars\\s+Star <star>\\s+Star <star>\\s+Star <star>\\s+L2\\s+Me <主线me>\\s+ClickTip", screens[1]);
        Assert.Matches("L3\\s+Me <主线me_un>", screens[1]);
        Assert.Matches("Chapter2\\s+L1\\s+Me <主线me>\\s+Stars\\s+L2\\s+Me <主线me>\\s+ClickTip\\(Clone\\) <clickTip>\\s+Stars\\s+L3\\s+Me <主线me_un>", screens[1]);
        Assert.Matches("LevelDesc\\s+Money \"100\"\\s+Exp \"20\"", screens[1]);     // 普通1_2's exp
        Assert.Contains("SelectHero(Clone)", screens[2]);
    }

    // 普通1_1 won with three stars and 解锁扫荡 owned: the fight button sweeps; the sweep panel shows the
    // level's money, exp and drops (a tap on a drop's icon shows its tips on the press, removes them on the release),
    // its 再扫一次 sweeps again (paid twice), 确定 closes it.
    [Fact]
    public void SweepAThreeStarLevelTwice()
    {
        string user = JobHost.Seed("chap", p => { p.FinishedLevels.Add("1"); p.LevelStars["1"] = 3; p.OwnedTech["0_3"] = "解锁扫荡"; });
        int gold = JobHost.State(user).Gold;
        string[] screens = Play(user, "click " + Root + "/SelectLevel/Tournament/Chapter/ChapterScroll/SelectChapGrid/1", "wait 1",
            "click " + Field + "/FieldsScrollView/LevelGrid/1_1/Child/FieldBtn", "wait 1", "click " + Field + "/Fight", "wait 2",
            "click " + Root + "/SelectLevel/SweepPanel(Clone)/Items/AwardItem(Clone)/Item/Icon/CommonBaseItem(Clone)/Icon", "show",
            "click " + Root + "/SelectLevel/SweepPanel(Clone)/ContinueBtn", "wait 2", "show",
            "click " + Root + "/SelectLevel/SweepPanel(Clone)/OKBtn", "wait 1", "show");
        Assert.Matches("SweepPanel\\(Clone\\)\\s+Background <black>\\s+LevelName \"海选赛\"", screens[0]);
        Assert.Matches("AwardToken\\(Clone\\) <金币>\\s+Count \"100\"", screens[0]);
        Assert.Matches("Name \"剑士灵魂石\"\\s+Num \"2\"", screens[0]);     // FbItemAwardCfg's sure drop
        Assert.Matches("ItemTips\\(Clone\\)\\s+Name \"剑士灵魂石\"\\s+Desc \"剑士升星所需的灵魂石\"", screens[0]);   // shown until the frame's end
        Assert.DoesNotContain("ItemTips", screens[1]);
        Assert.Matches("AwardToken\\(Clone\\) <EXP>\\s+Count \"20\"", screens[1]);
        Assert.DoesNotContain("SweepPanel", screens[2]);
        Assert.Equal(gold + 200, JobHost.State(user).Gold);
    }

    // In the team window 剑士 goes to the first hero slot and 弓箭手, after 伙伴, to the first buddy slot:
    // two heroes of the race 人族 show its bond (RaceYokePropertyCfg); the fight button takes both to the
    // level, the buddy saved as 上阵伙伴.
    [Fact]
    public void TeamWithABuddy()
    {
        string user = JobHost.Seed("chap", p => p.Heroes.Add(new GameServer.Hero { Name = "弓箭手" }));
        string dataDir = JobHost.NewDataDir();
        string[] screens = PlayIn(dataDir, user, "click " + Root + "/SelectLevel/Tournament/Chapter/ChapterScroll/SelectChapGrid/1", "wait 1",
            "click " + Field + "/Fight", "wait 1", "click " + Hero + "/Unlocked/Grid/Row1/Grid/U0", "wait 1",
            "click " + Hero + "/BuddyBtn", "wait 1", "click " + Hero + "/Unlocked/Grid/Row1/Grid/U1", "wait 1", "click " + Hero + "/DetailBtn", "wait 1", "show",
            "click /UIRoot/ShowYokeWnd(Clone)", "click " + Hero + "/FightBtn", "wait 8", "show");
        Assert.Matches("Title \"激活人族羁绊\"\\s+Des \"攻击\\+10%\\s+生命\\+10%", screens[0]);
        Assert.Matches("Buddy\\s+Grid\\s+\\S+ <弓箭手_选兵>", screens[0]);
        Assert.Matches("HeroDetailWnd\\s+CloseBtn <back>[\\s\\S]*?ColorIcon <弓箭手_选兵>[\\s\\S]*?Name \"弓箭手\"", screens[0]);   // DetailBtn: the hero chosen last
        Assert.Contains("battleScene", screens[1]);
        string save = System.IO.File.ReadAllText(System.IO.Directory.GetFiles(dataDir, "ClientData_*.xml").Single());
        Assert.Matches("<上阵伙伴>\\s+<sDataType [^>]*>\\s+<sMsg sMsg=\"弓箭手\"", save);
    }

    // The select view's 测试 opens the test levels; 测试关卡 and 确定 lead to the team window and the test
    // battle; its camp switch sends the next soldier to the enemy's side (the enemy's population counts it).
    [Fact]
    public void TestBattleWithTheCampSwitch()
    {
        string user = JobHost.Seed("chap", p => { });
        string[] screens = Play(user, "click " + Root + "/TestBtn", "wait 1", "click " + Root + "/TestWnd/TestBtn", "wait 1",
            "click " + Root + "/LevelDesc/OKBtn", "wait 1", "click " + Hero + "/Unlocked/Grid/Row1/Grid/U0", "wait 1",
            "click " + Hero + "/FightBtn", "wait 8", "click /battleScene/Down/PlayerArms/ChangeIsplayer", "wait 1",
            "click /battleScene/Down/PlayerArms/A0/Self", "wait 3", "show", "click /battleScene/ResetGameBtn", "wait 12", "show");
        Assert.Contains("Label \"敌方阵营\"", screens[0]);
        Assert.Matches("Population\\s+Player \"0/\\d+\"\\s+Enemy \"1/\\d+\"", screens[0]);
        Assert.Matches("Population\\s+Player \"0/\\d+\"\\s+Enemy \"0/\\d+\"", screens[1]);   // the retry (SCR_ResetGameBtn) restarts the field
    }
}
