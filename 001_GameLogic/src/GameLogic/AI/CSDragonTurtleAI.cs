/*
 * Runs a grab skill that pulls an enemy to the unit. While idle, each update searches for a pull
 * target within skill range and runs the base AI. When CanUseSkill passes, the unit stops, plays
 * the out animation and freezes the target's AI and RVO controller. A tick at the clip end shows
 * the hand. DoSkill then sends the hand to the target, stuns it on contact and drags both back.
 * When the hand returns, the back animation plays and a second tick releases the target. OnDie
 * undoes whatever the skill left in place.
 */
using GameEngine.Pool;
using GameEngine.Tick;
using GameEngine.TimeMgr;
using GameLogic.AI.CheckTarget;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Sufferer;
using GameLogic.Performance;
using GameLogic.Scene.BattleScene;
using UnityEngine;

namespace GameLogic.AI
{
    class CSDragonTurtleAI : CSBaseAttackerAI
    {
        CSUpdateController m_updateController;
        CSHeroFightSkillCfg m_SkillOneCfg;
        CSTimeCheckPoint m_checkPoint;
        /// <summary>
        /// Pull target, refreshed only by idle updates, so it stays fixed for the whole skill.
        /// </summary>
        CSCharacter m_catchTarget;
        /// <summary>
        /// Model scale applied to the hand object so the hand matches the unit's size.
        /// </summary>
        float m_fModelScal = 1;
        /// <summary>
        /// Stun duration, read at field initialisation and applied when the hand reaches the
        /// target.
        /// </summary>
        float m_fJiYunTime = CSSkillValueCfg.GetData("龙龟牵引眩晕").f_fNum;
        CSTick m_tick;
        CSTick m_backTick;
        Transform m_goHand;
        Transform m_goAttackHand;
        GameObject m_goHandEffect;
        LineRenderer m_goHandLine;
        string m_sSkillName;
        /// <summary>
        /// m_bIsPlaySkill spans the whole skill, m_bDoSkill runs from hand launch to the back tick,
        /// and m_bOut and m_bBack pick the DoSkill phase.
        /// </summary>
        bool m_bIsPlaySkill = false;
        bool m_bDoSkill = false;
        bool m_bOut = false;
        bool m_bBack;

        public CSDragonTurtleAI(CSBaseAttacker attacker)
            : base(attacker)
        {
            m_sSkillName = bc.f_sSkillName;
            m_updateController = new CSUpdateController();
            m_SkillOneCfg = CSHeroFightSkillCfg.GetData(m_sSkillName);
            m_checkPoint = new CSTimeCheckPoint();
            m_goAttackHand = bc.GetChildren("AttackHand").transform;
            m_fModelScal = CSResSoldierScaleCfg.GetData(bc.GetModelName()).modelScale;
            m_catchTarget = null;
        }

        public override void OnUpdate()
        {
            // Forced movement and stun take priority over all skill and attack logic.
            if (m_bSuffererMove)
            {
                SuffererMove();
                return;
            }

            if (!m_bSuffererMove && m_bVertigo)
            {
                return;
            }

            if (bc == null)
            {
                return;
            }

            // CanUseSkill needs the run or stand animation, so after the out animation starts this
            // branch does not repeat and the later branches run.
            if (CanUseSkill())
            {
                bc.DoStopMove();
                m_bIsPlaySkill = true;
                bc.PlayAni(EActionState.eAS_Out);
                m_catchTarget.StopAI();
                m_catchTarget.SetRvoControllerActive(false);
                // Out clip length in seconds becomes the tick interval in milliseconds.
                m_tick = CSBattleMgr.f_instance.RegisterTick(OnOutTick, (int)(bc.GetClipLength(EActionState.eAS_Out) * 1000));
            }
            else if (m_bDoSkill)
            {
                DoSkill();
            }
            else if(!m_bIsPlaySkill)
            {
                // Target search and the base AI run only when no skill is in progress.
                m_catchTarget = CSCheckTarget.CheckComeHereTarget(bc, m_SkillOneCfg.f_fSkillRange) as CSCharacter;
                base.OnUpdate();
            }

            m_checkPoint.SetCheckPoint();
        }

        void DoSkill()
        {
            if (m_bOut)
            {
                // The hand flies at 20 units per second toward the target's current position.
                var atackDir = m_catchTarget.f_position - m_goHand.position;

                // Within 1 unit the phase switches to the return and the target is stunned; the
                // hand still moves this frame.
                if(atackDir.magnitude < 1)
                {
                    m_bOut = false;
                    m_bBack = true;
                    m_catchTarget.f_AI.SetVertigo(m_fJiYunTime);
                }

                m_goHand.position += atackDir.normalized * 20 * Time.deltaTime;
                m_catchTarget.f_bDrag = true;
                m_catchTarget.f_bIsBreakFront = true;
            }
            else if(m_bBack)
            {
                var dir = m_goAttackHand.position - m_goHand.position;

                // The return ends at 0.5 plus the target's radius from the attack bone, leaving
                // room for the target held at the hand.
                if (dir.magnitude < 0.5f + m_catchTarget.f_fRadius)
                {
                    m_goHand.gameObject.SetActive(false);
                    m_goHandEffect.SetActive(false);
                    bc.PlayAni(EActionState.eAS_Back);
                    // The back tick fires when the back clip ends and releases the target.
                    m_backTick = CSBattleMgr.f_instance.RegisterTick(OnBackTick, (int)(bc.GetClipLength(EActionState.eAS_Back) * 1000));
                    m_bBack = false;
                }

                m_goHand.position += dir.normalized * 20 * Time.deltaTime;

                // The target moves with the hand only while farther than 0.5 plus both radii. With
                // radii 0.5 and 0.5 it stops 1.5 from the attacker instead of overlapping it.
                if (Vector3.Distance(m_catchTarget.f_position, bc.f_position) > 0.5f + bc.f_fRadius + m_catchTarget.f_fRadius)
                   m_catchTarget.f_position += dir.normalized * 20 * Time.deltaTime;
            }

            // The line is redrawn each frame from the hand to the attack bone.
            m_goHandLine.SetPosition(0, m_goHand.position);
            m_goHandLine.SetPosition(1, m_goAttackHand.position);
        }

        void OnOutTick()
        {
            m_bDoSkill = true;

            // The hand and line effect are created on first use and only reactivated afterwards.
            if (m_goHand == null)
            {
                m_goHand = CSPrefabMgr.CreateGameObject("Hero32Hand").transform;
                m_goHand.localScale *= m_fModelScal;
                m_goHandEffect = CSEffectControler.CreateParticleEffect("Hero32HandLine");
                m_goHandLine = m_goHandEffect.GetComponentInChildren<LineRenderer>();
            }
            else
            {
                m_goHand.gameObject.SetActive(true);
                m_goHandEffect.SetActive(true);
            }

            m_goHand.position = m_goAttackHand.position;
            m_goHand.rotation = m_goAttackHand.rotation;

            m_goHandLine.SetPosition(0, m_goHand.position);
            m_goHandLine.SetPosition(1, m_goAttackHand.position);

            bc.PlayAni(EActionState.eAS_Skill02, true);
            m_bOut = true;

            // Unregisters the out tick so it fires only once.
            if (m_tick != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            }
        }

        void OnBackTick()
        {
            // Gives the target back its drag flag, RVO controller and AI; a target still stunned
            // is kept stopped.
            if (m_catchTarget != null)
            {
                m_catchTarget.f_bDrag = false;
                m_catchTarget.SetRvoControllerActive(true);
                m_catchTarget.ResumeAI(false);
                if (m_catchTarget.f_AI.f_bVertigo)
                {
                    m_catchTarget.DoStopMove();
                }
            }

            m_bDoSkill = false;
            m_bIsPlaySkill = false;

            if(m_backTick != null)          
                CSBattleMgr.f_instance.UnRegisterTick(m_backTick);

        }

        /// <summary>
        /// Fails on no target, a non-enemy type, a unit not running or standing, a target of the
        /// same model, or a skill-manager refusal.
        /// </summary>
        bool CanUseSkill()
        {
            if (m_catchTarget == null)
                return false;

            // The string is compared with the sufferer type set elsewhere.
            if (m_catchTarget.f_suffererType != "敌人")
            {
                return false;
            }

            if (!bc.IsPlaying(EActionState.eAS_Run01) && !bc.IsPlaying(EActionState.eAS_Stand01))
            {
                return false;
            }

            if (m_catchTarget.GetModelName() == bc.GetModelName())
            {
                return false;
            }

            if (!CSHeroSkillMgr.CheckPlaySkill(m_sSkillName, bc, m_catchTarget))
            {
                return false;
            }

            return true;
        }

        public override void OnDie()
        {
            base.OnDie();

            if (m_goHand != null)
            {
                // The hand was created from a prefab and is destroyed, while the line effect is
                // despawned back to the pool.
                UnityEngine.Object.Destroy(m_goHand.gameObject);
            }

            if (m_goHandEffect != null)
            {
                CSPoolManager.Despawn(m_goHandEffect);
            }

            if (m_catchTarget != null)
            {
                m_catchTarget.f_bDrag = false;
                m_catchTarget.SetRvoControllerActive(true);
                m_catchTarget.ResumeAI(false);
                if (m_catchTarget.f_AI.f_bVertigo)
                {
                    m_catchTarget.DoStopMove();
                }
            }
            m_bIsPlaySkill = false;
            m_bDoSkill = false;
            m_bOut = false;
            m_bBack = false;

            // Both ticks are unregistered so neither fires after death.
            if (m_tick != null) CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            if (m_backTick != null) CSBattleMgr.f_instance.UnRegisterTick(m_backTick);

        }
    }
}
