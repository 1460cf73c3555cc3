/*
 * Moves a dropped model in a simple fall each physics step. Once it passes below height 0, it
 * recruits one soldier at the landing point, returns the model to the pool and destroys this
 * driver's GameObject. Horizontal speed decays each step while vertical speed stays constant, and
 * the wave flag and index set through the properties are passed on to the recruit call.
 */
using UnityEngine;
using GameLogic.Scene.BattleScene;
using GameLogic.Config;
using GameEngine.Pool;

namespace GameLogic.Scene.BattleScene.RefreshSoldiers
{
    class SRC_TopRefreshSoldiers : MonoBehaviour
    {
        public bool m_IsPlayer = false;                         // 是否玩家方
        public CSSoldierCfg m_cfgSoldierCfg;                    // 兵种配置表
        public string m_sSoldierName = "";                      // 兵种名字
        public float m_fSpeedY = 0;
        public float m_fSpeedX = 0;
        public float m_fSpeedZ = 0;
        /// <summary>
        /// Nothing moves or spawns until this is assigned.
        /// </summary>
        public GameObject m_goModel;                            // 物件
        private bool m_bRefreshWave = false;                    // 是否刷新波次
        private int m_uWaveIndex = 0;                           // 波次（1，2，3）
        // Use this for initialization
        void Start()
        {

        }

        void FixedUpdate()
        {
            if (m_goModel != null)
            {
                Vector3 pos = m_goModel.transform.position;
                if (m_IsPlayer)
                {
                    // The player side moves toward +x and the enemy side toward -x; both drop by
                    // m_fSpeedY each step.
                    m_goModel.transform.position = new Vector3(pos.x + m_fSpeedX, pos.y - m_fSpeedY, pos.z + m_fSpeedZ);
                }
                else
                {
                    m_goModel.transform.position = new Vector3(pos.x - m_fSpeedX, pos.y - m_fSpeedY, pos.z + m_fSpeedZ);
                }
                // Horizontal speed keeps 95% each step, so 0.2 becomes 0.19 and then 0.1805, and
                // the drift slows toward a stop.
                m_fSpeedX = m_fSpeedX - m_fSpeedX * 0.05f;
                // Landing means y below 0, so the soldier is placed at the first position past the
                // ground.
                if (m_goModel.transform.position.y < 0)
                {
                    //添加小兵
                    AddSolider(m_goModel.transform.position);
                    CSPoolManager.Despawn(m_goModel);
                    Destroy(this.gameObject);
                }
            }
        }

        // 添加兵  
        private void AddSolider(Vector3 vecPos)
        {
            // Sky units are raised to height 7 at the landing x and z instead of spawning on the
            // ground.
            if (m_cfgSoldierCfg.f_sSoliderType == "天空")
            {
                vecPos = new Vector3(vecPos.x, 7.0f, vecPos.z);
            }
            Vector3 pos = vecPos;
            CSBattleMgr.f_instance.RecruitSoldiers(m_sSoldierName, 1, pos, m_IsPlayer, false, true, false, f_bRefreshWave, f_uWaveIndex);
        }

        public bool f_bRefreshWave
        {
            get { return m_bRefreshWave; }
            set { m_bRefreshWave = value; }
        }

        public int f_uWaveIndex
        {
            get { return m_uWaveIndex; }
            set { m_uWaveIndex = value; }
        }
    }
}
