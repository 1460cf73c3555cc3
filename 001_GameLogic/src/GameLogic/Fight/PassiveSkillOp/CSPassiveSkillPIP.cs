/*
 * Plays a picture-in-picture skill animation above a character. The constructor builds a UI panel
 * containing the named picture prefab and places it two units above the character's title object,
 * facing the main camera. It then pauses the game with Time.timeScale = 0 and registers for
 * per-frame updates. OnUpdate measures elapsed real time, which keeps running during the pause,
 * and sets the animation to that time by hand while the panel keeps tracking the character and the
 * camera. When it finishes, it restores timeScale to 1, unregisters, destroys the panel and
 * invokes the callback; a battler that is not a CSCharacter gets none of this, so its callback is
 * never called.
 */
using System;
using GameLogic.Scene.BattleScene.Update;
using UnityEngine;
using GameLogic.Common;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Character;
using GameLogic.ConcretEntity;
namespace GameLogic.Fight.PassiveSkillOp
{
    class CSPassiveSkillPIP : IUpdateObserver
    {
        /// <summary>
        /// Root panel object, parented under the UI root; destroyed by OnUpdate when the animation
        /// ends.
        /// </summary>
        private GameObject m_skillPIP;
        private float     m_fTimes;
        private CSBaseSufferer m_battler;
        private Camera m_mainCamera;

        private PlayPIPCallBack  m_callBack;                              

        /// <summary>
        /// Real-time start stamp; Time.time would stop advancing while timeScale is 0, so elapsed
        /// time is measured against realtimeSinceStartup instead.
        /// </summary>
        private float m_fStaticTime = 0f;
        /// <summary>
        /// Default only; the constructor replaces it with the picture prefab's clip length.
        /// </summary>
        private float          m_fPIPAniLength = 3f;
        private GameObject m_pictureObj = null;
        private string m_sPIPAniName = null;
        private Animation m_aniPIP = null;
        /// <summary>
        /// Chooses the end rule: true means the panel closes once the clip has fully played, false
        /// means it closes after a fixed one second.
        /// </summary>
        private bool m_bIsFlag = false;
        public CSPassiveSkillPIP(CSBaseSufferer battler, string sPIPName,string sPIPAniName, PlayPIPCallBack callBack)
        {
            m_battler = battler;
            m_callBack = callBack;
            m_sPIPAniName = sPIPAniName;

            if (m_battler as CSCharacter != null)
            {
                m_mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

                GameObject uiRoot = GameObject.FindGameObjectWithTag("UIRoot");
                m_skillPIP = CSPrefabMgr.CreateGameObject("SkillPIP");
                Transform m_tranfromPanel = m_skillPIP.transform.FindChild("PIPPanel");

                m_pictureObj = CSPrefabMgr.CreateGameObject(sPIPName);
                m_pictureObj.transform.parent = m_tranfromPanel;
                m_pictureObj.transform.localPosition = new Vector3(0f, 90f, 0f);
                m_pictureObj.transform.localScale = Vector3.one;

                m_skillPIP.transform.parent = uiRoot.transform;
                m_skillPIP.transform.localScale = Vector3.one * 4;
                m_skillPIP.transform.position = new Vector3((m_battler as CSCharacter).f_goTitle.transform.position.x, (m_battler as CSCharacter).f_goTitle.transform.position.y + 2, (m_battler as CSCharacter).f_goTitle.transform.position.z);
                m_skillPIP.transform.rotation = m_mainCamera.transform.rotation;

                m_aniPIP = m_pictureObj.GetComponent<Animation>();
                m_fPIPAniLength = m_aniPIP.clip.length;

                CSUpdateMgr.RegisterUpdate(this);
                // Freezes gameplay while the picture shows; OnUpdate is registered first so it can
                // still measure real time and undo this.
                Time.timeScale = 0;
                m_fStaticTime = Time.realtimeSinceStartup;
                // Example: a 0.8 s clip gives false and the panel closes at 1 s; a 2.5 s clip
                // gives true and it closes once elapsed time passes 2.5 s.
                m_bIsFlag = m_fPIPAniLength > 1f;
            }
        }

        public void OnUpdate()
        {
            // Seconds of real time since the constructor ran, independent of the paused timeScale.
            m_fTimes = Time.realtimeSinceStartup - m_fStaticTime;

            if ((m_fTimes >= 1f) && (!m_bIsFlag))
            {
                m_fTimes = 0f;
                Time.timeScale = 1;
                CSUpdateMgr.UnRegisterUpdate(this);

                if (m_skillPIP != null)
                    UnityEngine.Object.Destroy(m_skillPIP);

                m_callBack();

                return;
            }


            if (m_aniPIP)
            {
                // The clip time is set directly and sampled, so the pose follows real time rather
                // than the frozen game time.
                m_aniPIP[m_sPIPAniName].time = m_fTimes;
                m_aniPIP.Sample();

                // The close sequence restores timeScale before invoking the callback, so code in
                // the callback runs with the game unpaused.
                if (m_fTimes > m_fPIPAniLength && (m_bIsFlag))
                {
                    Time.timeScale = 1;
                    m_fTimes = 0;
                    CSUpdateMgr.UnRegisterUpdate(this);

                    if (m_skillPIP != null)
                        UnityEngine.Object.Destroy(m_skillPIP);

                    m_callBack();

                    return;
                }
            }

            // Keeps the panel over the character's title object as it moves.
            if (m_battler as CSCharacter != null)
            {
                m_skillPIP.transform.position = new Vector3((m_battler as CSCharacter).f_goTitle.transform.position.x, (m_battler as CSCharacter).f_goTitle.transform.position.y + 2, (m_battler as CSCharacter).f_goTitle.transform.position.z);
            }
            
            m_skillPIP.transform.rotation = m_mainCamera.transform.rotation;
        }
    }
}
