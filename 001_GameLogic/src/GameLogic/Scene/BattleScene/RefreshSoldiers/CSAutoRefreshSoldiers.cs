/*
 * Runs automatic soldier deployment by moving a cursor back and forth across a comma-separated
 * list of soldier types. CSRefreshSoldiersUpdate gets per-frame updates and drives the cursor.
 * Each CSSoldiersSlot adds up time from the shared m_timeCheckPoint and calls OnMoveNext once its
 * share of the total sweep time runs out. On every update the manager asks CSAutoRefreshSoldiers
 * to deploy the type under the cursor, which checks population limit, cooldown, gather cap and MP.
 * The enemy side registers for updates at construction, while the player side registers only when
 * ChangeRefreshSoliders(true) is called.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Scene.BattleScene.Update;
using GameEngine.Tick;
using GameLogic.Common;
using GameLogic.Framework;
using GameLogic.Config;
using GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers;
using GameEngine.TimeMgr;

namespace GameLogic.Scene.BattleScene.RefreshSoldiers
{
    class CSAutoRefreshSoldiers
    {
		private    string[]           m_arrSoliders;
        /// <summary>
        /// Keyed by soldier name; empty list entries get no entry here, so lookups only work for
        /// non-empty names.
        /// </summary>
        private    Dictionary<string,CSRefreshSoldiersCD> m_dictCanAdd;
        private    bool               m_bIsPlayer;
		private    CSRefreshSoldiersUpdate m_update;
		
		public CSAutoRefreshSoldiers(string sSoldiers, bool bPlayer = false)
        {
            // Split keeps empty entries, so "a,,b" yields three slots; the slot count used by the
            // cursor includes the empty ones.
            m_arrSoliders = sSoldiers.Split(',');
            m_bIsPlayer = bPlayer;
            m_dictCanAdd = new Dictionary<string, CSRefreshSoldiersCD>();
			// The dictionary must be filled before m_update is built, because an enemy update
			// object registers at once and its OnUpdate reads the dictionary through
			// AddSolidersByIndex.
			InitDict();
			m_update = new CSRefreshSoldiersUpdate(this, bPlayer, m_arrSoliders.Length);
        }

		private void InitDict()
		{
			for (int i = 0; i < m_arrSoliders.Length; ++i)
			{
				if (m_arrSoliders[i].Length > 0)
				{
					CSRefreshSoldiersCD cdClass = new CSRefreshSoldiersCD(m_arrSoliders[i]);
					// Dictionary.Add throws if the same name appears twice in the list.
					m_dictCanAdd.Add(m_arrSoliders[i], cdClass);
				}
			}
		}

		//刷新刷兵状态
		public void ChangeRefreshSoliders(bool bRefreshState)
        {
			m_update.ChangeRefreshSoliders(bRefreshState);
        }

        public void AutoFightBegin(string sCDName, int uCDTime)
        {
            // Throws KeyNotFoundException if sCDName was not in the constructor's list.
            m_dictCanAdd[sCDName].StartTick(uCDTime);
        }

		public bool AddSolidersByIndex(int uIndex)
		{
			// Out-of-range or empty slots return false, so the cursor just passes over them.
			if (uIndex >= m_arrSoliders.Length)
			{
				return false;
			}

			if (m_arrSoliders[uIndex].Length <= 0)
			{
				return false;
			}

			int population = CSBattleMgr.f_instance.GetTeamPopulation(m_bIsPlayer);
			int uCurMp = CSBattleMgr.f_instance.GetCurMP(m_bIsPlayer);
			if (CheckAddSoliders(m_arrSoliders[uIndex], uCurMp, population))
			{
				// For the player a successful check only starts the cooldown; the enemy also
				// spends MP and spawns the soldiers.
				if(m_bIsPlayer)
				{
					m_dictCanAdd[m_arrSoliders[uIndex]].StartTick();
				}
				else
				{
					CSDll2Unity.ClickEnemyArmsBtn(false, uIndex);
					AddSoliders(m_arrSoliders[uIndex], uIndex);
				}
				return true;
			}
			return false;
		}

        private bool CheckAddSoliders(string sSoliderName, int uCurMp, int population)
        {
            bool bCD = m_dictCanAdd[sSoliderName].CheckCD();
            bool bMaxGather = CSBattleMgr.f_instance.ReturnIsMaxgather(m_bIsPlayer);
			
			int addPopulation = RetArmsAddPopulation(sSoliderName);
			// The population cap comes from the current battlefield config, with separate limits
			// for the player and enemy sides.
			int maxPopulation = m_bIsPlayer? CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uPlayerPopulationLimit : CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uEmenyPopulationLimit;
			// Example: population 18, adding 2 per soldier times 3 soldiers gives 6, and with a
			// cap of 20 the total 24 is over the cap, so the add is rejected.
			if((population + addPopulation) > maxPopulation)
			{
				return false;
			}
			
            // A true CheckCD result rejects the add, and so does the named soldier type while the
            // gather cap is reached.
            if ((bMaxGather && sSoliderName == "采矿兵") || bCD)
            {
                return false;
            }

            if (!bCD)
            {
                int uMoney = CSSoldierCfg.GetData(sSoliderName).f_uArmsDamageFortMP;
                if (uCurMp >= uMoney)
                {
                    return true;
                }
            }
            return false;
        }

        private void AddSoliders(string sSoliderName, int uIndex)
        {
            m_dictCanAdd[sSoliderName].StartTick();
			// Charges the soldier's MP cost to this side before the soldiers are recruited.
			CSBattleMgr.f_instance.CheckFortMP(CSSoldierCfg.GetData(sSoliderName).f_uArmsDamageFortMP, m_bIsPlayer);

            int refreshSoliderCount = CSSoldierCfg.GetData(sSoliderName).f_uRefreshNum;
            // One recruit call per f_uRefreshNum, each spawned at four units above the origin.
            for (int i = 0; i < refreshSoliderCount; i++)
            {
                CSPlayerAddSoldierCfg playerAddSoldierData = CSPlayerAddSoldierCfg.GetDataByIndex(i + 1);
                CSParabolicRefreshSoldiers.RectuitSoldiers(sSoliderName, Vector3.up * 4f, m_bIsPlayer, false, false);
            }
        }

		private int RetArmsAddPopulation(string sName)
		{
			int population = 0;
			int singlePopulation = CSSoldierCfg.GetData(sName).population;
			int refreshNum = CSSoldierCfg.GetData(sName).f_uRefreshNum;
			
			// Population cost of one deployment, for example 3 soldiers at 2 each gives 6.
			population = population + refreshNum * singlePopulation;
			return population;
		}
    }

	class CSRefreshSoldiersUpdate : IUpdateObserver
    {
        /// <summary>
        /// Public because every slot reads its elapsed time from it; it is reset once per update,
        /// after the current slot has consumed it.
        /// </summary>
        public CSTimeCheckPoint m_timeCheckPoint;
		private bool    m_bIsPlayer;
        private CSAutoRefreshSoldiers m_autoRefreshSoldiers;
		
		private int       m_uArmsCount;//兵种数量
        private int       m_uCurSlot;//当前兵种
        private bool      m_bIsBack;
        /// <summary>
        /// One slot per list entry, each holding its own share of the sweep time.
        /// </summary>
        private CSSoldiersSlot[] m_arrTimes;
		
		//当前帧不允许检查游标，而当前帧游标速度第一个为0（用于刷新兵种UI），强制停止一帧后恢复刷兵
		private CSTick    m_tick = null;
        /// <summary>
        /// Set while the post-deploy pause tick is pending; OnUpdate does nothing until OnTick
        /// clears it.
        /// </summary>
        private bool      m_bStop;

		private bool      m_bCanAddSoldier;

		//m_uArmsCount 兵种数量
		public CSRefreshSoldiersUpdate(CSAutoRefreshSoldiers autoRefreshSoldiers, bool bPlayer, int uArmsCount)
        {
			m_uArmsCount = uArmsCount;
            m_uCurSlot = 0;
            m_arrTimes = new CSSoldiersSlot[uArmsCount];

			//自动刷兵动画执行总时间
            float fSingleArmsTotalTime = CSBattleValueCfg.GetData("自动刷兵移动总时间").f_fNum;
			//各兵种动画执行时间
            float fTotalWeight = 0;
            // Config rows are indexed from 1, matching slot i+1.
            for (int i = 1; i <= uArmsCount; ++i)
            {
                fTotalWeight += CSAutoRefreshSoldierCfg.GetData(i).f_fRate;
            }
            for (int i = 0; i < uArmsCount; ++i)
            {
                // Example: a total of 6 with rates 1, 2 and 3 gives slot times of 1, 2 and 3.
                float fTotalTime = fSingleArmsTotalTime * CSAutoRefreshSoldierCfg.GetData(i+1).f_fRate / fTotalWeight;
                m_arrTimes[i] = new CSSoldiersSlot(fTotalTime, OnMoveNext, this);
            }

            if (!bPlayer)
            {
                CSUpdateMgr.RegisterUpdate(this);
            }

            m_autoRefreshSoldiers = autoRefreshSoldiers;
            m_bIsPlayer = bPlayer;
			m_timeCheckPoint = new CSTimeCheckPoint();
        }

        //刷新刷兵状态
        public void ChangeRefreshSoliders(bool bRefreshState)
        {
            if (bRefreshState)
            {
                // Enabling restarts the sweep from slot 0, going forward with no carried time.
                m_uCurSlot = 0;
                m_bIsBack = false;
                for (int i = 0; i < m_arrTimes.Length; ++i)
                {
                    m_arrTimes[i].f_fCurTime = 0f;
                }
                CSUpdateMgr.RegisterUpdate(this);
				m_timeCheckPoint.SetCheckPoint();
            }
            else
            {
                CSUpdateMgr.UnRegisterUpdate(this);
            }
        }

        //AI游标移动时间，士兵准备完成，士兵开始部署，士兵问题
        public void OnUpdate()
        {
            // The check point is not reset while stopped, so the next elapse includes the pause;
            // the slot then carries that time on as extra time.
            if(m_bStop)
            {
                return;
            }
			
			// Slot update must read the elapse before SetCheckPoint resets it. It may call
			// OnMoveNext, so the add below uses the new slot.
			m_arrTimes[m_uCurSlot].OnUpdate();
			m_timeCheckPoint.SetCheckPoint();
			
			m_bCanAddSoldier = m_autoRefreshSoldiers.AddSolidersByIndex(m_uCurSlot);

            UpdateSprite(m_bIsPlayer);

            if(m_bIsPlayer && m_bCanAddSoldier)
			{
				//出兵停顿
				int uDelayAddTime = (int)(CSBattleValueCfg.GetData("自动刷兵出兵停顿时间").f_fNum * 1000);
				if(uDelayAddTime != 0)
				{
					m_bStop           = true;
					m_tick            = CSBattleMgr.f_instance.RegisterTick(OnTick, uDelayAddTime);
				}
			}
        }

		//士兵出兵，进度条停止等待时间间隔
        private void OnTick()
        {
            m_bStop = false;
            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            m_tick = null;
        }

        private void OnMoveNext()
        {
            // Overflow past the current slot's time is read before the cursor moves and is handed
            // to the next slot.
            float fExtra = m_arrTimes[m_uCurSlot].f_fExtraTime;
            if (m_bIsBack)
            {
                if (m_uCurSlot == 0)
                {
                    m_bIsBack = false;
					fExtra = 0f;
                }
                else
                {
                    --m_uCurSlot;
                }
            }
            else
            {
                // At the last slot the direction flips without moving, so that slot runs again
                // backward. With 3 slots the order is 0,1,2,2,1,0,0,1.
                if (m_uCurSlot == m_uArmsCount - 1)
                {
                    m_bIsBack = true;
					fExtra = 0f;
                }
                else
                {
                    ++m_uCurSlot;
                }
            }
            // Carried time is dropped at turnarounds.
            m_arrTimes[m_uCurSlot].Reset(fExtra);
        }
		
		private void UpdateSprite(bool bIsPlayer)
        {
            float fEndValue = m_arrTimes[m_uCurSlot].f_fCurValue;
            if (m_bIsBack)
            {
                // Backward progress is mirrored so the bar moves back toward 0.
                fEndValue = 1f - fEndValue;
            }

            if (bIsPlayer)
            {
                // Example: with 3 slots, slot 1 at value 0.25 gives 1.25/3 ≈ 0.417 going forward
                // and 1.75/3 ≈ 0.583 going back.
                CSDll2Unity.AutoCheckPlayerProgress((fEndValue + m_uCurSlot) / m_uArmsCount, m_uCurSlot, m_bCanAddSoldier);
            }
            else
            {
                CSDll2Unity.AutoCheckEnemyProgress((fEndValue + m_uCurSlot) / m_uArmsCount, m_uCurSlot, m_bCanAddSoldier);
            }
        }
    }

	class CSSoldiersSlot
    {
        private float m_fTotalTime;
        private float m_fCurTime;
		private CSRefreshSoldiersUpdate m_refreshSoldiers;
        private CallBackDelegate m_callBack;
		
        public CSSoldiersSlot(float fTotalTime, CallBackDelegate callback, CSRefreshSoldiersUpdate refreshSoldiers)
        {
            m_fTotalTime = fTotalTime;
            m_callBack = callback;
			m_refreshSoldiers = refreshSoldiers;
		}
        //全局游标保留下多余的时间
		//添加士兵停顿会产生多余时间
        public float f_fExtraTime { get { return m_fCurTime - m_fTotalTime; } }
        /// <summary>
        /// Clamped so an overrun slot never reports more than full.
        /// </summary>
        public float f_fCurValue { get { return Mathf.Min(m_fCurTime / m_fTotalTime, 1f); } }
        public float f_fCurTime { set { m_fCurTime = value; } }


        public void Reset(float fExtraTime)
        {
            m_fCurTime = fExtraTime;
        }
        public void OnUpdate()
        {
			m_fCurTime += m_refreshSoldiers.m_timeCheckPoint.GetElapse();
            if (m_fCurTime > m_fTotalTime)
            {
                // Fires on every update while the time is over the limit; OnMoveNext resets the
                // new slot, which stops it firing again.
                m_callBack();
            }
        }
    }
}
