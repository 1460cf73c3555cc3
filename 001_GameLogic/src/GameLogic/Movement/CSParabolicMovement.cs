using GameLogic.ConcretEntity.Character;
using GameLogic.Config;
using GameLogic.Entity;
using UnityEngine;

namespace GameLogic.Movement
{
    class CSParabolicMovement : CSBaseMovement
    {
        private float m_fSpeedX;
        private float m_fSpeedZ;
        private float fTopX;
        private float fTopY;
        private float fK;
        private float m_fMoveSpeedScale;
        private bool m_bUseZ;

        public CSParabolicMovement(IMoveableEntity moveableEntiy) : base(moveableEntiy)//抛物线运动
        {
            // Only the horizontal direction drives x and z speed. The direction is normalized
            // before y is zeroed, so steeper shots move more slowly across the ground.
            Vector3 vecDir = m_moveableEntiy.f_targetPosition - m_moveableEntiy.f_position;
            Vector3 vecHoriDir = vecDir.normalized;
            vecHoriDir.y = 0;
            float maxLength = m_moveableEntiy.owner is CSCharacter ? m_moveableEntiy.owner.attackRange : 12f;
            float length = Vector3.Distance(m_moveableEntiy.f_targetPosition, m_moveableEntiy.f_position);
            // Shorter shots are slowed in proportion so flight time stays similar; for example,
            // length 6 with max 12 gives scale 0.5. Owners that are not characters use 12.
            m_fMoveSpeedScale = length > maxLength ? 1f : length / maxLength;
            m_fSpeedX = m_moveableEntiy.f_fMoveSpeed * vecHoriDir.x *m_fMoveSpeedScale;
            m_fSpeedZ = m_moveableEntiy.f_fMoveSpeed * vecHoriDir.z * m_fMoveSpeedScale;
            m_bUseZ = m_moveableEntiy.f_position.x == m_moveableEntiy.f_targetPosition.x;
            fTopX = m_bUseZ ? (m_moveableEntiy.f_position.z + m_moveableEntiy.f_targetPosition.z) / 2f : (m_moveableEntiy.f_position.x + m_moveableEntiy.f_targetPosition.x) / 2f;
            fTopY = CSBulletCfg.GetData(m_moveableEntiy.f_sName).f_fHeight;
            // Height follows y = k(x - topX)^2 + topY, with the apex at the x midpoint and the
            // configured height, so k makes the curve pass through the start. If start and target
            // share x, z is used in place of x.
            fK = (m_moveableEntiy.f_position.y - fTopY) / Mathf.Pow((m_bUseZ ? m_moveableEntiy.f_position.z : m_moveableEntiy.f_position.x) - fTopX, 2.0f);
        }

        public override void Move()
        {
            float fNextPointX = m_moveableEntiy.f_position.x + m_fSpeedX*(m_timeCheckPoint.GetElapse());
            float fNextPointZ = m_moveableEntiy.f_position.z + m_fSpeedZ*(m_timeCheckPoint.GetElapse());
            // Y is computed from x alone, or from z when there is no x travel.
            float fNextPointY = fK * Mathf.Pow((m_bUseZ ? fNextPointZ : fNextPointX) - fTopX, 2.0f) + fTopY;
            Vector3 vecNextPoint=new Vector3(fNextPointX,fNextPointY,fNextPointZ);
            Vector3 vecMoveDir=(vecNextPoint-m_moveableEntiy.f_position).normalized;
            m_moveableEntiy.f_position=vecNextPoint;
            m_moveableEntiy.f_direction = Quaternion.LookRotation(vecMoveDir);
        }
    }
}
