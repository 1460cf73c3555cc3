/*
 * A restart button that hides itself unless the field id is "test", "boss" or "autoTest". A click
 * recovers the scene, resets HP bars and restores time scale.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_ResetGameBtn : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		if(SCR_DescOKBtn.f_sFieldId != "test" && SCR_DescOKBtn.f_sFieldId != "boss" && SCR_DescOKBtn.f_sFieldId != "autoTest")
		{
			this.gameObject.SetActive(false);			
		}
	}
	
	private void OnClick()
	{
		I_Unity2Dll.PlaySound("点击界面正确响应");
		I_Unity2Dll.RecoveryScene();

		//血条修改
		GameObject go = GameObject.Find("Main");
		if(go != null)
		{
			go.GetComponent<SCR_HpBarMgr>().Reset();
		}

		Time.timeScale = 1;
	}

}
