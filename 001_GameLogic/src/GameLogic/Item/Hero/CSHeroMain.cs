/*
 * Gathers one hero's main-screen data from saved hero state and config tables and pushes it to the
 * Unity side. GetHeroMainData sends equipment slot labels, icons, quality frames, rune states,
 * soul-stone counts and the summon list, then the four skill slots, through CSDll2Unity. It uses
 * GetEquipLabel and RetRuneState for each slot. RetCanEquip scans every unlocked hero and stores
 * one shared flag in ms_bCanEquip, which it pushes to the menu and chapter hero buttons when they
 * exist. SetHeroData builds a separate stat dictionary keyed by display labels.
 */
using System;
using System.Collections.Generic;
using GameLogic.Framework;

namespace GameLogic.Item.Hero
{
    class CSHeroMain
    {
        public static Dictionary<string, float> ms_dicHeroData = new Dictionary<string, float>();

        /// <summary>
        /// Shared result of RetCanEquip; it is recomputed from false on every call and read through
        /// the UI SetCanEquip calls.
        /// </summary>
        public static bool  ms_bCanEquip;

        private static int[] ms_arrSkillNeedStage = { 1, 2, 4, 7 };
        /// <summary>
        /// Exposes the four-entry stage array {1, 2, 4, 7} itself, not a copy.
        /// </summary>
        public static int[] f_SkillStage
        {
            get { return ms_arrSkillNeedStage; }
        }

        /// <summary>
        /// 获取对应雇佣兵的相关【主界面】数据
        /// </summary>
        /// <param name="heroName"></param>
        public static void GetHeroMainData(string heroName)
        {
            //基本数据
            InitData.CSHeroData cs = InitData.CSHeroData.GetHeroData(heroName);
            Config.CSSoldierCfg soldierCfg = Config.CSSoldierCfg.GetData(heroName);
            Config.CSCardSpriteCfg spriteCfg = Config.CSCardSpriteCfg.GetData(heroName);
            Dictionary<int, string> equipMsg = InitData.CSInitHeroData.GetHeroEquipInlayMsg(heroName);
            // A hero with no saved data is treated as star level 1 and stage 1, so the soul-stone
            // and advance lookups below still get a key.
            int starLevel = cs != null ? cs.f_uStarLevel : 1;
            int star = cs != null ? cs.f_uHeroStage : 1;
            //掉落碎石地点
            Config.CSHeroSoulStoneCfg soulStoneCfg = Config.CSHeroSoulStoneCfg.GetData(heroName, starLevel);
            //升星材料数量
            int haveStone = soulStoneCfg != null ? InitData.CSBagItemData.GetItemCount(soulStoneCfg.f_sRisingStarNeedStoneName) : 0;
            // With no soul-stone config for this hero and star level, both counts fall back to 0.
            int needStone = soulStoneCfg != null ? soulStoneCfg.f_sRisingStarNeedStoneNum : 0;

            //装备信息

            Dictionary<int, string> icons = new Dictionary<int, string>();
            Dictionary<int, string> labels = new Dictionary<int, string>();
            Dictionary<int, string> quality = new Dictionary<int, string>();
            Dictionary<int, int> equipCount = new Dictionary<int, int>();
            Dictionary<int, string> runeName = new Dictionary<int, string>();
            // The slot count comes from config, not a constant. Dictionary keys are 0-based, while
            // the slot number passed to the equip and rune calls is i + 1.
            int equipNum = Config.CSMainLineValueCfg.GetData("装备个数").num;

            for (int i = 0; i < equipNum; i++)
            {
                int retState = I_Unity2Dll.RetEquipState(heroName, i + 1);
                labels.Add(i, GetEquipLabel(retState));
                string icon = "";
                // Only state 4 gets the coloured icon. Every other state, including the empty-slot
                // state 0, shows the grey icon of the item this stage needs.
                if (retState == 4)
                {
                    // The advance row key joins the hero name and stage, for example hero "A" at
                    // stage 3 reads row "A_3". The slot's needed item name is then looked up in
                    // the base item table.
                    icon = Config.CSBaseItemCfg.GetData(Config.CSHeroAdvanceCfg.GetData(heroName + "_" + star).GetNeedItemName(i + 1)).f_sColorIconId;
                }
                else
                {
                    icon = Config.CSBaseItemCfg.GetData(Config.CSHeroAdvanceCfg.GetData(heroName + "_" + star).GetNeedItemName(i + 1)).f_sGreyIconId;

                }
                icons.Add(i, icon);

                string qualityIcon = Config.CSBaseItemCfg.GetData(Config.CSHeroAdvanceCfg.GetData(heroName + "_" + star).GetNeedItemName(i + 1)).f_sQualityImageId;
                quality.Add(i, qualityIcon);
                // Holds RetRuneState, which is 0 for any hero below stage 4.
                equipCount[i] = RetRuneState(heroName, i + 1);
            }

            //召唤数据
            //召唤雇佣兵路径
            List<string> summonHeroList = Item.CSHeroList.f_instance.f_lstsunmmonHeroList;
            // Equipment, soul stones and summon list go in one call. Rune states go in a separate
            // call right after.
            CSDll2Unity.SetHeroMainData(heroName, icons, labels,quality, haveStone, needStone,  summonHeroList);


            CSDll2Unity.SetHeroMainRuneData(equipCount,heroName);
          
         

            //技能数据
            string[] names = new string[4];
            string[] skillIcons = new string[4];
            string[] description = new string[4];
            bool[] isHavedSkill = new bool[4];
            for (int i = 0; i < 4; i++)
            {
                // Skill config keys are the hero name plus 1 to 4, for example "A1" to "A4".
                string skillName = heroName + (i + 1);
                Config.CSHeroFightSkillCfg skillData = Config.CSHeroFightSkillCfg.GetData(skillName);

                // A missing skill row leaves an empty name and icon and false ownership.
                // description[i] is not written here, so it stays null for that slot.
                if (skillData == null)
                {
                    names[i] = "";
                    skillIcons[i] = "";
                    isHavedSkill[i] = false;
                    continue;
                }
                names[i] = skillName;
                skillIcons[i] = skillData.f_sSkillImg;
                description[i] = skillData.f_sSkillDescription;
                // Ownership is checked separately from config, so a configured skill can still be
                // reported as not owned.
                isHavedSkill[i] = InitData.CSHeroSkillData.CheckIsHaveSkill(skillName, true);
            }
            // The arrays always have four entries, whether or not each skill exists.
            CSDll2Unity.SetHeroSkillData(heroName, names, skillIcons, description, isHavedSkill);
        }

        /// <summary>
        /// 是否有装备（可装备，可合成，可升级）
        /// </summary>
        /// <param name="uEquipState"></param>
        /// <returns></returns>
        public static String GetEquipLabel(int uEquipState)
        {
            // Any state outside 0 to 4 returns an empty label.
            String sLabel = "";
            switch (uEquipState)
            {
                case 0://无装备
                    sLabel = "无装备";
                    break;
                case 1://未装备
                    sLabel = "未装备";
                    break;
                case 2://可装备
                    sLabel = "可装备";
                    break;
                case 3://可合成
                    sLabel = "可合成";
                    break;
                case 4://已装备
                    sLabel = "已装备";
                    break;
            }
            return sLabel;
        }

        /// <summary>
        /// 符文可装备的状态
        /// </summary>
        /// <param name="sHeroName"></param>
        /// <param name="uPart"></param>
        /// <returns></returns>
        public static int RetRuneState(string sHeroName, int uPart)
        {

            InitData.CSHeroData cs = InitData.CSHeroData.GetHeroData(sHeroName);
            // Heroes below stage 4 always report rune state 0, so runes stay locked until stage 4.
            // A hero with no saved data is treated as stage 1, as in GetHeroMainData.
            int star = cs != null ? cs.f_uHeroStage : 1;
            if (star < 4)
            {
                return 0;
            }
           
            return InitData.CSInitEquipMsgGuide.RetRuneState(sHeroName, uPart);
        }

        /// <summary>
        /// 判断是否可装备
        /// </summary>
        /// <returns></returns>
        public static void RetCanEquip()
        {
            // The flag is reset first, so a call with no unlocked heroes still pushes false to the
            // UI.
            ms_bCanEquip = false;
            string heroList = InitData.CSInitHeroData.GetAllUnlockedHeroName();
            if (heroList.Length > 0)
            {
                // The unlocked-hero list is one comma-joined string of names.
                string[] heroArray = heroList.Split(',');
                for (int i = 0; i < heroArray.Length; i++)
                {
                    int star = InitData.CSHeroData.GetHeroData(heroArray[i]).f_uHeroStage;
                    int state = 0;
                    // Slots 1 to 4 are checked here, a fixed four rather than the configured slot
                    // count used in GetHeroMainData.
                    for (int j = 1; j < 5; j++)
                    {
                        int equipState = I_Unity2Dll.RetEquipState(heroArray[i], j);
                        state += equipState;
                        // A state of 2 or 3 on any slot sets the flag at once and ends the scan of
                        // every hero.
                        if (equipState == 2 || equipState == 3)
                        {

                            ms_bCanEquip = true;
                            break;
                        }
                    }
                    if (ms_bCanEquip)
                    {
                        break;
                    }
                    // If no slot returned 2 or 3, a slot-state sum of at least 16 counts only
                    // while the stage is below 11. For example, four slots each at state 4 sum to
                    // 16.
                    if (state >= 16 && star < 11)//名将
                    {

                        ms_bCanEquip = true;
                        break;
                    }


                    InitData.CSHeroData cs = InitData.CSHeroData.GetHeroData(heroArray[i]);
                    int starLevel = cs != null ? cs.f_uStarLevel : 1;
                    //掉落碎石地点
                    Config.CSHeroSoulStoneCfg soulStoneCfg = Config.CSHeroSoulStoneCfg.GetData(heroArray[i], starLevel);
                    //升星材料数量
                    int haveStone = soulStoneCfg != null ? InitData.CSBagItemData.GetItemCount(soulStoneCfg.f_sRisingStarNeedStoneName) : 0;

                    int needStone = soulStoneCfg != null ? soulStoneCfg.f_sRisingStarNeedStoneNum : 0;

                    // With no soul-stone config both counts are 0, so 0 >= 0 holds, and the flag
                    // is set whenever the star level is below 5.
                    if (haveStone >= needStone && starLevel < 5)
                    {
                        ms_bCanEquip = true;
                        break;
                    }
                }
            }
            // Each UI receiver gets the flag only if its singleton exists at this moment.
            if (SCR_MenuList.f_instance != null)
            {
                SCR_MenuList.f_instance.SetCanEquip(ms_bCanEquip);
            }
            if (SCR_ChapterHeroBtn.f_instance != null)
            {
                SCR_ChapterHeroBtn.f_instance.SetCanEquip(ms_bCanEquip);
            }
        }
        /// <summary>
        /// Builds a new dictionary on each call and does not write into ms_dicHeroData.
        /// </summary>
        public static Dictionary<string, float> SetHeroData(string sHeroName)
        {
            Dictionary<string, float> result = new Dictionary<string, float>();
            // Reads the hero's property data with the true flag and copies eight stats under
            // display-label keys. Attack speed is stored from an integer field converted to float.
            InitData.CSHeroProperyData cs = InitData.CSHeroProperyData.GetData(sHeroName,true);
            result["生命"] = cs.f_fMaxHP;
            result["攻击力"] = cs.f_fATK;
            result["物理暴击"] = cs.f_fPhyCrit;
            result["闪避"] = cs.f_fAvoid;
            result["攻击速度"] = cs.f_uAttackSpeed;
            result["移动速度"] = cs.f_fMoveSpeed;
            result["伤害范围"] = cs.f_fHurtRange;
            result["范围角度"] = cs.f_fHurtAngle;
            return result;
        }
    }
}
