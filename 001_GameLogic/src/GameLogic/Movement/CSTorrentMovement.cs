/*
 * Moves a projectile in two phases. It first rises while slowing toward a random point above its
 * start, then speeds up and steers toward its target. Turning blends the current direction toward
 * the wanted one, and the blend rate grows every call.
 */
using System;
using GameLogic.Entity;
using GameLogic.Config;
using UnityEngine;
using GameLogic.ConcretEntity.Character;

namespace GameLogic.Movement
{
    class CSTorrentMovement:CSBaseMovement
    {
        Vector3 m_vecStartDir;



        Vector3 m_vecHeighPos;

        Vector3 m_vecCurDir;
        Vector3 m_vecTargetDir;
        Vector3 m_vecStartPos;
        float m_fAcceleration;
        float m_RoateSpeed;
        float m_RoateAcceleration;

        bool m_bHeighFly;
        public CSTorrentMovement(IMoveableEntity moveableEntiy)
            : base(moveableEntiy)
        {
            float startXDir = UnityEngine.Random.Range(-1f, 1f);
            float startYDir = UnityEngine.Random.Range(0f, 1f);
            float startZDir = UnityEngine.Random.Range(-1f, 1f);
            // The sign of the random x and z start direction picks which side the high point lies
            // on, at 0.5 to 1 unit from the start. It sits 1.5 to 2 units up.
            float targetHeighPositionX = UnityEngine.Random.Range(m_moveableEntiy.f_position.x + startXDir / Mathf.Abs(startXDir) * 0.5f, m_moveableEntiy.f_position.x + startXDir / Mathf.Abs(startXDir) * 1f);
            float targetHeighPositionY = UnityEngine.Random.Range(m_moveableEntiy.f_position.y +1.5f, m_moveableEntiy.f_position.y + 2f);
            float targetHeighPositionZ = UnityEngine.Random.Range(m_moveableEntiy.f_position.z + startZDir / Mathf.Abs(startZDir) * 0.5f, m_moveableEntiy.f_position.z + startZDir / Mathf.Abs(startZDir) * 1f);
            m_bHeighFly = true;
            m_vecStartDir = new Vector3(startXDir, startYDir, startZDir);
            m_vecHeighPos = new Vector3(targetHeighPositionX, targetHeighPositionY, targetHeighPositionZ);
            m_moveableEntiy.f_direction=Quaternion.LookRotation(m_vecStartDir);
            m_vecCurDir =  m_vecStartDir;
            m_vecStartPos = m_moveableEntiy.f_position;
            m_RoateSpeed = 0.2f;
            m_RoateAcceleration = 10;
            // A negative acceleration slows the rise. For example, an elapse of 0.02 takes 0.3 off
            // the speed each call.
            m_fAcceleration = -15f;
        }

        public override void Move()
        {

            if (m_bHeighFly)
            {
                // The rise ends once the entity reaches the high point's height or its speed falls
                // to 0.5 or below. The phase flag never turns back on.
                if (m_moveableEntiy.f_position.y < m_vecHeighPos.y  && m_moveableEntiy.f_fMoveSpeed>0.5f)
                {
                    m_vecTargetDir = m_vecHeighPos - m_moveableEntiy.f_position;
                }
                else
                {
                    m_bHeighFly = false;
                }
            
            }
            else
            {
                // The dive phase uses much larger acceleration and rotation gain, so the speed and
                // the turn rate both climb quickly toward the target.
                m_fAcceleration = 150f;
                m_RoateAcceleration = 200f;
                m_vecTargetDir = m_moveableEntiy.f_targetPosition - m_moveableEntiy.f_position;
            }
            // The blend factor is the elapse times the turn rate. Because m_RoateSpeed keeps
            // growing, the direction locks onto the wanted heading more tightly over time.
            m_vecCurDir = Vector3.Lerp(m_vecCurDir, m_vecTargetDir.normalized, m_timeCheckPoint.GetElapse() * m_RoateSpeed).normalized;
            // A zero vector is skipped because LookRotation needs a nonzero direction.
            if (m_vecCurDir != Vector3.zero)
            {
                m_moveableEntiy.f_direction = Quaternion.LookRotation(m_vecCurDir);
            }

            m_moveableEntiy.f_fMoveSpeed = m_moveableEntiy.f_fMoveSpeed+ m_fAcceleration * m_timeCheckPoint.GetElapse();
            Vector3 moveForce = m_vecCurDir * m_moveableEntiy.f_fMoveSpeed;
            m_RoateSpeed += m_RoateAcceleration * m_timeCheckPoint.GetElapse();
            m_moveableEntiy.f_position += moveForce * m_timeCheckPoint.GetElapse();
        }
    }

}
