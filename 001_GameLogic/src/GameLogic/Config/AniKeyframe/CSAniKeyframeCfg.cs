/*
 * Loads and caches keyframe data for each animation of a model: action, effect and audio cues,
 * each tied to a frame. GetData normalises the clip name and answers from a two-level cache keyed
 * by model, then by clip. On a miss it asks SCR_ResourcesLoad for the model's XML text asset. The
 * load callback parses the clip's section into a new CSAniKeyframeCfg, caches it and hands it to
 * the caller's delegate. The three record classes are read-only holders filled from XML
 * attributes.
 */
using UnityEngine;

using System.Collections.Generic;

using System.IO;
using System;

using System.Xml;
using GameLogic.Load;

namespace GameLogic.Config.AniKeyframe
{
    /// <summary>
    /// Action cue read from the name and frame attributes of an action entry.
    /// </summary>
    public class CSAniActionData
    {
        private string m_sActionName;
        private int m_uFrame;

        public CSAniActionData(string sName, int uFrame)
        {
            m_sActionName = sName;
            m_uFrame = uFrame;
        }

        public string f_sActionName { get { return m_sActionName; } }
        public int f_uFrame { get { return m_uFrame; } }
    }

    /// <summary>
    /// Audio cue read from the name and frame attributes of an audio entry.
    /// </summary>
    public class CSAniAudioData
    {
        private string m_sAudioName;
        private int m_uFrame;

        public CSAniAudioData(string sAudioName, int uFrame) 
        {
            m_sAudioName = sAudioName;
            m_uFrame = uFrame;
        }

        public string f_sAudioName { get { return m_sAudioName; } }
        public int f_uFrame { get { return m_uFrame; } }
    }

    /// <summary>
    /// Effect cue with one field for each attribute of an fx entry: name, frame, bone, three flags,
    /// a destroy time and a scale.
    /// </summary>
    public class CSAniFxData
    {
        private string m_sFxName;
        private string m_sBindBone;
        private int m_uFrame;
        private bool m_bIsLoop;
        private bool m_bIsBind;
        private bool m_bIsFollow;
        private float m_fDestoryTime;
        private float m_fScale;

        public CSAniFxData(string sName, int uFrame, string sBone, bool bIsLoop, bool bIsBind, bool bIsFollow, float fDestoryTime, float fScale)
        {
            m_sFxName = sName;
            m_uFrame = uFrame;
            m_sBindBone = sBone;
            m_bIsLoop = bIsLoop;
            m_bIsBind = bIsBind;
            m_bIsFollow = bIsFollow;
            m_fDestoryTime = fDestoryTime;
            m_fScale = fScale;
        }

        public string f_sFxName { get { return m_sFxName; } }
        public int f_uFrame { get { return m_uFrame; } }
        public string f_sBindBone { get { return m_sBindBone; } }
        public bool f_bIsLoop { get { return m_bIsLoop; } }
        public bool f_bIsBind { get { return m_bIsBind; } }
        public bool f_bIsFollow { get { return m_bIsFollow; } }
        public float f_fDestoryTime { get { return m_fDestoryTime; } }
        public float f_fScale { get { return m_fScale; } }
    }

    //动画文件配置
    public class CSAniKeyframeCfg
    {
        /// <summary>
        /// Receives the config together with the AnimationState and prefab name that the caller
        /// passed to GetData, handed back unchanged.
        /// </summary>
        public delegate void AniKeyframeCallBack(CSAniKeyframeCfg cfg, AnimationState clip, string sPrefabName);

        /// <summary>
        /// Cache keyed by model name, then by clip name with its '@' removed; GetData returns a
        /// stored entry without loading again.
        /// </summary>
        private static Dictionary<string, Dictionary<string, CSAniKeyframeCfg>> ms_dicData = new Dictionary<string, Dictionary<string, CSAniKeyframeCfg>>();

        private string m_sModelName;
        private string m_sAniClip;
        private List<CSAniActionData> m_lstActionData;
        private List<CSAniFxData> m_lstFxData;
        private List<CSAniAudioData> m_lstAudioData;

        /// <summary>
        /// Stores the lists as given, and fx and audio default to null here; the private
        /// constructor used by the loader always creates empty lists.
        /// </summary>
        public CSAniKeyframeCfg(string sModelName, string sAniClip,
                                List<CSAniActionData> actionRecords, 
                                List<CSAniFxData> fxRecords = null,
                                List<CSAniAudioData> audioRecords = null)
        {
            m_sModelName = sModelName;
            m_sAniClip = sAniClip;
            m_lstActionData = actionRecords;
            m_lstFxData = fxRecords;
            m_lstAudioData = audioRecords;
        }

        static string ValidClipName(string sClipName)
        {
            // Removes only the first '@', so "Orc@Run" becomes "OrcRun" and a name without '@'
            // comes back unchanged. The result is later used as an element path in
            // SelectSingleNode, where '@' would select an attribute.
            int iIndex = sClipName.IndexOf("@");
            if (iIndex != -1)
            {
                sClipName = sClipName.Remove(iIndex, 1);
            }
            return sClipName;
        }

        private CSAniKeyframeCfg(string sModelName, string sAniClip)
        {
            m_sModelName = sModelName;
            m_sAniClip = sAniClip;
            m_lstActionData = new List<CSAniActionData>();
            m_lstFxData = new List<CSAniFxData>();
            m_lstAudioData = new List<CSAniAudioData>();
        }

        /// <summary>
        /// On a cache hit the callback runs before GetData returns; on a miss it runs from the
        /// resource loader's callback. A model that is cached but lacks this clip still triggers a
        /// load of the whole XML file.
        /// </summary>
        public static void GetData(string strModelName, string strAniClipName, AnimationState clip, string sPrefabName, AniKeyframeCallBack callBack)
        {
            strAniClipName = ValidClipName(strAniClipName);
            if (ms_dicData.ContainsKey(strModelName))
            {
                if (ms_dicData[strModelName].ContainsKey(strAniClipName))
                {
                    callBack(ms_dicData[strModelName][strAniClipName], clip, sPrefabName);
                    return;
                }
            }
            else
            {
                // The inner dictionary must exist before LoadXML's callback writes into it.
                ms_dicData[strModelName] = new Dictionary<string, CSAniKeyframeCfg>();
            }

            LoadXML(strModelName, strAniClipName, clip, sPrefabName, callBack);
        }

        static void LoadXML(string strModelName, string strAniClipName, AnimationState clip, string sPrefabName, AniKeyframeCallBack callBack)
        {
            SCR_ResourcesLoad.ResourcesLoadCallback callback = (obj) =>
            {
                TextAsset xmlRoot = obj as TextAsset;
                var cfg = new CSAniKeyframeCfg(strModelName, strAniClipName);

                if (xmlRoot != null)
                {
                    XmlDocument xDoc = new XmlDocument();
                    // With no resolver set, external references such as DTDs are not fetched while
                    // loading.
                    xDoc.XmlResolver = null;
                    xDoc.Load(new MemoryStream(xmlRoot.bytes));
                    XmlNode root = xDoc.SelectSingleNode("root");

                    // Looks up the element named after the clip directly under root; the action,
                    // fx and audio sections beneath it are each optional.
                    XmlNode animation = root.SelectSingleNode(strAniClipName);
                    if (animation != null)
                    {
                        XmlNode action = animation.SelectSingleNode("action");
                        XmlNode fx = animation.SelectSingleNode("fx");
                        XmlNode audio = animation.SelectSingleNode("audio");

                        if (action != null)
                        {
                            foreach (var record in action.ChildNodes)
                            {
                                var xe = record as XmlElement;
                                // GetAttribute returns an empty string for a missing attribute, so
                                // a missing or malformed frame makes int.Parse throw. The whole
                                // clip is then neither cached nor passed to the callback.
                                CSAniActionData actionRecord = new CSAniActionData(xe.GetAttribute("name"), int.Parse(xe.GetAttribute("frame")));
                                cfg.m_lstActionData.Add(actionRecord);
                            }
                        }

                        if (fx != null)
                        {
                            foreach (var record in fx.ChildNodes)
                            {
                                var xe = record as XmlElement;
                                // bool.Parse accepts only true or false, in any letter case;
                                // float.Parse uses the current culture's number format.
                                CSAniFxData fxRecord = new CSAniFxData(xe.GetAttribute("name"),
                                                                       int.Parse(xe.GetAttribute("frame")),
                                                                       xe.GetAttribute("bindBone"),
                                                                       bool.Parse(xe.GetAttribute("isLoop")),
                                                                       bool.Parse(xe.GetAttribute("isBind")),
                                                                       bool.Parse(xe.GetAttribute("isFollow")),
                                                                       float.Parse(xe.GetAttribute("destoryTime")),
                                                                       float.Parse(xe.GetAttribute("scale"))
                                                                       );
                                cfg.m_lstFxData.Add(fxRecord);
                            }
                        }

                        if (audio != null)
                        {
                            foreach (var record in audio.ChildNodes)
                            {
                                var xe = record as XmlElement;
                                CSAniAudioData fxRecord = new CSAniAudioData(xe.GetAttribute("name"),
                                                                       int.Parse(xe.GetAttribute("frame"))
                                                                       );
                                cfg.m_lstAudioData.Add(fxRecord);
                            }
                        }
                    }
                }
                // The config is cached even when the asset or the clip section is missing; its
                // lists then stay empty and later calls do not retry the load.
                ms_dicData[strModelName][strAniClipName] = cfg;
                callBack(ms_dicData[strModelName][strAniClipName], clip, sPrefabName);
            };

            // The asset path is built from the model name alone, so all clips of a model share one
            // file.
            SCR_ResourcesLoad.ResourcesLoad(callback, "XMLs/Action_" + strModelName, typeof(TextAsset));
        }

        public string f_sModelName { get { return m_sModelName; } }
        public string f_sAniClip { get { return m_sAniClip; } }
        public List<CSAniActionData> f_lstActionData { get { return m_lstActionData; } }
        public List<CSAniFxData> f_lstFxData { get { return m_lstFxData; } }
        public List<CSAniAudioData> f_lstAudioData { get { return m_lstAudioData; } }
    }
}
