/*
 * Sector shock-wave passive skill with an aiming preview. DoPress creates a CSSectorWavePrompt
 * that shows a range marker in front of the named hero, and DoPutup destroys it. Do switches the
 * super state on, loads the value and detail config, and launches a CSSectorPassive against the
 * enemy team, passing this op along.
 */
using GameLogic.SuperMan;
using GameLogic.Common;
using GameLogic.Scene.BattleScene;
using UnityEngine;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity;
using GameLogic.ConcretEntity.Character;
using GameLogic.Config;
using GameLogic.Config.PassiveSkill;
using GameLogic.Scene.BattleScene.Update;
using GameEngine.Tick;
using GameLogic.Fight.MagicOp.MOP;
using GameLogic.Fight.MagicEffect;


namespace GameLogic.Fight.PassiveSkillOp.PSOP
{
    class CSPassiveSectorWavePSOP : CSFunctionPassiveSkillOp
    {
        CSBaseSufferer m_battler;
        CSSectorWavePrompt m_csSectorWave;
        CSHeroPassiveSKillValueCfg m_valuecfg;               //数值配置
        CSHeroPassiveSkillDetailCfg m_detailCfg;             //详细配置
        /// <summary>
        /// Set true when the skill launches; exposed through f_bIsSkilling so it can be cleared
        /// from outside.
        /// </summary>
        bool m_bIsSkilling = false;

        public override void Do(CSBaseSufferer battler)
        {
            CSSuperMan.ms_Instance.ChangeSuperState(true, true, false);
            m_battler = battler;

            m_valuecfg = CSHeroPassiveSKillValueCfg.GetData("英雄被动扇形冲击波");
            m_detailCfg = CSHeroPassiveSkillDetailCfg.GetData("英雄被动扇形冲击波");

            DoSkill();
            // After launching, the prompt stops following the hero; its marker stays in place
            // until DoPutup destroys it.
            if (m_csSectorWave != null)
            {
                m_csSectorWave.UnRegister();
            }
            
        }

        void DoSkill()
        {
            m_bIsSkilling = true;

            // Reloads the same two config entries Do has just loaded.
            m_valuecfg = CSHeroPassiveSKillValueCfg.GetData("英雄被动扇形冲击波");
            m_detailCfg = CSHeroPassiveSkillDetailCfg.GetData("英雄被动扇形冲击波");

            new CSSectorPassive(m_valuecfg, m_battler, m_battler.f_enemyTeam, m_detailCfg.f_sPrafabName,this);
        }


        public override void DoPress(string sHeroName)
        {
            // Each press creates a new prompt, replacing the reference to any earlier one.
            m_csSectorWave = new CSSectorWavePrompt();
            m_csSectorWave.DoPress(sHeroName);
        }

        public override void DoPutup()
        {
            if (m_csSectorWave != null)
            {
                m_csSectorWave.DoPutup();
                m_csSectorWave = null;
            }
        }



        public override bool f_bIsSkilling
        {
            get
            {
                return m_bIsSkilling;
            }
            set
            {
                m_bIsSkilling = value;
            }
        }
    }
}
