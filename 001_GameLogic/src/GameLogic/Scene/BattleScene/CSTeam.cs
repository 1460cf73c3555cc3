/*
 * Holds one side of a battle: its fort or boss, its mines, its members sorted both by layer (sky,
 * floor, under, gather) and by row (front, middle, back), a sky and a floor spatial grid, and its
 * population, gather and morale counters. After construction, Init must link the opposing team
 * before any building or soldier is made, because fort, building and soldier setup give the new
 * unit the opposing team's grids to search. Soldiers enter through CreateSoldier, which checks
 * population limits, creates and initialises the character, files it into lists, grids and
 * per-name counts, and builds its HP bar and minimap sign. RemoveMember undoes the filing; when a
 * character was really removed it also refunds population, advances morale, gives MP to the
 * opposing fort and may award gold. The rest-period methods stop every live member, compute or
 * restore rest positions row by row, and resume their AI.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.ConcretEntity.Character;
using GameLogic.Framework;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Building.Building;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.ConcretEntity.Building.Mine;
using GameLogic.ConcretEntity.Monster;
using GameLogic.Scene.BattleScene.Team;
using GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers;
using GameLogic.ConcretEntity.Building.Wall;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.Guide;
using GameLogic.UI.Demo2Scene.Guide;
using GameLogic.Buff;
using GameLogic.Scene.BattleScene.TaskGoal;
using GameLogic.UI.RoadSignAndMiniMap;
using GameLogic.Entity;
using GameLogic.Fight.Attacker;

namespace GameLogic.Scene.BattleScene
{
    /// <summary>
    /// Each side of the field gets its own instance; the player flag picks the facing direction,
    /// the population limit used by the f_uCurPopulation setter, and which UI setters a call
    /// reaches.
    /// </summary>
    class CSTeam
    {
        /// <summary>
        /// Set by RecruitMonsters or RecruitSingleMonsters when the monster's config type is
        /// "Boss"; a later boss replaces an earlier one. The boss is kept out of the layer lists,
        /// so GameOverStopAI and ReseumSoliderAI handle it on its own, and f_vec3FortTopPos falls
        /// back to it when there is no fort.
        /// </summary>
        private CSMonster m_Boss;
        /// <summary>
        /// The opposing team, set in Init. CreateBuilding and CreateSoldier read its floor and sky
        /// grids, and RemoveMember gives MP to its fort.
        /// </summary>
        private CSTeam m_targetTeam;
        private CSFort m_fort;
        private CSWall m_wall;
        private CSCollectEffect m_collectEffect;
        /// <summary>
        /// Sky-layer grid sized from the scene config. Flying members register in it, and enemy
        /// units whose attack type includes "天空" search it. ClearTeam sets it to null.
        /// </summary>
        private CSTeamMeshGridList m_skyMeshGridList;
        /// <summary>
        /// Floor-layer grid: ground soldiers, the fort and generic buildings register here, and the
        /// opposing fort, buildings and ground-attacking soldiers search it. ClearTeam sets it to
        /// null.
        /// </summary>
        private CSTeamMeshGridList m_floorMeshGridList;
        private CSPosition m_SceneMeshSize;
        /// <summary>
        /// Where the fort was created; the fort-position getters return this once the fort reports
        /// itself dead.
        /// </summary>
        private Vector3 m_vecFortBirthPos;
        /// <summary>
        /// Summed population cost of the team's counted soldiers. Writes through f_uCurPopulation
        /// also refresh the UI; SetMaxPopulation writes the field directly.
        /// </summary>
        private int m_uCurPopulation;
        /// <summary>
        /// -1 for the player and 1 for the enemy, set in Init and passed on to each fort
        /// CreateBuilding makes.
        /// </summary>
        private int m_iDir;
        /// <summary>
        /// Gather-soldier cap, read from config in the constructor and compared with
        /// m_uCurGatherNum each time a gather soldier is made.
        /// </summary>
        private int m_uMaxGatherNum;
        /// <summary>
        /// Gather soldiers created since the last ResetGatherNum; CreateSoldier increments it.
        /// </summary>
        private int m_uCurGatherNum;
        private int m_uBatterySoldier;
        /// <summary>
        /// Round-robin slot counters for SetRestPos, one per row. Each wraps to 0 at the per-column
        /// slot count and is cleared by ResetPVPRestSoldierNum.
        /// </summary>
        private int m_uPVPRestFront;
        private int m_uPVPRestMiddle;
        private int m_uPVPRestBack;
        /// <summary>
        /// Non-gather soldiers created; incremented in CreateSoldier and also writable through
        /// f_uSoldierNum.
        /// </summary>
        private int m_uSoldierNum;
        private float m_fMeshSize;
        /// <summary>
        /// Morale points, one per member removed while the loaded level is "battleScene"; Morale
        /// resets it to 0 when the speed buff fires.
        /// </summary>
        private float m_fMoraleNum;
        /// <summary>
        /// Threshold from config at which Morale tries to fire the speed buff.
        /// </summary>
        private float m_fMaxMoraleNum;
        /// <summary>
        /// Row x positions, set by SetMovePos outside pvp fields or by PVPSetRestPos, and read by
        /// SetRestPos.
        /// </summary>
        private float m_fBackPos;
        private float m_fMiddlePos;
        private float m_fFrontPos;
        private bool m_bIsPlayer;
        /// <summary>
        /// Becomes true once m_uCurGatherNum reaches m_uMaxGatherNum; while true CreateSoldier
        /// refuses gather soldiers. ResetGatherNum clears it.
        /// </summary>
        private bool m_bMaxGatherNum;
        /// <summary>
        /// Per-team gate for the morale speed buff; GM_AddSpeed clears it.
        /// </summary>
        private bool m_bCanAddSpeedBuff;
        private bool m_bIsStudiedTech;
        /// <summary>
        /// Members by layer. A unit sits in at most one of the sky and floor lists, chosen by its
        /// soldier type; "仙人掌" AI units and "地下" units go to the under list.
        /// </summary>
        private List<CSBaseSufferer> m_lstSkyMembers;
        private List<CSBaseSufferer> m_lstFloorMembers;
        private List<CSBaseSufferer> m_lstUnderMembers;
        /// <summary>
        /// Gather soldiers. They are in no grid and, until AddGatherToFloorMember runs, in no other
        /// layer list.
        /// </summary>
        private List<CSBaseSufferer> m_lstGatherMembers;
        private List<GameLogic.Entity.CSBaseEntity> m_lstEggs;
        private List<CSMine> m_lstHaciendas;
        /// <summary>
        /// Live count per soldier name: CreateSoldier adds one, OnSoliderDie removes one, with a
        /// floor of 0.
        /// </summary>
        private Dictionary<string, int> m_dictActiveSolidersCount;
        /// <summary>
        /// Members by config row type. "空军" and "英雄" are filed with the middle row. These lists
        /// overlap the layer lists and drive rest placement and SetRestSp.
        /// </summary>
        private List<CSBaseSufferer> m_lstFrontMembers;
        private List<CSBaseSufferer> m_lstMiddleMembers;
        private List<CSBaseSufferer> m_lstBackMembers;
        /// <summary>
        /// Read through the player team by ReseumSoliderAI and RemoveMember; only set from outside
        /// through f_SuperMan.
        /// </summary>
        private CSBaseAttacker m_SuperMan;
        private CSBaseSufferer m_SuperManTarget;
        /// <summary>
        /// One model name per ResetDeath call, duplicates kept, so its Count is the number of
        /// calls.
        /// </summary>
        private List<string> m_dictDeath = new List<string>();
        /// <summary>
        /// Speed scales handed to Init of each new non-gather soldier; GM_AddSpeed sets both.
        /// Gather soldiers always get 1.0.
        /// </summary>
        private float m_AttackSpeedScale = 1.0f;
        private float m_MoveSpeedScale = 1.0f;
        /// <summary>
        /// Static, so it is shared by both teams: the first team to fire the morale speed buff
        /// closes it for the other as well. Each constructor reopens it.
        /// </summary>
        private static bool ms_bIsOpenAddSpeedBuff = true;

        /// <summary>
        /// Scene data is looked up by CSSceneMgr.f_sCurFieldId, so the current field id must be set
        /// before a team is built.
        /// </summary>
        public CSTeam(bool bIsPlayer)
        {
            m_SceneMeshSize = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_SceneMeshSize;
            m_fMeshSize = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uGridSize;
            m_lstEggs = new List<GameLogic.Entity.CSBaseEntity>();
            m_lstSkyMembers = new List<CSBaseSufferer>();
            m_lstFloorMembers = new List<CSBaseSufferer>();
            m_lstUnderMembers = new List<CSBaseSufferer>();
            m_lstGatherMembers = new List<CSBaseSufferer>();
            m_skyMeshGridList = new CSTeamMeshGridList(m_SceneMeshSize.x, m_SceneMeshSize.y, m_fMeshSize);
            m_floorMeshGridList = new CSTeamMeshGridList(m_SceneMeshSize.x, m_SceneMeshSize.y, m_fMeshSize);
            m_lstFrontMembers = new List<CSBaseSufferer>();
            m_lstMiddleMembers = new List<CSBaseSufferer>();
            m_lstBackMembers = new List<CSBaseSufferer>();
            m_lstHaciendas = new List<CSMine>();
            m_dictActiveSolidersCount = new Dictionary<string, int>();
            m_bIsPlayer = bIsPlayer;
            m_bMaxGatherNum = false;
            m_fMoraleNum = 0;
            m_uBatterySoldier = 0;
            m_bCanAddSpeedBuff = true;
            // Reopening the shared static here means building a new pair of teams lets the speed
            // buff fire again.
            ms_bIsOpenAddSpeedBuff = true;

            // Config lookups by key: the gather cap as an int and the morale threshold as a float.
            m_uMaxGatherNum = CSBattleValueCfg.GetData("采集兵最大人口").num;
            m_fMaxMoraleNum = CSBattleValueCfg.GetData("士气杀怪数量").f_fNum;
        }

        public void ClearTeam()
        {
            // Grids are released once and the fields set to null. The characters, which run until the
            // next scene is shown, keep their layers: a released layer ignores their AddMember.
            if(m_skyMeshGridList != null)
            {
                m_skyMeshGridList.ClearMeshGrids();
                m_skyMeshGridList = null;
            }
            if(m_floorMeshGridList != null)
            {
                m_floorMeshGridList.ClearMeshGrids();
                m_floorMeshGridList = null;
            }
        }

        /// <summary>
        /// Position of the first mine only, or the origin when the team has no mine.
        /// </summary>
        public Vector3 f_vecHaciendaPos
        {
            get
            {
                if(m_lstHaciendas.Count > 0)
                    return m_lstHaciendas[0].f_position;
                return Vector3.zero;
            }
        }

        /// <summary>
        /// Must run before CreateBuilding or CreateSoldier, since both read the opposing team's
        /// grids through m_targetTeam.
        /// </summary>
        public void Init(CSTeam targetTeam)
        {
            m_targetTeam = targetTeam;
            m_iDir = m_bIsPlayer ? -1 : 1;
        }

        /// <summary>
        /// The "狂暴" buff is created only when the user's owned items contain that key; the two
        /// speed buffs are created for every team.
        /// </summary>
        public void InitBuff()
        {
            if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("狂暴"))
            {
                CSBuff.CreateBuff("狂暴", m_bIsPlayer);
            }

            CSBuff.CreateBuff("加速", m_bIsPlayer);
            CSBuff.CreateBuff("加速敌", m_bIsPlayer);

            CSDll2Unity.SetMoraleActive(true);
        }

        /// <summary>
        /// Player side: forwards each hero death to the star-goal tracker. Enemy side: counts kills
        /// only on fields whose id contains "threeMinutes".
        /// </summary>
        public void ResetDeath(string ModelName)
        {
            m_dictDeath.Add(ModelName);

            if (m_bIsPlayer)
            {
                if (CSTaskGoalStar.f_instance != null)
                {
                    CSTaskGoalStar.f_instance.RetHeroDeath(ModelName);
                }
            }
            else
            {
                if (SCR_BattleDuration.f_instance != null && CSSceneMgr.f_sCurFieldId.Contains("threeMinutes"))
                {
                    SCR_BattleDuration.f_instance.SetEnemyCount(m_dictDeath.Count);

                    if (CSTaskGoalStar.f_instance != null)
                    {
                        CSTaskGoalStar.f_instance.RetDeathCount(m_dictDeath.Count);
                    }

                    // The comparison is >=, so TimeGameOver(true) is called on the 300th call and
                    // again on each later one.
                    if(m_dictDeath.Count >= 300)
                    {
                        SCR_BattleDuration.f_instance.TimeGameOver(true);
                    }
                }
            }
        }

        public List<string> f_dictDeath
        {
            get
            {
                return m_dictDeath;
            }
        }

        /// <summary>
        /// Picks a branch by building name. The exact name "矿山" is tested before the Contains("金山")
        /// test, and the final else treats any unmatched name as a generic building. Init must have
        /// run, because the fort and building branches read m_targetTeam.
        /// </summary>
        public void CreateBuilding(CSBattlefieldCfg cfg, bool bIsBattleShow = false)
        {
            // First of three fort branches with the same steps: refuse a second fort, record the
            // birth position, create and init the fort, then register it in this team's floor grid
            // with only the opposing floor grid to search.
            if (cfg.f_sBuildingName == "基地" || cfg.f_sBuildingName.Contains("限时杀敌基地"))
            {
                // A second fort for the same side is logged and dropped; the first fort stays.
                if (m_fort != null)
                {
                    Debug.LogError("同一阵营不能有多个基地");
                    return;
                }

                Vector3 pos = cfg.f_vec3Pos;

                m_vecFortBirthPos = pos;
                m_fort = CSPrefabMgr.CreateFort(this, cfg.f_sBuildingName, pos, cfg.f_fAngle, m_iDir, bIsBattleShow);
                m_fort.Init(m_bIsPlayer, this, bIsBattleShow);

                // The fort is given only the opposing floor grid to search, not the sky grid.
                List<CSTeamMeshGridList> lstMeshGridList = new List<CSTeamMeshGridList>();
                lstMeshGridList.Add(m_targetTeam.m_floorMeshGridList);
                m_fort.InitMeshInfo(m_floorMeshGridList, lstMeshGridList);
            }
            else if (cfg.f_sBuildingName == "矿山")
            {
                // Mines join m_lstHaciendas only; they are in no layer list or grid, so member
                // loops and GetAllMembers never see them.
                CSMine mine = CSPrefabMgr.CreateMine(cfg.f_sBuildingName, cfg.f_vec3Pos);
                mine.Init(this, cfg.f_sBuildingName);
                m_lstHaciendas.Add(mine);
            }
            else if (cfg.f_sBuildingName.Contains("金山"))
            {
                if (m_fort != null)
                {
                    Debug.LogError("同一阵营不能有多个基地");
                    return;
                }

                Vector3 pos = cfg.f_vec3Pos;

                m_vecFortBirthPos = pos;
                m_fort = CSPrefabMgr.CreateFort(this, cfg.f_sBuildingName, pos, cfg.f_fAngle, m_iDir, bIsBattleShow);
                m_fort.Init(m_bIsPlayer, this, bIsBattleShow);

                List<CSTeamMeshGridList> lstMeshGridList = new List<CSTeamMeshGridList>();
                lstMeshGridList.Add(m_targetTeam.m_floorMeshGridList);
                m_fort.InitMeshInfo(m_floorMeshGridList, lstMeshGridList);
            }
            else if (cfg.f_sBuildingName == "三头蛇" || cfg.f_sBuildingName.Contains("岩浆三头蛇基地"))
            {
                if (m_fort != null)
                {
                    Debug.LogError("同一阵营不能有多个基地");
                    return;
                }

                Vector3 pos = cfg.f_vec3Pos;

                m_vecFortBirthPos = pos;
                m_fort = CSPrefabMgr.CreateFort(this, cfg.f_sBuildingName, pos, cfg.f_fAngle, m_iDir, bIsBattleShow);
                m_fort.Init(m_bIsPlayer, this, bIsBattleShow);

                List<CSTeamMeshGridList> lstMeshGridList = new List<CSTeamMeshGridList>();
                lstMeshGridList.Add(m_targetTeam.m_floorMeshGridList);
                m_fort.InitMeshInfo(m_floorMeshGridList, lstMeshGridList);
            }
            else if(cfg.f_sBuildingName == "岩浆地表")
            {
                // Magma terrain is only a scene object, kept in no list, so no team method touches
                // it afterwards.
                GameObject go = CSPrefabMgr.CreateGameObject("MagmaTerrain");
                go.transform.localPosition = cfg.f_vec3Pos;
            }
            else
            {
                // Generic buildings join the floor list, so GetMemberCountByType("地面"),
                // GetAllMembers and the stop/resume loops include them, and they use the same
                // floor-grid registration as forts.
                CSBuilding building = CSPrefabMgr.CreateBuilding(cfg.f_sBuildingName, cfg.f_vec3Pos);
                building.Init(this, cfg.f_sBuildingName, 0, false);
                m_lstFloorMembers.Add(building);

                List<CSTeamMeshGridList> lstMeshGrid = new List<CSTeamMeshGridList>();
                lstMeshGrid.Add(m_targetTeam.m_floorMeshGridList);
                building.InitMeshInfo(m_floorMeshGridList, lstMeshGrid);
            }
        }

        /// <summary>
        /// A config-placed monster is created through RecruitMonsters with a count of one.
        /// </summary>
        public void CreateMonster(CSBattlefieldCfg cfg)
        {
            RecruitMonsters(cfg.f_sMonsterName, 1, cfg.f_vec3Pos, cfg.f_fAngle);
        }

        /// <summary>
        /// Pushes the current population and gather-cap flag to the UI together with the scene's
        /// player population limit.
        /// </summary>
        public void SetPopulation()
        {
            var limit = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uPlayerPopulationLimit;
            CSDll2Unity.SetPopulation(m_bIsPlayer, m_uCurPopulation, m_bMaxGatherNum, limit);
        }
        /// <summary>
        /// Central creation path for every recruit method; returns null when the soldier is
        /// refused. Checks run in order: battery soldiers at the cap, gather soldiers past the
        /// gather cap, then cost against the limit.
        /// </summary>
        private CSCharacter CreateSoldier(string sSoldierName, Vector3 pos, bool bPlayer,bool bAddpopulation, CSCharacter owner = null, bool bIsBattery = false, bool bRefreshWave = false, int uWaveIndex = -1, float fDataScale = 1.0f, bool bBattleShow = false, bool bShowSoldierName = false)
        {
            var limit = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uPlayerPopulationLimit;
            var enemyLimit = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uEmenyPopulationLimit;
            // The limit follows bPlayer, the side asked for, not m_bIsPlayer.
            var curLimit = bPlayer ? limit : enemyLimit;
  
            // At or over the limit, battery soldiers are refused here. Others go on to the cost
            // check, which refuses any with a positive cost: at limit 20 and population 20, cost 0
            // passes and cost 1 is refused.
            if (f_uCurPopulation >= curLimit)
            {
                if (bIsBattery)
                    return null;
            }

            CSSoldierCfg cfg = CSSoldierCfg.GetData(sSoldierName);

            if(m_bMaxGatherNum && cfg.f_sAIType == "采集")
            {
                return null;
            }

            // The cost is checked even when bAddpopulation is false. Example: population 18, cost
            // 3, limit 20 gives 21 > 20, so null.
            if (f_uCurPopulation + cfg.population > curLimit)
            {
                return null;
            }


            CSCharacter character = null;

            // Only counted soldiers raise the population, and the setter refreshes the UI.
            // bAddpopulation also goes to Init; RemoveMember refunds only when the character's
            // f_bAddPopulation is set.
            if (bAddpopulation)
                f_uCurPopulation += cfg.population;
            // The global object count rises for every soldier that passes the checks; RemoveMember
            // lowers it only when it really removed a character from a list.
            CSBattleMgr.f_instance.f_uObjCount++;

            // Gather soldiers get no grid registration and no sky or floor list entry, and are
            // created with fixed 1.0 data and speed scales, ignoring fDataScale and the team's
            // speed scales.
            if (cfg.f_sAIType == "采集")
            {
                character = CSPrefabMgr.CreateCharacter(cfg.prefabName, bPlayer, bShowSoldierName, sSoldierName);
                character.Init(m_bIsPlayer, sSoldierName, this, pos, bAddpopulation, owner, bIsBattery, bRefreshWave, uWaveIndex, 1.0f, 1.0f, 1.0f);
                character.f_uEntityId = CSEntityMgr.CreateEntityId();

                string HpBarType = cfg.f_sType;
                GameObject go = character.f_goTitle;
                float fWidth = CSSoldierCfg.GetData(character.f_sModelName).f_fHpBarScale * CSBattleValueCfg.GetData("血条一个单位的长度").f_fNum;

                // HP bar, passive-skill button and slider are built only when neither the caller
                // nor the current field marks a battle show.
                if (!bBattleShow && CSSceneMgr.f_sCurFieldId != "battleShow")
                {
                    CSDll2Unity.CreateHpBar(character.f_uEntityId, go.transform.position, false, false, character.f_sModelName, character.f_bIsPlayer, true, HpBarType, fWidth);

                    if (bPlayer)
                        SCR_PassiveSkillBtnMgr.f_instance.CreatePassiveSkillBtn(character.f_sModelName);

                    new CSCharacterSlider(character);
                    character.RefreshHP(character.curHP, character.maxHP);
                }

                m_lstGatherMembers.Add(character);
                m_uCurGatherNum++;

                // Only the player's fort shows the collect count, keyed by the fort's entity id.
                if (m_uCurGatherNum != 0 && m_bIsPlayer)
                {
                    CSDll2Unity.SetCollectCount(f_fort.f_uEntityId, m_uCurGatherNum);
                }

                // Example with a cap of 5: the fifth gather soldier sets the flag and refreshes
                // the UI, and the sixth request is refused earlier in this method.
                if (m_uMaxGatherNum <= m_uCurGatherNum)
                {
                    m_bMaxGatherNum = true;
                    CSDll2Unity.SetPopulation(m_bIsPlayer, m_uCurPopulation, m_bMaxGatherNum, curLimit);
                }

                // The collect guide effect starts while the collect-guide flag is set and the
                // "点击采矿兵" trigger state is not yet reached; CameraHoming later uses this effect.
                if (CSGuideTrigger.ms_bCollectGuide && CSCommunication.ms_instance != null && !CSCommunication.ms_instance.RetGuideTriggerState("点击采矿兵", true))
                {
                    m_collectEffect = new CSCollectEffect();
                    m_collectEffect.LookCollect();
                }
            }
            else
            {
                // Here the entity id is assigned before Init, which receives the data scale and
                // the team's current speed scales.
                m_uSoldierNum++;
                CSBattleMgr.f_instance.SetActionLimit();
                character = CSPrefabMgr.CreateCharacter(cfg.prefabName, bPlayer, bShowSoldierName, sSoldierName);
                character.f_uEntityId = CSEntityMgr.CreateEntityId();
                character.Init(m_bIsPlayer, sSoldierName, this, pos, bAddpopulation, owner, bIsBattery, bRefreshWave, uWaveIndex, fDataScale, m_AttackSpeedScale, m_MoveSpeedScale);

                string sAttackSoldirsType = cfg.f_sAttackSolidersType;
                // Healers ("治愈") search their own team's grids so they can find allies; all other
                // soldiers search the opposing team. An attack type containing both "天空" and "地面"
                // gets both grids.
                CSTeam owerTeam = (cfg.f_sAIType == "治愈") ? this : m_targetTeam;
                List<CSTeamMeshGridList> lstMeshGridList = new List<CSTeamMeshGridList>();
                if (sAttackSoldirsType.Contains("天空"))
                {
                   lstMeshGridList.Add(owerTeam.m_skyMeshGridList);
                }
                if (sAttackSoldirsType.Contains("地面"))
                {
                    lstMeshGridList.Add(owerTeam.m_floorMeshGridList);
                }

                // The soldier type picks both the member list and the grid the soldier registers
                // in. Any other value leaves it in neither list and unregistered.
                switch (cfg.f_sSoliderType)
                {
                    case "地面":
                        m_lstFloorMembers.Add(character);
                        character.InitMeshInfo(m_floorMeshGridList, lstMeshGridList);
                        break;
                    case "天空":
                        m_lstSkyMembers.Add(character);
                        character.InitMeshInfo(m_skyMeshGridList, lstMeshGridList);
                        break;
                }

                if (!bBattleShow && CSSceneMgr.f_sCurFieldId != "battleShow")
                {
                    string HpBarType = cfg.f_sType;
                    GameObject go = character.f_goTitle;
                    float fWidth = CSSoldierCfg.GetData(character.f_sModelName).f_fHpBarScale * CSBattleValueCfg.GetData("血条一个单位的长度").f_fNum;
                    CSDll2Unity.CreateHpBar(character.f_uEntityId, go.transform.position, false, false, character.f_sModelName, character.f_bIsPlayer, true, HpBarType, fWidth);

                    if (bPlayer)
                        SCR_PassiveSkillBtnMgr.f_instance.CreatePassiveSkillBtn(character.f_sModelName);

                    new CSCharacterSlider(character);
                    character.RefreshHP(character.curHP, character.maxHP);
                }
            }
            if(bBattleShow)
            {
                character.f_bIsBattleShow = true;
            }
            // Row filing by config type. "空军" and "英雄" join the middle row; types matching no case
            // join no row, so rest placement and SetRestSp skip them.
            switch (cfg.f_sType)
            {
                case "前排":
                    m_lstFrontMembers.Add(character);
                    break;
                case "中排":
                case "空军":
                case "英雄":
                    m_lstMiddleMembers.Add(character);
                    break;
                case "后排":
                    m_lstBackMembers.Add(character);
                    break;
            }
            // First soldier of a name starts its count at 0, then every creation adds one.
            if (!m_dictActiveSolidersCount.ContainsKey(sSoldierName))
            {
                m_dictActiveSolidersCount[sSoldierName] = 0;
            }

            m_dictActiveSolidersCount[sSoldierName]++;

            // A minimap sign needs both forts, since it is set up from the two fort positions; in
            // battle show none is made.
            if (CSSceneMgr.f_sCurFieldId != "battleShow" && m_fort != null && m_targetTeam.m_fort != null)
            {
               character._characterMapSign = SCR_MiniMapController._instance.InitSoldierSign(sSoldierName,pos,bPlayer,m_fort.f_position, m_targetTeam.m_fort.f_position);
            }

            if (bPlayer && CSTaskGoalStar.f_instance != null)
            {
                CSTaskGoalStar.f_instance.RetSummonCount(sSoldierName);
            }

            // Soldiers whose config defense is "金色" get the gold circle effect.
            if (cfg.f_sSpecificDefense == "金色")
            {
                character.AddGoldCircle();
            }

            return character;
        }

        public void CreateSuperMan()
        {
            // The hero is recruited through the parabolic path at five units above the origin,
            // which also spends MP.
            Vector3 vec3Pos = Vector3.up * 5;
            CSParabolicRefreshSoldiers.RecruitSoldiersAndUseMP("英雄", vec3Pos, true, false, true, false, 0);
        }

        /// <summary>
        /// Delegates to the collect effect that CreateSoldier makes while the collect guide is
        /// active.
        /// </summary>
        public void CameraHoming()
        {
            m_collectEffect.CameraHoming();
        }

        /// <summary>
        /// Moves a gather soldier into the floor layer with a new entity id, HP bar, passive button
        /// and slider. It stays in m_lstGatherMembers too, so RemoveMember's gather check still
        /// finds it.
        /// </summary>
        public void AddGatherToFloorMember(CSCharacter member)
        {
            m_lstFloorMembers.Add(member);

            member.f_uEntityId = CSEntityMgr.CreateEntityId();

            string HpBarType = CSSoldierCfg.GetData(member.f_sModelName).f_sType;
            GameObject go = member.f_goTitle;
            float fWidth = CSSoldierCfg.GetData(member.f_sModelName).f_fHpBarScale * CSBattleValueCfg.GetData("血条一个单位的长度").f_fNum;
            CSDll2Unity.CreateHpBar(member.f_uEntityId, go.transform.position, false, false, member.f_sModelName, member.f_bIsPlayer, true, HpBarType, fWidth);

            if (m_bIsPlayer)
                SCR_PassiveSkillBtnMgr.f_instance.CreatePassiveSkillBtn(member.f_sModelName);

            new CSCharacterSlider(member);
            member.RefreshHP(member.curHP, member.maxHP);
        }

        /// <summary>
        /// Every one of uCount soldiers is created at the same point, offset by the fort position
        /// when bIsAddFortPos is set. Refused creations add null entries, so callers should check
        /// each item.
        /// </summary>
        public List<CSCharacter> RecruitSoldiers(string sSoldierName, int uCount, Vector3 pos, bool bPlayer, bool bAddpopulation,
            bool bIsAddFortPos = true, bool bIsBattery = false, bool bRefreshWave = false, int uWaveIndex = 0, float fDataScale = 1.0f,
            bool bBattleShow = false, bool bShowSoldierName = false)
        {
            // Outside battle show a team without a fort cannot recruit here and gets null, not an
            // empty list.
            if (!bBattleShow && m_fort == null)
            {
                return null;
            }

            List<CSCharacter> lstCharacter = new List<CSCharacter>();

            Vector3 tmpPos = bIsAddFortPos ? m_fort.f_position + pos : pos;

            for (int i = 0; i < uCount; ++i)
            {
                CSCharacter member = CreateSoldier(sSoldierName, tmpPos, bPlayer, bAddpopulation,
                    null, bIsBattery, bRefreshWave, uWaveIndex, fDataScale,bBattleShow, bShowSoldierName);
                lstCharacter.Add(member);
            }
            return lstCharacter;
        }

        /// <summary>
        /// Creates one player-side soldier that counts toward population at the given position.
        /// </summary>
        public CSCharacter RecruitSkeletonSoliders(string sSoldierName, int uCount, Vector3 pos)
        {
            return CreateSoldier(sSoldierName, pos, true,true);
        }

        /// <summary>
        /// Soldiers are created with AI stopped and stacked upward by twice their RVO radius per
        /// index: radius 0.5 puts index 2 two units higher. Each faces its target horizontally.
        /// </summary>
        public List<CSCharacter> RecruitFissionSoldiers(string sSoldierName, int uCount, Vector3 pos, bool bPlayer, bool bAddpopulation)
        {
            List<CSCharacter> lstCharacter = new List<CSCharacter>();

            for (int i = 0; i < uCount; ++i)
            {
                CSCharacter member = CreateSoldier(sSoldierName, pos, bPlayer, bAddpopulation);

                // A refused creation ends the loop and returns the members made so far.
                if (member == null)
                {
                    return lstCharacter;
                }

                member.StopAI();
                member.f_position = member.f_position + new Vector3(0f, member.f_fRvoRadius * 2f * i, 0f);

                // A member with no target ends the loop; it is not in the returned list but stays
                // in the team.
                if (member.f_target == null)
                {
                    return lstCharacter;
                }
                Vector3 targetPos = member.f_target.GetNearestPos(member.f_position);
                // Zeroing y keeps the facing horizontal; Unity's normalized gives a zero vector
                // when target and member share x and z.
                Vector3 direction = new Vector3(targetPos.x, 0, targetPos.z) - new Vector3(member.f_position.x, 0, member.f_position.z);
                member.f_vecDirectDir = direction.normalized;

                lstCharacter.Add(member);
            }

            return lstCharacter;
        }

        /// <summary>
        /// One counted soldier whose battle-show flag follows the current field. Non-healers
        /// without a target make the method return null even though the soldier was created and
        /// filed.
        /// </summary>
        public CSCharacter RecruitDiggerSoldiers(string sSoldierName, int uCount, Vector3 pos, bool bPlayer)
        {
            CSCharacter member = CreateSoldier(sSoldierName, pos, bPlayer, true, null, false, false, 0, 1.0f, (CSSceneMgr.f_sCurFieldId == "battleShow"));

            if (member == null || (member.f_target == null && member.f_sAIType != "治愈"))
            {
                return null;
            }

            if (member.f_sAIType != "治愈")
            {
                Vector3 targetPos = member.f_target.GetNearestPos(member.f_position);
                Vector3 direction = new Vector3(targetPos.x, 0, targetPos.z) - new Vector3(member.f_position.x, 0, member.f_position.z);
                member.f_vecDirectDir = direction.normalized;
            }
            else
            {
                // Healers get a zero direction instead of facing a target.
                member.f_vecDirectDir = Vector3.zero;
            }
            return member;
        }

        /// <summary>
        /// Spawns one uncounted "弹弓石人" at the bullet on the bullet owner's side, owned by the
        /// bullet's character, and links it back to that character. Without a fort it returns null.
        /// </summary>
        public List<CSCharacter> RecruitSoldiers(CSBullet bullet)
        {
            List<CSCharacter> lstCharacter = new List<CSCharacter>();

            if (m_fort == null)
            {
                return null;
            }

            for (int i = 0; i < 1; ++i)
            {
                CSCharacter character = bullet.owner as CSCharacter;
                CSCharacter member = CreateSoldier("弹弓石人", bullet.f_position, bullet.owner.f_bIsPlayer, false,
                    character, false, false, 0, 1.0f, (CSSceneMgr.f_sCurFieldId == "battleShow"));
                character.f_CharacterBullet = member;
                lstCharacter.Add(member);
            }
            return lstCharacter;
        }

        /// <summary>
        /// Each monster reads its model name and type from config. A boss goes to m_Boss, others to
        /// the floor list. Monsters are not registered in any grid here.
        /// </summary>
        public void RecruitMonsters(string sMonsterName, int uCount, Vector3 pos,float fAngle=0.0f, GameObject parent = null)
        {
            for (int i = 0; i < uCount; ++i)
            {
                string sMonsterModelName = CSMonsterCfg.GetData(sMonsterName).f_sModelName;
                CSMonster monster = CSPrefabMgr.CreateMonster(sMonsterModelName, fAngle);
                monster.Init(m_bIsPlayer, sMonsterName, pos, this);

                if (CSMonsterCfg.GetData(sMonsterName).f_sMonsterType == "Boss")
                    m_Boss = monster;
                else
                    m_lstFloorMembers.Add(monster);

                monster.SetParent(parent);
            }
        }

        /// <summary>
        /// Same steps as RecruitMonsters for a single monster, returning it to the caller.
        /// </summary>
        public CSBaseSufferer RecruitSingleMonsters(string sMonsterName, Vector3 pos, float fAngle = 0.0f, GameObject parent = null)
        {
            string sMonsterModelName = CSMonsterCfg.GetData(sMonsterName).f_sModelName;
            CSMonster monster = CSPrefabMgr.CreateMonster(sMonsterModelName, fAngle);
            monster.Init(m_bIsPlayer, sMonsterName, pos, this);

            if (CSMonsterCfg.GetData(sMonsterName).f_sMonsterType == "Boss")
                m_Boss = monster;
            else
                m_lstFloorMembers.Add(monster);

            monster.SetParent(parent);

            return monster;
        }

        /// <summary>
        /// Needs no fort: the position is used as given and population is not added, though the
        /// cost check in CreateSoldier still applies.
        /// </summary>
        public void RecruitSoldiersWithoutFort(string sSoldierName, int uCount, Vector3 pos, bool bPlayer)
        {
            for (int i = 0; i < uCount; ++i)
            {
                CreateSoldier(sSoldierName, pos, bPlayer, false);
            }
        }

        /// <summary>
        /// Routes the fort HP to the player or enemy fort display by side.
        /// </summary>
        public void RefreshHP(float fCurHP, float fMaxHP)
        {
            if (m_bIsPlayer)
            {
                CSDll2Unity.SetPlayerFortHP(fCurHP, fMaxHP);
            }
            else
            {
                CSDll2Unity.SetEnemyFortHP(fCurHP, fMaxHP);
            }

        }

        /// <summary>
        /// Both sides update the magic value display; only the player also gets the fort MP panel
        /// with the upgrade cost.
        /// </summary>
        public void RefreshMP(int uCurMP, int uMaxMP, int uUpgradeConMP)
        {
            if (m_bIsPlayer)
            {
                CSDll2Unity.SetPlayerFortMP(uCurMP, uMaxMP, uUpgradeConMP);
            }

            CSDll2Unity.SetCurMaigcValue(m_bIsPlayer, uCurMP, uMaxMP);
        }


        /// <summary>
        /// Fort level and upgrade cost are shown for the player only.
        /// </summary>
        public void RefreshFortLevel(int uCurLevel, int uMaxLevel)
        {
            if(!m_bIsPlayer)
            {
                return;
            }

            CSDll2Unity.RefreshFortLevel(uCurLevel, uMaxLevel);
        }

        public void RefreshUpConsumeMP(int uConsumeMP)
        {
            if(!m_bIsPlayer)
            {
                return;
            }

            CSDll2Unity.SetUpConsumeValue(uConsumeMP);
        }

        /// <summary>
        /// Checks and spends in one call: the MP is used only when the fort exists and has enough;
        /// otherwise nothing changes and false is returned.
        /// </summary>
        public bool CheckFortMP(int uMP)
        {
            if (m_fort != null && m_fort.IsHaveEnoughMP(uMP, 1))
            {
                m_fort.UseMP(uMP, 1);
                return true;
            }

            return false;
        }

        /// <summary>
        /// No fort means no skill. For the player, "英雄横向冲击波" also starts the battle camera's
        /// shock-wave move before the fort runs the skill.
        /// </summary>
        public void DoSkill(string sSkillName)
        {
            if (m_fort == null)
            {
                return;
            }

            if(m_bIsPlayer)
            {
                switch (sSkillName)
                {
                    case "英雄横向冲击波":
                        SCR_BattleScene.m_scrBattleCameraMove.DoSkillHorizontalShockWave();
                        break;
                    default:
                        break;
                }
            }

            m_fort.DoSkill(sSkillName);
        }

        /// <summary>
        /// The skill goes to the front-most matching hero found by CheckFrontByHeroName; with none
        /// a message is logged.
        /// </summary>
        public void DoPassiveSkill(string sSkillName, string sHeroName)
        {
            CSCharacter hero = CheckFrontByHeroName(sHeroName);
            if(hero != null)
            {
                hero.DoPassiveSkill(sSkillName);
            }
            else
            {
                Debug.Log("Dont have " + sHeroName);
            }

        }

        /// <summary>
        /// Searches the player team's floor then sky lists, whatever team it is called on, and
        /// keeps the character of that model name with the largest x. Example: matches at x 3 and x
        /// 7 return the one at 7; on a tie the first found stays, as the test is strict. Returns
        /// null with no match.
        /// </summary>
        public CSCharacter CheckFrontByHeroName(string sHeroName)
        {
            CSCharacter hero = null;
            float fPos = float.MinValue;

            List<List<CSBaseSufferer>> listMember = new List<List<CSBaseSufferer>>();

            List<CSBaseSufferer> lstFloorMembers = CSBattleMgr.f_instance.f_playerTeam.f_lstFloorMembers;
            List<CSBaseSufferer> lstSkyMembers = CSBattleMgr.f_instance.f_playerTeam.f_lstSkyMembers;

            listMember.Add(lstFloorMembers);
            listMember.Add(lstSkyMembers);

            for (int j = 0; j < listMember.Count; j++)
            {
                for (int i = 0; i < listMember[j].Count; i++)
                {
                    CSCharacter character = listMember[j][i] as CSCharacter;
                    if (character != null && character.f_sModelName == sHeroName)
                    {
                        if (listMember[j][i].f_position.x > fPos)
                        {
                            fPos = listMember[j][i].f_position.x;
                            hero = character;
                        }
                    }
                }
            }
            return hero;
        }

        /// <summary>
        /// After the fort upgrade one "采矿兵" is recruited at the fort position on the player side
        /// with population counted; without a fort nothing happens.
        /// </summary>
        public void TechUpgrade()
        {
            if (m_fort == null)
            {
                return;
            }

            m_fort.TechUpgrade();

            RecruitSoldiers("采矿兵", 1, Vector3.zero, true, true);
        }

        /// <summary>
        /// After this, the fort-dependent methods such as RecruitSoldiers, DoSkill and CheckFortMP
        /// return early or false.
        /// </summary>
        public void OnFortDie()
        {
            m_fort = null;
        }

        /// <summary>
        /// Full removal of a dead or departing member; ProvisionalRemoveMember does the same list
        /// removal without any of the follow-up effects.
        /// </summary>
        public void RemoveMember(CSBaseSufferer battler)
        {
            // Leaves the spatial layer first, before the list removals.
            battler.RemoveInLayer();

            bool boolean = false;
            CSCharacter character = battler as CSCharacter;

            switch (battler.f_sSoliderType)
            {

                case "地面":
                    boolean = m_lstFloorMembers.Remove(battler);
                    break;
                case "天空":
                    boolean = m_lstSkyMembers.Remove(battler);
                    break;
                case "地下":
                    boolean = m_lstUnderMembers.Remove(battler);
                    break;
            }


            // "仙人掌" units are also removed from the under list, and gather units from the gather
            // list. Each later check overwrites the flag, so for a gather soldier on the floor the
            // flag reflects the gather-list removal.
            if(battler.f_sAIType == "仙人掌")
            {
                boolean = m_lstUnderMembers.Remove(battler);
            }

            if(battler.f_sAIType == "采集")
            {
                boolean = m_lstGatherMembers.Remove(battler);
            }

            // The follow-up runs only if the last list removal found the member, so a second call
            // for the same battler does none of it again.
            if (boolean && character != null)
            {
                CSSoldierCfg curCharacterCfg = CSSoldierCfg.GetData(character.f_sModelName);

                if (character.f_bAddPopulation)
                    f_uCurPopulation -= curCharacterCfg.population;
                

                // Morale is kept on the team that lost the member, and only in the "battleScene"
                // level.
                if (SCR_InitGame.LoadedLevelName == "battleScene")
                {
                    Morale();
                }

                // The opposing fort recovers the MP the dying soldier's config sets, except in
                // battle show.
                if (CSSceneMgr.f_sCurFieldId != "battleShow" && f_targetTeam.m_fort != null)
                {
                    f_targetTeam.m_fort.RecoverMP(curCharacterCfg.f_uDieAddMp, false, false, true);
                }
               


                // On "FightGoldHill" fields enemy deaths pay gold: (int)(max HP × ratio), so max
                // HP 250 with ratio 0.1 pays 25, added to the running total and reported to the
                // star-goal tracker.
                if (CSSceneMgr.f_sCurFieldId.Contains("FightGoldHill") && !m_bIsPlayer)
                {

                    float fGoldRPercentage = CSBattleValueCfg.GetData("金币比率").f_fNum;
                    int InCreaseGold = (int)(battler.f_Property.m_fMaxHP * fGoldRPercentage);
                    SCR_BattleDuration.m_fAmountGold += InCreaseGold;

                    if (CSTaskGoalStar.f_instance != null)
                    {
                        CSTaskGoalStar.f_instance.RetGoldCount(SCR_BattleDuration.m_fAmountGold);
                    }


                    // The floating "+gold" label is placed under UIRoot at the dead unit's
                    // position, faces the camera, is scaled to 5 and is destroyed after one
                    // second.
                    GameObject goldNumLabel = CSPrefabMgr.CreateGameObject("GoldLabel");
                    goldNumLabel.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
                    goldNumLabel.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    goldNumLabel.transform.localPosition = Vector3.zero;
                    goldNumLabel.transform.rotation = Camera.main.transform.rotation;
                    goldNumLabel.transform.position = battler.f_position;
                    goldNumLabel.transform.localScale = Vector3.one * 5;
                    GameObject goldNumLabelText = goldNumLabel.transform.GetChild(0).gameObject;
                    goldNumLabelText.GetComponent<UILabel>().text = "+" + InCreaseGold.ToString();
                    goldNumLabelText.SetActive(true);

                    string aniName = "";

                    // Collects the clip state names so one can be picked at random; with int
                    // arguments Random.Range excludes the upper bound, so index 0 or 1 is chosen.
                    string[] stateNames = new string[goldNumLabel.GetComponentInChildren<Animation>().GetClipCount()];

                    int uStateIndex = 0;

                    foreach (AnimationState state in goldNumLabel.GetComponentInChildren<Animation>())
                    {
                        stateNames[uStateIndex] = state.name;

                        uStateIndex++;
                    }

                    //随机播放动画
                    aniName = stateNames[UnityEngine.Random.Range(0, 2)];

                    goldNumLabel.GetComponentInChildren<Animation>().PlayQueued(aniName);

                    GameObject.Destroy(goldNumLabel, 1f);
                }
                    CSBattleMgr.f_instance.f_uObjCount--;
            }
            // Runs even when no list removal succeeded. For the player, once no character with
            // this model name remains in the player team's floor or sky lists, its passive-skill
            // button goes, and the hero-change button is hidden if the super man is missing or
            // dead.
            if (character != null)
            {
                if (m_bIsPlayer)
                {
                    bool Ishave = CheckIsHave(character.f_sModelName);
                    if (!Ishave)
                    {
                        
                        if (SCR_PassiveSkillBtnMgr.f_instance != null)
                        {
                            CSBaseAttacker SuperMan = CSBattleMgr.f_instance.f_playerTeam.f_SuperMan;
                            if (SuperMan == null || SuperMan.f_bIsDie)
                            {
                                SCR_HeroChangeFight.ms_instance.SetHeroChangeBtnActive(false);
                            }
                            SCR_PassiveSkillBtnMgr.f_instance.DestroyPassiveSkillBtn(character.f_sModelName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when the player team's floor or sky list holds a character with this model name;
        /// the break leaves only the inner loop, which does not change the result.
        /// </summary>
        private bool CheckIsHave(string sHeroName)
        {
            List<List<CSBaseSufferer>> listMember = new List<List<CSBaseSufferer>>();
            List<CSBaseSufferer> lstFloorMembers = CSBattleMgr.f_instance.f_playerTeam.f_lstFloorMembers;
            List<CSBaseSufferer> lstSkyMembers = CSBattleMgr.f_instance.f_playerTeam.f_lstSkyMembers;
            listMember.Add(lstFloorMembers);
            listMember.Add(lstSkyMembers);
            bool isHave = false;
            for (int j = 0; j < listMember.Count; j++)
            {
                for (int i = 0; i < listMember[j].Count; i++)
                {
                    CSCharacter character = listMember[j][i] as CSCharacter;
                    if (character != null && character.f_sModelName == sHeroName)
                    {
                        isHave = true;
                        break;
                    }
                }
            }
            return isHave;
        }
        //临时使用
        public void ProvisionalRemoveMember(CSBaseSufferer battler)
        {
            // Same layer and list removal as RemoveMember, with no population refund, morale, MP,
            // gold or UI changes.
            battler.RemoveInLayer();

            switch (battler.f_sSoliderType)
            {
                case "地面":
                    m_lstFloorMembers.Remove(battler);
                    break;
                case "天空":
                    m_lstSkyMembers.Remove(battler);
                    break;
                case "地下":
                    m_lstUnderMembers.Remove(battler);
                    break;
            }

            if (battler.f_sAIType == "仙人掌")
            {
                m_lstUnderMembers.Remove(battler);
            }

            if (battler.f_sAIType == "采集")
            {
                m_lstGatherMembers.Remove(battler);
            }
        }
        //临时使用
        public void ProvisionalAddMember(CSBaseSufferer battler)
        {
            // Also leaves the layer first, then files the battler into lists by the same rules;
            // List.Add does not check for duplicates, so adding twice files it twice.
            battler.RemoveInLayer();

            switch (battler.f_sSoliderType)
            {
                case "地面":
                    m_lstFloorMembers.Add(battler);
                    break;
                case "天空":
                    m_lstSkyMembers.Add(battler);
                    break;
                case "地下":
                    m_lstUnderMembers.Add(battler);
                    break;
            }

            if (battler.f_sAIType == "仙人掌")
            {
                m_lstUnderMembers.Add(battler);
            }

            if (battler.f_sAIType == "采集")
            {
                m_lstGatherMembers.Add(battler);
            }
        }
        

        /// <summary>
        /// Called on the team that lost a member. Only the enemy team's morale value is shown in
        /// the UI. Example with a threshold of 100: the 100th point stops CSCommunication playing
        /// and, if both gates are open, fires the buff.
        /// </summary>
        private void Morale()
        {
            m_fMoraleNum += 1.0f;

            if (!m_bIsPlayer)
            {
                CSDll2Unity.SetMoraleValue(m_fMoraleNum);
            }

            // If either gate is closed, morale keeps growing past the threshold and this block
            // runs on each later point without resetting it.
            if (m_fMoraleNum >= m_fMaxMoraleNum)
            {
                if(CSCommunication.ms_instance != null)
                {
                    CSCommunication.ms_instance.f_bPlaying = false;
                }
                

                if (m_bCanAddSpeedBuff && ms_bIsOpenAddSpeedBuff)
                {
                    // Closing the static gate means only the first team to reach the threshold
                    // fires the buff until a new team is constructed.
                    ms_bIsOpenAddSpeedBuff = false;
                    string sAniName = CSSkillCfg.GetData("百人斩").f_sPIPAniName;
                    string sPIPNmae = CSSkillCfg.GetData("百人斩").f_sPIPPrafabName;
                    SCR_PlayPIP.PlayPIP(sPIPNmae, sAniName);

                    // The enemy team's trigger applies "加速" and shows the bomb; the player team's
                    // applies "加速敌".
                    if (!m_bIsPlayer)
                    {
                        CSBuff.SetSoldierSpeed("加速");
                        CSDll2Unity.SetBombActive(true);
                    }
                    else
                    {
                        CSBuff.SetSoldierSpeed("加速敌");
                    }

                    m_fMoraleNum = 0;

                    if (!m_bIsPlayer)
                    {
                        CSDll2Unity.SetMoraleValue(m_fMoraleNum);
                    }
                }
            }
        }

        public CSTeam f_targetTeam
        {
            get
            {
                return m_targetTeam;
            }
        }

        public bool f_bIsPlayer
        {
            get 
            {
                return m_bIsPlayer;
            }
        }

        public CSWall f_wall
        {
            get
            {
                return m_wall;
            }

            set
            {
                m_wall = value;
            }
        }

        public bool f_bMaxGatherNum
        {
            get 
            {
                return m_bMaxGatherNum;
            }
            set
            {
                m_bMaxGatherNum = value;
            }
        }

        public List<CSMine> f_lstHaciendas
        {
            get
            {
                return m_lstHaciendas;
            }
        }

        public int f_uCurPopulation
        {
            get
            {
                return m_uCurPopulation;
            }

            // The UI limit follows m_bIsPlayer, so each side's bar shows its own limit.
            set
            {
                m_uCurPopulation = value;

                var limit = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uPlayerPopulationLimit;
                var enemyLimit = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uEmenyPopulationLimit;
                var curLimit = m_bIsPlayer ? limit : enemyLimit;

                CSDll2Unity.SetPopulation(m_bIsPlayer, m_uCurPopulation, m_bMaxGatherNum, curLimit);
            }
        }

        public int f_uCurGatherNum
        {
            get
            {
                return m_uCurGatherNum;
            }

            set
            {
                m_uCurGatherNum = value;
            }
        }

        public CSFort f_fort
        {
            get
            {
                return m_fort;
            }
        }

        /// <summary>
        /// Fort top is the fort position raised by its height. A dead fort gives its birth
        /// position, no fort but a boss gives the boss position, and with neither the origin.
        /// </summary>
        public Vector3 f_vec3FortTopPos
        {
            get
            {
                Vector3 pos;
                if(m_fort != null)
                {
                    if(m_fort.f_bIsDie)
                    {
                        return m_vecFortBirthPos;
                    }

                    pos = m_fort.f_position;
                    pos.y += m_fort.f_fHeight; 
                }
                else if (m_Boss != null)
                {
                    pos = m_Boss.f_position;
                }
                else
                {
                    return Vector3.zero;
                }

                return pos;
           }
        }

        /// <summary>
        /// Spawn point from the fort, or the birth position once the fort is dead; it reads m_fort,
        /// so a fort must be set.
        /// </summary>
        public Vector3 f_vec3FortRefresh01
        {
            get
            {
                if (m_fort.f_bIsDie)
                {
                    return m_vecFortBirthPos;
                }

                return m_fort.f_vec3FortRefresh01;
            }
        }

        public Vector3 f_vec3FortRefresh02
        {
            get
            {
                if (m_fort.f_bIsDie)
                {
                    return m_vecFortBirthPos;
                }

                return m_fort.f_vec3FortRefresh02;
            }
        }

        public List<CSBaseSufferer> f_lstFloorMembers
        {
            get
            {
                return m_lstFloorMembers;
            }
        }

        public CSMonster f_Boss
        {
            get
            {
                return m_Boss;
            }
        }

        public List<CSBaseSufferer> f_lstSkyMembers
        {
            get
            {
                return m_lstSkyMembers;
            }
        }

        public List<CSBaseSufferer> f_lstUnderMembers
        {
            get
            {
                return m_lstUnderMembers;
            }
        }

        public List<CSBaseSufferer> f_lstGatherMembers
        {
            get
            {
                return m_lstGatherMembers;
            }
        }



        public CSTeamMeshGridList f_skyMeshGridList
        {
            get
            {
                return m_skyMeshGridList;
            }
        }

        public CSTeamMeshGridList f_floorMeshGridList
        {
            get
            {
                return m_floorMeshGridList;
            }
        }

        public int f_uBatterySoldier
        {
            get
            {
                return m_uBatterySoldier;
            }
            set
            {
                m_uBatterySoldier = value;
            }
        }

        /// <summary>
        /// Counts one layer list; any other type returns 0.
        /// </summary>
        public int GetMemberCountByType(string sType)
        {
            int count = 0;

            switch (sType)
            {
                case "地面":
                    count = m_lstFloorMembers.Count;
                    break;
                case "天空":
                    count = m_lstSkyMembers.Count;
                    break;
                case "地下":
                    count = m_lstUnderMembers.Count;
                    break;
            }

            return count;
        }

        /// <summary>
        /// Index into one layer list, valid from 0 to GetMemberCountByType(sType) - 1; List throws
        /// ArgumentOutOfRangeException outside that. Unknown types give null.
        /// </summary>
        public CSBaseSufferer GetMenberByTypeAndCount(string sType, int uIndex)
        {
            CSBaseSufferer battler = null;

            switch (sType)
            {
                case "地面":
                    battler = m_lstFloorMembers[uIndex];
                    break;
                case "天空":
                    battler = m_lstSkyMembers[uIndex];
                    break;
                case "地下":
                    battler = m_lstUnderMembers[uIndex];
                    break;
            }

            return battler;
        }

        /// <summary>
        /// Clears the gather count and cap flag so gather soldiers can be made again, and detaches
        /// the gatherer from each mine.
        /// </summary>
        public void ResetGatherNum()
        {
            m_uCurGatherNum = 0;
            m_bMaxGatherNum = false;
            for(int i = 0;i < m_lstHaciendas.Count;i++)
            {
                m_lstHaciendas[i].f_Gather = null;
            }
        }

        /// <summary>
        /// Stops every live member in the three layer lists, then the boss, which is not in those
        /// lists.
        /// </summary>
        public void GameOverStopAI(bool bResetPos = false, bool bRestMove = false)
        {
            for (int i = 0; i < m_lstFloorMembers.Count; i++)
            {
                if (m_lstFloorMembers[i] != null && !m_lstFloorMembers[i].f_bIsDie)
                {
                    GameOverStopAI(m_lstFloorMembers[i], bResetPos);
                }
            }
            for (int i = 0; i < m_lstSkyMembers.Count; i++)
            {
                if (m_lstSkyMembers[i] != null && !m_lstSkyMembers[i].f_bIsDie)
                {
                    GameOverStopAI(m_lstSkyMembers[i], bResetPos);
                }
            }
            for (int i = 0; i < m_lstUnderMembers.Count; i++)
            {
                if (m_lstUnderMembers[i] != null && !m_lstUnderMembers[i].f_bIsDie)
                {
                    GameOverStopAI(m_lstUnderMembers[i], bResetPos);
                }
            }
            if (m_Boss != null)
            {
                m_Boss.GameOverStopAI();
            }
        }

        /// <summary>
        /// Starts at the fort's edge on its facing side and places back, middle, then front rows,
        /// each row continuing from where the previous one ended. Slots per column come from the
        /// start z: z 10 with spacing 2 gives ((int)(8 / 2) - 1) × 2 + 1 = 7.
        /// </summary>
        public void RestSetSoldierMovePos()//中场休息士兵位置
        {
            float fSoldierSpace = CSBattleValueCfg.GetData("中场休息小兵间隔").f_fNum;//小兵间隔
            Vector3 vecPos = m_fort.f_position + ((m_bIsPlayer ? Vector3.right : Vector3.left) * m_fort.f_fRadius);
            int uLineNum = ((int)((vecPos.z - fSoldierSpace) / fSoldierSpace) - 1) * 2 + 1;

            SetMovePos(ref vecPos, m_lstBackMembers, fSoldierSpace, uLineNum, 3);
            SetMovePos(ref vecPos, m_lstMiddleMembers, fSoldierSpace, uLineNum, 2);
            SetMovePos(ref vecPos, m_lstFrontMembers, fSoldierSpace, uLineNum, 1);
        }

        public void RestCloseWall(bool bClose)
        {
            if (m_wall != null)
            {
                m_wall.RestCloseWall(bClose);
            }
        }

        /// <summary>
        /// Each row member is cast to CSCharacter, so row lists are expected to hold characters
        /// only.
        /// </summary>
        public void SetRestSp(bool bActive)
        {
            for (int i = 0; i < m_lstBackMembers.Count; i++)
            {
                CSCharacter character = m_lstBackMembers[i] as CSCharacter;
                character.SetRestSp(bActive);
            }

            for (int i = 0; i < m_lstMiddleMembers.Count; i++)
            {
                CSCharacter character = m_lstMiddleMembers[i] as CSCharacter;
                character.SetRestSp(bActive);
            }

            for (int i = 0; i < m_lstFrontMembers.Count; i++)
            {
                CSCharacter character = m_lstFrontMembers[i] as CSCharacter;
                character.SetRestSp(bActive);
            }
        }
      


        /// <summary>
        /// Places one row in columns of uLineNum soldiers, skipping gather and dead members. vecPos
        /// is passed by ref, so the caller's next row starts from the x this row ends at.
        /// </summary>
        private void SetMovePos(ref Vector3 vecPos, List<CSBaseSufferer> lstMembers, float fSoldierSpace, int uLineNum, int uIndex)
        {
            Vector3 tempPos = vecPos;
            int uPlacedCount = 0;//本类型总数
            int probability = CSBattleValueCfg.GetData("中场休息表情概率").num;
            for (int j = 0; j < lstMembers.Count; j++)
            {

                CSCharacter character = lstMembers[j] as CSCharacter;
                if (character.f_sAIType == "采集")
                {
                    continue;
                }
                if (lstMembers[j] != null && !lstMembers[j].f_bIsDie)
                {
                    // Random.Range(1, 100) with ints yields 1 to 99, so a probability of 30 shows
                    // the emote for 30 of 99 values; any existing emote is destroyed first.
                    int isHave = UnityEngine.Random.Range(1, 100);
                    if (isHave <= probability)
                    {
                        if (character.f_goRestSp != null)
                        {
                            GameObject.Destroy(character.f_goRestSp);
                        }
                        character.f_goRestSp = CSPrefabMgr.CreateGameObject("RestSp");
                        character.SetRestSp(true);
                    }
                    character.PlayAni(EActionState.eAS_Run01, true);
                    character.f_RestMovePos = tempPos;
                    uPlacedCount++;
                    // Each placed soldier moves the next slot to the other side of the previous
                    // one, swinging further out each time. Starting from z 0 with spacing 1, the
                    // slots are 0, 1, -1, 2, -2, 3. This holds only while uPlacedCount counts the soldiers
                    // already placed, so the increment must come first.
                    tempPos.z = (uPlacedCount % 2 == 1) ? tempPos.z + fSoldierSpace * uPlacedCount : tempPos.z - fSoldierSpace * uPlacedCount;
                    // A full column moves x one spacing outward from the fort and restarts z at
                    // the column's start.
                    if (uPlacedCount % uLineNum == 0)
                    {
                        vecPos.x = m_bIsPlayer ? vecPos.x + fSoldierSpace : vecPos.x - fSoldierSpace;
                        tempPos = vecPos;
                    }
                }
            }
            // On pvp fields the row positions stay as PVPSetRestPos set them.
            if(!CSSceneMgr.f_sCurFieldId.Contains("pvp"))
            {
                switch (uIndex)
                {
                    case 1:
                        m_fFrontPos = vecPos.x;
                        break;
                    case 2:
                        m_fMiddlePos = vecPos.x;
                        break;
                    case 3:
                        m_fBackPos = vecPos.x;
                        break;
                }
            }
           
            // The extra step leaves a one-spacing gap before the next row.
            vecPos.x = m_bIsPlayer ? vecPos.x + fSoldierSpace : vecPos.x - fSoldierSpace;
        }

        /// <summary>
        /// Non-characters only get their own stop. Characters stand, rest their AI and attack rule,
        /// drop their target, may be moved near the fort, and have their minimap sign, slider and
        /// battery countdown icon moved to their new position.
        /// </summary>
        public void GameOverStopAI(CSBaseSufferer baseSufferer, bool bResetPos)
        {
            CSCharacter character = baseSufferer as CSCharacter;
            baseSufferer.GameOverStopAI();
            if (character == null)
            {
                return;
            }
            character.PlayAni(EActionState.eAS_Stand01, true);
            character.f_AI.OnRest();
            character.f_AttackRule.OnRest();
            character.f_target = null;

            if (bResetPos && m_fort != null)
            {
                RestResetPos(baseSufferer);
            }

            if(character._characterMapSign != null)
                SCR_MiniMapController._instance.UpdateSoldierSign(character._characterMapSign.transform, character.f_position);

            CSDll2Unity.UpdateSliderPos(character.f_uEntityId, character.f_goTitle.transform.position);
            if(character.f_bIsBatterySoldier)
                CSDll2Unity.UpdateCountDownIconPos(character.f_uEntityId, character.f_goTitle.transform.position);
        }

        /// <summary>
        /// Random spot within 1.5 units beyond the fort's radius on its facing side and within 2.5
        /// units of its z, at the fort's height. Float Random.Range includes both ends.
        /// </summary>
        private void RestResetPos(CSBaseSufferer baseSufferer)
        {
            float x;
            if (m_fort.f_bIsPlayer)
            {
                x = UnityEngine.Random.Range(m_fort.f_position.x + m_fort.f_fRadius, m_fort.f_position.x + m_fort.f_fRadius + 1.5f);
            }
            else
            {
                x = UnityEngine.Random.Range(m_fort.f_position.x - m_fort.f_fRadius - 1.5f, m_fort.f_position.x - m_fort.f_fRadius);
            }
            float y = m_fort.f_position.y;
            float z = UnityEngine.Random.Range(m_fort.f_position.z - 2.5f, m_fort.f_position.z + 2.5f);
            baseSufferer.f_position = new Vector3(x, y, z);
        }

        /// <summary>
        /// Live members return to their stored rest positions when bResetPos is set, then get a
        /// fresh target and resume. With bSetSuperHero false, only the floor loop leaves the player
        /// team's super man where it is. The boss resumes last.
        /// </summary>
        public void ReseumSoliderAI(bool bResetPos = false, bool bSetSuperHero = true)
        {

            for (int i = 0; i < m_lstFloorMembers.Count; i++)
            {
                if (m_lstFloorMembers[i] != null && !m_lstFloorMembers[i].f_bIsDie)
                {
                    CSCharacter member = m_lstFloorMembers[i] as CSCharacter;
                    if (bResetPos && member != null)
                    {
                        if (bSetSuperHero)
                        {
                            member.f_position = member.f_RestMovePos;
                        }
                        else if (member != CSBattleMgr.f_instance.f_playerTeam.f_SuperMan)
                        {
                            member.f_position = member.f_RestMovePos;
                        }
                    }
                    if (member != null)
                        member.ResetTarget();
                    m_lstFloorMembers[i].ReseumSoliderAI();
                }
            }

            for (int i = 0; i < m_lstSkyMembers.Count; i++)
            {
                if (m_lstSkyMembers[i] != null && !m_lstSkyMembers[i].f_bIsDie)
                {
                    CSCharacter member = m_lstSkyMembers[i] as CSCharacter;
                    if (bResetPos)
                    {
                        member.f_position = member.f_RestMovePos;
                    }
                    member.ResetTarget();
                    m_lstSkyMembers[i].ReseumSoliderAI();
                }
            }

            for (int i = 0; i < m_lstUnderMembers.Count; i++)
            {
                if (m_lstUnderMembers[i] != null && !m_lstUnderMembers[i].f_bIsDie)
                {
                    CSCharacter member = m_lstUnderMembers[i] as CSCharacter;
                    if (bResetPos)
                    {
                        member.f_position = member.f_RestMovePos;
                    }
                    member.ResetTarget();
                    m_lstUnderMembers[i].ReseumSoliderAI();
                }
            }

            if (m_Boss != null)
            {
                m_Boss.ReseumSoliderAI();
            }
        }




        /// <summary>
        /// Adds directly to the field, skipping the f_uCurPopulation setter, then pushes the UI
        /// with the scene's player population limit.
        /// </summary>
        public void SetMaxPopulation(int num)
        {
            m_uCurPopulation += num;
            CSDll2Unity.SetPopulation(m_bIsPlayer, m_uCurPopulation, m_bMaxGatherNum,
                CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uPlayerPopulationLimit);
        }

        /// <summary>
        /// Example: battery cost 2, population 18 and limit 20 give 20 &lt;= 20, so true;
        /// population 19 gives false.
        /// </summary>
        public bool CanUseBattery()
        {
            int useBattery = CSBattleValueCfg.GetData("使用电池消耗人口").num;
            return (useBattery + m_uCurPopulation <= CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uPlayerPopulationLimit);
        }

        #region Pvp专用代码

        /// <summary>
        /// Returns the next rest spot for one soldier of a row type and advances that row's slot
        /// counter. Slots map to z offsets in spacings: 0, 1, 2, 3, 4 give 0, +1, -1, +2, -2.
        /// Counters wrap at the same per-column count as RestSetSoldierMovePos, so later soldiers
        /// reuse earlier slots. An unmatched type gets x 0 and slot 0.
        /// </summary>
        public Vector3 SetRestPos(string sType)
        {
            #region
            float fSoldierSpace = CSBattleValueCfg.GetData("中场休息小兵间隔").f_fNum;//小兵间隔
            Vector3 vecPos = m_fort.f_position + ((m_bIsPlayer ? Vector3.right : Vector3.left) * m_fort.f_fRadius);
            int uLineNum = ((int)((vecPos.z - fSoldierSpace) / fSoldierSpace) - 1) * 2 + 1;
            float fX = 0;
            int uSlot = 0;
            switch (sType)
            {
                case "前排":
                    {
                        // The front row is placed just past the recorded middle row, and middle-row,
                        // air and hero units just past the back row, each offset by 0.5. These positions
                        // are valid only after PVPSetRestPos or RestSetSoldierMovePos has set
                        // m_fMiddlePos and m_fBackPos.
                        fX = f_fMiddlePos + 0.5f;
                        uSlot = m_uPVPRestFront;
                        m_uPVPRestFront++; if (m_uPVPRestFront >= uLineNum)
                        {
                            m_uPVPRestFront = 0;
                        }
                    }
                    break;
                case "中排":
                case "空军":

                case "英雄":
                    {
                        fX = f_fBackPos + 0.5f;
                        uSlot = m_uPVPRestMiddle;
                        m_uPVPRestMiddle++; if (m_uPVPRestMiddle >= uLineNum)
                        {
                            m_uPVPRestMiddle = 0;
                        }
                    }
                    break;

                case "后排":
                    {
                        // The back row sits at the fort edge on the facing side, the same start
                        // point RestSetSoldierMovePos uses.
                        Vector3 fortPos = m_fort.f_position;
                        Vector3 vecFacingDir;
                        if (m_bIsPlayer)
                        {
                            vecFacingDir = Vector3.right;
                        }
                        else
                        {
                            vecFacingDir = Vector3.left;
                        }
                        fX = (fortPos + vecFacingDir * m_fort.f_fRadius).x;
                        uSlot = m_uPVPRestBack;
                        m_uPVPRestBack++;
                        if (m_uPVPRestBack >= uLineNum)
                        {
                            m_uPVPRestBack = 0;
                        }
                    }
                    break;
            }

            vecPos.x = fX;

            // Odd slot s goes (s + 1) / 2 spacings toward +z; even slot s goes s / 2 spacings
            // toward -z.
            if (uSlot % 2 == 1)
            {
                uSlot = (uSlot + 1) / 2;
                vecPos.z = vecPos.z + fSoldierSpace * uSlot;
            }
            else
            {
                uSlot = uSlot / 2;
                vecPos.z = vecPos.z - fSoldierSpace * uSlot;
            }
            #endregion
            return vecPos;
        }

        /// <summary>
        /// Call before a new rest period so every row starts again at slot 0.
        /// </summary>
        public void ResetPVPRestSoldierNum()
        {
            m_uPVPRestFront = 0;
            m_uPVPRestMiddle = 0;
            m_uPVPRestBack = 0;
        }

        /// <summary>
        /// Rows step one unit outward from a point one unit past the fort edge: a player fort at x
        /// -10 with radius 2 gives back -7, middle -6, front -5. Without a fort the base is 0. Each
        /// live member then keeps its current position as its rest position.
        /// </summary>
        public void PVPSetRestPos()
        {
            if (m_bIsPlayer)
            {
                if (m_fort != null)
                {
                    m_fBackPos = m_fort.f_position.x + m_fort.f_fRadius + 1;
                }
                else
                {
                    m_fBackPos = 0;
                }

                m_fMiddlePos = m_fBackPos + 1;
                m_fFrontPos = m_fMiddlePos + 1;
            }
            else
            {
                if (m_fort != null)
                {
                    m_fBackPos = m_fort.f_position.x - m_fort.f_fRadius - 1;
                }
                else
                {
                    m_fBackPos = 0;
                }

                m_fMiddlePos = m_fBackPos - 1;
                m_fFrontPos = m_fMiddlePos - 1;
            }

            for (int i = 0; i < m_lstFloorMembers.Count; i++)
            {
                if (m_lstFloorMembers[i] != null && !m_lstFloorMembers[i].f_bIsDie)
                {
                    // Only the floor loop checks the cast; the sky and under loops use the cast
                    // result directly.
                    CSCharacter member = m_lstFloorMembers[i] as CSCharacter;
                    if (member != null)
                        member.f_RestMovePos = member.f_position;
                }
            }
            for (int i = 0; i < m_lstSkyMembers.Count; i++)
            {
                if (m_lstSkyMembers[i] != null && !m_lstSkyMembers[i].f_bIsDie)
                {
                    CSCharacter member = m_lstSkyMembers[i] as CSCharacter;
                    member.f_RestMovePos = member.f_position;
                }
            }

            for (int i = 0; i < m_lstUnderMembers.Count; i++)
            {
                if (m_lstUnderMembers[i] != null && !m_lstUnderMembers[i].f_bIsDie)
                {
                    CSCharacter member = m_lstUnderMembers[i] as CSCharacter;
                    member.f_RestMovePos = member.f_position;
                }
            }
        }
        #endregion

        public bool f_bCanAddSpeedBuff
        {
            get
            {
                return m_bCanAddSpeedBuff;
            }

            set
            {
                m_bCanAddSpeedBuff = value;
            }
        }

        public bool f_bIsStudiedTech
        {
            get
            {
                return m_bIsStudiedTech;
            }

            set
            {
                m_bIsStudiedTech = value;
            }
        }

        public List<GameLogic.Entity.CSBaseEntity> f_lstEggs
        {
            get 
            {
                return m_lstEggs;
            }
        }
        public float f_fFrontPos
        {
            get
            {
                return m_fFrontPos;
            }
        }

        public float f_fMiddlePos
        {
            get
            {
                return m_fMiddlePos;
            }
        }

        public float f_fBackPos
        {
            get
            {
                return m_fBackPos;
            }
        }

        public float f_fAttackSpeedScale
        {
            get
            {
                return m_AttackSpeedScale;
            }
            set
            {
                m_AttackSpeedScale = value;
            }
        }

        public float f_fMoveSpeedScale
        {
            get
            {
                return m_MoveSpeedScale;
            }
            set
            {
                m_MoveSpeedScale = value;
            }
        }



        /// <summary>
        /// Counts by row list; the middle count includes the "空军" and "英雄" soldiers filed there.
        /// Other types give 0.
        /// </summary>
        public int GetTypeSoliderNum(string sType)
        {
            int count = 0;

            switch (sType)
            {
                case "前排":
                    count = m_lstFrontMembers.Count;
                    break;
                case "中排":
                    count = m_lstMiddleMembers.Count;
                    break;
                case "后排":
                    count = m_lstBackMembers.Count;
                    break;
            }

            return count;
        }

        /// <summary>
        /// Returns a new list of sky, floor, then under members. The boss and gather soldiers not
        /// moved to the floor are not in it, and a unit in two layer lists appears twice.
        /// </summary>
        public List<CSBaseSufferer> GetAllMembers()
        {
            List<CSBaseSufferer> allList = new List<CSBaseSufferer>();

            for (int i = 0; i < m_lstSkyMembers.Count; ++i)
            {
                allList.Add(m_lstSkyMembers[i]);
            }

            for (int i = 0; i < m_lstFloorMembers.Count; ++i)
            {
                allList.Add(m_lstFloorMembers[i]);
            }

            for (int i = 0; i < m_lstUnderMembers.Count; ++i)
            {
                allList.Add(m_lstUnderMembers[i]);
            }

            return allList;
        }

        /// <summary>
        /// Zero for names never created.
        /// </summary>
        public int GetActiveSoliderCount(string sSoliderName)
        {
            if(m_dictActiveSolidersCount.ContainsKey(sSoliderName))
            {
                return m_dictActiveSolidersCount[sSoliderName];
            }

            return 0;
        }

        /// <summary>
        /// Keyed by the character's model name; the count never goes below 0. The row list to leave
        /// is chosen by the soldier's config type.
        /// </summary>
        public void OnSoliderDie(CSCharacter character)
        {
            string sSoliderName = character.f_sModelName;
            if (m_dictActiveSolidersCount.ContainsKey(sSoliderName))
            {
                m_dictActiveSolidersCount[sSoliderName]--;
                if (m_dictActiveSolidersCount[sSoliderName] < 0)
                {
                    m_dictActiveSolidersCount[sSoliderName] = 0;
                }
            }

            CSSoldierCfg cfg = CSSoldierCfg.GetData(sSoliderName);
            switch (cfg.f_sType)
            {
                case "前排":
                    m_lstFrontMembers.Remove(character);
                    break;
                case "中排":
                    m_lstMiddleMembers.Remove(character);
                    break;
                case "后排":
                    m_lstBackMembers.Remove(character);
                    break;
            }
        }

        /// <summary>
        /// Closes this team's morale speed-buff gate, applies the scale to move speed and attack
        /// cooldown of current floor and sky characters, then stores it so CreateSoldier hands it
        /// to later non-gather soldiers.
        /// </summary>
        public void GM_AddSpeed(float fSpeedScale)
        {
            f_bCanAddSpeedBuff = false;

            List<CSBaseSufferer> listLand = f_lstFloorMembers;
            List<CSBaseSufferer> listSky = f_lstSkyMembers;

            for (int i = 0; i < listLand.Count; i++)
            {
                CSCharacter character = listLand[i] as CSCharacter;
                if (character != null)
                {
                    character.SetMoveSpeedScale(fSpeedScale);
                    character.SetAttackCDScale(fSpeedScale);
                }
                
            }

            for (int i = 0; i < listSky.Count; i++)
            {
                CSCharacter character = listSky[i] as CSCharacter;

                if(character != null)
                {
                    character.SetMoveSpeedScale(fSpeedScale);
                    character.SetAttackCDScale(fSpeedScale);
                }
            }

            f_fAttackSpeedScale = fSpeedScale;
            f_fMoveSpeedScale = fSpeedScale;
        }

        public CSBaseAttacker f_SuperMan
        {
            get
            {
                return m_SuperMan;
            }

            set
            {
                m_SuperMan = value;
            }
        }

        public CSBaseSufferer f_SuperManTarget
        {
            get
            {
                return m_SuperManTarget;
            }

            set
            {
                m_SuperManTarget = value;
            }
        }


        public int f_uSoldierNum
        {
            get
            {
                return m_uSoldierNum;
            }
            set
            {
                m_uSoldierNum = value;
            }
        }
    }
}
