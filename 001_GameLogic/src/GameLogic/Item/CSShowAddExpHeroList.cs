/*
 * Collects display data for every unlocked hero and passes it to the Unity side as parallel lists.
 * The names come from one comma-separated string. For each name the hero data, card sprite and
 * stage config are read, and one value is appended to each list, so position i in every list
 * describes the same hero.
 */
using System;
using System.Collections.Generic;

using GameLogic.InitData;
using GameLogic.Config;
using GameLogic.Framework;

namespace GameLogic.Item
{
    internal class CSShowAddExpHeroList
    {
        public static void ShowAddExpHeroList()
        {
            string sHeroAllName = CSInitHeroData.GetAllUnlockedHeroName();
            //------没有可以添加经验的英雄
            if (sHeroAllName.Length == 0)
            {
                CSShowWaveLabel.ShowWaveLabel("暂无解锁英雄", UnityEngine.Vector3.zero, false, 1f, true);
                return;
            }

            // Split keeps empty pieces, so a trailing or doubled comma produces an empty name that
            // is still looked up.
            string[] strHeroName = sHeroAllName.Split(new char[] { ',' });
            List<string> strHeroNameList = new List<string>();
            List<string> strHeroSpriteList = new List<string>();
            List<string> strBgSpriteList = new List<string>();
            List<int> uHeroLevelList = new List<int>();
            List<int> uStarLevelList = new List<int>();
            List<int> uHeroStageList = new List<int>();
            List<float> uHeroLevelExpList = new List<float>();
            List<float> uHeroMaxLevelExpList = new List<float>();

            for (int i = 0; i < strHeroName.Length; ++i)
            {
                CSHeroData data = CSHeroData.GetHeroData(strHeroName[i]);
                CSCardSpriteCfg spriteData = CSCardSpriteCfg.GetData(strHeroName[i]);
                // The background sprite is chosen by the hero's stage, not by the hero, so heroes
                // at the same stage share it.
                string sBgSprite = CSStageCfg.GetData(data.f_uHeroStage).f_sOutBattleQuality;

                strHeroNameList.Add(strHeroName[i]);
                strHeroSpriteList.Add(spriteData.f_sDeathSprite);
                strBgSpriteList.Add(sBgSprite);
                uHeroLevelList.Add(data.f_uCurHeroLevel);
                uStarLevelList.Add(data.f_uStarLevel);
                uHeroLevelExpList.Add(data.f_uCurHeroLevelExp);
                uHeroMaxLevelExpList.Add(data.f_uMaxHeroLevelExp);
                uHeroStageList.Add(data.f_uHeroStage);
            }

            CSDll2Unity.ShowAddExpHeroList(strHeroNameList, strHeroSpriteList, strBgSpriteList, 
                uHeroLevelList, uStarLevelList, uHeroLevelExpList, uHeroMaxLevelExpList, uHeroStageList);
        }
    }
}
