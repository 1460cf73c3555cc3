/*
 * Vertical shock-wave passive skill. Do spawns a CSShockWavePassiveSkill aimed at the enemy team,
 * at the battler's x plus the configured attack range with z fixed at 3. If the battler is a
 * living character, Do also stops its AI, plays the celebrate animation and registers for updates.
 * OnUpdate adds up elapsed time until it reaches the celebrate clip length, then unregisters and
 * resumes AI unless the game is over; a death unregisters early. f_bIsSkilling is set true here
 * and is cleared by the shock wave when its time runs out.
 */
using GameLogic.SuperMan;
using GameLogic.Scene.BattleScene;
using GameLogic.Common;
using UnityEngine;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity;
using GameLogic.ConcretEntity.Character;
using GameLogic.Config;
using GameLogic.Scene.BattleScene.Update;
using GameEngine.TimeMgr;
using GameLogic.Config.PassiveSkill;

namespace GameLogic.Fight.PassiveSkillOp.PSOP
{
    class CSPassiveVerticalWavePSOP : CSFunctionPassiveSkillOp,IUpdateObserver
    {
        CSBaseSufferer m_battler;                                                //Character
        CSTimeCheckPoint m_timeCheckPoint;                                       //时间点    

        CSVerticalWavePrompt m_prompt;                                           //战斗提示

        /// <summary>
        /// Seconds accumulated since the celebrate animation started; compared against m_fTime.
        /// </summary>
        float m_fCount = 0;
        float m_fTime = 0;

        bool m_bIsSkilling = false;
        public override void Do(CSBaseSufferer battler)
        {
            m_battler = battler;

            CSHeroPassiveSKillValueCfg cfg = CSHeroPassiveSKillValueCfg.GetData("英雄被动纵向冲击波");
            CSHeroPassiveSkillDetailCfg detailCfg = CSHeroPassiveSkillDetailCfg.GetData("英雄被动纵向冲击波");
            string sName = detailCfg.f_sPrafabName;
            // Example: battler x = 2 and attack range 6 place the wave at x = 8; the shock wave
            // then shifts itself back by its own radius.
            new CSShockWavePassiveSkill(new Vector3(battler.f_position.x + cfg.f_fAttackRange,
  m_battler.f_position.y, 3f), battler.f_enemyTeam, cfg, sName,this);

            CSCharacter cha = m_battler as CSCharacter;
            if (cha!=null&&!cha.f_bIsDie)
            {
                cha.StopAI();
                cha.DoActionState(EActionState.eAs_Celebrate,true);
                // Example: a 1.5 s clip means AI resumes on the first update after 1.5 s have
                // accumulated.
                m_fTime = cha.GetClipLength(EActionState.eAs_Celebrate);

                m_timeCheckPoint = new CSTimeCheckPoint();
                m_fCount = 0;

                CSUpdateMgr.RegisterUpdate(this);
            }
            m_bIsSkilling = true;
        }

        public void OnUpdate()
        {
            CSCharacter cha = m_battler as CSCharacter;
            if (cha != null && !cha.f_bIsDie)
            {
                // The check runs before adding this frame's time, so resumption happens one update
                // after the threshold is crossed.
                if (m_fCount >= m_fTime)
                {
                    m_fCount = 0;
                    CSUpdateMgr.UnRegisterUpdate(this);
                    if (!cha.f_bIsGameOver)
                    {
                        cha.ResumeAI(true);
                    }
                    return;
                }

                // Adds the time since the last checkpoint, then resets it so each update adds only
                // its own interval.
                m_fCount += m_timeCheckPoint.GetElapse();
                m_timeCheckPoint.SetCheckPoint();
            }
            else if (cha.f_bIsDie)
            {
                m_fCount = 0;
                CSUpdateMgr.UnRegisterUpdate(this);
            }

        }



        public override void DoPress(string sHeroName)
        {
            m_prompt = new CSVerticalWavePrompt();
            m_prompt.DoPress(sHeroName);
        }



        public override void DoPutup()
        {
            if (m_prompt != null)
            {
                // The prompt reference is kept; the next press replaces it.
                m_prompt.DoPutup();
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
