/*
 * Draws a predicted parabolic path for a bullet as a line and later fades it out. The constructor
 * works out the curve and horizontal speeds from the config and endpoints, then samples the path
 * into a pooled line renderer that starts fully transparent. A battle tick makes the line visible
 * once and unregisters itself. Callers then drive the fade through SetMaterialAlpha and release
 * the object with DestroyMoveTrack.
 */
using GameLogic.Config;
using GameEngine.Pool;
using UnityEngine;
using GameEngine.Tick;
using GameLogic.InitData;
using GameLogic.Common;
using GameLogic.Scene.BattleScene;

using Object = UnityEngine.Object;

namespace GameLogic.Movement
{
    class CSParabolicMoveTrack 
    {
        private Material m_material;
        private GameObject m_goRender;
        private CSTick m_tick;
        //抛物线移动开始位置
        private Vector3 m_StartPos;
        //抛物线移动目标位置
        private Vector3 m_EndPos;
        //x方向移动速度
        private float m_fSpeedX;
        //z方向移动速度
        private float m_fSpeedZ;
        //抛物线顶点x坐标
        private float fTopX;
        //抛物线顶点y坐标(高度)
        private float fTopY;
        //系数a
        private float fK;
        //总距离
        private float fDis;
        //实际速度比例
        private float m_fMoveSpeedScale;
        //计算位移的帧间隔
        private float m_fDeltaTime = 0.05f;
        //轨迹消失过程所需时间
        private float m_fAllTime;
        //移动速度
        private float m_fSpeed;
        //从开始画轨迹计时
        private float m_fStartTime = -999;

        public CSParabolicMoveTrack(Vector3 vecStarPos, Vector3 vecEndPos, string sBulletName, float fAttackRange = 12f)
        {
            CSBulletCfg csCfg = CSBulletCfg.GetData(sBulletName);

            Vector3 vecDir = vecEndPos - vecStarPos;
            Vector3 vecMoveDir = vecDir.normalized;
            vecMoveDir.y = 0;
            // The path starts at the end point's height. m_StartPos is advanced while drawing, so
            // afterwards it holds the last sampled vertex.
            m_StartPos = new Vector3(vecStarPos.x, vecEndPos.y, vecStarPos.z);
            m_EndPos = vecEndPos;
            fDis = vecDir.magnitude;
            m_fSpeed = csCfg.f_fSpeed;
            // A target closer than the attack range slows the path in proportion: distance 6 with
            // range 12 gives a scale of 0.5, and anything beyond the range gives 1.
            m_fMoveSpeedScale = fDis > fAttackRange ? 1f : fDis / fAttackRange;
            m_fSpeedX = m_fSpeed * vecMoveDir.x * m_fMoveSpeedScale;
            m_fSpeedZ = m_fSpeed * vecMoveDir.z * m_fMoveSpeedScale;
            // The vertex x lies midway between the endpoints, with the configured height. fK fits
            // the curve through the original start point, using x only.
            fTopX = (vecStarPos.x + vecEndPos.x) / 2;
            fTopY = csCfg.f_fHeight;
            fK = (vecStarPos.y - fTopY) / Mathf.Pow(vecStarPos.x - fTopX, 2);
            DrawMoveTrack();
        }

        private void DrawMoveTrack()
        {
            int iCount = 1;
            m_goRender = CSPrefabMgr.CreateGameObject("ParabolicMoveTrack");
            LineRenderer lineRenderer = m_goRender.GetComponentInChildren<LineRenderer>();
            m_material = lineRenderer.material;
            lineRenderer.SetWidth(0.1f, 0.1f);
            lineRenderer.SetVertexCount(iCount);
            lineRenderer.SetPosition(iCount - 1, m_StartPos);
            // Samples in fixed 0.05 s steps, stopping within 0.5 units of the end or at 50
            // vertices. m_fAllTime sums the steps, so 20 steps give 1.0.
            while (Vector3.Distance(m_StartPos, m_EndPos) > 0.5f && iCount < 50)
            {
                iCount++;
                m_fAllTime = m_fAllTime + m_fDeltaTime;
                float fX = m_StartPos.x + m_fSpeedX * m_fDeltaTime;
                float fZ = m_StartPos.z + m_fSpeedZ * m_fDeltaTime;
                float fOffset = fK * Mathf.Pow(fX - fTopX, 2) + fTopY;
                Vector3 vecNextPos = new Vector3(fX, fOffset, fZ);
                m_StartPos = vecNextPos;
                lineRenderer.SetVertexCount(iCount);
                lineRenderer.SetPosition(iCount - 1, m_StartPos);
            }
            // The line stays hidden until OnTick runs.
            m_material.color = new Color(1f, 1f, 1f, 0f);
            //初始化完再显示
            m_tick = CSBattleMgr.f_instance.RegisterTick(OnTick, 1000);
        }
        
        //初始化完再显示轨迹
        private void OnTick()
        {
            // Shows the finished line once, then unregisters itself so it does not run again.
            m_material.color = new Color(1f, 1f, 1f, 1f); 
            if(m_tick != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tick);
                m_tick = null;
            }
        }

        public void SetMaterialAlpha()
        {
            if(m_fStartTime < 0)
            {
                m_fStartTime = Time.time;
            }
            if (m_material != null)
            {
                float fTime = Time.time - m_fStartTime;
                //从开始计时,在0.7总时间内衰减为0
                //线快速消失时再消失,不影响体验
                float fAlpha = Mathf.Max(0, 1f - fTime / (m_fAllTime * 0.7f));
                // Alpha reaches 0 after 70% of the simulated time. With m_fAllTime of 1.0, alpha
                // is 0.5 at 0.35 s and 0 from 0.7 s onward.
                m_material.color = new Color(1f, 1f, 1f, fAlpha);
            }
        }

        public void DestroyMoveTrack()
        {
            // Unregistering a pending tick keeps OnTick from touching the material after the
            // object has gone back to the pool.
            if(m_tick != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tick);
                m_tick = null;
            }
            CSPoolManager.Despawn(m_goRender);
        }
    }
}
