/*
 * Scans particle effect prefabs in Resources, groups each main prefab with its _H_ and _M_
 * variants, and writes the grouping to Resources/XMLs/EffectPrefabInfo.xml. Awake stores the
 * instance before calling LoadFxPrefabs, which needs that instance for IsMainPrefab and
 * AddPrefabInfoXML. ms_bInitialized makes every later call return at once, so the file is written
 * once per run. Both static dictionaries get the same keys, because LoadFxPrefabs sets them
 * together for each main prefab.
 */
using UnityEngine;

public class SCR_CreateEffectPrefabXml : MonoBehaviour {

	private static SCR_CreateEffectPrefabXml ms_instance;
	void Awake() {
		ms_instance = this;
		LoadFxPrefabs();
	}

	private static bool ms_bInitialized = false;

	/// <summary>
	/// 读特效并生成XML
	/// </summary>
	/// 
	private static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> ms_dicLvlHPrefabs = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
	private static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> ms_dicLvlMPrefabs = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();

	public static void LoadFxPrefabs() {
		if (ms_bInitialized)
			return;

		// Objects come in the order Resources.LoadAll returns, and the variant scan below depends
		// on that order.
		Object[] objPrefabs = Resources.LoadAll("Prefabs/Effect/ParticleEffect");

		for (int i = 0; i < objPrefabs.Length; i ++) {

			if (objPrefabs[i] != null && objPrefabs[i].name != "") {

				string sPrefabName = objPrefabs[i].name;

				bool bIsMainPrefab = ms_instance.IsMainPrefab(sPrefabName);

				if (bIsMainPrefab) {

					System.Collections.Generic.List<string> lstH = new System.Collections.Generic.List<string>();
					System.Collections.Generic.List<string> lstM = new System.Collections.Generic.List<string>();

					// Only prefabs after the main one are searched, and matching is by substring.
					// A main prefab named Fire would also collect Fireball_H_01, and a name
					// containing both _H_ and _M_ goes into both lists.
					for (int j = i+1; j < objPrefabs.Length; j ++) {
						if (objPrefabs[j].name.Contains (sPrefabName) && objPrefabs[j].name.Contains("_H_")) {
							lstH.Add (objPrefabs[j].name);
						}

						if (objPrefabs[j].name.Contains(sPrefabName) && objPrefabs[j].name.Contains("_M_")) {
							lstM.Add (objPrefabs[j].name);
						}
					}

					// A later main prefab with the same name replaces the earlier lists.
					ms_dicLvlHPrefabs[sPrefabName] = lstH;
					ms_dicLvlMPrefabs[sPrefabName] = lstM;
				}
			}
		}

		ms_instance.AddPrefabInfoXML ();
		
		ms_bInitialized = true;
	}

	void AddPrefabInfoXML() {
		string sTrottingPath = Application.dataPath + "/Resources/XMLs/EffectPrefabInfo.xml";

		System.Xml.XmlDocument xmlPrefab = new System.Xml.XmlDocument();
		System.Xml.XmlElement mainNode = xmlPrefab.CreateElement ("FXDataRoot");

		//因为解出来的是字典，所以root下添加适量也会乱分配位置，所以开一个遍历
		foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<string>> kp in ms_dicLvlHPrefabs) {
			string sCurKey = kp.Key;

			System.Xml.XmlElement xmlRootNode = xmlPrefab.CreateElement(sCurKey);

			// bIsH is passed as GetParticleNumByName's bLevelM parameter, so true here selects the
			// _M_ list for LevelM.
			bool bIsH = true;
			

			System.Xml.XmlElement levelmNode = xmlPrefab.CreateElement("LevelM");
			int lvlMNum = GetParticleNumByName(sCurKey, bIsH);
			levelmNode.SetAttribute("Num", lvlMNum.ToString());

			System.Collections.Generic.List<string> lstMlvlPrefabs = ms_dicLvlMPrefabs[sCurKey];
			System.Xml.XmlElement[] xmlLvlMNodeParicalFX = new System.Xml.XmlElement[lstMlvlPrefabs.Count];

			for (int i = 0; i < lstMlvlPrefabs.Count; i ++) {
				string sCurElement = lstMlvlPrefabs[i];		//截取出特效编号{_01}形式

				// CreateElement throws XmlException when the prefab name is not a valid XML name,
				// such as one starting with a digit.
				xmlLvlMNodeParicalFX[i] = xmlPrefab.CreateElement(sCurElement);
				// The last three characters, less a leading underscore, must parse as an int, e.g.
				// "Fire_M_05" gives "_05", stored as "Num" 5; a name ending in letters throws
				// FormatException.
				int nNum = int.Parse(sCurElement.Substring(sCurElement.Length-3).TrimStart('_'));
				xmlLvlMNodeParicalFX[i].SetAttribute("Num", nNum.ToString());
				levelmNode.AppendChild(xmlLvlMNodeParicalFX[i]);
			}

			xmlRootNode.AppendChild(levelmNode);

			System.Xml.XmlElement levelHNode = xmlPrefab.CreateElement("LevelH");
			int lvlHNum = GetParticleNumByName(sCurKey);
			levelHNode.SetAttribute("Num", lvlHNum.ToString());
			
			System.Collections.Generic.List<string> lstHlvlPrefabs1 = ms_dicLvlHPrefabs[sCurKey];
			System.Xml.XmlElement[] xmlLvlHNodeParicalFX = new System.Xml.XmlElement[lstHlvlPrefabs1.Count];

			for (int i = 0; i < lstHlvlPrefabs1.Count; i ++) {
				string sCurElement = lstHlvlPrefabs1[i];		//截取出特效编号{_01}形式

				xmlLvlHNodeParicalFX[i] = xmlPrefab.CreateElement(sCurElement);
				// The suffix is parsed the same way as in the LevelM loop above.
				int nNum = int.Parse(sCurElement.Substring(sCurElement.Length-3).TrimStart('_'));
				xmlLvlHNodeParicalFX[i].SetAttribute("Num", nNum.ToString());
				levelHNode.AppendChild(xmlLvlHNodeParicalFX[i]);
			}
			
			xmlRootNode.AppendChild(levelHNode);
			mainNode.AppendChild(xmlRootNode);
		}


		xmlPrefab.AppendChild(mainNode);
		// Save overwrites any existing file at that path.
		xmlPrefab.Save(sTrottingPath);
	}

	/// <summary>
	/// 判断是子特效还是主特效
	/// </summary>
	/// <returns><c>true</c> if this instance is main prefab the specified sPrefabName; otherwise, <c>false</c>.</returns>
	/// <param name="sPrefabName">S prefab name.</param>
	bool IsMainPrefab(string sPrefabName) {
		// A name with neither _M_ nor _H_ is a main prefab, e.g. Fire; Fire_M_01 and Fire_H_01 are
		// variants.
		if (!sPrefabName.Contains("_M_") && !sPrefabName.Contains("_H_"))
			return true;
		
		return false;
	}


	/// <summary>
	/// Starts at 20 and adds each variant's trailing number, e.g. suffixes "_01" and "_02" add 1
	/// and 2, giving 23; an empty list gives 20.
	/// </summary>
	int GetParticleNumByName(string sMainName, bool bLevelM = false) {
		int nMinNum = 20;

		System.Collections.Generic.List<string> lstPrefabs = new System.Collections.Generic.List<string>();
		
		// Both dictionaries hold every name LoadFxPrefabs stored, so the indexer finds it; any
		// other name throws KeyNotFoundException.
		if (bLevelM)
			lstPrefabs = ms_dicLvlMPrefabs[sMainName];
		else
			lstPrefabs = ms_dicLvlHPrefabs[sMainName];

		for (int i=0; i<lstPrefabs.Count; i++) {
			string sCurPrefab = lstPrefabs[i];

			// A name shorter than three characters makes Substring throw
			// ArgumentOutOfRangeException.
			string sCurPrefabNum = sCurPrefab.Substring(sCurPrefab.Length-3);

			nMinNum += int.Parse(sCurPrefabNum.TrimStart('_'));
		}

		return nMinNum;
	}
}
