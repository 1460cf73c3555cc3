/*
 * Spawns reinforcement soldiers that drop in with a parachute. Do adds the configured count and,
 * if no tick is running, picks one birth point near the side's front line and registers a tick
 * with CreateSoldier as handler. Each CreateSoldier builds a model with a parachute, hands both to
 * a new SCR_Reinforce component and decrements the count. It unregisters the tick when the count
 * reaches zero. DoRefreshSolider runs the same creation once, at once, for a model it is given.
 */
using GameEngine.Tick;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using UnityEngine;
using System.Collections.Generic;

namespace GameLogic.Fight.MagicOp.MOP
{
    class CSReinforceMOP:CSFunctionMagicOp
    {
        /// <summary>
        /// Soldiers still to spawn. Calls to Do while the tick runs only add to it, and the birth
        /// point chosen earlier is kept.
        /// </summary>
        private int uCount = 0;
        private GameObject m_goModel;
        private CSTick m_tick;

        private CSResSoldierScaleCfg m_cfgResSoldierScaleCfg;
        private CSSoldierCfg m_cfgSoldierCfg;
        /// <summary>
        /// Chosen once per tick registration, so every soldier in one batch drops at the same
        /// point.
        /// </summary>
        private Vector3 m_vecBirthPos;
        private float m_fBattlePosX = 0;

        /// <summary>
        /// Set to false by DoRefreshSolider and never set back, so later CreateSoldier calls on the
        /// same instance reuse m_goModel.
        /// </summary>
        private bool m_bSkillAddSolider = true;
        private bool m_bPlayer = true;

        public override void Do(Sufferer.CSBaseSufferer battler)
        { 
            uCount += CSSkillValueCfg.GetData("招兵技能兵种数量").num;
            m_bPlayer = battler.f_bIsPlayer;
            if (m_tick == null && uCount > 0)
            {
                m_fBattlePosX = GetBattlePosX();
                // Random point at y 7: z in [-1.6, 6.5], x within one unit of the battle x, e.g.
                // battle x 4 gives x in [3, 5].
                float fPosZ = Random.Range(-1.6f, 6.5f);
                float fPosX = Random.Range(m_fBattlePosX - 1, m_fBattlePosX + 1);
                m_vecBirthPos = new Vector3(fPosX, 7.0f, fPosZ);
                m_tick = CSBattleMgr.f_instance.RegisterTick(CreateSoldier, 100);
            }
        }
        public void DoRefreshSolider(GameObject goModel, Vector3 BirthPos, bool bPlayer = true)
        {
            m_bSkillAddSolider = false;
            // With count 1, the single CreateSoldier brings it to 0. No tick exists on this path,
            // so nothing is unregistered.
            uCount = 1;
            m_bPlayer = bPlayer;
            m_vecBirthPos = BirthPos;
            m_goModel = goModel;
            CreateSoldier();
        }
        private void CreateSoldier()
        {
            GameObject goModel;
            if (m_bSkillAddSolider)
            {
                m_cfgSoldierCfg = CSSoldierCfg.GetData("小狗");
                goModel = CSPrefabMgr.CreateCharacterModelObj(m_cfgSoldierCfg.prefabName, m_bPlayer);
            }
            else
            {
                goModel = m_goModel;
            }
            GameObject goParachute = CSPrefabMgr.CreateGameObject("Parachute");
            goParachute.transform.parent = goModel.transform;
            // Offset is in the model's local space, because the parachute was just parented to it.
            goParachute.transform.localPosition = new Vector3(0.01214247f, 0.4191109f, -0.09670878f);
            // Only newly made models get position, scale, disabled animation and right-facing; a
            // supplied model keeps its transform.
            if (m_bSkillAddSolider)
            {
                goModel.transform.localPosition = m_vecBirthPos;
                m_cfgResSoldierScaleCfg = CSResSoldierScaleCfg.GetData("小狗");
                goModel.transform.localScale = Vector3.one * m_cfgResSoldierScaleCfg.modelScale;
                goModel.animation.enabled = false;
                goModel.transform.forward = Vector3.right;
            }
            SCR_Reinforce reinforce = CSPrefabMgr.CreateGameObject("CallSoldierObj").AddComponent<SCR_Reinforce>();
            reinforce.Init(m_bSkillAddSolider, m_bPlayer);
            reinforce.m_Parachute = goParachute;
            reinforce.sHeroName = "小狗";
            reinforce.m_Model = goModel;
            uCount--;
            // The null check covers the refresh path, which has no tick. Resetting the battle x
            // lets the next Do pick a fresh one.
            if (uCount == 0 && m_tick != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tick);
                m_tick = null;
                m_fBattlePosX = 0;
            }
        }
        /// <summary>
        /// Chooses the x where reinforcements land. It scans the opposing team's floor and
        /// underground lists for the character outside the wall with the largest attack range and
        /// returns its x.
        /// </summary>
        private float GetBattlePosX()
        {
            List<List<CSBaseSufferer>> lstMem = new List<List<CSBaseSufferer>>();
            // m_bPlayer picks the sides: for the player, the enemy team is scanned and the
            // player's fort is the fallback.
            CSTeam team = m_bPlayer ? CSBattleMgr.f_instance.f_enemyTeam : CSBattleMgr.f_instance.f_playerTeam;
            CSTeam myteam = m_bPlayer ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
            List<CSBaseSufferer> floor = team.f_lstFloorMembers;
            List<CSBaseSufferer> under = team.f_lstUnderMembers;
            lstMem.Add(floor);
            lstMem.Add(under);

            float _outX = float.MinValue;
            float _outRange = float.MinValue;
            for (int i = 0; i < lstMem.Count; i++)
            {
                for (int j = 0; j < lstMem[i].Count; j++)
                {
                    CSCharacter _cha = lstMem[i][j] as CSCharacter;
                    // Non-characters are skipped by the cast. The strict comparison keeps the
                    // first of equal ranges, and any range beats the MinValue start.
                    if (_cha != null && !_cha.f_bInsideOfWall && _cha.attackRange > _outRange)
                    {
                        _outRange = _cha.attackRange;
                        _outX = _cha.f_position.x;
                    }
                }
            }
            
            // No qualifying character: fall back to the own fort's x plus radius plus 1, e.g. fort
            // x -10, radius 2 gives -7; with no fort the result is 0.
            if (_outX == float.MinValue)
            {
                CSFort _fort = myteam.f_fort;
                if (_fort != null)
                {
                    _outX = _fort.f_position.x + _fort.f_fRadius + 1;
                }
                else
                {
                    return 0;
                }
            }
            return _outX;
        }
    }
}
