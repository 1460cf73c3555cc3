// Stand-in for the Unity editor's part in the editor tools, and no more: `dotnet run --project stubs/Editor --
// [model clip key frame]` lays out a temporary folder as the editor's project (Assets = a copy of 001_GameLogic's
// Resources), saves one clip's keyframe there as the editor's keyframe window does (CSAniKeyframeXML.UpdateActionXML;
// by default the game's own Swordsman@attack01 hit at frame 10), opens an object carrying the two tools
// (SCR_CreateEffectPrefabXml, SCR_InspectAniKeyXml), runs a frame, prints the files they wrote and what the check
// logged, then deletes the folder: the repo is left as it was.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using GameLogic.Config.AniKeyframe;
using TestTools.AniKeyframe;

public static class EditorProgram
{
    public static int Main(string[] args)
    {
        string model = args.Length > 0 ? args[0] : "Swordsman", clip = args.Length > 1 ? args[1] : "Swordsman@attack01";
        string key = args.Length > 2 ? args[2] : "hit";
        int frame = args.Length > 3 ? int.Parse(args[3]) : 10;

        DirectoryInfo repo = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(repo.FullName, "001_GameLogic"))) repo = repo.Parent;
        string project = Path.Combine(Path.GetTempPath(), "editor-project-" + Guid.NewGuid().ToString("N"));
        string resources = Path.Combine(repo.FullName, "001_GameLogic", "Resources");
        foreach (string f in Directory.GetFiles(resources, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(project, "001_GameLogic", "Resources", Path.GetRelativePath(resources, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        Directory.CreateSymbolicLink(Path.Combine(project, "Assets"), Path.Combine(project, "001_GameLogic"));
        Directory.SetCurrentDirectory(project);
        try
        {
            int found = 0;
            Application.RegisterLogCallback((text, stack, type) => { if (type != LogType.Log) found++; });
            CSAniKeyframeXML.UpdateActionXML(new CSAniKeyframeCfg(model, clip.Replace("@", ""),
                new List<CSAniActionData> { new CSAniActionData(key, frame) }));
            GameObject tools = new GameObject("EditorTools");
            tools.AddComponent<SCR_CreateEffectPrefabXml>();
            tools.AddComponent<SCR_InspectAniKeyXml>();
            Runtime.Step(Runtime.FrameStep);
            foreach (string written in new[] { "Assets/Resources/XMLs/Action_" + model + ".xml", "Assets/Resources/XMLs/EffectPrefabInfo.xml" })
                Console.WriteLine(written + ":\n" + (File.Exists(written) ? File.ReadAllText(written) : "(not written)"));
            Console.WriteLine("Checked Assets/Resources/XMLs/Action_*.xml against AniKeyframe/AniEventEffectCfg: " + found + " finding(s)");
        }
        finally
        {
            Directory.SetCurrentDirectory(repo.FullName);
            Directory.Delete(project, true);
        }
        return 0;
    }
}
