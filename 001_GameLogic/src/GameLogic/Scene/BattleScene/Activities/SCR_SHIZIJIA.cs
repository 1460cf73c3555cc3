/*
 * Three seconds after Start, recruits one "岩浆龙龟" soldier at this object's position, spawns a
 * "Hero32_birth" effect at the same spot and destroys this object 0.1 seconds later.
 */
using UnityEngine;
using GameLogic.Common;

namespace GameLogic.Scene.BattleScene.Activities
{
    class SCR_SHIZIJIA : MonoBehaviour
    {
        string RecreateSoldierName = "岩浆龙龟";
        void Start()
        {
            Invoke("Destroy", 3f);
        }
        void Destroy()
        {
            CSBattleMgr.f_instance.RecruitSoldiers(RecreateSoldierName, 1, transform.position, false, false);
            GameObject birth = CSPrefabMgr.CreateGameObject("Hero32_birth");
            birth.transform.position = transform.position;
            Destroy(gameObject, 0.1f);
        }
    }
}
