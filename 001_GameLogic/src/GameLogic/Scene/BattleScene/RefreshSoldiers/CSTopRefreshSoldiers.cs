/*
 * Spawns a wave of soldiers from a fort over time. The static RecruitSoldiers builds an instance
 * whose InitCord loads the soldier configs, picks a spawn origin, fills a queue of target points
 * and matching speeds through SetPointPos, and registers the instance for updates. OnUpdate waits
 * out a start delay and then, on each tick, takes one point off the front of the queue: sky
 * soldiers are recruited straight at their point, ground soldiers get a model launched from the
 * fort. Target lanes come from two static slot pools shared by every instance and both sides, and
 * per-side timers refill those pools after a quiet period.
 */
using System.Collections.Generic;
using GameEngine.Pool;
using UnityEngine;
using GameLogic.Common;
using GameLogic.Config;
using GameEngine.Tick;

namespace GameLogic.Scene.BattleScene.RefreshSoldiers
{
    class CSTopRefreshSoldiers :Update.IUpdateObserver
    {
        /// <summary>
        /// Bounds that every lane z computed in the longer SetPointPos overload is clamped to.
        /// </summary>
        public static float _GroundWidthMax;
        public static float _GroundWidthMin;

        private CSSoldierCfg m_cfgSoldierCfg;
        private CSResSoldierScaleCfg m_cfgResSoldierScaleCfg;
        private int m_uWaveIndex;
        /// <summary>
        /// Soldiers still falling in the model loop of OnUpdate; when it reaches zero there, the
        /// instance unregisters itself.
        /// </summary>
        private int m_uSoldierNum = 0;

        /// <summary>
        /// The new instance is kept alive only by the update registration in InitCord, so if
        /// InitCord returns early the instance is simply dropped. A count of -1 means the config's
        /// refresh count is used.
        /// </summary>
        public static void RecruitSoldiers(string sSoldierName, bool IsPlayer = true, int uSoldierNum = -1, bool bRefreshWave = false, int uWaveIndex = 0)
        {
            CSTopRefreshSoldiers topRefresh = new CSTopRefreshSoldiers();
            topRefresh.InitCord(sSoldierName, IsPlayer, uSoldierNum, bRefreshWave,uWaveIndex);
        }

        /// <summary>
        /// Index into the speed lists for the next ground model. It advances once per CreateModel,
        /// and points are dequeued from the front in the order their speeds were computed, so model
        /// n always gets the speeds of point n.
        /// </summary>
        private int m_fSpeedIndex = 0;

        /// <summary>
        /// Counts down from 1: first by 0.02 per update as a start delay, then by 0.1 per update as
        /// the spawn interval.
        /// </summary>
        private float m_fTimer;
        private float m_fDownTime;
        private bool m_IsPlayer;
        private bool m_bCreateSky;
        private bool m_bCreate;
        private bool m_bAni = false;

        private string m_sSoldierName;
        private string m_sFieldType;

        private bool m_bRefreshWave;

        Vector3 m_vecScale;
        /// <summary>
        /// Spawn origins chosen in InitCord; ground models start here, and SetPointPos places
        /// targets and derives speeds relative to them.
        /// </summary>
        Vector3 m_vecPlayerFortPos;
        Vector3 m_vecEnemyFortPos;

        /// <summary>
        /// Per-point speeds, index-aligned with the point queue as SetPointPos builds it.
        /// </summary>
        List<float> m_lstSpeedY;
        List<float> m_lstSpeedX;
        List<float> m_lstSpeedZ;
        List<Vector3> m_lstPointPos;
        List<Vector3> m_lstEndPos;
        List<GameObject> m_lstModel;

        /// <summary>
        /// Order matters here: the configs must load before IsSkyMembers is called, and the origins
        /// must be set before SetPointPos, which reads them.
        /// </summary>
        void InitCord(string sSoldierName, bool IsPlayer = true, int uSoldierNum = -1, bool bRefreshWave = false, int uWaveIndex = 0)
        {
            m_fSpeedIndex = 0;
            m_IsPlayer = IsPlayer;
            m_sSoldierName = sSoldierName;
            m_bCreateSky = false;
            m_bCreate = false;
            m_fTimer = 1f;
            m_bAni = false;
            m_uSoldierNum = 0;
            m_bRefreshWave = bRefreshWave;
            m_uWaveIndex = uWaveIndex;

            m_lstModel = new List<GameObject>();
            m_lstEndPos = new List<Vector3>();

            m_sFieldType = CSSceneMgr.f_sCurFieldId;
          
            m_cfgSoldierCfg = CSSoldierCfg.GetData(m_sSoldierName);
            m_cfgResSoldierScaleCfg = CSResSoldierScaleCfg.GetData(m_sSoldierName);
            m_vecScale = new Vector3(m_cfgResSoldierScaleCfg.modelScale, m_cfgResSoldierScaleCfg.modelScale, m_cfgResSoldierScaleCfg.modelScale);
           
            // Example: RecruitSoldiers(name) passes -1, so the count becomes the config's
            // f_uRefreshNum; any other value is used as given.
            int _uSoldierNum = uSoldierNum == -1 ? RetArmsAddCount(sSoldierName) : uSoldierNum;

            // A player wave must pass the fort MP check for this soldier's cost; on failure
            // nothing is queued or registered.
            if (IsPlayer)
            {
                bool bFortMp = CSBattleMgr.f_instance.CheckFortMP(m_cfgSoldierCfg.f_uArmsDamageFortMP, true);
                if (!bFortMp)
                {
                    return;
                }
            }
           
            if (CSBattleMgr.f_instance.f_playerTeam.f_fort == null)
                return;
           
            // A boss field may have no enemy fort; every other field needs both forts.
            if (m_sFieldType != "boss" && CSBattleMgr.f_instance.f_enemyTeam.f_fort == null )
                return; 

            // Sky and ground soldiers use different fort refresh points. With no enemy fort but a
            // boss, the enemy origin is the boss position lifted to the player origin's height, so
            // both sides spawn from the same y.
            if (IsSkyMembers(sSoldierName))
            {
                m_vecPlayerFortPos = CSBattleMgr.f_instance.f_vec3PlayerFortRefresh01;

                if (CSBattleMgr.f_instance.f_enemyTeam.f_fort != null)
                    m_vecEnemyFortPos = CSBattleMgr.f_instance.f_vec3EnemyFortRefresh01;

                else if (CSBattleMgr.f_instance.f_enemyTeam.f_Boss != null)
                {
                    m_vecEnemyFortPos = CSBattleMgr.f_instance.f_enemyTeam.f_Boss.f_position;

                    m_vecEnemyFortPos.y = m_vecPlayerFortPos.y;
                }
            }
            else
            {
                m_vecPlayerFortPos = CSBattleMgr.f_instance.f_vec3PlayerFortRefresh02;

                if (CSBattleMgr.f_instance.f_enemyTeam.f_fort != null)
                    m_vecEnemyFortPos = CSBattleMgr.f_instance.f_vec3EnemyFortRefresh02;

                else if (CSBattleMgr.f_instance.f_enemyTeam.f_Boss != null)
                {
                    m_vecEnemyFortPos = CSBattleMgr.f_instance.f_enemyTeam.f_Boss.f_position;

                    m_vecEnemyFortPos.y = m_vecPlayerFortPos.y;
                }
            }

            // The create flag is set only after registering, but the first spawn still waits for
            // the start delay in OnUpdate.
            SetPointPos(_uSoldierNum);
            m_uSoldierNum = _uSoldierNum;
            Update.CSUpdateMgr.RegisterUpdate(this);

            if (IsSkyMembers(sSoldierName))
                m_bCreateSky = true;
            else
                m_bCreate = true;
        }
 
        /// <summary>
        /// Recruits one sky soldier per tick, using the point at the head of the queue.
        /// </summary>
        private void OnTickCreateSky()
        {
            if (m_lstPointPos.Count != 0)
            {
                AddSolider(m_lstPointPos[0]);
                m_lstPointPos.RemoveAt(0);
                return;
            }
            m_bCreateSky = false;
            // The sky path unregisters itself once the queue is empty; the ground path does the
            // same.
            Update.CSUpdateMgr.UnRegisterUpdate(this);
        }

        /// <summary>
        /// Launches one ground model per tick. Its flight is then driven by the
        /// SRC_TopRefreshSoldiers component, so this instance unregisters as soon as the queue is
        /// empty.
        /// </summary>
        private void OnTickCreate()
        {
            if (m_lstPointPos.Count != 0)
            {

                CreateModel(m_lstPointPos[0]);
                m_lstPointPos.RemoveAt(0);

                return;
            }
            m_bCreate = false;
            Update.CSUpdateMgr.UnRegisterUpdate(this);
        }

        private void CreateModel(Vector3 vecPos)
        {
            GameObject goModelObj = CSPrefabMgr.CreateCharacterModelObj(m_cfgSoldierCfg.prefabName,m_IsPlayer);

            if (m_IsPlayer)
                goModelObj.transform.localPosition = m_vecPlayerFortPos;
            else
                goModelObj.transform.localPosition = m_vecEnemyFortPos;

            goModelObj.transform.localScale = m_vecScale;

            goModelObj.animation.enabled = false;

            // Facing is flattened to the ground plane so the model turns toward its target without
            // tilting.
            Vector3 forward = (vecPos - goModelObj.transform.position).normalized;

            forward.y = 0;
            goModelObj.transform.forward = forward;
          
            m_lstEndPos.Add(vecPos);


            // The mover lives on its own object and receives the model plus this point's speeds;
            // the wave flag and wave index are passed on to it.
            GameObject _goBeatSoldierObj = CSPrefabMgr.CreateGameObject("CallSoldierObj");
            SRC_TopRefreshSoldiers _BatterySoldierMove = _goBeatSoldierObj.AddComponent<SRC_TopRefreshSoldiers>();

            _BatterySoldierMove.m_IsPlayer = m_IsPlayer;
            _BatterySoldierMove.m_cfgSoldierCfg = m_cfgSoldierCfg;
            _BatterySoldierMove.m_sSoldierName = m_sSoldierName;
            _BatterySoldierMove.m_fSpeedY = m_lstSpeedY[m_fSpeedIndex];
            _BatterySoldierMove.m_fSpeedX = m_lstSpeedX[m_fSpeedIndex];
            _BatterySoldierMove.m_fSpeedZ = m_lstSpeedZ[m_fSpeedIndex];
            _BatterySoldierMove.m_goModel = goModelObj;
            _BatterySoldierMove.f_bRefreshWave = m_bRefreshWave;
            _BatterySoldierMove.f_uWaveIndex   = m_uWaveIndex;

            m_fSpeedIndex++; 
        }

        /// <summary>
        /// Recruits one soldier at the given position. For the type string that IsSkyMembers tests,
        /// the height is forced to 7, matching the sky point height in SetPointPos.
        /// </summary>
        private void AddSolider(Vector3 vecPos)
        {
            if (m_cfgSoldierCfg.f_sSoliderType == "天空")
                vecPos = new Vector3(vecPos.x, 7.0f, vecPos.z);

            Vector3 _vecPos = vecPos;

            CSBattleMgr.f_instance.RecruitSoldiers(m_sSoldierName, 1, _vecPos, m_IsPlayer, false, true, false);
        }
        
        /// <summary>
        /// Runs in two phases. Before m_bAni is set, the timer drops 0.02 per call, so about 50
        /// updates pass before spawning starts. After that it drops 0.1 per call, so a tick fires
        /// roughly every 10 to 11 updates. InitCord sets only one of the two create flags.
        /// </summary>
        public void OnUpdate()
        {
            if (m_bAni)
            {
                m_fTimer -= 0.1f;

                if (m_fTimer < 0 && m_bCreateSky)
                {
                    OnTickCreateSky();
                    m_fTimer = 1f;
                }



                if (m_fTimer < 0 && m_bCreate)
                {
                    OnTickCreate();
                    m_fTimer = 1f;
                }

                // Models fall by their y speed and drift by their x and z speeds, with x mirrored
                // for the enemy side. The x speed loses 5% per update, so sideways motion slows
                // while the fall continues. A model that goes below y 0 becomes a real soldier at
                // that spot and is returned to the pool.
                for (int i = 0; i < m_lstModel.Count; i++)
                {
                    if (m_lstModel[i] != null)
                    {
                        Vector3 _vecPos = m_lstModel[i].transform.position;

                        if (m_IsPlayer)
                            m_lstModel[i].transform.position = new Vector3(_vecPos.x + m_lstSpeedX[i], _vecPos.y - m_lstSpeedY[i], _vecPos.z + m_lstSpeedZ[i]);

                        else
                            m_lstModel[i].transform.position = new Vector3(_vecPos.x - m_lstSpeedX[i], _vecPos.y - m_lstSpeedY[i], _vecPos.z + m_lstSpeedZ[i]);

                        m_lstSpeedX[i] -= m_lstSpeedX[i] * 0.05f;

                        if (m_lstModel[i].transform.position.y < 0f)
                        {
                            AddSolider(m_lstModel[i].transform.position);

                            CSPoolManager.Despawn(m_lstModel[i]);
                            m_lstModel.RemoveAt(i);
                            m_uSoldierNum--;
                            if (m_uSoldierNum <= 0)
                            {
                                Update.CSUpdateMgr.UnRegisterUpdate(this);

                            }
                        }
                    }
                }
            }
            else
            {
                m_fTimer -= 0.02f;

                if (m_fTimer < 0f)
                {
                    m_fTimer = 1f;
                    m_bAni = true;
                }
            }

        }

        /// <summary>
        /// Returns the config's refresh count for the soldier.
        /// </summary>
        private int RetArmsAddCount(string sSoldierName)
        {
            int uArmsAddCount = 0;
            int uRefreshNum = CSSoldierCfg.GetData(sSoldierName).f_uRefreshNum;
            uArmsAddCount += uRefreshNum;
          
            return uArmsAddCount;
        }
        /// <summary>
        /// Reads the config loaded in InitCord rather than its argument, so it gives a valid answer
        /// only after m_cfgSoldierCfg is set.
        /// </summary>
        private bool IsSkyMembers(string sSoldierName)
        {
            var soliderType = m_cfgSoldierCfg.f_sSoliderType;

            if (soliderType == "天空" )
                return true;
                    
            return false;
        }

        /// <summary>
        /// Appends forNum target points. Each point takes a lane slot, from the centre pool first,
        /// and removes it so later points, in this wave or others, avoid it until the pools are
        /// refilled. Lane z is the slot times 0.3, clamped to the ground width, so slot 10 gives z
        /// 3.0. The x value is offset by dis from the origin plus 1 to 4 steps of 0.09 (the int
        /// Random.Range excludes 5). For a player origin at x 0 and dis -2.25, x lands between 1.89
        /// and 2.16; the enemy side mirrors this.
        /// </summary>
        private void SetPointPos(int forNum, Vector3 playerFortPos, Vector3 enemyFortPos, float dis)
        {
            Vector3 vecPoint;

            // Sky points start at height 7, ground points at 0.5.
            if (IsSkyMembers(m_sSoldierName))
                vecPoint = new Vector3(0.0f, 7.0f, 0.0f);
            else
                vecPoint = new Vector3(0f, 0.5f, 0.0f);

            for (int i = 0; i < forNum; i++)
            {           
                int _uChooseFortNum;

                if (m_lstCenter.Count > 0)
                {
                    _uChooseFortNum = Random.Range(0, m_lstCenter.Count - 1);
                    _uChooseFortNum = m_lstCenter[_uChooseFortNum];
                    m_lstCenter.Remove(_uChooseFortNum);
                }
                else
                {
                    _uChooseFortNum = Random.Range(0, m_lstCanSet.Count - 1);
                    _uChooseFortNum = m_lstCanSet[_uChooseFortNum]; 
                    m_lstCanSet.Remove(_uChooseFortNum);
                }
                vecPoint.z = _uChooseFortNum * 0.3f;

                if (vecPoint.z < _GroundWidthMin)
                    vecPoint.z = _GroundWidthMin;

                if (vecPoint.z > _GroundWidthMax)
                    vecPoint.z = _GroundWidthMax;

                int afterBuilding = Random.Range(1, 5);
               
                if (m_IsPlayer)
                {                    
                    float posX = playerFortPos.x - dis;
                    vecPoint.x = posX - afterBuilding * 0.09f;
                }
                else
                {
                    float posX = enemyFortPos.x + dis;
                    vecPoint.x = posX + afterBuilding * 0.09f;
                }
                m_lstPointPos.Add(vecPoint);
            }
        }
        /// <summary>
        /// Refills both pools with lanes 0 to 19: lanes 8 to 13 go to the centre pool and the other
        /// 14 to the outer pool, matching the static initial contents.
        /// </summary>
        private void Memset()
        {
            m_lstCanSet.Clear();
            m_lstCenter.Clear();
   
            for (int i = 0; i < 20 ; i++)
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
        /// Builds the full point queue and the matching speed lists for one wave.
        /// </summary>
        private void SetPointPos(int length)
        {
            m_lstPointPos = new List<Vector3>();
            m_lstSpeedZ = new List<float>();
            m_lstSpeedX = new List<float>();
            m_lstSpeedY = new List<float>();
         
            float dis = CSBattleValueCfg.GetData("出兵距离").f_fNum;

            dis = -2.25f;

            // This side's refill timer restarts on every wave, so its pools are refilled only
            // after the side has gone _uMemsetTime without a new wave. The handles are static, so
            // there is one player timer and one enemy timer shared by all instances.
            int _uMemsetTime = CSBattleValueCfg.GetData("出兵位置重置时间").num;

            if (!m_IsPlayer)
            {
                if (m_tickMemsetEnemy != null)
                {
                    CSBattleMgr.f_instance.UnRegisterTick(m_tickMemsetEnemy);
                }

                m_tickMemsetEnemy = CSBattleMgr.f_instance.RegisterTick(OnTickMemSetEnemy, _uMemsetTime);
            }
            else 
            {
                if (m_tickMemsetPlayer != null)
                {
                    CSBattleMgr.f_instance.UnRegisterTick(m_tickMemsetPlayer);
                }

                m_tickMemsetPlayer = CSBattleMgr.f_instance.RegisterTick(OnTickMemSetPlayer, _uMemsetTime);
            }

            // Refills first if the pools cannot cover the whole wave.
            if (m_lstCanSet.Count + m_lstCenter.Count < length)
                Memset();

            // The pools hold at most 20 lanes, so a larger wave takes 20, refills, then places the
            // rest.
            if (length < 20)
            {
                SetPointPos(length , m_vecPlayerFortPos, m_vecEnemyFortPos, dis);
            }
            else
            {
                SetPointPos(20, m_vecPlayerFortPos, m_vecEnemyFortPos, dis);

                Memset();

                SetPointPos(length - 20, m_vecPlayerFortPos, m_vecEnemyFortPos, dis);
            }


            // The configured fall time is divided by 5 before the speeds are scaled by it.
            m_fDownTime = CSBattleValueCfg.GetData("小兵掉落时间").f_fNum;
            m_fDownTime /= 5f;


            for (int i = 0; i < m_lstPointPos.Count; ++i)
            {
                // Example: a configured fall time of 1 gives 0.2, so a point at z 4.5 gets a z
                // speed of 1.5 / 50 / 0.2 = 0.15. A point at z 1.5 gets -0.15, so lanes spread
                // away from z 3. The y speed subtracts the square of the x speed from the origin's
                // height before the same scaling.
                float fSpeedZ = Mathf.Abs(m_lstPointPos[i].z - 3f) / 50f / m_fDownTime;

                if (m_lstPointPos[i].z <= 3f )
                    fSpeedZ = -fSpeedZ;

                m_lstSpeedZ.Add(fSpeedZ);

                float fSpeedX = Mathf.Abs(m_lstPointPos[i].x - (m_IsPlayer ? m_vecPlayerFortPos.x : m_vecEnemyFortPos.x)) / 50f / m_fDownTime;
                m_lstSpeedX.Add(fSpeedX);               

                float fSpeedY = (-Mathf.Pow(fSpeedX, 2) + (m_IsPlayer ? m_vecPlayerFortPos.y : m_vecEnemyFortPos.y)) / 50f / m_fDownTime; 
                m_lstSpeedY.Add(fSpeedY);
            }
        }
        
        /// <summary>
        /// Unregisters itself, so each timer fires once. It clears the handle so the next wave
        /// registers a fresh timer instead of unregistering a spent one, then refills the shared
        /// pools.
        /// </summary>
        private void OnTickMemSetPlayer()
        {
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

        private static CSTick m_tickMemsetPlayer;
        private static CSTick m_tickMemsetEnemy;

        /// <summary>
        /// Lane pools shared by every instance and both sides; entries are removed as points are
        /// placed.
        /// </summary>
        static List<int> m_lstCanSet = new List<int> { 0, 1, 2, 3, 4, 5 ,6, 7, 14 ,15,16,17,18,19};
        static List<int> m_lstCenter = new List<int> { 8, 9, 10, 11, 12, 13 };
        public static  bool m_bCanMoveCamera = false;
        /// <summary>
        /// Calls CameraMoveRight once; the flag is back to false when this returns.
        /// </summary>
        public static void SetCanMoveCamera()
        {
            m_bCanMoveCamera = true;

            if (m_bCanMoveCamera )
            {
                GameLogic.CallSoldier.CSCallSoldier.f_instance.CameraMoveRight();
                m_bCanMoveCamera = false;
            }
        }

    }
}
