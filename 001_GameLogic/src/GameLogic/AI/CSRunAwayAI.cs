/*
 * Lets a character flee from its last nearby attacker; while m_bRunAway is set, the base attack AI
 * is skipped. DoRunAway steps the character away from that attacker at a tenth of its configured
 * speed, keeping it turned toward the attacker. Normal speed, rotation updates and the base AI
 * come back once the attacker is gone or dead, or f_fLastSuffererTime reaches zero.
 */
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using GameLogic.Scene.BattleScene.Update;
using UnityEngine;

namespace GameLogic.AI
{
    class CSRunAwayAI : CSBaseAttackerAI, IUpdateObserver
    {
        CSCharacter m_character;
        bool m_bRunAway;
        float m_fSpeed;
        CSFort m_ownFort;

        public CSRunAwayAI(CSBaseAttacker attacker) : base(attacker)
        {
            m_character = attacker as CSCharacter;
            // Clearing the last attacker here means no flight starts until f_LastNearAttker is set
            // again.
            m_character.f_LastNearAttker = null;
            // Hero-data move speed is scaled by 0.01, so 300 becomes 3; fleeing uses a tenth of
            // that.
            m_fSpeed = InitData.CSHeroProperyData.GetData(m_character.f_sModelName, m_character.f_bIsPlayer).f_fMoveSpeed * 0.01f;
            m_ownFort = m_character.f_ownTeam.f_fort;
        }

        public override void OnUpdate()
        {
            if (!m_bRunAway)
            {
                base.OnUpdate();
            }
        }

        void DoRunAway()
        {
            if (m_character.f_LastNearAttker != null && !m_character.f_LastNearAttker.f_bIsDie)
            {
                m_bRunAway = true;
                m_character.f_bCanUpdateRVORotation = false;
                float speed = m_fSpeed / 10.0f;
                m_character.f_fMoveSpeed = speed;
                Vector3 dir = (m_attacker.f_LastNearAttker.f_position - m_attacker.f_position).normalized;
                // Zeroing y keeps both the step and the facing on the ground plane. The vector was
                // normalized first, so the step is at most one unit.
                dir.y = 0;
                m_character.DoMoveByPos(m_character.f_position  - dir);
                m_character.f_quaRotation = Quaternion.LookRotation(dir);
                if (m_attacker.f_fLastSuffererTime <= 0)
                {
                    m_bRunAway = false;
                    m_attacker.f_LastNearAttker = null;
                    m_character.f_fMoveSpeed = m_fSpeed;
                    m_character.f_bCanUpdateRVORotation = true;
                }
            }
            else
            {
                m_bRunAway = false;
                m_attacker.f_LastNearAttker = null;
                m_character.f_fMoveSpeed = m_fSpeed;
                m_character.f_bCanUpdateRVORotation = true;
            }
        }
    }
}
