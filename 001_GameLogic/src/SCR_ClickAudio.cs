/*
 * Plays an interface sound on any frame where exactly one touch has just begun.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_ClickAudio : MonoBehaviour 
{
    void Update()
    {
        if(Input.touchCount == 1)
        {
            if(Input.GetTouch(0).phase == TouchPhase.Began)
            {
                I_Unity2Dll.PlaySound("点击界面响应");
            }
        }
    }
}
