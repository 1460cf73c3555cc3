/*
 * Drops an entity straight down from its starting height under gravity. X and z stay where they
 * are.
 */
using GameLogic.Entity;
using UnityEngine;

namespace GameLogic.Movement
{
    class CSVerticalMovement : CSBaseMovement
    {
         float m_StartPosY;
         float m_fGravity;
         float m_dataTime;
         float m_fSpeed;
        public CSVerticalMovement(IMoveableEntity moveableEntiy)
            : base(moveableEntiy)
        {
            m_fGravity = -9.8f;
            m_dataTime = 0;
            m_fSpeed = -moveableEntiy.f_fMoveSpeed;
            m_StartPosY = moveableEntiy.f_position.y;
        }

        public override void Move()
        {
            m_dataTime +=m_timeCheckPoint.GetElapse();
            Vector3 vecMoveDir = Vector3.down;
            m_moveableEntiy.f_direction = Quaternion.LookRotation(vecMoveDir);
            // Height follows y = y0 + v·t + g·t²/2, with v the negated move speed and t summed
            // since construction. For example, speed 2 at t = 1 gives y0 − 6.9.
            float nextPoint = m_fSpeed * m_dataTime + m_fGravity * m_dataTime * m_dataTime / 2 + m_StartPosY;
            Vector3 vecPosition = new Vector3(m_moveableEntiy.f_position.x,nextPoint,m_moveableEntiy.f_position.z);
            m_moveableEntiy.f_position = vecPosition;   
        }
    }
}
