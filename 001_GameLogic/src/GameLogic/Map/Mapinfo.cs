/*
 * Parses the comma-separated finish record of cleared fields into per-mode lists and turns it into
 * chapter progress for the map and chapter UIs. SplitFinishCustomsPass fills all four lists,
 * remembers the last cleared tournament and tournament-elite fields, and pushes progress to
 * CSDll2Unity and the chapter managers. RetIsCompleteField, RetIsUnlockedField and
 * ReturnSetMapDesc then read that shared static state. RetUnlockState reads the raw record string
 * instead. The skip chapter and field set by SetComplexSkipInfo, and the field type from
 * RetLevelSceneType, are stored for later calls that forward them to SCR_ShiftBtn.
 */
using System;
using System.Collections.Generic;
using GameLogic.InitData;
using UnityEngine;
using GameLogic.Rpc;
using GameLogic.Framework;
using GameLogic.Config;
using GameLogic.Scene;

namespace GameLogic.Map
{
    public class Mapinfo
    {
        /// <summary>
        /// Set only when the current field type is the main-line type during
        /// SplitFinishCustomsPass, or by InitNormalLastFieldName. Otherwise it is reset to an empty
        /// string.
        /// </summary>
        public static string ms_sNormalLastFieldName;

        /// <summary>
        /// True only when the last cleared tournament field returned a level count of 0 and is also
        /// the scene's current field.
        /// </summary>
        public static bool ms_bNormalChapLastField;


        static int m_uChapter;

        static int m_uSkipChapter;

        /// <summary>
        /// Reports how many levels of the given chapter are cleared, using the list filled from
        /// "精英" field IDs.
        /// </summary>
        public static void ReturnSetMapDesc(int uChapter)
        {
            m_uChapter = uChapter;
            int uCompeteLevelCount = 0;
            int uChapterLevelCount = RetChapterLevelCount(m_uChapter);
            string sDesc = GameLogic.Config.CSChapterCfg.GetData(m_uChapter).f_sDescription;
            // An empty list leaves the cleared count at 0.
            int nCompleteNormalLevelCount = ms_lstNormalLevel.Count;
            if (nCompleteNormalLevelCount > 0)
            {
                int uCompleteChapterNum = Config.CSBattlefieldSceneCfg.GetData(ms_lstNormalLevel[nCompleteNormalLevelCount - 1]).f_uChapter;
                int uNewLevelCount = Config.CSChapterCfg.RetComleteNewLevelCount(uCompleteChapterNum, ms_lstNormalLevel.Count);
                // When the last cleared chapter yields a new-level count of 0, progress counts as
                // having moved to the next chapter. Chapters before the reached one count as full,
                // and later ones count as zero. For example, reached chapter 4 gives chapter 2 all
                // its levels and chapter 5 none.
                uCompleteChapterNum = uNewLevelCount == 0 ? uCompleteChapterNum + 1 : uCompleteChapterNum;
                if (m_uChapter < uCompleteChapterNum)
                {
                    uCompeteLevelCount = uChapterLevelCount;

                }
                else if (m_uChapter > uCompleteChapterNum)
                {
                    uCompeteLevelCount = 0;
                }
                else
                {
                    uCompeteLevelCount = Config.CSChapterCfg.RetComleteLevelCount(m_uChapter, nCompleteNormalLevelCount);

                }
            }

            Framework.CSDll2Unity.SetMapDesc(sDesc, uCompeteLevelCount, uChapterLevelCount);
        }



        /// <summary>
        /// Stays empty until SetComplexSkipInfo stores a field name. DestorySweepEquip does nothing
        /// while it is empty.
        /// </summary>
        static string m_sSkipFbName = "";

        public static int RetChapterLevelCount(int uChapter)
        {
            return Config.CSChapterCfg.GetData(uChapter).f_uChapterLevelCount;
        }

        /// <summary>
        /// Stores the chapter and field later forwarded by RetComplexChapInfo, SweepAnimationEnd
        /// and DestorySweepEquip.
        /// </summary>
        public static void SetComplexSkipInfo(int uChapter, string sFbName)
        {
            m_uSkipChapter = uChapter;
            m_sSkipFbName = sFbName;
        }

        /// <summary>
        /// Filled from field IDs containing "精英", and read by ReturnSetMapDesc and the chapter
        /// report in SplitFinishCustomsPass.
        /// </summary>
        static List<string> ms_lstNormalLevel = new List<string>();

        static List<string> ms_lstAntiLevel = new List<string>();

        static List<string> ms_lstTournamentLevel = new List<string>();

        static List<string> ms_lstTourEliteLevel = new List<string>();

        /// <summary>
        /// Raw finish record: each entry is a field index that GetFieldID turns into a field ID,
        /// and that RetUnlockState matches against f_sFieldIndex.
        /// </summary>
        static string m_sFinishCustomsPass;

        /// <summary>
        /// 根据完关记录字符串 解析出已通关的关卡
        /// </summary>
        /// <param name="sFinishCustomsPass"></param>
        public static void RetChapIsUnlocked(string sFinishCustomsPass)
        {
            // Refills the lists from the record without working out chapter progress or notifying
            // any UI.
            m_sFinishCustomsPass = sFinishCustomsPass;
            ms_lstAntiLevel.Clear();
            ms_lstNormalLevel.Clear();
            if (sFinishCustomsPass != "")
            {
                string[] sArray = sFinishCustomsPass.Split(',');
                string sFieldID;
                foreach (string s in sArray)
                {
                    sFieldID = Config.CSBattlefieldSceneCfg.GetFieldID(s);
                    // The substring tests run in order. "竞技精英" must be tested before "精英", because
                    // it also contains "精英". An ID matching none of the three is dropped.
                    if (sFieldID.Contains("普通"))
                    {
                        ms_lstTournamentLevel.Add(sFieldID);
                    }
                    else if (sFieldID.Contains("竞技精英"))
                    {
                        ms_lstTourEliteLevel.Add(sFieldID);
                    }
                    else if (sFieldID.Contains("精英"))
                    {
                        ms_lstNormalLevel.Add(sFieldID);
                    }
                }
            }
        }

        public static void GetChapUnlockedState(GameObject obj, int uChapter, string sFbName)
        {
            CSDll2Unity.RetChapIsUnlocked(obj, RetUnlockState(sFbName));
        }

        /// <summary>
        /// 返回关卡解锁字符串
        /// </summary>
        /// <param name="sFbName"></param>
        /// <returns></returns>
        public static bool RetUnlockState(string sFbName)
        {
            bool bState = false;

            string sPreFieldID = Config.CSBattlefieldSceneCfg.GetPreFieldID(sFbName);
            // A field with no predecessor is always unlocked.
            if (sPreFieldID == "")//第一关
            {
                bState = true;
            }

            else
            {

                // Otherwise it is unlocked only when the predecessor's field index appears as an
                // exact entry in the raw record set by the last parse.
                string sPreFieldIndex = Config.CSBattlefieldSceneCfg.GetData(sPreFieldID).f_sFieldIndex;
                if (m_sFinishCustomsPass != "")
                {
                    string[] sArray = m_sFinishCustomsPass.Split(',');
                    foreach (string sIndex in sArray)
                    {
                        if (sIndex == sPreFieldIndex)
                        {
                            bState = true;
                            break;
                        }
                    }
                }

            }

            return bState;
        }

        static string m_sLastTournamentName;

        static string m_sLastTourEliteName;

        /// <summary>
        /// 根据完成关卡的字符串，解析出关卡信息
        /// </summary>
        /// <param name="sFinishCustomsPass"></param>
        public static void SplitFinishCustomsPass(string sFinishCustomsPass)
        {
            // Clears all four lists and the last-field flags before parsing, so each call rebuilds
            // progress from the full record.
            m_sFinishCustomsPass = sFinishCustomsPass;
            ms_sNormalLastFieldName = "";
            ms_bNormalChapLastField = false;
            // Defaults for an empty record or mode: chapter 1 with 0 levels. The -1 starting
            // counts are overwritten on every path.
            int uTournamentCompleteChapterNum = 1;
            int uTourEliteCompleteChapterNum = 1;
            int uTournamentchapterCount = -1;
            int uTourEliteChapterCount = -1;
            ms_lstAntiLevel.Clear();
            ms_lstNormalLevel.Clear();
            ms_lstTournamentLevel.Clear();
            ms_lstTourEliteLevel.Clear();
            if (sFinishCustomsPass != "")
            {
                string[] sArray = sFinishCustomsPass.Split(',');
                string sFieldID;
                foreach (string s in sArray)
                {
                    sFieldID = Config.CSBattlefieldSceneCfg.GetFieldID(s);


                    if (sFieldID.Contains("普通"))
                    {
                        ms_lstTournamentLevel.Add(sFieldID);
                        // The anti chapters' level buttons carry the same "普通" IDs.
                        ms_lstAntiLevel.Add(sFieldID);
                    }
                    else if (sFieldID.Contains("竞技精英"))
                    {
                        ms_lstTourEliteLevel.Add(sFieldID);
                    }

                    else if (sFieldID.Contains("精英"))
                    {
                        ms_lstNormalLevel.Add(sFieldID);
                    }
                }

                int ms_lstTournamentLevelCount = ms_lstTournamentLevel.Count;
                int ms_lstTourEliteLevelCount = ms_lstTourEliteLevel.Count;

                if (ms_lstTournamentLevelCount > 0)
                {
                    // The last entry in record order is taken as the latest cleared field, and the
                    // chapter comes from that field's config.
                    m_sLastTournamentName = ms_lstTournamentLevel[ms_lstTournamentLevelCount - 1];
                    uTournamentCompleteChapterNum = GameLogic.Config.CSBattlefieldSceneCfg.GetData(m_sLastTournamentName).f_uChapter;



                    uTournamentchapterCount = GameLogic.Config.CSTournamentMapCfg.RetComleteLevelCount(uTournamentCompleteChapterNum, ms_lstTournamentLevelCount);
                    // A count of 0 moves progress to the next chapter. On the final chapter it
                    // reports that chapter's full level count instead. For example, with 5
                    // chapters, 0 on chapter 3 gives chapter 4 with 0 levels, and 0 on chapter 5
                    // gives chapter 5 with all levels.
                    if (uTournamentchapterCount == 0)
                    {
                        if (uTournamentCompleteChapterNum == CSTournamentMapCfg.RetChapterSum())
                        {
                            uTournamentchapterCount = CSTournamentMapCfg.GetData(uTournamentCompleteChapterNum).f_uChapterLevelCount;
                        }
                        else
                        {
                            uTournamentCompleteChapterNum += 1;
                        }

                        bool bNormalChapLastField = CSSceneMgr.f_sCurFieldId == m_sLastTournamentName;


                        ms_bNormalChapLastField = bNormalChapLastField;
                    }

                    // This depends on RetLevelSceneType having stored the field type earlier. The
                    // main-line type also lets the return-to-main-line button check its guide.
                    if (m_sFieldType == "主线普通")
                    {

                        ms_sNormalLastFieldName = m_sLastTournamentName;
                        if (SCR_ReturnMainlineBtn._Instance != null)
                        {
                            SCR_ReturnMainlineBtn._Instance.m_bCanCheckGuide = true;
                        }
                    }

                }
                else
                {
                    uTournamentchapterCount = 0;
                }



                if (ms_lstTourEliteLevelCount > 0)
                {
                    m_sLastTourEliteName = ms_lstTourEliteLevel[ms_lstTourEliteLevelCount - 1];
                    uTourEliteCompleteChapterNum = GameLogic.Config.CSBattlefieldSceneCfg.GetData(m_sLastTourEliteName).f_uChapter;



                    // Elite progress follows the same rule as tournament progress, using the elite
                    // map config.
                    uTourEliteChapterCount = GameLogic.Config.CSTournamentEliteMapCfg.RetComleteLevelCount(uTourEliteCompleteChapterNum, ms_lstTourEliteLevelCount);
                    if (uTourEliteChapterCount == 0)
                    {
                        if (uTourEliteCompleteChapterNum == CSTournamentEliteMapCfg.RetChapterSum())
                        {
                            uTourEliteChapterCount = CSTournamentEliteMapCfg.GetData(uTourEliteCompleteChapterNum).f_uChapterLevelCount;
                        }
                        else
                        {
                            uTourEliteCompleteChapterNum += 1;
                        }
                    }




                }
                else
                {
                    uTourEliteChapterCount = 0;

                }
            }
            else
            {
                uTournamentchapterCount = 0;
                uTourEliteChapterCount = 0;
            }

            // The older chapter map and the anti chapters get their own lists: the reached chapter
            // (the next one once the last cleared chapter is full) and its cleared count.
            int uNormalChapter = ms_lstNormalLevel.Count > 0 ? CSBattlefieldSceneCfg.GetData(ms_lstNormalLevel[ms_lstNormalLevel.Count - 1]).f_uChapter : 1;
            if (ms_lstNormalLevel.Count > 0 && CSChapterCfg.RetComleteNewLevelCount(uNormalChapter, ms_lstNormalLevel.Count) == 0 && uNormalChapter < CSChapterCfg.RetChapterSum())
                uNormalChapter += 1;
            CSDll2Unity.ReturnFinishLevel(string.Join(",", ms_lstNormalLevel.ToArray()), uNormalChapter, ms_lstNormalLevel.Count);
            int uAntiChapter = ms_lstAntiLevel.Count > 0 ? CSBattlefieldSceneCfg.GetData(ms_lstAntiLevel[ms_lstAntiLevel.Count - 1]).f_uChapter : 1;
            int uAntiLevelCount = ms_lstAntiLevel.Count > 0 ? CSAntiChapterCfg.RetComleteLevelCount(uAntiChapter, ms_lstAntiLevel.Count) : 0;
            if (ms_lstAntiLevel.Count > 0 && uAntiLevelCount == 0)
            {
                // On the final anti chapter the reported count is that chapter's level count minus
                // one, not the full count used for the tournament modes.
                if (uAntiChapter == CSAntiChapterCfg.RetChapterSum())
                    uAntiLevelCount = CSAntiChapterCfg.GetData(uAntiChapter).f_uChapterLevelCount - 1;
                else
                    uAntiChapter += 1;
            }
            CSDll2Unity.ReturnFinishAntiLevel(string.Join(",", ms_lstAntiLevel.ToArray()), uAntiChapter, uAntiLevelCount);

            // The chapter managers receive progress only if their singletons exist. The Unity-side
            // reports above are sent every time.
            if (SCR_TournamentChapMgr.f_instance != null)
            {
                SCR_TournamentChapMgr.f_instance.ReturnFinishNormalLevel(uTournamentCompleteChapterNum, uTournamentchapterCount);
            }
            if (SCR_TournamentEliteChapMgr.f_instance != null)
            {
                SCR_TournamentEliteChapMgr.f_instance.ReturnFinishEliteLevel(uTourEliteCompleteChapterNum, uTourEliteChapterCount);
            }

        }

        /// <summary>
        /// 初始化普通的地图最后关卡的Name，取完成记录中最后一个普通关卡
        /// </summary>
        /// <param name="sFinishCustomsPass"></param>
        public static void InitNormalLastFieldName(string sFinishCustomsPass)
        {
            // Works on its own list and changes only ms_sNormalLastFieldName, which becomes the
            // last "普通" ID in the record, or an empty string if there is none.
            List<string> lstData = new List<string>();
            ms_sNormalLastFieldName = "";
            if (sFinishCustomsPass != "")
            {
                string[] sArray = sFinishCustomsPass.Split(',');

                int index = 0;
                for (int i = 0; i < sArray.Length; i++)
                {
                    string sFieldID = Config.CSBattlefieldSceneCfg.GetFieldID(sArray[i]);
                    if (sFieldID.Contains("普通"))
                    {
                        lstData.Add(sFieldID);
                    }
                }

                index = lstData.Count;
                if (index > 0)
                {
                    ms_sNormalLastFieldName = lstData[index - 1];

                }
            }

        }



        /// <summary>
        /// 关卡是否通关
        /// </summary>
        /// <param name="sFieldName"></param>
        /// <returns></returns>
        public static bool RetIsCompleteField(string sFieldName, string sType)
        {
            switch (sType)
            {
                case "Normal":
                    // Only the most recently cleared field of that mode matches, and any other
                    // type returns false. The names come from the last SplitFinishCustomsPass.
                    return sFieldName == m_sLastTournamentName ? true : false;
                case "Elite":
                    return sFieldName == m_sLastTourEliteName ? true : false;
            }


            return false;
        }


        /// <summary>
        /// 关卡是否解锁
        /// </summary>
        /// <param name="sFieldName"></param>
        /// <returns></returns>
        public static bool RetIsUnlockedField(string sFieldName, string sType)
        {
            switch (sType)
            {
                case "Normal":
                    // True only for the field whose predecessor is the last cleared one, so just
                    // the next field in the chain.
                    return m_sLastTournamentName == Config.CSBattlefieldSceneCfg.GetPreFieldID(sFieldName) ? true : false;

                case "Elite":
                    return m_sLastTourEliteName == Config.CSBattlefieldSceneCfg.GetPreFieldID(sFieldName) ? true : false;
            }

            return false;
        }

        public static void RetComplexChapInfo(bool bFromHeroMain, string sHeroName, string sEquipName, int uNeedItemCount)
        {

            if (SCR_ShiftBtn.f_instance != null)
            {
                // Forwards the skip chapter and field stored by SetComplexSkipInfo together with
                // the caller's hero and equipment details.
                SCR_ShiftBtn.f_instance.RetComplexChapInfo(m_uSkipChapter, m_sSkipFbName, bFromHeroMain, sHeroName, sEquipName, uNeedItemCount);
            }
        }

        static string m_sFieldType;
        public static void RetLevelSceneType(string sType, int uFrom)
        {
            // The type stays stored for SplitFinishCustomsPass even when SCR_ShiftBtn has no
            // instance.
            m_sFieldType = sType;
            if (SCR_ShiftBtn.f_instance != null)
            {
                SCR_ShiftBtn.f_instance.RetLevelSceneType(sType, uFrom);
            }
        }
        public static void SweepAnimationEnd(Dictionary<string, int> dicAwardItem)
        {

            if (SCR_ShiftBtn.f_instance != null)
            {
                SCR_ShiftBtn.f_instance.SweepAnimantionEnd(m_sSkipFbName, dicAwardItem);
            }


        }
        public static void DestorySweepEquip()
        {
            if (SCR_ShiftBtn.f_instance != null)
            {
                if (m_sSkipFbName != "")
                {
                    SCR_ShiftBtn.f_instance.DestorySweepEquip(m_sSkipFbName);
                }
            }


        }

        /// <summary>
        /// Accepts "chapter,level" or just "chapter". For example, "3,5" sends (3, 5) and "3" sends
        /// (3, -1). int.Parse throws on a non-numeric part.
        /// </summary>
        public static void GM_SetChapter(string str)
        {
            if (str.Contains(","))
            {
                string[] sArray = str.Split(',');
                int nChapter = int.Parse(sArray[0]);
                int nLevel = int.Parse(sArray[1]);
                CSGac2GasShellCall.GM_SetChapter(nChapter, nLevel);
                return;
            }
            CSGac2GasShellCall.GM_SetChapter(int.Parse(str), -1);
        }
    }
}
