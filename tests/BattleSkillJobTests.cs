// Skills, auto fight and the lost battle, each played from the
// Player's start (login, level 普通1_1 of chapter 1 with 剑士, or the next level with 弓箭手) against the game server stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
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

    /// <summary>The GM tools' "一键NB" (every TechnologyCfg tech: the item skills, 开启自动战斗...), then the
    /// battle (with the "not enough heroes" prompt's OK).</summary>
    static IEnumerable<string> AllTech()
    {
        List<string> c = new List<string>(JobHost.CloseComic);
        c.AddRange(new[] { "gui GM #2", "wait 0.1", "gui 一键NB", "wait 0.1", "gui 确定", "wait 2" });
        c.AddRange(ToBattle.Take(8));
        c.AddRange(new[] { "click " + Hero + "/FightBtn", "wait 1", "click /UIRoot/ConfirmWnd(Clone)/WarnOK", "wait 8",
            "click /battleScene/Talk(Clone)/Communication/Mask", "wait 2" }); // the level's start dialogue (DialogTriggerCfg)
        return c;
    }

    static string[] Play(string job, IEnumerable<string> commands, bool allTech = false)
    {
        return Play(job + Guid.NewGuid().ToString("N").Substring(0, 10), commands, allTech, 0);
    }

    static string[] Play(string user, IEnumerable<string> commands, bool allTech, int _, string root = null)
    {
        List<string> all = new List<string>(allTech ? JobHost.LoginGuideOff(user) : JobHost.Login(user));
        all.AddRange(allTech ? AllTech() : ToBattle);
        all.AddRange(commands);
        return JobHost.PlayIn(root ?? UnityEngine.Application.RootPath, JobHost.NewDataDir(), all.ToArray()).Split(new[] { "> show" }, StringSplitOptions.None).Skip(1).ToArray();
    }

    // With no soldier deployed the enemy breaks the wall (a star lost), the fort's HP falls to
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

    // With 开启自动战斗 owned the battle shows the auto button; a tap turns auto fight on (its tip
    // shown) and the soldier tree deploys soldiers with no other tap, until the level is won. The owned
    // 人口上限三 and 突破上限1 make the cap 50; the GM's 加速 0.4 slows the player's soldiers, so the
    // population passes 30 (the population tiers cover it) before the win.
    [Fact]
    public void AutoFightPlaysTheLevel()
    {
        List<string> c = new List<string> { "show", "click /battleScene/AutoFight/AutoFightBtn", "wait 0.5",
            "gui 加速", "wait 0.1", "guitype 0.4", "wait 0.1", "gui 确定", "wait 20", "show" };
        for (int i = 0; i < 8; i++)
            c.AddRange(new[] { "wait 5", "show" });
        string[] shows = Play("auto", c, true);
        Assert.Contains("AutoFightBtn <自动战斗_正常>", shows[0]);
        Assert.Contains("AutoFightBtn <托管_正常>\n      Label \"已开启自动战斗\"", shows[1].Replace("\r", ""));
        Assert.True(shows[1].Split('\n').Count(l => l.StartsWith("Swordsman_")) > shows[0].Split('\n').Count(l => l.StartsWith("Swordsman_")), shows[1]);
        string all = string.Concat(shows);
        Assert.True(Regex.IsMatch(all, "Player \"(3[1-9]|4[0-9]|50)/50\""), string.Join(" ", Regex.Matches(all, "Player \"\\d+/50\"")));
        Assert.Contains("GameOverWin", shows[9]);
        Assert.DoesNotContain("KeyNotFoundException", all);
    }

    // The morale skill 百人斩 (SkillCfg) fires when BattleValueCfg's 士气杀怪数量 soldiers of a side have fallen
    // (20; 3 in a root of its own, which a short battle reaches): its picture in picture, then the other side's
    // speed-up. Auto fight with 弓箭手 alone, whose soldiers hit (their AniEventEffectCfg row), wins 普通1_2.
    [Fact]
    public void MoraleSkillFiresAndArchersWinTheNextLevel()
    {
        string user = JobHost.Seed("arch", p => { p.Heroes[0].Name = "弓箭手"; p.FinishedLevels.Add("1"); });
        const string Values = "Cfg/Tgt/Scene/BattleValueCfg";
        string root = JobHost.RootWith(new Dictionary<string, string> { { Values, JobHost.Resource(Values).Replace("士气杀怪数量\t20", "士气杀怪数量\t3") } });
        List<string> c = new List<string> { "show", "click /battleScene/AutoFight/AutoFightBtn" };
        for (int i = 0; i < 8; i++)
            c.AddRange(new[] { "wait 5", "show" });
        string[] shows = Play(user, c, true, 0, root);
        Assert.Contains(shows, s => s.Contains("picture <PIP_Bairenzhan>"));
        Assert.Contains("GameOverWin", shows[8]);
        Assert.DoesNotContain("Exception", string.Concat(shows));
    }

    // A picture in picture whose mask time (BattleValueCfg's 画中画蒙板消失时间, 2 in a root of its own) is past its clip
    // (PIP_Chongjibo, 1.5 s): when the clip ends the mask goes and the battle runs on (the shock waves fly).
    [Fact]
    public void SkillPictureMaskPastItsClip_GoesWhenTheClipEnds()
    {
        const string Values = "Cfg/Tgt/Scene/BattleValueCfg";
        string root = JobHost.RootWith(new Dictionary<string, string> { { Values, JobHost.Resource(Values).Replace("画中画蒙板消失时间\t1", "画中画蒙板消失时间\t2") } });
        string[] shows = Play("pip" + Guid.NewGuid().ToString("N").Substring(0, 10), new[] { "click /battleScene/Down/Switch",
            "click /battleScene/Down/SkillBtnWnd/S0英雄横向冲击波", "wait 3", "show" }, true, 0, root);
        Assert.DoesNotContain("Mask <mask>", shows[0]);
        Assert.Contains("Chongjibo(Clone)", shows[0]);
    }

    // A soldier whose hit (AniEventEffectCfg → EffectCfg) is the 手榴弹 op throws a 手榴弹 (a BulletCfg row like 核弹's) at its
    // target, where it bursts, though its own loaded bullet (SoldierInitBulletCfg) is another one (核弹), in a root of its own.
    [Fact]
    public void GrenadeHitThrowsTheGrenade()
    {
        const string Effects = "Cfg/Tgt/Fight/Skill/Effect/EffectCfg", Bullets = "Cfg/Tgt/Fight/BulletCfg", Init = "Cfg/Tgt/Fight/SoldierInitBulletCfg";
        string bullets = JobHost.Resource(Bullets);
        string nuke = bullets.Split("\r\n")[1];
        string root = JobHost.RootWith(new Dictionary<string, string> { { Effects, JobHost.Resource(Effects).Replace("剑士普攻\t伤害效果", "剑士普攻\t手榴弹") },
            { Bullets, bullets.TrimEnd('\r', '\n') + "\r\n" + nuke.Replace("核弹\t", "手榴弹\t") + "\r\n" },
            { Init, JobHost.Resource(Init).TrimEnd('\r', '\n') + "\r\n剑士\t核弹\tExst01\r\n" } });
        List<string> c = new List<string> { "wait 3" };
        for (int i = 0; i < 4; i++)
            c.AddRange(new[] { "click /battleScene/Down/PlayerArms/A0/Self", "wait 2.5", "show" });
        string[] shows = Play("grenade" + Guid.NewGuid().ToString("N").Substring(0, 10), c, false, 0, root);
        Assert.Contains(shows, s => s.Contains("HewuqiBaozhaEffect"));
        Assert.DoesNotContain("Exception", string.Concat(shows));
    }

    // The owned 冲击波 tech puts its skill button in the battle with the player's 冲击波卷轴 (the GM gave 100);
    // the switch (SCR_ShiftPanel) swaps the soldier panel for the skill panel and back. A tap shows the fight prompt
    // and the picture in picture, then the shock waves fly and burst; the count falls by one; a tap on its CD while
    // it cools shows the bubble 冷却中... A deployed 剑士 brings its hero passive's button; a tap doubles the attack (its effect shown) and
    // starts its CD. 集火 (集火令) takes the troops through a black hole to the enemy's front and back (HuiChengUp,
    // HuiChengDown); 英雄纵向冲击波 (奔牛号角) strikes the densest enemies and plays LightMove (the game paused until
    // it shows their number); 核武器 (核弹) lobs the 核弹 bullet from the fort at the enemies, where it bursts.
    // Quitting the battle settles the item use (UseSkillFort): the server takes each item.
    [Fact]
    public void ItemSkillIsUsedAndSettled()
    {
        string user = "skill" + Guid.NewGuid().ToString("N").Substring(0, 10);
        string b = "/battleScene/Down/SkillBtnWnd/S0英雄横向冲击波", w = "/battleScene/Down/SkillBtnWnd/S", sw = "click /battleScene/Down/Switch";
        string[] shows = Play(user, new[] { sw, "show", "click " + b, "click " + b + "/Hide/CD", "wait 1", "show", "wait 2", "show", sw,
            "click /battleScene/Down/PlayerArms/A0/Self", "wait 3", "click /battleScene/PassiveSkills/Slot1/PassiveSkillBtn(Clone)/Skill", "wait 1", "show",
            sw, "click " + w + "1集火", "wait 2.5", "show", "wait 2", "show",
            "click " + w + "3英雄纵向冲击波", "wait 3", "show", "wait 8", "show", "wait 12",
            "click " + w + "2核武器", "wait 2.8", "show", "wait 3.2", "show",
            "click /battleScene/CloseGameBtn", "wait 5" }, true, 0);
        Assert.Matches("S0英雄横向冲击波 <>\\s+Hide\\s+Base <魔法底盘01>\\s+Icon <冲击波>\\s+Prop <冲击波道具>\\s+Count \"100\"", shows[0]);
        Assert.Contains("Content \"横向冲击波！\"", shows[1]);
        Assert.Contains("picture <PIP_Chongjibo>", shows[1]);
        Assert.Matches("Bubble\\(Clone\\) <>\\s+Label \"冷却中..\"", shows[1]);   // a tap on its CD while it cools
        Assert.Contains("Chongjibo(Clone)", shows[2]);
        Assert.Contains("Count \"99\"", shows[2]);
        Assert.Contains("Skill <强化攻击灰>", shows[3]);     // 剑士's passive (its skill 剑士1): used, in its CD
        Assert.Contains("PressiveSkillFx(Clone)", shows[3]);
        Assert.Contains("BlackHole", shows[4]);
        Assert.Contains("HuiChengUp", shows[4]);
        Assert.Contains("HuiChengDown", shows[5]);
        Assert.Contains("LightMove(Clone)", shows[6]);
        Assert.Matches("Num \"[1-9]\"", shows[7]);
        Assert.Contains("Hewuqi(Clone)", shows[8]);          // the 核弹 in flight
        Assert.Contains("HewuqiBaozhaEffect", shows[9]);
        Assert.DoesNotContain("Exception", string.Concat(shows));
        foreach (string item in new[] { "冲击波卷轴", "集火令", "奔牛号角", "核弹" })
            Assert.Equal(99, JobHost.State(user).ItemCount(item));
    }
}
