/*
 * Tells the player they have moved on to the next PVP group. The group names and the icon are read
 * from PVP config keys built from the state number; for example, state 2 reads "2FormerGroup".
 * Closing the panel asks the PVP manager for the award and then destroys the panel.
 */
using UnityEngine;
using GameLogic.Config;

public class SCR_PVPStatePanel : MonoBehaviour {

    public GameObject _goCloseBtn;

    /// <summary>
    /// PVP组级别图标
    /// </summary>
    public UISprite _groupIcon;

    public UILabel _Desc;

	// Use this for initialization
	void Start () {

        UIEventListener.Get(_goCloseBtn).onClick = ClosePVPStatePanel;
	}
	
	public void Init(int uPVPState)
	{
        string sGroupIcon = CSPVPValueCfg.GetData(uPVPState + "NextGroupIcon").s_sPVPValue;
        string sForGroup = CSPVPValueCfg.GetData(uPVPState + "FormerGroup").s_sPVPValue;
        string sNextGroup = CSPVPValueCfg.GetData(uPVPState + "NextGroup").s_sPVPValue;
        _Desc.text = "你已成功通过" + sForGroup + ",分配到" + sNextGroup + "。";
        _groupIcon.spriteName = sGroupIcon;
	}

    private void  ClosePVPStatePanel(GameObject go)
    {
        SCR_PVPMgr._instace.GetPVPAward();
        GameObject.Destroy(this.gameObject);
	}
}
