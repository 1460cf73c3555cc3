/*
 * Loads the guide steps from "Guide/GuideCfg" into an ordered list and a name-keyed dictionary. A
 * row whose event cell contains "-" is expanded into several steps, pairing the "-"-separated
 * parts of the event, guide, previous and next cells by position. A previous or next cell of "X"
 * is filled in from the guide name of the adjacent row through DynamicGetGuide, so the chain
 * carries across row boundaries. A set of static flags, which Clear resets, keeps navigation state
 * alongside the loaded data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameEngine.Loader;

namespace GameLogic.Config
{
    //- [Name(引导配置)]
    internal class CSGuideCfg
    {

        //- [FiledName(指引事件)]
        // 指引关键事件
        private string m_sEventName;

        //- [FiledName(指引名称)]
        // 指引名称
        private string m_sGuideName;

        
        //- [FiledName(上个指引)]
        // 上一个指引的名称
        private string m_sPreGuideName;
        
        //- [FiledName(下个指引)]
        // 下一个指引的名称
        private string m_sNextGuideName;

        //- [FiledName(是否强制退出)]
        // 这个引导是否能强制返回上一个指引
        //- [Tip(SKIP : 换个指引前提示是否退出这个指引 NOSKIP： 不提示 NULL： 不能)]
        private string m_sIsExitGuide;




        //“回退”表示是否是回退的标记，当打开引导时，若从当前引导需要返回上一步引导，则改变为true
        public static bool _bIsGuideBack = false;
        // 战役
        public static bool _bIsFromBattle = false;

        



        /// <summary>
        /// Clear restores these flags to these same starting values.
        /// </summary>
        public static bool _bIsShowChapterAwardPanel = false;
        public static bool _bIsBackToSelectLevelPanel = true;

        /// <summary>
        /// Steps in file order, with multi-step rows expanded in place.
        /// </summary>
        private static List<CSGuideCfg> m_dictTextData;
        /// <summary>
        /// Keyed by the guide name of each step.
        /// </summary>
        private static Dictionary<string, CSGuideCfg> guideInfoDict;


        /// <summary>
        /// Resets only the static flags and leaves the loaded guide data untouched.
        /// </summary>
        public static void Clear()
        {
            _bIsGuideBack = false;

            // 战役
            _bIsFromBattle = false;
        
            _bIsShowChapterAwardPanel = false;
            _bIsBackToSelectLevelPanel = true;
        }
        

        /// <summary>
        /// Both containers must exist before Load runs, because Load adds to them.
        /// </summary>
        static CSGuideCfg(){
            m_dictTextData = new List<CSGuideCfg>();
            guideInfoDict = new Dictionary<string, CSGuideCfg>();
            Load("Guide/GuideCfg");
        }
        



        /// <summary>
        /// Row 0 is skipped. A neighbour lookup never reads row 0, and a neighbour beyond the last
        /// row is also skipped.
        /// </summary>
        public static void Load(string fileName){
            //============= 载入文本文件数据 =============
            List<Dictionary<string, string>> val = CSCfgLoad.LoadTxtData(fileName);
            //============= 新建配置 =============

            for(int i = 1; i< val.Count; i++)
			{
                string eventName = val[i]["指引事件"];
                string guideName = val[i]["指引名称"];
                string preGuideName = val[i]["上个指引"];
                string nextGuideName = val[i]["下个指引"];
                
                string exitGuide = "";
                // A null or empty exit cell becomes the string "NULL".
                if(val[i]["强制退出"] == null || val[i]["强制退出"] == "")
                {
                   exitGuide = "NULL";
                }
                else
                {
                    exitGuide = val[i]["强制退出"];
                }

                // Split on "-" always yields at least two parts here. The guide, previous and next
                // cells need at least as many parts as the event cell, or the indexing below
                // throws IndexOutOfRangeException.
                if(eventName.Contains("-"))
                {
                    // eventName
                    string[] eventNameArray = eventName.Split('-');
                    // guideName
                    string[] guideNameArray = guideName.Split('-');
                    // preGuideName
                    string[] preGuideNameArray = preGuideName.Split('-');
                    // nextGuideName
                    string[] nextGuideNameArray = nextGuideName.Split('-');

                    // The event cell alone decides how many steps this row produces.
                    int nLength = eventNameArray.Length;

                    for(int j = 0; j < nLength; j++)
                    {
                        CSGuideCfg guideTmp = new CSGuideCfg();

                        // Only the first step may resolve an "X" previous name. It takes the last
                        // segment of the previous row's guide name, so "G1-G2" gives "G2".
                        if(j == 0 && preGuideNameArray[j] == "X")
                        {
                            string preGuideTemp = "";
                            // On the first data row there is no earlier row, so the previous name
                            // stays "".
                            if( i - 1  >= 1)
                            {
                                string preGuideNameTmp = val[i - 1]["指引名称"];
                                preGuideTemp = DynamicGetGuide(preGuideNameTmp, false);
                            }

                            guideTmp.m_sPreGuideName = preGuideTemp;
                            guideTmp.m_sNextGuideName = nextGuideNameArray[j];
                        }
                        else if(j == (nLength - 1) && nextGuideNameArray[j] == "X")
                        {
                            // Only the last step may resolve an "X" next name. It takes the first
                            // segment of the following row's guide name, so "G5-G6" gives "G5". On
                            // the final row it stays "".
                            string nextGuideTemp = "";
                            if(i + 1  <= (val.Count - 1))
                            {
                                string nextGuideNameTmp = val[i + 1]["指引名称"];
                                nextGuideTemp = DynamicGetGuide(nextGuideNameTmp, true);
                            }

                            guideTmp.m_sPreGuideName = preGuideNameArray[j];
                            guideTmp.m_sNextGuideName = nextGuideTemp;
                        }
                        else
                        {
                            // For steps in the middle, "X" is not resolved and is stored as the
                            // literal text.
                            guideTmp.m_sPreGuideName = preGuideNameArray[j];
                            guideTmp.m_sNextGuideName = nextGuideNameArray[j];
                        }

                        guideTmp.m_sEventName = eventNameArray[j];
                        guideTmp.m_sGuideName = guideNameArray[j];
                        guideTmp.m_sIsExitGuide = exitGuide;
                        if (!m_dictTextData.Contains(guideTmp))
                        {
                            m_dictTextData.Add(guideTmp);
                        }

                        // The first step with a given name wins. A later row with the same name
                        // still enters the list but not the dictionary.
                        if (!guideInfoDict.ContainsKey(guideNameArray[j]))
                        {
                            guideInfoDict.Add(guideNameArray[j], guideTmp);
                        }
                    }

                }
                else
                {
                    CSGuideCfg guideTmp = new CSGuideCfg();

                    guideTmp.m_sEventName = eventName;
                    guideTmp.m_sGuideName = guideName;
                    guideTmp.m_sIsExitGuide = exitGuide;
                    guideTmp.m_sPreGuideName = preGuideName;

                    // A single-step row resolves "X" in the same way as the multi-step branch, in
                    // both directions.
                    if(preGuideName == "X")
                    {
                        string preGuideTemp = "";
                        if(i - 1  >= 1)
                        {
                            string preGuideNameTmp = val[i - 1]["指引名称"];
                            preGuideTemp = DynamicGetGuide(preGuideNameTmp, false);
                        }

                        guideTmp.m_sPreGuideName = preGuideTemp;
                    }

                    guideTmp.m_sNextGuideName = nextGuideName;

                    if(nextGuideName == "X")
                    {
                        string nextGuideTemp = "";
                        if(i + 1  <= (val.Count - 1))
                        {
                            string nextGuideNameTmp = val[i + 1]["指引名称"];
                            
                            nextGuideTemp = DynamicGetGuide(nextGuideNameTmp, true);
                        }

                        guideTmp.m_sNextGuideName = nextGuideTemp;
                    }

                    if (!m_dictTextData.Contains(guideTmp))
                    {
                        m_dictTextData.Add(guideTmp);
                    }

                    if (!guideInfoDict.ContainsKey(guideName))
                    {
                        guideInfoDict.Add(guideName, guideTmp);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first "-" segment when GetStart is true and the last one otherwise. A name
        /// without "-" is returned unchanged.
        /// </summary>
        private static string DynamicGetGuide(string guideName, bool GetStart)
        {
            string nextGuideTemp = "";
            if(guideName.Contains('-'))
            {
                string[] nameTemp = guideName.Split('-');
                if(GetStart)
                {
                    nextGuideTemp = nameTemp[0];
                }
                else
                {
                    nextGuideTemp = nameTemp[nameTemp.Length - 1];
                }
            }
            else
            {
                nextGuideTemp = guideName;
            }

            return nextGuideTemp;
        }



        // 指引关键事件
        public string f_sEventName { get { return m_sEventName; } }
        // 指引名称
        public string f_sGuideName { get { return m_sGuideName; } }

        /// <summary>
        /// "" when an "X" had no neighbouring row to resolve from.
        /// </summary>
        public string f_sPreGuideName { get { return m_sPreGuideName; } }

        /// <summary>
        /// "SKIP", "NOSKIP" or any other table value, or "NULL" when the cell was blank.
        /// </summary>
        public string SIsExitGuide { get { return m_sIsExitGuide; } }

        public string SNextGuideName { get { return m_sNextGuideName; } }

        public static List<CSGuideCfg> DictTextData
        {
            get { return m_dictTextData; }
        }

        public static Dictionary<string, CSGuideCfg> GuideInfoDict
        {
            get { return guideInfoDict; }
        }
    }
}
