/*
 * Moves the last character in a shared list along an arc. Its z position falls at a constant speed
 * and its y position changes by a·t²/2. DoJump resets the timers and registers the object for
 * per-frame updates. OnUpdate moves the character each frame until the jump time runs out. When
 * the time runs out it resumes the character's AI, removes the character from the list and marks
 * the jump ended, which callers poll with IsEndJump.
 */
using System.Collections.Generic;
using GameEngine.TimeMgr;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene.Update;
using UnityEngine;

namespace GameLogic.Fight.Magic
{
    class CSArcMoveMagic:IUpdateObserver
    {
        private List<CSCharacter> m_lstFissionChar;
        private CSCharacter m_character;
        public CSArcMoveMagic(List<CSCharacter> lstFissionChar, CSCharacter character)
        {
            m_lstFissionChar = lstFissionChar;
            m_character = character;
            m_timeCheckPoint = new CSTimeCheckPoint();
        }

        public void DoJump(float fTime, float fSpeedZ, float fAccelerationY)
        {
            m_bEndJump = false;
            m_fTime = fTime;
            m_fSpeedZ = fSpeedZ;
            m_fAccelerationY = fAccelerationY;
            m_fCurTime = 0;
            m_fLastTime = 0;
            CSUpdateMgr.RegisterUpdate(this);
            // Sets the checkpoint after registering, so the first elapsed time is measured from
            // this call.
            m_timeCheckPoint.SetCheckPoint();
        }

        private float m_fSpeedZ;
        private float m_fAccelerationY;
        private float m_fTime;
        private float m_fCurTime;
        private float m_fLastTime;
        public void OnUpdate()
        {
            // Always acts on the last element, so after a removal the next DoJump moves the new
            // last character. An empty list makes the index -1 and throws.
            m_nCount = m_lstFissionChar.Count - 1;
            // If the character has left its team's floor members, updates stop without resuming
            // AI, and IsEndJump keeps returning false.
            if (!m_character.f_ownTeam.f_lstFloorMembers.Contains(m_lstFissionChar[m_nCount]))
            {
                CSUpdateMgr.UnRegisterUpdate(this);
                return;
            }
            // This is checked before moving, so the frame that passes fTime adds no further
            // movement.
            if (m_fCurTime > m_fTime)
            {
                CSUpdateMgr.UnRegisterUpdate(this);
                m_lstFissionChar[m_nCount].ResumeAI(true);
                m_lstFissionChar.Remove(m_lstFissionChar[m_nCount]);
                m_bEndJump = true;
                m_timeCheckPoint.SetCheckPoint();
                return;
            }

            // Only the change between two frame times is applied, so no start position is stored.
            // Example: speed 4, acceleration 10, last time 0.1, current time 0.2 gives z −0.4 and
            // y +0.15.
            float zCur = m_fSpeedZ*m_fCurTime;
            float yCur = m_fAccelerationY * m_fCurTime * m_fCurTime / 2;
            float zLast = m_fSpeedZ * m_fLastTime;
            float yLast = m_fAccelerationY * m_fLastTime * m_fLastTime / 2;


            m_lstFissionChar[m_nCount].f_position = m_lstFissionChar[m_nCount].f_position + new Vector3(0, yCur - yLast,
                                                                                                        zLast - zCur);


            m_fLastTime = m_fCurTime;
            // On the first frame both times are 0, so the character does not move. Time then grows
            // by the real time elapsed between frames.
            m_fCurTime = m_fCurTime + m_timeCheckPoint.GetElapse();
            m_timeCheckPoint.SetCheckPoint();
        }

        public bool IsEndJump()
        {
            return m_bEndJump;
        }

        private CSTimeCheckPoint m_timeCheckPoint;
        private int m_nCount=0;
        /// <summary>
        /// Starts as true, so IsEndJump reports finished before any jump has started.
        /// </summary>
        private bool m_bEndJump=true;
    }
}
