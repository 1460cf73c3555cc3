/*
 * Attacker AI that backs away from a target that gets too close, then resumes normal attacking.
 * OnUpdate gives priority to being moved, then to vertigo, then to having no target, and only
 * after those runs Hide. While hiding it skips the base attack logic. A hide timer counts down by
 * the time elapsed between updates, measured by a check point that is reset right after Hide.
 */
using GameLogic.Fight.Attacker;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Sufferer;
using GameLogic.Config;
using UnityEngine;
using GameLogic.InitData;
using GameEngine.TimeMgr;

namespace GameLogic.AI
{
    /// <summary>
    /// 火枪手AI
    /// </summary>
    class CSGunnersAI : CSBaseAttackerAI
    {
        public CSGunnersAI(CSBaseAttacker attacker):base(attacker)
        {
            m_character = attacker as CSCharacter;
            m_timeCheckPoint = new CSTimeCheckPoint();
        }

        public override void OnUpdate()
        {
            // suffererMove
            if (m_bSuffererMove)
            {
                SuffererMove();
                return;
            }

            // special for vertigo
            if (!m_bSuffererMove && m_bVertigo)
            {
                return;
            }

            // no target
            if (m_target == null)
            {
                // stop move
                m_character.DoStopMove();
                m_character.DoActionState(EActionState.eAS_Stand01, false);
                return;
            }

            Hide();
            m_timeCheckPoint.SetCheckPoint();
            if (m_bIsHide)
            {
                return;
            }

            base.OnUpdate();
        }
        #region extends
        private void Hide()
        {
            if (m_fHideTime == 0)
            {
                Vector3 dir = m_character.f_position - m_target.f_position;
                // The trigger distance is a quarter of the attack range of the 胖火枪 hero entry, not
                // of this character's own data. A new hide can start only once the timer is back
                // to zero.
                if (dir.magnitude <= CSHeroProperyData.GetData("胖火枪", m_character.f_bIsPlayer).f_fAttackRange / 4)
                {
                    m_bIsHide = true;
                    m_fHideTime = m_fCoolTime;
                }
            }
            if (m_fHideTime < 0)
            {
                m_fHideTime = 0;
            }
            if (m_fHideTime > 0)
            {
                m_fHideTime -= m_timeCheckPoint.GetElapse();
            }
            if (m_bIsHide)
            {
                m_character.DoActionState(EActionState.eAS_Run01, false);
                // Steps one unit along the direction away from the target on each update.
                Vector3 hidePos = (m_character.f_position - m_target.f_position).normalized + m_character.f_position;
                m_character.DoMoveByPos(hidePos);

                // With cool time 10, the hide ends once the timer falls below 7.5. It therefore
                // lasts 2.5 elapsed units, and the remaining 7.5 act as the cooldown before the
                // next hide.
                if (m_fHideTime < m_fCoolTime / 4 * 3)
                {
                    m_bIsHide = false;
                }
            } 
        }
        #endregion

        #region 属性
        private CSCharacter m_character;
        private float m_fCoolTime = 10;
        private float m_fHideTime;
        private bool m_bIsHide;

        private CSTimeCheckPoint m_timeCheckPoint;
        #endregion
    }
}
