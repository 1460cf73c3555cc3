/*
 * Shows a boss introduction panel when a boss display ID is triggered. TriggerBossDisplay lazily
 * creates one shared instance and stores the ID on it. It then records the ID as a first finish
 * both in the guide and through a server call, sets the counsellor flag, and builds the panel from
 * the config row for that ID.
 */
using System;

using GameLogic.Rpc;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.Scene;

using Object = UnityEngine.Object;

namespace GameLogic.Map
{
    class CSBossDisplay
    {
        private UnityEngine.GameObject m_goBossDisplay;
        private static CSBossDisplay ms_instance;

        private string m_sBossDisplayID;

        private CSBossDisplay()
        {
        }

        private void InitBossDisplayInfo()
        {
            CSBossDisplayCfg csCfg = CSBossDisplayCfg.GetData(ms_instance.m_sBossDisplayID);
            string sBossDisplayName = csCfg.f_sBossDisplayName;
            string sDescription = csCfg.f_sDescription;
            string sIllnessDesc = csCfg.f_sIllnessDesc;
            string sBossPic = csCfg.f_sBossPic;
            string sSkillName = csCfg.f_sSkillName;
            string sDeSkillName = csCfg.f_sDeSkillName;
            string sSkill = csCfg.f_sSkill;
            string sDeSkill = csCfg.f_sDeSkill;
            // The panel is created and filled only when this instance has none. While one exists,
            // a later trigger still records its ID but leaves the panel's contents unchanged.
            if (m_goBossDisplay == null)
            {
                m_goBossDisplay = CSPrefabMgr.CreateGameObject("BossDisplay");
                // Parented under the tournament chapter manager with unit scale and zero local
                // offset, so it sits at that object's origin.
                m_goBossDisplay.transform.parent = SCR_TournamentChapMgr.f_instance.gameObject.transform;
                m_goBossDisplay.transform.localScale = UnityEngine.Vector3.one;
                m_goBossDisplay.transform.localPosition = UnityEngine.Vector3.zero;
                m_goBossDisplay.GetComponent<SCR_BossDiaplay>().RetBossDisplayInfo(ms_instance.m_sBossDisplayID, sBossDisplayName, sDescription, sIllnessDesc, sBossPic);
            }
        }

        public static void TriggerBossDisplay(string sBossDisplayID)
        {
            if (ms_instance == null)
            {
                ms_instance = new CSBossDisplay();
            }
            ms_instance.m_sBossDisplayID = sBossDisplayID;

            CSGuide.AddFirstFinish(ms_instance.m_sBossDisplayID);
            CSGac2GasShellCall.SaveFirstFinish(ms_instance.m_sBossDisplayID);
            CSLoadSceneUIRoot._isShowCounsellor = true;
            ms_instance.InitBossDisplayInfo();
        }
    }
}
