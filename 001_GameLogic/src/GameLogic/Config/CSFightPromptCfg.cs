/*
 * Loads fight prompt entries from Fight/FightPromptCfg the first time the type is used. Each entry
 * holds a normal sprite, a disabled sprite and display text, cached by name in a static
 * dictionary.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    internal class CSFightPromptCfg
    {
        private string m_sName;
        private string m_sNormalSprite;
        private string m_sDisableSprite;
        private string m_sContent;

        /// <summary>
        /// A later row with the same name replaces the earlier one.
        /// </summary>
        private static Dictionary<string, CSFightPromptCfg> m_dictTextData = new Dictionary<string, CSFightPromptCfg>();
        static CSFightPromptCfg()
        {
            Load("Fight/FightPromptCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = (GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName));
            for (int i = 1; i < list.Count; ++i)
            {
                CSFightPromptCfg oTextData = new CSFightPromptCfg();

                oTextData.m_sName = list[i]["名字"];
                oTextData.m_sNormalSprite = list[i]["贴图"];
                oTextData.m_sDisableSprite = list[i]["不可用贴图"];
                oTextData.m_sContent = list[i]["显示文本内容"];
                m_dictTextData[oTextData.m_sName] = oTextData;
            }
        }

        /// <summary>
        /// The name is not checked, so an unknown name makes the dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public static CSFightPromptCfg GetData(string sName)
        {
            return m_dictTextData[sName];
        }

        public string f_sNormalSprite
        {
            get { return m_sNormalSprite; }
        }

        public string f_sDisableSprite
        {
            get { return m_sDisableSprite; }
        }

        public string f_sContent
        {
            get { return m_sContent; }
        }
    }
}
