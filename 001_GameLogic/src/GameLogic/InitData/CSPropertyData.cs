/*
 * Builds one hero's stat set from configuration tables and stores it as floats in a dictionary
 * keyed by integer slot. Each public setter fills slots from a single source: base config, level
 * table, gem inlay, breakthrough stage, star ratio, rune suits or race bonuses. The hero name
 * given at construction keys every lookup except the level table. Setters overwrite the slots they
 * touch, except SetRaceYokeProperty, which adds to existing slots. GetProperty reads a slot back
 * by casting the enum to int.
 */
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.ConcretEntity.Character.Property;
using GameLogic.InitData;
using GameLogic.Item.Equip;
namespace GameLogic.InitData
{
    class CSPropertyData
    {//属性数据 //仅此类容许设置属性
        /// <summary>
        /// Key for every per-hero config lookup below; empty unless a constructor supplies it.
        /// </summary>
        string m_sHeroName = "";
        CSPropertyData m_BasePeopertyData = null;
        public float proNumn;
        /// <summary>
        /// Slot store shared by all setters; a later setter call replaces the earlier value in any
        /// slot it writes.
        /// </summary>
        Dictionary<int, float> m_dicProperty = new Dictionary<int, float>();
        public CSPropertyData(string sHeroName)
        {
            m_sHeroName = sHeroName;
        }

        public CSPropertyData(string sHeroName, CSPropertyData BasePeopertyData)
        {
            m_sHeroName = sHeroName;
            m_BasePeopertyData = BasePeopertyData;
        }
        //基础值
        public void SetBaseProperty()
        {
            // Writes slots 2 and 4 through 9 only, leaving 0, 1 and 3 to the level, inlay, stage
            // or star setters. Slot 9 is written nowhere else in this class.
            CSHeroBasePropertyCfg BasePropertyCfg = CSHeroBasePropertyCfg.GetData(m_sHeroName);
            m_dicProperty[2] = BasePropertyCfg.GetProperty(EProperty.eP_PhyCrit);
            m_dicProperty[6] = BasePropertyCfg.GetProperty(EProperty.eP_AttackRange);
            m_dicProperty[4] = BasePropertyCfg.GetProperty(EProperty.eP_AttackSpeed);
            m_dicProperty[5] = BasePropertyCfg.GetProperty(EProperty.eP_MoveSpeed);
            m_dicProperty[7] = BasePropertyCfg.GetProperty(EProperty.eP_HurtRange);
            m_dicProperty[8] = BasePropertyCfg.GetProperty(EProperty.eP_HurtAngle);
            m_dicProperty[9] = BasePropertyCfg.GetProperty(EProperty.eP_HurtCount);
        }
        //等级成长值
        public void SetLevelProperty(int uHeroLevel)
        {
            // The level table is looked up by level alone, so heroes at the same level get the
            // same slots 0, 1 and 3.
            CSHeroLevelBasePropertyCfg LevelPropertyCfg = CSHeroLevelBasePropertyCfg.GetData(uHeroLevel);
            m_dicProperty[0] = LevelPropertyCfg.GetProperty(EProperty.eP_MaxHp);
            m_dicProperty[1] = LevelPropertyCfg.GetProperty(EProperty.eP_ATK);
            m_dicProperty[3] = LevelPropertyCfg.GetProperty(EProperty.eP_Avoid);
        }
        //宝石成长值
        public void SetInlayLevelProperty()
        {
            CSEquipInlayProperty InplyPropertyData = CSEquipInlayProperty.GetInlayPropertyData(m_sHeroName);
            CSHeroPropertyProportionCfg properyProportionCfg = CSHeroPropertyProportionCfg.GetData(m_sHeroName);
            // Zeroing first means a missing inlay or ratio config leaves 0 in these slots rather
            // than values from an earlier setter call.
            m_dicProperty[0] = 0;
            m_dicProperty[1] = 0;
            m_dicProperty[3] = 0;
            if (InplyPropertyData != null && properyProportionCfg != null)
            {
                // Raw inlay value times the hero's ratio, e.g. an inlay MaxHp of 200 with
                // f_fHpRadio 1.5 stores 300.
                m_dicProperty[0] = InplyPropertyData.GetProperty(EProperty.eP_MaxHp)*properyProportionCfg.f_fHpRadio;
                m_dicProperty[1] = InplyPropertyData.GetProperty(EProperty.eP_ATK)*properyProportionCfg.f_fAtkRadio;
                m_dicProperty[3] = InplyPropertyData.GetProperty(EProperty.eP_Avoid)*properyProportionCfg.f_fAvdioRadio;
            }
        }
        //突破等级成长值
        public void SetStageProperty(int uStage)
        {
            CSHeroStagePropertyCfg StagePropertyCfg = CSHeroStagePropertyCfg.GetData(m_sHeroName, uStage, true);
            CSHeroPropertyProportionCfg properyProportionCfg = CSHeroPropertyProportionCfg.GetData(m_sHeroName);
            // Unlike the inlay setter, nothing is reset here, so missing stage or ratio config
            // leaves slots 0, 1 and 3 as they were.
            if (StagePropertyCfg != null && properyProportionCfg != null)
            {
                m_dicProperty[0] = StagePropertyCfg.GetProperty(EProperty.eP_MaxHp) * properyProportionCfg.f_fHpRadio;
                m_dicProperty[1] = StagePropertyCfg.GetProperty(EProperty.eP_ATK) * properyProportionCfg.f_fAtkRadio;
                m_dicProperty[3] = StagePropertyCfg.GetProperty(EProperty.eP_Avoid) * properyProportionCfg.f_fAvdioRadio;
            }
        }
        
        //升星比成长
        public void SetStarLevelProperty(int uStarLevel)
        {
            CSHeroPropertyProportionCfg properyProportionCfg = CSHeroPropertyProportionCfg.GetData(m_sHeroName);
            // Each slot is the hero ratio times the star ratio for this star level, e.g.
            // f_fHpRadio 0.5 and a star ratio of 2 store 1.0.
            m_dicProperty[0] = properyProportionCfg.f_fHpRadio * properyProportionCfg.GetRisingStarRadio(uStarLevel);
            m_dicProperty[1] = properyProportionCfg.f_fAtkRadio * properyProportionCfg.GetRisingStarRadio(uStarLevel);
            m_dicProperty[3] = properyProportionCfg.f_fAvdioRadio * properyProportionCfg.GetRisingStarRadio(uStarLevel);
        }

        public void SetRuneInplyProperty()
        {//自身符文套装成长值
            CSHeroRuneData heroRuneData = CSHeroRuneData.GetData(m_sHeroName);
            float fHp = 0;
            float fAtk = 0;
            float fCrit = 0;
            float fAvdio = 0;
            float fAtkRange = 0;
            float fAtkSpeed = 0;
            float fMoveSpeed = 0;
            float fHurtRange = 0;
            float fHurtAngle = 0;
            if (heroRuneData != null)
            {                
                // The suit map's values are passed to GetProValue, which turns them into the
                // suit's bonus.
                Dictionary<string, int> Data = heroRuneData.GetSuitInfo();//套装信息
                foreach(KeyValuePair<string, int> iter in Data)
                {
                    string sSuitInfo = iter.Key;
                    int uNum = iter.Value;
                    // Assignment rather than addition: if two suits share a property type, only
                    // the one enumerated last is kept. Unmatched type strings add nothing.
                    float fInplyPorperyVlue = CSRuneSuitPropertyCfg.GetData(sSuitInfo).GetProValue(uNum);
                    string sProType = CSRuneSuitPropertyCfg.GetData(sSuitInfo).f_sProType;
                        switch(sProType)
                        {
                                case "生命":fHp = fInplyPorperyVlue ;break;
                                case "攻击":fAtk = fInplyPorperyVlue ;break;
                                case "物理暴击": fCrit = fInplyPorperyVlue; break;
                                case "闪避": fAvdio = fInplyPorperyVlue; break;
                                case "攻击速度": fAtkSpeed = fInplyPorperyVlue; break;
                                case "移动速度": fMoveSpeed = fInplyPorperyVlue; break;
                                case "攻击距离": fAtkRange = fInplyPorperyVlue; break;
                                case "伤害范围": fHurtRange = fInplyPorperyVlue; break;
                                case "伤害角度": fHurtAngle = fInplyPorperyVlue; break;
                        }
                }
            }
            // Slots 0 to 8 are always written, so without rune data every one of them becomes 0.
            // Slot 9 is left untouched.
            m_dicProperty[0] = fHp;
            m_dicProperty[1] = fAtk;
            m_dicProperty[2] = fCrit;
            m_dicProperty[3] = fAvdio;
            m_dicProperty[6] = fAtkRange;
            m_dicProperty[4] = fAtkSpeed;
            m_dicProperty[5] = fMoveSpeed;
            m_dicProperty[7] = fHurtRange;
            m_dicProperty[8] = fHurtAngle;
        }
        //种族羁绊值
        public void InitRaceYokeProperty()
        {
           CSHeroRuneData heroRuneData = CSHeroRuneData.GetData(m_sHeroName);
            // Resets slots 0 to 8 so they exist for the += in SetRaceYokeProperty; without this or
            // another setter writing them, that += on a missing key throws KeyNotFoundException.
            m_dicProperty[0] = 0;
            m_dicProperty[1] = 0;
            m_dicProperty[2] = 0;
            m_dicProperty[3] = 0;
            m_dicProperty[6] = 0;
            m_dicProperty[4] = 0;
            m_dicProperty[5] = 0;
            m_dicProperty[7] = 0;
            m_dicProperty[8] = 0;
        }
        /// <summary>
        /// Adds one bonus per call, so several bonuses build up across calls until
        /// InitRaceYokeProperty resets the slots.
        /// </summary>
        public void SetRaceYokeProperty(string sProType, int uValue)
        {
            CSHeroRuneData heroRuneData = CSHeroRuneData.GetData(m_sHeroName);
            float fHp = 0;
            float fAtk = 0;
            float fCrit = 0;
            float fAvdio = 0;
            float fAtkRange = 0;
            float fAtkSpeed = 0;
            float fMoveSpeed = 0;
            float fHurtRange = 0;
            float fHurtAngle = 0;
            // With no rune data for the hero, every local stays 0 and the additions below change
            // nothing.
            if (heroRuneData != null)
            {
                // The integer is read as hundredths, e.g. 15 becomes 0.15. An unrecognised
                // sProType string matches no case, so it adds nothing.
                float fInplyPorperyVlue = uValue/100.0f;
              
              switch (sProType)
                {
                    case "生命":
                        fHp = fInplyPorperyVlue;
                        break;
                    case "攻击":
                        fAtk = fInplyPorperyVlue;
                        break;
                    case "物理暴击":
                        fCrit = fInplyPorperyVlue;
                        break;
                    case "闪避":
                        fAvdio = fInplyPorperyVlue;
                        break;
                    case "攻击速度":
                        fAtkSpeed = fInplyPorperyVlue;
                        break;
                    case "移动速度":
                        fMoveSpeed = fInplyPorperyVlue;
                        break;
                    case "攻击距离":
                        fAtkRange = fInplyPorperyVlue;
                        break;
                    case "伤害范围":
                        fHurtRange = fInplyPorperyVlue;
                        break;
                    case "伤害角度":
                        fHurtAngle = fInplyPorperyVlue;
                        break;
                }
            }
            // Every slot from 0 to 8 gets an addition, even though at most one local is non-zero.
            m_dicProperty[0] += fHp;
            m_dicProperty[1] += fAtk;
            m_dicProperty[2] += fCrit;
            m_dicProperty[3] += fAvdio;
            m_dicProperty[6] += fAtkRange;
            m_dicProperty[4] += fAtkSpeed;
            m_dicProperty[5] += fMoveSpeed;
            m_dicProperty[7] += fHurtRange;
            m_dicProperty[8] += fHurtAngle;
        }
        //获取属性
        public float GetProperty(EProperty ePro)
        {
            // A slot no setter has written yet reads as 0 instead of throwing.
            if (m_dicProperty.ContainsKey((int)ePro))
                return m_dicProperty[(int)ePro];
            return 0.0f;
        }
    }
}
