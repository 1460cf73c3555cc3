/*
 * Drops a parachuting model and turns it into a soldier on landing. Start records the floor height
 * under the model, the configured landing time and random starting swing values. Each Update
 * lowers the model and swings x and z values back and forth between -9 and 9. Once the model is
 * below the floor height, it recruits one soldier named sHeroName at that spot, despawns the model
 * and the parachute, and destroys itself. During the hero guide, the recruit joins the guide enemy
 * list with RVO and AI stopped. Init sets the side and the skill flag, which default to true.
 */
using UnityEngine;
using GameEngine.TimeMgr;
using GameLogic.Scene.BattleScene;
using GameLogic.Guide;

namespace GameLogic.Fight.MagicOp.MOP
{
    class SCR_Reinforce : MonoBehaviour
    {
        public GameObject m_Model = null;
        public GameObject m_Parachute = null;
        public string sHeroName;

        private bool m_bSkillAddSolider = true;
        private bool m_bPlayer = true;
        /// <summary>
        /// Floor y under the model at Start; landing means dropping strictly below it.
        /// </summary>
        private float m_fHeight;

        private CSTimeCheckPoint m_timeCheckPoint = null;
        /// <summary>
        /// Fall speed is 7 divided by this time, so a 7-unit drop takes about this long; for
        /// example, 3.5 gives 2 units per second.
        /// </summary>
        private float m_fParachuteTime = 0;
        private float m_fDirX = 0;   //方向 x
        private bool m_bDirXAdd = false;   //Dirx逆向
        private float m_fDirZ = 0;   //方向 z
        private bool m_bDirZAdd = false;   //Dirz逆向
        /// <summary>
        /// Static, so it is shared by every instance; it is cleared the first time a skill-added
        /// soldier lands.
        /// </summary>
        public static bool ms_bCreateCommunication = true;

        void Start()
        {
            m_fHeight = GameLogic.Scene.BattleScene.CSBattleMgr.f_instance.GetFloorHeight(m_Model.transform.position).y;
            m_fParachuteTime = GameLogic.Config.CSBattleValueCfg.GetData("降落伞落地时间").f_fNum;
            m_timeCheckPoint = new CSTimeCheckPoint();
            // The int overload of Random.Range gives whole numbers from -9 to 8.
            m_fDirX = Random.Range(-9, 9);
            m_fDirZ = Random.Range(-9, 9);
        }

        public void Init(bool bSkillAddSolider, bool bPlayer)
        {
            m_bSkillAddSolider = bSkillAddSolider;
            m_bPlayer = bPlayer;
        }
        void Update()
        {
            //整体下落
            m_Model.transform.Translate(Vector3.down * m_timeCheckPoint.GetElapse() * 7 / m_fParachuteTime);
            //左右摇晃
            if (!m_bDirXAdd)
            {
                // Ping-pongs m_fDirX at 20 per second, reversing once it crosses -9 or 9; a full
                // sweep of 18 takes about 0.9 s.
                m_fDirX -= m_timeCheckPoint.GetElapse() * 20;
                if (m_fDirX <= -9)
                {
                    m_bDirXAdd = true;
                }
            }
            else
            {
                m_fDirX += m_timeCheckPoint.GetElapse() * 20;
                if (m_fDirX >= 9)
                {
                    m_bDirXAdd = false;
                }
            }
            if (!m_bDirZAdd)
            {
                // Same ping-pong as x, applied to z with its own direction flag.
                m_fDirZ -= m_timeCheckPoint.GetElapse() * 20;
                if (m_fDirZ <= -9)
                {
                    m_bDirZAdd = true;
                }
            }
            else
            {
                m_fDirZ += m_timeCheckPoint.GetElapse() * 20;
                if (m_fDirZ >= 9)
                {
                    m_bDirZAdd = false;
                }
            }
            Vector3 targetpos = Vector3.Lerp(m_Model.transform.eulerAngles, new Vector3(m_fDirX, 90, m_fDirZ), 5f);

            if (m_Model.transform.position.y < m_fHeight)
            {               
                //引导的时候 第一个士兵
                if (SCR_Demo2SceneObj.ms_bIsOpenHeroGuide)
                {
                    // The recruit is placed on the non-player side regardless of m_bPlayer, and
                    // the first returned soldier is appended to the guide list.
                    GameLogic.Guide.CSCommunication._enemyListOfGuideHero.Add (CSBattleMgr.f_instance.RecruitSoldiers(sHeroName, 1, m_Model.transform.position, false, false, true, false)[0]);
                    // The last list entry is the soldier just added.
                    CSCommunication._enemyListOfGuideHero[CSCommunication._enemyListOfGuideHero.Count-1].SetRvoControllerActive(false);
                    CSCommunication._enemyListOfGuideHero[CSCommunication._enemyListOfGuideHero.Count-1].StopAI();
                }
                else
                {
                    // Outside the guide, the side comes from Init.
                    CSBattleMgr.f_instance.RecruitSoldiers(sHeroName, 1, m_Model.transform.position, m_bPlayer, false, true, false);
                }
                GameEngine.Pool.CSPoolManager.Despawn(m_Model);
                GameEngine.Pool.CSPoolManager.Despawn(m_Parachute);
                // Unity defers Destroy to the end of the frame, so the rest of this Update still
                // runs.
                Object.Destroy(gameObject);
                if (ms_bCreateCommunication && m_bSkillAddSolider)
                {
                    ms_bCreateCommunication = false;
                }
            }
            // Resetting the checkpoint makes the next Update's elapsed time cover one frame.
            m_timeCheckPoint.SetCheckPoint();
        }
    }
}
