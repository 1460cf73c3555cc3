/*
 * Per-frame movement strategies for moveable entities. Each strategy is bound to one entity and
 * works out its trajectory parameters in the constructor from the entity's current and target
 * positions. Each Move call then writes the next position and facing back to that entity. The
 * half-parabola and straight-line strategies scale their steps by the time checkpoint's GetElapse
 * value, while the bounce strategy keeps its own clock based on Time.time.
 */
using GameLogic.Entity;
using UnityEngine;
using GameEngine.TimeMgr;
using GameLogic.Config;

namespace GameLogic.Movement
{
    abstract class CSBaseMovement
    {
        public IMoveableEntity m_moveableEntiy;
        public CSTimeCheckPoint m_timeCheckPoint;

        public CSBaseMovement(IMoveableEntity moveableEntiy)
        {
            m_moveableEntiy = moveableEntiy;
            // Each strategy gets its own checkpoint, which subclasses read through GetElapse.
            m_timeCheckPoint = new CSTimeCheckPoint();
        }

        public abstract void Move();
    }


    /// <summary>
    /// 抛物线
    /// 第一象限
    /// a > 0 y = (x-h)*(x-h) + k
    /// </summary>
    class CSHalfParabolicMovement : CSBaseMovement
    {
        private float m_fSpeedX; //x方向移动速度
        private float m_fSpeedZ; //z方向移动速度
        private float fTopX;
        private float fTopY;
        private float fK;
        private bool m_bUseZ;

        /// <summary>
        /// 抛物线
        /// </summary>
        public CSHalfParabolicMovement(IMoveableEntity moveableEntiy)
            : base(moveableEntiy)
        {
            // The horizontal direction is the unit 3D direction with y zeroed and not
            // renormalised. A target far above or below the start therefore gets less horizontal
            // speed than f_fMoveSpeed.
            Vector3 vecDir = m_moveableEntiy.f_targetPosition - m_moveableEntiy.f_position;
            Vector3 vecMoveDir = vecDir.normalized;
            vecMoveDir.y = 0;
            Vector3 vecTargetPos = new Vector3(-m_moveableEntiy.f_targetPosition.x, m_moveableEntiy.f_targetPosition.y, -m_moveableEntiy.f_targetPosition.z);
            float fDis = (m_moveableEntiy.f_targetPosition - vecTargetPos).magnitude;
            m_fSpeedX = m_moveableEntiy.f_fMoveSpeed * vecMoveDir.x;
            m_fSpeedZ = m_moveableEntiy.f_fMoveSpeed * vecMoveDir.z;
            // When start and target share an x value, the curve is parametrised by z instead,
            // which avoids a zero denominator in fK.
            m_bUseZ = m_moveableEntiy.f_position.x == m_moveableEntiy.f_targetPosition.x;
            fTopX = m_bUseZ ? m_moveableEntiy.f_position.z : m_moveableEntiy.f_position.x;
            fTopY = m_moveableEntiy.f_position.y;
            // The vertex is the start point, and fK fits the curve through the target. For
            // example, with start (0,5,0) and target (4,1,0), fK = (1-5)/16 = -0.25, so at x = 2
            // the height is -0.25*4+5 = 4.
            fK = (m_moveableEntiy.f_targetPosition.y - fTopY) / Mathf.Pow((m_bUseZ ? m_moveableEntiy.f_targetPosition.z : m_moveableEntiy.f_targetPosition.x) - fTopX, 2);
        }

        public override void Move()
        {
            // Steps from the current position rather than the start, adding speed times GetElapse
            // on each call. The height is then recomputed from the curve instead of being
            // accumulated.
            float fX = m_moveableEntiy.f_position.x + m_fSpeedX * m_timeCheckPoint.GetElapse();
            float fZ = m_moveableEntiy.f_position.z + m_fSpeedZ * m_timeCheckPoint.GetElapse();
            float fOffset = fK * Mathf.Pow((m_bUseZ ? fZ : fX) - fTopX, 2) + fTopY;
            Vector3 vecNextPos = new Vector3(fX, fOffset, fZ);

            Vector3 vecDir = vecNextPos - m_moveableEntiy.f_position;

            m_moveableEntiy.f_position = vecNextPos;
            // The entity faces along the step it just took.
            m_moveableEntiy.f_direction = Quaternion.LookRotation(vecDir.normalized);
        }
    }


    /// <summary>
    /// 自身旋转的匀速运动
    /// </summary>
    class CSUniSelfRotateMovement : CSBaseMovement
    {
        public CSUniSelfRotateMovement(IMoveableEntity moveableEntiy)
            : base(moveableEntiy)
        {
        }

        public override void Move()
        {
            // Facing toward the target is set after SelfRotate. The entity then advances straight
            // toward the target by speed times GetElapse.
            m_moveableEntiy.SelfRotate();
            Vector3 vecDir = m_moveableEntiy.f_targetPosition - m_moveableEntiy.f_position;
            m_moveableEntiy.f_transform.rotation = Quaternion.LookRotation(vecDir.normalized);
            m_moveableEntiy.f_position = m_moveableEntiy.f_position + vecDir.normalized * m_moveableEntiy.f_fMoveSpeed * m_timeCheckPoint.GetElapse();
        }
    }


    /// <summary>
    /// 子弹弹跳运动
    /// </summary>
    class CSBounceMovement : CSBaseMovement
    {
        private Animation m_animation;
        private float m_fSpeedX;
        private float m_fSpeedZ;
        /// <summary>
        /// A negative sentinel, so the clock starts on the first Move call rather than at
        /// construction.
        /// </summary>
        private float m_fLastTime = -999;
        private float m_fStartX;
                private float m_fStartY;
        private float m_fStartZ;

        public CSBounceMovement(IMoveableEntity moveableEntiy)
            : base(moveableEntiy)
        {
            CSBulletCfg csCfg = CSBulletCfg.GetData(m_moveableEntiy.f_sName);
            float fTarRange = csCfg.f_fTarRange;
            float fHeight = csCfg.f_fHeight;
            float fBounceLength = m_moveableEntiy.f_fBounceLength;

            

            Vector3 vecTarPos = new Vector3(m_moveableEntiy.f_targetPosition.x, 0, m_moveableEntiy.f_targetPosition.z);
            Vector3 vecStartPos = new Vector3(m_moveableEntiy.owner.f_position.x, 0, m_moveableEntiy.owner.f_position.z);;
            Vector3 vecFromTo = vecTarPos - vecStartPos;

            // A random offset along the shot line, within [-fTarRange, fTarRange). When the
            // horizontal distance is under 1 the offset is made non-negative, so the point only
            // moves out past the target.
            float fRangeDis = Random.Range(0, fTarRange * 2) - fTarRange;
            if (vecFromTo.magnitude < 1f)
            {
                fRangeDis = Mathf.Abs(fRangeDis);
            }
            //角度范围在-7.5 ~ 7.5之间
            float fRangeAngle = (Random.Range(0f, 15f) - 7.5f) * Mathf.Deg2Rad;
            vecTarPos += vecFromTo.normalized * fRangeDis;
            //旋转
            float x = vecTarPos.x - m_moveableEntiy.owner.f_position.x;
            float z = vecTarPos.z - m_moveableEntiy.owner.f_position.z;
            // Rotates the point about the owner's horizontal position by the random angle. For
            // example, a point 10 units along x rotated by 7.5° ends up at about (9.91, 1.31)
            // relative to the owner.
            float cos = Mathf.Cos(fRangeAngle);
            float sin = Mathf.Sin(fRangeAngle);
            float newx = x * cos - z * sin + m_moveableEntiy.owner.f_position.x;
            float newz = z * cos + x * sin + m_moveableEntiy.owner.f_position.z;
            vecTarPos = new Vector3(newx, 0.2f, newz);

            //射手的位置
            Vector3 vecFacePos = vecTarPos - m_moveableEntiy.owner.f_position;
            
            // Extends the point by the bounce length away from the owner, then stores it as the
            // entity's new target.
            vecTarPos = vecTarPos + vecFacePos.normalized * fBounceLength;

            m_moveableEntiy.f_targetPosition = vecTarPos;

            Vector3 vecNewDir = vecTarPos - m_moveableEntiy.f_position;
            float fLength = vecNewDir.magnitude;
            // Animation speed shrinks as the travel length grows: 10 units gives 0.5, and 2.5
            // units gives 2.
            float fSpeedScale = 5f / fLength;
            m_fSpeedX = vecNewDir.normalized.x * m_moveableEntiy.f_fMoveSpeed;
            // The speeds use the direction from the entity's own position, which can differ from
            // the owner's position used above.
            m_fSpeedZ = vecNewDir.normalized.z * m_moveableEntiy.f_fMoveSpeed;
            m_fStartX = moveableEntiy.f_position.x;
            m_fStartY = moveableEntiy.f_position.y;
            m_fStartZ = moveableEntiy.f_position.z;


            m_animation = m_moveableEntiy.f_transform.GetComponent<Animation>();
            m_animation["Tx_BombBird@stand01"].speed = fSpeedScale;
            m_animation.Play("Tx_BombBird@stand01");
        }

        public override void Move()
        {
            if (m_fLastTime < 0)
            {
                m_fLastTime = Time.time;
            }

            float fTime = Time.time - m_fLastTime;

            // Position is linear in time from the stored start, with the height fixed at 0.2. For
            // example, speeds of (2, 0) after 1.5 s give x = start + 3.
            float fX = m_fStartX + m_fSpeedX * fTime;
            float fZ = m_fStartZ + m_fSpeedZ * fTime;
            float fOffset = 0.2f;
            Vector3 vecNextPos = new Vector3(fX, fOffset, fZ);

            Vector3 vecDir = (vecNextPos - m_moveableEntiy.f_position).normalized;

            m_moveableEntiy.f_position = vecNextPos;
            // Skipped when the step is zero, for example when two calls share a Time.time value,
            // since a zero vector has no look rotation.
            if (vecDir != Vector3.zero)
            {
                m_moveableEntiy.f_direction = Quaternion.LookRotation(vecDir);
            }
        }
    }
}
