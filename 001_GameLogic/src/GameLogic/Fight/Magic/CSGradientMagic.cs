/*
 * Places a particle effect at a position, scales its start size and takes its lifetime from battle
 * config. It records the position with CSThunderClapMOP, then despawns the effect and removes the
 * recorded position once the elapsed time added up in OnUpdate reaches that lifetime. If the
 * prefab is missing, nothing is placed or recorded. If it has no ParticleSystem, the object and
 * the recorded position stay and the instance is never registered.
 */
using GameLogic.Fight.MagicOp.MOP;
using GameEngine.Pool;
using GameLogic.Config;
using GameLogic.Scene.BattleScene.Update;
using UnityEngine;
using GameEngine.TimeMgr;
using GameLogic.Common;

namespace GameLogic.Fight.Magic
{
    class CSGradientMagic:IUpdateObserver
    {
        private GameObject m_obj;
        private float m_fTimeCount = 0.0f;

        private float m_fCycleTime;
        private ParticleSystem m_particle;
        private CSTimeCheckPoint m_timeCheckPoint;
        public CSGradientMagic(string sPrefabName, Vector3 pos, float fScale)
        {
            m_timeCheckPoint = new CSTimeCheckPoint();
            GameObject goEffect = CSPrefabMgr.CreateGameObject(sPrefabName);
            if(goEffect == null)
            {
                return;
            }
            m_obj = goEffect;
            goEffect.transform.position = pos;
            m_particle = m_obj.GetComponentInChildren<ParticleSystem>();
            if(m_particle != null)
            {
                m_particle.startSize = m_particle.startSize * fScale;
                CSBattleValueCfg cfg = CSBattleValueCfg.GetData("血迹消失时间");
                m_particle.startLifetime = cfg.num;
                // The cycle time is the configured lifetime, so the effect is removed after one
                // particle lifetime has passed.
                m_fCycleTime = m_particle.startLifetime;

                CSUpdateMgr.RegisterUpdate(this);
            }
            CSThunderClapMOP.RecordDiedPos(pos);
        }
        public void OnUpdate()
        {
            if (m_obj != null)
            {
                
                m_fTimeCount += m_timeCheckPoint.GetElapse();
                // A cycle time of zero never triggers removal, so the effect would stay
                // registered.
                if (m_fTimeCount >= m_fCycleTime && m_fCycleTime != 0.0f)
                {
                    // Passes the current transform position, which is the position recorded in the
                    // constructor unless something has moved the object.
                    CSThunderClapMOP.RemoveDiePos(m_obj.transform.position);
                    CSPoolManager.Despawn(m_obj);
                    CSUpdateMgr.UnRegisterUpdate(this);
                }
            }
            // The checkpoint is reset on every update, so the next GetElapse starts from here.
            m_timeCheckPoint.SetCheckPoint();
        }
    }
}
