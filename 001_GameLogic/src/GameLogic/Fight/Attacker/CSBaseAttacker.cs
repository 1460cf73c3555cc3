/*
 * Base for every fighting entity: it holds a target, an attack rule, attacker stats and the list
 * of its bullets still alive. LoadBullet builds bullets from the per-bullet config entries through
 * a CSCreateBulletOP created on first use. The LaunchBullet overloads then fire through that same
 * op and return quietly if it does not exist yet. AddBullet and RemoveBullet maintain the list,
 * and the loaded flag clears when it empties so the next load can run. OnDie destroys every
 * bullet, drops the op and target and removes the attacker from its team.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameLogic.ConcretEntity.Character.AttackRule;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.Fight.MagicOp;
using Object = UnityEngine.Object;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.AI;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Character;

namespace GameLogic.Fight.Attacker
{
    abstract class CSBaseAttacker : CSBaseSufferer
    {
        protected CSBaseSufferer m_target = null;
        protected CSBaseAttackRule m_attackRule;
        /// <summary>
        /// Same object given to SetProperty in the base, kept here with the attacker type for the
        /// stat accessors below.
        /// </summary>
        private CSBaseAttackerProperty m_property;
        private CSCreateBulletOP m_bulletOP;       
        private IBaseAttacker m_baseBattler;
        private List<CSBullet> m_arrBullet;//现在子弹这块的处理是一下就发射多发子弹，并加上对应的延迟，有一个改动是子弹不用存着所有发射的子弹，而是每次发射一个子弹都在结束时删除一个，这样以后可能会方便处理回弹弹弓、虚影范围
        protected string m_sImpacts;
        /// <summary>
        /// Per-bullet config entries; one load makes one bullet per entry per target.
        /// </summary>
        protected List<CSSoldierInitBullectCfg> m_dicButtle;
        protected string m_sAttackSolidersType;
        /// <summary>
        /// True while a load is pending; blocks further LoadBullet calls until the bullet list
        /// empties or a load leaves it empty.
        /// </summary>
        private bool m_bIsLoadBullet;
        private List<CSBaseSufferer> m_lstTarget;
        private bool m_bPlayBulletSound; // 控制隐身多次发射子弹但是只播放一次创建子弹的音效
        public CSBaseAttacker(IBaseAttacker baseBattler)
            : base(baseBattler)
        {           
            m_baseBattler = baseBattler;
            m_arrBullet = new List<CSBullet>();
            m_bIsLoadBullet = false;
            m_bPlayBulletSound = false;
        }

        public virtual void DoActionState(EActionState eActionState, bool bClampForever = false)
        {
        }

        

        /// <summary>
        /// Measured on the ground plane with y zeroed, minus both radii: centres 5 apart with radii
        /// 1 and 0.5 give 3.5, and overlap gives a negative value. Inside a wall the result is -1
        /// whatever the position.
        /// </summary>
        public override float GetBattleDistance(Vector3 vec3Pos, float fRadius = 0)
        {
            if (m_baseBattler.f_bInsideOfWall)
            {
                return -1f;
            }
            return Vector3.Distance(new Vector3(f_position.x, 0, f_position.z), new Vector3(vec3Pos.x, 0, vec3Pos.z)) - f_fRadius - fRadius;
        }

        /// <summary>
        /// Subclasses must call this before using ATK, attackCD, attackRange or the hurt values,
        /// which read m_property directly; only f_fAttackCDScale falls back to 1 when it is null.
        /// </summary>
        protected void SetAttackerProperty(CSBaseAttackerProperty property)
        {
            SetProperty(property);
            m_property = property;
        }

        protected override void OnDie(Vector3 vecDir, Vector3 vecPos, bool bPlayAction = true, bool bBattleShow = false, CSBaseAttacker attacker = null)
        {
            // Each bullet is unlocked and destroyed with false, then the list is cleared at once
            // instead of going through RemoveBullet.
            if (m_arrBullet.Count > 0)//unity的摧毁会自动把引用为空，但是还是加一次引用判断比较好，防止执行空的destroy
            {
                for (int i = 0; i < m_arrBullet.Count; i++)
                {
                    m_arrBullet[i].UnLockButtle();
                    m_arrBullet[i].DestroyBullet(false);
                }
                m_arrBullet.Clear();
            }
            // Dropping the op makes the next LoadBullet build a new one and makes the launch
            // methods no-ops until then.
            m_bulletOP = null;
            bg.RemoveMember(this);
            f_target = null;
            m_bIsLoadBullet = false;
        }

        public virtual void BindingBullet(GameObject gameObject, string tarBone)
        {
            
        }

        public float attackRange//士兵攻击范围
        {
            get { return m_property.attackRange; }
            set { m_property.attackRange = value; }
        }

        public float f_fhurtRange
        {
            get { return m_property.hurtRange; }
        }

        public float f_fhurtAngle
        {
            get { return m_property.hurtAngle; }
        }

        public virtual string f_sModelName
        {
            get { return m_baseBattler.GetModelName(); }
        }

        public bool f_bPlayBulletSound
        {
            get
            {
                return m_bPlayBulletSound;
            }
            set
            {
                m_bPlayBulletSound = value;
            }
        }
        

        public virtual string f_sButtleName
        {
            get { return ""; }
        }

        public int attackCD
        {
            get { return m_property.attackCD; }
            set { m_property.attackCD = value; }
        }

        public virtual CSBaseSufferer f_target
        {
            get
            {
                return m_target;
            }
            set
            {
                m_target = value;
            }
        }

        public float ATK
        {
            get { return m_property.ATK; }
            set { m_property.ATK = value; }
        }

        public void AddBullet(CSBullet bullet)
        {
            m_arrBullet.Add(bullet);
        }

        /// <summary>
        /// Removing a bullet that is not in the list leaves the list as is; the loaded flag clears
        /// whenever the list is empty afterwards.
        /// </summary>
        public void RemoveBullet(CSBullet bullet)
        {
            m_arrBullet.Remove(bullet);
            if (m_arrBullet.Count == 0)
            {
                m_bIsLoadBullet = false;
            }
        }

        /// <summary>
        /// Bullets are walked from the end, so removing one does not shift those still to be
        /// visited.
        /// </summary>
        public void ClearBullet()
        {
            for (int i = m_arrBullet.Count - 1; i >= 0; i--)
            {
                CSBullet bullet = m_arrBullet[i];
                // Unlike OnDie, bullets here are destroyed with true and removed one at a time, so
                // the final removal also clears the loaded flag.
                bullet.DestroyBullet(true);
                RemoveBullet(bullet);
            }
        }

       
        /// <summary>
        /// A single space means not given for bullet type and point; each bullet then takes them
        /// from its config entry.
        /// </summary>
        public void LoadBullet(int uTargetNum = 1, string sBulletType = " ", string sPoint = " ", string sDebuff = " ", bool bShowMoveTrack = false, float fDebuffTime = 1,float fCriticalScale = 1,float fAddDamage = 0f, string sSkillName = " ")//初始化子弹，一般是装填子弹时调用
        {
            // Skips while a load is pending or while effects are switched off.
            if (m_bIsLoadBullet || !CSEffectControler.f_ShowEffect)
            {
                return;
            }
            m_bIsLoadBullet = true;
            if (m_dicButtle != null)
            {
                m_bPlayBulletSound = false;
                // Makes entries × uTargetNum bullets, cycling entries by i modulo the count: 2
                // entries and 3 targets make 6 bullets from entries 0,1,0,1,0,1.
                for (int i = 0; i < m_dicButtle.Count * uTargetNum; i++)
                {
                    if (m_bulletOP == null)
                    {
                        m_bulletOP = new CSCreateBulletOP(this);
                    }
                    // The index i is passed only when there is more than one entry or the AI
                    // attack rule is 狙击; otherwise -1 is passed.
                    m_bulletOP.LoadBullet(sBulletType == " " ? m_dicButtle[i % m_dicButtle.Count].f_sButtleType : sBulletType, sPoint == " " ? m_dicButtle[i % m_dicButtle.Count].f_sButtleInModel : sPoint, (m_dicButtle.Count > 1 || f_sAIAttackRule == "狙击") ? i : -1, bShowMoveTrack, sDebuff, fDebuffTime, fCriticalScale, fAddDamage, sSkillName);
                }
                // If the list is still empty after the loop, the flag is dropped so later calls
                // are not blocked.
                if (m_arrBullet.Count == 0)
                {
                    m_bIsLoadBullet = false;
                }
            }
        }


        public void LaunchBullet(CSBaseSufferer target,int LaunchBulletNum = -1)
        {
        }

        public void LaunchBullet( int LaunchBulletNum = -1)
        {
            // Forwards with a zero position, bSetTarPos false, no target and no parabola.
            LaunchBullet(LaunchBulletNum, Vector3.zero, false, null, false);
        }
        

        /// <summary>
        /// Does nothing until LoadBullet has created the op, and again after OnDie clears it.
        /// </summary>
        public void LaunchBullet(int LaunchBulletNum, Vector3 tarPos, bool bSetTarPos, CSBaseSufferer target = null, bool bIsParabolaBattle = false)//将子弹对应发射目标的数据产生，子弹存在这里，目标存在子弹那
        {
            if (m_bulletOP == null)
            {
                return;
            }
            m_bulletOP.LaunchBullet(LaunchBulletNum, tarPos, bSetTarPos, target, bIsParabolaBattle);
        }

        /// <summary>
        /// Both by-name overloads share the same null-op guard as LaunchBullet.
        /// </summary>
        public void LaunchBulletByBulletName(string sBulletName)//发射特定子弹
        {
            if (m_bulletOP == null)
            {
                return;
            }
            m_bulletOP.LaunchBulletByBulletName(sBulletName);
        }

        public void LaunchBulletByBulletName(string sBulletName, Vector3 vecPos)//发射特定子弹
        {
            if (m_bulletOP == null)
            {
                return;
            }
            m_bulletOP.LaunchBulletByBulletName(sBulletName, vecPos);
        }

        /// <summary>
        /// Returns the first non-null bullet whose name matches, or null.
        /// </summary>
        public CSBullet GetBulletByName(string sbulletName)
        {
            CSBullet bullet = null;
            for (int i = 0; i < m_arrBullet.Count; i++)
            {
                if (m_arrBullet[i] != null)
                {
                    if (m_arrBullet[i].f_sBulletName == sbulletName)
                    {
                        bullet = m_arrBullet[i];
                        break;
                    }
                }
            }
            return bullet;
        }

        /// <summary>
        /// Returns the live list itself, so changes made through it skip RemoveBullet's flag reset.
        /// </summary>
        public List<CSBullet> f_arrBullet
        {
            get
            {
                return m_arrBullet;
            }
        }

        public string f_sImpacts
        {
            get
            {
                return m_sImpacts;
            }
        }

        public string f_sAttackSolidersType
        {
            get
            {
                return m_sAttackSolidersType; 
            }
        }

        public List<CSBaseSufferer> f_lstTarget
        {
            get { return m_lstTarget; }
            set { m_lstTarget = value; }
        }

        public float f_fAttackCDScale
        {
            get { return m_property == null ? 1 : m_property.f_fAttackCDScale; }
        }
    }
}
