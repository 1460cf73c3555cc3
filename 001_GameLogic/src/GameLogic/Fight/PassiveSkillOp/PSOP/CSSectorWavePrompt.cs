/*
 * Shows the sector wave's attack-range marker while a hero's skill is held. DoPress finds the
 * named hero among the player team's front characters, creates or reuses the range prefab at the
 * hero's x plus its radius, and registers for updates. OnUpdate keeps the marker there each frame
 * while the hero is found. DoPutup destroys the marker and unregisters, while UnRegister only
 * stops the following and leaves the marker in place.
 */
using UnityEngine;
using GameLogic.Common;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Character;

namespace GameLogic.Fight.PassiveSkillOp.PSOP
{
    class CSSectorWavePrompt : IUpdateObserver
    {
        private GameObject m_showAttackRange;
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

            CSCharacter cha= CSBattleMgr.f_instance.f_playerTeam.CheckFrontByHeroName(sHeroName);
            if (cha != null)
            {
                // A second press on the same instance reuses the existing marker.
                if (m_showAttackRange == null)
                {
                    m_showAttackRange =CSPrefabMgr.CreateGameObject("gongjifanwei");

                }
                m_showAttackRange.name = "gongjifanwei";

                // Detached from any parent, so the local position set next is a world position.
                m_showAttackRange.transform.parent = null;
                m_showAttackRange.transform.localPosition =
                    new Vector3(cha.f_position.x + cha.f_fRadius, 0.3f, cha.f_position.z);
                m_showAttackRange.transform.localScale = Vector3.one;
            }


            // Registers even when the hero is not found; OnUpdate then does nothing until the hero
            // can be found.
            CSUpdateMgr.RegisterUpdate(this);
        }

        public void OnUpdate()
        {
            // The hero is looked up again each frame by name, so the marker stops moving while the
            // hero is not found.
            CSCharacter cha = CSBattleMgr.f_instance.f_playerTeam.CheckFrontByHeroName(m_sHeroName);
            if (cha != null)
            {
                if (m_showAttackRange != null)
                {
                    m_showAttackRange.transform.localPosition =
                        new Vector3(cha.f_position.x + cha.f_fRadius, 0.3f, cha.f_position.z);
                }
            }
             
        }

        public void DoPutup()
        {
            if (m_showAttackRange != null)
            {
                GameObject.Destroy(m_showAttackRange);
                m_showAttackRange = null;
            }
            CSUpdateMgr.UnRegisterUpdate(this);
        }


        public void UnRegister()
        {
            CSUpdateMgr.UnRegisterUpdate(this);
        }
    }
}
