// Tests of the Unity stand-in's runtime as the game uses it: project MonoBehaviours in the Player's frame loop,
// and the engine rules the game rests on (destroyed objects are null, scene loads, views, Instantiate).
using System;
using UnityEngine;
using Xunit;

public class UnityRuntimeTests
{
    static GameObject Spawn(string view)
    {
        return (GameObject)UnityEngine.Object.Instantiate(Views.Parse(view, "test view"));
    }

    [Fact]
    public void DestroyEffect_StartInvokesItsOwnDestroy_AfterTimer()
    {
        TestHost.Boot();
        Spawn("Effect : SCR_DestroyEffect(timer=1)");
        TestHost.Wait(0.5f);
        Assert.Contains("Effect(Clone)", TestHost.Show());
        TestHost.Wait(0.7f);
        Assert.DoesNotContain("Effect(Clone)", TestHost.Run("show"));
    }

    [Fact]
    public void CancelBtn_ViewBindsChildPath_InstantiateRemapsIt_ClickHidesTheCopy()
    {
        TestHost.Boot();
        GameObject template = Views.Parse("Shop\n  BuyWnd : \n    Cancel : SCR_CancelBtn(_buyWnd=BuyWnd)", "test view");
        UnityEngine.Object.Instantiate(template);
        TestHost.Run("click /Shop(Clone)/BuyWnd/Cancel");
        TestHost.Frames(1);
        Assert.DoesNotContain("BuyWnd", TestHost.Show());
        Assert.True(template.transform.Find("BuyWnd").gameObject.activeSelf);
    }

    [Fact]
    public void DestroyedObject_EqualsNull_OnlyAfterEndOfFrame()
    {
        TestHost.Boot();
        GameObject go = new GameObject("Doomed");
        go.AddComponent<SCR_DestroyObject>().DestorySelf();
        Assert.True(go != null);
        TestHost.Frames(1);
        Assert.True(go == null);
        Assert.False(go);
    }

    class LevelProbe : MonoBehaviour
    {
        public int loadedLevel = -1;
        void OnLevelWasLoaded(int level) { loadedLevel = level; }
    }

    [Fact]
    public void LoadLevel_KeepsDontDestroyOnLoad_AndTellsSurvivors()
    {
        TestHost.Boot();
        GameObject kept = new GameObject("Kept");
        LevelProbe probe = kept.AddComponent<LevelProbe>();
        UnityEngine.Object.DontDestroyOnLoad(kept);
        GameObject gone = new GameObject("Gone");
        Application.LoadLevel("loginScene");
        TestHost.Frames(1);
        Assert.Equal("loginScene", Application.loadedLevelName);
        Assert.True(gone == null);
        Assert.True(kept != null);
        Assert.Equal(Application.loadedLevel, probe.loadedLevel);
        Assert.DoesNotContain("Gone", TestHost.Show());
    }

    class Waiter : MonoBehaviour
    {
        public int steps;
        void Start() { StartCoroutine(Run()); }
        System.Collections.IEnumerator Run()
        {
            steps = 1;
            yield return null;
            steps = 2;
            yield return new WaitForSeconds(1f);
            steps = 3;
        }
    }

    [Fact]
    public void Coroutine_ResumesNextFrame_ThenAfterWaitForSeconds()
    {
        TestHost.Boot();
        Waiter w = new GameObject("W").AddComponent<Waiter>();
        TestHost.Frames(1);
        Assert.Equal(1, w.steps);
        TestHost.Frames(1);
        Assert.Equal(2, w.steps);
        TestHost.Frames(25);
        Assert.Equal(2, w.steps);
        TestHost.Frames(6);
        Assert.Equal(3, w.steps);
    }
}
