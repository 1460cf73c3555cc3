/*
 * Loads per-hero stat coefficients and five star-up ratios from "Hero/HeroPropertyProportionCfg",
 * keyed by hero name. Callers get a record through GetData and then read its coefficients or a
 * ratio for a given star level.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    //- [Name(英雄属性比例)]
    internal class CSHeroPropertyProportionCfg
    {
        //- [FiledName(英雄名)]
        private string m_sName;
        //- [FiledName(攻击系数)]
        private float m_fAtkRadio;
        //- [FiledName(生命系数)]
        private float m_fHpRadio;
        //- [FiledName(防御系数)]
        private float m_fAvdioRadio;
        //- [FiledName(升星比例)]
        private float[] m_arrRisingStarRadio;

        private static Dictionary<string, CSHeroPropertyProportionCfg> m_dictTextData;
        static CSHeroPropertyProportionCfg()
        {
            m_dictTextData = new Dictionary<string, CSHeroPropertyProportionCfg>();
            Load("Hero/HeroPropertyProportionCfg");
        }

        public static void Load(string fileName)
        {
            //============= 载入文本文件数据 =============
            List<Dictionary<string, string>> iResult = CSCfgLoad.LoadTxtData(fileName);
            //============= 新建配置 =============
            for (int i = 1; i < iResult.Count; i++)
            {
                CSHeroPropertyProportionCfg pTmp = new CSHeroPropertyProportionCfg();
                pTmp.m_sName = iResult[i]["英雄名"];
                pTmp.m_fAtkRadio = float.Parse(iResult[i]["攻击系数"]);
                pTmp.m_fHpRadio = float.Parse(iResult[i]["生命系数"]);
                pTmp.m_fAvdioRadio = float.Parse(iResult[i]["防御系数"]);

                // Reads the columns "1升星比例" through "5升星比例" into array slots 0 to 4. Every one of
                // the five columns must be present and numeric.
                float[] arrStarRadio = new float[5];
                for (int j = 0; j < 5; j++)
                {
                    string sKey = (j + 1) + "升星比例";
                    arrStarRadio[j] = float.Parse(iResult[i][sKey]);
                }

                pTmp.m_arrRisingStarRadio = arrStarRadio;
                // A hero name that appears twice keeps the later row.
                m_dictTextData[pTmp.m_sName] = pTmp;
            }
        }

        public float f_fAtkRadio
        {
            get { return m_fAtkRadio; }
        }

        public float f_fHpRadio
        {
            get { return m_fHpRadio; }
        }

        public float f_fAvdioRadio
        {
            get { return m_fAvdioRadio; }
        }

        /// <summary>
        /// Star levels 1 to 5 map to slots 0 to 4, so star 3 reads the "3升星比例" value. Any other
        /// star level throws IndexOutOfRangeException.
        /// </summary>
        public float GetRisingStarRadio(int uStarLevel)
        {
            return m_arrRisingStarRadio[uStarLevel - 1];
        }

        public static CSHeroPropertyProportionCfg GetData(string sName)
        {
            // A missing name is logged, but the indexer below still throws KeyNotFoundException.
            if (!m_dictTextData.ContainsKey(sName))
            {
                UnityEngine.Debug.LogError("Hero/HeroPropertyProportionCfg : " + sName + " 没有配置");
            }

            return m_dictTextData[sName];
        }
    }
}
