/*
 * Reads the PrefabCfg table once into a lookup by prefab name and a list of prefab rows per scene,
 * then preloads a scene's prefabs before switching to it. Load resets the pools and tracking
 * state, asks GetLoadCharacterPrefabList which character prefabs the current battlefield needs,
 * counts the new prefabs, switches to "loadingScene" and starts one resource load per needed
 * prefab. Each load callback registers its prefab by type; when the callback count reaches the
 * new-prefab count, the held-back prefabs go through AddEffect, and AddEffectCallBack counts those
 * calls down before loading the target level. All tracking state is static and shared across
 * calls.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Common;
using GameEngine.Loader;
using GameEngine.Pool;
using System;
using GameLogic.Framework;
using GameLogic.Load;
using GameLogic.Config.MultiLevelMatEffect;
using GameLogic.Scene;
using GameLogic.Config;
using GameLogic.Scene.BattleScene.Activities;
using GameLogic.Scene.BattleScene.PVP;

namespace GameLogic.Config
{
    public class CSPrefabCfg
    {
        /// <summary>
        /// Counts the AddEffect calls issued in the latest completion pass; only DebugLoadFaildMsg
        /// reads it.
        /// </summary>
        static int ms_uDebugNum = 0;
        /// <summary>
        /// Raised once per AddEffect call and lowered in AddEffectCallBack; the final level switch
        /// waits for it to reach zero or below.
        /// </summary>
        static int ms_uAddEffectCount = 0;
        /// <summary>
        /// Set when AddEffectCallBack switches level and cleared by Load, so each Load switches
        /// level from that callback at most once.
        /// </summary>
        static bool ms_bReadyInit = false;
        /// <summary>
        /// Set just before the last AddEffect call of a pass, so a callback that arrives while
        /// earlier calls are still being issued cannot trigger the switch early.
        /// </summary>
        static bool ms_bAllAdd = false;
        //路径
        string m_sResPath = "";
        //预设名字
        string m_sName = "";
        //类型
        string m_Type = "";
        //达到上限制后可以清除色上限大小
        int m_iLimit = 0;
        //预分配数量
        int m_uPreAlloc = 0;
        //多级材质
        bool m_bMultiLevel = false;
        //增加开关
        string m_sChangeLimit = "";
        //加载预设的场景名
        string m_sPrefabSceneName = "";
        //根据场景存储预设数据
        static Dictionary<string, List<CSPrefabCfg>> ms_dicScenePrefabData;
        /// <summary>
        /// Keyed by prefab name; a later row with the same name replaces the earlier one here, but
        /// both rows stay in the scene lists.
        /// </summary>
        static Dictionary<string, CSPrefabCfg> ms_dictTextData = new Dictionary<string, CSPrefabCfg>();
        /// <summary>
        /// Target scene of the last Load; every later LoadLevel call in this class goes to it.
        /// </summary>
        static string m_sPreLoadSceneName;
        /// <summary>
        /// Names whose prefab has already been registered, so a callback never registers the same
        /// name twice; ClearLoadedEffectPrefabData removes names from it.
        /// </summary>
        static List<string> m_lstAlreadlyLoadFile = new List<string>();
        static Dictionary<string, bool> m_dicAlreadlyLoadPrefabName = new Dictionary<string, bool>();// 第一个string是预设名，bool值表示是否正在加载这个预设
        /// <summary>
        /// True once Load has issued any resource request; if it stays false, Load switches level
        /// itself because no callback will.
        /// </summary>
        static bool m_bIsLoadPrefab = false;
        /// <summary>
        /// Path of the most recently issued request, used only in the callback's log message.
        /// </summary>
        static string ms_LoadPath;

        /// <summary>
        /// Starts at row 1, so the first row returned by LoadTxtData is never read as data.
        /// int.Parse throws on a non-numeric limit or preAlloc, which fails type initialisation.
        /// Only "1" in multilevel counts as true.
        /// </summary>
        static CSPrefabCfg()
        {
            ms_dicScenePrefabData = new Dictionary<string, List<CSPrefabCfg>>();
            List<Dictionary<string, string>> DictStr = CSCfgLoad.LoadTxtData("PrefabCfg");
            for (int i = 1; i < DictStr.Count; i++)
            {
                CSPrefabCfg data = new CSPrefabCfg();
                data.m_sResPath = DictStr[i]["resPath"];
                data.m_sName = DictStr[i]["name"];
                data.m_Type = DictStr[i]["type"];
                data.m_iLimit = int.Parse(DictStr[i]["limit"]);
                data.m_sChangeLimit = DictStr[i]["changeLimit"];
                data.m_bMultiLevel = DictStr[i]["multilevel"] == "1" ? true : false;
                data.m_uPreAlloc = int.Parse(DictStr[i]["preAlloc"]);
                data.m_sPrefabSceneName = DictStr[i]["所在场景"];
                ms_dictTextData[data.m_sName] = data;
                // For a scene cell of "[battleScene,pvp]" the row is added to both the
                // "battleScene" and the "pvp" lists; an empty cell gives null and the row appears
                // in no scene list.
                string[] sSceneName = GetPrefabSceneName(data.m_sPrefabSceneName);
                if (sSceneName != null)
                {
                    for (int numSceneStr = 0; numSceneStr < sSceneName.Length; numSceneStr++)
                    {
                        // A preAlloc of -2 or lower keeps the row out of every scene list, while
                        // -1 and above are listed; the row stays in the name lookup either way.
                        if (data.m_uPreAlloc < -1)
                        {
                            continue;
                        }
                        if (!ms_dicScenePrefabData.ContainsKey(sSceneName[numSceneStr]))
                        {
                            ms_dicScenePrefabData[sSceneName[numSceneStr]] = new List<CSPrefabCfg>();
                        }
                        ms_dicScenePrefabData[sSceneName[numSceneStr]].Add(data);
                    }
                }
            }
        }

        /// <summary>
        /// Unknown names log an error and return null, so callers must check the result.
        /// </summary>
        public static CSPrefabCfg GetData(string sPrefabName)
        {
            if (ms_dictTextData.ContainsKey(sPrefabName))
                return ms_dictTextData[sPrefabName];
            Debug.LogError("预设表PrefabCfg中不存在名称为：" + sPrefabName + "的预设");
            return null;
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made by callers are seen by Load.
        /// </summary>
        public static Dictionary<string, List<CSPrefabCfg>> GetScenePrefabData
        {
            get { return ms_dicScenePrefabData; }
        }

        public string f_sResPath
        {
            get { return m_sResPath; }
        }

        public string f_sPrefabSceneName
        {
            get { return m_sPrefabSceneName; }
        }

        public int f_iLimit
        {
            get { return m_iLimit; }
        }

        public string f_sChangeLimit
        {
            get { return m_sChangeLimit; }
        }

        public int f_uPreAlloc
        {
            get { return m_uPreAlloc; }
        }

        /// <summary>
        /// Drops the first and last characters as a wrapper and splits the rest on commas,
        /// discarding empty pieces: "[a,,b]" gives "a,,b" and then {"a","b"}. Pieces are not
        /// trimmed. A one-character input makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        static private string[] GetPrefabSceneName(string sPrefabSceneNameStr)
        {
            if (sPrefabSceneNameStr.Length == 0)
            {
                return null;
            }
            sPrefabSceneNameStr = sPrefabSceneNameStr.Substring(1, sPrefabSceneNameStr.Length - 2);
            string[] arrStr = sPrefabSceneNameStr.Split(new string[]{","},StringSplitOptions.RemoveEmptyEntries);
            return arrStr;
        }
        /// <summary>
        /// Per-call state shared by every callback of one Load: the two counts decide when loading
        /// is complete, and the dictionaries hold prefabs whose AddEffect step is deferred until
        /// then.
        /// </summary>
        private class CLoadData
        {
            public Dictionary<string, CSCharacterPrefab> dictCharacterPrefabs;
            public Dictionary<string, GameObject> dictEffectPrefabs;
            public Dictionary<string, GameObject> dictModelShowPrefabs;
            public int uNewPrefabCount = 0;
            public int uLoadedCount = 0;
        }

        /// <summary>
        /// Adds the soldier's prefabName and each of its other prefab names, skipping names already
        /// present; a soldier name with no config leaves the list as it was. Returns the same list
        /// instance it was given.
        /// </summary>
        static private List<string> AddLoadCharacterPrefabNameList
            (List<string> lstCharacterPrefabName, string sHeroName)
        {
            CSSoldierCfg sldData = CSSoldierCfg.GetData(sHeroName);
            if (sldData == null)
            {
                return lstCharacterPrefabName;
            }
            if (!lstCharacterPrefabName.Contains(sldData.prefabName))
            {
                lstCharacterPrefabName.Add(sldData.prefabName);
            }
            for (int number = 0; number < sldData.f_lstOtherPrefabName.Count; number++)
            {
                if (!lstCharacterPrefabName.Contains(sldData.f_lstOtherPrefabName[number]))
                {
                    lstCharacterPrefabName.Add(sldData.f_lstOtherPrefabName[number]);
                }
            }
            return lstCharacterPrefabName;
        }
        
        /// <summary>
        /// Builds the character prefab names the current field needs. For each "角色" row, while a
        /// field id is set, it merges soldier names from the refresh AI config, the battlefield
        /// soldier config and the match refresh config with the "上阵英雄" client data and "采矿兵";
        /// repeating this per row adds no duplicates. The start-refresh soldiers, the
        /// field-specific switch and "英雄" follow for every field.
        /// </summary>
        static private List<string> GetLoadCharacterPrefabList(List<CSPrefabCfg> lstScenePrefab)
        {
            List<string> lstLoadCharacterPrefabNameList = new List<string>();
            for (int uNameNumber = 0; uNameNumber < lstScenePrefab.Count; uNameNumber++)
            {
                string sType = lstScenePrefab[uNameNumber].m_Type;
                string sName = lstScenePrefab[uNameNumber].m_sName;
                if (CSSceneMgr.f_sCurFieldId != null)
                {
                    if (sType == "角色")
                    {
                        CSBattlefieldSoliderCfg cfg = CSBattlefieldSoliderCfg.GetData(CSSceneMgr.f_sCurFieldId);
                        List<string> lstSoldierName = CSRefreshSoldierAICfg.GetSolidersList(CSSceneMgr.f_sCurFieldId);

                        if (lstSoldierName == null)
                        {
                            lstSoldierName = new List<string>();
                        }

                        if (cfg != null)
                        {
                            string[] arrSoldierName = cfg.f_arrSolider;
                            if (arrSoldierName == null)
                            {
                                arrSoldierName = new string[0];
                            }
                            for (int uSoldiersNameNumber = 0; uSoldiersNameNumber < arrSoldierName.Length; uSoldiersNameNumber++)
                            {
                                if (!lstSoldierName.Contains(arrSoldierName[uSoldiersNameNumber]))
                                {
                                    lstSoldierName.Add(arrSoldierName[uSoldiersNameNumber]);
                                }
                            }
                        }
                        
                        List<string> lstSoldiersNameInSoldierRefresh = CSMatchMpRefreshSoliderCfg.GetSolidersList(CSSceneMgr.f_sCurFieldId);
                        if(lstSoldiersNameInSoldierRefresh != null)
                        {
                            for (int number = 0; number < lstSoldiersNameInSoldierRefresh.Count; number++)
                            {
                                // Names from this source are added without a duplicate check;
                                // duplicates are harmless because AddLoadCharacterPrefabNameList
                                // deduplicates the prefab names.
                                lstSoldierName.Add(lstSoldiersNameInSoldierRefresh[number]);
                            }
                        }
                        
                        // The hero string is split on commas, so "a,b" looks up two soldiers; an
                        // empty string skips the loop.
                        string sStrHero = I_Unity2Dll.RetClientDataInfo("上阵英雄");
                        lstLoadCharacterPrefabNameList = AddLoadCharacterPrefabNameList(lstLoadCharacterPrefabNameList, "采矿兵");

                        if (sStrHero.Length != 0)
                        {
                            string[] arrStr = sStrHero.Split(new char[] { ',' });
                            for (int uHeroNumber = 0; uHeroNumber < arrStr.Length; uHeroNumber++)
                            {
                                lstLoadCharacterPrefabNameList = 
                                    AddLoadCharacterPrefabNameList(lstLoadCharacterPrefabNameList, arrStr[uHeroNumber]);
                            }
                        }

                        if (lstSoldierName != null && lstSoldierName.Count > 0)
                        {
                            for (int number = 0; number < lstSoldierName.Count; number++)
                            {
                                lstLoadCharacterPrefabNameList = 
                                    AddLoadCharacterPrefabNameList(lstLoadCharacterPrefabNameList, lstSoldierName[number]);
                            }
                        }
                    }
                }
            }
            // This block and the switch run even when the field id is null. The default branch then
            // skips its Contains checks.
            List<CSBattleStartRefreshSoldierCfg> lstBattlestartRefreshSoldier = CSBattleStartRefreshSoldierCfg.GetData(CSSceneMgr.f_sCurFieldId);
            if (lstBattlestartRefreshSoldier != null)
            {
                int uCount = lstBattlestartRefreshSoldier.Count;
                for (int number = 0; number < uCount; number++)
                {
                    lstLoadCharacterPrefabNameList = AddLoadCharacterPrefabNameList
                        (lstLoadCharacterPrefabNameList, lstBattlestartRefreshSoldier[number].f_sSoldierName);
                }
            }
            List<string> lstSoldiersName = null;
            // A null field id falls into default, which stops before any Contains call.
            switch (CSSceneMgr.f_sCurFieldId)
            {
                case "battleShow":
                    lstSoldiersName = CSBattleShowMgr.f_lstBattleShowName;
                    // Every entry of every battle show name contributes its soldier.
                    for( int number = 0; number < lstSoldiersName.Count; number++)
                    {
                        List<CSBattleShowCfg> lstBattleShowData = CSBattleShowCfg.GetBattleShowData(lstSoldiersName[number]);
                        for (int uSoldierNumber = 0; uSoldierNumber < lstBattleShowData.Count; uSoldierNumber++)
                        {
                            lstLoadCharacterPrefabNameList = AddLoadCharacterPrefabNameList
                                (lstLoadCharacterPrefabNameList, lstBattleShowData[uSoldierNumber].f_sSoldierName);
                        }
                    }
                    break;
                case "pvp0":
                    string sSoldiers = CSPVPMgr.ms_sEnemyHero;
                    // The enemy hero string is comma-separated, one soldier name per piece.
                    string[] arrSoliders = sSoldiers.Split(new char[]{','});
                    for (int number = 0; number < arrSoliders.Length; number++)
                    {
                        lstLoadCharacterPrefabNameList = AddLoadCharacterPrefabNameList
                            (lstLoadCharacterPrefabNameList, arrSoliders[number]);
                    }
                    break;
                case "普通1_4":
                    lstLoadCharacterPrefabNameList = AddLoadCharacterPrefabNameList
                            (lstLoadCharacterPrefabNameList, "投石机");
                    break;
                 case "普通1_1":
                    List<CSBattleShowCfg> lstPrologueShowData = CSBattleShowCfg.GetBattleShowData("序幕兵");
                    for (int uSoldierNumber = 0; uSoldierNumber < lstPrologueShowData.Count; uSoldierNumber++)
                    {
                        lstLoadCharacterPrefabNameList = AddLoadCharacterPrefabNameList
                            (lstLoadCharacterPrefabNameList, lstPrologueShowData[uSoldierNumber].f_sSoldierName);
                    }
                    break;
                case "0_0":
                    CSBattleStrValueCfg data = CSBattleStrValueCfg.GetData("普通0_0");
                    string str = data.Value;
                    // Strips the first and last characters before splitting, so a value of "[a,b]"
                    // yields the soldiers "a" and "b".
                    str = str.Remove(0, 1);
                    str = str.Remove(str.Length - 1, 1);
                    string[] strarr = str.Split(new char[]{','});
                    for (int number = 0; number < strarr.Length; number++)
                    {
                        lstLoadCharacterPrefabNameList = AddLoadCharacterPrefabNameList
                            (lstLoadCharacterPrefabNameList, strarr[number]);
                    }
                    break;
                default:
                    if (CSSceneMgr.f_sCurFieldId == null)
                    {
                        break;
                    }
                    // Matched by substring and checked in order, so a field id containing both
                    // "threeMinutes" and "FightThreeHeadsDragon" only takes the first branch.
                    if (CSSceneMgr.f_sCurFieldId.Contains("threeMinutes"))
                    {
                        List<string> lstSolNames = CSThreeMinutes._sHeroNames;
                        for (int number = 0; number < lstSolNames.Count; number++)
                        {
                            lstLoadCharacterPrefabNameList = AddLoadCharacterPrefabNameList
                            (lstLoadCharacterPrefabNameList, lstSolNames[number]);
                        }
                    }else if(CSSceneMgr.f_sCurFieldId.Contains("FightThreeHeadsDragon")){
                        for (int number = 0; number < CSFightThreeHeadsDragonSoldierCfg.OnBattleSoldiers.Count; number++)
                        {
                            lstLoadCharacterPrefabNameList = AddLoadCharacterPrefabNameList
                            (lstLoadCharacterPrefabNameList, CSFightThreeHeadsDragonSoldierCfg.OnBattleSoldiers[number]);
                        }
                    }else if(CSSceneMgr.f_sCurFieldId.Contains("NewGamingType"))
                    {
                        lstLoadCharacterPrefabNameList = AddLoadCharacterPrefabNameList
                           (lstLoadCharacterPrefabNameList, "岩浆龙龟");
                    }
                    break;
            }
            // "英雄" is added for every field, whatever the earlier steps found.
            lstLoadCharacterPrefabNameList = AddLoadCharacterPrefabNameList
                            (lstLoadCharacterPrefabNameList, "英雄");
            return lstLoadCharacterPrefabNameList;
        }

        // 场景切换后，清理不属于即将切换后的场景需要的特效
        public static void ClearLoadedEffectPrefabData()
        {
            // Only rows listed for "battleScene" are examined, and a missing key makes the lookup
            // throw KeyNotFoundException. For each multi-level "特效" row already tracked, tracking
            // is dropped and its pool is polled and removed, so the next Load requests it again
            // and picks the path suffix for the complexity level in force then.
            string sPreLoadSceneName = "battleScene";
                

            int number = ms_dicScenePrefabData[sPreLoadSceneName].Count;
            for (int uEffectNumber = 0; uEffectNumber < number; uEffectNumber++)
            {
                string sName = ms_dicScenePrefabData[sPreLoadSceneName][uEffectNumber].m_sName;
                string sType = ms_dicScenePrefabData[sPreLoadSceneName][uEffectNumber].m_Type;
                bool bMultiLevel = ms_dicScenePrefabData[sPreLoadSceneName][uEffectNumber].m_bMultiLevel;
                if (sType.Contains("特效"))
                {
                    if (bMultiLevel)
                    {
                        // 清理预设数据列表
                        if (m_dicAlreadlyLoadPrefabName.ContainsKey(sName))
                        {
                            m_dicAlreadlyLoadPrefabName.Remove(sName);
                            m_lstAlreadlyLoadFile.Remove(sName);

                            var pool = CSPoolManager.f_instance.FindPrefabPool(sName);
                            if (pool != null)
                            {
                                pool.Poll();
                            }
                            CSPoolManager.f_instance.RemovePrefabPool(sName);
                        }
                    }
                }
            }
        }

        static public void Load(string fileName, string sPreLoadSceneName)
        {
            // Pools, the prefab manager and both tracking collections are reset before counting,
            // so every listed prefab is counted as new. sPreLoadSceneName must be a key of the
            // scene data, or the lookup below throws.
            GameLogic.Load.CSAssetBundleData.PreLoadSceneAseet();
            CSPoolManager.f_instance.OnPreLoadLevel();
            m_lstAlreadlyLoadFile.Clear();
            CSPrefabMgr.f_instance.ClearDicPrefabs();
            m_dicAlreadlyLoadPrefabName.Clear();
            m_sPreLoadSceneName = sPreLoadSceneName;
            m_bIsLoadPrefab = false;
            ms_bReadyInit = false;
            
            SCR_GameMain.SetPlatForm(sPreLoadSceneName);

            CLoadData es = new CLoadData();
            es.dictCharacterPrefabs = new Dictionary<string, CSCharacterPrefab>();
            es.dictEffectPrefabs = new Dictionary<string, GameObject>();
            es.dictModelShowPrefabs = new Dictionary<string, GameObject>();

            // Computed once and used by both loops below, so the count and the requests skip the
            // same "角色" rows.
            List<string> lstLoadCharacterPrefabNameList = GetLoadCharacterPrefabList(ms_dicScenePrefabData[sPreLoadSceneName]);

            //统计这次有多少个新预设需要载入
            es.uNewPrefabCount = 0;
            es.uLoadedCount = 0;
            // Counts each distinct name once. Example: five rows, two of them "角色" rows not in the
            // needed list, and one name repeated among the other three, gives uNewPrefabCount 2.
            for (int uEffectNumber = 0; uEffectNumber < ms_dicScenePrefabData[sPreLoadSceneName].Count; uEffectNumber++)
            {
                string sName = ms_dicScenePrefabData[sPreLoadSceneName][uEffectNumber].m_sName;
                string sType = ms_dicScenePrefabData[sPreLoadSceneName][uEffectNumber].m_Type;
                bool bMultiLevel = ms_dicScenePrefabData[sPreLoadSceneName][uEffectNumber].m_bMultiLevel;

                if (sType == "角色" && !lstLoadCharacterPrefabNameList.Contains(sName))
                {
                    continue;
                }

                if (!m_dicAlreadlyLoadPrefabName.ContainsKey(sName))
                {
                    m_dicAlreadlyLoadPrefabName[sName] = false;
                    es.uNewPrefabCount++;
                }
            }

            // The loading scene is entered before any request is issued; the target level is
            // loaded only after all callbacks finish.
            Application.LoadLevel("loadingScene");

            

            for (int uEffectNumber = 0; uEffectNumber < ms_dicScenePrefabData[sPreLoadSceneName].Count; uEffectNumber++)
            {
                string sResPath = ms_dicScenePrefabData[sPreLoadSceneName][uEffectNumber].m_sResPath;
                string sName = ms_dicScenePrefabData[sPreLoadSceneName][uEffectNumber].m_sName;
                string sType = ms_dicScenePrefabData[sPreLoadSceneName][uEffectNumber].m_Type;
                int iLimit = ms_dicScenePrefabData[sPreLoadSceneName][uEffectNumber].m_iLimit;
                string sChangeLimit = ms_dicScenePrefabData[sPreLoadSceneName][uEffectNumber].m_sChangeLimit;
                int uPreAlloc = ms_dicScenePrefabData[sPreLoadSceneName][uEffectNumber].m_uPreAlloc;
                bool bMultiLevel = ms_dicScenePrefabData[sPreLoadSceneName][uEffectNumber].m_bMultiLevel;
                // Low complexity appends "_Di" and middle appends "_Zhong"; any other level keeps
                // the base path, so "Fx/Hit" at low loads "Fx/Hit_Di".
                if (bMultiLevel && sType.Contains("特效")) // bMultiLevel表示是否有多级材质球，默认是没有，如果有，则按照多级材质球来加载
                {
                    if (CSMultiLevelMatEffect.f_CurEffectComplexLevel == EEffectComplexLevel.eECL_Low)
                    {
                        sResPath = sResPath + "_Di";
                    }
                    else if (CSMultiLevelMatEffect.f_CurEffectComplexLevel == EEffectComplexLevel.eECL_Middle)
                    {
                        sResPath = sResPath + "_Zhong";
                    }
				}
                

                // The callback captures the locals declared in this loop body, so each request
                // sees the values of its own row.
                SCR_ResourcesLoad.ResourcesLoadCallback ResourcesLoadCallback = delegate(UnityEngine.Object objPre)
                {
                    // Counted before any check, so a missing or broken prefab still counts toward
                    // completion.
                    es.uLoadedCount++;
                    if(objPre ==null || objPre.name == null || objPre.name == "")
                    {
                        Debug.Log("如果报错可能是:" + ms_LoadPath + "预设不存在，或者预设本身是出了什么问题");
                    }
                    // The cast fails for a non-null object that is not a GameObject. A null object
                    // skips registration, but it is still counted toward completion.
                    GameObject Pre = (GameObject)objPre;
                    if (Pre == null)
                    {
                        Debug.Log("找不到预设资源：" + sResPath);
                    }
                    // "角色" prefabs are only held for later registration, "特效" and "音效" go straight
                    // to the prefab manager, and any other type goes to AddPrefab, with "大头狗攻击替身",
                    // "选兵角色" and "基地" also held for AddEffect.
                    if (Pre != null && !m_lstAlreadlyLoadFile.Contains(sName))
                    {
                        m_lstAlreadlyLoadFile.Add(sName);
                        switch (sType)
                        {
                            case "角色":
                                es.dictCharacterPrefabs[sName] = new CSCharacterPrefab(Pre, uPreAlloc);
                                break;
                            case "特效":
                                CSPrefabMgr.f_instance.AddEffectPrefab(Pre, sName, iLimit, uPreAlloc, sChangeLimit);
                                CSEffectData.AddEffectData(new CSEffectData(sName));
                                break;
                            case "音效":
                                CSPrefabMgr.f_instance.AddAudioPrefab(Pre, sName, iLimit, uPreAlloc);
                                break;
                            default:
                                if (sType == "大头狗攻击替身")
                                {
                                    es.dictEffectPrefabs[sName] = Pre;
                                }
                                if (sType == "选兵角色")
                                {
                                    es.dictModelShowPrefabs[sName] = Pre;
                                }
                                if (sType == "基地")
                                {
                                    es.dictModelShowPrefabs[sName] = Pre;
                                }
                                CSPrefabMgr.f_instance.AddPrefab(Pre, sName, iLimit, uPreAlloc);
                                break;
                        }
                    }

                    // 统计已加载预设数目
                    if (es.uLoadedCount == es.uNewPrefabCount)
                    {
                        // 把老需要加载的影响，重新加入PrefabMgr
                        int number = 0;
                        ms_uDebugNum = 0;
                        // number runs across all three dictionaries: with one effect, two
                        // characters and no model shows, the total is 3 and ms_bAllAdd is set on
                        // the third call.
                        foreach (string sPrefabName in es.dictEffectPrefabs.Keys)
                        {
                            ++number;
                            ms_uDebugNum++;
                            ms_uAddEffectCount++;
                            if (number == es.dictEffectPrefabs.Count + es.dictCharacterPrefabs.Count
                                + es.dictModelShowPrefabs.Count)
                            {
                                ms_bAllAdd = true;
                            }
                            CSPrefabMgr.f_instance.AddEffect(es.dictEffectPrefabs[sPrefabName], sPrefabName, AddEffectCallBack);
                        }
                        foreach (string sPrefabName in es.dictCharacterPrefabs.Keys)
                        {
                            ++number;
                            ms_uDebugNum++;
                            ms_uAddEffectCount++;
                            if (number == es.dictEffectPrefabs.Count + es.dictCharacterPrefabs.Count
                                + es.dictModelShowPrefabs.Count)
                            {
                                ms_bAllAdd = true;
                            }
                            // Characters go through AddEffect and are also registered with their
                            // preAlloc through AddCharacterPrefab.
                            CSPrefabMgr.f_instance.AddEffect(es.dictCharacterPrefabs[sPrefabName].f_gameObject, sPrefabName, AddEffectCallBack);
                            CSPrefabMgr.f_instance.AddCharacterPrefab(es.dictCharacterPrefabs[sPrefabName].f_gameObject, sPrefabName, es.dictCharacterPrefabs[sPrefabName].f_uPreAlloc);
                        }
                        foreach (string sPrefabName in es.dictModelShowPrefabs.Keys)
                        {
                            ++number;
                            ms_uDebugNum++;
                            ms_uAddEffectCount++;
                            if (number == es.dictEffectPrefabs.Count + es.dictCharacterPrefabs.Count
                                + es.dictModelShowPrefabs.Count)
                            {
                                ms_bAllAdd = true;
                            }
                            CSPrefabMgr.f_instance.AddEffect(es.dictModelShowPrefabs[sPrefabName], sPrefabName, AddEffectCallBack);
                        }
                        // With nothing held back, no AddEffectCallBack will arrive, so the level
                        // is loaded here instead.
                        if (number <= 0)
                        {
                            //如果都没数据
                            CSSceneMgr.LoadLevel(m_sPreLoadSceneName);
                        }
                    }
                };
                if (sType != "角色" || lstLoadCharacterPrefabNameList.Contains(sName))
                {
                    if (!m_dicAlreadlyLoadPrefabName.ContainsKey(sName) || !m_dicAlreadlyLoadPrefabName[sName])
                    {
                        m_bIsLoadPrefab = true;
                        m_dicAlreadlyLoadPrefabName[sName] = true;
                        ms_LoadPath = sResPath;
                        SCR_ResourcesLoad.ResourcesLoad(ResourcesLoadCallback, sResPath, typeof(GameObject));
                    }
                }
            }

            // No request was issued, for example because every listed name was already in flight,
            // so no callback will switch level.
            if (!m_bIsLoadPrefab)
            {
                CSSceneMgr.LoadLevel(m_sPreLoadSceneName);
            }
        }

        /// <summary>
        /// Switches level only when the outstanding count is zero or below, all calls of the pass
        /// have been issued, SCR_GameMain.f_instance exists and the switch has not already
        /// happened. Otherwise nothing is done and the flags stay as they are.
        /// </summary>
        static void AddEffectCallBack()
        {
            ms_uAddEffectCount--;
            if (ms_uAddEffectCount <= 0 && ms_bAllAdd)
            {
                if (SCR_GameMain.f_instance != null && !ms_bReadyInit)
                {
                    ms_bAllAdd = false;
                    ms_bReadyInit = true;

                    CSSceneMgr.LoadLevel(m_sPreLoadSceneName);
                }
            }
        }

        public static string f_sPreLoadSceneName
        {
            get { return m_sPreLoadSceneName; }
        }

        /// <summary>
        /// Logs the counters and flags that gate the final level switch, to show why a load did not
        /// reach the target scene.
        /// </summary>
        public static void DebugLoadFaildMsg()
        {
            Debug.Log("ms_uAddEffectCount:" + ms_uAddEffectCount);
            Debug.Log("ms_bAllAdd:" + ms_bAllAdd);
            Debug.Log("m_bIsLoadPrefab:" + m_bIsLoadPrefab);
            Debug.Log("ms_uDebugNum:" + ms_uDebugNum);
            Debug.Log("SCR_GameMain.f_instance:" + SCR_GameMain.f_instance);
            Debug.Log("ms_bReadyInit:" + ms_bReadyInit);
        }
    }
}
