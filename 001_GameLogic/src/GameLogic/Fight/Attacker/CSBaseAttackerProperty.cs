/*
 * Attack stats layered on the sufferer property: attack power, attack range, hurt range and angle,
 * and a cooldown in milliseconds that is divided by a speed scale. SetAttackCD multiplies that
 * scale. It then raises the attack animation speed when the scaled cooldown leaves too little time
 * for the Attack01 clip.
 */
using UnityEngine;
using GameEngine.Tick;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Character;
using GameLogic.Config;
using GameLogic.Scene.BattleScene;
namespace GameLogic.Fight.Attacker
{
    class CSBaseAttackerProperty : CSBaseSuffererProperty
    {
        private CSBaseAttacker m_attacker;

        protected  float m_fAttackAniSpeed;   //攻击动画播放速度

        protected int m_uAttackCD;    //攻击cd(毫秒)
        /// <summary>
        /// Divisor applied in attackCD: 1 means unscaled, and 2 halves the cooldown.
        /// </summary>
        private float m_fAttackCDScale=1;
        
        protected float m_fATK;      //攻击力

        protected float m_fAttackRange;    //攻击距离

        protected float m_fHurtRange;      //受击矩形范围

        protected float m_fHurtAngle;

        public CSBaseAttackerProperty(CSBaseAttacker attacker)
            : base(attacker)
        {
            m_attacker = attacker;
            m_fAttackCDScale = 1;
        }

        protected override void OnDamageEnd()
        {
        }

        protected void ReSetAttackAniSpeed(float fAttackSpeedScale = 1.0f)
        {
            m_fAttackCDScale = fAttackSpeedScale;
            //需要重新变更攻击CD
            CSCharacter character = m_attacker as CSCharacter;
            if (character != null)
            {
                float attackClip = character.GetClipLength(EActionState.eAS_Attack01);
                int iAttackAniTime = (int)(attackClip * 1000);
                // Example: a raw cooldown of 1000 ms at scale 1 with a 1.2 s clip gives 1200 ms of
                // animation against 900 ms of room. The speed therefore becomes 1200 / 900 ≈ 1.33.
                if (attackCD - 100 < iAttackAniTime)
                {
                    float fAttackAniSpeed = (float)iAttackAniTime / (attackCD - 100);
                    // The speed is only ever raised here, so a later, slower scale does not lower
                    // it.
                    if (fAttackAniSpeed > m_fAttackAniSpeed)
                    {
                        m_fAttackAniSpeed = fAttackAniSpeed;
                    }
                }
            }
        }

        public int attackCD
        {
            get
            {
                // The result of the float division is truncated to an int: 1000 ms at scale 3
                // gives 333.
                return (int)(m_uAttackCD / m_fAttackCDScale);
            }
            set
            {
                m_uAttackCD = value;
            }
        }

        public void SetAttackCD(float fScale)
        {
            // Scales compound: calling this with 2 and then with 1.5 leaves the scale at 3.
            m_fAttackCDScale *= fScale;
            ReSetAttackAniSpeed(m_fAttackCDScale);
        }

        public float ATK
        {
            get {

                // When the owning team has studied its tech, a fixed bonus from the battle value
                // config is added to the stored base value, which itself is left unchanged.
                int iTechATK = m_attacker.f_ownTeam.f_bIsStudiedTech ? CSBattleValueCfg.GetData("基地升级增加固定攻击值").num : 0;             //获取本方科技的加成攻击
                return (m_fATK + iTechATK); 
            }
            set {
                m_fATK = value;
            }
        }

        public float attackRange
        {
            get
            {
                return m_fAttackRange;
            }
            set
            {
                m_fAttackRange = value;
            }
        }

        public float hurtRange
        {
            get
            {
                return m_fHurtRange;
            }
        }

        public float hurtAngle
        {
            get
            {
                return m_fHurtAngle;
            }
        }

        public float f_fAttackCDScale
        {
            get
            {
                return m_fAttackCDScale;
            }
        }
    }
}
