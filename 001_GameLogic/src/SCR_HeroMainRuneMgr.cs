/*
 * Holds an array of rune objects and, when OnStart is called, registers the same empty click
 * handler on each of them.
 */
using GameLogic.Scene;
using UnityEngine;
using GameLogic.Item;
using GameLogic.Config;
using GameLogic.InitData;

public class SCR_HeroMainRuneMgr : MonoBehaviour
{
    public GameObject[] _arrGoRune;

    void OnStart()
    {
        for(int i = 0;i<_arrGoRune.Length;i++)
        {
            UIEventListener.Get(_arrGoRune[i]).onClick = OnBtnClick;
        }
    }

    void OnBtnClick(GameObject go)
    {
    }

}
