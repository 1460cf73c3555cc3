/*
 * Loads an animation keyframe table once and keeps one record per row, keyed by animation name
 * plus keys name with every "@" removed. The static constructor fills the dictionary before any
 * static member is used, so isNativeKey and GetNativeKeyData always see the loaded table. A row
 * whose key matches an earlier row replaces the earlier record. Each record exposes its animation
 * and keys names through read-only properties.
 */
using System;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameEngine.Manager
{
    /// <summary>
    /// 动画关键帧配置管理类
    /// </summary>
    class CSInspectAniCfg
    {
        private string m_sRoleName;
        private string m_sAniName;
        private string m_sKeysName;
        private string m_sMagicEffectName;

        /// <summary>
        /// 是否为原始关键帧的数据集合
        /// </summary>
        private static Dictionary<string, CSInspectAniCfg> m_bIsNativeKeyData;

        /// <summary>
        /// A static constructor runs once, before the first access to any static member, so the
        /// load here completes before any lookup.
        /// </summary>
        static CSInspectAniCfg()
        {
            //解析配置文件
            m_bIsNativeKeyData = new Dictionary<string, CSInspectAniCfg>();
            Load("AniKeyframe/AniEventEffectCfg");

        }

        /// <summary>
        /// 解析配置文件并存储
        /// </summary>
        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> dataList = CSCfgLoad.LoadTxtData(fileName);
            // Starts at index 1, so the first parsed row is never stored.
            for (int i = 1; i < dataList.Count; i++)
            {
                CSInspectAniCfg data = new CSInspectAniCfg();
                data.m_sRoleName = dataList[i]["sRoleName"];
                data.m_sAniName = dataList[i]["sAniName"];
                data.m_sKeysName = dataList[i]["sKeysName"];
                data.m_sMagicEffectName = dataList[i]["sMagicEffectName"];
                // The key joins both names and then drops "@": sAniName "Attack@" with sKeysName
                // "Hit" becomes "AttackHit".
                string sKey = data.m_sAniName + data.m_sKeysName;
                if (null != sKey)
                {
                    sKey = sKey.Replace("@", "");
                    // The indexer overwrites, so a repeated key keeps only the last row's record.
                    m_bIsNativeKeyData[sKey] = data;
                }

            }
        }

        public string f_sAniName
        {
            get { return m_sAniName; }
        }

        public string f_sKeysName
        {
            get { return m_sKeysName; }
        }

        /// <summary>
        /// 判断该key 是不是原始xml上的，不是的话就是动态生成的
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        public static bool isNativeKey(string sName)
        {
            // sName must already be in the "@"-free form built in Load to match; a null sName
            // makes Dictionary throw ArgumentNullException.
            return m_bIsNativeKeyData.ContainsKey(sName);
        }

        /// <summary>
        /// 获取原始Key的数据集合
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        public static Dictionary<string, CSInspectAniCfg> GetNativeKeyData()
        {
            // Returns the live dictionary, not a copy, so changes made by a caller also change
            // what isNativeKey reports.
            return m_bIsNativeKeyData;
        }


    }
}
