/*
 * Pulls the drag target to the caster's head, then drops it back to the ground. Do binds to the
 * character two levels above the effect object and flags it and its drag target as dragging. It
 * also stops the caster's AI, adds a line renderer, turns off the target's RVO controller,
 * computes a pull speed and registers OnTick with an interval of 20. OnTick pulls the target
 * toward the head until it is within the target's radius; it then hurts the target, removes the
 * line and lets it fall at 5 units per second down to the caster's starting y. At that height RVO,
 * flags and AI are restored and the tick is unregistered. If the caster dies, or the target is
 * gone or dead, OnTick ends the drag early.
 */
using UnityEngine;
using GameLogic.ConcretEntity.Character;
using GameLogic.Scene.BattleScene;
using GameLogic.Map;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.Fight.MagicEffect;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.InitData;
using GameLogic.Framework;
using GameEngine.Tick;
using GameEngine.TimeMgr;

namespace GameLogic.Fight.MagicOp
{
    class CSComeHereMOP : CSDoMOP
    {
        /// <summary>
        /// Non-null while a drag is running; Do returns immediately while it is set, so each op
        /// instance runs one drag at a time.
        /// </summary>
        private CSCharacter m_character = null;
        private CSTimeCheckPoint m_timeCheckPoint = null;
        private CSTick m_tick = null;
        /// <summary>
        /// Configured drag time; the pull speed is a distance divided by it.
        /// </summary>
        private float m_DragTime = 0;
        /// <summary>
        /// Pull speed; OnTick moves the target at twice this value.
        /// </summary>
        private float m_fNum = 0;
        /// <summary>
        /// The caster's y when the drag begins; the falling target is clamped to it.
        /// </summary>
        private float m_fPosY = 0;
        /// <summary>
        /// Phase flag: false while pulling, true while dropping.
        /// </summary>
        private bool m_bDown = false;

        public void OnTick()
        {
            if (m_character != null && !m_character.f_bIsDie)
            {
                m_character.PlayAnimation(EActionState.eAS_Skill02, true);
                if (m_character.f_DragSufferer != null && !m_character.f_DragSufferer.f_bIsDie)
                {
                    if (!m_bDown)
                    {
                        // The direction is recomputed every tick because the head can move; the
                        // step is elapsed time times twice m_fNum.
                        Vector3 dir = (m_character.f_goHead.transform.position - m_character.f_DragSufferer.f_position).normalized;
                        m_character.f_DragSufferer.f_position += dir * m_timeCheckPoint.GetElapse() * m_fNum * 2;
                        m_character.SetLinePosition(m_character.f_goHead.transform.position, m_character.f_DragSufferer.f_position, m_character.f_LineRender.GetComponentInChildren <LineRenderer >());
                        // Arrival means the target is within its own radius of the head.
                        if (Vector3.Distance (m_character.f_goHead.transform.position, m_character.f_DragSufferer.f_position) < m_character.f_DragSufferer.f_fRadius)
                        {
                            float fStartAtk = 0;
                            // Damage comes from the caster's hero skill attack at level 1.
                            fStartAtk = CSHeroSkillProperty.GetSkillAtk(m_character.GetModelName(), m_character.f_bIsPlayer, 1);
                            m_character.f_DragSufferer.Hurt(m_character, dir.normalized, Vector3.zero, 0, true, fStartAtk, false, m_character.f_sModelName + 1);
                            // The line is zeroed, despawned and its field cleared, so the cleanup
                            // branch below does not despawn it again.
                            m_character.SetLinePosition(Vector3.zero, Vector3.zero, m_character.f_LineRender.GetComponentInChildren<LineRenderer>());
                            GameEngine.Pool.CSPoolManager.Despawn(m_character.f_LineRender.gameObject);
                            m_character.f_LineRender = null;
                            m_character.PlayAnimation(EActionState.eAS_Skill03, false);
                            m_bDown = true;
                        }
                    }
                    else
                    {
                        // During the drop the target falls at 5 units per second of elapsed time.
                        m_character.f_DragSufferer.f_position -= Vector3.up * m_timeCheckPoint.GetElapse() * 5;
                        if (m_character.f_DragSufferer.f_position.y < m_fPosY)
                        {
                            m_character.f_DragSufferer.f_position = new Vector3(m_character.f_DragSufferer.f_position.x,
                                m_fPosY, m_character.f_DragSufferer.f_position.z);
                            (m_character.f_DragSufferer as GameLogic.ConcretEntity.Character.CSCharacter).SetRvoControllerActive(true);
                            m_character.f_bDrag = false;
                            m_character.f_DragSufferer.f_bDrag = false;
                            m_character.f_DragSufferer = null;
                            m_character.ResumeAI(true);
                            // Clearing m_character and m_bDown lets Do start a new drag.
                            m_character = null;
                            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
                            m_bDown = false;
                        }
                    }
                }
                else
                {
                    // The target vanished or died mid-drag: only the caster's line, animation, AI
                    // and drag flag are restored here.
                    if (m_character.f_LineRender != null)
                    {
                        m_character.SetLinePosition(Vector3.zero, Vector3.zero, m_character.f_LineRender.GetComponentInChildren<LineRenderer>());
                        GameEngine.Pool.CSPoolManager.Despawn(m_character.f_LineRender.gameObject);
                        m_character.f_LineRender = null;
                    }
                    m_character.PlayAnimation(EActionState.eAS_Skill03, false);
                    m_character.ResumeAI(true);
                    m_character.f_bDrag = false;
                    m_character.f_DragSufferer = null;
                    m_character = null;
                    CSBattleMgr.f_instance.UnRegisterTick(m_tick);
                }
            }
            else
            {
                // A dead or missing caster ends the tick without touching the target.
                m_character = null;
                CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            }
            // Resetting the checkpoint every tick makes the next GetElapse cover one tick
            // interval.
            m_timeCheckPoint.SetCheckPoint();
        }

        public override void Do(GameObject MagicEffectObject)
        {
            if (m_character != null)
            {
                return;
            }
            // The caster is the SCR_Character two transform levels above the effect object.
            m_character = MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;
        
            m_character.f_bDrag = true;
            m_character.f_bIsBreakFront = true;
            // f_DragSufferer must already be set on the caster; Do dereferences it without a
            // check.
            m_character.f_DragSufferer.f_bDrag = true;
            m_character.f_DragSufferer.f_bIsBreakFront = true;
            m_character.StopAI();
            m_fPosY = m_character.f_position.y;
            m_tick = CSBattleMgr.f_instance.RegisterTick(new TickDelegate(OnTick), 20);
            m_character.f_LineRender = m_character.AddLineRenderer(1).transform;
            (m_character.f_DragSufferer as GameLogic.ConcretEntity.Character.CSCharacter).SetRvoControllerActive(false);
            m_timeCheckPoint = new CSTimeCheckPoint();
            m_DragTime = CSBattleValueCfg.GetData("小狗拉人时间").f_fNum;
            // Speed is the gap between the two bodies over the drag time; for example, distance 8,
            // radii 1 and 1, and time 2 give (8 - 1 - 1) / 2 = 3.
            m_fNum = (m_character.GetBattleDistance(m_character.f_DragSufferer.f_position) - m_character.f_fRadius - m_character.f_DragSufferer.f_fRadius) / m_DragTime;
            // When the radii already overlap, the speed comes from the gap to the head instead.
            if (m_fNum <= 0)
            {
                m_fNum = Vector3.Distance(m_character.f_goHead.transform.position, m_character.f_DragSufferer.f_position) / m_DragTime;
            }
        }
    }
}
