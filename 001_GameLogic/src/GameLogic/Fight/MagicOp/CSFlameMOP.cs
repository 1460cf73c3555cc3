/*
 * Deals flame damage to every target in a sector around the real character behind a replacement
 * model. The character comes from an SCR_CharacterReplace under the effect object, and nothing
 * happens without one or without a real character. Targets are collected through SetTargets into a
 * reused list, then each one is hurt and gets its own attack effect.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Character;
using GameLogic.AI.CheckTarget;
namespace GameLogic.Fight.MagicOp
{
    class CSFlameMOP : CSDoMOP
    {
        private CSCharacter m_character;
        private List<CSBaseSufferer> m_lstTargets;
        public override void Do(UnityEngine.GameObject MagicEffectObject)
        {
            SCR_CharacterReplace replace = MagicEffectObject.GetComponentInChildren<SCR_CharacterReplace>();
            if (replace == null)
                return;

            m_character = replace.f_realityCharacter;
            if (m_character == null)
                return;

            if (m_lstTargets == null)
            {
                m_lstTargets = new List<CSBaseSufferer>();
            }

            m_lstTargets.Clear();
            CSCheckTarget.CheckSectorHurtTarget(m_character, SetTargets, false);
            for (int i = 0; i < m_lstTargets.Count; i++)
            {
                if (m_character == null)
                    return;

                CSBaseSufferer target = m_lstTargets[i];
                if (target != null)
                {
                    Vector3 project = target.GetNearestPos(m_character.f_position) - m_character.f_position;
                    // This is the gap between the two bodies along the line to the target's
                    // nearest point, after subtracting both radii.
                    float dis = project.magnitude - target.f_fRadius - m_character.f_fRadius;
                    // The model name with 1 appended is passed as a string argument; string plus
                    // int gives, for example, "Model1".
                    target.Hurt(m_character, project.normalized, Vector3.zero, dis, false, 0, false, m_character.f_sModelName + 1, " ", 1);
                    // Unlike the single-hit operation, the attack effect is added once for each
                    // hit target, after its damage.
                    m_character.AddAttackEffect(target, true);
                }
            }
        }

        void SetTargets(CSBaseSufferer target)
        {
            m_lstTargets.Add(target);
        }
    }
}
