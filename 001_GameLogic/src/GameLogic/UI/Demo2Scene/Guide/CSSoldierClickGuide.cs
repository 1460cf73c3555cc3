/*
 * Static tutorial helper that draws wire frames over soldier buttons in the grid of
 * SCR_ArmsBtnMgr.InstancePlayer. Each frame's x position is the grid's local position plus button
 * index times cell width. Init must run first: it caches the manager and grid and sets the waiting
 * index to -1. Frames are drawn one by one across the buttons, at a given index or button name, or
 * after a delay through a battle tick that points at a usable button. Most modes set
 * Time.timeScale to 0.
 */
using System.Collections.Generic;
using UnityEngine;
using GameEngine.Tick;
using GameLogic.Rpc;
using GameLogic.Scene.BattleScene;
using GameLogic.InitData;
using GameLogic.Config;

namespace GameLogic.UI.Demo2Scene.Guide
{
    class CSSoldierClickGuide
    {
        /// <summary>
        /// Next button index for the one-by-one mode; it advances after each frame is drawn.
        /// </summary>
        public static int ms_uArmsBtnIndex = 0;
        /// <summary>
        /// -1 means no delayed guide is pending. Init and StopCreateWireFrame reset it to -1.
        /// </summary>
        public static int ms_uWaitingIndex = 0;
        /// <summary>
        /// Must be set to true from outside; it turns itself off when the last grid child is
        /// reached.
        /// </summary>
        public static bool ms_bCanCreateOneByOne = false;
        /// <summary>
        /// Handle of the pending delay tick; it is set to null once the tick fires or is stopped.
        /// </summary>
        public static CSTick ms_tickWaiting = null;

        private static SCR_ArmsBtnMgr ms_ArmsBtnMgr = null;
        private static UIGrid ms_Grid = null;

        public static void Init()
        {
            ms_ArmsBtnMgr = SCR_ArmsBtnMgr.InstancePlayer;
            ms_Grid = ms_ArmsBtnMgr.GetComponent<UIGrid>();
            ms_uWaitingIndex = -1;
        }

        public static void ArmsBtnCreateWireFrameOneByOne()
        {
            if (false == ms_bCanCreateOneByOne)
            {
                return;
            }

            // With 4 grid children, the call at index 3 still draws its frame but also turns off
            // further one-by-one calls.
            if (ms_Grid.transform.childCount - 1 == ms_uArmsBtnIndex)
            {
                ms_bCanCreateOneByOne = false;
            }

            // X offset is index times cell width, e.g. cell width 100 at index 2 places the frame
            // 200 to the right of the grid position.
            CSWireFrame.CreateWireFrame(
                ms_ArmsBtnMgr.f_vecGridLocalPos + Vector3.right * ms_Grid.cellWidth * ms_uArmsBtnIndex, //坐标点
                ms_Grid.cellWidth, ms_Grid.cellHeight, CSWireFrame.TipPos.Up, "点击开始建造", false, true, true, false); // 宽度、高度、UpTriggerTip位置、Trigger方向、提示文字

            // Time scale 0 halts scaled time, so Time.deltaTime-driven motion stops while the
            // frame is up.
            Time.timeScale = 0;
            ms_uArmsBtnIndex++;
        }

        /// <summary>
        /// Draws at the given index without touching ms_uArmsBtnIndex or the one-by-one switch.
        /// </summary>
        public static void ArmsBtnCreateWireFrameClearCD(int uIndex)
        {
            CSWireFrame.CreateWireFrame(
                ms_ArmsBtnMgr.f_vecGridLocalPos + Vector3.right * ms_Grid.cellWidth * uIndex, //坐标点
                ms_Grid.cellWidth, ms_Grid.cellHeight, CSWireFrame.TipPos.Up, "点击开始建造", false, true, true, true); // 宽度、高度、UpTriggerTip位置、Trigger方向、提示文字

            Time.timeScale = 0;
        }

        public static void ArmsBtnCreateWireFrameByName(string sName, bool bShowMask, bool bShowWireFrame)
        {
            List<SCR_ArmsBtn> lstArmsBtn = ms_ArmsBtnMgr.f_lstArmsBtn;
            int nIndex = 0;
            // If several buttons match, the last one wins. If none match, index 0 (the first cell)
            // is used.
            for (int i = 0; i < lstArmsBtn.Count; i++)
            {
                if (lstArmsBtn[i].f_sSoldierName == sName)
                {
                    nIndex = lstArmsBtn[i].f_uIndex;
                }
            }

            CSWireFrame.CreateWireFrame(
                ms_ArmsBtnMgr.f_vecGridLocalPos + Vector3.right * ms_Grid.cellWidth * nIndex, //坐标点
                ms_Grid.cellWidth, ms_Grid.cellHeight, CSWireFrame.TipPos.Up, "点击开始建造", false, bShowMask, bShowWireFrame, true); // 宽度、高度、UpTriggerTip位置、Trigger方向、提示文字

            // Time is paused only when the mask is shown.
            if (bShowMask)
            {
                Time.timeScale = 0; 
            }

        }

        public static void ArmsBtnCreateWireFrameWaiting(int uIndex,float fTime)
        {
            // Only one delayed guide can be pending; further calls are ignored until it fires or
            // is stopped.
            if (-1 != ms_uWaitingIndex)
            {
                return;
            }
            ms_uWaitingIndex = uIndex;
            // Seconds are converted to milliseconds, e.g. 1.5 becomes 1500.
            ms_tickWaiting = CSBattleMgr.f_instance.RegisterTick(InvokeWaiting, (int)(fTime * 1000)); 
        }

        public static void StopCreateWireFrame()
        {
            CSBattleMgr.f_instance.UnRegisterTick(ms_tickWaiting);
            ms_tickWaiting = null;
            ms_uWaitingIndex = -1;
        }

        private static void InvokeWaiting()
        {
            if (CSBattleMgr.f_instance.f_bGameOver)
            {
                return;
            }

            // Guards against the tick firing after StopCreateWireFrame has cleared the handle.
            if (null == ms_tickWaiting)
            {
                return;
            }

            List<SCR_ArmsBtn> lstArmsBtn = ms_ArmsBtnMgr.f_lstArmsBtn;
            // An inactive icon means the waited-for button is not usable. The wait is dropped and
            // a new one is started for another usable button.
            if(false == lstArmsBtn[ms_uWaitingIndex]._goArmsIcon.activeSelf)
            {
                int nPreIndex = ms_uWaitingIndex;
                StopCreateWireFrame();
                CheckWaiting(nPreIndex);
                return;
            }

            // The tick is unregistered before drawing, so the frame appears only once per wait.
            CSBattleMgr.f_instance.UnRegisterTick(ms_tickWaiting);
            ms_tickWaiting = null;

            CSWireFrame.CreateWireFrame(
                ms_ArmsBtnMgr.f_vecGridLocalPos + Vector3.right * ms_Grid.cellWidth * ms_uWaitingIndex, //坐标点
                ms_Grid.cellWidth, ms_Grid.cellHeight, CSWireFrame.TipPos.Up, "点击开始建造", false, false, false, true); // 宽度、高度、UpTriggerTip位置、Trigger方向、提示文字
        }

        public static void CheckWaiting(int uPreIndex)
        {
            List<SCR_ArmsBtn> lstArmsBtn = ms_ArmsBtnMgr.f_lstArmsBtn;
            int nResultIndex = -1;
            // Picks the last usable button whose index differs from uPreIndex. When none
            // qualifies, it stays -1 and no new wait starts.
            for (int i = 0; i < lstArmsBtn.Count; i++)
            {
                int nIndex = lstArmsBtn[i].f_uIndex;
                if (lstArmsBtn[i]._goArmsIcon.activeSelf)//手上的兵种是可用的
                {
                    if (uPreIndex == nIndex)
                    {
                        continue;
                    }

                    nResultIndex = nIndex;
                }
            }

            if (-1 == nResultIndex)
            {
                return;
            }

            // The delay comes from a battle config entry, not from the caller.
            float fTime = CSBattleValueCfg.GetData("指引出兵时间").f_fNum;
            ArmsBtnCreateWireFrameWaiting(nResultIndex, fTime);
        }

    }

}
