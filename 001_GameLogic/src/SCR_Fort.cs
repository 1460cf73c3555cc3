/*
 * Runs one battle base on its game object and ties it to a CSFort logic object. Init picks the
 * tech level, snaps the base onto the floor graph, creates the CSFort, optionally spawns a wall,
 * sets animations, material and shadow, and then leaves the object hidden. ShowFortBirth and
 * ShowFort reveal it and play the birth and upgrade clips, which ChangeAniAction chains through
 * Invoke until the clip for the tech level ends; ShowFortFinish then shows the wall, notifies
 * CSFort and creates the movement controller. Update drives attacks and movement only after Fly,
 * and after HideFort it counts down to the award window. m_timeCheckPoint is the shared frame
 * timer, reset at the end of every Update.
 */
using Pathfinding;
using Pathfinding.RVO;
using UnityEngine;
using GameLogic.ConcretEntity.Character;
using System.Collections.Generic;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.Scene.BattleScene;
using GameLogic.Common;
using GameLogic.Common.Audio;
using GameLogic.Fight.Sufferer;
using GameLogic.Entity;
using GameLogic.Movement;
using GameEngine.TimeMgr;
using GameLogic.ConcretEntity.Building.Wall;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene.Activities;
using GameLogic.Config;
using GameLogic.Fb;
internal class SCR_Fort : MonoBehaviour, IFort, IBaseSufferer
{
    /// <summary>
    /// Maps (int)EActionState to an index into m_aniState. InitAniState may swap it for the
    /// dictionary cached in SCR_Character.m_DataAllPrefabAniNum, so forts with the same prefab name
    /// share one instance.
    /// </summary>
    Dictionary<int, int> m_DataPrefabAniNum = new Dictionary<int, int>();

    /// <summary>
    /// Filled in the Animation component's enumeration order; m_aniName holds the clip name at the
    /// same index.
    /// </summary>
    private AnimationState[] m_aniState;
    private string[] m_aniName;
    private Animation m_animation;
    private RVOController rvoController;
    private CSSuffererMove m_sufererMove;
    private CSFort m_fort;
    /// <summary>
    /// Overwritten in Init from CSBattleValueCfg before the wall position is computed.
    /// </summary>
    private float m_fWallDistance = 3;
    /// <summary>
    /// Tech level: 1 to 4 for the player from owned upgrades, taken from the battlefield config for
    /// the enemy. It selects the animation set and how many upgrade clips ShowFort chains.
    /// </summary>
    private int m_uFortState = 1;
    /// <summary>
    /// Compared with Time.realtimeSinceStartup in Update, because timeScale is 0 while the warning
    /// is shown and scaled time stops.
    /// </summary>
    public static float m_fStaticTime;                    // 开始记录按下时间
    /// <summary>
    /// Static, so every fort's Update checks it. The first one past the configured lifetime (config
    /// value / 1000, e.g. 3000 gives 3 s) destroys it and sets timeScale back to 1.
    /// </summary>
    public static GameObject m_warningWnd;

    /// <summary>
    /// 基地对应的墙
    /// </summary>
    private GameObject m_wall;
    /// <summary>
    /// X of the wall and of the fort, captured once in Init. CheckInWall compares against these
    /// snapshots, not the current positions.
    /// </summary>
    private float m_fWallPosX;
    private float m_fPosX;
    /// <summary>
    /// Cached position that Update refreshes while flying; CanMove measures allies against it.
    /// </summary>
    private Vector3 m_position;

    /// <summary>
    /// MISC打点特效  
    /// </summary>
    private List<GameObject> m_transOil = new List<GameObject>();
    /// <summary>
    /// Repair points, in the same index order as m_transOil.
    /// </summary>
    private List<GameObject> m_transRepair = new List<GameObject>();
    /// <summary>
    /// Soldiers spawned by SetRestSoldier, kept so RemoveFortRepair and ReadyRemoveRestSoldier can
    /// reach them.
    /// </summary>
    private List<SCR_RestTimeSoldier> m_lstRestTimeSoldier = new List<SCR_RestTimeSoldier>();

    void Awake()
    {
        // Created in Awake so it exists before Init calls SetCheckPoint and before the first
        // Update reads GetElapse.
        m_timeCheckPoint = new CSTimeCheckPoint();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="sBuildingName">基地名称</param>
    /// <param name="fAngle">基地朝向的角度</param>
    public void Init(CSTeam team, float fAngle, string sBuildingName, bool bIsBattleShow = false)
    {
        // In pvp fields the level is not set, so m_uFortState keeps its current value (1 on a
        // fresh component). InitAnction below reads m_uFortState, so it must run after this.
        if (!CSSceneMgr.f_sCurFieldId.Contains("pvp"))
        {
            // 初始状态所在等级
            InitFortState(team.f_bIsPlayer);
        }
        // 战斗动作 死亡，攻击，待机 休息
        InitAnction();



        // 初始化
        m_fWallDistance = CSBattleValueCfg.GetData("围墙和基地的间距").num;
        m_sBuildingName = sBuildingName;

        // 设置基地坐标
        int graph = (int)AstarPath.active.GetGraphIndexByName("FloorGraph");
        // Restricts the nearest-node search to FloorGraph through a bit mask; for graph index 2
        // the mask is 1 << 2 = 4.
        NNConstraint constraint = NNConstraint.Default;
        constraint.graphMask = (1 << graph);
        transform.position = AstarPath.active.GetSuitGraphPostion(transform.position, constraint);
        m_position = transform.position;

        // Created after the position is snapped, because f_position reads transform.position.
        m_fort = new CSFort(this, team, m_uFortState);
        // The prefab needs a child named Title; otherwise .gameObject is read on a null result.
        m_goTitle = transform.FindChild("Title").gameObject;

        // 朝向 且按射程初始化墙的位置
        float fWallAngle = 30;
        // Sign follows fAngle: fAngle 90 gives +30, and the fort's yaw becomes 120 at the end of
        // Init.
        fWallAngle = fAngle > 0 ? 30 : -30;
        string sLayerName = team.f_bIsPlayer ? "Player" : "Enemy";

        if (!bIsBattleShow && (!CSSceneMgr.f_sCurFieldId.Contains("pvp")) && sBuildingName.Contains("基地"))
        {
            // With distance 3 and angle 30, the x offset is 3 * tan(-30°) ≈ -1.73 and the z offset
            // is 3 / cos(30°) ≈ 3.46; angle -30 flips x to +1.73, while z always uses 30.
            Vector3 vecWallPos = f_position + new Vector3(m_fWallDistance * Mathf.Tan(-fWallAngle / 180 * Mathf.PI), 0, m_fWallDistance / Mathf.Cos(30 * Mathf.PI / 180));
            // The wall is parented to the fort and given the same yaw the fort gets later, fAngle
            // + fWallAngle.
            m_csWall = CSPrefabMgr.CreateWall(out m_wall, vecWallPos, transform, team, fAngle + fWallAngle, -fWallAngle);
            m_fWallPosX = m_wall.transform.position.x;
            m_fPosX = transform.position.x;
            m_wall.layer = LayerMask.NameToLayer(sLayerName);
            m_wall.tag = team.f_bIsPlayer ? "PlayerWall" : "EnemyWall";

            // Only the enemy's wall gets the collider.
            if (!team.f_bIsPlayer)
            {
                // An existing collider is reused, so a second Init does not stack colliders.
                BoxCollider collider = m_wall.GetComponent<BoxCollider>();
                if (collider == null)
                {
                    collider = m_wall.AddComponent<BoxCollider>();
                }
                collider.center = new Vector3(0, 0.7f, -0.38f);
                collider.size = new Vector3(10.23f, 1f, 1.45f);
            }
        }

        transform.eulerAngles = new Vector3(0.0f, fAngle + fWallAngle, 0.0f);

        gameObject.layer = LayerMask.NameToLayer(sLayerName);
        gameObject.tag = team.f_bIsPlayer ? "PlayerFort" : "EnemyFort";
        // Requires an SCR_MagicEffect on the same object.
        GetComponent<SCR_MagicEffect>().Init("Base");

        // Refresh points must be found before f_vec3FortRefresh01/02 or BindingBullet are used.
        FindRefresh();
        // Index i of m_transOil and m_transRepair is the i-th point; a missing child name adds a
        // null entry.
        m_transOil.Add(GetChildren("oil01"));
        m_transOil.Add(GetChildren("oil02"));
        m_transOil.Add(GetChildren("oil03"));
        m_transRepair.Add(GetChildren("repair01"));
        m_transRepair.Add(GetChildren("repair02"));
        m_transRepair.Add(GetChildren("repair03"));

        // Only these name checks call InitAniState. For any other name m_aniState stays null, and
        // PlayAni and PlayAniByName return at once.
        if (sBuildingName == "基地" || sBuildingName.Contains("限时杀敌基地"))
        {
            InitAniState("Base");
        }
        if (sBuildingName.Contains("金山"))
        {
            InitAniState("zhangyu");
        }

        if (sBuildingName == "三头蛇" || sBuildingName.Contains("岩浆三头蛇基地"))
        {
            InitAniState("Boss02");
        }

        // Each skinned mesh under the fort gets the team material through
        // SCR_Character.SetMaterial.
        SetMaterial(team.f_bIsPlayer);
        if (CSSceneMgr.f_sCurFieldId.Contains("pvp"))
        {
            GetChildren("Base_obj").SetActive(false);
        }
        // Stays hidden until ShowFortBirth or ShowFort activates it.
        gameObject.SetActive(false);
        m_bPlayer = team.f_bIsPlayer;
        // Read here only for the shadow scale.
        CSBuildingCfg CfgOne = CSBuildingCfg.GetData(sBuildingName);
        if (!CSSceneMgr.f_sCurFieldId.Contains("pvp"))
        {
            // The shadow is reused when Init runs again on the same component.
            if (m_goShadow == null)
            {
                m_goShadow = CSPrefabMgr.CreateGameObject("Shadow");
            }
            m_goShadow.SetActive(true);
            m_goShadow.transform.parent = gameObject.transform;
            m_goShadow.transform.localPosition = Vector3.zero;
            m_goShadow.transform.localScale = Vector3.one * CfgOne.f_fShadowScal;
        }
        // Resets the timer baseline so the first Update does not count the time since Awake.
        m_timeCheckPoint.SetCheckPoint();
        // Attacks and movement in Update stay off until Fly is called.
        m_bIsFly = false;
        m_team = team;
    }

    /// <summary>
    /// Upgrades are checked highest first, so an account owning both the second and third upgrade
    /// keys gets level 4.
    /// </summary>
    private void InitFortState(bool bPlayer)
    {
        m_uFortState = 1;
        if (bPlayer)
        {
            Dictionary<string, string> temp = SCR_AccountDataMgr.f_dicUserFinalOwn;
            if (temp.ContainsKey("基地增强3"))
            {
                m_uFortState = 4;
            }
            else if (temp.ContainsKey("基地增强2"))
            {
                m_uFortState = 3;
            }
            else if (temp.ContainsKey("基地增强1"))
            {
                m_uFortState = 2;
            }
        }
        else
        {
            m_uFortState = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uEmenyFortTechLevel;
        }
    }

    /// <summary>
    /// Level 1 uses the 01 clips and leaves m_eActionChange unset; ShowFort reads it only when the
    /// level is above 1.
    /// </summary>
    void InitAnction()
    {
        m_eActionAttck = EActionState.eAS_Attack01;
        m_eActionDie = EActionState.eAS_Die01;
        m_eActionRun = EActionState.eAS_Run01;
        m_eActionStande = EActionState.eAS_Stand01;
        // 二级
        if (m_uFortState == 2)
        {
            m_eActionAttck = EActionState.eAS_Attack01;
            m_eActionDie = EActionState.eAS_Die01;
            m_eActionRun = EActionState.eAS_Run01;
            m_eActionStande = EActionState.eAS_Stand02;
            m_eActionChange = EActionState.eAS_Change01;
        }
        // 三级和满级
        if (m_uFortState >= 3)
        {
            m_eActionAttck = EActionState.eAS_Attack02;
            m_eActionDie = EActionState.eAS_Die01;
            m_eActionRun = EActionState.eAS_Run01;
            m_eActionStande = EActionState.eAS_Stand03;
            m_eActionChange = EActionState.eAS_Change01;
        }
    }

    /// <summary>
    /// 基地生出也是个流程
    /// </summary>
    public void ShowFortBirth()
    {
        gameObject.SetActive(true);
        if (CSSceneMgr.f_sCurFieldId == "test")
        {
            // The "test" field skips the birth clip and finishes at once; other fields play birth,
            // and ShowFort drives the rest.
            PlayAni(m_eActionStande);
            ShowFortFinish();
        }
        else
        {
            if (SCR_BattleStartEffect.ms_bLookAtPlayerFort)
            {
                PlayAni(EActionState.eAS_Birth);
            }
            else
            {
                PlayAni(EActionState.eAS_Birth);
            }
        }
    }

    /// <summary>
    /// 初始化suffererMove 
    /// </summary>
    private void InitSuffererMove()
    {
        // Runs only from ShowFortFinish. Until then m_sufererMove is null, so
        // SetMoveBattlerTarget, DoStopMove and DoResumeMove do nothing, and the movement branch of
        // Update would find rvoController unset. The RVO controller starts enabled but stopped.
        rvoController = GetComponent<RVOController>();
        if (rvoController == null)
        {
            rvoController = gameObject.AddComponent<RVOController>();
        }
        m_sufererMove = new CSSuffererMove(rvoController.gameObject);
        m_sufererMove.FortReset(m_fort, f_position, m_team.f_bIsPlayer);
        m_sufererMove.SetRVOState(true);
        m_sufererMove.StopMove(true);
    }

    /// <summary>
    /// 夯起来 并能开始攻击
    /// </summary>
    public void ShowFort()
    {
        gameObject.SetActive(true);
        if (CSSceneMgr.f_sCurFieldId != "test")
        {
            if (m_uFortState > 1)
            {
                m_NextAction = m_eActionChange;
                m_eActionChange = EActionState.eAS_Change02;
            }
            // Trace for level 3: next = Change01 and change = Change02; the call plays Change01,
            // whose Invoke plays Change02; that clip's Invoke then reaches ShowFortFinish. Level 2
            // ends after Change01, and level 1 ends here if the current action is Birth.
            ChangeAniAction();
        }
    }

    /// <summary>
    /// 重生点：重生1 重生2
    /// </summary>
    void FindRefresh()
    {
        // Every direct child of every transform is checked, so every depth is searched, and the
        // last match in traversal order wins.
        foreach (Transform trn in gameObject.GetComponentsInChildren<Transform>())
        {
            foreach (Transform result in trn.gameObject.transform)
            {
                if (result.gameObject.name == "Exst01")
                {
                    m_goRefresh01 = result.gameObject;
                }
                if (result.gameObject.name == "Exst02")
                {
                    m_goRefresh02 = result.gameObject;
                }
            }
        }
    }

    void SetMaterial(bool bIsPlayer)
    {
        // GetComponentsInChildren returns an array, empty when there are no meshes, so the loop
        // simply does nothing.
        if (gameObject.GetComponentsInChildren<SkinnedMeshRenderer>() != null)
        {
            foreach (SkinnedMeshRenderer skinnedMeshRenderer
                in gameObject.GetComponentsInChildren<SkinnedMeshRenderer>())
            {


                SCR_Character.SetMaterial(bIsPlayer, skinnedMeshRenderer);
            }
        }
    }

    bool m_bPlayer;
    GameObject m_goRefresh01;
    GameObject m_goRefresh02;
    CSTeam m_team;
    GameObject m_goShadow;

    EActionState m_CurAction;
    EActionState m_NextAction;

    EActionState m_eActionStande;
    EActionState m_eActionDie;
    EActionState m_eActionRun;
    EActionState m_eActionAttck;
    EActionState m_eActionChange;

    GameObject m_goTitle;
    string m_sBuildingName;
    CSWall m_csWall;

    void Update()
    {
        if (m_bIsFly)
        {
            // m_timer gathers elapsed time until it reaches f_uAttackCD / 1000. It resets only
            // when FortAttack reports an attack, so an attack that fails is retried every frame.
            if (m_timer < m_fort.f_uAttackCD / 1000)
            {
                m_timer += m_timeCheckPoint.GetElapse();
            }
            else
            {
                if (m_fort.FortAttack())
                {
                    m_timer = 0;
                }
            }
            // Moves only with no target and no ally ahead. Speed 100 with 0.02 elapsed moves 100 *
            // 0.01 * 0.02 = 0.02 units, and the slider, cached position and RVO transform are kept
            // in step.
            if (CanMove() && m_fort.f_lstTarget.Count == 0)
            {
                transform.position += (m_team.f_bIsPlayer ? Vector3.right : Vector3.left)
                    * m_fort.f_fMoveSpeed * 0.01f * m_timeCheckPoint.GetElapse();
                m_fort.UpdateSliderPos();
                m_position = transform.position;
                rvoController.transform.position = transform.position;
            }
        }
        // 警告界面
        if (Time.timeScale == 0 && m_warningWnd
            && (Time.realtimeSinceStartup - m_fStaticTime >= CSBattleValueCfg.GetData("警告存在时间").num / 1000))
        {
            // 销毁警告界面
            Destroy(m_warningWnd);
            // 游戏继续
            Time.timeScale = 1;
        }

        // Set by HideFort: after 1.5 of accumulated elapse the award window is shown once and the
        // flag is cleared.
        if (m_bIsStartTime)
        {
            m_fTimeCount += m_timeCheckPoint.GetElapse();
            if (m_fTimeCount >= 1.5f)
            {
                m_bIsStartTime = false;
                m_fTimeCount = 0;

                ShowAwardWnd();
            }
        }

        // Reset last, so every GetElapse in the next frame measures from this point.
        m_timeCheckPoint.SetCheckPoint();
    }

    void OnDestroy()
    {
        // Stops the repeating celebration Invoke chains that PlayerOrEnemyPlay schedules.
        if (IsInvoking("PlayerCelebrateAni"))
        {
            CancelInvoke("PlayerCelebrateAni");
        }

        if (IsInvoking("EnemyCelebrateAni"))
        {
            CancelInvoke("EnemyCelebrateAni");
        }
    }

    /// <summary>
    /// 最后默认驱动攻击
    /// </summary>
    void LateUpdate()
    {
        // m_fort is null until Init runs.
        if (m_fort != null)
        {
            m_fort.OnLateUpdate();
        }
    }

    /// <summary>
    /// Checks all three member layers. Any ally ahead of the base in its direction of travel blocks
    /// movement.
    /// </summary>
    bool CanMove()
    {
        // Player fort at x = 10 with an ally at x = 12: (12 - 10) * 1 = 2 > 0, so it is blocked.
        // Enemy fort (dir -1) with an ally at x = 8: (8 - 10) * -1 = 2, also blocked.
        float fDir = m_team.f_bIsPlayer ? 1f : -1f;
        for (int i = 0; i < m_team.f_lstFloorMembers.Count; i++)
        {
            if ((m_team.f_lstFloorMembers[i].f_position.x - m_position.x) * fDir > 0)
            {
                return false;
            }
        }
        for (int i = 0; i < m_team.f_lstSkyMembers.Count; i++)
        {
            if ((m_team.f_lstSkyMembers[i].f_position.x - m_position.x) * fDir > 0)
            {
                return false;
            }
        }
        for (int i = 0; i < m_team.f_lstUnderMembers.Count; i++)
        {
            if ((m_team.f_lstUnderMembers[i].f_position.x - m_position.x) * fDir > 0)
            {
                return false;
            }
        }
        
        return true;
    }

    #region implement IBaseAttacker

    /// <summary>
    /// 获取最近点
    /// Fort只需要X坐标
    /// </summary>
    /// <param name="vec3Pos"></param>
    /// <returns></returns>
    public Vector3 GetNearestPos(Vector3 vec3Pos)
    {
        vec3Pos.y = 0;
        return f_position;
    }

    public void SetMoveBattlerTarget(CSBaseSufferer target)
    {
        if (m_sufererMove != null)
            m_sufererMove.f_battlerTarget = target;
    }

    public void DoStopMove()
    {
        if (m_sufererMove == null)
            return;
        m_sufererMove.StopMove(true);
    }

    public void DoResumeMove()
    {
        if (m_sufererMove == null)
            return;
        m_sufererMove.ResumeMove(true);
    }

    public string GetModelName()
    {
        return m_sBuildingName;
    }

    public void SetSufferEffectPoint(out List<GameObject> lstSufferPoints, out bool bMulSufferPoints)
    {
        // Children whose names contain "Suffer" are preferred, as several points; otherwise
        // "Chest" matches are used as a single point. The list may still be empty.
        lstSufferPoints = GetChildrens("Suffer");
        bMulSufferPoints = true;
        if (lstSufferPoints.Count == 0)
        {
            lstSufferPoints = GetChildrens("Chest");
            bMulSufferPoints = false;
        }
    }

    private List<GameObject> GetChildrens(string sName)
    {
        // Matches by substring over the direct children of every transform, which covers every
        // depth below the root, the root itself excluded.
        List<GameObject> lstChildren = new List<GameObject>();
        foreach (Transform trn in gameObject.GetComponentsInChildren<Transform>())
        {
            for (int i = 0; i < trn.childCount; i++)
            {
                string sChildName = trn.GetChild(i).gameObject.name;
                if (sChildName.Contains(sName))
                {
                    lstChildren.Add(trn.GetChild(i).gameObject);
                }
            }
        }
        return lstChildren;
    }
    #endregion

    #region Implement IFort
    public CSFort fort
    {
        get { return m_fort; }
    }

    public Vector3 f_position
    {
        get { return transform.position; }
    }

    public float f_height
    {
        get { return m_fort.f_fHeight; }
    }
    public float f_fRadius
    {
        get { return m_fort.f_fRadius; }
    }

    public Vector3 f_vecFortDir
    {
        get { return m_bPlayer ? Vector3.right : Vector3.forward; }
    }

    public Vector3 f_vec3FortRefresh01
    {
        get { return m_goRefresh01.transform.position; }
    }

    public Vector3 f_vec3FortRefresh02
    {
        get { return m_goRefresh02.transform.position; }
    }

    public GameObject f_goTitle
    {
        get { return m_goTitle; }
    }

    /// <summary>
    /// 死亡时在墙内播放特效或在基地播放特效 【场景自己处理】
    /// </summary>
    public bool f_bInsideOfWall
    {
        get { return false; }
    }
    public void BindingBullet(GameObject goBullet, string tarBone)
    {
        // Bullets attach to refresh point 02 at zero local offset with the fort's world rotation;
        // tarBone plays no part.
        goBullet.transform.parent = m_goRefresh02.transform;
        goBullet.transform.localPosition = Vector3.zero;
        goBullet.transform.rotation = transform.rotation;
    }
    public GameObject GetChildren(string sName)
    {
        // break leaves only the inner loop, so the last exact match in traversal order is
        // returned, or null when none matches.
        GameObject obj = null;
        foreach (Transform trn in gameObject.GetComponentsInChildren<Transform>())
        {
            for (int i = 0; i < trn.childCount; i++)
            {
                if (trn.GetChild(i).gameObject.name == sName)
                {
                    obj = trn.GetChild(i).gameObject;
                    break;
                }
            }
        }
        return obj;
    }

    public Quaternion f_quaRotation
    {
        get
        {
            return transform.rotation;
        }
        set
        {
            transform.rotation = value;
        }
    }

    public CSFort f_fort
    {
        get
        {
            return m_fort;
        }
    }

    public void PlayFortRepair()
    {
        // One soldier per oil point and per repair point; Init registers three of each.
        for (int i = 0; i < m_transOil.Count; i++)
        {
            SetRestSoldier("Hero21", m_transOil, i, "加油");
        }

        for (int i = 0; i < m_transRepair.Count; i++)
        {
            SetRestSoldier("Hero21A", m_transRepair, i, "维修");
        }
        
    }

    public void RemoveFortRepair()
    {
        // The null check covers soldiers already destroyed elsewhere, since Unity objects compare
        // equal to null after destruction.
        for (int i = 0; i < m_lstRestTimeSoldier.Count; i++)
        {
            if (m_lstRestTimeSoldier[i] != null)
                GameObject.Destroy(m_lstRestTimeSoldier[i].gameObject);
        }
    }

    public void ReadyRemoveRestSoldier()
    {
        // Only sets the flag; each soldier's own script acts on it.
        for (int i = 0; i < m_lstRestTimeSoldier.Count; i++)
        {
            // 通知移除
            m_lstRestTimeSoldier[i].m_bReadyRemove = true;
        }
    }
    private void SetRestSoldier(string sSoldierName, List<GameObject> lstTransform, int uIndex, string sSoldierType)
    {
        // The soldier prefab is created and gets a fresh SCR_RestTimeSoldier.
        GameObject goOil = CSPrefabMgr.CreateGameObject(sSoldierName);
        SCR_RestTimeSoldier scrOil = goOil.AddComponent<SCR_RestTimeSoldier>();

        // Points from the oil or repair point toward the fort, with y cleared so the direction
        // stays horizontal.
        Vector3 vecDirection = f_position - lstTransform[uIndex].transform.position;

        vecDirection.y = 0;

        scrOil.m_vecDir = vecDirection.normalized;
        scrOil.m_bIsPlayer = m_fort.f_bIsPlayer;
        scrOil.m_sSoldierType = sSoldierType;

        // Stored so the removal methods can reach it later.
        m_lstRestTimeSoldier.Add(scrOil);

    }

    #endregion

    private CSTimeCheckPoint m_timeCheckPoint;
    private float m_timer;

    /// <summary>
    /// 死亡时 CSFort要等待动画播放完后才调用
    /// </summary>
    /// <param name="vec3Pos"></param>
    /// <returns></returns>
    public float GetBattleDistance(Vector3 vec3Pos)
    {
        // Returns -1 while the fort's own position counts as inside its wall. Otherwise it gives
        // the XZ distance: fort at (0,0,0) and target at (3,5,4) gives 5, with height ignored.
        if (CheckInWall(f_position))
        {
            return -1.0f;
        }
        return Vector3.Distance(new Vector3(f_position.x, 0.0f, f_position.z),
            new Vector3(vec3Pos.x, 0.0f, vec3Pos.z));
    }

    public bool CheckInWall(Vector3 vec3Pos)
    {
        // Without a wall nothing is inside.
        if (m_wall == null)
        {
            return false;
        }

        bool wallIsRight = false;

        // The wall side comes from the Init snapshots: wall x 5 and fort x 2 put the wall on the
        // right, so x = 4 is inside and x = 6 is not.
        if (m_fWallPosX - m_fPosX > 0)
        {
            wallIsRight = true;
        }
        else
        {
            wallIsRight = false;
        }

        if (wallIsRight && vec3Pos.x < m_fWallPosX)
        {
            return true;
        }
        if (!wallIsRight && vec3Pos.x > m_fWallPosX)
        {
            return true;
        }
        return false;
    }

    public void AddInWallCharacter(IBattlerObserver observer)
    {
        // Observers are added or removed only while the wall exists and is alive.
        if (m_csWall != null &&
            !m_csWall.f_bIsDie)
        {
            m_csWall.AddObserver(observer);
        }
    }
    public void DeleteInWallCharacter(IBattlerObserver observer)
    {
        if (m_csWall != null &&
            !m_csWall.f_bIsDie)
        {
            m_csWall.RemoveObserver(observer);
        }
    }

    private Vector3 GetNearestPos(Vector3 vec3LineOutPos, Vector3 vec3Position)
    {
        // Takes x from vec3Position and z from vec3LineOutPos, with y at 0.
        Vector3 vec3Des = Vector3.zero;
        vec3Des.x = vec3Position.x;
        vec3Des.z = vec3LineOutPos.z;
        return vec3Des;
    }

    void InitAniState(string sPrefabName)
    {
        // Clip index i is the component's enumeration order, so the cached mapping assumes every
        // instance of a prefab lists its clips in the same order.
        m_animation = gameObject.GetComponent<Animation>();
        m_aniState = new AnimationState[m_animation.GetClipCount()];
        m_aniName = new string[m_animation.GetClipCount()];
        int i = 0;
        foreach (AnimationState aniState in m_animation)
        {
            // The mapping is built only the first time a prefab name is seen; later forts skip
            // parsing and reuse the cached dictionary.
            if (!SCR_Character.m_DataAllPrefabAniNum.ContainsKey(sPrefabName))
            {
                // The part after '@' is the action key: "Base@Attack01" gives IndexOf 4 and
                // "Attack01". With no '@', IndexOf is -1 and the whole name is used.
                int nLastIndex = aniState.name.IndexOf("@");
                string sAniName = aniState.name.Substring(nLastIndex + 1);
                if (CSActionState.f_DataActionState.ContainsKey(sAniName))
                {

                    m_DataPrefabAniNum[(int)CSActionState.f_DataActionState[sAniName]] = i;

                }
                else
                {
                    // Clips that don't follow the naming rule are logged and left unmapped.
                    Debug.LogError("预设名" + sPrefabName + "上动画" + aniState.name + "不符合动画命名规则");
                }
            }
            m_aniState[i] = aniState;
            m_aniName[i] = aniState.name;
            i++;
        }
        // The first fort stores its dictionary in the cache, and later forts drop their own for
        // the shared one.
        if (SCR_Character.m_DataAllPrefabAniNum.ContainsKey(sPrefabName))
        {
            m_DataPrefabAniNum = SCR_Character.m_DataAllPrefabAniNum[sPrefabName];
        }
        else
        {
            SCR_Character.m_DataAllPrefabAniNum[sPrefabName] = m_DataPrefabAniNum;
        }
    }

    public void PlayAniByName(string sAniName)
    {
        if (m_aniState == null)
        {
            return;
        }
        EActionState eActionState;
        // Each action name maps to this fort's level-specific action; birth is the same for every
        // level.
        switch (sAniName)
        {
            case "攻击":
                {
                    eActionState = m_eActionAttck;
                    break;
                }
            case "走":
                {
                    eActionState = m_eActionRun;
                    break;
                }
            case "站立":
                {
                    eActionState = m_eActionStande;
                    break;
                }
            case "死亡":
                {
                    eActionState = m_eActionDie;
                    break;
                }
            case "出生":
                {
                    eActionState = EActionState.eAS_Birth;
                    break;
                }
            // Unknown names are ignored.
            default:
                return;
        }
        PlayAni(eActionState);
    }

    public void PlayAni(EActionState eActionState, bool bClampForever = false)
    {
        if (m_aniState == null)
        {
            return;
        }

        // An action with no mapping falls back to clip 0.
        int aniIndex = 0;

        if (m_DataPrefabAniNum.ContainsKey((int)eActionState))
        {
            aniIndex = m_DataPrefabAniNum[(int)eActionState];
        }

        if (aniIndex < 0 || aniIndex >= m_animation.GetClipCount())
        {
            return;
        }
        AnimationState aniState = m_aniState[aniIndex];
        string sAniName = m_aniName[aniIndex];

        // The current action is recorded even when the clip is already playing, so ChangeAniAction
        // sees the newest request.
        m_CurAction = eActionState;



        if (m_animation.IsPlaying(m_aniName[aniIndex]))
        {
            return;
        }

        // Stand and run loop with no follow-up; death plays once and stays on its last state.
        if (eActionState == EActionState.eAS_Stand01 ||
            eActionState == EActionState.eAS_Stand02 ||
            eActionState == EActionState.eAS_Stand03||
            eActionState == EActionState.eAS_Run01)
        {
            m_animation.wrapMode = WrapMode.Loop;
            m_animation.Play(sAniName);
        }
        else if (eActionState == EActionState.eAS_Die01 ||
           eActionState == EActionState.eAS_Die02 ||
            eActionState == EActionState.eAS_Die03)
        {
            m_animation.wrapMode = WrapMode.Once;
            m_animation.Play(sAniName);

        }
        else if (eActionState == EActionState.eAS_Birth)
        {
            // Birth sets the next action but schedules nothing; ShowFort calls ChangeAniAction
            // directly.
            m_animation.wrapMode = WrapMode.Once;
            m_animation.Play(sAniName);
            m_NextAction = m_eActionStande;
        }
        else if (eActionState == EActionState.eAS_Change01)
        {
            m_animation.wrapMode = WrapMode.Once;
            m_animation.Play(sAniName);

            m_NextAction = m_eActionStande;
            // Above level 2, Change01 leads to Change02 instead of standing.
            if (m_uFortState > 2)
            {
                m_NextAction = m_eActionChange;
                m_eActionChange = EActionState.eAS_Change02;
            }
            // ChangeAniAction fires after the clip's length in seconds.
            Invoke("ChangeAniAction", aniState.length);
        }
        else
        {
            // Attacks and Change02 play once, then return to standing through ChangeAniAction.
            m_animation.wrapMode = WrapMode.Once;
            m_animation.Play(sAniName);

            m_NextAction = m_eActionStande;
            Invoke("ChangeAniAction", aniState.length);
        }
    }

    void ChangeAniAction()
    {
        // Finishes when the current action is the last stage for the level; otherwise, for example
        // after an attack, it plays m_NextAction.
        if ((m_CurAction == EActionState.eAS_Birth && m_uFortState == 1)
            || (m_CurAction == EActionState.eAS_Change01 && m_uFortState == 2)
            || (m_CurAction == EActionState.eAS_Change02 && m_uFortState >= 3))
        {
            ShowFortFinish();
            return;
        }
        PlayAni(m_NextAction);
    }

    void ShowFortFinish()
    {
        // The wall is shown and plays its own birth before the fort logic finishes, and movement
        // is set up last.
        if (m_wall != null)
        {
            m_wall.SetActive(true);
            m_csWall.PlayAni(EActionState.eAS_Birth);
        }
        m_fort.ShowFortFinish();
        InitSuffererMove();
    }

    #region IBaseSufferer
    private float m_fTimeCount;
    private bool m_bIsStartTime;
    public void HideFort()
    {
        // data is read here only for f_sDieFx.
        CSBuildingCfg data = CSBuildingCfg.GetData(m_sBuildingName);
        // 如果是金山就不要播放死亡爆炸效果，直接通知副本结束
        if (m_sBuildingName.Contains("金山"))
        {
            // Gold hill: hidden at once, a death effect takes its transform, and the win award is
            // granted immediately.
            gameObject.SetActive(false);
            {
                GameObject go = CSPrefabMgr.CreateGameObject("GoldHillDie");
                go.transform.position = gameObject.transform.position;
                go.transform.rotation = gameObject.transform.rotation;
                go.transform.localScale = gameObject.transform.localScale;
                CSFbItemAward.FbWinAward(true);
            };
        }
        else
        {
            // Other forts: explosion sound, celebrations, the 1.5 count in Update toward the
            // award, then the death clip.
            string effName = data.f_sDieFx;

            PlayBoomSound();
            PlayCelebrateAni();

            // 通知副本结束
            m_bIsStartTime = true;
            // 播放基地死亡动画
            PlayAniByName("死亡");
        }
    }

    private void PlayBoomSound()
    {
        // Background music stops before the explosion sound plays.
        SCR_PlayBGMusic.StopBGMusic();
        CSAudioMgr.PlaySound("基地爆炸");
    }

    private void PlayCelebrateAni()
    {
        // Member lists are captured once here; PlayerOrEnemyPlay then picks and removes entries
        // from them.
        m_lstPlayerMembers = CSBattleMgr.f_instance.f_playerTeam.f_lstFloorMembers;
        m_lstEnemyMembers = CSBattleMgr.f_instance.f_enemyTeam.f_lstFloorMembers;

        //每个大兵，单独开启一个计时调用
        PlayerOrEnemyPlay(true);
        // One call per side starts that side's chain.
        PlayerOrEnemyPlay(false);
    }

    private List<CSBaseSufferer> m_lstPlayerMembers;
    private List<CSBaseSufferer> m_lstEnemyMembers;

    void PlayerCelebrateAni()
    {
        PlayerOrEnemyPlay(true);
    }

    void EnemyCelebrateAni()
    {
        PlayerOrEnemyPlay(false);
    }

    void PlayerOrEnemyPlay(bool bIsPlayer)
    {
        // Picks a random soldier. On the winning side (the player's side when this fort is the
        // enemy's) it celebrates, leaves the list, and the next pick follows 0.05 s later, so 10
        // soldiers take about 0.5 s. The chain stops when the list is empty or a member is not a
        // CSCharacter.
        if (bIsPlayer)
        {
            if (m_lstPlayerMembers.Count > 0)
            {
                int index = Random.Range(0, m_lstPlayerMembers.Count);
                var soldier = m_lstPlayerMembers[index] as CSCharacter;
                if (soldier != null)
                {
                    if (!m_bPlayer)
                    {
                        soldier.DoActionState(EActionState.eAs_Celebrate, true);
                        m_lstPlayerMembers.RemoveAt(index);
                        
                        Invoke("PlayerCelebrateAni", 0.05f);

                    }
                    soldier.f_bIsGameOver = true;
                }
            }
        }
        else
        {
            if (m_lstEnemyMembers.Count > 0)
            {
                int index = Random.Range(0, m_lstEnemyMembers.Count);
                var soldier = m_lstEnemyMembers[index] as CSCharacter;
                if (soldier != null)
                {
                    if (m_bPlayer)
                    {
                        soldier.DoActionState(EActionState.eAs_Celebrate, true);
                        m_lstEnemyMembers.RemoveAt(index);
                        
                        Invoke("EnemyCelebrateAni", 0.05f);

                    }
                    soldier.f_bIsGameOver = true;
                }
            }
        }
    }

    private void ShowAwardWnd()
    {
        // This fort's side lost, so !m_bPlayer is the player's win flag. SCR_TaskGoalStar handles
        // the accounting when present; otherwise the award is granted directly.
        if (SCR_TaskGoalStar.f_instance)
        {
            SCR_TaskGoalStar.f_instance.GameOverAccount(!m_bPlayer);
        }
        else
        {
            CSFbItemAward.FbWinAward(!m_bPlayer);
        }
    }
    #endregion;

    public void Fly()
    {
        // Enables the attack and movement branch in Update; it needs ShowFortFinish first, because
        // that branch uses rvoController.
        m_bIsFly = true;
    }
    private bool m_bIsFly;
}
