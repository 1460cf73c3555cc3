/*
 * Holds buff settings keyed by buff name: a duration plus a general int, float and string value.
 * The static constructor loads Fight/Skill/BuffCfg the first time the class is used, and GetData
 * looks entries up by name.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSBuffCfg
    {
        string m_sBuffName;
        int m_uBuffTime;

        int m_uBuffInt;
        float m_fBuffFloat;
        string m_sBuffString;

        static Dictionary<string, CSBuffCfg> m_dictTextData;

        /// <summary>
        /// A parse failure here surfaces as TypeInitializationException, and every later use of the
        /// class fails the same way.
        /// </summary>
        static CSBuffCfg()
        {
            m_dictTextData = new Dictionary<string, CSBuffCfg>();
            Load("Fight/Skill/BuffCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> vec = CSCfgLoad.LoadTxtData(fileName);

            // Row 0 is skipped, and a repeated name keeps the last row.
            for (int i = 1; i < vec.Count; i++)
            {
                CSBuffCfg cfg = new CSBuffCfg();
                cfg.m_sBuffName = vec[i]["名字"];
                cfg.m_uBuffTime = int.Parse(vec[i]["时长"]);
                cfg.m_uBuffInt = int.Parse(vec[i]["相关整形值"]);
                // Parsed with the current culture's number format.
                cfg.m_fBuffFloat = float.Parse(vec[i]["相关浮点值"]);
                cfg.m_sBuffString = vec[i]["相关字符串"];

                m_dictTextData[cfg.m_sBuffName] = cfg;
            }
        }

        public static CSBuffCfg GetData(string sName)
        {
            // Throws KeyNotFoundException for an unknown name.
            return m_dictTextData[sName];
        }

        public string  f_sBuffName
        {
            get
            {
                return m_sBuffName;
            }
        }

        public int  f_uBuffTime
        {
            get
            {
                return m_uBuffTime;
            }
        }

        public int  f_uBuffInt
        {
            get
            {
                return m_uBuffInt;
            }
        }

        public float  f_fBuffFloat
        {
            get
            {
                return m_fBuffFloat;
            }
        }

        public string  f_sBuffString
        {
            get
            {
                return m_sBuffString;
            }
        }
    }
}
