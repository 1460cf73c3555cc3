/*
 * Keeps each hero's progress (stage, level, experience, star level, new mark) in static tables
 * filled from server init messages, and counts how many heroes have reached each achievement
 * threshold. CSInitHeroData receives hero, equipment-inlay and bag records during load. Each kind
 * of record arrives through repeated Begin calls, and a final End call sets that kind's completion
 * flag. Hero records go to CSHeroData.AddHeroData. Every stage or level change runs through
 * ChangeStage or ChangeLevel, and every star change through ChangeStarLevel; these bump the
 * matching threshold counts and report them to CSAchievementMgr. CSInitEquipMsgGuide stores
 * per-hero, per-part equipment and rune guide states that are read back as small integer states,
 * and each class has a ClearData that empties its static state for a fresh load.
 */
using System.Collections.Generic;
using GameLogic.Framework;
using GameLogic.Achievement;
using GameLogic.Config;
using GameLogic.Config.Achievement;
using GameLogic;
using GameLogic.Rpc;
using GameLogic.Item.Hero;
using System;


namespace GameLogic.InitData
{
    /// <summary>
    /// CSHeroData:英雄数据 
    /// </summary>
    class CSHeroData
    {


        /// <summary>
        /// Keyed by hero name. AddHeroData creates the entries, and only ClearData removes them.
        /// </summary>
        static Dictionary<string, CSHeroData> ms_HeroData = new Dictionary<string, CSHeroData>();

        /// <summary>
        /// The key is a threshold value taken from achievement config, and the value is how many
        /// heroes have reached it. Only keys already present are ever counted; for level and stage,
        /// InitAchieveData creates those keys with a count of 0.
        /// </summary>
        static Dictionary<int, int> ms_dictLevelNum = new Dictionary<int, int>();//兵种等级数
        static Dictionary<int, int> ms_dictStarLevelNum = new Dictionary<int, int>();//兵种星级数
        static Dictionary<int, int> ms_dictStageNum = new Dictionary<int, int>();//兵种品质数

        /// <summary>
        /// These thresholds come from achievement configs that have a single value. A change that
        /// meets or passes one of them reports -1 to CSAchievementMgr instead of a count.
        /// </summary>
        static List<int> ms_lstMaxLevel = new List<int>();//兵种等级 到达最大值
        static List<int> ms_lstMaxStarLevel = new List<int>();//兵种星级 到达最大值
        static List<int> ms_lstMaxStage = new List<int>();//兵种品质 到达最大值


        /// <summary>
        /// InitAchieveData runs on the first AddHeroData after start or after ClearData. ClearData
        /// resets this flag and the two max lists, so the thresholds are rebuilt after clears.
        /// </summary>
        static bool ms_bFirst = true;

        /// <summary>
        /// The m_s hero name.
        /// </summary>
        string m_sHeroName;  //英雄名称

        /// <summary>
        /// The m_u hero stage.
        /// </summary>
        int m_uHeroStage; //英雄阶级

        /// <summary>
        /// The m_u cur hero level.
        /// </summary>
        int m_uCurHeroLevel; //当前英雄等级

        /// <summary>
        /// The m_u cur hero level exp.
        /// </summary>
        int m_uCurHeroLevelExp; //当前等级经验值

        /// <summary>
        /// The m_u pre hero level.
        /// </summary>
        int m_uPreHeroLevel; //升级前英雄等级

        /// <summary>
        /// The m_u pre hero level exp.
        /// </summary>
        int m_uPreHeroLevelExp; //升级前等级经验值

        /// <summary>
        /// The m_u max hero level exp.
        /// </summary>
        int m_uMaxHeroLevelExp; //升到下一级经验值

        /// <summary>
        /// The m_u hero add exp.
        /// </summary>
        int m_uHeroAddExp; //增加英雄的经验值

        /// <summary>
        /// The m_u star level.
        /// </summary>
        int m_uStarLevel; //升级前星级
        /// <summary>
        /// The m_b new mark.
        /// </summary>
        bool m_bNewMark;  //新加英雄的标记

        /// <summary>
        /// Stage, star and level start at 0, so the first UpDateHero sees a previous value of 0 and
        /// the Change methods take their cumulative branch.
        /// </summary>
        private CSHeroData()
        {
            m_uHeroStage = 0;
            m_uStarLevel = 0;
            m_uCurHeroLevel = 0;
        }

        /// <summary>
        /// the sHeroName.
        /// </summary>
        public string f_sHeroName
        {
            get
            {
                return m_sHeroName;
            }
        }


        public int f_uHeroStage
        {
            get
            {
                return m_uHeroStage;
            }
        }
        public int f_uCurHeroLevel
        {
            get
            {
                return m_uCurHeroLevel;
            }
        }
        public int f_uCurHeroLevelExp
        {
            get
            {
                return m_uCurHeroLevelExp;
            }
        }

        public int f_uPreHeroLevel
        {
            get
            {
                return m_uPreHeroLevel;
            }
        }
        public int f_uPreHeroLevelExp
        {
            get
            {
                return m_uPreHeroLevelExp;
            }
        }
        public int f_uMaxHeroLevelExp
        {
            get
            {
                return m_uMaxHeroLevelExp;
            }
        }
        public int f_uStarLevel
        {
            get
            {
                return m_uStarLevel;
            }
        }
        public bool f_bNewMark
        {
            get
            {
                return m_bNewMark;
            }
            set
            {
                m_bNewMark = value;
            }
        }
        /// <summary>
        /// Updates the hero star.
        /// 提升星级引发属性变化
        /// </summary>
        /// <returns>
        /// The hero star.
        /// </returns>
        /// <param name='sHeroName'>
        /// S hero name.
        /// </param>
        /// <param name='uStarLevel'>
        /// U star level.
        /// </param>
        public static Dictionary<string, string> UpDateHeroStar(string sHeroName, int uStarLevel)
        {

            // Stays 1 when the hero is not loaded, so the returned change is computed from star 1
            // to uStarLevel.
            int uStarLevelChange = 1;
            if (ms_HeroData.ContainsKey(sHeroName))
            {
                uStarLevelChange = ms_HeroData[sHeroName].m_uStarLevel;
                // The new star is stored before ChangeStarLevel runs, and achievement counting
                // happens only when the value actually differs.
                ms_HeroData[sHeroName].m_uStarLevel = uStarLevel;
                if (uStarLevel != uStarLevelChange)
                {
                    ms_HeroData[sHeroName].ChangeStarLevel(uStarLevelChange, uStarLevel);
                }


            }
            // Runs whether or not the hero was found above.
            CSHeroProperyData.GetData(sHeroName, true).UpDateStarLevelProperty(uStarLevel);

            // The returned map is built by the property data from the old and new star levels.
            return CSHeroProperyData.GetData(sHeroName, true).GetChangPro(uStarLevelChange, uStarLevel,"RisingStar");
        }


        /// <summary>
        /// Updates the hero stage.  
        /// 升阶引发属性变化     
        /// </summary>
        /// <returns>
        /// The hero stage.
        /// </returns>
        /// <param name='sHeroName'>
        /// S hero name.
        /// </param>
        /// <param name='uStage'>
        /// U stage.
        /// </param>
        public static Dictionary<string, string> UpDateHeroStage(string sHeroName, int uStage)
        {
            // Same default as the star path: with no stored hero, the change is computed from
            // stage 1 to uStage.
            int uStageChange = 1;
            if (ms_HeroData.ContainsKey(sHeroName))
            {
                uStageChange = ms_HeroData[sHeroName].m_uHeroStage;
                ms_HeroData[sHeroName].m_uHeroStage = uStage;
                if (uStage != uStageChange)
                {
                    ms_HeroData[sHeroName].ChangeStage(uStageChange, uStage);
                }

            }
            CSHeroProperyData.GetData(sHeroName, true).UpdateStageProperty(uStage);
            // Unlike the star path, the returned change comes from the stage config rather than
            // from the property data.
            return CSHeroStagePropertyCfg.GetUpGradeStageChangePro(sHeroName, uStageChange, uStage);
        }



        /// <summary>
        /// Applies a full record from AddHeroData. ChangeStage and ChangeLevel run before the
        /// fields are overwritten because they need the stored values as the previous value. For a
        /// new hero these are 0, so both take the cumulative branch. Star level is stored without
        /// calling ChangeStarLevel.
        /// </summary>
        private void UpDateHero(string sHeroName, int uHeroStage, int uHeroLevel, int uHeroLevelExp, int uStarLevel, bool bNewMark = false)
        {

            if (uHeroStage != m_uHeroStage)
            {
                ChangeStage(m_uHeroStage, uHeroStage);

            }
            if (uHeroLevel != m_uCurHeroLevel)
            {
                ChangeLevel(m_uCurHeroLevel, uHeroLevel);
            }

            m_bNewMark = bNewMark;
            m_sHeroName = sHeroName;
            m_uHeroStage = uHeroStage;
            m_uStarLevel = uStarLevel;
            m_uCurHeroLevel = uHeroLevel;
            m_uCurHeroLevelExp = uHeroLevelExp;
            // After a full load, the previous level and experience equal the current ones; they
            // only differ after UpDateHeroLevel.
            m_uPreHeroLevel = m_uCurHeroLevel;
            m_uPreHeroLevelExp = m_uCurHeroLevelExp;
            // The experience needed for the next level comes from the level config row for the new
            // level. A value of 0 is still stored after the error is logged.
            m_uMaxHeroLevelExp = CSLevelParametersCfg.GetData(uHeroLevel).f_uExpOfCurLevelUp;
             if(m_uMaxHeroLevelExp==0)
            {
                UnityEngine.Debug.LogError("最大经验为0，通知相关人员修改表");
            }

        }

        /// <summary>
        /// Updates the hero level.
        /// 升级引发属性变化
        /// </summary>
        /// <param name='sHeroName'>
        /// S hero name.
        /// </param>
        /// <param name='uPreHeroLevel'>
        /// U pre hero level.
        /// </param>
        /// <param name='uPreHeroLevelExp'>
        /// U pre hero level exp.
        /// </param>
        /// <param name='uCurHeroLevel'>
        /// U cur hero level.
        /// </param>
        /// <param name='uCurHeroLevelExp'>
        /// U cur hero level exp.
        /// </param>
        /// <param name='uAddExp'>
        /// U add exp.
        /// </param>
        public static void UpDateHeroData(string sHeroName, int uPreHeroLevel, int uPreHeroLevelExp, int uCurHeroLevel, int uCurHeroLevelExp, int uAddExp)
        {
            // Names with no stored hero are ignored without any message.
            if (ms_HeroData.ContainsKey(sHeroName))
            {
                ms_HeroData[sHeroName].UpDateHeroLevel(uPreHeroLevel, uPreHeroLevelExp, uCurHeroLevel, uCurHeroLevelExp, uAddExp);


            }
        }

        /// <summary>
        /// The stored level decides whether a change happened, but ChangeLevel receives the
        /// caller's previous level. A uPreHeroLevel of 0 therefore triggers the cumulative count.
        /// </summary>
        private void UpDateHeroLevel(int uPreHeroLevel, int uPreHeroLevelExp, int uCurHeroLevel, int uCurHeroLevelExp, int uAddExp)
        {
            if (uCurHeroLevel != m_uCurHeroLevel)
            {
                ChangeLevel(uPreHeroLevel, uCurHeroLevel);
            }
            m_uCurHeroLevel = uCurHeroLevel;
            m_uCurHeroLevelExp = uCurHeroLevelExp;
            m_uPreHeroLevel = uPreHeroLevel;
            m_uPreHeroLevelExp = uPreHeroLevelExp;
            m_uHeroAddExp = uAddExp;
            m_uMaxHeroLevelExp = CSLevelParametersCfg.GetData(uCurHeroLevel).f_uExpOfCurLevelUp;
            if (m_uMaxHeroLevelExp == 0)
            {
                UnityEngine.Debug.LogError("最大经验为0，通知相关人员修改表");
            }
            // Level-dependent properties are recalculated only after the new level and experience
            // are stored.
            CSHeroProperyData.GetData(m_sHeroName, true).UpDateLevelProperty();

        }

        /// <summary>
        /// With a nonzero previous value, only the counter for the exact new value is bumped, and
        /// only if that value is a tracked key. With a previous value of 0, every tracked key at or
        /// below the new value is bumped, because the hero passes all of them at once. For example,
        /// with keys {1,3,5}, going from 0 to 4 bumps 1 and 3, going from 3 to 5 bumps only 5, and
        /// going from 3 to 4 bumps nothing.
        /// </summary>
        private void ChangeStarLevel(int preLevel, int starLevel)
        {
            if (preLevel != 0)
            {
                if (ms_dictStarLevelNum.ContainsKey(starLevel))
                {
                    ms_dictStarLevelNum[starLevel] = ms_dictStarLevelNum[starLevel] + 1;
                    CSAchievementMgr.UpdateAchievementValue("兵种星级", starLevel, ms_dictStarLevelNum[starLevel]);
                }
            }
            else
            {
                // Keys are collected first and incremented after the loop, because assigning
                // dictionary values during foreach can invalidate the enumerator.
                List<int> ids = new List<int>();
                foreach (KeyValuePair<int, int> kv in ms_dictStarLevelNum)
                {
                    if (kv.Key <= starLevel)
                    {
                        ids.Add(kv.Key);
                        // The reported value, kv.Value + 1, is the count after this hero is added,
                        // which matches what the increment loop then stores.
                        CSAchievementMgr.UpdateAchievementValue("兵种星级", kv.Key, kv.Value + 1);
                    }
                }
                for (int i = 0; i < ids.Count; i++)
                {
                    ms_dictStarLevelNum[ids[i]] = ms_dictStarLevelNum[ids[i]] + 1;
                }

            }
            //判断是否为最大值时的操作
            for (int i = 0; i < ms_lstMaxStarLevel.Count; i++)
            {
                // Reports -1 for the new value once for each max threshold it meets or exceeds, so
                // passing two such thresholds sends the report twice.
                if (starLevel >= ms_lstMaxStarLevel[i])
                {
                    CSAchievementMgr.UpdateAchievementValue("兵种星级", starLevel, -1);
                }
            }

        }
        /// <summary>
        /// Same counting rules as ChangeStarLevel, applied to ms_dictLevelNum and ms_lstMaxLevel
        /// under the 兵种等级 achievement type.
        /// </summary>
        private void ChangeLevel(int preLevel, int level)
        {
            if (preLevel != 0)
            {
                if (ms_dictLevelNum.ContainsKey(level))
                {
                    ms_dictLevelNum[level] = ms_dictLevelNum[level] + 1;
                    CSAchievementMgr.UpdateAchievementValue("兵种等级", level, ms_dictLevelNum[level]);
                }
            }
            else
            {
                List<int> ids = new List<int>();
                foreach (KeyValuePair<int, int> kv in ms_dictLevelNum)
                {
                    if (kv.Key <= level)
                    {
                        ids.Add(kv.Key);
                        CSAchievementMgr.UpdateAchievementValue("兵种等级", kv.Key, kv.Value + 1);
                    }
                }
                for (int i = 0; i < ids.Count; i++)
                {
                    ms_dictLevelNum[ids[i]] = ms_dictLevelNum[ids[i]] + 1;
                }

            }
            //判断是否为最大值时的操作
            for (int i = 0; i < ms_lstMaxLevel.Count; i++)
            {
                if (level >= ms_lstMaxLevel[i])
                {
                    CSAchievementMgr.UpdateAchievementValue("兵种等级", level, -1);
                }
            }
        }
        /// <summary>
        /// Same counting rules as ChangeStarLevel, applied to ms_dictStageNum and ms_lstMaxStage
        /// under the 兵种品质 achievement type.
        /// </summary>
        private void ChangeStage(int preStage, int stage)
        {

            if (preStage != 0)
            {
                if (ms_dictStageNum.ContainsKey(stage))
                {
                    ms_dictStageNum[stage] = ms_dictStageNum[stage] + 1;
                    CSAchievementMgr.UpdateAchievementValue("兵种品质", stage, ms_dictStageNum[stage]);
                }
            }
            else
            {
                List<int> ids = new List<int>();
                foreach (KeyValuePair<int, int> kv in ms_dictStageNum)
                {
                    if (kv.Key <= stage)
                    {
                        ids.Add(kv.Key);
                        CSAchievementMgr.UpdateAchievementValue("兵种品质", kv.Key, kv.Value + 1);
                    }
                }
                for (int i = 0; i < ids.Count; i++)
                {
                    ms_dictStageNum[ids[i]] = ms_dictStageNum[ids[i]] + 1;
                }

            }
            for (int i = 0; i < ms_lstMaxStage.Count; i++)
            {
                if (stage >= ms_lstMaxStage[i])
                {
                    CSAchievementMgr.UpdateAchievementValue("兵种品质", stage, -1);
                }
            }
        }

        /// <summary>
        ///  添加或更新英雄数据
        /// </summary>
        /// <param name='sHeroName'>
        /// S hero name.
        /// </param>
        /// <param name='uHeroLevel'>
        /// U hero level.
        /// </param>
        /// <param name='uHeroLevelExp'>
        /// U hero level exp.
        /// </param>
        public static void AddHeroData(string sHeroName, int uHeroStage, int uHeroLevel, int uHeroLevelExp, int uStarLevel, bool bNewMark = false)
        {
            // Thresholds are built on the first call, so they exist before any hero's counting
            // runs.
            if (ms_bFirst)
            {
                InitAchieveData();
                ms_bFirst = false;
            }
            // Existing entries are updated in place, so a repeated record for the same name
            // changes counts only for the fields that differ.
            if (!ms_HeroData.ContainsKey(sHeroName))
            {
                CSHeroData heroData = new CSHeroData();
                ms_HeroData[sHeroName] = heroData;
            }

            ms_HeroData[sHeroName].UpDateHero(sHeroName, uHeroStage, uHeroLevel, uHeroLevelExp, uStarLevel, bNewMark);
        }


        /// <summary>
        /// When the name has no entry of its own, falls back to the hero named by the soldier
        /// config's f_sPropertyFollowSolider; an empty follow name leaves the lookup unchanged.
        /// Returns null when the config is missing or neither name is loaded.
        /// </summary>
        public static CSHeroData GetHeroData(string sHeroName)
        {
            if (ms_HeroData.ContainsKey(sHeroName))
            {
                return ms_HeroData[sHeroName];
            }
            else
            {
                CSSoldierCfg cfg = CSSoldierCfg.GetData(sHeroName);

                if (cfg != null)
                {
                    string strType = cfg.f_sPropertyFollowSolider;
                    if (strType.Length != 0)
                        sHeroName = strType;

                    if (ms_HeroData.ContainsKey(sHeroName))
                    {
                        return ms_HeroData[sHeroName];
                    }
                }

            }
            return null;
        }

        /// <summary>
        /// Sorts each level and stage achievement by its f_lstMaxValue. With two or more values,
        /// the first value becomes a counted threshold starting at 0; with one value, that value
        /// becomes a max threshold. For example, [5,10] adds key 5 with count 0, and [30] adds 30
        /// to the max list.
        /// </summary>
        private static void InitAchieveData()
        {
            // 兵种等级
            var lstLevelAchieves = CSAchievementCfg.GetSameTypeAchieve("兵种等级");

            for (int i = 0; i < lstLevelAchieves.Count; i++)
            {
                string sArchieveName = lstLevelAchieves[i];
                CSAchievementCfg achieveCfg = CSAchievementCfg.GetData(sArchieveName);
                List<int> valueList = achieveCfg.f_lstMaxValue;
                if (valueList.Count > 1)
                {
                    ms_dictLevelNum[valueList[0]] = 0;
                }
                else
                {
                    ms_lstMaxLevel.Add(valueList[0]);
                }
            }

            // 兵种品质
            var lstQualityAchieves = CSAchievementCfg.GetSameTypeAchieve("兵种品质");

            for (int i = 0; i < lstQualityAchieves.Count; i++)
            {
                string sArchieveName = lstQualityAchieves[i];
                CSAchievementCfg achieveCfg = CSAchievementCfg.GetData(sArchieveName);
                List<int> valueList = achieveCfg.f_lstMaxValue;
                if (valueList.Count > 1)
                {
                    ms_dictStageNum[valueList[0]] = 0;
                }
                else
                {
                    ms_lstMaxStage.Add(valueList[0]);
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary, so callers see the stored heroes directly and can change
        /// them.
        /// </summary>
        public static Dictionary<string, CSHeroData> f_AllHeroData
        {
            get
            { return ms_HeroData; }
        }
        /// <summary>
        /// Afterwards, the next AddHeroData rebuilds the thresholds and every hero starts again
        /// from stage and level 0, so all counts are recomputed from scratch.
        /// </summary>
        public static void ClearData()
        {
            if (ms_HeroData != null)
                ms_HeroData.Clear();
            if (ms_dictLevelNum != null)
                ms_dictLevelNum.Clear();
            if (ms_dictStarLevelNum != null)
                ms_dictStarLevelNum.Clear();
            if (ms_dictStageNum != null)
                ms_dictStageNum.Clear();
            ms_lstMaxLevel.Clear();
            ms_lstMaxStage.Clear();
            ms_bFirst = true;
        }
    }

    /// <summary>
    /// CSInitHeroData:初始-英雄数据 
    /// </summary>
    public class CSInitHeroData
    {
        /// <summary>
        /// Each flag is set by its matching End call and reset only by ClearData; readers poll them
        /// through the f_bIs properties.
        /// </summary>
        static bool m_bIsInitHeroStageDataEnd = false;
        static bool m_bIsInitHeroEquipInlayEnd = false;
        static bool m_bIsInitPlayerBagEnd = false;
        /// <summary>
        /// A comma-terminated list of hero names, such as "A,B,".
        /// </summary>
        static string m_sAllUnlockedHeroNameStr = "";

		/// <summary>
		/// The hero equip inlay data.
		/// </summary>
		static Dictionary<string, Dictionary<int, string>> m_HeroEquipInlayData = new Dictionary<string, Dictionary<int, string>>();

		/// <summary>
		/// The m_ bag grid item type.
		/// </summary>		
        static Dictionary<int, int> m_BagGridItemType = new Dictionary<int, int>();//背包格子物品类型--Key：背包格子ID  Value：物品类型
		static Dictionary<int, string> m_BagGridItemName = new Dictionary<int, string>();//背包格子物品名称--Key：背包格子ID  Value：物品名称
		static Dictionary<int, int> m_BagGridItemCount = new Dictionary<int, int>();//背包格子物品数量--Key：背包格子ID  Value：物品数量
		static Dictionary<string, int> m_BagItemCountData = new Dictionary<string, int>();//背包物品总数量--Key：物品名称  Value：物品数量

        /// <summary>
        /// Called once per hero record during load. A uNewMark of 1 means new and any other value
        /// means not new. The hero is stored before its properties are initialised, and the UI is
        /// notified last.
        /// </summary>
        public static void InitHeroDataBegin(string sHeroName, int uHeroStage, int uHeroLevel, int uHeroLevelExp, int uStarLevel, int uNewMark)
        {
            // A substring check on the joined list keeps a name from being appended twice.
            if (!m_sAllUnlockedHeroNameStr.Contains(sHeroName))
            {
                m_sAllUnlockedHeroNameStr += (sHeroName + ",");
            }
            
            bool bIsNewMark = (uNewMark == 1 ? true : false);
            CSHeroData.AddHeroData(sHeroName, uHeroStage, uHeroLevel, uHeroLevelExp, uStarLevel, bIsNewMark);
            CSHeroProperyData.InitProperty(sHeroName);
            CSDll2Unity.UpdateHeroData("");
        }

        public static void InitHeroDataEnd()
        {
            m_bIsInitHeroStageDataEnd = true;	
        }

        /// <summary>
        /// Keeps one entry per hero and inlay part, and a repeated part overwrites the earlier
        /// equipment name. Inlay properties are recalculated on every record.
        /// </summary>
        public static void InitHeroEquipInlayMsgBegin(string sHeroName, int uInlayPart, string sInlayEquipName)
        {
            if (!m_HeroEquipInlayData.ContainsKey(sHeroName))
            {
                m_HeroEquipInlayData[sHeroName] = new Dictionary<int, string>();
            }
            m_HeroEquipInlayData[sHeroName][uInlayPart] = sInlayEquipName;
            CSHeroProperyData.GetData(sHeroName, true).UpdateInlayProperty();
        }

        public static void InitHeroEquipInlayMsgEnd()
        {
			m_bIsInitHeroEquipInlayEnd = true;
        }

		/// <summary>
		/// For example, grid 1 holds 5 of X and then grid 2 arrives with 3 of X; the scan finds
		/// both grids and AddBagItem receives 8.
		/// </summary>
		public static void InitPlayerBagBegin(int uGridID, int uItemType, string uItemName, int uItemCount)
		{
			m_BagGridItemType[uGridID] = uItemType;
			m_BagGridItemName[uGridID] = uItemName;
			m_BagGridItemCount[uGridID] = uItemCount;
			// The per-name total is summed across all grids holding that name.
			int uTotalCount = 0;
			foreach (KeyValuePair<int, string> kvGrid in m_BagGridItemName)
			{
				if (kvGrid.Value == uItemName)
				{
					uTotalCount += m_BagGridItemCount[kvGrid.Key];
				}
			}
			m_BagItemCountData[uItemName] = uTotalCount;
			CSBagItemData.AddBagItem(uItemName, uItemType, uTotalCount);
		}

		/// <summary>
		/// Removes the final comma, so "A,B," returns "A,B"; with no heroes the result is an empty
		/// string.
		/// </summary>
		public static string GetAllUnlockedHeroName()
		{
			if (m_sAllUnlockedHeroNameStr != "")
			{
				int lastPos = m_sAllUnlockedHeroNameStr.LastIndexOf(",");
				string strRe = m_sAllUnlockedHeroNameStr.Substring(0, lastPos);
				return strRe;
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// After setting the bag flag, requests equipment guide and rune messages through
		/// CSGac2GasShellCall.
		/// </summary>
		public static void InitPlayerBagEnd()
		{
			m_bIsInitPlayerBagEnd = true;
			CSGac2GasShellCall.InitEquipMsgGuide("");
			CSGac2GasShellCall.InitRuneMsg("");
		}

        public static bool f_bIsInitHeroStageDataEnd
        {
            get
            {
                return m_bIsInitHeroStageDataEnd;
            }
            
        }
         
        public static bool f_bIsInitHeroEquipInlayEnd
        {
            get
            {
                return m_bIsInitHeroEquipInlayEnd;
            }
        }

		public static bool f_bIsInitPlayerBagEnd
		{
			get
			{
				return m_bIsInitPlayerBagEnd;
			}
		}

        /// <summary>
        /// Returns the stored part map itself, or null for a hero with no inlay records.
        /// </summary>
        public static Dictionary<int, string> GetHeroEquipInlayMsg(string sHeroName)
        {
            if (m_HeroEquipInlayData.ContainsKey(sHeroName))
            {
                return m_HeroEquipInlayData[sHeroName];
            }

            return null;
        }

        public static void DelHeroEquipInlayMsg(string sHeroName)
        {
            if(m_HeroEquipInlayData.ContainsKey(sHeroName))
            {
                m_HeroEquipInlayData.Remove(sHeroName);
            }
        }

        /// <summary>
        /// True only when the hero has a stored equipment name for that part.
        /// </summary>
        public static bool RetEquipInlayState(string sHeroName, int uInlayPart)
        {
            if(m_HeroEquipInlayData.ContainsKey(sHeroName) && m_HeroEquipInlayData[sHeroName].ContainsKey(uInlayPart))
			{
				return true;
			}
			return false;
        }

		/// <summary>
		/// Names with no stored total count as 0.
		/// </summary>
		public static int GetBagItemCount(string sItemName)
		{
			if (m_BagItemCountData.ContainsKey(sItemName))
			{
				return m_BagItemCountData[sItemName];
			}
			return 0;
		}

        /// <summary>
        /// Resets all three completion flags and the unlocked-name list along with the inlay and
        /// bag tables.
        /// </summary>
        public static void ClearData()
        {
            m_bIsInitHeroStageDataEnd = false;
            m_bIsInitHeroEquipInlayEnd = false;
            m_bIsInitPlayerBagEnd = false;
            m_sAllUnlockedHeroNameStr = "";
            if (m_HeroEquipInlayData != null)
            {
                m_HeroEquipInlayData.Clear();
            }
			if (m_BagGridItemType != null)
			{
				m_BagGridItemType.Clear();
			}
			if (m_BagGridItemName != null)
			{
				m_BagGridItemName.Clear();
			}
			if (m_BagGridItemCount != null)
			{
				m_BagGridItemCount.Clear();
			}
			if (m_BagItemCountData != null)
			{
				m_BagItemCountData.Clear();
			}
        }
    }

	/// <summary>
	/// Holds equipment and rune guide data between Begin calls that clear it and the later End
	/// calls. m_bIsCanInlay stays false while equipment guide records are arriving.
	/// </summary>
	public class CSInitEquipMsgGuide
	{
        static Dictionary<string, Dictionary<int, bool>> m_equipMsgGuide = new Dictionary<string, Dictionary<int,bool>>();
		static Dictionary<string, Dictionary<int, int>> m_runeMsgGuide = new Dictionary<string, Dictionary<int, int>>();
		static bool m_bIsCanInlay = true;

		public static void InitEquipMsgGuideBegin()
		{
			m_bIsCanInlay = false;
			m_equipMsgGuide.Clear();
		}

		public static void InitEquipMsgGuide(string sHeroName, int uPart, bool bIsComplex)
		{
			if (!m_equipMsgGuide.ContainsKey(sHeroName))
			{
				m_equipMsgGuide[sHeroName] = new Dictionary<int, bool>();
			}
			m_equipMsgGuide[sHeroName][uPart] = bIsComplex;
		}

		/// <summary>
		/// Re-enables inlaying first, then tells CSDll2Unity and CSHeroMain that the equipment
		/// guide is complete.
		/// </summary>
		public static void InitEquipMsgGuideEnd()
		{
			m_bIsCanInlay = true;
			CSDll2Unity.CanUpdateHeroMainData();
			CSHeroMain.RetCanEquip();
		}

		public static bool f_bIsCanInlay
		{
			get
			{
				return m_bIsCanInlay;
			}
            set
            {
                m_bIsCanInlay = value;
            }
        }
        
		public static Dictionary<string, Dictionary<int, bool>> f_equipMsgGuideData
		{
			get
			{
				return m_equipMsgGuide;
			}
		}

		/// <summary>
		/// Returns 0 when the hero and part have no guide entry. Otherwise a stored true gives 3; a
		/// stored false gives 2 when the hero's current level reaches the item's f_uNeedLevel, and
		/// 1 when it does not. The advance config is looked up by hero name plus current stage,
		/// such as "X_2" for stage 2.
		/// </summary>
		public static int RetEquipState(string sHeroName, int uPart)
		{
			int state = 0;
            if (m_equipMsgGuide.ContainsKey(sHeroName) && m_equipMsgGuide[sHeroName].ContainsKey(uPart))
            {
				CSHeroData heroData = CSHeroData.GetHeroData(sHeroName);
				CSHeroAdvanceCfg heroData2 = CSHeroAdvanceCfg.GetData(sHeroName + "_" + heroData.f_uHeroStage);
				string sItemName = heroData2.GetNeedItemName(uPart);
				CSBaseItemCfg meterialData = CSBaseItemCfg.GetData(sItemName);
				int uNeedLevel = meterialData.f_uNeedLevel;
				if (!m_equipMsgGuide[sHeroName][uPart])
				{
					if (CSHeroData.GetHeroData(sHeroName).f_uCurHeroLevel >= uNeedLevel)
					{
						state = 2;
						//装备图标显示表明可以进升阶界面锻造（蓝色预留）
						return state;
					}
					else
					{
						state = 1;
						//装备图标显示表明还不能进升阶界面锻造，按照没有的显示，但是点了可以弹Tips提示，（黑色预留）
						return state;
					}

				}
				else
				{
					state = 3;
					//装备图标显示表明可进升阶界面直接镶嵌（绿色预留）
					return state;
				}
			}
			return state;
		}



        public static void InitRuneMsgGuideBegin()
        {
            m_runeMsgGuide.Clear();
        }
        /// <summary>
        /// The last state received for a part replaces any earlier one.
        /// </summary>
        public static void InitRuneMsgGuide(string sHeroName, int uPart, int uInplayState)
        {
            if (!m_runeMsgGuide.ContainsKey(sHeroName))
            {
                m_runeMsgGuide[sHeroName] = new Dictionary<int, int>();
            }
            m_runeMsgGuide[sHeroName][uPart] = uInplayState;

        }
        public static void InitRuneMsgGuideEnd()
        {
        }

        /// <summary>
        /// Returns the stored state, or 0 when the hero or the part has no record.
        /// </summary>
        public static int RetRuneState(string sHeroName, int uPart)
        {
			if (!m_runeMsgGuide.ContainsKey(sHeroName) || !m_runeMsgGuide[sHeroName].ContainsKey(uPart))
			{
				return 0;
			}
            return m_runeMsgGuide[sHeroName][uPart];
        }

        /// <summary>
        /// m_bIsCanInlay keeps its current value.
        /// </summary>
        public static void ClearData()
        {
            if (m_equipMsgGuide != null)
            {
                m_equipMsgGuide.Clear();
            }

            if (m_runeMsgGuide != null)
            {
                m_runeMsgGuide.Clear();
            }
        }
	}
}
