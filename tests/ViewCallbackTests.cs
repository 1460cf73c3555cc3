// Jobs reached only through callbacks a view sets (UIButton.onClick = path:Component.Method): each run from
// the program's start (the Player in a child process) against the server stand-in, from the main city.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Xunit;

public class ViewCallbackTests
{
    const string City = "/UIRoot/mainline/mainlineScene";

    static string Play(string job, params string[] commands)
    {
        List<string> all = new List<string>(GuideFlowJobTests.LoginGuideOff(job + Guid.NewGuid().ToString("N").Substring(0, 10)));
        all.AddRange(commands);
        return JobHost.Play(JobHost.NewDataDir(), all.ToArray());
    }

    // J28: the main city's ball button (a copy of the view, so its callback must reach the copy's
    // SCR_MainLineWndMgr) asks the server for the board; a drop falls into a hole and wins its prize;
    // closing the prize asks for the board again: one coin fewer, its countdown running.
    [Fact]
    public void BallGameDropWinsAPrize()
    {
        string bg = City + "/BallGameBg(Clone)";
        string[] shows = Play("ball", "click " + City + "/Activities/BallGame", "wait 1", "show",
            "click " + bg + "/StartBtn", "wait 5", "show", "click /UIRoot/BallGameAward(Clone)/OkBtn", "wait 1", "show")
            .Split("> show");
        Assert.Contains("RestAwardTime \"05:00:00\"", shows[1]);
        Assert.Equal(8, shows[1].Split("HoleAward(Clone)").Length - 1);
        Assert.Contains("AwardItem(Clone)", shows[2]);
        Assert.DoesNotContain("BallGameAward(Clone)", shows[3]);     // its OK button closed the copy
        Assert.Contains("GoldTime \"金币", shows[3]);
        Assert.Contains("Gold3", shows[3]);
        Assert.DoesNotContain("Gold4", shows[3]);
        Assert.Equal(7, shows[3].Split("HoleAward(Clone)").Length - 1);
    }

    // J19: the menu's enchant button opens the main city's enchant window (the copy's), its hero list
    // shows the player's heroes; picking one shows that hero and asks for an equipment; back closes it.
    [Fact]
    public void EnchantWindowPicksAHero()
    {
        string w = City + "/EnchantWnd";
        string[] shows = Play("ench", "click " + City + "/Menu/EnchantBtn", "wait 0.5", "click " + w + "/ChooseBtn", "wait 1",
            "click " + w + "/HeroList/Grid/剑士", "wait 0.5", "show", "click " + w + "/BackBtn", "wait 0.5", "show").Split("> show");
        Assert.Contains("Name \"剑士\"", shows[1]);
        Assert.Contains("Tip \"请选择装备\"", shows[1]);
        Assert.DoesNotContain("EnchantWnd", shows[2]);
    }

    // J25: a placed player (青铜) picks a hero and fights: the check panel shows the opponent; its 换对手
    // button asks for another one, its 挑战 button leaves the city for the ladder's battle field.
    [Fact]
    public void PVPCheckButtonsChangeAndChallenge()
    {
        JobHost.StartServer();
        string user = "pvpc" + Guid.NewGuid().ToString("N").Substring(0, 10);
        lock (Store.Lock)
        {
            Player p = Store.Template.Copy();
            p.PVPGuideNum = 3; p.PVPLevel = 1; p.PVPAwardLevel = 1; p.PVPAwardPos = 201; p.PVPScore = 120;
            string md5 = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes("secret")));
            Store.Accounts[user] = new Account { PasswordMD5 = md5, Player = p };
        }
        string sel = City + "/SelectHero(Clone)", check = City + "/PVPCheckPanel(Clone)";
        string[] shows = JobHost.Play(JobHost.NewDataDir(), GuideFlowJobTests.LoginGuideOff(user).Concat(new[] { "click " + City + "/Menu/PVPBtn", "wait 2",
            "click /PVP3DUI(Clone)/PVPPanel/FightBtn", "wait 1.5", "click " + sel + "/Unlocked/Grid/Row1/Grid/U0", "wait 0.5",
            "click " + sel + "/FightBtn", "wait 1", "click " + check + "/ChangeBtn", "wait 1", "show",
            "click " + check + "/FightBtn", "wait 3", "show" }).ToArray()).Split("> show");
        Assert.Contains("PVPCheckPanel(Clone)", shows[1]); // after 换对手 the panel stays: its opponent is a robot or a player other tests placed
        Assert.DoesNotContain("PVPCheckPanel", shows[2]);
        Assert.Contains("battleScene", shows[2]);
    }
}
