/*
 * Loads per-stage property values grouped by a type string and builds two parallel tables from
 * each row: player values and enemy values. Lookups start from a hero name, which CSSoldierCfg
 * turns into its type, and then use the stage. GetUpGradeStageChangePro takes two stage records
 * and applies the hero's ratios from CSHeroPropertyProportionCfg. It returns before-and-after
 * strings for three properties.
 */
using GameLogic.ConcretEntity.Character.Property;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    internal class CSHeroStagePropertyCfg
    {
        /// <summary>
        /// Maps an integer property key to its value; Load fills only keys 0, 1 and 3, which
        /// GetProperty reaches through the (int)EProperty cast.
        /// </summary>
        private Dictionary<int, float> m_dicProperty = new Dictionary<int, float>();
        private static Dictionary<string, Dictionary<int, CSHeroStagePropertyCfg>> m_dictTextData;
        /// <summary>
        /// Same shape as m_dictTextData, but filled from the enemy columns of the same rows.
        /// </summary>
        private static Dictionary<string, Dictionary<int, CSHeroStagePropertyCfg>> m_dictEmenyTextData;

        static CSHeroStagePropertyCfg()
        {
            CSHeroStagePropertyCfg.m_dictTextData = new Dictionary<string, Dictionary<int, CSHeroStagePropertyCfg>>();
            CSHeroStagePropertyCfg.m_dictEmenyTextData = new Dictionary<string, Dictionary<int, CSHeroStagePropertyCfg>>();
            CSHeroStagePropertyCfg.Load("Hero/HeroStagePropertyCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                string sType = list[i]["类型"];
                CSHeroStagePropertyCfg playerCfg = new CSHeroStagePropertyCfg();
                // Each record is new, so the three Add calls never meet an existing key.
                playerCfg.m_dicProperty.Add(0, float.Parse(list[i]["生命"]));
                playerCfg.m_dicProperty.Add(1, float.Parse(list[i]["攻击"]));
                playerCfg.m_dicProperty.Add(3, float.Parse(list[i]["防御"]));
                if (!CSHeroStagePropertyCfg.m_dictTextData.ContainsKey(sType))
                {
                    CSHeroStagePropertyCfg.m_dictTextData[sType] = new Dictionary<int, CSHeroStagePropertyCfg>();
                }
                // Keyed by the stage column as written, while GetData reads stage uStage - 1. A
                // caller asking for stage 3 therefore gets the row whose stage column is 2. A
                // repeated type and stage pair keeps the last row.
                CSHeroStagePropertyCfg.m_dictTextData[sType][int.Parse(list[i]["阶段"])] = playerCfg;
                CSHeroStagePropertyCfg enemyCfg = new CSHeroStagePropertyCfg();
                enemyCfg.m_dicProperty.Add(0, float.Parse(list[i]["敌人生命"]));
                enemyCfg.m_dicProperty.Add(1, float.Parse(list[i]["敌人攻击"]));
                enemyCfg.m_dicProperty.Add(3, float.Parse(list[i]["敌人防御"]));
                if (!CSHeroStagePropertyCfg.m_dictEmenyTextData.ContainsKey(sType))
                {
                    CSHeroStagePropertyCfg.m_dictEmenyTextData[sType] = new Dictionary<int, CSHeroStagePropertyCfg>();
                }
                CSHeroStagePropertyCfg.m_dictEmenyTextData[sType][int.Parse(list[i]["阶段"])] = enemyCfg;
            }
        }

        /// <summary>
        /// Any EProperty whose integer value is not 0, 1 or 3 returns 0 rather than throwing.
        /// </summary>
        public float GetProperty(EProperty ePro)
        {
            if (this.m_dicProperty.ContainsKey((int)ePro))
            {
                return this.m_dicProperty[(int)ePro];
            }
            return 0f;
        }

        /// <summary>
        /// Each property yields "pre,cur", with both stage values multiplied by the hero's ratio
        /// for that property. A previous life of 100, a current life of 150 and a ratio of 2 give
        /// "200,300". A missing previous stage counts as 0, so the lowest stage shows "0,cur".
        /// </summary>
        public static Dictionary<string, string> GetUpGradeStageChangePro(string sHeroName, int uPreStage, int uCurStage)
        {
            string value;
            CSHeroPropertyProportionCfg data = CSHeroPropertyProportionCfg.GetData(sHeroName);
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // GetData is called twice here; the first call only decides whether the previous stage
            // exists.
            Dictionary<int, float> dicPreProperty = (CSHeroStagePropertyCfg.GetData(sHeroName, uPreStage, true) == null) ? null : CSHeroStagePropertyCfg.GetData(sHeroName, uPreStage, true).m_dicProperty;
            Dictionary<int, float> dicCurProperty = CSHeroStagePropertyCfg.GetData(sHeroName, uCurStage, true).m_dicProperty;
            float fPre = (dicPreProperty == null) ? 0f : dicPreProperty[0];
            float fCur = dicCurProperty[0];
            fPre *= (float)data.f_fHpRadio;
            fCur *= (float)data.f_fHpRadio;
            value = fPre + "," + fCur;
            dictionary.Add("生命", value);
            fPre = ((dicPreProperty == null) ? 0f : dicPreProperty[1]);
            fCur = dicCurProperty[1];
            fPre *= (float)data.f_fAtkRadio;
            fCur *= (float)data.f_fAtkRadio;
            value = fPre + "," + fCur;
            dictionary.Add("攻击", value);
            fPre = ((dicPreProperty == null) ? 0f : dicPreProperty[3]);
            fCur = dicCurProperty[3];
            fPre *= (float)data.f_fAvdioRadio;
            fCur *= (float)data.f_fAvdioRadio;
            value = fPre + "," + fCur;
            dictionary.Add("防御", value);
            return dictionary;
        }

        /// <summary>
        /// bPlayer true selects the player table and false the enemy table. Returns null when the
        /// type or stage is absent. The CSSoldierCfg.GetData result is dereferenced directly, so
        /// the hero name must be present in that table.
        /// </summary>
        public static CSHeroStagePropertyCfg GetData(string sHeroName, int uStage, bool bPlayer = true)
        {
            string sType = CSSoldierCfg.GetData(sHeroName).f_sType;
            Dictionary<string, Dictionary<int, CSHeroStagePropertyCfg>> dictionary = bPlayer ? CSHeroStagePropertyCfg.m_dictTextData : CSHeroStagePropertyCfg.m_dictEmenyTextData;
            if (dictionary.ContainsKey(sType) && dictionary[sType].ContainsKey(uStage - 1))
            {
                return dictionary[sType][uStage - 1];
            }
            return null;
        }
    }
}
