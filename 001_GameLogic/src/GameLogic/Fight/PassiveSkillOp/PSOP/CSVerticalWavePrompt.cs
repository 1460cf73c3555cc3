/*
 * Draws two guide lines marking the vertical shock wave's hurt band in front of a held hero.
 * DoPress finds the hero among the player team's front characters and creates or reuses two Line
 * prefabs. It places them at the hero's x plus the configured attack range, minus and plus half
 * the hurt range, then registers for updates. OnUpdate repositions both lines each frame while the
 * hero is found, and DoPutup destroys both and unregisters.
 */
using UnityEngine;
using GameLogic.Common;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Character;
using GameLogic.Config;
using GameLogic.Config.PassiveSkill;
namespace GameLogic.Fight.PassiveSkillOp.PSOP
{
    class CSVerticalWavePrompt : IUpdateObserver
    {
        private GameObject m_lineOne;
        private GameObject m_lineTwo;
        private string m_sHeroName;
        public void DoPress(string sHeroName)
        {
            // Returns before registering, so no update runs outside a battle.
            if (CSBattleMgr.f_instance==null
                ||CSBattleMgr.f_instance.f_playerTeam==null)
            {
                return;
            }
            m_sHeroName = sHeroName;

            CSCharacter cha = CSBattleMgr.f_instance.f_playerTeam.CheckFrontByHeroName(sHeroName);
            if (cha != null)
            {
                CSHeroPassiveSKillValueCfg cfg = CSHeroPassiveSKillValueCfg.GetData("英雄被动纵向冲击波");

                // Each line is reused on a later press of the same instance rather than created
                // again.
                if (m_lineOne == null)
                {
                    m_lineOne = CSPrefabMgr.CreateGameObject("Line");
                }
                m_lineOne.name = "Line1";
                m_lineOne.transform.parent = null;
                // Example: hero x = 2, attack range 6 and hurt range 4 put the lines at x = 6 and
                // 10, around the x = 8 centre where CSPassiveVerticalWavePSOP spawns the wave.
                m_lineOne.transform.localPosition =
                    new Vector3(cha.f_position.x + cfg.f_fAttackRange
                        - cfg.f_fHurtRange / 2, cha.f_position.y,
                        3f);
                m_lineOne.transform.localScale = Vector3.one;


                if (m_lineTwo == null)
                {
                    m_lineTwo = CSPrefabMgr.CreateGameObject("Line");
                }
                m_lineTwo.name = "Line2";
                m_lineTwo.transform.parent = null;
                m_lineTwo.transform.localPosition =
                   new Vector3(cha.f_position.x + cfg.f_fAttackRange
                       + cfg.f_fHurtRange / 2, cha.f_position.y,
                       3f);
                m_lineTwo.transform.localScale = Vector3.one;
            }


            
            // Registers even when the hero is not found; OnUpdate then does nothing until the hero
            // can be found.
            CSUpdateMgr.RegisterUpdate(this);
        }

        public void OnUpdate()
        {
            CSCharacter cha = CSBattleMgr.f_instance.f_playerTeam.CheckFrontByHeroName(m_sHeroName);
            if (cha != null)
            {
                // Config is read again each frame, so the lines follow the current attack and hurt
                // ranges.
                CSHeroPassiveSKillValueCfg cfg = CSHeroPassiveSKillValueCfg.GetData("英雄被动纵向冲击波");
                if (m_lineOne != null)
                {
                    m_lineOne.transform.localPosition =
                        new Vector3(cha.f_position.x + cfg.f_fAttackRange
                            - cfg.f_fHurtRange / 2, cha.f_position.y,
                            -0.5f);
                }
                if (m_lineTwo != null)

                    m_lineTwo.transform.localPosition =
                        new Vector3(cha.f_position.x + cfg.f_fAttackRange
                            + cfg.f_fHurtRange / 2, cha.f_position.y,
                            -0.5f);
            }
        }

        public void DoPutup()
        {
            if (m_lineOne != null)
            {
                GameObject.Destroy(m_lineOne);
                m_lineOne = null;
            }
            if (m_lineTwo!= null)
            {
                GameObject.Destroy(m_lineTwo);
                m_lineTwo= null;
            }
            // Unregisters even when no line was created, ending the per-frame repositioning.
            CSUpdateMgr.UnRegisterUpdate(this);
        }
    }
}
