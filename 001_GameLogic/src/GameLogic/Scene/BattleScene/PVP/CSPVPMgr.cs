/*
 * Runs the client-side PVP match flow and the ladder reward logic. On a field whose id contains
 * "pvp", SetPVPAutoFish starts a preparation phase with auto-fight and a tick that calls StopRest
 * after the configured time. CheckPVPGameOver ends the match when the checked team has no
 * soldiers. CheckPVPAward fills ms_lstAward with the reward keys (tier name plus rank) earned
 * between two ladder positions, and ShowPVPAward shows them one at a time using the data
 * CSPVPAward collected. CheckPVPDayAward picks one daily reward key; GetAwardLevel names tiers 1
 * to 4, and other tiers are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameLogic.Config;
using GameEngine.Tick;
using GameLogic.Rpc;
using GameLogic.Common;
using GameLogic.Framework;
using GameLogic.Scene.BattleScene.Activities;
using GameLogic.Scene.BattleScene.RefreshSoldiers;
using GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers;

namespace GameLogic.Scene.BattleScene.PVP
{
    //客户端模拟PVP战报的流程，尽量不影响普通流程
    //区分PVP时左右营地的类型，设置刷怪位置
    class CSPVPMgr
    {
        public static bool ms_bPVPStartPre = false;
        public static string ms_sEnemyHero;

        public static string ms_sDayAward;
        public static bool ms_bCanAward = false;
        public static bool ms_bCanDayAward = false;
        /// <summary>
        /// Preparation tick; StopRest unregisters it and sets it to null.
        /// </summary>
        static CSTick m_tick;

        //战报结束的时候检测有没有分配过奖励的，设置scoremgr的排行榜
        public static List<string> ms_lstAward = new List<string>();

        //所有的奖励顺序
        public static List<string> ms_lstAllAward = new List<string>();
        public static void GetAllAward()
        {
            ms_lstAllAward.Clear();
            // Goes through tiers 1 to 4, and within each tier ranks 200 down to 1, so
            // ms_lstAllAward is ordered tier by tier with rank numbers falling inside each tier.
            for (int i = 1; i < 5; i++)
            {
                for (int j = 200; j > 0; j--)
                {
                    string sAwardLevel = GetAwardLevel(i);
                    if (sAwardLevel == string.Empty)
                    {
                        continue;
                    }
                    List<CSPVPAwardCfg> lstAwardData = CSPVPAwardCfg.GetLstData(sAwardLevel, j);
                    if (lstAwardData == null)
                    {
                        continue;
                    }
                    // The key is the tier name followed by the rank with no separator, the same
                    // form CheckPVPAward builds.
                    string rec = sAwardLevel + j;
                    ms_lstAllAward.Add(rec);
                }
            }            
        }
        //sAwardName青铜2这种格式
        public static string GetPVPNextAward(string sAwardName)
        {
            // Linear search returns the entry after sAwardName in ms_lstAllAward; it returns "无"
            // when the key is last or not found.
            for (int i = ms_lstAllAward.Count, j = 0; j < i; j++)
            {
                if (ms_lstAllAward[j] == sAwardName)
                {
                    if (j == i - 1)//已经是大师最后一名了
                    {
                        return "无";
                    }
                    else
                    {
                        return ms_lstAllAward[j + 1];
                    }
                }

            }

            return "无";
        }

        public static string GetPVPNextAward(int uPVPLevel, int uPVPPos)
        {
            int level = uPVPLevel;
            for (int lv = level; lv < 10; lv++)
            {
                // Only the starting tier begins just above uPVPPos; higher tiers scan ranks 200
                // down. For example, tier 2 at position 50 checks tier 2 ranks 49 to 1 first, then
                // tier 3. The first configured key is returned, written with "组" and "名" around
                // the rank.
                int rank_begin = lv == level ? uPVPPos - 1 : 200;
                for (int i = rank_begin; i > 0; i--)
                {
                    string sAwardLevel = GetAwardLevel(lv);
                    if (sAwardLevel == string.Empty)
                    {
                        continue;
                    }
                    List<CSPVPAwardCfg> lstAwardData = CSPVPAwardCfg.GetLstData(sAwardLevel, i);
                    if (lstAwardData == null)
                    {
                        continue;
                    }
                    string rec = sAwardLevel + "组" + i + "名";
                    return rec;
                }
            }
            return "无";
        }

        public static void SetPVPAutoFish()
        {
            string sFieldId = CSSceneMgr.f_sCurFieldId;
            // Only PVP fields, recognised by "pvp" in the field id, get a preparation phase.
            if(sFieldId.Contains("pvp") == false)
            {
                return;
            }

            CSBattleMgr.f_instance.PVPSetRestPos();
            SCR_BattleDuration.f_instance.PVPRest();
            //标记为即将开始状态
            ms_bPVPStartPre = true;
            I_Unity2Dll.ChangeAutoFightState(true);         
            CSRefreshSoldiersMgr.instance.PVPStart();
            float timedisplay = CSPVPValueCfg.GetData("准备时间").f_fPVPValue;
            // The preparation time is multiplied by 1000 for the tick, and the same value
            // truncated to int goes to the rest display below, so both use one duration.
            m_tick = CSBattleMgr.f_instance.RegisterTick(StopRest, (int)(timedisplay * 1000));
            //战斗准备开始
            GameObject rest = CSPrefabMgr.CreateGameObject("Rest");
            SCR_RestTime scr_rest = rest.GetComponent<SCR_RestTime>();
            scr_rest.PVPRest((int)timedisplay);
        }

        static void StopRest()
        {
            // The null check lets StopRest run safely even if the tick is already gone.
            if (m_tick != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tick);
                m_tick = null;
            }

            ms_bPVPStartPre = false;
            SCR_BattleDuration.f_instance.StopPVPRest();
            CSRefreshSoldiersMgr.instance.PVPStopRefreshSoldier();
        }

        public static void CheckPVPGameOver(bool bIsPlayer)
        {
            if (CSSceneMgr.f_sCurFieldId.Contains("pvp") == false)
            {
                return;
            }
            CSTeam temp = bIsPlayer ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
            // When the checked team has no soldiers, the match is ended by passing the opposite
            // side's flag to TimeGameOver.
            if (temp.f_uSoldierNum == 0)
            {
                if (SCR_BattleDuration.f_instance != null)
                {
                    SCR_BattleDuration.f_instance.TimeGameOver(!bIsPlayer);
                }
            }
        }

        #region PVP奖励

        //战斗结束显示奖励时检查等级与排名，符合条件则分配奖励
        public static void CheckPVPAward(int uAwardLevel, int uAwardPos, int uSelfLevel, int uSelfPos)
        {
            // Qualifies when the player's tier is above uAwardLevel, or the same tier with a
            // smaller rank number than uAwardPos; for example, award (2,50) with self (2,10)
            // qualifies, while self (2,60) does not.
            if (uSelfLevel == uAwardLevel && uSelfPos < uAwardPos ||
                uSelfLevel > uAwardLevel)
            {
                // The list is cleared only when the player qualifies, so a call that does not
                // qualify leaves the earlier list unchanged.
                ms_lstAward.Clear();
                int level = uAwardLevel;
                for (int lv = level; lv < 10; lv++)
                {
                    if (lv > uSelfLevel)
                    {
                        break;
                    }
                    if (lv == 0)
                    {
                        continue;
                    }
                    // The award's own tier starts just above uAwardPos; each higher tier up to the
                    // player's tier scans ranks 200 down.
                    int rank_begin = lv == uAwardLevel ? uAwardPos - 1 : 200;
                    for (int i = rank_begin; i > 0; i--)
                    {
                        if (lv == uSelfLevel)//级差为0的情况，只能获取本等级排名之上的，不能跨级
                        {
                            // For example, award (2,50) with self (2,10) collects tier 2 ranks 49
                            // down to 10 and stops before 9.
                            if (i < uSelfPos)
                            {
                                break;
                            }
                        }

                        string sAwardLevel = GetAwardLevel(lv);
                        if (sAwardLevel == string.Empty)
                        {
                            continue;
                        }
                        List<CSPVPAwardCfg> lstAwardData = CSPVPAwardCfg.GetLstData(sAwardLevel, i);
                        if (lstAwardData == null)
                        {
                            continue;
                        }
                        string rec = sAwardLevel + i;
                        ms_lstAward.Add(rec);
                    }
                }

                if (ms_lstAward.Count > 0)
                {
                    ms_bCanAward = true;
                }
            }
        }

        //根据设置的奖励等级返回奖励key值
        public static string GetAwardLevel(int uPVPLevel)
        {
            string sCurLevel = string.Empty;
            switch (uPVPLevel)
            {
                case 1:
                    sCurLevel = "青铜";
                    break;
                case 2:
                    sCurLevel = "白银";
                    break;
                case 3:
                    sCurLevel = "黄金";
                    break;
                case 4:
                    sCurLevel = "钻石";
                    break;
            }

            return sCurLevel;
        }

        //逐一显示奖励的物品和名次信息
        public static void ShowPVPAward()
        {
            // Each call shows the first pending key and removes it, so repeated calls go through
            // the list. A key with no received item data is dropped and the next key is tried
            // recursively.
            if (ms_lstAward.Count == 0)
            {
                return;
            }

            if (CSPVPAward.ms_dictItemAward.ContainsKey(ms_lstAward[0]) == false)
            {
                ms_lstAward.RemoveAt(0);
                ShowPVPAward();
                return;
            }

            // The full ordered list is built on first use, only to look up the next reward.
            if (ms_lstAllAward.Count == 0)
            {
                GetAllAward();
            }

            string sNextPVPAward = GetPVPNextAward(ms_lstAward[0]);//下一名次奖励信息

            CreateAwardWnd(CSPVPAward.ms_dictItemAward[ms_lstAward[0]],false, ms_lstAward[0],sNextPVPAward);
            ms_lstAward.RemoveAt(0);
        }

        /// <summary>
        /// 创建奖励领取界面
        /// </summary>
        /// <param name="dictAward"></param>
        /// <param name="bOnlyOne"></param>
        /// <param name="sPVPPosTip"></param>
        public static void CreateAwardWnd(Dictionary<string, int> dictAward,bool bOnlyOne = true, string sPVPPosTip ="", string sNextPVPAward = "")
        {
            GameObject reward = CSPrefabMgr.CreateGameObject("PVPRewardWnd");
            // The window is parented to the object tagged "PVP", with zero local position and unit
            // scale, so it sits at that object's origin.
            reward.transform.parent = UnityEngine.GameObject.FindGameObjectWithTag("PVP").transform;
            reward.transform.localPosition = UnityEngine.Vector3.zero;
            reward.transform.localScale = UnityEngine.Vector3.one;
            SCR_RewardMgr scr_reard = reward.GetComponent<SCR_RewardMgr>();
            // Several rewards shown in a row change the OK button state; a single reward keeps the
            // default button.
            if (bOnlyOne == false)
            {
                scr_reard.PVPSetOKBtnState();
            }

            scr_reard.SetPVPTip(bOnlyOne, sPVPPosTip, sNextPVPAward);
            scr_reard.ShowReward(dictAward);
        }

        #endregion


        #region 每日赛季奖励

        public static int _uPlayerPVPState = -1;//玩家状态
        public static bool _isWin = false;
        /// <summary>
        /// 战斗结束显示奖励时检查等级与排名，符合条件则分配奖励
        /// </summary>
        /// <param name="uPVPLevel">玩家等级</param>
        /// <param name="uPVPPos">玩家名次</param>
        public static void CheckPVPDayAward(int uPVPLevel, int uPVPPos)
        {
            // Goes through tiers 1 up to uPVPLevel, ranks 200 down, and overwrites the key with
            // each configured entry, stopping in the player's own tier at the first configured
            // rank below uPVPPos. For example, tier 1 at position 30 with day configs at ranks
            // 100, 50 and 10 gives the tier name plus 50.
            ms_sDayAward = "";
            int uTempPVPPos = 200;
            for (int lv = 1; lv < 10; lv++)
            {
                if (lv > uPVPLevel)
                {
                    break;
                }
                for (int i = 200; i > 0; i--)
                {
                    string sAwardLevel = GetAwardLevel(lv);
                    if (sAwardLevel == string.Empty)
                    {
                        continue;
                    }
                    List<CSPVPDayAwardCfg> lstAwardData = CSPVPDayAwardCfg.GetLstData(sAwardLevel, i);
                    if (lstAwardData == null)
                    {
                        continue;
                    }
                    uTempPVPPos = i;
                    if (lv == uPVPLevel && i < uPVPPos)
                    {
                        break;
                    }
                    ms_sDayAward = sAwardLevel + uTempPVPPos;
                }
            }
            // This only clears ms_bCanDayAward; finding a key does not set it to true here.
            if (ms_sDayAward == "")
            {
                ms_bCanDayAward = false;
            }
        }

        //显示每日奖励的物品
        public static void ShowPVPDayAward()
        {
            CreateAwardWnd(CSPVPAward.ms_dictItemDayAward,true);
        }
        #endregion
    }
}
