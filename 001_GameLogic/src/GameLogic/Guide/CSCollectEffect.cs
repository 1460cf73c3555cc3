/*
 * Moves the main camera in a straight line toward a point between the two forts and back, driven
 * by the update manager. LookCollect and CameraHoming each set a velocity covering their leg in
 * m_uMoveTime milliseconds, register for updates and record a start time. OnUpdate places the
 * camera at the leg start plus velocity times elapsed real time and unregisters once x passes the
 * leg's end. The return leg ends by showing the task goal.
 */
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Update;
using UnityEngine;
using GameLogic.Map;
using GameLogic.Scene.MainlineScene.MainCity;
using ProtoBuf;
using GameLogic.Config;
using GameLogic.Scene;
using GameLogic.ConcretEntity.Building.Building;
using GameLogic.Framework;

namespace GameLogic.Guide
{
    class CSCollectEffect : IUpdateObserver
    {
        private Vector3 vec3BeginPos;
        private Vector3 vec3EndPos;
        private Vector3 vec3HomePos;
        /// <summary>
        /// All three points are fixed here from the camera's position and direction at
        /// construction.
        /// </summary>
        public CSCollectEffect()
        {
            vec3BeginPos = Camera.main.transform.position;
            Vector3 camDir = Camera.main.transform.forward;
            Vector3 ownFort = CSBattleMgr.f_instance.f_vec3PlayerFortPos;
            Vector3 enemyFort = CSBattleMgr.f_instance.RetHaciendaPos();
            Vector3 bulidingPos = (ownFort + enemyFort) / 2;
            // The end lies on the view line through the midpoint at half the camera height:
            // midpoint y 0, camera y 10, direction y -0.5 gives offX = (0 - 5) / -0.5 = 10, so end
            // y = 0 + 10 × 0.5 = 5.
            float offX = (bulidingPos.y - vec3BeginPos.y / 2) / camDir.y;//飞行距离
            vec3EndPos = bulidingPos - camDir * offX;
            // Home keeps the start height and depth, with x fixed at -0.2.
            vec3HomePos = new Vector3(-0.2f, vec3BeginPos.y, vec3BeginPos.z);
        }

        private Vector3 m_vec3CameraMove;
        private float m_fStartTime;
        private int m_uMoveTime = 1000;
        private bool m_bForward = true;
        public void OnUpdate()
        {
            if (m_bForward)
            {
                // Real time is used, so Time.timeScale does not slow the move.
                Camera.main.transform.position = vec3BeginPos + m_vec3CameraMove * (Time.realtimeSinceStartup - m_fStartTime);
                // The forward leg ends only once x drops below the end x, leaving the camera at
                // that overshot position.
                if (Camera.main.transform.position.x < vec3EndPos.x)
                {
                    CSUpdateMgr.UnRegisterUpdate(this);
                }
            }
            else
            {
                Camera.main.transform.position = vec3EndPos + m_vec3CameraMove * (Time.realtimeSinceStartup - m_fStartTime);
                if (Camera.main.transform.position.x > vec3HomePos.x)
                {
                    CSUpdateMgr.UnRegisterUpdate(this);
                    CSDll2Unity.ShowTaskGoal();
                }
            }
        }
        public void LookCollect()
        {
            // Dividing by 1000f turns milliseconds into seconds; at 1000 ms the velocity equals
            // the whole displacement per second.
            m_vec3CameraMove = (vec3EndPos - vec3BeginPos) / (m_uMoveTime / (float)1000);
            CSUpdateMgr.RegisterUpdate(this);
            m_bForward = true;
            m_fStartTime = Time.realtimeSinceStartup;
        }
        public void CameraHoming()
        {
            m_vec3CameraMove = (vec3HomePos - vec3EndPos) / (m_uMoveTime /(float)1000);
            CSUpdateMgr.RegisterUpdate(this);
            m_bForward = false;
            m_fStartTime = Time.realtimeSinceStartup;
        }
    }
}
