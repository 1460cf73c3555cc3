/*
 * Drives CSUpdateMgr once per frame and clears its observers when destroyed or before a level
 * load.
 */
using UnityEngine;
using GameLogic.Scene.BattleScene.Update;

public class SCR_UpdateMgr : MonoBehaviour
{
    void Update()
    {
        CSUpdateMgr.OnUpdate();
    }

    void OnDestroy()
    {
        CSUpdateMgr.Reset();
    }

    public void OnPreLoadLevel()
    {
        enabled = false;
        CSUpdateMgr.Reset();
    }
}
