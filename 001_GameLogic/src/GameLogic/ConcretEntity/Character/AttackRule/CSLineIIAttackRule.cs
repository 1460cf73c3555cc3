/*
 * Draws two beams from the character's two weapon attach points to a point on its target, and
 * shows them only while an attack is under way and the target stays in reach. OnUpdate is
 * registered with the update manager for the rule's life. Each frame it re-aims the beams and the
 * impact effect, then calls SetActive. SetActive starts a windup tick when showing and hides at
 * once otherwise. OnTick toggles the objects held on the CSLineIIAI and sets m_bHurt, which
 * PlayAction reads to decide whether the animation also hurts the target. OnDie must run to stop
 * the updates and any pending tick.
 */
using System;
using UnityEngine;
using GameLogic.Fight.Attacker;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.AI;
using GameLogic.Config;
using GameLogic.Scene.BattleScene;
using GameEngine.Tick;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSLineIIAttackRule : CSBaseAttackRule, IUpdateObserver
    {
        private CSLineIIAI m_AI;
        /// <summary>
        /// Last aim point and self position drawn; OnUpdate compares against them to skip redrawing
        /// when neither has moved more than 0.01.
        /// </summary>
        Vector3 m_vecTargetPos;
        Vector3 m_vecSelfPos;

        Transform m_transGongji1;
        Transform m_transGongji2;

        private int m_uReadyAttakTime;
        private bool m_bActives;
        private bool m_bHurt;
        private CSTick m_tick;

        private LineRenderer m_LineRendererI;
        private LineRenderer m_LineRendererII;

        private LineRenderer m_LineRendererParticleI;
        private LineRenderer m_LineRendererParticleII;

        public CSLineIIAttackRule(CSBaseAttacker character)
            :base(character)
        {
            // The AI must be a CSLineIIAI, because the beams, their renderers and the impact
            // effect are stored on it so OnTick can toggle them.
            m_AI = bi.f_AI as CSLineIIAI;
            m_AI.m_LineI = bi.AddLineRenderer();
            m_AI.m_LineII = bi.AddLineRenderer();
            // Only the first beam is checked; when it is null all four renderer fields stay null,
            // and OnUpdate then passes null renderers to SetLinePosition.
            if (m_AI.m_LineI != null)
            {
                m_LineRendererI = m_AI.m_LineI.GetComponentInChildren<LineRenderer>();
                m_LineRendererII = m_AI.m_LineII.GetComponentInChildren<LineRenderer>();

                // Each beam's second renderer is the child named Particle3 under its first child,
                // and it is drawn along the same segment as the main beam.
                m_LineRendererParticleI = m_AI.m_LineI.transform.GetChild(0).FindChild("Particle3").GetComponent<LineRenderer>();
                m_LineRendererParticleII = m_AI.m_LineII.transform.GetChild(0).FindChild("Particle3").GetComponent<LineRenderer>();
            }

            m_AI.m_LineBD = GameLogic.Fight.MagicEffect.CSEffectControler.CreateParticleEffect("Hero30BD");

            // Marking the rule active first makes the next call a real change, so SetActive runs
            // its hide path at once and every beam object starts hidden.
            m_bActives = true;
            SetActive(false, true);
            CSUpdateMgr.RegisterUpdate(this);
            // Windup from config, multiplied by 1000 into the tick's integer delay; 0.4 becomes
            // 400.
            m_uReadyAttakTime = (Int32)(CSSkillValueCfg.GetData("雷神普攻前摇时间").f_fNum * 1000);

            m_vecTargetPos = Vector3.zero;
            m_vecSelfPos = Vector3.zero;

            m_transGongji1 = bi.f_goGongji.transform;       //武器的攻击父结点
            m_transGongji2 = bi.f_goGongji1.transform;      //武器的攻击父结点
        }

        /// <summary>
        /// Only a real change of state resets m_bHurt and toggles the effects. Repeated calls with
        /// the same value do nothing. Showing waits for the windup (m_uReadyAttakTime) unless
        /// bImmediate is set; hiding is at once.
        /// </summary>
        private void SetActive(bool bActive, bool bImmediate = false)
        {
            if (m_bActives == bActive)
            {
                return;
            }
            m_bHurt = false;

            m_bActives = bActive;

            // Showing never finds a windup pending: the last hiding ran OnTick, which drops it.
            if (bActive && !bImmediate)
            {
                m_tick = CSBattleMgr.f_instance.RegisterTick(OnTick, m_uReadyAttakTime);
                return;
            }
            OnTick();
        }

        private void OnTick()
        {
            if (m_tick != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tick);
                m_tick = null;
            }
            // PlayAction deals damage only once the beams are up after the windup, never while
            // they are hidden.
            m_bHurt = m_bActives;
            if (m_AI.m_LineI != null)
            {
                m_AI.m_LineI.SetActive(m_bActives);
            }
            if (m_AI.m_LineII != null)
            {
                m_AI.m_LineII.SetActive(m_bActives);
            }

            if (m_AI.m_LineBD != null)
            {
                m_AI.m_LineBD.SetActive(m_bActives);
            }
        }

        public void OnUpdate()
        {
            // Leash test: the beams drop once the distance exceeds range plus both radii plus 2.
            // With range 3 and radii 0.5 and 1, that limit is 6.5.
            if (!bi.f_bIsAttacking || bi.f_target == null || bi.f_target.f_bIsDie || 
                Vector3.Distance(bi.f_position, bi.f_target.f_position) > (bi.attackRange + bi.f_fRadius + bi.f_target.f_fRadius + 2f))
            {
                SetActive(false);
                return;
            }

            // The aim point sits one target radius above the target's position and one radius
            // toward the attacker, on the side of the target that faces it.
            Vector3 vecTar = bi.f_target.f_position + Vector3.up * bi.f_target.f_fRadius + (bi.f_position - bi.f_target.f_position).normalized * bi.f_target.f_fRadius;
            if (Vector3.Distance(vecTar, m_vecTargetPos) > 0.01f || Vector3.Distance(m_vecSelfPos, bi.f_position) > 0.01f)
            {
                m_vecTargetPos = vecTar;
                m_vecSelfPos = bi.f_position;

                // Each weapon point gets a main beam and a particle beam, four renderers in all,
                // and every one ends at the same aim point.
                bi.SetLinePosition(m_transGongji1.position, vecTar, m_AI.m_LineI != null ? m_LineRendererI : null);
                bi.SetLinePosition(m_transGongji2.position, vecTar, m_AI.m_LineII != null ? m_LineRendererII : null);

                bi.SetLinePosition(m_transGongji1.position, vecTar, m_AI.m_LineI != null ? m_LineRendererParticleI : null);
                bi.SetLinePosition(m_transGongji2.position, vecTar, m_AI.m_LineII != null ? m_LineRendererParticleII : null);

                bi.SetParticlePos(m_AI.m_LineI, m_transGongji1.position, vecTar);
                bi.SetParticlePos(m_AI.m_LineII, m_transGongji2.position, vecTar);

                SetLineBDPos(vecTar);
            }

            // Called on every in-range frame; only the first call after hiding starts a windup,
            // because later calls return early in SetActive.
            SetActive(true);
        }

        private void SetLineBDPos(Vector3 vecPos)
        {
            if (m_AI.m_LineBD == null)
            {
                return;
            }

            Transform transEffect = m_AI.m_LineBD.transform;
            // The impact effect faces along the line from the chest to the aim point and sits on
            // that point.
            transEffect.rotation = Quaternion.LookRotation(vecPos - bi.f_goChest.transform.position);
            transEffect.position = vecPos;
        }

        protected override void PlayAction()
        {
            bi.PlayAnimation(EActionState.eAS_Attack01, true);

            if (bi.f_target != null && m_bHurt)
            {
                // Damage is dealt only while m_bHurt is set, so a hit cannot land before the beams
                // are up after the windup.
                bi.f_target.Hurt(bi, Vector3.one, Vector3.zero, 0f, false, 0f);
            }
        }

        /// <summary>
        /// Unregistering stops OnUpdate and a pending windup from touching the beams after death.
        /// </summary>
        public override void OnDie()
        {
            CSUpdateMgr.UnRegisterUpdate(this);
            if (m_tick != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tick);
                m_tick = null;
            }
        }
    }
}
