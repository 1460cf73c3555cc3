/*
 * Base class for anything that can be damaged. Hurt turns an attack into an injury value, applying
 * counter multipliers between characters and falloff by battle distance, then hands it to the
 * property's Damage. Death marks the entity dead, cancels any aim, calls the subclass OnDie,
 * returns fortresses to neutrality, resets every observer's target and clears the view range. Hit
 * effects are placed on suffer points fetched lazily from the scene object. They are tracked in
 * static per-model caches shared by all instances. Subclasses must create m_lstBattlerObserver and
 * call SetProperty before damage or death.
 */
using System;
using System.Collections.Generic;
using GameEngine.Pool;
using GameLogic.ConcretEntity.Character;
using GameLogic.ConcretEntity.Character.AttackImpact;
using GameLogic.Config;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.Entity;
using GameLogic.Fight.Attacker;
using GameLogic.Scene.BattleScene;
using UnityEngine;
using GameLogic.Framework;
using GameLogic.SuperMan;
using GameLogic.Fight.MagicEffect;
using GameLogic.Scene;

namespace GameLogic.Fight.Sufferer
{
    /// <summary>
    /// 受伤类
    /// </summary>
    internal abstract class CSBaseSufferer : CSBaseEntity
    {
        /// <summary>
        /// 受伤类型
        /// </summary>
        protected string m_suffererType = "建筑";
        /// <summary>
        /// 观察者队列
        /// </summary>
        protected List<IBattlerObserver> m_lstBattlerObserver;
        /// <summary>
        /// 最近一次攻击者
        /// </summary>
        protected CSCharacter m_LastNearAttker = null;

        /// <summary>
        /// 是否死亡
        /// </summary>
        protected bool m_bIsDie;
        /// <summary>
        /// 阵营
        /// </summary>
        protected CSTeam bg;
        /// <summary>
        /// m_team and m_ownTeam are two names for the same field bg, so writing either changes both
        /// and f_ownTeam.
        /// </summary>
        protected CSTeam m_team { get { return bg; } set { bg = value; } }
        protected CSTeam m_ownTeam { get { return bg; } set { bg = value; } }
        /// <summary>
        /// This is an alias for bf. Its value is also exposed through f_bIsPlayer.
        /// </summary>
        protected bool m_bIsPlayer { get { return bf; } set { bf = value; } }
        /// <summary>
        /// 攻击目标阵营
        /// </summary>
        protected string m_sAIAttackRule;
        /// <summary>
        /// AI类型
        /// </summary>
        protected string m_sAIType;
        /// <summary>
        /// 伤专属士兵类型
        /// </summary>
        protected string m_sAITypeNeed;
        /// <summary>
        /// 士兵类型
        /// </summary>
        protected string m_sSoliderType;
        /// <summary>
        /// 攻击影响管理术
        /// </summary>
        protected CSAttackImpactManager m_implactManager;
        /// <summary>
        /// 受击点
        /// </summary>
        private List<GameObject> m_lstSufferPoints;
        /// <summary>
        /// 属性
        /// </summary>
        private CSBaseSuffererProperty m_property;
        /// <summary>
        /// 角色
        /// </summary>
        private IBaseSufferer m_baseBattler;
        /// <summary>
        /// Keyed by model name and shared by all instances. In single-point mode each list holds at
        /// most 10 live hit effects, and the oldest is despawned first.
        /// </summary>
        private static Dictionary<string, List<GameObject>> ms_HitEffectData = new Dictionary<string, List<GameObject>>();
        /// <summary>
        /// Keyed by model name, then by suffer point index. In multi-point mode it records which
        /// point currently holds an effect.
        /// </summary>
        private static Dictionary<string, Dictionary<int, GameObject>> ms_SufferHitEffectData = new Dictionary<string, Dictionary<int, GameObject>>();

        private Vector3 m_vecChestPos;
        /// <summary>
        /// Reset to 2 whenever a character hits this entity, and lowered by 0.01 on every
        /// OnLateUpdate. It is read back through f_fLastSuffererTime.
        /// </summary>
        private float m_fTimer = 2f;
        /// <summary>
        /// Set while ClearObserver is walking the observers, so a nested call during a ResetTarget
        /// does not walk them again.
        /// </summary>
        private bool m_bIsRemoveBattlerObserver;
        /// <summary>
        /// 是否被拖动箱子中
        /// </summary>
        private bool m_bDrag = false;
        //是否被凿墙击破
        private bool m_bIsBreakFront;
        /// <summary>
        /// 死亡，但要等到击飞完毕才能删除
        /// </summary>
        private bool m_bDeathWait = false;

        protected GameObject m_goMiaozhun;
        private CSBaseSufferer m_AimTarget;

        /// <summary>
        /// 多个受击点
        /// </summary>
        private bool m_bMulSufferPoints = true;
        public CSBaseSufferer(IBaseSufferer baseBattler) :
            base(baseBattler)
        {
            this.m_baseBattler = baseBattler;
            m_bIsRemoveBattlerObserver = false;
        }

        public void AddBattlerObserver(IBattlerObserver battler)
        {
            // Once dead, adding and removing observers are ignored, so ClearObserver's reset in
            // Death is final.
            if (m_bIsDie)
            {
                return;
            }
            this.m_lstBattlerObserver.Add(battler);
        }

        public void RemoveBattlerObserver(IBattlerObserver battler)
        {
            if (m_bIsDie)
            {
                return;
            }

            this.m_lstBattlerObserver.Remove(battler);
        }

        public virtual GameObject GetChildren(string sName)
        {
            return null;
        }

        public virtual void Hurt(
            CSBaseAttacker attacker, 
            Vector3 vecDir, 
            Vector3 vecPos, 
            float fBattleDis = 0, 
            bool bUseValue = false,
            float fDamage = 0f,
            bool bDirectDie = false,
            string sSkillName = " ",
            string sDebuff = " ", 
            float fDebuffTime = 1f
            )
        {
            

            // When the game is over, a fort ignores all hits.
            if (this is CSFort && CSBattleMgr.f_instance.f_bGameOver)
            {
                return;
            }

            float fInjury = 0f;
            //直接秒杀
            if(!bDirectDie)
            {
                if (bUseValue)
                {
                    fInjury = fDamage;
                }
                else
                {
                    // A null attacker without an explicit value deals 0.
                    fInjury = attacker != null ? attacker.ATK : 0;
                }

                CSCharacter character = attacker as CSCharacter;
                //如果是治疗兵就不计算克制
                if (character != null && character.f_sAIType != "治愈")
                {
                    CSCharacter target = this as CSCharacter;
                    if (target != null)
                    {
                        string sSoldierType = CSSoldierCfg.GetData(character.f_sModelName).f_sSpecificAttack;
                        string sDefendType = CSSoldierCfg.GetData(target.f_sModelName).f_sSpecificDefense;
                        float fCounterParam = CSSoldierRestrainProCfg.GetData(sSoldierType, sDefendType);
                        if(fCounterParam != 0f)
                        {
                            fInjury *= fCounterParam;
                            target.AddBlood();
                        }
                    }
                 
                    // Any character attacker except "治愈" becomes the last near attacker and
                    // restarts the 2-unit timer, even when this entity is not a character.
                    this.m_LastNearAttker = character;
                    this.m_fTimer = 2f;
                }

                // Falloff is by whole cells. For example, a distance of 2.7 with a configured 10
                // gives 1 - 2 * 0.10 = 0.8 of the injury. Large distances can push the factor
                // below zero, which the clamp below turns into 0.
                fInjury *= 1f - UnityEngine.Mathf.Floor(fBattleDis) * (CSBattleValueCfg.GetData("群伤每格减少").num / 100f);
            }


            if (fInjury < 0f)
            {
                fInjury = 0f;
            }

            m_property.Damage(attacker, fInjury, vecDir, vecPos, bDirectDie, sDebuff, fDebuffTime, sSkillName);
		}

        /// <summary>
        /// By default the rotation is identity and assignments are ignored, unless a subclass
        /// overrides this property.
        /// </summary>
        public virtual Quaternion f_quaRotation
        {
            get { return Quaternion.identity; }
            set { }
        }

        /// <summary>
        /// Fills both the point list and the multi-point flag from the scene object. It runs
        /// lazily, the first time either is needed.
        /// </summary>
        private void InitSufferEffectPoints()
        {
            string sModelName = m_baseBattler.GetModelName();
            m_baseBattler.SetSufferEffectPoint(out m_lstSufferPoints, out m_bMulSufferPoints);
        }

        /// <summary>
        /// 战斗中播的特效
        /// </summary>
        /// <param name="sEffectName"></param>
        /// <param name="fScale"></param>
        /// <param name="bBinding"></param>
        public void CreateSufferEffect(string sEffectName, float fScale, bool bBinding = false)
        {
            string sModelName = m_baseBattler.GetModelName();
            Vector3 vecPos = f_position;
            if (m_lstSufferPoints == null)
            {
                InitSufferEffectPoints();
            }

            //自爆 有多个受击点,每个受击点只放一个特效
            if (m_bMulSufferPoints)
            {
                if (!ms_SufferHitEffectData.ContainsKey(sModelName))
                {
                    ms_SufferHitEffectData[sModelName] = new Dictionary<int, GameObject>();
                }
                Dictionary<int, GameObject> dicHitEffect = ms_SufferHitEffectData[sModelName];
                List<int> lstNotExistEffectIndex = new List<int>();
                for (int i = 0; i < m_lstSufferPoints.Count; ++i)
                {
                    if(!dicHitEffect.ContainsKey(i))
                    {
                        lstNotExistEffectIndex.Add(i);
                    }
                    else
                    {
                        if (dicHitEffect[i] == null || !dicHitEffect[i].activeInHierarchy)
                        {
                            
                            lstNotExistEffectIndex.Add(i);
                        }
                    }


                }

                // When every point is busy, no effect is spawned.
                if (lstNotExistEffectIndex.Count > 0)
                {
                    int nIndex = UnityEngine.Random.Range(0, lstNotExistEffectIndex.Count);
                    int nPointIndex = lstNotExistEffectIndex[nIndex];
                    //受击点
                    vecPos = m_lstSufferPoints[nPointIndex].transform.position;
                    GameObject goEffect;
                    if (bBinding)
                    {
                        goEffect = CSEffectControler.CreateParticleEffect(sEffectName,
                            vecPos + f_vecChestPos, 0.6f, fScale, true, m_lstSufferPoints[nPointIndex],
                            default(Quaternion), false, false, false, true);

                    }
                    else
                    {
                        goEffect = CSEffectControler.CreateParticleEffect(sEffectName,
                          vecPos + f_vecChestPos,
                          0.6f, fScale, false);
                    }


                    //如果已经有添加了这个名字的特效，则先干掉上次的

                    if (goEffect != null)
                    {
                        // If another slot already holds an effect with the same object name, that
                        // slot's entry is dropped from the dictionary before the new effect is
                        // recorded under the chosen point.
                        int nFindPointIndex = -1;
                        foreach (KeyValuePair<int, GameObject> kvp in dicHitEffect)
                        {
                            if (kvp.Value != null && kvp.Value.name == goEffect.name)
                            {
                                nFindPointIndex = kvp.Key;
                                break;
                            }
                        }

                        if (nFindPointIndex != -1)
                        {
                            dicHitEffect.Remove(nFindPointIndex);
                        }

                        dicHitEffect[nPointIndex] = goEffect;
                    }
                }


            }
            else
            {
                vecPos = f_position;
                // In single-point mode the first suffer point is used when one exists, otherwise
                // the entity position.
                if (m_lstSufferPoints.Count > 0)
                {
                    vecPos = m_lstSufferPoints[0].transform.position;
                }

                if (!ms_HitEffectData.ContainsKey(sModelName))
                {
                    ms_HitEffectData[sModelName] = new List<GameObject>();
                }
                // At 10 tracked effects, the oldest is despawned, nulled and removed before the
                // new one is added, so the list stays at 10.
                if (ms_HitEffectData[sModelName].Count >= 10)
                {
                    CSPoolManager.Despawn(ms_HitEffectData[sModelName][0]);
                    ms_HitEffectData[sModelName][0] = null;
                    ms_HitEffectData[sModelName].Remove(ms_HitEffectData[sModelName][0]);
                }

                GameObject goEffect;
                if (bBinding)
                {
                    if (m_lstSufferPoints.Count > 0)
                    {
                        goEffect = CSEffectControler.CreateParticleEffect(sEffectName,
                        vecPos, 2f, fScale, true, m_lstSufferPoints[0],
                        default(Quaternion), false, false, false, true);
                    }
                    else
                    {
                        goEffect = CSEffectControler.CreateParticleEffect(sEffectName,
                      vecPos, 2f, fScale, false);
                    }
                    
                }
                else
                {
                    goEffect = CSEffectControler.CreateParticleEffect(sEffectName,
                      vecPos,
                      2f, fScale, false);
                }
               
                if (goEffect != null)
                {
                    ms_HitEffectData[sModelName].Add(goEffect);
                }
            }
        }

        public void Death(
            Vector3 vecDir = new Vector3(), 
            Vector3 vecPos = new Vector3(),
            bool bPlayAction = true,
            bool bSetNeutrality = true,
            bool bBattleShow = false,
            CSBaseAttacker attacker = null)
        {
            // m_bIsDie is set before the m_bDeathWait check. A waiting entity already counts as
            // dead, but its cleanup runs only on a later Death call after m_bDeathWait is cleared.
            m_bIsDie = true;

            if (m_bDeathWait)
            {
                return;
            }

            // Aim is cancelled first, then the subclass OnDie runs. Fortresses are handed back to
            // the battle manager as neutral only when bSetNeutrality is true. Observers and view
            // range are cleared last.
            CanaleAim();
            OnDie(vecDir, vecPos, bPlayAction, bBattleShow, attacker);
            if (m_suffererType == "堡垒")
            {
                if (bSetNeutrality)
                {
                    CSBattleMgr.f_instance.SetNeutrality(this);
                }
            }

            ClearObserver();
            ClearViewRange();



        }

        /// <summary>
        /// 清除观察者
        /// </summary>
        public void ClearObserver()
        {
            if (!m_bIsRemoveBattlerObserver)
            {
                m_bIsRemoveBattlerObserver = true;
                // The list is copied and emptied before any ResetTarget runs, so the callbacks
                // work on a fixed snapshot.
                IBattlerObserver[] battlerObservers = m_lstBattlerObserver.ToArray();
                m_lstBattlerObserver.Clear();

                for (int i = 0; i < battlerObservers.Length; i++)
                {
                    CSBaseAttacker battler = CSBattleMgr.f_instance.f_playerTeam.f_SuperMan;
                    // While the player team's super-man character is attacking, its own observer
                    // entry is skipped and keeps its target.
                    if (battler != null && CSSuperMan.ms_Instance.f_bAttack)
                    {
                        CSCharacter player = battler as CSCharacter;
                        if (player == battlerObservers[i]) // 如果正在精准狙击就不进入清除
                        {
                            continue;
                        }
                    }

                    battlerObservers[i].ResetTarget();

                }
            }

            // The guard is lowered again even when the block was skipped, so only calls made
            // during the loop are blocked.
            m_bIsRemoveBattlerObserver = false;
        }

        public virtual void SetAim(CSBaseSufferer AimTarget)
        {
            m_AimTarget = AimTarget;
            CSCharacter soldierTarget = AimTarget as CSCharacter;
            // A character target gets the marker attached to its chest at zero local offset. Any
            // other target gets it placed at the target's current position.
            if (soldierTarget != null)
            {
                m_goMiaozhun = CSEffectControler.CreateParticleEffect("SuperManMiaozhun");
                m_goMiaozhun.transform.parent = soldierTarget.f_goChest.transform;
                m_goMiaozhun.transform.localPosition = Vector3.zero;
            }
            else
            {
                m_goMiaozhun = CSEffectControler.CreateParticleEffect("SuperManMiaozhun", AimTarget.f_position) ;
            }
        }

        public void CanaleAim()
        {
            // If the aim target is still alive, it receives the "眩晕" debuff with 10 and a hit
            // effect at its position. The target reference is cleared and the marker despawned in
            // either case.
            if (m_AimTarget != null && !m_AimTarget.f_bIsDie)
            {
                m_AimTarget.f_Property.AddDebuff("眩晕", 10);
                CSEffectControler.CreateParticleEffect("Hero20_pengzhuang", m_AimTarget.f_position, 8);
            }
            m_AimTarget = null;
            CSPoolManager.Despawn(m_goMiaozhun);
        }


        #region override method
        public override Vector3 GetNearestPos(Vector3 vec3Pos)
        {
            return m_baseBattler.GetNearestPos(vec3Pos);
        }

        public string GetModelName()
        {
            return m_baseBattler.GetModelName();
        }

        protected void SetProperty(CSBaseSuffererProperty property)
        {
            // The same object is stored in the base class and here. The copy kept here is the one
            // Hurt passes damage to.
            base.SetProperty(property);
            this.m_property = property;
        }
        #endregion

        #region override dele method

        protected abstract void OnDie(Vector3 vecDir, Vector3 vecPos, bool bPlayAction = true, bool bBattleShow = false, CSBaseAttacker attacker = null);
        public abstract float GetBattleDistance(Vector3 vec3Pos, float fRadius = 0);
        public abstract void GameOverStopAI();
        public abstract void ReseumSoliderAI();
        public abstract float f_fHeight { get; }
        public abstract float f_fMoveSpeed { get; set; }
        #endregion

        public CSTeam f_enemyTeam
        {
            get { return bg.f_targetTeam; }
        }

        public CSTeam f_ownTeam
        {
            get { return bg; }
        }

        public bool f_bIsDie
        {
            get { return m_bIsDie; }
        }

        public bool f_bIsPlayer
        {
            get { return bf; }
        }


        public string f_sAIType
        {
            get { return m_sAIType; }
        }

        public string f_sAITypeNeed
        {
            get { return m_sAITypeNeed; }
        }

        public string f_sAIAttackRule
        {
            get { return m_sAIAttackRule; }
        }
        public string f_sSoliderType
        {
            get { return m_sSoliderType; }
        }
        public CSBaseSufferer f_AimTarget
        {
            get {  return m_AimTarget;} 
        }
        /// <summary>
        /// 获取本身身Buff控制器
        /// </summary>
        public CSAttackImpactManager f_implactManager
        {
            get { return m_implactManager; }
        }


        public Vector3 f_vecChestPos
        {
            get { return m_vecChestPos; }
            set { this.m_vecChestPos = value; }
        }

        public CSCharacter f_LastNearAttker
        {
            get { return m_LastNearAttker; }
            // Assigning any value clears the last near attacker.
            set { m_LastNearAttker = null; }
        }
        public CSBaseSuffererProperty f_Property
        {
            get { return m_property; }
        }

        public float f_fLastSuffererTime
        {
            get { return m_fTimer; }
        }
        /// <summary>
        /// The base late update runs only while alive, but the last-hit timer keeps counting down
        /// after death.
        /// </summary>
        public override void OnLateUpdate()
        {
            if (!m_bIsDie)
            {
                base.OnLateUpdate();
            }
            m_fTimer -= 0.01f;
        }

        public string f_suffererType
        {
            get { return m_suffererType; }
        }

        public bool f_bDrag
        {
            get { return m_bDrag; }
            set { m_bDrag = value; }
        }

        public bool f_bIsBreakFront
        {
            get { return m_bIsBreakFront; }
            set { m_bIsBreakFront = value; }
        }

        public bool f_bDeathWait
        {
            get { return m_bDeathWait; }
            set { m_bDeathWait = value; }
        }

        public List<GameObject> f_lstSufferPoints
        {
            // The suffer points are fetched lazily, so the list is filled on first read if
            // CreateSufferEffect has not filled it yet.
            get 
            {
                if (m_lstSufferPoints == null)
                {
                    InitSufferEffectPoints();
                }    
                return m_lstSufferPoints;
            }
        }
    }
}
