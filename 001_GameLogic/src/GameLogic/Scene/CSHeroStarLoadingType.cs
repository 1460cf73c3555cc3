/*
 * Finds the hero below star 5 that is missing the fewest soul stones for its next star rise,
 * comparing the bag count of the configured stone with the required number. The first hero found
 * with enough stones ends the scan and is reported as able to rise. Otherwise the closest hero is
 * reported with its count/need progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using GameLogic.Config;
using GameLogic.InitData;

namespace GameLogic.Scene
{
    class CSHeroStarLoadingType : CSBaseLoadingType
    {
        public CSHeroStarLoadingType ()
        { }

        public override void GetMsg(string strTitle, string strDes, out string sTitle, out string sDes)
        {
            Dictionary<string, CSHeroData> heroData = CSHeroData.f_AllHeroData;// key heroname,  value cs
            CSHeroData staHero = null;
            string staName = "";
            int staDistance = Int32.MaxValue;
            int curConsume = 0;
            int needConsume = 0;
            bool isGoodHero = false;
            foreach (KeyValuePair<string, CSHeroData> kv in heroData)
            {
                string name = kv.Key;
                CSHeroData hero = kv.Value;
                CSHeroSoulStoneCfg sConsume = CSHeroSoulStoneCfg.GetData(name, hero.f_uStarLevel);
                // Without a soul-stone config both values are 0, so the distance is 0 and the hero
                // counts as ready.
                int count = sConsume!= null? CSBagItemData.GetItemCount(sConsume.f_sRisingStarNeedStoneName):0;
                int needNum = sConsume!=null?sConsume.f_sRisingStarNeedStoneNum:0;
                // Distance is need minus owned, e.g. 30 − 12 = 18, shown as 12/30; it goes
                // negative when more stones are owned than needed.
                int distance = needNum - count;
                if (staDistance > distance && hero.f_uStarLevel < 5)
                {
                    staName = name;
                    staDistance = distance;
                    staHero = hero;
                    curConsume = count;
                    needConsume = needNum;
                    if (distance <= 0)
                    {
                        isGoodHero = true;
                        break;
                    }
                }
            }
            // Null when there are no heroes or all are at star 5; both strings are then empty.
            if (staHero == null)
            {
                sTitle = "";
                sDes = "";
                return;
            }
            sTitle = isGoodHero ? staName + "可以升星" : "最接近升星的英雄是" + staName;
            sDes = isGoodHero ? "当前星级" + staHero.f_uStarLevel : "当前进度" + curConsume + "/" + needConsume;
        }
    }
}
