/*
 * Shows a player's name, level and experience, with 30 of 100 shown as "30/100". When the exit
 * button is pressed, it plays the close sound and destroys itself.
 */
using UnityEngine;
using GameLogic.Common.Audio;

public class SCR_PlayerDisplayInfo : MonoBehaviour {
    public GameObject _goExitBtn;

	public UILabel _ExpLabel;    
	public UILabel _LevelLabel;    
	public UILabel _NameLabel;    

    

	void Start () {
        UIEventListener.Get(_goExitBtn).onClick = DoExit;
	}

    private void  DoExit(GameObject go)
    {
        GameLogic.Common.Audio.CSAudioMgr.PlaySound("返回关闭按钮");
        GameObject.Destroy(this.gameObject);
    }
	
	public void InitPlayerInfo(string sName, int uLevel, int uExp, int uNeedExp)
	{
		_NameLabel.text = sName; 
		_LevelLabel.text = uLevel.ToString(); 
		_ExpLabel.text = uExp + "/" + uNeedExp;
	}

	
}
