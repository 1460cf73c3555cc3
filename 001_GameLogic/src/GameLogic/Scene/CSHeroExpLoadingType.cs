/*
 * Finds the hero with the smallest remaining experience to its next level and builds a
 * loading-screen title naming that hero and the gap; the description is always empty.
 */
using GameLogic.Config;
using GameLogic.InitData;
using System;
using System.Collections.Generic;

namespace GameLogic.Scene
{
    class CSHeroExpLoadingType : CSBaseLoadingType
    {
        public CSHeroExpLoadingType ()
        {}
        public override void GetMsg(string strTitle, string strDes, out string sTitle, out string sDes)
        {
            Dictionary<string, CSHeroData> heroData = CSHeroData.f_AllHeroData;// key heroname,  value cs
            string name = "";
            int staExp = Int32.MaxValue;
            foreach (KeyValuePair<string, CSHeroData> kv in heroData)
            {
                string heroName = kv.Key;
                CSHeroData hero = kv.Value;
                // The gap is f_uMaxHeroLevelExp minus f_uCurHeroLevelExp, e.g. 500 − 320 = 180.
                // The strict > keeps the first of equal gaps, and with no heroes the title shows
                // an empty name and Int32.MaxValue.
                int gapExp = hero.f_uMaxHeroLevelExp - hero.f_uCurHeroLevelExp;
                if (staExp > gapExp)
                {
                    name = heroName;
                    staExp = gapExp;
                }
            }
            sTitle = name + "还需要" + staExp + "经验升级";
            sDes = "";
        }
    }
}
