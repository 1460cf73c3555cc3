/*
 * Loads per-level troop settings from Scene/BattlefieldSoliderCfg the first time the type is used,
 * and caches one object per level ID in a static dictionary. For each row, Load parses the weight
 * cell into ints and the troop cell into strings, reads the base level, and scales a percentage
 * cell into a ratio. GetData then looks up a cached row by its level ID.
 */
using System;
using System.Collections.Generic;
using GameEngine.Loader;
using UnityEngine;

namespace GameLogic.Config
{
    internal class CSBattlefieldSoliderCfg
    {
        /// <summary>
        /// Keyed by the level ID column, so a later row with the same ID replaces an earlier one.
        /// </summary>
        private static Dictionary<string, CSBattlefieldSoliderCfg> ms_dictData = new Dictionary<string, CSBattlefieldSoliderCfg>();

        private string m_sFieldId;

        private int[] m_arrWeight;

        private float m_fFortLevel;

        private string[] m_arrSoliders;

        private float m_fAllResScal;

        static CSBattlefieldSoliderCfg()
        {
            Load("Scene/BattlefieldSoliderCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = (GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName));

            // Row 0 of the loaded list is skipped, and each later row becomes one entry.
            for (int i = 1; i < list.Count; ++i)
            {
                CSBattlefieldSoliderCfg oTextData = new CSBattlefieldSoliderCfg();

                oTextData.m_sFieldId = list[i]["关卡ID"];
                oTextData.SetWeights(list[i]["权重比例"]);
                oTextData.SetSoliders(list[i]["带兵"]);
                oTextData.m_fFortLevel = float.Parse(list[i]["基地提升等级"]);
                // The cell holds a percentage, so 80 becomes 0.8.
                oTextData.m_fAllResScal = float.Parse(list[i]["资源总比例"]) / 100;
                ms_dictData[oTextData.m_sFieldId] = oTextData;
            }
        }

        private void SetWeights(string sWeight)
        {
            // With a comma, the first and last characters are dropped before splitting, so
            // "[3,5,2]" gives {3,5,2}. Without a comma, the whole cell must be a bare integer: "7"
            // gives {7}. A non-numeric piece makes int.Parse throw.
            if (sWeight.Contains(","))
            {
                sWeight = sWeight.Substring(1, sWeight.Length - 2);
                string[] arr = sWeight.Split(',');
                m_arrWeight = new int[arr.Length];

                for (int i = 0; i < arr.Length; i++)
                {
                    m_arrWeight[i] = int.Parse(arr[i]);
                }
            }
            else
            {
                m_arrWeight = new int[1];
                m_arrWeight[0] = int.Parse(sWeight);
            }
        }

        private void SetSoliders(string sSolider)
        {
            // An empty cell leaves m_arrSoliders null, so f_arrSolider returns null for that
            // level.
            if (sSolider.Length == 0)
                return;
            // Like SetWeights, a comma list loses its first and last characters before the split,
            // and a single value is stored as it is.
            if (sSolider.Contains(","))
            {
                sSolider = sSolider.Substring(1, sSolider.Length - 2);
                m_arrSoliders = sSolider.Split(',');
            }
            else
            {
                m_arrSoliders = new string[1];
                m_arrSoliders[0] = sSolider;
            }
        }

        public int[] f_arrWeight
        {
            get { return m_arrWeight; }
        }

        public string[] f_arrSolider
        {
            get { return m_arrSoliders; }
        }

        public float f_fAllResScal
        {
            get { return m_fAllResScal; }
        }

        public float f_fFortLevel
        {
            get { return m_fFortLevel; }
        }

        /// <summary>
        /// Returns null for an unknown ID instead of throwing.
        /// </summary>
        public static CSBattlefieldSoliderCfg GetData(string sFieldId)
        {
            if (ms_dictData.ContainsKey(sFieldId))
                return ms_dictData[sFieldId];
            return null;
        }
    }
}
