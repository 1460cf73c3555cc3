using GameLogic.Scene.selectLevelScene.card;
using Xunit;

// The salvage race (SCR_lifeRing): the winner runs a project of list C, and every other card gets a project by the
// winner's stage-7 time.
[Collection("In-process runtime")]
public class CardDrawTests
{
    // DrawCardMoveCfg's project 6 has the slowest speeds and so the longest stage-7 time; it is in list C (under
    // MainLineValueCfg's C类赢家用时最大值 60), so the winner can draw it.
    [Fact]
    public void SlowestWinnerProjectStillGivesTheOthersAProject()
    {
        int project = CSCardMgr.GetProjectByTime(7, 6);
        Assert.InRange(project, 1, 6);
    }
}
