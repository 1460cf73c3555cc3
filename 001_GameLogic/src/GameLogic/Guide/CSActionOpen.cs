/*
 * Decides whether a feature or a battlefield is unlocked for the player. IsOpenAction looks up the
 * feature's config and treats a missing config or an unknown open type as open. The level type
 * compares the player's level and can toggle a given GameObject and show a tip. The field type
 * compares the last normal field's index with the required one. IsOpenField checks only a field's
 * level limit.
 */
using UnityEngine;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.InitData;

namespace GameLogic.Guide
{
    class CSActionOpen
    {
        /// <summary>
        /// Tip text from the most recent IsOpenAction call. It is reset to empty on each call and
        /// set only when a level check fails with messages turned on.
        /// </summary>
        private static string ms_ActionMsg = "";

        public static bool IsOpenAction(string sActionName, GameObject obj = null, bool bIsShowMessage = true)
        {
            ms_ActionMsg = "";
            bool bIsActionOpen = false;
            CSActionOpenCfg csActionOpenCfg = CSActionOpenCfg.GetData(sActionName);
            if (csActionOpenCfg == null)
            {
                return true;
            }

            string sOpenType = csActionOpenCfg.f_sOpenActionType;
            if (sOpenType == "等级开启")
            {
                int uOpenLevel = csActionOpenCfg.f_uOpenCondition;
                if (uOpenLevel <= CSUserData.f_uLevel)
                {
                    bIsActionOpen = true;
                    // obj is shown or hidden to match the result only in the level branch.
                    if (obj != null)
                    {
                        obj.SetActive(true);
                    }
                }
                else
                {
                    if (obj != null)
                    {
                        obj.SetActive(false);
                    }
                    if (bIsShowMessage == true)
                    {
                        ms_ActionMsg = "此功能需要" + uOpenLevel + "级开启";
                        CSShowWaveLabel.ShowWaveLabel(ms_ActionMsg, Vector3.zero, false, 1.0f);
                    }
                }
            }
            else if(sOpenType == "关卡开启")
            {
                string sOpenField = csActionOpenCfg.f_sOpenCondition;
                // Field indexes are stored as strings and parsed. A required index of 5 opens once
                // the last field's index is 5 or more; with no last field, the current index is 0.
                int uOpenField = int.Parse(CSBattlefieldSceneCfg.GetData(sOpenField).f_sFieldIndex);

                int uCurrField = 0;
                if(Map.Mapinfo.ms_sNormalLastFieldName != null && Map.Mapinfo.ms_sNormalLastFieldName != "")
                {
                    uCurrField = int.Parse(CSBattlefieldSceneCfg.GetData(Map.Mapinfo.ms_sNormalLastFieldName).f_sFieldIndex);
                }

                if(uCurrField >= uOpenField)
                {
                    bIsActionOpen = true;
                }
                else
                {
                    bIsActionOpen = false;
                }
            }
            else
            {
                Debug.Log("不存在此开启类型");
                bIsActionOpen = true;
            }
            return bIsActionOpen;
        }

        public static string f_msActionMsg
        {
            get
            {
                return ms_ActionMsg;
            }
        }

        static public bool IsOpenField(string sFieldName, bool bShowTip = true)
        {
            bool bOpen = false;
            int limit = CSBattlefieldSceneCfg.GetData(sFieldName).f_uLevelLimit;
            if (limit <= CSUserData.f_uLevel)
            {
                bOpen = true;
            }
            else if (bShowTip)
            {
                string sMsg = "该关卡需要" + limit + "级开启";
                CSShowWaveLabel.ShowWaveLabel(sMsg, Vector3.zero, false, 1.0f);
            }
            return bOpen;
        }
    }
}
