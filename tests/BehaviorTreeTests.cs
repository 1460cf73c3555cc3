// Behavior Designer trees read from a view and run by the runtime stand-in through the project's own
// composites and tasks (GameLogicSequence/GameLogicSelector, Log, Wait, AwaysFalse).
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;
using Xunit;

public class BehaviorTreeTests
{
    const string Tree =
        "Tree : BehaviorTree(restartWhenComplete=true)\n" +
        "  Root : GameLogicSequence(bPlayer=true)\n" +
        "    First : Log(text=first)\n" +
        "    Hold : Wait(waitTime=0.25)\n" +
        "    Pick : GameLogicSelector\n" +
        "      No : AwaysFalse\n" +
        "      Then : Log(text=second)\n" +
        "      Never : Log(text=never)\n" +
        "    Last : Log(text=last)\n";

    static List<string> RunTree(out BehaviorTree tree)
    {
        Runtime.Reset();
        List<string> logs = new List<string>();
        Application.RegisterLogCallback((text, stack, type) => logs.Add(text));
        tree = ((GameObject)Object.Instantiate(Views.Parse(Tree, "test tree"))).GetComponent<BehaviorTree>();
        return logs;
    }

    [Fact]
    public void Sequence_WaitsOnRunningChild_SelectorStopsAtFirstSuccess_TreeRestarts()
    {
        BehaviorTree tree;
        List<string> logs = RunTree(out tree);
        TestHost.Frames(8);
        Assert.Equal(new[] { "first" }, logs);
        TestHost.Frames(1);
        Assert.Equal(new[] { "first", "second", "last" }, logs);
        TestHost.Frames(1);
        Assert.Equal(new[] { "first", "second", "last", "first" }, logs);
    }

    [Fact]
    public void DisabledTree_RunsNothing_EnableAndRestart_RunFromRoot()
    {
        BehaviorTree tree;
        List<string> logs = RunTree(out tree);
        TestHost.Frames(3);
        BehaviorManager.instance.disableBehavior(tree);
        TestHost.Frames(10);
        Assert.Equal(new[] { "first" }, logs);
        BehaviorManager.instance.enableBehavior(tree);
        BehaviorManager.instance.restartBehavior(tree);
        TestHost.Frames(1);
        Assert.Equal(new[] { "first", "first" }, logs);
    }
}
