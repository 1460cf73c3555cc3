/*
 * Writes the keyframe events of one animation clip into a per-model XML file, replacing whatever
 * that clip held before. The config's action, effect and audio lists each become a group element
 * (action, fx, audio) under an element named after the clip. Each list item becomes a child
 * element, with its fields stored as string attributes. Other clips already in the file are left
 * as they are, but the whole file is rewritten on every call.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using GameLogic.Config.AniKeyframe;

namespace TestTools.AniKeyframe
{
    public class CSAniKeyframeXML
    {
        public static void UpdateActionXML(CSAniKeyframeCfg actionData)
        {
            string modelName = actionData.f_sModelName;
            string animationClip = actionData.f_sAniClip;
            List<CSAniActionData> actionDataList = actionData.f_lstActionData;
            List<CSAniFxData> fxDataList = actionData.f_lstFxData;
            List<CSAniAudioData> audioDataList = actionData.f_lstAudioData;

            // Each model gets its own file, e.g. model name Hero gives Action_Hero.xml in
            // Resources/XMLs under Application.dataPath.
            string path = Application.dataPath + "/Resources/XMLs/Action_" + modelName + ".xml";
            XmlDocument docoment = new XmlDocument();
            XmlNode root = null;
            XmlNode childAniClip = null;

            //如果该XML文件不存在,则创建根节点和animationClip子节点
            if (!File.Exists(path))
            {
                root = docoment.CreateElement("root");
                // The clip name is used directly as an element name, so it must be a valid XML
                // name or CreateElement throws.
                childAniClip = docoment.CreateElement(animationClip);
            }
            //如果该XML文件存在，先读取根节点，再看是否有animationClip子节点（有则先删除再创建）；需要创建animationClip节点。
            else
            {
                docoment.Load(path);
                // An existing file must have a top-level element named root; otherwise root is
                // null and the next call throws a NullReferenceException.
                root = docoment.SelectSingleNode("root");
                childAniClip = root.SelectSingleNode(animationClip);
                if (childAniClip != null)
                {
                    // Removing the old clip element and building a fresh one makes each call a
                    // replace, not a merge: entries dropped from the config also disappear from
                    // the file.
                    root.RemoveChild(childAniClip);
                }
                childAniClip = docoment.CreateElement(animationClip);
            }


            //在animationClip节点下方添加action节点并在action节点下方添加行为节点，再把action节点加到animationClip节点下方
            if (actionDataList != null && actionDataList.Count != 0)
            {
                // Example: two action entries produce one action element holding two child
                // elements, each with name and frame attributes, in list order.
                XmlElement[] childAction = new XmlElement[actionDataList.Count];
                XmlNode action = docoment.CreateElement("action");

                for (int i = 0; i < childAction.Length; i++)
                {
                    childAction[i] = docoment.CreateElement("child");
                    childAction[i].SetAttribute("name", actionDataList[i].f_sActionName);
                    childAction[i].SetAttribute("frame", actionDataList[i].f_uFrame.ToString());

                    action.AppendChild(childAction[i]);
                }
                childAniClip.AppendChild(action);
            }

            //在animationClip节点下方添加fx节点并在fx节点下方添加特效节点，再把fx节点加到animationClip节点下方
            if (fxDataList != null && fxDataList.Count != 0)
            {
                XmlElement[] childFx = new XmlElement[fxDataList.Count];
                XmlNode fx = docoment.CreateElement("fx");

                for (int j = 0; j < childFx.Length; j++)
                {
                    childFx[j] = docoment.CreateElement("child");
                    childFx[j].SetAttribute("name", fxDataList[j].f_sFxName);
                    childFx[j].SetAttribute("frame", fxDataList[j].f_uFrame.ToString());
                    childFx[j].SetAttribute("bindBone", fxDataList[j].f_sBindBone);
                    // Booleans go through bool.ToString, so they are written as True or False; the
                    // float attributes below use the current culture's number format.
                    childFx[j].SetAttribute("isLoop", fxDataList[j].f_bIsLoop.ToString());
                    childFx[j].SetAttribute("isBind", fxDataList[j].f_bIsBind.ToString());
                    childFx[j].SetAttribute("isFollow", fxDataList[j].f_bIsFollow.ToString());
                    childFx[j].SetAttribute("destoryTime", fxDataList[j].f_fDestoryTime.ToString());
                    childFx[j].SetAttribute("scale", fxDataList[j].f_fScale.ToString());

                    fx.AppendChild(childFx[j]);
                }
                childAniClip.AppendChild(fx);
            }

            //在animationClip节点下方添加audio节点并在audio节点下方添加音效节点，再把audio节点加到animationClip节点下方
            if (audioDataList != null && audioDataList.Count != 0)
            {
                XmlElement[] childAudio = new XmlElement[audioDataList.Count];
                XmlNode audio = docoment.CreateElement("audio");

                for (int n = 0; n < childAudio.Length; n++)
                {
                    childAudio[n] = docoment.CreateElement("child");
                    childAudio[n].SetAttribute("name", audioDataList[n].f_sAudioName);
                    childAudio[n].SetAttribute("frame", audioDataList[n].f_uFrame.ToString());

                    audio.AppendChild(childAudio[n]);
                }
                childAniClip.AppendChild(audio);
            }

            //保证所有操作都执行完毕后再把animationClip节点加到根节点下方,核查是否有添加子节点
            if (childAniClip.ChildNodes.Count != 0)
            {
                // This runs only when at least one group was added; if every list was null or
                // empty, an existing entry for this clip has been removed and nothing replaces it.
                root.AppendChild(childAniClip);
            }
            //把根节点加到XML文件下方并保存该文件
            docoment.AppendChild(root);
            // Save overwrites the whole file, and the XMLs folder must already exist because
            // nothing here creates it.
            docoment.Save(path);
        }
    }
}
