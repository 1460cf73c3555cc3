/*
 * Static helpers for the card-draw animation. They pick a motion project at random from the A, B
 * or C lists of CSDrawCardMoveCfg, choose a project whose stage-7 time exceeds the winner's
 * animation time, and read stage times and speeds. They also forward draw results to the Unity
 * side and to the cage or card window. The singleton accessor holds no state, and every method is
 * static.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameLogic.InitData;
using GameLogic.Config;
using GameLogic.Framework;

namespace GameLogic.Scene.selectLevelScene.card
{
    public class CSCardMgr 
    {
        static CSCardMgr ms_instance;
        public static CSCardMgr f_instance
        {
            get
            {
                if (ms_instance == null)
                {
                    ms_instance = new CSCardMgr();
                }
                return ms_instance;
            }
        }
        /// <summary>
        /// Returns a random entry of the named list, or 0 when the list is empty or the type is not
        /// A, B or C.
        /// </summary>
        public  static int GetProjectByType(string sType)
        {
            int projectIndex = 0;
            int uMinIndex = 0;
            int uListCount = 0;
            int proNum = 0;
            int acount = CSDrawCardMoveCfg.f_listProjectA.Count;
            int bcount = CSDrawCardMoveCfg.f_listProjectB.Count;
            int ccount = CSDrawCardMoveCfg.f_listProjectC.Count;
            switch (sType)
            {
                case "A":
                    {
                        uListCount = acount;
                        if (uListCount > 0)
                        {
                            // Integer Random.Range excludes the upper bound, so the index runs
                            // 0..count-1.
                            proNum = UnityEngine.Random.Range(uMinIndex, uListCount);
                            projectIndex = CSDrawCardMoveCfg.f_listProjectA[proNum];
                        }
                    }
                    break;
                case "B":
                    {
                        uListCount = bcount;
                        if (uListCount > 0)
                        {
                            proNum = UnityEngine.Random.Range(uMinIndex, uListCount);
                            projectIndex = CSDrawCardMoveCfg.f_listProjectB[proNum];
                        }
                    }
                    break;
                case "C":
                    {
                        uListCount = ccount;
                        if (uListCount > 0)
                        {
                            proNum = UnityEngine.Random.Range(uMinIndex, uListCount);
                            projectIndex = CSDrawCardMoveCfg.f_listProjectC[proNum];
                        }
                    }
                    break;
            }
            return projectIndex;

        }
        /// <summary>
        /// 通过胜利动画的时间来随机获取一个方案
        /// </summary>
        public static int GetProjectByTime(int uWinnerStage, int uWinnerPoject)
        {
            float needTime = 0;
            // Stages other than 7, 8 and 9 leave needTime at 0; a project id absent from the
            // chosen dictionary throws KeyNotFoundException.
            switch (uWinnerStage)
            {
                case 7:
                    needTime = CSDrawCardMoveCfg.f_dictSeven[uWinnerPoject];
                    break;
                case 8:
                    needTime = CSDrawCardMoveCfg.f_dictEight[uWinnerPoject];
                    break;
                case 9:
                    needTime = CSDrawCardMoveCfg.f_dictNine[uWinnerPoject];
                    break;
            }
            int uProject = 0;
            int progNum = 0;
            List<int> lstLongerProjects = new List<int>();
            int longest = 1;
            // Keys must run 1..Count without gaps, and key 1 must exist as the starting longest.
            // Candidates are compared by stage-7 time whatever the winner's stage.
            for (int i = 1; i <= CSDrawCardMoveCfg.f_dictSeven.Count; ++i)
            {
                if (CSDrawCardMoveCfg.f_dictSeven[i] > CSDrawCardMoveCfg.f_dictSeven[longest])
                {
                    longest = i;
                }
                // Only strictly longer projects qualify: with times {1: 2.0, 2: 3.5, 3: 1.0} and
                // needTime 2.5 the list is [2]; with needTime 4 it stays empty.
                if (CSDrawCardMoveCfg.f_dictSeven[i] > needTime)
                { 
                    lstLongerProjects.Add(i);
                }
            }
            // If no project is longer, fall back to the project with the longest stage-7 time.
            if (lstLongerProjects.Count == 0)
            {
                lstLongerProjects.Add(longest);
            }
            progNum = UnityEngine.Random.Range(0, lstLongerProjects.Count);
            uProject = lstLongerProjects[progNum];
            return uProject;
        }
        /// <summary>
        /// 通过项目ID返回胜负动画需要的时间
        /// </summary>
        public static float GetWinnerNeedTime(int uWinnerStage, int uWinnerPoject)
        {
            float needTime = 0;
            // Same lookup as in GetProjectByTime; returns 0 for stages other than 7, 8 and 9.
            switch (uWinnerStage)
            {
                case 7:
                    needTime = CSDrawCardMoveCfg.f_dictSeven[uWinnerPoject];
                    break;
                case 8:
                    needTime = CSDrawCardMoveCfg.f_dictEight[uWinnerPoject];
                    break;
                case 9:
                    needTime = CSDrawCardMoveCfg.f_dictNine[uWinnerPoject];
                    break;
            }
            return needTime;
        }
        public static float GetStageSpeed(int uProjectIndex, int uStage)
        {
            return CSDrawCardMoveCfg.GetStageSpeed(uProjectIndex, uStage);
        }
        /// <summary>
        /// 装载随机到的物品信息
        /// </summary>
        public static void SetRandomCard(string sNeedLoadItem, int uCount, int uGive)
        {
            // Passes the drawn item, count and gift value straight to CSDll2Unity.
            CSDll2Unity.SetRandomCard(sNeedLoadItem, uCount, uGive);
        }
        /// <summary>
        /// 设置抉择到的赢家
        /// </summary>
        public static void SetWinner(int uWinnerIndex, bool bIsHeroStone)
        {
            // Forwards the winner index and the hero-stone flag to CSDll2Unity.
            CSDll2Unity.SetWinner(uWinnerIndex, bIsHeroStone);
        }
        /// <summary>
        /// 返回赠送物品信息
        /// </summary>
        public static void ReturnGiveInfo(bool bIsSuccess, bool bIsHeroStone, string sHeroName, int uLevelStar)
        {
            // Requires SCR_Cage.f_instance to exist, unlike NotHaveEnoughTicket, which checks its
            // window first.
            SCR_Cage.f_instance.ShowGiveCard(bIsSuccess, bIsHeroStone, sHeroName, uLevelStar);
        }
        /// <summary>
        /// 没有足够的券
        /// </summary>
        public static void NotHaveEnoughTicket()
        {
            // Does nothing when no card window instance exists.
            if (SCR_CardWndMgr.f_instance != null)
            {
                SCR_CardWndMgr.f_instance.NotHaveEnoughTicket();
            }
        }


    }
}
