/*
 * Animates soldiers into battle: each instance moves one prefab model from a start position along
 * a parabolic path to a computed landing point, then recruits the soldier there. Static helpers
 * check the team's population limit and, when asked, the MP cost before creating instances.
 * PlayFlash picks one of three placement routines; the two without a parachute take their Z
 * coordinate from static per-side slot lists keyed by an integer derived from attack range, which
 * RestBirthPos refills. Each instance registers with CSUpdateMgr in PlayFlash and unregisters in
 * OnUpdate once its flight time has passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameEngine.Pool;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.MagicOp.MOP;
using GameLogic.Fight.Sufferer;
using GameLogic.InitData;
using GameLogic.Item.Counsellor;
using GameLogic.Scene.BattleScene.Update;

namespace GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers
{
    internal class CSParabolicRefreshSoldiers : IUpdateObserver
    {
        /// <summary>
        /// Selects GM_SetFinalPosition over SetFinalPosition for drops without a parachute; the
        /// static constructor also sets it to true.
        /// </summary>
        public static bool ms_bGMRefreshStyle = true;

        /// <summary>
        /// 机会学员的出生点表 
        /// 动作发生时记录出生点表 
        /// </summary>
        private static Dictionary<int, List<float>> ms_dictPlayerBirthPos = new Dictionary<int, List<float>>();
        /// <summary>
        /// Player and enemy keep separate slot lists and reset times, keyed by the same integer
        /// index computed in PlayFlash.
        /// </summary>
        private static Dictionary<int, List<float>> ms_dictEnemyBirthPos = new Dictionary<int, List<float>>();

        /// <summary>
        /// Time of the last full slot refill per index; RestBirthPos uses it to choose between a
        /// full and a partial set.
        /// </summary>
        private static Dictionary<int, float> ms_dictPlayerLastBirthTime = new Dictionary<int, float>();
        private static Dictionary<int, float> ms_dictEnemyLastBirthTime = new Dictionary<int, float>();

        /// <summary>
        /// Width of the random X jitter around each landing point, read from battle value config in
        /// the static constructor.
        /// </summary>
        private static float m_fBirthPosXRange;

        /// <summary>
        /// Holds the list object stored in the static dictionary, so removing a slot here consumes
        /// it for every instance of the same side and index.
        /// </summary>
        private List<float> m_lstBirthPos;

        private GameObject m_goModelObj;   //出生前圆球平抛动画物体
        private GameObject m_goParachute;        //降落伞模型
        
        /// <summary>
        /// Per-instance start value that PlayFlash scales in place by the X distance.
        /// </summary>
        private float m_fSpeedX = 2f;
        private float m_fSpeedZ = 2f;
        private string m_sSoldierName; //兵种名
        private Vector3 m_vecbtnPos;
        private Vector3 m_vecFinalPos;
        private Vector3 m_vecStarPos;

        private float m_fDisX;
        private float m_fDisZ;
        private float m_frange;
        private float m_fPosXrange;
        private float m_fAccelerationY;
        private float m_fDisY;
        private float m_fTime;
        private float m_fCurTime;
        private float m_fStartTime;

        private int m_uWaveIndex;

        private CSSoldierCfg m_cfgSoldierCfg;
        private CSResSoldierScaleCfg m_cfgResSoldierScaleCfg;

        private bool m_bRefreshWave = false;
        private bool m_bFormulateInfo = false;
        private bool m_bUseParachute = false;
        private bool m_bIsPlayer = true;
        /// <summary>
        /// When true, the landing point is pushed toward the opposing fort by a configured distance
        /// and the recruited soldier is pinned there.
        /// </summary>
        private bool m_bSetNewPos = false;


        /// <summary>
        /// Runs once before the class is first used.
        /// </summary>
        static CSParabolicRefreshSoldiers()
        {
            ms_bGMRefreshStyle = true;
            ms_dictPlayerBirthPos = new Dictionary<int, List<float>>();     //兵种名字对应位置信息, 
            ms_dictEnemyBirthPos = new Dictionary<int, List<float>>();
            ms_dictPlayerLastBirthTime = new Dictionary<int, float>();
            ms_dictEnemyLastBirthTime = new Dictionary<int, float>();
            m_fBirthPosXRange = CSBattleValueCfg.GetData("兵种出生X坐标偏移").f_fNum;
        }

        /// <summary>
        /// 记录机会学员放置区域间距
        /// </summary>
        private static void RestBirthPos(int uIndex,bool bPlayer)
        {
            // Appends Z slots for one index. If more than 8 seconds have passed since the last
            // full refill, it adds 0 to about 5.5 in 0.55 steps and records the time; otherwise it
            // adds only outer slots (0 to 1.65 and 4.35 to 5.45) and stores -9999 so the next
            // refill is full.
            Dictionary<int, List<float>> dictBirthPos = bPlayer ? ms_dictPlayerBirthPos : ms_dictEnemyBirthPos;
            Dictionary<int, float> dictBirthTime = bPlayer ? ms_dictPlayerLastBirthTime : ms_dictEnemyLastBirthTime;

            if (!dictBirthTime.ContainsKey(uIndex))
            {
                // -999 makes the first refill for an index a full one.
                dictBirthTime[uIndex] = -999f;
            }

            if (!dictBirthPos.ContainsKey(uIndex))
            {
                dictBirthPos[uIndex] = new List<float>();
            }

            float f_fLastTime = dictBirthTime[uIndex];
            float f_fCurTime = UnityEngine.Time.time;

            if ((f_fCurTime - f_fLastTime) > 8.00f)  //分两波来休整
            {
                for (float i = 0.00f; i < 6.00f; i += 0.55f)
                {
                    dictBirthPos[uIndex].Add(i);
                }
                dictBirthTime[uIndex] = UnityEngine.Time.time;
            }
            else
            {
                for (float i = 0.00f; i < 2.00f; i += 0.55f)
                {
                    dictBirthPos[uIndex].Add(i);
                }
                for (float i = 4.35f; i < 6.00f; i += 0.55f)
                {
                    dictBirthPos[uIndex].Add(i);
                }
                dictBirthTime[uIndex] = -9999f;
            }
            return;
        }

        /// <summary>
        /// 初始化兵种掉落
        /// </summary>
        /// <param name="sSoldierName"></param>
        /// <param name="vecBtnPos">按钮位置</param>
        /// <param name="bPlayer"></param>
        /// <param name="bUseParachute">是否使用降落伞</param>
        /// <param name="bRefreshWave">是否是动态配波时候刷出来的</param>
        /// <param name="uWaveIndex">动态配波的波次Index</param>
        /// <param name="bSetNewPos">是否用全新的方法摆放兵种的位置</param>
        public void Init(string sSoldierName, Vector3 vecBtnPos, bool bPlayer, bool bUseParachute, bool bRefreshWave, int uWaveIndex, bool bSetNewPos = false)
        {
            m_bSetNewPos = bSetNewPos;
            m_sSoldierName = sSoldierName;
            m_vecbtnPos = vecBtnPos;
            m_bIsPlayer = bPlayer;
            m_bRefreshWave = bRefreshWave;
            m_bUseParachute = bUseParachute;
            m_uWaveIndex = uWaveIndex;
            CSTeam _team = bPlayer ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
            // With no living fort on this side, no model is created and nothing is registered.
            if (_team.f_fort == null || _team.f_fort.f_bIsDie) return;//修补有玩家换兵种并放出巨无侍后由于法术还未释放导致异常bug 这几行   
            // Both configs are read by PlayFlash, so they must be loaded before it.
            m_cfgSoldierCfg = CSSoldierCfg.GetData(m_sSoldierName);       //读兵种配置信息
            m_cfgResSoldierScaleCfg = CSResSoldierScaleCfg.GetData(m_sSoldierName);
            PlayFlash();
            if (m_bUseParachute)
            {
                //降落伞模型
                m_goParachute = CSPrefabMgr.CreateGameObject("ParachuteBag");
                // Parenting needs the model PlayFlash just created, so the parachute is attached
                // after it.
                m_goParachute.transform.parent = m_goModelObj.transform;//跟随球体运动
                m_goParachute.transform.localScale = Vector3.one * 0.15f;
                m_goParachute.transform.localPosition = new Vector3(0.01f, 0.12f, -0.16f);//跟随球体位置
            }
        }

        /// <summary>
        ///  使用降落伞设置最后停止的位置
        /// </summary>
        private void SetParachuteFinalPosition()
        {
            // Lands near the X of the opposing team's longest-range character that is not inside a
            // wall; on equal range the first one found is kept.
            List<List<CSBaseSufferer>> lstSufferer = new List<List<CSBaseSufferer>>();
            CSTeam _lastTeam = m_bIsPlayer ? CSBattleMgr.f_instance.f_enemyTeam : CSBattleMgr.f_instance.f_playerTeam;
            CSTeam _team = m_bIsPlayer ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
            List<CSBaseSufferer> lstFloorSufferer = _lastTeam.f_lstFloorMembers;
            List<CSBaseSufferer> lstUnderSufferer = _lastTeam.f_lstUnderMembers;
            lstSufferer.Add(lstFloorSufferer);
            lstSufferer.Add(lstUnderSufferer);
            float fXPos = float.MinValue;
            float fMaxAttackRange = float.MinValue;
            for (int i = 0; i < lstSufferer.Count; i++)
            {
                for (int j = 0; j < lstSufferer[i].Count; j++)
                {
                    CSCharacter character = lstSufferer[i][j] as CSCharacter;
                    if (character != null && !character.f_bInsideOfWall && character.attackRange > fMaxAttackRange)
                    {
                        fMaxAttackRange = character.attackRange;
                        fXPos = character.f_position.x;
                    }
                }
            }

            // With no such character, it falls back to one unit past the own fort's radius, or X 0
            // without a fort.
            if (fXPos == float.MinValue)
            {
                CSFort _fort = _team.f_fort;
                if (_fort != null)
                {
                    fXPos = _fort.f_position.x + _fort.f_fRadius + 1;
                }
                else
                {
                    fXPos = 0;
                }
            }

            // Z is random in [-1.6, 6.5], X within one unit of the chosen X, and height is fixed
            // at 7.
            float fzPos = UnityEngine.Random.Range(-1.6f, 6.5f);
            float fxPos = UnityEngine.Random.Range(fXPos - 1.0f, fXPos + 1.0f);
            m_vecFinalPos = new Vector3(fxPos, 7f, fzPos);

        }

        /// <summary>
        /// Starts from the own fort's X shifted by m_fPosXrange toward the enemy (plus for the
        /// player, minus for the enemy), then takes Z from the slot list.
        /// </summary>
        private void GM_SetFinalPosition()
        {
            string sMapGraph = "FloorGraph";
            if (m_cfgSoldierCfg.f_sSoliderType == "天空")
            {
                sMapGraph = "SkyGraph";
            }
            
            Vector3 vEndPos;

            if (m_bIsPlayer)
            {
                vEndPos = CSBattleMgr.f_instance.f_vec3PlayerFortPos;
                vEndPos.x += m_fPosXrange;
            }
            else
            {
                vEndPos = CSBattleMgr.f_instance.f_vec3EnemyFortPos;
                vEndPos.x -= m_fPosXrange;
            }

            float posZ;
            // An empty list is refilled through RestBirthPos and fetched again from the
            // dictionary.
            if (m_lstBirthPos.Count == 0)
            {
                int Index = (int)m_fPosXrange;
                RestBirthPos((int)m_fPosXrange, m_bIsPlayer);
                m_lstBirthPos = m_bIsPlayer ? ms_dictPlayerBirthPos[Index] : ms_dictEnemyBirthPos[Index];
            }
            // Unity's integer Random.Range excludes its upper bound, so the index is 0 through
            // Count-2, or 0 when one slot is left; the slot is then removed so it is not used
            // again before the next refill.
            int nBirthPos = UnityEngine.Random.Range(0, m_lstBirthPos.Count - 1);
            posZ = m_lstBirthPos[nBirthPos];
            m_lstBirthPos.RemoveAt(nBirthPos);

            vEndPos.z = posZ;
            // Jitter is uniform in [-R/2, R/2] for jitter width R.
            vEndPos.x += UnityEngine.Random.Range(0.00f, m_fBirthPosXRange) - (m_fBirthPosXRange / 2.00f);
            // The adjusted point goes through AstarPath.active.GetSuitGraphPostion with the graph
            // name chosen above, and the result is the landing point.
            m_vecFinalPos = AstarPath.active.GetSuitGraphPostion(vEndPos, sMapGraph);
            if (m_bUseParachute)
            {
                // Parachute drops overwrite Z with 7.
                m_vecFinalPos.z = 7;
            }
            if (m_bSetNewPos)
            {
                // The shift equals the fort distance minus 10 minus the field's configured
                // distance, e.g. forts 60 apart with 20 configured give 30; the player moves right
                // and the enemy left. A configured 0 leaves the point unchanged.
                float fNewDis = CSBattleStartRefreshSoldierCfg.GetDis(CSSceneMgr.f_sCurFieldId);
                if (fNewDis == 0)
                {
                    return;
                }
                else
                {
                    float distance = Vector3.Distance(CSBattleMgr.f_instance.f_vec3PlayerFortPos, CSBattleMgr.f_instance.f_vec3EnemyFortPos);
                    distance = distance - 10f - fNewDis;
                    if (m_bIsPlayer)
                    {
                        m_vecFinalPos = m_vecFinalPos + Vector3.right * distance;
                    }
                    else
                    {
                        m_vecFinalPos = m_vecFinalPos + Vector3.left * distance;
                    }
                }
            }
        }


        /// <summary>
        /// Places the soldier relative to the camera's front and wall X positions, backed off by
        /// its attack range.
        /// </summary>
        private void SetFinalPosition()
        {
            CSHeroProperyData _heroProperyData = CSHeroProperyData.GetData(m_sSoldierName, m_bIsPlayer);

            string sMapGraph = "FloorGraph";
            float frange = _heroProperyData.f_fAttackRange;
            if (m_cfgSoldierCfg.f_sSoliderType == "天空")
            {
                sMapGraph = "SkyGraph";
            }

            Vector3 vEndPos;

            if (m_bIsPlayer)
            {
                vEndPos = CSBattleMgr.f_instance.f_vec3PlayerFortPos;
                float frontPosX = SCR_BattleCameraMove.f_instance.f_fPlayerFrontPosX; //玩家对兵的显示影响
                float wallPosX = SCR_BattleCameraMove.f_instance.f_fEnemyWallPosX;  //玩家对兵的显示影响
                // Player: past the enemy wall it lands at wall X minus range; behind its own fort
                // it lands 2 units ahead of the fort while the own wall stands, or 3 behind once
                // it is gone; otherwise at front X minus range.
                if (frontPosX - frange > wallPosX)  //正常情况下兵会刷在玩家地方前方区域
                {
                    vEndPos.x = wallPosX - frange;
                }
                else if (frontPosX - frange < CSBattleMgr.f_instance.f_vec3PlayerFortPos.x)//出现前方区域没有兵，兵出现在玩家头上现象
                {
                    if (CSBattleMgr.f_instance.f_playerTeam.f_wall != null && !CSBattleMgr.f_instance.f_playerTeam.f_wall.f_bIsDie)//当玩家的墙在时候
                    {
                        vEndPos.x = CSBattleMgr.f_instance.f_vec3PlayerFortPos.x + 2f;
                    }
                    else //玩家家墙已经不存在了
                    {
                        vEndPos.x = CSBattleMgr.f_instance.f_vec3PlayerFortPos.x - 3f;
                    }
                }
                else
                {
                    vEndPos.x = frontPosX - frange;  //兵第一发出现的地方
                }

            }
            else
            {
                vEndPos = CSBattleMgr.f_instance.f_vec3EnemyFortPos;
                float frontPosX = SCR_BattleCameraMove.f_instance.f_fEnemyFrontPosX;
                float wallPosX = SCR_BattleCameraMove.f_instance.f_fPlayerWallPosX;
                // The enemy side mirrors this, except that its first branch lands at the wall X
                // itself without adding range.
                if (frontPosX + frange < wallPosX)
                {
                    vEndPos.x = wallPosX;
                }
                else if (frontPosX + frange > CSBattleMgr.f_instance.f_vec3EnemyFortPos.x)
                {
                    if (CSBattleMgr.f_instance.f_enemyTeam.f_wall != null && !CSBattleMgr.f_instance.f_enemyTeam.f_wall.f_bIsDie)
                    {
                        vEndPos.x = CSBattleMgr.f_instance.f_vec3EnemyFortPos.x - 2f;
                    }
                    else
                    {
                        vEndPos.x = CSBattleMgr.f_instance.f_vec3EnemyFortPos.x + 3f;
                    }
                }
                else
                {
                    vEndPos.x = frontPosX + frange;
                }
            }

            float posZ;
            // Slot selection, jitter, graph lookup and the new-position shift work as in
            // GM_SetFinalPosition.
            if (m_lstBirthPos.Count == 0)
            {
                int Index = (int)m_fPosXrange;
                RestBirthPos((int)m_fPosXrange, m_bIsPlayer);
                m_lstBirthPos = m_bIsPlayer ? ms_dictPlayerBirthPos[Index] : ms_dictEnemyBirthPos[Index];
            }
            int nBirthPos = UnityEngine.Random.Range(0, m_lstBirthPos.Count - 1);
            posZ = m_lstBirthPos[nBirthPos];
            m_lstBirthPos.RemoveAt(nBirthPos);

            vEndPos.z = posZ;
            vEndPos.x += UnityEngine.Random.Range(0.00f, m_fBirthPosXRange) - (m_fBirthPosXRange / 2.00f);
            m_vecFinalPos = AstarPath.active.GetSuitGraphPostion(vEndPos, sMapGraph);
            if (m_bUseParachute)
            {
                m_vecFinalPos.z = 7;
            }

            if (m_bSetNewPos)
            {
                float fNewDis = CSBattleStartRefreshSoldierCfg.GetDis(CSSceneMgr.f_sCurFieldId);
                if (fNewDis == 0)
                {
                    return;
                }
                else
                {
                    float distance = Vector3.Distance(CSBattleMgr.f_instance.f_vec3PlayerFortPos, CSBattleMgr.f_instance.f_vec3EnemyFortPos);
                    distance = distance - 10f - fNewDis;
                    if (m_bIsPlayer)
                    {
                        m_vecFinalPos = m_vecFinalPos + Vector3.right * distance;
                    }
                    else
                    {
                        m_vecFinalPos = m_vecFinalPos + Vector3.left * distance;
                    }
                }
            }
        }


        /// <summary>
        /// Computes the slot index, chooses the landing point, creates the model, sets up the
        /// flight and registers for updates, in that order.
        /// </summary>
        private void PlayFlash()
        {
            CSHeroProperyData _heroProperyData = CSHeroProperyData.GetData(m_sSoldierName, m_bIsPlayer);
            m_frange = _heroProperyData.f_fAttackRange;

            //对于战斗中的兵种计算出一个相对区域
            bool isOnDefenseDay = CSBattleMgr.f_instance.f_bIsRestTime || CSSceneMgr.f_sCurFieldId.Contains("PVP");
            float frontPosX = isOnDefenseDay ? 8f : 3.00f;
            float forearea = 8f;//前面charcter16个格子的区域
            float defaultScale = isOnDefenseDay ? 1 : frontPosX / forearea;
            // Outside rest, range 4 gives 3 + 2 - 4 × 0.375 = 3.5, so index 3; during rest it
            // gives 8 + 2 - 4 = 6. The int cast truncates toward zero, so nearby ranges share one
            // slot list.
            m_fPosXrange = frontPosX + 2 - m_frange * defaultScale;
            int Range = (int)m_fPosXrange;

            if (m_bIsPlayer)
            {
                // The first use of an index creates its list through RestBirthPos.
                if (!ms_dictPlayerBirthPos.ContainsKey(Range))
                {
                    RestBirthPos(Range, m_bIsPlayer);
                }
                m_lstBirthPos = ms_dictPlayerBirthPos[Range];
            }
            else
            {
                if (!ms_dictEnemyBirthPos.ContainsKey(Range))
                {
                    RestBirthPos(Range, m_bIsPlayer);
                }
                m_lstBirthPos = ms_dictEnemyBirthPos[Range];
            }

            // Parachute placement takes priority over the static style switch.
            if (m_bUseParachute) //当前服务器没有采用降落伞,用于以后拓展
            {
                SetParachuteFinalPosition();
            }
            else if (ms_bGMRefreshStyle)
            {
                GM_SetFinalPosition();
            }
            else
            {
                SetFinalPosition();                      //设置出生兵时候的终止位置
            }


            // 从Prefab初始化掉落兵种物体
            m_goModelObj = CSPrefabMgr.CreateCharacterModelObj(m_cfgSoldierCfg.prefabName, m_bIsPlayer);
            m_goModelObj.transform.localScale = new Vector3(m_cfgResSoldierScaleCfg.modelScale, m_cfgResSoldierScaleCfg.modelScale, m_cfgResSoldierScaleCfg.modelScale);

            m_goModelObj.animation.enabled = false;
            m_goModelObj.transform.position = m_vecbtnPos;// 对象初始化位置即为按钮位置
            if (!m_bIsPlayer)
            {

                // Enemy models are turned 180 degrees to face the other way.
                m_goModelObj.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            }
            else
            {
                m_goModelObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            }

            Vector3 vecBegin = m_vecbtnPos;
            // Zeroing Y affects only vecBegin, which supplies the X and Z distances; the vertical
            // drop uses the model's actual start height.
            vecBegin.y = 0;//固定平面角平面上

            m_fDisX = m_vecFinalPos.x - vecBegin.x;  //得到离最终位置得离长
            m_fDisZ = m_vecFinalPos.z - vecBegin.z;
            if (m_fDisX < 0)
            {
                m_fSpeedX = -m_fSpeedX;
            }
            // After the sign flip the speed is 2 × DisX, so the flight time below is DisX / (2 ×
            // DisX) = 0.5 s whatever the distance.
            m_fSpeedX *= Mathf.Abs(m_fDisX);         //让起跑的水平速度和路程长短挂钩
            m_fTime = m_fDisX / m_fSpeedX;           //计算运行时间
            // Z speed becomes DisZ / 0.5, covering the Z distance in the same time.
            m_fSpeedZ = m_fDisZ / m_fTime;        //让起跑的垂直速度也随之改变
            m_fDisY = m_vecFinalPos.y - m_goModelObj.transform.position.y; //计算离最终位置高度
            // Starting with no vertical speed, a = 2 × DisY / t² = 8 × DisY makes a·t²/2 equal
            // DisY at t = 0.5.
            m_fAccelerationY = m_fDisY * 2f / (m_fTime * m_fTime);
            // Real time is used, so Time.timeScale does not slow or stop the flight.
            m_fStartTime = Time.realtimeSinceStartup; //获得程序到现在为止实际运行的时间，单位为秒
            m_vecStarPos = m_goModelObj.transform.position; //记录平抛起点

            CSUpdateMgr.RegisterUpdate(this);  //刷兵器械的平抛运动都在Update中执行
        }


        // 掉落兵种动作函数
        public void OnUpdate()//每一帧都调用
        {
            // The end check uses the elapsed time from the previous frame; past the flight time
            // the instance unregisters before spawning so it is not updated again.
            if (m_fCurTime > m_fTime)
            {
                UnRegistUpdate();
                AddSoliders();
                return;
            }
            // X and Z move linearly and Y follows the constant acceleration from PlayFlash, all
            // offset from the recorded start.
            float x = m_fSpeedX * m_fCurTime;
            float z = m_fSpeedZ * m_fCurTime;
            float y = m_fAccelerationY * m_fCurTime * m_fCurTime / 2f;//垂直轴小球的位置

            if (m_goModelObj != null)
            {
                m_goModelObj.transform.position = m_vecStarPos + new Vector3(x, y, z);
            }
            // Elapsed time is updated after positioning, so each frame draws the previous frame's
            // time and the first frame draws the start point.
            m_fCurTime = Time.realtimeSinceStartup - m_fStartTime;
        }

        /// <summary>
        /// 取消对Update的注册
        /// </summary>
        private void UnRegistUpdate()
        {
            CSUpdateMgr.UnRegisterUpdate(this);
        }

        // 增加掉落兵种


        private void AddSoliders()
        {
            Vector3 vFinalpos = m_vecFinalPos;
            // Parachute drops hand the model to CSReinforceMOP, then detach the parachute and
            // return it to the pool.
            if (m_bUseParachute)
            {
                CSReinforceMOP _op = new CSReinforceMOP();
                _op.DoRefreshSolider(m_goModelObj, vFinalpos, m_bIsPlayer);
                if (m_goParachute != null)
                {
                    m_goParachute.transform.parent = null;
                    CSPoolManager.Despawn(m_goParachute);
                }
            }
            else
            {
                // Without a parachute, the model is replaced by one recruited soldier at the
                // landing point.
                GameObject.Destroy(m_goModelObj);//创建新兵将模型球销毁
                List<CSCharacter> lstSoldier = null;
                if (m_bFormulateInfo == false)
                {
                    lstSoldier = CSBattleMgr.f_instance.RecruitSoldiers(m_sSoldierName, 1, vFinalpos, m_bIsPlayer, false, true, false, m_bRefreshWave, m_uWaveIndex);
                }
                if (lstSoldier == null) return;
                CSCharacter _soldier = lstSoldier[0];
                // During rest time or in new-position mode, the soldier's AI is stopped and both
                // its rest move position and current position are set to the landing point.
                if (CSBattleMgr.f_instance.f_bIsRestTime || m_bSetNewPos)
                {
                    if (_soldier != null)
                    {
                        CSTeam team = m_bIsPlayer ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
                        team.GameOverStopAI(_soldier, false);
                        _soldier.f_RestMovePos = m_vecFinalPos;
                        _soldier.f_position = m_vecFinalPos;
                    }
                }
            }
        }

        public static bool CheckPopulation(bool bPlayer)
        {
            // Limits come from the current field's config; a team at or above its limit cannot
            // recruit.
            int f_uPlayerPopulationLimit = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uPlayerPopulationLimit;
            int f_uEmenyPopulationLimit = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uEmenyPopulationLimit;
            int _limit = bPlayer ? f_uPlayerPopulationLimit : f_uEmenyPopulationLimit;
            CSTeam _team = bPlayer ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
            if (_team.f_uCurPopulation >= _limit)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Wave recruitment makes one free drop, tagged with the wave flag and index.
        /// </summary>
        public static void RecruitSoldiersWaveIndex(string sSoldierName, Vector3 vecBtnPos, bool bWave, int uWaveIndex, bool bPlayer = true)
        {
            RecruitSoldiersAndUseMP(sSoldierName, vecBtnPos, bPlayer, false, true, bWave, uWaveIndex);
        }

        public static bool RecruitSoldiersAndUseMP(string sSoldierName, Vector3 vecBtnPos, bool bPlayer = true, bool bUseMP = true, bool bOnlyOne = true, bool bWave = false, int uWaveIndex = 0)
        {
            if (!CheckPopulation(bPlayer))
            {
                return false;
            }
            // When a counsellor name is set, any of its skill entries whose type contains "魔法" and
            // whose soldier name contains "免费" makes this recruit free of MP.
            if (CSCounsellor._sOnBattleCounsellorName != null)
            {
                CSCounsellorCfg cfg = CSCounsellorCfg.GetData(CSCounsellor._sOnBattleCounsellorName);
                for (int i = 0; i < cfg.addInfoNum; i++)
                {
                    string sType;
                    string sSoldiName;
                    float fVaule;
                    cfg.GetASkillAddInfo(i, out sType, out sSoldiName, out fVaule);
                    if (sType.Contains("魔法") && sSoldiName.Contains("免费"))
                    {
                        bUseMP = false;
                    }
                }
            }

            // MP is checked and deducted once for the whole call, at the soldier's
            // f_uArmsDamageFortMP cost, before any drop is created.
            if (bUseMP)
            {
                bool bEnough = CSBattleMgr.f_instance.IsHaveEnoughMP(CSSoldierCfg.GetData(sSoldierName).f_uArmsDamageFortMP, bPlayer);
                if (!bEnough//法术点不足以刷兵
                    )
                {
                    return false;
                }
                CSBattleMgr.f_instance.UseFortMP(CSSoldierCfg.GetData(sSoldierName).f_uArmsDamageFortMP, bPlayer);
            }
            // bOnlyOne gives one drop, otherwise one per unit of the soldier's refresh group;
            // population was checked only once above, not per drop.
            int nPopNum = bOnlyOne ? 1 : CSSoldierCfg.GetData(sSoldierName).f_uRefreshNum;

            for (int i = 0; i < nPopNum; i++)

            {
                CSParabolicRefreshSoldiers Refresh = new CSParabolicRefreshSoldiers();
                Refresh.Init(sSoldierName, vecBtnPos, bPlayer, false, bWave, uWaveIndex);
            }
            // Returns true once instances are created, even if Init returned early for a dead
            // fort.
            return true;
        }

        /// <summary>
        /// Only checks population and spends MP; it creates no drop.
        /// </summary>
        public static bool RecruitSoldiersUseMP(string sSoldierName, bool bPlayer = true)
        {
            if (!CheckPopulation(bPlayer))
            {
                return false;
            }

            bool bEnough = CSBattleMgr.f_instance.IsHaveEnoughMP(CSSoldierCfg.GetData(sSoldierName).f_uArmsDamageFortMP, bPlayer);
            if (!bEnough)//法术点不足以刷兵
            {
                return false;
            }

            CSBattleMgr.f_instance.UseFortMP(CSSoldierCfg.GetData(sSoldierName).f_uArmsDamageFortMP, bPlayer);
            return true;
        }

        /// <summary>
        /// One drop with no MP cost and wave index 0, passing bSetNewPos through.
        /// </summary>
        public static void RectuitSoldiers(string sSoldierName, Vector3 vecBtnPos, bool bPlayer = true, bool bRefreshWave = false, bool bSetNewPos = false)
        {
            if (!CheckPopulation(bPlayer))
            {
                return;
            }

            CSParabolicRefreshSoldiers refresh = new CSParabolicRefreshSoldiers();
            refresh.Init(sSoldierName, vecBtnPos, bPlayer, false, bRefreshWave, 0, bSetNewPos);
        }
    }
}
