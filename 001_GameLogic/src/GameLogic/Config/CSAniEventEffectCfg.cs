/*
 * Loads a table that maps a keyframe to a magic effect tag, once, when the class is first used,
 * and keeps one row object per key in a static dictionary. The key is the role name, animation
 * name and keyframe id joined with no separator. GetData looks up that joined string and returns
 * the row whose tag CSMagicEffect then passes to CSEffectCfg.
 */
using System.Collections.Generic;
using GameEngine.Loader;
using UnityEngine;

//动画关键帧配置类

namespace GameLogic.Config
{
    internal class CSAniEventEffectCfg
    {
        private string m_sRoleName;                              //角色名
        public string f_sRoleName
        {
            get { return m_sRoleName; }
        }
        private string m_sAniName;                               //动作名
        public string f_sAniName
        {
            get { return m_sAniName; }
        }
        private string m_sKeysName;                              //关键帧标识与下方对应
        public string f_sKeysName
        {
            get { return m_sKeysName; }
        }

        private string m_sMagicEffectName;                       //魔法效果标识
        public string f_sMagicEffectName
        {
            get { return m_sMagicEffectName; }
        }

        /*数据缓存*/
        static Dictionary<string, CSAniEventEffectCfg> m_dictTextData;//文本数据  
        /// <summary>
        /// 静态构造函数
        /// </summary>
        static CSAniEventEffectCfg()
        {
            // The dictionary is created before Load runs because Load writes into it; the first
            // use of any member fills it from the default table.
            m_dictTextData = new Dictionary<string, CSAniEventEffectCfg>();
            Load("AniKeyframe/AniEventEffectCfg"); //常量数据文件AssetBundle/AniKeyframe/AniEventEffectCfg
        }
        /// <summary>
        /// 读取TXT数据标
        /// </summary>
        public static void Load(string fileName)
        {

            List<Dictionary<string, string>> readString = CSCfgLoad.LoadTxtData(fileName);

            // The first loaded row is skipped. Every later row needs all four columns, since the
            // Dictionary indexer throws for a missing column name.
            for (int i = 1; i < readString.Count; i++)
            {
                CSAniEventEffectCfg cfg = new CSAniEventEffectCfg();

                cfg.m_sRoleName = readString[i]["sRoleName"];
                cfg.m_sAniName = readString[i]["sAniName"];
                cfg.m_sKeysName = readString[i]["sKeysName"];

                cfg.m_sMagicEffectName = readString[i]["sMagicEffectName"];

                
                // A repeated key is only logged; the assignment below still runs, so the last row
                // with that key wins. Example: role "A", animation "Atk" and key "1" give the key
                // "AAtk1".
                if (m_dictTextData.ContainsKey(cfg.m_sRoleName + cfg.m_sAniName + cfg.m_sKeysName))
                {
                    Debug.LogError("配置表AniEventEffectCfg前三列有重复" );
                }
                m_dictTextData[cfg.m_sRoleName + cfg.m_sAniName + cfg.m_sKeysName] = cfg;
            }
        }
        /// <summary>
        /// Returns null for an unknown key instead of throwing, so callers must check.
        /// </summary>
        public static CSAniEventEffectCfg GetData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
                return null;

            return m_dictTextData[sName];
        }
    }
}
