// Jobs reached only through callbacks a view sets (UIButton.onClick = path:Component.Method): each run from
// the program's start (the Player in a child process) against the server stand-in, from the main city.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using System.Text.RegularExpressions;
using Xunit;

public class ViewCallbackTests
{
    const string City = "/UIRoot/mainline/mainlineScene";

    static string Play(string job, params string[] commands)
    {
        List<string> all = new List<string>(JobHost.LoginGuideOff(job + Guid.NewGuid().ToString("N").Substring(0, 10)));
        all.AddRange(commands);
        return JobHost.Play(JobHost.NewDataDir(), all.ToArray());
    }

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

    // A placed player (青铜) picks a hero and fights: the check panel shows the opponent; its 换对手
    // button asks for another one, its 挑战 button leaves the city for the ladder's battle field.
    [Fact]
    public void PVPCheckButtonsChangeAndChallenge()
    {
        Action<Player> placed = p => { p.PVPGuideNum = 3; p.PVPLevel = 1; p.PVPAwardLevel = 1; p.PVPAwardPos = 201; };
        JobHost.Seed("pvpo", p => { placed(p); p.PVPScore = 110; });
        JobHost.Seed("pvpo", p => { placed(p); p.PVPScore = 100; });
        string user = JobHost.Seed("pvpc", p => { placed(p); p.PVPScore = 115; });
        string sel = City + "/SelectHero(Clone)", check = City + "/PVPCheckPanel(Clone)";
        string[] shows = JobHost.Play(JobHost.NewDataDir(), JobHost.LoginGuideOff(user).Concat(new[] { "click " + City + "/Menu/PVPBtn", "wait 2",
            "click /PVP3DUI(Clone)/PVPPanel/FightBtn", "wait 1.5", "click " + City + "/SelectCounsellor(Clone)/Bg/Counsellor(Clone)/Photo", "wait 0.2", "click " + City + "/SelectCounsellor(Clone)/OKBtn", "wait 1",
            "click " + sel + "/Unlocked/Grid/Row1/Grid/U0", "wait 0.5", "click " + sel + "/FightBtn", "wait 1", "show",
            "click " + check + "/ChangeBtn", "wait 1", "show", "click " + check + "/FightBtn", "wait 3", "show" }).ToArray()).Split("> show");
        string before = Regex.Match(shows[1], "Enemy\n(?:.*\n)*?\\s+Name \"([^\"]*)\"").Groups[1].Value;
        string after = Regex.Match(shows[2], "Enemy\n(?:.*\n)*?\\s+Name \"([^\"]*)\"").Groups[1].Value;
        Assert.NotEqual("", before);
        Assert.NotEqual("", after);
        Assert.NotEqual(before, after);                     // 换对手 brought another opponent
        Assert.DoesNotContain("PVPCheckPanel", shows[3]);
        Assert.Contains("battleScene", shows[3]);
    }
}
