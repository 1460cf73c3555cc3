/*
 * Plays the camera sequence after a fort dies. The constructor works out a camera position whose
 * forward ray hits a point 5 units beside the fort, and registers for updates. `OnUpdate` moves
 * the camera toward it until 0.95 s have passed. It then snaps the camera into place, unregisters,
 * hides the fort and slows time to 0.6 for a 1800 tick span, after which time scale returns to 1.
 */
using UnityEngine;
using GameEngine.Tick;
using GameEngine.TimeMgr;
using GameLogic.Scene.BattleScene;

namespace GameLogic.ConcretEntity.Building.Fort
{
    class CSFortDeathEffect : Scene.BattleScene.Update.IUpdateObserver
    {
        Vector3 m_vec3TargetPos;
        Vector3 m_vec3CameraMove;
        int m_uMoveTime = 1000;
        CSTick m_timeScaleEndTick;
        float m_fTimeScale = 0.6f;
        bool m_bIsPlayer;
        CSTimeCheckPoint m_timeCheckPoint;
        float m_fTimeCount;
        float m_fEndMoveTime;
        public CSFortDeathEffect(Vector3 vec3TargetPos, bool bIsPlayer)
        {
            if (bIsPlayer)
            {
                // Player forts shift the focus point +5 on x and enemy forts -5.
                vec3TargetPos.x = vec3TargetPos.x + 5;
            }
            else 
            {
                vec3TargetPos.x = vec3TargetPos.x - 5;
            }
            m_bIsPlayer = bIsPlayer;
            Vector3 vec3CameraStartPos = Camera.main.transform.position;
            Vector3 vec3CameraDir = Camera.main.transform.forward;
            // Distance along the camera's forward direction from the camera's height down to the
            // target's height; the forward direction must not be level.
            float fProportion = (vec3TargetPos.y - vec3CameraStartPos.y) / vec3CameraDir.y;
			//场景中视野是朝下的   远处看上去近  朝上的视野，远处看上去要远   在正中间的position可以看的更远，所以要减去了更多的距离
         	m_vec3TargetPos = vec3TargetPos - vec3CameraDir * fProportion;
            // With `m_uMoveTime` 1000 the integer division gives 1, so the camera moves the whole
            // offset per second of elapsed time.
            m_vec3CameraMove = (m_vec3TargetPos - vec3CameraStartPos) / (m_uMoveTime / 1000);
            // (1000 - 50) / 1000 = 0.95 s; the final part of the move is done by the snap in
            // `OnCameraMoveEnd`.
            m_fEndMoveTime = (m_uMoveTime - 50) / 1000f;
            GameLogic.Scene.BattleScene.Update.CSUpdateMgr.RegisterUpdate(this);
            m_timeCheckPoint = new CSTimeCheckPoint();
        }

        public void OnUpdate() 
        {
            // Elapsed time is used as seconds, matching both the per-second velocity and
            // `m_fEndMoveTime`.
            Camera.main.transform.position += m_vec3CameraMove * m_timeCheckPoint.GetElapse();
            m_fTimeCount += m_timeCheckPoint.GetElapse();
            if (m_fTimeCount >= m_fEndMoveTime) 
            {
                OnCameraMoveEnd();
            }
            // The checkpoint resets only after both reads, so movement and the counter use the
            // same interval.
            m_timeCheckPoint.SetCheckPoint();
        }

        void OnCameraMoveEnd() 
        {
            Camera.main.transform.position = m_vec3TargetPos;
            GameLogic.Scene.BattleScene.Update.CSUpdateMgr.UnRegisterUpdate(this);
            Time.timeScale = m_fTimeScale;
            // The slowdown tick is (int)(3000 × 0.6) = 1800.
            m_timeScaleEndTick = CSBattleMgr.f_instance.RegisterTick(OnTimeScaleEnd, (int)(3000 * m_fTimeScale));
            CSBattleMgr.f_instance.HideFort(m_bIsPlayer);
        }

        void OnTimeScaleEnd() 
        {
            // Unregistering the tick makes the restore of normal speed run once.
            CSBattleMgr.f_instance.UnRegisterTick(m_timeScaleEndTick);
            m_timeScaleEndTick = null;
            Time.timeScale = 1;
        }
    }
}
