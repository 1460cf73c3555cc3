/*
 * Checks animation keyframes in Action_*.xml files against the AniEventEffectCfg table. The static
 * constructor loads every file once into m_xmlData. When _bisOpenInspectAniKeyXml is set, Start
 * first runs InspectAniKeyXml, which warns about each keyframe the table lacks and records every
 * keyframe it finds in NativeKeyxmlData. It then runs InspectAniKeyCfg, which reads those records.
 * If the two calls were swapped, every table entry would look unedited.
 */
using System.Collections.Generic;

using System.IO;


using System.Xml;
using UnityEngine;
using GameEngine.Manager;


public class SCR_InspectAniKeyXml : MonoBehaviour
{
	public bool _bisOpenInspectAniKeyXml = true;

	/// <summary>
	/// Outer key is the file name with the folder prefix and .xml removed, inner key is an element
	/// name under root, and the value is that element's keyframe list.
	/// </summary>
	static private Dictionary<string,Dictionary<string, List<CSActionRecord_Tool>>> m_xmlData;

	/// <summary>
	/// 存放已经被添加的动画关键帧
	/// </summary>
	/// 
	static private Dictionary<string ,bool> NativeKeyxmlData;

	void Start ()
	{
		if (_bisOpenInspectAniKeyXml) {
			InspectAniKeyXml();
			InspectAniKeyCfg();
		}
	}

	static SCR_InspectAniKeyXml()
	{
		m_xmlData = new Dictionary<string, Dictionary<string, List<CSActionRecord_Tool>>>();
		NativeKeyxmlData = new Dictionary<string, bool> ();
		string[] strFlodersName  = Directory.GetFiles ("Assets/Resources/XMLs/", "Action_*.xml", SearchOption.AllDirectories);
		for (int i = 0; i < strFlodersName.Length; i++) {
			// Example: "Assets/Resources/XMLs/Action_Archer.xml" becomes "Archer" after both
			// Replace calls.
			string soldName  = strFlodersName[i].Replace("Assets/Resources/XMLs/Action_","");
			soldName = soldName.Replace (".xml","");

			XmlDocument doc = new XmlDocument ();
			doc.Load (strFlodersName[i]);
			//获得根节点
			XmlNodeList XmlNodeData = doc.SelectSingleNode("root").ChildNodes;
			Dictionary<string, List<CSActionRecord_Tool>> xmlData = new Dictionary<string, List<CSActionRecord_Tool>>();
			// Each root child that has an action element yields a list; children without one are
			// left out of the map. A frame attribute that is not an integer makes int.Parse throw,
			// which fails the static constructor and leaves the type unusable.
			foreach ( XmlElement innerNode in XmlNodeData )
			{
				XmlNode node = innerNode.SelectSingleNode("action");
				if(node != null )
				{
					List<CSActionRecord_Tool> actionRecordList = new List<CSActionRecord_Tool>();
					foreach( XmlElement ele in node.ChildNodes)
					{
						CSActionRecord_Tool actionRecord = new CSActionRecord_Tool(ele.GetAttribute("name"),int.Parse(ele.GetAttribute("frame")));
						actionRecordList.Add(actionRecord);
					}
					//通过菜鸟name将 关键帧名字和数字添加关键帧列表
					xmlData[innerNode.Name] = actionRecordList;
				}
			}
			m_xmlData[soldName] = xmlData;
		}
	}

	private static void InspectAniKeyXml(){
		foreach ( KeyValuePair<string ,Dictionary<string, List<CSActionRecord_Tool>>> spDic in m_xmlData) {
			foreach(KeyValuePair<string, List<CSActionRecord_Tool>> spList in spDic.Value){
				//检查时发现有直接添加的情况，所以做了下面的处理，将所有已存在的数值替换为true
				for (int i = 0; i < spList.Value.Count; i ++) {
					// The key is the element name joined directly to the action name, e.g.
					// "Attack01" and "hit" give "Attack01hit"; the config lookup must use the same
					// form.
					NativeKeyxmlData[spList.Key+spList.Value[i].GetActionName()] = true;
					if (!CSInspectAniCfg.isNativeKey(spList.Key+spList.Value[i].GetActionName())) {
						Debug.LogWarning(spList.Key +"动画序列的"+ spList.Value[i].GetActionName()+"关键帧没有在AniEventEffectCfg.txt表中添加");
					}
				}
			}
		}
	}

	private static void InspectAniKeyCfg(){
		Dictionary<string,CSInspectAniCfg> cfgs = CSInspectAniCfg.GetNativeKeyData();
		foreach ( KeyValuePair<string, CSInspectAniCfg> spDic in cfgs) {
			// Only the first table entry with no recorded keyframe is reported, because the loop
			// breaks after logging it.
			if (!NativeKeyxmlData.ContainsKey(spDic.Key)) {
				Debug.LogError(spDic.Value.f_sAniName +"动画序列的"+ spDic.Value.f_sKeysName+"已在配置表中添加，但关键帧没有编辑关键帧");
				break;
			}
		}
	}
}

/// <summary>
/// A keyframe name and frame number read from one XML element; the parameterless constructor leaves
/// the name null and the frame 0.
/// </summary>
class CSActionRecord_Tool
{
	public CSActionRecord_Tool(string strName, int actionFrame)
	{
		m_strName = strName;
		m_nFrame = actionFrame;
	}

	public CSActionRecord_Tool()
	{

	}

	public string GetActionName()
	{
		return m_strName;
	}

	public int GetActionFrame()
	{
		return m_nFrame;
	}

	string m_strName;
	int m_nFrame;
};
