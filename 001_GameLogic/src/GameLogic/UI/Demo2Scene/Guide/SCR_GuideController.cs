/*
 * Copies the inspector switch into the shared guide-state flag each time this component is
 * enabled.
 */
using UnityEngine;

using GameLogic;
using GameLogic.UI.Demo2Scene.Guide;

namespace GameLogic.UI.Demo2Scene.Guide
{
    class SCR_GuideController : MonoBehaviour
    {
        public bool _isOpenGuide; // 新手引导开关

        void OnEnable()
        {
            SCR_GuideMgr.m_bGuideState = _isOpenGuide;
        }
    }
}
