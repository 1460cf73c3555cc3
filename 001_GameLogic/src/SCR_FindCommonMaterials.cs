/*
 * A MonoBehaviour with three static maps from a string key to a list of strings, each created
 * empty at class load; its Awake and Start bodies are empty.
 */
using UnityEngine;
using System.Collections.Generic;


public class SCR_FindCommonMaterials : MonoBehaviour
{
	private static Dictionary<string, List<string>> m_dicMaterialsByRelyOnPrefabFile = new Dictionary<string, List<string>>();				//特效文件其依赖的材质列表
	private static Dictionary<string, List<string>> m_dicMaterialsByRelyOnOtherFile = new Dictionary<string, List<string>>();			//记录其他地方用了一个特效用到的材质列表
	private static Dictionary<string, List<string>> m_dicCommonError = new Dictionary<string, List<string>>();


	void Awake()
	{
	}
	void Start ()
	{
	}
}
