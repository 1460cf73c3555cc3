// The hero jobs (jobs.md J13..J21) from the program's start: log in, open the hero list from the main city's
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
        JobHost.StartServer();
        string user = prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        lock (Store.Lock)
        {
            Player p = Store.Template.Copy();
            foreach (var it in items)
                p.AddItem(it.name, it.type, it.count);
            change(p);
            string md5 = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes("secret")));
            Store.Accounts[user] = new Account { PasswordMD5 = md5, Player = p };
        }
        return user;
    }

    static Player State(string user)
    {
        lock (Store.Lock) return Store.Accounts[user].Player;
    }

    /// <summary>The screens the Player printed, one per show.</summary>
    static string[] Play(string user, params string[] commands)
    {
        string output = JobHost.Play(JobHost.NewDataDir(), JobHost.Login(user).Concat(commands).ToArray());
        return output.Split("> show").Skip(1).ToArray();
    }

    // J13: the hero list offers the hero whose soul stones suffice; a tap summons it, the new hero is shown
    // and the list then has it among the summoned heroes.
    [Fact]
    public void J13_HeroList_SummonHeroFromSoulStones()
    {
        string user = Seed("summon", ("弓箭手灵魂石", 3, 12));
        string[] screens = Play(user, HeroBtn, "wait 2", "show",
            "click \"" + ListItem + "/UnSummon\"", "wait 2", "show");

        Assert.Contains("Name \"弓箭手\"", screens[0]);
        Assert.Contains("Label \"12/10\"", screens[0]);
        Assert.Contains("HeroShow(Clone)", screens[1]);
        Assert.DoesNotContain("UnSummon", screens[1]);
        Assert.NotNull(State(user).FindHero("弓箭手"));
        Assert.Equal(2, State(user).ItemCount("弓箭手灵魂石"));
    }

    // J14: a summoned hero's entry opens the hero window: name, stage and quality, fighting power, stars and
    // the 3-D model on the show spot.
    [Fact]
    public void J14_HeroDetail_ShowsPropertiesAndModel()
    {
        string user = Seed("detail");
        string[] screens = Play(user, HeroBtn, "wait 2", "click \"" + ListItem + "/Summon\"", "wait 2", "show");

        string wnd = screens[0].Substring(screens[0].IndexOf("HeroMainWnd(Clone)"));
        Assert.Contains("Name \"剑士\"", wnd);
        Assert.Contains("StageDesc \"1阶白色品质+0\"", wnd);
        Assert.Contains("Power \"2300\"", wnd);
        Assert.Contains("SwordsmanShow(Clone)", wnd);
    }

    // J15: with the soul stones for the next star the rising-star button raises the hero a star; the result
    // window shows the properties before and after, and the hero window then shows two stars.
    [Fact]
    public void J15_RisingStar_SpendsSoulStonesForTheNextStar()
    {
        string user = Seed("star", ("剑士灵魂石", 3, 25));
        string[] screens = Play(user, HeroBtn, "wait 2", "click \"" + ListItem + "/Summon\"", "wait 2",
            "click \"/UIRoot/HeroMainWnd(Clone)/RisingStarBtn\"", "wait 4", "show",
            "click \"/UIRoot/UpgradeWnd(Clone)/Background\"", "click \"/UIRoot/UpgradeWnd(Clone)/Background\"", "wait 1", "show");

        Assert.Contains("Pre \"200.0\"", screens[0]);
        Assert.Contains("End \"220.0\"", screens[0]);
        Assert.DoesNotContain("UpgradeWnd", screens[1]);
        Assert.Contains("Gold2 <", screens[1]);
        Assert.Equal(2, State(user).FindHero("剑士").Star);
        Assert.Equal(5, State(user).ItemCount("剑士灵魂石"));
    }

    // J20: without skill points the upgrade tap offers points for diamonds; bought, a tap raises the hero's first
    // skill a level for its gold.
    [Fact]
    public void J20_SkillUpgrade_AfterBuyingSkillPoints()
    {
        string user = Seed("skill", p => { p.SkillPoints = 0; p.Heroes[0].Level = 3; });
        const string Upgrade = "click \"/UIRoot/HeroMainWnd(Clone)/Skill/Skill1/Upgrade\"";
        string[] screens = Play(user, HeroBtn, "wait 2", "click \"" + ListItem + "/Summon\"", "wait 2", Upgrade, "wait 1", "show",
            "click \"/UIRoot/HeroMainWnd(Clone)/BuySkillPointWnd(Clone)/OKBtn\"", "wait 1", Upgrade, "wait 1", "show");

        Assert.Contains("Des \"确定使用20钻石兑换10技能点\"", screens[0]);
        Assert.Contains("Name \"剑士技能1 LV 2\"", screens[1]);
        Assert.Contains("Con \"剩余技能点:9", screens[1]);
        Assert.Equal(2, State(user).SkillLevels["剑士1"]);
        Assert.Equal(80, State(user).Diamond);
        Assert.Equal(990, State(user).Gold);
    }

    // J21: the hero window's food button opens the exp window; tapping the hero feeds it the chosen exp item and
    // the hero levels up (60 exp over the 50 of level 1), in the window and in the hero window after it.
    [Fact]
    public void J21_HeroExp_FeedExpItem()
    {
        string user = Seed("exp", p => p.Level = 5, ("经验药水", 1, 5));
        const string Wnd = "/UIRoot/HeroAddExpWnd(Clone)";
        string[] screens = Play(user, HeroBtn, "wait 2", "click \"" + ListItem + "/Summon\"", "wait 2",
            "click \"/UIRoot/HeroMainWnd(Clone)/EatFoodBtn\"", "wait 1", "click \"" + Wnd + "/ScrollView/Grid/HeroExp(Clone)\"", "wait 2", "show",
            "click \"" + Wnd + "/ExitBtn\"", "wait 1", "show");

        Assert.Contains("Num \"4\"", screens[0]);
        Assert.Contains("Level \"2\"", screens[0]);
        Assert.Contains("Exp \"10/100\"", screens[1]);
        Assert.Equal(2, State(user).FindHero("剑士").Level);
        Assert.Equal(4, State(user).ItemCount("经验药水"));
    }
}
