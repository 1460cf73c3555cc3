using System.Linq;
using Xunit;

// The Player boots the game to the login screen while the login-screen demo battle runs behind it.
public class StartTests
{
    [Fact]
    public void BootsToLoginScreenWithDemoBattleBehindIt()
    {
        string screen = JobHost.Play(JobHost.NewDataDir(), "wait 8", "show");

        Assert.Contains("CurrentServer \"当前服：LocalServer\"", screen);   // first line of etc/GacServerList
        Assert.Contains("Account []", screen);
        Assert.Contains("LoginBtn", screen);
        Assert.DoesNotContain("[Exception]", screen);
        // Pooled demo units (BattleShowCfg: two a side, 24 apart) ...
        Assert.True(screen.Split('\n').Count(l => l.StartsWith("Swordsman_")) >= 4, screen);
        // ... have walked into reach and hit each other: hit effects stand in the scene.
        Assert.Contains("\nHit\n", screen);
    }
}
