/*
 * Parses an impact string and applies each listed attack impact to a target, keeping one impact
 * object per type. DoImpacts splits the string with InitImpact and derives each entry's type. It
 * creates the impact through CreateImpact the first time a type is seen, then calls DoImpact on
 * the cached object. Later calls for the same type reuse the object built from the first entry
 * seen, whatever its parameters.
 */
using GameLogic.Fight.Sufferer;
using System;
using System.Collections.Generic;

namespace GameLogic.ConcretEntity.Character.AttackImpact
{
    /// <summary>
    /// 上atk Debuff统一管理,每次创建新新Debuff
    /// </summary>
    class CSAttackImpactManager
    {
        /// <summary>
        ///  存储atk Debuff
        /// </summary>
        Dictionary<string, CSBaseAttackImpact> m_dictImpact = new Dictionary<string, CSBaseAttackImpact>();
        private CSBaseSufferer m_target;
        private string[] m_arrImpacts;
        private CSBaseAttackImpact m_attackImpact;

        /// <summary>
        /// 解析
        /// </summary>
        /// <param name="impatcs"></param>
        private void InitImpact(string impatcs)
        {
            m_arrImpacts = null;
            if (impatcs == null || impatcs.Length == 0)
                return;

            // A list is written with one enclosing character on each side, which is dropped, so
            // (a,b) becomes a and b. A single entry without a comma is kept whole.
            if (impatcs.Contains(","))
            {
                impatcs = impatcs.Substring(1, impatcs.Length - 2);
                m_arrImpacts = impatcs.Split(',');
            }
            else
            {
                m_arrImpacts = new string[] { impatcs };
            }
        }
        /// <summary>
        /// 生成Debuff
        /// </summary>
        /// <param name="sImpactType"></param>
        /// <param name="sNeedPro"></param>
        private void CreateImpact(string sImpactType, string sNeedPro)
        {
            if (sImpactType.Length == 0)
                return; 

            switch (sImpactType)
            {
                case "降低移动速度": m_attackImpact = new CSBaseAttackImpact(sNeedPro); break;
                case "降低攻击速度": m_attackImpact = new CSSlowAttackSpeedImpact(sNeedPro); break;
            }

            m_dictImpact.Add(sImpactType, m_attackImpact);
        }

        public void DoImpacts(CSBaseSufferer target, string sImpacts)
        {
            m_target = target;
            InitImpact(sImpacts);
            if (target == null || m_arrImpacts == null)
                return;

            for (int i = 0; i < m_arrImpacts.Length; ++i)
            {
                // An empty entry ends the whole loop, so the entries after it are not applied.
                if (m_arrImpacts[i].Length == 0)
                    return;
                string sType = m_arrImpacts[i];
                if (m_arrImpacts[i].Contains("|"))
                {
                    // For an entry like A|x the type is A, while the full entry A|x is what
                    // CreateImpact passes to the impact constructor.
                    string[] arrImpacts = m_arrImpacts[i].Split('|');
                    if (arrImpacts[0].Length != 0)
                        sType = arrImpacts[0];
                    
                }
                // The ContainsKey check keeps Dictionary.Add in CreateImpact from throwing on a
                // repeated type.
                if (!m_dictImpact.ContainsKey(sType))
                    CreateImpact(sType, m_arrImpacts[i]);

                if (m_dictImpact[sType] != null)
                    m_dictImpact[sType].DoImpact(target);
            }
        }

    }
}
