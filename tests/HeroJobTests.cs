// The hero jobs from the program's start: log in, open the hero list from the main city's
// hero button, do the job, and check the screen the Player prints and the server stand-in's state.
using System;
using System.Linq;
using GameServer;
using Xunit;

public class HeroJobTests
{
    const string HeroBtn = "click /UIRoot/mainline/mainlineScene/Menu/HeroBtn";
    const string ListItem = "/UIRoot/HeroListWnd(Clone)/ScrollView/Grid/Content/HeroListItem(Clone)";

    /// <summary>A new account (password "secret") holding these bag items; returns its user name.</summary>
    static string Seed(string prefix, params (string name, int type, int count)[] items)
    {
        return Seed(prefix, p => { }, items);
    }

    static string Seed(string prefix, Action<Player> change, params (string name, int type, int count)[] items)
    {
        return JobHost.Seed(prefix, p =>
        {
            foreach (var it in items)
                p.AddItem(it.name, it.type, it.count);
            change(p);
        });
    }

    /// <summary>The screens the Player printed, one per show.</summary>
    static string[] Play(string user, params string[] commands)
    {
        string output = JobHost.Play(JobHost.NewDataDir(), JobHost.LoginGuideOff(user).Concat(commands).ToArray());
        return output.Split("> show").Skip(1).ToArray();
    }

    // The hero list offers the hero whose soul stones suffice; a tap summons it, the new hero is shown
    // and the list then has it among the summoned heroes.
    [Fact]
    public void HeroList_SummonHeroFromSoulStones()
    {
        string user = Seed("summon", ("弓箭手灵魂石", 3, 12));
        string[] screens = Play(user, HeroBtn, "wait 2", "show",
            "click \"" + ListItem + "/UnSummon\"", "wait 2", "show");

        Assert.Contains("Name \"弓箭手\"", screens[0]);
        Assert.Contains("Label \"12/10\"", screens[0]);
        Assert.Contains("HeroShow(Clone)", screens[1]);
        Assert.DoesNotContain("UnSummon", screens[1]);
        Assert.NotNull(JobHost.State(user).FindHero("弓箭手"));
        Assert.Equal(2, JobHost.State(user).ItemCount("弓箭手灵魂石"));
    }

    // A summoned hero's entry opens the hero window: name, stage and quality, fighting power, stars and
    // the 3-D model on the show spot.
    [Fact]
    public void HeroDetail_ShowsPropertiesAndModel()
    {
        string user = Seed("detail");
        string[] screens = Play(user, HeroBtn, "wait 2", "click \"" + ListItem + "/Summon\"", "wait 2", "show");

        string wnd = screens[0].Substring(screens[0].IndexOf("HeroMainWnd(Clone)"));
        Assert.Contains("Name \"剑士\"", wnd);
        Assert.Contains("StageDesc \"1阶白色品质+0\"", wnd);
        Assert.Contains("Power \"2300\"", wnd);
        Assert.Contains("SwordsmanShow(Clone)", wnd);
    }

    // With the soul stones for the next star the rising-star button raises the hero a star; the result
    // window shows the properties before and after, and the hero window then shows two stars. Each further star
    // up to five is paid the same way (40, 80, 160 stones). Back in the city, the hero at five stars, with no star
    // left to rise to, gets no 可升星 bubble.
    [Fact]
    public void RisingStar_SpendsSoulStonesForTheNextStar()
    {
        string user = Seed("star", ("剑士灵魂石", 3, 305));
        string[] rise = { "click \"/UIRoot/HeroMainWnd(Clone)/RisingStarBtn\"", "wait 4",
            "click \"/UIRoot/UpgradeWnd(Clone)/Background\"", "click \"/UIRoot/UpgradeWnd(Clone)/Background\"", "wait 1" };
        string[] screens = Play(user, new[] { HeroBtn, "wait 2", "click \"" + ListItem + "/Summon\"", "wait 2",
            "click \"/UIRoot/HeroMainWnd(Clone)/RisingStarBtn\"", "wait 4", "show",
            "click \"/UIRoot/UpgradeWnd(Clone)/Background\"", "click \"/UIRoot/UpgradeWnd(Clone)/Background\"", "wait 1", "show" }
            .Concat(rise).Concat(rise).Concat(rise).Concat(new[] { "show", "click /UIRoot/HeroMainWnd(Clone)/CloseBtn", "wait 1", "click /UIRoot/HeroListWnd(Clone)/ReturnBtn", "wait 1", "show" }).ToArray());

        Assert.Contains("Pre \"200.0\"", screens[0]);
        Assert.Contains("End \"220.0\"", screens[0]);
        Assert.DoesNotContain("UpgradeWnd(Clone)\n", screens[1]);
        Assert.Contains("Gold2 <", screens[1]);
        Assert.Contains("Gold5 <", screens[2]);
        Assert.Contains("Swordsman(Clone)", screens[3]);
        Assert.DoesNotContain("可升星", screens[3]);
        Assert.Equal(5, JobHost.State(user).FindHero("剑士").Star);
        Assert.Equal(5, JobHost.State(user).ItemCount("剑士灵魂石"));
    }

    // Without skill points the upgrade tap offers points for diamonds; bought, a tap raises the hero's first
    // skill a level for its gold: from LV 6, UpgradeHeroSkillMoneyCfg's row 6 (60).
    [Fact]
    public void SkillUpgrade_AfterBuyingSkillPoints()
    {
        string user = Seed("skill", p => { p.SkillPoints = 0; p.Heroes[0].Level = 7; p.SkillLevels["剑士1"] = 6; });
        const string Upgrade = "click \"/UIRoot/HeroMainWnd(Clone)/Skill/Skill1/Upgrade\"";
        string[] screens = Play(user, HeroBtn, "wait 2", "click \"" + ListItem + "/Summon\"", "wait 2", Upgrade, "wait 1", "show",
            "click \"/UIRoot/HeroMainWnd(Clone)/BuySkillPointWnd(Clone)/OKBtn\"", "wait 1", Upgrade, "wait 1", "show");

        Assert.Contains("Des \"确定使用20钻石兑换10技能点\"", screens[0]);
        Assert.Contains("Money \"60\"", screens[0]);
        Assert.Contains("Name \"剑士技能1 LV 7\"", screens[1]);
        Assert.Contains("Con \"剩余技能点:9", screens[1]);
        Assert.Equal(7, JobHost.State(user).SkillLevels["剑士1"]);
        Assert.Equal(80, JobHost.State(user).Diamond);
        Assert.Equal(940, JobHost.State(user).Gold);
    }

    // The four equipment of the hero's stage, taken from the bag by the equip-all button, fill its slots; the
    // advance window then raises the hero a stage and uses the equipment up: from stage 5 to 6, whose rows the advance
    // window reads before the advance, and again to 7, with its fourth skill.
    [Fact]
    public void EquipInlayAndAdvance()
    {
        string user = Seed("advance", p => p.Heroes[0].Stage = 5, ("铁剑", 2, 2), ("皮甲", 2, 2), ("皮靴", 2, 2), ("护符", 2, 2));
        const string Wnd = "/UIRoot/HeroMainWnd(Clone)";
        string[] advance = { "click \"" + Wnd + "/EquipAllBtn\"", "wait 2", "show",
            "click \"" + Wnd + "/AdvanceBtn\"", "wait 1", "click \"" + Wnd + "/AdvancedWnd/AdvanceBtn\"", "wait 3",
            "click \"" + Wnd + "/AdvanceSucceed/Bg\"", "wait 1", "click \"" + Wnd + "/AdvanceSucceed/Bg\"", "wait 2", "show" };
        string[] screens = Play(user, new[] { HeroBtn, "wait 2", "click \"" + ListItem + "/Summon\"", "wait 2" }
            .Concat(advance).Concat(advance).ToArray());

        Assert.Contains("Icon <铁剑>", screens[0]);
        Assert.DoesNotContain("<铁剑_灰>", screens[0]);
        Assert.Contains("StageDesc \"6阶紫色品质+0\"", screens[1]);
        Assert.Contains("StageDesc \"7阶紫色品质+1\"", screens[3]);
        Assert.Contains("Name \"剑士技能4 LV 1\"", screens[3]);
        Assert.DoesNotContain("Exception", screens[3]);   // stderr, where exceptions go, comes last
        Assert.Equal(7, JobHost.State(user).FindHero("剑士").Stage);
        Assert.Empty(JobHost.State(user).FindHero("剑士").Equips);
        Assert.Equal(0, JobHost.State(user).ItemCount("护符"));
    }

    // A slot whose equipment is not in the bag but can be made opens the equipment window with "obtain"; the
    // craft window lists the materials, crafting uses them up and offers "equip", which inlays the new equipment.
    [Fact]
    public void EquipmentCrafting()
    {
        string user = Seed("craft", ("铁块", 6, 3), ("木柄", 6, 1));
        const string Wnd = "/UIRoot/EquipWnd(Clone)";
        string[] screens = Play(user, HeroBtn, "wait 2", "click \"" + ListItem + "/Summon\"", "wait 2",
            "click \"/UIRoot/HeroMainWnd(Clone)/Equips/Equip1\"", "wait 1", "click \"" + Wnd + "/Chip/ObtainBtn\"", "wait 1", "show",
            "click \"" + Wnd + "/ComplexWnd(Clone)/ComplexMidWnd(Clone)/ComplexBtn\"", "wait 1", "show",
            "click \"" + Wnd + "/Chip/EquipBtn\"", "wait 2");

        Assert.Contains("Label \"3/3\"", screens[0]);
        Assert.Contains("Label \"0/3\"", screens[1]);
        Assert.Contains("Num \"拥有 [00ffff]1[-] 件\"", screens[1]);
        Assert.Contains("EquipBtn <", screens[1]);
        Assert.Equal(0, JobHost.State(user).ItemCount("铁块"));
        Assert.Equal("铁剑", JobHost.State(user).FindHero("剑士").Equips[1]);
    }

    // On a stage-4 hero's inlaid equipment the equipment window offers a rune; the bag's rune of that part,
    // chosen from the list, is inlaid and shown with its suit.
    [Fact]
    public void RuneInlay()
    {
        string user = Seed("rune", p => { p.Heroes[0].Stage = 4; p.Heroes[0].Equips[1] = "铁剑"; }, ("力量符文", 4, 1));
        const string Wnd = "/UIRoot/EquipWnd(Clone)";
        string[] screens = Play(user, HeroBtn, "wait 2", "click \"" + ListItem + "/Summon\"", "wait 2",
            "click \"/UIRoot/HeroMainWnd(Clone)/Equips/Equip1\"", "wait 1", "click \"" + Wnd + "/Chip/RunObj/RuneWnd/InplyBtn\"", "wait 1", "show",
            "click \"" + Wnd + "/RuneShowWnd/Grid/RuneItem(Clone)\"", "wait 2", "show");

        Assert.Contains("Label \"添加符文\"", screens[0]);
        Assert.Contains("Icon <力量符文>", screens[0]);
        Assert.Contains("Name \"力量符文.勇者\"", screens[1]);
        Assert.Contains("ClearBtn", screens[1]);
        Assert.Equal("力量符文", JobHost.State(user).FindHero("剑士").Runes[1]);
        Assert.Equal(0, JobHost.State(user).ItemCount("力量符文"));
    }
}
