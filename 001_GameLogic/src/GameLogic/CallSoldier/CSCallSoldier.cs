/*
 * Drives a scripted prologue battle through a lazily created singleton. CameraMoveLeft and
 * CameraMoveRight set flags and register OnUpdate with CSUpdateMgr. With both flags set, OnUpdate
 * pans the camera right until it nears the enemy fort, then counts down and starts the game.
 * GoBack turns the player team around and hands its member lists to an SCR_CallSolider component,
 * which moves the members left each physics step. RunAway then schedules a tick that removes that
 * component's object, freezes time and advances the dialogue. ResetVal returns the flags and lists
 * to their starting state.
 */
using System.Collections.Generic;
using UnityEngine;

using GameLogic.Scene.BattleScene;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Character;
using GameEngine.Tick;
using GameLogic.Common;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.Config;
using GameLogic.Guide;
using GameLogic.Load;

namespace GameLogic.CallSoldier
{
    class CSCallSoldier : IUpdateObserver
    {
        /// <summary>
        /// Countdown used while the camera is paused; it is reset to 1.5 when it reaches zero.
        /// </summary>
        private float m_timer = 1.5f;
        private CSTick m_tickRunAway;
        private bool m_bCameraMove = false;
        private bool m_bCameraPause = false;
        private CSTick m_Pause;
        private static CSCallSoldier ms_instance = null;
        private List<CSBaseSufferer> floorMembers = new List<CSBaseSufferer>();
        private List<CSBaseSufferer> skyMembers = new List<CSBaseSufferer>();

        private bool m_bCameraMoveLeft = false;
        private bool m_bCameraMoveRight = false;
        private float m_fRunAway = 0;
        private GameObject m_goRunAway;

        private List<CSGuideSoldierCfg> m_lstGuideSoldierCfg = new List<CSGuideSoldierCfg>();
        /// <summary>
        /// Seconds between guide soldiers, 1.5 split evenly across the configs; 3 configs give 0.5.
        /// An empty list gives positive infinity, because float division does not throw.
        /// </summary>
        private float m_fAddSoldierTime;
        private float m_fTime;
        private int m_uIndex;



        /// <summary>
        /// Delay after the camera reaches the fort; at 0.005 per update it lasts 200 updates.
        /// </summary>
        private float m_fStartGame = 1f;
        private bool m_bAddTip = true;

        /// <summary>
        /// Private constructor, so instances come only from f_instance.
        /// </summary>
        private CSCallSoldier()
        {
        }

        /// <summary>
        /// Creates the "ClickTip" object and attaches SCR_ClickTip to it.
        /// </summary>
        public void ClickCallSoldierCallBack()
        {
            GameObject clickTips = GameLogic.Framework.I_Unity2Dll.CreateGameObject("ClickTip");
            clickTips.AddComponent<SCR_ClickTip>();
        }

        public void GameStart()
        {
            SCR_BattleScene.m_scrBattleStartEffect.f_uiBattleStartTips.PrologueGuideEnd();
        }

        public void OnUpdate()
        {
            if (m_bCameraMoveLeft == true) {
                if (m_bCameraMoveRight == true) {
                    // The pan stops once the camera is within 3 units of the enemy fort on x;
                    // until then it moves 0.1 per update.
                    if (UnityEngine.Camera.main.transform.position.x > CSBattleMgr.f_instance.f_enemyTeam.f_fort.f_position.x - 3) {
                        m_fStartGame -= 0.005f;
                        if (m_fStartGame <= 0) {
                            m_bCameraMoveLeft = false;
                            m_bCameraMoveRight = false;
                            f_instance.GameStart();
                            CSUpdateMgr.UnRegisterUpdate(f_instance);
                        }
                    } else {
                        UnityEngine.Camera.main.transform.position += UnityEngine.Vector3.right * 0.1f;
                    }
                } else {
                    // Left without right ends the update at once.
                    CSUpdateMgr.UnRegisterUpdate(f_instance);
                }
            } else {
                // This branch is reached whenever left is not set, including after CameraMoveRight
                // alone.
                if (m_bCameraMove == true) {
                    m_bCameraMove = false;
                    m_bCameraPause = true;
                } else {
                    if (m_bCameraPause == true) {
                        m_timer -= 0.005f;
                        m_fTime += 0.005f;
                    }
                    if (m_fTime >= m_fAddSoldierTime && m_uIndex < m_lstGuideSoldierCfg.Count) {
                        m_fTime = 0;
                        ++m_uIndex;
                    }

                    if (m_timer <= 0) {
                        m_bCameraPause = false;
                        m_timer = 1.5f;
                    }

                    // These lines run on the first pass through this branch, so the branch
                    // restores time scale 1 and unregisters after a single update.
                    UnityEngine.Time.timeScale = 1;
                    m_bCameraMove = false;
                    m_bCameraPause = false;
                    CSUpdateMgr.UnRegisterUpdate(this);
                }
            }
        }

        /// <summary>
        /// Freezes time, advances the dialogue and unregisters its own tick, so it acts once.
        /// </summary>
        public void OnTickPause()
        {
            UnityEngine.Time.timeScale = 0;
            CSCommunication.DoNextTalk();
            CSBattleMgr.f_instance.UnRegisterTick(m_Pause);
            m_Pause = null;
        }

        public void AddSolider()
        {
            m_lstGuideSoldierCfg = CSGuideSoldierCfg.GetDictionary();
            m_fAddSoldierTime = (1.5f / m_lstGuideSoldierCfg.Count);
        }

        public void RunAway()
        {
            // Registers OnTickRunAway with the battle manager's tick system, using an interval of
            // 3000.
            m_tickRunAway = CSBattleMgr.f_instance.RegisterTick(OnTickRunAway, 3000);
        }

        /// <summary>
        /// Destroying m_goRunAway removes SCR_CallSolider, which stops the scripted walk; the tick
        /// unregisters itself, so it fires once.
        /// </summary>
        private void OnTickRunAway()
        {
            CSUpdateMgr.UnRegisterUpdate(f_instance);
            GameObject.Destroy(m_goRunAway);
            m_goRunAway = null;
            Time.timeScale = 0;
            CSBattleMgr.f_instance.UnRegisterTick(m_tickRunAway);
            CSCommunication.DoNextTalk();
            m_tickRunAway = null;
        }

        public static CSCallSoldier f_instance
        {
            get
            {
                if (ms_instance == null) {
                    ms_instance = new CSCallSoldier();
                }
                return ms_instance;
            }
        }

        public void GoBack()
        {
            // These are the team's own list objects, not copies, so SCR_CallSolider sees later
            // changes to the team.
            floorMembers = CSBattleMgr.f_instance.f_playerTeam.f_lstFloorMembers;
            skyMembers = CSBattleMgr.f_instance.f_playerTeam.f_lstSkyMembers;
            UnityEngine.Vector3 playerPos = CSBattleMgr.f_instance.f_vec3PlayerFortPos;
            UnityEngine.Vector3 dis = playerPos - UnityEngine.Vector3.left;
          for (int i = 0; i < floorMembers.Count; i++) {
                CSCharacter floorMem = floorMembers[i] as CSCharacter;
                // AI and the RVO controller are switched off so they do not fight the scripted
                // movement.
                floorMem.StopAI();
                floorMem.SetRvoControllerActive(false);

                floorMem.f_quaRotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.left);
                floorMem.PlayAnimation(EActionState.eAS_Run01);
            }

            for (int i = 0; i < skyMembers.Count; i++) {
                CSCharacter skysMem = skyMembers[i] as CSCharacter;
                skysMem.StopAI();
                skysMem.SetRvoControllerActive(false);

                skysMem.f_quaRotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.left);
                skysMem.PlayAnimation(EActionState.eAS_Run01);
            }

            // Distance moved per physics step; a configured value of 50 gives 0.05 units.
            m_fRunAway = CSBattleValueCfg.GetData("逃跑速度").f_fNum / 1000;
            m_goRunAway = CSPrefabMgr.CreateGameObject("CallSoldierObj");
            SCR_CallSolider createObj = m_goRunAway.AddComponent<SCR_CallSolider>();
            createObj.m_lstFloorMember = floorMembers;
            createObj.m_lstSkyMember = skyMembers;
            // The fields are set right after AddComponent, before the component's first
            // FixedUpdate reads them.
            createObj.m_fRunAway = m_fRunAway;
        }

        /// <summary>
        /// The pan branch of OnUpdate needs this flag and CameraMoveRight's flag both set.
        /// </summary>
        public void CameraMoveLeft()
        {
            m_bCameraMoveLeft = true;
            CSUpdateMgr.RegisterUpdate(this);
        }

        public void CameraMoveRight()
        {
            m_bCameraMoveRight = true;
            CSUpdateMgr.RegisterUpdate(this);
        }

        public void ResetVal()
        {
            CSUpdateMgr.UnRegisterUpdate(this);
            m_bCameraMove = false;
            m_bCameraPause = false;

            // These assignments drop the references to the team's own member lists without
            // clearing them.
            floorMembers = new List<CSBaseSufferer>();
            skyMembers = new List<CSBaseSufferer>();

            m_bCameraMoveLeft = false;
            m_bCameraMoveRight = false;
            // The object is not destroyed here; only the reference is dropped.
            m_goRunAway = null;
            m_uIndex = 0;
            m_fRunAway = CSBattleValueCfg.GetData("逃跑速度").f_fNum / 1000;
        }

        /// <summary>
        /// Recruits one soldier for each "序幕兵" entry, at its configured position and side, and
        /// resets the target of each soldier that was recruited.
        /// </summary>
        public void CreateSoldier()
        {
            List<CSBattleShowCfg> lstBattleShow = CSBattleShowCfg.GetBattleShowData("序幕兵");
            for (int i = 0; i < lstBattleShow.Count; i++) {
                List<CSCharacter> lstCharacter = CSBattleMgr.f_instance.RecruitSoldiers(lstBattleShow[i].f_sSoldierName, 1, lstBattleShow[i].f_vecSoldierPos, lstBattleShow[i].f_bIsPlayer, false, false);
                if (lstCharacter != null && lstCharacter.Count > 0) {
                    lstCharacter[0].ResetTarget();
                }
            }
        }
    }

    /// <summary>
    /// Moves every listed member left by m_fRunAway on each fixed step. Fixed steps stop while
    /// Time.timeScale is 0, which OnTickRunAway sets.
    /// </summary>
    internal class SCR_CallSolider : MonoBehaviour
    {
        public List<CSBaseSufferer> m_lstFloorMember = null;
        public List<CSBaseSufferer> m_lstSkyMember = null;
        public float m_fRunAway;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void FixedUpdate()
        {
            for (int i = 0; i < m_lstFloorMember.Count; i++) {
                (m_lstFloorMember[i] as CSCharacter).f_position += Vector3.left * m_fRunAway;
            }
            for (int i = 0; i < m_lstSkyMember.Count; i++) {
                (m_lstSkyMember[i] as CSCharacter).f_position += Vector3.left * m_fRunAway;
            }
        }
    }
}
