/*
 * Clicking the assigned sprite destroys this object and calls back into game logic; destroying it
 * by any path resets time scale to 1.
 */
using GameLogic.Framework;
using UnityEngine;

public class SCR_CallSoldier : MonoBehaviour
{
    public GameObject m_sprite;

    void Start()
    {
       UIEventListener.Get(m_sprite).onClick = onClick;
    }
     
    private void onClick(GameObject go)
    {
        Object.Destroy(gameObject);
        I_Unity2Dll.ClickCallSoldierCallBack();
    }

    void OnDestroy()
    {
        Time.timeScale = 1;
    }
}
