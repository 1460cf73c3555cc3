/*
 * Among configured soldiers the player does not own yet, finds the one closest to being summoned
 * by comparing owned soul stones with the star-1 requirement. It reports that soldier either as
 * summonable or with its collection progress. When every configured name already has hero data, it
 * reports that all heroes are unlocked.
 */
using System;
using GameLogic.Config;
using GameLogic.InitData;

namespace GameLogic.Scene
{
    class CSSummonHeroLoadingType : CSBaseLoadingType
    {
        public CSSummonHeroLoadingType ()
        {}

        public override void GetMsg(string strTitle, string strDes, out string sTitle, out string sDes)
        {
            string allHeroName = CSSoldierCfg.GetAllSoldiersName();  //有的英雄
            string[] arry = allHeroName.Split(',');
            int curCount = 0;
            int totalCount = 0;
            int staResidue = Int32.MaxValue;  
            string staName = "";
            bool isGoodHero = false;
            // Stays true only if every name has hero data; any name without hero data switches the
            // output to the summon message.
            bool isOweHero = true;
            for (int i = 0; i < arry.Length; ++i)
            {
                CSHeroData heroData = CSHeroData.GetHeroData(arry[i]);
                if(heroData == null)
                {
                    isOweHero = false;
                    CSHeroSoulStoneCfg sConsume = CSHeroSoulStoneCfg.GetData(arry[i], 1);
                    int count = sConsume != null ? CSBagItemData.GetItemCount(sConsume.f_sRisingStarNeedStoneName) : 0;
                    int needNum = sConsume != null ? sConsume.f_sRisingStarNeedStoneNum : 0;
                    int distance = needNum - count;
                    // The loop does not stop at a ready soldier. A later one replaces it only with
                    // a smaller distance, which must then also be ≤ 0, so isGoodHero stays
                    // correct: distances 5, -2, 3 end on the -2 soldier.
                    if (staResidue > distance)
                    {
                        curCount = count;
                        totalCount = needNum;
                        staResidue = distance;
                        staName = arry[i];
                        if (distance <= 0)
                        {
                            isGoodHero = true;
                        }
                    }
                }
            }
            if (isOweHero == false)
            {
                sTitle = isGoodHero ? staName + "可召唤英雄" : "最接近可召唤英雄是" + staName;
                sDes = isGoodHero ? "" : "收集进度" + curCount + "/" + totalCount; 
                return;
            }
            sTitle = "已经解锁全部英雄";
            sDes = "";
        }
    }
}
