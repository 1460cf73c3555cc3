/*
 * Runs one battle between a player CSTeam and an enemy CSTeam through one lazily created instance
 * reached by f_instance. Scene assets are pushed in first through the write-only properties: graph
 * bytes, model names, light probes and lightmaps. InitBattleMgr, or the lighter
 * LoginSceneInitBattleMgr, then builds pathfinding, lighting, ground, buildings, neutral walls and
 * monsters from the current field's battlefield config. Most public methods pick a team from a
 * bool and forward to that team or its fort, so they assume an init call has already created the
 * teams. A private tick manager drives timed work such as the parachute reinforcement drop, and it
 * is registered only while f_bGameStart is true.
 */
#region using

using Pathfinding;
using Pathfinding.RVO;
using System;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding.Serialization;

#endregion

using GameLogic.Config;
using GameLogic.ConcretEntity.Building;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.Framework;
using GameLogic.ConcretEntity.Character;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Team;
using GameLogic.UI.Demo2Scene;
using GameLogic.UI.Demo2Scene.Guide;
using GameEngine.Tick;
using GameLogic.Common;
using GameLogic.SuperMan;
using GameEngine.Pool;
using GameLogic.Gm;
using GameLogic.Fb;
using GameLogic.Scene.BattleScene.Tech;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.Fight.Sufferer;
using GameLogic.Engine.ActionLimit;
using GameLogic.Fight.MagicOp.MOP;
using GameLogic.ConcretEntity.Building.Wall;
using GameLogic.ConcretEntity.Effect;
using GameLogic.Scene.BattleScene.RefreshSoldiers;
using GameLogic.Scene;
using GameLogic.Guide;
using GameLogic.Config.MultiLevelMatEffect;

namespace GameLogic.Scene.BattleScene
{
    /// <summary>
    /// 战斗管理器
    /// </summary>
    class CSBattleMgr
    {
        #region 变量

        /// <summary>
        /// Backing field for f_instance. The constructor is private, so the instance is created
        /// only there, on first read.
        /// </summary>
        private static CSBattleMgr ms_instance;

        /// <summary>
        /// Taken from the "RvoSimulator" prefab in InitPathFinding and exposed through
        /// f_rvoSimulator.
        /// </summary>
        private RVOSimulator m_rvoSimulator;

        /// <summary>
        /// Camera found by the "HPCamera" tag in InitBattleMgr. Its culling mask is narrowed to
        /// layer 23 there.
        /// </summary>
        private Camera m_cam;

        /// <summary>
        /// Both teams are recreated by each init call and set to null by ClearBattleMgr. Many
        /// methods below dereference them without a null check.
        /// </summary>
        private CSTeam m_playerTeam;            //我方
        private CSTeam m_enemyTeam;             //敌方
        public static bool m_isBackgroundBlack = false;      //背景是否变暗
        public static bool m_isCameraExposure = false;      //相机强曝光   
        public static bool ms_bShowEnemyInfo = false;
        public static bool ms_bCanAddSystemHero = false;    //是否同屏存在OpenProctorBattleFieldId 或者 OpenSystemHeroBattleFieldId，为true，则可以添加系统英雄; false，则不能
        /// <summary>
        /// Created once in the constructor, so it survives re-initialisation. RegisterTick and
        /// UnRegisterTick add and remove ticks here. f_bGameStart hooks it into SCR_TickMgr or
        /// takes it out.
        /// </summary>
        private CSTickMgr m_tickMgr;
        /// <summary>
        /// 场景配置的文件
        /// </summary>
        private TextAsset m_textScene;
        /// <summary>
        /// 光照贴图
        /// </summary>
        private LightProbes m_lightPro;
        /// <summary>
        /// Each entry i becomes lightmapFar of scene lightmap i in InitPathFinding. It must be set
        /// before init and must have no more entries than the scene has lightmaps, or the indexing
        /// there goes out of range.
        /// </summary>
        private Texture2D[] m_lightmapsTexture2D;

        private GameObject m_goGround;              //场景地面
        /// <summary>
        /// Stays null when CreateSceneEffect returns early for the "test" and "boss" fields.
        /// </summary>
        private GameObject m_objSceneEffect;              //场景特效

        /// <summary>
        /// Slots 0 and 2 hold enemy-team walls and slots 1 and 3 hold player-team walls.
        /// SetNeutrality swaps within the pairs (0,1) and (2,3). Each pair shares one spot, left or
        /// right of the fort.
        /// </summary>
        private List<CSBaseSufferer> m_lstNeutrality = null;                //中立单位，中间的墙,4个

        /// <summary>
        /// Written through f_uObjCount so that every change is mirrored to CSDll2Unity.
        /// InitBattleMgr resets the field directly.
        /// </summary>
        private int m_uObjCount;                    //活动的对象数
        private bool m_bGameStart;                  //游戏开始则为true，结束则为false
        //特殊需求 自动摆放兵
        private bool m_bAutoArmsBtn;                //自动摆放兵

        /// <summary>
        /// This and the next three values are read by key from CSBattleValueCfg in InitBattleMgr.
        /// They are exposed read-only through the f_u* properties.
        /// </summary>
        private int m_uRestTime;
        private int m_uCanRestTime;
        private int m_uRestAddMp;
        private int m_uRestAddMpChange;
        /// <summary>
        /// Reset to false in InitBattleMgr. Otherwise it changes only through f_bIsRestTime.
        /// </summary>
        private bool m_bIsRestTime;
        private bool m_bCanRestMove;
        private bool m_bUseTechGM;
        /// <summary>
        /// Setting this to true through f_bGameOver also stops wireframe creation. InitBattleMgr
        /// writes the field directly, which skips that side effect.
        /// </summary>
        private bool m_bGameOver;
        private bool m_bAwardOver;
        private bool m_bLastBattleIsWin;

        /// <summary>
        /// Held in a field and reused by GetFloorHeight, which overwrites its graphMask on every
        /// call.
        /// </summary>
        private Pathfinding.NNConstraint m_nn = Pathfinding.NNConstraint.Default;	

        // 地图场景模型名
        private string m_sSceneModelName;
        // 地图地面模型名
        private string m_sGroundModelName;
        // 天空背景模型名
        private string m_sSkyModelName = "";

        /// <summary>
        /// Non-null while a reinforcement drop is running. CreateReinforceSoldier starts a new tick
        /// only when this is null. It is cleared when the drop count reaches zero or when
        /// f_bGameStart is set to false.
        /// </summary>
        private CSTick m_tickReinforce = null;
        /// <summary>
        /// X centre of the drop area. It is captured by GetBattlePosX only when a new drop run
        /// starts.
        /// </summary>
        private float m_ReinforceX = 0;
        /// <summary>
        /// Models still to drop. CreateSoldier decrements it once per tick and stops the tick when
        /// it reaches 0.
        /// </summary>
        private int m_ReinforceNum;
        private string m_ReinforceName;
        private Vector3 m_ReinforcePos;
        private Vector3 m_ReinforceScale;

        /// <summary>
        /// Filled by StrToArr from the rest-expression string config in InitBattleMgr.
        /// </summary>
        private string[] m_arrRestSpName = null;

        /// <summary>
        /// Client data value read once in InitBattleMgr and returned unchanged by f_sHPBarSetState.
        /// </summary>
        private string m_sHPBarSetState;
        private bool m_bIsWin;
        #endregion

        /// <summary>
        /// Only f_instance calls this, so the tick manager is created exactly once per process.
        /// </summary>
        private CSBattleMgr()
        {
            m_tickMgr = new CSTickMgr();
        }

        /// <summary>
        /// Static, so it works before any instance exists and is not reset by the init calls.
        /// </summary>
        public static void SetCanAddSystemHero(bool bHasSystemHero)
        {
            ms_bCanAddSystemHero = bHasSystemHero;
        }

        /// <summary>
        /// The bytes are deserialized as A* graph data inside InitPathFinding, so this must be set
        /// before either init call.
        /// </summary>
        public TextAsset f_textScene
        {
            set { m_textScene = value; }
        }

        // 地图场景模型名
        public string f_sSceneModelName
        {
            set { m_sSceneModelName = value; }
        }

        // 地图地面模型名
        public string f_sGroundModelName
        {
            set { m_sGroundModelName = value; }
        }

        /// <summary>
        /// Left empty by default. ShowFortBirth creates a sky object only when this is non-empty.
        /// </summary>
        public string f_sSkyModels
        {
            set { m_sSkyModelName = value; }
        }
        /// <summary>
        /// Assigned to LightmapSettings.lightProbes in InitPathFinding.
        /// </summary>
        public LightProbes f_lightProe
        {
            set { m_lightPro = value; }
        }
        public Texture2D[] f_lightmapsTexture2D
        {
            set { m_lightmapsTexture2D = value; }
        }

        /// <summary>
        /// Null until an init call creates the list.
        /// </summary>
        public List<CSBaseSufferer> f_lstNeutrality {
            get { return m_lstNeutrality; }
        }

        public bool f_bIsRestTime
        {
            get { return m_bIsRestTime; }
            set { m_bIsRestTime = value; }
        }

        public int f_uRestTime
        {
            get { return m_uRestTime; }
        }

        public int f_uCanRestTime
        {
            get { return m_uCanRestTime; }
        }

        public int f_uRestAddMp
        {
            get { return m_uRestAddMp; }
        }

        public int f_uRestAddMpChange
        {
            get { return m_uRestAddMpChange; }
        }
        public bool f_bUseTechGM
        {
            get { return m_bUseTechGM; }
            set { m_bUseTechGM = value; }
        }
        public bool f_bCanRestMove
        {
            get { return m_bCanRestMove; }
            set { m_bCanRestMove = value; }
        }

        public string[] f_arrRestSpName
        {
            get { return m_arrRestSpName; }
        }
        public bool f_bGameOver
        {
            get { return m_bGameOver; }
            // Only a true value has a side effect. Setting false does not restart wireframe
            // creation.
            set
            {
                m_bGameOver = value;
                if (m_bGameOver)
                {
                    CSSoldierClickGuide.StopCreateWireFrame();
                }
            }
        }

        public bool f_bAwardOver
        {
            get { return m_bAwardOver; }
            set { m_bAwardOver = value; }
        }

        public bool f_bLastBattleIsWin
        {
            get { return m_bLastBattleIsWin; }
            set { m_bLastBattleIsWin = value; }
        }

        public bool f_bIsWin
        {
            get { return m_bIsWin; }
            set { m_bIsWin = value; }
        }

        /// <summary>
        /// Chooses whether the main camera's Animation runs based on the current field id. For
        /// "test" and "boss" it disables the animation and returns before any effect object is
        /// created. Any other id enables the animation and spawns the "SceneEffect" prefab. The
        /// main camera must have an Animation component, because GetComponent's result is used
        /// directly.
        /// </summary>
        public void CreateSceneEffect()
        {
            switch (CSSceneMgr.f_sCurFieldId)
            {
                case "test":
                case "boss":
                    Camera.main.GetComponent<Animation>().enabled = false;
                    return;

                default:
                    Camera.main.GetComponent<Animation>().enabled = true;
                    break;
            }
            m_objSceneEffect = CSPrefabMgr.CreateGameObject("SceneEffect");
            m_objSceneEffect.transform.localPosition = m_objSceneEffect.transform.localPosition;
            m_objSceneEffect.transform.localRotation = m_objSceneEffect.transform.localRotation;
        }

        /// <summary>
        /// Returns the effect to the pool when one was created. After an early return in
        /// CreateSceneEffect there is nothing to despawn.
        /// </summary>
        public void DestroySceneEffect()
        {
            if (m_objSceneEffect != null)
            {
                GameEngine.Pool.CSPoolManager.Despawn(m_objSceneEffect);
            }
        }
        #region 外部事件

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitBattleMgr()
        {
            // The flags are reset through their fields, not their properties, so the f_bGameOver
            // side effect does not run here.
            CSFbItemAward._isGiveReward = false;
            m_bGameOver = false;
            m_bAwardOver = false;
            m_bLastBattleIsWin = false;
            // 1 << 23 equals 8388608, a mask with only layer 23 set, so this camera renders only
            // that layer.
            m_cam = GameObject.FindGameObjectWithTag("HPCamera").GetComponent<Camera>();
            m_cam.cullingMask = 1 << 23;

            // Written through the field, so CSDll2Unity.SetObjCount is not called for this reset.
            m_uObjCount = 0;

            // Runs first because it needs m_lightmapsTexture2D, m_lightPro and m_textScene already
            // set. It also makes the graphs ready before buildings are placed.
            InitPathFinding();

            CSSuperMan superman = new CSSuperMan();

            superman.f_bIsDie = false;

            // The player team is built with true and the enemy team with false. Both are
            // constructed before either Init call, because each Init receives the other team as
            // its opponent.
            m_playerTeam = new CSTeam(true);
            m_enemyTeam = new CSTeam(false);

            m_playerTeam.Init(m_enemyTeam);
            m_enemyTeam.Init(m_playerTeam);

            // Needs both teams, so it must follow their creation.
            ResetPVPRestSoldierNum();

            // Recreated empty before InitBuilding, because CreateNeutralityWall fills it with Add
            // while it has fewer than 4 entries.
            m_lstNeutrality = new List<CSBaseSufferer>();
            // Order matters: scene effect, then ground, then buildings. InitBuilding also creates
            // monsters and neutral walls into the teams made above. Fort tech state is cleared
            // next, and finally soldier prefabs are created for the current field.
            CreateSceneEffect();
            InitSceneGround();
            InitBuilding();
            CSBaseFortTech.ClearTechState();
            GameLogic.Scene.BattleScene.CSCreateSoliderPrefab.f_instance.CreateSoliderPrefab(CSSceneMgr.f_sCurFieldId);

            m_bIsRestTime = false;
            // Each lookup uses the config's "num" value for its named key. The four results feed
            // the read-only rest properties.
            m_uRestTime = CSBattleValueCfg.GetData("中场休息时间").num;
            m_uCanRestTime = CSBattleValueCfg.GetData("中场休息间隔").num;
            m_uRestAddMp = CSBattleValueCfg.GetData("中场增加魔法基值").num;
            m_uRestAddMpChange = CSBattleValueCfg.GetData("中场增加魔法差值").num;

            // StrToArr drops the first and last characters before splitting, so the config string
            // is expected to be wrapped, for example "[a,b]".
            m_arrRestSpName = StrToArr(CSBattleStrValueCfg.GetData("中场休息表情").Value);

            m_sHPBarSetState = GameLogic.Framework.I_Unity2Dll.RetClientDataInfo("血条设置");
        }
        /// <summary>
        /// 每次战后重置下小兵、DiggerNums、EconomyCardNums的数据
        /// </summary>
        public void LoginSceneInitBattleMgr(int uOpenShow)
        {
            // Lighter setup for the login scene. It skips the HP camera, flag resets, scene
            // effect, tech reset and rest config, and sets only pathfinding, teams, ground and,
            // optionally, buildings.
            InitPathFinding();
            CSSuperMan superman = new CSSuperMan();
            m_playerTeam = new CSTeam(true);
            m_enemyTeam = new CSTeam(false);
            m_playerTeam.Init(m_enemyTeam);
            m_enemyTeam.Init(m_playerTeam);
            m_lstNeutrality = new List<CSBaseSufferer>();
            InitSceneGround();
            // Only the value 1 builds buildings, with bIsBattleShow true. Any other value leaves
            // ground but no buildings or monsters, because InitMonster is reached only through
            // InitBuilding.
            if (uOpenShow == 1)
            {
                InitBuilding(true);
            }
            // Applies anti-aliasing for the current multi-level effect complexity level.
            SCR_AntiAliasingSelection.SetAntiAliasing(CSMultiLevelMatEffect.f_CurEffectComplexLevel);
        }
        /// <summary>
        /// 清除
        /// </summary>
        public void ClearBattleMgr()
        {
            // Each team is cleared and then set to null. The null checks make repeated calls
            // harmless. The neutral wall list, scene effect and tick manager are not touched here.
            if (m_playerTeam != null)
            {
                m_playerTeam.ClearTeam();
                m_playerTeam = null;

            }
            if (m_enemyTeam != null)
            {
                m_enemyTeam.ClearTeam();
                m_enemyTeam = null;
            }

        }
        private void InitPathFinding()
        {
            // AstarPath.active is used below, so an active AstarPath must exist once this prefab
            // has been created.
            CSPrefabMgr.CreateGameObject("APathFinding");
            GameObject goRvoSimulator = CSPrefabMgr.CreateGameObject("RvoSimulator");
            m_rvoSimulator = goRvoSimulator.GetComponent<RVOSimulator>();

            // 光照贴图
            LightmapSettings.lightProbes = m_lightPro;
            // The newly allocated array is replaced at once by LightmapSettings.lightmaps. The
            // loop then indexes that array with the indexes of m_lightmapsTexture2D.
            LightmapData[] lightdata = new LightmapData[LightmapSettings.lightmaps.Length];
            lightdata = LightmapSettings.lightmaps;
            for (int i = 0; i < m_lightmapsTexture2D.Length; i++)
            {
                lightdata[i].lightmapFar = m_lightmapsTexture2D[i];
            }
            // Assigned back to LightmapSettings.lightmaps so that the new far maps are applied.
            LightmapSettings.lightmaps = lightdata;

            //加载物理导航Graph
            AstarPath.active.AddWorkItem (new AstarPath.AstarWorkItem (delegate (bool force) {
				// Reads graph data from m_textScene. If OpenDeserialize fails, the existing graphs
				// are left unchanged.
				AstarSerializer example01 = new AstarSerializer (AstarPath.active.astarData);
				if (example01.OpenDeserialize (m_textScene.bytes)) {
					AstarPath.active.astarData.DeserializeGraphsPart (example01);
					example01.CloseDeserialize ();
				}
				// Returning true marks the work item as complete, so it runs only once.
				return true;
			}));
            // Forces queued work items to run now, so the graphs exist before buildings are placed
            // and GetFloorHeight queries them.
            AstarPath.active.FlushWorkItems();
        }

        private void InitSceneGround()
        {
            // The ground model is the root at the world origin, and the scene model is parented
            // under it.
            m_goGround = CSPrefabMgr.CreateGameObject(m_sGroundModelName);
            GameObject sceneModel = CSPrefabMgr.CreateGameObject(m_sSceneModelName);
            sceneModel.transform.parent = m_goGround.transform;
            m_goGround.transform.position = Vector3.zero;
            if (CSSceneMgr.ms_bDebug)
            {
                Debug.LogError("BattleMgr InitSceneGround 1：" + sceneModel);
            }
        }

        public Vector3 RetHaciendaPos()
        {
            return m_playerTeam.f_vecHaciendaPos;
        }
        private void ResetPVPRestSoldierNum(){
            m_playerTeam.ResetPVPRestSoldierNum();
            m_enemyTeam.ResetPVPRestSoldierNum();
        }

        /// <summary>
        /// Walks every battlefield config row for the current field. Rows with an empty building
        /// name are skipped, and the "堡垒" row creates the four neutral walls at its position. Every
        /// other building goes to the player team or the enemy team by f_bIsPlayer. Monsters are
        /// created afterwards from the same rows.
        /// </summary>
        private void InitBuilding(bool bIsBattleShow=false)
        {
            List<CSBattlefieldCfg> buildingList = CSBattlefieldCfg.GetData(CSSceneMgr.f_sCurFieldId);

            foreach (CSBattlefieldCfg data in buildingList)
            {
                if (data.f_sBuildingName.Length == 0)
                {
                    continue;
                }
                else if (data.f_sBuildingName == "堡垒")
                {
                    CreateNeutralityWalls(data.f_vec3Pos);
                }
                else if (data.f_bIsPlayer)
                {
                    m_playerTeam.CreateBuilding(data,bIsBattleShow);
                }
                else
                {
                    m_enemyTeam.CreateBuilding(data,bIsBattleShow);
                }
            }
            // f_instance is the same object as this, because only f_instance constructs the class.
            f_instance.InitMonster();
        }
        //创建中立的中间墙体
        private void CreateNeutralityWalls(Vector3 vecPos)
        {
            // Two visual slots: index 0 receives the left visual and index 1 the right, both set
            // in CreateNeutralityWall.
            CSWall.neutralWalls = new GameObject[2];
            // These entries stay null. Each one is passed by value, so the out argument inside
            // CreateNeutralityWall assigns only that method's parameter.
            GameObject[] CSWallGameObjects = new GameObject[4];
            CSWall[] CSWalls = new CSWall[4];
            // Trace: i=0 is an enemy wall at vecPos + (-6, 0, -0.5) and i=1 is a player wall at
            // the same spot, because i > 1 is false there. i=2 is an enemy wall at vecPos + (6, 0,
            // 0.5) and i=3 is a player wall at that spot. Walls are created in order 0 to 3, so
            // list index matches uIndex.
            for (int i = 0; i < 4; i++)
            {
                if (i % 2 == 0)
                {
                    Vector3 pos = i > 0 ? vecPos + Vector3.forward * 0.5f + Vector3.right * 6 : 
                        vecPos + Vector3.back * 0.5f + Vector3.left * 6;
                    CSWalls[i] = CreateNeutralityWall(CSWallGameObjects[i], pos,m_enemyTeam, i, true);
                }
                else
                {
                    Vector3 pos = i > 1? vecPos + Vector3.forward * 0.5f + Vector3.right * 6 :
                        vecPos + Vector3.back * 0.5f + Vector3.left * 6;
                    CSWalls[i] = CreateNeutralityWall(CSWallGameObjects[i], pos, f_playerTeam, i, true);
                }
            }
        }

        /// <summary>
        /// 创建墙
        /// </summary>
        /// <param name="goWall"></param>
        /// <param name="vecPos"></param>
        /// <param name="team"></param>
        /// <param name="uIndex"></param>
        /// <param name="bIsNeutrality"></param>
        /// <returns></returns>
        private CSWall CreateNeutralityWall(GameObject goWall, Vector3 vecPos,CSTeam team,int uIndex, bool bIsNeutrality = false)
        {
            // The out argument replaces whatever goWall was passed in, including null from
            // SetNeutrality.
            CSWall wall = CSPrefabMgr.CreateWall(out goWall, vecPos, null, team, -1F, 30F, 0);
            // With 4 entries already present, this is a replacement from SetNeutrality and the
            // slot is overwritten. During first creation the list grows from 0 to 3, so Add lands
            // at index uIndex.
            if (m_lstNeutrality.Count == 4)
            {
                m_lstNeutrality[uIndex] = wall;
            }
            else
            {
                m_lstNeutrality.Add(wall);
            }

            // Replacement walls from SetNeutrality pass false and are activated here. Initial
            // walls pass true and are not activated here. Instead, slots 0 and 3, one per spot,
            // each get a "NeutralWall" visual rotated 90 degrees about y.
            if (!bIsNeutrality)
            {
                goWall.SetActive(true);
            }
            else if(uIndex==0)
            {
                GameObject neutrality = CSPrefabMgr.CreateGameObject("NeutralWall");
                neutrality.transform.position = vecPos;
                neutrality.transform.Rotate(new Vector3(0, 90, 0));
                CSWall.neutralWalls[0] = neutrality;
            }else if(uIndex==3){
                GameObject neutrality = CSPrefabMgr.CreateGameObject("NeutralWall");
                neutrality.transform.position = vecPos;
                neutrality.transform.Rotate(new Vector3(0, 90, 0));           
                CSWall.neutralWalls[1] = neutrality;
            }
            // Added to the team's floor members, so the team's logic and GetBattlePosX see the
            // wall like any floor unit.
            team.f_lstFloorMembers.Add(wall);

            // A fresh, empty danger grid list is passed, so the wall starts with no danger cells.
            List<CSTeamMeshGridList> dangerMeshGridList = new List<CSTeamMeshGridList>();
            wall.InitMeshInfo(team.f_floorMeshGridList, dangerMeshGridList);

            return wall;
        }

        /// <summary>
        /// 展示要塞出生
        /// </summary>
        public void ShowFortBirth()
        {
            // The sky object is created only for a non-empty model name. Each call creates another
            // one.
            if (m_sSkyModelName.Length != 0)
            {
                CSPrefabMgr.CreateGameObject(m_sSkyModelName);
            }
            // A team with no fort is skipped. This null check is repeated for each team here and
            // in ShowFort.
            if (m_playerTeam.f_fort != null)
            {
                m_playerTeam.f_fort.ShowFortBirth();
            }
            if (m_enemyTeam.f_fort != null)
            {
                m_enemyTeam.f_fort.ShowFortBirth();
            }
        }

        public void ShowFort()
        {
            if (m_playerTeam.f_fort != null)
            {
                m_playerTeam.f_fort.ShowFort();
            }
            if (m_enemyTeam.f_fort != null)
            {
                m_enemyTeam.f_fort.ShowFort();
            }
        }

        /// <summary>
        /// 初始化矿工
        /// </summary>
        public void InitCollect()
        {
            // Skipped in the "autoTest" field and when the account has no initial farmer entry.
            // The farmer count is the tech value for that level cast to int, so a value of 3.9
            // gives 3 farmers. They are recruited for the player at the origin with the default
            // flags.
            if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("初始农民") && (CSSceneMgr.f_sCurFieldId != "autoTest"))
            {
                string sFarmerLevel = SCR_AccountDataMgr.f_dicUserFinalOwn["初始农民"];
                int uFarmerNum = (int)(CSTechnologyCfg.GetData(sFarmerLevel).f_fValue);
                RecruitSoldiers("采矿兵", uFarmerNum, Vector3.zero);
            }
        }

        public void InitBuff()
        {
            m_playerTeam.InitBuff();
            m_enemyTeam.InitBuff();
        }

        /// <summary>
        /// Reads the same battlefield rows as InitBuilding, so one row can yield both a building
        /// and a monster. Rows with an empty monster name are skipped.
        /// </summary>
        public void InitMonster()
        {
            List<CSBattlefieldCfg> buildingList = CSBattlefieldCfg.GetData(CSSceneMgr.f_sCurFieldId);

            foreach (CSBattlefieldCfg data in buildingList)
            {
                if (data.f_sMonsterName.Length == 0)
                {
                    continue;
                }
                if (data.f_bIsPlayer)
                {
                    m_playerTeam.CreateMonster(data);
                }
                else
                {
                    m_enemyTeam.CreateMonster(data);
                }
            }
        }
        public void ResetDeath(string sModelName, bool bPlayer)
        {
            CSTeam tmpTeam = bPlayer ? m_playerTeam : m_enemyTeam;
            tmpTeam.ResetDeath(sModelName);
        }
        public List<string> RetEnemyDeath()
        {
            return m_enemyTeam.f_dictDeath;
        }
        /// <summary>
        /// Counts the entries in the enemy team's f_dictDeath list.
        /// </summary>
        public int RetKillEnemyCount()
        {
            return m_enemyTeam.f_dictDeath.Count;
        }
        /// <summary>
        /// 释放技能
        /// </summary>
        /// <param name="sSkillName"></param>
        public bool DoSkill(string sSkillName, bool bPlayer = true)
        {
            // Returns true even when the chosen team has no fort and nothing was cast.
            if (bPlayer)
            {
                if (m_playerTeam.f_fort != null)
                {
                    m_playerTeam.DoSkill(sSkillName);
                }
            }
            else
            {
                if (m_enemyTeam.f_fort != null)
                {
                    m_enemyTeam.DoSkill(sSkillName);
                }
            }
            return true;
        }

        public void DoPassiveSkill(string sSkillName,string sHeroName,bool bPlayer=true)
        {
            // Only the player side is handled. A false bPlayer, or a null player team, does
            // nothing.
            if (bPlayer&&(m_playerTeam != null))
            {
                m_playerTeam.DoPassiveSkill(sSkillName,sHeroName);
            }
        }

        /// <summary>
        /// 战斗中科技升级
        /// </summary>
        /// <param name="bPlayer"></param>
        public void TechUpgrade(bool bPlayer = true)
        {
            if (bPlayer)
            {
                m_playerTeam.TechUpgrade();
            }
            else
            {
                m_enemyTeam.TechUpgrade();
            }
        }

        /// <summary>
        /// Picks the team and forwards everything. The team method receives bAddPopulation before
        /// bIsAddFortPos, the reverse of this method's parameter order.
        /// </summary>
        public List<CSCharacter> RecruitSoldiers(string sSoldierName, int uCount, Vector3 pos, bool bPlayer = true, bool bIsAddFortPos = true
            , bool bAddPopulation = true, bool bIsBattery = false, bool bRefreshWave = false, int uWaveIndex = 0,float fDataScale = 1f,bool bBattleShow =false,bool bShowSoldierName=false)
        {
            CSTeam tmpTeam = bPlayer ? m_playerTeam : m_enemyTeam;

            return tmpTeam.RecruitSoldiers(sSoldierName, uCount, pos, bPlayer, bAddPopulation, bIsAddFortPos, bIsBattery,
                bRefreshWave, uWaveIndex,fDataScale,bBattleShow,bShowSoldierName);
        }

        /// <summary>
        /// Always recruits for the player team.
        /// </summary>
        public CSCharacter RecruitSkeletonSoldiers(string sSoldierName, int uCount, Vector3 pos)
        {
            return m_playerTeam.RecruitSkeletonSoliders(sSoldierName, uCount, pos);
        }

        public List<CSCharacter> RecruitFissionSoldiers(string sSoldierName, int uCount, Vector3 pos,bool bPlayer = true, bool bAddPopulation = true)
        {
            CSTeam tmpTeam = bPlayer ? m_playerTeam : m_enemyTeam;
            return tmpTeam.RecruitFissionSoldiers(sSoldierName,uCount,pos,bPlayer,bAddPopulation);
        }

        public CSCharacter RecruitDiggerSoldiers(string sSoldierName, int uCount, Vector3 pos, bool bPlayer = true)
        {
            CSTeam tmpTeam = bPlayer ? m_playerTeam : m_enemyTeam;
            return tmpTeam.RecruitDiggerSoldiers(sSoldierName, uCount, pos, bPlayer);
        }

        public List<CSCharacter> RecruitSoldiers(CSBullet bullet)
        {
            // The team is chosen from the bullet owner's side, not from a parameter.
            bool bPlayer = bullet.owner.f_bIsPlayer;
            CSTeam tmpTeam = bPlayer ? m_playerTeam : m_enemyTeam;

            return tmpTeam.RecruitSoldiers(bullet);
        }

        public void RecruitMonsters(string sMonsterName, int uCount, Vector3 pos, bool bPlayer = true, GameObject parent = null)
        {
            CSTeam tmpTeam = bPlayer ? m_playerTeam : m_enemyTeam;
            // 0f is passed as the fourth argument, as in RecruitSingleMonsters.
            tmpTeam.RecruitMonsters(sMonsterName, uCount, pos, 0f, parent);
        }

        public CSBaseSufferer RecruitSingleMonsters(string sMonsterName, Vector3 pos, bool bPlayer = true, GameObject parent = null)
        {
            CSTeam tmpTeam = bPlayer ? m_playerTeam : m_enemyTeam;
            return tmpTeam.RecruitSingleMonsters(sMonsterName, pos, 0f, parent);
        }

        public void RecruitSoldiersWithoutFort(string SoliderName, int uCount, Vector3 pos, bool bPlayer = true)
        {
            CSTeam tmpTeam = bPlayer ? m_playerTeam : m_enemyTeam;
            tmpTeam.RecruitSoldiersWithoutFort(SoliderName, uCount, pos, bPlayer);
        }

        public bool CheckFortMP(int uMP, bool bPlayer = true)
        {
            CSTeam tmpTeam = bPlayer ? m_playerTeam : m_enemyTeam;
            return tmpTeam.CheckFortMP(uMP);
        }

        /// <summary>
        /// Returns false when the team is null or has no fort. Otherwise the fort decides, using
        /// uType, which defaults to 1.
        /// </summary>
        public bool IsHaveEnoughMP(int uMP, bool bPlayer = true, int uType = 1)
        {
            CSTeam tmpTeam = bPlayer ? m_playerTeam : m_enemyTeam;
            if (tmpTeam == null)
            {
                return false;
            }
            return tmpTeam.f_fort != null && tmpTeam.f_fort.IsHaveEnoughMP(uMP, uType);
        }

        public void UseFortMP(int uMP, bool bPlayer = true, int uType = 1)
        {
            CSTeam tmpTeam = bPlayer ? m_playerTeam : m_enemyTeam;
            // No null checks, so the chosen team and its fort must exist.
            tmpTeam.f_fort.UseMP(uMP, uType);
        }

        public bool ReturnIsMaxgather(bool bPlayer = true)
        {
            CSTeam tmpTeam = bPlayer ? m_playerTeam : m_enemyTeam;
            return tmpTeam.f_bMaxGatherNum;
        }

        public void ReSetGatherNum(bool bPlayer = true)
        {
            CSTeam tmpTeam = bPlayer ? m_playerTeam : m_enemyTeam;
            // Sets the chosen team's gather counter back to 0.
            tmpTeam.f_uCurGatherNum = 0;
        }

        public void RefreshEmenyMP()
        {
            // Calls UseMP with an amount of 0 and type 1, so no MP is removed by amount. Any
            // effect comes from UseMP itself.
            m_enemyTeam.f_fort.UseMP(0, 1);
        }
        public float RetPlayerFortCurHp()
        {
            // Assumes the player fort exists.
            return m_playerTeam.f_fort.f_fFortHp;
        }
        public float RetPlayerWallCurHp()
        {
            // Returns 0 when the player team has no wall.
            if (m_playerTeam.f_wall != null)
            {
                return m_playerTeam.f_wall.f_fWallHp;
            }
            else
            {
                return 0;
            }
        }

        public void GameOverStopSoliderAI(bool bResetPos = false)
        {
            // Both teams get false as the second argument. Only the player's SuperMan update is
            // removed, and only when the game-over flag is already set and the player team has a
            // SuperMan.
            m_enemyTeam.GameOverStopAI(bResetPos, false);
            m_playerTeam.GameOverStopAI(bResetPos, false);
            if (f_bGameOver && (CSBattleMgr.f_instance.f_playerTeam.f_SuperMan != null))
            {
                CSSuperMan.ms_Instance.UnRegisterUpdate();
            }
        }
        public void RestSetSoldierMovePos()
        {
            m_enemyTeam.RestSetSoldierMovePos();
            m_playerTeam.RestSetSoldierMovePos();
        }
        public void RestCloseWall(bool bClose)
        {
            m_playerTeam.RestCloseWall(bClose);
            m_enemyTeam.RestCloseWall(bClose);
        }

        public void SetRestSp(bool bActive)
        {
            m_playerTeam.SetRestSp(bActive);
            m_enemyTeam.SetRestSp(bActive);
        }

        public void ReseumSoliderAI(bool bResetPos = false,bool bSetSuperHero=true)
        {
            // The enemy team always receives true for the second argument, and the player team
            // receives bSetSuperHero.
            m_enemyTeam.ReseumSoliderAI(bResetPos, true);
            m_playerTeam.ReseumSoliderAI(bResetPos,bSetSuperHero);
        }

        public void CameraHoming()
        {
            m_playerTeam.CameraHoming();
        }

        public void HideFort(bool bIsPlayer)
        {
            if (bIsPlayer)
            {
                // No null check, so the chosen fort must exist.
                m_playerTeam.f_fort.HideFort();
            }
            else
            {
                m_enemyTeam.f_fort.HideFort();
            }
        }

        #endregion

        #region 属性
        /// <summary>
        /// 战斗管理器
        /// </summary>
        public static CSBattleMgr f_instance
        {
            get
            {
                if (ms_instance == null)
                {
                    ms_instance = new CSBattleMgr();
                }

                return ms_instance;
            }
        }

        /// <summary>
        /// Every write, including writing the same value, is pushed to CSDll2Unity.
        /// </summary>
        public int f_uObjCount
        {
            get
            {
                return m_uObjCount;
            }
            set
            {
                m_uObjCount = value;
                CSDll2Unity.SetObjCount(m_uObjCount);
            }
        }

        public Vector3 f_vec3PlayerFortPos
        {
            get
            {
                // The player fort is dereferenced without a null check. A dead fort falls back to
                // the team's fort top position.
                if (m_playerTeam.f_fort.f_bIsDie)
                {
                    return m_playerTeam.f_vec3FortTopPos;
                }
                return m_playerTeam.f_fort.f_position;
            }
        }

        public Vector3 f_vec3EnemyFortPos
        {
            get
            {
                // Falls back to the fort top position when the enemy fort is missing or dead.
                if ((m_enemyTeam.f_fort != null) && !m_enemyTeam.f_fort.f_bIsDie)
                {
                    return m_enemyTeam.f_fort.f_position;
                }
                return m_enemyTeam.f_vec3FortTopPos;
            }
        }

        public bool f_bGameStart
        {
            get
            {
                return m_bGameStart;
            }
            set
            {
                // True registers the tick manager with SCR_TickMgr. False removes it, resets its
                // ticks and drops the reinforcement handle, so the next CreateReinforceSoldier
                // starts a fresh run.
                m_bGameStart = value;
                if (m_bGameStart)
                {
                    SCR_TickMgr.RegisterTickMgr(m_tickMgr);
                }
                else
                {
                    SCR_TickMgr.RemoveTickMgr(m_tickMgr);
                    m_tickMgr.Reset();
                    m_tickReinforce = null;
                }
            }
        }

        public Vector3 f_vec3PlayerFortTopPos
        {
            get
            {
                return m_playerTeam.f_vec3FortTopPos;
            }
        }

        public Vector3 f_vec3EmenyFortTopPos
        {
            get
            {
                return m_enemyTeam.f_vec3FortTopPos;
            }
        }

        public Vector3 f_vec3PlayerFortRefresh01
        {
            get
            {
                return m_playerTeam.f_vec3FortRefresh01;
            }
        }

        public Vector3 f_vec3PlayerFortRefresh02
        {
            get
            {
                return m_playerTeam.f_vec3FortRefresh02;
            }
        }

        public Vector3 f_vec3EnemyFortRefresh01
        {
            get
            {
                return m_enemyTeam.f_vec3FortRefresh01;
            }
        }

        public Vector3 f_vec3EnemyFortRefresh02
        {
            get
            {
                return m_enemyTeam.f_vec3FortRefresh02;
            }
        }

        public CSTeam f_playerTeam
        {
            get { return m_playerTeam; }
        }

        public CSTeam f_enemyTeam
        {
            get { return m_enemyTeam; }
        }

        public void BattleFinish(bool bSuc,bool bShowFbWin =true)
        {
            // Order: the reward result shows first when requested, then every AI stops. The start
            // flag clears next, after that soldier refresh stops, and finally skill accounting
            // runs.
            if (bShowFbWin)
            {
                CSFbItemAward.FbWinAward(bSuc);
            }
            GameOverStopSoliderAI(false);

            // Writes the field, not f_bGameStart, so the tick manager is neither removed nor reset
            // here.
            m_bGameStart = false;

            CSRefreshSoldiersMgr.instance.GameOverStopRefreshSoliders();//关闭小兵刷新函数
            CSBattleSkillMgr.f_instance.SkillAccounts();
        }

        public int GetTeamPopulation(bool bIsPlayer)
        {
            if (bIsPlayer)
            {
                return m_playerTeam.f_uCurPopulation;
            }
            else
            {
                return m_enemyTeam.f_uCurPopulation;
            }
        }

        /// <summary>
        /// Returns 0 when the chosen team or its fort is missing. The fort's MP is cast to int,
        /// which drops any fractional part.
        /// </summary>
        public int GetCurMP(bool bIsPlayer)
        {
            if (bIsPlayer)
            {
                if (m_playerTeam == null)
                {
                    return 0;
                }
                if (m_playerTeam.f_fort != null)
                {
                    return (int)m_playerTeam.f_fort.GetCurMP();
                }
            }
            else
            {
                if (m_enemyTeam == null)
                {
                    return 0;
                }
                if (m_enemyTeam.f_fort != null)
                {
                    return (int)m_enemyTeam.f_fort.GetCurMP();
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 when the chosen fort is missing. The team itself is not null-checked.
        /// </summary>
        public int GetEcomomyTechLevel(bool bIsPlayer)
        {
            if (bIsPlayer)
            {
                if (m_playerTeam.f_fort != null)
                {
                    return m_playerTeam.f_fort.f_uCurTechLevel;
                }
            }
            else
            {
                if (m_enemyTeam.f_fort != null)
                {
                    return m_enemyTeam.f_fort.f_uCurTechLevel;
                }
            }
            return 0;
        }

        public bool f_bAutoArmsBtn
        {
            get
            {
                return m_bAutoArmsBtn;
            }
            set
            {
                m_bAutoArmsBtn = value;
            }
        }

        public RVOSimulator f_rvoSimulator
        {
            get { return m_rvoSimulator; }
        }

        public Camera f_HPcam
        {
            get { return m_cam; }
        }

        public string f_sHPBarSetState
        {
            get
            {
                return m_sHPBarSetState;
            }
        }
        #endregion
        #region 数值计算
        /// <summary>
        /// 计算要塞升级 加速恢复的 速度
        /// </summary>
        /// <param name="bIsPlayer"></param>
        /// <returns></returns>
        public int RetFortUpgradeRecover(bool bIsPlayer)
        {
            // Both terms come from the config row for the current level: recover =
            // f_uSecondRecover + level * f_uExtraValue. For example, level 2 with values 5 and 3
            // gives 5 + 6 = 11. A missing fort gives level 0, so row 0 is looked up.
            int uTechLevel = GetEcomomyTechLevel(bIsPlayer);
            int uFortRecover = CSFortLevelRelationMagicCfg.GetData(uTechLevel).f_uSecondRecover + uTechLevel * CSFortLevelRelationMagicCfg.GetData(uTechLevel).f_uExtraValue;
            return uFortRecover;
        }

        /// <summary>
        /// GM 增加魔法值
        /// </summary>
        /// <param name="uNum"></param>
        public void GM_RecoverMP(int uNum)
        {
            // The success message is sent even when there is no player fort and nothing was added.
            if (m_playerTeam.f_fort != null)
            {
                m_playerTeam.f_fort.GM_RecoverMP(uNum, false, false);
            }
            string sMsg = "增加魔法值成功，增加数量" + uNum;
            SCR_GMTools.SetGMRetMsg(sMsg);
        }

        public void ResetBattery()
        {
            if (m_playerTeam != null && m_playerTeam.f_fort != null && !m_playerTeam.f_fort.f_bIsDie)
            {
                m_playerTeam.f_fort.ResetBatteryPower();
            }
        }
        public float GetFortLevel(bool bIsPlayer)
        {
            // Defaults to 1 when the team or fort is missing or the fort is dead.
            float fLevel = 1;
            if (bIsPlayer)
            {
                if (m_playerTeam != null)
                {
                    if ((m_playerTeam.f_fort != null) && !m_playerTeam.f_fort.f_bIsDie)
                    {
                        fLevel = m_playerTeam.f_fort.f_fFortLevel;
                    }
                }
            }
            else
            {
                if ((m_enemyTeam != null) && (m_enemyTeam.f_fort != null) && !m_enemyTeam.f_fort.f_bIsDie)
                {
                    fLevel = m_enemyTeam.f_fort.f_fFortLevel;
                }
            }
            return fLevel;
        }
        #endregion
        #region 要塞升级团用DLL修改MP

        public void Unity2DllUseMP(int uMp)
        {
            if ((m_playerTeam != null) && (m_playerTeam.f_fort != null) && !m_playerTeam.f_fort.f_bIsDie)
            {
                m_playerTeam.f_fort.Unity2DllUseMP(uMp);
            }
        }
        #endregion
        #region 要塞升级

        public bool FortUpgradeLevel(bool bPlayer = true)
        {
            // The player path also requires the fort-level tech UI object to be active. The enemy
            // path has no such check.
            if (bPlayer && (m_playerTeam != null) && (m_playerTeam.f_fort != null) && !m_playerTeam.f_fort.f_bIsDie && SCR_FortLevelTechMgr.ms_instance.gameObject.activeSelf)
            {
                return m_playerTeam.f_fort.UpgradeLevel();
            }
            else if (!bPlayer && (m_enemyTeam != null) && (m_enemyTeam.f_fort != null) && !m_enemyTeam.f_fort.f_bIsDie)
            {
                return m_enemyTeam.f_fort.UpgradeLevel();
            }
            // Also reached when neither branch applies, for example when the fort is dead, so true
            // does not prove an upgrade happened.
            return true;
        }

        public void FortUpgradeFinish()
        {
            if ((m_playerTeam != null) && (m_playerTeam.f_fort != null) && !m_playerTeam.f_fort.f_bIsDie)
            {
                m_playerTeam.f_fort.FortUpgradeFinish();
            }
        }
        /// <summary>
        /// GM 要塞升级
        /// </summary>
        public void GMFortUpgrade()
        {
            if ((m_playerTeam != null) && (m_playerTeam.f_fort != null) && !m_playerTeam.f_fort.f_bIsDie)
            {
                m_playerTeam.f_fort.GMFortUpgrade();
            }
        }

        #endregion
        /// <summary>
        /// Ticks run only while the tick manager is registered, which is between setting
        /// f_bGameStart true and setting it false.
        /// </summary>
        public CSTick RegisterTick(TickDelegate func, int uTickInterval)
        {
            return m_tickMgr.RegisterTick(func, uTickInterval);
        }

        public void UnRegisterTick(CSTick tick)
        {
            m_tickMgr.UnRegisterTick(tick);
        }

        /// <summary>
        /// Finds which of the four neutral walls fell, assuming the list holds four entries. An
        /// even slot (enemy) is replaced by a player wall in the odd slot after it. An odd slot
        /// (player) is replaced by an enemy wall in the even slot before it. For example, index 0
        /// falling kills slot 1's wall if present, clears slot 0, then creates a player wall at the
        /// fallen wall's position into slot 1.
        /// </summary>
        public void SetNeutrality(CSBaseSufferer sufferer)
        {
            int index = -1;
            // The loop does not break, so the last match wins. Null slots never match a live
            // sufferer.
            for (int i = 0; i < 4; i++ )
            {
                if (sufferer == m_lstNeutrality[i])
                {
                    index = i;
                }
            }
            // A sufferer that is not in the list is logged and ignored.
            if (index == -1)
            {
                Debug.LogError("堡垒逻辑有错" );
                return;
            }
            if (index % 2 == 0)
            {
                if (m_lstNeutrality[index + 1] != null)
                {
                    m_lstNeutrality[index + 1].Death();
                }
                m_lstNeutrality[index] = null;
                // bIsNeutrality defaults to false here, so the replacement wall is activated and
                // no extra visual is made.
                CreateNeutralityWall(null, sufferer.f_position,m_playerTeam, index + 1);
            }
            else
            {
                if (m_lstNeutrality[index - 1] != null)
                {
                    m_lstNeutrality[index - 1].Death();
                }
                m_lstNeutrality[index] = null;
                CreateNeutralityWall(null, sufferer.f_position, m_enemyTeam, index - 1);
            }
        }

        public Vector3 GetFloorHeight(Vector3 vecPos)
        {
            // The mask has a single bit for the "FloorGraph" index. For example, index 2 gives 1
            // << 2 = 4, so the lookup considers only that graph.
            int FloorGraphId = (int)AstarPath.active.GetGraphIndexByName("FloorGraph");
            m_nn.graphMask = (((int)(1)) << FloorGraphId);
            return AstarPath.active.GetSuitGraphPostion(vecPos, m_nn);
        }

        public void UpCharacterProperty(bool bPlayer = true)
        {
            if (bPlayer)
            {
                m_playerTeam.f_bIsStudiedTech = true;
            }
            else
            {
                m_enemyTeam.f_bIsStudiedTech = true;
            }
        }

        public int GetTypeSoliderNum(bool bPlayer,string sType)
        {
            CSTeam tmpTeam = bPlayer ? m_playerTeam : m_enemyTeam;
            return tmpTeam.GetTypeSoliderNum(sType);
        }

        /// <summary>
        /// bPlayer defaults to false here, so the enemy team is targeted by default, unlike most
        /// methods.
        /// </summary>
        public void SetFortSufferCallBack(SufferCallBackDelegate callBack, bool bPlayer = false)
        {
            CSTeam tmpTeam = bPlayer ? m_playerTeam : m_enemyTeam;

            if (tmpTeam.f_fort != null)
            {
                tmpTeam.f_fort.SetSufferCallBack(callBack);
            }
        }

        public void SetWallSufferCallBack(SufferCallBackDelegate callBack, bool bPlayer = false)
        {
            CSTeam tmpTeam = bPlayer ? m_playerTeam : m_enemyTeam;

            // The callback is set only on a wall that exists and is alive.
            if (tmpTeam.f_wall != null && !tmpTeam.f_wall.f_bIsDie)
            {
                tmpTeam.f_wall.SetSufferCallBack(callBack);
            }
        }

        /// <summary>
        /// Projects both fort x positions at z=8 onto the floor graph, then splits the line into
        /// sixths. Signs go at 1/6 through 5/6, five in all. For forts 60 apart, fDistance is 10,
        /// and signs sit 10, 20, 30, 40 and 50 units from the start.
        /// </summary>
        private void InitRoadSign()
        {
            Vector3 vecStart = GetFloorHeight(new Vector3(f_vec3PlayerFortPos.x, 0, 8));
            Vector3 vecEnd = GetFloorHeight(new Vector3(f_vec3EnemyFortPos.x, 0, 8));
            Vector3 vecDir = (vecEnd - vecStart).normalized;
            float fDistance = (vecEnd - vecStart).magnitude / 6;
            for (int i = 1; i < 6; ++i)
            {
                GameObject RoadSign = CSPrefabMgr.CreateGameObject("RoadSign");
                Vector3 vecPos = vecStart + i * fDistance * vecDir;
                RoadSign.transform.position = vecPos;
            }
        }

        /// <summary>
        /// An empty argument means the current field id. An explicit null stays null, fails the
        /// check and returns "". A valid id returns that field's configured type.
        /// </summary>
        public string FieldType(string sFieldType="")
        {
            string sType = "";
            sFieldType = sFieldType == "" ? CSSceneMgr.f_sCurFieldId : sFieldType;
            if (sFieldType != null)
            {
                sType = CSBattlefieldSceneCfg.GetData(sFieldType).f_sFieldType;
            }
            return sType;
            
        }
        /// <summary>
        /// Drops the first and last characters, then splits on commas with empty items and spaces
        /// kept. For example, "[a,b]" gives {"a","b"} and "[a,,b]" gives {"a","","b"}. Input
        /// shorter than 2 characters throws.
        /// </summary>
        public string[] StrToArr(string sHero){
            string target = sHero.Substring(1, sHero.Length - 2);
            return target.Split(',');
           
        }
        public void SetRest(bool bRest, bool bResetPos,bool bSetSuperHero=true)
        {
            // Entering rest: AI stops, walls close, then soldier rest positions are set. Leaving:
            // walls open before AI resumes. m_bIsRestTime is not changed here.
            if (bRest)
            {
                GameOverStopSoliderAI(bResetPos);
                RestCloseWall(true);
                RestSetSoldierMovePos();
            }
            else
            {
                RestCloseWall(false);
                ReseumSoliderAI(bResetPos,bSetSuperHero);
            }
        }

        public void PVPSetRestPos()
        {
            m_playerTeam.PVPSetRestPos();
            m_enemyTeam.PVPSetRestPos();
        }

        /// <summary>
        /// Adds the same amount to each fort that exists.
        /// </summary>
        public void RecoverMP( int uMp)
        {
            if (m_playerTeam.f_fort != null)
            { 
                m_playerTeam.f_fort.RecoverMP(uMp, false, false, false);
            }
            if (m_enemyTeam.f_fort != null)
            {
                m_enemyTeam.f_fort.RecoverMP(uMp, false, false, false);
            }
        }

        /// <summary>
        /// A call while a run is active overwrites the name, position, scale and remaining count,
        /// so later drops use the new values. The drop x centre and the tick are kept. A new run
        /// captures x from GetBattlePosX and ticks CreateSoldier with interval 100.
        /// </summary>
        public void CreateReinforceSoldier(int uSoldierNumm, string p, Vector3 pos, Vector3 scale)
        { 
            m_ReinforcePos = pos;
            m_ReinforceScale = scale;
            m_ReinforceNum = uSoldierNumm;
            m_ReinforceName = p;
            if (m_tickReinforce == null)
            {
                m_ReinforceX = GetBattlePosX();
                m_tickReinforce = CSBattleMgr.f_instance.RegisterTick(CreateSoldier, 100);
            }
                 
        }
        public void DoUpgrade(float fTime)
        {
        }

        public void EnemyFortUpgradeFinish()
        { 
        }

        public void SetActionLimit()
        {      
            // The sum of both teams' soldier counts is clamped at 0 before the limit check. For
            // example, -1 + 0 gives 0.
            int uSoldierCount = m_playerTeam.f_uSoldierNum + m_enemyTeam.f_uSoldierNum;
            if (uSoldierCount < 0) { 
                uSoldierCount = 0;
            }
            CSActionLimitMgr.CheckActionLimit("小兵个数", uSoldierCount);
        }

        /// <summary>
        /// Each tick drops one model with a parachute. The parachute is parented to the model and
        /// placed at m_ReinforcePos with m_ReinforceScale in the model's local space.
        /// </summary>
        private void CreateSoldier()
        {
            GameObject goModel = null;
            //游戏引导中做了区分
            if (SCR_Demo2SceneObj.ms_bIsOpenHeroGuide)
            {
                goModel = CSPrefabMgr.CreateCharacterModelObj(CSSoldierCfg.GetData(m_ReinforceName).prefabName, false);
            }
            else
            {
                goModel = CSPrefabMgr.CreateCharacterModelObj(CSSoldierCfg.GetData(m_ReinforceName).prefabName, true);
            }

            GameObject goParachute = CSPrefabMgr.CreateGameObject("Parachute");

            goParachute.transform.parent = goModel.transform;
            goParachute.transform.localPosition = m_ReinforcePos;
            goParachute.transform.localScale = m_ReinforceScale;

            // Random drop spot for the normal path: z between -1.6 and 6.5, and x within 1 of
            // m_ReinforceX. Both are computed even in guide mode, where they are not used.
            float fDropZ = UnityEngine.Random.Range(-1.6f, 6.5f);
            float fDropX = UnityEngine.Random.Range(m_ReinforceX - 1, m_ReinforceX + 1);
            if (SCR_Demo2SceneObj.ms_bIsOpenHeroGuide)
            {
                // In the hero guide, before the crowd attack guide starts, the model sits 1.7
                // above m_ReinforcePos. After it starts, the model is placed at height 7 with z
                // jittered by up to 1.
                if (!CSCommunication._isStartCrowdAttackGuide)
                {
                    goModel.transform.localPosition = m_ReinforcePos + Vector3.up * 1.7f;
                }
                else{
                    float z = UnityEngine.Random.Range(-1f, 1f);
                    goModel.transform.localPosition = new Vector3(m_ReinforcePos.x, 7, m_ReinforcePos.z + z);
                }

            }
            else
            {
                goModel.transform.localPosition = new Vector3(fDropX, 7, fDropZ);
            }
            // Scale comes from the per-soldier scale config.
            goModel.transform.localScale = Vector3.one * CSResSoldierScaleCfg.GetData(m_ReinforceName).modelScale;

            // The animation is turned off and the model faces +x before it is handed to
            // SCR_Reinforce.
            goModel.animation.enabled = false;
            goModel.transform.forward = Vector3.right;

            SCR_Reinforce scrReinforce = CSPrefabMgr.CreateGameObject("CallSoldierObj").AddComponent<SCR_Reinforce>();
            scrReinforce.sHeroName = m_ReinforceName; 
            scrReinforce.m_Parachute = goParachute;
            scrReinforce.m_Model = goModel;
            scrReinforce = null;


            // A run started with count 3 creates three models, and the third tick unregisters
            // itself. The handle and x are cleared so the next run recomputes them.
            m_ReinforceNum = m_ReinforceNum - 1;
            if (m_ReinforceNum == 0)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickReinforce);
                m_tickReinforce = null;
                m_ReinforceX = 0; 
            }
        }

        /// <summary>
        /// 获取战场最前面角色的位置
        /// </summary>
        /// <returns></returns>
        private float GetBattlePosX()
        {
            // Collects the player team's floor, gather, sky and under member lists. Neutral walls
            // are counted too, because CreateNeutralityWall adds them to floor members.
            List<List<CSBaseSufferer>> lumpList = new List<List<CSBaseSufferer>>();
            List<CSBaseSufferer> _lstFloorMembers = CSBattleMgr.f_instance.f_playerTeam.f_lstFloorMembers;
            List<CSBaseSufferer> _lstGatherMembers = CSBattleMgr.f_instance.f_playerTeam.f_lstGatherMembers;
            List<CSBaseSufferer> _lstSkyMembers = CSBattleMgr.f_instance.f_playerTeam.f_lstSkyMembers;
            List<CSBaseSufferer> _lstUnderMembers = CSBattleMgr.f_instance.f_playerTeam.f_lstUnderMembers;
            lumpList.Add(_lstFloorMembers);
            lumpList.Add(_lstGatherMembers);
            lumpList.Add(_lstSkyMembers);
            lumpList.Add(_lstUnderMembers);

            // float.MinValue acts as the "nothing found" marker, since any real position is
            // larger.
            float maxX = float.MinValue;
            for (int i = 0; i < lumpList.Count; i++)
            {
                for (int j = 0; j < lumpList[i].Count; j++)
                {
                    if (lumpList[i][j].f_position.x > maxX)
                        maxX = lumpList[i][j].f_position.x;
                }
            }

            //场上没有角色，则以要塞的位置
            if (maxX == float.MinValue)
            {
                CSFort fort = CSBattleMgr.f_instance.f_playerTeam.f_fort;
                if (fort == null)
                    return 0;

                maxX = fort.f_position.x + fort.f_fRadius + 1;
            }
            return maxX;
        }
    }
}
