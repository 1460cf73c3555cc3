using System.Collections.Generic;
using UnityEngine;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Character;
using GameLogic.AI.CheckTarget;
namespace GameLogic.Fight.MagicOp
{
    /// <summary>
    /// Cactus spin ("仙人掌转圈"): hurts every enemy within hurt range all around the unit, on every
    /// layer it can attack, each hit pushed outward from the unit.
    /// </summary>
    class CSCircleMOP : CSDoMOP
    {
        private List<CSBaseSufferer> m_lstTargets;
        public override void Do(UnityEngine.GameObject MagicEffectObject)
        {
            CSCharacter character = MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;      //外层特效
            if (character == null)
                return;

            character.AddAttackEffect(null, false);
            if (m_lstTargets == null)
            {
                m_lstTargets = new List<CSBaseSufferer>();
            }

            // The list is shared by every caster of this MOP, so it is cleared before each search.
            m_lstTargets.Clear();
            CSCheckTarget.CheckNormalHurtTarget(character, SetTargets, true);
            for (int i = 0; i < m_lstTargets.Count; i++)
            {
                Vector3 project = m_lstTargets[i].GetNearestPos(character.f_position) - character.f_position;
                float dis = project.magnitude - character.f_fRadius - m_lstTargets[i].f_fRadius;
                m_lstTargets[i].Hurt(character, project.normalized, Vector3.zero, dis, false, 0, false, " ", " ", 1);
            }
        }

        void SetTargets(CSBaseSufferer target)
        {
            if (!m_lstTargets.Contains(target))
            {
                m_lstTargets.Add(target);
            }
        }
    }
}
