/*
 * Picks the hero closest to advancing and turns it into a loading-screen title and progress text.
 * Closeness is how many equipment slots, from 1 to the configured slot count, hold an inlay. The
 * scan stops at the first hero with every slot filled, and that hero is reported as ready to
 * advance.
 */
using GameLogic.Config;
using GameLogic.InitData;
using System.Collections.Generic;

namespace GameLogic.Scene
{
    class CSHeroStageLoadingType : CSBaseLoadingType
    {
        public CSHeroStageLoadingType ()
        {}
        public override void GetMsg(string strTitle, string strDes, out string sTitle, out string sDes)
        {
            Dictionary<string, CSHeroData> heroData = CSHeroData.f_AllHeroData;// key heroname,  value cs
            int totalEquipSlotNum = CSMainLineValueCfg.GetData("装备个数").num;
            string staName = "";
            int staEquipNum = 0;
            bool isGoodHero = false;
            foreach (KeyValuePair<string, CSHeroData> kv in heroData)
            {
                string name = kv.Key;
                int heroStage = CSHeroData.GetHeroData(name).f_uHeroStage;
                int curEquipNum = 0;
                // Heroes whose stage is 0 keep a count of 0, so they can never be chosen.
                if (heroStage != 0)  // =0说明没有进阶
                {
                    Dictionary<int, string> equipInlayMsg = CSInitHeroData.GetHeroEquipInlayMsg(name);
                    if (equipInlayMsg != null)
                    {
                        // Only keys 1..totalEquipSlotNum are counted; with 6 slots and keys {1, 3,
                        // 7}, the count is 2.
                        for (int i = 1; i <= totalEquipSlotNum; ++i)
                        {
                            if (equipInlayMsg.ContainsKey(i))
                            {
                                ++curEquipNum;
                            }
                        }
                    }
                }
                
                // Strict > means ties keep the earlier hero and a hero with 0 equipped is never
                // chosen; if none qualify, the title names an empty hero and the progress is 0.
                if (curEquipNum > staEquipNum)
                {
                    staEquipNum = curEquipNum;
                    staName = name;
                    if (curEquipNum == totalEquipSlotNum)
                    {
                        isGoodHero = true;
                        break;
                    }
                }
            }
            sTitle = isGoodHero ? staName + "可以进阶" : "最接近进阶的英雄是" + staName;
            sDes = isGoodHero ? "" : "当前进度" + staEquipNum;
        }
    }
}
