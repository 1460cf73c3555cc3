/*
 * Schedules the computer opponent's soldier drops in match mode. InitMatchMpRefreshSolider builds
 * one instance for each type-1 config row of a field and stores them in a shared static list. Each
 * constructor turns its row's MP budget and weights into a fixed group count per soldier name.
 * StartRefreshSolider has every instance register a battle tick for its refresh delay and, if
 * configured, an earlier warning tick; when the refresh tick fires, the stored counts are spawned
 * as free enemy drops through CSParabolicRefreshSoldiers. StopRefreshSolider cancels pending ticks
 * of instances that have not fired yet.
 */
using System.Collections.Generic;

using UnityEngine;

using GameEngine.Tick;

using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Framework;
using GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers;


namespace GameLogic.Scene.BattleScene.RefreshSoldiers.EnemyRefreshSoldiers
{
    /// <summary>
    /// 竞技场匹配模式人机的刷兵类
    /// </summary>
    class CSMatchMpRefreshSoldiers
    {
        /// <summary>
        /// Filled by InitMatchMpRefreshSolider and walked by the static start and stop methods; it
        /// is cleared, not replaced, when a new field is set up.
        /// </summary>
        private static List<CSMatchMpRefreshSoldiers> ms_lstRefreshSolider;     //所有兵都在这里刷新
        protected Dictionary<string, int> m_dictSoliderCount;       //兵的id和个数的关系
        /// <summary>
        /// Sum over all names of group count times f_uRefreshNum, accumulated in step 4 of
        /// InitSoliderCount.
        /// </summary>
        protected int m_uSoliderCount;                              //兵的总个数
        protected int m_uRefreshTime;                               //刷新时间（单位是毫秒）
        /// <summary>
        /// Set when the refresh tick fires; after that OnStopRefreshSolider returns at once.
        /// </summary>
        protected bool m_bRefrshFinish;                             //刷新是否完成
        protected int m_uRefreshType = 1;                           //刷兵类型(1刷兵，2计划刷兵)

        private CSTick m_tickSolider;
        private CSTick m_tickWarn;
        private string m_sWarnDes;                                  //提示描述
        private int m_uWarnTime;                                    //提示时间（单位是毫秒）
        private bool m_bShowWarn;
        /// <summary>
        /// Cleared by InitSoliderCount and set at the end of OnStartRefreshSolider so the ticks are
        /// not registered twice.
        /// </summary>
        private bool m_bStartRefresh = false;
        private bool m_bShowWarnImg;

        public CSMatchMpRefreshSoldiers(CSMatchMpRefreshSoliderCfg soliderCfg)
        {
            m_dictSoliderCount = new Dictionary<string, int>();
            m_uRefreshType = soliderCfg.f_uRefreshType;
            InitSoliderCount(soliderCfg);
        }

        //根据权重初始化刷的兵个数
        private void InitSoliderCount(CSMatchMpRefreshSoliderCfg soliderCfg)
        {
            m_bStartRefresh = false;
            // Config seconds become milliseconds, truncated by the int cast.
            m_uRefreshTime = (int)(soliderCfg.f_fResfreshTime * 1000);
            // The warning comes f_fWarnTime seconds before the refresh: a 30 s refresh with a 5 s
            // warning gives 25000 ms. A warning time at or above the refresh time gives zero or
            // less, which OnStartRefreshSolider treats as immediate.
            m_uWarnTime = m_uRefreshTime - (int)(soliderCfg.f_fWarnTime * 1000);
            // A negative warning time disables the warning.
            m_bShowWarn = soliderCfg.f_fWarnTime >= 0;
            m_bShowWarnImg = soliderCfg.f_sWarnImg.Length != 0 && soliderCfg.f_sWarnImg != "无";
            m_sWarnDes = soliderCfg.f_sWarnDes;

            int nCount = soliderCfg.f_arrSoliderName.Length;
            // The MP budget is the fort level's per-second recovery times f_fMpTime times
            // f_fMpScale, e.g. 5 × 60 × 0.5 = 150.
            float fInitMP = CSFortLevelCfg.GetData(soliderCfg.f_uFortLevel).f_uSecondRecovery;  //玩家初始MP
            float fCurMP = fInitMP * soliderCfg.f_fMpTime * soliderCfg.f_fMpScale;      //减去战争结束前人为刷兵后的MP
            string[] arrSoldiers = soliderCfg.f_arrSoliderName;
            float[] arrWeights = soliderCfg.f_arrWeight;

            float[] arrSoldierWeight = new float[nCount];   //每种兵的综合权重
            float[] arrCalcWeight = new float[nCount];      //用于计算兵的个数的权重  
            float fTotalUseMP = 0;
            float fTotalWeight = 0;

            // 1.计算权重
            for (int i = 0; i < nCount; i++)
            {
                float fWeight = arrWeights[i];
                string soltiderName = arrSoldiers[i];
                CSSoldierCfg soltiderCfg = CSSoldierCfg.GetData(soltiderName);
                float fDamageMP = soltiderCfg.f_uArmsDamageFortMP;      //兵种消耗法术点
                float fNum = soltiderCfg.f_uRefreshNum;                 //一次刷兵的数量
                float fPopulation = soltiderCfg.population * fNum;      //一次刷兵占有的人口
                // Weight is divided by the population of one refresh group and by its MP cost, so
                // cheap, small units get a larger share: weight 1, population 2, group of 3 and
                // cost 10 give 1/6/10 ≈ 0.0167.
                arrSoldierWeight[i] = fWeight / fPopulation / fDamageMP;
                fTotalWeight += arrSoldierWeight[i];
            }

            // 2.计算基础个数
            for (int i = 0; i < nCount; i++)
            {
                string soltider = arrSoldiers[i];
                // Each name gets MP in proportion to its share of total weight, and both operands
                // are truncated before the integer division, so counts round down. With 150 MP, A
                // (0.0167, cost 10) gets 37.5 → 37/10 = 3 and B (0.05, cost 20) gets 112.5 →
                // 112/20 = 5, using 130.
                float _perMP = fCurMP * (arrSoldierWeight[i] / fTotalWeight);   //每个兵平均所使用的法术点
                CSSoldierCfg _cfg = CSSoldierCfg.GetData(soltider);
                float fDamageMP = _cfg.f_uArmsDamageFortMP;                     //兵种消耗法术点
                int nSoldierNum = (int)(_perMP) / (int)(fDamageMP);             //该兵的个数  
                // Names with a zero base count keep float.MinValue, so the leftover loop picks
                // them first.
                arrCalcWeight[i] = float.MinValue;
                if (nSoldierNum > 0)
                {
                    m_dictSoliderCount[soltider] = nSoldierNum;
                    fTotalUseMP += (fDamageMP * nSoldierNum);
                    // Count divided by weight measures how far a name is ahead of its share; in
                    // the example A has 180 and B 100.
                    arrCalcWeight[i] = nSoldierNum / arrSoldierWeight[i];//每个兵都有一个权值,个数/该兵种的权值--->该权值越大，取消后续增值的可能性就越大,
                }
            }
            fCurMP -= fTotalUseMP;                                              //相减后确定最终剩余MP

            //3.输出多余的MP
            while (fCurMP > 0)
            {
                // Leftover MP is spent one group at a time on the eligible name with the smallest
                // count/weight. A name is eligible while the remaining MP is at least half its
                // cost, so the last pick may overspend and leave negative MP. In the example 20 MP
                // remain, B is chosen, its count becomes 6, its value 120, and MP drops to 0.
                CSSoldierCfg selSoldierCfg = null;
                int nIndex = 0;
                string selSoldier = "";
                float min = float.MaxValue;

                // 3.1.寻找能输出的最多兵中最小的
                for (int i = 0; i < nCount; i++)
                {
                    string soldierName = arrSoldiers[i];
                    CSSoldierCfg cfgSoldier = CSSoldierCfg.GetData(soldierName);
                    float fDamageMP = cfgSoldier.f_uArmsDamageFortMP;
                    if (!(fCurMP < (fDamageMP / 2)))          //剩余法术点不少于消耗法术点的一半
                    {
                        if (min > arrCalcWeight[i])
                        {
                            nIndex = i;
                            selSoldierCfg = cfgSoldier;
                            selSoldier = soldierName;
                            min = arrCalcWeight[i];
                        }
                    }
                }

                // No name is affordable even at half cost, so the remainder is dropped.
                if (selSoldierCfg == null)
                {
                    break;
                }

                // 3.2.刷兵
                if (!m_dictSoliderCount.ContainsKey(selSoldier))
                {
                    m_dictSoliderCount[selSoldier] = 1;
                    // Reset from float.MinValue so the increment below leaves 1/weight, matching a
                    // count of one.
                    arrCalcWeight[nIndex] = 0;
                }
                else
                {                
                    m_dictSoliderCount[selSoldier]++;
                }
                
                // 3.3.更新权值和法术点
                float fSelDamageMP = selSoldierCfg.f_uArmsDamageFortMP;
                // Adding 1/weight keeps the value equal to count divided by weight.
                arrCalcWeight[nIndex] += 1f / arrSoldierWeight[nIndex];
                fCurMP -= fSelDamageMP;
            }

            // 4.计算兵种总数
            foreach (KeyValuePair<string, int> kv in m_dictSoliderCount)
            {
                string soldierName = kv.Key;
                int nNum = kv.Value;
                CSSoldierCfg cfgSoldier = CSSoldierCfg.GetData(soldierName);
                nNum *= cfgSoldier.f_uRefreshNum;
                m_uSoliderCount += nNum;
            }
        }

        /// <summary>
        /// 开始刷兵
        /// </summary>
        public virtual void OnStartRefreshSolider()
        {
            // A repeated start call returns here.
            if (m_bStartRefresh)
            {
                return;
            }

            m_bRefrshFinish = false;
            // A zero delay spawns within this call instead of registering a tick.
            if (m_uRefreshTime == 0)
            {
                OnRefreshTick();
            }
            else
            {
                m_tickSolider = CSBattleMgr.f_instance.RegisterTick(OnRefreshTick, m_uRefreshTime);
            }
           
            if (m_bShowWarn)            // 开始提示
            {
                if (m_uWarnTime <= 0)
                {
                    OnWarnTick();
                }
                else
                {
                    m_tickWarn = CSBattleMgr.f_instance.RegisterTick(OnWarnTick, m_uWarnTime);
                }
            }
            m_bStartRefresh = true;
        }

        /// <summary>
        /// 结束刷兵
        /// </summary>
        public virtual void OnStopRefreshSolider()
        {
            // Once the refresh has fired there are no ticks left to cancel.
            if (m_bRefrshFinish)
            {
                return;
            }

            if (m_tickSolider != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickSolider);
                m_tickSolider = null;
            }

            if (m_tickWarn != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickWarn);
                m_tickWarn = null;
            }
        }


        /// <summary>
        /// Runs once from the refresh tick or directly for a zero delay.
        /// </summary>
        protected void OnRefreshTick()
        {
            // The tick is removed inside its own callback so it fires only once.
            if (m_tickSolider != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickSolider);
                m_tickSolider = null;
            }

            // Marked finished before spawning so a later stop call is ignored.
            m_bRefrshFinish = true;
            if (m_bShowWarnImg)
            {
                // With a warning image, spawning is left to the callback handed to ShowWarnImg
                // together with the refresh time in whole seconds.
                SCR_BattleDuration.f_instance.ShowWarnImg(m_uRefreshTime/ 1000, OnRefreshSolider);
            }
            else
            {
                OnRefreshSolider();
            }
        }


        /// <summary>
        /// 真正的刷兵逻辑
        /// </summary>
        protected virtual void OnRefreshSolider()
        {
            // Every stored group expands to f_uRefreshNum single drops.
            foreach (KeyValuePair<string, int> kv in m_dictSoliderCount)
            {
                string soldierName = kv.Key;
                int nNum = kv.Value;
                CSSoldierCfg cfgSoldier = CSSoldierCfg.GetData(soldierName);
                nNum = nNum * cfgSoldier.f_uRefreshNum;
                // All drops start 5 units right of the camera at fixed height 3 and depth 9.
                float posx = SCR_BattleCameraMove.f_instance.f_CameraPosition.x + 5f;
                Vector3 pos = new Vector3(posx, 3f, 9f);
                for (int i = 0; i < nNum; i++)
                {
                    // bPlayer and bUseMP are false, so these are enemy drops that cost no MP; the
                    // call returns false and spawns nothing once the enemy population limit is
                    // reached, and that result is ignored here.
                    CSParabolicRefreshSoldiers.RecruitSoldiersAndUseMP(soldierName, pos, false, false);// 不消耗法术点
                }

            }
            RefreshSoliderEnd();
        }

        /// <summary>
        /// Empty hook for subclasses, run after OnRefreshSolider has issued every spawn request.
        /// </summary>
        protected virtual void RefreshSoliderEnd()
        {

        }
        /// <summary>
        /// 提示刷兵
        /// </summary>
        private void OnWarnTick()
        {
            CSDll2Unity.CreateFightPrompt(false, m_sWarnDes, "");
            // The warning prompt shows the configured text, then the tick is removed inside its
            // own callback so it fires once.
            if (m_tickWarn != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickWarn);
                m_tickWarn = null;
            }
        }

        //初始化刷兵相关配置
        public static void InitMatchMpRefreshSolider(string sFieldId)
        {
            if (ms_lstRefreshSolider == null)
            {
                ms_lstRefreshSolider = new List<CSMatchMpRefreshSoldiers>();
            }
            else
            {
                ms_lstRefreshSolider.Clear();
            }
            // Only type-1 rows for this field are used; a null result leaves the list empty.
            List<CSMatchMpRefreshSoliderCfg> lstCfg = CSMatchMpRefreshSoliderCfg.GetDataByType(sFieldId, 1);
            if (lstCfg == null)
            {
                return;
            }
            for (int i = 0; i < lstCfg.Count; i++)
            {
                CSMatchMpRefreshSoldiers _param = new CSMatchMpRefreshSoldiers(lstCfg[i]);
                ms_lstRefreshSolider.Add(_param);
            }
        }

        public static void StartRefreshSolider()
        {
            if (ms_lstRefreshSolider != null)
            {
                for (int i = 0; i < ms_lstRefreshSolider.Count; i++)
                {
                    ms_lstRefreshSolider[i].OnStartRefreshSolider();
                }
            }
        }

        public static void StopRefreshSolider()
        {
            if (ms_lstRefreshSolider != null)
            {
                for (int i = 0; i < ms_lstRefreshSolider.Count; i++)
                {
                    ms_lstRefreshSolider[i].OnStopRefreshSolider();
                }
            }
        }
    }
}
