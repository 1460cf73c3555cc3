/*
 * A battle monster wrapping an IMonster view. Init loads CSMonsterCfg by name, then sets up team,
 * entity id, property, attack rule, AI, health bar and the view. A "Boss" plays its born animation
 * and starts its AI through a one-shot tick after that animation's length; other monsters start AI
 * at once. DoAttack forwards to the attack rule, which reads elapsed time from f_timeCheckPoint,
 * and SetCheckPoint resets that point. On death it removes its bar and stops its AI, then either
 * plays the boss die animation and finishes the battle, or destroys the view.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Scene.BattleScene;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using GameLogic.ConcretEntity.Monster.AttackRule;
using GameLogic.Config;
using GameLogic.Framework;
using GameEngine;
namespace GameLogic.ConcretEntity.Monster
{
    class CSMonster : CSBaseAttacker, IBattlerObserver
    {
        /// <summary>
        /// Filled by AddParentObserver; RemoveParentObserver calls ObserverDie on each entry but
        /// leaves them in the list.
        /// </summary>
        protected List<IBattlerObserver> m_lstParentObserver;
        private IMonster m_Monster;
        /// <summary>
        /// A mask with a single bit set, for the pathfinding graph chosen in SetGraphMask.
        /// </summary>
        private int m_uGraphMask;
        private string m_sMonsterName;
        private string m_sBloodsType;
        private string m_sMonsterType;
        private float m_fRadius;
        private GameObject m_Parent;
        private AI.MonsterAI.CSBaseMonsterAI m_ai;
        private CSMonsterProperty m_property;

        private GameEngine.Tick.CSTick m_tickStartAI;
        private GameEngine.TimeMgr.CSTimeCheckPoint m_timeCheckPoint;

        public CSMonster(IMonster  monster)
            :base(monster)
        {
            m_Monster = monster;
            // Created once in the constructor, not in Init, so it survives re-initialisation.
            m_timeCheckPoint = new GameEngine.TimeMgr.CSTimeCheckPoint();
        }

        public void Init(bool bPlayer, string sMonsterName, Vector3 pos, CSTeam team)
        {
            m_ownTeam = team;
            m_sMonsterName = sMonsterName;
            m_bIsPlayer = bPlayer;
            m_bIsDie = false;
            // Init replaces both observer lists, so initialising again drops any earlier
            // observers.
            m_lstBattlerObserver = new List<IBattlerObserver>();
            m_sSoliderType = "地面";
            m_lstParentObserver = new List<IBattlerObserver>();
            // A config entry must exist for sMonsterName, since its fields are read straight away.
            CSMonsterCfg cfg = CSMonsterCfg.GetData(sMonsterName);
            m_fRadius = cfg.f_fRadius;
            m_sBloodsType = cfg.f_sBloodsType;
            m_sAIType = cfg.f_sAI;
            m_sMonsterType = cfg.f_sMonsterType;
            
            m_uEntityId = Common.CSEntityMgr.CreateEntityId();

            m_property = new CSMonsterProperty(this);
            m_attackRule = CSMonsterAttackRuleFactory.CreateAttackRule("", this);
            m_ai = AI.CSAIFactory.CreateAI(this);

            // CreateHp uses m_uEntityId for "普通" bars, so it must run after CreateEntityId.
            CreateHp();
            m_property.Init(cfg);

            SetAttackerProperty(m_property);
            SetGraphMask("地面");


            m_Monster.Reset(sMonsterName, pos, m_bIsPlayer, cfg.f_fWallPosX);
            // For a boss, AI waits for the born animation: an animation 2.5 long registers a 2500
            // ms tick.
            if (m_sMonsterType == "Boss")
            {
                m_Monster.PlayAni(EActionState.eAS_Born, false);
                m_tickStartAI = GameLogic.Scene.BattleScene.CSBattleMgr.f_instance.RegisterTick(OnTick, (int)(GetAniLength(EActionState.eAS_Born) * 1000));
            }
            else
            {
                m_ai.StartAI();
            }
        }

        private void OnTick()
        {
            // A one-shot tick: it starts the AI and then unregisters itself.
            m_ai.StartAI();
            GameLogic.Scene.BattleScene.CSBattleMgr.f_instance.UnRegisterTick(m_tickStartAI);
        }

        public override void GameOverStopAI()
        {
            m_ai.StopAI();
        }

        public override void ReseumSoliderAI()
        {
            m_ai.StartAI();
        }

        private void CreateHp()
        {
            GameObject goTitle;
            // "三段" creates the shared monster bar with id -1 rather than the entity id; "普通"
            // creates a bar at the title object, keyed by the entity id; any other type gets no
            // bar.
            switch (m_sBloodsType)
            {
                case "三段":
                    CSDll2Unity.CreateMonsterHpBar(-1, Vector3.zero, 3, true);
                    break;
                case "普通":
                    goTitle = m_Monster.f_goTitle;
                    CSDll2Unity.CreateHpBar(m_uEntityId, goTitle.transform.position, false, false, "", false, true, "", 1f);
                    break;
            }

        }

        private void SetGraphMask(string sSoliderTypeName)
        {
            string sSoliderGraphName = "";
            switch (sSoliderTypeName)
            {
                case "地面":
                    sSoliderGraphName = "FloorGraph";
                    break;
                case "天空":
                    sSoliderGraphName = "SkyGraph";
                    break;
                default:
                    sSoliderGraphName = "FloorGraph";
                    break;
            }
            // Unknown type names fall back to "FloorGraph". A graph index of 2 gives a mask of 1
            // << 2 = 4.
            int nIndex = (int)AstarPath.active.GetGraphIndexByName(sSoliderGraphName);
            m_uGraphMask = 1 << nIndex;

        }

        public void DoAttack()
        {
            m_attackRule.DoAttack(false);
        }

        public void RefreshHP(float fCurLevelHP, float fCurLevelMaxHP, int uCurLevel)
        {
            // Updates the same bar kind that CreateHp made; uCurLevel is used only for "三段".
            switch (m_sBloodsType)
            {
                case "三段":
                    CSDll2Unity.SetMonsterHpValue(-1, fCurLevelHP, fCurLevelMaxHP, uCurLevel);
                    break;
                case "普通":
                    CSDll2Unity.SetHpValue(m_uEntityId, fCurLevelHP, fCurLevelMaxHP, false, false);
                    break;
            }

        }

        public void ResetSkill(int uStage)
        {
            // Reloads the config by name on each call; uStage must index that config's stage list.
            CSMonsterCfg cfg = CSMonsterCfg.GetData(m_sMonsterName);
            m_attackRule.ResetSkill(cfg, uStage);
        }

        public void HaveNewSoliders()
        {
            // Clears this attacker's observers through the base ClearObserver when new soldiers
            // appear.
            ClearObserver();
        }

        public override UnityEngine.GameObject GetChildren(string sName)
        {
            return m_Monster.GetChildren(sName);
        }

        public void SetParent(GameObject parent)
        {
            m_Parent = parent;
            m_ai.SetParent(parent);
            m_Monster.SetParent(parent);
        }

        protected override void OnDie(Vector3 vecDir, Vector3 vecPos, bool bPlayAction = true, bool bBattleShow = false, CSBaseAttacker attacker = null)
        {
            // The bar is removed before the base death handling; the AI is told of the death and
            // then stopped, and the view scale returns to 1.
            DertoryHpbar();
            base.OnDie(vecDir, vecPos, bPlayAction, bBattleShow, attacker);
            m_ai.OnDie();
            m_ai.StopAI();
            m_Monster.f_fScal = 1.0f;
            
            // A boss death ends the battle through BattleFinish(false, true); any other monster's
            // view is destroyed immediately.
            if (m_sMonsterType == "Boss")
            {
                m_Monster.PlayAni(EActionState.eAS_Die01, false);
                GameLogic.Scene.BattleScene.CSBattleMgr.f_instance.BattleFinish(false, true);
            }
            else
            {
                m_Monster.DestoryImmediately();
            }
        }

        private void DertoryHpbar()
        {
            // Only "普通" bars are destroyed here; the "三段" bar keyed by -1 is left in place.
            switch (m_sBloodsType)
            {
                case "普通":
                    CSDll2Unity.DestroyHpBar( m_uEntityId );
                    break;
            }
        }

        public void PlayAni(EActionState eActionState, bool bClampForever = false)
        {
            m_Monster.PlayAni(eActionState, bClampForever);
        }

        public float GetAniLength(EActionState eActionState)
        {
            return m_Monster.GetAniLength(eActionState);
        }

        public void AddParentObserver(IBattlerObserver battler)
        {
            m_lstParentObserver.Add(battler);
        }

        public void RemoveParentObserver()
        {
            // Notifies each parent observer of this monster's death through ObserverDie.
            for (int i = 0; i < m_lstParentObserver.Count; i++)
            {
                m_lstParentObserver[i].ObserverDie();
            }
        }

        public void ResetTarget()
        {

        }

        public void ObserverDie()
        {
            // Clears the push flag that CSMonsterPushSkil.CheckFinishSkill reads, so a push skill
            // can finish, and returns to the stand animation.
            f_bPlayPushOver = false;
            m_Monster.PlayAni(EActionState.eAS_Stand01, false);
        }

        public override float GetBattleDistance(Vector3 vec3Pos, float fRadius = 0f)
        {
            // Always 0 here, as are f_fHeight and f_fMoveSpeed, whose setter ignores the value.
            return 0f;
        }

        public bool CheckInWall(Vector3 vec3Pos)
        {
            return m_Monster.CheckInWall(vec3Pos);
        }

        public void SetCheckPoint()
        {
            m_timeCheckPoint.SetCheckPoint();
        }

        public override Vector3 f_position
        {
            get
            {
                return m_Monster.f_position;
            }
            set
            {
                m_Monster.f_position = value;
            }
        }

        public override float f_fHeight
        {
            get
            {
                return 0f;
            }
        }

        public override float f_fMoveSpeed
        {
            get
            {
                return 0f;
            }
            set
            {

            }
        }

        public override float f_fRadius
        {
            get
            {
                return m_fRadius;
            }
        }
        
        public float f_fScal
        {
            set
            {
                m_Monster.f_fScal = value;
            }
        }

        public int f_uGraphMask
        {
            get
            {
                return m_uGraphMask;
            }
        }

        public bool f_bPlayPushOver
        {
            get
            {
                return m_Monster.f_bPlayPushOver;
            }
            set
            {
                m_Monster.f_bPlayPushOver = value;
            }
        }

        public float f_fWallPosX
        {
            get
            {
                return m_Monster.f_fWallPosX;
            }
        }

        public GameEngine.TimeMgr.CSTimeCheckPoint f_timeCheckPoint
        {
            get
            {
                return m_timeCheckPoint;
            }
        }
    }
}
