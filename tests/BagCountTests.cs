using GameLogic.InitData;
using Xunit;

// The bag's per-item totals that the equipment, exp and item windows read (CSInitHeroData.GetBagItemCount).
[Collection("In-process runtime")]
public class BagCountTests
{
    // One item in two grids counts both; a grid's new count replaces that grid's part of the total.
    [Fact]
    public void ItemInTwoGridsCountsBothGrids()
    {
        TestHost.Boot();
        CSInitHeroData.ClearData();
        CSInitHeroData.InitPlayerBagBegin(0, 6, "铁矿石", 5);
        CSInitHeroData.InitPlayerBagBegin(1, 6, "铁矿石", 3);
        Assert.Equal(8, CSInitHeroData.GetBagItemCount("铁矿石"));
        CSInitHeroData.InitPlayerBagBegin(1, 6, "铁矿石", 1);
        Assert.Equal(6, CSInitHeroData.GetBagItemCount("铁矿石"));
    }
}
