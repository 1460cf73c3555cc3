/*
 * Gives this character a one-time split. On the first update where HP is below half, it spawns two
 * allied units beside itself unless it is an immediate or skill-spawned unit. The base AI then
 * runs as usual.
 */
using GameLogic.Common;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Fight.MagicEffect;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.RefreshSoldiers;
using GameLogic.Scene;
using GameLogic.Framework;

namespace GameLogic.AI
{
    class CSNinjiaAI : CSBaseAttackerAI
    {
        CSCharacter m_character;

        /// <summary>
        /// Cleared after the first check that finds HP below half, whether or not units were
        /// spawned, so the split happens at most once.
        /// </summary>
        bool bSkill1 = true;

        public CSNinjiaAI(CSBaseAttacker character) : base(character)
        {
            m_character = character as CSCharacter;
        }

        public override void OnUpdate()
        {

            if (bSkill1 && m_character.f_Property.m_fCurHP < m_character.f_Property.m_fMaxHP * 0.5f)
            {
                if (!m_character.f_bIsImmediately && !m_character.f_IsSkillSoldier)
                {
                    CSEffectControler.CreateParticleEffect("FenShen", m_character.f_position, 2.0f, 1.5f, false);
                    // Each spawn point is one unit forward or back along z. Normally one unit goes
                    // forward and one goes back; within one unit of the ground's max x both go
                    // back, and near the min x both go forward.
                    Vector3 vecPos = (m_character.f_position + Vector3.forward).x > CSTopRefreshSoldiers._GroundWidthMax - 1.0f ? m_character.f_position + Vector3.back : m_character.f_position + Vector3.forward;
                    List<CSCharacter> left = CSBattleMgr.f_instance.RecruitSoldiers("忍者", 1, vecPos, m_character.f_bIsPlayer, false, false, false, false, 0, 0.9f, CSSceneMgr.f_sCurFieldId == "battleShow", false);
                    vecPos = (m_character.f_position + Vector3.forward).x < CSTopRefreshSoldiers._GroundWidthMin + 1.0f ? m_character.f_position + Vector3.forward : m_character.f_position + Vector3.back;
                    List<CSCharacter> right = CSBattleMgr.f_instance.RecruitSoldiers("忍者", 1, vecPos, m_character.f_bIsPlayer, false, false, false, false, 0, 0.9f, CSSceneMgr.f_sCurFieldId == "battleShow", false);

                    // In the battleShow field the spawned units are also registered with
                    // CSBattleShowMgr, matching the flag passed to RecruitSoldiers.
                    if (CSSceneMgr.f_sCurFieldId == "battleShow")
                    {
                        CSBattleShowMgr.AddCharacter(left[0]);
                        CSBattleShowMgr.AddCharacter(right[0]);
                    }
                }
                bSkill1 = false;
            }
            base.OnUpdate();
        }
    }
}
