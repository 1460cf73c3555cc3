/*
 * Applies the battle-start stat bonuses of the counsellor on duty to the heroes in the lineup. It
 * first clears each lineup hero's counsellor-skill property. Then, if a counsellor is set, it
 * walks the counsellor's configured bonus entries and passes each skill and percentage to every
 * hero the entry targets, either all heroes or only those of a matching race. The lineup comes
 * from the client data as a comma-separated name list.
 */
using System;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Item.Counsellor;
using GameLogic.Framework;

namespace GameLogic.Scene.selectLevelScene
{
    class CSCounsellorSkillAdd
    {
        private static CSCounsellorSkillAdd ms_instance;
        private CSCounsellorSkillAdd()
        {}
        /// <summary>
        /// Singleton created on first access, with no state of its own.
        /// </summary>
        public static CSCounsellorSkillAdd f_instace
        {
            get{
                if( ms_instance == null)
                {
                    ms_instance = new CSCounsellorSkillAdd();
                }
                return ms_instance;
            }
        }
        /// <summary>
        /// 部分军师技能战前加成
        /// </summary>
        public void EnterBattleAddCounsellorSkill()
        {
            // Runs even when no counsellor is set, so each lineup hero's property is reset to null
            // in every case.
            InitHeroProperty();
  
            if(CSCounsellor._sOnBattleCounsellorName != null)
            {
                // Empty entries from the split are dropped here, as they are skipped in InitHeroProperty.
                string heroNames = I_Unity2Dll.RetClientDataInfo("上阵英雄");
                string[] heroNameArry = heroNames.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                CSCounsellorCfg data = CSCounsellorCfg.GetData(CSCounsellor._sOnBattleCounsellorName);
                // addInfoNum gives the entry count; each entry yields a target type, a skill name
                // and a fraction.
                for (int i = 0; i < data.addInfoNum; ++i)
                {
                    string type, skillName;
                    float fAddValue;
                    data.GetASkillAddInfo(i, out type, out skillName, out fAddValue);
                    if (type.Contains("英雄") ||
                        type.Contains("人类") ||
                        type.Contains("机器人") ||
                        type.Contains("精灵"))
                    {
                        // A type can name several targets, but a hero's single race string matches
                        // at most one race branch. A type marked for heroes covers all of them and
                        // skips the race checks.
                        for (int j = 0; j < heroNameArry.Length; ++j)
                        {
                            // Config and property data must exist for each lineup name, as both
                            // are used without null checks.
                            CSSoldierCfg soludier = CSSoldierCfg.GetData(heroNameArry[j]);
                            CSHeroProperyData heroPro = CSHeroProperyData.GetData(heroNameArry[j], true);

                            if (type.Contains("英雄"))
                            {
                                // Converts the fraction to a whole percent with truncation: 0.155
                                // becomes 15.5, then 15.
                                float fPercent = fAddValue * 100;
                                heroPro.UpdateRaceYokePropertyCounsellorSkill(skillName, (int)fPercent);
                            }
                            else
                            {
                                if (soludier.f_sRace == "人类" && type.Contains("人类"))
                                {
                                    float fPercent = fAddValue * 100;
                                    heroPro.UpdateRaceYokePropertyCounsellorSkill(skillName, (int)fPercent);
                                }
                                if (soludier.f_sRace == "机器人" && type.Contains("机器人"))
                                {
                                    float fPercent = fAddValue * 100;
                                    heroPro.UpdateRaceYokePropertyCounsellorSkill(skillName, (int)fPercent);
                                }
                                if (soludier.f_sRace == "精灵" && type.Contains("精灵"))
                                {
                                    float fPercent = fAddValue * 100;
                                    heroPro.UpdateRaceYokePropertyCounsellorSkill(skillName, (int)fPercent);
                                }
                            }
                            
                        }
                    }
                }
                
            }
        }
        private void InitHeroProperty()
        {
            string heroNames = I_Unity2Dll.RetClientDataInfo("上阵英雄");
            string[] heroNameArry = heroNames.Split(',');
            for (int i = 0; i < heroNameArry.Length; i++)
            {
                // Empty names, e.g. from a trailing comma, are skipped.
                if (heroNameArry[i].Length != 0)
                {
                    CSHeroProperyData pro_data = CSHeroProperyData.GetData(heroNameArry[i], true);
                    pro_data.RaceYokePropertyCounsellorSkill = null;
                }
            }
        }
    }
}
