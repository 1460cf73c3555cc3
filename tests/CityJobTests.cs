// The main-city jobs from the program's start: log in, do the job as a
// user would, and check the screen the Player prints and the server stand-in's state.
using System;
using System.IO;
using System.Linq;
using GameServer;
using Xunit;

public class CityJobTests
{
    const string City = "/UIRoot/mainline/mainlineScene";

    /// <summary>The screens the Player printed, one per show.</summary>
    static string[] Play(string dataDir, string user, params string[] commands)
    {
        return JobHost.Play(dataDir, JobHost.LoginGuideOff(user).Concat(commands).ToArray()).Split("> show").Skip(1).ToArray();
    }

    // A tap on the game hall (ActivesOne, open at level 1) opens its group and names it; a tap on the fourth
    // building (ActivesFour, also a game hall) turns to its own group; the research building (科研所) is closed below
    // ActionOpenCfg's level; the head opens the player info. The city shows the fort and the heroes, with the
    // bubble over a hero that can equip (its 铁剑 in the bag) reading 可装备; the heroes and the bubble stay in the city
    // when the stage button leaves it.
    [Fact]
    public void BuildingTap()
    {
        string user = JobHost.Seed("city", p => p.AddItem("铁剑", 2, 1));
        string[] s = Play(JobHost.NewDataDir(), user, "click /mainCity(Clone)/Z_02", "wait 0.5", "show",
            "click /mainCity(Clone)/Z_04", "wait 0.5", "show", "click /mainCity(Clone)/Z_01", "wait 0.2", "show",
            "click " + City + "/PlayerInfo/Head", "wait 0.5", "show", "click " + City + "/Menu/MainlineBtn", "wait 2", "show");
        Assert.Contains("Name \"游戏厅\"", s[0]);
        Assert.Contains("ZhuchengFX(Clone)", s[0]);
        Assert.DoesNotContain("MainlineBtn", s[0]);                   // the main buttons make way
        Assert.Contains("\nBase(Clone)\n", s[0]);
        Assert.Contains("\n  Swordsman(Clone)\n    Title\n    Chest\n    Head\n    MainCityBubble(Clone) \"\"\n      Bubble <bubble>\n        Img <剑士_选兵>\n        Label \"可装备\"", s[0]);
        Assert.Contains("MainCityBubble(Clone) \"可装备\"", s[0]);   // the walking hero's own bubble (SCR_MainCitySolider)
        Assert.Contains("Z_04\n    Title\n    ZhuchengFX(Clone)", s[1]);
        Assert.Contains("Name \"游戏厅\"", s[1]);
        Assert.Contains("此功能需要2级开启", s[2]);
        Assert.Contains("Exp \"0/100\"", s[3]);
        Assert.Contains("SelectChapGrid", s[4]);
        Assert.DoesNotContain("Swordsman(Clone)", s[4]);
        Assert.DoesNotContain("MainCityBubble(Clone)", s[4]);
        Assert.DoesNotContain("Exception", string.Concat(s));
    }

    // Stamina comes back while the player does nothing, pushed when 每次恢复体力时间 (UserValueCfg) has passed
    // since the last restore (the account's last restore lies that long ago, less 25 s).
    [Fact]
    public void StaminaBackWhileIdle()
    {
        string row = File.ReadAllLines(Path.Combine(UnityEngine.Application.RootPath, "001_GameLogic/Resources/Cfg/Tgt/user/UserValueCfg.txt"))
            .First(l => l.StartsWith("每次恢复体力时间\t"));
        int interval = (int)(float.Parse(row.Split('\t')[1].Trim(), System.Globalization.CultureInfo.InvariantCulture) * 60);
        string user = JobHost.Seed("hp", p => p.StaminaTime -= interval - 25);
        string[] s = Play(JobHost.NewDataDir(), user, "show", "wait 14", "show");
        Assert.Contains("Value \"60/62\"", s[0]);
        Assert.Contains("Value \"61/62\"", s[1]);
    }

    // Selling 2 of the 5 ore sends 2; the price follows the typed count.
    [Fact]
    public void SellPartOfAStack()
    {
        string user = JobHost.Seed("sell", p => { });
        string b = City + "/BagWnd(Clone)";
        string[] s = Play(JobHost.NewDataDir(), user, "click " + City + "/Menu/BagBtn", "wait 0.5", "click " + b + "/Menu/Rune", "wait 0.3",
            "click " + b + "/Content/Panel/Grid/BagItem(Clone)", "wait 0.3", "click " + b + "/ItemShow/SellBtn", "wait 0.3",
            "type " + b + "/Sell/Num 2", "show", "click " + b + "/Sell/SellBtn", "wait 0.5", "show");
        Assert.Contains("Price \"20\"", s[0]);
        Assert.Contains("Value \"1,020\"", s[1]);
        Assert.Equal(3, JobHost.State(user).ItemCount("铁矿石"));
    }

    // After ten draws the cage's hero (DrawCardCfg 卡牌 row) is given once, by a tap on the cage.
    [Fact]
    public void FreeHeroAfterTenDraws()
    {
        string user = JobHost.Seed("cage", p => { p.DrawCount = 10; p.DrawGiftGiven = false; });
        string c = City + "/DrawCardWnd(Clone)/CardWnd";
        string[] s = Play(JobHost.NewDataDir(), user, "click " + City + "/Menu/SalvageBtn", "wait 0.5",
            "click " + City + "/ShowCardWnd(Clone)/EnterGame", "wait 1.5", "click " + c + "/Cage/Cage", "click " + c + "/Cage/Bg", "wait 1.5", "show");
        Assert.Contains("HeroShow(Clone)", s[0]);
        Assert.NotNull(JobHost.State(user).FindHero("弓箭手"));
        Assert.True(JobHost.State(user).DrawGiftGiven);
    }

    // A skill upgrade counts 技能升级 (DayTaskCfg); its memo then offers the task's award.
    [Fact]
    public void TaskCountedFromPlay()
    {
        string user = JobHost.Seed("task", p => p.Heroes[0].Level = 3);
        string[] s = Play(JobHost.NewDataDir(), user, "click " + City + "/Menu/HeroBtn", "wait 2",
            "click \"/UIRoot/HeroListWnd(Clone)/ScrollView/Grid/Content/HeroListItem(Clone)/Summon\"", "wait 2",
            "click \"/UIRoot/HeroMainWnd(Clone)/Skill/Skill1/Upgrade\"", "wait 1", "click /UIRoot/HeroMainWnd(Clone)/CloseBtn", "wait 1",
            "click /UIRoot/HeroListWnd(Clone)/ReturnBtn", "wait 1", "click " + City + "/Menu/DayTaskBtn", "wait 2.5", "show");
        Assert.Equal(1, JobHost.State(user).TaskProgress["技能升级"]);
        Assert.Contains("Content \"升级1次技能\"", s[0]);
    }

    // Each setting chosen in the settings window (two popup lists, four sliders) is still there after a restart.
    [Fact]
    public void SettingKeptAcrossRestart()
    {
        string user = JobHost.Seed("set", p => { });
        string dir = JobHost.NewDataDir(), w = "/UIRoot/SetWnd(Clone)";
        Play(dir, user, "click " + City + "/Menu/SetBtn", "wait 0.5",
            "click " + w + "/AntiAliasing", "click \"" + w + "/AntiAliasing/Drop-down List/2x Multi Sampling\"",
            "click " + w + "/Logic", "click \"" + w + "/Logic/Drop-down List/低(12.5%update)\"",
            "drag " + w + "/Shadow 1", "drag " + w + "/HPBar 0", "drag " + w + "/Effect 1", "drag " + w + "/Material 0", "wait 0.5");
        string[] s = Play(dir, user, "click " + City + "/Menu/SetBtn", "wait 0.5", "show");
        Assert.Contains("AntiAliasing {2x Multi Sampling}", s[0]);
        Assert.Contains("Logic {低(12.5%update)}", s[0]);
        Assert.Contains("Shadow =1", s[0]);
        Assert.Contains("HPBar =0", s[0]);
        Assert.Contains("Effect =1", s[0]);
        Assert.Contains("Material =0\n", s[0]);
    }
}
