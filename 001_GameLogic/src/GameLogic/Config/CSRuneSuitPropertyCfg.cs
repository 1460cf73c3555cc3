/*
 * Loads rune suit bonuses from Item/Rune/RuneSuitPropertyCfg the first time the type is used. Each
 * suit has one property type and four effect values, cached by suit name. GetProValue adds up the
 * first uCount effect values.
 */
using System.Collections.Generic;
using GameEngine.Loader;


namespace GameLogic.Config
{
    /// <summary>
    /// 符文套装属性
    /// </summary>
    internal class CSRuneSuitPropertyCfg
    {
        /// <summary>
        /// Keyed by suit name, so each suit has one property row, and a later row replaces the
        /// earlier one.
        /// </summary>
        private static Dictionary<string, CSRuneSuitPropertyCfg> m_dictTextData = new Dictionary<string, CSRuneSuitPropertyCfg>();
        static CSRuneSuitPropertyCfg()
        {
            Load("Item/Rune/RuneSuitPropertyCfg");
        }

        private string m_sSuitName;

        private string m_sProType;

        private float[] m_arrProValue;


        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = (GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName));

            for (int i = 1; i < list.Count; ++i)
            {
                CSRuneSuitPropertyCfg oTextData = new CSRuneSuitPropertyCfg();

                oTextData.m_sSuitName = list[i]["套装名称"];

                oTextData.m_sProType = list[i]["属性"];

                float[] arrEffect = new float[4];
                for (int j = 0; j < 4; j++)
                {
                    // Every row needs four numeric effect columns, numbered 1 to 4, or parsing
                    // throws and stops the load.
                    arrEffect[j] = float.Parse(list[i]["效果" + (j + 1)]);
                }

                oTextData.m_arrProValue = arrEffect;

                m_dictTextData[oTextData.m_sSuitName] = oTextData;
            }
        }

        /// <summary>
        /// Returns the suit name read from the suit column.
        /// </summary>
        public string f_sRuneName
        {
            get { return m_sSuitName; }
        }

        public string f_sProType
        {
            get { return m_sProType; }
        }

        public float[] f_arrProValue
        {
            get { return m_arrProValue; }
        }


        /// <summary>
        /// Sums the first uCount values. With {5,10,15,20}, a count of 2 gives 15, 0 or a negative
        /// count gives 0, and 4 or more gives 50.
        /// </summary>
        public float GetProValue(int uCount)
        {
            float fValue = 0;
            for (int i = 0; i < m_arrProValue.Length; i++)
            {
                if (i < uCount)
                {
                    fValue += m_arrProValue[i];
                }

            }

            return fValue;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a suit with no row.
        /// </summary>
        public static CSRuneSuitPropertyCfg GetData(string sSuitName)
        {
            return m_dictTextData[sSuitName];
        }
    }

}
