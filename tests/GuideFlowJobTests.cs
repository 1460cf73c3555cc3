// Job of the guide: the guide is on for every account (SCR_GuideController in the boot scene), so a new player is led
// from the intro comic through the prologue battle 0_0 to the first normal level.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using Xunit;

public class GuideFlowJobTests
{
    const string Battle = "/battleScene";
    const string Talk = "/Talk(Clone)/Communication/Mask";

    // A new account: the intro comic's second page flies in its two bubbles (气泡1, 气泡2); closing the comic starts
    // 主线0 (wire frame on 关卡); 关卡 enters the prologue 0_0 without the server,
    // whose dialogue 0_0 frames the first soldier card; that card brings 0_0c (framing the fourth card, tapped
    // three times), then 0_0e; the battle is won, OK goes back to the city where 普通1_1 talks and frames 关卡; 关卡 opens
    // the chapters with 选择第一章's frame; chapter 1 brings 进入普通1_1, framing the fight button of the first level; the team
    // select shows the swordsman (普通1_1士兵展示), frames him, then the fight button; level 1_1 opens with its card framed.
    [Fact]
    public void NewPlayerGoesFromTheComicThroughThePrologueToTheFirstLevel()
    {
        List<string> c = new List<string>(JobHost.Login("gf" + Guid.NewGuid().ToString("N").Substring(0, 10)));
        c.AddRange(new[] { "click /UIRoot/Cartoon(Clone)/ContinueBtn", "wait 6", "show", "click /UIRoot/Cartoon(Clone)/ContinueBtn", "wait 1", "show",
            "click /UIRoot/mainline/mainlineScene/Menu/MainlineBtn", "wait 12", "show",
            "click " + Battle + Talk, "wait 0.5", "show",
            "click " + Battle + "/Down/PlayerArms/A0/Self", "wait 5", "show",
            "click " + Battle + Talk, "wait 0.5",
            "click " + Battle + "/Down/PlayerArms/A3/Self", "click " + Battle + "/Down/PlayerArms/A3/Self", "click " + Battle + "/Down/PlayerArms/A3/Self",
            "wait 3", "show", "click " + Battle + Talk, "wait 50", "show",
            "click " + Battle + "/GameOverWin/AccountWnd/OKBtn", "wait 10", "show",
            "click /UIRoot" + Talk, "wait 0.5", "show",
            "click /UIRoot/mainline/mainlineScene/Menu/MainlineBtn", "wait 6", "show",
            "click /UIRoot/selectLevel/selectLevelScene/SelectLevel/Tournament/Chapter/ChapterScroll/SelectChapGrid/1", "wait 3", "show",
            "click /UIRoot" + Talk, "wait 0.5", "show",
            "click /UIRoot/selectLevel/selectLevelScene/SelectLevel/Tournament/Field/Fight", "wait 4", "show",
            "click /UIRoot" + Talk, "wait 1", "click /UIRoot/HeroShow(Clone)/Exit", "wait 1", "show",
            "click /UIRoot/SelectHero(Clone)/Unlocked/Grid/Row1/Grid/U0", "wait 1", "show",
            "click /UIRoot/SelectHero(Clone)/FightBtn", "wait 12", "show" });
        string[] s = JobHost.Play(JobHost.NewDataDir(), c.ToArray()).Split("> show").Skip(1).ToArray();
        Assert.Contains("PicDesc \"守住我们的基地！\"", s[0]);
        Assert.Equal(2, s[0].Split("CartoonBubble(Clone)").Length - 1);
        Assert.Contains("Tip \"进入主线\"", s[1]);
        Assert.Contains("Content \"敌人来袭！点击剑士，召唤士兵守住基地。\"", s[2]);
        Assert.Contains("Tip \"点击召唤剑士\"", s[3]);
        Assert.Contains("Content \"很好！再点击三次剑士，召唤更多士兵。\"", s[4]);
        Assert.Contains("Content \"干得好！现在去打掉敌人的基地吧。\"", s[5]);
        Assert.Contains("AniWin \"胜利\"", s[6]);
        Assert.Contains("Content \"海选赛开始了，点击关卡参加比赛。\"", s[7]);
        Assert.Contains("Tip \"进入主线\"", s[8]);
        Assert.Contains("Tip \"选择章节\"", s[9]);
        Assert.Contains("Content \"点击战斗，参加海选比赛。\"", s[10]);
        Assert.Contains("Tip \"参加海选比赛\"", s[11]);
        Assert.Contains("Content \"这是你的第一支部队：剑士。\"", s[12]);
        Assert.Contains("Tip \"选择兵种上阵\"", s[13]);
        Assert.Contains("Tip \"开始战斗吧\"", s[14]);
        Assert.Contains("Tip \"点击开始建造\"", s[15]);
        Assert.Contains("Duration \"02:00\"", s[15]);
    }

    // An account past level 1_1, whose swordsman is still seated from it, enters level 1_2: the talk brings the
    // swordsman's card (普通1_2士兵展示), whose only guide hero is already seated, and the card's exit closes it.
    [Fact]
    public void CardOfTheSecondLevelClosesWhenItsGuideHeroIsSeated()
    {
        string user = JobHost.Seed("gh", p =>
        {
            p.FirstFinish.AddRange(new[] { "串场漫画世界观", "主线0", "0_0战斗", "普通1_1", "选择第一章", "进入普通1_1", "普通1_1士兵展示", "普通1_1士兵上阵", "普通1_1战斗" });
            p.FinishedLevels.Add("1");
            p.LevelStars["1"] = 3;
        });
        string dir = JobHost.NewDataDir();
        File.WriteAllText(Path.Combine(dir, "ClientData.xml"), "<Msg><上阵英雄><sDataType sDataType=\"string\" /><sMsg sMsg=\"剑士\" /></上阵英雄></Msg>");
        string output = JobHost.Play(dir, JobHost.Login(user).Concat(new[] {
            "click /UIRoot/mainline/mainlineScene/Menu/MainlineBtn", "wait 6",
            "click /UIRoot/selectLevel/selectLevelScene/SelectLevel/Tournament/Chapter/ChapterScroll/SelectChapGrid/1", "wait 3",
            "click /UIRoot" + Talk, "wait 0.5", "click /UIRoot/selectLevel/selectLevelScene/SelectLevel/Tournament/Field/Fight", "wait 4",
            "click /UIRoot" + Talk, "wait 1", "show", "click /UIRoot/HeroShow(Clone)/Exit", "wait 1", "show" }).ToArray());
        string[] s = output.Split("> show").Skip(1).ToArray();
        Assert.Contains("HeroShow(Clone)", s[0]);
        Assert.DoesNotContain("HeroShow(Clone)", s[1]);
        Assert.DoesNotContain("Exception", output);
    }

    // A screen's guide: an account that has finished every guide before 每日任务 (GuideCfg's chain, and the intro comic)
    // meets it when the main city opens: its talk, then the wire frame on the daily-task button, which opens the tasks.
    [Fact]
    public void DailyTaskGuideStartsWhenTheCityOpens()
    {
        List<string> done = new List<string> { "串场漫画世界观" };
        foreach (string line in File.ReadAllLines(Path.Combine(UnityEngine.Application.RootPath, "001_GameLogic/Resources/Cfg/Tgt/Guide/GuideCfg.txt")).Skip(1))
        {
            string name = line.Split('\t')[1];
            if (name == "每日任务") break;
            done.Add(name);
        }
        string user = JobHost.Seed("gs", p => p.FirstFinish.AddRange(done));
        string[] s = JobHost.Play(JobHost.NewDataDir(), JobHost.Login(user).Concat(new[] { "show",
            "click /UIRoot" + Talk, "wait 0.5", "show", "click /UIRoot/mainline/mainlineScene/Menu/DayTaskBtn", "wait 1", "show" }).ToArray())
            .Split("> show").Skip(1).ToArray();
        Assert.DoesNotContain("Cartoon(Clone)", s[0]);
        Assert.Contains("Content \"完成每日任务可以获得奖励。\"", s[0]);
        Assert.Contains("Tip \"每日任务\"", s[1]);
        Assert.Contains("DayTaskWnd(Clone)", s[2]);
    }
}
