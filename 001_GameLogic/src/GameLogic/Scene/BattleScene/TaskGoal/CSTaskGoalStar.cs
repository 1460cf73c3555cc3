/*
 * Tracks the current battle's task goal and feeds progress to the SCR_TaskGoalStar UI.
 * ShowTaskGoal(true) creates or reuses the single instance and reinitializes it, and
 * ShowTaskGoal(false) drops it, so callers reach it through f_instance. InitTaskGoal reads the
 * task type and goal value for the current field, splits the type string into a category and its
 * parameter, and spawns the TaskGoal prefab under the UI root. Each Ret method is a battle event
 * hook: it returns unless the category matches, then updates its counter and pushes the value to
 * the UI.
 */
using UnityEngine;
using GameLogic;
using GameLogic.Common;
using GameLogic.Config;

namespace GameLogic.Scene.BattleScene.TaskGoal
{
    internal class CSTaskGoalStar
    {
        private static CSTaskGoalStar ms_instance;
        public static CSTaskGoalStar f_instance { get { return ms_instance; } set { ms_instance = value;} }
        private GameObject m_goTaskGoal;
        private string m_sTaskType; 
        private string m_sDeathType;
        private string m_sSummonType;
        private int m_uGoalValue;
        private int m_uDeathCount = 0;
        private int m_uSummonCount = 0;
        private int m_uKillCount = 0;
        private int m_uBattleTime;
        private int m_uFortLevel;

        private CSTaskGoalStar()
        {

        }
        public static void ShowTaskGoal(bool bShow)
        {
            if (bShow == true)
            {
                if (ms_instance == null)
                {
                    ms_instance = new CSTaskGoalStar();

                }
                // Counters reset and a new TaskGoal object is created on every true call, even
                // when the instance already exists.
                ms_instance.InitTaskGoal();
            }
            else
            {
                ms_instance = null;
            }
        }
        private void InitTaskGoal()
        {
            m_uDeathCount = 0;
            m_uKillCount = 0;
            m_uSummonCount = 0;

            m_sTaskType = CSBattleTaskGaolCfg.GetData(CSSceneMgr.f_sCurFieldId).f_sTaskType;
            m_uGoalValue = CSBattleTaskGaolCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uGoalValue;
            if (m_sTaskType.Contains("死亡"))
            {
                // Removes the two-character suffix, so "全部死亡" leaves "全部", which counts any hero;
                // a hero name before "死亡" counts only that hero.
                m_sDeathType = m_sTaskType.Substring(0, m_sTaskType.Length - 2);
                m_sTaskType = "死亡";
            }
            else if (m_sTaskType.Contains("基地升级"))
            {
                m_uBattleTime = CSBattleValueCfg.GetData("战斗时间").num;
                // Reads the number after the four-character prefix, so "基地升级3" gives level 3; the
                // battle duration is also stored for the countdown in RetTimeCount.
                m_uFortLevel = int.Parse(m_sTaskType.Substring(4, m_sTaskType.Length - 4));
                m_sTaskType = "基地升级";
            }
            else if (m_sTaskType.Contains("时间"))
            {
                // Both "时间" and "逆时间" reach this branch and keep their full names, because the
                // type is not rewritten here. The duration comes from the activity config for
                // fields named after those activities, and from battle config otherwise.
                if (CSSceneMgr.f_sCurFieldId.Contains("NewGamingType"))
                {
                    m_uBattleTime = CSActivitiesValueCfg.GetData("NewGamingType").num;
                }
                else if (CSSceneMgr.f_sCurFieldId.Contains("threeMinutes"))
                {
                    m_uBattleTime = CSActivitiesValueCfg.GetData("threeMinutes").num;
                }
                else
                {
                    m_uBattleTime = CSBattleValueCfg.GetData("战斗时间").num;
                }
            }
            else if (m_sTaskType.Contains("召唤"))
            {
                // Removes the two-character prefix, so "召唤X" counts only summons of X.
                m_sSummonType = m_sTaskType.Substring(2, m_sTaskType.Length - 2);
                m_sTaskType = "召唤";
            }
            //初始化加载任务目标
            m_goTaskGoal = CSPrefabMgr.CreateGameObject("TaskGoal");
            m_goTaskGoal.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
            m_goTaskGoal.transform.localPosition = Vector3.zero;
            m_goTaskGoal.transform.localScale = Vector3.one;
            SCR_TaskGoalStar taskGaolScript = m_goTaskGoal.GetComponent<SCR_TaskGoalStar>();
            taskGaolScript.ShowTaskGoal(m_sTaskType, m_uGoalValue);
        }
        public void RetKillCount()
        {
            //杀敌
            if (m_sTaskType != "杀敌")
            {
                return;
            }
            // Kills during the hero guide are neither counted nor shown.
            if (SCR_Demo2SceneObj.ms_bIsOpenHeroGuide == false)
            {
                SCR_TaskGoalStar.f_instance.RetTaskGoalInfo(m_sTaskType, ++m_uKillCount, m_uGoalValue);
            }
        }
        public void RetHeroDeath(string sHero)
        {
            //死亡
            if (m_sTaskType != "死亡")
            {
                return;
            }
            if (m_sDeathType == "全部")
            {
                ++m_uDeathCount;
            }
            else if (m_sDeathType == sHero)
            {
                ++m_uDeathCount;
            }
            // The update is pushed even when the dead hero does not match, with the count
            // unchanged.
            SCR_TaskGoalStar.f_instance.RetTaskGoalInfo(m_sTaskType, m_uDeathCount, m_uGoalValue);
        }
        public void RetTimeCount(int uCount)
        {
            //计时
            switch (m_sTaskType)
            {
                case "时间":
                    // Remaining goal time. With battle time 180, goal 60 and uCount 150, the
                    // result is 60 - (180 - 150) = 30; negative results are not shown.
                    uCount = m_uGoalValue - (m_uBattleTime - uCount);
                    if (uCount >= 0)
                    {
                        SCR_TaskGoalStar.f_instance.RetTaskGoalInfo(m_sTaskType, uCount, -1);
                    }
                    break;
                case "逆时间":
                    uCount = m_uGoalValue - (m_uBattleTime - uCount);
                    if (uCount >= 0)
                    {
                        SCR_TaskGoalStar.f_instance.RetTaskGoalInfo(m_sTaskType, uCount, -1);
                    }
                    break;
                case "基地升级":
                    uCount = m_uGoalValue - (m_uBattleTime - uCount);
                    if (uCount >= 0)
                    {
                        // Passes the target fort level where the other time goals pass -1.
                        SCR_TaskGoalStar.f_instance.RetTaskGoalInfo(m_sTaskType, uCount, m_uFortLevel);
                    }
                    break;
            }
        }
        public void RetSummonCount(string sHero)
        {
            //召唤
            if (m_sTaskType != "召唤")
            {
                return;
            }
            if (m_sSummonType == sHero)
            {
                ++m_uSummonCount;
            }
            SCR_TaskGoalStar.f_instance.RetTaskGoalInfo(m_sTaskType, m_uSummonCount, m_uGoalValue);
        }

        public void RetGoldCount(int uCount)
        {
            //金币数量
            if (m_sTaskType != "伤害统计")
            {
                return;
            }
            // The value is passed through unchanged, and -1 is sent in place of a goal.
            SCR_TaskGoalStar.f_instance.RetTaskGoalInfo(m_sTaskType, uCount, -1);
        }
        public void RetDeathCount(int uCount)
        {
        }
    }
}
