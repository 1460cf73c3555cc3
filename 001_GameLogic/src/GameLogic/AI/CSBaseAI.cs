/*
 * Base for per-update AI: subclasses override OnUpdate, and StartAI and StopAI add the object to
 * or remove it from CSUpdateMgr.
 */
using GameLogic.Scene.BattleScene.Update;
using UnityEngine;

namespace GameLogic.AI
{
    /// <summary>
    /// AI 基类
    /// </summary>
    internal abstract class CSBaseAI : IUpdateObserver
    {
        /// <summary>
        /// Guards against registering or unregistering twice, so a repeated StartAI or StopAI call
        /// does nothing.
        /// </summary>
        private bool m_bAIRuning = false;

        public virtual void OnUpdate()
        {
        }

        // 开始 AI 运行
        public void StartAI()
        {
            if (m_bAIRuning) return;

            CSUpdateMgr.RegisterUpdate(this);

            m_bAIRuning = true;
        }

        // 停止 AI 运行
        public void StopAI()
        {
            if (m_bAIRuning == false) return;

            CSUpdateMgr.UnRegisterUpdate(this);

            m_bAIRuning = false;
        }
    }
}
