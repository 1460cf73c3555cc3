// J35 (kicked) and J36 (audio): the Player from its start against the game server stand-in.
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

    // A second Player takes the account over: the first is logged out to the login screen and stays there,
    // with no reconnect of its own (which would log in again and be asked to force the login).
    [Fact]
    public async Task KickedByAForceLogin_StaysOnTheLoginScreen()
    {
        string user = "la" + Guid.NewGuid().ToString("N").Substring(0, 12);
        Task<string> first = Task.Run(() => JobHost.Play(JobHost.NewDataDir(), Then(JobHost.Login(user), "wait 16", "show")));
        JobHost.Play(JobHost.NewDataDir(), Then(new[] { "wait 6" }, Then(JobHost.Login(user), "click /LoginUIRoot/ForceLoginPanel/Bg/OkBtn", "wait 1")));
        string output = await first;
        string screen = LastScreen(output);
        Assert.Contains("LoginUIRoot", screen);
        Assert.DoesNotContain("ForceLoginPanel", screen);
        Assert.DoesNotContain("Exception", output);
    }
}
