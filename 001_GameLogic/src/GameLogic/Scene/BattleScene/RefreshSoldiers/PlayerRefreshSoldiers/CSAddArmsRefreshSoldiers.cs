/*
 * Flies a recruited soldier's model from a button position onto the player fort, then replaces it
 * with real soldiers. The static RecruitSoldiers builds an instance, and Init loads the configs
 * and calls PlayFlash, which sets up a ballistic path and registers for updates. OnUpdate moves
 * the model every frame; once the flight time is over it calls AddSoliders, which destroys the
 * model and recruits either one battery soldier or the config's full count.
 */
using UnityEngine;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.ConcretEntity;
using GameLogic.ConcretEntity.Character;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.Framework;
using GameLogic.CallSoldier;

namespace GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers
{
    class CSAddArmsRefreshSoldiers: IUpdateObserver
    {
        GameObject m_goModelObj;
        float m_fSpeedX = 2f;
        float m_fSpeedZ = 2f;
        bool m_bNormal = true;
        string m_sSoldierName;
        Vector3 m_vecPointPos = new Vector3(-8, 7.0f, 3.0f);
        Vector3 m_vecbtnPos;
        Vector3 m_vecFinalPos;

        float m_fDisX ;
        float m_fDisZ ;
        float m_fAccelerationY ;
        float m_fDisY ;

        /// <summary>
        /// Flight duration and elapsed time, in the units GetElapse returns; m_fLastTime is the
        /// elapsed time at the previous update.
        /// </summary>
        float m_fTime;
        float m_fCurTime;
        float m_fLastTime;
        private static bool bIsPlayerCamp = true;
        bool m_bIsPlayer = true;

        CSSoldierCfg m_cfgSoldierCfg;
        CSResSoldierScaleCfg m_cfgResSoldierScaleCfg;

        bool m_bOnlyOne;

        float m_fAngle;

        /// <summary>
        /// Set at the end of PlayFlash and of every update, so each GetElapse reads the time since
        /// the previous frame.
        /// </summary>
        GameEngine.TimeMgr.CSTimeCheckPoint m_timeCheckPoint;

        public void Init(string sSoldierName, Vector3 vecBtnPos, bool bOnyOne)
        {
            m_timeCheckPoint = new GameEngine.TimeMgr.CSTimeCheckPoint();//当前时间

            m_sSoldierName = sSoldierName;
            m_vecbtnPos = vecBtnPos;
          
            m_bOnlyOne = bOnyOne;

            m_cfgSoldierCfg = CSSoldierCfg.GetData(m_sSoldierName);
            m_cfgResSoldierScaleCfg = CSResSoldierScaleCfg.GetData(m_sSoldierName);
            
            PlayFlash();
        }

        /// <summary>
        /// The model is created at the button position before the fort check; without a player fort
        /// nothing is registered.
        /// </summary>
        private void PlayFlash()
        {
            m_goModelObj = CSPrefabMgr.CreateCharacterModelObj(m_cfgSoldierCfg.prefabName, m_bIsPlayer);
            m_goModelObj.transform.localScale = new Vector3(m_cfgResSoldierScaleCfg.modelScale, m_cfgResSoldierScaleCfg.modelScale, m_cfgResSoldierScaleCfg.modelScale);

            m_goModelObj.animation.enabled = false;

            m_goModelObj.transform.position = m_vecbtnPos;

            if (CSBattleMgr.f_instance.f_playerTeam.f_fort == null)
                return;

            // The target is the fort top plus the first add-soldier slot, dropped to y 0.
            m_vecFinalPos = CSBattleMgr.f_instance.f_vec3PlayerFortTopPos + GetSolidersPos();

            m_vecFinalPos.y = 0;

            Vector3 _vecbtnPos = m_vecbtnPos;


            _vecbtnPos.y = 0;

            m_fDisX = m_vecFinalPos.x - _vecbtnPos.x;

            m_fDisZ = m_vecFinalPos.z - _vecbtnPos.z;

            // The x speed becomes 2 times the signed x distance, so the flight time is always 0.5
            // whenever the x distance is nonzero. The z speed covers the z distance in that time,
            // and y uses constant acceleration from the start height down to 0. For example,
            // starting at y 4 gives an acceleration of -32, and -32 × 0.25 / 2 = -4 at t 0.5.
            if(m_fDisX < 0 )
                m_fSpeedX = -m_fSpeedX;
                
            m_fSpeedX *= Mathf.Abs(m_fDisX);

            m_fTime = m_fDisX / m_fSpeedX;

            m_fSpeedZ = m_fDisZ / (m_fTime);

            m_fDisY = -m_goModelObj.transform.position.y; 

            m_fAccelerationY = (m_fDisY * 2) / (m_fTime * m_fTime);

            CSUpdateMgr.RegisterUpdate(this);
            m_timeCheckPoint.SetCheckPoint();//设置检测点

        }

        /// <summary>
        /// Moves by the difference between the closed-form displacement at the current and previous
        /// times, so the steps sum to the exact path position at the latest time. Once the elapsed
        /// time passes the flight time, the model snaps to the final point and soldiers are added.
        /// </summary>
        public void OnUpdate()
        {
            if (m_bNormal)
            {
                if (m_fCurTime > m_fTime)
                {
                    UnRegistUpdate();

                    m_goModelObj.transform.position = m_vecFinalPos;

                    AddSoliders();

                    return;
                }

                float fX = m_fSpeedX * m_fCurTime;

                float fZ = m_fSpeedZ * m_fCurTime;

                float fY = (m_fAccelerationY * m_fCurTime * m_fCurTime) / 2;

                float lastfX = m_fSpeedX * m_fLastTime;

                float lastfZ = m_fSpeedZ * m_fLastTime;

                float lastfY = (m_fAccelerationY * m_fLastTime * m_fLastTime) / 2;

                m_goModelObj.transform.position += new Vector3(fX - lastfX, fY - lastfY, fZ - lastfZ);

                m_fLastTime = m_fCurTime;

                m_fCurTime += m_timeCheckPoint.GetElapse();
            }
            else
            {
                // This other mode turns an angle by 0.008 per update, up to 6.28 for the player or
                // 3.14 otherwise, then adds soldiers; with m_bIsPlayer true that takes about 785
                // updates.
                if (m_bIsPlayer)
                {
                    if (m_fAngle < 6.28f)
                    {
                        m_fAngle += 0.008f;
                    }
                }
                else
                {
                    if (m_fAngle < 3.14f)
                    {
                        m_fAngle += 0.008f;
                    }
                }

                if( (m_bIsPlayer &&  m_fAngle >= 6.28f) || (!m_bIsPlayer  &&  m_fAngle >= 3.14f))
                {
                    UnRegistUpdate();
                    AddSoliders();
                    return;
                }
            }

            m_timeCheckPoint.SetCheckPoint();//设置检测点
        }
        
        private void UnRegistUpdate()
        {
            CSUpdateMgr.UnRegisterUpdate(this);
        }

        /// <summary>
        /// Assigned by the static RecruitSoldiers only after Init returns, so it must not be read
        /// during Init or PlayFlash; the recruit calls pass its negation.
        /// </summary>
        bool m_bUseMp = true;

        /// <summary>
        /// The model's position is read before the model is destroyed, but configured slots replace
        /// it. With bOnlyOne, one soldier is recruited at slot 1, flagged as a battery soldier and
        /// given a countdown icon; if that soldier is null, the method returns before the battery
        /// count is increased. Otherwise slots 1 up to the refresh count each get one soldier.
        /// </summary>
        private void AddSoliders()
        {
            Vector3 _vecPos = m_goModelObj.transform.position;

            GameObject.Destroy(m_goModelObj);
            int _uRefreshNum = CSSoldierCfg.GetData(m_sSoldierName).f_uRefreshNum;

            if (m_bOnlyOne)
            {
                CSPlayerAddSoldierCfg _addSoldierCfg = CSPlayerAddSoldierCfg.GetDataByIndex(1);

                Vector3 _vecFortPosition = _addSoldierCfg.armsPos;

                CSCharacter _csBatterSoldier = CSBattleMgr.f_instance.RecruitSoldiers(m_sSoldierName, 1, _vecFortPosition, m_bIsPlayer, true, true, !m_bUseMp)[0];

                if (_csBatterSoldier != null)
                {
                    _csBatterSoldier.f_bIsBatterySoldier = true;

                    GameLogic.Framework.CSDll2Unity.CreateCountDownIcon(_csBatterSoldier.f_uEntityId, _csBatterSoldier.f_goTitle.transform.position);
                }
                else
                    return;
            }
            else
            {
                for (int i = 0; i < _uRefreshNum; i++)//造兵个数
                {
                    CSPlayerAddSoldierCfg _addSoldierCfg = CSPlayerAddSoldierCfg.GetDataByIndex( i + 1);

                    _vecPos = _addSoldierCfg.armsPos;
                    CSBattleMgr.f_instance.RecruitSoldiers(m_sSoldierName, 1, _vecPos, m_bIsPlayer, true, true, !m_bUseMp);
                }
            }
            CSBattleMgr.f_instance.f_playerTeam.f_uBatterySoldier += 1;
        }

        private Vector3 GetSolidersPos()
        {
            int _uRefreshNum = CSSoldierCfg.GetData(m_sSoldierName).f_uRefreshNum;
            CSPlayerAddSoldierCfg _addSoldierCfg = CSPlayerAddSoldierCfg.GetDataByIndex(1);
            return _addSoldierCfg.armsPos;
        }

        /// <summary>
        /// With Battery, a fixed suffix is appended to the name, so every config lookup uses a
        /// separate entry for that variant.
        /// </summary>
        public static void RecruitSoldiers(string sSoldierName, Vector3 vecBtnPos , bool Battery, bool bOnyOne, bool bUseMp)
        {
            CSAddArmsRefreshSoldiers _csAddArms = new CSAddArmsRefreshSoldiers();

            if (Battery)
            {
                sSoldierName = sSoldierName + "电";
            }

            _csAddArms.Init(sSoldierName, vecBtnPos, bOnyOne);
            _csAddArms.m_bUseMp = bUseMp;
        }
        /// <summary>
        /// Flips the static camp flag shared by all instances.
        /// </summary>
        public static void ChangeSoldiersCamp()
        {
            bIsPlayerCamp =  !bIsPlayerCamp ;
        }

        
    }
}
