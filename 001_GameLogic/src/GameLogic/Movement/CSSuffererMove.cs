/*
 * Steers one unit's RVO controller toward either a target sufferer or a fixed point, and sidesteps
 * around locked neighbouring agents when it stops making progress. Reset or FortReset sizes the
 * controller, picks its RVO layer and graph index, and teleports it onto the graph. The target
 * setters and ResumeMove then clear the detour state, and ResumeMove registers the object for
 * OnUpdate. Each OnUpdate checks progress every 0.2 s, switches into a sidestep try-move when the
 * unit has barely moved, and heads straight for the target again once CanMoveToTar finds the way
 * clear. It also keeps the shadow, minimap sign, shield and blood bar with the unit.
 */
using System;
using UnityEngine;
using GameEngine.TimeMgr;
using GameLogic.Config;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.UI.RoadSignAndMiniMap;
using Pathfinding.RVO;
using Pathfinding.RVO.Sampled;

namespace GameLogic.Movement
{
    class CSSuffererMove : IUpdateObserver
    {
        private CSBaseSufferer m_Suffer;
        private GameObject m_goRvoModel;
        private RVOController m_controller;
        private CSBaseSufferer m_battlerTarget;
        private Vector3 m_vecTarget;
        /// <summary>
        /// OnUpdate re-reads this from the sufferer every frame, so a change to the sufferer's
        /// speed takes effect on the next update.
        /// </summary>
        private float m_fMoveSpeed = 2f;

        /// <summary>
        /// Final destination: the battle target's nearest point or m_vecTarget, refreshed by
        /// ResetTryMove and by OnUpdate while not detouring.
        /// </summary>
        private Vector3 m_vecTarPos;
        /// <summary>
        /// The point actually steered toward. It equals m_vecTarPos during normal movement and
        /// holds a sidestep point during a try-move.
        /// </summary>
        private Vector3 m_vecMovePos;

        private int m_uGraphMask = 0;
        /// <summary>
        /// Index of the graph whose height Move follows. SetRvoLayer or SetHeroRVOLayer sets it, so
        /// they must run before the graph lookup in Reset.
        /// </summary>
        private int m_uGraphIndex = 0;
        /// <summary>
        /// Base number of sidestep points taken before the side flips. m_uCurMaxTryMoveStep is the
        /// current limit, which ChangeTryMoveDir raises.
        /// </summary>
        private int m_uMaxTryMoveStep = 16;
        private int m_uCurMaxTryMoveStep = 16;
        /// <summary>
        /// Target mode: 0 before any target is set, 1 after f_battlerTarget, and 2 after
        /// f_vecTarget.
        /// </summary>
        private int m_uType = 0;
        /// <summary>
        /// Records whether the object is registered for updates, so repeated ResumeMove or StopMove
        /// calls do not register or unregister twice.
        /// </summary>
        private bool m_bMove = false;
        private bool m_bPlayer = false;
        /// <summary>
        /// Set only by the SkyGraph case of SetRvoLayer. It makes OnUpdate drop the shadow onto
        /// FloorGraph.
        /// </summary>
        private bool m_bSky = false;

        /// <summary>
        /// Timers: the 0.2 s progress check, the 2 s resume delay, the sidestep step timeout and
        /// the 0.15 s clear-path check. Reset or FortReset creates them.
        /// </summary>
        private CSTimeCheckPoint m_TimeCheckNotMove;
        private CSTimeCheckPoint m_TimeCheckTryFind;
        private CSTimeCheckPoint m_TimeCheckResumeMove;
        private CSTimeCheckPoint m_TimeCheckCanMoveToTar;

        private Vector3 m_vecLastPos;
        /// <summary>
        /// Holds "None" until CulateMoveDir picks "left" or "right".
        /// </summary>
        private string m_uTryMoveDir;
        /// <summary>
        /// Expected seconds to reach the current sidestep point. OnUpdate flips the side if the
        /// step takes longer than this plus 0.15 s.
        /// </summary>
        private float m_fTryMoveTime = 0f;
        private int m_uTryMoveStep = 0;
        private bool m_bTryMove = false;
        private bool m_bResumeNormalMove = false;
        /// <summary>
        /// True when the line to the target runs mostly along x. It chooses the axis that
        /// CanMoveToTar probes along.
        /// </summary>
        private bool m_bXDirMove = true;
        private float m_fCheckCanMoveToTarTime = 0.15f;

        /// <summary>
        /// The object must carry an RVOController, which Init fetches. Reset or FortReset must
        /// follow before any movement call, because they create the time checkpoints.
        /// </summary>
        public CSSuffererMove(GameObject goModel)
        {
            m_goRvoModel = goModel;
            Init();
        }

        public void Init()
        {
            m_controller = m_goRvoModel.GetComponent<RVOController>();
        }

        /// <summary>
        /// Prepares a fort. The controller's radius and height come from the sufferer's radius,
        /// with the centre raised by that radius, and it always takes the floor case of
        /// SetRvoLayer. m_bPlayer is set first because SetRvoLayer reads it.
        /// </summary>
        public void FortReset(CSBaseSufferer suffer, Vector3 pos, bool bPlayer)
        {
            m_bPlayer = bPlayer;
            // One bit per graph index, e.g. a FloorGraph index of 2 gives 1 << 2 = 4.
            m_uGraphMask = 1 << (int)AstarPath.active.GetGraphIndexByName("FloorGraph");

            m_TimeCheckNotMove = new CSTimeCheckPoint();
            m_TimeCheckTryFind = new CSTimeCheckPoint();
            m_TimeCheckResumeMove = new CSTimeCheckPoint();
            m_TimeCheckCanMoveToTar = new CSTimeCheckPoint();

            m_Suffer = suffer;
            m_controller.height = m_Suffer.f_fRadius;
            m_controller.radius = m_Suffer.f_fRadius;
            m_controller.center = new Vector3(0f, m_Suffer.f_fRadius, 0f);
            m_controller.maxSpeed = m_Suffer.f_fMoveSpeed;
            m_fMoveSpeed = m_Suffer.f_fMoveSpeed;

            SetRvoLayer("地面");
            // Snaps the spawn position onto the chosen graph. The controller is reset at that
            // height before Teleport places it there.
            Vector3 vecSuitGraphPos = AstarPath.active.GetSuitGraphPostion(pos, m_uGraphIndex);
            m_controller.Reset(vecSuitGraphPos.y, m_bPlayer);
            m_controller.Teleport(vecSuitGraphPos);
        }

        /// <summary>
        /// Prepares a soldier or hero. The RVO shape comes from the scale config for sModelName,
        /// with each value multiplied by modelScale, e.g. radius 0.4 at scale 1.5 gives 0.6.
        /// Attackers use their attack range as the RVO range.
        /// </summary>
        public void Reset(CSBaseSufferer suffer, Vector3 pos, string sModelName, bool bPlayer, int uGraphMask)
        {
            m_bPlayer = bPlayer;
            m_uGraphMask = uGraphMask;

            m_TimeCheckNotMove = new CSTimeCheckPoint();
            m_TimeCheckTryFind = new CSTimeCheckPoint();
            m_TimeCheckResumeMove = new CSTimeCheckPoint();
            m_TimeCheckCanMoveToTar = new CSTimeCheckPoint();

            m_Suffer = suffer;
            var cfg = CSSoldierCfg.GetData(sModelName);
            var scale = CSResSoldierScaleCfg.GetData(sModelName);
            m_controller.height = scale.f_fRvoHeight * scale.modelScale;
            m_controller.radius = scale.f_fRvoRadius * scale.modelScale;
            m_controller.center = scale.f_fRvoCenter * scale.modelScale;
            m_controller.maxSpeed = m_Suffer.f_fMoveSpeed;
            var attacker = m_Suffer as CSBaseAttacker;
            m_controller.range = attacker != null ? attacker.attackRange : 10f;  //! range参数设置为10 命中房子(除战争机器外)的兵会绕着房子走
            m_fMoveSpeed = m_Suffer.f_fMoveSpeed;

            // This model-name string selects the hero layer. Every other model takes its layer
            // from the soldier type in CSSoldierCfg.
            if (sModelName == "英雄")
            {
                SetHeroRVOLayer();
            }
            else
            {
                SetRvoLayer(cfg.f_sSoliderType);
            }

            Vector3 vecSuitGraphPos = AstarPath.active.GetSuitGraphPostion(pos, m_uGraphIndex);

            // A graph height more than 2 units away from pos is discarded in favour of pos, except
            // for the type string that SetRvoLayer maps to SkyGraph. For example, pos.y 0 and a
            // graph y of 3.5 keep pos for a floor unit.
            if (Mathf.Abs(vecSuitGraphPos.y - pos.y) > 2f && suffer.f_sSoliderType != "天空")
            {
                vecSuitGraphPos = pos;
            }
            
            m_controller.Reset(vecSuitGraphPos.y, m_bPlayer);
            m_controller.Teleport(vecSuitGraphPos);
        }

        /// <summary>
        /// Heroes walk on FloorGraph and collide only with other agents on the hero layer.
        /// </summary>
        private void SetHeroRVOLayer()
        {
            m_uGraphIndex = (int)AstarPath.active.GetGraphIndexByName("FloorGraph");
            m_controller.layer = RVOLayer.DefaultHero;
            m_controller.collidesWith = RVOLayer.DefaultHero;
        }

        /// <summary>
        /// An unmatched type keeps the default agent layers and leaves m_uGraphIndex as it was.
        /// Floor units get player or enemy layers and colliders from m_bPlayer. The other two cases
        /// collide only with their own layer.
        /// </summary>
        private void SetRvoLayer(string sSoliderType)
        {
            var layer = RVOLayer.DefaultAgent;
            var collidesWith = RVOLayer.DefaultAgent;

            switch (sSoliderType)
            {
                case "地面":
                    m_uGraphIndex = (int)AstarPath.active.GetGraphIndexByName("FloorGraph");
                    layer = m_bPlayer ? RVOLayer.PlayerFloorSolider : RVOLayer.EnemyFloorSolider;
                    collidesWith = m_bPlayer ? RVOLayer.PlayerCollider : RVOLayer.EnemyCollider;
                    break;
                case "天空":
                    m_bSky = true;
                    m_uGraphIndex = (int)AstarPath.active.GetGraphIndexByName("SkyGraph");
                    layer = RVOLayer.DefaultSkySolider;
                    collidesWith = layer;
                    break;
                case "地下":
                    m_uGraphIndex = (int)AstarPath.active.GetGraphIndexByName("FloorGraph");
                    layer = RVOLayer.DefaultUnderSolider;
                    collidesWith = layer;
                    break;
            }

            m_controller.layer = layer;
            m_controller.collidesWith = collidesWith;
        }

        /// <summary>
        /// Picks the sidestep side by probing both sides of the line to the target in turn. In each
        /// of up to 10 rounds, the left probe and then the right probe move 0.3 units sideways, and
        /// CanMoveToTar checks whether the way ahead is clear from there. Probes accumulate, so the
        /// tenth round tests points about 3 units out. The first clear probe names the side.
        /// </summary>
        private void CulateMoveDir()
        {
            float fRaduis = 0.3f;

            Vector3 vecLeftPos = m_controller.position;
            Vector3 vecRightPos = m_controller.position;
            for (int i = 0; i < 10; i++)
            {
                float fOffetX = vecLeftPos.x - m_vecTarPos.x;
                float fOffetZ = vecLeftPos.z - m_vecTarPos.z;
                float x = 0, y = 0;
                Vector3 cVec3 = new Vector3(vecLeftPos.x, m_vecTarPos.y, m_vecTarPos.z);
                // fAlpha is the angle between the target-to-probe vector and its x component, so
                // cos and sin split the 0.3 step into parts perpendicular to the line to the
                // target.
                float fAlpha = Vector3.Angle(vecLeftPos - m_vecTarPos, cVec3 - m_vecTarPos) * Mathf.Deg2Rad;

                if (fOffetX > 0)
                {
                    y = -fRaduis * Mathf.Cos(fAlpha);
                }
                else
                {
                    y = fRaduis * Mathf.Cos(fAlpha);
                }

                if (fOffetZ > 0)
                {
                    x = fRaduis * Mathf.Sin(fAlpha);
                }
                else
                {
                    x = -fRaduis * Mathf.Sin(fAlpha);
                }

                vecLeftPos.x = vecLeftPos.x + x;
                vecLeftPos.z = vecLeftPos.z + y;
                if (CanMoveToTar(vecLeftPos))
                {
                    m_uTryMoveDir = "left";
                    break;
                }

                float fNOffetX = vecRightPos.x - m_vecTarPos.x;
                float fNOffetZ = vecRightPos.z - m_vecTarPos.z;
                x = 0f;
                y = 0f;
                Vector3 cNVec3 = new Vector3(vecRightPos.x, m_vecTarPos.y, m_vecTarPos.z);
                float fNAlpha = Vector3.Angle(vecRightPos - m_vecTarPos, cNVec3 - m_vecTarPos) * Mathf.Deg2Rad;
                if (fNOffetX < 0)
                {
                    y = -fRaduis * Mathf.Cos(fNAlpha);
                }
                else
                {
                    y = fRaduis * Mathf.Cos(fNAlpha);
                }

                if (fNOffetZ < 0)
                {
                    x = fRaduis * Mathf.Sin(fNAlpha);
                }
                else
                {
                    x = -fRaduis * Mathf.Sin(fNAlpha);
                }

                vecRightPos.x = vecRightPos.x + x;
                vecRightPos.z = vecRightPos.z + y;
                if (CanMoveToTar(vecRightPos))
                {
                    m_uTryMoveDir = "right";
                    break;
                }
            }

            // If neither side cleared within 10 rounds, a side is chosen at random.
            if (m_uTryMoveDir == "None")
            {
                m_uTryMoveDir = UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f ? "left" : "right";
            }
        }

        /// <summary>
        /// Places the next sidestep point 0.5 units from the unit, perpendicular to the line to the
        /// target, on the current side. Example: target at the origin and unit at (3, 4) in x-z
        /// give deltaX 3, deltaZ 4 and distance 5, so x is 0.4 and y is 0.3. On the left side with
        /// both offsets positive, y becomes -0.3, which gives the step (0.4, -0.3), at right angles
        /// to (3, 4).
        /// </summary>
        private void CulateMovePoint()
        {
            if (m_uTryMoveDir == "None")
            {
                CulateMoveDir();
            }

            float fRaduis = 0.5f; //! 这个半径决定每一步走的距离 值越小 越能从容易忽略的空子中穿过
            Vector3 offsetDir = m_controller.position - m_vecTarPos;
            float fOffetX = offsetDir.x;
            float fOffetZ = offsetDir.z;

            float x = 0f, y = 0f;

            float deltaZ = Mathf.Abs(m_vecTarPos.z - m_controller.position.z);
            float deltaX = Mathf.Abs(m_vecTarPos.x - m_controller.position.x);
            float curMoveDistance = Mathf.Sqrt(deltaX * deltaX + deltaZ * deltaZ);
            x = fRaduis * (deltaZ / curMoveDistance);
            y = fRaduis * (deltaX / curMoveDistance);

            // In the example, 3 > 4 is false, so CanMoveToTar probes along z.
            m_bXDirMove = deltaX > deltaZ;

            //计算移动点
            m_uTryMoveStep++;
            // Each point counts as one step. Reaching the current limit flips the side before the
            // point is placed.
            if (m_uTryMoveStep >= m_uCurMaxTryMoveStep)
            {
                ChangeTryMoveDir();
            }

            if ("left" == m_uTryMoveDir)
            {
                if (fOffetX > 0)
                {
                    y = -y;
                }
                if (fOffetZ < 0)
                {
                    x = -x;
                }
            }
            else
            {
                if (fOffetX < 0)
                {
                    y = -y;
                }
                if (fOffetZ > 0)
                {
                    x = -x;
                }
            }

            m_vecMovePos.x = m_controller.position.x + x;
            m_vecMovePos.y = m_controller.position.y;
            m_vecMovePos.z = m_controller.position.z + y;

            // If the point lands inside a locked neighbour, the step is stretched by 1 plus the
            // returned depth, e.g. a depth of 0.6 makes it 1.6 times as long.
            float fIn = CheckInObstacle(m_vecMovePos);
            if (fIn > -1)
            {
                m_vecMovePos.x = m_controller.position.x + x * (1 + fIn);
                m_vecMovePos.y = m_controller.position.y;
                m_vecMovePos.z = m_controller.position.z + y * (1 + fIn);
            }

            m_TimeCheckTryFind.SetCheckPoint();
            // Time to cover the step at half the move speed, e.g. a 0.5-unit step at speed 2 gives
            // 0.5 s.
            m_fTryMoveTime = (m_vecMovePos - m_controller.position).magnitude / ((m_vecMovePos - m_controller.position).normalized * m_fMoveSpeed / 2).magnitude;
        }

        /// <summary>
        /// Flips the side and widens the next sweep. The new limit is the larger of twice the steps
        /// taken plus 2 and the base limit plus the steps taken, e.g. 16 steps give max(34, 32) =
        /// 34, and 34 steps then give 70.
        /// </summary>
        private void ChangeTryMoveDir()
        {
            m_uTryMoveDir = m_uTryMoveDir == "left" ? "right" : "left";
            m_uCurMaxTryMoveStep = Mathf.Max((m_uTryMoveStep * 2 + 2), m_uMaxTryMoveStep + m_uTryMoveStep);
            m_uTryMoveStep = 0;
        }

        /// <summary>
        /// Returns -1 when pos is clear of every locked neighbour other than this agent. Otherwise
        /// it returns, for the first overlapping neighbour, the overlap depth plus a 0.2 margin,
        /// e.g. radii 0.5 and 0.5 with centres 0.6 apart give 0.5 - 0.6 + 0.5 + 0.2 = 0.6.
        /// </summary>
        private float CheckInObstacle(Vector3 pos)
        {
            Agent[] rvoAgentArr = m_controller.rvoAgent.Neighbours;
            if (rvoAgentArr == null)
            {
                return -1;
            }

            for (var i = 0; i < rvoAgentArr.Length; i++)
            {
                if (i < rvoAgentArr.Length)
                {
                    var agent = rvoAgentArr[i];
                    if (agent != null && agent.locked && agent != m_controller.rvoAgent)
                    {
                        Vector3 diff = agent.position - pos;
                        if (diff.magnitude < m_controller.radius + agent.radius)
                        {
                            return (agent.radius - (agent.position - pos).magnitude + m_controller.radius + 0.2f);
                        }
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Checks whether heading toward the target along the dominant axis is open. It probes the
        /// points 0.8 and 1.5 units ahead along +x, -x, +z or -z, and returns false if either lies
        /// within the combined radius of any locked neighbour. A missing neighbour list counts as
        /// clear.
        /// </summary>
        private bool CanMoveToTar(Vector3 vecCurPos)
        {
            Agent[] rvoAgentArr = m_controller.rvoAgent.Neighbours;

            if (rvoAgentArr == null)
            {
                return true;
            }

            Vector3 direction;
            if (m_bXDirMove)
            {
                if (vecCurPos.x < m_vecTarPos.x)
                {
                    direction = new Vector3(1, 0, 0);
                }
                else
                {
                    direction = new Vector3(-1, 0, 0);
                }
            }
            else
            {
                if (vecCurPos.z < m_vecTarPos.z)
                {
                    direction = new Vector3(0, 0, 1);
                }
                else
                {
                    direction = new Vector3(0, 0, -1);
                }
            }

            for (var i = 0; i < rvoAgentArr.Length; i++)
            {
                if (i < rvoAgentArr.Length)
                {
                    var agent = rvoAgentArr[i];
                    if (agent != null && agent.locked)
                    {
                        float fDistance = 0.8f; //! 距目标的一步步长
                        Vector3 diff = agent.position - (vecCurPos + direction * fDistance);
                        if (diff.magnitude < m_controller.radius + agent.radius)
                        {
                            return false;
                        }
                        diff = agent.position - (vecCurPos + direction * 1.5f);
                        if (diff.magnitude < m_controller.radius + agent.radius)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Leaves any detour. It refreshes the target position (a dead or missing battle target
        /// keeps the old one), steers straight at it, restores the base step limit, clears the
        /// side, and restarts the progress check from the current position.
        /// </summary>
        private void ResetTryMove()
        {
            if (m_uType == 1)
            {
                if (m_battlerTarget != null && !m_battlerTarget.f_bIsDie)
                {
                    m_vecTarPos = m_battlerTarget.GetNearestPos(m_controller.position);
                }
            }
            else
            {
                m_vecTarPos = m_vecTarget;
            }
            m_vecMovePos = m_vecTarPos;
            m_uTryMoveStep = 0;
            m_uCurMaxTryMoveStep = m_uMaxTryMoveStep;
            m_uTryMoveDir = "None";
            m_bTryMove = false;
            m_bResumeNormalMove = false;
            m_bXDirMove = true;
            m_TimeCheckNotMove.SetCheckPoint();
            m_vecLastPos = m_controller.position;
        }

        #region IUpdateObserver implementation
        /// <summary>
        /// A missing or dead battle target skips the whole frame, so no Move is issued. Otherwise
        /// the controller always moves toward m_vecMovePos, and the attached visuals follow.
        /// </summary>
        public void OnUpdate()
        {
            if (m_uType == 1)
            {
                if (m_battlerTarget == null || m_battlerTarget.f_bIsDie)
                {
                    return;
                }
            }

            if (m_fMoveSpeed != m_Suffer.f_fMoveSpeed)
            {
                m_fMoveSpeed = m_Suffer.f_fMoveSpeed;
            }

            float fMoveSpeed = m_fMoveSpeed;
            m_controller.maxSpeed = m_fMoveSpeed;

            // Once 2 s have passed since the resume timer was last set, the detour state is
            // cleared.
            if (m_bResumeNormalMove)
            {
                if (m_TimeCheckResumeMove.GetElapse() >= 2.0f)
                {
                    ResetTryMove();
                }
            }

            if (!m_bTryMove)
            {
                if (m_uType == 1)
                {
                    if (m_battlerTarget != null)
                    {
                        m_vecTarPos = m_battlerTarget.GetNearestPos(m_controller.position);
                    }
                }
                else
                {
                    m_vecTarPos = m_vecTarget;
                }
                m_vecMovePos = m_vecTarPos;

                // Every 0.2 s, movement of less than 0.13 units since the last check counts as
                // stuck and starts a try-move in this same frame. Otherwise the resume timer
                // restarts.
                if (m_TimeCheckNotMove.GetElapse() >= 0.2f)
                {
                    Vector3 offset = m_vecLastPos - m_controller.position;
                    if (offset.magnitude < 0.13f)
                    {
                        m_bResumeNormalMove = false;
                        CulateMovePoint();
                        m_bTryMove = true;
                    }
                    else if (!m_bTryMove)
                    {
                        m_TimeCheckResumeMove.SetCheckPoint();
                        m_bResumeNormalMove = true;
                    }
                    m_vecLastPos = m_controller.position;
                    m_TimeCheckNotMove.SetCheckPoint();
                }
            }

            if (m_bTryMove)
            {
                // Every 0.15 s while detouring, a clear way ahead ends the try-move and steers
                // back at the target.
                if (m_TimeCheckCanMoveToTar.GetElapse() >= m_fCheckCanMoveToTarTime)
                {
                    if (CanMoveToTar(m_controller.position))
                    {
                        m_vecMovePos = m_vecTarPos;
                        m_bTryMove = false;
                    }
                    m_TimeCheckCanMoveToTar.SetCheckPoint();
                }

                bool bChangeTryMove = false;
                if (m_TimeCheckTryFind.GetElapse() > m_fTryMoveTime + 0.15f)
                {
                    bChangeTryMove = true;
                }

                Vector3 offset = m_vecMovePos - m_controller.position;
                // Within 0.2 units of the sidestep point, the next point is placed on the same
                // side. A step that overran its time flips the side first.
                if (offset.magnitude < 0.2f)
                {
                    CulateMovePoint();
                }
                else if (bChangeTryMove)
                {
                    ChangeTryMoveDir();
                    CulateMovePoint();
                }
            }
            
            // Move gets the unit direction times the speed, plus the height of the graph chosen at
            // reset beneath the unit.
            Vector3 vecSuitGraphPos = AstarPath.active.GetSuitGraphPostion(m_controller.position, m_uGraphIndex);
            Vector3 vecCurDic = m_vecMovePos - m_controller.position;

            m_controller.Move(vecCurDic.normalized * fMoveSpeed, vecSuitGraphPos.y);

            CSCharacter lCharacter = m_Suffer as CSCharacter;
            if (lCharacter != null)
            {
                if (lCharacter.f_gShadow != null)
                {
                    // Sky units' shadows sit on FloorGraph beneath them, and other units' shadows
                    // sit 0.1 above the unit.
                    if (m_bSky)
                    {
                        lCharacter.f_gShadow.transform.position = AstarPath.active.GetSuitGraphPostion(m_controller.position,
                            "FloorGraph") + Vector3.up * 0.1f;
                    }
                    else
                    {
                        lCharacter.f_gShadow.transform.position = m_controller.position + Vector3.up * 0.1f;
                    }
                }
            }

            // Forts update the player or enemy fort sign on the minimap, and characters update
            // their own sign.
            if (m_Suffer as CSFort != null)
            {
                if (m_Suffer.f_bIsPlayer)
                {
                    SCR_MiniMapController._instance.UpdateSoldierSign(SCR_MiniMapController._instance._playerFortMap,
                        m_Suffer.f_position);
                }
                else
                {
                    SCR_MiniMapController._instance.UpdateSoldierSign(SCR_MiniMapController._instance._enemyFortMap,
                        m_Suffer.f_position);
                }
            }

            if (lCharacter != null)
            {
                if (lCharacter._characterMapSign != null)
                {
                    SCR_MiniMapController._instance.UpdateSoldierSign(lCharacter._characterMapSign.transform,
                        lCharacter.f_position);
                }
            }

            if (lCharacter != null)
            {
                if (lCharacter.f_goShield != null)
                {
                    // The shield and the blood bar are both held one radius above the character's
                    // position.
                    lCharacter.f_goShield.transform.position = lCharacter.f_position + lCharacter.f_fRadius * Vector3.up;
                }
            }

            if (lCharacter != null)
            {
                if (lCharacter.f_goBlood != null)
                {
                    lCharacter.f_goBlood.transform.position = lCharacter.f_position + lCharacter.f_fRadius * Vector3.up;
                }
            }

        }
        #endregion

        /// <summary>
        /// Sets the controller's bIslocked flag only while the action state is eAS_Move, and does
        /// nothing before a controller exists.
        /// </summary>
        public void Setlocked(EActionState eActionState)
        {
            if (m_controller == null)
            {
                return;
            }
            if (eActionState == EActionState.eAS_Move)
            {
                m_controller.bIslocked = true;
            }
            else
            {
                m_controller.bIslocked = false;
            }
        }

        public void SetRVOState(bool bRvoState)
        {
            var character = m_Suffer as CSCharacter;
            if (character != null)
            {
                if (character.f_bLog)
                {
                    Debug.Log(m_Suffer.f_uEntityId + " SetRVOState " + bRvoState);
                }
            }
            m_controller.enabled = bRvoState;
        }

        /// <summary>
        /// Unlocks the controller and clears the detour state on every call. It registers with
        /// CSUpdateMgr only on the first call since the last StopMove, and passing false skips
        /// registration but still marks the object as moving.
        /// </summary>
        public void ResumeMove(bool bRegisterUpdate = true)
        {
            m_controller.locked = false;
            m_controller.lockWhenNotMoving = true;
            m_controller.bMove = true;

            ResetTryMove();

            if (m_bMove)
            {
                return;
            }
            if (bRegisterUpdate)
            {
                CSUpdateMgr.RegisterUpdate(this);
            }
            m_bMove = true;
        }

        /// <summary>
        /// Always locks the controller, but unregisters only if the object is currently marked as
        /// moving.
        /// </summary>
        public void StopMove(bool bUnRegistUpdate = true)
        {
            m_controller.lockWhenNotMoving = false;
            m_controller.locked = true;
            m_controller.bMove = false;

            if (!m_bMove)
            {
                return;
            }
            if (bUnRegistUpdate)
            {
                CSUpdateMgr.UnRegisterUpdate(this);
            }
            m_bMove = false;
        }

        /// <summary>
        /// Switches to chasing a sufferer, and ResetTryMove aims at its nearest point. A null or
        /// dead target makes OnUpdate return early until a live one is set.
        /// </summary>
        public CSBaseSufferer f_battlerTarget
        {
            set
            {
                m_battlerTarget = value;
                m_uType = 1;

                if( m_battlerTarget != null && !m_battlerTarget.f_bIsDie )
                {
                    m_vecMovePos = m_battlerTarget.GetNearestPos(m_controller.position);
                }

                ResetTryMove();
            }
        }

        /// <summary>
        /// Switches to a fixed destination and drops any detour.
        /// </summary>
        public Vector3 f_vecTarget
        {
            set
            {
                m_vecTarget = value;
                m_uType = 2;
                m_vecMovePos = m_vecTarget;
                ResetTryMove();
            }
        }

        public int f_uGraphMask
        {
            get { return m_uGraphMask; }
            set { m_uGraphMask = value; }
        }

        public bool f_bIslocked
        {
            get { return m_controller.locked; }
        }

        public Quaternion f_Dir
        {
            get { return m_controller.f_Dir; }
            set { m_controller.f_Dir = value; }
        }

        public bool f_bSetRotation
        {
            set { m_controller.f_bSetRotation = true; }
        }

        /// <summary>
        /// Returns the point currently steered at, which during a try-move is the sidestep point
        /// rather than the target.
        /// </summary>
        public Vector3 f_vecTarPos
        {
            get { return m_vecMovePos; }
        }


    }
}
