/*
 * Fat gunner attack with two modes. A normal attack hurts the current target at once and adds the
 * attack effect. A skill attack looks for a target with CheckAttackTargetMaxRange (passing 4f) and
 * marks it with a pooled crosshair prefab for 1.5 seconds. It then registers OnSkillHurt on the
 * battle manager's tick with 1500, and that callback deals skill damage and unregisters itself.
 * m_sufferSkill and m_tickSkillHurt carry the chosen target and the pending tick between the
 * search callback and the damage callback.
 */
using GameEngine.Pool;
using GameEngine.Tick;
using GameLogic.AI.CheckTarget;
using GameLogic.ConcretEntity.Character.Property;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Sufferer;
using GameLogic.InitData;
using GameLogic.Scene.BattleScene;
using UnityEngine;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSFatGunnerAttackRule : CSBaseAttackRule
    {
        /// <summary>
        /// Target chosen by the latest skill search; OnSkillHurt reads it when the tick fires.
        /// </summary>
        private CSBaseSufferer m_sufferSkill;
        /// <summary>
        /// Pending skill-damage tick, or null when none is registered.
        /// </summary>
        private CSTick m_tickSkillHurt;

        public CSFatGunnerAttackRule(CSBaseAttacker character)
            : base(character)
        { }

        protected override void Attack()
        {
            if (!m_bIsDoSkill)
            {
                if (m_AIContor.f_target != null)
                {
                    m_AIContor.f_target.Hurt(m_AIContor, Vector3.zero, Vector3.zero, 0f, false, 0f, false, " ", " ", 1f);
                    this.m_AIContor.AddAttackEffect(null, false);
                }
            }
            else
            {
                GameLogic.AI.CheckTarget.CSCheckTarget.CheckAttackTargetMaxRange(m_CSAttacker, false, SkillCheckTarget, 4f);
            }
        }

        private void SkillCheckTarget(CSBaseSufferer suffer)
        {
            // Stored even when null, so a pending tick then finds no target and deals no damage.
            m_sufferSkill = suffer;

            if (suffer != null && !suffer.f_bIsDie)
            {
                GameObject go = GameLogic.Common.CSPrefabMgr.CreateGameObject("BombZhunxin");
                CSCharacter character = suffer as CSCharacter;
                Vector3 effectPos = suffer.f_position + Vector3.up * 2;
                // On a character the marker is parented to its chest at zero local offset so it
                // follows the body; other sufferers get it placed 2 units above their position.
                if (suffer != null && character != null)
                {
                    go.transform.parent = character.f_goChest.transform;
                    go.transform.localEulerAngles = Vector3.zero;
                    go.transform.localPosition = Vector3.zero;
                }
                else
                {
                    go.transform.position = effectPos;
                }
                CSPoolManager.DespawnAfterSeconds(go, 1.5f);

                // A tick still pending from an earlier cast is unregistered, so only the newest
                // cast deals damage.
                if (m_tickSkillHurt != null)
                {
                    CSBattleMgr.f_instance.UnRegisterTick(m_tickSkillHurt);
                }
                m_tickSkillHurt = CSBattleMgr.f_instance.RegisterTick(OnSkillHurt, 1500);
            }
        }
        private void OnSkillHurt()
        {
            if (m_sufferSkill == null || m_sufferSkill.f_bIsDie)
                return;

            // Skill damage comes from CSHeroSkillProperty for this model and side and is passed to
            // Hurt with the skill flag set to true.
            float atk = CSHeroSkillProperty.GetSkillAtk(m_AIContor.GetModelName(), m_AIContor.f_bIsPlayer);
            m_sufferSkill.Hurt(m_AIContor, Vector3.zero, Vector3.zero, 0f, true, atk, false, " ", " ", 1f);
            this.m_AIContor.AddAttackEffect(null, false);

            // Unregistered after one hit, so each cast damages at most once.
            CSBattleMgr.f_instance.UnRegisterTick(m_tickSkillHurt);
            m_tickSkillHurt = null;
            
        }
        
        protected override void PlayAction()
        {
            // Either animation plays only while a target is set.
            if (m_bIsDoSkill)
            {
                if (m_AIContor.f_target != null)
                {
                    m_AIContor.PlayAnimation(EActionState.eAS_Skill01, true);
                }
            }
            else
            {
                if (m_AIContor.f_target != null)
                {
                    m_AIContor.PlayAnimation(EActionState.eAS_Attack01, true);
                }
            }
        }
    }
}
