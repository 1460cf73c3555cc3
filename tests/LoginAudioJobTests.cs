// A kicked login and the audio: the Player from its start against the game server stand-in.
using System;
using System.Threading.Tasks;
using Xunit;

public class LoginAudioJobTests
{
    static string[] Then(string[] first, params string[] more)
    {
        string[] all = new string[first.Length + more.Length];
        first.CopyTo(all, 0);
        more.CopyTo(all, first.Length);
        return all;
    }

    static string LastScreen(string output)
    {
        string[] parts = output.Split("> show\n");
        return parts[parts.Length - 1].Split("\n> ")[0];
    }

    // A second Player takes the account over (and stays in): the first is logged out to the login screen and
    // stays there, with no reconnect of its own (which would log in again and be asked to force the login).
    [Fact]
    public async Task KickedByAForceLogin_StaysOnTheLoginScreen()
    {
        string user = "la" + Guid.NewGuid().ToString("N").Substring(0, 12);
        Task<string> first = Task.Run(() => JobHost.Play(JobHost.NewDataDir(), Then(JobHost.Login(user), "wait 16", "show")));
        JobHost.Play(JobHost.NewDataDir(), Then(new[] { "wait 6" }, Then(JobHost.Login(user), "click /LoginUIRoot/ForceLoginPanel/Bg/OkBtn", "wait 12")));
        string output = await first;
        string screen = LastScreen(output);
        Assert.Contains("LoginUIRoot", screen);
        Assert.DoesNotContain("ForceLoginPanel", screen);
        Assert.DoesNotContain("Exception", output);
    }

    // Audio, in one run: a tap on a level the game keeps locked plays nothing of its own, yet is heard as a touch
    // (点击界面响应, clip ClickRight); the battle then plays its field's music (BattleBGM) in a loop.
    [Fact]
    public void ClickSoundOnATouch_AndBattleMusic_AreHeard()
    {
        const string Field = "/UIRoot/selectLevel/selectLevelScene/SelectLevel/Tournament/Field";
        const string Hero = "/UIRoot/SelectHero(Clone)";
        string output = JobHost.Play(JobHost.NewDataDir(), Then(JobHost.Login("la" + Guid.NewGuid().ToString("N").Substring(0, 12)),
            "click /UIRoot/mainline/mainlineScene/Menu/MainlineBtn", "wait 2",
            "click /UIRoot/selectLevel/selectLevelScene/SelectLevel/Tournament/Chapter/ChapterScroll/SelectChapGrid/1", "wait 1", "show",
            "click " + Field + "/FieldsScrollView/LevelGrid/1_2/Child/FieldBtn", "wait 1", "show",
            "click " + Field + "/Fight", "wait 1", "click " + Hero + "/Unlocked/Grid/Row1/Grid/U0", "wait 1",
            "click " + Hero + "/FightBtn", "wait 8", "show"));
        string[] screens = output.Split("> show\n");
        Assert.Equal(4, screens.Length);
        Assert.Contains("\nsound InitGame ClickRight\n", screens[2]);
        Assert.Contains("\nsound BGMusicObj BattleBGM (loop)\n", screens[3]);
    }
}
