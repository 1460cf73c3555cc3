/*
 * Reads effect prefab data from an XML text asset through SCR_ResourcesLoad. Its callback parses
 * the XML and registers one CSEffectData per effect with CSEffectData.AddEffectData.
 * ReadEffectPrefabXML only starts the load, so the effect data exists only after LoadXMLCallBack
 * has run.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using GameLogic.Load;

namespace GameLogic.Config
{
    public class CSLoadEffectPrefabs
    {
        public static void ReadEffectPrefabXML()
        {
            SCR_ResourcesLoad.ResourcesLoad(new SCR_ResourcesLoad.ResourcesLoadCallback(CSLoadEffectPrefabs.LoadXMLCallBack), "XMLs/EffectPrefabInfo", typeof(TextAsset));
        }

        private static void LoadXMLCallBack(UnityEngine.Object obj)
        {
            TextAsset textAsset = (TextAsset)obj;
            // A null asset ends the callback without registering any effect.
            if (textAsset == null)
            {
                return;
            }
            XmlDocument xmlDocument = new XmlDocument();
            // A null resolver stops the parser from fetching external resources, such as DTDs,
            // that the document references.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(new MemoryStream(textAsset.bytes));
            // The root element must be FXDataRoot, and every child must be an element, because
            // foreach casts each node to XmlElement.
            XmlNodeList childNodes = xmlDocument.SelectSingleNode("FXDataRoot").ChildNodes;
            foreach (XmlElement xmlElement in childNodes)
            {
                CSEffectData cSEffectData = new CSEffectData(xmlElement.Name);
                foreach (XmlElement levelElement in xmlElement)
                {
                    // Only LevelH children are read; other child elements of an effect are
                    // ignored.
                    if (levelElement.Name.Equals("LevelH"))
                    {
                        foreach (XmlElement prefabElement in levelElement)
                        {
                            // Defaults to the M level; a prefab element whose name contains "_H_"
                            // is marked H. The Num attribute must parse as an int.
                            EEffectLevel levelType = EEffectLevel.eEL_LevelM;
                            if (prefabElement.Name.Contains("_H_"))
                            {
                                levelType = EEffectLevel.eEL_LevelH;
                            }
                            CSChildEffectData prefab = new CSChildEffectData(prefabElement.Name, levelType, int.Parse(prefabElement.GetAttribute("Num")));
                            cSEffectData.AddChild(prefab);
                        }
                    }
                }
                CSEffectData.AddEffectData(cSEffectData);
            }
        }
    }
}
