/*
 * Puts a map description and level progress on this object's UILabel by subscribing to a static
 * event in Awake and unsubscribing in OnDestroy.
 */
using UnityEngine;
using GameLogic;

public class SCR_SetMapDesc : MonoBehaviour
{
	UILabel m_MapLabel = null;
	
	void Awake()
	{
		SCR_Dll2Unity.SetMapDescEvent += SetMapDescLabel;
		m_MapLabel = GetComponent<UILabel>();
	}
	
	void SetMapDescLabel(string sDesc, int uCurLevel, int uAllLevel)
	{
		// For example "Desc", 2 and 5 give "Desc  2/5".
		m_MapLabel.text = sDesc + "  " + uCurLevel + "/" + uAllLevel;
	}
	
	void OnDestroy()
	{
		SCR_Dll2Unity.SetMapDescEvent -= SetMapDescLabel;
	}
}
