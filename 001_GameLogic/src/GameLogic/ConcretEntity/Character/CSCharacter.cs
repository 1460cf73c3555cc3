/*
 * Drives one battle unit: it reads soldier and scale config in Init, builds the unit's AI, attack
 * rule, action and property helpers, and passes movement, animation and effect requests on to the
 * scene-side ICharacter wrapper. The AI and attack rule call back into Attack, DoMove, DoStopMove
 * and DoResumeMove, which keep m_bIsRun in step with the wrapper's move state. Timed effects (stun
 * pause, shield, blood, slow-start wait) are CSTick callbacks on the battle manager; ResetTick and
 * ResetParticle cancel them when the unit dies. OnDie updates team counts, scene-specific rewards,
 * death effects and clean-up, and then stops the AI last. Init must run before any other member is
 * used, because it creates m_ai, m_property and the attack rule.
 */
using System;
using System.Collections.Generic;
using GameEngine.Tick;
using UnityEngine;
using GameEngine.Pool;
using GameLogic.Fight.Sufferer;
using GameLogic.Fight.Attacker;
using GameLogic.Entity;
using GameLogic.Fight.Magic;
using GameLogic.AI;
using GameLogic.Guide;
using GameLogic.UI.Demo2Scene.Guide;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.Scene.BattleScene.RefreshSoldiers;
using GameLogic.Scene.BattleScene.PVP;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.SuperMan;
using GameLogic.ConcretEntity.Character.AttackImpact;
using GameLogic.ConcretEntity.Character.AttackRule;
using GameLogic.UI.RoadSignAndMiniMap;
using GameLogic.Fight.MagicEffect;
using GameLogic.Scene.BattleScene.Activities;
using GameLogic.Rpc;
using GameLogic.Fight.PassiveSkillOp;
using GameLogic.Scene;
using GameLogic.Common.Audio;
using GameLogic.Common;
using GameLogic.Config.MultiLevelMatEffect;


namespace GameLogic.ConcretEntity.Character
{
    /// <summary>
    /// A battle unit that attacks and can be attacked, and also watches its current target as an
    /// IBattlerObserver through the f_target setter.
    /// </summary>
    class CSCharacter : CSBaseAttacker ,IBattlerObserver
    {
        public GameObject _characterMapSign;
       
        private ICharacter m_character;              //角色类
        private CSBaseSufferer m_moveTarget;  //当前移动的目标，目的是判断逻辑层有没有更改目标
        private CSBaseAttackerAI m_ai;				//角色AI
        private CSCharacterAction m_charAction;		//角色动作类
        private CSCharacterProperty m_property;     //角色角色属性
        private CSCharacter m_owner;           //BOSS释放出的怪兽需要知道BOSS
        private CSCharacter m_CharacterBullet;      //有些是要绑定英雄一起运动
        /// <summary>
        /// Pause tick set by DoPauseAttack; when it fires, OnTick resumes movement and attacking.
        /// </summary>
        private CSTick m_tickImp; //卡住一段时间
        private CSCharacterSlider m_sliderCS;
        /// <summary>
        /// Tick that raises the move speed scale step by step after MakeSoldierWait; it is null
        /// while no wait is running.
        /// </summary>
        private CSTick m_tickWait; //等待时间
        private CSTick m_tickDeathFly; //死亡击飞之后的执行
        /// <summary>
        /// Exposed through f_tickCureEffect and cancelled with the other ticks in ResetTick on
        /// death.
        /// </summary>
        private CSTick m_tickCureEffect;
        /// <summary>
        /// Held here only for other code to read and write through f_DragSufferer.
        /// </summary>
        private CSBaseSufferer m_DragSufferer;

        private Vector3 m_vecHeadPos; //角色死亡后头所在的位置
        /// <summary>
        /// Random entry point set by RandomStartMovePos for units whose team has a boss and no
        /// fort; DoMoveWall steps toward it.
        /// </summary>
        private Vector3 m_StartMovePos;
        private Vector3 m_RestMovePos;
        private Transform m_LineRender;
        /// <summary>
        /// Rest sprite object; SetRestSp and ResetParticle destroy it outright instead of returning
        /// it to the pool.
        /// </summary>
        private GameObject m_goRestSp;
        /// <summary>
        /// Set in Init as the follow-property name or the model name with the number 1 appended,
        /// e.g. "Archer" becomes "Archer1".
        /// </summary>
        private string m_sSkillName;
        /// <summary>
        /// Pathfinding graph bitmask with a single bit set at the graph's index, built by
        /// SetGraphMask.
        /// </summary>
        private int m_uGraphMask;
        private int m_uWaveIndex;
        /// <summary>
        /// Wait length derived in Init from a battle config number divided by 50, and used as the
        /// tick interval in MakeSoldierWait.
        /// </summary>
        private float m_fWaitTime;
 
        private bool m_bIsRun;                     //是否在运动  运动对应Run状态时
        private bool m_bCanMove;                   //是否可以移动
        private bool m_bIsPlayChargeSkill;         //是否处于普通技能释放中
        private bool m_bIsPauseAttack;             //该角色是在释放冲锋技能，打断他当前的攻击
        private bool m_bIsImmediately;             //在墙外还是在冲锋技能出来，外墙为false，冲锋技能为true，为是否在一瞬间就死亡，没有play死亡动画
        private bool m_bAddPopulation;             //敌人方死亡了增加我方人口，我方死亡，增加敌方人口
        /// <summary>
        /// Cleared together with m_bWaiting when the slow-start ramp reaches full speed; other code
        /// sets it through f_bWait.
        /// </summary>
        private bool m_bWait;
        private bool m_bRefreshWave;
        private bool m_bWaiting;
        private bool m_bIsAttacking;
        private bool m_IsSkillSoldier;
        private bool m_bCanReduceSpeed;
        private bool m_bIsBatterySoldier;
        private bool m_bIsBattleShow;
        private string m_sModelName;
        private string m_sType;
        /// <summary>
        /// Config ratio, read once in the constructor, that turns a defeated enemy's population
        /// into the magic reward in OnDie.
        /// </summary>
        private float m_fAddMagicIndex;
        private Camera m_mainCamera;
        private Camera m_guiCamera;
        private float m_fDieDestroyTime;         //死亡之后消失的时间
        private bool m_bCameraMoveIgnore = true;  //相机跟随时是否忽略

        private GameObject m_goBlood;
        private Transform m_JiYun;        //击晕的时候会出现眩晕的效果
        private GameObject m_goShield;    //出现的时候会有一个无敌的圆形效果
        private CSTick m_tickShield;      //出现盾牌的持续事件
        /// <summary>
        /// Tick that hides the blood effect 700 ms after AddBlood shows it.
        /// </summary>
        private CSTick m_tickBlood;

        /// <summary>
        /// Ring under ground units, created once by AddGoldCircle and returned to the pool in
        /// ResetParticle.
        /// </summary>
        private GameObject m_goGoldCircle;

        /// <summary>
        /// Only the wrapper, the sufferer type and the magic ratio are set here; all battle state
        /// waits for Init.
        /// </summary>
        public CSCharacter(ICharacter character)
            : base(character)
        {
            m_character = character;
            m_suffererType = "敌人";
            m_fAddMagicIndex = CSActivitiesValueCfg.GetData("魔法值比率").f_fNum;
        }

        /// <summary>
        /// Resets every per-life flag first so that a pooled wrapper reused for a new unit carries
        /// no state from its previous life, then builds the config-driven helpers. fDataScale other
        /// than 1 marks a skill-spawned soldier and halves its reset size, except for the one model
        /// name that is always reset at full size. Units of a team with a fort start outside the
        /// wall and pick a target now; units of a team with a boss get a random start point
        /// instead.
        /// </summary>
        public void Init(bool bIsPlayer, string sModelName, CSTeam team, Vector3 pos, bool bAddpopulation, CSCharacter owner = null, bool bIsBattery = false, bool bRefreshWave = false, int uWaveIndex = 0, float fDataScale = 1.0f, float fAttackSpeedScale = 1.0f, float fMoveSpeedScale = 1.0f)
        { 
            m_IsSkillSoldier = false;
            m_bIsBatterySoldier = false;
            m_bIsBattleShow = false;
            m_bCanReduceSpeed = true;
            m_bIsAttacking = false;
            m_bWait = false;
            m_bWaiting = false;
          
            m_bIsPlayer = bIsPlayer;
            m_sModelName = sModelName;
            m_team = team;
            m_bIsDie = false;
            m_bIsRun = true;
            m_bIsImmediately = false;
            m_bAddPopulation = bAddpopulation;
            m_moveTarget = null;
            m_bRefreshWave = bRefreshWave;
            m_uWaveIndex = uWaveIndex;
        	// Config value is in milliseconds; e.g. 1500 becomes 1.5 seconds, which is added to
        	// the die clip length when the sinking death schedules destruction.
        	m_fDieDestroyTime = CSBattleValueCfg.GetData("死亡消失时间").f_fNum / 1000;

            CSSoldierCfg soliderCfg = CSSoldierCfg.GetData(sModelName);
            CSResSoldierScaleCfg resCfg = CSResSoldierScaleCfg.GetData(sModelName);

            m_sSoliderType = soliderCfg.f_sSoliderType;
            m_sAttackSolidersType = soliderCfg.f_sAttackSolidersType;
            m_sType = soliderCfg.f_sType;
            SetGraphMask(soliderCfg.f_sSoliderType);
            m_bCameraMoveIgnore = soliderCfg.f_sCameraMoveIgnore == "TRUE";

            // An empty follow-property field falls back to the unit's own model name; in both
            // cases int 1 is appended by string concatenation.
            if (soliderCfg.f_sPropertyFollowSolider != "")
            {
                m_sSkillName = soliderCfg.f_sPropertyFollowSolider + 1;
            }
            else
            {
                m_sSkillName = m_sModelName + 1; 
            }

        	m_sAIAttackRule = soliderCfg.attackRule;
        	m_sAIType = soliderCfg.f_sAIType;
        	m_sAITypeNeed = soliderCfg.f_sAITypeNeed;

            // The AI and the attack rule get this unit in their constructors, so the sufferer and
            // attacker fields set above must already be filled in.
            m_ai = CSAIFactory.CreateAI(this);
        	m_attackRule = CSAttackRuleFactory.CreateAttackRule(soliderCfg.attackRule, this);
        	m_sImpacts = soliderCfg.f_sAttackImpacts;
			m_charAction = new CSCharacterAction(this);
            m_property = new CSCharacterProperty(this);
            m_implactManager = new CSAttackImpactManager();
            // Property init must come before SetAttackerProperty so that the base attacker sees
            // the scaled values.
            m_property.Init(soliderCfg, resCfg, sModelName, fDataScale, fAttackSpeedScale, fMoveSpeedScale);
            if (fDataScale != 1.0f)
            {
                m_IsSkillSoldier = true;
            }
            else
            {
                m_IsSkillSoldier = false;
            }
            SetAttackerProperty(m_property);

            m_dicButtle = CSSoldierInitBullectCfg.GetData(sModelName);
            m_bCanMove = true;
            m_bIsPlayChargeSkill = false;
            m_bIsPauseAttack = false;
            // A fresh observer list for each Init, so observers registered during a previous life
            // are dropped.
            m_lstBattlerObserver = new List<IBattlerObserver>();

			if (sModelName == "忍者")
            {
                m_character.Reset(pos, m_bIsPlayer, 1.0f);
            }
            else
            {
                if (fDataScale != 1.0f)
                {
                    m_character.Reset(pos, m_bIsPlayer, 0.5f);
                }
                else
                {
                    m_character.Reset(pos, m_bIsPlayer, 1.0f);
                }
            }

            m_owner = owner;
            m_CharacterBullet = null;

			// A team with a fort takes precedence; the boss branch is reached only when there is
			// no fort.
			if (m_team.f_fort != null)
			{
					m_ai.f_bIsOutWall = true;
					ResetTarget();
                // Only ground units with a non-gatherer AI type join the fort's in-wall list;
                // DeleteInWallCharacter removes by the same ground check.
                if (soliderCfg.f_sSoliderType == "地面")
                {
                    if (soliderCfg.f_sAIType != "采集")
                    {
                        m_team.f_fort.AddInWallCharacter(this);
                    }
                }
			}
            else if (m_team.f_Boss != null)
            {
                m_ai.f_bIsOutWall = false;
                RandomStartMovePos();
            }

            // Units start stopped; m_bIsRun was set true above so this call actually reaches the
            // wrapper's DoStopMove and clears the flag.
            DoStopMove();
            if (bIsBattery)
            {
                m_ai.SetDeathTick();
            }

            // E.g. a config value of 1000 gives 20, which later becomes the tick interval passed
            // to RegisterTick.
            m_fWaitTime = I_Unity2Dll.RetBattleValueCfgNum("等待时间") / 50f;

            // During a rest phase the AI is started in its rest state with a looping stand
            // animation rather than normal combat.
            if (CSBattleMgr.f_instance.f_bIsRestTime)
            {
                GameOverStopAI();
                PlayAni(EActionState.eAS_Stand01, true);
                f_AI.OnRest();
            }
            else
            {
                m_ai.StartAI();
            }

            // The player team's hero is stopped right after start so that it stays idle until
            // ResumeAI is allowed to run it.
            CSBaseAttacker hero = CSBattleMgr.f_instance.f_playerTeam.f_SuperMan;
            if (hero != null && hero == this)
            {
                StopAI();
            }
        }

        /// <summary>
        /// Called once the mesh is ready; only fort teams re-pick their target, matching the target
        /// choice done in Init.
        /// </summary>
        public override void OnInitMeshInfo()
        {
            if (m_team.f_fort != null)
            {
                ResetTarget();
            }
        }

        /// <summary>
        /// 兵种底谱
        /// </summary>
        /// <param name="sSoliderTypeName">底谱名称</param>
        private void SetGraphMask(string sSoliderTypeName)
        {
            string sGraphName = "";
            switch (sSoliderTypeName)
            {
                case "地面":
                    sGraphName = "FloorGraph";
                    break;
                case "天空":
                    sGraphName = "SkyGraph";
                    break;
                default:
                    sGraphName = "FloorGraph";
                    break;
            }

            int gsi = (int)AstarPath.active.GetGraphIndexByName(sGraphName);
            m_uGraphMask = 1 << gsi;
        }

        private void RandomStartMovePos()
        {
            // Picks x between 3 and 4.5 units below the current x, a fixed height of -0.2, and z
            // within 2 units either side.
            m_StartMovePos = new Vector3(UnityEngine.Random.Range(f_position.x - 3.0f, f_position.x - 4.5f), -0.2f, UnityEngine.Random.Range(f_position.z - 2.0f, f_position.z + 2.0f));
        }

        /// <summary>
        /// Swaps the unit's AI for a CSNormalAI at runtime, reapplies the wall and target setup
        /// that Init does for fort or boss teams, then turns the unit toward the nearest point of
        /// its target on the ground plane before restarting. StopAI runs first so that the old AI
        /// is halted before it is replaced.
        /// </summary>
        public void ChangeGatherAI()
        {
            m_character.AddGatherScriptBySkill();
            StopAI();
            m_ai = new CSNormalAI(this);
            if (m_team.f_fort != null)
            {
                m_ai.f_bIsOutWall = true;
                ResetTarget();
                m_team.f_fort.AddInWallCharacter(this);
            }
            else if (m_team.f_Boss != null)
            {
                m_ai.f_bIsOutWall = false;
            }

            Vector3 nearestPos = m_target.GetNearestPos(f_position);
            // Both points are flattened to y = 0 so that the facing has no pitch.
            Vector3 vecDir = new Vector3(nearestPos.x, 0.0f, nearestPos.z) - new Vector3(f_position.x, 0.0f, f_position.z);
            f_vecDirectDir = vecDir.normalized;
            // f_vecDirectDir only turns the unit while it is stopped, which holds here because
            // StopAI above called DoStopMove.
            ResumeAI(true);
        }

        public void SetDir(Vector3 vecDir)
        {
            // The vector is read as Euler angles in degrees, not as a direction to look along.
            m_character.f_vecDir = Quaternion.Euler(vecDir);
        }

        public override string f_sModelName
        {
            get { return m_sModelName; }
        }

        /// <summary>
        /// The getter returns Euler angles, while the setter takes a look direction; a unit that is
        /// running or attacking keeps its facing. The setter blends toward the new facing by ten
        /// times the AI's elapsed check time, e.g. an elapse of 0.05 gives a blend factor of 0.5.
        /// </summary>
        public Vector3 f_vecDir
        {
            get
            {
                return m_character.f_vecDir.eulerAngles;
            }
            set
            {
                if (!m_bIsRun && !m_bIsAttacking)
                {
                    m_character.f_vecDir = Quaternion.Lerp(m_character.f_vecDir, Quaternion.LookRotation(value == Vector3.zero ? Vector3.zero : value), m_ai.m_timeCheckPoint.GetElapse() * 10.0f);
                }
            }
        }

        /// <summary>
        /// Snaps the facing at once instead of blending, under the same not-running, not-attacking
        /// rule as f_vecDir.
        /// </summary>
        public Vector3 f_vecDirectDir
        {
            set
            {
                if (!m_bIsRun && !m_bIsAttacking)
                {
                    m_character.f_vecDir = Quaternion.LookRotation(value == Vector3.zero ? Vector3.zero : value);
                }
            }
        }

        /// <summary>
        /// Moves this unit's observer registration from the old target to the new one, so only the
        /// current target notifies it; null clears the registration.
        /// </summary>
        public override CSBaseSufferer f_target
        {
            set
            {
                if (m_target != null)
                {
                    m_target.RemoveBattlerObserver(this);
                }
                m_target = value;
                if (m_target != null)
                {
                    m_target.AddBattlerObserver(this);
                }
            }
        }

        public override Vector3 f_position
        {
            set { m_character.f_position = value; }
        }

        public override Quaternion f_quaRotation
        {
            get { return m_character.f_quaRotation; }
            set { m_character.f_quaRotation = value; }
        }

        public override GameObject GetChildren(string sName)
        {
            return m_character.GetChildren(sName);
        }

        public void SetColliderIsTrigger(bool bValue)
        {
            m_character.SetColliderIsTrigger(bValue);
        }

        public void SetIsKinematic()
        {
            m_character.SetIsKinematic();
        }

        public void OnSufferCharge()
        {
            m_character.OnSufferCharge();
        }

        /// <summary>
        /// Unregisters each pending timer and nulls it, so no callback fires on a dead or reused
        /// unit.
        /// </summary>
        private void ResetTick()
        {
            if (m_tickImp != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickImp);
            }
            if (m_tickWait != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickWait);
            }
            if (m_tickDeathFly != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickDeathFly);
            }
            if (m_tickCureEffect != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickCureEffect);
            }
            if (m_tickShield != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickShield);
            }
            if (m_tickBlood != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickBlood);
            }
            m_tickImp = null;
            m_tickWait = null;
            m_tickDeathFly = null;
            m_tickCureEffect = null;
            m_tickShield = null;
            m_tickBlood = null;
        }

        /// <summary>
        /// Returns pooled effect objects to the pool, except the rest sprite, which is destroyed;
        /// the fields are then nulled so the Add methods create new ones next life.
        /// </summary>
        private void ResetParticle()
        {
            if (m_JiYun != null)
            {
                CSPoolManager.Despawn(m_JiYun.gameObject);
            }
            if (m_goShield != null)
            {
                CSPoolManager.Despawn(m_goShield);
            }
            if (m_goBlood != null)
            {
                CSPoolManager.Despawn(m_goBlood);
            }
            if (m_goRestSp != null)
            {
                GameObject.Destroy(m_goRestSp);
            }
            if (m_goGoldCircle != null)
            {
                CSPoolManager.Despawn(m_goGoldCircle);
            }
            m_JiYun = null;
            m_goShield = null;
            m_goBlood = null;
            m_goRestSp = null;
            m_goGoldCircle = null;
        }

        #region Death
        /// <summary>
        /// 角色死亡函数
        /// </summary>
        /// <param name="vecDir">被攻击方向</param>
        protected override void OnDie(Vector3 vecDir, Vector3 vecPos, bool bPlayAction = true, bool bBattleShow = false, CSBaseAttacker attacker = null)
        {
            // While the hero guide is open, each death counts the guide counter down, and the
            // death that finds it at 1 ends the guide and moves to the battle screen event.
            if (SCR_Demo2SceneObj.ms_bIsOpenHeroGuide == true)
            {
                if (CSCommunication._deadSoldierNum == 1)
                {
                    SCR_GuideMgr.DestroyGuideMark();
                    SCR_GuideMgr.m_sCurGuide = CSBattleStrValueCfg.GetData("可添加英雄").Value + "战斗";

                    CSSuperMan.ms_Instance.Clear();
                    I_Unity2Dll.ShowCommunicationWnd("结束英雄指引");

                    SCR_GuideMgr.FinishedGuide("英雄控制指引");
                    SCR_GuideMgr.TriggerEvent("战斗界面");
                }
                else
                {
                    CSCommunication._deadSoldierNum--;
                }
            }

            string sceneID = CSSceneMgr.f_sCurFieldId;
            // In the three-headed dragon scene each enemy death lowers the wave's remaining count
            // and grants magic equal to population times the config ratio, e.g. 4 × 0.5 = 2,
            // rounded toward zero.
            if (sceneID.Contains("FightThreeHeadsDragon") && !m_bIsPlayer )
            {
                CSFightThreeDragon._instace.amountWaveNum -= 1;
                //-------------击败任意一个怪物获得魔法------------------
                string soldierName = m_character.GetModelName();
                
                int soldierPopulation = CSSoldierCfg.GetData(soldierName).population;
             
                int magicValue = (int)(soldierPopulation * m_fAddMagicIndex);
                m_guiCamera = GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Camera>();
                m_mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
                //魔法值的漂浮字

                GameObject Magic = CSPrefabMgr.CreateGameObject("MagicLabel");
                Magic.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
                Magic.transform.localPosition = Vector3.zero;
                Magic.transform.localScale = new Vector3(5, 5, 5);
                Magic.transform.rotation = m_mainCamera.transform.rotation;

                Vector3 pos = m_character.f_goTitle.transform.position;
                
                Magic.transform.position = pos;
                Magic.GetComponentInChildren<UILabel>().text = "+" + magicValue;

                // The floating "+N" label is shown for half a second.
                GameObject.Destroy(Magic, 0.5f);
                
                CSBattleMgr.f_instance.GM_RecoverMP(magicValue);

                // The last kill of a wave ends it: waves below 4 trigger the half-time break,
                // later waves stop both forts and all soldier AI. The event name is the wave
                // number plus "Wave", e.g. "3Wave".
                if (CSFightThreeDragon._instace.amountWaveNum == 0)
                {
                    GameObject.FindGameObjectWithTag("CloseGameBtn").GetComponent<BoxCollider>().enabled = false;

                    if (CSFightThreeDragon._instace.waveCount < 4)
                    {
                        SCR_BattleDuration.f_instance.TriggerHalfTime();
                    }
                    else {
                        CSBattleMgr.f_instance.f_playerTeam.f_fort.GameOverStopAI();
                        CSBattleMgr.f_instance.f_enemyTeam.f_fort.GameOverStopAI();
                        CSBattleMgr.f_instance.GameOverStopSoliderAI(true);
                    }
                    string sEvetName = CSFightThreeDragon._instace.waveCount + "Wave";
                   CSGac2GasShellCall.ThreeHeadsDragon(sEvetName); 
                }
            }
            else if (sceneID.Contains("NewGamingType") && m_bIsPlayer)
            {

                Vector3 pos = m_character.f_position;

                GameObject gr = CSPrefabMgr.CreateGameObject("shizijia");

                gr.transform.position = pos;
            }


            m_team.f_uSoldierNum -= 1;

            CSBattleMgr.f_instance.SetActionLimit();

            CSPVPMgr.CheckPVPGameOver(m_bIsPlayer);

            CSBaseAttacker hero = CSBattleMgr.f_instance.f_playerTeam.f_SuperMan;

            // If the dying unit is the player's hero, its update and the hero switch button are
            // turned off.
            if (hero != null && hero == this)
            {
                CSSuperMan.ms_Instance.UnRegisterUpdate();

                SCR_HeroChangeFight.ms_instance.SetHeroChangeBtnActive(false);
              
            }

            CSBattleMgr.f_instance.ResetDeath(m_sModelName, m_bIsPlayer);
            
            // Model names ending in that one character count as battery soldiers of the player
            // team. E.g. the count going from 6 to 5 hits a multiple of 5 and lowers max
            // population by the configured amount, while 9 to 8 does not.
            if (m_sModelName.Substring(m_sModelName.Length - 1, 1) == "电")
            {
                CSBattleMgr.f_instance.f_playerTeam.f_uBatterySoldier -= 1;
                if (CSBattleMgr.f_instance.f_playerTeam.f_uBatterySoldier % 5 == 0)
                {
                    CSBattleMgr.f_instance.f_playerTeam.SetMaxPopulation(-CSBattleValueCfg.GetData("使用电池消耗人口").num);
                }
            }

            if (m_bIsBattleShow)
            {
                CSBattleShowMgr.RemoveCharacter(m_bIsPlayer);
            }

            // Timers and effects are cleared before base.OnDie so that no pending shield, blood or
            // pause callback runs during or after the base death handling.
            ResetTick();
            ResetParticle();

        	base.OnDie(vecDir, vecPos, bPlayAction, bBattleShow, attacker);

            m_team.OnSoliderDie(this);

            float fSpeed = 0;
         
            m_ai.OnDie();
            m_attackRule.OnDie();
            
            // A flag set for instant deaths removes the model at once and skips all configured
            // death visuals.
            if (m_bIsImmediately)
            {
                m_character.DestroyPlayer(0.0f);
            }
            else
            {
                CSSoldierCfg soldierCfg = CSSoldierCfg.GetData(m_sModelName);

                string sDieSnd = soldierCfg.f_sDieSound;
				string sDieFx = m_bIsPlayer ? soldierCfg.f_sDieFx : soldierCfg.f_sDieFxEnemy;
                string sSoliderType = soldierCfg.f_sSoliderType;
              

                float fDieFxShowTime = soldierCfg.f_fDieFxShowTime;
                int uDieWithAction = soldierCfg.f_uIsPlayDieAction;
                int uDieType = soldierCfg.f_uDieShowModel;


                if(bPlayAction && (uDieWithAction ==1))
                bPlayAction = true;
                else
                bPlayAction = false;

                // Die model 0 destroys the model right away; the effects and sounds below still
                // play at the unit's position.
                if (uDieType == 0)
                {
                    m_character.DestroyPlayer(0.0f);
                }

                float beilvScale = CSResSoldierScaleCfg.GetData(m_sModelName).f_fHeroDieScale;
                RandomDieEffect();

                if (sDieFx.Length != 0)
                {
                    // Sky units get their death effect one unit higher.
                    if (sSoliderType != "天空")
                    {

                        CSEffectControler.CreateParticleEffect(sDieFx, f_position, fDieFxShowTime, beilvScale, false, null, default(Quaternion), false, false, true, true);
                    }
                    else
                    {
                        CSEffectControler.CreateParticleEffect(sDieFx, f_position + Vector3.up, fDieFxShowTime, beilvScale, false, null, default(Quaternion), false, false, true, true);
                    }

                    // Only these three sound keys play a sound; any other value is ignored.
                    if (sDieSnd == "Hero_die1")
                    {
                        CSAudioMgr.PlaySound("英雄死亡1");
                    }
                    if (sDieSnd == "Hero_die2")
                    {
                        CSAudioMgr.PlaySound("英雄死亡2");
                    }
                    if (sDieSnd == "Hero_die3")
                    {
                        CSAudioMgr.PlaySound("英雄死亡3");
                    }
                }

                if (bPlayAction && uDieType == 1 && sSoliderType != "天空")
                {
                     m_character.GetDieActionStateTime();
                }

                // Die model 2 is skipped only when the unit is sky-type and also the one excluded
                // model. Whether the body lingers depends on the attacker's sink setting; with no
                // attacker it is 0, which destroys the model at once.
                if (bPlayAction)
                {
                    if (uDieType == 2)
                    {
                        if (sSoliderType != "天空" || m_sModelName != "木桶")
                        {
                            int uIsShowDownEffect = 0;
                            if (attacker != null)
                            {
                                CSCharacter charAttack = (CSCharacter)attacker;
                                CSSoldierCfg attackSoldierCfg = CSSoldierCfg.GetData(charAttack.f_sModelName);
                                uIsShowDownEffect = attackSoldierCfg.f_uDieShowSink;
                            }

                            if (uIsShowDownEffect == 0)
                            {
                                m_character.DestroyPlayer(0.0f);
                            }
                            else
                            {
                                m_character.GetDieActionStateTime();

                                // A die clip length of 0 falls back to the effect show time, and
                                // the configured vanish delay is added on top.
                                float fDestroyTime = m_character.GetClipLength(EActionState.eAS_Die01);
                                if (fDestroyTime == 0)
                                {
                                    fDestroyTime = fDieFxShowTime;
                                }

                                m_character.DestroyPlayer(fDestroyTime + m_fDieDestroyTime);
                            }
                        }
                    }
                }

                // Die model 1 keeps the body for the die clip length, or for the effect show time
                // if the clip length is 0.
                if (uDieType == 1)
                {
                    float animTime = m_character.GetClipLength(EActionState.eAS_Die01);
                    if (animTime == 0)
                    {
                        animTime = fDieFxShowTime;
                    }
                    m_character.DestroyPlayer(animTime);
                }
            }
            m_character.SetRVOState(false);

            // Only enemy units spawned by wave refresh report to the refresh manager, with the
            // wave index given in Init.
            if (!m_bIsPlayer)
            {
                if (m_bRefreshWave)
                {
                    CSRefreshSoldiersMgr.instance.OnWaveSoldierDie(m_uWaveIndex, this);
                }
            }
            
            m_ai.DeathImplact(fSpeed * vecDir);

            if (bPlayAction)
            {
				m_charAction.DoActionState(EActionState.eAS_Die01, false);
            }

            CSDll2Unity.DestroyHpBar(f_uEntityId); 
            if (m_bIsBatterySoldier)
            {
                CSDll2Unity.DestroyCountdownIcon(f_uEntityId);
            }

            // A unit spawned by a living owner prompts that owner to attack again.
            if (m_owner != null && !m_owner.f_bIsDie)
            {
                m_owner.Attack();
            }

            if (f_sliderCS != null)
            {
               
                CSUpdateMgr.UnRegisterUpdate(f_sliderCS);
            }

            if (_characterMapSign != null)
            {
                SCR_MiniMapController._instance.CancelSoldierSign(_characterMapSign);
            }

            // The AI is stopped last, after DeathImplact and the die action have been issued
            // through it.
            m_ai.StopAI();
        }

        /// <summary>
        /// One-shot tick: it unregisters itself first, then stops the AI and movement through
        /// UnRegistUpdate.
        /// </summary>
        private void OnTickDeathFly()
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tickDeathFly);
            m_tickDeathFly = null;
            UnRegistUpdate();
        }

        public override void GameOverStopAI()
        {
            StopAI();
        }

        public override void ReseumSoliderAI()
        {
            ResumeAI(true);
        }

        /// <summary>
        /// Chooses one of three blood decals by the band iTemp falls in, (0,30], (30,60] or above,
        /// and scales it by that model's matching config value; the decal sits on the ground with y
        /// set to 0.
        /// </summary>
        private void BloodRandom()
        {
            float iTemp = UnityEngine.Random.value * 90.0f;
            Vector3 posTemp = m_character.f_position;
            posTemp.y = 0.0f;

            iTemp = 20;

            if (iTemp > 0 && iTemp <= 30)
            {
                float fBeilv = CSResSoldierScaleCfg.GetData(m_sModelName).f_fXueScale;
                CSGradientMagic gradientMagic = new CSGradientMagic("Xue", posTemp, fBeilv);
            }
            else if (iTemp > 30 && iTemp <= 60)
            {
                float fBeilv = CSResSoldierScaleCfg.GetData(m_sModelName).f_fXueScaleOne;
                CSGradientMagic gradientMagic = new CSGradientMagic("Xue1", posTemp, fBeilv);
            }
            else
            {
                float fBeilv = CSResSoldierScaleCfg.GetData(m_sModelName).f_fXueScaleSecond;
                CSGradientMagic gradientMagic = new CSGradientMagic("Xue2", posTemp, fBeilv);
            }
        }

        /// <summary>
        /// Returns 1 for rolls in (0,50] and 2 otherwise.
        /// </summary>
        int RandomDieEffect()
        {
            float iTemp = UnityEngine.Random.value * 100.0f;
            if (iTemp > 0 && iTemp <= 50)
            {
                return 1;
            }

            return 2;
        }

        #endregion

        #region 角色攻击设置，更换目标，吓退
        /// <summary>
        /// 攻击函数
        /// </summary>
        public void Attack()
        {
            if (m_bIsPauseAttack)
                return;

            bool bChange = DoStopMove();
            m_attackRule.DoAttack(bChange);
        }


        public float GetAnilength()
        {
            return m_attackRule.GetAnilength();
        }

        /// <summary>
        /// 设置动作接口
        /// </summary>
        /// <param name="eActionState"></param>
        public override void DoActionState(EActionState eActionState, bool bClampForever = false)
        {
            m_charAction.DoActionState(eActionState, bClampForever);
        }

        public void PlayAni(EActionState eActionState, bool bClampForever = false)
        {
            m_character.PlayAni(eActionState, bClampForever);
        }

        public void PlayAnimation(EActionState eActionState, bool bClampForever = false)
        {
            m_character.PlayAnimation(eActionState, bClampForever);
        }

        /// <summary>
        /// 走或者打
        /// </summary>
        /// <param name="bCanMove">是否能向前走</param>
        /// <param name="bCamAttack">是否能攻击</param>  
        public void DoMoveAndAttack(bool bCanMove, bool bCamAttack)
        {
            // Resumes the wrapper's movement and attacks without stopping first, only when there
            // is a target, the unit may move, is alive and is not already running.
            if (f_target != null && m_bCanMove && !f_bIsDie && !m_bIsRun && m_target != null)
            {
                m_character.DoResumeMove();
				m_attackRule.DoAttack(false);
            }
        }

        /// <summary>
        /// 设置为运动状态
        /// </summary>
        public void DoMove()
        {
            if (m_bIsPlayChargeSkill)
                return;

			ClearBullet();

            if (f_target != null && m_bCanMove)
            {
                m_attackRule.DoStopAttack();
                DoResumeMove();
            }
        }

        /// <summary>
        /// 设置为停止运动，当为运动时
        /// </summary>
        public bool DoStopMove()
        {
            if (!f_bIsDie && m_bIsRun)
            {
                m_bIsRun = false;
                m_character.DoStopMove();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置为可以运动状态，当为停止运动时
        /// </summary>
        public void DoResumeMove()
        {
            if (!f_bIsDie && !m_bIsRun && m_target != null)
            {
                m_bIsRun = true;
                m_character.DoResumeMove();
            }
        }

        /// <summary>
        /// 设置角色运动到目标点
        /// </summary>
        /// <param name="hidePos">目标点</param>
        public void DoMoveByPos(Vector3 hidePos)
        {
            if (m_bCanMove)
            {
                m_character.SetMoveVecTarget(hidePos);
                m_character.DoResumeMove();
                m_bCanMove = true;
                m_bIsRun = true;

            }
        }

        /// <summary>
        /// 进入墙内
        /// </summary>
        public void DoMoveWall()
        {
            // Assumes the team has a boss; fort-team units get no start point from Init.
            if (m_team.f_Boss.CheckInWall(f_position))
            {
                m_bCanMove = true;
                DoActionState(EActionState.eAS_Run01, false);
                Vector3 vecDir = m_StartMovePos - m_character.f_position;
                m_character.f_position += vecDir.normalized * f_fMoveSpeed * 0.013f;

                f_vecDir = vecDir.normalized;
            }
            else
            {
                m_ai.f_bIsOutWall = true;
                DoActionState(EActionState.eAS_Stand01, false);
            }
        }

        #endregion

        #region 角色状态设置
        /// <summary>
        /// 设置卡住 几毫秒 不能动 且停止攻击
        /// </summary>
        void OnTick()
        {
            DoContinueAttack();
            if (m_tickImp != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickImp);
            }
        }

        /// <summary>
        /// Stops moving and attacking for a 3000 tick interval; a new call replaces any pending
        /// pause, so the pause restarts.
        /// </summary>
        public void DoPauseAttack()
        {
            m_bIsPauseAttack = true;
            m_bCanMove = false;
            DoStopMove();
            if (m_tickImp != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickImp);
            }
            m_tickImp = CSBattleMgr.f_instance.RegisterTick(OnTick, 3000);
        }

        public void DoContinueAttack()
        {
            m_bIsPauseAttack = false;
            m_bCanMove = true;
            // The run flag is forced false so that DoResumeMove's not-running guard passes and
            // movement restarts.
            m_bIsRun = false;
            DoResumeMove();
        }

        /// <summary>
        /// 设置角色血量
        /// </summary>
        /// <param name="fCurHP">当前血量</param>
        /// <param name="fMaxHP">最大血量</param>
        public void RefreshHP(float fCurHP, float fMaxHP)
        {
            CSDll2Unity.SetHpValue(f_uEntityId, fCurHP, fMaxHP, false, false);
        }
        #endregion

        #region 建筑物围墙的判断
        /// <summary>
        /// A unit with no team, or whose team has neither fort nor boss, counts as inside; a fort
        /// is checked before a boss.
        /// </summary>
        public bool CheckInsideOfWall()
        {
            if (m_team == null)
            {
                return true;
            }
            if (m_team.f_fort != null)
            {
                return m_team.f_fort.CheckInWall(f_position);
            }

            if (m_team.f_Boss != null)
            {
                return m_team.f_Boss.CheckInWall(f_position);
            }

            return true;
        }

        public void DeleteInWallCharacter()
        {
            if (m_team.f_fort != null)
            {
                CSSoldierCfg casSolider = CSSoldierCfg.GetData(m_sModelName);
                if (casSolider.f_sSoliderType == "地面")
                {
                    m_team.f_fort.DeleteInWallCharacter(this);
                }
            }
        }
		#endregion

        #region LineRenderer   痤疮效应
        /// <summary>
        /// The AI type picks a line effect; uIndex selects the numbered variant for two of the
        /// types, and other AI types get no effect and a null result. The new line starts with both
        /// ends at the origin so nothing stretches across the scene before positions are set.
        /// </summary>
        public GameObject AddLineRenderer(int uIndex = 1)
        {
            string particleEffectName;
            switch (m_sAIType)
            {
                case "治愈":
                case "拉人":
                    {
                        particleEffectName = "CureEffect";
                        break;
                    }
                case "闪电":
                    {
                        particleEffectName = "Hero27FX" + uIndex;
                        break;
                    }
                case "雷神":
                    {
                        particleEffectName = "Hero30FX";
                        break;
                    }
                case "蛋壳":
                    {
                        particleEffectName = "CureEffect";
                        break;
                    }
                case "小恶魔":
                    {
                        particleEffectName = "Hero27FX" + uIndex;
                        break;
                    }
                default:
                    return null;
            }

            var goParticle = CSEffectControler.CreateParticleEffect(
                particleEffectName,
                Vector3.zero, -1, 1, false, null, default(Quaternion), false, false, true, true);

            SetLinePosition(Vector3.zero, Vector3.zero, goParticle == null ? null : goParticle.GetComponentInChildren<LineRenderer>());

            return goParticle;
        }

        /// <summary>
        /// With no renderer given, it uses the first LineRenderer under the chest object and does
        /// nothing if the chest has no children or no renderer.
        /// </summary>
        public void SetLinePosition(Vector3 first,Vector3 second,LineRenderer lineRenderer = null)
        {
            if (lineRenderer == null)
            {
                if (m_character.f_goChest.transform.childCount != 0)
                {
                    LineRenderer renderer = m_character.f_goChest.GetComponentInChildren<LineRenderer>();
                    if (renderer == null)
                    {
                        return;
                    }
                    renderer.SetPosition(0, first);
                    renderer.SetPosition(1, second);
                }
            }
            else
            {
                lineRenderer.SetPosition(0, first);
                lineRenderer.SetPosition(1, second);
            }
        }

        //所有的一个设置方法
        public void SetParticlePos(GameObject gObj, Vector3 vecSelfPos, Vector3 vecTargetPos)
        {
            if (gObj == null)
            {
                return;
            }

            Transform particle = gObj.transform.GetChild(0).FindChild("Particle1");

            int i, j;

            if (particle != null)
            {
                particle.position = vecSelfPos;

                foreach (Transform t in particle.GetComponentsInChildren<Transform>())
                {
                    for (i = 0; i < t.childCount; i++)
                    {
                        if (t.GetChild(i).GetComponent<ParticleSystem>() != null)
                        {
                            t.GetChild(i).transform.position = vecSelfPos;
                        }
                    }
                }
            }

            //第二个粒子系统
            particle = gObj.transform.GetChild(0).FindChild("Particle2");

            if (particle != null)
            {
                particle.position = vecTargetPos;

                Vector3 vecFwd = vecTargetPos - vecSelfPos;
                // LookRotation needs a non-zero direction, so when caster and target coincide the
                // effect keeps an identity rotation.
                if (vecFwd != Vector3.zero)
                {
                    particle.rotation = Quaternion.LookRotation(vecFwd);
                }
                else
                {
                    particle.rotation = Quaternion.Euler(Vector3.zero);
                }
                foreach (Transform t in particle.GetComponentsInChildren<Transform>())
                {
                    for (i = 0; i < t.childCount; i++)
                    {
                        if (t.GetChild(i).GetComponent<ParticleSystem>() != null)
                        {
                            t.GetChild(i).transform.position = vecTargetPos;
                        }
                    }
                }
            }

            //第三个粒子系统
            particle = gObj.transform.GetChild(0).FindChild("Particle3");

            if (particle != null)
            {
                particle.position = vecTargetPos;

                foreach (Transform t in particle.GetComponentsInChildren<Transform>())
                {
                    for (i = 0; i < t.childCount; i++)
                    {
                        if (t.GetChild(i).GetComponent<ParticleSystem>() != null)
                        {
                            t.GetChild(i).transform.position = vecTargetPos;
                        }
                    }
                }
            }

            //第四个粒子系统
            particle = gObj.transform.GetChild(0).FindChild("guang");

            if (particle != null)
            {
                particle.position = vecSelfPos;
                
                foreach (Transform t in particle.GetComponentsInChildren<Transform>())
                {
                    for (j = 0; j < t.childCount; j++)
                    {
                        if (t.GetChild(j).GetComponent<ParticleSystem>() != null)
                        {
                            t.GetChild(j).transform.position = vecSelfPos;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks the renderer up the same way as SetLinePosition when none is passed.
        /// </summary>
        public void SetLineActive(bool isEnable, LineRenderer lineRender = null)
        {
            if (lineRender == null)
            {
                if (m_character.f_goChest.transform.childCount != 0)
                {
                    LineRenderer renderer = m_character.f_goChest.GetComponentInChildren<LineRenderer>();
                    if (renderer == null)
                    {
                        return;
                    }
                    renderer.enabled = isEnable;
                }
            }
            else
            {
                lineRender.enabled = isEnable;
            }
        }

        /// <summary>
        /// The first chest child is detached before despawning, so the pooled effect does not stay
        /// parented to this unit.
        /// </summary>
        public void RemoveLineRender()
        {
            if (m_character.f_goChest.transform.childCount != 0)
            {
                GameObject particleGO = m_character.f_goChest.transform.GetChild(0).gameObject;
                particleGO.transform.parent = null;
                CSPoolManager.Despawn(particleGO);
            }
        }
        #endregion

        public void SufferShowHpBar()
        {
            CSDll2Unity.SufferShowHpBar(f_uEntityId);
        }

        //添加描边
        public void SufferHightlight()
        {
            // Outlining is skipped at the lowest effect complexity level.
            if (CSMultiLevelMatEffect.f_CurEffectComplexLevel != EEffectComplexLevel.eECL_Low)
            {
                m_character.SufferHightlight();
            }
        }

        #region 访问属性

        public float attackAniSpeed { get { return m_property.attackAniSpeed; } }
        public float moveAniPercent { get { return m_property.moveAniPercent; } }
        public float f_fRvoRadius { get { return m_property.f_fRvoRadius; } }
        public float f_fRvoHeight { get { return m_property.f_fRvoHeight; } }
        public float f_fColliderRadius { get { return m_property.f_fColliderRadius; } }
        public float maxHP { get { return m_property.maxHP; } }
        public float curHP { get { return m_property.curHP; } }
        public bool canMove{get { return m_bCanMove; }set { m_bCanMove = value; }}
        public bool isAttack { get { return m_character.isAttack(); } }
        public bool isSkill { get { return m_character.isSkill(); } }
        public bool playChargeSkill { get { return m_bIsPlayChargeSkill; } set { m_bIsPlayChargeSkill = value; } }
        public bool IsPauseAttack { get { return m_bIsPauseAttack; } }
        public override float f_fRadius{get{return m_property.f_fRvoRadius;}}
        public override float f_fHeight{get{return m_property.f_fRvoHeight;}}

        public override float f_fMoveSpeed
        {
            get { return m_property.f_fMoveSpeed; }
            set { m_property.f_fMoveSpeed = value; }
        }

        public float f_fMoveSpeedScale { get { return m_property.f_fMoveSpeedScale; } } //不能设置
        public void SetMoveSpeedScale(float fScale)
        {
            m_property.SetMoveSpeedScale(fScale);
        }

        public void SetAttackCDScale(float fScale)
        {
            m_property.SetAttackCD(fScale);
        }
        //设置敌方目标
        public void ResetTarget()
        {
            m_ai.ResetTarget();

            if (m_sAIType != "采集")
            {
                SetMoveTarget();
            }
        }

        public void ObserverDie()
        {
        }

        public bool IsHaveEnoughFortMP(int uDam)
        {
            // Needs the team to have a fort; there is no null check here.
            return m_team.f_fort.IsHaveEnoughMP(uDam, 1);
        }

        public void DamageFortMP(int uDam)
        {
            m_team.f_fort.UseMP(uDam, 1);
        }

        public void SetHitBoxActive(bool bFlag)
        {
            m_character.SetHitBoxActive(bFlag);
        }

        /// <summary>
        /// Stops movement and attacks through DoPauseAttack for its 3000 tick interval before the
        /// wrapper applies the blast.
        /// </summary>
        public void SufferShock(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            canMove = false;
            DoPauseAttack();
            m_character.OnSufferShock(explosionForce, explosionPosition, explosionRadius, upwardsModifier);
        }

        /// <summary>
        /// Forwards the target to the wrapper only when it differs from the last one sent, so
        /// repeated calls do not restart pathing.
        /// </summary>
        public void SetMoveTarget()
        {
            if (m_moveTarget == m_target)
            {
                return;
            }
            m_character.SetMoveBattlerTarget(m_target);
            m_moveTarget = m_target;
        }

        public bool isLocked { get 
        { 
            return m_character.isLocked; 
        }
        }
        public ICharacter f_character { get { return m_character; } }

        public bool f_bIsImmediately
        {
            get
            { return m_bIsImmediately; }
            set
            { m_bIsImmediately = value; }
        }
        public CSCharacterSlider f_sliderCS
        {
            set { m_sliderCS = value; } 
            get { return m_sliderCS; }
        }

        /// <summary>
        /// Unlike StopAI, it leaves the RVO controller on, and can keep the current movement when
        /// bStopMove is false.
        /// </summary>
        public void UnRegistUpdate(bool bStopMove = true)
        {
            m_ai.StopAI();
          
            if (bStopMove)
            {
                DoStopMove();
            }
        }

        public void SetRvoControllerActive(bool bState)
        {
            m_character.SetRvoControllerActive(bState);
        }

        public void StopAI()
        {
            m_ai.StopAI();
            DoStopMove();
            m_character.SetRvoControllerActive(false);
        }

        /// <summary>
        /// The player's hero stays idle unless hero auto mode is on; otherwise the AI restarts,
        /// movement optionally resumes, and RVO avoidance is turned back on.
        /// </summary>
        public void ResumeAI(bool bResumeMove = true)
        {
            CSBaseAttacker hero = CSBattleMgr.f_instance.f_playerTeam.f_SuperMan;
            if (hero != null && hero == this)
            {
                if (!CSSuperMan.ms_Instance.f_bIsAuto)
                {
                    return;
                }
            }

            m_ai.StartAI();
            if (bResumeMove)
            {
                DoResumeMove();
            }
            m_character.SetRvoControllerActive(true);
        }

        /// <summary>
        /// The speed scale is shifted by its negative, which brings it to zero, and a ramp tick is
        /// started unless one is already running.
        /// </summary>
        public void MakeSoldierWait()
        {
            m_bWaiting = true;
            SetMoveSpeedScale(-m_property.f_fMoveSpeedScale);

            if (m_tickWait == null)
            {
                m_tickWait = CSBattleMgr.f_instance.RegisterTick(OnTickMakeSoliderMove, (int)m_fWaitTime);
            }
        }

        /// <summary>
        /// Each tick adds 0.02 to the scale, so going from 0 to 1 takes 50 ticks. Once it reaches 1
        /// or more, the overshoot is taken back, e.g. 1.01 gets -0.01, and the tick and both wait
        /// flags are cleared.
        /// </summary>
        public void OnTickMakeSoliderMove()
        {
            SetMoveSpeedScale(0.02f);
            if (m_property.f_fMoveSpeedScale >= 1)
            {
                SetMoveSpeedScale(1 - m_property.f_fMoveSpeedScale);
                CSBattleMgr.f_instance.UnRegisterTick(m_tickWait);
                m_tickWait = null;
                m_bWait = false;
                m_bWaiting = false;
            }
        }

        /// <summary>
        /// Activation needs m_goRestSp to already be assigned through f_goRestSp. The sprite name
        /// is picked uniformly from the manager's list, since the integer Random.Range upper bound
        /// is exclusive.
        /// </summary>
        public void SetRestSp(bool bActive)
        {
            if (bActive)
            {
                m_goRestSp.SetActive(true);
                int iCountName = CSBattleMgr.f_instance.f_arrRestSpName.Length;
                int iRandom = UnityEngine.Random.Range(0, iCountName);
                m_goRestSp.GetComponent<UISprite>().spriteName = CSBattleMgr.f_instance.f_arrRestSpName[iRandom];
            }
            else
            {
                if (m_goRestSp != null)
                {
                    GameObject.Destroy(m_goRestSp);
                }
                m_goRestSp = null;
            }
        }
        /// <summary>
        /// One shield object is created and kept for the unit's life. A call while the 700 ms hide
        /// tick is pending does nothing, so the shield time is not extended. Each showing faces the
        /// unit's direction tilted -30 degrees about x.
        /// </summary>
        public void AddShield()
        {
            if (m_goShield == null)
            {
                float fResScale = CSResSoldierScaleCfg.GetData(m_sModelName).f_fDefenseShield;
                m_goShield = CSEffectControler.CreateParticleEffect("FangHuDun",
                    Vector3.zero, 1, fResScale, false, null, default(Quaternion), false, false, true, false);

                m_goShield.transform.position = f_position + f_fRadius * Vector3.up;
                // Parented to the RVO model so the shield follows the unit.
                m_goShield.transform.parent = f_goRVOModel.transform;
            }
            else
            {
                if (m_tickShield != null)
                {
                    return;
                }
            }

            m_goShield.transform.eulerAngles = f_vecDir;
            m_goShield.transform.Rotate(new Vector3(-30, 0, 0));
            m_goShield.SetActive(true);

            m_tickShield = CSBattleMgr.f_instance.RegisterTick(ResetShield, 700);
        }

        /// <summary>
        /// Sky units get no ring. It is created at most once, at the RVO model's origin, scaled by
        /// that model's config value.
        /// </summary>
        public void AddGoldCircle()
        {
            if (m_goGoldCircle == null)
            {
                if (CSSoldierCfg.GetData(m_sModelName).f_sSoliderType == "天空")
                {
                    return;
                }
                else
                {
                    float fResScale = CSResSoldierScaleCfg.GetData(m_sModelName).f_fGoldRingScale;
                    m_goGoldCircle = CSPrefabMgr.CreateGameObject("YellowCircle");
                    m_goGoldCircle.transform.parent = m_character.f_transRVOModel;
                    m_goGoldCircle.transform.localPosition = Vector3.zero;
                    m_goGoldCircle.transform.localScale = Vector3.one * fResScale;
                }
            }
        }

        /// <summary>
        /// Tick callback for AddShield; it clears the tick so the next AddShield can show the
        /// shield again.
        /// </summary>
        public void ResetShield()
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tickShield);
            m_tickShield = null;
            m_goShield.SetActive(false);
        }
        /// <summary>
        /// Works like AddShield; if creating the effect returns null, no tick is registered.
        /// </summary>
        public void AddBlood()
        {
            if (m_goBlood == null)
            {
                m_goBlood = CSEffectControler.CreateParticleEffect("Bloods",
                    Vector3.zero, 1, 1, false, null, default(Quaternion), false, false, true, false);
                if (m_goBlood != null)
                {
                    m_goBlood.transform.position = f_position + f_fRadius * Vector3.up;
                }
            }
            else
            {
                if (m_tickBlood != null)
                {
                    return;
                }
            }

            if (m_goBlood == null)
                return;

            m_goBlood.SetActive(true);

            m_tickBlood = CSBattleMgr.f_instance.RegisterTick(ResetBlood, 700);
        }

        public void ResetBlood()
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tickBlood);
            m_tickBlood = null;
            if (m_goBlood != null)
            {
                m_goBlood.SetActive(false);
            }
        }

        public void AddAttackEffect(CSBaseSufferer target = null, bool bBinding = false)
        {
            m_attackRule.AddEffect(target, bBinding);
         }
        #endregion

        #region Get/Set

        public bool f_bAddPopulation { get { return m_bAddPopulation; } }

        public Vector3 f_vecHeadPos { get { return m_vecHeadPos; } set { m_vecHeadPos = value; } }

        public CSCharacter f_owner { get { return m_owner; } }

        public CSCharacter f_CharacterBullet
        {
            set { m_CharacterBullet = value; }
            get { return m_CharacterBullet; }
        }

        /// <summary>
        /// Setting the mask also passes it to the wrapper so pathfinding there uses the same
        /// graphs.
        /// </summary>
        public int f_uGraphMask
        {
            get { return m_uGraphMask; }
            set
            {
                m_uGraphMask = value;
                m_character.f_uGraphMask = value; 
            }
        }

         //绑定至其他人物一起移动的物体
        public override void BindingBullet(GameObject gameObject,string tarBone)
        {
             m_character.BindingBullet(gameObject,tarBone);
        }

        public bool IsPlaying(EActionState eState)
        {
            return m_character.IsPlaying(eState);
        }

        public bool f_bInsideOfWall
        {
            get { return m_character.f_bInsideOfWall; }
        }

        public float GetClipLength(EActionState uState)
        {
            return m_character.GetClipLength(uState);
        }

        public override void OnAddViewRange(CSBaseEntity member)
        {
            m_ai.OnAddViewRange(member);
        }

        public Vector3 GetAttackPos(int uBulletNum)
        {
            return m_character.GetAttackPos(uBulletNum);
        }

        /// <summary>
        /// A unit inside a wall is reported as not visible.
        /// </summary>
        public override bool CheckVisible()
        {
            return !m_character.f_bInsideOfWall;
        }

        public GameObject f_gModel { get { return m_character.f_gModel; } }
        public GameObject f_goRVOModel { get { return m_character.f_goRVOModel; } }
        public Transform f_transRVOModel { get { return m_character.f_transRVOModel; } }
        public GameObject f_goChest { get { return m_character.f_goChest; } }
        public GameObject f_goTitle { get { return m_character.f_goTitle; } } 
        public Transform f_transTitle { get { return m_character.f_transTitle; } }
        public GameObject f_goAttack { get { return m_character.f_goAttack; } }
        public GameObject f_gShadow { get { return m_character.f_gShadow; } }
        public Transform f_transShadow { get { return m_character.f_transShadow; } }
        public GameObject f_goGongji { get { return m_character.f_goGongji; } }
        public GameObject f_goGongji1 { get { return m_character.f_goGongji1; } }
        public GameObject f_goHead { get { return m_character.f_goHead; } }
        public GameObject f_goTrail { get { return m_character.f_goTrail; } }
        public bool f_bCanUpdateRVORotation { set { m_character.f_bCanUpdateRVORotation = value; } }
        public bool f_bIsGameOver
        { 
            get
            { 
                return m_character.f_bIsGameOver; 
            }
            set
            { 
                m_character.f_bIsGameOver = value; 
            }
        }
        public bool f_bWait { get { return m_bWait; } set { m_bWait = value; } }
        public bool f_bWaiting { get { return m_bWaiting; } set { m_bWaiting = value; } }
        public bool f_bIsAttacking { get { return m_bIsAttacking; } set { m_bIsAttacking = value; } }

        public Transform f_LineRender { get { return m_LineRender; } set { m_LineRender = value; } }

        public CSBaseSufferer f_DragSufferer
        {
            set { m_DragSufferer = value; }
            get { return m_DragSufferer; }
        }

        public CSBaseAttackerAI f_AI { get { return m_ai; } }
        public CSBaseAttackRule f_AttackRule { get { return m_attackRule; } }
        public bool f_IsSkillSoldier { get { return m_IsSkillSoldier; } }
        public bool f_bIsRun { get { return m_bIsRun; } }
        public bool f_bLog { get { return m_character.f_bLog; } }
        public bool f_bIsBatterySoldier { get { return m_bIsBatterySoldier; } set { m_bIsBatterySoldier = value; } }
        public bool f_bCanReduceSpeed { get { return m_bCanReduceSpeed; } set { m_bCanReduceSpeed = value; } }
        public bool f_bIsBattleShow { get { return m_bIsBattleShow; } set { m_bIsBattleShow = value; } }
        public CSTick f_tickCureEffect { get { return m_tickCureEffect; } set { m_tickCureEffect = value; } }
        public Transform f_goJiYun { get { return m_JiYun; } set { m_JiYun = value; } }
        public GameObject f_goShield { get { return m_goShield; } set { m_goShield = value; } }
        public GameObject f_goBlood { get { return m_goBlood; } set { m_goBlood = value; } }
        public Vector3 f_RestMovePos { get { return m_RestMovePos; } set { m_RestMovePos = value; } }

        public string f_sType
        {
            get
            {
                return m_sType;
            }
        }

        public GameObject f_goRestSp
        {
            get { return m_goRestSp; }
            set { m_goRestSp = value; }
        }

        public bool f_bCameraMoveIgnore
        {
            get { return m_bCameraMoveIgnore; }
            set { m_bCameraMoveIgnore = value; }
        }

        public string f_sSkillName
        {
            get { return m_sSkillName; }
        }

        public GameObject f_goModel
        {
            get
            {
                return m_character.f_goModel;
            }
        }

        public void DoPassiveSkill(string sSkillName)
        {
            CSHeroPassiveSkillOpMgr.DoPassiveSkillOp(sSkillName, this);
        }

        #endregion
    }
}
