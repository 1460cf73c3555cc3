/*
 * Runs a beam attack that grows stronger the longer the character keeps attacking one living
 * target. The constructor registers the rule for per-frame updates. Each frame, OnUpdate times how
 * long the attack has been held, raises the stage from 2 to 3 after four seconds, and rebuilds the
 * line renderer whenever the stage changes. It also keeps a pooled smoke effect at the character
 * while at stage 3 and points the beam at the target. PlayAction hurts the target with a value
 * chosen by the current stage, and OnDie unregisters the update and returns the beam and smoke to
 * the pool.
 */
using GameLogic.Fight.Attacker;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.Fight.MagicEffect;
using UnityEngine;
using GameEngine.Pool;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSBatAttackRule : CSBaseAttackRule, IUpdateObserver
    {
        CSCharacter m_character;
        /// <summary>
        /// Stage the existing line renderer was built for; when m_uCurStage moves away from it,
        /// OnUpdate discards the beam so that AddLineRenderer builds a new one for the new stage.
        /// </summary>
        int m_uPreStage = 2;
        int m_uCurStage = 2;
        /// <summary>
        /// Seconds of continuous attacking needed before the stage rises by one.
        /// </summary>
        float m_fUpStageTime = 4f;
        /// <summary>
        /// Time.time at which the current stage began; zero means timing has not started and is set
        /// on the next attacking frame.
        /// </summary>
        float m_fLastTime;

        GameObject m_goYanwuEffect;

        public CSBatAttackRule(CSBaseAttacker character)
            : base(character)
        {
            m_character = character as CSCharacter;
            CSUpdateMgr.RegisterUpdate(this);
        }

        public void OnUpdate()
        {
            // Stopping the attack, losing the target or the target dying resets the timer and
            // stage and returns the beam and smoke to the pool, so the next attack starts again
            // from stage 2.
            if (!m_character.f_bIsAttacking || m_character.f_target == null || m_character.f_target.f_bIsDie)
            {
                m_fLastTime = 0f;
                m_uCurStage = 2;

                if (m_character.f_LineRender != null)
                {
                    m_character.SetLinePosition(Vector3.zero, Vector3.zero, m_character.f_LineRender.GetComponentInChildren<LineRenderer>());
                    m_character.SetParticlePos(m_character.f_LineRender.gameObject, Vector3.zero, Vector3.zero);
                    CSPoolManager.Despawn(m_character.f_LineRender.gameObject);
                    m_character.f_LineRender = null;
                }
                if (m_goYanwuEffect != null)
                {
                    CSPoolManager.Despawn(m_goYanwuEffect);
                    m_goYanwuEffect = null;
                }

                return;
            }

            if (m_fLastTime == 0f)
                m_fLastTime = Time.time;

            // Example: timing starts at Time.time 10, so at 14 or later the stage goes from 2 to 3
            // and the timer restarts; the `< 3` check keeps stage 3 as the ceiling.
            if (Time.time - m_fLastTime >= m_fUpStageTime && m_uCurStage < 3)
            {
                m_fLastTime = Time.time;
                m_uCurStage++;
            }

            // The old renderer is despawned here and recreated below by AddLineRenderer with the
            // new stage number.
            if (m_uCurStage != m_uPreStage)
            {
                if (m_character.f_LineRender != null)
                {
                    m_character.SetLinePosition(Vector3.zero, Vector3.zero, m_character.f_LineRender.GetComponentInChildren<LineRenderer>());
                    m_character.SetParticlePos(m_character.f_LineRender.gameObject, Vector3.zero, Vector3.zero);
                    CSPoolManager.Despawn(m_character.f_LineRender.gameObject);
                    m_character.f_LineRender = null;
                }
                m_uPreStage = m_uCurStage;
            }

            // At stage 3 the smoke is spawned once and then moved to the character's position
            // every frame; at any other stage it is despawned and cleared.
            if (m_uCurStage == 3)
            {
                if (m_goYanwuEffect == null)
                {
                    m_goYanwuEffect = CSEffectControler.CreateParticleEffect("Hero35Yanwu", m_character.f_position, -1f, 1f, false, null, default(Quaternion), true);
                }
                else
                {
                    m_goYanwuEffect.transform.localPosition = m_character.f_position;
                }
            }
            else
            {
                CSPoolManager.Despawn(m_goYanwuEffect);
                m_goYanwuEffect = null;
            }

            if (m_character.f_LineRender == null)
            {
                m_character.f_LineRender = m_character.AddLineRenderer(m_uCurStage).transform;
            }

            if (m_character.f_LineRender != null && m_character.f_target != null)
            {
                Vector3 targetEffectPos;
                // Aim point: a character's chest object when it has one; otherwise a point raised
                // by the target's radius and pulled toward the attacker by 0.8 radius for
                // characters and forts, or by 0.2 radius for anything else.
                if (m_character.f_target as CSCharacter != null && (m_character.f_target as CSCharacter).f_goChest != null)
                {
                    targetEffectPos = (m_character.f_target as CSCharacter).f_goChest.transform.position;
                }
                else if (m_character.f_target as CSCharacter != null || m_character.f_target as GameLogic.ConcretEntity.Building.Fort.CSFort != null)
                {
                    targetEffectPos = m_character.f_target.f_position + Vector3.up * m_character.f_target.f_fRadius + (m_character.f_position - m_character.f_target.f_position).normalized * m_character.f_target.f_fRadius * 0.8f;
                }
                else
                {
                    targetEffectPos = m_character.f_target.f_position + Vector3.up * m_character.f_target.f_fRadius + (m_character.f_position - m_character.f_target.f_position).normalized * m_character.f_target.f_fRadius * 0.2f;
                }

                // The beam and its particles run from the f_goGongji object to the aim point and
                // are refreshed every frame while attacking.
                m_character.SetLinePosition(m_character.f_goGongji.transform.position, targetEffectPos, m_character.f_LineRender.GetComponentInChildren<LineRenderer>());
                m_character.SetParticlePos(m_character.f_LineRender.gameObject, m_character.f_goGongji.transform.position, targetEffectPos);
            }
        }

        protected override void PlayAction()
        {
            m_character.PlayAnimation(EActionState.eAS_Attack01, true);
            if (m_character.f_target != null)
            {
                float atk = 0f;
                // Stage picks Hurt's last argument: with ATK 100, stage 1 gives -50, stage 3 gives
                // 200, and stage 2 leaves it at 0.
                if (m_uCurStage == 1)
                {
                    atk = -m_character.ATK * 0.5f;
                }
                else if (m_uCurStage == 3)
                {
                    atk = m_character.ATK *2f;
                }
                
                m_character.f_target.Hurt(m_character, Vector3.zero, Vector3.zero, 0f, false, 0f, false, " ", " ", atk);
            }
        }

        public override void OnDie()
        {
            // Unregistering first stops OnUpdate from building a new beam after the cleanup below.
            CSUpdateMgr.UnRegisterUpdate(this);
            
            if (m_character.f_LineRender != null)
            {
                m_fLastTime = 0f;
                m_uCurStage = 2;
                m_character.SetLinePosition(Vector3.zero, Vector3.zero, m_character.f_LineRender.GetComponentInChildren<LineRenderer>());
                m_character.SetParticlePos(m_character.f_LineRender.gameObject, Vector3.zero, Vector3.zero);
                CSPoolManager.Despawn(m_character.f_LineRender.gameObject);
                m_character.f_LineRender = null;
            }

            if (m_goYanwuEffect != null)
            {
                CSPoolManager.Despawn(m_goYanwuEffect);
                m_goYanwuEffect = null;
            }
        }
    }
}
