/*
 * Sets up one soldier card on start. It picks the card's name from the "主线1加英雄" action-event list
 * by m_uID, shows the matching sprite and lays the card out. It then asks the arms button manager
 * for the card's end position.
 */
using UnityEngine;
using GameLogic.Framework;
using System.Collections.Generic;

public class SCR_SoldierCard : MonoBehaviour
{
    public  int m_uID;
    private  string m_sCardName;
    private  SCR_ArmsBtnMgr m_scrArmsBtnMgr;
    private  Vector3 m_vecEndPos;
    private  Vector3 m_vecStartPos;
    private  List<string> m_lstName;
	void Start () 
    {
        m_scrArmsBtnMgr = GameObject.FindGameObjectWithTag("ArmsBtnMgr"). GetComponent<SCR_ArmsBtnMgr>();
        m_lstName = I_Unity2Dll.GetActionEventLstData("主线1加英雄");
        // IDs -1, 0 and 1 map to entries 0, 1 and 2. Any other ID leaves the name unset.
        switch(m_uID)
        {
            case -1:
                m_sCardName = m_lstName[0];
                break;
            case 0:
                m_sCardName = m_lstName[1];
                break;
            case 1:
                m_sCardName = m_lstName[2];
                break;
            default:
                break; 
        }
        UISprite temp = GetComponent<UISprite>();
        temp.spriteName = I_Unity2Dll.RetNormalSprite(m_sCardName);

        // Cards are 144 units apart by ID, so ID -1 sits at x = -144 and ID 1 at x = 144.
        transform.localPosition = new Vector3(144f * m_uID, 20f, 0);
        m_vecStartPos = transform.localPosition;
        m_vecEndPos = m_scrArmsBtnMgr.RetCardEndPos(m_uID);
	}

	void Update () 
    {

	}
}
