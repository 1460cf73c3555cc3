/*
 * Holds the player's name, level, experience and previous level as static state. The first
 * SetPlayerInfo call only sets up the level and last level. Later calls compare the new level with
 * the stored one, and when it rises they set f_bPlayerUpLevel and record the old level as the last
 * level. Each call then refreshes the daily task reward state and whichever UI singletons exist.
 * Nothing here clears the level-up flag; it stays set until a caller resets it through the setter,
 * and PlayerUpLevelShow only builds the popup.
 */
using UnityEngine;
using GameLogic.Common;
using GameLogic.Framework;

namespace GameLogic.InitData
{
    class CSUserData
    {
        private static string ms_sPlayerName = "";
        private static int ms_uLevel = 1;
        private static int ms_uLevelExp = 0;
        private static int ms_uLastLevel = 0;
        /// <summary>
        /// True until the first SetPlayerInfo call, which is then taken as the starting state and
        /// not as a level-up.
        /// </summary>
        private static bool ms_bIsFastSetLevel = true;
        private static bool ms_bPlayerUpLevel = false;
        public static void SetPlayerName(string sName)
        {
            ms_sPlayerName = sName;
        }

        public static void SetPlayerInfo(int level, int levelExp)
        {
            // 第一次调这个接口是初始化玩家信息  用小于判断会导致玩家验证升级失败
            if(ms_bIsFastSetLevel)
            { 
                ms_bIsFastSetLevel = false;
                SetLastLevel(level);
                ms_uLevel = level;
            }
            else
            {
                // 缓存本次玩家等级，是否是等级上升
                if (level > ms_uLevel)
                {
                    ms_bPlayerUpLevel = true;
                    // 记录上一等级
                    SetLastLevel(ms_uLevel);
                }
                ms_uLevel = level;
            }
            ms_uLevelExp = levelExp;
            // 系统红点

            DayTask.CSDayTask.RetCanReceiveAward();
            // Each UI singleton may not be alive yet, so each is updated only when its instance
            // exists.
            if (SCR_PlayerInfo.f_instance != null)
            {
                SCR_PlayerInfo.f_instance.SetPlayerLevelInfo(level, levelExp);
            }
		    
            //查看是否有起泡主线
            if(SCR_DayTask.f_instance != null)
            {
                SCR_DayTask.f_instance.ResetItemBubble();
            }

            //新增成就（新手引导提示）
            if(SCR_OpenAchievement.f_instance != null)
            {
                SCR_OpenAchievement.f_instance.SetPromptState(Achievement.CSAchievementMgr.IsShowPrompt());
            }
        }

        /// <summary>
        /// Builds the level-up popup under UIRoot with the success animation as a child, starts its
        /// show, activates it and plays the level-up sound; the level state is not read or changed.
        /// </summary>
        public static void PlayerUpLevelShow()
        {
            // 播放玩家提升等级的提示动画框
            GameObject uiRootObj = GameObject.FindGameObjectWithTag("UIRoot");
            GameObject upLevelPrefab = CSPrefabMgr.CreateGameObject("PlayerUpLevel");
            upLevelPrefab.name = "PlayerUpLevel";
            upLevelPrefab.transform.parent = uiRootObj.transform;
            upLevelPrefab.transform.localPosition = Vector3.zero;
            upLevelPrefab.transform.localScale = Vector3.one;

            GameObject aniPrefab = CSPrefabMgr.CreateGameObject("SusseedAni");
            aniPrefab.transform.parent = upLevelPrefab.transform;
            aniPrefab.transform.localPosition = Vector3.zero;
            aniPrefab.transform.localScale = Vector3.one;

            UI.Common.SCR_PlayerUpLevelShow playerUp = upLevelPrefab.GetComponent<UI.Common.SCR_PlayerUpLevelShow>();
            playerUp.PlayerUpLevelShow();
            upLevelPrefab.SetActive(true);
            I_Unity2Dll.PlaySound("玩家升级");
        }
        private static void SetLastLevel(int level)
        {
            ms_uLastLevel = level;
        }

        public static int f_uLevel
        {
            get
            {
                return ms_uLevel;
            }

        }

        public static int f_uLastLevel
        {
            get
            {
                return ms_uLastLevel;
            }
        }

        public static int f_uLevelExp
        {
            get
            {
                return ms_uLevelExp;
            }
        }

        public static bool f_bPlayerUpLevel
        {
            get { return ms_bPlayerUpLevel; }
            set { ms_bPlayerUpLevel = value; }
        }

        public static string f_sPlayerName
        {
            get
            {
                return ms_sPlayerName;
            }
        }
    }
}
