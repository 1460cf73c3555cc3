/*
 * Static helpers for the normal tournament chapter. Two in-memory sets of event names record first
 * unlocks and last completions. One method assembles a field's enemy and player info and passes it
 * to the chapter manager, and two checks forward to Mapinfo with the "Normal" mode.
 */
using System.Collections.Generic;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Rpc;


using Object = UnityEngine.Object;
using GameLogic.Scene;

namespace GameLogic.Map
{
    class CSTournamentChap
    {
        /// <summary>
        /// Only key presence is checked. The stored value is always true, and entries stay for the
        /// life of the process because nothing here removes them.
        /// </summary>
        private static Dictionary<string, bool> ms_dictFirstUnlocked = new Dictionary<string, bool>();
        private static Dictionary<string, bool> ms_dictLastComplete = new Dictionary<string, bool>();



        public static void SaveFirstUnlocked(string sEventName)
        {
            ms_dictFirstUnlocked[sEventName] = true;
        }

        public static bool CheckFirstUnlocked(string sEventName)
        {
            return ms_dictFirstUnlocked.ContainsKey(sEventName);
        }

        public static void SaveLastComplete(string sEventName)
        {
            ms_dictLastComplete[sEventName] = true;
        }

        public static bool CheckLastComplete(string sEventName)
        {
            return ms_dictLastComplete.ContainsKey(sEventName);
        }

        public static void GetTournamentFieldInfo(string sFieldName, bool bEnable)
        {
            CSTournamentChapCfg csCfg = CSTournamentChapCfg.GetData(sFieldName);
            string sEnemyIcon = csCfg.f_sEnemyIcon;
            string sEnemyName = csCfg.f_sEnemyName;
            string sEnemySkillDesc = csCfg.f_sEnemySkillDesc;
            // The win HP requirement comes from a separate config looked up by the same field
            // name. The player-side saying and skill text are fixed strings, while the name comes
            // from the user data.
            int iNeedHPValue = CSPlayerUseHPCfg.GetData(sFieldName).f_uWinNeedHPValue;

            string sSelfSaying = "战斗开始_玩家";
            string sSelfName = CSUserData.f_sPlayerName;
            string sSelfSkillDesc = "我是玩家技能说明";

            SCR_TournamentChapMgr.f_instance.RetTournamentFieldInfo(sFieldName, bEnable, iNeedHPValue, sEnemyIcon, sEnemyName, sEnemySkillDesc, sSelfSaying, sSelfName, sSelfSkillDesc);
        }

        public static bool RetIsLastAntiField(string sFieldName)
        {
            return Mapinfo.RetIsCompleteField(sFieldName, "Normal");
        }

        public static bool RetIsUnlockedField(string sFieldName)
        {
            return Mapinfo.RetIsUnlockedField(sFieldName, "Normal");
        }
    }
}
