/*
 * Gives this character a leap attack. When a character target is within skill range and the skill
 * can play, it plays an up clip, then jumps along a parabola to a point beside the target. On
 * landing it damages nearby enemies and shakes the camera. The state moves through m_bUp
 * (wind-up), m_bJump (in the air), m_bDown (falling) and m_bDownEnd (landed), with OnTickUp and
 * OnTickDown moving between stages. The base AI runs only while neither m_bUp nor m_bJump is set,
 * and a character at or below -49.95 in height dies.
 */
using System.Collections.Generic;
using GameEngine.TimeMgr;
using UnityEngine;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;
using GameLogic.Fight.MagicEffect;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene;
using GameLogic.ConcretEntity.Character;
using GameLogic.ConcretEntity.Building.Wall;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.Config;
using GameLogic.InitData;
using GameEngine.Tick;
using GameLogic.Framework;

namespace GameLogic.AI
{
    class CSSwallowAI : CSBaseAttackerAI
    {
        CSCharacter m_character;

        CSTick m_tickJumpUp;
        CSTick m_tickDown;

        /// <summary>
        /// Durations of the rise and the fall, compared with Time.time differences; the parabola is
        /// built from these values and m_fJumpHeight.
        /// </summary>
        float m_fJumpUpTime = 0.4f;
        float m_fJumpDownTime = 0.07f;

        /// <summary>
        /// SetCheckPoint runs at the end of every OnUpdate, and GetElapse scales the x and z speeds
        /// during the jump.
        /// </summary>
        CSTimeCheckPoint m_checkPoint;

        CSHeroFightSkillCfg m_SkillOneCfg;

        string m_sSkillName;

        float m_fSkillRange;

        float m_fSkillHurtValue;

        Vector3 m_vecStartPos;
        float m_fJumpStartTime;
        float m_fJumpHeight;
        float m_fSpeedX;
        float m_fSpeedY;
        float m_fSpeedZ;
        /// <summary>
        /// Vertical acceleration, kept negative; m_fSpeedY holds the matching initial upward speed.
        /// </summary>
        float m_fK;
        Vector3 m_JumpDir;

        bool m_bJump;
        bool m_bDown;
        bool m_bUp;
        bool m_bDownEnd;
        /// <summary>
        /// Read by other leaping characters' AIs, so one will not leap at a target that is already
        /// mid-leap.
        /// </summary>
        public bool f_bJump { get { return m_bJump; } }

        public CSSwallowAI(CSBaseAttacker character) : base(character)
        {
            m_character = character as CSCharacter;

            m_bJump = false;
            m_bUp = false;

            m_sSkillName = m_character.f_sSkillName;
            m_SkillOneCfg = CSHeroFightSkillCfg.GetData(m_sSkillName);
            m_fSkillRange = m_SkillOneCfg.f_fSkillRange;
            m_checkPoint = new CSTimeCheckPoint();
            m_fSkillHurtValue = CSHeroSkillProperty.GetSkillAtk(m_character.GetModelName(), m_attacker.f_bIsPlayer);

            m_fJumpHeight = CSSkillValueCfg.GetData("恐龙跃进高度").f_fNum;
        }

        public override void OnUpdate()
        {
            if (CanSkillJump() )
            {
                m_bUp = true;
                SetParabolic();
                m_character.PlayAni(EActionState.eAS_Up, false);
                // The parabola is fixed now from the current positions, and the flight starts in
                // OnTickUp at 60 percent of the up clip; for example, a 1 s clip gives a 600 ms
                // tick.
                m_tickJumpUp = CSBattleMgr.f_instance.RegisterTick(OnTickUp, (int)(m_character.GetClipLength(EActionState.eAS_Up) * 1000 * 0.6f));
            }
            if (!m_bUp)
            {
                if (m_bJump )
                {
                    if (!m_bDownEnd)
                    {
                        float offTime = Time.time - m_fJumpStartTime;
                        // Vertical offset is vy·t + k·t²/2 from m_fJumpStartTime. With height 3
                        // and rise time 0.4, k = -37.5 and vy = 15, so the offset is 3 at t = 0.4,
                        // the peak.
                        float off = m_fSpeedY * offTime + (m_fK * offTime * offTime / 2);
                        // x and z advance by speed times the time since the last update, while y
                        // is computed from the start of the current phase.
                        float x = m_character.f_position.x + m_fSpeedX * m_checkPoint.GetElapse();
                        float z = m_character.f_position.z + m_fSpeedZ * m_checkPoint.GetElapse();
                        float y = m_vecStartPos.y + off;
                        Vector3 newPos = new Vector3(x, y, z);

                        m_character.f_position = newPos;
                        m_character.f_vecDir = m_JumpDir;

                        if (!m_bDown)
                        {
                            // The rise ends at the peak or after m_fJumpUpTime. The fall then
                            // restarts the clock from the current position with zero speed and a
                            // steeper k that covers m_fJumpHeight in m_fJumpDownTime; for example,
                            // height 3 over 0.07 s gives k of about -1224.5.
                            if (off >= m_fJumpHeight || offTime > m_fJumpUpTime)
                            {
                                m_fJumpStartTime = Time.time;
                                m_fSpeedX =0;
                                m_fSpeedY = 0;
                                m_fSpeedZ = 0;
                                m_vecStartPos = m_character.f_position;
                                m_fK = -(2 * m_fJumpHeight / (m_fJumpDownTime * m_fJumpDownTime));

                                m_bDown = true;
                            }
                        }
                        else
                        {
                            float halfHeight = CSBattleMgr.f_instance.GetFloorHeight(m_character.f_position).y;
                            // Land on the floor height under the character, or snap there once the
                            // fall time is used up.
                            if (m_character.f_position.y <= halfHeight || offTime > m_fJumpDownTime)
                            {
                                m_character.f_position = new Vector3(x, halfHeight, z);
                                OnJumpEnd();
                            }
                        }
                    }
                }
                else
                {
                    base.OnUpdate();
                }
            }

            // This check applies in every state, not only while jumping.
            if (m_character.f_position.y <= -49.95f)
            {
                m_character.Death(Vector3.zero, Vector3.zero, true, true, false);
            }


            m_checkPoint.SetCheckPoint();
        }

        void OnJumpEnd()
        {
            // m_bJump stays set until OnTickDown fires after the down clip, so the base AI stays
            // off while landing; m_bDownEnd stops further position updates meanwhile.
            m_bUp = false;
            m_character.PlayAni(EActionState.eAS_Down, false);
            m_tickDown = CSBattleMgr.f_instance.RegisterTick(OnTickDown, (int)(m_character.GetClipLength(EActionState.eAS_Down) * 1000));
            m_bDownEnd = true;
            CSEffectControler.CreateParticleEffect("Hero12Tiao", m_character.f_position, 1.0f, 1.0f, false);
            SetAroundTargetVertigo();
            CSDll2Unity.ShakeCamera(m_character.f_position, 1.0f);
        }

        bool CanSkillJump()
        {
            // Each check returns false early: no target, already leaping, a wall or fort, not in
            // the run or stand clip, or beyond skill range plus both radii. It also returns false
            // for a target that is not a character, a target that is itself leaping, or a failed
            // skill check.
            if (m_target == null)
                return false;
            if (m_bJump || m_bUp)
                return false;
            if (m_target is CSWall || m_target is CSFort)
                return false;
            if (!m_character.IsPlaying(EActionState.eAS_Run01) && !m_character.IsPlaying(EActionState.eAS_Stand01))
                return false;
            if (Vector3.Distance(m_character.f_position, m_target.f_position) > m_SkillOneCfg.f_fSkillRange + m_character.f_fRadius + m_target.f_fRadius)
                return false;
            CSCharacter tarhc = m_target as CSCharacter;
            if (tarhc == null)
                return false;
            CSSwallowAI cai = tarhc.f_AI as CSSwallowAI;
            if (cai != null && cai.f_bJump)
                return false;
            if (!CSHeroSkillMgr.CheckPlaySkill(m_sSkillName, m_character, m_target))
                return false;


            return true;
        }

        void OnTickDown()
        {
            m_bJump = false;
            m_character.DoResumeMove();
            m_character.SetRvoControllerActive(true);
            CSBattleMgr.f_instance.UnRegisterTick(m_tickDown);
            m_tickDown = null;
        }

        void OnTickUp()
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tickJumpUp);
            m_tickJumpUp = null;
            m_bUp = false;
            m_bJump = true;
            // Movement and the RVO controller are switched off for the flight so that only this AI
            // positions the character; OnTickDown and OnDie switch them back on.
            m_character.DoStopMove();
            m_character.SetRvoControllerActive(false);
            m_bDown = false;
            m_bDownEnd = false;
            m_fJumpStartTime = Time.time;
            m_character.PlayAni(EActionState.eAS_Jump, false);
        }

        void SetParabolic ()
        {
            m_JumpDir = (m_target.f_position - m_character.f_position).normalized;
            // The direction is flattened to the ground plane after normalizing.
            m_JumpDir.y = 0;
            m_vecStartPos = m_character.f_position;
            Vector3 EnderPos = SetJumpEndPos();
            float CutX = EnderPos.x - m_vecStartPos.x;
            float CutZ = EnderPos.z - m_vecStartPos.z;
            // The horizontal speeds cover the distance to the end point in m_fJumpUpTime; for
            // example, 4 units in 0.4 s gives 10 per second.
            m_fSpeedX = CutX / m_fJumpUpTime;
            m_fSpeedZ = CutZ / m_fJumpUpTime;

            m_fK = -(2 * m_fJumpHeight / (m_fJumpUpTime * m_fJumpUpTime));
            m_fSpeedY = -m_fK * m_fJumpUpTime;
        }

        Vector3 SetJumpEndPos ()
        {
            // The end point lies on the line from the target back toward the jumper. It is one
            // combined radius short of the target's centre when the target is attacking, and two
            // otherwise; CanSkillJump has already required the target to be a CSCharacter.
            Vector3 EndPos = m_target.f_position - ((m_target.f_fRadius + m_character.f_fRadius) * (!m_character.f_bIsAttacking ? m_JumpDir : -m_JumpDir));
            if ((m_target as CSCharacter).f_bIsAttacking)
            {
                EndPos = m_target.f_position - (m_target.f_fRadius + m_character.f_fRadius) * m_JumpDir;
            }
            else
            {
                EndPos = m_target.f_position - (m_target.f_fRadius + m_character.f_fRadius) * m_JumpDir * 2;
            }
            return EndPos;
        }

        public override void OnDie()
        {
            base.OnDie();
            // Restores movement and RVO if death comes mid-flight.
            if (m_bJump)
            {
                m_bJump = false;
                m_character.DoResumeMove();
                m_character.SetRvoControllerActive(true);

            }
        }

        void SetAroundTargetVertigo()
        {
            // Every floor member of the enemy team within range of the landing point takes the
            // skill damage, passed with the literal and 3.0f shown in the call.
            List<CSBaseSufferer> fmlist = m_character.f_enemyTeam.f_lstFloorMembers;
            for (int i = 0; i < fmlist.Count; i++)
            {
                CSBaseSufferer fm = fmlist[i];
                float distance = (fm.f_position - m_character.f_position).magnitude;
                // For example, radii of 0.5 and 1 reach out to 4 units.
                if ( distance<= 2.5f + fm.f_fRadius + m_character.f_fRadius)
                {
                    fm.f_Property.Damage(m_attacker, m_fSkillHurtValue, Vector3.zero, Vector3.zero, false, "眩晕", 3.0f, " ");
                }
            }
        }
    }
}
