/*
 * A click plays a sound, calls ResetLevelClearStar, then calls GetFinishLevel with Init.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_ResetLevelBtn : MonoBehaviour 
{
    void OnClick()
    {
        GameLogic.Framework.I_Unity2Dll.PlaySound("点击界面正确响应");
        I_Unity2Dll.ResetLevelClearStar();
        I_Unity2Dll.GetFinishLevel("Init");
    }
}
