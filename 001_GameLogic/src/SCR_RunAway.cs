/*
 * Clicking this object destroys it and reports the run-away click to the game logic.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_RunAway : MonoBehaviour
{
    void Start()
    {
        UIEventListener.Get(gameObject).onClick = onClick;
    }
    void onClick(GameObject go)
    {
        Destroy(gameObject);
        I_Unity2Dll.ClickRunAwayCallBack();
    }
}
