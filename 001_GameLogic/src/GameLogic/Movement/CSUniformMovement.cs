/*
 * Moves an entity straight toward its target at its move speed, turning to face the target each
 * call. For example, speed 5 and elapse 0.1 advance it 0.5 units.
 */
using GameLogic.Entity;
using UnityEngine;

namespace GameLogic.Movement
{
    class CSUniformMovement : CSBaseMovement
    {
        public CSUniformMovement(IMoveableEntity moveableEntiy)
            : base(moveableEntiy)
        {
           
        }
        public override void Move()
        {
            Vector3 dir = m_moveableEntiy.f_targetPosition - m_moveableEntiy.f_position;
            m_moveableEntiy.f_direction = Quaternion.LookRotation(dir);
            m_moveableEntiy.f_position = m_moveableEntiy.f_position + dir.normalized * m_moveableEntiy.f_fMoveSpeed * m_timeCheckPoint.GetElapse();
        }
    }
}
