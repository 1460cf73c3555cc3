/*
 * Damages every target in the attacker's sector at an attack keyframe.
 * CSCheckTarget.CheckSectorHurtTarget reports each target it finds through SetTargets into a list
 * that the instance reuses, and the loop then hurts each target with its edge-to-edge gap.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.Load;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Character;
using GameLogic.AI.CheckTarget;
namespace GameLogic.Fight.MagicOp
{
    class CSDoSectorHurtMOP : CSDoMOP
    {
        /// <summary>
        /// Reused across calls and cleared in each Do. The registry holds one instance, so every
        /// character using this operation shares this list.
        /// </summary>
        private List<CSBaseSufferer> m_lstTargets;
        public override void Do(UnityEngine.GameObject MagicEffectObject)
        {
            CSCharacter character = MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;      //外层特效
            CSCharacter attacker = character;
            attacker.AddAttackEffect(null, false);
            // 到达攻击时间点计算伤害
            if (attacker != null)
            {
                if (m_lstTargets == null)
                {
                    m_lstTargets = new List<CSBaseSufferer>();
                }

                m_lstTargets.Clear();
                CSCheckTarget.CheckSectorHurtTarget(attacker, SetTargets, false);
                for (int i = 0; i < m_lstTargets.Count; i++)
                {
                    // Every hit target gets the same direction: from the attacker toward its own
                    // f_target, not toward that hit target. Without an f_target, each hit target
                    // gets the direction toward itself.
                    Vector3 project = character.f_target != null
                        ? character.f_target.GetNearestPos(character.f_position) - character.f_position
                        : m_lstTargets[i].f_position - character.f_position;
                    // This is the distance between centres minus both radii, the gap between the
                    // edges: centres 5 apart with radii 1 and 1.5 give 2.5, and overlapping bodies
                    // give a negative value.
                    float dis = Vector3.Distance(m_lstTargets[i].f_position, character.f_position) - attacker.f_fRadius - m_lstTargets[i].f_fRadius;
                    m_lstTargets[i].Hurt(character, project.normalized, Vector3.zero, dis, false, 0, false, " ", " ", 1);
                }
            }
        }

        /// <summary>
        /// Callback for the target search; it relies on Do having created m_lstTargets first.
        /// </summary>
        void SetTargets(CSBaseSufferer target)
        {
            m_lstTargets.Add(target);
        }
    }
}
