/*
 * Keeps a name-keyed table of audio clips listed in the Audio/AudioCfg text table. InitAudioCfg
 * runs once: it creates the table and calls Load. Load reads each row's name and resource path and
 * asks SCR_ResourcesLoad for the clip. An entry appears in the table only after its clip's load
 * callback has run.
 */
using System.Collections.Generic;
using UnityEngine;
using GameEngine.Loader;
using GameLogic.Load;

namespace GameLogic.Config
{
    public class CSAudioCfg
    {
        /// <summary>
        /// Guards InitAudioCfg so that repeated calls do not reset the table.
        /// </summary>
        static bool ms_bInit = false;
        static Dictionary<string, CSAudioCfg> m_dictTextData;
        private string m_sName;
        private string m_ResPath;
        private AudioClip m_audioClip;

        public static void InitAudioCfg()
        {
            if (ms_bInit)
            {
                return;
            }

            ms_bInit = true;
            m_dictTextData = new Dictionary<string, CSAudioCfg>();
            Load("Audio/AudioCfg");
        }
        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> vec = CSCfgLoad.LoadTxtData(fileName);

            // The loop starts at 1, so the first row returned by LoadTxtData is skipped.
            for (int i = 1; i < vec.Count; i++)
            {
                CSAudioCfg cfg = new CSAudioCfg();
                cfg.m_sName = vec[i]["名称"];
                cfg.m_ResPath = vec[i]["路径"];
                SCR_ResourcesLoad.ResourcesLoadCallback callBack = (obj) =>
                {
                    cfg.m_audioClip = obj as AudioClip;
                    // Because the entry is added inside the callback, GetData fails for a name
                    // whose clip has not finished loading; for a duplicate name, whichever
                    // callback runs last wins.
                    m_dictTextData[cfg.m_sName] = cfg;
                };
                SCR_ResourcesLoad.ResourcesLoad(callBack, cfg.m_ResPath, typeof(AudioClip));
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a name that is absent or not yet loaded.
        /// </summary>
        public static CSAudioCfg GetData(string sName)
        {
            return m_dictTextData[sName];
        }

        public static Dictionary<string, CSAudioCfg> f_dicAudioCfgData
        {
            get
            {
                return m_dictTextData;
            }
        }

        public AudioClip f_audioClip
        {
            get
            {
                return m_audioClip;
            }
        }

        public string f_ResPath
        {
            get
            {
                return m_ResPath;
            }
        }
    }
}
