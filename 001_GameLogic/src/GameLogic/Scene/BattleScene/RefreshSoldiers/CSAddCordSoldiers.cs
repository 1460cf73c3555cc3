/*
 * Sends a batch of recruited soldiers in on ropes. RecruitSoldiers creates an instance whose
 * InitCord reads rope speed and configs and checks fort MP, returning early if that fails. It then
 * takes spawn points from static slot lists shared by both sides. Sky units are recruited straight
 * away at raised points. Others get models with rope LineRenderers, and once every rope material
 * has loaded, the shared state is handed to an SCR_AddCordSoldiers component. OnUpdate swings each
 * model on a radius-8 arc below its point and recruits the soldiers when the arc ends. Timers and
 * Memset refill the slot lists.
 */
using GameEngine.TimeMgr;
using GameEngine.Tick;
using GameLogic.CallSoldier;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Load;
using GameLogic.Scene.BattleScene.Update;
using UnityEngine;
using System.Collections.Generic;

namespace GameLogic.Scene.BattleScene.RefreshSoldiers
{
    class CSAddCordSoldiers:IUpdateObserver
    {
        private string m_sSoldierName = null;
        private List<Vector3> m_lstPointPos;
        private CSSoldierCfg m_cfgSoldierCfg;
        private CSResSoldierScaleCfg m_cfgResSoldierScaleCfg;
        private List<GameObject> m_lstModel;
        private float m_fAngle;
        private bool m_IsPlayer;
        private List<LineRenderer> m_lstLineRenderer;
        private float m_fCordSpeed;

        /// <summary>
        /// Set by SetCanMoveCamera and used once by the next AddSoliders, which moves the camera
        /// and clears it.
        /// </summary>
        private static bool m_bCanMoveCamera = false;
        /// <summary>
        /// Twenty row slots, 0–19, split into centre rows 8–13, used first, and the rest. Both
        /// sides draw from these lists.
        /// </summary>
        private static List<int> m_lstCanSet = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7, 14, 15, 16, 17, 18, 19 };
        private static List<int> m_lstCenter = new List<int>() { 8, 9, 10, 11, 12, 13 };
        /// <summary>
        /// One refill timer per side; each recruit for that side replaces the pending timer.
        /// </summary>
        private static CSTick m_tickMemsetPlayer = null;
        private static CSTick m_tickMemsetEnemy = null;
        
        private void InitCord(string sSoldierName , bool IsPlayer)
        {
            m_IsPlayer = IsPlayer;
            m_sSoldierName = sSoldierName;
            // Divided by 1000 and added to the angle on each OnUpdate call, so it is radians per
            // update.
            m_fCordSpeed = CSBattleValueCfg.GetData("荡绳速度").f_fNum / 1000;
            m_cfgSoldierCfg = CSSoldierCfg.GetData(m_sSoldierName);
            m_cfgResSoldierScaleCfg = CSResSoldierScaleCfg.GetData(m_sSoldierName);

            int iTempLength = RetArmsAddCount(sSoldierName);
            // Spawn slots are taken only after this check passes, so a failed check uses none.
            bool flag = CSBattleMgr.f_instance.CheckFortMP(m_cfgSoldierCfg.f_uArmsDamageFortMP, true);
            if (!flag)
            {
                return;
            }
            // Must run before IsSkyMembers, which rewrites these points' heights.
            SetPointPos(iTempLength);
            if (IsSkyMembers(sSoldierName))
            {
                AddSoliders();
                return;
            }
            // CreateModel reads the prefab from m_cfgSoldierCfg, the same value passed here.
            CreateModel(m_cfgSoldierCfg.prefabName);  
        }

        public void OnUpdate()
        {
            // The player arc runs from 5.5 to 6.28 (about 2π); the enemy arc from 2.4 to 3.14
            // (about π).
            if (m_IsPlayer)
            {
                if (m_fAngle < 6.28f)
                {
                    m_fAngle = m_fAngle + m_fCordSpeed;
                }
            }
            else 
            {
                if (m_fAngle < 3.14f)
                {
                    m_fAngle = m_fAngle + m_fCordSpeed;
                }
            }
            // The angle may pass the end by up to one step. Crossing it stops updates and recruits
            // at the models' final positions.
            if ((m_IsPlayer==true&&m_fAngle>=6.28f)||(m_IsPlayer==false&&m_fAngle>=3.14f))
            {
                CSUpdateMgr.UnRegisterUpdate(this);
                AddSoliders();
            }
            else
            {
                // Offset is (8 sin a, −flag·8 cos a). Player a 5.5 gives about (−5.6, −5.7) and
                // enemy a 2.4 about (+5.4, −5.9); both end about 8 straight below the point.
                int flag = m_IsPlayer ? 1 : (-1);
                for (int i = 0; i < m_lstPointPos.Count; i++)
                {
                    m_lstModel[i].transform.position = new Vector3(m_lstPointPos[i].x + 8 * Mathf.Sin(m_fAngle), m_lstPointPos[i].y - flag * 8 * Mathf.Cos(m_fAngle), m_lstPointPos[i].z);
                    // The rope runs from the model to its fixed anchor point.
                    m_lstLineRenderer[i].SetPosition(0, m_lstModel[i].transform.position);
                    m_lstLineRenderer[i].SetPosition(1, m_lstPointPos[i]);
                }
            }
        }   

        /// <summary>
        /// Soldier count per recruit, taken from the soldier config's refresh number.
        /// </summary>
        private int RetArmsAddCount(string sSoldierName)
        {
            int ArmsAddCount = 0;
            int uRefreshNum = CSSoldierCfg.GetData(sSoldierName).f_uRefreshNum;
            ArmsAddCount += uRefreshNum;
            return ArmsAddCount;
        }

        public static void RecruitSoldiers(string sSoldierName, bool IsPlayer=true)
        {
            CSAddCordSoldiers _addCordS = new CSAddCordSoldiers();
            _addCordS.InitCord(sSoldierName, IsPlayer);
 
        }
        /// <summary>
        /// 建筑飞走后切换相机视角
        /// </summary>
        public static void SetCanMoveCamera()
        {
            m_bCanMoveCamera = true;
        }

        /// <summary>
        /// 创建出兵可点击点完成后的模型（动画）
        /// </summary>
        private void CreateModel(string prefabName)
        {
            m_lstModel = new List<GameObject>();
            m_lstLineRenderer = new List<LineRenderer>();
            Vector3 vecScale = new Vector3(m_cfgResSoldierScaleCfg.modelScale,m_cfgResSoldierScaleCfg.modelScale,m_cfgResSoldierScaleCfg.modelScale);
            if (m_IsPlayer)
            {
                m_fAngle = 5.5f;
            }
            else 
            {
                m_fAngle = 2.4f;
            }
            
            for(int i = 0;i<m_lstPointPos.Count;i++)
            {
                GameObject temp = CSPrefabMgr.CreateCharacterModelObj(m_cfgSoldierCfg.prefabName, m_IsPlayer);
                // Starts each model at local x -20; OnUpdate sets the real position.
                temp.transform.localPosition = new Vector3(-20, 0, 0);
                temp.transform.localScale = vecScale;
                temp.animation.enabled = false;
                if (m_IsPlayer)
                {
                    temp.transform.forward = Vector3.right;
                }
                else
                {
                    temp.transform.forward = Vector3.left;
                }

                LineRenderer lineRenderer = temp.AddComponent( typeof(LineRenderer)) as LineRenderer;
                // Both rope ends start at the model; OnUpdate sets the real ends.
                lineRenderer.SetPosition(0, temp.transform.position);
                lineRenderer.SetPosition(1, temp.transform.position);
                m_lstModel.Add(temp);
                m_lstLineRenderer.Add(lineRenderer);
            }

            // The counter is captured by the callback and advances per finished load, so materials
            // go to renderers in completion order. After the last one, the lists are handed over
            // by reference and shared with the component.
            int uMaterial = 0;
            for (int m = 0; m < m_lstLineRenderer.Count; m++)
            {
                SCR_ResourcesLoad.ResourcesLoad(delegate(Object Obj)
                {
                    Material material = Obj as Material;
                    m_lstLineRenderer[uMaterial].material = material;
                    uMaterial++;
                    if (uMaterial == m_lstLineRenderer.Count)
                    {
                        SCR_AddCordSoldiers _scrAddCordSoldiers = CSPrefabMgr.CreateGameObject("CallSoldierObj").AddComponent<SCR_AddCordSoldiers>();
                        _scrAddCordSoldiers.m_IsPlayer = m_IsPlayer;
                        _scrAddCordSoldiers.m_fAngle = m_fAngle;
                        _scrAddCordSoldiers.m_fCordSpeed = m_fCordSpeed;
                        _scrAddCordSoldiers.m_lstPointPos = m_lstPointPos;
                        _scrAddCordSoldiers.m_lstModel = m_lstModel;
                        _scrAddCordSoldiers.m_lstLineRenderer = m_lstLineRenderer;
                        _scrAddCordSoldiers.m_cfgSoldierCfg = m_cfgSoldierCfg;
                        _scrAddCordSoldiers.m_sSoldierName = m_sSoldierName;
                    }
                }, "Materials/Effect/Line", typeof(Material));
            }
        }

        /// <summary>
        /// 是否是天空单位
        /// </summary>
        private bool IsSkyMembers(string sSoldierName)
        {
            // Sky units keep their x and z but move to height 3.5 and skip the rope stage.
            string sType = m_cfgSoldierCfg.f_sSoliderType;
            if (sType == "天空")
            {
                for (int i = 0; i < m_lstPointPos.Count; i++)
                {
                    m_lstPointPos[i] = new Vector3(m_lstPointPos[i].x, 3.5f, m_lstPointPos[i].z);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置出兵点
        /// </summary>
        private void SetPointPos(int forNum, Vector3 playerFortPos, Vector3 enemyFortPos, float dis)
        {
            // Each soldier takes a row slot, centre rows first, and removes it so it is not reused
            // until Memset. Integer Random.Range excludes its upper bound, so the index is 0 to
            // count−2 (0 when one remains).
            for (int i = 0; i < forNum; i++)
            {
                int countCenter = m_lstCenter.Count;
                Vector3 tempPos = new Vector3(0, 7, 0);
                int height;
                if (countCenter > 0)
                {
                    height = Random.Range(0, countCenter - 1);
                    height = m_lstCenter[height];
                    m_lstCenter.Remove(height);
                }
                else
                {
                    height = Random.Range(0, m_lstCanSet.Count - 1);
                    height = m_lstCanSet[height];
                    m_lstCanSet.Remove(height);
                }
                // Slot to depth: z = −1 + slot·0.35, e.g. slot 0 is −1.0, slot 10 is 2.5 and slot
                // 19 is 5.65.
                tempPos.z = -1.0f + height * 0.35f;
                // Integer range 1–4: the point is set back 0.4 to 1.6 beyond the distance from the
                // fort, away from the fort for the player and the other way for the enemy.
                int numOfLin = Random.Range(1, 5);
                if (m_IsPlayer)
                {
                    float width = playerFortPos.x-dis;
                    tempPos.x = width - numOfLin * 0.4f;
                }
                else
                {
                    float width = enemyFortPos.x+dis;
                    tempPos.x = width + numOfLin * 0.4f;
                }
                m_lstPointPos.Add(tempPos);
            }
        }

        /// <summary>
        /// 重新排列出兵点
        /// </summary>
        private void Memset()
        {
            // Refills both lists with 0–19, centre rows 8–13 apart, whatever is left in them.
            m_lstCanSet.Clear();
            m_lstCenter.Clear();
            for (int i = 0; i < 20; i++)
            {
                if (i >= 8 && i <= 13)
                {
                    m_lstCenter.Add(i);
                }
                else
                {
                    m_lstCanSet.Add(i);
                }
            }
        }

        /// <summary>
        /// 初始化模型位置
        /// </summary>
        /// <param name="length"> 模型数量 </param>
        private void SetPointPos(int length)
        {
            m_lstPointPos = new List<Vector3>();

            float dis = CSBattleValueCfg.GetData("出兵距离").f_fNum;
            int timer = CSBattleValueCfg.GetData("出兵位置重置时间").num;
            Vector3 playerFortPos = CSBattleMgr.f_instance.f_vec3PlayerFortPos;
            // Default enemy anchor when there is neither a fort nor a boss.
            Vector3 EnemyFortPos = new Vector3(-10, 0, 3);
            if (!m_IsPlayer)
            {
                if (CSBattleMgr.f_instance.f_enemyTeam.f_fort != null)
                {
                    EnemyFortPos = CSBattleMgr.f_instance.f_vec3EmenyFortTopPos;
                }
                else if (CSBattleMgr.f_instance.f_enemyTeam.f_Boss != null)
                {
                    EnemyFortPos = CSBattleMgr.f_instance.f_enemyTeam.f_Boss.f_position;
                }
                if (m_tickMemsetEnemy != null)
                {
                    CSBattleMgr.f_instance.UnRegisterTick(m_tickMemsetEnemy);
                }
                m_tickMemsetEnemy = CSBattleMgr.f_instance.RegisterTick(OnTickMemSetEnemy, timer);
            }
            else
            {
                if (m_tickMemsetPlayer!=null)
                {
                    CSBattleMgr.f_instance.UnRegisterTick(m_tickMemsetPlayer);                
                }
                m_tickMemsetPlayer = CSBattleMgr.f_instance.RegisterTick(OnTickMemSetPlayer, timer);
            }

            // A refill happens when fewer slots are left than soldiers needed.
            if (m_lstCanSet.Count + m_lstCenter.Count < length)
            {
                Memset();
            }
            // Batches over 20 take all 20 slots, refill, then take the remainder.
            if (length < 20)
            {
                SetPointPos(length, playerFortPos, EnemyFortPos, dis);
            }
            else
            {
                SetPointPos(20, playerFortPos, EnemyFortPos, dis);
                Memset();
                SetPointPos(length - 20, playerFortPos, EnemyFortPos, dis);
            }
        }

        /// <summary>
        /// 时机到了重新排列出兵点
        /// </summary>
        private void OnTickMemSetPlayer()
        {
            // One-shot handler: unregisters and clears the side's timer, then refills the shared
            // slot lists.
            CSBattleMgr.f_instance.UnRegisterTick(m_tickMemsetPlayer);
            m_tickMemsetPlayer = null;
            Memset();
        }

        private void OnTickMemSetEnemy()
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tickMemsetEnemy);
            m_tickMemsetEnemy = null;
            Memset();
        }

        private void AddSoliders()
        {
            // Ground units are recruited at the model's final swing position and the model is
            // destroyed; sky units use their point. Each soldier is recruited singly.
            if (m_bCanMoveCamera)
            {
                CSCallSoldier.f_instance.CameraMoveRight();
                m_bCanMoveCamera = false;
            }

            Vector3 vecPos;
            for (int i = 0; i < m_lstPointPos.Count; i++)
            {
                if (m_cfgSoldierCfg.f_sSoliderType == "天空")
                {
                    vecPos = m_lstPointPos[i];
                }
                else
                {
                    vecPos = m_lstModel[i].transform.position;
                    Object.Destroy(m_lstModel[i]);
                }
                CSBattleMgr.f_instance.RecruitSoldiers(m_sSoldierName, 1, vecPos, m_IsPlayer);
            }
            
        }
    }
}
