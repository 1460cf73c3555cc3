/*
 * Test-scene toggle that stays hidden unless SCR_DescOKBtn.f_sFieldId is "test". Each click flips
 * its label between our camp and the enemy camp and sets IsPlayerTeam to match.
 */
using UnityEngine;

public class SCR_TestSceneBtn : MonoBehaviour {
	public bool IsPlayerTeam = true;
	public UILabel _SoldiersCampLabel;

	// Use this for initialization
	void Start () {
		if (SCR_DescOKBtn.f_sFieldId != "test")
		{
			gameObject.SetActive(false);
		}
	}

	void OnClick()
	{
		_SoldiersCampLabel.text = _SoldiersCampLabel.text == "我方阵营"?"敌方阵营":"我方阵营";
		IsPlayerTeam = _SoldiersCampLabel.text == "我方阵营"?true:false;
	}

}
