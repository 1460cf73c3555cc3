/*
 * Keeps this character's shadow under it each update. A detached shadow is placed at the
 * character's x and z at a fixed height, and an attached one is recentred on its parent while
 * keeping its current local height.
 */
using GameLogic.Common;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using GameLogic.InitData;
using UnityEngine;

namespace GameLogic.AI
{
    class CSMorphAI : CSBaseAttackerAI
    {
        CSCharacter m_character;

        public CSMorphAI(CSBaseAttacker attacker) : base(attacker)
        {
            m_character = attacker as CSCharacter;
            // The shadow starts 2.5 units below its parent.
            m_character.f_transShadow.localPosition = new Vector3(0.0f, -2.5f, 0.0f);
        }

        public override void OnUpdate()
        {
            if (m_character.f_transShadow.parent == null)
            {
                m_character.f_transShadow.position = new Vector3(m_character.f_position.x, -0.7f, m_character.f_position.z);
            } 
            else
            {
                m_character.f_transShadow.localPosition = new Vector3(0.0f, m_character.f_transShadow.localPosition.y, 0.0f);
            }


            base.OnUpdate();
        }
    }
}
