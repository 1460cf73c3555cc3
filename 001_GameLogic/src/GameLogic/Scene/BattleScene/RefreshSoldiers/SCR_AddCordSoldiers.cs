/*
 * Animates summoned units swinging on a cord around anchor points before they join the battle as
 * soldiers. Each FixedUpdate advances one shared angle, places every model on a circle of radius 8
 * around its anchor and draws a line from the model to the anchor. When the angle reaches its
 * limit, the units are recruited and this driver destroys its GameObject. The point, model and
 * line lists are parallel by index and must be filled before the first physics step.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Scene.BattleScene;
using GameLogic.Config;
using GameEngine.Pool;

namespace GameLogic.Scene.BattleScene.RefreshSoldiers
{
    class SCR_AddCordSoldiers : MonoBehaviour
    {
        public bool m_IsPlayer = false;                         // 是否玩家方
        /// <summary>
        /// Advanced by m_fCordSpeed each fixed step until it reaches 6.28 for the player side or
        /// 3.14 for the enemy side.
        /// </summary>
        public float m_fAngle = 0;                              // 角度控制(弧度)
        public float m_fCordSpeed = 0;                          // 角速度
        public List<Vector3> m_lstPointPos;     // 各个被召唤兵种的坐标
        public List<GameObject> m_lstModel;     // 各个被召唤兵种的模型
        public List<LineRenderer> m_lstLineRenderer;// 线段
        public CSSoldierCfg m_cfgSoldierCfg;      // 兵种配置表
        public string m_sSoldierName = "";            // 兵种名字
        // Use this for initialization
        void Start()
        {

        }

        void FixedUpdate()
        {    
            if (m_IsPlayer)
            {
                // The player side sweeps a full turn and the enemy side half a turn.
                if (m_fAngle < 6.28f)
                    m_fAngle = m_fAngle + m_fCordSpeed;
            }
            else
            {
                if (m_fAngle < 3.14f)
                    m_fAngle = m_fAngle + m_fCordSpeed;
            }

            if (m_IsPlayer && m_fAngle >= 6.28f ||
                !m_IsPlayer && m_fAngle >= 3.14f)
            {
                AddSoliders();
            }
            else
            {
                // Flips the vertical term: the player model starts 8 below its anchor and returns
                // there after a full turn, while the enemy model starts 8 above and ends 8 below
                // after half a turn.
                float fDir = m_IsPlayer == true ? 1 : (-1);
                for (int i = 0; i < m_lstPointPos.Count; i++)
                {
                    // Example: at angle 1.57, both sides sit about 8 units to the right of the
                    // anchor, at anchor height.
                    m_lstModel[i].transform.position = new Vector3(m_lstPointPos[i].x + 8 * Mathf.Sin(m_fAngle), m_lstPointPos[i].y - fDir * 8 * Mathf.Cos(m_fAngle), m_lstPointPos[i].z);
                    m_lstLineRenderer[i].SetPosition(0, m_lstModel[i].transform.position);
                    m_lstLineRenderer[i].SetPosition(1, m_lstPointPos[i]);
                }
            }
        }

        //添加小兵
        private void AddSoliders()
        {
            for (int i = 0; i < m_lstPointPos.Count; i++)
            {
                Vector3 vecPos;

                // Sky units spawn at the anchor point; other units spawn where their swinging
                // model is, and that model goes back to the pool.
                if (m_cfgSoldierCfg.f_sSoliderType == "天空") { 
                    vecPos = m_lstPointPos[i];
                }
                else 
                {
                    vecPos = m_lstModel[i].transform.position;
                    CSPoolManager.Despawn(m_lstModel[i]);
                }
                // One soldier is recruited per anchor, on the side given by m_IsPlayer.
                CSBattleMgr.f_instance.RecruitSoldiers(m_sSoldierName, 1, vecPos, m_IsPlayer, false, true, false, false, 0);

            }
            // Disabling the driver stops FixedUpdate from recruiting the same soldiers again on
            // the next step, before the deferred destroy takes effect.
            this.enabled = false;
            Destroy(this.gameObject);
        }
    }
}
