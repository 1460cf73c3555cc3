// Jobs of the player's figures, bag, shop, cards, tasks, achievements, login rewards, CD key, settings
// and audio: each run from the program's start (the Player in a child process) against the server
// stand-in, from the main city, as a user would.
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class MetaJobTests
{
    const string City = "/UIRoot/mainline/mainlineScene";

    static string User(string job)
    {
        return job + Guid.NewGuid().ToString("N").Substring(0, 10);
    }

    static string Play(string job, params string[] commands)
    {
        List<string> all = new List<string>(JobHost.LoginGuideOff(User(job)));
        all.AddRange(commands);
        return JobHost.Play(JobHost.NewDataDir(), all.ToArray());
    }

    // Buy gold and stamina with diamonds (UserBuyGoldCfg / UserBuyPowerCfg row 1); recharge shows its toast.
    [Fact]
    public void BuyGoldAndStaminaAndRechargeToast()
    {
        string p = City + "/PlayerInfo";
        string screen = Play("gold",
            "click " + p + "/Gold/BuyBtn", "wait 1", "click /UIRoot/BuyTokenWnd(Clone)/OKBtn", "wait 1",
            "click " + p + "/Power/BuyBtn", "wait 1", "click /UIRoot/BuyTokenWnd(Clone)/OKBtn", "wait 1",
            "click " + p + "/Diamond/BuyBtn", "wait 1", "click /UIRoot/ConfirmWnd(Clone)/NormalOK", "wait 0.5", "show");
        Assert.Contains("Value \"2,000\"", screen);     // 1000 + 1000 gold
        Assert.Contains("Value \"40\"", screen);        // 100 - 10 - 50 diamonds
        Assert.Contains("Value \"180/62\"", screen);    // 60 + 120 stamina
        Assert.Contains("现为内测阶段暂不提供充值功能", screen);
    }

    // A CD key from stubs/GameServer/cdkeys.txt (kind 1) gives its CDKeyRewardCfg items, shown in the reward window.
    [Fact]
    public void CDKeyGivesItsAward()
    {
        string w = City + "/CDKeyWnd(Clone)";
        string screen = Play("cdkey", "click " + City + "/Menu/CDKeyBtn", "wait 0.5", "type " + w + "/Input WELCOME2026",
            "click " + w + "/OKBtn", "wait 1.5", "show");
        Assert.Contains("Icon <钻石>", screen);
        Assert.Contains("Value \"6,000\"", screen);   // 1000 + 5000 gold
        Assert.Contains("Value \"200\"", screen);     // 100 + 100 diamonds
    }

    // Level 1 meets 初出茅庐 (主角等级 [1]); claiming it gives 20 diamonds and it leaves the list.
    [Fact]
    public void ClaimAchievement()
    {
        string w = City + "/AchievementWnd(Clone)/ItemPanel/Grid";
        string screen = Play("ach", "click " + City + "/Menu/AchievementBtn", "wait 1", "show",
            "click " + w + "/Guide_AchieveItem0/Guide_AchieveItemGetBtn0", "wait 1.5", "show");
        int claim = screen.LastIndexOf("> show");
        Assert.Contains("Name \"初出茅庐\"", screen.Substring(0, claim));
        Assert.DoesNotContain("Name \"初出茅庐\"", screen.Substring(claim));
        Assert.Contains("Value \"120\"", screen.Substring(claim));
        Assert.Contains("RewardWnd(Clone)", screen.Substring(claim));
    }

    // A hero skill at level 10 (sent at login) meets 兵种技能10级 (兵种技能等级 [10,1]), which can then be claimed.
    [Fact]
    public void SkillLevelAchievementCanBeClaimed()
    {
        string user = JobHost.Seed("achskill", p => p.SkillLevels["剑士1"] = 10);
        string screen = JobHost.Play(JobHost.NewDataDir(), JobHost.LoginGuideOff(user)
            .Concat(new[] { "click " + City + "/Menu/AchievementBtn", "wait 1", "show" }).ToArray());
        Assert.Contains("Name \"兵种技能10级\"", screen);
    }

    // The settings window opens from the menu with its selections (read from the local saves) and closes.
    [Fact]
    public void SettingsWindowOpensAndCloses()
    {
        string screen = Play("set", "click " + City + "/Menu/SetBtn", "wait 0.5", "show", "click /UIRoot/SetWnd(Clone)/CloseBtn", "wait 0.5", "show");
        int close = screen.LastIndexOf("> show");
        Assert.Contains("SetWnd(Clone)", screen.Substring(0, close));
        Assert.Contains("Thumb <thumb>", screen.Substring(0, close));
        Assert.DoesNotContain("SetWnd(Clone)", screen.Substring(close));
    }

    // The bag lists the starting items (stubs/GameServer/player.json); a stamina potion is used, the ore sold.
    [Fact]
    public void BagUseAndSell()
    {
        string b = City + "/BagWnd(Clone)", item = b + "/Content/Panel/Grid/BagItem(Clone)";
        string screen = Play("bag", "click " + City + "/Menu/BagBtn", "wait 0.5", "click " + item, "wait 0.3",
            "click " + b + "/ItemShow/UseBtn", "wait 0.5",
            "click " + b + "/Menu/Rune", "wait 0.3", "click " + item, "wait 0.3", "click " + b + "/ItemShow/SellBtn", "wait 0.3",
            "click " + b + "/Sell/SellBtn", "wait 0.5", "click " + b + "/Menu/All", "wait 0.3", "show");
        Assert.Contains("Value \"90/62\"", screen);    // 60 + 30 stamina
        Assert.Contains("Value \"1,050\"", screen);    // 5 ore sold at 10
        Assert.Contains("Count \"2\"", screen);        // 3 potions, 1 used
        Assert.DoesNotContain("Icon <item_iron>", screen);
    }

    // A new account collects the first day's login reward (AddupLoginAwardCfg index 1) and the day turns grey.
    [Fact]
    public void CollectAddupLoginReward()
    {
        string w = City + "/AddupLoginWnd(Clone)";
        string screen = Play("addup", "click " + City + "/Menu/AddupLoginBtn", "wait 0.5", "click " + w + "/CollectBtn", "wait 1.5", "show");
        Assert.Contains("Icon <day1_gray>", screen);
        Assert.Contains("Value \"2,000\"", screen);   // 1000 + 1000 gold
        Assert.Contains("Value \"150\"", screen);     // 100 + 50 diamonds
        Assert.Contains("RewardWnd(Clone)", screen);
    }

    static string[] Salvage()
    {
        string c = City + "/DrawCardWnd(Clone)/CardWnd";
        return new[] { "click " + City + "/Menu/SalvageBtn", "wait 0.5", "click " + City + "/ShowCardWnd(Clone)/EnterGame", "wait 1.5",
                       "click " + c + "/Dialog", "wait 0.5", "click " + c + "/HelpBtn", "wait 0.5", "click " + c + "/PromptBox/OkBtn", "wait 1" };
    }

    // The salvage field floats the DrawCardCfg items; throwing the lifebuoy spends the starting ticket, the server picks
    // the winner, the race runs and the winner is shown.
    [Fact]
    public void SalvageThrowSpendsTicket()
    {
        List<string> cmds = new List<string> { "click " + City + "/Menu/SalvageBtn", "wait 0.5", "click " + City + "/ShowCardWnd(Clone)/EnterGame", "wait 1.5", "show" };
        cmds.AddRange(Salvage().Skip(4));
        cmds.AddRange(new[] { "show", "wait 2", "show", "wait 13", "show" });
        string screen = Play("salvage", cmds.ToArray());
        int thrown = screen.IndexOf("> show", screen.IndexOf("> show") + 1), raced = screen.LastIndexOf("> show");
        Assert.Contains("Ticket \"1\"", screen.Substring(0, thrown));
        Assert.Contains("Card <item_iron>", screen.Substring(0, thrown));
        Assert.Contains("LifeShadow(Clone)", screen.Substring(thrown, raced - thrown));   // ReturnCardInfo named a winner
        Assert.DoesNotContain("Ticket \"", screen.Substring(thrown));
        Assert.DoesNotContain("网络连接中", screen.Substring(thrown));                      // the bag update's end closed the wait
        Assert.Contains("HeroShow(Clone)", screen.Substring(raced));                      // the race's winner is shown
    }

    // A salvage completes 深海捞宝; its memo's receive button gives 打捞券 and 500 gold, and unlocks the first chest.
    [Fact]
    public void ReceiveDailyTask()
    {
        List<string> cmds = new List<string>(Salvage());
        cmds.AddRange(new[] { "click " + City + "/DrawCardWnd(Clone)/CardWnd/CloseBtn", "wait 0.5", "click " + City + "/Menu/DayTaskBtn", "wait 2.5",
            "click " + City + "/DayTaskWnd(Clone)/MemoScroll/Grid/MemoPanel(Clone)/Grid/Memo(Clone)/Task/ReceiveBtn", "wait 1.5", "show" });
        string screen = Play("task", cmds.ToArray());
        Assert.Contains("Content \"进行1次打捞\"", screen);
        Assert.Contains("Value \"1,500\"", screen);
        Assert.Contains("Ticket \"1\"", screen);
        Assert.Contains("RewardWnd(Clone)", screen);
        Assert.Contains("Icon <box>", screen);   // the open window's chest row: box 1 (1 task paid) is unlocked
        Assert.Contains("CompleteNum \"1\"", screen);
    }

    // An empty CD key is refused by the client itself (SCR_CDKeyMgr.DoCollect), with no request.
    [Fact]
    public void EmptyCDKeyIsRefused()
    {
        string w = City + "/CDKeyWnd(Clone)";
        string screen = Play("badkey", "click " + City + "/Menu/CDKeyBtn", "wait 0.5", "click " + w + "/OKBtn", "wait 0.8", "show");
        Assert.Contains("Label \"兑换码不能为空\"", screen);
        Assert.DoesNotContain("RewardWnd(Clone)", screen);
    }
}
