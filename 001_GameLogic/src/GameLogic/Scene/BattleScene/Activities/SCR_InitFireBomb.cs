/*
 * Applies the three-headed-dragon fire-bomb damage area. Awake reads the radius and per-hit damage
 * from CSBuildingCfg, choosing the row by the current field id, and reads the lifetime from
 * CSActivitiesValueCfg. Start schedules removal after that lifetime and fixes the damage centre.
 * Update hits once per elapsed second, and each hit damages player floor members within range. On
 * "NewGamingType" fields, a soldier that dies from a hit is replaced by a newly spawned one.
 */
using UnityEngine;
using GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers;
using System.Collections.Generic;
using GameLogic.Fight.Sufferer;
using GameLogic.Common;
using GameLogic.Config;

namespace GameLogic.Scene.BattleScene.Activities
{
    internal class SCR_InitFireBomb : MonoBehaviour
    {

        /// <summary>
        /// Model spawned in place of a killed soldier, and also the model that is never replaced.
        /// </summary>
        private string RecreateSoldierName = "岩浆龙龟";



        /// <summary>
        /// Next damage time in seconds since start, stepping 1, 2, 3 and so on.
        /// </summary>
        float hurtTimer = 1;
        float m_fHurtRange;
        float m_fHurtNum;
        float m_fDuration;
        float timer;
        List<SCR_Character> soldierProperty = new List<SCR_Character>();
        string m_sFieldType;
        Vector3 pos;

        void Awake()
        {
            m_sFieldType = CSSceneMgr.f_sCurFieldId;
            // The field id's last character is taken as the level, so an id ending in "2" reads
            // the "岩浆三头蛇基地2" row.
            string sLevel = m_sFieldType.Substring(m_sFieldType.Length - 1, 1);
            if (m_sFieldType.Contains("FightThreeHeadsDragon"))
            {
                CSBuildingCfg buildCfg = CSBuildingCfg.GetData("三头蛇");
                m_fHurtRange = buildCfg.f_fHurtRange;
                m_fHurtNum = buildCfg.f_fATK;
            }
            else
            {
                CSBuildingCfg buildCfg = CSBuildingCfg.GetData("岩浆三头蛇基地" + sLevel);
                m_fHurtRange = buildCfg.f_fHurtRange;
                m_fHurtNum = buildCfg.f_fATK;
            }
            CSActivitiesValueCfg cfg = CSActivitiesValueCfg.GetData("三头蛇持续伤害时间");
            m_fDuration = cfg.f_fNum;
        }

        void Start()
        {
            Invoke("DestroyFireBall", m_fDuration);

            // The centre is taken once, so moving the object afterwards does not move the damage
            // area.
            pos = transform.position;
        }

        void Update()
        {
            // At most one hit fires per frame; a lifetime of 3.5 s gives hits at 1, 2 and 3 s.
            if (timer < m_fDuration)
            {
                timer = timer + Time.deltaTime;

                if (timer >= hurtTimer)
                {
                    AddDamageOnRange();
                    hurtTimer = hurtTimer + 1;
                }
            }


        }

        void AddDamageOnRange()
        {
            CSBaseSufferer scrC = null;
            float fDisXZ = 0f;
            for (int i = 0; i < CSBattleMgr.f_instance.f_playerTeam.f_lstFloorMembers.Count; i++)
            {
                scrC = CSBattleMgr.f_instance.f_playerTeam.f_lstFloorMembers[i];

                // This is the full 3D distance, height included.
                fDisXZ = Mathf.Abs((scrC.f_position - pos).magnitude);
                if (fDisXZ <= m_fHurtRange)
                {
                    //掉血
                    scrC.Hurt(null, Vector3.zero, Vector3.zero, 0f, true, m_fHurtNum);
                    //第32关 1.刷兵
                    if (m_sFieldType.Contains("NewGamingType") && scrC.f_Property.m_fCurHP <= 0)
                    {
                        // Soldiers of the respawn model are not replaced, so a respawned soldier
                        // that dies stays dead.
                        if (scrC.GetModelName() != RecreateSoldierName)
                        {
                            Vector3 v3 = scrC.f_position;
                            // A birth effect is placed where the soldier died, and the replacement
                            // is recruited at the same spot.
                            GameObject go = CSPrefabMgr.CreateGameObject("Hero32_birth");
                            go.transform.position = v3;
                            CSBattleMgr.f_instance.RecruitSoldiers(RecreateSoldierName, 1, v3, false, false, true, false);
                        }
                    }
                }
            }
        }

        void DestroyFireBall()
        {
            // Destroys the parent, which removes this object with it.
            Destroy(gameObject.transform.parent.gameObject);
        }
    }
}
