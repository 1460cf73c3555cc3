/*
 * Behavior tree condition that succeeds when a team's fort reports it can pay uNeedMoney of the
 * chosen money type. bPlayer selects the player or enemy team from CSBattleMgr, and a null team or
 * fort means Failure.
 */
using GameLogic.Scene.BattleScene;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{


    [TaskDescription("Money Enough Check.")]
    [TaskCategory("AIConditionals/Solider")]
    public class MoneyEnough : Conditional
    {
        public TaskMoneyType moneyType;
        public int uNeedMoney;
        public bool bPlayer;

        public override TaskStatus OnUpdate()
        {          
            // For the enemy with 战略资源 selected, the fort is first checked with type index 1 rather
            // than the enum's own value; if that fails, the general check below still runs.
            if (!bPlayer && moneyType == TaskMoneyType.战略资源 && CSBattleMgr.f_instance.f_enemyTeam != null && CSBattleMgr.f_instance.f_enemyTeam.f_fort!=null && CSBattleMgr.f_instance.f_enemyTeam.f_fort.IsHaveEnoughMP(uNeedMoney, 1))
            {
                return TaskStatus.Success;
            }

            var team = bPlayer ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
            if (team != null && team.f_fort != null)
            {
                bool isCan = team.f_fort.IsHaveEnoughMP(uNeedMoney, (int)moneyType);//能否操作
                if(isCan)
                {
                    return TaskStatus.Success;
                }                      
            }

           
            return TaskStatus.Failure;
        }

        public override void OnReset()
        {
            // Reset sets only the amount, leaving moneyType and bPlayer unchanged.
            uNeedMoney = 50;
        }
    }
}
