/*
 * Tracks a monster's HP as a series of stages, each with its own pool, on top of the total HP kept
 * by the base class. Init builds the stage tables from the config and fills HP. After each hit,
 * OnDamageEnd works out the stage again from the total HP and resets skills for every stage
 * entered. It then passes the monster the current stage's HP, that stage's pool size and the
 * number of stages left.
 */
namespace GameLogic.ConcretEntity.Monster
{
    class CSMonsterProperty : GameLogic.Fight.Attacker.CSBaseAttackerProperty
    {
        CSMonster m_Monster;

        /// <summary>
        /// Pool size of each stage, indexed from 1; index 0 is never read.
        /// </summary>
        float[] m_fLevelHP;    //现有血量
        /// <summary>
        /// Entry i holds the total of the pools of every stage after i; the last stage's entry
        /// stays at its default 0.
        /// </summary>
        float[] m_fMinLevelHP; //小于此血量切换等级

        int m_uMaxHpLevel;
        int m_uCurHpLevel;     //当前血量等级

        float   m_fCurLevelHp;    //当前等级血量
        float   m_fCurLevelMaxHp; //当前等级最大血量

        public CSMonsterProperty(CSMonster monster):base(monster)
        {
            m_Monster = monster;
        }

        public void Init(Config.CSMonsterCfg monsterCfg)
        {
            InitHp(monsterCfg);

            ChangeHP();

            // The third argument counts the stages left, including the current one: with 3 stages,
            // stage 1 gives 3.
            m_Monster.RefreshHP(m_fCurLevelHp, m_fCurLevelMaxHp, m_uMaxHpLevel - m_uCurHpLevel + 1);
        }

        protected override void OnDamageEnd()
        {
            ChangeHP();

            m_Monster.RefreshHP(m_fCurLevelHp, m_fCurLevelMaxHp, m_uMaxHpLevel - m_uCurHpLevel + 1);
        }

        /// <summary>
        /// Example with pools 100, 200 and 300: the thresholds are 500, 300 and 0, and full HP is
        /// 600. A drop to 450 leaves stage 1 (500 &gt; 450) but stops at stage 2 (300 &lt; 450),
        /// giving 150 of 200 in stage 2.
        /// </summary>
        void ChangeHP()
        {
            // Advances through every stage whose threshold the current HP has fallen below.
            while (m_fMinLevelHP[m_uCurHpLevel] > m_fCurHP)
            {
                m_uCurHpLevel++;

                m_Monster.ResetSkill(m_uCurHpLevel);
            }

            m_fCurLevelMaxHp = m_fLevelHP[m_uCurHpLevel];
            m_fCurLevelHp = m_fCurHP - m_fMinLevelHP[m_uCurHpLevel];
        }

        void InitHp(Config.CSMonsterCfg monsterCfg)
        {
            // Stage 1 gets its skill reset here, because ChangeHP only resets skills when it moves
            // into a new stage.
            m_uCurHpLevel = 1;
            m_uMaxHpLevel = monsterCfg.f_uStageNum;
            m_Monster.ResetSkill(m_uCurHpLevel);

            m_fLevelHP = monsterCfg.f_arrBlood;
            m_fMinLevelHP = new float[m_uMaxHpLevel + 1];

            m_fMaxHP = 0; 
            for (int i = 1; i <= m_uMaxHpLevel; i++ )
            {
                m_fMaxHP += m_fLevelHP[i];
            }

            for (int i = 1; i < m_uMaxHpLevel; i++)
            {
                m_fMinLevelHP[i] = 0;

                if ((i != m_uMaxHpLevel))
                {
                    for (int j = i + 1; j <= m_uMaxHpLevel; j++)
                    {
                        m_fMinLevelHP[i] += m_fLevelHP[j];
                    }
                }
            }

            m_fCurHP = m_fMaxHP;
        }

        public int f_uCurHpLevel
        {
            get
            {
                return m_uCurHpLevel;
            }
        }
    }
}
