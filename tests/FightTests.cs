// The battle logic written for the project's missing classes and members, run through the first
// commit's code that calls it, in the login-screen demo battle (field battleShow).
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FightTests
{
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;

    // A property or field of an object (or of a type, when static), looked up through its base types.
    static object Get(object o, string name)
    {
        object target = o is Type ? null : o;
        for (Type t = o as Type ?? o.GetType(); t != null; t = t.BaseType)
        {
            PropertyInfo p = t.GetProperty(name, All);
            if (p != null && p.GetMethod != null) return p.GetValue(target);
            FieldInfo f = t.GetField(name, All);
            if (f != null) return f.GetValue(target);
        }
        throw new MissingMemberException(name);
    }

    static object Call(object o, string name, params object[] args)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
            if (m != null) return m.Invoke(o, args);
        }
        throw new MissingMethodException(name);
    }

    // The game sets these up once a process (SCR_GameMain.Awake registers the RPCs, SCR_GuideMgr.Start
    // the guides, CSPrefabMgr.Init the first scene); a boot after another one in this process starts
    // from them empty, as a new process does.
    static void Boot()
    {
        GameEngine.NetWork.TCP.CSDataTypePack.GetPackerList().Clear();
        GameEngine.NetWork.TCP.CSDataTypeUnPack.GetUnPackerList().Clear();
        foreach (FieldInfo f in typeof(SCR_GuideMgr).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            if (f.GetValue(null) is IDictionary d) d.Clear();
        Assembly game = typeof(SCR_GuideMgr).Assembly;
        game.GetType("GameLogic.Common.CSPrefabMgr").GetField("ms_bInitialized", All).SetValue(null, false);
        TestHost.Boot();
    }

    static object Team(bool bPlayer)
    {
        Type mgr = typeof(SCR_Dll2Unity).Assembly.GetType("GameLogic.Scene.BattleScene.CSBattleMgr");
        return Get(Get(mgr, "f_instance"), bPlayer ? "f_playerTeam" : "f_enemyTeam");
    }

    // The demo soldiers pick targets through their AI (target hold time from CSActionLimits) and
    // attack them through their attack rule, whose base fields the rules read under their own names:
    // their hits put the "Hit" effect on the screen. A Player of its own, as a new game starts.
    [Fact]
    public void DemoBattle_SoldiersTargetAndHitEachOther()
    {
        string output = JobHost.Play(JobHost.NewDataDir(), "wait 15", "show");
        Assert.Contains("Swordsman", output);
        Assert.Matches("(?m)^Hit$", output);
    }

    // Berserk: CSTeam.InitBuff creates it for an account that owns it; the player base's HP
    // percentage (CSFort.OnPercentageUpdate) starts it once at the BuffCfg threshold, and it ends
    // after the BuffCfg time on the battle's tick wheel, both told to the UI bridge.
    [Fact]
    public void Berserk_StartsOnceAtBaseHpThreshold_AndEndsAfterItsTime()
    {
        Boot();
        TestHost.Frames(30 * 8);
        new GameObject("Dll2Unity").AddComponent<SCR_Dll2Unity>();
        int uBegin = 0, uEnd = 0;
        SCR_Dll2Unity.BerserkBuffBeginEvent += () => uBegin++;
        SCR_Dll2Unity.BerserkBuffEndEvent += () => uEnd++;
        GameLogic.Scene.SCR_AccountDataMgr.f_dicUserFinalOwn["狂暴"] = "1";
        object team = Team(true);
        object fort = Get(team, "f_fort");
        Call(team, "InitBuff");

        Call(fort, "OnPercentageUpdate", 90);
        Assert.Equal(0, uBegin);
        Call(fort, "OnPercentageUpdate", 30);
        Call(fort, "OnPercentageUpdate", 20);
        Assert.Equal(1, uBegin);
        Assert.Equal(0, uEnd);
        // 11 s of the battle's tick wheel, which SCR_TickMgr moves one slot a fixed step.
        Type mgr = typeof(SCR_Dll2Unity).Assembly.GetType("GameLogic.Scene.BattleScene.CSBattleMgr");
        object wheel = Get(Get(mgr, "f_instance"), "m_tickMgr");
        for (int i = 0; i < 11000 / (int)Get(wheel, "m_uInterval"); i++)
            Call(wheel, "OnTick");
        Assert.Equal(1, uEnd);
        GameLogic.Scene.SCR_AccountDataMgr.f_dicUserFinalOwn.Remove("狂暴");
    }
}
