/*
 * Makes a unit leap at its target along a parabola and explode on landing. The first OnUpdate call
 * plans the arc in SetParabolic, stops normal movement and turns off the RVO controller. Each
 * later call moves the unit along the arc until it has passed near the apex and come back to the
 * floor. Bomb then gathers sufferers through CheckTarget, hurts each collected one with the skill
 * attack value, spawns the blast effect and kills the unit. f_bDeathWait is set in the constructor
 * and is cleared only in Bomb, just before Death is called.
 */
using GameEngine.TimeMgr;
using GameEngine.Tick;
using GameLogic.AI.CheckTarget;
using GameLogic.Config;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Sufferer;
using GameLogic.Framework;
using GameLogic.InitData;
using GameLogic.Scene.BattleScene;
using System.Collections.Generic;
using UnityEngine;


namespace GameLogic.AI
{
    class CSBombAI:CSBaseAttackerAI
    {
        CSCharacter m_character;
        CSTick m_tick;
        
        /// <summary>
        /// Sufferers found by the blast check; CheckTarget skips any already listed, so a sufferer
        /// reported twice is still hurt once.
        /// </summary>
        List<CSBaseSufferer> m_lstTarget = new List<CSBaseSufferer>();

        
        /// <summary>
        /// Damage per target, read once at skill level 1 and truncated to int when applied.
        /// </summary>
        float m_fSkillAtk = 0;
        float m_fSpeedX;
        float m_fSpeedZ;

        /// <summary>
        /// fTopX is the apex coordinate on the dominant horizontal axis, fTopY the apex height and
        /// fK the parabola coefficient; SetParabolic sets all three.
        /// </summary>
        float fTopX;
        float fTopY;
        float fK;
        /// <summary>
        /// Horizontal jump length used to place the landing point; the config value read in the
        /// constructor replaces the initial 6.
        /// </summary>
        float m_fJumpDis = 6;
        Vector3 m_JumpDir;
        bool m_bJump;
        bool m_bDown;
        bool m_bUseZ;

        public CSBombAI(CSBaseAttacker character):base(character)
        {
            m_character = character as CSCharacter;
            character.f_bDeathWait = true;
            m_fSkillAtk = CSHeroSkillProperty.GetSkillAtk(m_attacker.GetModelName(), m_attacker.f_bIsPlayer, 1);
            m_fJumpDis = CSSkillValueCfg.GetData("自爆鸡跳跃距离").f_fNum;
            // The callback fills m_target only while it is empty, so the first sufferer reported
            // becomes the jump target.
            CSCheckTarget.CheckAttackTarget(m_attacker, t => { if (m_target == null) m_target = t; });
        }

        public override void OnUpdate()
        {
            if(m_bJump)
            {
                // Horizontal motion is linear at a fixed per-axis speed; only the height comes
                // from the parabola.
                float fNewX = m_character.f_position.x + m_fSpeedX * Time.deltaTime;

                float fNewZ = m_character.f_position.z + m_fSpeedZ * Time.deltaTime;

                // The height follows y = fK*(x-fTopX)^2+fTopY along the axis (x or z) on which
                // the jump moves most.
                float fNewY = fK * Mathf.Pow(((m_bUseZ ? fNewZ : fNewX) - fTopX), 2) + fTopY;

                Vector3 newPos = new Vector3(fNewX,fNewY,fNewZ);

                m_character.f_position = newPos;

                m_character.f_vecDir = m_JumpDir;

                // Arms the landing test once the unit is within 1 of the apex height, so the floor
                // check below cannot end the jump on the first frames while the unit is still
                // close to the ground.
                if(m_character.f_position.y > fTopY - 1)
                {
                    m_bDown = true;
                }

                float y = CSBattleMgr.f_instance.GetFloorHeight(m_character.f_position).y;

                // Landing is within 0.2 above the floor after the peak; StopAI runs before Bomb so
                // the AI gets no further updates for this jump.
                if (m_character.f_position.y <=y + 0.2f && m_bDown)
                {
                    m_bJump = false;
                    m_character.StopAI();
                    Bomb();
                }

                // Shadow is projected onto the floor graph and lifted 0.1 so it draws above the
                // ground while the body is airborne.
                m_character.f_gShadow.transform.position = AstarPath.active.GetSuitGraphPostion(m_character.f_position, "FloorGraph") + Vector3.up * 0.1f;
                m_character.PlayAni(EActionState.eAS_Run01);
            }
            else
            {
                // Runs on the first update; m_bJump then stays true until landing.
                SetParabolic();
                m_bJump = true;
                m_character.DoStopMove();

                m_character.SetRvoControllerActive(false);
            }

        }

        void SetParabolic()
        {
            // Aims at the target when there is one, otherwise along the current facing. The y
            // component is zeroed after normalizing, so with a height difference the vector is
            // shorter than 1 and both horizontal speeds shrink with it.
            m_JumpDir = m_target == null ? m_character.f_vecDir.normalized : (m_target.f_position - m_character.f_position).normalized;

            m_JumpDir.y = 0;

            Vector3 startPos = m_character.f_position;

            Vector3 endPos = SetJumpEndPos();

            float moveSpeed =1;

            // With moveSpeed at 1 the horizontal speed is 6 units per second along the jump
            // direction.
            m_fSpeedX = m_JumpDir.x * 6 * moveSpeed;

            m_fSpeedZ = m_JumpDir.z * 6 * moveSpeed;

            // The axis with the larger component drives the height formula; for a direction (0.6,
            // 0, 0.8) z is used.
            m_bUseZ = Mathf.Abs(m_JumpDir.z) > Mathf.Abs(m_JumpDir.x);

            // Apex sits midway along the chosen axis. Example: start z=0, y=0, end z=6 gives
            // fTopX=3, fTopY=3 and fK=(0-3)/9=-1/3, so y=-(z-3)²/3+3, which is 0 at z=0 and z=6.
            fTopX = m_bUseZ ? (startPos.z + endPos.z) / 2 : (startPos.x + endPos.x) / 2;

            fTopY = 3;

            // The parabola is fitted so it passes through the start point along the chosen axis.
            fK = (startPos.y - fTopY) / Mathf.Pow(((m_bUseZ ? startPos.z : startPos.x) - fTopX), 2);
        }

        /// <summary>
        /// Landing point is the start plus the jump distance along the horizontal jump direction;
        /// it is used only to place the apex.
        /// </summary>
        Vector3 SetJumpEndPos()
        {
            Vector3 endPos = m_character.f_position + m_JumpDir * m_fJumpDis;

            return endPos;

        }

        void Bomb()
        {
            I_Unity2Dll.PlaySound("尖叫鸡爆炸");

            // CheckTarget is the callback that fills m_lstTarget before the damage loop.
            CSCheckTarget.CheckNormalHurtTarget(m_attacker, CheckTarget);

            for(int i = 0; i < m_lstTarget.Count; i++)
            {
                // Zero direction vectors are passed, and the attack value is truncated to int.
                m_lstTarget[i].Hurt(m_attacker, Vector3.zero, Vector3.zero, 0, true, (int)m_fSkillAtk, false);
            }

            CSEffectControler.CreateParticleEffect("Hero28BZ", m_character.f_position, 3);

            // Clearing the death-wait flag set in the constructor comes before Death, together
            // with the immediate-death flag.
            m_attacker.f_bDeathWait = false;

            m_character.f_bIsImmediately = true;

            m_character.Death(Vector3.zero,Vector3.zero, false, true);
        }

        void CheckTarget(CSBaseSufferer target)
        {
            if (!m_lstTarget.Contains(target))
                m_lstTarget.Add(target);
        }

        /// <summary>
        /// Unregisters a held tick so the battle manager stops calling it after death.
        /// </summary>
        public override void OnDie()
        {
            if (m_tick != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tick);
                m_tick = null;
            }
        }
    }
}
