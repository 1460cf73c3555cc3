/*
 * Spawns timed enemy monster waves. The constructor starts a one-shot delay tick, its callback
 * starts the repeating refresh tick, and each refresh spawns every name=count entry at one fixed
 * position. Both times are multiplied by 1000 before they are registered.
 */
using GameEngine.Tick;
using GameLogic;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Framework;
using UnityEngine;

namespace GameLogic.Scene.BattleScene.RefreshSoldiers.EnemyRefreshSoldiers
{
    class CSTickRefreshMonsters
    {
        int m_uCurRefreshCount = 0;
        int m_uRefreshCount;
        string m_sRefreshMonsters;
        string m_sRefreshMonsterPos;

        CSTick m_tickImp ;
        CSTick m_tickDelay;
        int m_uRefreshTime;
        public CSTickRefreshMonsters(int refreshTime, int refreshCount, string refreshMonsters, string refreshMonsterPos, int delayTime)
        {
            m_uRefreshCount = refreshCount;
            m_sRefreshMonsters = refreshMonsters;
            m_sRefreshMonsterPos = refreshMonsterPos;
            m_uRefreshTime = refreshTime;
            if (m_tickDelay == null)
            {
                m_tickDelay = CSBattleMgr.f_instance.RegisterTick(OnDelayTick, delayTime*1000);
            }
        }

        /// <summary>
        /// The delay tick is unregistered in its own callback, so it runs only once.
        /// </summary>
        void OnDelayTick()
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tickDelay);
            m_tickDelay = null;
            if (m_tickImp == null)
            {
                m_tickImp = CSBattleMgr.f_instance.RegisterTick(OnTick, m_uRefreshTime*1000);
            }
        }

        /// <summary>
        /// A count of zero or less repeats without end. Otherwise the tick unregisters on the
        /// count-th call but still spawns on that call, so a count of 3 gives exactly 3 waves.
        /// </summary>
        void OnTick()
        {
            if (m_uRefreshCount > 0)
            {
                m_uCurRefreshCount++;
                if (m_uCurRefreshCount >= m_uRefreshCount)
                {
                    CSBattleMgr.f_instance.UnRegisterTick(m_tickImp);
                    m_tickImp = null;
                }
            }
            
            RefreshSoliders();
        }

        /// <summary>
        /// Both strings lose their first and last characters: "(1,0,2)" gives position (1,0,2), and
        /// "[A=2]" then recruits 2 of A there. An empty item stops the loop. Both strings are
        /// parsed again on every wave.
        /// </summary>
        void RefreshSoliders()
        {
            string strPos = m_sRefreshMonsterPos.Substring(1, m_sRefreshMonsterPos.Length -2);

            string[] strPoses = strPos.Split(',');

            Vector3 vecPos = new Vector3(float.Parse(strPoses[0]), float.Parse(strPoses[1]), float.Parse(strPoses[2]));

            string str = m_sRefreshMonsters;
            str = str.Substring(1, str.Length - 2);

            string[] _str = str.Split(',');

            for (int i = 0; i < _str.Length; i++)
            {
                if (_str[i].Length == 0)
                {
                    return;
                }
                string[] _MonstersCountName = _str[i].Split('=');
                string _monstersName = _MonstersCountName[0];                
                int _num = int.Parse(_MonstersCountName[1]);
                CSBattleMgr.f_instance.RecruitMonsters(_monstersName, _num, vecPos, false, null);
            }
        }
    }
}
