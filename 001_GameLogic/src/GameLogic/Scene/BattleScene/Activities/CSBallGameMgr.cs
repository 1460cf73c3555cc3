/*
 * Keeps static state for the ball-game activity and picks the next award reset time from
 * _lstResetAwardTime. The state covers award lists, the gold count and cooldown, the buy count,
 * and flags that tell other code to fetch data, open the ball-game screen or refresh it.
 * GetNextResetTiem compares each entry with the current local time of day and returns the first
 * one still ahead. Once every entry has passed, it wraps to the first entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using GameLogic.Config;

namespace GameLogic.Scene.BattleScene.Activities
{
    class CSBallGameMgr
    {
        public static List<string> _lstAwardItem = new List<string>();
        public static List<string> _lstHoleAwardItem = new List<string>();
        public static List<string> _lstResetAwardTime = new List<string>();
        /// <summary>
        /// 金币次数 
        /// </summary>
        public static int _uGoldNum = 5;
        /// <summary>
        ///金币奖励CD时间
        /// </summary>
        public static int _uGoldCDTime = 0;

        public static int _uBuyNum = 0;
        /// <summary>
        /// 是否需要获取打球数据
        /// </summary>
        public static bool _NeedGetBallGameData = false;
        /// <summary>
        ///是否能够打开打球界面
        /// </summary>
        public static bool _OpenBallGame = false;
        /// <summary>
        ///是否需要刷新打球界面
        /// </summary>
        public static bool _UpdateBallGame = false;

        public static bool _UseGM = false;

        public static string GetNextResetTiem()
        {
            if (_lstResetAwardTime.Count == 0)
            {
                CSRefreshTimeCfg itemCfg = CSRefreshTimeCfg.GetData("BallAward1");
            }
            for (int i = 0; i < _lstResetAwardTime.Count; i++)
            {
                // Each entry is read as fixed two-digit fields at positions 0, 3 and 6, so
                // "21:00:00" gives 21, 0 and 0, which is 75600 seconds into the day.
                int iResetHour = int.Parse(_lstResetAwardTime[i].Substring(0, 2));
                int iResetDreMin = int.Parse(_lstResetAwardTime[i].Substring(3, 2));
                int iResetDreSen = int.Parse(_lstResetAwardTime[i].Substring(6, 2));

                int iHour = DateTime.Now.Hour;
                int iMin = DateTime.Now.Minute;
                int iSen = DateTime.Now.Second;

                int iResetToSec = iResetHour * 3600 + iResetDreMin * 60 + iResetDreSen;
                int iNowToSec = iHour * 3600 + iMin * 60 + iSen;
                // The first later entry in list order wins, so the list must be in ascending time
                // for the result to be the nearest reset. At 20:59:59 (75599 s) the "21:00:00"
                // entry is returned.
                if (iNowToSec < iResetToSec)
                {
                    return _lstResetAwardTime[i];
                }
            }
            return _lstResetAwardTime[0];
        }

    }
}
