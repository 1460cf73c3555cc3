/*
 * Loads one fight skill row per hero from Fight/Skill/HeroFightSkillCfg the first time the type is
 * used, and caches it by hero name. Each row carries the skill's name, type, upgrade effect,
 * trigger chance, interval, damage scale and effect, range, force, icon, unlock flag and three
 * description strings. All of these are exposed through read-only properties and never change
 * after Load. GetData returns null for a hero with no row.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    /// <summary>
    /// 英雄战斗技能
    /// </summary>
    internal class CSHeroFightSkillCfg
    {
        private int m_uSkillProb;
        private int m_uSkillForce;
        private float m_fIntervalTime;
        private float m_fSkillHuetScale;
        private float m_fSkillRange;
        private string m_sHeroName;
        private string m_sSkillHuetEffect;
        private string m_sSkillName;
        private string m_sSkillType;
        private string m_sUpgradeType;
        private string m_sSkillImg;
        private string m_sSkillDescription;
        private string m_sSkillUpgrade;
        private string m_sSkillUpgradeDescription;
        private bool m_bCanUse;

        /// <summary>
        /// Keyed by hero name only, so each hero holds one skill here, and a second row for the
        /// same hero replaces the first.
        /// </summary>
        private static Dictionary<string, CSHeroFightSkillCfg> m_dictTextData = new Dictionary<string, CSHeroFightSkillCfg>();
        static CSHeroFightSkillCfg()
        {
            Load("Fight/Skill/HeroFightSkillCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = (GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName));

            // Row 0 of the loaded list is skipped. Any numeric cell that fails to parse throws and
            // stops the loop, leaving only the rows before it cached.
            for (int i = 1; i < list.Count; ++i)
            {
                CSHeroFightSkillCfg oTextData = new CSHeroFightSkillCfg();

                oTextData.m_sHeroName = list[i]["英雄名"];
                oTextData.m_sSkillName = list[i]["技能名"];
                oTextData.m_sSkillType = list[i]["技能类型"];
                oTextData.m_sUpgradeType = list[i]["升级效果"];
                // int.Parse and float.Parse use the current culture, so a decimal cell such as 0.5
                // depends on the device's decimal mark.
                oTextData.m_uSkillProb = int.Parse(list[i]["触发概率"]);
                oTextData.m_fIntervalTime = float.Parse(list[i]["间隔时间"]);
                oTextData.m_fSkillHuetScale = float.Parse(list[i]["技能伤害比例"]);
                oTextData.m_sSkillHuetEffect = list[i]["伤害特效"];
                oTextData.m_fSkillRange = float.Parse(list[i]["技能范围"]);
                oTextData.m_uSkillForce = int.Parse(list[i]["技能力度"]);
                oTextData.m_sSkillImg = list[i]["技能图标"];
                // Any nonzero number counts as unlocked (2 gives true), only 0 gives false, and a
                // non-integer cell throws.
                oTextData.m_bCanUse = int.Parse(list[i]["解锁"]) == 0 ? false : true;
                oTextData.m_sSkillDescription = list[i]["技能说明"];
                oTextData.m_sSkillUpgrade = list[i]["升级技能说明"];
                oTextData.m_sSkillUpgradeDescription = list[i]["升级增加属性说明"];
                m_dictTextData[oTextData.m_sHeroName] = oTextData;
            }
        }

        public string f_sHeroName
        {
            get { return m_sHeroName; }
        }

        public string f_sSkillName
        {
            get { return m_sSkillName; }
        }

        public string f_sSkillType
        {
            get { return m_sSkillType; }
        }

        public string f_sUpgradeType
        {
            get { return m_sUpgradeType; }
        }

        public int f_uSkillProb
        {
            get { return m_uSkillProb; }
        }

        public float f_fIntervalTime
        {
            get { return m_fIntervalTime; }
        }

        public float f_fSkillHuetScale
        {
            get { return m_fSkillHuetScale; }
        }

        public string f_sSkillHuetEffect
        {
            get { return m_sSkillHuetEffect; }
        }

        public float f_fSkillRange
        {
            get { return m_fSkillRange; }
        }

        public int f_uSkillForce
        {
            get { return m_uSkillForce; }
        }

        public string f_sSkillDescription
        {
            get { return m_sSkillDescription; }
        }

        public string f_sSkillUpgrade
        {
            get { return m_sSkillUpgrade; }
        }

        public string f_sSkillUpgradeDescription
        {
            get { return m_sSkillUpgradeDescription; }
        }

        /// <summary>
        /// Returns null rather than throwing, so callers must check the result before reading any
        /// property.
        /// </summary>
        public static CSHeroFightSkillCfg GetData(string sHeroName)
        {
            if (m_dictTextData.ContainsKey(sHeroName))
            {
                return m_dictTextData[sHeroName];
            }
            return null;
        }

        public string f_sSkillImg
        {
            get { return m_sSkillImg; }
        }

        /// <summary>
        /// Set once from the unlock column at load time and never changed afterwards.
        /// </summary>
        public bool f_bCanUse
        {
            get { return m_bCanUse; }
        }
    }
}
