// The hero screens from the program's start: log in, open the
// screen, tap its buttons, and check the screen the Player prints and the server stand-in's state.
using System;
using System.Linq;
using GameServer;
using Xunit;

public class HeroScreenJobTests
{
    const string City = "/UIRoot/mainline/mainlineScene";
    const string HeroBtn = "click " + City + "/Menu/HeroBtn";
    const string ListItem = "/UIRoot/HeroListWnd(Clone)/ScrollView/Grid/Content/HeroListItem(Clone)";
    const string Main = "/UIRoot/HeroMainWnd(Clone)";

    /// <summary>Runs the Player; returns all it printed, then the screens (one per show) in shows.</summary>
    static string Play(string user, out string[] shows, params string[] commands)
    {
        string output = JobHost.Play(JobHost.NewDataDir(), JobHost.LoginGuideOff(user).Concat(commands).ToArray());
        shows = output.Split("> show").Skip(1).ToArray();
        return output;
    }

    // Tapping a hero without enough soul stones opens the stone's "where to get" window: the stone, the count
    // held and needed, and the level that drops it (still locked); its back button closes it.
    [Fact]
    public void WhereToGetSoulStones()
    {
        string user = JobHost.Seed("stone", p => { });
        string way = "/UIRoot/HeroListWnd(Clone)/HeroStoneWay(Clone)";
        string output = Play(user, out string[] shows, HeroBtn, "wait 2", "click \"" + ListItem + "/UnSummon\"", "wait 2", "show",
            "click \"" + way + "/BackBtn\"", "wait 1", "show");

        Assert.DoesNotContain("Exception", output);
        Assert.Contains("Name \"弓箭手灵魂石\"", shows[0]);
        Assert.Contains("Num \"(0/10)\"", shows[0]);
        Assert.Contains("FbName \"64强赛\"", shows[0]);
        Assert.Contains("ChapControl \"未解锁\"", shows[0]);
        Assert.DoesNotContain("HeroStoneWay", shows[1]);
    }

    // The hero window's detail button opens the detail window (properties and radar); tapping the 3-D model
    // plays its click animations; the detail window closes and opens again.
    [Fact]
    public void HeroDetail()
    {
        string user = JobHost.Seed("detail", p => { });
        string output = Play(user, out string[] shows, HeroBtn, "wait 2", "click \"" + ListItem + "/Summon\"", "wait 2",
            "click \"" + Main + "/DetailBtn\"", "wait 1", "show", "click \"" + Main + "/HeroDetailWnd/CloseBtn\"", "wait 1", "show",
            "click \"" + Main + "/HeroImg\"", "wait 4", "click \"" + Main + "/DetailBtn\"", "wait 1", "show");

        Assert.DoesNotContain("Exception", output);
        string wnd = shows[0].Substring(shows[0].IndexOf("HeroDetailWnd"));
        Assert.Contains("Name \"剑士\"", wnd);
        Assert.Contains("HP \"200.0\"", wnd);
        Assert.Contains("AttackWay \"近战\"", wnd);
        Assert.Contains("Block", wnd);
        Assert.DoesNotContain("HeroDetailWnd", shows[1]);
        Assert.Contains("HeroDetailWnd", shows[2]);
    }

    // The advance's 皮靴 and 护符, made by no recipe, list the levels that drop them (FbItemAwardCfg). Crafting
    // 铁剑 lacks 铁块: its "where to get" lists the level that drops it; tapping the level leaves the hero screens for
    // the select-level screen with that level marked and the item wanted shown.
    [Fact]
    public void WhereToGetJumpsToLevel()
    {
        string user = JobHost.Seed("way", p => { });
        string complex = "/UIRoot/EquipWnd(Clone)/ComplexWnd(Clone)", obtain = "click \"/UIRoot/EquipWnd(Clone)/Chip/ObtainBtn\"";
        string output = Play(user, out string[] shows, HeroBtn, "wait 2", "click \"" + ListItem + "/Summon\"", "wait 2",
            "click \"" + Main + "/Equips/Equip3\"", "wait 1", obtain, "wait 2", "show", "click \"" + complex + "/ReturnBtn\"", "wait 1",
            "click \"" + Main + "/Equips/Equip4\"", "wait 1", obtain, "wait 2", "show", "click \"" + complex + "/ReturnBtn\"", "wait 1",
            "click \"" + Main + "/Equips/Equip1\"", "wait 1", obtain, "wait 2",
            "click \"" + complex + "/ComplexMidWnd(Clone)/Chips/ComplexItem(Clone)\"", "wait 2", "show",
            "click \"" + complex + "/ComplexWayWnd(Clone)/Ways/ComplexWayItem(Clone)\"", "wait 6", "show");

        Assert.DoesNotContain("Exception", output);
        Assert.Matches("Name \"皮靴\"(.|\n)*FbName \"海选赛\"", shows[0].Substring(shows[0].IndexOf("ComplexWayWnd")));
        Assert.Matches("Name \"护符\"(.|\n)*FbName \"64强赛\"", shows[1].Substring(shows[1].IndexOf("ComplexWayWnd")));
        string way = shows[2].Substring(shows[2].IndexOf("ComplexWayWnd"));
        Assert.Contains("Name \"铁块\"", way);
        Assert.Contains("FbName \"海选赛\"", way);
        Assert.Contains("ChapControl \"\"", way);
        Assert.DoesNotContain("HeroMainWnd", shows[3]);
        string level = shows[3].Substring(shows[3].IndexOf("1_1"));
        Assert.Contains("SkipGuideMark(Clone)", level.Substring(0, level.IndexOf("1_2")));
        Assert.Contains("CountLabel \"0/3\"", shows[3]);
    }

    // The enchant levels the server sends at login show as stars on each equipped piece of the chosen hero,
    // at any stage a hero reaches (3 and 5 here).
    [Fact]
    public void EnchantStarsShown()
    {
        string user = JobHost.Seed("enchant", p =>
        {
            p.Heroes[0].Equips[1] = "铁剑"; p.Heroes[0].Equips[2] = "皮甲";
            p.Heroes[0].Enchants["铁剑"] = 2; p.Heroes[0].Stage = 3;
            p.Heroes.Add(new Hero { Name = "弓箭手", Stage = 5, Enchants = { ["皮甲"] = 1 } });
        });
        string w = City + "/EnchantWnd";
        string output = Play(user, out string[] shows, "click " + City + "/Menu/EnchantBtn", "wait 0.5", "click " + w + "/ChooseBtn", "wait 1",
            "click " + w + "/HeroList/Grid/剑士", "wait 0.5", "show");

        Assert.DoesNotContain("Exception", output);
        string equip = shows[0].Substring(shows[0].IndexOf("    Equip"));
        string slot1 = equip.Substring(0, equip.IndexOf("Slot2"));
        string slot2 = equip.Substring(equip.IndexOf("Slot2"));
        Assert.Contains("Img <铁剑>", slot1);
        Assert.Contains("2 <star>", slot1);
        Assert.DoesNotContain("3 <star>", slot1);
        Assert.Contains("Img <皮甲>", slot2);
        Assert.DoesNotContain("<star>", slot2.Substring(0, slot2.IndexOf("Slot3") < 0 ? slot2.Length : slot2.IndexOf("Slot3")));
    }

    // The exp window offers the bag's consumables, the first (a stamina potion) chosen: fed to the hero it gives
    // no exp. The second and third of the same-named item cells (the Player's click <path> <n>) are exp potions:
    // each fed gives its own exp (60, then 120: level 1 -> 3).
    [Fact]
    public void TwoExpItems()
    {
        string user = JobHost.Seed("exp2", p => { p.Level = 10; p.AddItem("经验药水", 1, 2); p.AddItem("中经验药水", 1, 2); });
        const string Wnd = "/UIRoot/HeroAddExpWnd(Clone)";
        const string Item = "click \"" + Wnd + "/Items/Grid/BagItemName(Clone)\" ", Feed = "click \"" + Wnd + "/ScrollView/Grid/HeroExp(Clone)\"";
        string output = Play(user, out string[] shows, HeroBtn, "wait 2", "click \"" + ListItem + "/Summon\"", "wait 2",
            "click \"" + Main + "/EatFoodBtn\"", "wait 1", Feed, "wait 2", "show", Item + 2, "wait 0.5", Feed, "wait 2", "show",
            Item + 3, "wait 0.5", Feed, "wait 2", "show");

        Assert.DoesNotContain("Exception", output);
        string[] hero = shows.Select(w => w.Substring(w.IndexOf("HeroExp(Clone)"))).ToArray();
        Assert.Contains("Level \"1\"", hero[0]);
        Assert.Contains("Level \"2\"", hero[1]);
        Assert.Contains("Level \"3\"", hero[2]);
        Player p = JobHost.State(user);
        Assert.Equal(new[] { 3, 1, 1 }, new[] { "小体力药水", "经验药水", "中经验药水" }.Select(p.ItemCount));
        Assert.Equal((3, 30), (p.FindHero("剑士").Level, p.FindHero("剑士").Exp));
    }
}
