/*
 * Plays a fixed interface sound each time this object receives OnClick.
 */
using UnityEngine;
using GameLogic.Common.Audio;
using GameLogic.Framework;

public class SCR_BadClickAudio : MonoBehaviour {
    void OnClick()
    {
        I_Unity2Dll.PlaySound("点击界面错误反馈");
    }
}
