// The editor tools, run as the Unity editor ran them: the editor's stand-in (stubs/Editor, in a child
// process) saves a clip's keyframe with CSAniKeyframeXML.UpdateActionXML in a temporary copy of the project and opens
// the object carrying SCR_CreateEffectPrefabXml and SCR_InspectAniKeyXml.
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class EditorToolsJobTests
{
    // A key the table lacks ("strike") in place of the table's "hit": the check names both sides; the repo stays as it was.
    [Fact]
    public void ActionAndEffectXmlAreWrittenAndKeyframesChecked()
    {
        string xmls = Path.Combine(UnityEngine.Application.dataPath, "Resources", "XMLs");
        string action = File.ReadAllText(Path.Combine(xmls, "Action_Swordsman.xml"));
        var psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Editor.dll") + "\" Swordsman Swordsman@attack01 strike 12")
        {
            RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
        };
        string output;
        using (Process p = Process.Start(psi))
        {
            var err = p.StandardError.ReadToEndAsync();
            output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            output += err.Result;
        }
        Assert.Contains("<Swordsmanattack01>\n    <action>\n      <child name=\"strike\" frame=\"12\" />", output.Replace("\r", ""));
        Assert.Contains("<Hit>\n    <LevelM Num=\"20\" />\n    <LevelH Num=\"20\" />\n  </Hit>", output.Replace("\r", ""));
        Assert.Contains("[Warning] Swordsmanattack01动画序列的strike关键帧没有在AniEventEffectCfg.txt表中添加", output);
        Assert.Contains("[Error] Swordsman@attack01动画序列的hit已在配置表中添加，但关键帧没有编辑关键帧", output);
        Assert.Contains("2 finding(s)", output);
        Assert.Equal(action, File.ReadAllText(Path.Combine(xmls, "Action_Swordsman.xml")));
        Assert.False(File.Exists(Path.Combine(xmls, "EffectPrefabInfo.xml")));
    }
}
