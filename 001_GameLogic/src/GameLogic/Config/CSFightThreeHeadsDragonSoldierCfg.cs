/*
 * Builds one spawn record per battle field from a table whose rows each describe one wave of minor
 * monsters. Consecutive rows that share a FieldType are merged, and their soldier type, grade,
 * count and delay cells are joined with "/" in row order. While merging, every soldier type met is
 * collected once into a shared static list. The static constructor runs Load before any static
 * member is first used, so DictTextData and OnBattleSoldiers are already filled when read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameEngine.Loader;

namespace GameLogic.Config
{
    //- [Name(三头龙的配置表格)]
    internal class CSFightThreeHeadsDragonSoldierCfg
    {
        //- [FiledName(战斗场地)]
        private string m_sFleidType;

        //- [FiledName(小怪种类和地点)]
        private string m_sSoldierType;
        
        //- [FiledName(小怪等级序列)]
        private string m_uSoldierGrade;

        //- [FiledName(小怪数量序列)]
        private string m_uSoldierNum;

        //- [FiledName(每波小怪创建时间间隔)]
        private string m_uCreateDelayTime;

        /// <summary>
        /// Keyed by the FieldType cell. Each value holds that field's slash-joined wave sequences.
        /// </summary>
        private static Dictionary<string, CSFightThreeHeadsDragonSoldierCfg> m_dictTextData;
        /// <summary>
        /// The field initializer runs before the static constructor body, so this list already
        /// exists when Load starts adding to it.
        /// </summary>
        private static List<string> m_OnBattleSoldiers = new List<string>() ;
        public static bool isWinWave = false;
        /// <summary>
        /// m_dictTextData must be created before Load runs, because Load writes into it.
        /// </summary>
        static CSFightThreeHeadsDragonSoldierCfg()
        {
            m_dictTextData = new Dictionary<string, CSFightThreeHeadsDragonSoldierCfg>();
            Load("Scene/FightThreeHeadsDragonSoldierCfg");
        }

        public static void Load(string fileName)
        {
            // Row 0 of the result is never read, because the loop below starts at index 1.
            List<Dictionary<string, string>> iResult = CSCfgLoad.LoadTxtData(fileName);

            // Accumulators for the group now being built. Each cell is appended with a trailing
            // "/", which is cut off when the group is stored.
            string pFiledType = "";
            string pSoldierType = "";
            string pSoldierGrade = "";
            string pSoldierNum = "";
            string pCreateDelayTime = "";
            CSFightThreeHeadsDragonSoldierCfg pTempfightSoldierfg = new CSFightThreeHeadsDragonSoldierCfg();

            // Trace for rows (F1,S1), (F1,S2), (F2,S1): row 1 starts F1 with "S1/", row 2 appends
            // to give "S1/S2/", and row 3 differs, so F1 is stored as "S1/S2". F2 then starts with
            // "S1/" and, being the last row, is stored at once as "S1".
            for (int i = 1; i < iResult.Count; i++)
            {
                // The empty accumulator marks the first data row. That row only starts a group,
                // and it is added to the soldier list without checking for a duplicate.
                if (pFiledType == "")
                {
                    pFiledType = iResult[i]["FieldType"];
                    pTempfightSoldierfg.m_sFleidType = iResult[i]["FieldType"];
                    
                    pSoldierType += iResult[i]["SoldierType"] + "/";
                   
                    m_OnBattleSoldiers.Add(iResult[i]["SoldierType"]);
                     
                    pSoldierGrade += iResult[i]["SoldierGrade"] + "/";
                    pSoldierNum += iResult[i]["SoldierNum"] + "/";
                    pCreateDelayTime += iResult[i]["CreateDelayTime"] + "/";
                }
                else if (pFiledType != iResult[i]["FieldType"])
                {
                    // A change of FieldType closes the previous group. Remove drops the one
                    // trailing "/" left by the last append.
                    pTempfightSoldierfg.m_sSoldierType = pSoldierType.Remove(pSoldierType.Length - 1, 1);
                    pTempfightSoldierfg.m_uSoldierGrade = pSoldierGrade.Remove(pSoldierGrade.Length - 1, 1);
                    pTempfightSoldierfg.m_uSoldierNum = pSoldierNum.Remove(pSoldierNum.Length - 1, 1);
                    pTempfightSoldierfg.m_uCreateDelayTime = pCreateDelayTime.Remove(pCreateDelayTime.Length - 1, 1);

                    // Indexer assignment, so a field type that appears again in a later, separate
                    // run of rows replaces the earlier record.
                    m_dictTextData[pTempfightSoldierfg.m_sFleidType] = pTempfightSoldierfg;


                    pSoldierType = "";
                    pSoldierGrade = "";
                    pSoldierNum = "";
                    pCreateDelayTime = "";

                    pTempfightSoldierfg = new CSFightThreeHeadsDragonSoldierCfg();

                    pFiledType = iResult[i]["FieldType"];
                    pTempfightSoldierfg.m_sFleidType = iResult[i]["FieldType"];
                    
                    pSoldierType += iResult[i]["SoldierType"] + "/";
                    if (!m_OnBattleSoldiers.Contains(iResult[i]["SoldierType"]))
                    {
                        m_OnBattleSoldiers.Add(iResult[i]["SoldierType"]);
                    }
                    pSoldierGrade += iResult[i]["SoldierGrade"] + "/";
                    pSoldierNum += iResult[i]["SoldierNum"] + "/";
                    pCreateDelayTime += iResult[i]["CreateDelayTime"] + "/";

                    // A new group that begins on the final row has nothing after it to close it,
                    // so it is stored here.
                    if (i == iResult.Count - 1)
                    {
                        pTempfightSoldierfg.m_sSoldierType = pSoldierType.Remove(pSoldierType.Length - 1, 1);
                        pTempfightSoldierfg.m_uSoldierGrade = pSoldierGrade.Remove(pSoldierGrade.Length - 1, 1);
                        pTempfightSoldierfg.m_uSoldierNum = pSoldierNum.Remove(pSoldierNum.Length - 1, 1);
                        pTempfightSoldierfg.m_uCreateDelayTime = pCreateDelayTime.Remove(pCreateDelayTime.Length - 1, 1);

                        m_dictTextData[pTempfightSoldierfg.m_sFleidType] = pTempfightSoldierfg;
                    }
                }
                else if (i == iResult.Count-1)
                {
                    pFiledType = iResult[i]["FieldType"];
                    pTempfightSoldierfg.m_sFleidType = iResult[i]["FieldType"];

                    pSoldierType += iResult[i]["SoldierType"] + "/";
                    if (!m_OnBattleSoldiers.Contains(iResult[i]["SoldierType"]))
                    {
                        m_OnBattleSoldiers.Add(iResult[i]["SoldierType"]);
                    }
                    pSoldierGrade += iResult[i]["SoldierGrade"] + "/";
                    pSoldierNum += iResult[i]["SoldierNum"] + "/";
                    pCreateDelayTime += iResult[i]["CreateDelayTime"] + "/";

                    pTempfightSoldierfg.m_sSoldierType = pSoldierType.Remove(pSoldierType.Length - 1, 1);
                    pTempfightSoldierfg.m_uSoldierGrade = pSoldierGrade.Remove(pSoldierGrade.Length - 1, 1);
                    pTempfightSoldierfg.m_uSoldierNum = pSoldierNum.Remove(pSoldierNum.Length - 1, 1);
                    pTempfightSoldierfg.m_uCreateDelayTime = pCreateDelayTime.Remove(pCreateDelayTime.Length - 1, 1);

                    m_dictTextData[pTempfightSoldierfg.m_sFleidType] = pTempfightSoldierfg;
                    
                }
                else
                {
                    // Middle rows of a group only append. Storing waits for a FieldType change or
                    // for the final row.
                    pSoldierType += iResult[i]["SoldierType"] + "/";
                    if (!m_OnBattleSoldiers.Contains(iResult[i]["SoldierType"]))
                    {
                        m_OnBattleSoldiers.Add(iResult[i]["SoldierType"]);
                    }
                    pSoldierGrade += iResult[i]["SoldierGrade"] + "/";
                    pSoldierNum += iResult[i]["SoldierNum"] + "/";
                    pCreateDelayTime += iResult[i]["CreateDelayTime"] + "/";
                }
            }
        }

        public string SFleidType
        {
            get { return m_sFleidType; }
        }

        /// <summary>
        /// Slash-joined in row order, for example "S1/S2". The grade, count and delay properties
        /// below line up with it position by position.
        /// </summary>
        public string SSoldierType
        {
            get { return m_sSoldierType; }
        }

        public string USoldierGrade
        {
            get { return m_uSoldierGrade; }
        }

        public string USoldierNum
        {
            get { return m_uSoldierNum; }
        }

        public string UCreateDelayTime
        {
            get { return m_uCreateDelayTime; }
        }

        /// <summary>
        /// Returns the live dictionary, so changes made by a caller affect every later reader.
        /// </summary>
        public static Dictionary<string, CSFightThreeHeadsDragonSoldierCfg> DictTextData
        {
            get { return m_dictTextData; }
        }

        /// <summary>
        /// Distinct soldier types across all fields, in the order they were first seen.
        /// </summary>
        public static List<string> OnBattleSoldiers
        {
            get { return CSFightThreeHeadsDragonSoldierCfg.m_OnBattleSoldiers; }
        }
      

    }

   
}
