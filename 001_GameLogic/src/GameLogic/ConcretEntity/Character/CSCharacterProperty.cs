/*
 * Holds a character's combat, movement and size stats on top of CSBaseAttackerProperty. Init reads
 * per-hero data by name and by whether the character is the player. It scales HP and attack by
 * fDataScale and sizes the RVO and collider values by the model scale. It also converts view range
 * into grid cells of the current battlefield scene. Move speed is read as a base value times an
 * accumulated scale, and OnDamageEnd pushes HP to the character's display.
 */
using GameLogic.Config;
using GameLogic.Fight.Attacker;
using GameLogic.Scene;
using UnityEngine;

namespace GameLogic.ConcretEntity.Character
{
    internal class CSCharacterProperty : CSBaseAttackerProperty
    {
        //----------------------------------
        // 构造
        //----------------------------------
        public CSCharacterProperty(CSCharacter character) : base(character)
        {
            m_character = character;
        }

        // 初始化数据
        public void Init(CSSoldierCfg cfg, CSResSoldierScaleCfg resSoldierScaleCfg, string sHeroName, float fDataScale = 1f, float fAttackSpeedScale = 1f, float fMoveSpeedScale = 1f)
        {
            var data = GameLogic.InitData.CSHeroProperyData.GetData(sHeroName, m_character.f_bIsPlayer);
            // The tech bonus is added before fDataScale, so it is scaled too: base 100, bonus 20
            // and scale 1.5 give 180.
            int iBaseHp = m_character.f_ownTeam.f_bIsStudiedTech ? CSBattleValueCfg.GetData("基地升级增加固定血量值").num : 0;
            m_fMaxHP = (data.f_fMaxHP + iBaseHp) * fDataScale;
            // The character always starts at full HP.
            m_fCurHP = m_fMaxHP;
            m_fATK = data.f_fATK * fDataScale;
            m_uAttackCD = data.f_uAttackSpeed;
            m_fAttackAniSpeed = cfg.attackAniSpeed;
            // The scale is assigned here, not multiplied, so Init discards any earlier
            // SetMoveSpeedScale factors.
            m_fMoveSpeedScale = fMoveSpeedScale;
            // The data value is stored at one hundredth, so 350 becomes 3.5.
            m_fMoveSpeed = data.f_fMoveSpeed * 0.01f;
            m_fMoveAniPercent = cfg.moveAniPercent;
            // For example, radius 0.5 with modelScale 2 gives 1.0.
            m_fRvoRadius = resSoldierScaleCfg.f_fRvoRadius * resSoldierScaleCfg.modelScale;
            m_fRvoHeight = resSoldierScaleCfg.f_fRvoHeight * resSoldierScaleCfg.modelScale;
            m_fColliderRadius = cfg.f_fColliderRadius * resSoldierScaleCfg.modelScale;

            m_fHurtRange = data.f_fHurtRange;
            m_fHurtAngle = data.f_fHurtAngle;

            float fGridSize = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uGridSize;
            // This turns a world distance into whole cells, rounded down: 25 over a grid size of
            // 10 gives 2.
            m_uViewRange = Mathf.FloorToInt(cfg.f_uViewRange / fGridSize);
            m_fAttackRange = data.f_fAttackRange;
            m_fAvdio = data.f_fAvoid;

            ReSetAttackAniSpeed(fAttackSpeedScale);
        }

        // 初始化攻击范围
        private void InitAttackRange(float attackRange)
        {
            // Picks a range within 10% either side, so 5 yields a random value from 4.5 to 5.5.
            float fRangeMin = attackRange - attackRange * 0.1f;
            float fRangeMax = attackRange + attackRange * 0.1f;
            m_fAttackRange = UnityEngine.Random.Range(fRangeMin, fRangeMax);
        }


        //----------------------------------
        // 成员属性
        //----------------------------------
        // 攻击动画速度
        public float attackAniSpeed
        {
            get { return m_fAttackAniSpeed; }
        }
        // 移动速度
        public float f_fMoveSpeed
        {
            set { m_fMoveSpeed = value; }
            // The setter stores the unscaled base while the getter returns base times scale, so
            // base 3.5 at scale 0.5 reads as 1.75.
            get { return m_fMoveSpeed * m_fMoveSpeedScale; }
        }
        public float f_fMoveSpeedScale
        {
            get { return m_fMoveSpeedScale; }
        }

        public void SetMoveSpeedScale(float fSpeedScale)
        {
            // Factors compound: two calls with 0.5 give 0.25, and undoing one needs a call with 2.
            // A factor of 0 leaves the scale at 0 until Init runs again.
            m_fMoveSpeedScale *= fSpeedScale;
        }

        // 移动动画速度
        public float moveAniPercent
        {
            get { return m_fMoveAniPercent; }
        }
        // Radius
        public float f_fRvoRadius
        {
            get { return m_fRvoRadius; }
        }
        public float f_fRvoHeight
        {
            get { return m_fRvoHeight; }
        }
        // ColliderRadius
        public float f_fColliderRadius
        {
            get { return m_fColliderRadius; }
        }

        // 最大生命值
        public float maxHP
        {
            set { m_fMaxHP = value; }
            get { return m_fMaxHP; }
        }
        public float curHP
        {
            // The value is not clamped to maxHP and does not refresh the display.
            set { m_fCurHP = value; }
            get { return m_fCurHP; }
        }

        // 受到伤害结束事件
        protected override void OnDamageEnd()
        {
            // The display gets the HP values that damage handling left in the fields.
            m_character.RefreshHP(m_fCurHP, m_fMaxHP);

            m_character.SufferShowHpBar();
            m_character.SufferHightlight();
        }

        private CSCharacter m_character;
        private float m_fMoveSpeed;
        private float m_fMoveAniPercent;
        private float m_fRvoRadius;
        private float m_fRvoHeight;
        private float m_fColliderRadius;
        private float m_fMoveSpeedScale = 1f;
    }
}
