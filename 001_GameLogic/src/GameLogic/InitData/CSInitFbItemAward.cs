/*
 * Builds, once, a reverse index from item name to the keys of the award groups that list that
 * item, using only keys that contain "普通" or "竞技精英". RetItemAwardFbList reads the index. ClearData
 * empties it and resets the guard so the next InitFbItemAward rebuilds it from CSFbItemAwardCfg.
 */
using System.Collections.Generic;
using GameLogic.Config;

namespace GameLogic.InitData
{
    class CSInitFbItemAward
    {
        static Dictionary<string, List<string>> ms_dictItemAward = new Dictionary<string, List<string>>();
        static bool ms_bInit = false;
        public static void InitFbItemAward()
        {
            // Later calls return at once, so config changes are not seen until ClearData runs.
            if(ms_bInit)
            {
                return;
            }
            ms_bInit = true;
            Dictionary<string, List<CSFbItemAwardCfg>> tDictItemAward = CSFbItemAwardCfg.f_dictItemAward;
            foreach(var item in tDictItemAward)
            {
                string sFbKey = item.Key;
                if (sFbKey.Contains("普通") || sFbKey.Contains("竞技精英"))
                {
                    List<CSFbItemAwardCfg> tAwardItems = item.Value;
                    for (int i = 0; i < tAwardItems.Count;i++)
                    {
                        string sItemName = tAwardItems[i].f_sItemName;
                        if(!ms_dictItemAward.ContainsKey(sItemName))
                        {
                            ms_dictItemAward[sItemName] = new List<string>();
                        }
                        // A key is added once per matching row, so an item listed twice under one
                        // key gets that key twice.
                        ms_dictItemAward[sItemName].Add(sFbKey);
                    }
                }
            }
        }

        public static List<string> RetItemAwardFbList(string sItemName)
        {
            // Unknown items return null rather than an empty list.
            if(!ms_dictItemAward.ContainsKey(sItemName))
            {
                return null;
            }
            return ms_dictItemAward[sItemName];
        }

        public static void ClearData()
        {
            if(ms_dictItemAward != null)
            {
                ms_dictItemAward.Clear();
            }
            ms_bInit = false;
        }
    }
}
