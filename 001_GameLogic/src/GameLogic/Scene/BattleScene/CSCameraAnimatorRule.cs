/*
 * Keeps the camera's current animation state as a priority level. A requested state replaces the
 * current one only if its enum value is higher; eCAS_Drag always takes over, and a forced change
 * always overwrites. The singleton starts in eCAS_FollowSolider. Because of this, the order of the
 * enum members matters: reordering them changes which states can replace others.
 */
namespace GameLogic.Scene.BattleScene
{
    public enum ECameraAnimatorState//摄像机目前播放的动画的状态
    {
        eCAS_Drag,//拖动
        eCAS_FollowSolider,//跟随战士
        eCAS_None,//没播放动画
        eCAS_BattleScene,//出场状态
        eCAS_ViewFortHP,//查看英雄血量
        eCAS_ViewBuildingHP,//查看建筑血量
        eCAS_CreateScene,//场景创建
        eCAS_Enlarge,//放大整张场景
        eCAS_Slower,//慢动作
        eCAS_HighSlower,//高潮慢动作
        eCAS_Teleport,//传送门
        eCAS_NextScene,//下一场
        eCAS_ArrivePoint,//战王到达攻击点
        eCAS_OpenSceneTips,//开即将开启场景
        eCAS_UnLockCamp,//开营地
        eCAS_AttackHero,//锁定英雄石石
        eCAS_ViewAttackandDefenance,//查看攻防
        eCAS_HorizontalShockWave,//横向冲击波
        eCAS_Default,//冲击波结束
        eCAS_Freeze,//定住
        eCAS_Max,
    }

    class CSCameraAnimatorRule
    {
        public CSCameraAnimatorRule() { }

        public static CSCameraAnimatorRule instance
        {
            get
            {
                if (ms_instance == null)
                {
                    ms_instance = new CSCameraAnimatorRule();
                }

                return ms_instance;
            }
        }
        /// <summary>
        /// Starting value for each new instance; only PlayAniRule changes it.
        /// </summary>
        private ECameraAnimatorState m_curAnimatorState  = ECameraAnimatorState.eCAS_FollowSolider;//当前摄像机状态
        /// <summary>
        /// 按摄像机播放规则播放摄像机动画
        /// </summary>
        /// <param name="animatorState"></param>
        public void PlayAniRule(ECameraAnimatorState animatorState,bool bIsForceChange = false)
        {
            if (!bIsForceChange)
            {
                switch (animatorState)
                {
                    // Drag skips the priority check, so it can replace even a higher state and
                    // lower the level.
                    case ECameraAnimatorState.eCAS_Drag:
                        {
                            m_curAnimatorState = ECameraAnimatorState.eCAS_Drag;
                            break;
                        }
                    default:
                        {
                            // Compares the enum's underlying values; for example, from eCAS_None
                            // (2) a request for eCAS_Slower (8) switches, while eCAS_FollowSolider
                            // (1) is ignored. Only a forced change or eCAS_Drag can lower the
                            // state.
                            if (animatorState > m_curAnimatorState)
                            {
                                m_curAnimatorState = animatorState;
                            }
                            break;
                        }
                }
            }
            else
            {
                // A forced change skips the comparison, so it can set any state, including a lower
                // one.
                m_curAnimatorState = animatorState;
            }
                    
            
        }

        public ECameraAnimatorState f_curAnimatorState
        {
            get
            {
                return m_curAnimatorState;
            }
        }

        private static CSCameraAnimatorRule ms_instance;
    }
}
