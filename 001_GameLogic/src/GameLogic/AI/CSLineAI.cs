/*
 * Clears the character's line effect when the unit dies or rests and otherwise leaves behaviour to
 * the base AI. ClearLine gives the first line renderer in the children, and one found by name
 * under the first child if present, zero endpoints. It then returns the line object to the pool
 * and drops the reference.
 */
using GameEngine.Pool;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using UnityEngine;

namespace GameLogic.AI
{
    class CSLineAI:CSBaseAttackerAI
    {
        CSCharacter m_character;

        public CSLineAI(CSBaseAttacker character)
            : base(character)
        {
            m_character = m_attacker as CSCharacter;
        }

        public override void OnDie()
        {
            base.OnDie();
            ClearLine();
        }

        /// <summary>
        /// The line is cleared before base.OnRest, whereas OnDie clears it after base.OnDie.
        /// </summary>
        public override void OnRest()
        {
            ClearLine();
            base.OnRest();
        }

        void ClearLine()
        {
            // Because the reference is nulled below, a second call does nothing.
            if (m_character.f_LineRender != null)
            {
                m_character.SetLinePosition(Vector3.zero, Vector3.zero, m_character.f_LineRender.GetComponentInChildren<LineRenderer>());
                Transform tran = m_character.f_LineRender.GetChild(0).FindChild("PRE_Hero27FX2");
                if (tran != null)
                {
                    m_character.SetLinePosition(Vector3.zero, Vector3.zero, tran.GetComponent<LineRenderer>());
                }

                CSPoolManager.Despawn(m_character.f_LineRender.gameObject);
                m_character.f_LineRender = null;
            }
        }

    }
}
