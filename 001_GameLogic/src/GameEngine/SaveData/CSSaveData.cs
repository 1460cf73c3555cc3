/*
 * Stores typed string values under keys in XML files under Application.persistentDataPath. Each
 * key becomes an element under a Msg root, with sDataType and sMsg children that each hold their
 * value in an attribute named after themselves. The sDataType argument picks the file: either the
 * per-login file set by SetFileName or the shared ClientData.xml. Every save reloads the target
 * file, replaces the element for the key, saves the whole file and updates the in-memory
 * m_AllData. Reads check m_AllData first, then the shared file, then the per-login file. saveData
 * hands its values to WriteDataMsg through static fields, so the two must run back to back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml;
namespace GameEngine.SaveData
{
    public class CSSaveData
    {
        private static string _FileLocation = Application.persistentDataPath;//文件存放平台为Windows电脑,路径为appdata/locallow

        //登陆之后的储存文件
        private static string ms_sLogicalDataFileName;
        static string ms_sOtherDataFileName = "ClientData.xml";
        static string ms_sSaveFileName;

        /// <summary>
        /// Clears the cache so values from the previous login are not served. For example,
        /// "s1_user" gives "ClientData_s1_user.xml". A null argument gives ClientData.xml, the same
        /// file as the shared data.
        /// </summary>
        public static void SetFileName(string sServerAndUserName)
        {
            m_AllData.Clear();
            if (sServerAndUserName != null)
            {
                ms_sLogicalDataFileName = "ClientData_" + sServerAndUserName + ".xml";
            }
            else
            {
                ms_sLogicalDataFileName = "ClientData.xml";
            }
        }

        /// <summary>
        /// Maps each key to a small dictionary holding the "sDataType" and "sMsg" strings,
        /// mirroring the XML layout.
        /// </summary>
        static Dictionary<string, Dictionary<string, string>> m_AllData = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// These three fields carry one write from saveData to WriteDataMsg; each saveData call
        /// overwrites them.
        /// </summary>
        static string m_sKey = "";
        static string m_sDataType = "";
        static string m_sMsg = "";

        /// <summary>
        /// The default sDataType, "逻辑数据", routes the write to the per-login file, and any other
        /// value routes it to the shared file. The stored type tag is fixed per overload: "string",
        /// "int" or "float".
        /// </summary>
        public static void saveData(string sKey, string sMsg, string sDataType = "逻辑数据")
        {
            m_sKey = sKey;
            m_sDataType = "string";
            m_sMsg = sMsg.ToString();
            WriteDataMsg(sDataType);
        }
        public static void saveData(string sKey, int uMsg, string sDataType = "逻辑数据")
        {
            m_sKey = sKey;
            m_sDataType = "int";
            m_sMsg = uMsg.ToString();
            WriteDataMsg(sDataType);
        }
        public static void saveData(string sKey, float fMsg, string sDataType = "逻辑数据")
        {
            m_sKey = sKey;
            m_sDataType = "float";
            // float.ToString uses the current culture, so the stored text can use a comma as the
            // decimal separator.
            m_sMsg = fMsg.ToString();
            WriteDataMsg(sDataType);
        }

        /// <summary>
        /// A cache hit returns the cached dictionary itself, so a caller that edits it also changes
        /// the cache. An empty result from the shared file falls back to the per-login file, and an
        /// empty dictionary comes back when neither file holds the key.
        /// </summary>
        public static Dictionary<string, string> readData(string skey)
        {//使用前先加载
            Dictionary<string, string> tempDateBySKey = new Dictionary<string, string>();

            if (m_AllData.ContainsKey(skey))
            {
                return m_AllData[skey];
            }
            tempDateBySKey = ReadXml(skey, ms_sOtherDataFileName);
            if (tempDateBySKey.Count <= 0)
            {
                tempDateBySKey = ReadXml(skey, ms_sLogicalDataFileName);
            }
            return tempDateBySKey;
        }
        /// <summary>
        /// Returns an empty dictionary when the file is missing. Otherwise it collects the
        /// attributes of each key element's children. For example, &lt;hp&gt;&lt;sDataType
        /// sDataType="int"/&gt;&lt;sMsg sMsg="5"/&gt;&lt;/hp&gt; yields {sDataType:"int",
        /// sMsg:"5"}.
        /// </summary>
        private static Dictionary<string, string> ReadXml(string skey, string sFileName)
        {//使用前先加载
            Dictionary<string, string> tempDateBySKey = new Dictionary<string, string>();

            if (!System.IO.File.Exists(_FileLocation + "/" + sFileName))//判断文件存不存在
            {
                return tempDateBySKey;
            }

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external resources referenced by the document are not fetched
            // during loading.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(_FileLocation + "/" + sFileName);//加载Xml文件
            XmlNode xmlNodeLists = xmlDoc.SelectSingleNode("Msg");
            XmlNodeList xmlNodeList = xmlNodeLists.ChildNodes;//获取Msg节点下的所有子节点
            foreach (XmlElement xmlNodes in xmlNodeList)
            {
                if (xmlNodes.Name == skey)
                {
                    foreach (XmlElement xmlNode in xmlNodes)
                    {
                        tempDateBySKey[xmlNode.Name] = xmlNode.GetAttribute(xmlNode.Name);
                    }
                }
            }

            // The cache is refreshed only for keys it already holds; a key first read from disk is
            // not added here.
            if (m_AllData.ContainsKey(skey))
            {
                m_AllData[skey] = tempDateBySKey;
            }
            return tempDateBySKey;
        }
        //写入xml
        static void WriteDataMsg(string sDataType)
        {
            if (sDataType == "逻辑数据")
            {
                ms_sSaveFileName = ms_sLogicalDataFileName;
            }
            else
            {
                ms_sSaveFileName = ms_sOtherDataFileName;
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            XmlNode XmlNodeRoot;
            // For a missing file, a fresh Msg root is built in the new document; for an existing
            // file, the old element for the key is removed.
            if (!System.IO.File.Exists(_FileLocation + "/" + ms_sSaveFileName))//判断文件存不存在
            {
                XmlNodeRoot = xmlDoc.CreateElement("Msg");//不存在就创建根节点
            }
            else
            {
                xmlDoc.Load(_FileLocation + "/" + ms_sSaveFileName);
                XmlNodeRoot = xmlDoc.SelectSingleNode("Msg");//存在获取Msg节点
                XmlNodeList xmlNodeList = XmlNodeRoot.ChildNodes;//获取Msg节点下的所有子节点
                foreach (XmlElement x in xmlNodeList)//遍历所有子节点
                {
                    // Only the first element with the key is removed. The break also stops the
                    // enumeration right after the removal, before the node list is walked further.
                    if (x.Name == m_sKey)//如果相同则退出循环,xml里面不允许相同的节点
                    {
                        x.ParentNode.RemoveChild(x);
                        break;
                    }
                }
            }

            XmlElement xmlElement = xmlDoc.CreateElement(m_sKey);//创建节点

            XmlElement[] arrElements = new XmlElement[3];
            arrElements[0] = xmlDoc.CreateElement("sDataType");
            arrElements[0].SetAttribute("sDataType", m_sDataType);//添加节点属性

            arrElements[1] = xmlDoc.CreateElement("sMsg");
            arrElements[1].SetAttribute("sMsg", m_sMsg.ToString());

            // Appends both child elements, and also writes the same two values into the cache
            // entry for the key.
            for (int i = 0; i < 2; i++)
            {
                xmlElement.AppendChild(arrElements[i]);

                if (m_AllData.ContainsKey(m_sKey))
                {
                    m_AllData[m_sKey]["sDataType"] = m_sDataType;
                    m_AllData[m_sKey]["sMsg"] = m_sMsg;
                }
                else
                {
                    Dictionary<string, string> tempAllData = new Dictionary<string, string>();
                    tempAllData["sDataType"] = m_sDataType;
                    tempAllData["sMsg"] = m_sMsg;
                    m_AllData[m_sKey] = tempAllData;
                }
            }

            XmlNodeRoot.AppendChild(xmlElement);//添加到Msg根节点下
            // For a new file this makes Msg the document element; for a loaded file Msg is already
            // the document element.
            xmlDoc.AppendChild(XmlNodeRoot);//把Msg节点添加到xml里面
            // Save overwrites the whole file with the updated document.
            xmlDoc.Save(_FileLocation + "/" + ms_sSaveFileName);//保存Xml文件
        }
    }
}
