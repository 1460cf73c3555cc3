/*
 * Publishes this object through a static field on Start and hides it, so other code can show it
 * later.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_ShowSpot : MonoBehaviour 
{
    public static GameObject ms_goShowSpot;
	void Start () 
    {
        ms_goShowSpot   = gameObject;
        gameObject.SetActive(false);
	}
}
