/*
 * Runs the tutorial guide flow, driven by named UI events. Init builds a table from event names to
 * ordered guide entries, from fixed entries and from rows in CSGuideCfg. Callers register one
 * callback per guide name. TriggerEvent starts the first pending guide whose prerequisites pass,
 * and stores its name in m_sCurGuide or m_sTriggerCurGuide. CanFinishGuide then flags it and
 * queues it, and FinishedGuide saves the queue through I_Unity2Dll. ResetCanFinishGuide rolls back
 * queued entries. All state is static, so every caller in the process shares it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.Common;

public class SCR_GuideMgr : MonoBehaviour
{
    public const string EVENT_ENTER_MAINLINESCENE = "主界面";
    public const string EVENT_ENTER_LEVELPANEL = "选关界面";
    public const string EVENT_ENTER_SELECT_HEROPANEL = "选兵界面";
    public const string EVENT_ENTER_SALVAGEPANEL = "打捞界面";
    public const string EVENT_ENTER_BATTLE = "战斗界面";
    public const string EVENT_RESTTIME = "中场触发休息";
    public const string EVENT_BATTLEEFFECT = "战斗触发指引";
    public const string EVENT_EXIT = "退回主界面";
    public const string EVENT_HEROCONTROLL = "英雄控制触发指引";
    public const string EVENT_STONEUNLOCKHERO = "灵魂石解锁英雄指引";
    
    public const string GUIDE_MAINLINE_ZERO = "主线0";
    public const string GUIDE_MAINLINE = "普通1_1";
    public const string GUIDE_MAINLINE_TWO = "普通1_2";
    public const string GUIDE_MAINLINE_THREE = "普通1_3";
    public const string GUIDE_MAINLINE_FOUR = "普通1_4";
    public const string GUIDE_MAINLINE_TWOONE = "普通2_1";
    public const string GUIDE_SELECTCHAPTER_ONE = "选择第一章";
    public const string GUIDE_HERO = "穿装备";
    public const string GUIDE_EXIT_EXITTOMAINLINE = "退回主界面";
    public const string GUIDE_LEVEL_FIRSTEXIT = "退出普通1_1";
    public const string GUIDE_LEVEL_FIRSTENTER = "进入普通1_1";
    public const string GUIDE_LEVEL_SECONDENTER = "进入普通1_2";
    public const string GUIDE_LEVEL_THIRDENTER = "进入普通1_3";
    public const string GUIDE_LEVEL_FIFTHENTER = "进入普通1_5";
    public const string GUIDE_LEVEL_THIRDEXIT = "1-3回到主菜单";
    public const string GUIDE_LEVEL_FIFTHEXIT = "退回主界面加成就";
    public const string GUIDE_BATTLE_SEVENEXIT = "退出主界面生星";
    public const string GUIDE_LEVEL_SIXTEEN = "进入普通1_4";
    public const string GUIDE_LEVEL_ADVANCE = "进阶1";
    public const string GUIDE_LEVEL_HEROPRE = "退回主界面穿装备";
    public const string GUIDE_PROLOGUE_HERO1 = "普通1_1士兵展示";
    public const string GUIDE_PROLOGUE_HERO2 = "普通1_1士兵上阵";
    public const string GUIDE_SECOND_HERO1 = "普通1_2士兵展示";
    public const string GUIDE_SECOND_HERO2 = "普通1_2士兵上阵";
    public const string GUIDE_LIMITTIME_HERO1 = "限时杀敌士兵展示";
    public const string GUIDE_LIMITTIME_HERO2 = "限时杀敌士兵上阵";
    public const string GUIDE_THIRD_HERO1 = "普通1_3士兵展示";
    public const string GUIDE_THIRD_HERO2 = "普通1_3士兵上阵";
    public const string GUIDE_PROLOGUE_HERO3 = "序幕上阵兵3";
    public const string GUIDE_TECH = "星星商店1";
    public const string GUIDE_USEEXPITEMPRE = "退回主界面英雄升级";
    public const string GUIDE_USEEXPITEM = "英雄升级";
    public const string GUIDE_SALVAGE = "进入打捞";
    public const string GUIDE_ADD_Diamond = "打捞加钻石";
    public const string GUIDE_SALVAGE_SECOND = "开始打捞";
    public const string GUIDE_SALVAGE_THIRD = "确认打捞";
    public const string GUIDE_BATTLE_ZERO = "0_0战斗";
    public const string GUIDE_BATTLE_ONE = "普通1_1战斗";
    public const string GUIDE_BATTLE_TWO = "普通1_2战斗";
    public const string GUIDE_BATTLE_THREEMINUTES = "限时杀敌简单战斗";
    public const string GUIDE_SALVAGE_END = "退出打捞";
    public const string GUIDE_LIMITTIMEFIGHT_ENTER = "进入限时杀敌";
    public const string GUIDE_FIGHTGOLDHILL_ENTER = "进入打金山";
    public const string GUIDE_FIGHTBOSS_ENTER = "进入BOSS战";
    public const string GUIDE_TWOCARD = "大丰收";
    public const string GUIDE_DAY_MISSION = "每日任务";
    public const string GUIDE_SKILL_UPGRADE = "英雄技能升级";
    public const string GUIDE_ELITE_CHAPTER = "精英关";
    public const string GUIDE_UPGRADE_EUIPMENT = "升级穿装备";
    public const string GUIDE_PVP_ENTER = "进入PVP";
    public const string GUIDE_ACHI = "加成就";
    public const string GUIDE_HEROSTAR = "升星";
    public const string GUIDE_RESTTIME = "中场休息";
    public const string GUIDE_HEROADVANCE = "进阶3";
    public const string GUIDE_BATTLEUPGRADE = "基地升级";
    public const string GUIDE_HEROCONTROLGUIDE = "英雄控制指引";
    public const string GUIDE_STONE_UNLOCK = "灵魂石解锁";

    /// <summary>
    /// Name of the guide started by a screen event; empty when none is running. CanFinishGuide
    /// reads it and then clears it.
    /// </summary>
    public static string m_sCurGuide = "";
    /// <summary>
    /// Holds the guide started by the rest-time, battle-effect or hero-control events, kept apart
    /// from m_sCurGuide.
    /// </summary>
    public static string m_sTriggerCurGuide = "";

    /// <summary>
    /// Callback per guide name; TriggerEvent starts a guide only if its name has an entry here.
    /// </summary>
    private static Dictionary<string, GuideDelegate> m_dictGuide = new Dictionary<string, GuideDelegate>();
    /// <summary>
    /// Event name to its guide entries in trigger order; entries earlier in a list are tried first.
    /// </summary>
    private static Dictionary<string, List<CSGuideDataCfg>> m_dictTriggerGuide = new Dictionary<string, List<CSGuideDataCfg>>();
    private static List<string> battleGuideNameList = new List<string>();

    /// <summary>
    /// Guides flagged finishable but not yet saved, in the order they were flagged;
    /// ResetCanFinishGuide indexes into it.
    /// </summary>
    private static List<string> m_lstCanFinishGuide = new List<string>();

    /// <summary>
    /// Master switch: while false, TriggerEvent returns at once and starts no guide.
    /// </summary>
    public static bool m_bGuideState = false;

    /// <summary>
    /// Empties all tables before calling Init. Init uses Dictionary.Add, which would throw on keys
    /// left over from the previous build.
    /// </summary>
    public static void ClearGuideInfo()
    {
        m_dictGuide.Clear();
        m_dictTriggerGuide.Clear();
        battleGuideNameList.Clear();
        m_lstCanFinishGuide.Clear();
        m_sCurGuide = "";
        m_sTriggerCurGuide = "";
        SCR_Demo2SceneObj.ms_bIsOpenHeroGuide = false;
        Init();
    }

    public static List<string> BattleGuideNameList
    {
        get { return battleGuideNameList; }
    }

    private void Start()
    {
        Init();
    }

    /// <summary>
    /// Each config row's event name must be one of the ten keys added here, or the lookup below
    /// throws. Init also requires an empty table.
    /// </summary>
    private static void Init()
    {
        
        m_dictTriggerGuide.Add(EVENT_ENTER_MAINLINESCENE, new List<CSGuideDataCfg>());
        m_dictTriggerGuide.Add(EVENT_ENTER_LEVELPANEL, new List<CSGuideDataCfg>());
        m_dictTriggerGuide.Add(EVENT_ENTER_SELECT_HEROPANEL, new List<CSGuideDataCfg>());
        m_dictTriggerGuide.Add(EVENT_ENTER_SALVAGEPANEL, new List<CSGuideDataCfg>());
        m_dictTriggerGuide.Add(EVENT_RESTTIME, new List<CSGuideDataCfg>());
        m_dictTriggerGuide.Add(EVENT_ENTER_BATTLE, new List<CSGuideDataCfg>());
        m_dictTriggerGuide.Add(EVENT_EXIT, new List<CSGuideDataCfg>());
        m_dictTriggerGuide.Add(EVENT_BATTLEEFFECT, new List<CSGuideDataCfg>());
        m_dictTriggerGuide.Add(EVENT_HEROCONTROLL, new List<CSGuideDataCfg>());
        m_dictTriggerGuide.Add(EVENT_STONEUNLOCKHERO, new List<CSGuideDataCfg>());
        //static data
        m_dictTriggerGuide[EVENT_RESTTIME].Add(new CSGuideDataCfg(GUIDE_RESTTIME));
        m_dictTriggerGuide[EVENT_EXIT].Add(new CSGuideDataCfg(EVENT_EXIT));
        m_dictTriggerGuide[EVENT_BATTLEEFFECT].Add(new CSGuideDataCfg(GUIDE_BATTLEUPGRADE));
        m_dictTriggerGuide[EVENT_STONEUNLOCKHERO].Add(new CSGuideDataCfg(GUIDE_STONE_UNLOCK));
        m_dictTriggerGuide[EVENT_HEROCONTROLL].Add(new CSGuideDataCfg(GUIDE_HEROCONTROLGUIDE));

        //data
        for (int i= 0; i< CSGuideCfg.DictTextData.Count;i++)
        {
            // The first config row gets no predecessor, so its CheckGuide never waits on another
            // guide. Every later row is chained to its f_sPreGuideName.
            if(i ==0)
            {
                m_dictTriggerGuide[CSGuideCfg.DictTextData[i].f_sEventName].Add(new CSGuideDataCfg(CSGuideCfg.DictTextData[i].f_sGuideName));
            }
            else
            {
                m_dictTriggerGuide[CSGuideCfg.DictTextData[i].f_sEventName].Add(new CSGuideDataCfg(CSGuideCfg.DictTextData[i].f_sGuideName, CSGuideCfg.DictTextData[i].f_sPreGuideName));
            }
            // Guides under the battle event are also listed by name, in config order, for the
            // BattleGuideNameList property.
            if(CSGuideCfg.DictTextData[i].f_sEventName == EVENT_ENTER_BATTLE)
            {
                battleGuideNameList.Add(CSGuideCfg.DictTextData[i].f_sGuideName);
            }
        }
    }

    /// <summary>
    /// Registering the same name again replaces the earlier callback.
    /// </summary>
    public static void RegisterGuide(string sGuideName, GuideDelegate func)
    {
        m_dictGuide[sGuideName] = func;
    }

    public static void UnRegisterGuide(string sGuideName)
    {
        m_dictGuide.Remove(sGuideName);
    }

    /// <summary>
    /// Saves every queued guide through I_Unity2Dll.SaveFirstFinish, then empties the queue.
    /// </summary>
    public static void FinishedGuide()
    {
        for (int i = 0; i < m_lstCanFinishGuide.Count; i++)
        {
            I_Unity2Dll.SaveFirstFinish(m_lstCanFinishGuide[i]);
        }
        m_lstCanFinishGuide.Clear();
    }

    public static void FinishedGuide(string sGuideName)
    {
        I_Unity2Dll.SaveFirstFinish(sGuideName);
    }

    /// <summary>
    /// Looks up the entry for m_sCurGuide and flags it finishable in memory. It appends the name to
    /// the save queue and clears m_sCurGuide. It does nothing when no guide is current, or when the
    /// name matches no entry.
    /// </summary>
    public static void CanFinishGuide()
    {
        
        foreach (KeyValuePair<string, List<CSGuideDataCfg>> pair in m_dictTriggerGuide)
        {
            for (int i = 0; i < pair.Value.Count; i++)
            {
                if(m_sCurGuide == "")
                {
                    return;
                }
                if (m_sCurGuide == pair.Value[i].f_sGuideName)
                {
                    pair.Value[i].f_bCanFinish = true;
                    m_lstCanFinishGuide.Add(m_sCurGuide);
                    m_sCurGuide = "";
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Keeps the first uStartIndex queued names and clears the finishable flag of the rest, whose
    /// names leave the queue. Example: with queue [A,B,C,D] and uStartIndex 2, C and D are
    /// unflagged and the queue becomes [A,B]. An index past the queue length throws.
    /// </summary>
    public static void ResetCanFinishGuide(int uStartIndex)
    {
        List<string> lstNoChangeGuide = new List<string>();
        for (int i = 0; i < uStartIndex; i++)
        {
            lstNoChangeGuide.Add(m_lstCanFinishGuide[i]);
        }
        for (int i = uStartIndex; i < m_lstCanFinishGuide.Count; i++)
        {
            bool bReturn = false;
            foreach (KeyValuePair<string, List<CSGuideDataCfg>> pair in m_dictTriggerGuide)
            {
                for (int j = 0; j < pair.Value.Count; j++)
                {
                    // An empty queued name ends the method here, before the queue is rebuilt.
                    if (m_lstCanFinishGuide[i] == "")
                    {
                        return;
                    }
                    if (m_lstCanFinishGuide[i] == pair.Value[j].f_sGuideName)
                    {
                        pair.Value[j].f_bCanFinish = false;
                        bReturn = true;
                        break;
                    }
                }
                if(bReturn)
                {
                    break;
                }
            }
        }
        m_lstCanFinishGuide.Clear();
        for (int i = 0; i < lstNoChangeGuide.Count; i++)
        {
            m_lstCanFinishGuide.Add(lstNoChangeGuide[i]);
        }
    }

    /// <summary>
    /// Returns the flag of the first entry with this name across all event lists; unknown names
    /// give false.
    /// </summary>
    public static bool IsCanFinishGuide(string sGuideName)
    {
        foreach (KeyValuePair<string, List<CSGuideDataCfg>> pair in m_dictTriggerGuide)
        {
            for (int i = 0; i < pair.Value.Count; i++)
            {
                if (sGuideName == pair.Value[i].f_sGuideName)
                {
                    return pair.Value[i].f_bCanFinish;
                }
            }
        }
        return false;
    }
    public static void DestroyGuideMark()
    {
        CSWireFrame.DestroyWireFrame();
        I_Unity2Dll.DestroyCommunicationWnd();
    }

    /// <summary>
    /// Scans the event's list in order for the first guide that is unfinished, or is the exit
    /// guide. The exit guide is tried even when it was saved as finished. Guides already flagged
    /// finishable are skipped. The first candidate that fails CheckGuide or has no callback stops
    /// the whole scan, so later guides wait.
    /// </summary>
    public static void TriggerEvent(string sEventName)
    {
        if(!m_bGuideState)
        {
            return;
        }
        if (m_dictTriggerGuide.ContainsKey(sEventName))
        {
            List<CSGuideDataCfg> list = m_dictTriggerGuide[sEventName];
            for (int i = 0; i < list.Count; i++)
            {
                if (!I_Unity2Dll.CheckFinished(list[i].f_sGuideName) || list[i].f_sGuideName == EVENT_EXIT)
                {
                    if(list[i].f_bCanFinish)
                    {
                        continue;
                    }

                    if (!list[i].CheckGuide() || !m_dictGuide.ContainsKey(list[i].f_sGuideName))
                    {
                        return;
                    }
                    // Guides raised inside battle are stored in m_sTriggerCurGuide, so they do not
                    // displace the screen guide that CanFinishGuide will close.
                    switch (sEventName)
                    {
                        case EVENT_RESTTIME:
                        case EVENT_BATTLEEFFECT:
                        case EVENT_HEROCONTROLL:
                            m_sTriggerCurGuide = list[i].f_sGuideName;
                            break;
                        default:
                            m_sCurGuide = list[i].f_sGuideName;
                            break;
                    }
                    Debug.Log("TriggerEvent:" + m_sCurGuide);
                    // The callback receives m_sCurGuide, not the name that was just triggered.
                    m_dictGuide[list[i].f_sGuideName](m_sCurGuide);
                    return;
                }
            }
        }
    }
	
	/// <summary>
	/// True until the main-line guide has been saved as finished.
	/// </summary>
	public static bool FirstClickMainLineBtn()
	{
		if(!I_Unity2Dll.CheckFinished(GUIDE_MAINLINE))
		{
			return true;
		}
		return false;
	}
	
	public static void CreateTemporaryGuideTip()
	{
	}

    /// <summary>
    /// Runs once after returning from battle: the flag is cleared before any event fires.
    /// GUIDE_EXIT_EXITTOMAINLINE holds the same string as EVENT_EXIT, so it fires the exit list.
    /// </summary>
    public static void GuideFromBattle()
    {
        if (CSGuideCfg._bIsFromBattle)
        {
            CSGuideCfg._bIsFromBattle = false;
            if (CSGuideCfg._bIsGuideBack)
            {
                TriggerEvent(GUIDE_EXIT_EXITTOMAINLINE);
                CSGuideCfg._bIsGuideBack = false;
            }
            else
            {
                TriggerEvent(EVENT_ENTER_LEVELPANEL);
            }
        }
        CreateGuide();
    }

    /// <summary>
    /// Chapter-select guides and stages 1_2 to 1_4 highlight chapter 1, and stage 2_1 highlights
    /// chapter 2. DeleteBgCollider runs in every case.
    /// </summary>
    public static void CreateGuide()
    {
        switch (m_sCurGuide)
        {

            case GUIDE_SELECTCHAPTER_ONE:
            case GUIDE_MAINLINE_TWO:
            case GUIDE_MAINLINE_THREE:
            case GUIDE_MAINLINE_FOUR:
                SCR_TournamentChapMgr.f_instance.CreateSelectChapterWireFrame(1);
                break;
            case GUIDE_MAINLINE_TWOONE:
                SCR_TournamentChapMgr.f_instance.CreateSelectChapterWireFrame(2);
                break;
            default:
                break;
        }
        SCR_TournamentChapMgr.f_instance.DeleteBgCollider();
    }

    /// <summary>
    /// Spawns the prefab under the object tagged UIRoot and destroys it after fTime seconds. A
    /// missing UIRoot tag would throw here.
    /// </summary>
    public static void CreateBgCollider(float fTime)
    {
        GameObject go = CSPrefabMgr.CreateGameObject("DebugToolBackground");
        go.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
        UnityEngine.Object.Destroy(go, fTime);
    }
}

/// <summary>
/// One guide's prerequisites and its in-memory finishable flag. The flag is set only through
/// SCR_GuideMgr and is never saved.
/// </summary>
class CSGuideDataCfg
{
    string[] m_arrNeedFinish;
    string[] m_arrNotFinish;
    string m_sGuideName;
    string m_sPreGuideName;
    bool m_bCanFinish;
    public CSGuideDataCfg(string sGuideName, string sPreGuideName = null, string[] arrNeedFinish = null, string[] arrNotFinish = null)
    {
        m_sGuideName = sGuideName;
        m_sPreGuideName = sPreGuideName;
        m_arrNeedFinish = arrNeedFinish;
        m_arrNotFinish = arrNotFinish;
        m_bCanFinish = false;
    }

    public bool CheckGuide()
    {
        // A predecessor counts as done if it is saved as finished, or flagged finishable but not
        // yet saved. This lets guides chain before FinishedGuide runs.
        if ((m_sPreGuideName != null) && (!I_Unity2Dll.CheckFinished(m_sPreGuideName)) && !SCR_GuideMgr.IsCanFinishGuide(m_sPreGuideName))
        {
            return false;
        }
        // Any guide in the not-finish list that is already finished blocks this guide. Every guide
        // in the need-finish list must be finished. Null lists are ignored.
        if (m_arrNotFinish != null)
        {
            for (int i = 0; i < m_arrNotFinish.Length; i++)
            {
                if (I_Unity2Dll.CheckFinished(m_arrNotFinish[i]))
                {
                    return false;
                }
            }
        }

        if (m_arrNeedFinish != null)
        {
            for (int i = 0; i < m_arrNeedFinish.Length; i++)
            {
                if (!I_Unity2Dll.CheckFinished(m_arrNeedFinish[i]))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Marks each guide in the not-finish list as finished, so each one would then block this guide
    /// in CheckGuide.
    /// </summary>
    public void SaveFirst()
    {
        if (m_arrNotFinish != null)
        {
            for (int i = 0; i < m_arrNotFinish.Length; i++)
            {
                I_Unity2Dll.SaveFirstFinish(m_arrNotFinish[i]);
            }
        }
    }

    public string f_sGuideName
    {
        get { return m_sGuideName; }
    }


    public bool f_bCanFinish
    {
        get { return m_bCanFinish; }
        set
        {
            m_bCanFinish = value;
        }
    }
}
