/*
 * Loads counsellor records from a table where one counsellor spans consecutive rows that share the
 * Name column. The first row of a run supplies the display fields. Every row in the run adds one
 * AddTar, AddProp and AddValue entry, collected in comma-terminated strings and split when the run
 * closes. A run closes when a new name appears or the final row is reached. Results go into three
 * static collections: records by name, names by UnlockPos, and names in first-seen order.
 * GetASkillAddInfo then reads one add entry by index.
 */
using System;
using System.Collections.Generic;
using GameEngine.Loader;
using UnityEngine;

namespace GameLogic.Config
{
    public class CSCounsellorCfg
    {
        string m_sName,m_sDisplayName;
        /// <summary>
        /// Parallel arrays: index k in each array comes from the same table row.
        /// </summary>
        string[] m_sAddTar,m_sAddProp,m_sAddValue;
        string m_sIntroduction,m_sBriefIntro,m_sIntro;
        string m_sImgName,m_sImgProfile;
        public string SDisplayName
        {
            get 
            { 
                return m_sDisplayName; 
            }
        }
        public string SUnlockPos 
        {
            get 
            { 
                return m_sUnlockPos; 
            }
        }
        /// <summary>
        /// One entry per run of rows, in the order each run starts.
        /// </summary>
        static List<string> _lNameList = null;
        public static List<string> LNameList 
        {
            get 
            {
                return _lNameList;
            }
        }
        static Dictionary<string, CSCounsellorCfg> m_dictTextData = new Dictionary<string, CSCounsellorCfg>();
        /// <summary>
        /// Maps UnlockPos to Name. It is filled with Dictionary.Add, so two counsellors with the
        /// same UnlockPos make Load throw ArgumentException.
        /// </summary>
        static Dictionary<string, string> m_dictNameData = new Dictionary<string, string>();
        public static Dictionary<string, string> DictNameData 
        {
            get 
            {
                return m_dictNameData;
            }
        }
        string m_sUnlockPos;
        public string SIntroduction 
        {
            get 
            {
                return m_sIntroduction;
            }
        }
        public string SBriefIntro 
        {
            get 
            {
                return m_sBriefIntro;
            }
        }
        public string SIntro 
        {
            get 
            {
                return m_sIntro;
            }
        }
        public string SImgName 
        {
            get 
            {
                return m_sImgName; 
            }
        }
        public string SImgProfile 
        {
            get 
            {
                return m_sImgProfile;
            }
        }
        static CSCounsellorCfg()
        {
            // Replaces the dictionaries created by the field initializers and creates the name
            // list before Load, which appends to all three.
            m_dictTextData = new Dictionary<string, CSCounsellorCfg>();
            m_dictNameData = new Dictionary<string, string>();
            _lNameList = new List<string>();
            Load("Counsellor/CounsellorCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> out_dictTextData = CSCfgLoad.LoadTxtData(fileName);
            CSCounsellorCfg csCounsellorCfg = null;
            // nameTmp holds the name of the open run, and "" means no run is open yet.
            // csCounsellorCfg is that run's record. The tmp strings collect its add entries, each
            // followed by a comma.
            string nameTmp = "",tmpTarget = "",tmpProp = "",tmpValue = "";
            for (int i = 1; i < out_dictTextData.Count; ++i)
            {
                // Only consecutive rows are grouped. A name that reappears after a different name
                // starts a new record, which replaces the earlier one by name and adds the name to
                // _lNameList again.
                if ( nameTmp != out_dictTextData[i]["Name"])
                {
                    CSCounsellorCfg data = new CSCounsellorCfg();
                    data.m_sName = out_dictTextData[i]["Name"];
                    data.m_sDisplayName = out_dictTextData[i]["DisplayName"];
                    data.m_sUnlockPos = out_dictTextData[i]["UnlockPos"];
                    data.m_sIntroduction = out_dictTextData[i]["Introduction"];
                    data.m_sBriefIntro = out_dictTextData[i]["BriefSkillIntro"];
                    data.m_sIntro = out_dictTextData[i]["SkillIntro"];
                    data.m_sImgName = out_dictTextData[i]["ShowPhoto"];
                    data.m_sImgProfile = out_dictTextData[i]["ShowProfile"];
                    _lNameList.Add(out_dictTextData[i]["Name"]);
                    // Closes the previous run before the current row's entries are appended, so
                    // the current row is not split into the earlier record.
                    if (nameTmp != "")
                    {
                        csCounsellorCfg.m_sAddTar = tmpTarget.Split(',');
                        csCounsellorCfg.m_sAddProp = tmpProp.Split(',');
                        csCounsellorCfg.m_sAddValue = tmpValue.Split(',');
                        // Subtracting 1 drops the empty element left by the trailing comma. For
                        // example, "t1,t2," splits to ["t1","t2",""], giving addInfoNum 2. A comma
                        // inside a cell value would add extra entries and shift the indexes.
                        csCounsellorCfg.addInfoNum = csCounsellorCfg.m_sAddTar.Length - 1;
                        m_dictTextData[csCounsellorCfg.m_sName] = csCounsellorCfg;
                        m_dictNameData.Add(csCounsellorCfg.m_sUnlockPos, csCounsellorCfg.m_sName);
                        // These must be cleared before the append at the next step; otherwise the
                        // new counsellor would inherit the previous counsellor's entries.
                        tmpTarget = "";
                        tmpProp = "";
                        tmpValue = "";
                    }

                    tmpTarget = tmpTarget + out_dictTextData[i]["AddTar"] + ",";
                    tmpProp = tmpProp + out_dictTextData[i]["AddProp"] + ",";
                    tmpValue = tmpValue + out_dictTextData[i]["AddValue"] + ",";
                    nameTmp = data.m_sName;
                    csCounsellorCfg = data;
                    // Handles a one-row run on the final row, since no later row exists to close
                    // it.
                    if (i == out_dictTextData.Count - 1)
                    {
                        csCounsellorCfg.m_sAddTar = tmpTarget.Split(',');
                        csCounsellorCfg.m_sAddProp = tmpProp.Split(',');
                        csCounsellorCfg.m_sAddValue = tmpValue.Split(',');
                        csCounsellorCfg.addInfoNum = csCounsellorCfg.m_sAddTar.Length - 1;
                        m_dictTextData[csCounsellorCfg.m_sName] = csCounsellorCfg;
                        m_dictNameData.Add(csCounsellorCfg.m_sUnlockPos, csCounsellorCfg.m_sName);
                    }

                }
                else
                {
                    tmpTarget = tmpTarget + out_dictTextData[i]["AddTar"] + ",";
                    tmpProp = tmpProp + out_dictTextData[i]["AddProp"] + ",";
                    tmpValue = tmpValue + out_dictTextData[i]["AddValue"] + ",";
                    // Closes a multi-row run that ends on the final row.
                    if (i == out_dictTextData.Count - 1)
                    {
                        csCounsellorCfg.m_sAddTar = tmpTarget.Split(',');
                        csCounsellorCfg.m_sAddProp = tmpProp.Split(',');
                        csCounsellorCfg.m_sAddValue = tmpValue.Split(',');
                        csCounsellorCfg.addInfoNum = csCounsellorCfg.m_sAddTar.Length - 1;
                        m_dictTextData[csCounsellorCfg.m_sName] = csCounsellorCfg;
                        m_dictNameData.Add(csCounsellorCfg.m_sUnlockPos, csCounsellorCfg.m_sName);
                        tmpTarget = "";
                        tmpProp = "";
                        tmpValue = "";
                    }
                }
            }
        }
        /// <summary>
        /// Valid indexes run from 0 to addInfoNum - 1. Whichever branch runs, the outputs are
        /// element skillNum of each array. Index addInfoNum reaches the trailing empty string, and
        /// Convert.ToSingle throws FormatException on it. Larger indexes throw
        /// IndexOutOfRangeException. Convert.ToSingle parses with the current culture.
        /// </summary>
        public void GetASkillAddInfo(int skillNum, out string addTarget, out string addProperty, out float addValue)
        {
            if (skillNum == 0) 
            {
                addTarget = m_sAddTar[skillNum];
                addProperty = m_sAddProp[skillNum];
                addValue = Convert.ToSingle(m_sAddValue[skillNum]);
                return;
            }
            if (skillNum == addInfoNum - 1 )
            {
                addTarget = m_sAddTar[skillNum];
                addProperty = m_sAddProp[skillNum];
                string started = m_sAddValue[skillNum];
                addValue = Convert.ToSingle(started);
                return;
            }
            addTarget = m_sAddTar[skillNum];
            addProperty = m_sAddProp[skillNum];
            addValue = Convert.ToSingle(m_sAddValue[skillNum]);
        }

        //通过中文名字，获取数据
        public static CSCounsellorCfg GetData(string sName)
        {
            if (m_dictTextData.ContainsKey(sName))
            {
                return m_dictTextData[sName];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Zero until Load fills it. It is set from the split arrays when the counsellor's run
        /// closes.
        /// </summary>
        public int addInfoNum = 0;
    }
}
