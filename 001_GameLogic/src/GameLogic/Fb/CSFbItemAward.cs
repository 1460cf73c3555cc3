/*
 * Collects the item rewards of an instance battle and passes them between server calls and the
 * award windows. FbWinAward acts once per battle, guarded by _isGiveReward. It picks which server
 * award request to send from substrings of the current field id. Incoming awards arrive as a
 * Begin, item, End sequence: ReturnFbAwardBegin resets the shared dictionary and ReturnFbAward
 * fills it. ShowFbItemAward or ShowSweepItenAWard then pushes the dictionary to the battle or
 * sweep window and clears it, and ReturnFbAwardEnd closes the sequence.
 */
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.Rpc;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Activities;
using GameLogic.Scene.BattleScene.TaskGoal;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.Fb
{
    public class CSFbItemAward
    {
        /// <summary>
        /// Set by the special case in ReturnFbAward when the held-back item reaches a count of 5 or
        /// more; nothing in this class resets it.
        /// </summary>
        public static bool ms_bHasExtraAward = false;
        /// <summary>
        /// Guard that makes FbWinAward act once; only that method sets it here, so it has to be
        /// reset elsewhere before the next battle can give a reward.
        /// </summary>
        public static bool _isGiveReward = false;
        /// <summary>
        /// Field name stored by ReturnFbAwardBegin; ReturnFbAward reads it to decide the special
        /// case.
        /// </summary>
        private static string ms_sCurFieldName = "";
        /// <summary>
        /// Comma-separated list stored by RetThreeMinExtraAward and split by RetFbAwardEquip.
        /// </summary>
        private static string ms_sThreeMinExtraAward = "";
        /// <summary>
        /// Item name to count, keyed by name, so a repeated name within one sequence overwrites the
        /// earlier count instead of adding to it.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> ms_dictItemAward = new System.Collections.Generic.Dictionary<string, int>();

        /// <summary>
        /// Sends a field's configured award rows to the Unity side as one begin call, then one call
        /// per row with icon, quality image and count.
        /// </summary>
        public static void RetFbItemAward(string sFieldID)
        {
            CSDll2Unity.RetFbAwardItemBegin();
            List<CSFbItemAwardCfg> fbItemAwardData = CSFbItemAwardCfg.GetData(sFieldID);
            if (fbItemAwardData != null)
            {
                CSFbItemAward.ms_dictItemAward.Clear();
                int index = 0;
                while (index < fbItemAwardData.Count)
                {
                    // Each row's item name is looked up in the base item config to get its display
                    // images.
                    CSBaseItemCfg itemCfg = CSBaseItemCfg.GetData(fbItemAwardData[index].f_sItemName);
                    CSDll2Unity.RetFbAwardItem(itemCfg.f_sColorIconId, itemCfg.f_sQualityImageId, fbItemAwardData[index].f_uItemCount);
                    ++index;
                }
            }
        }

        /// <summary>
        /// Called when a battle ends. The win flag and the guard are set before any server call, so
        /// a second call in the same battle returns at once.
        /// </summary>
        public static void FbWinAward(bool bIsWin)
        {
            if (CSFbItemAward._isGiveReward)
                return;
            CSBattleMgr.f_instance.f_bLastBattleIsWin = bIsWin;
            CSFbItemAward._isGiveReward = true;
            if (CSTaskGoalStar.f_instance != null)
                CSTaskGoalStar.f_instance = null;
            // Field ids containing "pvp" report the result whether won or lost. Otherwise a win
            // branches on "threeMinutes", "FightGoldHill" or the general path, and a loss sends
            // the fail request.
            if (CSSceneMgr.f_sCurFieldId.Contains("pvp"))
                CSGac2GasShellCall.SetPVPGuideTime(bIsWin);
            else if (bIsWin)
            {
                if (CSSceneMgr.f_sCurFieldId.Contains("threeMinutes"))
                    CSGac2GasShellCall.ThreeMinutesAward(CSBattleMgr.f_instance.RetKillEnemyCount(), CSSceneMgr.f_sCurFieldId);
                else if (CSSceneMgr.f_sCurFieldId.Contains("FightGoldHill"))
                    CSGac2GasShellCall.FightGoldHillAward(SCR_BattleDuration.m_fAmountGold, CSFightGoldHill.ms_uGoldNum, CSSceneMgr.f_sCurFieldId);
                else if (SCR_GameMain.f_instance != null)
                {
                    // General win: requests the award with an empty second argument and the record
                    // id held by the game main object.
                    CSGac2GasShellCall.FbWinAward(CSSceneMgr.f_sCurFieldId, "", SCR_GameMain.f_instance.f_uAwardRecordID);
                    // The chapter award is requested only when the field id contains "普通" and the
                    // tournament chapter config marks this field as the last one.
                    if (CSSceneMgr.f_sCurFieldId.Contains("普通") && CSTournamentChapCfg.GetData(CSSceneMgr.f_sCurFieldId).f_bIsLast)
                        CSGac2GasShellCall.ChapterAward(CSSceneMgr.f_sCurFieldId);
                }
                else
                    Debug.LogError((object)"呃，找不到Main什么情况");
            }
            else
                CSGac2GasShellCall.FbGameOverFail(CSSceneMgr.f_sCurFieldId);
        }

        /// <summary>
        /// Starts a new award sequence; it must run before the ReturnFbAward calls so items from an
        /// earlier sequence don't carry over.
        /// </summary>
        public static void ReturnFbAwardBegin(string sFieldName)
        {
            CSFbItemAward.ms_sCurFieldName = sFieldName;
            CSFbItemAward.ms_dictItemAward.Clear();
        }

        public static void ReturnFbAward(int uItemType, string sItemName, int uItemCount)
        {
            // In a field whose name contains "竞技精英", 5 of the item "小火龙灵魂石" are held back as the
            // extra award. Example: a count of 8 stores 3, a count of 5 stores nothing, and a
            // count of 4 takes the normal path and stores 4.
            if (CSFbItemAward.ms_sCurFieldName.Contains("竞技精英") && sItemName == "小火龙灵魂石" && uItemCount >= 5)
            {
                CSFbItemAward.ms_bHasExtraAward = true;
                if (uItemCount <= 5)
                    return;
                CSFbItemAward.ms_dictItemAward[sItemName] = uItemCount - 5;
            }
            else
                CSFbItemAward.ms_dictItemAward[sItemName] = uItemCount;
        }
        /// <summary>
        /// Feeds the collected items to the battle award window as begin with the item count, one
        /// call per item, then end. It empties the dictionary afterwards so the next sequence
        /// starts clean.
        /// </summary>
        public static void ShowFbItemAward()
        {
            SCR_AwardItemMgr.f_instance.RetFbAwardInfoBegin(ms_dictItemAward != null ? ms_dictItemAward.Count : 0);
            foreach (System.Collections.Generic.KeyValuePair<string, int> keyValuePair in CSFbItemAward.ms_dictItemAward)
            {
                SCR_AwardItemMgr.f_instance.RetFbAwardInfo(keyValuePair.Key, keyValuePair.Value);
            }
            SCR_AwardItemMgr.f_instance.RetFbAwardInfoEnd();
            CSFbItemAward.ms_dictItemAward.Clear();
        }

        /// <summary>
        /// Same begin, items, end flow as ShowFbItemAward, but into the sweep window, whose begin
        /// takes no count; it also clears the dictionary afterwards.
        /// </summary>
        public static void ShowSweepItenAWard()
        {
            SCR_SweepMgr.f_instance.RetSweepAwardInfoBegin();
            foreach (System.Collections.Generic.KeyValuePair<string, int> keyValuePair in CSFbItemAward.ms_dictItemAward)
            {
                SCR_SweepMgr.f_instance.RetSweepAwardInfo(keyValuePair.Key, keyValuePair.Value);
            }
            SCR_SweepMgr.f_instance.RetSweepAwardInfoEnd();
            CSFbItemAward.ms_dictItemAward.Clear();
        }

        public static int GetItemCount()
        {
            if (CSFbItemAward.ms_dictItemAward != null)
                return CSFbItemAward.ms_dictItemAward.Count;
            return 0;
        }

        public static void ReturnFbFail()
        {
            CSDll2Unity.BattleOver(false);
        }

        /// <summary>
        /// Only the tag "扫荡" routes to the sweep window with the success flag and level name; any
        /// other tag reports a won battle to the Unity side without reading bIsSuccess.
        /// </summary>
        public static void ReturnFbAwardEnd(bool bIsSuccess, string sCurLevelName, string str = "")
        {
            if (str == "扫荡")
                SCR_SweepMgr.f_instance.CreateAwardWnd(bIsSuccess, sCurLevelName);
            else
                CSDll2Unity.BattleOver(true);
        }

        /// <summary>
        /// Splits the stored string on commas and returns null instead of an empty list when
        /// nothing is stored. Example: "a,b" gives two entries, and the empty pieces from ",," are
        /// kept.
        /// </summary>
        public static System.Collections.Generic.List<string> RetFbAwardEquip()
        {
            System.Collections.Generic.List<string> stringList = new System.Collections.Generic.List<string>();
            if (CSFbItemAward.ms_sThreeMinExtraAward.Length > 0)
            {
                string[] strArray = CSFbItemAward.ms_sThreeMinExtraAward.Split(',');
                for (int index = 0; index < strArray.Length; ++index)
                    stringList.Add(strArray[index]);
            }
            if (stringList.Count == 0)
                return null;
            return stringList;
        }

        public static void RetThreeMinExtraAward(string str)
        {
            CSFbItemAward.ms_sThreeMinExtraAward = str;
        }
    }
}
