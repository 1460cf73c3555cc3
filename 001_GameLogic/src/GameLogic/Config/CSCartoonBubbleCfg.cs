/*
 * Loads speech-bubble records keyed by bubble ID and turns the bracketed size and position texts
 * into Unity vectors during Load. f_sNextBubble holds another bubble ID, which can be passed back
 * to GetData to follow a chain; GetData returns null once an ID is unknown. Every GetData call for
 * the same ID returns the same cached instance. Changes made through the setters are therefore
 * seen by all later readers of that record.
 */
using System;
using System.Collections.Generic;
using GameEngine.Loader;
using UnityEngine;

namespace GameLogic.Config
{
    /// <summary>
    /// 编辑器不识别英文逗号，故使用制表符
    /// </summary>
    class CSCartoonBubbleCfg
    {
        static Dictionary<string, CSCartoonBubbleCfg> m_dictTextData = new Dictionary<string, CSCartoonBubbleCfg>();
        static CSCartoonBubbleCfg()
        {
            Load("Guide/Cartoon/CartoonBubbleCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> out_dictTextData = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < out_dictTextData.Count; ++i)
            {
                CSCartoonBubbleCfg data = new CSCartoonBubbleCfg();

                data.m_sBubbleID = out_dictTextData[i]["气泡ID"];
                data.m_sBubblePos = out_dictTextData[i]["气泡位置"];
                data.m_sBubblePrePos = out_dictTextData[i]["气泡飞入前位置"];
                data.m_sBubbleSize = out_dictTextData[i]["气泡尺寸"];
                data.m_sBubbleSprite = out_dictTextData[i]["气泡贴图"];
                data.m_sBubbleContent = out_dictTextData[i]["气泡内容"];
                data.m_sNextBubble = out_dictTextData[i]["Next气泡"];

                // These calls must come after the raw strings are assigned above. A malformed cell
                // throws here, and the loop stops before that row is stored.
                data.StringToVectorSize();
                data.StringToVectorPrePos();
                data.StringToVectorPos();

                string key = data.m_sBubbleID;
                m_dictTextData[key] = data;
            }
        }

        public static CSCartoonBubbleCfg GetData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
            {
                return null;
            }

            return m_dictTextData[sName];
        }

        public void StringToVectorSize()
        {
            // The vector is reset first, so an empty cell yields (0,0) rather than a previous
            // value.
            m_vec2BubbleSize = Vector2.zero;
            string strTmp = m_sBubbleSize;
            // The first and last characters are removed by position, whatever they are. For
            // example, "(120,80)" becomes "120,80", which splits into x=120 and y=80. A
            // one-character cell makes Substring throw ArgumentOutOfRangeException. Fewer than two
            // parts throw IndexOutOfRangeException, and extra parts are ignored.
            if (strTmp.Length > 0)
            {
                strTmp = strTmp.Substring(1, strTmp.Length - 2);
                string[] posArray = strTmp.Split(',');
                m_vec2BubbleSize.x = float.Parse(posArray[0]);
                m_vec2BubbleSize.y = float.Parse(posArray[1]);
            }
        }

        public void StringToVectorPos()
        {
            m_vec3BubblePos = Vector3.zero;
            string strTmp = m_sBubblePos;
            if (strTmp.Length > 0)
            {
                // Same format with three parts: "(0,1.5,2)" gives (0, 1.5, 2). Text with only two
                // numbers throws IndexOutOfRangeException at index 2.
                strTmp = strTmp.Substring(1, strTmp.Length - 2);
                string[] posArray = strTmp.Split(',');
                m_vec3BubblePos.x = float.Parse(posArray[0]);
                m_vec3BubblePos.y = float.Parse(posArray[1]);
                m_vec3BubblePos.z = float.Parse(posArray[2]);
            }
        }

        public void StringToVectorPrePos()
        {
            // Parses the fly-in start position with the same rules as StringToVectorPos.
            m_vec3BubblePrePos = Vector3.zero;
            string strTmp = m_sBubblePrePos;
            if (strTmp.Length > 0)
            {
                strTmp = strTmp.Substring(1, strTmp.Length - 2);
                string[] posArray = strTmp.Split(',');
                m_vec3BubblePrePos.x = float.Parse(posArray[0]);
                m_vec3BubblePrePos.y = float.Parse(posArray[1]);
                m_vec3BubblePrePos.z = float.Parse(posArray[2]);
            }
        }

        public Vector2 f_vec2BubbleSize {
            // The setter changes only the parsed vector. m_sBubbleSize keeps the loaded text, so
            // calling StringToVectorSize again would overwrite a value set here.
            set { m_vec2BubbleSize = value; }
            get { return m_vec2BubbleSize; }
        }
        public Vector3 f_vec3BubblePos
        {
            set { m_vec3BubblePos = value; }
            get { return m_vec3BubblePos; }
        }
        public Vector3 f_vec3BubblePrePos
        {
            set { m_vec3BubblePrePos = value; }
            get { return m_vec3BubblePrePos; }
        }
        public string f_sBubbleSprite
        {
            set { m_sBubbleSprite = value; }
            get { return m_sBubbleSprite; }
        }
        public string f_sDialogContent
        {
            set { m_sBubbleContent = value; }
            get { return m_sBubbleContent; }
        }
        public string f_sNextBubble
        {
            set { m_sNextBubble = value; }
            get { return m_sNextBubble; }
        }

        string m_sBubbleID;
        string m_sBubblePos;
        string m_sBubblePrePos;
        string m_sBubbleSize;
        string m_sBubbleSprite;
        string m_sBubbleContent;
        string m_sNextBubble;

        /// <summary>
        /// Parsed forms of the raw strings above. They are filled by the StringToVector methods and
        /// default to zero until those run.
        /// </summary>
        Vector2 m_vec2BubbleSize;
        Vector3 m_vec3BubblePrePos;
        Vector3 m_vec3BubblePos;
    }
}
