/*
 * Coordinates soldier refreshing for one battle through a lazily created singleton.
 * InitRefreshSoldiersMgr clears per-battle state and prepares the field's MP and wave refreshers.
 * StartEnemyRefreshSoliders then fills the enemy and player auto-soldier lists and weights, either
 * from PVP opponent data held in static fields or from the battlefield config. It also creates the
 * enemy behaviour tree object and, outside PVP, builds the timed and percentage refreshes from the
 * AI config. The player's automatic deployment is toggled by enabling or disabling a behaviour
 * tree created on first use. PVPStart and PVPStopRefreshSoldier turn the tree objects on and off.
 * GameOverStopRefreshSoliders stops every refresher and releases the tree objects.
 */
using UnityEngine;
using GameEngine.SaveData;
using System;
using System.Collections.Generic;
using GameLogic.Common;
using GameLogic.ConcretEntity.Character;
using GameEngine.Pool;
using GameLogic.Framework;
using GameLogic.Config;
using GameLogic.Scene.BattleScene.PVP;
using GameLogic.Scene.BattleScene.RefreshSoldiers.EnemyRefreshSoldiers;
using GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers;

namespace GameLogic.Scene.BattleScene.RefreshSoldiers
{
    class CSRefreshSoldiersMgr
    {
        private CSRefreshSoldiersMgr() { }
        /// <summary>
        /// Created on first access and not thread-guarded; calls are expected from the game's main
        /// thread.
        /// </summary>
        public static CSRefreshSoldiersMgr instance
        {
			get{
				if (ms_instance == null)
				{
					ms_instance = new CSRefreshSoldiersMgr();
				}
				return ms_instance;
			}
        }
		
		//当前装有士兵的士兵库，drict<士兵名称，士兵等级>
		private Dictionary<string,int> m_dictPvpEnemyPlayerSoldierInfos = new Dictionary<string,int>();
		/// <summary>
		/// Filled by SetEnemyPvpInfo with one level per enemy soldier name.
		/// </summary>
		public Dictionary<string, int> f_dictPvpEnemyPlayerSoldierInfos
        {
            get { return m_dictPvpEnemyPlayerSoldierInfos; }
        }
		
		private    CSPercentageRefreshSoldiers m_enemyRefreshSoldiers = null;//比例刷兵
		private    CSAutoRefreshSoldiers       m_enemyNormalRefreshSoliders = null;//普通自动刷兵
		private    CSAutoRefreshSoldiers       m_playerNormalRefreshSoliders = null;
		/// <summary>
		/// Remembered so the player auto refresher can start in the same state the player last
		/// chose.
		/// </summary>
		private    bool                        m_bPlayerAutoState = false;
        public bool f_bPlayerAutoState
        {
            get { return m_bPlayerAutoState; }
            set { m_bPlayerAutoState = value; }
        }
		
		private    bool                        m_bShowAutoState = false;
		public bool f_bShowAutoState
        {
            get { return m_bShowAutoState; }
        }
		private static CSRefreshSoldiersMgr ms_instance;
		private    GameObject                m_goSoliderTree;
		private    GameObject				 m_goPlayerSoliderTree;
		private    BehaviorDesigner.Runtime.BehaviorTree m_behaviourPlayer;
		private    string[]                  m_arrPlayerAutoSolider;
		private    string[]                  m_arrEnemyAutoSolider;
		private    int[]                     m_arrPlayerAutoSoliderWeigth;
		private    int[]                     m_arrEnemyAutoSoliderWeigth;

		/// <summary>
		/// These static fields describe the PVP opponent and must be set before
		/// StartEnemyRefreshSoliders runs on the PVP field.
		/// </summary>
		public static string _pvpPlayerSoldierInfo = "";
		public static bool _isRobot = false;
		public static int _configId = 0;
		public static int _robotLevel = 0;

        public void InitRefreshSoldiersMgr()
        {
            // Drops references from the previous battle so their refreshers are not reused.
            m_enemyRefreshSoldiers = null;
            m_enemyNormalRefreshSoliders = null;
            m_playerNormalRefreshSoliders = null;
            m_bPlayerAutoState = false;
            m_bShowAutoState = false;
            InitEnemyRefreshSoliders();
			
			m_dictPvpEnemyPlayerSoldierInfos.Clear();
        }

		//PVE,PVP自动战斗，装备普通自动刷兵
		public void PlayerChangeRefreshSoliders(bool bRefreshState)
		{
			// The state is stored before the tree changes, so later readers see the new value even
			// on the call that first creates the tree.
			m_bPlayerAutoState = bRefreshState;
			ChangePlayerSoliderTreeState(m_bPlayerAutoState);
		}

		public void AutoFightBegin(string sCDName, int uCDTime)
		{
			if (m_playerNormalRefreshSoliders != null)
			{
				// No-op until the player auto refresher exists.
				m_playerNormalRefreshSoliders.AutoFightBegin(sCDName, uCDTime);
			}
		}

        public void InitEnemyRefreshSoliders()
        {
            // The auto fight button needs the account feature key and is never shown on a field
            // whose id contains "pvp".
            if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("开启自动战斗")
                && !CSSceneMgr.f_sCurFieldId.Contains("pvp"))
            {
                CSDll2Unity.ShowAutoFightBtn();
            }
			CSMatchMpRefreshSoldiers.InitMatchMpRefreshSolider(CSSceneMgr.f_sCurFieldId);
			CSMatchMpWaveRefreshSoldiers.InitMatchMpWaveRefreshSolider(CSSceneMgr.f_sCurFieldId);
        }
		
		private void PVEEnemyRefreshSoliders()
		{		
			//pve
            CSRefreshSoldierAICfg[] refreshConfigList = CSRefreshSoldierAICfg.GetAllData(CSSceneMgr.f_sCurFieldId);
            // A field with no AI config gets no percentage refresher, so OnPercentageUpdate stays
            // a no-op.
            if(refreshConfigList == null)
            {
				return;
			}
			
			m_enemyRefreshSoldiers = new CSPercentageRefreshSoldiers();
            for (int i = 0; i < refreshConfigList.Length; i++)
            {
                CSRefreshSoldierAICfg refreshConfig = refreshConfigList[i];
                // Type 1 builds a timed refresher from the row, type 2 registers a percentage
                // threshold, and other types are ignored.
                if (refreshConfig.refreshType == 1)//定时刷兵
                {
                    CSTickRefreshSoldiers tickRefreshSoldier = new CSTickRefreshSoldiers(refreshConfig.refreshTime, refreshConfig.refreshCount, refreshConfig.refreshSoldiers, refreshConfig.f_uDelayTime, refreshConfig.f_sShowPrompt, refreshConfig.f_sShowForwardPrompt);
                }
                else if (refreshConfig.refreshType == 2)//按百分比刷兵
                {
                    m_enemyRefreshSoldiers.RegistRefreshSoldiers(refreshConfig.percentage, refreshConfig.refreshSoldiers);
                }
            }
        }

        private void SoliderTreeRefreshSolider()
        {
			 // Keeps both the object and its BehaviorTree component so
			 // ChangePlayerSoliderTreeState can enable and disable it later.
			 m_goPlayerSoliderTree = CSPrefabMgr.CreateGameObject("SoliderTree");
			 m_behaviourPlayer = m_goPlayerSoliderTree.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>();
        }

        public string[] GetAutoSolider(bool bPlayer)
        {
            if (bPlayer)
            {
				return m_arrPlayerAutoSolider;
			}
			else
			{
				return m_arrEnemyAutoSolider;
            }
        }

        public int[] GetAutoSoliderWeigth(bool bPlayer)
        {
            if (bPlayer)
            {
				return m_arrPlayerAutoSoliderWeigth;
			}
			else
			{
				return m_arrEnemyAutoSoliderWeigth;
            }
        }

		public void SetEnemyPvpInfo()
        {
			string[] playerSoldierInfoArr;
            string[] playerSoldierTypeArr;
            string[] soldierInfoArr;
            int soldierLevel;
            int typeCount;

            // A human opponent's data is a comma list of name/level pairs. A robot uses the enemy
            // hero list, a rule config row for its weights and one shared level.
            if (!_isRobot)
            {
                playerSoldierInfoArr = _pvpPlayerSoldierInfo.Split(',');

                playerSoldierTypeArr = new string[playerSoldierInfoArr.Length];
                soldierInfoArr = new string[2];
                soldierLevel = 0;
                m_dictPvpEnemyPlayerSoldierInfos.Clear();

                for (typeCount = 0; typeCount < playerSoldierInfoArr.Length; typeCount++)
                {
                    // Each entry must contain a '/', and the part after it must parse as an
                    // integer, or this throws.
                    soldierInfoArr = playerSoldierInfoArr[typeCount].Split('/');
                    playerSoldierTypeArr[typeCount] = soldierInfoArr[0];
                    // Levels are raised by 5 and capped at the soldier's max level; for example
                    // "x/3" becomes 8, or 6 if the max is 6.
                    soldierLevel = int.Parse(soldierInfoArr[1]) + 5;
                    if (soldierLevel > CSSoldierCfg.GetData(playerSoldierTypeArr[typeCount]).f_uMaxLevel)
                    {
                        soldierLevel = CSSoldierCfg.GetData(playerSoldierTypeArr[typeCount]).f_uMaxLevel;
                    }
                    // Dictionary.Add throws on a repeated soldier name.
                    m_dictPvpEnemyPlayerSoldierInfos.Add(playerSoldierTypeArr[typeCount], soldierLevel);
                }

                m_arrEnemyAutoSolider = playerSoldierTypeArr;
				// The weight array always has seven equal entries, whatever the soldier count.
				m_arrEnemyAutoSoliderWeigth = new int[]{1, 1, 1, 1, 1, 1, 1};
			}
            else
            {
				string[] sEnemyArr = CSPVPMgr.ms_sEnemyHero.Split(',');
				m_arrEnemyAutoSolider = sEnemyArr;
				m_arrEnemyAutoSoliderWeigth = CSPVPRobotSoldierRuleCfg.DictTextData[_configId];
				m_dictPvpEnemyPlayerSoldierInfos.Clear();

				for (int i = 0; i < sEnemyArr.Length; i++)
				{
					m_dictPvpEnemyPlayerSoldierInfos.Add(sEnemyArr[i],_robotLevel);
				}
			}
        }

		public void PVPStopRefreshSoldier()
        {
			if(m_goPlayerSoliderTree != null)
			{
				m_goPlayerSoliderTree.SetActive(false);
			}
			if(m_goSoliderTree != null)
			{
				m_goSoliderTree.SetActive(false);
			}
		}
		
		private void ChangePlayerSoliderTreeState(bool bState)
		{
			
			// The first enable only creates the tree object and returns. Later enables re-enable
			// the tree and restart it from its start. A disable before creation does nothing.
			if (m_goPlayerSoliderTree == null)
			{
				if (bState)
				{
					SoliderTreeRefreshSolider();
					return;
				}
			}

			if (bState)
			{
				if (m_behaviourPlayer != null && BehaviorDesigner.Runtime.BehaviorManager.instance != null)
				{
					BehaviorDesigner.Runtime.BehaviorManager.instance.enableBehavior(m_behaviourPlayer);
					BehaviorDesigner.Runtime.BehaviorManager.instance.restartBehavior(m_behaviourPlayer);
				}
			}
			else
			{
				if (m_behaviourPlayer != null && BehaviorDesigner.Runtime.BehaviorManager.instance != null)
				{
					BehaviorDesigner.Runtime.BehaviorManager.instance.disableBehavior(m_behaviourPlayer);
				}
			}
		}

		public void RefreshNextWaveSoldiers(int uIndex)
		{
			CSMatchMpWaveRefreshSoldiers.RefreshNextWaveSoliders(uIndex);
		}
		
		private void NormalEnemyRefreshSoliders(string sSoliders)
		{
			m_enemyNormalRefreshSoliders = new CSAutoRefreshSoldiers(sSoliders);
		}
		
		private void NormalPlayerRefreshSoliders(string sSoliders)
		{
			m_playerNormalRefreshSoliders = new CSAutoRefreshSoldiers(sSoliders, true);
			m_playerNormalRefreshSoliders.ChangeRefreshSoliders(m_bPlayerAutoState);
		}
		
        private string GetPlayerChooseSolider()
        {
            string sPlayerSolider = "";
            Dictionary<string, string> dictData = CSSaveData.readData("上阵英雄");
            // Returns an empty string when the save has no message entry.
            if (dictData.ContainsKey("sMsg"))
            {
                sPlayerSolider = dictData["sMsg"];
            }
            return sPlayerSolider;
        }
		
		//当前敌方城池血量百分比变化
        public void OnPercentageUpdate(int uCurPercentage)
        {
            // Only PVE setups build the percentage refresher, so it is null otherwise.
            if (m_enemyRefreshSoldiers != null)
            {
                m_enemyRefreshSoldiers.FortHurtAddSoldiers(uCurPercentage);
            }
        }

		//刷兵区域第几波兵死亡
		public void OnWaveSoldierDie(int uWaveIndex, CSCharacter character)
		{
			CSMatchMpWaveRefreshSoldiers.WaveSoliderDie(uWaveIndex);
		}

        //战斗结束，停止刷兵
        public void GameOverStopRefreshSoliders()
        {
            m_bShowAutoState = false;
            if (m_playerNormalRefreshSoliders != null)
            {
                m_playerNormalRefreshSoliders.ChangeRefreshSoliders(false);
            }
            if (m_enemyNormalRefreshSoliders != null)
            {
                m_enemyNormalRefreshSoliders.ChangeRefreshSoliders(false);
            }
            // The fields are cleared after despawning, so a later PVPStart or
            // PVPStopRefreshSoldier skips them.
            CSPoolManager.Despawn(m_goSoliderTree);
            CSPoolManager.Despawn(m_goPlayerSoliderTree);
            m_goSoliderTree = null;
            m_goPlayerSoliderTree = null;
            m_behaviourPlayer = null;
			CSMatchMpRefreshSoldiers.StopRefreshSolider();
			CSMatchMpWaveRefreshSoldiers.StopRefreshSolider();
        }

        public void ResetAutoPlayerSoliderWeight(Dictionary<string, float> dictSoliderWeight)
        {
            // Only reweights when a player auto list was set up by StartEnemyRefreshSoliders.
            if (m_arrPlayerAutoSolider == null)
                return;

            m_arrPlayerAutoSolider = I_Unity2Dll.RetClientDataInfo("上阵英雄").Split(',');
            m_arrPlayerAutoSoliderWeigth = new int[] { 1, 1, 1, 1, 1, 1, 1 };

            int[] weights = new int[m_arrPlayerAutoSolider.Length];
            for (int i = 0; i < m_arrPlayerAutoSolider.Length; i++)
            {
                // Weights come from the dictionary truncated to int, so 2.7 becomes 2, and names
                // not in it get 1.
                weights[i] = (int)(dictSoliderWeight.ContainsKey(m_arrPlayerAutoSolider[i]) ? dictSoliderWeight[m_arrPlayerAutoSolider[i]] : 1);
            }
            m_arrPlayerAutoSoliderWeigth = weights;
        }

		public void PVPStart()
        {
			if(m_goPlayerSoliderTree != null)
			{
				m_goPlayerSoliderTree.SetActive(true);
			}
			if(m_goSoliderTree != null)
			{
				m_goSoliderTree.SetActive(true);
			}
			// PVP also gets the AI-config refreshes, but only once the match actually starts.
			PVEEnemyRefreshSoliders();
		}

        public void StartEnemyRefreshSoliders()
        {
            if (CSSceneMgr.f_sCurFieldId == "pvp0")
            {
                // _isRobot is consumed here and reset, so the next PVP start counts as a human
                // opponent unless the flag is set again.
                SetEnemyPvpInfo();
				_isRobot = false;
				m_goSoliderTree = CSPrefabMgr.CreateGameObject("SoliderTreeEnemy");
				// Created inactive; PVPStart activates it.
				m_goSoliderTree.SetActive(false);
            }
            else
            {
                CSBattlefieldSoliderCfg battlefieldSoliderData = CSBattlefieldSoliderCfg.GetData(CSSceneMgr.f_sCurFieldId);
                // Fields with no soldier config keep the previous enemy lists and create no enemy
                // tree.
                if (battlefieldSoliderData != null)
                {
                    m_arrEnemyAutoSolider = battlefieldSoliderData.f_arrSolider;
					m_arrEnemyAutoSoliderWeigth = battlefieldSoliderData.f_arrWeight;
					m_goSoliderTree = CSPrefabMgr.CreateGameObject("SoliderTreeEnemy");
                }
            }
			
			CSMatchMpRefreshSoldiers.StartRefreshSolider();
			CSMatchMpWaveRefreshSoldiers.StartRefreshSolider();

            // The player auto list is prepared when auto fight is unlocked, and always on a PVP
            // field.
            if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("开启自动战斗")
            || CSSceneMgr.f_sCurFieldId.Contains("pvp"))
            {
                m_arrPlayerAutoSolider = I_Unity2Dll.RetClientDataInfo("上阵英雄").Split(',');
                m_arrPlayerAutoSoliderWeigth = new int[] { 1, 1, 1, 1, 1, 1, 1 };
				// Custom weights apply only outside PVP, and only when the reset component and its
				// weight dictionary both exist.
				if (!CSSceneMgr.f_sCurFieldId.Contains("pvp")
				&& SCR_AutoFightFishResetSolider.f_instance != null
				&& SCR_AutoFightFishResetSolider.f_instance.f_dictSoliderWeight != null)
				{
					ResetAutoPlayerSoliderWeight(SCR_AutoFightFishResetSolider.f_instance.f_dictSoliderWeight);
				}
            }
			
			//PVE
			if (!CSSceneMgr.f_sCurFieldId.Contains("pvp"))
			{
				PVEEnemyRefreshSoliders();
			}
        }
	}
}
