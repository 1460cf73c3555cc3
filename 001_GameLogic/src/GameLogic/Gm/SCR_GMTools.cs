/*
 * Draws an in-game IMGUI GM panel and a battle-log window, and shows them only while CSGacConfig
 * enables them and the debug tool is open. Update toggles test mode and related debug flags when
 * any key or mouse button is held for over four seconds. In test mode, OnGUI shows a GM button
 * that opens the panel. Inside the panel, a category button stores its index in toolbarint, the
 * text field supplies the argument, and the confirm button dispatches on that index to game-side
 * GM calls. Other code calls the static SetBattleEvent and SetGMRetMsg to feed the battle log and
 * the result overlay through shared static fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene;
using GameLogic.Item;
using GameLogic.UI;
using GameLogic.UI.Demo2Scene.Fort;
using GameLogic.Rpc;
using GameLogic.Framework;
using GameLogic.Common;
using GameLogic.Map;
using GameLogic.Scene.BattleScene.Activities;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.UI.Activities;
using GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers;

namespace GameLogic.Gm
{
    public class SCR_GMTools : MonoBehaviour
    {
        /// <summary>
        /// The attacker, sufferer, damage and current HP fields hold the values from the latest
        /// SetBattleEvent call that was recorded.
        /// </summary>
        static public string m_sAttackerName;
        static public string m_sSuffererName;
        static public float m_uDamage;
        static public float m_sSufferHP;
        static public float m_sSufferMaxHP;
        /// <summary>
        /// Index of the category button clicked last. It selects both the switch case the confirm
        /// button runs and the hint text taken from m_GMDes. It stays 0 until a button is clicked.
        /// </summary>
        int toolbarint;
        /// <summary>
        /// The index of each label must match the case number in DoMyWindow and the entry at the
        /// same index in m_GMDes; there are 24 of each.
        /// </summary>
        string[] toolbarString = new string[]{
            "通关章节",
            "增加星数",
            "增加魔法值",
            "增加物品",
            "增加英雄",
            "增加积分",
            "开启连续出兵",
            "清除CD",
            "关闭指引",
            "策划加兵",
            "显示敌方数值",
            "加玩家经验",
            "一键NB",
            "基地升到满级",
            "测试按钮",
            "魔法值上限",
            "取消PVP限制",
            "切换出兵方式",
            "KO",
            "脉冲回复魔法值",
			"取消落球限制",
			"加技能点",
            "加速",
            "取消玩法限制",
        };


        //游戏说明
        string[] m_GMDes = new string[]{
            "通关章节GM:填写所要通关的章节和章节类型。 0-主线普通， 1-主线精英， 不填就默认所有类型都开启。例如1,1 开启精英的第一章" , 
            "增加星星总数" , 
            "增加魔法值：(在游戏运行场景使用，如果在进入游戏场景前使用则第一次进入游戏场景直接增加魔法值。)" , 
            "增加物品：输入所要增加物品的名字和数量用“，”隔开，例如：1级宝石，5则是增加1级宝石5个,如果想一起输入多条用@分割，例如：1级宝石,2@2级方便面,1" , 
            "增加英雄：一键添加所有英雄输入“all”或者0，否则输入要添加的英雄名，多个英雄用@分隔。例如：大象@胖火枪（注：已有的英雄不能通过GM添加，也不会自动转化成灵魂石，如果需要添加灵魂石，请通过添加物品的方式添加）" , 
            "增加积分:积分现在分为三种，1,金币，2，钻石，3，体力值。使用方法：积分类型加数量，例如想要加1000金币，则输入1,1000，支持多条添加，用@分割" , 
            "开启连续出兵:开启后点击按钮持续出兵，再次点击按钮关闭持续出兵" , 
            "清除CD:清除招兵和技能按钮的CD" , 
            "关闭指引" , 
            "策划摆兵用" , 
            "显示敌方魔法值,战斗场景内起作用" , 
            "加玩家经验 参数整数" , 
            "NB懂么？都不带花钱的!直接点确定" , 
            "基地升到满级",
            "测试啦" , 
            "增加魔法值上限，直接点确定" , 
            "取消PVP限制" , 
            "出兵点位置修改" , 
            "瞬间胜利" , 
            "脉冲回复魔法值" , 
			"取消落球限制" , 
            "添加技能点" , 
            "加速" , 
            "取消玩法限制"
        };

        /// <summary>
        /// m_buttonData holds each label's click result from the latest GUI pass. m_VecbuttonData
        /// holds each label's grid cell (x column, y row), filled once in Awake.
        /// </summary>
        static Dictionary<String, bool> m_buttonData = new Dictionary<string, bool>();
        static Dictionary<String, Vector2> m_VecbuttonData = new Dictionary<string, Vector2>();

        /// <summary>
        /// Text of the result overlay; SetGMRetMsg appends to it while the overlay is visible.
        /// </summary>
        static string m_sGmRetMsg = "";

        /// <summary>
        /// stringtoxiugai is the full text shown in the battle-log area, rebuilt from lstTest on
        /// each event; stringto is the newest single line.
        /// </summary>
        static string stringtoxiugai = "";
        static string stringto = "";

        /// <summary>
        /// Argument typed into the panel's field. Each case either passes it on as raw text or
        /// parses it itself.
        /// </summary>
        string stringToEdit = "0";
        static bool m_bIsShowRetMsg = false;


        static public float hp1 = 0;
        static public float hp2 = 0;
        static public float verticalValue = 15;
        float Width = Screen.width;
        float Heigh = Screen.height;
        /// <summary>
        /// Screen.width / 50 is integer division before the float conversion, so a 1920-pixel-wide
        /// screen gives a grid unit of 38, not 38.4.
        /// </summary>
        float m_fWidth = Screen.width / 50;
        float m_fHeigh = Screen.height / 50;
        Rect windowRect = new Rect(Screen.width / 10, Screen.height / 5, Screen.width * 4 / 5, Screen.height * 4 / 5);
        Rect windowRecto = new Rect(Screen.width / 10, Screen.height / 5, Screen.width * 4 / 5, Screen.height * 4 / 5);
        /// <summary>
        /// m_bIsOpenGM shows the GM window and m_bIsOpenBattleInfor the log window. m_bIsCalculate
        /// marks a key hold being timed. m_bIsOpenTestMode and m_bIsOpenBattleInformation show the
        /// entry buttons. m_bbeginBattleInformation lets SetBattleEvent record.
        /// </summary>
        static bool m_bIsOpenGM = false;
        static bool m_bIsOpenBattleInfor = false;
        static bool m_bIsCalculate = false;
        static bool m_bIsOpenTestMode = false;
        static bool m_bIsOpenBattleInformation = false;
        static bool m_bbeginBattleInformation = false;
        /// <summary>
        /// Log lines in arrival order; SetBattleEvent keeps the list at 100 lines or fewer.
        /// </summary>
        static List<string> lstTest = new List<string>();
        /// <summary>
        /// Start time and latest time of the current continuous hold, compared in Update.
        /// </summary>
        static float m_fBeagintime = 0.0f;
        static float m_fEndtime = 0.0f;
        public static bool f_bIsOpenTestMode
        {
            get
            {
                return m_bIsOpenTestMode;
            }
        }
        public static bool f_bIsOpenGM
        {
            get
            {
                return m_bIsOpenGM;
            }
            set
            {
                m_bIsOpenGM = value;
            }
        }

        /// <summary>
        /// Set in Awake so static callers can reach the GameObject that carries the tool.
        /// </summary>
        private static GameObject ms_MainObject;
        public static GameObject f_MainObject
        {
            get
            {
                return ms_MainObject;
            }
        }
        
        void Awake()
        {
            ms_MainObject = gameObject;

            // Lays the buttons out on a four-column grid: index i goes to column i % 4 and row i /
            // 4. Index 5 lands in column 1, row 1, and the 24 labels fill rows 0 to 5.
            for (int i = 0; i < toolbarString.Length; i++)
            {

                Vector2 v2 = new Vector2();

                v2.x = (i) % 4;
                v2.y = (i) / 4;

                m_VecbuttonData[toolbarString[i]] = v2;
            }
        }

        void Start()
        {

        }

        private void Update()
        {
            // Input.anyKey is true while any key or mouse button is held. Releasing everything
            // resets the timer through the else branch.
            if (Input.anyKey)
            {
                // Only the first frame of a hold records the start time, so the difference below
                // keeps growing for as long as the hold lasts.
                if (!m_bIsCalculate)
                {
                    m_fBeagintime = Time.time;
                }
                m_bIsCalculate = true;

                m_fEndtime = Time.time;

                //持续按键超过4秒则切换测试模式
                if ((m_fEndtime - m_fBeagintime) > 4)
                {
                    // Clearing the flag restarts timing on the next frame. A hold of about 9
                    // seconds therefore toggles at roughly 4 and 8 seconds, which leaves every
                    // mode as it was.
                    m_bIsCalculate = false;

                    // Each flag is inverted rather than set, so one long hold switches the debug
                    // button, test mode, battle-log entry button, tools camera and gas error
                    // button together.
                    SCR_DebugToolButton.f_bIsShowDebugButton = !SCR_DebugToolButton.f_bIsShowDebugButton;
                    m_bIsOpenTestMode = !m_bIsOpenTestMode;
                    m_bIsOpenBattleInformation = !m_bIsOpenBattleInformation;

                    //显示摄像机
                    CSDll2Unity.SetToolsCameraAlive(m_bIsOpenTestMode);

                    SCR_GasErrorMsg.f_bIsShowGasErrorMsgButton = !SCR_GasErrorMsg.f_bIsShowGasErrorMsgButton;
                }
            }
            else
            { m_bIsCalculate = false; }
        }

        /// <summary>
        /// Runs on every GUI pass, so the grid unit and both window rects follow the current screen
        /// size.
        /// </summary>
        void Init()
        {
            m_fWidth = Screen.width / 50;
            m_fHeigh = Screen.height / 50;
            windowRect = new Rect(Screen.width / 10, Screen.height / 5, Screen.width * 4 / 5, Screen.height * 4 / 5);
            windowRecto = new Rect(Screen.width / 10, Screen.height / 5, Screen.width * 4 / 5, Screen.height * 4 / 5);
        }
        bool bolNum(string str)
        {
            for (int i = 0; i < str.Length; i++)
            {
                byte bt = System.Convert.ToByte(str[i]);
                if (bt < 48 || bt > 57)
                    return false;
            }
            return true;
        }

        bool m_bIsShowDes = false;
        void DoMyWindow(int num)
        {
            // GUI.skin is shared, and the hint and result overlays below turn richText and
            // wordWrap on. Both are switched off again at the start of every pass, before the grid
            // is drawn.
            GUI.skin.button.richText = false;
            GUI.skin.button.wordWrap = false;
            // Integer math gives a font size of 57 on a 1920-pixel-wide screen.
            GUI.skin.button.fontSize = 30 * Screen.width / 1000;
            for (int i = 0; i < toolbarString.Length; i++)
            {
                // GUI.Button returns true only in the pass where it is clicked, so toolbarint
                // keeps the last clicked index afterwards. Each button is placed one unit in plus
                // 8.5 units per column, two units down plus 4.5 units per row, and measures 8 by 4
                // units.
                m_buttonData[toolbarString[i]] = GUI.Button(new Rect(m_fWidth + 8.5f * m_fWidth * m_VecbuttonData[toolbarString[i]].x, m_fHeigh * 2 + 4.5f * m_VecbuttonData[toolbarString[i]].y * m_fHeigh, m_fWidth * 8, m_fHeigh * 4), toolbarString[i]);
                if (m_buttonData[toolbarString[i]])
                {

                    toolbarint = i;
                }
            }
            stringToEdit = GUI.TextField(new Rect(m_fWidth * 6, m_fHeigh * 35, m_fWidth * 25, m_fHeigh * 4), stringToEdit, 10000);
            // Nothing runs until confirm is pressed. The case taken is the last category clicked,
            // and each case reads stringToEdit in its own way.
            if (GUI.Button(new Rect(m_fWidth * 33, m_fHeigh * 35, m_fWidth * 6, m_fHeigh * 4), "确定"))
            {
                switch (toolbarint)
                {
                    case 0:
                        // Many cases first check SCR_InitGame.LoadedLevelName and do nothing in
                        // scenes where the call is not allowed. This case runs only in the chapter
                        // selection scene.
                        if (SCR_InitGame.LoadedLevelName == "selectLevelScene")
                        {
                            Mapinfo.GM_SetChapter(stringToEdit);
                        }
                        break;
                    case 1:
                        if (SCR_InitGame.LoadedLevelName != "mainScene")
                        {
                            // Int32.Parse throws on text that is not an integer, including an
                            // empty field, so this and every other parsing case need a plain
                            // number.
                            CSGac2GasShellCall.GM_AddStarNum(Int32.Parse(stringToEdit));
                        }

                        break;
                    case 2:
                        if (SCR_InitGame.LoadedLevelName != "mainScene" && CSBattleMgr.f_instance != null)
                        {
                            CSBattleMgr.f_instance.GM_RecoverMP(Int32.Parse(stringToEdit));
                        }

                        break;
                    case 3:
                        if (SCR_InitGame.LoadedLevelName != "mainScene")
                        {
                            // The raw text is passed through unchanged; the hint describes it as
                            // name,count pairs joined by @.
                            CSItem.GM_AddItem(stringToEdit);
                        }
                        break;
                    case 4:
                        if (SCR_InitGame.LoadedLevelName != "loginScene")
                        {
                            CSSoldierCfg.GM_AddHero(stringToEdit);
                        }
                        break;
                    case 5:
                        if (SCR_InitGame.LoadedLevelName != "mainScene" && SCR_InitGame.LoadedLevelName != "loginScene")
                        {
                            CSGac2GasShellCall.GM_AddIntegral(stringToEdit);
                        }
                        break;
                    case 6:
                        // Cases 6 to 8 ignore the text field.
                        CSDll2Unity.ResetAutoArms();
                        break;
                    case 7:
                        CSDll2Unity.ClearAllCD();
                        break;
                    case 8:
                        {
                            CSDll2Unity.SetGuideState();
                            break;
                        }
                    case 9:
                        {
                            // Expects two comma-separated parts, the second one an integer. Text
                            // without a comma has no element 1, and indexing it throws
                            // IndexOutOfRangeException.
                            string[] vecData = stringToEdit.Split(',');
                            CSBattleMgr.f_instance.RecruitSoldiers(vecData[0], Int32.Parse(vecData[1]), Vector3.zero, true, false, false, false, false, 0, 1f, true, true);
                        }
                        break;
                    //显示敌方数值
                    case 10:
                        // Flips the static flag and, if an enemy MP view exists, shows or hides
                        // its GameObject to match. The overlay reports the new state.
                        if (CSBattleMgr.ms_bShowEnemyInfo)
                        {
                            SetGMRetMsg("关闭敌方数据");

                            CSBattleMgr.ms_bShowEnemyInfo = false;
                            if (SCR_EnemyMP.f_instance != null)
                            { SCR_EnemyMP.f_instance.gameObject.SetActive(false); }
                        }
                        else
                        {
                            SetGMRetMsg("显示敌方数据");

                            CSBattleMgr.ms_bShowEnemyInfo = true;
                            if (SCR_EnemyMP.f_instance != null)
                            { SCR_EnemyMP.f_instance.gameObject.SetActive(true); }
                        }
                        break;
                    //加玩家经验
                    case 11:
                        CSGac2GasShellCall.GM_AddPlayerExp(Int32.Parse(stringToEdit));
                        break;
                    case 12:
                        {
                            // This return leaves DoMyWindow for the whole pass, so the close,
                            // hint, overlay and drag handling below are also skipped in this
                            // frame.
                            if (SCR_InitGame.LoadedLevelName == "mainScene" || SCR_InitGame.LoadedLevelName == "loginScene")
                            {
                                return;
                            }

                            //1一键添加所有兵种
                            CSGac2GasShellCall.GM_AddHero("all");

                            //2通关所有章节
                            CSGac2GasShellCall.GM_SetChapter(99, -1);

                            //3添加玩家经验
                            CSGac2GasShellCall.GM_AddPlayerExp(999999);

                            //4添加全部物品
                            string sAddItem = "";
                            // Builds the @-joined list that the item GM call takes. For items A, B
                            // and C the string is A,100@B,100@C,100; there is no trailing @
                            // because the last item skips it.
                            List<string> lstItems = CSBaseItemCfg.GetAllItem();
                            for (int i = 0; i < lstItems.Count; i++)
                            {
                                string sItem = lstItems[i] + ",100";
                                if (i < lstItems.Count - 1)
                                {
                                    sItem += "@";
                                }
                                sAddItem += sItem;
                            }
                            CSItem.GM_AddItem(sAddItem);

                            //5添加所有科技
                            CSGac2GasShellCall.GM_BuyAllTech("");
                            CSBattleMgr.f_instance.f_bUseTechGM = true;
                        }
                        break;
                    case 13:
                        {
                            //基地满级
                            CSBattleMgr.f_instance.GMFortUpgrade();

                            //基地升到满级的时候解锁所有兵种，只有基地图标点击升级才会弹出解锁所有兵种的UI，所以做这个处理
                            if (SCR_FortLevelTechMgr.ms_instance != null)
                            {
                                // The fort panel is refreshed only if it exists. Its level comes
                                // from the battle value config entry, so it matches the fort
                                // upgraded above.
                                int FortMaxLevel = CSBattleValueCfg.GetData("基地最大等级").num;
                                SCR_FortLevelTechMgr.ms_instance.RefreshFortState(FortMaxLevel);
                                SCR_FortLevelTechMgr.ms_instance._unlockObj.SetActive(false);
                                SCR_FortLevelTechMgr.ms_instance.f_csArmsBtnMgr.RefreshArms();
                            }
                        }
                        break;
                    case 14:
                        CSSceneMgr.ms_bDebug = !CSSceneMgr.ms_bDebug;
                        break;
                    case 15:
                        CSBattleMgr.f_instance.f_playerTeam.f_fort.GMFortMaxMp();
                        break;
                    case 16:
                        // Sets the PVP GM flag and zeroes the cooldown; no case in this panel
                        // turns them back.
                        SCR_PVPMgr._bOpenPVPGM = true;
                        SCR_PVPMgr.m_uPVPCD = 0;
                        SetGMRetMsg("关闭PVP限制");
                        break;
                    // 切换出兵方式
                    case 17:
                        // Toggles the refresh style, and the message text is chosen from the
                        // flag's new value.
                        CSParabolicRefreshSoldiers.ms_bGMRefreshStyle = !CSParabolicRefreshSoldiers.ms_bGMRefreshStyle;
                        string sSetFight = CSParabolicRefreshSoldiers.ms_bGMRefreshStyle ? "取消战线出兵" : "开启战线出兵";
                        SetGMRetMsg(sSetFight);
                        break;
                    case 18:
                        CSBattleMgr.f_instance.f_enemyTeam.f_fort.Death(Vector3.zero, Vector3.zero, true, true, false, null);
                        break;

                    //脉冲回复魔法值
                    case 19:
                        CSFortMp.ms_bUpgradeAddMp = !CSFortMp.ms_bUpgradeAddMp;
                        string _state = CSFortMp.ms_bUpgradeAddMp ? "开启" : "关闭";
                        SetGMRetMsg(_state);
                        break;

                    //落球取消限制
                    case 20:
                        // One-way like case 16: nothing here sets the flag back to false.
                        CSBallGameMgr._UseGM = true;
                        SetGMRetMsg("关闭落球限制");
                        break;

                    //添加技能点
                    case 21:
                        SetGMRetMsg("添加技能点");
                        CSGac2GasShellCall.GM_AddSkillPointNum(Int32.Parse(stringToEdit));
                        break;
                    // 加速
                    case 22:
                        if (CSBattleMgr.f_instance != null && CSBattleMgr.f_instance.f_playerTeam != null)
                        {
                            // float.Parse accepts decimals here. The call is skipped when there is
                            // no battle manager or player team.
                            CSBattleMgr.f_instance.f_playerTeam.GM_AddSpeed(float.Parse(stringToEdit));
                        }
                        break;
                    // 关闭限时活动开启逻辑
                    case 23:
                        {
                            // Sets the static flag to false; no case in this panel restores it.
                            SCR_ActivitiesPanel.m_bCheckActivityNum = false;
                            break;
                        }

                }

            }
            // Closing only clears f_bIsOpenGM. OnGUI then shows the GM button again while test
            // mode is on, or hides the background otherwise.
            if (GUI.Button(new Rect(m_fWidth * 35, m_fHeigh * 2, m_fWidth * 5, m_fHeigh * 4), "关闭"))
            {
                f_bIsOpenGM = false;
            }

            if (GUI.Button(new Rect(m_fWidth, m_fHeigh * 35, m_fWidth * 4, m_fHeigh * 4), "提示"))
            {
                m_bIsShowDes = true;
            }

            if (m_bIsShowDes)
            {
                GUIStyle myGUI = new GUIStyle();

                myGUI.normal.textColor = new Color(1.0f, 0.5f, 0.5f);
                myGUI.richText = true;
                myGUI.wordWrap = true;


                GUI.skin.button.richText = true;
                GUI.skin.button.wordWrap = true;

                // The hint is a large button at the window origin that covers the grid and shows
                // the description at the selected index. Clicking it dismisses the hint.
                if (GUI.Button(new Rect(0, 0, Screen.width * 3 / 5, Screen.height * 3 / 5), m_GMDes[toolbarint]))
                {
                    m_bIsShowDes = false;
                }
            }

            if(m_bIsShowRetMsg)
            {
                GUIStyle myGUI = new GUIStyle();

                myGUI.normal.textColor = new Color(1.0f, 0.5f, 0.5f);
                myGUI.richText = true;
                myGUI.wordWrap = true;


                GUI.skin.button.richText = true;
                GUI.skin.button.wordWrap = true;

                // Drawn after the hint, so it sits on top when both are shown. Clicking it clears
                // the flag, and the next SetGMRetMsg then starts a fresh message.
                if (GUI.Button(new Rect(0, 0, Screen.width * 3 / 5, Screen.height * 3 / 5), m_sGmRetMsg))
                {
                    m_bIsShowRetMsg = false;
                }
            }

            // The drag area is 40 by 40 grid units from the window's corner. That is about the
            // whole window, since the window is four fifths of the screen, or 40 units per axis.
            GUI.DragWindow(new Rect(0, 0, m_fWidth * 40, m_fHeigh * 40));
        }

        static public void SetBattleEvent(string sAttackerName, string sSuffererName, float uDamage, float sSufferCurHP)
        {
            // Events are dropped until the log window's start button sets the flag, and again
            // after its close button clears it.
            if (m_bbeginBattleInformation == false)
            {
                return;
            }
            m_sAttackerName = sAttackerName;
            m_sSuffererName = sSuffererName;
            m_uDamage = uDamage;
            m_sSufferHP = sSufferCurHP;
            stringto = string.Format("{0}遭到{1}攻击，所受伤害为{2}，当前血量为{3}", m_sSuffererName, m_sAttackerName, m_uDamage, m_sSufferHP);
            stringtoxiugai = "";

            // Trace: entering with 99 lines, the new line makes 100 and all are rendered newest
            // first, numbered 100 down to 1. The check below then drops the oldest, leaving 99 for
            // the next call. The text never shows more than 100 lines.
            if (lstTest.Count <= 99)
            {
                lstTest.Add(stringto);
                for (int i = lstTest.Count - 1; i >= 0; i--)
                {
                    stringtoxiugai += (i + 1) + ":   " + lstTest[i] + "\r\n";
                }

            }
            if (lstTest.Count > 99)
            {
                lstTest.Remove(lstTest[0]);
            }


        }

        void DoWindowBattleInformation(int num)
        {
            // The area is editable, but every recorded event rebuilds stringtoxiugai from lstTest,
            // so edits last only until the next event.
            stringtoxiugai = GUI.TextArea(new Rect(m_fWidth * 2, m_fHeigh * 2, m_fWidth * 30, m_fHeigh * 38), stringtoxiugai, 200000);
            if (GUI.Button(new Rect(m_fWidth * 35, m_fHeigh * 2, m_fWidth * 5, m_fHeigh * 4), "关闭"))
            {
                m_bIsOpenBattleInfor = false;
                m_bbeginBattleInformation = false;

            }
            // Clears both the list and the rendered text, so numbering restarts at 1.
            if (GUI.Button(new Rect(m_fWidth * 35, m_fHeigh * 30, m_fWidth * 5, m_fHeigh * 4), "清屏"))
            {
                lstTest.Clear();
                stringtoxiugai = "";
            }
            if (GUI.Button(new Rect(m_fWidth * 35, m_fHeigh * 16, m_fWidth * 5, m_fHeigh * 4), "开启"))
            {
                m_bbeginBattleInformation = true;

            }


        }
        void OnGUI()
        {
            // When the config turns GM off, the component disables itself, so Update and OnGUI
            // stop running; OnGUIgagin below still runs in this final pass.
            if (CSGacConfig.f_Inst.f_bIsOpenGM)
            {
                if (SCR_DebugToolButton.f_bIsOpenDebugTool)
                {
                    Init();
                    if (f_bIsOpenGM)
                    {
                        // The background is created from a prefab on first open and moved to the
                        // position of the UIRoot-tagged object. After that it is only toggled
                        // active or inactive.
                        if (m_objBackground == null)
                        {
                            m_objBackground = CSPrefabMgr.CreateGameObject("DebugToolBackground");
                            m_objBackground.transform.position = GameObject.FindGameObjectWithTag("UIRoot").transform.position;
                        }

                        if (!m_objBackground.activeSelf)
                        {
                            m_objBackground.SetActive(true);
                        }


                        // Window IDs 5 and 6 keep the GM and log windows apart, and the returned
                        // rect carries any drag within this pass.
                        windowRect = GUI.Window(5, windowRect, DoMyWindow, "GM 工具");
                    }
                    else if (m_bIsOpenTestMode)
                    {
                        if (m_objBackground != null && m_objBackground.activeSelf)
                        {
                            m_objBackground.SetActive(false);
                        }

                        // Shown only in test mode; the click opens the window on the next pass.
                        if (GUI.Button(new Rect(m_fWidth * 11, 0, m_fWidth * 9, m_fHeigh * 9), "GM"))
                        {
                            f_bIsOpenGM = true;
                        }

                    }
                    else
                    {
                        if (m_objBackground != null && m_objBackground.activeSelf)
                        {
                            m_objBackground.SetActive(false);
                        }
                    }
                }
            }
                
            else
            {
                this.gameObject.GetComponent<SCR_GMTools>().enabled = false;
            }

            OnGUIgagin();
        }

        GameObject m_objBackground = null;

        /// <summary>
        /// Follows the same pattern for the battle-log window under its own config flag. The entry
        /// button opens the window, and the window's close button brings the entry button back
        /// while m_bIsOpenBattleInformation stays set.
        /// </summary>
        void OnGUIgagin()
        {
            if (CSGacConfig.f_Inst.f_bIsOpenFightMsg)
            {
               
                    if (SCR_DebugToolButton.f_bIsOpenDebugTool)
                    {
                        Init();
                        if (m_bIsOpenBattleInfor)
                        {
                            windowRecto = GUI.Window(6, windowRecto, DoWindowBattleInformation, "战斗信息 工具");
                        }
                        else if (m_bIsOpenBattleInformation)
                        {
                            if (GUI.Button(new Rect(m_fWidth * 33, 0, m_fWidth * 9, m_fHeigh * 9), "战斗信息"))
                            {
                                m_bIsOpenBattleInfor = true;
                            }
                        }
                    }
               
            }
        }

        /// <summary>
        /// While the overlay is still shown, a new message is appended on its own line, so A
        /// followed by B reads A, newline, B. Once the overlay is dismissed, the next message
        /// replaces the text.
        /// </summary>
        public static void SetGMRetMsg(string sGmRetMsg)
        {
            if(m_bIsShowRetMsg)
            {
                m_sGmRetMsg = m_sGmRetMsg + "\n" + sGmRetMsg;
            }
            else
            {
                m_sGmRetMsg = sGmRetMsg;
            }

            m_bIsShowRetMsg = true;
        }
    }
}
