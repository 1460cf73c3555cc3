/*
 * Loads the stage spawn table when the class is first used and indexes its rows by stage ID in
 * three ways: rows grouped by refresh type, a flat list of every soldier name in that stage, and a
 * map from spawn time to warning image. The static constructor runs Load once. Load builds one
 * instance per data row, fills its arrays through SetWeights and SetSoliders, and then files it
 * into the three static dictionaries. The static getters return those shared collections by
 * reference, or null when the stage or type is unknown.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSMatchMpRefreshSoliderCfg
    {
        /// <summary>
        /// Stage ID maps to refresh type, which maps to rows in file order. GetDataByType returns
        /// these same list objects, so a caller that changes a returned list changes the shared
        /// table.
        /// </summary>
        private static Dictionary<string, Dictionary<int, List<CSMatchMpRefreshSoliderCfg>>> ms_dictData = new Dictionary<string, Dictionary<int, List<CSMatchMpRefreshSoliderCfg>>>();
        /// <summary>
        /// Holds every soldier name from every row of a stage, in row order. Repeats are kept
        /// because names are added without a containment check.
        /// </summary>
        private static Dictionary<string, List<string>> ms_dictSoliderData = new Dictionary<string, List<string>>();
        /// <summary>
        /// Stage ID maps to spawn time, which maps to an image. If two rows of one stage share a
        /// spawn time, only the later row's image is kept.
        /// </summary>
        private static Dictionary<string, Dictionary<float, string>> ms_dictWarnImgData = new Dictionary<string,Dictionary<float,string>>();
        //-----------------------------------------------------------------------
        static CSMatchMpRefreshSoliderCfg()
        {
            // Runs once, on the first access to any static member, so the dictionaries are filled
            // before any getter reads them.
            Load("Scene/MatchMpRefreshSoliderCfg");
        }
        //-----------------------------------------------------------------------
        public static void Load(string fileName)
        {
            // Each entry is one row, keyed by column header.
            List<Dictionary<string, string>> lst = CSCfgLoad.LoadTxtData(fileName);

            // Starts at 1, so the first row returned by the loader never becomes a config.
            for (int nRow = 1; nRow < lst.Count; ++nRow)
            {
                CSMatchMpRefreshSoliderCfg cfg = new CSMatchMpRefreshSoliderCfg();
                cfg.m_sFieldId = lst[nRow]["关卡ID"];
                // int.Parse and float.Parse throw on an empty or non-numeric cell. The exception
                // escapes the static constructor, and earlier rows stay indexed.
                cfg.m_uRefreshType = int.Parse(lst[nRow]["关卡类型"]);
                cfg.m_fRefreshTime = float.Parse(lst[nRow]["出兵时间"]);
                cfg.m_fMpTime = float.Parse(lst[nRow]["计算时间"]);
                cfg.m_fMpScale = float.Parse(lst[nRow]["魔法倍数"]);
                // Both arrays are parsed before the row is filed, so m_arrSoliders is already set
                // when the soldier-name index below reads it.
                cfg.SetWeights(lst[nRow]["出兵比例"]);
                cfg.SetSoliders(lst[nRow]["出兵类型"]);
                cfg.m_uFortLevel = int.Parse(lst[nRow]["对应基地等级"]);
                cfg.m_fWarnTime = float.Parse(lst[nRow]["警告提前时间"]);
                cfg.m_sWarnDes = lst[nRow]["警告文字"];
                cfg.m_sWarnImg = lst[nRow]["警告头像"];
                cfg.m_fWaveBtnTime = float.Parse(lst[nRow]["按钮显示时间"]);

                // The three per-stage containers are created together, so this one check on
                // ms_dictData also covers the other two dictionaries for this stage.
                if (!ms_dictData.ContainsKey(cfg.m_sFieldId))
                {
                    ms_dictData[cfg.m_sFieldId] = new Dictionary<int, List<CSMatchMpRefreshSoliderCfg>>();
                    ms_dictSoliderData[cfg.m_sFieldId] = new List<string>();
                    ms_dictWarnImgData[cfg.m_sFieldId] = new Dictionary<float, string>();
                }
                if (!ms_dictData[cfg.m_sFieldId].ContainsKey(cfg.m_uRefreshType))
                {
                    ms_dictData[cfg.m_sFieldId][cfg.m_uRefreshType] = new List<CSMatchMpRefreshSoliderCfg>();
                }
                ms_dictData[cfg.m_sFieldId][cfg.m_uRefreshType].Add(cfg);
                // Stays null when the soldier cell was empty. In that case this row adds no names.
                if (cfg.m_arrSoliders != null)
                {
                    for (int i = 0; i < cfg.m_arrSoliders.Length; ++i)
                    {
                        ms_dictSoliderData[cfg.m_sFieldId].Add(cfg.m_arrSoliders[i]);
                    }
                }

                // An empty cell or the placeholder "无" means no image, so nothing is recorded for
                // this spawn time.
                if (cfg.m_sWarnImg != null && cfg.m_sWarnImg.Length != 0 && cfg.m_sWarnImg != "无")
                {
                    ms_dictWarnImgData[cfg.m_sFieldId][cfg.m_fRefreshTime] = cfg.m_sWarnImg;
                }
            }
        }

        private string m_sFieldId;     //关卡ID
        private int m_uRefreshType;   //刷兵组ID
        private float m_fRefreshTime;  //刷兵时间
        private float m_fMpTime;
        private float m_fMpScale;
        private float[] m_arrWeight;    //概率数组
        private string[] m_arrSoliders;  //兵种类型数组
        private int m_uFortLevel;      //对应基地等级
        private float m_fWarnTime;
        private string m_sWarnDes;
        private string m_sWarnImg;
        private float m_fWaveBtnTime;

        //-----------------------------------------------------------------------
        private void SetWeights(string sWeight)
        {
            // With a comma, the cell is treated as wrapped. Without one, the whole cell goes to
            // float.Parse, so a single weight must be written without a wrapper, and an empty cell
            // throws.
            if (sWeight.Contains(","))
            {
                // Drops the first and last character before splitting. For example, "[0.3,0.7]"
                // becomes "0.3,0.7", which parses to {0.3, 0.7}.
                sWeight = sWeight.Substring(1, sWeight.Length - 2);
                string[] arrStr = sWeight.Split(new char[] { ',' });
                m_arrWeight = new float[arrStr.Length];
                for (int i = 0; i < arrStr.Length; ++i)
                {
                    m_arrWeight[i] = float.Parse(arrStr[i]);
                }
            }
            else
            {
                m_arrWeight = new float[1];
                m_arrWeight[0] = float.Parse(sWeight);
            }
        }

        //-----------------------------------------------------------------------
        private void SetSoliders(string sSolider)
        {
            // An empty cell leaves m_arrSoliders null, and Load checks for that before indexing
            // names.
            if (sSolider.Length == 0)
                return;

            if (sSolider.Contains(","))
            {
                // Uses the same unwrapping as SetWeights: "(a,b)" becomes {"a","b"}. Pieces are
                // not trimmed, so a space after a comma stays part of the next name.
                sSolider = sSolider.Substring(1, sSolider.Length - 2);
                m_arrSoliders = sSolider.Split(new char[] { ',' });
            }
            else
            {
                // A cell without a comma is kept verbatim as one name.
                m_arrSoliders = new string[1];
                m_arrSoliders[0] = sSolider;
            }
        }

        //-----------------------------------------------------------------------
        //property
        public float f_fResfreshTime { get { return m_fRefreshTime; } }
        //-----------------------------------------------------------------------
        public float f_fMpTime { get { return m_fMpTime; } }
        //-----------------------------------------------------------------------
        public float f_fMpScale { get { return m_fMpScale; } }
        //-----------------------------------------------------------------------
        public float[] f_arrWeight { get { return m_arrWeight; } }
        //-----------------------------------------------------------------------
        public string[] f_arrSoliderName { get { return m_arrSoliders; } }
        //-----------------------------------------------------------------------
        public int f_uFortLevel { get { return m_uFortLevel; } }
        //-----------------------------------------------------------------------
        public float f_fWarnTime { get { return m_fWarnTime; } }
        //-----------------------------------------------------------------------
        public string f_sWarnDes { get { return m_sWarnDes; } }
        //-----------------------------------------------------------------------
        public string f_sWarnImg { get { return m_sWarnImg; } }
        //-----------------------------------------------------------------------
        public float f_fWaveBtnTime { get { return m_fWaveBtnTime; } }
        //-----------------------------------------------------------------------
        public int f_uRefreshType { get { return m_uRefreshType; } }

        /// <summary>
        /// uType defaults to 1. Both the stage and the type must be present, otherwise the method
        /// returns null.
        /// </summary>
        public static List<CSMatchMpRefreshSoliderCfg> GetDataByType(string sFieldId, int uType = 1)
        {
            if( ms_dictData.ContainsKey(sFieldId) && ms_dictData[sFieldId].ContainsKey(uType))
            {
                return ms_dictData[sFieldId][uType];
            }
            return null;
        }

        /// <summary>
        /// Returns the shared list, or null for an unknown stage.
        /// </summary>
        public static List<string> GetSolidersList(string sFieldId)
        {
            if (ms_dictSoliderData.ContainsKey(sFieldId))
            {
                return ms_dictSoliderData[sFieldId];
            }
            return null;
        }

        /// <summary>
        /// Returns null for an unknown stage. A known stage whose rows all lack images gives an
        /// empty dictionary.
        /// </summary>
        public static Dictionary<float, string> GetSoliderWarnImg(string sFieldId)
        {
            if (ms_dictWarnImgData.ContainsKey(sFieldId))
            {
                return ms_dictWarnImgData[sFieldId];
            }
            return null;
        }
    }
}
