/*
 * Game-side bullet that ties together a view (IBullet), an AI from CSAIFactory and a movement from
 * CSMovementFactory. The constructor copies damage and debuff data from the shooter and the bullet
 * config, binds the view and picks the hurt style. Init then resolves the target, reads speed,
 * effects and sounds from config, creates the AI and movement, and starts the AI. Each Move call
 * refreshes the aim point for target-following bullets before moving. DestroyBullet stops the AI,
 * removes the optional move track and returns the view.
 */
using UnityEngine;

using GameLogic.ConcretEntity.Character;
using GameLogic.Config;
using GameLogic.Entity;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.AI.BulletAI;
using GameLogic.AI;
using GameLogic.Movement;
using GameLogic.Common.Audio;
namespace GameLogic.ConcretEntity.Bullet
{
    /// <summary>
    /// 子弹
    /// 
    /// 子弹拆分为三个部分，表现、AI和移动
    /// 表现由IBullet 实现，提供位置设置等接口
    /// AI由AI基类实现，负责启动该子弹所有行为
    /// 不同子弹可通过新建AI类并继承子弹AI基类
    /// 移动由移动基类实现，负责子弹的位置改变
    /// 不同子弹可通过新建移动类并继承移动基类
    /// </summary>
    class CSBullet : CSBaseEntity, IBattlerObserver, IMoveableEntity
    {
        #region Init
        /// <summary>
        /// Parameters left at their defaults use a single space as the "none" value for sDebuff and
        /// sSkillName. The skill effect lookup only runs when a skill name other than that space is
        /// given.
        /// </summary>
        public CSBullet(IBullet bullet, CSBaseAttacker owner, string sBulletName, string tarBone, int uBulletNum = -1, bool bShowMoveTrack = false,
            string sDebuff = " ", float fDebuffTime = 1, float fCriticalScale  = 1, float fAddDamage = 0, string sSkillName = " ")
            : base(bullet)
        {
            m_bullet = bullet;
            m_owner = owner;
            m_sBulletName = sBulletName;
            m_bFollow = false;
            m_sDebuff = sDebuff;
            m_fDebuffTime = fDebuffTime;
            m_fCriticalScale = fCriticalScale;
            m_fAddDamage = fAddDamage;
            m_sSkillName = sSkillName;
            m_bIsPlayer = owner.f_bIsPlayer;
            m_sSkillEffect = " ";
            // The splash radius comes from the owner, except for the 核弹 bullet, which always uses
            // 7.
            m_fHurtRange = owner.f_fhurtRange;
            if ("核弹" == sBulletName) { m_fHurtRange = 7.0f; }
            if (m_sSkillName != " ")
                 m_sSkillEffect = CSHeroFightSkillCfg.GetData(m_sSkillName).f_sSkillHuetEffect;
            m_bullet.InitBulletInfo(this, tarBone, uBulletNum, owner);

            CSBulletCfg bulletCfg = CSBulletCfg.GetData(sBulletName);

            if (bulletCfg.f_bExchange)
            {
                m_bullet.SetMaterial(m_owner.f_bIsPlayer);
            }

            // Bouncing bullets get a random bounce length between the config's min and max, and
            // two bounces. Other bullets keep the field defaults of length 2 and one bounce.
            if (bulletCfg.f_sBulletAI == "反弹子弹")
            {
                float minDis = bulletCfg.f_fMinDis;
                float maxDis = bulletCfg.f_fMaxDis;
                m_fBounceLength = UnityEngine.Random.Range(minDis, maxDis);
                m_uBounceNum = 2;
            }

            m_bulletHurt = CSBulletHurtFactory.CreateBulletHurtStyle(this, bulletCfg.f_sHurtStyle);

            // Only the 目标 target type makes the bullet follow, so that Move keeps re-aiming at a
            // live target.
            if (bulletCfg.f_sTargetType == "目标")
            {
                m_bFollow = true;
            }

            // The track runs from the owner's MoveTrack child to its current aim target, so both
            // must exist when bShowMoveTrack is true.
            if(bShowMoveTrack)
            {
                GameObject groundGO = owner.GetChildren("MoveTrack");
                m_moveTrack = new CSParabolicMoveTrack(groundGO.transform.position, m_owner.f_AimTarget.f_position, "兵种子弹", 12f);
            }

        }

        /// <summary>
        /// Must run after construction and before the bullet moves, because this is where the AI
        /// and movement are created. With bSetTarPos false, the caller is expected to have set
        /// m_targetPosition already, as Init(Vector3) does.
        /// </summary>
        public void Init(bool bSetTarPos = true, CSBaseSufferer target = null, bool bIsParabolaBattle = false)
        {
            m_target = m_owner.f_target;
            // A bullet whose owner died before launch returns its view and never gets an AI.
            if (m_owner.f_bIsDie)
            {
                m_bullet.DestroyBullet();
                return;
            }
            m_bIsPlayer = m_owner.f_bIsPlayer;
            m_bullet.AddTailEffect(m_sBulletName, m_owner.f_sModelName);
            // Detaching from the owner's bone makes the bullet move in world space from here on.
            m_bullet.UnLockBullet();

            // An explicit target wins over the owner's current one. If the chosen target is null
            // or dead, the view is destroyed and nothing further is set up.
            if (bSetTarPos)
            {
                if (target == null)
                {
                    m_target = m_owner.f_target;
                }
                else
                {
                    m_target = target;
                }
                if (m_target != null && !m_target.f_bIsDie)
                {
                    m_targetPosition = m_target.f_position;
                }
                else
                {
                    m_bullet.DestroyBullet();
                    return;
                }
            }

            CSBulletCfg bulletCfg = CSBulletCfg.GetData(m_sBulletName);
            m_fMoveSpeed = bulletCfg.f_fSpeed;
            m_sEffectName = bulletCfg.f_sEffect;
            m_sLaunchSound = bulletCfg.f_sLaunchSound;
            m_sExplosionSound = bulletCfg.f_sExplosionSound;
            m_fEffectScale = bulletCfg.f_fEffectScale;
            m_ai = CSAIFactory.CreateBulletAI(this, bulletCfg.f_sBulletAI);
            m_movement = CSMovementFactory.CreateMovement(this, bulletCfg.f_sMovement);
            // Started last, after speed, effects and movement are set, so the AI sees a fully
            // initialised bullet.
            m_ai.StartAI();

            // Empty or missing launch sounds are skipped.
            if (m_sLaunchSound != null && m_sLaunchSound.Length > 0)
            {
                CSAudioMgr.PlaySound(m_sLaunchSound);
            }
        }

        /// <summary>
        /// specify target position
        /// </summary>
        public void Init(Vector3 tarPos)
        {
            // Sets the aim point first, because Init(false) skips the target lookup that would
            // otherwise write it. m_target is still copied from the owner at the top of Init.
            m_targetPosition = tarPos;
            Init(false);
        }
        #endregion

        #region Do Something
        /// <summary>
        /// Delegates to the hurt style chosen in the constructor; a null style does nothing.
        /// </summary>
        public void OnBulletBombHurt()
        {
            if (m_bulletHurt != null)
            {
                m_bulletHurt.OnHurt();
            }
        }

        /// <summary>
        /// Going through the target property clears the observer registration on the old target
        /// before the field is nulled. Passing bStopAI false skips StopAI, but the move track and
        /// view are torn down either way.
        /// </summary>
        public void DestroyBullet(bool bStopAI = true)
        {
            target = null;
            m_target = null;
            if (bStopAI && m_ai != null)
            {
                m_ai.StopAI();
            }

            DestroyMoveTrack();
            m_bullet.DestroyBullet();
        }

        public void DestroyMoveTrack()
        {
            if(m_moveTrack != null)
            {
                m_moveTrack.DestroyMoveTrack();
                m_moveTrack = null;
            }
        }

        public void ResetTarget()
        {
            m_target = null;
        }
      
        public void ObserverDie()
        {

        }

        public void UnLockButtle()
        {
            m_bullet.UnLockBullet();
        }

        /// <summary>
        /// Stored even before Init, but forwarded only to an AI that already exists; an AI created
        /// later does not receive it here.
        /// </summary>
        public void SetImplacts(string impacts)
        {
            m_sImplacts = impacts;
            if (m_ai == null)
            {
                return;
            }
            m_ai.f_sImplacts = impacts;
        }

        /// <summary>
        /// The check point is reset after the move, so the movement's next elapsed time is measured
        /// from this call.
        /// </summary>
        public void Move()
        {
            if(m_bFollow && m_target != null && !m_target.f_bIsDie)
            {
                m_targetPosition = m_target.f_position;
            }
            m_movement.Move();
            m_movement.m_timeCheckPoint.SetCheckPoint();

            if(m_moveTrack != null)
            {
                m_moveTrack.SetMaterialAlpha();
            }
        }

        public void SelfRotate()
        {
            m_bullet.SelfRotate();
        }

        public void SetParticleRotation(Vector3 vecDir)
        {
            m_bullet.SetParticleRotation(vecDir);
        }

        #endregion

        #region Attributes
        /// <summary>
        /// Only the setter is overridden; writing it moves the view's transform.
        /// </summary>
        public override Vector3 f_position
        {
            set
            {
                m_bullet.f_position = value;
            }
        }

        public Quaternion f_direction
        {
            get
            {
                return m_bullet.dir;
            }
            set
            {
                m_bullet.dir = value;
            }
        }

        public Vector3 f_localEulerAngles
        {
            get
            {
                return m_bullet.localEulerAngles;
            }
            set
            {
                m_bullet.localEulerAngles = value;
            }
        }

        public Transform f_transform
        {
            get
            {
                return m_bullet.f_transform;
            }
        }

        public CSBaseAttacker owner
        {
            get
            {
                return m_owner;
            }
        }

        /// <summary>
        /// Swaps the observer registration so only the current target reports to this bullet.
        /// Assigning m_target directly, as Init does, registers nothing.
        /// </summary>
        public CSBaseSufferer target
        { 
            get
            {
                return m_target;
            }
            set
            {
                if(m_target != null)
                    m_target.RemoveBattlerObserver(this);

                m_target = value;

                if(m_target != null)
                    m_target.AddBattlerObserver(this);
            }
        }

        /// <summary>
        /// The point the movement aims at. It is refreshed on each Move for following bullets and
        /// otherwise fixed at launch.
        /// </summary>
        public Vector3 f_targetPosition
        {
            get
            {
                return m_targetPosition;
            }
            set
            {
                m_targetPosition = value;
            }
        }

        public string f_sEffectName
        {
            get
            {
                return m_sEffectName;
            }
        }

        public float f_fMoveSpeed
        {
            get
            {
                return m_fMoveSpeed;
            }
            set
            {
                m_fMoveSpeed = value;
            }
        }

        public string f_sBulletName
        {
            get
            {
                return m_sBulletName;
            }
        }

        /// <summary>
        /// Shares its backing field with f_sBulletName, so setting it changes the name used by
        /// later Init config lookups.
        /// </summary>
        public string f_sName
        {
            get
            {
                return m_sBulletName;
            }

            set
            {
                m_sBulletName = value;
            }
        }

        public string f_sExplosionSound
        {
            get
            {
                return m_sExplosionSound;
            }
        }

        public string f_sLaunchSound
        {
            get
            {
                return m_sLaunchSound;
            }
        }

        public float f_fEffectScale
        {
            get
            {
                return m_fEffectScale;
            }
        }

        public string f_sDebuff
        {
            get
            {
                return m_sDebuff;
            }
        }

        public float f_fDebuffTime
        {
            get
            {
                return m_fDebuffTime;
            }
        }

        public float f_fCriticalScale
        {
            get
            {
                return m_fCriticalScale;
            }
        }

        /// <summary>
        /// Returns the extra damage passed to the constructor.
        /// </summary>
        public float f_fHurtDamage
        {
            get
            {
                return m_fAddDamage;
            }
        }

        public string f_sSkillName
        {
            get
            {
                return m_sSkillName;
            }
        }

        /// <summary>
        /// Captured from the owner at construction and again in Init.
        /// </summary>
        public bool f_bIsPlayer
        {
            get
            {
                return m_bIsPlayer;
            }
        }

        public string f_sSkillEffect
        {
            get
            {
                return m_sSkillEffect;
            }
        }

        public float f_fHurtRange
        {
            get
            {
                return m_fHurtRange;
            }
        }

        public int f_uBounceNum
        {
            get
            {
                return m_uBounceNum;
            }
        }

        public float f_fBounceLength
        {
            get
            {
                return m_fBounceLength;
            }
        }
        public string f_sImplacts
        {
            get
            {
                return m_sImplacts;
            }
        }

        /// <summary>
        /// Debug logging switch, read from the view.
        /// </summary>
        public bool f_bLog
        {
            get
            {
                return m_bullet.f_bLog;
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// the view of bullet
        /// </summary>
        private IBullet m_bullet;

        /// <summary>
        /// 施法者
        /// </summary>
        private CSBaseAttacker m_owner;
      
        /// <summary>
        /// target any time
        /// </summary>
        private CSBaseSufferer m_target;
    
        /// <summary>
        /// the AI of bullet
        /// </summary>
        private CSBaseBulletAI m_ai;

        /// <summary>
        /// the movement of bullet
        /// </summary>
        private CSBaseMovement m_movement;

        /// <summary>
        /// 运动轨迹
        /// </summary>
        private CSParabolicMoveTrack m_moveTrack;

        private CSBaseBulletHurt m_bulletHurt;
               
        private string m_sImplacts;

        private string m_sEffectName;

        private string m_sBulletName;

        private string m_sLaunchSound;

        private string m_sExplosionSound;

        private string m_sSkillName;

        private string m_sSkillEffect;

        private string m_sDebuff;

        private float m_fDebuffTime;

        private float m_fHurtRange;

        private float m_fCriticalScale;
        /// <summary>
        /// the move speed 
        /// </summary>
        private float m_fMoveSpeed;
        private float m_fEffectScale;

        private float m_fAddDamage;

        private bool m_bFollow;

        private bool m_bIsPlayer;
        /// <summary>
        /// the position of attacker hit target
        /// </summary>
        private Vector3 m_targetPosition;

        /// <summary>
        /// Defaults for every bullet that is not a 反弹子弹; the constructor overrides both values for
        /// that AI.
        /// </summary>
        private float m_fBounceLength = 2.0f;

        private int m_uBounceNum = 1;
        #endregion

    }
}
