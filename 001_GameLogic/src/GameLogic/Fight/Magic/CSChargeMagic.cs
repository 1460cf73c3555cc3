/*
 * Pushes a character along a fixed direction as a short charge, one step per update, with the
 * character's charge flag, trigger collider and hit box switched on for its duration. The
 * constructor turns those three on and registers for updates; OnUpdate moves the character with a
 * step that grows every call, then switches all three off and unregisters itself.
 */
using GameEngine.TimeMgr;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene.Update;
using UnityEngine;
using GameLogic.ConcretEntity.Character;

namespace GameLogic.Fight.Magic
{
    class CSChargeMagic:IUpdateObserver
    {
        private Vector3 m_vecChargeDir;
        private float m_uSpeed;
        private CSCharacter m_character;
        /// <summary>
        /// Counts moving updates. It must exceed 10 before the charge ends, so there are 11 moving
        /// updates, with multipliers 1 to 11, and the 12th update ends it.
        /// </summary>
        private int m_uChargeHitCount;
        private CSTimeCheckPoint m_timeCheckPoint;

        public CSChargeMagic(CSCharacter character, Vector3 vecChargeDir, float uSpeed)
        {
            m_character = character;
            m_vecChargeDir = vecChargeDir;
            m_uSpeed = uSpeed;
            m_character.playChargeSkill = true;
            m_character.SetColliderIsTrigger(true);
            m_character.SetHitBoxActive(true);

            CSUpdateMgr.RegisterUpdate(this);

            m_timeCheckPoint = new CSTimeCheckPoint();

            
        }

        public void OnUpdate()
        {
            if (m_uChargeHitCount > 10)
            {
                m_uChargeHitCount = 0;
                m_character.playChargeSkill = false;
                m_character.SetColliderIsTrigger(false);
                m_character.SetHitBoxActive(false);

                CSUpdateMgr.UnRegisterUpdate(this);

                return;
            }
            m_uChargeHitCount++;
            
            // The step is multiplied by the counter, so the charge speeds up: the 11th step is 11
            // times the first at equal elapsed time.
            m_character.f_position += m_vecChargeDir * m_uChargeHitCount * m_uSpeed * m_timeCheckPoint.GetElapse();
            m_timeCheckPoint.SetCheckPoint();
            
        }
    }
}
