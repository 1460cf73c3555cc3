/*
 * Loads dialogue and guide rows from the "Guide/CommunicationCfg" text table when the class is
 * first touched, because the static constructor calls Load. Each row is parsed into one instance
 * and stored in a static dictionary keyed by its talk index, so a later row with the same index
 * replaces the earlier one. Numeric and flag columns go through int.Parse or float.Parse, so a
 * blank or non-numeric cell throws during loading, which surfaces as a TypeInitializationException
 * on first use. Flag columns hold integers; they read as true only when the value is exactly 1.
 * GetData returns null for an unknown index instead of throwing.
 */
using System;
using System.Collections.Generic;
using GameLogic.Framework;
using GameLogic.Scene.BattleScene;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSCommunicationCfg
    {
        //存储所有数据
        private static Dictionary<string, CSCommunicationCfg> m_dictTextData = null;

        private string m_sTalkIndex;     //对话索引
        private string m_sPeopleImgID;    //人物图片
        private string m_sPeopleImgStyle; //人物样式
        private string m_sDialogStyle;    //对话框样式
        private string m_sTalkDes;        //对话内容
        private string m_sNextGuide;      //下一个指引
        private string m_sPeopleName;     //人名
        private string m_sAction;         //对话结束触发的操作
        private string m_sWireFrameTargetName; //线框物体名字
        private string m_sWireFrameTipPos;     //线框提示信息位置
        private string m_sWireFrameTipData;    //线框提示信息
        private string m_sShowHero;            //战斗序列展示英雄

        private float m_fShowTime;       //显示时间
        private float m_fWireFrameInvokeTime; //线框延时开启时间

        private int m_uPicPos;           //头像位置
        private int m_uShowCard;         //是否显示卡牌
        private int m_uBirthSerial;      //出生连续对话
        private int m_uDieSerial;        //死亡连续对话

        private bool m_bShowSkipBtn;     //是否跳过
        private bool m_bStartBattle;     //是否开始战斗
        private bool m_bShowWireFrame;   //是否显示线框
        private bool m_bShowMask;        //是否显示蒙版

        static CSCommunicationCfg()
        {
            m_dictTextData = new Dictionary<string, CSCommunicationCfg>();

            // Load is public, so a caller can also load another file later; its rows are added and
            // any matching indices are overwritten.
            Load("Guide/CommunicationCfg");
        }
        public static void Load(string fileName)
        {
            //打开TXT
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);

            // Starts at 1, so row 0 of the loaded list is never turned into an entry.
            for (int i = 1; i < list.Count; i++)
            {
                CSCommunicationCfg item = new CSCommunicationCfg();

                item.m_sTalkIndex = list[i]["对话索引"];
                item.m_sPeopleImgStyle = list[i]["人物样式"];
                item.m_sPeopleImgID = list[i]["人物图片"];
                item.m_sPeopleName = list[i]["人名"];
                item.m_uPicPos = int.Parse(list[i]["头像位置"]);
                item.m_sDialogStyle = list[i]["对话框样式"];
                item.m_sTalkDes = list[i]["对话内容"];
                item.m_sNextGuide = list[i]["下一个指引"];
                item.m_fShowTime = float.Parse(list[i]["显示时间"]);
                // Only the integer 1 yields true; 0, 2 or -1 all give false, and a non-integer
                // cell throws.
                item.m_bShowSkipBtn = (int.Parse(list[i]["是否跳过"]) == 1) ? true : false;
                item.m_uShowCard = int.Parse(list[i]["是否显示卡牌"]);
                item.m_uBirthSerial = int.Parse(list[i]["出生连续对话"]);
                item.m_uDieSerial = int.Parse(list[i]["死亡连续对话"]);
                item.m_bStartBattle = (int.Parse(list[i]["是否开始战斗"]) == 1) ? true : false;
                item.m_bShowWireFrame = (int.Parse(list[i]["是否显示线框"]) == 1) ? true : false;
                // The column read here is named differently from the field, so renaming the column
                // in the data file must be matched on this line.
                item.m_sAction = list[i]["对话结束操作"];
                item.m_sWireFrameTargetName = list[i]["线框物体名字"];
                item.m_sWireFrameTipPos = list[i]["线框提示信息位置"];
                item.m_sWireFrameTipData = list[i]["线框提示信息"];
                item.m_sShowHero = list[i]["展示英雄"];
                item.m_fWireFrameInvokeTime = float.Parse(list[i]["线框延时"]);
                item.m_bShowMask = (int.Parse(list[i]["是否显示蒙版"]) == 1) ? true : false;

                // Keyed by the raw talk-index string, so two rows that differ only in spacing or
                // case become separate entries.
                m_dictTextData[item.m_sTalkIndex] = item;
            }
        }

        public string f_sTalkIndex
        {
            get { return m_sTalkIndex; }
        }
        public string f_sPeopleImgID
        {
            get { return m_sPeopleImgID; }
        }
        public string f_sPeopleImgStyle
        {
            get { return m_sPeopleImgStyle; }
        }
        public string f_sDialogStyle
        {
            get { return m_sDialogStyle; }
        }
        public string f_sTalkDes
        {
            get { return m_sTalkDes; }
        }
        public string f_sNextGuide
        {
            get { return m_sNextGuide; }
        }
        public string f_sPeopleName
        {
            get { return m_sPeopleName; }
        }
        public float f_fShowTime
        {
            get { return m_fShowTime; }
        }
        public int f_uPicPos
        {
            get { return m_uPicPos; }
        }
        public bool f_bShowSkipBtn
        {
            get { return m_bShowSkipBtn; }
        }
        public bool f_bShowMask
        {
            get { return m_bShowMask; }
        }
        public bool f_bStartBattle
        {
            get { return m_bStartBattle; }
        }
        public bool f_bShowCard
        {
            get
            {
                // Same rule as the bool flags, applied when read: any value other than exactly 1,
                // including 0 and 2, counts as false.
                if (m_uShowCard != 1)
                {
                    return false;
                }
                return true;
            }
        }
        public bool f_bBirtnSerial
        {
            get
            {
                if (m_uBirthSerial != 1)
                {
                    return false;
                }
                return true;
            }
        }
        public bool f_bDieSerial
        {
            get
            {
                if (m_uDieSerial != 1)
                {
                    return false;
                }
                return true;
            }
        }
        public bool f_bShowWireFrame
        {
            get { return m_bShowWireFrame; }
        }
        public string f_sAction
        {
            get
            {
                return m_sAction;
            }
        }
        public string f_sWireFrameTargetName
        {
            get
            {
                return m_sWireFrameTargetName;
            }
        }
        /// <summary>
        /// Maps the tip-position text to the wire-frame enum; the four direction words are matched
        /// exactly, and any other text, including an empty cell, falls back to Center.
        /// </summary>
        public CSWireFrame.TipPos f_sWireFrameTipPos
        {
            get
            {
                switch (m_sWireFrameTipPos)
                {
                    case "上": return CSWireFrame.TipPos.Up;
                    case "下": return CSWireFrame.TipPos.Down;
                    case "左": return CSWireFrame.TipPos.Left;
                    case "右": return CSWireFrame.TipPos.Right;
                }

                return CSWireFrame.TipPos.Center;
            }
        }
        public string f_sWireFrameTipData
        {
            get
            {
                return m_sWireFrameTipData;
            }
        }

        /// <summary>
        /// Builds a new list on every read, so changing the result has no effect on the stored
        /// config. Text with a comma is split by CSBattleMgr.StrToArr, which needs the battle
        /// manager instance to exist. Text without a comma becomes a one-item list, even when that
        /// text is empty.
        /// </summary>
        public List<string> f_lstShowHero
        {
            get
            {
                List<string> lstShowHero = new List<string>();
                if (m_sShowHero.Contains(","))
                {
                    string[] ShowHero = CSBattleMgr.f_instance.StrToArr(m_sShowHero);
                    for (int i = 0; i < ShowHero.Length; i++)
                    {
                        lstShowHero.Add(ShowHero[i]);
                    }
                }
                else
                {
                    lstShowHero.Add(m_sShowHero);
                }
                return lstShowHero;
            }
        }

        public float f_fWireFrameInvokeTime
        {
            get
            {
                return m_fWireFrameInvokeTime;
            }
        }

        /// <summary>
        /// Returns null for an index that no loaded row had, so callers must check before reading
        /// properties.
        /// </summary>
        public static CSCommunicationCfg GetData(string uTalkIndex)
        {
            if (m_dictTextData.ContainsKey(uTalkIndex) == false)
            {
                return null;
            }
            return m_dictTextData[uTalkIndex];
        }
    }
}
