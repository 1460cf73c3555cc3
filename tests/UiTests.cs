// The UI logic written for the project's missing classes, run through the first commit's code that calls it.
using System;
using System.Reflection;
using GameEngine.NetWork.TCP;
using UnityEngine;
using Xunit;

public class UiTests
{
    static GameObject Show(string view)
    {
        Runtime.Reset();
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Views.Parse(view, "test"));
        Runtime.Step(Runtime.FrameStep);
        return go;
    }

    // The chapter menu (SCR_SceneMgr) forwards to the 3D carousel: centring a chapter makes it the
    // centre item at full size, the others shrink, and the colliders follow SetColliderState.
    [Fact]
    public void ChapterMenu_ShowCurChapter_CentresThatChapterAndShrinksTheOthers()
    {
        GameObject menu = Show(
            "Menu : SCR_SceneMgr(_scr3DChange=Panel/Chapters)\n" +
            "  Panel : UIPanel(clipping=SoftClip) UIScrollView\n" +
            "    Chapters : SCR_3DChange(_UIPanel=Panel, _fMinScale=0.5, _fScaleDistance=400)\n" +
            "      1 : Transform(localPosition=(0,0,0)) BoxCollider\n" +
            "      2 : Transform(localPosition=(200,0,0)) BoxCollider\n" +
            "      3 : Transform(localPosition=(400,0,0)) BoxCollider\n");
        SCR_3DChange carousel = menu.GetComponentInChildren<SCR_3DChange>();
        foreach (Transform chapter in carousel.transform)
            carousel._lstObj.Add(chapter.gameObject);
        SCR_SceneMgr sceneMgr = menu.GetComponent<SCR_SceneMgr>();

        sceneMgr.ShowCurChapter("3");
        Runtime.Step(Runtime.FrameStep);
        Assert.Equal(2, carousel.UCenterIndex);
        Assert.Equal(1f, carousel._lstObj[2].transform.localScale.x, 3);
        Assert.Equal(0.75f, carousel._lstObj[1].transform.localScale.x, 3);
        Assert.Equal(0.5f, carousel._lstObj[0].transform.localScale.x, 3);

        sceneMgr.SetColliderState(false);
        Assert.False(carousel._lstObj[0].GetComponent<BoxCollider>().enabled);
        sceneMgr.SetScrollState(false);
        Assert.False(menu.GetComponentInChildren<UIScrollView>().enabled);
    }

    static void Dispatch(string method, string format, byte[] args)
    {
        MethodInfo handler = typeof(GameLogic.Rpc.CSGas2GacShellDef).GetMethod(method);
        CSDataTypeUnPack unpack = new CSDataTypeUnPack(handler, format, method, 1);
        unpack.BeginRead(args);
        unpack.DoFunc(0);
    }

    static bool ChapterAwardPanelFlag()
    {
        Type guideCfg = typeof(GameLogic.Fb.CSChapterAward).Assembly.GetType("GameLogic.Config.CSGuideCfg");
        return (bool)guideCfg.GetField("_bIsShowChapterAwardPanel").GetValue(null);
    }

    // The server's chapter award reply (ReturnChapterAwardBegin / ReturnChapterAward / ReturnChapterAwardEnd)
    // flags the chapter award panel only when the award was granted.
    [Fact]
    public void ChapterAwardReply_GrantedAwardFlagsThePanel_RefusedOneClearsIt()
    {
        Dispatch("ReturnChapterAwardBegin", "s", new byte[] { 0, 0 });
        byte[] item = new byte[] { 5, 0, 0, 0, 3, 0, (byte)'g', (byte)'e', (byte)'m', 2, 0, 0, 0 };
        Dispatch("ReturnChapterAward", "isi", item);
        Dispatch("ReturnChapterAwardEnd", "b", new byte[] { 1 });
        Assert.True(ChapterAwardPanelFlag());
        Assert.Equal(2, GameLogic.Fb.CSChapterAward.f_dictChapterAward["gem"]);

        Dispatch("ReturnChapterAwardEnd", "b", new byte[] { 0 });
        Assert.False(ChapterAwardPanelFlag());
        Assert.Empty(GameLogic.Fb.CSChapterAward.f_dictChapterAward);
    }
}
