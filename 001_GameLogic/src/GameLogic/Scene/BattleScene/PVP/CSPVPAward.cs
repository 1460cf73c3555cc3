/*
 * Collects PVP reward data that arrives between begin and end calls. Ladder rewards go into a map
 * keyed by reward key, each holding item counts; day rewards go into a flat item map. Each Begin
 * call clears its map, the per-item calls fill it, and each End call hands display to CSPVPMgr.
 * The day reward display is skipped when no item arrived.
 */
using System.Collections.Generic;

namespace GameLogic.Scene.BattleScene.PVP
{
    //领取天梯奖励返回数据
    public class CSPVPAward
    {
        public static Dictionary<string, Dictionary<string, int>> ms_dictItemAward = new Dictionary<string, Dictionary<string, int>>();
        public static Dictionary<string, int> ms_dictItemDayAward = new Dictionary<string, int>();
        public static void ReturnPVPAwardBegin()
        {
            ms_dictItemAward.Clear();
        }
        public static void ReturnPVPAward(string sAwardKey,string sAwardName, int uAwardCount)
        {
            if (!ms_dictItemAward.ContainsKey(sAwardKey))
            {
                ms_dictItemAward[sAwardKey] = new Dictionary<string,int>();
            }
            // Sending the same item name twice under one key overwrites its count instead of
            // adding to it.
            ms_dictItemAward[sAwardKey][sAwardName] = uAwardCount;
        }
        public static void ReturnPVPAwardEnd()
        {
            CSPVPMgr.ShowPVPAward();
        }

        public static void ReturnPVPDayAwardBegin()
        {
            ms_dictItemDayAward.Clear();
        }
        public static void ReturnPVPDayAward(string sAwardName, int uAwardNum)
        {
            ms_dictItemDayAward[sAwardName] = uAwardNum;
        }
        public static void ReturnPVPDayAwardEnd()
        {
            if(ms_dictItemDayAward.Count==0)
            {
                return;
            }
            CSPVPMgr.ShowPVPDayAward();
        }
    }
}
