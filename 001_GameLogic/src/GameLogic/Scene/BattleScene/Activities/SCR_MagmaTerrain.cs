/*
 * Deals periodic damage from magma ground. On enable it reads per-hit damage from the
 * CSBuildingCfg row chosen by the last character of the field id. Update then hurts every player
 * floor member about once per second while the component runs.
 */
using UnityEngine;
using GameLogic.Fight.Sufferer;
using System.Collections.Generic;

using GameLogic.Config;
using GameLogic.Common;


namespace GameLogic.Scene.BattleScene.Activities
{
    internal class SCR_MagmaTerrain : MonoBehaviour
    {
        float hurtTimer = 1f;
        float m_fHurtNum;

        List<SCR_Character> soldierProperty = new List<SCR_Character>();
        string m_sFieldType = "";
        float timer;

        void OnEnable()
        {
            m_sFieldType = CSSceneMgr.f_sCurFieldId;
            string sLevel = m_sFieldType.Substring(m_sFieldType.Length - 1, 1);
            CSBuildingCfg buildCfg = CSBuildingCfg.GetData("岩浆三头蛇基地" + sLevel);
            m_fHurtNum = buildCfg.f_fATK;
        }

        void Update()
        {
            if (timer >= hurtTimer)
            {
                AddDamageOnRange();
                // The timer restarts at zero instead of subtracting one second, so leftover frame
                // time is dropped and hits fall slightly more than a second apart.
                timer = 0f;
            }
            else
            {
                timer = timer + Time.deltaTime;
            }
        }

        void AddDamageOnRange()
        {
            CSBaseSufferer scrC = null;
            // There is no range check, so every floor member is hit.
            for (int i = 0; i < CSBattleMgr.f_instance.f_playerTeam.f_lstFloorMembers.Count; i++)
            {
                scrC = CSBattleMgr.f_instance.f_playerTeam.f_lstFloorMembers[i];
                //掉血
                scrC.Hurt(null, Vector3.zero, Vector3.zero, 0f, true, m_fHurtNum);
            }
        }
    }
}
