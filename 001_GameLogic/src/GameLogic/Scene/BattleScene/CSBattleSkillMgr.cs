/*
 * Tracks, in a lazily created singleton, how many more times each battle skill can be cast and how
 * many times each was cast. InitBattleSkill fills the remaining counts at battle start from the
 * skill bag. CheckSkillCount and UseSkill check a cast against those counts, or against MP when
 * the skill's cost item is "魔法值". SkillAccounts sends the used counts to the server when the
 * battle ends. Skills paid with "魔法值" never get an entry in either dictionary.
 */
using System.Collections.Generic;
using GameLogic.InitData;
using GameLogic.Rpc;
using GameLogic.Config;

namespace GameLogic.Scene.BattleScene
{
    class CSBattleSkillMgr
    {
        public static CSBattleSkillMgr f_instance
        {
            get
            {
                if (ms_instance == null)
                {
                    ms_instance = new CSBattleSkillMgr();
                }

                return ms_instance;
            }
        }

        CSBattleSkillMgr()
        {
            m_dictSkillCount = new Dictionary<string,int>();
            m_dictUseSkillCount = new Dictionary<string,int>();
        }

        /// <summary>
        /// 战斗开始初始化战斗技能
        /// </summary>
        public void InitBattleSkill()
        {
            // Both maps are cleared so counts from an earlier battle do not carry over; UseSkill
            // refuses non-MP skills until this has filled their counts.
            m_dictSkillCount.Clear();
            m_dictUseSkillCount.Clear();

            List<string> lstSill = CSSkillCfg.f_lstSkillNames;
            
            for (int i = 0; i < lstSill.Count; i++)
            {
                CSSkillCfg temp = CSSkillCfg.GetData(lstSill[i]);
                if (temp.f_sConsumeItem == "魔法值")
                {
                    continue;
                }
                string sConsumeItem = temp.f_sConsumeItem;
                int uConsumeCount = temp.f_uConsumeCount;
                Dictionary<string, CSBagItemData> dictItem = CSBagItemData.GetBagItem(EBagType.ebt_Skill);
                if (dictItem != null && dictItem.ContainsKey(sConsumeItem))
                {
                    int uBagNum = dictItem[sConsumeItem].f_uItemCount;
                    // Integer division gives whole casts; for example, 7 items at 3 per cast gives
                    // 2. A skill with zero possible casts gets no entry, and CheckSkillCount
                    // treats that as unavailable.
                    int uCanCount = uBagNum / uConsumeCount;
                    if (uCanCount > 0)
                    {
                        m_dictSkillCount[lstSill[i]] = uCanCount;
                    } 
                }
            }
        }

        /// <summary>
        /// 该技能是否可用
        /// </summary>
        /// <param name="sSkillName"></param>
        /// <returns></returns>
        public bool CheckSkillCount(string sSkillName)
        {
            CSSkillCfg skillCfg = CSSkillCfg.GetData(sSkillName);
            if (skillCfg.f_sConsumeItem == "魔法值")
            {
                int uConsumeCount = skillCfg.f_uConsumeCount;
                if (CSBattleMgr.f_instance.IsHaveEnoughMP(uConsumeCount, true, 1))
                {
                    return true;
                }
            }
            else
            {
                // A missing key means the bag had too few items at battle start, or the skill is
                // not an item skill.
                if (m_dictSkillCount.ContainsKey(sSkillName) && m_dictSkillCount[sSkillName] > 0)
                {
                    return true;
                }
            } 
            return false;
        }

        /// <summary>
        /// 使用技能
        /// </summary>
        /// <param name="sSkillName"></param>
        public void UseSkill(string sSkillName)
        {
            if (CheckSkillCount(sSkillName))
            {
                // The skill is cast before the counters change; only item-paid skills update the
                // counters below.
                CSBattleMgr.f_instance.DoSkill(sSkillName, true);
                //记录使用过的技能
                CSSkillCfg skillCfg = CSSkillCfg.GetData(sSkillName);
                if (skillCfg.f_sConsumeItem != "魔法值")
                {
                    if (m_dictUseSkillCount.ContainsKey(sSkillName) == false)
                    {
                        // Seeded at zero so the increment below works on the first cast.
                        m_dictUseSkillCount[sSkillName] = 0;
                    }
                    // The key is certain to exist because CheckSkillCount returned true only for a
                    // positive entry.
                    m_dictSkillCount[sSkillName]--;
                    m_dictUseSkillCount[sSkillName]++;
                } 
            }
        }

        public void DoPassiveSkill(string sSkillName, string sHeroName)
        {
            CSBattleMgr.f_instance.DoPassiveSkill(sSkillName, sHeroName, true);
        }

        /// <summary>
        /// 战斗结束结算本场战局的技能
        /// </summary>
        public void SkillAccounts()
        {
            bool bHaveSkill = false;
            string sSkillName = "";
            string sUseCount = "";
            // Builds two comma-joined lists in the same dictionary order; for example, {A:2, B:1}
            // gives "A,B" and "2,1".
            foreach (var v in m_dictUseSkillCount)
            {
                bHaveSkill = true;
                sSkillName += v.Key + ",";
                sUseCount += v.Value + ",";
            }
            // Nothing is sent when no item skill was used; otherwise the trailing comma is removed
            // from each list.
            if (bHaveSkill)
            {
                sSkillName = sSkillName.Substring(0, sSkillName.Length - 1);
                sUseCount = sUseCount.Substring(0, sUseCount.Length - 1);
                CSGac2GasShellCall.UseSkillFort(sSkillName, sUseCount);
            }
        }

        Dictionary<string, int> m_dictSkillCount;//每种技能剩余个数
        Dictionary<string, int> m_dictUseSkillCount;//每种技能使用个数

        static CSBattleSkillMgr ms_instance;
    }

}
