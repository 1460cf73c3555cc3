/*
 * When a palm monster dies, a broken-palm prefab appears at its position. After that prefab's
 * animation length, the prefab is despawned and RemoveParentObserver is called on the monster.
 * OnUpdate is empty, so this monster does none of the base class's per-update attacking.
 */
using GameLogic.ConcretEntity.Monster;
using GameLogic.Scene.BattleScene;
using UnityEngine;
using GameLogic.Common;
using GameEngine.Pool;
using GameEngine.Tick;
using GameLogic.Config;

namespace GameLogic.AI.MonsterAI
{
    class CSMonsterPlamAI : CSBaseMonsterAI
    {
        private GameObject m_goPlamDie = null;                //手掌静止态模型
        private CSTick m_tick;

        public CSMonsterPlamAI(CSMonster monster)
            : base(monster)
        {
        }

        public override void OnUpdate()
        {

        }

        public override void OnDie()
        {
            PlayPlamDie();
        }

        private void PlayPlamDie()
        {
            GameObject goPlamDie = CSPrefabMgr.CreateGameObject("BuddhaPalmBroken");
            goPlamDie.transform.position = m_Monster.f_position;

            Animation plamDieAni = goPlamDie.GetComponent<Animation>();
            // Falls back to one second. When the prefab has clips, the length of the last
            // enumerated animation state is used.
            float fPlamDiePlayTime = 1f;
            if (plamDieAni != null && plamDieAni.GetClipCount() > 0)
            {
                foreach (AnimationState state in plamDieAni)
                {
                    fPlamDiePlayTime = state.length;
                }
            }

            // If a tick is already pending, the new prefab is despawned and the monster's observer
            // is removed at once.
            if (m_tick != null)
            {
                CSPoolManager.Despawn(goPlamDie);
                m_Monster.RemoveParentObserver();
                return;
            }

            m_goPlamDie = goPlamDie;
            m_tick = CSBattleMgr.f_instance.RegisterTick(OnTick, (int)(fPlamDiePlayTime * 1000.0f));
        }

        void OnTick()
        {
            CSPoolManager.Despawn(m_goPlamDie);
            m_Monster.RemoveParentObserver();
            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
        }
    }
}
