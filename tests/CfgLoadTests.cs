using System.IO;
using GameEngine.Loader;
using Xunit;

// The config table loader that every CS*Cfg class rests on, over a real table of the game.
[Collection("In-process runtime")]
public class CfgLoadTests
{
    [Fact]
    public void LoadsRealTableByHeaderAndSkipsEmptyRows()
    {
        string file = Path.Combine(UnityEngine.Application.dataPath, "Resources/Cfg/Tgt/Scene/BattleValueCfg.txt");
        string[] lines = File.ReadAllText(file).Split(new[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
        string[] first = lines[1].Split('\t');

        var rows = CSCfgLoad.LoadTxtData("Scene/BattleValueCfg");
        Assert.Equal(lines.Length, rows.Count);
        Assert.Equal(first[1], rows[1]["Value"]);
        Assert.Same(rows, CSCfgLoad.LoadTxtData("Scene/BattleValueCfg"));

        // The text path (bundles) reads the same rows and passes over an empty one.
        var fromText = CSCfgLoad.GetResStringDiy(string.Join("\r\n", lines[0], lines[1], "", lines[2]));
        Assert.Equal(3, fromText.Count);
        Assert.Equal(first[0], fromText[1]["Name"]);
    }
}
