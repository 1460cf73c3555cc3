/*
 * Speeds a unit up while it closes on a target. CheckSkill passes only when the unit is not
 * already sprinting and not attacking, the target is closer than the skill range and the skill
 * manager allows the skill. Move speed is then scaled by a configured factor and a tail effect is
 * shown. After base.OnUpdate, an attack made in that update restores speed and hides the effect.
 * The effect object is created once and despawned on death.
 */
using GameEngine.Pool;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using UnityEngine;

namespace GameLogic.AI
{
    /// <summary>
    /// 冲刺ai
    /// </summary>
    class CSSprintAI : CSBaseAttackerAI
    {
        CSCharacter m_character;
        CSHeroFightSkillCfg skillCfg;
        GameObject m_goChongji;

        float m_fSpeed = 1;
        bool m_bSkill;

        public CSSprintAI(CSBaseAttacker character):base(character)
        {
            m_character = character as CSCharacter;
            skillCfg = CSHeroFightSkillCfg.GetData(m_character.f_sSkillName);
            m_fSpeed = CSSkillValueCfg.GetData("忍者冲刺速度倍数").f_fNum;

            // Created once, parented to the tail bone with a reset local transform and hidden
            // until a sprint starts.
            m_goChongji = CSPrefabMgr.CreateGameObject("PRE_Hero29_chongji");
            var parent = m_character.GetChildren("Tail");

            m_goChongji.transform.parent = parent.transform;
            m_goChongji.transform.localPosition = Vector3.zero;
            m_goChongji.transform.localEulerAngles = Vector3.zero;
            m_goChongji.transform.localScale = Vector3.one;

            m_goChongji.SetActive(false);
        }

        public override void OnUpdate()
        {
            if (CheckSkill())
            {
                DoSpeedUp();
            }

            // The base update runs between the speed-up and the attack check, so a sprint begun in
            // an update that also attacks ends in that same update.
            base.OnUpdate();
            

            if (m_bAttacking && m_bSkill)
            {
                DoSpeedDown();
            }        
        }

        bool CheckSkill()
        {
            if (m_bSkill)
            {
                return false;
            }

            if (m_character == null)
            {
                return false;
            }

            if (m_character.f_bIsAttacking)
            {
                return false;
            }

            if (m_target == null)
            {
                return false;
            }

            float distance = (m_character.f_position - m_target.f_position).magnitude;
            // The comparison is strict, so a target at exactly the skill range does not trigger a
            // sprint.
            if (distance >= skillCfg.f_fSkillRange)
            {
                return false;
            }

            if (!CSHeroSkillMgr.CheckPlaySkill(m_character.f_sSkillName, m_character, m_target))
            {
                return false;
            }

            return true;
        }

        void DoSpeedUp()
        {
            m_goChongji.SetActive(true);
            m_character.SetMoveSpeedScale(m_fSpeed);
            m_bSkill = true;
        }

        void DoSpeedDown()
        {
            m_goChongji.SetActive(false);
            // The reciprocal of the factor passed in DoSpeedUp: for 3, 1/3.
            m_character.SetMoveSpeedScale(1.0f / m_fSpeed);
            m_bSkill = false;
        }

        public override void OnDie()
        {
            base.OnDie();
            m_goChongji.SetActive(false);
            m_bSkill = false;
            // The effect is detached from the dying character before it goes back to the pool.
            m_goChongji.transform.parent = null;
            CSPoolManager.Despawn(m_goChongji);
        }

    }
}
