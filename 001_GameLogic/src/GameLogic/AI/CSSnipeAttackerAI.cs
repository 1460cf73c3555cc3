/*
 * Ranged attacker AI with extra reach against sky units. Each update returns early for forced
 * movement, stun, the update throttle, a paused timescale or a unit still inside the wall.
 * Otherwise it re-picks a target when needed, then attacks in range or moves toward the target. be
 * is a time budget: a new target or an attack refills it, moving spends the elapsed time, and once
 * it reaches zero the target is searched again. m_timeCheckPoint is reset at every exit so
 * GetElapse measures one update.
 */
using GameEngine.TimeMgr;
using GameLogic.AI.CheckTarget;
using GameLogic.Config;
using GameLogic.ConcretEntity.Character;
using GameLogic.Engine.ActionLimit;
using GameLogic.Fight.Attacker;
using GameLogic.Performance;
using UnityEngine;

namespace GameLogic.AI
{
    class CSSnipeAttackerAI:CSBaseAttackerAI
    {
        CSUpdateController m_updateController;
        /// <summary>
        /// Extra range against sky targets; it is also passed to the target search.
        /// </summary>
        float m_fSkyAddAttackRangde;
        Vector3 m_vecSuffererMoveDir = Vector3.zero;

        public CSSnipeAttackerAI(CSBaseAttacker attacker)
            : base(attacker)
        {
            m_attacker = attacker;
            m_updateController = new CSUpdateController();
            m_timeCheckPoint = new CSTimeCheckPoint();
            bc = attacker as CSCharacter;
            // be starts full at the check-target limit value.
            be = CSActionLimits.fs_ActionLimits.f_CheckTargetLimit.f_fActionValue;

            m_fSkyAddAttackRangde = CSSkillValueCfg.GetData("蛋壳对空差值").f_fNum;

        }

        public override void OnUpdate()
        {
            if (m_bSuffererMove)
            {
                SuffererMove();
                return;
            }

            if (!m_bSuffererMove && m_bVertigo)
            {
                return;
            }

            // m_bAttacking is cleared here and set again only when Attack is called below.
            m_bAttacking = false;

            // The checkpoint is reset even on throttled frames, so the next elapsed time covers
            // only one update.
            if (!m_updateController.CanUpdate())
            {
                m_timeCheckPoint.SetCheckPoint();
                return;
            }

            if (Time.timeScale != 0)
            {

                if (bc == null)
                {
                    m_timeCheckPoint.SetCheckPoint();
                    return;
                }

                // A unit still inside the wall only moves out and never attacks.
                if (!m_bIsOutWall)
                {
                    bc.DoMoveWall();
                    bc.f_bIsAttacking = false;
                    m_timeCheckPoint.SetCheckPoint();
                    return;
                }

                CheckMoveOut();

                // && binds tighter than ||, so a non-enemy target forces a new search only while
                // bc.f_bInView is true; an empty budget (be <= 0) also forces one.
                if (m_target == null || bc.f_target == null || m_target.f_bIsDie || m_target.f_suffererType != "敌人" && bc.f_bInView || be <= 0)
                {
                    // Units in cure mode do not search for targets.
                    if (!m_bIsCure)
                    {
                        bc.f_bIsAttacking = false;

                        // A successful search refills the budget.
                        CSCheckTarget.CheckAttackTargetBySoliderTypeOrder(m_attacker, m_fSkyAddAttackRangde, "天空", false, false, CheckTarget);
                        if (m_target != null)
                        {
                            be = CSActionLimits.fs_ActionLimits.f_CheckTargetLimit.f_fActionValue;
                        }
                    }
                }

                if (m_target == null && !m_bIsCure)
                {
                    bc.DoStopMove();
                    bc.DoActionState(EActionState.eAS_Stand01, false);
                    bc.f_bIsAttacking = false;
                    m_timeCheckPoint.SetCheckPoint();
                    return;
                }

                if (m_target == null)
                {
                    bc.f_bIsAttacking = false;
                    m_timeCheckPoint.SetCheckPoint();
                    return;
                }

                if (bc.IsPauseAttack && !m_bIsCure)
                {
                    bc.DoActionState(EActionState.eAS_Stand01, false);
                    m_timeCheckPoint.SetCheckPoint();
                    return;
                }

                if (bc.playChargeSkill)
                {
                    DoMove();
                    m_timeCheckPoint.SetCheckPoint();
                    return;
                }

                Vector3 nearestPos = m_target.GetNearestPos(bc.f_position);

                // Horizontal vector to the nearest point on the target; height is ignored for both
                // facing and range.
                Vector3 vecDir = new Vector3(nearestPos.x, 0, nearestPos.z) - new Vector3(bc.f_position.x, 0, bc.f_position.z);
                // The unit turns only when its facing is more than about 26° off (dot below 0.9),
                // which keeps small angle changes from re-aiming it every frame.
                if (vecDir != Vector3.zero && m_bCanSetDir && Vector3.Dot(bc.f_transRVOModel.forward, vecDir.normalized) < 0.9f)
                {
                    bc.f_vecDir = vecDir.normalized;
                }

                // Example: attack range 4, radii 0.5 and 0.5, sky bonus 2 gives attack distance 7
                // for sky targets and 5 for others.
                m_fAddRange = m_target.f_sSoliderType == "天空" ? m_fSkyAddAttackRangde : 0;

                if (vecDir.magnitude < bc.attackRange + m_target.f_fRadius + bc.f_fRadius + m_fAddRange)
                {
                    // When bd is false, ReadyAttack runs instead of Attack.
                    if (bd)
                    {
                        bc.f_bIsAttacking = true;
                        be = CSActionLimits.fs_ActionLimits.f_CheckTargetLimit.f_fActionValue;
                        if (m_bTransMove)
                        {
                            m_bTransMove = false;
                        }
                        m_bAttacking = true;
                        bc.Attack();
                        m_timeCheckPoint.SetCheckPoint();
                        return;
                    }
                    else
                    {
                        ReadyAttack(bc);
                        m_timeCheckPoint.SetCheckPoint();
                        return;
                    }
                }
                else
                {
                    if (m_bCanMove)
                    {
                        // Clearing bd while moving makes the next in-range update go through
                        // ReadyAttack first.
                        if (m_bTransAttack)
                        {
                            bd = false;
                        }
                        bc.f_bIsAttacking = false;

                        DoMove();
                    }
                    else
                    {
                        ReadyMove(bc);
                    }

                    // The budget drains only while not attacking, by the time since the last
                    // checkpoint.
                    if(!bc.f_bIsAttacking)
                        be -= m_timeCheckPoint.GetElapse();
                }
            }
            m_timeCheckPoint.SetCheckPoint();
        }

        /// <summary>
        /// Stops and stands without a target; otherwise sets the move target, picks the animation
        /// by AI type and moves.
        /// </summary>
        void DoMove()
        {
            if (bc == null)
                return;

            if (m_target == null)
            {
                bc.DoStopMove();
                bc.DoActionState(EActionState.eAS_Stand01, false);
                return;
            }

            bc.SetMoveTarget();
            // Units with this AI type play the stand animation while moving.
            if (bc.f_sAIType == "切换状态")
            {
                bc.PlayAnimation(EActionState.eAS_Stand01, false);
            }
            else
            {
                bc.DoActionState(EActionState.eAS_Run01, false);
            }
            bc.DoMove();
        }
    }
}
