// Jobs of the chapters and the battle: select a chapter and level, pick the team, fight the level
// (deploy soldiers, the enemy's wave), win it and take its award, each run from the program's start
// (the Player in a child process) against the server stand-in, from the main city, as a user would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class BattleJobTests
{
    const string City = "/UIRoot/mainline/mainlineScene";
    const string Field = "/UIRoot/selectLevel/selectLevelScene/SelectLevel/Tournament/Field";
    const string Hero = "/UIRoot/SelectHero(Clone)";
    const string Arms = "/battleScene/Down/PlayerArms/A0/Self";

    static string Play(string job, params string[] commands)
    {
        List<string> all = new List<string>(JobHost.Login(job + Guid.NewGuid().ToString("N").Substring(0, 10)));
        all.AddRange(commands);
        return JobHost.Play(JobHost.NewDataDir(), all.ToArray());
    }

    /// <summary>The main city's stage button, chapter 1, then level 普通1_1 (the first, chosen) with 剑士 in the team.</summary>
    static readonly string[] ToBattle =
    {
        "click " + City + "/Menu/MainlineBtn", "wait 2",
        "click /UIRoot/selectLevel/selectLevelScene/SelectLevel/Tournament/Chapter/ChapterScroll/SelectChapGrid/1", "wait 1",
        "click " + Field + "/Fight", "wait 1", "click " + Hero + "/Unlocked/Grid/Row1/Grid/U0", "wait 1",
        "click " + Hero + "/FightBtn", "wait 8"
    };

    static string[] Shows(string output)
    {
        return output.Split(new[] { "> show" }, StringSplitOptions.None).Skip(1).ToArray();
    }

    static string[] Soldiers(string screen)
    {
        return Regex.Matches(screen, @"^Swordsman_\d+", RegexOptions.Multiline).Cast<Match>().Select(m => m.Value).ToArray();
    }

    // The stage button opens the chapters; chapter 1 lists its levels, the first open, the next locked.
    [Fact]
    public void ChapterListsItsLevels()
    {
        string screen = Shows(Play("chap", ToBattle.Take(4).Concat(new[] { "show" }).ToArray())).Last();
        Assert.Contains("ChapterName \"海选\"", screen);
        Assert.Matches("1_1\\s+Child\\s+FieldBtn <大圆亮>\\s+FieldDesc \"海选赛\"", screen);
        Assert.Matches("1_2\\s+Child\\s+FieldBtn <大圆灰>\\s+FieldDesc \"64强赛\"", screen);
        Assert.Contains("EnemyName \"对手甲\"", screen);
    }

    // The level's fight button opens the team window; the chosen hero goes to battle after the
    // server's ReturnEnterLevelScene, and the battle shows its card.
    [Fact]
    public void TeamEntersTheLevel()
    {
        string[] shows = Shows(Play("team", ToBattle.Take(6).Concat(new[] { "show" }).Concat(ToBattle.Skip(6)).Concat(new[] { "wait 3", "show" }).ToArray()));
        Assert.Matches("U0 <>\\s+Color <\\S+>", shows[0]);
        Assert.Contains("Magic \"6\"", shows[0]);            // 普通1_1 costs 6 stamina
        Assert.Contains("battleScene", shows[1]);
        Assert.Matches("A0\\s+Self <>\\s+Icon <\\S+>\\s+Quality <\\S+>\\s+LittleMagic <>\\s+Name \"剑士\"", shows[1]);
        Assert.DoesNotContain("SelectHero(Clone)", shows[1]);
    }

    // Soldiers deployed with the card meet the enemy's wave; some fall. A tap on the card in its cooldown
    // shows the bubble 冷却中.. on it.
    [Fact]
    public void DeployedSoldiersFight()
    {
        string[] shows = Shows(Play("fight", ToBattle.Concat(new[] { "wait 3", "click " + Arms, "wait 1", "click " + Arms, "click " + Arms + "/CD", "show",
            "wait 3", "show", "wait 12", "show" }).ToArray()));
        Assert.Matches("CD <>\\s+Bubble\\(Clone\\) <>\\s+Label \"冷却中\\.\\.\"", shows[0]);
        string[] before = Soldiers(shows[1]);
        Assert.True(before.Length >= 3, string.Join(",", before));   // two deployed, the enemy's first
        Assert.True(before.Except(Soldiers(shows[2])).Any(), "no soldier fell");
    }

    // Soldiers with the beam attack (SoldierCfg AttackRule and AIType 雷神; the weapon points gongji and gongji1 on the model, the
    // beam effects Hero30FX and Hero30BD; no hit keyframe in AniEventEffectCfg) deal no hit before their windup (SkillValueCfg
    // 雷神普攻前摇时间, 100 s in a root of its own): the deployed ones meet the enemy's wave, and none falls.
    [Fact]
    public void BeamSoldiersHitOnlyAfterTheirWindup()
    {
        const string Units = "Cfg/Tgt/Hero/SoldierCfg", Values = "Cfg/Tgt/Fight/Skill/SkillValueCfg", Prefabs = "Cfg/Tgt/PrefabCfg", Keys = "Cfg/Tgt/AniKeyframe/AniEventEffectCfg";
        string[] views = { "Prefabs/Character/Swordsman", "Prefabs/Effect/Hero30FX", "Prefabs/Effect/Hero30BD", "Prefabs/Effect/Hero30Repair" };
        Dictionary<string, string> files = new Dictionary<string, string> {
            { Units, Regex.Replace(JobHost.Resource(Units), "^((?:[^\t\r\n]*\t){10})\t((?:[^\t\r\n]*\t){12})\t", "$1雷神\t$2雷神\t", RegexOptions.Multiline) },
            { Values, JobHost.Resource(Values).TrimEnd('\r', '\n') + "\r\n雷神普攻前摇时间\t100\r\n雷神维修回复上限\t100\r\n雷神维修触发百分比\t0\r\n雷神维修恢复值\t5\r\n" },
            { Keys, JobHost.Resource(Keys).Split("\r\n")[0] + "\r\n" },
            { Prefabs, JobHost.Resource(Prefabs) + string.Concat(views.Skip(1).Select(v => v + "\t" + v.Substring(15) + "\t特效\t10\t\t0\t" + (v.EndsWith("Repair") ? "-2" : "-1") + "\t[battleScene]\r\n")) } };
        foreach (string v in views)
            files[v] = "";
        string root = JobHost.RootWith(files);
        string model = System.IO.File.ReadAllText(System.IO.Path.Combine(UnityEngine.Application.dataPath, "Resources", views[0] + ".prefab"));
        string[] texts = { model + "  gongji\n  gongji1\n", "Hero30FX : LineRenderer(positions=[(0,0,0), (0,0,0)])\n  Particle3 : LineRenderer(positions=[(0,0,0), (0,0,0)])\n", "Hero30BD\n", "Hero30Repair\n" };
        for (int i = 0; i < views.Length; i++)
        {
            string path = System.IO.Path.Combine(root, "001_GameLogic", "Resources", views[i]);
            System.IO.File.Delete(path + ".txt");
            System.IO.File.WriteAllText(path + ".prefab", texts[i]);
        }
        string output = JobHost.PlayIn(root, JobHost.NewDataDir(), JobHost.Login("beam" + Guid.NewGuid().ToString("N").Substring(0, 10))
            .Concat(ToBattle).Concat(new[] { "wait 3", "click " + Arms, "wait 3", "click " + Arms, "wait 1", "show", "wait 15", "show" }).ToArray());
        string[] shows = Shows(output);
        Assert.DoesNotContain("Exception", output);
        string[] before = Soldiers(shows[0]);
        Assert.True(before.Length >= 3, string.Join(",", before));
        Assert.Empty(before.Except(Soldiers(shows[1])));
    }

    // Quitting the battle goes back to the chapter's levels, nothing won (普通1_2 still locked), with no
    // exception on the way out; the level's fight button (team kept) starts it again. The quit comes while a deployed
    // soldier walks, in a root where the exit's loading starts at once (MainLineValueCfg loading时间长度 0: the battle
    // is cleared the frame after the tap) and soldiers look at the battle's grid once a second (ActionLimitCfg
    // 限制视野检测 1: a walk of more than a cell): the soldier's third look falls in the frame its grid was released.
    [Fact]
    public void QuitBattleAndFightAgain()
    {
        const string Values = "Cfg/Tgt/Scene/MainLineValueCfg", Limits = "Cfg/Tgt/Fight/ActionLimitCfg";
        string root = JobHost.RootWith(new Dictionary<string, string> { { Values, JobHost.Resource(Values).Replace("loading时间长度\t2", "loading时间长度\t0") },
            { Limits, JobHost.Resource(Limits).Replace("限制视野检测\t间隔\t0\t0.5", "限制视野检测\t间隔\t0\t1") } });
        string output = JobHost.PlayIn(root, JobHost.NewDataDir(), JobHost.Login("quit" + Guid.NewGuid().ToString("N").Substring(0, 10))
            .Concat(ToBattle).Concat(new[] { "wait 3", "click " + Arms, "wait 2.5667" /* 77 frames */, "click /battleScene/CloseGameBtn", "wait 10", "show",
            "click " + Field + "/Fight", "wait 1", "click " + Hero + "/FightBtn", "wait 11", "show" }).ToArray());
        string[] shows = Shows(output);
        Assert.DoesNotContain("Exception", output.Substring(output.IndexOf("> click /battleScene/CloseGameBtn")));
        Assert.DoesNotContain("battleScene", shows[0]);
        Assert.Matches("1_2\\s+Child\\s+FieldBtn <大圆灰>", shows[0]);
        Assert.Matches("A0\\s+Self <>", shows[1]);
    }

    // The won level's window shows its stars and award (UserLevelExpCfg money, the level's exp);
    // back in the chapter the server counts it finished: 普通1_1 complete, 普通1_2 open.
    [Fact]
    public void WonLevelGivesItsAward()
    {
        List<string> commands = new List<string>(ToBattle);
        for (int i = 0; i < 30; i++)
            commands.AddRange(new[] { "wait 2", "click " + Arms });
        commands.AddRange(new[] { "wait 8", "show", "click /battleScene/GameOverWin/AccountWnd/OKBtn", "wait 12", "show" });
        string[] shows = Shows(Play("win", commands.ToArray()));
        Assert.Matches("AwardToken\\(Clone\\) <金币>\\s+Count \"100\"", shows[0]);
        Assert.Matches("AwardToken\\(Clone\\) <EXP>\\s+Count \"20\"", shows[0]);
        string first = shows[1].Substring(shows[1].IndexOf("1_1"), shows[1].IndexOf("1_2") - shows[1].IndexOf("1_1"));
        Assert.Contains("ChampoinComplete", first);
        Assert.Matches("1_2\\s+Child\\s+FieldBtn <大圆亮>", shows[1]);
    }

    // An account 10 exp short of level 2 wins 普通1_1 (20 exp): back at the chapter the level-up panel shows
    // the old and new level; a tap (all its rows shown) closes it. A reward window then works as before the level-up:
    // the achievement 初出茅庐's 20 diamonds show in the reward window, with no level-up panel in front.
    [Fact]
    public void WinLevelsThePlayerUp()
    {
        string user = JobHost.Seed("lvup", p => p.Exp = 90);
        List<string> commands = new List<string>(JobHost.LoginGuideOff(user));
        commands.AddRange(ToBattle);
        for (int i = 0; i < 30; i++)
            commands.AddRange(new[] { "wait 2", "click " + Arms });
        string tour = "/UIRoot/selectLevel/selectLevelScene/SelectLevel/Tournament";
        commands.AddRange(new[] { "wait 8", "click /battleScene/GameOverWin/AccountWnd/OKBtn", "wait 12", "show",
            "click /UIRoot/PlayerUpLevel/ClickBg", "wait 0.5", "show", "click " + tour + "/Field/FieldExit", "wait 5",
            "click " + City + "/Menu/AchievementBtn", "wait 1",
            "click " + City + "/AchievementWnd(Clone)/ItemPanel/Grid/Guide_AchieveItem0/Guide_AchieveItemGetBtn0", "wait 1.5", "show" });
        string output = JobHost.Play(JobHost.NewDataDir(), commands.ToArray());
        string[] shows = Shows(output);
        // each tap after the win finds what the screen shows
        Assert.DoesNotContain("no active object", output.Substring(output.IndexOf("> click /battleScene/GameOverWin")));
        Assert.Matches("PlayerUpLevel\\s+ClickBg <bg>\\s+Title \"等级提升\"\\s+Level\\s+Name \"等级\"\\s+Old \"1\"\\s+New \"2\"", shows[0]);
        Assert.DoesNotContain("PlayerUpLevel", shows[1]);
        Assert.Contains("Level \"2\"", shows[2]);
        Assert.Matches("RewardWnd\\(Clone\\)(.|\n)*Icon <钻石>\\s+Name \"20\"", shows[2]);
        Assert.DoesNotContain("PlayerUpLevel", shows[2]);
        Assert.Equal(2, JobHost.State(user).Level);
    }
}
