/*
 * Clicking the group-member button plays a sound and disables the member and fight buttons through
 * SCR_PVPMgr. It then passes the PVP button's level, name and score to the 3D UI.
 */
using UnityEngine;

public class SCR_PVPMemberBtn : MonoBehaviour 
{
    public SCR_PVPMgr _PVPMgr;

    public SCR_PVP3DUIMgr _3DUIMgr;

	// Use this for initialization
	void Start () 
    {
	    
	}

    void OnClick()
    {
        GameLogic.Framework.I_Unity2Dll.PlaySound("组内成员");
        _PVPMgr.SetCanotClick();
        _3DUIMgr.SetPVPPos(_PVPMgr._scrPVPBtn._sLevel, _PVPMgr._scrPVPBtn._sName, _PVPMgr._scrPVPBtn._sScore);
    }
}
